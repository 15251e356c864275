/*
 * Builds a confirmation panel whose buttons drive GuajiManager. OK sets its flags, clears the
 * already-fought ids and calls GotoStage, while close and cancel stop it and close the panel. A
 * toggle copies its checked state into GuajiManager.m_isAutoUseTili. The panel also shows the
 * count, quality-coloured name and icon of commodity 40003, and clicking that icon opens the
 * UIBuyItem panel.
 */
using UnityEngine;


class GuajiAffirm : IGameUI<GuajiAffirm>
{
    UIPanel						m_uiPanel = null;
    UIButton					m_useTili = null;
    UIButton					m_quxiaoBtn = null;
    UIButton					m_okBtn = null;
	/// <summary>
	/// Starts false on every creation and is not read from GuajiManager.m_isAutoUseTili, so the
	/// first click on the toggle always turns the flag on.
	/// </summary>
	bool						m_isUseTili = false;
    UIIcon						m_tiliIcon;
    UIText						m_tiliNum;
    UIText                      m_tiliName;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_guajiaffirm.xml");
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        m_uiPanel.SetCallBack("unokbtn", OnClickClose);
        m_uiPanel.SetCallBack("usetilibtn", OnClickUseTili);
        m_uiPanel.SetCallBack("okbtn", OnClickOk);

        m_useTili = (UIButton)m_uiPanel.GetObject("usetilibtn", UIObject.UIObjectType.Button);
        m_okBtn = (UIButton)m_uiPanel.GetObject("okbtn", UIObject.UIObjectType.Button);
        m_quxiaoBtn = (UIButton)m_uiPanel.GetObject("unokbtn", UIObject.UIObjectType.Button);

        m_tiliIcon = (UIIcon)m_uiPanel.GetObject("tilijiicon", UIObject.UIObjectType.Icon);
        m_tiliNum = (UIText)m_uiPanel.GetObject("tilinum", UIObject.UIObjectType.Text);
        m_tiliName = (UIText)m_uiPanel.GetObject("tiliname", UIObject.UIObjectType.Text);

        // Prefers the player's own stack so the real count is shown. If the player holds none, it
        // falls back to the item config with "X0". If neither exists, the name, count and icon
        // keep whatever the panel layout gave them.
        RoleItem.CommodityItem tili = RoleItem.GetPlayerCommodity(40003);
        if (tili != null)
        {
            m_tiliNum.SetText("X" + tili.m_uCount);
            m_tiliName.SetText(GameCommon.GetQualityColor(tili.m_Config.m_uQuality) + tili.m_Config.m_strName);
            m_tiliIcon.LoadItem(tili.m_Config);
        }
        else
        {
            ItemCommodity.Config itemconfig = ItemCommodity.GetCommodity(40003);
            if (itemconfig != null)
            {
                m_tiliNum.SetText("X" + 0);
                m_tiliName.SetText(GameCommon.GetQualityColor(itemconfig.m_uQuality) + itemconfig.m_strName);
                m_tiliIcon.LoadItem(itemconfig);
            }
        }




        // Assigned after both branches, so the icon opens the purchase panel even when the player
        // holds none of the item.
        m_tiliIcon.m_pCallBack = OnClickBuyTili;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
       
    }

	void OnClickUseTili()
	{
		// Flips the local flag, swaps the button image between the tick and empty-box sprites,
		// then pushes the new value to GuajiManager.
		m_isUseTili = !m_isUseTili;
		if (m_isUseTili) 
		{
			m_useTili.Load("set_gou", "set_gou", "set_gou");
		}
		else
		{
            m_useTili.Load("set_kuang", "set_kuang", "set_kuang");
		}
        GuajiManager.m_isAutoUseTili = m_isUseTili;
	}

	void OnClickOk()
	{
        // Both flags are set before GotoStage is called.
        GuajiManager.m_isFromGuaJiUI = true;
        GuajiManager.m_isGuajiIng = true;
        GuajiManager.ClearAlreadyFightIds();
        GuajiManager.GotoStage();
	}

	void OnClickClose()
	{
		// Close and cancel share this handler, so either one stops the manager before the panel
		// closes.
		GuajiManager.StopGuaji();
        IGameUI<GuajiAffirm>.Close(true);
	}

    void OnClickBuyTili()
    {
        // Returns without opening the buy panel when the shop has no entry for 40003.
        StoreItem item = ShopManager.GetGoodsInfo(40003);
        if (item == null)
            return;
        uint times = (uint)item.buytimes;

        IGameUI<UIBuyItem>.Instance().showPanelInfo( EItemBuyType.EItemBuyType_TILI);

    }
}
