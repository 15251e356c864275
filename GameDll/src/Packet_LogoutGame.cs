/// <summary>
/// Payload-free packet: only the packet id is sent, so Serialize and Deserialize are empty.
/// </summary>
internal class Packet_LogoutGame : ISerializePacket
{

	internal Packet_LogoutGame() : base(PacketId.Packet_LogoutGame)
	{
	}

	internal Packet_LogoutGame(GaldevioPacket r) : base(PacketId.Packet_LogoutGame)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
