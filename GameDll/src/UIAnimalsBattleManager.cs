/*
 * Keeps the client-side state for the monster event. Init registers seven packet handlers and
 * loads the boss table from MonsterUprising.csv and the reward table from MonsterReward.csv into
 * static lists. The list reply rebuilds m_monsterlist with the player's own monsters first. Damage
 * and death packets then lower the matching entry's m_curhp and refresh UIAnimalsInComing and
 * UIAnimalsBossInfo when Instance(false) returns one. Arrival notices wait in m_MonsterUpCome
 * until isMonsterUpComming shows or drops them. canGetGXAwards and the list reply both drive the
 * eYushou red dot.
 */
using System.Collections.Generic;

static class UIAnimalsBattleManager
{
    /// <summary>
    /// getBossInfo and canGetGXAwards search the lists filled here, so this must run first. Those
    /// lists are only appended to, so a second call would add every CSV row again.
    /// </summary>
    static internal void Init()
    {
        Network.Register(5888, onUpdateMonsterUpCome);
        Network.Register(5894, onUpdateMonsterUpRequestPk);
        Network.Register(5892, onUpdateMonsterUpRequestList);
        Network.Register(5895, onUpdateMonsterUpPkReport);
        Network.Register(5896, onUpdateMonsterUpDead);
        Network.Register(5890, onUpdateMonsterUpShareRet);
        Network.Register(5898, onUpdateMonsterUpGetSortList);

        getAwardsConfig();
        getMonsterBossInfoFormConfig();
    }

    /// <summary>
    /// Holds one entry per CSV row in file order; getBossInfo scans it linearly.
    /// </summary>
    static internal List<AnimalsBossInfo> m_animalsBossInfo = new List<AnimalsBossInfo>();

