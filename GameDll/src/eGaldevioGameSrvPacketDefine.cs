/// <summary>
/// The limited-time rebate reward reply that ActivityXianshiFuli registers for
/// (TimeLimit_GaldevioPacket).
/// </summary>
internal enum eGaldevioGameSrvPacketDefine
{
	FSPKG_GET_LIMITED_TIME_REEBATE_REWARD = TimeLimit_GaldevioPacket.TimeLimit_S2C_GetTimeLimitPreferentialRebateReward,
}
