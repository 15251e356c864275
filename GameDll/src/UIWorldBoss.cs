/*
 * Drives the cross-server world boss window. OnCreate binds buttons, caches widgets, lists the
 * rank-side widgets that slide together, renders once from AnimalsKuaFuBossManage state, requests
 * the current boss and attaches a currency bar. ShowBossInfo picks one of three phases from server
 * time and the manager's data: a countdown to a boss, the boss fight, or the red-envelope period.
 * ShowInfo and ShowBossHP are internal, so code outside this class can re-render with newer data.
 * OnUpdate animates the rank side, ticks countdown texts, requests HP refreshes every few seconds
 * and re-requests boss data once each phase ends.
 */
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
class UIWorldBoss : IGameUI<UIWorldBoss>
{
    /// <summary>
    /// Length in seconds of the rank slide. ShowBossHP also uses it as the blend time for boss
    /// animations.
    /// </summary>
    const float HIDE_TIME = 0.3f;
    /// <summary>
    /// Distance the rank widgets move left when hidden.
    /// </summary>
    const float HIDE_WIDTH = 380f;
    /// <summary>
    /// Seconds between HP refresh requests sent from OnUpdate.
    /// </summary>
    const float UPDATE_INTERVAL = 5f;

    UIPanel m_uiPanel = null;
    UIList m_listRank = null;
    UIButton m_help = null;
    UIObject3D m_objBoss = null;
    UIObject3D m_objBossShow = null;
    UIText m_txtCountDown = null;
    UIText m_txtCountTime = null;
    UIText m_txtHongBao = null;
    UIText m_txtBossName = null;
    UIText m_txtBossHP = null;
    UIText m_txtBossTimes = null;
    UIText m_txtShowDesc = null;
    UIText m_txtCostDiamond = null;
    UIText m_txtHongBaoTime = null;
    UIText m_txtTodayLeftTime = null;
    UIProgress m_proBossHP = null;
    UIImage m_imgHongBao = null;

