/*
 * Handles a claimed knead chest: marks chest 1 to 4 of the maid as taken in the cached record,
 * then reads that chest's reward string from the maid config and shows the items. The flag is set
 * before the reward lookup, so it stays set even when the method returns early on a missing config
 * or an empty reward string; in that case no rewards appear and the knead panel is not refreshed.
 */
using System;
using System.Collections.Generic;

internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidKneadChest(GaldevioPacket p)
    {
        SC_MaidKneadChest sC_MaidKneadChest = new SC_MaidKneadChest(p);
        if (sC_MaidKneadChest != null)
        {
            if (sC_MaidKneadChest.errorcode == 0)
            {
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(sC_MaidKneadChest.index);
                if (jewelryShiNvSeverData != null)
                {
                    // A chestindex outside 1 to 4 leaves every flag unchanged.
                    if (sC_MaidKneadChest.chestindex == 1u)
                    {
                        jewelryShiNvSeverData.m_kead.chest1 = 1;
                    }
                    else if (sC_MaidKneadChest.chestindex == 2u)
                    {
                        jewelryShiNvSeverData.m_kead.chest2 = 1;
                    }
                    else if (sC_MaidKneadChest.chestindex == 3u)
                    {
                        jewelryShiNvSeverData.m_kead.chest3 = 1;
                    }
                    else if (sC_MaidKneadChest.chestindex == 4u)
                    {
                        jewelryShiNvSeverData.m_kead.chest4 = 1;
                    }
                }
                // Chest n uses m_anmogift[n - 1], the reward string read for that threshold from
                // maid.csv.
                JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[(uint)sC_MaidKneadChest.index];
                List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
                string[] rewardEntries = null;
                if (sC_MaidKneadChest.chestindex == 1u)
                {
                    // Returns when the maid has no config or that chest has no reward string.
                    if (jewelryShiNvConfig == null || (jewelryShiNvConfig != null && jewelryShiNvConfig.m_anmogift[0].Length <= 0))
                    {
                        return;
                    }
                    rewardEntries = jewelryShiNvConfig.m_anmogift[0].Split(new char[]
					{
						';'
					});
                }
                else if (sC_MaidKneadChest.chestindex == 2u)
                {
                    if (jewelryShiNvConfig == null || (jewelryShiNvConfig != null && jewelryShiNvConfig.m_anmogift[1].Length <= 0))
                    {
                        return;
                    }
                    rewardEntries = jewelryShiNvConfig.m_anmogift[1].Split(new char[]
					{
						';'
					});
                }
                else if (sC_MaidKneadChest.chestindex == 3u)
                {
                    if (jewelryShiNvConfig == null || (jewelryShiNvConfig != null && jewelryShiNvConfig.m_anmogift[2].Length <= 0))
                    {
                        return;
                    }
                    rewardEntries = jewelryShiNvConfig.m_anmogift[2].Split(new char[]
					{
						';'
					});
                }
                else
                {
                    // Any chestindex other than 1, 2 or 3, including 4, uses the fourth reward
                    // string.
                    if (jewelryShiNvConfig == null || (jewelryShiNvConfig != null && jewelryShiNvConfig.m_anmogift[3].Length <= 0))
                    {
                        return;
                    }
                    rewardEntries = jewelryShiNvConfig.m_anmogift[3].Split(new char[]
					{
						';'
					});
                }
                // Entries have the form "type-id-count", so "1-1001-5" gives itemtype 1, id 1001
                // and num 5. Entries with fewer than three parts are skipped, and any parts after
                // the third are ignored.
                if (rewardEntries.Length > 0)
                {
                    for (int i = 0; i < rewardEntries.Length; i++)
                    {
                        string[] parts = rewardEntries[i].Split(new char[]
						{
							'-'
						});
                        if (parts.Length >= 3)
                        {
                            uint itemId = Convert.ToUInt32(parts[1]);
                            uint itemCount = Convert.ToUInt32(parts[2]);
                            uint itemType = Convert.ToUInt32(parts[0]);
                            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                            rewardInfo.id = itemId;
                            // The type is narrowed to a byte, so only its low eight bits are kept.
                            rewardInfo.itemtype = (byte)itemType;
                            rewardInfo.num = itemCount;
                            list.Add(rewardInfo);
                        }
                    }
                }
                if (list.Count > 0)
                {
                    // Pending tips are removed before the rewards window opens.
                    TipsManage.RemoveAllTips();
                    UIGetRewards.ShowResult(list);
                }
                if (IGameUI<UIJewelryAnMo>.Instance(false) != null)
                {
                    IGameUI<UIJewelryAnMo>.Instance(false).RefreshShiNvData(false);
                }
            }
        }
    }
}
