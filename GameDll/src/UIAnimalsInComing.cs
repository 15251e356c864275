/*
 * Shows the player's incoming boss monsters from UIAnimalsBattleManager.m_monsterlist as a grid of
 * 3D models, three per row, with HP bars, names and escape countdowns, beside a damage ranking
 * side panel that slides in and out and an entry to a cross-server boss. OnCreate loads the
 * layout, caches widgets and their original rectangles, wires callbacks, sends a ranking request,
 * and then either builds the grid from cached data or asks the manager for a fresh list. The
 * internal methods showMonsterInfoList, setGongXunText, chargeBossInfo and refreshBossList rebuild
 * or patch the view as data arrives. OnUpdate drives per-frame timers for delayed death
 * animations, countdown text, the side-panel slide, an automatic list refresh once every boss is
 * dead, and the cross-server boss countdown. State shared with other panels lives in static
 * UIAnimalsBattleManager fields, chiefly m_showPKBossInfo (the boss chosen for a fight) and
 * m_isSaoDangSkip (which path closing takes).
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class UIAnimalsInComing : IGameUI<UIAnimalsInComing>
{
    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIButton m_help = null;
    UIText m_helpText = null;
    UIText m_title = null;
    UIButton m_awards = null;
    UIButton m_friends = null;
    UIText m_friendsText = null;
    UIText m_friendsTips = null;
    UIText m_totalGongXunTips = null;
    UIText m_totalGongXun = null;
    UIText m_HurtTips = null;
    UIText m_totalHurt = null;
    UIText m_zhanGongTips = null;
    UIText m_totalzhanGong = null;
    UIImage m_nothingTips = null;
    UIText m_nothingTipsText = null;
    UIList m_monsterListUi = null;
    UIObject3D m_nothingImageTips = null;
    UIButton m_shop = null;
    UIImage m_awardsRed = null;
    UIButton m_bossAll = null;
    UIImage m_bossRed = null;
    UIButton m_goto = null;
    UIButton m_kuaFuBossBtn = null;
    UIObject3D m_effectKuaFuBoss = null;
    UIText m_txtKuaFuBossDesc = null;
    UIList m_paiHangList = null;
    /// <summary>
    /// Nine background images named "nc_tankuang0" to "nc_tankuang8". They slide together with the
    /// ranking list.
    /// </summary>
    UIImage[] m_backImageSort = new UIImage[9];
    UIButton m_shangHaiAward = null;
    UIText m_shangHaiAwardText = null;
    UIButton m_shangHaiPaiHangLaShen = null;
    UIText m_noTips = null;
    /// <summary>
    /// The ranking list's rectangle as loaded from the layout. ShowOrHidePaiHangDir always offsets
    /// from this saved copy, so repeated slides never add up.
    /// </summary>
    UIRect m_paiHangListRect = null;
    /// <summary>
    /// Original rectangles of the nine background images, kept in the same index order as
    /// m_backImageSort.
    /// </summary>
    UIRect[] m_backImageSortRect = new UIRect[9];
    UIRect m_shangHaiAwardRect = null;
    UIRect m_shangHaiAwardTextRect = null;
    UIRect m_shangHaiPaiHangLaShenRect = null;
    UIRect m_noTipsRect = null;

    /// <summary>
    /// These three lists are filled together, one entry per boss whose model config loaded, so one
    /// index refers to the same boss in each. GetModelIndex maps a position in m_monsterlist to
    /// this index.
    /// </summary>
    List<UIObject3D> m_listObj3D = new List<UIObject3D>();
    List<UIProgress> m_listBlood = new List<UIProgress>();
    List<UIText> m_listName = new List<UIText>();
    /// <summary>
    /// Reset to false on every grid rebuild. checkPos sets it only after every model has a real
    /// render position, so the repositioning runs once per build.
    /// </summary>
    bool m_isCheck = false;
    /// <summary>
    /// The model whose death animation is held back, so the kill effect can show first. m_diedTime
    /// counts down in OnUpdate, and when it reaches zero "siwang" plays on it and both are cleared.
    /// </summary>
    UIObject3D m_died = null;
    float m_diedTime = 0.0f;
    /// <summary>
    /// Dead models whose death pose OnUpdate reapplies each frame. m_LeftDiedTime adds up frame
    /// time while the list is not empty, and the list is dropped once that passes five seconds.
    /// </summary>
    List<UIObject3D> m_diedList = new List<UIObject3D>();
    float m_LeftDiedTime = 0.0f;
    /// <summary>
    /// Seconds left before the selected boss is cleared and a new monster list is requested. It is
    /// set to 2.5 when a boss was just killed and no living boss was found.
    /// </summary>
    float m_refreshTime = 0.0f;
    /// <summary>
    /// Countdown labels, one per non-null boss entry, added in list order. Each carries its
    /// AnimalsMonsterInfo in m_UserData so OnUpdate can recompute the time left.
    /// </summary>
    List<UIText> m_showLeftTime = new List<UIText>();
    /// <summary>
    /// Slide state for the ranking panel. m_laShen is the direction (true opens), m_startLaShen
    /// marks an animation in progress, and m_laShenTime runs between 0 and m_laShenTotalTime (0.3
    /// s).
    /// </summary>
    bool m_laShen = false;
    bool m_startLaShen = false;
    float m_laShenTime = 0.0f;
    float m_laShenTotalTime = 0.3f;
    /// <summary>
    /// The full slide distance, taken from the toggle button's original left edge. Offsetting by it
    /// moves the toggle's left edge to 0.
    /// </summary>
    float m_maxDir = 0;
    /// <summary>
    /// Result of AnimalsKuaFuBossManage.GetNearBossTime. 0 and -1 are handled as special cases in
    /// ShowKuaFuBoss. A positive value is compared against server time for the countdown in
    /// OnUpdate.
    /// </summary>
    long m_nKuaFuBossOpenTime = 0;

    UIButton m_fenXiang = null;
    UIText m_fenXiangText = null;

    protected override void OnCreate()
    {
		// If the panel fails to load, creation stops here and every widget field stays null.
		m_uiPanel = UIManager.CreatePanel("ui/uianimalsincoming.xml");
		if (m_uiPanel == null)
		{
            Debug.Log("ui/uianimalsincoming.xml is error");
			return;
		}

		m_bossAll = (UIButton)m_uiPanel.GetObject("boss", UIObject.UIObjectType.Button);
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_help = (UIButton)m_uiPanel.GetObject("help", UIObject.UIObjectType.Button);
        m_helpText = (UIText)m_uiPanel.GetObject("help_text", UIObject.UIObjectType.Text);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_awards = (UIButton)m_uiPanel.GetObject("awards", UIObject.UIObjectType.Button);
        m_friends = (UIButton)m_uiPanel.GetObject("friends", UIObject.UIObjectType.Button);
        m_friendsTips = (UIText)m_uiPanel.GetObject("friends_txt", UIObject.UIObjectType.Text);
        m_friendsText = (UIText)m_uiPanel.GetObject("haoyouann_txt", UIObject.UIObjectType.Text);
        m_fenXiang = (UIButton)m_uiPanel.GetObject("fenxiang", UIObject.UIObjectType.Button);
        m_fenXiangText = (UIText)m_uiPanel.GetObject("fenxiangtext", UIObject.UIObjectType.Text);
        m_totalGongXunTips = (UIText)m_uiPanel.GetObject("leijigongxun", UIObject.UIObjectType.Text);
        m_totalGongXun = (UIText)m_uiPanel.GetObject("leijigongxun_num", UIObject.UIObjectType.Text);
        m_HurtTips = (UIText)m_uiPanel.GetObject("shanghai", UIObject.UIObjectType.Text);
        m_totalHurt = (UIText)m_uiPanel.GetObject("shanghai_num", UIObject.UIObjectType.Text);
        m_zhanGongTips = (UIText)m_uiPanel.GetObject("zhangong", UIObject.UIObjectType.Text);
        m_totalzhanGong = (UIText)m_uiPanel.GetObject("zhangong_num", UIObject.UIObjectType.Text);
        m_nothingTips = (UIImage)m_uiPanel.GetObject("nothingTips", UIObject.UIObjectType.Image);
        m_nothingTipsText = (UIText)m_uiPanel.GetObject("nothingTipsText", UIObject.UIObjectType.Text);
        m_monsterListUi = (UIList)m_uiPanel.GetObject("mymonsterList", UIObject.UIObjectType.List);
        m_nothingImageTips = (UIObject3D)m_uiPanel.GetObject("nothingImageTips", UIObject.UIObjectType.Object3D);
        m_shop = (UIButton)m_uiPanel.GetObject("shop", UIObject.UIObjectType.Button);
        m_awardsRed = (UIImage)m_uiPanel.GetObject("awardsTipsRed", UIObject.UIObjectType.Image);
        m_bossRed = (UIImage)m_uiPanel.GetObject("boss_Red", UIObject.UIObjectType.Image);
        m_goto = (UIButton)m_uiPanel.GetObject("ys_qufuben", UIObject.UIObjectType.Button);
        m_kuaFuBossBtn = (UIButton)m_uiPanel.GetObject("btn_world_boss", UIObject.UIObjectType.Button);
        m_effectKuaFuBoss = (UIObject3D)m_uiPanel.GetObject("effect_world_boss", UIObject.UIObjectType.Object3D);
        m_txtKuaFuBossDesc = (UIText)m_uiPanel.GetObject("txt_world_boss", UIObject.UIObjectType.Text);
        // If any of these widgets is missing, creation stops before callbacks, texts or data
        // requests are set up.
        if ( m_closeUi == null 
			|| m_help == null
			|| m_helpText == null
			|| m_title == null
			|| m_awards == null
			|| m_friends == null
			|| m_totalGongXunTips == null
			|| m_totalGongXun == null
			|| m_HurtTips == null
			|| m_totalHurt == null
			|| m_zhanGongTips == null
			|| m_totalzhanGong == null
			|| m_nothingTips == null
			|| m_nothingTipsText == null
			|| m_monsterListUi == null
			|| m_nothingImageTips == null
			|| m_shop == null
			|| m_awardsRed == null
			|| m_bossRed == null
            || m_goto == null)
        {
            Debug.Log("ui/uianimalsincoming.xml is error");
            return;
        }
        // The share button stays hidden until JudgeFenXiang finds a boss that can be shared.
        m_fenXiang.SetVisible(false);
        m_fenXiang.m_pCallBack = FenXiang;
        m_fenXiangText.SetVisible(false);

        // Each sliding element's rectangle is copied field by field, so later changes to m_Rect
        // leave the saved original unchanged.
        m_paiHangList = (UIList)m_uiPanel.GetObject("paihangList", UIObject.UIObjectType.List);
        m_paiHangListRect = new UIRect();
        m_paiHangListRect.m_fLeft = m_paiHangList.m_Rect.m_fLeft;
        m_paiHangListRect.m_fRight = m_paiHangList.m_Rect.m_fRight;
        m_paiHangListRect.m_fTop = m_paiHangList.m_Rect.m_fTop;
        m_paiHangListRect.m_fBottom = m_paiHangList.m_Rect.m_fBottom;
        for (int i = 0; i < 9; i++)
        {
            m_backImageSort[i] = (UIImage)m_uiPanel.GetObject("nc_tankuang" + i.ToString(), UIObject.UIObjectType.Image);
            m_backImageSortRect[i] = new UIRect();
            m_backImageSortRect[i].m_fLeft = m_backImageSort[i].m_Rect.m_fLeft;
            m_backImageSortRect[i].m_fRight = m_backImageSort[i].m_Rect.m_fRight;
            m_backImageSortRect[i].m_fTop = m_backImageSort[i].m_Rect.m_fTop;
            m_backImageSortRect[i].m_fBottom = m_backImageSort[i].m_Rect.m_fBottom;
        }
        m_shangHaiAward = (UIButton)m_uiPanel.GetObject("paihangjiangli", UIObject.UIObjectType.Button);
        m_shangHaiAwardRect = new UIRect();
        m_shangHaiAwardRect.m_fLeft = m_shangHaiAward.m_Rect.m_fLeft;
        m_shangHaiAwardRect.m_fRight = m_shangHaiAward.m_Rect.m_fRight;
        m_shangHaiAwardRect.m_fTop = m_shangHaiAward.m_Rect.m_fTop;
        m_shangHaiAwardRect.m_fBottom = m_shangHaiAward.m_Rect.m_fBottom;
        m_shangHaiAwardText = (UIText)m_uiPanel.GetObject("paihangjiangli_text", UIObject.UIObjectType.Text);
        m_shangHaiAwardTextRect = new UIRect();
        m_shangHaiAwardTextRect.m_fLeft = m_shangHaiAwardText.m_Rect.m_fLeft;
        m_shangHaiAwardTextRect.m_fRight = m_shangHaiAwardText.m_Rect.m_fRight;
        m_shangHaiAwardTextRect.m_fTop = m_shangHaiAwardText.m_Rect.m_fTop;
        m_shangHaiAwardTextRect.m_fBottom = m_shangHaiAwardText.m_Rect.m_fBottom;
        m_shangHaiPaiHangLaShen = (UIButton)m_uiPanel.GetObject("shanghaipaihanglashen", UIObject.UIObjectType.Button);
        m_shangHaiPaiHangLaShenRect = new UIRect();
        m_shangHaiPaiHangLaShenRect.m_fLeft = m_shangHaiPaiHangLaShen.m_Rect.m_fLeft;
        m_shangHaiPaiHangLaShenRect.m_fRight = m_shangHaiPaiHangLaShen.m_Rect.m_fRight;
        m_shangHaiPaiHangLaShenRect.m_fTop = m_shangHaiPaiHangLaShen.m_Rect.m_fTop;
        m_shangHaiPaiHangLaShenRect.m_fBottom = m_shangHaiPaiHangLaShen.m_Rect.m_fBottom;
        m_noTips = (UIText)m_uiPanel.GetObject("notips", UIObject.UIObjectType.Text);
        m_noTipsRect = new UIRect();
        m_noTipsRect.m_fLeft = m_noTips.m_Rect.m_fLeft;
        m_noTipsRect.m_fRight = m_noTips.m_Rect.m_fRight;
        m_noTipsRect.m_fTop = m_noTips.m_Rect.m_fTop;
        m_noTipsRect.m_fBottom = m_noTips.m_Rect.m_fBottom;
        // UserData on the toggle records whether the panel is currently shown. It starts as false
        // to match the collapsed position applied at the end of OnCreate.
        m_shangHaiPaiHangLaShen.m_pCallBack = ShowOrHide;
        m_shangHaiPaiHangLaShen.m_UserData = false;
        // Example: if the toggle's left edge is 180, a collapsed panel shifts every sliding
        // element 180 units left and an open one shifts them by 0.
        m_maxDir = m_shangHaiPaiHangLaShenRect.m_fLeft;


		m_closeUi.m_pCallBack = OnClickClose;
        m_help.m_pCallBack = helpOnClick;
        m_awards.m_pCallBack = awardsOnClick;
        m_friends.m_pCallBack = friendsOnClick;
        m_goto.m_pCallBack = nothingTipsOnClick;
        m_shop.m_pCallBack = shop;
        m_bossAll.m_pCallBack = WorldBoss;
        m_shangHaiAward.m_pCallBack = paiHangOnClick;
        m_kuaFuBossBtn.m_pCallBack = OnKuaFuBossClick;
        // The cross-server boss button and its effect object share one handler, so clicking either
        // opens the same flow.
        m_effectKuaFuBoss.m_pCallBack = OnKuaFuBossClick;

        m_helpText.SetText(StringManager.GetString("ANIMALSINCOMMING_0"));
        m_title.SetText(StringManager.GetString("ANIMALSINCOMMING_1"));
        m_totalGongXunTips.SetText(StringManager.GetString("ANIMALSINCOMMING_27"));
        m_HurtTips.SetText(StringManager.GetString("ANIMALSINCOMMING_28"));
        m_zhanGongTips.SetText(StringManager.GetString("ANIMALSINCOMMING_29"));
        m_nothingTipsText.SetText(StringManager.GetString("ANIMALSINCOMMING_43"));
        m_uiPanel.SetCallBack("btn_backmain", this.OnButtonMain);
        UIAnimalsBattleManager.canGetGXAwards();
        setNothingTipsVisible(false);

        ShowWorldBossRed();

        // The ranking request is sent before the grid is built. The grid itself does not depend on
        // its reply.
        CS_MonsterUpGetSortList request = new CS_MonsterUpGetSortList();
        Network.Send(request);
        // A selected boss with 0 HP means the player has just killed it. In that case the cached
        // list is drawn at once, so the kill effect and delayed death animation play for that
        // boss; otherwise a fresh list is requested.
        if (UIAnimalsBattleManager.m_showPKBossInfo != null && UIAnimalsBattleManager.m_showPKBossInfo.m_curhp == 0)
        {
            showMonsterInfoList();
        }
        else
        {
            UIAnimalsBattleManager.getMonsterUpRequestList();
        }
        List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_ZHENGTAOLING);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_JUNGONG);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // A money bar with these four currency types is shown and then attached to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 320, 0);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        // Scale 0 puts the ranking panel in its collapsed position at start-up.
        ShowOrHidePaiHangDir(0.0f);
        ShowKuaFuBoss();
    }

    protected override void OnDestroy()
    {
 		// Destroying the panel releases all the widgets cached in the fields above.
 		m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {


        // The delayed death animation fires on the first frame the timer reaches zero or below. If
        // m_died is null by then, the timer just stays non-positive and the block stops running.
        if (m_diedTime > 0.0f)
        {
            m_diedTime = m_diedTime - GameRoot.m_fTimeSinceLastFrame;
            if (m_diedTime <= 0.0f)
            {
                if (m_died != null && m_died.m_RenderInstance != null)
                {
                    m_died.m_RenderInstance.PlayAnim("siwang", 0.3f, 0.0f,true);
                    m_died.m_bChangeAnim = false;
                    m_died.SetColorPercent(0.0f);
                    m_died = null;
                    m_diedTime = 0.0f;
                }
            }
        }
        // Each frame, the escape countdown text is rebuilt for every boss that has a boss config
        // and more than 1 HP.
        for (int i = 0; i < m_showLeftTime.Count; i++)
        {
            UIText leftText = m_showLeftTime[i];
            if (leftText != null)
            {
                AnimalsMonsterInfo info = leftText.m_UserData as AnimalsMonsterInfo;
                if (info != null)
                {
                    AnimalsBossInfo boss = UIAnimalsBattleManager.getBossInfo(info.m_upid);
                    if (boss != null && info.m_curhp > 1)
                    {
                        // Time left = the boss color's leave count minus the time since creation.
                        // Example: with a leave count of 3600 and creation 3000 earlier, 600 is
                        // left; 600 is not above 600, so quality color 6 is used instead of 2. At
                        // 0 or below, the "escaped" text replaces the countdown.
                        int progree = (int)RoleInfo.getServerTimeNow() - (int)info.m_cretime;
                        progree = UIAnimalsBossInfo.m_bossLeaveTimeCount[boss.m_color] - progree;
                        if (progree <= 0)
                        {
                            progree = 0;
                            leftText.SetText(StringManager.GetString("YISHOULAIXI_TAOPAOTIPS"));
                        }
                        else
                        {
                            string progreeStr = GameCommon.GetTimeStringByNum(progree, 0, true);
                            string textColor = progree > 600 ? GameCommon.GetQualityColor(2) : GameCommon.GetQualityColor(6);
                            leftText.SetText(textColor + StringManager.GetString("TAOPAOSHIJIAN") + progreeStr);
                        }

                    }
                }
            }
        }
        // The slide eases along a half cosine: dir = 0.5 * (1 - cos(pi * t / T)). That gives 0 at
        // t = 0, 0.5 at t = T/2 and 1 at t = T. Opening moves t upward and closing moves it back
        // down, each clamped at its end, where the animation stops.
        if (m_startLaShen)
        {
            float dir = 0;
            if (m_laShen)
            {
                m_laShenTime = m_laShenTime + GameRoot.m_fTimeSinceLastFrame;
                if (m_laShenTime >= m_laShenTotalTime)
                {
                    m_laShenTime = m_laShenTotalTime;
                    m_startLaShen = false;
                }
                dir = -0.5f*((float)(Math.Cos(Math.PI*m_laShenTime/m_laShenTotalTime)-1));
            }
            else
            {
                m_laShenTime = m_laShenTime - GameRoot.m_fTimeSinceLastFrame;
                if (m_laShenTime <= 0)
                {
                    m_laShenTime = 0;
                    m_startLaShen = false;
                }
                dir = -0.5f * ((float)(Math.Cos(Math.PI * m_laShenTime / m_laShenTotalTime) - 1));
            }
            ShowOrHidePaiHangDir(dir);
        }
        // While dead models are pending, each one gets "siwang" again every frame, with the
        // animation's full length passed in. Animation changes and color are also locked so the
        // death pose holds.
        if (m_diedList.Count > 0)
        {
            m_LeftDiedTime = m_LeftDiedTime + GameRoot.m_fTimeSinceLastFrame;
            for (int i = 0; i < m_diedList.Count; i++)
            {
                float del = m_diedList[i].m_RenderInstance.GetAnimLength("siwang"); 
                m_diedList[i].m_RenderInstance.PlayAnim("siwang", 0.0f, del, true);
                m_diedList[i].m_bChangeAnim = false;
                m_diedList[i].SetColorPercent(0.0f);
            }
        }
        // After more than five seconds of accumulated time, the dead-model list is dropped and its
        // timer reset.
        if (m_LeftDiedTime > 5.0f)
        {
            m_LeftDiedTime = 0.0f;
            m_diedList.Clear();
        }
        // When the refresh timer runs out, the selection is cleared before the new list is
        // requested. The rebuild that follows then does not treat any boss as the one the player
        // just fought.
        if (m_refreshTime > 0.0f)
        {
            m_refreshTime = m_refreshTime - GameRoot.m_fTimeSinceLastFrame;
            if (m_refreshTime <= 0.0f)
            {
                m_refreshTime = 0.0f;
                UIAnimalsBattleManager.m_showPKBossInfo = null;
                UIAnimalsBattleManager.getMonsterUpRequestList();
            }
        }

        // The cross-server countdown updates only while its label is visible and a positive open
        // time is stored. Once server time reaches the open time, ShowKuaFuBoss re-reads the next
        // time and visibility.
        if(m_nKuaFuBossOpenTime > 0 && m_txtKuaFuBossDesc.m_bVisible)
        {
            double curTime = RoleInfo.getServerTimeNow();
            if(curTime < m_nKuaFuBossOpenTime)
            {
                double leftTime = m_nKuaFuBossOpenTime - curTime;
                // The remaining time is cast to uint for GameCommon.ChangeTime. This branch only
                // runs while curTime is below the open time, so the value is positive here.
                m_txtKuaFuBossDesc.SetText(string.Format(StringManager.GetString("WORDL_BOSS_NEAR_BEGIN"), GameCommon.ChangeTime((uint)leftTime)));
            }
            else
            {
                ShowKuaFuBoss();
            }
        }
    }

    void OnClickClose()
    {
        // Closing always clears the selection and asks for a fresh monster list, whichever
        // navigation path follows.
        UIAnimalsBattleManager.m_showPKBossInfo = null;
        UIAnimalsBattleManager.getMonsterUpRequestList();
        // A non-zero m_isSaoDangSkip (set to 2 by shop, and 1 elsewhere) means the panel was
        // reached through a jump. The flag is reset and the user is sent back through the skip
        // stack or to a FubenMain stage.
        if (UIAnimalsBattleManager.m_isSaoDangSkip > 0)
        {
            UIAnimalsBattleManager.m_isSaoDangSkip = 0;
            
            // With skip data recorded, navigation goes back through it, excluding the main UI.
            if (GameUIManager.m_kipUiData.Count > 0)
            {
                GameUIManager.skipBackExcludeMain();
            }
            else
            {
                GameUIManager.Clear();
                // With no skip data, the UI stack is cleared and FubenMain shows the stored sweep
                // stage's parent, or the normal chapter if none is stored. The stored stage is
                // then cleared.
                if (UIAnimalsBattleManager.m_JumpSaodangStage != null)
                {
                    IGameUI<FubenMain>.Instance().ShowStage(UIAnimalsBattleManager.m_JumpSaodangStage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance().ShowStage(Duplicate.NodeType.ChapterNormal);
                }
                UIAnimalsBattleManager.m_JumpSaodangStage = null;
                

            }



        }
        else
        {
            // On a normal open, closing returns through the skip stack if there is one; otherwise
            // the star menu opens on its eYushou tab.
            if (GameUIManager.m_kipUiData.Count > 0)
            {
                GameUIManager.skipBackExcludeMain();
            }
            else
            {
                IGameUI<UIStarMenu>.Instance().showTypeBtn(UIStarMenu.MenuType.eYushou, 0);
            }
        }
        // The panel closes itself last, after the next screen has been requested.
        IGameUI<UIAnimalsInComing>.Close();
    }

    void helpOnClick()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.HELP_TYPE_0);
    }

    void awardsOnClick()
    { 
        IGameUI<UIAnimalsInComingAwards>.Instance();
    }
    void shop()
    {
        // Setting m_isSaoDangSkip to 2 makes a later close take the jump-back branch. The panel
        // closes before the shop opens, and BackCome reopens it when the shop closes.
        UIAnimalsBattleManager.m_showPKBossInfo = null;
        UIAnimalsBattleManager.m_isSaoDangSkip = 2;
        IGameUI<UIAnimalsInComing>.Close(); 
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_ANIMAL);
        IGameUI<UIShopMain>.Instance(false).m_pCloseCallback = BackCome;
    }

    void BackCome()
    {
        IGameUI<UIAnimalsInComing>.Instance();
    }
    void paiHangOnClick()
    {
        IGameUI<UIAnimalsInComingPaiHang>.Instance();
    }

    void friendsOnClick()
    {
        IGameUI<UIFiendTuiJian>.Instance();
    }
    internal void setGongXunText()
    {
         // Ranks 1 to 200 are shown as numbers; 0 or anything above 200 shows the
         // ANIMALSINCOMMING_14 placeholder. Example: rank 201 shows the placeholder.
         if (UIAnimalsBattleManager.m_paiHangInfo.mysort_gx > 0 && UIAnimalsBattleManager.m_paiHangInfo.mysort_gx <= 200)
        {
            m_totalGongXun.SetText(UIAnimalsBattleManager.m_paiHangInfo.mysort_gx.ToString());
        }
        else
        {
            m_totalGongXun.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
        }
        if (UIAnimalsBattleManager.m_paiHangInfo.mysort_sh > 0 && UIAnimalsBattleManager.m_paiHangInfo.mysort_sh <= 200)
        {
            m_totalHurt.SetText(UIAnimalsBattleManager.m_paiHangInfo.mysort_sh.ToString());
        }
        else
        {
            m_totalHurt.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
        }
        // The third figure is the player's own JunGong value, not a rank.
        m_totalzhanGong.SetText(RoleInfo.m_uJunGong.ToString());
        // Rebuilding the side ranking list here keeps it in step with the figures above.
        ShowShangHaiPaiHang();
    }

    internal void showMonsterInfoList(string ownerid = "")
    {
        // Every per-build list, timer and flag is reset first, so indices in the parallel lists
        // and m_showLeftTime start from zero each build.
        m_monsterListUi.Clear(); 
        m_isCheck = false;
        m_listObj3D.Clear();
        m_listName.Clear();
        m_listBlood.Clear();
        m_showLeftTime.Clear();
        m_diedList.Clear();
        m_refreshTime = 0;
        // An empty list hides the grid and shows the "nothing" tips. The fire owner id is also
        // cleared on this path, as at the end of a normal build.
        if(UIAnimalsBattleManager.m_monsterlist.Count <= 0)
        {
            setNothingTipsVisible(true);
            m_monsterListUi.SetVisible(false);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            UIAnimalsBattleManager.m_fireMonster0wnerid = "";
            return;
        }
        m_monsterListUi.SetVisible(true);
        setNothingTipsVisible(false);
        int rollIndex = 0;
        string findValue = "";
        // Rows are the ceiling of count / 3. Example: 7 bosses give 7 % 3 = 1, so 7 / 3 + 1 = 3
        // rows; 6 bosses give exactly 2.
        int lineCount = UIAnimalsBattleManager.m_monsterlist.Count % 3;
        if (lineCount > 0)
        {
            lineCount = UIAnimalsBattleManager.m_monsterlist.Count / 3+1;
        }
        else
        {
            lineCount = UIAnimalsBattleManager.m_monsterlist.Count / 3;
        }
        // Each row template holds three slots whose widget names end in _0, _1 and _2. The slot
        // for row i and column j shows boss i * 3 + j.
        for (int i = 0; i < lineCount; i++)
        {
            UIList.Element e = m_monsterListUi.AddLine(0, false, true, -1);
            if (e != null)
            {
                bool isneedRefresh = false;
                bool isLive = false;
                for (int j = 0; j < 3; j++)
                {
                    findValue = "hallo_" + j.ToString();
                    UIObject3D hallo = (UIObject3D)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Object3D);
                    findValue = "kill_" + j.ToString();
                    UIObject3D killed = (UIObject3D)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Object3D);
                    findValue = "hpprogress_" + j.ToString();
                    UIProgress blood = (UIProgress)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Progress);
                    findValue = "ys_bossnamekuang_" + j.ToString();
                    UIImage namekuang = (UIImage)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Image);
                    findValue = "hpprogresBack_" + j.ToString();
                    UIImage bloodback = (UIImage)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Image);
                    findValue = "bossname_" + j.ToString();
                    UIText name = (UIText)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Text);

                    findValue = "searchername_" + j.ToString();
                    UIText left = (UIText)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Text);
                    findValue = "killed_" + j.ToString();
                    UIText killedText = (UIText)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Text);

                    findValue = "progresstxt_" + j.ToString();
                    UIText progress = (UIText)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Text);
                    findValue = "pingtai_" + j.ToString();
                    UIObject3D pingtai = (UIObject3D)e.m_Collection.GetObject(findValue, UIObject.UIObjectType.Object3D);



                    // A slot missing any core widget is skipped entirely. It then adds nothing to
                    // the parallel lists or to m_showLeftTime.
                    if (hallo == null 
                        || blood == null
                        || name == null
                        || left == null
                        || killedText == null)
                    {
                        continue;
                    }
                    killedText.SetText(StringManager.GetString("ANIMALSINCOMMING_44"));
                    int index = i * 3 + j;
                    if (index < UIAnimalsBattleManager.m_monsterlist.Count)
                    {
                        
                        AnimalsMonsterInfo info = UIAnimalsBattleManager.m_monsterlist[index];
                        if (info != null)
                        {
                            // The row holding the selected boss, matched by owner name, decides
                            // where the list scrolls after the build.
                            if (UIAnimalsBattleManager.m_showPKBossInfo !=null && UIAnimalsBattleManager.m_showPKBossInfo.m_ownername == info.m_ownername)
                            {
                                rollIndex = i;
                            }
                            
                            // The HP fraction drives the bar. Zero or less also shows the "killed"
                            // label.
                            float curPercent = (float)info.m_curhp / info.m_maxhp;
                            if (curPercent <= 0)
                            {
                                curPercent = 0;
                                killedText.SetVisible(true);
                            }
                            else
                            {
                                killedText.SetVisible(false);
                            }
                            blood.SetValue(curPercent);
                            progress.SetText(info.m_curhp.ToString() + "/" + info.m_maxhp.ToString());
                            AnimalsBossInfo boss = UIAnimalsBattleManager.getBossInfo(info.m_upid);
                            if (boss != null)
                            {
                                // The name is drawn in the boss quality's color as "LV" + level +
                                // "." + boss name.
                                name.SetText(GameCommon.GetQualityColor(boss.m_color) + "LV"+info.m_monsterlevel+"."+ boss.m_name);
                                Partner.Config  itemData = Partner.GetPartnerItem(boss.m_modelId);
                                if(itemData!= null)
                                {
                                    // Only when a partner config exists for the boss's model does
                                    // the slot load a model and join the three parallel lists.
                                    // GetModelIndex reproduces this rule.
                                    hallo.Load(itemData.m_uModelID, true, 0);
                                    
                                    // info is declared inside the loop body, so each closure
                                    // captures its own boss.
                                    hallo.m_pCallBack = delegate() { bossOnClick(info); }; 
                                    // The model id is kept in UserData; checkPos casts it back to
                                    // uint to look up the RenderConfig.
                                    hallo.m_UserData = itemData.m_uModelID;
                                    m_listObj3D.Add(hallo);
                                    m_listBlood.Add(blood);
                                    m_listName.Add(name);
                                    // A dead boss that is the one just fought, or whose owner id
                                    // was passed in, gets the kill effect and a 1 s delayed death
                                    // and marks the row for refresh. Any other dead boss plays its
                                    // death at once and joins m_diedList. If several match, only
                                    // the last one stays in m_died.
                                    if (curPercent <= 0)
                                    {
                                        if ((UIAnimalsBattleManager.m_showPKBossInfo != null &&
                                        UIAnimalsBattleManager.m_showPKBossInfo.m_ownername == info.m_ownername) || ownerid == info.m_ownerid)
                                        {
                                            killed.LoadUIEffect(174, 0.0f);
                                            m_died = hallo;
                                            m_diedTime = 1.0f;
                                            isneedRefresh = true;
                                        }
                                        else
                                        {
                                            hallo.m_RenderInstance.PlayAnim("siwang", 0.3f, 0.3f,true);
                                            hallo.m_bChangeAnim = false;
                                            hallo.SetColorPercent(0.0f);
                                            m_diedList.Add(hallo);
                                        }
                                        left.SetVisible(false);
                                        namekuang.SetVisible(false);
                                    }
                                    else
                                    {
                                        isLive = true;
                                    }
                                }
                                
                            }
                            else
                            {
                                name.SetText("no name");
                            }
                            // Elapsed time since creation is clamped at 0 so a creation time ahead
                            // of server time does not add time. The countdown text is written only
                            // when the boss config exists.
                            int progree = (int)RoleInfo.getServerTimeNow() - (int)info.m_cretime;
                            if (progree <= 0)
                            {
                                progree = 0;
                            }
                            if (boss != null)
                            {
                                progree = UIAnimalsBossInfo.m_bossLeaveTimeCount[boss.m_color] - progree;
                                string progreeStr = GameCommon.GetTimeStringByNum(progree, 0, true);
                                string textColor = progree > 600 ? GameCommon.GetQualityColor(2) : GameCommon.GetQualityColor(6);
                                left.SetText(textColor +  StringManager.GetString("TAOPAOSHIJIAN") + progreeStr);
                            }
                            left.m_UserData = info;
                            m_showLeftTime.Add(left);



                            // The share prompt appears once: for the player's own damaged, still
                            // living, unshared boss, when m_fireMonster0wnerid names that owner
                            // and no prompt has been shown yet. m_firstShare is set first, so
                            // later builds skip the prompt.
                            if (info.m_ownerid == RoleInfo.m_strGuid
                                    && info.m_curhp < info.m_maxhp
                                    && info.m_curhp > 0
                                    && info.m_shared <= 0
                                    && UIAnimalsBattleManager.m_fireMonster0wnerid.Length > 0
                                    && UIAnimalsBattleManager.m_fireMonster0wnerid == info.m_ownerid
                                    && !UIAnimalsBattleManager.m_firstShare)
                            {
                                UIAnimalsBattleManager.m_firstShare = true;
                                string[] disstr = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                                IGameUI<UIAnimalsBoxTips>.Instance().ShowMessageBox
                                    (StringManager.GetString("ANIMALSINCOMMING_50"), disstr, MessageBoxCallBack, UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_SHARE);
                            }
                            else
                            {
                              
                                // Otherwise the boss info opens on its own in two cases: in jump
                                // mode 1 for the player's own living boss, and for the still
                                // living selected boss, which reopens its info after returning to
                                // this panel.
                                if (UIAnimalsBattleManager.m_isSaoDangSkip == 1 && info.m_ownerid == RoleInfo.m_strGuid && info.m_curhp != 0)
                                {
                                    bossOnClick(info);
                                }
                                if (info.m_curhp > 0 && UIAnimalsBattleManager.m_showPKBossInfo != null && UIAnimalsBattleManager.m_showPKBossInfo.m_ownername == info.m_ownername)
                                {
                                    bossOnClick(info);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Slots past the end of the list hide all their widgets. Example: with 7
                        // bosses, row 2 slots 1 and 2 (indices 7 and 8) are hidden.
                        hallo.SetVisible(false);
                        blood.SetVisible(false);
                        name.SetVisible(false);
                        left.SetVisible(false);
                        killedText.SetVisible(false);
                        namekuang.SetVisible(false);
                        bloodback.SetVisible(false);
                        progress.SetVisible(false);
                        pingtai.SetVisible(false);
                    }
                }
                // Checked per row: the refresh timer starts only if this row held the just-killed
                // boss and no living boss. Later rows never reset it.
                if (isneedRefresh && !isLive)
                {
                    m_refreshTime = 2.5f;
                }
            }
        }
        // Scrolling is enabled only when there is more than one row.
        if (lineCount > 1)
        {
            m_monsterListUi.m_bRollEnable = true;
        }
        else
        {
            m_monsterListUi.m_bRollEnable = false;
        }
        m_monsterListUi.AdjustSize();
        // The step per row is the element size divided by the row count, and the slider moves to
        // rollIndex steps. Example: size 900 over 3 rows gives 300, so row 2 sits at 600.
        float del = m_monsterListUi.m_fElementSize / m_monsterListUi.m_ListElement.Count;
        m_monsterListUi.m_Scroll.SetSlider(rollIndex * del);
        JudgeFenXiang();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        // The fire owner id is cleared once the build is done, so the share-prompt condition can
        // only match in this build.
        UIAnimalsBattleManager.m_fireMonster0wnerid = "";
    }

    void bossOnClick(AnimalsMonsterInfo info)
    {
        // A missing boss or one with exactly 0 HP cannot be selected.
        if (info == null || info.m_curhp == 0)
        {
            return;
        }
        AnimalsBossInfo bossinfo = UIAnimalsBattleManager.getBossInfo(info.m_upid);
        if (bossinfo != null)
        {
            // Remaining time is computed as in OnUpdate. After clamping, anything below 1 means
            // the boss has escaped and only a tip appears. If there is no boss config, this time
            // check is skipped.
            int progree = (int)RoleInfo.getServerTimeNow() - (int)info.m_cretime;
            progree = UIAnimalsBossInfo.m_bossLeaveTimeCount[bossinfo.m_color] - progree;
            if (progree <= 0)
            {
                progree = 0;
            }
            if (progree < 1)
            {
                TipsManage.ShowTips(StringManager.GetString("YISHOULAIXI_TAOPAOTIPS"), 2.0f, false);
                return;
            }
        }
        // The selection is stored statically before the info panel opens, so the fight methods
        // below and later rebuilds can find it.
        UIAnimalsBattleManager.m_showPKBossInfo = info;
        IGameUI<UIAnimalsBossInfo>.Instance().setBossInfo(info);
    }

    internal void setPKBossInfoNull()
    {
        UIAnimalsBattleManager.m_showPKBossInfo = null;
    }
    internal void puTongPKBoss()
    {
        // Both fight requests quietly do nothing without a selected boss. They differ only in
        // pvmtype (1 here, 2 below) and in the m_isQuanLiYiJi flag set before sending.
        if (UIAnimalsBattleManager.m_showPKBossInfo == null)
        {
            return;
        }
        UIAnimalsBattleManager.m_isQuanLiYiJi = false;
        CS_MonsterUpRequestPk pk = new CS_MonsterUpRequestPk();
        pk.ownerid = UIAnimalsBattleManager.m_showPKBossInfo.m_ownerid;
        pk.pvmtype = 1;
        Network.Send(pk);
    }
    internal void quanLiYiJiPKBoss()
    {
        if (UIAnimalsBattleManager.m_showPKBossInfo == null)
        {
            return;
        }
        UIAnimalsBattleManager.m_isQuanLiYiJi = true;
        CS_MonsterUpRequestPk pk = new CS_MonsterUpRequestPk();
        pk.ownerid = UIAnimalsBattleManager.m_showPKBossInfo.m_ownerid;
        pk.pvmtype = 2;
        Network.Send(pk);
    }

    void setNothingTipsVisible(bool isVisible)
    {
        // The friend-recommendation and go-to widgets are shown only together with the empty-list
        // tips.
        m_friendsTips.SetVisible(isVisible);
        m_friendsText.SetVisible(isVisible);
        m_friends.SetVisible(isVisible);
        m_nothingTips.SetVisible(isVisible);
        m_nothingTipsText.SetVisible(isVisible);
        m_goto.SetVisible(isVisible);
        if (isVisible)
        {
            // The 3D tip object is destroyed and nulled whenever it is hidden, so it is fetched
            // again from the panel by name before a model is loaded into it.
            if (m_nothingImageTips == null)
            {
                m_nothingImageTips = (UIObject3D)m_uiPanel.GetObject("nothingImageTips", UIObject.UIObjectType.Object3D);
            }
            m_nothingImageTips.Load(24171, false, 0);
            m_nothingImageTips.m_pCallBack = nothingTipsOnClick;
        }
        else
        {
            if (m_nothingImageTips != null)
            {
                m_nothingImageTips.Destroy();
                m_nothingImageTips = null;
            }
        }
    }

    void nothingTipsOnClick()
    {
        // This is the same jump-back logic as OnClickClose, except that the fallback here calls
        // ShowChapter rather than ShowStage. No skip stack is consulted, and the monster list is
        // not re-requested.
        UIAnimalsBattleManager.m_showPKBossInfo = null;
        if (UIAnimalsBattleManager.m_isSaoDangSkip > 0)
        {
            UIAnimalsBattleManager.m_isSaoDangSkip = 0;
            GameUIManager.Clear();
            if (UIAnimalsBattleManager.m_JumpSaodangStage != null)
            {
                IGameUI<FubenMain>.Instance().ShowStage(UIAnimalsBattleManager.m_JumpSaodangStage.m_Parent);
            }
            else
            {
                IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterNormal);
            }
            UIAnimalsBattleManager.m_JumpSaodangStage = null;
        }
        else
        {
            IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterNormal);
        }
        IGameUI<UIAnimalsInComing>.Close();
    }

    /// <summary>
    /// Updates the HP of the first boss with the same owner id, then re-evaluates the living state.
    /// The owner id is passed on, so only the matching boss takes the update branch.
    /// </summary>
    internal void chargeBossInfo(AnimalsMonsterInfo bossInfo)
    {
        for (int i = 0; i < UIAnimalsBattleManager.m_monsterlist.Count; i++)
        {
            if(bossInfo.m_ownerid == UIAnimalsBattleManager.m_monsterlist[i].m_ownerid)
            {
                UIAnimalsBattleManager.m_monsterlist[i].m_curhp = bossInfo.m_curhp;
                break;
            }
        }
        // This runs even if no entry matched. In that case no boss is marked as killed, so no
        // refresh can start.
        refreshBossList(bossInfo.m_ownerid);
    }
    internal void refreshBossList(string ownerid = "")
    {
        // isRefresh marks that the updated boss died; isLivelive marks that a living boss was
        // seen.
        bool isRefresh = false;
        bool isLivelive = false;
        // The loop stops at the first matching owner id, so only entries before the match count
        // toward the living check. With the default empty ownerid, only an entry with an empty
        // owner id can match.
        for (int i = 0; i < UIAnimalsBattleManager.m_monsterlist.Count; i++)
        {
            float curPercent = 0.0f;
            if (ownerid == UIAnimalsBattleManager.m_monsterlist[i].m_ownerid)
            {
                // The model index is used into m_listBlood and m_listObj3D, and i into
                // m_showLeftTime. It is guarded only against the first two lists' counts.
                int modelIndex = GetModelIndex(i);
                if (modelIndex >= 0 && modelIndex < m_listBlood.Count && modelIndex < m_listObj3D.Count)
                {
                    curPercent = (float)UIAnimalsBattleManager.m_monsterlist[i].m_curhp / UIAnimalsBattleManager.m_monsterlist[i].m_maxhp;
                    if (curPercent <= 0)
                    {
                        curPercent = 0;
                        isRefresh = true;
                        // If another death is already pending, this model dies at once and joins
                        // m_diedList. Otherwise it becomes the pending death, with a 0.01 s timer
                        // so the animation starts on the next frame.
                        if (m_died != null)
                        {
                            m_listObj3D[modelIndex].m_RenderInstance.PlayAnim("siwang", 0.3f, 0.3f, true);
                            m_listObj3D[modelIndex].m_bChangeAnim = false;
                            m_listObj3D[modelIndex].SetColorPercent(0.0f);
                            m_diedList.Add(m_listObj3D[modelIndex]);
                        }
                        else
                        {
                            m_died = m_listObj3D[modelIndex];
                            m_diedTime = 0.01f;
                            
                        }
                        // Its countdown label is replaced by the killed text. OnUpdate skips
                        // bosses with 1 HP or less, so this text stays.
                        m_showLeftTime[i].SetText(StringManager.GetString("ANIMALSINCOMMING_44")); 
                    }
                    else
                    {
                        isLivelive = true;
                    }
                    m_listBlood[modelIndex].SetValue(curPercent);
                }
                break;
            }
            else
            {
                curPercent = (float)UIAnimalsBattleManager.m_monsterlist[i].m_curhp / UIAnimalsBattleManager.m_monsterlist[i].m_maxhp;
                if (curPercent > 0)
                {
                    isLivelive = true;
                }
            }
        }   
        // The 2.5 s refresh starts only when the updated boss died and no earlier entry was alive.
        if (isRefresh && !isLivelive)
        {
            m_refreshTime = 2.5f;        
        }
    }

    internal void JudgeFenXiang()
    {
        // The share button is hidden first, then shown if any of the player's own bosses is
        // damaged, alive and has m_shared equal to 0. It stops at the first such boss.
        m_fenXiang.SetVisible(false);
        m_fenXiangText.SetVisible(false);
        for (int i = 0; i < UIAnimalsBattleManager.m_monsterlist.Count; i++)
        {
            AnimalsMonsterInfo info = UIAnimalsBattleManager.m_monsterlist[i];
            if (info.m_ownerid == RoleInfo.m_strGuid
                    && info.m_curhp < info.m_maxhp
                    && info.m_curhp > 0
                    && info.m_shared == 0)
            {
                m_fenXiang.SetVisible(true);
                m_fenXiangText.SetVisible(true);
                return;
            }
        }
    }

    void FenXiang()
    {
        // The share request carries no fields. It is sent at most once per click, for the first
        // qualifying boss. The no-friends tip is shown when friend group 1 is empty, after the
        // request has already gone out.
        for (int i = 0; i < UIAnimalsBattleManager.m_monsterlist.Count; i++)
        {
            AnimalsMonsterInfo info = UIAnimalsBattleManager.m_monsterlist[i];
            if (info != null && info.m_ownerid == RoleInfo.m_strGuid
                    && info.m_curhp < info.m_maxhp
                    && info.m_curhp > 0
                    && info.m_shared == 0)
            {

                CS_MonsterUpShare monterShare = new CS_MonsterUpShare();
                Network.Send(monterShare);
                if (FriendManager.GetFriendGroup(1).Count < 1)
                {
                    TipsManage.ShowTips(StringManager.GetString("HAVENOFRINDS"), 2.0f, false);
                }
                return;
            }
        }
    }


    /// <summary>
    /// Button index 0 is the first label, "OK", as ordered in the disstr array passed by
    /// showMonsterInfoList.
    /// </summary>
    void MessageBoxCallBack(int btnIdnex)
    {
        // The first qualifying own boss is found. Sharing happens only on OK, but its info panel
        // opens either way. If none qualifies, info stays null and bossOnClick returns at once.
        AnimalsMonsterInfo info = null;
        for (int i = 0; i < UIAnimalsBattleManager.m_monsterlist.Count; i++)
        {
            AnimalsMonsterInfo temInfo = UIAnimalsBattleManager.m_monsterlist[i];
            if (temInfo != null && temInfo.m_ownerid == RoleInfo.m_strGuid
                        && temInfo.m_curhp < temInfo.m_maxhp
                        && temInfo.m_curhp > 0
                        && temInfo.m_shared == 0)
            {
                info = temInfo;
                if (btnIdnex == 0)
                {
                    CS_MonsterUpShare monterShare = new CS_MonsterUpShare();
                    Network.Send(monterShare);
                    if (FriendManager.GetFriendGroup(1).Count < 1)
                    {
                        TipsManage.ShowTips(StringManager.GetString("HAVENOFRINDS"), 2.0f, false);
                    }
                }
                break;
            } 
        }
        bossOnClick(info);
    }


    /// <summary>
    /// Counts the entries before listIndex that would have loaded a model (boss config plus partner
    /// config), which gives that boss's index in the parallel lists. Returns -1 when the entry
    /// itself has no model. Example: models at 0 and 2 but none at 1 give 1 for index 2 and -1 for
    /// index 1.
    /// </summary>
    private int GetModelIndex(int listIndex)
    {
        int index = 0;
        for (int k = 0; k <= listIndex; k++)
        {
            AnimalsMonsterInfo info = UIAnimalsBattleManager.m_monsterlist[k];
            AnimalsBossInfo boss = info != null ? UIAnimalsBattleManager.getBossInfo(info.m_upid) : null;
            bool hasModel = boss != null && Partner.GetPartnerItem(boss.m_modelId) != null;
            if (k == listIndex)
            {
                return hasModel ? index : -1;
            }
            if (hasModel)
            {
                index++;
            }
        }
        return -1;
    }

    internal void showAwardsRed()
    {
        // The red dot mirrors m_isCanGetGXAwards and is shown only when that flag is set.
        if (UIAnimalsBattleManager.m_isCanGetGXAwards)
        {
            m_awardsRed.SetVisible(true);
        }
        else
        {
            m_awardsRed.SetVisible(false);
        }
    }


   void checkPos()
   {
       // Runs once per grid build. If any model's render position is still the origin, the method
       // returns early without setting m_isCheck, so a later call tries again.
       if (m_isCheck)
       {
           return;
       }
       if (m_listObj3D.Count > 0)
       {
           for (int i = 0; i < m_listObj3D.Count; i++)
           {
               float x, y;
               m_listObj3D[i].GetWorldPosition(out x, out y);
               Vector3 hehehe = m_listObj3D[i].m_RenderInstance.GetPosition();
               if (hehehe.x == 0 && hehehe.y == 0 && hehehe.z == 0)
               {
                   return;
               }
               RenderConfig.Render renderConfig = RenderConfig.GetConfig((uint)m_listObj3D[i].m_UserData);
               if (renderConfig != null)
               {
                   // The model's world position is projected to the screen. The HP bar is placed
                   // at that y minus the configured name height, and the name keeps its original
                   // vertical gap to the bar. Example: initial ys of 40 and 20 give a gap of 20;
                   // screen y 300 with height 100 puts the bar at 200 and the name at 220.
                   Vector2 wPos = UIObjectRender.WorldToScreen(hehehe);
                   float ychaju = m_listName[i].m_fInitY - m_listBlood[i].m_fInitY;
                     m_listBlood[i].SetPosition(m_listBlood[i].m_fInitX, wPos[1] - renderConfig.m_fNameHeight);
                     m_listName[i].SetPosition(m_listName[i].m_fInitX, wPos[1] - renderConfig.m_fNameHeight + ychaju);
               }
           }
			m_monsterListUi.AdjustSize();//不重新构建列表 列表的范围会出问题 导致博士怪无法点击
           UIMeshBuilder.AddBuildMesh(m_uiPanel);
           m_isCheck = true;
       } 
   }

   void WorldBoss()
   {
       // The world boss panel opens, the selection is cleared and this panel closes only when the
       // open-limit check returns true.
       bool isOpen = OpenLimit.TipsLevelOrVipInsufficient((uint)OpenLimit.OpenLimitId.E_OPENID_ANIMALBOSS);
       if (isOpen)
       {
           IGameUI<UIAnimalsWorldBoss>.Instance();
           UIAnimalsBattleManager.m_showPKBossInfo = null;
           IGameUI<UIAnimalsInComing>.Close();
       }

   }

    internal void ShowWorldBossRed()
   {
       // The boss red dot mirrors AnimalsWorldBossManage.m_isWorldBossRed.
       m_bossRed.SetVisible(AnimalsWorldBossManage.m_isWorldBossRed);
   }

    void OnButtonMain()
    {
        // All jump state and skip data are cleared before returning to the main UI, so no later
        // close can jump back into a stage.
        UIAnimalsBattleManager.m_showPKBossInfo = null;
        UIAnimalsBattleManager.m_isSaoDangSkip = 0;
        UIAnimalsBattleManager.m_JumpSaodangStage = null;
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }

    void ShowShangHaiPaiHang()
    {
        // The list is rebuilt from scratch with scrolling off. With no entries, only the "no data"
        // tip shows and the player's own rank row is not added.
        m_paiHangList.Clear();
        m_paiHangList.m_bRollEnable = false;
        if(UIAnimalsBattleManager.m_paiHangInfo.sortlist_sh.Count < 1)
        {
            m_noTips.SetVisible(true);
            m_paiHangList.AdjustSize();
            return;
        }
        m_noTips.SetVisible(false);
        // At most the top two damage entries are shown, using row template 0. A null entry is
        // skipped but still uses up its position, so the rank icon keeps position order
        // ("nys_rank_0" + 1 or 2).
        for (int i = 0; i < 2; i++)
        {
            if (i >= UIAnimalsBattleManager.m_paiHangInfo.sortlist_sh.Count)
            {
                break;
            }
			MonsterUpOneSort sortInfo = UIAnimalsBattleManager.m_paiHangInfo.sortlist_sh[i];
            if (sortInfo == null)
            {
                continue;
            }
			UIList.Element e = m_paiHangList.AddLine(0, false, true, -1);
            if (e != null)
            {
                UIImage numImageCollect = (UIImage)e.m_Collection.GetObject("icon_mingci", UIObject.UIObjectType.Image);
                if (numImageCollect != null)
                {
                    numImageCollect.Load("nys_rank_0" + (i + 1), false);
                }
	            UIText name = (UIText)e.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
	            if( name != null)
				{
	                name.SetText(GameCommon.GetQualityColor(sortInfo.color) + sortInfo.name);
	            }
				UIButton buttonCheck = (UIButton)e.m_Collection.GetObject("check", UIObject.UIObjectType.Button);
				if( buttonCheck != null)
				{
					// sortInfo is declared inside the loop body, so each check button opens the
					// formation of its own row's player.
					buttonCheck.m_pCallBack = delegate() { checkSort(sortInfo); };
				}
				name = (UIText)e.m_Collection.GetObject("check_text", UIObject.UIObjectType.Text);
	            if( name != null)
				{
					name.SetText(StringManager.GetString("ANIMALSINCOMMING_26"));
				}
				UIText shanghai = (UIText)e.m_Collection.GetObject("shanghai", UIObject.UIObjectType.Text);
	            if( shanghai != null)
				{
					shanghai.SetText(GameCommon.changeShiWan(sortInfo.value));
				}
				UIImage shanghaiimage = (UIImage)e.m_Collection.GetObject("image_shanghai", UIObject.UIObjectType.Image);
	            if( shanghaiimage != null)
				{
					shanghaiimage.Load("nys_wz_shang", false);
				}
				UIText viplevel = (UIText)e.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);//玩家Vip等级
	            if( viplevel != null)
				{
					viplevel.SetText(sortInfo.viplevel.ToString());
				}
	        }
        }
        // The player's own row uses template 1. Rank 0 or above 200 shows the placeholder, as in
        // setGongXunText, followed by the player's own damage value.
        UIList.Element ele = m_paiHangList.AddLine(1, false, true, -1);
        if (ele != null)
        {
            UIText mySort = (UIText)ele.m_Collection.GetObject("mysort", UIObject.UIObjectType.Text);
            UIText shanghaipaihang = (UIText)ele.m_Collection.GetObject("shanghaipaihang", UIObject.UIObjectType.Text);
            UIText shanghai = (UIText)ele.m_Collection.GetObject("shanghai", UIObject.UIObjectType.Text);
            if (UIAnimalsBattleManager.m_paiHangInfo.mysort_sh > 200 || UIAnimalsBattleManager.m_paiHangInfo.mysort_sh == 0)
            {
                shanghaipaihang.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
            else
            {
                shanghaipaihang.SetText(UIAnimalsBattleManager.m_paiHangInfo.mysort_sh.ToString());
            }
            shanghai.SetText(StringManager.GetString("ANIMATIONISCOMMING_TIPS5") + GameCommon.changeShiWan(UIAnimalsBattleManager.m_paiHangInfo.myvalue_sh));
        }
        m_paiHangList.AdjustSize();
    }


    void ShowOrHide()
    {
        // The sender is the toggle button, whose UserData says whether the panel is shown now. A
        // shown panel starts closing and a hidden one starts opening; the flag is flipped at once.
        bool isShow = (bool)(UIManager.m_pSender.m_UserData);
        m_laShen = isShow ? false : true;
        m_shangHaiPaiHangLaShen.m_UserData = !isShow;
        // The animation resumes from the current m_laShenTime, so reversing mid-slide continues
        // from the current offset without a jump.
        m_startLaShen = true;
    }


    void ShowOrHidePaiHangDir(float scale)
    {
        // scale 1 means fully open (offset 0) and scale 0 fully collapsed (offset m_maxDir).
        // Example: m_maxDir 180 at scale 0.5 moves each element 90 left of its original position.
        float dir =m_maxDir * (1 - scale);
        // Only the horizontal edges shift. The vertical edges are restored from the saved copies,
        // and InitPosition reapplies each rectangle.
        m_paiHangList.m_Rect.m_fLeft = m_paiHangListRect.m_fLeft - dir;
        m_paiHangList.m_Rect.m_fRight = m_paiHangListRect.m_fRight - dir;
        m_paiHangList.m_Rect.m_fTop = m_paiHangListRect.m_fTop;
        m_paiHangList.m_Rect.m_fBottom = m_paiHangListRect.m_fBottom;
        m_paiHangList.InitPosition();
        for (int i = 0; i < 9; i++)
        {
            m_backImageSort[i].m_Rect.m_fLeft = m_backImageSortRect[i].m_fLeft - dir;
            m_backImageSort[i].m_Rect.m_fRight = m_backImageSortRect[i].m_fRight - dir;
            m_backImageSort[i].m_Rect.m_fTop = m_backImageSortRect[i].m_fTop;
            m_backImageSort[i].m_Rect.m_fBottom = m_backImageSortRect[i].m_fBottom;
            m_backImageSort[i].InitPosition();
        }
        m_shangHaiAward.m_Rect.m_fLeft = m_shangHaiAwardRect.m_fLeft - dir;
        m_shangHaiAward.m_Rect.m_fRight = m_shangHaiAwardRect.m_fRight - dir;
        m_shangHaiAward.m_Rect.m_fTop = m_shangHaiAwardRect.m_fTop;
        m_shangHaiAward.m_Rect.m_fBottom = m_shangHaiAwardRect.m_fBottom;
        m_shangHaiAward.InitPosition();
        m_shangHaiAwardText.m_Rect.m_fLeft = m_shangHaiAwardTextRect.m_fLeft - dir;
        m_shangHaiAwardText.m_Rect.m_fRight = m_shangHaiAwardTextRect.m_fRight - dir;
        m_shangHaiAwardText.m_Rect.m_fTop = m_shangHaiAwardTextRect.m_fTop;
        m_shangHaiAwardText.m_Rect.m_fBottom = m_shangHaiAwardTextRect.m_fBottom;
        m_shangHaiAwardText.InitPosition();
        m_shangHaiPaiHangLaShen.m_Rect.m_fLeft = m_shangHaiPaiHangLaShenRect.m_fLeft - dir;
        m_shangHaiPaiHangLaShen.m_Rect.m_fRight = m_shangHaiPaiHangLaShenRect.m_fRight - dir;
        m_shangHaiPaiHangLaShen.m_Rect.m_fTop = m_shangHaiPaiHangLaShenRect.m_fTop;
        m_shangHaiPaiHangLaShen.m_Rect.m_fBottom = m_shangHaiPaiHangLaShenRect.m_fBottom;
        m_shangHaiPaiHangLaShen.InitPosition();
        m_noTips.m_Rect.m_fLeft = m_noTipsRect.m_fLeft - dir;
        m_noTips.m_Rect.m_fRight = m_noTipsRect.m_fRight - dir;
        m_noTips.m_Rect.m_fTop = m_noTipsRect.m_fTop;
        m_noTips.m_Rect.m_fBottom = m_noTipsRect.m_fBottom;
        m_noTips.InitPosition();
        m_paiHangList.AdjustSize();
        // The list size and panel mesh are rebuilt after every step so the moved elements are
        // drawn in their new places.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

	void checkSort( MonsterUpOneSort data )
	{
		// Opens the formation view for the player in the clicked ranking row.
		FormationManager.OpenPlayerFormation(data.playerid) ;
	}


    void ShowKuaFuBoss()
    {
        // The cross-server entry is shown only when the feature is open, the KFMBoss module is
        // enabled and today's boss list is not empty.
        bool isShow = OpenLimit.GetOpen((uint)OpenLimit.OpenLimitId.E_OPENID_STRONG_ENEMY)
                      && ModuleManager.GetModuleState(EModule.KFMBoss)
                      && AnimalsKuaFuBossManage.m_listTodayBoss.Count > 0;
        m_kuaFuBossBtn.SetVisible(isShow);
        m_effectKuaFuBoss.SetVisible(isShow);
        m_txtKuaFuBossDesc.SetVisible(isShow);
        if (isShow)
        {
            m_nKuaFuBossOpenTime = AnimalsKuaFuBossManage.GetNearBossTime();
            // An open time of 0 hides the button, plays effect 262 and blanks the text. Any other
            // value shows the button and destroys the effect; -1 shows the "over for today" text.
            // A positive value leaves the text for OnUpdate's countdown.
            if (m_nKuaFuBossOpenTime == 0)
            {
                m_kuaFuBossBtn.SetVisible(false);
                m_effectKuaFuBoss.LoadUIEffect(262u, 0);
                m_txtKuaFuBossDesc.SetText("");       
            }
            else
            {
                m_kuaFuBossBtn.SetVisible(true);
                m_effectKuaFuBoss.Destroy();
                if(m_nKuaFuBossOpenTime == -1)
                    m_txtKuaFuBossDesc.SetText(StringManager.GetString("WORLD_BOSS_TODAY_OVER"));
            }
        }
    }

    void OnKuaFuBossClick()
    {
        // The open-limit check and the module state are tested again on click. The skip is
        // recorded before the UI stack is cleared, so backing out of UIWorldBoss can use it.
        if (OpenLimit.TipsLevelOrVipInsufficient((uint)OpenLimit.OpenLimitId.E_OPENID_STRONG_ENEMY) &&
            ModuleManager.GetModuleState(EModule.KFMBoss))
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
            GameUIManager.Clear();
            IGameUI<UIWorldBoss>.Instance();
        }
    }
}
