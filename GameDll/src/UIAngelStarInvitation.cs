/// <summary>
/// Shows the panel from ui/uiangerstar/uiInvitationPlayer.xml with one close button that calls
/// Close(false) on this screen. If CreatePanel returns null, only a log line is written and m_close
/// is never assigned.
/// </summary>
internal class UIAngelStarInvitation : IGameUI<UIAngelStarInvitation>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uiangerstar/uiInvitationPlayer.xml");
        if (this.m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uiangerstar/uiInvitationPlayer.xml is error");
        }
        else
        {
            // The widget is looked up by name alone, and the result is cast to UIButton.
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
        IGameUI<UIAngelStarInvitation>.Close(false);
    }
}
