/// <summary>
/// The sweep (clean-up) result that FubenSaodang registers for (Dup_GaldevioPackt).
/// </summary>
internal enum Command
{
	SaodangResultCmd_S = (int)Dup_GaldevioPackt.Dup_SC_DupCleanUpResult,
}
