/*
 * Shows the cross-server war cumulative win rewards as a list and lets the player claim the ones
 * whose win requirement is met. OnCreate builds the panel and calls
 * ServiceWarManager.GetWinEncRecord, but the list itself is built only when ShowEnc is called with
 * the IDs already claimed. ShowEnc reads every reward from ServiceWarConfig, groups and orders the
 * rows, then ties each claim button to OnClickGet and each reward icon to OnClickItem. Both the
 * grouping and the progress text compare against the shared ServiceWarManager.m_uWinTimes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 跨服战累计奖励界面
/// </summary>
class UIServiceWarEnc1 : IGameUI<UIServiceWarEnc1>
{
	private UIPanel m_uiPanel = null;
	private UIList m_listEnc = null;
	private UIText m_txtWinTimes = null;

	/// <summary>
	/// 创建界面
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_enc1.xml");
		m_uiPanel.SetCallBack("btn_close", OnButtonClose);

		m_listEnc = m_uiPanel.GetObject("list_enc", UIObject.UIObjectType.List) as UIList;
		m_txtWinTimes = m_uiPanel.GetObject("txt_win_times", UIObject.UIObjectType.Text) as UIText;

		ServiceWarManager.GetWinEncRecord();
	}

	/// <summary>
	/// 销毁界面
	/// </summary>
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	void OnButtonClose()
	{
		IGameUI<UIServiceWarEnc1>.Close();
	}

	/// <summary>
	/// 显示奖励
	/// </summary>
	/// <param name="listRecord"></param>
	internal void ShowEnc(List<byte> listRecord)
	{
		List<ServiceWarConfig.ServiceWinEnc> listCanGet = new List<ServiceWarConfig.ServiceWinEnc>();
		List<ServiceWarConfig.ServiceWinEnc> listNotReach = new List<ServiceWarConfig.ServiceWinEnc>();
		List<ServiceWarConfig.ServiceWinEnc> listGetted = new List<ServiceWarConfig.ServiceWinEnc>();
		foreach (uint key in ServiceWarConfig.m_ListServiceWinEnc.Keys)
		{
			ServiceWarConfig.ServiceWinEnc stEnc = (ServiceWarConfig.ServiceWinEnc)ServiceWarConfig.m_ListServiceWinEnc[key];
			if (null == stEnc)
				continue;
			// An entry counts as claimed when its ID, cast to byte, is in listRecord. Otherwise it
			// is claimable once the current wins reach its m_uWinTimes. Example with 5 wins:
			// requirements 3, 5 and 10, with 3 claimed, fall into claimed, claimable and not
			// reached.
			if (listRecord.Contains((byte)stEnc.m_uDefineID))
				listGetted.Add(stEnc);
			else if (stEnc.m_uWinTimes > ServiceWarManager.m_uWinTimes)
				listNotReach.Add(stEnc);
			else
				listCanGet.Add(stEnc);
		}

		EncCompare compare = new EncCompare();
		listCanGet.Sort(compare);
		listNotReach.Sort(compare);
		listGetted.Sort(compare);
		// Rows appear claimable first, then not reached, then claimed, each group ascending by
		// required wins, so the example above is shown in the order 5, 10, 3.
		listCanGet.AddRange(listNotReach);
		listCanGet.AddRange(listGetted);
		
		m_listEnc.Clear();
		foreach (ServiceWarConfig.ServiceWinEnc stEnc in listCanGet)
		{
			if (null == stEnc)
				continue;
			UIList.Element eInfo = m_listEnc.AddLine(0, false, true, -1);
			UIIcon icon_enc = eInfo.m_Collection.GetObject("icon_enc", UIObject.UIObjectType.Icon) as UIIcon;
			UIText txt_enc_count = eInfo.m_Collection.GetObject("txt_enc_count", UIObject.UIObjectType.Text) as UIText;
			UIText txt_enc_name = eInfo.m_Collection.GetObject("txt_enc_name", UIObject.UIObjectType.Text) as UIText;
			UIText txt_desc = eInfo.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;
			UIText txt_progress = eInfo.m_Collection.GetObject("txt_progress", UIObject.UIObjectType.Text) as UIText;
			UIButton btn_get = eInfo.m_Collection.GetObject("btn_get", UIObject.UIObjectType.Button) as UIButton;
			UIText txt_get = eInfo.m_Collection.GetObject("txt_get", UIObject.UIObjectType.Text) as UIText;
			UIImage img_getted = eInfo.m_Collection.GetObject("img_getted", UIObject.UIObjectType.Image) as UIImage;

			// m_strEnc holds type, id and count separated by '-', so "1-100-2" gives type 1, item
			// 100 and count 2.
			string[] arrEnc = stEnc.m_strEnc.Split('-');
			uint type = uint.Parse(arrEnc[0]);
			uint id = uint.Parse(arrEnc[1]);
			uint count = uint.Parse(arrEnc[2]);
			Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
			if (null != itemConfig)
			{
				icon_enc.LoadItem(itemConfig);
				// The raw reward string is kept on the icon so OnClickItem can parse it again from
				// the click sender.
				icon_enc.m_UserData = stEnc.m_strEnc;
				icon_enc.m_pCallBack = OnClickItem;
				txt_enc_name.SetText(GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
				txt_enc_count.SetText("x" + count);
			}
			txt_desc.SetText(string.Format(StringManager.GetString("SERVICE_WAR_WIN_TIMES"), stEnc.m_uWinTimes));

			// This is the inverse of the not-reached test above, so every claimable row and any
			// claimed row whose requirement is met counts as reached.
			bool bReach = ServiceWarManager.m_uWinTimes >= stEnc.m_uWinTimes;
			string color = bReach ? "#c84ff29" : "#cff0000";
			txt_progress.SetText(StringManager.GetString("MISSION_PROGRESS") + ":" + color + ServiceWarManager.m_uWinTimes + "/" + stEnc.m_uWinTimes);

			if (listRecord.Contains((byte)stEnc.m_uDefineID))
			{
				btn_get.SetVisible(false);
				txt_get.SetVisible(false);
				img_getted.SetVisible(true);
			}
			else if (bReach)
			{
				uint uID = stEnc.m_uDefineID;
				// uID is copied per row so each button's delegate claims its own reward rather
				// than another row's.
				btn_get.m_pCallBack = delegate() { OnClickGet(uID); };
				txt_get.SetText(StringManager.GetString("MISSION_GET2"));
				img_getted.SetVisible(false);
			}
			else
			{
				// Rows not yet reached keep the button but get a different state and label instead
				// of a callback.
				btn_get.SetState(2);
				txt_get.SetText(StringManager.GetString("MISSION_GET1"));
				img_getted.SetVisible(false);
			}
		}
		m_listEnc.AdjustSize();
		m_txtWinTimes.SetText(StringManager.GetString("SERVICE_WAR_WIN_COUNT") + ":#c22f400" + ServiceWarManager.m_uWinTimes);
	}

	void OnClickGet(uint uID)
	{
		ServiceWarManager.SendGetWinEnc(uID);
	}

	void OnClickItem()
	{
		// UIManager.m_pSender is the clicked icon, whose user data is the reward string set in
		// ShowEnc. Strings with fewer than three parts are ignored.
		if (null == UIManager.m_pSender)
			return;
		string info = (string)UIManager.m_pSender.m_UserData;
		string[] arrInfo = info.Split('-');
		if (arrInfo.Length < 3)
			return;
		uint type = uint.Parse(arrInfo[0]);
		uint id = uint.Parse(arrInfo[1]);
		uint count = uint.Parse(arrInfo[2]);
		Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
		if (null != itemConfig)
		{
			IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemConfig, (int)count);
		}
	}

	class EncCompare : IComparer<ServiceWarConfig.ServiceWinEnc>
	{
		/// <summary>
		/// Orders ascending by required wins. List.Sort is not stable, so entries with equal
		/// requirements may appear in any order.
		/// </summary>
		public int Compare(ServiceWarConfig.ServiceWinEnc a, ServiceWarConfig.ServiceWinEnc b)
		{
			return a.m_uWinTimes.CompareTo(b.m_uWinTimes);
		}
	}
}
