/*
 * Builds a popup panel that shows one fixed reward item (commodity 50002) with its icon, a
 * quality-colored title and a localized description. Both the close button and the OK button close
 * the popup. OnCreate loads the layout, finds the widgets and wires both buttons to the same
 * handler. It then calls showPanelInfo, which depends on those widgets already being found.
 * OnDestroy releases the panel.
 */
using UnityEngine;

internal class UIStarBaoDongAwards : IGameUI<UIStarBaoDongAwards>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarbaodongaward.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarbaodongaward.xml is error");
            return;
        }

        m_closeUi = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        m_title = m_uiPanel.GetObject("titleImage", UIObject.UIObjectType.Text) as UIText;
        m_itemContentDes = m_uiPanel.GetObject("itemContent", UIObject.UIObjectType.Text) as UIText;
        m_btn_item = m_uiPanel.GetObject("itemImage", UIObject.UIObjectType.Icon) as UIIcon;
        m_des_itemEffect = m_uiPanel.GetObject("itemDes", UIObject.UIObjectType.Text) as UIText;
        m_ok = m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button) as UIButton;
        // If any listed widget is missing, setup stops here, so no callbacks are set and no item
        // info is filled in.
        if (m_closeUi == null || m_title == null || m_itemContentDes == null || m_btn_item == null || m_des_itemEffect == null)
        {
            Debug.Log("ui/uistarbaodongaward.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_ok.m_pCallBack = OnClickClose;

        showPanelInfo();
        return;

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
        Close(false);
    }

    /// <summary>
    ///  显示界面信息
    /// </summary>
    internal void showPanelInfo()
    {
        m_itemData = ItemCommodity.GetCommodity(50002);
        // If the commodity lookup returns null, the widgets keep whatever text the layout gave
        // them.
        if (m_itemData == null)
        {
            return;
        }

        // The quality color string is put in front of the localized title. The result is shown in
        // the item-effect text, not in m_title.
        m_item_small_title = GameCommon.GetQualityColor(m_itemData.m_uQuality) + StringManager.GetString("STAR_FRIEND_BAODONG_AWARDS");
        m_item_content_des = StringManager.GetString("STAR_FRIEND_CHECK_6");
        m_itemContentDes.SetText(m_item_content_des);

        m_btn_item.LoadItem(m_itemData, true);
        m_des_itemEffect.SetText(m_item_small_title);
    }
    #region var

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIText m_itemContentDes = null;
    private UIIcon m_btn_item = null;
    private UIText m_des_itemEffect = null;
    private ItemCommodity.Config m_itemData = null;
    private string m_item_content_des = "";
    private string m_item_small_title = "";
    private UIButton m_ok = null;

    #endregion

}
