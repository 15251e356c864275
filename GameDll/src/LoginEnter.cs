/*
 * Runs the login screen, which shows the chosen server and lets the player enter the game.
 * OnCreate builds the panel and caches its widgets. ShowServerInfo reads the ServerListParser
 * singleton and fills in the name and state. It copies the server ID and name into
 * EnterGameProcess and picks the pending server for a countdown banner. OnUpdate ticks that banner
 * and the enter button's cooldown every frame. Pressing enter stores the selected address in
 * ReconnectManager, then clears LoginManager and shuts the network down.
 */
using System.Collections.Generic;
using UnityEngine;

internal class LoginEnter : IGameUI<LoginEnter>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/login_enter.xml");
        // These three widgets share OnSelectServer, so tapping any of them opens the server list.
        m_selectServer = (UIImage)m_uiPanel.SetCallBack("selectbg", OnSelectServer, UIObject.UIObjectType.Image);
        m_selectServer1 = (UIButton)m_uiPanel.SetCallBack("selectbg0", OnSelectServer, UIObject.UIObjectType.Button);
        m_selectServer2 = (UIImage)m_uiPanel.SetCallBack("selectbg2", OnSelectServer, UIObject.UIObjectType.Image);

        m_uiPanel.SetCallBack("btnreplaymovie", OnReplayMovie, UIObject.UIObjectType.Button);
        m_enterGame = (UIButton)m_uiPanel.SetCallBack("btnentergame", OnButtonEnterGame, UIObject.UIObjectType.Button);
        m_txtServerName = (UIText)m_uiPanel.GetObject("servername", UIObject.UIObjectType.Text);
        m_txtServerState = (UIText)m_uiPanel.GetObject("serverstate", UIObject.UIObjectType.Text);
        //版本号
        UIText versionTxt = (UIText)m_uiPanel.GetObject("versionview", UIObject.UIObjectType.Text);
        // The version text is optional in the layout; when present it shows the localized prefix
        // followed by ConfigManager.m_strVersionView.
        if (versionTxt != null)
        {
            versionTxt.SetText(StringManager.GetString("VERSION_VIEW") + ConfigManager.m_strVersionView);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        checkWaittingTime();
        // m_fRefreshTime only becomes positive in ShowServerInfo, which also sets m_txtNextServer.
        // It is clamped at 0 and cast to whole seconds, so 2.7 shows as 2. The remaining time is
        // written back into the shared ServerInfo, so a later ShowServerInfo resumes from it.
        if (m_fRefreshTime > 0)
        {
            m_fRefreshTime -= GameRoot.m_fTimeSinceLastFrame;
            m_fRefreshTime = System.Math.Max(0, m_fRefreshTime);
            string OpenTimeString = GameCommon.ChangeTime((uint)m_fRefreshTime);
            string NewDesc = System.String.Format(StringManager.GetString("NEW_SERVER"), m_strNextServerName, OpenTimeString);
            m_txtNextServer.SetText(NewDesc);
            if (m_newServerData != null)
            {
                m_newServerData.m_uOpenTime = (uint)m_fRefreshTime;
            }
        }
    }

    /// <summary>
    /// Counts down the enter cooldown started by OnButtonEnterGame. When it crosses zero it is
    /// pinned to exactly 0 and the button returns to state 0, so the next click is accepted.
    /// </summary>
    private void checkWaittingTime()
    {
        if (m_waittingTime <= 0)
        {
            return; //当前是非等待状态
        }

        m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingTime <= 0)
        {
            m_waittingTime = 0;

            //主动进入是冷却时间到了，按钮恢复可点击状态
            m_enterGame.SetState(0);
        }
    }

    private void SelectNewServer()
    {
    }

    private void OnReplayMovie()
    {
        // Any input cancels the movie.
        Handheld.PlayFullScreenMovie("createrole.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
    }

    private void OnSelectServer()
    {
        // The server list is shown before this panel closes.
        IGameUI<LoginSelectServer>.Instance(true).ShowServerList();
        IGameUI<LoginEnter>.Close(false);
    }


    private void OnButtonEnterGame()
    {
        // The cooldown starts before the server checks, so even a click that fails them blocks
        // further clicks for m_waittingTotalTime seconds.
        if (m_waittingTime > 0)
        {
            return;
        }

        m_waittingTime = m_waittingTotalTime;
        m_enterGame.SetState(2); //按钮设置裂纹显示

        ServerListParser tSelfComponent = ISingleton<ServerListParser>.Instance(false);
        if (tSelfComponent == null || tSelfComponent.m_SelectServer == null)
        {
            return;
        }
        ServerListParser.ServerInfo tSelectServer = tSelfComponent.m_SelectServer;
        // An empty IP or a zero port is treated as a server that cannot be joined, and a message
        // box is shown instead.
        if (tSelectServer.m_strIP == "" || tSelectServer.m_nPort == 0)
        {
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("SERVER_STOP_TIPS"), "");
            return;
        }

        // The address is stored before LoginManager.ClearAll and Network.Shutdown run.
        ReconnectManager.m_uGameServerID = tSelectServer.m_uServerID;
        ReconnectManager.m_strIP = tSelectServer.m_strIP;
        ReconnectManager.m_nPort = tSelectServer.m_nPort;

        LoginManager.ClearAll();
        Network.Shutdown();
    }

    /// <summary>
    /// Rewinds the entry animation. Each animated object moves back to its initial position plus
    /// its animation offset and is marked incomplete. The panel animation then restarts on the next
    /// game frame and the login sound plays.
    /// </summary>
    internal void ResetAnim()
    {
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
        {
            UIObject tObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (tObject.m_fAnimLength > 0)
            {
                tObject.SetPosition(tObject.m_fInitX + tObject.m_fAnimX, tObject.m_fInitY + tObject.m_fAnimY);
                tObject.m_bAnimComplete = false;
            }
        }
        m_uiPanel.m_fAnimStartTime = 0;
        m_uiPanel.m_bAnimEnable = true;
        m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;

        AudioManager.Play("audio/yinxiao_dengru.wav.audio");
    }

    /// <summary>
    /// Does nothing if the parser singleton or its selected server is missing.
    /// </summary>
    internal void ShowServerInfo()
    {
        ServerListParser tSelfComponent = ISingleton<ServerListParser>.Instance(false);
        if (tSelfComponent == null || tSelfComponent.m_SelectServer == null)
        {
            return;
        }

        m_txtServerName.SetText(tSelfComponent.m_SelectServer.m_strServerName);
        m_txtServerState.SetText(tSelfComponent.GetStateDesc(tSelfComponent.m_SelectServer.m_uState));

        EnterGameProcess.m_uServerID = tSelfComponent.m_SelectServer.m_uServerID;
        EnterGameProcess.m_strServerName = tSelfComponent.m_SelectServer.m_strServerName;

        List<ServerListParser.ServerInfo> tServerInfoList = tSelfComponent.m_ServerInfoList;
        // Keeps the server with the largest ID among those with a nonzero open time; for example,
        // open times on IDs 7 and 9 pick 9. m_newServerData is not cleared first, so a server
        // found on an earlier call stays unless a larger ID appears.
        for (int i = 0; i < tServerInfoList.Count; i++)
        {
            if (tServerInfoList[i].m_uOpenTime > 0 && (m_newServerData == null || m_newServerData.m_uServerID < tServerInfoList[i].m_uServerID))
            {
                m_newServerData = tServerInfoList[i];
            }
        }

        UIImage newBgImg1 = (UIImage)m_uiPanel.GetObject("newbg1", UIObject.UIObjectType.Image);
        UIImage newBgImg2 = (UIImage)m_uiPanel.GetObject("newbg2", UIObject.UIObjectType.Image);
        m_txtNextServer = (UIText)m_uiPanel.GetObject("newtext", UIObject.UIObjectType.Text);
        // With a pending server the two images and the text show, and OnUpdate starts counting
        // m_fRefreshTime down. Otherwise all three are hidden.
        if (m_newServerData != null)
        {
            m_fRefreshTime = m_newServerData.m_uOpenTime;
            m_strNextServerName = m_newServerData.m_strServerName;
            newBgImg2.SetVisible(true);
            newBgImg1.SetVisible(true);
            m_txtNextServer.SetVisible(true);
            newBgImg1.m_pCallBack = SelectNewServer;
            newBgImg2.m_pCallBack = SelectNewServer;
        }
        else
        {
            newBgImg1.SetVisible(false);
            newBgImg2.SetVisible(false);
            m_txtNextServer.SetVisible(false);
        }
    }

    UIPanel m_uiPanel = null;

    private ServerListParser.ServerInfo m_newServerData = null;

    private UIImage m_selectServer = null;
    private UIButton m_selectServer1 = null;
    private UIImage m_selectServer2 = null;
    private UIButton m_enterGame = null;

    private UIText m_txtServerName = null;
    private UIText m_txtServerState = null;
    private UIText m_txtNextServer = null;

    /// <summary>
    /// Seconds left on the enter button's cooldown; 0 means clicks are accepted.
    /// </summary>
    private float m_waittingTime = 0;
    private float m_waittingTotalTime = 5;

    /// <summary>
    /// Seconds until m_newServerData opens, counted down in OnUpdate.
    /// </summary>
    private double m_fRefreshTime = 0;
    private string m_strNextServerName = "";
}
