/// <summary>
/// Lets the player type a new name, checks it locally, then sends the trimmed name to the server
/// and closes; the close and cancel buttons both just close the panel.
/// </summary>
class UIChangeName : IGameUI<UIChangeName>
{
	internal UIPanel	m_uiPanel = null;

	private UIButton	m_close = null;
	private UIText    m_name = null;

	private UIButton	m_cancel = null;
	private UIButton	m_sure = null;

	private UIEdit             m_EditName = null;

	private UIText m_cancelText = null;
	private UIText m_sureText = null;	
	
	protected override void OnCreate()	
	{
		m_uiPanel = UIManager.CreatePanel("ui/uichangename.xml");
		
		// If the panel fails to load, this logs and returns, leaving every widget null.
		if(m_uiPanel == null)
		{
			UnityEngine.Debug.Log("ui/uichangename.xml is error");
			return;
		}

		m_close = (UIButton)m_uiPanel.GetObject("btnclose");
		m_cancel = (UIButton)m_uiPanel.GetObject("cancel");
		m_sure = (UIButton)m_uiPanel.GetObject("sure");
		m_cancelText = (UIText)m_uiPanel.GetObject("cancel_text");
		m_sureText = (UIText)m_uiPanel.GetObject("sure_text");
		
		m_EditName = (UIEdit)m_uiPanel.GetObject("message");

		// If any widget is missing, no button callbacks are set.
		if(m_close == null || m_cancel == null || m_sure == null
			|| m_cancelText == null || m_sureText == null || m_EditName == null)
		{
			UnityEngine.Debug.Log("ui/uichangename.xml is error");
			return;
		}
		
		m_sureText.SetText(StringManager.GetString("CHANGE_NAME"));
		m_cancelText.SetText(StringManager.GetString("CANCEL"));

		m_close.m_pCallBack = OnClickClose;
		m_cancel.m_pCallBack = OnClickClose;
		m_sure.m_pCallBack = OnSend;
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

	void OnSend()
	{
		// The checks run in this order: empty or whitespace-only, more than 12 characters counting
		// surrounding spaces, then rendered text width below 3. The panel closes right after
		// sending, without waiting for a reply.
		if(m_EditName.m_strInput == null || m_EditName.m_strInput.Trim() == "")
		{
			TipsManage.ShowTips(StringManager.GetString("CREATE_ERROR0"), 2, false);
		}
		else if(m_EditName.m_strInput.Length > 12)
		{
			TipsManage.ShowTips(StringManager.GetString("CREATE_ERROR1"), 2, false);
		}
		else if(m_EditName.m_Text.m_fRenderWidth < 3 && m_EditName.m_strInput.Trim().Length > 0)
		{
			TipsManage.ShowTips(StringManager.GetString("CREATE_FEIFAZIFU"), 2, false);
		}
		else
		{
			Network.Send(new CS_Modify_PlayerName() { Name = m_EditName.m_strInput.Trim() });
			OnClickClose();
		}

	}
}
