/*
 * Drives the game's shop, recruiting, payment, chat, friend, mail and hall-of-fame screens through
 * the shared GameFixture, one xUnit test each, all in the "Game" collection so they run one after
 * another on the same game. Each test scripts what the server sends: Server.Replies.Add holds "on
 * <id>" blocks answered when that request arrives, and Server.Push sends a message at once. It
 * then clicks controls, runs frames until a condition holds, and checks panels, manager fields and
 * the requests logged in Server.Received. Before a click whose request matters, the test stores
 * Received.Count and passes it to Sent, so only requests made after that point are searched. The
 * constructor brings the game to the main city and, the first time, records the open controllers.
 * Dispose destroys any controller not in that record.
 */
using System.Linq;
using Xunit;

// Shops, recruiting and payment; chat, friends, mail, other players and the hall
// of fame. Each test opens its screen from the main city and closes it again.
[Collection("Game")]
public class ShopSocialTests : System.IDisposable
{
	/// <summary>
	/// Controllers open in the main city, copied once by the first test's constructor. It is static
	/// because xUnit builds a new class instance for every test, and Dispose needs the same list
	/// each time. The list is never updated later, so any controller opened afterwards counts as
	/// extra and Dispose destroys it.
	/// </summary>
	static System.Collections.Generic.List<IGameUIController> s_MainCity;
	readonly GameFixture m_Game;

	public ShopSocialTests(GameFixture game)
	{
		m_Game = game;
		// Runs before the snapshot so the list below holds only the main city's controllers.
		m_Game.ToMainCity();
		// Only the first constructor fills the list; every later test reuses it.
		if (s_MainCity == null)
			s_MainCity = new System.Collections.Generic.List<IGameUIController>(GameUIManager.m_ListGameUI);
	}

	// Only after a failed test: screens it left open are taken down, so the next test starts from
	// the main city.
	public void Dispose()
	{
		// Enumerates a copy, so the loop stays valid if DestroyController changes m_ListGameUI
		// while it runs.
		foreach (IGameUIController ui in GameUIManager.m_ListGameUI.ToArray())
			if (!s_MainCity.Contains(ui))
				ui.DestroyController();
		// Clears UIManager.m_ActivePanel so the next test does not start with a destroyed panel as
		// the active one.
		UIManager.m_ActivePanel = null;
		// Five frames let the destroyed screens finish going away before the next test's
		// constructor runs.
		m_Game.Frames(5);
	}

	/// <summary>
	/// Looked up again on every access, so a main panel that was rebuilt is still found by its
	/// layout path.
	/// </summary>
	static UIPanel Top { get { return GameFixture.Panel("ui/main_top.xml"); } }
	static UIPanel Bottom { get { return GameFixture.Panel("ui/main_bottom.xml"); } }

	// The request with this id sent since index n of the server's log, frames running meanwhile.
	ReceivedRequest Sent(int nId, int n)
	{
		// Runs frames until a request with id nId appears after index n, with 300 passed to
		// RunUntil as its bound. The result is ignored: on timeout the lookup below returns null,
		// and callers assert on that.
		m_Game.RunUntil(() => m_Game.Server.Received.Skip(n).Any(r => r.Id == nId), 300);
		// Skip(n) ignores requests logged before the caller's mark. FirstOrDefault gives the
		// earliest match, or null when there is none.
		return m_Game.Server.Received.Skip(n).FirstOrDefault(r => r.Id == nId);
	}

