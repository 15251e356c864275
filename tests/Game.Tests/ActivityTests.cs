using System.Linq;
using Net;
using Xunit;

// Activities and rewards (jobs A1–A16): the activity centre and its tabs, sign-in, the event
// screens opened from the main city, the reward centre.
[Collection("Game")]
public class ActivityTests
{
	readonly GameFixture m_Game;

	// The events of the tests that need more than the login's (login.txt: 3001 alone, with no tier
	// reached): one cumulative-recharge event (type 300, activity.csv 3001) with one tier ready to
	// claim, the red-envelope event (type 10000, 3002), a holiday exchange (type 401, 3003) and a
	// holiday login (type 2025, 3004, shown once its days are pushed).
	const string ActivityList = "SC_ActivityDataList activitylist=[ {id=3001 avttype=300 IsNewAct=1 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=100 left=1 total=1 exchange=0 limit=0 gettype=0 reward=[ {RewardType=52 defineid=0 count=500 extinfo=\"\"} ]} ]} {id=3002 avttype=10000 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[]} {id=3003 avttype=401 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=0 left=1 total=1 exchange=1 limit=1 gettype=0 reward=[ {RewardType=52 defineid=0 count=100 extinfo=\"\"} {RewardType=4 defineid=40101 count=1 extinfo=\"\"} ]} ]} {id=3004 avttype=2025 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[]} ]";

