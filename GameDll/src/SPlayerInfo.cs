/// <summary>
/// One entry of the role list (Packet_PlayerListData). No caller reads a field of it, so it
/// carries none.
/// </summary>
internal class SPlayerInfo
{
	internal void Serialize(GaldevioPacket w)
	{
	}

	internal void Deserialize(GaldevioPacket r)
	{
	}
}
