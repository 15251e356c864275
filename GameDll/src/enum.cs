/// <summary>
/// Small value sets for treasure, recycle, shop, reward-tab, item and help screens. Most members
/// count implicitly from 0 or 1, so their values depend on position. EItemBuyType fixes every value
/// explicitly, and HELP_TYPE starts at 12.
/// </summary>
internal enum EFabaoType
{
    EFabaoType_Nomal,
    EFabaoType_ALL,
    EFabaoType_SP,
}
internal enum EItemZhenFaType
{
    /// <summary>
    /// Three members on one line take the values 0, 1 and 2.
    /// </summary>
    EZhenFa, EZhenFa_SP, EZHENFA_MAX,
}
internal enum ERecycleType
{
    E_RECYCLE_PARTNER,
    E_RECYCLE_EQUIP,
    E_RECYCLE_QILING,
    E_RECYCLE_ZHENFA,
    E_INIT_PARTNER,
    E_INIT_ENERGY,
    /// <summary>
    /// E_MAX is 6, the count of the members before it.
    /// </summary>
    E_MAX,
}
internal enum E_SHOP_TYPE
{
    E_PARTNER = 1,
    E_ITEM,
    E_ARENA,
    E_SUILUAN,
    E_ANIMAL,
    E_JUNTUAN,
    E_GUWU,
    E_QILING,
    E_XINGYU,
    E_GIFT,
    E_MYSTERY,
    E_SERVICE_WAR,
    /// <summary>
    /// E_MAX is 13, one past E_SERVICE_WAR at 12, because numbering starts at E_PARTNER = 1.
    /// </summary>
    E_MAX,
}
// 1需要跳转 2先领取后跳转  3已领取  4兑换
internal enum EncTabShowType
{
    /// <summary>
    /// Jump through Exchange take 1 to 4 as in the comment above, and UnVisible takes 5.
    /// </summary>
    Jump = 1,GetEnc,Already,Exchange,UnVisible
}
internal enum ESkipType 
{
    ESkipType_0, // 不需要跳转
    ESkipType_1, // 需要跳转
    ESkipType_2, // 需求
}
internal enum ITEMEQUIPSHENGXING_TYPE
{
    ITEMEQUIPSHENGXING_TYPE_0 = 0,//增加HP
    ITEMEQUIPSHENGXING_TYPE_1 = 1,
    ITEMEQUIPSHENGXING_TYPE_2 = 2,
    ITEMEQUIPSHENGXING_TYPE_All = 3,

    ITEMEQUIPSHENGXING_TYPE_Max,
}
internal enum ITEMGIVINGTYPE
{
    ITEMGIVINGTYPE_0 = 0,//数值
    ITEMGIVINGTYPE_1 = 1,//百份比
    ITEMGIVINGTYPE_2 = 2,//固定值

}
internal enum ITEMGIVINGTYPE_SCALE
{
    ITEMGIVINGTYPE_SCALE_0 = 0,//百分比x
    ITEMGIVINGTYPE_SCALE_1 = 1,//百分比k

    ITEMGIVINGTYPE_SCALE_2 = 2,//固定值
}
internal enum EItemBuyType
{
    EItemBuyType_0 = 0,
    EItemBuyType_FENJIE = 1,
    EItemBuyType_ENERGY = 40002,
    EItemBuyType_TILI = 40003,
    EItemBuyType_AVOIDWAR_SMALL = 40015,
    EItemBuyType_AVOIDWAR_BIG = 40016,
    EItemBuyType_AVOIDWAR_ZTL = 40013,
    EItemBuyType_AVOIDWAR_BOX = 40019,
    EItemBuyType_XINYUANBI = 50001,
    EItemBuyType_ZUANSHI = 50002,
    /// <summary>
    /// The values here are explicit and out of numeric order, so moving a member does not change
    /// any value.
    /// </summary>
    EItemBuyType_BAGUSE = 10000,
    EItemBuyType_QLLS = 40310,
    EItemBuyType_QLSS = 40311,
    EItemBuyType_QMZSL = 40066,
    EItemBuyType_WWP = 40172,
    EItemBuyType_JINGGONGYAOJI = 42045,
    EItemBuyType_FANGYUYAOJI = 42046,
    EItemBuyType_ChangeNameCard = 40312,
}
internal enum HELP_TYPE
{
    /// <summary>
    /// Counts up from 12, so GUILD_HELP_MAIN is 16 and SUILUAN_EXPLORE ends at 42. Inserting a
    /// member shifts every later value.
    /// </summary>
    HELP_TYPE_0 = 12,//签到界面
    HELP_TYPE_1,//抢精力冲榜
    HELP_TYPE_2,
    HELP_TYPE_3,
    GUILD_HELP_MAIN,		//军团主界面
    GUILD_HELP_ZHANBU,		//军团战报
    GUILD_HELP_FUBEN,		//军团副本
    GUILD_HELP_SKILL,		//军团大厅
    RECYCLE_1,//界面分解升刷回溯界面
    RECYCLE_2,//伙伴红提示
    RECYCLE_3,//装备分解
    RECYCLE_4,//祈灵回溯
    RECYCLE_5,//仙器分解
    RECYCLE_6,//伙伴回溯
    QMDJ_1, //祈灵模块红提示
    CAMP_SHOP,//阵营商店
    ZHEN_FA,//阵法
    SUILUAN,//随乱
    XUEMAI,//血脉
    RECYCLE_7,//法宝分解界面
    NIANSHOU,//年兽
    QILING,//祈灵-抽祈灵界面.!!!
    SERVICE_WAR,//跨服机兽大战
    SERVICE_WAR1,//跨服机兽大战--积分冲榜
    SERVICE_WAR2,//跨服机兽大战--功绩达成
    DALETOU,//乐透
    WENTAOWULUE,//问道两仪
    XIANSHITUANGOU,// 限时特购
    INVITECODE,// 师徒秘典
    GUILDRUQIN,//军团战占领系统
    SUILUAN_EXPLORE,// 探索
}
