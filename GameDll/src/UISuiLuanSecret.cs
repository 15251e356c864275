/// <summary>
/// Dialog that offers one purchasable secret item. OnCreate binds the close, buy and reset buttons.
/// A caller then passes a SjzdSecret to ShowSecret, which resolves its reward type and id into an
/// item config and fills the tip, icon, name, count and price texts. Buy sends a CS_SjzdBuySecret
/// request and closes the dialog, while close and reset only close it. Clicking the icon opens the
/// item info layer for the item shown.
/// </summary>
internal class UISuiLuanSecret : IGameUI<UISuiLuanSecret>
{
    private UIPanel m_uiPanel;

    public UISuiLuanSecret()
    {
        m_uiPanel = null;
    }

    private void OnClickBuy()
    {
        CS_SjzdBuySecret secret = new CS_SjzdBuySecret();
        Network.Send(secret);
        // The dialog closes right after the request is sent, without waiting for a server reply.
        IGameUI<UISuiLuanSecret>.Close(false);
    }

    private void OnClickClose()
    {
        IGameUI<UISuiLuanSecret>.Close(false);
    }

    private void OnClickItem(Item.Config item)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item, 0, 0);
    }

    private void OnClickReset()
    {
        IGameUI<UISuiLuanSecret>.Close(false);
    }

    protected override void OnCreate()
    {
        // Controls are looked up by name in this layout. ShowSecret relies on txt_tips, icon_item,
        // txt_name, txt_num, txt_price and txt_price_off existing in it.
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluansecret.xml");
        m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnClickClose), UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_buy", new UIManager.UICallBackDelegate(OnClickBuy), UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_reset", new UIManager.UICallBackDelegate(OnClickReset), UIObject.UIObjectType.TypeMax, null);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowSecret(SjzdSecret secret, uint nStarNum)
    {
        Item.Config config;

        // If the reward cannot be resolved, the method returns before touching any text, so the
        // panel keeps whatever it showed before.
        config = RewardManager.GetRewardItem((RewardManager.ERewardType)secret.enctype, secret.id);
        if (config == null)
        {
            return;
        }

        // nStarNum fills the first placeholder of the localized tips format.
        string tipsString = string.Format(StringManager.GetString("SUILUAN_SECRET_TIPS"), nStarNum);
        UIText tips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        tips.SetText(tipsString);

        UIIcon icon_item = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        icon_item.LoadItem(config, true);
        // Assigning replaces any earlier click handler, so the icon always opens info for the item
        // from the latest ShowSecret call.
        icon_item.m_pCallBack = delegate
        {
            OnClickItem(config);
        };
        UIText name = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        name.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
        UIText num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        num.SetText("x" + secret.num);
        UIText price = (UIText)m_uiPanel.GetObject("txt_price", UIObject.UIObjectType.Text);
        // The #cff0000 prefix styles only the regular-price line; the discounted-price line gets
        // none.
        price.SetText("#cff0000" + StringManager.GetString("SUILUAN_SECRET_PRICE") + ": " + secret.price);
        UIText priceOff = (UIText)m_uiPanel.GetObject("txt_price_off", UIObject.UIObjectType.Text);
        priceOff.SetText(StringManager.GetString("SUILUAN_SECRET_PRICE_OFF") + ": " + secret.priceoff);
    }
}
