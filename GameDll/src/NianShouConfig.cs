/*
 * Loads rank-range reward rows from config/nianshourankenc.csv and finds the row that covers a
 * given rank.
 */
using System.Collections.Generic;

internal class NianShouConfig
{
	internal class NianShouReward
	{
		public uint m_unStartIndex;

		public uint m_unEndIndex;

		public string[] m_strReward;
	}

	internal static List<NianShouConfig.NianShouReward> m_listNianShouReward = new List<NianShouConfig.NianShouReward>();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/nianshourankenc.csv");
		while (cSVReader.NextLine())
		{
			uint num = cSVReader.NextUInt();
			// Rows whose first value is 0 are skipped without reading the rest.
			if (num != 0u)
			{
				NianShouConfig.NianShouReward nianShouReward = new NianShouConfig.NianShouReward();
				nianShouReward.m_unStartIndex = num;
				nianShouReward.m_unEndIndex = cSVReader.NextUInt();
				nianShouReward.m_strReward = cSVReader.NextStringArray();
				NianShouConfig.m_listNianShouReward.Add(nianShouReward);
			}
		}
	}

	internal static NianShouConfig.NianShouReward GetNianShouReward(uint nRank)
	{
		foreach (NianShouConfig.NianShouReward current in NianShouConfig.m_listNianShouReward)
		{
			// The three tests together make an inclusive range check: a row with start 4 and end
			// 10 matches ranks 4 through 10, and the first matching row in file order wins.
			if ((current.m_unStartIndex < nRank && current.m_unEndIndex > nRank) || current.m_unStartIndex == nRank || current.m_unEndIndex == nRank)
			{
				return current;
			}
		}
		return null;
	}
}
