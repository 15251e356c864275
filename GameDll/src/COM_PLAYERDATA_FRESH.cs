/// <summary>
/// OpenLimit ids (config/level_limit.csv) of the "other" menu's entries. WARRIOR_WALL, MANUAL
/// and STRONG are the ids the hall of fame, the formation (zhenfa) and the be-strong screens
/// check elsewhere; GENE_REFRESH and CHENHAO have no other use, so they take free ids.
/// </summary>
internal static class COM_PLAYERDATA_FRESH
{
	internal const uint COM_PD_WARRIOR_WALL = 13;
	internal const uint COM_PD_STRONG = 67;
	internal const uint COM_PD_MANUAL = 77;
	internal const uint COM_PD_GENE_REFRESH = 101;
	internal const uint COM_PD_CHENHAO = 102;
}
