/*
 * Runs the login screen and the first steps of logging in. ShowLogin and ShowReLogin both go
 * through ShowLoginScene, which shuts the network down, clears per-account state and the UI,
 * restarts auto-connect across the configured login servers, and restores the login background,
 * camera and music. SendLogin does not send at once: it stores the message and registers OnUpdate,
 * which sends it on the first frame the network is connected. If that takes more than 10 seconds,
 * a message box offers to retry or exit. SendEnterServer later sends the game-server login packet
 * with account ids and device details, and CloseLogin tears the login screen down.
 */
using System;
using UnityEngine;
static class LoginManager
{
	#region Internal Methods
	
	/// <summary>
	/// With bShowLoginUI false, the openlogin post and the platform call are skipped and only the
	/// big button is shown. With it true, any platform reply other than "true", null included,
	/// opens the account input UI instead.
	/// </summary>
	internal static void ShowLogin(bool bShowLoginUI = true)
	{
		ShowLoginScene();
		
		if (bShowLoginUI)
		{
			PostInfo.Post(PostInfo.EPostType.openlogin);
			//嵌入平台时，调用平台登录处理，否则显示账号输入界面
			if (GameRoot.CallPlatform("Login") != "true")
			{
				IGameUI<LoginInput>.Instance();
			}
			else
			{
				LoginBigButton pLoginBigButton = IGameUI<LoginBigButton>.Instance();
				pLoginBigButton.ShowButton(false);
			}
		}
		else
		{
			LoginBigButton pLoginBigButton = IGameUI<LoginBigButton>.Instance();
			pLoginBigButton.ShowButton(false);
		}
	}
	
	/// <summary>
	/// Same reset as ShowLogin, but the big button is shown with ShowButton(true).
	/// </summary>
	internal static void ShowReLogin()
	{
		ShowLoginScene();
		LoginBigButton pLoginBigButton = IGameUI<LoginBigButton>.Instance();
		pLoginBigButton.ShowButton(true);
	}
	
	/// <summary>
	/// Stores the message and starts the 10 second wait clock. OnUpdate, registered here, sends the
	/// message and then unregisters itself.
	/// </summary>
	internal static void SendLogin(string str)
	{
		m_str = str;
		m_fConnectTime = GameRoot.m_fTimeSinceGameStart;
		EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
	}

	internal static void SetLoginCamera()
	{
		CameraManager.SetOrthographic(4.2f, new Vector3(0, 0, -865), Quaternion.Euler(0, 0, 0));
	}
	
	/// <summary>
	/// Empties every per-account manager and puts the login camera back, so each return to the
	/// login screen starts from a blank state.
	/// </summary>
	internal static void ClearAll()
	{
		RobotManager.clearAllRobot();
		CGManager.Clear();
		RoleItem.Clear();
		RolePartner.Clear();
		FormationManager.Clear();
		ActivityManage.Clear();
		RoleDuplicate.Clear();
		ShopManager.Clear();
		UIHallOfFameManage.Clear();
		MailManager.Clear();
		StarManage.Clear();
		RewardManager.Clear();
		StarWarsManager.Clear();
		FriendManager.Clear();
		ObjectManager.DeleteAllObject();
		BattleManager.Clear();
		SetLoginCamera();
		RedEnvelopeManage.LoginClearRedEnvelope();
    }

