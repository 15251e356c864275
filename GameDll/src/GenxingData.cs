/// <summary>
/// One party room in the party list (UIGenXingListItem): host uuid, name, level, VIP level, sex
/// and head icon id.
/// </summary>
internal class GenxingData
{
    internal string uuid = "";

    internal string name = "";

    internal uint level;

    internal int vipLevel;

    internal int sex;

    internal int icon;
}
