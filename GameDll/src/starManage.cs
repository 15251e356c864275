/*
 * Keeps the client-side state for a star-land feature: it loads five config tables, sends requests
 * for land, reward, technology and exploration actions, and turns each server reply into changes
 * to shared static state and open screens. Init registers every reply handler, loads the tables,
 * and then calls Clear, which sends the first requests. SetStar stores the main panel and its
 * position. Most later handlers read or edit that panel's self or friend snapshot, chosen by
 * m_showUiByType. The exploration reply stored in m_starSveverData is changed in place by later
 * replies and by the two one-second countdowns that OnUpdate advances each frame. Many handlers
 * reach m_uiStar and its snapshots directly, so they depend on SetStar and a land reply having
 * filled them first.
 */
using System.Collections.Generic;
using System.Collections;
using System;

internal static class StarManage
{

	/// <summary>
	/// Rows of jdxl.csv in file order. getStarExploitInfoByIdx scans this list linearly by m_id.
	/// </summary>
	internal static List<StarExploitInfo> m_starExploitInfo = new List<StarExploitInfo>();
	/// <summary>
	/// Rows of jdxlevent.csv in file order, searched the same way by getStarEventInfoByIdx.
	/// </summary>
	internal static List<StarEventInfo> m_starEventInfo = new List<StarEventInfo>();
	/// <summary>
	/// Friend list from the latest friend-list reply. Owner name and colour lookups read it,
	/// FriendStarBaoDongSort reorders it in place, and ClearData empties it.
	/// </summary>
	internal static List<OneFriend> m_friendlandlist = new List<OneFriend>();
	/// <summary>
	/// The main star panel, set by SetStar and nulled by ClearData. Land and reward replies write
	/// their snapshots into it.
	/// </summary>
	internal static UIStar m_uiStar = null;
	
	/// <summary>
	/// Panel position captured in SetStar, so showOrHideStarMain can put the panel back after
	/// parking it at 2000, 2000.
	/// </summary>
	internal static float	  m_uiStarPositionX = 0.0f;
	internal static float	  m_uiStarPositionY = 0.0f;
	/// <summary>
	/// Chooses which snapshot on m_uiStar the lookups and updates use. Land replies and
	/// backSelfStar set it, and ClearData resets it to type 0. Methods that test only for self
	/// treat type 0 like the friend view.
	/// </summary>
	internal static UIStarShowType m_showUiByType = UIStarShowType.UIStarShowType_0; 
	/// <summary>
	/// Land id saved by the last zhengYaBaoDong request and matched against lands when the success
	/// reply arrives. It is 0 after ClearData.
	/// </summary>
	private static byte m_zhengYaBaoDongID = 0;
	//是否显示红点
	internal static bool         m_isShowRed = false;
	//科技资料
	internal static Hashtable    m_StarKeJiData = new Hashtable();
	/// <summary>
	/// keji_base.csv rows keyed by a boxed uint technology id. Each value is a list of level rows.
	/// </summary>
	internal static Hashtable    m_StarKeJiStudyData = new Hashtable();
	/// <summary>
	/// Levels reported by the server, mapping a uint define id to a uint level. The list reply
	/// rebuilds it, and upgrade replies edit single entries.
	/// </summary>
	internal static Hashtable    m_severKeJiLevelData = new Hashtable();
	//探索资料
	internal static Hashtable    m_starTanSuoData = new Hashtable();
	//服务器数据
	internal static SC_JDPU_OpenUI m_starSveverData = null;
	/// <summary>
	/// One-second accumulator for the EndCDSec countdown. A positive value means the countdown
	/// runs. Each open-UI reply sets it to 1.0, and it becomes 0 when EndCDSec runs out.
	/// </summary>
	internal static float m_starKaiCaiAddTime = 0.0f;
	/// <summary>
	/// Same kind of accumulator for the defBuffCD countdown. It stops at 0 once defBuffCD is below
	/// 1.
	/// </summary>
	internal static float m_fangYuYaoJiAddTime = 0.0f;
	/// <summary>
	/// One-shot flag. The next invite-list reply that finds it true opens the invite screen and
	/// resets it.
	/// </summary>
	internal static bool m_openYaoQing = false;
	//巡逻消耗限制表
	internal static StarXunLuoCast[] m_castXunLuo = new StarXunLuoCast[3];

	/// <summary>
	/// Must run before any request, so that every reply finds its handler. Handlers are keyed by
	/// MSG id, and each one parses its packet itself.
	/// </summary>
	internal static void Init()
	{
		Network.Register((int)MSG.MSG_SC_OPEN_JDXL		,new Network.NetworkMessageCallBack(OnUpdateAllStarInfoResult) );
		Network.Register((int)MSG.MSG_SC_OPEN_FRIEND_LIST	,new Network.NetworkMessageCallBack(OnUpdateAllFriendInfoResult) );
		Network.Register((int)MSG.MSG_SC_OPEN_JDXL_LAND	,new Network.NetworkMessageCallBack(OnUpdateStarJdxlLand) );
		Network.Register((int)MSG.MSG_SC_JDXL_SHOWALLENC	,new Network.NetworkMessageCallBack(OnUpdateStarAllAwards) );
		Network.Register((int)MSG.MSG_SC_JDXL_GETALLENC	,new Network.NetworkMessageCallBack(OnUpdateStarGetAllAwardsFromSever) );
		Network.Register((int)MSG.MSG_SC_ZHENYABAODAO		,new Network.NetworkMessageCallBack(OnUpdateStarBaoDongFromSever) );
        Network.Register((int)MSG.MSG_SC_JDXL_SAVERECORD, new Network.NetworkMessageCallBack(OnUpdateJdxlSaveReocrd));
        Network.Register((int)MSG.MSG_SC_JDXL_YIJIXIULIAN, new Network.NetworkMessageCallBack(OnUpdateJdxlYiJiXiuLian));
		Network.Register((int)MSG.MSG_SC_JDXL_KEJI_LIST, new Network.NetworkMessageCallBack(OnUpdateJdxlkejiList));
		Network.Register((int)MSG.MSG_SC_JDXL_KEJI_UPLEVEL, new Network.NetworkMessageCallBack(OnUpdateJdxlkejiUpLevel));
        Network.Register((int)MSG.MSG_SC_JDPU_OPENUI, new Network.NetworkMessageCallBack(OnUpdateJdxlJDPUOpenUI));
        Network.Register((int)MSG.MSG_SC_JDPU_SCANONCE, new Network.NetworkMessageCallBack(OnUpdateJdxlTanSuo));
        Network.Register((int)MSG.MSG_SC_JDPU_ENDBATTLE, new Network.NetworkMessageCallBack(OnUpdateJDPUEndBattle));

		Network.Register((int)MSG.MSG_SC_JDPU_GET_MYYAOQINGLIST, new Network.NetworkMessageCallBack(OnUpdateGetMyYaoqinglist));
		Network.Register((int)MSG.MSG_SC_JDPU_ACCEPT_YAOQING, new Network.NetworkMessageCallBack(OnUpdateAcceptYaoqing));
		Network.Register((int)MSG.MSG_SC_JDPU_SendRedPoint, new Network.NetworkMessageCallBack(OnUpdateSendRedPoint));

		// The tables must be loaded before Clear sends its requests, because the replies look up
		// jdxl_pub.csv entries.
		getData(); 
		// With 0, the first land reply skips every screen branch in OnUpdateAllStarInfoResult, as
		// long as the reply carries the same 0. It then only runs getJudgeRed for the player's own
		// lands.
		Clear(0); 
	}
	/// <summary>
	/// Clear runs before the new panel is stored because ClearData nulls m_uiStar. The panel
	/// position is saved here so showOrHideStarMain can restore it after parking the panel off
	/// screen.
	/// </summary>
	internal static void SetStar(UIStar star)
	{
		Clear(1);
		// A null panel still clears state and sends the requests, and it leaves m_uiStar null.
		if(star != null)
		{
            m_uiStar = star;
            m_uiStarPositionX = star.m_uiPanel.m_fX;
            m_uiStarPositionY = star.m_uiPanel.m_fY;
		}
	}

