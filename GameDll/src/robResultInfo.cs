/*
 * Holds the outcome of an escort or mining grab as plain fields with no behaviour: the target ID
 * and player name, the gold and other amounts taken, a fixed award given as type, ID, count plus
 * card data, success and finished flags, and a drop list.
 */
using System.Collections.Generic;

/// <summary>
/// 护送抢夺结果数据，封装通用结果数据
/// 点击宝石矿之后返回该结果
/// </summary>

class robResultInfo
{
    internal uint m_spID = 0;                    // 护送或采矿的ID
    internal string m_robPlayerName = null;      // 护送玩家的名称，如果是采集矿石，则为空

    internal uint m_robGoldCount = 0;            // 抢走的金币数量
    internal uint m_robExpCount = 0;             // 抢走的国力值

    internal List<tCardReward> m_awardsData = null;     // 固定奖励的卡牌数据
    internal uint m_awardsType = 0;             // 固定奖励的类型
    internal uint m_awardsID = 0;               // 固定奖励的ID
    internal uint m_awardsCount = 0;            // 固定奖励的数量
    internal bool m_isRobSuccess = false;       // 是否抢夺成功

    internal bool m_isOver = false;             // 护送或抢夺是否结束
    internal bool m_isUseJLD = false;           // 是否使用金箍棒

    internal uint m_funExp = 0;                 // 抢夺玩家的功勋奖励
    internal List<OneReward> m_droplist=null;
}
