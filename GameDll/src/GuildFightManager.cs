/*
 * Keeps the client-side state of the guild battle event and routes its server messages to the
 * matching screens. Init binds each incoming message id to one handler below, and the three send
 * methods ask for base info, fight info or the player's own occupied star; their replies arrive
 * through those handlers. The base-info reply is stored in m_FbBaseInfo. Later messages patch it
 * in place (phase, enrollment, invasion records, occupation), and the lookup helpers at the end
 * read it. Most handlers only act on a screen that is already open; a few open one themselves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal static class GuildFightManager
{
    // Stages of SC_FB_GetBaseInfo.battleType that the fighting screen tells apart: 2 is the wait before the
    // battle (countdown to its start), 3 is the battle once the wait is over.
    internal enum GuildFightState
    {
        ZhanBao = 2,
        TimeEnd = 3,
    }

    /// <summary>
    /// Set to true by OnUpdateFightInfo while the fighting screen is open; this class only ever
    /// sets it to true.
    /// </summary>
    internal static bool m_IsCanRequest = false;
    /// <summary>
    /// Last base-info reply, null until the first one arrives; every handler that patches it first
    /// checks for null and returns or skips.
    /// </summary>
    internal static SC_FB_GetBaseInfo m_FbBaseInfo;
    //协议注册
    
    internal static void Init()
    {
        // The handlers are private, so these registrations are their only entry points; a reply
        // arriving before Init runs reaches none of them.
        Network.Register((ushort)MSG_ROOT.MSG_FB_GET_BASEINFO_SC, OnFBGetBaseInfo);
        Network.Register((ushort)MSG_ROOT.MSG_FB_GETONEINFO_SC, OnGetOneStarInfo);
        Network.Register((ushort)MSG_ROOT.MSG_FB_ENROLL_SC, OnEnroll);
        Network.Register((ushort)MSG_ROOT.MSG_FB_READY_SC, OnPlayerReady);
        Network.Register((ushort)MSG_ROOT.MSG_FB_GETFIGHTINFO_SC, OnGetFightInfo);
        Network.Register((ushort)MSG_ROOT.MSG_FB_UPDATE_ONEBATTLE, OnUpdateOneBattle);
        Network.Register((ushort)MSG_ROOT.MSG_FB_ADD_ONEZHANBAO, OnAddOneZhanbao);
        Network.Register((ushort)MSG_ROOT.MSG_FB_ADD_ONEPLAYER, OnAddOnePlayer);
        Network.Register((ushort)MSG_ROOT.MSG_FB_GET_ZHANLING, OnGetZhanlingInfo);
        Network.Register((ushort)MSG_ROOT.MSG_FB_UPDATE_BATTLETYPE, OnUpdateType);
        Network.Register((ushort)MSG_ROOT.MSG_FB_RUQIN_SC, OnRuqin);
        Network.Register((ushort)MSG_ROOT.MSG_FB_UPDATE_ENCTYPE, OnUpdateEncType);
        Network.Register((ushort)MSG_ROOT.MSG_FB_OPEN_MYZHANLING, OnOpenMyZhanling);
        Network.Register((ushort)MSG_ROOT.MSG_FB_BATTLE_HAIDAO, OnBattleHaiDao);
        Network.Register((ushort)MSG_ROOT.MSG_FB_TONGZHI_ENROLL, OnTongZhiEnroll);
        Network.Register((ushort)MSG_ROOT.MSG_FB_UPDATE_IFNO, OnUpdateFightInfo);
    }
    
    //主动发送协议

    internal static void OpenGuildFb()
    {
        // The request has no fields; OnFBGetBaseInfo handles the reply. OnUpdateType also calls
        // this to refresh the main screen when enrollment opens.
        CS_FB_GetBaseInfo send = new CS_FB_GetBaseInfo();
        Network.Send(send);
    }

    internal static void OpenFightUI()
    {
        // OnGetFightInfo handles the reply. OnUpdateType also calls this when the phase moves from
        // 2 to 3 while the fighting screen is open.
        CS_FB_GetFightInfo send = new CS_FB_GetFightInfo();
        Network.Send(send);
    }
    internal static void OpenZhanLingUI()
    {
        // OnOpenMyZhanling handles the reply.
        CS_FB_OpenMyZhanling send = new CS_FB_OpenMyZhanling();
        Network.Send(send);
    }
    //被动接收协议

    static void OnFBGetBaseInfo(GaldevioPacket p)
    {

        SC_FB_GetBaseInfo get = new SC_FB_GetBaseInfo(p);
        if (get != null)
        {
            // The old main screen is closed first, so that OpenMainUI's Instance(true) call builds
            // it again from the new data instead of keeping the old view.
            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Close(false);
            }
            // Stored before OpenMainUI, because that method picks the view from
            // m_FbBaseInfo.battleType.
            m_FbBaseInfo = get;

            OpenMainUI();

            // The happy and fighting screens are closed only after the main screen is up. The main
            // screen is opened with GuildHappyMain.OnCloseOther as its close callback.
            if (IGameUI<GuildHappyMain>.Instance(false) != null)
            {
                IGameUI<GuildHappyMain>.Close(false);
            }

            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                IGameUI<GuildFighting>.Close(false);
            }
        }
    }

    static void OnUpdateType(GaldevioPacket p)
    {
        SC_FB_UpdateType get = new SC_FB_UpdateType(p);
        if (get != null)
        {
            if (m_FbBaseInfo == null)
            {
                return;
            }
            // The old phase is kept so that each reaction depends on the (old, new) pair, while
            // nextTime is overwritten on every message. The four checks below cover the pairs
            // (0,1), (1,2), (2,3) and (non-zero,0), which never overlap, so at most one fires.
            // Other moves, such as 1 to 3, only update the fields.
            uint old = m_FbBaseInfo.battleType;
            m_FbBaseInfo.battleType = get.battleType;
            m_FbBaseInfo.nextTime = get.nextTime;

            // From 0 to 1, enrollment opens. Any earlier enrollment is cleared, and if the main
            // screen is open, base info is requested again, which closes and rebuilds that screen.
            if (old == 0)
            {
                if (m_FbBaseInfo.battleType == 1)
                {
                    m_FbBaseInfo.Enroll_defineid = 0;

                    if (IGameUI<GuildFightMain>.Instance(false) != null)
                    {
                        OpenGuildFb();
                    }
                }
            }


            // From 1 to 2, a guild with a non-zero Enroll_defineid switches the main screen to its
            // battle view. A guild that never enrolled loses the main screen and gets a tip
            // instead.
            if (old == 1)
            {
                if (m_FbBaseInfo.battleType == 2)
                {
                    if (m_FbBaseInfo.Enroll_defineid != 0)
                    {
                        if (IGameUI<GuildFightMain>.Instance(false) != null)
                        {
                            IGameUI<GuildFightMain>.Instance(false).ShowZbFightUI(false);
                        }
                    }
                    else
                    {
                        if (IGameUI<GuildFightMain>.Instance(false) != null)
                        {
                            IGameUI<GuildFightMain>.Close(true);
                        }
                        TipsManage.ShowTips(StringManager.GetString("GUILD_FIGHTINGNOBAOMING"), 2f, false);
                    }
                }
            }

            // From 2 to 3, fight info is requested only if the fighting screen is open; otherwise
            // nothing is shown.
            if (old == 2)
            {
                if (m_FbBaseInfo.battleType == 3)
                {

                    if (IGameUI<GuildFighting>.Instance(false) != null)
                    {
                        OpenFightUI();
                    }
                }
            }

            // From any non-zero phase back to 0, the open main screen returns to its
            // invasion-timer view.
            if (old != 0)
            {
                if (m_FbBaseInfo.battleType == 0)
                {
                    if (IGameUI<GuildFightMain>.Instance(false) != null)
                    {
                        IGameUI<GuildFightMain>.Instance(false).ShowRuQinTimeUI(true);
                    }
                }
            }

        }
    }

    static void OnUpdateEncType(GaldevioPacket p)
    {
        SC_FB_UpdateEncType get = new SC_FB_UpdateEncType(p);
        if (get != null)
        {
            if (m_FbBaseInfo != null)
            {
                // Only the stored value changes; no screen is refreshed here.
                m_FbBaseInfo.encType = get.EncType;
            }
        }
    }

    static void OnRuqin(GaldevioPacket p)
    {
        SC_FB_Ruqin get = new SC_FB_Ruqin(p);
        if (get != null)
        {
            if (m_FbBaseInfo == null)
            {
                return;
            }
            TipsManage.ShowTips(StringManager.GetString("GUILD_RUQINSUCCESS"), 2f, false);
            // The new record starts with zero Time and encNum, so IsRuQin(get.defineid) is true at
            // once. If the same defineid arrives twice, a second record is appended and
            // GetRuQinData still returns the first.
            m_FbBaseInfo.todayRuqin++;
            FB_Ruqing add = new FB_Ruqing();
            add.defineid = get.defineid;
            add.Time = 0;
            add.encNum = 0;
            m_FbBaseInfo.RuqingData.Add(add);

            // The invasion picker is closed, and the open main screen leaves its invasion-timer
            // view and redraws only the invaded star.
            if (IGameUI<GuildRuqin>.Instance(false) != null)
            {
                IGameUI<GuildRuqin>.Close(false);
            }

            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Instance(false).ShowRuQinTimeUI(false);
                IGameUI<GuildFightMain>.Instance(false).UpdateRuQinStar(get.defineid);
            }
        }
    }

    internal static void OpenMainUI()
    {
        // Without base info nothing opens.
        if (m_FbBaseInfo == null)
        {
            return;
        }
        // The phase picks the view: 0 is the invasion timer, 1 is enrollment, and both 2 and 3 use
        // the battle view. Phase 4 opens the screen without choosing a view, and any other value
        // opens nothing.
        if (m_FbBaseInfo.battleType == 0)//入侵
        {
            IGameUI<GuildFightMain>.Instance(true, GuildHappyMain.OnCloseOther).ShowRuQinTimeUI(true);
        }
        else
            if (m_FbBaseInfo.battleType == 1)
            {
                IGameUI<GuildFightMain>.Instance(true, GuildHappyMain.OnCloseOther).ShowBaoMingUI(true);
            }
            else
                if (m_FbBaseInfo.battleType == 2)
                {
                    IGameUI<GuildFightMain>.Instance(true, GuildHappyMain.OnCloseOther).ShowZbFightUI(true);
                }
                else
                    if (m_FbBaseInfo.battleType == 3)
                    {
                        IGameUI<GuildFightMain>.Instance(true, GuildHappyMain.OnCloseOther).ShowZbFightUI(true);
                    }
                    else
                        if (m_FbBaseInfo.battleType == 4)
                        {
                            IGameUI<GuildFightMain>.Instance(true, GuildHappyMain.OnCloseOther);
                        }
    }

    static void OnGetOneStarInfo(GaldevioPacket p)
    {
        SC_FB_GetOneStarInfo get = new SC_FB_GetOneStarInfo(p);
        if (get != null)
        {
            // Opens the enrollment dialog with the star's details, creating it if it is not open.
            IGameUI<GuildBaoming>.Instance(true).ShowUI(get);
        }
    }

    static void OnEnroll(GaldevioPacket p)
    {
        SC_FB_Enroll get = new SC_FB_Enroll(p);
        if (get != null)
        {
            if (m_FbBaseInfo == null)
            {
                return;
            }
            // The tip is chosen before the id is overwritten: a non-zero previous id means the
            // guild changed its enrollment, and zero means a first enrollment.
            if (m_FbBaseInfo.Enroll_defineid != 0)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_FBBMCHANGESECC"), 2f, false);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_FBBMSECC"), 2f, false);
            }
            m_FbBaseInfo.Enroll_defineid = get.define;

            // After the new id is stored, the open main screen leaves its enrollment view and
            // receives the id, and the enrollment dialog is closed.
            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Instance(false).ShowBaoMingUI(false);
                IGameUI<GuildFightMain>.Instance(false).OnBaoMingBack(m_FbBaseInfo.Enroll_defineid);
            }
            if (IGameUI<GuildBaoming>.Instance(false) != null)
            {
                IGameUI<GuildBaoming>.Close(false);
            }
        }
    }

    static void OnPlayerReady(GaldevioPacket p)
    {
        SC_FB_PlayerReady get = new SC_FB_PlayerReady(p);
        if (get != null)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_JOINSUCCESS"), 2f, false);

            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                // The bottom bar is refreshed only if the fighting screen is open; the tip shows
                // either way.
                IGameUI<GuildFighting>.Instance(false).ShowBottomUI();
            }
        }
    }

    static void OnGetFightInfo(GaldevioPacket p)
    {
        SC_FB_GetFightInfo get = new SC_FB_GetFightInfo(p);
        if (get != null)
        {
            Debug.Log("msg.leftfacName : "+get.leftfacName);
            Debug.Log("msg.rightfacName : " + get.rightfacName);
            // An open fighting screen is closed so that ShowUI fills a fresh instance. The main
            // screen is closed after the fighting screen is shown.
            if(IGameUI<GuildFighting>.Instance(false) != null)
            {
                IGameUI<GuildFighting>.Close(false);
            }
            IGameUI<GuildFighting>.Instance(true).ShowUI(get);

            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Close(false);
            }
        }
    }

    static void OnAddOnePlayer(GaldevioPacket p)
    {
        SC_FB_AddOnePlayer get = new SC_FB_AddOnePlayer(p);
        if (get != null)
        {
            // Not stored anywhere, so the update is lost if the fighting screen is closed.
            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                IGameUI<GuildFighting>.Instance(false).OnJoinBack(get);
            }
        }
    }

    static void OnGetZhanlingInfo(GaldevioPacket p)
    {
        SC_FB_GetZhanlingInfo get = new SC_FB_GetZhanlingInfo(p);
        if (get != null)
        {
            if (m_FbBaseInfo != null)
            {
                // The first star with a matching defineid is marked occupied (Type 1) and given
                // the occupying guild's name and guid, which is what GetZlStarInfo checks. If no
                // star matches, the list stays as it was, but the view is still redrawn.
                for (int i = 0; i < m_FbBaseInfo.list.Count; i++)
                {
                    if (m_FbBaseInfo.list[i].defineid == get.defineid)
                    {
                        m_FbBaseInfo.list[i].Type = 1;
                        m_FbBaseInfo.list[i].ZhanlingfacName = get.fac.facName;
                        m_FbBaseInfo.list[i].facGuid = get.fac.facGuid;
                        break;
                    }
                }
                if (IGameUI<GuildFightMain>.Instance(false) != null)
                {
                    IGameUI<GuildFightMain>.Instance(false).ShowZbFightUI(true);
                }

            }
        }
    }

    static void OnUpdateOneBattle(GaldevioPacket p)
    {
        SC_FB_UpdateOneBattle get = new SC_FB_UpdateOneBattle(p);
        if (get != null)
        {
            // As with the other battle messages, it is dropped when the fighting screen is not
            // open.
            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                IGameUI<GuildFighting>.Instance(false).OnBattleBack(get);
            }
        }
    }

    static void OnAddOneZhanbao(GaldevioPacket p)
    {
        SC_FB_AddOneZhanbao get = new SC_FB_AddOneZhanbao(p);
        if (get != null)
        {
            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                IGameUI<GuildFighting>.Instance(false).AddAllFightInfo(get.data);
            }
        }
    }

    static void OnOpenMyZhanling(GaldevioPacket p)
    {
        SC_FB_OpenMyZhanling get = new SC_FB_OpenMyZhanling(p);
        if (get != null)
        {
            // Either branch ends with the invasion screen showing the data; the main screen is
            // closed afterwards.
            if (IGameUI<GuildRuqinMain>.Instance(false) != null)
            {
                IGameUI<GuildRuqinMain>.Instance(false).ShowUI(get);
            }
            else
            {
                IGameUI<GuildRuqinMain>.Instance(true).ShowUI(get);
            }

            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Close(false);
            }
        }
    }
    //出海战斗返回
    static void OnBattleHaiDao(GaldevioPacket p)
    {
        SC_FB_BattleHaiDao get = new SC_FB_BattleHaiDao(p);
        if (get != null)
        {
            if (get.win)
            {
                // Base rewards come first and extra rewards follow, in their received order, in
                // one list for the win screen. Example: with two base rewards and one extra, the
                // list has three entries and the extra one is last. The other result arguments are
                // passed as zero.
                List<DupResultItems> idcs = new List<DupResultItems>();
                for (int i = 0; i < get.BaseReward.Count; i++)
                {
                    DupResultItems idc = new DupResultItems();
                    idc.DefineID = get.BaseReward[i].defineid;
                    idc.RewardType = get.BaseReward[i].RewardType;
                    idc.Count = get.BaseReward[i].count;
                    idcs.Add(idc);
                }

                for (int i = 0; i < get.ExReward.Count; i++)
                {
                    DupResultItems idc = new DupResultItems();
                    idc.DefineID = get.ExReward[i].defineid;
                    idc.RewardType = get.ExReward[i].RewardType;
                    idc.Count = get.ExReward[i].count;
                    idcs.Add(idc);
                }

                IGameUI<BattleWinDailyDup>.Instance(true).ShowBattleResult(0, 0, 0, idcs, 0);
            }
            else
            {
                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
            }
        }
    }

    static void OnTongZhiEnroll(GaldevioPacket p)
    {
        SC_FB_TongZhiEnroll get = new SC_FB_TongZhiEnroll(p);
        if (get != null)
        {
            // The tip and the main-screen callback run even when no base info is stored; only the
            // tonzhi flag needs it.
            TipsManage.ShowTips(StringManager.GetString("GUILD_NOTICEGUILDSUCCESS"), 2f, false);
            if (m_FbBaseInfo != null)
            {
                m_FbBaseInfo.tonzhi = false;
            }

            if (IGameUI<GuildFightMain>.Instance(false) != null)
            {
                IGameUI<GuildFightMain>.Instance(false).OnTongZhiBack();
            }
        }
    }

    static void OnUpdateFightInfo(GaldevioPacket p)
    {
        SC_FB_UpdateFightInfo get = new SC_FB_UpdateFightInfo(p);
        if (get != null)
        {
            Debug.Log("SC_FB_UpdateFightInfo");
            // The flag is raised only while the fighting screen is open; otherwise the message is
            // just logged.
            if (IGameUI<GuildFighting>.Instance(false) != null)
            {
                m_IsCanRequest = true;
            }
        }
    }


    #region 显示
    /// <summary>
    /// Linear search for the first star with the given defineid; returns null when there is no base
    /// info or no match.
    /// </summary>
    internal static FB_StarBase GetFBStarBase(uint uid)
    {
        if (m_FbBaseInfo == null)
        {
            return null;
        }

        for (int i = 0; i < m_FbBaseInfo.list.Count; i++)
        {
            if (m_FbBaseInfo.list[i].defineid == uid)
            {
                return m_FbBaseInfo.list[i];
            }
        }
        return null;
    }

    internal static FB_StarBase GetZlStarInfo()
    {
        if (m_FbBaseInfo == null)
        {
            return null;
        }
        // The search stops at the first star owned by the player's guild (matching
        // GuildManager.m_strGUID). If that star is not Type 1, the result is null even when a
        // later star would qualify. Example: for stars [A: own guid, Type 0; B: own guid, Type 1],
        // the result is null.
        for (int i = 0; i < m_FbBaseInfo.list.Count; i++)
        {
            if (m_FbBaseInfo.list[i].facGuid == GuildManager.m_strGUID)
            {
                if (m_FbBaseInfo.list[i].Type == 1)
                {
                    return m_FbBaseInfo.list[i];
                }

                return null;
            }
        }
        return null;
    }


    internal static FB_Ruqing GetRuQinData(uint uid)
    {
        if (m_FbBaseInfo == null)
        {
            return null;
        }

        // Returns the first invasion record whose defineid matches, or null.
        for (int i = 0; i < m_FbBaseInfo.RuqingData.Count; i++)
        {
            if (m_FbBaseInfo.RuqingData[i].defineid == uid)
            {
                return m_FbBaseInfo.RuqingData[i];
            }
        }
        return null;
    }

    internal static bool IsRuQin(uint uid)
    {
        return GetRuQinData(uid) != null;
    }


    #endregion
}
