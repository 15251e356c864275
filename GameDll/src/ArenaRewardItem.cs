/// <summary>
/// One arena reward: kind, item id and count, written and read as three uints in that order.
/// </summary>
internal class ArenaRewardItem
{
	internal uint RewardType;
	internal uint DefineID;
	internal uint Count;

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
}
