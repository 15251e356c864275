/// <summary>
/// Carries a box's dupid, duppos, boxid and boxgetid, then playername and color; as in
/// SC_FactionDupOpenBoxRet, duppos, boxid and boxgetid are signed ints, and both methods share one
/// field order.
/// </summary>
internal class SC_FactionDupSyncBoxInfo : ISerializePacket
{
	internal uint dupid;
	internal int duppos;
	internal int boxid;
	internal int boxgetid;
	internal string playername = "";
	internal uint color;

	internal SC_FactionDupSyncBoxInfo() : base(2359)
	{
	}

	internal SC_FactionDupSyncBoxInfo(GaldevioPacket r) : base(2359)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
		w.Write(this.duppos);
		w.Write(this.boxid);
		w.Write(this.boxgetid);
		w.Write(this.playername);
		w.Write(this.color);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadUInt();
		this.duppos = r.ReadInt();
		this.boxid = r.ReadInt();
		this.boxgetid = r.ReadInt();
		this.playername = r.ReadString();
		this.color = r.ReadUInt();
	}
}
