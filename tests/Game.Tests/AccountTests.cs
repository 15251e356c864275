/*
 * Drives the logged-in game through its account and settings screens, one xUnit test per job, on
 * the GameFixture shared by the "Game" collection. Each test clicks named controls on panels found
 * by their XML file and waits with RunUntil. It then checks two things: the requests the scripted
 * server received, and the game's own static state. The log-out tests log in again at their end,
 * and other tests close or reset what they opened or changed, so the next test starts from the
 * same game.
 */
using System.IO;
using Xunit;

// The account and system jobs: profile rename, settings, log out, and the login server's refusals.
[Collection("Game")]
public class AccountTests
{
	/// <summary>
	/// One game is shared across the whole collection, so whatever a test leaves behind (settings,
	/// open panels, login state) reaches the tests after it.
	/// </summary>
	readonly GameFixture m_Game;

	public AccountTests(GameFixture game)
	{
		m_Game = game;
		// xUnit builds a new instance for each test, so every test starts by bringing the game
		// back to the main city, whatever the previous test left.
		m_Game.ToMainCity();
	}

	// Main city → Other → Settings.
	UIPanel OpenSettings()
	{
		m_Game.Click(GameFixture.Panel("ui/main_bottom.xml"), "other");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uipopmenuother.xml") != null, 60));
		m_Game.Frames(30);
		// The pop-up menu's buttons are named by the entry's enum value, so the settings button is
		// "pop_other_" followed by (int)MenuType.eSetting.
		m_Game.Click(GameFixture.Panel("ui/uipopmenuother.xml"), "pop_other_" + (int)UIPopOtherMenu.MenuType.eSetting);
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uisystemset.xml") != null, 60));
		return GameFixture.Panel("ui/uisystemset.xml");
	}

	// Settings → log out: back on the login screen with the login server's replies given here.
	void LogOut(string strReplies)
	{
		m_Game.Click(OpenSettings(), "zhuxiao");
		// The log-out is only complete once the login input exists and the main city's top bar is
		// gone.
		Assert.True(m_Game.RunUntil(() => IGameUI<LoginInput>.Instance(false) != null && IGameUI<MainTop>.Instance(false) == null, 120));
		// Replaces the scripted replies with the test's lines followed by the fixture's usual
		// login replies, so the later log-in still finds its normal answers.
		m_Game.Server.Replies = ServerReplies.Parse(strReplies + m_Game.LoginReplies);
	}

