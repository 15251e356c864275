/// <summary>
/// Shows a single reward item in a popup: its icon, its count after an "X", and its name behind a
/// quality color. The close button and the panel's space callback both close it, and showReward
/// looks up its widgets from the panel created in OnCreate.
/// </summary>
internal class uiXuanShangRWGetSuccess : IGameUI<uiXuanShangRWGetSuccess>
{
        protected override void OnCreate()
        {
                m_uiPanel = UIManager.CreatePanel("ui/uiGetXuanShangRWReward.xml");
                m_uiPanel.SetCallBack("button_Close", onClickClose);
                m_uiPanel.m_SpaceCallBack = onClickClose;
        }
        
        internal void showReward(Item.Config rewardItem, uint count)
        {
            // Widgets are looked up on every call. A count of 3 is shown as "X3".
            UIIcon pCommonItemIcon = (UIIcon)m_uiPanel.GetObject("itemicon1", UIObject.UIObjectType.Icon);
            pCommonItemIcon.LoadItem(rewardItem);

            UIText pCommonItemNum = (UIText)m_uiPanel.GetObject("txt_hela_itemicon1", UIObject.UIObjectType.Text);
            pCommonItemNum.SetText("X" + count.ToString());

            UIText pCommonItemName = (UIText)m_uiPanel.GetObject("txt_hela_itemiconname1", UIObject.UIObjectType.Text);
            // The color from the one-argument GetQualityColor is put directly in front of the item
            // name.
            pCommonItemName.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
        }
        
        private void showAwardsInfo(Item.Config rewardItem)
        {
            UIItemInfo.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
        }

        internal void onClickClose()
        {
                uiXuanShangRWGetSuccess.Close(false);
        }

        protected override void OnDestroy()
        {
                m_uiPanel.Destroy();
        }

        internal override void OnUpdate()
        {
        }

        UIPanel m_uiPanel = null;
}
