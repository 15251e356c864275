using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.galdevio.unitygame;
using UnityEngine;
using Xunit;

// The launcher's update job (the phone's branch), through Launcher itself: the Player's scene and native side, an
// update server on loopback (HttpListener, serving a folder the test fills), frames run by FrameLoop.
[Collection("DataPath")]
public class LauncherUpdateTests : IDisposable
{
	readonly string m_strRoot;
	readonly string m_strData;
	readonly string m_strInstall;
	readonly string m_strServer;
	readonly int m_nPort;
	readonly int m_nDeadPort;
	readonly HttpListener m_Http = new HttpListener();
	readonly List<string> m_Requests = new List<string>();
	readonly RuntimePlatform m_OldPlatform;
	Launcher m_Launcher;

	public LauncherUpdateTests()
	{
		FrameLoop.Reset();
		Launcher.m_pLoopInterface = null;
		m_strRoot = Path.Combine(Path.GetTempPath(), "launcher_update_" + Guid.NewGuid().ToString("N")) + "/";
		m_strData = m_strRoot + "data/";
		m_strInstall = m_strRoot + "install/";
		m_strServer = m_strRoot + "server/";
		Directory.CreateDirectory(m_strData);
		Directory.CreateDirectory(m_strInstall);
		Directory.CreateDirectory(m_strServer);

		m_nPort = FreePort();
		m_nDeadPort = FreePort();
		m_Http.Prefixes.Add("http://127.0.0.1:" + m_nPort + "/");
		m_Http.Start();
		Task.Run(Serve);

		AndroidClass.s_DataPath = m_strData;
		AndroidClass.s_InstallPath = m_strInstall;
		AndroidClass.s_UpdatePort = m_nPort;
		AndroidClass.s_HostIP = null;
		m_OldPlatform = Application.platform;
		Application.platform = RuntimePlatform.Android;
	}

	public void Dispose()
	{
		FrameLoop.Reset();
		Application.RegisterLogCallback(null);
		Application.platform = m_OldPlatform;
		Launcher.m_pLoopInterface = null;
		AndroidClass.s_HostIP = null;
		StopServer();
		try { Directory.Delete(m_strRoot, true); } catch (IOException) { }
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// The update server: each request's path (no query) is noted; a file of the server folder or 404. It stops
	// by itself after a minute.
	async Task Serve()
	{
		_ = Task.Delay(60000).ContinueWith(t => StopServer());
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = await m_Http.GetContextAsync(); }
			catch (Exception) { return; }
			string name = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
			lock (m_Requests) m_Requests.Add(name);
			string path = m_strServer + name;
			if (File.Exists(path))
			{
				byte[] bytes = File.ReadAllBytes(path);
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			else
				ctx.Response.StatusCode = 404;
			ctx.Response.Close();
		}
	}

	void StopServer()
	{
		lock (m_Http)
		{
			if (m_Http.IsListening)
				m_Http.Close();
		}
	}

	string[] Requests()
	{
		lock (m_Requests)
		{
			string[] r = m_Requests.ToArray();
			Array.Sort(r, StringComparer.Ordinal);
			return r;
		}
	}