    /// <summary>
    /// Target of the rank toggle; true means the rank side ends up hidden.
    /// </summary>
    bool m_bRankHide = true;
    /// <summary>
    /// Slide state: 0 is idle, 1 slides back in, 2 slides out to the left.
    /// </summary>
    uint m_nHideState = 0;
    float m_fAnimRankTime = 0f;
    /// <summary>
    /// Counts down. Because it starts at 0, the first OnUpdate sends a refresh at once.
    /// </summary>
    float m_fUpdateHPTime = 0f;
    /// <summary>
    /// Names of the widgets moved together by the slide, filled in OnCreate.
    /// </summary>
    List<string> m_listAnimDest = new List<string>();
    /// <summary>
    /// Set by ShowBossInfo. It is true only when a current boss exists and server time is inside
    /// its open window; OnUpdate checks it before reading m_CurBoss.
    /// </summary>
    bool m_bOpen = false;
    bool m_bShowBoss = false;
    bool m_bShowHongBao = false;
    /// <summary>
    /// One-shot guards so each re-request of the current boss goes out once. m_bHasSendUpdateMsg1
    /// is internal, so other code can clear it.
    /// </summary>
    bool m_bHasSendUpdateMsg0 = false;
    internal bool m_bHasSendUpdateMsg1 = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiworld_boss.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_buzhen", OnClickBuZhen);
        m_uiPanel.SetCallBack("btn_backmain", OnClickBackMain);
        m_uiPanel.SetCallBack("btn_reward_view", OnClickReward);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);
        m_uiPanel.SetCallBack("btn_fight", OnClickFight);
        m_uiPanel.SetCallBack("img_hongbao", OnClickHongBao);
        m_txtCountDown = (UIText)m_uiPanel.GetObject("txt_count_down");
        m_txtCountTime = (UIText)m_uiPanel.GetObject("txt_count_time");
        m_txtHongBao = (UIText)m_uiPanel.GetObject("txt_hongbaoshu");
        m_txtHongBaoTime = (UIText)m_uiPanel.GetObject("txt_hongbao_time");
        m_txtTodayLeftTime = (UIText)m_uiPanel.GetObject("txt_today_left_time");
        m_listRank = (UIList)m_uiPanel.GetObject("list_rank");
        m_listRank.m_bRollEnable = false;
        m_objBoss = (UIObject3D)m_uiPanel.GetObject("obj_boss");
        m_objBossShow = (UIObject3D)m_uiPanel.GetObject("obj_boss_show");
        m_txtBossName = (UIText)m_uiPanel.GetObject("txt_boss_name");
        m_txtBossHP = (UIText)m_uiPanel.GetObject("txt_boss_hp");
        m_txtBossTimes = (UIText)m_uiPanel.GetObject("txt_boss_times");
        m_txtShowDesc = (UIText)m_uiPanel.GetObject("txt_show_desc");
        m_txtCostDiamond = (UIText)m_uiPanel.GetObject("txt_cost_diamond");
        m_proBossHP = (UIProgress)m_uiPanel.GetObject("progress_boss_hp");
        m_imgHongBao = (UIImage)m_uiPanel.GetObject("img_hongbao");
        m_help = (UIButton)m_uiPanel.GetObject("help");
        m_help.m_pCallBack = OnHelpClick;
        m_listAnimDest.Clear();
        m_listAnimDest.Add("list_rank");
        m_listAnimDest.Add("txt_rank_notips");
        m_listAnimDest.Add("btn_rank");
        // Adds img_rank_bg0 through img_rank_bg8 to the slide list.
        for (int i = 0; i < 9; i++)
        {
            m_listAnimDest.Add("img_rank_bg" + i);
        }
        // Starting in state 2 with the timer already at HIDE_TIME makes the first OnUpdate apply
        // the full -380 offset and go idle. The rank side therefore opens hidden without visible
        // motion.
        m_nHideState = 2;
        m_fAnimRankTime = HIDE_TIME;
        m_bRankHide = true;
        // Renders from the manager's existing data; the request below asks the server for the
        // current boss.
        ShowInfo();

        AnimalsKuaFuBossManage.SendGetCurBossMsg();

        List<UIMoneyInfoList.MoneyType> listMoney = new List<UIMoneyInfoList.MoneyType>();
        listMoney.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        listMoney.Add(UIMoneyInfoList.MoneyType.E_JUNGONG);
        listMoney.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        listMoney.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Shows a currency bar with the four listed money types and parents it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(listMoney, 320f, 0f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_nHideState != 0)
        {
            m_fAnimRankTime += GameRoot.m_fTimeSinceLastFrame;
            // Trace: in state 2 at t=0.15, the offset is -(0.15/0.3)*380 = -190, reaching -380 at
            // t=0.3. State 1 uses 0.3-t instead, so it runs from -380 back to 0.
            float fTime = m_nHideState == 1 ? (HIDE_TIME - m_fAnimRankTime) : m_fAnimRankTime;
            float fOffset = -(fTime / HIDE_TIME) * HIDE_WIDTH;
            // Caps leftward overshoot when the last frame passes HIDE_TIME.
            fOffset = Math.Max(fOffset, -HIDE_WIDTH);
            for (int i = 0; i < m_listAnimDest.Count; i++)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.GetObject(m_listAnimDest[i]);
                if (obj != null)
                {
                    // Positions come from each widget's initial coordinates, so repeated frames do
                    // not accumulate offsets.
                    obj.SetPosition(obj.m_fInitX + fOffset, obj.m_fInitY);
                    // After moving, lists also recompute which of their elements are visible.
                    if (obj.m_eType == UIObject.UIObjectType.List)
                    {
                        (obj as UIList).AdjustElementVisible();
                    }
                }
            }
            // Ends the slide and resets the timer for the next toggle.
            if (m_fAnimRankTime >= HIDE_TIME)
            {
                m_fAnimRankTime = 0f;
                m_nHideState = 0;
            }
        }

        double now = RoleInfo.getServerTimeNow();
        // Counts down to the next boss opening; the shown time is clamped at zero.
        if (!m_bOpen && m_bShowBoss && AnimalsKuaFuBossManage.m_nShowBossOpenTime != 0)
        {
            double diffTime = AnimalsKuaFuBossManage.m_nShowBossOpenTime - now;
            m_txtCountTime.SetText(GameCommon.ChangeTime((uint)Math.Max(0, diffTime)));
            // Within the first second after the open time it requests current boss data, which can
            // happen on several frames in that second.
            if (diffTime <= 0 && Math.Abs(diffTime) < 1)
            {
                AnimalsKuaFuBossManage.SendGetCurBossMsg();
            } 
        }
        
        m_fUpdateHPTime -= GameRoot.m_fTimeSinceLastFrame;
        // Resets to UPDATE_INTERVAL after each send.
        if (m_fUpdateHPTime < 0)
        {
            m_fUpdateHPTime = UPDATE_INTERVAL;
            AnimalsKuaFuBossManage.SendRefreshHPMsg();
        }

        // Before the red envelope opens, the text counts down to rpopentime. Once that passes, the
        // same frame overwrites it with the time to rpendtime. After the end, the text is cleared
        // and hidden, which stops this block.
        if (m_bShowHongBao && m_txtHongBaoTime.m_bVisible && AnimalsKuaFuBossManage.m_HongBao != null)
        {
            double diffTime = AnimalsKuaFuBossManage.m_HongBao.rpopentime - now;
            m_txtHongBaoTime.SetText(StringManager.GetString("WORLD_HONG_BAO_BEGIN_TIME")+":"+GameCommon.ChangeTime((uint)diffTime));
            if (diffTime <= 0)
            {
                diffTime = AnimalsKuaFuBossManage.m_HongBao.rpendtime - now;
                m_txtHongBaoTime.SetText(StringManager.GetString("WORLD_HONG_BAO_END_TIME") + ":" + GameCommon.ChangeTime((uint)diffTime));
                if (diffTime <= 0)
                {
                    m_txtHongBaoTime.SetText("");
                    m_txtHongBaoTime.m_bVisible = false;
                }
            }
        }

        // Once a boss exists (non-empty guid) and the red-envelope period has ended, the current
        // boss is requested once.
        if (!m_bHasSendUpdateMsg1 && AnimalsKuaFuBossManage.m_CurBoss != null && AnimalsKuaFuBossManage.m_CurBoss.bossguid != "")
        {
            if (AnimalsKuaFuBossManage.m_HongBao != null && now > AnimalsKuaFuBossManage.m_HongBao.rpendtime)
            {
                AnimalsKuaFuBossManage.SendGetCurBossMsg();
                m_bHasSendUpdateMsg1 = true;
            }
        }

        // During the fight, shows the time left until endtime. When endtime passes, it clears the
        // text and requests the current boss once.
        if (m_bOpen)
        {
            double diffTime = AnimalsKuaFuBossManage.m_CurBoss.endtime - now;
            if (diffTime >= 0)
            {
                m_txtTodayLeftTime.SetText(string.Format(StringManager.GetString("WORLD_BOSS_LEFT_TIME"), ":" + GameCommon.ChangeTime((uint)diffTime)));
            }
            else
            {
                m_txtTodayLeftTime.SetText("");
                if (!m_bHasSendUpdateMsg0)
                {
                    AnimalsKuaFuBossManage.SendGetCurBossMsg();
                    m_bHasSendUpdateMsg0 = true;
                }
            }
        }
    }

    void OnClickClose()
    {
        IGameUI<UIWorldBoss>.Close();
        GameUIManager.skipBackExcludeMain();
    }

    void OnClickBackMain()
    {
        // Clears battle-related state held by UIAnimalsBattleManager, then all skip data, before
        // clearing windows and showing the main UI.
        UIAnimalsBattleManager.m_showPKBossInfo = null;
        UIAnimalsBattleManager.m_isSaoDangSkip = 0;
        UIAnimalsBattleManager.m_JumpSaodangStage = null;

        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }

    void OnClickBuZhen()
    {
        GameUIManager.Clear();
        // The formation window's close callback reopens this window.
        IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate { IGameUI<UIWorldBoss>.Instance(true); };
    }

    void OnClickRank()
    {
        // Flips the target and restarts the slide from its beginning: hiding uses state 2, showing
        // uses state 1.
        m_bRankHide = !m_bRankHide;
        m_nHideState = m_bRankHide ? (uint)2 : 1;
        m_fAnimRankTime = 0f;
    }

    void OnClickReward()
    {
        IGameUI<UIWorldBossRankReward>.Instance(true);
    }

    void OnClickFight()
    {
        // During the fight, zero HP means the boss is dead, so no fight message is sent.
        if (m_bOpen && AnimalsKuaFuBossManage.m_nBossHp == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("WORLD_BOSS_DEAD"), 2f);
            return;
        }
        // Diamonds matter only after free attempts are used up. For example, with 3 free and 3
        // used, a cost above the player's diamonds opens a confirm box instead of fighting.
        if (AnimalsKuaFuBossManage.m_nHasFightTimes >= AnimalsKuaFuBossManage.m_nFreeFightTimes && AnimalsKuaFuBossManage.m_bCostDiamond > RoleInfo.m_uDiamond)
        {
            string[] costBtnStr = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), costBtnStr, PayCallBack, "", false, false);
            return;
        }
        AnimalsKuaFuBossManage.SendFightMsg();
    }

    void PayCallBack(int btnIdnex)
    {
        // Index 0 is the first button, OK, which opens the payment item list; Cancel does nothing.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }

    void OnClickHongBao()
    {
        double now = RoleInfo.getServerTimeNow();
        // The red-envelope window opens only from rpopentime (inclusive) up to rpendtime
        // (exclusive).
        if (AnimalsKuaFuBossManage.m_HongBao != null && now >= AnimalsKuaFuBossManage.m_HongBao.rpopentime && now < AnimalsKuaFuBossManage.m_HongBao.rpendtime)
        {
            IGameUI<UIWorldBossHongBao>.Instance(true);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("WORLD_HONG_BAO_NOT_OPEN"), 2f);
        }
    }

    void OnClickViewPlayer()
    {
        if (UIManager.m_pSender != null)
        {
            // m_UserData is the HurtSort attached to the row's view button in ShowRank.
            HurtSort hurt = (HurtSort)UIManager.m_pSender.m_UserData;
            if (hurt != null)
            {
                ServiceWarManager.SendLookPlayerMsg(hurt.playerid, hurt.serverid);
            }
        }
    }

    internal void ShowInfo()
    {
        ShowRank();
        ShowBossInfo();
    }

    void ShowRank()
    {
        m_listRank.Clear();

        // Sorts the manager's shared list in place by ascending rank.
        AnimalsKuaFuBossManage.m_listRank.Sort((HurtSort a, HurtSort b) =>
        {
            return a.rank.CompareTo(b.rank);
        });

        for (int i = 0; i < AnimalsKuaFuBossManage.m_listRank.Count; i++)
        {
            HurtSort hurt = AnimalsKuaFuBossManage.m_listRank[i];
            // Only ranks up to 3 get a row from template 0.
            if (hurt.rank <= 3)
            {
                UIList.Element elem = m_listRank.AddLine(0);
                UIImage img_rank = (UIImage)elem.m_Collection.GetObject("img_rank");
                UIText txt_name = (UIText)elem.m_Collection.GetObject("txt_name");
                UIText txt_vip = (UIText)elem.m_Collection.GetObject("txt_vip");
                UIText txt_hurt = (UIText)elem.m_Collection.GetObject("txt_hurt");
                UIButton btn_view = (UIButton)elem.m_Collection.GetObject("btn_view");
                btn_view.m_pCallBack = OnClickViewPlayer;
                btn_view.m_UserData = hurt;

                ulong hurtValue = AnimalsKuaFuBossManage.StringToLong(hurt.hurtvalue);

                // For example, rank 2 loads the image "rank_02".
                img_rank.Load("rank_0" + hurt.rank, false);
                txt_name.SetText(GameCommon.GetQualityColor("[" + hurt.servername + "]" + hurt.playername, hurt.color));
                txt_vip.SetText(hurt.vip.ToString());
                txt_hurt.SetText(GameCommon.changeWan(hurtValue));

                // Records the player's rank when they appear in the top section. This method never
                // clears m_nMyRank, so otherwise an earlier value is kept.
                if (hurt.playerid == RoleInfo.m_strGuid)
                {
                    AnimalsKuaFuBossManage.m_nMyRank = hurt.rank;
                }
            }
        }

        // A nonzero rank adds the player's own row from template 1 below the top entries.
        if (AnimalsKuaFuBossManage.m_nMyRank != 0)
        {
            UIList.Element elem = m_listRank.AddLine(1);
            UIText txt_my_rank = (UIText)elem.m_Collection.GetObject("txt_my_rank");
            UIText txt_my_hurt = (UIText)elem.m_Collection.GetObject("txt_my_hurt");
            txt_my_rank.SetText(AnimalsKuaFuBossManage.m_nMyRank.ToString());
            txt_my_hurt.SetText(GameCommon.changeWan(AnimalsKuaFuBossManage.m_nMyHurt));
        }

        m_listRank.AdjustSize();

        // The no-rank tip shows only when no row at all was added.
        m_uiPanel.SetObjectVisible("txt_rank_notips", m_listRank.m_ListElement.Count == 0);
    }

    void ShowBossInfo()
    {
        double now = RoleInfo.getServerTimeNow();
        // Three flags from server time: the fight is open inside [opentime, endtime); a preview
        // boss is scheduled when m_nShowBossOpenTime is nonzero; the red-envelope phase lasts
        // until rpendtime.
        m_bOpen = AnimalsKuaFuBossManage.m_CurBoss != null && now >= AnimalsKuaFuBossManage.m_CurBoss.opentime && now < AnimalsKuaFuBossManage.m_CurBoss.endtime;
        m_bShowBoss = AnimalsKuaFuBossManage.m_nShowBossOpenTime != 0;
        m_bShowHongBao = AnimalsKuaFuBossManage.m_HongBao != null && now < AnimalsKuaFuBossManage.m_HongBao.rpendtime;

        // Countdown widgets show outside the fight and fight widgets during it. Cost and
        // red-envelope widgets start hidden and are turned on below.
        m_uiPanel.SetObjectVisible("img_count_down_bg", !m_bOpen);
        m_uiPanel.SetObjectVisible("txt_count_down", !m_bOpen);
        m_uiPanel.SetObjectVisible("txt_count_time", !m_bOpen);
        m_uiPanel.SetObjectVisible("txt_show_desc", !m_bOpen);
        m_uiPanel.SetObjectVisible("img_pro_bg", m_bOpen);
        m_uiPanel.SetObjectVisible("progress_boss_hp", m_bOpen);
        m_uiPanel.SetObjectVisible("txt_boss_name", m_bOpen);
        m_uiPanel.SetObjectVisible("txt_boss_hp", m_bOpen);
        m_uiPanel.SetObjectVisible("txt_boss_times", m_bOpen);
        m_uiPanel.SetObjectVisible("btn_fight", m_bOpen);
        m_uiPanel.SetObjectVisible("txt_fight", m_bOpen);
        m_uiPanel.SetObjectVisible("txt_today_left_time", m_bOpen);
        m_uiPanel.SetObjectVisible("image_cost_diamond", false);
        m_uiPanel.SetObjectVisible("txt_cost_diamond", false);
        m_uiPanel.SetObjectVisible("img_hongbao", false);
        m_uiPanel.SetObjectVisible("img_hongbao", false);
        m_uiPanel.SetObjectVisible("txt_hongbao_time", false);
       
        if (m_bOpen)
        {
            // Drops the preview model and zeroes its render id, so a later return to the countdown
            // reloads it. The boss model loads only when its id changes, avoiding a reload on
            // every refresh.
            m_objBossShow.Destroy();
            m_objBossShow.m_uRenderID = 0;
            if (m_objBoss.m_uRenderID != AnimalsKuaFuBossManage.m_CurBoss.modelid)
                m_objBoss.Load(AnimalsKuaFuBossManage.m_CurBoss.modelid, true);
            m_txtBossName.SetText(GameCommon.GetQualityColor(AnimalsKuaFuBossManage.m_CurBoss.bossname + "Lv." + AnimalsKuaFuBossManage.m_nBossLevel, AnimalsKuaFuBossManage.m_CurBoss.bosscolor));
            ShowBossHP();
            // For example, 3 free with 1 used shows 2. With 3 used it is 0, and the diamond cost
            // shows instead.
            int freeTimes = (int)(AnimalsKuaFuBossManage.m_nFreeFightTimes - AnimalsKuaFuBossManage.m_nHasFightTimes);
            if (freeTimes > 0)
            {
                m_txtBossTimes.SetText(StringManager.GetString("WORLD_FREE_FIGHT_TIMES") + ":" + freeTimes);
            }
            else
            {
                m_uiPanel.SetObjectVisible("image_cost_diamond", true);
                m_uiPanel.SetObjectVisible("txt_cost_diamond", true);

                m_txtBossTimes.SetText("");
                // Picks one of two colour prefixes; the first is used when the cost exceeds the
                // player's diamonds.
                string strColor = AnimalsKuaFuBossManage.m_bCostDiamond > RoleInfo.m_uDiamond ? "#cdc4242" : "#c66cd00";
                m_txtCostDiamond.SetText(strColor + GameCommon.changeWan(AnimalsKuaFuBossManage.m_bCostDiamond, 100));
            }

        }
        else
        {
            m_objBoss.Destroy();
            m_objBoss.m_uRenderID = 0;
            if (m_objBossShow.m_uRenderID != AnimalsKuaFuBossManage.m_nShowBossID)
                m_objBossShow.Load(AnimalsKuaFuBossManage.m_nShowBossID, true);
            m_txtShowDesc.SetText(AnimalsKuaFuBossManage.m_strShowBossDesc);
            // No scheduled preview boss means today's bosses are over.
            if (!m_bShowBoss)
            {
                m_txtCountDown.SetText(StringManager.GetString("WORLD_BOSS_TODAY_OVER"));
                m_txtCountTime.SetText("");
            }
            else
            {
                m_txtCountDown.SetText(string.Format(StringManager.GetString("WORLD_BOSS_BEGIN_TIME"), GameCommon.GetQualityColor(AnimalsKuaFuBossManage.m_strShowBossName, AnimalsKuaFuBossManage.m_nShowBossColor)));
            }
        }

        // The red-envelope phase overrides both branches: it removes the boss model, hides the
        // countdown and fight widgets, and shows the envelope widgets.
        if (m_bShowHongBao)
        {
            m_objBoss.Destroy();
            m_objBoss.m_uRenderID = 0;

            m_uiPanel.SetObjectVisible("img_count_down_bg", false);
            m_uiPanel.SetObjectVisible("txt_count_down", false);
            m_uiPanel.SetObjectVisible("txt_count_time", false);
            m_uiPanel.SetObjectVisible("img_pro_bg", false);
            m_uiPanel.SetObjectVisible("progress_boss_hp", false);
            m_uiPanel.SetObjectVisible("txt_boss_name", false);
            m_uiPanel.SetObjectVisible("txt_boss_hp", false);
            m_uiPanel.SetObjectVisible("txt_boss_times", false);
            m_uiPanel.SetObjectVisible("btn_fight", false);
            m_uiPanel.SetObjectVisible("txt_fight", false);
            m_uiPanel.SetObjectVisible("image_cost_diamond", false);
            m_uiPanel.SetObjectVisible("txt_cost_diamond", false);
            
            m_uiPanel.SetObjectVisible("img_hongbao", true);
            m_uiPanel.SetObjectVisible("txt_hongbao_time", true);
        }
        uint hasLootTimes = AnimalsKuaFuBossManage.m_nHasFightTimes;
        if (AnimalsKuaFuBossManage.m_HongBao != null)
        {
            // The shown count is m_nHasFightTimes minus loottimes, floored at zero. For example, 5
            // and 2 give 3, while 1 and 2 give 0 because Min caps the subtraction.
            hasLootTimes -= Math.Min(hasLootTimes, AnimalsKuaFuBossManage.m_HongBao.loottimes);
            hasLootTimes = Math.Max(0, hasLootTimes);
        }
        m_txtHongBao.SetText("x" + hasLootTimes);
    }

    internal void ShowBossHP()
    {
        m_txtBossHP.SetText(GameCommon.changeWan(AnimalsKuaFuBossManage.m_nBossHp) + "/" + GameCommon.changeWan(AnimalsKuaFuBossManage.m_nBossMaxHp));
        // For example, 2500 of 10000 HP sets the bar to 0.25.
        m_proBossHP.SetValue((float)AnimalsKuaFuBossManage.m_nBossHp / AnimalsKuaFuBossManage.m_nBossMaxHp);
        // Animations need a loaded model instance; without one, only the text and bar update.
        if (m_objBoss != null && m_objBoss.m_RenderInstance !=null)
        {
            // A changed HP plays the hit animation and stores the new value, so it plays once per
            // change.
            if (AnimalsKuaFuBossManage.m_nBossPreHp != AnimalsKuaFuBossManage.m_nBossHp)
            {
                AnimalsKuaFuBossManage.m_nBossPreHp = AnimalsKuaFuBossManage.m_nBossHp;
                m_objBoss.m_RenderInstance.PlayAnim("beigongji", HIDE_TIME, 0.0f); 
            }
            // Zero HP plays the death animation and turns off m_bChangeAnim. Any other HP plays
            // idle and turns it back on.
            if (AnimalsKuaFuBossManage.m_nBossHp == 0)
            {
                m_objBoss.m_bChangeAnim = false;
                m_objBoss.m_RenderInstance.PlayAnim("siwang", HIDE_TIME, 0.0f);
            }
            else
            {
                m_objBoss.m_bChangeAnim = true;
                m_objBoss.m_RenderInstance.PlayAnim("daiji_zhanli", HIDE_TIME, 0.0f);
            }
        }
    }

    private void OnHelpClick()
    {
        // Opens the help window with HELP_TYPE_1.
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.HELP_TYPE_1);
    }
}
