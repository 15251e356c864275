/// <summary>
/// Each nested enum's values are the codes both sides agree on, so renumbering a member changes
/// what the other side reads.
/// </summary>
internal static class CommonEnum {
internal enum COMDATA_ENUM
{
	playername = 1001,
	servertime,
	serverdate,
	/// <summary>
	/// Numbering restarts at 1 here, so mz through level_reward take 1 to 12. That is a separate
	/// range from playername, servertime and serverdate (1001 to 1003).
	/// </summary>
	mz = 1,
	mu_gx,
	hadfund,
	mu_playerlevel,
	topzdl_get,
	mboss_atktimes,
	mboss_selectzy,
	mboss_buytimes,
	faction_createtime,
	faction_inserttime,
	slxy_reset,
	level_reward,
}
}
