/// <summary>
/// Carries three uints in the order BuyAttrCount, BuyAttrCost, addAttr. In SC_WenWuBossSendData
/// addAttr comes first, so each class must be paired with its own Deserialize.
/// </summary>
class SC_WenWuBoss_BuyAttr:ISerializePacket
{
	internal uint BuyAttrCount;
	internal uint BuyAttrCost;
	internal uint addAttr;

	internal SC_WenWuBoss_BuyAttr()
		:base(2383)
	{
	}

	internal SC_WenWuBoss_BuyAttr(GaldevioPacket r)
		:base(2383)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(BuyAttrCount);
		w.Write(BuyAttrCost);
		w.Write(addAttr);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		BuyAttrCount = r.ReadUInt();
		BuyAttrCost = r.ReadUInt();
		addAttr = r.ReadUInt();
	}
}
