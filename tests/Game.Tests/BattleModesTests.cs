using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Battle modes (jobs 55-60, 64): arena, energy plunder, chronicles, star mining, beasts,
// cross-server war, each entered from the main city's star menu (MainBottom zhengzhan). Star wars
// and angel star (slots 8 and 9, past the ring's m_hideShow) are not reached from the menu.
[Collection("Game")]
public class BattleModesTests
{
	readonly GameFixture m_Game;
	readonly ITestOutputHelper m_Out;

	public BattleModesTests(GameFixture game, ITestOutputHelper output)
	{
		m_Game = game;
		m_Game.ToMainCity();
		m_Out = output;
	}

	// MainBottom zhengzhan opens the star menu; its ring is turned to the entry and the entry tapped.
	internal static void OpenMenu(GameFixture game, UIStarMenu.MenuType type)
	{
		game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhengzhan");
		Assert.True(game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null, 30), "star menu");
		IGameUI<UIStarMenu>.Instance(false).showTypeBtn(type, 0f);
		game.Frames(2);
		game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "icon" + (int)type);
		Assert.True(game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) == null, 60), "entry opened");
	}

	internal static void AssertMainCity()
	{
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
		Assert.Null(IGameUI<UIStarMenu>.Instance(false));
	}

	// The arena lists its opponents with the player's own rank; challenging the first one
	// wins, and the result screen shows the rank going from 2 to 1.
	[Fact]
	public void ArenaListsOpponentsAndChallengeRaisesRank()
	{
		m_Game.Server.Replies.Add(@"
on 4609
  SC_ArenaPlayerList List=[
    {Rank=1 PlayerID=p1 Robot=true Name=Alpha Level=20 Color=1 Model=20001 Power=5000 Msg=Hi}
    {Rank=2 PlayerID=r10001 Robot=false Name=Hero10001 Level=1 Color=1 Model=20001 Power=1000}
    {Rank=3 PlayerID=p3 Robot=true Name=Gamma Level=5 Color=1 Model=20001 Power=800}
  ]
on 4611
  SC_ArenaEnterBattle WinFlag=1 PreRank=2 PostRank=1 CleanUp=false FacSkillAddExp=0 Reward=[] Cardreward=[]
");
		int from = m_Game.Server.Received.Count;
		OpenMenu(m_Game, UIStarMenu.MenuType.eJingji);
		UIPanel arena = GameFixture.Panel("ui/uiarena.xml");
		Assert.NotNull(arena);
		m_Game.Server.WaitFor(4609, 5000, from);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(arena, "txt_cur_rank") == "2", 200), "own rank");
		Assert.Equal("Alpha", GameFixture.RowText(arena, "list_players", 0, "txt_name_0"));
		Assert.Equal("Gamma", GameFixture.RowText(arena, "list_players", 0, "txt_name_2"));
		// Alpha's message floats up in a bubble over its slot
		Assert.True(m_Game.RunUntil(() => GameFixture.RowObject(arena, "list_players", 0, "txt_message_0").m_bVisible, 200), "message bubble");
		Assert.Equal("Hi", GameFixture.RowText(arena, "list_players", 0, "txt_message_0"));

		UIObject3D o3 = (UIObject3D)GameFixture.RowObject(arena, "list_players", 0, "partner3d_0");
		m_Game.Click(o3);
		ReceivedRequest req = m_Game.Server.WaitFor(4611, 5000, from);
		Assert.Contains("TargetID=p1", req.Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIArenaWin>.Instance(false) != null, 200), "win screen");
		Assert.Equal(1u, ArenaManager.m_nCurRank);
		Assert.Equal(2u, ArenaManager.m_nOldRank);
		UIPanel win = GameFixture.Panel("ui/uiarenawin.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "txt_rank_cur") == "1", 300), "new rank shown");
		Assert.Equal("2", GameFixture.Text(win, "txt_rank_old"));

		// A tap anywhere leaves the result once it has counted up; then the arena's close.
		m_Game.TapUntil(() => IGameUI<UIArenaWin>.Instance(false) == null, "result closed");
		CloseArena();
	}

	void CloseArena()
	{
		if (IGameUI<UIArena>.Instance(false) != null)
			m_Game.Click(GameFixture.Panel("ui/uiarena.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null, 30), "back to the star menu");
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "btnclose");
		m_Game.Frames(3);
		GameFixture.Dump(m_Out, "end");
		AssertMainCity();
	}

	void CloseToMenuThenMain(string strLayout, string strClose)
	{
		m_Game.Click(GameFixture.Panel(strLayout), strClose);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null, 30), "back to the star menu");
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "btnclose");
		m_Game.Frames(3);
		GameFixture.Dump(m_Out, "end");
		AssertMainCity();
	}

	// Star mining opens the player's own star; its six lands and patrol count from the
	// server are held by the screen and shown. A tap on land 1 (open, not mined) opens its boss
	// (config/jdxl.csv), whose challenge (2055) wins the land's rewards; a tap on land 2 (mined,
	// 100 s left) asks for its patrol (2050), whose time shows.
	[Fact]
	public void StarMiningShowsOwnStar()
	{
		m_Game.Server.Replies.Add(@"
on 2048
  SC_OpenJdxl targetid=r10001 isOpenUI=1 friendtimes=3 openui=1 landlist=[
    {landid=1 open=1 gain=0 lefttime=0 bd=0 guid=g1 xltype=0 timetype=0}
    {landid=2 open=1 gain=1 lefttime=100 bd=0 guid=g2 xltype=0 timetype=1}
    {landid=3 open=1 gain=1 lefttime=0 bd=0 guid=g3 xltype=0 timetype=0}
    {landid=4 open=0 gain=0 lefttime=0 bd=0 guid=g4 xltype=0 timetype=0}
    {landid=5 open=1 gain=1 lefttime=-1 bd=0 guid=g5 xltype=0 timetype=0}
    {landid=6 open=0 gain=0 lefttime=0 bd=0 guid=g6 xltype=0 timetype=0}
  ]
on 2055
  SC_GainJinDi landid=$req.landid RewardList=[ {RewardType=52 defineid=0 count=200 extinfo=""""} ]
on 2050
  SC_OpenJdxlLand landid=$req.landid lefttime=100 nexttime=0 bd=0 wjdefineid=20201 eventlist=[ {time=0 id=7 playername="""" bdevent=1 defineid=0 num=0} ] guid=g2 tplevel=1 timetype=1 enclist=[]
");
		int from = m_Game.Server.Received.Count;
		OpenMenu(m_Game, UIStarMenu.MenuType.eKaicai);
		Assert.NotNull(m_Game.Server.WaitFor(2048, 5000, from));
		UIStar star = IGameUI<UIStar>.Instance(false);
		Assert.True(m_Game.RunUntil(() => star.m_selfStarInfo != null && star.m_selfStarInfo.m_landlist.Count == 6, 200), "own star's six lands");
		Assert.Equal(1, star.m_selfStarInfo.m_landlist[0].m_open);
		Assert.Equal(UIStarShowType.UIStarShowType_self, StarManage.m_showUiByType);
		UIPanel panel = GameFixture.Panel("ui/uistar.xml");
		Assert.EndsWith(" #C3", GameFixture.Text(panel, "zhengyatimes"));
		// land 5 (no techs in keji.csv) with no patrol: its rewards (jdxl.csv 5) list, and a hero
		// picked for its patrol shows his line, whose count follows the option chosen
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=s1 defineid=22001 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		m_Game.Click(panel.GetObject("star_image_4", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistaraddkaicai.xml") != null && RolePartner.GetPlayerPartner("s1") != null, 30), "land 5");
		Assert.Equal(2, ((UIList)GameFixture.Panel("ui/uistaraddkaicai.xml").GetObject("awardsList", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(GameFixture.Panel("ui/uistaraddkaicai.xml"), "star_addkaicai");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarAddXunLuolist.xml") != null, 30), "hero picker");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uistarAddXunLuolist.xml").GetObject("chooseHeroList"), 0, "icon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarXunLuo.xml") != null, 30), "patrol screen");
		UIPanel patrol = GameFixture.Panel("ui/uistarXunLuo.xml");
		m_Game.Click(patrol.GetObject("select_2", UIObject.UIObjectType.Button));
		Assert.Equal("x(2-3)", GameFixture.RowText(patrol, "awardsList", 0, "num"));
		m_Game.Click(patrol, "btnclose");
		m_Game.Click(GameFixture.Panel("ui/uistaraddkaicai.xml"), "btnclose");
		m_Game.Server.Push("SC_InventoryPartnerList operate=remove items=[ {uuid=s1} ]");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistaraddkaicai.xml") == null && RolePartner.GetPlayerPartner("s1") == null, 30), "back to the star");
		// The explore button (a 3D control) asks for exploration (2098); the one-key collect (2061,
		// below the money bar) shows the gains, whose confirm takes them (2063).
		int before = m_Game.Server.Received.Count;
		m_Game.Server.Replies.Add("on 2098\n  SC_JDPU_OpenUI isOpenUI=1 freeScanCount=1\non 2106\n  SC_JDPU_GetMyYaoqinglist yaoqingList=[ {defineid=1 starId=7 EndCDSec=60} ] playerList=[ {playerid=p2 name=Beta icon=0 color=1 power=900} ]\non 2106\n  SC_JDPU_GetMyYaoqinglist yaoqingList=[] playerList=[]");
		m_Game.Click(panel, "tansuo");
		Assert.NotNull(m_Game.Server.WaitFor(2098, 3000, before));
		// the exploration opens; its win closes on a tap, an invite's accept sends 2108, and closing the
		// invites asks for them again (none left)
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistartansuo.xml") != null, 100), "exploration");
		// a scan (2100) finds the Wreck (jdxl_pub.csv 1): its tips show the star's first rewards, whose
		// icon opens the info over the tips; a tap outside closes the info only, and the tips' close
		// gives up the star (2103)
		m_Game.Server.Replies.Add("on 2100\n  SC_JDPU_ScanOnce freeScanCount=0 useUnBind=20 ScanStarId=5 defineid=1 EndCDSec=0 itemList=[] playerList=[]");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uistartansuo.xml").GetObject("starmenu"), 0, "tansuo");
		Assert.NotNull(m_Game.Server.WaitFor(2100, 3000, before));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistartansuotips.xml") != null, 600), "scan tips");
		UIPanel tips = GameFixture.Panel("ui/uistartansuotips.xml");
		Assert.EndsWith("Wreck", GameFixture.Text(tips, "xqname"));
		Assert.Equal("x300", GameFixture.Text(tips, "txt_num0"));
		m_Game.Click(tips, "icon_item0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") != null, 30), "award's info");
		m_Game.TapAt(640, 700);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") == null, 30), "info closes");
		Assert.NotNull(IGameUI<UIStarTanSuoTips>.Instance(false));
		m_Game.Click(tips, "btnclose");
		Assert.Contains("ScanStarId=5", m_Game.Server.WaitFor(2103, 3000, before).Fields);
		Assert.Null(IGameUI<UIStarTanSuoTips>.Instance(false));
		m_Game.Server.Push("SC_JDPU_EndBattle WinFlag=true exp=10 bind=20 Reward=[]");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarKaiCaiZhanLingWin>.Instance(false) != null, 100), "explore win");
		m_Game.TapUntil(() => IGameUI<UIStarKaiCaiZhanLingWin>.Instance(false) == null, "explore win closed");
		m_Game.Click(GameFixture.Panel("ui/uistartansuo.xml"), "star_yaoqing");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarkaicaiyaoqing.xml") != null, 100), "invites");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uistarkaicaiyaoqing.xml").GetObject("firend"), 0, "tongyi");
		Assert.Contains("starId=7", m_Game.Server.WaitFor(2108, 3000, before).Fields);
		m_Game.Click(GameFixture.Panel("ui/uistarkaicaiyaoqing.xml"), "btnclose");
		// with another player's star held (40), the tips' take key asks over the tips first, and the
		// box's first button takes the scanned star (2103, isOpenUI 2) and closes both
		m_Game.Server.Push("SC_JDPU_OpenUI isOpenUI=0 freeScanCount=1 ScanStarId=40");
		m_Game.Server.Replies.Add("on 2100\n  SC_JDPU_ScanOnce freeScanCount=0 useUnBind=20 ScanStarId=6 defineid=1 EndCDSec=0 itemList=[] playerList=[]");
		Assert.True(m_Game.RunUntil(() => StarManage.m_starSveverData.ScanStarId == 40, 100), "star held");
		int scan = m_Game.Server.Received.Count;
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uistartansuo.xml").GetObject("starmenu"), 0, "tansuo");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistartansuotips.xml") != null, 600), "scan tips again");
		tips = GameFixture.Panel("ui/uistartansuotips.xml");
		Assert.Equal("Occupy", GameFixture.Text(tips, "kaicaitxt"));
		m_Game.Click(tips, "kaicai");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null, 30), "take asks");
		UIPanel box = GameFixture.Panel("ui/uimessagebox.xml");
		Assert.Equal("Leave the star you occupy for this one?", GameFixture.Text(box, "txtcontent"));
		Assert.Equal("Occupy", GameFixture.Text(box, "btntext0"));
		m_Game.Click(box, "btn0");
		CS_JDPU_SaveScanStar take = (CS_JDPU_SaveScanStar)m_Game.Server.WaitFor(2103, 3000, scan).Packet;
		Assert.Equal(6, (int)take.ScanStarId);
		Assert.Equal(2, (int)take.isOpenUI);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarTanSuoTips>.Instance(false) == null && IGameUI<UIMessageBox>.Instance(false) == null, 30), "tips and box closed");
		m_Game.Click(GameFixture.Panel("ui/uistartansuo.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistartansuo.xml") == null, 30), "back to the star");
		m_Game.Server.Replies.Add("on 2061\n  SC_JdxlShowAllEnc enclist=[ {RewardType=52 defineid=0 count=300 extinfo=\"\"} ]");
		m_Game.Click(panel, "onekeyget");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistaronekeyget.xml") != null), "gains shown");
		m_Game.Click(GameFixture.Panel("ui/uistaronekeyget.xml"), "sureBtn");
		Assert.NotNull(m_Game.Server.WaitFor(2063, 3000, from));
		if (GameFixture.Panel("ui/uistaronekeyget.xml") != null)
			m_Game.Click(GameFixture.Panel("ui/uistaronekeyget.xml"), "btnclose");

		m_Game.Click(panel.GetObject("star_image_0", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarZhanLing>.Instance(false) != null, 30), "occupy screen");
		UIPanel occupy = GameFixture.Panel("ui/uistargongzhan.xml");
		Assert.EndsWith("Star Archer", GameFixture.Text(occupy, "bossName"));
		m_Game.Click(occupy, "tiaozhan");
		Assert.Contains("landid=1", m_Game.Server.WaitFor(2055, 5000, from).Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<StarBattleWin>.Instance(false) != null, 200), "land won");
		Assert.Equal("X200", GameFixture.Text(GameFixture.Panel("ui/starBattlewin.xml"), "itmeNum_0"));
		m_Game.TapUntil(() => IGameUI<StarBattleWin>.Instance(false) == null, "result closed");
		if (IGameUI<UIStarZhanLing>.Instance(false) != null)
			m_Game.Click(occupy, "btnclose");
		// a locked land asks for the one before it
		m_Game.Click(panel.GetObject("star_image_3", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("Take Fire Star first."), 30), "locked land");

		m_Game.Click(panel.GetObject("star_image_1", UIObject.UIObjectType.Icon));
		Assert.Contains("landid=2", m_Game.Server.WaitFor(2050, 5000, from).Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarXunLuoCheck>.Instance(false) != null, 200), "patrol view");
		Assert.NotEqual("", GameFixture.Text(GameFixture.Panel("ui/uistarXunLuoCheck.xml"), "xunluozhongtime") ?? "");
		// the patrolling Archer's model (render.csv 20201) and the riot (jdxlevent.csv type 3) in the events
		Assert.NotNull(IGameUI<UIStarXunLuoCheck>.Instance(false).m_ObjectRender);
		Assert.Contains("A riot broke out on the patrol of", GameFixture.RowText(GameFixture.Panel("ui/uistarXunLuoCheck.xml"), "awardsTipsList", 0, "tips"));
		// land 2's techs (keji.csv 3, 4; none studied at login): Deep Drill is studied (2096), and
		// with it at level 1 Rich Vein can be studied too
		m_Game.Server.Replies.Add("on 2096\n  SC_Jdxl_UpLevel defineid=$req.defineid level=1");
		m_Game.Click(GameFixture.Panel("ui/uistarXunLuoCheck.xml"), "star_keji");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarkeji.xml") != null), "techs");
		UIList techs = (UIList)GameFixture.Panel("ui/uistarkeji.xml").GetObject("kejiList", UIObject.UIObjectType.List);
		Assert.False(GameFixture.RowObject(techs, 1, "xuxi").m_bVisible);
		m_Game.ClickRow(techs, 0, "xuxi");
		Assert.Contains("defineid=3", m_Game.Server.WaitFor(2096, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => StarManage.GetKeJiLevel(3) == 1 && GameFixture.RowObject(techs, 1, "xuxi").m_bVisible), "Rich Vein open");
		from = m_Game.Server.Received.Count;
		m_Game.ClickRow(techs, 1, "xuxi");
		Assert.Contains("defineid=4", m_Game.Server.WaitFor(2096, 3000, from).Fields);
		m_Game.Server.Push(System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_Jdxl_kejiList .*").Value);
		m_Game.ToMainCity();
		AssertMainCity();
	}

	// One-key mining (the star screen's onekeyKaiCai): a land's patrol type chosen there opens no
	// patrol screen; the server's answers to a save (2066) and a start (2068) say so.
	[Fact]
	public void StarOneKeyMiningTips()
	{
		m_Game.Server.Replies.Add(@"
on 2048
  SC_OpenJdxl targetid=r10001 isOpenUI=1 friendtimes=3 openui=1 landlist=[
    {landid=1 open=1 gain=1 lefttime=-1 bd=0 guid=g1 xltype=0 timetype=0}
  ]
");
		OpenMenu(m_Game, UIStarMenu.MenuType.eKaicai);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStar>.Instance(false) != null && IGameUI<UIStar>.Instance(false).m_selfStarInfo != null && IGameUI<UIStar>.Instance(false).m_selfStarInfo.m_landlist.Count == 1, 200), "own star");
		// an earlier test's tip over the key goes first
		m_Game.RunUntil(() => IGameUI<UITipsMessage>.Instance(false) == null, 600);
		m_Game.Click(GameFixture.Panel("ui/uistar.xml"), "onekeyKaiCai");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarOneKeyKaiCai>.Instance(false) != null, 30), "one-key mining");
		UIPanel onekey = GameFixture.Panel("ui/uistaronekeykaicai.xml");
		UIList lands = (UIList)onekey.GetObject("partnerList");
		m_Game.Settle(lands);
		m_Game.Click(lands.m_ListElement[0].m_Collection.GetObject("xunluoVipBtn", UIObject.UIObjectType.Button));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarXunLuoVipType>.Instance(false) != null, 30), "patrol types");
		m_Game.Click(GameFixture.Panel("ui/uistarxunluotype.xml"), "queren");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarXunLuoVipType>.Instance(false) == null, 30), "type chosen");
		Assert.Null(IGameUI<UIStarXunLuo>.Instance(false));
		m_Game.Server.Push("SC_JdxlSaveReocrd");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("Mining plan saved.")), "saved");
		m_Game.Server.Push("SC_JdxlYiJiXiuLian");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("Mining started.") && IGameUI<UIStarOneKeyKaiCai>.Instance(false) == null), "started");
		m_Game.ToMainCity();
		AssertMainCity();
	}

	// The beast list shows the player's own beast with its name, level and HP, and a
	// rival's beast beside it; a tap on the rival's beast opens it; attacking without a token
	// sends nothing (the token purchase is offered instead), with tokens it sends the attack
	// (5893), whose damage shows with both ranks risen, each on its own row.
	[Fact]
	public void BeastsListOwnBeast()
	{
		m_Game.Server.Replies.Add(@"
on 5891
  SC_MonsterUpRequestListRet errorcode=0 uplist=[
    {upid=1 ownerid=r10001 shared=0 maxhp=1000 curhp=600 ownername=Hero10001 cretime=$TIME monsterlevel=12 onwerdefid=20001}
    {upid=1 ownerid=p2 shared=1 maxhp=2000 curhp=1500 ownername=Rival cretime=$TIME monsterlevel=14 onwerdefid=20001}
  ]
on 5893
  SC_MonsterUpRequestPkRet errorcode=0 ownerid=$req.ownerid hurthp=700 getmoney=10 getgx=5 getzg=3 oldGXrank=5 newGXrank=3 oldSHrank=4 newSHrank=2 win=true
");
		int from = m_Game.Server.Received.Count;
		OpenMenu(m_Game, UIStarMenu.MenuType.eYushou);
		Assert.NotNull(m_Game.Server.WaitFor(5891, 5000, from));
		UIPanel panel = GameFixture.Panel("ui/uianimalsincoming.xml");
		UIList beasts = (UIList)panel.GetObject("mymonsterList", UIObject.UIObjectType.List);
		Assert.True(m_Game.RunUntil(() => UIAnimalsBattleManager.m_mySelfMonsterinfo != null && beasts.m_ListElement.Count == 1, 200), "own beast");
		Assert.Equal(600u, UIAnimalsBattleManager.m_mySelfMonsterinfo.m_curhp);
		Assert.Equal("600/1000", GameFixture.RowText(panel, "mymonsterList", 0, "progresstxt_0"));
		Assert.EndsWith("LV12.Wolf King", GameFixture.RowText(panel, "mymonsterList", 0, "bossname_0"));

		m_Game.Settle(beasts);
		m_Game.Click(beasts.m_ListElement[0].m_Collection.GetObject("hallo_1", UIObject.UIObjectType.Object3D));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsBossInfo>.Instance(false) != null, 30), "rival's beast");
		Assert.Equal("Rival", UIAnimalsBattleManager.m_showPKBossInfo.m_ownername);
		UIPanel info = GameFixture.Panel("ui/uianimalsBossInfo.xml");
		uint uTokens = RoleInfo.m_uZTLing;
		try
		{
			m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=9 curcount=0 recovertime=0} ]");
			Assert.True(m_Game.RunUntil(() => RoleInfo.m_uZTLing == 0, 200), "no token");
			m_Game.Click(info, "gongjie1");
			Assert.Null(m_Game.Server.WaitFor(5893, 300, from));

			m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=9 curcount=3 recovertime=0} ]");
			Assert.True(m_Game.RunUntil(() => RoleInfo.m_uZTLing == 3, 200), "tokens");
			m_Game.Click(info, "gongjie1");
			ReceivedRequest req = m_Game.Server.WaitFor(5893, 5000, from);
			Assert.Contains("ownerid=p2", req.Fields);
			Assert.Contains("pvmtype=1", req.Fields);
			Assert.True(m_Game.RunUntil(() => IGameUI<AnimalsBattleWin>.Instance(false) != null, 200), "result");
			UIPanel win = GameFixture.Panel("ui/battleAnimalswin.xml");
			Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "shanghai_num") == "700", 300), "damage counted up");
			Assert.Equal(new[] { "5", "3", "4", "2" }, new[] { GameFixture.Text(win, "paihang2_1"), GameFixture.Text(win, "paihang2_3"), GameFixture.Text(win, "paihang3_1"), GameFixture.Text(win, "paihang3_3") });
			m_Game.TapUntil(() => IGameUI<AnimalsBattleWin>.Instance(false) == null, "result closed");
		}
		finally
		{
			RoleInfo.m_uZTLing = uTokens;
		}
		m_Game.ToMainCity();
		AssertMainCity();
	}

	// The module list the server pushed last, as a push line (ModuleManager takes each push whole).
	static string ModulePush(int nExtraOpen)
	{
		string items = string.Join(" ", ModuleManager.m_listModule.Where(m => m.moduleEnum != nExtraOpen).Select(m => "{moduleEnum=" + m.moduleEnum + " isopen=" + (m.isopen ? "true" : "false") + "}"));
		if (nExtraOpen > 0)
			items += " {moduleEnum=" + nExtraOpen + " isopen=true}";
		return "SC_ModouleOpenStatue ModuleStatueList=[ " + items + " ]";
	}

	// The cross-server war's star-menu slot shows once its module is open; the screen
	// takes the camp, score and rank the server sends; an event whose dates have passed shows as
	// ended (no countdown). An open one lets a player with no camp take one; the arena's rank
	// rewards show the champion's pack.
	[Fact]
	public void ServiceWarShowsOwnStanding()
	{
		m_Game.Server.Replies.Add(@"
on 10496
  SC_OpenKFDlg begintime=1 endtime=2 arenabegintime=1 arenaendtime=2 camp=2 battletimes=5 arenatimes=3 jifen=340 buytimes=0 buyarenatimes=0 sortno=9 wintimes=4 playerlist=[] sortfirst=[]
");
		string restore = ModulePush(0);
		const string HERO_LEVEL = "SC_InventoryPartnerList operate=updateone items=[ {uuid=r10001 defineid=20001 level=LEVEL curexp=0 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=1000 atk=100 def=50 mdef=50}} ]";
		long lOldDeviation = RoleInfo.m_serveDeviation;
		m_Game.Server.Push(ModulePush((int)EModule.KFJF));
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.KFJF), 200), "module open");
		try
		{
			int from = m_Game.Server.Received.Count;
			OpenMenu(m_Game, UIStarMenu.MenuType.eServiceWar);
			Assert.NotNull(IGameUI<UIServiceWarMain>.Instance(false));
			Assert.True(m_Game.RunUntil(() => ServiceWarManager.m_uScore == 340, 200), "own standing");
			Assert.Equal(2, (int)ServiceWarManager.m_nCamp);
			Assert.Equal(9u, ServiceWarManager.m_uRank);
			Assert.Equal(4u, ServiceWarManager.m_uWinTimes);
			Assert.Equal("", GameFixture.Text(GameFixture.Panel("ui/uiservice_war_main.xml"), "txt_war_time1") ?? "");
			CloseToMenuThenMain("ui/uiservice_war_main.xml", "btn_close");

			// The war open now, at noon of the server's day (common-data slot 1003), and
			// no camp yet: the vanguard entry offers the camps; the one taken is sent (10498) and
			// the war screen shows the refresh cost of config/crosswar.csv.
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			string open = "SC_OpenKFDlg begintime=" + (now - 3600) + " endtime=" + (now + 86400) + " arenabegintime=1 arenaendtime=2 camp=CAMP battletimes=5 arenatimes=3 jifen=340 buytimes=0 buyarenatimes=0 sortno=9 wintimes=4 playerlist=[ {name=Ann playerId=p9 gsid=2 servername=North camp=1 model=20001 color=1 jifen=300 zdl=900 formationshow=\"\"} ] sortfirst=[]";
			m_Game.Server.Replies.Add("on 10496\n  " + open.Replace("CAMP", "0") + "\non 10496\n  " + open.Replace("CAMP", "2"));
			m_Game.Server.Push("SC_PlayerComData operate=update datalist=[ {dpos=1003 dnumber=0 dstr=\"" + DateTime.Now.ToString("yyyy-MM-dd") + " 12:00:00\"} ]");
			Assert.True(m_Game.RunUntil(() => RoleInfo.getServerDateTimeNow().Hour == 12, 200), "server noon");
			from = m_Game.Server.Received.Count;
			OpenMenu(m_Game, UIStarMenu.MenuType.eServiceWar);
			Assert.True(m_Game.RunUntil(() => ServiceWarManager.m_nEndTime > now, 200), "war open");
			// an arena invitation (10525) goes on a tap
			m_Game.Server.Push("SC_KFArenaInvite inviterank=5 gsid=2 servername=North");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIServiceWarInvite>.Instance(false) != null, 100), "invitation");
			m_Game.TapUntil(() => IGameUI<UIServiceWarInvite>.Instance(false) == null, "invitation closed");
			// while the war runs its effect stands in for the entry's button
			m_Game.Click(GameFixture.Panel("ui/uiservice_war_main.xml"), "effect_war1");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIServiceWarSelCamp>.Instance(false) != null, 30), "camp choice");
			m_Game.Click(GameFixture.Panel("ui/uiservice_war_sel_camp.xml"), "image_type_2");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null, 30), "confirm");
			m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
			Assert.Contains("camp=2", m_Game.Server.WaitFor(10498, 5000, from).Fields);
			Assert.True(m_Game.RunUntil(() => IGameUI<UIServiceWar1>.Instance(false) != null && ServiceWarManager.m_nCamp == 2, 200), "war screen");
			Assert.True(m_Game.RunUntil(() => (GameFixture.Text(GameFixture.Panel("ui/uiservice_war1.xml"), "txt_refresh_cost") ?? "").EndsWith("20"), 200), "refresh cost");
			// the opponent tapped: a level-1 player is refused; a won fight's result (10500) goes on a tap
			m_Game.Click(GameFixture.Panel("ui/uiservice_war1.xml"), "obj_target");
			Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("SERVICE_WAR_LEVEL_LIMIT")), 100), "opponent tapped");
			m_Game.Server.Push("SC_KFBattle targetId=p9 win=1 jifen=360 wintimes=5 reward=[ {RewardType=65 defineid=0 count=20 extinfo=\"\"} ]");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIServiceWarWin>.Instance(false) != null, 100), "fight result");
			m_Game.TapUntil(() => IGameUI<UIServiceWarWin>.Instance(false) == null, "result closed");
			// VIP 0 may buy one attempt (viptimes.csv uKFTimesBuy): add times offers it, not the charge box
			m_Game.Click(GameFixture.Panel("ui/uiservice_war1.xml"), "btn_add_times");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIServiceWarAddTimes>.Instance(false) != null, 30), "add times");
			m_Game.ToMainCity();

			OpenMenu(m_Game, UIStarMenu.MenuType.eServiceWar);
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiservice_war_main.xml") != null, 200), "war main screen");
			// the arena's rank rewards (10520): the champion's first reward, a pack
			// (config/crosskingallreward.csv), opens its gift view
			m_Game.Server.Replies.Add("on 10520\n  SC_KFOpenArenaSortEnc cangetlist=[] getenclist=[] arenasortlist=[ {rank=1 playerId=p1 name=Champ gsid=1 servername=Local} ]\n");
			m_Game.Server.Replies.Add("on 10508\n  SC_KFArenaSelectPlayer rank=5 kfarenalist=[ {playerId=p1 name=Ada gsid=1 servername=Local level=70 rank=1 zdl=9000 icon=0 model=20001 color=1} {playerId=p2 name=Bo gsid=1 servername=Local level=70 rank=2 zdl=8000 icon=0 model=20001 color=1} {playerId=p3 name=Cy gsid=1 servername=Local level=70 rank=3 zdl=7000 icon=0 model=20001 color=1} {playerId=p4 name=Dee gsid=1 servername=Local level=70 rank=4 zdl=6000 icon=0 model=20001 color=1} ]\n");
			m_Game.Click(GameFixture.Panel("ui/uiservice_war_main.xml"), "btn_war2");
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiservice_war2.xml") != null, 30), "arena screen");
			// the arena lists its four opponents (the podium and a row of one); with the arena open
			// (10527) and the role at level 60 the fourth's model is challenged (10510)
			UIList players = (UIList)GameFixture.Panel("ui/uiservice_war2.xml").GetObject("list_players");
			Assert.True(m_Game.RunUntil(() => players.m_ListElement.Count == 2 && GameFixture.RowText(players, 1, "txt_name_0") == "Dee", 200), "four opponents");
			m_Game.Server.Push("SC_KFEnterGameInit begintime=1 endtime=2 arenabegintime=" + (now - 3600) + " arenaendtime=" + (now + 86400) + " battletimes=5 arenatimes=3 camp=2 wintimes=4 getlist=[]");
			m_Game.Server.Push(HERO_LEVEL.Replace("LEVEL", "60"));
			Assert.True(m_Game.RunUntil(() => RoleInfo.m_uLevel == 60 && ServiceWarManager.m_nArenaEndTime > now, 200), "arena open, level 60");
			from = m_Game.Server.Received.Count;
			m_Game.ClickRow(players, 1, "partner3d_0");
			Assert.Contains("targetId=p4", m_Game.Server.WaitFor(10510, 3000, from).Fields);
			m_Game.Click(GameFixture.Panel("ui/uiservice_war2.xml"), "btn_reward");
			UIList enc = (UIList)GameFixture.Panel("ui/uiservice_war_enc2.xml").GetObject("list_enc");
			Assert.True(m_Game.RunUntil(() => enc.m_ListElement.Count == 1, 200), "rank rewards");
			m_Game.ClickRow(enc, 0, "icon_enc");
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigift_view.xml") != null, 30), "gift view");
			m_Game.ToMainCity();
		}
		finally
		{
			RoleInfo.m_ComDatalist.RemoveAll(d => d.dpos == 1003);
			RoleInfo.m_serveDeviation = lOldDeviation;
			m_Game.Server.Push(restore + "\n" + HERO_LEVEL.Replace("LEVEL", "1"));
			m_Game.RunUntil(() => !ModuleManager.GetModuleState(EModule.KFJF), 200);
		}
	}

	// The star menu's chronicles entry: the run's state comes back (login.txt's new run, on floor
	// 1) and the floor's map loads (config/sjzdmonster.csv: floor 1 is on map 2101), then the
	// chronicles screen opens.
	UIPanel EnterChronicles()
	{
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhengzhan");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null, 30), "star menu");
		IGameUI<UIStarMenu>.Instance(false).showTypeBtn(UIStarMenu.MenuType.eSuiluan, 0f);
		m_Game.Frames(2);
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "icon" + (int)UIStarMenu.MenuType.eSuiluan);
		Assert.NotNull(m_Game.Server.WaitFor(6400, 5000, from));
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuan>.Instance(false) != null, 900), "chronicles screen");
		Assert.Equal(2101u, SceneManager.m_CurMapConfig.m_uMapID);
		return GameFixture.Panel("ui/uisuiluan.xml");
	}

	// Leaving loads the main city again and returns to the star menu, which is then closed.
	void LeaveChronicles(UIPanel suiluan)
	{
		m_Game.Click(suiluan, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuan>.Instance(false) == null && IGameUI<UIStarMenu>.Instance(false) != null, 900), "back to the star menu");
		Assert.Equal(120u, SceneManager.m_CurMapConfig.m_uMapID);
		m_Game.ToMainCity();
		AssertMainCity();
	}

	// Chronicles: a new account's run shows floor 1; the floor, stars and resets the server
	// then sends are held, and the chronicles screen shows the stars left. Floor 1's fight (config/sjzdmonster.csv: 200 gold
	// and 50 silver) is won with a 60 gold bonus; the three buffs offered then show their values;
	// the run's chests show what they hold.
	[Fact]
	public void ChroniclesEnterShowsRunState()
	{
		m_Game.Server.Replies.Add(@"
on 6402
  SC_SjzdSendBattWin curstar=3 maxstar=3 leftstar=8 curlevel=2 starnum=[] enclist=[ {enctype=52 num=260 baoji=0} {enctype=62 num=50 baoji=0} ]
  SC_ChooseProp attrlist=[ {defineid=1 consume=3} {defineid=2 consume=3} {defineid=3 consume=9} ]
");
		UIPanel suiluan = EnterChronicles();
		Assert.Equal(1u, SuiLuanManager.m_nCurPass);
		Assert.Contains("Bandit Chief", GameFixture.RowText(suiluan, "list_content", 0, "txt_name"));
		Assert.Equal("0/0", GameFixture.Text(suiluan, "txt_last_star"));
		m_Game.Server.Push("SC_OpenSjzd currlevel=1 totalstar=12 todaylevel=4 lastlevel=6 todaystar=9 leftstar=5 freetimes=1 unfreetimes=2 done=1 fanbei=0 resetmoney=50 property=0 totalreward=[] jyfightcount=0 jybuycount=0 chestfree=false chestlefttimes=0 jytotallevel=0 attrlist=[] starnum=[] zdl=0");
		Assert.True(m_Game.RunUntil(() => SuiLuanManager.m_nHighPass == 4, 200), "run state");
		Assert.Equal(1, (int)SuiLuanManager.m_nFreeResetTimes);
		Assert.Equal("5/12", GameFixture.Text(suiluan, "txt_last_star"));

		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow((UIList)suiluan.GetObject("list_content"), 0, "btn_fight");
		Assert.Contains("id=1", m_Game.Server.WaitFor(6402, 5000, from).Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanWin>.Instance(false) != null, 200), "win screen");
		UIPanel win = GameFixture.Panel("ui/uisuiluan_win.xml");
		Assert.True(m_Game.RunUntil(() => (GameFixture.Text(win, "txt_huobi1") ?? "").StartsWith("200+60"), 300), "floor 1's gold and the bonus");
		Assert.Equal("50", GameFixture.Text(win, "txt_huobi2"));
		UIPanel buffs = GameFixture.Panel("ui/uisuiluanbuffselect.xml");
		Assert.EndsWith("+5%", GameFixture.Text(buffs, "txt_buff0"));
		Assert.EndsWith("+5%", GameFixture.Text(buffs, "txt_buff2"));
		m_Game.TapUntil(() => IGameUI<UISuiLuanWin>.Instance(false) == null, "win screen closed");
		m_Game.Click(buffs, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanBuffSelect>.Instance(false) == null, 30), "buffs closed");

		// The chests of the run (config/sjzdchest.csv: floors 3 and 6) with what they hold.
		m_Game.Click(suiluan, "btn_reward");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanRewardView>.Instance(false) != null, 30), "chests");
		UIPanel chests = GameFixture.Panel("ui/uisuiluanrewardview.xml");
		UIList list = (UIList)chests.GetObject("list_reward", UIObject.UIObjectType.List);
		Assert.Equal(2, list.m_ListElement.Count);
		Assert.EndsWith(":3", GameFixture.RowText(list, 0, "txt_title"));
		Assert.Equal("x500", GameFixture.RowText(list, 0, "txtnum0"));
		m_Game.Click(chests, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanRewardView>.Instance(false) == null, 30), "chests closed");
		// From floor 4 only floor 6's chest is ahead, so the second marker hides; back on floor 2 it shows again.
		string state = "SC_OpenSjzd currlevel=FLOOR totalstar=12 todaylevel=4 lastlevel=6 todaystar=9 leftstar=5 freetimes=1 unfreetimes=2 done=1 fanbei=0 resetmoney=50 property=0 totalreward=[] jyfightcount=0 jybuycount=0 chestfree=false chestlefttimes=0 jytotallevel=0 attrlist=[] starnum=[] zdl=0";
		m_Game.Server.Push(state.Replace("FLOOR", "4"));
		Assert.True(m_Game.RunUntil(() => !suiluan.GetObject("img_pass_state_1").m_bVisible, 200), "one chest ahead");
		m_Game.Server.Push(state.Replace("FLOOR", "2"));
		Assert.True(m_Game.RunUntil(() => SuiLuanManager.m_nCurPass == 2, 200), "back on floor 2");
		Assert.True(suiluan.GetObject("img_pass_state_1").m_bVisible, "second chest marker");
		Assert.Equal("6", GameFixture.Text(suiluan, "txt_pass_state_1"));
		LeaveChronicles(suiluan);
	}

	// The secret realm (chronicles' explore button) takes its attempts from the server;
	// exploring with attempts left sends the scan, which lists a fight and the find it locks; the
	// fight is won and shows its reward, then the find gives its own.
	[Fact]
	public void SecretRealmExploreScans()
	{
		const string FIGHT = "{id=7 zdl=3000 Type=2 AlreadyGet=GOT Name=Pirate mouleId=20001 buff={key=atk value=5} reward=[ {RewardType=51 defineid=0 count=300 extinfo=\"\"} ]}";
		string events = " bufflist=[] encevent=[ {id=8 Type=2 AlreadyGet=false reward=[ {RewardType=52 defineid=0 count=40 extinfo=\"\"} ] locklist=[7]} ] ftevent=[ " + FIGHT + " ]";
		m_Game.Server.Replies.Add(@"
on 6422
  SC_TSXY_SendData isScan=false count=3 buycount=0 buyuse=20 ftevent=[] encevent=[] bufflist=[]
on 6424
  SC_TSXY_SendData isScan=true count=2 buycount=0 buyuse=20" + events.Replace("GOT", "false") + @"
on 6426
  SC_TSXY_Battle id=$req.id win=true
  SC_TSXY_SendData isScan=false count=2 buycount=0 buyuse=20" + events.Replace("GOT", "true") + @"
on 6428
  SC_TSXY_GetEnc id=$req.id
");
		UIPanel suiluan = EnterChronicles();
		int from = m_Game.Server.Received.Count;
		m_Game.Click(suiluan, "btn_explore");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExplore>.Instance(false) != null, 30), "secret realm");
		Assert.NotNull(m_Game.Server.WaitFor(6422, 5000, from));
		Assert.True(m_Game.RunUntil(() => SuiLuanManager.m_nTSXYCount == 3, 200), "attempts");
		Assert.Equal(20u, SuiLuanManager.m_nTSXYBuyCost);
		UIPanel explore = GameFixture.Panel("ui/uisuiluan_explore.xml");
		m_Game.Click(explore, "btn_explore");
		Assert.NotNull(m_Game.Server.WaitFor(6424, 5000, from));
		Assert.True(m_Game.RunUntil(() => explore.GetObject("img_event_enc_0") != null && explore.GetObject("img_event_battle_0").m_bVisible && UIManager.m_bUIClickEnable, 1500), "two events after the scan");

		m_Game.Click(explore, "img_event_battle_0");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExploreFight>.Instance(false) != null, 30), "fight screen");
		UIPanel fight = GameFixture.Panel("ui/uisuiluan_explore_fight.xml");
		Assert.Contains("Pirate", GameFixture.Text(fight, "txt_name"));
		m_Game.Click(fight, "btn_fight");
		Assert.Contains("id=7", m_Game.Server.WaitFor(6426, 5000, from).Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExploreWin>.Instance(false) != null, 200), "win screen");
		UIPanel win = GameFixture.Panel("ui/uisuiluan_explore_win.xml");
		Assert.Equal("x300", GameFixture.RowText(win, "list_reward", 0, "txt_num"));
		// the reward's icon opens its info over the win screen, and a tap outside it closes the info only
		Assert.True(m_Game.RunUntil(() => win.GetObject("list_reward").m_bVisible, 300), "rewards shown");
		m_Game.ClickRow((UIList)win.GetObject("list_reward"), 0, "icon_item");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") != null, 30), "reward's info");
		m_Game.TapAt(640, 700);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") == null, 30), "info closes");
		Assert.NotNull(IGameUI<UISuiLuanExploreWin>.Instance(false));
		m_Game.TapUntil(() => IGameUI<UISuiLuanExploreWin>.Instance(false) == null, "win screen closed");
		m_Game.Click(fight, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExploreFight>.Instance(false) == null && explore.GetObject("img_event_battle_0") == null, 60), "fight gone");

		m_Game.Click(explore, "img_event_enc_0");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExploreReward>.Instance(false) != null, 30), "find screen");
		m_Game.Click(GameFixture.Panel("ui/uisuiluan_explore_reward.xml"), "btn_get");
		Assert.Contains("id=8", m_Game.Server.WaitFor(6428, 5000, from).Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExploreReward>.Instance(false) == null && GameFixture.Panel("ui/uigetrewards.xml") != null, 200), "find's reward shown");
		Assert.Null(explore.GetObject("img_event_enc_0"));
		m_Game.Click(explore, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExplore>.Instance(false) == null, 30), "secret realm closed");
		LeaveChronicles(suiluan);
	}

	// A scan that finds more fights than the radar holds apart still shows every one of them.
	[Fact]
	public void SecretRealmScanPlacesCrowdedEvents()
	{
		string fights = string.Join(" ", Enumerable.Range(1, 60).Select(i => "{id=" + i + " zdl=3000 Type=2 AlreadyGet=false Name=Pirate mouleId=20001 buff={key=atk value=5} reward=[]}"));
		m_Game.Server.Replies.Add(@"
on 6422
  SC_TSXY_SendData isScan=false count=3 buycount=0 buyuse=20 ftevent=[] encevent=[] bufflist=[]
on 6424
  SC_TSXY_SendData isScan=true count=2 buycount=0 buyuse=20 bufflist=[] encevent=[] ftevent=[ " + fights + @" ]
");
		UIPanel suiluan = EnterChronicles();
		int from = m_Game.Server.Received.Count;
		m_Game.Click(suiluan, "btn_explore");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExplore>.Instance(false) != null && SuiLuanManager.m_nTSXYCount == 3, 200), "secret realm");
		UIPanel explore = GameFixture.Panel("ui/uisuiluan_explore.xml");
		m_Game.Click(explore, "btn_explore");
		Assert.NotNull(m_Game.Server.WaitFor(6424, 5000, from));
		Assert.True(m_Game.RunUntil(() => explore.GetObject("img_event_battle_59") != null && explore.GetObject("img_event_battle_59").m_bVisible && UIManager.m_bUIClickEnable, 1500), "sixty fights after the scan");
		m_Game.Click(explore, "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISuiLuanExplore>.Instance(false) == null, 30), "secret realm closed");
		LeaveChronicles(suiluan);
	}

	// Energy plunder (an ordinary item in the bag): the four orbs are listed, among them the
	// Fire Orb (config/equip.csv 11005, shards 11105 and 11106 in spcompose.csv); tapping its first shard, which the player
	// lacks, opens the rob screen, which asks for the rivals holding that shard and lists them;
	// robbing one wins; with no energy a rob buys an energy pill. With both shards held the orb is
	// composed.
	[Fact]
	public void PlunderListsRivalsForAShard()
	{
		m_Game.Server.Replies.Add(@"
on 5376
  SC_FabaoMulctRequestList errorcode=0 fabaospid=$req.fabaospid mulctlist=[ {mtype=2 mlevel=8 mname=Raider mpartners=[20001]} ]
");
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40101 count=1 cretime=0} ]");
		m_Game.Server.Push("SC_InventoryFabaoList operate=updateone items=[ {uuid=g5 defineid=11009 level=1 jllevel=0 exp=0 totalexp=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40101) != null && RoleItem.GetPlayerFaBao("g5") != null, 200), "items pushed");
		int from = m_Game.Server.Received.Count;
		OpenMenu(m_Game, UIStarMenu.MenuType.eLueduo);
		UIPanel energy = GameFixture.Panel("ui/uienergy.xml");
		UIList orbs = (UIList)energy.GetObject("mySelfSP", UIObject.UIObjectType.List);
		Assert.Equal(4, orbs.m_ListElement.Count);
		int nFire = orbs.m_ListElement.FindIndex(e => ((UIText)e.m_Collection.GetObject("item_name", UIObject.UIObjectType.Text)).m_strText.EndsWith("Fire Orb"));
		Assert.True(nFire >= 0, "Fire Orb listed");
		m_Game.ClickRow(orbs, nFire, "sp");
		UIList shards = (UIList)energy.GetObject("mySP", UIObject.UIObjectType.List);
		// the shards sit in the item table's (hash) order: the one in the first slot
		string strShard = ((UIText)shards.m_ListElement[0].m_Collection.GetObject("image_name_0", UIObject.UIObjectType.Text)).m_strText.EndsWith("Shard A") ? "11105" : "11106";
		// the orb in the middle (the row scrolled to it) opens its detail, whose shard tab puts the
		// shard's page in its place
		UIObject orb = shards.m_ListElement[0].m_Collection.GetObject("image_icon_6", UIObject.UIObjectType.Icon);
		m_Game.Settle(shards);
		shards.m_Scroll.m_fSlider = orb.m_fInitY - 10f;
		m_Game.Frames(1);
		m_Game.Click(orb);
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemFabaoConfigDetail>.Instance(false) != null, 30), "orb detail");
		m_Game.Click(GameFixture.Panel("ui/ItemFabaoConfigDetailMain.xml"), "btnfabaoSp");
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemFabaoConfigDetail>.Instance(false) == null, 30), "shard tab");
		UIList ways = (UIList)GameFixture.Panel("ui/uifabaospconfigdetail.xml").GetObject("listpartner");
		Assert.Contains("Plunder", GameFixture.RowText(ways, 0, "txtname"));
		m_Game.Click(GameFixture.Panel("ui/ItemFabaoConfigDetailMain.xml"), "btnclose");
		shards.m_Scroll.m_fSlider = 0f;
		m_Game.Frames(1);
		m_Game.Server.Replies.Add(@"
on 5378
  SC_FabaoMulctPkResult result={errorcode=0 success=" + strShard + @" getexp=10 getbind=20 FacSkillAddExp=0 droplist=[] cardreward=[]}
");
		m_Game.Click(shards.m_ListElement[0].m_Collection.GetObject("image_icon_0", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRobEnergySp>.Instance(false) != null, 30), "rob screen");
		ReceivedRequest req = m_Game.Server.WaitFor(5376, 5000, from);
		Assert.NotNull(req);
		Assert.Contains("fabaospid=" + strShard, req.Fields);
		UIRobEnergySp rob = IGameUI<UIRobEnergySp>.Instance(false);
		Assert.True(m_Game.RunUntil(() => rob.m_rivalList.m_ListElement.Count == 1, 200), "rival listed");

		// The NPC rival's rob (once its row has slid in) sends the fight for its place in the
		// server's list; the win shows the experience and coins counted up.
		UIList.Element row = rob.m_rivalList.m_ListElement[0];
		Assert.True(m_Game.RunUntil(() => row.m_fAnim == 0f, 200), "row in place");
		m_Game.Click(row.m_Collection.GetObject("rob", UIObject.UIObjectType.Button));
		req = m_Game.Server.WaitFor(5378, 5000, from);
		Assert.NotNull(req);
		Assert.Contains("pos=1", req.Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIEnergyBattleWin>.Instance(false) != null, 200), "win screen");
		Assert.Equal(strShard, UIEnergyBattleManager.m_spDataID.ToString());
		UIPanel win = GameFixture.Panel("ui/uienergybattlewin.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "txt_huobi2") == "20", 300), "coins counted up");
		Assert.Equal("10", GameFixture.Text(win, "txt_huobi1"));
		m_Game.TapUntil(() => IGameUI<UIEnergyBattleWin>.Instance(false) == null, "win screen closed");

		// With no energy a rob offers the energy pill of the store list sent at login; its count
		// box, over the rob screen, buys it (1288).
		m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=8 curcount=0 recovertime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uEnergy == 0, 200), "no energy");
		m_Game.Click(rob.m_rivalList.m_ListElement[0].m_Collection.GetObject("rob", UIObject.UIObjectType.Button));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishopselectnum.xml") != null, 30), "energy pill offered");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_ok");
		Assert.Contains("id=2", m_Game.Server.WaitFor(1288, 3000, from).Fields);
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_cancel");
		m_Game.Server.Push("SC_PlayerAutoInc operate=update AutoIncList=[ {oritype=8 curcount=30 recovertime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uEnergy == 30, 200), "energy back");

		m_Game.Click(GameFixture.Panel("ui/uirobenergysp.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRobEnergySp>.Instance(false) == null, 30), "rob screen closed");

		// Smelting (a page over the plunder screen): its slot opens the picker, which lists the great
		// orb (quality 5); the pick fills the slot, and smelting sends it for the first essence shard.
		m_Game.Click(energy, "btnSmelting");
		UIPanel smelting = GameFixture.Panel("ui/uismelting.xml");
		m_Game.Click(smelting.GetObject("item_smeltingSp", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uicheckenergy.xml") != null, 30), "picker");
		UIList picks = (UIList)GameFixture.Panel("ui/uicheckenergy.xml").GetObject("listequip");
		Assert.True(m_Game.RunUntil(() => picks.m_ListElement.Count == 1, 30), "great orb listed");
		Assert.False(GameFixture.RowObject(picks, 0, "therr38").m_bVisible, "empty cells hidden");
		m_Game.ClickRow(picks, 0, "iconitem0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uicheckenergy.xml") == null, 30), "picked");
		m_Game.Click(smelting.GetObject("ronglian", UIObject.UIObjectType.Button));
		Assert.Contains("guid=g5", m_Game.Server.WaitFor(5384, 3000, from).Fields);
		m_Game.Click(smelting.GetObject("btn_close", UIObject.UIObjectType.Button));
		m_Game.Server.Push("SC_InventoryFabaoList operate=remove items=[ {uuid=g5 defineid=11009} ]");

		// The box (two held) used many: one use a round, Stop until both came back, then Close.
		m_Game.Server.Replies.Add("on 6155\n  SC_InventoryUseItemRet errorcode=0 getlist=[ {type=bind defineid=0 count=5} ]\n");
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40019 count=2 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40019) != null, 200), "boxes held");
		m_Game.Click(energy, "btn_shop");
		m_Game.Click(GameFixture.Panel("ui/uibuyitem.xml"), "btn_add_one");
		m_Game.Click(GameFixture.Panel("ui/uibuyitem.xml"), "use");
		UIPanel sweep = GameFixture.Panel("ui/itemusesaodang.xml");
		Assert.Equal("Stop", GameFixture.Text(sweep, "txt_saodang"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(sweep, "txt_saodang") == "Close", 300), "both used");
		Assert.Equal(2, m_Game.Server.Received.Skip(from).Count(r => r.Id == 6155));
		m_Game.Click(sweep, "common_x");
		Assert.True(IGameUI<UIItemSaodang>.Instance(false) == null && IGameUI<UIEnergy>.Instance(false) != null, "use-many closed");

		// Both shards held: composing sends 6149 for the orb, and the orb composed shows.
		m_Game.Server.Replies.Add(@"
on 6149
  SC_InventoryFabaoList operate=updateone items=[ {uuid=f1 defineid=11005 level=1 jllevel=0 exp=0 totalexp=0} ]
  SC_InventoryItemSPCompose defineid=$req.defineid uuid=f1
");
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=11105 count=1 cretime=0} {defineid=11106 count=1 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(11106) != null && RoleItem.GetPlayerCommodity(11105) != null, 200), "both shards");
		m_Game.Frames(5);
		UIObject sy = energy.GetObject("btnSynthetic"), sy1 = energy.GetObject("btnSynthetic1");
		m_Game.Click(sy.m_bVisible ? sy : sy1);
		ReceivedRequest compose = m_Game.Server.WaitFor(6149, 5000, from);
		Assert.NotNull(compose);
		Assert.Contains("defineid=11005", compose.Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemFabaoConfigDetailMain>.Instance(false) != null, 300), "orb shown");
		m_Game.ToMainCity();
		AssertMainCity();
	}
}
