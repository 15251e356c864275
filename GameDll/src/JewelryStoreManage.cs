/*
 * Looks up the per-maid server record cached in m_shiNvAllData, arms the one-second recovery timer
 * when the server reports a pending knead recovery countdown, and applies a successful purchase of
 * knead times by adding the bought count, raising the purchase tally and refreshing the knead
 * panel if it is open.
 */
using UnityEngine;

internal static partial class JewelryStoreManage
{
    internal static JewelryShiNvAllData getJewelryShiNvSeverData(uint id)
    {
        JewelryShiNvAllData jewelryShiNvAllData = null;
        // Returns null for ids that the last maid-info message did not fill.
        if (JewelryStoreManage.m_shiNvAllData.ContainsKey(id))
        {
            jewelryShiNvAllData = (JewelryShiNvAllData)JewelryStoreManage.m_shiNvAllData[id];
        }
        return jewelryShiNvAllData;
    }

    internal static void JudgeRecoverTime()
    {
        if (JewelryStoreManage.m_anMoLeftRecoverTime != 0u)
        {
            // Setting one second starts AnMoRecoverTime's per-second countdown; a zero countdown
            // leaves the timer as it is.
            JewelryStoreManage.m_leftRecoverTime = 1f;
        }
    }

    internal static void OnUpdateMaidKneadBuyTimes(GaldevioPacket p)
    {
        SC_MaidKneadBuyTimes sC_MaidKneadBuyTimes = new SC_MaidKneadBuyTimes(p);
        if (sC_MaidKneadBuyTimes != null)
        {
            if (sC_MaidKneadBuyTimes.errorcode == 0)
            {
                JewelryStoreManage.m_leftAnMoTimes += sC_MaidKneadBuyTimes.num;
                JewelryStoreManage.m_buyAnMoTimes += 1u;
                if (IGameUI<UIJewelryAnMo>.Instance(false) != null)
                {
                    IGameUI<UIJewelryAnMo>.Instance(false).SetLeftTime();
                }
            }
        }
    }
}
