using System;
using System.Collections.Generic;

/// <summary>
/// Reinforcement (援军) tiers, config/partneryuanjun.csv: tier id, the level every helper partner
/// needs for it, and the attribute bonus it gives ('-' separated).
/// </summary>
class YuanJun
{
    internal class YuanJunItem
    {
        internal uint m_nDefineID;      //档位
        internal uint m_nNeedLevel;     //需要的援军最低等级
        internal string m_strAddValue;  //属性加成
    }

    internal static List<YuanJunItem> m_listYuanJun = new List<YuanJunItem>();

    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/partneryuanjun.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();
            if (nID == 0 || GetYuanJunItem(nID) != null)
            {
                continue;
            }
            YuanJunItem item = new YuanJunItem();
            item.m_nDefineID = nID;
            item.m_nNeedLevel = reader.NextUInt();
            item.m_strAddValue = reader.NextString();
            m_listYuanJun.Add(item);
        }
    }

    internal static YuanJunItem GetYuanJunItem(uint uID)
    {
        for (int i = 0; i < m_listYuanJun.Count; ++i)
        {
            if (m_listYuanJun[i].m_nDefineID == uID)
            {
                return m_listYuanJun[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The highest tier whose needed level is reached by uLevel, or null when none is.
    /// </summary>
    internal static YuanJunItem GetYuanJunItemByLevel(uint uLevel)
    {
        YuanJunItem ret = null;
        for (int i = 0; i < m_listYuanJun.Count; ++i)
        {
            YuanJunItem item = m_listYuanJun[i];
            if (item.m_nNeedLevel <= uLevel && (ret == null || item.m_nDefineID > ret.m_nDefineID))
            {
                ret = item;
            }
        }
        return ret;
    }
}
