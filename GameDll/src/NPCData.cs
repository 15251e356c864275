/// <summary>
/// One NPC of the city: its config id, name, render id, and position and rotation as three
/// numbers split by '|'.
/// </summary>
internal class NPCData
{
	internal uint defid;
	internal string name = "";
	internal uint readid;
	internal string pos = "";
	internal string retation = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defid);
		w.Write(name);
		w.Write(readid);
		w.Write(pos);
		w.Write(retation);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defid = r.ReadUInt();
		name = r.ReadString();
		readid = r.ReadUInt();
		pos = r.ReadString();
		retation = r.ReadString();
	}
}