    /// <summary>
    /// This is the pending arrival notice. It is dropped when isMonsterUpComming is called with
    /// taskOver or when the arrival box is answered.
    /// </summary>
    static internal stMonsterUpCome m_MonsterUpCome = null;
    /// <summary>
    /// 读取雪原配置
    /// </summary>
    static internal void getMonsterBossInfoFormConfig()
    { 
        // Fields are read in column order (id, name, player level, colour, formation, icon,
        // m_monsterParaml, model id), so this read order must match the CSV layout.
        CSVReader reader = new CSVReader("config/MonsterUprising.csv");
        while (reader.NextLine())
        {
            AnimalsBossInfo info = new AnimalsBossInfo();
            info.m_id = reader.NextUInt();
            info.m_name = reader.NextString();
            info.m_playerLevel = reader.NextUInt();
            info.m_color = reader.NextUInt();
            info.m_formation = reader.NextUInt();
            info.m_icon = reader.NextUInt();
            info.m_monsterParaml = reader.NextUInt();
            info.m_modelId = reader.NextUInt();

            m_animalsBossInfo.Add(info);
        }
    }
    /// <summary>
    /// 根据id获取boss的信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    static internal AnimalsBossInfo getBossInfo(uint id)
    {
        // Returns the first entry whose m_id matches, or null when none does; isMonsterUpComming
        // shows no box on null.
        AnimalsBossInfo temp = null;
        for (int i = 0; i < m_animalsBossInfo.Count; i++)
        {
            if (m_animalsBossInfo[i].m_id == id)
            {
                temp = m_animalsBossInfo[i];
                break;
            }
        }
        return temp;
    }
    /// <summary>
    /// 雪原来临通知
    /// </summary>
    /// <param name="p"></param>
    static private void onUpdateMonsterUpCome(GaldevioPacket p)
    {
        // Stores the same notice both as the pending prompt and as the player's own notice; a
        // later list reply clears only the second.
        SC_MonsterUpCome data = new SC_MonsterUpCome(p);
        if(data != null)
        {
            m_MonsterUpCome = data.data;
            m_mySelfMonsterUpCome = data.data;
        }
    }
    /// <summary>
    /// 消息盒子提示
    /// </summary>
    static internal void isMonsterUpComming(bool taskOver = false)
    {
        // When taskOver is true, the pending notice is discarded without showing anything.
        if (taskOver)
        {
            m_MonsterUpCome = null;
            return;
        }
        // When a notice is pending and its boss is known, a two-button box shows the colour code,
        // name, level formatted into LEVEL_JI and the tip text. MessageBoxCallBack receives the
        // pressed index. The notice itself stays pending here.
        if (m_MonsterUpCome != null)
        {
            AnimalsBossInfo tempBossInfo = getBossInfo(m_MonsterUpCome.upid);
            if (tempBossInfo != null)
            {
                string[] _btnName = {
                                        StringManager.GetString("ANIMATIONISCOMMING_TIPS2"),
                                        StringManager.GetString("ANIMATIONISCOMMING_TIPS3")
                                    };
                UIAnimalsBoxTips layer = IGameUI<UIAnimalsBoxTips>.Instance();
                layer.ShowMessageBox(GameCommon.GetQualityColor(tempBossInfo.m_color) + tempBossInfo.m_name + "(" + string.Format(StringManager.GetString("LEVEL_JI"), m_MonsterUpCome.monsterlevel) + ")#C"
                    + StringManager.GetString("ANIMATIONISCOMMING_TIPS1"), _btnName, MessageBoxCallBack, UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_QIANWANG);
            }
        }
    }
    static void MessageBoxCallBack(int btnIdnex)
    {
        // Button 0 calls GameUIManager.Clear, sets m_isSaoDangSkip to 1 and obtains
        // UIAnimalsInComing through Instance(). Any button drops the pending notice so it is not
        // offered again.
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            m_isSaoDangSkip = 1;
            UIAnimalsInComing animalsInComing = IGameUI<UIAnimalsInComing>.Instance();
        }
        m_MonsterUpCome = null;
        
    }
    /// <summary>
    /// 血战的结果
    /// </summary>
    /// <param name="p"></param>
    static private void onUpdateMonsterUpRequestPk(GaldevioPacket p)
    {
        // During a replay the result is only peeked for m_bWin. The read offset is saved, the
        // packet parsed, and the offset restored, so the packet queued into
        // BattleManager.m_ListMessage can be parsed again from its start.
        if (AIReplayManager.m_bReplaying)
        {  //如果 在智能残局战斗界面 播放
            int oldOffset = p.GetOffset();//保存原先的偏移
            SC_MonsterUpRequestPkRet resultTemp = new SC_MonsterUpRequestPkRet(p);
            BattleManager.m_bWin = resultTemp.win;
            p.SetOffset(oldOffset);//恢复偏移
            BattleManager.m_ListMessage.Add(p);
            return;
        }
        SC_MonsterUpRequestPkRet result = new SC_MonsterUpRequestPkRet(p);
        if(result != null)
        {
            // On success, the owner id of the fought monster is remembered, the damage goes to
            // BattleTop if it is open, and the result window is shown.
            if (result.errorcode == 0)
            {
                m_fireMonster0wnerid = result.ownerid;
                if (IGameUI<BattleTop>.Instance(false) != null)
                {
                    IGameUI<BattleTop>.Instance(false).SetAnimalsHurtInfo(result.hurthp);
                }
                AnimalsBattleWin battleWin = IGameUI<AnimalsBattleWin>.Instance();
                battleWin.ShowAnimalsResult(result);
            }
            else
            {
                string _errorMsg = "";
                // Codes 1 to 6 map to their own tip strings; any other code shows
                // ANIMALSINCOMMING_22.
                switch (result.errorcode)
                {
                    case 1:
                        _errorMsg = StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT");
                        break;
                    case 2:
                        _errorMsg = StringManager.GetString("ANIMALSINCOMMING_45");
                        break;
                    case 3:
                        _errorMsg = StringManager.GetString("ANIMALSINCOMMING_46");
                        break;
                    case 4:
                        _errorMsg = StringManager.GetString("ANIMALSINCOMMING_47");
                        break;
                    case 5:
                        _errorMsg = StringManager.GetString("ANIMALSINCOMMING_48");
                        break;
                    case 6:
                        _errorMsg = StringManager.GetString("ANIMALSINCOMMING_49");
                        break;
                    default:
                        {
                            TipsManage.ShowTips(StringManager.GetString("ANIMALSINCOMMING_22"));
                        }
                        break;
                }
                TipsManage.ShowTips(_errorMsg);
            }
        }
    }

    static internal List<animalsAwardsConfig> m_animalsAwardsConfig = new List<animalsAwardsConfig>();
    /// <summary>
    /// 解析奖励配置
    /// </summary>
    static private void getAwardsConfig()
    {
        // Each row holds an id followed by four (needGongXun, reward item string) pairs. A pair
        // with zero needGongXun or an empty item string is stored as null, so m_awardsConfig
        // always has four slots that callers must null-check.
        CSVReader reader = new CSVReader("config/MonsterReward.csv");
        while (reader.NextLine())
        {
            animalsAwardsConfig temp = new animalsAwardsConfig();
            temp.m_id = reader.NextUInt();
            temp.m_awardsConfig = new animalsAwardsInfo[4];
            for (int i = 0; i < 4; i++)
            {
                uint needGongXun = reader.NextUInt();
                string awardItem = reader.NextString();
                if (needGongXun > 0 && awardItem.Length > 0)
                {
                    animalsAwardsInfo info = new animalsAwardsInfo();
                    info.m_needGongXun = needGongXun;
                    info.m_awardsItem = awardItem;
                    temp.m_awardsConfig[i] = info;
                }
                else
                {
                    temp.m_awardsConfig[i] = null;
                }
            }
            m_animalsAwardsConfig.Add(temp);
        }
    }

    static internal bool m_isCanGetGXAwards = false;

    /// <summary>
    /// Player-level thresholds for the four reward columns; getShowAwardListLine picks the column
    /// from these.
    /// </summary>
    static internal uint[] m_animalsAwardsNeedLevel = {35, 50, 65, 75};
    /// <summary>
    /// 判断当前功勋值是否可以领取当前奖励
    /// </summary>
    static internal void canGetGXAwards()
    {
        // Sets m_isCanGetGXAwards when any configured reward in the player's level column is
        // unclaimed and its needGongXun is no more than the current mu_gx value. Claimed ids come
        // from RoleInfo.m_mu_gxget, and a missing mu_gx entry counts as 0.
        m_isCanGetGXAwards = false;
        uint currGongxun = 0;
        OneComData data2 = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mu_gx);
        if (data2 != null)
        {
            currGongxun = data2.dnumber;
        }
        List<uint> haveGet = RoleInfo.m_mu_gxget;
        int showLine = getShowAwardListLine();
        for (int i = 0; i < m_animalsAwardsConfig.Count; i++)
        {
            animalsAwardsConfig config = m_animalsAwardsConfig[i];
            if (config == null)
            {
                continue;
            }
            animalsAwardsInfo[] configInfo = config.m_awardsConfig;
            if (configInfo != null)
            {
                animalsAwardsInfo configInfoTemp = configInfo[showLine];
                if (configInfoTemp != null && configInfoTemp.m_awardsItem.Length > 0 && configInfoTemp.m_needGongXun != 0)
                {
                    // _isHaveGet only steers this iteration: 0 skips an already claimed id, and
                    // the first claimable one ends the scan.
                    uint _isHaveGet = 1000;
                    for (int y = 0; y < haveGet.Count; y++)
                    {
                        if (config.m_id == haveGet[y])
                        {
                            _isHaveGet = 0;//已经领取过
                            break;
                        }
                    }
                    if (_isHaveGet == 0)
                    {
                        continue;
                    }
                    if (currGongxun >= configInfoTemp.m_needGongXun)
                    {
                        _isHaveGet = 1;//可领
                        m_isCanGetGXAwards = true;
                        break;
                    }
                    else
                    {
                        _isHaveGet = 2; //不可领取
                    }
                }
            }
        }
        // The red dot, and an open UIAnimalsInComing, are updated with the result on every call,
        // including when it is false.
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eYushou, m_isCanGetGXAwards);
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).showAwardsRed();
        }
    }
    /// <summary>
    /// 或者对应的奖励列表
    /// </summary>
    /// <returns></returns>
    static internal int getShowAwardListLine()
    {
        // Finds the column i whose range [threshold i, threshold i+1) holds the player level; the
        // last range is open-ended because its limit is level + 1. Levels below 35, or a missing
        // mu_playerlevel entry (level 0), fall back to column 0. Example: level 60 gives 1 and
        // level 80 gives 3.
        int line = 0;
        uint level = 0;
        OneComData data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mu_playerlevel);
        if (data != null)
        {
            level = data.dnumber;
        }
        for (int i = 0; i < m_animalsAwardsNeedLevel.Length; i++)
        {
            uint configLevel = m_animalsAwardsNeedLevel[i];
            uint condigLevelNext = 0;
            if (i + 1 < m_animalsAwardsNeedLevel.Length)
            {
                condigLevelNext = m_animalsAwardsNeedLevel[i + 1];
            }
            else
            {
                condigLevelNext = level + 1;
            }
            if (level >= configLevel && level < condigLevelNext)
            {
                line = i;
                break;
            }
        }
        return line;
    }
    /// <summary>
    /// 请求雪原的信息
    /// </summary>
    static internal void getMonsterUpRequestList()
    {
        // Sends the list request only when OpenLimit.GetOpen(21) is true, and not while the boss
        // being fought has 0 HP.
        if (OpenLimit.GetOpen(21))
        {
            if (m_showPKBossInfo != null)
            {
                if (m_showPKBossInfo.m_curhp == 0)
                {
                    return;
                }
            }
            CS_MonsterUpRequestList data = new CS_MonsterUpRequestList();
            Network.Send(data);
        }
    }

    static internal List<AnimalsMonsterInfo> m_monsterlist = new List<AnimalsMonsterInfo>();

    static internal AnimalsInComingPaiHangInfo m_paiHangInfo = new AnimalsInComingPaiHangInfo();

    static internal string m_fireMonster0wnerid = "";//自己当前出战的怪物id

    static internal bool m_isQuanLiYiJi = false; //判断是否为雪原被挑战光了，然后权利移交，刷新boss

    static internal AnimalsMonsterInfo m_showPKBossInfo = null;   //当前挑战的boss，就是具体打的时候需要的数据


    /// <summary>
    /// Rebuilds the list from scratch with the player's own monsters first, then the others, each
    /// group in server order. The own-monster fields are reset before parsing, so an error reply
    /// leaves them null and the list empty. m_firstShare is cleared when no entry belongs to the
    /// player.
    /// </summary>
    static internal void onUpdateMonsterUpRequestList(GaldevioPacket p)
    {
        m_monsterlist.Clear();
        m_mySelfMonsterinfo = null;
        m_mySelfMonsterUpCome = null;
        SC_MonsterUpRequestListRet result = new SC_MonsterUpRequestListRet(p);
        if (result != null)
        {
            if(result.errorcode == 0)
            {
                List<AnimalsMonsterInfo> mySelf = new List<AnimalsMonsterInfo>();
                List<AnimalsMonsterInfo> others = new List<AnimalsMonsterInfo>();
                for (int i = 0; i < result.uplist.Count; i++)
                {
                    stMonsterUpCome temp = result.uplist[i];
                    AnimalsMonsterInfo info = new AnimalsMonsterInfo();
                    info.m_cretime = temp.cretime;
                    info.m_curhp = temp.curhp;
                    info.m_maxhp = temp.maxhp;
                    info.m_monsterlevel = temp.monsterlevel;
                    info.m_onwerdefid = temp.onwerdefid;
                    info.m_ownerid = temp.ownerid;
                    info.m_ownername = temp.ownername;
                    info.m_shared = temp.shared;
                    info.m_upid = temp.upid;
                    // Ownership is decided by comparing ownerid with RoleInfo.m_strGuid; if
                    // several entries match, m_mySelfMonsterinfo keeps the last one.
                    if (temp.ownerid == RoleInfo.m_strGuid)
                    {
                        m_mySelfMonsterinfo = info;
                        mySelf.Add(info);
                    }
                    else
                    {
                        others.Add(info);
                    }
                }
                m_monsterlist.AddRange(mySelf);
                m_monsterlist.AddRange(others);
                if (mySelf.Count < 1)
                {
                    m_firstShare = false;
                }
            }
            else
            {
                switch (result.errorcode)
                {
                    case 1:
                        TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"));
                        break;
                    case 2:
                        TipsManage.ShowTips(StringManager.GetString("STAR_TIPS_2"));
                        break;
                }
            }
        }
        // The open window and red dot are refreshed even after an error. The dot stays on while
        // any monster is listed or a reward is claimable.
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).showMonsterInfoList();
        }
        if (m_monsterlist.Count > 0 || m_isCanGetGXAwards)
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eYushou, true);
        }
        else
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eYushou, false);
        }
    }

    /// <summary>
    /// MessageBoxCallBack sets this to 1 when the first button of the arrival box is pressed.
    /// </summary>
    static internal int m_isSaoDangSkip = 0;

    static internal Duplicate.Stage m_JumpSaodangStage = null;

    static internal bool m_firstShare = false;
    /// <summary>
    /// 掉血推送
    /// </summary>
    /// <param name="p"></param>
    static private void onUpdateMonsterUpPkReport(GaldevioPacket p)
    {
        SC_MonsterUpPkReport data = new SC_MonsterUpPkReport(p);
        if(data != null)
        {
            for(int i = 0;i < m_monsterlist.Count;i++)
            {
                if(data.ownerid == m_monsterlist[i].m_ownerid)
                {
                    // Damage is clamped so m_curhp never goes below 0, and only the first entry
                    // with that owner is changed.
                    if (m_monsterlist[i].m_curhp <= data.hurthp)
                    {
                        m_monsterlist[i].m_curhp = 0;
                    }
                    else
                    {
                        m_monsterlist[i].m_curhp -= data.hurthp;
                    }

                    if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
                    {
                        IGameUI<UIAnimalsInComing>.Instance(false).refreshBossList(data.ownerid);
                    }
                    break;
                }
            }
            // m_showPKBossInfo is not decremented here. Its current m_curhp decides whether the
            // open UIAnimalsBossInfo is closed through DestroyController or redrawn with
            // setBossInfo.
            if (m_showPKBossInfo != null && m_showPKBossInfo.m_ownerid == data.ownerid)
            {
                if (IGameUI<UIAnimalsBossInfo>.Instance(false) != null)
                {
                    if (m_showPKBossInfo.m_curhp == 0)
                    {
                        IGameUI<UIAnimalsBossInfo>.Instance(false).DestroyController();
                    }
                    else
                    {
                        IGameUI<UIAnimalsBossInfo>.Instance(false).setBossInfo(m_showPKBossInfo);
                    }
                }
            }
        }
    }
    /// <summary>
    /// boss死亡
    /// </summary>
    /// <param name="p"></param>
    static private void onUpdateMonsterUpDead(GaldevioPacket p)
    {
        SC_MonsterUpDead data = new SC_MonsterUpDead(p);
        if (data != null)
        {
            // Death forces the matching entry's HP to 0. If that owner's boss is the one shown,
            // the open info window's DestroyController is called.
            for (int i = 0; i < m_monsterlist.Count; i++)
            {
                if (data.ownerid == m_monsterlist[i].m_ownerid)
                {
                    m_monsterlist[i].m_curhp = 0;
                    if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
                    {
                        IGameUI<UIAnimalsInComing>.Instance(false).refreshBossList(data.ownerid);
                    }
                    break;
                }
            }
            if (m_showPKBossInfo != null && m_showPKBossInfo.m_ownerid == data.ownerid)
            {
                if (IGameUI<UIAnimalsBossInfo>.Instance(false) != null)
                {
                    IGameUI<UIAnimalsBossInfo>.Instance(false).DestroyController();
                }
            }
        }
    }
    /// <summary>
    /// Both are cleared at the start of every list reply; m_mySelfMonsterUpCome is also set by
    /// every arrival notice.
    /// </summary>
    static internal AnimalsMonsterInfo m_mySelfMonsterinfo = null;
    static internal stMonsterUpCome m_mySelfMonsterUpCome = null;
    /// <summary>
    /// 雪原的分享
    /// </summary>
    /// <param name="p"></param>
    static private void onUpdateMonsterUpShareRet(GaldevioPacket p)
    {
        SC_MonsterUpShareRet data = new SC_MonsterUpShareRet(p);
        // A nonzero isok sets m_shared to 1 on the first entry owned by the player and, when that
        // entry is found, on m_showPKBossInfo as well.
        if(data != null && data.isok != 0)
        {
            for(int i = 0; i < m_monsterlist.Count; i++)
            {
                if(RoleInfo.m_strGuid == m_monsterlist[i].m_ownerid)
                {
                    if (m_showPKBossInfo != null)
                    {
                        m_showPKBossInfo.m_shared = 1;
                    }
                    m_monsterlist[i].m_shared = 1;
                    break;
                }
            }
            TipsManage.ShowTips(StringManager.GetString("ANIMALSINCOMMING_51"));
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("ANIMALSINCOMMING_52"));
        }
        // JudgeFenXiang on an open UIAnimalsInComing runs whether or not the share succeeded.
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).JudgeFenXiang();
        }
    }
    static void onUpdateMonsterUpGetSortList(GaldevioPacket p)
    {
        SC_MonsterUpGetSortListRet data = new SC_MonsterUpGetSortListRet(p);
        if(data != null && data.errorcode == 0)
        {
            // On success the player's own ranks, the sh value (read from myvale_sh) and both
            // ranking lists are taken from the reply. On failure the previous ranking stays and a
            // tip is shown; setGongXunText runs in both cases.
            m_paiHangInfo.mysort_gx = data.mysort_gx;
            m_paiHangInfo.mysort_sh = data.mysort_sh;
            m_paiHangInfo.myvalue_sh = data.myvale_sh;

            m_paiHangInfo.sortlist_gx = new List<MonsterUpOneSort>();
            m_paiHangInfo.sortlist_sh = new List<MonsterUpOneSort>();

            m_paiHangInfo.sortlist_gx = data.sortlist_gx;
            m_paiHangInfo.sortlist_sh = data.sortlist_sh;
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("ANIMALSINCOMMING_22"));
        }
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).setGongXunText();
        }
    }
}
