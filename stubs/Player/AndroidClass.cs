// Stand-in for the phone's native side (the Java class com.galdevio.unitygame.AndroidClass that PlatformCaller reaches
// through AndroidJavaObject on Android): one static method per CallPlatform name. Payment answers unpaid; login and
// analytics answer null.
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace com.galdevio.unitygame
{
	public static class AndroidClass
	{
		// Set by the Player.
		public static string s_DataPath;        // ends with '/'
		public static string s_InstallPath;     // the APK's assets, ends with '/'
		public static int s_UpdatePort = 8080;  // the update server on 127.0.0.1
		public static string s_Installer = "gz1209";
		public static string s_PlatformName = "nordenia";

		public static string DataPath() { return s_DataPath; }

		public static string InstallerConfig(string key)
		{
			switch (key)
			{
				case "url1":
				case "url2": return "127.0.0.1:" + s_UpdatePort;
				case "urlpath": return "/version.txt";
				case "version": return s_Installer;
				case "threadcount": return "5";
			}
			return null;
		}

		// The HTTP-DNS answer; null (no HTTP-DNS): the launcher then uses url1/url2 as they are.
		public static string s_HostIP;
		public static string GetHostIP(string host) { return s_HostIP; }
		public static string PlatformName() { return s_PlatformName; }
		public static string PackageName() { return null; }
		public static string AvailMemory() { return null; }
		public static string SplashImage() { return "false"; }

		// Copies a file of the APK's assets into the data path.
		public static string Extract(string name)
		{
			string from = s_InstallPath + name;
			if (!File.Exists(from)) return "false";
			Debug.Log("AndroidClass.Extract " + name);
			string to = s_DataPath + name;
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(from, to, true);
			return "true";
		}

		// The single entry of <data>download_temp.zip to the target path.
		public static string ExtractZip(string target)
		{
			try
			{
				using (ZipArchive zip = ZipFile.OpenRead(s_DataPath + "download_temp.zip"))
				{
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
						e.ExtractToFile(target, true);
						Debug.Log("AndroidClass.ExtractZip " + target);
						return "true";
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError("ExtractZip " + target + ": " + e.Message);
			}
			return "false";
		}

		// The whole of <data>download_temp.zip into the data path.
		public static string ExtractZipAll()
		{
			try
			{
				ZipFile.ExtractToDirectory(s_DataPath + "download_temp.zip", s_DataPath, true);
				Debug.Log("AndroidClass.ExtractZipAll");
				return "true";
			}
			catch (Exception e)
			{
				Debug.LogError("ExtractZipAll: " + e.Message);
			}
			return "false";
		}

		// null: the game shows its own account screen.
		public static string Login() { return null; }
		public static string DeviceGUID() { return null; }
		public static string SIMInfo() { return null; }
		public static string IDFA() { return null; }
		public static string ExitSDK() { return null; }

		// Unpaid.
		public static string MakeOrder(string json) { return null; }
		public static string Pay(string json) { return "false"; }
		public static string BluePay(string json) { return "false"; }

		public static string OpenURL(string url) { Debug.Log("AndroidClass.OpenURL " + url); return null; }

		// Analytics and SDK notices: nothing (Push and BuriedPoint are logged: they tell the launcher's steps).
		public static string Init() { return null; }
		public static string Clear() { return null; }
		public static string Push(string kv) { Debug.Log("AndroidClass.Push " + kv); return null; }
		public static string PostInfo() { return null; }
		public static string BuriedPoint(string point) { Debug.Log("AndroidClass.BuriedPoint " + point); return null; }
		public static string EnterServer() { return null; }
		public static string EnterGame(string json) { return null; }
		public static string CreateRole(string json) { return null; }
		public static string LevelUpdate(string json) { return null; }
		public static string InitPushSDK(string guid) { return null; }
		public static string Share() { return null; }
		public static string Invit() { return null; }
	}
}
