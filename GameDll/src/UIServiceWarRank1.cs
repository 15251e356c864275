/*
 * Shows the cross-server war ranking, with the player's own rank, score and camp above a list of
 * ranked players. OnCreate registers OnGetRank for message 10504 before sending the CS_GetKFSort
 * request, so the reply is decoded into SC_GetKFSort and passed to ShowRank. ShowRank rebuilds the
 * rows from the reply and the summary from ServiceWarManager fields. Clicking a head icon asks
 * ServiceWarManager to look up that player.
 */
using System.Collections.Generic;

/// <summary>
/// 跨服战排行榜界面
/// </summary>
class UIServiceWarRank1 : IGameUI<UIServiceWarRank1>
{
	private UIPanel m_uiPanel = null;
	private UIList m_listInfos = null;
	private UIText m_txtMyRank = null;
	private UIText m_txtMyScore = null;
	private UIText m_txtMyCamp = null;
	private UIText m_txtNoneTips = null;

	/// <summary>
	/// 创建界面
	/// </summary>
	protected override void OnCreate()
	{
		// Registration comes before SendGetRank at the end of OnCreate, so the handler is in place
		// when the reply arrives.
		Network.Register(10504, OnGetRank);
		m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_rank1.xml");
		m_uiPanel.SetCallBack("btn_close", OnButtonClose);

		m_listInfos = m_uiPanel.GetObject("list_infos", UIObject.UIObjectType.List) as UIList;
		m_txtMyRank = m_uiPanel.GetObject("txt_my_rank", UIObject.UIObjectType.Text) as UIText;
		m_txtMyScore = m_uiPanel.GetObject("txt_my_score", UIObject.UIObjectType.Text) as UIText;
		m_txtMyCamp = m_uiPanel.GetObject("txt_my_camp", UIObject.UIObjectType.Text) as UIText;
		m_txtNoneTips = m_uiPanel.GetObject("txt_none_tips", UIObject.UIObjectType.Text) as UIText;
		// The empty-list tip starts blank and is set only once ShowRank knows whether any rows
		// were added.
		m_txtNoneTips.SetText("");
		SendGetRank();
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
		IGameUI<UIServiceWarRank1>.Close();
	}

	/// <summary>
	/// 发送请求排行榜消息
	/// </summary>
	void SendGetRank()
	{
		CS_GetKFSort msg = new CS_GetKFSort();
		// The request always asks with camp 1.
		msg.camp = 1;
		Network.Send(msg);
	}

	/// <summary>
	/// 收到排行榜消息
	/// </summary>
	/// <param name="p"></param>
	void OnGetRank(GaldevioPacket p)
	{
		SC_GetKFSort sc = new SC_GetKFSort(p);
		ShowRank(sc.sortlist);
	}

	/// <summary>
	/// 显示排行榜
	/// </summary>
	/// <param name="listRank"></param>
	internal void ShowRank(List<stKFSortItem> listRank)
	{
		// A rank of 0 means the player has no place, and it is shown with the DUP_RANK_NOMINE text
		// instead of a number.
		if (ServiceWarManager.m_uRank != 0)
			m_txtMyRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + ServiceWarManager.m_uRank);
		else
			m_txtMyRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + StringManager.GetString("DUP_RANK_NOMINE"));
		m_txtMyScore.SetText(StringManager.GetString("SERVICE_WAR_SCORE") + ":" + ServiceWarManager.m_uScore);
		// The camp name is looked up by building the key "UNION_" plus m_nCamp, for example
		// UNION_2 for camp 2.
		m_txtMyCamp.SetText(StringManager.GetString("SERVICE_WAR_CAMP") + ":" + StringManager.GetString("UNION_" + ServiceWarManager.m_nCamp));
		m_listInfos.Clear();
		for (int i = 0; i < listRank.Count; i++)
		{
			stKFSortItem item = listRank[i];
			if (item == null)
				continue;
			UIList.Element eInfo = m_listInfos.AddLine(0, false, true, -1);
			UIImage imgRank = eInfo.m_Collection.GetObject("image_rank", UIObject.UIObjectType.Image) as UIImage;
			UIIcon icon_head = eInfo.m_Collection.GetObject("icon_head", UIObject.UIObjectType.Icon) as UIIcon;
			UIText txt_rank = eInfo.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text) as UIText;
			UIText txt_name = eInfo.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
			UIText txt_service = eInfo.m_Collection.GetObject("txt_service", UIObject.UIObjectType.Text) as UIText;
			UIText txt_power = eInfo.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text) as UIText;
			UIText txt_score = eInfo.m_Collection.GetObject("txt_score", UIObject.UIObjectType.Text) as UIText;
			UIText txt_win_times = eInfo.m_Collection.GetObject("txt_win_times", UIObject.UIObjectType.Text) as UIText;
			UIText txt_vip = eInfo.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text) as UIText;
			
			// Rank comes from the list position, not from the item. Indexes 0 to 2 load images
			// rank_01 to rank_03 and hide the number, and later rows show i + 1, so index 3 shows
			// 4. A skipped null item still uses up its position.
			if (i < 3)
			{
				txt_rank.SetVisible(false);
				imgRank.Load("rank_0" + (i + 1).ToString());
			}
			else
			{
				txt_rank.SetText((i + 1).ToString());
				imgRank.SetVisible(false);
			}
			icon_head.Load(item.icon.ToString(), item.color, Item.ItemType.Partner, 0);
			icon_head.m_pCallBack = OnClickPlayer;
			// The whole item is stored on the icon so OnClickPlayer can read its playerId and gsid
			// back.
			icon_head.m_UserData = item;
			txt_name.SetText(GameCommon.GetQualityColor(item.name, item.color));
			txt_service.SetText(ServiceWarManager.GetServerName(item.gsid, item.servername));
			txt_power.SetText(StringManager.GetString("ARENA_POWER") + ":" + GameCommon.changeWan(item.zdl));
			txt_score.SetText(StringManager.GetString("SERVICE_WAR_SCORE") + ":" + GameCommon.changeWan(item.jifen));
			txt_win_times.SetText("" + item.wintime + StringManager.GetString("SERVICE_WAR_WIN"));
			txt_vip.SetText(item.vip.ToString());
		}
		m_listInfos.AdjustSize();
		// The tip depends on the rows actually added, so a reply containing only null items also
		// shows SERVICE_WAR_NO_RANK.
		if (m_listInfos.m_ListElement.Count > 0)
			m_txtNoneTips.SetText("");
		else
			m_txtNoneTips.SetText(StringManager.GetString("SERVICE_WAR_NO_RANK"));
	}

	/// <summary>
	/// 点击头像查看对方信息
	/// </summary>
	void OnClickPlayer()
	{
		if (null == UIManager.m_pSender)
			return;
		stKFSortItem item = (stKFSortItem)UIManager.m_pSender.m_UserData;
		if (null == item)
			return;
		ServiceWarManager.SendLookPlayerMsg(item.playerId, item.gsid);
	}
}
