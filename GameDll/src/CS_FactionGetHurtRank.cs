/// <summary>
/// Message 2354, also bodiless: both Serialize and Deserialize are empty, so only the number
/// identifies the request.
/// </summary>
internal class CS_FactionGetHurtRank : ISerializePacket
{

	internal CS_FactionGetHurtRank() : base(2354)
	{
	}

	internal CS_FactionGetHurtRank(GaldevioPacket r) : base(2354)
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
