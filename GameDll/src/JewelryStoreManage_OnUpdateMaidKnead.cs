internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidKnead(GaldevioPacket p)
    {
        SC_MaidKnead sC_MaidKnead = new SC_MaidKnead(p);
        if (sC_MaidKnead != null)
        {
            if (sC_MaidKnead.errorcode == 0)
            {
                // A successful knead uses one remaining time and adds one to that maid's knead
                // count, which OnJudgeAnMoRed and ShowShiNvModelAnimation compare against the
                // chest thresholds.
                JewelryStoreManage.m_leftAnMoTimes -= 1u;
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(sC_MaidKnead.index);
                if (jewelryShiNvSeverData != null)
                {
                    jewelryShiNvSeverData.m_kead.times += 1;
                }
                // The tip shows the exp and bind amounts returned by the server.
                string tipText = string.Concat(new object[]
				{
					"#s00.60#pnc_top_exp#P#S:",
					sC_MaidKnead.exp.ToString(),
					" #s00.60#pnc_top_jinbi#P#S:",
					sC_MaidKnead.bind.ToString()
				});
                TipsManage.ShowTips(tipText, 2f, true);
                if (IGameUI<UIJewelryAnMo>.Instance(false) != null)
                {
                    IGameUI<UIJewelryAnMo>.Instance(false).RefreshShiNvData(true);
                }
            }
        }
    }
}
