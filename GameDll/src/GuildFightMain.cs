/*
 * Shows the guild star-battle main panel: a header with the player's own guild status, a paged
 * list of stars built from GuildFightManager.m_FbBaseInfo.list, a list of rows with running
 * timers, and a countdown to m_FbBaseInfo.nextTime. One of ShowBaoMingUI, ShowZbFightUI or
 * ShowRuQinTimeUI fills the header and sets m_MyState. Unless told not to, it then calls
 * ShowStarList, which reads m_MyState to decide which stars get the highlight effect. OnUpdate
 * runs every frame to toggle the paging arrows, advance the row timers kept in m_timeTexts and
 * rewrite the countdown. Star clicks go through OnOpenBaoMing, while OnBaoMingBack, OnTongZhiBack
 * and UpdateRuQinStar patch the already built nodes and button in place without rebuilding the
 * list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
class GuildFightMain : IGameUI<GuildFightMain>
{
    /// <summary>
    /// Records which header layout was shown last. ShowStarList and OnOpenBaoMing branch on it, so
    /// it must be set before they run. None is only the starting value, and ShowZbFightUI leaves
    /// the value unchanged when encType is 2.
    /// </summary>
    enum MyState
    {
        None,
        BM_UNBM,//报名未报名
        BM_BM,//报名已报名
        ZD_UNBM,//战斗未报名
        ZD_BM,//战斗已报名
        RQ_ZL,//入侵：战领
        RQ_UNZL,//入侵未战领
    }
    /// <summary>
    /// Pairs a row's text with the count it displays. OnUpdate adds elapsed server time to m_time
    /// each frame and rewrites m_text from it.
    /// </summary>
    class TimeText
    {
        public UIText m_text = null;
        public uint m_time = 0;
    }

    /// <summary>
    /// Holds the widgets of one star slot inside a star_list line, along with the star's id and
    /// position. Only slots that hold a star are kept in m_StarNodeList, so m_defineId there is
    /// always a real define id that the callbacks can look nodes up by.
    /// </summary>
    class StarNode
    {
        public uint m_defineId = 0;//布阵界面需要用 
        /// <summary>
        /// Index into m_FbBaseInfo.list. m_page is the 1-based number of the line the slot sits on.
        /// </summary>
        public int m_idx = -1;
        public int m_page = -1;
        public UIIcon m_icon = null;
        public UIText m_starName = null;
        public UIImage m_starBg = null;
        public UIText m_condition = null;
        public UIText m_guildName = null;
        public UIIcon m_guildIcon = null;
        public UIImage m_yiRuQinImg = null;
        public UIObject3D m_myStarEfc = null;
    }

    private MyState m_MyState = MyState.None;
    /// <summary>
    /// Filled and cleared only in ShowRuQinTimeUI. OnUpdate advances every entry on each frame.
    /// </summary>
    List<TimeText> m_timeTexts = new List<TimeText>();//时间倒计时
    /// <summary>
    /// Holds the nodes of the slots that show a star, in list order. ShowStarList rebuilds it, and
    /// UpdateRuQinStar and OnBaoMingBack search it by define id.
    /// </summary>
    List<StarNode> m_StarNodeList = new List<StarNode>();

    private UIPanel m_uiPanel = null;
    private UIText m_noZlStarTip = null;

    private UIText m_myStarName = null;
    private UIImage m_stateImg = null;
    private UIImage m_myStar = null;
    private UIButton m_myOpBtn = null;
    /// <summary>
    /// Whether the guild has applied. ShowBaoMingUI derives it from Enroll_defineid being nonzero.
    /// </summary>
    private BaoMState m_curBmState;
    private UIImage m_leftImg = null;
    private UIImage m_rightImg = null;
    private UIText m_timeEndTxt = null;
    private UIList m_starList = null;
    private UIList m_ruqinInfoList = null;
    /// <summary>
    /// The server time seen by the previous OnUpdate. The difference from the current time is what
    /// each row timer advances by.
    /// </summary>
    private double m_lastFamePan = 0.0f;

    /// <summary>
    /// Holds a star define id together with its nonzero encNum, gathered while the rows are built
    /// in ShowRuQinTimeUI.
    /// </summary>
    class TempRewardType
    {
        public uint m_starId;
        public uint m_encNum;
    }

    enum BaoMState
    {
        UN_APPLY = 0,
        APPLIED = 1,
    }

    /// <summary>
    /// Loads the panel layout and caches its widgets by name. The Show methods and OnUpdate use
    /// these fields without null checks, so OnCreate has to run first.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijt_xyzbmain.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_noZlStarTip = (UIText)m_uiPanel.GetObject("nozl_tip", UIObject.UIObjectType.Text);

        m_stateImg = (UIImage)m_uiPanel.GetObject("jtz_yizhanling", UIObject.UIObjectType.Image);
        m_myStarName = (UIText)m_uiPanel.GetObject("my_state", UIObject.UIObjectType.Text);
        m_myStar = (UIImage)m_uiPanel.GetObject("my_starimg", UIObject.UIObjectType.Image);
        m_myOpBtn = (UIButton)m_uiPanel.GetObject("my_opbtn", UIObject.UIObjectType.Button);

        m_leftImg = (UIImage)m_uiPanel.GetObject("left_img", UIObject.UIObjectType.Image);
        m_rightImg = (UIImage)m_uiPanel.GetObject("right_img", UIObject.UIObjectType.Image);
        m_timeEndTxt = (UIText)m_uiPanel.GetObject("timeend_text", UIObject.UIObjectType.Text);
        m_starList = (UIList)m_uiPanel.GetObject("star_list", UIObject.UIObjectType.List);
        m_ruqinInfoList = (UIList)m_uiPanel.GetObject("ruqininfo_list", UIObject.UIObjectType.List);
        // Turns on page mode for star_list, whose lines are the pages that ShowStarList builds.
        m_starList.m_Scroll.m_bPageMode = true;
        // Seeding with the current server time keeps the first OnUpdate delta near zero, instead
        // of adding the full current time to every row timer.
        m_lastFamePan = RoleInfo.getServerTimeNow();
    }

    /// <summary>
    /// Runs each frame. It picks which paging arrows show from the scroll position, advances the
    /// row timers, and writes the countdown text for the current battleType.
    /// </summary>
    internal override void OnUpdate()
    {
        // Arrow choice: with zero or one line both arrows are hidden. Otherwise a slider at 0
        // shows only the right arrow, a slider at m_fSliderMax shows only the left arrow, and
        // anything in between shows both.
        if (m_starList.m_ListElement.Count <= 1)
        {
            m_leftImg.SetVisible(false);
            m_rightImg.SetVisible(false);
        }
        else if (m_starList.m_Scroll.m_fSlider >= m_starList.m_Scroll.m_fSliderMax)
        {//放到最后一个
            m_leftImg.SetVisible(true);
            m_rightImg.SetVisible(false);
        }
        else if (m_starList.m_Scroll.m_fSlider <= 0)
        {
            m_leftImg.SetVisible(false);
            m_rightImg.SetVisible(true);
        }
        else
        {
            m_leftImg.SetVisible(true);
            m_rightImg.SetVisible(true);
        }

        double curTime = RoleInfo.getServerTimeNow();
        for (int i = 0; i < m_timeTexts.Count; i++)
        {
            // Adds the server time elapsed since the last frame. The uint cast drops the fraction,
            // so a delta of 2.7 adds 2.
            m_timeTexts[i].m_time += (uint)(curTime - m_lastFamePan);
            m_timeTexts[i].m_text.SetText(GameCommon.ChangeTime(m_timeTexts[i].m_time));
        }
        // Stored after the loop so every row gets the same delta this frame.
        m_lastFamePan = curTime;
        //time
        int fbTime = ((int)(GuildFightManager.m_FbBaseInfo.nextTime) - (int)curTime);

        // Shown by default, and hidden again only by the branches that have nothing to count down.
        m_timeEndTxt.SetVisible(true);
        m_uiPanel.SetObjectVisible("time_bgimg", true);

        // Once nextTime has passed, only battleType 3 keeps a text, the GUILD_OTHERGUILDFIGHTING
        // string. Every other type hides the countdown and its background.
        if (fbTime < 0)
        {
            if (GuildFightManager.m_FbBaseInfo.battleType == 3)
            {
                m_timeEndTxt.SetText(StringManager.GetString("GUILD_OTHERGUILDFIGHTING"));
            }
            else
            {
                m_timeEndTxt.SetVisible(false);
                m_uiPanel.SetObjectVisible("time_bgimg", false);
            }
        }
        else
        {
            // While time is left, battleTypes 1, 2, 3 and 0 each put their own label before the
            // formatted time, with the colour tag #C#c00ff00 between them. Any other type hides
            // the countdown.
            if (GuildFightManager.m_FbBaseInfo.battleType == 1)
            {
                if (fbTime >= 0)
                {
                    m_timeEndTxt.SetText(StringManager.GetString("GUILD_BAOMINGEND") + "#C#c00ff00" + GameCommon.GetTimeStringByNum2(fbTime));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 2)
            {
                if (fbTime >= 0)
                {
                    m_timeEndTxt.SetText(StringManager.GetString("GUILD_FIGHTZHUNBEI") + "#C#c00ff00" + GameCommon.GetTimeStringByNum2(fbTime));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 3)
            {
                if (fbTime >= 0)
                {
                    m_timeEndTxt.SetText(StringManager.GetString("GUILD_FIGHTINGEND") + "#C#c00ff00" + GameCommon.GetTimeStringByNum2(fbTime));
                }
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == 0)
            {
                if (fbTime >= 0)
                {
                    m_timeEndTxt.SetText(StringManager.GetString("GUILD_QUQINANDZL") + "#C#c00ff00" + GameCommon.GetTimeStringByNum2(fbTime));
                }
                else
                {
                    m_timeEndTxt.SetVisible(false);
                    m_uiPanel.SetObjectVisible("time_bgimg", false);
                }
            }
            else
            {
                m_timeEndTxt.SetVisible(false);
                m_uiPanel.SetObjectVisible("time_bgimg", false);
            }
        }
    }

    /// <summary>
    /// Releases the panel created in OnCreate.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Fills the header from GuildFightManager.GetZlStarInfo. If a star is returned, it shows that
    /// star's owner name and icon plus a button that opens the ZhanLing UI, and sets RQ_ZL. If none
    /// is returned, it sets RQ_UNZL, hides the header and lists one row with a running timer for
    /// each RuqingData entry.
    /// </summary>
    internal void ShowRuQinTimeUI(bool isUpdateStar = true)
    {
        var starNode = GuildFightManager.GetZlStarInfo();
        // Cleared in both branches so OnUpdate no longer ticks rows from an earlier fill; only the
        // RQ_UNZL branch adds new ones.
        m_timeTexts.Clear();
        if (starNode != null)
        {
            m_noZlStarTip.SetVisible(false);
            m_ruqinInfoList.Clear();
            m_myStarName.SetVisible(true);
            m_stateImg.SetVisible(true);
            m_myStar.SetVisible(true);
            m_myStarName.SetText(starNode.ZhanlingfacName + ":");
            m_stateImg.Load("jtz_yizhanling", false);
            m_myOpBtn.SetVisible(true);
            // The GetBaseData result is used without a null check, so the define id must exist in
            // GuildFightConfig.
            GuildFightConfig.StarBase starBase = GuildFightConfig.GetBaseData(starNode.defineid);
            m_myStar.Load(starBase.m_iconStr, false);
            m_myOpBtn.Load("jtz_wz_chakan", "jtz_wz_chakan", "jtz_wz_chakan");
            m_myOpBtn.m_pCallBack = OnGoToLd;
            m_MyState = MyState.RQ_ZL;
        }
        else
        {
            m_MyState = MyState.RQ_UNZL;
            m_ruqinInfoList.Clear();
            m_myStarName.SetVisible(false);
            m_stateImg.SetVisible(false);
            m_myStar.SetVisible(false);
            m_myOpBtn.SetVisible(false);
            m_noZlStarTip.SetVisible(false);
            UIObjectCollection uiList = null;
            List<TempRewardType> tempList = new List<TempRewardType>();
            // An empty RuqingData gets a single line of template 1 instead of timer rows.
            if (GuildFightManager.m_FbBaseInfo.RuqingData.Count <= 0)
            {
                uiList = m_ruqinInfoList.AddLine(1).m_Collection;
            }
            else
            {
                for (int i = 0; i < GuildFightManager.m_FbBaseInfo.RuqingData.Count; i++)
                {
                    var ruqinData = GuildFightManager.m_FbBaseInfo.RuqingData[i];
                    GuildFightConfig.StarBase starBase = GuildFightConfig.GetBaseData(ruqinData.defineid);
                    // Each entry gets a template 0 line. Its timer starts at ruqinData.Time, and
                    // OnUpdate counts it upward from there.
                    uiList = m_ruqinInfoList.AddLine(0).m_Collection;
                    UIText yiruqinTxt = (UIText)uiList.GetObject("yiqinru_txt", UIObject.UIObjectType.Text);
                    UIText ruqinTimeTxt = (UIText)uiList.GetObject("ruqintime", UIObject.UIObjectType.Text);
                    yiruqinTxt.SetText(string.Format(StringManager.GetString("GUILD_YIRUQIN"), starBase.m_name));
                    ruqinTimeTxt.SetText(GameCommon.ChangeTime(ruqinData.Time));
                    TimeText textNode = new TimeText();
                    textNode.m_text = ruqinTimeTxt;
                    textNode.m_time = ruqinData.Time;
                    m_timeTexts.Add(textNode);
                    // Only entries with a nonzero encNum are collected into tempList.
                    if (ruqinData.encNum != 0)
                    {
                        TempRewardType tempData = new TempRewardType();
                        tempData.m_encNum = ruqinData.encNum;
                        tempData.m_starId = ruqinData.defineid;
                        tempList.Add(tempData);
                    }
                }
            }
            // Resized after all lines are added, in both the empty and the filled case.
            m_ruqinInfoList.AdjustSize();
        }
        // Passing false refreshes only the header and keeps the existing star nodes, whose
        // highlights were computed under the previous m_MyState.
        if (isUpdateStar)
        {
            ShowStarList();
        }
    }

    /// <summary>
    /// Fills the header from Enroll_defineid. Zero shows the unregistered text and icon with no
    /// button (ZD_UNBM). A nonzero id with encType 2 hides the header and shows the nozl tip. Any
    /// other case shows the registered star and a button that calls OnGoToFight (ZD_BM).
    /// </summary>
    internal void ShowZbFightUI(bool isUpdateStar = true)
    {
        m_ruqinInfoList.Clear();
        m_myStarName.SetVisible(true);
        m_stateImg.SetVisible(true);
        m_myStar.SetVisible(true);
        // The button is shown here and then hidden again by the branches that have no action for
        // it.
        m_myOpBtn.SetVisible(true);
        m_noZlStarTip.SetVisible(false);
        if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == 0)
        {
            m_myStarName.SetText(StringManager.GetString("GUILD_WEIBAOMING"));
            m_stateImg.Load("jtz_weibaoming", false);
            m_myStar.Load("jtz_xinxikuangwenhao", false);
            m_myOpBtn.SetVisible(false);
            m_MyState = MyState.ZD_UNBM;
        }
        else
        {
            // This branch does not assign m_MyState, so ShowStarList highlights according to
            // whatever state was set before.
            if (GuildFightManager.m_FbBaseInfo.encType == 2)
            {//无人入侵
                m_myStarName.SetVisible(false);
                m_stateImg.SetVisible(false);
                m_myStar.SetVisible(false);
                m_myOpBtn.SetVisible(false);
                m_noZlStarTip.SetVisible(true);
            }
            else
            {
                GuildFightConfig.StarBase starBase = GuildFightConfig.GetBaseData(GuildFightManager.m_FbBaseInfo.Enroll_defineid);
                m_myStarName.SetText(starBase.m_name + ":");
                m_stateImg.Load("jtz_yibaoming", false);
                m_myOpBtn.SetVisible(true);
                m_myStar.Load(starBase.m_iconStr, false);
                m_myOpBtn.Load("jtz_wz_qianwangzhandou", "jtz_wz_qianwangzhandou", "jtz_wz_qianwangzhandou");
                // m_pCallBack is reassigned on every fill, since the same button serves a
                // different action in each header layout.
                m_myOpBtn.m_pCallBack = OnGoToFight;
                m_MyState = MyState.ZD_BM;
            }
        }
        if (isUpdateStar)
        {
            ShowStarList();
        }
    }

    /// <summary>
    /// Header for the application step. With no registered star it shows GUILD_WU and, for members
    /// other than Master and ViceMaster, a notify button. With a registered star it shows that star
    /// and a button that requests its details (BM_BM).
    /// </summary>
    internal void ShowBaoMingUI(bool isUpdateStar = true)
    {
        m_ruqinInfoList.Clear();
        m_myStarName.SetVisible(true);
        m_stateImg.SetVisible(true);
        m_myStar.SetVisible(true);
        m_myOpBtn.SetVisible(true);
        m_noZlStarTip.SetVisible(true);
        m_noZlStarTip.SetVisible(false);
        // Maps Enroll_defineid to m_curBmState: 0 gives UN_APPLY, and any other id gives APPLIED.
        if (GuildFightManager.m_FbBaseInfo.Enroll_defineid != 0)
        {
            m_curBmState = BaoMState.APPLIED;
        }
        else
        {
            m_curBmState = BaoMState.UN_APPLY;
        }
        if (m_curBmState == BaoMState.UN_APPLY)
        {
            m_myStarName.SetText(StringManager.GetString("GUILD_WU"));
            m_stateImg.Load("jtz_weibaoming", false);
            m_myStar.Load("jtz_xinxikuangwenhao", false);
            // Master and ViceMaster get no button here. Everyone else gets the notify button while
            // tonzhi is true, or the other image with no callback while it is false.
            if (GuildManager.m_Position == GuildManager.PositionType.Master ||
                GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
            {
                m_myOpBtn.SetVisible(false);
            }
            else
            {
                m_myOpBtn.SetVisible(true);
                if (GuildFightManager.m_FbBaseInfo.tonzhi)
                {
                    m_myOpBtn.Load("jtz_wz_tongzhijuntuan", "jtz_wz_tongzhijuntuan", "jtz_wz_tongzhijuntuan");
                    // OnTongZhiBack later switches the button to the same no-callback state as the
                    // false branch.
                    m_myOpBtn.m_pCallBack = OnClickNoticeGuild;
                }
                else
                {
                    m_myOpBtn.Load("jtz_wz_yitongzhi", "jtz_wz_yitongzhi", "jtz_wz_yitongzhi");
                    m_myOpBtn.m_pCallBack = null;
                }
            }
            m_MyState = MyState.BM_UNBM;
        }
        else
        {
            GuildFightConfig.StarBase starBase = GuildFightConfig.GetBaseData(GuildFightManager.m_FbBaseInfo.Enroll_defineid);
            m_myStar.Load(starBase.m_iconStr, false);
            m_myStarName.SetText(starBase.m_name + ":");
            m_stateImg.Load("jtz_yibaoming", false);
            m_myOpBtn.SetVisible(true);
            m_myOpBtn.Load("jtz_wz_chakan", "jtz_wz_chakan", "jtz_wz_chakan");
            // OnCheckOurStar sends the same details request that OnOpenBaoMing sends for a clicked
            // star while battleType is 1.
            m_myOpBtn.m_pCallBack = OnCheckOurStar;
            m_MyState = MyState.BM_BM;
        }
        if (isUpdateStar)
        {
            ShowStarList();
        }
    }

    /// <summary>
    /// Rebuilds the star pages from m_FbBaseInfo.list. Lines alternate between template 0 and
    /// template 1, and each line is filled slot by slot (star_icon0, star_icon1, and so on) until a
    /// slot name is not found. Slots past the end of the list are hidden. For example, with seven
    /// stars and four slots per template, line one holds indices 0 to 3. Line two holds 4 to 6 and
    /// hides its fourth slot, after which idx is 8 and the loop stops.
    /// </summary>
    void ShowStarList()
    {
        m_starList.Clear();
        m_StarNodeList.Clear();
        var fbStarBases = GuildFightManager.m_FbBaseInfo.list;

        int fbMaxCount = fbStarBases.Count;
        int idx = 0;
        int page = 0;
        // An empty list adds no lines. Each template needs at least a star_icon0 slot, since idx
        // only advances past a slot that exists.
        while (idx <= fbMaxCount - 1)
        {
            // page is tested before it is incremented, so the first line uses template 0 and gets
            // m_page 1.
            if (page % 2 == 0)//有菜单栏
            {
                page++;
                var uiList = m_starList.AddLine(0).m_Collection;
                for (int i = 0; ; i++)
                {
                    StarNode node = new StarNode();
                    node.m_icon = (UIIcon)uiList.GetObject("star_icon" + i, UIObject.UIObjectType.Icon);
                    node.m_starName = (UIText)uiList.GetObject("starname" + i, UIObject.UIObjectType.Text);
                    node.m_condition = (UIText)uiList.GetObject("con_text" + i, UIObject.UIObjectType.Text);
                    node.m_guildName = (UIText)uiList.GetObject("guildname" + i, UIObject.UIObjectType.Text);
                    node.m_starBg = (UIImage)uiList.GetObject("my_xiaoxingqiu" + i, UIObject.UIObjectType.Image);
                    node.m_guildIcon = (UIIcon)uiList.GetObject("zjt_biaozhi" + i, UIObject.UIObjectType.Icon);
                    node.m_yiRuQinImg = (UIImage)uiList.GetObject("my_yiruqin" + i, UIObject.UIObjectType.Image);
                    node.m_myStarEfc = (UIObject3D)uiList.GetObject("xingqiutexiao" + i, UIObject.UIObjectType.Object3D);
                    node.m_idx = idx;
                    node.m_page = page;
                    // A missing star_icon slot marks the end of this line, and the node built for
                    // it is dropped.
                    if (node.m_icon == null)
                    {
                        break;
                    }
                    // Hidden slots still advance idx but are not added to m_StarNodeList.
                    if (idx > fbMaxCount - 1)
                    {
                        node.m_icon.SetVisible(false);
                        node.m_starName.SetVisible(false);
                        node.m_condition.SetVisible(false);
                        node.m_guildName.SetVisible(false);
                        node.m_starBg.SetVisible(false);
                        node.m_guildIcon.SetVisible(false);
                        node.m_yiRuQinImg.SetVisible(false);
                        node.m_myStarEfc.SetVisible(false);
                    }
                    else
                    {
                        var starBase = GuildFightConfig.GetBaseData(fbStarBases[idx].defineid);
                        var fbStarBase = fbStarBases[idx];
                        node.m_myStarEfc.SetVisible(false);
                        node.m_yiRuQinImg.SetVisible(false);
                        node.m_defineId = fbStarBases[idx].defineid;
                        node.m_starName.SetText(starBase.m_name);
                        node.m_guildName.SetText(fbStarBases[idx].ZhanlingfacName);
                        node.m_icon.Load(starBase.m_iconStr);
                        // The highlight effect marks the guild's own star. BM_BM and ZD_BM
                        // highlight the registered star, RQ_ZL the occupied star, and RQ_UNZL
                        // every star for which IsRuQin is true; ZD_UNBM and BM_UNBM leave every
                        // effect off.
                        if (m_MyState == MyState.BM_BM)
                        {
                            if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.ZD_BM)
                        {
                            if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.RQ_ZL)
                        {
                            var starNode = GuildFightManager.GetZlStarInfo();
                            if (starNode != null && starNode.defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.RQ_UNZL)
                        {
                            if (GuildFightManager.IsRuQin(starBase.m_defineid))
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        // A star counts as occupied only when Type is 1 and an owner name is set.
                        // It then shows GUILD_BEIZHANLING and the owner's badge; otherwise it
                        // shows the GUILD_FBLVLIMIT text with facLevelLimit.
                        if (fbStarBases[idx].Type == 1
                            && fbStarBases[idx].ZhanlingfacName != "")
                        {
                            node.m_condition.SetText(string.Format(StringManager.GetString("GUILD_BEIZHANLING")));
                            node.m_icon.SetVisible(true);
                            node.m_starBg.Load("jtz_xingqiumingcheng1", false);
                            // The badge comes from ZhanlingFacIcon by integer division by 100: 305
                            // / 100 is 3, which loads zjt_biaozhi2. Quotients outside 1 to 5 load
                            // no badge.
                            switch (fbStarBases[idx].ZhanlingFacIcon / 100)
                            {
                                case 1:
                                    node.m_guildIcon.Load("zjt_biaozhi0");
                                    break;
                                case 2:
                                    node.m_guildIcon.Load("zjt_biaozhi1");
                                    break;
                                case 3:
                                    node.m_guildIcon.Load("zjt_biaozhi2");
                                    break;
                                case 4:
                                    node.m_guildIcon.Load("zjt_biaozhi3");
                                    break;
                                case 5:
                                    node.m_guildIcon.Load("zjt_biaozhi4");
                                    break;
                            }
                            // Stars that have an entry from GetRuQinData also show the yiruqin
                            // image.
                            if (GuildFightManager.GetRuQinData(fbStarBases[idx].defineid) != null)
                            {
                                node.m_yiRuQinImg.SetVisible(true);
                            }
                        }
                        else
                        {
                            node.m_starBg.Load("jtz_xingqiumingcheng0", false);
                            node.m_guildIcon.SetVisible(false);
                            node.m_condition.SetText(string.Format(StringManager.GetString("GUILD_FBLVLIMIT"), fbStarBases[idx].facLevelLimit));
                        }
                        // starBase and fbStarBase are declared inside the loop body, so each
                        // lambda captures the values for its own slot rather than the last one.
                        node.m_icon.m_pCallBack = () =>
                        {
                            OnOpenBaoMing(starBase, fbStarBase);
                        };
                        node.m_myStarEfc.m_pCallBack = () =>
                        {
                            OnOpenBaoMing(starBase, fbStarBase);
                        };
                        m_StarNodeList.Add(node);
                    }
                    idx++;
                }
            }
            else
            {
                // Fills slots the same way as the template 0 branch. In the occupied case it
                // differs: it makes the guild icon visible and loads no star background.
                page++;
                var uiList = m_starList.AddLine(1).m_Collection;
                for (int i = 0; ; i++)
                {
                    StarNode node = new StarNode();
                    node.m_icon = (UIIcon)uiList.GetObject("star_icon" + i, UIObject.UIObjectType.Icon);
                    node.m_starName = (UIText)uiList.GetObject("starname" + i, UIObject.UIObjectType.Text);
                    node.m_condition = (UIText)uiList.GetObject("con_text" + i, UIObject.UIObjectType.Text);
                    node.m_guildName = (UIText)uiList.GetObject("guildname" + i, UIObject.UIObjectType.Text);
                    node.m_starBg = (UIImage)uiList.GetObject("my_xiaoxingqiu" + i, UIObject.UIObjectType.Image);
                    node.m_guildIcon = (UIIcon)uiList.GetObject("zjt_biaozhi" + i, UIObject.UIObjectType.Icon);
                    node.m_yiRuQinImg = (UIImage)uiList.GetObject("my_yiruqin" + i, UIObject.UIObjectType.Image);
                    node.m_myStarEfc = (UIObject3D)uiList.GetObject("xingqiutexiao" + i, UIObject.UIObjectType.Object3D);
                    node.m_idx = idx;
                    node.m_page = page;
                    if (node.m_icon == null)
                    {
                        break;
                    }
                    if (idx > fbMaxCount - 1)
                    {
                        node.m_icon.SetVisible(false);
                        node.m_starName.SetVisible(false);
                        node.m_condition.SetVisible(false);
                        node.m_guildName.SetVisible(false);
                        node.m_starBg.SetVisible(false);
                        node.m_guildIcon.SetVisible(false);
                        node.m_yiRuQinImg.SetVisible(false);
                        node.m_myStarEfc.SetVisible(false);
                    }
                    else
                    {
                        var starBase = GuildFightConfig.GetBaseData(fbStarBases[idx].defineid);
                        var fbStarBase = fbStarBases[idx];
                        node.m_myStarEfc.SetVisible(false);
                        node.m_yiRuQinImg.SetVisible(false);
                        node.m_defineId = fbStarBases[idx].defineid;
                        node.m_starName.SetText(starBase.m_name);
                        node.m_guildName.SetText(fbStarBases[idx].ZhanlingfacName);
                        node.m_icon.Load(starBase.m_iconStr);
                        if (m_MyState == MyState.BM_BM)
                        {
                            if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.ZD_BM)
                        {
                            if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.RQ_ZL)
                        {
                            var starNode = GuildFightManager.GetZlStarInfo();
                            if (starNode != null && starNode.defineid == starBase.m_defineid)
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        else if (m_MyState == MyState.RQ_UNZL)
                        {
                            if (GuildFightManager.IsRuQin(starBase.m_defineid))
                            {
                                node.m_myStarEfc.SetVisible(true);
                            }
                        }
                        if (fbStarBases[idx].Type == 1
                            && fbStarBases[idx].ZhanlingfacName != "")
                        {
                            node.m_condition.SetText(string.Format(StringManager.GetString("GUILD_BEIZHANLING")));
                            node.m_guildIcon.SetVisible(true);
                            switch (fbStarBases[idx].ZhanlingFacIcon / 100)
                            {
                                case 1:
                                    node.m_guildIcon.Load("zjt_biaozhi0");
                                    break;
                                case 2:
                                    node.m_guildIcon.Load("zjt_biaozhi1");
                                    break;
                                case 3:
                                    node.m_guildIcon.Load("zjt_biaozhi2");
                                    break;
                                case 4:
                                    node.m_guildIcon.Load("zjt_biaozhi3");
                                    break;
                                case 5:
                                    node.m_guildIcon.Load("zjt_biaozhi4");
                                    break;
                            }
                            if (GuildFightManager.GetRuQinData(fbStarBases[idx].defineid) != null)
                            {
                                node.m_yiRuQinImg.SetVisible(true);
                            }
                        }
                        else
                        {
                            node.m_starBg.Load("jtz_xingqiumingcheng0", false);
                            node.m_guildIcon.SetVisible(false);
                            node.m_condition.SetText(string.Format(StringManager.GetString("GUILD_FBLVLIMIT"), fbStarBases[idx].facLevelLimit));
                        }
                        // As above, each closure keeps the starBase and fbStarBase of its own
                        // slot.
                        node.m_icon.m_pCallBack = () =>
                        {
                            OnOpenBaoMing(starBase, fbStarBase);
                        };
                        node.m_myStarEfc.m_pCallBack = () =>
                        {
                            OnOpenBaoMing(starBase, fbStarBase);
                        };
                        m_StarNodeList.Add(node);
                    }
                    idx++;
                }
            }
        }
        // Sizes the list to the lines just added.
        m_starList.AdjustSize();
    }

    /// <summary>
    /// Marks the first node whose define id equals uid with the yiruqin image and the effect. Later
    /// nodes with the same id, and stars without a node, are left as they are.
    /// </summary>
    internal void UpdateRuQinStar(uint uid)
    {
        for (int i = 0; i < m_StarNodeList.Count; i++)
        {
            if (m_StarNodeList[i].m_defineId == uid)
            {
                m_StarNodeList[i].m_yiRuQinImg.SetVisible(true);
                m_StarNodeList[i].m_myStarEfc.SetVisible(true);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the fight UI only when a star is registered. With Enroll_defineid 0 it shows the
    /// GUILD_NOTBAOMING tip instead.
    /// </summary>
    void OnGoToFight()
    {
        if (GuildFightManager.m_FbBaseInfo.Enroll_defineid != 0)
        {
            GuildFightManager.OpenFightUI();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_NOTBAOMING"), 2f, false);
        }
    }

    void OnGoToLd()
    {
        GuildFightManager.OpenZhanLingUI();
    }

    /// <summary>
    /// Sends a details request for the registered star.
    /// </summary>
    void OnCheckOurStar()
    {
        CS_FB_GetOneStarInfo tempQs = new CS_FB_GetOneStarInfo();
        tempQs.define = GuildFightManager.m_FbBaseInfo.Enroll_defineid;
        Network.Send(tempQs);
    }

    /// <summary>
    /// Sends the notify request with no fields set. The button changes only once OnTongZhiBack is
    /// called.
    /// </summary>
    void OnClickNoticeGuild()
    {
        CS_FB_TongZhiEnroll tempQs = new CS_FB_TongZhiEnroll();
        Network.Send(tempQs);
    }

    /// <summary>
    /// Handles a star click, testing conditions in order. RQ_UNZL with a nonzero encType and
    /// battleType 0 opens GuildRuqin for the star. RQ_ZL with battleType 0 goes to OnGoToLd, but
    /// only for the occupied star. battleType 1 requests the star's details. Otherwise, only ZD_BM
    /// on the registered star goes to OnGoToFight. For example, RQ_UNZL with encType 0 and
    /// battleType 0 fails every test and does nothing.
    /// </summary>
    void OnOpenBaoMing(GuildFightConfig.StarBase starBase, FB_StarBase fbStarBase)
    {
        if (m_MyState == MyState.RQ_UNZL && GuildFightManager.m_FbBaseInfo.encType != 0
            && GuildFightManager.m_FbBaseInfo.battleType == 0)
        {
            GuildRuqin.Instance(true).ShowUI(starBase, fbStarBase);
        }
        else if (m_MyState == MyState.RQ_ZL && GuildFightManager.m_FbBaseInfo.battleType == 0)
        {
            var starNode = GuildFightManager.GetZlStarInfo();
            if (starNode != null && starNode.defineid == starBase.m_defineid)
            {
                OnGoToLd();//跳转到指挥部
            }
        }
        else if (GuildFightManager.m_FbBaseInfo.battleType == 1)
        {
            CS_FB_GetOneStarInfo tempQs = new CS_FB_GetOneStarInfo();
            tempQs.define = starBase.m_defineid;
            Network.Send(tempQs);
        }
        else
        {
            if (m_MyState == MyState.ZD_BM)
            {
                if (GuildFightManager.m_FbBaseInfo.Enroll_defineid == starBase.m_defineid)
                {
                    OnGoToFight();//跳转到战斗
                }
            }
        }
    }

    /// <summary>
    /// Puts the button into the state used when tonzhi is false: the other image and no callback,
    /// so a press does nothing.
    /// </summary>
    internal void OnTongZhiBack()
    {
        m_myOpBtn.Load("jtz_wz_yitongzhi", "jtz_wz_yitongzhi", "jtz_wz_yitongzhi");
        m_myOpBtn.m_pCallBack = null;
    }

    /// <summary>
    /// Moves the highlight to the star with define id uid. Every node whose id matches gets the
    /// effect and every other node loses it, so an id with no node turns all effects off.
    /// </summary>
    internal void OnBaoMingBack(uint uid)
    {
        for (int i = 0; i < m_StarNodeList.Count; i++)
        {
            if (m_StarNodeList[i].m_defineId == uid)
            {
                m_StarNodeList[i].m_myStarEfc.SetVisible(true);
            }
            else
            {
                m_StarNodeList[i].m_myStarEfc.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Closes this UI through the base class.
    /// </summary>
    void OnClickClose()
    {
        Close(true);
    }

    /// <summary>
    /// Clears the game UIs with GameUIManager.Clear(null) and then shows the main UI.
    /// </summary>
    void OnButtonBackMain()
    {
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }
}
