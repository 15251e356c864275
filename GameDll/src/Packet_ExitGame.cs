/// <summary>
/// Packet with no payload. Only its id is carried, so both serialize methods do nothing.
/// </summary>
internal class Packet_ExitGame : ISerializePacket
{

	internal Packet_ExitGame() : base(PacketId.Packet_ExitGame)
	{
	}

	internal Packet_ExitGame(GaldevioPacket r) : base(PacketId.Packet_ExitGame)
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
