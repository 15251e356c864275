/// <summary>
/// Carries an int errorcode and a uint buyatkcount; Serialize and Deserialize keep that order, and
/// the reading constructor fills both from r at once.
/// </summary>
internal class SC_FactionDupBuyAtkCountRet : ISerializePacket
{
	internal int errorcode;
	internal uint buyatkcount;

	internal SC_FactionDupBuyAtkCountRet() : base(2351)
	{
	}

	internal SC_FactionDupBuyAtkCountRet(GaldevioPacket r) : base(2351)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.buyatkcount);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.buyatkcount = r.ReadUInt();
	}
}
