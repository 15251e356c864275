/*
 * Static helpers that locate the launcher's data directory, read files from it and call native
 * platform code. Init sets m_strDataPath, which MakeFullPath, MakeCShapePath and GetFile depend
 * on, so it must run first. CallPlatform returns fixed answers in the Windows editor for a few
 * mapped names. On Android it calls a static Java method instead, and it returns null elsewhere or
 * on failure.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

public class PlatformCaller
{
	public static string m_strDataPath;
	/// <summary>
	/// Built lazily on the first lookup; both zip extraction names map to the same case.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, int> TryMapItem;

	static int GetMapItem(string m)
	{
		if (m == null)
			return -1;
		if (TryMapItem == null)
		{
			TryMapItem = new System.Collections.Generic.Dictionary<string, int>(5);
			TryMapItem.Add("InstallerConfig", 0);
			TryMapItem.Add("GetHostIP", 1);
			TryMapItem.Add("PlatformName", 2);
			TryMapItem.Add("ExtractZip", 3);
			TryMapItem.Add("ExtractZipAll", 3);
		}
		int val;
		if (TryMapItem.TryGetValue(m, out val))
			return val;
		else
			return -1;
	}

	
	public static void Init()
	{
		// Falls back to the first line of pathconfig.txt next to the data folder when the native
		// call returns nothing, which happens on every platform except Android; that read throws
		// if the file is missing.
		m_strDataPath = CallPlatform("DataPath",null);

		if (m_strDataPath == null || m_strDataPath.Length == 0)
		{
			StreamReader sr = new StreamReader(Application.dataPath + "/../pathconfig.txt");
			m_strDataPath = sr.ReadLine();
			sr.Close();
		}

		Debug.Log ("DataPath:" + m_strDataPath);
		//创建临时目录
		Directory.CreateDirectory(m_strDataPath);
	}
	
	public static string MakeFullPath(string strFileName)
	{
		return "file://" + m_strDataPath + strFileName;
	}
	
	/// <summary>
	/// Plain concatenation, so m_strDataPath must end with a separator for the result to be a valid
	/// path.
	/// </summary>
	public static string MakeCShapePath(string strFileName)
	{
		return m_strDataPath + strFileName;
	}
	
	/// <summary>
	/// Returns the whole file, or null when it is missing, empty or unreadable; bTryGetFile only
	/// silences the missing-file log. On iOS, a file absent from the data directory falls back to
	/// StreamingAssets. On Android, a missing file is first extracted through native code and then
	/// checked again.
	/// </summary>
	public static byte[] GetFile(string strFileName, bool bTryGetFile = false)
	{
		try
		{
			string strPath = MakeCShapePath(strFileName);
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				strPath = System.Uri.EscapeUriString (strPath);
				if (!File.Exists (strPath)) {
					strPath = System.Uri.EscapeUriString (Application.streamingAssetsPath + "/" + strFileName);
				}			
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				if (!File.Exists(strPath))
				{
					Debug.Log ("Extracting:"+strFileName);
					CallPlatform("Extract",strFileName);
				}
			}
			
			if (File.Exists(strPath))
			{
				FileStream fs = File.OpenRead(strPath);
				
				if (fs != null)
				{
					if (fs.Length > 0)
					{
						byte[] bytes = new byte[fs.Length];
						fs.Read(bytes,0,(int)fs.Length);
						fs.Close();
						return bytes;
					}
                    fs.Close();
				}
				
				Debug.LogError("GetFile failed:"+strPath);
			}
			else
			{
				if (!bTryGetFile)
					Debug.LogError("File not exists:"+strPath);
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError("GetFile Exception:" + e.Message + e.StackTrace);
		}
		return null;
	}
	
	/// <summary>
	/// Searches depth-first, checking the object itself before its children in order, and returns
	/// the first match or null.
	/// </summary>
	public static GameObject FindObjectRecursively(GameObject o, string strName)
	{
		if (o.name == strName)
		{
			return o;
		}
		
		foreach(Transform t in o.transform)
		{
			GameObject obj = FindObjectRecursively(t.gameObject, strName);
			if (obj != null)
			{
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Produces lowercase hex with two digits per byte, which is 32 characters for an MD5 hash.
	/// </summary>
	internal static string GetMD5(byte[] bytes)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();
		byte[] result = md5.ComputeHash (bytes);
		string tmp = string.Empty;
		for (int i = 0; i < result.Length; ++i)
		{
			tmp += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
		}  

		return tmp;
	}
	
	public static string CallPlatform(string strMethodName, string strParameter)
	{
		string strRet = null;
		// Editor-only fixed replies for mapped names; the zip case copies download_temp.zip from
		// the data directory to the given path, overwriting it. Unmapped names, or InstallerConfig
		// with an unknown key, fall through and return null.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			int id = GetMapItem(strMethodName);
			switch(id)
			{
			case 0://InstallerConfig
				if( strParameter == "url1" || strParameter == "url2")
					return "192.168.3.177";
				if( strParameter == "urlpath" )
					return "/version.txt";
				if( strParameter == "version" )
					return "gz1209";
				if( strParameter == "threadcount" )
					return "5";
				break;
			case 1://GetHostIP
				return "192.168.3.177";
			case 2://PlatformName
				return "nordenia";
			case 3://ExtractZip
				string src = PlatformCaller.MakeCShapePath("download_temp.zip");
				File.Copy(src, strParameter, true);
				return "true";
			}
		}
		
		try
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				// Calls the static method with the parameter only when it is non-null; any
				// exception is logged and null is returned.
				AndroidJavaObject activityClass = new AndroidJavaObject("com.galdevio.unitygame.AndroidClass");
				if (strParameter != null)
				{
					strRet = activityClass.CallStatic<string>(strMethodName,strParameter);
				}
				else
				{
					strRet = activityClass.CallStatic<string>(strMethodName);
				}
				activityClass = null;
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError ("CallPlatform:" + e.Message + e.StackTrace);
		}
		return strRet;
	}
	
}
