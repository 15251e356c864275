/// <summary>
/// Answers with a single byte, errorcode, written and read as its whole payload; the reading
/// constructor passes 2389 to the base.
/// </summary>
class SC_FactionDonateApplyRet:ISerializePacket
{
	internal byte errorcode;

	internal SC_FactionDonateApplyRet()
		:base(2389)
	{
	}

	internal SC_FactionDonateApplyRet(GaldevioPacket r)
		:base(2389)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadByte();
	}
}
