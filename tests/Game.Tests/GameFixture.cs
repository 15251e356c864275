using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The game and the launcher share static state (the engine stand-in, the data path): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the Player does (data folder, Main Camera, MainLoop.InitUpdate) against the game
// server stand-in on a loopback port, and logs a new account in to the main city. Tests then start
// from the main city and drive the screens with Input, frame by frame.
public class GameFixture : IDisposable
{
	public GameServerHost Server = new GameServerHost();
	public string DataPath;
	public string Repo;
	// The example reply file that takes a new account to the main city.
	public string LoginReplies;
	string m_strArea;

	public GameFixture()
	{
		// The Player finds the repository from the current folder (the test may be built elsewhere).
		Directory.SetCurrentDirectory(SourceDir() + "/../..");
		Repo = Player.FindRepoRoot();
		FrameLoop.Reset();
		string run = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N"));
		Player.Setup(new PlayerOptions { RunDir = run });
		Server.Log = s => { };
		LoginReplies = File.ReadAllText(Path.Combine(Repo, "stubs/GameServer/replies/login.txt"));
		Server.Start(0, ServerReplies.Parse(LoginReplies));
		DataPath = run.Replace('\\', '/') + "/data/";
		string version = DataPath + "version.txt";
		File.WriteAllText(version, Regex.Replace(File.ReadAllText(version), @"server:.*", "server:127.0.0.1:" + Server.Port));

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		PlatformCaller.Init();
		Launcher.m_Font = (Font)Resources.Load("font");
		new MainLoop().InitUpdate();
		Login("tester01", true);
	}

	public void Dispose()
	{
		Network.Shutdown();
		Server.Stop();
		FrameLoop.Reset();
	}

