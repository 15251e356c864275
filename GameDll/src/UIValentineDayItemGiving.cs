/*
 * Shows a popup of three rose items anchored at a partner button, which grows out and shrinks back
 * with a scale animation. ShowBtnPanel or HideBtnPanel set the anchor at the button centre and
 * pick a direction; OnUpdate drives ScaleUi every frame, moving m_leftTime toward 0 (opening) or
 * m_totalTime (closing) and redrawing via FreshPanelPos. Rose counts and enabled states refresh on
 * creation and on each RefreshCommodity event.
 */
using UnityEngine;


class UIValentineDayItemGiving : IGameUI<UIValentineDayItemGiving>
{
    internal UIPanel m_uiPanel = null;
    private float m_leftTime = 0f;
    /// <summary>
    /// Length of the open or close animation in seconds.
    /// </summary>
    private float m_totalTime = 0.3f;
    /// <summary>
    /// SCALE_1 opens, SCALE_2 shrinks then closes, SCALE_0 holds still; with m_leftTime at 0 the
    /// initial SCALE_1 does nothing until ShowBtnPanel runs.
    /// </summary>
    private ITEMGIVINGTYPE_SCALE m_ScaleUp = ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_1;

    private UIButton m_partnerBtn = null;
    private Vector2  m_vec = Vector2.zero;


    string m_playerId = "";

    UIIcon[] m_roseIcon = new UIIcon[3];
    UIText[] m_roseNum = new UIText[3];
    UIText[] m_roseCharm = new UIText[3];

    protected override void OnCreate()
	{
        RegEvent(EventManager.EventType.RefreshCommodity, OnRefreshCommodity);
		m_uiPanel = UIManager.CreatePanel("ui/uivalentinedayitemgiving.xml");
		
		if (null == m_uiPanel) 
		{
			Debug.Log("ui/uivalentinedayitemgiving.xml is error");
			return;
		}

        string uiname = "";

        // Relies on ValentineDayManage.m_Rose having at least three entries and on roseicon0..2
        // and rosenum0..2 existing in the xml.
        for (int i = 0; i < 3; i++)
        {
            uiname = "roseicon" + i.ToString();
            m_roseIcon[i] = (UIIcon)m_uiPanel.GetObject(uiname, UIObject.UIObjectType.Icon);

            Item.Config itemConfig = ItemCommodity.GetCommodity(ValentineDayManage.m_Rose[i]);
            if (null != itemConfig)
            {
                m_roseIcon[i].Load(itemConfig.m_strIcon);
            }

            uiname = "rosenum" + i.ToString();
            m_roseNum[i] = (UIText)m_uiPanel.GetObject(uiname, UIObject.UIObjectType.Text);

            // Copied into a per-iteration local so each click closure keeps its own rose ID.
            uint roseId = ValentineDayManage.m_Rose[i];

            m_roseIcon[i].m_pCallBack = () =>
                {
                    OnRoseClick(roseId);
                };
            
        }

        OnRefreshCommodity();

        m_uiPanel.m_SpaceCallBack = OnClickClose;
        // Starts at zero scale so the panel stays invisible until an open animation grows it.
        m_uiPanel.m_vScale = new Vector3(0, 0, 0);

	}


    
	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        ScaleUi();
    }

    private void ScaleUi()
    {
        switch (m_ScaleUp)
        { 
            case ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_0:
                break;
            case ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_1:
                // Once m_leftTime reaches 0, one last redraw at full scale runs, after which this
                // case does nothing.
                if (m_leftTime > 0)
                {
                    m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
                    if (m_leftTime <= 0)
                    {
                        m_leftTime = 0;
                    }
                    FreshPanelPos();
                }
                break;
            case ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_2:
                if (m_leftTime < m_totalTime)
                {
                    m_leftTime += GameRoot.m_fTimeSinceLastFrame;
                    if (m_leftTime >= m_totalTime)
                    {
                        m_leftTime = m_totalTime;
                        // Closes at the end without a final redraw.
                        Close();
                        break;
                    }
                    FreshPanelPos();
                }
                break;
        }
    }

	private void OnClickClose()
	{
        // Acts as a toggle: a click while opening or open starts closing, and a click while
        // closing reverses to opening from the current point.
        if ( ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_0 == m_ScaleUp || ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_1 == m_ScaleUp)
        {
            m_ScaleUp = ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_2;
        }
        else
        {
            m_ScaleUp = ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_1;
        }
	}

    internal void ShowBtnPanel(UIButton btn, string playerId, ITEMGIVINGTYPE type = ITEMGIVINGTYPE.ITEMGIVINGTYPE_0)
    {
        // Setting m_leftTime to the full duration restarts the open animation from scale 0.
        m_leftTime = m_totalTime;

        m_partnerBtn = btn;
        m_playerId = playerId;

        m_partnerBtn.GetWorldPosition(out m_vec.x, out m_vec.y);
        m_vec.x += m_partnerBtn.m_fWidth / 2;
        m_vec.y += m_partnerBtn.m_fHeight / 2;


        m_uiPanel.SetPosition(m_vec.x, m_vec.y);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        
        m_ScaleUp = ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_1;
    }

    internal void HideBtnPanel(UIButton btn, string playerId, ITEMGIVINGTYPE type = ITEMGIVINGTYPE.ITEMGIVINGTYPE_0)
    {
        // m_leftTime is not reset, so shrinking continues from the current scale.
        m_ScaleUp = ITEMGIVINGTYPE_SCALE.ITEMGIVINGTYPE_SCALE_2;
        m_partnerBtn = btn;
        m_playerId = playerId;

        m_partnerBtn.GetWorldPosition(out m_vec.x, out m_vec.y);
        m_vec.x += m_partnerBtn.m_fWidth / 2;
        m_vec.y += m_partnerBtn.m_fHeight / 2;
    }

    private void FreshPanelPos()
    {
        // Example: with m_totalTime 0.3 and m_leftTime 0.15, scale is 0.5 and the panel is offset
        // by half its width and height from the button centre.
        float scale = (m_totalTime - m_leftTime) / m_totalTime;
        m_uiPanel.m_vScale = new Vector3(scale, scale, scale);
        m_uiPanel.SetPosition(m_vec.x - (m_uiPanel.m_fWidth * scale), m_vec.y - (m_uiPanel.m_fHeight * scale));
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void OnRoseClick(uint roseId)
    {
        uint iCount = RoleItem.GetPlayerCommodityCount(roseId);
        // With none of this rose held, the REDENVELOPE_2 tip is shown; the click message that
        // follows is shown either way.
        if (iCount < 1)
        {
            TipsManage.ShowTips("REDENVELOPE_2");
        }

        TipsManage.ShowTips(roseId.ToString() + ":click and playerid:"+m_playerId);
    }

    internal void OnRefreshCommodity()
    {
        uint iCount = 0;

        for (int i = 0; i < 3; i++)
        {
            iCount =  RoleItem.GetPlayerCommodityCount(ValentineDayManage.m_Rose[i]);
            m_roseNum[i].SetText("x" + iCount.ToString());

            // Icons for roses the player has none of are disabled.
            if (iCount < 1)
            {
                m_roseIcon[i].SetEnable(false);
            }
            else
            {
                m_roseIcon[i].SetEnable(true);
            }
        }
    }
}
