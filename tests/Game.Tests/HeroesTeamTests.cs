using System;
using Xunit;

// Heroes and team: a hero's level-up, break-through, skills and sale, and each
// hero page's own request (awakening, training, bloodline, bonds, bone implants, gene redefine,
// recommended lineups) with the reply shown.
[Collection("Game")]
public class HeroesTeamTests
{
	readonly GameFixture m_Game;

	public HeroesTeamTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	const string HERO = "a78h1";

	static UIList List(string strLayout, string strName)
	{
		return (UIList)GameFixture.Panel(strLayout).GetObject(strName, UIObject.UIObjectType.List);
	}

	// The hero "Dragon Knight" (quality 5, every tab open; bloodline master level 1, skill level 1)
	// and what the test pushes with it.
	void PushHero(string strExtra = "", int nTpLevel = 0)
	{
		m_Game.Server.Push(@"SC_InventoryPartnerList operate=updateone items=[ {uuid=" + HERO + @" defineid=22001 level=1 curexp=0 tplevel=" + nTpLevel + @" tmlevel=1 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[0 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]
SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=13 isopen=true} ]
" + strExtra);
		Assert.True(m_Game.RunUntil(() => { RolePartner.PartnerItem hero = RolePartner.GetPlayerPartner(HERO); return hero != null && hero.m_nLevel == 1 && hero.tplevel == nTpLevel && hero.tmskilllevel == 1 && hero.tmlist[0] == 0; }), "hero pushed");
	}

	// From the main city: MainBottom huoban, the hero (by name) tapped in the list, then a tab of
	// UIPartnerMain.
	void OpenHero(string strTab, string strName = "Dragon Knight")
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "huoban");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlist.xml") != null), "hero list opens");
		UIList list = List("ui/uipartnerlist.xml", "listpartner");
		int nRow, nCol;
		m_Game.FindCell(list, "txtname", strName, out nRow, out nCol);
		m_Game.ClickRow(list, nRow, "hb_head" + nCol);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerMain>.Instance(false) != null), "hero screen opens");
		if (strTab != null)
			m_Game.Click(GameFixture.Panel("ui/uipartner_main.xml"), strTab);
	}

	// With the role above the hero's level and an exp stone held, "use one" on the level-up
	// page sends the stone; the reply's level and attributes show on the page and in the roster.
	[Fact]
	public void HeroLevelUpRaisesLevelAndAttributes()
	{
		PushHero(@"SC_InventoryPartnerList operate=updateone items=[ {uuid=r10001 defineid=20001 level=3 curexp=0 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=1000 atk=100 def=50 mdef=50}} ]
SC_InventoryList operate=updateone items=[ {defineid=40067 count=5 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uLevel == 3 && Item.GetItemCount(40067) == 5), "role level and stones");
		m_Game.Server.Replies.Add(@"
on 6164
  SC_InventoryList operate=updateone items=[ {defineid=40067 count=4 cretime=0} ]
  SC_UpdateParterAttr uuid=$req.uuid attrData={maxhp=850 atk=100 def=45 mdef=45}
  SC_PartnerUpgrade uuid=$req.uuid level=2 exp=0
");
		OpenHero("btnlevelup");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlevelup.xml") != null), "level-up page");
		UIList page = List("ui/uipartnerlevelup.xml", "list_content");
		Assert.Equal("1", GameFixture.RowText(page, 0, "txt_level"));
		Assert.Equal("800", GameFixture.RowText(page, 0, "txt_attr0"));
		Assert.Equal("5", GameFixture.RowText(page, 0, "txt_has_stone"));
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(page, 0, "btn_use_one");
		ReceivedRequest req = m_Game.Server.WaitFor(6164, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(HERO, ((CS_PartnerUpgrade)req.Packet).uuid);
		Assert.Equal(1u, ((CS_PartnerUpgrade)req.Packet).num);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).m_nLevel == 2), "level after the reply");
		Assert.Equal(850u, RolePartner.GetPlayerPartner(HERO).maxhp);
		Assert.True(m_Game.RunUntil(() => GameFixture.RowText(page, 0, "txt_level") == "2"), "page shows the new level");
		Assert.Equal("850", GameFixture.RowText(page, 0, "txt_attr0"));
		Assert.Equal("4", GameFixture.RowText(page, 0, "txt_has_stone"));
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// The break-through page shows the rank-1 cost (gold only); its button sends the
	// hero (6166) and, once the reply's rank is applied, the result shows the old and new rank's
	// attributes and the talent it opens.
	[Fact]
	public void HeroBreakThroughRaisesRank()
	{
		PushHero();
		m_Game.Server.Replies.Add(@"
on 6166
  SC_PartnerTupo uuid=$req.uuid level=1
");
		OpenHero("btnssadvanced");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartneradvanced.xml") != null), "break-through page");
		UIPanel page = GameFixture.Panel("ui/uipartneradvanced.xml");
		Assert.Equal("1000", GameFixture.Text(page, "txt_cost_money"));
		Assert.Equal("800", GameFixture.Text(page, "txthp"));
		Assert.Equal("#c66cd00+100", GameFixture.Text(page, "txthpnext"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnOK");
		ReceivedRequest req = m_Game.Server.WaitFor(6166, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(HERO, ((CS_PartnerTupo)req.Packet).uuid);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).tplevel == 1), "rank after the reply");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlevelupresult.xml") != null), "result shows");
		UIPanel result = GameFixture.Panel("ui/uipartnerlevelupresult.xml");
		Assert.Equal("800", GameFixture.Text(result, "txt_cur_info1"));
		Assert.Equal("900", GameFixture.Text(result, "txt_next_info1"));
		Assert.Equal("Dragon Might", GameFixture.Text(result, "txt_tianfu"));
		Assert.Equal("900", GameFixture.Text(page, "txthp"));
		m_Game.TapAt(1270f, 710f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlevelupresult.xml") == null), "result closes");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// The role's own hero opens the bloodline page on the login's state (every attribute at
	// level 0); then, for a hero, the first attribute is picked and one pill used (6172); the
	// reply's new attribute level shows with its bonus and the level-up tip.
	[Fact]
	public void BloodlineStepRaisesAttribute()
	{
		string strName = StringManager.GetString("XUEMAI_ATTR_TYPE0");
		OpenHero("btnxuemai", RoleInfo.m_strName);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerxuemai.xml") != null), "role's bloodline page");
		Assert.Equal(strName + "LV.0:", GameFixture.Text(GameFixture.Panel("ui/uipartnerxuemai.xml"), "txt_attr_name_0"));
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");

		PushHero("SC_InventoryList operate=updateone items=[ {defineid=40012 count=3 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40012) == 3), "pills pushed");
		m_Game.Server.Replies.Add(@"
on 6172
  SC_InventoryList operate=updateone items=[ {defineid=40012 count=2 cretime=0} ]
  SC_PartnerTianming uuid=$req.uuid tmlevel=1 tmday=0 tmskilllevel=1 tmlist=[1 0 0 0] tmexplist=[0 0 0 0] shengji=1
on 6172
  SC_PartnerTianming uuid=$req.uuid tmlevel=1 tmday=0 tmskilllevel=1 tmlist=[1 0 0 0] tmexplist=[4 0 0 0] shengji=0
");
		OpenHero("btnxuemai");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerxuemai.xml") != null), "bloodline page");
		UIPanel page = GameFixture.Panel("ui/uipartnerxuemai.xml");
		Assert.Equal(strName + "LV.0:", GameFixture.Text(page, "txt_attr_name_0"));
		Assert.Equal("x3", GameFixture.Text(page, "txt_has_num"));
		m_Game.Click(page, "image_bg0");
		Assert.Equal("#cffffffx1", GameFixture.Text(page, "txt_cost_num"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_use");
		ReceivedRequest req = m_Game.Server.WaitFor(6172, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(1u, ((CS_PartnerTianming)req.Packet).Type);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).tmlist[0] == 1), "attribute level after the reply");
		Assert.Equal(strName + "LV.1:", GameFixture.Text(page, "txt_attr_name_0"));
		Assert.Equal("+5%#c7ef44c(+5%)#C", GameFixture.Text(page, "txt_attr_0"));
		Assert.Equal("x2", GameFixture.Text(page, "txt_has_num"));
		// A second pill only adds exp: the bar's text shows the reply's exp, not the one before.
		from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_use");
		Assert.NotNull(m_Game.Server.WaitFor(6172, 3000, from));
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).tmexplist[0] == 4), "exp after the reply");
		Assert.Equal("4/20", GameFixture.Text(page, "txt_pro_exp_0"));
		// Leaving with exp short of a level asks first.
		m_Game.Click(GameFixture.Panel("ui/uipartner_main.xml"), "btnclose");
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
		m_Game.CloseAllTo("ui/uipartnerlist.xml");
	}

	// Skills: with the bloodline master level the skill asks for and its pill held,
	// "activate" sends the hero (6174); the reply's skill level shows on the page and in the
	// skill level-up dialog.
	[Fact]
	public void SkillLevelRaisedFromBloodline()
	{
		PushHero("SC_InventoryList operate=updateone items=[ {defineid=40012 count=3 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40012) == 3), "pills pushed");
		m_Game.Server.Replies.Add(@"
on 6174
  SC_PartnerTmskill uuid=$req.uuid tmskilllevel=2
");
		OpenHero("btnxuemai");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerxuemai.xml") != null), "bloodline page");
		UIPanel page = GameFixture.Panel("ui/uipartnerxuemai.xml");
		Assert.StartsWith("Dragon StrikeLv.1", GameFixture.Text(page, "txt_skill_0"));
		Assert.Equal("#c66cd003/1", GameFixture.Text(page, "txt_skill_cost"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_active");
		ReceivedRequest req = m_Game.Server.WaitFor(6174, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(HERO, ((CS_PartnerTmskill)req.Packet).uuid);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiskill_level_up.xml") != null), "skill level-up dialog");
		Assert.Equal(2u, RolePartner.GetPlayerPartner(HERO).tmskilllevel);
		UIPanel dialog = GameFixture.Panel("ui/uiskill_level_up.xml");
		Assert.EndsWith("Lv.1", GameFixture.Text(dialog, "txt_skill_level_pre"));
		Assert.EndsWith("Lv.2", GameFixture.Text(dialog, "txt_skill_level"));
		Assert.EndsWith("110%", GameFixture.Text(dialog, "txt_attr_0"));
		Assert.StartsWith("Dragon StrikeLv.2", GameFixture.Text(page, "txt_skill_0"));
		m_Game.TapAt(1270f, 710f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiskill_level_up.xml") == null), "dialog closes");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// Sell: the hero list's sell screen lists the spare hero with its price; tapping it
	// picks it, "sell" sends it (6180) and the reply removes it from the roster and the list.
	[Fact]
	public void SpareHeroIsSold()
	{
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a78h4 defineid=20201 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h4") != null), "spare hero pushed");
		m_Game.Server.Replies.Add(@"
on 6180
  SC_SoldItems ret=100 soldtype=1 soldlist=[ a78h4 ]
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "huoban");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlist.xml") != null), "hero list opens");
		m_Game.Click(GameFixture.Panel("ui/uipartnerlist.xml"), "btnsell");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnersell.xml") != null), "sell screen");
		UIPanel sell = GameFixture.Panel("ui/uipartnersell.xml");
		UIList list = List("ui/uipartnersell.xml", "listpartner");
		int nRow, nCol;
		m_Game.FindCell(list, "txt_name", "Archer", out nRow, out nCol);
		Assert.Equal("100", GameFixture.RowText(list, nRow, "txt_price" + nCol));
		m_Game.ClickRow(list, nRow, "head" + nCol);
		Assert.Equal("1", GameFixture.Text(sell, "txt_sell_num"));
		Assert.Equal("100", GameFixture.Text(sell, "txt_sell_money"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(sell, "btn_sell");
		ReceivedRequest req = m_Game.Server.WaitFor(6180, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(new[] { "a78h4" }, ((CS_SoldItems)req.Packet).soldlist);
		Assert.Equal(1, ((CS_SoldItems)req.Packet).soldtype);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h4") == null), "sold hero gone");
		Assert.Throws<Xunit.Sdk.XunitException>(() => m_Game.FindCell(list, "txt_name", "Archer", out nRow, out nCol));
		Assert.Equal("0", GameFixture.Text(sell, "txt_sell_num"));
		m_Game.CloseAllTo("ui/uipartnersell.xml", "ui/uipartnerlist.xml");
	}

	// A rank-7 hero's awakening page shows the gold cost and the next seal; "awaken" sends
	// the hero (6195) and, after the reply and its effect, the page shows the last stage reached.
	[Fact]
	public void HeroAwakens()
	{
		PushHero("", 7);
		m_Game.Server.Replies.Add(@"
on 6195
  SC_UpColorLevel uuid=$req.uuid upcolorlevel=1 defineid=22001 BeUpColor=false
");
		OpenHero("btn_awake");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_awake.xml") != null), "awakening page");
		UIPanel page = GameFixture.Panel("ui/uipartner_awake.xml");
		Assert.Equal("#c66cd002000", GameFixture.Text(page, "txt_cost_money"));
		Assert.EndsWith("90 #c7ef44c+10", GameFixture.Text(page, "txt_attr_next_0"));
		Assert.StartsWith("#ccfcfcf", GameFixture.Text(page, "txt_seal_1"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_awake");
		ReceivedRequest req = m_Game.Server.WaitFor(6195, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(HERO, ((CS_UpColorLevel)req.Packet).uuid);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).awake_level == 1), "awake level after the reply");
		Assert.True(m_Game.RunUntil(() => !page.GetObject("btn_awake").m_bVisible), "last stage shown");
		Assert.StartsWith("#c7ef44c", GameFixture.Text(page, "txt_seal_1"));
		Assert.True(page.GetObject("txt_level_max").m_bVisible);
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// A training run (6168) shows the rolled changes; keeping it (6170) saves the reply's
	// trained values on the hero and the page.
	[Fact]
	public void TrainingRunIsSaved()
	{
		PushHero("SC_InventoryList operate=updateone items=[ {defineid=40004 count=10 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40004) == 10), "stones pushed");
		m_Game.Server.Replies.Add(@"
on 6168
  SC_InventoryList operate=updateone items=[ {defineid=40004 count=5 cretime=0} ]
  SC_PartnerPeiyangRandom uuid=$req.uuid hp=5 mdef=-2 atk=3 def=0
on 6170
  SC_PartnerPeiyangMakesure uuid=$req.uuid addhp=5 addatk=3 adddef=0 addmdef=0
");
		OpenHero("btnsspractice");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerpractice.xml") != null), "training page");
		UIPanel page = GameFixture.Panel("ui/uipartnerpractice.xml");
		Assert.Equal("0", GameFixture.Text(page, "txt_num0"));
		Assert.Equal("/800", GameFixture.Text(page, "txt_max_num0"));
		// The times panel: the five-times row picked, then closed instead of OK keeps one time.
		m_Game.Server.Push("SC_VipLevelAnsEnterGame level=4 allnum=0 curnum=0 nextnum=0");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uVipLevel == 4), "VIP 4");
		m_Game.Click(page, "btn_select_times");
		m_Game.Click(GameFixture.Panel("ui/uipartnerpracticetimes.xml"), "btn_time1");
		m_Game.Click(GameFixture.Panel("ui/uipartnerpracticetimes.xml"), "btn_close");
		m_Game.Server.Push("SC_VipLevelAnsEnterGame level=0 allnum=0 curnum=0 nextnum=0");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uVipLevel == 0), "VIP back");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnpractice");
		ReceivedRequest req = m_Game.Server.WaitFor(6168, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(1, ((CS_PartnerPeiyangRandom)req.Packet).pytype);
		Assert.Equal(1u, ((CS_PartnerPeiyangRandom)req.Packet).pytimes);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "txt_random_num0") == "#c66cd00+5"), "rolled hp shown");
		Assert.Equal("#cff0000-2", GameFixture.Text(page, "txt_random_num1"));
		Assert.Equal("x5", GameFixture.Text(page, "has_item_num"));
		m_Game.Click(page, "btnchange");
		Assert.NotNull(m_Game.Server.WaitFor(6170, 3000, from));
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).addhp == 5), "trained hp saved");
		Assert.Equal(3u, RolePartner.GetPlayerPartner(HERO).addatk);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "txt_num0") == "5"), "page shows the saved hp");
		Assert.Equal("+0", GameFixture.Text(page, "txt_random_num0"));
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// With the comrade in the handbook record (push 5668), the bond page offers "activate"
	// at its diamond cost; after its effect the request (6178) goes out and the reply marks the
	// bond active, with the bond shown.
	[Fact]
	public void BondIsActivated()
	{
		PushHero("SC_GetHandBookData Type=1 Record=[ 20001 ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.m_listRecord.Contains(20001)), "handbook record pushed");
		m_Game.Server.Replies.Add(@"
on 6178
  SC_PartnerYuanfen uuid=$req.uuid yfid=$req.yfid
");
		OpenHero("btnjiban");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_jiban.xml") != null), "bond page");
		UIPanel page = GameFixture.Panel("ui/uipartner_jiban.xml");
		Assert.Equal("Old comrades", GameFixture.Text(page, "txt_title"));
		Assert.Equal("#c66cd00100", GameFixture.Text(page, "txt_cost_diamond"));
		Assert.Equal(StringManager.GetString("JIBAN_ACTIVE"), GameFixture.Text(page, "txt_active"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_active");
		Assert.True(m_Game.RunUntil(() => m_Game.Server.WaitFor(6178, 0, from) != null), "sent once the effect has played");
		ReceivedRequest req = m_Game.Server.WaitFor(6178, 0, from);
		Assert.Equal(2200101u, ((CS_PartnerYuanfen)req.Packet).yfid);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).yflist.Contains(2200101)), "bond active after the reply");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_jiban_show.xml") != null), "bond shown");
		Assert.False(page.GetObject("btn_active").m_bVisible);
		Assert.EndsWith("+10.00%", GameFixture.Text(page, "txt_attr1"));
		m_Game.TapAt(600f, 710f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_jiban_show.xml") == null), "bond show closes");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");

		// A quality-5 hero whose bond list is "none" (Storm Knight, config/partnerbase.csv) opens too,
		// with no bond dot.
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a78h9 defineid=22002 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[0 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h9") != null), "bondless hero pushed");
		OpenHero(null, "Storm Knight");
		Assert.False(GameFixture.Panel("ui/uipartner_main.xml").GetObject("image_reddot_jiban").m_bVisible);
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
		m_Game.Server.Push("SC_InventoryPartnerList operate=remove items=[ {uuid=a78h9} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h9") == null), "bondless hero gone");
	}

	// Holding the arm bone, the bone-implant page offers it for the first slot; auto-add
	// sends the hero (6176) and the reply's filled slot shows, with the upgrade button back; a
	// slot's wear box wears its bone.
	[Fact]
	public void BoneImplantIsAdded()
	{
		PushHero("SC_InventoryList operate=updateone items=[ {defineid=40601 count=1 cretime=0} ]\nSC_InventoryList operate=updateone items=[ {defineid=40043 count=5 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40601) == 1 && Item.GetItemCount(40043) == 5), "bone and essence pushed");
		m_Game.Server.Replies.Add(@"
on 6176
  SC_InventoryList operate=updateone items=[ {defineid=40601 count=0 cretime=0} ]
  SC_InventoryPartnerList operate=addjxitem items=[ {uuid=$req.uuid defineid=22001 level=1 curexp=0 tmlevel=1 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[40601 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]
");
		OpenHero("btnguwu");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerguwu.xml") != null), "bone-implant page");
		UIPanel page = GameFixture.Panel("ui/uipartnerguwu.xml");
		Assert.Equal("#c2ae626" + StringManager.GetString("EQUIP_CAN"), GameFixture.Text(page, "iteminfo0"));
		Assert.Equal("#c2ae626" + StringManager.GetString("COMPOSE_CAN"), GameFixture.Text(page, "iteminfo1"));
		Assert.Equal("#c3cea1a500", GameFixture.Text(page, "txt_cost_money"));
		Assert.False(page.GetObject("btnOK").m_bVisible);
		// the page ignores taps within 1.4 s of its last upgrade, counted from the game's start
		Assert.True(m_Game.RunUntil(() => GameRoot.m_fTimeSinceGameStart > 1.5f), "game time");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnAutoAdd");
		ReceivedRequest req = m_Game.Server.WaitFor(6176, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(0u, ((CS_PartnerAddJXItem)req.Packet).jxitem);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).jxitems[0] == 40601), "slot filled after the reply");
		Assert.True(string.IsNullOrEmpty(GameFixture.Text(page, "iteminfo0")));
		Assert.True(page.GetObject("btnOK").m_bVisible);
		Assert.False(page.GetObject("btnAutoAdd").m_bVisible);
		// a chest bone got: its slot's box reads Wear and its OK wears it (6176, slot 3)
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40603 count=1 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "iteminfo2") == "#c2ae626" + StringManager.GetString("EQUIP_CAN")), "chest bone can be worn");
		m_Game.Click(page, "item2");
		UIPanel box = GameFixture.Panel("ui/uipartnerguwuequip.xml");
		Assert.Equal("Wear", GameFixture.Text(box, "txt_ok"));
		m_Game.Server.Replies.Add(@"
on 6176
  SC_InventoryList operate=updateone items=[ {defineid=40603 count=0 cretime=0} ]
  SC_InventoryPartnerList operate=addjxitem items=[ {uuid=$req.uuid defineid=22001 level=1 curexp=0 tmlevel=1 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[40601 0 40603 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]
");
		from = m_Game.Server.Received.Count;
		m_Game.Click(box, "btn_ok");
		Assert.Equal(3u, ((CS_PartnerAddJXItem)m_Game.Server.WaitFor(6176, 3000, from).Packet).jxitem);
		Assert.Null(GameFixture.Panel("ui/uipartnerguwuequip.xml"));
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).jxitems[2] == 40603), "chest bone worn");
		// the next five levels' bones (partnerjuexing.csv), and the leg bone's recipe composed (6151)
		m_Game.Click(page, "btnview");
		Assert.Equal(5, ((UIList)GameFixture.Panel("ui/uipartnerguwuequipview.xml").GetObject("listequip", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(GameFixture.Panel("ui/uipartnerguwuequipview.xml"), "btn_close");
		m_Game.Click(page, "item1");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uipartnerguwuequipcompose.xml"), "btn_ok");
		Assert.Equal(40602u, ((CS_JxItemCOmpose)m_Game.Server.WaitFor(6151, 3000, from).Packet).defineid);
		m_Game.Click(GameFixture.Panel("ui/uipartnerguwuequipcompose.xml"), "btn_close");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}

	// Other → gene redefine. The hero and a same-camp target are picked through the
	// picker (the hero again through its model), the cost shows, the confirm box sends both (6184)
	// and the reply turns the hero into the target, the picks cleared.
	[Fact]
	public void GeneRedefineTurnsHeroIntoTarget()
	{
		PushHero("SC_PlayerMoney list=[ {mtype=51 change=500} {mtype=61 change=500} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uDiamond == 500 && RoleInfo.m_uYongMoney == 500), "money pushed");
		m_Game.Server.Replies.Add(@"
on 6184
  SC_PlayerMoney list=[ {mtype=51 change=300} {mtype=61 change=300} ]
  SC_PartnerRedefine err=0 uuid=$req.uuid defineid=$req.defineid
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "other");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipopmenuother.xml") != null), "other menu");
		System.Threading.Thread.Sleep(600);
		m_Game.Frames(2);
		m_Game.Click(GameFixture.Panel("ui/uipopmenuother.xml"), "pop_other_11");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine.xml") != null), "redefine opens");
		UIPanel page = GameFixture.Panel("ui/uipartner_redefine.xml");
		m_Game.Click(page, "btn_add_from");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") != null), "hero picker");
		UIList list = List("ui/uipartner_redefine_sel.xml", "list_players");
		Assert.Contains("Dragon Knight", GameFixture.RowText(list, 0, "txt_name"));
		m_Game.ClickRow(list, 0, "btn_sel");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") == null), "picker closes");
		Assert.Contains("Dragon Knight", GameFixture.Text(page, "txt_name_from"));
		m_Game.Click(page, "btn_add_to");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") != null), "target picker");
		list = List("ui/uipartner_redefine_sel.xml", "list_players");
		Assert.Single(list.m_ListElement);
		Assert.Contains("Storm Knight", GameFixture.RowText(list, 0, "txt_name"));
		m_Game.ClickRow(list, 0, "btn_sel");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") == null), "picker closes");
		Assert.Equal("#c84ff29200", GameFixture.Text(page, "txt_cost_money1"));
		// the hero's model (its add key now hidden) opens the picker again
		m_Game.Click(page, "obj_from");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") != null), "hero picked again");
		m_Game.ClickRow(List("ui/uipartner_redefine_sel.xml", "list_players"), 0, "btn_sel");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_sel.xml") == null), "picker closes");
		m_Game.Click(page, "btn_OK");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine_ok.xml") != null), "confirm box");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uipartner_redefine_ok.xml"), "btn_ok");
		ReceivedRequest req = m_Game.Server.WaitFor(6184, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(HERO, ((CS_PartnerRedefine)req.Packet).uuid);
		Assert.Equal(22002u, ((CS_PartnerRedefine)req.Packet).defineid);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO).m_Config.m_uID == 22002), "hero redefined");
		Assert.Equal(300u, RoleInfo.m_uDiamond);
		Assert.True(page.GetObject("btn_add_from").m_bVisible);
		Assert.True(string.IsNullOrEmpty(GameFixture.Text(page, "txt_name_from")));
		m_Game.CloseAllTo("ui/uipartner_redefine.xml");
	}

	// MainBottom btnzrtj → the first card opens the recommended lineup of its table
	// chapter; its second tab shows the next chapter, and "fight" asks for that chapter's demo
	// fight (1031, showtype 1), which plays and goes back to the city and the lineup it came from.
	[Fact]
	public void RecommendedLineupPlaysItsDemoFight()
	{
		m_Game.Server.Replies.Add(@"
on 1031
  SC_BattleInfo battletype=11 battleid=show502 mapid=1001 info={batchData=[
    {camp=0 fighterData=[ {pos=1 name=Hero definedID=20001 hp=1000 maxhp=1000 maxanger=100 attrData=[ {atk=100 def=50 mdef=50} ]} ]}
    {camp=1 fighterData=[ {pos=1 name=Bandit definedID=20001 hp=10 maxhp=10 maxanger=100 attrData=[ {atk=1 def=1 mdef=1} ]} ]}
  ]} replay=[ {battlequeue=[ {round=1 upSection=1} ]} ]
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "btnzrtj");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uitjzr_main.xml") != null), "recommended lineups open");
		// the cards slide in for half a second first
		System.Threading.Thread.Sleep(600);
		m_Game.Frames(3);
		m_Game.Click(GameFixture.Panel("ui/uitjzr_main.xml"), "btnbei");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuzhen_tjzr.xml") != null), "lineup detail");
		UIPanel page = GameFixture.Panel("ui/uibuzhen_tjzr.xml");
		Assert.Null(GameFixture.Panel("ui/uitjzr_main.xml"));
		Assert.Equal("Northern guard", GameFixture.Text(page, "txt_hela_title"));
		m_Game.Click(page, "page_1");
		Assert.Equal("Strikers first", GameFixture.Text(page, "txt_desc"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnzd");
		ReceivedRequest req = m_Game.Server.WaitFor(1031, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(502u, ((CS_BattleShow)req.Packet).id);
		Assert.Equal(1u, ((CS_BattleShow)req.Packet).showtype);
		Assert.True(m_Game.RunUntil(() => BattleManager.m_bOnBattle), "demo fight");
		Assert.Equal(BattleManager.EBattleType.GongLueShow, BattleManager.m_BattleType);
		// played, no result: back in the city with the lineup reopened on the tab it was on
		Assert.True(m_Game.RunUntil(() => !BattleManager.m_bOnBattle && GameFixture.Panel("ui/uibuzhen_tjzr.xml") != null, 1800), "lineup again");
		Assert.Equal("Strikers first", GameFixture.Text(GameFixture.Panel("ui/uibuzhen_tjzr.xml"), "txt_desc"));
		m_Game.CloseAllTo("ui/uibuzhen_tjzr.xml", "ui/uitjzr_main.xml");
	}

	// Jobs 16 and 18 rules: awakening a hero below rank 7 is refused with its tip; a bloodline
	// pill used with none held opens where to get it (its get-ways: the hero shop, and the daily
	// trials locked below their level); neither sends anything.
	[Fact]
	public void AwakeningAndBloodlineRefusedWithoutTheirCondition()
	{
		PushHero("SC_InventoryList operate=updateone items=[ {defineid=40012 count=0 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40012) == 0), "no pills");
		int from = m_Game.Server.Received.Count;
		OpenHero("btn_awake");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_awake.xml") != null), "awakening page");
		m_Game.Click(GameFixture.Panel("ui/uipartner_awake.xml"), "btn_awake");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("AWAKE_CONDITION"))), "rank tip");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
		OpenHero("btnxuemai");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerxuemai.xml") != null), "bloodline page");
		m_Game.Click(GameFixture.Panel("ui/uipartnerxuemai.xml"), "btn_use");
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemGetWay>.Instance(false) != null), "pill's get-ways");
		UIPanel getway = GameFixture.Panel("ui/uigetway.xml");
		Assert.Equal("Hero Shop", GameFixture.RowText(getway, "listright", 0, "txtname"));
		Assert.StartsWith("Daily Trials(10", GameFixture.RowText(getway, "listright", 1, "txtname"));
		Assert.Null(m_Game.Server.WaitFor(6195, 200, from));
		Assert.Null(m_Game.Server.WaitFor(6172, 200, from));
		m_Game.Click(getway, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemGetWay>.Instance(false) == null), "get-ways close");
		m_Game.CloseAllTo("ui/uipartner_main.xml", "ui/uipartnerlist.xml");
	}
}
