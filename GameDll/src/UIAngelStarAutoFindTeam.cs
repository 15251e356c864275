/// <summary>
/// Shows the panel from ui/uiangerstar/uiautoFindTeam.xml with a single close button whose callback
/// calls Close(false) on this screen. If CreatePanel returns null, only a log line is written and
/// no callback is attached.
/// </summary>
internal class UIAngelStarAutoFindTeam : IGameUI<UIAngelStarAutoFindTeam>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uiangerstar/uiautoFindTeam.xml");
        if (this.m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uiangerstar/uiautoFindTeam.xml is error");
        }
        else
        {
            // The one-argument GetObject overload is used here, with no widget type given.
            this.m_close = (UIButton)this.m_uiPanel.GetObject("close");
            this.m_close.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
        }
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }
    
    private void OnClickClose()
    {
        IGameUI<UIAngelStarAutoFindTeam>.Close(false);
    }
}
