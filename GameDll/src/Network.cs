/*
 * Runs a TCP client for the game. A background thread opens the socket, reads length-prefixed
 * packets into a receive queue and drains a send queue. The main thread calls Update to hand
 * received packets to registered callbacks and to drive reconnection. Connect only records the
 * target and sets PostConnecting; the thread notices that state on its next 10 ms tick and runs
 * ConnectServer, which ends in Connected or Disconnected and clears both queues. One lock object
 * guards the queues and the cross-thread state changes, and Init must run once before any
 * connection can happen.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using System.Threading;
using System.Collections;

//-----------------------------------------------------------------

abstract class ISerializePacket
{
	//--------------------------------------------	
	public ISerializePacket (UInt16 cmd) { m_Command = cmd; }
	//--------------------------------------------	
	public UInt16 m_Command;
	//--------------------------------------------	
	abstract internal void Deserialize(GaldevioPacket packet);
	//--------------------------------------------
	abstract internal void Serialize(GaldevioPacket packet);
}

//-----------------------------------------------------------------
static class Network
{
	//--------------------------------------------
	internal enum EConnectState
	{
		/// <summary>
		/// Set by Connect from any thread, and the network thread reacts by rebuilding the socket.
		/// ConnectServer and the error paths never overwrite this state, so a Connect that arrives
		/// mid-connection forces another pass.
		/// </summary>
		PostConnecting,
		/// <summary>
		/// Held by ConnectServer while the blocking connect runs, so Update neither dispatches
		/// packets nor starts auto-connect.
		/// </summary>
		Connecting,
		/// <summary>
		/// Only in this state does Update dispatch packets and the thread read and write the
		/// socket.
		/// </summary>
		Connected,
		/// <summary>
		/// Initial state, also reached after a failed connect, a socket error or a Shutdown pass
		/// with no address; Update tries auto-connect only from here.
		/// </summary>
		Disconnected,
	};
	//--------------------------------------------	
	internal static EConnectState ConnectState = EConnectState.Disconnected;
	/// <summary>
	/// Read by ConnectServer; a null address or port 0, which Shutdown passes, closes the socket
	/// without opening a new one.
	/// </summary>
	internal static string m_strServerIP = null;
	internal static int m_nServerPort = 0;
	/// <summary>
	/// Set to true by Update on each auto-connect attempt; nothing in this class reads or clears
	/// it.
	/// </summary>
	internal static bool m_bReconnected = false;
	internal static bool m_bAutoConnect = false;
    internal static bool m_bSendedMessage = false;
    /// <summary>
    /// Reachability captured at Connect time; Update compares it once a second and shuts the
    /// connection down when it differs.
    /// </summary>
    internal static NetworkReachability m_CurNetwork;
	//--------------------------------------------	
	internal class ConnectIP
	{
		internal string m_strIP;
		internal int m_nPort;
		/// <summary>
		/// Marks an entry already picked in the current round of auto-connect attempts; Update
		/// clears every flag once all entries have been tried.
		/// </summary>
		internal bool m_bTried;
	};
	/// <summary>
	/// Candidate servers for auto-connect, tried from the end of the list toward the start.
	/// </summary>
	internal static List<ConnectIP> m_ListServer = new List<ConnectIP>();
	//--------------------------------------------
	internal enum CLIENT_ARENA_STAR_MESSAGE
	{
		SC_STAR_OCCUPYITEM = Wanfa_GaldevioPackt.Wanfa_SC_GainJinDi,
	};
	//-----------------------------------------------------------------
	private static Socket m_Socket = null;
	/// <summary>
	/// Filled by the network thread with packets that are not yet decrypted, and drained by Update
	/// on the main thread.
	/// </summary>
	private static Queue<GaldevioPacket> m_RecvQueue = new Queue<GaldevioPacket>();
	/// <summary>
	/// Filled by Send with serialized, encrypted packets and drained by the network thread.
	/// </summary>
	private static Queue<GaldevioPacket> m_SendQueue = new Queue<GaldevioPacket>();
	/// <summary>
	/// Guards both queues and cross-thread writes to ConnectState. Update holds it while callbacks
	/// run, so a slow callback also holds up the thread's enqueue and send steps.
	/// </summary>
	private static object m_PrivateLockObject = new object();
	//-----------------------------------------------------------------
	internal static void Init()
	{
		// A background thread does not keep the process alive; its loop has no exit condition.
		m_Thread = new Thread(NetworkThread);
		m_Thread.Name = "NetworkThread";
        m_Thread.IsBackground = true;
		m_Thread.Start();
	}
	//--------------------------------------------	
	internal static void Shutdown()
	{
		// A null address makes the network thread close the socket and settle in Disconnected; if
		// auto-connect is still on, the next Update can reconnect.
		Connect(null, 0);
	}
	//--------------------------------------------	
	internal static void StartAutoConnect()
	{
		m_bAutoConnect = true;
	}
	//--------------------------------------------	
	internal static void StopAutoConnect()
	{
		// Clearing the list also drops the tried flags, so a later StartAutoConnect needs fresh
		// AddAutoConnectIP calls.
		m_ListServer.Clear();
		m_bAutoConnect = false;
	}
	//--------------------------------------------
	internal static void AddAutoConnectIP(string strIP, int nPort)
	{
		ConnectIP c = new ConnectIP();
		c.m_strIP = strIP;
		c.m_nPort = nPort;
		c.m_bTried = false;
		m_ListServer.Add(c);
	}
	//--------------------------------------------	
	internal delegate void NetworkMessageCallBack(GaldevioPacket msg);
	/// <summary>
	/// Maps a boxed int command to its callback; keys must be int because Update looks handlers up
	/// through an int cast.
	/// </summary>
	internal static Hashtable m_MessageCallback = new Hashtable();
	//--------------------------------------------
	internal static void Register(int msg, NetworkMessageCallBack callback)
	{
		// A second registration for the same command replaces the first.
		m_MessageCallback[msg] = callback;
	}
	internal static void Register(uint msg, NetworkMessageCallBack callback)
	{
		// Casts to int so that uint and int registrations of the same number share one handler
		// slot.
		Register((int)msg, callback);
	}
	//--------------------------------------------	
	internal static void UnRegister(int msg)
	{
		m_MessageCallback.Remove(msg);
	}
	//--------------------------------------------
	internal static void Send(ISerializePacket msg)
	{
		lock (m_PrivateLockObject)	
		{
		    if (ConfigManager.m_UserData.m_bDebugEnable)
			    Debug.Log(string.Format("sending 0x{0:X4}", msg.m_Command));
			// Building, setting the header length and encrypting from m_Offset all happen under
			// the lock, so the thread never dequeues a half-built packet.
			GaldevioPacket packet = new GaldevioPacket(msg.m_Command);
			msg.Serialize(packet);
		    packet.SetHeadLength();
			packet.Encrypt(packet.m_Offset);
		    m_SendQueue.Enqueue(packet);
            m_bSendedMessage = true;
		}
	}
	//--------------------------------------------
	internal static void Connect(string ip, int port)
	{
		// Stored outside the lock; the network thread reads these in ConnectServer.
		m_strServerIP = ip;
		m_nServerPort = port;
		lock (m_PrivateLockObject)
		{
			ConnectState = EConnectState.PostConnecting;
            m_CurNetwork = Application.internetReachability;
            // The first reachability check comes one second after the connect request.
            m_fNextCheckTime = GameRoot.m_fTimeSinceGameStart + 1.0f;
		}
		if (ip != null)
			Debug.Log("Connect:" + ip + ":" + port +" internettype:"+m_CurNetwork);	
		else
			Debug.Log("Shutdown network");	
	}
	//--------------------------------------------	
	internal static void Update()
	{
		// While connected, this checks reachability and dispatches every queued packet; while
		// disconnected, it picks the next auto-connect address.
		if (ConnectState == EConnectState.Connected)	
		{	
			ReconnectManager.m_fAutoDisconnectTime = 0.0f;

            // Runs once per second of game time: a check at 10.0 s schedules the next one at 11.0
            // s.
            if (m_fNextCheckTime < GameRoot.m_fTimeSinceGameStart)
            {
                m_fNextCheckTime = GameRoot.m_fTimeSinceGameStart + 1.0f;
                if (m_CurNetwork != Application.internetReachability)
                {
                    Shutdown();
                    Debug.Log("internetReachability Network changed");
                }
            }
			lock (m_PrivateLockObject)	
			{
                if (m_RecvQueue.Count > 0)
                {
                    // Any received packet clears this flag, whatever its command.
                    UIButton.m_bSending = false;
                }

				while (m_RecvQueue.Count > 0)
				{
					GaldevioPacket packet = m_RecvQueue.Dequeue();
					// The header is parsed first so that the body can be passed through the same
					// Encrypt call Send uses, with the length the header gives.
					packet.ReadHeader();
					packet.Encrypt(packet.m_nLength);
					if (ConfigManager.m_UserData.m_bDebugEnable)
						Debug.Log(string.Format("recving 0x{0:X4}", packet.m_nType));
					NetworkMessageCallBack callback = (NetworkMessageCallBack)m_MessageCallback[(int)packet.m_nType];
					if (callback == null)
					{
						Debug.Log(string.Format("msg not process 0x{0:X4}", packet.m_nType));
						// A packet without a handler is dropped and Update returns at once;
						// packets still queued wait for the next Update.
						return;
					}
					try
					{
						// Exceptions from a handler are logged, and the loop goes on with the next
						// packet.
						callback(packet);
					}
					catch (Exception e)
					{
                        DebugRenderer.LogException(e.ToString());
					}
				}
			}
		}
		else
		if (ConnectState == EConnectState.Disconnected)
		{
			if (m_bAutoConnect)
			{
				m_bReconnected = true;
				string ip = null;
				int port = 0;
				// Scans from the end for the first untried entry. With the list [A, B], successive
				// disconnects try B, then A, then reset the flags and try B again.
				for (int i = m_ListServer.Count - 1; i >= 0; --i)
				{
					ConnectIP c = m_ListServer[i];
					if (c.m_bTried == false)
					{
						c.m_bTried = true;
                        ip = c.m_strIP;
                        port = c.m_nPort;
						break;
					}
				}
				// Every entry has been tried, so all flags are reset and a new round starts from
				// the last entry.
				if (ip == null)
				{
					for (int i = m_ListServer.Count - 1; i >= 0; --i)
					{
						ConnectIP c = m_ListServer[i];
						c.m_bTried = false;
					}
					for (int i = m_ListServer.Count - 1; i >= 0; --i)
					{
						ConnectIP c = m_ListServer[i];
						if (c.m_bTried == false)
						{
							c.m_bTried = true;
							ip = c.m_strIP;
							port = c.m_nPort;
							break;
						}
					}
				}
				// An empty list or empty address leaves the state Disconnected, so the scan
				// repeats on every Update.
				if (ip != null && ip.Length > 0)
				{
					Connect(ip, port);
				}
			}
		}
	}
	//--------------------------------------------	
	private static float m_fNextCheckTime = 0.0f;
    /// <summary>
    /// Set when a hostname (first character not a digit) is connected over IPv4, so the next
    /// ConnectServer tries IPv6 once before going back to IPv4.
    /// </summary>
    private static bool m_bNextIsIPV6 = false;
    //--------------------------------------------	
    private static string RecvAll(ref byte[] msgHeader, ref byte[] msgData, ref int nRecved, ref bool bWaiting)
	{
		SocketError errcode;
		
		// Reads in two phases across calls. While msgData is null it fills the fixed-size header;
		// once the header gives a longer length, it copies the header into msgData and continues
		// into the body in the same call. It returns null to carry on or an error string that
		// disconnects, and sets bWaiting when nothing more can be read now.
		if (msgData == null)
		{
			int recved = m_Socket.Receive(msgHeader, nRecved, msgHeader.Length - nRecved, 0, out errcode);

			if (recved < 0)
			{
				return "ReceiveHeader < 0";
			}
			// WouldBlock is expected on this non-blocking socket; any other non-success code is an
			// error.
			if (errcode != SocketError.Success && (int)errcode != (int)(SocketError.WouldBlock))
			{
				return "ReceiveHeader Failed";
			}
			// Zero bytes with Success means the peer closed, while zero with WouldBlock means no
			// data yet.
			if (recved == 0)
			{
				if (errcode == SocketError.Success)
					return "ReceiveHeader closed";
				bWaiting = true;
				return null;
			}
			nRecved = nRecved + recved;
			// If ParseHeader reports len equal to the header length plus 12, msgData gets len
			// bytes, the header is copied in and nRecved becomes the header length, leaving 12
			// bytes for the body phase.
			if (nRecved == msgHeader.Length)
			{
				int type = 0, len = 0;
				if (false == GaldevioPacket.ParseHeader(msgHeader, ref type, ref len))
					return "error ParseHeader type:" + type + "len:" + len;
				if (len < msgHeader.Length)
					return "error ParseHeader < msglen:" + len + "headerLength:" + msgHeader.Length;
				// A header-only packet is queued at once; its buffer is one byte longer than len.
				if (len == msgHeader.Length)
				{
					msgData = new byte[len + 1];
					Array.Copy(msgHeader, 0, msgData, 0, msgHeader.Length);
					GaldevioPacket packet = new GaldevioPacket(msgData);
					msgData = null;
					nRecved = 0;
					lock (m_PrivateLockObject)
					{
						m_RecvQueue.Enqueue(packet);
					}
				}
				else
				{
					msgData = new byte[len];
					Array.Copy(msgHeader, 0, msgData, 0, msgHeader.Length);
					nRecved = msgHeader.Length;
				}
			}
		}
		if (msgData != null)
		{
			int recved = m_Socket.Receive(msgData, nRecved, msgData.Length - nRecved, 0, out errcode);

			if (recved < 0)
			{
				return "ReceiveData < 0";
			}
			if (errcode != SocketError.Success && (int)errcode != (int)(SocketError.WouldBlock))
			{
				return "ReceiveData Failed";
			}
			if (recved == 0)
			{
				if (errcode == SocketError.Success)
					return "ReceiveData closed";
				bWaiting = true;
				return null;
			}
			nRecved = nRecved + recved;
			if (nRecved > msgData.Length)
			{
				return "ReceiveData IO error";
			}
			// A complete packet is queued, and the reset makes the next call start a new header.
			if (nRecved == msgData.Length)
			{
				GaldevioPacket packet = new GaldevioPacket(msgData);
				msgData = null;
				nRecved = 0;
				lock (m_PrivateLockObject)
				{
					m_RecvQueue.Enqueue(packet);
				}
			}
			else
			{
				// A partial body ends the read loop until the next tick.
				bWaiting = true;
			}
		}
		return null;
	}
	//--------------------------------------------
	private static string SendAll(GaldevioPacket msgSending, ref int nSended)
	{
		SocketError errcode;

		// Sends the unsent tail from nSended up to GetOffset. Partial sends are normal on a
		// non-blocking socket, and the caller retries with the updated count.
		int sended = m_Socket.Send(
			msgSending.GetBytes(), 
			nSended, 
			msgSending.GetOffset() - nSended, 
			0, out errcode);

		if (sended < 0)
		{
			return "SendData < 0";
		}
		if (errcode != SocketError.Success && (int)errcode != (int)(SocketError.WouldBlock))
		{
			return "SendData Failed";
		}
		nSended = nSended + sended; 
		if (nSended > msgSending.GetOffset())
		{
			return "SendData IO error";
		}
		return null;
	}
	//--------------------------------------------	
	private static Thread m_Thread;
	//--------------------------------------------
	private static void ConnectServer()
	{
		lock (m_PrivateLockObject)	
			ConnectState = EConnectState.Connecting;
		
		// The old socket is shut down and closed, and errors from closing are ignored because the
		// socket is discarded anyway.
		if (m_Socket != null)	
		{
			try
			{
				if (m_Socket.Connected)	
				{
					m_Socket.Shutdown(SocketShutdown.Both);
					m_Socket.Disconnect(false);
				}
				m_Socket.Close();
			}
			catch (Exception)
			{
			}
			m_Socket = null;
		}
		
		if (m_strServerIP != null && m_nServerPort != 0)
		{
			if (m_Socket == null)	
			{
				if(m_bNextIsIPV6)
				{
					m_bNextIsIPV6 = false;
					m_Socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
				}
				else
				{
					char c = m_strServerIP[0];
					if (c < '0' || c > '9')
					{
						m_bNextIsIPV6 = true;
					}
					m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				}
			}

			// The connect runs while the socket is still blocking, and only afterwards is it
			// switched to non-blocking for the read and send loops. A failure throws to
			// NetworkThread, which sets Disconnected.
			m_Socket.Connect(m_strServerIP, m_nServerPort);

			m_Socket.Blocking = false;
		}
		
		lock (m_PrivateLockObject)
		{
			// Cleared on every pass, so packets sent or received before or during a reconnect are
			// discarded.
			m_RecvQueue.Clear();
			m_SendQueue.Clear();
			// If Connect was called again during the blocking connect, PostConnecting is kept so
			// the thread runs another pass.
			if (ConnectState != EConnectState.PostConnecting)
			{
				if (m_Socket != null && m_Socket.Connected)
				{
					ConnectState = EConnectState.Connected;
					Debug.Log("Connect Success");
				}
				else
				{
					ConnectState = EConnectState.Disconnected;
				}
			}
		}
	}

	//--------------------------------------------
	private static void NetworkThread()
	{
		// Partial-read and partial-send progress live in these locals and carry over between
		// ticks; they are reset whenever a new connection starts.
		byte[] msgHeader = new byte[GaldevioPacket.GetHeaderLength()];
		byte[] msgData = null;
		int msgDataReceived = 0;
		GaldevioPacket msgSending = null;
        int sended = 0;

		while (true)
		{
			try
			{
				// Polls every 10 ms instead of blocking on the socket.
				Thread.Sleep(10);

				if (ConnectState == EConnectState.PostConnecting)
				{
					msgData = null;
					msgDataReceived = 0;
					msgSending = null;
					sended = 0;
					ConnectServer();
				}
				if (ConnectState == EConnectState.Connected)
				{
					string netErr = null;
					bool waiting = false;
					// Keeps reading until RecvAll reports an error or waiting, queueing every
					// complete packet already available.
					do
					{
						netErr = RecvAll(ref msgHeader, ref msgData, ref msgDataReceived, ref waiting);
					} while (netErr == null && waiting == false);

					if (netErr == null)
					{
						lock (m_PrivateLockObject)
						{
							// Finishes the current packet before taking the next, and a partial
							// send breaks out so the rest goes on the next tick. A 100-byte packet
							// that sends 60 bytes leaves sended at 60 and is completed with 40
							// more later.
							while (m_SendQueue.Count > 0 || msgSending != null)
							{
								if (msgSending != null)
								{
									netErr = SendAll(msgSending, ref sended);
									if (sended == msgSending.GetOffset())
									{
										msgSending = null;
									}
								}
								if (netErr == null && msgSending == null && m_SendQueue.Count > 0)
								{
									sended = 0;
									msgSending = m_SendQueue.Dequeue();
								}
								else
								{
									break;
								}
							}
						}
					}
					if (netErr != null)
					{
						Debug.LogError(netErr);
						lock (m_PrivateLockObject)
						{
							// An error never overrides a pending reconnect request.
							if (ConnectState != EConnectState.PostConnecting)
							{
								ConnectState = EConnectState.Disconnected;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, including a failed connect, is logged and handled like a socket
				// error, and the loop keeps running.
				Debug.LogError(e.Message + e.StackTrace);
				lock (m_PrivateLockObject)
				{
					if (ConnectState != EConnectState.PostConnecting)
					{
						ConnectState = EConnectState.Disconnected;
					}
				}
			}
		}
	}
}

//-----------------------------------------------------------------
