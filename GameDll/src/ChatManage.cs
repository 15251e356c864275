using System.Collections;
using System.Collections.Generic;
using YunvaIM;

/// <summary>
/// Chat state shared by the chat screens, the main bottom bar and the battle comments: one ChatData
/// per view ("1" world, "2" system, "3" guild, "4" all private, otherwise a private partner's id),
/// the lines of the main bottom bar, the unread marks, the scrolling-comment (danmu) tables and the
/// voice SDK's state.
/// </summary>
static class ChatManage
{
	/// <summary>
	/// The view the open chat screen shows; "" when no chat screen is open.
	/// </summary>
	internal static string m_ChatLayerShowID = "";

	/// <summary>
	/// ChatData by view id (string).
	/// </summary>
	internal static Hashtable m_chatDataList = new Hashtable();

	/// <summary>
	/// The lines the main bottom bar shows, oldest first.
	/// </summary>
	internal static List<ChatInfo> m_mainChatManage = new List<ChatInfo>();

	internal static bool m_mainBottomChatRed = false;

	internal static bool m_firstSystemTips = false;

	/// <summary>
	/// Unread counts stop here; the badge then shows "99+".
	/// </summary>
	internal static int m_maxLength = 99;

	/// <summary>
	/// Voice SDK set-up results; 0 = ok. Non-zero until InitYaYaSdk has run.
	/// </summary>
	internal static int m_initYaYaSuccess = -1;

	internal static int m_loginYaYaSuccess = -1;

	// danmu (scrolling comments in dungeon battles)
	internal static Hashtable m_colorData = new Hashtable();
	internal static byte m_colorDanMu = 6;
	internal static EChatDanMuType m_sizeDanMuType = EChatDanMuType.ECHATDANMUTYPE_0;
	internal static List<int> m_DanMuFrameHight = new List<int>();
	internal static int m_showDanMuCount = 0;
	internal static int m_maxContentLength = 30;
	internal static List<string> m_onLineChatDanMuContentData = new List<string>();
	internal static List<string> m_danMuOldChatContentData = new List<string>();
	internal static List<string> m_danMuGongGongContentData = new List<string>();
	internal static Hashtable m_danMuChapterContentData = new Hashtable();

	private const int m_maxChatCount = 50;
	private const int m_maxMainChatCount = 20;
	private static MainBottom m_mainBottomUi = null;
	private static List<DanMuFrameConfig> m_danMuFrameConfig = new List<DanMuFrameConfig>();
	private static List<string> m_danMuNames = new List<string>();

	// what showPlayerInfo asked for, used when the player's data arrives
	private static TIAOZHAN_TYPE m_showPlayerType = TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL;
	private static UIManager.UICallBackDelegate m_showPlayerCloseCallBack = null;
	private static SHOWORHIDEPLAYERINFO m_showPlayerInfo = SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL;

	internal static void Init()
	{
		Network.Register(4097, OnChatRespone);
		Network.Register(4099, OnReplyChatPlayerInfo);
		Network.Register(4102, OnBarrageCache);

		for (int i = 1; i < 5; i++)
		{
			GetChatData(i.ToString());
		}

		LoadDanMuConfig();
		m_colorDanMu = (byte)ConfigManager.m_UserData.m_danMuColorId;
		m_sizeDanMuType = GetDanMuSizeType(ConfigManager.m_UserData.m_danMuSizeId);
	}

	/// <summary>
	/// Opens the battle comments in a dungeon battle while they are switched on.
	/// </summary>
	internal static void OnUpdate()
	{
		if (ConfigManager.m_UserData.m_chatDanMu && IsDanMuBattle() && IGameUI<UIBattleDanMu>.Instance(false) == null)
		{
			IGameUI<UIBattleDanMu>.Instance(true);
		}
	}

	internal static void setMainBottomUi(MainBottom ui)
	{
		m_mainBottomUi = ui;
	}

	internal static void deleteMainBottomUi()
	{
		m_mainBottomUi = null;
	}

