/*
 * Builds the unlock hint for maid id from its config: a player-level requirement followed by a
 * list of other maids' required gift levels, with each number colored by whether it is already
 * met. Returns the empty string when the config is missing or sets no requirement.
 */
using System;

internal static partial class JewelryStoreManage
{
    internal static string JudgeOpenTips(uint id)
    {
        string tips = "";
        // The Hashtable indexer yields null for a missing key, and the null check below then
        // leaves the result empty.
        JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        if (jewelryShiNvConfig != null)
        {
            if (jewelryShiNvConfig.m_openPlayerLevel != 0u)
            {
                string levelText = "";
                // Quality color 6 marks an unmet level and quality color 2 a met one; "#C" ends
                // the colored span.
                if (jewelryShiNvConfig.m_openPlayerLevel > RoleInfo.m_uLevel)
                {
                    levelText = GameCommon.GetQualityColor(6u) + jewelryShiNvConfig.m_openPlayerLevel.ToString() + "#C";
                }
                else
                {
                    levelText = GameCommon.GetQualityColor(2u) + jewelryShiNvConfig.m_openPlayerLevel.ToString() + "#C";
                }
                tips += string.Format(StringManager.GetString("JEWELRY_XIULIAN15"), levelText);
            }
            if (jewelryShiNvConfig.m_openClose.Length > 0)
            {
                // m_openClose lists "maidId-level" pairs joined by ';', so "3-5;4-2" means maid 3
                // at gift level 5 and maid 4 at gift level 2.
                string[] conditions = jewelryShiNvConfig.m_openClose.Split(new char[]
				{
					';'
				});
                for (int i = 0; i < conditions.Length; i++)
                {
                    string s = conditions[i];
                    string[] parts = s.Split(new char[]
					{
						'-'
					});
                    if (parts.Length == 2)
                    {
                        // The prefix is added only when the first entry is well formed; later
                        // entries are joined with commas.
                        if (i == 0)
                        {
                            tips += "," + StringManager.GetString("JEWELRY_XIULIAN17");
                        }
                        uint maidId = Convert.ToUInt32(parts[0]);
                        uint requiredLevel = Convert.ToUInt32(parts[1]);
                        JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(maidId);
                        JewelryShiNvConfig jewelryShiNvConfig2 = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[maidId];
                        if (jewelryShiNvSeverData != null && jewelryShiNvConfig2 != null)
                        {
                            stMaidGift gift = jewelryShiNvSeverData.m_gift;
                            if (gift != null)
                            {
                                string str = "";
                                // The requirement is compared with the maid's current gift level,
                                // so a maid at level 5 with requirement 5 shows the met color.
                                if (requiredLevel > gift.level)
                                {
                                    str = GameCommon.GetQualityColor(6u) + requiredLevel.ToString() + "#C";
                                }
                                else
                                {
                                    str = GameCommon.GetQualityColor(2u) + requiredLevel.ToString() + "#C";
                                }
                                if (i > 0)
                                {
                                    tips = tips + "," + string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, str);
                                }
                                else
                                {
                                    tips += string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, str);
                                }
                            }
                        }
                        else if (jewelryShiNvConfig2 != null)
                        {
                            // Without a server record the maid counts as not meeting the
                            // requirement, so its level is always shown in the unmet color.
                            if (i > 0)
                            {
                                tips = tips + "," + string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, GameCommon.GetQualityColor(6u) + requiredLevel.ToString() + "#C");
                            }
                            else
                            {
                                tips += string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, GameCommon.GetQualityColor(6u) + requiredLevel.ToString() + "#C");
                            }
                        }
                    }
                }
            }
            // The closing text is appended only when some requirement produced text.
            if (tips.Length > 0)
            {
                tips += StringManager.GetString("JEWELRY_XIULIAN18");
            }
        }
        return tips;
    }
}
