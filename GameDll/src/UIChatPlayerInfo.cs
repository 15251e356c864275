/*
 * Shows a player card opened from chat. OnCreate loads the panel, looks up its widgets, sets
 * localized labels and attaches a handler to each button. A caller then passes a SuggistOne to
 * showPlayerInfo, which fills in the name, level, power, legion, VIP digits and friend state.
 * Every action handler reads m_data, so showPlayerInfo must run before any button is clicked.
 * Removing a friend and blocking a player both go through a message box whose callback sends a
 * friend-type change, while adding a friend, dueling and viewing a lineup act at once.
 */
using UnityEngine;

/// <summary>
/// Player card opened from chat, with friend, block, inspect, chat, mail, duel and gift actions for
/// one SuggistOne.
/// </summary>
class UIChatPlayerInfo : IGameUI<UIChatPlayerInfo> 
{
	/// <summary>
	/// Internal, so other screens can reach the panel; OnDestroy destroys it.
	/// </summary>
	internal UIPanel m_uiPanel = null;
	UIButton m_close = null;

	UIIcon m_player_icon = null;
	UIText m_playerName = null;
	UIText m_playerLev = null;
	UIText m_playerFire = null;
	UIText m_playerJunTuan = null;
	UIButton m_addfriend = null;
	UIButton m_pingbi = null;
	UIButton m_check = null;
	UIButton m_privateChat = null;
	UIButton m_sendEmail = null;
	UIButton m_fire = null;
    UIButton m_valentineDay;

	UIText m_addfriend_text = null;
	UIText m_pingbi_text = null;
	UIText m_check_text = null;
	UIText m_privateChat_text = null;
	UIText m_sendEmail_text = null;
	UIText m_fire_text = null;
	UIImage m_vip0 = null;
	UIImage m_vip1 = null;
	
	/// <summary>
	/// The player shown on the card, set by showPlayerInfo and read by every action handler; only
	/// chat checks it for null.
	/// </summary>
	SuggistOne m_data;
	/// <summary>
	/// Decides whether addFriend asks to remove the player or sends a friend request.
	/// </summary>
	bool m_bFriend = false;
	internal UIManager.UICallBackDelegate m_CloseCallBack = null;
	/// <summary>
	/// Cast to uint for the duel request's uiid and passed unchanged to the mail screen.
	/// </summary>
	TIAOZHAN_TYPE m_uiType = TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL;
	/// <summary>
	/// With SHOWORHIDEPLAYERINFO_1, show hides the private chat button and its label.
	/// </summary>
	SHOWORHIDEPLAYERINFO m_showOrHidePlayerInfo = SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uichatplayerinfo.xml");
        // This runs before the null check below, so a panel that failed to load throws here
        // instead of logging.
        m_uiPanel.m_bExcluive = true;
        
		if(m_uiPanel == null)
		{
			UnityEngine.Debug.Log("ui/uichatplayerinfo.xml is error");
			return;
		}

		//关闭按钮
		m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		// Each widget is looked up by name and type, and the null check below decides whether
		// setup continues.
		m_player_icon = (UIIcon)m_uiPanel.GetObject("playericon", UIObject.UIObjectType.Icon);
		m_playerName = (UIText)m_uiPanel.GetObject("chatName", UIObject.UIObjectType.Text);
		m_playerLev = (UIText)m_uiPanel.GetObject("playerlev", UIObject.UIObjectType.Text);
		m_playerFire = (UIText)m_uiPanel.GetObject("fire", UIObject.UIObjectType.Text);
		m_playerJunTuan = (UIText)m_uiPanel.GetObject("juntuan", UIObject.UIObjectType.Text);
		m_addfriend = (UIButton)m_uiPanel.GetObject("addfriend", UIObject.UIObjectType.Button);
		m_pingbi = (UIButton)m_uiPanel.GetObject("pingbi", UIObject.UIObjectType.Button);
		m_check = (UIButton)m_uiPanel.GetObject("check", UIObject.UIObjectType.Button);
		m_privateChat = (UIButton)m_uiPanel.GetObject("privateChat", UIObject.UIObjectType.Button);
		m_sendEmail = (UIButton)m_uiPanel.GetObject("sendEmail", UIObject.UIObjectType.Button);
		// This name is also used for m_playerFire above; the two lookups differ only in their type
		// argument, Button here and Text there.
		m_fire = (UIButton)m_uiPanel.GetObject("fire", UIObject.UIObjectType.Button);
        m_valentineDay = (UIButton)m_uiPanel.GetObject("valentineday", UIObject.UIObjectType.Button);
		m_addfriend_text = (UIText)m_uiPanel.GetObject("addfriend_text", UIObject.UIObjectType.Text);
		m_pingbi_text = (UIText)m_uiPanel.GetObject("pingbi_text", UIObject.UIObjectType.Text);
		m_check_text = (UIText)m_uiPanel.GetObject("check_text", UIObject.UIObjectType.Text);
		m_privateChat_text = (UIText)m_uiPanel.GetObject("privateChat_text", UIObject.UIObjectType.Text);
		m_sendEmail_text = (UIText)m_uiPanel.GetObject("sendEmail_text", UIObject.UIObjectType.Text);
		m_fire_text = (UIText)m_uiPanel.GetObject("fire_text", UIObject.UIObjectType.Text);
		m_vip0 = (UIImage)m_uiPanel.GetObject("playerVip_shuzhi0", UIObject.UIObjectType.Image);
		m_vip1 = (UIImage)m_uiPanel.GetObject("playerVip_shuzhi1", UIObject.UIObjectType.Image);

