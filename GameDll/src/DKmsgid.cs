/// <summary>
/// Reward-centre replies that UIRewardList registers for (City_GaldevioPackt).
/// </summary>
internal enum DKmsgid
{
	MsgID_SC_EncCenterGetEncOK = City_GaldevioPackt.City_SC_EncCenterGetEncOK,
	MsgID_SC_EncCenterOneKeyGetEncOK = City_GaldevioPackt.City_SC_EncCenterOneKeyGetEncOK,
}
