/*
 * Shows a title's activation dialog: the cost item, its icon and a description, with a button that
 * requests activation. OnCreate builds the panel from its layout and binds widgets by name.
 * showTitle fills those widgets from a TitleInfo and hooks up the activate button, so it relies on
 * OnCreate having run first. Pressing the button calls active, which sends an activate request for
 * the title that showTitle stored.
 */
using System.Text;
///显示称号激活信息
internal class UITitleActive : IGameUI<UITitleActive>
{
    private UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIText m_title_text = null;
    TitleInfo m_titleInfo = null;

    UIIcon m_title = null;//图标
    UIText m_castItem = null;//消耗的物品
    UIIcon m_itemIcon = null;//消耗的物品图片
    UIText m_des = null;//描述
    UIButton m_active = null;//激活按钮

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uititleactive.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uititleactive.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title_text = (UIText)m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text);

        m_title = (UIIcon)m_uiPanel.GetObject("titleIcon", UIObject.UIObjectType.Icon);
        m_castItem = (UIText)m_uiPanel.GetObject("castitem", UIObject.UIObjectType.Text);
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("itemIcon", UIObject.UIObjectType.Icon);
        m_des = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);
        m_active = (UIButton)m_uiPanel.GetObject("btnuse", UIObject.UIObjectType.Button);


        // Only the close button and header text are checked; if either is missing, neither the
        // close handler nor the header text is set.
        if (m_closeUi == null || m_title_text == null)
        {
            UnityEngine.Debug.Log("ui/uititleactive.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_title_text.SetText(StringManager.GetString("TITLECHENGHAO_5"));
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
    /// 显示称号激活信息
    /// </summary>
    /// <param name="titleInfo">称号数据</param>
    internal void showTitle(TitleInfo titleInfo)
    {
        if (titleInfo == null)
            return;
        // Kept so that active() can read the title id when the button is pressed later.
        m_titleInfo = titleInfo;
        m_title.Load(titleInfo.m_Icon);
        Item.Config config = ItemCommodity.GetCommodity(titleInfo.m_commodityID);
        // Without a commodity config this returns early, so the cost text, description and
        // activate handler are not updated.
        if (config == null)
        {
            return;
        }
        m_castItem.SetText(StringManager.GetString("XIAOHAO") + ": " + GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
        m_itemIcon.LoadItem(config, true);
        string des = "";
        // A nonzero effective time uses the timed format, which adds the duration; zero means a
        // permanent title, which uses a format without one.
        if (titleInfo.m_effectiveTime != 0)
        {
            des = string.Format(StringManager.GetString("TITLECHENGHAO_6"), GameCommon.GetQualityColor(titleInfo.m_color), titleInfo.m_name, titleInfo.m_effectiveTime);
        }
        else//永久称号
        {
            des = string.Format(StringManager.GetString("TITLECHENGHAO_14"), GameCommon.GetQualityColor(titleInfo.m_color), titleInfo.m_name);
        }
        m_des.SetText(des);
        m_active.m_pCallBack = active;
    }

    void active()
    {
        // Uses the title from the most recent showTitle call.
        TitleManager.getTitleOperate(TITLEOPERATETYPE.ACTIVE, m_titleInfo.m_defiendId);
    }
}
