/// <summary>
/// Loads ui/uidigsquare.xml and wires its "close" button to Close(false) for this screen. If the
/// panel is null, the only effect is a log line and m_close stays null.
/// </summary>
internal class UIAngelStarHelp : IGameUI<UIAngelStarHelp>
{
	private UIPanel m_uiPanel = null;

	private UIButton m_close = null;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uidigsquare.xml");
		if (this.m_uiPanel == null)
		{
			UnityEngine.Debug.Log("ui/uidigsquare.xml is error");
		}
		else
		{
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
        IGameUI<UIAngelStarHelp>.Close(false);
    }
}
