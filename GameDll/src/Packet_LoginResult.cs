/// <summary>
/// Packet carrying a single uint result code. The reading constructor decodes it immediately.
/// </summary>
internal class Packet_LoginResult : ISerializePacket
{
	internal uint m_Result = 0;

	internal Packet_LoginResult() : base(PacketId.Packet_LoginResult)
	{
	}

	internal Packet_LoginResult(GaldevioPacket r) : base(PacketId.Packet_LoginResult)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_Result);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_Result = r.ReadUInt();
	}
}
