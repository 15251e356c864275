/// <summary>
/// Carries a single byte, setdupid; Deserialize reads it with ReadByte to match the byte Serialize
/// writes.
/// </summary>
internal class SC_FactionDupSetDupIdRet : ISerializePacket
{
	internal byte setdupid;

	internal SC_FactionDupSetDupIdRet() : base(2343)
	{
	}

	internal SC_FactionDupSetDupIdRet(GaldevioPacket r) : base(2343)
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
