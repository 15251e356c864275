/// <summary>
/// One reward got from using an item (SC_InventoryUseItemRet, 6156): its kind, id and count.
/// </summary>
internal class OneInvReward
{
	internal RewardManager.ERewardType type;
	internal uint defineid;
	internal uint count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)type);
		w.Write(defineid);
		w.Write(count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		type = (RewardManager.ERewardType)r.ReadUInt();
		defineid = r.ReadUInt();
		count = r.ReadUInt();
	}
}
