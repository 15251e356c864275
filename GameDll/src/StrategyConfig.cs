/*
 * Loads two static CSV tables, strategy types from config/gonglue_check_point.csv and chapters
 * from config/gonglue_chapter.csv, and answers lookups that filter them by type. Init must run
 * before the lookups, and rows are kept in file order.
 */
using UnityEngine;
using System.Collections.Generic;


class StrategyConfig
{
    //攻略类型 + 真实章节
    internal class StrategyType
    {
        public uint m_nDefineID;
        public uint m_nType;
        public string m_sTitle;
        public string m_sQuestion;
        public string m_sSmallTitle;
        public string m_sDesc;
        public uint m_nGotoType;
        public string m_sIconRes;
        public string m_sImgRes;
    }
    // 类型列表
    internal static List<StrategyType> m_StrategyList = new List<StrategyType>();

    internal class GonglueChapter
    {
        public uint m_nDefineID;
        public uint m_type;
        public string m_formation;
        public string m_help;
        public string m_title;
        public string m_desc;
    }

    internal static List<GonglueChapter> m_GonglueList = new List<GonglueChapter>();

    /// <summary>
    /// Every row is appended with no ID check, and the lists are not cleared first, so calling Init
    /// again adds a second copy of each row.
    /// </summary>
    internal static void Init()
    {
        // 章节配置
        CSVReader reader = new CSVReader("config/gonglue_check_point.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();

            StrategyType pType = new StrategyType();
            pType.m_nDefineID = nID;
            pType.m_nType = reader.NextUInt();
            pType.m_sTitle = reader.NextString();
            pType.m_sQuestion = reader.NextString();
            pType.m_sSmallTitle = reader.NextString();
            pType.m_sDesc = reader.NextString();
            pType.m_nGotoType = reader.NextUInt();
            pType.m_sIconRes = reader.NextString();
            pType.m_sImgRes = reader.NextString();

            m_StrategyList.Add(pType);
        }

        // 攻略配置
        CSVReader reader2 = new CSVReader("config/gonglue_chapter.csv");
        while (reader2.NextLine())
        {
            uint nID = reader2.NextUInt();

            GonglueChapter pGonglue = new GonglueChapter();
            pGonglue.m_nDefineID = nID;
            pGonglue.m_type = reader2.NextUInt();
            pGonglue.m_formation = reader2.NextString();
            pGonglue.m_help = reader2.NextString();
            pGonglue.m_title = reader2.NextString();
            pGonglue.m_desc = reader2.NextString();

            m_GonglueList.Add(pGonglue);
        }
    }

    /// <summary>
    /// Returns a new list of the chapters whose m_type equals type, in file order, or an empty list
    /// if none match.
    /// </summary>
    internal static List<GonglueChapter> GetComTypeChapter(uint type)
    {
        List<GonglueChapter> vList = new List<GonglueChapter>();
        for (int i = 0; i < m_GonglueList.Count; ++i)
        {
            if (type == m_GonglueList[i].m_type)
            {
                vList.Add(m_GonglueList[i]);
            }
        }

        return vList;
    }


    /// <summary>
    /// 最大类型按钮ID
    /// </summary>
    internal static int GetTypeCount()
    {
        // Takes m_nType of the last loaded row as the largest type, which holds only when the file
        // lists types in ascending order; types 1, 1, 2, 3 give 3. An empty list throws
        // ArgumentOutOfRangeException.
        return (int)m_StrategyList[m_StrategyList.Count - 1].m_nType;
    }

    /// <summary>
    /// Same filter as GetComTypeChapter, applied to the strategy types.
    /// </summary>
    internal static List<StrategyType> GetCommonTypeList(uint type)
    {
        List<StrategyType> vList = new List<StrategyType>();

        for (int i = 0; i < m_StrategyList.Count; ++i)
        {
            if (m_StrategyList[i].m_nType == type)
            {
                vList.Add(m_StrategyList[i]);
            }
        }

        return vList;
    }
}
