internal class SubmitRewardItem
{
	internal byte RewardType;
	internal uint DefineID;
	internal uint Count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((byte)this.RewardType);
		w.Write((uint)this.DefineID);
		w.Write((uint)this.Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.RewardType = r.ReadByte();
		this.DefineID = r.ReadUInt();
		this.Count = r.ReadUInt();
	}
}
