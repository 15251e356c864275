/*
 * Shows the contents of a gift bag as a list of rewards. OnCreate loads the panel, hooks the close
 * button and finds the item list, so ShowGift must run after creation. ShowGift rebuilds that list
 * from the gift bag's item strings, adding one line for each reward that resolves to an item
 * config.
 */
using System;

class UIGiftView : IGameUI<UIGiftView>
{
	UIPanel m_uiPanel = null;
	UIList m_listItems = null;
	protected override void OnCreate() 
	{
		m_uiPanel = UIManager.CreatePanel("ui/uigift_view.xml");
		m_uiPanel.SetCallBack("btn_close", OnClickClose);
		m_listItems = (UIList)m_uiPanel.GetObject("list_items", UIObject.UIObjectType.List);
    }
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
	}

	void OnClickClose()
	{
		Close(false);
	}
    /// <summary>
    /// 展示礼包内容
    /// </summary>
    internal void ShowGift(uint uGiftID)
    {
        // Cleared first so a second call replaces the lines rather than appending; with no
        // matching gift bag the list stays empty but is still resized below.
        m_listItems.Clear();
        GiftBagInfo info = GiftBagManage.getGiftBagInfoByDefineid(uGiftID);
        if (info != null)
        { 
            for (int i=0;i<info.m_item.Length;i++)
            {
                if (info.m_item[i] != "0" && info.m_item[i] != "")
                {
                    // Each entry is type-id-count, e.g. "2-1005-3" gives type 2, id 1005 and the
                    // text x3; fewer than three parts or a non-numeric part throws here.
                    string[] tmpItem = info.m_item[i].Split('-');
                    uint uType = Convert.ToUInt32(tmpItem[0]);
                    uint uId = Convert.ToUInt32(tmpItem[1]);
                    uint uCount = Convert.ToUInt32(tmpItem[2]);
                    Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uType, uId);
                    // Rewards the manager cannot resolve are skipped without adding a line.
                    if (pItem == null) continue;
                    UIList.Element e = m_listItems.AddLine();
                    UIIcon iconItem = (UIIcon)e.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIText txtCount = (UIText)e.m_Collection.GetObject("txt_item_count", UIObject.UIObjectType.Text);
                    UIText txtName = (UIText)e.m_Collection.GetObject("txt_item_name", UIObject.UIObjectType.Text);
                    UIText txtDesc = (UIText)e.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
                    iconItem.LoadItem(pItem);
                    txtCount.SetText("x" + uCount);
                    txtName.SetText(GameCommon.GetQualityColor(pItem.m_strName, pItem.m_uQuality));
                    txtDesc.SetText(pItem.m_strDesc);
                    

                }
            }
        }
        m_listItems.AdjustSize();
    }
}
