/// <summary>
/// Message 2356 with one uint, dupid, written and read as a single unsigned int. The reader
/// constructor decodes it immediately.
/// </summary>
internal class CS_FactionDupGetTGJL : ISerializePacket
{
	internal uint dupid;

	internal CS_FactionDupGetTGJL() : base(2356)
	{
	}

	internal CS_FactionDupGetTGJL(GaldevioPacket r) : base(2356)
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
