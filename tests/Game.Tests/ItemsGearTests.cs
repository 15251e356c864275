using System;
using System.Linq;
using Xunit;

// Items and gear jobs not covered in ItemsHeroesTests: batch use, fragment compose, equipment refine,
// star-up, advance and wearing, treasure strengthen and refine.
[Collection("Game")]
public class ItemsGearTests
{
	readonly GameFixture m_Game;

	public ItemsGearTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	// The bag opened from the main city on one tab.
	UIList OpenBag(int nTab)
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		// the items tab (3) is the one it opens on
		if (nTab != 3)
			m_Game.Click(GameFixture.Panel("ui/uibag.xml"), "btntable" + nTab);
		return IGameUI<BagMain>.Instance(false).m_List;
	}

	// "use" on a stack opens the count box; two more and use sends the count in one request,
	// and the reply's count shows in the bag as the box closes.
	[Fact]
	public void BagBatchUseSendsCount()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40003 count=5 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40003) != null), "items pushed");
		m_Game.Server.Replies.Add(@"
on 6155
  SC_InventoryList operate=useitem items=[ {defineid=40003 count=2 cretime=0} ]
  SC_InventoryUseItemRet errorcode=0 getlist=[]
");
		UIList list = OpenBag(3);
		m_Game.ClickRow(list, 0, "btnuse0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuyitem.xml") != null), "count box");
		UIPanel box = GameFixture.Panel("ui/uibuyitem.xml");
		m_Game.Click(box, "btn_add_one");
		m_Game.Click(box, "btn_add_one");
		Assert.Equal("3", GameFixture.Text(box, "txt_num"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(box, "use");
		ReceivedRequest req = m_Game.Server.WaitFor(6155, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(3u, ((CS_InventoryUseItem)req.Packet).usenum);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40003).m_uCount == 2), "count after use");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibuyitem.xml") == null), "count box closes");
		Assert.True(m_Game.RunUntil(() => GameFixture.RowText(IGameUI<BagMain>.Instance(false).m_List, 0, "txtitemnum0") == "x2"), "bag shows the new count");

		// the bone tab's breakdown box: ten more (capped at the 3 owned) broken down in one request (1026)
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40601 count=3 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40601) != null), "bones pushed");
		m_Game.ClickRow(OpenBag(4), 0, "btnuse0");
		UIPanel breakdown = GameFixture.Panel("ui/uiBatchUse.xml");
		m_Game.Click(breakdown, "tenUp");
		from = m_Game.Server.Received.Count;
		m_Game.Click(breakdown, "ok");
		Assert.Equal("40601-3", ((CS_RecycleConfirm)m_Game.Server.WaitFor(1026, 3000, from).Packet).guidlist[0]);
	}

	// On the fragments tab, enough sword shards compose (6149) the sword; the reply's new
	// piece is in the bag and its detail opens after the effect.
	[Fact]
	public void BagFragmentsComposeEquipment()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=31101 count=5 cretime=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(31101) != null), "shards pushed");
		m_Game.Server.Replies.Add(@"
on 6149
  SC_InventoryList operate=updateone items=[ {defineid=31101 count=0 cretime=0} ]
  SC_InventoryEquipmentList operate=updateone items=[ {uuid=a79e1 defineid=$req.defineid level=1 jllevel=0 jlexp=0 exdata=[]} ]
  SC_InventoryItemSPCompose defineid=$req.defineid uuid=a79e1
");
		UIList list = OpenBag(1);
		Assert.EndsWith("5/5", GameFixture.RowText(list, 0, "txtitemdesc0"));
		// the shard's detail lists its get-ways (the daily trials, the arena shop)
		m_Game.ClickRow(list, 0, "imgitemicon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipspdetail.xml") != null), "shard detail");
		Assert.Equal(2, ((UIList)GameFixture.Panel("ui/uiequipspdetail.xml").GetObject("listpartner", UIObject.UIObjectType.List)).m_ListElement.Count);
		// its strip's Equip tab puts the sword's page in its place, whose close closes both
		m_Game.Click(GameFixture.Panel("ui/ItemEquipDetailMain.xml"), "Equip");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipconfigdetail2.xml") != null && GameFixture.Panel("ui/uiequipspdetail.xml") == null), "equipment page");
		m_Game.Click(GameFixture.Panel("ui/uiequipconfigdetail2.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemEquipDetailMain>.Instance(false) == null && IGameUI<ItemEquipConfigDetail2>.Instance(false) == null), "both closed");
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(list, 0, "btnuse0");
		ReceivedRequest req = m_Game.Server.WaitFor(6149, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(31001u, ((CS_InventoryItemSPCompose)req.Packet).defineid);
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemEquipDetailMain>.Instance(false) != null), "composed piece's detail");
		Assert.Equal(31001u, RoleItem.GetPlayerEquip("a79e1").m_Config.m_uID);
		Assert.Null(RoleItem.GetPlayerCommodity(31101));

		// the array-shard tab: ten Dragon Array shards compose (6149) its scroll, and the reply (6150)
		// shows the array
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=49905 count=10 cretime=0} ]\nSC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=" + (int)EModule.ZhenFa + " isopen=true} ]");
		m_Game.Server.Replies.Add("on 6149\n  SC_InventoryList operate=updateone items=[ {defineid=49905 count=0 cretime=0} ]\n  SC_InventoryItemSPCompose defineid=$req.defineid uuid=0");
		m_Game.ToMainCity();
		list = OpenBag(5);
		Assert.EndsWith("10/10", GameFixture.RowText(list, 0, "txtitemdesc0"));
		// the shard's array screen closes back to the bag
		m_Game.ClickRow(list, 0, "imgitemicon0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uizhenfa_item_sp.xml") != null), "the shard's array screen");
		m_Game.Click(GameFixture.Panel("ui/uizhenfa_main.xml"), "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemZhenFaMain>.Instance(false) == null && IGameUI<UIItemZhenFaSp>.Instance(false) == null), "array screen closed");
		from = m_Game.Server.Received.Count;
		m_Game.ClickRow(list, 0, "btnuse0");
		Assert.Equal(40801u, ((CS_InventoryItemSPCompose)m_Game.Server.WaitFor(6149, 3000, from).Packet).defineid);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uizhenfa_item.xml") != null), "the array shown");
		Assert.True(GameFixture.TipShown(GameCommon.GetQualityColor("Dragon Array Scroll", 3) + " Composed!"), "compose tip");
		m_Game.Click(GameFixture.Panel("ui/uizhenfa_main.xml"), "btn_close");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemZhenFaMain>.Instance(false) == null && IGameUI<UIItemZhenFa>.Instance(false) == null), "the array closed");
		Assert.True(IGameUI<BagMain>.Instance(false) != null && IGameUI<UIItemInfo>.Instance(false) == null, "back to the bag");
	}

	// The bag's equipment tab, the pushed piece tapped: its detail screen.
	UIPanel OpenEquipDetail(string strUuid, uint uDefineID)
	{
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=" + strUuid + " defineid=" + uDefineID + " level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip(strUuid) != null), "equipment pushed");
		m_Game.ClickBagCell(OpenBag(0), RoleItem.GetPlayerEquip(strUuid));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipdetail.xml") != null), "equipment detail");
		return GameFixture.Panel("ui/uiequipdetail.xml");
	}

	// The detail's refine tab; a tap on the first refining stone sends 6161 with that stone,
	// and the reply's refine level shows on the screen.
	[Fact]
	public void EquipmentRefineRaisesRefineLevel()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40008 count=3 cretime=0} ]");
		m_Game.Server.Replies.Add(@"
on 6161
  SC_InventoryList operate=updateone items=[ {defineid=40008 count=2 cretime=0} ]
  SC_InventoryEquipmentList operate=updateone items=[ {uuid=a79e2 defineid=31001 level=1 jllevel=1 jlexp=0 exdata=[]} ]
");
		m_Game.Click(OpenEquipDetail("a79e2", 31001), "btnpartnerchips");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipjinglian.xml") != null), "refine page");
		UIPanel page = GameFixture.Panel("ui/uiequipjinglian.xml");
		Assert.Equal("3", GameFixture.Text(page, "txtjingliannum0"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "iconitembg0");
		ReceivedRequest req = m_Game.Server.WaitFor(6161, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(1u, ((CS_EquipJinglian)req.Packet).jls1);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a79e2").m_uJLlevel == 1), "refine level");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "txtjinglian_jie").Contains("1")), "refine level shown");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "txtjingliannum0") == "2"), "stones left shown");
	}

	// The detail's advance tab (升红) shows the stones the next step costs; use sends 6197
	// for the piece, and the reply's new step and stones show in the cost.
	[Fact]
	public void EquipmentAdvanceRaisesStep()
	{
		// the advance module is one the server opens
		m_Game.Server.Push(@"SC_InventoryList operate=updateall items=[ {defineid=40008 count=3 cretime=0} ]
SC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=25 isopen=true} ]");
		m_Game.Server.Replies.Add(@"
on 6197
  SC_InventoryList operate=updateone items=[ {defineid=40008 count=2 cretime=0} ]
  SC_InventoryEquipmentList operate=updateone items=[ {uuid=a79e3 defineid=31001 level=1 jllevel=0 jlexp=0 exdata=[] redlv=1} ]
  SC_EquipOrFaBaoShengHongRet errorcode=0
");
		m_Game.Click(OpenEquipDetail("a79e3", 31001), "btnpartnershengxing");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequip_advance.xml") != null), "advance page");
		UIPanel page = GameFixture.Panel("ui/uiequip_advance.xml");
		Assert.EndsWith("3/1", GameFixture.Text(page, "txt_cost_item0"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btn_use");
		ReceivedRequest req = m_Game.Server.WaitFor(6197, 3000, from);
		Assert.NotNull(req);
		Assert.Equal("a79e3", ((CS_EquipOrFaBaoShengHong)req.Packet).uuid);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a79e3").m_uRedlv == 1), "step after advance");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "txt_cost_item0").EndsWith("2/2")), "next step's cost shown");
		// the steps' list (every 25th step of equip_shenghong.csv): stage 1's bonus
		m_Game.Click(page, "btn_view");
		UIList steps = (UIList)GameFixture.Panel("ui/uiequip_advance_attr.xml").GetObject("list_attr", UIObject.UIObjectType.List);
		Assert.Single(steps.m_ListElement);
		Assert.Contains("Red Edge: Attack +5%", GameFixture.RowText(steps, 0, "txt_attr"));
	}

	// In the lineup, the role's empty weapon slot opens the picker; the sword tapped is put
	// on (1797), and the reply puts it in the slot the lineup shows, its refine opens from the bag;
	// the worn piece's and a worn
	// treasure's details change them for spare ones (1797, change).
	[Fact]
	public void LineupWeaponSlotWearsPiece()
	{
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateall items=[ {uuid=a79e4 defineid=31001 level=3 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a79e4") != null), "equipment pushed");
		m_Game.Server.Replies.Add(@"
on 1797
  SC_PlayerFormationOneChange partnerpos=$req.partnerpos mtype=$req.mtype uuid=$req.uuid operate=$req.operate
");
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhenrong");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerconfig.xml") != null), "lineup opens");
		UIPanel lineup = GameFixture.Panel("ui/uipartnerconfig.xml");
		m_Game.Click(lineup, "item0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangeequip.xml") != null), "piece picker");
		UIList list = (UIList)GameFixture.Panel("ui/uichangeequip.xml").GetObject("listequip", UIObject.UIObjectType.List);
		Assert.Contains("Iron Sword", GameFixture.RowText(list, 0, "txtname0"));
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(list, 0, "iconitem0");
		ReceivedRequest req = m_Game.Server.WaitFor(1797, 3000, from);
		Assert.NotNull(req);
		CS_FormationOperatePacket op = (CS_FormationOperatePacket)req.Packet;
		Assert.Equal(("a79e4", 1u, "up"), (op.uuid, op.partnerpos, op.operate));
		Assert.True(m_Game.RunUntil(() => FormationManager.IfEquipOnFormation("a79e4")), "piece worn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(lineup, "itemname0").Contains("Iron Sword")), "slot shows the piece");
		Assert.Equal("3", GameFixture.Text(lineup, "itemlevel0"));
		// the worn piece's refine, from the bag: the page (with its wearer's gear row) replaces the detail
		m_Game.ToMainCity();
		m_Game.ClickBagCell(OpenBag(0), RoleItem.GetPlayerEquip("a79e4"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipdetail.xml") != null), "worn piece's detail");
		m_Game.Click(GameFixture.Panel("ui/uiequipdetail.xml"), "btnpartnerchips");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipjinglian.xml") != null && GameFixture.Panel("ui/uiequipdetail.xml") == null), "refine page, detail closed");
		m_Game.ToMainCity();
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhenrong");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartnerconfig.xml") != null), "lineup opens");
		lineup = GameFixture.Panel("ui/uipartnerconfig.xml");
		// the worn sword's detail changes it for the Golden Blade (1797, change)
		m_Game.Server.Push("SC_InventoryEquipmentList operate=updateone items=[ {uuid=a79e5 defineid=31002 level=1 jllevel=0 jlexp=0 exdata=[]} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerEquip("a79e5") != null), "blade pushed");
		m_Game.Click(lineup, "item0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipdetail.xml") != null), "worn piece's detail");
		Assert.Equal(("a79e5", 1u, "change"), ChangeTo(GameFixture.Panel("ui/uiequipdetail.xml"), "Golden Blade"));
		Assert.True(m_Game.RunUntil(() => FormationManager.IfEquipOnFormation("a79e5")), "blade worn");
		// the worn Fire Orb's detail lists the spare attack treasure (Storm Orb) and changes it
		m_Game.Server.Push(@"SC_InventoryFabaoList operate=updateall items=[ {uuid=a79f3 defineid=11005 level=1 jllevel=0 exp=0 totalexp=0}
  {uuid=a79f4 defineid=11007 level=1 jllevel=0 exp=0 totalexp=0} ]
SC_PlayerFormationOneChange partnerpos=1 mtype=6 uuid=a79f3 operate=up");
		Assert.True(m_Game.RunUntil(() => FormationManager.IfFaBaoOnFormation("a79f3")), "orb worn");
		// (the change went back to the lineup, made anew)
		lineup = GameFixture.Panel("ui/uipartnerconfig.xml");
		m_Game.Click(lineup, "item4");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "worn treasure's detail");
		Assert.Equal(("a79f4", 1u, "change"), ChangeTo(GameFixture.Panel("ui/uifabaodetail.xml"), "Storm Orb"));
		Assert.True(m_Game.RunUntil(() => FormationManager.IfFaBaoOnFormation("a79f4")), "storm orb worn");
		// back to the bare role the other tests start from, the blade and the orbs gone
		m_Game.Server.Push(@"SC_PlayerFormationOneChange partnerpos=1 mtype=" + op.mtype + @" uuid="""" operate=down
SC_PlayerFormationOneChange partnerpos=1 mtype=6 uuid="""" operate=down
SC_InvertoryItemDel bagtype=2 itemuuid=a79e5
SC_InvertoryItemDel bagtype=3 itemuuid=a79f3
SC_InvertoryItemDel bagtype=3 itemuuid=a79f4");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f4") == null), "pieces off");
	}

	// A worn piece's detail: change opens the picker, where the cell of the piece named sends 1797.
	(string, uint, string) ChangeTo(UIPanel detail, string strName)
	{
		m_Game.Click(detail, "btnchange");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangeequip.xml") != null), "change picker");
		UIList list = (UIList)GameFixture.Panel("ui/uichangeequip.xml").GetObject("listequip", UIObject.UIObjectType.List);
		int nRow, nCol;
		m_Game.FindCell(list, "txtname", strName, out nRow, out nCol);
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(list, nRow, "iconitem" + nCol);
		ReceivedRequest req = m_Game.Server.WaitFor(1797, 3000, from);
		Assert.NotNull(req);
		CS_FormationOperatePacket op = (CS_FormationOperatePacket)req.Packet;
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangeequip.xml") == null), "picker closes");
		return (op.uuid, op.partnerpos, op.operate);
	}

	// The bag's treasure tab, the pushed treasure (and a lesser one to feed it) tapped: its detail.
	UIPanel OpenTreasureDetail()
	{
		m_Game.Server.Push(@"SC_InventoryFabaoList operate=updateall items=[ {uuid=a79f1 defineid=11005 level=3 jllevel=0 exp=0 totalexp=0}
  {uuid=a79f2 defineid=11001 level=1 jllevel=0 exp=0 totalexp=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f2") != null), "treasures pushed");
		m_Game.ClickBagCell(OpenBag(2), RoleItem.GetPlayerFaBao("a79f1"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "treasure detail");
		return GameFixture.Panel("ui/uifabaodetail.xml");
	}

	// The treasure's strengthen page; auto-add puts the lesser treasure in, strengthen sends
	// it (6162), and the reply's level is the treasure's while the fed one is gone; the page plays
	// the level-up and refreshes without an exception in the log.
	[Fact]
	public void TreasureStrengthenFeedsLesserOne()
	{
		m_Game.Server.Replies.Add(@"
on 6162
  SC_InvertoryItemDel bagtype=3 itemuuid=a79f2
  SC_InventoryFabaoList operate=updateone items=[ {uuid=a79f1 defineid=11005 level=4 jllevel=0 exp=10 totalexp=30} ]
");
		m_Game.Click(OpenTreasureDetail(), "btnpartnerlist");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaogaizao.xml") != null), "strengthen page");
		UIPanel page = GameFixture.Panel("ui/uifabaogaizao.xml");
		m_Game.Click(page, "btnyijianadd");
		// an orb of the Fire Orb's quality, come after the auto-add
		m_Game.Server.Push("SC_InventoryFabaoList operate=updateall items=[ {uuid=a79f5 defineid=11006 level=1 jllevel=0 exp=0 totalexp=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f5") != null), "ice orb pushed");
		int from = m_Game.Server.Received.Count;
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		try
		{
			m_Game.Click(page, "btngaizao");
			ReceivedRequest req = m_Game.Server.WaitFor(6162, 3000, from);
			Assert.NotNull(req);
			CS_FabaoQianghua cs = (CS_FabaoQianghua)req.Packet;
			Assert.Equal(("a79f1", "a79f2"), (cs.uuid, cs.costuuidlist.Single()));
			Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f1").m_uLevel == 4), "level after strengthen");
			Assert.Null(RoleItem.GetPlayerFaBao("a79f2"));
			Assert.True(m_Game.RunUntil(() => ((UIButton)page.GetObject("btngaizao")).m_nState == 2), "level-up played");
			Assert.True(m_Game.RunUntil(() => ((UIButton)page.GetObject("btngaizao")).m_nState == 0), "page refreshed");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("ItemFabaoQianghua.", log.ToString());
		// its icon lists the treasures to pick another (the two orbs sorted); the orb picked closes
		// the list
		m_Game.Click(page, "iconitem");
		Assert.True(m_Game.RunUntil(() => IGameUI<uiGaizaoQiangHuaCheck>.Instance(false) != null), "treasure list");
		UIList pick = (UIList)GameFixture.Panel("ui/uiGaizaoQiangHuaCheck.xml").GetObject("listequip");
		Assert.Contains("Fire Orb", GameFixture.RowText(pick, 0, "txtname0"));
		m_Game.ClickRow(pick, 0, "iconitem0");
		Assert.True(m_Game.RunUntil(() => IGameUI<uiGaizaoQiangHuaCheck>.Instance(false) == null), "orb picked");
		// with two more orbs after it, the right arrow steps one treasure on, so the left comes back
		m_Game.Server.Push("SC_InventoryFabaoList operate=updateall items=[ {uuid=a79f6 defineid=11007 level=1 jllevel=0 exp=0 totalexp=0} {uuid=a79f7 defineid=11008 level=1 jllevel=0 exp=0 totalexp=0} ]");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f7") != null), "two orbs pushed");
		string strShown = IGameUI<ItemFabaoQianghua>.Instance(false).m_Item.m_uuid;
		m_Game.Click(page, "btn_youjiantou");
		Assert.NotEqual(strShown, IGameUI<ItemFabaoQianghua>.Instance(false).m_Item.m_uuid);
		m_Game.Click(page, "btn_zuojiantou");
		Assert.Equal(strShown, IGameUI<ItemFabaoQianghua>.Instance(false).m_Item.m_uuid);
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=3 itemuuid=a79f6\nSC_InvertoryItemDel bagtype=3 itemuuid=a79f7");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f7") == null), "two orbs gone");
		// its attributes tab: the treasure's detail, whose strengthen opens the page again (no bag
		// left under it by the sort), and that page's attributes tab too
		m_Game.Click(page, "btn_shuxing");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "attributes");
		m_Game.Click(GameFixture.Panel("ui/uifabaodetail.xml"), "btnpartnerlist");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaogaizao.xml") != null), "strengthen page again");
		m_Game.Click(GameFixture.Panel("ui/uifabaogaizao.xml"), "btn_shuxing");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null && GameFixture.Panel("ui/uifabaogaizao.xml") == null), "attributes again");
		// the strengthen page closed, the bag is made again over the function strip: the treasure's
		// cell opens its detail
		m_Game.Click(GameFixture.Panel("ui/uifabaodetail.xml"), "btnpartnerlist");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaogaizao.xml") != null), "strengthen page");
		m_Game.Click(GameFixture.Panel("ui/uifabaogaizao.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null && GameFixture.Panel("ui/ui_newopen.xml") != null), "bag again");
		m_Game.ClickBagCell(IGameUI<BagMain>.Instance(false).m_List, RoleItem.GetPlayerFaBao("a79f1"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "treasure detail from the bag made again");
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=3 itemuuid=a79f5");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f5") == null), "ice orb gone");
	}

	// The treasure's advance page shows the next step's cost, and use sends 6197 for it;
	// its refine tab shows the stones refining costs; refine sends 6163 for it, and the reply's
	// refine level and stones left show.
	[Fact]
	public void TreasureRefineRaisesRefineLevel()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateall items=[ {defineid=40017 count=3 cretime=0} ]\nSC_ModouleOpenStatue ModuleStatueList=[ {moduleEnum=29 isopen=true} ]");
		// an orb of the Fire Orb's quality, which the refine page sorts with it
		m_Game.Server.Push("SC_InventoryFabaoList operate=updateall items=[ {uuid=a79f5 defineid=11006 level=1 jllevel=0 exp=0 totalexp=0} ]");
		m_Game.Server.Replies.Add(@"
on 6163
  SC_InventoryList operate=updateone items=[ {defineid=40017 count=1 cretime=0} ]
  SC_InventoryFabaoList operate=updateone items=[ {uuid=a79f1 defineid=11005 level=3 jllevel=1 exp=0 totalexp=0} ]
");
		m_Game.Click(OpenTreasureDetail(), "btnpartnerjinghua");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabao_advance.xml") != null), "advance page");
		UIPanel advance = GameFixture.Panel("ui/uifabao_advance.xml");
		Assert.EndsWith("3/1", GameFixture.Text(advance, "txt_cost_item0"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(advance, "btn_use");
		ReceivedRequest req = m_Game.Server.WaitFor(6197, 3000, from);
		Assert.NotNull(req);
		Assert.Equal(("fabao", "a79f1"), (((CS_EquipOrFaBaoShengHong)req.Packet).itype, ((CS_EquipOrFaBaoShengHong)req.Packet).uuid));
		// its attributes tab: the treasure's detail, which opens the advance page again
		m_Game.Click(advance, "btn_attr");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "attributes");
		m_Game.Click(GameFixture.Panel("ui/uifabaodetail.xml"), "btnpartnerjinghua");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabao_advance.xml") != null), "advance page again");
		advance = GameFixture.Panel("ui/uifabao_advance.xml");
		m_Game.Click(advance, "btn_jinglian");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaojinglian.xml") != null), "refine page");
		UIPanel page = GameFixture.Panel("ui/uifabaojinglian.xml");
		Assert.EndsWith("3/2", GameFixture.Text(page, "num2"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(page, "btnjl");
		req = m_Game.Server.WaitFor(6163, 3000, from);
		Assert.NotNull(req);
		Assert.Equal("a79f1", ((CS_FabaoJinglian)req.Packet).uuid);
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f1").m_uJLlevel == 1), "refine level");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(page, "num2").EndsWith("1/2")), "stones left shown");
		// its advance tab: the advance page (no bag left under it by the sort), whose attributes
		// tab answers
		m_Game.Click(page, "btnpartnerjinghua");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabao_advance.xml") != null), "advance page from the refine");
		m_Game.Click(GameFixture.Panel("ui/uifabao_advance.xml"), "btn_attr");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uifabaodetail.xml") != null), "attributes from that page");
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=3 itemuuid=a79f5");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerFaBao("a79f5") == null), "ice orb gone");
	}
}
