// Stand-in for the game's login and game server: the console program.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// dotnet run --project stubs/GameServer -- &lt;port&gt; &lt;replyfile&gt;
/// Listens on 127.0.0.1:&lt;port&gt; until Ctrl+C or SIGTERM, logging every request and answering from the reply file.
/// dotnet run --project stubs/GameServer -- --describe &lt;id|class&gt;...  prints the packet classes' fields.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length >= 2 && args[0] == "--describe")
		{
			// The fields of the packet classes of an id, or of a class by name.
			for (int i = 1; i < args.Length; ++i)
				Console.Write(PacketCatalog.Describe(args[i]));
			return 0;
		}
		if (args.Length < 2 || !int.TryParse(args[0], out int port) || port < 0 || port > 65535)
		{
			Console.Error.WriteLine("usage: GameServer <port> <replyfile>");
			return 2;
		}
		ServerReplies replies;
		try
		{
			replies = ServerReplies.FromFile(args[1]);
		}
		catch (Exception e) when (e is FormatException || e is IOException)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		using (GameServerHost host = new GameServerHost())
		{
			host.LogWidth = 0;
			host.Start(port, replies);
			Console.WriteLine("[GameServer] replies from " + Path.GetFullPath(args[1]) + " for: " + string.Join(" ", replies.Keys));
			ManualResetEventSlim quit = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; quit.Set(); }))
				quit.Wait();
		}
		return 0;
	}
}
