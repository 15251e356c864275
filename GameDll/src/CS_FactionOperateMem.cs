/// <summary>
/// Carries memid as a string and operate as a uint, in that order; memid starts as an empty string
/// rather than null.
/// </summary>
internal class CS_FactionOperateMem : ISerializePacket
{
	internal string memid = "";

	internal uint operate;

	internal CS_FactionOperateMem() : base(2319)
	{
	}

	internal CS_FactionOperateMem(GaldevioPacket r) : base(2319)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.memid);
		w.Write(this.operate);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.memid = r.ReadString();
		this.operate = r.ReadUInt();
	}
}
