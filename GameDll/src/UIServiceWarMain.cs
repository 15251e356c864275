/*
 * Runs a war hub panel with two entries. Entry 1 is a season bounded by
 * ServiceWarManager.m_nBeginTime and m_nEndTime, with a daily 10:00–22:00 server-time window
 * inside it. Entry 2 is an arena bounded by m_nArenaBeginTime and m_nArenaEndTime. OnCreate builds
 * the panel, caches its widgets, sends requests through ServiceWarManager and draws once; each
 * OnUpdate redraws. Every redraw and entry click first calls UpdateTime, which refreshes the three
 * shared timestamp fields that UpdateState and OnButtonWar compare with the manager's times.
 */
using System;
using System.Collections.Generic;

internal class UIServiceWarMain : IGameUI< UIServiceWarMain>
{
    // Stage ids (ServiceWarConfig stage table, six rows): the first is the grand master, the sixth the master.
    internal enum Stage
    {
        E_GRAND_MASTER = 1,
        E_MASTER = 6,
    }

    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy; every widget field below is looked up from
    /// it, so they are only usable between those two calls.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIText m_txtWarTime1 = null;
    private UIText m_txtWarTime2 = null;
    private UIImage m_imgWarTimeBG1 = null;
    private UIImage m_imgWarTimeBG2 = null;
    private UIImage m_imgWarState1 = null;
    private UIImage m_imgWarState2 = null;
    private UIButton m_btnWar1 = null;
    private UIButton m_btnWar2 = null;
    /// <summary>
    /// UpdateState shows exactly one of each button/effect pair: the effect while its entry is
    /// active or waiting, the button otherwise.
    /// </summary>
    private UIObject3D m_effectWar1 = null;
    private UIObject3D m_effectWar2 = null;
    
    /// <summary>
    /// Seconds on the same scale as RoleInfo.getServerTimeNow and the manager's begin/end times, so
    /// they compare directly; DayBegin/DayEnd hold the current or next 10:00–22:00 window.
    /// </summary>
    private double m_fTimeNow = 0.0;
    private double m_fTimeDayBegin = 0.0;
    private double m_fTimeDayEnd = 0.0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_main.xml");

        m_uiPanel.SetCallBack("btn_close", OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_rule", OnButtonRule, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_invite", OnButtonInvite, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("effect_shop", OnButtonShop, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain, UIObject.UIObjectType.TypeMax, null);

        // The lambdas fix the entry number passed to OnButtonWar; the same handlers are also
        // stored in m_pCallBack below.
        m_uiPanel.SetCallBack("btn_war1", () => { OnButtonWar(1); }, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_war2", () => { OnButtonWar(2); }, UIObject.UIObjectType.TypeMax, null);

        m_imgWarState1 = (UIImage)m_uiPanel.GetObject("img_state1", UIObject.UIObjectType.Image);
        m_imgWarState2 = (UIImage)m_uiPanel.GetObject("img_state2", UIObject.UIObjectType.Image);
        m_txtWarTime1 = (UIText)m_uiPanel.GetObject("txt_war_time1", UIObject.UIObjectType.Text);
        m_txtWarTime2 = (UIText)m_uiPanel.GetObject("txt_war_time2", UIObject.UIObjectType.Text);
        m_imgWarTimeBG1 = (UIImage)m_uiPanel.GetObject("image_time1", UIObject.UIObjectType.Image);
        m_imgWarTimeBG2 = (UIImage)m_uiPanel.GetObject("image_time2", UIObject.UIObjectType.Image);
        m_btnWar1 = (UIButton)m_uiPanel.GetObject("btn_war1", UIObject.UIObjectType.Button);
        m_btnWar2 = (UIButton)m_uiPanel.GetObject("btn_war2", UIObject.UIObjectType.Button);
        m_effectWar1 = (UIObject3D)m_uiPanel.GetObject("effect_war1", UIObject.UIObjectType.Object3D);
        m_effectWar2 = (UIObject3D)m_uiPanel.GetObject("effect_war2", UIObject.UIObjectType.Object3D);

        m_btnWar1.m_pCallBack = () => { OnButtonWar(1); };
        m_btnWar2.m_pCallBack = () => { OnButtonWar(2); };

        // The effects reuse the button delegates, so tapping the effect shown in a button's place
        // does the same as the button.
        m_effectWar1.m_pCallBack = m_btnWar1.m_pCallBack;
        m_effectWar2.m_pCallBack = m_btnWar2.m_pCallBack;

        // Set once at creation, so the marker does not change while the panel stays open.
        m_uiPanel.SetObjectVisible("image_red_war1", ServiceWarManager.CheckWinTimesReward());

        // The invite button starts hidden and only appears through ShowInvite(true).
        ShowInvite(false);
        ServiceWarManager.SendOpenMsg();
        ServiceWarManager.SendGetInvite();
        // Must come after the widget lookups because UpdateState dereferences them; it draws with
        // whatever times ServiceWarManager holds now.
        ShowInfo();
        ServiceWarManager.m_bHasEnter = true;
        
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eServiceWar, ServiceWarManager.CheckServiceWarRed());

        List<UIMoneyInfoList.MoneyType> pkMoneyType = new List<UIMoneyInfoList.MoneyType>();
        pkMoneyType.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        pkMoneyType.Add(UIMoneyInfoList.MoneyType.E_ZHAN_PAI);
        pkMoneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Instance(true) shows the money bar with these three currencies; Instance(false) fetches
        // that same bar to parent it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(pkMoneyType, 300, 0, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        UpdateState();
    }

