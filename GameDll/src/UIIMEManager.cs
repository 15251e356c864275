using UnityEngine;

/// <summary>
/// Text entry for a tapped edit box: opens the device keyboard with the box's text and, every
/// frame until the keyboard closes, puts the keyboard's text (cut to the box's max length) into
/// the box.
/// </summary>
static class UIIMEManager
{
	static UIEdit m_Edit = null;
	static TouchScreenKeyboard m_Keyboard = null;

	internal static void SetEditbox(UIEdit pEdit, string strText)
	{
		if (m_Edit == null)
		{
			EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
		}
		m_Edit = pEdit;
		bool bPassword = pEdit.m_inputType == UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_PASSWORD;
		TouchScreenKeyboardType eType = pEdit.m_inputType == UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_NOMAL ? TouchScreenKeyboardType.Default : TouchScreenKeyboardType.ASCIICapable;
		m_Keyboard = TouchScreenKeyboard.Open(strText, eType, false, false, bPassword);
	}

	static void OnUpdate()
	{
		if (m_Keyboard != null && m_Edit != null)
		{
			string strText = m_Keyboard.text;
			if (strText != null && m_Edit.m_uLength > 0 && strText.Length > m_Edit.m_uLength)
			{
				strText = strText.Substring(0, (int)m_Edit.m_uLength);
			}
			m_Edit.SetText(strText);
			if (!m_Keyboard.done && m_Keyboard.active)
			{
				return;
			}
		}
		m_Edit = null;
		m_Keyboard = null;
		EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
	}
}
