/*
 * Keeps client-side state for fragment synthesis and tiered milestone rewards. Init builds two
 * lookups from config and registers three network handlers: compose target to fragment ids from
 * ItemCommodity entries tagged "fabaosp", and reward rows by id and by type from MulctReward.csv.
 * Server messages fill severData with per-color synthesis counts and the highest claimed reward id
 * per type. The query methods compare those ids with each type's reward list to find the next
 * reward, the claimed count and whether a type is finished. judgeIsShowRed rebuilds m_myselfEnergy
 * from the bag and drives the menu red dot, and getEnergyAward sends a claim whose reply advances
 * m_typeIdData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Static store for fragment synthesis and milestone reward state; Init must run before any lookup,
/// since m_typeIdData is only allocated there.
/// </summary>
static class EnergyManage
{
    //key compose target id, value commodity id list
    public static Hashtable m_EnergyCompleteData = new Hashtable();
    /// <summary>
    /// Maps a compose target id to one CommodityItem per fragment id of that target, each holding
    /// the summed bag count; getMySpDataFormSever rebuilds it from scratch.
    /// </summary>
    public static Hashtable m_myselfEnergy = new Hashtable();
    /// <summary>
    /// Result of the last judgeIsShowRed: true when some target has every fragment in the bag.
    /// </summary>
    public static bool m_isShowRed = false;

    /// <summary>
    /// Key is the reward type as uint, value an EnergyAwardTypeInfo whose list holds that type's
    /// rows in file order.
    /// </summary>
    public static Hashtable m_EnergyAward = new Hashtable();
    /// <summary>
    /// Key is the reward id, value its row; the claim reply uses it to map an id back to its type
    /// and award string.
    /// </summary>
    public static Hashtable m_EnergyAllAward = new Hashtable();
    /// <summary>
    /// Server state: per-color synthesis counts in m_synthesyData and the highest claimed id per
    /// type in m_typeIdData, both filled by the info handler.
    /// </summary>
    public static EnergySeverData severData = new EnergySeverData();

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        // The list starts empty, so getJingDuByColor returns 0 for every color until the info
        // message arrives.
        severData.m_synthesyData = new List<EnergySynthesyData>();
        // One slot per reward type 0..3, holding the highest reward id claimed so far for that
        // type; 0 means none claimed yet.
        severData.m_typeIdData = new uint[4];

        for (int i = 0; i < 4; i++)
        {
            severData.m_typeIdData[i] = 0;
        }

        // 获取配置数据
        getDataFormConfiguration();

        // 获取奖励信息
        getAwardDataFormConfiguration();

        // 协议监听
        Network.Register((int)MessageID.EETYP_CSChallengeInfoEnc, OnUpdateFabaoMulctInfoResult);
        Network.Register((int)MessageID.EETYP_CSChallengeUpdateEnc, OnUpdateFabaoMulctUpdateResult);
        Network.Register((int)MessageID.EETYP_CSChallengeGetEnc, OnUpdateFabaoMulctGetRewardRetResult);
    }

    /// <summary>
    /// 获取奖励数据
    /// </summary>
    public static void getAwardDataFormConfiguration()
    {
        // Rows are grouped by m_type in file order, so each type's list must be sorted by
        // ascending id for the "next reward" and "claimed count" scans to work. A duplicate id
        // throws in Hashtable.Add.
        CSVReader tableConfig1 = new CSVReader("config/MulctReward.csv");
        // Columns are read in this order: id, color, m_tiaoJian, award string, description, type.
        while (tableConfig1.NextLine())
        {
            EnergyAwardInfo data = new EnergyAwardInfo();
            data.m_id = tableConfig1.NextUInt();
            data.m_color = tableConfig1.NextUInt();
            data.m_tiaoJian = tableConfig1.NextUInt();
            data.m_award = tableConfig1.NextString();
            data.m_des = tableConfig1.NextString();
            data.m_type = tableConfig1.NextUInt();
            m_EnergyAllAward.Add(data.m_id, data);
            if (!m_EnergyAward.ContainsKey(data.m_type))
            {
                EnergyAwardTypeInfo temp = new EnergyAwardTypeInfo();
                temp.m_type = data.m_type;
                List<EnergyAwardInfo> dataTemp = new List<EnergyAwardInfo>();
                dataTemp.Add(data);
                temp.m_typeData = dataTemp;
                m_EnergyAward.Add(data.m_type, temp);
            }
            else
            {
                EnergyAwardTypeInfo temp = (EnergyAwardTypeInfo)m_EnergyAward[data.m_type];
                if (temp != null && temp.m_typeData != null)
                {
                    temp.m_typeData.Add(data);
                }
            }
        }
    }

    //根据id获取奖励
    public static EnergyAwardInfo getEnergyAwardsById(uint id)
    {
        // Returns null for an unknown id; the claim reply handler then skips its state update and
        // reward display.
        EnergyAwardInfo data = null;
        if (m_EnergyAllAward.ContainsKey(id))
        {
            data = (EnergyAwardInfo)m_EnergyAllAward[id];
        }
        return data;
    }

    //通过type分类获取第一个的数据
    public static EnergyAwardInfo getEnergyAwardsByType(UIEnergyAwardsType type)
    {
        // Picks the first row of the type whose id is above the claimed id. Example: ids 101, 102,
        // 103 with claimed 102 gives 103. With claimed 103 no id is larger and the last row, 103,
        // is returned, so callers pair this with getEnergyAwardsOverByType. A type with no rows
        // gives null.
        EnergyAwardInfo data = null;
        if (m_EnergyAward.ContainsKey((uint)type))
        {
            EnergyAwardTypeInfo temp = (EnergyAwardTypeInfo)m_EnergyAward[(uint)type];
            if (temp != null && temp.m_typeData != null)
            {
                // Casting the enum to an index assumes its values stay within 0..3, the size of
                // m_typeIdData.
                if (severData.m_typeIdData[(int)type] == 0)
                {
                    // Nothing claimed yet, so the first row is returned; a group is only created
                    // together with its first row, so index 0 exists.
                    data = temp.m_typeData[0];
                }
                else
                {
                    bool isBreak = true;
                    for (int i = 0; i < temp.m_typeData.Count; i++)
                    {
                        if (temp.m_typeData[i].m_id > severData.m_typeIdData[(int)type])
                        {
                            isBreak = false;
                            data = temp.m_typeData[i];
                            break;
                        }
                    }
                    if (isBreak)
                    {
                        data = temp.m_typeData[temp.m_typeData.Count - 1];
                    }
                }

            }
        }
        return data;
    }

    /// <summary>
    /// 获取额颜色进度
    /// </summary>
    public static uint getJingDuByColor(uint color)
    {
        // Returns m_times of the first entry with this color, or 0 when the server sent no entry
        // for it.
        uint num = 0;
        for (int i = 0; i < severData.m_synthesyData.Count; i++)
        {
            if (severData.m_synthesyData[i].m_color == color)
            {
                num = severData.m_synthesyData[i].m_times;
                break;
            }
        }
        return num;
    }
    /// <summary>
    /// 获取可领取次数
    /// </summary>
    public static int GetCanGetTimes()
    {
        // Total number of reward rows across types 0..3, which is how many claims exist in all;
        // rows of any other type are not counted.
        int num = 0;
        for (uint i = 0; i < 4; i++)
        {
            if (m_EnergyAward.ContainsKey(i))
            {
                EnergyAwardTypeInfo temp = (EnergyAwardTypeInfo)m_EnergyAward[i];
                if (temp != null && temp.m_typeData != null)
                {
                    num = num + temp.m_typeData.Count;
                }
            };
        }
        return num;
    }

    /// <summary>
    /// 获取当前已经领取的次数
    /// </summary>
    public static int GetCurrGetTimes()
    {
        // Sums the claimed counts of types 0..3; together with GetCanGetTimes this gives a
        // claimed-out-of-total pair.
        int num = 0;
        for (int i = 0; i < 4; i++)
        {
            num = num + GetEnergyAwardsTimesOverByType((UIEnergyAwardsType)i);
        }
        return num;
    }

    /// <summary>
    /// 获取某一类别已经领取多少次了
    /// </summary>
    public static int GetEnergyAwardsTimesOverByType(UIEnergyAwardsType type)
    {
        // Counts rows from the start while their id is at most the claimed id, stopping at the
        // first larger one. Example: ids 101, 102, 103 with claimed 102 gives 2; with claimed 0
        // gives 0.
        int num = 0;
        if (m_EnergyAward.ContainsKey((uint)type))
        {
            EnergyAwardTypeInfo temp = (EnergyAwardTypeInfo)m_EnergyAward[(uint)type];
            if (temp != null && temp.m_typeData != null)
            {
                for (int i = 0; i < temp.m_typeData.Count; i++)
                {
                    if (!(temp.m_typeData[i].m_id > severData.m_typeIdData[(int)type]))
                    {
                        num++;
                    }
                    else
                        break;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// 是否已经领取完毕了
    /// </summary>
    public static bool getEnergyAwardsOverByType(UIEnergyAwardsType type)
    {
        // Only the last row is checked: the type is finished once the claimed id has reached it.
        // Example: last id 103 with claimed 103 gives true; claimed 102 gives false. A type
        // missing from the config gives false.
        bool flag = false;
        if (m_EnergyAward.ContainsKey((uint)type))
        {
            EnergyAwardTypeInfo temp = (EnergyAwardTypeInfo)m_EnergyAward[(uint)type];
            if (temp != null && temp.m_typeData != null)
            {
                //最后一个的索引大于已经领取的最大索引就是已经领取完了
                if (!(temp.m_typeData[temp.m_typeData.Count - 1].m_id > severData.m_typeIdData[(int)type]))
                {
                    flag = true;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// 获取key 和数据进行一一的匹配
    /// </summary>
    public static void getDataFormConfiguration()
    {
        // Reads ItemCommodity's table, which must already be filled when Init runs, since this
        // grouping is built only there.
        int count = ItemCommodity.m_Commodity.Count;
        for (uint i = 0; i < count; i++)
        {
            ItemCommodity.Config config = ItemCommodity.GetCommodityByIndex(i);

            // Trim lets entries with stray spaces in the config still match.
            if (config.m_ComPos.Trim() == "fabaosp")
            {
                // Fragments sharing a compose target end up in one list in commodity table order,
                // and that order sets the slot order in m_myselfEnergy.
                uint targer = config.m_uComposeTarget;
                if (!m_EnergyCompleteData.ContainsKey(targer))
                {
                    List<uint> list = new List<uint>();
                    list.Add(config.m_uID);
                    m_EnergyCompleteData.Add(targer, list);
                }
                else
                {
                    List<uint> list = (List<uint>)m_EnergyCompleteData[targer];
                    if (list != null)
                    {
                        list.Add(config.m_uID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取自己身上的SP数据 key 合成ID ； value 数据
    /// </summary>
    public static void getMySpDataFormSever()
    {
        // Starts from an empty map so counts from an earlier call are not added onto again.
        m_myselfEnergy.Clear();
        // The four fixed targets are seeded first, so each has a zero-count entry for every
        // fragment even when none is in the bag.
        uint[] key = new uint[4];
        key[0] = 11005;
        key[1] = 11006;
        key[2] = 11007;
        key[3] = 11008;
        //分析数据
        for (int i = 0; i < 4; i++)
        {
            List<RoleItem.CommodityItem> data = new List<RoleItem.CommodityItem>();
            List<uint> ids = (List<uint>)m_EnergyCompleteData[key[i]];
            if (ids == null)
            {   // compatible
                // A missing target stops the whole rebuild, so any targets after it get no entries
                // and bag items are not counted.
                return;
            }
            for (int j = 0; j < ids.Count; j++)
            {
                // Each fragment gets a fresh zero-count placeholder; pushSelfSP later adds bag
                // counts into it by matching config id.
                RoleItem.CommodityItem temp = new RoleItem.CommodityItem();
                temp.m_uCount = 0;
                temp.m_uCretime = 0;
                temp.m_Config = ItemCommodity.GetCommodity(ids[j]);
                data.Add(temp);
            }
            m_myselfEnergy.Add(key[i], data);
        }

        //处理自己本身的数据
        List<RoleItem.CommodityItem> listRoleItem = RoleItem.m_ListCommodityItem;
        // Every non-null bag item goes through pushSelfSP, which drops items whose compose target
        // has no fragment list.
        for (int i = 0; i < listRoleItem.Count; i++)
        {
            RoleItem.CommodityItem item = listRoleItem[i];
            if (item == null)
            {
                continue;
            }
            pushSelfSP(item);
        }
    }

    /// <summary>
    /// 补充自身包囊的SP信息
    /// </summary>
    /// <param name="data"></param>
    public static void pushSelfSP(RoleItem.CommodityItem data)
    {
        // Every bag item is keyed by its config's compose target, so data.m_Config must be set.
        uint key = data.m_Config.m_uComposeTarget;
        // Targets beyond the four seeded ones get their placeholder list on first sight, built the
        // same way.
        if (!m_myselfEnergy.ContainsKey(key))
        {
            List<RoleItem.CommodityItem> newData = new List<RoleItem.CommodityItem>();
            List<uint> ids = (List<uint>)m_EnergyCompleteData[key];
            if (ids == null)
            {   // compatible
                return;
            }
            for (int i = 0; i < ids.Count; i++)
            {
                RoleItem.CommodityItem temp = new RoleItem.CommodityItem();
                temp.m_uCount = 0;
                temp.m_uCretime = 0;
                temp.m_Config = ItemCommodity.GetCommodity(ids[i]);
                newData.Add(temp);
            }
            m_myselfEnergy.Add(key, newData);
        }
        List<RoleItem.CommodityItem> tempData = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
        if (tempData != null)
        {
            for (int i = 0; i < tempData.Count; i++)
            {
                // Adds into the slot with the same config id, so several bag stacks of one
                // fragment sum; stacks of 2 and 3 give 5. An item whose id is not a listed
                // fragment of that target is not counted.
                if (tempData[i].m_Config.m_uID == data.m_Config.m_uID)
                {
                    tempData[i].m_uCount = data.m_uCount + tempData[i].m_uCount;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets m_isShowRed when any target has every fragment in the bag at least once. The menu dot
    /// also lights up for a claimable milestone, but only once feature 10 is open.
    /// </summary>
    public static void judgeIsShowRed()
    {
        // Rebuilds m_myselfEnergy first, so the counts checked below reflect the current bag.
        getMySpDataFormSever();
        m_isShowRed = false;
        // Iterates over a copy of the keys rather than the Hashtable itself.
        ArrayList keyList = new ArrayList(EnergyManage.m_myselfEnergy.Keys);
        foreach (uint key in keyList)
        {
            List<RoleItem.CommodityItem> data = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
            // A target is ready only when every slot has a count of at least 1; an empty list
            // never counts as ready.
            if (data.Count > 0)
            {
                bool isShowRed = true;
                for (int j = 0; j < data.Count; j++)
                {
                    if (data[j].m_uCount < 1)
                    {
                        isShowRed = false;
                        break;
                    }
                }
                if (isShowRed)
                {
                    m_isShowRed = true;
                    break;
                }
            }
        }

        // When OpenLimit.GetOpen(10) is false the dot is left untouched, though m_isShowRed has
        // still been updated.
        if (OpenLimit.GetOpen(10))
        {
            if (m_isShowRed)
            {   // comfirm can synthesis
                UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eLueduo, true);
            }
            else
            {   // comfirm can't synthesis but have gift
                bool isShow = CanGetRewardsByEnergy();
                if (isShow)
                {
                    UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eLueduo, true);
                }
                else
                {
                    UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eLueduo, false);
                }
            }
        }
    }


    /// <summary>
    /// 返回数据
    /// </summary>
    static void OnUpdateFabaoMulctInfoResult(GaldevioPacket p)
    {
       
        // Full snapshot: the synthesis list is cleared and rebuilt, and each entry of typeposList
        // is written to the type slot at the same position.
        SC_FabaoMulctInfo msg = new SC_FabaoMulctInfo(p);
        if (msg != null)
        {
            severData.m_synthesyData.Clear();
            for (int i = 0; i < msg.typeposList.Count; i++)
            {
                severData.m_typeIdData[i] = msg.typeposList[i];
            }

            for (int i = 0; i < msg.ComposeList.Count; i++)
            {
                EnergySynthesyData data = new EnergySynthesyData();
                data.m_color = msg.ComposeList[i].ComposeType;
                data.m_times = msg.ComposeList[i].count;
                severData.m_synthesyData.Add(data);
            }
        }
        
    }

    /// <summary>
    /// 更新
    /// </summary>
    static void OnUpdateFabaoMulctUpdateResult(GaldevioPacket p)
    {
        // Updates only the entry with the matching color; a color not yet in the list is not added
        // and reads 0 until the next full info message.
        SC_FabaoMulctUpdate msg = new SC_FabaoMulctUpdate(p);
        if (msg != null)
        {
            for (int i = 0; i < severData.m_synthesyData.Count; i++)
            {
                if (severData.m_synthesyData[i].m_color == msg.stUpdateData.ComposeType)
                {
                    severData.m_synthesyData[i].m_times = msg.stUpdateData.count;
                    break;
                }
            }
        }
        
    }

    /// <summary>
    /// 请求获取能力奖励
    /// </summary>
    public static void getEnergyAward(uint id ,uint type)
    {
        // Only sends the request; m_typeIdData changes when the reply arrives.
        CS_FabaoMulctGetReward packet = new CS_FabaoMulctGetReward();
        packet.id = id;
        packet.type = type;
        Network.Send(packet);
    }
    /// <summary>
    /// 获取能力奖励结果
    /// </summary>
    static void OnUpdateFabaoMulctGetRewardRetResult(GaldevioPacket p)
    {
        SC_FabaoMulctGetRewardRet msg = new SC_FabaoMulctGetRewardRet(p);
        if (msg != null)
        {
            // Only an errorcode below 1 counts as success; any other value skips the state update
            // and the reward display.
            if (msg.errorcode < 1)
            {
                EnergyAwardInfo info = getEnergyAwardsById(msg.id);
                if (info != null)
                {
                    // The claimed id only moves forward, so a reply for an older id does not lower
                    // it.
                    if (severData.m_typeIdData[info.m_type] < msg.id)
                    {
                        severData.m_typeIdData[info.m_type] = msg.id;
                    }
                    // Instance(false) can return null, so the awards window is refreshed only when
                    // it exists.
                    if (IGameUI<UIEnergyAwards>.Instance(false) != null)
                    {
                        IGameUI<UIEnergyAwards>.Instance(false).ShowUI();
                    }

                    List<UIGetRewards.RewardInfo> rewardinfolist = new List<UIGetRewards.RewardInfo>();
                    // The award string is "type-itemId-count". Shorter strings show an empty
                    // reward list.
                    string[] award = info.m_award.Split('-');
                    if (award.Length >= 3)
                    {
                        // Example: "1-2001-5" gives itemtype 1, item 2001, count 5; a non-numeric
                        // field makes Convert.ToUInt32 throw.
                        uint itemid = Convert.ToUInt32(award[1]);
                        uint itemnum = Convert.ToUInt32(award[2]);
                        uint itemtype = Convert.ToUInt32(award[0]);
                        UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                        reward.id = itemid;
                        reward.num = itemnum;
                        reward.itemtype = (byte)itemtype;
                        rewardinfolist.Add(reward);
                    }
                    //奖励展示
                    UIGetRewards.ShowResult(rewardinfolist);
                }
            }
            // The reward dot is refreshed even when the claim failed.
            if (IGameUI<UIEnergy>.Instance(false) != null)
            {
                IGameUI<UIEnergy>.Instance(false).showAwardsRedImage();
            }
        }
    }

    /// <summary>
    /// 能量值是否可领取
    /// </summary>
    public static bool CanGetRewardsByEnergy()
    {
        bool isShow = false;
        // Returns false outright while the RobEnergyAchievement module is off.
        if (ModuleManager.GetModuleState(EModule.RobEnergyAchievement) == false)
        {
            return false;
        }
        //judeg private canyouqu
        for (int i = 0; i < 4; i++)
        {
            // For each type, takes the next unclaimed reward and reports true as soon as the type
            // is not finished and the count for that reward's color has reached m_tiaoJian.
            // Example: m_tiaoJian 10 with count 12 is claimable.
            EnergyAwardInfo data = EnergyManage.getEnergyAwardsByType((UIEnergyAwardsType)i);
            if (data != null)
            {
                uint tiaojian = data.m_tiaoJian;
                uint num = EnergyManage.getJingDuByColor(data.m_color);
                bool isOver = EnergyManage.getEnergyAwardsOverByType((UIEnergyAwardsType)i);
                if (isOver == false)
                {
                    if (num >= tiaojian)
                    {
                        //还可领取
                        isShow = true;
                        break;
                    }
                }
            }
        }
        return isShow;
    }
}
