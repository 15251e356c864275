/*
 * Loads partner advancement conditions from a CSV into a Hashtable keyed by advancement level and
 * answers queries on it. Init must run first. GetPartnerAdvanced returns one row, and
 * GetCostPartnerNum totals the partner cost of every level up to a given one.
 */
using System;
using System.Collections;
using Protocol;

class Advanced
{
    //升级条件数据
    internal class AdvancedCondition
    {
        //进阶等级
        public int m_nAdvancedlevel;
        //洗练属性最低等级
        public int m_nMinLevel;
        public string m_RoleCost;
        public string m_PartnerCost;
        public int m_nNeedMoney;
    }

    internal static Hashtable m_PartnerAdvanced = new Hashtable();
    //读取伙伴升级CSV
    internal static void Init()
    {
        LoadPartnerAdvanced();
    }

    private static void LoadPartnerAdvanced()
    {
        CSVReader cvsRead = new CSVReader("config/partnerfactor.csv");
        while (cvsRead.NextLine())
        {
            int wID = cvsRead.NextInt();

            // Rows with ID 0 are skipped, and for a repeated ID the first row is kept.
            if (wID == 0 || m_PartnerAdvanced.ContainsKey(wID))
                continue;

            AdvancedCondition data = new AdvancedCondition();
            data.m_nAdvancedlevel = wID;
            data.m_nMinLevel = cvsRead.NextInt();
            data.m_RoleCost = cvsRead.NextString();
            data.m_PartnerCost = cvsRead.NextString();
            data.m_nNeedMoney = cvsRead.NextInt();
            // Keys are boxed ints, so a lookup finds a row only when it is given an int.
            m_PartnerAdvanced.Add(data.m_nAdvancedlevel, data);
        }
    }

    internal static AdvancedCondition GetPartnerAdvanced(int uID)
    {
        return (AdvancedCondition)m_PartnerAdvanced[uID];
    }

    /// <summary>
    /// Adds the number after the first '|' for every row whose level is at or below uAdvancedLevel.
    /// For example, costs "a|2" at level 1 and "a|3" at level 2 give 5 for level 2.
    /// </summary>
    internal static uint GetCostPartnerNum(uint uAdvancedLevel)
    {
        uint uCostPartnerNum = 0;
        foreach (int defineid in m_PartnerAdvanced.Keys)
        {
            AdvancedCondition data = (AdvancedCondition)m_PartnerAdvanced[defineid];
            if (data != null && data.m_nAdvancedlevel <= uAdvancedLevel)
            {
                string[] str = data.m_PartnerCost.Split('|');

                // Each partner cost string must have at least two '|' parts, and its second part
                // must be an unsigned integer.
                uint num = Convert.ToUInt32(str[1]);

                uCostPartnerNum += num;
            }
        }
        return uCostPartnerNum;
    }
}
