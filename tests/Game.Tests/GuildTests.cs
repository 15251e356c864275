using System;
using System.Collections.Generic;
using Xunit;

// The guild jobs: from the main city's guild button to the guild's own screens,
// with the server stand-in answering each request as it arrives.
[Collection("Game")]
public class GuildTests
{
	readonly GameFixture m_Game;

	public GuildTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	// Base info of guild 7 "Dragons" (level 1), the player its master.
	const string BASE_INFO = "SC_FactionBaseInfo facid=7 facname=Dragons facguid=g7 faclevel=1 maxMem=30 facpray=0 facxuanyan=\"We ride\" facexp=250 facmasname=Hero facmasguid=r10001 faciconid=101 myposition=1 curMemNum=1 currenergy=80 donatecfg={donatetime4=5 donatetime5=3 limitlv=1} openSkills=[] studySkills=[] NewstudySkills=[]";

	// Does the action, waits for the request with this id and answers it with the packet lines.
	ReceivedRequest Answer(int nId, Action action, string strReply)
	{
		int from = m_Game.Server.Received.Count;
		action();
		ReceivedRequest req = null;
		bool b = m_Game.RunUntil(() => (req = m_Game.Server.WaitFor(nId, 0, from)) != null);
		Assert.True(b, "request " + nId);
		if (strReply != null)
			m_Game.Server.Push(strReply);
		return req;
	}

	// The player in no guild (or in guild 7), as a base info push leaves it.
	void SetGuild(bool bIn)
	{
		m_Game.Server.Push(bIn ? BASE_INFO : "SC_FactionBaseInfo facid=0 facname=\"\" openSkills=[] studySkills=[] NewstudySkills=[]");
		Assert.True(m_Game.RunUntil(() => GuildManager.m_uID == (bIn ? 7u : 0u)), "base info");
	}

