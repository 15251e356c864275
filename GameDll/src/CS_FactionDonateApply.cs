/// <summary>
/// Carries a uint spid and a string applydec, written and read in that order; the reading
/// constructor passes 2388 to the base and then fills both fields.
/// </summary>
class CS_FactionDonateApply:ISerializePacket
{
	internal uint spid;
	internal string applydec = "";

	internal CS_FactionDonateApply()
		:base(2388)
	{
	}

	internal CS_FactionDonateApply(GaldevioPacket r)
		:base(2388)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(spid);
		w.Write(applydec);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		spid = r.ReadUInt();
		applydec = r.ReadString();
	}
}
