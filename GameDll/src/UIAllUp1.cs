/*
 * Loads two CSV tables into static hashtables and answers lookups on them: refinement skill info
 * by id, and per-equipment star-upgrade rows. Init must run before any lookup, because both tables
 * start empty. getConfigData uses Hashtable.Add, so a repeated define id, or a second Init call,
 * throws, while getDataForConfig assigns through the indexer, so a later row with the same id
 * replaces the earlier one. Every star-upgrade lookup copies the keys and scans all rows, matching
 * on m_equip_id and, where needed, m_equip_star.
 */
using UnityEngine;

internal class ItemEquipJingLianSkillInfo
{
    internal uint m_JingLianSkillInfoId;
    internal string m_JingLianSkillInfoName;
    internal string m_JingLianSkillInfoDes;
}
//装备升星表
internal class EquipShengXingInfo
{
    internal uint m_defineid;      //表中ID
    internal uint m_equip_id;      //装备ID
    internal uint m_equip_maxstar; //升星最大等级
    internal uint m_equip_star;    //升星等级
    internal uint m_equip_maxexp;  //升一级需求的经验
    internal string m_equip_maxatk;   //全部升满后的攻击加成
    internal string m_equip_extatk;   //全部升满后的经验获取加成
    internal string m_use;            //特殊条件
    internal string m_success_ratio;  //成功率
    internal string m_double_ratio;   //暴击率
    internal string m_addexp;         //添加经验
}
internal static class ItemAllUpManage
{
    /// <summary>
    /// Star-upgrade rows keyed by m_defineid as a boxed uint; getConfigData fills it.
    /// </summary>
    internal static System.Collections.Hashtable m_configShenXing = new System.Collections.Hashtable();
    /// <summary>
    /// Refinement skill rows keyed by m_JingLianSkillInfoId as a boxed uint; getDataForConfig fills
    /// it.
    /// </summary>
    internal static System.Collections.Hashtable m_EquipJingLianSkillTable = new System.Collections.Hashtable();

    internal static int[] m_jingLianLevel = { 16, 21, 26, 31, 35, 39, 42, 45, 48, 50 };
    internal static int[] m_jingLianLevel1 = { 5, 8, 10, 12, 14, 16, 18,20 };
    internal static void Init()
    {
        getConfigData();
        getDataForConfig();
    }
    internal static void getConfigData()
    {
        // Columns are read strictly in the order of the assignments below, so the CSV column order
        // must match them.
        CSVReader csv = new CSVReader("config/equip_upstar.csv");
        while (csv.NextLine())
        {
            EquipShengXingInfo ShengxingInfo = new EquipShengXingInfo();
            ShengxingInfo.m_defineid = csv.NextUInt();
            ShengxingInfo.m_equip_id = csv.NextUInt();
            ShengxingInfo.m_equip_maxstar = csv.NextUInt();
            ShengxingInfo.m_equip_star = csv.NextUInt();
            ShengxingInfo.m_equip_maxexp = csv.NextUInt();
            ShengxingInfo.m_equip_maxatk = csv.NextString();
            ShengxingInfo.m_equip_extatk = csv.NextString();
            ShengxingInfo.m_use = csv.NextString();
            ShengxingInfo.m_success_ratio = csv.NextString();
            ShengxingInfo.m_double_ratio = csv.NextString();
            ShengxingInfo.m_addexp = csv.NextString();

            // Add throws ArgumentException if a define id appears twice in the file or the table
            // was already loaded.
            m_configShenXing.Add(ShengxingInfo.m_defineid, ShengxingInfo);
        }
    }
    //从配置表里读取数据
    internal static void getDataForConfig()
    {
        CSVReader csv = new CSVReader("config/equip_jinglianskill.csv");
        while (csv.NextLine())
        {
            ItemEquipJingLianSkillInfo info = new ItemEquipJingLianSkillInfo();
            info.m_JingLianSkillInfoId = csv.NextUInt();
            info.m_JingLianSkillInfoName = csv.NextString();
            info.m_JingLianSkillInfoDes = csv.NextString();
            // Indexer assignment means a duplicate id overwrites the earlier row instead of
            // throwing.
            m_EquipJingLianSkillTable[info.m_JingLianSkillInfoId] = info;
        }
    }
    //获取精炼信息
    internal static ItemEquipJingLianSkillInfo getDataFormConfig(uint id)
    {
        // A missing key yields null from the Hashtable indexer, so an unknown id returns null.
        if (m_EquipJingLianSkillTable[id] != null)
        {
            return (ItemEquipJingLianSkillInfo)m_EquipJingLianSkillTable[id];
        }
        return null;
    }
    //获取升星最大等级
    internal static uint getEeuipMaxShengXingLevel(uint id)
    {
        uint MaxShengXingLevel = 0;

        // Hashtable key order is unspecified, so if several rows share the equipment id, which
        // row's m_equip_maxstar is returned is not fixed; returns 0 when nothing matches.
        System.Collections.ArrayList array = new System.Collections.ArrayList(m_configShenXing.Keys);
        if (array.Count <= 0)
        {
            return MaxShengXingLevel;
        }
        foreach (uint vid in array)
        {
            EquipShengXingInfo info = (EquipShengXingInfo)m_configShenXing[vid];
            if (info == null)
                continue;
            if (info.m_equip_id == id)
            {
                MaxShengXingLevel = info.m_equip_maxstar;
                break;
            }
        }
        return MaxShengXingLevel;
    }
    //根据装备和当前等级来在升星表里读取属性效果
    internal static EquipShengXingInfo getEquipShengXingInfo(RoleItem.EquipItem item, uint currLevel)
    {
        EquipShengXingInfo info = null; ;

        System.Collections.ArrayList array = new System.Collections.ArrayList(m_configShenXing.Keys);
        if (array.Count <= 0)
        {
            return info;
        }
        //最大等级
        uint maxLevel = getEeuipMaxShengXingLevel(item.m_Config.m_uID);
        //修正等级
        if (currLevel == 0)
        {
            currLevel = 1;
        }
        else
        {
            if (currLevel > maxLevel)
            {
                currLevel = maxLevel;
            }
        }

        foreach (uint id in array)
        {
            EquipShengXingInfo temp = (EquipShengXingInfo)m_configShenXing[id];
            if (temp.m_equip_id == item.m_Config.m_uID && temp.m_equip_star == currLevel)
            {
                info = temp;
                break;
            }
        }
        return info;
    }
    //全部满级的时候的属性值
    internal static void getAllShuXing(RoleItem.EquipItem item,out uint allAtak,out uint allExpAtak)
    {
        uint atak = 0;
        uint ExpAtak=0;
        System.Collections.ArrayList array = new System.Collections.ArrayList(m_configShenXing.Keys);
        if (array.Count > 0)
        {
            foreach (uint id in array)
            {
                EquipShengXingInfo temp = (EquipShengXingInfo)m_configShenXing[id];
                if (temp == null)
                    continue;
                if (temp.m_equip_id == item.m_Config.m_uID)
                {
                    string[] aaa = temp.m_equip_maxatk.Split('+');
                    atak += System.Convert.ToUInt32(aaa[1]);
                    string[] bbb = temp.m_equip_extatk.Split('+');
                    ExpAtak += System.Convert.ToUInt32(bbb[1]);
                }
            }
        }
        allAtak = atak;
        allExpAtak = ExpAtak;
    }


}
