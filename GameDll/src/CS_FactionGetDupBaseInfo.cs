/// <summary>
/// Message 2340 with an empty body: Serialize writes nothing and Deserialize reads nothing, so only
/// the number is sent.
/// </summary>
internal class CS_FactionGetDupBaseInfo : ISerializePacket
{

	internal CS_FactionGetDupBaseInfo() : base(2340)
	{
	}

	internal CS_FactionGetDupBaseInfo(GaldevioPacket r) : base(2340)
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
