// The start (stand-in for the Unity player): lays out the data folder, plays Unity's part (the scene and the frame loop)
// and hosts the phone's native side (AndroidClass.cs).
//
//   dotnet run --project stubs/Player -- [--android] [--frames N] [--fps N] [--run DIR] [--data DIR] [--gamedll FILE] [--update-port P] [--tap-ok] [--login USER]
//
//   --android      Application.platform = Android (the update job); default WindowsEditor
//   --frames N     run N frames, then quit (default: run until Application.Quit)
//   --fps N        frames per second (default 30)
//   --run DIR      the run folder (default <repo>/run/player/): Application.dataPath is DIR/Player_Data,
//                  pathconfig.txt is DIR/pathconfig.txt, the phone's install folder ("APK assets") DIR/install/
//   --data DIR     the data path (default DIR/data/ of the run folder)
//   --gamedll FILE the GameDll.dll to lay out (default: the newest GameDll/bin/**/GameDll.dll)
//   --update-port P  the update server's port on 127.0.0.1 (default: environment PLAYER_UPDATE_PORT, else 8080)
//   --tap-ok       while the launcher is up, the player taps its OK button once a second (mouse 720,154): the answer to
//                  its message boxes ("New patch available", an error's retry)
//   --login USER   the player logs in on the login screens as USER (a new account creates its role with a random name)
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class PlayerOptions
{
	public bool Android;
	public int Frames;
	public int Fps = 30;
	public string RunDir;
	public string DataPath;
	public string GameDll;
	public int UpdatePort;
	public bool TapOK;
	public string Login;
}

public static class Player
{
	public static int Main(string[] args)
	{
		PlayerOptions o = new PlayerOptions();
		string port = Environment.GetEnvironmentVariable("PLAYER_UPDATE_PORT");
		o.UpdatePort = port != null ? int.Parse(port) : 8080;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--android": o.Android = true; break;
				case "--frames": o.Frames = int.Parse(args[++i]); break;
				case "--fps": o.Fps = int.Parse(args[++i]); break;
				case "--run": o.RunDir = args[++i]; break;
				case "--data": o.DataPath = args[++i]; break;
				case "--gamedll": o.GameDll = args[++i]; break;
				case "--update-port": o.UpdatePort = int.Parse(args[++i]); break;
				case "--tap-ok": o.TapOK = true; break;
				case "--login": o.Login = args[++i]; break;
				default:
					Console.Error.WriteLine("unknown argument: " + args[i]);
					return 2;
			}
		}

		Setup(o);
		CreateScene();
		AutoLogin login = o.Login != null ? new AutoLogin(o.Login) : null;
		for (int n = 0; (o.Frames <= 0 || n < o.Frames) && !Application.quitRequested; n++)
		{
			if (o.TapOK)
				TapOK(n % Math.Max(o.Fps, 2));
			if (login != null)
				login.Frame();
			FrameLoop.RunFrames(1, o.Fps);
		}
		FrameLoop.ApplicationQuit();
		return 0;
	}

	// A tap on the launcher's OK button: pressed for frame 0 of each second, released for frame 1.
	static void TapOK(int frame)
	{
		if (frame == 0 && GameObject.Find("Launcher") != null)
		{
			Debug.Log("Player: tap OK");
			Input.mousePosition = new Vector3(720, 154, 0);
			Input.SetMouseButton(0, true);
		}
		else if (frame == 1)
			Input.SetMouseButton(0, false);
	}

	// The repository root: the first folder above this program (or the current folder) holding Game.sln.
	public static string FindRepoRoot()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
					return d.FullName;
		return Directory.GetCurrentDirectory();
	}

	// Lays out the folders and sets Application and the native side. Editor: GameDll/data and GameDll.dll go into the
	// data path. Android: they go into the install folder (the APK's assets), and the launcher extracts them on demand.
	public static void Setup(PlayerOptions o)
	{
		string repo = FindRepoRoot();
		string run = Path.GetFullPath(o.RunDir ?? Path.Combine(repo, "run", "player"));
		string data = Slash(Path.GetFullPath(o.DataPath ?? Path.Combine(run, "data")));
		string install = Slash(Path.Combine(run, "install"));
		Directory.CreateDirectory(data);
		Directory.CreateDirectory(install);

		string target = o.Android ? install : data;
		string dataSrc = Path.Combine(repo, "GameDll", "data");
		if (Directory.Exists(dataSrc))
			CopyTree(dataSrc, target);
		else
			Debug.Log("Player: no GameDll/data folder");
		string dll = o.GameDll ?? FindGameDll(repo);
		if (dll != null && File.Exists(dll))
		{
			File.Copy(dll, Path.Combine(target, "GameDll.dll"), true);
			Debug.Log("Player: GameDll.dll from " + dll + " into " + target);
		}
		else
			Debug.Log("Player: no GameDll.dll found (build GameDll/GameDll.csproj, or give --gamedll)");
		// The install's own version and (empty) file list: an update server with a newer version brings every file.
		if (o.Android && File.Exists(Path.Combine(dataSrc, "version.txt")))
		{
			File.Copy(Path.Combine(dataSrc, "version.txt"), install + "localversion.txt", true);
			File.WriteAllText(install + "localfilelist.txt", "");
		}

		Application.platform = o.Android ? RuntimePlatform.Android : RuntimePlatform.WindowsEditor;
		Application.dataPath = Path.Combine(run, "Player_Data").Replace('\\', '/');
		Application.streamingAssetsPath = Application.dataPath + "/StreamingAssets";
		Application.persistentDataPath = Path.Combine(run, "persistent").Replace('\\', '/');
		Application.temporaryCachePath = Path.Combine(run, "temp").Replace('\\', '/');
		Directory.CreateDirectory(Application.dataPath);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(run, "pathconfig.txt"), data + "\n");

		com.galdevio.unitygame.AndroidClass.s_DataPath = data;
		com.galdevio.unitygame.AndroidClass.s_InstallPath = install;
		com.galdevio.unitygame.AndroidClass.s_UpdatePort = o.UpdatePort;
		Debug.Log("Player: " + Application.platform + ", data path " + data + ", run folder " + run);
	}

	// The "Main Camera" (tag MainCamera, with a Camera) and a separate object with the Launcher.
	public static void CreateScene()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject launcher = new GameObject("Launcher");
		launcher.AddComponent<Launcher>();
	}

	static string FindGameDll(string repo)
	{
		string bin = Path.Combine(repo, "GameDll", "bin");
		if (!Directory.Exists(bin)) return null;
		return Directory.GetFiles(bin, "GameDll.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
	}

	static void CopyTree(string from, string to)
	{
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string dest = Path.Combine(to, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(dest));
			File.Copy(f, dest, true);
		}
	}

	static string Slash(string p)
	{
		p = p.Replace('\\', '/');
		return p.EndsWith("/") ? p : p + "/";
	}
}
