/*
 * Static hub for start-up, per-frame work and shared helpers. InitPlatform reads values from the
 * native side, InitResource loads the config files and then initialises the data managers, and
 * InitGame brings up events, input, UI, network and gameplay systems. Update and LateUpdate run
 * the per-frame work: LateUpdate samples frame time and FPS, ends a time scale set by ScaleTime,
 * may offer a low-FPS settings prompt, and then updates the subsystems in a fixed order. The rest
 * covers the exit confirmation flow, an MD5 hex helper, an easing curve and a small JSON string
 * builder.
 */
using UnityEngine;

using System;

using System.Text;
using System.Security.Cryptography;

static class GameRoot
{
	/// <summary>
	/// Set to 1 only by OnExitGameMessageBox when the first button is chosen; no code in this class
	/// clears it again.
	/// </summary>
	static public int m_nExiting = 0;
	/// <summary>
	/// Incremented once per Update call from a start of 1; as a uint it wraps to 0 after reaching
	/// its maximum.
	/// </summary>
	static public uint m_uGameFrame = 1;
    
    static public string m_strPlatformName = "";
    static public string m_strPackageName = "com.galdevio.editor";
    static public int m_nAvailMemory = 0;
    static public string m_strPlatformMessage = null;
    /// <summary>
    /// Difference between this LateUpdate's Time.time and the previous one, so it is scaled time
    /// and is 0 while Time.timeScale is 0.
    /// </summary>
    static public float m_fTimeSinceLastFrame = 0f;
    /// <summary>
    /// Holds Time.time as sampled at the latest LateUpdate, not a separately kept clock.
    /// </summary>
    static public float m_fTimeSinceGameStart = 0f;
    /// <summary>
    /// Recomputed only when more than 2 seconds have passed since the last sample, so it is an
    /// average over that window.
    /// </summary>
    static public float m_fFPS = 0f;
	static float m_fFPSLastTime = 0f;
	static float m_fFPSCount = 0f;
    /// <summary>
    /// 0 means no pending restore; otherwise the Time.time at which LateUpdate sets the time scale
    /// back to 1.
    /// </summary>
    static float m_fSpeedScaleEndTime = 0f;
	/// <summary>
	/// Time accumulated while every low-FPS condition in LateUpdate holds; reset to 0 as soon as
	/// any of them fails.
	/// </summary>
	static float m_checkFPSTime = 0;

    /// <summary>
    /// Falls back to "GALDEVIO" or "" when the native side returns nothing. Memory stays 0 if the
    /// value is missing or cannot be parsed.
    /// </summary>
    static public void InitPlatform()
    {
        m_strPlatformName = CallPlatform("PlatformName", null);
        if (m_strPlatformName == null || m_strPlatformName.Length == 0)
        {
            m_strPlatformName = "GALDEVIO";
        }
        m_strPackageName = CallPlatform("PackageName", null);
        if (m_strPackageName == null)
        {
            m_strPackageName = "";
        }
        
        m_nAvailMemory = 0;
        string strPacket = CallPlatform("AvailMemory", null);
        if (strPacket != null)
        {
            int.TryParse(strPacket, out m_nAvailMemory);
        }
    }

