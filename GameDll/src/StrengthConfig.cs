/*
 * Static tables of strengthen entries and of recommended power per level, loaded by Init from two
 * CSV files. SortList orders the entries once, by star count within each type. GetCommonIdList and
 * GetNameByTpye filter by type, so their results depend on whether SortList ran first. GetTjZDL
 * indexes the power list and clamps high indexes to the last entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class StrengthConfig
{
    internal class StrengthData
    {
        //id type name title desc starNum gotoId icon limitId buttonName
        internal uint m_defineid;
        internal uint m_type;
        internal string m_name;
        internal string m_title;
        internal string m_desc;
        internal uint m_starNum;
        internal uint m_gotoId;
        internal string m_icon;
        internal uint m_limitId;
        internal string m_btnIcon;
        internal uint m_itemId = 0;
    }

    internal static List<StrengthData> m_StrengthList = new List<StrengthData>();

    //推荐战力
    internal class TuijianZDL
    {
        internal uint m_lv;
        internal uint m_tjZdl;
    }

    //推荐战力
    internal static List<TuijianZDL> m_TjZDLList = new List<TuijianZDL>();

   
    //名字和图标
    internal struct NameAndIconStr
    {
        internal string m_name;
        internal string m_iconStr;
    }
    //*************** Function ***************
    /// <summary>
    /// 初始化
    /// </summary>
    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/strengthen_check_point.csv");
        // Init replaces both lists, so running it again drops earlier rows.
        m_StrengthList = new List<StrengthData>();

        while (reader.NextLine())
        {
            StrengthData data = new StrengthData();
            data.m_defineid = reader.NextUInt();
            data.m_type = reader.NextUInt();
            data.m_name = reader.NextString();
            data.m_title = reader.NextString();
            data.m_desc = reader.NextString();
            data.m_starNum = reader.NextUInt();
            // The link column is a gotoId, optionally followed by '-' and an itemId. For example,
            // 12-3005 gives gotoId 12 and itemId 3005, while plain 12 leaves itemId at 0.
            // Convert.ToUInt32 throws on non-numeric text.
            string link = reader.NextString();
            string[] _link = link.Split('-');
            data.m_gotoId = Convert.ToUInt32(_link[0]);
            if (_link.Length > 1)
            {
                data.m_itemId = Convert.ToUInt32(_link[1]);
            }
            
            data.m_icon = reader.NextString();
            data.m_limitId = reader.NextUInt();
            data.m_btnIcon = reader.NextString();
            m_StrengthList.Add(data);
        }

        //读取推荐战力数据
        CSVReader reader2 = new CSVReader("config/strengthen.csv");
        m_TjZDLList = new List<TuijianZDL>();
        while (reader2.NextLine())
        {
            TuijianZDL tj_zdl = new TuijianZDL();
            tj_zdl.m_lv = reader2.NextUInt();
            tj_zdl.m_tjZdl = reader2.NextUInt();
            m_TjZDLList.Add(tj_zdl);
        }
    }

    internal static uint GetTjZDL(int idx)
    {
        // Indexes past the end fall back to the last entry, so with 3 entries idx 5 returns entry
        // 2. The list must be non-empty and idx non-negative, or the indexer throws.
        if (idx <= m_TjZDLList.Count - 1)
        {
            return m_TjZDLList[idx].m_tjZdl;
        }
        return m_TjZDLList[m_TjZDLList.Count - 1].m_tjZdl;
    }

    /// <summary>
    /// 排序 
    /// </summary>
    /// 
    internal static bool IS_LIST_SORTED = false;
    internal static void SortList()
    {
        // Later calls return at once while the flag is true.
        if (IS_LIST_SORTED == true)
        {
            return;
        }

        IS_LIST_SORTED = true;

        // For each i, every later entry of the same type with more stars is swapped into position
        // i, so i ends up holding that type's highest remaining star count. Swaps stay within a
        // type, so each type keeps its positions and is ordered by descending stars. For example,
        // (A,1),(B,5),(A,4) becomes (A,4),(B,5),(A,1). Equal star counts are not swapped.
        for (int i = 0; i < m_StrengthList.Count; i++)
        {
            for (int j = i; j < m_StrengthList.Count; j++)
            {
                if (m_StrengthList[i].m_type == m_StrengthList[j].m_type)
                {
                    if (m_StrengthList[i].m_starNum < m_StrengthList[j].m_starNum)
                    {
                        StrengthData data = m_StrengthList[i];
                        m_StrengthList[i] = m_StrengthList[j];
                        m_StrengthList[j] = data;
                    }
                }
            }
        }
    }

    internal static List<StrengthData> GetCommonIdList(uint type)
    {
        // Returns a new list in m_StrengthList order, which is empty when no entry has this type.
        List<StrengthData> lst = new List<StrengthData>();

        for (int i = 0; i < m_StrengthList.Count; i++)
        {
            if (type == m_StrengthList[i].m_type)
            {
                lst.Add(m_StrengthList[i]);
            }
        }

        return lst;
    }

    internal static NameAndIconStr GetNameByTpye(uint type)
    {
        // Takes the name and button icon of the first entry of this type. With no match, both
        // fields stay null.
        NameAndIconStr strs = new NameAndIconStr();

        for (int i = 0; i < m_StrengthList.Count; i++)
        {
            if (m_StrengthList[i].m_type == type)
            {
                strs.m_name = m_StrengthList[i].m_name;
                strs.m_iconStr = m_StrengthList[i].m_btnIcon;
                break;
            }
        }

        return strs;
    }
}
