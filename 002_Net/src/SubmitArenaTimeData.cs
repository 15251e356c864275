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
		w.Write((uint)this.AttackTime);
		w.Write((uint)this.AttackResumeTime);
		w.Write((uint)this.RevengeTime);
		w.Write((uint)this.RevengeResumeTime);
		w.Write((uint)this.BuyAttackTime);
		w.Write((uint)this.BuyRevengeTime);
		w.Write((uint)this.LeftTime);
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
