/// <summary>
/// Rows of config/level_limit.csv (OpenLimit) by function. No caller gives the arena sweep row
/// by number, so it has an ID of its own.
/// </summary>
internal enum FunOpenLimitIndex
{
    FUNC_ARENA_SAODANG = 113
}
