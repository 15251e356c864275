/// <summary>
/// Holds guild settings: enums numbering member types, member operations and rank types, plus
/// limits kept as static, non-readonly ints. The time limits are products such as 24 * 60 * 60 =
/// 86400 and 7 * 24 * 3600 = 604800.
/// </summary>
internal static class GuildCfg
{

    internal enum G_FACTION_MEMBER_TYPE
    {
        /// <summary>
        /// Values 1 to 3 here are the positions GuildLog counts as members.
        /// </summary>
        Master = 1,
        ViceMaster = 2,
        NormalMember = 3,
        ExamMember = 4
    }
    internal enum G_FACTION_OPERATE
    {
        NormalToViceMaster = 1,
        ExamToNormal = 2,
        ViceMasterToNormal = 3,
        KickOutNormalOrExam = 4,
        ExitMyself = 5,
        NormalOrViceToMaster = 6
    }
    internal enum G_FACTION_RANK_TYPE
    {
        bylevel = 1,
        bydup = 2
    }
    internal static int G_FACTION_MAXEXAM = 5;
    internal static int G_FACTION_MAXVICE = 2;
    internal static int G_FACTION_MAXMEMBER = 28;
    internal static int G_FACTION_MAXMEMBER_PER = 2;
    internal static int G_FACTION_DELTIME = 24 * 60 * 60;
    internal static int G_FACTION_DELONETIME = 24 * 60 * 60;
    internal static int G_FACTION_REENTER = 24 * 60 * 60;
    internal static int G_FACTION_DELMEMBERS = 10;
    internal static int G_FACTION_CREATE_UNBIND = 500;

    internal static int G_FACTION_TANHE = 7 * 24 * 3600;
    /// <summary>
    /// 5 * 24 * 3600 gives 432000.
    /// </summary>
    internal static int G_FACTION_TANHE2 = 5 * 24 * 3600; 
}
