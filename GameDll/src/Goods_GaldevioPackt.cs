/// <summary>
/// Two item-settings packet ids: the request at 13056 and the reply at 13057.
/// </summary>
internal enum Goods_GaldevioPackt
{
    G2S_GetGoodsSetting = 13056, 	// 游戏服获取物品配置
    S2G_GetGoodsSetting, 			// 服务器返回物品配置
}
