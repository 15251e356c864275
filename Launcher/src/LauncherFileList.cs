/*
 * Builds the list of files to fetch by comparing a server manifest with a local one, both read
 * through PlatformCaller.GetFile as "name:crc:size" lines. The constructor parses both and keeps
 * each server entry that is absent locally or differs in CRC or size. GetSize totals what remains,
 * and WriteDownloaded appends a raw entry line to a local list file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class LauncherFileList
{
	public class FileInfo
	{
		public string	m_strFileName;
		public uint		m_uCRC;
		public uint		m_uSize;
		/// <summary>
		/// The unparsed manifest line this entry was read from.
		/// </summary>
		public string	m_strLine;
	}

	/// <summary>
	/// Stays null when the server manifest is missing or empty, and GetSize needs it to be
	/// non-null.
	/// </summary>
	public List<FileInfo> m_ListFileInfo;
	public LauncherFileList(string strServerConfig, string strLocalConfig)
	{
		List<FileInfo> list_Listed = LoadConfig(strServerConfig);
		if (list_Listed == null)
		{
			return;
		}

		m_ListFileInfo = new List<FileInfo>();
		List<FileInfo> list_Downloaded = LoadConfig(strLocalConfig);
		if (list_Downloaded == null)
		{
			m_ListFileInfo.AddRange(list_Listed);
			return;
		}

		m_ListFileInfo = new List<FileInfo>();
		// Entries are added walking backward, so the result is in reverse manifest order. The
		// local scan also runs backward, so for a name listed twice locally the last line wins.
		// For example, server a:1F:10 against local a:1F:10 drops a, but against local a:20:10
		// keeps it.
		for (int i = list_Listed.Count - 1; i >= 0; i--)
		{
			FileInfo info_Listed = list_Listed[i];
			FileInfo info_Downloaded = null;
			for (int j = list_Downloaded.Count - 1; j >= 0; j--)
			{
				if (info_Listed.m_strFileName == list_Downloaded[j].m_strFileName)
				{
					info_Downloaded = list_Downloaded[j];
					break;
				}
			}

			if (info_Downloaded == null || info_Downloaded.m_uCRC != info_Listed.m_uCRC || info_Downloaded.m_uSize != info_Listed.m_uSize)
			{
				m_ListFileInfo.Add(info_Listed);
			}
		}
	}

	private List<FileInfo> LoadConfig(string strFileName)
	{
		byte[] bytes = PlatformCaller.GetFile(strFileName);
		if (bytes == null || bytes.Length == 0)
		{
			return null;
		}

		MemoryStream mstream = new MemoryStream(bytes);
		StreamReader reader = new StreamReader(mstream);
		if (reader == null)
		{
			return null;
		}

		List<FileInfo> list = new List<FileInfo>();
		while(!reader.EndOfStream)
		{
			string strLine = reader.ReadLine(); 
			// Lines without exactly three colon-separated fields are skipped, including those
			// whose name contains a colon.
			string[] strItemList = strLine.Split(new char[]{':'});
			if (strItemList.Length == 3)
			{
				FileInfo info = new FileInfo();
				info.m_strLine = strLine;
				info.m_strFileName = strItemList[0];
				// CRC is read as hex and size as decimal; a field that fails to parse leaves 0
				// instead of dropping the line.
				uint.TryParse(strItemList[1], System.Globalization.NumberStyles.HexNumber, null, out info.m_uCRC);
				uint.TryParse(strItemList[2], out info.m_uSize);
				list.Add(info);
			}
		}
		reader.Close();
        mstream.Close();
		return list;
	}

	public void WriteDownloaded(string strLine)
	{
		// Opens in append mode under the data path, creating the file if it is absent; each call
		// adds one CRLF-terminated line.
		StreamWriter writer_Local = new StreamWriter(PlatformCaller.MakeCShapePath("localfilelist.txt"), true);
		writer_Local.Write(strLine + "\r\n");
		writer_Local.Flush();
		writer_Local.Close();
	}

	public uint GetSize()
	{
		uint nSize = 0;
		for(int i = m_ListFileInfo.Count - 1; i >= 0; i--)
		{
			// The sum is a uint, so totals past 4 GiB wrap around.
			nSize += m_ListFileInfo[i].m_uSize;
		}
		
		return nSize;
	}
}
