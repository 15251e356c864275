/*
 * Shows a purchase confirmation panel for one shop item and, when OK is pressed, sends a buy
 * request to the server. ShowItem must run after OnCreate has built the panel; it stores the
 * item's position and the shop type and fills in the icon, name, quantity and price texts.
 * OnClickOk later reads those two stored values to build CS_ShopBuyGoods and then closes the
 * panel.
 */
using UnityEngine;

class UIMakeSureBuy : IGameUI<UIMakeSureBuy>
{
    private UIPanel m_uiPanel = null;

    private uint m_nPos = 0;
    private uint m_nShopType = 0;

    /// <summary>
    /// 界面打开时调用
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uimakesurebuy.xml");

        // The close and cancel buttons both just close the panel and send nothing.
        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_ok", OnClickOk, UIObject.UIObjectType.TypeMax);
    }

    /// <summary>
    /// 界面关闭时调用
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    private void OnClickClose()
    {
        Close();
    }

    private void OnClickOk()
    {
        CS_ShopBuyGoods cs = new CS_ShopBuyGoods();
        // Both stored values are narrowed to byte for the message, so only their low eight bits
        // are sent.
        cs.shoptype = (byte)m_nShopType;
        cs.pos = (byte)m_nPos;
        Network.Send(cs);

        Close();
    }

    internal void ShowItem(ShopItem item, uint nShopType)
    {
        m_nPos = item.pos;
        m_nShopType = nShopType;

        Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)item.itemtype, item.defineid);

        UIIcon icon = (UIIcon)(m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon));
        UIText name = (UIText)(m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text));
        UIText num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        UIText cost = (UIText)m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text);

        icon.LoadItem(config);
        name.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
        // The quantity text is the fixed prefix followed directly by the item count, for example a
        // count of 5 becomes the prefix plus "x5".
        num.SetText("#c00f02ax" + item.num);
        cost.SetText("" + item.money);
    }

}
