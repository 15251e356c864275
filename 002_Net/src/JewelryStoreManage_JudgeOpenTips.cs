using System;

internal static partial class JewelryStoreManage
{
    /// <summary>
    /// Builds the unlock condition text for a maid: the player level requirement, followed by the
    /// closeness levels required on other maids. Returns an empty string when the config is missing
    /// or has no conditions.
    /// </summary>
    internal static string JudgeOpenTips(uint id)
    {
        string text = "";
        JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        if (jewelryShiNvConfig != null)
        {
            if (jewelryShiNvConfig.m_openPlayerLevel != 0u)
            {
                string text2 = "";
                // A requirement the player has not met is drawn in quality color 6, and a met one
                // in color 2. "#C" closes the color tag.
                if (jewelryShiNvConfig.m_openPlayerLevel > RoleInfo.m_uLevel)
                {
                    text2 = GameCommon.GetQualityColor(6u) + jewelryShiNvConfig.m_openPlayerLevel.ToString() + "#C";
                }
                else
                {
                    text2 = GameCommon.GetQualityColor(2u) + jewelryShiNvConfig.m_openPlayerLevel.ToString() + "#C";
                }
                text += string.Format(StringManager.GetString("JEWELRY_XIULIAN15"), text2);
            }
            if (jewelryShiNvConfig.m_openClose.Length > 0)
            {
                // m_openClose has the form "maidId-level;maidId-level". Entries without exactly
                // two parts are skipped.
                string[] array = jewelryShiNvConfig.m_openClose.Split(new char[]
				{
					';'
				});
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    string[] array2 = s.Split(new char[]
					{
						'-'
					});
                    if (array2.Length == 2)
                    {
                        // The lead-in text is added only when the first entry is well formed.
                        // Later entries are separated by commas.
                        if (i == 0)
                        {
                            text += "," + StringManager.GetString("JEWELRY_XIULIAN17");
                        }
                        uint num = Convert.ToUInt32(array2[0]);
                        uint num2 = Convert.ToUInt32(array2[1]);
                        JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(num);
                        JewelryShiNvConfig jewelryShiNvConfig2 = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[num];
                        if (jewelryShiNvSeverData != null && jewelryShiNvConfig2 != null)
                        {
                            stMaidGift gift = jewelryShiNvSeverData.m_gift;
                            if (gift != null)
                            {
                                string str = "";
                                if (num2 > gift.level)
                                {
                                    str = GameCommon.GetQualityColor(6u) + num2.ToString() + "#C";
                                }
                                else
                                {
                                    str = GameCommon.GetQualityColor(2u) + num2.ToString() + "#C";
                                }
                                if (i > 0)
                                {
                                    text = text + "," + string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, str);
                                }
                                else
                                {
                                    text += string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, str);
                                }
                            }
                        }
                        else if (jewelryShiNvConfig2 != null)
                        {
                            if (i > 0)
                            {
                                text = text + "," + string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, GameCommon.GetQualityColor(6u) + num2.ToString() + "#C");
                            }
                            else
                            {
                                text += string.Format(StringManager.GetString("JEWELRY_XIULIAN16"), jewelryShiNvConfig2.m_name, GameCommon.GetQualityColor(6u) + num2.ToString() + "#C");
                            }
                        }
                    }
                }
            }
            // The closing phrase is appended only when at least one condition was written.
            if (text.Length > 0)
            {
                text += StringManager.GetString("JEWELRY_XIULIAN18");
            }
        }
        return text;
    }
}
