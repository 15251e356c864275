/// <summary>
/// One group-buy product (2070, 2072): its id and the count bought so far.
/// </summary>
internal class stGroupBuyItem
{
	internal uint ProductID;
	internal uint Count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(ProductID);
		w.Write(Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		ProductID = r.ReadUInt();
		Count = r.ReadUInt();
	}
}
