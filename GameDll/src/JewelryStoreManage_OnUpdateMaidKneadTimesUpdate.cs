internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidKneadTimesUpdate(GaldevioPacket p)
    {
        SC_MaidKneadTimesUpdate sC_MaidKneadTimesUpdate = new SC_MaidKneadTimesUpdate(p);
        if (sC_MaidKneadTimesUpdate != null)
        {
            // The server's values replace the local counters outright, including values that
            // OnUpdateMaidKnead and AnMoRecoverTime changed locally.
            JewelryStoreManage.m_leftAnMoTimes = sC_MaidKneadTimesUpdate.times;
            JewelryStoreManage.m_anMoLeftRecoverTime = sC_MaidKneadTimesUpdate.lefttime;
            JewelryStoreManage.m_limitAnMoTimes = sC_MaidKneadTimesUpdate.timesmax;
            // Re-arms the per-second timer when the new countdown is nonzero; the red-dot checks
            // below then run with the new counts.
            JewelryStoreManage.JudgeRecoverTime();
            if (IGameUI<UIJewelryAnMo>.Instance(false) != null)
            {
                IGameUI<UIJewelryAnMo>.Instance(false).SetLeftTime();
            }
            if (IGameUI<MainBottom>.Instance(false) != null)
            {
                IGameUI<MainBottom>.Instance(false).JudgeJewelryRed();
            }
            if (IGameUI<UIJewelryStore>.Instance(false) != null)
            {
                IGameUI<UIJewelryStore>.Instance(false).JudgeShowRed();
            }
        }
    }
}
