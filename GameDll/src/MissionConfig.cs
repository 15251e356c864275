using System.Collections.Generic;

/// <summary>
/// Daily missions and achievements (config/mission.csv) and their rewards by player level
/// (config/missionreward.csv).
/// </summary>
internal static class MissionConfig
{
    internal class MissionItem
    {
        internal uint m_nDefineID;
        internal uint m_nMissionType;
        /// <summary>
        /// Targets of the mission's progress values, in the order of stMissionCDInfo.Param.
        /// </summary>
        internal uint[] m_nParam;
        internal string m_strIcon;
        internal string m_strDesc;
        /// <summary>
        /// Getway id of the go-to button (0 for none) and the item the target screen selects.
        /// </summary>
        internal uint m_nJumpTo;
        internal uint m_nJumpToUID;
        internal uint m_nOrderWeight;
    }

    internal class MissionReward
    {
        internal uint m_nDefineID;
        /// <summary>
        /// Lowest player level (at the daily reset) this row applies to.
        /// </summary>
        internal uint m_nLevel;
        /// <summary>
        /// Rewards as "type-itemid-num".
        /// </summary>
        internal string[] m_strRewards;
    }

    private static Dictionary<uint, MissionItem> m_Mission = new Dictionary<uint, MissionItem>();
    private static List<MissionReward> m_ListReward = new List<MissionReward>();

    /// <summary>
    /// Zero IDs and repeated IDs are skipped, and the first row for an ID wins.
    /// </summary>
    internal static void Init()
    {
        m_Mission.Clear();
        m_ListReward.Clear();

        CSVReader reader = new CSVReader("config/mission.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();
            if (nID == 0 || m_Mission.ContainsKey(nID))
            {
                continue;
            }
            MissionItem item = new MissionItem();
            item.m_nDefineID = nID;
            item.m_nMissionType = reader.NextUInt();
            item.m_nParam = reader.NextUIntArray();
            if (item.m_nParam == null)
            {
                item.m_nParam = new uint[0];
            }
            item.m_strIcon = reader.NextString();
            item.m_strDesc = reader.NextString();
            item.m_nJumpTo = reader.NextUInt();
            item.m_nJumpToUID = reader.NextUInt();
            item.m_nOrderWeight = reader.NextUInt();
            m_Mission.Add(nID, item);
        }

        reader = new CSVReader("config/missionreward.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();
            if (nID == 0)
            {
                continue;
            }
            MissionReward reward = new MissionReward();
            reward.m_nDefineID = nID;
            reward.m_nLevel = reader.NextUInt();
            reward.m_strRewards = reader.NextStringArray();
            m_ListReward.Add(reward);
        }
    }

    internal static MissionItem GetMission(uint uID)
    {
        MissionItem item = null;
        m_Mission.TryGetValue(uID, out item);
        return item;
    }

    /// <summary>
    /// The reward row of the mission (or chest) whose level is the highest not above uLevel, or
    /// null when the mission has none.
    /// </summary>
    internal static MissionReward GetMissionReward(uint uID, uint uLevel)
    {
        MissionReward found = null;
        for (int i = 0; i < m_ListReward.Count; i++)
        {
            MissionReward reward = m_ListReward[i];
            if (reward.m_nDefineID == uID && reward.m_nLevel <= uLevel && (found == null || reward.m_nLevel > found.m_nLevel))
            {
                found = reward;
            }
        }
        return found;
    }
}
