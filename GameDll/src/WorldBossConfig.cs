/*
 * Loads rank-range reward rows from config/MBossrankReward.csv into a static table keyed by uint
 * id. Each row holds a max rank, a min rank and a reward string.
 */
using System.Collections;


    class WorldBossConfig
    {
        internal class CRankReward
        {
            internal uint m_nDefine;
            internal uint m_nMaxRank;
            internal uint m_nMinRank;
            internal string m_strReward;
        }

        internal static Hashtable m_listRankReward = new Hashtable();

        internal static void Init()
        {
	        CSVReader reader = new CSVReader("config/MBossrankReward.csv");
			while (reader.NextLine())
			{
				uint uID = reader.NextUInt();
                // Id 0 is skipped, and a repeated id keeps its first row, leaving the rest of that
                // line unread.
                if (uID == 0 || m_listRankReward.ContainsKey(uID))
                    continue;
                CRankReward refreshItem = new CRankReward();
				refreshItem.m_nDefine = uID;
                refreshItem.m_nMaxRank = reader.NextUInt();
                refreshItem.m_nMinRank = reader.NextUInt();
                refreshItem.m_strReward = reader.NextString();				
								
				m_listRankReward.Add(refreshItem.m_nDefine, refreshItem);
			}
	    }
    }
