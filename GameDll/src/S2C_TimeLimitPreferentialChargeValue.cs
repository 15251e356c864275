/// <summary>
/// Carries 8450 with a single uint, ChargeValue; the reading constructor fills it from the packet
/// through Deserialize.
/// </summary>
internal class S2C_TimeLimitPreferentialChargeValue : ISerializePacket
{
	internal uint ChargeValue;

	internal S2C_TimeLimitPreferentialChargeValue()
		: base(8450)
	{
	}

	internal S2C_TimeLimitPreferentialChargeValue(GaldevioPacket r)
		: base(8450)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(ChargeValue);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		ChargeValue = r.ReadUInt();
	}
}
