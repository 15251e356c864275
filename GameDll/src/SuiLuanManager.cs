/*
 * Keeps the client-side state of the SuiLuan mode, its elite fights and the TSXY exploration in
 * static fields that are filled from server packets. Init registers a handler for each server
 * message. Each handler decodes its packet, overwrites the matching fields and then refreshes only
 * those windows already open, which it checks with Instance(false) so that no window is created by
 * accident. The Send helpers only send requests, and the replies come back later through the
 * registered handlers. m_bOpenSuiLuan is set by EnterSuiLuan and cleared by OnLevelSuiLuan; it
 * decides whether the enter reply moves the player to the mode's map and whether buff offers are
 * acted on.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class SuiLuanManager
{
    //选项设置
    internal static uint m_nResetMoney = 0;		//重置需要的橡皮
    /// <summary>
    /// The progress fields from here through m_jytotallevel are all overwritten together each time
    /// the enter reply arrives; m_nCurPass is also rewritten by the battle win and lose replies.
    /// </summary>
    internal static uint m_nCurPass = 0;			//当前通过层
    internal static uint m_nHighPass = 0;		//最高通过层
    internal static uint m_nLastHighPass = 0;		//历史最高通过层
    internal static uint m_nLeftStar = 0;		// 剩余星星数
    internal static uint m_nHighStar = 0;		// 最高星星数
    internal static uint m_nTotalStar = 0;        // 已获取的星星数量
    internal static uint m_nFreeResetTimes = 0;     //免费重置次数
    internal static uint m_nUnFreeResetTimes = 0;   //非免费重置次数
    internal static uint m_nOpenBoxTimes = 0;		//打开宝箱次数
    internal static uint m_nBuffZDL = 0;			//增益战斗力
    internal static stSjzdFristInfo m_FirstInfo = new stSjzdFristInfo();        // 第一名信息
    internal static bool m_bDone = false;                       // 是否完成
    internal static bool m_bFreeOpenBox = false;                // 是否有免费宝箱
    /// <summary>
    /// m_BuffList and m_TotalReward are reassigned to the list objects of the decoded packet,
    /// whereas the TSXY lists below keep their own list objects and are cleared and refilled.
    /// </summary>
    internal static List<SjzdAttr> m_BuffList = new List<SjzdAttr>();    //已经选择的属性列表
    internal static List<OneReward> m_TotalReward = new List<OneReward>();      //总奖励

    //红点
    internal static bool m_bSuiLuanRed = false;

    //精英赛相关
    internal static byte m_jyfightcount = 0;
    internal static byte m_jybuycount = 0;
    internal static uint m_jytotallevel = 0;

    //外部状态
    internal static bool m_bOpenSuiLuan = false;    //是否通过打开界面参加
    internal static bool m_bAutoBuff = false;       //是否自动挑选增益
    internal static bool m_bAutoBox = false;        //是否自动开宝箱
    internal static uint m_nAutoBoxTimes = 1;       // 自动开宝箱次数
    internal static bool m_bExploreBack = false;        //是否从战斗返回就回探索界面

    //天书秘境探索相关
    internal static uint m_nTSXYCount = 0;
    internal static uint m_nTSXYBuyCount = 0;
    internal static uint m_nTSXYBuyCost = 0;                    // 购买需要的钻石
    /// <summary>
    /// OnGetTSXY refills these three lists, and GetTSXYBattleEvent and GetTSXYEncEvent look up
    /// entries in them by id.
    /// </summary>
    internal static List<TSXYfightEvent> m_TSXYBattleEvent = new List<TSXYfightEvent>();
    internal static List<TSXYEncEvent> m_TSXYEncEvent = new List<TSXYEncEvent>();
    internal static List<TSXY_buff> m_TSXYBuffList = new List<TSXY_buff>();

    /// <summary>
    /// Links each server message ID to its handler; the replies to every Send helper in this class
    /// come back only through these registrations.
    /// </summary>
    internal static void Init()
    {
        //岁月静好网络消息注册
        Network.Register(6401, OnEnterSuiLuan);              //进入岁月静好效应
        Network.Register(6404, SuiLuanBattleWin);     //胜利返回
        Network.Register(6408, SuiLuanBattleLose);            //通关
        Network.Register(6412, GetSuiLuanState);   //岁月红点

        Network.Register(6417, OnUpdateSjzdJingYingFightResult);     // 岁月静好:精英战斗结果

        Network.Register(6421, GetSaoDangResult);  // 扫荡岁月静好
        Network.Register(6405, GetBuffChoose);        // 选择增益
        Network.Register(6419, GetOpenBox);

        //天书秘境
        Network.Register(6423, OnGetTSXY);                //探索天书秘境
        Network.Register(6427, OnGetTSXYBattle);          //探索天书秘境战斗
        Network.Register(6429, OnGetTSXYEnc);                    //获得天书秘境随机奖励
        Network.Register(6431, OnGetTSXYBuyResult);       //增加探索次数
    }

    //网络消息接收
    static void OnEnterSuiLuan(GaldevioPacket p)                      //进入
    {
        SC_OpenSjzd s = new SC_OpenSjzd(p);
        m_nResetMoney = s.resetmoney;
        m_nCurPass = s.currlevel;
        m_nHighPass = s.todaylevel;
        m_nLastHighPass = s.lastlevel;
        m_nLeftStar = s.leftstar;
        m_nHighStar = s.todaystar;
        m_nTotalStar = s.totalstar;
        m_nFreeResetTimes = s.freetimes;
        m_nUnFreeResetTimes = s.unfreetimes;
        m_nOpenBoxTimes = s.chestlefttimes;
        m_nBuffZDL = s.zdl;
        m_bDone = s.done == 0;
        m_bFreeOpenBox = s.chestfree;
        m_BuffList = s.attrlist;
        m_TotalReward = s.totalreward;
        m_FirstInfo = s.firstinfo;
        m_jyfightcount = s.jyfightcount;
        m_jybuycount = s.jybuycount;
        m_jytotallevel = s.jytotallevel;



        // The map is loaded and the main window shown only when the player entered through
        // EnterSuiLuan and the sweep window is not open; otherwise the reply just updates the
        // state.
        if (m_bOpenSuiLuan == true)
        {
            if (IGameUI<UISuiLuanSaoDang>.Instance(false) == null)
            {
                uint uMapID = 0;


                // The current floor is set up either as a monster floor or as a box floor, so the
                // map is taken from whichever config exists; if neither exists, uMapID stays 0.
                SuiLuan.SuiLuanMonster mon = SuiLuan.GetSuiLuanMonster(m_nCurPass);
                if (mon != null)
                {
                    uMapID = mon.m_nMapID;
                }
                else
                {
                    SuiLuan.SuiLuanBox box = SuiLuan.GetSuiLuanBox(m_nCurPass);
                    if (box != null)
                    {
                        uMapID = box.m_nMapID;
                    }
                }

                // Once the run is done and m_nCurPass has gone past MAX_PASS, the map of floor
                // MAX_PASS is used in place of the current floor's map.
                if (m_bDone == true && m_nCurPass > SuiLuan.MAX_PASS)
                {
                    SuiLuan.SuiLuanMonster mon1 = SuiLuan.GetSuiLuanMonster(SuiLuan.MAX_PASS);
                    if (mon1 != null)
                    {
                        uMapID = mon1.m_nMapID;
                    }
                    else
                    {
                        SuiLuan.SuiLuanBox box1 = SuiLuan.GetSuiLuanBox(SuiLuan.MAX_PASS);
                        if (box1 != null)
                        {
                            uMapID = box1.m_nMapID;
                        }
                    }
                }

                // A map ID of 0 means no floor config matched, and in that case nothing is shown;
                // nothing is shown during a battle either.
                if (uMapID > 0 && BattleManager.m_bOnBattle == false)
                {

                    // If the player is already on the map, the window is shown at once. Otherwise
                    // the map is loaded and showing the window is put off until the loading
                    // window's close callback runs; if no loading window exists, nothing is shown
                    // here.
                    if (SceneManager.m_CurMapConfig.m_uMapID == uMapID)
                    {
                        IGameUI<UISuiLuan>.Instance().ShowSuiLuan();
                        // m_bExploreBack is a one-shot flag: after it reopens the explore window
                        // it is cleared, so only the next return does this.
                        if (m_bExploreBack == true)
                        {
                            IGameUI<UISuiLuanExplore>.Instance();
                            m_bExploreBack = false;
                        }
                    }
                    else
                    {
                        SceneManager.LoadMap(uMapID);
                        if (IGameUI<UILoading>.Instance(false) != null)
                        {
                            IGameUI<UILoading>.Instance(false).m_pCloseCallback = () =>
                                {
                                    IGameUI<UISuiLuan>.Instance().ShowSuiLuan();
                                    if (m_bExploreBack == true)
                                    {
                                        IGameUI<UISuiLuanExplore>.Instance();
                                        m_bExploreBack = false;
                                    }
                                };
                        }
                    }

                    //显示
                    if (ObjectManager.m_RoleObject != null)
                    {
                        // The player's role object is deleted and every scene object is made
                        // visible, so the map is shown as the mode's own scene.
                        ObjectManager.DeleteObject(ObjectManager.m_RoleObject);
                        ObjectManager.m_RoleObject = null;
                    }

                    if (SceneManager.m_Scene != null && SceneManager.m_Scene.m_SceneObject != null)
                    {
                        for (int i = SceneManager.m_Scene.m_SceneObject.Count - 1; i >= 0; i--)
                        {
                            SceneManager.m_Scene.m_SceneObject[i].SetVisible(true);
                        }
                    }
                }
            }
        }

        // The box window is refreshed whenever it is open, whatever the value of m_bOpenSuiLuan.
        if (IGameUI<UISuiLuanBox>.Instance(false) != null)
        {
            IGameUI<UISuiLuanBox>.Instance().ShowRewardBox();
        }
    }

    static void SuiLuanBattleWin(GaldevioPacket p)  //岁月静好战斗胜利
    {
        SC_SjzdSendBattWin s = new SC_SjzdSendBattWin(p);

        //犒劳点数任务
        ShopManager.UpdateShopCondition(2, s.maxstar);
        m_nCurPass = s.curlevel;

        // m_nHighPass only ever rises, to one below curlevel. For example, curlevel 5 raises
        // m_nHighPass to 4 if it was lower, and leaves a value of 7 untouched.
        if (m_nHighPass < m_nCurPass - 1)
        {
            m_nHighPass = m_nCurPass - 1;
        }
        // The win flag is set before the result window opens.
        BattleManager.m_bWin = true;

        IGameUI<UISuiLuanWin>.Instance().ShowSuiLuanResult(s.enclist);

    }

    static void SuiLuanBattleLose(GaldevioPacket p)  //战斗失败
    {
        SC_SjzdEnd v = new SC_SjzdEnd(p);
        m_nCurPass = v.level;
        BattleManager.m_bWin = false;
        IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_3, 0, 0, 0, 0);
    }

    /// <summary>
    /// The packet body is not read; any arrival of this message turns the red dot on.
    /// </summary>
    static void GetSuiLuanState(GaldevioPacket p)    // 红点
    {
        m_bSuiLuanRed = true;
        UpdateMainRedDot(m_bSuiLuanRed);
    }

    //精英战斗结果
    static void OnUpdateSjzdJingYingFightResult(GaldevioPacket p)
    {
        // While an AI replay is running, the packet is queued in BattleManager.m_ListMessage
        // instead of being handled now.
        if (AIReplayManager.m_bReplaying == true)
        {
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            SC_SjzdJingYingFightResult result = new SC_SjzdJingYingFightResult(p);
            if (result != null)
            {
                // win 0 means a loss, 1 a normal clear, and more than 1 a clear that also earns
                // the first-clear reward.
                if (result.win > 0)
                {
                    UiSuiLuanJingYing.m_select_idx = 0;
                    UiSuiLuanJingYing.m_partnerListSdiler = 0.0f;
                    // A win uses up one fight, and m_jytotallevel is raised only when the cleared
                    // level is higher than it.
                    m_jyfightcount--;
                    if (result.level > m_jytotallevel)
                        m_jytotallevel = result.level;

                    SuiLuan.SuiLuanJingYingConfig pAttr = (SuiLuan.SuiLuanJingYingConfig)SuiLuan.m_SLJYConfig[result.level];
                    // If no config exists for the level, the method returns before any result
                    // window opens, although the counters have already changed.
                    if (pAttr == null) return;
                    // Reward strings have the form type-id-count. For example, "1-1001-5" gives
                    // RewardType 1, DefineID 1001 and Count 5.
                    string[] reward = pAttr.m_passreward.Split('-');
                    List<DupResultItems> resultList = new List<DupResultItems>();
                    DupResultItems passReward = new DupResultItems();
                    passReward.RewardType = System.Convert.ToUInt32(reward[0]);
                    passReward.DefineID = System.Convert.ToUInt32(reward[1]);
                    passReward.Count = System.Convert.ToUInt32(reward[2]);
                    resultList.Add(passReward);

                    if (result.win > 1)// 首次奖励
                    {
                        reward = pAttr.m_firstreward.Split('-');
                        DupResultItems firstReward = new DupResultItems();
                        firstReward.RewardType = System.Convert.ToUInt32(reward[0]);
                        firstReward.DefineID = System.Convert.ToUInt32(reward[1]);
                        firstReward.Count = System.Convert.ToUInt32(reward[2]);
                        resultList.Add(firstReward);
                    }
                    IGameUI<BattleWinDailyDup>.Instance().ShowBattleResult(0, 0, 0, resultList, 0);
                }
                else
                {
                    IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
                }
            }
        }
    }

    static void GetBuffChoose(GaldevioPacket p)    // 服务器返回可选的增益列表
    {
        SC_ChooseProp s = new SC_ChooseProp(p);

        // Offers are ignored once m_nCurPass is past MAX_PASS or when the mode was not entered
        // through the interface.
        if (m_nCurPass <= SuiLuan.MAX_PASS && m_bOpenSuiLuan == true)
        {
            if (m_bAutoBuff)
                AutoSelecetBuff(s.attrlist);
            else
                IGameUI<UISuiLuanBuffSelect>.Instance().ShowBuffs(s.attrlist);
        }
    }

    // 自动岁月静好上的增益
    static void AutoSelecetBuff(List<ChoosePropItem> attrlist)
    {
        // 所有ID
        List<uint> AllIDs = new List<uint>();
        // The IDs are recorded in the server's order before sorting, because the reply sends back
        // 1-based positions in that order.
        for (int i = 0; i < attrlist.Count; ++i)
        {
            AllIDs.Add(attrlist[i].defineid);
        }

        // 按照消费排序
        attrlist.Sort((ChoosePropItem a, ChoosePropItem b) =>
            {
                return a.consume.CompareTo(b.consume);
            });
        // A local copy of the stars is spent here, so m_nLeftStar itself does not change. For
        // example, with 10 stars and offers costing 8, 3 and 5 in server order, the pass takes 3
        // then 5 (8 spent) and skips 8, and positions 2 and 3 are sent.
        uint uLeftStar = m_nLeftStar;
        List<uint> SelectIDs = new List<uint>();
        uint uTotalConsumer = 0;
        for (int i = 0; i < attrlist.Count; ++i)
        {
            if (attrlist[i].consume <= uLeftStar)
            {
                uLeftStar -= attrlist[i].consume;
                SelectIDs.Add(attrlist[i].defineid);
                uTotalConsumer += attrlist[i].consume;
            }
        }

        // 查找ID
        List<uint> SelectPosIDs = new List<uint>();
        for (int i = 0; i < AllIDs.Count; ++i)
        {
            if (SelectIDs.Contains(AllIDs[i]))
            {
                SelectPosIDs.Add((uint)i + 1);
            }
        }
        // If nothing is affordable, no request is sent, but the sweep window is still told, with
        // null and a cost of 0.
        if (SelectPosIDs.Count > 0)
        {
            Network.Send(new CS_ChooseProp { ids = SelectPosIDs });

            if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
            {
                IGameUI<UISuiLuanSaoDang>.Instance().OnSelectBuff(SelectIDs, uTotalConsumer);
            }
        }
        else
        {
            if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
            {
                IGameUI<UISuiLuanSaoDang>.Instance().OnSelectBuff(null, 0);
            }
        }
        return;
    }

    static void GetOpenBox(GaldevioPacket p)    // 打开宝箱结果
    {
        SC_SjzdOpenChest result = new SC_SjzdOpenChest(p);
        // Only a reply with error code 0 clears the free-box flag and shows the rewards; any other
        // code is ignored.
        if (result.errorcode == 0)
        {
            m_bFreeOpenBox = false;
            List<UIGetRewards.RewardInfo> reward = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < result.reward.Count; i++)
            {
                UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
                // RewardType is narrowed to a byte to fill the reward window's item type.
                item.itemtype = (byte)result.reward[i].RewardType;
                item.id = result.reward[i].defineid;
                item.num = result.reward[i].count;
                reward.Add(item);
            }
            UIGetRewards.ShowResult(reward);
            if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
            {
                IGameUI<UISuiLuanSaoDang>.Instance().OnOpenBox(result.reward);
            }
            if (IGameUI<UISuiLuan>.Instance(false) != null)
            {
                    IGameUI<UISuiLuan>.Instance().ShowBoss(true);
            }
        }
    }

    /// <summary>
    /// The sweep result is only passed to the sweep window; if that window is closed, the reply is
    /// dropped.
    /// </summary>
    static void GetSaoDangResult(GaldevioPacket p)
    {
        SC_SjzdCleanUp s = new SC_SjzdCleanUp(p);
        if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
        {
            IGameUI<UISuiLuanSaoDang>.Instance().OnSaoDangResult(s.reward);
        }
    }

    // 发送扫荡消息
    internal static void SendSaoDangMsg(uint uStart, uint uEnd)
    {
        CS_SjzdCleanUp v = new CS_SjzdCleanUp();
        v.startlevel = uStart;
        v.endlevel = uEnd;
        Network.Send(v);
    }

    //发送请求进入岁月静好主界面
    internal static void EnterSuiLuan()
    {
        // m_bOpenSuiLuan is set before the request is sent, so that the enter reply handler moves
        // the player to the mode's map.
        SceneManager.m_bRequestMain = false;
        m_bOpenSuiLuan = true;
        CS_OpenSjzd c = new CS_OpenSjzd();
        Network.Send(c);
    }

    internal static void ResetSuiLuan()
    {
        CS_SjzdReset c = new CS_SjzdReset();
        Network.Send(c);
    }

    //退出
    internal static void OnLevelSuiLuan()
    {
        // Clearing the flag first means that later enter replies no longer move the player; the
        // player is then sent to map 120.
        m_bOpenSuiLuan = false;
        SceneManager.LoadMap(120);
	}

    //红点
    //更新主界面菜单红点
    internal static void UpdateMainRedDot(bool bState)
    {
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eSuiluan, bState);
        if (IGameUI<MainBottom>.Instance(false) != null)
        {
            IGameUI<MainBottom>.Instance().OnRefreshState();
        }
    }

    //天书秘境
    internal static void SendTSXYMsg()
    {
        CS_TSXY_SendData info = new CS_TSXY_SendData();
        Network.Send(info);
    }

    internal static void SendTSXYExploreMsg()
    {
        CS_TSXY_Scan info = new CS_TSXY_Scan();
        Network.Send(info);
    }

    internal static void SendTSXYBattleMsg(uint nID)
    {
        CS_TSXY_Battle info = new CS_TSXY_Battle();
        info.id = nID;
        Network.Send(info);
    }

    internal static void SendTSXYGetEncMsg(uint nID)
    {
        CS_TSXY_GetEnc info = new CS_TSXY_GetEnc();
        info.id = nID;
        Network.Send(info);
    }

    internal static void SendTSXYBuyCountMsg()
    {
        CS_TSXY_BuyCount info = new CS_TSXY_BuyCount();
        Network.Send(info);
    }

    //网络消息接收
    static void OnGetTSXY(GaldevioPacket p)                // 天书秘境发送数据
    {
        // The counts are overwritten, and the three lists are cleared and refilled in place, so
        // they stay the same list objects. The explore window is refreshed with the packet's
        // isScan flag.
        SC_TSXY_SendData s = new SC_TSXY_SendData(p);

        m_nTSXYCount = s.count;
        m_nTSXYBuyCount = s.buycount;
        m_nTSXYBuyCost = s.buyuse;
        m_TSXYBattleEvent.Clear();
        m_TSXYBattleEvent.AddRange(s.ftevent);
        m_TSXYEncEvent.Clear();
        m_TSXYEncEvent.AddRange(s.encevent);
        m_TSXYBuffList.Clear();
        m_TSXYBuffList.AddRange(s.bufflist);

        if (IGameUI<UISuiLuanExplore>.Instance(false) != null)
        {
            IGameUI<UISuiLuanExplore>.Instance().ShowEvent(s.isScan);
        }
    }

    static void OnGetTSXYBattle(GaldevioPacket p)      // 天书秘境探索
    {
        SC_TSXY_Battle s = new SC_TSXY_Battle(p);
        // On a win, the event's reward and buff are looked up by id in the cached list; if no
        // event matches, no window is shown.
        if (s.win)
        {
            TSXYfightEvent fightInfo = GetTSXYBattleEvent(s.id);
            if (fightInfo != null)
                IGameUI<UISuiLuanExploreWin>.Instance().ShowResult(fightInfo.reward, fightInfo.buff);
        }
        else
        {
            IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0, 0, 0, 0);
        }
    }

    static void OnGetTSXYEnc(GaldevioPacket p)      // 获得天书秘境随机事件奖励
    {
        SC_TSXY_GetEnc s = new SC_TSXY_GetEnc(p);
        TSXYEncEvent encInfo = GetTSXYEncEvent(s.id);
        if (encInfo != null)
        {
            // Marking the cached event as collected lets the explore window show that change when
            // it refreshes. The reward window is closed and the explore view refreshed even when
            // the id matches no event.
            encInfo.AlreadyGet = true;
            List<UIGetRewards.RewardInfo> reward = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < encInfo.reward.Count; i++)
            {
                UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
                item.itemtype = (byte)encInfo.reward[i].RewardType;
                item.id = encInfo.reward[i].defineid;
                item.num = encInfo.reward[i].count;
                reward.Add(item);
            }
            UIGetRewards.ShowResult(reward);
        }
        IGameUI<UISuiLuanExploreReward>.Close(false);
        if (IGameUI<UISuiLuanExplore>.Instance(false) != null)
        {
            IGameUI<UISuiLuanExplore>.Instance().ShowEvent(false);
        }
    }

    static void OnGetTSXYBuyResult(GaldevioPacket p)        // 增加几次天书秘境次数
    {
        SC_TSXY_BuyCount s = new SC_TSXY_BuyCount(p);
        // The buy reply replaces all three count fields without touching the event lists.
        m_nTSXYCount = s.count;
        m_nTSXYBuyCount = s.buycount;
        m_nTSXYBuyCost = s.buyuse;
        if (IGameUI<UISuiLuanExplore>.Instance(false) != null)
        {
            IGameUI<UISuiLuanExplore>.Instance().ShowEvent(false);
        }
    }

    /// <summary>
    /// Looks up the first event whose id matches by scanning the list in order, and returns null if
    /// there is none; GetTSXYEncEvent works the same way on the encounter list.
    /// </summary>
    internal static TSXYfightEvent GetTSXYBattleEvent(uint nID)
    {
        for (int i = 0; i < m_TSXYBattleEvent.Count; i++)
        {
            if (m_TSXYBattleEvent[i].id == nID)
            {
                return m_TSXYBattleEvent[i];
            }
        }
        return null;
    }

    internal static TSXYEncEvent GetTSXYEncEvent(uint nID)
    {
        for (int i = 0; i < m_TSXYEncEvent.Count; i++)
        {
            if (m_TSXYEncEvent[i].id == nID)
            {
                return m_TSXYEncEvent[i];
            }
        }
        return null;
    }
}
