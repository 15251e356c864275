/// <summary>
/// Carries 8452: a bool flag, then a TimeLimitPreferentialCharge body whose encoding is delegated
/// to ChargeData in the same order on both sides. ChargeData is created at construction, so
/// Deserialize can fill it.
/// </summary>
internal class S2C_GetTimeLimitPreferentialChargeReward : ISerializePacket
{
	internal bool SucessFlag;

	internal TimeLimitPreferentialCharge ChargeData = new TimeLimitPreferentialCharge();

	internal S2C_GetTimeLimitPreferentialChargeReward()
		: base(8452)
	{
	}

	internal S2C_GetTimeLimitPreferentialChargeReward(GaldevioPacket r)
		: base(8452)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(SucessFlag);
		ChargeData.Serialize(w);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		SucessFlag = r.ReadBool();
		ChargeData.Deserialize(r);
	}
}