	// Opens the guild main screen from the main city (the player already in guild 7).
	UIPanel OpenGuildMain(string strInfo = BASE_INFO)
	{
		SetGuild(true);
		Answer(2323, () => m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "gonghui"), strInfo);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMain>.Instance(false) != null), "guild main");
		return GameFixture.Panel("ui/uijuntuan_main.xml");
	}

	void CloseGuildMain()
	{
		m_Game.Click(GameFixture.Panel("ui/uijuntuan_main.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMain>.Instance(false) == null), "guild main closed");
		SetGuild(false);
	}

	[Fact]
	public void CreateGuildShowsGuildMain()
	{
		SetGuild(false);
		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=51 change=1000} ]");
		// The guild list of the login's answer to 2304.
		Answer(2304, () => m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "gonghui"), null);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildList>.Instance(false) != null), "guild list");
		UIPanel list = GameFixture.Panel("ui/uijuntuan_list.xml");
		UIList rows = (UIList)list.GetObject("diffChose_list");
		Assert.Equal("Tigers", ((UIText)rows.m_ListElement[0].m_Collection.GetObject("name")).m_strText);
		Assert.Equal("12/30", ((UIText)rows.m_ListElement[0].m_Collection.GetObject("juntuan1")).m_strText);

		m_Game.Click(list, "btn_1");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildCreate>.Instance(false) != null), "create screen");
		UIPanel create = GameFixture.Panel("ui/uijuntuan_found.xml");
		((UIEdit)create.GetObject("shuru", UIObject.UIObjectType.Edit)).SetText("Dragons");
		ReceivedRequest req = Answer(2306, () => m_Game.Click(create, "btn_found"), BASE_INFO + "\nSC_FactionCreateRet errorcode=0 faclist=[]");
		Assert.Equal("Dragons", ((CS_FactionCreate)req.Packet).facname);
		Assert.Equal(101u, ((CS_FactionCreate)req.Packet).facicon);

		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMain>.Instance(false) != null && IGameUI<GuildCreate>.Instance(false) == null), "guild main");
		Assert.Null(IGameUI<GuildList>.Instance(false));
		UIPanel main = GameFixture.Panel("ui/uijuntuan_main.xml");
		Assert.Equal("Dragons", GameFixture.Text(main, "txt_biaoti"));
		Assert.Equal("250/1000", GameFixture.Text(main, "jt_jindu"));
		Assert.Equal(GuildManager.PositionType.Master, GuildManager.m_Position);
		CloseGuildMain();
	}

	[Fact]
	public void CreateGuildNameRefusedKeepsCreateScreen()
	{
		SetGuild(false);
		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=51 change=1000} ]");
		Answer(2304, () => m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "gonghui"), null);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildList>.Instance(false) != null), "guild list");
		UIPanel list = GameFixture.Panel("ui/uijuntuan_list.xml");
		m_Game.Click(list, "btn_1");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildCreate>.Instance(false) != null), "create screen");
		UIPanel create = GameFixture.Panel("ui/uijuntuan_found.xml");
		((UIEdit)create.GetObject("shuru", UIObject.UIObjectType.Edit)).SetText("Tigers");
		// The server refuses the name (its error code picks the tip): no guild, the create screen stays.
		Answer(2306, () => m_Game.Click(create, "btn_found"), "SC_FactionCreateRet errorcode=2 faclist=[]");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("GUILD_CREATE_RET2")), 60), "refusal tip");
		Assert.NotNull(IGameUI<GuildCreate>.Instance(false));
		Assert.Null(IGameUI<GuildMain>.Instance(false));
		Assert.Equal(0u, GuildManager.m_uID);

		m_Game.Click(create, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildCreate>.Instance(false) == null), "create closed");
		m_Game.Click(list, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildList>.Instance(false) == null), "list closed");
	}

	[Fact]
	public void PrayAtThePrayerPlatform()
	{
		// A level-2 guild: the main screen shows that level's row.
		UIPanel main = OpenGuildMain(BASE_INFO.Replace("faclevel=1", "faclevel=2"));
		Assert.Equal("2", GameFixture.Text(main, "jt_level"));
		Assert.Equal("250/4000", GameFixture.Text(main, "jt_jindu"));
		ReceivedRequest open = Answer(2334, () => m_Game.Click(main, "zhanbutai"),
			"SC_FactionGetPrayBaseInfoRet errorcode=0 faclevel=2 prayvalue=40 prayloglist=[ {prayname=Ann praytype=2 playercolor=1 isdouble=0} ]");
		Assert.Equal(1u, ((CS_FactionGetPrayBaseInfo)open.Packet).withpraylog);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildZhanBuTai>.Instance(false) != null && IGameUI<GuildMain>.Instance(false) == null), "prayer screen");
		UIPanel pray = GameFixture.Panel("ui/uijuntuan_zhanbu.xml");
		Assert.Equal("1/30", GameFixture.Text(pray, "txt_curnum"));
		Assert.Equal("40/120", GameFixture.Text(pray, "txt_curjindu"));
		Assert.Equal(40u, GuildManager.m_uPray);

		// The first tier (1000 gold; the player holds 10000) chosen, then pray.
		m_Game.Click(pray, "jt_chuji");
		Assert.True(pray.GetObject("btn_zhanbu").m_bVisible);
		ReceivedRequest req = Answer(2336, () => m_Game.Click(pray, "btn_zhanbu"), "SC_FactionStartPrayRet errorcode=0 praytype=1 isdouble=0");
		Assert.Equal(1u, ((CS_FactionStartPray)req.Packet).praytype);
		Assert.True(m_Game.RunUntil(() => GuildManager.m_uHadpray == 1), "prayed");
		Assert.Equal("2/30", GameFixture.Text(pray, "txt_curnum"));
		Assert.True(pray.GetObject("yizhanbu0").m_bVisible);
		Assert.False(pray.GetObject("btn_zhanbu").m_bVisible);

		// The first chest (36 prayer points at level 2, config/faction.csv) is reached: its glow
		// opens it, and its claim is sent (2338).
		m_Game.Click(pray, "effect_can_get0");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildZhanBuBox>.Instance(false) != null), "prayer chest");
		ReceivedRequest claim = Answer(2338, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_zhanbubox.xml"), "btn_lingqu"), null);
		Assert.Equal(1u, ((CS_FactionOpenPrayBox)claim.Packet).boxid);
		m_Game.Click(GameFixture.Panel("ui/uijuntuan_zhanbubox.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildZhanBuBox>.Instance(false) == null), "prayer chest closed");

		// Its close button goes back to the main city (the close callback is not asked for).
		m_Game.Click(pray, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildZhanBuTai>.Instance(false) == null), "prayer closed");
		Assert.Null(IGameUI<GuildMain>.Instance(false));
		SetGuild(false);
	}

	// Guild 7's members: Ann its master, the player a member (as the server lists them).
	static string Members()
	{
		return "SC_FactionGetMemberListRet errorcode=0 memlist=[ {memid=r2 memname=Ann memlevel=30 memposition=1 memviplev=1 defineId=20001 dressId=0 zdl=5000 jtgx=300 dayjtgx=20 offtime=0 entertime=0}"
			+ " {memid=r10001 memname=\"" + RoleInfo.m_strName + "\" memlevel=1 memposition=3 memviplev=0 defineId=20001 dressId=0 zdl=800 jtgx=10 dayjtgx=5 offtime=0 entertime=0} ]";
	}

	// The guild's info screen (yizhengting), which asks for the member list, then its member list.
	UIPanel OpenMemberList()
	{
		UIPanel main = OpenGuildMain();
		Answer(2317, () => m_Game.Click(main, "yizhengting"), Members());
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildInfo>.Instance(false) != null && GuildManager.m_Position == GuildManager.PositionType.NormalMember), "guild info");
		Assert.Null(IGameUI<GuildMain>.Instance(false));
		m_Game.Click(GameFixture.Panel("ui/uijuntuan_information.xml"), "btn_member");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMemberList>.Instance(false) != null && IGameUI<GuildInfo>.Instance(false) == null), "member list");
		return GameFixture.Panel("ui/uijuntuan_memberlist.xml");
	}

	[Fact]
	public void GuildInfoShowsMemberList()
	{
		UIPanel members = OpenMemberList();
		Assert.Equal("2/30", GameFixture.Text(members, "txt_num0"));
		UIList rows = (UIList)members.GetObject("rivalList");
		Assert.Equal(2, rows.m_ListElement.Count);
		UIObjectCollection ann = rows.m_ListElement[0].m_Collection;
		Assert.EndsWith("Ann", ((UIText)ann.GetObject("jt_name")).m_strText);
		Assert.Equal("5000", ((UIText)ann.GetObject("jt_zhanli_0")).m_strText);
		Assert.Equal("300", ((UIText)ann.GetObject("jt_gongxian_0")).m_strText);
		// A member sees no invite button.
		Assert.False(members.GetObject("btn_yaoqing").m_bVisible);
		// Made master (the server's list again), the player appoints Ann vice master (2319, operate 1).
		m_Game.Server.Push(Members().Replace("memposition=1", "memposition=0").Replace("memposition=3", "memposition=1").Replace("memposition=0", "memposition=3"));
		Assert.True(m_Game.RunUntil(() => GuildManager.m_Position == GuildManager.PositionType.Master), "master");
		m_Game.Click(rows.m_ListElement.Find(e => ((UIText)e.m_Collection.GetObject("jt_name")).m_strText.EndsWith("Ann")).m_Collection.GetObject("rob5"));
		ReceivedRequest req = Answer(2319, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_renming.xml"), "ebutton1"), null);
		Assert.Equal("memid=r2 operate=1", req.Fields);
		m_Game.TapAt(5f, 700f);

		// Its close button goes back to the guild main screen.
		m_Game.Click(members, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMemberList>.Instance(false) == null && IGameUI<GuildMain>.Instance(false) != null), "guild main again");
		CloseGuildMain();
	}

	[Fact]
	public void LeaveGuildFromMemberList()
	{
		UIPanel members = OpenMemberList();
		UIObjectCollection me = ((UIList)members.GetObject("rivalList")).m_ListElement[1].m_Collection;
		Assert.Equal(StringManager.GetString("GUILD_BTNTXT0"), ((UIText)me.GetObject("txt_saodang5")).m_strText);
		m_Game.Click(me.GetObject("rob5"));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null), "leave box");
		UIPanel box = GameFixture.Panel("ui/uimessagebox.xml");
		Assert.Equal(StringManager.GetString("GUILD_OUT_TIPS"), GameFixture.Text(box, "txtcontent"));
		// OK (the second button) asks to leave (operate 5); the server's answer takes the player out
		// of the guild and closes the guild screens, back to the main city.
		ReceivedRequest req = Answer(2319, () => m_Game.Click(box, "btn1"), "SC_FactionOperateMemRet errorcode=0 memid=r10001 operate=5");
		Assert.Equal(5u, ((CS_FactionOperateMem)req.Packet).operate);
		Assert.Equal("r10001", ((CS_FactionOperateMem)req.Packet).memid);
		Assert.True(m_Game.RunUntil(() => GuildManager.m_uID == 0 && IGameUI<GuildMemberList>.Instance(false) == null), "left the guild");
		Assert.Null(IGameUI<UIMessageBox>.Instance(false));
		Assert.Null(IGameUI<GuildMain>.Instance(false));
		SetGuild(false);
	}

	// The player Guild 7's master, Ann a member: her row's key opens the positions (GuildMemRenmin),
	// whose keys read what they do: hand over (operate 6) and appoint a vice master (operate 1); the
	// master's own key disbands (2311).
	[Fact]
	public void HandOverAndAppointKeys()
	{
		UIPanel main = OpenGuildMain();
		string members = Members().Replace("memposition=1", "memposition=x").Replace("memposition=3", "memposition=1").Replace("memposition=x", "memposition=3");
		Answer(2317, () => m_Game.Click(main, "yizhengting"), members);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildInfo>.Instance(false) != null && GuildManager.m_Position == GuildManager.PositionType.Master), "guild info");
		m_Game.Click(GameFixture.Panel("ui/uijuntuan_information.xml"), "btn_member");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMemberList>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uijuntuan_memberlist.xml").GetObject("rivalList")).m_ListElement.Count == 2), "member list");
		UIList rows = (UIList)GameFixture.Panel("ui/uijuntuan_memberlist.xml").GetObject("rivalList");
		m_Game.Frames(30); // the rows come to rest
		int nAnn = rows.m_ListElement.FindIndex(e => ((UIText)e.m_Collection.GetObject("jt_name")).m_strText.EndsWith("Ann"));
		Assert.Equal(("Positions", "Remove"), (GameFixture.RowText(rows, nAnn, "txt_saodang5"), GameFixture.RowText(rows, nAnn, "txt_saodang")));
		m_Game.ClickRow(rows, nAnn, "rob5");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMemRenmin>.Instance(false) != null), "positions");
		UIPanel renming = GameFixture.Panel("ui/uijuntuan_renming.xml");
		Assert.Equal("Hand over", GameFixture.Text(renming, "etext0"));
		Assert.Equal("Appoint", GameFixture.Text(renming, "etext1"));
		Assert.Equal(1u, ((CS_FactionOperateMem)Answer(2319, () => m_Game.Click(renming, "ebutton1"), null).Packet).operate);
		m_Game.TapAt(5f, 700f);
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildMemRenmin>.Instance(false) == null), "positions closed");

		// The master's own key disbands: in the legion's first day its tip says no; after it, OK
		// in the box asks to disband (2311).
		int nMe = rows.m_ListElement.FindIndex(e => ((UIText)e.m_Collection.GetObject("jt_name")).m_strText.EndsWith(RoleInfo.m_strName));
		m_Game.Server.Push(BASE_INFO + " createtime=$TIME");
		Assert.True(m_Game.RunUntil(() => GuildManager.m_uCreatetime != 0), "a new legion");
		m_Game.ClickRow(rows, nMe, "rob5");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("The legion cannot be disbanded in its first day."), 60), "first-day tip");
		m_Game.Server.Push(BASE_INFO);
		Assert.True(m_Game.RunUntil(() => GuildManager.m_uCreatetime == 0), "an old legion");
		m_Game.ClickRow(rows, nMe, "rob5");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMessageBox>.Instance(false) != null), "disband box");
		Assert.Equal(7u, ((CS_FactionDelete)Answer(2311, () => m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1"), null).Packet).facid);
		m_Game.ToMainCity();
		SetGuild(false);
	}

	// The server's date (common-data slot 1003; its clock, slot 1002, comes at login) pushed as the
	// server sends it, today noon (the dungeon opens 10:00–22:00 server time); taken out again after
	// the test.
	void ServerClock(bool bSet)
	{
		if (bSet)
		{
			m_Game.Server.Push("SC_PlayerComData operate=update datalist=[ {dpos=1003 dnumber=0 dstr=\"" + DateTime.Now.ToString("yyyy-MM-dd") + " 12:00:00\"} ]");
			Assert.True(m_Game.RunUntil(() => RoleInfo.getServerDateTimeNow().Hour == 12), "server clock");
		}
		else
			RoleInfo.m_ComDatalist.RemoveAll(d => d.dpos == 1003);
	}

	// Dungeon 1 with its third camp cleared.
	const string DUP_INFO = "SC_FactionGetDupBaseInfoRet findupid=0 setdupid=1 duplist=[ {dupid=1 finished=false duplist=[ {pos1hp=300 pos1maxhp=400} {pos1hp=400 pos1maxhp=400} {pos1hp=0 pos1maxhp=400} ] openboxlist=[ {list=[]} {list=[]} {list=[]} ]} ]";

	[Fact]
	public void AttackGuildDungeonShowsResult()
	{
		ServerClock(true);
		try
		{
			UIPanel main = OpenGuildMain();
			Answer(2340, () => m_Game.Click(main, "juntuanfuben"), DUP_INFO);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupStageMain>.Instance(false) != null && IGameUI<GuildMain>.Instance(false) == null), "dungeon map");
			UIPanel around = GameFixture.Panel("ui/guild_dup_around.xml");
			Assert.Equal("#cffb821Blackwater", GameFixture.Text(around, "stage_name"));
			Assert.Equal("42%", GameFixture.Text(around, "progress_txt"));
			Assert.Equal(1, GuildManager.m_dupBaseInfo.setdupid);

			// The stage under attack is tapped on the map (a model in the scroll scene: picked as its tap
			// picks it), then the first camp, then attack.
			GuildDupStageMain map = IGameUI<GuildDupStageMain>.Instance(false);
			map.m_Scroll.m_PushObject = map.m_Scroll.m_ListObject.Find(o => o.m_UserData is GuildStageDetail.StageDetail);
			Assert.NotNull(map.m_Scroll.m_PushObject);
			map.m_Scroll.m_pCallBack();
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildStageDetail>.Instance(false) != null), "stage detail");
			UIPanel detail = GameFixture.Panel("ui/guilddup_detail.xml");
			Assert.Equal("25%", GameFixture.Text(detail, "progress_txt0"));
			m_Game.Click(detail, "njt_jz_momeng0");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupShipInfo>.Instance(false) != null), "camp");
			UIPanel ship = GameFixture.Panel("ui/guildshipinfo.xml");
			Assert.Equal("300/400", GameFixture.Text(ship, "hp_txt"));
			uint uAtk = GuildManager.m_curAtkTimes;
			ReceivedRequest atk = Answer(2344, () => m_Game.Click(ship, "tiaozhanbtn"), "SC_FactionDupStartAtkRet errorcode=0 thehurt=120 getjtgx=15 islastatk=0");
			Assert.Equal(1, ((CS_FactionDupStartAtk)atk.Packet).duppos);
			Assert.Equal(1, ((CS_FactionDupStartAtk)atk.Packet).dupid);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupResult>.Instance(false) != null), "result");
			UIPanel result = GameFixture.Panel("ui/guild_result.xml");
			Assert.Equal("120", GameFixture.Text(result, "damage_num"));
			Assert.Equal("15", GameFixture.Text(result, "gonxian_num"));
			Assert.Equal(uAtk + 1, GuildManager.m_curAtkTimes);

			// Back out: the result closes on a tap after two seconds, the camp by its close button, the
			// dungeon (asking for fresh data first) by its close button, back to the guild main screen.
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			m_Game.RunUntil(() => watch.Elapsed.TotalSeconds > 2.5, 5000);
			m_Game.TapAt(640f, 600f);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupResult>.Instance(false) == null), "result closed");
			m_Game.Click(ship, "closebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupShipInfo>.Instance(false) == null), "camp closed");

			// The treasure of the cleared third camp: the chest of the stage detail, the camp, its box.
			m_Game.Click(detail, "zjt_baoxiang_01");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupBaoZang>.Instance(false) != null), "treasure screen");
			UIPanel treasure = GameFixture.Panel("ui/guildbaozang.xml");
			m_Game.ClickRow((UIList)treasure.GetObject("typelist"), 2, "tubiaotype");
			Assert.Equal(StringManager.GetString("GUILD_KELINGQUBZ"), GameFixture.Text(treasure, "gettip"));
			ReceivedRequest box = Answer(2348, () => m_Game.Click(treasure, "banzangbtn"), "SC_FactionDupOpenBoxRet errorcode=0 dupid=1 duppos=3 boxid=5 boxgetid=2");
			Assert.Equal(3, ((CS_FactionDupOpenBox)box.Packet).duppos);
			Assert.True(m_Game.RunUntil(() => GameFixture.Text(treasure, "gettip") == StringManager.GetString("GUILD_YILINGQUBZ")), "box opened");
			Assert.EndsWith("Stamina pill#Cx4", GameFixture.RowText(treasure, "peoplelist", 0, "name0"));
			// the chests' preview opens over the treasure and closes
			m_Game.Click(treasure, "previewbtn");
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/guildpreview.xml") != null), "chests' preview");
			m_Game.Click(GameFixture.Panel("ui/guildpreview.xml"), "closebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupPreview>.Instance(false) == null), "preview closed");
			m_Game.Click(treasure, "closebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupBaoZang>.Instance(false) == null), "treasure closed");
			Answer(2340, () => m_Game.Click(around, "closebtn"), DUP_INFO);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildStageDetail>.Instance(false) == null && IGameUI<GuildDupStageMain>.Instance(false) != null), "dungeon map again");
			// VIP 0 may buy attacks (viptimes.csv facbuyatk)
			m_Game.Click(GameFixture.Panel("ui/guild_dup_around.xml"), "addtimebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupBuyAtkTime>.Instance(false) != null), "buy attacks");
			m_Game.Click(GameFixture.Panel("ui/guildbuyatknum.xml"), "btnclose");
			// The damage ranking (2355) lists the attackers; the clear rewards of dungeon 1, cleared, claimed (2356).
			Answer(2354, () => m_Game.Click(around, "zhanjibtn"), "SC_FactionGetHurtRankRet myHurtRankOnOne=1 myHurtOnOne=120 HurtRankOnOne=[ {playerName=Ann playerDefineId=20001 playerVipLevel=1 atktimes=2 hurt=120} ]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupRank>.Instance(false) != null), "ranking");
			Assert.Equal("Ann", GameFixture.RowText(GameFixture.Panel("ui/guildpaihang.xml"), "zhanjilist", 0, "name"));
			m_Game.Click(GameFixture.Panel("ui/guildpaihang.xml"), "closebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupRank>.Instance(false) == null), "ranking closed");
			m_Game.Server.Push(DUP_INFO.Replace("findupid=0", "findupid=1"));
			Assert.True(m_Game.RunUntil(() => GuildManager.m_dupBaseInfo.findupid == 1), "dungeon 1 cleared");
			m_Game.Click(around, "jianglibtn");
			UIList rewards = (UIList)GameFixture.Panel("ui/guildtongguanreward.xml").GetObject("reward_list");
			Assert.Equal("x20000", GameFixture.RowText(rewards, 0, "etext2"));
			Assert.Equal(1u, ((CS_FactionDupGetTGJL)Answer(2356, () => m_Game.ClickRow(rewards, 0, "lingqubtn"), null).Packet).dupid);
			m_Game.Click(GameFixture.Panel("ui/guildtongguanreward.xml"), "closebtn");
			m_Game.Click(GameFixture.Panel("ui/guild_dup_around.xml"), "closebtn");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDupAroundUI>.Instance(false) == null && IGameUI<GuildMain>.Instance(false) != null), "guild main again");
			CloseGuildMain();
		}
		finally
		{
			ServerClock(false);
		}
	}

	// The server's module switches (message 841 sends the whole list): these opened on top of the
	// login's, the login's list again after the test.
	void OpenModules(bool bOpen, params int[] ids)
	{
		List<string> list = ModuleManager.m_listModule.ConvertAll(m => "{moduleEnum=" + m.moduleEnum + " isopen=" + (m.isopen ? "true" : "false") + "}");
		list.RemoveAll(t => Array.Exists(ids, id => t.StartsWith("{moduleEnum=" + id + " ")));
		if (bOpen)
			foreach (int id in ids)
				list.Add("{moduleEnum=" + id + " isopen=true}");
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ " + string.Join(" ", list) + " ]");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState((EModule)ids[0]) == bOpen), "modules");
	}

	[Fact]
	public void LearnGuildSkill()
	{
		OpenModules(true, (int)EModule.GUILDNEWSKILL);
		try
		{
			UIPanel main = OpenGuildMain();
			m_Game.Click(main, "juntuanjinneg");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildNewSkill>.Instance(false) != null && IGameUI<GuildMain>.Instance(false) == null), "skill screen");
			UIPanel skill = GameFixture.Panel("ui/uiguild_newskill.xml");
			Assert.Equal("Iron Wall", GameFixture.Text(skill, "title_text"));
			Assert.Equal(StringManager.GetString("GUILD_SKILLLEARN"), GameFixture.Text(skill, "lworjj_text"));
			Assert.Equal("#c00ff00x50", GameFixture.Text(skill, "item_neednum"));
			Assert.Equal("Defence +5%", GameFixture.Text(skill, "next_desc"));

			ReceivedRequest req = Answer(2398, () => m_Game.Click(skill, "btn_lworlvup"), "SC_FactionStudyOneSkillRet errorcode=0 skillID=1 currlv=1 currenergy=30");
			Assert.Equal(1, ((CS_FactionStudyOneSkill)req.Packet).skillID);
			Assert.True(m_Game.RunUntil(() => GuildManager.m_currenergy == 30), "learned");
			Assert.Equal(1, GuildManager.GetOneFactionSkill(1).skillLevel);
			Assert.Equal("Defence +5%", GameFixture.Text(skill, "cur_desc"));
			Assert.Equal("Defence +10%", GameFixture.Text(skill, "next_desc"));
			Assert.Equal(StringManager.GetString("GUILD_SKILLLLVUP"), GameFixture.Text(skill, "lworjj_text"));

			// The list holds the three skills of config/faction_skillbase.csv; a tap shows the second.
			UIList list = (UIList)skill.GetObject("skill_list");
			Assert.Equal(new[] { "Iron Wall", "Sharp Blades", "Vigour" }, list.m_ListElement.ConvertAll(r => ((UIText)r.m_Collection.GetObject("skill_name")).m_strText));
			m_Game.ClickRow(list, 1, "skill_icon");
			Assert.Equal("Sharp Blades", GameFixture.Text(skill, "title_text"));
			Assert.Equal("Attack +5%", GameFixture.Text(skill, "next_desc"));

			m_Game.Click(skill, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildNewSkill>.Instance(false) == null), "skill screen closed");
			SetGuild(false);
		}
		finally
		{
			OpenModules(false, (int)EModule.GUILDNEWSKILL);
		}
	}

	// The guild's fun hub (GuildHappyMain), from the guild main screen.
	UIPanel OpenHappyMain()
	{
		UIPanel main = OpenGuildMain();
		m_Game.Click(main, "yuliu");
		Assert.True(m_Game.RunUntil(() => IGameUI<GuildHappyMain>.Instance(false) != null && IGameUI<GuildMain>.Instance(false) == null), "guild fun hub");
		return GameFixture.Panel("ui/uijuntuan_happymain.xml");
	}

	const string DONATE_ITEM = "ownername=Ann ownerid=r2 ownercolor=2 facpos=3 spid=40951 neednum=10 createtime=0 closetime=2000000000 applydec=\"Need blades\"";

	[Fact]
	public void DonateCardPieceToMember()
	{
		OpenModules(true, (int)EModule.Juanka);
		ServerClock(true);
		try
		{
			UIPanel happy = OpenHappyMain();
			Answer(2386, () => m_Game.Click(happy, "jt_jk_btn"),
				"SC_FactionDonateOpenRet maxApplyNum=3 curApplyNum=1 sortlist=[ {memname=Ann defineid=20001 totaldonate=9 curdonate=2 vip=1} ] donatelist=[ {" + DONATE_ITEM + " curnum=3 donateridlist=[]} ]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDonate>.Instance(false) != null && IGameUI<GuildHappyMain>.Instance(false) == null), "donation screen");
			UIPanel donate = GameFixture.Panel("ui/uijuntuan_donate.xml");
			Assert.Equal("2/3", GameFixture.Text(donate, "curapply_text"));
			UIList rows = (UIList)donate.GetObject("donate_list");
			Assert.Single(rows.m_ListElement);
			UIObjectCollection row = rows.m_ListElement[0].m_Collection;
			Assert.Equal("3/10", ((UIText)row.GetObject("curpiece_num")).m_strText);
			Assert.Equal("Need blades", ((UIText)row.GetObject("requester_word")).m_strText);

			// The player holds two pieces and gives one.
			m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40951 count=2 cretime=0} ]");
			Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodityCount(40951) == 2), "pieces");
			ReceivedRequest req = Answer(2390, () => m_Game.Click(row.GetObject("btn_donate")),
				"SC_FactionDonateOtherRet errorcode=0 donatenum=1 donatecolor=4\nSC_FactionDonateUpdateOne optype=0 donateitem={" + DONATE_ITEM + " curnum=4 donateridlist=[ {donaterid=r10001 spnum=1} ]}");
			Assert.Equal(40951u, ((CS_FactionDonateOther)req.Packet).spid);
			Assert.Equal("r2", ((CS_FactionDonateOther)req.Packet).targetid);
			Assert.True(m_Game.RunUntil(() => ((UIText)rows.m_ListElement[0].m_Collection.GetObject("curpiece_num")).m_strText == "4/10"), "row updated");
			Assert.EndsWith("1/5", ((UIText)rows.m_ListElement[0].m_Collection.GetObject("niyijz_txt")).m_strText);
			Assert.Equal(4, GuildManager.m_factionDonateOpenRet.donatelist[0].curnum);
			// The row's info key shows who gave (2392); the box's close answers.
			Answer(2392, () => m_Game.Click(rows.m_ListElement[0].m_Collection.GetObject("info_btn")),
				"SC_FactionDonateLogRet errorcode=0 donatelog=[ {donatername=Hero10001 color=1 facpos=1 spid=40951 spnum=1} ]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDonateInfo>.Instance(false) != null), "donation info");
			m_Game.Click(GameFixture.Panel("ui/uijuntuan_jzinfo.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDonateInfo>.Instance(false) == null), "donation info closed");

			m_Game.Click(donate, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDonate>.Instance(false) == null), "donation closed");
			m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40951 count=0 cretime=0} ]");
			SetGuild(false);
		}
		finally
		{
			ServerClock(false);
			OpenModules(false, (int)EModule.Juanka);
		}
	}

	[Fact]
	public void WenWuBossShowsBossAndNeedsToken()
	{
		OpenModules(true, (int)EModule.Wentaowulue);
		ServerClock(true);
		try
		{
			// The server says the boss battle (type 2) is on.
			m_Game.Server.Push("SC_WenWuTime Type=2 startTime=0 endTime=2000000000");
			Assert.True(m_Game.RunUntil(() => GuildManager.m_wwType == 2), "boss phase");
			UIPanel happy = OpenHappyMain();
			Answer(2376, () => m_Game.Click(happy, "jt_ww_icon"),
				"SC_WenWuBossSendData addAttr=10 BuyAttrCount=1 BuyAttrMax=5 BuyAttrCost=20 attrUp=5 BossHP=7500 BossName=Ogre BossLevel=3");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildWuLueMain>.Instance(false) != null && IGameUI<GuildHappyMain>.Instance(false) == null), "boss screen");
			UIPanel boss = GameFixture.Panel("ui/uijuntuan_wulue.xml");
			Assert.Equal("75%", GameFixture.Text(boss, "hp_text"));
			Assert.Equal("1/5", GameFixture.Text(boss, "guwu_num"));
			Assert.Equal("10%", GameFixture.Text(boss, "total_addatk"));
			Assert.Equal("20", GameFixture.Text(boss, "zuanshi_num"));

			// Attacking the boss takes a WenWu token (item 40172); with none, only a tip.
			int from = m_Game.Server.Received.Count;
			m_Game.Click(boss, "bossmodel");
			Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("WENWUPAI_NOTENOUGH")), 60), "no token tip");
			Assert.Null(m_Game.Server.WaitFor(2380, 0, from));

			// With a token the attack goes out; its result shows the damage and the fight rewards.
			m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40172 count=1 cretime=0} ]");
			Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodityCount(40172) == 1), "token");
			Answer(2380, () => m_Game.Click(boss, "bossmodel"), "SC_WenWuBoss_Battle kill=false hurtNum=1200");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDatiResult>.Instance(false) != null), "result");
			UIPanel result = GameFixture.Panel("ui/guild_wenwuresult.xml");
			Assert.Equal("1200", GameFixture.Text(result, "damage_num"));
			Assert.Equal("x20", GameFixture.RowText(result, "rewardlist", 0, "etext"));
			Assert.False(result.GetObject("killrewardlist").m_bVisible);
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			m_Game.RunUntil(() => watch.Elapsed.TotalSeconds > 2.5, 5000);
			m_Game.TapAt(640f, 600f);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDatiResult>.Instance(false) == null), "result closed");
			m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40172 count=0 cretime=0} ]");

			// The ranking (2384 → 2385): the guilds ranked, then the rank rewards (config/wenwuRank.csv).
			Answer(2384, () => m_Game.Click(boss, "rankbtn"), "SC_WenWuBoss_GetSort rank=1 list=[ {rank=1 facname=Wolves viplevel=2 facicon=101 name=Ann faclevel=3 hit=50 gsid=1} ]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildWentaoRank>.Instance(false) != null), "ranking");
			UIPanel rank = GameFixture.Panel("ui/uijuntuan_wtrank.xml");
			Assert.Equal("Ann", GameFixture.RowText(rank, "rivalList", 0, "jtz_name"));
			m_Game.Click(rank, "btn_paihang1");
			Assert.Equal("x300", GameFixture.RowText(rank, "reward_list", 0, "etext0"));
			m_Game.Click(rank, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildWentaoRank>.Instance(false) == null), "ranking closed");

			m_Game.Click(boss, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildWuLueMain>.Instance(false) == null), "boss screen closed");
			m_Game.Server.Push("SC_WenWuTime Type=0 startTime=0 endTime=0");
			Assert.True(m_Game.RunUntil(() => GuildManager.m_wwType == 0), "activity reset");
			SetGuild(false);
		}
		finally
		{
			ServerClock(false);
			OpenModules(false, (int)EModule.Wentaowulue);
		}
	}

	[Fact]
	public void AnswerGuildQuiz()
	{
		OpenModules(true, (int)EModule.Wentaowulue);
		try
		{
			// The quiz (type 1) is on and its first question is out: the right answer in slot B.
			m_Game.Server.Push("SC_WenWuTime Type=1 startTime=0 endTime=2000000000");
			m_Game.Server.Push("SC_WenWuQuesion defineid=1 Type=0 question=\"Nearest star?\" wrong1=Vega wrong2=Rigel right=Sun endTime=2000000000 Gongxun=0 dianjiNum=0 index=1 Max=10 rightlist=[2 1 3]");
			Assert.True(m_Game.RunUntil(() => GuildManager.m_wwType == 1 && GuildManager.m_wenWuQuesion != null), "quiz phase");
			UIPanel happy = OpenHappyMain();
			m_Game.Click(happy, "jt_ww_icon");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDatiMain>.Instance(false) != null && IGameUI<GuildHappyMain>.Instance(false) == null), "quiz screen");
			UIPanel quiz = GameFixture.Panel("ui/uijuntuan_datimain.xml");
			Assert.EndsWith("#CNearest star?", GameFixture.Text(quiz, "question"));
			Assert.Equal("#cfff600B.#CSun", GameFixture.Text(quiz, "answer1"));
			Assert.Equal("1~2", ((UIText)((UIList)quiz.GetObject("rewardlist")).m_ListElement[1].m_Collection.GetObject("etext")).m_strText);

			// The guild chat beside the quiz (scaled 0.8): its face list opens, a guild line goes out.
			UIPanel chat = GameFixture.Panel("ui/uicommonchat.xml");
			Action<string> tapChat = name => { UIObject o = GameFixture.RowObject(chat, "chatsendlist", 0, name); m_Game.TapAt(chat.m_fX + (o.m_Rect.m_fLeft + o.m_Rect.m_fRight) / 2f * chat.m_vScale.x, chat.m_fY + (o.m_Rect.m_fTop + o.m_Rect.m_fBottom) / 2f * chat.m_vScale.y); };
			m_Game.Frames(30);
			tapChat("lt_biaoqing");
			Assert.True(m_Game.RunUntil(() => IGameUI<UICommonChatImage>.Instance(false) != null), "guild chat faces");
			((UIEdit)GameFixture.RowObject(chat, "chatsendlist", 0, "editChat")).SetText("hello guild");
			Assert.Contains("channeltype=2", Answer(4096, () => tapChat("send"), null).Fields);

			// The bubble carrying the right answer (slot B's effect) is tapped (a model drifting over
			// the screen: picked as its tap picks it).
			UIObject3D bubble = (UIObject3D)quiz.m_ObjectCollection.m_ListObject.Find(o => o is UIObject3D && o.m_strName.StartsWith("paopao") && ((UIObject3D)o).m_uRenderID == 255);
			Assert.NotNull(bubble);
			ReceivedRequest req = Answer(2373, () => bubble.m_pCallBack(), "SC_WenWuQuesionRe defineid=1 Type=1");
			Assert.Equal(1u, ((CS_WenWuQuesionRe)req.Packet).Type);
			Assert.True(m_Game.RunUntil(() => GuildManager.m_wenWuQuesion.Type == 1 && IGameUI<UIGetRewardsForAction>.Instance(false) != null), "answered right");
			Assert.False(bubble.m_bVisible);

			// The right answer's reward closes on a tap once shown; the true mark then shows.
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			m_Game.RunUntil(() => watch.Elapsed.TotalSeconds > 1.5, 5000);
			m_Game.TapAt(640f, 600f);
			Assert.True(m_Game.RunUntil(() => IGameUI<UIGetRewardsForAction>.Instance(false) == null), "reward closed");
			Assert.True(quiz.GetObject("boolimg").m_bVisible);

			// The quiz goes on to its tenth question, each shown with its rewards.
			for (int q = 2; q <= 10; q++)
			{
				m_Game.Server.Push("SC_WenWuQuesion defineid=" + q + " Type=0 question=\"Question " + q + "?\" wrong1=A wrong2=B right=C endTime=2000000000 Gongxun=0 dianjiNum=0 index=" + q + " Max=10 rightlist=[1 2 3]");
				Assert.True(m_Game.RunUntil(() => GameFixture.Text(quiz, "question").EndsWith("Question " + q + "?")), "question " + q);
			}
			Assert.Equal("5~6", ((UIText)((UIList)quiz.GetObject("rewardlist")).m_ListElement[1].m_Collection.GetObject("etext")).m_strText);

			// Its close button goes back to the main city (the close callback is not asked for).
			m_Game.Click(quiz, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildDatiMain>.Instance(false) == null), "quiz closed");
			Assert.Null(IGameUI<GuildHappyMain>.Instance(false));
			SetGuild(false);
			m_Game.Server.Push("SC_WenWuTime Type=0 startTime=0 endTime=0");
			Assert.True(m_Game.RunUntil(() => GuildManager.m_wwType == 0), "activity reset");
		}
		finally
		{
			GuildManager.m_wenWuQuesion = null;
			OpenModules(false, (int)EModule.Wentaowulue);
		}
	}

	[Fact]
	public void GuildWarShowsEnrolmentPhase()
	{
		OpenModules(true, (int)EModule.GUIDEFIGHT);
		ServerClock(true);
		try
		{
			UIPanel happy = OpenHappyMain();
			// Enrolment (battle type 1) open for another hour; the guild has not enrolled a star yet.
			string stars = "";
			for (int i = 1; i <= 5; i++)
				stars += " {defineid=" + i + " Type=0 StarName=\"\" ZhanlingfacName=\"\" ZhanlingFacLevel=0 ZhanlingFacZdl=0 ZhanlingFacIcon=0 facLevelLimit=1 facGuid=\"\"}";
			Answer(2401, () => m_Game.Click(happy, "jt_jtz_icon"),
				"SC_FB_GetBaseInfo battleType=1 nextTime=2000000000 Enroll_defineid=0 encType=0 RuqingData=[] MaxRuqin=3 todayRuqin=0 tonzhi=false list=[" + stars + " ] nextHour=20 isTomorrow=false");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) != null && IGameUI<GuildHappyMain>.Instance(false) == null), "guild war screen");
			Assert.Equal(1u, GuildFightManager.m_FbBaseInfo.battleType);
			UIPanel war = GameFixture.Panel("ui/uijt_xyzbmain.xml");
			Assert.Equal(StringManager.GetString("GUILD_WU"), GameFixture.Text(war, "my_state"));
			Assert.True(m_Game.RunUntil(() => (GameFixture.Text(war, "timeend_text") ?? "").StartsWith(StringManager.GetString("GUILD_BAOMINGEND"))), "enrolment countdown");
			// The master enrols from the stars; the notify-the-guild button is for the members.
			Assert.False(war.GetObject("my_opbtn").m_bVisible);
			// Five stars on two pages of four.
			UIList list = (UIList)war.GetObject("star_list");
			Assert.Equal(2, list.m_ListElement.Count);
			Assert.Equal("Aurora", GameFixture.RowText(list, 0, "starname0"));
			Assert.Equal("Thorn", GameFixture.RowText(list, 1, "starname0"));
			Assert.False(GameFixture.RowObject(list, 1, "star_icon1").m_bVisible);

			// The first star opens its enrolment screen; the master enrols the guild there.
			ReceivedRequest one = Answer(2403, () => m_Game.ClickRow(list, 0, "star_icon0"), "SC_FB_GetOneStarInfo define=1 MYPos=0 list=[]");
			Assert.Equal(1u, ((CS_FB_GetOneStarInfo)one.Packet).define);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildBaoming>.Instance(false) != null), "enrolment screen");
			UIPanel enrol = GameFixture.Panel("ui/ui_jtbaoming.xml");
			Assert.EndsWith("0/4", GameFixture.Text(enrol, "cur_num"));
			ReceivedRequest req = Answer(2405, () => m_Game.Click(enrol, "baomingbtn"), "SC_FB_Enroll define=1");
			Assert.Equal(1u, ((CS_FB_Enroll)req.Packet).define);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildBaoming>.Instance(false) == null), "enrolled");
			Assert.Equal("Aurora:", GameFixture.Text(war, "my_state"));
			Assert.True(GameFixture.RowObject(list, 0, "xingqiutexiao0").m_bVisible);

			// Its close button goes back to the fun hub, whose close button goes back to the guild main screen.
			m_Game.Click(war, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) == null && IGameUI<GuildHappyMain>.Instance(false) != null), "fun hub again");

			// In the invasion phase (battle type 0) the screen lists the guild's invasions.
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_happymain.xml"), "jt_jtz_icon"),
				"SC_FB_GetBaseInfo battleType=0 nextTime=2000000000 Enroll_defineid=0 encType=0 RuqingData=[ {defineid=2 Time=65 encNum=0} ] MaxRuqin=3 todayRuqin=1 tonzhi=false list=[" + stars + " ] nextHour=20 isTomorrow=false");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) != null), "invasion phase");
			war = GameFixture.Panel("ui/uijt_xyzbmain.xml");
			Assert.Equal("Invaded Ember", GameFixture.RowText((UIList)war.GetObject("ruqininfo_list"), 0, "yiqinru_txt"));
			m_Game.Click(war, "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) == null && IGameUI<GuildHappyMain>.Instance(false) != null), "fun hub again");

			// A star the guild holds opens its command view (2419 → 2420): its pirate, tapped, is fought (2421).
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_happymain.xml"), "jt_jtz_icon"),
				"SC_FB_GetBaseInfo battleType=0 nextTime=2000000000 Enroll_defineid=0 encType=0 RuqingData=[] MaxRuqin=3 todayRuqin=1 tonzhi=false list=[ {defineid=1 Type=1 StarName=\"\" ZhanlingfacName=Dragons ZhanlingFacLevel=1 ZhanlingFacZdl=0 ZhanlingFacIcon=101 facLevelLimit=1 facGuid=g7} ] nextHour=20 isTomorrow=false");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) != null), "held star");
			Answer(2419, () => m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "my_opbtn"),
				"SC_FB_OpenMyZhanling defineid=1 zhian=50 leijiReward=[] haidaoNum=1 HaiDaoList=[ {haidaoId=h1 name=Pete gsid=1 zdl=900 isPlayer=false} ] nextHour=20 isTomorrow=false");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildRuqinMain>.Instance(false) != null), "command view");
			UIList pirates = (UIList)GameFixture.Panel("ui/ui_jtruqinmain.xml").GetObject("enemy_list");
			Assert.EndsWith("-Pete", GameFixture.RowText(pirates, 0, "starname0"));
			Assert.Equal("h1", ((CS_FB_BattleHaiDao)Answer(2421, () => m_Game.ClickRow(pirates, 0, "star_icon0"), null).Packet).haidaoId);
			// the fold key lifts the info list by its own place in the row (under the money bar, the key alone in view) and back
			UIList info = (UIList)GameFixture.Panel("ui/ui_jtruqinmain.xml").GetObject("info_list");
			UIObject key = GameFixture.RowObject(info, 0, "zhedie_btn"), last = GameFixture.RowObject(info, 0, "etext");
			float top = info.m_Rect.m_fTop;
			m_Game.ClickRow(info, 0, "zhedie_btn");
			Assert.True(m_Game.RunUntil(() => info.m_Rect.m_fTop == top - key.m_fInitY), "folded");
			Assert.True(info.m_Rect.m_fTop + last.m_fInitY + last.m_fHeight <= 50 && info.m_Rect.m_fTop + key.m_fInitY >= 50, "only the key below the money bar");
			m_Game.ClickRow(info, 0, "zhedie_btn");
			Assert.True(m_Game.RunUntil(() => info.m_Rect.m_fTop == top), "unfolded");
			m_Game.Click(GameFixture.Panel("ui/ui_jtruqinmain.xml"), "btnclose");
			m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) == null && IGameUI<GuildHappyMain>.Instance(false) != null), "fun hub again");

			// In the fight phase (battle type 3) the enrolled guild goes to its duels (2409); our hero
			// beats theirs (2411), the attack and hit clips of the model placeholders (prefab/role)
			// timing the blows, and the beaten one falls.
			string fight = "SC_FB_GetBaseInfo battleType=3 nextTime=2000000000 Enroll_defineid=1 encType=0 RuqingData=[] MaxRuqin=3 todayRuqin=0 tonzhi=false list=[" + stars + " ] nextHour=20 isTomorrow=false";
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_happymain.xml"), "jt_jtz_icon"), fight);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) != null), "fight phase");
			string duelist = "{playerId=P pos=1 icon=0 zdl=100 name=P gsid=1 viplevel=0 color=1 model=20001}";
			Answer(2409, () => m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "my_opbtn"), "SC_FB_GetFightInfo leftHp=10000 rightHp=10000 leftPos=1 rightPos=1 leftMAXHp=1000 rightMAXHp=1000 leftfacName=Ours rightfacName=Theirs leftList=[ "
				+ duelist.Replace("P", "Me") + " ] RightList=[ " + duelist.Replace("P", "Foe") + " ] zhaobaoList=[] winSort=[]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFighting>.Instance(false) != null), "duel view");
			m_Game.Server.Push("SC_FB_UpdateOneBattle leftPos=1 RightPos=1 leftwin=true winhp=6000 lastBattle=true winsortdata={gsid=1 num=1 playerId=Me name=Me}");
			UIObject foe = GameFixture.Panel("ui/ui_jtfightmain.xml").GetObject("enemy_model");
			Assert.True(m_Game.RunUntil(() => !foe.m_bVisible, 1500), "the beaten one falls");
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/ui_jtfightmain.xml"), "btnclose"), fight);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFighting>.Instance(false) == null && IGameUI<GuildFightMain>.Instance(false) != null), "fight phase again");
			m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) == null && IGameUI<GuildHappyMain>.Instance(false) != null), "fun hub again");

			// In the waiting phase (battle type 2), before anyone of ours has signed up, the duel view
			// opens with our guild's name.
			string wait = fight.Replace("battleType=3", "battleType=2");
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/uijuntuan_happymain.xml"), "jt_jtz_icon"), wait);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) != null), "waiting phase");
			Answer(2409, () => m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "my_opbtn"), "SC_FB_GetFightInfo leftHp=10000 rightHp=10000 leftPos=1 rightPos=1 leftMAXHp=1000 rightMAXHp=1000 leftfacName=Ours rightfacName=\"\" leftList=[] RightList=[] zhaobaoList=[] winSort=[]");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFighting>.Instance(false) != null), "waiting view");
			Assert.Equal("Ours", GameFixture.RowText(GameFixture.Panel("ui/ui_jtfightmain.xml"), "center_list", 0, "my_guildname"));
			Answer(2401, () => m_Game.Click(GameFixture.Panel("ui/ui_jtfightmain.xml"), "btnclose"), wait);
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFighting>.Instance(false) == null && IGameUI<GuildFightMain>.Instance(false) != null), "waiting phase again");
			m_Game.Click(GameFixture.Panel("ui/uijt_xyzbmain.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildFightMain>.Instance(false) == null && IGameUI<GuildHappyMain>.Instance(false) != null), "fun hub again");
			m_Game.Click(GameFixture.Panel("ui/uijuntuan_happymain.xml"), "btnclose");
			Assert.True(m_Game.RunUntil(() => IGameUI<GuildHappyMain>.Instance(false) == null && IGameUI<GuildMain>.Instance(false) != null), "guild main again");
			CloseGuildMain();
		}
		finally
		{
			ServerClock(false);
			OpenModules(false, (int)EModule.GUIDEFIGHT);
		}
	}
}
