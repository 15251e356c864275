/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5725 to the base.
/// </summary>
internal class CS_SupperLotto_ShowTargetEnc : ISerializePacket 
{
	internal CS_SupperLotto_ShowTargetEnc ()
		: base (5725)
	{
	}
	
	internal CS_SupperLotto_ShowTargetEnc (GaldevioPacket r)
		: base (5725)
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