	/// <summary>
	/// Gathers the ids kept by EnterGameProcess and ReconnectManager, plus device and screen
	/// details, into one packet for the game server.
	/// </summary>
	internal static void SendEnterServer()
	{
		Packet_LoginGame Packet = new Packet_LoginGame();
		Packet.m_LoginServerId = EnterGameProcess.m_uAppID;
		Packet.m_UserId = EnterGameProcess.m_uUserID;
		Packet.m_VerifyCode = EnterGameProcess.m_strVerifyCode;
		Packet.m_GsId = ReconnectManager.m_uGameServerID;
		Packet.m_MainVersion = 60100;
		Packet.m_PartnerVersion = ConfigManager.m_nResVersion;
		Packet.isReConnect = IGameUI<LoginEnter>.Instance(false) == null;
		Packet.loginChannel = EnterGameProcess.m_uChannelID;
		Packet.vuid = m_strOpenID;
		
		Packet.deviceId = GameRoot.CallPlatform("DeviceGUID");
		Packet.IDFA = "null";
		Packet.systemSoftware = SystemInfo.operatingSystem;
		Packet.systemHardware = SystemInfo.deviceModel;
		// Only local-area reachability is reported as "WIFI". Every other state, NotReachable
		// included, is reported as "SIM".
		Packet.network = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork? "WIFI" : "SIM";
		Packet.screenWidth = (uint)Screen.width;
		Packet.screenHight = (uint)Screen.height;
		Packet.density = (uint)Screen.dpi;
		Packet.cpuHardware = SystemInfo.processorType;
		Packet.memory =  (uint)SystemInfo.systemMemorySize;
		Packet.telecomOper = GameRoot.CallPlatform("SIMInfo");
		// Android sends 1; every other runtime platform, the editor included, sends 2.
		Packet.osTag = Application.platform == RuntimePlatform.Android? (byte)1 : (byte)2;
		Packet.packageName = GameRoot.m_strPackageName;

		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Packet.IDFA = GameRoot.CallPlatform("IDFA");
		}
		// Null or empty platform strings are replaced with the literal "null", so these three
		// fields are never sent empty.
		if (Packet.telecomOper == null  ||  Packet.telecomOper.Length == 0)
		{
			Packet.telecomOper = "null";
		}
		if (Packet.IDFA == null || Packet.IDFA.Length == 0)
		{
			Packet.IDFA = "null";
		}
		if (Packet.deviceId == null || Packet.deviceId.Length == 0)
		{
			Packet.deviceId = "null";
		}

