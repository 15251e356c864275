using System;
using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// Items and gear (bag, equipment, treasures, strengthen-all, recycling) and heroes and team
// (roster, awakening, training, bloodline, bonds, bone implants, gene redefine, lineup, recommended lineups).
[Collection("Game")]
public class ItemsHeroesTests
{
	readonly GameFixture m_Game;
	readonly ITestOutputHelper m_Out;

	public ItemsHeroesTests(GameFixture game, ITestOutputHelper output)
	{
		m_Game = game;
		m_Game.ToMainCity();
		m_Out = output;
	}


	// The bag shows the items the server pushed; the pill chest's "use" offers its pills
	// (config/commoditysuse.csv, choose one), the gift pack's sends the use request and keeps the
	// bag open; "use" on an exp pill sends the use request and the reply's new count shows in its cell.
	[Fact]
	public void BagShowsItemsAndUsesOne()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40101 count=3 cretime=0} {defineid=41100 count=1 cretime=0} {defineid=41201 count=1 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40101) != null), "items pushed");
		m_Game.Server.Replies.Add(@"
on 6155
  SC_InventoryList operate=useitem items=[ {defineid=41100 count=0 cretime=0} ]
  SC_InventoryUseItemRet errorcode=0 getlist=[]
on 6155
  SC_InventoryList operate=useitem items=[ {defineid=40101 count=2 cretime=0} ]
  SC_InventoryUseItemRet errorcode=0 getlist=[]
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		BagMain bag = IGameUI<BagMain>.Instance(false);
		Assert.Single(bag.m_List.m_ListElement);
		Assert.Equal("x3", GameFixture.RowText(bag.m_List, 0, "txtitemnum0"));
		m_Game.ClickRow(bag.m_List, 0, "btnuse2");
		Assert.True(m_Game.RunUntil(() => IGameUI<UISelectOneFromALL>.Instance(false) != null), "choose one");
		m_Game.Click(GameFixture.Panel("ui/uiSelectOneFromALL.xml"), "button_Close");
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(bag.m_List, 0, "btnuse1");
		Assert.Contains("defineid=41100", m_Game.Server.WaitFor(6155, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(41100) == null), "pack used");
		Assert.NotNull(IGameUI<BagMain>.Instance(false));
		from = m_Game.Server.Received.Count;
		m_Game.ClickRow(bag.m_List, 0, "btnuse0");
		ReceivedRequest req = m_Game.Server.WaitFor(6155, 3000, from);
		Assert.NotNull(req);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40101).m_uCount == 2), "count after use");
		// an exp item's use (link type 10) closes the bag
		Assert.Null(IGameUI<BagMain>.Instance(false));
	}


	const string HERO = "a78h1";

	// From the main city: the hero list (MainBottom huoban), the hero "Dragon Knight" (quality 5,
	// so every tab is open) tapped, then the tab button of UIPartnerMain.
	void OpenHero(string strTab)
	{
		int nRow, nCol;
		UIList list = OpenHeroList(0, out nRow, out nCol);
		Assert.Equal("LV1", GameFixture.RowText(list, nRow, "txtlevel" + nCol));
		m_Game.ClickRow(list, nRow, "hb_head" + nCol);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerMain>.Instance(false) != null), "hero screen opens");
		if (strTab != null)
			m_Game.Click(GameFixture.Panel("ui/uipartner_main.xml"), strTab);
	}

	// The hero pushed at that awakening level, then the hero list opened from the main city and
	// the hero's cell found.
	UIList OpenHeroList(int nJxLevel, out int nRow, out int nCol)
	{
		PushHero(nJxLevel);
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "huoban");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlist.xml") != null), "hero list opens");
		UIList list = (UIList)GameFixture.Panel("ui/uipartnerlist.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		m_Game.FindCell(list, "txtname", "Dragon Knight", out nRow, out nCol);
		return list;
	}

	void PushHero(int nJxLevel = 0)
	{
		m_Game.Server.Push(@"SC_InventoryPartnerList operate=updateone items=[ {uuid=" + HERO + @" defineid=22001 level=1 curexp=0 jxlevel=" + nJxLevel + @" tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[0 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]
SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=13 isopen=true} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner(HERO) != null && RolePartner.GetPlayerPartner(HERO).jxlevel == nJxLevel), "hero pushed");
	}

	// UIPartnerMain's close (and the hero list's, if it comes back) to the main city.
	void CloseHero()
	{
		m_Game.Click(GameFixture.Panel("ui/uipartner_main.xml"), "btnclose");
		m_Game.Frames(3);
		if (GameFixture.Panel("ui/uipartnerlist.xml") != null)
			m_Game.Click(GameFixture.Panel("ui/uipartnerlist.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerList>.Instance(false) == null && IGameUI<UIPartnerMain>.Instance(false) == null), "hero screens closed");
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
	}

	// The hero list shows the heroes; a hero's page shows it; level-up to above the
	// role's level is refused with its tip and sends nothing.
	[Fact]
	public void HeroListOpensHeroAndRefusesLevelAboveRole()
	{
		OpenHero(null);
		UIPanel info = GameFixture.Panel("ui/uipartnerinformation.xml");
		Assert.Contains("Dragon Knight", GameFixture.Text(info, "txt_name"));
		Assert.Equal("1", GameFixture.Text(info, "txt_level"));
		// the page's arrows take their taps beside the hub's tab strip: the list's hero before this one, and back
		m_Game.Click(info, "arrow_left");
		Assert.True(m_Game.RunUntil(() => !GameFixture.Text(info, "txt_name").Contains("Dragon Knight")), "arrow_left turns to the hero before");
		m_Game.Click(info, "arrow_right");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(info, "txt_name").Contains("Dragon Knight")), "arrow_right turns back");
		// From the hero: its biography icon (Manual.csv) opens the biography on it
		m_Game.Server.Push("SC_Manual_SendData List=[ {defineid=22001 mType=1 show=2} ]");
		Assert.True(m_Game.RunUntil(() => BiographyManager.GetManualData(1).Count == 1), "biography data");
		m_Game.Click(info, "icon_zhuanji");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistory.xml") != null), "biography opens");
		Assert.Equal("Dragon Knight", GameFixture.Text(GameFixture.Panel("ui/uistory.xml"), "title_text"));
		m_Game.Click(GameFixture.Panel("ui/uistory.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_main.xml") != null), "back to the hero");
		m_Game.Click(GameFixture.Panel("ui/uipartner_main.xml"), "btnlevelup");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerLevelUp>.Instance(false) != null), "level-up page");
		UIList content = (UIList)GameFixture.Panel("ui/uipartnerlevelup.xml").GetObject("list_content", UIObject.UIObjectType.List);
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(content, 0, "btn_use_one");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("LEVEL_UP_LIMIT"))), "level limit tip");
		Assert.Null(m_Game.Server.WaitFor(6164, 200, from));
		CloseHero();
		// awakened to jxlevel 20 (a star each ten), the hero's cell lights two of its five stars
		int nRow, nCol;
		UIList list = OpenHeroList(20, out nRow, out nCol);
		Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(k => GameFixture.RowObject(list, nRow, "star" + nCol + "_" + k).m_bVisible));
		CloseTo("ui/uipartnerlist.xml", "btnclose");
		PushHero();
	}

	// Jobs 16-20: each tab of the hero page opens its screen on the chosen hero.
	[Theory]
	[InlineData("btn_awake", "ui/uipartner_awake.xml")]
	[InlineData("btnsspractice", "ui/uipartnerpractice.xml")]
	[InlineData("btnxuemai", "ui/uipartnerxuemai.xml")]
	[InlineData("btnjiban", "ui/uipartner_jiban.xml")]
	[InlineData("btnguwu", "ui/uipartnerguwu.xml")]
	public void HeroTabOpensOnHero(string strTab, string strLayout)
	{
		OpenHero(strTab);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel(strLayout) != null), strLayout);
		CloseHero();
	}


	void CloseTo(string strLayout, string strClose)
	{
		m_Game.Click(GameFixture.Panel(strLayout), strClose);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel(strLayout) == null), strLayout + " closes");
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
	}

	// MainBottom qianghua opens the strengthen-all hub on the lineup's first hero (the role);
	// its equipment strengthen opens on the armour the role wears; a portrait's tap shows its hero.
	[Fact]
	public void StrengthenAllOpens()
	{
		PushHero();
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a78e9 defineid=32001 level=2 jllevel=0 jlexp=0 exdata=[]} ]\nSC_PlayerFormationOneChange partnerpos=1 mtype=3 uuid=a78e9 operate=up\nSC_PlayerFormationOneChange partnerpos=2 mtype=1 uuid=" + HERO + " operate=up");
		Assert.True(m_Game.RunUntil(() => FormationManager.IfEquipOnFormation("a78e9") && GameFixture.Panel("ui/uipartner_heti_show.xml") != null), "armour worn, hero in slot 2 (the combined skill shown)");
		m_Game.TapAt(640f, 700f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_heti_show.xml") == null), "combined skill closes");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "qianghua");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiAllQingHuang.xml") != null), "strengthen-all opens");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(GameFixture.Panel("ui/uiAllQingHuang.xml"), "partner_name").EndsWith(RoleInfo.m_strName)), "role shown");
		// the hub's buttons slide in; the armour's is tapped once it rests
		UIObject button = GameFixture.Panel("ui/uiAllQingHuang.xml").GetObject("zhuangBei_0", UIObject.UIObjectType.Button);
		Assert.True(m_Game.RunUntil(() => button.m_bVisible), "equipment buttons");
		m_Game.Frames(60);
		m_Game.Click(button);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipgaizao.xml") != null), "equipment strengthen opens");
		Assert.Equal("a78e9", IGameUI<ItemEquiQianghua>.Instance(false).m_Item.m_uuid);
		m_Game.Click(GameFixture.Panel("ui/uiequipgaizao.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipgaizao.xml") == null), "equipment strengthen closes");
		// the lineup's portraits on their arc: the second (the Dragon Knight in slot 2) shows that hero
		UIList portraits = (UIList)GameFixture.Panel("ui/uiAllQingHuang.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		m_Game.ClickRow(portraits, 1, "image_color");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(GameFixture.Panel("ui/uiAllQingHuang.xml"), "partner_name").EndsWith("Dragon Knight")), "hero shown");
		m_Game.CloseAllTo("ui/uiAllQingHuang.xml");
		// taken off and out of the bag, so that the bag tests after it see their own pieces, and the
		// hero out of the lineup
		m_Game.Server.Push("SC_PlayerFormationOneChange partnerpos=1 mtype=3 uuid=\"\" operate=down\nSC_InvertoryItemDel bagtype=2 itemuuid=a78e9\nSC_PlayerFormationOneChange partnerpos=2 mtype=1 uuid=\"\" operate=down");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e9") == null && !FormationManager.IfEquipOnFormation("a78e9") && !FormationManager.IfPartnerOnFormation(HERO)), "armour and hero gone");
	}

	// With only a sword worn, the strengthen-all hub's equipment strengthen opens on the sword.
	[Fact]
	public void StrengthenAllOpensOnWeapon()
	{
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a78e4 defineid=31001 level=1 jllevel=0 jlexp=0 exdata=[]} ]\nSC_PlayerFormationOneChange partnerpos=1 mtype=2 uuid=a78e4 operate=up");
		Assert.True(m_Game.RunUntil(() => FormationManager.IfEquipOnFormation("a78e4")), "sword worn");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "qianghua");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiAllQingHuang.xml") != null), "strengthen-all opens");
		UIObject button = GameFixture.Panel("ui/uiAllQingHuang.xml").GetObject("zhuangBei_0", UIObject.UIObjectType.Button);
		Assert.True(m_Game.RunUntil(() => button.m_bVisible), "equipment buttons");
		m_Game.Frames(60);
		m_Game.Click(button);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipgaizao.xml") != null), "equipment strengthen opens");
		Assert.Equal("a78e4", IGameUI<ItemEquiQianghua>.Instance(false).m_Item?.m_uuid);
		m_Game.CloseAllTo("ui/uiequipgaizao.xml", "ui/uiAllQingHuang.xml");
		m_Game.Server.Push("SC_PlayerFormationOneChange partnerpos=1 mtype=2 uuid=\"\" operate=down\nSC_InvertoryItemDel bagtype=2 itemuuid=a78e4");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e4") == null && !FormationManager.IfEquipOnFormation("a78e4")), "sword gone");
	}

	// With the role at level 5 (one-key shown) and stones held, the level-up page's one-key opens
	// the auto level-up dialog on the stones held; once it is closed, a new stone count no longer
	// reaches it.
	[Fact]
	public void AutoLevelUpLetsGoOnClose()
	{
		const string ROLE = "SC_InventoryPartnerList operate=updateone items=[ {uuid=r10001 defineid=20001 level=LEVEL curexp=0 tmskilllevel=1 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=1000 atk=100 def=50 mdef=50}} ]";
		m_Game.Server.Push(ROLE.Replace("LEVEL", "5") + "\nSC_InventoryList operate=updateone items=[ {defineid=40067 count=5 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uLevel == 5 && Item.GetItemCount(40067) == 5), "role level and stones");
		OpenHero("btnlevelup");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlevelup.xml") != null), "level-up page");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uipartnerlevelup.xml").GetObject("list_content", UIObject.UIObjectType.List), 0, "btn_onekey");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_auto_levelup.xml") != null), "auto level-up dialog");
		UIText has = (UIText)GameFixture.Panel("ui/uipartner_auto_levelup.xml").GetObject("txt_has_count", UIObject.UIObjectType.Text);
		Assert.Equal(GameCommon.changeWan(5, 100), has.m_strText);
		CloseTo("ui/uipartner_auto_levelup.xml", "btnclose");
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40067 count=4 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => Item.GetItemCount(40067) == 4), "stone count changed");
		Assert.Equal(GameCommon.changeWan(5, 100), has.m_strText);
		CloseHero();
		m_Game.Server.Push(ROLE.Replace("LEVEL", "1") + "\nSC_InventoryList operate=updateone items=[ {defineid=40067 count=0 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uLevel == 1 && Item.GetItemCount(40067) == 0), "role level and stones back");
	}

	// Other → recycling opens UIRecycle on its hero page; OK with no hero picked is refused
	// with its tip; auto-add picks the spare quality-3 hero, OK sends it (1024) and the reply's
	// returns show in the result dialog.
	[Fact]
	public void RecycleSendsPickedHero()
	{
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a78h3 defineid=20201 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h3") != null), "spare hero pushed");
		m_Game.Server.Replies.Add(@"
on 1024
  SC_Recycle recycletype=1 guidlist=[ a78h3 ] recyclelist=[ {itemtype=4 id=50001 num=300} ]
on 1024
  SC_Recycle recycletype=2 guidlist=[ a78e9 ] recyclelist=[ {itemtype=4 id=50001 num=20} ]
on 1024
  SC_Recycle recycletype=3 guidlist=[ a78h4 ] recyclelist=[ {itemtype=4 id=50001 num=40} ]
on 1026
  SC_RecycleOk guidlist=[ a78h4 ]
");
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eRecycling);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycle.xml") != null && GameFixture.Panel("ui/uirecyclepartner.xml") != null), "recycle opens");
		UIPanel page = GameFixture.Panel("ui/uirecyclepartner.xml");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnOK");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("RECYCLE_NOT_SELECT_PARTNER"))), "nothing picked tip");
		m_Game.Click(page, "btn_autoadd");
		m_Game.Click(page, "btnOK");
		ReceivedRequest req = m_Game.Server.WaitFor(1024, 3000, from);
		Assert.NotNull(req);
		Assert.Contains("a78h3", ((CS_Recycle)req.Packet).guidlist);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycleitems.xml") != null), "result dialog");
		UIList result = (UIList)GameFixture.Panel("ui/uirecycleitems.xml").GetObject("listresult", UIObject.UIObjectType.List);
		Assert.Equal("x300", GameFixture.RowText(result, 0, "txtnum0"));
		CloseTo("ui/uirecycleitems.xml", "btn_cancel");

		// The equipment tab: the first slot's picker takes the spare sword, its OK puts it on the
		// page; OK sends it (1024, type 2).
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateone items=[ {uuid=a78e9 defineid=31001 level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e9") != null), "spare sword pushed");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uirecycle.xml").GetObject("list_type", UIObject.UIObjectType.List), 1, "btn_type");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycleequip.xml") != null), "equipment page");
		m_Game.Click(GameFixture.Panel("ui/uirecycleequip.xml"), "icon_item0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipselect.xml") != null), "equipment picker");
		UIPanel picker = GameFixture.Panel("ui/uiequipselect.xml");
		m_Game.ClickRow((UIList)picker.GetObject("listequip", UIObject.UIObjectType.List), 0, "iconitem0");
		Assert.Equal("Chosen: 1", GameFixture.Text(picker, "txt_tips"));
		m_Game.Click(picker, "btnOK");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycleequip.xml") != null && GameFixture.Text(GameFixture.Panel("ui/uirecycleequip.xml"), "txt_item0").Contains("Iron Sword")), "sword on the page");
		page = GameFixture.Panel("ui/uirecycleequip.xml");
		from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnOK");
		req = m_Game.Server.WaitFor(1024, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(2, (int)((CS_Recycle)req.Packet).recycletype);
		Assert.Contains("a78e9", ((CS_Recycle)req.Packet).guidlist);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycleitems.xml") != null), "equipment result dialog");
		CloseTo("ui/uirecycleitems.xml", "btn_cancel");

		// The rebirth tab: a trained hero (level 5) picked, OK sends it (1024, type 3), the returns'
		// OK confirms (1026), and the result shows over the page and closes on a tap.
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a78h4 defineid=20201 level=5 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h4") != null), "trained hero pushed");
		UIList types = (UIList)GameFixture.Panel("ui/uirecycle.xml").GetObject("list_type", UIObject.UIObjectType.List);
		m_Game.ClickRow(types, types.m_ListElement.FindIndex(e => (ERecycleType)e.m_UserData == ERecycleType.E_INIT_PARTNER), "btn_type");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiinitpartner.xml") != null), "rebirth page");
		page = GameFixture.Panel("ui/uiinitpartner.xml");
		m_Game.Click(page, "btn_add");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangepartner.xml") != null), "hero picker");
		int nRow, nCol;
		m_Game.FindCell((UIList)GameFixture.Panel("ui/uichangepartner.xml").GetObject("listpartner", UIObject.UIObjectType.List), "txt_name", "Archer", out nRow, out nCol);
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uichangepartner.xml").GetObject("listpartner", UIObject.UIObjectType.List), nRow, "head" + nCol);
		from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnOK");
		req = m_Game.Server.WaitFor(1024, 3000, from);
		Assert.Equal(3, (int)((CS_Recycle)req.Packet).recycletype);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uirecycleitems.xml") != null), "rebirth returns");
		m_Game.Click(GameFixture.Panel("ui/uirecycleitems.xml"), "btn_ok");
		Assert.NotNull(m_Game.Server.WaitFor(1026, 3000, from));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiinitpartner_result.xml") != null && UIManager.m_bUIClickEnable, 300), "rebirth result");
		m_Game.TapAt(640f, 700f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiinitpartner_result.xml") == null, 30), "rebirth result closed");
		Assert.True(page.GetObject("btn_add").m_bVisible, "the page's add shown again");
		m_Game.Server.Push("SC_InventoryPartnerList operate=remove items=[ {uuid=a78h4} ]");
		CloseTo("ui/uirecycle.xml", "btnclose");
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=2 itemuuid=a78e9");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e9") == null), "sword taken back");
	}

	// Other → gene redefine opens UIPartnerRedefine.
	[Fact]
	public void GeneRedefineOpens()
	{
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eGeneGaiZhao);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_redefine.xml") != null), "redefine opens");
		CloseTo("ui/uipartner_redefine.xml", "btn_close");
	}

	// MainBottom btnzrtj opens the recommended lineups; a card opens its lineup (its heroes, the
	// owned one marked, a hero's card on its tap) and helpers.
	[Fact]
	public void RecommendedLineupsOpen()
	{
		// the login's heroes (the Hero alone): those an earlier test gave go
		m_Game.Server.Push("SC_InventoryPartnerList operate=remove items=[" + string.Concat(RolePartner.m_ListPartners.Where(h => h.uuid != "r10001").Select(h => " {uuid=" + h.uuid + "}")) + " ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.m_ListPartners.Count == 1), "the login's heroes");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "btnzrtj");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uitjzr_main.xml") != null), "recommended lineups open");
		// the first card's helpers (gonglue_chapter.csv 501): heroes with a get-way show its button
		m_Game.Frames(60);
		m_Game.Click(GameFixture.Panel("ui/uitjzr_main.xml"), "btnbei");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuzhen_tjzr.xml") != null), "lineup detail");
		// its six heroes (formation of 501): the Hero (slot 1) marked owned, the Dragon Knight (slot 4) with its recharge get-way
		UIPanel tj = GameFixture.Panel("ui/uibuzhen_tjzr.xml");
		Assert.True(tj.GetObject("hadimg1").m_bVisible && !tj.GetObject("getbtn1").m_bVisible, "Hero owned");
		Assert.True(tj.GetObject("getbtn4").m_bVisible && !tj.GetObject("hadimg4").m_bVisible, "Dragon Knight's get-way");
		// a tap on the Hero's model (slot 1 stands at 0,0,1.464) opens its card
		UnityEngine.Vector3 hero = UnityEngine.Camera.main.WorldToScreenPoint(new UnityEngine.Vector3(0f, 1f, 1.464f));
		m_Game.TapAt(hero.x / UIManager.m_fUIToPixel, (UnityEngine.Screen.height - hero.y) / UIManager.m_fUIToPixel);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerchipinfo2.xml") != null), "Hero's card");
		Assert.Contains("Hero", GameFixture.Text(GameFixture.Panel("ui/uipartnerchipinfo2.xml"), "txt_partner_name"));
		m_Game.Click(GameFixture.Panel("ui/uipartnerchipinfo2.xml"), "btnclose");
		m_Game.Click(GameFixture.Panel("ui/uibuzhen_tjzr.xml"), "btnyz");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuzhen_yz.xml") != null), "helpers");
		UIPanel yz = GameFixture.Panel("ui/uibuzhen_yz.xml");
		Assert.True(yz.GetObject("getbtn2").m_bVisible && !yz.GetObject("getbtn0").m_bVisible, "Tiger Guard's login get-way");
		m_Game.CloseAllTo("ui/uibuzhen_yz.xml", "ui/uibuzhen_tjzr.xml", "ui/uitjzr_main.xml");
	}


	// The bag's equipment tab shows the pushed sword; its detail's strengthen page sends the
	// request and the reply's new level and money are applied.
	[Fact]
	public void EquipmentStrengthenRaisesLevel()
	{
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a78e1 defineid=31001 level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e1") != null), "equipment pushed");
		m_Game.Server.Replies.Add(@"
on 6157
  SC_InventoryEquipmentList operate=updateone items=[ {uuid=a78e1 defineid=31001 level=2 jllevel=0 jlexp=0 exdata=[]} ]
  SC_PlayerMoney list=[ {mtype=52 change=9900} ]
  SC_EquipQianghuaRet uuid=a78e1 uptimes=1 uplevel=1 bjtimes=0
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		m_Game.Click(GameFixture.Panel("ui/uibag.xml"), "btntable0");
		UIList list = IGameUI<BagMain>.Instance(false).m_List;
		Assert.Contains("Iron Sword", GameFixture.RowText(list, 0, "title0"));
		m_Game.ClickRow(list, 0, "imgitemicon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipdetail.xml") != null), "equipment detail");
		m_Game.Click(GameFixture.Panel("ui/uiequipdetail.xml"), "btnpartnerlist");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipgaizao.xml") != null), "strengthen page");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uiequipgaizao.xml"), "btngaizao");
		Assert.NotNull(m_Game.Server.WaitFor(6157, 3000, from));
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e1").m_uLevel == 2), "level after strengthen");
		Assert.Equal(9900u, RoleInfo.m_uMoney);
		// its icon lists the equipment to pick another; the sword picked closes the list
		m_Game.Click(GameFixture.Panel("ui/uiequipgaizao.xml"), "iconitem");
		Assert.True(m_Game.RunUntil(() => IGameUI<uiGaizaoQiangHuaCheck>.Instance(false) != null), "equipment list");
		UIList pick = (UIList)GameFixture.Panel("ui/uiGaizaoQiangHuaCheck.xml").GetObject("listequip");
		Assert.Contains("Iron Sword", GameFixture.RowText(pick, 0, "txtname0"));
		m_Game.ClickRow(pick, 0, "iconitem0");
		Assert.True(m_Game.RunUntil(() => IGameUI<uiGaizaoQiangHuaCheck>.Instance(false) == null), "sword picked");
		m_Game.CloseAllTo("ui/uiequipgaizao.xml", "ui/uiequipdetail.xml", "ui/uibag.xml");
	}


	// The bag's treasure tab shows the pushed treasure; its detail shows its description and
	// strengthen level.
	[Fact]
	public void TreasureDetailShowsTreasure()
	{
		m_Game.Server.Push("SC_InventoryFabaoList operate=updateall items=[ {uuid=a78f1 defineid=11005 level=3 jllevel=0 exp=0 totalexp=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.m_ListFabaoItem.Exists(f => f.m_uuid == "a78f1")), "treasure pushed");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		m_Game.Click(GameFixture.Panel("ui/uibag.xml"), "btntable2");
		m_Game.ClickRow(IGameUI<BagMain>.Instance(false).m_List, 0, "imgitemicon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "treasure detail");
		UIList detail = (UIList)GameFixture.Panel("ui/uifabaodetail.xml").GetObject("listright", UIObject.UIObjectType.List);
		Assert.Equal("An orb of fire", GameFixture.RowText(detail, 0, "txtdesc"));
		Assert.EndsWith("3/80", GameFixture.RowText(detail, 1, "txtlevel"));
		m_Game.CloseAllTo("ui/uifabaodetail.xml", "ui/uibag.xml");
	}

	// A hero put into lineup slot 2 through the hero picker; the formation reply is applied.
	[Fact]
	public void LineupPutsHeroIntoSlot()
	{
		PushHero(20);
		m_Game.Server.Replies.Add(@"
on 1797
  SC_PlayerFormationOneChange partnerpos=$req.partnerpos mtype=1 uuid=$req.uuid operate=$req.operate
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhenrong");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerconfig.xml") != null), "lineup opens");
		UIList slots = (UIList)GameFixture.Panel("ui/uipartnerconfig.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		m_Game.ClickRow(slots, 1, "partnericon");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangepartner.xml") != null), "hero picker");
		UIList heroes = (UIList)GameFixture.Panel("ui/uichangepartner.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		int nRow, nCol;
		m_Game.FindCell(heroes, "txt_name", "Dragon Knight", out nRow, out nCol);
		// awakened to jxlevel 20, the hero lights two of its five stars here too
		Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(k => GameFixture.RowObject(heroes, nRow, "star" + nCol + "_" + k).m_bVisible));
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(heroes, nRow, "head" + nCol);
		ReceivedRequest req = m_Game.Server.WaitFor(1797, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(2u, ((CS_FormationOperatePacket)req.Packet).partnerpos);
		Assert.True(m_Game.RunUntil(() => FormationManager.IfPartnerOnFormation(HERO)), "hero in the lineup");
		// beside the Hero (the role's own, in the lineup) the Dragon Knight shows their combined skill
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_heti_show.xml") != null), "combined skill shown");
		UIPanel heti = GameFixture.Panel("ui/uipartner_heti_show.xml");
		Assert.Equal("Dragon Vow Lv.1", GameFixture.Text(heti, "txt_name"));
		Assert.Contains("Hero", GameFixture.Text(heti, "txt_name_2"));
		m_Game.TapAt(640f, 700f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_heti_show.xml") == null), "combined skill closes");
		// back to the one-hero lineup (and the hero unawakened) the other tests start from
		m_Game.Server.Push("SC_PlayerFormationOneChange partnerpos=2 mtype=1 uuid=\"\" operate=down");
		Assert.True(m_Game.RunUntil(() => !FormationManager.IfPartnerOnFormation(HERO)), "hero out of the lineup");
		PushHero();
		if (GameFixture.Panel("ui/uichangepartner.xml") != null)
			CloseTo("ui/uichangepartner.xml", "btnclose");

		// Helpers: with the six helper places empty (as the login sends them), the first place's
		// "+" opens the hero picker for place 7.
		m_Game.Click(GameFixture.Panel("ui/uipartnerconfig.xml"), "btnhelp");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerhelp.xml") != null), "helpers");
		m_Game.Frames(5);
		m_Game.Click(GameFixture.Panel("ui/uipartnerhelp.xml"), "effect_add0");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIChangePartner>.Instance(false) != null && IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos == 7), "hero picker for a helper");
		CloseTo("ui/uichangepartner.xml", "btnclose");
		CloseTo("ui/uipartnerhelp.xml", "btnclose");
		CloseTo("ui/uipartnerconfig.xml", "btnclose");
	}

	// On the fragments tab, too few shards open the shard's info and send nothing; with
	// enough, a tap summons the hero (6149) and the reply's new hero is in the roster.
	[Fact]
	public void HeroSummonedFromEnoughFragments()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=42201 count=3 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(42201) != null), "shards pushed");
		m_Game.Server.Replies.Add(@"
on 6149
  SC_InventoryList operate=updateone items=[ {defineid=42201 count=0 cretime=0} ]
  SC_InventoryPartnerList operate=updateone items=[ {uuid=a78h2 defineid=$req.defineid level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]
  SC_InventoryItemSPCompose defineid=$req.defineid uuid=a78h2
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "huoban");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlist.xml") != null), "hero list opens");
		UIPanel panel = GameFixture.Panel("ui/uipartnerlist.xml");
		m_Game.Click(panel, "btnpartnerchips");
		UIList list = (UIList)panel.GetObject("listpartner", UIObject.UIObjectType.List);
		int nRow, nCol;
		m_Game.FindCell(list, "txt_name", "Dragon Knight", out nRow, out nCol);
		Assert.Equal("3/10", GameFixture.RowText(list, nRow, "txt_num" + nCol));
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(list, nRow, "head" + nCol);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerChipInfo1>.Instance(false) != null), "shard info for too few");
		Assert.Null(m_Game.Server.WaitFor(6149, 200, from));
		// its get-ways (tavern, hero shop); its biography tab (Manual.csv) shows the hero's story
		UIPanel chip = GameFixture.Panel("ui/uipartnerchipinfo1.xml");
		Assert.Equal(2, ((UIList)chip.GetObject("listpartner", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(chip, "btn_type2");
		Assert.StartsWith("The Dragon Knight rode out", GameFixture.Text(GameFixture.Panel("ui/uipartnerzuanji.xml"), "txt_desc"));
		// back to the shard page; its combined-skill page (via page 4) names the Hero and the team skill
		m_Game.Click(GameFixture.Panel("ui/uipartnerzuanji.xml"), "btn_type0");
		m_Game.Click(GameFixture.Panel("ui/uipartnerchipinfo1.xml"), "btn_type3");
		m_Game.Click(GameFixture.Panel("ui/uipartnerchipinfo4.xml"), "btn_type2");
		UIPanel heji = GameFixture.Panel("ui/uipartnerchipinfo3.xml");
		Assert.Contains("Hero", GameFixture.Text(heji, "txt_heji_partner1"));
		Assert.StartsWith("The Dragon Knight and the Hero strike", GameFixture.Text(heji, "txt_heji_info"));
		Assert.True(heji.GetObject("btn_preview").m_bVisible);
		m_Game.Click(heji, "btn_type0");
		m_Game.Click(GameFixture.Panel("ui/uipartnerchipinfo1.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerChipInfo1>.Instance(false) == null), "shard info closes");
		// its first way, the tavern, opens the recruit screen, whose close makes the hero list again
		// (over the function strip, which the summon below is not to reach)
		m_Game.ClickRow(list, nRow, "head" + nCol);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPartnerChipInfo1>.Instance(false) != null), "shard info again");
		UIList ways = (UIList)GameFixture.Panel("ui/uipartnerchipinfo1.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		Assert.Equal("Tavern", GameFixture.RowText(ways, 0, "txtname"));
		m_Game.ClickRow(ways, 0, "qianwang");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishop_partner.xml") != null), "recruit screen");
		m_Game.Click(GameFixture.Panel("ui/uishop_partner.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerlist.xml") != null && GameFixture.Panel("ui/ui_newopen.xml") != null), "hero list again");

		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=42201 count=10 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(42201).m_uCount == 10), "enough shards");
		panel = GameFixture.Panel("ui/uipartnerlist.xml");
		list = (UIList)panel.GetObject("listpartner", UIObject.UIObjectType.List);
		m_Game.FindCell(list, "txt_name", "Dragon Knight", out nRow, out nCol);
		Assert.Equal("10/10", GameFixture.RowText(list, nRow, "txt_num" + nCol));
		m_Game.ClickRow(list, nRow, "head" + nCol);
		ReceivedRequest req = m_Game.Server.WaitFor(6149, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(22001u, ((CS_InventoryItemSPCompose)req.Packet).defineid);
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a78h2") != null), "summoned hero in the roster");
		Assert.Null(RoleItem.GetPlayerCommodity(42201));
		// the summoned hero's show ignores taps while it holds (its effect plays first)
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishoppartnershow.xml") != null), "summoned hero shown");
		for (int i = 0; i < 40 && GameFixture.Panel("ui/uishoppartnershow.xml") != null; i++)
		{
			m_Game.Click(GameFixture.Panel("ui/uishoppartnershow.xml"), "btnclose");
			System.Threading.Thread.Sleep(150);
		}
		m_Game.CloseAllTo("ui/uipartnerlist.xml");
	}

	// Opens the bag's equipment tab from the main city.
	UIList OpenEquipBag()
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		m_Game.Click(GameFixture.Panel("ui/uibag.xml"), "btntable0");
		return IGameUI<BagMain>.Instance(false).m_List;
	}

	// Rules: strengthening past the money held is refused (the gold get-way opens, nothing
	// is sent); selling a piece from the bag sends its uuid and the reply removes it, with the
	// money tip.
	[Fact]
	public void EquipmentStrengthenRefusedWithoutMoneyAndSold()
	{
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a78e2 defineid=31002 level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e2") != null), "equipment pushed");
		UIList list = OpenEquipBag();
		m_Game.ClickRow(list, 0, "imgitemicon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipdetail.xml") != null), "equipment detail");
		m_Game.Click(GameFixture.Panel("ui/uiequipdetail.xml"), "btnpartnerlist");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipgaizao.xml") != null), "strengthen page");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uiequipgaizao.xml"), "btngaizao");
		// gold has no get-ways in the table, so the get-way screen hands over to gold's item info
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "gold item info");
		Assert.Null(m_Game.Server.WaitFor(6157, 200, from));
		Assert.Equal(1u, RoleItem.GetPlayerEquip("a78e2").m_uLevel);
		m_Game.TapAt(1270f, 710f);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) == null), "item info closes on a tap outside");
		m_Game.CloseAllTo("ui/uiequipgaizao.xml", "ui/uiequipdetail.xml", "ui/uibag.xml");

		m_Game.Server.Replies.Add(@"
on 6180
  SC_InvertoryItemDel bagtype=2 itemuuid=a78e2
  SC_SoldItems ret=500 soldtype=2 soldlist=[ a78e2 ]
");
		OpenEquipBag();
		m_Game.Click(GameFixture.Panel("ui/uibag.xml"), "chushou");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemsell.xml") != null), "sell screen");
		UIPanel sell = GameFixture.Panel("ui/uiitemsell.xml");
		m_Game.ClickRow((UIList)sell.GetObject("listItem", UIObject.UIObjectType.List), 0, "icon0");
		// a piece above quality 4 is picked only once the player confirms
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "high-quality sale asks");
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") == null), "confirmed");
		from = m_Game.Server.Received.Count;
		m_Game.Click(sell, "btn_sell");
		ReceivedRequest req = m_Game.Server.WaitFor(6180, 3000, from);
		Assert.NotNull(req);
		Assert.Equal("a78e2", ((CS_SoldItems)req.Packet).soldlist[0]);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e2") == null), "sold piece gone");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(string.Format(StringManager.GetString("GET_MONEY_NUM"), 500))), "money tip");
		// the emptied bag shows its empty-bag art; a piece coming in hides it again
		Assert.True(m_Game.RunUntil(() => sell.GetObject("bag_kongbg").m_bVisible), "empty-bag art");
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a78e3 defineid=31002 level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e3") != null && !sell.GetObject("bag_kongbg").m_bVisible), "empty-bag art hidden");
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=2 itemuuid=a78e3");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a78e3") == null), "bag emptied again");
		m_Game.CloseAllTo("ui/uiitemsell.xml", "ui/uibag.xml");
	}
}
