/// <summary>
/// One reward of a recycle or reset (SC_Recycle 0x401): reward type (RewardManager.ERewardType),
/// id and count.
/// </summary>
class RecycleItem
{
	internal byte itemtype;
	internal uint id;
	internal uint num;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(itemtype);
		w.Write(id);
		w.Write(num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		itemtype = r.ReadByte();
		id = r.ReadUInt();
		num = r.ReadUInt();
	}
}
