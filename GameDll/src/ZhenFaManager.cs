/*
 * Keeps the client's copy of the player's ZhenFa state: which entries are owned and at what level,
 * which one is in use, and which specials of the used one the current team meets. Init registers
 * the server reply handlers. Request methods send packets, and the handlers update m_listHasZhenFa
 * and m_uUseZhenFaID, refresh UIBuZhen or UIZhenFaLevelUp only if already open, and advance guide
 * steps. Specials are tested by reducing the team to five minimum values with GetLowestCondition,
 * then walking the specials in ascending ID order with CheckSpecialCondition. m_listCurSpecial
 * records the met ones, so OnPartnerChangge shows tips only for newly met specials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//阵法管理器
static class ZhenFaManager
{
    /// <summary>
    /// ID of the ZhenFa in use; 0 until the full list reply arrives, and changed only by server
    /// replies.
    /// </summary>
    internal static uint m_uUseZhenFaID = 0;
    /// <summary>
    /// Owned entries, replaced wholesale by the list reply and updated in place by activation and
    /// upgrade replies; GetEnableZhenFa searches it linearly.
    /// </summary>
    internal static List<ZhenFaInfo> m_listHasZhenFa = new List<ZhenFaInfo>();
    /// <summary>
    /// Set to true on each successful upgrade reply; nothing in this class resets it.
    /// </summary>
    internal static bool m_bLevelUp = false;

    /// <summary>
    /// IDs of met specials of the used ZhenFa, filled by InitHasSpecial and extended by
    /// OnPartnerChangge, both of which stop at the first unmet special.
    /// </summary>
    static List<uint> m_listCurSpecial = new List<uint>();

    //基本属性
    static string m_strBaseAttr = "atk,maxhp,def,mdef";

    /// <summary>
    /// Registers the four reply handlers and hooks partner changes so that newly met specials are
    /// announced.
    /// </summary>
    internal static void Init()
    {
        Network.Register((int)EGameMessage.SC_ZF_LIST, OnGetAllZhenFaData);
        Network.Register((int)EGameMessage.SC_ACTIVATE_RET, OnGetEnableMsg);
        Network.Register((int)EGameMessage.SC_USEONEZF_RET, OnGetUseZhenFaMsg);
        Network.Register((int)EGameMessage.SC_UPLEVELZF_RET, OnGetLevelUpMsg);
        EventManager.RegisterEvent(EventManager.EventType.PartnerChange, OnPartnerChangge);
    }

    private static void OnGetAllZhenFaData(GaldevioPacket p)
    {
        // The list reply replaces the whole owned set and the used ID, then rebuilds
        // m_listCurSpecial for that ID.
        SC_ZFList data = new SC_ZFList(p);
        m_uUseZhenFaID = data.usedzfid;
        m_listHasZhenFa.Clear();
        m_listHasZhenFa.AddRange(data.zflist);
        InitHasSpecial();
    }

    internal static void EnableZhenFa(uint uID)
    {
        CS_Activate data = new CS_Activate();
        data.zfid = uID;
        Network.Send(data);
    }

    private static void OnGetEnableMsg(GaldevioPacket p)
    {
        SC_ActivateRet data = new SC_ActivateRet(p);
        if (data.errcode == 0)
        {
            // Re-activating an owned entry updates its level and time in place; otherwise the
            // reply's entry is appended, so this path adds no duplicate IDs.
            ZhenFaInfo info = GetEnableZhenFa(data.zfinfo.zfid);
            if (info != null)
            {
                info.zflevel = data.zfinfo.zflevel;
                info.activatetime = data.zfinfo.activatetime;
            }
            else
            {
                m_listHasZhenFa.Add(data.zfinfo);
            }

            // Instance(false) never creates the window, so the refresh runs only when UIBuZhen is
            // already open.
            if (IGameUI<UIBuZhen>.Instance(false) != null)
            {
                IGameUI<UIBuZhen>.Instance(false).UpdateZhenFaList();
                IGameUI<UIBuZhen>.Instance(false).UpdatePageInfo();
                IGameUI<UIBuZhen>.Instance(false).ShowActiveEffect();
            }

            // Finishes guide step 79 only when it is the current one.
            if (GuideManager.GetGuideListID() == 79)
            {
                GuideManager.CompleteGuide(79);
                RoleDuplicate.UpdateGuideList();
            }
        }
    }

    internal static void UseZhenFa(uint uID)
    {
        // Choosing the ZhenFa already in use shows a tip locally and sends nothing.
        if (m_uUseZhenFaID == uID)
        {
            TipsManage.ShowTips(StringManager.GetString("ZHENFA_ON_USED"), 2, false);
        }
        else
        {
            CS_UseOneZF data = new CS_UseOneZF();
            data.zfid = uID;
            Network.Send(data);
        }
    }

    private static void OnGetUseZhenFaMsg(GaldevioPacket p)
    {
        SC_UseOneZFRet data = new SC_UseOneZFRet(p);
        if (data.errcode == 0)
        {
            m_uUseZhenFaID = data.zfid;

            // The success tip is skipped if the config lookup fails, but the switch still applies.
            ZhenFaConfig.ZhenFaBase zhenFaCfg = ZhenFaConfig.GetZhenFa(m_uUseZhenFaID);
            if (zhenFaCfg != null)
            {
                TipsManage.ShowTips(GameCommon.GetQualityColor(zhenFaCfg.m_strName, zhenFaCfg.m_uColor) + StringManager.GetString("ZHENFA_USE_SUCCESS"),
                    2, false);
            }

            // Specials depend on which ZhenFa is in use, so they are rebuilt after every switch.
            InitHasSpecial();

            if (IGameUI<UIBuZhen>.Instance(false) != null)
            {
                IGameUI<UIBuZhen>.Instance(false).UpdateZhenFaList();
                IGameUI<UIBuZhen>.Instance(false).UpdatePageInfo();
            }

            if (GuideManager.GetGuideListID() == 80)
            {
                GuideManager.CompleteGuide(80);
                RoleDuplicate.UpdateGuideList();
            }
        }
    }

    internal static void LevelUpZhenFa(uint uID)
    {
        // Only owned entries can be upgraded; the request carries the level as known locally.
        ZhenFaInfo info = GetEnableZhenFa(uID);
        if (info != null)
        {
            if (IGameUI<UIBuZhen>.Instance(false) != null)
            {
                // Saves UIBuZhen's position before the request, ahead of the refresh that the
                // reply triggers.
                IGameUI<UIBuZhen>.Instance(false).SavePreOpenPos();
            }

            CS_UpLevelZF data = new CS_UpLevelZF();
            data.zfid = info.zfid;
            data.zflevel = info.zflevel;
            Network.Send(data);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("ZHENFA_UN_ENABLE"), 2, false);
        }
    }

    private static void OnGetLevelUpMsg(GaldevioPacket p)
    {
        SC_UpLevelZFRet data = new SC_UpLevelZFRet(p);
        if (data.errcode == 0)
        {
            m_bLevelUp = true;

            // If the upgraded ID is not in the owned list, only the UIBuZhen refresh happens;
            // UIZhenFaLevelUp is told only after the new level is stored.
            ZhenFaInfo info = GetEnableZhenFa(data.zfid);
            if (info != null)
            {
                info.zflevel = data.zflevel;

                if (IGameUI<UIZhenFaLevelUp>.Instance(false) != null)
                {
                    IGameUI<UIZhenFaLevelUp>.Instance(false).OnLevelUp();
                }
            }

            if (IGameUI<UIBuZhen>.Instance(false) != null)
            {
                IGameUI<UIBuZhen>.Instance(false).UpdateZhenFaList();
                IGameUI<UIBuZhen>.Instance(false).UpdatePageInfo();
            }
        }
    }

    //获取单个阵法数据
    internal static ZhenFaInfo GetEnableZhenFa(uint uID)
    {
        // Returns the first match, or null when the ID is not owned; callers use this to tell
        // owned from unowned.
        for (int i = 0; i < m_listHasZhenFa.Count; ++i)
        {
            if (m_listHasZhenFa[i].zfid == uID)
            {
                return m_listHasZhenFa[i];
            }
        }

        return null;
    }

    //修改属性显示名称内容,用于开启阵法界面属性显示
    internal static string[] ChangeAttrValue_1(string[] listAttr)
    {
        // Output slots are fixed by key, not by input order: 0 maxhp, 1 atk, 2 def, 3 mdef.
        // Entries are "key+value". Malformed entries or other keys leave their slot null, and a
        // repeated key overwrites its slot. Example: {"atk+120","foo+1"} sets slot 1 and leaves
        // slots 0, 2 and 3 null.
        string[] listAttrReal = new string[4];
        for (int i = 0; i < listAttr.Length; ++i)
        {
            string[] strReal = listAttr[i].Split('+');
            if (strReal.Length == 2)
                if (strReal[0] == "maxhp")
                    listAttrReal[0] = "#cfffee9" + StringManager.GetString("CUR_HP") + ":" + "#C" + strReal[1];
                else if (strReal[0] == "atk")
                    listAttrReal[1] = "#cfffee9" + StringManager.GetString("CUR_ATTC") + ":" + "#C" + strReal[1];
                else if (strReal[0] == "def")
                    listAttrReal[2] = "#cfffee9" + StringManager.GetString("CUR_PDEF") + ":" + "#C" + strReal[1];
                else if (strReal[0] == "mdef")
                    listAttrReal[3] = "#cfffee9" + StringManager.GetString("CUR_MDEF") + ":" + "#C" + strReal[1];
        }

        return listAttrReal;
    }

    //修改属性显示名称内容.用于阵法说明显示
    internal static string ChangeAttrValue_2(string strAttr)
    {
        string strResult = "";

        // Input must be "key+value"; anything else returns "", and a non-numeric value makes
        // float.Parse throw.
        string[] strReal = strAttr.Split('+');
        if (strReal.Length == 2)
        {
            if (m_strBaseAttr.Contains(strReal[0]))
            {
                // Base attributes, chosen by a substring test on m_strBaseAttr, show the value
                // times 100 with no percent sign. For example, "atk+0.25" gives the BUFF_ATK text
                // followed by 25.
                float fReal = float.Parse(strReal[1]) * 100;
                if (strReal[0] == "maxhp")
                    strResult += StringManager.GetString("BUFF_HP") + fReal;
                else if (strReal[0] == "def")
                    strResult += StringManager.GetString("BUFF_DEF") + fReal;
                else if (strReal[0] == "mdef")
                    strResult += StringManager.GetString("BUFF_MDEF") + fReal;
                else if (strReal[0] == "atk")
                    strResult += StringManager.GetString("BUFF_ATK") + fReal;
            }
            else
            {
                // Other keys show the value times 100 with a percent sign; for example,
                // "crichance+0.25" gives BUFF_CRICHANCE then "25%". atkpercent and maxhppercent
                // reuse the BUFF_ATK and BUFF_HP labels, and an unknown key yields "".
                float fReal = float.Parse(strReal[1]) * 100;
                if (strReal[0] == "damsub")
                    strResult += StringManager.GetString("BUFF_DAMSUB") + fReal + "%";
                else if (strReal[0] == "crichance")
                    strResult += StringManager.GetString("BUFF_CRICHANCE") + fReal + "%";
                else if (strReal[0] == "anticrichance")
                    strResult += StringManager.GetString("BUFF_ANTICRICHANCE") + fReal + "%";
                else if (strReal[0] == "hit")
                    strResult += StringManager.GetString("BUFF_HIT") + fReal + "%";
                else if (strReal[0] == "dodge")
                    strResult += StringManager.GetString("BUFF_DODGE") + fReal + "%";
                else if (strReal[0] == "atkpercent")
                    strResult += StringManager.GetString("BUFF_ATK") + fReal + "%";
                else if (strReal[0] == "damadd")
                    strResult += StringManager.GetString("BUFF_DAMADD") + fReal + "%";
                else if (strReal[0] == "maxhppercent")
                    strResult += StringManager.GetString("BUFF_HP") + fReal + "%";
                else if (strReal[0] == "hurtsub")
                    strResult += StringManager.GetString("HURTSUB") + fReal + "%";
            }
        }

        return strResult;
    }

    //获取我队伍中的最差条件
    //武将图鉴
    //武将突破等级
    //武将天赋战斗力等级
    //武将装备阶级
    //武将法宝阶级
    internal static uint[] GetLowestCondition()
    {
        // Slots 0 to 2 take the partner jxlevel, tmlevel and tplevel; slot 3 takes the equipment
        // tier and slot 4 the fabao tier.
        uint[] curCondition = new uint[5];
        //最低判断要初始化为0xffffffff,因为允许阶级为0
        for (int i = 0; i < curCondition.Length; ++i)
        {
            curCondition[i] = 0xffffffff;
        }

        // Each formation entry can only lower the slots; two partners at jxlevel 4 and 2 leave
        // slot 0 at 2. An entry with no partner still takes part in the equipment and fabao
        // checks.
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; ++i)
        {
            string strReal = FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner);
            if (strReal != "")
            {
                RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(strReal);
                if (partnerItem != null)
                {
                    curCondition[0] = Math.Min(curCondition[0], partnerItem.jxlevel);
                    curCondition[1] = Math.Min(curCondition[1], partnerItem.tmlevel);
                    curCondition[2] = Math.Min(curCondition[2], partnerItem.tplevel);
                }
            }

            for (FormationManager.FormationPosType type = FormationManager.FormationPosType.weapon; type <= FormationManager.FormationPosType.deffabao; ++type)
            {
                // Relies on the enum order weapon..before atkfabao being equipment and
                // atkfabao..deffabao being treasures.
                if (type < FormationManager.FormationPosType.atkfabao)
                {
                    RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(FormationManager.m_FormationDataList[i].GetPosData(type));
                    if (equip != null)
                        curCondition[3] = Math.Min(curCondition[3], equip.m_uJLlevel);
                    else
                        curCondition[3] = 0;//只要有一个部位没穿装备,则整队为没穿装备队伍,阶级为0,给他赋值0可以节省后面的处理方法和效率
                }
                else
                {
                    // Same rule as equipment: a slot with no fabao forces slot 4 to 0.
                    RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(FormationManager.m_FormationDataList[i].GetPosData(type));
                    if (fabao != null)
                        curCondition[4] = Math.Min(curCondition[4], fabao.m_uJLlevel);
                    else
                        curCondition[4] = 0;
                }
            }
        }

        //找到我的阶级,遍历配置表中的阶级,找到对应的解锁等级
        for (int i = 0; i < curCondition.Length; ++i)
        {
            // A slot still at the sentinel had no data, for example with an empty formation list
            // or no partner found, and becomes 0.
            if (curCondition[i] == 0xffffffff)
            {
                curCondition[i] = 0;
            }
            else
            {
                // Only the slots at ESpecialCondition.condition3 and condition4 are mapped from
                // raw tier to GaiZhao level; if no item is found, the raw minimum stays.
                GaiZhao.GaiZhaoItem item = null;
                if (i == (int)ZhenFaConfig.ESpecialCondition.condition3)
                    item = GaiZhao.GetGaiZhaoByItemLevel("equipJL", curCondition[i]);
                else if (i == (int)ZhenFaConfig.ESpecialCondition.condition4)
                    item = GaiZhao.GetGaiZhaoByItemLevel("fabaoJL", curCondition[i]);

                if (item != null)
                {
                    curCondition[i] = item.m_uGaiZhaoLevel;
                }
            }
        }

        return curCondition;
    }

    //获取满足条件次数
    internal static uint[] GetEnableCount(string[] strCondition)
    {
        // Unlike GetLowestCondition, each slot counts the formation entries that reach its
        // threshold. With a slot 0 threshold of 3 and partners at jxlevel 2, 3 and 5, slot 0 ends
        // at 2. strCondition needs at least five numeric entries, or indexing or uint.Parse
        // throws.
        uint[] curCondition = new uint[5];
        uint[] cfgCondition = new uint[5];
        cfgCondition[0] = uint.Parse(strCondition[0]);//武将图鉴最低要求
        cfgCondition[1] = uint.Parse(strCondition[1]);//武将突破等级最低要求
        cfgCondition[2] = uint.Parse(strCondition[2]);//武将天赋等级最低要求
        cfgCondition[3] = uint.Parse(strCondition[3]);//武将装备最低阶级要求
        cfgCondition[4] = uint.Parse(strCondition[4]);//武将法宝最低阶级要求

        for (int i = 0; i < FormationManager.m_FormationDataList.Count; ++i)
        {
            string strReal = FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner);
            if (strReal != "")
            {
                RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(strReal);
                if (partnerItem != null)
                {
                    if (partnerItem.jxlevel >= cfgCondition[0]) curCondition[0]++;
                    if (partnerItem.tmlevel >= cfgCondition[1]) curCondition[1]++;
                    if (partnerItem.tplevel >= cfgCondition[2]) curCondition[2]++;
                }
            }

            // These are per-entry minimums. A missing item sets the minimum to 0, and Math.Min
            // keeps it at 0 for the rest of that entry's slots.
            uint equipJLMin = 0xffffffff;
            uint fabaoJLMin = 0xffffffff;
            for (FormationManager.FormationPosType type = FormationManager.FormationPosType.weapon; type <= FormationManager.FormationPosType.deffabao; ++type)
            {
                if (type < FormationManager.FormationPosType.atkfabao)
                {
                    RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(FormationManager.m_FormationDataList[i].GetPosData(type));
                    equipJLMin = equip == null? 0 : Math.Min(equipJLMin, equip.m_uJLlevel);
                }
                else
                {
                    RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(FormationManager.m_FormationDataList[i].GetPosData(type));
                    fabaoJLMin = fabao == null ? 0 : Math.Min(fabaoJLMin, fabao.m_uJLlevel);
                }
            }

            // An entry counts only when its mapped GaiZhao level reaches the threshold; a tier
            // with no GaiZhao item never counts.
            if (equipJLMin != 0xffffffff)
            {
                GaiZhao.GaiZhaoItem equipJLItem = GaiZhao.GetGaiZhaoByItemLevel("equipJL", equipJLMin);
                if (equipJLItem != null && equipJLItem.m_uGaiZhaoLevel >= cfgCondition[3])
                    curCondition[3]++;
            }

            if (fabaoJLMin != 0xffffffff)
            {
                GaiZhao.GaiZhaoItem fabaoJLItem = GaiZhao.GetGaiZhaoByItemLevel("fabaoJL", fabaoJLMin);
                if (fabaoJLItem != null && fabaoJLItem.m_uGaiZhaoLevel >= cfgCondition[4])
                    curCondition[4]++;
            }
        }

        return curCondition;
    }

    internal static bool CheckSpecialCondition(string[] strCondiiton, uint[] curCondition)
    {
        // The array must have exactly ESpecialCondition.max entries, or the result is false. A
        // threshold of 0 is skipped, and every other threshold must be at most the current value.
        // Thresholds 0,3,0,0,0 against current values 5,2,9,9,9 fail on slot 1.
        if (strCondiiton.Length == (int)ZhenFaConfig.ESpecialCondition.max)
        {
            uint cfg0 = uint.Parse(strCondiiton[(int)ZhenFaConfig.ESpecialCondition.condition0]);
            uint cfg1 = uint.Parse(strCondiiton[(int)ZhenFaConfig.ESpecialCondition.condition1]);
            uint cfg2 = uint.Parse(strCondiiton[(int)ZhenFaConfig.ESpecialCondition.condition2]);
            uint cfg3 = uint.Parse(strCondiiton[(int)ZhenFaConfig.ESpecialCondition.condition3]);
            uint cfg4 = uint.Parse(strCondiiton[(int)ZhenFaConfig.ESpecialCondition.condition4]);

            bool bReturn = true;
            bReturn = bReturn && (cfg0 > 0 ? (cfg0 <= curCondition[(int)ZhenFaConfig.ESpecialCondition.condition0]) : true);
            bReturn = bReturn && (cfg1 > 0 ? (cfg1 <= curCondition[(int)ZhenFaConfig.ESpecialCondition.condition1]) : true);
            bReturn = bReturn && (cfg2 > 0 ? (cfg2 <= curCondition[(int)ZhenFaConfig.ESpecialCondition.condition2]) : true);
            bReturn = bReturn && (cfg3 > 0 ? (cfg3 <= curCondition[(int)ZhenFaConfig.ESpecialCondition.condition3]) : true);
            bReturn = bReturn && (cfg4 > 0 ? (cfg4 <= curCondition[(int)ZhenFaConfig.ESpecialCondition.condition4]) : true);
            return bReturn;
        }

        return false;
    }

    //初始化当前满足条件的特效
    //按ID从小到大顺序读取当前满足条件的特效
    internal static void InitHasSpecial()
    {
        // Rebuilds the list from scratch for the ZhenFa in use.
        uint[] curCondition = GetLowestCondition();
        m_listCurSpecial.Clear();

        List<ZhenFaConfig.ZhenFaSpecial> listSpecial = ZhenFaConfig.GetZhenFaAllSpecial(m_uUseZhenFaID);
        // Sorting ascending makes the stop below treat specials as tiers: a later special is never
        // recorded while an earlier one is unmet.
        listSpecial.Sort((ZhenFaConfig.ZhenFaSpecial a, ZhenFaConfig.ZhenFaSpecial b) => a.m_uDefineID.CompareTo(b.m_uDefineID));

        for (int i = 0; i < listSpecial.Count; ++i)
        {
            ZhenFaConfig.ZhenFaSpecial cfg = listSpecial[i];
            if (CheckSpecialCondition(cfg.m_strCondition, curCondition))
            {
                m_listCurSpecial.Add(cfg.m_uDefineID);
            }
            else
            {
                return;
            }
        }
    }

    private static void OnPartnerChangge()
    {
        if (!ModuleManager.GetModuleState(EModule.ZhenFa) || !OpenLimit.GetOpen(77))//当模块被关闭或未开放时不下发提示
            return;

        // Uses the same tier walk as InitHasSpecial, but only specials not yet in m_listCurSpecial
        // produce tips. Each one is then recorded so it is announced once; entries are not removed
        // when a special stops being met.
        uint[] curCondition = GetLowestCondition();
    
        List<ZhenFaConfig.ZhenFaSpecial> listSpecial = ZhenFaConfig.GetZhenFaAllSpecial(m_uUseZhenFaID);
        listSpecial.Sort((ZhenFaConfig.ZhenFaSpecial a, ZhenFaConfig.ZhenFaSpecial b) => a.m_uDefineID.CompareTo(b.m_uDefineID));
    
        for (int i = 0; i < listSpecial.Count; ++i)
        {
            ZhenFaConfig.ZhenFaSpecial cfg = listSpecial[i];
            if (CheckSpecialCondition(cfg.m_strCondition, curCondition))
            {
                if (!m_listCurSpecial.Contains(cfg.m_uDefineID))
                {
                    // The tip shows the ID's last three decimal digits, so 2005 shows 5. Each
                    // attribute of the special then gets its own tip through ChangeAttrValue_2.
                    uint uID = cfg.m_uDefineID % 1000;
                    TipsManage.ShowTips(string.Format(StringManager.GetString("ZHENFA_ENABLE_ATTR"), uID), 2, false);
                    for (int attr = 0; attr < cfg.m_strAttr.Length; ++attr)
                    {
                        TipsManage.ShowTips(StringManager.GetString("ZHENFA_ALL_ENABLE") + ChangeAttrValue_2(cfg.m_strAttr[attr]), 2, false);
                    }
                    m_listCurSpecial.Add(cfg.m_uDefineID);
                }
            }
            else
            {
                return;
            }
        }
    }

    //检测当前阵法是否可以开启
    internal static bool CheckZhenFaCanActive(uint uZhenFaID)
    {
        // Each cost entry is split on '-' into type, item ID and count fields, indexed by
        // ECondition. An unknown ZhenFa or an empty cost list gives false, and a cost whose item
        // config is not found does not block. Needing 5 of an item while holding 3 gives false.
        ZhenFaConfig.ZhenFaBase cfg = ZhenFaConfig.GetZhenFa(uZhenFaID);
        if (cfg != null)
        {
            bool bCan = cfg.m_uCostItems.Length > 0;
            for (int i = 0; i < cfg.m_uCostItems.Length; ++i)
            {
                string[] str = cfg.m_uCostItems[i].Split('-');
                uint uRewardType = uint.Parse(str[(int)ZhenFaConfig.ECondition.Type]);
                uint uItemId = uint.Parse(str[(int)ZhenFaConfig.ECondition.Condition]);
                uint uItemCount = uint.Parse(str[(int)ZhenFaConfig.ECondition.Num]);

                Item.Config itemCfg = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemId);
                if (itemCfg != null)
                {
                    if (Item.GetItemCount(itemCfg) < uItemCount)
                    {
                        bCan = false;
                        break;
                    }
                }
            }

            return bCan;
        }

        return false;
    }

    //检测可不可以升级,同时检查升级前和升级后存不存在,其实理论上,两个级别数据都是存在的,这里冗余防止策划失误配置条件生成num2阵法配置
    internal static bool CheckZhenFaCanLevelUp(ZhenFaInfo zfInfo) 
    {
        if (zfInfo != null)
        {
            // Level configs are keyed zfid*1000+level, so zfid 12 at level 3 reads 12003 and
            // 12004; if the next level has no config, the result is false.
            ZhenFaConfig.ZhenFaLevelUp curLevelCfg = ZhenFaConfig.GetZhenFaLevelUp(zfInfo.zfid * 1000 + zfInfo.zflevel);
            ZhenFaConfig.ZhenFaLevelUp nextLevelCfg = ZhenFaConfig.GetZhenFaLevelUp(zfInfo.zfid * 1000 + zfInfo.zflevel + 1);
            if (curLevelCfg != null && nextLevelCfg != null)
            {
                bool bCan = curLevelCfg.m_strCost.Length > 0;
                // At most ELevelUpLimit.max cost entries are checked and any extra are ignored;
                // failed item lookups do not block, as with activation.
                for (int i = 0; i < (int)ZhenFaConfig.ELevelUpLimit.max; ++i)
                {
                    if (i < curLevelCfg.m_strCost.Length)
                    {
                        string[] str = curLevelCfg.m_strCost[i].Split('-');
                        uint uRewardType = uint.Parse(str[(int)ZhenFaConfig.ECondition.Type]);
                        uint uItemId = uint.Parse(str[(int)ZhenFaConfig.ECondition.Condition]);
                        uint uItemCount = uint.Parse(str[(int)ZhenFaConfig.ECondition.Num]);

                        Item.Config itemCfg = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemId);
                        if (itemCfg != null)
                        {
                            if (Item.GetItemCount(itemCfg) < uItemCount)
                            {
                                bCan = false;
                                break;
                            }
                        }
                    }
                }

                return bCan;
            }
        }

        return false;
    }

    //检查阵法图标提示状态灯
    internal static bool CheckZhenFaState()
    {
        // Returns true at the first configured ZhenFa that is owned and can be upgraded, or
        // unowned and affordable to activate. Returns false while the module is off or OpenLimit
        // 77 is closed.
        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
        {
            foreach (uint zfid in ZhenFaConfig.m_listZhenFaBase.Keys)
            {
                ZhenFaInfo zfInfo = GetEnableZhenFa(zfid);
                if (zfInfo != null)
                {
                    if (CheckZhenFaCanLevelUp(zfInfo))
                    {
                        return true;
                    }
                }
                else
                {
                    if (CheckZhenFaCanActive(zfid))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //获取当前阵法条件满足的最高级特效
    internal static ZhenFaConfig.ZhenFaSpecial GetConditionSpecial(uint uID, uint[] curCondition, bool bCurLevel = false)
    {
        // specialCfg ends as the first unmet special, and listSpecial holds the met ones before
        // it.
        ZhenFaConfig.ZhenFaSpecial specialCfg = null;

        List<ZhenFaConfig.ZhenFaSpecial> listSpecial = new List<ZhenFaConfig.ZhenFaSpecial>();
        List<ZhenFaConfig.ZhenFaSpecial> listReal = ZhenFaConfig.GetZhenFaAllSpecial(uID);
        listReal.Sort((ZhenFaConfig.ZhenFaSpecial a, ZhenFaConfig.ZhenFaSpecial b) => a.m_uDefineID.CompareTo(b.m_uDefineID));

        for (int i = 0; i < listReal.Count; ++i)
        {
            if (CheckSpecialCondition(listReal[i].m_strCondition, curCondition))
            {
                listSpecial.Add(listReal[i]);
            }
            else
            {
                specialCfg = listReal[i];
                break;
            }
        }
        // With specials A, B and C where A and B are met, the default returns C and bCurLevel
        // returns B. If all are met, both return C; if none are met, both return A; with no
        // specials, the result is null.
        if ((bCurLevel || specialCfg == null) && listSpecial.Count > 0)
        {
            specialCfg = listSpecial[listSpecial.Count - 1];
        }

        return specialCfg;
    }
}
