/*
 * Fills the login server-selection panel from the shared ServerListParser singleton and writes the
 * player's choice back into it. ShowServerList must be called after the panel is created. It first
 * builds a two-column grid of every server and picks the highest-ID server that still has an
 * opening countdown. It then lists only servers where the player has a role, sorted by level.
 * OnUpdate ticks that countdown each frame, and any pick of an open server becomes the parser's
 * m_SelectServer, is shown by LoginEnter and closes this panel.
 */
using System.Collections.Generic;

class LoginSelectServer : IGameUI<LoginSelectServer>
{
	UIPanel		m_uiPanel = null;
	UIList		m_ListExists = null;
	UIList		m_ListServer = null;
	UIText		m_txtNextServer = null;

    /// <summary>
    /// Same object as the parser's list entry, so OnUpdate's writes to its open time change the
    /// shared record.
    /// </summary>
    ServerListParser.ServerInfo m_newServerData = null;

	/// <summary>
	/// Seconds left until m_newServerData opens; OnUpdate runs the countdown only while this is
	/// above zero.
	/// </summary>
	double		m_fRefreshTime = 0;
	string		m_strNextServerName = "";
	

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/login_selectserver.xml");

		m_ListExists = (UIList)m_uiPanel.GetObject("listexists", UIObject.UIObjectType.List);
		m_ListServer = (UIList)m_uiPanel.GetObject("listserver", UIObject.UIObjectType.List);
		m_txtNextServer = (UIText)m_uiPanel.GetObject("txt_next_server", UIObject.UIObjectType.Text);

