/*
 * Holds two skill tables read from CSV: base rows with one id per skill, and upgrade rows whose id
 * packs skill id and level as skillId*1000+level. Every lookup scans its list linearly.
 * GetSJDataList and GetCurSkillMaxLv depend on that packing, while GetBaseData and GetSJData match
 * ids exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class GuildNewSkillCfg
{
    internal class SkillBase
    {
        internal UInt32 m_defineid;
        internal string m_name;//技能名称
        internal string m_desc;//技能描述
        internal string m_icon;//技能图标
        internal string m_bigIcon;//大图标
        internal string m_titleImg;//主界面背景装饰图标
    }
    /// <summary>
    /// m_defineid packs the owning skill and the level, so 3005 means skill 3, level 5.
    /// </summary>
    internal class SkillSjData
    {
        internal UInt32 m_defineid;
        internal UInt32 m_needLv;//升级所需工会等级
        internal UInt32 m_costNum;//升级数值
        internal string m_attr;//属性描述
        internal string m_desc;//技能升级描述
    }

    internal static List<SkillBase> m_SkillBaseConfig = new List<SkillBase>();
    internal static List<SkillSjData> m_SkillSjDatas = new List<SkillSjData>();


    /// <summary>
    /// Each list is replaced with a new one, so calling Init again does not duplicate rows.
    /// </summary>
    internal static void Init()
    {
        CSVReader l_reader = new CSVReader("config/faction_skillbase.csv");
        m_SkillBaseConfig = new List<SkillBase>();
        while (l_reader.NextLine())
        {
            SkillBase lData = new SkillBase();
            lData.m_defineid = l_reader.NextUInt();
            lData.m_name = l_reader.NextString();
            lData.m_desc = l_reader.NextString();
            lData.m_icon = l_reader.NextString();
            lData.m_bigIcon = l_reader.NextString();
            lData.m_titleImg = l_reader.NextString();
            m_SkillBaseConfig.Add(lData);
        }

        CSVReader l_reader1 = new CSVReader("config/faction_skillshengji.csv");
        m_SkillSjDatas = new List<SkillSjData>();
        while (l_reader1.NextLine())
        {
            SkillSjData lData = new SkillSjData();
            lData.m_defineid = l_reader1.NextUInt();
            lData.m_needLv = l_reader1.NextUInt();
            lData.m_costNum = l_reader1.NextUInt();
            lData.m_attr = l_reader1.NextString();
            lData.m_desc = l_reader1.NextString();
            m_SkillSjDatas.Add(lData);
        }
    }


    internal static SkillBase GetBaseData(UInt32 uid)
    {
        for (int i = 0; i < m_SkillBaseConfig.Count; i++)
        {
            if (m_SkillBaseConfig[i].m_defineid == uid)
            {
                return m_SkillBaseConfig[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Rows come back in CSV order, and uid 3 selects ids 3000 to 3999.
    /// </summary>
    internal static List<SkillSjData> GetSJDataList(UInt32 uid)
    {
        List<SkillSjData> l_list = new List<SkillSjData>();
        for (int i = 0; i < m_SkillSjDatas.Count; i++)
        {
            if (m_SkillSjDatas[i].m_defineid / 1000 == uid)
            {
                l_list.Add(m_SkillSjDatas[i]);
            }
        }
        return l_list;
    }
    internal static SkillSjData GetSJData(UInt32 uid)
    {
        for (int i = 0; i < m_SkillSjDatas.Count; i++)
        {
            if (m_SkillSjDatas[i].m_defineid == uid)
            {
                return m_SkillSjDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the last row in CSV order, not the largest id, so levels must be listed ascending for
    /// this to be the top level. A skill with no rows indexes -1 and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static UInt32 GetCurSkillMaxLv(UInt32 uid)
    {
        List<SkillSjData> l_Data = GetSJDataList(uid);
        return l_Data[l_Data.Count - 1].m_defineid % 1000;
    }
}
