/// <summary>
/// Hosts a two-tab window that shows either the UIItemZhenFa or the UIItemZhenFaSp panel for a
/// linked pair of IDs. ShowZhenFa and ShowZhenFaSP store one ID, derive the other, pick the tab,
/// restyle the tab buttons and reopen the sub-panel. Tab clicks switch pages while keeping both
/// IDs. Any open sub-panel is closed before another opens and when the window is destroyed, and the
/// tips text pulses its alpha on every update.
/// </summary>
internal class UIItemZhenFaMain : IGameUI<UIItemZhenFaMain>
{
    private UIPanel m_uiPanel = null;
    private UIButton[] m_btnTabls = new UIButton[2];
    private UIText[] m_txtTabls = new UIText[2];
    private UIText m_txtTips = null;

    /// <summary>
    /// Holds the page until ShowZhenFa, ShowZhenFaSP or a tab click sets it; UpdateTabls and
    /// UpdatePage both read it.
    /// </summary>
    private EItemZhenFaType m_curPage = EItemZhenFaType.EZHENFA_MAX;
    private uint m_uZhenFaItemSpID = 0;     //阵法副本碎片ID
    private uint m_uZhenFaID = 0;       //阵法ID

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_main.xml");

        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        for (int i = 0; i < 2; i++)
        {
            m_btnTabls[i] = m_uiPanel.GetObject("btn_tab" + i, UIObject.UIObjectType.Button) as UIButton;
            // Button i carries (EItemZhenFaType)i, which OnClickTab reads back, so the tab order
            // must match the enum order.
            m_btnTabls[i].m_UserData = (EItemZhenFaType)i;
            m_btnTabls[i].m_pCallBack = OnClickTab;
            m_txtTabls[i] = m_uiPanel.GetObject("txt_tab" + i, UIObject.UIObjectType.Text) as UIText;
        }

        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
    }

    protected override void OnDestroy()
    {
        ClearAllPage();

        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_txtTips != null)
        {
            // PingPong over time with length 1 swings the alpha 0 to 1 to 0 every two seconds; at
            // t = 1.5 it gives 0.5.
            m_txtTips.SetFontAlpha(UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1.0f));
        }
    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickTab()
    {
        // m_pSender is the clicked tab button, whose user data was set in OnCreate.
        m_curPage = (EItemZhenFaType)UIManager.m_pSender.m_UserData;

        UpdateTabls();
        UpdatePage();
    }

    private void ClearAllPage()
    {
        UIItemZhenFa.Close();
        UIItemZhenFaSp.Close();
    }

    private void UpdateTabls()
    {
        for (int i = 0; i < 2; i++)
        {
            EItemZhenFaType iType = (EItemZhenFaType)m_btnTabls[i].m_UserData;

            if (iType == m_curPage)
            {
                m_btnTabls[i].SetState(2);
                m_txtTabls[i].SetFontScale(1.1f);
                m_txtTabls[i].SetDefaultColor(0xfffef3e2);
            }
            else
            {
                m_btnTabls[i].SetState(0);
                m_txtTabls[i].SetFontScale(1f);
                m_txtTabls[i].SetDefaultColor(0xffd2cbc2);
            }
        }
    }

    private void UpdatePage()
    {
        // Both sub-panels are closed first so that only the chosen one stays open.
        ClearAllPage();

        switch (m_curPage)
        {
            case EItemZhenFaType.EZhenFa:
                UIItemZhenFa.Instance().ShowZhenFa(m_uZhenFaID);
                break;
            case EItemZhenFaType.EZhenFa_SP:
                UIItemZhenFaSp.Instance().ShowZhenFaSP(m_uZhenFaItemSpID);
                break;
        }
    }

    internal void ShowZhenFaSP(uint uID)
    {
        m_uZhenFaItemSpID = uID;
        // Derives the ZhenFa ID from the commodity's compose target; it is 0 if the commodity or
        // its ZhenFa entry is not found.
        m_uZhenFaID = GetZhenFaBySP(m_uZhenFaItemSpID);
        m_curPage = EItemZhenFaType.EZhenFa_SP;

        UpdateTabls();
        UpdatePage();
    }

    internal void ShowZhenFa(uint uID)
    {
        m_uZhenFaID = uID;
        m_uZhenFaItemSpID = GetSpByZhenFa(m_uZhenFaID);
        m_curPage = EItemZhenFaType.EZhenFa;

        UpdateTabls();
        UpdatePage();
    }

    uint GetZhenFaBySP(uint uID)
    {
        ItemCommodity.Config item = ItemCommodity.GetCommodity(uID);

        if (item != null)
        {
            ZhenFaConfig.ZhenFaBase pZhenFaBase = ZhenFaConfig.GetZhenFaByCondition(item.m_uComposeTarget);
            if (pZhenFaBase != null)
            {
                return pZhenFaBase.m_uDefineID;
            }
        }
        return 0;
    }

    uint GetSpByZhenFa(uint uID)
    {
        // Fixed mapping for IDs 1 to 4; any other ID returns 0.
        if (uID == 1)
            return 49905;

        if (uID == 2)
            return 49906;

        if (uID == 3)
            return 49907;

        if (uID == 4)
            return 49908;

        return 0;
    }
}
