/// <summary>
/// The login server's answer to a createUser json (260); errcode 0 is success.
/// </summary>
internal class PacketRegResult : ISerializePacket
{
	internal int errcode = 0;

	internal PacketRegResult() : base((ushort)GaldevioLoginPackets.ELoginPacket_RegResult)
	{
	}

	internal PacketRegResult(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.ELoginPacket_RegResult)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errcode);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		errcode = r.ReadInt();
	}
}
