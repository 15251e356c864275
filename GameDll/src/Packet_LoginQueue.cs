/// <summary>
/// Packet whose only field is a uint login queue position. The reading constructor decodes it
/// immediately.
/// </summary>
internal class Packet_LoginQueue : ISerializePacket
{
	internal uint m_QueuePos = 0;//等待队列位置

	internal Packet_LoginQueue() : base(PacketId.Packet_LoginQueue)
	{
	}

	internal Packet_LoginQueue(GaldevioPacket r) : base(PacketId.Packet_LoginQueue)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_QueuePos);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_QueuePos = r.ReadUInt();
	}
}
