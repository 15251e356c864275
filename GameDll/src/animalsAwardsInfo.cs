/// <summary>
/// One tier of a beast-incursion merit reward (config/MonsterReward.csv): the merit it needs and
/// the reward string.
/// </summary>
class animalsAwardsInfo
{
    internal uint m_needGongXun;
    internal string m_awardsItem;
}
