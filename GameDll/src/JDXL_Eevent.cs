/// <summary>
/// Carries one record: a double time, an int id, the playername string, a byte, then two uints.
/// Deserialize reads them in the same order, so every field width must match Serialize.
/// </summary>
internal class JDXL_Eevent
{
	internal double time;
	internal int id;
	internal string playername = "";
	internal byte bdevent;
	internal uint defineid;
	internal uint num;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.time);
		w.Write(this.id);
		w.Write(this.playername);
		w.Write(this.bdevent);
		w.Write(this.defineid);
		w.Write(this.num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.time = r.ReadDouble();
		this.id = r.ReadInt();
		this.playername = r.ReadString();
		this.bdevent = r.ReadByte();
		this.defineid = r.ReadUInt();
		this.num = r.ReadUInt();
	}
}
