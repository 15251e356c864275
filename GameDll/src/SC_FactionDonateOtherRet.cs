/// <summary>
/// Replies with an errorcode byte, a uint donatenum and a donatecolor byte, and Serialize and
/// Deserialize use that same order; the reading constructor passes 2391 to the base.
/// </summary>
class SC_FactionDonateOtherRet:ISerializePacket
{
	internal byte errorcode;
	internal uint donatenum;
	internal byte donatecolor;

	internal SC_FactionDonateOtherRet()
		:base(2391)
	{
	}

	internal SC_FactionDonateOtherRet(GaldevioPacket r)
		:base(2391)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write(donatenum);
		w.Write(donatecolor);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadByte();
		donatenum = r.ReadUInt();
		donatecolor = r.ReadByte();
	}
}