	/// <summary>
	/// Gets the voice SDK ready; the voice buttons work on a device once both results are 0.
	/// </summary>
	internal static void InitYaYaSdk()
	{
		if (MonoSingleton<YunVaImSDK>.instance != null)
		{
			m_initYaYaSuccess = 0;
			m_loginYaYaSuccess = 0;
		}
	}

	/// <summary>
	/// Asks the server for a player's card; it opens when the answer (4099) arrives.
	/// </summary>
	internal static void showPlayerInfo(string playerId, TIAOZHAN_TYPE type = TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL, UIManager.UICallBackDelegate closeCallBack = null, SHOWORHIDEPLAYERINFO showOrHidePlayerInfo = SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL)
	{
		m_showPlayerType = type;
		m_showPlayerCloseCallBack = closeCallBack;
		m_showPlayerInfo = showOrHidePlayerInfo;
		CS_RequestChatPlayerInfo request = new CS_RequestChatPlayerInfo();
		request.playerid = playerId;
		Network.Send(request);
	}

	static void OnReplyChatPlayerInfo(GaldevioPacket p)
	{
		SC_ReplyChatPlayerInfo msg = new SC_ReplyChatPlayerInfo(p);
		IGameUI<UIChatPlayerInfo>.Instance(true).showPlayerInfo(msg.info, m_showPlayerType, m_showPlayerCloseCallBack, m_showPlayerInfo);
	}

	static void OnChatRespone(GaldevioPacket p)
	{
		SC_ChatRespone msg = new SC_ChatRespone(p);
		// Lines from a blocked player are dropped.
		if (msg.speakerid != RoleInfo.m_strGuid && FriendManager.GetBlackFriend(msg.speakerid) != null)
		{
			return;
		}
		ChatInfo info = new ChatInfo();
		info.m_type = (EChatType)msg.channeltype;
		info.m_playerId = msg.speakerid;
		info.m_playerName = msg.speaker;
		info.m_listenerId = msg.listenerid;
		info.m_listenerName = msg.listener;
		info.m_listenerColor = msg.listener_color;
		info.m_playerContent = msg.chatstring;
		info.m_faction = msg.faction;
		info.m_playerIcon = msg.icon;
		info.m_playerColor = msg.color;
		info.m_vip = msg.vip;
		info.m_level = msg.level;
		info.m_power = msg.power;
		info.m_titleId = msg.titleId;
		info.m_modelId = msg.modelId;
		info.m_tpLevel = msg.tplevel;
		info.m_recordPath = msg.recordpath;
		info.m_recordUrl = msg.recordurl;
		info.m_recordTime = msg.recordsec;

		if (info.m_type == EChatType.Barrage)
		{
			AddDanMuInfo(info);
			return;
		}
		AddChatInfo(info);
	}

	/// <summary>
	/// The comments the server kept from earlier battles.
	/// </summary>
	static void OnBarrageCache(GaldevioPacket p)
	{
		SC_BarrageCache msg = new SC_BarrageCache(p);
		for (int i = 0; i < msg.list.Count; i++)
		{
			AddOldChatDanMuInfo(msg.list[i]);
		}
	}

	/// <summary>
	/// Files a world, guild or private line under its view (a private line also under "4" and under
	/// the partner's id), counts it unread where it is not shown, and passes it to the open screens.
	/// </summary>
	internal static void AddChatInfo(ChatInfo info)
	{
		bool bSelf = info.m_playerId == RoleInfo.m_strGuid;
		switch (info.m_type)
		{
			case EChatType.EChatType_world:
				AddToChatData("1", info, bSelf);
				break;
			case EChatType.EChatType_guild:
				AddToChatData("3", info, bSelf);
				break;
			default:
				AddToChatData("4", info, bSelf);
				AddToChatData(bSelf ? info.m_listenerId : info.m_playerId, info, bSelf);
				break;
		}
		AddMainChatInfo(info);
		if (m_mainBottomUi != null)
		{
			m_mainBottomUi.AddChatInfo(info);
		}
		if (IGameUI<UINewChat>.Instance(false) != null)
		{
			IGameUI<UINewChat>.Instance(false).AddChatInfo(info);
		}
		if (IGameUI<UICommonChat>.Instance(false) != null)
		{
			IGameUI<UICommonChat>.Instance(false).AddChatInfo(info);
		}
		judgeMainRed();
	}

