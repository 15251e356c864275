internal enum HallOfFame_GaldevioPackt
{
    /// <summary>
    /// Hall of fame codes run from 4864 to 4871.
    /// </summary>
    HallOfFame_CS_GetHallOfFameData = 4864,	// 请求名人堂数据
    HallOfFame_SC_GetHallOfFameData, // 返回名人堂数据
    HallOfFame_CS_HallOfFameWorship, // 请求点赞
    HallOfFame_SC_HallOfFameWorship, // 返回点赞
    HallOfFame_CS_HallOfFameLeaveMessage, // 请求留言
    HallOfFame_SC_HallOfFameLeaveMessage, // 返回留言
    HallOfFame_SC_HallOfFameSortList,//发送名列表到客户端
    HallOfFame_SC_HallOfFameWorshipTime,//发送点赞倒计时
}
internal enum HallOfFameType
{
    /// <summary>
    /// With nomal at -1, the implicit members after it take 0 and 1.
    /// </summary>
    HallOfFameType_nomal=-1,
    HallOfFameType_0, //赞
    HallOfFameType_1, //留言
}
