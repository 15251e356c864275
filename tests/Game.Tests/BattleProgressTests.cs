using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Battle and progression: campaign stages, the battle and its result, the story task and the
// daily missions. Campaign chapter 1 (stages 101 and 102) comes from config/dup_chapter.csv and
// dup_check_point.csv; the battles are the server's recorded fights (a replay), so the result
// packet waits on BattleManager.m_ListMessage until the replay has ended.
[Collection("Game")]
public class BattleProgressTests
{
	readonly GameFixture m_Game;

	// The chapter's stages (asked for once per session), and the fight of stage 101 as the server
	// fought it: the player's hero against a bandit; the record ends the first wave.
	const string Chapter1 = @"
on 1538
  SC_GetCheckPoints Type=1 ChapterID=1 Container=[ {DefineID=101 Star=0} {DefineID=102 Star=0} ]
";
	const string Fight101 = @"
  SC_BattleInfo battletype=1 battleid=b101 mapid=1001 autoenable=true skipenable=true info={batchData=[
    {camp=0 fighterData=[ {pos=1 name=Hero definedID=20001 hp=1000 maxhp=1000 maxanger=100 attrData=[ {atk=100 def=50 mdef=50} ]} ]}
    {camp=1 fighterData=[ {pos=1 name=Bandit definedID=20001 hp=10 maxhp=10 maxanger=100 attrData=[ {atk=1 def=1 mdef=1} ]} ]}
  ]} replay=[ {battlequeue=[ {round=1 upSection=1} ]} ]
";

	public BattleProgressTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	static UIObject Find(UIPanel panel, Func<UIObject, bool> cond)
	{
		return panel.m_ObjectCollection.m_ListObject.FirstOrDefault(cond);
	}

