/// <summary>
/// Notice text shown at login (271).
/// </summary>
internal class Packet_SC_LoginTips : ISerializePacket
{
	internal string m_Content = "";

	internal Packet_SC_LoginTips() : base((ushort)GaldevioLoginPackets.ELoginPacket_SC_LoginTips)
	{
	}

	/// <summary>
	/// Reads the notice text straight from r, so r must already be at the start of this message's
	/// body.
	/// </summary>
	internal Packet_SC_LoginTips(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.ELoginPacket_SC_LoginTips)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_Content);
	}

	/// <summary>
	/// Reads back the one string Serialize writes; the body holds nothing after it.
	/// </summary>
	internal override void Deserialize(GaldevioPacket r)
	{
		m_Content = r.ReadString();
	}
}
