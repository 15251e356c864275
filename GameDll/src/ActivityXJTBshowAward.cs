/// <summary>
/// Builds a popup panel from its layout file, hooks the panel's close button so a click closes this
/// window, and destroys the panel again when the window is torn down.
/// </summary>
class ActivityXJTBshowAward : IGameUI<ActivityXJTBshowAward>
{
    private UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityXJTXAward.xml");
        UIButton closeButton = (UIButton)m_uiPanel.GetObject("close", UIObject.UIObjectType.Button);
        closeButton.m_pCallBack = OnClickClose;

        refreshPage();
    }

    private void refreshPage()
    {
    }

    private void OnClickClose()
    {
        IGameUI<ActivityXJTBshowAward>.Close();
    }

    internal override void OnUpdate()
    {
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
