/*
 * Drives the boss activity panel: it registers four server replies, builds the panel, and renders
 * the state held in the shared ActivityManage.m_NianShouSendData object, which both this panel and
 * the reply handlers read and write. While the boss level is zero the panel shows opening times;
 * once it is above zero it shows fight counts, the bought damage bonus and the boss HP bar.
 * OnUpdate polls the server every 150 frames with the current boss level and re-applies the
 * matching layout each frame. Buying fights or the damage item opens a confirm panel, and the
 * reply handler updates the shared counters, closes that panel and refreshes the page.
 */
using System;
using System.Text;

class ActivityNianshou:IGameUI<ActivityNianshou>
{
    override protected void OnCreate()
    {
        Network.Register((ushort)PROTOCAL.SC_NIANSHOU_UPDATE, OnUpdateNianShouUpdate);
        Network.Register((ushort)PROTOCAL.SC_NIANSHOU_GETSORT, OnUpdateNianShouGetSort);
        Network.Register((ushort)PROTOCAL.SC_NIANSHOU_BUY_COUNT, OnUpdateNianShouBuyCount);
        Network.Register((ushort)PROTOCAL.SC_NIANSHOU_BUYATTR, OnUpdateNianShouBuyAttr);
        
        // Every object name fetched below must exist in this layout file; the text and progress
        // widgets are cached in fields because refreshPage and OnUpdateNianShouUpdate both write
        // to them.
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityNianshou.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);
        m_button_Paihang = (UIButton)m_uiPanel.GetObject("button_Paihang", UIObject.UIObjectType.Button);
        m_button_Paihang.m_bSendingMarker = true;
        m_button_Paihang.m_pCallBack = delegate() { OnBtnPaihang(); };
        m_button_Bianpao = (UIButton)m_uiPanel.GetObject("button_Bianpao", UIObject.UIObjectType.Button);
        m_button_Bianpao.m_pCallBack = delegate() { OnBtnBianpao(); };

        m_text_BossName = (UIText)m_uiPanel.GetObject("text_BossName", UIObject.UIObjectType.Text);
        m_text_BossLv = (UIText)m_uiPanel.GetObject("text_BossLv", UIObject.UIObjectType.Text);
        m_text_BossHPProgress = (UIText)m_uiPanel.GetObject("text_BossHPProgress", UIObject.UIObjectType.Text);
        m_BossHPprogress = (UIProgress)m_uiPanel.GetObject("BossHPprogress", UIObject.UIObjectType.Progress);

        // Requests the current boss state right away when the shared data is present; the reply goes
        // to OnUpdateNianShouUpdate, which was registered above, before this send.
        if (ActivityManage.m_NianShouSendData != null)
        {
            CS_NianShou_Update SendData = new CS_NianShou_Update();
            SendData.BossLevel = ActivityManage.m_NianShouSendData.BossLevel;
            Network.Send(SendData);
        }

        UIButton button_help = (UIButton)m_uiPanel.GetObject("button_help", UIObject.UIObjectType.Button);
        button_help.m_pCallBack = delegate() { OnBtnHelp(); };
        