	/// <summary>
	/// Clears per-screen state, then requests the player's own land. It asks for the exploration
	/// state only once per session, while m_starSveverData is still null. Code 10 makes the reply
	/// store data without moving any screen.
	/// </summary>
	internal static void Clear(uint isOpenUi = 1)
	{
		// Runs before the requests, so replies arriving later find a reset view type and an empty
		// friend list.
		ClearData();
        if(m_starSveverData == null)
        {
            if (OpenLimit.GetOpen((uint)eOpenLimitType.eOpenLimit_JINDIPUTAO))
            {
                Network.Send(new CS_JDPU_OpenUI() { isOpenUI = 10 });
            }
        }
        getDataForPlayerGuid(RoleInfo.m_strGuid, isOpenUi);
        if (OpenLimit.GetOpen((uint)eOpenLimitType.eOpenLimit_JINDIPUTAO))
        {
            // The invite list is requested on every Clear while the feature is open. Its reply
            // updates the invite button and red dot.
            CS_JDPU_GetMyYaoqinglist call = new CS_JDPU_GetMyYaoqinglist();
            Network.Send(call);
        }
	}

	/// <summary>
	/// Resets only per-screen state. The tables, technology levels and m_starSveverData survive,
	/// which is why Clear can test m_starSveverData to request the exploration state once.
	/// </summary>
	internal static void ClearData()
	{
		m_uiStar = null;
		m_zhengYaBaoDongID = 0;
		m_isShowRed = false;
		if(m_friendlandlist != null)
		{
			m_friendlandlist.Clear();
		}
		m_showUiByType = UIStarShowType.UIStarShowType_0;
	}
	/// <summary>
	/// 获取csv数据
	/// </summary>
	private static void getData()
	{
		// Each table is cleared before reading, so calling getData again replaces the data instead
		// of appending to it.
		m_starExploitInfo.Clear();
		CSVReader reader = new CSVReader( "config/jdxl.csv" );
		while (reader.NextLine())
		{
			StarExploitInfo tempInfo = new StarExploitInfo();
			// Fields are read in column order. Adding or moving a column in jdxl.csv needs the
			// same change to this sequence of Next calls.
			tempInfo.m_id					= reader.NextUInt();
			tempInfo.m_gailv				= reader.NextUInt();
			tempInfo.m_monsterId			= reader.NextUInt();
			tempInfo.m_awards				= reader.NextString();
			tempInfo.m_wujiang_awards		= reader.NextString();
			tempInfo.m_item_awards			= reader.NextString();
			tempInfo.m_des_id				= reader.NextUInt();             
			tempInfo.m_boss_chat			= reader.NextString();  
			tempInfo.m_upLimit_awards		= reader.NextString();           
			tempInfo.m_boss_id				= reader.NextUInt();            
			tempInfo.m_fire					= reader.NextUInt();                 
			tempInfo.m_boss_name			= reader.NextString();          
			tempInfo.m_boss_quilty			= reader.NextUInt();          
			tempInfo.m_starName				= reader.NextString();
			m_starExploitInfo.Add(tempInfo);
		}
		m_starEventInfo.Clear();
		// The same CSVReader variable is reused for each later table. Each table is read to its
		// end before the next one opens.
		reader = new CSVReader( "config/jdxlevent.csv" );
		while (reader.NextLine())
		{
			StarEventInfo tempInfo = new StarEventInfo();
			tempInfo.m_id					= reader.NextUInt();
			tempInfo.m_EventType			= reader.NextUInt();
			tempInfo.m_landId				= reader.NextUInt();
			tempInfo.m_enctype				= reader.NextUInt();
			tempInfo.m_defineid				= reader.NextUInt();
			tempInfo.m_num				    = reader.NextUInt();             
			tempInfo.m_odds				    = reader.NextUInt();  
			tempInfo.m_desc				    = reader.NextUInt();           
			m_starEventInfo.Add(tempInfo);
		}
		//科技
		m_StarKeJiData.Clear();
		reader = new CSVReader("config/keji.csv");
		while (reader.NextLine())
		{
			StarKeJiInfo tempInfo = new StarKeJiInfo();
			tempInfo.m_defineid = reader.NextUInt();
			tempInfo.m_landId = reader.NextUInt();
			tempInfo.m_KeJiType = reader.NextUInt();
			tempInfo.m_name = reader.NextString();
			tempInfo.m_icon = reader.NextString();

			// Technologies are grouped by land id, keeping file order. A duplicate define id is
			// added twice.
			List<StarKeJiInfo> childDatas;
			if (m_StarKeJiData.ContainsKey(tempInfo.m_landId))
			{
				childDatas = (List<StarKeJiInfo>)m_StarKeJiData[tempInfo.m_landId];
				if (childDatas != null) childDatas.Add(tempInfo);
			}
			else
			{
				childDatas = new List<StarKeJiInfo>();
				childDatas.Add(tempInfo);
				// The key is the boxed uint land id, so getStarKeJiInfoByIdx finds a group only
				// when it is given a uint.
				m_StarKeJiData.Add(tempInfo.m_landId, childDatas);
			}
		}

		m_StarKeJiStudyData.Clear();
		reader = new CSVReader("config/keji_base.csv");
		while (reader.NextLine())
		{
			StarKeJiStudyInfo tempInfo = new StarKeJiStudyInfo();
			tempInfo.m_defineid = reader.NextUInt();
			tempInfo.m_KeJiId = reader.NextUInt();
			tempInfo.m_limit = reader.NextUInt();
			tempInfo.m_cast = reader.NextUInt();
			tempInfo.m_award = reader.NextString();
			tempInfo.m_des = reader.NextString();

			// Study levels are grouped by technology id in file order. The list position therefore
			// equals level - 1, and the list length is the maximum level.
			List<StarKeJiStudyInfo> childDatas;
			if (m_StarKeJiStudyData.ContainsKey(tempInfo.m_KeJiId))
			{
				childDatas = (List<StarKeJiStudyInfo>)m_StarKeJiStudyData[tempInfo.m_KeJiId];
				if (childDatas != null) childDatas.Add(tempInfo);
			}
			else
			{
				childDatas = new List<StarKeJiStudyInfo>();
				childDatas.Add(tempInfo);
				m_StarKeJiStudyData.Add(tempInfo.m_KeJiId, childDatas);
			}
		}

		m_starTanSuoData.Clear();
		reader = new CSVReader("config/jdxl_pub.csv");
		while (reader.NextLine())
		{
			StarTanSuoInfo tempInfo = new StarTanSuoInfo();
			tempInfo.m_defineid = reader.NextUInt();
			tempInfo.m_type = reader.NextUInt();
			tempInfo.m_firstReward = reader.NextString(); ;
			tempInfo.m_timeReward = reader.NextString() ;
			tempInfo.m_time = reader.NextUInt();
			tempInfo.m_endTime = reader.NextUInt();
			tempInfo.m_des = reader.NextString();
			tempInfo.m_name = reader.NextString();
			tempInfo.m_icon = reader.NextUInt();
			// Hashtable.Add throws if jdxl_pub.csv repeats a define id.
			m_starTanSuoData.Add(tempInfo.m_defineid, tempInfo);
		}

		// Only the first three rows of jdxlcost.csv are kept, matching m_castXunLuo's length;
		// later rows are ignored. Each of the three cost fields is split on '-'. Part 0 is the
		// type and part 2 the amount, and part 1 is skipped. A field with fewer than three parts
		// throws.
		int index = 0;
		CSVReader readerCast = new CSVReader( "config/jdxlcost.csv" );
		while (readerCast.NextLine())
		{
			StarXunLuoCast tempInfo = new StarXunLuoCast();
			tempInfo.m_defiendId = readerCast.NextUInt();
			string tempString = readerCast.NextString();
			string[] tempArray = tempString.Split('-');
			tempInfo.castType[0] = Convert.ToUInt32(tempArray[0]);
			tempInfo.castNum[0] = Convert.ToUInt32(tempArray[2]);
			tempString = readerCast.NextString();
			tempArray = tempString.Split('-');
			tempInfo.castType[1] = Convert.ToUInt32(tempArray[0]);
			tempInfo.castNum[1] = Convert.ToUInt32(tempArray[2]);
			tempString = readerCast.NextString();
			tempArray = tempString.Split('-');
			tempInfo.castType[2] = Convert.ToUInt32(tempArray[0]);
			tempInfo.castNum[2] = Convert.ToUInt32(tempArray[2]);
			m_castXunLuo[index] = tempInfo;
			// Stops after filling index 2, so the array is never overrun. With fewer than three
			// rows, the remaining slots stay null.
			if(index >= (m_castXunLuo.Length - 1))break;
			index ++;
		}
	}
	/// <summary>
	/// Called each frame. It advances both countdowns by GameRoot.m_fTimeSinceLastFrame. The end
	/// timer goes first, so on a tick where it runs out, its isOpenUI 11 request is sent before the
	/// defence countdown moves in the same frame.
	/// </summary>
	internal static void OnUpdate()
    {
		CalculateKaiCaiLiftTime();
		CalculateKaiCaiFangYuYaoJiTime();
	}
	/// <summary>
	/// Returns null for an id with no jdxl_pub.csv row. The key must be a uint: Hashtable compares
	/// boxed keys by type and value, so a boxed int with the same number does not match.
	/// </summary>
	internal static StarTanSuoInfo GetTanSuoInfoByIdx(uint idx)
	{
		StarTanSuoInfo info = null;
		if (m_starTanSuoData.ContainsKey(idx))  info = (StarTanSuoInfo)m_starTanSuoData[idx];
		return info;
	}
	/// <summary>
	/// 科技信息
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	internal static List<StarKeJiInfo> getStarKeJiInfoByIdx(uint idx)
	{
		List<StarKeJiInfo> info = null;
		// Returns the list object held in the table, so a caller that changes it changes
		// m_StarKeJiData. The result is null when the land id has no technologies.
		if (m_StarKeJiData.ContainsKey(idx))  info = (List<StarKeJiInfo>)m_StarKeJiData[idx];
		return info;
	}