	static void Write(string strPath, string strText)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(strPath));
		File.WriteAllText(strPath, strText);
	}

	// <server>/<name>_<crc>.zip holding the file as its single entry.
	void ServeZipped(string strName, string strCRC, byte[] bytes)
	{
		string path = m_strServer + strName + "_" + strCRC + ".zip";
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (Stream s = zip.CreateEntry(Path.GetFileName(strName)).Open())
			s.Write(bytes, 0, bytes.Length);
	}

	string ServerVersionText(string strVersion)
	{
		return "version:" + strVersion + "\r\nverview:1.2.9\r\nserver:127.0.0.1:" + m_nDeadPort + "\r\nnordenia:gz1209\r\ncdn:http://127.0.0.1:" + m_nPort + "/\r\n";
	}

	// The data path of an install that has run before: installer gz1209, its version and file list.
	void LocalInstall(string strVersion, string strFileList)
	{
		Write(m_strData + "initinfo.txt", "installer:gz1209\r\nguid:0");
		Write(m_strData + "localversion.txt", "version:" + strVersion + "\r\n");
		Write(m_strData + "localfilelist.txt", strFileList);
	}

	void StartLauncher()
	{
		Player.CreateScene();
		m_Launcher = GameObject.Find("Launcher").GetComponent<Launcher>();
	}

	object Field(object o, string strName)
	{
		return o.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	string State { get { return Field(m_Launcher, "m_eLauncherState").ToString(); } }
	string MessageBox { get { return (string)Field(Field(m_Launcher, "m_Render"), "m_strMessageBox"); } }

	// Frames until done() (checked after each frame) or the time runs out.
	static bool RunUntil(Func<bool> done, double seconds)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (DateTime.UtcNow < end)
		{
			FrameLoop.RunFrame();
			if (done())
				return true;
			Thread.Sleep(2);
		}
		return false;
	}

	// A tap on the launcher's OK button: pressed for one frame, released for the next (after a frame that lays out a
	// message box just set, placing its button).
	static void TapOK()
	{
		FrameLoop.RunFrame();
		Input.mousePosition = new Vector3(720, 154, 0);
		Input.SetMouseButton(0, true);
		FrameLoop.RunFrame();
		Input.SetMouseButton(0, false);
		FrameLoop.RunFrame();
	}

	[Fact]
	public void NewerVersionDownloadsTheChangedFilesThenLoadsGameDll()
	{
		// The game's own files come from the "APK" (the repo's GameDll/data) when the game asks for them.
		AndroidClass.s_InstallPath = Path.GetFullPath(Path.Combine(GameFixture.SourceDir(), "..", "..", "GameDll", "data")) + "/";
		byte[] dll = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameDll.dll"));
		byte[] csv = Encoding.UTF8.GetBytes("id,name\r\n1,a\r\n");
		LocalInstall("1209-01", "GameDll.dll:a1:100\r\nui/update_same.xml:5:9\r\nmap/update.map:7:3\r\n");
		Write(m_strData + "ui/update_same.xml", "<ui></ui>");
		Write(m_strData + "map/update.map", "old");

		string strFileList = "GameDll.dll:b2:" + dll.Length + "\r\nui/update_same.xml:5:9\r\nmap/update.map:8:4\r\nconfig/update_new.csv:c3:" + csv.Length + "\r\n";
		Write(m_strServer + "version.txt", ServerVersionText("1209-02"));
		using (ZipArchive zip = ZipFile.Open(m_strServer + "filelist_1209-02.zip", ZipArchiveMode.Create))
		using (StreamWriter w = new StreamWriter(zip.CreateEntry("filelist.txt").Open()))
			w.Write(strFileList);
		ServeZipped("GameDll.dll", "b2", dll);
		ServeZipped("ui/update_same.xml", "5", Encoding.UTF8.GetBytes("<ui></ui>"));
		ServeZipped("config/update_new.csv", "c3", csv);
		Write(m_strServer + "map/update.map_8.zip", "new!");  // not zipped: the launcher writes it as it comes

		StartLauncher();
		Assert.True(RunUntil(() => State == "EnsureUpdate" || State == "Error", 10), "state " + State);
		Assert.Equal("EnsureUpdate", State);
		TapOK();
		Assert.True(RunUntil(() => Launcher.m_pLoopInterface != null || State == "Error", 20), "state " + State);

		Assert.Equal(new[] { "GameDll.dll_b2.zip", "config/update_new.csv_c3.zip", "filelist_1209-02.zip", "map/update.map_8.zip", "version.txt" }, Requests());
		Assert.Equal(dll, File.ReadAllBytes(m_strData + "GameDll.dll"));
		Assert.Equal(csv, File.ReadAllBytes(m_strData + "config/update_new.csv"));
		Assert.Equal("new!", File.ReadAllText(m_strData + "map/update.map"));
		Assert.Equal(strFileList, File.ReadAllText(m_strData + "localfilelist.txt"));
		Assert.Equal(ServerVersionText("1209-02"), File.ReadAllText(m_strData + "localversion.txt"));
		Assert.False(File.Exists(m_strData + "download_temp.zip"));

		// MainLoop of the GameDll.dll read from the data path (loaded from bytes, so no file location), and its init
		// ran through: GameDllCallBack sits on the main camera.
		Assert.Equal("Complete", State);
		Assert.Equal("MainLoop", Launcher.m_pLoopInterface.GetType().FullName);
		Assert.Equal("GameDll", Launcher.m_pLoopInterface.GetType().Assembly.GetName().Name);
		Assert.Equal("", Launcher.m_pLoopInterface.GetType().Assembly.Location);
		Assert.NotNull(Camera.main.gameObject.GetComponent<GameDllCallBack>());
	}

	// The resource bundle (obbcount:2): asked for, both OBB files downloaded and unpacked at their paths, their file
	// list taken as the local one, then the update finds nothing to fetch and the game loads.
	[Fact]
	public void ResourceBundleOfTwoOBBFilesIsUnpackedThenTheGameLoads()
	{
		AndroidClass.s_InstallPath = Path.GetFullPath(Path.Combine(GameFixture.SourceDir(), "..", "..", "GameDll", "data")) + "/";
		byte[] dll = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameDll.dll"));
		LocalInstall("1209-01", "");
		string strFileList = "GameDll.dll:b2:" + dll.Length + "\r\nconfig/obb_new.csv:c3:9\r\n";
		Write(m_strServer + "version.txt", ServerVersionText("1209-02") + "obbcount:2\r\n");
		var obb = new[] { ("_obb/obb_gz1209_1.zip", "GameDll.dll", dll), ("_obb/obb_gz1209_2.zip", "config/obb_new.csv", Encoding.UTF8.GetBytes("id\r\n1\r\n2\r\n")),
			("_obb/obbfilelist_gz1209.zip", "obbfilelist.txt", Encoding.UTF8.GetBytes(strFileList)), ("filelist_1209-02.zip", "filelist.txt", Encoding.UTF8.GetBytes(strFileList)) };
		foreach (var (strZip, strName, bytes) in obb)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_strServer + strZip));
			using (ZipArchive zip = ZipFile.Open(m_strServer + strZip, ZipArchiveMode.Create))
			using (Stream s = zip.CreateEntry(strName).Open())
				s.Write(bytes, 0, bytes.Length);
		}

		StartLauncher();
		Assert.True(RunUntil(() => State == "EnsureOBB" || State == "Error", 10), "state " + State);
		LauncherString strings = new LauncherString();
		strings.Init();
		Assert.StartsWith(strings.GetString("ensure_obb"), MessageBox);
		TapOK();
		Assert.True(RunUntil(() => Launcher.m_pLoopInterface != null || State == "Error", 20), "state " + State);
		Assert.Equal(new[] { "_obb/obb_gz1209_1.zip", "_obb/obb_gz1209_2.zip", "_obb/obbfilelist_gz1209.zip", "filelist_1209-02.zip", "version.txt" }, Requests());
		Assert.Equal(dll, File.ReadAllBytes(m_strData + "GameDll.dll"));
		Assert.Equal("id\r\n1\r\n2\r\n", File.ReadAllText(m_strData + "config/obb_new.csv"));
		Assert.Equal(strFileList, File.ReadAllText(m_strData + "localfilelist.txt"));
		string[] marks = File.ReadAllLines(m_strData + "localobb.txt");
		Array.Sort(marks, StringComparer.Ordinal);
		Assert.Equal(new[] { "obb_gz1209_1.zip:2", "obb_gz1209_2.zip:2", "obblist:2" }, marks);
		Assert.Equal("Complete", State);
		Assert.Equal("MainLoop", Launcher.m_pLoopInterface.GetType().FullName);
	}

	[Fact]
	public void EqualVersionSkipsTheDownload()
	{
		LocalInstall("1209-02", "GameDll.dll:b2:4\r\n");
		Write(m_strServer + "version.txt", ServerVersionText("1209-02"));
		Write(m_strServer + "filelist_1209-02.zip", "");

		StartLauncher();
		// LoadingDll, and OnGUI moves on to RealLoadingDll in the same frame; the next frame would load the game.
		Assert.True(RunUntil(() => State == "LoadingDll" || State == "RealLoadingDll" || State == "Error", 10), "state " + State);
		Assert.Equal("RealLoadingDll", State);
		Assert.Equal(new[] { "version.txt" }, Requests());
		Assert.Equal("version:1209-02\r\n", File.ReadAllText(m_strData + "localversion.txt"));
		Assert.Equal("GameDll.dll:b2:4\r\n", File.ReadAllText(m_strData + "localfilelist.txt"));
	}

	[Fact]
	public void OlderServerVersionShowsTheErrorAndATapRetries()
	{
		LocalInstall("1209-02", "");
		Write(m_strServer + "version.txt", ServerVersionText("1209-01"));
		LauncherString strings = new LauncherString();
		strings.Init();

		StartLauncher();
		Assert.True(RunUntil(() => State == "Error", 10), "state " + State);
		Assert.Equal(strings.GetString("failed_download_version2") + "\r\n" + strings.GetString("download_retry"), MessageBox);
		Assert.Equal(new[] { "version.txt" }, Requests());

		TapOK();
		Assert.StartsWith("DownloadingVersionURL", State);
		Assert.True(RunUntil(() => State == "Error", 10), "state " + State);
		Assert.Equal(new[] { "version.txt", "version.txt" }, Requests());
	}

	[Fact]
	public void UnreachableServerFallsBackThroughTheURLs()
	{
		AndroidClass.s_UpdatePort = m_nDeadPort;

		// Each failed fetch logs the state it leaves ("state:…"): a refused connection can fail within the frame that
		// started it, so the state seen between frames may already be the next one.
		List<string> states = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("state:DownloadingVersion")) states.Add(text.Substring(6)); });

		// No HTTP-DNS answer (the Player's): url1 and url2 by their plain names, URL3 then URL4, round again.
		StartLauncher();
		RunUntil(() => states.Count >= 3, 10);
		Assert.Equal(new[] { "DownloadingVersionURL3", "DownloadingVersionURL4", "DownloadingVersionURL3" }, states.Take(3));

		// With an HTTP-DNS answer ("ip;ip2", the first taken; here with the port): it for url1, then for url2, then the
		// plain names, round again.
		FrameLoop.Reset();
		AndroidClass.s_HostIP = "127.0.0.1:" + m_nDeadPort + ";127.0.0.2";
		states.Clear();
		StartLauncher();
		RunUntil(() => states.Count >= 5, 10);
		Assert.Equal(new[] { "DownloadingVersionURL1", "DownloadingVersionURL2", "DownloadingVersionURL3", "DownloadingVersionURL4", "DownloadingVersionURL1" }, states.Take(5));
		Assert.Empty(Requests());
	}

	[Fact]
	public void ChangedInstallerWipesTheDataFolderButUserdata()
	{
		Write(m_strData + "initinfo.txt", "installer:gz1100\r\nguid:old");
		Write(m_strData + "initguid.txt", "g");
		Write(m_strData + "localversion.txt", "version:1100-05\r\n");
		Write(m_strData + "localfilelist.txt", "GameDll.dll:1:2\r\n");
		Write(m_strData + "GameDll.dll", "MZ");
		Write(m_strData + "ui/login.xml", "<ui></ui>");
		Write(m_strData + "userdata/save.txt", "keep");
		Write(m_strInstall + "localversion.txt", "version:1209-01\r\n");

		StartLauncher();
		FrameLoop.RunFrame();

		Assert.False(File.Exists(m_strData + "GameDll.dll"));
		Assert.False(Directory.Exists(m_strData + "ui"));
		Assert.Equal("keep", File.ReadAllText(m_strData + "userdata/save.txt"));
		Assert.Equal("g", File.ReadAllText(m_strData + "initguid.txt"));
		string strInitInfo = File.ReadAllText(m_strData + "initinfo.txt");
		Assert.StartsWith("installer:gz1209\r\nguid:", strInitInfo);
		Assert.NotEqual("installer:gz1209\r\nguid:old", strInitInfo);
		// the new install's own version comes out of the "APK"; it has no file list
		Assert.Equal("version:1209-01\r\n", File.ReadAllText(m_strData + "localversion.txt"));
		Assert.False(File.Exists(m_strData + "localfilelist.txt"));
		Assert.StartsWith("DownloadingVersionURL", State);
	}
}
