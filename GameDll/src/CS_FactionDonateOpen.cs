/// <summary>
/// Has no payload, because Serialize writes nothing and Deserialize reads nothing, so only the 2386
/// passed to the base sets it apart.
/// </summary>
class CS_FactionDonateOpen:ISerializePacket
{

	internal CS_FactionDonateOpen()
		:base(2386)
	{
	}

	internal CS_FactionDonateOpen(GaldevioPacket r)
		:base(2386)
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
