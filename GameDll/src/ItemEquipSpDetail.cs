/*
 * Shows where an item can be obtained. OnCreate builds the panel once and caches its controls;
 * ShowGetway then fills them from an item's config, asking ItemGetWayManage to list the sources
 * into m_List and showing how many of that item the player owns. The close buttons and the item
 * icon all run OnClickClose, which also calls OnClickClose on the ItemEquipDetailMain panel.
 */
using System.Collections.Generic;


class ItemEquipSpDetail : IGameUI<ItemEquipSpDetail>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiequipspdetail.xml");
        UIButton btnClose = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }

        // A second close control, wired by name through the panel instead of through a cast
        // button.
        m_uiPanel.SetCallBack("btnclose1", OnClickClose);
        m_TextTitle = (UIText)m_uiPanel.GetObject("txttitle", UIObject.UIObjectType.Text);
        m_TextDesc = (UIText)m_uiPanel.GetObject("txtdesc", UIObject.UIObjectType.Text);
        m_TextCount = (UIText)m_uiPanel.GetObject("txtnum", UIObject.UIObjectType.Text);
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
    void nothingDoIt()
    {
    }
    void OnClickClose()
    {
        // ItemEquipDetailMain's close handler runs before this panel closes itself.
        IGameUI<ItemEquipDetailMain>.Instance(false).OnClickClose();
        IGameUI<ItemEquipSpDetail>.Close(false);
    }
    internal void ShowGetway(RoleItem.CommodityItem item)
    {
        // The commodity is kept before the config overload runs, because that overload may close
        // the panel right away.
        m_Item = item;
        ShowGetway(item.m_Config);
    }
    internal void ShowGetway(Item.Config config)
    {
        // With no config or an empty m_Getway array there is nothing to list, so the panel closes
        // and the NOGETWAY tip is shown instead; m_config and the controls are left as they were.
        if (config == null || config.m_Getway == null || config.m_Getway.Length == 0)
        {
            IGameUI<ItemEquipSpDetail>.Close(false);
            TipsManage.ShowTips(StringManager.GetString("NOGETWAY"));
            return;
        }
        m_config = config;
        string strColor = Item.GetColor(config.m_uQuality);
        m_TextTitle.SetText("#" + strColor + config.m_strName);
        m_Icon.LoadItem(config, true);
        m_TextDesc.SetText(config.m_strDesc);
        // Clicking the icon closes both panels, the same as the close buttons.
        m_Icon.m_pCallBack = OnClickClose;
        // n is the count ItemGetWayManage reports for what it put into m_List; the getway text is
        // shown only when n is 0.
        uint n = ItemGetWayManage.ShowGetway(config, m_List);
        if (n < 1)
        {
            m_getWay.SetVisible(true);
        }
        else
        {
            m_getWay.SetVisible(false);
        }
        
        // The owned count comes from the player's commodity stock for this config id and is shown
        // in white.
        uint num = RoleItem.GetPlayerCommodityCount(m_config.m_uID);
        string strColorWhite = Item.GetColor(Item.ColorType.White);
        m_TextCount.SetText("#" + strColorWhite + StringManager.GetString("YONGYOUSHULIANG") + ": " + num);
    }
    private UIPanel m_uiPanel = null;
    private UIText m_TextTitle = null;
    private UIText m_TextDesc = null;
    private UIText m_TextCount = null;

    private UIIcon m_Icon = null;
    private UIList m_List = null;
    private RoleItem.CommodityItem m_Item = null;
    private Item.Config m_config = null;
    private UIImage[] m_backImage = new UIImage[9];


    private UIText m_getWay = null;


    float m_leftTime = 1.2f;

    bool m_isShowAnyWhere = true;
}