	internal static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string strFile = "")
	{
		return Path.GetDirectoryName(strFile);
	}

	// Runs frames until the condition holds; false after the frame budget.
	public bool RunUntil(Func<bool> cond, int nFrames = 900)
	{
		for (int i = 0; i < nFrames; i++)
		{
			if (cond())
				return true;
			FrameLoop.RunFrame();
			Thread.Sleep(10);
		}
		return cond();
	}

	// Back to the main city: each test starts there, whatever screens an earlier one left open (closed as
	// the game's own GameUIManager.ClearExcludeMain closes them).
	public void ToMainCity([System.Runtime.CompilerServices.CallerFilePath] string strArea = "")
	{
		// A new area logs out and in again (the game's own reset of its state), so that what one
		// area's tests pushed does not reach another's.
		if (m_strArea != null && m_strArea != strArea)
		{
			LoginManager.ShowLogin(true);
			Server.Replies = ServerReplies.Parse(LoginReplies);
			Login("tester01", true);
		}
		m_strArea = strArea;
		foreach (IGameUIController ui in GameUIManager.m_ListGameUI.ToArray())
			if (!(ui is MainBottom || ui is MainTop || ui is MainHead || ui is MainDirectionBar))
				ui.DestroyController();
		// and a panel left behind by a screen already closed
		foreach (UIPanel panel in UIManager.m_ListPanel.ToArray())
			if (panel.m_strFileName.StartsWith("ui/") && !panel.m_strFileName.StartsWith("ui/main_"))
				panel.Destroy();
		Frames(2);
	}

	public void Frames(int n)
	{
		RunUntil(() => false, n);
	}

	// A tap on a control: the mouse pressed over its centre for one frame, then released.
	internal void Click(UIPanel panel, string strName)
	{
		UIObject obj = panel.GetObject(strName);
		Assert.True(obj != null, "no control " + strName);
		Click(obj);
	}

	internal void Click(UIObject obj)
	{
		TapAt(obj.m_pOwner.m_fX + (obj.m_Rect.m_fLeft + obj.m_Rect.m_fRight) / 2f, obj.m_pOwner.m_fY + (obj.m_Rect.m_fTop + obj.m_Rect.m_fBottom) / 2f);
	}

	// A tap on a spot of the screen (UI units, from the top left), as on a screen's empty space.
	internal void TapAt(float fX, float fY)
	{
		Input.mousePosition = new Vector3(fX * UIManager.m_fUIToPixel, Screen.height - fY * UIManager.m_fUIToPixel, 0f);
		FrameLoop.RunFrame();
		Input.SetMouseButton(0, true);
		FrameLoop.RunFrame();
		Input.SetMouseButton(0, false);
		FrameLoop.RunFrame();
		FrameLoop.RunFrame();
	}

	// Result screens ignore taps until their count-up ends: taps every 0.1 s for up to 5 s.
	internal void TapUntil(Func<bool> cond, string what)
	{
		for (int i = 0; i < 50 && !cond(); i++)
		{
			TapAt(1275f, 715f);
			Thread.Sleep(100);
		}
		Assert.True(cond(), what);
	}

	// The open screen whose layout is this file, as the player sees it.
	internal static UIPanel Panel(string strFile)
	{
		return UIManager.m_ListPanel.Find(p => p.m_strFileName == strFile);
	}

	internal static string Text(UIPanel panel, string strName)
	{
		return ((UIText)panel.GetObject(strName, UIObject.UIObjectType.Text)).m_strText;
	}

	// Rows slide in when a list is filled; a tap lands once they rest.
	internal void Settle(UIList list)
	{
		Assert.True(RunUntil(() => list.m_ListElement.TrueForAll(e => e.m_fAnim == 0f)), "list rows settle");
	}

	// A control of a list row (of a list on a screen).
	internal static UIObject RowObject(UIList list, int nRow, string strName)
	{
		return list.m_ListElement[nRow].m_Collection.GetObject(strName, UIObject.UIObjectType.TypeMax);
	}

	internal static UIObject RowObject(UIPanel panel, string strList, int nRow, string strName)
	{
		return RowObject((UIList)panel.GetObject(strList, UIObject.UIObjectType.List), nRow, strName);
	}

	// The text a list row's text control shows.
	internal static string RowText(UIList list, int nRow, string strName)
	{
		return ((UIText)list.m_ListElement[nRow].m_Collection.GetObject(strName, UIObject.UIObjectType.Text)).m_strText;
	}

	internal static string RowText(UIPanel panel, string strList, int nRow, string strName)
	{
		return RowText((UIList)panel.GetObject(strList, UIObject.UIObjectType.List), nRow, strName);
	}

	// A tap on a control of a list row once the rows rest, the list scrolled first (as a player
	// drags it) when the control lies outside the visible part.
	internal void ClickRow(UIList list, int nRow, string strName)
	{
		Settle(list);
		UIObject obj = RowObject(list, nRow, strName);
		Assert.True(obj != null, "no row control " + strName);
		float fTop = obj.m_fInitY;
		for (int i = 0; i < nRow; i++)
			fTop += list.m_ListElement[i].m_fSize;
		if (fTop + obj.m_fHeight > list.m_fSliderValue + list.m_fListSize || fTop < list.m_fSliderValue)
		{
			list.m_Scroll.m_fSlider = Math.Max(0f, Math.Min(fTop - 10f, list.m_fElementSize - list.m_fListSize));
			Frames(1);
		}
		Click(obj);
	}

	// The bag keeps the items earlier tests pushed: a tap on the cell holding this one (on its icon,
	// or on another of the cell's controls).
	internal void ClickBagCell(UIList list, object item, string strName = "imgitemicon")
	{
		int nCell = Enumerable.Range(0, list.m_ListElement.Count * 4).First(c =>
			RowObject(list, c / 4, strName + c % 4).m_UserData == item);
		ClickRow(list, nCell / 4, strName + nCell % 4);
	}

	// The row and column (of four) whose visible text control strName+column shows strText.
	internal void FindCell(UIList list, string strName, string strText, out int nRow, out int nCol)
	{
		Settle(list);
		for (nRow = 0; nRow < list.m_ListElement.Count; nRow++)
			for (nCol = 0; nCol < 4; nCol++)
			{
				UIText text = RowObject(list, nRow, strName + nCol) as UIText;
				if (text != null && text.m_bVisible && text.m_strText.Contains(strText))
					return;
			}
		throw new Xunit.Sdk.XunitException("no cell shows " + strText);
	}

	// Shop hub → the exchange shop of this type, tapped in the hub's list; its goods once one row shows.
	internal UIList OpenExchangeShop(E_SHOP_TYPE type)
	{
		UIList types = (UIList)Panel("ui/uishop_main.xml").GetObject("list_shop_type");
		ClickRow(types, types.m_ListElement.FindIndex(e => (E_SHOP_TYPE)e.m_UserData == type), "btn_type");
		Assert.True(RunUntil(() => Panel("ui/uishopexchange.xml") != null), type + " shop");
		UIList goods = (UIList)Panel("ui/uishopexchange.xml").GetObject("list_goods");
		Assert.True(RunUntil(() => goods.m_ListElement.Count == 1), type + " goods");
		return goods;
	}

	// Main city → Other (MainBottom other) → the menu entry of this type, once the entries have flown in.
	internal void OpenOther(UIPopOtherMenu.MenuType type)
	{
		Click(Panel("ui/main_bottom.xml"), "other");
		Assert.True(RunUntil(() => Panel("ui/uipopmenuother.xml") != null), "other menu");
		Frames(30);
		Click(Panel("ui/uipopmenuother.xml"), "pop_other_" + (int)type);
	}

	// Closes the open screens through their close button until the main city shows alone.
	internal void CloseAllTo(params string[] layouts)
	{
		foreach (string strLayout in layouts)
		{
			UIPanel panel = Panel(strLayout);
			if (panel == null)
				continue;
			Click(panel, panel.GetObject("btnclose") != null ? "btnclose" : "btn_close");
			Frames(3);
		}
		Assert.True(RunUntil(() => UIManager.m_ListPanel.TrueForAll(p => p.m_strFileName == "namerender" || p.m_strFileName.StartsWith("ui/main_") || p.m_strFileName == "ui/ui_newopen.xml")), "back to the main city: " + string.Join(",", UIManager.m_ListPanel.ConvertAll(p => p.m_strFileName)));
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
	}

	// A tip (this text) queued or on show.
	internal static bool TipShown(string strText)
	{
		if (TipsManage.m_SystemTipsManageData.Exists(t => t.m_Content == strText))
			return true;
		UITipsMessage tips = IGameUI<UITipsMessage>.Instance(false);
		return tips != null && tips.m_showString.Contains(strText);
	}

	// The screens open, in the test's output.
	internal static void Dump(ITestOutputHelper output, string what)
	{
		output.WriteLine("== " + what + ": " + string.Join(", ", UIManager.m_ListPanel.Select(p => p.m_strFileName)));
	}

	// On the login screen, once connected: account and password typed, login tapped.
	public void TapLogin(string strUser)
	{
		Assert.True(RunUntil(() => IGameUI<LoginInput>.Instance(false) != null && Network.ConnectState == Network.EConnectState.Connected), "login screen");
		UIPanel input = Panel("ui/login_input.xml");
		((UIEdit)input.GetObject("username", UIObject.UIObjectType.Edit)).SetText(strUser);
		((UIEdit)input.GetObject("password", UIObject.UIObjectType.Edit)).SetText("secret01");
		Click(input, "btnlogin");
	}

	// From the login screen: account and password typed, login tapped, the server screen's enter
	// tapped; a new account then creates its role with the server's random name; until the main
	// city shows (or until the condition given).
	public void Login(string strUser, bool bNewRole, Func<bool> until = null)
	{
		TapLogin(strUser);
		Assert.True(RunUntil(() => IGameUI<LoginEnter>.Instance(false) != null), "server screen");
		Click(Panel("ui/login_enter.xml"), "btnentergame");
		if (bNewRole)
		{
			Assert.True(RunUntil(() => IGameUI<LoginCreateRole>.Instance(false) != null), "create role screen");
			UIPanel create = Panel("ui/login_createrole.xml");
			Click(create, "btnrandname");
			Assert.True(RunUntil(() => ((UIEdit)create.GetObject("editname", UIObject.UIObjectType.Edit)).m_strInput.Length > 0), "random name");
			Click(create, "btnentergame");
		}
		Assert.True(RunUntil(until ?? (() => IGameUI<MainTop>.Instance(false) != null && IGameUI<MainBottom>.Instance(false) != null && IGameUI<MainHead>.Instance(false) != null), 1800), "main city");
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
