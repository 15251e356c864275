internal class LandInfo
{
	internal byte landid;
	internal byte open;
	internal byte gain;
	internal int lefttime;
	internal byte bd;
	internal string guid = "";
	internal byte xltype;
	internal byte timetype;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((byte)this.landid);
		w.Write((byte)this.open);
		w.Write((byte)this.gain);
		w.Write((int)this.lefttime);
		w.Write((byte)this.bd);
		w.Write((string)this.guid);
		w.Write((byte)this.xltype);
		w.Write((byte)this.timetype);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.landid = r.ReadByte();
		this.open = r.ReadByte();
		this.gain = r.ReadByte();
		this.lefttime = r.ReadInt();
		this.bd = r.ReadByte();
		this.guid = r.ReadString();
		this.xltype = r.ReadByte();
		this.timetype = r.ReadByte();
	}
}
