/// <summary>
/// Payload-free packet identified only by its id. Both serialize methods are empty.
/// </summary>
internal class Packet_NoRole : ISerializePacket
{

	internal Packet_NoRole() : base(PacketId.Packet_NoRole)
	{
	}

	internal Packet_NoRole(GaldevioPacket r) : base(PacketId.Packet_NoRole)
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
