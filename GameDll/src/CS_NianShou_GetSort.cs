/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5706 to the base.
/// </summary>
internal class CS_NianShou_GetSort : ISerializePacket 
{
	internal CS_NianShou_GetSort ()
		: base (5706)
	{
	}
	
	internal CS_NianShou_GetSort (GaldevioPacket r)
		: base (5706)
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
