/// <summary>
/// Has an empty payload, since neither Serialize nor Deserialize touches the stream, and it passes
/// 2394 to its base constructor.
/// </summary>
class CS_FactionDonateReceive:ISerializePacket
{

	internal CS_FactionDonateReceive()
		:base(2394)
	{
	}

	internal CS_FactionDonateReceive(GaldevioPacket r)
		:base(2394)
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
