/// <summary>
/// One purchase-count rebate of the limited-time welfare (TimeLimitPreferentialRebate): the number
/// of purchases it needs (the row of TimeLimitPreferentialRebate.csv) and whether it has been taken.
/// </summary>
internal class TLPRebate
{
	internal uint BuyTime;
	internal bool ReceiveFlag;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(BuyTime);
		w.Write(ReceiveFlag);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		BuyTime = r.ReadUInt();
		ReceiveFlag = r.ReadBool();
	}
}
