/// <summary>
/// One reward as the server sends it: its kind (RewardManager.ERewardType), the item or money id,
/// the count and a free text (e.g. a points threshold or a crit level).
/// </summary>
internal class OneReward
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.RewardType);
		w.Write(this.defineid);
		w.Write(this.count);
		w.Write(this.extinfo);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.RewardType = r.ReadUInt();
		this.defineid = r.ReadUInt();
		this.count = r.ReadUInt();
		this.extinfo = r.ReadString();
	}

	internal uint RewardType;

	internal uint defineid;

	internal uint count;

	internal string extinfo = "";
}
