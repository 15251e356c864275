/// <summary>
/// Writes and reads one ranking row: a single-byte rank, then strings and uints interleaved in a
/// fixed order. Rank is written as a byte, not a uint, so both sides must agree on that width for
/// the later fields to line up.
/// </summary>
internal class WenWuRank
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.rank);
		w.Write(this.facname);
		w.Write(this.viplevel);
		w.Write(this.facicon);
		w.Write(this.name);
		w.Write(this.faclevel);
		w.Write(this.hit);
		w.Write(this.gsid);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.rank = r.ReadByte();
		this.facname = r.ReadString();
		this.viplevel = r.ReadUInt();
		this.facicon = r.ReadUInt();
		this.name = r.ReadString();
		this.faclevel = r.ReadUInt();
		this.hit = r.ReadUInt();
		this.gsid = r.ReadUInt();
	}

	internal byte rank;

	internal string facname;

	internal uint viplevel;

	internal uint facicon;

	internal string name;

	internal uint faclevel;

	internal uint hit;

	internal uint gsid;
}