	internal static List<StarKeJiStudyInfo> getStarKeJiStudyInfoByIdx(uint keJiIdx)
	{
		List<StarKeJiStudyInfo> info = null;
		// Same lookup for level rows. The list's order is the level order from keji_base.csv.
		if (m_StarKeJiStudyData.ContainsKey(keJiIdx))  info = (List<StarKeJiStudyInfo>)m_StarKeJiStudyData[keJiIdx];
		return info;
	}
    internal static uint GetKeJiMaxLevel(uint defindid)
    {
        uint level = 0;
		List<StarKeJiStudyInfo> infoList = getStarKeJiStudyInfoByIdx(defindid);
		// The maximum level is the number of rows for the technology, so keji_base.csv must hold
		// one row per level. An unknown id gives 0.
		if (infoList != null) level = (uint)infoList.Count;
        return level;
    }
	/// <summary>
	/// Levels start at 1. A level above the row count returns null. Level 0 passes the bounds check
	/// and indexes at -1, which throws.
	/// </summary>
	internal static StarKeJiStudyInfo GetStarKeJiStudyInfoByLevel(uint defindid, uint level)
	{
		StarKeJiStudyInfo info = null;
		List<StarKeJiStudyInfo> infoList = getStarKeJiStudyInfoByIdx(defindid);
		// With 5 rows, level 5 reads index 4, level 6 fails the bounds check and returns null, and
		// an unknown id also returns null.
		if (infoList != null) if (infoList.Count >= level) info = infoList[(int)level - 1];
		return info;
	}

	/// <summary>
	/// Returns 0 for technologies the server has not listed.
	/// </summary>
	internal static uint GetKeJiLevel(uint defindid)
	{
		uint level = 0;
		// The cast to uint matches the uint values that both update handlers store.
		if (m_severKeJiLevelData.ContainsKey(defindid)) level = (uint)m_severKeJiLevelData[defindid];
		return level;
	}
	/// <summary>
	/// 探索信息
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	internal static StarExploitInfo getStarExploitInfoByIdx(int idx)
	{
		StarExploitInfo starexploitinfo = null;
		// Linear scan in file order, where the first row with a matching id wins and null means no
		// match. m_id is uint and idx is int, so both widen to long, and a negative idx never
		// matches.
		for (int i = 0; i < m_starExploitInfo.Count; ++i)
		{
			if(m_starExploitInfo[i].m_id == idx)
			{
				starexploitinfo = m_starExploitInfo[i];
				break;
			}
		}
		return starexploitinfo;
	}
	
	internal static StarEventInfo getStarEventInfoByIdx(int idx)
	{
		// Same first-match scan over the event rows from jdxlevent.csv.
		StarEventInfo starexploitinfo = null;
		for (int i = 0; i < m_starEventInfo.Count; ++i)
		{
			if(m_starEventInfo[i].m_id == idx)
			{
				starexploitinfo = m_starEventInfo[i];
				break;
			}
		}
		return starexploitinfo;
	}
	/// <summary>
	/// 获得所有好友信息
	/// </summary>
	/// <param name="p"></param>
	internal static void OnUpdateAllFriendInfoResult(GaldevioPacket p)
	{
		SC_OpenFriendList msg = new SC_OpenFriendList(p);
		if (msg != null)
		{
			// The list is replaced as a whole, so friends missing from this reply drop out. Owner
			// lookups for later land replies read this list.
			m_friendlandlist.Clear();
			for(int i = 0 ; i < msg.friendlandlist.Count; ++i)
			{
				OneFriend ofriend = new OneFriend();
				ofriend.guid		    = msg.friendlandlist[i].guid;
				ofriend.name			= msg.friendlandlist[i].name;
				ofriend.level			= msg.friendlandlist[i].level;
				ofriend.vip				= msg.friendlandlist[i].vip;
				ofriend.color			= msg.friendlandlist[i].color;
				ofriend.icon			= msg.friendlandlist[i].icon;
				ofriend.total			= msg.friendlandlist[i].total;
				ofriend.xiulian			= msg.friendlandlist[i].xiulian;
				ofriend.bdnum			= msg.friendlandlist[i].bdnum;
				ofriend.offlinetime     =  msg.friendlandlist[i].offlinetime;
				m_friendlandlist.Add(ofriend);
			}
			//刷新界面
            IGameUI<UIStarFriends>.Instance(true).showFriendsInfo();
		}
	}
	/// <summary>
	/// Puts friends with riots (bdnum &gt; 0) first, and the rest after. Each group is sorted by
	/// SortFunction.
	/// </summary>
	internal static void FriendStarBaoDongSort()
	{
		// The first list collects friends with bdnum above 0 and the second collects the rest, so
		// the bdnum group ends up in front after both are appended.
		List<OneFriend> tempOneFriendList1 = new List<OneFriend>();
		List<OneFriend> tempOneFriendList2 = new List<OneFriend>();
		for (int i = 0; i < m_friendlandlist.Count; ++i)
		{
			if (m_friendlandlist[i].bdnum > 0)
			{
				tempOneFriendList1.Add(m_friendlandlist[i]);
			}
			else
			{
				tempOneFriendList2.Add(m_friendlandlist[i]);
			}
		}
		// List.Sort is not a stable sort, so friends that SortFunction ranks equal may change
		// order from one call to the next.
		tempOneFriendList1.Sort(SortFunction);
		tempOneFriendList2.Sort(SortFunction);
		m_friendlandlist.Clear();
		m_friendlandlist.AddRange(tempOneFriendList1);
		m_friendlandlist.AddRange(tempOneFriendList2);
	}
	/// <summary>
	/// Friends with offlinetime below 1 come first. The others follow with the larger offlinetime
	/// first. Two friends with offlinetime below 1 compare as equal.
	/// </summary>
	private static int SortFunction(OneFriend a, OneFriend b)
	{
		int value = 0;
        // For example, with offlinetime 0 against 50, a = 0 gives -1 and a goes first. With 30
        // against 50, the result is 50.CompareTo(30), which is positive, so the 50 friend goes
        // first.
        if (b.offlinetime < 1 && a.offlinetime >= 1)
		{
			value = 1;
        }
        else if (a.offlinetime < 1 && b.offlinetime >= 1)
		{
			value = -1;
        }
        else if (a.offlinetime < 1 && b.offlinetime < 1)
		{
			value = 0;
        }
		else
		{
            value = b.offlinetime.CompareTo(a.offlinetime);
		}
		return value;
	}
	/// <summary>
	/// When a guid appears more than once, the last match wins. An unknown guid gives "no name", or
	/// colour 0 in the colour lookup.
	/// </summary>
	private static string getFriendNameByID(string guid)
	{
		string name = "no name";
		for(int i = 0 ; i < m_friendlandlist.Count;++i)
		{
			if(m_friendlandlist[i].guid == guid)
			{
				name = m_friendlandlist[i].name; 
			}
		}
		return name;
	}
	private static byte getFriendColorByID(string guid)
	{
		byte color = 0;
		for(int i = 0 ; i < m_friendlandlist.Count;++i)
		{
			if(m_friendlandlist[i].guid == guid)
			{
				color = m_friendlandlist[i].color; 
			}
		}
		return color;
	}
	/// <summary>
	/// 获得数据
	/// </summary>
	/// <param name="playerGuid"></param>
	internal static void getDataForPlayerGuid(string playerGuid, uint isOpenUi = 1)
	{
		// isOpenUi is sent with the request, and the reply's isOpenUI decides what happens. A
		// nonzero value lets OnUpdateAllStarInfoResult fill, open or refresh the star screen,
		// while 0 only updates red dots for the player's own land.
		CS_OpenJdxl call = new CS_OpenJdxl();
		call.targetid = playerGuid;
		call.isOpenUI = isOpenUi;
		Network.Send(call);
	}

