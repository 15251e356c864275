/*
 * Lists friends who can be invited to the star activity. From friend group 1 it keeps those whose
 * offlinetime is -1, whose level reaches the level of open limit 86, and who are not already in
 * StarManage's player list, sorted by battlevar from highest down. Each row's invite button sends
 * a single-player invite and relabels itself. When nobody qualifies, one fallback row links to the
 * friend recommendation screen.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIStarKaiCaiFriends : IGameUI<UIStarKaiCaiFriends>
{
	/// <summary>
	/// Arguments are compared in reverse so higher battlevar sorts first, e.g. 5000 before 3000.
	/// </summary>
	private class FriendCompare : Comparer<FriendOne>
	{
		public override int Compare(FriendOne x, FriendOne y)
		{
			int num = y.battlevar.CompareTo(x.battlevar);
			return num;
		}
	}

	private UIPanel m_uiPanel = null;

	private UIButton m_closeUi = null;

	private UIList m_listFriend = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistarkaicaifriend.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uistarkaicaifriend.xml is error");
			return;
		}
		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_listFriend = (UIList)m_uiPanel.GetObject("firend", UIObject.UIObjectType.List);
		// Filling the list depends only on the close button having been found.
		if (!(m_closeUi == null))
		{
			m_closeUi.m_pCallBack = OnClickClose;
			ShowFriendsList();
		}
		else
		{
			Debug.Log("ui/uistarkaicaifriend.xml is error");
		}
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	private void OnClickClose()
	{
		IGameUI<UIStarKaiCaiFriends>.Close();
	}

	private void ShowFriendsList()
	{
		List<FriendOne> list = new List<FriendOne>();
		List<FriendOne> friendGroup = FriendManager.GetFriendGroup(1u);
		OpenLimit.LimitItem openLimit = OpenLimit.GetOpenLimit(86u);
		// If open limit 86 has no config, no friend qualifies and the fallback row is shown.
		if (openLimit != null)
		{
			for (int i = 0; i < friendGroup.Count; i++)
			{
				FriendOne friendOne = friendGroup[i];
				// The inner search that follows excludes anyone already in the star server data.
				if (friendOne.offlinetime != -1 || openLimit.m_nOpenLevel > friendOne.level)
				{
					continue;
				}
				bool flag = false;
				if (StarManage.m_starSveverData != null && StarManage.m_starSveverData.playerList.Count > 0)
				{
					for (int j = 0; j < StarManage.m_starSveverData.playerList.Count; j++)
					{
						if (friendOne.playerid == StarManage.m_starSveverData.playerList[j].playerid)
						{
							flag = true;
							break;
						}
					}
				}
				if (!flag)
				{
					list.Add(friendOne);
				}
			}
		}
		FriendCompare comparer = new FriendCompare();
		list.Sort(comparer);
		m_listFriend.Clear();
		if (list.Count > 0)
		{
			for (int i = 0; i < list.Count; i++)
			{
				UIList.Element element = m_listFriend.AddLine(1);
				FriendOne friendOne = list[i];
				UIText nameText = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
				UIText powerText = (UIText)element.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text);
				UIText guildText = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
				UIText levelText = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
				UIText vipText = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
				UIImage headFrameImage = (UIImage)element.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image);
				UIImage vipImage = (UIImage)element.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image);
				UIIcon uIIcon = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
				UIButton inviteButton = (UIButton)element.m_Collection.GetObject("yaoqing", UIObject.UIObjectType.Button);
				UIText inviteText = (UIText)element.m_Collection.GetObject("yaoqingtxt", UIObject.UIObjectType.Text);
				inviteText.SetText(StringManager.GetString("STAR_KEJI_13"));
				inviteButton.m_pCallBack = OnClickYaoQing;
				// The button keeps its own label so OnClickYaoQing can relabel it, while the row
				// keeps the player ID string read by the click handlers.
				inviteButton.m_UserData = inviteText;
				uIIcon.m_pCallBack = OnPartnerClick;
				uIIcon.Load(friendOne.icon.ToString(), friendOne.color, Item.ItemType.Partner, 0u);
				nameText.SetText(GameCommon.GetQualityColor(friendOne.name, friendOne.color));
				powerText.SetText(GameCommon.changeWan(friendOne.battlevar));
				// An empty faction name is replaced by a fallback text.
				string strString = ((!(friendOne.factionname == "")) ? friendOne.factionname : StringManager.GetString("GUILD_TIP13"));
				guildText.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + strString);
				levelText.SetText("Lv." + friendOne.level);
				if (friendOne.vip > 0)
				{
					vipImage.Load("nc_vipkuang1", false);
					headFrameImage.Load("nc_vipheadkuang1", false);
				}
				else
				{
					vipImage.Load("nc_vipkuang0", false);
					headFrameImage.Load("nc_vipheadkuang0", false);
				}
				vipText.SetText(friendOne.vip.ToString());
				element.m_UserData = friendOne.playerid;
			}
		}
		else
		{
			UIList.Element element2 = m_listFriend.AddLine(0);
			UIButton friendsButton = (UIButton)element2.m_Collection.GetObject("friends", UIObject.UIObjectType.Button);
			friendsButton.m_pCallBack = OnFirendClick;
		}
		m_listFriend.AdjustSize();
	}

	/// <summary>
	/// Sets the pressed button to state 2 with a new label, then invites the player of the list's
	/// selected element, so it depends on the click having selected that row.
	/// </summary>
	private void OnClickYaoQing()
	{
		UIButton uIButton = (UIButton)UIManager.m_pSender;
		if (uIButton != null)
		{
			uIButton.SetState(2);
			UIText uIText = (UIText)uIButton.m_UserData;
			if (uIText != null)
			{
				uIText.SetText(StringManager.GetString("STAR_KEJI_14"));
			}
		}
		string playerId = (string)m_listFriend.m_pSelectElement.m_UserData;
		CS_JDPU_YaoqingPlayer cS_JDPU_YaoqingPlayer = new CS_JDPU_YaoqingPlayer();
		cS_JDPU_YaoqingPlayer.playerList.Add(playerId);
		Network.Send(cS_JDPU_YaoqingPlayer);
	}

	private void OnFirendClick()
	{
		IGameUI<UIStarKaiCaiFriends>.Close();
		IGameUI<UIFiendTuiJian>.Instance(true);
	}

	/// <summary>
	/// Opens player info for the selected row unless it is the current player's own ID.
	/// </summary>
	private void OnPartnerClick()
	{
		string text = (string)m_listFriend.m_pSelectElement.m_UserData;
		if (!(text == RoleInfo.m_strGuid))
		{
			ChatManage.showPlayerInfo(text);
		}
	}
}
