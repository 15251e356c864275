/*
 * Drives the world boss window: it finds its widgets, decides from the server clock whether the
 * event is open, and shows or hides two sets of widgets to match. OnCreate binds everything,
 * computes m_isOpen once, then asks AnimalsWorldBossManage to refresh award state and fetch boss
 * info. The internal update methods either take a server result directly or read the manager's
 * shared lists (m_myinfolist, m_myinfoexlist, m_upinfolist), always using element 0 and guarding
 * on Count first. Closing the window sends CS_MBossLeave from OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
class UIAnimalsWorldBoss : IGameUI<UIAnimalsWorldBoss>
{
    protected override void OnCreate()
    {
        // Every widget lookup below depends on this panel, so a null panel stops creation before
        // any field is touched.
        m_uiPanel = UIManager.CreatePanel("ui/uianimalsworldboss.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uianimalsincoming.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_totalGongXunTips = (UIText)m_uiPanel.GetObject("leijigongxun", UIObject.UIObjectType.Text);
        m_totalGongXun = (UIText)m_uiPanel.GetObject("leijigongxun_num", UIObject.UIObjectType.Text);
        m_HurtTips = (UIText)m_uiPanel.GetObject("shanghai", UIObject.UIObjectType.Text);
        m_totalHurt = (UIText)m_uiPanel.GetObject("shanghai_num", UIObject.UIObjectType.Text);
        m_junTuanTips = (UIText)m_uiPanel.GetObject("zhangong", UIObject.UIObjectType.Text);
        m_junTuan = (UIText)m_uiPanel.GetObject("zhangong_num", UIObject.UIObjectType.Text);
        m_help = (UIButton)m_uiPanel.GetObject("help", UIObject.UIObjectType.Button);
        m_bossObject = (UIObject3D)m_uiPanel.GetObject("hallo", UIObject.UIObjectType.Object3D);
        m_bossProgress = (UIProgress)m_uiPanel.GetObject("hpprogress", UIObject.UIObjectType.Progress);
        m_bossName = (UIText)m_uiPanel.GetObject("bossname", UIObject.UIObjectType.Text);
        m_bossHp = (UIText)m_uiPanel.GetObject("bosshp", UIObject.UIObjectType.Text);
        m_openTips = (UIText)m_uiPanel.GetObject("openTips", UIObject.UIObjectType.Text);
        m_rongYu = (UIButton)m_uiPanel.GetObject("rongyu", UIObject.UIObjectType.Button);
        m_shangHai = (UIButton)m_uiPanel.GetObject("shanghai", UIObject.UIObjectType.Button);
        m_awards = (UIButton)m_uiPanel.GetObject("awards", UIObject.UIObjectType.Button);
        m_awardsRed = (UIImage)m_uiPanel.GetObject("awardsTipsRed", UIObject.UIObjectType.Image);
        m_notRankTips = (UIText)m_uiPanel.GetObject("notranktips", UIObject.UIObjectType.Text);
        m_buZhen = (UIButton)m_uiPanel.GetObject("btn_buzhen", UIObject.UIObjectType.Button);
        m_zhanBao = (UIButton)m_uiPanel.GetObject("btn_zhanbao", UIObject.UIObjectType.Button);
        m_timesAdd = (UIButton)m_uiPanel.GetObject("timesadd", UIObject.UIObjectType.Button);
        m_paiWeiBackImage = (UIImage)m_uiPanel.GetObject("bk", UIObject.UIObjectType.Image);
        m_paiWeiList = (UIList)m_uiPanel.GetObject("paieiList", UIObject.UIObjectType.List);
        m_paiWeiTips = (UIText)m_uiPanel.GetObject("paiweitips", UIObject.UIObjectType.Text);
        m_leftTime = (UIText)m_uiPanel.GetObject("leftTimeTips", UIObject.UIObjectType.Text);
        // If any single widget is missing, creation stops here, before the callbacks are wired and
        // before m_isOpen is computed, so the window stays without handlers.
        if (m_closeUi == null || m_totalGongXunTips == null || m_totalGongXun == null || m_HurtTips == null
            || m_totalHurt == null || m_junTuanTips == null || m_junTuan == null || m_help == null || m_bossObject == null
            || m_bossProgress == null || m_bossName == null || m_bossHp == null || m_openTips == null || m_rongYu == null
            || m_shangHai == null || m_awards == null || m_awardsRed == null || m_notRankTips == null || m_buZhen == null
            || m_zhanBao == null || m_timesAdd == null || m_paiWeiBackImage == null || m_paiWeiList == null || m_paiWeiTips == null
            || m_leftTime == null)
        {
            Debug.Log("ui/uianimalsincoming.xml is error");
            return;
        }

        string str = "";
        // Fills the nine slots named lt_kuang_bg0 to lt_kuang_bg8 and hides each one; a missing
        // slot returns at once, which leaves the earlier slots hidden and the later ones unbound.
        for (int i = 0; i < 9; i++)
        {
            str = "lt_kuang_bg" + i.ToString() ;
            m_notRankBackImage[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            if (m_notRankBackImage[i] == null)
            {
                Debug.Log("ui/uianimalsincoming.xml is error");
                return;
            }
            m_notRankBackImage[i].SetVisible(false);
        }

        // Binds four parallel slots (indices 0 to 3) for the first-place display; all start hidden
        // and are shown only by getRankFirstInfo.
        for (int i = 0; i < 4; i++)
        {
            str = "zhenying" + i.ToString();
            m_firstZhenYing[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            str = "touguan" + i.ToString();
            m_firstHuangGuan[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            str = "firstname" + i.ToString();
            m_firstName[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            str = "firstrongyu" + i.ToString();
            m_firstRongYu[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);

            if(m_firstZhenYing[i] == null || m_firstHuangGuan[i] == null || m_firstName[i] == null || m_firstRongYu[i] == null)
            {
                Debug.Log("ui/uianimalsincoming.xml is error");
                return;
            }
            m_firstZhenYing[i].SetVisible(false);
            m_firstHuangGuan[i].SetVisible(false);
            m_firstName[i].SetVisible(false);
            m_firstRongYu[i].SetVisible(false);

        }
        // Handlers are set only after every lookup has succeeded, so none of them has to
        // null-check its widgets.
        m_closeUi.m_pCallBack = OnClickClose;
        m_help.m_pCallBack = helpOnClick;
        m_buZhen.m_pCallBack = BuZhenOnClick;
        m_zhanBao.m_pCallBack = ZhanBaoOnClick;
        m_rongYu.m_pCallBack = RongYuRankOnClick;
        m_timesAdd.m_pCallBack = BuyTimesAdd;
        m_shangHai.m_pCallBack = ShangHaiRankOnClick;
        m_awards.m_pCallBack = AwardsOnClick;
        m_awardsRed.SetVisible(false);
        m_totalGongXunTips.SetText(StringManager.GetString("WORLDBOSS_1"));
        m_HurtTips.SetText(StringManager.GetString("WORLDBOSS_2"));
        m_junTuanTips.SetText(StringManager.GetString("WORLDBOSS_3"));
        // The open window is read from server time, not the local clock. DayOfWeek casts to 3 for
        // Wednesday and 5 for Friday. Hours 12 to 20 are inclusive, so 20:59 on a Friday counts as
        // open and 21:00 does not.
        System.DateTime nowTime = RoleInfo.getServerDateTimeNow();
        int boolNum = (int)nowTime.DayOfWeek;
        if (boolNum == 5 || boolNum == 3)
        {
            if (nowTime.Hour >= 12 && nowTime.Hour <= 20)
            {
                m_isOpen = true;
            }
        }
        // Needs the widget fields bound above. m_isOpen is computed only here, so a window left up
        // past the boundary keeps its earlier state until it is created again.
        worldBossIsOpen(m_isOpen);
        // Data requests go out last, after the visibility state is set, so later updates find the
        // widgets in their final open or closed layout.
        AnimalsWorldBossManage.RefreshHaveGetAward();
        AnimalsWorldBossManage.getWorldBossInfo();
        AnimalsWorldBossManage.m_isWorldBossRed = false;
    }
    override protected void OnDestroy()
    {
        // Tells the server the player has left this boss screen before the panel is destroyed.
        CS_MBossLeave leave = new CS_MBossLeave();
        Network.Send(leave);
        m_uiPanel.Destroy();
    }
    override internal void OnUpdate()
    {

    }
    internal void OnClickClose()
    {
        // Opens the incoming screen before closing this one.
        IGameUI<UIAnimalsInComing>.Instance(true);
        IGameUI<UIAnimalsWorldBoss>.Close(false);
    }
    void helpOnClick()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.HELP_TYPE_1);
    }
    void BuZhenOnClick()
    {
        // Closes this window first. The delegate given to UIBuZhen builds it again when that
        // screen closes, so OnCreate runs again and re-reads the server time.
        IGameUI<UIAnimalsWorldBoss>.Close(false);
        IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback =
            delegate
            {
                IGameUI<UIAnimalsWorldBoss>.Instance(true);
            };
    }
    void ZhanBaoOnClick()
    {
        IGameUI<UiAnimalsWorldBossZhanBao>.Instance(true);
    }
    void RongYuRankOnClick()
    {
        IGameUI<UIAnimalsWorldBossRank>.Instance(true).SetShowType(WORLDBOSSRANK.WORLDBOSSRANK_RONGYU);
    }
    void ShangHaiRankOnClick()
    {
        IGameUI<UIAnimalsWorldBossRank>.Instance(true).SetShowType(WORLDBOSSRANK.WORLDBOSSRANK_HURT);
    }
    void AwardsOnClick()
    {
        IGameUI<UIAnimalsWorldBossAwards>.Instance(true);
    }
    void BuyTimesAdd()
    {
        // A VIP level without a config aborts silently.
        VipLevel.Config vipf = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
        if (vipf == null)
            return;
        int buycount = 0;
        // With no player info yet, buycount stays 0, so the whole VIP allowance counts as
        // remaining.
        if(AnimalsWorldBossManage.m_myinfolist.Count > 0)
        {
            buycount = AnimalsWorldBossManage.m_myinfolist[0].buytimes;
        }
        // Remaining purchases are the VIP allowance minus purchases already made; for example
        // m_mboss 5 and buytimes 5 give 0, which shows the shortage tip instead of the buy window.
        int sybuycount = (int)(vipf.m_mboss - buycount);
        if(sybuycount < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("BUY_ITEM_BUZU"), 2.0f);
        }else
        {
            IGameUI<UIAllBuyAttckTimes>.Instance(true).ShowBuyType(BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_0);
        }

    }
    /// <summary>
    /// Applies a confirmed purchase to the local copy of buytimes, so the next BuyTimesAdd check
    /// sees it without another fetch. The returned count is cast to byte before it is added.
    /// Nothing happens when no player info is loaded.
    /// </summary>
    internal void ShowAttckTimesData(SC_MBossBuyTimesRet resultData)
    {
        
        if (AnimalsWorldBossManage.m_myinfolist.Count > 0)
        {
            AnimalsWorldBossManage.m_myinfolist[0].buytimes += (byte)resultData.buycount;
            RefreshLeftTime();
        }
    }
    /// <summary>
    /// Fills the three values from the first extended-info entry. A value of 0 shows a fallback
    /// string instead of the number. Does nothing when the list is empty.
    /// </summary>
    internal void setGongGongText()
    {
        if (AnimalsWorldBossManage.m_myinfoexlist.Count > 0)
        {
            if(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank != 0)
            {
                m_totalGongXun.SetText(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank.ToString());
            }else
            {
                m_totalGongXun.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
            if(AnimalsWorldBossManage.m_myinfoexlist[0].shrank != 0)
            {
                m_totalHurt.SetText(AnimalsWorldBossManage.m_myinfoexlist[0].shrank.ToString());
            }else
            {
                m_totalHurt.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
            if(AnimalsWorldBossManage.m_myinfoexlist[0].facrank != 0)
            {
                m_junTuan.SetText(AnimalsWorldBossManage.m_myinfoexlist[0].facrank.ToString());
            }else
            {
                m_junTuan.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
        }
    }
    /// <summary>
    /// Toggles two mutually exclusive layouts. The stats, boss bar, buttons and ranking list show
    /// when open; the not-ranked tip and the nine background slots show when closed. The boss model
    /// and m_openTips are left visible in both layouts.
    /// </summary>
    void worldBossIsOpen(bool isOpen)
    {
        m_totalGongXun.SetVisible(isOpen);
        m_totalHurt.SetVisible(isOpen);
        m_junTuan.SetVisible(isOpen);
        m_totalGongXunTips.SetVisible(isOpen);
        m_HurtTips.SetVisible(isOpen);
        m_junTuanTips.SetVisible(isOpen);
        m_bossProgress.SetVisible(isOpen);
        m_bossName.SetVisible(isOpen);
        m_bossHp.SetVisible(isOpen);
        m_notRankTips.SetVisible(!isOpen);
        m_buZhen.SetVisible(isOpen);
        m_zhanBao.SetVisible(isOpen);
	for (int i = 0; i < 9; i++)
	{
            m_notRankBackImage[i].SetVisible(!isOpen); 
	}
	
        m_timesAdd.SetVisible(isOpen);
        m_paiWeiBackImage.SetVisible(isOpen);
        m_paiWeiList.SetVisible(isOpen);
        m_paiWeiTips.SetVisible(isOpen);
    }
    /// <summary>
    /// Combined refresh once boss info is available. It runs the text, the open or closed data
    /// flow, and then the award marker, in that order.
    /// </summary>
    internal void getBossWorldInfoToUpdate()
    {
        setGongGongText();
        setGongYongData();
        JudgeBossAwardRed();
    }
    internal void JudgeBossAwardRed()
    {
        bool isRed = AnimalsWorldBossManage.JudgeAwardRed();
        m_awardsRed.SetVisible(isRed);
    }

    
    /// <summary>
    /// Open path: a positive selectzy means a camp is already chosen, so the top-five list is
    /// requested; otherwise the selection window opens. refreshBossInfo runs either way. Closed
    /// path: requests rank info with arguments 4 and 0 and shows the upcoming boss.
    /// </summary>
    void  setGongYongData()
    {
        if(m_isOpen)
        {
            if(AnimalsWorldBossManage.m_myinfolist.Count > 0)
            {
                if(AnimalsWorldBossManage.m_myinfolist[0].selectzy > 0)
                {
                    AnimalsWorldBossManage.getZhenYingTop5();
                }else
                {
                    IGameUI<UIAnimalsWorldBossSelectZhenYing>.Instance(true);
                }
            }
            refreshBossInfo();
        }else
        {
            AnimalsWorldBossManage.getBossRankInfo(4, 0);
            if(AnimalsWorldBossManage.m_upinfolist.Count > 0)
            {
                // A ModelId below 1 is treated as no boss: it loads fixed model 24171 and blanks
                // the name, the same as when the list is empty.
                if(AnimalsWorldBossManage.m_upinfolist[0].ModelId < 1)
                {
                    m_bossObject.Load(24171, false);
                    m_bossName.SetText("");
                }else
                {
                    m_bossObject.Load(AnimalsWorldBossManage.m_upinfolist[0].ModelId, false);
                    m_bossName.SetText(GameCommon.GetQualityColor(2) + AnimalsWorldBossManage.m_upinfolist[0].monsterName + " " + string.Format(StringManager.GetString("LEVEL_JI"), AnimalsWorldBossManage.m_upinfolist[0].level));
                }
            }else
            {
                m_bossObject.Load(24171, false);
                m_bossName.SetText("");
            }
            m_openTips.SetText(StringManager.GetString("WORLDBOSS_7"));
        }
    }
    /// <summary>
    /// Reads only the first boss entry and does nothing when the list is empty. Clicking the model
    /// is bound here to AnimalsWorldBossManage.getAttckBoss, so the boss is clickable only after
    /// this has run.
    /// </summary>
    internal void refreshBossInfo()
    {
        if (AnimalsWorldBossManage.m_upinfolist.Count > 0)
        {
            m_bossObject.Load(AnimalsWorldBossManage.m_upinfolist[0].ModelId, false);
            m_bossObject.m_pCallBack = AnimalsWorldBossManage.getAttckBoss;
            m_bossName.SetText(GameCommon.GetQualityColor(2) + AnimalsWorldBossManage.m_upinfolist[0].monsterName + " " + string.Format(StringManager.GetString("LEVEL_JI"), AnimalsWorldBossManage.m_upinfolist[0].level));
            // The fraction is taken in float so the integer division does not floor to 0; for
            // example curhp 2500 and maxhp 10000 give 0.25.
            float tphp = (float)AnimalsWorldBossManage.m_upinfolist[0].curhp / AnimalsWorldBossManage.m_upinfolist[0].maxhp;
            // Anything below 0.000001, including a negative curhp, is clamped to 0 so the progress
            // bar never goes below empty.
            if(tphp < 0.000001)
            {
                tphp = 0;
            }
            m_bossProgress.SetValue(tphp);
            m_bossHp.SetText(AnimalsWorldBossManage.m_upinfolist[0].curhp.ToString() + "/" + AnimalsWorldBossManage.m_upinfolist[0].maxhp);
            RefreshLeftTime();
            // The model is drawn at color percent 0 when the boss is dead or a refresh countdown
            // is still running, and at 1 otherwise.
            if (AnimalsWorldBossManage.m_upinfolist[0].curhp <= 0 || AnimalsWorldBossManage.m_leftRefreshBossTime > 0)
            {
                m_bossObject.SetColorPercent(0);
            }else
            {
                m_bossObject.SetColorPercent(1);
            }
        }

    }
    /// <summary>
    /// Only the open layout shows the attack-count text in m_openTips; in the closed layout that
    /// widget keeps the text set by setGongYongData.
    /// </summary>
    internal void RefreshLeftTime()
    {

        if (m_isOpen)
        {
            string strTime = string.Format(StringManager.GetString("WORLDBOSS_11"), AnimalsWorldBossManage.CalculateAttckTimes());
            m_openTips.SetText(strTime);
        }
    }
    internal void getRankFirstInfo(SC_MBossGetRankRet resultData)
    {
        // Only the single boss hurt rank type changes the display; the other three cases are
        // matched and ignored.
        switch((int)resultData.ranktype)
        {
            case (int)WORLDBOSSRANK.WORLDBOSSRANK_RONGYU:
                
                break;
            case (int)WORLDBOSSRANK.WORLDBOSSRANK_FAC:
                
                break;
            case (int)WORLDBOSSRANK.WORLDBOSSRANK_HURT:
               
                break;
            case (int)WORLDBOSSRANK.WORLDBOSSRANK_BOSSHURTONE:
                // The list counts as ranked if any entry has a non-empty name. An all-empty or
                // zero-length list shows the not-ranked tip instead.
                bool isRank = false;
                for (int i = 0; i < resultData.ranklist.Count;i++ )
                {
                    if(resultData.ranklist[i].name.Length > 0)
                    {
                        isRank = true;
                        break;
                    }
                }
                if(isRank)
                {
                    // At most the first four entries are shown, one per slot. Slots past the list
                    // length keep their earlier visibility. An entry with an empty name still
                    // shows its widgets, but with blank text.
                    for (int i = 0; i < 4; i++)
                    {
                        if(i < resultData.ranklist.Count)
                        {
                            m_firstHuangGuan[i].SetVisible(true);
                            m_firstName[i].SetVisible(true);
                            m_firstRongYu[i].SetVisible(true);
                            m_firstZhenYing[i].SetVisible(true);
                            if(resultData.ranklist[i].name.Length > 0)
                            {
                                m_firstName[i].SetText(GameCommon.GetQualityColor(resultData.ranklist[i].color) + resultData.ranklist[i].name);
                                m_firstRongYu[i].SetText(resultData.ranklist[i].value + StringManager.GetString("WORLDBOSS_9"));
                            }else
                            {
                                m_firstName[i].SetText("");
                                m_firstRongYu[i].SetText("");
                            }
                        }
                    }
                }else
                {
                    m_notRankTips.SetText(StringManager.GetString("WORLDBOSS_8"));
                }
                break;
        }
    }
    /// <summary>
    /// Rebuilds the ranking list from scratch on each result. An empty result shows the no-rank tip
    /// and leaves the list cleared.
    /// </summary>
    internal void RefreshTop5(SC_MBossGetTop5Ret resultData)
    {
        m_paiWeiList.Clear();
        if(resultData.ranklist.Count < 1)
        {
            m_paiWeiTips.SetText(StringManager.GetString("ARENA_NO_RANK"));
            m_paiWeiTips.SetVisible(true);
            return;
        }else
        {
            m_paiWeiTips.SetVisible(false);
            m_paiWeiTips.SetText("");
        }
        UIList.Element element = null;
        string str = "";
        for (int i = 0; i < resultData.ranklist.Count; i++)
        {
            // Each row comes from template 0. A row missing its name or rongyu widget just skips
            // that field.
            element = m_paiWeiList.AddLine(0);
            UIText paiWei = (UIText)element.m_Collection.GetObject("paiwei", UIObject.UIObjectType.Text);
            UIText name = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
            if (name != null)
            {
                name.SetText(resultData.ranklist[i].name);
            }
            UIText rongyu = (UIText)element.m_Collection.GetObject("rongyu", UIObject.UIObjectType.Text);
            if (rongyu != null)
            {
                str = string.Format(StringManager.GetString("WORLDBOSS_18"), resultData.ranklist[i].value);
                rongyu.SetText(str);
            }
        }
        // Resizes the list to fit its rows and turns scrolling off afterward.
        m_paiWeiList.AdjustSize();
        m_paiWeiList.m_bRollEnable = false;
    }
    internal void updateBossMyInfoEx()
    {
        setGongGongText();
    }
    internal void updateBossInfo()
    {
        refreshBossInfo();
    }
    /// <summary>
    /// A countdown value below 1 means the wait is over: the timer text is cleared and
    /// refreshBossInfo runs again, which can bring the model back to full color. Values of 1 or
    /// more are shown as plain numbers.
    /// </summary>
    internal void updateBossLeftTimeInfo(int leftTimeF)
    {
        if(leftTimeF < 1)
        {
            m_leftTime.SetText("");
            refreshBossInfo();
        }else
        {
            m_leftTime.SetText(leftTimeF.ToString());
        }

    }
    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIText m_totalGongXunTips = null;
    UIText m_totalGongXun = null;
    UIText m_HurtTips = null;
    UIText m_totalHurt = null;
    UIText m_junTuanTips = null;
    UIText m_junTuan = null;
    UIButton m_help = null;
    UIObject3D m_bossObject = null;
    UIProgress m_bossProgress = null;
    UIText m_bossName = null;
    UIText m_bossHp = null;
    UIText m_openTips = null;
    UIButton m_rongYu = null;
    UIButton m_shangHai = null;
    UIButton m_awards = null;
    UIImage m_awardsRed = null;
    UIButton m_timesAdd = null;
    UIText m_notRankTips = null;
    /// <summary>
    /// Nine background slots, shown only in the closed layout.
    /// </summary>
    UIImage[] m_notRankBackImage = new UIImage[9];
    /// <summary>
    /// Four parallel slot arrays with one index per first-place entry; index i in each array
    /// belongs to the same entry.
    /// </summary>
    UIImage[] m_firstZhenYing = new UIImage[4];
    UIImage[] m_firstHuangGuan = new UIImage[4];
    UIText[] m_firstName = new UIText[4];
    UIText[] m_firstRongYu = new UIText[4];
    UIButton m_buZhen = null;
    UIButton m_zhanBao = null;
    UIImage m_paiWeiBackImage = null;
    UIList m_paiWeiList = null;
    UIText m_paiWeiTips = null;
    /// <summary>
    /// Set once in OnCreate from server time. It picks the layout and which data paths run in
    /// setGongYongData and RefreshLeftTime.
    /// </summary>
    bool m_isOpen = false;
    /// <summary>
    /// Countdown text driven by updateBossLeftTimeInfo. It stays empty when the countdown is below
    /// 1.
    /// </summary>
    UIText m_leftTime = null;
}
