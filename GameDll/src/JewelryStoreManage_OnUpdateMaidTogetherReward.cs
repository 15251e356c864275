/*
 * Applies a finished together session: stores the maid's new together level and exp, resets its
 * session so that OneMiaoTime stops counting it down and OnJudgeShuangXiuRed treats it as idle,
 * and then shows the reward list carried in the packet.
 */
using System.Collections.Generic;

internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidTogetherReward(GaldevioPacket p)
    {
        SC_MaidTogetherReward sC_MaidTogetherReward = new SC_MaidTogetherReward(p);
        if (sC_MaidTogetherReward != null)
        {
            JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(sC_MaidTogetherReward.index);
            if (jewelryShiNvSeverData != null)
            {
                jewelryShiNvSeverData.m_together.level = sC_MaidTogetherReward.level;
                // Zero status and zero lefttime mark the maid as not being in a session.
                jewelryShiNvSeverData.m_together.way = 0;
                jewelryShiNvSeverData.m_together.lefttime = 0u;
                jewelryShiNvSeverData.m_together.status = 0;
                jewelryShiNvSeverData.m_together.exp = sC_MaidTogetherReward.exp;
                // The together panel refreshes only when it is showing this maid.
                if (IGameUI<UIJewelryShuangXiu>.Instance(false) != null && IGameUI<UIJewelryShuangXiu>.Instance(false).m_showId == sC_MaidTogetherReward.index)
                {
                    IGameUI<UIJewelryShuangXiu>.Instance(false).RefreshShuangXiuState();
                }
            }
            // Rewards are shown even when no cached record exists for the maid.
            List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < sC_MaidTogetherReward.rewardlist.Count; i++)
            {
                UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                rewardInfo.id = sC_MaidTogetherReward.rewardlist[i].defineid;
                rewardInfo.itemtype = (byte)sC_MaidTogetherReward.rewardlist[i].RewardType;
                rewardInfo.num = sC_MaidTogetherReward.rewardlist[i].count;
                list.Add(rewardInfo);
            }
            if (list.Count > 0)
            {
                UIGetRewards.ShowResult(list);
            }
        }
    }
}