		// If any required widget is missing, setup stops and no button callbacks are attached.
		if( m_close == null || m_player_icon == null || m_playerName == null || m_playerLev == null
		   || m_playerFire == null || m_playerJunTuan == null || m_player_icon == null  || m_addfriend == null
		   || m_pingbi == null || m_check == null || m_privateChat == null || m_sendEmail == null || m_fire == null
		   || m_addfriend_text == null || m_pingbi_text == null || m_check_text == null || m_privateChat_text == null
		   || m_sendEmail_text == null || m_fire_text == null )
		{
			UnityEngine.Debug.Log("ui/uichatplayerinfo.xml is error");
			return;
		}

		//关闭按钮回调
		m_close.m_pCallBack = OnClickClose;

		//根据配置改变语言
		m_addfriend_text.SetText( StringManager.GetString("UICHATPLAYERINFO_ADDFRIEND") );
		m_pingbi_text.SetText(StringManager.GetString("UICHATPLAYERINFO_PINGBI"));
		m_check_text.SetText(StringManager.GetString("UICHATPLAYERINFO_CHECK"));
		m_sendEmail_text.SetText(StringManager.GetString("UICHATPLAYERINFO_SENDEMAIL"));
		m_privateChat_text.SetText(StringManager.GetString("UICHATPLAYERINFO_PRIVATE"));
		m_fire_text.SetText(StringManager.GetString("UICHATPLAYERINFO_QICUO"));

		//附件回调
		m_addfriend.m_pCallBack = addFriend;
		m_pingbi.m_pCallBack = pingbi;
		m_check.m_pCallBack = check;
		m_privateChat.m_pCallBack = chat;
		m_sendEmail.m_pCallBack = sendEmail;
		m_fire.m_pCallBack = qiechuo;
        m_valentineDay.m_pCallBack = OnValentineDayClick;

