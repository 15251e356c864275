using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Hero extras: battle arrays, Qimen Dunjia, spirit weapons and their lottery,
// fashion, titles, pets, crystal, the handbook, the biography, become-stronger, the strategy guide.
[Collection("Game")]
public class HeroExtrasTests
{
	readonly GameFixture m_Game;
	public HeroExtrasTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	// Main city → Other → the menu entry of this type, and the screen (strLayout) it opens.
	UIPanel OpenOther(UIPopOtherMenu.MenuType type, string strLayout)
	{
		m_Game.OpenOther(type);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel(strLayout) != null, 60), strLayout);
		return GameFixture.Panel(strLayout);
	}

	// Waits until a list's rows have flown in (UIList.ResetAnim) and stand still.
	void RowsSettled(UIPanel panel, string strList)
	{
		UIList list = (UIList)panel.GetObject(strList, UIObject.UIObjectType.List);
		Assert.True(m_Game.RunUntil(() => list.m_ListElement.All(e => e.m_fAnim == 0f), 600), strList + " settles");
	}

	// The spirit weapon's first gem slot, tapped, names the gem set in it.
	void SlotShows(UIPanel op, string strGem)
	{
		m_Game.Click(GameFixture.RowObject(op, "qilingbaoshilist", 0, "icon_0"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqilingxiangqianxiexia.xml") != null), "slot popup");
		Assert.Contains(strGem, GameFixture.Text(GameFixture.Panel("ui/uiqilingxiangqianxiexia.xml"), "baoshiname"));
		m_Game.TapAt(10f, 700f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqilingxiangqianxiexia.xml") == null), "slot popup closed");
	}

	void BackToMainCity()
	{
		Assert.True(m_Game.RunUntil(() => UIManager.m_ListPanel.All(p => p.m_strFileName == "namerender" || p.m_strFileName.StartsWith("ui/main_") || p.m_strFileName == "ui/ui_newopen.xml"), 1500),
			"back at the main city: " + string.Join(", ", UIManager.m_ListPanel.Select(p => p.m_strFileName)));
	}

	// Other → battle arrays. The array held as a scroll can be activated; the reply's level
	// shows in its list row and the manager holds it.
	[Fact]
	public void ZhenFaActivates()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40801 count=1 cretime=0} ]");
		m_Game.Server.Replies.Add("on 9217\n  SC_ActivateRet errcode=0 zfinfo={zfid=$req.zfid zflevel=1 activatetime=$TIME}");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40801) != null), "scroll pushed");
		UIPanel buzhen = OpenOther(UIPopOtherMenu.MenuType.eZhenFa, "ui/uibuzhen.xml");
		Assert.Equal(StringManager.GetString("CAN_ACTIVE"), GameFixture.RowText(buzhen, "list_zhenfa", 0, "txt_level"));

		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uizhenfa_attr.xml"), "btn_enable");
		Assert.Equal(1u, ((CS_Activate)m_Game.Server.WaitFor(9217, 3000, from).Packet).zfid);
		Assert.True(m_Game.RunUntil(() => ZhenFaManager.GetEnableZhenFa(1) != null), "array activated");
		Assert.Equal("Lv.1", GameFixture.RowText(buzhen, "list_zhenfa", 0, "txt_level"));
		Assert.Contains("Dragon Array", GameFixture.RowText(buzhen, "list_zhenfa", 0, "txt_name"));

		// Level-up tab: level 1 to 2 for one scroll; the reply's level shows, and the next one.
		m_Game.Server.Replies.Add("on 9221\n  SC_UpLevelZFRet errcode=0 zfid=$req.zfid zflevel=2");
		m_Game.Click(buzhen, "btn_levelup");
		UIPanel up = GameFixture.Panel("ui/uizhenfa_levelup.xml");
		Assert.Equal("2", GameFixture.Text(up, "txt_next_attr_level"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(up, "btn_levelup");
		Assert.Equal((byte)1, ((CS_UpLevelZF)m_Game.Server.WaitFor(9221, 3000, from).Packet).zflevel);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(up, "txt_next_attr_level") == "3"), "next level shown");
		Assert.Equal("2", GameFixture.Text(up, "txt_cur_attr_level"));
		// level 3 costs two scrolls, one held: the tap lists the scroll's get-ways (commoditys.csv) and sends nothing
		from = m_Game.Server.Received.Count;
		m_Game.Click(up, "btn_levelup");
		Assert.True(m_Game.RunUntil(() => IGameUI<ItemGetWay>.Instance(false) != null), "scroll's get-ways");
		Assert.StartsWith("Daily Trials", GameFixture.RowText(GameFixture.Panel("ui/uigetway.xml"), "listright", 0, "txtname"));
		Assert.Null(m_Game.Server.WaitFor(9221, 200, from));
		m_Game.Click(GameFixture.Panel("ui/uigetway.xml"), "btnclose");

		// Special tab: the six lineup slots (the login's order), three to a row, numbered.
		m_Game.Click(buzhen, "btn_special");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uizhenfa_special.xml") != null), "special tab");
		UIList slots = (UIList)GameFixture.Panel("ui/uizhenfa_special.xml").GetObject("list_partner_info");
		Assert.Equal(2, slots.m_ListElement.Count);
		Assert.Equal("6", GameFixture.RowText(slots, 1, "txt_weihao2"));

		m_Game.Click(buzhen, "btn_close");
		BackToMainCity();
	}

	// Other → titles. An owned title, timed to end in a day of the server's clock, is worn
	// with "use" in its category; the server's answer makes it the worn title, shown at the top of
	// the screen. The achievement category (title.csv 201, key 4) is listed first.
	[Fact]
	public void TitleIsWorn()
	{
		long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
		m_Game.Server.Push("SC_GetTitleData UsedTitleID=0 List=[ {TitleID=101 UseEndTime=" + end + "} ]\nSC_InventoryList operate=updateone items=[ {defineid=40130 count=1 cretime=0} ]");
		m_Game.Server.Replies.Add("on 5123\n  SC_TitlePanelopenRet list=[ {defineid=201 progressType=1 val=30} ]");
		m_Game.Server.Replies.Add("on 5121\n  SC_TitleOperate Sucess=true OperateType=$req.OperateType TitleData={TitleID=$req.titleID UseEndTime=" + end + "}");
		Assert.True(m_Game.RunUntil(() => TitleManager.getOwnTitleInfo(101) != null && RoleItem.GetPlayerCommodity(40130) != null), "titles and a seal pushed");
		UIPanel title = OpenOther(UIPopOtherMenu.MenuType.eChenhao, "ui/uititle.xml");
		Assert.NotNull(m_Game.Server.WaitFor(5123, 3000));
		m_Game.Frames(5);
		Assert.Equal("Achievement", GameFixture.RowText(title, "alltitleList", 0, "titleText"));
		Assert.Equal("Honour", GameFixture.RowText(title, "alltitleList", 1, "titleText"));

		if (!TitleManager.getTitleInfoById(101).m_zanKai)
			m_Game.Click(GameFixture.RowObject(title, "alltitleList", 1, "backImage0"));
		Assert.Contains("Brave One", GameFixture.RowText(title, "alltitleList", 2, "gettitle"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.RowObject(title, "alltitleList", 2, "btnuse"));
		CS_TitleOperate req = (CS_TitleOperate)m_Game.Server.WaitFor(5121, 3000, from).Packet;
		Assert.Equal((uint)TITLEOPERATETYPE.USE, req.OperateType);
		Assert.Equal(101u, req.titleID);
		Assert.True(m_Game.RunUntil(() => TitleManager.m_UesedTitleID == 101), "title worn");
		Assert.Contains("Brave One", GameFixture.RowText(title, "owenTitleList", 0, "gettitle"));
		Assert.Equal(1, TitleManager.getTitleState(TitleManager.getTitleInfoById(101)));

		// a title activated by an item (title.csv 102): with its seal held, its row's button reads
		// as activation and opens it, which sends it
		Assert.Equal(3, TitleManager.getTitleState(TitleManager.getTitleInfoById(102)));
		Assert.Equal("Activate", GameFixture.RowText(title, "alltitleList", 3, "txtusename"));
		m_Game.Click(GameFixture.RowObject(title, "alltitleList", 3, "btnuse"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uititleactive.xml") != null), "activation");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uititleactive.xml"), "btnuse");
		req = (CS_TitleOperate)m_Game.Server.WaitFor(5121, 3000, from).Packet;
		Assert.Equal((uint)TITLEOPERATETYPE.ACTIVE, req.OperateType);
		Assert.Equal(102u, req.titleID);
		Assert.True(m_Game.RunUntil(() => TitleManager.getOwnTitleInfo(102) != null && GameFixture.Panel("ui/uititleactive.xml") == null), "title activated");

		// the achievement title: listed, not yet owned, with no totals; its category (module 17, open
		// at login) shows its progress from 5124; owned, its attributes add up in the totals
		UIList chengjiu = (UIList)title.GetObject("chengjiuTitleList", UIObject.UIObjectType.List);
		Assert.Single(chengjiu.m_ListElement);
		Assert.True(title.GetObject("shuxingTips").m_bVisible);
		m_Game.Click(GameFixture.RowObject(title, "alltitleList", 0, "backImage0"));
		Assert.Contains("Veteran", GameFixture.RowText(title, "alltitleList", 1, "gettitle"));
		Assert.Equal("Wins 30/100", GameFixture.RowText(title, "alltitleList", 1, "jidutext"));
		m_Game.Server.Push("SC_GetTitleData UsedTitleID=101 List=[ {TitleID=101 UseEndTime=" + end + "} {TitleID=102 UseEndTime=0} {TitleID=201 UseEndTime=0} ]");
		Assert.True(m_Game.RunUntil(() => TitleManager.getOwnTitleInfo(201) != null), "achievement owned");
		Assert.False(title.GetObject("shuxingTips").m_bVisible);
		UIList totals = (UIList)title.GetObject("chengjiuTitleShuXingList", UIObject.UIObjectType.List);
		Assert.EndsWith("Attack", GameFixture.RowText(totals, 0, "shuxingTitle0"));
		Assert.EndsWith("+20", GameFixture.RowText(totals, 0, "shuxing0"));
		Assert.EndsWith("HP", GameFixture.RowText(totals, 0, "shuxingTitle1"));
		Assert.EndsWith("+200", GameFixture.RowText(totals, 0, "shuxing1"));
		m_Game.Click(GameFixture.RowObject(title, "alltitleList", 0, "backImage0"));

		m_Game.Click(title, "btnclose");
		BackToMainCity();
		// the seal's "use" in the bag opens the titles on its own
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "bag");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibag.xml") != null), "bag opens");
		m_Game.ClickBagCell(IGameUI<BagMain>.Instance(false).m_List, RoleItem.GetPlayerCommodity(40130), "btnuse");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uititle.xml") != null && GameFixture.Panel("ui/uibag.xml") == null), "titles from the seal");
		Assert.Contains("Dragon Slayer", GameFixture.RowText(GameFixture.Panel("ui/uititle.xml"), "alltitleList", 3, "gettitle"));
		m_Game.CloseAllTo("ui/uititle.xml", "ui/uibag.xml");
	}

	// Other → handbook. It opens on the login's state (no partner met, no box taken); the
	// server's record of partners met then fills the camp's count; the first collection box is
	// then open to take, and the server's answer marks it taken.
	[Fact]
	public void HandbookBoxIsTaken()
	{
		m_Game.Server.Replies.Add("on 5751\n  SC_GetHandBookBoxRet index=$req.index numb=$req.numb error=0");
		UIPanel book = OpenOther(UIPopOtherMenu.MenuType.ePartnerTujian, "ui/uipartnertujian.xml");
		int nCamp1 = Partner.m_PartnerItem.Values.Cast<Partner.Config>().Count(c => !c.m_bExpType && c.m_uCampType == 1 && c.m_uQuality >= 2 && c.m_uQuality <= 5);
		Assert.Equal("0/" + nCamp1, GameFixture.Text(book, "txt_has"));
		Assert.False(book.GetObject("effect_can_get0").m_bVisible);
		m_Game.Server.Push("SC_GetHandBookData Type=1 Record=[21001]");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(book, "txt_has") == "1/" + nCamp1), "records pushed");
		Assert.Equal("1/" + nCamp1, GameFixture.Text(book, "txt_getnum0"));

		m_Game.Click(book, "effect_can_get0");
		UIPanel reward = GameFixture.Panel("ui/uitujiangetreward.xml");
		Assert.NotNull(reward);
		int from = m_Game.Server.Received.Count;
		m_Game.Click(reward, "btn_get");
		CS_GetHandBookBoxBox req = (CS_GetHandBookBoxBox)m_Game.Server.WaitFor(5751, 3000, from).Packet;
		Assert.Equal(1u, req.index);
		Assert.Equal(1u, req.numb);
		Assert.True(m_Game.RunUntil(() => TujianManager.m_BoxData.list1.Contains(1u)), "box taken");
		Assert.Null(GameFixture.Panel("ui/uitujiangetreward.xml"));
		m_Game.Click(book, "btnclose");
		BackToMainCity();
	}

	// MainBottom fashion. The login's dress list (1829) opens the fashion screen on its first
	// costume, priced in gold; it is bought, then worn, each as the server answers.
	[Fact]
	public void FashionIsBoughtAndWorn()
	{
		m_Game.Server.Replies.Add(@"
on 1835
  SC_Dress_Buy defineid=$req.defineid
on 1831
  SC_UpDressList defineid=$req.defineid Type=$req.Type
");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "btn_fashion");
		Assert.NotNull(m_Game.Server.WaitFor(1829, 3000, from));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui_fashionmainother.xml") != null), "fashion opens");
		UIPanel fashion = GameFixture.Panel("ui/ui_fashionmainother.xml");
		Assert.Equal("#c00ff00x500", GameFixture.RowText(fashion, "costlist", 0, "daoju_num"));

		from = m_Game.Server.Received.Count;
		m_Game.Click(fashion, "btn_jinjie");
		Assert.Equal(10101u, ((CS_Dress_Buy)m_Game.Server.WaitFor(1835, 3000, from).Packet).defineid);
		Assert.True(m_Game.RunUntil(() => FashionManager.GetDressData(10101).beHave), "bought");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui_fashionbuysuc.xml") != null), "bought box");
		UIPanel bought = GameFixture.Panel("ui/ui_fashionbuysuc.xml");
		Assert.Equal("Knight Garb", GameFixture.Text(bought, "dressname"));
		Assert.Equal("Knight Charge", GameFixture.Text(bought, "skilname"));
		m_Game.Click(bought, "btnclose");

		from = m_Game.Server.Received.Count;
		m_Game.Click(fashion, "btn_jinjie");
		Assert.Equal(1u, ((CS_UpDressList)m_Game.Server.WaitFor(1831, 3000, from).Packet).Type);
		Assert.True(m_Game.RunUntil(() => FashionManager.GetDressData(10101).beUp), "worn");
		// Worn, the same button now takes it off.
		from = m_Game.Server.Received.Count;
		m_Game.Click(fashion, "btn_jinjie");
		Assert.Equal(2u, ((CS_UpDressList)m_Game.Server.WaitFor(1831, 3000, from).Packet).Type);
		Assert.True(m_Game.RunUntil(() => !FashionManager.GetDressData(10101).beUp), "taken off");

		// Attribute view: the role's skills at the login's skill level 1 and the step to Lv.1 for 1000
		// gold; strengthening sends 1833 and the reply's level shows.
		m_Game.Server.Replies.Add("on 1833\n  SC_Dress_UpLevel defineid=$req.defineid level=1");
		m_Game.Click(fashion, "btn_shop");
		Assert.Equal("Lv.1", GameFixture.RowText(fashion, "infolist", 0, "nextlv"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(fashion, "btn_jinjie");
		Assert.Equal(10101u, ((CS_Dress_UpLevel)m_Game.Server.WaitFor(1833, 3000, from).Packet).defineid);
		Assert.True(m_Game.RunUntil(() => GameFixture.RowText(fashion, "infolist", 0, "curlv") == "Lv.1"), "level shown");
		Assert.Equal("Knight Valour", GameFixture.RowText(fashion, "infolist", 0, "skillname"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/ui_fashionjjsuc.xml") != null), "strengthened box");
		m_Game.Click(GameFixture.Panel("ui/ui_fashionjjsuc.xml"), "btnclose");

		// Back to the cards: the second card's icon (the last of the cards' copies) brings it to the
		// middle with its price; the sex switch shows its other-sex row, for display only.
		m_Game.Click(fashion, "btn_shop");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIFashionMainList>.Instance(false) != null && !IGameUI<UIFashionMainList>.Instance(false).m_moving), "cards");
		m_Game.Click(GameFixture.Panel("ui/ui_fashionmainlist.xml"), "fakelist_icon0");
		Assert.True(m_Game.RunUntil(() => FashionManager.m_FashionIndex == 1 && GameFixture.RowText(fashion, "costlist", 0, "daoju_num").EndsWith("x800")), "second costume");
		m_Game.Click(fashion, "btn_change");
		Assert.True(m_Game.RunUntil(() => !fashion.GetObject("btn_jinjie").m_bVisible), "other sex shown");
		m_Game.Click(fashion, "btn_change");
		m_Game.Click(fashion, "btnclose");
		BackToMainCity();
	}

	// MainBottom spirit weapons. With all its shards held, a spirit weapon is activated from
	// its cell; the server's answer adds it and the cell then shows its level.
	[Fact]
	public void QiLingActivates()
	{
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40901 count=10 cretime=0} ]");
		m_Game.Server.Replies.Add("on 9473\n  QL_SC_ActivateRet errcode=0 qlinfo={qlid=$req.qlid level=1 cllevel=0 xqlist=[]}");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodity(40901) != null), "shards pushed");

		// The spirit-weapon shop shows the shard with the count held and the count its weapon needs;
		// its icon opens the item's info.
		m_Game.Server.Replies.Add("on 1290\n  SC_OpenMarket shoptype=$req.shoptype cond=0 buylist=[]");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn_shop_menu");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishop_main.xml") != null), "shop hub");
		UIList goods = m_Game.OpenExchangeShop(E_SHOP_TYPE.E_QILING);
		Assert.Equal("Azure Dragon Shard#c66cd00(10/10)#C", GameFixture.RowText(goods, 0, "txt_name3"));
		m_Game.ClickRow(goods, 0, "icon_item3");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIItemInfo>.Instance(false) != null), "shard info");
		IGameUI<UIItemInfo>.Close();
		m_Game.Click(GameFixture.Panel("ui/uishopexchange.xml"), "btn_close");
		m_Game.Click(GameFixture.Panel("ui/uishop_main.xml"), "btn_close");
		BackToMainCity();

		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "qining");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqilingmain.xml") != null), "spirit weapons open");
		UIPanel ql = GameFixture.Panel("ui/uiqilingmain.xml");
		Assert.Equal("(10/10)", GameFixture.RowText(ql, "elist", 0, "piece_num0"));

		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.RowObject(ql, "elist", 0, "icon0"));
		Assert.Equal(31u, ((QL_CS_Activate)m_Game.Server.WaitFor(9473, 3000, from).Packet).qlid);
		Assert.True(m_Game.RunUntil(() => QlManager.CheckIsHad(31)), "activated");
		Assert.True(m_Game.RunUntil(() => GameFixture.RowText(ql, "elist", 0, "lv_num0") == "lv.1", 1500), "cell shows the level");
		Assert.Contains("Azure Dragon", GameFixture.Text(ql, "qiling_name"));

		// Strengthen: one stone takes it from level 1 to 2; the reply's level shows on the page.
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40310 count=3 cretime=0} ]");
		m_Game.Server.Replies.Add("on 9475\n  QL_SC_QiangHuaRet errcode=0 qlid=$req.qlid level=2");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodityCount(40310) == 3), "stones pushed");
		m_Game.Click(ql, "qianghua");
		UIPanel op = GameFixture.Panel("ui/uiqloperate.xml");
		Assert.Equal("lv.1/5", GameFixture.Text(op, "txt_qh_level"));
		Assert.Equal("#c00f02a3/1", GameFixture.Text(op, "txt_qh_cost"));
		from = m_Game.Server.Received.Count;
		m_Game.Click(op, "btn_qh");
		Assert.Equal(31u, ((QL_CS_QiangHua)m_Game.Server.WaitFor(9475, 3000, from).Packet).qlid);
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(op, "txt_qh_level") == "lv.2/5"), "level shown");
		// The attribute tab: a held gem's inlay, then the one-key inlay (the better gem replaces it);
		// each reply flies the gem into its slot, which then shows it, and tells so. The request
		// carries the id in one byte.
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40701 count=1 cretime=0} ]");
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40702 count=1 cretime=0} ]");
		m_Game.Server.Replies.Add(@"
on 9485
  SC_InventoryList operate=updateone items=[ {defineid=40701 count=0 cretime=0} ]
  QL_SC_QLXiangQianRet errcode=0 qlid=31 shibnub=0 xqlist=[ {defineid=40701 index=1} ]
on 9485
  SC_InventoryList operate=updateone items=[ {defineid=40702 count=0 cretime=0} ]
  QL_SC_QLXiangQianRet errcode=0 qlid=31 shibnub=0 xqlist=[ {defineid=40702 index=1} ]
");
		Assert.True(m_Game.RunUntil(() => RoleItem.GetPlayerCommodityCount(40702) == 1), "gems pushed");
		m_Game.Click(op, "btn_shuxing");
		UIList bag = (UIList)op.GetObject("baoshiitemlist");
		m_Game.ClickRow(bag, 0, "baoshiicon1");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqilingxiangqian.xml")?.m_vScale.x == 1f), "gem popup");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uiqilingxiangqian.xml").GetObject("baoshi_list"), 0, "xiangqian");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("Gem set.") && !GameFixture.RowObject(bag, 0, "baoshiicon1").m_bVisible, 300), "gem set");
		SlotShows(op, "Piercing gem Lv1");
		m_Game.RunUntil(() => IGameUI<UITipsMessage>.Instance(false) == null, 600);
		from = m_Game.Server.Received.Count;
		m_Game.Click(op, "btn_onekey");
		Assert.Equal((byte)31, ((QL_CS_QLXiangQian)m_Game.Server.WaitFor((int)GamePacket.ID.QL_CS_QLXIANGQIAN, 3000, from).Packet).qlid);
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown("Gem set.") && bag.m_ListElement.Count == 0, 300), "one-key set");
		SlotShows(op, "Piercing gem Lv2");
		m_Game.Click(op, "btnclose");
		ql = GameFixture.Panel("ui/uiqilingmain.xml");

		m_Game.Click(ql, "btnclose");
		BackToMainCity();
	}

	// MainTop spirit-weapon lottery. The screen shows the server's state (one free draw)
	// and the first chest's rewards; the free draw is taken and, after the altar's effect, the
	// result screen shows what was drawn.
	[Fact]
	public void QiLingLotteryDrawShowsResult()
	{
		m_Game.Server.Replies.Add(@"
on 1312
  SC_QLCJSendData freeCD=0 freeNum=1 totalToday=3 nextEncCount=2 use=100 use10=900 zhekou=100 nextEnc={RewardType=4 defineid=40901 count=5 extinfo=""""} alreadyGetBox=[]
on 1314
  SC_QLCJGetEnc enclist=[ {RewardType=4 defineid=40901 count=2 extinfo=""""} ] nextEnc={RewardType=0 defineid=0 count=0 extinfo=""""}
");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn_qiling_lottery");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqiling_lottery.xml") != null), "lottery opens");
		UIPanel lottery = GameFixture.Panel("ui/uiqiling_lottery.xml");
		Assert.True(m_Game.RunUntil(() => (GameFixture.Text(lottery, "txt_cur_times") ?? "").EndsWith(":3")), "state shown");
		Assert.Equal(StringManager.GetString("FREE_USE"), GameFixture.Text(lottery, "txt_free_one"));
		Assert.Contains("Azure Dragon Shardx5", GameFixture.Text(lottery, "txt_tips"));
		m_Game.Click(lottery, "image_reward0");
		UIPanel box = GameFixture.Panel("ui/uiqiling_lottery_box.xml");
		Assert.Equal("x2", GameFixture.RowText(box, "list_reward", 0, "txt_num"));
		Assert.Equal("x5000", GameFixture.RowText(box, "list_reward", 1, "txt_num"));
		m_Game.Click(box, "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqiling_lottery_box.xml") == null), "chest closed");

		int from = m_Game.Server.Received.Count;
		m_Game.Click(lottery, "btn_get_one");
		Assert.Equal(1u, ((CS_QLCJGetEnc)m_Game.Server.WaitFor(1314, 3000, from).Packet).num);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqiling_lottery_result.xml") != null, 1500), "result opens");
		UIPanel result = GameFixture.Panel("ui/uiqiling_lottery_result.xml");
		Assert.True(m_Game.RunUntil(() => (GameFixture.Text(result, "txt_name0") ?? "").Contains("Azure Dragon Shard"), 1500), "drawn reward shown");
		Assert.Equal("x2", GameFixture.Text(result, "txt_num0"));
		Assert.True(m_Game.RunUntil(() => UIManager.m_bUIClickEnable, 600), "result done");

		m_Game.TapAt(640, 700);
		Assert.Null(GameFixture.Panel("ui/uiqiling_lottery_result.xml"));
		// Five draws today: the first chest's ready effect takes its tap.
		m_Game.Server.Push("SC_QLCJSendData freeCD=0 freeNum=0 totalToday=5 nextEncCount=2 use=100 use10=900 zhekou=100 nextEnc={RewardType=4 defineid=40901 count=5 extinfo=\"\"} alreadyGetBox=[]");
		Assert.True(m_Game.RunUntil(() => ((UIObject3D)lottery.GetObject("effect_can_get0")).m_uRenderID == 78), "chest ready");
		m_Game.Click(lottery, "effect_can_get0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqiling_lottery_box.xml") != null), "ready chest opens");
		m_Game.Click(GameFixture.Panel("ui/uiqiling_lottery_box.xml"), "btnclose");
		m_Game.Click(lottery, "btn_close");
		BackToMainCity();
	}

	// MainBottom conquest → star menu → Qimen Dunjia. The screen shows the boss the login
	// names (2088) and its recommended power; ready chests are claimed; the challenge goes to the
	// server and its win screen shows the reward.
	[Fact]
	public void QimenShowsTheBoss()
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "zhengzhan");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarmenu.xml") != null), "star menu opens");
		// The ring turned until Qimen Dunjia is at the front (as a swipe leaves it).
		IGameUI<UIStarMenu>.Instance(false).showTypeBtn(UIStarMenu.MenuType.eQiMenDunJia);
		m_Game.Frames(30);
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "icon" + (int)UIStarMenu.MenuType.eQiMenDunJia);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqimendunjia.xml") != null), "qimen opens");
		UIPanel qimen = GameFixture.Panel("ui/uiqimendunjia.xml");
		Assert.Equal("Tiger Demon", GameFixture.Text(qimen, "boss_name"));
		Assert.Equal("The demon guards the Qimen gate", GameFixture.Text(qimen, "tips"));
		Assert.Equal(GameCommon.changeWan(5000), GameFixture.Text(qimen, "zhandouli"));
		Assert.Equal("x3", GameFixture.Text(qimen, "jl_num0"));
		Assert.Equal("10", GameFixture.Text(qimen, "num0"));

		// The lucky wheel: its 8 slots filled; a draw (2091) stops on the slot the server names
		// and shows that slot's reward.
		m_Game.Server.Replies.Add("on 2091\n  SC_FormationActLucky error=0 result=3");
		m_Game.Click(qimen, "btn_baozang");
		UIPanel wheel = GameFixture.Panel("ui/uiqimencj.xml");
		Assert.Equal("x1000", GameFixture.Text(wheel, "num1"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(wheel, "dj_zhizhenpan");
		Assert.NotNull(m_Game.Server.WaitFor(2091, 3000, from));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uigetrewards.xml") != null, 1500), "reward shown");
		Assert.Contains("Exp pill", GameFixture.RowText(GameFixture.Panel("ui/uigetrewards.xml"), "list_Award", 0, "text_Award_Name"));
		// Twenty draws: two chests are ready; the wheel's first takes the tap and is claimed (2093),
		// and the second's on the Qimen screen opens it.
		string info = System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_FormationActInfo .*").Value;
		m_Game.Server.Push(info.Replace("luckyTimes=0", "luckyTimes=20").Replace("luckyChestStatus=[0 0 0]", "luckyChestStatus=[1 1 0]"));
		Assert.True(m_Game.RunUntil(() => ((UIObject3D)wheel.GetObject("effect_can_get0")).m_uRenderID == 78), "chest ready");
		m_Game.Server.Replies.Add("on 2093\n  SC_FormationActLuckyChest error=0 result=1");
		m_Game.Click(wheel, "effect_can_get0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqmdjrewardbox.xml") != null), "ready chest opens");
		from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uiqmdjrewardbox.xml"), "btn_lingqu");
		Assert.Contains("index=1", m_Game.Server.WaitFor(2093, 3000, from).Fields);
		Assert.True(m_Game.RunUntil(() => QmdjManager.m_luckyChestStatus[0] == 2), "chest claimed");
		m_Game.Click(wheel, "btnclose");
		Assert.Null(GameFixture.Panel("ui/uiqimencj.xml"));
		m_Game.Click(qimen, "effect_can_get1");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqmdjrewardbox.xml") != null), "second chest opens");
		m_Game.Click(GameFixture.Panel("ui/uiqmdjrewardbox.xml"), "btnclose");
		m_Game.Server.Push(info);

		from = m_Game.Server.Received.Count;
		m_Game.Click(qimen, "tiaozhan");
		Assert.NotNull(m_Game.Server.WaitFor(2089, 3000, from));
		Assert.Equal(1u, QmdjManager.m_monsterIdBeforeFight);
		// The win (2090): its reward's info opens from its icon, and a tap on the screen closes it.
		m_Game.Server.Push("SC_FormationActAtkEnd win=true");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/qmdj_result.xml") != null), "win screen");
		UIPanel result = GameFixture.Panel("ui/qmdj_result.xml");
		Assert.True(m_Game.RunUntil(() => result.GetObject("iconwupin1").m_bVisible, 600), "reward shown");
		Assert.Equal("x3", GameFixture.Text(result, "numwupin1"));
		m_Game.Click(result, "iconwupin1");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") != null), "reward info");
		Assert.Contains("Azure Dragon Shard", GameFixture.Text(GameFixture.Panel("ui/uiitemInfo.xml"), "itemName"));
		m_Game.TapAt(640, 700);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiitemInfo.xml") == null), "reward info closes");
		m_Game.TapUntil(() => IGameUI<QmdjResult>.Instance(false) == null, "win screen closes");

		m_Game.Click(qimen, "btnclose");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistarmenu.xml") != null), "back to the star menu");
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "btnclose");
		BackToMainCity();
	}

	// MainHead become-stronger. Once the server opens the module (841) the main city,
	// rebuilt on the way home, shows the button; the screen asks the lineup's power (831) and
	// compares the server's figure with the level's recommended power.
	[Fact]
	public void BeStrongShowsPower()
	{
		string modules = string.Concat(ModuleManager.m_listModule.Where(m => m.moduleEnum != (int)EModule.Strong).Select(m => "{moduleEnum=" + m.moduleEnum + " isopen=" + m.isopen.ToString().ToLower() + "} "));
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ " + modules + "{moduleEnum=" + (int)EModule.Strong + " isopen=true} ]");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.Strong)), "module opened");
		UIPanel buzhen = OpenOther(UIPopOtherMenu.MenuType.eZhenFa, "ui/uibuzhen.xml");
		m_Game.Click(buzhen, "btn_backmain");
		BackToMainCity();

		m_Game.Server.Replies.Add("on 831\n  SC_ApplyZDLList zdllist=[1200]");
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/main_head.xml"), "btnbestrong");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/iwillbestrong.xml") != null), "become stronger opens");
		Assert.NotNull(m_Game.Server.WaitFor(831, 3000, from));
		UIPanel strong = GameFixture.Panel("ui/iwillbestrong.xml");
		Assert.True(m_Game.RunUntil(() => BeStrongManager.m_zdllist.Count == 1), "power list");
		Assert.Equal(GameCommon.changeWan(1200, 100), GameFixture.Text(strong, "curpower"));
		Assert.Equal(GameCommon.changeWan(5000, 100), GameFixture.Text(strong, "tjzltext"));
		// the empty second slot's pick of a spare hero asks to put it in the lineup (1797)
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a7bh1 defineid=22001 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[0 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a7bh1") != null), "spare hero pushed");
		m_Game.Click(strong, "kuangimg1");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangepartner.xml") != null), "hero picker");
		UIList heroes = (UIList)GameFixture.Panel("ui/uichangepartner.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		int nRow, nCol;
		m_Game.FindCell(heroes, "txt_name", "Dragon Knight", out nRow, out nCol);
		from = m_Game.Server.Received.Count;
		m_Game.ClickRow(heroes, nRow, "head" + nCol);
		CS_FormationOperatePacket up = (CS_FormationOperatePacket)m_Game.Server.WaitFor(1797, 3000, from).Packet;
		Assert.Equal(("a7bh1", 2u, "up"), (up.uuid, up.partnerpos, up.operate));
		m_Game.Server.Push("SC_InvertoryItemDel bagtype=1 itemuuid=a7bh1");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a7bh1") == null && GameFixture.Panel("ui/uichangepartner.xml") == null), "picker closed, spare hero gone");
		Assert.Equal("Hero growth", GameFixture.RowText(GameFixture.Panel("ui/uibestrong.xml"), "btnlist", 0, "lefttext"));
		// the equipment type shows the level's four pieces (equip.csv 10001-10004); type 3 its ways
		UIList types = (UIList)GameFixture.Panel("ui/uibestrong.xml").GetObject("btnlist", UIObject.UIObjectType.List);
		m_Game.ClickRow(types, 1, "leftbtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibestrong_equip.xml") != null), "equipment advice");
		Assert.Contains("Bronze Sword", GameFixture.Text(GameFixture.Panel("ui/uibestrong_equip.xml"), "name0"));
		m_Game.Click(GameFixture.Panel("ui/uibestrong_equip.xml"), "equip0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiequipconfigdetail2.xml") != null), "piece detail");
		m_Game.Click(GameFixture.Panel("ui/uiequipconfigdetail2.xml"), "btnclose");
		m_Game.ClickRow(types, 2, "leftbtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibestrong_goto.xml") != null), "other advice");
		Assert.Equal("Fight in the arena", GameFixture.RowText(GameFixture.Panel("ui/uibestrong_goto.xml"), "elist", 0, "titletext"));
		// back to type 1 over the other advice; its hero-level row's go closes the screen for the leader
		m_Game.ClickRow(types, 0, "leftbtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/iwillbestrong.xml") != null && GameFixture.Panel("ui/uibestrong_goto.xml") == null), "hero advice again");
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/iwillbestrong.xml").GetObject("elist", UIObject.UIObjectType.List), 0, "gotobutton0");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uibestrong.xml") == null && GameFixture.Panel("ui/iwillbestrong.xml") == null), "go closes the screen");
		BackToMainCity();
	}

	// The frame handlers the become-stronger screen has registered with EventManager.
	static int BeStrongFrameHandlers()
	{
		System.Collections.IDictionary events = (System.Collections.IDictionary)typeof(EventManager).GetField("m_Events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Delegate update = (Delegate)events[EventManager.EventType.Update];
		return update == null ? 0 : update.GetInvocationList().Count(d => d.Target is UIIWillBeStrong);
	}

	// Become-stronger keeps one frame handler while open, also after a hero joins the lineup
	// from it (its power not yet in the list, which is asked for again), and none once it is closed.
	[Fact]
	public void BeStrongLetsGoOfFramesOnClose()
	{
		string modules = string.Concat(ModuleManager.m_listModule.Where(m => m.moduleEnum != (int)EModule.Strong).Select(m => "{moduleEnum=" + m.moduleEnum + " isopen=" + m.isopen.ToString().ToLower() + "} "));
		m_Game.Server.Push("SC_ModouleOpenStatue ModuleStatueList=[ " + modules + "{moduleEnum=" + (int)EModule.Strong + " isopen=true} ]");
		Assert.True(m_Game.RunUntil(() => ModuleManager.GetModuleState(EModule.Strong)), "module opened");
		UIPanel buzhen = OpenOther(UIPopOtherMenu.MenuType.eZhenFa, "ui/uibuzhen.xml");
		m_Game.Click(buzhen, "btn_backmain");
		BackToMainCity();

		m_Game.Server.Replies.Add("on 831\n  SC_ApplyZDLList zdllist=[1200]\non 1797\n  SC_PlayerFormationOneChange partnerpos=$req.partnerpos mtype=1 uuid=$req.uuid operate=$req.operate\non 1797");
		m_Game.Server.Push("SC_InventoryPartnerList operate=updateone items=[ {uuid=a7bh2 defineid=22001 level=1 curexp=0 tmlist=[0 0 0 0] tmexplist=[0 0 0 0] jxitems=[0 0 0 0 0 0] attrData={maxhp=800 atk=90 def=40 mdef=40}} ]");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a7bh2") != null), "spare hero pushed");
		m_Game.Click(GameFixture.Panel("ui/main_head.xml"), "btnbestrong");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/iwillbestrong.xml") != null), "become stronger opens");
		Assert.Equal(1, BeStrongFrameHandlers());
		m_Game.Click(GameFixture.Panel("ui/iwillbestrong.xml"), "kuangimg1");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uichangepartner.xml") != null), "hero picker");
		UIList heroes = (UIList)GameFixture.Panel("ui/uichangepartner.xml").GetObject("listpartner", UIObject.UIObjectType.List);
		int nRow, nCol;
		m_Game.FindCell(heroes, "txt_name", "Dragon Knight", out nRow, out nCol);
		int from = m_Game.Server.Received.Count;
		m_Game.ClickRow(heroes, nRow, "head" + nCol);
		Assert.True(m_Game.RunUntil(() => FormationManager.IfPartnerOnFormation("a7bh2") && GameFixture.Panel("ui/uipartner_heti_show.xml") != null), "hero joined (the combined skill shown)");
		Assert.NotNull(m_Game.Server.WaitFor(831, 3000, from));
		Assert.Equal(1, BeStrongFrameHandlers());
		m_Game.TapAt(640f, 700f);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipartner_heti_show.xml") == null), "combined skill closes");
		m_Game.CloseAllTo("ui/uibestrong.xml");
		Assert.Equal(0, BeStrongFrameHandlers());
		// the lineup as at login (slot 2 without an entry) and the hero out of the roster
		m_Game.Server.Push("SC_PlayerFormation sgz=0 usedress=0 partners=[ {pos=1 uuidlist=[ {mtype=1 uuid=r10001} ]} ] backpartners=[\"\" \"\" \"\" \"\" \"\" \"\"] dresslist=[] buzhen=[1 2 3 4 5 6] fightpet=\"\"\nSC_InvertoryItemDel bagtype=1 itemuuid=a7bh2");
		Assert.True(m_Game.RunUntil(() => RolePartner.GetPlayerPartner("a7bh2") == null && FormationManager.GetFormationPosData(1) == null), "hero gone");
	}

	// The strategy guide. Its Other-menu entry is hidden by the code, so the guide opens from
	// the code path that exists (UIStrategyMain); a question opens its detail page, a battle
	// question the battle rules, and each closes back to the guide.
	[Fact]
	public void StrategyGuideOpensItsPages()
	{
		Assert.False(UIPopOtherMenu.MenuVisiable(UIPopOtherMenu.MenuType.eGonglue));
		IGameUI<UIStrategyMain>.Instance();
		UIPanel guide = GameFixture.Panel("ui/uistrategy.xml");
		RowsSettled(guide, "elist");
		Assert.Equal("#cff5f5fHow do I get stronger?", GameFixture.RowText(guide, "elist", 0, "etext0"));
		Assert.Equal("#cff5f5fHow do battles work?", GameFixture.RowText(guide, "elist", 0, "etext1"));

		m_Game.Click(GameFixture.RowObject(guide, "elist", 0, "ebutton0"));
		UIPanel detail = GameFixture.Panel("ui/uistrategydetail.xml");
		Assert.True(detail != null, string.Join(", ", UIManager.m_ListPanel.Select(p => p.m_strFileName)) + " click=" + UIManager.m_bUIClickEnable + " input=" + InputManager.INPUT_SWITCH_STATE);
		Assert.Null(GameFixture.Panel("ui/uistrategy.xml"));
		Assert.Equal("Level up", GameFixture.RowText(detail, "elist", 0, "small_title"));
		m_Game.Click(detail, "btnclose");

		guide = GameFixture.Panel("ui/uistrategy.xml");
		Assert.NotNull(guide);
		RowsSettled(guide, "elist");
		m_Game.Click(GameFixture.RowObject(guide, "elist", 0, "ebutton1"));
		UIPanel rule = GameFixture.Panel("ui/uibattlerule.xml");
		Assert.NotNull(rule);
		Assert.Equal(7, ((UIList)rule.GetObject("guize", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(rule, "btnclose");
		m_Game.Click(GameFixture.Panel("ui/uistrategy.xml"), "btnclose");
		BackToMainCity();
	}

	// The biography. Its data comes as push 2111 (also asked for by the campaign stage
	// screen's "zuanji" button, 2115); no code path opens UIBiographyMain itself (GameUIManager's
	// restore case for it is empty), so it is opened as its own screen and shows the red dots the
	// data gives.
	[Fact]
	public void BiographyDataShowsOnItsMenu()
	{
		m_Game.Server.Push("SC_Manual_SendData List=[ {defineid=3 mType=2 show=0} {defineid=1 mType=1 show=1} {defineid=2 mType=1 show=2} ]");
		Assert.True(m_Game.RunUntil(() => BiographyManager.m_manualData.Count == 3), "biography data");
		Assert.Equal(new uint[] { 1, 2, 3 }, BiographyManager.m_manualData.Select(d => d.defineid).ToArray());
		Assert.Equal(2, BiographyManager.GetManualData(1).Count);
		IGameUI<UIBiographyMain>.Instance();
		UIPanel bio = GameFixture.Panel("ui/uizjmain.xml");
		Assert.True(bio.GetObject("things_red").m_bVisible);
		Assert.False(bio.GetObject("people_red").m_bVisible);
		// entries that config/Manual.csv lacks keep a blank line: the stories open with theirs,
		// their faction tab finds none, and the people open with theirs
		m_Game.Click(bio, "thingsBtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uistory.xml") != null), "stories");
		UIPanel story = GameFixture.Panel("ui/uistory.xml");
		Assert.Equal(9 + 2 + 8, ((UIList)story.GetObject("elist", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(story, "btnsen");
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("ZJ_NOTENOUGH_CONDITION"))), "no story of that faction");
		m_Game.Click(story, "btnclose");
		IGameUI<UIBiographyMain>.Instance();
		m_Game.Click(GameFixture.Panel("ui/uizjmain.xml"), "peopleBtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uizhuanji.xml") != null), "people");
		UIPanel people = GameFixture.Panel("ui/uizhuanji.xml");
		Assert.Equal(9 + 1 + 8, ((UIList)people.GetObject("elist", UIObject.UIObjectType.List)).m_ListElement.Count);
		m_Game.Click(people, "btnclose");
		if (GameFixture.Panel("ui/uizjmain.xml") != null)
			m_Game.Click(GameFixture.Panel("ui/uizjmain.xml"), "btnclose");
		BackToMainCity();
	}

	// People: on the unlocked tab a claimed biography (2112/2113) loses the red dot of its
	// row (row 9, after the list's nine filler rows).
	[Fact]
	public void ZhuanjiClaimClearsRedDotOnOtherTab()
	{
		m_Game.Server.Push("SC_Manual_SendData List=[ {defineid=22001 mType=2 show=1} ]");
		m_Game.Server.Replies.Add("on 2112\n  SC_Manual_GetEnc errorCode=0 defineid=$req.defineid");
		Assert.True(m_Game.RunUntil(() => BiographyManager.GetManualData(2).Count == 1), "biography data");
		IGameUI<UIBiographyMain>.Instance();
		m_Game.Click(GameFixture.Panel("ui/uizjmain.xml"), "peopleBtn");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uizhuanji.xml") != null), "people biography");
		UIPanel zj = GameFixture.Panel("ui/uizhuanji.xml");
		m_Game.Click(zj, "btnunlock");
		Assert.True(GameFixture.RowObject(zj, "elist", 9, "redimg").m_bVisible);
		m_Game.Click(zj, "getbtn");
		Assert.True(m_Game.RunUntil(() => BiographyManager.m_manualData[0].show == 2), "claimed");
		m_Game.Frames(2);
		Assert.False(GameFixture.RowObject(zj, "elist", 9, "redimg").m_bVisible);
	}

	// Jobs 30 and 31: pets and crystal stay hidden in the main menus (the pet button is always off,
	// the crystal entry of Other is never shown and does nothing). The pet list the server pushes
	// (6188) is still kept, and the crystal screen, which no code path opens, opens and closes as
	// its own screen.
	[Fact]
	public void PetsAndCrystalStayHidden()
	{
		Assert.False(GameFixture.Panel("ui/main_bottom.xml").GetObject("pet").m_bVisible);
		Assert.False(UIPopOtherMenu.MenuVisiable(UIPopOtherMenu.MenuType.eCryStal));
		// The Other menu, once its entries have flown in, shows just the entries MenuVisiable lists.
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "other");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipopmenuother.xml") != null), "other menu");
		m_Game.Frames(30);
		UIPanel menu = GameFixture.Panel("ui/uipopmenuother.xml");
		for (int i = 0; i < (int)UIPopOtherMenu.MenuType.eCount; i++)
		{
			UIRect rc = menu.GetObject("pop_other_" + i).m_Rect;
			bool bShown = rc.m_fRight > 0 && rc.m_fLeft < UIManager.GetUIScreenWidth() && rc.m_fBottom > 0 && rc.m_fTop < UIManager.GetUIScreenHeight();
			Assert.True(UIPopOtherMenu.MenuVisiable((UIPopOtherMenu.MenuType)i) == bShown, "entry " + (UIPopOtherMenu.MenuType)i);
		}
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "other");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipopmenuother.xml") == null), "other menu closed");
		m_Game.Server.Push("SC_InventoryPetList operate=updateall items=[ {uuid=p1 defineid=60001 level=3 curexp=10 starlevel=1 cllevel=0 clexp=0} ]");
		Assert.True(m_Game.RunUntil(() => PetPartner.m_ListPetPartners.Count == 1), "pets pushed");
		Assert.Equal(3u, PetPartner.m_ListPetPartners[0].level);

		IGameUI<UICrystal>.Instance();
		UIPanel crystal = GameFixture.Panel("ui/uicrystal.xml");
		Assert.NotNull(crystal);
		m_Game.Click(crystal, "btnclose");
		BackToMainCity();
	}

	// Titles: a "use" the server refuses (Sucess=false) leaves no title worn and the title still to
	// be worn.
	[Fact]
	public void TitleUseRefusedWearsNothing()
	{
		m_Game.Server.Push("SC_GetTitleData UsedTitleID=0 List=[ {TitleID=101 UseEndTime=0} ]");
		m_Game.Server.Replies.Add("on 5123\n  SC_TitlePanelopenRet list=[]");
		m_Game.Server.Replies.Add("on 5121\n  SC_TitleOperate Sucess=false OperateType=$req.OperateType TitleData={TitleID=$req.titleID UseEndTime=0}");
		Assert.True(m_Game.RunUntil(() => TitleManager.getOwnTitleInfo(101) != null && TitleManager.m_UesedTitleID == 0), "titles pushed");
		UIPanel title = OpenOther(UIPopOtherMenu.MenuType.eChenhao, "ui/uititle.xml");
		m_Game.Frames(5);
		if (!TitleManager.getTitleInfoById(101).m_zanKai)
			m_Game.Click(GameFixture.RowObject(title, "alltitleList", 1, "backImage0"));
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.RowObject(title, "alltitleList", 2, "btnuse"));
		Assert.NotNull(m_Game.Server.WaitFor(5121, 3000, from));
		m_Game.Frames(10);
		Assert.Equal(0u, TitleManager.m_UesedTitleID);
		Assert.Equal(2, TitleManager.getTitleState(TitleManager.getTitleInfoById(101)));
		Assert.True(string.IsNullOrEmpty(GameFixture.RowText(title, "owenTitleList", 0, "gettitle")));

		m_Game.Click(title, "btnclose");
		BackToMainCity();
	}

	// QiLing lottery: with no free draw, no ticket and too few diamonds, a draw asks to recharge
	// and sends nothing.
	[Fact]
	public void QiLingLotteryWithoutDiamondsAsksToRecharge()
	{
		m_Game.Server.Replies.Add(@"
on 1312
  SC_QLCJSendData freeCD=0 freeNum=0 totalToday=0 nextEncCount=0 use=100000 use10=900000 zhekou=100 nextEnc={RewardType=0 defineid=0 count=0 extinfo=""""} alreadyGetBox=[]
");
		m_Game.Click(GameFixture.Panel("ui/main_top.xml"), "btn_qiling_lottery");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiqiling_lottery.xml") != null), "lottery opens");
		UIPanel lottery = GameFixture.Panel("ui/uiqiling_lottery.xml");
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(lottery, "txt_cost_one") == "x100000"), "price shown");

		int from = m_Game.Server.Received.Count;
		m_Game.Click(lottery, "btn_get_one");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null, 60), "recharge box");
		Assert.Null(m_Game.Server.WaitFor(1314, 300, from));
		IGameUI<UIMessageBox>.Close();
		m_Game.Click(lottery, "btn_close");
		BackToMainCity();
	}
}
