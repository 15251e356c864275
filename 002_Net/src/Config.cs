#region AnimalsAwards
/// <summary>
/// One reward tier: the merit needed and the reward item string.
/// </summary>
internal class animalsAwardsInfo
{
       internal uint m_needGongXun;
       internal string m_awardsItem;
}
/// <summary>
/// Reward tiers grouped under one id.
/// </summary>
internal class animalsAwardsConfig
{
    internal uint m_id;
    internal animalsAwardsInfo[] m_awardsConfig = null;
}
#endregion
