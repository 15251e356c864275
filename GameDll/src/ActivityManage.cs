/*
 * Static hub that keeps the client-side state of the activity screens and decides which tabs and
 * red markers they show. Init binds server packet ids to the On/on handlers and loads the CSV
 * configs. Each handler parses its packet into an SC_ object held in a static field, then
 * refreshes any screen that is open through IGameUI<T>.Instance(false) or was registered through a
 * set* method. OnUpdate drives per-frame countdowns. analyseData rebuilds the tab lists and the
 * main-top red flag from all stored data, and Clear resets most of it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class ActivityManage
{
	/// <summary>
	/// State of a day of the holiday login (SpecialLoginData.bottonType): 1 not yet, 2 claimable,
	/// 3 claimed, 4 missed.
	/// </summary>
	internal enum bottonType_Enum
	{
		BOTTON_TYPE_NO_GET = 1,
		BOTTON_TYPE_GETING = 2,
		BOTTON_TYPE_GET_OVER = 3,
		BOTTON_TYPE_NOT_GET = 4,
	}
	/// <summary>
	/// m_onlineGift_Type: 1 the gift can be taken (countdown over), 2 counting down.
	/// </summary>
	internal enum OnlineGift_State
	{
		/// <summary>
		/// The field that takes these values also holds 0, which is set when no gift remains. The
		/// code assigns the raw integers rather than these members.
		/// </summary>
		CanGet_InCountDown = 1,
		CanGet_OutCountDown = 2,
	}
	/// <summary>
	/// One row of activityitem.csv: an id plus the reward item configs parsed from the row's item
	/// text in Init.
	/// </summary>
	internal class ActiveDHConfig
	{
		internal uint m_id;

		internal List<Item.Config> m_item;
	}

	/// <summary>
	/// One row of shouchong.csv. judgeShouChong pairs row i with claim flag i by position and
	/// compares money with the player's total charge, so row order in the file matters.
	/// </summary>
	internal class ShouchongConfig
	{
		internal uint defineid;

		internal uint money;

		internal string Enc;

		internal string info;
	}

	/// <summary>
	/// One row of GroupBuyAchievement.csv. judgeTuangouRed treats m_defineid as the point threshold
	/// of a reward tier.
	/// </summary>
	internal class TuangouAwardConfig
	{
		internal uint m_defineid;

		internal string m_Reward;
	}

	/// <summary>
	/// Per type-400 activity flag kept across data refreshes. A false m_red_bool means the
	/// activity's tab still wants its red marker in analyseDaoju, analyseFuZiDH and analyseJieRiDH.
	/// </summary>
	internal class DaojuRedJudge
	{
		internal uint m_id;

		internal bool m_red_bool;
	}

	/// <summary>
	/// One tab entry of the activity screen, built by the analyse methods and read by
	/// ActivityButMain through m_activitySort_list.
	/// </summary>
	internal class ActivitySort
	{
		/// <summary>
		/// The server activity id for entries built from m_ActivityDataList, and 1 for the fixed
		/// entries that do not come from that list.
		/// </summary>
		internal uint m_ActivityId;

		internal ActivityType m_ActivityType;

		internal bool m_Red_Bool;

		/// <summary>
		/// Copied from the activity's IsNewAct for server activities; fixed entries always use 0.
		/// </summary>
		internal byte m_IsNewAct;
	}

	/// <summary>
	/// One row of fundback.csv, read on every analyseKaifu call: a return tier with its level
	/// requirement.
	/// </summary>
	internal class JijinConfig
	{
		internal uint m_defineid;

		internal uint m_needlevel;

		internal uint m_backunbind;
	}

	/// <summary>
	/// One row of fundreward.csv, read on every analyseKaifu call: a reward tier that needs a buyer
	/// count and a level.
	/// </summary>
	internal class FuliConfig
	{
		internal uint m_defineid;

		internal uint m_neednum;

		internal string m_rewarditem;

		internal uint m_levellimit;
	}

	/// <summary>
	/// Set only by a full (init not 0) seven-day packet. analyseDay7zdl requires it to be 0 before
	/// it marks the ranking reward red.
	/// </summary>
	internal static uint m_endtime = 0u;

	/// <summary>
	/// Also set only by full packets. analyseData builds the ranking tab only while it is nonzero
	/// and at most 4294800000.
	/// </summary>
	internal static uint m_encendtime = 0u;

	/// <summary>
	/// Taken from every seven-day packet, partial or full. judgeDay7Red skips items whose day is
	/// later than this.
	/// </summary>
	internal static uint m_curday = 0u;

	/// <summary>
	/// The four fields below mirror the three above, and m_ListDay7Data, for the second seven-day
	/// set handled by OnUpdateDay7_2Data.
	/// </summary>
	internal static uint m_7_2encendtime = 0u;

	internal static uint m_7_2endtime = 0u;

	internal static uint m_7_2curday = 0u;

	/// <summary>
	/// Partial packets edit entries in place by defineid. OnChangeDay7List can swap in a list owned
	/// by the caller.
	/// </summary>
	internal static List<Day7DataItem> m_ListDay7Data = new List<Day7DataItem>();

	internal static List<Day7DataItem> m_ListDay7_2Data = new List<Day7DataItem>();

	internal static byte m_signInCharge = 0;

	/// <summary>
	/// Replaced as a whole by each sign-in packet. onSignInDataChange bumps alreaydtimes locally in
	/// between, and analyseSign compares that count with curtimes.
	/// </summary>
	internal static List<SignOneData> m_signInlist = new List<SignOneData>();

	internal static byte m_signInBuqianNum = 0;

	/// <summary>
	/// Last SC_GetCBPData received. analyseCharge adds no tab while this is null.
	/// </summary>
	internal static SC_GetCBPData m_resultData = null;

	private static ActivityShouchong m_ActivityShouchong = null;

	/// <summary>
	/// Total charge compared with each config row's money in judgeShouChong.
	/// </summary>
	internal static uint m_Shouchong_Charge = 0u;

	/// <summary>
	/// Null until the first packet arrives. Holds one claim flag per tier, where 0 means unclaimed.
	/// The previous value is kept so that OnUpdateShouChongData can spot which tier changed.
	/// </summary>
	internal static List<uint> m_Shouchong_GetList = null;

	private static ActivityYueKa m_ActivityYueKa = null;

	internal static List<YueKaZhouKa> m_list_Yueka = null;

	private static ActivityYuejijin m_ActivityYuejijin = null;

	private static ActivityZhanliDay7 m_ActivityDay7zdl = null;

	private static ActivityCZSL m_ActivityCZSL = null;

	/// <summary>
	/// Server activity list, null until the first list or single-activity packet. judgeGuYongHLRed,
	/// judgeQiLingLotteryRed, judgeLCSLRed, judgeLXSLRed, GetCampShopActivity and
	/// SuperDiscountActivity read it directly, so callers rely on it being set.
	/// </summary>
	internal static List<ActivityOneItem> m_ActivityDataList = null;

	internal static List<int> danbiGetOver = new List<int>();

	internal static int m_num_400 = 0;

	private static ActivityShare m_ActivityShare = null;

	private static ActivityRob m_ActivityRob = null;

	private static ActivityLeiJiXH m_ActivityLeiJiXH = null;

	private static ActivityLCSL m_ActivityLCSL = null;

	private static ActivityLXSL m_ActivityLXSL = null;

	private static ActivityLJDL m_ActivityLJDL = null;

	private static ActivityXMGW m_ActivityXMGW = null;

	/// <summary>
	/// Its daybuylist is sorted ascending on arrival. analyseVIPGift compares both buy lists with
	/// counts derived from the VIP level.
	/// </summary>
	internal static SC_ActivityVipEnc m_VIP_Data = null;

	private static ActivityVIPGift m_ActivityVIPGift = null;

	/// <summary>
	/// Picks which VIP view OnUpdateVIPData refreshes: 0 for the day view, 1 for the week view, and
	/// any other value refreshes nothing.
	/// </summary>
	internal static int m_Day_Or_Week = 0;

	internal static SC_FundInfo m_Jijin_Data = null;

	/// <summary>
	/// Its LastWorshipTime is overwritten each second by mammonLeftTime from m_end_Time, so it
	/// counts down locally between packets.
	/// </summary>
	internal static SC_GetMammonData m_Mammon_Data = null;

	private static ActivityMammon m_ActivityMammon = null;

	private static Activity7DayHuodong m_Activity7Day = null;

	private static Activity7_2DayHuodong m_Activity7_2Day = null;

	/// <summary>
	/// Current meal window from chargeTime, 0 to 4. analyseCharge uses it to pick which of the four
	/// claim values to test.
	/// </summary>
	internal static int m_chargeType = 0;

	/// <summary>
	/// The four meal claim values come from OnUpdateDataResult. A value of 0 in the current window
	/// makes analyseCharge show a red marker.
	/// </summary>
	internal static uint m_Breakfast = 0u;

	internal static uint m_Lunch = 0u;

	internal static uint m_Dinner = 0u;

	internal static uint m_Supper = 0u;

	/// <summary>
	/// Frame-time accumulator for mammonLeftTime. Whole seconds are taken off it one at a time.
	/// </summary>
	internal static float m_add_time = 0f;

	/// <summary>
	/// Seconds left on the worship cooldown, seeded from LastWorshipTime by mammonDataCallback and
	/// decremented once per second until it reaches 0.
	/// </summary>
	internal static int m_end_Time = 0;

	/// <summary>
	/// The three flags below are cleared and then set again on every analyseSLXY call, one for each
	/// activity type 4, 5 and 6 found in the list.
	/// </summary>
	internal static bool m_SJZDFanBei = false;

	/// <summary>
	/// Set by analyseSuperDiscount when it adds the super-discount tab. Nothing in this class sets
	/// it back to false.
	/// </summary>
	internal static bool m_SuperDiscount = false;

	internal static bool m_DupFanBei = false;

	internal static bool m_ArenaFanBei = false;

	internal static SC_GetGroupBuyData m_GroupBuyData = null;

	/// <summary>
	/// Result of the last judgeTuangouRed, also pushed to MainTop and ActivityTuangou.
	/// </summary>
	internal static bool m_showTuangouRed = false;

	/// <summary>
	/// Ranking list. analyseDay7zdl looks for the player's guid in it.
	/// </summary>
	internal static SC_Day7ZdlGetListRet m_GetList = null;

	internal static SC_MonthFundDataList m_MonthFundData = null;

	/// <summary>
	/// When true, the weekly VIP pack shortfall no longer makes analyseVIPGift red. The daily
	/// shortfall still does.
	/// </summary>
	internal static bool m_MZLB_bool = false;

	/// <summary>
	/// Rebuilt by OnUpdateDataOne only when the set of type-400 ids changes, so flags set elsewhere
	/// survive refreshes that keep the same ids.
	/// </summary>
	internal static List<DaojuRedJudge> m_daojuRedJudgeList = new List<DaojuRedJudge>();

	internal static SC_XueMaiAct m_ActivityXueMaiData = null;

	internal static SC_GetDay7UnBindAct m_ActivitySXHLData = null;

	internal static SC_FuLiLaiXiData m_ActivityFuLiLXData = null;

	/// <summary>
	/// Frame-time accumulator for fulilaixiLeftTime, consumed one second at a time.
	/// </summary>
	internal static float m_add_FuLi_time = 0f;

	/// <summary>
	/// While true, analyseFuLiLX returns false whatever the data says.
	/// </summary>
	internal static bool m_FuLiLX_Show = false;

	internal static SC_15WanActData m_Activity15WanActData = null;

	internal static SC_OnlineGiftTime m_ActivityOnlineGiftData = null;

	/// <summary>
	/// 0 means no gift remains, 1 means the gift can be claimed, and 2 means counting down. Written
	/// by onLineGiftTime and onOnlineGiftTimeData.
	/// </summary>
	internal static int m_onlineGift_Type = 0;

	/// <summary>
	/// Starts nonzero. analyseOnLineList needs it to be exactly 0, together with state 1, before it
	/// shows a red marker.
	/// </summary>
	internal static int m_onlineGift_RemainTime = 1000000;

	internal static SC_LoginShow m_LoginShowData = null;

	internal static List<uint> m_ShowNBEffect = null;

	/// <summary>
	/// Set by analyseSuperDiscount. SuperDiscountActivity returns false while it is unset, and
	/// Clear resets it.
	/// </summary>
	internal static bool m_InSuperDiscount_Bool = false;

	/// <summary>
	/// Starts true. onOnlineGiftTimeData sets it false when no gift remains or the claim time
	/// passed before state 1 was reached.
	/// </summary>
	internal static bool m_MainTopOnlineGift_Bool = true;

	/// <summary>
	/// Nonzero means there is a bound amount to claim. analyseData only builds the reward-variant
	/// tab when this is nonzero.
	/// </summary>
	internal static uint m_ChongZhiFL_Bindnum = 0u;

	/// <summary>
	/// Starts true and picks between analyseChongZhiFLReward and analyseChongZhiFL in analyseData.
	/// </summary>
	internal static bool m_ChongZhiFL_Get = true;

	internal static SC_SpecialLogin m_SpecialLogin_Data = null;

	internal static SC_NianShou_SendData m_NianShouSendData = null;

	internal static SC_NianShou_GetSort m_NianShouSort = null;

	internal static SC_ActivityDupDrop m_DupDropData = null;

	internal static List<ActiveDHConfig> m_activeDH = null;

	/// <summary>
	/// Index of the tier whose claim flag changed in the last first-charge packet, or -1 when none
	/// changed. It is passed to showRewards.
	/// </summary>
	internal static int m_getAwardNo = -1;

	public static SC_ShouChongData m_Shouchong_Data = null;

	internal static SC_SupperLotto_SendData m_DaLeTouData = null;

	internal static List<OneReward> m_DaLeTouTargetReward = null;

	internal static List<SupperLottoRank> m_DaLTouBenfuRankShow = null;

	internal static List<SupperLottoRank> m_DaLTouKuafuRankShow = null;

	internal static SC_topCharge_SendData m_HaiwaiJifenData = null;

	/// <summary>
	/// Sorted ascending by id on arrival. judgeLevelAwardRed reads index 0 as the lowest level, so
	/// an empty list must not reach it.
	/// </summary>
	internal static List<PlayerlvGift> m_PlayerlvGiftAward = null;

	/// <summary>
	/// Ids of level awards already claimed, sorted ascending on arrival.
	/// </summary>
	internal static List<uint> m_PlayerGetList = null;

	/// <summary>
	/// Display copy refilled from m_PlayerlvGiftAward on every level-gift packet, so it keeps that
	/// list's order.
	/// </summary>
	internal static List<PlayerlvGift> m_PlayerlvGiftAwardShow = new List<PlayerlvGift>();

	/// <summary>
	/// Id of the type-1200 activity captured by analyseRob, or 0 when none. judgeGuYongHLRed
	/// returns false at 0.
	/// </summary>
	internal static uint m_GuYongHL_ID = 0u;

	/// <summary>
	/// Id of the type-1500 activity captured by analyseRob. OnUpdateActivityData resets
	/// m_GuYongHL_ID but not this, so it keeps its last value when such an activity leaves the
	/// list.
	/// </summary>
	internal static uint m_nQiLingActivityID = 0u;

	internal static uint m_nFortuneCatID = 0u;

	internal static uint m_nCatCost = 0u;

	internal static uint m_nCatHighest = 0u;

	internal static uint m_nCatTotal = 0u;

	internal static uint m_nCatNeedVip = 0u;

	internal static float m_fCatStarTime = 0f;

	internal static float m_fCatEndTime = 0f;

	/// <summary>
	/// Cat log lines replaced as a whole, not appended, by each init packet.
	/// </summary>
	internal static List<string> m_listCatLog = new List<string>();

	internal static bool m_bInitCat = false;

	/// <summary>
	/// Set to true as soon as an init packet for the welfare card arrives, before the packet is
	/// parsed.
	/// </summary>
	internal static bool m_bOpenFLYK = false;

	internal static uint m_nLoginDays;

	internal static bool m_bEncState1;

	internal static bool m_bEncState2;

	internal static OneReward m_Reward1 = new OneReward();

	internal static OneReward m_Reward2 = new OneReward();

	internal static SC_SendIvCodeData m_InviteData = null;

	/// <summary>
	/// Final tab order read by ActivityButMain. When anzhao_Bool is true, it is filled at the end
	/// of analyseData from the two lists below, red entries first.
	/// </summary>
	internal static List<ActivitySort> m_activitySort_list = new List<ActivitySort>();

	internal static List<ActivitySort> m_activitySort_Red_list = new List<ActivitySort>();

	internal static List<ActivitySort> m_activitySort_NOT_Red_list = new List<ActivitySort>();

	/// <summary>
	/// Whether any tab had a claimable reward at the last analyseData call.
	/// </summary>
	internal static bool m_red_MainTop = false;

	/// <summary>
	/// When true, the analysers sort entries into the red and not-red lists, which analyseData
	/// merges red-first. When false, entries go straight into m_activitySort_list in call order.
	/// </summary>
	internal static bool anzhao_Bool = false;

	/// <summary>
	/// Loaded once by Init. judgeShouChong indexes it by tier position, so it needs at least as
	/// many rows as the claim list has flags.
	/// </summary>
	public static List<ShouchongConfig> m_listShouchongConfig;

	/// <summary>
	/// Registers every packet handler and loads the static configs. It must run before any packet
	/// arrives, because handlers read m_listShouchongConfig and the other lists loaded here.
	/// </summary>
	internal static void Init()
	{
		// Each call binds a server packet id to the handler that parses that packet. Every handler
		// reads from the packet's current offset.
		Network.Register(5694, OnUpdateLoginShow);
		Network.Register(795, onUpdateSignInData);
		Network.Register(5632, OnUpdateDay7Data);
		Network.Register(5720, OnUpdateDay7_2Data);
		Network.Register(5657, OnUpdateShouChongData);
		Network.Register(5654, OnUpdateYuekaData);
		Network.Register(5660, OnUpdateFenXiangData);
		Network.Register(5648, OnUpdateActivityData);
		Network.Register(5635, OnUpdateVIPData);
		Network.Register(5653, OnUpdateDataOne);
		Network.Register(5660, OnUpdateFenxiang);
		Network.Register(806, OnUpdateJijin);
		Network.Register(5639, mammonDataCallback);
		Network.Register(5645, OnUpdateDataResult);
		Network.Register(5651, OnUpdateActivityUpdate);
		Network.Register(2072, OnUpdateTuangouData);
		Network.Register(5670, onUpdateGetListRet);
		Network.Register(5674, onUpdateFundDataListRet);
		Network.Register(5677, onUpdateXueMaiGuWuRet);
		Network.Register(5685, onUpdateShangXianHongLi);
		Network.Register(5686, onUpdateFuLiLaiXi);
		Network.Register(5691, onUpdate15WanActData);
		Network.Register(833, onOnlineGiftTimeData);
		Network.Register(5695, onChongZhiFLData);
		Network.Register(5698, onSpecialLogin);
		Network.Register(5701, OnUpdateNianShouData);
		Network.Register(5705, OnUpdateNianShouBattleData);
		Network.Register(5719, OnUpdateNianShouClose);
		Network.Register(5712, OnUpdateActivityDupDropData);
		Network.Register(5723, OnUpdateActivityDaLeTouData);
		Network.Register(5726, OnUpdateDaLeTouTargetViewData);
		Network.Register(5730, OnUpdateDaLeTouOpenRankData);
		Network.Register(5733, OnUpdateDaLeTopChargeSendData);
		Network.Register(849, OnUpdatePlayerLevelUpGigtData);
		Network.Register(5737, OnGetFortuneCatInitData);
		Network.Register(5740, OnGetFuLiYueKaInitData);
		Network.Register(5742, OnGetFuLiYueKaResultData);
		Network.Register(859, OnIvCodeDataResultData);
		Network.Register(861, OnTryBoundIvCodeRetData);
		// Each row contributes its first column as one uint id, in file order.
		CSVReader cSVReader = new CSVReader("config/day7effect.csv");
		m_ShowNBEffect = new List<uint>();
		while (cSVReader.NextLine())
		{
			uint item = cSVReader.NextUInt();
			m_ShowNBEffect.Add(item);
		}
		// Each row yields one ActiveDHConfig. Rows whose item text is null are dropped entirely,
		// id included.
		CSVReader cSVReader2 = new CSVReader("config/activityitem.csv");
		m_activeDH = new List<ActiveDHConfig>();
		while (cSVReader2.NextLine())
		{
			ActiveDHConfig activeDHConfig = new ActiveDHConfig();
			activeDHConfig.m_id = cSVReader2.NextUInt();
			string itemText = cSVReader2.NextString();
			// A row with no item text is skipped and loading goes on with the next row.
			if (itemText == null)
			{
				continue;
			}
			string[] pieces = itemText.Split(';');
			List<Item.Config> list = new List<Item.Config>();
			// The last split piece is skipped, which fits text ending in ';'. Each piece is
			// "type-id-count". Count is parsed and must be numeric, but it is not stored.
			for (int i = 0; i < pieces.Length - 1; i++)
			{
				string[] parts = pieces[i].Split('-');
				// Example: the piece "2-1001-5" gives type 2, define id 1001 and count 5. A piece
				// with fewer than three parts, or a non-numeric part, throws out of Init, and then
				// shouchong.csv is not loaded.
				uint defineId = Convert.ToUInt32(parts[1]);
				uint count = Convert.ToUInt32(parts[2]);
				uint refType = Convert.ToUInt32(parts[0]);
				Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)refType, defineId);
				list.Add(rewardItem);
			}
			activeDHConfig.m_item = list;
			m_activeDH.Add(activeDHConfig);
		}
		// Rows are added in file order. That order is the tier order judgeShouChong matches
		// against the server's claim flags.
		CSVReader cSVReader3 = new CSVReader("config/shouchong.csv");
		m_listShouchongConfig = new List<ShouchongConfig>();
		while (cSVReader3.NextLine())
		{
			ShouchongConfig shouchongConfig = new ShouchongConfig();
			shouchongConfig.defineid = cSVReader3.NextUInt();
			shouchongConfig.money = cSVReader3.NextUInt();
			shouchongConfig.Enc = cSVReader3.NextString();
			shouchongConfig.info = cSVReader3.NextString();
			m_listShouchongConfig.Add(shouchongConfig);
		}
	}

	/// <summary>
	/// Resets the per-session activity state. The configs loaded by Init and the handler bindings
	/// are left alone, so new packets can be handled after a Clear without another Init. Fields not
	/// listed, such as m_Supper, m_GroupBuyData and the tab lists, keep their values.
	/// </summary>
	internal static void Clear()
	{
		m_Breakfast = 0u;
		m_Lunch = 0u;
		m_Dinner = 0u;
		m_endtime = 0u;
		m_encendtime = 0u;
		m_7_2encendtime = 0u;
		m_7_2endtime = 0u;
		m_7_2curday = 0u;
		m_curday = 0u;
		// Cleared in place, so any screen or caller holding the same list object sees it empty.
		m_ListDay7Data.Clear();
		m_ListDay7_2Data.Clear();
		m_signInCharge = 0;
		m_signInBuqianNum = 0;
		m_signInlist.Clear();
		m_resultData = null;
		m_ActivityShouchong = null;
		m_Shouchong_Charge = 0u;
		m_Shouchong_GetList = null;
		m_ActivityYueKa = null;
		m_list_Yueka = null;
		m_ActivityYuejijin = null;
		m_ActivityDay7zdl = null;
		m_ActivityCZSL = null;
		m_ActivityDataList = null;
		danbiGetOver.Clear();
		m_num_400 = 0;
		m_ActivityShare = null;
		m_ActivityRob = null;
		m_ActivityLeiJiXH = null;
		m_ActivityLCSL = null;
		m_ActivityLXSL = null;
		m_ActivityLJDL = null;
		m_ActivityXMGW = null;
		m_VIP_Data = null;
		m_ActivityVIPGift = null;
		m_Day_Or_Week = 0;
		m_Jijin_Data = null;
		m_Mammon_Data = null;
		m_ActivityMammon = null;
		m_Activity7Day = null;
		m_Activity7_2Day = null;
		m_add_time = 0f;
		m_end_Time = 0;
		m_Activity15WanActData = null;
		m_ActivityOnlineGiftData = null;
		m_InSuperDiscount_Bool = false;
		m_ChongZhiFL_Bindnum = 0u;
		m_SpecialLogin_Data = null;
		m_NianShouSendData = null;
		m_DupDropData = null;
		m_nFortuneCatID = 0u;
		m_nCatCost = 0u;
		m_nCatHighest = 0u;
		m_nCatTotal = 0u;
		m_nCatNeedVip = 0u;
		m_fCatStarTime = 0f;
		m_fCatEndTime = 0f;
		m_listCatLog.Clear();
		m_bInitCat = false;
		m_InviteData = null;
	}

	/// <summary>
	/// Called once per frame. Order matters only in that each timer works on its own fields.
	/// chargeTime runs even with no data, and mammonLeftTime always accumulates time.
	/// </summary>
	internal static void OnUpdate()
	{
		mammonLeftTime();
		fulilaixiLeftTime();
		chargeTime();
		onLineGiftTime();
	}

	internal static void onLineGiftTime()
	{
		// Nothing is tracked until onOnlineGiftTimeData has stored a packet.
		if (m_ActivityOnlineGiftData == null)
		{
			return;
		}
		int noGiftId = -1;
		double serverTimeNow = RoleInfo.getServerTimeNow();
		// A gift id of -1, cast from the unsigned field, means no gift remains. Otherwise state 2
		// counts down to gettime, and state 1 means claimable with 0 remaining.
		if (noGiftId == (int)m_ActivityOnlineGiftData.giftid)
		{
			m_onlineGift_Type = 0;
			return;
		}
		// Example: gettime 1000 and server time 940 give state 2 with 60 seconds remaining.
		if (RoleInfo.getServerTimeNow() <= m_ActivityOnlineGiftData.gettime)
		{
			m_onlineGift_Type = 2;
			m_onlineGift_RemainTime = (int)m_ActivityOnlineGiftData.gettime - (int)RoleInfo.getServerTimeNow();
		}
		else if (RoleInfo.getServerTimeNow() > m_ActivityOnlineGiftData.gettime && m_onlineGift_Type != 1)
		{
			m_onlineGift_Type = 1;
			if (IGameUI<ActivityOnLineGift>.Instance(false) != null)
			{
				IGameUI<ActivityOnLineGift>.Instance(false).dealDataList();
			}
			m_onlineGift_RemainTime = 0;
		}
		else if (RoleInfo.getServerTimeNow() > m_ActivityOnlineGiftData.gettime)
		{
			m_onlineGift_Type = 1;
			m_onlineGift_RemainTime = 0;
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
		}
	}

	/// <summary>
	/// Server hours map to meal windows: 0–6 gives 0 (none), 7–11 gives 1, 12–17 gives 2, 18–20
	/// gives 3 and 21–23 gives 4. The open charge page is refreshed only when the window changes.
	/// </summary>
	internal static void chargeTime()
	{
		TimeSpan serverTimeSpanNow = RoleInfo.getServerTimeSpanNow();
		// TimeSpan.Hours is the hour component, 0 to 23, so every tick lands in exactly one window
		// branch.
		int hours = serverTimeSpanNow.Hours;
		if (0 <= hours && hours < 7)
		{
			m_chargeType = 0;
		}
		else if (7 <= hours && hours < 12 && m_Breakfast == 0)
		{
			m_chargeType = 1;
		}
		else if (7 <= hours && hours < 12 && m_Breakfast != 0)
		{
			m_chargeType = 1;
		}
		else if (12 <= hours && hours < 18 && m_Lunch == 0)
		{
			m_chargeType = 2;
		}
		else if (12 <= hours && hours < 18 && m_Lunch != 0)
		{
			m_chargeType = 2;
		}
		else if (18 <= hours && hours < 21 && m_Dinner == 0)
		{
			m_chargeType = 3;
		}
		else if (18 <= hours && hours < 21 && m_Dinner != 0)
		{
			m_chargeType = 3;
		}
		else if (21 <= hours && hours < 24 && m_Supper == 0)
		{
			m_chargeType = 4;
		}
		else if (21 <= hours && hours < 24 && m_Supper != 0)
		{
			m_chargeType = 4;
		}
		// ActivityCharge.m_chargeType_Record holds the last window pushed to the page. It is only
		// updated while the page is open, so a page opened later with a stale record is refreshed
		// on the next tick.
		if (m_chargeType != ActivityCharge.m_chargeType_Record && IGameUI<ActivityCharge>.Instance(false) != null)
		{
			ActivityCharge.m_chargeType_Record = m_chargeType;
			IGameUI<ActivityCharge>.Instance(false).refreshPage();
		}
	}

	internal static void fulilaixiLeftTime()
	{
		// The countdown runs only after onUpdateFuLiLaiXi has stored data.
		if (m_ActivityFuLiLXData == null)
		{
			return;
		}
		m_add_FuLi_time += GameRoot.m_fTimeSinceLastFrame;
		if (!(m_add_FuLi_time < 1f))
		{
			// encendtime is counted down in place inside the stored packet object. A value above
			// int.MaxValue casts to a negative number and is left untouched.
			int leftSeconds = (int)m_ActivityFuLiLXData.encendtime;
			if (leftSeconds > 0)
			{
				string onlineStringByNum = GetOnlineStringByNum((int)m_ActivityFuLiLXData.encendtime);
				// Example: 120 becomes 119. When it reaches 0, analyseFuLiLX stops marking the tab
				// red, because it needs encendtime above 0.
				m_ActivityFuLiLXData.encendtime = (uint)(leftSeconds - 1);
			}
			// Only one second is removed, so a remainder such as 1.3 leaves 0.3 for the next frame
			// instead of being dropped.
			m_add_FuLi_time -= 1f;
		}
	}

	/// <summary>
	/// Time is accumulated per frame and at most one second is consumed per call. A long frame is
	/// caught up over later frames rather than all at once.
	/// </summary>
	internal static void mammonLeftTime()
	{
		m_add_time += GameRoot.m_fTimeSinceLastFrame;
		if (!(m_add_time < 1f))
		{
			// At 0 the cooldown has ended and nothing is decremented. analyseMammon treats a
			// LastWorshipTime of 0 as able to worship.
			if (m_end_Time != 0)
			{
				m_end_Time--;
				if (m_Mammon_Data == null)
				{
					return;
				}
				m_Mammon_Data.data.LastWorshipTime = (uint)m_end_Time;
			}
			m_add_time -= 1f;
		}
	}

	/// <summary>
	/// Only minutes and seconds are shown, with a fixed "00:" hour prefix. Example: 3725 gives 3725
	/// % 3600 / 60 = 2 and 3725 % 60 = 5, so "00:02:05". Hours and days are dropped.
	/// </summary>
	internal static string GetOnlineStringByNum(int timeNum)
	{
		// Callers in this class pass only positive counts. A negative input would yield negative
		// remainders in the text.
		string empty = string.Empty;
		int months = timeNum / 86400 / 28;
		int weeks = timeNum / 86400 / 7;
		int days = timeNum / 86400;
		int hours = timeNum / 3600 % 24;
		int minutes = timeNum % 3600 / 60;
		int seconds = timeNum % 60;
		string minuteText = minutes + ":";
		string secondText = seconds.ToString();
		// Each part is padded to two digits: 7 minutes and 4 seconds give "07:" and "04".
		if (minutes < 10)
		{
			minuteText = "0" + minutes + ":";
		}
		if (seconds < 10)
		{
			secondText = "0" + seconds;
		}
		return empty = "00:" + minuteText + secondText;
	}

	/// <summary>
	/// Drops the references to eight registered screens, from CZSL to XMGW, so later list updates
	/// no longer call dealDataList or refreshPage on them.
	/// </summary>
	internal static void clearThreeActivity()
	{
		if (m_ActivityCZSL != null)
		{
			m_ActivityCZSL = null;
		}
		if (m_ActivityShare != null)
		{
			m_ActivityShare = null;
		}
		if (m_ActivityRob != null)
		{
			m_ActivityRob = null;
		}
		if (m_ActivityLeiJiXH != null)
		{
			m_ActivityLeiJiXH = null;
		}
		if (m_ActivityLCSL != null)
		{
			m_ActivityLCSL = null;
		}
		if (m_ActivityLXSL != null)
		{
			m_ActivityLXSL = null;
		}
		if (m_ActivityLJDL != null)
		{
			m_ActivityLJDL = null;
		}
		if (m_ActivityXMGW != null)
		{
			m_ActivityXMGW = null;
		}
	}

	internal static void onUpdateGetListRet(GaldevioPacket p)
	{
		Debug.Log("onUpdateGetListRet");
		// The offset is taken before parsing so the packet can be rewound afterwards.
		int nOffset = p.GetOffset();
		SC_Day7ZdlGetListRet sC_Day7ZdlGetListRet = new SC_Day7ZdlGetListRet(p);
		if (sC_Day7ZdlGetListRet != null)
		{
			m_GetList = sC_Day7ZdlGetListRet;
		}
		if (IGameUI<ActivityZhanliDay7>.Instance(false) != null)
		{
			// The packet is rewound so the open screen can parse it again from the same start.
			p.SetOffset(nOffset);
			IGameUI<ActivityZhanliDay7>.Instance(false).onUpdateGetListRet(p);
		}
	}

	internal static void onUpdateShangXianHongLi(GaldevioPacket p)
	{
		SC_GetDay7UnBindAct sC_GetDay7UnBindAct = new SC_GetDay7UnBindAct(p);
		if (sC_GetDay7UnBindAct != null)
		{
			// The stored data feeds analyseSXHL, which analyseData calls only while this field is
			// set.
			m_ActivitySXHLData = sC_GetDay7UnBindAct;
			if (IGameUI<ActivitySXHL>.Instance(false) != null)
			{
				IGameUI<ActivitySXHL>.Instance(false).dealDataList();
			}
		}
	}

	internal static void onOnlineGiftTimeData(GaldevioPacket p)
	{
		// Unlike onLineGiftTime, this also sets m_MainTopOnlineGift_Bool, and it refreshes the
		// open gift screen after every branch.
		SC_OnlineGiftTime sC_OnlineGiftTime = new SC_OnlineGiftTime(p);
		if (sC_OnlineGiftTime != null)
		{
			m_ActivityOnlineGiftData = sC_OnlineGiftTime;
			int noGiftId = -1;
			// Example: a gift id read as -1 means no gift remains. The state goes to 0, the
			// remaining time to 0 and the top entry is hidden.
			if (noGiftId == (int)m_ActivityOnlineGiftData.giftid)
			{
				m_onlineGift_Type = 0;
				if (IGameUI<ActivityOnLineGift>.Instance(false) != null)
				{
					IGameUI<ActivityOnLineGift>.Instance(false).dealDataList();
				}
				m_onlineGift_RemainTime = 0;
				m_MainTopOnlineGift_Bool = false;
			}
			else if (RoleInfo.getServerTimeNow() <= m_ActivityOnlineGiftData.gettime)
			{
				m_onlineGift_Type = 2;
				m_onlineGift_RemainTime = (int)m_ActivityOnlineGiftData.gettime - (int)RoleInfo.getServerTimeNow();
				m_MainTopOnlineGift_Bool = true;
			}
			else if (RoleInfo.getServerTimeNow() > m_ActivityOnlineGiftData.gettime && m_onlineGift_Type != 1)
			{
				// A packet whose gettime has already passed sets state 0 and hides the top entry
				// unless the state is already 1. The next onLineGiftTime tick then moves 0 to 1.
				m_onlineGift_Type = 0;
				if (IGameUI<ActivityOnLineGift>.Instance(false) != null)
				{
					IGameUI<ActivityOnLineGift>.Instance(false).dealDataList();
				}
				m_onlineGift_RemainTime = 0;
				m_MainTopOnlineGift_Bool = false;
			}
			else if (RoleInfo.getServerTimeNow() > m_ActivityOnlineGiftData.gettime)
			{
				m_onlineGift_Type = 1;
				m_onlineGift_RemainTime = 0;
				m_MainTopOnlineGift_Bool = true;
			}
			// This runs after every branch, so the first and third branches refresh the screen
			// twice for one packet.
			if (IGameUI<ActivityOnLineGift>.Instance(false) != null)
			{
				IGameUI<ActivityOnLineGift>.Instance(false).dealDataList();
			}
		}
	}

	internal static void onUpdate15WanActData(GaldevioPacket p)
	{
		SC_15WanActData sC_15WanActData = new SC_15WanActData(p);
		if (sC_15WanActData != null)
		{
			m_Activity15WanActData = sC_15WanActData;
		}
	}

	internal static void onUpdateFuLiLaiXi(GaldevioPacket p)
	{
		SC_FuLiLaiXiData sC_FuLiLaiXiData = new SC_FuLiLaiXiData(p);
		if (sC_FuLiLaiXiData != null)
		{
			// Replaces the data whose encendtime fulilaixiLeftTime counts down. The frame
			// accumulator is not reset, so the first decrement can come in under a second.
			m_ActivityFuLiLXData = sC_FuLiLaiXiData;
		}
	}

	internal static void onUpdateXueMaiGuWuRet(GaldevioPacket p)
	{
		Debug.Log("onUpdateXueMaiGuWuRet");
		SC_XueMaiAct sC_XueMaiAct = new SC_XueMaiAct(p);
		if (sC_XueMaiAct != null)
		{
			m_ActivityXueMaiData = sC_XueMaiAct;
			if (IGameUI<ActivityXMGW>.Instance(false) != null)
			{
				IGameUI<ActivityXMGW>.Instance(false).refreshPage();
			}
		}
	}

	internal static void onUpdateFundDataListRet(GaldevioPacket p)
	{
		Debug.Log("onUpdateFundDataListRet");
		SC_MonthFundDataList sC_MonthFundDataList = new SC_MonthFundDataList(p);
		if (sC_MonthFundDataList != null)
		{
			m_MonthFundData = sC_MonthFundDataList;
		}
	}

	internal static void OnUpdateTuangouData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateTuangouData");
		SC_GetGroupBuyData sC_GetGroupBuyData = new SC_GetGroupBuyData(p);
		if (sC_GetGroupBuyData != null)
		{
			// judgeTuangouRed reads m_GroupBuyData.AchievementList, so the data has to be stored
			// before the call.
			m_GroupBuyData = sC_GetGroupBuyData;
			judgeTuangouRed();
		}
	}

	internal static bool judgeTuangouRed()
	{
		CSVReader cSVReader = new CSVReader("config/GroupBuyAchievement.csv");
		List<TuangouAwardConfig> list = new List<TuangouAwardConfig>();
		while (cSVReader.NextLine())
		{
			TuangouAwardConfig tuangouAwardConfig = new TuangouAwardConfig();
			tuangouAwardConfig.m_defineid = cSVReader.NextUInt();
			tuangouAwardConfig.m_Reward = cSVReader.NextString();
			list.Add(tuangouAwardConfig);
		}
		// This needs m_GroupBuyData to be set. In this class it is only called from
		// OnUpdateTuangouData after storing it.
		bool showRed = false;
		int reachedCount = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// This counts reward tiers whose threshold the player's points have reached. More
			// reached tiers than claimed achievements means something is claimable. The config is
			// re-read from disk on each call.
			if (!(RoleInfo.m_uTuangouJifen < list[i].m_defineid))
			{
				reachedCount++;
			}
		}
		// Example: with 250 points and thresholds 100, 200 and 300, two tiers are reached. With
		// one claimed achievement, 2 > 1, so the marker is red.
		if (reachedCount > m_GroupBuyData.AchievementList.Count)
		{
			showRed = true;
		}
		else
		{
			showRed = false;
		}
		m_showTuangouRed = showRed;
		// The same flag is pushed to MainTop and ActivityTuangou, whichever of them is open.
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).setTuangouRed(m_showTuangouRed);
		}
		if (IGameUI<ActivityTuangou>.Instance(false) != null)
		{
			IGameUI<ActivityTuangou>.Instance(false).setTuangouRed(m_showTuangouRed);
		}
		return showRed;
	}

	internal static void mammonDataCallback(GaldevioPacket p)
	{
		Debug.Log("mammonDataCallback");
		SC_GetMammonData sC_GetMammonData = new SC_GetMammonData(p);
		if (sC_GetMammonData == null)
		{
			Debug.Log("data == null");
			return;
		}
		m_Mammon_Data = sC_GetMammonData;
		// The registered screen is refreshed before the countdown is reseeded, so it sees the
		// server's LastWorshipTime as sent.
		if (m_ActivityMammon != null)
		{
			m_ActivityMammon.dealDataList(m_Mammon_Data);
		}
		// The local cooldown restarts from the server value. mammonLeftTime then counts it down
		// and writes it back into the stored data.
		m_end_Time = (int)m_Mammon_Data.data.LastWorshipTime;
	}

	internal static void setActivityMammonData(ActivityMammon ActivityMammonTmp)
	{
		// Registers the screen that receives mammon data. Passing null unregisters it.
		m_ActivityMammon = ActivityMammonTmp;
	}

	internal static void setActivity7DayData(Activity7DayHuodong Activity7DayTmp)
	{
		// Both branches store the argument, so passing null unregisters the screen.
		if (Activity7DayTmp != null)
		{
			m_Activity7Day = Activity7DayTmp;
		}
		else
		{
			m_Activity7Day = null;
		}
	}

	internal static void setActivity7_2DayData(Activity7_2DayHuodong Activity7_2DayTmp)
	{
		if (Activity7_2DayTmp != null)
		{
			m_Activity7_2Day = Activity7_2DayTmp;
		}
		else
		{
			m_Activity7_2Day = null;
		}
	}

	internal static void OnUpdateJijin(GaldevioPacket p)
	{
		Debug.Log("OnUpdateJijin");
		SC_FundInfo sC_FundInfo = new SC_FundInfo(p);
		// analyseKaifu returns false until this data arrives. It compares buycount with each
		// reward tier's buyer requirement.
		if (sC_FundInfo != null)
		{
			m_Jijin_Data = sC_FundInfo;
			int buycount = (int)sC_FundInfo.buycount;
			byte canbuy = sC_FundInfo.canbuy;
		}
	}

	internal static void OnUpdateFenxiang(GaldevioPacket p)
	{
		Debug.Log("OnUpdateFenxiang");
		SC_FenXiangData sC_FenXiangData = new SC_FenXiangData(p);
		if (sC_FenXiangData != null)
		{
			List<uint> alreadyget = sC_FenXiangData.alreadyget;
			List<uint> get = sC_FenXiangData.get;
		}
	}

	internal static void OnUpdateVIPData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateVIPData");
		SC_ActivityVipEnc sC_ActivityVipEnc = new SC_ActivityVipEnc(p);
		if (sC_ActivityVipEnc != null)
		{
			m_VIP_Data = sC_ActivityVipEnc;
			// Sorted ascending in place before any screen reads it.
			m_VIP_Data.daybuylist.Sort();
			if (m_ActivityVIPGift != null)
			{
				// m_Day_Or_Week picks the view. The week path also sets the buy-button state and
				// switches to the week view without its first argument set.
				if (m_Day_Or_Week == 0)
				{
					m_ActivityVIPGift.createDayView();
					m_ActivityVIPGift.showGetSuccTips();
				}
				else if (m_Day_Or_Week == 1)
				{
					m_ActivityVIPGift.setBtnBuyWeekState();
					m_ActivityVIPGift.showGetSuccTips();
					m_ActivityVIPGift.GotoWeek(false);
				}
			}
		}
	}

	internal static void setActivityVIPData(ActivityVIPGift ActivityVIPGiftTmp)
	{
		m_ActivityVIPGift = ActivityVIPGiftTmp;
	}

	internal static void OnUpdateDataOne(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDataOne");
		// Handles a single-activity update without rebuilding the tabs. It replaces the matching
		// entry and pushes the list to every registered or open screen.
		SC_ActivityDataOne sC_ActivityDataOne = new SC_ActivityDataOne(p);
		ActivityOneItem activityOneItem = default(ActivityOneItem);
		if (sC_ActivityDataOne != null)
		{
			activityOneItem = sC_ActivityDataOne.activity;
		}
		// With no list yet, a new list holding only this activity is created. Otherwise the entry
		// with the same id is replaced, and an id not already present is not added.
		if (m_ActivityDataList == null)
		{
			m_ActivityDataList = new List<ActivityOneItem>();
			m_ActivityDataList.Add(sC_ActivityDataOne.activity);
		}
		else
		{
			for (int i = 0; i < m_ActivityDataList.Count; i++)
			{
				if (m_ActivityDataList[i].id == sC_ActivityDataOne.activity.id)
				{
					m_ActivityDataList[i] = sC_ActivityDataOne.activity;
				}
			}
		}
		// The row marker for this activity is updated before the screens are refreshed.
		judgeButMainRedImg(sC_ActivityDataOne.activity);
		if (m_ActivityCZSL != null)
		{
			m_ActivityCZSL.dealDataList(m_ActivityDataList);
		}
		if (IGameUI<ActivityJieRiCZ>.Instance(false) != null)
		{
			IGameUI<ActivityJieRiCZ>.Instance(false).dealDataList(m_ActivityDataList);
		}
		if (m_ActivityShare != null)
		{
			m_ActivityShare.dealDataList(m_ActivityDataList);
		}
		if (m_ActivityRob != null)
		{
			m_ActivityRob.dealDataList(m_ActivityDataList);
		}
		if (IGameUI<ActivityLeiJiXH>.Instance(false) != null)
		{
			IGameUI<ActivityLeiJiXH>.Instance(false).dealDataList(m_ActivityDataList);
		}
		if (m_ActivityLCSL != null)
		{
			m_ActivityLCSL.dealDataList(m_ActivityDataList);
		}
		if (m_ActivityLXSL != null)
		{
			m_ActivityLXSL.dealDataList(m_ActivityDataList);
		}
		if (m_ActivityLJDL != null)
		{
			m_ActivityLJDL.dealDataList(m_ActivityDataList);
		}
		if (IGameUI<ActivityJieRiDL>.Instance(false) != null)
		{
			IGameUI<ActivityJieRiDL>.Instance(false).dealDataList();
		}
		if (m_ActivityXMGW != null)
		{
			m_ActivityXMGW.refreshPage();
		}
		int j;
		// An empty flag list is built straight from the current type-400 activities, with every
		// flag false.
		if (m_daojuRedJudgeList.Count == 0)
		{
			for (j = 0; j < m_ActivityDataList.Count; j++)
			{
				if (m_ActivityDataList[j].avttype == 400)
				{
					DaojuRedJudge daojuRedJudge = new DaojuRedJudge();
					daojuRedJudge.m_id = m_ActivityDataList[j].id;
					daojuRedJudge.m_red_bool = false;
					m_daojuRedJudgeList.Add(daojuRedJudge);
				}
			}
		}
		else
		{
			List<DaojuRedJudge> list = new List<DaojuRedJudge>();
			for (j = 0; j < m_ActivityDataList.Count; j++)
			{
				if (m_ActivityDataList[j].avttype == 400)
				{
					DaojuRedJudge daojuRedJudge2 = new DaojuRedJudge();
					daojuRedJudge2.m_id = m_ActivityDataList[j].id;
					daojuRedJudge2.m_red_bool = false;
					list.Add(daojuRedJudge2);
				}
			}
			// A fresh list with every flag false replaces the old one only when the count differs
			// or some id is new. Otherwise the existing flags, which may have been set true
			// elsewhere, are kept.
			if (list.Count != m_daojuRedJudgeList.Count)
			{
				m_daojuRedJudgeList.Clear();
				m_daojuRedJudgeList = null;
				m_daojuRedJudgeList = list;
			}
			else
			{
				bool hasNewId = false;
				for (j = 0; j < list.Count; j++)
				{
					bool found = false;
					for (int k = 0; k < m_daojuRedJudgeList.Count; k++)
					{
						if (list[j].m_id == m_daojuRedJudgeList[k].m_id)
						{
							found = true;
						}
					}
					if (!found)
					{
						hasNewId = true;
						break;
					}
				}
				if (hasNewId)
				{
					m_daojuRedJudgeList.Clear();
					m_daojuRedJudgeList = null;
					m_daojuRedJudgeList = list;
				}
			}
		}
		RedEnvelopeManage.GetRedEnvelopeDataFormSever();
		// Both shop markers are turned off. Only an update for the m_GuYongHL_ID activity turns
		// them back on through judgeGuYongHLRed.
		if (IGameUI<UIShopPartnerGet1>.Instance(false) != null)
		{
			IGameUI<UIShopPartnerGet1>.Instance(false).setRedVisible(false);
		}
		if (IGameUI<UIShopPartnerShow2>.Instance(false) != null)
		{
			IGameUI<UIShopPartnerShow2>.Instance(false).setRedVisible(false);
		}
		if (sC_ActivityDataOne.activity.id == m_GuYongHL_ID)
		{
			judgeGuYongHLRed();
		}
		if (sC_ActivityDataOne.activity.id == m_nQiLingActivityID && IGameUI<UIQiLingLottery>.Instance(false) != null)
		{
			IGameUI<UIQiLingLottery>.Instance(false).UpdateActivityState();
		}
	}

	internal static void judgeButMainRedImg(ActivityOneItem activity)
	{
		// Per-row markers are updated only for rows whose id matches this activity. Types without
		// a branch keep their current marker.
		if (!(IGameUI<ActivityButMain>.Instance(false) == null) && !(IGameUI<ActivityButMain>.Instance(false).m_activityId == null))
		{
			List<uint> activityId = IGameUI<ActivityButMain>.Instance(false).m_activityId;
			List<UIImage> red = IGameUI<ActivityButMain>.Instance(false).m_red;
			List<UIImage> xin = IGameUI<ActivityButMain>.Instance(false).m_xin;
			List<int> nItemIndex = IGameUI<ActivityButMain>.Instance(false).m_nItemIndex;
			// The counts are saved because the analyse* calls inside the loop append tab entries.
			// The RemoveRange calls below trim each list back, so the tab lists end unchanged.
			int sortCount = m_activitySort_list.Count;
			int redCount = m_activitySort_Red_list.Count;
			int notRedCount = m_activitySort_NOT_Red_list.Count;
			for (int i = 0; i < activityId.Count; i++)
			{
				if (activityId[i] != activity.id)
				{
					continue;
				}
				if (activity.avttype == 200)
				{
					analyseCZSL();
					red[i].SetVisible(judgeCZSLRed(activity.id));
				}
				else if (activity.avttype == 201)
				{
					analyseJieRiCZ();
					red[i].SetVisible(judgeJieRiCZRed(activity.id));
				}
				else if (activity.avttype == 10000002)
				{
					// analyseYueKa answers for all cards together, not for this activity id alone.
					red[i].SetVisible(analyseYueKa());
				}
				else if (activity.avttype == 10000009)
				{
					red[i].SetVisible(analyseVIPGift());
				}
				else if (activity.avttype == 300)
				{
					analyseLCSL();
					red[i].SetVisible(judgeLCSLRed(activity.id));
				}
				else if (activity.avttype == 1100)
				{
					red[i].SetVisible(analyseYueJijin());
				}
				else if (activity.avttype == 301)
				{
					analyseLXSL();
					red[i].SetVisible(judgeLXSLRed(activity.id));
				}
			}
			// Example: with 12 entries before the loop and analyseCZSL adding 2, RemoveRange(12,
			// 2) restores 12. The same holds for the red and not-red lists when anzhao_Bool is
			// true.
			m_activitySort_list.RemoveRange(sortCount, m_activitySort_list.Count - sortCount);
			m_activitySort_Red_list.RemoveRange(redCount, m_activitySort_Red_list.Count - redCount);
			m_activitySort_NOT_Red_list.RemoveRange(notRedCount, m_activitySort_NOT_Red_list.Count - notRedCount);
		}
	}

	internal static void OnUpdateActivityData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateActivityData");
		SC_ActivityDataList sC_ActivityDataList = new SC_ActivityDataList(p);
		if (sC_ActivityDataList == null)
		{
			return;
		}
		List<ActivityOneItem> dealList = new List<ActivityOneItem>();
		// The id is reset here and reassigned by analyseRob during analyseData when a type-1200
		// activity is present. If no such activity arrives, it stays 0 and judgeGuYongHLRed
		// returns false.
		m_GuYongHL_ID = 0u;
		// The incoming list is reordered in place before anything reads it. Exchange-bonus types
		// 4, 5 and 6 come first, then the grab types, both sorted by id descending, then
		// everything else in server order.
		dealSameTypeAct(sC_ActivityDataList.activitylist);
		bool listChanged = false;
		List<ActivityOneItem> activityDataList = m_ActivityDataList;
		if (activityDataList != null)
		{
			// This decides whether the set of activity ids changed. Both lists are sorted by id
			// ascending and compared position by position. A different count or any mismatched id
			// means the tab strip must be re-selected, not just refreshed.
			if (activityDataList.Count == sC_ActivityDataList.activitylist.Count)
			{
				// The comparer never returns 0, so equal ids still get a strict order. That is
				// enough for the positional comparison that follows.
				activityDataList.Sort((ActivityOneItem a, ActivityOneItem b) => (a.id >= b.id) ? 1 : (-1));
				sC_ActivityDataList.activitylist.Sort((ActivityOneItem a, ActivityOneItem b) => (a.id >= b.id) ? 1 : (-1));
				for (int i = 0; i < activityDataList.Count; i++)
				{
					if (activityDataList[i].id != sC_ActivityDataList.activitylist[i].id)
					{
						listChanged = true;
						break;
					}
				}
			}
			else
			{
				listChanged = true;
			}
		}
		// The stored list is swapped only after the change check, because the check needs the old
		// list to compare against.
		m_ActivityDataList = sC_ActivityDataList.activitylist;
		// analyseData rebuilds the tab and red-marker lists from the new data. It must run before
		// showActiveList and the onBtnOnClick calls below, which index into m_activitySort_list.
		analyseData();
		// The button screen rebuilds its tab strip from m_activitySort_list, which analyseData has
		// just refilled.
		if (IGameUI<ActivityButMain>.Instance(false) != null)
		{
			IGameUI<ActivityButMain>.Instance(false).showActiveList();
		}
		// A pending jump request set elsewhere is consumed once here. ActivityMain is asked for an
		// instance, then every tab whose type matches the jump target is clicked.
		if (MainTop.m_OnButton_ShangXianHL_Bool)
		{
			MainTop.m_OnButton_ShangXianHL_Bool = false;
			IGameUI<ActivityMain>.Instance();
			ActivityButMain.ActivityJump m_Jump_ShangXianHL = ActivityButMain.m_Jump_ShangXianHL;
			for (int j = 0; j < m_activitySort_list.Count; j++)
			{
				if (m_activitySort_list[j].m_ActivityType == m_Jump_ShangXianHL.type)
				{
					IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(j, true);
				}
			}
		}
		// On the very first list, m_ActivityDataList was null, so listChanged stays false and the
		// refresh branch below runs.
		if (listChanged)
		{
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				bool found = false;
				// Only packet entries of the currently shown type are checked to find the previous
				// selection again.
				for (int k = 0; k < sC_ActivityDataList.activitylist.Count; k++)
				{
					if (sC_ActivityDataList.activitylist[k].avttype != (uint)ActivityButMain.m_showType)
					{
						continue;
					}
					// An m_NowActivityId of 1 means the current tab is one of the fixed entries,
					// which all use id 1. Those are matched by type instead of by id.
					if (ActivityButMain.m_NowActivityId == 1)
					{
						found = true;
						for (int l = 0; l < m_activitySort_list.Count; l++)
						{
							if (m_activitySort_list[l].m_ActivityType == ActivityButMain.m_showType)
							{
								IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(l, true);
							}
						}
					}
					else if (sC_ActivityDataList.activitylist[k].id == ActivityButMain.m_NowActivityId)
					{
						found = true;
						for (int m = 0; m < m_activitySort_list.Count; m++)
						{
							if (m_activitySort_list[m].m_ActivityId == ActivityButMain.m_NowActivityId)
							{
								IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(m, true);
							}
						}
					}
				}
				// The previously selected activity is gone from the new list, so selection falls
				// back to the first tab.
				if (!found)
				{
					IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(0, true);
				}
			}
		}
		else
		{
			// The set of ids is unchanged, so the current tab is re-clicked by id and the new data
			// is pushed to every registered screen.
			for (int n = 0; n < m_ActivityDataList.Count; n++)
			{
				if (m_ActivityDataList[n].avttype == 400)
				{
					// This counter only ever grows. It is reset by Clear, not on each list update.
					m_num_400++;
				}
			}
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				// Only the first tab with the current id is clicked. Fixed entries all share id 1,
				// so the first fixed tab wins when the current id is 1.
				for (int tabIndex = 0; tabIndex < m_activitySort_list.Count; tabIndex++)
				{
					if (m_activitySort_list[tabIndex].m_ActivityId == ActivityButMain.m_NowActivityId)
					{
						IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(tabIndex, true);
						break;
					}
				}
			}
			if (m_ActivityCZSL != null)
			{
				m_ActivityCZSL.dealDataList(m_ActivityDataList);
			}
			if (IGameUI<ActivityJieRiCZ>.Instance(false) != null)
			{
				IGameUI<ActivityJieRiCZ>.Instance(false).dealDataList(m_ActivityDataList);
			}
			if (m_ActivityShare != null)
			{
				m_ActivityShare.dealDataList(m_ActivityDataList);
			}
			if (m_ActivityRob != null)
			{
				m_ActivityRob.dealDataList(m_ActivityDataList);
			}
			if (IGameUI<ActivityLeiJiXH>.Instance(false) != null)
			{
				IGameUI<ActivityLeiJiXH>.Instance(false).dealDataList(m_ActivityDataList);
			}
			if (m_ActivityLCSL != null)
			{
				m_ActivityLCSL.dealDataList(m_ActivityDataList);
			}
			if (m_ActivityLXSL != null)
			{
				m_ActivityLXSL.dealDataList(m_ActivityDataList);
			}
			if (m_ActivityLJDL != null)
			{
				m_ActivityLJDL.dealDataList(m_ActivityDataList);
			}
			if (IGameUI<ActivityJieRiDL>.Instance(false) != null)
			{
				IGameUI<ActivityJieRiDL>.Instance(false).dealDataList();
			}
			if (m_ActivityXMGW != null)
			{
				m_ActivityXMGW.refreshPage();
			}
			// A pending request to open the activity screen is consumed only when the button
			// screen is not already open.
			if (IGameUI<ActivityButMain>.Instance(false) == null && MainTop.m_OnButton_Huodong_Bool)
			{
				MainTop.m_OnButton_Huodong_Bool = false;
				IGameUI<ActivityMain>.Instance();
			}
			RedEnvelopeManage.GetRedEnvelopeDataFormSever();
		}
		// Every activity in the packet gets its per-row red marker refreshed. The partner-shop
		// markers are turned off first, so that judgeGuYongHLRed can turn them back on for the one
		// matching activity.
		for (int actIndex = 0; actIndex < sC_ActivityDataList.activitylist.Count; actIndex++)
		{
			judgeButMainRedImg(sC_ActivityDataList.activitylist[actIndex]);
			if (IGameUI<UIShopPartnerGet1>.Instance(false) != null)
			{
				IGameUI<UIShopPartnerGet1>.Instance(false).setRedVisible(false);
			}
			if (IGameUI<UIShopPartnerShow2>.Instance(false) != null)
			{
				IGameUI<UIShopPartnerShow2>.Instance(false).setRedVisible(false);
			}
			if (sC_ActivityDataList.activitylist[actIndex].id == m_GuYongHL_ID)
			{
				judgeGuYongHLRed();
			}
			if (sC_ActivityDataList.activitylist[actIndex].id == m_nQiLingActivityID && IGameUI<UIQiLingLottery>.Instance(false) != null)
			{
				IGameUI<UIQiLingLottery>.Instance(false).UpdateActivityState();
			}
		}
	}

	internal static bool judgeGuYongHLRed()
	{
		if (m_GuYongHL_ID == 0)
		{
			return false;
		}
		// Show value 2 is the value every listitem check in this class treats as claimable.
		bool hasClaimable = false;
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id != m_GuYongHL_ID)
			{
				continue;
			}
			for (int j = 0; j < m_ActivityDataList[i].listitem.Count; j++)
			{
				if (m_ActivityDataList[i].listitem[j].show == 2)
				{
					hasClaimable = true;
					break;
				}
			}
		}
		// The result is pushed to both shop screens, whichever is open.
		if (IGameUI<UIShopPartnerGet1>.Instance(false) != null)
		{
			IGameUI<UIShopPartnerGet1>.Instance(false).setRedVisible(hasClaimable);
		}
		if (IGameUI<UIShopPartnerShow2>.Instance(false) != null)
		{
			IGameUI<UIShopPartnerShow2>.Instance(false).setRedVisible(hasClaimable);
		}
		return hasClaimable;
	}

	internal static bool judgeQiLingLotteryRed()
	{
		// Same check as judgeGuYongHLRed for the lottery activity, but it only returns the result
		// and updates no screen.
		if (m_nQiLingActivityID == 0)
		{
			return false;
		}
		bool result = false;
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id != m_nQiLingActivityID)
			{
				continue;
			}
			for (int j = 0; j < m_ActivityDataList[i].listitem.Count; j++)
			{
				if (m_ActivityDataList[i].listitem[j].show == 2)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	internal static void OnUpdateDaLeTouTargetViewData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDaLeTouTargetViewData");
		SC_SupperLotto_ShowTargetEnc sC_SupperLotto_ShowTargetEnc = new SC_SupperLotto_ShowTargetEnc(p);
		if (sC_SupperLotto_ShowTargetEnc != null)
		{
			m_DaLeTouTargetReward = sC_SupperLotto_ShowTargetEnc.TargetReward;
			// Unlike most handlers here, this calls Instance() without the false argument and
			// shows the target view directly.
			IGameUI<ActivityDaLeTouTargetView>.Instance().ShowTargetView(m_DaLeTouTargetReward);
		}
	}

	internal static void OnUpdatePlayerLevelUpGigtData(GaldevioPacket p)
	{
		Debug.Log("OnUpdatePlayerLevelUpGigtData");
		SC_SendPlayerLevelUpGigt sC_SendPlayerLevelUpGigt = new SC_SendPlayerLevelUpGigt(p);
		if (sC_SendPlayerLevelUpGigt != null)
		{
			// Both lists are the packet's own objects, so the sorts below reorder the packet's
			// lists.
			m_PlayerlvGiftAward = sC_SendPlayerLevelUpGigt.list.list;
			m_PlayerGetList = sC_SendPlayerLevelUpGigt.getlist;
			// Both lists are sorted ascending. judgeLevelAwardRed relies on this when it stops
			// scanning at the first award above the player's level.
			m_PlayerlvGiftAward.Sort((PlayerlvGift a, PlayerlvGift b) => (a.id >= b.id) ? 1 : (-1));
			m_PlayerGetList.Sort((uint a, uint b) => (a >= b) ? 1 : (-1));
			// The displayed list is refilled from the sorted awards, so it follows the same
			// ascending order.
			if (m_PlayerlvGiftAwardShow.Count != 0)
			{
				m_PlayerlvGiftAwardShow.Clear();
			}
			m_PlayerlvGiftAwardShow.AddRange(m_PlayerlvGiftAward);
		}
	}

	internal static void OnGetFortuneCatInitData(GaldevioPacket p)
	{
		SC_Zhaocaimao_SendData sC_Zhaocaimao_SendData = new SC_Zhaocaimao_SendData(p);
		// Every cat value is overwritten from the packet. None are merged with earlier values.
		m_nFortuneCatID = sC_Zhaocaimao_SendData.actid;
		m_nCatCost = sC_Zhaocaimao_SendData.demand;
		m_nCatHighest = sC_Zhaocaimao_SendData.maximum;
		m_nCatTotal = sC_Zhaocaimao_SendData.total;
		m_nCatNeedVip = sC_Zhaocaimao_SendData.viplv;
		m_fCatStarTime = sC_Zhaocaimao_SendData.startTime;
		m_fCatEndTime = sC_Zhaocaimao_SendData.endTime;
		m_listCatLog.Clear();
		m_listCatLog.AddRange(sC_Zhaocaimao_SendData.List);
	}

	internal static void OnGetFuLiYueKaInitData(GaldevioPacket p)
	{
		// The flag is set before parsing, so it is true even if the packet carries no usable data.
		m_bOpenFLYK = true;
		SC_FuLiYueKa_SendData sC_FuLiYueKa_SendData = new SC_FuLiYueKa_SendData(p);
		m_nLoginDays = sC_FuLiYueKa_SendData.loginDay;
		m_bEncState1 = sC_FuLiYueKa_SendData.enctype1;
		m_bEncState2 = sC_FuLiYueKa_SendData.enctype2;
		m_Reward1 = sC_FuLiYueKa_SendData.reward1;
		m_Reward2 = sC_FuLiYueKa_SendData.reward2;
		if (IGameUI<ActivityFuLiYueKa>.Instance(false) != null)
		{
			IGameUI<ActivityFuLiYueKa>.Instance(false).ShowInfo();
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).UpdateFiliYueKaState();
		}
	}

	internal static void OnGetFuLiYueKaResultData(GaldevioPacket p)
	{
		SC_FuLiYueKa_Get sC_FuLiYueKa_Get = new SC_FuLiYueKa_Get(p);
		OneReward oneReward = null;
		// Type 1 and type 2 map to the two rewards. Any other type updates nothing and shows no
		// popup, but the screens are still refreshed.
		if (sC_FuLiYueKa_Get.Type == 1)
		{
			m_bEncState1 = true;
			oneReward = m_Reward1;
		}
		else if (sC_FuLiYueKa_Get.Type == 2)
		{
			m_bEncState2 = true;
			oneReward = m_Reward2;
		}
		if (oneReward != null)
		{
			// The popup always shows exactly one entry built from the stored reward for that type.
			List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
			UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
			item.itemtype = (byte)oneReward.RewardType;
			item.id = oneReward.defineid;
			item.num = oneReward.count;
			list.Add(item);
			UIGetRewards.ShowResult(list);
		}
		if (IGameUI<ActivityFuLiYueKa>.Instance(false) != null)
		{
			IGameUI<ActivityFuLiYueKa>.Instance(false).ShowInfo();
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).UpdateFiliYueKaState();
		}
	}

	internal static void OnUpdateDaLeTopChargeSendData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDaLeTopChargeSendData");
		SC_topCharge_SendData sC_topCharge_SendData = new SC_topCharge_SendData(p);
		if (sC_topCharge_SendData != null)
		{
			// The stored data is later gated in analyseData by its endEncTime being later than the
			// server time.
			m_HaiwaiJifenData = sC_topCharge_SendData;
			if (IGameUI<ActivityHaiwaiJifen>.Instance(false) != null)
			{
				IGameUI<ActivityHaiwaiJifen>.Instance(false).refreshPage();
			}
		}
	}

	internal static void OnUpdateDaLeTouOpenRankData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDaLeTouOpenRankData");
		SC_SupperLotto_OpenRank sC_SupperLotto_OpenRank = new SC_SupperLotto_OpenRank(p);
		if (sC_SupperLotto_OpenRank != null)
		{
			// Local and cross-server rank lists are both replaced, and the lottery screen
			// re-renders its ranking.
			m_DaLTouBenfuRankShow = sC_SupperLotto_OpenRank.RankShow;
			m_DaLTouKuafuRankShow = sC_SupperLotto_OpenRank.KFRankShow;
			if (IGameUI<ActivityDaLeTou>.Instance(false) != null)
			{
				IGameUI<ActivityDaLeTou>.Instance(false).showJifenRank();
			}
		}
	}

	internal static void OnUpdateActivityDaLeTouData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateActivityDaLeTouData");
		SC_SupperLotto_SendData sC_SupperLotto_SendData = new SC_SupperLotto_SendData(p);
		if (sC_SupperLotto_SendData != null)
		{
			m_DaLeTouData = sC_SupperLotto_SendData;
			if (IGameUI<ActivityDaLeTou>.Instance(false) != null)
			{
				IGameUI<ActivityDaLeTou>.Instance(false).refreshPage();
			}
		}
	}

	internal static void OnUpdateActivityDupDropData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateActivityDupDropData");
		SC_ActivityDupDrop sC_ActivityDupDrop = new SC_ActivityDupDrop(p);
		if (sC_ActivityDupDrop != null)
		{
			m_DupDropData = sC_ActivityDupDrop;
			if (IGameUI<FubenFight>.Instance(false) != null)
			{
				IGameUI<FubenFight>.Instance(false).RefreshPage();
			}
		}
	}

	internal static void OnUpdateNianShouClose(GaldevioPacket p)
	{
		Debug.Log("OnUpdateNianShouClose");
		// With the data null, analyseData skips the boss tab until the next data packet.
		m_NianShouSendData = null;
	}

	internal static void OnUpdateNianShouBattleData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateNianShouBattleData");
		// During replay the battle packet is parsed once and then rewound to its original offset,
		// so the battle system can parse it again from the start.
		if (AIReplayManager.m_bReplaying)
		{
			int offset = p.GetOffset();
			SC_NianShou_Battle sC_NianShou_Battle = new SC_NianShou_Battle(p);
			// In replay the outcome is set to a win and the packet is queued for the battle system
			// instead of being shown.
			BattleManager.m_bWin = true;
			p.SetOffset(offset);
			BattleManager.m_ListMessage.Add(p);
			return;
		}
		SC_NianShou_Battle sC_NianShou_Battle2 = new SC_NianShou_Battle(p);
		if (sC_NianShou_Battle2 != null)
		{
			// Outside replay, the result screen is shown directly from the parsed battle.
			IGameUI<ActivityNianshouResult>.Instance().ShowBattleResult(sC_NianShou_Battle2);
		}
	}

	internal static void OnUpdateNianShouData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateNianShouData");
		SC_NianShou_SendData sC_NianShou_SendData = new SC_NianShou_SendData(p);
		// Stored without any screen refresh. The boss tab changes at the next analyseData call.
		m_NianShouSendData = sC_NianShou_SendData;
	}

	internal static void onSpecialLogin(GaldevioPacket p)
	{
		Debug.Log("onSpecialLogin");
		SC_SpecialLogin sC_SpecialLogin = new SC_SpecialLogin(p);
		if (sC_SpecialLogin != null)
		{
			// analyseData builds the holiday login tab only while this is set.
			m_SpecialLogin_Data = sC_SpecialLogin;
		}
	}

	internal static void onChongZhiFLData(GaldevioPacket p)
	{
		Debug.Log("onChongZhiFLData");
		SC_ChongZhiFL sC_ChongZhiFL = new SC_ChongZhiFL(p);
		if (sC_ChongZhiFL != null)
		{
			// Only the bound amount is kept. analyseChongZhiFLReward marks red exactly when it is
			// nonzero.
			m_ChongZhiFL_Bindnum = sC_ChongZhiFL.bindnum;
		}
	}

	internal static void OnUpdateActivityUpdate(GaldevioPacket p)
	{
		Debug.Log("OnUpdateActivityUpdate");
		SC_ActivityUpdate sC_ActivityUpdate = new SC_ActivityUpdate(p);
		if (sC_ActivityUpdate != null)
		{
			uint avtid = sC_ActivityUpdate.avtid;
			// An activity update notice only requests the full data for that activity id. The real
			// refresh happens when the list reply arrives.
			Network.Send(new CS_ActivityDataList
			{
				avtid = avtid
			});
		}
	}

	internal static void setActivityDataCZSL(ActivityCZSL ActivityCZSLTmp)
	{
		// The registered screen receives dealDataList on every single-activity update and every
		// unchanged-list refresh. Passing null unregisters it.
		m_ActivityCZSL = ActivityCZSLTmp;
	}

	internal static void setActivityDataRob(ActivityRob ActivityRobTmp)
	{
		m_ActivityRob = ActivityRobTmp;
	}

	internal static void setActivityDataLeiJiXH(ActivityLeiJiXH ActivityLeiJiXHTmp)
	{
		m_ActivityLeiJiXH = ActivityLeiJiXHTmp;
	}

	internal static void setActivityDataShare(ActivityShare ActivityShareTmp)
	{
		m_ActivityShare = ActivityShareTmp;
	}

	internal static void setActivityDataLCSL(ActivityLCSL ActivityLCSLTmp)
	{
		m_ActivityLCSL = ActivityLCSLTmp;
	}

	internal static void setActivityDataLJDL(ActivityLJDL ActivityLJDLTmp)
	{
		m_ActivityLJDL = ActivityLJDLTmp;
	}

	internal static void setActivityDataXMGW(ActivityXMGW ActivityXMGWTmp)
	{
		m_ActivityXMGW = ActivityXMGWTmp;
	}

	internal static void OnUpdateFenXiangData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateFenXiangData");
		SC_FenXiangData sC_FenXiangData = new SC_FenXiangData(p);
		if (sC_FenXiangData != null)
		{
			List<uint> alreadyGetList = new List<uint>();
			List<uint> canGetList = new List<uint>();
			alreadyGetList = sC_FenXiangData.alreadyget;
			canGetList = sC_FenXiangData.get;
		}
	}

	internal static void OnUpdateYuekaData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateYuekaData");
		SC_ActivityYueKa sC_ActivityYueKa = new SC_ActivityYueKa(p);
		if (sC_ActivityYueKa != null)
		{
			List<YueKaZhouKa> list = sC_ActivityYueKa.list;
			// Stored before the open screen is refreshed, so analyseYueKa sees the same list.
			m_list_Yueka = list;
			if (IGameUI<ActivityYueKa>.Instance(false) != null)
			{
				IGameUI<ActivityYueKa>.Instance(false).dealYueKaData(list);
			}
		}
	}

	internal static void setYueKaUi(ActivityYueKa ActivityYueKaTmp)
	{
		// A null argument is ignored, so this cannot unregister a screen. Only Clear drops the
		// reference.
		if (ActivityYueKaTmp != null)
		{
			m_ActivityYueKa = ActivityYueKaTmp;
		}
	}

	internal static void setYueJijinUi(ActivityYuejijin ActivityYuejijinTmp)
	{
		if (ActivityYuejijinTmp != null)
		{
			m_ActivityYuejijin = ActivityYuejijinTmp;
		}
	}

	internal static void setShouChongUi(ActivityShouchong ActivityShouchong)
	{
		if (ActivityShouchong != null)
		{
			m_ActivityShouchong = ActivityShouchong;
		}
	}

	internal static void OnUpdateShouChongData(GaldevioPacket p)
	{
		Debug.Log("OnUpdateShouChongData");
		SC_ShouChongData sC_ShouChongData = new SC_ShouChongData(p);
		if (sC_ShouChongData != null)
		{
			m_Shouchong_Data = sC_ShouChongData;
			if (m_Shouchong_GetList != null)
			{
				m_getAwardNo = -1;
				// The previous list is indexed by the new list's positions, so it must be at least
				// as long. Example: old flags [1,0,0] and new flags [1,1,0] give m_getAwardNo 1.
				for (int i = 0; i < sC_ShouChongData.get.Count; i++)
				{
					// This compares the new claim flags with the previous ones to find which
					// reward tier was just claimed. The last differing index wins, and -1 means
					// nothing changed. It runs only after a first packet has stored a list.
					if (sC_ShouChongData.get[i] != m_Shouchong_GetList[i])
					{
						m_getAwardNo = i;
					}
				}
			}
			m_Shouchong_Charge = sC_ShouChongData.charge;
			// The new flags become the baseline for the next packet's comparison.
			m_Shouchong_GetList = sC_ShouChongData.get;
			judgeShouChong(true);
		}
	}

	/// <summary>
	/// The local state is 0 when nothing has been charged, 1 when a tier is paid for but unclaimed,
	/// and 2 when something was charged but nothing is claimable. Only m_redAfter_bool leaves this
	/// method.
	/// </summary>
	internal static void judgeShouChong(bool open = false)
	{
		int redState = 0;
		bool flag = false;
		for (int i = 0; i < m_Shouchong_GetList.Count; i++)
		{
			// The get list and the config rows are matched by index. Tier i is claimable when its
			// flag is 0 and the total charge reaches config row i's money.
			if (m_Shouchong_GetList[i] == 0 && m_Shouchong_Charge >= m_listShouchongConfig[i].money)
			{
				redState = 1;
				ActivityShouchong.m_redAfter_bool = true;
				break;
			}
		}
		if (m_Shouchong_Charge == 0)
		{
			redState = 0;
			ActivityShouchong.m_redAfter_bool = false;
		}
		else if (m_Shouchong_Charge > 0 && redState == 0)
		{
			redState = 2;
			ActivityShouchong.m_redAfter_bool = false;
		}
		// The open screen is told which tier was just claimed, or -1.
		if (IGameUI<ActivityShouchong>.Instance(false) != null)
		{
			IGameUI<ActivityShouchong>.Instance(false).showRewards(m_getAwardNo);
		}
	}

	internal static void OnUpdateDay7_2Data(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDay7Data");
		SC_Day14Data sC_Day14Data = new SC_Day14Data(p);
		if (sC_Day14Data != null)
		{
			// init 0 is a partial update: entries are replaced by defineid. If none matched, the
			// packet's items are appended. Any other init value replaces the whole list and also
			// sets the end times.
			if (sC_Day14Data.init == 0)
			{
				bool matched = false;
				for (int i = 0; i < sC_Day14Data.datalist.Count; i++)
				{
					if (m_ListDay7_2Data != null)
					{
						for (int j = 0; j < m_ListDay7_2Data.Count; j++)
						{
							if (m_ListDay7_2Data[j].defineid == sC_Day14Data.datalist[i].defineid)
							{
								m_ListDay7_2Data[j] = sC_Day14Data.datalist[i];
								matched = true;
							}
						}
					}
					else
					{
						m_ListDay7_2Data = sC_Day14Data.datalist;
						matched = true;
					}
				}
				// The flag is set by any match. A packet that mixes known and new defineids
				// updates the known ones and does not append the new ones.
				if (!matched)
				{
					m_ListDay7_2Data.AddRange(sC_Day14Data.datalist);
				}
			}
			else
			{
				m_ListDay7_2Data = sC_Day14Data.datalist;
				m_7_2endtime = sC_Day14Data.endtime;
				m_7_2encendtime = sC_Day14Data.encendtime;
			}
			// curday is taken from every packet, partial or full. The red checks compare each
			// item's day against it.
			m_7_2curday = sC_Day14Data.curday;
			// Every second-set packet makes the MainTop entry for this activity visible and
			// refreshes the top bar.
			if (IGameUI<MainTop>.Instance(false) != null)
			{
				for (int k = 0; k < IGameUI<MainTop>.Instance(false).m_listFunc.Count; k++)
				{
					if (IGameUI<MainTop>.Instance(false).m_listFunc[k]._typeFunc == MainTop.FuncItem.FuncType.E_7_2DAY)
					{
						IGameUI<MainTop>.Instance(false).m_listFunc[k]._bShow = true;
						IGameUI<MainTop>.Instance(false).UpdateFuncItem();
						break;
					}
				}
			}
			if (IGameUI<Activity7_2DayHuodong>.Instance(false) != null)
			{
				IGameUI<Activity7_2DayHuodong>.Instance(false).dealDataList();
			}
		}
	}

	internal static void OnUpdateDay7Data(GaldevioPacket p)
	{
		Debug.Log("OnUpdateDay7Data");
		SC_Day7Data sC_Day7Data = new SC_Day7Data(p);
		if (sC_Day7Data != null)
		{
			// Same rules as the second set: init 0 updates entries by defineid, and anything else
			// replaces the list and sets both end times.
			if (sC_Day7Data.init == 0)
			{
				bool matched = false;
				for (int i = 0; i < sC_Day7Data.datalist.Count; i++)
				{
					if (m_ListDay7Data != null)
					{
						for (int j = 0; j < m_ListDay7Data.Count; j++)
						{
							if (m_ListDay7Data[j].defineid == sC_Day7Data.datalist[i].defineid)
							{
								m_ListDay7Data[j] = sC_Day7Data.datalist[i];
								matched = true;
							}
						}
					}
					else
					{
						m_ListDay7Data = sC_Day7Data.datalist;
						matched = true;
					}
				}
				if (!matched)
				{
					m_ListDay7Data.AddRange(sC_Day7Data.datalist);
				}
			}
			else
			{
				m_ListDay7Data = sC_Day7Data.datalist;
				m_endtime = sC_Day7Data.endtime;
				m_encendtime = sC_Day7Data.encendtime;
			}
			// Unlike the second set, no MainTop entry is touched here. Only the registered screen
			// is refreshed.
			m_curday = sC_Day7Data.curday;
			if (m_Activity7Day != null)
			{
				m_Activity7Day.dealDataList();
			}
		}
	}

	internal static void OnChangeDay7List(List<Day7DataItem> listDay7_New)
	{
		// The caller's list object becomes the stored list, so later partial packets edit that
		// same object.
		m_ListDay7Data = listDay7_New;
	}

	internal static void OnChangeDay7_2List(List<Day7DataItem> listDay7_2_New)
	{
		m_ListDay7_2Data = listDay7_2_New;
	}

	internal static void onSignInDataChange(byte signtype)
	{
		// Only the first entry of the given type is bumped. A type not in the list changes
		// nothing.
		for (int i = 0; i < m_signInlist.Count; i++)
		{
			if (m_signInlist[i].signtype == signtype)
			{
				m_signInlist[i].alreaydtimes++;
				break;
			}
		}
	}

	internal static void OnUpdateDataResult(GaldevioPacket p)
	{
		SC_GetCBPData sC_GetCBPData = new SC_GetCBPData(p);
		// The packet is stored first. Its four values are later compared with 0 by analyseCharge.
		m_resultData = sC_GetCBPData;
		if (sC_GetCBPData != null)
		{
			m_Breakfast = sC_GetCBPData.Breakfast;
			m_Lunch = sC_GetCBPData.Lunch;
			m_Dinner = sC_GetCBPData.Dinner;
			m_Supper = sC_GetCBPData.Supper;
			if (IGameUI<ActivityCharge>.Instance(false) != null)
			{
				IGameUI<ActivityCharge>.Instance(false).showChargeUi();
			}
		}
	}

	internal static void OnUpdateLoginShow(GaldevioPacket p)
	{
		SC_LoginShow sC_LoginShow = new SC_LoginShow(p);
		if (sC_LoginShow != null)
		{
			m_LoginShowData = sC_LoginShow;
			// The login show data is dropped when its module is switched off, so later readers see
			// null.
			if (!ModuleManager.GetModuleState(EModule.LoginShow))
			{
				m_LoginShowData = null;
			}
		}
	}

	internal static void onUpdateSignInData(GaldevioPacket p)
	{
		SC_SignData sC_SignData = new SC_SignData(p);
		if (sC_SignData != null)
		{
			m_signInCharge = sC_SignData.charge;
			// The whole list is replaced, which drops any local counts added by
			// onSignInDataChange.
			m_signInlist = sC_SignData.list;
			m_signInBuqianNum = sC_SignData.buqianNum;
		}
	}

	/// <summary>
	/// An item counts as claimable for state 4 once its day is reached, and for state 2 once its
	/// day is reached unless it is a tab-4 item on a day already marked over. Day is used as a
	/// 1-based index into m_openOver, so day 0 would index -1.
	/// </summary>
	internal static bool judgeDay7Red()
	{
		bool result = false;
		for (int i = 0; i < m_ListDay7Data.Count; i++)
		{
			// Show values 1, 3 and 5 never make the marker red.
			switch (m_ListDay7Data[i].show)
			{
			case 1:
				break;
			case 2:
				if (Activity7DayHuodong.m_openOver[m_ListDay7Data[i].day - 1] && m_ListDay7Data[i].tabno == 4)
				{
					break;
				}
				if (m_ListDay7Data[i].day > m_curday)
				{
					break;
				}
				result = true;
				break;
			case 3:
				break;
			case 4:
				if (m_ListDay7Data[i].day > m_curday)
				{
					break;
				}
				result = true;
				break;
			case 5:
				break;
			}
		}
		return result;
	}

	internal static bool judgeDay7_2Red()
	{
		bool result = false;
		for (int i = 0; i < m_ListDay7_2Data.Count; i++)
		{
			// Same rules as judgeDay7Red, compared against m_7_2curday.
			switch (m_ListDay7_2Data[i].show)
			{
			case 1:
				break;
			case 2:
				// The second seven-day set also reads the first activity's m_openOver flags.
				if (Activity7DayHuodong.m_openOver[m_ListDay7_2Data[i].day - 1] && m_ListDay7_2Data[i].tabno == 4)
				{
					break;
				}
				if (m_ListDay7_2Data[i].day > m_7_2curday)
				{
					break;
				}
				result = true;
				break;
			case 3:
				break;
			case 4:
				if (m_ListDay7_2Data[i].day > m_7_2curday)
				{
					break;
				}
				result = true;
				break;
			case 5:
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// An empty or null claimed list only checks the lowest level in the award list, which was
	/// sorted ascending by id when received. Otherwise the awards are walked in order and the walk
	/// stops at the first level above the player's. So the list must also be in ascending level
	/// order for the cut-off to hold.
	/// </summary>
	internal static bool judgeLevelAwardRed()
	{
		bool result = false;
		if (m_PlayerGetList == null || m_PlayerGetList.Count == 0)
		{
			// Example: at level 15 with lowest award level 10, the result is true. At level 5, it
			// is false.
			if (RoleInfo.m_uLevel < m_PlayerlvGiftAward[0].lv)
			{
				return false;
			}
			return true;
		}
		// Example: at level 30 with award levels 10, 20 and 40, and only the first award claimed,
		// the second is unclaimed and reachable, so the result is true.
		for (int i = 0; i < m_PlayerlvGiftAward.Count; i++)
		{
			uint lv = m_PlayerlvGiftAward[i].lv;
			if (RoleInfo.m_uLevel < lv)
			{
				break;
			}
			bool notClaimed = true;
			for (int j = 0; j < m_PlayerGetList.Count; j++)
			{
				if (m_PlayerGetList[j] == m_PlayerlvGiftAward[i].id)
				{
					notClaimed = false;
					break;
				}
			}
			if (notClaimed)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// This mutates and returns the same list that was passed in. Any other reference to that list
	/// sees the new order.
	/// </summary>
	internal static List<ActivityOneItem> dealSameTypeAct(List<ActivityOneItem> dealList)
	{
		List<ActivityOneItem> firstGroup = new List<ActivityOneItem>();
		List<ActivityOneItem> secondGroup = new List<ActivityOneItem>();
		List<ActivityOneItem> restGroup = new List<ActivityOneItem>();
		// Example: [type 1 id 3, type 5 id 2, type 4 id 9, type 600 id 4] becomes [id 9, id 2, id
		// 4, id 3].
		for (int i = 0; i < dealList.Count; i++)
		{
			if (dealList[i].avttype == 4 || dealList[i].avttype == 5 || dealList[i].avttype == 6)
			{
				firstGroup.Add(dealList[i]);
			}
			else if (dealList[i].avttype == 500 || dealList[i].avttype == 600 || dealList[i].avttype == 700 || dealList[i].avttype == 800 || dealList[i].avttype == 900 || dealList[i].avttype == 1000 || dealList[i].avttype == 1200 || dealList[i].avttype == 1300)
			{
				secondGroup.Add(dealList[i]);
			}
			else
			{
				restGroup.Add(dealList[i]);
			}
		}
		// The comparer returns 1 for equal ids. A firstGroup with duplicate ids keeps a consistent,
		// though unspecified, relative order.
		firstGroup.Sort((ActivityOneItem a, ActivityOneItem b) => (a.id > b.id) ? (-1) : 1);
		secondGroup.Sort((ActivityOneItem a, ActivityOneItem b) => (a.id > b.id) ? (-1) : 1);
		dealList.Clear();
		if (firstGroup.Count != 0)
		{
			dealList.AddRange(firstGroup);
		}
		if (secondGroup.Count != 0)
		{
			dealList.AddRange(secondGroup);
		}
		dealList.AddRange(restGroup);
		return dealList;
	}

	/// <summary>
	/// This rebuilds the three tab lists from scratch on every call and returns whether any entry
	/// has a claimable reward. The same value is stored in m_red_MainTop.
	/// </summary>
	internal static bool analyseData()
	{
		// The lists are emptied first. The analysers below then append in call order, which is the
		// tab order when anzhao_Bool is false.
		m_activitySort_list.Clear();
		m_activitySort_Red_list.Clear();
		m_activitySort_NOT_Red_list.Clear();
		bool anyRed = false;
		bool isRed = false;
		isRed = analyseSign();
		if (isRed)
		{
			anyRed = true;
		}
		// The online gift tab is always added, red or not.
		isRed = analyseOnLineList();
		if (isRed)
		{
			anyRed = true;
		}
		// These three tabs exist only while their server data is held.
		if (m_SpecialLogin_Data != null)
		{
			isRed = analyseJieRiDL();
			if (isRed)
			{
				anyRed = true;
			}
		}
		if (m_NianShouSendData != null)
		{
			isRed = analyseNianShou();
			if (isRed)
			{
				anyRed = true;
			}
		}
		if (m_DaLeTouData != null)
		{
			isRed = analyseDaLeTou();
			if (isRed)
			{
				anyRed = true;
			}
		}
		// Only one of the two recharge-rebate variants adds a tab. While m_ChongZhiFL_Get is true,
		// the tab appears only if there is a bound amount to claim.
		if (m_ChongZhiFL_Get)
		{
			if (m_ChongZhiFL_Bindnum != 0)
			{
				isRed = analyseChongZhiFLReward();
				if (isRed)
				{
					anyRed = true;
				}
			}
		}
		else
		{
			isRed = analyseChongZhiFL();
			if (isRed)
			{
				anyRed = true;
			}
		}
		isRed = analyseJieRiCZ();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseCZSL();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseLJDL();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseFuZiDH();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseJieRiDH();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseDaoju();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseLCSL();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseLXSL();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseRob();
		if (isRed)
		{
			anyRed = true;
		}
		isRed = analyseLeiJiXF();
		if (isRed)
		{
			anyRed = true;
		}
		// the events whose state the server pushes apart from the list (5677, 5686, 5685, 5691,
		// 5674, 5639; the god of wealth checks its own)
		if (m_ActivityXueMaiData != null && analyseXueMaiGW())
		{
			anyRed = true;
		}
		if (m_MonthFundData != null && analyseYueJijin())
		{
			anyRed = true;
		}
		if (analyseMammon())
		{
			anyRed = true;
		}
		if (m_ActivityFuLiLXData != null && analyseFuLiLX())
		{
			anyRed = true;
		}
		if (m_ActivitySXHLData != null && analyseSXHL())
		{
			anyRed = true;
		}
		if (m_Activity15WanActData != null && analyseSongZuanShi())
		{
			anyRed = true;
		}
		// These four add tabs but return nothing, so they never raise the marker.
		analyseRedEnvelope();
		analyseSLXY();
		analyseSuperDiscount();
		analyseZhaomu();
		isRed = analyseYueKa();
		if (isRed)
		{
			anyRed = true;
		}
		// The upper bound keeps an end time read back as a near-wrapped unsigned value from
		// counting as a live seven-day event. Only a nonzero end time up to 4294800000 lets the
		// ranking entry be built.
		if (m_encendtime != 0 && m_encendtime <= 4294800000u)
		{
			isRed = analyseDay7zdl();
			if (isRed)
			{
				anyRed = true;
			}
		}
		if (m_HaiwaiJifenData != null && m_HaiwaiJifenData.endEncTime > (uint)RoleInfo.getServerTimeNow())
		{
			isRed = analyseHaiWaiJF();
			if (isRed)
			{
				anyRed = true;
			}
		}
		// The VIP gift tab is left out for the THAI language setting and for any language tag
		// containing CNN. The fund tab below is left out only for CNN.
		if (RoleInfo.m_language != "THAI" && !RoleInfo.m_language.Contains("CNN"))
		{
			isRed = analyseVIPGift();
			if (isRed)
			{
				anyRed = true;
			}
		}
		isRed = analyseCharge();
		if (isRed)
		{
			anyRed = true;
		}
		if (!RoleInfo.m_language.Contains("CNN"))
		{
			isRed = analyseKaifu();
			if (isRed)
			{
				anyRed = true;
			}
		}
		// The invite tab needs both its module switched on and invite data received.
		if (ModuleManager.GetModuleState(EModule.INVITECODE) && m_InviteData != null)
		{
			analyseInviteCode();
		}
		if (ModuleManager.GetModuleState(EModule.Maid))
		{
			analyseLiPinMa();
		}
		// This merge happens exactly once, after every analyser has run. Moving it earlier would
		// drop later entries from the final tab order.
		if (anzhao_Bool)
		{
			m_activitySort_list.AddRange(m_activitySort_Red_list);
			m_activitySort_list.AddRange(m_activitySort_NOT_Red_list);
		}
		if (isRed)
		{
			anyRed = true;
		}
		m_red_MainTop = anyRed;
		return anyRed;
	}

	private static void analyseZhaomu()
	{
		if (m_ActivityDataList == null)
		{
			return;
		}
		ActivitySort activitySort = null;
		// One never-red tab is added per matching activity, using the server id. Types 3, 8 and
		// 1400 share one tab type.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype == 3 || m_ActivityDataList[i].avttype == 8 || m_ActivityDataList[i].avttype == 1400)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.ShenJiangZhaoMu;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
			else if (m_ActivityDataList[i].avttype == 2)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.ShenJiang;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
			else if (m_ActivityDataList[i].avttype == 1)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.StoreZheKou;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
	}

	private static bool analyseSign()
	{
		bool isRed = false;
		// Red when a sign-type 1 entry's done count differs from its current count. The tab is
		// always added with fixed id 1.
		for (int i = 0; i < m_signInlist.Count; i++)
		{
			if (m_signInlist[i].alreaydtimes != m_signInlist[i].curtimes && m_signInlist[i].signtype == 1)
			{
				isRed = true;
				break;
			}
		}
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.Daily;
		activitySort.m_IsNewAct = 0;
		if (isRed)
		{
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return isRed;
	}

	private static bool analyseChongZhiFLReward()
	{
		// Red exactly when the bound amount is nonzero. analyseData calls this only in that case,
		// so there it always yields a red tab.
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.ChongZhiFL;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			if (m_ChongZhiFL_Bindnum != 0)
			{
				activitySort.m_Red_Bool = true;
				m_activitySort_Red_list.Add(activitySort);
				result = true;
			}
			else
			{
				activitySort.m_Red_Bool = false;
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
		}
		else if (m_ChongZhiFL_Bindnum != 0)
		{
			activitySort.m_Red_Bool = true;
			m_activitySort_list.Add(activitySort);
			result = true;
		}
		else
		{
			activitySort.m_Red_Bool = false;
			m_activitySort_list.Add(activitySort);
		}
		return result;
	}

	private static bool analyseChongZhiFL()
	{
		// The plain variant never shows a red marker and always adds a tab.
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.ChongZhiFL;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			activitySort.m_Red_Bool = false;
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			activitySort.m_Red_Bool = false;
			m_activitySort_list.Add(activitySort);
		}
		return result;
	}

	/// <summary>
	/// The marker needs an entry with a nonzero num, time left in the claim window, and
	/// m_FuLiLX_Show unset. When m_FuLiLX_Show is set, false is always returned.
	/// </summary>
	private static bool analyseFuLiLX()
	{
		bool isRed = false;
		bool hasReward = false;
		// Only the first entry with a nonzero num decides. m_FuLiLX_Show then picks between false
		// and true.
		for (int i = 0; i < m_ActivityFuLiLXData.typelist11.Count; i++)
		{
			if (m_ActivityFuLiLXData.typelist11[i].num != 0)
			{
				if (m_FuLiLX_Show)
				{
					hasReward = false;
				}
				else
				{
					hasReward = true;
				}
				break;
			}
		}
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.FuLiLX;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			if (m_ActivityFuLiLXData.encendtime > 0 && hasReward)
			{
				activitySort.m_Red_Bool = true;
				m_activitySort_Red_list.Add(activitySort);
				isRed = true;
			}
			else
			{
				activitySort.m_Red_Bool = false;
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
		}
		else if (m_ActivityFuLiLXData.encendtime > 0 && hasReward)
		{
			activitySort.m_Red_Bool = true;
			m_activitySort_list.Add(activitySort);
			isRed = true;
		}
		else
		{
			activitySort.m_Red_Bool = false;
			m_activitySort_list.Add(activitySort);
		}
		if (m_FuLiLX_Show)
		{
			return false;
		}
		return isRed;
	}

	private static bool analyseXueMaiGW()
	{
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.XueMaiGW;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			// Red when secDefid is 0 or encShowType is 2, in both ordering modes.
			if (m_ActivityXueMaiData.secDefid == 0 || m_ActivityXueMaiData.encShowType == 2)
			{
				activitySort.m_Red_Bool = true;
				m_activitySort_Red_list.Add(activitySort);
				result = true;
			}
			else
			{
				activitySort.m_Red_Bool = false;
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
		}
		else if (m_ActivityXueMaiData.secDefid == 0 || m_ActivityXueMaiData.encShowType == 2)
		{
			activitySort.m_Red_Bool = true;
			m_activitySort_list.Add(activitySort);
			result = true;
		}
		else
		{
			activitySort.m_Red_Bool = false;
			m_activitySort_list.Add(activitySort);
		}
		return result;
	}

	private static bool analyseShouChong()
	{
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.ShouChong;
		activitySort.m_IsNewAct = 0;
		// Red when any tier is unclaimed and some charge exists. Unlike judgeShouChong, it does
		// not compare the charge with config money. It needs m_Shouchong_GetList to be set.
		for (int i = 0; i < m_Shouchong_GetList.Count; i++)
		{
			if (m_Shouchong_GetList[i] == 0 && m_Shouchong_Charge != 0)
			{
				activitySort.m_Red_Bool = true;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				return true;
			}
		}
		activitySort.m_Red_Bool = false;
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
		return false;
	}

	private static bool analyseDaLeTou()
	{
		double serverTimeNow = RoleInfo.getServerTimeNow();
		// The lottery tab exists only inside its start–end window, and it is red while free draws
		// remain.
		if (serverTimeNow >= m_DaLeTouData.startTime && serverTimeNow < m_DaLeTouData.endTime)
		{
			ActivitySort activitySort = new ActivitySort();
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.DaLeTou;
			activitySort.m_Red_Bool = false;
			activitySort.m_IsNewAct = 0;
			if (m_DaLeTouData.freeCount != 0)
			{
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				// The flag is set after the add but on the same object, so the stored entry is
				// red.
				activitySort.m_Red_Bool = true;
				return true;
			}
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return false;
	}

	private static bool analyseNianShou()
	{
		// Example: BossLevel 2, FreeFightCount 3 and TodayFightCount 1 give a red tab. At 3 fights
		// it is a plain tab.
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.NianShou;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		// A red marker is shown while a boss exists and today's fights are below the free count.
		if (m_NianShouSendData.BossLevel > 0 && m_NianShouSendData.TodayFightCount < m_NianShouSendData.FreeFightCount)
		{
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
			activitySort.m_Red_Bool = true;
			return true;
		}
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
		return false;
	}

	private static bool analyseJieRiDL()
	{
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 2025)
			{
				continue;
			}
			ActivitySort activitySort = new ActivitySort();
			activitySort.m_ActivityId = m_ActivityDataList[i].id;
			activitySort.m_ActivityType = ActivityType.JieRiDL;
			activitySort.m_Red_Bool = false;
			activitySort.m_IsNewAct = 0;
			// Only the first type-2025 activity can return red. The method returns as soon as any
			// day entry has button type 2.
			for (int j = 0; j < m_SpecialLogin_Data.list.Count; j++)
			{
				if (m_SpecialLogin_Data.list[j].bottonType == 2)
				{
					if (anzhao_Bool)
					{
						m_activitySort_Red_list.Add(activitySort);
					}
					else
					{
						m_activitySort_list.Add(activitySort);
					}
					activitySort.m_Red_Bool = true;
					return true;
				}
			}
			// A type-2025 activity with no claimable day gets a plain tab, and the scan moves to
			// the next one.
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return false;
	}

	private static bool analyseSongZuanShi()
	{
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.SongZuanShi;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		// Red when any entry has Type 2. The tab is always added with fixed id 1.
		for (int i = 0; i < m_Activity15WanActData.list.Count; i++)
		{
			if (m_Activity15WanActData.list[i].Type == 2)
			{
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort.m_Red_Bool = true;
				return true;
			}
		}
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
		return false;
	}

	private static void analyseJueBanCH()
	{
		// A fixed tab that is never red.
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.JueBanCH;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
	}

	private static void analyseInviteCode()
	{
		// A fixed tab that is never red. analyseData adds it only with its module on and invite
		// data held.
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.InviteCode;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
	}

	private static void analyseLiPinMa()
	{
		// A fixed tab that is never red, added only when the Maid module is on.
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.GiftCode;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
	}

	private static bool analyseSXHL()
	{
		bool isRed = false;
		// Days past 7 add no tab. In the non-red-first path, the result is finally taken from
		// ActivitySXHL.m_ShowShangXianHLRed, overriding the per-day check.
		if (m_ActivitySXHLData.indexDay > 7)
		{
			return isRed;
		}
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.ShangXianHL;
		activitySort.m_IsNewAct = 0;
		int index;
		if (anzhao_Bool)
		{
			// indexDay 1 to 7 maps to list index 0 to 6, and a 0 in that slot means red. An
			// indexDay of 0 would index -1.
			index = (int)(m_ActivitySXHLData.indexDay - 1);
			if (m_ActivitySXHLData.list[index] == 0)
			{
				activitySort.m_Red_Bool = true;
				m_activitySort_Red_list.Add(activitySort);
				isRed = true;
			}
			else
			{
				activitySort.m_Red_Bool = false;
				m_activitySort_NOT_Red_list.Add(activitySort);
				isRed = false;
			}
		}
		else
		{
			// The per-day result is computed and then replaced by the static flag from
			// ActivitySXHL.
			index = (int)(m_ActivitySXHLData.indexDay - 1);
			if (m_ActivitySXHLData.list[index] == 0)
			{
				activitySort.m_Red_Bool = true;
				isRed = true;
			}
			else
			{
				activitySort.m_Red_Bool = false;
				isRed = false;
			}
			activitySort.m_Red_Bool = ActivitySXHL.m_ShowShangXianHLRed;
			isRed = ActivitySXHL.m_ShowShangXianHLRed;
			m_activitySort_list.Add(activitySort);
		}
		return isRed;
	}

	private static void analyseShare()
	{
		// A fixed tab that is never red.
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.Share;
		activitySort.m_Red_Bool = false;
		activitySort.m_IsNewAct = 0;
		if (anzhao_Bool)
		{
			m_activitySort_NOT_Red_list.Add(activitySort);
		}
		else
		{
			m_activitySort_list.Add(activitySort);
		}
	}

	/// <summary>
	/// Reads both fund configs on each call. Return tiers count only when the fund was bought
	/// (hadfund == 1), the tier is not yet claimed and the level is reached. Reward tiers also need
	/// enough total buyers. Passing false computes the marker without adding a tab.
	/// </summary>
	internal static bool analyseKaifu(bool isAddActivity = true)
	{
		if (m_Jijin_Data == null)
		{
			return false;
		}
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		List<JijinConfig> jijinList = new List<JijinConfig>();
		CSVReader cSVReader = new CSVReader("config/fundback.csv");
		while (cSVReader.NextLine())
		{
			JijinConfig jijinConfig = new JijinConfig();
			jijinConfig.m_defineid = cSVReader.NextUInt();
			jijinConfig.m_needlevel = cSVReader.NextUInt();
			jijinConfig.m_backunbind = cSVReader.NextUInt();
			jijinList.Add(jijinConfig);
		}
		bool isRed = false;
		// The fund counts as bought only when the common data exists and dnumber is exactly 1.
		OneComData oneComDataByType = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.hadfund);
		bool hadFund = false;
		if (oneComDataByType != null && oneComDataByType.dnumber == 1)
		{
			hadFund = true;
		}
		for (int i = 0; i < jijinList.Count; i++)
		{
			if (!hadFund)
			{
				continue;
			}
			bool claimed = false;
			for (int j = 0; j < RoleInfo.m_fundbacklist.Count; j++)
			{
				if (jijinList[i].m_defineid == RoleInfo.m_fundbacklist[j])
				{
					claimed = true;
					break;
				}
			}
			if (!claimed && !(RoleInfo.m_uLevel < jijinList[i].m_needlevel))
			{
				isRed = true;
			}
		}
		CSVReader cSVReader2 = new CSVReader("config/fundreward.csv");
		List<FuliConfig> fuliList = new List<FuliConfig>();
		while (cSVReader2.NextLine())
		{
			FuliConfig fuliConfig = new FuliConfig();
			fuliConfig.m_defineid = cSVReader2.NextUInt();
			fuliConfig.m_neednum = cSVReader2.NextUInt();
			fuliConfig.m_rewarditem = cSVReader2.NextString();
			fuliConfig.m_levellimit = cSVReader2.NextUInt();
			fuliList.Add(fuliConfig);
		}
		// Example: 120 buyers, a need of 100, level 30 against a limit of 20, and an unclaimed
		// tier make the marker red.
		for (int k = 0; k < fuliList.Count; k++)
		{
			bool notClaimed = true;
			for (int l = 0; l < RoleInfo.m_fundrewardlist.Count; l++)
			{
				if (RoleInfo.m_fundrewardlist[l] == fuliList[k].m_defineid)
				{
					notClaimed = false;
					break;
				}
			}
			if (m_Jijin_Data.buycount >= fuliList[k].m_neednum && notClaimed && !(RoleInfo.m_uLevel < fuliList[k].m_levellimit))
			{
				isRed = true;
			}
		}
		// With isAddActivity false, only the marker is computed and no tab is added.
		if (isAddActivity)
		{
			if (isRed)
			{
				activitySort.m_ActivityId = 1u;
				activitySort.m_ActivityType = ActivityType.KaiFuJJ;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = 0;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
			}
			else
			{
				activitySort.m_ActivityId = 1u;
				activitySort.m_ActivityType = ActivityType.KaiFuJJ;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = 0;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
			}
		}
		return isRed;
	}

	private static bool analyseMammon()
	{
		// Nothing is added while no mammon data has arrived.
		ActivitySort activitySort = new ActivitySort();
		bool isRed = false;
		if (m_Mammon_Data == null)
		{
			return false;
		}
		// A red marker is shown when the worship cooldown is at 0 and fewer than 3 worships were
		// made today, or when 6 total worships were made and the accumulated reward is unclaimed.
		if (m_Mammon_Data.data.LastWorshipTime == 0 && m_Mammon_Data.data.WorshipTimeCurDay != 3)
		{
			isRed = true;
		}
		if (m_Mammon_Data.data.WorshipTimeTotal == 6 && !m_Mammon_Data.data.GetAccumulateReward)
		{
			isRed = true;
		}
		activitySort.m_IsNewAct = 0;
		if (isRed)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Mammon;
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Mammon;
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return isRed;
	}

	private static bool analyseVIPGift()
	{
		// Nothing is added while no VIP data has arrived. Example for the weekly check: VIP 4
		// needs 5 weekly packs, so 3 bought gives red.
		ActivitySort activitySort = new ActivitySort();
		bool isRed = false;
		if (m_VIP_Data == null)
		{
			return false;
		}
		// Example: VIP 5 now and VIP 3 yesterday gives 5 - 3 + 1 = 3 daily packs. Fewer than 3
		// bought means a red marker. The subtraction is unsigned, so a current level below
		// yesterday's wraps to a huge bound.
		if (m_VIP_Data.daybuylist.Count < (long)(ulong)(RoleInfo.m_uVipLevel - m_VIP_Data.yesterdayvip + 1))
		{
			isRed = true;
		}
		// The weekly pack marker can be suppressed by m_MZLB_bool. The daily one cannot.
		if (m_VIP_Data.weekbuylist.Count < (long)(ulong)(RoleInfo.m_uVipLevel + 1))
		{
			if (!m_MZLB_bool)
			{
				isRed = true;
			}
		}
		activitySort.m_IsNewAct = 0;
		if (isRed)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.VipGift;
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.VipGift;
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return isRed;
	}

	private static bool analyseHaiWaiJF()
	{
		ActivitySort activitySort = new ActivitySort();
		bool isRed = false;
		// Red only when buttonType is 1. analyseData calls this only while the end time is still
		// ahead.
		if (m_HaiwaiJifenData.buttonType == 1)
		{
			isRed = true;
		}
		if (isRed)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.HaiWaiJF;
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.HaiWaiJF;
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return isRed;
	}

	private static bool analyseDay7zdl()
	{
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		bool inRanking = false;
		// The player counts as ranked when any entry's playerId equals the role's guid.
		if (m_GetList != null)
		{
			for (int i = 0; i < m_GetList.list.Count; i++)
			{
				if (RoleInfo.m_strGuid == m_GetList.list[i].playerId)
				{
					inRanking = true;
				}
			}
		}
		OneComData oneComDataByType = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.topzdl_get);
		// The ranking reward is flagged only after the ranking phase ended (m_endtime 0), the
		// claim window is still open, the player appears in the ranking list and the common-data
		// flag says not yet claimed.
		if (inRanking && m_endtime == 0 && m_encendtime > 0 && oneComDataByType.dnumber == 0)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Day7zdl;
			activitySort.m_Red_Bool = true;
			activitySort.m_IsNewAct = 0;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Day7zdl;
			activitySort.m_Red_Bool = false;
			activitySort.m_IsNewAct = 0;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return result;
	}

	private static bool analyseYueKa()
	{
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		if (m_list_Yueka == null)
		{
			return false;
		}
		bool isRed = false;
		// Example: a type-2 card with 5 left and get 0 gives red. A type-3 card with 5 left does
		// not.
		for (int i = 0; i < m_list_Yueka.Count; i++)
		{
			// Card type 2 needs days left and an unclaimed reward. Card type 3 is flagged only
			// when exactly 2 is left.
			if (m_list_Yueka[i].enctype == 2 && m_list_Yueka[i].left > 0 && m_list_Yueka[i].get == 0)
			{
				isRed = true;
				break;
			}
			if (m_list_Yueka[i].enctype == 3 && m_list_Yueka[i].left == 2 && m_list_Yueka[i].get == 0)
			{
				isRed = true;
				break;
			}
		}
		activitySort.m_IsNewAct = 0;
		if (isRed)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.MonthCard;
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
			result = true;
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.MonthCard;
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return result;
	}

	private static bool analyseYueJijin()
	{
		bool result = false;
		ActivitySort activitySort = new ActivitySort();
		if (m_MonthFundData != null)
		{
			// Red when any value in either type list is 2. A tab is added even with no data, but
			// analyseData calls this only when data exists.
			for (int i = 0; i < m_MonthFundData.typelist1.Count; i++)
			{
				if (m_MonthFundData.typelist1[i] == 2)
				{
					result = true;
					break;
				}
			}
			for (int j = 0; j < m_MonthFundData.typelist2.Count; j++)
			{
				if (m_MonthFundData.typelist2[j] == 2)
				{
					result = true;
					break;
				}
			}
			if (result)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = 1u;
				activitySort.m_ActivityType = ActivityType.YueJiJin;
				activitySort.m_Red_Bool = true;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = 1u;
				activitySort.m_ActivityType = ActivityType.YueJiJin;
				activitySort.m_Red_Bool = false;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		else
		{
			activitySort = new ActivitySort();
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.YueJiJin;
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
			activitySort = null;
		}
		return result;
	}

	private static void analyseRedEnvelope()
	{
		ActivitySort activitySort = null;
		// Tabs are added only when OpenLimit reports id 91 open, with one never-red tab per
		// type-10000 activity.
		if (m_ActivityDataList == null || !OpenLimit.GetOpen(91u))
		{
			return;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype == 10000u)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.RedEnvelope;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
	}

	private static void analyseSLXY()
	{
		// The flags are reset even when no list is held, so missing data turns all three off.
		m_SJZDFanBei = false;
		m_DupFanBei = false;
		m_ArenaFanBei = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return;
		}
		// Types 4, 5 and 6 each add a never-red tab and set their own flag. Two activities of the
		// same type each add a tab.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype == 4)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.SJZDFanBei;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
				m_SJZDFanBei = true;
			}
			else if (m_ActivityDataList[i].avttype == 5)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.DupFanBei;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
				m_DupFanBei = true;
			}
			else if (m_ActivityDataList[i].avttype == 6)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.ArenaFanBei;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
				m_ArenaFanBei = true;
			}
		}
	}

	private static void analyseSuperDiscount()
	{
		// An activity of type 2023 whose first row has 3 or more left stops the scan.
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 2023)
			{
				continue;
			}
			// The scan stops at the first type-2023 activity whose first row still has 3 or more
			// left. Fewer than 3 left, or a null row list, adds the super-discount tab and sets
			// both flags. Neither flag is reset by this method.
			if (m_ActivityDataList[i].listitem != null && !(m_ActivityDataList[i].listitem[0].left < 3))
			{
				break;
			}
			m_InSuperDiscount_Bool = true;
			activitySort = new ActivitySort();
			activitySort.m_ActivityId = m_ActivityDataList[i].id;
			activitySort.m_ActivityType = ActivityType.SuperDiscount;
			activitySort.m_Red_Bool = false;
			activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
			activitySort = null;
			m_SuperDiscount = true;
		}
	}

	private static bool analyseLeiJiXF()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// One tab per type-2024 activity, red when any of its rows has show 2.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 2024)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LeiJiXF;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LeiJiXF;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool analyseRob()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// One DuoBao tab per grab activity, red when any row has show 2.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			// Type 1500 is grabbed here though dealSameTypeAct does not group it with the other
			// grab types.
			if (m_ActivityDataList[i].avttype != 500 && m_ActivityDataList[i].avttype != 600 && m_ActivityDataList[i].avttype != 700 && m_ActivityDataList[i].avttype != 800 && m_ActivityDataList[i].avttype != 900 && m_ActivityDataList[i].avttype != 1000 && m_ActivityDataList[i].avttype != 1200 && m_ActivityDataList[i].avttype != 1300 && m_ActivityDataList[i].avttype != 1500)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			// These ids are captured during the scan so that per-activity updates can refresh the
			// partner-shop and lottery markers later.
			if (m_ActivityDataList[i].avttype == 1200)
			{
				m_GuYongHL_ID = m_ActivityDataList[i].id;
			}
			if (m_ActivityDataList[i].avttype == 1500)
			{
				m_nQiLingActivityID = m_ActivityDataList[i].id;
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.DuoBao;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.DuoBao;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool judgeLCSLRed(uint activityId)
	{
		bool result = false;
		// Only the first activity with both this id and type 300 is checked. No match gives false.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id == activityId && m_ActivityDataList[i].avttype == 300)
			{
				List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
				for (int j = 0; j < listitem.Count; j++)
				{
					if (listitem[j].show == 2)
					{
						result = true;
						break;
					}
				}
				break;
			}
		}
		return result;
	}

	private static bool analyseLCSL()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// One LeiChong tab per type-300 activity, red when any row has show 2.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 300)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LeiChong;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LeiChong;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool analyseLJDL()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// One Login tab per type-100 activity, red when any row has show 2.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 100)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.Login;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.Login;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	internal static bool judgeFuZiDHRed()
	{
		bool result = false;
		// The activity list comes only once the activity screen has asked for it.
		if (m_ActivityDataList == null)
		{
			return result;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 402)
			{
				continue;
			}
			// Example: with exchange 2, costs A×10 and B×5, and holdings A 12 and B 3, the row
			// fails. The next row is then tried.
			for (int j = 0; j < m_ActivityDataList[i].listitem.Count; j++)
			{
				bool canExchange = true;
				List<OneReward> reward = m_ActivityDataList[i].listitem[j].reward;
				// Only the first `exchange` entries of the reward list are the cost of the
				// exchange. Every one must be covered by the player's holdings for the row to
				// count.
				for (int k = 0; k < m_ActivityDataList[i].listitem[j].exchange; k++)
				{
					uint refType = reward[k].RewardType;
					uint defineId = reward[k].defineid;
					uint count = reward[k].count;
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)refType, defineId);
					uint haveCount = itemHaveNum(rewardItem);
					if (haveCount < count)
					{
						canExchange = false;
					}
				}
				if (canExchange)
				{
					result = true;
					return result;
				}
			}
			// Only the first type-402 activity in the list is examined.
			break;
		}
		return result;
	}

	internal static bool judgeJieRiDHRed()
	{
		bool result = false;
		// The activity list comes only once the activity screen has asked for it.
		if (m_ActivityDataList == null)
		{
			return result;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 401)
			{
				continue;
			}
			// Same cost check as judgeFuZiDHRed, for the first type-401 activity, skipping rows
			// with nothing left.
			for (int j = 0; j < m_ActivityDataList[i].listitem.Count; j++)
			{
				bool canExchange = true;
				// A row with left 0 can no longer be exchanged, so its costs are not checked.
				if (m_ActivityDataList[i].listitem[j].left != 0)
				{
					List<OneReward> reward = m_ActivityDataList[i].listitem[j].reward;
					for (int k = 0; k < m_ActivityDataList[i].listitem[j].exchange; k++)
					{
						uint refType = reward[k].RewardType;
						uint defineId = reward[k].defineid;
						uint count = reward[k].count;
						Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)refType, defineId);
						uint haveCount = itemHaveNum(rewardItem);
						if (haveCount < count)
						{
							canExchange = false;
						}
					}
				}
				else
				{
					canExchange = false;
				}
				if (canExchange)
				{
					result = true;
					return result;
				}
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Currencies are AutoUse items resolved from fixed ids to role balances. An unlisted AutoUse
	/// id counts as 0 held. Any type not named here is counted as a commodity.
	/// </summary>
	internal static uint itemHaveNum(Item.Config item)
	{
		// Partners, equipment and fabao each use their own counters. The result is compared with a
		// cost count by the exchange checks.
		uint haveCount = 0u;
		if (item.m_Type == Item.ItemType.Partner)
		{
			haveCount = RolePartner.BagGetPartnerCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.Equip)
		{
			haveCount = RoleItem.GetPlayerEquipCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.Fabao)
		{
			haveCount = RoleItem.GetPlayerFabaoCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.AutoUse)
		{
			if (item.m_uID == 50001)
			{
				haveCount = RoleInfo.m_uMoney;
			}
			else if (item.m_uID == 50002)
			{
				haveCount = RoleInfo.m_uDiamond;
			}
			else if (item.m_uID == 50003)
			{
				haveCount = RoleInfo.m_uCanjuan;
			}
			else if (item.m_uID == 50004)
			{
				haveCount = RoleInfo.m_uYongMoney;
			}
			else if (item.m_uID == 50005)
			{
				haveCount = RoleInfo.m_uJunGong;
			}
			else if (item.m_uID == 50013)
			{
				haveCount = RoleInfo.m_uJuntuan;
			}
			else if (item.m_uID == 50006)
			{
				haveCount = RoleInfo.m_uDreamMoney;
			}
			else if (item.m_uID == 50007)
			{
				haveCount = RoleInfo.m_uPrestige;
			}
		}
		else
		{
			haveCount = RoleItem.GetPlayerCommodityCount(item.m_uID);
		}
		return haveCount;
	}

	private static bool analyseFuZiDH()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 402)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			// judgeFuZiDHRed looks only at the first type-402 activity, so every type-402 tab gets
			// that same answer.
			isRed = judgeFuZiDHRed();
			result = isRed;
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.FuZiDH;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				// The exchange marker also depends on the per-activity flags in
				// m_daojuRedJudgeList. That list is rebuilt only when the set of type-400 ids
				// changes, so flags set by the UI survive ordinary data refreshes.
				for (int j = 0; j < m_daojuRedJudgeList.Count; j++)
				{
					if (m_daojuRedJudgeList[j].m_id == activitySort.m_ActivityId && !m_daojuRedJudgeList[j].m_red_bool)
					{
						result = true;
					}
				}
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.FuZiDH;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool analyseJieRiDH()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 401)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			isRed = judgeJieRiDHRed();
			result = isRed;
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.JieRiDH;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				for (int j = 0; j < m_daojuRedJudgeList.Count; j++)
				{
					if (m_daojuRedJudgeList[j].m_id == activitySort.m_ActivityId && !m_daojuRedJudgeList[j].m_red_bool)
					{
						result = true;
					}
				}
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.JieRiDH;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool analyseDaoju()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 400)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			// Red when this activity's flag in m_daojuRedJudgeList is still false. An activity
			// with no flag entry gets a plain tab.
			for (int j = 0; j < m_daojuRedJudgeList.Count; j++)
			{
				if (m_daojuRedJudgeList[j].m_id == m_ActivityDataList[i].id && !m_daojuRedJudgeList[j].m_red_bool)
				{
					isRed = true;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.Exchange;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				for (int k = 0; k < m_daojuRedJudgeList.Count; k++)
				{
					if (m_daojuRedJudgeList[k].m_id == activitySort.m_ActivityId && !m_daojuRedJudgeList[k].m_red_bool)
					{
						result = true;
					}
				}
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.Exchange;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool judgeJieRiCZRed(uint activityId)
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// Only the first activity with both this id and type 201 is checked. No match gives false.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id == activityId && m_ActivityDataList[i].avttype == 201)
			{
				List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
				for (int j = 0; j < listitem.Count; j++)
				{
					if (listitem[j].show == 2)
					{
						result = true;
						break;
					}
				}
				break;
			}
		}
		return result;
	}

	private static bool analyseJieRiCZ()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 201)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.JieRiCZ;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.JieRiCZ;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool judgeCZSLRed(uint activityId)
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id == activityId && m_ActivityDataList[i].avttype == 200)
			{
				List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
				// Every row is scanned. Any row with show 2 makes the result true.
				for (int j = 0; j < listitem.Count; j++)
				{
					if (listitem[j].show == 2)
					{
						result = true;
					}
				}
				break;
			}
		}
		return result;
	}

	private static bool analyseCZSL()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 200)
			{
				continue;
			}
			// One DanChong tab per type-200 activity, red when any row has show 2.
			bool isRed = false;
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.DanChong;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.DanChong;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	/// <summary>
	/// A red marker is shown when the current meal window's claim value is still 0. Window 0 never
	/// shows one.
	/// </summary>
	private static bool analyseCharge()
	{
		// No tab is added until a meal packet arrives.
		if (m_resultData == null)
		{
			return false;
		}
		ActivitySort activitySort = new ActivitySort();
		bool isRed = false;
		TimeSpan serverTimeSpanNow = RoleInfo.getServerTimeSpanNow();
		int hours = serverTimeSpanNow.Hours;
		// m_chargeType comes from chargeTime, so the result depends on OnUpdate having run at
		// least once.
		if (m_chargeType == 0)
		{
		}
		else if (m_chargeType == 1 && m_Breakfast == 0)
		{
			isRed = true;
		}
		else if (m_chargeType == 2 && m_Lunch == 0)
		{
			isRed = true;
		}
		else if (m_chargeType == 3 && m_Dinner == 0)
		{
			isRed = true;
		}
		else if (m_chargeType == 4 && m_Supper == 0)
		{
			isRed = true;
		}
		if (isRed)
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Wine;
			activitySort.m_Red_Bool = true;
			activitySort.m_IsNewAct = 0;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_ActivityId = 1u;
			activitySort.m_ActivityType = ActivityType.Wine;
			activitySort.m_Red_Bool = false;
			activitySort.m_IsNewAct = 0;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return isRed;
	}

	internal static bool JudgeRewardBagFull(List<UIGetRewards.RewardInfo> listItems)
	{
		// Items not found by Item.GetItem are skipped. The first full bag stops the scan with
		// false, and true means every item fits.
		for (int i = 0; i < listItems.Count; i++)
		{
			// Example: VIP capacity 50 with 50 partners held fails the capacity check, so the bag
			// counts as full.
			Item.Config item = Item.GetItem(listItems[i].id);
			if (item == null)
			{
				continue;
			}
			if (item.m_Type == Item.ItemType.Partner)
			{
				// Fails when the partner bag holds at least its VIP capacity. It offers the
				// decompose or sell screens and returns false to stop the reward from being
				// claimed.
				if (!(RoleInfo.m_Vip.m_uCapacity > RolePartner.m_ListPartners.Count))
				{
					string[] partnerButtons = new string[2];
					partnerButtons[0] = StringManager.GetString("FENJIE");
					partnerButtons[1] = StringManager.GetString("SELL");
					string[] btn = partnerButtons;
					IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("PARTNER_CAPACITY_ENOUGH"), btn, CostPartnerCallBack);
					return false;
				}
			}
			else if (item.m_Type == Item.ItemType.Fabao && !(RoleInfo.m_Vip.m_uEcapacity > RoleItem.m_ListFabaoItem.Count))
			{
				// A full fabao bag offers the upgrade and sell screens through CostEnergyCallBack.
				string[] fabaoButtons = new string[2];
				fabaoButtons[0] = StringManager.GetString("GAIZAO_BAG");
				fabaoButtons[1] = StringManager.GetString("SELL");
				string[] btn2 = fabaoButtons;
				IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), btn2, CostEnergyCallBack);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Button 0 opens partner recycling and button 1 opens partner selling. Both close the activity
	/// screens first so the new screen is not covered.
	/// </summary>
	private static void CostPartnerCallBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				IGameUI<ActivityButMain>.Instance(false).OnClickClose();
			}
			if (IGameUI<Activity7DayHuodong>.Instance(false) != null)
			{
				IGameUI<Activity7DayHuodong>.Instance(false).DestroyController();
			}
			IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
		}
		else if (btnIdnex == 1)
		{
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				IGameUI<ActivityButMain>.Instance(false).OnClickClose();
			}
			if (IGameUI<Activity7DayHuodong>.Instance(false) != null)
			{
				IGameUI<Activity7DayHuodong>.Instance(false).DestroyController();
			}
			IGameUI<UIPartnerSell>.Instance();
		}
	}

	/// <summary>
	/// Button 0 opens the fabao upgrade screen and button 1 opens the bag on the fabao tab, after
	/// closing the activity screens.
	/// </summary>
	private static void CostEnergyCallBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				IGameUI<ActivityButMain>.Instance(false).OnClickClose();
			}
			if (IGameUI<Activity7DayHuodong>.Instance(false) != null)
			{
				IGameUI<Activity7DayHuodong>.Instance(false).DestroyController();
			}
			IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
		}
		else if (btnIdnex == 1)
		{
			if (IGameUI<ActivityButMain>.Instance(false) != null)
			{
				IGameUI<ActivityButMain>.Instance(false).OnClickClose();
			}
			if (IGameUI<Activity7DayHuodong>.Instance(false) != null)
			{
				IGameUI<Activity7DayHuodong>.Instance(false).DestroyController();
			}
			IGameUI<BagMain>.Instance().switchBagType(Item.ItemType.Fabao);
		}
	}

	internal static bool SuperDiscountActivity()
	{
		// True only when the flag is set and some type-2023 activity's first row has fewer than 3
		// left. The flag is only set by analyseSuperDiscount, which runs with a list held.
		if (m_InSuperDiscount_Bool)
		{
			for (int i = 0; i < m_ActivityDataList.Count; i++)
			{
				if (m_ActivityDataList[i].avttype == 2023 && m_ActivityDataList[i].listitem != null && m_ActivityDataList[i].listitem[0].left < 3)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool analyseLXSL()
	{
		bool result = false;
		ActivitySort activitySort = null;
		if (m_ActivityDataList == null)
		{
			return false;
		}
		// One LianXuChong tab per type-301 activity, red when any row has show 2.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype != 301)
			{
				continue;
			}
			List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
			bool isRed = false;
			for (int j = 0; j < listitem.Count; j++)
			{
				if (listitem[j].show == 2)
				{
					isRed = true;
					break;
				}
			}
			if (isRed)
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LianXuChong;
				activitySort.m_Red_Bool = true;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				result = true;
				activitySort = null;
			}
			else
			{
				activitySort = new ActivitySort();
				activitySort.m_ActivityId = m_ActivityDataList[i].id;
				activitySort.m_ActivityType = ActivityType.LianXuChong;
				activitySort.m_Red_Bool = false;
				activitySort.m_IsNewAct = m_ActivityDataList[i].IsNewAct;
				if (anzhao_Bool)
				{
					m_activitySort_NOT_Red_list.Add(activitySort);
				}
				else
				{
					m_activitySort_list.Add(activitySort);
				}
				activitySort = null;
			}
		}
		return result;
	}

	private static bool judgeLXSLRed(uint activityId)
	{
		bool result = false;
		// Only the first activity with both this id and type 301 is checked. No match gives false.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].id == activityId && m_ActivityDataList[i].avttype == 301)
			{
				List<ActivityListItem> listitem = m_ActivityDataList[i].listitem;
				for (int j = 0; j < listitem.Count; j++)
				{
					if (listitem[j].show == 2)
					{
						result = true;
						break;
					}
				}
				break;
			}
		}
		return result;
	}

	internal static void setActivityDataLXSL(ActivityLXSL ActivityLCSLTmp)
	{
		m_ActivityLXSL = ActivityLCSLTmp;
	}

	internal static ActivityOneItem GetCampShopActivity()
	{
		// Returns the first type-1400 activity, or null when there is none.
		for (int i = 0; i < m_ActivityDataList.Count; i++)
		{
			if (m_ActivityDataList[i].avttype == 1400)
			{
				return m_ActivityDataList[i];
			}
		}
		return null;
	}

	private static bool analyseOnLineList()
	{
		bool result = false;
		// Red only when the gift is claimable (state 1) and the countdown has finished.
		if (m_onlineGift_RemainTime == 0 && m_onlineGift_Type == 1)
		{
			result = true;
		}
		ActivitySort activitySort = new ActivitySort();
		activitySort.m_ActivityId = 1u;
		activitySort.m_ActivityType = ActivityType.OnLineList;
		activitySort.m_IsNewAct = 0;
		if (result)
		{
			activitySort.m_Red_Bool = true;
			if (anzhao_Bool)
			{
				m_activitySort_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		else
		{
			activitySort.m_Red_Bool = false;
			if (anzhao_Bool)
			{
				m_activitySort_NOT_Red_list.Add(activitySort);
			}
			else
			{
				m_activitySort_list.Add(activitySort);
			}
		}
		return result;
	}

	internal static void OnIvCodeDataResultData(GaldevioPacket p)
	{
		// Stored for analyseData, which adds the invite tab only while this is set and the module
		// is on.
		SC_SendIvCodeData sC_SendIvCodeData = new SC_SendIvCodeData(p);
		if (sC_SendIvCodeData != null)
		{
			m_InviteData = sC_SendIvCodeData;
		}
	}

	internal static void OnTryBoundIvCodeRetData(GaldevioPacket p)
	{
		// The result is applied to the stored invite data only when that data exists. The tip is
		// shown either way.
		SC_TryBoundIvCodeRet sC_TryBoundIvCodeRet = new SC_TryBoundIvCodeRet(p);
		if (sC_TryBoundIvCodeRet != null)
		{
			// RetCode 0 marks the local invite data as bound with the returned code. Any other
			// code shows the server's tip text.
			if (sC_TryBoundIvCodeRet.RetCode == 0)
			{
				if (m_InviteData != null)
				{
					m_InviteData.IfHasBound = 1;
					m_InviteData.BoundCode = sC_TryBoundIvCodeRet.boundid;
				}
				if (IGameUI<ActivityInviteCode>.Instance(false) != null)
				{
					IGameUI<ActivityInviteCode>.Instance(false).ShowUi();
				}
				TipsManage.ShowTips(StringManager.GetString("INVITECODE_6"), 2f, false);
			}
			else
			{
				TipsManage.ShowTips(sC_TryBoundIvCodeRet.tips, 2f, false);
			}
		}
	}
}
