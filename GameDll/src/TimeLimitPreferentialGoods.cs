using System.Collections.Generic;

/// <summary>
/// One offer of the limited-time item sale (TimeLimitPreferentialShop.Goods): its id (what
/// C2S_TimeLimitPreferentialBuyProduct sends), the discount in percent, whether it has been bought,
/// and what it gives and costs.
/// </summary>
internal class TimeLimitPreferentialGoods
{
	internal uint DefineID;
	internal uint DisCount;
	internal bool BuyFlag;
	internal List<TimeLimitPreferentialItem> Product = new List<TimeLimitPreferentialItem>();
	internal List<TimeLimitPreferentialItem> Price = new List<TimeLimitPreferentialItem>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(DefineID);
		w.Write(DisCount);
		w.Write(BuyFlag);
		TimeLimitPreferentialItem.WriteList(w, Product);
		TimeLimitPreferentialItem.WriteList(w, Price);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		DefineID = r.ReadUInt();
		DisCount = r.ReadUInt();
		BuyFlag = r.ReadBool();
		TimeLimitPreferentialItem.ReadList(r, Product);
		TimeLimitPreferentialItem.ReadList(r, Price);
	}
}
