/*
 * Drives the guild dungeon side panel shown alongside the chapter and stage screens.
 * ShowCurDupInfo fills the chapter number, stage name, progress and attack count from a
 * SC_FactionGetDupBaseInfoRet message. When asked, it also subscribes OnUpdate, which recomputes
 * countdowns every frame from server time and GuildManager.m_dupBaseInfo. The static CUR_OPENUI
 * records which screen lies under this panel, and the close and lab buttons use it to decide what
 * to close. The other buttons open help, purchase, reset and reward views or send a rank request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


internal class GuildDupAroundUI : IGameUI<GuildDupAroundUI>
{
    internal enum CurOpenUI
    {
        Nothing = -1,
        GuildDupStageMain = 0,
        GuildStageDetail = 1,
    }

    /// <summary>
    /// This is not assigned in this class. With Nothing, the close button does nothing and the lab
    /// button closes no other screen.
    /// </summary>
    internal static CurOpenUI CUR_OPENUI;
    private UIPanel m_uiPanel;
    private UIImage m_jiangliRed;
    private UIText m_zhangjie;
    private UIText m_stageName;
    private UIText m_progresstxt;
    private UIProgress m_progressBar;
    private UIText m_returnTip;
    internal UIText m_lessTimes;
    private UIText m_huifuTip;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guild_dup_around.xml");
        m_uiPanel.m_bEventInRect = false;
        m_zhangjie = m_uiPanel.GetObject("zhangjie", UIObject.UIObjectType.Text) as UIText;
        m_stageName = m_uiPanel.GetObject("stage_name", UIObject.UIObjectType.Text) as UIText;
        m_progresstxt = m_uiPanel.GetObject("progress_txt", UIObject.UIObjectType.Text) as UIText;
        m_progressBar = m_uiPanel.GetObject("progress_bar", UIObject.UIObjectType.Progress) as UIProgress;
        m_returnTip = m_uiPanel.GetObject("return_tip", UIObject.UIObjectType.Text) as UIText;
        m_lessTimes = m_uiPanel.GetObject("lesstimes", UIObject.UIObjectType.Text) as UIText;
        m_huifuTip = m_uiPanel.GetObject("huifu_tip", UIObject.UIObjectType.Text) as UIText;
        m_jiangliRed = m_uiPanel.GetObject("jianglired", UIObject.UIObjectType.Image) as UIImage;
        //close 
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        m_uiPanel.SetCallBack("helpbtn", OnClickHelp);
        m_uiPanel.SetCallBack("addtimebtn", OnClickAddTime);
        m_uiPanel.SetCallBack("chongzhibtn", OnClickChongzhi);
        m_uiPanel.SetCallBack("jianglibtn", OnClickJiangli);
        m_uiPanel.SetCallBack("zhanjibtn", OnClickZhanji);

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);
        m_uiPanel.SetCallBack("btn_jumpLab", OnButtonLab);
        // The lab button is visible only while open-limit 62 is open. OnLevelUp repeats this check
        // after each level-up event.
        m_uiPanel.SetObjectVisible("btn_jumpLab", OpenLimit.GetOpen(62u));
        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_TILI);
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        //tili
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 250f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        this.RegEvent(EventManager.EventType.LevelUp, OnLevelUp);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnLevelUp()
    {
        m_uiPanel.SetObjectVisible("btn_jumpLab", OpenLimit.GetOpen(62u));
    }

    internal void ShowCurDupInfo(SC_FactionGetDupBaseInfoRet data, bool isNeedEvent)
    {
        if (data.duplist.Count == 0)
        {
            Debug.LogError("duplist error!");
            return;
        }
        //base info
        int curDupId = data.findupid;
        int showCurId = curDupId;
        OneFactionDupInfo oneInfo = null;
        // The chapter shown is the first unfinished entry in duplist. If every entry is finished,
        // showCurId stays at findupid and oneInfo stays null, which displays 100%.
        if (data.duplist.Count != 0)
        {
            for (int i = 0; i < data.duplist.Count; ++i)
            {
                if (!data.duplist[i].finished)
                {
                    showCurId = data.duplist[i].dupid;
                    oneInfo = data.duplist[i];
                    break;
                }
            }
        }

        //jiangli hongdian
        m_jiangliRed.SetVisible(GuildRedManage.CheckHasTGJL());
        GuildConfig.GuildDupData dupData = GuildConfig.GetDupData((uint)showCurId);
        m_zhangjie.SetText(("#cffb821" + StringManager.GetString("GUILD_DI") + showCurId.ToString() + StringManager.GetString("GUILD_ZANG")));
        m_stageName.SetText("#cffb821" + dupData.m_cityname);
        if (oneInfo != null)
        {
            //progress
            float hp = 0.0f;
            float maxhp = 0.0f;
            for (int i = 0; i < oneInfo.duplist.Count; ++i)
            {
                hp += oneInfo.duplist[i].pos1hp;
                hp += oneInfo.duplist[i].pos2hp;
                hp += oneInfo.duplist[i].pos3hp;
                hp += oneInfo.duplist[i].pos4hp;
                hp += oneInfo.duplist[i].pos5hp;
                hp += oneInfo.duplist[i].pos6hp;

                maxhp += oneInfo.duplist[i].pos1maxhp;
                maxhp += oneInfo.duplist[i].pos2maxhp;
                maxhp += oneInfo.duplist[i].pos3maxhp;
                maxhp += oneInfo.duplist[i].pos4maxhp;
                maxhp += oneInfo.duplist[i].pos5maxhp;
                maxhp += oneInfo.duplist[i].pos6maxhp;
            }
            // Progress is one minus the remaining hp over the max hp, summed over all six
            // positions of every stage in the chapter. For example, hp 300 of maxhp 1200 gives 1 -
            // 0.25 = 0.75, shown as "75%" after rounding to two places; the bar gets the unrounded
            // fraction.
            double percent = Math.Round(1 - hp / maxhp, 2) * 100;
            m_progresstxt.SetText(percent.ToString() + "%");
            m_progressBar.SetValue(1 - hp / maxhp);
        }
        else
        {
            m_progresstxt.SetText("100%");
            m_progressBar.SetValue(1);
        }
        int atkTimes = GuildManager.GetRoleAtkDupTime();
        m_lessTimes.SetText("#c38ff22" + atkTimes.ToString());
        // Only callers passing true subscribe OnUpdate. It reads GuildManager.m_dupBaseInfo rather
        // than data, so its countdowns follow that field.
        if (isNeedEvent)
        {
            RegEvent(EventManager.EventType.Update, OnUpdate);
        }
    }

    private void OnUpdate()
    {
        TimeSpan ts = RoleInfo.getServerTimeSpanNow();
        // This is the number of seconds into the server day, built from the hour, minute and
        // second parts (any Days part is ignored). At 13:30:00 it is 48600, leaving 86400 - 48600
        // = 37800 seconds.
        int nowTimeS = ts.Seconds + ts.Minutes * 60 + ts.Hours * 3600;
        int shengyuS = 24 * 3600 - nowTimeS;
        GuildConfig.GuildDupData nextDupData = GuildConfig.GetDupData((uint)(GuildManager.m_dupBaseInfo.findupid + 1));
        int nexttongguan;
        int nowtongguan;
        // If the next chapter has no config or needs a higher guild level, both chapter numbers
        // drop by one. With findupid 5 and chapter 6 reachable, next is 6 and current is 5;
        // otherwise next is 5 and current is 4.
        if (nextDupData == null || nextDupData.m_faclevel > GuildManager.m_uLevel)
        {
            nexttongguan = GuildManager.m_dupBaseInfo.findupid;
            nowtongguan = GuildManager.m_dupBaseInfo.findupid - 1;
        }
        else
        {
            nexttongguan = GuildManager.m_dupBaseInfo.findupid + 1;
            nowtongguan = GuildManager.m_dupBaseInfo.findupid;
        }
        // setdupid chooses which number the return tip names: 0 names the next chapter and 1 the
        // current one. Any other value leaves the tip unchanged.
        if (GuildManager.m_dupBaseInfo.setdupid == 0)
        {
            m_returnTip.SetText("#c00ff00" + GameCommon.GetTimeStringByNum(shengyuS, 0, true) + "#C" + StringManager.GetString("GUILD_HOUREST") + nexttongguan.ToString() + StringManager.GetString("GUILD_ZANG"));
        }
        else if (GuildManager.m_dupBaseInfo.setdupid == 1)
        {
            m_returnTip.SetText("#c00ff00" + GameCommon.GetTimeStringByNum(shengyuS, 0, true) + "#C" + StringManager.GetString("GUILD_HOUREST") + nowtongguan.ToString() + StringManager.GetString("GUILD_ZANG"));
        }
        // Outside 10:00 to 22:00 a fixed message is shown. Inside that window, exactly one branch
        // below matches and counts down to the next even hour; at 13:30:00, huifuS is 50400 -
        // 48600 = 1800.
        if (ts.Hours < 10 || ts.Hours >= 22)
        {
            m_huifuTip.SetText(StringManager.GetString("GUILD_OPENCON"));
        }
        else
        {
            int huifuS = 0;
            if (ts.Hours >= 10 && ts.Hours < 12)
            {
                huifuS = 12 * 3600 - nowTimeS;
            }
            else if (ts.Hours >= 12 && ts.Hours < 14)
            {
                huifuS = 14 * 3600 - nowTimeS;
            }
            else if (ts.Hours >= 14 && ts.Hours < 16)
            {
                huifuS = 16 * 3600 - nowTimeS;
            }
            else if (ts.Hours >= 16 && ts.Hours < 18)
            {
                huifuS = 18 * 3600 - nowTimeS;
            }
            else if (ts.Hours >= 18 && ts.Hours < 20)
            {
                huifuS = 20 * 3600 - nowTimeS;
            }
            else if (ts.Hours >= 20 && ts.Hours < 22)
            {
                huifuS = 22 * 3600 - nowTimeS;
            }
            if (huifuS <= 0)
            {
                int atkTimes = GuildManager.GetRoleAtkDupTime();
                m_lessTimes.SetText("#c38ff22" + atkTimes.ToString());
            }

            m_huifuTip.SetText("#cffb821" + StringManager.GetString("GUILD_HUIFUTIP") + "#C#c00ff00" + GameCommon.GetTimeStringByNum(huifuS, 0, true) + "#C#cffb821" + StringManager.GetString( StringManager.GetString("GUILD_HUIFUTIP2")));
        }
    }

    #region callback
    private void OnClickClose()
    {
        // What closing does depends on the screen underneath. From the chapter screen, it closes
        // that screen and this panel and reopens the guild main UI. From stage detail, it only
        // sends a base-info request and leaves the panels open.
        switch(CUR_OPENUI)
        {
            case CurOpenUI.GuildDupStageMain:
                IGameUI<GuildFubenChapter>.Close(true);
                IGameUI<GuildMain>.Instance();
                IGameUI<GuildDupAroundUI>.Close(true);
                break;
            case CurOpenUI.GuildStageDetail:
                CS_FactionGetDupBaseInfo cs_dup = new CS_FactionGetDupBaseInfo();
                Network.Send(cs_dup);
                break;
        }
      
    }

    private void RefreshDupData()
    {
    }

    private void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.GUILD_HELP_FUBEN);
    }

    private void OnClickAddTime()
    {
        // The remaining purchases are the VIP level's m_facbuyatk minus m_alreadyBuyTime. The
        // price is read from BUY_ATK_UNBIND at index m_alreadyBuyTime, so with 2 already bought
        // the next costs BUY_ATK_UNBIND[2]. The dialog opens only when both checks pass.
        int curAlready = (int)GuildManager.m_alreadyBuyTime;
        int canbuybyvip = (int)VipLevel.GetVipLevel(RoleInfo.m_uVipLevel).m_facbuyatk - curAlready;
        if (canbuybyvip <= 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_MAXBUYNUM"));
            return;
        }
        int buylevel = (int)GuildManager.m_alreadyBuyTime;
        if (RoleInfo.m_uDiamond < GuildDupBuyAtkTime.BUY_ATK_UNBIND[buylevel])
        {
            PayManager.ShowChargeBox();
            return;
        }
        IGameUI<GuildDupBuyAtkTime>.Instance().InitDataAndShowUI();
    }

    private void OnClickChongzhi()
    {
        SC_FactionGetDupBaseInfoRet data = GuildManager.m_dupBaseInfo;
        // A findupid of 0 shows a tip instead of opening the reset dialog.
        if (data.findupid == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_RESETCON2"));
        }
        else
            IGameUI<GuildDupReset>.Instance();
    }
    private void OnClickJiangli()
    {
        IGameUI<GuildDupReward>.Instance();
    }

    private void OnClickZhanji()
    {
        CS_FactionGetHurtRank fGetHurt = new CS_FactionGetHurtRank();
        Network.Send(fGetHurt);
    }
    private void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    void OnButtonLab()
    {
        // If this check returns false, nothing happens. Otherwise the skip state is set, the lab
        // UI opens, and the screens named by CUR_OPENUI close; from stage detail, this panel stays
        // open.
        if (!OpenLimit.TipsLevelOrVipInsufficient(62u))
            return;
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        IGameUI<UIAllQiangHuang>.Instance();
        switch (CUR_OPENUI)
        {
            case CurOpenUI.GuildDupStageMain:
                IGameUI<GuildFubenChapter>.Close(true);
                IGameUI<GuildDupAroundUI>.Close(true);
                break;

            case CurOpenUI.GuildStageDetail:
                IGameUI<GuildStageDetail>.Close(true);
                break;
        }
    }

    #endregion
}
