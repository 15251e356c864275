/*
 * Shows where an item can be obtained. The overloads for commodity, equipment and fabao items
 * record an id and an owned count, then pass the item's config to the config overload. That
 * overload either fills the panel (coloured name, icon, description, list of ways) or, when the
 * item has no ways, closes the panel and falls back to the item info panel or a tip.
 */
using UnityEngine;

/////////////////////////////////////////////////
internal class ItemGetWay : IGameUI<ItemGetWay>
{
    UIPanel m_uiPanel = null;
    UIText m_TextTitle = null;
    UIText m_TextDesc = null;
    UIText m_TextCount = null;
    UIIcon m_Icon = null;
    UIList m_List = null;
    internal UIManager.UICallBackDelegate m_CloseCallBack = null;
    internal Item.Config m_config = null;

    /// <summary>
    /// The config overload replaces this with the config id whenever it fills the panel, so an
    /// equipment uuid set earlier does not survive.
    /// </summary>
    string m_item_uuid = "";

    UIText m_getWay = null;
    /// <summary>
    /// Only used in the fallback, where it is passed to the item info panel; it is zero for
    /// equipment and fabao.
    /// </summary>
    int m_count = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uigetway.xml");

        UIButton btn = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btn != null)
        {
            btn.m_pCallBack = OnClickClose;
        }

        m_TextTitle = m_uiPanel.GetObject("txttitle", UIObject.UIObjectType.Text) as UIText;
        m_TextDesc = m_uiPanel.GetObject("txtdesc", UIObject.UIObjectType.Text) as UIText;
        m_TextCount = m_uiPanel.GetObject("txtnum", UIObject.UIObjectType.Text) as UIText;

        m_Icon = m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon) as UIIcon;

        m_List = m_uiPanel.GetObject("listright", UIObject.UIObjectType.List) as UIList;

        m_getWay = m_uiPanel.GetObject("getway", UIObject.UIObjectType.Text) as UIText;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        IGameUI<ItemGetWay>.Close(false);
    }

    internal void ShowGetway(RoleItem.CommodityItem item)
    {
        m_item_uuid = item.m_Config.m_uID.ToString();
        m_count = (int)item.m_uCount;
        // m_count must be set before this call, because the fallback reads it. The count text is
        // written afterwards, even if the fallback closed the panel.
        ShowGetway(item.m_Config);
        string color = Item.GetColor(item.m_Config.m_uQuality);
        m_TextCount.SetText(StringManager.GetString("YONGYOUSHULIANG") + ": " + item.m_uCount);
    }

    internal void ShowGetway(RoleItem.EquipItem item)
    {
        m_item_uuid = item.m_uuid;
        m_count = 0;
        ShowGetway(item.m_Config);
    }

    internal void ShowGetway(RoleItem.FabaoItem item)
    {
        m_item_uuid = item.m_uuid;
        m_count = 0;
        ShowGetway(item.m_Config);
    }

    internal void ShowGetway(Item.Config config)
    {
        // A null config, or one with an empty way list, closes the panel; only a non-null config
        // leads to the item info panel.
        if (config == null || config.m_Getway == null || config.m_Getway.Length == 0)
        {
            IGameUI<ItemGetWay>.Close(false);

            if (config != null)
            {
                IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(config, m_count, 0);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("NOGETWAY"), 2f, false);
            }
        }
        else
        {
            m_item_uuid = config.m_uID.ToString();
            m_config = config;
            string color = Item.GetColor(config.m_uQuality);
            m_TextTitle.SetText("#" + color + config.m_strName);

            m_Icon.LoadItem(config, true);

            m_TextDesc.SetText(config.m_strDesc);

            // The return value below 1 (zero) shows the getway label; any positive value hides it.
            uint needWidth = ItemGetWayManage.ShowGetway(config, m_List);

            if (needWidth < 1)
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
