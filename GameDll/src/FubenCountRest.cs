//爬塔重置等界面
using System;
using UnityEngine;

class FubenCountRest : IGameUI<FubenCountRest>
{

	UIPanel m_uiPanel = null;
	/// <summary>
	/// Set by SetInfo; OnButtonBuy reads its parent's node type and its ID to build the request, so
	/// SetInfo must run before the yes button is pressed.
	/// </summary>
	Duplicate.Stage m_Stage = null;

	protected override void OnCreate()
	{
		// Both buttons are wired once on creation: "no0" only closes the dialog, "yes0" sends the
		// purchase and then closes.
		m_uiPanel = UIManager.CreatePanel("ui/instance_chongzhi.xml");
		m_uiPanel.SetCallBack("no0", new UIManager.UICallBackDelegate(OnButtonClose), UIObject.UIObjectType.TypeMax, null);
		m_uiPanel.SetCallBack("yes0", new UIManager.UICallBackDelegate(OnButtonBuy), UIObject.UIObjectType.TypeMax, null);
	}
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	internal override void OnUpdate()
	{
	}

	internal void SetInfo(Duplicate.Stage stage,uint uCost,uint uCountToday,uint uUsedBuyCount)
	{
		m_Stage = stage;
		m_uiPanel.SetText("text_num", uCost.ToString());
		// Shows today's count minus the used buy count, e.g. 3 and 1 display 2.
		m_uiPanel.SetText("text_cishu", String.Format(StringManager.GetString("DUP_RESET_TODAY"), uCountToday - uUsedBuyCount));
	}

	void OnButtonClose()
	{
		IGameUI<FubenCountRest>.Close(false);
	}

	void OnButtonBuy()
	{
		// The request is sent and the dialog closes at once, without waiting for a server reply.
		Network.Send(new CS_DupBuyTimes() { Type = (byte)m_Stage.m_Parent.m_NodeType, DefineID = m_Stage.m_uID});

		IGameUI<FubenCountRest>.Close(false);
	}
}
