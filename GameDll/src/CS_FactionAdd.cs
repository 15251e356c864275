/// <summary>
/// Carries one uint, facid, written and read as a single unsigned integer with nothing else in the
/// packet.
/// </summary>
internal class CS_FactionAdd : ISerializePacket
{
	internal uint facid;

	internal CS_FactionAdd() : base(2308)
	{
	}

	internal CS_FactionAdd(GaldevioPacket r) : base(2308)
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