	/// <summary>
	/// Sets the role's gold and diamonds. The pushed entries with mtype 52 and 51 land in
	/// RoleInfo.m_uMoney and m_uDiamond as totals, not additions. For example, Money(10000, 10)
	/// followed by Money(10000, 100) leaves 100 diamonds, not 110.
	/// </summary>
	void Money(uint uGold, uint uDiamond)
	{
		// One SC_PlayerMoney message carries both currencies, built from the two arguments.
		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=52 change=" + uGold + "} {mtype=51 change=" + uDiamond + "} ]");
		// Fails with "money" if either total has not arrived within RunUntil's bound.
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uMoney == uGold && RoleInfo.m_uDiamond == uDiamond), "money");
	}

	// ---- 36 shops: the partner shop of the shop hub, one good bought for gold.
	[Fact]
	public void ShopBuyGoodsForGold()
	{
		// The budget the checks below depend on: the 300-gold good leaves 9700 gold, and the
		// 500-diamond good is more than the 100 diamonds held.
		Money(10000, 100);
		// The regex's ".*" stops at the end of a line, so only the login's SC_FormationActInfo
		// line is taken. Its shopOpen flag is turned on before it is pushed. The test pushes the
		// unchanged line again at its end.
		m_Game.Server.Push(System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_FormationActInfo .*").Value.Replace("shopOpen=false", "shopOpen=true"));
		Assert.True(m_Game.RunUntil(() => QmdjManager.m_shopOpen), "Qimen shop open");
		// Request 1280 gets five goods laid out by pos. Pos 2 has buycd=1, and pos 1 costs money
		// type 2. Request 1282 gets an echo of the requested pos, leftmoney 9700 and a money
		// message setting gold to 9700.
		m_Game.Server.Replies.Add(@"
on 1280
  SC_OpenShop shoptype=1 freerefreshtimes=10 refreshtimes=3 activityrate=1 item=[
    {pos=0 itemtype=1 defineid=20201 num=1 moneytype=1 money=300 buycd=0}
    {pos=1 itemtype=1 defineid=20202 num=1 moneytype=2 money=500 buycd=0}
    {pos=2 itemtype=1 defineid=20203 num=2 moneytype=1 money=200 buycd=1}
    {pos=3 itemtype=4 defineid=40101 num=5 moneytype=1 money=100 buycd=0}
    {pos=4 itemtype=4 defineid=40003 num=1 moneytype=1 money=200 buycd=0}
  ]
on 1282
  SC_ShopBuyGoodsOk shoptype=1 pos=$req.pos leftmoney=9700
  SC_PlayerMoney list=[ {mtype=52 change=9700} ]");
		// The main top bar's shop button opens the shop hub with the partner shop in front.
		m_Game.Click(Top, "btn_shop_menu");
		// Waits for the screen, a filled list and a name in row 0's first slot, so the asserts
		// below do not read a list that is not yet filled.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopNormal>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uishopnormal.xml").GetObject("list_goods")).m_ListElement.Count > 0 && GameFixture.RowText(GameFixture.Panel("ui/uishopnormal.xml"), "list_goods", 0, "txt_name1") != null), "partner shop");
		UIPanel shop = GameFixture.Panel("ui/uishopnormal.xml");
		// The partner shop puts camp 2 first, then camp 1.
		Assert.Contains("Monk", GameFixture.RowText(shop, "list_goods", 0, "txt_name1"));
		// Row 0 holds three goods in the order pos 1, pos 0, pos 2. Slot 2 is pos 0: one item for
		// 300 of money type 1.
		Assert.Contains("Archer", GameFixture.RowText(shop, "list_goods", 0, "txt_name2"));
		// The count text of slot 2 reads "x1", from num=1 of pos 0.
		Assert.Equal("x1", GameFixture.RowText(shop, "list_goods", 0, "txt_count2"));
		Assert.Contains("300", GameFixture.RowText(shop, "list_goods", 0, "txt_cost2"));
		// Slot 3 is pos 2, whose buycd=1 makes it sold out from the start.
		Assert.Contains("Sage", GameFixture.RowText(shop, "list_goods", 0, "txt_name3"));
		// Sold out (buycd 1): the sold-out mark shows.
		Assert.True(GameFixture.RowObject(shop, "list_goods", 0, "itme_shouqing3").m_bVisible);
		// Before the buy, slot 2 (pos 0) shows no sold-out mark.
		Assert.False(GameFixture.RowObject(shop, "list_goods", 0, "itme_shouqing2").m_bVisible);

		// Thirty frames run before the row is tapped.
		m_Game.Frames(30);
		// Tapping slot 2's background opens the buy dialog for pos 0.
		m_Game.Click(GameFixture.RowObject(shop, "list_goods", 0, "image_bg2_1"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishop_buy_item.xml") != null), "buy dialog");
		// The log mark is taken after the dialog opens, so only the OK button's request is
		// searched.
		int n = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uishop_buy_item.xml"), "btn_ok");
		// The buy goes out as request 1282, whose scripted reply echoes the same pos.
		ReceivedRequest req = Sent(1282, n);
		Assert.NotNull(req);
		// pos=0 confirms that slot 2 maps to the first good in the reply.
		Assert.Contains("pos=0", req.Fields);
		// 9700 is 10000 less the 300 paid; it arrives through the scripted money message, not a
		// local subtraction.
		Assert.True(m_Game.RunUntil(() => RoleInfo.m_uMoney == 9700), "gold after buying");
		// A few frames let the list redraw from the buy reply before its marks are read.
		m_Game.Frames(5);
		// The bought good is greyed: no longer a buy button.
		Assert.True(GameFixture.RowObject(shop, "list_goods", 0, "itme_shouqing2").m_bVisible);

		// The diamond good costs more than the 100 held: refused with the shortfall message.
		n = m_Game.Server.Received.Count;
		// Slot 1 is pos 1, priced 500 in money type 2, which is more than the 100 diamonds Money
		// set.
		m_Game.Click(GameFixture.RowObject(shop, "list_goods", 0, "image_bg1_1"));
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "shortfall box");
		Assert.Equal(StringManager.GetString("DIAMOND_NOT_ENOUGH"), GameFixture.Text(GameFixture.Panel("ui/uimessagebox.xml"), "txtcontent"));
		// The refusal comes before any buy dialog is opened.
		Assert.Null(GameFixture.Panel("ui/uishop_buy_item.xml"));
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1");
		// No 1282 went out for the refused good.
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 1282);

		// The second row holds the two other goods: both show and sell, its third slot stays empty.
		Assert.Contains("Exp pill", GameFixture.RowText(shop, "list_goods", 1, "txt_name1"));
		// Slot 2 of row 1 is pos 4. Five goods fill one row of three and two slots of the next.
		Assert.True(GameFixture.RowObject(shop, "list_goods", 1, "icon_item2").m_bVisible);
		// Slot 3 of row 1 has no good, so its icon stays hidden.
		Assert.False(GameFixture.RowObject(shop, "list_goods", 1, "icon_item3").m_bVisible);
		// Slot nSlot of row 1 holds pos nSlot + 2. For example, nSlot 2 gives pos 4.
		for (int nSlot = 1; nSlot <= 2; nSlot++)
		{
			m_Game.Click(GameFixture.RowObject(shop, "list_goods", 1, "image_bg" + nSlot + "_1"));
			Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishop_buy_item.xml") != null), "buy dialog " + nSlot);
			// Marked after the dialog opens, so only the OK click's request counts.
			n = m_Game.Server.Received.Count;
			m_Game.Click(GameFixture.Panel("ui/uishop_buy_item.xml"), "btn_ok");
			Assert.Contains("pos=" + (nSlot + 2), Sent(1282, n).Fields);
			// Each slot's sold-out mark appears once its 1282 reply is handled.
			Assert.True(m_Game.RunUntil(() => GameFixture.RowObject(shop, "list_goods", 1, "itme_shouqing" + nSlot).m_bVisible), "sold " + nSlot);
		}

		// No refresh left: the refresh offers VIP 1's daily refreshes (config/viptimes.csv uHdshop).
		m_Game.Server.Push("SC_OpenShop shoptype=1 freerefreshtimes=0 refreshtimes=0 activityrate=1 item=[]");
		// Frames let the pushed state reach the open shop before the button is pressed.
		m_Game.Frames(5);
		m_Game.Click(shop, "btn_refresh");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "refresh box");
		// The message text is compared word for word.
		Assert.Equal("Reach VIP 1 for 10 refreshes a day.", GameFixture.Text(GameFixture.Panel("ui/uimessagebox.xml"), "txtcontent"));
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1");

		// The hub's arena shop lists its exchange-table goods; one is bought with arena coins.
		m_Game.Server.Push("SC_PlayerMoney list=[ {mtype=59 change=1000} ]");
		// Request 1290 is answered with cond=0, an empty buylist, and the shoptype echoed from the
		// request.
		m_Game.Server.Replies.Add("on 1290\n  SC_OpenMarket shoptype=$req.shoptype cond=0 buylist=[]");
		// OpenExchangeShop opens the hub's arena exchange and returns its goods list.
		UIList goods = m_Game.OpenExchangeShop(E_SHOP_TYPE.E_ARENA);
		Assert.Equal("Exp pill", GameFixture.RowText(goods, 0, "txt_name2"));
		// Tapping row 0's second slot opens the count dialog for that good.
		m_Game.ClickRow(goods, 0, "image_bg2_1");
		n = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_ok");
		// The exchange buy is request 1292 and names itemid=2.
		Assert.Contains("itemid=2", Sent(1292, n).Fields);
		// Closing the exchange screen returns to the hub for the tab checks.
		m_Game.Click(GameFixture.Panel("ui/uishopexchange.xml"), "btn_close");

		// The item tab shows the store's goods (1287); one is bought (1288). The gift tab's VIP pack
		// is bought (5664); the mystery tab (Qimen's shop open) shows its goods.
		m_Game.Server.Push("SC_StoreItem shoptype=0 priceoff=1 item=[ {id=7 defineid=40101 count=1 price=10 buytimes=-1 total=0 type=0} ]");
		// The hub's tab list. Each row's m_UserData holds its E_SHOP_TYPE.
		UIList types = (UIList)GameFixture.Panel("ui/uishop_main.xml").GetObject("list_shop_type");
		// Finds a tab by the shop type in its row's user data, so the order of the tabs does not
		// matter. It clicks the tab's button and waits for that tab's layout, failing with the
		// layout path as the message.
		System.Action<E_SHOP_TYPE, string> tab = (type, layout) => { m_Game.ClickRow(types, types.m_ListElement.FindIndex(e => (E_SHOP_TYPE)e.m_UserData == type), "btn_type"); Assert.True(m_Game.RunUntil(() => GameFixture.Panel(layout) != null), layout); };
		tab(E_SHOP_TYPE.E_ITEM, "ui/uishop_item.xml");
		// Goods of the item tab, filled from the pushed SC_StoreItem.
		UIList items = (UIList)GameFixture.Panel("ui/uishop_item.xml").GetObject("list_goods");
		Assert.Contains("Exp pill", GameFixture.RowText(items, 0, "txt_name1"));
		m_Game.ClickRow(items, 0, "image_bg1_1");
		n = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uishopselectnum.xml"), "btn_ok");
		// The bought good is named by the store's id 7 from the pushed message.
		Assert.Contains("id=7", Sent(1288, n).Fields);
		tab(E_SHOP_TYPE.E_GIFT, "ui/uishop_gift.xml");
		n = m_Game.Server.Received.Count;
		// The first gift row's buy button sends request 5664 at once, with no count dialog.
		m_Game.ClickRow((UIList)GameFixture.Panel("ui/uishop_gift.xml").GetObject("list_gifts"), 0, "btn_buy");
		Assert.Contains("level=0", Sent(5664, n).Fields);
		// The mystery tab opens only because the shop flag was turned on at the start of this
		// test.
		tab(E_SHOP_TYPE.E_MYSTERY, "ui/uishop_zhenfa.xml");
		// A line of three shows only when full.
		m_Game.Server.Push("SC_OpenShop shoptype=4 refreshtimes=1 refreshmoney=20 item=[ {pos=0 itemtype=4 defineid=40101 num=2 moneytype=2 money=50 buycd=0} {pos=1 itemtype=4 defineid=40101 num=1 moneytype=2 money=30 buycd=0} {pos=2 itemtype=4 defineid=40101 num=3 moneytype=2 money=70 buycd=0} ]");
		// Filled by the shoptype=4 message just pushed.
		UIList mystery = (UIList)GameFixture.Panel("ui/uishop_zhenfa.xml").GetObject("list_goods");
		// Waits until row 0's first name holds the good and is visible; the full line of three
		// makes it shown.
		Assert.True(m_Game.RunUntil(() => mystery.m_ListElement.Count > 0 && GameFixture.RowText(mystery, 0, "txt_name1").Contains("Exp pill") && GameFixture.RowObject(mystery, 0, "txt_name1").m_bVisible), "mystery goods");

		// Closing the hub.
		m_Game.Click(GameFixture.Panel("ui/uishop_main.xml"), "btn_close");
		// Both the hub and the partner shop must be gone; the partner shop was opened with the
		// hub.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopMain>.Instance(false) == null && IGameUI<UIShopNormal>.Instance(false) == null), "shop closed");
		// The unchanged SC_FormationActInfo line from the login is pushed again, so later tests
		// see the shop flag as it was at login.
		m_Game.Server.Push(System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_FormationActInfo .*").Value);
	}

	// ---- 37 hero recruitment: the diamond pool, ten pulls, the heroes of the reply shown.
	[Fact]
	public void RecruitTenHeroes()
	{
		// 100 diamonds covers one ten-pull at 90 and leaves 10, too little for a second.
		Money(10000, 100);
		// Request 1285 gets two pools: pool 2 costs 10 for one pull and 90 for ten. Request 1294
		// gets three heroes and a money message that sets diamonds to 10.
		m_Game.Server.Replies.Add(@"
on 1285
  SC_XBBaseInfo purpletimes=3 tenfirst=false xblist=[
    {pooltype=1 itemid=40006 num1=0 num10=0 cd=$TIME maxcnt=5 curcnt=5}
    {pooltype=2 itemid=40007 num1=10 num10=90 cd=4000000000 maxcnt=1 curcnt=1}
  ]
on 1294
  SC_ZhaoJiang retlist=[20201 20202 20202]
  SC_PlayerMoney list=[ {mtype=51 change=10} ]");
		// The top bar's button opens the recruit screen.
		m_Game.Click(Top, "btnshangcheng");
		// Waits for the three recruit rows, so row indexes below are valid.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uishop_partner.xml").GetObject("list_zhaomu")).m_ListElement.Count == 3), "recruit screen");
		// Row 1 opens the diamond pool.
		m_Game.Click(GameFixture.RowObject(GameFixture.Panel("ui/uishop_partner.xml"), "list_zhaomu", 1, "image_bg"));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartnerGet1>.Instance(false) != null), "diamond pool");
		UIPanel pool = GameFixture.Panel("ui/uishoppartnerget1.xml");
		// 90 is num10 of pool 2 from the scripted reply.
		Assert.Contains("90", GameFixture.Text(pool, "txt_diamond_ten"));

		int n = m_Game.Server.Received.Count;
		// Ten pulls: the request must name pull type 2 and pool 2.
		m_Game.Click(pool, "btn_get_ten");
		ReceivedRequest req = Sent(1294, n);
		Assert.NotNull(req);
		Assert.Contains("zjtype=2", req.Fields);
		Assert.Contains("pooltype=2", req.Fields);
		// The result screen is ready only once its OK button is visible. The larger bound of 1500
		// gives its showing time to finish.
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uishopbuyten.xml") != null && GameFixture.Panel("ui/uishopbuyten.xml").GetObject("btn_ok").m_bVisible, 1500), "ten results");
		UIPanel ten = GameFixture.Panel("ui/uishopbuyten.xml");
		// Result slots follow retlist order, so slot 0 is the first id returned.
		Assert.Contains("Archer", GameFixture.Text(ten, "txt_item0"));
		Assert.Contains("Monk", GameFixture.Text(ten, "txt_item1"));
		Assert.Contains("Monk", GameFixture.Text(ten, "txt_item2"));
		// Only three ids came back, so the fourth slot stays hidden.
		Assert.False(ten.GetObject("txt_item3").m_bVisible);
		// The 10 diamonds come from the reply's money message (100 less 90).
		Assert.Equal(10u, RoleInfo.m_uDiamond);
		// Closing the results goes back to the pool screen used below.
		m_Game.Click(ten, "btn_ok");

		// Ten more cost 90 diamonds; 10 are left: the charge box, and no request.
		n = m_Game.Server.Received.Count;
		// The second ten-pull tap, with 10 diamonds against the 90 it costs.
		m_Game.Click(pool, "btn_get_ten");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "charge box");
		Assert.Equal(StringManager.GetString("DIAMOND_NOT_ENOUGH"), GameFixture.Text(GameFixture.Panel("ui/uimessagebox.xml"), "txtcontent"));
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1");
		// The refusal is local: no 1294 follows the mark.
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 1294);

		// Closing the pool goes back to the recruit screen, which must still be open.
		m_Game.Click(pool, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) != null && IGameUI<UIShopPartnerGet1>.Instance(false) == null), "back to recruit screen");
		// Closing the recruit screen.
		m_Game.Click(GameFixture.Panel("ui/uishop_partner.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) == null), "closed");
	}

	// ---- 41 recharge: the goods list, an order made, the native payment answers unpaid.
	[Fact]
	public void RechargeStopsAtUnpaid()
	{
		// The diamond total that the unpaid order must leave unchanged.
		Money(10000, 100);
		// Request 268 gets an order with productid gem300, which the order reply passes on to the
		// native payment.
		m_Game.Server.Replies.Add(@"
on 268
  SC_ApplyMkOrderReq args=[] order=order1 productid=gem300 serial=serial1");
		// The goods list of the login's answer to 770.
		int n = m_Game.Server.Received.Count;
		// The top bar's pay button sends request 770 before the recharge screen opens.
		m_Game.Click(Top, "btnpay");
		Assert.NotNull(Sent(770, n));
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRecharge>.Instance(false) != null), "recharge screen");
		UIPanel pay = GameFixture.Panel("ui/uirecharge.xml");
		// Row 0's name and price come from the login's goods answer.
		Assert.Equal("60 diamonds", GameFixture.RowText(pay, "tab_list", 0, "item_name1"));
		Assert.Equal("$4.99", GameFixture.RowText(pay, "tab_list", 0, "price2"));
		// Row 0's fourth tab background stays hidden.
		Assert.False(GameFixture.RowObject(pay, "tab_list", 0, "tabbg_4").m_bVisible);

		n = m_Game.Server.Received.Count;
		// Tapping row 0's second tab background makes the order with request 268.
		m_Game.Click(GameFixture.RowObject(pay, "tab_list", 0, "tabbg_2"));
		ReceivedRequest req = Sent(268, n);
		Assert.NotNull(req);
		Assert.Contains("createOrder", req.Fields);
		// The order request names the product as well as the createOrder action.
		Assert.Contains("gem300", req.Fields);
		// The login's answer to 268 goes back to being the last (repeating) one, for later logins.
		m_Game.Server.Replies.Add(System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, @"^on 268\n(  .*\n)+", System.Text.RegularExpressions.RegexOptions.Multiline).Value);
		// The order reply calls the native Pay, which answers unpaid: no diamonds.
		m_Game.Frames(30);
		// Still the 100 set at the start, since the unpaid answer grants nothing.
		Assert.Equal(100u, RoleInfo.m_uDiamond);

		// Closing the recharge screen.
		m_Game.Click(pay, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRecharge>.Instance(false) == null), "closed");
	}

	// ---- 40 alchemy: diamonds for gold, the trade listed, the next price shown.
	[Fact]
	public void AlchemyBuysGold()
	{
		// The trade uses the diamonds held; 100 covers the 10 the first trade costs.
		Money(10000, 100);
		// Request 1310 gets money totals of 20000 gold and 90 diamonds, plus updated trade state:
		// 2 trades left, and 20 diamonds as the next price.
		m_Game.Server.Replies.Add(@"
on 1310
  SC_PlayerMoney list=[ {mtype=52 change=20000} {mtype=51 change=90} ]
  SC_BindGather lefttimes=2 bind=10000 rate=2 nextunbind=20 nextbind=6000");
		// The trades of the login's push (3 at VIP 0, the first 10 diamonds for 5000 gold).
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eLianJinShu);
		// The other menu's alchemy entry opens the alchemy screen.
		Assert.True(m_Game.RunUntil(() => IGameUI<uiLianJinShu>.Instance(false) != null), "alchemy screen");
		UIPanel ljs = GameFixture.Panel("ui/uiLianJinShu.xml");
		// 0 of 3 used, from the login's push for VIP 0.
		Assert.Equal("Alchemy used 0/3", GameFixture.Text(ljs, "text_LastTime"));
		Assert.Equal("10", GameFixture.Text(ljs, "text_DiamondNum"));
		Assert.Equal("5000", GameFixture.Text(ljs, "text_JinbiNum"));

		// The mark comes after the screen is open, so only the buy button's request is searched.
		int n = m_Game.Server.Received.Count;
		m_Game.Click(ljs, "button_Buy");
		// The trade is request 1310.
		Assert.NotNull(Sent(1310, n));
		// lefttimes 2 comes from the reply, showing that the reply was handled.
		Assert.True(m_Game.RunUntil(() => ShopManager.m_BindGatherTimes.lefttimes == 2), "trade done");
		m_Game.Frames(5);
		// The traded row shows 10 diamonds and 10000 gold, the bind figure from the reply.
		Assert.Equal("10", GameFixture.RowText(ljs, "list_BuyOver", 0, "text_list_Diamond_num"));
		Assert.Equal("10000", GameFixture.RowText(ljs, "list_BuyOver", 0, "text_list_Jinbi_num"));
		// The next price, 20, comes from the reply's nextunbind.
		Assert.Equal("20", GameFixture.Text(ljs, "text_DiamondNum"));
		// The totals come from the reply's money message, not from local arithmetic.
		Assert.Equal(90u, RoleInfo.m_uDiamond);
		Assert.Equal(20000u, RoleInfo.m_uMoney);

		// No trades left: the charge box, no request.
		ShopManager.m_BindGatherTimes.lefttimes = 0;
		// The mark is taken after lefttimes is set to zero, so any request from the tap below
		// would be caught.
		n = m_Game.Server.Received.Count;
		m_Game.Click(ljs, "button_Buy");
		// With no trades left, the tap opens a message box instead of sending.
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "charge box");
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1");
		// No 1310 follows the mark.
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 1310);

		// Closing the alchemy screen.
		m_Game.Click(ljs, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<uiLianJinShu>.Instance(false) == null), "closed");
	}

	// ---- 42 VIP: the privileges screen, the gift pack of the player's VIP level (its items and
	// price shown) refused without enough diamonds, then bought.
	[Fact]
	public void VipGiftPackBought()
	{
		// 10 diamonds makes the first buy of the VIP pack fail.
		Money(10000, 10);
		// Request 5664 is answered with an echo of the pack level that was bought.
		m_Game.Server.Replies.Add(@"
on 5664
  SC_StoreBuyVipEncOk level=$req.level");
		// The other menu's VIP entry opens the privileges screen.
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eVip);
		Assert.True(m_Game.RunUntil(() => IGameUI<EG.UIVip>.Instance(false) != null), "vip screen");
		UIPanel vip = GameFixture.Panel("ui/uivip.xml");
		// The pack for VIP 0 lists its goods in name slots 0 and 1.
		Assert.Contains("Exp pill", GameFixture.Text(vip, "goodname_0"));
		Assert.Contains("Gold", GameFixture.Text(vip, "goodname_1"));
		// Icon slot 3 has no good and stays hidden.
		Assert.False(vip.GetObject("goodsicon_3", UIObject.UIObjectType.Icon).m_bVisible);
		// The discounted price text is compared in full, including its leading markup.
		Assert.Equal("#cffd90a20", GameFixture.Text(vip, "txt_off_price"));
		int n = m_Game.Server.Received.Count;
		// The first buy, with too few diamonds.
		m_Game.Click(vip, "btn_buy");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "recharge box");
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn1");
		// The refusal is local: no 5664 went out.
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 5664);

		// Now 100 diamonds, enough for the pack.
		Money(10000, 100);
		n = m_Game.Server.Received.Count;
		m_Game.Click(vip, "btn_buy");
		ReceivedRequest req = Sent(5664, n);
		Assert.NotNull(req);
		// The pack bought is the one for level 0, the level being shown.
		Assert.Contains("level=0", req.Fields);
		// ShopManager records level 0 as bought once the echo arrives.
		Assert.True(m_Game.RunUntil(() => ShopManager.GetVipShopState(0)), "pack bought");
		// The buy button's text changes to the "bought" string.
		Assert.Equal(StringManager.GetString("MISSION_GET3"), GameFixture.Text(vip, "txt_buy"));

		// The next level's pack is above the player's VIP level: nothing is sent.
		m_Game.Click(vip, "down");
		n = m_Game.Server.Received.Count;
		m_Game.Click(vip, "btn_buy");
		// Ten frames give any request time to go out before the check that none did; there is no
		// reply to wait for.
		m_Game.Frames(10);
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 5664);

		// Closing the VIP screen.
		m_Game.Click(vip, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<EG.UIVip>.Instance(false) == null), "closed");
	}

	// ---- 45 mail: the list, the first mail read, its attachment taken.
	[Fact]
	public void MailAttachmentTaken()
	{
		// Three mails. m1 has one reward; m2 is mail type 12 from a friend, with no reward; m3 has
		// two of another item. Request 790 echoes the emailid taken, and request 843 reports m3 as
		// claimed in one go.
		m_Game.Server.Replies.Add(@"
on 785
  SC_SendEmailList unread=2 maillist=[
    {emailid=m1 mailtype=1 gettype=1 sender=GM title=Welcome desc=""A gift for you"" sendtime=$TIME endtime=4000000000 reward=[ {RewardType=1 defineid=20201 count=1} ]}
    {emailid=m2 mailtype=12 gettype=1 sender=Friend1 senderguid=r20002 title=Hello desc=Hi sendtime=$TIME endtime=4000000000 reward=[]}
    {emailid=m3 mailtype=1 gettype=1 sender=GM title=Bonus desc=More sendtime=$TIME endtime=4000000000 reward=[ {RewardType=1 defineid=20202 count=2} ]}
  ]
on 790
  SC_GetEmailItem emailid=$req.emailid
on 843
  SC_OneKeyGetEmailItem uuidllist=[ m3 ]");
		// The mark comes before the screen opens, because opening it sends a read request (789) by
		// itself.
		int n = m_Game.Server.Received.Count;
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eEmail);
		// Waits for the screen and all three mails in its list.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMail>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uimail.xml").GetObject("list_mails")).m_ListElement.Count == 3), "mail list");
		UIPanel mail = GameFixture.Panel("ui/uimail.xml");
		// The first mail is opened at once and marked read on the server.
		ReceivedRequest read = Sent(789, n);
		Assert.NotNull(read);
		// The opened mail is found from the read request's fields, so the test does not assume
		// which mail the list put first.
		EmailOneItem first = MailManager.m_MailList.Find(m => read.Fields.Contains(m.emailid));
		Assert.Equal(first.title, GameFixture.Text(mail, "txt_title"));
		// Reading changes gettype from 1, as sent in the list, to 2.
		Assert.Equal(2, first.gettype);

		// Open the gift mail and take its attachment.
		int nWelcome = Enumerable.Range(0, 3).First(i => GameFixture.RowText(mail, "list_mails", i, "txt_title") == "Welcome");
		// The row is found by title; the three rows are searched because the test does not assume
		// their order.
		m_Game.Click(GameFixture.RowObject(mail, "list_mails", nWelcome, "btn_bg"));
		// Waits until the body of the chosen mail is shown.
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(mail, "txt_mail_desc") == "A gift for you"), "gift mail shown");
		// The take button shows only for a mail that still holds its reward.
		Assert.True(mail.GetObject("btn_tiqu").m_bVisible);
		// The reward count of the single item reads "x1".
		Assert.Equal("x1", GameFixture.RowText(mail, "list_items", 0, "icon_itemnum"));
		n = m_Game.Server.Received.Count;
		m_Game.Click(mail, "btn_tiqu");
		// Request 790 takes the attachment of the mail on show.
		ReceivedRequest take = Sent(790, n);
		Assert.NotNull(take);
		Assert.Contains("emailid=m1", take.Fields);
		// gettype 3 marks the attachment as taken, set from the 790 echo.
		Assert.True(m_Game.RunUntil(() => MailManager.m_MailList.Find(m => m.emailid == "m1").gettype == 3), "attachment taken");
		// The take button is hidden once the attachment is taken.
		Assert.False(mail.GetObject("btn_tiqu").m_bVisible);

		// One-key claim: the box of the rewards claimed shows over the mail screen and closes.
		m_Game.Click(mail, "btn_onekeyget");
		// The one-key button sends 843, and its answer opens the reward box.
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimailonekeyget.xml") != null), "one-key reward box");
		// m3 is marked as taken from the uuid list in the 843 answer.
		Assert.Equal(3, MailManager.m_MailList.Find(m => m.emailid == "m3").gettype);
		// OK on the reward box.
		m_Game.Click(GameFixture.Panel("ui/uimailonekeyget.xml"), "btn_ok");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMailOneKeyGet>.Instance(false) == null), "reward box closed");
		m_Game.Click(mail, "btnclose");
		// Besides the mail screen, the separate rewards panel must also be gone.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIMail>.Instance(false) == null && GameFixture.Panel("ui/uigetrewards.xml") == null), "closed");
	}

	// ---- 44 friends: the friend list, a suggested player asked to be a friend and added.
	[Fact]
	public void FriendSuggestedAndAdded()
	{
		// The friend list with one friend, r20002, whose level is 12.
		m_Game.Server.Push("SC_FriendList left=0 total=1 friendlist=[ {playerid=r20002 typeId=1 name=Lin icon=20201 color=2 vip=1 level=12 battlevar=3000 factionname=Clan offlinetime=-1 sendgift=0 recvgift=0} ]");
		// Request 8192 gets one suggested player, r30003. Request 8194 gets that player back as a
		// new friend, with playerid taken from the request's guid.
		m_Game.Server.Replies.Add(@"
on 8192
  SC_SuggistRequest suggistlist=[ {playerid=r30003 name=Mei icon=20202 color=1 level=9 battlevar=1500 faction=Clan vip=0 offlinetime=0} ]
on 8194
  SC_AddFriendRequest friendData={playerid=$req.guid typeId=1 name=Mei icon=20202 color=1 vip=0 level=9 battlevar=1500 factionname=Clan offlinetime=-1 sendgift=0 recvgift=0}");
		// FriendManager has the friend before the screen opens, so the list has a row.
		Assert.True(m_Game.RunUntil(() => FriendManager.GetFriend("r20002") != null), "friend list");
		// The other menu's friend entry opens the friend screen.
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eFriend);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIFriend>.Instance(false) != null), "friend screen");
		UIPanel friend = GameFixture.Panel("ui/uifriend.xml");
		Assert.Contains("Lin", GameFixture.RowText(friend, "list_friend", 0, "txt_name"));
		// The level text is written as "Lv." followed by the level.
		Assert.Equal("Lv.12", GameFixture.RowText(friend, "list_friend", 0, "txt_level"));

		// The suggestion button opens the suggestion screen.
		m_Game.Click(friend, "btn_tuijian");
		// Waits until the suggestion list shows its one row.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIFiendTuiJian>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uifriendtuijian.xml").GetObject("list_tuijain")).m_ListElement.Count == 1), "suggestions");
		UIPanel suggest = GameFixture.Panel("ui/uifriendtuijian.xml");
		Assert.Contains("Mei", GameFixture.RowText(suggest, "list_tuijain", 0, "txt_name"));
		int n = m_Game.Server.Received.Count;
		// Thirty frames run before the add button is tapped; the mark was taken before them.
		m_Game.Frames(30);
		m_Game.Click(GameFixture.RowObject(suggest, "list_tuijain", 0, "btn_add"));
		// Adding is request 8194.
		ReceivedRequest req = Sent(8194, n);
		Assert.NotNull(req);
		// The guid is the suggested player's id.
		Assert.Contains("guid=r30003", req.Fields);
		// The 8194 answer adds r30003 to FriendManager.
		Assert.True(m_Game.RunUntil(() => FriendManager.GetFriend("r30003") != null), "friend added");
		// Once added, the player is gone from the suggestion data and from its list on screen.
		Assert.Empty(FriendManager.m_SuggistList);
		Assert.Empty(((UIList)suggest.GetObject("list_tuijain")).m_ListElement);

		// Closing the suggestion screen.
		m_Game.Click(suggest, "btnclose");
		// Waits until the suggestion screen is gone before the friend list is used again.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIFiendTuiJian>.Instance(false) == null), "suggestions closed");

		// A friend's card, over the friend screen: "block" confirmed moves Lin to the blacklist.
		m_Game.Server.Replies.Add(@"
on 4098
  SC_ReplyChatPlayerInfo info={playerid=$req.playerid name=Lin icon=20201 color=2 level=12 battlevar=3000 faction=Clan vip=1 offlinetime=0} titleId=0 tplevel=0
on 8208
  SC_ChangeFriendType playerid=$req.playerid friendtype=$req.friendtype ret=0");
		// The friend list now has two rows, the first friend and the one just added.
		UIList friends = (UIList)friend.GetObject("list_friend", UIObject.UIObjectType.List);
		// The first friend's row is 0 or 1, read from row 0's name, because the test does not fix
		// the order of the two rows.
		int nLin = GameFixture.RowText(friends, 0, "txt_name").Contains("Lin") ? 0 : 1;
		// Tapping the friend's icon asks for the card with request 4098.
		m_Game.ClickRow(friends, nLin, "icon_partner");
		// Waits for the player card.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIChatPlayerInfo>.Instance(false) != null), "player card");
		// The block control opens a confirm box.
		m_Game.Click(GameFixture.Panel("ui/uichatplayerinfo.xml"), "pingbi");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "block asked");
		n = m_Game.Server.Received.Count;
		// btn0 confirms, and the change is sent as request 8208 with friendtype=2.
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
		Assert.Contains("friendtype=2", Sent(8208, n).Fields);
		// The friend is in the blacklist and the card has closed.
		Assert.True(m_Game.RunUntil(() => FriendManager.GetBlackFriend("r20002") != null && IGameUI<UIChatPlayerInfo>.Instance(false) == null), "blocked");
		// Closing the friend screen.
		m_Game.Click(friend, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIFriend>.Instance(false) == null), "closed");
	}

	// ---- 43 chat: an empty line refused, a world line sent and shown when the server echoes it;
	// the face list (config/faceanim.csv) puts a tapped face's code in the line.
	[Fact]
	public void ChatWorldLineEchoed()
	{
		// Request 4096 is echoed back as a chat line from the role, with the text and channel
		// copied from the request.
		m_Game.Server.Replies.Add(@"
on 4096
  SC_ChatRespone speakerid=r10001 speaker=Hero10001 chatstring=$req.chatstring channeltype=$req.channeltype level=1 vip=0");
		// The main bottom bar's send control opens the chat screen.
		m_Game.Click(Bottom, "send");
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) != null), "chat screen");
		UIPanel chat = GameFixture.Panel("ui/uinewchat.xml");
		// Thirty frames run before the send row's controls are used.
		m_Game.Frames(30);
		// Row 0 of the send list holds the edit box, the send key and the face and voice keys.
		UIEdit edit = (UIEdit)GameFixture.RowObject(chat, "chatsendlist", 0, "editChat");

		int n = m_Game.Server.Received.Count;
		// Only spaces: the line is refused with the CHAT_ERROR tip.
		edit.SetText("   ");
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "send"));
		Assert.True(m_Game.RunUntil(() => GameFixture.TipShown(StringManager.GetString("CHAT_ERROR"))), "empty line refused");
		// No 4096 went out for the blank line.
		Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 4096);

		edit.SetText("hello world");
		// n is kept from before the blank line. The check above showed nothing was sent since
		// then, so the first 4096 after the mark is this one.
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "send"));
		ReceivedRequest req = Sent(4096, n);
		Assert.NotNull(req);
		// The text is sent in quotes because it contains a space.
		Assert.Contains("chatstring=\"hello world\"", req.Fields);
		// Channel 1 is the world channel.
		Assert.Contains("channeltype=1", req.Fields);
		// The echo is stored under the channel key "1" in ChatManage.m_chatDataList.
		Assert.True(m_Game.RunUntil(() => ChatManage.m_chatDataList["1"] != null && ((ChatData)ChatManage.m_chatDataList["1"]).m_chatContent.Exists(c => c.m_playerContent == "hello world")), "echo stored");
		m_Game.Frames(10);
		UIList area = (UIList)chat.GetObject("chatarea");
		// EndsWith is used because only the end of the row text must be the line.
		Assert.Contains(area.m_ListElement, e => e.m_Collection.GetObject("chattext", UIObject.UIObjectType.Text) is UIText t && t.m_strText != null && t.m_strText.EndsWith("hello world"));
		// The speaker's name comes from the echo.
		Assert.Contains(area.m_ListElement, e => e.m_Collection.GetObject("chatName", UIObject.UIObjectType.Text) is UIText t && t.m_strText != null && t.m_strText.EndsWith("Hero10001"));

		// Text already in the box, before a face is added.
		edit.SetText("hi");
		// The face key opens the face list.
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "lt_biaoqing"));
		UIPanel faces = GameFixture.Panel("ui/uichatimage.xml");
		// The face list has two rows.
		Assert.Equal(2, ((UIList)faces.GetObject("chatImage")).m_ListElement.Count);
		// The first face's text is its code "#1".
		Assert.Equal("#1", GameFixture.RowText(faces, "chatImage", 0, "image1"));
		// Sixty frames run before the face is tapped.
		m_Game.Frames(60);
		m_Game.ClickRow((UIList)faces.GetObject("chatImage"), 0, "image1");
		// The face code is added to the end of the text: "hi" becomes "hi#1".
		Assert.Equal("hi#1", edit.m_strInput);
		// the send key stays clear of the open face list (once the 5 s wait after a line is over)
		System.Reflection.FieldInfo wait = typeof(UINewChat).GetField("m_waittingTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// Reads the private field m_waittingTime of the open UINewChat by reflection, and waits up
		// to 1000 until it reaches zero or below. Only then is the send key tapped again.
		Assert.True(m_Game.RunUntil(() => (float)wait.GetValue(IGameUI<UINewChat>.Instance(false)) <= 0f, 1000), "wait over");
		n = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "send"));
		// The sent text is the edited one with the face code.
		Assert.Contains("chatstring=\"hi#1\"", Sent(4096, n).Fields);

		// Closing the chat screen.
		m_Game.Click(chat, "btnclose");
		// Waits until the chat screen is gone.
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) == null), "closed");
		// no tap closes the face list (its space callback is cut off by m_bEventInRect = false)
		IGameUI<UIChatImage>.Close();
	}

	// ---- 43 chat, private: in the private view a player looked up by name, the conversation with
	// them opened, a line sent to them and shown when the server echoes it.
	[Fact]
	public void ChatPrivateLineSent()
	{
		// Request 4100 gets an online player r30003 named after the request's name. Request 4096
		// is echoed as a line from the role to r30003 on the requested channel.
		m_Game.Server.Replies.Add(@"
on 4100
  SC_PlayerOnlineStatus online=true titleId=0 modelId=20001 info={playerid=r30003 name=$req.name icon=20202 color=1 level=9 battlevar=1500 faction=Clan vip=0 offlinetime=0}
on 4096
  SC_ChatRespone speakerid=r10001 speaker=Hero10001 listenerid=r30003 listener=$req.desplayer chatstring=$req.chatstring channeltype=$req.channeltype level=1 vip=0");
		// The chat screen is opened from the bottom bar.
		m_Game.Click(Bottom, "send");
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) != null), "chat screen");
		UIPanel chat = GameFixture.Panel("ui/uinewchat.xml");
		// Thirty frames run before the channel list is used.
		m_Game.Frames(30);
		// The list of chat views; each row's m_UserData holds its view id.
		UIList views = (UIList)chat.GetObject("chatrolelist");
		// The private view's row, the list scrolled to it first as a player drags it.
		int nRow = views.m_ListElement.FindIndex(e => (string)e.m_UserData == "4");
		// Scrolls to the private row, at most to the end of the list. For example, row 4 with rows
		// 100 high, a 700 list and a 400 window gives min(400, 300) = 300.
		views.m_Scroll.m_fSlider = System.Math.Min(nRow * views.m_ListElement[0].m_fSize, views.m_fElementSize - views.m_fListSize);
		// One frame applies the scroll before the row is clicked.
		m_Game.Frames(1);
		m_Game.Click(views.m_ListElement[nRow].m_Collection.GetObject("chat"));
		// The private view's id "4" becomes the shown layer.
		Assert.Equal("4", ChatManage.m_ChatLayerShowID);

		// One mark covers both the lookup and the private line.
		int n = m_Game.Server.Received.Count;
		((UIEdit)GameFixture.RowObject(chat, "chatsendlist", 0, "editChat")).SetText("Mei");
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "send"));
		ReceivedRequest req = Sent(4100, n);
		Assert.NotNull(req);
		// In the private view with no conversation open, sending a name looks that player up with
		// request 4100.
		Assert.Contains("name=Mei", req.Fields);
		// The 4100 answer opens a conversation keyed by the player's id.
		Assert.True(m_Game.RunUntil(() => ChatManage.m_ChatLayerShowID == "r30003"), "conversation opened");
		// Frames let the opened conversation settle before the next line is typed.
		m_Game.Frames(10);

		((UIEdit)GameFixture.RowObject(chat, "chatsendlist", 0, "editChat")).SetText("hi Mei");
		m_Game.Click(GameFixture.RowObject(chat, "chatsendlist", 0, "send"));
		// The mark is from before the lookup, which sent only 4100, so the first 4096 found is
		// this line.
		req = Sent(4096, n);
		Assert.NotNull(req);
		// Channel 3 is private, and desplayer carries the name typed for the lookup.
		Assert.Contains("channeltype=3", req.Fields);
		Assert.Contains("desplayer=Mei", req.Fields);
		// The echo is stored under the player's id.
		Assert.True(m_Game.RunUntil(() => ((ChatData)ChatManage.m_chatDataList["r30003"]).m_chatContent.Exists(c => c.m_playerContent == "hi Mei")), "echo stored");
		// The same line is also stored under the private view "4".
		Assert.Contains(((ChatData)ChatManage.m_chatDataList["4"]).m_chatContent, c => c.m_playerContent == "hi Mei");
		m_Game.Frames(10);
		UIList area = (UIList)chat.GetObject("chatarea");
		// The sent line shows in the open conversation.
		Assert.Contains(area.m_ListElement, e => e.m_Collection.GetObject("chattext", UIObject.UIObjectType.Text) is UIText t && t.m_strText != null && t.m_strText.EndsWith("hi Mei"));
		// her answer, in the conversation that is open, shows once
		m_Game.Server.Push("SC_ChatRespone speakerid=r30003 speaker=Mei listenerid=r10001 listener=Hero10001 chatstring=hello channeltype=3 level=9 vip=0");
		// Waits until the pushed answer appears as a row.
		Assert.True(m_Game.RunUntil(() => area.m_ListElement.Exists(e => e.m_Collection.GetObject("chattext", UIObject.UIObjectType.Text) is UIText t && t.m_strText != null && t.m_strText.EndsWith("hello"))), "answer shown");
		m_Game.Frames(10);
		// After ten more frames it must still be one row, not shown twice.
		Assert.Single(area.m_ListElement, e => e.m_Collection.GetObject("chattext", UIObject.UIObjectType.Text) is UIText t && t.m_strText != null && t.m_strText.EndsWith("hello"));

		// Closing the chat screen.
		m_Game.Click(chat, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) == null), "closed");
	}

	// A press held on a control for some seconds, then released, or dragged off it and released there.
	void Hold(UIObject obj, double fSeconds, bool bDragOff = false)
	{
		// Centre of the control in pixels: the owning panel's origin plus the middle of its rect,
		// scaled by m_fUIToPixel. For example, a panel at 100 with a rect from 10 to 50 gives 130;
		// at a scale of 2 that is 260.
		float fX = (obj.m_pOwner.m_fX + (obj.m_Rect.m_fLeft + obj.m_Rect.m_fRight) / 2f) * UIManager.m_fUIToPixel;
		// The same for y, in UI coordinates that count down from the top.
		float fY = (obj.m_pOwner.m_fY + (obj.m_Rect.m_fTop + obj.m_Rect.m_fBottom) / 2f) * UIManager.m_fUIToPixel;
		// Mouse y counts up from the bottom of the screen, so the UI y is taken from the screen
		// height.
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(fX, UnityEngine.Screen.height - fY, 0f);
		// A frame with the pointer over the control comes before the press, so the press lands on
		// it.
		UnityEngine.FrameLoop.RunFrame();
		// Presses the left button.
		UnityEngine.Input.SetMouseButton(0, true);
		// The hold time is measured by the wall clock, not by counting frames.
		System.DateTime end = System.DateTime.Now.AddSeconds(fSeconds);
		while (System.DateTime.Now < end)
		{
			UnityEngine.FrameLoop.RunFrame();
			// Frames run about every 10 ms during the hold.
			System.Threading.Thread.Sleep(10);
		}
		if (bDragOff)
		{
			// Moves the pointer, still pressed, to the vertical middle of the screen at the same
			// x.
			UnityEngine.Input.mousePosition = new UnityEngine.Vector3(fX, UnityEngine.Screen.height / 2f, 0f);
			// A frame with the pointer off the control comes before the release.
			UnityEngine.FrameLoop.RunFrame();
		}
		// Releases the left button.
		UnityEngine.Input.SetMouseButton(0, false);
		UnityEngine.FrameLoop.RunFrame();
		// Two frames after the release let it be handled before the caller checks anything.
		UnityEngine.FrameLoop.RunFrame();
	}

	// ---- 43 chat, voice: on the phone a held voice key records a clip through the voice SDK, its
	// speech-to-text answer comes back, and the clip goes out as a world chat line. A hold dragged
	// off the key and let go there first cancels: the SDK recording is stopped and nothing is sent.
	[Fact]
	public void ChatVoiceMessageSent()
	{
		// The chat screen is opened from the bottom bar.
		m_Game.Click(Bottom, "send");
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) != null), "chat screen");
		UIPanel chat = GameFixture.Panel("ui/uinewchat.xml");
		// Thirty frames run before the voice key is held.
		m_Game.Frames(30);
		// One mark before both holds, so a send from the cancelled hold would be caught.
		int n = m_Game.Server.Received.Count;
		// The real platform is kept and put back in the finally block, so later tests do not run
		// as Android.
		UnityEngine.RuntimePlatform old = UnityEngine.Application.platform;
		try
		{
			// As MainBottom.SetRecordData does on the phone: the voice SDK set up.
			UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;
			// Sets up the voice SDK.
			ChatManage.InitYaYaSdk();
			// An init result of 0 is what the test expects before recording.
			Assert.Equal(0, ChatManage.m_initYaYaSuccess);
			// Filled by the listener when the SDK reports the recording stopped.
			YunvaIM.ImRecordStopResp stopped = null;
			YunvaIM.Callback<object> onStop = delegate(object data) { stopped = (YunvaIM.ImRecordStopResp)data; };
			// Listens for the SDK's record-stop answer.
			YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_RECORD_STOP_RESP, onStop);
			// A 1.5 s hold dragged off the key and released there.
			Hold(GameFixture.RowObject(chat, "chatsendlist", 0, "lt_yuying"), 1.5, true);
			// Frames let the stop answer arrive.
			m_Game.Frames(10);
			// The listener is removed so it does not outlive this test.
			YunvaIM.EventListenerManager.RemoveListener(YunvaIM.ProtocolEnum.IM_RECORD_STOP_RESP, onStop);
			// The cancelled recording was still stopped in the SDK.
			Assert.NotNull(stopped);
			// The cancelled hold sent no chat line.
			Assert.DoesNotContain(m_Game.Server.Received.Skip(n), r => r.Id == 4096);
			// A 2.5 s hold released on the key sends the clip.
			Hold(GameFixture.RowObject(chat, "chatsendlist", 0, "lt_yuying"), 2.5);
			// The mark is still the one from before both holds; the check above showed the first
			// hold sent no 4096.
			ReceivedRequest req = Sent(4096, n);
			Assert.NotNull(req);
			// The logged request keeps its packet, read here as CS_ChatRequest.
			CS_ChatRequest sent = (CS_ChatRequest)req.Packet;
			// Voice lines go out on world channel 1.
			Assert.Equal(1u, sent.channeltype);
			Assert.EndsWith(".amr", sent.recordpath);
			// The url sent is the same as the local path.
			Assert.Equal(sent.recordpath, sent.recordurl);
			// The recorded file is on disk at the path sent.
			Assert.True(System.IO.File.Exists(sent.recordpath));
			// A 2.5 s hold must give a length of 2 or 3 seconds.
			Assert.InRange(sent.recordsec, (byte)2, (byte)3);
		}
		finally
		{
			// Puts back the saved platform.
			UnityEngine.Application.platform = old;
			// Both SDK state flags go back to -1.
			ChatManage.m_initYaYaSuccess = ChatManage.m_loginYaYaSuccess = -1;
		}
		// Closing the chat screen.
		m_Game.Click(chat, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UINewChat>.Instance(false) == null), "closed");
	}

	/// <summary>
	/// A hall-of-fame message with an empty level list and one power-list player, worshipped 7
	/// times, with 0 worships used. Several tests push it.
	/// </summary>
	const string HallOfFame = "SC_GetHallOfFameData AutoSend=false WorshipTime=0 LevelList=[] PowerList=[ {PlayerID=r40004 Name=Kai Job=1 Level=30 Power=50000 BeWorshipedTime=7 Message=Greetings FactionName=Clan Icon=20201 Color=3 Model=20001 vip=2} ]";

	// ---- 47 hall of fame: the top players shown, one worshipped.
	[Fact]
	public void HallOfFameWorship()
	{
		// The hall data is pushed before the screen opens.
		m_Game.Server.Push(HallOfFame);
		// Request 4866 gets success, with the target id copied from the request and no reward.
		m_Game.Server.Replies.Add(@"
on 4866
  SC_HallOfFameWorship Sucess=true TargetID=$req.TargetID Reward=[]");
		// Waits until the pushed data is in UIHallOfFameManage.
		Assert.True(m_Game.RunUntil(() => UIHallOfFameManage.m_PowerList.Count == 1), "hall of fame data");
		// The eShenBing entry of the other menu opens the hall of fame.
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eShenBing);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) != null), "hall of fame");
		UIPanel hall = GameFixture.Panel("ui/uihalloffame.xml");
		// Slot 0's name ends with the player's name.
		Assert.EndsWith("Kai", GameFixture.Text(hall, "name_0"));
		// Slot 0 shows the 7 worships from the data.
		Assert.Equal("7", GameFixture.Text(hall, "num_0"));

		int n = m_Game.Server.Received.Count;
		// Slot 0's like button sends request 4866.
		m_Game.Click(hall.GetObject("dianzan_0", UIObject.UIObjectType.Button));
		ReceivedRequest req = Sent(4866, n);
		Assert.NotNull(req);
		// The request names the player's id.
		Assert.Contains("TargetID=r40004", req.Fields);
		// One worship used after the reply.
		Assert.True(m_Game.RunUntil(() => UIHallOfFameManage.m_WorshipTime == 1), "worshipped");
		// The player's count goes from 7 to 8.
		Assert.Equal(8u, UIHallOfFameManage.m_PowerList[0].BeWorshipedTime);
		// The figure falls by one for each worship used: 4 after one here, and 3 after two in
		// HallOfFameSevenPlayers.
		Assert.Equal(string.Format(StringManager.GetString("HALLOFFAME_0"), 4), GameFixture.Text(hall, "dianzan"));

		// Closing the hall of fame.
		m_Game.Click(hall, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) == null), "closed");
	}

	// ---- 47 hall of fame: with seven top players the six slots show the first six, and a new
	// count of likes used shows on the open screen.
	[Fact]
	public void HallOfFameSevenPlayers()
	{
		// Seven players, r41001 to r41007, named P1 to P7. Each entry ends with a space so they
		// stay separate when joined.
		string players = string.Concat(Enumerable.Range(1, 7).Select(i => "{PlayerID=r4100" + i + " Name=P" + i + " Job=1 Level=30 Power=50000 BeWorshipedTime=0 Message=Hi FactionName=Clan Icon=20201 Color=3 Model=20001 vip=0} "));
		string data = "SC_GetHallOfFameData AutoSend=false WorshipTime=0 LevelList=[] PowerList=[ " + players + "]";
		// The seven-player data is pushed before the screen opens.
		m_Game.Server.Push(data);
		// All seven players are kept in the manager.
		Assert.True(m_Game.RunUntil(() => UIHallOfFameManage.m_PowerList.Count == 7), "hall of fame data");
		// The eShenBing entry opens the hall of fame.
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eShenBing);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) != null), "hall of fame");
		UIPanel hall = GameFixture.Panel("ui/uihalloffame.xml");
		// Slot 5, the last of six, shows P6; P7 has no slot.
		Assert.EndsWith("P6", GameFixture.Text(hall, "name_5"));
		// The same data again with 2 worships used, pushed while the screen is open.
		m_Game.Server.Push(data.Replace("WorshipTime=0", "WorshipTime=2"));
		// The open screen updates to 3.
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(hall, "dianzan") == string.Format(StringManager.GetString("HALLOFFAME_0"), 3)), "likes left");
		// Closing the hall of fame.
		m_Game.Click(hall, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) == null), "closed");
	}

	// ---- 47 hall of fame, ranking: an empty level ranking is asked for once and its tip shown.
	[Fact]
	public void RankingEmptyLevelListAskedOnce()
	{
		// The hall data is pushed before the screen opens.
		m_Game.Server.Push(HallOfFame);
		// Request 774 gets an empty sorted list, with the index copied from the request.
		m_Game.Server.Replies.Add(@"
on 774
  SC_GetSortData index=$req.index sortlist=[]");
		// Waits until the pushed data is in the manager.
		Assert.True(m_Game.RunUntil(() => UIHallOfFameManage.m_PowerList.Count == 1), "hall of fame data");
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eShenBing);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) != null), "hall of fame");
		UIPanel hall = GameFixture.Panel("ui/uihalloffame.xml");
		// The ranking button opens the ranking screen over the hall.
		m_Game.Click(hall, "paihang");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uihalloffamePaihangbang.xml") != null), "ranking");
		UIPanel rank = GameFixture.Panel("ui/uihalloffamePaihangbang.xml");
		// The mark is taken after the ranking's first frames, so only the level tap's requests are
		// counted.
		m_Game.Frames(10);
		int n = m_Game.Server.Received.Count;
		m_Game.Click(rank, "btnlevel");
		m_Game.Frames(30);
		// Thirty frames with an empty answer must bring exactly one 774, not a second ask.
		Assert.Single(m_Game.Server.Received.Skip(n), r => r.Id == 774);
		// The empty-list tip shows.
		Assert.True(rank.GetObject("paihangbangtips").m_bVisible, "empty-list tip");
		// Closing the ranking.
		m_Game.Click(rank, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFamePaiHangBang>.Instance(false) == null), "ranking closed");
		// Closing the hall of fame.
		m_Game.Click(hall, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) == null), "closed");
	}

	// ---- 46 another player: from the hall of fame, the player's line-up looked at.
	[Fact]
	public void ViewAnotherPlayer()
	{
		// The hall data is pushed before the screen opens.
		m_Game.Server.Push(HallOfFame);
		// Request 777 gets one partner at level 30 with maxhp 9000.
		m_Game.Server.Replies.Add(@"
on 777
  SC_LookPlayer dressid=0 name=Kai robot=false qilinglist=[] partnerlist=[
    {defineid=20201 level=30 tplevel=0 jxlevel=0 upcolorlevel=0 maxhp=9000 atk=800 def=300 mdef=200 equiplist=[] yflist=[]}
  ]");
		// Waits until the pushed data is in the manager.
		Assert.True(m_Game.RunUntil(() => UIHallOfFameManage.m_PowerList.Count == 1), "hall of fame data");
		// The eShenBing entry opens the hall of fame.
		m_Game.OpenOther(UIPopOtherMenu.MenuType.eShenBing);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) != null), "hall of fame");
		UIPanel hall = GameFixture.Panel("ui/uihalloffame.xml");
		int n = m_Game.Server.Received.Count;
		// Tapping slot 0's 3D model asks for that player's line-up with request 777.
		m_Game.Click(hall.GetObject("hallo_0", UIObject.UIObjectType.Object3D));
		ReceivedRequest req = Sent(777, n);
		Assert.NotNull(req);
		// The request carries the player's id.
		Assert.Contains("r40004", req.Fields);
		// The line-up screen opens from the 777 answer.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) != null), "line-up screen");
		UIPanel look = GameFixture.Panel("ui/uiplayer_formation.xml");
		Assert.Contains("Archer", GameFixture.Text(look, "role_name"));
		// Waits until the partner's model has a render object.
		Assert.True(m_Game.RunUntil(() => ((UIObject3D)look.GetObject("partner3d")).m_RenderInstance.GetRenderObject() != null), "the Archer's model");
		Assert.Equal("30", GameFixture.Text(look, "role_level"));
		// The first attribute shows the partner's maxhp.
		Assert.Equal("9000", GameFixture.Text(look, "txt_attr0"));

		// Closing the line-up.
		m_Game.Click(look, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) == null), "line-up closed");

		// The ranking over the hall: a row's player looked at, then the level tab and close.
		m_Game.Server.Replies.Add(@"
on 774
  SC_GetSortData index=$req.index sortlist=[ {playerid=r40004 name=Kai icon=20201 color=3 level=30 vip=2 power=50000 value=0 faction=Clan} ]");
		// The ranking opens over the hall.
		m_Game.Click(hall, "paihang");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uihalloffamePaihangbang.xml") != null), "ranking");
		UIPanel rank = GameFixture.Panel("ui/uihalloffamePaihangbang.xml");
		UIList rows = (UIList)rank.GetObject("paiHangList", UIObject.UIObjectType.List);
		// One row comes from the 774 answer.
		Assert.True(m_Game.RunUntil(() => rows.m_ListElement.Count == 1), "power rows");
		n = m_Game.Server.Received.Count;
		// Tapping the row's background looks that player up.
		m_Game.ClickRow(rows, 0, "nc_tankuangxinxibg0");
		// The lookup is again request 777 with the same id.
		Assert.Contains("r40004", Sent(777, n).Fields);
		// The line-up opens again, this time from the ranking.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) != null), "line-up from the ranking");
		// Closing the line-up.
		m_Game.Click(GameFixture.Panel("ui/uiplayer_formation.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) == null), "line-up closed again");
		n = m_Game.Server.Received.Count;
		m_Game.Click(rank, "btnlevel");
		// The level tab asks with index=1.
		Assert.Contains("index=1", Sent(774, n).Fields);
		// The open ranking's level list and its rows both hold the one entry.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFamePaiHangBang>.Instance(false).m_LevelList.Count == 1 && rows.m_ListElement.Count == 1), "level rows");
		// Closing the ranking.
		m_Game.Click(rank, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFamePaiHangBang>.Instance(false) == null), "ranking closed");
		// Closing the hall of fame.
		m_Game.Click(hall, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIHallOfFame>.Instance(false) == null), "closed");
	}

	// ---- 46 rankings: from the arena, the ranking list with each rank's reward and the player's own
	// rank; a row's player looked at.
	[Fact]
	public void ArenaRankingsShownAndPlayerViewed()
	{
		// Request 4609 gets the arena list, with the role at rank 12. Request 774 gets four ranked
		// players with index 3. Request 777 gets one partner at level 25 with maxhp 7000.
		m_Game.Server.Replies.Add(@"
on 4609
  SC_ArenaPlayerList List=[
    {Rank=11 PlayerID=p11 Robot=true Name=Alpha Level=20 Color=1 Model=20001 Power=5000}
    {Rank=12 PlayerID=r10001 Robot=false Name=Hero10001 Level=1 Color=1 Model=20001 Power=1000}
  ]
on 774
  SC_GetSortData index=3 sortlist=[
    {playerid=r40001 name=Kai icon=20201 color=3 level=30 vip=2 power=50000 value=1 faction=Clan}
    {playerid=r40002 name=Lin icon=20201 color=2 level=28 vip=1 power=40000 value=2 faction=Clan}
    {playerid=r40003 name=Bo icon=20202 color=2 level=27 vip=0 power=30000 value=3 faction=Clan}
    {playerid=r40004 name=Mei icon=20202 color=1 level=25 vip=0 power=20000 value=4 faction=Clan}
  ]
on 777
  SC_LookPlayer dressid=0 name=Mei robot=false qilinglist=[] partnerlist=[
    {defineid=20202 level=25 tplevel=0 jxlevel=0 upcolorlevel=0 maxhp=7000 atk=600 def=200 mdef=100 equiplist=[] yflist=[]}
  ]");
		// BattleModesTests.OpenMenu opens the arena through the star menu.
		BattleModesTests.OpenMenu(m_Game, UIStarMenu.MenuType.eJingji);
		UIPanel arena = GameFixture.Panel("ui/uiarena.xml");
		// Rank 12 is taken from the role's row in the 4609 answer.
		Assert.True(m_Game.RunUntil(() => ArenaManager.m_nCurRank == 12), "own rank");
		int n = m_Game.Server.Received.Count;
		// The arena's rank button asks for the rankings.
		m_Game.Click(arena, "btn_rank");
		ReceivedRequest req = Sent(774, n);
		Assert.NotNull(req);
		// Arena rankings are asked with index=3.
		Assert.Contains("index=3", req.Fields);
		// Waits for the rank screen and its four rows.
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uiarenarank.xml") != null && ((UIList)GameFixture.Panel("ui/uiarenarank.xml").GetObject("list_players")).m_ListElement.Count == 4), "rankings");
		UIPanel rank = GameFixture.Panel("ui/uiarenarank.xml");
		Assert.Contains("Kai", GameFixture.RowText(rank, "list_players", 0, "txt_name"));
		// The power column shows the player's power.
		Assert.Equal("50000", GameFixture.RowText(rank, "list_players", 0, "txt_atk"));
		// Rank 1's first reward shows 500.
		Assert.Equal("500", GameFixture.RowText(rank, "list_players", 0, "txt_reward1"));
		// The top three show a badge for their rank, the others the number.
		Assert.True(GameFixture.RowObject(rank, "list_players", 2, "image_rank").m_bVisible);
		Assert.False(GameFixture.RowObject(rank, "list_players", 2, "txt_rank").m_bVisible);
		Assert.False(GameFixture.RowObject(rank, "list_players", 3, "image_rank").m_bVisible);
		// Row 3 is rank 4, which shows its number.
		Assert.Equal("4", GameFixture.RowText(rank, "list_players", 3, "txt_rank"));
		// Rank 4's second reward shows 20000.
		Assert.Equal("20000", GameFixture.RowText(rank, "list_players", 3, "txt_reward2"));
		// The player's rank 12 is in the 11-50 band; the next band up ends at 10.
		Assert.Equal(StringManager.GetString("ARENA_CUR_RANK") + ": 12", GameFixture.Text(rank, "txt_cur_rank"));
		// The role's current reward, 100, is the one for rank 12's band.
		Assert.Equal("100", GameFixture.Text(rank, "txt_cur_reward1"));
		// The target rank shown is 10.
		Assert.Equal(StringManager.GetString("ARENA_TARGET_RANK") + ": 10", GameFixture.Text(rank, "txt_next_rank"));

		// Thirty frames run before a row's info button is tapped.
		m_Game.Frames(30);
		n = m_Game.Server.Received.Count;
		// Row 3's info button looks up that player.
		m_Game.Click(GameFixture.RowObject(rank, "list_players", 3, "btn_info"));
		req = Sent(777, n);
		Assert.NotNull(req);
		// Rank 4's player is r40004.
		Assert.Contains("guid=r40004", req.Fields);
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) != null), "line-up screen");
		UIPanel look = GameFixture.Panel("ui/uiplayer_formation.xml");
		// The level comes from the 777 answer.
		Assert.Equal("25", GameFixture.Text(look, "role_level"));
		// The first attribute shows the partner's maxhp.
		Assert.Equal("7000", GameFixture.Text(look, "txt_attr0"));

		// Closing the line-up.
		m_Game.Click(look, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIPlayerFormation>.Instance(false) == null), "line-up closed");
		// Closing the rankings.
		m_Game.Click(rank, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIArenaRank>.Instance(false) == null), "rankings closed");
		// Closing the arena goes back to the star menu, which is then closed too.
		m_Game.Click(arena, "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) != null), "star menu");
		// Closing the star menu.
		m_Game.Click(GameFixture.Panel("ui/uistarmenu.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIStarMenu>.Instance(false) == null), "closed");
	}

	// ---- 39 camp recruitment: from the recruit screen, the camp's draw and the hero it gave.
	[Fact]
	public void CampRecruitDraw()
	{
		// Gold and diamonds are set first.
		Money(10000, 100);
		// The two 1285 blocks answer in turn, the later one repeating. The 1322 draw returns one
		// hero and new camp info: lefttimes 10 becomes 9, chesttimes 2 becomes 3, and freetimes 1
		// becomes 0.
		m_Game.Server.Replies.Add(@"
on 1285
  SC_XBBaseInfo purpletimes=3 tenfirst=false xblist=[
    {pooltype=1 itemid=40006 num1=0 num10=0 cd=4000000000 maxcnt=5 curcnt=5}
    {pooltype=2 itemid=40007 num1=10 num10=90 cd=4000000000 maxcnt=1 curcnt=1}
  ]
on 1319
  SC_ZhaoJiangZhenYingInfo camp=1 zjrate=60 lefttimes=10 chesttimes=2 freetimes=1 chestitemid=0 oncecost=50
on 1322
  SC_ZhaoJiangZhenYing retlist=[ {id=20201 num=1} ]
  SC_ZhaoJiangZhenYingInfo camp=1 zjrate=60 lefttimes=9 chesttimes=3 freetimes=0 chestitemid=0 oncecost=50
on 1285
  SC_XBBaseInfo purpletimes=3 tenfirst=false xblist=[]");
		// The top bar's button opens the recruit screen.
		m_Game.Click(Top, "btnshangcheng");
		// Waits for the three recruit rows.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) != null && ((UIList)GameFixture.Panel("ui/uishop_partner.xml").GetObject("list_zhaomu")).m_ListElement.Count == 3), "recruit screen");
		// Thirty frames run before a row is tapped.
		m_Game.Frames(30);
		// Row 2 opens the camp screen.
		m_Game.Click(GameFixture.RowObject(GameFixture.Panel("ui/uishop_partner.xml"), "list_zhaomu", 2, "image_bg"));
		// "10/15" comes from lefttimes 10 in the 1319 answer; waiting for it means that answer has
		// been shown.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopCamp>.Instance(false) != null && GameFixture.Text(GameFixture.Panel("ui/uishop_camp.xml"), "txt_left_times") == "10/15"), "camp screen");
		UIPanel camp = GameFixture.Panel("ui/uishop_camp.xml");
		// The chest count "2/15" comes from chesttimes.
		Assert.Equal("2/15", GameFixture.Text(camp, "txt_pro_times"));
		// freetimes=1 makes the one-draw button read as free.
		Assert.Equal(StringManager.GetString("SHOP_XB_GET_FREE"), GameFixture.Text(camp, "txt_get_one"));

		int n = m_Game.Server.Received.Count;
		// The one-draw button.
		m_Game.Click(camp, "btn_get_one");
		// The draw goes out as request 1322.
		Assert.NotNull(Sent(1322, n));
		// The draw's answer opens the hero show.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartnerShow>.Instance(false) != null), "hero shown");
		// The show plays its effect and holds a moment; then a tap closes it.
		UIPanel show = GameFixture.Panel("ui/uishoppartnershow.xml");
		// Taps close every 20 frames for up to 15 wall-clock seconds, because the show takes a tap
		// only after its effect and pause.
		System.DateTime end = System.DateTime.Now.AddSeconds(15);
		while (IGameUI<UIShopPartnerShow>.Instance(false) != null && System.DateTime.Now < end)
		{
			m_Game.Click(show, "btnclose");
			m_Game.Frames(20);
		}
		// The loop can end by timeout, so the closed show is asserted here.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartnerShow>.Instance(false) == null), "hero show closed");
		UIPanel result = GameFixture.Panel("ui/uishop_camp_result.xml");
		// The result screen is open once the show has closed.
		Assert.NotNull(result);
		Assert.Contains("Archer", GameFixture.Text(result, "txt_name0"));
		Assert.Equal("x1", GameFixture.Text(result, "txt_num0"));
		// The new camp info from the 1322 reply lowers the left count to 9.
		Assert.True(m_Game.RunUntil(() => GameFixture.Text(camp, "txt_left_times") == "9/15"), "times after the draw");
		// A camp discount (activity 1400, desc "0.8") shows badge 8 on both screens, also where the
		// phone's locale writes decimals with a comma.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so "0.8" must still give badge 8 under that culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			// Activity type 1400 with desc "0.8" gives the camp discount.
			m_Game.Server.Push("SC_ActivityDataList activitylist=[ {id=3014 avttype=1400 IsNewAct=0 endtime=$TIME encendtime=$TIME desc=\"0.8\" liststrid=0 listitem=[]} ]");
			// The camp info is pushed again so both screens redraw with the discount.
			m_Game.Server.Push("SC_ZhaoJiangZhenYingInfo camp=1 zjrate=60 lefttimes=9 chesttimes=3 freetimes=0 chestitemid=0 oncecost=50");
			// Both badges must show, within a bound of 200.
			Assert.True(m_Game.RunUntil(() => result.GetObject("zhaomu_zhekou_zhe").m_bVisible && camp.GetObject("zhaomu_zhekou_zhe").m_bVisible, 200), "discount badge");
		}
		finally
		{
			// The culture is put back even if the wait fails.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		// The login's activity list is pushed again, so later tests do not see the discount.
		m_Game.Server.Push(System.Text.RegularExpressions.Regex.Match(m_Game.LoginReplies, "SC_ActivityDataList .*").Value);
		// Frames let the restored activity list apply.
		m_Game.Frames(30);
		// Closing the result screen.
		m_Game.Click(result, "btn_ok");
		// Waits until the result screen is gone.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopCampResult>.Instance(false) == null), "result closed");
		// At 15 of 15 the ready chest's effect shows in place of the chest; a tap opens it.
		m_Game.Server.Push("SC_ZhaoJiangZhenYingInfo camp=1 zjrate=60 lefttimes=9 chesttimes=15 freetimes=0 chestitemid=0 oncecost=50");
		// With chesttimes=15 the ready chest's effect becomes visible.
		Assert.True(m_Game.RunUntil(() => camp.GetObject("effect_box").m_bVisible), "chest ready");
		// Tapping the chest effect opens the chest screen.
		m_Game.Click(camp, "effect_box");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopCampBox>.Instance(false) != null), "chest opened");
		// Closing the chest screen.
		m_Game.Click(GameFixture.Panel("ui/uishop_camp_box.xml"), "btn_close");

		// Closing with draws left asks first; OK closes, back to the recruit screen.
		m_Game.Click(camp, "btn_close");
		// With draws left, the close button asks first.
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null), "close question");
		// btn0 is OK, so the camp screen closes.
		m_Game.Click(GameFixture.Panel("ui/uimessagebox.xml"), "btn0");
		// The recruit screen must still be open under the closed camp screen.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopCamp>.Instance(false) == null && IGameUI<UIShopPartner>.Instance(false) != null), "back to recruit screen");
		// Closing the recruit screen.
		m_Game.Click(GameFixture.Panel("ui/uishop_partner.xml"), "btnclose");
		// Waits until the recruit screen is gone.
		Assert.True(m_Game.RunUntil(() => IGameUI<UIShopPartner>.Instance(false) == null), "closed");
	}
}
