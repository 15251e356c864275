/// <summary>
/// Packet whose only field is a name string. The reading constructor decodes it immediately.
/// </summary>
internal class SC_RandomName : ISerializePacket
{
	internal string name = "";

	internal SC_RandomName() : base(PacketId.SC_RandomName)
	{
	}

	internal SC_RandomName(GaldevioPacket r) : base(PacketId.SC_RandomName)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(name);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		name = r.ReadString();
	}
}
