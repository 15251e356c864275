/*
 * Keeps the client-side state of the cross-server war and the cross-server arena in static fields,
 * fills it from server replies, and drives the matching windows. Each Send method sends one
 * request, and Init binds a handler to each reply, so Init must run before any reply can be
 * handled. Handlers decode the packet and overwrite or adjust the shared fields. They then refresh
 * only the windows that are already open, and several recompute the menu red dot through
 * CheckServiceWarRed. The Check methods read the same fields and the server clock to decide
 * whether red dots show or a battle may start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

internal static class ServiceWarManager
{
    /// <summary>
    /// The four window timestamps are compared with RoleInfo.getServerTimeNow(). A value of 0 means
    /// not yet received, and most checks below require both ends of a window to be above zero
    /// before comparing.
    /// </summary>
    internal static uint m_nBeginTime = 0;				//同服战开始时间
    internal static uint m_nEndTime = 0;				//同服战结束时间
    internal static uint m_nArenaBeginTime = 0;			//同服竞技场开始时间
    internal static uint m_nArenaEndTime = 0;			//同服竞技场结束时间

    internal static byte m_nCamp;						//同服战阵营

    internal static uint m_uBattleTimes;				//同服战挑战次数
    internal static uint m_uArenaTimes;					//同服竞技场挑战次数
    internal static uint m_uScore;						//同服战积分
    /// <summary>
    /// Snapshot of m_uScore taken in BeginBattleTarget just before a war battle request, so the
    /// score from before the fight stays available after the result arrives.
    /// </summary>
    internal static uint m_uOldScore;					//挑战之前的同服战积分
    internal static uint m_uBuyTimes;					//可购买次数
    internal static uint m_uBuyArenaTimes;				//可购买次数

    internal static uint m_uRank;						//跨服战排名
    internal static uint m_uWinTimes;					//跨服战连胜次数

    internal static bool m_bWar2Invite = false;			//同服竞技场是否有邀请
    internal static uint m_uArenaRank;					//跨服竞技场排名

    internal static bool m_bHasEnter = false;		//同服战未开始
    internal static bool m_bHasEnterServiceReward = false;		//同服排名奖励

    /// <summary>
    /// Set by OnGetInvite the first time it opens the invite popup. Nothing in this class clears
    /// it, so that path shows the popup at most once while the flag stays set.
    /// </summary>
    internal static bool m_bHasOpenInvite = false;			//同服竞技场已打开弹出邀请

    internal static List<stKFTargetItem> m_TargetPlayerList = new List<stKFTargetItem>();		// 跨服战匹配玩家
    internal static List<stKFSortFirstItem> m_RankPlayerList = new List<stKFSortFirstItem>();	// 跨服战排名前十玩家
    internal static List<byte> m_WinEncList = new List<byte>();									// 跨服战连胜奖励记录
    internal static List<stKFArenaItem> m_ArenaTargetList = new List<stKFArenaItem>();			// 跨服竞技场匹配玩家
    internal static List<uint> m_CanGetList = new List<uint>();									// 跨服竞技场可领取排名奖励
    internal static List<uint> m_GetEncList = new List<uint>();									// 跨服竞技场已领取排名
    internal static List<stKFArenaSortItem> m_ArenaSortList = new List<stKFArenaSortItem>();	// 跨服竞技场玩家榜记录

    /// <summary>
    /// 初始化
    /// </summary>
    internal static void Init()
    {
        Network.Register(10497, OnGetOpenData);
        Network.Register(10513, OnGetBuyTimesResult);
        Network.Register(10500, OnGetBattleResultWar1);
        Network.Register(10511, OnGetBattleResultWar2);
        Network.Register(10517, OnGetWinEncRecord);
        Network.Register(10502, OnGetWinEncResult);
        Network.Register(10525, OnGetInvite);
        Network.Register(10515, OnGetArenaBuyTimesResult);
        Network.Register(10509, OnGetTarget);
        Network.Register(10521, OnGetAllServiceEnc);
        Network.Register(10523, OnGetServiceOneEncResult);
        Network.Register(10519, OnGetArenaRank);
        Network.Register(10506, OnGetLookPlayerData);
        Network.Register(10527, OnGetInitData);
    }

    /// <summary>
    /// 发送跨服战开启界面
    /// </summary>
    internal static void SendOpenMsg()
    {
        CS_OpenKFDlg msg = new CS_OpenKFDlg();
        Network.Send(msg);
    }

    /// <summary>
    /// 接收跨服战
    /// </summary>
    static void OnGetOpenData(GaldevioPacket p)
    {
        // Every listed field and both player lists are replaced from the reply, so this handler is
        // the full refresh of the war state. m_uOldScore, the arena lists and the invite flags are
        // left as they were.
        SC_OpenKFDlg msg = new SC_OpenKFDlg(p);
        m_nBeginTime	= msg.begintime;
        m_nEndTime		= msg.endtime;
        m_nArenaBeginTime	= msg.arenabegintime;
        m_nArenaEndTime		= msg.arenaendtime;
        m_nCamp			= msg.camp;
        m_uBattleTimes	= msg.battletimes;
        m_uArenaTimes	= msg.arenatimes;
        m_uScore		= msg.jifen;
        m_uBuyTimes		= msg.buytimes;
        m_uBuyArenaTimes = msg.buyarenatimes;
        m_uRank			= msg.sortno;
        m_uWinTimes		= msg.wintimes;

        m_TargetPlayerList.Clear();
        m_TargetPlayerList.AddRange(msg.playerlist);

        m_RankPlayerList.Clear();
        m_RankPlayerList.AddRange(msg.sortfirst);

        // Instance(false) is checked for null before use, so only windows that already exist are
        // refreshed and none is opened here; Instance(true) is what the other handlers use to show
        // a window.
        if (IGameUI<UIServiceWarMain>.Instance(false) != null)
        {
            IGameUI<UIServiceWarMain>.Instance(false).ShowInfo();
        }

        if (IGameUI<UIServiceWar1>.Instance(false) != null)
        {
            IGameUI<UIServiceWar1>.Instance(false).ShowInfo();
        }

        if (IGameUI<UIServiceWar2>.Instance(false) != null)
        {
            IGameUI<UIServiceWar2>.Instance(false).ShowInfo();
        }

        // Recomputed after the times are stored, because CheckServiceWarRed reads the new window
        // times.
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, CheckServiceWarRed());
    }

    /// <summary>
    /// 选择阵营
    /// </summary>
    internal static void SelectCamp(uint uCamp)
    {
        // The camp is stored locally right after sending, without waiting for a reply. In an
        // unchecked context the byte cast keeps only the low 8 bits, so a uCamp of 256 would be
        // sent and stored as 0.
        Network.Send( new CS_ChooseCamp() { camp = (byte)uCamp} );

        m_nCamp = (byte)uCamp;
    }

    /// <summary>
    /// 跨服战发送购买战斗次数信息
    /// </summary>
    internal static void BuyBattleTims(uint uBuyTimes)
    {
        // The requested count is cast to byte, so values above 255 wrap. The local counters change
        // only when OnGetBuyTimesResult reports the purchase.
        Network.Send( new CS_KFBuyTimes() { times = (byte)uBuyTimes} );
    }

    /// <summary>
    /// 返回购买战斗次数信息
    /// </summary>
    static void OnGetBuyTimesResult(GaldevioPacket p)
    {
        SC_KFBuyTimes msg = new SC_KFBuyTimes(p);

        // The count from the reply raises both the remaining battles and the bought total. For
        // example, 3 remaining and 2 bought before a reply of 1 become 4 and 3.
        m_uBattleTimes += msg.times;
        m_uBuyTimes += msg.times;

        if (IGameUI<UIServiceWar1>.Instance(false) != null)
        {
            IGameUI<UIServiceWar1>.Instance(false).ShowFightTimes();
        }

        TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_BUY_TIMES_SUCCESS"), 2f, false);
    }


    /// <summary>
    /// 跨服竞技场发送购买战斗次数信息
    /// </summary>
    internal static void BuyArenaBattleTims(uint uBuyTimes)
    {
        // As in BuyBattleTims, the count is cast to byte, and the arena counters change only in
        // OnGetArenaBuyTimesResult.
        Network.Send(new CS_KFArenaBuyTimes() { times = (byte)uBuyTimes });
    }

    /// <summary>
    /// 返回购买竞技场战斗次数信息
    /// </summary>
    static void OnGetArenaBuyTimesResult(GaldevioPacket p)
    {
        SC_KFArenaBuyTimes msg = new SC_KFArenaBuyTimes(p);

        m_uArenaTimes += msg.times;
        m_uBuyArenaTimes += msg.times;

        if (IGameUI<UIServiceWar2>.Instance(false) != null)
        {
            IGameUI<UIServiceWar2>.Instance(false).ShowFightTimes();
        }

        TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_BUY_TIMES_SUCCESS"), 2f, false);
    }

    /// <summary>
    /// 发送战斗匹配对象信息
    /// </summary>
    internal static void BeginBattleTarget(string strPlayerID, uint uWarType)
    {
        // uWarType 1 selects the war and 2 the arena; any other value sends nothing.
        if (uWarType == 1)
        {
            // Taken before sending so the pre-battle score is kept, since OnGetOpenData later
            // overwrites m_uScore.
            m_uOldScore = m_uScore;
            Network.Send(new CS_KFBattle() { targetId = strPlayerID });
        }
        else if (uWarType == 2)
        {
            Network.Send(new CS_KFArenaBattle() { targetId = strPlayerID });
        }
    }

    /// <summary>
    /// 返回跨服战战斗结果
    /// </summary>
    static void OnGetBattleResultWar1(GaldevioPacket p)
    {
        // While a replay is running, the packet is added unparsed to BattleManager.m_ListMessage
        // instead of being shown now.
        if (AIReplayManager.m_bReplaying)
        {
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_KFBattle msg = new SC_KFBattle(p);

            if (msg.win == 1)
            {
                uint uPoint = 0;
                // On a win, the counts of all reward entries whose RewardType is 65 are added up.
                // For example, two such entries with counts 10 and 5 pass 15 to the win window,
                // along with the win streak and msg.jifen.
                for (int i = 0; i < msg.reward.Count; i++)
                {
                    if (msg.reward[i].RewardType == 65)
                    {
                        uPoint += msg.reward[i].count;
                    }
                }

                IGameUI<UIServiceWarWin>.Instance(true).ShowBattleResult(msg.wintimes, uPoint, msg.jifen);
            }
            else
            {
                uint uPoint = 0;
                // Here each matching entry assigns to uPoint rather than adding to it, so the lose
                // window receives the count of the last matching entry.
                for (int i = 0; i < msg.reward.Count; i++)
                {
                    if (msg.reward[i].RewardType == 65)
                    {
                        uPoint = msg.reward[i].count;
                    }
                }

                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_4, 0, msg.jifen, uPoint, 0);
            }
        }
    }

    /// <summary>
    /// Picks the window to return to after a battle. It opens the war window while inside the war
    /// period, otherwise the arena window while inside the arena period, otherwise the main window.
    /// Both bounds are exclusive here, unlike the inclusive checks in CheckWinTimesReward and
    /// CheckCanBattleWar.
    /// </summary>
    internal static void BattleOver()
    {
        double nowTime = RoleInfo.getServerTimeNow();

        if (m_nBeginTime > 0 && m_nEndTime > 0 && m_nBeginTime < nowTime && m_nEndTime > nowTime)             //在跨服战时间内
        {
            IGameUI<UIServiceWar1>.Instance(true);
        }
        else if (m_nArenaBeginTime > 0 && m_nArenaEndTime > 0 && m_nArenaBeginTime < nowTime && m_nArenaEndTime > nowTime)
        {
            IGameUI<UIServiceWar2>.Instance(true);
        }
        else
        {
            IGameUI<UIServiceWarMain>.Instance(true);
        }
    }

    /// <summary>
    /// 返回跨服竞技场战斗结果
    /// </summary>
    static void OnGetBattleResultWar2(GaldevioPacket p)
    {
        if (AIReplayManager.m_bReplaying)
        {
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_KFArenaUpdateRank msg = new SC_KFArenaUpdateRank(p);
            // One arena attempt is used per result, and the counter is kept from wrapping below
            // zero.
            if (m_uArenaTimes != 0)
            {
                m_uArenaTimes--;
            }

            //ret == 1 playerId胜.。 ret = 2 playerid 负
            if (msg.ret == 1)
            {
                // The player's stored rank becomes msg.playerrank. In the target list, the
                // player's entry and the opponent's entry each take their new rank. ShowWin
                // receives the opponent's new rank first, then the player's.
                m_uArenaRank = msg.playerrank;

                for (int i = 0; i < m_ArenaTargetList.Count; i++)
                {
                    if (m_ArenaTargetList[i].playerId == msg.playerId)
                    {
                        m_ArenaTargetList[i].rank = msg.playerrank;
                    }
                    else if (m_ArenaTargetList[i].playerId == msg.targetId)
                    {
                        m_ArenaTargetList[i].rank = msg.targetrank;
                    }
                }
                IGameUI<UIServiceWarWin>.Instance(true).ShowWin(msg.targetrank, msg.playerrank);
            }
            else if (msg.ret == 0)
            {
                // On ret 0 the player's rank is passed as both values, so the win window shows an
                // unchanged rank.
                IGameUI<UIServiceWarWin>.Instance(true).ShowWin(msg.playerrank, msg.playerrank);
            }
            else if (msg.ret == 2)
            {
                // ret 2 and ret 3 show the same lose window. Any other ret value shows nothing,
                // although the attempt counter has already been decremented.
                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
            }
            else if (msg.ret == 3)
            {
                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
            }
        }
    }
    
    /// <summary>
    /// 刷新跨服战玩家列表
    /// </summary>
    internal static void RefreshTargetPlayer()
    {
        CS_KFRefreshTarget msg = new CS_KFRefreshTarget();
        Network.Send(msg);
    }

    /// <summary>
    /// 跨服战发送获取连胜奖励信息
    /// </summary>
    internal static void GetWinEncRecord()
    {
        CS_KFOpenWinTimesEnc msg = new CS_KFOpenWinTimesEnc();
        Network.Send(msg);
    }

    /// <summary>
    /// 接收跨服战获取连胜奖励信息
    /// </summary>
    static void OnGetWinEncRecord(GaldevioPacket p)
    {
        SC_KFOpenWinTimesEnc msg = new SC_KFOpenWinTimesEnc(p);

        // The received list replaces the claimed win-streak reward ids. The reward window and the
        // war window's red mark are then refreshed from it.
        m_WinEncList.Clear();
        m_WinEncList.AddRange(msg.getlist);

        if (IGameUI<UIServiceWarEnc1>.Instance(false) != null)
        {
            IGameUI<UIServiceWarEnc1>.Instance(false).ShowEnc(m_WinEncList);
        }

        if (IGameUI<UIServiceWar1>.Instance(false) != null)
        {
            IGameUI<UIServiceWar1>.Instance(false).UpdateWinTimesRewardRed();
        }

        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, CheckServiceWarRed());
    }

    /// <summary>
    /// 发送跨服战获取领取奖励记录信息
    /// </summary>
    internal static void SendGetWinEnc(uint uID)
    {
        Network.Send( new CS_KFGetEnc() { id = (byte)uID});
    }

    /// <summary>
    /// 接收跨服战获取领取奖励记录信息
    /// </summary>
    static void OnGetWinEncResult(GaldevioPacket p)
    {
        SC_KFGetEnc msg = new SC_KFGetEnc(p);
        // The claimed id is appended without a duplicate check, unlike the rank list in
        // OnGetServiceOneEncResult.
        m_WinEncList.Add(msg.id);

        // The config entry keyed by the id holds one reward as type, id and count separated by
        // '-'. For example, "3-1001-5" gives type 3, item 1001, count 5. uint.Parse throws on a
        // part that is not a number, and a string with fewer than three parts throws on indexing.
        ServiceWarConfig.ServiceWinEnc winEnc = (ServiceWarConfig.ServiceWinEnc)ServiceWarConfig.m_ListServiceWinEnc[(uint)msg.id];
        if (winEnc != null)
        {
            string[] strTemp = winEnc.m_strEnc.Split(new char[] { '-' });
            uint uItemType = uint.Parse(strTemp[0]);
            uint uItemId = uint.Parse(strTemp[1]);
            uint uItemNum = uint.Parse(strTemp[2]);

            List<UIGetRewards.RewardInfo> listInfo = new List<UIGetRewards.RewardInfo>();
            UIGetRewards.RewardInfo rewake = new UIGetRewards.RewardInfo();
            rewake.itemtype = (byte)uItemType;
            rewake.id = uItemId;
            rewake.num = uItemNum;
            listInfo.Add(rewake);

            UIGetRewards.ShowResult(listInfo);
        }

        if (IGameUI<UIServiceWarEnc1>.Instance(false) != null)
        {
            IGameUI<UIServiceWarEnc1>.Instance(false).ShowEnc(m_WinEncList);
        }

        if (IGameUI<UIServiceWar1>.Instance(false) != null)
        {
            IGameUI<UIServiceWar1>.Instance(false).UpdateWinTimesRewardRed();
        }
    }

    /// <summary>
    /// 发送跨服战获取邀请信息
    /// </summary>
    internal static void SendGetInvite()
    {
        CS_KFArenaInvite msg = new CS_KFArenaInvite();
        Network.Send(msg);
    }

    /// <summary>
    /// 接收跨服竞技场邀请信息
    /// </summary>
    static void OnGetInvite(GaldevioPacket p)
    {
        SC_KFArenaInvite msg = new SC_KFArenaInvite(p);

        // An inviterank of 0 means no invite. Any other value sets the flag that CheckCanBattleWar
        // requires for arena battles.
        if (msg.inviterank == 0)
        {
            m_bWar2Invite = false;
        }
        else
        {
            m_bWar2Invite = true;
        }

        // The invite icon and popup are handled only when the main window exists. If it does not,
        // the flag is still updated but m_bHasOpenInvite stays unset, so a later reply can still
        // show the popup.
        if (IGameUI<UIServiceWarMain>.Instance(false) != null)
        {
            IGameUI<UIServiceWarMain>.Instance(false).ShowInvite(m_bWar2Invite);
			if (m_bWar2Invite && !m_bHasOpenInvite)
			{
				m_bHasOpenInvite = true;
				// Ranks below 100 are shown as they are, with invite type 1. Larger ones use type
				// 2 with the rank taken modulo 10000; for example, 20015 shows as 15.
				if (msg.inviterank < 100)
				{
					IGameUI<UIServiceWarInvite>.Instance(true).ShowInvite(1, msg.inviterank, GetServerName(msg.gsid, msg.servername));
				}
				else
				{
					IGameUI<UIServiceWarInvite>.Instance(true).ShowInvite(2, msg.inviterank%10000, GetServerName(msg.gsid, msg.servername));
				}
			}
        }
    }

    /// <summary>
    /// 发送跨服竞技场玩家信息
    /// </summary>
    internal static void SendGetTarget()
    {
        CS_KFArenaSelectPlayer msg = new CS_KFArenaSelectPlayer();
        Network.Send(msg);
    }

    /// <summary>
    /// 接收跨服竞技场玩家信息
    /// </summary>
    static void OnGetTarget(GaldevioPacket p)
    {
        SC_KFArenaSelectPlayer msg = new SC_KFArenaSelectPlayer(p);
        // The target list is replaced as a whole by the message's list, rather than cleared and
        // refilled like the other lists.
        m_uArenaRank = msg.rank; 
        m_ArenaTargetList = msg.kfarenalist;

        if (IGameUI<UIServiceWar2>.Instance(false) != null)
        {
            IGameUI<UIServiceWar2>.Instance(false).ShowInfo();
        }
    }

    /// <summary>
    /// 发送全区排名信息
    /// </summary>
    internal static void SendGetAllServiceEnc()
    {
        CS_KFOpenArenaSortEnc msg = new CS_KFOpenArenaSortEnc();
        Network.Send(msg);
    }

    /// <summary>
    /// 接收全区排名信息
    /// </summary>
    static void OnGetAllServiceEnc(GaldevioPacket p)
    {
        SC_KFOpenArenaSortEnc msg = new SC_KFOpenArenaSortEnc(p);

        // Setting m_bHasEnterServiceReward makes CheckAllServiceReward stop reporting a reward
        // unconditionally and start inspecting these lists.
        m_CanGetList = msg.cangetlist;
        m_GetEncList = msg.getenclist;
        m_ArenaSortList = msg.arenasortlist;

        m_bHasEnterServiceReward = true;

        if (IGameUI<UIServiceWarEnc2>.Instance(false) != null)
        {
            IGameUI<UIServiceWarEnc2>.Instance(false).ShowEnc( );
        }

        if (IGameUI<UIServiceWar2>.Instance(false) != null)
        {
            IGameUI<UIServiceWar2>.Instance(false).UpdateRewardRed();
        }

        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, CheckServiceWarRed());
    }

    /// <summary>
    /// 发送领取一个排名信息
    /// </summary>
    internal static void SendGetOneServiceEnc(uint uRank)
    {
        Network.Send(new CS_GetKFArenaSortEnc() {rank = (byte)uRank });
    }

    /// <summary>
    /// 接收领取一个排名信息
    /// </summary>
    static void OnGetServiceOneEncResult(GaldevioPacket p)
    {
        SC_GetKFArenaSortEnc msg = new SC_GetKFArenaSortEnc(p);

        // A repeated reply for the same rank changes nothing. The add skips a rank already
        // present, and the removal happens only when the rank is still claimable.
        if (!m_GetEncList.Contains(msg.rank))
        {
            m_GetEncList.Add(msg.rank);
        }

        int nIndex = m_CanGetList.IndexOf(msg.rank);

        if( nIndex >= 0 )
        {
            m_CanGetList.RemoveAt(nIndex);
        }

        ServiceWarConfig.ServiceEnc serviceEnc = ServiceWarConfig.GetBuyServiceEnc(msg.rank);

        if (serviceEnc != null)
        {
            string strEnc = serviceEnc.m_strEnc;
            // The reward string may hold several ';'-separated rewards, but only the first is
            // shown, and only if it has at least three '-'-separated parts. Parsing still throws
            // if a part is not a number.
            string[] strEncTemp = strEnc.Split(new char[] { ';' });

            if (strEncTemp.Length > 0)
            {
                string[] strItemEnc = strEncTemp[0].Split(new char[] { '-' });

                if (strItemEnc.Length >= 3)
                {
                    uint uItemType = System.UInt32.Parse(strItemEnc[0]);
                    uint uItemID = System.UInt32.Parse(strItemEnc[1]);
                    uint uItemNum = System.UInt32.Parse(strItemEnc[2]); ;
                    List<UIGetRewards.RewardInfo> listInfo = new List<UIGetRewards.RewardInfo>( );
                    UIGetRewards.RewardInfo rewake = new UIGetRewards.RewardInfo();
                    {
                        rewake.itemtype = (byte)uItemType;
                        rewake.id = uItemID;
                        rewake.num = uItemNum;
                        listInfo.Add(rewake);
                    }

                    UIGetRewards.ShowResult(listInfo);
                }
            }
        }


        if (IGameUI<UIServiceWarEnc2>.Instance(false) != null)
        {
            IGameUI<UIServiceWarEnc2>.Instance(false).ShowEnc( );
        }

        if (IGameUI<UIServiceWar2>.Instance(false) != null)
        {
            IGameUI<UIServiceWar2>.Instance(false).UpdateRewardRed();
        }

        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, CheckServiceWarRed());
    }

    /// <summary>
    /// 发送获取跨服竞技场排名
    /// </summary>
    internal static void SendGetArenaRank()
    {
        CS_KFGetArenaSort msg = new CS_KFGetArenaSort();
        Network.Send(msg);
    }

    /// <summary>
    /// 返回跨服竞技场排名
    /// </summary>
    static void OnGetArenaRank(GaldevioPacket p)
    {
        SC_KFGetArenaSort msg = new SC_KFGetArenaSort(p);

        if (IGameUI<UIServiceWarRank2>.Instance(false) != null)
        {
            IGameUI<UIServiceWarRank2>.Instance(false).ShowRank(msg.arenasortlist);
        }
    }

    /// <summary>
    /// 发送查看玩家人形信息
    /// </summary>
    internal static void SendLookPlayerMsg(string strPlayerID,uint nServerID)
    {
            Network.Send(new CS_KFLookPlayer() { targetId = strPlayerID ,gsid = nServerID});              
    }

    /// <summary>
    /// 返回玩家人形信息
    /// </summary>
    static void OnGetLookPlayerData(GaldevioPacket p)
    {
        SC_KFLookPlayer msg = new SC_KFLookPlayer(p);
        IGameUI<UIPlayerFormation>.Instance(true).ShowFormation(msg.partnerlist, msg.name, msg.dressid, msg.robot, msg.qilinglist);
    }

    /// <summary>
    /// 接收跨服战初始化信息
    /// </summary>
    static void OnGetInitData(GaldevioPacket p)
    {
        // Login-time data sets the window times, counters, camp and claimed win-streak ids. It
        // does not set the score, rank or player lists, which come from OnGetOpenData.
        SC_KFEnterGameInit msg = new SC_KFEnterGameInit(p);
        m_nBeginTime = msg.begintime;
        m_nEndTime = msg.endtime; ;
        m_nArenaBeginTime = msg.arenabegintime;
        m_nArenaEndTime = msg.arenaendtime;
        m_uWinTimes = msg.wintimes;
        m_uBattleTimes = msg.battletimes;
        m_uArenaTimes = msg.arenatimes;
        m_nCamp = msg.camp;
        m_WinEncList.Clear();
        m_WinEncList.AddRange(msg.getlist);

        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, CheckServiceWarRed());

        if (IGameUI<UIServiceWarEnc1>.Instance(false) != null)
        {
            IGameUI<UIServiceWarEnc1>.Instance(false).ShowEnc(m_WinEncList);
        }
    }

    static internal string GetServerName( uint nServerID, string strName = "" )
    {
        // Looks up the server by id in the server list and returns its name in brackets after a
        // fixed colour prefix. When the parser is missing or no id matches, strName is used
        // instead, which gives empty brackets with the default argument.
        ServerListParser serverParser = ISingleton<ServerListParser>.Instance(false);

        if (serverParser != null)
        {
            List<ServerListParser.ServerInfo> items = serverParser.m_ServerInfoList;
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].m_uServerID == nServerID)
                {
                    return "#cff9000[" + items[i].m_strServerName + "]";
                }
            }
        }

        return "#cff9000[" + strName + "]";
    }

    /// <summary>
    /// 数字转汉字
    /// </summary>
    static internal string ChangeNumberToString( uint nNumber )
    {
        // Numbers below 10000 stay as plain digits. Below 100000000 they become whole
        // ten-thousands plus the "WAN" string; for example, 123456 gives 12 and drops 3456. Larger
        // values give the "YI" part plus the ten-thousands of the remainder; for example,
        // 150000000 gives 1, the "YI" string, 5000 and the "WAN" string.
        string strRet = nNumber.ToString();

        if (nNumber < 10000 )
        {

        }
        else if (nNumber < 100000000 )
        {
            strRet = (nNumber / 10000) + StringManager.GetString("WAN");
        }
        else
        {
            strRet = (nNumber / 100000000) + StringManager.GetString("YI");
            strRet += (nNumber % 100000000) / 10000 + StringManager.GetString("WAN");
        }

        return strRet;
    }


	/// <summary>
	/// Decides the war menu red dot, which is false unless the module state and
	/// OpenLimit.GetOpen(56) both pass. While m_bHasEnter is false, it is true inside the war
	/// window (exclusive bounds) or whenever both arena times are nonzero, whatever the current
	/// time. Otherwise it defers to CheckWinTimesReward.
	/// </summary>
	static internal bool CheckServiceWarRed()
	{
		bool bRet = false;
		if (ModuleManager.GetModuleState(EModule.KFJF) && OpenLimit.GetOpen(56))
		{
			if (!m_bHasEnter)
			{
				double nowTime = RoleInfo.getServerTimeNow();
				bRet = (nowTime > m_nBeginTime && nowTime < m_nEndTime) || (m_nArenaBeginTime > 0 && m_nArenaEndTime != 0);
			}
			else
			{
				bRet = CheckWinTimesReward();
			}
		}

		return bRet;
	}



	/// <summary>
	/// True only inside the war window (inclusive bounds) when some configured win-streak reward is
	/// unclaimed and already reached. For example, with m_uWinTimes at 5, an entry needing 3 wins
	/// whose id is not in m_WinEncList makes it return true.
	/// </summary>
	static internal bool CheckWinTimesReward()
	{
		double nowTime = RoleInfo.getServerTimeNow();
		if (m_nBeginTime > 0 && m_nEndTime > 0 && nowTime >= m_nBeginTime && nowTime <= m_nEndTime)
		{
			foreach (uint uID in ServiceWarConfig.m_ListServiceWinEnc.Keys)
			{
				ServiceWarConfig.ServiceWinEnc winEnc = (ServiceWarConfig.ServiceWinEnc)ServiceWarConfig.m_ListServiceWinEnc[uID];
				if (winEnc != null)
				{
					// The definition id is cast to byte to match the byte ids kept in
					// m_WinEncList.
					if (!m_WinEncList.Contains((byte)winEnc.m_uDefineID) && m_uWinTimes >= winEnc.m_uWinTimes)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Applies only at level 60 or above and after the arena window has ended. Until
	/// OnGetAllServiceEnc has run, it reports true so the red dot prompts the player to open the
	/// reward view.
	/// </summary>
	static internal bool CheckAllServiceReward()
	{
		if (RoleInfo.m_uLevel >= 60 && m_nArenaEndTime > 0 && m_nArenaBeginTime > 0 && RoleInfo.getServerTimeNow() > m_nArenaEndTime)
		{
			if (!m_bHasEnterServiceReward)
			{
				return true;
			}
			else
			{
				// Maps each server id to the lowest rank found for it in m_ArenaSortList. For
				// example, entries (server 1, rank 3), (server 1, rank 7) and (server 2, rank 5)
				// give {1: 3, 2: 5}.
				Hashtable tbls = new Hashtable();

				foreach (stKFArenaSortItem item in m_ArenaSortList)
				{
					if (tbls.ContainsKey(item.gsid))
					{
						uint uKey = (uint)tbls[item.gsid];
						tbls[item.gsid] = Math.Min(uKey, item.rank);
					}
					else
					{
						tbls.Add(item.gsid, item.rank);
					}
				}

				for (int i = 0; i < m_ArenaSortList.Count; i++)
				{
					stKFArenaSortItem sortItem = m_ArenaSortList[i];
					if (sortItem != null)
					{
						// An entry counts only if its rank equals the best rank of some server, so
						// rank 7 in the example above is skipped. A counted entry returns true
						// only while nothing has been claimed yet and its rank is still claimable.
						if (!tbls.ContainsValue(sortItem.rank))
						{
							continue;
						}
						else if (m_GetEncList.Count == 0 && m_CanGetList.Contains(sortItem.rank))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Type 1 requires the war window to be open (inclusive), the server clock to be between 10:00
	/// and 22:00 of the server date, and battles to remain. Type 2 requires the arena window to be
	/// open, an invite to have been received, and arena battles to remain. Both also require the
	/// same module and open checks as CheckServiceWarRed.
	/// </summary>
	static internal bool CheckCanBattleWar(uint nType)
	{
		double nowTime = RoleInfo.getServerTimeNow();
		if (ModuleManager.GetModuleState(EModule.KFJF) && OpenLimit.GetOpen(56))
		{
			if (nType == 1) // 跨服战
			{
				if (m_nBeginTime > 0 && m_nEndTime > 0 && nowTime >= m_nBeginTime && nowTime <= m_nEndTime)
				{
					System.DateTime dateNow = RoleInfo.getServerDateTimeNow( );
					System.DateTime dateTenBegin = new System.DateTime( dateNow.Year, dateNow.Month, dateNow.Day, 10, 0, 0 );
					System.DateTime dateTenEnd = new System.DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 22, 0, 0);

					// The 10:00 and 22:00 marks are turned into timestamps on nowTime's scale by
					// adding their offset from the server DateTime. For example, at 09:30 the
					// begin mark is nowTime + 1800, so the check fails until 10:00.
					double nBeginTime = nowTime + (dateTenBegin - dateNow).TotalSeconds;
					double nEndTime = nowTime + (dateTenEnd - dateNow).TotalSeconds;

					if (nowTime >= nBeginTime && nowTime <= nEndTime && m_uBattleTimes != 0)
					{
						return true;
					}
				}
			}
			else if (nType == 2) // 同服竞技场
			{
				if (m_nArenaBeginTime > 0 && m_nArenaEndTime > 0 && nowTime >= m_nArenaBeginTime && nowTime <= m_nArenaEndTime && m_bWar2Invite && m_uArenaTimes != 0)
				{
					return true;
				}
			}
		}

		return false;
	}
}
