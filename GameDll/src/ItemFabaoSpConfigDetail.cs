/*
 * Shows an item's title, icon, description and a list of ways to obtain it, or closes with a tip
 * when the item has none. OnCreate caches the panel widgets that ShowGetway later fills, so
 * ShowGetway needs an already created panel.
 */
using UnityEngine;
using System.Collections.Generic;

class ItemFabaoSpConfigDetail : IGameUI<ItemFabaoSpConfigDetail>
{
    UIPanel m_uiPanel = null;

    UIText m_TextTitle = null;
    UIText m_TextDesc = null;
    UIIcon m_Icon = null;
	UIList m_List = null;
	ItemCommodity.Config m_ItemConfig = null;
    Item.Config m_config = null;
    UIText m_getWay = null;

    float m_leftTime = 1.2f;
    bool m_isShowAnyWhere = true;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uifabaospconfigdetail.xml");
		
        UIButton close = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (close != null)
        {
            close.m_pCallBack = OnClickClose;
        }
		

		m_TextTitle = (UIText)m_uiPanel.GetObject("txttitle", UIObject.UIObjectType.Text);
		m_TextDesc = (UIText)m_uiPanel.GetObject("txtdesc", UIObject.UIObjectType.Text);
		m_Icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
		m_List = (UIList)m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);
		m_getWay = (UIText)m_uiPanel.GetObject("getway", UIObject.UIObjectType.Text);

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    
	internal override void OnUpdate()
	{
            
    }
    void continueUi()
    {

    }

    void OnClickClose()
    {        
        // Closing also tells the ItemFabaoConfigDetailMain window to run its own close handler
        // before this panel closes.
        IGameUI<ItemFabaoConfigDetailMain>.Instance(false).OnClickClose();
        IGameUI<ItemFabaoSpConfigDetail>.Close(false);
    }
    /// <summary>
    /// Remembers the commodity config, then reuses the Item.Config overload through an explicit
    /// cast.
    /// </summary>
    internal void ShowGetway(ItemCommodity.Config item)
    {
        m_ItemConfig = item;
        ShowGetway((Item.Config)m_ItemConfig);
    }
    internal void ShowGetway(Item.Config config)
    {
        // A null config, a null getway array and an empty one all take this branch: the panel
        // closes and the NOGETWAY string shows as a tip for 2 seconds.
        if (config == null || config.m_Getway == null || config.m_Getway.Length == 0)
        {
            IGameUI<ItemFabaoSpConfigDetail>.Close(false);
            TipsManage.ShowTips(StringManager.GetString("NOGETWAY"), 2.0f, false);
        }
        else
        {
            m_config = config;
            string color = Item.GetColor(config.m_uQuality);
            m_TextTitle.SetText("#" + color + config.m_strName);
            m_Icon.LoadItem(config);
            m_TextDesc.SetText(config.m_strDesc);

            uint re = ItemGetWayManage.ShowGetway(config, m_List);
            // re is unsigned, so this is true only when ItemGetWayManage.ShowGetway returns 0. In
            // that case the getway text is made visible, and it is hidden for any other value.
            if (re < 1)
            {
                m_getWay.SetVisible(true);
            }
            else
            {
                m_getWay.SetVisible(false);
            }
        }

    }
}
