/// <summary>
/// Holds only one uint, dupid, which Serialize writes and Deserialize reads back.
/// </summary>
internal class SC_FactionDupGetTGJLRet : ISerializePacket
{
	internal uint dupid;

	internal SC_FactionDupGetTGJLRet() : base(2357)
	{
	}

	internal SC_FactionDupGetTGJLRet(GaldevioPacket r) : base(2357)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadUInt();
	}
}
