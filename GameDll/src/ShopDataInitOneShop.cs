/*
 * Reads and writes one exchange shop's purchase state in a fixed wire order. The order is the shop
 * type byte, the unlock value, then two count-prefixed lists of goods id and count entries, with
 * today's purchases before lifetime purchases.
 */
using System.Collections.Generic;

/// <summary>
/// One exchange shop's state (SC_ShopDataInit): its type (UIShopExchange.ShopType), the unlock
/// value (cond), and the goods bought today (buylist) and ever (totallist).
/// </summary>
internal class ShopDataInitOneShop
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.shoptype);
		w.Write(this.cond);
		w.Write((uint)this.buylist.Count);
		foreach (ShopDataInitOneItem item in this.buylist)
		{
			item.Serialize(w);
		}
		w.Write((uint)this.totallist.Count);
		foreach (ShopDataInitOneItem item in this.totallist)
		{
			item.Serialize(w);
		}
	}

	/// <summary>
	/// Reads fields in exactly the order Serialize writes them. The lists are appended to and not
	/// cleared, so reading into a used instance keeps its old entries.
	/// </summary>
	internal void Deserialize(GaldevioPacket r)
	{
		this.shoptype = r.ReadByte();
		this.cond = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			ShopDataInitOneItem item = new ShopDataInitOneItem();
			item.Deserialize(r);
			this.buylist.Add(item);
		}
		count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			ShopDataInitOneItem item = new ShopDataInitOneItem();
			item.Deserialize(r);
			this.totallist.Add(item);
		}
	}

	internal byte shoptype;

	internal uint cond;

	internal List<ShopDataInitOneItem> buylist = new List<ShopDataInitOneItem>();

	internal List<ShopDataInitOneItem> totallist = new List<ShopDataInitOneItem>();
}