        // refreshPage returns at once when the shared data is null, so the panel keeps its layout
        // defaults until data exists.
        refreshPage();
    }

    internal void setRedImg(UIImage red_Img)
    {
        this.m_red_Img = red_Img;
    }

    /// <summary>
    /// Shows the red marker only while the boss is active (level above zero) and fewer fights were
    /// used today than the free count; bought fights are not part of this test.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        // Does nothing until setRedImg has supplied the image.
        if (this.m_red_Img == null)
        {
            return;
        }

        if (ActivityManage.m_NianShouSendData.BossLevel > 0 && ActivityManage.m_NianShouSendData.TodayFightCount < ActivityManage.m_NianShouSendData.FreeFightCount)
        {
            this.m_red_Img.SetVisible(true);
        }
        else
            this.m_red_Img.SetVisible(false);
    }

    /// <summary>
    /// Redraws the page from the shared data; called from OnCreate and after each purchase reply so
    /// that new counts and costs appear.
    /// </summary>
    internal void refreshPage()  
    {
        if (ActivityManage.m_NianShouSendData == null)
        {
            return;
        }

        // A boss level of zero marks the activity as not yet started.
        if (ActivityManage.m_NianShouSendData.BossLevel == 0)
        {
            //战斗前
            beforeFight();
        }
        else
        {
            //战斗时  
            canFight();
        }

        // Remaining fights are free plus bought minus used, e.g. 3 free + 2 bought - 4 used = 1
        // left out of a total of 5.
        uint TimesSurplus = ActivityManage.m_NianShouSendData.FreeFightCount + ActivityManage.m_NianShouSendData.TodayBuyFightCount - ActivityManage.m_NianShouSendData.TodayFightCount;
        uint TimesTotal = ActivityManage.m_NianShouSendData.FreeFightCount + ActivityManage.m_NianShouSendData.TodayBuyFightCount;
        UIButton button_Fight = (UIButton)m_uiPanel.GetObject("button_Fight", UIObject.UIObjectType.Button);
        // State 2 is the state the firecracker button also gets when its purchases run out; here
        // it is set once no fights remain.
        if(TimesSurplus == 0)
        {
            button_Fight.SetState(2);
        }
        else if (button_Fight.GetState() == 2)
        {
            button_Fight.SetState(0);
        }

        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
        // The activity start and end are server timestamps, converted to DateTime before
        // formatting.
        DateTime BeginTime = RoleInfo.getServerTimeDateTime(ActivityManage.m_NianShouSendData.AvtStatTime);
        DateTime EndTime = RoleInfo.getServerTimeDateTime(ActivityManage.m_NianShouSendData.AvtEndTime);

        string BeginTimeStr = GameCommon.ChangeDateTimeToString(BeginTime);
        if (BeginTime.ToString("HH") == "00")
        {
            BeginTime = RoleInfo.getServerTimeDateTime(ActivityManage.m_NianShouSendData.AvtStatTime);
            BeginTimeStr = GameCommon.ChangeDateTimeToString(BeginTime);
        }
        text_Time_1.SetText(BeginTimeStr);
        string EndTimeStr = GameCommon.ChangeDateTimeToString(EndTime);
        if (EndTime.ToString("HH") == "00")
        {
            EndTime = RoleInfo.getServerTimeDateTime(ActivityManage.m_NianShouSendData.AvtEndTime);
            EndTimeStr = GameCommon.ChangeDateTimeToString(EndTime);
        }
        text_Time_2.SetText(EndTimeStr);

        m_text_BossName.SetText(ActivityManage.m_NianShouSendData.BossName);
        m_text_BossLv.SetText(ActivityManage.m_NianShouSendData.BossLevel.ToString());
        
        // BossHP is scaled by 10000 for the bar and by 100 for the label, e.g. 7550 shows "75.5%"
        // and a bar value of 0.755; OnUpdateNianShouUpdate uses the same scaling.
        float TempText = ActivityManage.m_NianShouSendData.BossHP;
        m_text_BossHPProgress.SetText(((float)(TempText / 100)).ToString() + "%");
        m_BossHPprogress.SetValue(TempText / 10000);
    }

    /// <summary>
    /// Shows the two opening-time strings from timeStrList, so that list needs at least two
    /// entries, and hides the fight controls; canFight sets the same objects the other way round.
    /// </summary>
    private void beforeFight()
    {
        UIText text_OpenTime_1 = (UIText)m_uiPanel.GetObject("text_OpenTime_1", UIObject.UIObjectType.Text);
        UIText text_OpenTime_2 = (UIText)m_uiPanel.GetObject("text_OpenTime_2", UIObject.UIObjectType.Text);
        text_OpenTime_1.SetText(ActivityManage.m_NianShouSendData.timeStrList[0].ToString());
        text_OpenTime_2.SetText(ActivityManage.m_NianShouSendData.timeStrList[1].ToString());

        m_uiPanel.SetObjectVisible("text_AwardInfo", true);
        m_uiPanel.SetObjectVisible("text_OpenTimeInfo", true);
        m_uiPanel.SetObjectVisible("text_OpenTime_1", true);
        m_uiPanel.SetObjectVisible("text_OpenTime_2", true);
        m_uiPanel.SetObjectVisible("nianshou_tiaozhanxx", true);
        m_uiPanel.SetObjectVisible("text_AddDammage", false);
        m_uiPanel.SetObjectVisible("button_Bianpao", false);
        m_uiPanel.SetObjectVisible("text_Bianpao", false);
        m_uiPanel.SetObjectVisible("button_Fight", false);
        m_uiPanel.SetObjectVisible("text_Fight", false);
        m_uiPanel.SetObjectVisible("text_FightNum", false);
        m_uiPanel.SetObjectVisible("text_dianBianpao", false);
        m_uiPanel.SetObjectVisible("text_BossLv", false);
        m_uiPanel.SetObjectVisible("nianshou_lv", false);
        m_uiPanel.SetObjectVisible("BossHPprogress", false);
        m_uiPanel.SetObjectVisible("text_BossHPProgress", false);
        m_uiPanel.SetObjectVisible("text_BuyBianpaoCount", false);
        m_uiPanel.SetObjectVisible("text_BuyBianpaoCost", false);
        m_uiPanel.SetObjectVisible("zuanshi", false);
    }

    /// <summary>
    /// Fills the fight-time widgets from the shared data; it runs from refreshPage and again every
    /// frame through JudgeCanFight.
    /// </summary>
    private void canFight()
    {
        UIText text_FightNum = (UIText)m_uiPanel.GetObject("text_FightNum", UIObject.UIObjectType.Text);
        uint TimesSurplus = ActivityManage.m_NianShouSendData.FreeFightCount + ActivityManage.m_NianShouSendData.TodayBuyFightCount - ActivityManage.m_NianShouSendData.TodayFightCount;
        uint TimesTotal = ActivityManage.m_NianShouSendData.FreeFightCount + ActivityManage.m_NianShouSendData.TodayBuyFightCount;
        // The NIAN_SHOU_1 format receives remaining fights first and the total second.
        text_FightNum.SetText(string.Format(StringManager.GetString("NIAN_SHOU_1"), TimesSurplus, TimesTotal));
        UIText text_AddDammage = (UIText)m_uiPanel.GetObject("text_AddDammage", UIObject.UIObjectType.Text);
        text_AddDammage.SetText(string.Format(StringManager.GetString("NIAN_SHOU_2"), ActivityManage.m_NianShouSendData.addAttr));
         
        UIButton button_Fight = (UIButton)m_uiPanel.GetObject("button_Fight", UIObject.UIObjectType.Button);
        button_Fight.m_bSendingMarker = true;
        // Assigning with = replaces the previous callback, so running this every frame leaves one
        // handler on the button, not a growing chain.
        button_Fight.m_pCallBack = delegate()
        { 
            OnButtonFight(); 
        };
        
        UIText text_BuyBianpaoCount = (UIText)m_uiPanel.GetObject("text_BuyBianpaoCount", UIObject.UIObjectType.Text);
        // Remaining damage purchases are the daily maximum minus those bought, e.g. 5 - 2 = 3,
        // passed with the maximum into NIAN_SHOU_11.
        text_BuyBianpaoCount.SetText(string.Format(StringManager.GetString("NIAN_SHOU_11"), (ActivityManage.m_NianShouSendData.TodayBuyAttrMax - ActivityManage.m_NianShouSendData.TodayBuyAttrCount), ActivityManage.m_NianShouSendData.TodayBuyAttrMax));

        UIButton button_Bianpao;
        // When every purchase is used the firecracker button is put in state 2.
        if (ActivityManage.m_NianShouSendData.TodayBuyAttrMax == ActivityManage.m_NianShouSendData.TodayBuyAttrCount)
        {
            button_Bianpao = (UIButton)m_uiPanel.GetObject("button_Bianpao", UIObject.UIObjectType.Button);
            button_Bianpao.SetState(2);
        }

        UIText text_BuyBianpaoCost = (UIText)m_uiPanel.GetObject("text_BuyBianpaoCost", UIObject.UIObjectType.Text);
        // A cost of zero hides both the cost label and the diamond icon; otherwise the label shows
        // the cost.
        if (ActivityManage.m_NianShouSendData.TodayBuyAttrCost == 0)
        {
            text_BuyBianpaoCost.SetVisible(false);
            m_uiPanel.SetObjectVisible("zuanshi", false);
        }
        else
        {
            text_BuyBianpaoCost.SetText(ActivityManage.m_NianShouSendData.TodayBuyAttrCost.ToString());
        }

        m_uiPanel.SetObjectVisible("text_AwardInfo", false);
        m_uiPanel.SetObjectVisible("text_OpenTimeInfo", false);
        m_uiPanel.SetObjectVisible("text_OpenTime_1", false);
        m_uiPanel.SetObjectVisible("text_OpenTime_2", false);
        m_uiPanel.SetObjectVisible("nianshou_tiaozhanxx", false);
        m_uiPanel.SetObjectVisible("text_dianBianpao", true);
        m_uiPanel.SetObjectVisible("text_AddDammage", true);
        m_uiPanel.SetObjectVisible("button_Bianpao", true);
        m_uiPanel.SetObjectVisible("text_Bianpao", true);
        m_uiPanel.SetObjectVisible("button_Fight", true);
        m_uiPanel.SetObjectVisible("text_Fight", true);
        m_uiPanel.SetObjectVisible("text_FightNum", true);
        m_uiPanel.SetObjectVisible("text_BossLv", true);
        m_uiPanel.SetObjectVisible("nianshou_lv", true);
        m_uiPanel.SetObjectVisible("BossHPprogress", true);
        m_uiPanel.SetObjectVisible("text_BossHPProgress", true);
        m_uiPanel.SetObjectVisible("text_BuyBianpaoCount", true);
    }

    /// <summary>
    /// Checks the server clock against the boss window, both ends inclusive, before anything else;
    /// outside it only the NIAN_SHOU_6 tip is shown.
    /// </summary>
    void OnButtonFight()
    {
        double NowTime = RoleInfo.getServerTimeNow();
        if (NowTime < ActivityManage.m_NianShouSendData.BossStarTime || NowTime > ActivityManage.m_NianShouSendData.BossEndTime)
        {
            TipsManage.ShowTips(StringManager.GetString("NIAN_SHOU_6"));
            return;
        }

        uint TimesTotal = ActivityManage.m_NianShouSendData.FreeFightCount + ActivityManage.m_NianShouSendData.TodayBuyFightCount;
        // Compares used fights with free plus bought fights: when none remain the purchase flow
        // starts, otherwise a battle request with no fields is sent.
        if (ActivityManage.m_NianShouSendData.TodayFightCount >= TimesTotal)
        {
            //次数用完，购买次数
            BuyFight();
        }
        else
        {
            //次数没用完，可战斗
            CS_NianShou_Battle SendData = new CS_NianShou_Battle();
            Network.Send(SendData);
        }
    }

    /// <summary>
    /// Runs each frame; both steps read the shared data, hence the null guard.
    /// </summary>
    override internal void OnUpdate()
    {
        if (ActivityManage.m_NianShouSendData == null)
        {
            return;
        }
        updateNianShouData();
        JudgeCanFight();
    }

    private void updateNianShouData()
    {
        // Counts frames and sends an update request each time the counter reaches 150, then
        // restarts; at 30 frames per second that is once every five seconds.
        m_addFrameNum = m_addFrameNum + 1;
        if (m_addFrameNum % 150 == 0)
        {
            m_addFrameNum = 0;
            CS_NianShou_Update SendData = new CS_NianShou_Update();
            // The reply goes to OnUpdateNianShouUpdate, which stores a new level that the next
            // JudgeCanFight call uses to switch layouts.
            SendData.BossLevel = ActivityManage.m_NianShouSendData.BossLevel;
            Network.Send(SendData);
        }
    }

    /// <summary>
    /// Same level test as refreshPage, but it only swaps the layout and its counters, without
    /// touching the time, name or HP widgets.
    /// </summary>
    private void JudgeCanFight()
    {
        if (ActivityManage.m_NianShouSendData.BossLevel == 0)
        {
            //未开始
            beforeFight();
        }
        else
        {
            //开始时
            canFight();
        }
    }

    void OnBtnPaihang()
    {
        // The reply is handled by the static OnUpdateNianShouGetSort, which passes the ranking to
        // its own panel.
        CS_NianShou_GetSort SendData = new CS_NianShou_GetSort();
        Network.Send(SendData);  
    }

    private void BuyFight()
    {
        // A cost of zero means no more fights can be bought today, so only the NIAN_SHOU_10 tip is
        // shown and no panel opens.
        if (ActivityManage.m_NianShouSendData.TodayBuyFightCost == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("NIAN_SHOU_10"));
            return;
        }

        // The confirm panel is kept in m_uiPanel_NianShou_Tips so that Cancel, the space callback
        // and the purchase reply can all close it.
        m_uiPanel_NianShou_Tips = UIManager.CreatePanel("ui/uiActivityNianShouTips.xml");

        m_uiPanel_NianShou_Tips.m_SpaceCallBack = OnClickCloseNianShouTips;

        UIText text_Info;
        text_Info = (UIText)m_uiPanel_NianShou_Tips.GetObject("text_Info", UIObject.UIObjectType.Text);
        text_Info.SetText(string.Format(StringManager.GetString("NIAN_SHOU_7"), ActivityManage.m_NianShouSendData.TodayBuyFightCost));

        UIButton button;
        button = (UIButton)m_uiPanel_NianShou_Tips.GetObject("button_OK", UIObject.UIObjectType.Button);
        // The diamond balance is checked only when OK is pressed, in onBtnBuyFightOK.
        button.m_pCallBack = delegate() { onBtnBuyFightOK(); };
        button = (UIButton)m_uiPanel_NianShou_Tips.GetObject("button_Cancel", UIObject.UIObjectType.Button);
        button.m_pCallBack = delegate() { OnClickCloseNianShouTips(); };
    }

    void OnBtnHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.NIANSHOU);
    }
    
    void OnBtnBianpao()
    {
        // Zero cost means no firecracker purchase is left, shown as the NIAN_SHOU_9 tip.
        if (ActivityManage.m_NianShouSendData.TodayBuyAttrCost == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("NIAN_SHOU_9"));
            return;
        }
        // Unlike the fight purchase, the diamond balance is checked before the confirm panel
        // opens, and a short balance opens the charge box instead.
        if (RoleInfo.m_uDiamond < ActivityManage.m_NianShouSendData.TodayBuyAttrCost)
        {
            PayManager.ShowChargeBox();
            return;
        } 

        m_uiPanel_NianShou_Tips = UIManager.CreatePanel("ui/uiActivityNianShouTips.xml");

        m_uiPanel_NianShou_Tips.m_SpaceCallBack = OnClickCloseNianShouTips;

        UIText text_Info;
        text_Info = (UIText)m_uiPanel_NianShou_Tips.GetObject("text_Info", UIObject.UIObjectType.Text);
        text_Info.SetText(string.Format(StringManager.GetString("NIAN_SHOU_8"), ActivityManage.m_NianShouSendData.TodayBuyAttrCost));

        UIButton button;
        button = (UIButton)m_uiPanel_NianShou_Tips.GetObject("button_OK", UIObject.UIObjectType.Button);
        button.m_pCallBack = delegate() { onBtnBuyBianpaoOK(); };
        button = (UIButton)m_uiPanel_NianShou_Tips.GetObject("button_Cancel", UIObject.UIObjectType.Button);
        button.m_pCallBack = delegate() { OnClickCloseNianShouTips(); };
    }

    //点击确定购买次数
    private void onBtnBuyFightOK()
    {
        // A short balance opens the charge box and leaves the confirm panel open.
        if (RoleInfo.m_uDiamond < ActivityManage.m_NianShouSendData.TodayBuyFightCost)
        {
            PayManager.ShowChargeBox();
            return;
        }
        // The panel stays open until OnUpdateNianShouBuyCount closes it.
        CS_NianShou_BuyCount SendData = new CS_NianShou_BuyCount();
        Network.Send(SendData);
    }

    
    //购买次数反馈协议
    private void OnUpdateNianShouBuyCount(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateNianShouBuyCount");
        SC_NianShou_BuyCount BuyCount = new SC_NianShou_BuyCount(p);

        if (BuyCount == null)
        {
            return;
        }

        // Only the bought count and the next price change; TodayFightCount is left as is, so
        // remaining fights rise by the number bought.
        ActivityManage.m_NianShouSendData.TodayBuyFightCount = BuyCount.TodayBuyFightCount;
        ActivityManage.m_NianShouSendData.TodayBuyFightCost = BuyCount.TodayBuyFightCost;

        OnClickCloseNianShouTips();

        // Redraws so the fight button leaves state 2 and the counter shows the new total.
        refreshPage();
    }

    //点击购买攻击力
    private void onBtnBuyBianpaoOK()
    {
        // No balance check here because OnBtnBianpao checked it before opening this panel.
        CS_NianShou_BuyAttr SendData = new CS_NianShou_BuyAttr();
        Network.Send(SendData);
    }

    //购买攻击力反馈协议
    private void OnUpdateNianShouBuyAttr(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateNianShouBuyAttr");
        SC_NianShou_BuyAttr BuyAttr = new SC_NianShou_BuyAttr(p);

        if (BuyAttr == null)
        {
            return;
        }

        // Stores the next price, the purchase count and the new damage bonus, which canFight then
        // shows through refreshPage.
        ActivityManage.m_NianShouSendData.TodayBuyAttrCost = BuyAttr.TodayBuyAttrCost;
        ActivityManage.m_NianShouSendData.TodayBuyAttrCount = BuyAttr.TodayBuyAttrCount;
        ActivityManage.m_NianShouSendData.addAttr = BuyAttr.addAttr;
        OnClickCloseNianShouTips();

        refreshPage();
    }

    

    private void OnClickCloseNianShouTips()
    {
        // The null check lets this be called from Cancel, the space callback and both reply
        // handlers; clearing the field keeps a second call from destroying the panel again.
        if (m_uiPanel_NianShou_Tips != null)
        {
            m_uiPanel_NianShou_Tips.Destroy();
            m_uiPanel_NianShou_Tips = null;
        }
    }

    //更新协议---更新血量
    internal void OnUpdateNianShouUpdate(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateNianShouGetSort");
        SC_NianShou_Update Update = new SC_NianShou_Update(p);
        if (Update != null)
        {
            // Writes the widgets straight from the packet and then copies level and HP into the
            // shared data for the next refresh.
            m_text_BossLv.SetText(Update.BossLevel.ToString());
            // Same scaling as refreshPage: the label divides by 100 and the bar by 10000.
            float TempText = Update.BossHP;
            m_text_BossHPProgress.SetText(((float)(TempText / 100)).ToString() + "%");
            m_BossHPprogress.SetValue(TempText / 10000);
            ActivityManage.m_NianShouSendData.BossLevel = Update.BossLevel;  
            ActivityManage.m_NianShouSendData.BossHP = Update.BossHP; 
        }
    }

    //排行榜
    static internal void OnUpdateNianShouGetSort(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateNianShouGetSort");
        SC_NianShou_GetSort Sort = new SC_NianShou_GetSort(p);
        if (Sort != null)
        {
            // The ranking is kept in ActivityManage.m_NianShouSort and also handed to the rank
            // panel singleton.
            ActivityManage.m_NianShouSort = Sort;
            IGameUI<ActivityNianshouRank>.Instance().dealData(Sort);
        }
    }

    private void OnButtonClose()
    {
        IGameUI<ActivityNianshou>.Close();
    }

    override protected void OnDestroy()
    {
        // Only the main panel is destroyed here.
        m_uiPanel.Destroy();
    }

    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Holds the single open confirm panel, or null when none is open.
    /// </summary>
    private UIPanel m_uiPanel_NianShou_Tips = null;

    private bool m_red_bool = false;
    private UIImage m_red_Img = null;

    private UIButton m_button_Paihang = null;
    private UIButton m_button_Bianpao = null;

    private string m_code = null;
    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    private bool m_bMoveGirl = true;
    private string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };

    /// <summary>
    /// Frame counter driving the 150-frame polling in updateNianShouData.
    /// </summary>
    private uint m_addFrameNum = 0;

    private UIText m_text_BossName = null;
    private UIText m_text_BossLv = null;
    private UIText m_text_BossHPProgress = null;
    private UIProgress m_BossHPprogress = null;
}
