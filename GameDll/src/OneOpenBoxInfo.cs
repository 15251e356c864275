/// <summary>
/// Two signed ints, boxid and boxgetid, then playername and a uint color, read back in exactly the
/// order Serialize writes them.
/// </summary>
internal class OneOpenBoxInfo
{
	internal int boxid;
	internal int boxgetid;
	internal string playername = "";
	internal uint color;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.boxid);
		w.Write(this.boxgetid);
		w.Write(this.playername);
		w.Write(this.color);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.boxid = r.ReadInt();
		this.boxgetid = r.ReadInt();
		this.playername = r.ReadString();
		this.color = r.ReadUInt();
	}
}
