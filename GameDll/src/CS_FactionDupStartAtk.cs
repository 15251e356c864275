/// <summary>
/// Message 2344 carrying two bytes, dupid then duppos, each limited to 0 to 255. It is laid out
/// like the first two bytes of CS_FactionDupOpenBox.
/// </summary>
internal class CS_FactionDupStartAtk : ISerializePacket
{
	internal byte dupid;
	internal byte duppos;

	internal CS_FactionDupStartAtk() : base(2344)
	{
	}

	internal CS_FactionDupStartAtk(GaldevioPacket r) : base(2344)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
		w.Write(this.duppos);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadByte();
		this.duppos = r.ReadByte();
	}
}
