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
/// <summary>
/// Result code of the top-up ranking claim (SC_topCharge_GetEnc.errorcode); 0 is success, as in
/// the other activity replies.
/// </summary>
internal enum TOPCHARGE_RANK
{
	SUCCEED = 0,
}
/// <summary>
/// Third field of a commodity's link ("type-value-skip"): which screen the bag's "use" jumps to.
/// No code or table here gives the numbers, so they run from 1 in the order BagProcessCommodity
/// tests them.
/// </summary>
internal enum SKIPTOOURSIDE_TYPE
{
	partnerLevel = 1,
	partnerquality,
	partnerskill,
	partnerequip,
	partner_jiebanwu,
	qilingstone,
}
}
