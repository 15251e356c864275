/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5708 to the base.
/// </summary>
internal class CS_NianShou_BuyCount : ISerializePacket 
{
	internal CS_NianShou_BuyCount ()
		: base (5708)
	{
	}
	
	internal CS_NianShou_BuyCount (GaldevioPacket r)
		: base (5708)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
	}
}
