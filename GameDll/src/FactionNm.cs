/// <summary>
/// Guild reply ids that the guild screens register for (Faction_GaldevioPackt numbers).
/// </summary>
internal static class FactionNm
{
	internal const int SC_FACTION_ADD_RET = 2309;
	internal const int SC_FACTION_UNADD_RET = 2314;
	internal const int SC_FACTION_GETFACRANK_RET = 2353;
}
