/// <summary>
/// Holds no fields and its Serialize and Deserialize do nothing, so an instance differs from others
/// only by the 2384 passed to the base.
/// </summary>
class CS_WenWuBoss_GetSort:ISerializePacket
{

	internal CS_WenWuBoss_GetSort()
		:base(2384)
	{
	}

	internal CS_WenWuBoss_GetSort(GaldevioPacket r)
		:base(2384)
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
