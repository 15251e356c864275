/// <summary>
/// Message id of the 14-day claim reply that Activity7_2DayHuodong registers; it reads SC_Day14GetEnc,
/// so it keeps that message's number (Net.Activity_GaldevioPackt.Activity_SC_Day14GetEnc).
/// </summary>
internal enum PD
{
	CK_UPDATE_DAY14_LINGQU = 0x165A,
}
