internal class LandRecord
{
	internal string guid = "";
	internal byte timetype;
	internal byte xltype;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.guid);
		w.Write((byte)this.timetype);
		w.Write((byte)this.xltype);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.guid = r.ReadString();
		this.timetype = r.ReadByte();
		this.xltype = r.ReadByte();
	}
}