	/// <summary>
	/// 获得所有星的信息
	/// </summary>
	/// <param name="p"></param>
	internal static void OnUpdateAllStarInfoResult(GaldevioPacket p)
	{
		SC_OpenJdxl msg = new SC_OpenJdxl(p);
		if (msg != null)
		{
			//处理包体，存储消息
			SameOneStarInfo sameoneStarInfo = new SameOneStarInfo();
			sameoneStarInfo.m_friendtimes = msg.friendtimes;
			sameoneStarInfo.m_openui	  = msg.openui;
			sameoneStarInfo.m_targetid	  = msg.targetid;
			// Name and colour come from the friend list. For the player's own land, or for a
			// friend whose entry is not loaded, they fall back to "no name" and 0.
			sameoneStarInfo.m_name		  = getFriendNameByID(msg.targetid);
			sameoneStarInfo.m_color		  = getFriendColorByID(msg.targetid);
			List<StarLandInfo> llandlist = new List<StarLandInfo>();
			for(int i = 0; i < msg.landlist.Count; ++i)
			{
				// Null entries are skipped, so a land's position in the snapshot can differ from
				// its position in the packet.
				if(msg.landlist[i] != null)
				{
					StarLandInfo slanDinfo = new StarLandInfo();
					slanDinfo.m_landid			= msg.landlist[i].landid;
					slanDinfo.m_open			= msg.landlist[i].open;
					slanDinfo.m_gain			= msg.landlist[i].gain;
					slanDinfo.m_lefttime		= msg.landlist[i].lefttime;
					slanDinfo.m_bd				= msg.landlist[i].bd;
					slanDinfo.m_targetid		= msg.targetid;
					slanDinfo.m_guid			= msg.landlist[i].guid;
					slanDinfo.m_xltype			= msg.landlist[i].xltype;
					slanDinfo.m_timetype		= msg.landlist[i].timetype;
					// m_defendId is not read from the packet and starts at 0 for every land.
					slanDinfo.m_defendId        = 0;
					llandlist.Add(slanDinfo);
				}
			}
			sameoneStarInfo.m_landlist = llandlist;
			// The branches are tried in order. An existing panel takes the reply first. If there
			// is none, an open menu or exploration screen creates the panel. Otherwise only the
			// red dots change. Each screen branch needs a nonzero isOpenUI.
			if(m_uiStar != null && msg.isOpenUI != 0)
			{
				// A reply for the player's own guid fills the self snapshot, and any other guid
				// fills the friend snapshot. The view type is set to match, so later lookups read
				// the snapshot just written.
				if(msg.targetid == RoleInfo.m_strGuid)
				{
					m_uiStar.m_selfStarInfo = sameoneStarInfo;
					m_showUiByType = UIStarShowType.UIStarShowType_self;
				}
				else
				{
					m_uiStar.m_friendStarInfo = sameoneStarInfo;
					m_showUiByType = UIStarShowType.UIStarShowType_friend;
				}
				m_uiStar.m_addTime = 0;
				//刷新界面
				if(IGameUI<UIStarFriends>.Instance(false) != null)
				{
                    // The friend list screen is closed once the panel holds the newly loaded land.
                    IGameUI<UIStarFriends>.Instance(false).DestroyController();
				}
				m_uiStar.refreshStarUi();
			}
			else if (IGameUI<UIStarMenu>.Instance(false) != null && msg.isOpenUI != 0)
			{
				// After the panel is created, m_uiStar is tested again, and the snapshot is
				// written only when the field is set.
				IGameUI<UIStar>.Instance(true);
				if(m_uiStar != null )
				{
					m_uiStar.m_selfStarInfo = sameoneStarInfo;
					m_showUiByType = UIStarShowType.UIStarShowType_self;
					m_uiStar.m_addTime = 0;
					m_uiStar.refreshStarUi();
				}
				//刷新界面
				IGameUI<UIStarMenu>.Instance(false).DestroyController();
			}
			else if (IGameUI<UIStarTanSuo>.Instance(false) != null && msg.isOpenUI != 0)
			{
				//主界面
				if (m_starSveverData.isOpenUI != 6)
				{
					// The stored exploration reply is checked here, and when its code was 6 the
					// whole branch is skipped, so the exploration screen stays open and no panel
					// is created.
					IGameUI<UIStar>.Instance(true);
					if(m_uiStar != null )
					{
						m_uiStar.m_selfStarInfo = sameoneStarInfo;
						m_showUiByType = UIStarShowType.UIStarShowType_self;
						m_uiStar.m_addTime = 0;
						//刷新界面
						m_uiStar.refreshStarUi();
					}
					//刷新界面
					IGameUI<UIStarTanSuo>.Instance(false).DestroyController();
				}
			}
			else
			{
				// Red dots are recomputed only from the player's own lands. A friend's reply with
				// isOpenUI 0 changes nothing.
				if(msg.targetid == RoleInfo.m_strGuid)
				{
					getJudgeRed(llandlist);
				}
			}

		}
	}
	/// <summary>
	/// Assumes the star panel and the snapshot for the current view are loaded.
	/// </summary>
	internal static uint getBaoDongZhengYaTimes()
	{
		uint times = 0;
		// Any view type other than self, including type 0 after ClearData, reads the friend
		// snapshot.
		if(m_showUiByType == UIStarShowType.UIStarShowType_self)
		{
			times = m_uiStar.m_selfStarInfo.m_friendtimes;
		}
		else
		{
			times = m_uiStar.m_friendStarInfo.m_friendtimes;
		}
		return times;
	}
	internal static void backSelfStar()
	{
		// Only changes which snapshot is read and redraws. The self snapshot stays as the last
		// own-land reply left it, and no request is sent.
		m_showUiByType = UIStarShowType.UIStarShowType_self;
		m_uiStar.refreshStarUi();
	}
	internal static string getLandPlayerUUID()
	{
		// Stays empty when the panel or the snapshot for the current view is missing. Callers pass
		// the result on as a target guid.
		string uuid = "";
		if(m_showUiByType == UIStarShowType.UIStarShowType_self)
		{
			if(m_uiStar != null && m_uiStar.m_selfStarInfo != null)
			{
				uuid = m_uiStar.m_selfStarInfo.m_targetid;
			}
		}
		else
		{
			if(m_uiStar != null && m_uiStar.m_friendStarInfo != null)
			{
				uuid = m_uiStar.m_friendStarInfo.m_targetid;
			}
		}
		return uuid;
	}
	//挑战解地
	internal static void tiaoZhanStar(byte landId)
	{
		CS_GainJinDi call = new CS_GainJinDi();
		call.landid = landId;
		Network.Send(call);
	}
	internal static void addPartnerXunLuo(byte landId,byte type,byte vipType,string uuid)
	{
		// type goes to timetype and vipType goes to xltype, the same two fields that the land list
		// reports for each land.
		CS_JinDiXiuLian call = new CS_JinDiXiuLian();
		call.landid = landId;
		call.timetype = type;
		call.xltype = vipType; 
		call.guid = uuid;
		Network.Send(call);
	}
	internal static void getStarJdxlLand(uint landId,string uuid)
	{
		// The reply arrives in OnUpdateStarJdxlLand, which opens or refreshes the patrol check
		// screen.
		CS_OpenJdxlLand call = new CS_OpenJdxlLand();
		call.landid = landId;
		call.targetid = uuid;
		Network.Send(call);
	}
	/// <summary>
	/// Searches only the snapshot for the current view, and returns null if the land is absent.
	/// </summary>
	internal static StarLandInfo getStarLandInfoByLandID(uint landId)
	{
		StarLandInfo islandinfo = null;
		if(m_showUiByType == UIStarShowType.UIStarShowType_self)
		{
			// Returns the snapshot's own land object and not a copy, so a caller that edits it
			// changes what refreshStarUi draws.
			for(int i = 0; i < m_uiStar.m_selfStarInfo.m_landlist.Count; ++i)
			{
				if(m_uiStar.m_selfStarInfo.m_landlist[i].m_landid == landId)
				{
					islandinfo = m_uiStar.m_selfStarInfo.m_landlist[i];
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < m_uiStar.m_friendStarInfo.m_landlist.Count; ++i)
			{
				if(m_uiStar.m_friendStarInfo.m_landlist[i].m_landid == landId)
				{
					islandinfo = m_uiStar.m_friendStarInfo.m_landlist[i];
					break;
				}
			}
		}
		return islandinfo;
	}
	/// <summary>
	/// 巡逻返回信息
	/// </summary>
	/// <param name="p"></param>
	internal static void OnUpdateStarJdxlLand(GaldevioPacket p)
	{
		SC_OpenJdxlLand msg = new SC_OpenJdxlLand(p);
		if(msg != null)
		{
			UIStarXunLuoCheckInfo uistarXunLuoInfo = new UIStarXunLuoCheckInfo();
			List<UIStarXunLuoCheckEventInfo> uistarEventList = new List<UIStarXunLuoCheckEventInfo>();
			int i;
			// Each event is copied into the UI's own event type, in packet order.
			for( i = 0; i < msg.eventlist.Count;++i)
			{
				UIStarXunLuoCheckEventInfo tempUiEventInfo =  new UIStarXunLuoCheckEventInfo();//事件
				tempUiEventInfo.m_time	        =	msg.eventlist[i].time;     
				tempUiEventInfo.m_id				=	msg.eventlist[i].id;     
				tempUiEventInfo.m_playername	    =	msg.eventlist[i].playername;   
				tempUiEventInfo.m_bdevent			=	msg.eventlist[i].bdevent;  
				tempUiEventInfo.m_defineid		=	msg.eventlist[i].defineid; 
				tempUiEventInfo.m_num				=	msg.eventlist[i].num;
				uistarEventList.Add(tempUiEventInfo);
			}
			uistarXunLuoInfo.m_landid		=		msg.landid;               
			uistarXunLuoInfo.m_lefttime		=		msg.lefttime;             
			uistarXunLuoInfo.m_nexttime		=		msg.nexttime;             
			uistarXunLuoInfo.m_bd			=		msg.bd;                   
			uistarXunLuoInfo.m_wjdefineid	=		msg.wjdefineid;           
			uistarXunLuoInfo.m_eventlist	=		uistarEventList;		 	//list<jdxlcheckevent>  
			uistarXunLuoInfo.m_guid		    =		msg.guid;                        
			uistarXunLuoInfo.m_tplevel		=		msg.tplevel;              
			uistarXunLuoInfo.m_timetype		=		msg.timetype;             
			uistarXunLuoInfo.m_enclist		=		msg.enclist;      
			// In the self view, the matching land's lefttime and bd are written into the snapshot,
			// so the panel and the check screen agree. Other views skip this and test lefttime
			// instead.
			if(m_showUiByType == UIStarShowType.UIStarShowType_self)
			{
				for(i = 0; i < m_uiStar.m_selfStarInfo.m_landlist.Count; ++i)
				{
					if(m_uiStar.m_selfStarInfo.m_landlist[i].m_landid == msg.landid)
					{
						m_uiStar.m_selfStarInfo.m_landlist[i].m_lefttime = msg.lefttime;
						m_uiStar.m_selfStarInfo.m_landlist[i].m_bd = msg.bd;
						break;
					}
				}
				m_uiStar.refreshStarUi();
			}
			else if(msg.lefttime < 0) 
			{
				// A negative lefttime on a land outside the self view shows a tip and reloads that
				// land owner's list instead of showing the check screen. The default isOpenUi of 1
				// lets the reply refresh the panel.
				TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_3"),2.0f, false);
				getDataForPlayerGuid(getLandPlayerUUID());
				return;
			}
			// The add screen and the patrol screen are closed before the check screen gets the new
			// data.
			if(IGameUI<UIStarAddKaiCai>.Instance(false) != null)
			{
				if(IGameUI<UIStarAddKaiCai>.Instance(false) != null)
				{
                    IGameUI<UIStarAddKaiCai>.Instance(false).DestroyController();
				}
			}
			if(IGameUI<UIStarXunLuo>.Instance(false) != null)
			{
                IGameUI<UIStarXunLuo>.Instance(false).DestroyController();
			}
			if(IGameUI<UIStarXunLuoCheck>.Instance(false) != null)
			{
				// An open check screen is reused. Otherwise Instance(true) creates it before it
				// shows the data.
				IGameUI<UIStarXunLuoCheck>.Instance(false).showCheckStarInfo(uistarXunLuoInfo);
			}
			else
			{
				IGameUI<UIStarXunLuoCheck>.Instance(true).showCheckStarInfo(uistarXunLuoInfo);
			}
		}
	}
	internal static void getAllAwards()
	{
		// The reply arrives in OnUpdateStarAllAwards, which builds the reward string for the
		// one-key screen.
		CS_JdxlShowAllEnc call = new CS_JdxlShowAllEnc();
		Network.Send(call);
	}
	internal static void OnUpdateStarAllAwards(GaldevioPacket p)
	{
		SC_JdxlShowAllEnc msg = new SC_JdxlShowAllEnc(p);
		if (msg != null)
		{
			string jiangLiString = "";
			// Reward entries are joined as "type-id-count", separated by ';'. For example:
			// "1-100-5;2-7-1". An empty reward list shows no screen.
			for(int i = 0 ; i < msg.enclist.Count; ++i)
			{
				jiangLiString += msg.enclist[i].RewardType.ToString() + "-" + msg.enclist[i].defineid.ToString() + "-" + msg.enclist[i].count.ToString();
				if(i != (msg.enclist.Count - 1))
				{
					jiangLiString += ";";
				}
			}
			if(jiangLiString.Length > 0)
			{
				//获取到道具信息
				IGameUI<UIStarOneKeyGet>.Instance(true).showAwardsInfo(jiangLiString,true);
			}
		}
	}
	internal static void getOneStarAwardsFromSever(uint landId)
	{
		CS_GetJinDiEnc call = new CS_GetJinDiEnc();
		// The land id is narrowed to a byte, so values above 255 wrap. For example, 256 is sent as
		// 0.
		call.landid = (byte)landId;
		Network.Send(call);
	}
	internal static void getAllAwardsFromSever()
	{
		// The reply lists the lands that were collected and arrives in
		// OnUpdateStarGetAllAwardsFromSever.
		CS_JdxlGetAllEnc call = new CS_JdxlGetAllEnc();
		Network.Send(call);
	}
	internal static void OnUpdateStarGetAllAwardsFromSever(GaldevioPacket p)
	{
		SC_JdxlGetAllEnc msg = new SC_JdxlGetAllEnc(p);
		if (msg != null)
		{
			// Only the self snapshot is updated. In any other view the panel is left as it is, and
			// only the one-key screen is told.
			if(m_showUiByType == UIStarShowType.UIStarShowType_self)
			{
				// Each land id in the reply is matched with the first snapshot land that has that
				// id. Ids missing from the snapshot are ignored.
				for(int i = 0; i < msg.landlist.Count; ++i)
				{
					for(int m = 0; m < m_uiStar.m_selfStarInfo.m_landlist.Count; ++m)
					{
						if(m_uiStar.m_selfStarInfo.m_landlist[m].m_landid == msg.landlist[i])
						{
							// -1 marks the land as collected, with no patrol running, and clears
							// its riot.
							m_uiStar.m_selfStarInfo.m_landlist[m].m_lefttime = -1;
							m_uiStar.m_selfStarInfo.m_landlist[m].m_bd = 0;
							break;
						}
					}
				}
				m_uiStar.refreshStarUi();
			}
			if(IGameUI<UIStarOneKeyGet>.Instance(false) != null)
			{
				IGameUI<UIStarOneKeyGet>.Instance(false).showGetAwards();
			}
		}
	}
	internal static void zhengYaBaoDong(string targetid,byte landid)
	{
		// The land id is stored because the reply does not repeat it. That reply clears the riot
		// on this land.
		m_zhengYaBaoDongID = landid;
		CS_ZhenYaBaoDao call = new CS_ZhenYaBaoDao();
		call.targetid = targetid;
		call.landid = landid;
		Network.Send(call);
	}
	internal static void OnUpdateStarBaoDongFromSever(GaldevioPacket p)
	{
		SC_ZhenYaBaoDao msg = new SC_ZhenYaBaoDao(p);
		if (msg != null)
		{
			// unbind below 1 means failure. The client reloads the land owner to drop stale riot
			// data.
			if(msg.unbind < 1)//失败
			{
				TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_3"),2.0f, false);
				if(IGameUI<UIStarXunLuoCheck>.Instance(false) != null)
				{
					IGameUI<UIStarXunLuoCheck>.Instance(false).zhengYaBaoDongVisible();
				}
				getDataForPlayerGuid(getLandPlayerUUID());
			}
			else
			{
				// With no panel, only the check screen hears about the result.
				if(m_uiStar != null)
				{
					if(m_showUiByType == UIStarShowType.UIStarShowType_self)
					{
						// A success spends one of m_friendtimes on the snapshot being shown and
						// clears bd on every land whose id matches m_zhengYaBaoDongID. In view
						// type 0, neither snapshot is touched, but the panel still redraws.
						m_uiStar.m_selfStarInfo.m_friendtimes--;
						for(int i = 0; i < m_uiStar.m_selfStarInfo.m_landlist.Count; ++i)
						{
							if(m_uiStar.m_selfStarInfo.m_landlist[i] != null && m_uiStar.m_selfStarInfo.m_landlist[i].m_landid == m_zhengYaBaoDongID)
							{
								m_uiStar.m_selfStarInfo.m_landlist[i].m_bd = 0;
							}
						}
					}
					else if(m_showUiByType == UIStarShowType.UIStarShowType_friend)
					{
						m_uiStar.m_friendStarInfo.m_friendtimes--;
						for(int i = 0; i < m_uiStar.m_friendStarInfo.m_landlist.Count; ++i)
						{
							if(m_uiStar.m_friendStarInfo.m_landlist[i] != null && m_uiStar.m_friendStarInfo.m_landlist[i].m_landid == m_zhengYaBaoDongID)
							{
								m_uiStar.m_friendStarInfo.m_landlist[i].m_bd = 0;
							}
						}
					}
					m_uiStar.refreshStarUi();
				}
				if(IGameUI<UIStarXunLuoCheck>.Instance(false) != null)
				{
					// The check screen gets the reply's unbind value, which is 1 or more on this
					// path.
					IGameUI<UIStarXunLuoCheck>.Instance(false).zhengYaBaoDong(msg.unbind);
				}
			}
		}
	}
	/// <summary>
	/// 判定是否可开启红点
	/// </summary>
	internal static void getJudgeRed(List<StarLandInfo> landlist)
	{
		bool isShow = false;
		bool showDot = false;
		bool showStarDot = false;
		//主界面和解地界面
		if(landlist != null)
		{
			for(int i = 0; i < landlist.Count; ++i)
			{
				StarLandInfo islandinfo = landlist[i];
				if(islandinfo == null)continue;
				// A land that is not open, or has nothing to gain, never lights a dot.
				if(islandinfo.m_open <= 0 || islandinfo.m_gain <= 0) continue;
				// For example, with lefttime values -1, 5 and 0 in that order, the first sets
				// isShow and showDot, the second is skipped, and the third sets showStarDot and
				// ends the scan, so all three flags are true. Lands after a lefttime of 0 are not
				// looked at.
				if(islandinfo.m_lefttime == 0)
				{
					isShow = true;
					showStarDot = true;
					break;
				}
				else if(islandinfo.m_lefttime > 0)
				{
					continue;
				}
				isShow = true;
				showDot = true;
			}
		}
		// On this path the menu red dot also lights when the stored exploration state has free
		// scans left and ScanStarId is below 1. This changes only isShow, not the other two dots.
		if(RoleInfo.m_language != "THAI" && !RoleInfo.m_language.Contains("CNN"))//去掉泰文和国内渠道
        {
            if (OpenLimit.GetOpen((uint)eOpenLimitType.eOpenLimit_JINDIPUTAO) && m_starSveverData != null)
            {
                if (m_starSveverData.freeScanCount > 0 && m_starSveverData.ScanStarId < 1)
                {
                    isShow = true;
                }
            }
        }
		// Each of the three dots is set on every call, so a dot lit earlier goes off once its
		// condition no longer holds.
		m_isShowRed = isShow;
		if(m_isShowRed == true)
		{
			UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eKaicai, true);
		}
		else
		{
			UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eKaicai, false);
		}
		if(showDot == true)
		{
			UIStarMenu.ShowButDot(UIStarMenu.MenuType.eKaicai, true);
		}
		else
		{
			UIStarMenu.ShowButDot(UIStarMenu.MenuType.eKaicai, false);
		}
		//星球上的红点
		if(showStarDot == true)
		{
			UIStarMenu.ShowButStarDot(UIStarMenu.MenuType.eKaicai, true);
		}
		else
		{
			UIStarMenu.ShowButStarDot(UIStarMenu.MenuType.eKaicai, false);
		}
	}
	internal static void showOrHideStarMain(bool isShow)
	{
		if(m_uiStar == null)
		{
			return;
		}
		if(isShow == true)
		{
			// Restores the position saved by SetStar. Any move of the panel made after SetStar is
			// undone.
			m_uiStar.m_uiPanel.SetPosition(m_uiStarPositionX, m_uiStarPositionY);
		}
		else
		{
			// Hides the panel by moving it far off screen, so it keeps its state.
			m_uiStar.m_uiPanel.SetPosition(2000.0f, 2000.0f);
		}
	}
	/////开采资料保存
	internal static void SaveOneKeyCase(List<LandRecord> recordlist)
	{
		// The reply arrives in OnUpdateJdxlSaveReocrd, which shows a tip and tells an open one-key
		// screen.
		CS_JdxlSaveReocrd call = new CS_JdxlSaveReocrd();
		call.recordlist = recordlist;
		Network.Send(call);
	}
    internal static void OnUpdateJdxlSaveReocrd(GaldevioPacket p)
	{
		SC_JdxlSaveReocrd msg = new SC_JdxlSaveReocrd(p);
		if (msg != null)
		{
			TipsManage.ShowTips(StringManager.GetString("STARONEKEYKAICAI_5"), 2.0f, false);
			if(IGameUI<UIStarOneKeyKaiCai>.Instance(false) != null)
			{
				IGameUI<UIStarOneKeyKaiCai>.Instance(false).SeverCase();
			}
		}
	}
	internal static void KaiCaiCase(List<LandRecord> recordlist)
	{
		// The reply arrives in OnUpdateJdxlYiJiXiuLian, which shows its own tip and tells the
		// one-key screen.
		CS_JdxlYiJiXiuLian call = new CS_JdxlYiJiXiuLian();
		call.recordlist = recordlist;
		Network.Send(call);
	}
	internal static void OnUpdateJdxlYiJiXiuLian(GaldevioPacket p)
	{
		SC_JdxlYiJiXiuLian msg = new SC_JdxlYiJiXiuLian(p);
		if (msg != null)
		{
			TipsManage.ShowTips(StringManager.GetString("STARONEKEYKAICAI_7"), 2.0f, false);
			if(IGameUI<UIStarOneKeyKaiCai>.Instance(false) != null)
			{
				IGameUI<UIStarOneKeyKaiCai>.Instance(false).SeverKaiCai();
			}
		}
	}
	//科技相关
	internal static void OnUpdateJdxlkejiList(GaldevioPacket p)
	{
		SC_Jdxl_kejiList msg = new SC_Jdxl_kejiList(p);
		if (msg != null)
		{
			// Cleared first, so a technology missing from this reply falls back to level 0 in
			// GetKeJiLevel.
			m_severKeJiLevelData.Clear();//更新科技信息
			for (int i = 0; i < msg.List.Count; ++i)
			{
				JDXL_keji tempData = msg.List[i];
				// Keys and values are boxed as uint so the lookups and casts elsewhere match. Add
				// throws if the server sends the same define id twice.
				m_severKeJiLevelData.Add(tempData.defineid, tempData.level);
			}
		}
	}
	internal static void UpKeJiLevel(uint defindeId)
	{
		CS_Jdxl_UpLevel call = new CS_Jdxl_UpLevel();
		// defineid is an int field, so the uint id is cast and values above int.MaxValue turn
		// negative.
		call.defineid = (int)defindeId;
		Network.Send(call);
	}
	internal static void OnUpdateJdxlkejiUpLevel(GaldevioPacket p)
	{
		SC_Jdxl_UpLevel msg = new SC_Jdxl_UpLevel(p);
		if (msg != null)
		{	
			//刷新升级
			if (m_severKeJiLevelData.ContainsKey((uint)msg.defineid)) m_severKeJiLevelData[(uint)msg.defineid] = (uint)msg.level;
			//刷新UI
			if (IGameUI<UIStarKeJi>.Instance(false) != null)
			{
				// The screen is told the new level even for an id the table lacks. That id keeps
				// reading 0 in GetKeJiLevel until the next list reply adds it.
				IGameUI<UIStarKeJi>.Instance(false).RefreshUiByUp((uint)msg.defineid, (uint)msg.level);
			}
		}
	}
	//探索相关
	internal static void GetTanSuoForSever()
	{
		// The reply arrives in OnUpdateJdxlTanSuo, which updates the scan counts in
		// m_starSveverData.
		CS_JDPU_ScanOnce call = new CS_JDPU_ScanOnce();
		Network.Send(call);
	}
	internal static void OnUpdateJdxlTanSuo(GaldevioPacket p)
	{
		SC_JDPU_ScanOnce msg = new SC_JDPU_ScanOnce(p);
		if(msg != null)
		{	
			//刷新UI
			m_starSveverData.freeScanCount	= msg.freeScanCount;
			// Both fields are written into the stored open-UI reply, so this handler needs one to
			// be stored already. The new freeScanCount feeds the red-dot test in getJudgeRed.
			m_starSveverData.useUnBind		= msg.useUnBind;
			if(IGameUI<UIStarTanSuo>.Instance(false) != null)
			{
				IGameUI<UIStarTanSuo>.Instance(false).RefreshTanSuoPanelBuyResult(msg);
			}
			if(IGameUI<UIStar>.Instance(false) != null)
			{
				// The star panel recomputes its exploration dot from the updated counts.
				IGameUI<UIStar>.Instance(false).RefreshTanSuoRed();
			}
		}
	}
	/// <summary>
	/// Holds the latest open-UI reply as the shared exploration state, and restarts both one-second
	/// timers from a full second. isOpenUI tells which screen transition the server wants. Codes 0,
	/// 3 and 10 only store the state.
	/// </summary>
	internal static void OnUpdateJdxlJDPUOpenUI(GaldevioPacket p)
	{
		SC_JDPU_OpenUI msg = new SC_JDPU_OpenUI(p);
		if (msg != null)
		{	
			// The whole reply replaces the stored state, so EndCDSec, defBuffCD and myKaicaiTime,
			// which are counted locally, go back to the server's values.
			m_starSveverData = msg;
			// Setting both accumulators to 1.0 restarts the countdowns, and their first tick falls
			// one second after this reply.
			m_starKaiCaiAddTime = 1.0f; 
			m_fangYuYaoJiAddTime = 1.0f;
			// Codes 8, 9 and 11 reset m_showType to type 0 before showing type 2, so
			// ShowPanelByType treats it as a change and redraws the panel.
			switch (msg.isOpenUI)
			{
			case 0:
				{
					break;
				}
			case 1:
				{
					// Code 1 opens the exploration screen only when the star panel exists.
					if (IGameUI<UIStar>.Instance(false) != null)
					{
						IGameUI<UIStarTanSuo>.Instance(true);
					}
					break;
				}
			case 2:
				{
					// Code 2 forces an open exploration screen to redraw type 2, whatever type it
					// shows. Codes 4, 8, 9 and 11 do this only when it already shows type 2.
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0;
						IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
					}
					break;
				}
			case 3:
				{
					break;
				}
			case 4://探索开始
				{
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						if (IGameUI<UIStarTanSuo>.Instance(false).m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
						{
							IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0; 
							IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
						}
					}
					break;
				}
			case 5:
				{
					//关闭邀请玩家 ,回到探索界面
					if (IGameUI<UIStarKaiCaiYaoQing>.Instance(false) != null)
					{
                        // Code 5 closes the invite screen first and then redraws type 2 the same
                        // way as code 2.
                        IGameUI<UIStarKaiCaiYaoQing>.Instance(false).DestroyController();
					}
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0;
						IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
					}
					break;
				}
			case 6:
				{
					// Code 6 calls skipExcludeMain with false, then creates the exploration screen
					// if needed and shows type 2 without resetting m_showType first.
					GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
					IGameUI<UIStarTanSuo>.Instance(true).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
					break;
				}
			case 7:
				{
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						if (IGameUI<UIStarTanSuo>.Instance(false).m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
						{
							// Code 7 only refreshes the YaoJi display, and only while type 2 is
							// shown.
							IGameUI<UIStarTanSuo>.Instance(false).RefreshShowYaoJi();
						}
					}
					break;
				}
			case 8://免费探索剩余次数为0
				{
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						if (IGameUI<UIStarTanSuo>.Instance(false).m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
						{
							IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0; 
							IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
						}
					}
					// The tip is shown even when no exploration screen is open.
					TipsManage.ShowTips(StringManager.GetString("STAR_KEJI_22"), 2.0f, false);
					break;
				}
			case 9://科技消耗不足
				{
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						if (IGameUI<UIStarTanSuo>.Instance(false).m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
						{
							IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0; 
							IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
						}
					}
					TipsManage.ShowTips(StringManager.GetString("STAR_KEJI_23"), 2.0f, false);
					break;
				}
			case 10:
				{
					break;
				}
			case 11://探索结束
				{
					if (IGameUI<UIStarTanSuo>.Instance(false) != null)
					{
						if (IGameUI<UIStarTanSuo>.Instance(false).m_showType == UISTARTANSUOTYPE.UISTARTANSUOTYPE_2)
						{
							IGameUI<UIStarTanSuo>.Instance(false).m_showType = UISTARTANSUOTYPE.UISTARTANSUOTYPE_0; 
							IGameUI<UIStarTanSuo>.Instance(false).ShowPanelByType(UISTARTANSUOTYPE.UISTARTANSUOTYPE_2);
						}
					}
					// Code 11 shows the same tip text as code 9.
					TipsManage.ShowTips(StringManager.GetString("STAR_KEJI_23"), 2.0f, false);
					break;
				}
			case 12://开采战役完成
				{
					// Code 12 calls skipExcludeMain with true and makes sure the exploration
					// screen exists, without choosing a panel type.
					GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
					IGameUI<UIStarTanSuo>.Instance(true);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Runs the same one-second accumulator for the defence buff cooldown. It stops once defBuffCD
	/// falls below 1. This reads m_starSveverData without a null check, so it relies on the
	/// accumulator being started only in OnUpdateJdxlJDPUOpenUI, after that field is set.
	/// </summary>
	private static void CalculateKaiCaiFangYuYaoJiTime()
	{
		if(m_fangYuYaoJiAddTime > 0)
		{
			m_fangYuYaoJiAddTime -= GameRoot.m_fTimeSinceLastFrame;
			if(m_fangYuYaoJiAddTime <= 0)
			{
				m_fangYuYaoJiAddTime = m_fangYuYaoJiAddTime + 1.0f;
				m_starSveverData.defBuffCD -= 1;
				if(m_starSveverData.defBuffCD < 1)
				{
					m_fangYuYaoJiAddTime = 0;
				}
				if (IGameUI<UIStarTanSuo>.Instance(false) != null)
				{
					// The screen refreshes on every one-second tick, including the last one that
					// stops the countdown.
					IGameUI<UIStarTanSuo>.Instance(false).RefreshShowYaoJi();
				}
			}
		}
	}
	/// <summary>
	/// Counts the exploration end timer down one second at a time. m_starKaiCaiAddTime carries the
	/// fraction left over from the frame, so with a 0.3 s frame and 0.1 s left it becomes -0.2 +
	/// 1.0 = 0.8 and no time is lost. When EndCDSec reaches zero the accumulator is set to zero,
	/// the countdown stops, and the server gets isOpenUI = 11.
	/// </summary>
	private static void CalculateKaiCaiLiftTime()
	{
		if(m_starKaiCaiAddTime > 0)
		{
			m_starKaiCaiAddTime -= GameRoot.m_fTimeSinceLastFrame;
			if(m_starKaiCaiAddTime <= 0)
			{
				m_starKaiCaiAddTime = m_starKaiCaiAddTime + 1.0f;
				if(m_starSveverData != null)
				{
					if(m_starSveverData.EndCDSec > 0)
					{
						m_starSveverData.EndCDSec -= 1;
						// When EndCDSec reaches 0 on this tick, the end request goes out. The
						// myKaicaiTime step below still runs on the same tick, but its EndCDSec >
						// 0 test fails, so no isOpenUI 4 request is sent with it.
						if(m_starSveverData.EndCDSec <= 0)
						{
							m_starKaiCaiAddTime = 0.0f;
							CS_JDPU_OpenUI call = new CS_JDPU_OpenUI();
							call.isOpenUI = 11;
							Network.Send(call);
						}
						if(m_starSveverData.isMyStar == true)
						{
							// myKaicaiTime grows only while the state says the star is the
							// player's own.
							m_starSveverData.myKaicaiTime += 1;
							StarTanSuoInfo itanSuoInfo = GetTanSuoInfoByIdx((uint)m_starSveverData.defineid);
							// If the star's define id has no row in jdxl_pub.csv, the method
							// returns here and skips the tick's UI refresh.
							if(itanSuoInfo == null)return;
							// myKaicaiTime counts the seconds spent cultivating this star. Each
							// time it is a multiple of the table's m_time, the client asks for the
							// next round with isOpenUI = 4. For example, with m_time = 30, seconds
							// 30, 60 and 90 each send a request. An m_time of zero in jdxl_pub.csv
							// would make this modulo throw.
							int time = m_starSveverData.myKaicaiTime % ((int)itanSuoInfo.m_time);
							//这里发开始消息
							if(time < 1 && m_starSveverData.EndCDSec > 0)
							{
								if (IGameUI<UIStarTanSuo>.Instance(false) != null)
								{
									CS_JDPU_OpenUI call = new CS_JDPU_OpenUI();
									call.isOpenUI = 4;
									Network.Send(call);
								}
							}
						}
						// Refreshes once for each tick that began with EndCDSec above 0. Ticks
						// after it reaches 0 keep cycling but change nothing.
						if (IGameUI<UIStarTanSuo>.Instance(false) != null)
						{
							IGameUI<UIStarTanSuo>.Instance(false).RefreshTime();
						}
					}
				}
			}
		}
	}
	//征讨探索结束
	internal static void OnUpdateJDPUEndBattle(GaldevioPacket p)
	{
		// During a battle replay the packet is decoded only to read WinFlag. The read offset is
		// then rewound, so BattleManager can decode the same queued packet again later.
		if (AIReplayManager.m_bReplaying)
		{
			int iPacketOffset = p.GetOffset();
			SC_JDPU_EndBattle tt2 = new SC_JDPU_EndBattle(p);
			BattleManager.m_bWin = tt2.WinFlag;
			p.SetOffset(iPacketOffset);
			// The packet is queued for BattleManager, and no result screen opens during the
			// replay.
			BattleManager.m_ListMessage.Add(p);
		}
		else
		{
			// Outside a replay the result opens at once: the win screen with exp, bind and
			// rewards, or the shared lose screen with type 1.
			SC_JDPU_EndBattle msg = new SC_JDPU_EndBattle(p);
			if (msg != null)
			{
				if (msg.WinFlag)
				{
					IGameUI<UIStarKaiCaiZhanLingWin>.Instance(true).ShowBattleResult((uint)msg.exp, (uint)msg.bind, msg.Reward);
				}
				else
				{
					IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1);
				}
			}
		}
	}
	//邀请扫描界面
	internal static void OnUpdateGetMyYaoqinglist(GaldevioPacket p)
	{
		SC_JDPU_GetMyYaoqinglist msg = new SC_JDPU_GetMyYaoqinglist(p);
		if (msg != null)
		{
			if (m_openYaoQing == true)
			{
				// The flag is reset before the screen is shown, so each time it is set, only one
				// reply opens the invite screen.
				m_openYaoQing = false;
				IGameUI<UIStarKaiCaiYaoQing>.Instance(true).ShowList(msg);
			}
			if (IGameUI<UIStarTanSuo>.Instance(false) != null)
			{
				// The invite button and the invite red dot follow the same test, which is at least
				// one player in the list.
				IGameUI<UIStarTanSuo>.Instance(false).SetYaoQingVisible(msg.playerList.Count > 0 ? true : false);
			}
			if (msg.playerList.Count > 0)
			{
				UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eTanSuoYaoQing, true);
			}
			else
			{
				UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eTanSuoYaoQing, false);
			}
		}
	}

	internal static void OnUpdateAcceptYaoqing(GaldevioPacket p)
	{
		SC_JDPU_AcceptYaoqing msg = new SC_JDPU_AcceptYaoqing(p);
		if (msg != null)
		{
			// Error codes 3 and 4 have their own tips. Any other code is silent.
			switch (msg.errorCode)
			{
				case 0:
					break;
				case 3:
					TipsManage.ShowTips(StringManager.GetString("STAR_KEJI_18"), 2.0f, false);
					break;
				case 4:
					TipsManage.ShowTips(StringManager.GetString("STAR_KEJI_19"), 2.0f, false);
					break;
			}
		}
	}

	internal static void OnUpdateSendRedPoint(GaldevioPacket p)
	{
		SC_JDPU_SendRedPoint msg = new SC_JDPU_SendRedPoint(p);
		if (msg != null)
		{
			switch (msg.Type)
			{
				case 1:
					break;
				case 2:
					break;
			}
		}
	}
}
