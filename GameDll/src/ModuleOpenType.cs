/// <summary>
/// Rows of config/level_limit.csv (OpenLimit) by module, passed to OpenLimit as they are. The
/// dress row is 94; no caller gives the guild skill row by number, so it has an ID of its own.
/// </summary>
internal static class ModuleOpenType
{
    internal const uint PlayerFashion = 94;
    internal const uint Guild_Skill = 114;
}
