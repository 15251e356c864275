/// <summary>
/// Carries one string, targetid, as its whole payload; the reading constructor passes 2392 to the
/// base and reads that string at once.
/// </summary>
class CS_FactionDonateLog:ISerializePacket
{
	internal string targetid = "";

	internal CS_FactionDonateLog()
		:base(2392)
	{
	}

	internal CS_FactionDonateLog(GaldevioPacket r)
		:base(2392)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(targetid);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		targetid = r.ReadString();
	}
}
