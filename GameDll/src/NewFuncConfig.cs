using System.Collections.Generic;

/// <summary>
/// Functions that open with the player level (config/newfunc.csv), in table order, which goes by
/// opening level: the preview list, the level-up panel's next three and the level gifts.
/// </summary>
internal static class NewFuncConfig
{
    internal class NewFuncData
    {
        internal uint m_uID;
        internal uint m_openLv;
        internal string m_title;
        internal string m_icon;
        internal string m_pic;
        /// <summary>
        /// Badge: 0 none, 1 frontier, 2 improvement, 3 core.
        /// </summary>
        internal int m_backFlag;
        /// <summary>
        /// 1 a function, 2 a level gift whose m_desc lists "type-id-num" items split by ';'.
        /// </summary>
        internal int m_distinguish;
        /// <summary>
        /// 1 opens the detail panel on click.
        /// </summary>
        internal int m_recommend;
        internal string m_desc;
        internal string m_desc2;
    }

    private static List<NewFuncData> m_ListFunc = new List<NewFuncData>();

    internal static void Init()
    {
        m_ListFunc.Clear();
        CSVReader reader = new CSVReader("config/newfunc.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();
            if (nID == 0)
            {
                continue;
            }
            NewFuncData data = new NewFuncData();
            data.m_uID = nID;
            data.m_openLv = reader.NextUInt();
            data.m_title = reader.NextString();
            data.m_icon = reader.NextString();
            data.m_pic = reader.NextString();
            data.m_backFlag = reader.NextInt();
            data.m_distinguish = reader.NextInt();
            data.m_recommend = reader.NextInt();
            data.m_desc = reader.NextString();
            data.m_desc2 = reader.NextString();
            m_ListFunc.Add(data);
        }
    }

    /// <summary>
    /// Every function the player has not reached yet.
    /// </summary>
    internal static List<NewFuncData> GetNextShowFuncData()
    {
        List<NewFuncData> list = new List<NewFuncData>();
        for (int i = 0; i < m_ListFunc.Count; i++)
        {
            if (m_ListFunc[i].m_openLv > RoleInfo.m_uLevel)
            {
                list.Add(m_ListFunc[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// The first three functions opening at the current level or later.
    /// </summary>
    internal static List<NewFuncData> GetNextThree()
    {
        List<NewFuncData> list = new List<NewFuncData>();
        for (int i = 0; i < m_ListFunc.Count && list.Count < 3; i++)
        {
            if (m_ListFunc[i].m_openLv >= RoleInfo.m_uLevel)
            {
                list.Add(m_ListFunc[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Every function already open at the current level.
    /// </summary>
    internal static List<NewFuncData> GetNowShowFuncData()
    {
        List<NewFuncData> list = new List<NewFuncData>();
        for (int i = 0; i < m_ListFunc.Count; i++)
        {
            if (m_ListFunc[i].m_openLv <= RoleInfo.m_uLevel)
            {
                list.Add(m_ListFunc[i]);
            }
        }
        return list;
    }
}
