/// <summary>
/// Has no payload, since neither method reads or writes the stream, and the constructors only pass
/// 2378 to the base.
/// </summary>
class CS_WenWuBoss_Update:ISerializePacket
{

	internal CS_WenWuBoss_Update()
		:base(2378)
	{
	}

	internal CS_WenWuBoss_Update(GaldevioPacket r)
		:base(2378)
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
