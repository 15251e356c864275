/// <summary>
/// Writes and reads nothing at all, so its only distinguishing data is the 2376 it passes to the
/// base constructor.
/// </summary>
class CS_WenWuBossSendData:ISerializePacket
{

	internal CS_WenWuBossSendData()
		:base(2376)
	{
	}

	internal CS_WenWuBossSendData(GaldevioPacket r)
		:base(2376)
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
