/// <summary>
/// Chat channel kinds counted from 0, plus a second enum of four fixed values.
/// </summary>
internal enum EChatType
{
    EChatType_nomal,
    EChatType_world,
    EChatType_guild,
    EChatType_private,
    /// <summary>
    /// Explicit 5 leaves 4 unassigned; the members after it run from 6 up to 14 for EChatType_Max.
    /// </summary>
    EChatType_SystemMessage = 5,//服务器端跑马灯
    EChatType_Broadcast,//服务器端Rtf
    EChatType_MessageBox,//服务器端弹框
    EChatType_system,//客户端显示[系统
    EChatType_SystemAndBox,//客户端组合：看得到 + 弹框
    EChatType_TGOTRoomChat,//塔怪房间频道
    SysNotice,
    SysTip,
    Barrage,
    EChatType_Max,
    
}
internal enum EChatDanMuType
{
    ECHATDANMUTYPE_0 = 24,
    ECHATDANMUTYPE_1 = 22,
    ECHATDANMUTYPE_2 = 20,
    EChatType_Max = 21,
}
