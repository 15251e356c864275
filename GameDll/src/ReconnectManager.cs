/// <summary>
/// The connection to the game server chosen on the login screen (LoginEnter stores its id and
/// address, then shuts the login connection down). While no login server is being auto-connected,
/// a dropped or shut connection is opened again to that server, and once it is up the client asks
/// to enter the server (LoginManager.SendEnterServer). A failed attempt is retried every few
/// seconds; m_fAutoDisconnectTime counts the time without a connection.
/// </summary>
static class ReconnectManager
{
	const float RECONNECT_INTERVAL = 3.0f;

	internal static uint m_uGameServerID = 0;
	internal static string m_strIP = null;
	internal static int m_nPort = 0;
	internal static float m_fAutoDisconnectTime = 0.0f;

	static bool m_bWaitConnect = false;

	internal static void Init()
	{
		m_uGameServerID = 0;
		m_strIP = null;
		m_nPort = 0;
		m_fAutoDisconnectTime = 0.0f;
		m_bWaitConnect = false;
	}

	internal static void Update()
	{
		if (m_uGameServerID == 0 || m_strIP == null || m_strIP.Length == 0 || m_nPort == 0 || Network.m_bAutoConnect)
		{
			m_bWaitConnect = false;
			return;
		}

		if (Network.ConnectState == Network.EConnectState.Connected)
		{
			if (m_bWaitConnect)
			{
				m_bWaitConnect = false;
				LoginManager.SendEnterServer();
			}
		}
		else if (Network.ConnectState == Network.EConnectState.Disconnected)
		{
			m_fAutoDisconnectTime += GameRoot.m_fTimeSinceLastFrame;
			if (m_bWaitConnect == false || m_fAutoDisconnectTime >= RECONNECT_INTERVAL)
			{
				m_bWaitConnect = true;
				m_fAutoDisconnectTime = 0.0f;
				Network.Connect(m_strIP, m_nPort);
			}
		}
	}
}
