/// <summary>
/// Carries one byte, begin, so on the wire it can only hold values from 0 to 255.
/// </summary>
internal class CS_FactionGetLog : ISerializePacket
{
	internal byte begin;

	internal CS_FactionGetLog() : base(2325)
	{
	}

	internal CS_FactionGetLog(GaldevioPacket r) : base(2325)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.begin);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.begin = r.ReadByte();
	}
}
