/// <summary>
/// Keep-alive sent when the game resumes (inner command Ping, 1): the client's tick.
/// </summary>
internal class PacketPing : ISerializePacket
{
	internal int m_Tick = 0;

	internal PacketPing() : base((ushort)GaldevioInnerPackets.EInnerPacketCommand_Ping)
	{
	}

	internal PacketPing(GaldevioPacket r) : base((ushort)GaldevioInnerPackets.EInnerPacketCommand_Ping)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_Tick);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_Tick = r.ReadInt();
	}
}
