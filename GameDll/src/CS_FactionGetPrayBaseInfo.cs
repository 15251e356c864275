/// <summary>
/// Carries the single byte withpraylog, written with Write and read back with ReadByte; no other
/// data travels in this packet.
/// </summary>
internal class CS_FactionGetPrayBaseInfo : ISerializePacket
{
	internal byte withpraylog;

	internal CS_FactionGetPrayBaseInfo() : base(2334)
	{
	}

	internal CS_FactionGetPrayBaseInfo(GaldevioPacket r) : base(2334)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.withpraylog);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.withpraylog = r.ReadByte();
	}
}
