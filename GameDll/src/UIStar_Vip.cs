/// <summary>
/// Four award kinds numbered 0 to 3, with UIEnergyAwards_Type_Max equal to 4.
/// </summary>
internal enum UIEnergyAwardsType { UIEnergyAwardsType_1, UIEnergyAwardsType_2, UIEnergyAwardsType_3, UIEnergyAwardsType_4, UIEnergyAwards_Type_Max }
/// <summary>
/// UIStarShowType_none is an alias of UIStarShowType_0, so both equal 0.
/// </summary>
internal enum UIStarShowType { UIStarShowType_0, UIStarShowType_self, UIStarShowType_friend, UIStarShowType_none = UIStarShowType_0 }
internal enum UIEStarXunLuoVipType { UIStarXunLuoVipType_1, UIStarXunLuoVipType_2, UIStarXunLuoVipType_3 }
