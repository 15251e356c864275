/// <summary>
/// Client message 2350 carrying two uints, count then unbind. Serialize and Deserialize use the
/// same order, and the reader constructor fills both fields at once.
/// </summary>
internal class CS_FactionDupBuyAtkCount : ISerializePacket
{
	internal uint count;
	internal uint unbind;

	internal CS_FactionDupBuyAtkCount() : base(2350)
	{
	}

	internal CS_FactionDupBuyAtkCount(GaldevioPacket r) : base(2350)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.count);
		w.Write(this.unbind);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.count = r.ReadUInt();
		this.unbind = r.ReadUInt();
	}
}
