/// <summary>
/// Serializes rank, three bounty values, the highest bounty, a time flag and a rank type; all are
/// uint except IsEncTime.
/// </summary>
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
		w.Write(this.Rank);
		w.Write(this.FixBounty);
		w.Write(this.MobileBounty);
		w.Write(this.Loss_MobileBounty);
		w.Write(this.HighestBounty);
		// IsEncTime is the only bool, and its read in Deserialize must stay in sixth place so
		// RankEncType lines up.
		w.Write(this.IsEncTime);
		w.Write(this.RankEncType);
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
