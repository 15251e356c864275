/// <summary>
/// Has no fields, so Serialize and Deserialize do nothing; both constructors pass 5724 to the base.
/// </summary>
internal class SC_SupperLotto_Close : ISerializePacket 
{
	internal SC_SupperLotto_Close ()
		: base (5724)
	{
	}
	
	internal SC_SupperLotto_Close (GaldevioPacket r)
		: base (5724)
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
