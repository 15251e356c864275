/*
 * Writes the offers as a uint count followed by each TimeLimitPreferentialGoods in list order;
 * Deserialize reads the same layout back and appends to Goods.
 */
using System.Collections.Generic;

/// <summary>
/// The limited-time item sale of S2C_GetTimeLimitPreferentialData (8458): its offers.
/// </summary>
internal class TimeLimitPreferentialShop
{
	internal List<TimeLimitPreferentialGoods> Goods = new List<TimeLimitPreferentialGoods>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)Goods.Count);
		foreach (TimeLimitPreferentialGoods e in Goods)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		// A count of zero leaves Goods as it was, and existing entries are not cleared first.
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			TimeLimitPreferentialGoods e = new TimeLimitPreferentialGoods();
			e.Deserialize(r);
			Goods.Add(e);
		}
	}
}
