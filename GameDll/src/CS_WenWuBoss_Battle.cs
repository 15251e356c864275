/// <summary>
/// Holds no fields, and both Serialize and Deserialize are empty; construction from a reader
/// consumes nothing beyond passing 2380 to the base.
/// </summary>
class CS_WenWuBoss_Battle:ISerializePacket
{

	internal CS_WenWuBoss_Battle()
		:base(2380)
	{
	}

	internal CS_WenWuBoss_Battle(GaldevioPacket r)
		:base(2380)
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
