/*
 * Shows a panel where the player picks one zhenfa commodity item and recycles it for a diamond
 * cost. The add button or the icon first checks that the inventory holds at least one such item,
 * then opens the item selector. The selector's callback passes the chosen ID on to fill in the
 * panel's details. The OK button sends the stored ID and count to the server only if the player
 * has enough diamonds. SetVisible switches between an empty state, where only the add button
 * shows, and the filled details.
 */
using System.Collections.Generic;
using UnityEngine;

class UIRecycleZhenFa : IGameUI<UIRecycleZhenFa>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Diamonds charged per recycled unit, so the total cost is the count times 50; for example, a
    /// count of 3 costs 150.
    /// </summary>
    const uint ONE_COST_DIAMOND = 50;
    /// <summary>
    /// An ID of 0 means no item is chosen; cancel resets it to 0.
    /// </summary>
    uint m_uRecycleZhenFaID = 0;
    uint m_uRecycleNum = 0;
   
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirecycle_zhenfa.xml");
        m_uiPanel.m_bEventInRect = false;

        // The icon uses the same handler as the add button, so clicking a shown item opens the
        // selector again to pick a different one.
        m_uiPanel.SetCallBack("icon_item", OnClickAdd);
        m_uiPanel.SetCallBack("btn_cancel", OnClickCancel);
        m_uiPanel.SetCallBack("btn_add", OnClickAdd);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);

        // Starts in the empty state, with only the add button visible.
        SetVisible(false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        
    }

    void OnClickOK()
    {
        // The check uses the stored count. For example, a count of 2 needs 100 diamonds; with
        // fewer, the charge box opens and nothing is sent.
        if (RoleInfo.m_uDiamond < (m_uRecycleNum * ONE_COST_DIAMOND))
        {
            PayManager.ShowChargeBox();
            return;
        }

        List<string> listGuid = new List<string>();
        // Each entry has the form "ID-count"; for example, ID 1001 with count 1 gives "1001-1".
        listGuid.Add(m_uRecycleZhenFaID + "-" + m_uRecycleNum);
        Network.Send(new CS_Recycle { recycletype = 7, guidlist = listGuid}); 
    }
    
    void OnClickAdd()
    {
		bool bHaveItem = false;
		for (int i = 0; i < RoleItem.m_ListCommodityItem.Count; i++)
		{
			// The scan stops at the first commodity whose configured position is "zhenfa".
			if (RoleItem.m_ListCommodityItem[i].m_Config.m_ComPos == "zhenfa")
			{
				bHaveItem = true;
				break;
			}
		}
		
		if (!bHaveItem)
		{
			TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_ZHENFA"), 2);
			return;
		}
		
        IGameUI<UIItemSelect>.Instance(true).ShowItemList(Item.ItemType.Commodity, "zhenfa", 1);
        // The callback is attached after the list is shown, so the selection flows back into
        // SelectCallBack.
        IGameUI<UIItemSelect>.Instance(false).m_CallBackSelect = new UIItemSelect.UICallBackSelect(SelectCallBack);
    }

    void SelectCallBack(List<uint> listSelect)
    {
        // Only the first selected ID is used; an empty selection leaves the panel unchanged.
        if (listSelect.Count > 0)
        {
            UpdateRecycleZhenFa(listSelect[0]);
        }
    }

    void OnClickCancel()
    {
        SetVisible(false);
        m_uRecycleZhenFaID = 0;
    }
    internal void UpdateRecycleZhenFa(uint uID = 0, uint uNum = 1)
    {
        // An ID of 0 returns the panel to the empty state without changing the stored ID or count.
        if (uID == 0)
        {
            SetVisible(false);
            return;
        }
		// Visibility is switched before the config lookup, so an unknown ID shows the details area
		// without refreshing its texts.
		SetVisible(true);
        Item.Config config = Item.GetItem(uID);
        if (config != null)
        {
            //设置ID
            m_uRecycleZhenFaID = uID;
            m_uRecycleNum = uNum;

            //显示界面
            SetVisible(true);

            //设置道具名称
            UIText uiText_item = (UIText)m_uiPanel.GetObject("txt_item", UIObject.UIObjectType.Text);
            uiText_item.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));

            //回收数量
            UIText uiText_count = (UIText)m_uiPanel.GetObject("txt_title0", UIObject.UIObjectType.Text);
            uiText_count.SetText(StringManager.GetString("COUNT") + ":");
            UIText uiText_count_info = (UIText)m_uiPanel.GetObject("txt_info0", UIObject.UIObjectType.Text);
            uiText_count_info.SetText(uNum.ToString());

            //消耗钻石
            UIText uiText_diamond_info = (UIText)m_uiPanel.GetObject("txt_cost_diamond", UIObject.UIObjectType.Text);
            uiText_diamond_info.SetText((uNum * ONE_COST_DIAMOND).ToString());
            // The cost turns red when it exceeds the player's diamonds and green otherwise.
            uiText_diamond_info.SetDefaultColor((uNum * ONE_COST_DIAMOND > RoleInfo.m_uDiamond) ? 0xFFFF0000u : 0xFF84FF29u);

            //回收
            UIText uiText_ok = (UIText)m_uiPanel.GetObject("txt_ok", UIObject.UIObjectType.Text);
            uiText_ok.SetText(StringManager.GetString("FENJIE"));

            //设置道具图标
            UIIcon icon_item = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
            icon_item.Load("icon_" + config.m_strIcon);
        }
    }
    void SetVisible(bool bShow)
    {
        m_uiPanel.SetObjectVisible("icon_item", bShow);
        m_uiPanel.SetObjectVisible("btn_cancel", bShow);
        m_uiPanel.SetObjectVisible("txtcancel", bShow);
        m_uiPanel.SetObjectVisible("txt_item", bShow);
        // The add button is inverted, so it is visible exactly when the details are hidden.
        m_uiPanel.SetObjectVisible("btn_add", !bShow);
        m_uiPanel.SetObjectVisible("btn_ok", bShow);
        m_uiPanel.SetObjectVisible("txt_ok", bShow);
        m_uiPanel.SetObjectVisible("image_diamond", bShow);
        m_uiPanel.SetObjectVisible("txt_cost_diamond", bShow);
        m_uiPanel.SetObjectVisible("hs_xinxibg", bShow);
        m_uiPanel.SetObjectVisible("hs_xinxibgzs", bShow);
        m_uiPanel.SetObjectVisible("txt_title0", bShow);
        // The second title and info rows stay hidden in both states.
        m_uiPanel.SetObjectVisible("txt_title1", false);
        m_uiPanel.SetObjectVisible("txt_info0", bShow);
        m_uiPanel.SetObjectVisible("txt_info1", false);
    }
}
