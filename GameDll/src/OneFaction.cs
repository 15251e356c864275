/// <summary>
/// Moves a flat record of eight fields through a GaldevioPacket, strings and numbers interleaved in
/// one fixed order that Serialize and Deserialize share.
/// </summary>
internal class OneFaction
{
	internal uint facid;
	internal string facname = "";
	internal uint faclevel;
	internal uint facnum;
	internal uint maxMem;
	internal string facmastername = "";
	internal string facxuanyan = "";
	/// <summary>
	/// Signed, unlike the other numbers, and last on the wire; the string fields start empty so an
	/// unfilled instance still has text to write.
	/// </summary>
	internal int facicon;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.facid);
		w.Write(this.facname);
		w.Write(this.faclevel);
		w.Write(this.facnum);
		w.Write(this.maxMem);
		w.Write(this.facmastername);
		w.Write(this.facxuanyan);
		w.Write(this.facicon);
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
