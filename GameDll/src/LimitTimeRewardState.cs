/// <summary>
/// State of a reward box on the flash-buy reward screen (UIActivityLimitTimeAward): not reached yet,
/// reached but claimed (shown as a mirror), reached but not claimable, open to claim.
/// </summary>
internal enum LimitTimeRewardState
{
	UNOPENVIEW = 0,
	MIRROROPEN = 1,
	UNGETABLE = 2,
	OPEN = 3,
}
