/*
 * Shows a popup with a title and an elapsed-time counter that rises one second at a time while the
 * popup is open. Both of its buttons close it.
 */
using UnityEngine;

class UIAngelStarAutoFindTeam : IGameUI<UIAngelStarAutoFindTeam>
{
	private UIPanel m_uiPanel = null;
	private UIButton m_closeUi = null;
	private UIText m_title_text = null;
	private UIText m_castTime = null;
	private UIButton m_closeUi1 = null;
	private float m_useTime = 0f;
	/// <summary>
	/// Starts at 1, so the first value shown is 1 and the first tick shows 2.
	/// </summary>
	private uint m_totalTime = 1u;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiangelstarautofindteam.xml");
		if (this.m_uiPanel == null)
		{
			Debug.Log("ui/uiangelstarautofindteam.xml is error");
			return;
		}
		this.m_closeUi = (UIButton)this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		this.m_title_text = (UIText)this.m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text);
		this.m_castTime = (UIText)this.m_uiPanel.GetObject("usetext", UIObject.UIObjectType.Text);
		this.m_closeUi1 = (UIButton)this.m_uiPanel.GetObject("btnclose1", UIObject.UIObjectType.Button);
		// If any widget is missing, setup stops here and the buttons get no callbacks.
		if (this.m_closeUi == null || this.m_title_text == null || this.m_castTime == null || this.m_closeUi1 == null)
		{
			Debug.Log("ui/uiangelstarautofindteam.xml is error");
			return;
		}
		this.m_closeUi.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		this.m_closeUi1.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		this.m_title_text.SetText(StringManager.GetString("INVITATION_8"));
		this.m_castTime.SetText(GameCommon.ChangeTime(this.m_totalTime));
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		this.checkTime();
	}

	private void OnClickClose()
	{
		IGameUI<UIAngelStarAutoFindTeam>.Close(false);
	}

	private void checkTime()
	{
		this.m_useTime += GameRoot.m_fTimeSinceLastFrame;
		if (this.m_useTime >= 1f)
		{
			// Subtracting 1 instead of resetting keeps the leftover fraction: frames of 0.6 and
			// 0.7 reach 1.3, which gives one tick and carries 0.3. At most one second is added per
			// frame, even after a long frame.
			this.m_useTime -= 1f;
			this.m_totalTime += 1u;
			this.m_castTime.SetText(GameCommon.ChangeTime(this.m_totalTime));
		}
	}
}
