internal class OneFaction
{
	internal uint facid;
	internal string facname = "";
	internal uint faclevel;
	internal uint facnum;
	internal uint maxMem;
	internal string facmastername = "";
	internal string facxuanyan = "";
	internal int facicon;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.facid);
		w.Write((string)this.facname);
		w.Write((uint)this.faclevel);
		w.Write((uint)this.facnum);
		w.Write((uint)this.maxMem);
		w.Write((string)this.facmastername);
		w.Write((string)this.facxuanyan);
		w.Write((int)this.facicon);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.facid = r.ReadUInt();
		this.facname = r.ReadString();
		this.faclevel = r.ReadUInt();
		this.facnum = r.ReadUInt();
		this.maxMem = r.ReadUInt();
		this.facmastername = r.ReadString();
		this.facxuanyan = r.ReadString();
		this.facicon = r.ReadInt();
	}
}
