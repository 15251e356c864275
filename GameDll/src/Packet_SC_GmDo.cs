/// <summary>
/// Kick from the server (270): the flag says why; 4 means the server has closed.
/// </summary>
internal class Packet_SC_GmDo : ISerializePacket
{
	internal int m_Flag = 0;

	internal Packet_SC_GmDo() : base((ushort)GaldevioLoginPackets.ELoginPacket_SC_GmDo)
	{
	}

	internal Packet_SC_GmDo(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.ELoginPacket_SC_GmDo)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_Flag);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_Flag = r.ReadInt();
	}
}
