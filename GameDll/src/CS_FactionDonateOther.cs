/// <summary>
/// Carries targetid and spid, but the string goes first and the uint second, unlike the field
/// order, and Serialize and Deserialize must keep that same sequence.
/// </summary>
class CS_FactionDonateOther:ISerializePacket
{
	internal uint spid;
	internal string targetid = "";

	internal CS_FactionDonateOther()
		:base(2390)
	{
	}

	internal CS_FactionDonateOther(GaldevioPacket r)
		:base(2390)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(targetid);
		w.Write(spid);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		targetid = r.ReadString();
		spid = r.ReadUInt();
	}
}