		// Only the space callback is wired here; the list buttons get their callbacks when
		// ShowServerList builds the rows.
		m_uiPanel.m_SpaceCallBack = OnClickUI;
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		if (m_fRefreshTime > 0)
		{
			m_fRefreshTime -= GameRoot.m_fTimeSinceLastFrame;
			// The cast truncates for display and storage, e.g. 119.7 seconds left shows and stores
			// 119.
			string cd = GameCommon.ChangeTime((uint)m_fRefreshTime);
			string strTemp = string.Format(StringManager.GetString("NEW_SERVER"), m_strNextServerName, cd);
			m_txtNextServer.SetText(strTemp);
            if(m_newServerData != null)
            {
                m_newServerData.m_uOpenTime = (uint)m_fRefreshTime;
            }
		}
	}

    void OnClickUI()
    {
		// Pressing space confirms only when a server is already selected; otherwise the panel
		// stays open.
		if (ISingleton<ServerListParser>.Instance(false).m_SelectServer != null)
		{
			IGameUI<LoginEnter>.Instance(true).ShowServerInfo();
			IGameUI<LoginSelectServer>.Close();
		}
    }

	void OnClickExists()
	{
		ServerListParser.ServerInfo info = (ServerListParser.ServerInfo)m_ListExists.m_pSelectElement.m_UserData;
		// An empty IP or a zero port marks a stopped server: a message box is shown and the
		// selection is left unchanged.
		if (info.m_strIP == "" || info.m_nPort == 0)
		{
			IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("SERVER_STOP_TIPS"), "");
			return;
		}

		ISingleton<ServerListParser>.Instance(false).m_SelectServer = info;
        IGameUI<LoginEnter>.Instance(true).ShowServerInfo();
        IGameUI<LoginSelectServer>.Close();
	}

	/// <summary>
	/// Same stop check and selection path as OnClickExists, but the server comes from the row
	/// lambda instead of the list's selected element.
	/// </summary>
	void OnClickServerList(ServerListParser.ServerInfo info)
	{
		if (info.m_strIP == "" || info.m_nPort == 0)
		{
			IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("SERVER_STOP_TIPS"), "");
			return;
		}

		ISingleton<ServerListParser>.Instance(false).m_SelectServer = info;
        IGameUI<LoginEnter>.Instance(true).ShowServerInfo();
        IGameUI<LoginSelectServer>.Close();
	}

	void ShowAllServerList()
	{
		ServerListParser parser_ = ISingleton<ServerListParser>.Instance(false);
		List<ServerListParser.ServerInfo> infoList = parser_.m_ServerInfoList;
		int nCount = 0;
		// Keeps the highest-ID server with a positive open time, e.g. IDs 7 (300 s) and 9 (120 s)
		// give server 9 and a 120-second countdown; if none qualifies, the countdown keeps its
		// earlier value.
		for (int i = 0; i < infoList.Count; i++ )
		{
			if(infoList[i].m_uOpenTime > 0)
			{
                if(m_newServerData == null ||
				m_newServerData.m_uServerID < infoList[i].m_uServerID)
				{
					m_fRefreshTime = infoList[i].m_uOpenTime;
					m_strNextServerName = infoList[i].m_strServerName;
				    m_newServerData = infoList[i];
				}
			}
		}
        // Sorts the parser's own list in place, newest ID first, which fixes the grid order.
        infoList.Sort((ServerListParser.ServerInfo a, ServerListParser.ServerInfo b) =>
        {
            return b.m_uServerID.CompareTo(a.m_uServerID);
        });



		nCount = infoList.Count;
		// Two servers per line, rounded up: 5 servers give 3 lines, the last holding only index 4.
		int nLine = nCount % 2 == 0 ? nCount / 2 : nCount / 2 + 1;

		m_ListServer.Clear();
		for (int i = 0; i < nLine; i++ )
		{
			UIList.Element element = m_ListServer.AddLine(0);
		    // Declared inside the loop so each button lambda captures its own server object rather
		    // than an index; the later resort in ShowExistsServer therefore doesn't change which
		    // server a button selects.
		    ServerListParser.ServerInfo info1 = infoList[i * 2];
			UIButton serverButton = (UIButton)element.m_Collection.GetObject("fuwuqi0", UIObject.UIObjectType.Button);
			serverButton.m_pCallBack = () => { OnClickServerList(info1); };
			UIText serverName = (UIText)element.m_Collection.GetObject("servername0", UIObject.UIObjectType.Text);
			UIText serverState = (UIText)element.m_Collection.GetObject("serverstate0", UIObject.UIObjectType.Text);
			serverName.SetText(info1.m_strServerName);
			serverState.SetText(parser_.GetStateDesc(info1.m_uState));
			
			if (i * 2 + 1 < nCount)
			{
				ServerListParser.ServerInfo info2 = infoList[i * 2 + 1];
				serverButton = (UIButton)element.m_Collection.GetObject("fuwuqi1", UIObject.UIObjectType.Button);
				serverButton.m_pCallBack = () => { OnClickServerList(info2); };
				serverName = (UIText)element.m_Collection.GetObject("servername1", UIObject.UIObjectType.Text);
				serverState = (UIText)element.m_Collection.GetObject("serverstate1", UIObject.UIObjectType.Text);
				serverName.SetText(info2.m_strServerName);
				serverState.SetText(parser_.GetStateDesc(info2.m_uState));
			}
			else
			{
				// With an odd count, the unused right-hand slot of the last line is hidden.
				element.m_Collection.SetObjectVisible("fuwuqi1", false);
				element.m_Collection.SetObjectVisible("servername1", false);
				element.m_Collection.SetObjectVisible("serverstate1", false);
			}
		}

		m_ListServer.AdjustSize();
	}

	void ShowExistsServer()
	{
		ServerListParser parser_ = ISingleton<ServerListParser>.Instance(false);
		List<ServerListParser.ServerInfo> infoList = parser_.m_ServerInfoList;
		infoList.Sort((ServerListParser.ServerInfo a, ServerListParser.ServerInfo b) =>
		{
			// The negated comparison sorts by level descending, e.g. 30, 45, 12 becomes 45, 30,
			// 12; this reorders the shared list again after ShowAllServerList.
			return -a.m_nLevel.CompareTo(b.m_nLevel);
		});

		m_ListExists.Clear();

		int count = infoList.Count;
		for (int i = 0; i < count; i++)
		{
			ServerListParser.ServerInfo info = infoList[i];
			// Only servers holding a role name get a row, so this list can end up empty.
			if (info.m_strRoleName != null && info.m_strRoleName.Length > 0)
			{
				UIList.Element element = m_ListExists.AddLine(0);
				// OnClickExists reads the server back from here when this row is the list's
				// selected element.
				element.m_UserData = info;
				UIButton buttonBg = (UIButton)element.m_Collection.GetObject("btn_bg", UIObject.UIObjectType.Button);
				UIText serverName = (UIText)element.m_Collection.GetObject("servername", UIObject.UIObjectType.Text);
				UIText serverState = (UIText)element.m_Collection.GetObject("serverstate", UIObject.UIObjectType.Text);
				UIText roleName = (UIText)element.m_Collection.GetObject("rolename", UIObject.UIObjectType.Text);
				UIText roleLevel = (UIText)element.m_Collection.GetObject("rolelevel", UIObject.UIObjectType.Text);
				UIIcon roleHead = (UIIcon)element.m_Collection.GetObject("icon_head", UIObject.UIObjectType.Icon);
				serverName.SetText(info.m_strServerName);
				serverState.SetText(parser_.GetStateDesc(info.m_uState));
				roleName.SetText(info.m_strRoleName);
				roleLevel.SetText("Lv." + info.m_nLevel);
				// Sex 1 loads one head icon; any other value loads the other.
				roleHead.Load(info.m_nSex == 1 ? "selectserver_nanzhu" : "selectserver_nvzhu");

				buttonBg.m_pCallBack = OnClickExists;
				// The row of the currently selected server gets the same render config for all
				// three button states.
				if (parser_.m_SelectServer != null && info.m_uServerID == parser_.m_SelectServer.m_uServerID)
				{
					buttonBg.m_pRender[0] = UIManager.GetRenderConfig("selectserver_duiwu1");
					buttonBg.m_pRender[1] = UIManager.GetRenderConfig("selectserver_duiwu1");
					buttonBg.m_pRender[2] = UIManager.GetRenderConfig("selectserver_duiwu1");
				}
			}
		}
		m_ListExists.AdjustSize();
	}

	internal void ShowServerList()
	{
		// Order matters: the grid sorts the shared list by ID, then the role list resorts it by
		// level, leaving it in level order.
		ShowAllServerList();
		ShowExistsServer();
	}
	
}
