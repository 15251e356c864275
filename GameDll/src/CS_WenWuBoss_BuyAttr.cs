/// <summary>
/// Sends no payload, because both serialization methods are empty, and the 2382 given to the base
/// constructor is all it carries.
/// </summary>
class CS_WenWuBoss_BuyAttr:ISerializePacket
{

	internal CS_WenWuBoss_BuyAttr()
		:base(2382)
	{
	}

	internal CS_WenWuBoss_BuyAttr(GaldevioPacket r)
		:base(2382)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
	}
}
