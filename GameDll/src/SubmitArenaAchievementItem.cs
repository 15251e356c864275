/// <summary>
/// Serializes a uint Bounty and then a bool Receive; Deserialize reads them back in that order.
/// </summary>
internal class SubmitArenaAchievementItem
{
	internal uint Bounty;
	internal bool Receive;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.Bounty);
		w.Write(this.Receive);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.Bounty = r.ReadUInt();
		this.Receive = r.ReadBool();
	}
}
