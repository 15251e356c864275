/// <summary>
/// One reward of a daily mission or bounty task (0x1103, XSTaskInfo): its kind, id and count.
/// </summary>
internal class MissionCDRewardItem
{
	internal uint RewardType;
	internal uint DefineID;
	internal uint Count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(RewardType);
		w.Write(DefineID);
		w.Write(Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		RewardType = r.ReadUInt();
		DefineID = r.ReadUInt();
		Count = r.ReadUInt();
	}
}