    private void OnButtonClose()
    {
        Close(false);
        
        // With a pending skip stack the close returns to the previous screen; otherwise the star
        // menu's war button is shown.
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIStarMenu>.Instance(true).showTypeBtn(UIStarMenu.MenuType.eServiceWar, 0);
        }
    }

    private void OnButtonRule()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.SERVICE_WAR);
    }

    private void OnButtonInvite()
    {
        // The flag is cleared before re-requesting the invite list.
        ServiceWarManager.m_bHasOpenInvite = false;
        ServiceWarManager.SendGetInvite();
    }

    private void OnButtonShop()
    {
        // The skip is recorded before GameUIManager.Clear empties the open screens, then the shop
        // opens on the war tab.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        GameUIManager.Clear(null);
        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_SERVICE_WAR);
    }

    private void OnButtonBackMain()
    {
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    private void BuyTimesCallBack(uint uBuyTimes)
    {
        ServiceWarManager.BuyBattleTims(uBuyTimes);
    }

    private void OnButtonWar(uint uType)
    {
        // Refreshes the timestamps so each check below uses the click-time clock.
        UpdateTime();

        // Clicking either entry during guide list 81 completes it and starts list 0.
        if (GuideManager.GetGuideListID() == 81)
        {
            GuideManager.CompleteGuide(81);
            GuideManager.StartGuideList(0, false);
        }
        if (1 == uType)
        {            
            if (ServiceWarManager.m_nBeginTime == 0 && ServiceWarManager.m_nEndTime == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_WEEK_OVER1"), 2.0f, false);
            }
            else
            {
                // With m_nEndTime = E, clicks up to E + 86400 still reach the branches below;
                // between E and E + 86400 they open the result screen.
                double nLastEndTime = ServiceWarManager.m_nEndTime + 3600 * 24;  //结束日期加一天                
                if (m_fTimeNow > nLastEndTime)
                {
                    TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_OVER1"), 2.0f, false);
                }
                else if (m_fTimeNow < ServiceWarManager.m_nBeginTime)
                {
                    TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_NOT_OPEN1"), 2.0f, false);
                }
                else if (m_fTimeNow > ServiceWarManager.m_nEndTime)
                {
                    IGameUI<UIServiceWarOver1>.Instance(true);
                    Close(false);
                }
                else if (ServiceWarManager.m_nCamp > 0)
                {
                    IGameUI<UIServiceWar1>.Instance(true);
                    Close(false);
                }
                else
                {
                     // Without a camp, outside the daily window the war screen opens; inside it
                     // the camp selection opens and this screen stays open beneath it.
                     if (m_fTimeNow < m_fTimeDayBegin || m_fTimeNow > m_fTimeDayEnd)
                    {
                        IGameUI<UIServiceWar1>.Instance(true);
                        Close(false);
                     }
                     else
                     {
                        IGameUI<UIServiceWarSelCamp>.Instance(true);
                     } 
                }
                
            }
        }
        else if (2 == uType)
        {
            // Only the zero check and the begin time are tested; from arena begin onward the click
            // opens UIServiceWar2.
            if (ServiceWarManager.m_nArenaBeginTime == 0 && ServiceWarManager.m_nArenaEndTime == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_WEEK_OVER2"), 2.0f, false);
            }
            else if (m_fTimeNow < ServiceWarManager.m_nArenaBeginTime)
            {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_NOT_OPEN2"), 2.0f, false);
            }
            else
            {
                IGameUI<UIServiceWar2>.Instance(true);
                Close(false);
            }
        }
    }

    internal void ShowInfo()
    {        
        UpdateState();
    }

    private void UpdateState()
    {
        UpdateTime();

        string strImage = "";
        bool bShowEffect = false;
        double fTime;
        // Both season bounds must be set; otherwise entry 1 shows the not-open image with no
        // countdown.
        if (ServiceWarManager.m_nBeginTime > 0 && ServiceWarManager.m_nEndTime != 0)
        {
            if (m_fTimeNow < ServiceWarManager.m_nBeginTime)
            {
                fTime = ServiceWarManager.m_nBeginTime - m_fTimeNow;
                // Text is the label, the marker string and ChangeTime of the remaining seconds;
                // fTime is positive here, so the uint cast keeps its value.
                m_txtWarTime1.SetText(  StringManager.GetString("SERVICE_WAR_BEGIN_TIME") + ":#c22f400" +
                                        GameCommon.ChangeTime((uint)fTime));                
                strImage = "zb_weikaiqi";
            }
            else if (m_fTimeNow > ServiceWarManager.m_nEndTime)
            {
                m_txtWarTime1.SetText("");
                strImage = "zb_yijieshu";
            }
            else
            {
                // Inside the season the daily window picks the phase. At 08:00 it counts 7200 s to
                // 10:00; at 15:00 it counts 25200 s to 22:00. After 22:00, UpdateTime has already
                // moved the window to tomorrow while the season runs, so a 23:00 check counts 11 h
                // here.
                if (m_fTimeNow < m_fTimeDayBegin)
                {
                    fTime = m_fTimeDayBegin - m_fTimeNow;
                    m_txtWarTime1.SetText(  StringManager.GetString("SERVICE_WAR_BEGIN_TIME") + ":#c22f400" +
                                            GameCommon.ChangeTime((uint)(fTime)));
                    strImage = "zb_dengdaizhong";
                    bShowEffect = true;

                }
                else if (m_fTimeNow > m_fTimeDayEnd)
                {
                    m_txtWarTime1.SetText("");
                    strImage = "zb_yijieshu";
                }
                else
                {               
                    fTime = m_fTimeDayEnd - m_fTimeNow;
                    m_txtWarTime1.SetText(  StringManager.GetString("SERVICE_WAR_END_TIME") + ":#c22f400" +
                                            GameCommon.ChangeTime((uint)fTime));
                    strImage = "zb_jizhanzhong";
                    bShowEffect = true;
                }
            }
        }
        else
        {
            m_txtWarTime1.SetText("");
            strImage = "zb_weikaiqi";
        }
        // The time background shows only when a countdown was written; the button and effect
        // visibilities are always opposite.
        m_imgWarState1.Load(strImage, true);
        m_imgWarTimeBG1.SetVisible(m_txtWarTime1.m_strText != "" && m_txtWarTime1.m_strText != null);
        m_btnWar1.SetVisible(!bShowEffect);
        m_effectWar1.SetVisible(bShowEffect);

        // The flag is reset for the arena, while strImage is reassigned in every branch below.
        bShowEffect = false;
        // The arena follows the same phases as the season but has no daily window.
        if (ServiceWarManager.m_nArenaBeginTime > 0 && ServiceWarManager.m_nArenaEndTime != 0)
        {
            if (m_fTimeNow < ServiceWarManager.m_nArenaBeginTime)
            {
                fTime = ServiceWarManager.m_nArenaBeginTime - m_fTimeNow;
                m_txtWarTime2.SetText(  StringManager.GetString("SERVICE_WAR_BEGIN_TIME") + ":#c22f400" +
                                        GameCommon.ChangeTime((uint)fTime));
                strImage = "zb_weikaiqi";
            }
            else if (m_fTimeNow > ServiceWarManager.m_nArenaEndTime)
            {
                m_txtWarTime2.SetText("");
                strImage = "zb_yijieshu";
            }
            else
            {
                fTime = ServiceWarManager.m_nArenaEndTime - m_fTimeNow;
                m_txtWarTime2.SetText(  StringManager.GetString("SERVICE_WAR_END_TIME") + ":#c22f400" +
                                        GameCommon.ChangeTime((uint)fTime));
                strImage = "zb_jizhanzhong";
                bShowEffect = true;
            }
        }
        else
        {
            m_txtWarTime2.SetText("");
            strImage = "zb_weikaiqi";
        }
        m_imgWarState2.Load(strImage, true);
        m_imgWarTimeBG2.SetVisible(m_txtWarTime2.m_strText != "" && m_txtWarTime2.m_strText != null);
        m_btnWar2.SetVisible(!bShowEffect);
        m_effectWar2.SetVisible(bShowEffect);
    }

    private void UpdateTime()
    {
        DateTime kServerDayTimeNow = RoleInfo.getServerDateTimeNow();
        // The window is built from today's date in the server calendar returned by RoleInfo.
        DateTime kServerDayTimeBegin = new DateTime(kServerDayTimeNow.Year, kServerDayTimeNow.Month, kServerDayTimeNow.Day, 10, 0, 0);
        DateTime kServerDayTimeEnd = new DateTime(kServerDayTimeNow.Year, kServerDayTimeNow.Month, kServerDayTimeNow.Day, 22, 0, 0);
        m_fTimeNow = RoleInfo.getServerTimeNow();
        // Adding the DateTime offset to m_fTimeNow moves 10:00 and 22:00 onto the numeric time
        // scale; at 08:30 DayBegin = now + 5400 and DayEnd = now + 48600.
        m_fTimeDayBegin = m_fTimeNow + (kServerDayTimeBegin - kServerDayTimeNow).TotalSeconds;
        m_fTimeDayEnd = m_fTimeNow + (kServerDayTimeEnd - kServerDayTimeNow).TotalSeconds;
        // Past today's 22:00 with the season still running, the window moves to tomorrow's
        // 10:00–22:00, e.g. at 23:00 DayBegin = now + 39600.
        if (m_fTimeNow > m_fTimeDayEnd && m_fTimeNow < ServiceWarManager.m_nEndTime)
        {
           DateTime kServerDayTimeTomo = kServerDayTimeNow.AddDays(1.0);
           kServerDayTimeBegin = new DateTime(kServerDayTimeTomo.Year, kServerDayTimeTomo.Month, kServerDayTimeTomo.Day, 10, 0, 0);
           kServerDayTimeEnd = new DateTime(kServerDayTimeTomo.Year, kServerDayTimeTomo.Month, kServerDayTimeTomo.Day, 22, 0, 0);
           m_fTimeDayBegin = m_fTimeNow + (kServerDayTimeBegin - kServerDayTimeNow).TotalSeconds;
           m_fTimeDayEnd = m_fTimeNow + (kServerDayTimeEnd - kServerDayTimeNow).TotalSeconds;
        }

        if (m_fTimeDayBegin > ServiceWarManager.m_nEndTime)
        {
            m_fTimeDayBegin = m_fTimeNow + (kServerDayTimeBegin - kServerDayTimeNow).TotalSeconds;
            m_fTimeDayEnd = m_fTimeNow + (kServerDayTimeEnd - kServerDayTimeNow).TotalSeconds;

        }
    }

    /// <summary>
    /// Shows or hides only the invite button; OnCreate calls it with false.
    /// </summary>
    internal void ShowInvite(bool bShow)
    {
        m_uiPanel.SetObjectVisible("btn_invite", bShow);
    }
}
