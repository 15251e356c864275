/*
 * Keeps the client-side state of the player's guild in static fields and updates it from server
 * messages. Init binds each guild reply or sync message type to a static handler. Each handler
 * parses its packet, overwrites or patches the cached fields, lists and packets, and then
 * refreshes only the screens that are currently shown, opening new ones where a reply calls for
 * it. Full snapshots (base info, member list, dungeon info, donate list) replace the cached data
 * wholesale. Sync messages patch single members, skills, stage hit points or donate entries inside
 * those snapshots, so several handlers need the matching snapshot to have arrived first. A
 * per-frame hook, added when base info reports a guild, shows a countdown tip before the timed
 * activity starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class GuildManager
{
    //*************************** Static ***********************
    internal static int BASE_DUP_CONTRIBUTE = 0;
    /// <summary>
    /// Set when base info arrives while the guild list is open; OnFactionBaseInfo then opens the
    /// main guild screen and clears the flag again.
    /// </summary>
    internal static bool NEED_OPENMAIN = false;
    // base info
    internal static uint m_uID = 0;
    internal static string m_strName;
    internal static string m_strGUID;
    internal static string m_strTips = "";
    internal static string m_strXuanyan = "";
    internal static string m_strMasname = "";
    internal static string m_strMasguid = "";
    internal static uint m_uLevel = 0;
    internal static uint m_uPray = 0;
    internal static bool m_bDupfinished = false;
    internal static uint m_uExp = 0;
    internal static uint m_uIcon = 0;
    /// <summary>
    /// Set to 1 by OnFactionStartPrayRet after a successful pray while the pray screen is open;
    /// otherwise only base info changes it.
    /// </summary>
    internal static uint m_uHadpray = 0;
    /// <summary>
    /// Pending applicant count. It is loaded from base info, raised by applicant syncs, and lowered
    /// by approve, refuse and position syncs; every decrement is guarded at zero because the field
    /// is unsigned.
    /// </summary>
    internal static uint m_uExamcount = 0;
    internal static uint m_uMaxMemberCount = 0;
    internal static uint m_uCreatetime = 0;

    internal static bool m_uCanOpenBox = false;
    /// <summary>
    /// The player's own position, written by base info, by the member list (matched by name), by
    /// position syncs (matched by GUID) and by a successful transfer of the master role.
    /// </summary>
    internal static PositionType m_Position = PositionType.None;
    /// <summary>
    /// Mirrors m_dupBaseInfo.findupid; both move together when a dungeon sync finds every stage of
    /// a later dungeon at zero hit points.
    /// </summary>
    internal static byte m_findupid = 0;
    /// <summary>
    /// Attacks made today; raised by each successful dungeon attack and subtracted in
    /// GetRoleAtkDupTime.
    /// </summary>
    internal static uint m_curAtkTimes = 0 ;
    /// <summary>
    /// Extra attacks bought; raised by OnFactionDupBuyAtkCountRet and added in GetRoleAtkDupTime.
    /// </summary>
    internal static uint m_alreadyBuyTime = 0 ;
    /// <summary>
    /// Only the first base-info packet sets this; see m_bInitShopRed.
    /// </summary>
    internal static uint m_redpointShop = 0 ;
    internal static uint m_ExamNormalCount = 0;
    /// <summary>
    /// Replaced by the list reference in each base-info packet, then upserted by skill-open syncs.
    /// </summary>
    internal static List<OneFactionSkill> m_skills = new List<OneFactionSkill>();
    /// <summary>
    /// Replaced from base info and upserted by successful skill-study replies.
    /// </summary>
    internal static List<OneFactionSkill> m_mySkills = new List<OneFactionSkill>();
    /// <summary>
    /// Replaced from base info, upserted by OnStudyOneSkillRet, and searched by GetOneFactionSkill.
    /// </summary>
    internal static List<OneFactionSkill> m_NewSkills = new List<OneFactionSkill>();

    /// <summary>
    /// Source of the reward strings that OnDonateOtherRet parses for colors 4 and 5.
    /// </summary>
    internal static DonateCfg m_DonateCfg = null;
    /// <summary>
    /// Donation red-dot state from base info; OnDonateReceiveRet moves state 1 to 2 or 0 and leaves
    /// other states unchanged.
    /// </summary>
    internal static uint m_redpointDonate = 0 ;

    /// <summary>
    /// After the first base-info packet this stays false, so later packets leave m_redpointShop
    /// untouched.
    /// </summary>
    private static bool m_bInitShopRed = true;// 仅第一次给予红点状态

    // member info
    internal class MemberInfo
    {
        /// <summary>
        /// Fields are copied one to one from OneFactionMember by OnFactionGetMemberList and
        /// OnFactionSynAddMem. m_strID is the key that GetMemberInfo matches, and m_uPosition holds
        /// a raw PositionType number.
        /// </summary>
        internal string m_strID;
        internal string m_strName;
        internal uint m_uLevel;
        internal uint m_uPosition;
        internal uint m_uVIP;
        internal uint m_uMainMonsterID;
        internal uint m_uRenderID;
        internal uint m_uZDL;
        internal uint m_uJTGX;
        internal uint m_uDayGX;

		internal uint m_uOfftime;
		internal uint m_uEntertime;

    }

    /// <summary>
    /// The raw position numbers from the server are cast straight to this enum. OperateTypeCount
    /// (5) follows the four real positions.
    /// </summary>
    internal enum PositionType : int
    {
        None = 0,
        Master = 1,
        ViceMaster = 2,
        NormalMember = 3,
        ExamMember = 4,
        OperateTypeCount = 5,
    }

    // Member positions as the request list names them (same numbers as PositionType).
    internal enum FACTION_POSITION
    {
        POSITION_MASTER = 1,
        POSITION_OFFICER = 2,
        POSITION_MEMBER = 3,
        POSITION_APPROVE = 4,
    }

    // Operate codes for accepting or refusing an applicant (SC_FactionOperateMemRet.GuildOperateType).
    internal enum FACTION_SEPARATE_OPERATE
    {
        SEPARATE_AGREE = 2,
        SEPARATE_REFUSE = 7,
    }

    //*************************** Static ***********************

   
    internal static List<MemberInfo> m_ListMember = new List<MemberInfo>();

    /// <summary>
    /// Dungeon snapshot cached by OnFactionGetDupBaseInfoRet. The sync, set-dup, reward and box
    /// handlers read or patch it, and several of them do so without a null test.
    /// </summary>
    internal static SC_FactionGetDupBaseInfoRet m_dupBaseInfo = null;
    /// <summary>
    /// OnFactionDupSync compares its dupid with each synced dungeon and rebinds its entry to the
    /// cached one.
    /// </summary>
    internal static GuildStageDetail.StageDetail m_stageDetail = null;
    internal static List<OneFactionLog> m_loglist = null;


    /// <summary>
    /// 武梁祠
    /// </summary>
    internal static uint m_wwType = (uint)WWType.DEFAULT;
    /// <summary>
    /// Start time in server seconds; OnUpdate subtracts the server time from it to decide when to
    /// show the countdown tip.
    /// </summary>
    internal static uint m_wwStartTime = 0;
    internal static uint m_wwEndTime = 0;
    /// <summary>
    /// Latest question packet, stored before the question screen is told to update.
    /// </summary>
    internal static SC_WenWuQuesion m_wenWuQuesion = null;
    /// <summary>
    /// Donate snapshot shared by GetMineDonateItem, DeleteMineDonateData and the donate handlers;
    /// it is null until the first open reply.
    /// </summary>
    internal static SC_FactionDonateOpenRet m_factionDonateOpenRet = null;
    /// <summary>
    /// 仙盟科技
    /// </summary>
    internal static uint m_currenergy = 0;
    /// <summary>
    /// 温馨提示
    /// </summary>
    private static float m_WenTaoTipTime = 0f ;

    /// <summary>
    /// Must run before any guild message arrives, since handlers are bound only here. The guild
    /// fight manager is initialised at the end, after every guild handler is registered.
    /// </summary>
    internal static void Init()
    {
        //第一阶段
        Network.Register((int)sglsMessageType.FACTION_GET_LIST_RET, new Network.NetworkMessageCallBack(OnFactionGetListRet));
        Network.Register((int)sglsMessageType.FACTION_CREATE_RET, new Network.NetworkMessageCallBack(OnFactionCreateRet));
        Network.Register((int)sglsMessageType.FACTION_SEARCH_ONE_RET, new Network.NetworkMessageCallBack(OnFactionSearchOneRet));
        Network.Register((int)sglsMessageType.FACTION_GETMEMBERLIST_RET, new Network.NetworkMessageCallBack(OnFactionGetMemberList));
        Network.Register((int)sglsMessageType.FACTION_OPERATEMEM_RET, new Network.NetworkMessageCallBack(OnFactionOperateMemRet));
        Network.Register((int)sglsMessageType.FACTION_PROCLAMATION_RET, new Network.NetworkMessageCallBack(OnFactionProclamationRet));
        Network.Register((int)sglsMessageType.FACTION_BASEINFO, new Network.NetworkMessageCallBack(OnFactionBaseInfo));
        Network.Register((int)sglsMessageType.FACTION_ICONCHANGE_RET, new Network.NetworkMessageCallBack(OnFactionIconChangeRet));
        Network.Register((int)sglsMessageType.FACTION_TANHE_RET, new Network.NetworkMessageCallBack(OnFactionTanheRet));
        Network.Register((int)sglsMessageType.FACTION_TANHE_OK, new Network.NetworkMessageCallBack(OnFactionTanheOk));
        Network.Register((int)sglsMessageType.FACTION_BASEINFO_SYNC, new Network.NetworkMessageCallBack(OnFactionBaseInfoSync));
        Network.Register((int)sglsMessageType.FACTION_MEMPOST_SYNC, new Network.NetworkMessageCallBack(OnFactionMemPosSync));
        // 第三阶段 
        Network.Register((int)sglsMessageType.FACTION_GET_PRAYBASE_INFO_RET, new Network.NetworkMessageCallBack(OnFactionGetPrayBaseInfoRet));
        Network.Register((int)sglsMessageType.FACTION_START_PRAY_RET, new Network.NetworkMessageCallBack(OnFactionStartPrayRet));
        Network.Register((int)sglsMessageType.FACTION_OPEN_PRAYBOX_RET, new Network.NetworkMessageCallBack(OnFactionOpenPrayBoxRet));
        // 第四  五阶段
        Network.Register((int)sglsMessageType.FACTION_GET_DUPBASE_INFO_RET, new Network.NetworkMessageCallBack(OnFactionGetDupBaseInfoRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_SET_DUPID_RET, new Network.NetworkMessageCallBack(OnFactionDupSetDupIdRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_START_ATK_RET, new Network.NetworkMessageCallBack(OnFactionDupStartAtkRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_GET_TGJL_RET, new Network.NetworkMessageCallBack(OnFactionDupGetTGJLRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_OPENBOX_RET, new Network.NetworkMessageCallBack(OnFactionDupOpenBoxRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_BUYATKCOUNT_RET, new Network.NetworkMessageCallBack(OnFactionDupBuyAtkCountRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_GETHURTRANK_RET, new Network.NetworkMessageCallBack(OnFactionGetHurtRankRet));
        Network.Register((int)sglsMessageType.FACTION_DUP_SYNC, new Network.NetworkMessageCallBack(OnFactionDupSync));
        Network.Register((int)sglsMessageType.FACTION_DUP_SYNCBOXINFO, new Network.NetworkMessageCallBack(OnFactionDupSyncBoxInfo));

        
        Network.Register((int)sglsMessageType.FACTION_DELETE_RET, new Network.NetworkMessageCallBack(OnFactionDeleteRet));
        Network.Register((int)sglsMessageType.FACTION_SYN_ADDMEM, new Network.NetworkMessageCallBack(OnFactionSynAddMem));

        //仙盟技能
        Network.Register((int)sglsMessageType.FACTION_SKILL_OPEN_RET, new Network.NetworkMessageCallBack(OnFactionSkillOpenRet));
        Network.Register((int)sglsMessageType.FACTION_SKILL_SYN_OPEN, new Network.NetworkMessageCallBack(OnFactionSkillSynOpen));
        Network.Register((int)sglsMessageType.FACTION_SKILL_STUDY_RET, new Network.NetworkMessageCallBack(OnFactionSkillStudyRet));

        Network.Register((int)sglsMessageType.FACTION_INVITE_OPERATE_RET, new Network.NetworkMessageCallBack(OnGetInviteRet));
        Network.Register((int)sglsMessageType.FACTION_INVITE_RET, new Network.NetworkMessageCallBack(OnFactionInviteRet));

        //  仙盟武梁祠
        Network.Register((int)sglsMessageType.FACTION_WENWU_TIME, new Network.NetworkMessageCallBack(OnWenWuTime));
        Network.Register((int)sglsMessageType.FACTION_WENWU_QUESION, new Network.NetworkMessageCallBack(OnWenWuQuesion));
        Network.Register((int)sglsMessageType.FACTION_WENWU_QUESION_RE, new Network.NetworkMessageCallBack(OnWenWuQuesionRe));
        Network.Register((int)sglsMessageType.FACTION_WENWU_BOSS_SENDDATA, new Network.NetworkMessageCallBack(OnWenWuBossSendData));
        Network.Register((int)sglsMessageType.FACTION_WENWU_BOSS_UPDATE, new Network.NetworkMessageCallBack(OnWenWuBossUpdate));
        Network.Register((int)sglsMessageType.FACTION_WENWU_BOSS_BATTLE, new Network.NetworkMessageCallBack(OnWenWuBossBattle));
        Network.Register((int)sglsMessageType.FACTION_WENWU_BOSS_BUYATTR, new Network.NetworkMessageCallBack(OnWenWuBossBuyAttr));

        Network.Register((int)sglsMessageType.FACTION_WENWU_BOSS_GETSORT, new Network.NetworkMessageCallBack(OnWenWuBossGetSort));

        //  仙盟义捐
        Network.Register((int)sglsMessageType.FACTION_DONATE_OPEN_RET, new Network.NetworkMessageCallBack(OnDonateOpenRet));
        Network.Register((int)sglsMessageType.FACTION_DONATE_APPLY_RET, new Network.NetworkMessageCallBack(OnDonateApplyRet));
        Network.Register((int)sglsMessageType.FACTION_DONATE_OTHER_RET, new Network.NetworkMessageCallBack(OnDonateOtherRet));
        Network.Register((int)sglsMessageType.FACTION_DONATE_LOG_RET, new Network.NetworkMessageCallBack(OnDonateLogRet));
        Network.Register((int)sglsMessageType.FACTION_DONATE_RECEIVE_RET, new Network.NetworkMessageCallBack(OnDonateReceiveRet));
        Network.Register((int)sglsMessageType.FACTION_DONATE_UPDATEONE, new Network.NetworkMessageCallBack(OnDonateUpdateOne));
        Network.Register((int)sglsMessageType.FACTION_STUDY_ONESKILL_RET, new Network.NetworkMessageCallBack(OnStudyOneSkillRet));
        Network.Register((int)sglsMessageType.FACTION_SKILL_ADDENERGY_RET, new Network.NetworkMessageCallBack(OnSkillAddEnergyRet));

        GuildFightManager.Init();
    }

    /// <summary>
    /// Per-frame countdown for the activity whose times come from OnWenWuTime. While the state is
    /// DEFAULT and the start is 1 to 600 seconds away, it shows a system tip with the minutes left,
    /// then waits 120 seconds of frame time before showing the next one.
    /// </summary>
    static void OnUpdate()
    {
        if (m_wwType == (uint)WWType.DEFAULT)
        {
            var nowServerDateTime = RoleInfo.getServerTimeNow();
            int t = (int)m_wwStartTime - (int)nowServerDateTime;
            // Outside this window the timer neither counts down nor resets, so the first tip
            // appears as soon as the window is entered, because the timer starts at 0.
            if (t > 0 && t <= 600)
            {
                if (m_WenTaoTipTime > 0)
                {
                    m_WenTaoTipTime -= Time.deltaTime;
                }
                else
                {
                    m_WenTaoTipTime = 120f;
                    // Minutes are rounded: 290 seconds gives 4.83 and a tip of 5. At 30 seconds or
                    // less the value rounds to 0 and no tip is shown, but the 120-second wait has
                    // already restarted, so nothing more appears before the start.
                    float f1 = (float)t / 60;
                    int n = (int)Mathf.Round(f1);
                    if (n <= 0)
                    {
                        return;
                    }

                    string ss = string.Format(StringManager.GetString("GUILDWENTAO_ISCOMINGTIP"), n.ToString());
                    TipsManage.AddSystemTipsInfo("#cff0000" + ss);
                }
            }
        }
    }

    /// <summary>
    /// Only sends the request; OnWenWuBossSendData handles the reply and opens the boss screen.
    /// </summary>
    internal static void OpenWulueUI()
    {
        CS_WenWuBossSendData csWenWuBossSendData = new CS_WenWuBossSendData();
        Network.Send(csWenWuBossSendData);
    }

    /// <summary>
    /// The reply arrives in OnWenWuBossGetSort, which opens the rank screen.
    /// </summary>
    internal static void OpenRankUI()
    {
        CS_WenWuBoss_GetSort csWenWuBossGetSort = new CS_WenWuBoss_GetSort();
        Network.Send(csWenWuBossGetSort);
    }

    /// <summary>
    /// The reply arrives in OnDonateOpenRet, which caches the donate snapshot and opens the donate
    /// screen.
    /// </summary>
    internal static void OpenDonateUI()
    {
        CS_FactionDonateOpen cs = new CS_FactionDonateOpen();
        Network.Send(cs);
    }

    /// <summary>
    /// Finds the player's own donate entry by owner GUID. It returns null before the first open
    /// reply or when the player has no entry.
    /// </summary>
    internal static DonateItem GetMineDonateItem()
    {
        if (m_factionDonateOpenRet == null )
        {
            return null ;
        }
        for (int i = 0; i < m_factionDonateOpenRet.donatelist.Count; i++)
        {
            if (m_factionDonateOpenRet.donatelist[i].ownerid == RoleInfo.m_strGuid)
            {
                return m_factionDonateOpenRet.donatelist[i];
            }
        }

        return null ;
    }

    /// <summary>
    /// Clears only the member list; every other cached field keeps its value.
    /// </summary>
    static void Reset()
    {
        m_ListMember.Clear();
    }

    // 打点攻击次数
    internal static int GetRoleAtkDupTime()
    {
        // Computes the remaining dungeon attacks for today. The base is 3, plus (hour - 10) / 2
        // extra attacks between 10:00 and 21:59 server time (reaching 5 at 20:00), plus 5 from
        // 22:00 to 23:59, plus attacks bought, minus attacks made. For example, at 15:30 with 1
        // bought and 4 used, the result is 3 + 2 + 1 - 4 = 2. Because int and uint are mixed, C#
        // evaluates the sum as long, so the cast can give a negative number.
        int nTime = 3;
        var sts = RoleInfo.getServerTimeSpanNow();
        int addAtkTime = 0;

        // 打点时间段攻击次数规则 
        if (sts.Hours >= 10 && sts.Hours < 22)
        {
            addAtkTime = (sts.Hours - 10) / 2;
        }
        else if (sts.Hours >= 22 && sts.Hours <= 23)
        {
            addAtkTime = 5 ;
        }

        // 剩余次数
        return (int)(nTime + addAtkTime + m_alreadyBuyTime - m_curAtkTimes);
    }

    /// <summary>
    /// Linear search by member ID; returns null when the ID is not in the cached list.
    /// </summary>
    internal static MemberInfo GetMemberInfo(string strID)
    {
        int iMemberSize = m_ListMember.Count;

        for (int i = 0; i < iMemberSize; i++)
        {
            if (m_ListMember[i].m_strID == strID)
            {
                return m_ListMember[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Reorders m_ListMember in place. It first swaps the player's own entry (matched by name) to
    /// index 0, then partitions the entries into Master, then ViceMaster, then everyone else. Each
    /// group keeps its order, so the player ends up first within their own group, and the entry
    /// that was at index 0 takes the player's old slot.
    /// </summary>
    internal static void SortMemberList()
    {
          List<MemberInfo> vicM = new List<MemberInfo>();
          List<MemberInfo> member = new List<MemberInfo>();
          List<MemberInfo> other = new List<MemberInfo>();

        for (int i = 0; i < m_ListMember.Count; i++)
        {
            // Matching is by display name, not by ID.
            if (m_ListMember[i].m_strName == RoleInfo.m_strName)
            {
                MemberInfo mineInfo = m_ListMember[i];
                m_ListMember[i] = m_ListMember[0];
                m_ListMember[0] = mineInfo;
            }
        }
        for (int i = 0; i < m_ListMember.Count; i++)
        {
            if (m_ListMember[i].m_uPosition == (uint)PositionType.Master)
            {
                vicM.Add(m_ListMember[i]);
                continue ;
            }
            if (m_ListMember[i].m_uPosition == (uint)PositionType.ViceMaster)
            {
                member.Add(m_ListMember[i]);
                continue ;
            }
            other.Add(m_ListMember[i]);
        }
        // The same list object is refilled, so any holder of the m_ListMember reference sees the
        // new order.
        m_ListMember.Clear();
        for (int i = 0; i < vicM.Count; i++)
        {
            m_ListMember.Add(vicM[i]);
        }
        for (int i = 0; i < member.Count; i++)
        {
            m_ListMember.Add(member[i]);
        }
        for (int i = 0; i < other.Count; i++)
        {
            m_ListMember.Add(other[i]);
        }
    }
    //成员信息刷新
    private static void UpdateMemberList()
    {
        // Refreshes whichever of the info, member list, request list and log screens is currently
        // shown. Instance(false) is used here only to look a screen up, so screens that are closed
        // stay closed.
        if (IGameUI<GuildInfo>.Instance(false) != null)
        {
            IGameUI<GuildInfo>.Instance(false).UpdateInfo();
        }
        if (IGameUI<GuildMemberList>.Instance(false) != null)
        {
            IGameUI<GuildMemberList>.Instance(false).UpdateMemberList();
        }
        if (IGameUI<GuildRequestList>.Instance(false) != null)
        {
            IGameUI<GuildRequestList>.Instance(false).UpdateMemberList();
        }
        if (IGameUI<GuildLog>.Instance(false) != null) {
            IGameUI<GuildLog>.Instance(false).OnUpdateUI();
        }
    }

    /// <summary>
    /// Extends the member-list refresh to the main screen and the pray screen; the pray screen is
    /// redrawn by passing null instead of a new packet.
    /// </summary>
    private static void UpdateGuildUI()
    {
        UpdateMemberList();

        if (IGameUI<GuildMain>.Instance(false) != null)
        {
            IGameUI<GuildMain>.Instance(false).UpdateInfo();
        }

        if (IGameUI<GuildZhanBuTai>.Instance(false) != null)
        {
            IGameUI<GuildZhanBuTai>.Instance(false).ShowAllZhanBu(null);
        }
    }
    //解散，被踢出时关闭所有UI
    private static void CloseGuildUI()
    {
        // Called after dissolving or removal. It closes each guild screen that is open and finally
        // resets the bottom bar's guild red dot from GuildRedManage.IsShowRed().
        if (IGameUI<GuildInfo>.Instance(false) != null)
        {
            IGameUI<GuildInfo>.Close(false);
        }

        if (IGameUI<GuildMemberList>.Instance(false) != null)
        {
            IGameUI<GuildMemberList>.Close(false);
        }

        if (IGameUI<GuildRequestList>.Instance(false) != null)
        {
            IGameUI<GuildRequestList>.Close(false);
        }

        if (IGameUI<GuildMain>.Instance(false) != null)
        {
            IGameUI<GuildMain>.Close(false);
        }

        if (IGameUI<GuildMemRenmin>.Instance(false) != null)
        {
            IGameUI<GuildMemRenmin>.Close(false);
        }

        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance(false).m_guildRed.SetVisible(GuildRedManage.IsShowRed());
        }
    }

    /****************************** OnMessage *******************************/

    #region OnMessage
    static void OnFactionGetListRet(GaldevioPacket p)
    {
        // Success opens or reuses the guild list screen with this page. NoMoreMember only shows a
        // tip, and any other code is just logged.
        SC_FactionGetListRet packet = new SC_FactionGetListRet(p);
        if (packet.errorcode == (uint)SC_FactionGetListRet.GetListErrCode.Sucess)
        {
            IGameUI<GuildList>.Instance(true).ShowList(packet);
        }
        else if (packet.errorcode == (uint)SC_FactionGetListRet.GetListErrCode.NoMoreMember)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_LIST_NOMORE"));
        }
        else
        {
            MainLoop.LogError("OnFactionGetListRet Error:" + packet.errorcode);
        }

    }

    static void OnFactionCreateRet(GaldevioPacket p)
    {
        SC_FactionCreateRet packet = new SC_FactionCreateRet(p);
        // On success the create screen closes. The main screen opens only if m_uID is already
        // nonzero, that is, if base info or a facId sync has set it before this reply.
        if (packet.errorcode == (uint)SC_FactionCreateRet.GuildCreateErrorCode.Sucess)
        {
            IGameUI<GuildCreate>.Close(false);
            if (m_uID != 0)
            {
                IGameUI<GuildMain>.Instance(true);
            }
        }
        else
        {
            // The tip key is the prefix followed by the numeric error code, so each code needs its
            // own string entry.
            TipsManage.ShowTips(StringManager.GetString("GUILD_CREATE_RET" + packet.errorcode));
        }
    }

    static void OnFactionDeleteRet(GaldevioPacket p)
    {
        // Only codes 0, 3 and 4 have a reaction; any other code is ignored.
        SC_FactionDeleteRet packet = new SC_FactionDeleteRet(p);
        if (packet != null)
        {
            if (packet.errorcode == 3) //3为成员人数不为0
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP0"));
            }
            else if (packet.errorcode == 4)//4为不满足解散条件
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP1"));
            }
            else if (packet.errorcode == 0)//0为解散成功
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP2"));
                // Clearing m_uID marks the player as guildless for the create check and any other
                // reader of the field.
                m_uID = 0;
                CloseGuildUI();
            }
        }
    }

    static void OnFactionSearchOneRet(GaldevioPacket p)
    {
        SC_FactionSearchOneRet packet = new SC_FactionSearchOneRet(p);
        if (packet.errorcode == 0)
        {
            if (IGameUI<GuildList>.Instance(false) != null)
            {
                // The result is shown only if the guild list screen is open; otherwise a
                // successful search is dropped.
                IGameUI<GuildList>.Instance(false).ShowSearchResult(packet);
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_SEARCH_RET" + packet.errorcode));
        }


    }

    static void OnFactionGetMemberList(GaldevioPacket p)
    {
        // On success the cached list is replaced rather than merged, so members missing from the
        // reply are dropped.
        SC_FactionGetMemberListRet packet = new SC_FactionGetMemberListRet(p);
        if (packet.errorcode != 0)
        {
            MainLoop.LogError("GetMemberList Error:" + packet.errorcode);
        }
        else
        {
            m_ListMember.Clear();
            int iSize = packet.memlist.Count;
            for (int i = 0; i < iSize; i++)
            {
                MemberInfo info = new MemberInfo();
                OneFactionMember member = packet.memlist[i];
                info.m_strID = member.memid;
                info.m_strName = member.memname;
                info.m_uLevel = member.memlevel;
                info.m_uPosition = member.memposition;
                info.m_uVIP = member.memviplev;
                info.m_uMainMonsterID = member.defineId;
                info.m_uRenderID = member.dressId;
                info.m_uZDL = member.zdl;
                info.m_uJTGX = member.jtgx;
                info.m_uDayGX = member.dayjtgx;

                info.m_uOfftime = member.offtime;
				info.m_uEntertime = member.entertime;

                m_ListMember.Add(info);
                // The player's position is taken from the entry whose name equals the role
                // object's name.
                if (info.m_strName == ObjectManager.m_RoleObject.m_strObjectName)
                {
                    m_Position = (PositionType)info.m_uPosition;
                }
            }
            UpdateMemberList();
        }
    }

    static void OnFactionOperateMemRet(GaldevioPacket p)
    {
        // The member lookup comes first. If the member is not cached, the method returns before
        // any success or error branch, so no tip is shown either.
        SC_FactionOperateMemRet packet = new SC_FactionOperateMemRet(p);
        MemberInfo member = GetMemberInfo(packet.memid);
        if (member == null)
        {
            return;
        }
        // Success maps the operate code to the member's new cached position: Appoint gives
        // ViceMaster, Approve and DisMiss give NormalMember, Refuse and Remove give None, and Quit
        // makes the member Master while the player becomes NormalMember.
        if (packet != null && packet.errorcode == (uint)SC_FactionOperateMemRet.GuildOperateErrorCode.Sucess)
        {
            if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.Appoint)//委任
            {
                member.m_uPosition = (uint)PositionType.ViceMaster;
            }
            else if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.Approve)//审批成功， 成员变为on member
            {
                member.m_uPosition = (uint)PositionType.NormalMember;
                // Approve and Refuse each settle one application, so the unsigned count drops by
                // one unless it is already zero.
                if (m_uExamcount != 0)
                {
                    m_uExamcount--;
                }
            }
            else if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.Refuse)//拒绝成功， 变为on member
            {
                member.m_uPosition = (uint)PositionType.None;
                if (m_uExamcount != 0)
                {
                    m_uExamcount--;
                }
            }
            else if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.DisMiss)//撤销委任
            {
                member.m_uPosition = (uint)PositionType.NormalMember;
            }
            else if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.Remove)//移除
            {
                member.m_uPosition = (uint)PositionType.None;
                // Remove clears the guild id, closes all guild screens and returns, skipping the
                // refresh below.
                m_uID = 0;
                CloseGuildUI();
                return;
            }
            else if (packet.operate == (uint)SC_FactionOperateMemRet.GuildOperateType.Quit)//    禅让
            {
                member.m_uPosition = (uint)PositionType.Master;
                m_Position = PositionType.NormalMember;
            }

            // After any other successful operation, the appoint dialog closes and the member
            // screens refresh.
            if (IGameUI<GuildMemRenmin>.Instance(false) != null)
            {
                IGameUI<GuildMemRenmin>.Close(false);
            }
        
            UpdateMemberList();
        }
        else
        {
            // Failure codes 2 to 5 each map to a tip; other failure codes show nothing.
            if (packet.errorcode == 3)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_SHENQINGQUXIAO"));
            }
            else if (packet.errorcode == 2)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_NOQUANXIAN"));
            }
            else if (packet.errorcode == 5)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_FULLPEOPLE"));
            }
            else if (packet.errorcode == 4)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_FUTUANZHANGFULL"));
            }
        }
    }

    static void OnFactionProclamationRet(GaldevioPacket p)
    {
        SC_FactionProclamationRet packet = new SC_FactionProclamationRet(p);
        // Codes 2, 3 and 4 are failures with their own tips. Every other code counts as success:
        // the text is stored by type (1 or 2; other types store nothing), a tip is shown and the
        // text-edit screen closes.
        if (packet != null )
        {
            if (packet.errorcode == 2)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_NEWTIP3"));
            }
            else if (packet.errorcode == 3)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP3"));
            }
            else if (packet.errorcode == 4)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP14"));
            }
            else
            {
                if (packet.type == 1) // 宣言
                {
                    m_strXuanyan = packet.text;
                }
                else if (packet.type == 2)
                {
                    m_strTips = packet.text;
                }

                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP4"));

                UpdateMemberList();

               

                IGameUI<GuildChangeText>.Close(false);
            }
        }
    }
    static void OnFactionBaseInfo(GaldevioPacket p)
    {
        // Overwrites the whole guild snapshot. The three skill fields end up referring to the
        // packet's own lists.
        SC_FactionBaseInfo packet = new SC_FactionBaseInfo(p);
        m_uID = packet.facid;
        m_strName = packet.facname;
        m_strGUID = packet.facguid;
        m_strTips = packet.factips;
        m_strXuanyan = packet.facxuanyan;
        m_strMasname = packet.facmasname;
        m_strMasguid = packet.facmasguid;
        m_uLevel = packet.faclevel;
        m_uPray = packet.facpray;
        m_bDupfinished = packet.facdupfinished;
        m_uExp = packet.facexp;
        m_uIcon = packet.faciconid;
        m_uHadpray = packet.hadpray;
        m_uExamcount = packet.examcount;
        m_uMaxMemberCount = packet.maxMem;
        m_uCreatetime = packet.createtime;
        m_Position = (GuildManager.PositionType)packet.myposition;
        m_uCanOpenBox = packet.canopenbox;
        m_findupid = packet.findupid;
        m_curAtkTimes = packet.myhadatk ;
        m_alreadyBuyTime = packet.mybuyatkcount ;
        m_ExamNormalCount = packet.curMemNum;
        m_DonateCfg = packet.donatecfg;
        m_redpointDonate = packet.redpoint_donate;
        m_skills = packet.openSkills;
        m_mySkills = packet.studySkills;
        m_currenergy = packet.currenergy;
        m_NewSkills = packet.NewstudySkills;
        // The shop red-dot state is taken only from the first base-info packet after load.
        if (m_bInitShopRed)
        {
            m_redpointShop = packet.redpoint_shop;
            m_bInitShopRed = false;
        }
        
        // A zero facid means no guild: the fields above are still overwritten, but no screen
        // changes and the update hook is not added.
        if (packet.facid == 0)
        {
            
        }
        else
        {
            // If the guild list is open, it closes and NEED_OPENMAIN is set, so the main screen
            // opens next and the flag is cleared again.
            if (IGameUI<GuildList>.Instance(false) != null)
            {
                NEED_OPENMAIN = true;
                IGameUI<GuildList>.Close(false);
            }

            if (NEED_OPENMAIN)
            {
                    IGameUI<GuildMain>.Instance(true);
                NEED_OPENMAIN = false;
            }
            // Adds OnUpdate for the activity countdown; this runs on every base-info packet that
            // carries a nonzero id.
            EventManager.RegisterEvent(EventManager.EventType.Update, new EventManager.EventCallBackDelegate(OnUpdate));
        }
    }

    static void OnFactionIconChangeRet(GaldevioPacket p)
    {
        SC_FactionIconChangeRet packet = new SC_FactionIconChangeRet(p);
        if (packet != null)
        {
            // A returned icon of 0 is treated as failure. Otherwise the icon is stored, the info
            // screens refresh and the icon screen closes.
            if (packet.icon == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP5"));
            }
            else
            {
                m_uIcon = packet.icon;
                TipsManage.ShowTips(StringManager.GetString("GUILD_TIP6"));
                UpdateMemberList();
                IGameUI<GuildChangeMark>.Close(false);
            }
        }
    }

    static void OnFactionTanheRet(GaldevioPacket p)
    {
        SC_FactionTanheRet packet = new SC_FactionTanheRet(p);
        // Only success shows a tip, built around tanheCount; failures show nothing.
        if (packet != null && packet.errorcode == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_TIP7") + packet.tanheCount.ToString() + StringManager.GetString("GUILD_TIP8"));
        }
    }

    static void OnFactionTanheOk(GaldevioPacket p)
    {
        SC_FactionTanheOk packet = new SC_FactionTanheOk(p);
        if (packet != null && packet.errorcode == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_TANHE_OK"));
        }
    }

    static void OnFactionBaseInfoSync(GaldevioPacket p)
    {
        SC_FactionBaseInfoSync packet = new SC_FactionBaseInfoSync(p);
        // Applies one key/value change, with ivalue for numeric keys and svalue for text keys.
        // Unknown keys, dupfinished and facleave change no field, yet every packet still ends with
        // a full UI refresh.
        if (packet != null)
        {
            if (packet.key == "faclevel")
            {
                m_uLevel = packet.ivalue;
            }
            else if (packet.key == "prayvalue")
            {
                m_uPray = packet.ivalue;
                // The open pray screen keeps its own copy of the pray value, so it is patched
                // directly too.
                if (IGameUI<GuildZhanBuTai>.Instance(false) != null)
                {
                    IGameUI<GuildZhanBuTai>.Instance(false).m_msg.prayvalue = packet.ivalue;
                }
            }
            else if (packet.key == "facexp")
            {
                m_uExp = packet.ivalue;
            }
            else if (packet.key == "dupfinished")
            {
            }
            else if (packet.key == "facId")
            {
                m_uID = packet.ivalue;
            }
            else if (packet.key == "xuanyan")
            {
                m_strXuanyan = packet.svalue;
            }
            else if (packet.key == "tips")
            {
                m_strTips = packet.svalue;
            }
            else if (packet.key == "facleave")
            {
            }
            else if (packet.key == "facjujue")
            {
                // The refusal tip and OnBeRefused run only while the guild list screen is open.
                if (IGameUI<GuildList>.Instance(false) != null)
                {
                    IGameUI<GuildList>.Instance(false).OnBeRefused();
                    TipsManage.ShowTips(StringManager.GetString("GUILD_BEJUJUE0") + packet.svalue + StringManager.GetString("GUILD_BEJUJUE1"));
                }
            }

            UpdateGuildUI();

            
        }
    }

    static void OnFactionMemPosSync(GaldevioPacket p)
    {
        SC_FactionMemPosSync packet = new SC_FactionMemPosSync(p);
        // The player's own position is updated by GUID even when the member list has not been
        // loaded.
        if (packet.mguid == RoleInfo.m_strGuid)//自己
        {
            m_Position = (PositionType)packet.position;
        }
        MemberInfo mInfo = GetMemberInfo(packet.mguid);
        if (mInfo != null)
        {
            // If the member is cached, the entry is updated; a move from ExamMember to
            // NormalMember then counts as one approval.
            uint oldPosition = mInfo.m_uPosition;
            mInfo.m_uPosition = packet.position;
            if (mInfo.m_strID == RoleInfo.m_strGuid)
            {
                m_Position = (PositionType)packet.position;
            }
            // A known applicant moving to NormalMember is counted as approved, so the applicant
            // count drops by one.
            if (packet.position == (uint)PositionType.NormalMember && oldPosition == (uint)PositionType.ExamMember && m_uExamcount != 0)
            {
                m_uExamcount--;
            }
            UpdateGuildUI();
           
        }
        else
        {
            // An uncached member becoming ExamMember is a new applicant: the count rises and the
            // bottom red dot is recomputed. Uncached members with any other position are ignored,
            // with no refresh.
            if (packet.position == (uint)PositionType.ExamMember)
            {
                m_uExamcount++;
                if (IGameUI<MainBottom>.Instance(false) != null)
                {
                    IGameUI<MainBottom>.Instance(false).m_guildRed.SetVisible(GuildRedManage.IsShowRed());
                }

                UpdateGuildUI();
            }
        }

    }

    static void OnFactionGetPrayBaseInfoRet(GaldevioPacket p)
    {
        SC_FactionGetPrayBaseInfoRet packet = new SC_FactionGetPrayBaseInfoRet(p);
        if (packet != null)
        {
            // The pray screen opens with GuildMain.OnCloseOther as its close callback and then
            // shows the packet; the main screen is closed after it.
            IGameUI<GuildZhanBuTai>.Instance(true, GuildMain.OnCloseOther).ShowAllZhanBu(packet);
            m_uPray = packet.prayvalue;
            IGameUI<GuildMain>.Close(false);
        }

    }

    static void OnFactionStartPrayRet(GaldevioPacket p)
    {
        SC_FactionStartPrayRet packet = new SC_FactionStartPrayRet(p);
        // m_uHadpray is set only when the start succeeded and the pray screen is open.
        if (IGameUI<GuildZhanBuTai>.Instance(false) != null && packet.errorcode == 0)
        {
            IGameUI<GuildZhanBuTai>.Instance(false).AddFakeInfo(packet);
            m_uHadpray = 1;
        }
    }
	
    static void OnFactionOpenPrayBoxRet(GaldevioPacket p)
    {
        SC_FactionOpenPrayBoxRet packet = new SC_FactionOpenPrayBoxRet(p);
        if (packet != null)
        {
            // The box id is recorded on the role even when no box screen is open; the screens are
            // updated only while the box screen is shown.
            RoleInfo.m_pray_boxget.Add(packet.boxid);
            if (IGameUI<GuildZhanBuBox>.Instance(false) != null)
            {
                if (IGameUI<GuildZhanBuTai>.Instance(false) != null)
                {
                    IGameUI<GuildZhanBuTai>.Instance(false).SetAllBoxState();
                }

                IGameUI<GuildZhanBuBox>.Instance(false).OnGetRewardRet();
                IGameUI<GuildZhanBuBox>.Close(false);

            }
        }
    }
    //术法
    static void OnFactionGetDupBaseInfoRet(GaldevioPacket p)
    {
        // Caches the dungeon snapshot for the later sync and reward handlers. A stage-detail
        // screen that is still open closes first, the current-view marker is set, and the dungeon
        // screens open with the new data.
        SC_FactionGetDupBaseInfoRet packet = new SC_FactionGetDupBaseInfoRet(p);
        if (packet != null)
        {
            if (IGameUI<GuildStageDetail>.Instance(false) != null)
            {
                IGameUI<GuildStageDetail>.Close(true);
            }
            GuildDupAroundUI.CUR_OPENUI = GuildDupAroundUI.CurOpenUI.GuildDupStageMain;
            m_dupBaseInfo = packet;
            IGameUI<GuildDupAroundUI>.Instance(true).ShowCurDupInfo(packet, true);
            IGameUI<GuildFubenChapter>.Instance(true).SetDataAndShowUI(packet);



            if (IGameUI<GuildMain>.Instance(false) != null)
            {
                IGameUI<GuildMain>.Close(false);
            }


        }
    }

    static void OnFactionDupSetDupIdRet(GaldevioPacket p)
    {
        SC_FactionDupSetDupIdRet packet = new SC_FactionDupSetDupIdRet(p);
        if (packet != null)
        {
            // This assumes m_dupBaseInfo has been received and the reset screen is open, since
            // both are used without a null test.
            m_dupBaseInfo.setdupid = packet.setdupid;

            IGameUI<GuildDupReset>.Instance(false).OnSeverBack(packet.setdupid);
        }
    }

    static void OnFactionDupStartAtkRet(GaldevioPacket p)
    {
        // In replay, the packet is parsed only to turn islastatk into BattleManager.m_bWin. The
        // read offset is saved and restored, so the packet stored in m_ListMessage starts at the
        // same position when it is read again.
        if (AIReplayManager.m_bReplaying)
        {
            int iOldOffset = p.GetOffset();
            SC_FactionDupStartAtkRet packet = new SC_FactionDupStartAtkRet(p);
            if (packet.islastatk == 1 )
            {
                BattleManager.m_bWin = true;
            }
            else
            {
                BattleManager.m_bWin = false;
            }
            p.SetOffset(iOldOffset);
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_FactionDupStartAtkRet packet = new SC_FactionDupStartAtkRet(p);
            if (packet != null)
            {
                if (packet.errorcode == 0)
                {
                    IGameUI<GuildDupResult>.Instance(true).ShowBattleResult(packet);
                    // Each successful attack raises m_curAtkTimes, which lowers the count from
                    // GetRoleAtkDupTime by one.
                    m_curAtkTimes++;
                }
                else if (packet.errorcode == 2)
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_DUP_ERR2"));
                }
                else if (packet.errorcode == 4)
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_DUP_ERR4"));
                }
            }
        }
    }

    static void OnFactionDupGetTGJLRet(GaldevioPacket p)
    {
        SC_FactionDupGetTGJLRet packet = new SC_FactionDupGetTGJLRet(p);
        // A dupid of 0 is treated as no reward. Otherwise the id is recorded on the role, narrowed
        // to a byte, and the reward and dungeon screens, which must be open, are refreshed from
        // m_dupBaseInfo.
        if (packet != null && packet.dupid != 0)
        {
            RoleInfo.m_fac_tgjl.Add((byte)packet.dupid);
            IGameUI<GuildDupReward>.Instance(false).ShowUiInfo();
            IGameUI<GuildDupReward>.Instance(false).OnGetRewardRet(packet);
            IGameUI<GuildDupAroundUI>.Instance(false).ShowCurDupInfo(m_dupBaseInfo, false);
        }
    }

    static void OnFactionDupOpenBoxRet(GaldevioPacket p)
    {
        SC_FactionDupOpenBoxRet packet = new SC_FactionDupOpenBoxRet(p);
        // Success refreshes the treasure screen and any open stage detail, erropened shows a tip,
        // and other failures show nothing.
        if (packet != null && packet.errorcode == 0)
        {
            IGameUI<GuildDupBaoZang>.Instance(false).OnGetBackRet(packet);
            if (IGameUI<GuildStageDetail>.Instance(false) != null)
            {
                IGameUI<GuildStageDetail>.Instance(false).ShowStageDetailInfo(null);
            }
        }
        else if (packet.errorcode == (uint)SC_FactionDupOpenBoxRet.ErrorCode.erropened)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_BEOPENED"));
        }
       
    }

    static void OnFactionDupBuyAtkCountRet(GaldevioPacket p)
    {
        SC_FactionDupBuyAtkCountRet packet = new SC_FactionDupBuyAtkCountRet(p);
        if (packet != null && packet.errorcode == 0)
        {
            // The bought count is added locally, then both on-screen attack counters are
            // recomputed through GetRoleAtkDupTime. GuildDupAroundUI is used below without a null
            // test, so it must be open.
            m_alreadyBuyTime += packet.buyatkcount;

            if (IGameUI<GuildDupBuyAtkTime>.Instance(false) != null)
            {
                IGameUI<GuildDupBuyAtkTime>.Close(false);
            }

            if (IGameUI<GuildDupShipInfo>.Instance(false) != null)
            {
                IGameUI<GuildDupShipInfo>.Instance(false).m_curTimes.SetText(StringManager.GetString("GUILD_LESSATKNUM") + GetRoleAtkDupTime().ToString());
            }
            IGameUI<GuildDupAroundUI>.Instance(false).m_lessTimes.SetText("#c38ff22" + GetRoleAtkDupTime().ToString());
        }
    }
	
    static void OnFactionGetHurtRankRet(GaldevioPacket p)
    {
        SC_FactionGetHurtRankRet packet = new SC_FactionGetHurtRankRet(p);
        if (packet != null)
        {
            // Opens or reuses the damage-rank screen with the packet.
            IGameUI<GuildDupRank>.Instance(true).ShowList(packet);
        }
    }
	
    static void OnFactionDupSync(GaldevioPacket p)
    {
        SC_FactionDupSync packet = new SC_FactionDupSync(p);
        // Patches one stage of a cached dungeon and does nothing until the snapshot exists. duppos
        // is a 1-based stage index, so duppos 3 updates duplist[2].
        if (packet != null && m_dupBaseInfo  != null)
        {
			List<OneFactionDupInfo> dupList = m_dupBaseInfo.duplist;
			
			var dupid = packet.dupid;
			var duppos = packet.duppos;
			var lastatk = packet.lastatk;
			var curhp = packet.curhp;
			var maxhp = packet.maxhp;
            for (int i = 0; i < dupList.Count; i++)
            {
                if (dupList[i].dupid == dupid)
                {
                    // Only the first slot takes the synced hit points and the other five are
                    // zeroed, so the sum below counts each stage by its curhp alone.
                    dupList[i].duplist[(int)duppos - 1].pos1hp = curhp;
                    dupList[i].duplist[(int)duppos - 1].pos2hp =  0;
                    dupList[i].duplist[(int)duppos - 1].pos3hp =  0;
                    dupList[i].duplist[(int)duppos - 1].pos4hp =  0;
                    dupList[i].duplist[(int)duppos - 1].pos5hp =  0;
                    dupList[i].duplist[(int)duppos - 1].pos6hp =  0;
                    // A named last attacker is what triggers the check for a finished dungeon, and
                    // only for dungeons beyond findupid.
                    if (lastatk !="")
                    {
                        dupList[i].duplist[(int)duppos - 1].lastatk = lastatk;

                        // 攻占完我地图
                        if (m_dupBaseInfo.findupid < dupid)
                        {
                            uint dupHp = 0;
                            // Sums the slots of all stages as uint. For example, stages at 0, 0
                            // and 120 give 120, so the dungeon stays unfinished until its last
                            // stage reports 0.
                            for (int j = 0; j < dupList[i].duplist.Count; j++)
                            {
                                dupHp += dupList[i].duplist[j].pos1hp;
                                dupHp += dupList[i].duplist[j].pos2hp;
                                dupHp += dupList[i].duplist[j].pos3hp;
                                dupHp += dupList[i].duplist[j].pos4hp;
                                dupHp += dupList[i].duplist[j].pos5hp;
                                dupHp += dupList[i].duplist[j].pos6hp;
                            }
                            // A zero total moves m_findupid and the snapshot's findupid to this
                            // dungeon and sets its finished flag.
                            if (dupHp == 0)
                            {
                                // 已攻占
                                m_findupid = dupid;
                                m_dupBaseInfo.findupid = dupid;
                                dupList[i].finished = true;
                            }
                        }
                    }

                    break;
                }
            }

            // If the stage detail shows this dungeon, it is pointed at the cached entry, so both
            // read the same patched object.
            if (m_stageDetail != null && m_stageDetail.dupid == dupid)
            {
                for (int i = 0; i < m_dupBaseInfo.duplist.Count; i++)
                {
                    if (m_dupBaseInfo.duplist[i].dupid == dupid)
                    {
                        m_stageDetail.oneFactionDupInfo = m_dupBaseInfo.duplist[i];
                        break;
                    }
                }
            }
            
            // Screens are redrawn only while GuildDupAroundUI is open; the chapter and
            // stage-detail screens refresh inside that check.
            if (IGameUI<GuildDupAroundUI>.Instance(false) != null)
            {
                IGameUI<GuildDupAroundUI>.Instance(false).ShowCurDupInfo(m_dupBaseInfo, false);
                if (IGameUI<GuildFubenChapter>.Instance(false) != null)
                {
                    IGameUI<GuildFubenChapter>.Instance(false).SetDataAndShowUI(m_dupBaseInfo);
                }

                if (IGameUI<GuildStageDetail>.Instance(false) != null)
                {
                    if (m_stageDetail.dupid == dupid)
                    {
                        IGameUI<GuildStageDetail>.Instance(false).ShowStageDetailInfo(m_stageDetail);
                    }
                }
            }
        }
    }
    static void OnFactionDupSyncBoxInfo(GaldevioPacket p)
    {
        // The box sync is ignored unless the treasure screen is open and shows the same dungeon.
        SC_FactionDupSyncBoxInfo packet = new SC_FactionDupSyncBoxInfo(p);
        if (IGameUI<GuildDupBaoZang>.Instance(false) == null)
        {
            return;
        }
        if (packet != null)
        {
            if (IGameUI<GuildDupAroundUI>.Instance(false) != null)
            {
                var dupList = m_dupBaseInfo.duplist;
                var playername = packet.playername;
                var boxid = packet.boxid;
                var boxgetid = packet.boxgetid;
                var duppos = packet.duppos;
                var dupid = packet.dupid;

                // 当前奖励ui对应关卡
                if (IGameUI<GuildDupBaoZang>.Instance(false).m_oneFactionDupInfo.dupid != dupid)
                {
                    return;
                }


                OneFactionDupInfo intoUiDup = null;
                for (int i = 0; i < dupList.Count; i++)
                {
                    if (dupList[i].dupid == dupid)
                    {
                        OneOpenBoxInfo oib = new OneOpenBoxInfo();
                        oib.boxgetid = boxgetid;
                        oib.boxid = boxid;
                        oib.playername = playername;
                        oib.color = packet.color;
                        // The opened box is appended to the list for stage duppos (1-based) in the
                        // cached snapshot, which the screen then redraws.
                        dupList[i].openboxlist[duppos - 1].list.Add(oib);
                        intoUiDup = dupList[i];
                        break;
                    }
                }

                // If the dungeon is not in the snapshot, intoUiDup stays null and the screen
                // receives null.
                IGameUI<GuildDupBaoZang>.Instance(false).ShowUI(intoUiDup);
            }
        }
    }


    static void OnFactionSynAddMem(GaldevioPacket p)
    {
        SC_FactionSynAddMem packet = new SC_FactionSynAddMem(p);
        if (packet != null)
        {
            // An ID that is already cached is ignored, so a repeated sync neither duplicates the
            // entry nor raises m_uExamcount twice.
            MemberInfo mInfo = GetMemberInfo(packet.applyMem.memid);
            if(mInfo!=null)
                {
                return ;
            }
            MemberInfo info = new MemberInfo();
            OneFactionMember member = packet.applyMem;
            info.m_strID = member.memid;
            info.m_strName = member.memname;
            info.m_uLevel = member.memlevel;
            info.m_uPosition = member.memposition;
            info.m_uVIP = member.memviplev;
            info.m_uMainMonsterID = member.defineId;
            info.m_uRenderID = member.dressId;
            info.m_uZDL = member.zdl;
            info.m_uJTGX = member.jtgx;
            info.m_uDayGX = member.dayjtgx;

            info.m_uOfftime = member.offtime;
            info.m_uEntertime = member.entertime;

            m_ListMember.Add(info);

            // Every added entry counts as a pending application, whatever memposition says.
            m_uExamcount ++;

            if (IGameUI<MainBottom>.Instance(false) != null) {
                IGameUI<MainBottom>.Instance(false).m_guildRed.SetVisible(GuildRedManage.IsShowRed());
            }

           

            UpdateGuildUI();
        }
    }
    #endregion
    //skill
    static void OnFactionSkillOpenRet(GaldevioPacket p)
    {
        SC_FactionSkillOpenRet packet = new SC_FactionSkillOpenRet(p);
        // This shows the success tip only: level 1 uses the opened text, and higher levels use the
        // level-up text with the level number. m_skills is updated by the open sync instead.
        if (packet != null && packet.errorcode == 0)
        {
            GuildConfig.GuildSkillData skilldata = GuildConfig.GetSkillData(packet.skillID);
            string str = "";
            if (packet.skillLevel == 1)
            {
                str = skilldata.m_skillName + StringManager.GetString("GUILDSKILL_TIP16");
            }
            else
            {
                str = skilldata.m_skillName + StringManager.GetString("GUILDSKILL_TIP17") + string.Format(StringManager.GetString("LEVEL_JI"), packet.skillLevel.ToString());
            }
            TipsManage.ShowTips(StringManager.GetString(str));

           
        }   
    }
    static void OnFactionSkillSynOpen(GaldevioPacket p)
    {
        SC_FactionSkillSynOpen packet = new SC_FactionSkillSynOpen(p);
        // Upserts the opened skill into m_skills by skillID. The loop continues past a match, so
        // every entry with that id gets the new level; a new entry is added only when none
        // matched.
        if (packet != null)
        {
            bool bexit = false;
            int i = 0;
            for (i = 0; i < m_skills.Count; i++)
            {
                if (m_skills[i].skillID == packet.skillID)
                {
                    m_skills[i].skillLevel = packet.skillLevel;
                    bexit = true;
                    continue;
                }
            }
            if (!bexit)
            {
                OneFactionSkill info = new OneFactionSkill();
                info.skillID = packet.skillID;
                info.skillLevel = packet.skillLevel;
                m_skills.Add(info);
            }
            // The skill screen redraws the open list or the learn list, depending on its current
            // tab.
            if (IGameUI<GuildSkillLW>.Instance(false) != null)
            {
                if (IGameUI<GuildSkillLW>.Instance(false).m_uiType == GuildSkillLW.UI_Type.SKILL_OPEN)
                {
                    IGameUI<GuildSkillLW>.Instance(false).SortListAndShowOpen(false);
                }
                else
                {
                    IGameUI<GuildSkillLW>.Instance(false).SortListAndShowLearn(false);

                }
            }

            
        }
    }
    static void OnFactionSkillStudyRet(GaldevioPacket p)
    {
        SC_FactionSkillStudyRet packet = new SC_FactionSkillStudyRet(p);
        // Same upsert as the open sync, but into m_mySkills, and the screen redraws only when it
        // is on the learn tab; the tip follows.
        if (packet != null && packet.errorcode == 0)
        {
           
            bool bexit = false;
            int i = 0;
            for (i = 0; i < m_mySkills.Count; i++)
            {
                if (m_mySkills[i].skillID == packet.skillID)
                {
                    m_mySkills[i].skillLevel = packet.skillLevel;
                    bexit = true;
                    continue;
                }
            }
            if (!bexit)
            {
                OneFactionSkill info = new OneFactionSkill();
                info.skillID = packet.skillID;
                info.skillLevel = packet.skillLevel;
                m_mySkills.Add(info);
            }
            if (IGameUI<GuildSkillLW>.Instance(false) != null)
            {
                if (IGameUI<GuildSkillLW>.Instance(false).m_uiType == GuildSkillLW.UI_Type.SKILL_LEARN)
                {
                    IGameUI<GuildSkillLW>.Instance(false).SortListAndShowLearn(false);
                }
            }

            GuildConfig.GuildSkillData skilldata = GuildConfig.GetSkillData(packet.skillID);
            string str = "";
            if(packet.skillLevel == 1)
            {
                str = skilldata.m_skillName + StringManager.GetString("GUILDSKILL_TIP22");
            }
            else
            {
                str = skilldata.m_skillName +StringManager.GetString("GUILDSKILL_TIP17")+string.Format(StringManager.GetString("LEVEL_JI"), packet.skillLevel.ToString());
            }
            TipsManage.ShowTips(StringManager.GetString(str));
        }
    }
    
    /// <summary>
    /// Only op 0 goes through the waiting check. Every other op value is sent at once, narrowed to
    /// a byte, together with the mail id.
    /// </summary>
    internal static void ReplyInvite(string strMailID, uint uOP)
    {
        // 在拒绝的时候增加一个判断当前时间跟拒绝时间是否小于8小时
        // 如果小于这个时间就不发送协议了，tips提示 还有多久可以加入下个仙盟
        if (uOP == 0)
        {
            var time = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.faction_inserttime);
            if (time != null)
            {
                // If the stored faction_inserttime value is still ahead of server time, the
                // remaining seconds are formatted and shown, and no request goes out.
                if (time.dnumber > RoleInfo.getServerTimeNow())
                {
                   var timestr = GameCommon.GetTimeStringByNum((int)(time.dnumber - RoleInfo.getServerTimeNow()), 1,true);
                    TipsManage.ShowTips(timestr+ StringManager.GetString("GUILD_JIARUCON"));
                    return;
                }
            }
        }
        
        CS_FactionInviteOperate cs = new CS_FactionInviteOperate();
        cs.emailid = strMailID ;
        cs.op = (byte)uOP ;
        Network.Send(cs);
    }
    static void OnGetInviteRet(GaldevioPacket p)
    {
        // The refuse tip is shown in addition to any result tip. Sucess removes the invite mail,
        // and TONext shows the wait time only while faction_inserttime is still ahead of server
        // time.
        SC_FactionInviteOperate packet = new SC_FactionInviteOperate(p);
        if (packet == null)
        {
            return ;
        }

        if (packet.op == (int)CS_FactionInviteOperate.FactionInviteType.Refuse)
        {
            TipsManage.ShowTips(StringManager.GetString("JUJUE_JUNTUAN"));
        }
        if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.Sucess)
        {
            MailManager.RemoveMail(packet.emailid);
        }
        else if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.IsMember)
        {
            TipsManage.ShowTips(StringManager.GetString("HAS_IN_JUNTUAN"));
        }
        else if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.MaxNumber)
        {
            TipsManage.ShowTips(StringManager.GetString("MAX_NUM_JUNTUAN"));
        }
        else if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.NoFaction)
        {
            TipsManage.ShowTips(StringManager.GetString("HAS_NO_JUNTUAN"));
        }
        else if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.NoData)
        {
            TipsManage.ShowTips(StringManager.GetString("DATA_ERRO"));
        }
        else if (packet.result == (int)SC_FactionInviteOperate.FactionInviteResultType.TONext)
        {
            var time = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.faction_inserttime);
            if (time != null)
            {
                if (time.dnumber > RoleInfo.getServerTimeNow())
                {
                    var timestr = GameCommon.GetTimeStringByNum((int)(time.dnumber - RoleInfo.getServerTimeNow()), 1, true);
                    TipsManage.ShowTips(timestr + StringManager.GetString("GUILD_JIARUCON"));
                    return;
                }
            }
        }
    }
    static void OnFactionInviteRet(GaldevioPacket p)
    {
        // Each of codes 0 to 4 maps to a tip (code 4 uses the TIP5 text); other codes show
        // nothing.
        SC_FactionInvite packet = new SC_FactionInvite(p);
        if (packet != null)
        {
            if (packet.errorcode == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("FACINVITE_TIP0"));
            }
            else if (packet.errorcode == 1)
            {
                TipsManage.ShowTips(StringManager.GetString("FACINVITE_TIP1"));
            }
            else if (packet.errorcode == 2)
            {
                TipsManage.ShowTips(StringManager.GetString("FACINVITE_TIP2"));
            }
            else if (packet.errorcode == 3)
            {
                TipsManage.ShowTips(StringManager.GetString("FACINVITE_TIP3"));
            }
            else if (packet.errorcode == 4)
            {
                TipsManage.ShowTips(StringManager.GetString("FACINVITE_TIP5"));
            }
        }
    }
   
    /// <summary>
    ///  仙盟武梁祠
    /// </summary>
    static void OnWenWuTime(GaldevioPacket p)
    {
        // Stores the activity state and times, then reacts to transitions by comparing the new
        // type with oldType, which has to be read before m_wwType is overwritten.
        SC_WenWuTime packet = new SC_WenWuTime(p);
        if (packet != null)
        {
            //activity logic
            uint oldType = m_wwType;
            m_wwType = packet.Type;
            m_wwStartTime = packet.startTime;
            m_wwEndTime = packet.endTime;
            // 今日大战结束
            if (m_wwType == (uint)WWType.ATTRBOSS && IGameUI<GuildDatiMain>.Instance(false) != null)
            {
                if (IGameUI<GuildDatiMain>.Instance(false) != null)
                {
                    TipsManage.ShowTips(StringManager.GetString("DATICLOSE_TIP"));
                }

                OpenWulueUI();
            }

            // This tip repeats on every time packet while the state stays NOOPEN.
            if (m_wwType == (uint)WWType.NOOPEN)
            {
                TipsManage.AddSystemTipsInfo("#cff0000" + StringManager.GetString("GUILDWENTAO_OPENTIP"));
            }

            //打开大战
            if (oldType == (uint)WWType.NOOPEN && m_wwType == (uint)WWType.DEFAULT)
            {
                // On NOOPEN to DEFAULT the tip always shows, and an open question screen is
                // swapped for the not-open screen with argument 0.
                TipsManage.ShowTips(StringManager.GetString("DATICLOSE_TIP"));
                if (IGameUI<GuildDatiMain>.Instance(false) != null)
                {
                    IGameUI<GuildDatiUnOpen>.Instance(true, GuildHappyMain.OnCloseOther).ShowUI(0);
                    IGameUI<GuildDatiMain>.Close(false);
                }
            }

            //关闭武略
            if (oldType == (uint)WWType.ATTRBOSS && m_wwType == (uint)WWType.CLOSED)
            {
                // On ATTRBOSS to CLOSED, only the first open screen among boss, question and
                // result is replaced by the not-open screen with argument 1.
                TipsManage.ShowTips(StringManager.GetString("GUILDTODAY_CLOSE"));
                if (IGameUI<GuildWuLueMain>.Instance(false) != null)
                {
                    IGameUI<GuildDatiUnOpen>.Instance(true, GuildHappyMain.OnCloseOther).ShowUI(1);
                    IGameUI<GuildWuLueMain>.Close(false);
                }
                else if (IGameUI<GuildDatiMain>.Instance(false) != null)
                {
                    IGameUI<GuildDatiUnOpen>.Instance(true, GuildHappyMain.OnCloseOther).ShowUI(1);
                    IGameUI<GuildDatiMain>.Close(false);
                }
                else if (IGameUI<GuildDatiResult>.Instance(false) != null)
                {
                    IGameUI<GuildDatiUnOpen>.Instance(true, GuildHappyMain.OnCloseOther).ShowUI(1);
                    IGameUI<GuildDatiResult>.Close(false);
                }
            }
        }
    }

    static void OnWenWuQuesion(GaldevioPacket p)
    {
        SC_WenWuQuesion packet = new SC_WenWuQuesion(p);
        if (packet != null)
        {
            m_wenWuQuesion = packet;
            if (IGameUI<GuildDatiMain>.Instance(false) != null)
            {
                IGameUI<GuildDatiMain>.Instance(false).UpdateAnswer();
            }
        }
    }

    static void OnWenWuQuesionRe(GaldevioPacket p)
    {
        SC_WenWuQuesionRe packet = new SC_WenWuQuesionRe(p);
        if (packet != null)
        {
            if (IGameUI<GuildDatiMain>.Instance(false) != null)
            {
                // The answer result is passed on only while the question screen is open.
                IGameUI<GuildDatiMain>.Instance(false).OnAnswerBack(packet);
            }
        }
    }


    static void OnWenWuBossSendData(GaldevioPacket p)
    {
        SC_WenWuBossSendData packet = new SC_WenWuBossSendData(p);
        if (packet != null)
        {
            // If the bag screen is open, the UI first jumps back to the main view. The boss screen
            // then opens, and the GuildHappyMain and question screens close.
            if (IGameUI<BagMain>.Instance(false) != null)
            {
                GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);  //跳到主界面
            }
            IGameUI<GuildWuLueMain>.Instance(true, GuildHappyMain.OnCloseOther).ShowUIInfo(packet);

            if (IGameUI<GuildHappyMain>.Instance(false) != null)
            {
                IGameUI<GuildHappyMain>.Close(false);
            }
            if (IGameUI<GuildDatiMain>.Instance(false) != null)
            {
                IGameUI<GuildDatiMain>.Close(false);
            }
        }
    }

    // 武略boss更新
    static void OnWenWuBossUpdate(GaldevioPacket p)
    {
        SC_WenWuBoss_Update packet = new SC_WenWuBoss_Update(p);
        if (packet != null)
        {
            if (IGameUI<GuildWuLueMain>.Instance(false) != null)
            {
                // Boss updates reach only an open boss screen and are dropped otherwise.
                IGameUI<GuildWuLueMain>.Instance(false).OnBossDataUpdate(packet);
            }
        }
    }

    static void OnWenWuBossBattle(GaldevioPacket p)
    {
        // The replay path mirrors OnFactionDupStartAtkRet but sets a win unconditionally, without
        // reading any field.
        if (AIReplayManager.m_bReplaying)
        {
            int iOldOffset = p.GetOffset();
            SC_WenWuBoss_Battle packet = new SC_WenWuBoss_Battle(p);
            BattleManager.m_bWin = true;
            p.SetOffset(iOldOffset);
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_WenWuBoss_Battle packet = new SC_WenWuBoss_Battle(p);
            if (packet != null)
            {
                IGameUI<GuildDatiResult>.Instance(true).ShowBattleResult(packet);
            }
        }
    }

    static void OnWenWuBossBuyAttr(GaldevioPacket p)
    {
        SC_WenWuBoss_BuyAttr packet = new SC_WenWuBoss_BuyAttr(p);
        if (packet != null)
        {
            if (IGameUI<GuildWuLueMain>.Instance(false) != null)
            {
                IGameUI<GuildWuLueMain>.Instance(false).OnBuyAtkBack(packet);
            }
        }
    }

    static void OnWenWuBossGetSort(GaldevioPacket p)
    {
        SC_WenWuBoss_GetSort packet = new SC_WenWuBoss_GetSort(p);
        if (packet != null)
        {
            // Opens or reuses the rank screen in Rival mode.
            IGameUI<GuildWentaoRank>.Instance(true).ShowRank(GuildWentaoRank.RankType.Rival, packet);
        }
    }

    //  仙盟义捐

    // open
    static void OnDonateOpenRet(GaldevioPacket p)
    {
        SC_FactionDonateOpenRet packet = new SC_FactionDonateOpenRet(p);
        if (packet != null)
        {
            // Caches the donate snapshot before the donate screen opens with
            // GuildHappyMain.OnCloseOther; an open GuildHappyMain then closes.
            m_factionDonateOpenRet = packet;

            IGameUI<GuildDonate>.Instance(true, GuildHappyMain.OnCloseOther).ShowUIInfo(); 
            if (IGameUI<GuildHappyMain>.Instance(false) != null)
            {
                IGameUI<GuildHappyMain>.Close(false);
            }
        }
    }

    // apply
    static void OnDonateApplyRet(GaldevioPacket p)
    {
        SC_FactionDonateApplyRet packet = new SC_FactionDonateApplyRet(p);
        if (packet != null)
        {
            if (packet.errorcode == 0)
            {
                if (IGameUI<GuildChosePiece>.Instance(false) != null)
                {
                    IGameUI<GuildChosePiece>.Instance(false).OnButtonClose();
                }
                // Apply success raises the cached apply count that OnDonateReceiveRet compares
                // with maxApplyNum; the snapshot must exist here.
                m_factionDonateOpenRet.curApplyNum++;
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("GUILDAPPLY_ERRTIP" + packet.errorcode));
            }
        }
    }

    // other
    static void OnDonateOtherRet(GaldevioPacket p)
    {
        SC_FactionDonateOtherRet packet = new SC_FactionDonateOtherRet(p);
        if (packet != null)
        {
            if (packet.errorcode == 0)
            {
                string strReward = "" ;
                // Only colors 4 and 5 have reward strings in m_DonateCfg; any other color returns
                // without showing rewards.
                switch( packet.donatecolor )
                {
                    case 4:
                        strReward = m_DonateCfg.getreward4 ;
                        break;
                    case 5:
                        strReward = m_DonateCfg.getreward5 ;
                        break;
                }

                if (strReward == "")
                {
                    return ;
                }
                // Each ';' entry is parsed as type-id-count, and the count is multiplied by
                // donatenum. For example, 2-1001-3 with donatenum 4 gives itemtype 2, id 1001 and
                // num 12. A malformed entry makes Convert.ToUInt32 or the index access throw.
                var strInfos = strReward.Split(';');
                List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
                for (int i = 0; i < strInfos.Length; i++)
                {
                    var info = new UIGetRewards.RewardInfo();
                    var str = strInfos[i];
                    var strs = str.Split('-');

                    info.id = Convert.ToUInt32(strs[1]);
                    info.itemtype = (byte)Convert.ToUInt32(strs[0]);
                    info.num = Convert.ToUInt32(strs[2]) * packet.donatenum;
                    list.Add(info);
                }

                UIGetRewards.ShowResult(list);

            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("GUILDDONATEOTHER_ERRTIP" + packet.errorcode));
            }
        }
    }

    static void OnDonateLogRet(GaldevioPacket p)
    {
        SC_FactionDonateLogRet packet = new SC_FactionDonateLogRet(p);
        if (packet != null)
        {
            if (packet.errorcode == 0)
            {
                IGameUI<GuildDonateInfo>.Instance(true).ShowUI(packet.donatelog, false);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("GUILDLOGRET_ERRTIP" + packet.errorcode));
            }
        }
    }

    static void OnDonateReceiveRet(GaldevioPacket p)
    {
        SC_FactionDonateReceiveRet packet = new SC_FactionDonateReceiveRet(p);
        if (packet != null)
        {
            if (packet.errorcode == 0)
            {
                IGameUI<GuildDonateInfo>.Instance(true).ShowUI(packet.donatelog, true);

                // Red-dot state 1 becomes 2 while applies remain and 0 otherwise. For example, 2
                // of 3 applies used gives 2, and 3 of 3 gives 0.
                if (m_redpointDonate == 1)
                {
                    if (m_factionDonateOpenRet.curApplyNum < m_factionDonateOpenRet.maxApplyNum)
                    {
                        m_redpointDonate = 2;
                    }
                    else
                    {
                        m_redpointDonate = 0;
                    }
                }
            }
            else
            {
                // The error tip appends the raw code to the text.
                TipsManage.ShowTips(StringManager.GetString("GUILDDONATE_RECERR") + packet.errorcode);
            }
        }
    }

    static void OnDonateUpdateOne(GaldevioPacket p)
    {
        SC_FactionDonateUpdateOne packet = new SC_FactionDonateUpdateOne(p);
        // Ignored until the open snapshot exists. optype 0 replaces the entry with the same
        // ownerid (uitype 0) or appends it (uitype 1); optype 1 removes the last matching entry
        // (uitype 2).
        if (m_factionDonateOpenRet == null)
        {
            return ;
        }

        if (packet != null)
        {
            int uitype = -1;
            if (packet.optype == 0) // 发布
            {
                bool bNew = true;
                for (int i = 0; i < m_factionDonateOpenRet.donatelist.Count; i++)
                {
                    if (m_factionDonateOpenRet.donatelist[i].ownerid == packet.donateitem.ownerid)
                    {
                        m_factionDonateOpenRet.donatelist[i] = packet.donateitem;
                        bNew = false;
                        uitype = 0; //更新
                        break;
                    }
                }

                if (bNew)
                {
                    uitype = 1;//增加
                    m_factionDonateOpenRet.donatelist.Add(packet.donateitem);
                }
            }
            else if (packet.optype == 1) // 领取
            {
                for (int i = m_factionDonateOpenRet.donatelist.Count - 1; i >= 0; i--)
                {
                    if (m_factionDonateOpenRet.donatelist[i].ownerid == packet.donateitem.ownerid)
                    {
                        m_factionDonateOpenRet.donatelist.RemoveAt(i);
                        uitype = 2; // 删除
                        break;
                    }
                }
            }

            // Other optypes, or a removal that found no match, leave uitype at -1, and the screen
            // is not touched.
            if (uitype == -1)
            {
                return ;
            }

            if (IGameUI<GuildDonate>.Instance(false) != null)
            {
                IGameUI<GuildDonate>.Instance(false).UpdateDonateList(uitype, packet.donateitem);
            }
        }
    }

    //仙盟-科技升级
    static void OnStudyOneSkillRet(GaldevioPacket p)
    {
        SC_FactionStudyOneSkillRet packet = new SC_FactionStudyOneSkillRet(p);
        // Upserts the skill into m_NewSkills by id. A new entry gets the learn tip and an existing
        // one the level-up tip; the new energy is stored and MoneyChange fires afterwards.
        if (packet != null && packet.errorcode == 0)
        {
            bool bnew = true;
            for (int i = 0; i < m_NewSkills.Count; i++)
            {
                if (m_NewSkills[i].skillID == packet.skillID)
                {
                    m_NewSkills[i].skillLevel = packet.currlv;
                    bnew = false;
                    break;
                }
            }
            if (bnew)
            {
                OneFactionSkill OneSkill = new OneFactionSkill();
                OneSkill.skillID = packet.skillID;
                OneSkill.skillLevel = packet.currlv;
                m_NewSkills.Add(OneSkill);

                TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLEARNSUCCESS"));//学习成功
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLVUPSUCCESS"));//升级成功
            }
            if (IGameUI<GuildNewSkill>.Instance(false) != null)
            {
                IGameUI<GuildNewSkill>.Instance(false).ShowUI();
                IGameUI<GuildNewSkill>.Instance(false).ShowEfc();
            }
            m_currenergy = packet.currenergy;
            EventManager.OnEvent(EventManager.EventType.MoneyChange);

           
        }
        else if (packet != null && packet.errorcode != 0)
        {
            // Failure tips use the prefix plus the error code as the string key.
            TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLVUPERR" + packet.errorcode));
        }
    }

    //仙盟-增加科技能量
    static void OnSkillAddEnergyRet(GaldevioPacket p)
    {
        SC_FactionSkillAddEnergyRet packet = new SC_FactionSkillAddEnergyRet(p);
        if (packet != null)
        {
            // Stores the energy total from the reply, then fires MoneyChange.
            m_currenergy = packet.currenergy;
            EventManager.OnEvent(EventManager.EventType.MoneyChange);
        }
    }

    internal static OneFactionSkill GetOneFactionSkill(uint uid)
    {
        // Linear search of m_NewSkills; returns null when no entry has that id.
        for (int i = 0; i < m_NewSkills.Count; i++)
        {
            if (m_NewSkills[i].skillID == uid)
            {
                return m_NewSkills[i];
            }
        }

        return null;
    }

    internal static void DeleteMineDonateData()
    {
        // Removes the first donate entry owned by the player. m_factionDonateOpenRet must be set,
        // since it is read without a null test.
        for (int i = 0; i < m_factionDonateOpenRet.donatelist.Count; i++)
        {
            if (m_factionDonateOpenRet.donatelist[i].ownerid == RoleInfo.m_strGuid)
            {
                m_factionDonateOpenRet.donatelist.RemoveAt(i);
                return ;
            }
        }
    }
}
