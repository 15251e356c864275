internal static partial class JewelryStoreManage
{
    /// <summary>
    /// Reply to starting shared training. On success it records the way and duration and marks the
    /// training active, which the one-second tick relies on.
    /// </summary>
    internal static void OnUpdateMaidTogether(GaldevioPacket p)
    {
        SC_MaidTogether sC_MaidTogether = new SC_MaidTogether(p);
        if (sC_MaidTogether != null)
        {
            // A code of 0 applies the result, 1 and 2 each show a different tip, and any other
            // code is ignored without feedback.
            uint errorcode = sC_MaidTogether.errorcode;
            if (errorcode == 0u)
            {
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(sC_MaidTogether.index);
                // If the maid has no server data from the last full sync, the success is not
                // recorded locally and the window is not refreshed.
                if (jewelryShiNvSeverData != null)
                {
                    jewelryShiNvSeverData.m_together.way = sC_MaidTogether.way;
                    jewelryShiNvSeverData.m_together.lefttime = sC_MaidTogether.lefttime;
                    // Status 1 with lefttime above 0 lets OneMiaoTime count down. If lefttime
                    // arrives as 0, the training reads as finished at once, and
                    // OnJudgeShuangXiuRed shows the reward marker.
                    jewelryShiNvSeverData.m_together.status = 1;
                    // Only the open window showing this same maid is refreshed.
                    if (IGameUI<UIJewelryShuangXiu>.Instance(false) != null && IGameUI<UIJewelryShuangXiu>.Instance(false).m_showId == sC_MaidTogether.index)
                    {
                        IGameUI<UIJewelryShuangXiu>.Instance(false).RefreshShuangXiuState();
                    }
                }
            }
            else if (errorcode != 1u)
            {
                if (errorcode == 2u)
                {
                    TipsManage.ShowTips(StringManager.GetString("DAOJUZHEKOU_4"), 2f, false);
                }
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("ARENA_ADDTIMES_TIPS"), 2f, false);
            }
        }
    }
}
