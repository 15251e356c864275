using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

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

	static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string strFile = "")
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
		float fX = (obj.m_pOwner.m_fX + (obj.m_Rect.m_fLeft + obj.m_Rect.m_fRight) / 2f) * UIManager.m_fUIToPixel;
		float fY = (obj.m_pOwner.m_fY + (obj.m_Rect.m_fTop + obj.m_Rect.m_fBottom) / 2f) * UIManager.m_fUIToPixel;
		Input.mousePosition = new Vector3(fX, Screen.height - fY, 0f);
		FrameLoop.RunFrame();
		Input.SetMouseButton(0, true);
		FrameLoop.RunFrame();
		Input.SetMouseButton(0, false);
		FrameLoop.RunFrame();
		FrameLoop.RunFrame();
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
	// tapped; a new account then creates its role with the server's random name.
	public void Login(string strUser, bool bNewRole)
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
		Assert.True(RunUntil(() => IGameUI<MainTop>.Instance(false) != null && IGameUI<MainBottom>.Instance(false) != null && IGameUI<MainHead>.Instance(false) != null, 1800), "main city");
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
