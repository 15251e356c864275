internal enum EFabaoType
{
    EFabaoType_Nomal,
    EFabaoType_ALL,
    EFabaoType_SP,
}
internal enum EItemZhenFaType
{
    /// <summary>
    /// EZHENFA_MAX is 2, the count of the two formation kinds before it.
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
    /// E_MAX is 6, one past the last recycle kind.
    /// </summary>
    E_MAX,
}
internal enum E_SHOP_TYPE
{
    /// <summary>
    /// Shop types start at 1. E_SERVICE_WAR is 12 and E_MAX is 13.
    /// </summary>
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
    E_MAX,
}
// 1需要跳转 2先领取后跳转  3已领取  4兑换
internal enum EncTabShowType
{
    /// <summary>
    /// UnVisible takes 5, beyond the four cases listed in the comment above.
    /// </summary>
    Jump = 1,GetEnc,Already,Exchange,UnVisible
}
internal enum ESkipType 
{
    ESkipType_0, // 不需要跳转
    ESkipType_1, // 需要跳转
    ESkipType_2, // 需求
}
