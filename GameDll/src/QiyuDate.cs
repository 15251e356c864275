/// <summary>
/// One encounter of the star treasure hunt (SC_OpenTanBao, 8967, EventList). Nothing in the client
/// reads its fields, so it carries none; an entry takes no bytes of the message.
/// </summary>
internal class QiyuDate
{
	internal void Serialize(GaldevioPacket w)
	{
	}

	internal void Deserialize(GaldevioPacket r)
	{
	}
}
