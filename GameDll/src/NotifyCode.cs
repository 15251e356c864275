/// <summary>
/// Bounty-task replies that uiXuanShangRW registers for (Mission_GaldevioPackt), as plain ints.
/// </summary>
internal static class NotifyCode
{
	internal const int S_Toc_MISSIONXSFINISH = (int)Mission_GaldevioPackt.Mission_SC_MissionXSFinishRet;
	internal const int S_Toc_MISSIONXSFRESH_RET = (int)Mission_GaldevioPackt.Mission_SC_MissionXSFreshRet;
}