	static public void InitResource()
    {
        // Config files are loaded before any manager's Init runs.
        GameFile.LoadConfigFiles();
        {
            MainLoop.Log("ConfigManager.Init()");
            ConfigManager.Init();
            StringManager.Init();
            SceneManager.Init();
            AudioManager.Init();
            ResourceManager.Init();
            PayManager.Init();
            GuideManager.Init();
            RoleItem.Init();
            RoleInfo.Init();
            RoleDuplicate.Init();
            RolePartner.Init();
            TipsManage.Init();
            LoginTipsManager.Init();
            GameCommon.Init();
            TitleManager.Init();
            RobotManager.Init();
            ActivityManage.Init();
            XianshiManage.Init();
            WaidiruqinManage.Init();
            ArenaManager.Init();
            NpcManager.Init();

            UIAnimalsBattleManager.Init();
            AnimalsWorldBossManage.Init();
            UIEnergyBattleManager.Init();
            UIHallOfFameManage.Init();

            StarManage.Init();
            UIStarBattleManager.Init();

            EnergyManage.Init();
            DailyManage.Init();

            UIGetRewards.Init();
            UIEquipJingLianAnimation.Init();
            UIPetCLAnimation.Init();
            PetPartner.Init();
            ItemAllUpManage.Init();
            ItemGetWayManage.Init();
            ChatManage.Init();
            JewelryStoreManage.Init();
            MainCityManage.Init();

            RedEnvelopeManage.Init();
			//活动相关的
			ValentineDayManage.Init();
            OnLineLotteryManage.Init();

            AnimalsKuaFuBossManage.Init();
            
            //限时活动限时购
            ActivityLimitTimeToBuyManage.Init();
            //倒计时限时购
            BackBuyManage.Init();
        }
	}

	static public void InitGame()
	{
		EventManager.Initialize();
		InputManager.Initialize();
		UIManager.Initialize("ui/ui.xml");

        Network.Init();
        ReconnectManager.Init();
        BattleManager.Init();
        SuiLuanManager.Init();
        MissionManager.Init();
        ShopManager.Init();
        FriendManager.Init();
        MailManager.Init();
        RewardManager.Init();
        StarWarsManager.Init();
		ServiceWarManager.Init();
		
		EnterGameProcess.Init();
		FormationManager.Init();
        GuildManager.Init();
        UIObjectMove.Init();
        UIObjectWaver.Init();
        UIChatBattleManager.Init();
        // GuideManager.Init already ran in InitResource; this loads its config as a separate step.
        GuideManager.LoadConfig();
        HelpManage.Init();
        AngelStarManage.Init();
        BeStrongManager.Init();
        QmdjManager.Init();
        ZhenFaManager.Init();
        OffLineExpManage.Init();
        QlManager.Init();
        BiographyManager.Init();

        ModuleManager.Init();
        SysTemZouMaDengManage.Init();
        FashionManager.Init();
        TujianManager.Init();
    }

	static public void DeInitialize()
	{
		UIManager.DeInitialize();
	}

    static public uint GetPlatformUInt(string strMethodName)
    {
        uint nValue = 0;
        string strPacket = CallPlatform(strMethodName, null);
        // A null, empty or unparsable reply yields 0, e.g. "abc" gives 0 because TryParse writes 0
        // on failure.
        if (strPacket != null && strPacket.Length > 0)
        {
            uint.TryParse(strPacket, out nValue);
        }
        return nValue;
    }

    static public string GetPlatformString(string strMethodName)
    {
        string strPacket = CallPlatform(strMethodName, null);
        // Callers always get a string, "" when the native side returns null.
        if (strPacket == null)
        {
            strPacket = "";
        }
        return strPacket;
    }

