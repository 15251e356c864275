/// <summary>
/// Carries rankType then rankBegin, two uints always written and read in that order.
/// </summary>
internal class CS_FactionGetList : ISerializePacket
{
	internal uint rankType;
	internal uint rankBegin;

	internal CS_FactionGetList() : base(2304)
	{
	}

	internal CS_FactionGetList(GaldevioPacket r) : base(2304)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.rankType);
		w.Write(this.rankBegin);
	}

	/// <summary>
	/// Both fields are the same width, so swapping these two reads would silently exchange the
	/// values instead of failing.
	/// </summary>
	internal override void Deserialize(GaldevioPacket r)
	{
		this.rankType = r.ReadUInt();
		this.rankBegin = r.ReadUInt();
	}
}
