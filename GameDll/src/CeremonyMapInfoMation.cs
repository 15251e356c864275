/// <summary>
/// Owner of the selected party map: VIP level, sex and head icon id.
/// </summary>
internal class CeremonyMapInfoMation
{
    internal int m_vipLevel;

    internal int m_sex;

    internal int m_iconUrl;
}
