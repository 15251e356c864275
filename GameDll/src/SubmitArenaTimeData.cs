/// <summary>
/// Serializes seven uint values: attack and revenge counts, their resume times, bought counts and a
/// left time. Deserialize reads them back in the same order.
/// </summary>
internal class SubmitArenaTimeData
{
	internal uint AttackTime;
	internal uint AttackResumeTime;
	internal uint RevengeTime;
	internal uint RevengeResumeTime;
	internal uint BuyAttackTime;
	internal uint BuyRevengeTime;
	internal uint LeftTime;

	internal void Serialize(GaldevioPacket w)
	{
		// The fields go out untagged in a fixed order, so adding or moving one means changing both
		// methods together.
		w.Write(this.AttackTime);
		w.Write(this.AttackResumeTime);
		w.Write(this.RevengeTime);
		w.Write(this.RevengeResumeTime);
		w.Write(this.BuyAttackTime);
		w.Write(this.BuyRevengeTime);
		w.Write(this.LeftTime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.AttackTime = r.ReadUInt();
		this.AttackResumeTime = r.ReadUInt();
		this.RevengeTime = r.ReadUInt();
		this.RevengeResumeTime = r.ReadUInt();
		this.BuyAttackTime = r.ReadUInt();
		this.BuyRevengeTime = r.ReadUInt();
		this.LeftTime = r.ReadUInt();
	}
}
