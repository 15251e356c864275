/// <summary>
/// Currency reward types ActivityDaoju shows as a price icon: diamonds ("zuanshi", the non-bind
/// currency) and gold ("jinbi", the bind currency); the same numbers as RewardManager.ERewardType.
/// </summary>
internal enum REWARD_TYPE
{
    REWARD_COIN = RewardManager.ERewardType.unbind,
    REWARD_MONEY = RewardManager.ERewardType.bind,
}
