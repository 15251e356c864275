/// <summary>
/// One reward of the god-of-wealth worship (5641, 5643): its kind, item or money id and count.
/// </summary>
internal class MammonRewardItem
{
	internal byte RewardType;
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
		RewardType = r.ReadByte();
		DefineID = r.ReadUInt();
		Count = r.ReadUInt();
	}
}
