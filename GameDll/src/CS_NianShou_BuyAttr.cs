/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5710 to the base.
/// </summary>
internal class CS_NianShou_BuyAttr : ISerializePacket 
{
	internal CS_NianShou_BuyAttr ()
		: base (5710)
	{
	}
	
	internal CS_NianShou_BuyAttr (GaldevioPacket r)
		: base (5710)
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
