/// <summary>
/// Rows of config/level_limit.csv (OpenLimit): the partner skill unlock is the partner
/// inspiration row (26), raised by the awakening level.
/// </summary>
internal enum OpenLimitType
{
    OPENLIMIT_SHU_FA = 26
}
