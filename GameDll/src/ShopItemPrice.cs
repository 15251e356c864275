/*
 * Loads the rows of config/storeitemprice.csv into m_ShopGoods and searches them linearly, either
 * by row ID or by item ID and purchase count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 购买次数相关商品
/// </summary>
class ShopItemPrice
{
	internal static List<ItemPrice> m_ShopGoods = new List<ItemPrice>();
	internal class ItemPrice
	{
		public uint m_nID;
		public uint m_nItemID;	//物品ID
		public uint m_nTimes;	//购买次数
		public uint m_nPrice;	//价格
	}

	internal static void Init()
	{
		CSVReader reader = new CSVReader("config/storeitemprice.csv");
		while (reader.NextLine())
		{
			uint uID = reader.NextUInt();
			// Rows with ID 0 are skipped, but duplicate IDs are kept, and the lookups below return
			// the first match.
			if (uID == 0)
				continue;

			ItemPrice item = new ItemPrice();
			item.m_nID = uID;
			item.m_nItemID = reader.NextUInt();
			item.m_nTimes = reader.NextUInt();
			item.m_nPrice = reader.NextUInt();
			m_ShopGoods.Add(item);
		}
	}

	internal static ItemPrice GetShopTimesPrice(uint uID)
	{
		foreach(ItemPrice price in m_ShopGoods)
		{
			if( price.m_nID == uID )
			{
				return price;
			}
		}
		return null;
	}

	/// <summary>
	/// Both the item ID and the purchase count must match exactly, so a count without a row of its
	/// own returns null.
	/// </summary>
	internal static ItemPrice GetShopTimesPrice(uint uGoodsID, uint uTimes)
	{
		foreach(ItemPrice price in m_ShopGoods)
		{
			if( price.m_nItemID == uGoodsID && price.m_nTimes == uTimes)
			{
				return price;
			}
		}
		return null;
	}


}