		//如果现在不在城镇，挂起按钮变灰
		if(SceneManager.CurrentMap() >= 1000)
		{
			// Maps with an id of 1000 or more put the duel button in state 2; qiechuo stays
			// attached as its handler.
			m_fire.SetState(2);
		}
        // The gift button stays visible only while the Valentine's Day check passes.
        if (!ValentineDayManage.JudgeValentineDayOpen())
        {
            m_valentineDay.SetVisible(false);
        }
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
		// Closes through the shared IGameUI instance, which then runs OnDestroy.
		IGameUI<UIChatPlayerInfo>.Close( false );
	}

	/// <summary>
	/// Entry point after creation; the type goes into the duel request and the mail screen, and the
	/// close callback only runs when private chat is chosen.
	/// </summary>
	internal void showPlayerInfo(SuggistOne data, TIAOZHAN_TYPE type = TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL, UIManager.UICallBackDelegate closeCallBack = null, SHOWORHIDEPLAYERINFO showOrHidePlayerInfo = SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL)
	{
		m_data = data;
		m_uiType = type;
		m_CloseCallBack = closeCallBack;
		m_showOrHidePlayerInfo = showOrHidePlayerInfo;
		// show reads fields of data directly, so a null data throws there.
		show(m_data);
	}

	void show(SuggistOne data)
	{
		// The player's icon id is loaded as a Partner item, tinted by the player's color.
		m_player_icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner);
		m_playerName.SetText(GameCommon.GetQualityColor(data.color) + data.name);
		m_playerLev.SetText("LV." + data.level);
		m_playerFire.SetText(data.battlevar.ToString());
		// An empty faction string shows the localized "no legion" text after the same label and
		// markup.
		if(data.faction.Length > 0)
		{
			m_playerJunTuan.SetText("#ce8e4bc"+StringManager.GetString("JUNTUAN")+"#C:"+data.faction);
		}
		else
		{
			m_playerJunTuan.SetText("#ce8e4bc"+StringManager.GetString("JUNTUAN")+"#C:"+StringManager.GetString("JUNTUAN_NO"));
		}
        
        // m_bFriend is only ever set to true, so it reflects the state when the card was shown.
        FriendOne temp = FriendManager.GetFriend(data.playerid);
        if (temp != null)
        {
            m_bFriend = true;
            m_addfriend_text.SetText(StringManager.GetString("UICHATPLAYERINFO_DEL_FRIEND"));
        }

		// VIP levels above 9 use two digit images, e.g. 12 loads "nc_vipshuzi1" and
		// "nc_vipshuzi2"; lower levels hide the second digit.
		if(data.vip > 9)
		{
			m_vip0.Load("nc_vipshuzi" + data.vip/10);
			m_vip1.Load("nc_vipshuzi" + data.vip%10);
		}
		else
		{
			m_vip0.Load("nc_vipshuzi" + data.vip);
			m_vip1.SetVisible( false );
		}
		// Values other than the two listed leave every button visible.
		switch(m_showOrHidePlayerInfo)
		{
		case SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL:
			break;
		case SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_1:
			m_privateChat.SetVisible(false);
			m_privateChat_text.SetVisible(false);
			break;
		}
	}
    //================加为好友=============================
    void addFriend()
    {
        // For an existing friend the same button removes them, after a confirmation.
        if (m_bFriend)
        {
            string[] strBtn = new string[2];
            strBtn[0] = StringManager.GetString("UICHATPLAYERINFO_DEL_FRIEND");
            strBtn[1] = StringManager.GetString("CANCEL");
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("UICHATPLAYERINFO_DEL_FRIEND_TIPS"), strBtn, MessageBoxCallBack);
        }
        else if(FriendManager.GetFriendGroup(1).Count == 40)
        {
            // When friend group 1 holds exactly 40 entries, a tip is shown and no request is sent.
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"));
        }
        else
        {
            // The card closes right after sending, without waiting for the server's reply.
            CS_AddFriendRequest addFriendRequest = new CS_AddFriendRequest();
            addFriendRequest.guid = m_data.playerid;
            Network.Send(addFriendRequest);
            TipsManage.ShowTips(StringManager.GetString("UICHATPLAYERINFO_ADDFRIEND_TIPS"));
            IGameUI<UIChatPlayerInfo>.Close(false);
        }
    }

    /// <summary>
    /// Index 0 is the first button, the delete label; any other index, such as cancel, does
    /// nothing.
    /// </summary>
    void MessageBoxCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            //移除好友的信息请求
            CS_ChangeFriendType changeFriendType = new CS_ChangeFriendType();
            changeFriendType.playerid = m_data.playerid;
            // Friend type 4 is sent for removal and 2 for blocking; these values must match what
            // the server expects.
            changeFriendType.friendtype = 4;
            Network.Send(changeFriendType);
            IGameUI<UIChatPlayerInfo>.Close(false);
        }
    }
    //===============屏蔽玩家================================
    void pingbi()
    {
        // An already blocked player gets a tip, and no confirmation is shown.
        if (FriendManager.GetBlackFriend(m_data.playerid) != null)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_IS_BLACK"));
            return;
        }
        string[] strBtn = new string[2];
        strBtn[0] = StringManager.GetString("UICHATPLAYERINFO_PINGBI");
        strBtn[1] = StringManager.GetString("CANCEL");
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("UICHATPLAYERINFO_PINGBI_TIPS"), strBtn, MessageBoxCallBack1);
    }

    /// <summary>
    /// Index 0 is the block button set up in pingbi; the player is moved to the block list.
    /// </summary>
    void MessageBoxCallBack1(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            //将玩家从好友列表中移除，添加到黑名单
            CS_ChangeFriendType changeFriendType = new CS_ChangeFriendType();
            changeFriendType.playerid = m_data.playerid;
            changeFriendType.friendtype = 2;
            Network.Send(changeFriendType);
            IGameUI<UIChatPlayerInfo>.Close(false);
        }
    }
	void check()
	{
		// Opens the formation view for this player, looked up by id; the card stays open.
		FormationManager.OpenPlayerFormation( m_data.playerid );
	}

	void chat()
	{
        if (m_data == null)
            return;
        if(null != m_CloseCallBack)
        {
            // The caller's callback runs before this card closes and private chat opens.
            m_CloseCallBack();
        }
		IGameUI<UIChatPlayerInfo>.Close( false );
		// Private chat is opened by player name, not id, after this card has closed.
		IGameUI<UINewChat>.Instance(true).chatPrivateByOne(m_data.name);
	}

	void sendEmail()
	{
		// The mail screen gets the whole SuggistOne together with the type, and the card stays
		// open.
		IGameUI<UIChatPlayerEmail>.Instance(true).SendEmailInfo(m_data, m_uiType);
	}

	//切磋
	void qiechuo()
	{
		// The duel request carries the target id and the type passed to showPlayerInfo; no local
		// check runs first.
		CS_BattleWithOtherPlayer temp = new CS_BattleWithOtherPlayer();
		temp.PlayerID = m_data.playerid;
		temp.uiid = (uint)m_uiType;
		Network.Send(temp);
	}

    void OnValentineDayClick()
    {
        // The button toggles the gift panel: if it is already open the panel is hidden, otherwise
        // it is created and shown.
        if (null != IGameUI<UIValentineDayItemGiving>.Instance(false))
        {
            // Instance(false) serves as the test for an open gift panel, so clicking again hides
            // it.
            IGameUI<UIValentineDayItemGiving>.Instance(false).HideBtnPanel(m_valentineDay, m_data.playerid, ITEMGIVINGTYPE.ITEMGIVINGTYPE_2);
        }
        else
        {
            IGameUI<UIValentineDayItemGiving>.Instance(true).ShowBtnPanel(m_valentineDay, m_data.playerid, ITEMGIVINGTYPE.ITEMGIVINGTYPE_2);
        }
    }
}
