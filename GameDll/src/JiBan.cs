using System;
using System.Collections.Generic;

/// <summary>
/// Partner bonds (羁绊/缘分), config/partnerjiban.csv. A partner's Partner.Config.m_strJiBan lists
/// its bond ids joined by '-'.
/// </summary>
class JiBan
{
    /// <summary>
    /// Max is 4, one past the last effect type, so new types go before it.
    /// </summary>
    internal enum JibanEffectType
    {
        HpPercent = 0,
        AtkPercnet,
        PDefPercent,
        MDefPercent,
        Max
    }

    internal class JiBanItem
    {
        /// <summary>
        /// The values FormationManager.CheckJiBanState returns for a bond that is not active yet.
        /// </summary>
        internal enum EJiBanState
        {
            /// <summary>
            /// Values start at 2; lower values have no name here.
            /// </summary>
            STATE_LEVEL_NOT_REACH = 2,
            STATE_COND_NOT_REACH = 3,
        }

        internal uint m_uDefineID;          //羁绊ID
        internal string m_strName;          //名字
        internal string m_strType;          //"partner" 伙伴羁绊, "equip" 装备羁绊
        internal string m_strIdList;        //需要的伙伴或装备ID, '-'分隔
        internal uint m_uLevelLimit;        //开启等级
        internal string m_strCost;          //激活消耗 "type-value-count|..."
        internal string m_strAddValue;      //属性加成 "key+value|..."
        internal string m_strDesc;          //描述
        internal string m_strIcon;          //图标
    }

    internal static Dictionary<uint, JiBanItem> m_JiBanItem = new Dictionary<uint, JiBanItem>();

    /// <summary>
    /// The dictionary is not cleared first, so a second call keeps existing entries and skips their
    /// ids.
    /// </summary>
    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/partnerjiban.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();
            // Id 0 and repeated ids are skipped, so the first row with an id wins and the rest of
            // a skipped row is never read.
            if (nID == 0 || m_JiBanItem.ContainsKey(nID))
            {
                continue;
            }
            JiBanItem item = new JiBanItem();
            item.m_uDefineID = nID;
            // The column order after the id is fixed: name, type, id list, level limit, cost, add
            // value, desc, icon.
            item.m_strName = reader.NextString();
            item.m_strType = reader.NextString();
            item.m_strIdList = reader.NextString();
            item.m_uLevelLimit = reader.NextUInt();
            item.m_strCost = reader.NextString();
            item.m_strAddValue = reader.NextString();
            item.m_strDesc = reader.NextString();
            item.m_strIcon = reader.NextString();
            m_JiBanItem.Add(nID, item);
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    internal static JiBanItem GetPartnerJiBan(uint uID)
    {
        JiBanItem item = null;
        m_JiBanItem.TryGetValue(uID, out item);
        return item;
    }
}
