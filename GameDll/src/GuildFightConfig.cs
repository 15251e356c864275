/*
 * Holds the star-base settings read from config/FactionBattleBase.csv and looks them up by id.
 * Init replaces the list with one StarBase per CSV row, reading columns in field order. Before
 * Init runs, the list is empty and GetBaseData finds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 星盘战场相关配置信息在此
/// </summary>
class GuildFightConfig
{
    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/FactionBattleBase.csv");
        m_StarBaseConfig = new List<StarBase>();
        while (reader.NextLine())
        {
            StarBase cfg = new StarBase();

            // Columns must appear in exactly this order, since each Next call consumes one.
            cfg.m_defineid = reader.NextUInt();
            cfg.m_name = reader.NextString();
            cfg.m_lvlimit = reader.NextUInt();
            cfg.m_maxbmNum = reader.NextUInt();
            cfg.m_maxHdNum = reader.NextUInt();
            cfg.m_getEncTime = reader.NextUInt();
            cfg.m_encStr = reader.NextString();
            cfg.m_iconStr = reader.NextString();
            cfg.m_changeUnbind = reader.NextUInt();

            m_StarBaseConfig.Add(cfg);
        }
    }

    internal class StarBase
    {
        internal uint m_defineid;
        internal string m_name;
        internal uint m_lvlimit;
        internal uint m_maxbmNum;
        internal uint m_maxHdNum;
        internal uint m_getEncTime;
        internal string m_encStr;
        internal string m_iconStr;
        internal uint m_changeUnbind;
    };
    internal static List<StarBase> m_StarBaseConfig = new List<StarBase>();

    /// <summary>
    /// Linear search returning the first row with a matching m_defineid, or null when none matches.
    /// </summary>
    internal static StarBase GetBaseData(uint uid)
    {
        for(int i =0 ; i< m_StarBaseConfig.Count; i++)
        {
            if (m_StarBaseConfig[i].m_defineid == uid)
            {
                return m_StarBaseConfig[i];
            }
        }

        return null;
    }
}
