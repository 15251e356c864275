/*
 * Dialog for writing a text message to another player and sending it as CS_SendEmail. OnCreate
 * loads the panel, points close and cancel at Close and points sure at OnSend. SendEmailInfo must
 * supply the target before sending, because OnSend reads m_data.playerid. OnSend rejects empty
 * input, whitespace-only input, and a send within 10 of the shared MailManager.m_LastSendMailTime.
 */
using System;

class UIChatPlayerEmail : IGameUI<UIChatPlayerEmail>
{
	internal UIPanel	m_uiPanel = null;
	UIButton			m_close = null;
	UIText				m_name = null;
	UIButton			m_cancel = null;
	UIButton			m_sure = null;
	UIEdit				m_edit = null;
	UIText				m_cancelText = null;
	UIText				m_sureText = null;
	SuggistOne			m_data = null;
	TIAOZHAN_TYPE		m_uiType = TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uichatplayerEmail.xml");
		if (m_uiPanel == null)
		{
			UnityEngine.Debug.Log("ui/uichatplayerEmail.xml is error");
			return;
		}

		m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_cancel = (UIButton)m_uiPanel.GetObject("cancel", UIObject.UIObjectType.Button);
		m_sure = (UIButton)m_uiPanel.GetObject("sure", UIObject.UIObjectType.Button);
		m_cancelText = (UIText)m_uiPanel.GetObject("cancel_text", UIObject.UIObjectType.Text);
		m_sureText = (UIText)m_uiPanel.GetObject("sure_text", UIObject.UIObjectType.Text);
		m_edit = (UIEdit)m_uiPanel.GetObject("message", UIObject.UIObjectType.Edit);

		// Returning here, after a lookup found nothing, leaves the button callbacks and captions
		// unassigned.
		if (m_close == null || m_cancel == null || m_sure == null || m_cancelText == null || m_sureText == null || m_edit == null)
		{
			UnityEngine.Debug.Log("ui/uichatplayerEmail.xml is error");
			return;
		}

		m_sureText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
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
		if (string.IsNullOrEmpty(m_edit.m_strInput))
		{
			TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"), 2f, false);
			return;
		}

		// Trimming turns input such as "   " into an empty string, which gets the blank-message
		// tip instead of being sent. The trimmed text is what gets sent.
		string message = m_edit.m_strInput.Trim();
		if (message.Length == 0)
		{
			TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR_KONGGE"), 2f, false);
			return;
		}

		double now = RoleInfo.getServerTimeNow();
		// Example: last send at 100.0 and now 110.0 gives a difference of 10, which is rejected;
		// at 110.5 the send goes through.
		if (now - MailManager.m_LastSendMailTime <= 10d)
		{
			TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR_TIMELIMIT"), 2f, false);
			return;
		}

		// The timestamp is shared through MailManager, so the limit also counts sends made from
		// other dialog instances.
		MailManager.m_LastSendMailTime = RoleInfo.getServerTimeNow();
		CS_SendEmail msg = new CS_SendEmail();
		msg.targetId = m_data.playerid;
		msg.msg = message;
		Network.Send(msg);
		OnClickClose();
	}

	internal void SendEmailInfo(SuggistOne data, TIAOZHAN_TYPE uiType)
	{
		// A null argument is ignored, keeping whatever target and type were set before.
		if (data == null)
			return;

		m_uiType = uiType;
		m_data = data;
	}
}
