/*
 * Loads three arena config CSV files into static Hashtables keyed by each row's first column and
 * answers lookups on them. Init must run before any getter; rows with id 0, or with an id already
 * loaded, are skipped, so the first occurrence wins.
 */
using System.Collections;

class StarWarsConfig
{
    internal static void Init()
    {
        LoadAchieveRewards();
        LoadBuyTimesPrice();
        LoadRankRewards();
    }

    private static void LoadAchieveRewards()
    {
        // Row layout: id, then the rewards string.
        CSVReader reader = new CSVReader("config/SubmitArenaAchievementReward.csv");
        while (reader.NextLine())
        {
            uint uDefineID = reader.NextUInt();
            if (uDefineID == 0 || m_listAchieveRewards.ContainsKey(uDefineID))
                continue;
            AchieveReward reward = new AchieveReward();
            reward.m_uDefindID = uDefineID;
            reward.m_strRewards = reader.NextString();
            m_listAchieveRewards.Add(reward.m_uDefindID, reward);
        }
    }

    private static void LoadBuyTimesPrice()
    {
        // Row layout: id, attack price, revenge price.
        CSVReader reader = new CSVReader("config/SubmitArenaBuyPrice.csv");
        while (reader.NextLine())
        {
            uint uDefineID = reader.NextUInt();
            if (uDefineID == 0 || m_listBuyTimesPrice.ContainsKey(uDefineID))
                continue;
            BuyTimesPrice price = new BuyTimesPrice();
            price.m_uDefindID = uDefineID;
            price.m_uAttackPrice = reader.NextUInt();
            price.m_uRevengePrice = reader.NextUInt();
            m_listBuyTimesPrice.Add(price.m_uDefindID, price);
        }
    }

    /// <summary>
    /// This is a linear scan for the key equal to uTimes. Type 0 returns the attack price and any
    /// other type the revenge price; an unknown uTimes returns 0.
    /// </summary>
    internal static uint GetBuyTimesPrice(uint uTimes, uint uType)
    {
        foreach (uint key in m_listBuyTimesPrice.Keys)
        {
            if (key == uTimes)
            {
                BuyTimesPrice price = (BuyTimesPrice)m_listBuyTimesPrice[key];
                if (uType == 0)
                {
                    return price.m_uAttackPrice;
                }
                return price.m_uRevengePrice;
            }
        }
        return 0;
    }

    private static void LoadRankRewards()
    {
        // Row layout: start rank (stored as m_uDefindID), end rank, reward string.
        CSVReader reader = new CSVReader("config/SubmitArenaRankReward.csv");
        while (reader.NextLine())
        {
            uint uDefineID = reader.NextUInt();
            if (uDefineID == 0 || m_listRankReward.ContainsKey(uDefineID))
                continue;
            RankReward reward = new RankReward();
            reward.m_uDefindID = uDefineID;
            reward.m_uEndRank = reader.NextUInt();
            reward.m_strReward = reader.NextString();
            m_listRankReward.Add(reward.m_uDefindID, reward);
        }
    }

    /// <summary>
    /// The range is inclusive on both ends: a row 11–20 matches ranks 11, 15 and 20. Hashtable
    /// order is unspecified, so with overlapping ranges, whichever row is enumerated first is
    /// returned. No match returns null.
    /// </summary>
    internal static RankReward GetRankReward(uint uRank)
    {
        foreach (uint key in m_listRankReward.Keys)
        {
            RankReward reward = (RankReward)m_listRankReward[key];
            if (reward != null && reward.m_uDefindID <= uRank && reward.m_uEndRank >= uRank)
            {
                return reward;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the row with the highest start rank, or null when the table is empty. The first
    /// entry is taken unconditionally, and on equal ids the one enumerated later wins.
    /// </summary>
    internal static RankReward GetLastRankReward()
    {
        RankReward lastReward = null;
        foreach (uint key in m_listRankReward.Keys)
        {
            RankReward reward = (RankReward)m_listRankReward[key];
            if (reward != null && lastReward != null)
            {
                if (reward.m_uDefindID >= lastReward.m_uDefindID)
                {
                    lastReward = reward;
                }
            }
            else
            {
                lastReward = reward;
            }
        }
        return lastReward;
    }

    /// <summary>
    /// The keys are boxed uint ids and the values must be cast back to their class on every read.
    /// </summary>
    internal static Hashtable m_listAchieveRewards = new Hashtable();
    internal static Hashtable m_listBuyTimesPrice = new Hashtable();
    internal static Hashtable m_listRankReward = new Hashtable();

    internal class AchieveReward
    {
        public uint m_uDefindID;
        public string m_strRewards;
    }

    internal class BuyTimesPrice
    {
        public uint m_uDefindID;
        public uint m_uAttackPrice;
        public uint m_uRevengePrice;
    }

    internal class RankReward
    {
        public uint m_uDefindID;
        public uint m_uEndRank;
        public string m_strReward;
    }
}
