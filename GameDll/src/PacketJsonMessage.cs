/// <summary>
/// A json text for the login server (268): the login / createUser request, or an SDK's json.
/// </summary>
internal class PacketJsonMessage : ISerializePacket
{
	internal string m_string = "";

	internal PacketJsonMessage() : base((ushort)GaldevioLoginPackets.EPacket_JsonMessage)
	{
	}

	internal PacketJsonMessage(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.EPacket_JsonMessage)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_string);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_string = r.ReadString();
	}
}
