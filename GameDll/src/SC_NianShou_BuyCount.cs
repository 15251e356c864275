/// <summary>
/// Returns TodayBuyFightCount followed by TodayBuyFightCost, both uint; Serialize and Deserialize
/// keep that order, and the constructor that takes a packet fills both from the reader.
/// </summary>
internal class SC_NianShou_BuyCount : ISerializePacket 
{
	internal uint TodayBuyFightCount;
	internal uint TodayBuyFightCost;
	internal SC_NianShou_BuyCount ()
		: base (5709)
	{
	}
	
	internal SC_NianShou_BuyCount (GaldevioPacket r)
		: base (5709)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(TodayBuyFightCount);
        w.Write(TodayBuyFightCost);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		TodayBuyFightCount=r.ReadUInt();
		TodayBuyFightCost=r.ReadUInt();
	}
}