	// MainBottom "fuben" → chapter page → chapter 1's stage map.
	UIPanel OpenChapter1(Action onChapters = null)
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "fuben");
		UIPanel chapter = GameFixture.Panel("ui/fuben_chapter.xml");
		Assert.True(chapter != null, "chapter page " + State());
		onChapters?.Invoke();
		m_Game.Click(Find(chapter, o => o.m_UserData is Duplicate.Chapter && ((Duplicate.Chapter)o.m_UserData).m_uID == 1));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/fuben_stage.xml") != null), "stage map");
		return GameFixture.Panel("ui/fuben_stage.xml");
	}

	// ... → stage 101 → the fight screen.
	UIPanel OpenStage101()
	{
		UIPanel stage = OpenChapter1();
		m_Game.Click(Find(stage, o => o.m_UserData is Duplicate.Stage && ((Duplicate.Stage)o.m_UserData).m_uID == 101));
		UIPanel fight = GameFixture.Panel("ui/instance_fight.xml");
		Assert.NotNull(fight);
		return fight;
	}

	static string State()
	{
		return string.Join(",", UIManager.m_ListPanel.Select(p => p.m_strFileName + (p.m_bFullScreen ? "(full)" : ""))) + " fuben=" + (IGameUI<FubenMain>.Instance(false) != null) + " loading=" + (IGameUI<UILoading>.Instance(false) != null) + " map=" + SceneManager.m_CurMapConfig.m_uMapID + " cg=" + CGManager.m_bPlaying;
	}

	// The fight button: a stage not yet cleared with three stars shows the second one.
	static string FightButton(UIPanel fight)
	{
		return fight.GetObject("common_button_blue2").m_bVisible ? "common_button_blue2" : "common_button_blue";
	}

	// The stage screen's "back to the city" button.
	void BackToCity()
	{
		Assert.True(m_Game.RunUntil(() => SceneManager.m_CurMapConfig.m_uMapID == SceneManager.MAPID_MAIN && IGameUI<UILoading>.Instance(false) == null && GameFixture.Panel("ui/fuben_stage_top.xml") != null), "stage screen again");
		m_Game.Frames(5);
		m_Game.Click(GameFixture.Panel("ui/fuben_stage_top.xml"), "btn_backmain");
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenMain>.Instance(false) == null && IGameUI<MainBottom>.Instance(false) != null), "main city " + State());
		// the main city's bars slide in
		m_Game.Frames(60);
	}

	// Jobs 1 and 3: stage 101 entered from the campaign screen, its fight played to a win, and
	// the result screen showing the stars, exp and coins the reply carried.
	[Fact]
	public void CampaignStageWinShowsRewards()
	{
		m_Game.Server.Replies.Add(Chapter1 + "on 1542" + Fight101 +
			"  SC_DupResult Type=1 DefineID=101 WinFlag=true Star=3 Exp=120 Coins=300 Items=[]\n");
		UIPanel fight = OpenStage101();
		Assert.Equal("Village Gate", GameFixture.Text(fight, "txt_name"));
		Assert.Equal("Bandits hold the gate", GameFixture.Text(fight, "txt_talk"));
		int from = m_Game.Server.Received.Count;

		m_Game.Click(fight, FightButton(fight));
		Assert.True(m_Game.Server.WaitFor(1542, 5000, from) != null, "CS_EnterDup");
		Assert.True(m_Game.RunUntil(() => BattleManager.m_State == BattleManager.EBattleState.Fighting), "battle");
		Assert.Equal(BattleManager.EBattleType.DupNormal, BattleManager.m_BattleType);
		Assert.NotNull(IGameUI<BattleTop>.Instance(false));
		// The danmu bar: a phrase and an emote tapped into the line, sent on channel 13.
		m_Game.Click(GameFixture.Panel("ui/battle_bottom.xml"), "danmu");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIChatDanMu>.Instance(false) != null), "danmu bar");
		UIPanel danmu = GameFixture.Panel("ui/uichatdanmu.xml");
		m_Game.ClickRow((UIList)danmu.GetObject("list0"), 0, "image0");
		m_Game.Click(danmu, "biaoqing");
		m_Game.ClickRow((UIList)danmu.GetObject("list1"), 0, "image0");
		Assert.Equal("Well fought!#0", ((UIEdit)danmu.GetObject("editChat")).m_strInput);
		m_Game.Click(danmu, "send");
		Assert.Contains("channeltype=13", m_Game.Server.WaitFor(4096, 5000, from).Fields);
		m_Game.Click(danmu, "btnclose");

		Assert.True(m_Game.RunUntil(() => IGameUI<BattleWinDuplicate>.Instance(false) != null), "result screen");
		UIPanel win = GameFixture.Panel("ui/battle_win_duplicate.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "txt_huobi2") == "300" && GameFixture.Text(win, "txt_huobi1") == "120"), "rewards counted up");
		Assert.True(BattleManager.m_bWin);
		Assert.Empty(BattleManager.m_ListMessage);
		Assert.Equal(3u, RoleDuplicate.GetStageInfo(101).m_uStar);

		// The result screen closes on a tap once its reveal is over; the stage screen comes back.
		m_Game.Frames(120);
		m_Game.TapAt(20, 700);
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && IGameUI<BattleWinDuplicate>.Instance(false) == null), "battle left");
		BackToCity();
	}

	// A loss: the lose screen with its advice row (recruit / train heroes); a tap on its
	// background leaves the battle.
	[Fact]
	public void StageLossShowsLoseAdvice()
	{
		m_Game.Server.Replies.Add(Chapter1 + "on 1542" + Fight101 +
			"  SC_DupResult Type=1 DefineID=101 WinFlag=false Star=0 Exp=0 Coins=0 Items=[]\n");
		UIPanel fight = OpenStage101();
		m_Game.Click(fight, FightButton(fight));

		Assert.True(m_Game.RunUntil(() => IGameUI<BattleAllLose>.Instance(false) != null), "lose screen");
		Assert.False(BattleManager.m_bWin);
		UIPanel lose = GameFixture.Panel("ui/battle_alllose.xml");
		UIList advice = (UIList)lose.GetObject("lose_details", UIObject.UIObjectType.List);
		Assert.Single(advice.m_ListElement);
		Assert.NotNull(advice.m_ListElement[0].m_Collection.GetObject("huobanzhaomu"));

		m_Game.Click(lose, "end_bg0");
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && IGameUI<BattleAllLose>.Instance(false) == null), "battle left");
		BackToCity();
	}

	// The story task on the MainTop task bar; a tap reports it (CS_StudyTaskComplete,
	// logged) and goes to its stage's chapter; a story-talk task's tap walks to its NPC and talks.
	[Fact]
	public void StoryTaskBarReportsAndOpensCampaign()
	{
		// The tap only logs the task (islog); the server completes it when its stage is cleared.
		m_Game.Server.Replies.Add(Chapter1);
		m_Game.Server.Push("SC_StudyTaskInfo curid=1 data=0 status=0 logged=false talklist=[]");
		UIPanel top = GameFixture.Panel("ui/main_top.xml");
		Assert.True(m_Game.RunUntil(() => MissionManager.m_nCurTaskID == 1 && top.GetObject("image_task_bg").m_bVisible), "task bar");
		Assert.StartsWith("Storm the gate", GameFixture.Text(top, "txt_task_name"));
		Assert.Equal("Clear stage Village Gate", GameFixture.Text(top, "txt_task_desc"));
		int from = m_Game.Server.Received.Count;

		m_Game.Click(top, "image_task_bg");
		var req = m_Game.Server.WaitFor(829, 5000, from);
		Assert.True(req != null, "CS_StudyTaskComplete");
		Assert.Equal(1u, MissionManager.m_nLogedTaskID);
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenMain>.Instance(false) != null), "campaign");

		// From the chapter page (stages not yet asked for) into the chapter, then back to the city.
		UIPanel chapter = GameFixture.Panel("ui/fuben_chapter.xml");
		if (chapter != null)
			m_Game.Click(Find(chapter, o => o.m_UserData is Duplicate.Chapter && ((Duplicate.Chapter)o.m_UserData).m_uID == 1));
		BackToCity();

		// The story talk (studyTask.csv 2: type 0, param 0, NPC 1, already logged): the tap walks the
		// role to Elder Mo and opens the talk; continue shows the second line, the end reports the
		// task (islog false) and brings the main screens back.
		m_Game.Server.Push("SC_StudyTaskInfo curid=2 data=0 status=0 logged=true talklist=[ {heroDefineid=21001 location=1 talkText=\"Welcome, hero.\"} {heroDefineid=0 location=2 talkText=\"I am ready.\"} ]");
		top = GameFixture.Panel("ui/main_top.xml");
		Assert.True(m_Game.RunUntil(() => MissionManager.m_nStoryTaskID == 2 && GameFixture.Text(top, "txt_task_name").EndsWith("0/1）")), "story task bar");
		m_Game.Click(top, "image_task_bg");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistroy_talk.xml") != null), "walked to the NPC, talk");
		UIPanel talk = GameFixture.Panel("ui/uistroy_talk.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(talk, "txt_left_longcontent") == "Welcome, hero."), "first line");
		from = m_Game.Server.Received.Count;
		m_Game.TapAt(640f, 360f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(talk, "txt_right_longcontent") == "I am ready."), "second line");
		m_Game.TapAt(640f, 360f);
		req = m_Game.Server.WaitFor(829, 5000, from);
		Assert.True(req != null && !((CS_StudyTaskComplete)req.Packet).islog, "story task done");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistroy_talk.xml") == null && IGameUI<MainBottom>.Instance(false) != null), "main screens back");
		m_Game.Server.Push("SC_StudyTaskInfo curid=0 data=0 status=0 logged=false talklist=[]");
		Assert.True(m_Game.RunUntil(() => MissionManager.m_nCurTaskID == 0), "no task");
	}

	// MainTop "btnrichang" opens the daily missions; a finished mission's reward is claimed,
	// then the first activity chest (reached: its glow shows) opens its reward and claims it.
	[Fact]
	public void DailyMissionClaimed()
	{
		m_Game.Server.Push("SC_GetMissionCDData PlayerLevelWhenReset=1 Score=30 Container=[ {Group=1 List=[ {Type=1 DefineID=101 State=2 Param=[3]} ]} {Group=2 List=[ {Type=1001 DefineID=1001 State=2 Param=[]} ]} ]");
		Assert.True(m_Game.RunUntil(() => MissionManager.m_MissionData.Score == 30), "mission data");

		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnrichang");
		UIPanel ui = GameFixture.Panel("ui/uimission.xml");
		Assert.NotNull(ui);
		UIList list = (UIList)ui.GetObject("list_mission", UIObject.UIObjectType.List);
		Assert.Single(list.m_ListElement);
		Assert.Equal("Clear 3 campaign stages", ((UIText)list.m_ListElement[0].m_Collection.GetObject("txt_desc")).m_strText);
		Assert.Equal("Claim", ((UIText)list.m_ListElement[0].m_Collection.GetObject("txt_get")).m_strText);
		Assert.Equal("Activity points:30", GameFixture.Text(ui, "txt_cur_score"));
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("btn_get").m_bVisible);
		Assert.False(list.m_ListElement[0].m_Collection.GetObject("btn_goto").m_bVisible);
		m_Game.Server.Replies.Add("on 4354\n  SC_GetMissionCDReward Type=$req.Type DefineID=$req.DefineID Reward=[ {RewardType=4 DefineID=40001 Count=2} ]\n");
		int from = m_Game.Server.Received.Count;
		// the row slides in; it is tapped once it has come to rest
		UIObject get = list.m_ListElement[0].m_Collection.GetObject("btn_get");
		float fLast = float.NaN;
		int nSame = 0;
		m_Game.RunUntil(() => { nSame = get.m_Rect.m_fLeft == fLast ? nSame + 1 : 0; fLast = get.m_Rect.m_fLeft; return nSame >= 3; }, 600);
		m_Game.Click(get);
		Assert.True(m_Game.Server.WaitFor(4354, 3000, from) != null, "CS_GetMissionCDReward");
		Assert.True(m_Game.RunUntil(() => MissionManager.GetMissionList(1)[0].State == 3), "claimed");
		// the reward the reply carried floats up, and goes by itself
		UIPanel got = GameFixture.Panel("ui/uigetrewards.xml");
		Assert.NotNull(got);
		UIList award = (UIList)got.GetObject("list_Award", UIObject.UIObjectType.List);
		Assert.Contains("Training pill", ((UIText)award.m_ListElement[0].m_Collection.GetObject("text_Award_Name")).m_strText);
		Assert.Equal("x2", ((UIText)award.m_ListElement[0].m_Collection.GetObject("text_Award_Num")).m_strText);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewards.xml") == null, 1500), "reward gone");

		m_Game.Click(ui, "effect_can_get0");
		UIPanel chest = GameFixture.Panel("ui/uimissiongetreward.xml");
		Assert.True(chest != null, "chest reward");
		Assert.Contains("Training pill", GameFixture.RowText(chest, "list_reward", 0, "txtname0"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(chest, "btn_get");
		Assert.Contains("DefineID=1001", m_Game.Server.WaitFor(4354, 3000, from).ToString());
		Assert.True(m_Game.RunUntil(() => MissionManager.GetMissionList(2)[0].State == 3 && GameFixture.Panel("ui/uigetrewardsforaction.xml") != null), "chest claimed");
		m_Game.Frames(120);
		m_Game.Click(GameFixture.Panel("ui/uigetrewardsforaction.xml"), "end_bg0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewardsforaction.xml") == null), "chest reward closed");

		m_Game.Click(ui, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMission>.Instance(false) == null), "closed");
	}

	// The stage screen's extras: the chapter page's box glow opening the one-key claim, the challenge tab's chapter 3 (its banner), the chapter's star ranking (1548), its second star box
	// (4 stars of the 4 the chapter list gave) claimed (1546), and, with the day's 5 fights used,
	// one more bought from the fight screen at the first price of config/dup_time_ctrl.csv (1552),
	// and with no stamina a stamina pill bought (1288).
	[Fact]
	public void StarRankStarBoxAndBoughtAttempt()
	{
		m_Game.Server.Replies.Add(Chapter1 + @"on 1548
  SC_DupStarRank Type=$req.Type Mine={PlayerID=r10001 Name=Me Star=3} List=[ {PlayerID=p2 Name=Top Star=30} {PlayerID=r10001 Name=Me Star=3} ]
on 1546
  SC_DupStarEnc Type=$req.Type DefineID=$req.DefineID Star=$req.Star List=[ {RewardType=4 DefineID=40001 Count=1} ]
on 1552
  SC_DupUpdatePointTime Type=$req.Type DefineID=$req.DefineID UsedBuyCount=1 UsedCountLimit=0 ExtraCount=0 isBuyTime=true
");
		m_Game.Server.Push("SC_GetChapters Type=1 Container=[ {DefineID=1 CanGetPointBox=true ReceivedStar=4 TotalPassCount=2 StarEncList=[]} ]\nSC_GetCheckPoints Type=1 ChapterID=1 Container=[ {DefineID=101 Star=3 UsedCountLimit=5} {DefineID=102 Star=1} ]\nSC_GetCheckPoints Type=4 ChapterID=3 Container=[ {DefineID=3001 Star=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleDuplicate.GetStageInfo(101) != null && RoleDuplicate.GetStageInfo(101).m_uUsedCountLimit == 5), "stage state");
		// the chapter's box glow (a box to claim, says the server) opens the one-key claim of its star boxes
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "fuben");
		m_Game.Click(Find(GameFixture.Panel("ui/fuben_chapter.xml"), o => o is UIObject3D && o.m_UserData is Duplicate.Chapter));
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenOneKeyGet>.Instance(false) != null), "one-key claim");
		Assert.Equal(2, ((UIList)GameFixture.Panel("ui/uionekeyget.xml").GetObject("elist")).m_ListElement.Count);
		m_Game.Click(GameFixture.Panel("ui/uionekeyget.xml"), "btnclose");
		Func<uint, UIObject> chapterButton = id => Find(GameFixture.Panel("ui/fuben_chapter.xml"), o => o.m_bVisible && o.m_UserData is Duplicate.Chapter && ((Duplicate.Chapter)o.m_UserData).m_uID == id);
		m_Game.Click(GameFixture.Panel("ui/instance_entry_bottom_chapter.xml"), "instance_tiaozhan");
		Assert.True(m_Game.RunUntil(() => chapterButton(3) != null), "challenge chapters");
		m_Game.Click(chapterButton(3));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/fuben_zj_top.xml") != null), "challenge stage map " + State());
		Assert.Equal("Cliff Trial", GameFixture.Text(GameFixture.Panel("ui/fuben_zj_top.xml"), "renwzhuanji2"));
		m_Game.Click(GameFixture.Panel("ui/fuben_zj_bottom.xml"), "button_back");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/instance_entry_bottom_chapter.xml") != null), "back to the challenge chapters " + State());
		m_Game.Click(GameFixture.Panel("ui/instance_entry_bottom_chapter.xml"), "instance_juqing");
		Assert.True(m_Game.RunUntil(() => chapterButton(1) != null), "campaign chapters");
		m_Game.Click(chapterButton(1));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/fuben_stage.xml") != null), "stage map");
		UIPanel stage = GameFixture.Panel("ui/fuben_stage.xml");

		m_Game.Click(GameFixture.Panel("ui/fuben_stage_top.xml"), "rank");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/instance_rank.xml") != null), "ranking");
		UIPanel rank = GameFixture.Panel("ui/instance_rank.xml");
		Assert.Equal(2, ((UIList)rank.GetObject("listrank", UIObject.UIObjectType.List)).m_ListElement.Count);
		Assert.Equal("2", GameFixture.Text(rank, "myindex"));
		m_Game.Click(rank, "btnclose");
		Assert.Null(GameFixture.Panel("ui/instance_rank.xml"));

		// the second box glows (claimable); its pop-up's get button claims it
		m_Game.Click(GameFixture.Panel("ui/instance_entry_bottom_stage.xml"), "boxEffect2");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/instance_baoxiang.xml"), "instance_xinbutton");
		Assert.Contains("Star=4", m_Game.Server.WaitFor(1546, 3000, from).ToString());
		Assert.True(m_Game.RunUntil(() => RoleDuplicate.GetChapterInfo(1).m_bBoxOpened[1] && GameFixture.Panel("ui/uigetrewardsforaction.xml") != null), "box opened");
		// the reward shown closes on a tap once revealed
		m_Game.Frames(120);
		m_Game.Click(GameFixture.Panel("ui/uigetrewardsforaction.xml"), "end_bg0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewardsforaction.xml") == null), "reward closed");

		m_Game.Click(Find(stage, o => o.m_UserData is Duplicate.Stage && ((Duplicate.Stage)o.m_UserData).m_uID == 101));
		UIPanel fight = GameFixture.Panel("ui/instance_fight.xml");
		m_Game.Click(fight, FightButton(fight));
		UIPanel buy = GameFixture.Panel("ui/instance_chongzhi.xml");
		Assert.True(buy != null, "buy attempts");
		Assert.Equal("20", GameFixture.Text(buy, "text_num"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(buy, "yes0");
		Assert.True(m_Game.Server.WaitFor(1552, 3000, from) != null, "CS_DupBuyTimes");
		Assert.True(m_Game.RunUntil(() => RoleDuplicate.GetStageInfo(101).m_uUsedBuyCount == 1 && RoleDuplicate.GetStageInfo(101).m_uUsedCountLimit == 0), "attempt bought");
		// with no stamina the fight offers the stamina pill of the store list sent at login; its
		// count box, over the fight screen, buys it (1288)
		m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=5 curcount=0 recovertime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uStrength == 0), "no stamina");
		m_Game.Click(fight, FightButton(fight));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishopselectnum.xml") != null), "stamina pill offered");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_ok");
		Assert.Contains("id=1", m_Game.Server.WaitFor(1288, 3000, from).Fields);
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_cancel");
		m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=5 curcount=60 recovertime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uStrength == 60), "stamina back");
		m_Game.Click(fight, "common_x");
		BackToCity();
	}

	// A three-star stage is swept from its fight screen: CS_DupCleanUp for the attempts
	// left (5; stamina 60 would allow 10), and the runs the reply carried listed.
	[Fact]
	public void SweepListsEachRun()
	{
		m_Game.Server.Replies.Add(Chapter1 + "on 1544\n  SC_DupCleanUpResult Type=1 DefineID=101 Vip=0 Times=$req.Times RewardRate=1 List=[ {Exp=10 Coins=50} {Exp=10 Coins=50} {Exp=10 Coins=50} {Exp=10 Coins=50} {Exp=10 Coins=50} ]\n");
		m_Game.Server.Push("SC_GetCheckPoints Type=1 ChapterID=1 Container=[ {DefineID=101 Star=3} {DefineID=102 Star=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleDuplicate.GetStageInfo(101) != null && RoleDuplicate.GetStageInfo(101).m_uStar == 3), "stars");
		UIPanel fight = OpenStage101();
		Assert.True(fight.GetObject("instance_saodang").m_bVisible);
		int from = m_Game.Server.Received.Count;

		m_Game.Click(fight, "instance_saodang");
		var req = m_Game.Server.WaitFor(1544, 5000, from);
		Assert.True(req != null, "CS_DupCleanUp");
		Assert.Contains("Times=5", req.ToString());
		Assert.Contains("DefineID=101", req.ToString());
		UIPanel sweep = GameFixture.Panel("ui/instance_saodang.xml");
		Assert.NotNull(sweep);
		UIList list = (UIList)sweep.GetObject("list_result", UIObject.UIObjectType.List);
		Assert.True(m_Game.RunUntil(() => list.m_ListElement.Count >= 5, 1200), "runs listed: " + list.m_ListElement.Count);

		m_Game.Click(sweep, "common_x");
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenSaodang>.Instance(false) == null), "sweep closed");
		m_Game.Click(fight, "common_x");
		BackToCity();
	}
	// The bounty tab of the daily missions lists the tasks the login pushed (4358); a paid
	// refresh (CS_MissionXSFresh) replaces them with the reply's list, and a task is taken with a hero.
	[Fact]
	public void BountyTasksListedAndRefreshed()
	{
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btnrichang");
		UIPanel mission = GameFixture.Panel("ui/uimission.xml");
		Assert.NotNull(mission);

		m_Game.Click(mission, "btn_XuanShang");
		UIPanel ui = GameFixture.Panel("ui/uiXuanShangRW.xml");
		Assert.NotNull(ui);
		UIList list = (UIList)ui.GetObject("list_RenWu", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.Equal("#c4bd3d5Hunt the wolves", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_RenwuName")).m_strText);
		Assert.True(list.m_ListElement[0].m_Collection.GetObject("button_ReceiveTask").m_bVisible);
		Assert.Equal("20", GameFixture.Text(ui, "text_RefreshCost"));

		m_Game.Server.Replies.Add("on 4363\n  SC_MissionXSFreshRet errorcode=0 freetime=0 tasklist=[ {taskid=2 finishtime=0 success=false parterlist=[] reward={RewardType=4 DefineID=40001 Count=1}} ]\n");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(ui, "button_RefreshButton");
		Assert.True(m_Game.Server.WaitFor(4363, 3000, from) != null, "CS_MissionXSFresh");
		Assert.True(m_Game.RunUntil(() => MissionManager.m_XuanShangData.tasklist.Count == 1 && MissionManager.m_XuanShangData.tasklist[0].taskid == 2), "refreshed");
		list = (UIList)ui.GetObject("list_RenWu", UIObject.UIObjectType.List);
		Assert.Equal("#cdc4ae5Escort the merchant", ((UIText)list.m_ListElement[0].m_Collection.GetObject("text_RenwuName")).m_strText);

		// The new task taken: its deal screen lists the heroes; the player's hero sent on it (4359).
		m_Game.Click(list.m_ListElement[0].m_Collection.GetObject("button_ReceiveTask"));
		UIPanel deal = GameFixture.Panel("ui/uiXuanShangRWDeal.xml");
		Assert.True(deal != null, "deal screen");
		UIList heroes = (UIList)deal.GetObject("list_Partner", UIObject.UIObjectType.List);
		m_Game.Click(heroes.m_ListElement[0].m_Collection.GetObject("image_Partner_1"));
		Assert.Equal("#cffffffHero", GameFixture.Text(deal, "text_ReadyName_1"));
		m_Game.Server.Replies.Add("on 4359\n  SC_MissionXSRecievRet errorcode=0 taskinfo={taskid=$req.taskid finishtime=4000000000 success=false parterlist=[20001] reward={RewardType=4 DefineID=40001 Count=1}}\n");
		from = m_Game.Server.Received.Count;
		m_Game.Click(deal, "button_StartTask");
		Assert.Contains("parterlist=[r10001] taskid=2", m_Game.Server.WaitFor(4359, 3000, from).ToString());
		Assert.True(m_Game.RunUntil(() => IGameUI<uiXuanShangRWDeal>.Instance(false) == null && MissionManager.m_XuanShangData.tasklist[0].parterlist.Count == 1), "task taken");

		// A task ending a minute from now is still running, not yet to be claimed (the server clock
		// set to 1800000000, a whole 128 s step that a float cannot tell from a minute later).
		long lOldDeviation = RoleInfo.m_serveDeviation;
		try
		{
			m_Game.Server.Push("SC_PlayerComData operate=update datalist=[ {dpos=1002 dnumber=0 dstr=1800000000} ]\nSC_MissionXSInfo freetime=0 tasklist=[ {taskid=2 finishtime=1800000060 success=false parterlist=[20001] reward={RewardType=4 DefineID=40001 Count=1}} ]");
			Assert.True(m_Game.RunUntil(() => MissionManager.m_XuanShangData.tasklist[0].finishtime == 1800000060u), "task running");
			Assert.True(GameFixture.RowObject(list, 0, "image_ReceiveOver").m_bVisible);
			Assert.False(GameFixture.RowObject(list, 0, "button_GetAward").m_bVisible);
		}
		finally
		{
			RoleInfo.m_serveDeviation = lOldDeviation;
		}

		m_Game.Click(mission, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMission>.Instance(false) == null && IGameUI<uiXuanShangRW>.Instance(false) == null), "closed");
	}
	// The star menu's daily entry opens the daily dungeons; each of the daily chapter's
	// stages (the login's 1539) is a row with its fights left and stamina cost.
	// A row's challenge opens its difficulties (config/dup_daliy.csv); one is entered (CS_EnterDup,
	// type 3), fought, and its result screen shows the item the reply carried.
	[Fact]
	public void DailyDungeonFoughtAtChosenDifficulty()
	{
		m_Game.Server.Replies.Add("on 1542" + Fight101.Replace("battletype=1", "battletype=4") +
			"  SC_DupResult Type=3 DefineID=$req.DefineID WinFlag=true Star=3 Exp=50 Coins=500 Items=[ {RewardType=4 DefineID=50001 Count=500} ]\n");
		BattleModesTests.OpenMenu(m_Game, UIStarMenu.MenuType.eRiChang);
		UIPanel ui = GameFixture.Panel("ui/dailyBattle.xml");
		Assert.True(ui != null, "daily screen");
		UIList list = (UIList)ui.GetObject("btn_list", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		UIObjectCollection row = list.m_ListElement[0].m_Collection;
		Assert.Equal("Coin Trial", ((UIText)row.GetObject("rc_name")).m_strText);
		Assert.EndsWith("2", ((UIText)row.GetObject("times_text")).m_strText);
		Assert.Equal("10", ((UIText)row.GetObject("xiaohaoNum_text")).m_strText);

		m_Game.Click(row.GetObject("challenge_button"));
		UIPanel diff = GameFixture.Panel("ui/difficult_chose.xml");
		Assert.True(diff != null, "difficulties");
		UIList levels = (UIList)diff.GetObject("diffChose_list", UIObject.UIObjectType.List);
		Assert.Single(levels.m_ListElement);
		Assert.Equal("x100", ((UIText)levels.m_ListElement[0].m_Collection.GetObject("item_num")).m_strText);
		int from = m_Game.Server.Received.Count;
		m_Game.Click(levels.m_ListElement[0].m_Collection.GetObject("challenge_btn"));
		Assert.Contains("Type=3 DefineID=2001", m_Game.Server.WaitFor(1542, 3000, from).ToString());

		Assert.True(m_Game.RunUntil(() => IGameUI<BattleWinDailyDup>.Instance(false) != null), "result screen");
		Assert.Equal(BattleManager.EBattleType.DupDaily, BattleManager.m_BattleType);
		UIPanel win = GameFixture.Panel("ui/battle_win_daily.xml");
		Assert.Equal("x500", GameFixture.Text(win, "numwupin1"));
		Assert.True(m_Game.RunUntil(() => win.GetObject("numwupin1").m_bVisible), "reward revealed");
		// a tap once it has played (1.5 s) leaves the battle for the city
		Assert.True(m_Game.RunUntil(() => { m_Game.TapAt(20, 700); return IGameUI<BattleWinDailyDup>.Instance(false) == null; }, 300), "result closed");
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && SceneManager.m_CurMapConfig.m_uMapID == SceneManager.MAPID_MAIN && IGameUI<MainBottom>.Instance(false) != null), "main city " + State());
		m_Game.Frames(60);
	}

	// A level-up (pushed 809) shows the level screen with the next functions to open
	// (config/newfunc.csv), then, on a tap, the function that the new level opens
	// (config/OpenFunction.csv); a second tap lets it fade and the screen go.
	[Fact]
	public void LevelUpShowsNewFunction()
	{
		m_Game.Server.Push("SC_LevelUp level=2 createtime=0");
		Assert.True(m_Game.RunUntil(() => IGameUI<UILevelUp>.Instance(false) != null), "level-up screen");
		UIPanel ui = GameFixture.Panel("ui/uilevelup.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(ui, "txt_level_new") == "2"), "levels shown");
		Assert.Equal("1", GameFixture.Text(ui, "txt_level_old"));
		Assert.Equal(2u, RoleInfo.m_uLevel);
		Assert.Equal("Daily Trials", GameFixture.Text(ui, "txt_name1"));
		Assert.Equal("Arena", GameFixture.Text(ui, "txt_name2"));

		m_Game.Click(ui, "shengji_bg");
		UIPanel fun = GameFixture.Panel("ui/uinew_fun.xml");
		Assert.True(fun.m_bVisible);
		Assert.Equal("Daily Trials", GameFixture.Text(fun, "txt_name"));
		m_Game.Frames(60);
		m_Game.Click(ui, "shengji_bg");
		Assert.True(m_Game.RunUntil(() => IGameUI<UILevelUp>.Instance(false) == null, 300), "closed");
	}

	// The function preview (config/newfunc.csv) at the right edge of the campaign's chapter page: a
	// recommended function's row opens its detail, which OK closes; on the stage map a row of a
	// function with no detail page tells its opening level.
	[Fact]
	public void FunctionPreviewRowsOpenDetailOrTellLevel()
	{
		m_Game.Server.Replies.Add(Chapter1);
		UIList list = null;
		OpenChapter1(() =>
		{
			list = (UIList)GameFixture.Panel("ui/ui_newopen.xml").GetObject("elist", UIObject.UIObjectType.List);
			m_Game.ClickRow(list, 0, "ebutton");
			UIPanel detail = GameFixture.Panel("ui/ui_newfuncdetail.xml");
			Assert.True(detail != null, "detail " + State());
			Assert.Equal("Daily Trials", GameFixture.Text(detail, "name_text"));
			m_Game.Click(detail, "okbutton");
			Assert.True(m_Game.RunUntil(() => IGameUI<UINewFunc>.Instance(false) == null, 30), "detail closed " + State());
		});
		Assert.Equal("Guild", GameFixture.RowText(list, 2, "etext"));
		m_Game.ClickRow(list, 2, "ebutton");
		UIObject row = GameFixture.RowObject(list, 2, "ebutton");
		Assert.True(row.m_pOwner.m_fX + row.m_Rect.m_fRight <= UIManager.m_fScreenWidth, "row on the screen");
		Assert.True(GameFixture.TipShown("Guild" + StringManager.GetString("FUNCOPENTIP2") + "15" + StringManager.GetString("FUNCOPENTIP4")), "opening level told");
		BackToCity();
	}

	// Foreign invasion: an invader pushed (1562) waits on the hard chapters (config/foeinvasion.csv);
	// its challenge view fights it (1563), and the result (1564), sent with the recorded fight, counts
	// the challenge and shows the rewards; the fight left, the hard chapters and invaders are back.
	[Fact]
	public void ForeignInvaderChallengedFromHardChapters()
	{
		m_Game.Server.Replies.Add("on 1563" + Fight101.Replace("battletype=1", "battletype=2") +
			"  SC_ChallengeFoeRet FoeID=1001 WinFlag=true Exp=80 FacSkillAddExp=0 Coins=450 Items=[]\n");
		m_Game.Server.Push("SC_FoeInvasionData FoeInfoData=[ {FoeID=1001 ChallengeTime=0} ]");
		Assert.True(m_Game.RunUntil(() => WaidiruqinManage.m_FoeInfoData != null && WaidiruqinManage.m_FoeInfoData.Count == 1), "invaders");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "fuben");
		Assert.Null(IGameUI<FubenWaidiruqin>.Instance(false));
		m_Game.Click(GameFixture.Panel("ui/instance_entry_bottom_chapter.xml"), "instance_kunnan");
		Assert.True(m_Game.RunUntil(() => IGameUI<FubenWaidiruqin>.Instance(false) != null), "invaders panel " + State());
		Assert.Equal(Duplicate.NodeType.ChapterHard, FubenMain.m_LastChapterType);
		UIList list = (UIList)GameFixture.Panel("ui/fuben_waidiruqin.xml").GetObject("list_foe", UIObject.UIObjectType.List);
		UIObjectCollection row = Assert.Single(list.m_ListElement).m_Collection;
		Assert.Contains("Bandit King", ((UIText)row.GetObject("text_name")).m_strText);
		Assert.Equal("6", ((UIText)row.GetObject("text_tili")).m_strText);

		m_Game.Click(row.GetObject("button_challenge"));
		UIPanel view = GameFixture.Panel("ui/uiWaidiTiaozhan.xml");
		Assert.True(view != null, "challenge view " + State());
		Assert.Equal("6", GameFixture.Text(view, "text_Tili"));
		Assert.Equal("1-2", GameFixture.Text(view, "text_AwardNum"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(view, "button_OK");
		Assert.Contains("FoeID=1001", m_Game.Server.WaitFor(1563, 5000, from).Fields);

		Assert.True(m_Game.RunUntil(() => IGameUI<BattleWinDuplicate>.Instance(false) != null), "result screen " + State());
		UIPanel win = GameFixture.Panel("ui/battle_win_duplicate.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "txt_huobi2") == "450" && GameFixture.Text(win, "txt_huobi1") == "80"), "rewards counted up");
		Assert.Equal(1u, WaidiruqinManage.m_FoeInfoData[0].ChallengeTime);
		m_Game.Frames(120);
		m_Game.TapAt(20, 700);
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && IGameUI<FubenWaidiruqin>.Instance(false) != null), "back to the invaders " + State());

		// the formation and back: the stage screen behind falls back on the login's chapter 1
		m_Game.Frames(60);
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/fuben_waidiruqin.xml").GetObject("list_foe", UIObject.UIObjectType.List), 0, "button_challenge");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiWaidiTiaozhan.xml") != null), "challenge view " + State());
		m_Game.Click(GameFixture.Panel("ui/uiWaidiTiaozhan.xml"), "button_Buzhen");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuzhen.xml") != null), "formation " + State());
		m_Game.Click(GameFixture.Panel("ui/uibuzhen.xml"), "btn_close");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiWaidiTiaozhan.xml") != null), "challenge view again " + State());
	}

	// The guide: the guide state (807) leaves step 68 (the level gift) undone, so the next
	// bag update (config/guide.xml) shows it over the top bar; a tap reports it done (808) and closes it.
	[Fact]
	public void GuideStepShownAndReported()
	{
		m_Game.Server.Push("SC_InitGuideData list=[0 0 0]\nSC_InventoryList operate=updateone items=[ {defineid=40001 count=1 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => UIManager.GetPanel("guiderender") != null), "guide step");
		Assert.Equal(68u, GuideManager.m_Guide.m_uGuideID);
		UIPanel guide = UIManager.GetPanel("guiderender");
		Assert.True(m_Game.RunUntil(() => ((UIText)guide.GetObject("guidetext")).m_strText == "Your level gift is ready."), "guide text");
		int from = m_Game.Server.Received.Count;

		m_Game.TapAt(640, 100);
		var req = m_Game.Server.WaitFor(808, 3000, from);
		Assert.True(req != null, "CS_ChangeGuideData");
		Assert.Contains("pos=68", req.ToString());
		Assert.True(m_Game.RunUntil(() => UIManager.GetPanel("guiderender") == null), "guide closed");
		Assert.False(GuideManager.GuideExist(68));
	}

	// A fight the client computes itself: the battle info carries no record; the bandit
	// speaks (config/battle/village_gate.xml), the hero's full rage casts skill 10 (config/skill.csv,
	// result.csv: freeze and rage loss on the bandit, a heal and an attack buff on himself), the
	// Knight beside him is offered their team skill (2203, BattleQTE), and the bandit falls; the win
	// is reported (CS_EndBattle) and the server's answer to it opens the result screen.
	[Fact]
	public void ComputedFightReportsWinAndShowsResult()
	{
		m_Game.Server.Replies.Add(Chapter1 + @"on 1542
  SC_BattleInfo battletype=1 battleid=b101 mapid=1001 config=config/battle/village_gate.xml info={batchData=[
    {camp=0 fighterData=[ {pos=1 name=Hero definedID=20001 hp=1000 anger=100 maxhp=1000 maxanger=100 attrData=[ {atk=100 def=50 mdef=50 skills=[1 10]} ]}
      {pos=2 name=Knight definedID=22001 hp=1000 maxhp=1000 maxanger=100 attrData=[ {atk=100 def=50 mdef=50 skills=[1 2203]} ]} ]}
    {camp=1 fighterData=[ {pos=1 name=Bandit definedID=20001 hp=10 maxhp=10 maxanger=100 attrData=[ {atk=1 def=1 mdef=1 skills=[1]} ]} ]}
  ]}
on 1029
  SC_DupResult Type=1 DefineID=101 WinFlag=true Star=3 Exp=120 Coins=300 Items=[]
");
		UIPanel fight = OpenStage101();
		int from = m_Game.Server.Received.Count;
		m_Game.Click(fight, FightButton(fight));
		Assert.True(m_Game.RunUntil(() => BattleManager.m_State == BattleManager.EBattleState.Fighting), "battle");
		EffectManager.EffectCache drop = EffectManager.m_ListCacheEffect.Find(c => c.m_uID == BattleTop.DROPITEM_EFFECT); // effect.csv row found
		Assert.True(m_Game.RunUntil(() => drop.m_CacheInstance.GetRenderObject() != null), "its art loaded");
		Assert.Equal("None shall pass the gate!", GameFixture.Text(GameFixture.Panel("ui/headtalk.xml"), "text_1"));
		AIFightObject hero = AIManager.m_FightObject[0], bandit = AIManager.m_FightObject[AIManager.SIDE_COUNT];
		Assert.True(m_Game.RunUntil(() => bandit.Freezed()), "bandit frozen");
		// The hit's number is drawn from the damage sheet (uitexture/damage.png), its glyphs on it.
		Assert.True(m_Game.RunUntil(() => DamageNumber.m_ListDamage.Count > 0), "hit number");
		Texture2D sheet = (Texture2D)typeof(DamageNumber).GetField("m_Texture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.True(sheet != null && DamageNumber.m_ListDamage[0].m_Render.TrueForAll(r => r.xMax <= sheet.width && -r.y <= sheet.height), "number on the sheet");
		Assert.Contains(hero.m_ListBuff, b => b.m_Result.m_ResultType == SkillConfig.ResultType.IncAttack);
		Assert.True(m_Game.RunUntil(() => IGameUI<BattleQTE>.Instance(false) != null), "team skill offered " + State());
		m_Game.Click(GameFixture.Panel("ui/battle_qte.xml"), "skillicon");
		Assert.True(BattleQTE.m_bUseQTE);

		Assert.True(m_Game.RunUntil(() => m_Game.Server.Received.Skip(from).Any(r => r.Id == 1029), 1800), "CS_EndBattle " + State() + " round=" + AIManager.m_nRound);
		string end = m_Game.Server.WaitFor(1029, 1000, from).Fields;
		Assert.True(end.StartsWith("battleid=b101 win=true battleround=1 round=1 "), end);
		Assert.Equal(0, AIManager.m_FightObject[AIManager.SIDE_COUNT].m_nHP);
		Assert.True(m_Game.RunUntil(() => IGameUI<BattleWinDuplicate>.Instance(false) != null), "result screen " + State());
		UIPanel win = GameFixture.Panel("ui/battle_win_duplicate.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "txt_huobi2") == "300"), "rewards counted up");

		m_Game.Frames(120);
		m_Game.TapAt(20, 700);
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && IGameUI<BattleWinDuplicate>.Instance(false) == null), "battle left");
		BackToCity();
	}

	// Skipping the tutorial: the account holds a level-30 role on a listed server (273) and
	// the guide state (807) leaves only the skip prompt (step 900) undone, so a new player opening
	// chapter 1 with stage 101 not cleared is asked; "queren" skips every guide (842).
	[Fact]
	public void TutorialSkippedFromPrompt()
	{
		m_Game.Server.Replies.Add(Chapter1);
		m_Game.Server.Push("raw 273 u8:1 i32:1 u32:1 i32:30 str:Veteran i32:0 u32:1\n" +
			"SC_GetCheckPoints Type=1 ChapterID=1 Container=[ {DefineID=101 Star=0} {DefineID=102 Star=0} ]\n" +
			"SC_InitGuideData list=[0 0 8" + string.Concat(Enumerable.Repeat(" 0", 26)) + "]");
		Assert.True(m_Game.RunUntil(() => GuideManager.GuideExist(900) && ISingleton<ServerListParser>.Instance(false).m_ServerInfoList[0].m_nLevel == 30), "state pushed");
		int from = m_Game.Server.Received.Count;

		OpenChapter1();
		UIPanel prompt = GameFixture.Panel("ui/uiskipguide.xml");
		Assert.True(prompt != null, "skip prompt " + State());
		m_Game.Click(prompt, "queren");
		Assert.True(m_Game.Server.WaitFor(842, 3000, from) != null, "CS_SkipAllGuid");
		Assert.Contains("pos=900", m_Game.Server.WaitFor(808, 3000, from).ToString());
		Assert.True(GuideManager.IS_SKIPALLGUIDE);
		Assert.False(GuideManager.GuideExist(900));
		Assert.Null(IGameUI<UIGuideSkip>.Instance(false));
		Assert.Null(GuideManager.m_Guide);
	}
}
