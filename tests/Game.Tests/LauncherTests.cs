/*
 * Tests the launcher's config, file-list, size-string and file-read helpers against files in a
 * fresh temporary folder. Each test installs that folder as PlatformCaller's static data path, so
 * every relative name resolves inside it.
 */
using System;
using System.IO;
using Xunit;

// The launcher's own jobs, through its classes, on files in a data folder of the test's own.
[Collection("DataPath")]
public class LauncherTests : IDisposable
{
	readonly string m_strDir;

	public LauncherTests()
	{
		// The trailing slash is needed because Write and the assertions join names to this path by
		// plain concatenation.
		m_strDir = Path.Combine(Path.GetTempPath(), "launcher_" + Guid.NewGuid().ToString("N")) + "/";
		Directory.CreateDirectory(m_strDir);
		// The data path is static and shared, so the "DataPath" collection keeps tests that set it
		// from running in parallel.
		PlatformCaller.m_strDataPath = m_strDir;
	}

	public void Dispose()
	{
		Directory.Delete(m_strDir, true);
	}

	void Write(string strName, string strText)
	{
		File.WriteAllText(m_strDir + strName, strText);
	}

	[Fact]
	public void ConfigReadsKeyValueLinesAndWritesBack()
	{
		Write("version.txt", "version:1-0-2\r\ncdn:http://127.0.0.1:8080/cdn/\r\nnokey\r\n:empty\r\nversion:1-0-3\r\n");
		LauncherConfig cfg = new LauncherConfig("version.txt");
		// split at the first ':', the last line of a key wins, lines with no key are skipped
		Assert.Equal("http://127.0.0.1:8080/cdn/", cfg.GetValue("cdn"));
		Assert.Equal("1-0-3", cfg.GetValue("version"));
		Assert.Equal(3, cfg.m_ListValue.Count);
		Assert.Null(cfg.GetValue("review"));

		cfg.SetValue("obblist", "2", true);
		// A fresh instance rereads the file, which shows that SetValue with true wrote the value
		// to disk.
		Assert.Equal("2", new LauncherConfig("version.txt").GetValue("obblist"));
	}

	[Fact]
	public void ConfigOfMissingFileIsEmpty()
	{
		LauncherConfig cfg = new LauncherConfig("initinfo.txt");
		Assert.Null(cfg.GetValue("installer"));
		cfg.SetValue("installer", "5", false);
		Assert.Equal("5", cfg.GetValue("installer"));
		// With false the value stays in memory only, so no file is created.
		Assert.False(File.Exists(m_strDir + "initinfo.txt"));
	}

	[Fact]
	public void FileListHoldsNewAndChangedFiles()
	{
		// "broken line" has no fields and is dropped; ui/ui.csv and same.txt match the local list
		// exactly, so they are not downloaded.
		Write("filelist.txt", "GameDll.dll:1a2b:100\r\nui/ui.csv:ff:20\r\nsame.txt:10:5\r\nsize.txt:10:6\r\nnew.xml:3:7\r\nbroken line\r\n");
		Write("localfilelist.txt", "GameDll.dll:1a2a:100\r\nui/ui.csv:ff:20\r\nsame.txt:10:5\r\nsize.txt:10:5\r\n");
		LauncherFileList list = new LauncherFileList("filelist.txt", "localfilelist.txt");
		// changed CRC, changed size and new name, in reverse server order
		Assert.Equal(new[] { "new.xml", "size.txt", "GameDll.dll" }, list.m_ListFileInfo.ConvertAll(f => f.m_strFileName).ToArray());
		// The CRC field is read as hex, so "1a2b" becomes 0x1a2b.
		Assert.Equal(0x1a2bu, list.m_ListFileInfo[2].m_uCRC);
		// 7 + 6 + 100 = 113, the sizes of the three listed files.
		Assert.Equal(113u, list.GetSize());

		list.WriteDownloaded(list.m_ListFileInfo[0].m_strLine);
		// The downloaded file's line is appended to the end of the local list.
		Assert.EndsWith("new.xml:3:7\r\n", File.ReadAllText(m_strDir + "localfilelist.txt"));
	}

	[Fact]
	public void FileListWithoutLocalListTakesAllAndWithoutServerListIsNull()
	{
		Write("filelist.txt", "a.txt:1:1\r\nb.txt:2:2\r\n");
		Assert.Equal(2, new LauncherFileList("filelist.txt", "localfilelist.txt").m_ListFileInfo.Count);
		// A missing server list gives null, not an empty list.
		Assert.Null(new LauncherFileList("missing.txt", "filelist.txt").m_ListFileInfo);
	}

	[Fact]
	public void SizeStringHalvesAndFormats()
	{
		LauncherString str = new LauncherString();
		str.Init();
		// The size is halved before formatting: 2048 shows as 1.00KB, and 3 halves to 1.5, which
		// shows as 2B.
		Assert.Equal("2B", str.GetSizeString(3));
		Assert.Equal("1.00KB", str.GetSizeString(2048));
		Assert.Equal("2.00MB", str.GetSizeString(4194304));
		Assert.Equal("New patch available. ", str.GetString("ensure_update"));
		Assert.Equal("no_such_key", str.GetString("no_such_key"));
	}

	[Fact]
	public void GetFileReadsPresentFileAndAnswersNullForMissing()
	{
		Write("GameDll.dll", "MZ");
		Assert.Equal(new byte[] { (byte)'M', (byte)'Z' }, PlatformCaller.GetFile("GameDll.dll"));
		Assert.Null(PlatformCaller.GetFile("nothing.dll", true));
		Write("empty.txt", "");
		// A zero-length file reads as null, the same as a missing one.
		Assert.Null(PlatformCaller.GetFile("empty.txt"));
	}
}
