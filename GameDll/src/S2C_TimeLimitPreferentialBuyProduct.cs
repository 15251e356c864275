/// <summary>
/// Carries 8449: a bool flag and three uints, DefineID, BuyProgress and ChargeEndTime. Serialize
/// and Deserialize must keep this exact order, so any change to the layout must be made in both
/// methods.
/// </summary>
internal class S2C_TimeLimitPreferentialBuyProduct : ISerializePacket
{
	internal bool SucessFlag;

	internal uint DefineID;

	internal uint BuyProgress;

	internal uint ChargeEndTime;

	internal S2C_TimeLimitPreferentialBuyProduct()
		: base(8449)
	{
	}

	internal S2C_TimeLimitPreferentialBuyProduct(GaldevioPacket r)
		: base(8449)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(SucessFlag);
		w.Write(DefineID);
		w.Write(BuyProgress);
		w.Write(ChargeEndTime);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		SucessFlag = r.ReadBool();
		DefineID = r.ReadUInt();
		BuyProgress = r.ReadUInt();
		ChargeEndTime = r.ReadUInt();
	}
}