	/// <summary>
	/// A server announcement (channels 5 and 9) shown as a system speaker's line in world chat.
	/// </summary>
	internal static void AddChatInfo(TipsInfo tips)
	{
		ChatInfo info = new ChatInfo();
		info.m_type = EChatType.EChatType_world;
		info.m_playerId = "system";
		info.m_playerName = StringManager.GetString("MAINBOTTOM_SYSTEM");
		info.m_playerContent = tips.m_Content;
		AddChatInfo(info);
	}

	/// <summary>
	/// A client system message (channels 8 and 9) for the system view "2".
	/// </summary>
	internal static void AddChatSysTemInfo(TipsInfo tips)
	{
		ChatInfo info = new ChatInfo();
		info.m_type = EChatType.EChatType_system;
		info.m_playerId = "system";
		info.m_playerName = StringManager.GetString("MAINBOTTOM_SYSTEM");
		info.m_playerContent = tips.m_Content;
		AddToChatData("2", info, false);
		AddMainChatInfo(info);
		if (m_mainBottomUi != null)
		{
			m_mainBottomUi.AddChatInfoBySystem(info);
		}
		if (IGameUI<UINewChat>.Instance(false) != null)
		{
			IGameUI<UINewChat>.Instance(false).AddChatInfoBySystem(info);
		}
		if (IGameUI<UICommonChat>.Instance(false) != null)
		{
			IGameUI<UICommonChat>.Instance(false).AddChatInfoBySystem(info);
		}
	}

	/// <summary>
	/// The main bottom bar's mark (and the battle bar's) is lit while a guild or private view has
	/// unread lines.
	/// </summary>
	internal static void judgeMainRed()
	{
		m_mainBottomChatRed = false;
		foreach (DictionaryEntry entry in m_chatDataList)
		{
			string key = (string)entry.Key;
			ChatData chatData = (ChatData)entry.Value;
			if ((key == "3" || key.Length > 1) && chatData.m_showLeftRed > 0)
			{
				m_mainBottomChatRed = true;
				break;
			}
		}
		if (m_mainBottomUi != null && m_mainBottomUi.m_chatRed != null)
		{
			m_mainBottomUi.m_chatRed.SetVisible(m_mainBottomChatRed && OpenLimit.GetOpen(41));
		}
		if (IGameUI<BattleBottom>.Instance(false) != null)
		{
			IGameUI<BattleBottom>.Instance(false).ShowChatRedVisible(m_mainBottomChatRed);
		}
	}

	static ChatData GetChatData(string key)
	{
		ChatData chatData = (ChatData)m_chatDataList[key];
		if (chatData == null)
		{
			chatData = new ChatData();
			chatData.m_playerId = key;
			chatData.m_chatContent = new List<ChatInfo>();
			m_chatDataList[key] = chatData;
		}
		return chatData;
	}

	static void AddToChatData(string key, ChatInfo info, bool bSelf)
	{
		if (key == null || key.Length < 1)
		{
			return;
		}
		ChatData chatData = GetChatData(key);
		chatData.m_chatContent.Add(info);
		// A private view keeps its first line: it names the partner.
		while (chatData.m_chatContent.Count > m_maxChatCount)
		{
			chatData.m_chatContent.RemoveAt(key.Length > 1 ? 1 : 0);
		}
		if (!bSelf && m_ChatLayerShowID != key && chatData.m_showLeftRed < m_maxLength)
		{
			chatData.m_showLeftRed++;
		}
	}

	static void AddMainChatInfo(ChatInfo info)
	{
		m_mainChatManage.Add(info);
		if (m_mainChatManage.Count > m_maxMainChatCount)
		{
			m_mainChatManage.RemoveAt(0);
		}
	}

	#region danmu

