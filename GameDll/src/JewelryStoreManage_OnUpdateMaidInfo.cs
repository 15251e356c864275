/*
 * Rebuilds all cached maid state from the full maid-info message: the global knead counters and
 * one JewelryShiNvAllData per configured maid. Records are paired by position: the n-th key of
 * m_JewelryShiNvData, in the Hashtable's enumeration order, receives the n-th knead, together and
 * gift record, and pairing stops at the end of the shortest list.
 */
using System;
using System.Collections;

internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidInfo(GaldevioPacket p)
    {
        SC_MaidInfo sC_MaidInfo = new SC_MaidInfo(p);
        if (sC_MaidInfo != null)
        {
            JewelryStoreManage.m_leftAnMoTimes = sC_MaidInfo.kneadTimes;
            JewelryStoreManage.m_limitAnMoTimes = sC_MaidInfo.kneadTimesMax;
            JewelryStoreManage.m_anMoLeftRecoverTime = sC_MaidInfo.kneadRecoverTime;
            JewelryStoreManage.m_showShiNvID = sC_MaidInfo.showId;
            JewelryStoreManage.m_buyAnMoTimes = sC_MaidInfo.kneadBuyTimes;
            // Because the table is cleared first, maids missing from this message have no server
            // record afterwards.
            JewelryStoreManage.m_shiNvAllData.Clear();
            ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
            // With no config loaded nothing is stored and the recovery timer is not armed.
            if (arrayList.Count <= 0)
            {
                return;
            }
            int position = 0;
            foreach (uint configId in arrayList)
            {
                if (position >= sC_MaidInfo.kneadInfo.Count || position >= sC_MaidInfo.togetherInfo.Count || position >= sC_MaidInfo.giftInfo.Count)
                {
                    break;
                }
                JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[configId];
                if (jewelryShiNvConfig != null)
                {
                    JewelryShiNvAllData jewelryShiNvAllData = new JewelryShiNvAllData();
                    jewelryShiNvAllData.m_id = jewelryShiNvConfig.m_id;
                    jewelryShiNvAllData.m_kead = sC_MaidInfo.kneadInfo[position];
                    jewelryShiNvAllData.m_together = sC_MaidInfo.togetherInfo[position];
                    jewelryShiNvAllData.m_gift = sC_MaidInfo.giftInfo[position];
                    JewelryStoreManage.m_shiNvAllData.Add(jewelryShiNvConfig.m_id, jewelryShiNvAllData);
                    // position advances only when a config is found, so a null entry does not
                    // consume a server record.
                    position++;
                }
            }
            // Arms the recovery timer from the countdown that was just received.
            JewelryStoreManage.JudgeRecoverTime();
        }
    }
}
