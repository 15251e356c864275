/// <summary>
/// Returns TodayBuyAttrCount, TodayBuyAttrCost and addAttr as three uint values, written and read
/// in that exact order; the constructor that takes a packet reads all three at once.
/// </summary>
internal class SC_NianShou_BuyAttr : ISerializePacket 
{
	internal uint TodayBuyAttrCount;
	internal uint TodayBuyAttrCost;
	internal uint addAttr;
	internal SC_NianShou_BuyAttr ()
		: base (5711)
	{
	}
	
	internal SC_NianShou_BuyAttr (GaldevioPacket r)
		: base (5711)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(TodayBuyAttrCount);
        w.Write(TodayBuyAttrCost);
        w.Write(addAttr);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		TodayBuyAttrCount=r.ReadUInt();
		TodayBuyAttrCost=r.ReadUInt();
		addAttr=r.ReadUInt();
	}
}