    static public string CallPlatform(string strMethodName, string strParameter = null)
    {
        // Calls are logged on every platform except the iPhone player.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (strParameter != null)
            {
                MainLoop.Log("CallPlatform:" + strMethodName + " (" + strParameter + ")");
            }
            else
            {
                MainLoop.Log("CallPlatform:" + strMethodName + " (null)");
            }
        }
        // Cleared before every native call made through this method.
        m_strPlatformMessage = null;
        return PlatformCaller.CallPlatform(strMethodName, strParameter);
    }

	static public void OnPlatformMessageCallBackDelegate(string str)
	{
		// A reply starting with "debug" has those 5 characters stripped, so "debugabc" passes
		// "abc"; anything else goes through unchanged.
		if (str.StartsWith("debug"))
		{
			DebugStringProcess.OnString(str.Substring(5));
		}
		else
		{
			PlatformMessageProcess.OnString(str);
		}
	}

	static public void Update()
	{
		ResourceManager.Update();
		// Only counts frames; no timing is done here.
		m_uGameFrame++;

	}
	
	static void JumpToSet(int buttonIndex)
	{
		// Index 0 is the first button ("OK" in the low-FPS prompt); any other index does nothing.
		if (buttonIndex == 0)//点击了ok
		{
			IGameUI<SystemSet>.Instance(true);
		}
	}

	static public void LateUpdate()
	{
        m_fTimeSinceLastFrame = Time.time - m_fTimeSinceGameStart;
	    m_fTimeSinceGameStart = Time.time;

		m_fFPSCount++;
		// Example: 90 frames counted over a 2.5-second window gives m_fFPS = 36, then the window
		// restarts.
		float fTimeInterval = m_fTimeSinceGameStart - m_fFPSLastTime;
		if (fTimeInterval > 2f)
		{
			m_fFPS = m_fFPSCount / fTimeInterval;
			m_fFPSLastTime = m_fTimeSinceGameStart;
			m_fFPSCount = 0;
		}
        // Because Time.time is scaled, ScaleTime(0.5f, 2f) restores the scale after about 4 real
        // seconds.
        if (m_fSpeedScaleEndTime > 0 && m_fSpeedScaleEndTime < m_fTimeSinceGameStart)
        {
            Time.timeScale = 1f;
            m_fSpeedScaleEndTime = 0f;
        }



		// Setting IS_FPSLIMIT_OPENED once the prompt is shown makes this condition false on later
		// frames, so the prompt appears at most once while the flag stays set.
		if(!SystemSet.IS_FPSLIMIT_OPENED
			&& m_fFPS <= 15f//低于该值就认为卡
			&& ConfigManager.m_UserData.m_nRobotCount != 0
			&& IGameUI<MainTop>.Instance(false) != null//主城里才提示并且角色等级大于等于7（游戏中提示不太友好，会影响到玩家）
			&& RoleInfo.m_uLevel >= 7 && !GuideManager.ExistGuide())
		{
			m_checkFPSTime += m_fTimeSinceLastFrame;
			// More than 3 seconds of accumulated low-FPS time must pass before the prompt is
			// considered.
			if(m_checkFPSTime > 3)
			{
				if( SceneManager.m_CurMapConfig != null )
				{
					// The prompt is only offered on the map with ID 120.
					if( SceneManager.m_CurMapConfig.m_uMapID == 120 )
					{
						if( IGameUI<UIMessageBox>.Instance(false) == null && IGameUI<SystemSet>.Instance(false) == null )//已经提示了就不提示了
						{
							GameUIManager.ShowMainUI();
							SystemSet.IS_FPSLIMIT_OPENED = true;
							string strTips = StringManager.GetString("GOTOSET_TIP");
							string[] buttonFunctions = new string[2];
							buttonFunctions[0] = StringManager.GetString("OK");
							buttonFunctions[1] = StringManager.GetString("CANCEL");
							IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(strTips,buttonFunctions,JumpToSet,"",true,false,true);
						}
					}
				}
			}
		}
		else
		{
			m_checkFPSTime = 0;
		}

        Network.Update();
        ReconnectManager.Update();
		InputManager.Update();
		UIManager.UpdateInput();
		GameUIManager.Update();
		SceneManager.UpdateInput();
		EventManager.OnEvent(EventManager.EventType.Update);
		ObjectManager.Update();
        EffectManager.OnUpdate();
		GameUIManager.UpdateFullScreenUI();
		CameraManager.Update();
        UIManager.UpdateObject();
        RoleInfo.Update();
		TipsManage.OnUpdate();
        StarManage.OnUpdate();
		ActivityManage.OnUpdate();
		XianshiManage.OnUpdate();
        MissionManager.OnUpdate();
        AudioManager.Update();
        UIObjectMove.Update();
        UIObjectWaver.Update();
        TitleManager.Update();
        RobotManager.Update();
        UIGetRewards.Update();
        UIGetRewardsForDaLeTou.Update();
        UIEquipJingLianAnimation.Update();
        UIPetCLAnimation.Update();
        AnimalsWorldBossManage.Update();
        AngelStarManage.OnUpdate();
        NpcManager.Update();
        JewelryStoreManage.OnUpdate();
        ChatManage.OnUpdate();
        RedEnvelopeManage.OnUpdate();
        SysTemZouMaDengManage.OnUpdate();
		//限时活动商城
        OnLineLotteryManage.OnUpdate();

        AnimalsKuaFuBossManage.OnUpdate();

        ActivityLimitTimeToBuyManage.OnUpdate();

        BackBuyManage.OnUpdate();

        UIQiLingXiangQianBaoAnimation.OnUpdate();
    }

    static void OnExitGameMessageBox(int nIndex)
    {
        // Either button restores normal speed, undoing the freeze set by ExitGame.
        Time.timeScale = 1f;
        if (nIndex == 0)
        {
            m_nExiting = 1;
        }
    }

    static public void ExitGame()
    {
        string strTips = StringManager.GetString("EXITGAME_TIPS");
        string[] buttonFunctions = new string[2];
        buttonFunctions[0] = StringManager.GetString("YES");
        buttonFunctions[1] = StringManager.GetString("NO");
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(strTips,buttonFunctions,OnExitGameMessageBox,"",false,false,true);
        // Freezing Time.time also makes LateUpdate's frame delta 0 and holds any pending ScaleTime
        // end time until the dialog closes.
        Time.timeScale = 0f;
    }

    static public void TryExitGame()
    {
        string strMessage = CallPlatform("ExitSDK", null);
        // A null or "true" reply shows the game's own exit dialog; any other reply leaves exiting
        // to the native side.
        if (strMessage == null || strMessage == "true")
        {
            ExitGame();
        }
    }

    static public string GetMD5(string str)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] buffer = Encoding.Default.GetBytes(str);
        byte[] hash = md5.ComputeHash(buffer);
        string f = "";
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits (byte 10 gives "0a"), so a 16-byte hash
            // yields a 32-character string.
            f += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }

        return f;
    }

    static public void ScaleTime(float fScale, float fLength)
    {
        Time.timeScale = fScale;
        // The end time is measured from the last LateUpdate sample, not from the current
        // Time.time.
        m_fSpeedScaleEndTime = m_fTimeSinceGameStart + fLength;
    }

    static public float CurveValue(float fStart, float fEnd, float t)
    {
        // t of 1 or above returns fEnd exactly; t below 0 is not clamped.
        if (t >= 1f)
        {
            return fEnd;
        }

        // Hermite blend with both tangents 0, which eases in and out: from 0 to 10, t = 0.5 gives
        // 5 and t = 0.25 gives 1.5625.
        float tt = t * t;
        float ttt = t * t * t;
        float h1 = 2 * ttt - 3 * tt + 1;
        float h2 = ttt - 2 * tt + t;
        float h3 = -2 * ttt + 3 * tt;
        float h4 = ttt - tt;

        float m0 = 0.0f;
        float m1 = 0.0f;

        float f = h1 * fStart + h2 * m0 + h3 * fEnd + h4 * m1;
        return f;
    }

    static public void AddJson(ref string json, string strType, string strValue)
    {
        // A null json starts a new object; a non-null one gets a comma before the next pair.
        if (json == null)
        {
            json = "{";
        }
        else
        {
            json += ",";
        }
        // Every value is written as a quoted string with no escaping, e.g. two calls give
        // {"a":"1","b":"2"} after EndJson.
        json += "\"" + strType + "\":\"" + strValue + "\"";
    }

    static public void EndJson(ref string json)
    {
        // Only appends the closing brace, so at least one AddJson must come first to open the
        // object.
        json += "}";
    }
}
