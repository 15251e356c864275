/*
 * Loads config/commoditysuse.csv into a Hashtable keyed by uint define id and answers lookups by
 * that id. The table is cleared on every load, so a reload replaces the earlier data, and a file
 * that is not valid leaves the table empty. Both lookups return a default (null or false) for an
 * unknown id rather than throwing.
 */
using System;
using System.Collections;

internal static class GiftBagManage
{
	internal static Hashtable m_GiftBagDataManage = new Hashtable();

	internal static void Init()
	{
		GiftBagManage.LoadGiftBagDataConfig();
	}

	internal static void LoadGiftBagDataConfig()
	{
		GiftBagManage.m_GiftBagDataManage.Clear();
		CSVReader cSVReader = new CSVReader("config/commoditysuse.csv");
		if (!cSVReader.IsValid())
		{
			return;
		}
		while (cSVReader.NextLine())
		{
			uint num = cSVReader.NextUInt();
			GiftBagInfo giftBagInfo = new GiftBagInfo();
			giftBagInfo.m_id = num;
			giftBagInfo.m_name = cSVReader.NextString();
			giftBagInfo.m_useType = cSVReader.NextUInt();
			giftBagInfo.m_isGift = cSVReader.NextBool();
			string text = cSVReader.NextString();
			giftBagInfo.m_needEnergeGeZi = 0u;
			giftBagInfo.m_needJiJaGeZi = 0u;
			giftBagInfo.m_needHuoBanGeZi = 0u;
			// The fifth column holds three dash-separated counts; for example "2-1-0" gives 2, 1
			// and 0. With fewer than three parts, all three stay 0.
			string[] array = text.Split(new char[]
			{
				'-'
			});
			if (array.Length >= 3)
			{
				giftBagInfo.m_needEnergeGeZi = Convert.ToUInt32(array[0]);
				giftBagInfo.m_needJiJaGeZi = Convert.ToUInt32(array[1]);
				giftBagInfo.m_needHuoBanGeZi = Convert.ToUInt32(array[2]);
			}
			for (int i = 0; i < 72; i++)
			{
				giftBagInfo.m_item[i] = cSVReader.NextString();
			}
			// Hashtable.Add throws if a define id appears twice in the file.
			GiftBagManage.m_GiftBagDataManage.Add(num, giftBagInfo);
		}
		cSVReader = null;
	}

	internal static GiftBagInfo getGiftBagInfoByDefineid(uint defineid)
	{
		GiftBagInfo result = null;
		if (GiftBagManage.m_GiftBagDataManage.ContainsKey(defineid))
		{
			result = (GiftBagInfo)GiftBagManage.m_GiftBagDataManage[defineid];
		}
		return result;
	}

	internal static bool IsGiftBagByDefineid(uint defineid)
	{
		bool result = false;
		// Returns false both for unknown ids and for rows whose gift flag is off.
		if (GiftBagManage.m_GiftBagDataManage.ContainsKey(defineid))
		{
			GiftBagInfo giftBagInfo = (GiftBagInfo)GiftBagManage.m_GiftBagDataManage[defineid];
			if (giftBagInfo != null && giftBagInfo.m_isGift)
			{
				result = giftBagInfo.m_isGift;
			}
		}
		return result;
	}
}
