/*
 * Loads arena rank reward bands from a CSV into a static list and finds the band covering a given
 * rank. Init must run before GetArenaReward; each row gives a start rank, an end rank and a reward
 * string array.
 */
using System.Collections.Generic;

class ArenaConfig
{
    internal class ArenaReward
    {
        public uint m_unStartIndex = 0;
        public uint m_unEndIndex = 0;
        public string[] m_strReward;
    }

    internal static void Init()
    {
        CSVReader weibo = new CSVReader(@"config/arena_rank_reward.csv");
        while (weibo.NextLine())
        {
            uint nID = weibo.NextUInt();
            // Rows whose first value is 0 are skipped, so no band starts at rank 0.
            if (nID == 0)
            {
                continue;
            }

            ArenaReward tRank = new ArenaReward();

            tRank.m_unStartIndex = nID;
            tRank.m_unEndIndex = weibo.NextUInt();
            tRank.m_strReward = weibo.NextStringArray();

            m_listArenaReward.Add(tRank);
        }
    }

    internal static List<ArenaReward> m_listArenaReward = new List<ArenaReward>();

    internal static ArenaReward GetArenaReward(uint nRank)
    {
        foreach (ArenaReward tReward in m_listArenaReward)
        {
            // The range is inclusive at both ends: a 4–10 band matches ranks 4, 7 and 10 but not
            // 11. Bands are checked in file order, so the first match wins, and null comes back
            // when none covers the rank.
            if ((tReward.m_unStartIndex < nRank && tReward.m_unEndIndex > nRank)
                || tReward.m_unStartIndex == nRank || tReward.m_unEndIndex == nRank)
            {
                return tReward;
            }
        }

        return null;
    }
}