		Network.Send(Packet);
	}

	/// <summary>
	/// Destroys the background found by its name, then unloads unused assets and runs a collection
	/// to release the login resources before the login UIs close.
	/// </summary>
	internal static void CloseLogin()
	{
		GameObject go = GameObject.Find("loginbg");
		if (go != null)
		{
			GameObject.DestroyImmediate(go);
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
		//登陆页面关闭后，镜头由于部分页面关闭事件，有可能会被修改,此处要重新修正
		Camera.main.orthographic = false;
		IGameUI<LoginInput>.Close();
		IGameUI<LoginEnter>.Close();
		IGameUI<LoginSelectServer>.Close();
		IGameUI<LoginBigButton>.Close();
	}

	#endregion Internal Methods
	
	#region Private Methods
	
	/// <summary>
	/// Shutdown and StopAutoConnect come before the server list is added again, so reconnection
	/// starts over with a fresh list. The map is reloaded only when one is loaded now.
	/// </summary>
	private static void ShowLoginScene()
	{
		Network.Shutdown();
		GameUIManager.Clear();
		GameUIManager.ClearAllSkipData();
		SceneManager.m_bRequestMain = false;
		if (SceneManager.m_CurMapConfig != null)
		{
			SceneManager.LoadMap(100);
		}
		
		UIButton.m_bSending = false;
		ClearAll();
		Network.StopAutoConnect();
		// The random offset rotates the server list. With 3 servers and nRandomBase 7, the start
		// index is 7 % 3 = 1, so servers are added in the order 1, 2, 0. With an empty list the
		// loop never runs, so no modulo by zero happens.
		int nRandomBase = UnityEngine.Random.Range(0, 1000);
		int nCount = ConfigManager.m_ListLoginServer.Count;

		for (int i = 0; i < nCount; ++i)
		{
			ConfigManager.LoginServerIPInfo sData = ConfigManager.m_ListLoginServer[(i + nRandomBase) % nCount];
			Network.AddAutoConnectIP(sData.m_strIP, sData.m_nPort);
		}
		Network.StartAutoConnect();
		
		// An existing background is reused. Otherwise the prefab is loaded and instantiated, then
		// renamed "loginbg" so that later Find calls in this method and in CloseLogin can locate
		// it.
		UnityEngine.Object pBG = GameObject.Find("loginbg");
		if (pBG == null)
		{
			pBG = Resources.Load("loginbg");
			pBG = UnityEngine.Object.Instantiate(pBG);
            pBG.name = "loginbg";
		}
		
		// The static flag is never reset, so the character offset is applied only once per
		// process, even when the background is created again later.
		if (pBG != null && !m_bAdjustScreenBG)
		{
			m_bAdjustScreenBG = true;
            Transform pObj0 = ((GameObject)pBG).transform.Find("juese1_anim");
            Transform pObj1 = ((GameObject)pBG).transform.Find("juese2_anim");
						
			if (pObj0 != null && pObj1 != null)
			{
				// This shifts the two characters by the width difference from 16:9. On a 4:3
				// screen, (1.778 − 1.333) × 9 × 0.5 = 2.0, so juese1 moves +2 on x and juese2
				// moves −2. On a 2:1 screen fDelta is −1.0, so they move apart. At 16:9 it is 0.
				float fDelta = (16.0f / 9.0f - (float)Screen.width / Screen.height) * 9.0f * 0.5f;
				pObj0.position = new Vector3(pObj0.position.x + fDelta, pObj0.position.y, pObj0.position.z);
				pObj1.position = new Vector3(pObj1.position.x - fDelta, pObj1.position.y, pObj1.position.z);
			}
		}

		SetLoginCamera();
		// Clearing m_str makes any OnUpdate still registered skip sending a stale login message.
		m_str = null;
		AudioManager.SetMusic(@"audio/yinyue_denglu.wav.audio");
	}
	
	/// <summary>
	/// Button 0 restarts the 10 second wait; OnUpdate is still registered because the timeout path
	/// does not unregister it. Any other button sets m_nExiting to 1.
	/// </summary>
	private static void ReconnnectCallBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
			m_fConnectTime = GameRoot.m_fTimeSinceGameStart;
		}
		else
		{
			GameRoot.m_nExiting = 1;
		}
	}
	
	/// <summary>
	/// m_fConnectTime of 0 means no wait is running, so after a timeout this does nothing each
	/// frame until the retry callback sets the clock again.
	/// </summary>
	private static void OnUpdate()
	{
		if (m_fConnectTime > 0 && m_str != null)
		{
			if (Network.ConnectState == Network.EConnectState.Connected)
			{
				Network.m_bReconnected = false;
				m_fConnectTime = 0;
				PacketJsonMessage pLoginPacket = new PacketJsonMessage();
				pLoginPacket.m_string = m_str;
				Network.Send(pLoginPacket);
				EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
			}
			else
			{
				if (GameRoot.m_fTimeSinceGameStart - m_fConnectTime > 10f)
				{
					m_fConnectTime = 0;

					string[] btnNames = new string[]{StringManager.GetString("LOGIN_RELOGIN"), StringManager.GetString("LOGIN_EXITGAME")};
					UIMessageBox sUIMessageBox = IGameUI<UIMessageBox>.Instance();
					sUIMessageBox.ShowMessageBox(StringManager.GetString("DISCONNECT_TIPS"), btnNames, ReconnnectCallBack, "", false, false, true);
				}
			}
		}
	}

	/// <summary>
	/// Guards the one-time character offset in ShowLoginScene.
	/// </summary>
	private static bool m_bAdjustScreenBG = false;
	
	#endregion Private Methods

	internal static string m_strOpenID = "";
	/// <summary>
	/// Game time at which the current connect wait began; 0 means no wait is running.
	/// </summary>
	internal static float m_fConnectTime = 0;
	/// <summary>
	/// Login message waiting to be sent by OnUpdate; null when none is pending.
	/// </summary>
	internal static string m_str;
}
