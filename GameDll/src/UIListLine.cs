/// <summary>
/// Row templates (<collect> order) shared by the ranking lists of the year-beast style screens
/// (ActivityNianshouRank uses the same numbers): 1 a rank reward row, 2 an activity award row.
/// </summary>
internal static class UIListLine
{
    internal enum LineType
    {
        LINE_TYPE_NIANSHOU = 1,
        LINE_TYPE_NIANSHOU_AWARD = 2
    }
}
