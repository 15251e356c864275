/// <summary>
/// Message 2348 carrying three single bytes in the order dupid, duppos, boxid. Each value must fit
/// 0 to 255, and Serialize and Deserialize keep that same order.
/// </summary>
internal class CS_FactionDupOpenBox : ISerializePacket
{
	internal byte dupid;
	internal byte duppos;
	internal byte boxid;

	internal CS_FactionDupOpenBox() : base(2348)
	{
	}

	internal CS_FactionDupOpenBox(GaldevioPacket r) : base(2348)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
		w.Write(this.duppos);
		w.Write(this.boxid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadByte();
		this.duppos = r.ReadByte();
		this.boxid = r.ReadByte();
	}
}
