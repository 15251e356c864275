/*
 * Loads forging rows from a CSV into a Hashtable keyed by uint ID and looks them up either by ID
 * or by item quality and level. Init must run before any lookup. The lookup by item and level
 * scans every row.
 */
using System.Collections;
using Protocol;

class ShenZhu
{
    internal static void Init()
    {
        CSVReader cvsRead = new CSVReader("config/equip_shenghong.csv");
        while (cvsRead.NextLine())
        {
            uint wID = cvsRead.NextUInt();

            // Rows with ID 0 are skipped. For a repeated ID the first row stays, because
            // GetShenZhu already finds it.
            if (wID == 0)
                continue;

            if (null != GetShenZhu(wID))
                continue;

            ShenZhuItem item = new ShenZhuItem();

            item.m_nDefineID = wID;
            item.m_nItemID = cvsRead.NextUInt();
            item.m_strName = cvsRead.NextString();
            item.m_strType = cvsRead.NextString();
            item.m_nQuality = cvsRead.NextUInt();
            item.m_nLevel = cvsRead.NextUInt();
            item.m_nState = cvsRead.NextUInt();
            item.m_nMaxLevel = cvsRead.NextUInt();
            item.m_strCost = cvsRead.NextString();
            item.m_strAttr = cvsRead.NextString();
            item.m_nRate = cvsRead.NextUInt();
            item.m_strSkill = cvsRead.NextString();
            item.m_strTitle = cvsRead.NextString();
            item.m_strDesc = cvsRead.NextString();
            // Keys are boxed uints, so the ID lookup finds them only when it is given a uint.
            m_ListShenZhu.Add(item.m_nDefineID, item);
        }
    }

    internal class ShenZhuItem
    {
        //uint id
        internal uint m_nDefineID;

        //uint itemid
        internal uint m_nItemID;

        //string 名称
        internal string m_strName;

        //ArmType
        internal string m_strType;

        //对应装备品质
        internal uint m_nQuality;

        //神铸等级
        internal uint m_nLevel;

        //神铸状态
        internal uint m_nState;

        //强化属性次数
        internal uint m_nMaxLevel;

        //升级消耗
        internal string m_strCost;

        //基础属性
        internal string m_strAttr;

        //强化属性概率
        internal uint m_nRate;

        //属性加成内容
        internal string m_strSkill;

        //标题
        internal string m_strTitle;

        //描述
        internal string m_strDesc;
    }

    internal static Hashtable m_ListShenZhu = new Hashtable();

    internal static ShenZhuItem GetShenZhu(uint uID)
    {
        return (ShenZhuItem)m_ListShenZhu[uID];
    }

    /// <summary>
    /// Uses the last two decimal digits of an item ID as its quality. Item 20305 gives 5 and
    /// matches a row whose item ID also ends in 05 and whose level equals nLevel. If several rows
    /// match, Hashtable enumeration order decides which one is returned. Returns null when none
    /// matches.
    /// </summary>
    internal static ShenZhuItem GetShenZhu(uint nItemID, uint nLevel)
    {
        uint nQuality = nItemID % 100;

        foreach (uint id in m_ListShenZhu.Keys)
        {
            ShenZhuItem item = (ShenZhuItem)m_ListShenZhu[id];
            if (null != item && nQuality == item.m_nItemID % 100 && item.m_nLevel == nLevel)
                return item;
        }

        return null;
    }
}
