/*
 * Loads three CSV config tables at Init into static hashtables keyed by uint id, then serves
 * lookups from them. Init must run before any getter; before it they all return null, an empty
 * list or 0. Rows whose id reads as 0 are skipped, and a repeated id makes Hashtable.Add throw, so
 * Init can run only once. Base rows hold cost entries whose item ids lead to commodity configs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 配置表的数据结构
/// </summary>
internal class ZhenFaConfig
{
    /// <summary>
    /// Fields of a cost entry "type-id-count": reward type, item id, count.
    /// </summary>
    internal enum ECondition
    {
        Type = 0,
        Condition = 1,
        Num = 2,
    }

    /// <summary>
    /// Entries of a special effect's condition list, in its column order; max is their number.
    /// </summary>
    internal enum ESpecialCondition
    {
        condition0 = 0,
        condition1,
        condition2,
        condition3,
        condition4,
        max,
    }

    /// <summary>
    /// Cost entries of one level-up; as many as UIZhenFaLevelUp shows.
    /// </summary>
    internal enum ELevelUpLimit
    {
        max = 2,
    }
    /// <summary>
    /// Keys are boxed uint values, so lookups must pass a uint: a boxed int 5 does not equal a
    /// boxed uint 5.
    /// </summary>
    internal static Hashtable m_listZhenFaBase = new Hashtable();
    internal static Hashtable m_listZhenFaLevelUp = new Hashtable();
    internal static Hashtable m_listZhenFaSpecial = new Hashtable();

    internal class ZhenFaBase
    {
        public uint m_uDefineID;		             //ID
        public string m_strName;		                 //阵法名称
        public string[] m_uCostItems;                       //解锁条件
        public string m_strIcon;                //图标
        public uint m_uColor;                       //品级
        public uint m_uType;
    }

    internal class ZhenFaLevelUp
    {
        public uint m_uDefineID;//阵法ID
        public string[] m_strCost;//阵法升级花费
        public string[] m_strAttr;//阵法属性                  
    }

    internal class ZhenFaSpecial
    {
        public uint m_uDefineID;//阵法ID
        public string[] m_strCondition;//阵法特效触发条件
        public string[] m_strAttr;//阵法特效属性
        public string[] m_strPos;//特效触发位置
    }

    /// <summary>
    /// 初始化
    /// </summary>
    internal static void Init()
    {
        // Fields are read in column order, so the calls below must match the file's column layout.
        CSVReader reader = new CSVReader("config/zhenfabase.csv");
        uint uID;

        while (reader.NextLine())
        {
            uID = reader.NextUInt();
            if (uID == 0)
            {
                continue;
            }

            ZhenFaBase zhenfa = new ZhenFaBase();
            zhenfa.m_uDefineID = uID;
            zhenfa.m_strName = reader.NextString();
            zhenfa.m_uCostItems = reader.NextStringArray();
            zhenfa.m_strIcon = reader.NextString();
            zhenfa.m_uColor = reader.NextUInt();
            zhenfa.m_uType = reader.NextUInt();
            // A duplicate id throws ArgumentException here and stops loading the rest.
            m_listZhenFaBase.Add(uID, zhenfa);
        }

         // Each table reuses the same reader variable with its own file.
         reader = new CSVReader("config/zhenfashengji.csv");
        while (reader.NextLine())
        {
            uID = reader.NextUInt();
            if (uID == 0)
            {
                continue;
            }

            ZhenFaLevelUp zhenfa = new ZhenFaLevelUp();
            zhenfa.m_uDefineID = uID;
            zhenfa.m_strCost = reader.NextStringArray();
            zhenfa.m_strAttr = reader.NextStringArray();

           
            m_listZhenFaLevelUp.Add(uID, zhenfa);
        }

        reader = new CSVReader("config/zhenfaqjbm.csv");
        while (reader.NextLine())
        {
            uID = reader.NextUInt();
            if (uID == 0)
            {
                continue;
            }

            ZhenFaSpecial zhenfa = new ZhenFaSpecial();
            zhenfa.m_uDefineID = uID;
            zhenfa.m_strCondition = reader.NextStringArray();
            zhenfa.m_strAttr = reader.NextStringArray();
            zhenfa.m_strPos = reader.NextStringArray();

            m_listZhenFaSpecial.Add(uID, zhenfa);
        }
    }

    /// <summary>
    /// 获取阵法
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    internal static ZhenFaBase GetZhenFa(uint uID)
    {
        if (m_listZhenFaBase.ContainsKey(uID))
        {
            return (ZhenFaBase)m_listZhenFaBase[uID];
        }

        return null;
    }

    internal static ZhenFaLevelUp GetZhenFaLevelUp(uint uID)
    {
        if (m_listZhenFaLevelUp.ContainsKey(uID))
        {
            return (ZhenFaLevelUp)m_listZhenFaLevelUp[uID];
        }

        return null;
    }

   
    /// <summary>
    /// Scans every key for an exact match, giving the same result as a direct key lookup.
    /// </summary>
    internal static ZhenFaSpecial GetZhenFaSpecial(uint uID)
    {
        foreach (uint uID0 in m_listZhenFaSpecial.Keys)
        {        
            if (uID0 == uID)
            {
                return (ZhenFaSpecial)m_listZhenFaSpecial[uID0];               
            }           
        }
        return null;
    }

    internal static List<ZhenFaSpecial> GetZhenFaAllSpecial(uint uID)
    {
        List<ZhenFaSpecial> lzf = new List<ZhenFaSpecial>();

        foreach (uint uID0 in m_listZhenFaSpecial.Keys)
        {
            // Special ids are grouped by thousands under a base id: 12003 / 1000 = 12 matches uID
            // 12. The order of results follows Hashtable enumeration.
            if (uID0/1000== uID)
            {
                lzf.Add((ZhenFaSpecial)m_listZhenFaSpecial[uID0]);
            }
        }
        return lzf;
    }

    /// <summary>
    /// Matches by substring over the whole cost entry, so uID 5 also matches an entry whose item id
    /// is 15 or whose type or count contains 5. The first match in enumeration order is returned.
    /// </summary>
    internal static ZhenFaBase GetZhenFaByCondition(uint uID)
    {
        foreach (uint uID0 in m_listZhenFaBase.Keys)
        {
            ZhenFaBase zf0 = (ZhenFaBase)m_listZhenFaBase[uID0];
            for(int i=0;i<zf0.m_uCostItems.Length;i++)
            {     
                if(zf0.m_uCostItems[i].Contains(uID.ToString()))
                {
                    return zf0;
                }               
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the base row for uID and returns the first cost item whose commodity config has
    /// position "zhenfa"; 0 means no such row or item.
    /// </summary>
    internal static uint GetZhenFaItem(uint uID)
    {
        foreach (uint uID0 in m_listZhenFaBase.Keys)
        {
            if (uID0 == uID)
            {
                ZhenFaBase zf0 = (ZhenFaBase)m_listZhenFaBase[uID0];
                for (int i = 0; i < zf0.m_uCostItems.Length; i++)
                {
                    // An entry like "1-2001-3" splits into type, item id and count, in the order
                    // ECondition lists.
                    string[] str = zf0.m_uCostItems[i].Split('-');

                    // uint.Parse throws if an entry has no '-' or a non-numeric item id.
                    uint uItemID = uint.Parse(str[1]);
                    ItemCommodity.Config cd = ItemCommodity.GetCommodity(uItemID);

                    if (cd != null)
                    {
                        if (cd.m_ComPos == "zhenfa")
                            return cd.m_uID;
                    }
                }
            }
           
        }
        return 0;
    }
           
}
