using System;
using System.Collections.Generic;

internal static class RewardManager
{
    /// <summary>
    /// 展现物元素
    /// </summary>
    internal enum ERewardType
    {
        /// <summary>
        /// 伙伴
        /// </summary>
        partner = 1,
        /// <summary>
        /// 装备
        /// </summary>
        equip = 2,
        /// <summary>
        /// 法宝
        /// </summary>
        fabao = 3,
        /// <summary>
        /// 普通道具
        /// </summary>
        commodity = 4,
        /// <summary>
        /// 体力
        /// </summary>
        stamina = 5,
        /// <summary>
        /// 积分
        /// </summary>
        DaliyScore = 6, 
        /// <summary>
        /// 经验
        /// </summary>
        exp = 7,
        /// <summary>
        /// 精力
        /// </summary>
        jingli = 8,
        /// <summary>
        /// 真气
        /// </summary>
        ztl = 9,

        /// <summary>
        /// 时装
        /// </summary>
        dress = 21,

        /// <summary>
        /// vip
        /// </summary>
        vip = 31,
        /// <summary>
        /// 非绑定货币
        /// </summary>
        unbind = 51,
        /// <summary>
        /// 绑定货币
        /// </summary>
        bind = 52,
        /// <summary>
        /// 瓦斯
        /// </summary>
        gas = 53,
        /// <summary>
        /// 1元宝
        /// </summary>
        yzb = 54,
        /// <summary>
        /// 遗迹积分
        /// </summary>
        yiji = 55,
        /// <summary>
        /// 妖魔精华
        /// </summary>
        fac = 56,
        /// <summary>
        /// 教团贡献
        /// </summary>
        jtgx = 57,
        /// <summary>
        /// 声望
        /// </summary>
        sh = 58,
        /// <summary>
        /// 势外值
        /// </summary>
        sw = 59,
        /// <summary>
        /// 阵图令
        /// </summary>
        zg = 60,
        /// <summary>
        /// 荒王令
        /// </summary>
        jh = 61,
        /// <summary>
        /// 无名
        /// </summary>
        wm = 62,
        /// <summary>
        /// 寻剑探秘
        /// </summary>
        xjzp = 65,

        /// <summary>
        ///  增加vip exp的奖励
        /// </summary>
        vipexp = 66,

        /// <summary>
        ///  押金
        /// </summary>
        qljh = 73,

        /// <summary>
        /// 芯片包
        /// </summary>
        xyhb = 74,

        /// <summary>
        ///    与充值元宝同样普通
        /// </summary>
        chargeunbind = 75,

        /// <summary>
        ///     技能点
        /// </summary>
        skillenergy = 76,

        // Other names the screens use for the types above.
        ERT_PARTNER = partner,
        ERT_EQUIP = equip,
        ERT_FABAO = fabao,
        ERT_ITEM = commodity,
        ERT_EXP = exp,
        ERT_MONEY = unbind,
        RewardType_Diamond = unbind,
        Money = bind,
        WuhunWine = jh,
        SuiLuanJingBi = bind,
        SuiLuanWeiMing = wm,
        EnC_Gold = bind,
        EnC_SilverCoin = wm,
    }

    /// <summary>
    /// 未领取物品列表
    /// </summary>
    internal static List<EncCenterOneItem> m_AllEncList = new List<EncCenterOneItem>();

    /// <summary>
    /// Packet 781 carries the unclaimed reward list. Packet 784 only signals that the list should
    /// be requested again.
    /// </summary>
    internal static void Init()
    {
        Network.Register(781, OnGetRewardList);
        Network.Register(784, OnGetNeedReGet);
    }
    internal static void Clear()
    {
        m_AllEncList.Clear();
    }
    private static void OnGetNeedReGet(GaldevioPacket p)
    {
        CS_EncCenterList encenter = new CS_EncCenterList();
        Network.Send(encenter);
    }
    private static void OnGetRewardList(GaldevioPacket p)
    {
        SC_EncCenterList addenc = new SC_EncCenterList(p);
        // Each reply replaces the whole list rather than merging into it.
        m_AllEncList = addenc.enclist;

        // An empty list refreshes the main screen's reward state and closes the reward list
        // screen, but only while MainTop exists.
        if (m_AllEncList.Count == 0 && IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).RefreshRewardState();
            IGameUI<UIRewardList>.Close(false);
        }

        //通知主界面有新奖励
        if (m_AllEncList.Count > 0 && IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).RefreshRewardState();
        }
    }
    /// <summary>
    /// Partner, equip, fabao and commodity look nID up in their own tables. Other supported types
    /// ignore nID and map to a fixed commodity entry. Types with no case, such as dress, vip, gas,
    /// yzb, yiji and fac, return null.
    /// </summary>
    internal static Item.Config GetRewardItem(ERewardType type, UInt32 nID)
    {
        UInt32 nItemID = 0;
        switch (type)
        {
            case ERewardType.partner:
                return Partner.GetPartnerItem(nID);
            case ERewardType.equip:
                return ItemEquip.GetEquip(nID);
            case ERewardType.fabao:
                return ItemFabao.GetFabao(nID);
            case ERewardType.commodity:
                return ItemCommodity.GetCommodity(nID);
            case ERewardType.exp:
                nItemID = 50008;    // 经验
                break;
            case ERewardType.stamina:
                nItemID = 50009;    // 体力
                break;
            case ERewardType.jingli:
                nItemID = 50010;    // 精力
                break;
            case ERewardType.ztl:
                nItemID = 50012;    // 真气
                break;
            case ERewardType.unbind:
                nItemID = 50002;    // 非绑定货币
                break;
            case ERewardType.bind:
                nItemID = 50001;    // 绑定货币
                break;
            case ERewardType.jtgx:
                nItemID = 50013;    // 教团贡献
                break;
            case ERewardType.sh:
                nItemID = 50003;    // 声望
                break;
            case ERewardType.sw:
                nItemID = 50006;    // 势外值
                break;
            case ERewardType.zg:
                nItemID = 50005;    // 阵图令
                break;
            case ERewardType.jh:
                nItemID = 50004;    // 荒王令
                break;
            case ERewardType.wm:
                nItemID = 50007;    // 无名
                break;
            case ERewardType.DaliyScore:
                nItemID = 50011;    // 每日兑奖积分
                break;
            case ERewardType.xjzp:
                nItemID = 50017;    // 寻剑探秘碎片
                break;
            case ERewardType.vipexp:
                nItemID = 50019;    //vip经验
                break;
            case ERewardType.qljh:
                nItemID = 50021;    //qljh
                break;
            case ERewardType.xyhb:
                nItemID = 50022;
                break;
            // Shares the same commodity entry as unbind, so both display identically.
            case ERewardType.chargeunbind:// 与50002 充值元宝一样
                nItemID = 50002;
                break;
            case ERewardType.skillenergy:
                nItemID = 40068;    // 技能点
                break;
        }

        // An ID of 0 means the type had no mapping, so no entry is looked up.
        if (nItemID != 0)
        {
            return ItemCommodity.GetCommodity(nItemID);
        }

        return null;
    }
}
