/// <summary>
/// Carries errorcode followed by facid, two uints in a fixed order, with the same layout as
/// SC_FactionAddRet.
/// </summary>
internal class SC_FactionUnAddRet : ISerializePacket
{
	internal uint errorcode;
	internal uint facid;

	internal SC_FactionUnAddRet() : base(2314)
	{
	}

	internal SC_FactionUnAddRet(GaldevioPacket r) : base(2314)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.facid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.facid = r.ReadUInt();
	}
}
