/// <summary>
/// Has no fields, so Serialize writes nothing and Deserialize reads nothing; both constructors pass
/// 5704 to the base.
/// </summary>
internal class CS_NianShou_Battle : ISerializePacket 
{
	internal CS_NianShou_Battle ()
		: base (5704)
	{
	}
	
	internal CS_NianShou_Battle (GaldevioPacket r)
		: base (5704)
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
