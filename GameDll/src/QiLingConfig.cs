/*
 * Reads reward box rows into a Hashtable keyed by ID, skipping rows whose ID is 0; GetRewardBox
 * returns null for unknown IDs.
 */
using UnityEngine;
using System.Collections;

class QiLingConfig
{
    internal class RewardBox
    {
        internal uint m_uDefineID;
        internal string[] m_strReward;
        internal uint m_uTimes;
   	}

    internal static Hashtable m_listRewardBox = new Hashtable();

    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/qilingchoujiangbox.csv");
        while (reader.NextLine())
        {
            uint uId = reader.NextUInt();
            if (0 == uId)
            {
                continue;
            }
            RewardBox reward = new RewardBox();

            reward.m_uDefineID = uId;
            reward.m_strReward = reader.NextStringArray();
            reward.m_uTimes = reader.NextUInt();

            // Hashtable.Add throws on a duplicate key, so a repeated ID in the file stops Init.
            m_listRewardBox.Add(uId, reward);
        }
    }

    /// <summary>
    /// Keys are boxed uint values, so only a uint argument matches them.
    /// </summary>
    internal static RewardBox GetRewardBox(uint uID)
    {
        if (m_listRewardBox.ContainsKey(uID))
        {
            return (RewardBox)m_listRewardBox[uID];
        }
        return null;
    }
}
