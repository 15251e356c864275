/// <summary>
/// Message 2352 with an empty body, so sending it transmits only the message number and no fields.
/// </summary>
internal class CS_FactionGetFacRank : ISerializePacket
{

	internal CS_FactionGetFacRank() : base(2352)
	{
	}

	internal CS_FactionGetFacRank(GaldevioPacket r) : base(2352)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
