/// <summary>
/// Request with no fields: both constructors pass 8451 to the base, and Serialize and Deserialize
/// leave the body empty.
/// </summary>
internal class C2S_GetTimeLimitPreferentialChargeReward : ISerializePacket
{
	internal C2S_GetTimeLimitPreferentialChargeReward()
		: base(8451)
	{
	}

	internal C2S_GetTimeLimitPreferentialChargeReward(GaldevioPacket r)
		: base(8451)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
