/// <summary>
/// A stage drop shown as a range: kind, item id and the least and most that drop. Used for the
/// stage's own drops (FubenFight) and the event drops of SC_ActivityDupDrop (5712).
/// </summary>
internal class AwardFanWei
{
	internal uint RewardType;
	internal uint DefineID;
	internal uint low;
	internal uint up;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(RewardType);
		w.Write(DefineID);
		w.Write(low);
		w.Write(up);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		RewardType = r.ReadUInt();
		DefineID = r.ReadUInt();
		low = r.ReadUInt();
		up = r.ReadUInt();
	}
}
