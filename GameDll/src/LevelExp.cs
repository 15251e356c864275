/*
 * Loads partner levelling experience from a CSV into a hashtable keyed by level, tracks the
 * highest level loaded, and answers per-level and cumulative experience queries. Init must run
 * before any lookup. Each row holds a level followed by eight experience values, one per column
 * picked by the quality argument.
 */
using System;

class LevelExp
{
    internal static System.Collections.Hashtable m_PartnerLevelExp = new System.Collections.Hashtable();
    internal static uint m_nMaxLevel = 0;

    /// <summary>
    /// Column of the experience table: Null (0) is the role's own column, as callers pass 0.
    /// </summary>
    internal enum ERaceType
    {
        Null = 0,
    }

    internal class LevelExpItem
    {
        public int m_level = 0;                                       //等级
        public int[] m_exp = new int[8];    //经验值
    }

    internal static void Init()
    {
        LoadPartnerLevelExp();
    }

    static void LoadPartnerLevelExp()
    {
        CSVReader levelExp = new CSVReader(@"config/partnershengji.csv");
        while (levelExp.NextLine())
        {
            int nID = levelExp.NextInt();
            // Level 0 is skipped, and when a level repeats, only its first row is kept.
            if (nID == 0 || GetPartnerLevelExp(nID) != null)
            {
                continue;
            }
            // Holds the highest level seen, even if lower levels are missing from the file.
            m_nMaxLevel = Math.Max((uint)nID, m_nMaxLevel);
            // 等级
            LevelExpItem item = new LevelExpItem();
            item.m_level = nID;
            // 经验
            for (int i = 0; i < 8; ++i)
            {
                item.m_exp[i] = levelExp.NextInt();
            }
            m_PartnerLevelExp.Add(item.m_level, item);
        }
    }

    internal static LevelExpItem GetPartnerLevelExp(int uID)
    {
        // The Hashtable indexer gives null for an absent level rather than throwing.
        return (LevelExpItem)m_PartnerLevelExp[uID];
    }

    // 获取某等级的经验值
    internal static int GetLevelExp(int level, int quality = 0)
    {
        LevelExpItem item = (LevelExpItem)m_PartnerLevelExp[level];
        if (item != null)
        {
            // Quality must be 0 to 7, or the array index throws.
            return item.m_exp[quality];
        }

        return 0;
    }

	internal static int GetCostExp(int level,int quality = 0)
	{
		int iCost = 0;
		LevelExpItem item;
		// Sums levels 1 through level, with missing levels adding nothing; e.g. values 10, 20, 30
		// for levels 1 to 3 give 60 for level 3, and level 0 or less gives 0.
		for(int i = 1; i <= level ; i++)
		{
			 item = (LevelExpItem)m_PartnerLevelExp[i];
			 if(item != null)
			 {
				iCost += item.m_exp[quality];
			 }
		}
		return iCost;
	}
}
