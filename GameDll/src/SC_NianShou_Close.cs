/// <summary>
/// Has no fields, so Serialize and Deserialize do nothing; both constructors pass 5719 to the base.
/// </summary>
internal class SC_NianShou_Close : ISerializePacket 
{
	internal SC_NianShou_Close ()
		: base (5719)
	{
	}
	
	internal SC_NianShou_Close (GaldevioPacket r)
		: base (5719)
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
