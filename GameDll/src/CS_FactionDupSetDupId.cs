/// <summary>
/// Message 2342 carrying one byte, setdupid, so the value ranges from 0 to 255. The reader
/// constructor decodes it at once.
/// </summary>
internal class CS_FactionDupSetDupId : ISerializePacket
{
	internal byte setdupid;

	internal CS_FactionDupSetDupId() : base(2342)
	{
	}

	internal CS_FactionDupSetDupId(GaldevioPacket r) : base(2342)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.setdupid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.setdupid = r.ReadByte();
	}
}
