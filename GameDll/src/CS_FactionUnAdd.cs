/// <summary>
/// Uses the same layout as the other facid-only packets: one uint written and read, with 2313
/// passed to the base.
/// </summary>
internal class CS_FactionUnAdd : ISerializePacket
{
	internal uint facid;

	internal CS_FactionUnAdd() : base(2313)
	{
	}

	internal CS_FactionUnAdd(GaldevioPacket r) : base(2313)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.facid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.facid = r.ReadUInt();
	}
}
