/// <summary>
/// One merit reward of the beast incursion (config/MonsterReward.csv): its id and four tiers,
/// one per player level band (UIAnimalsBattleManager.m_animalsAwardsNeedLevel); an unused tier is
/// null.
/// </summary>
class animalsAwardsConfig
{
    internal uint m_id;
    internal animalsAwardsInfo[] m_awardsConfig;
}