	// The login's event list, sent at login and as the centre's answer (5652).
	string LoginEvents
	{
		get { return System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_ActivityDataList .*").Value; }
	}

	public ActivityTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	// A tap on a control of a list row.
	void Tap(UIList list, int row, string strName)
	{
		UIObject obj = list.m_ListElement[row].m_Collection.GetObject(strName);
		Assert.True(obj != null, "no control " + strName);
		// the list scrolls back into range and rows slide in when they are added: wait until the
		// row is inside the list and the control has come to rest
		UIList.Element e = list.m_ListElement[row];
		m_Game.RunUntil(() => e.m_fOffset >= -1f && e.m_fOffset + e.m_fSize <= list.m_fListSize + 1f, 300);
		float fLast = float.NaN;
		int nSame = 0;
		m_Game.RunUntil(() => { nSame = obj.m_Rect.m_fLeft == fLast ? nSame + 1 : 0; fLast = obj.m_Rect.m_fLeft; return nSame >= 3 && obj.m_Rect.m_fRight <= 1280f; }, 600);
		m_Game.Click(obj);
	}

	// The server's events from now on (the test's, or LoginEvents back at its end): pushed, and the
	// centre's answer (5652) in the login's replies, as the centre only opens from the button while
	// the set of events stays the same. The replies added before are dropped.
	void Events(string strEvents)
	{
		m_Game.Server.Replies = ServerReplies.Parse(m_Game.LoginReplies.Replace(LoginEvents, strEvents));
		m_Game.Server.Push(strEvents);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ActivityDataList.Count == System.Text.RegularExpressions.Regex.Matches(strEvents, "avttype=").Count), "events");
	}

	// MainTop "huodong": the centre opens on the server's list (5652); the row of the given type is tapped.
	void OpenCentre(ActivityType type)
	{
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnhuodong");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityButMain>.Instance(false) != null), "activity centre");
		int row = ActivityButMain.m_BtnClickConfig_List.FindIndex(c => c.m_type == type);
		Assert.True(row >= 0, "no tab " + type);
		if (ActivityButMain.m_showType != type)
		{
			UIPanel butMain = GameFixture.Panel("ui/uiactiveButMain.xml");
			UIList list = (UIList)butMain.GetObject("list_huodong", UIObject.UIObjectType.List);
			// the list first slides to the tab it opened on; a tab below the list's end comes up
			// with the down arrow
			Rest(list);
			for (int n = 0; n < row && list.m_ListElement[row].m_fOffset + list.m_ListElement[row].m_fSize > list.m_fListSize + 1f; n++)
			{
				m_Game.Click(butMain, "btnDown");
				m_Game.Frames(20);
			}
			// and one above its top with the up arrow
			for (int n = 0; n < list.m_ListElement.Count && list.m_ListElement[row].m_fOffset < -1f; n++)
			{
				m_Game.Click(butMain, "btnUp");
				Rest(list);
			}
			Tap(list, row, "btn_function");
		}
		Assert.True(type == ActivityButMain.m_showType, "tab " + type + " not shown, open: " + ActivityButMain.m_showType);
	}

	// Until the list's slider stops.
	void Rest(UIList list)
	{
		float fLast = float.NaN;
		int nSame = 0;
		m_Game.RunUntil(() => { nSame = list.m_Scroll.m_fSlider == fLast ? nSame + 1 : 0; fLast = list.m_Scroll.m_fSlider; return nSame >= 3; }, 300);
	}

	void CloseCentre()
	{
		m_Game.Click(GameFixture.Panel("ui/uiactiveButMainBack.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityButMain>.Instance(false) == null && IGameUI<ActivityMain>.Instance(false) == null), "centre closed");
	}

	// A1 (+ A7 cumulative recharge): the centre built from the server's list (the login's: 3001, no
	// tier reached), its tab with 3001's title and text; the new flag is cleared with the server;
	// with the test's events the cumulative-recharge tab shows the tier, its claim is sent and the
	// reply marks the tier taken.
	[Fact]
	public void CentreOpensFromListAndClaimsReward()
	{
		int from = m_Game.Server.Received.Count;
		OpenCentre(ActivityType.LeiChong);
		Assert.NotNull(m_Game.Server.WaitFor(5652, 3000, from));
		Assert.NotNull(m_Game.Server.WaitFor(5673, 3000, from));
		Assert.Equal(3001u, ActivityManage.m_ActivityDataList[0].id);
		Assert.True(m_Game.RunUntil(() => ((UIObject3D)GameFixture.Panel("ui/uiactiveButMain.xml").GetObject("guide")).m_RenderInstance.GetRenderObject() != null), "the guide's effect");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityLCSL>.Instance(false) != null), "recharge tab");
		UIPanel lcsl = GameFixture.Panel("ui/uiActivityLCSL.xml");
		Assert.Equal("Recharge Rewards", GameFixture.Text(lcsl, "text_Title"));
		Assert.StartsWith("Recharge diamonds", GameFixture.Text(lcsl, "text_Top_1"));
		UIList list = (UIList)lcsl.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Empty(list.m_ListElement);
		CloseCentre();

		Events(ActivityList);
		m_Game.Server.Replies.Add("on 5649\n  SC_ActivityGetEncRet avtid=$req.avtid no=$req.no encno=0 num=1");
		OpenCentre(ActivityType.LeiChong);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityLCSL>.Instance(false) != null), "recharge tab");
		lcsl = GameFixture.Panel("ui/uiActivityLCSL.xml");
		list = (UIList)lcsl.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Equal("Recharged 1/1", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_jindu")).m_strText);
		Assert.Contains("500", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_Icon_Num_1")).m_strText);

		Tap(list, 0, "button_Get");
		ReceivedRequest claim = m_Game.Server.WaitFor(5649, 3000, from);
		Assert.NotNull(claim);
		Assert.Contains("avtid=3001", claim.Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ActivityDataList[0].listitem[0].left == 0), "tier taken");
		CloseCentre();
		Events(LoginEvents);
	}

	// Single recharge (type 200, activity.csv 3009, its title shown): a tier of two rewards
	// reached; its claim (5649) is sent.
	[Fact]
	public void SingleRechargeTierClaimed()
	{
		Events("SC_ActivityDataList activitylist=[ {id=3009 avttype=200 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=60 left=1 total=1 exchange=0 limit=0 gettype=0 reward=[ {RewardType=52 defineid=0 count=500 extinfo=\"\"} {RewardType=51 defineid=0 count=20 extinfo=\"\"} ]} ]} ]");
		OpenCentre(ActivityType.DanChong);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityCZSL>.Instance(false) != null), "single recharge tab");
		Assert.Equal("Single Recharge", GameFixture.Text(GameFixture.Panel("ui/uiActivityCZSL.xml"), "text_Title"));
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityCZSL.xml").GetObject("list_Award", UIObject.UIObjectType.List);
		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_Item_Get");
		Assert.Contains("avtid=3009", m_Game.Server.WaitFor(5649, 3000, from).Fields);
		CloseCentre();
		Events(LoginEvents);
	}

	// Treasure hunt (rob, type 500): a reached tier's claim (5649) is sent.
	[Fact]
	public void RobTierClaimed()
	{
		Events("SC_ActivityDataList activitylist=[ {id=3006 avttype=500 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=5 left=1 total=1 exchange=0 limit=0 gettype=0 reward=[ {RewardType=52 defineid=0 count=500 extinfo=\"\"} ]} ]} ]");
		OpenCentre(ActivityType.DuoBao);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityRob>.Instance(false) != null), "rob tab");
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityRob.xml").GetObject("list_Award", UIObject.UIObjectType.List);
		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_Get");
		Assert.Contains("avtid=3006", m_Game.Server.WaitFor(5649, 3000, from).Fields);
		CloseCentre();
		Events(LoginEvents);
	}

	// A2: daily sign-in: today's cell claims (796), the reply marks the day signed, and a second tap
	// on the signed day sends nothing (it shows the item instead).
	[Fact]
	public void SignInOnceThenRefused()
	{
		m_Game.Server.Replies.Add("on 796\n  SC_SignUpOk signtype=1");
		OpenCentre(ActivityType.Daily);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivitySignIn>.Instance(false) != null), "sign-in tab");
		UIPanel sign = GameFixture.Panel("ui/uiactivesignin.xml");
		UIList list = (UIList)sign.GetObject("paiHangList", UIObject.UIObjectType.List);
		Assert.EndsWith("Day 1", ((UIText)list.m_ListElement[0].m_Collection.GetObject("tianshu_0")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "icon_0");
		ReceivedRequest req = m_Game.Server.WaitFor(796, 3000, from);
		Assert.NotNull(req);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_signInlist[0].alreaydtimes == 1), "signed");

		from = m_Game.Server.Received.Count;
		list = (UIList)sign.GetObject("paiHangList", UIObject.UIObjectType.List);
		Tap(list, 0, "icon_0");
		m_Game.Frames(20);
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 796);
		if (IGameUI<UIItemInfo>.Instance(false) != null)
			IGameUI<UIItemInfo>.Close();
		CloseCentre();
	}

	// The main city's bars built again, as when the player comes back from a full screen: the top
	// bar's event buttons then follow the state the server pushed (at login they are pushed before
	// the main city is built).
	void ReturnToMainCity()
	{
		GameUIManager.mainScence(false);
		m_Game.Frames(2);
		GameUIManager.mainScence(true);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/main_top.xml") != null), "main city");
	}

	// A16: the reward centre: the pending rewards pushed (781) show the MainTop button; the list
	// shows each reward; claiming one (782 → 783) takes it off the list; the last one closes it.
	[Fact]
	public void RewardCentreClaimsPendingReward()
	{
		m_Game.Server.Replies.Add("on 782\n  SC_EncCenterGetEncOK errcode=0 guid=$req.guid");
		m_Game.Server.Push("SC_EncCenterList enclist=[ {guid=g1 time=$TIME name=Arena desc=\"Rank 3\" reward=[ {RewardType=52 defineid=0 count=300 extinfo=\"\"} ]} {guid=g2 time=1000 name=Tower desc=\"Floor 5\" reward=[ {RewardType=51 defineid=0 count=20 extinfo=\"\"} ]} ]");
		UIPanel top = GameFixture.Panel("ui/main_top.xml");
		Assert.True(m_Game.RunUntil(() => RewardManager.m_AllEncList.Count == 2 && top.GetObject("btn_reward").m_bVisible), "reward button");
		m_Game.Click(top, "btn_reward");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRewardList>.Instance(false) != null), "reward centre");
		UIList list = (UIList)GameFixture.Panel("ui/uirewardlist.xml").GetObject("list_rewards", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Contains("Arena", ((UIText)list.m_ListElement[0].m_Collection.GetObject("txt_name")).m_strText);
		Assert.Equal("x300", ((UIText)list.m_ListElement[0].m_Collection.GetObject("txt_count0")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "btn_get");
		Assert.Contains("guid=g1", m_Game.Server.WaitFor(782, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => RewardManager.m_AllEncList.Count == 1), "claimed");
		list = (UIList)GameFixture.Panel("ui/uirewardlist.xml").GetObject("list_rewards", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Contains("Tower", ((UIText)list.m_ListElement[0].m_Collection.GetObject("txt_name")).m_strText);

		Tap(list, 0, "btn_get");
		Assert.True(m_Game.RunUntil(() => RewardManager.m_AllEncList.Count == 0 && IGameUI<UIRewardList>.Instance(false) == null), "last claimed, centre closed");
		Assert.False(top.GetObject("btn_reward").m_bVisible);
	}

	// A13: a gift code typed and sent (5659); an empty one is refused with a tip and not sent.
	[Fact]
	public void GiftCodeSentAndEmptyRefused()
	{
		// the gift-code tab is there while the module is open
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=2 isopen=true} ]");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.Maid)), "module");
		OpenCentre(ActivityType.GiftCode);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityLiPinMa>.Instance(false) != null), "gift code tab");
		UIPanel panel = GameFixture.Panel("ui/uiLipinma.xml");
		UIEdit edit = (UIEdit)panel.GetObject("edit", UIObject.UIObjectType.Edit);

		int from = m_Game.Server.Received.Count;
		edit.SetText("");
		m_Game.Click(panel, "button_OK");
		m_Game.Frames(10);
		Assert.True(GameFixture.TipShown(StringManager.GetString("LIPINMA_2")), "empty code tip");
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 5659);

		edit.SetText("GIFT2026");
		m_Game.Click(panel, "button_OK");
		Assert.Contains("code=GIFT2026", m_Game.Server.WaitFor(5659, 3000, from).Fields);
		CloseCentre();
	}

	// A4: level gifts: the gift of the level reached is claimed (847 → 848) and shows as taken; the
	// gift of a level not reached only tells so.
	[Fact]
	public void LevelGiftClaimedAndLockedOneRefused()
	{
		m_Game.Server.Push("SC_SendPlayerLevelUpGigt getlist=[] list={list=[ {id=1 lv=1 reward=[ {RewardType=52 defineid=0 count=100 extinfo=\"\"} ]} {id=2 lv=30 reward=[ {RewardType=51 defineid=0 count=50 extinfo=\"\"} ]} ]}");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_PlayerlvGiftAward.Count == 2), "level gifts");
		m_Game.Server.Replies.Add("on 847\n  SC_GetPlayerLevelUpGigtRet id=$req.defineid errorcode=0");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnlevelAward");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityLevelAward>.Instance(false) != null), "level gift screen");
		UIPanel panel = GameFixture.Panel("ui/uiActivityLevelAward.xml");
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("Level 1 gift", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_Item_1")).m_strText);
		Assert.Equal("Level 30 gift (locked)", ((UIText)list.m_ListElement[1].m_Collection.GetObject("text_Item_1")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 1, "button_Go");
		m_Game.Frames(5);
		Assert.True(GameFixture.TipShown("Level not reached yet"), "locked gift tip");
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 847);

		Tap(list, 0, "button_Get");
		Assert.Contains("defineid=1", m_Game.Server.WaitFor(847, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_PlayerGetList.Contains(1u)), "gift taken");
		list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.True(list.m_ListElement[1].m_Collection.GetObject("image_Get_Over").m_bVisible);
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityLevelAward>.Instance(false) == null), "closed");
	}

	// A5: online gifts: the login's gift (its time come) is ready to open (834), the next one still
	// waits; a gift due in ten minutes of the server's clock counts down.
	[Fact]
	public void OnlineGiftShowsReadyAndWaitingGifts()
	{
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_onlineGift_Type == 1), "gift time");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnOnLineGift");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityOnLineGift>.Instance(false) != null), "online gift screen");
		UIPanel panel = GameFixture.Panel("ui/uiActivityOnlineGift.xml");
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("5 minutes online", ((UIText)list.m_ListElement[0].m_Collection.GetObject("libaoname")).m_strText);
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("kai").m_bVisible);
		Assert.True(list.m_ListElement[1].m_Collection.GetObject("button_GetAward").m_bVisible);
		Assert.Equal("X10", ((UIText)list.m_ListElement[1].m_Collection.GetObject("text_Num_1")).m_strText);
		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "kai");
		Assert.NotNull(m_Game.Server.WaitFor(834, 3000, from));
		m_Game.Server.Push("SC_OnlineGiftTime giftid=1 gettime=" + ((long)RoleInfo.getServerTimeNow() + 600));
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_onlineGift_Type == 2), "gift due");
		Assert.InRange(ActivityManage.m_onlineGift_RemainTime, 500, 600);
		m_Game.Click(panel, "button_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityOnLineGift>.Instance(false) == null), "closed");
	}

	// A9: the opening-server fund tab (after the fund state push 806); buying it with fewer than
	// 1000 diamonds is refused with the recharge box, and nothing is sent; with them, the confirm
	// box's OK sends the buy (800); the welfare tab lists the buyers' rewards.
	[Fact]
	public void FundBuyRefusedWithoutDiamonds()
	{
		m_Game.Server.Push("SC_FundInfo canbuy=1 buycount=0\n  SC_PlayerMoney list=[ {mtype=51 change=100} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Jijin_Data != null && RoleInfo.m_uDiamond == 100), "fund state");
		OpenCentre(ActivityType.KaiFuJJ);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityKaifu>.Instance(false) != null), "fund tab");
		// the hostess's guide-girl tip
		m_Game.Click(GameFixture.Panel("ui/uiActivityKaiFuMain.xml"), "girl_Effect");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uitalktips.xml") != null), "hostess tip");
		Assert.Equal(StringManager.GetString("SHOP_SHOW_GRIL_TIPS1"), GameFixture.Text(GameFixture.Panel("ui/uitalktips.xml"), "txt_tips"));
		Assert.True(RoleInfo.m_uDiamond < 1000);
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uiActivityJijin.xml"), "button_buy_Jijin");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null), "recharge box");
		UIPanel box = GameFixture.Panel("ui/uimessagebox.xml");
		Assert.Equal("Not enough diamonds to buy the fund", GameFixture.Text(box, "txtcontent"));
		m_Game.Click(box, "btn1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) == null), "box closed");
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 800);

		// with VIP 3 and the diamonds, the confirm box's OK buys it
		m_Game.Server.Push("SC_VipLevelAnsEnterGame level=3 allnum=0 curnum=0 nextnum=0\n  SC_PlayerMoney list=[ {mtype=51 change=1000} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uVipLevel == 3 && RoleInfo.m_uDiamond >= 1000), "VIP and diamonds");
		m_Game.Click(GameFixture.Panel("ui/uiActivityJijin.xml"), "button_buy_Jijin");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityJijinTips.xml") != null), "confirm box");
		m_Game.Click(GameFixture.Panel("ui/uiActivityJijinTips.xml"), "button_OK");
		Assert.NotNull(m_Game.Server.WaitFor(800, 3000, from));
		// the welfare tab lists the rewards of fundreward.csv
		m_Game.Click(GameFixture.Panel("ui/uiActivityKaiFuMain.xml"), "button_Top_2");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityFuli.xml") != null), "welfare tab");
		Assert.Equal(3, ((UIList)GameFixture.Panel("ui/uiActivityFuli.xml").GetObject("list_Fuli", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Server.Push("SC_VipLevelAnsEnterGame level=0 allnum=0 curnum=0 nextnum=0\n  SC_PlayerMoney list=[ {mtype=51 change=100} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uVipLevel == 0 && RoleInfo.m_uDiamond == 100), "VIP and diamonds back");
		CloseCentre();
	}

	// A8: the month-card tab (after the card state push 5654): today's month-card diamonds are
	// claimed (5655 → 5656) and shown; the card then reads as claimed.
	[Fact]
	public void MonthCardDailyDiamondsClaimed()
	{
		m_Game.Server.Push("SC_ActivityYueKa list=[ {enctype=2 left=20 get=0} {enctype=3 left=5 get=1} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_list_Yueka != null && ActivityManage.m_list_Yueka.Count == 2), "card state");
		m_Game.Server.Replies.Add("on 5655\n  SC_ActivityYueKaGetEnc enctype=$req.enctype unbind=100\n  SC_ActivityYueKa list=[ {enctype=2 left=20 get=1} {enctype=3 left=5 get=1} ]");
		OpenCentre(ActivityType.MonthCard);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityYueKa>.Instance(false) != null), "card tab");
		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		m_Game.Click(GameFixture.Panel("ui/uiActivityYueKa.xml"), "button_Left_Get");
		Assert.Contains("enctype=2", m_Game.Server.WaitFor(5655, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_list_Yueka.Find(c => c.enctype == 2).get == 1), "claimed");
		Assert.True(UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels, "diamonds shown");
		CloseCentre();
	}

	// A14: red envelopes: with the event in the server's list (5648) and its grab times (push
	// 5714), the bubble shows over the main city; tapping it opens the grab screen; a grab (5717 →
	// 5718) shows what was won and the count left.
	[Fact]
	public void RedEnvelopeGrabbed()
	{
		Events(ActivityList);
		m_Game.Server.Replies.Add("on 5715\n  SC_RedPacketCurNumRet errcode=0 curRedPacketNum=5 curTopEncNum=1 left=3 topinfolist=[]");
		m_Game.Server.Replies.Add("on 5717\n  SC_RedPacketLootRet errcode=0 success=true curRedPacketNum=4 nextLootTime=0 curTopEncNum=1 left=2 topinfolist=[] reward=[ {RewardType=51 defineid=0 count=88 extinfo=\"\"} ]");
		m_Game.Server.Push("SC_RedPacketActiveList redPacketList=[ {id=1 actid=3002 name=Lucky opentime=0 closetime=2359 maxnum=100 singlenum=3 TopEncNum=1 describe=Grab describeing=Grabbing} ]");
		Assert.True(m_Game.RunUntil(() => RedEnvelopeManage.m_RedPacketAllData.Count == 1), "grab times");
		OpenCentre(ActivityType.RedEnvelope);
		CloseCentre();
		Assert.True(RedEnvelopeManage.m_activityTime);
		Assert.True(m_Game.RunUntil(() => RedEnvelopeManage.m_uiPanel != null && RedEnvelopeManage.m_curRedPacketNum == 5, 600), "bubble");
		m_Game.Click(RedEnvelopeManage.m_uiPanel, "redenvelope");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRedEnvelope>.Instance(false) != null), "grab screen");
		UIPanel panel = GameFixture.Panel("ui/uiredenvelope.xml");
		// the screen grows out of the bubble
		Assert.True(m_Game.RunUntil(() => panel.m_vScale.x >= 1f, 300), "grown");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "rob");
		Assert.Contains("id=1", m_Game.Server.WaitFor(5717, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => RedEnvelopeManage.m_curRedPacketNum == 4 && IGameUI<UIOpenRedEnvelope>.Instance(false) != null), "grabbed");
		Assert.Equal(2u, RedEnvelopeManage.m_leftRobCount);
		IGameUI<UIOpenRedEnvelope>.Close();
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRedEnvelope>.Instance(false) == null), "closed");
		Events(LoginEvents);
	}

	// A7: first-recharge gifts (the login's state: nothing charged): each tier offers recharging
	// (770); with a recharge reaching the first tier (push 5657) it is claimed (5658), the server's
	// new state shows it taken; the tier not reached still offers recharging.
	[Fact]
	public void FirstRechargeGiftClaimed()
	{
		m_Game.Server.Replies.Add("on 5658\n  SC_ShouChongData charge=60 get=[ 1 0 0 ]");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnShouChong");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityShouchong>.Instance(false) != null), "first recharge screen");
		UIPanel panel = GameFixture.Panel("ui/uiShouchong.xml");
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal(3, list.m_ListElement.Count);
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("button_Goto").m_bVisible);
		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_Goto");
		Assert.NotNull(m_Game.Server.WaitFor(770, 3000, from));

		m_Game.Server.Push("SC_ShouChongData charge=60 get=[ 0 0 0 ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Shouchong_Charge == 60), "recharged");
		list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("button_Get").m_bVisible);
		Assert.True(list.m_ListElement[1].m_Collection.GetObject("button_Goto").m_bVisible);
		Assert.Equal("x100", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_Award_1")).m_strText);
		Tap(list, 0, "button_Get");
		Assert.Contains("id=1", m_Game.Server.WaitFor(5658, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Shouchong_GetList[0] == 1), "taken");
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityShouchong>.Instance(false) == null), "closed");
	}

	// A11: the fortune cat (event push 5737): a draw (5738 → 5739) shows the win in the log and the
	// next draw's price; a draw the diamonds do not cover is refused with the recharge box.
	[Fact]
	public void FortuneCatDrawAndTooDearRefused()
	{
		m_Game.Server.Push("SC_Zhaocaimao_SendData actid=7 startTime=0 endTime=4000000000 endEncTime=4000000000 maximum=500 demand=50 total=1000 viplv=0 List=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_nFortuneCatID == 7), "fortune cat event");
		ReturnToMainCity();
		m_Game.Server.Replies.Add("on 5738\n  SC_Zhaocaimao_Get encnum=100 beishu=2 maximum=500 demand=5000 total=900 viplv=0 List=[ \"Hero won 100\" ]");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnOnzhaocaimao");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCat>.Instance(false) != null), "fortune cat screen");
		UIPanel panel = GameFixture.Panel("ui/uiActivityFortuneCat.xml");

		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "btn_ok");
		Assert.Contains("actid=7", m_Game.Server.WaitFor(5738, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_nCatCost == 5000), "next price");
		Assert.Equal("Hero won 100", ActivityManage.m_listCatLog[0]);
		// the win shows over the screen; a tap beside it closes it
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCatGet>.Instance(false) != null), "win shown");
		m_Game.TapAt(640f, 680f);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCatGet>.Instance(false) == null), "win closed");

		from = m_Game.Server.Received.Count;
		m_Game.Frames(10);
		m_Game.Click(panel, "btn_ok");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null), "recharge box");
		UIPanel box = GameFixture.Panel("ui/uimessagebox.xml");
		Assert.Equal("Not enough diamonds", GameFixture.Text(box, "txtcontent"));
		m_Game.Click(box, "btn1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) == null), "box closed");
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 5738);
		m_Game.Click(panel, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCat>.Instance(false) == null), "closed");
	}

	// The fortune cat closed: a later change of the diamonds no longer reaches its price text.
	[Fact]
	public void FortuneCatClosedIgnoresMoneyChange()
	{
		m_Game.Server.Push("SC_Zhaocaimao_SendData actid=7 startTime=0 endTime=4000000000 endEncTime=4000000000 maximum=500 demand=150 total=1000 viplv=0 List=[]\n  SC_PlayerMoney list=[ {mtype=51 change=100} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_nCatCost == 150 && RoleInfo.m_uDiamond == 100), "fortune cat event");
		ReturnToMainCity();
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnOnzhaocaimao");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCat>.Instance(false) != null), "fortune cat screen");
		UIPanel panel = GameFixture.Panel("ui/uiActivityFortuneCat.xml");
		UIText cost = (UIText)panel.GetObject("txt_cost", UIObject.UIObjectType.Text);
		string strCost = cost.m_strText;
		m_Game.Click(panel, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFortuneCat>.Instance(false) == null), "closed");

		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=51 change=200} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uDiamond == 200), "diamonds");
		Assert.Equal(strCost, cost.m_strText);
		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=51 change=100} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uDiamond == 100), "diamonds back");
	}

	// A6: offline experience (push 836): back in the main city its screen offers the experience;
	// taking it for diamonds asks first, then exchanges it (837 → 838), closes and clears it.
	[Fact]
	public void OfflineExperienceTakenForDiamonds()
	{
		m_Game.Server.Push("SC_OfflineExp offlineexp=50");
		Assert.True(m_Game.RunUntil(() => OffLineExpManage.m_offlineExp == 50), "offline exp");
		m_Game.Server.Replies.Add("on 837\n  SC_OfflineExpExChangeRet errorcode=0 offlineexp=100");
		ReturnToMainCity();
		if (IGameUI<UIofflineExp>.Instance(false) == null)
			m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn_offline_exp");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIofflineExp>.Instance(false) != null), "offline exp screen");
		UIPanel panel = GameFixture.Panel("ui/uiofflineexp.xml");
		Assert.Equal("50/500", GameFixture.Text(panel, "allexp_num"));

		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "zuanshibtn");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null), "confirm box");
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
		Assert.Contains("exchangetype=2", m_Game.Server.WaitFor(837, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => OffLineExpManage.m_offlineExp == 0 && IGameUI<UIofflineExp>.Instance(false) == null), "taken");
		Assert.True(GameFixture.TipShown("Experience gained:100"));
	}

	// A10: the limited-time group buy: its state push (5744) shows the MainTop button; the button
	// asks for the goods (5743 → 5744) and opens the sale; buying the goods tapped at the
	// discounted price (5745 → 5746) shows what was bought.
	[Fact]
	public void GroupBuyGoodsBought()
	{
		m_Game.Server.Push("SC_XSTG_SendData startTime=0 endTime=4000000000 Dianjuan=0 Jifen=0 opentype=0 List=[]");
		UIPanel top = GameFixture.Panel("ui/main_top.xml");
		Assert.True(m_Game.RunUntil(() => top.GetObject("btnTuangou").m_bVisible), "group buy button");
		m_Game.Server.Replies.Add("on 5743\n  SC_XSTG_SendData startTime=0 endTime=4000000000 Dianjuan=0 Jifen=5 opentype=$req.opentype List=[ {defineid=11 rate=80 nextrate=70 useDianJuan=0 buyCount=2 buyPeople=5 nexBuyPeople=10 item={RewardType=52 defineid=0 count=1000 extinfo=\"\"} price={RewardType=51 defineid=0 count=50 extinfo=\"\"}} {defineid=12 rate=50 nextrate=40 useDianJuan=0 buyCount=2 buyPeople=5 nexBuyPeople=10 item={RewardType=51 defineid=0 count=100 extinfo=\"\"} price={RewardType=51 defineid=0 count=20 extinfo=\"\"}} ]");
		m_Game.Server.Replies.Add("on 5745\n  SC_XSTG_Buy defineid=$req.defineid");
		m_Game.Click(top, "btnTuangou");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIActivityLimitTimeToBuy>.Instance(false) != null), "group buy screen");
		Assert.Equal(40u, ActivityLimitTimeToBuyManage.m_listBuyData[0].m_newPrice);
		UIPanel panel = GameFixture.Panel("ui/uiactivitylimittimetobuy.xml");
		Assert.Contains("40", GameFixture.Text(panel, "new_price"));

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		// the goods on their arc: the second one chosen by a tap
		Tap((UIList)panel.GetObject("itemlist", UIObject.UIObjectType.List), 1, "select_item");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(panel, "new_price").Contains("10")), "second goods chosen");
		m_Game.Click(panel, "buy");
		Assert.Contains("defineid=12", m_Game.Server.WaitFor(5745, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "bought goods shown");
		// the awards (5747 → 5748): the tier the 5 points reach claimed (5749)
		m_Game.Server.Replies.Add("on 5747\n  SC_XSTG_GetEncData List=[ {defineid=3 NeedJifen=5 Type=0 itemlist=[ {RewardType=51 defineid=0 count=10 extinfo=\"\"} {RewardType=52 defineid=0 count=20 extinfo=\"\"} ]} ]");
		m_Game.Click(panel, "awards");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiactivitylimittimeaward.xml") != null), "awards");
		// the tier's two rewards show in their slots (the third hidden), and an icon opens its info
		UIList tiers = (UIList)GameFixture.Panel("ui/uiactivitylimittimeaward.xml").GetObject("awrdsList");
		Assert.Equal(new[] { "x10", "x20" }, new[] { GameFixture.RowText(tiers, 0, "num0"), GameFixture.RowText(tiers, 0, "num1") });
		Assert.NotEmpty(GameFixture.RowText(tiers, 0, "name1"));
		Assert.False(GameFixture.RowObject(tiers, 0, "icon2").m_bVisible);
		m_Game.ClickRow(tiers, 0, "icon1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "reward's info");
		IGameUI<UIItemInfo>.Close();
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uiactivitylimittimeaward.xml").GetObject("awrdsList"), 0, "nu_lingqu");
		Assert.Contains("defineid=3", m_Game.Server.WaitFor(5749, 3000, from).Fields);
		m_Game.Click(GameFixture.Panel("ui/uiactivitylimittimeaward.xml"), "btnclose");
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIActivityLimitTimeToBuy>.Instance(false) == null), "closed");
	}
	// A3: the newbie 7-day event (state push 5632, rows in day7.csv): back in the main city the
	// top bar's button opens it on the current day; the claimable task is claimed (5633 → 5634)
	// and then shows as taken.
	[Fact]
	public void SevenDayTaskClaimed()
	{
		m_Game.Server.Push("SC_Day7Data endtime=4000000000 encendtime=4000000000 activityend=0 init=1 curday=1 datalist=[ {day=1 tabno=1 defineid=101 show=2 process=1} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_encendtime == 4000000000u && ActivityManage.m_ListDay7Data.Count == 1), "7-day state");
		ReturnToMainCity();
		m_Game.Server.Replies.Add("on 5633\n  SC_Day7GetEnc oneenc={day=1 tabno=1 defineid=$req.defineid show=3 process=1}");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn7day");
		Assert.True(m_Game.RunUntil(() => IGameUI<Activity7DayHuodong>.Instance(false) != null), "7-day screen");
		UIPanel panel = GameFixture.Panel("ui/ui7DayHuodong.xml");
		Assert.Equal("Day 1", GameFixture.Text(panel, "whatdays"));
		UIList list = (UIList)panel.GetObject("list_7Day", UIObject.UIObjectType.List);
		// a single task on the first tab comes after a filler line
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Contains("Log in on day 1", ((UIText)list.m_ListElement[1].m_Collection.GetObject("text_TopItem")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 1, "button_7DayLingqu");
		Assert.Contains("defineid=101", m_Game.Server.WaitFor(5633, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ListDay7Data[0].show == 3), "taken");
		list = (UIList)panel.GetObject("list_7Day", UIObject.UIObjectType.List);
		Assert.True(list.m_ListElement[1].m_Collection.GetObject("image_YiLingqu").m_bVisible);
		// the help: the hero reward (day7.csv row 116) and the seven half-price offers
		m_Game.TapUntil(() => GameFixture.Panel("ui/uigetrewards.xml") == null, "reward closed");
		m_Game.Click(panel, "button_help");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui7DayHelp.xml") != null), "7-day help");
		Assert.Equal("X1", GameFixture.Text(GameFixture.Panel("ui/ui7DayHelp.xml"), "text_Hero_1_Num"));
		Assert.Equal("Day 7: buy Dragon Knight shard x5", GameFixture.RowText(GameFixture.Panel("ui/ui7DayHelp.xml"), "list_Half_Info", 6, "text_Item_Info"));
		m_Game.Click(GameFixture.Panel("ui/ui7DayHelp.xml"), "button_OK");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui7DayHelp.xml") == null && IGameUI<Activity7DayHuodong>.Instance(false) != null), "help closed");
		m_Game.ToMainCity();
		// the event over again, so the centre has no 7-day ranking tab in the other tests
		m_Game.Server.Push("SC_Day7Data endtime=0 encendtime=0 activityend=1 init=1 curday=1 datalist=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_encendtime == 0), "event over");
	}
	// A3: the 14-day event (state push 5720, rows in day14.csv): the top bar's button opens it; the
	// claimable task is claimed (5721 → 5722) and then shows as taken; the day's other tabs show
	// their rows: the heroes' goal, the discount and the half-price offer, each bought (5721).
	[Fact]
	public void FourteenDayTaskClaimed()
	{
		// running with no rows yet: the screen still opens
		m_Game.Server.Push("SC_Day14Data endtime=4000000000 encendtime=4000000000 activityend=0 init=1 curday=1 datalist=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_7_2encendtime == 4000000000u && ActivityManage.m_ListDay7_2Data.Count == 0), "14-day state, no rows");
		ReturnToMainCity();
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn7_2day");
		Assert.True(m_Game.RunUntil(() => IGameUI<Activity7_2DayHuodong>.Instance(false) != null), "empty 14-day screen");
		// it is built to the end: its currency bar is up
		Assert.NotNull(IGameUI<UIMoneyInfoList>.Instance(false));
		m_Game.Click(GameFixture.Panel("ui/ui7_2Daymain.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<Activity7_2DayHuodong>.Instance(false) == null), "empty screen closed");
		m_Game.Server.Push("SC_Day14Data endtime=4000000000 encendtime=4000000000 activityend=0 init=1 curday=1 datalist=[ {day=1 tabno=1 defineid=201 show=2 process=1} {day=1 tabno=2 defineid=202 show=1 process=0} {day=1 tabno=3 defineid=203 show=2 process=0} {day=1 tabno=4 defineid=204 show=2 process=0} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_7_2encendtime == 4000000000u && ActivityManage.m_ListDay7_2Data.Count == 4), "14-day state");
		ReturnToMainCity();
		m_Game.Server.Replies.Add("on 5721\n  SC_Day14GetEnc oneenc={day=1 tabno=$req.tabno defineid=$req.defineid show=3 process=1}");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn7_2day");
		Assert.True(m_Game.RunUntil(() => IGameUI<Activity7_2DayHuodong>.Instance(false) != null), "14-day screen");
		UIPanel panel = GameFixture.Panel("ui/ui7_2DayHuodong.xml");
		UIList list = (UIList)panel.GetObject("list_7Day", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Contains("Log in on day 1", ((UIText)list.m_ListElement[1].m_Collection.GetObject("text_TopItem")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 1, "button_7DayLingqu");
		Assert.Contains("defineid=201", m_Game.Server.WaitFor(5721, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ListDay7_2Data.Find(d => d.defineid == 201).show == 3), "taken");
		list = (UIList)panel.GetObject("list_7Day", UIObject.UIObjectType.List);
		Assert.True(list.m_ListElement[1].m_Collection.GetObject("image_YiLingqu").m_bVisible);
		m_Game.TapUntil(() => GameFixture.Panel("ui/uigetrewards.xml") == null, "reward closed");

		m_Game.Click(panel, "button_Btn_Top2");
		list = (UIList)panel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
		Assert.True(m_Game.RunUntil(() => list.m_bVisible && list.m_ListElement.Count == 1), "heroes tab");
		Assert.Contains("Gain 1 hero", GameFixture.RowText(list, 0, "text_TopItem"));
		m_Game.Click(panel, "button_Btn_Top3");
		list = (UIList)panel.GetObject("list_7Day", UIObject.UIObjectType.List);
		Assert.True(m_Game.RunUntil(() => list.m_bVisible && list.m_ListElement.Count == 1), "discount tab");
		Assert.Contains("20% off", GameFixture.RowText(list, 0, "text_TopItem"));
		from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_7DayLingqu");
		Assert.Contains("defineid=203", m_Game.Server.WaitFor(5721, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ListDay7_2Data.Find(d => d.defineid == 203).show == 3), "discount bought");
		m_Game.TapUntil(() => GameFixture.Panel("ui/uigetrewards.xml") == null, "bought shown");
		m_Game.Click(panel, "button_Btn_Top4");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui7DayHalf.xml") != null), "half-price tab");
		UIPanel half = GameFixture.Panel("ui/ui7DayHalf.xml");
		Assert.Equal("100", GameFixture.Text(half, "text_PriceNow"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(half, "button_Buy_Half");
		Assert.Contains("defineid=204", m_Game.Server.WaitFor(5721, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ListDay7_2Data.Find(d => d.defineid == 204).show == 3), "half-price bought");
		m_Game.TapUntil(() => GameFixture.Panel("ui/uigetrewards.xml") == null, "bought shown");
		m_Game.Click(GameFixture.Panel("ui/ui7_2Daymain.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<Activity7_2DayHuodong>.Instance(false) == null), "closed");
	}
	// A15: the bloodline-merit event (state push 5677, rows in xuemaiguwu.csv): its tab in the
	// centre shows the level's reward ready and the bundles; the claim (5682 → 5683) shows the reward.
	[Fact]
	public void BloodlineMeritRewardClaimed()
	{
		m_Game.Server.Push("SC_XueMaiAct secDefid=1001 curLevel=1 encShowType=2 encendtime=3600 typelist11=[ 4 ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ActivityXueMaiData != null), "event state");
		m_Game.Server.Replies.Add("on 5682\n  SC_XueMaiActGetEnc level=1 errorcode=0");
		OpenCentre(ActivityType.XueMaiGW);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityXMGW>.Instance(false) != null), "bloodline tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityXMGW.xml");
		Assert.Equal("Reward for bloodline level 1", GameFixture.Text(panel, "text_GetInfo"));
		UIList list = (UIList)panel.GetObject("list_Libao", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Equal("Now 60", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_price_Now")).m_strText);

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		m_Game.Click(panel, "button_Get");
		Assert.NotNull(m_Game.Server.WaitFor(5682, 3000, from));
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "reward shown");
		CloseCentre();
	}
	// A12: the 150k-diamond gift (state push 5691, rows in FifteenWan.csv): its tab in the centre
	// shows the day's diamonds ready; the claim (5692 → 5693) shows the day taken.
	[Fact]
	public void DiamondGiftDayClaimed()
	{
		m_Game.Server.Push("SC_15WanActData day=1 list=[ {id=1 Type=2} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Activity15WanActData != null), "event state");
		m_Game.Server.Replies.Add("on 5692\n  SC_15WanActGetEnc id=$req.id errorcode=0");
		OpenCentre(ActivityType.SongZuanShi);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivitySongZuanShi>.Instance(false) != null), "diamond gift tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivitySongZuanShi.xml");
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Equal("x50000", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_AwardNum_1")).m_strText);
		Assert.Equal("Logged in 1/1 days", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_Top2")).m_strText);

		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_Get");
		Assert.Contains("id=1", m_Game.Server.WaitFor(5692, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Activity15WanActData.list[0].Type == 3), "taken");
		list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("image_GetOver").m_bVisible);
		CloseCentre();
	}
	// A13: the invite-code tab (module 22 and the code push 859) shows the player's own code; a
	// code under six characters is refused with a tip and not sent; a valid one is bound (860 →
	// 861) and then shows locked in the box.
	[Fact]
	public void InviteCodeBoundAndShortOneRefused()
	{
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=22 isopen=true} ]\n  SC_SendIvCodeData MYIVcode=ABC123 IfHasBound=0 BoundCode=\"\" IsCanGetEnc=0");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.INVITECODE) && ActivityManage.m_InviteData != null), "invite data");
		m_Game.Server.Replies.Add("on 860\n  SC_TryBoundIvCodeRet RetCode=0 boundid=$req.BoundIvCode tips=\"\"");
		OpenCentre(ActivityType.InviteCode);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityInviteCode>.Instance(false) != null), "invite code tab");
		UIPanel panel = GameFixture.Panel("ui/uiinvitecode.xml");
		Assert.Equal("ABC123", GameFixture.Text(panel, "mycode"));
		UIEdit edit = (UIEdit)panel.GetObject("codeedit", UIObject.UIObjectType.Edit);

		int from = m_Game.Server.Received.Count;
		edit.SetText("AB1");
		m_Game.Click(panel, "button_get");
		m_Game.Frames(10);
		Assert.True(GameFixture.TipShown(StringManager.GetString("INVITECODE_4")), "short code tip");
		Assert.DoesNotContain(m_Game.Server.Received.Skip(from), r => r.Id == 860);

		edit.SetText("friend99");
		m_Game.Click(panel, "button_get");
		Assert.Contains("BoundIvCode=FRIEND99", m_Game.Server.WaitFor(860, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_InviteData.IfHasBound == 1), "bound");
		Assert.Equal("FRIEND99", edit.m_strInput);
		Assert.False(edit.m_canEdit);
		CloseCentre();
	}
	// A15: the welfare-interest event (state push 5686, rows in fulilaixi.csv): its tab in the
	// centre shows the points and the row's stock; a buy from the row's count pop-up (5687 → 5688)
	// takes the points and the stock and shows the reward.
	[Fact]
	public void WelfareInterestItemBought()
	{
		m_Game.Server.Push("SC_FuLiLaiXiData count=25 encendtime=3600 typelist11=[ {id=1 num=3} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ActivityFuLiLXData != null), "event state");
		m_Game.Server.Replies.Add("on 5687\n  SC_FuLiLaiXiBuy id=$req.id num=$req.num errorcode=0");
		OpenCentre(ActivityType.FuLiLX);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityFuLiLX>.Instance(false) != null), "welfare interest tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityFuLiLX.xml");
		Assert.Equal("Points: 25", GameFixture.Text(panel, "text_JiFen"));
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Equal("3 left", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_LastTimes")).m_strText);

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		Tap(list, 0, "button_Exchange");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJifenSelectNum>.Instance(false) != null), "count pop-up");
		m_Game.Click(GameFixture.Panel("ui/uiJifenselectnum.xml"), "btn_ok");
		Assert.Contains("num=1", m_Game.Server.WaitFor(5687, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_ActivityFuLiLXData.count == 15), "points taken");
		Assert.Equal(2u, ActivityManage.m_ActivityFuLiLXData.typelist11[0].num);
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "reward shown");
		Assert.Equal("Points: 15", GameFixture.Text(panel, "text_JiFen"));
		list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal("2 left", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_LastTimes")).m_strText);
		CloseCentre();

		// the seven-day online bonus (state push 5685, day 1 at login): today's row, first of seven,
		// shows its reward's info on a tap
		OpenCentre(ActivityType.ShangXianHL);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivitySXHL>.Instance(false) != null), "online bonus tab");
		list = (UIList)GameFixture.Panel("ui/uiActivityshangxianhongli.xml").GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal(7, list.m_ListElement.Count);
		Tap(list, 0, "icon_Award_1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "reward's info");
		IGameUI<UIItemInfo>.Close();
		CloseCentre();
	}
	// A3: the 7-day power race (7-day state 5632, rewards by rank in day7zdl.csv): the ranking
	// asked for on opening its tab (5669 → 5670) reaches the open screen, which shows the player's
	// rank; its tabs list the ranks' rewards and the ranking.
	[Fact]
	public void PowerRaceRankingShown()
	{
		m_Game.Server.Push("SC_Day7Data endtime=3600 encendtime=7200 activityend=0 init=1 curday=7 datalist=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_encendtime == 7200u), "7-day state");
		m_Game.Server.Replies.Add("on 5669\n  SC_Day7ZdlGetListRet errorcode=0 list=[ {rank=1 playerId=p2 name=Ann level=30 zdl=9000 faction=\"\" icon=1} {rank=2 playerId=r10001 name=Me level=1 zdl=100 faction=\"\" icon=1} ]");
		OpenCentre(ActivityType.Day7zdl);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityZhanliDay7>.Instance(false) != null), "power race tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityDay7ZhanliMain.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(panel, "text_MyPaihang") == "2"), "rank shown");
		m_Game.Click(panel, "button_Top_1");
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityDay7ZhanliAward.xml").GetObject("list_ZhanliAward", UIObject.UIObjectType.List);
		Assert.Equal(50, list.m_ListElement.Count);
		Assert.Equal("X500", GameFixture.RowText(list, 0, "text_AwardNum_1"));
		Assert.Equal("X50", GameFixture.RowText(list, 49, "text_AwardNum_1"));
		Tap(list, 0, "icon_Award_1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "reward shown");
		IGameUI<UIItemInfo>.Close();
		m_Game.Click(panel, "button_Top_2");
		list = (UIList)GameFixture.Panel("ui/uiActivityDay7ZhanliPaihang.xml").GetObject("list_Paihang", UIObject.UIObjectType.List);
		Assert.Equal("Me", GameFixture.RowText(list, 1, "text_name"));
		CloseCentre();
		m_Game.Server.Push("SC_Day7Data endtime=0 encendtime=0 activityend=1 init=1 curday=1 datalist=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_encendtime == 0), "event over");
	}
	// A5: the new online gift wheel (module 16, state push 850): the top bar's button opens it;
	// a spin (851 → 852) turns the wheel to the prize and shows it.
	[Fact]
	public void OnlineWheelSpun()
	{
		string items = "ItemList=[" + string.Concat(Enumerable.Repeat(" {RewardType=52 defineid=0 count=100 extinfo=\"\"}", 8)) + " ]";
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=16 isopen=true} ]\n  SC_NewOnlineGiftinfo mxanum=3 curnum=1 nextime=0 " + items);
		Assert.True(m_Game.RunUntil(() => OnLineLotteryManage.m_ItemList.Count == 8), "wheel state");
		ReturnToMainCity();
		m_Game.Server.Replies.Add("on 851\n  SC_NewOnlineGiftTimeRet errorcode=0 id=3 mxanum=3 curnum=2 nextime=4000000000 " + items);
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnOnLineGift_new");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIActivityOnLine>.Instance(false) != null), "wheel screen");
		UIPanel panel = GameFixture.Panel("ui/uiactivityonline.xml");
		Assert.EndsWith("1/3", GameFixture.Text(panel, "currtimes"));
		Assert.Equal("x100", GameFixture.Text(panel, "num7"));

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		m_Game.Click(panel, "dj_zhizhenpan");
		Assert.NotNull(m_Game.Server.WaitFor(851, 3000, from));
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "prize shown");
		Assert.Equal(2, OnLineLotteryManage.m_curnum);
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIActivityOnLine>.Instance(false) == null), "closed");
	}
	// A8: the VIP free gift (state push 5635, rows in activityvipenc.csv): its tab lists the gift
	// of the VIP level held and the next level's top-up; the claim (5636 → 5637, 5635) shows the
	// gift taken; a weekly bundle above the VIP level held offers the top-up (770).
	[Fact]
	public void VipDailyGiftClaimed()
	{
		m_Game.Server.Push("SC_ActivityVipEnc weekresettime=3600 yesterdayvip=0 daybuylist=[] weekbuylist=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_VIP_Data != null), "VIP gift state");
		m_Game.Server.Replies.Add("on 5636\n  SC_GetActivityVipEnc enctype=$req.enctype level=$req.level\n  SC_ActivityVipEnc weekresettime=3600 yesterdayvip=0 daybuylist=[ 0 ] weekbuylist=[]");
		OpenCentre(ActivityType.VipGift);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityVIPGift>.Instance(false) != null), "VIP gift tab");
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityVIPMRFL.xml").GetObject("list_MeiRi", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("X1000", GameFixture.RowText(list, 0, "text_Icon_Num_1"));
		Assert.True(GameFixture.RowObject(list, 1, "button_Go").m_bVisible);

		int from = m_Game.Server.Received.Count;
		Tap(list, 0, "button_Get");
		Assert.Contains("enctype=1", m_Game.Server.WaitFor(5636, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_VIP_Data.daybuylist.Count == 1), "claimed");
		list = (UIList)GameFixture.Panel("ui/uiActivityVIPMRFL.xml").GetObject("list_MeiRi", UIObject.UIObjectType.List);
		Assert.True(GameFixture.RowObject(list, 1, "image_Get_Over").m_bVisible);
		// the weekly tab: the VIP 1 bundle (above the player's VIP 0) opens the top-up box, whose
		// Go asks for the recharge goods (770)
		m_Game.Click(GameFixture.Panel("ui/uiActivityVIPMain.xml"), "button_MZLB_2");
		Tap((UIList)GameFixture.Panel("ui/uiActivityVIPMZLB.xml").GetObject("list_VIP_Choose", UIObject.UIObjectType.List), 1, "button_Get");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityVIPWeekTips.xml") != null), "top-up box");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uiActivityVIPWeekTips.xml"), "button_Go");
		Assert.NotNull(m_Game.Server.WaitFor(770, 3000, from));
		m_Game.ToMainCity();
	}
	// A10: buy-back (module 30, push 858): the top bar's button opens the missed resources; buying
	// one for diamonds (854 → 855) shows it and marks it bought.
	[Fact]
	public void BuyBackResourceBought()
	{
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=30 isopen=true} ]\n  SC_ZiYuanBackRet errcode=0 days=2 datalist=[ {id=1 title=Arena cost0=50 buynum0=100 cost1=1000 buynum1=50 gettype=0 reward=[ {RewardType=52 defineid=0 count=2000 extinfo=\"\"} ]} {id=2 title=Tower cost0=80 buynum0=100 cost1=2000 buynum1=50 gettype=0 reward=[ {RewardType=51 defineid=0 count=20 extinfo=\"\"} ]} ]");
		Assert.True(m_Game.RunUntil(() => BackBuyManage.m_buyDataList.Count == 2 && BackBuyManage.JudgeCanBuy()), "buy-back state");
		ReturnToMainCity();
		m_Game.Server.Replies.Add("on 854\n  SC_GetZiYuanBackGiftRet errcode=0 index=$req.index itype=$req.itype");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnhuisu");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIBackBuy>.Instance(false) != null), "buy-back screen");
		UIPanel panel = GameFixture.Panel("ui/uibackbuy.xml");
		UIList list = (UIList)panel.GetObject("buyList", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("Arena", GameFixture.RowText(list, 0, "title"));

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		Tap(list, 0, "nu_lingqu");
		Assert.Contains("itype=2", m_Game.Server.WaitFor(854, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => BackBuyManage.m_buyDataList[0].m_getType == 1), "bought");
		Assert.True(UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels, "resources shown");
		m_Game.Click(panel, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIBackBuy>.Instance(false) == null), "closed");
	}
	// A11: the lottery (state push 5723): its tab shows the twelve prizes and the free draw; the
	// draw (5727 → 5728) spins to the prize and shows it; the prize pool is asked for (5731).
	[Fact]
	public void LotteryFreeDrawWon()
	{
		string prizes = "normalReward=[" + string.Concat(Enumerable.Range(1, 12).Select(n => " {RewardType=52 defineid=0 count=" + n * 100 + " extinfo=\"\"}")) + " ]";
		m_Game.Server.Push("SC_SupperLotto_SendData startTime=0 endTime=4000000000 MyJifen=0 NextJifen=100 nextTargetReward={RewardType=51 defineid=0 count=50 extinfo=\"\"} " + prizes + " useUnBind=20 useUnBindTen=180 freeCount=1 MyRank=0 MyKFRank=0 RankShow=[] KFRankShow=[] pos=1");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_DaLeTouData != null), "lottery state");
		m_Game.Server.Replies.Add("on 5727\n  SC_SupperLotto_GetEnc MyJifen=10 NextJifen=100 nextTargetReward={RewardType=51 defineid=0 count=50 extinfo=\"\"} poslist=[ 3 ] freeCount=0 MyRank=5 MyKFRank=0 RankShow=[] KFRankShow=[] pos=3 normalReward=[ {RewardType=52 defineid=0 count=300 extinfo=\"\"} ] targetReward=[]");
		OpenCentre(ActivityType.DaLeTou);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityDaLeTou>.Instance(false) != null), "lottery tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityDaLeTou.xml");
		Assert.Equal("x1200", GameFixture.Text(panel, "text_Award_11"));

		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "button_Lottory");
		Assert.Contains("num=1", m_Game.Server.WaitFor(5727, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewardsForDaLeTou.xml") != null, 1500), "prize shown");
		Assert.Equal(0u, ActivityManage.m_DaLeTouData.freeCount);
		m_Game.Server.Replies.Add("on 5731\n  SC_SupperLotto_OpenRankEncShow List=[ {startRank=4 endRank=10 reward=[ {RewardType=52 defineid=0 count=500 extinfo=\"\"} ]} ] KFList=[]");
		m_Game.Click(panel, "button_ShowAward");
		Assert.NotNull(m_Game.Server.WaitFor(5731, 3000, from));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityDaLeTouRewardRank.xml") != null), "prize pool");
		UIPanel pool = GameFixture.Panel("ui/uiActivityDaLeTouRewardRank.xml");
		Assert.Single(((UIList)pool.GetObject("list_players")).m_ListElement);
		m_Game.Click(pool, "btnclose");
		CloseCentre();
		ActivityManage.m_DaLeTouData.endTime = 0;
	}
	// A11: top-charge points (state push 5733, asked again on opening, 5736): its tab shows the
	// player's points, rank and the ranks' rewards; the ranked player claims the rank reward
	// (5734 → 5735).
	[Fact]
	public void TopChargeRankRewardClaimed()
	{
		string data = "SC_topCharge_SendData actid=0 startTime=0 endTime=0 endEncTime=4000000000 MyJifen=500 MyRank=1 buttonType=1 JifenByUse=0 JifenByCharge=1 EncShow=[ {startRank=1 endRank=3 reward=[ {RewardType=51 defineid=0 count=300 extinfo=\"\"} ]} ] RankShow=[ {rank=1 playerId=r10001 name=Me level=1 Jifen=500 faction=\"\" icon=1} ]";
		m_Game.Server.Push(data);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_HaiwaiJifenData != null), "points state");
		m_Game.Server.Replies.Add("on 5736\n  " + data);
		m_Game.Server.Replies.Add("on 5734\n  SC_topCharge_GetEnc errorcode=0 buttonType=2 reward=[ {RewardType=51 defineid=0 count=300 extinfo=\"\"} ]");
		OpenCentre(ActivityType.HaiWaiJF);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityHaiwaiJifen>.Instance(false) != null), "points tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityHaiwaiJifenMain.xml");
		Assert.Equal("500", GameFixture.Text(panel, "text_MyZhanli"));
		Assert.Equal("1", GameFixture.Text(panel, "text_MyPaihang"));
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityHaiwaiJifenAward.xml").GetObject("list_ZhanliAward", UIObject.UIObjectType.List);
		Tap(list, 0, "icon_Award_1");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "rank reward shown");
		IGameUI<UIItemInfo>.Close();

		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "button_GetAward");
		Assert.NotNull(m_Game.Server.WaitFor(5734, 3000, from));
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_HaiwaiJifenData.buttonType == 2 && panel.GetObject("image_yilingqu").m_bVisible), "claimed");
		CloseCentre();
		ActivityManage.m_HaiwaiJifenData.endEncTime = 0;
	}
	// A12: the New-Year beast (state push 5701): its tab shows the boss; the ranking (5706 →
	// 5707) opens with the player's rank; a firecracker is bought (5710); a fight is asked for (5704).
	[Fact]
	public void NewYearBeastFoughtAndRanked()
	{
		m_Game.Server.Push("SC_NianShou_SendData TodayFightCount=0 FreeFightCount=3 TodayBuyFightCount=0 TodayBuyFightMax=5 TodayBuyFightCost=20 addAttr=0 TodayBuyAttrCount=0 TodayBuyAttrMax=5 TodayBuyAttrCost=10 BossHP=5000 BossName=Nian BossLevel=2 FightPlayerName=\"\" BattleReward=[] KillReward=[] AvtStatTime=0 AvtEndTime=4000000000 BossStarTime=0 BossEndTime=4000000000 NextBossStarTime=0 timeStrList=[]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_NianShouSendData != null), "beast state");
		m_Game.Server.Replies.Add("on 5706\n  SC_NianShou_GetSort rank=2 sortlist=[ {playerid=p2 name=Ann icon=1 color=1 level=30 vip=0 power=9000 value=800 faction=\"\"} {playerid=r10001 name=Me icon=1 color=1 level=1 vip=0 power=100 value=300 faction=\"\"} ]");
		OpenCentre(ActivityType.NianShou);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshou>.Instance(false) != null), "beast tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityNianshou.xml");
		Assert.Equal("Nian", GameFixture.Text(panel, "text_BossName"));

		int from = m_Game.Server.Received.Count;
		m_Game.Click(panel, "button_Paihang");
		Assert.NotNull(m_Game.Server.WaitFor(5706, 3000, from));
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshouRank>.Instance(false) != null), "ranking");
		UIPanel rank = GameFixture.Panel("ui/uiActivityNianshouRank.xml");
		Assert.Equal(2, ((UIList)rank.GetObject("list_players", UIObject.UIObjectType.List)).m_ListElement.Count);
		Assert.Contains("2", GameFixture.Text(rank, "txt_cur_rank"));
		// its third tab: the rewards for taking part and for the kill
		m_Game.Click(rank, "btn_tab2");
		UIList rewards = (UIList)rank.GetObject("list_players", UIObject.UIObjectType.List);
		Assert.Equal(("Reward for taking part", "Reward for the kill"), (GameFixture.RowText(rewards, 0, "text_Item_1"), GameFixture.RowText(rewards, 1, "text_Item_1")));
		m_Game.Click(rank, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshouRank>.Instance(false) == null), "ranking closed");
		// a firecracker: its box asks for the diamonds, OK buys it (5710 → 5711) and the box closes
		m_Game.Server.Replies.Add("on 5710\n  SC_NianShou_BuyAttr TodayBuyAttrCount=1 TodayBuyAttrCost=20 addAttr=5");
		m_Game.Click(panel, "button_Bianpao");
		UIPanel tips = GameFixture.Panel("ui/uiActivityNianShouTips.xml");
		Assert.Equal("Spend 10 diamonds for a firecracker?", GameFixture.Text(tips, "text_Info"));
		m_Game.Click(tips, "button_OK");
		Assert.NotNull(m_Game.Server.WaitFor(5710, 3000, from));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityNianShouTips.xml") == null), "firecracker bought");
		Assert.Equal(5u, ActivityManage.m_NianShouSendData.addAttr);
		m_Game.Server.Replies.Add("on 5704\n  SC_NianShou_Battle oldrank=3 nowrank=2 hurtNum=500 BattleReward=[] KillReward=[]");
		m_Game.Click(panel, "button_Fight");
		Assert.NotNull(m_Game.Server.WaitFor(5704, 3000, from));
		// its result (5705) shows the damage and goes on a tap
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshouResult>.Instance(false) != null), "fight result");
		Assert.Equal("500", GameFixture.Text(GameFixture.Panel("ui/uiActivityNianshouFightResult.xml"), "damage_num"));
		m_Game.TapUntil(() => IGameUI<ActivityNianshouResult>.Instance(false) == null, "result closed");
		CloseCentre();
		m_Game.Server.Push("SC_NianShou_Close");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_NianShouSendData == null), "event over");
	}
	// The New-Year beast with every fight used: its fight button is greyed; once the new day's
	// fights are pushed, the next redraw of the tab (a firecracker bought) makes it usable again.
	[Fact]
	public void NewYearBeastFightButtonBackWithNewFights()
	{
		const string State = "SC_NianShou_SendData TodayFightCount={0} FreeFightCount=3 TodayBuyFightCount=0 TodayBuyFightMax=5 TodayBuyFightCost=20 addAttr=0 TodayBuyAttrCount=0 TodayBuyAttrMax=5 TodayBuyAttrCost=10 BossHP=5000 BossName=Nian BossLevel=2 FightPlayerName=\"\" BattleReward=[] KillReward=[] AvtStatTime=0 AvtEndTime=4000000000 BossStarTime=0 BossEndTime=4000000000 NextBossStarTime=0 timeStrList=[]";
		m_Game.Server.Push(string.Format(State, 3));
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_NianShouSendData != null && ActivityManage.m_NianShouSendData.TodayFightCount == 3), "beast state");
		OpenCentre(ActivityType.NianShou);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshou>.Instance(false) != null), "beast tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityNianshou.xml");
		UIButton fight = (UIButton)panel.GetObject("button_Fight", UIObject.UIObjectType.Button);
		Assert.False(fight.IsEnable());

		m_Game.Server.Push(string.Format(State, 0));
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_NianShouSendData.TodayFightCount == 0), "new day");
		m_Game.Server.Replies.Add("on 5710\n  SC_NianShou_BuyAttr TodayBuyAttrCount=1 TodayBuyAttrCost=20 addAttr=5");
		m_Game.Click(panel, "button_Bianpao");
		m_Game.Click(GameFixture.Panel("ui/uiActivityNianShouTips.xml"), "button_OK");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityNianShouTips.xml") == null), "firecracker bought");
		Assert.True(fight.IsEnable());
		int from = m_Game.Server.Received.Count;
		m_Game.Server.Replies.Add("on 5704\n  SC_NianShou_Battle oldrank=3 nowrank=2 hurtNum=500 BattleReward=[] KillReward=[]");
		m_Game.Click(fight);
		Assert.NotNull(m_Game.Server.WaitFor(5704, 3000, from));
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityNianshouResult>.Instance(false) != null), "fight result");
		m_Game.TapUntil(() => IGameUI<ActivityNianshouResult>.Instance(false) == null, "result closed");
		CloseCentre();
		m_Game.Server.Push("SC_NianShou_Close");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_NianShouSendData == null), "event over");
	}
	// A12: the holiday exchange (type 401 in the list, its items in activityitem.csv): its tab
	// shows its text and lists the items it takes and the offer; the exchange (5649 → 5650) shows
	// what was got and the offer sold out. The item exchange and the double drop show their own
	// texts, the double drop's go opens the campaign and the recruit event's the recruit screen.
	// The Fu exchange's box opens its count picker.
	[Fact]
	public void HolidayExchangeDone()
	{
		// with an item exchange (type 400, activity.csv 3005), a double drop (type 4, 3006), a
		// recruit event (type 3, 3007) and the Fu exchange (type 402, 3012: its first box for a Fu character)
		Events(ActivityList.Substring(0, ActivityList.Length - 1) + "{id=3005 avttype=400 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=0 left=1 total=1 exchange=1 limit=1 gettype=0 reward=[ {RewardType=52 defineid=0 count=100 extinfo=\"\"} {RewardType=4 defineid=40101 count=1 extinfo=\"\"} ]} ]} {id=3006 avttype=4 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[]} {id=3007 avttype=3 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[]} {id=3012 avttype=402 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"\" liststrid=0 listitem=[ {no=1 show=2 param=0 left=5 total=5 exchange=1 limit=5 gettype=0 reward=[ {RewardType=4 defineid=40126 count=1 extinfo=\"\"} {RewardType=4 defineid=40101 count=1 extinfo=\"\"} ]} ]} ]");
		// the Fu exchange's box, with two Fu characters: its count picker names the box and the
		// two exchanges left
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40126 count=2 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodityCount(40126) == 2), "Fu characters");
		OpenCentre(ActivityType.FuZiDH);
		Tap((UIList)GameFixture.Panel("ui/uifzdhactivity.xml").GetObject("list_Award", UIObject.UIObjectType.List), 0, "button_Get");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiActivityFZDHbaoxiang.xml") != null), "Fu box");
		m_Game.Click(GameFixture.Panel("ui/uiActivityFZDHbaoxiang.xml"), "instance_xinbutton");
		UIPanel pick = GameFixture.Panel("ui/uiBuyNum.xml");
		Assert.EndsWith("Fortune box", GameFixture.Text(pick, "txt_name"));
		Assert.Equal("Tries left: 2", GameFixture.Text(pick, "txt_left_times"));
		m_Game.Click(pick, "btn_cancel");
		CloseCentre();
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40126 count=0 cretime=0} ]");
		m_Game.Server.Replies.Add("on 5649\n  SC_ActivityGetEncRet avtid=$req.avtid no=$req.no encno=$req.encno num=1");
		OpenCentre(ActivityType.JieRiDH);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityJieRiDH>.Instance(false) != null), "exchange tab");
		UIPanel panel = GameFixture.Panel("ui/uiActivityJieRiDH.xml");
		Assert.Equal("Exchange holiday items for rewards.", GameFixture.Text(panel, "text_Top_1"));
		Assert.Contains("Gold", GameFixture.RowText(panel, "list_item", 0, "text_item_Name"));
		UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		Tap(list, 0, "button_Buy");
		Assert.Contains("avtid=3003", m_Game.Server.WaitFor(5649, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "exchange shown");
		Assert.Equal(0u, ActivityManage.m_ActivityDataList.Find(a => a.id == 3003).listitem[0].left);
		OpenCentre(ActivityType.Exchange);
		Assert.Equal("Left 1/1", GameFixture.RowText(GameFixture.Panel("ui/uiActivityDaoju.xml"), "list_Award", 0, "text_Left_Times"));
		Assert.StartsWith("Exchange items", GameFixture.Text(GameFixture.Panel("ui/uiActivityDaoju.xml"), "text_Top_1"));
		OpenCentre(ActivityType.SJZDFanBei);
		UIPanel slxy = GameFixture.Panel("ui/uiSLXYActivity.xml");
		Assert.Equal("Double Drops", GameFixture.Text(slxy, "text_Top1"));
		Assert.StartsWith("Campaign stages drop double", GameFixture.Text(slxy, "text_Info"));
		m_Game.Click(slxy, "button_Go");
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenMain>.Instance(false) != null), "double drop's go: the campaign");
		// home, as the campaign's home key goes (OnButtonMain: the way back to the centre dropped)
		GameUIManager.ClearAllSkipData();
		m_Game.ToMainCity();
		OpenCentre(ActivityType.ShenJiangZhaoMu);
		UIPanel zhaomu = GameFixture.Panel("ui/uiActivityZhaomu.xml");
		Assert.StartsWith("Recruit heroes", GameFixture.Text(zhaomu, "text_Top2"));
		m_Game.Click(zhaomu, "button_Go");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) != null), "recruit event's go: the recruit screen");
		GameUIManager.ClearAllSkipData();
		m_Game.ToMainCity();
		Events(LoginEvents);
	}
	// A12: the holiday login (type 2025 in the list, its days pushed with 5698): its tab shows its
	// title and lists the days; today's reward is claimed (5699 → 5700), shown and marked taken.
	[Fact]
	public void HolidayLoginDayClaimed()
	{
		Events(ActivityList);
		m_Game.Server.Push("SC_SpecialLogin avtid=3004 list=[ {id=1 title=\"Day 1\" content=\"\" iconid=0 bottonType=2 bottonStr=\"\" reward=[ {RewardType=51 defineid=0 count=88 extinfo=\"\"} ]} {id=2 title=\"Day 2\" content=\"\" iconid=0 bottonType=1 bottonStr=\"\" reward=[ {RewardType=52 defineid=0 count=500 extinfo=\"\"} ]} ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_SpecialLogin_Data != null), "login days");
		m_Game.Server.Replies.Add("on 5699\n  SC_GetSpecialLoginReward errorcode=0 id=$req.id");
		OpenCentre(ActivityType.JieRiDL);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityJieRiDL>.Instance(false) != null), "holiday login tab");
		Assert.Equal("Holiday Login", GameFixture.Text(GameFixture.Panel("ui/uiActivityJieRiDL.xml"), "text_Title"));
		UIList list = (UIList)GameFixture.Panel("ui/uiActivityJieRiDL.xml").GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		Tap(list, 0, "button_Get");
		Assert.Contains("id=1", m_Game.Server.WaitFor(5699, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "reward shown");
		Assert.Equal(3u, ActivityManage.m_SpecialLogin_Data.list.Find(d => d.id == 1).bottonType);
		CloseCentre();
		Events(LoginEvents);
	}

	// A9: the monthly fund (state push 5674, its days in MonthFund.csv): its centre tab opens on the
	// days of the bought fund; the ready day is claimed (5675 → 5676), shown and marked taken.
	[Fact]
	public void MonthFundDayClaimed()
	{
		m_Game.Server.Push("SC_MonthFundDataList isOpen1=1 isOpen2=0 encendtime=86400 typelist1=[ 2 0 0 0 0 0 0 ] typelist2=[ 0 0 0 0 0 0 0 ]");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_MonthFundData != null), "fund state");
		m_Game.Server.Replies.Add("on 5675\n  SC_MonthFundGetEnc errorcode=0 Type=$req.Type dayindex=$req.dayindex");
		OpenCentre(ActivityType.YueJiJin);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityYuejijinAward>.Instance(false) != null), "fund days");
		UIList list = (UIList)GameFixture.Panel("ui/uiactivityYuejijinAward.xml").GetObject("paiHangList", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("X10", GameFixture.RowText(list, 0, "num_0"));

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		Tap(list, 0, "icon_0");
		Assert.Contains("dayindex=1", m_Game.Server.WaitFor(5675, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_MonthFundData.typelist1[0] == 3 && UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "day claimed and shown");
		CloseCentre();
	}

	// A11: the god of wealth (state push 5639): its centre tab worships (5640 → 5641, then 5638 →
	// 5639) and shows the gift; the sixth worship fills the blessing bag, which is claimed (5642 →
	// 5643) and shown.
	[Fact]
	public void MammonWorshipAndBlessingBag()
	{
		const string Bag = "AccumulateReward=[ {RewardType=52 DefineID=0 Count=600} ]";
		m_Game.Server.Push("SC_GetMammonData data={LastWorshipTime=0 WorshipTimeCurDay=2 WorshipTimeTotal=5 " + Bag + " GetAccumulateReward=false}");
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Mammon_Data != null), "god of wealth state");
		m_Game.Server.Replies.Add("on 5640\n  SC_MammonWorship MammonData={LastWorshipTime=600 WorshipTimeCurDay=3 WorshipTimeTotal=6 " + Bag + " GetAccumulateReward=false} WorshipReward=[ {RewardType=52 DefineID=0 Count=100} ]");
		m_Game.Server.Replies.Add("on 5638\n  SC_GetMammonData data={LastWorshipTime=600 WorshipTimeCurDay=3 WorshipTimeTotal=6 " + Bag + " GetAccumulateReward=false}");
		m_Game.Server.Replies.Add("on 5642\n  SC_MammonGetAccumulateReward MammonData={LastWorshipTime=600 WorshipTimeCurDay=3 WorshipTimeTotal=6 " + Bag + " GetAccumulateReward=true} WorshipReward=[]");
		OpenCentre(ActivityType.Mammon);
		Assert.True(m_Game.RunUntil(() => IGameUI<ActivityMammon>.Instance(false) != null), "god of wealth tab");
		UIPanel panel = GameFixture.Panel("ui/uiMammon.xml");
		Assert.Equal("1/3", GameFixture.Text(panel, "text_Times"));

		int from = m_Game.Server.Received.Count;
		int nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		m_Game.Click(panel, "button_Get");
		Assert.NotNull(m_Game.Server.WaitFor(5640, 3000, from));
		Assert.True(m_Game.RunUntil(() => ActivityManage.m_Mammon_Data.data.WorshipTimeTotal == 6 && UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "worshipped, gift shown");

		nPanels = UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml");
		m_Game.Click(panel, "button_MoneyBag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiMammonBag.xml") != null), "blessing bag");
		Assert.Equal("X600", GameFixture.Text(GameFixture.Panel("ui/uiMammonBag.xml"), "text_IconNum"));
		m_Game.Click(GameFixture.Panel("ui/uiMammonBag.xml"), "button_GetBag");
		Assert.NotNull(m_Game.Server.WaitFor(5642, 3000, from));
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.Count(p => p.m_strFileName == "ui/uigetrewards.xml") > nPanels), "bag shown");
		CloseCentre();
	}
}
