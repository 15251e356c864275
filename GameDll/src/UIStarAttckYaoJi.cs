/*
 * Shows two consumable items, commodities 42045 and 42046, with their quality-coloured names and
 * descriptions and how many the player owns. Tapping either icon opens UIBuyItem for that item and
 * closes this panel. OnCreate looks up the widgets and wires the buttons. It then calls
 * getDataFormConfiguration, which reads both configs and owned counts before showPanelInfo fills
 * the widgets.
 */
using UnityEngine;


class UIStarAttckYaoJi : IGameUI<UIStarAttckYaoJi>
{
    private static UIBuyItem.BACKTOLASTUI zs;
    private static UIBuyItem.BACKTOLASTUI zt;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarattckyaoji.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarattckyaoji.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_des = (UIText)m_uiPanel.GetObject("titledes", UIObject.UIObjectType.Text);
        m_btn_8 = (UIIcon)m_uiPanel.GetObject("btn8", UIObject.UIObjectType.Icon);
        m_num_8 = (UIText)m_uiPanel.GetObject("num8", UIObject.UIObjectType.Text);
        m_des_8 = (UIText)m_uiPanel.GetObject("des8", UIObject.UIObjectType.Text);

        m_btn_1 = (UIIcon)m_uiPanel.GetObject("btn1", UIObject.UIObjectType.Icon);
        m_num_1 = (UIText)m_uiPanel.GetObject("num1", UIObject.UIObjectType.Text);
        m_des_1 = (UIText)m_uiPanel.GetObject("des1", UIObject.UIObjectType.Text);

        m_tips = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);

        m_name_1 = (UIText)m_uiPanel.GetObject("yaoji_1", UIObject.UIObjectType.Text);
        m_name_8 = (UIText)m_uiPanel.GetObject("yaoji_0", UIObject.UIObjectType.Text);

        // Any missing widget stops OnCreate before callbacks are wired or data is loaded, leaving
        // the panel without handlers.
        if (m_closeUi == null || m_des == null || m_btn_8 == null
           || m_num_8 == null || m_des_8 == null
           || m_btn_1 == null || m_num_1 == null || m_des_1 == null||
             m_name_1 == null || m_name_8 == null)
        {
            Debug.Log("ui/uistarattckyaoji.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_btn_8.m_pCallBack = use8AvoidWar;
        m_btn_1.m_pCallBack = use1AvoidWar;

        getDataFormConfiguration();
    }

    /// <summary>
    /// Each config is read before its owned count. If either config is missing, the method returns
    /// early, showPanelInfo is never called and the widgets keep their layout text. A player who
    /// owns none gets a count of 0.
    /// </summary>
    void getDataFormConfiguration()
    {
        m_gongJiYaoJiData = ItemCommodity.GetCommodity(42045u);
        if (m_gongJiYaoJiData == null)
        {
            return;
        }

        RoleItem.CommodityItem data = RoleItem.GetPlayerCommodity(42045u);
        if (data != null)
        {
            this.m_1_count = data.m_uCount;
        }
        else
        {
            this.m_1_count = 0;
        }

        m_fangYuYaoJiData = ItemCommodity.GetCommodity(42046u);
        if (m_fangYuYaoJiData == null)
        {
            return;
        }

        data = RoleItem.GetPlayerCommodity(42046u);

        if (data != null)
        {
            m_8_count = data.m_uCount;
        }
        else
        {
            m_8_count = 0;
        }
        showPanelInfo();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        Close();
    }

    private void use8AvoidWar()
    {
        IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_FANGYUYAOJI);
        // Replaces any earlier return callback on UIBuyItem with one that does nothing.
        UIBuyItem.m_BackToLastUI = () =>
            {
            };
            Close();
    }

    private void use1AvoidWar()
    {
        IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_JINGGONGYAOJI);

       UIBuyItem.m_BackToLastUI = () =>
            {
            };
            Close();
    }

    void showPanelInfo()
    {
        // The "_8" widgets show commodity 42046 and the "_1" widgets show 42045, each prefixed
        // with its quality colour. Both configs must be non-null by this point.
        m_des_8.SetText(GameCommon.GetQualityColor(m_fangYuYaoJiData.m_uQuality) + m_fangYuYaoJiData.m_describebag);
        m_des_1.SetText(GameCommon.GetQualityColor(m_gongJiYaoJiData.m_uQuality) + m_gongJiYaoJiData.m_describebag);
        // Counts are shown with an X prefix; for example, 3 becomes "X3".
        m_num_8.SetText("X" + m_8_count.ToString());
        m_num_1.SetText("X" + m_1_count.ToString());
        m_name_1.SetText(GameCommon.GetQualityColor(m_gongJiYaoJiData.m_uQuality) + m_gongJiYaoJiData.m_strName);
        m_name_8.SetText(GameCommon.GetQualityColor(m_fangYuYaoJiData.m_uQuality) + m_fangYuYaoJiData.m_strName);

        m_btn_1.LoadItem(m_gongJiYaoJiData);
        m_btn_8.LoadItem(m_fangYuYaoJiData);
    }

    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIText m_des = null;
    UIText m_tips = null;

    UIIcon m_btn_8 = null;
    UIText m_num_8 = null;
    UIText m_des_8 = null;
    uint m_8_count = 0;
    UIText m_name_8 = null;

    UIIcon m_btn_1 = null;
    UIText m_num_1 = null;
    UIText m_des_1 = null;
    uint m_1_count = 0;
    UIText m_name_1 = null;

    ItemCommodity.Config m_fangYuYaoJiData = null;
    ItemCommodity.Config m_gongJiYaoJiData = null;
};
