/// <summary>
/// Carries a byte dupid, a uint duppos, the string lastatk, then current and maximum hp as uints,
/// read back in that order.
/// </summary>
internal class SC_FactionDupSync : ISerializePacket
{
	/// <summary>
	/// A byte here, so dupid in this message stays within 0..255.
	/// </summary>
	internal byte dupid;
	internal uint duppos;
	internal string lastatk = "";
	internal uint curhp;
	internal uint maxhp;

	internal SC_FactionDupSync() : base(2358)
	{
	}

	internal SC_FactionDupSync(GaldevioPacket r) : base(2358)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
		w.Write(this.duppos);
		w.Write(this.lastatk);
		w.Write(this.curhp);
		w.Write(this.maxhp);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadByte();
		this.duppos = r.ReadUInt();
		this.lastatk = r.ReadString();
		this.curhp = r.ReadUInt();
		this.maxhp = r.ReadUInt();
	}
}
