/// <summary>
/// The sweep (clean-up) result that FubenSaodang registers for (Dup_GaldevioPackt).
/// </summary>
internal enum Command
{
	SaodangResultCmd_S = Dup_GaldevioPackt.Dup_SC_DupCleanUpResult,
}
