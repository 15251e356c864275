/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5731 to the base.
/// </summary>
internal class CS_SupperLotto_OpenRankEncShow : ISerializePacket 
{
	internal CS_SupperLotto_OpenRankEncShow ()
		: base (5731)
	{
	}
	
	internal CS_SupperLotto_OpenRankEncShow (GaldevioPacket r)
		: base (5731)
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
