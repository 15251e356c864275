using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// World bosses and the jewelry store (jobs 61, 62, 66). The beasts job sits in BattleModesTests
// beside the other star-menu entries.
[Collection("Game")]
public class BeastsBossesTests
{
	readonly GameFixture m_Game;
	readonly ITestOutputHelper m_Out;

	public BeastsBossesTests(GameFixture game, ITestOutputHelper output)
	{
		m_Game = game;
		m_Game.ToMainCity();
		m_Out = output;
	}

	// The jewelry store (MainBottom zhubaodian) takes the maid state the login sent (massages
	// full); a massage spends one of the attempts; a gift raises the maid's closeness.
	[Fact]
	public void JewelryStoreMassageSpendsAnAttempt()
	{
		m_Game.Server.Replies.Add(@"
on 1814
  SC_MaidKnead index=$req.index errorcode=0 bind=20 bindRate=1 exp=10 rewardlist=[]
");
		Assert.Equal(25u, JewelryStoreManage.m_leftAnMoTimes);
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhubaodian");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "jewelry store");
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "btanmo");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryAnMo>.Instance(false) != null, 30), "massage screen");
		Assert.Null(IGameUI<UIJewelryStore>.Instance(false));
		UIPanel anmo = UIManager.m_ListPanel.First(p => p.m_strFileName.ToLower().Contains("anmo"));
		GameFixture.Dump(m_Out, "anmo");

		int from = m_Game.Server.Received.Count;
		m_Game.Click(anmo, "anmobtn");
		ReceivedRequest req = m_Game.Server.WaitFor(1814, 5000, from);
		Assert.NotNull(req);
		Assert.Contains("index=1", req.Fields);
		Assert.True(m_Game.RunUntil(() => JewelryStoreManage.m_leftAnMoTimes == 24, 200), "one attempt spent");
		Assert.Equal(1, JewelryStoreManage.getJewelryShiNvSeverData(1).m_kead.times);
		// the first chest (10 massages, maid.csv anmogift) shows what it holds
		m_Game.Click(anmo, "gift0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uijewelryanmobox.xml") != null, 30), "chest's rewards");
		Assert.Contains("Exp pill", GameFixture.Text(GameFixture.Panel("ui/uijewelryanmobox.xml"), "txt_hela_itemiconname1"));
		m_Game.Click(GameFixture.Panel("ui/uijewelryanmobox.xml"), "common_x");

		m_Game.Click(anmo, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "back to the store");
		// ten massages reach the first chest (config/maid.csv): its glow claims it (1818)
		m_Game.Server.Push("SC_MaidInfo kneadTimes=24 kneadBuyTimes=0 kneadTimesMax=25 kneadRecoverTime=0 showId=1 kneadInfo=[ {times=10} ] togetherInfo=[ {level=1 exp=0 status=0 way=0 lefttime=0} ] giftInfo=[ {level=1 exp=0} ]");
		Assert.True(m_Game.RunUntil(() => JewelryStoreManage.getJewelryShiNvSeverData(1).m_kead.times == 10, 200), "ten massages");
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "btanmo");
		anmo = GameFixture.Panel("ui/uijewelryanmo.xml");
		Assert.True(m_Game.RunUntil(() => ((UIObject3D)anmo.GetObject("gift0_get")).m_RenderInstance != null, 200), "chest ready");
		m_Game.Click(anmo, "gift0_get");
		Assert.Contains("chestindex=1", m_Game.Server.WaitFor(1818, 5000, from).Fields);
		m_Game.Click(anmo, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "back to the store");

		// cultivation (shengmingshuijing.csv): level 1 costs a training pill (40001); with none, the
		// cost's tap lists the pill's get-ways (commoditys.csv); with one, "xishou" sends 1799
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40001) == null), "no training pill");
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "btnxiulian");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uijewelryxiulian.xml") != null, 30), "cultivation");
		UIPanel xiulian = GameFixture.Panel("ui/uijewelryxiulian.xml");
		m_Game.Click(xiulian.GetObject("needitemimage0", UIObject.UIObjectType.Icon));
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemGetWay>.Instance(false) != null, 30), "pill's get-ways");
		UIPanel getway = GameFixture.Panel("ui/uigetway.xml");
		Assert.StartsWith("Daily Trials", GameFixture.RowText(getway, "listright", 0, "txtname"));
		Assert.StartsWith("Arena Shop", GameFixture.RowText(getway, "listright", 1, "txtname"));
		m_Game.Click(getway, "btnclose");
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40001 count=1 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40001) != null), "training pill");
		m_Game.Click(xiulian, "xishou");
		Assert.Contains("sgzlevel=0", m_Game.Server.WaitFor(1799, 5000, from).Fields);
		// three crystals taken (1798): the fourth shows its award, exp pills, whose tap opens their info
		m_Game.Server.Push("SC_PlayerFormationSgzLevel sgzlevel=3");
		UIObject award = xiulian.GetObject("txt_awarditemImage", UIObject.UIObjectType.Icon);
		Assert.True(m_Game.RunUntil(() => award.m_bVisible && award.m_UserData != null), "crystal IV's award");
		m_Game.Click(award);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null, 30), "award's info");
		IGameUI<UIItemInfo>.Close();
		m_Game.Server.Push("SC_PlayerFormationSgzLevel sgzlevel=0");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_sgz == 0), "the login's crystals");
		m_Game.Click(xiulian, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "back to the store");

		// The gift screen shows the first maid; with roses (40201) in the bag the one-key gift
		// sends 1824 and the closeness it gave shows (config/maidCloseExp.csv: 100 to level 2).
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40201 count=3 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40201) != null), "roses");
		m_Game.Server.Replies.Add(@"
on 1824
  SC_MaidGift index=$req.index level=1 exp=30
");
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "btnsongli");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelrySongLi>.Instance(false) != null, 30), "gift screen");
		UIPanel gift = GameFixture.Panel("ui/uijewelrysongli.xml");
		m_Game.Click(gift, "songli");
		req = m_Game.Server.WaitFor(1824, 5000, from);
		Assert.NotNull(req);
		Assert.Contains("index=1", req.Fields);
		Assert.True(m_Game.RunUntil(() => JewelryStoreManage.getJewelryShiNvSeverData(1).m_gift.exp == 30, 200), "closeness given");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(gift, "progress_txt") == "30/100", 100), "closeness shown");
		// a gift that raises her level shows the level-up, which goes on a tap
		m_Game.Server.Replies.Add("on 1824\n  SC_MaidGift index=$req.index level=2 exp=0");
		m_Game.Click(gift, "songli");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryShiNvLevelUp>.Instance(false) != null, 200), "level-up");
		m_Game.TapUntil(() => IGameUI<UIJewelryShiNvLevelUp>.Instance(false) == null, "level-up closed");
		m_Game.Click(gift, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "back to the store");
		// The maid (a 3D model) opens her hall; its close goes back to the store.
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "shinv");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryDaTing>.Instance(false) != null, 30), "maid's hall");
		m_Game.Click(GameFixture.Panel("ui/uijewelrydating.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIJewelryStore>.Instance(false) != null, 30), "back to the store");
		m_Game.Click(GameFixture.Panel("ui/uijewelrystore.xml"), "btnclose");
		m_Game.Frames(3);
		GameFixture.Dump(m_Out, "end");
		Assert.Null(IGameUI<UIJewelryStore>.Instance(false));
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
	}

	// The world boss (beasts screen, boss button), open on Wednesdays from 12:00 server
	// time (the server's date, common-data slot 1003, pushed here): a player with no faction
	// picks one (5903); the boss and the player's state come from the server; a tap on the boss
	// attacks (5907) and the result shows the rewards it gave; an honour reward reached is claimed.
	// An attack is bought first (5916). The honour ranking's reward tab lists the rank rewards.
	[Fact]
	public void WorldBossInfoAndAttackRewards()
	{
		m_Game.Server.Replies.Add(@"
on 5901
  SC_MBossGetInfoRet err=0 upinfolist=[ {ModelId=20001 monsterName=Titan level=3 curhp=5000 maxhp=10000 canatktime=0} ] myinfolist=[ {buytimes=0 atktimes=3 selectzy=0} ] myinfoexlist=[ {ryvalue=150 ryrank=4 shvalue=900 shrank=2 facrank=1} ]
on 5903
  SC_MBossSelectZyRet zy=$req.zy
on 5916
  SC_MBossBuyTimesRet buycount=$req.buycount
on 5907
  SC_MBossQuestPkRet err=0 giveunbind=50 givezg=2 giverongyu=30
on 5920
  SC_MBossGetTop5Ret ranklist=[ {name=Ann color=2 icon=20001 zdl=5000 faction="""" value=300} ]
");
		long lOldDeviation = RoleInfo.m_serveDeviation;
		m_Game.Server.Push("SC_PlayerComData operate=update datalist=[ {dpos=1003 dnumber=0 dstr=\"2025-01-01 14:00:00\"} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.getServerDateTimeNow().DayOfWeek == DayOfWeek.Wednesday, 200), "server date");
		try
		{
			int from = m_Game.Server.Received.Count;
			BattleModesTests.OpenMenu(m_Game, UIStarMenu.MenuType.eYushou);
			m_Game.Click(GameFixture.Panel("ui/uianimalsincoming.xml"), "boss");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBoss>.Instance(false) != null, 30), "world boss");
			Assert.Null(IGameUI<UIAnimalsInComing>.Instance(false));
			Assert.NotNull(m_Game.Server.WaitFor(5901, 5000, from));
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossSelectZhenYing>.Instance(false) != null, 200), "faction choice");
			UIPanel factions = GameFixture.Panel("ui/uianimalsworldbossselectzhengying.xml");
			m_Game.Click(factions.GetObject("select_2", UIObject.UIObjectType.Image));
			m_Game.Click(factions, "queren");
			Assert.Contains("zy=3", m_Game.Server.WaitFor(5903, 5000, from).Fields);
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossSelectZhenYing>.Instance(false) == null, 200), "faction taken");
			Assert.Equal(3, (int)AnimalsWorldBossManage.m_myinfolist[0].selectzy);
			Assert.Equal(5000u, AnimalsWorldBossManage.m_upinfolist[0].curhp);
			Assert.Equal(900u, AnimalsWorldBossManage.m_myinfoexlist[0].shvalue);
			UIPanel boss = GameFixture.Panel("ui/uianimalsworldboss.xml");
			Assert.Equal("5000/10000", GameFixture.Text(boss, "bosshp"));
			// the faction's top list (5920) asked for once the faction is taken
			UIList top = (UIList)boss.GetObject("paieiList", UIObject.UIObjectType.List);
			Assert.True(m_Game.RunUntil(() => top.m_ListElement.Count == 1 && GameFixture.RowText(top, 0, "name") == "Ann", 200), "faction top list");

			// Buying attacks (VIP 0 may buy one, config/viptimes.csv mboss): 5916 for 20 diamonds,
			// and the bought attack shows on the boss screen (10 + 2 hours + 1 - 3 used).
			m_Game.Click(boss, "timesadd");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAllBuyAttckTimes>.Instance(false) != null, 30), "buy screen");
			UIPanel buy = GameFixture.Panel("ui/uibuyworldboss.xml");
			Assert.Equal("Tries left: 1", GameFixture.Text(buy, "txt_left_times"));
			m_Game.Click(buy, "btn_ok");
			ReceivedRequest bought = m_Game.Server.WaitFor(5916, 5000, from);
			Assert.NotNull(bought);
			Assert.Contains("buycount=1", bought.Fields);
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAllBuyAttckTimes>.Instance(false) == null, 200), "bought");
			Assert.Equal("Attacks left: 10", GameFixture.Text(boss, "openTips"));

			m_Game.Click(boss, "hallo");
			Assert.NotNull(m_Game.Server.WaitFor(5907, 5000, from));
			Assert.True(m_Game.RunUntil(() => IGameUI<AnimalsWorldBossBattleWin>.Instance(false) != null, 200), "result");
			UIPanel win = GameFixture.Panel("ui/worldbossbattleAnimalswin.xml");
			Assert.True(m_Game.RunUntil(() => GameFixture.Text(win, "zanshi_num") == "50", 300), "diamonds counted up");
			Assert.Equal("30", GameFixture.Text(win, "rongyu_num"));
			Assert.Equal("2", GameFixture.Text(win, "jungong_num"));
			m_Game.TapUntil(() => IGameUI<AnimalsWorldBossBattleWin>.Instance(false) == null, "result closed");
			GameFixture.Dump(m_Out, "after result");

			// The honour rewards (config/MBossRewardEx.csv): 150 honour reaches the first (100),
			// whose claim (5918) shows what it gave.
			m_Game.Server.Replies.Add(@"
on 5918
  SC_MBossGetRewardsRet type=$req.type defineid=$req.defineid
");
			m_Game.Click(boss, "awards");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossAwards>.Instance(false) != null, 30), "rewards");
			UIList rewards = (UIList)GameFixture.Panel("ui/uianimalsworldbossawads.xml").GetObject("awrdsList", UIObject.UIObjectType.List);
			Assert.Equal(3, rewards.m_ListElement.Count);
			m_Game.ClickRow(rewards, 0, "common_message1_4");
			ReceivedRequest claim = m_Game.Server.WaitFor(5918, 5000, from);
			Assert.NotNull(claim);
			Assert.Contains("defineid=1", claim.Fields);
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewards.xml") != null, 200), "reward shown");
			m_Game.Click(GameFixture.Panel("ui/uianimalsworldbossawads.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossAwards>.Instance(false) == null, 30), "rewards closed");

			// The honour ranking (5914, camp 1 first); its reward tab lists the rank rewards of
			// config/MBossReward.csv.
			m_Game.Server.Replies.Add("on 5914\n  SC_MBossGetRankRet ranktype=$req.ranktype zy=1 ranklist=[ {name=Ann color=2 icon=20001 zdl=5000 faction=\"\" value=300} ]");
			m_Game.Click(boss, "rongyu");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossRank>.Instance(false) != null, 30), "ranking");
			UIPanel rank = GameFixture.Panel("ui/uiworldbossrank.xml");
			UIList players = (UIList)rank.GetObject("list_players", UIObject.UIObjectType.List);
			Assert.True(m_Game.RunUntil(() => players.m_ListElement.Count == 1, 200), "ranked player");
			m_Game.Click(rank.GetObject("btn_4", UIObject.UIObjectType.Icon));
			Assert.True(m_Game.RunUntil(() => players.m_ListElement.Count == 3, 30), "rank rewards");
			Assert.Equal("X500", GameFixture.RowText(players, 0, "num_0"));
			m_Game.Click(rank, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsWorldBossRank>.Instance(false) == null, 30), "ranking closed");

			// Another player's hit (5909) larger than the HP left brings the boss to 0.
			m_Game.Server.Push("SC_MBossBroadcast playername=Ann hurtvalue=6000");
			Assert.True(m_Game.RunUntil(() => GameFixture.Text(boss, "bosshp") == "0/10000", 200), "boss at 0");

			BossToMainCity(boss, "btnclose", 30);
		}
		finally
		{
			RoleInfo.m_ComDatalist.RemoveAll(d => d.dpos == 1003);
			RoleInfo.m_serveDeviation = lOldDeviation;
			RoleInfo.m_boss_ryrewards.Remove(1);
		}
	}

	// The cross-server boss: its entry on the beasts screen shows once the module is open
	// and today's bosses are known (pushed at enter-game); its screen asks for the current boss and
	// holds the boss, its HP and the player's damage and rank from the reply. With the server's
	// clock (common-data slot 1002, sent at login) inside the boss's open hour, the fight button
	// shows; a fight sends the boss's guid and the result shows the damage. Once the boss falls its
	// red packet is looted.
	[Fact]
	public void CrossServerBossShowsCurrentBossAndFights()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		string boss = "{bossguid=b1 bossid=1 modelid=20001 bossname=Behemoth bosscolor=4 opentime=" + (now - 60) + " endtime=" + (now + 3600) + "}";
		m_Game.Server.Replies.Add(@"
on 10529
  SC_MBossCurBossInfoRet level=7 freetimes=2 conunbind=20 battletimes=1 myhurt=1500 myrank=3 bossinfo=" + boss + @" maxhp=90000 hp=45000 redpacketinfo={wintype=0 beatname=x color=1 serverid=1 servername=s rpopentime=0 rpendtime=0 loottimes=0} sortlist=[]
on 10532
  SC_MBossBattleRet bossguid=b1 myhurt=2300 battleTimes=2 firstreward=[] commomreward=[]
");
		string items = string.Join(" ", ModuleManager.m_listModule.Where(m => m.moduleEnum != (int)EModule.KFMBoss).Select(m => "{moduleEnum=" + m.moduleEnum + " isopen=" + (m.isopen ? "true" : "false") + "}"));
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ " + items + " {moduleEnum=" + (int)EModule.KFMBoss + " isopen=true} ]");
		m_Game.Server.Push("SC_MBossEnterGameInit MBossBaseList=[ " + boss + " ]");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.KFMBoss) && AnimalsKuaFuBossManage.m_listTodayBoss.Count == 1, 200), "module and today's bosses");
		try
		{
			int from = m_Game.Server.Received.Count;
			BattleModesTests.OpenMenu(m_Game, UIStarMenu.MenuType.eYushou);
			UIPanel beasts = GameFixture.Panel("ui/uianimalsincoming.xml");
			// A boss open now shows as its effect in place of the button.
			Assert.False(beasts.GetObject("btn_world_boss").m_bVisible, "boss button hidden");
			Assert.True(beasts.GetObject("effect_world_boss").m_bVisible, "boss effect shown");
			m_Game.Click(beasts, "effect_world_boss");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIWorldBoss>.Instance(false) != null, 30), "cross-server boss");
			Assert.NotNull(m_Game.Server.WaitFor(10529, 5000, from));
			Assert.True(m_Game.RunUntil(() => AnimalsKuaFuBossManage.m_nBossHp == 45000, 200), "boss state");
			Assert.Equal("Behemoth", AnimalsKuaFuBossManage.m_CurBoss.bossname);
			Assert.Equal(90000ul, AnimalsKuaFuBossManage.m_nBossMaxHp);
			Assert.Equal(1500ul, AnimalsKuaFuBossManage.m_nMyHurt);
			Assert.Equal(3ul, AnimalsKuaFuBossManage.m_nMyRank);
			UIPanel bossPanel = GameFixture.Panel("ui/uiworld_boss.xml");
			Assert.True(bossPanel.GetObject("btn_fight").m_bVisible, "boss open");
			Assert.Equal("45000/90000", GameFixture.Text(bossPanel, "txt_boss_hp"));
			GameFixture.Dump(m_Out, "boss");

			m_Game.Click(bossPanel, "btn_fight");
			ReceivedRequest req = m_Game.Server.WaitFor(10532, 5000, from);
			Assert.NotNull(req);
			Assert.Contains("bossguid=b1", req.Fields);
			Assert.True(m_Game.RunUntil(() => IGameUI<UIWorldBossWin>.Instance(false) != null, 200), "result");
			Assert.Equal(2u, AnimalsKuaFuBossManage.m_nHasFightTimes);
			Assert.Equal("2300", GameFixture.Text(GameFixture.Panel("ui/uiworld_boss_win.xml"), "txt_hurt"));
			m_Game.TapUntil(() => IGameUI<UIWorldBossWin>.Instance(false) == null, "result closed");

			// The boss falls: its red packet, open now, shows in place of the boss; a tap opens it
			// and the loot (10539) shows what it gave.
			m_Game.Server.Replies.Add(@"
on 10539
  SC_MBossLootRedPacketRet errorcode=0 loottimes=1 rpreward=[ {RewardType=52 defineid=0 count=88 extinfo=""""} ]
");
			m_Game.Server.Push("SC_MBossRedPacketInfo bossguid=b1 redpacketinfo={wintype=0 beatname=Ace color=2 serverid=1 servername=s1 rpopentime=" + (now - 10) + " rpendtime=" + (now + 600) + " loottimes=0}");
			Assert.True(m_Game.RunUntil(() => bossPanel.GetObject("img_hongbao").m_bVisible, 200), "red packet shown");
			m_Game.Click(bossPanel, "img_hongbao");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIWorldBossHongBao>.Instance(false) != null, 30), "red packet screen");
			// the screen takes a draw one second after it opens (a frame counts at most 1/3 s)
			for (int i = 0; i < 4; i++)
			{
				Thread.Sleep(340);
				m_Game.Frames(1);
			}
			m_Game.Click(GameFixture.Panel("ui/uiworld_boss_hongbao.xml"), "btn_get");
			Assert.NotNull(m_Game.Server.WaitFor(10539, 5000, from));
			Assert.True(m_Game.RunUntil(() => AnimalsKuaFuBossManage.m_HongBao.loottimes == 1 && GameFixture.Panel("ui/uigetrewards.xml") != null, 200), "loot shown");
			m_Game.Click(GameFixture.Panel("ui/uiworld_boss_hongbao.xml"), "btn_close");
			Assert.True(m_Game.RunUntil(() => IGameUI<UIWorldBossHongBao>.Instance(false) == null, 30), "red packet closed");

			BossToMainCity(GameFixture.Panel("ui/uiworld_boss.xml"), "btn_close", 60);
		}
		finally
		{
			AnimalsKuaFuBossManage.m_HongBao = null;
			m_Game.Server.Push("SC_MBossEnterGameInit MBossBaseList=[]");
			m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ " + items + " ]");
			m_Game.RunUntil(() => !ModuleManager.GetModuleState(EModule.KFMBoss) && AnimalsKuaFuBossManage.m_listTodayBoss.Count == 0, 200);
		}
	}

	// A boss screen closed back to the beasts screen (within nFrames), then the star menu, then the main city.
	void BossToMainCity(UIPanel boss, string strClose, int nFrames)
	{
		m_Game.Click(boss, strClose);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIAnimalsInComing>.Instance(false) != null, nFrames), "back to the beasts");
		m_Game.Click(GameFixture.Panel("ui/uianimalsincoming.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null, 30), "star menu");
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "btnclose");
		m_Game.Frames(3);
		GameFixture.Dump(m_Out, "end");
		BattleModesTests.AssertMainCity();
	}
}
