/// <summary>
/// Camp-recruit replies that UIShopCamp registers for (Shop_GaldevioPackt).
/// </summary>
internal enum S2CMsgID
{
	MsgID_ZhaoJiangZhenYingInfo = Shop_GaldevioPackt.Shop_SC_ZhaoJiangZhenYingInfo,
	MsgID_ZhaoJiangZhenYingResult = Shop_GaldevioPackt.Shop_SC_ZhaoJiangZhenYing,
}
