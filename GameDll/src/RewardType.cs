/// <summary>
/// Reward types UIArenaResult sums; the same numbers as RewardManager.ERewardType (diamonds are
/// the non-bind currency).
/// </summary>
internal enum RewardType
{
    REWARD_TYPE_DIAMOND = RewardManager.ERewardType.unbind,
}
