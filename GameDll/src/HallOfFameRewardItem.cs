/// <summary>
/// One reward for worshipping on the hall of fame: its kind (RewardManager.ERewardType), id and count.
/// </summary>
internal class HallOfFameRewardItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.RewardType);
		w.Write(this.DefineID);
		w.Write(this.Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.RewardType = r.ReadByte();
		this.DefineID = r.ReadUInt();
		this.Count = r.ReadUInt();
	}

	internal byte RewardType;

	internal uint DefineID;

	internal uint Count;
}
