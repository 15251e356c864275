internal enum UIEnergyAwardsType { UIEnergyAwardsType_1, UIEnergyAwardsType_2, UIEnergyAwardsType_3, UIEnergyAwardsType_4 }
internal enum UIStarShowType { UIStarShowType_0, UIStarShowType_self, UIStarShowType_friend }
internal enum UIEStarXunLuoVipType { UIStarXunLuoVipType_1, UIStarXunLuoVipType_2, UIStarXunLuoVipType_3 }
