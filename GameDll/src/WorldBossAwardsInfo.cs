/// <summary>
/// One awards row: an ID and three reward strings, chosen per ranking type.
/// </summary>
class WorldBossAwardsInfo
{
    internal uint m_id = 0;
    internal string m_rongYuAwardsItem;
    internal string m_shangHaiAwardsItem;
    internal string m_gongHuiAwardsItem;
}
