/// <summary>
/// Rows of config/level_limit.csv (OpenLimit): the star exploration (CS_JDPU_*) row is 86.
/// </summary>
internal enum eOpenLimitType
{
    eOpenLimit_JINDIPUTAO = 86
}
