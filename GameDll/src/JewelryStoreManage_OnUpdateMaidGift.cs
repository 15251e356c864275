internal static partial class JewelryStoreManage
{
    internal static void OnUpdateMaidGift(GaldevioPacket p)
    {
        SC_MaidGift sC_MaidGift = new SC_MaidGift(p);
        if (sC_MaidGift != null)
        {
            // A gift reply that arrives while guide 78 is active completes that guide step and
            // refreshes the guide list.
            if (GuideManager.GetGuideListID() == 78u)
            {
                GuideManager.CompleteGuide(78u);
                RoleDuplicate.UpdateGuideList();
                GuideManager.RemoveStep("tiaozhanfuben02");
            }
            // The packet index selects both the config and the cached server record; nothing
            // changes if either is missing.
            JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[(uint)sC_MaidGift.index];
            JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(sC_MaidGift.index);
            if (jewelryShiNvSeverData != null && jewelryShiNvConfig != null)
            {
                bool flag = false;
                // The new level is compared with m_songLiCurrLevel, not with the cached gift
                // level; a rise shows the level-up result instead of the exp tip.
                if (sC_MaidGift.level > JewelryStoreManage.m_songLiCurrLevel)
                {
                    flag = true;
                    IGameUI<UIJewelryShiNvLevelUp>.Instance(true).ShowShiNvAdvanceResult(jewelryShiNvConfig, sC_MaidGift.level);
                }
                else if (sC_MaidGift.exp > jewelryShiNvSeverData.m_gift.exp)
                {
                    // The gained exp is taken before the cached value is overwritten below, so an
                    // old value of 40 and a new value of 55 show 15.
                    TipsManage.ShowTips(string.Format(StringManager.GetString("JEWELRY_XIULIAN26"), jewelryShiNvConfig.m_name, sC_MaidGift.exp - jewelryShiNvSeverData.m_gift.exp), 2f, false);
                }
                jewelryShiNvSeverData.m_gift.level = sC_MaidGift.level;
                jewelryShiNvSeverData.m_gift.exp = sC_MaidGift.exp;
                // After a level-up the gift panel waits before refreshing; in every other case it
                // refreshes at once.
                if (flag)
                {
                    if (IGameUI<UIJewelrySongLi>.Instance(false) != null)
                    {
                        IGameUI<UIJewelrySongLi>.Instance(false).WaittingRefreshPanel();
                    }
                }
                else if (IGameUI<UIJewelrySongLi>.Instance(false) != null)
                {
                    IGameUI<UIJewelrySongLi>.Instance(false).RefreshPanel();
                }
            }
        }
    }
}
