/*
 * Loads card reward rows from config/cardreward.csv into a list and answers lookups by define id,
 * by item column name or by random draw. Init must run before any lookup, since all three read the
 * list it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class CardReward
{
	internal class Config
	{
		internal uint m_defineid;

		internal string m_type;

		/// <summary>
		/// Each row supplies exactly 125 item columns, which Init reads in order.
		/// </summary>
		internal string[] m_item = new string[125];
	}

	private static List<CardReward.Config> m_listConfig = new List<CardReward.Config>();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/cardreward.csv");
		while (cSVReader.NextLine())
		{
			CardReward.Config config = new CardReward.Config();
			config.m_defineid = cSVReader.NextUInt();
			config.m_type = cSVReader.NextString();
			for (int i = 0; i < 125; i++)
			{
				config.m_item[i] = cSVReader.NextString();
			}
			CardReward.m_listConfig.Add(config);
		}
	}

	internal static CardReward.Config GetCardRewardInfo(uint defineid)
	{
		for (int i = 0; i < CardReward.m_listConfig.Count; i++)
		{
			if (CardReward.m_listConfig[i].m_defineid == defineid)
			{
				return CardReward.m_listConfig[i];
			}
		}
		return null;
	}

	internal static string GetCardRewardItemInfo(uint defineid, string item)
	{
		// The column name is the word item followed by a one-based number, so "item3" reads
		// m_item[2]. Only the first row with a matching id is examined, and an empty string comes
		// back when no row matches or the index is out of range.
		uint num = Convert.ToUInt32(item.Replace("item", "")) - 1u;
		for (int i = 0; i < CardReward.m_listConfig.Count; i++)
		{
			if (CardReward.m_listConfig[i].m_defineid == defineid)
			{
				if (CardReward.m_listConfig[i].m_item.Length > (long)((ulong)num))
				{
					return CardReward.m_listConfig[i].m_item[(int)num];
				}
				break;
			}
		}
		return "";
	}

	internal static List<CardReward.Config> getRandConfigTwo()
	{
		List<CardReward.Config> list = new List<CardReward.Config>();
		// Draws two configs independently, so the same config can appear twice.
		while (list.Count < 2)
		{
			int index = UnityEngine.Random.Range(0, CardReward.m_listConfig.Count);
			if (index < CardReward.m_listConfig.Count)
			{
				list.Add(CardReward.m_listConfig[index]);
			}
		}
		return list;
	}
}
