/*
 * Backdrop panel for the activity screen. OnCreate loads the panel layout, sends its close button
 * to ActivityButMain, and docks a money bar showing VIP name, money and diamonds onto it. Each
 * frame, OnUpdate hides that bar while ActivityFuZiDH or ActivityJieRiDH is open and shows it
 * otherwise. OnDestroy clears ActivityButMain's static activity id and display type.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ActivityButMainBack : IGameUI<ActivityButMainBack>
{
	private UIPanel m_uiPanel = null;

	private UIButton m_closeUi = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiactiveButMainBack.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uiactiveButMainBack.xml is error");
			return;
		}
		m_uiPanel.m_bEventInRect = false;
		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		if (m_closeUi == null)
		{
			Debug.Log("ui/uiactiveButMainBack.xml is error");
			return;
		}
		m_closeUi.m_pCallBack = OnClickClose;
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
		list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(list, 450f, 0f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}

	protected override void OnDestroy()
	{
		ActivityButMain.m_NowActivityId = 0u;
		ActivityButMain.m_showType = ActivityType.nomal;
		m_uiPanel.Destroy();
	}

	internal void OnClickClose()
	{
		// The back panel closes nothing itself, and the click does nothing when ActivityButMain is
		// not open.
		if (IGameUI<ActivityButMain>.Instance(false) != null)
		{
			IGameUI<ActivityButMain>.Instance(false).OnClickClose();
		}
	}

	internal override void OnUpdate()
	{
		// Instance(false) can return null, as these checks show, so each branch falls back to
		// Instance(true) to reach the money bar.
		if (IGameUI<ActivityFuZiDH>.Instance(false) != null || IGameUI<ActivityJieRiDH>.Instance(false) != null)
		{
			if (IGameUI<UIMoneyInfoList>.Instance(false) != null)
			{
				IGameUI<UIMoneyInfoList>.Instance(false).setInfoVisible(false);
			}
			else
			{
				IGameUI<UIMoneyInfoList>.Instance(true).setInfoVisible(false);
			}
		}
		else if (IGameUI<UIMoneyInfoList>.Instance(false) != null)
		{
			IGameUI<UIMoneyInfoList>.Instance(false).setInfoVisible(true);
		}
		else
		{
			IGameUI<UIMoneyInfoList>.Instance(true).setInfoVisible(true);
		}
	}
}
