/*
 * Client-side state and message handling for a timed boss event. Init binds the server's boss
 * messages to handlers, and the Send methods issue requests. Each handler parses its packet into
 * the static fields at the bottom and then refreshes whichever boss panels are open. OnGetInit
 * fills the day's boss schedule, which OnUpdate, JudgeRed and GetNearBossTime all compare against
 * server time. OnGetCurBoss and OnGetNoBossInfo switch between the active-boss state and the
 * next-boss preview, and fight, HP-refresh and loot requests are skipped until a current boss with
 * a guid is held.
 */
using System.Collections.Generic;
using System;

static class AnimalsKuaFuBossManage
{
    internal static void Init()
    {
        // Each boss message id is bound to its handler here, so none of the fields below change
        // until Init has run.
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_ENTERGAMEINIT, OnGetInit);			//上线时通知当天开放的BOSS列表
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_CURBOSSINFORET, OnGetCurBoss);			//返回当前BOSS信息
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_BATTLERET, OnGetBattleResult);			//战斗请求返回
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_BATTLERETTHREE, OnGetKillResult);			//击杀
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_BATTLEERR, OnGetErrorResult);			//错误处理
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_HPRET, OnGetHP);			//刷新HP
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_RPINFOR_, OnGetHongBao);			//显示红包
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_RPRET, OnGetHongBaoResult);			//抢红包返回
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_RPLOG, OnGetHongBaoLog);			//红包记录
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_NOBOSSINFO, OnGetNoBossInfo);			//当前无BOSS信息
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_RANKINFO, OnUpdateMyInfo);			//我的伤害变化信息
        Network.Register((int)SC_MsgID.SC_MSG_BOSS_SORTLIST, OnUpdateRank);			//返回伤害排名
    }

    internal static void OnUpdate()
    {
        // The start reminder needs the open-level gate, the module switch and a non-empty schedule
        // from OnGetInit.
        bool isOpen = OpenLimit.GetOpen((uint)(EOpenLimit.eol_kfmboss)) && ModuleManager.GetModuleState(EModule.KFMBoss);
        if (isOpen)
        {
            if (m_listTodayBoss.Count > 0)
            {
                DateTime now = RoleInfo.getServerDateTimeNow();
                DateTime timebeg = new DateTime(now.Year, now.Month, now.Day, 20, 50, 0);
                DateTime timeend = new DateTime(now.Year, now.Month, now.Day, 21, 0, 0);
                double localtime = RoleInfo.getServerTimeNow();
                // Converts today's 20:50 and 21:00 wall-clock marks to the server timestamp scale
                // by offsetting the current timestamp; at 20:55, beg is localtime - 300 and end is
                // localtime + 300, so the check passes.
                double beg = localtime + (timebeg - now).TotalSeconds;
                double end = localtime + (timeend - now).TotalSeconds;

                if (localtime > beg && localtime < end && localtime > m_fTipsShowTime)
                {
                    ShowTips();

                    // Throttles the reminder to once every 120 seconds; because m_fTipsShowTime
                    // starts at 0, the first frame inside the window shows it at once, giving
                    // about five reminders in the ten-minute window.
                    m_fTipsShowTime = localtime + 2 * 60;
                }
            }
        }
    }

    static void ShowTips()
    {
        TipsInfo tipsInfo = new TipsInfo();
        tipsInfo.m_channel = (byte)Protocol.CHAT_CHANNEL.CC_SYSYTEM;
        tipsInfo.m_Content = StringManager.GetString("WORLD_BOSS_BEGING_TIPS");
        tipsInfo.m_showTime = 0;

        TipsManage.AddTipsInfo(tipsInfo);
    }

    internal static bool JudgeRed()
    {
        bool result = false;

        bool isOpen = OpenLimit.GetOpen((uint)(EOpenLimit.eol_kfmboss)) && ModuleManager.GetModuleState(EModule.KFMBoss);
        // The dot needs a current boss with a guid and server time inside at least one scheduled
        // [opentime, endtime) window; the loop stops at the first match.
        if (isOpen && m_CurBoss != null && m_CurBoss.bossguid != "")
        {
            double localtime = RoleInfo.getServerTimeNow();
            for (int i = 0; i < m_listTodayBoss.Count; ++i)
            {
                MBossBase boss = m_listTodayBoss[i];
                if ((localtime >= boss.opentime) && (localtime < boss.endtime))
                {
                    result = true;
                    break;
                }
            }
        }

        // Called on both outcomes, so the dot is cleared as well as set.
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eKuaFuBoss, result);
        return result;
    }

    internal static void SendGetCurBossMsg()
    {
        CS_MBossCurBossInfo msg = new CS_MBossCurBossInfo();
        Network.Send(msg);
    }

    internal static void SendFightMsg()
    {
        if (m_CurBoss != null && m_CurBoss.bossguid != "")
        {
            // Emptied before each fight, so the win screen in OnGetBattleResult shows only kill
            // rewards that OnGetKillResult delivered for this battle, or none.
            m_listKillReward.Clear();
            CS_MBossBattle msg = new CS_MBossBattle();
            msg.bossguid = m_CurBoss.bossguid;
            Network.Send(msg);
        }
    }

    internal static void SendRefreshHPMsg()
    {
        // An HP of 0 suppresses refresh requests; OnGetHongBao sets it to 0 when the red packet's
        // wintype is 0.
        if (m_CurBoss != null && m_CurBoss.bossguid != "" && m_nBossHp != 0)
        {
            CS_MBossRefreshHP msg = new CS_MBossRefreshHP();
            msg.bossguid = m_CurBoss.bossguid;
            Network.Send(msg);
        }
    }

    internal static void SendGetHongBaoMsg()
    {
        if (m_CurBoss != null && m_CurBoss.bossguid != "")
        {
            CS_MBossLootRedPacket msg = new CS_MBossLootRedPacket();
            msg.bossguid = m_CurBoss.bossguid;
            Network.Send(msg);
        }
    }

    internal static void SendGetHongBaoLogMsg()
    {
        CS_MBossRedPacketLog msg = new CS_MBossRedPacketLog();
        Network.Send(msg);
    }

    internal static void SendGetRankMsg()
    {
        CS_MBossSortList msg = new CS_MBossSortList();
        Network.Send(msg);
    }
    
    internal static void OnGetInit(GaldevioPacket p)
    {
        SC_MBossEnterGameInit msg = new SC_MBossEnterGameInit(p);
        m_listTodayBoss.Clear();
        m_listTodayBoss.AddRange(msg.MBossBaseList);
    }

    internal static void OnGetCurBoss(GaldevioPacket p)
    {
        SC_MBossCurBossInfoRet msg = new SC_MBossCurBossInfoRet(p);
        // Damage and HP values arrive as strings and go through StringToLong, so a malformed value
        // becomes 0 instead of throwing.
        m_nMyHurt = StringToLong(msg.myhurt);
        m_nMyRank = msg.myrank;
        m_nFreeFightTimes = msg.freetimes;
        m_nHasFightTimes = msg.battletimes;
        m_bCostDiamond = msg.conunbind;
        m_nBossLevel = msg.level;
        m_nBossHp = StringToLong(msg.hp);
        // The previous HP is aligned with the fresh value, so no old difference carries over from
        // an earlier boss.
        m_nBossPreHp = m_nBossHp;
        m_nBossMaxHp = StringToLong(msg.maxhp);
        m_CurBoss = msg.bossinfo;
        m_HongBao = msg.redpacketinfo;
        m_listRank.Clear();
        m_listRank.AddRange(msg.sortlist);

        // Clears the next-boss preview that OnGetNoBossInfo fills, since an active boss now
        // replaces it.
        m_strShowBossDesc = "";
        m_nShowBossID = 0;
        m_strShowBossName = "";
        m_nShowBossColor = 0;
        m_nShowBossOpenTime = 0;

        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIWorldBoss>.Instance(false).ShowInfo();
        }
    }
    
    internal static void OnGetBattleResult(GaldevioPacket p)
    {
        // During a replay the packet is queued for BattleManager instead of updating live state.
        if (AIReplayManager.m_bReplaying)
        {
            int offset = p.GetOffset();
            SC_MBossBattleRet msg = new SC_MBossBattleRet(p);
            BattleManager.m_bWin = true; 
            // Parsing advanced the read offset; restoring it lets the queued packet be read again
            // from the start of this message.
            p.SetOffset(offset); 
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_MBossBattleRet msg = new SC_MBossBattleRet(p);
            m_nHasFightTimes = msg.battleTimes;
            m_listFirstReward.Clear();
            m_listFirstReward.AddRange(msg.firstreward);
            m_listNormalReward.Clear();
            m_listNormalReward.AddRange(msg.commomreward);

            ulong myhurt = StringToLong(msg.myhurt);
            // m_listKillReward holds whatever OnGetKillResult stored since SendFightMsg cleared
            // it.
            IGameUI<UIWorldBossWin>.Instance().ShowResult(myhurt, m_listFirstReward, m_listNormalReward, m_listKillReward);
        }
    }
    
    internal static void OnGetKillResult(GaldevioPacket p)
    {
        SC_MBossBattleDeathRet msg = new SC_MBossBattleDeathRet(p);
        m_listKillReward.Clear();
        m_listKillReward.AddRange(msg.killreward);
    }
    
    internal static void OnGetErrorResult(GaldevioPacket p)
    {
        SC_MBossBattleErrRet msg = new SC_MBossBattleErrRet(p);
    }
    
    internal static void OnGetHP(GaldevioPacket p)
    {
        SC_MBossRefreshHPRet msg = new SC_MBossRefreshHPRet(p);
        m_nBossHp = StringToLong(msg.curhp);

        // m_nBossPreHp is only caught up when UIWorldBoss is closed; while the panel is open it
        // keeps the older value for ShowBossHP.
        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIWorldBoss>.Instance(false).ShowBossHP();
        }
        else
        {
            m_nBossPreHp = m_nBossHp;
        }
    }
    
    internal static void OnGetHongBao(GaldevioPacket p)
    {
        SC_MBossRedPacketInfo msg = new SC_MBossRedPacketInfo(p);
        m_HongBao = msg.redpacketinfo;
        // A wintype of 0 zeroes the boss HP, which also stops SendRefreshHPMsg from sending
        // further refreshes.
        if (m_HongBao.wintype == 0)
        {
            m_nBossHp = 0;
        }

        if (IGameUI<UIWorldBossHongBao>.Instance(false) != null)
        {
            IGameUI<UIWorldBossHongBao>.Instance(false).ShowHongBao();
        }

        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            // The panel's flag is reset before ShowInfo redraws it.
            IGameUI<UIWorldBoss>.Instance(false).m_bHasSendUpdateMsg1 = false;
            IGameUI<UIWorldBoss>.Instance(false).ShowInfo();
        }
    }

    internal static void OnGetHongBaoResult(GaldevioPacket p)
    {
        SC_MBossLootRedPacketRet msg = new SC_MBossLootRedPacketRet(p);
        // Only a zero errorcode updates the loot count and shows rewards; any other code leaves
        // everything unchanged.
        if (msg.errorcode == 0)
        {
            // m_HongBao can be null after OnGetNoBossInfo, so the count is only stored when a red
            // packet is held.
            if (m_HongBao != null)
            {
                m_HongBao.loottimes = msg.loottimes;
            } 

            List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
            // Each server reward entry is copied in order into the reward popup's format.
            for (int i = 0; i < msg.rpreward.Count; ++i)
            {
                UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                reward.itemtype = (byte)msg.rpreward[i].RewardType;
                reward.id = msg.rpreward[i].defineid;
                reward.num = msg.rpreward[i].count;
                list.Add(reward);
            }

            UIGetRewards.ShowResult(list);

            if (IGameUI<UIWorldBossHongBao>.Instance(false) != null)
            {
                IGameUI<UIWorldBossHongBao>.Instance(false).ShowLeftNumber();
            }
        }
    }
    
    internal static void OnGetHongBaoLog(GaldevioPacket p)
    {
        SC_MBossRedPacketLogRet msg = new SC_MBossRedPacketLogRet(p);
        m_listHBLog.Clear();
        m_listHBLog.AddRange(msg.rploglist);

        if (IGameUI<UIWorldBossHongBao>.Instance(false) != null)
        {
            IGameUI<UIWorldBossHongBao>.Instance(false).ShowLog();
        }
    }
    
    internal static void OnGetNoBossInfo(GaldevioPacket p)
    {
        SC_MBossNoBossInfoRet msg = new SC_MBossNoBossInfoRet(p);
        m_strShowBossDesc = msg.bossdesc;
        m_strShowBossName = msg.nextbossname;
        m_nShowBossColor = msg.color;
        m_nShowBossOpenTime = msg.opentime;
        m_nShowBossID = msg.showmodel;

        // Dropping the boss and red packet makes JudgeRed return false and makes the guid-checking
        // Send methods skip sending until OnGetCurBoss arrives again.
        m_CurBoss = null;
        m_HongBao = null;
        m_nHasFightTimes = 0;
        m_nFreeFightTimes = 0;

        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIWorldBoss>.Instance(false).ShowInfo();
        }
    }
    
    internal static void OnUpdateMyInfo(GaldevioPacket p)
    {
        SC_MBossRankInfo msg = new SC_MBossRankInfo(p);
        m_nMyRank = msg.myrank;
        m_nMyHurt = StringToLong(msg.myhurt);

        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIWorldBoss>.Instance(false).ShowInfo();
        }
    }

    internal static void OnUpdateRank(GaldevioPacket p)
    {
        SC_MBossSortListRet msg = new SC_MBossSortListRet(p);
        m_listRank.Clear();
        m_listRank.AddRange(msg.sortlist);

        if (IGameUI<UIWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIWorldBoss>.Instance(false).ShowInfo();
        }
    }

    internal static ulong StringToLong(string strSource)
    {
        ulong result = 0;
        // Returns 0 for an empty string or for any character outside '0'-'9': "1500" gives 1500,
        // while "-5", " 15" and "1.5" all give 0.
        if ((strSource != "") && IsNumber(strSource))
        {
            result = ulong.Parse(strSource);
        }

        return result;
    }

    static bool IsNumber(string strNum)
    {
        for (int i = 0; i < strNum.Length; ++i)
        {
            if (strNum[i] < '0' || strNum[i] > '9')
            {
                return false; 
            }
        }

        return true;
    }

    internal static long GetNearBossTime()
    {
        // Returns 0 as soon as any boss is open, otherwise the earliest future opentime, and -1 if
        // the schedule is empty or every boss has ended; at time 100, windows [150,250] and
        // [200,300] give 150, while a window [50,120] gives 0.
        long time = -1;
        double localtime = RoleInfo.getServerTimeNow();
        for (int i = 0; i < m_listTodayBoss.Count; ++i)
        {
            if (localtime < m_listTodayBoss[i].opentime)
            {
                if (time == -1)
                    time = m_listTodayBoss[i].opentime;
                else
                    time = Math.Min(time, (m_listTodayBoss[i].opentime));
            }
            else if ((localtime >= m_listTodayBoss[i].opentime) && (localtime < m_listTodayBoss[i].endtime))
            {
                time = 0;
                break;
            }
        }

        return time;
    }

    /// <summary>
    /// Player and boss totals, set by OnGetCurBoss and updated by the HP, rank and battle handlers.
    /// </summary>
    internal static ulong m_nMyHurt = 0;
    internal static ulong m_nMyRank = 0;
    internal static uint m_nFreeFightTimes = 0;
    internal static uint m_nHasFightTimes = 0;
    internal static uint m_bCostDiamond = 0;
    internal static uint m_nBossLevel = 0;
    internal static ulong m_nBossHp = 0;
    /// <summary>
    /// The HP from before the latest refresh, kept apart from m_nBossHp while the boss panel is
    /// open.
    /// </summary>
    internal static ulong m_nBossPreHp = 0;
    internal static ulong m_nBossMaxHp = 0;

    /// <summary>
    /// Preview of the next boss, filled only while no boss is active.
    /// </summary>
    internal static string m_strShowBossDesc = "";
    internal static uint m_nShowBossID = 0;
    internal static string m_strShowBossName = "";
    internal static byte m_nShowBossColor = 0;
    internal static uint m_nShowBossOpenTime = 0;

    /// <summary>
    /// Null while no boss is active; most Send methods check it before sending.
    /// </summary>
    internal static MBossBase m_CurBoss = null;
    internal static List<MBossBase> m_listTodayBoss = new List<MBossBase>();
    internal static List<HurtSort> m_listRank = new List<HurtSort>();
    internal static MBossRedPacket m_HongBao = null;
    internal static List<RPLogInfo> m_listHBLog = new List<RPLogInfo>();
    internal static List<OneReward> m_listFirstReward = new List<OneReward>();
    internal static List<OneReward> m_listNormalReward = new List<OneReward>();
    internal static List<OneReward> m_listKillReward = new List<OneReward>();
    /// <summary>
    /// Server timestamp before which the start reminder is not shown again.
    /// </summary>
    static double m_fTipsShowTime = 0;
}
