/*
 * Routes the login and game-entry server messages to handlers and keeps the login state they
 * share. Init registers each handler with Network by message id, so it must run before any of
 * these messages arrive. Account and registration replies store the open id, channel and login
 * messages or send a login event. Server-list replies fill ServerListParser and pick a default
 * server, and the verify reply either calls the platform or shows an error dialog. The init-data
 * reply fills RoleInfo, the enter or no-role replies close the login screens and load a map, and
 * OnEnterScene then builds the player object from RoleInfo.
 */
using System.Collections.Generic;

internal static class EnterGameProcess
{
    internal const uint m_MainVersion = 60100;
    internal const uint m_PartnerVersion = 10101;

    static internal uint m_uServerID = 0;
    internal static string m_strServerName;

    //AppID
    internal static uint m_uAppID;
    //userid
    internal static uint m_uUserID;
    internal static string m_strUserName;

    internal static string m_strVerifyCode;
    /// <summary>
    /// Set from the account login reply in MessageLoginResult.
    /// </summary>
    internal static uint m_uChannelID;
    /// <summary>
    /// Stays null until a successful account login reply arrives, and each success replaces it with
    /// a new list copied from the packet's data.
    /// </summary>
    internal static List<string> m_login_Msg = null;
    /// <summary>
    /// Codes read as the first int of the verify reply (message 514). Only OK, NoReconnect,
    /// VersionLimit and NoUserCache get their own handling in MessageLoginGameResult, and every
    /// other non-OK value is only logged.
    /// </summary>
    enum EUserVerifyResult
    {
        EUserVerifyResult_OK                     = 1,    // 成功
        EUserVerifyResult_NoUserCache            = 2,    // 无用户缓存
        EUserVerifyResult_VerifyCodeError        = 3,    // 校验码错误
        EUserVerifyResult_VersionLimit           = 4,    // 客户端版本太低，请升级
        EUserVerifyResult_LockedByGm             = 5,    // 被GM锁定
        EUserVerifyResult_Limit                  = 6,    // 该帐号被管理员设置为非白名单而禁止登陆游戏
        EUserVerifyResult_OtherRoleIn            = 7,    // 顶号反外挂，同时最多只能有一个角色在线
        EUserVerifyResult_ErrorArg               = 8,    // 参数错误
        EUserVerifyResult_Unknow                 = 9,    // 不知道为什么进不了服务器,请重启游戏
        EUserVerifyResult_InQueueFull            = 10,   // 服务器满，请排队
        EUserVerifyResult_NoChar                 = 11,   // 该帐号还没有角色
        EUserVerifyResult_NoReconnect            = 12,   // 断线重连失败，请重新登陆
    };

    internal static void Init()
    {
        //登录检测账号
        Network.Register(258, new Network.NetworkMessageCallBack(MessageLoginResult));
        //注册检测账号
        Network.Register(260, new Network.NetworkMessageCallBack(MessageRegisterResult));
        //进入游戏-服务器验证
        Network.Register(514, new Network.NetworkMessageCallBack(MessageLoginGameResult));
        //收到没有角色回复
        Network.Register(516, new Network.NetworkMessageCallBack(MessageNoRole));
        //收到排队成功的回复
        Network.Register(515, new Network.NetworkMessageCallBack(MessageLoginQueue));
        //被踢下线消息
        Network.Register(270, new Network.NetworkMessageCallBack(MessageKick));
        //接收角色个人信息
        Network.Register(768, new Network.NetworkMessageCallBack(MessageInitPlayerData));
        //登录游戏成功
        Network.Register(769, new Network.NetworkMessageCallBack(MessageEnterMain));
        //进入游戏 限制消息显示
        Network.Register(819, new Network.NetworkMessageCallBack(MessageEnterLimit));
        //新的服务器列表返回信息
        Network.Register(274, new Network.NetworkMessageCallBack(MessageNewServerList));
        //登录回复与服务器列表
        Network.Register(272, new Network.NetworkMessageCallBack(MessageReplyLogin));
        // Message 273 hands the whole packet to ServerListParser.ParseReplyLoginServer.
        Network.Register(273, new Network.NetworkMessageCallBack(MessageReplyLoginServer));
        //收到跳转URL消息
        Network.Register(839, new Network.NetworkMessageCallBack(OpenURLMessage));
    }
    internal static void Reset()
    {
    }