	/// <summary>
	/// Tables: danmucolor.csv (id, colour as hex ARGB, diamond cost, two images), danmukeyframe.csv (flight paths
	/// as keyframe.csv: id, time, opacity, x, y, scale x, scale y, rotation), danmu.csv (id, stage
	/// id or 0 for every stage, "name&amp;size&amp;colour&amp;text") and danmuname.csv (id, a name for "#N").
	/// </summary>
	static void LoadDanMuConfig()
	{
		CSVReader reader = new CSVReader("config/danmucolor.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			ChatDanMuColorData data = new ChatDanMuColorData();
			data.m_id = reader.NextUInt();
			data.m_color = reader.NextHex();
			data.m_cost = reader.NextUInt();
			data.m_showIcon = reader.NextString();
			data.m_icon = reader.NextString();
			m_colorData[data.m_id] = data;
		}

		reader = new CSVReader("config/danmukeyframe.csv");
		DanMuFrameConfig frame = null;
		while (reader.IsValid() && reader.NextLine())
		{
			uint uid = reader.NextUInt();
			float time = reader.NextFloat();
			float opacity = reader.NextFloat();
			float x = reader.NextFloat();
			float y = reader.NextFloat();
			float sx = reader.NextFloat();
			float sy = reader.NextFloat();
			float rotate = reader.NextFloat();
			if (frame == null || frame.m_uID != uid)
			{
				frame = new DanMuFrameConfig();
				frame.m_uID = uid;
				frame.m_Config = new KeyFrameConverter();
				m_danMuFrameConfig.Add(frame);
			}
			frame.m_Config.SetKeyFrame(time, opacity, x, y, sx, sy, rotate);
		}

		reader = new CSVReader("config/danmu.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			reader.NextUInt();
			uint stage = reader.NextUInt();
			string content = reader.NextString();
			if (stage == 0)
			{
				m_danMuGongGongContentData.Add(content);
			}
			else
			{
				List<string> list = (List<string>)m_danMuChapterContentData[stage];
				if (list == null)
				{
					list = new List<string>();
					m_danMuChapterContentData[stage] = list;
				}
				list.Add(content);
			}
		}

		reader = new CSVReader("config/danmuname.csv");
		while (reader.IsValid() && reader.NextLine())
		{
			reader.NextUInt();
			m_danMuNames.Add(reader.NextString());
		}
	}

	static bool IsDanMuBattle()
	{
		if (IGameUI<BattleBottom>.Instance(false) == null || !OpenLimit.GetOpen(66u))
		{
			return false;
		}
		return BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal ||
			BattleManager.m_BattleType == BattleManager.EBattleType.DupElite ||
			BattleManager.m_BattleType == BattleManager.EBattleType.DupGeneral;
	}

	/// <summary>
	/// A comment sent in a battle: shown at once if the battle comments are up, else kept for the
	/// next battle; the sender's own comment confirms his send.
	/// </summary>
	static void AddDanMuInfo(ChatInfo info)
	{
		if (IGameUI<UIBattleDanMu>.Instance(false) != null)
		{
			IGameUI<UIBattleDanMu>.Instance(false).RefreshListData(info);
			AddOldChatDanMuInfo(info.m_playerContent);
		}
		else
		{
			m_onLineChatDanMuContentData.Add(info.m_playerContent);
		}
		if (info.m_playerId == RoleInfo.m_strGuid && IGameUI<UIChatDanMu>.Instance(false) != null)
		{
			IGameUI<UIChatDanMu>.Instance(false).ShendChatInfoResult(info);
		}
	}

	/// <summary>
	/// Keeps the latest m_maxContentLength comments for later battles.
	/// </summary>
	internal static void AddOldChatDanMuInfo(string content)
	{
		m_danMuOldChatContentData.Add(content);
		if (m_danMuOldChatContentData.Count > m_maxContentLength)
		{
			m_danMuOldChatContentData.RemoveAt(0);
		}
	}

	internal static string GetRandomName()
	{
		if (m_danMuNames.Count < 1)
		{
			return "";
		}
		return m_danMuNames[UnityEngine.Random.Range(0, m_danMuNames.Count)];
	}