	[Fact]
	public void RenameShowsTheNewName()
	{
		// The reply echoes the requested name ($req.Name), so the name the game shows afterwards
		// comes from the server's answer to 1837.
		m_Game.Server.Replies.Add("on 1837\n  SC_Modify_PlayerName errorcode=0 msg=\"\" name=$req.Name");
		m_Game.Server.Push("SC_InventoryList operate=updateone items=[ {defineid=40312 count=1 cretime=0} ]");
		m_Game.Frames(5);

		m_Game.Click(GameFixture.Panel("ui/main_head.xml"), "iconhead");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIRoleInformation>.Instance(false) != null, 60));
		try
		{
			m_Game.Click(GameFixture.Panel("ui/uiroleinformation.xml"), "changename");
			UIPanel rename = GameFixture.Panel("ui/uichangename.xml");
			Assert.NotNull(rename);
			// The button must show resolved text rather than the raw string key.
			Assert.NotEqual("CHANGE_NAME", GameFixture.Text(rename, "sure_text"));
			((UIEdit)rename.GetObject("message", UIObject.UIObjectType.Edit)).SetText(" NewName1 ");
			m_Game.Frames(3);
			m_Game.Click(rename, "sure");

			Assert.Equal("NewName1", ((CS_Modify_PlayerName)m_Game.Server.WaitFor(1837).Packet).Name);
			Assert.True(m_Game.RunUntil(() => RoleInfo.m_strName == "NewName1", 120));
			Assert.Null(GameFixture.Panel("ui/uichangename.xml"));
		}
		finally
		{
			// Runs even when an assert fails, so no later test starts with the rename or role
			// screens open.
			IGameUI<UIChangeName>.Close();
			IGameUI<UIRoleInformation>.Close();
		}
	}

	[Fact]
	public void EffectSettingIsSavedAndReadBack()
	{
		// The flag's prior value is kept so the test checks a toggle whichever way the shared
		// settings stood.
		bool bBefore = ConfigManager.m_UserData.m_bEnableAdvanceEffect;
		// the player count stored (7) is shown and kept while the slider is not touched
		ConfigManager.m_UserData.m_nRobotCount = 7;
		UIPanel settings = OpenSettings();
		m_Game.Frames(3);
		Assert.Equal("7", GameFixture.Text(settings, "pbplayer_txt"));
		Assert.DoesNotContain("KEFUZHONGXIN", GameFixture.Text(settings, "kefutext"));
		m_Game.Click(settings, "effectimg");
		m_Game.Click(settings, "closebtn");
		Assert.Null(GameFixture.Panel("ui/uisystemset.xml"));
		// Closing the settings writes userdata/common.config; with bBefore false the file must
		// contain "advanceeffect:true" (bool.ToString gives "True", hence ToLower).
		Assert.Contains("advanceeffect:" + (!bBefore).ToString().ToLower(), File.ReadAllText(m_Game.DataPath + "userdata/common.config"));

		// Reading the config again means the values checked below come from what was saved, not
		// from the fields set in memory.
		ConfigManager.ReadDefaultConfig();
		ConfigManager.Init();
		Assert.Equal(!bBefore, ConfigManager.m_UserData.m_bEnableAdvanceEffect);
		Assert.Equal(7, ConfigManager.m_UserData.m_nRobotCount);
		// The count is set to 15 afterwards because the shared game carries it into later tests.
		ConfigManager.m_UserData.m_nRobotCount = 15;
	}

	[Fact]
	public void WrongPasswordShowsTheServersMessage()
	{
		// The login answer (268) refuses with errcode 1, so the server's message box must appear
		// and the server-entry screen must never open.
		LogOut("on 268\n  PacketLoginResult errcode=1 errmsg=\"Wrong password\" openid=\"\" channelId=0 data=[]\n");
		m_Game.TapLogin("tester01");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null, 120));
		Assert.Null(IGameUI<LoginEnter>.Instance(false));
		IGameUI<UIMessageBox>.Close();

		// Logs in again so the shared game ends logged in.
		m_Game.Login("tester01", true);
	}

	[Fact]
	public void ServerInMaintenanceIsRefused()
	{
		// The login itself succeeds, but the only server listed has status 4, which the game must
		// refuse to enter.
		LogOut("on 268\n  PacketLoginResult errcode=0 errmsg=\"\" openid=o1 channelId=100 data=[]\n"
			+ "  Packet_SC_NewServerList slist=[ {id=1 serverName=Closed serverStatus=4 ip=\"\" port=0 openTime=0} ]\n"
			+ "  raw 272 u32:1 u32:10001 str:player10001 str:verify10001 i16:0 str: u32:1\n");
		m_Game.TapLogin("tester01");
		Assert.True(m_Game.RunUntil(() => IGameUI<LoginEnter>.Instance(false) != null, 120));
		m_Game.Click(GameFixture.Panel("ui/login_enter.xml"), "btnentergame");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uimessagebox.xml") != null, 60));
		// The entry screen stays open behind the box because the refusal keeps the player on it.
		Assert.NotNull(IGameUI<LoginEnter>.Instance(false));
		IGameUI<UIMessageBox>.Close();

		// The login screen is shown again before logging in, since the refused entry left the
		// player on the server-entry screen.
		LoginManager.ShowLogin(true);
		m_Game.Login("tester01", true);
	}

	[Fact]
	public void LoginNoticeAndMarqueeShow()
	{
		// title, state and text of each notice, '&'-separated
		m_Game.Server.Push("Packet_SC_LoginTips m_Content=\"Notice&new&Maintenance at five\"");
		Assert.True(m_Game.RunUntil(() => IGameUI<LoginTips>.Instance(false) != null), "login notice");
		UIList list = (UIList)GameFixture.Panel("ui/uilogintips.xml").GetObject("list", UIObject.UIObjectType.List);
		// The rows are filled after the panel opens, so the test waits for a row whose title is
		// "Notice", the first '&'-separated part of the pushed content.
		Assert.True(m_Game.RunUntil(() => list.m_ListElement.Exists(e => ((UIText)e.m_Collection.GetObject("title", UIObject.UIObjectType.Text))?.m_strText == "Notice"), 60), "notice row");
		m_Game.Click(GameFixture.Panel("ui/uilogintips.xml"), "btnclose");
		Assert.True(m_Game.RunUntil(() => IGameUI<LoginTips>.Instance(false) == null, 60), "notice closed");

		m_Game.Server.Push("SC_PlayerChatRespone channel=5 from=0 msg=\"A hero was recruited\"");
		Assert.True(m_Game.RunUntil(() => IGameUI<UIZouMaDengTips1>.Instance(false) != null), "marquee");
	}

	[Fact]
	public void RatingLinkReportsAndCloses()
	{
		m_Game.Server.Push("SC_FiveStar_PingJiaRet str=\"http://127.0.0.1/rate\"");
		Assert.True(m_Game.RunUntil(() => GameFixture.Panel("ui/uihaoping.xml") != null), "rating screen");
		// Only requests after this count are searched, so an earlier 840 cannot satisfy the wait
		// below.
		int from = m_Game.Server.Received.Count;
		m_Game.Click(GameFixture.Panel("ui/uihaoping.xml"), "button_pingjia");
		Assert.NotNull(m_Game.Server.WaitFor(840, 3000, from));
		// The rating screen closes once its report has been sent.
		Assert.Null(GameFixture.Panel("ui/uihaoping.xml"));
	}
}
