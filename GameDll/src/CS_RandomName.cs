/// <summary>
/// Packet carrying one job value as a single uint. The reading constructor decodes it at once.
/// </summary>
internal class CS_RandomName : ISerializePacket
{
	internal uint job = 0;

	internal CS_RandomName() : base(PacketId.CS_RandomName)
	{
	}

	internal CS_RandomName(GaldevioPacket r) : base(PacketId.CS_RandomName)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(job);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		job = r.ReadUInt();
	}
}
