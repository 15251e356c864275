/*
 * Loads the daily dungeon configuration table from a CSV file into a static list, one DailyConfig
 * per data line. Init must run before anything reads m_lisDailyConfig; until then the list is
 * empty.
 */
using System.Collections.Generic;


//日常副本配置数据
class DailyConfigData
{
    internal class DailyConfig
    {
        internal uint m_defineid;
        internal uint m_type;
        internal string m_nameDesc;
        internal string m_desc;
        internal uint m_modelRes;
        internal uint m_ZDL;
        internal uint m_enterLevel;
        internal string m_openDay;
        internal string m_rewardPrefix;
        internal string m_diffIcon;
        internal string m_btnIcon;
        internal string m_itemIcon;
        internal string m_itemIconName;
    }
    
    /// <summary>
    /// Init replaces this list rather than clearing it, so calling Init again rebuilds the table
    /// without duplicating rows.
    /// </summary>
    internal static List<DailyConfig> m_lisDailyConfig = new List<DailyConfig>();

    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/dup_daliy.csv");
        m_lisDailyConfig = new List<DailyConfig>();
        while (reader.NextLine())
        {
            DailyConfig config = new DailyConfig();
            // Fields are read in strict column order, so the thirteen reads must match the CSV
            // layout; moving one call shifts every later field into the wrong member.
            config.m_defineid = reader.NextUInt();
            config.m_type = reader.NextUInt();
            config.m_nameDesc = reader.NextString();
            config.m_desc = reader.NextString();
            config.m_modelRes = reader.NextUInt();
            config.m_ZDL = reader.NextUInt();
            config.m_enterLevel = reader.NextUInt();
            config.m_openDay = reader.NextString();
            config.m_rewardPrefix = reader.NextString();
            config.m_diffIcon = reader.NextString();
            config.m_btnIcon = reader.NextString();
            config.m_itemIcon = reader.NextString();
            config.m_itemIconName = reader.NextString();
            
            m_lisDailyConfig.Add(config);
        }
    }

   
}
