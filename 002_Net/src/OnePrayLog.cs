internal class OnePrayLog
{
	internal string prayname = "";
	internal uint praytype;
	internal byte playercolor;
	internal int isdouble;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.prayname);
		w.Write((uint)this.praytype);
		w.Write((byte)this.playercolor);
		w.Write((int)this.isdouble);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.prayname = r.ReadString();
		this.praytype = r.ReadUInt();
		this.playercolor = r.ReadByte();
		this.isdouble = r.ReadInt();
	}
}
