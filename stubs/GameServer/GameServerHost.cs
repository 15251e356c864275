// Stand-in for the game's login and game server: listens on 127.0.0.1, reads the client's packets,
// logs them and answers from the reply file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The server stand-in, usable in-process: Start(port, replies) listens on 127.0.0.1 (port 0 picks
/// a free one, see Port), every connection is read as Network.cs writes (int length + ushort
/// type header, body XORed with GaldevioPacket.Encrypt) and each request is logged and kept in
/// Received. Replies come from ServerReplies. Login and game server are the same listener.
/// </summary>
public sealed class GameServerHost : IDisposable
{
	//--------------------------------------------
	public const string HOST = "127.0.0.1";
	//--------------------------------------------
	/// <summary>Where log lines go (default: standard output).</summary>
	public Action<string> Log { get; set; } = Console.WriteLine;
	/// <summary>The port listened on (the one picked when Start was given 0).</summary>
	public int Port { get; private set; }
	/// <summary>The replies in use; may be swapped while running (their blocks are then used from the first again).</summary>
	public ServerReplies Replies
	{
		get { return m_Replies; }
		set { lock (m_Lock) { m_Replies = value; m_BlockUses.Clear(); } }
	}
	ServerReplies m_Replies;
	/// <summary>How many sent packets to log in full; longer ones are cut (0 = no limit).</summary>
	public int LogWidth { get; set; } = 600;
	//--------------------------------------------
	TcpListener m_Listener;
	Thread m_AcceptThread;
	readonly object m_Lock = new object();
	readonly List<Connection> m_Connections = new List<Connection>();
	readonly List<ReceivedRequest> m_Received = new List<ReceivedRequest>();
	readonly Dictionary<string, int> m_BlockUses = new Dictionary<string, int>();
	int m_nNextConnection = 0;
	volatile bool m_bRunning = false;
	//--------------------------------------------
	public void Start(int port, ServerReplies replies)
	{
		if (m_bRunning)
			throw new InvalidOperationException("already started");
		Replies = replies ?? new ServerReplies();
		lock (m_Lock)
		{
			m_Received.Clear();
			m_BlockUses.Clear();
		}
		m_Listener = new TcpListener(IPAddress.Parse(HOST), port);
		m_Listener.Start();
		Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		m_bRunning = true;
		m_AcceptThread = new Thread(AcceptLoop);
		m_AcceptThread.Name = "GameServer accept";
		m_AcceptThread.IsBackground = true;
		m_AcceptThread.Start();
		Write("listening on " + HOST + ":" + Port);
	}
	//--------------------------------------------
	public void Stop()
	{
		if (!m_bRunning)
			return;
		m_bRunning = false;
		m_Listener.Stop();
		Connection[] open;
		lock (m_Lock)
			open = m_Connections.ToArray();
		foreach (Connection c in open)
			c.Close();
		m_AcceptThread.Join(2000);
		Write("stopped");
	}
	//--------------------------------------------
	public void Dispose()
	{
		Stop();
	}
	//--------------------------------------------
	/// <summary>Every request received since Start, in order.</summary>
	public IReadOnlyList<ReceivedRequest> Received
	{
		get
		{
			lock (m_Lock)
				return m_Received.ToArray();
		}
	}
	//--------------------------------------------
	/// <summary>
	/// Waits for a request with this id, at index fromIndex of Received or later (pass
	/// Received.Count taken before an action to wait for a new one). Null on timeout.
	/// </summary>
	public ReceivedRequest WaitFor(int id, int timeoutMs = 10000, int fromIndex = 0)
	{
		DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
		lock (m_Lock)
		{
			while (true)
			{
				for (int i = fromIndex; i < m_Received.Count; ++i)
					if (m_Received[i].Id == id)
						return m_Received[i];
				int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (left <= 0)
					return null;
				Monitor.Wait(m_Lock, left);
			}
		}
	}
	//--------------------------------------------
	/// <summary>
	/// Sends packet lines (reply-file syntax, no 'on' line) to every open connection now. Gives the
	/// number of connections it was sent to.
	/// </summary>
	public int Push(string packetLines)
	{
		List<ServerReplies.Entry> entries = ServerReplies.ParseEntries(packetLines, "push");
		Connection[] open;
		lock (m_Lock)
			open = m_Connections.ToArray();
		foreach (Connection c in open)
			c.SendEntries(entries, null, "push");
		return open.Length;
	}
	//--------------------------------------------
	void AcceptLoop()
	{
		while (m_bRunning)
		{
			TcpClient client;
			try
			{
				client = m_Listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				break;
			}
			Connection c;
			lock (m_Lock)
			{
				c = new Connection(this, client, ++m_nNextConnection);
				m_Connections.Add(c);
			}
			c.Start();
		}
	}
	//--------------------------------------------
	void Write(string line)
	{
		Action<string> log = Log;
		if (log != null)
			log("[GameServer] " + line);
	}
	//--------------------------------------------
	string Cut(string s)
	{
		if (LogWidth > 0 && s.Length > LogWidth)
			return s.Substring(0, LogWidth) + " ...(" + s.Length + " chars)";
		return s;
	}
	//--------------------------------------------
	/// <summary>The next block for this key (id or "connect"): blocks are used in turn, the last repeats.</summary>
	ServerReplies.Block NextBlock(string key)
	{
		ServerReplies replies = Replies;
		List<ServerReplies.Block> blocks = replies == null ? null : replies.GetBlocks(key);
		if (blocks == null || blocks.Count == 0)
			return null;
		lock (m_Lock)
		{
			m_BlockUses.TryGetValue(key, out int used);
			m_BlockUses[key] = used + 1;
			return blocks[Math.Min(used, blocks.Count - 1)];
		}
	}
	//--------------------------------------------
	/// <summary>One client connection: a reading thread that answers each request.</summary>
	sealed class Connection
	{
		readonly GameServerHost m_Host;
		readonly TcpClient m_Client;
		readonly NetworkStream m_Stream;
		readonly int m_nNumber;
		readonly object m_SendLock = new object();
		Thread m_Thread;
		//--------------------------------------------
		internal Connection(GameServerHost host, TcpClient client, int number)
		{
			m_Host = host;
			m_Client = client;
			m_Client.NoDelay = true;
			m_Stream = client.GetStream();
			m_nNumber = number;
		}
		//--------------------------------------------
		internal void Start()
		{
			m_Thread = new Thread(Run);
			m_Thread.Name = "GameServer #" + m_nNumber;
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}
		//--------------------------------------------
		internal void Close()
		{
			try
			{
				m_Client.Close();
			}
			catch (Exception)
			{
			}
		}
		//--------------------------------------------
		void Write(string line)
		{
			m_Host.Write("#" + m_nNumber + " " + line);
		}
		//--------------------------------------------
		void Run()
		{
			Write("connected from " + m_Client.Client.RemoteEndPoint);
			try
			{
				ServerReplies.Block onConnect = m_Host.NextBlock("connect");
				if (onConnect != null)
					SendEntries(onConnect.m_Entries, null, "on connect");
				byte[] header = new byte[GaldevioPacket.GetHeaderLength()];
				while (m_Host.m_bRunning)
				{
					if (!ReadExactly(header, 0, header.Length))
						break;
					int type = 0, len = 0;
					if (!GaldevioPacket.ParseHeader(header, ref type, ref len) || len < header.Length)
					{
						Write("bad header: type " + type + " length " + len + "; closing");
						break;
					}
					byte[] data = new byte[len];
					Array.Copy(header, data, header.Length);
					if (!ReadExactly(data, header.Length, len - header.Length))
						break;
					GaldevioPacket packet = new GaldevioPacket(data);
					packet.ReadHeader();
					packet.Encrypt(packet.m_nLength);
					OnRequest(packet);
				}
			}
			catch (Exception e)
			{
				if (m_Host.m_bRunning)
					Write("connection error: " + e.Message);
			}
			Close();
			lock (m_Host.m_Lock)
				m_Host.m_Connections.Remove(this);
			Write("closed");
		}
		//--------------------------------------------
		bool ReadExactly(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int n = m_Stream.Read(buffer, offset, count);
				if (n <= 0)
					return false;
				offset += n;
				count -= n;
			}
			return true;
		}
		//--------------------------------------------
		void OnRequest(GaldevioPacket packet)
		{
			int id = packet.m_nType;
			int bodyLength = packet.m_nLength - GaldevioPacket.GetHeaderLength();
			byte[] body = new byte[bodyLength];
			Array.Copy(packet.GetBytes(), GaldevioPacket.GetHeaderLength(), body, 0, bodyLength);
			ISerializePacket request = PacketCatalog.Decode(packet, out string note);
			ReceivedRequest r = new ReceivedRequest(m_nNumber, id, request, body, note);
			lock (m_Host.m_Lock)
			{
				m_Host.m_Received.Add(r);
				Monitor.PulseAll(m_Host.m_Lock);
			}
			Write("recv " + r);
			ServerReplies.Block block = m_Host.NextBlock(id.ToString());
			if (block == null)
			{
				Write("no reply for " + id);
				return;
			}
			SendEntries(block.m_Entries, request, "reply to " + id);
		}
		//--------------------------------------------
		internal void SendEntries(List<ServerReplies.Entry> entries, ISerializePacket request, string why)
		{
			foreach (ServerReplies.Entry e in entries)
			{
				GaldevioPacket w;
				ISerializePacket built;
				try
				{
					w = PacketCatalog.Build(e, s => PacketCatalog.Substitute(s, m_Host.Port, request, false), out built);
				}
				catch (FormatException ex)
				{
					Write("cannot send (" + why + "): " + ex.Message);
					continue;
				}
				string what = built != null
					? built.GetType().Name + " " + PacketCatalog.Dump(built)
					: ("raw " + string.Join(" ", e.m_RawValues.Select(v => PacketCatalog.Substitute(v.m_strText, m_Host.Port, request, false)))).TrimEnd();
				try
				{
					lock (m_SendLock)
						m_Stream.Write(w.GetBytes(), 0, w.m_Offset);
				}
				catch (Exception ex)
				{
					Write("send failed: " + ex.Message);
					return;
				}
				Write("send " + w.m_nType + " " + m_Host.Cut(what));
			}
		}
	}
}
