/// <summary>
/// Shows a reconnect button on the login screen, either at once or after a delay while a connection
/// is tried. ShowButton(false) hides the button, raises the static m_bConnecting flag and arms a
/// timer. OnUpdate waits two game frames, restarts the clock, then after more than 10 seconds shows
/// the button again and lowers the flag. Pressing the button hides it and reopens the login view.
/// </summary>
internal class LoginBigButton : IGameUI<LoginBigButton>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_Button;
    private UIText m_Text;
    /// <summary>
    /// Static so other code can read it without the window instance; OnDestroy clears it so it does
    /// not stay set after the window is gone.
    /// </summary>
    internal static bool m_bConnecting = false;
    /// <summary>
    /// 0 means no countdown is running.
    /// </summary>
    private float m_fStartTime = 0f;
    private uint m_uFrame = 0;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/login_reconnect.xml");
        m_Button = (UIButton)(m_uiPanel.SetCallBack("chonglian", new UIManager.UICallBackDelegate(OnButtonShowLogin)));
        m_Text = (UIText)m_uiPanel.GetObject("txt_chonglian", UIObject.UIObjectType.Text);
        UIText xx = (UIText)m_uiPanel.GetObject("versionview", UIObject.UIObjectType.Text);
        if (xx != null)
        {
            xx.SetText(StringManager.GetString("VERSION_VIEW")+ConfigManager.m_strVersionView);
        }
    }
    protected override void OnDestroy()
    {
        m_bConnecting = false;
        m_uiPanel.Destroy();
    }
    override internal void OnUpdate()
    {
        if (m_uFrame != 0)
        {
            // Once the target frame is reached, the 10-second clock starts from this frame's time
            // rather than from the ShowButton call.
            if (m_uFrame <= GameRoot.m_uGameFrame)
            {
                m_fStartTime = GameRoot.m_fTimeSinceGameStart;
                m_uFrame = 0;
            }
        }
        else if (m_fStartTime != 0f)
        {
            if(GameRoot.m_fTimeSinceGameStart - m_fStartTime > 10f)
            {
                m_fStartTime = 0f;
                m_Button.SetVisible(true);
                m_Text.SetVisible(true);
                m_bConnecting = false;
            }
        }
    }
    private void OnButtonShowLogin()
    {
        m_Button.SetVisible(false);
        m_Text.SetVisible(false);
        m_bConnecting = false;
        LoginManager.ShowLogin(true);
    }
    internal void ShowButton(bool bShowButtonDirectly = false)
    {
        // Showing directly also cancels any pending countdown by zeroing both timer fields.
        if (bShowButtonDirectly == true)
        {
            m_uFrame = 0;
            m_fStartTime = 0f;
            m_bConnecting = false;
            m_Button.SetVisible(true);
            m_Text.SetVisible(true);
        }
        else
        {
            m_uFrame = GameRoot.m_uGameFrame + 2;
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
            m_Button.SetVisible(false);
            m_Text.SetVisible(false);
            m_bConnecting = true;
        }
    }
}
