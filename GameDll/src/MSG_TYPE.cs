/// <summary>
/// Offline-experience messages that OffLineExpManage registers for (City_GaldevioPackt).
/// </summary>
internal enum MSG_TYPE
{
	SERVER_BAG_OFFLINEEXP = City_GaldevioPackt.City_SC_OfflineExp,
	SERVER_BAG_ExP = City_GaldevioPackt.City_SC_OfflineExpExChangeRet,
}