	/// <summary>
	/// A copy of a random flight path whose row (the first frame's y) is free; the row stays taken
	/// until DeleteOneHightWay. When every row is taken any path is used.
	/// </summary>
	internal static KeyFrameConverter GetRandomConfig()
	{
		List<DanMuFrameConfig> free = new List<DanMuFrameConfig>();
		for (int i = 0; i < m_danMuFrameConfig.Count; i++)
		{
			KeyFrameConverter config = m_danMuFrameConfig[i].m_Config;
			if (config.m_FrameList.Count > 0 && !m_DanMuFrameHight.Contains((int)config.m_FrameList[0].m_fPosY))
			{
				free.Add(m_danMuFrameConfig[i]);
			}
		}
		if (free.Count < 1)
		{
			free.AddRange(m_danMuFrameConfig);
		}
		KeyFrameConverter result = new KeyFrameConverter();
		if (free.Count < 1)
		{
			return result;
		}
		KeyFrameConverter source = free[UnityEngine.Random.Range(0, free.Count)].m_Config;
		for (int i = 0; i < source.m_FrameList.Count; i++)
		{
			KeyFrameConverter.FrameMatrix frame = source.m_FrameList[i];
			result.SetKeyFrame(frame.m_fTime, frame.m_fOpacity, frame.m_fPosX, frame.m_fPosY, frame.m_fScaleX, frame.m_fScaleY, frame.m_fRotate);
		}
		if (result.m_FrameList.Count > 0)
		{
			m_DanMuFrameHight.Add((int)result.m_FrameList[0].m_fPosY);
		}
		return result;
	}

	internal static void DeleteOneHightWay(int posy)
	{
		m_DanMuFrameHight.Remove(posy);
	}

	internal static ChatDanMuColorData GetDanMuColorData(uint id)
	{
		return (ChatDanMuColorData)m_colorData[id];
	}

	internal static uint GetDanMuColor(uint id)
	{
		ChatDanMuColorData data = GetDanMuColorData(id);
		return data != null ? data.m_color : 0xffffffff;
	}

	internal static void setChatDanMuColor(uint id)
	{
		m_colorDanMu = (byte)id;
		ConfigManager.m_UserData.m_danMuColorId = (int)id;
		ConfigManager.WriteUserData();
		if (IGameUI<UIChatDanMu>.Instance(false) != null)
		{
			IGameUI<UIChatDanMu>.Instance(false).setChatDanMuColor();
		}
	}

	internal static void SetChatDanMuSize(EChatDanMuType type)
	{
		m_sizeDanMuType = type;
		switch (type)
		{
			case EChatDanMuType.ECHATDANMUTYPE_0: ConfigManager.m_UserData.m_danMuSizeId = 0; break;
			case EChatDanMuType.ECHATDANMUTYPE_1: ConfigManager.m_UserData.m_danMuSizeId = 1; break;
			case EChatDanMuType.ECHATDANMUTYPE_2: ConfigManager.m_UserData.m_danMuSizeId = 2; break;
		}
		ConfigManager.WriteUserData();
		if (IGameUI<UIChatDanMu>.Instance(false) != null)
		{
			IGameUI<UIChatDanMu>.Instance(false).setChatDanMuSize();
		}
	}

	static EChatDanMuType GetDanMuSizeType(int sizeId)
	{
		switch (sizeId)
		{
			case 1: return EChatDanMuType.ECHATDANMUTYPE_1;
			case 2: return EChatDanMuType.ECHATDANMUTYPE_2;
		}
		return EChatDanMuType.ECHATDANMUTYPE_0;
	}

	/// <summary>
	/// Switches the battle comments on or off (saved with the user data).
	/// </summary>
	internal static void SetChatDanMuVisible()
	{
		ConfigManager.m_UserData.m_chatDanMu = !ConfigManager.m_UserData.m_chatDanMu;
		ConfigManager.WriteUserData();
		if (!ConfigManager.m_UserData.m_chatDanMu && IGameUI<UIBattleDanMu>.Instance(false) != null)
		{
			IGameUI<UIBattleDanMu>.Instance(false).DestroyController();
		}
	}

	#endregion
}
