internal class SubmitArenaBaseData
{
	internal uint Rank;
	internal uint FixBounty;
	internal uint MobileBounty;
	internal uint Loss_MobileBounty;
	internal uint HighestBounty;
	internal bool IsEncTime;
	internal uint RankEncType;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.Rank);
		w.Write((uint)this.FixBounty);
		w.Write((uint)this.MobileBounty);
		w.Write((uint)this.Loss_MobileBounty);
		w.Write((uint)this.HighestBounty);
		w.Write((bool)this.IsEncTime);
		w.Write((uint)this.RankEncType);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.Rank = r.ReadUInt();
		this.FixBounty = r.ReadUInt();
		this.MobileBounty = r.ReadUInt();
		this.Loss_MobileBounty = r.ReadUInt();
		this.HighestBounty = r.ReadUInt();
		this.IsEncTime = r.ReadBool();
		this.RankEncType = r.ReadUInt();
	}
}
