/// <summary>
/// Shared game values: partner factions (the camp numbers of GameCommon.GetCamp) and the
/// qualities that have their own name plate.
/// </summary>
internal static class Config
{
    internal enum eFaction
    {
        SENG = 1,
        XIAN = 2,
        MO = 3
    }

    internal enum eQuality
    {
        SAD = 5,   // orange
        RED = 6
    }
}
