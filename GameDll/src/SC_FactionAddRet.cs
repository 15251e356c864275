/// <summary>
/// Carries errorcode followed by facid, both uints; Deserialize reads them in the order that
/// Serialize writes them.
/// </summary>
internal class SC_FactionAddRet : ISerializePacket
{
	internal uint errorcode;
	internal uint facid;

	internal SC_FactionAddRet() : base(2309)
	{
	}

	internal SC_FactionAddRet(GaldevioPacket r) : base(2309)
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
