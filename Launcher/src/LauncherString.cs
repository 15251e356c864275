/*
 * Maps text keys to English launcher messages in a Hashtable filled by Init, and formats byte
 * counts for display. GetString falls back to the key itself, so an unknown key shows as its raw
 * name.
 */
using UnityEngine;
using System.Collections;

public class LauncherString
{
	private Hashtable m_String = new Hashtable();
	public LauncherString()
	{
	}
	
	/// <summary>
	/// Must run only once: Hashtable.Add throws ArgumentException for a key already present, so a
	/// second call fails at the first entry.
	/// </summary>
	public void Init()
	{
		m_String.Add("version_server", "Loading resources of the latest version");
		m_String.Add("download_version", "Accessing version info…");
		m_String.Add("download_retry", "Tap to retry");
		m_String.Add("failed_download_version", "Failed to access version info…");
		m_String.Add("failed_download_version2", "Failed to access info of the latest version…");
		m_String.Add("failed_remove_oldversion", "Failed to delete files of the old version");
		m_String.Add("download_obb", " Downloading resource bundle...");
		m_String.Add("download_obbfinal", " Dealing with resource bundle...");
		m_String.Add("failed_download_obb", " Fail to download");
		m_String.Add("download_filelist", "Downloading the update list...");
		m_String.Add("failed_download_filelist", "Failed to download the update list…");
		m_String.Add("failed_download_zip", "Download failed. Check your network.");
		m_String.Add("failed_extract_zip", "Failed to extract the file.");
		m_String.Add("ensure_obb", "Resource bundle needed to be downloaded:");
		m_String.Add("ensure_update", "New patch available. ");
		m_String.Add("ensure_wlan", "Not connected to WIFI. Do you want to continue? \nDownload: ");
		m_String.Add("ensure_installer", "Go to the App store to update the game.");
		m_String.Add("failed_delete_file", "Resources of the old version cannot be deleted.");
		m_String.Add("failed_create_file", "Failed to extract the file.");
		m_String.Add("entering_game", "Initializing…");



	}

	public string GetString(string strKey)
	{
		object ret = m_String[strKey];
		if (ret != null)
			return (string)ret;

		return strKey;
	}

	public string GetSizeString(uint nCurrSize)
	{
		// Halves the input, rounding up, before formatting; for example, 3001 becomes 1501.
		uint nNetCurrSize = (nCurrSize % 2 > 0) ? (nCurrSize/2 + 1) : (nCurrSize/2);
		// Units step by 1024 and print two decimals in the current culture. For example, 3000
		// halves to 1500 and prints 1.46KB, and 4194304 halves to 2097152 and prints 2.00MB.
		if (nNetCurrSize < 1024)
		{
			return nNetCurrSize + "B";
		}
		else if (nNetCurrSize < 1024 * 1024)
		{
			float fSize = ((float)nNetCurrSize)/1024;
			return fSize.ToString("F2") + "KB";
		}
		else
		{
			float fSize = ((float)nNetCurrSize)/(1024 * 1024);
			return fSize.ToString("F2") + "MB";
		}
	}
}
