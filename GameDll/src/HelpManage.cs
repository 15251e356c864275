/*
 * Loads help entries from config/help.csv into a static table keyed by definition id, and looks
 * them up by id.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Help数据结构
/// </summary>
class HelpInfo
{
    internal uint m_defineid;
    internal uint m_group;//主集合id
	internal string m_title;
	internal string m_desc;
}

/// <summary>
/// 帮助管理
/// </summary>
static class HelpManage
{
    internal static Hashtable m_HelpInfo = new Hashtable();

    static internal void Init()
    {
        getHelpInfo();
    }

    static private void getHelpInfo()
    {
        m_HelpInfo.Clear();
        CSVReader csv_reader = new CSVReader("config/help.csv");
        while (csv_reader.NextLine())
        {
            HelpInfo info = new HelpInfo();
            info.m_defineid = csv_reader.NextUInt();
            info.m_group = csv_reader.NextUInt();
            info.m_title = csv_reader.NextString();
            info.m_desc = csv_reader.NextString();
            // Columns are read in the order id, group, title, description. Hashtable.Add throws on
            // a repeated id, and the keys are boxed uint, so lookups must pass a uint.
            m_HelpInfo.Add(info.m_defineid, info);
        }
    }
    static internal void OnUpdate()
    {
    }
    static internal HelpInfo getHelpInfoByID(uint id)
    {
        HelpInfo info = null;
        // Returns null when no row has this id.
        info = (HelpInfo)m_HelpInfo[id];
        return info;
    }
}
