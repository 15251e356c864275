/// <summary>
/// One reward of a stage result or sweep (SC_DupResult 1543 and the sweep replies): reward type
/// (RewardManager.ERewardType), define id and count.
/// </summary>
class DupResultItems
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.RewardType);
		w.Write(this.DefineID);
		w.Write(this.Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.RewardType = r.ReadUInt();
		this.DefineID = r.ReadUInt();
		this.Count = r.ReadUInt();
	}

	internal uint RewardType;

	internal uint DefineID;

	internal uint Count;
}