    internal static void OnEnterScene()
    {
        //创建角色或者跳转地图后，加载
        if (ObjectManager.m_RoleObject == null)
        {
            // The player object is built only while m_RoleObject is null, so later map changes
            // keep the existing object. If the scene has no "role" dummy, no object is made, but
            // the camera and robots below are still set up.
            SceneManager.Dummy DummyRole = SceneManager.GetDummy("role");
            if (DummyRole != null)
            {
                // The guid and name come from MessageInitPlayerData, so the init-data reply must
                // have arrived before the first scene enters.
                ObjectManager.m_RoleObject = ObjectManager.CreateObject(RoleInfo.m_strGuid, RoleInfo.m_strName, ObjectManager.ObjectType.Player, RoleInfo.m_uQuality);
                ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer = RoleInfo.m_uRenderID;
                ObjectManager.m_RoleObject.m_vipLevel = RoleInfo.m_uVipLevel;
                ObjectManager.m_RoleObject.m_chengHaoId = TitleManager.m_UesedTitleID;
                // Called after the vip level and title id are assigned so the name plate shows the
                // new values.
                ObjectManager.m_RoleObject.m_NameRender.UpdataeVipAndChengHao();
                ObjectManager.m_RoleObject.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID);
                // Called after the render id and effect level are set, so the render instance is
                // built with both.
                ObjectManager.m_RoleObject.m_ObjectRender.UpdateRenderInstance();
                ObjectManager.m_RoleObject.SetPosition(DummyRole.m_vPos);
                ObjectManager.m_RoleObject.SetRotation(DummyRole.m_qRot);                
            }
        }
        // Runs whether or not a player object was created just now.
        CameraManager.SetLookAt();
        RobotManager.LoadRobot();
    }

    //api登录检查
    static void MessageLoginResult(GaldevioPacket p)
    {
        PacketLoginResult Packet = new PacketLoginResult(p);
        // On a nonzero errcode the server's message is shown, and the open id, channel and message
        // list from an earlier login stay as they were.
        if (Packet.errcode != 0)
        {
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(Packet.errmsg, "");
            MainLoop.LogError("TODO:登录失败:" + Packet.errcode + " " + Packet.errmsg);
        }
        else
        {
			LoginManager.m_strOpenID = Packet.openid;
            m_login_Msg = new List<string>();
			m_uChannelID = Packet.channelId;
            foreach (string str in Packet.data)
            {
                m_login_Msg.Add(str);
            }
        }
    }

    static void MessageNewServerList(GaldevioPacket p)
    {
        Packet_SC_NewServerList Packet = new Packet_SC_NewServerList(p);
        // The parser is cleared before adding, so a second list replaces the first instead of
        // extending it. Each entry is added with its index in the packet.
        ISingleton<ServerListParser>.Instance().Clear();

        List<serverData> olst = Packet.slist;
        int count = olst.Count;
        for (int i = 0; i < count; ++i)
        {
            serverData data = olst[i];

            ISingleton<ServerListParser>.Instance().AddServerList(i, data);
        }
    }

    static void MessageReplyLogin(GaldevioPacket p)
    {
        AudioManager.Play("audio/yinxiao_dengluchenggong.wav.audio", false);
        // Auto-reconnect stops once the login reply with the server list arrives.
        Network.StopAutoConnect();

        //开始解析协议
        ISingleton<ServerListParser>.Instance().ParseEngerGameProcess(p);

        //没有本地数据的话select为null
        if (ISingleton<ServerListParser>.Instance().m_SelectServer != null)
        {
            //显示登陆界面
            IGameUI<LoginEnter>.Instance().ShowServerInfo();
        }
        else
        {
            //没有找到数据默认选择服务器
            List<ServerListParser.ServerInfo> olst = ISingleton<ServerListParser>.Instance().m_ServerInfoList;
            // With no stored selection, the ServerNew entry with the highest server id is chosen.
            // For example, new servers with ids 3 and 7 give 7, in whichever order they arrive.
            for (int i = 0; i < olst.Count; ++i)
            {
                if (olst[i].m_uState == ServerListParser.EnumServerStatusType.ServerNew)
                {
                    if (ISingleton<ServerListParser>.Instance().m_SelectServer == null ||
                        (ISingleton<ServerListParser>.Instance().m_SelectServer != null &&
                        ISingleton<ServerListParser>.Instance().m_SelectServer.m_uServerID < olst[i].m_uServerID))
                    {
                        ISingleton<ServerListParser>.Instance().m_SelectServer = olst[i];
                    }
                }
            }

            if (ISingleton<ServerListParser>.Instance().m_SelectServer == null)
            {
                // This runs only if no ServerNew entry exists. It applies the same highest-id rule
                // to Busy and Normal servers, and servers in any other state are never chosen by
                // default.
                for (int i = 0; i < olst.Count; ++i)
                {
                    if (olst[i].m_uState == ServerListParser.EnumServerStatusType.ServerBusy ||
                        olst[i].m_uState == ServerListParser.EnumServerStatusType.ServerNormal)
                    {
                        if (ISingleton<ServerListParser>.Instance().m_SelectServer == null ||
                            (ISingleton<ServerListParser>.Instance().m_SelectServer != null &&
                            ISingleton<ServerListParser>.Instance().m_SelectServer.m_uServerID < olst[i].m_uServerID))
                        {
                            ISingleton<ServerListParser>.Instance().m_SelectServer = olst[i];
                        }
                    }
                }
            }

            if (ISingleton<ServerListParser>.Instance().m_SelectServer != null)
            {
                //显示登陆界面
                IGameUI<LoginEnter>.Instance().ShowServerInfo();
            }
            else
            {
                // If no server qualifies, the full list is shown for the player to choose from.
                IGameUI<LoginSelectServer>.Instance().ShowServerList();
            }
        }

        //关闭账号密码界面
        IGameUI<LoginInput>.Close();
        // Both the account input and the big-button login screens close on every login reply,
        // whichever path was taken above.
        IGameUI<LoginBigButton>.Close();
    }

    static void MessageReplyLoginServer(GaldevioPacket p)
    {
        //开始解析协议
        ISingleton<ServerListParser>.Instance().ParseReplyLoginServer(p);
    }


    /// <summary>
    /// The button index is ignored, so any button sets the exit flag on GameRoot.
    /// </summary>
    static void CloseServerCallBack(int btnIdnex)
    {
        GameRoot.m_nExiting = 1;
    }

    /// <summary>
    /// The button index is ignored, and any button returns to the login screen.
    /// </summary>
    static void ReloginCallBack(int btnIdnex)
    {   
        LoginManager.ShowLogin();
    }

    //被踢下线消息
    static void MessageKick(GaldevioPacket p)
    {
        Packet_SC_GmDo Packet = new Packet_SC_GmDo(p);
        if (Packet != null)
        {
            // Flag 4 shows the server-closed dialog, whose only button sets the exit flag. Any
            // other flag clears the stored reconnect server id before the relogin screen is shown.
            if (Packet.m_Flag == 4)
            {
                string[] btnText = new string[] { StringManager.GetString("OK")};
                IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("SERVER_CLOSED"), btnText, CloseServerCallBack, "", false, false, true);
            }
            else
            {
                ReconnectManager.m_uGameServerID = 0;
                LoginManager.ShowReLogin();
            }
        }
    }

    //收到服务器信息
    static void MessageInitPlayerData(GaldevioPacket p)
    {
        SC_InitData Packet = new SC_InitData(p);

        // The level-up time is reset each time init data arrives.
        RoleInfo.m_uLevelUPTime = 0;
        RoleInfo.m_strGuid = Packet.guid;
        RoleInfo.m_uJob = Packet.job;
        RoleInfo.m_uLevel = Packet.level;
        RoleInfo.m_strName = Packet.name;
        RoleInfo.m_ostime = Packet.ostime;
        RoleInfo.m_uSex = Packet.sex;
        RoleInfo.m_createtime = Packet.createtime;
        RoleInfo.m_language = Packet.language;
        // The frame id selects a vip config. Type 1 uses the vip head frame and any other type
        // uses the other frame. If no config matches, the earlier m_strHeadKuang is kept.
        VipLevel.Config vipCgf = VipLevel.GetVipLevel(Packet.biankuangId);
        if (vipCgf != null)
        {
            int biankuangType = (int)Packet.biankuangType;
            if (biankuangType == 1)
            {
                RoleInfo.m_strHeadKuang = vipCgf.m_vipheadbg;
            }
            else
            {
                RoleInfo.m_strHeadKuang = vipCgf.m_otherheadbg;
 
            }
        }
        // Exp comes from the partner entry with the player's own guid. If there is none, the
        // earlier m_uExp stays.
        RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(Packet.guid);
        if (partner != null)
        {
            RoleInfo.m_uExp = partner.curexp;
        }
        // Both calls run after RoleInfo is filled, so they receive this packet's guid, name and
        // level.
        PlatformCaller.CallPlatform("InitPushSDK", RoleInfo.m_strGuid);
        PostInfo.PostRoleInfo("EnterGame", RoleInfo.m_strGuid, RoleInfo.m_strName, RoleInfo.m_uLevel);
    }

    static void MessageEnterMain(GaldevioPacket p)
    {
        SC_EnterMain Packet = new SC_EnterMain(p);

        // Stopping auto-reconnect and closing the login screens before the map load mirrors
        // MessageNoRole, which differs only in the map id.
        Network.StopAutoConnect();

        LoginManager.CloseLogin();

        SceneManager.LoadMap(120);
    }

    static void MessageEnterLimit(GaldevioPacket p)
    {
        SC_ForbidLogin Packet = new SC_ForbidLogin(p);

        IGameUI<UIMessageBox>.Instance().ShowMessageBox(Packet.TipMsg, "");
    }

    static void MessageRegisterResult(GaldevioPacket p)
    {
        PacketRegResult Packet = new PacketRegResult(p);

        // After a successful registration, a JSON login event is sent at once. It carries the
        // saved user name, the MD5 of the saved password and isReg set to 1.
        if (Packet.errcode == 0)
        {
            PacketJsonMessage buffer = new PacketJsonMessage();
            buffer.m_string = "{\"event\":\"login\",\"imei\":\"" + 0 + "\",\"device\":" + 2 + ",\"channel\":" + 100 +
                              ",\"package\":\"" + GameRoot.m_strPackageName + "\"" +
                              ",\"dataJson\":{" +
                              "\"username\":\"" + ConfigManager.m_UserData.m_strUserName + "\"" +
                              ",\"password\":\"" + GameRoot.GetMD5(ConfigManager.m_UserData.m_strPassword) + "\"" +
                              ",\"isReg\":" + 1 +
                              ",\"sid\":\"" + 1 + "\"" +
                              "}}";
            // The reply to this event is handled by the account login handler registered in Init.
            Network.Send(buffer);
        }
        else
        {
            MainLoop.LogError("TODO:注册失败:" + Packet.errcode);
        }
    }
    static void MessageLoginGameResult(GaldevioPacket p)
    {
        // The result is the first int of the payload and is compared with the EUserVerifyResult
        // values.
        int result = p.ReadInt();
        if (result == (int)EUserVerifyResult.EUserVerifyResult_OK)
        {
            GameRoot.CallPlatform("EnterServer", null);
        }
        else
        {
            switch (result)
            {
                // A failed reconnect clears the stored reconnect server id and returns to the
                // login screen.
                case (int)EUserVerifyResult.EUserVerifyResult_NoReconnect:      //call by server
                    ReconnectManager.m_uGameServerID = 0;
                    LoginManager.ShowLogin();
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox("FAILED_RECONNECT", "");
                    break;
                // The dialog's only button goes to CloseServerCallBack, so confirming it sets the
                // exit flag.
                case (int)EUserVerifyResult.EUserVerifyResult_VersionLimit:      //call by server
                    {
                        string[] btnText = new string[] { StringManager.GetString("OK") };
                        IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("VERSION_INVALID"), btnText, CloseServerCallBack, "", false, false, true);
                    }
                    break;
                // The dialog's only button goes to ReloginCallBack, which shows the login screen
                // again.
                case (int)EUserVerifyResult.EUserVerifyResult_NoUserCache:      //call by server
                    {
                        string[] btnText = new string[] { StringManager.GetString("OK") };
                        IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("LOGIN_NOUSERCACHE"), btnText, ReloginCallBack, "", false, false, true);
                    }
                    break;
                case (int)EUserVerifyResult.EUserVerifyResult_VerifyCodeError:  //call by server
                    break;
            }
            // Every non-OK result is logged. A value outside the enum prints as its number,
            // because enum ToString falls back to the number.
            MainLoop.LogError("TODO:登录失败:" + ((EUserVerifyResult)result).ToString());
        }
    }

    static void MessageNoRole(GaldevioPacket p)
    {
        Network.StopAutoConnect();

        LoginManager.CloseLogin();

        // With no role on the account, the same steps as entering the main game run, but a
        // different map id is loaded.
        SceneManager.LoadMap(110);
    }

    static void MessageLoginQueue(GaldevioPacket p)
    {
        Packet_LoginQueue Packet = new Packet_LoginQueue(p);

		// The queue position from the packet is passed straight to the queue screen.
		IGameUI<LoginQueue>.Instance().ShowQueue(Packet.m_QueuePos);
    }

    static void OpenURLMessage(GaldevioPacket p)
    {
        // The string from the packet is handed to the OpenURL screen as its URL.
        SC_FiveStar_PingJiaRet Packet = new SC_FiveStar_PingJiaRet(p);
        IGameUI<OpenURL>.Instance().SetURL(Packet.str);
    }
}
