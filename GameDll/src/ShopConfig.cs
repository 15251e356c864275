using System.Collections.Generic;

/// <summary>
/// The exchange shops' goods (arena, WeiMing, JunGong, guild, cross-server, QiLing, XingYu), the
/// recruit pools shown on the recruit screen and the camp recruit's chest rewards.
/// </summary>
internal class ShopConfig
{
	/// <summary>
	/// The currency a shop item (ShopItem.moneytype) is paid with.
	/// </summary>
	internal enum eCostType
	{
		E_COST_GOLD = 1,
		E_COST_DIAMOND = 2,
		E_COST_COUPON = 3,
	}

	/// <summary>
	/// One exchange-shop goods row. m_nType/m_nMoneyType* are RewardManager.ERewardType values;
	/// m_nMaxBuy is the daily cap, m_nTotalMaxBuy the lifetime cap (0 = none).
	/// </summary>
	internal class GoodsItem
	{
		internal uint m_nID;
		internal uint m_nTab;
		internal uint m_nType;
		internal uint m_nItemID;
		internal uint m_nNum;
		internal uint m_nMoneyType1;
		internal uint m_nMoneyID1;
		internal uint m_nMoneyNum1;
		internal uint m_nMoneyType2;
		internal uint m_nMoneyID2;
		internal uint m_nMoneyNum2;
		internal uint m_nCondition;
		internal uint m_nNeedLevel;
		internal uint m_nMaxBuy;
		internal uint m_nTotalMaxBuy;
		internal uint m_nWeight;
	}

	/// <summary>
	/// One partner of a recruit pool.
	/// </summary>
	internal class ZhaoJianItem
	{
		internal uint m_nID;
		internal uint m_nPartnerID;
		internal uint m_nPoolType;
	}

	/// <summary>
	/// The rewards ("id-count;id-count") of one camp's recruit chest.
	/// </summary>
	internal class CampBoxReward
	{
		internal uint m_uCamp;
		internal string m_strReward = "";
	}

	internal static List<GoodsItem> m_ArenaItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_WeiMingItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_JunGongItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_JunTuanItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_KuaFuItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_QiLingItems = new List<GoodsItem>();
	internal static List<GoodsItem> m_XingYuItems = new List<GoodsItem>();
	internal static List<ZhaoJianItem> m_ZhaoJian = new List<ZhaoJianItem>();
	internal static List<CampBoxReward> m_CampBoxRewards = new List<CampBoxReward>();

	internal static void Init()
	{
		LoadExchangeGoods();
		LoadZhaoJian();
		LoadCampBox();
	}

	/// <summary>
	/// One row per goods; the second column is the shop (UIShopExchange.ShopType). The guild shop's
	/// tab 2 holds the time-limited goods.
	/// </summary>
	private static void LoadExchangeGoods()
	{
		CSVReader reader = new CSVReader("config/exchangeshop.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			GoodsItem item = new GoodsItem();
			item.m_nID = reader.NextUInt();
			uint shopType = reader.NextUInt();
			item.m_nTab = reader.NextUInt();
			item.m_nType = reader.NextUInt();
			item.m_nItemID = reader.NextUInt();
			item.m_nNum = reader.NextUInt();
			item.m_nMoneyType1 = reader.NextUInt();
			item.m_nMoneyID1 = reader.NextUInt();
			item.m_nMoneyNum1 = reader.NextUInt();
			item.m_nMoneyType2 = reader.NextUInt();
			item.m_nMoneyID2 = reader.NextUInt();
			item.m_nMoneyNum2 = reader.NextUInt();
			item.m_nCondition = reader.NextUInt();
			item.m_nNeedLevel = reader.NextUInt();
			item.m_nMaxBuy = reader.NextUInt();
			item.m_nTotalMaxBuy = reader.NextUInt();
			item.m_nWeight = reader.NextUInt();
			if (item.m_nID == 0)
				continue;

			switch ((UIShopExchange.ShopType)shopType)
			{
				case UIShopExchange.ShopType.Arena: m_ArenaItems.Add(item); break;
				case UIShopExchange.ShopType.SJZD: m_WeiMingItems.Add(item); break;
				case UIShopExchange.ShopType.SZRQ: m_JunGongItems.Add(item); break;
				case UIShopExchange.ShopType.JTSD: m_JunTuanItems.Add(item); break;
				case UIShopExchange.ShopType.ServiceWar: m_KuaFuItems.Add(item); break;
				case UIShopExchange.ShopType.QLSD: m_QiLingItems.Add(item); break;
				case UIShopExchange.ShopType.XYSD: m_XingYuItems.Add(item); break;
			}
		}
	}

	private static void LoadZhaoJian()
	{
		CSVReader reader = new CSVReader("config/zhaojiang.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			ZhaoJianItem item = new ZhaoJianItem();
			item.m_nID = reader.NextUInt();
			item.m_nPartnerID = reader.NextUInt();
			item.m_nPoolType = reader.NextUInt();
			if (item.m_nID == 0)
				continue;
			m_ZhaoJian.Add(item);
		}
	}

	private static void LoadCampBox()
	{
		CSVReader reader = new CSVReader("config/campbox.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			CampBoxReward item = new CampBoxReward();
			item.m_uCamp = reader.NextUInt();
			item.m_strReward = reader.NextString();
			if (item.m_uCamp == 0)
				continue;
			m_CampBoxRewards.Add(item);
		}
	}

	private static GoodsItem GetItem(List<GoodsItem> list, uint id)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].m_nID == id)
			{
				return list[i];
			}
		}
		return null;
	}

	internal static GoodsItem GetArenaItem(uint id)
	{
		return GetItem(m_ArenaItems, id);
	}

	internal static GoodsItem GetWeiMingItem(uint id)
	{
		return GetItem(m_WeiMingItems, id);
	}

	internal static GoodsItem GetJunGongItem(uint id)
	{
		return GetItem(m_JunGongItems, id);
	}

	/// <summary>
	/// A guild-shop goods outside the time-limited tab.
	/// </summary>
	internal static GoodsItem GetJuanTuanItem(uint id)
	{
		GoodsItem item = GetItem(m_JunTuanItems, id);
		return (item != null && item.m_nTab != 2) ? item : null;
	}

	/// <summary>
	/// A goods of the guild shop's time-limited tab (2), which the server lists by id.
	/// </summary>
	internal static GoodsItem GetJuanTuanTimeItem(uint id)
	{
		GoodsItem item = GetItem(m_JunTuanItems, id);
		return (item != null && item.m_nTab == 2) ? item : null;
	}

	internal static GoodsItem GetKuaFuItem(uint id)
	{
		return GetItem(m_KuaFuItems, id);
	}

	internal static GoodsItem GetQiLingItem(uint id)
	{
		return GetItem(m_QiLingItems, id);
	}

	internal static GoodsItem GetXingYuItem(uint id)
	{
		return GetItem(m_XingYuItems, id);
	}

	internal static CampBoxReward GetCampBoxReward(uint camp)
	{
		for (int i = 0; i < m_CampBoxRewards.Count; i++)
		{
			if (m_CampBoxRewards[i].m_uCamp == camp)
			{
				return m_CampBoxRewards[i];
			}
		}
		return null;
	}
}
