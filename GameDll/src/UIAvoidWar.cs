/*
 * Shows the avoid-war panel for two items. It builds the panel from ui/uiavoidwar.xml and wires
 * the close button and both item icons. It then reads the configs and owned counts of commodities
 * 40015 and 40016 and writes their names, quality-coloured text and counts into the panel.
 * Clicking either icon opens UIBuyItem for the matching purchase type and closes this panel.
 */
using UnityEngine;

/// <summary>
/// 免战
/// </summary>
class UIAvoidWar : IGameUI<UIAvoidWar>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;

	private UIImage		m_title = null;
    private UIText		m_des = null;
    private UIText      m_tips = null;

    private UIIcon      m_btn_8 = null;
    private UIText      m_num_8 = null;
    private UIText      m_des_8 = null;
    /// <summary>
    /// Owned count of commodity 40016, shown as "X&lt;count&gt;" beside the big item; it stays 0
    /// when no player entry is found.
    /// </summary>
    private uint        m_8_count = 0;
    private UIText      m_name_8 = null;

    private UIIcon      m_btn_1 = null;
    private UIText      m_num_1 = null;
    private UIText      m_des_1 = null;
    private uint        m_1_count = 0;
    private UIText      m_name_1 = null;

    /// <summary>
    /// Configs for commodities 40016 (big) and 40015 (small); showPanelInfo reads both, so it is
    /// reached only after both have been found.
    /// </summary>
    private ItemCommodity.Config bigAvoidWarData = null;
    private ItemCommodity.Config smallAvoidWarData = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiavoidwar.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiavoidwar.xml is error");
            return;
        }
		
		m_closeUi = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        m_title = m_uiPanel.GetObject("title", UIObject.UIObjectType.Image) as UIImage;
        m_des = m_uiPanel.GetObject("titledes", UIObject.UIObjectType.Text) as UIText;

        m_btn_8 = m_uiPanel.GetObject("btn8", UIObject.UIObjectType.Icon) as UIIcon;
        m_num_8 = m_uiPanel.GetObject("num8", UIObject.UIObjectType.Text) as UIText;
        m_des_8 = m_uiPanel.GetObject("des8", UIObject.UIObjectType.Text) as UIText;

        m_btn_1 = m_uiPanel.GetObject("btn1", UIObject.UIObjectType.Icon) as UIIcon;
        m_num_1 = m_uiPanel.GetObject("num1", UIObject.UIObjectType.Text) as UIText;
        m_des_1 = m_uiPanel.GetObject("des1", UIObject.UIObjectType.Text) as UIText;
        m_tips = m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text) as UIText;

        m_name_1 = m_uiPanel.GetObject("mianzhan_1", UIObject.UIObjectType.Text) as UIText;
        m_name_8 = m_uiPanel.GetObject("mianzhan_0", UIObject.UIObjectType.Text) as UIText;

		// If any listed widget is missing, the method returns before any callback is set or data
		// is loaded, so the buttons do nothing.
		if (m_closeUi == null || m_title == null || m_des == null || m_btn_8 == null || m_num_8 == null
            || m_des_8 == null || m_btn_1 == null || m_num_1 == null || m_des_1 == null
            || m_name_1 == null || m_name_8 == null)
		{
			Debug.Log("ui/uiavoidwar.xml is error");
			return;
		}

		m_closeUi.m_pCallBack = OnClickClose;
        m_btn_8.m_pCallBack = use8AvoidWar;
        m_btn_1.m_pCallBack = use1AvoidWar;

        getDataFormConfiguration();
    }
    /// <summary>
    /// Loads the small item first, then the big one. A missing config for either returns early
    /// without calling showPanelInfo, so no text is written into the panel.
    /// </summary>
    private void getDataFormConfiguration()
    {
        smallAvoidWarData = ItemCommodity.GetCommodity(40015u);

        if(null == smallAvoidWarData){
            return;
        }

        // A null player entry is shown as a count of 0.
        var tempData = RoleItem.GetPlayerCommodity(40015u);
        if (tempData != null)
        {
            m_1_count = tempData.m_uCount;
        }
        else
            m_1_count = 0;

        bigAvoidWarData = ItemCommodity.GetCommodity(40016u);
        if (null == bigAvoidWarData)
        {
            return;
        }

        tempData = RoleItem.GetPlayerCommodity(40016u);
        if (tempData != null)
        {
            m_8_count = tempData.m_uCount;
        }
        else
            m_8_count = 0;

        showPanelInfo();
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
		Close();
    }
    void use8AvoidWar()
    {
       // Opens the buy panel for the big type and replaces UIBuyItem.m_BackToLastUI with a
       // delegate that does nothing, then closes this panel.
       IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_AVOIDWAR_BIG);
       UIBuyItem.m_BackToLastUI = delegate()
       {
          
       };
        Close();
    }
    void use1AvoidWar()
    {
        IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_AVOIDWAR_SMALL);
        UIBuyItem.m_BackToLastUI = delegate()
        {
           
        };
        Close();
    }
    private void showPanelInfo()
    {
        m_des.SetText(StringManager.GetString("AVOIDWAR_DES"));
        m_tips.SetText(StringManager.GetString("AVOIDWAR_TIPS"));
        // Each description and name is prefixed with the colour string GameCommon returns for the
        // item's quality, so both lines take that item's quality colour.
        m_des_8.SetText(GameCommon.GetQualityColor(bigAvoidWarData.m_uQuality) + StringManager.GetString("AVOIDWAR_8DES"));
        m_des_1.SetText(GameCommon.GetQualityColor(smallAvoidWarData.m_uQuality) + StringManager.GetString("AVOIDWAR_1DES"));
        // Counts show as "X" plus the number; for example, 3 owned gives "X3".
        m_num_8.SetText("X"+m_8_count.ToString());
        m_num_1.SetText("X"+m_1_count.ToString());
        m_name_1.SetText(GameCommon.GetQualityColor(smallAvoidWarData.m_uQuality) + smallAvoidWarData.m_strName);
        m_name_8.SetText(GameCommon.GetQualityColor(bigAvoidWarData.m_uQuality) + bigAvoidWarData.m_strName);
        m_btn_1.LoadItem(smallAvoidWarData);
        m_btn_8.LoadItem(bigAvoidWarData);
    }
}
