/// <summary>
/// Request carrying one uint, DefineID; both constructors pass 8448 to the base, and the reading
/// one fills DefineID through Deserialize.
/// </summary>
internal class C2S_TimeLimitPreferentialBuyProduct : ISerializePacket
{
	internal uint DefineID;

	internal C2S_TimeLimitPreferentialBuyProduct()
		: base(8448)
	{
	}

	internal C2S_TimeLimitPreferentialBuyProduct(GaldevioPacket r)
		: base(8448)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(DefineID);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		DefineID = r.ReadUInt();
	}
}
