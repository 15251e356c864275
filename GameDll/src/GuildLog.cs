/*
 * Shows the guild activity log page together with the guild's header info. OnCreate either renders
 * the cached GuildManager.m_loglist or requests the first page, then registers OnFactionGetLog for
 * message 2326 and fills the header through OnUpdateUI. Further pages are requested by the list's
 * request-more callback, using the offset kept in m_begin. Each reply is appended to the cache,
 * and AddLog renders only its new entries, turning each record into a time stamp and a localized
 * sentence. The info and member buttons swap to sibling guild pages.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildLog : IGameUI<GuildLog>
{
    private UIPanel m_uiPanel = null;
    private UIList m_rivalList = null;
    private UIText m_juntuanName = null;

    /// <summary>
    /// Paging offset taken from the last reply, with -1 meaning no more pages. Being static, it
    /// survives closing and reopening the window, like the static cache.
    /// </summary>
    private static sbyte m_begin = 0;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_trends.xml");
        m_rivalList = m_uiPanel.GetObject("rivalList") as UIList;
        m_rivalList.m_pRequestMore = OnListRequestMore;

        m_juntuanName = m_uiPanel.GetObject("txt_name") as UIText;
        m_juntuanName.SetText(GuildManager.m_strName);
        //右上角关掉按钮
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_xinxi", OnClickInfo);
        m_uiPanel.SetCallBack("btn_member", OnClickMemberList);

        // A null cache means nothing has been loaded yet, so the first page is requested from
        // offset 0; otherwise the cached entries are rendered without a request.
        if (GuildManager.m_loglist == null)
        {
            CS_FactionGetLog msg = new CS_FactionGetLog();
            msg.begin = 0;
            Network.Send(msg);
        }
        else
        {
            AddLog(GuildManager.m_loglist);
        }

        Register(2326, OnFactionGetLog);
        OnUpdateUI();

        //玩法金币抬头框
        List<UIMoneyInfoList.MoneyType> moneyType = new List<UIMoneyInfoList.MoneyType>();
        moneyType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        moneyType.Add(UIMoneyInfoList.MoneyType.E_ZDL);

        moneyType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyType, 200.0f, 0, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        // The red dot is shown only to a master or vice master, and only when
        // GuildRedManage.CheckHasMemRes returns true.
        UIImage m_redplayer = m_uiPanel.GetObject("red_shenqing1") as UIImage;
        m_redplayer.SetVisible(false);
        if ((GuildManager.m_Position == GuildManager.PositionType.Master) || (GuildManager.m_Position == GuildManager.PositionType.ViceMaster))
        {
            if (GuildRedManage.CheckHasMemRes())
            {
                m_redplayer.SetVisible(true);
            }
        }
    }


    protected override void OnDestroy()
    {       
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    internal void OnUpdateUI()
    {
        UIIcon m_icon = m_uiPanel.GetObject("btn_biaozhi0") as UIIcon;
        UIImage m_level = m_uiPanel.GetObject("jt_kuang") as UIImage;
        UIText m_levelnum = m_uiPanel.GetObject("jt_level_0") as UIText;
        UIProgress m_expbar = m_uiPanel.GetObject("progress_score") as UIProgress;
        UIText m_playernum = m_uiPanel.GetObject("jt_chengyuanshu_0") as UIText;
        UIText m_master = m_uiPanel.GetObject("jt_juntuanzhang_0") as UIText;
        UIText m_explabel = m_uiPanel.GetObject("jt_exp") as UIText;

        // m_uIcon packs two choices: the last two digits pick the level frame and the hundreds
        // pick the emblem. Example: 203 gives frame zjt_juntuandj3 and emblem zjt_biaozhi1. Values
        // outside the cases leave that image unchanged.
        switch (GuildManager.m_uIcon % 100)
        {
            case 1: m_level.Load("zjt_juntuandj1"); break;
            case 2: m_level.Load("zjt_juntuandj2"); break;
            case 3: m_level.Load("zjt_juntuandj3"); break;
        }

        switch (GuildManager.m_uIcon / 100)
        {
            case 1: m_icon.Load("zjt_biaozhi0"); break;
            case 2: m_icon.Load("zjt_biaozhi1"); break;
            case 3: m_icon.Load("zjt_biaozhi2"); break;
            case 4: m_icon.Load("zjt_biaozhi3"); break;
            case 5: m_icon.Load("zjt_biaozhi4"); break;
        }
        m_icon.m_pCallBack = OnClickIcon;

        m_levelnum.SetText(string.Format(StringManager.GetString("LEVEL_JI"), GuildManager.m_uLevel.ToString()));
        //军团成员数
        int chengyuanshu = 0;
        // Counts positions 1, 2 and 3, the Master, ViceMaster and NormalMember values of
        // GuildCfg.G_FACTION_MEMBER_TYPE; other positions such as 4 are left out of the shown
        // count.
        for (int i = 0; i < GuildManager.m_ListMember.Count; ++i)
        {
            if ((GuildManager.m_ListMember[i].m_uPosition == 1) || (GuildManager.m_ListMember[i].m_uPosition == 2) || (GuildManager.m_ListMember[i].m_uPosition == 3))
            {
                chengyuanshu++;
            }
        }
        string tempStr = chengyuanshu.ToString() + "/" + GuildManager.m_uMaxMemberCount.ToString();
        m_playernum.SetText(tempStr);
        m_master.SetText(GuildManager.m_strMasname);
        //军团经验
        GuildConfig.GuildBaseData gbd = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        // The float cast forces float division, so 300 exp out of 1200 gives 0.25 instead of the
        // integer result 0.
        float Exp = (float)GuildManager.m_uExp / gbd.m_maxExp;
        m_expbar.SetValue(Exp);
        string strExp = GuildManager.m_uExp.ToString() + "/" + gbd.m_maxExp.ToString();
        m_explabel.SetText(strExp);
    }

    //请求帮派日志
    void OnListRequestMore()
    {
        // The sbyte offset is sent as a byte, and this check keeps the -1 end marker from being
        // sent.
        if (m_begin == -1)
            return;

        CS_FactionGetLog msg = new CS_FactionGetLog();
        msg.begin = (byte)m_begin;
        Network.Send(msg);
    }

    //得到记录信息
    void OnFactionGetLog(GaldevioPacket p)
    {
        SC_FactionGetLogRet ret = new SC_FactionGetLogRet(p);

        // On a non-zero errorcode nothing is cached or drawn.
        if (ret.errorcode != 0)
        {
            MainLoop.LogError("GetMemberList Error:" + ret.errorcode);
            return;
        }
        List<OneFactionLog> mlist = ret.loglist;
                            
        // The first reply after an empty cache clears the list before creating the cache, so stale
        // rows do not mix with the new page.
        if (GuildManager.m_loglist == null)
        {
            m_rivalList.Clear();
            GuildManager.m_loglist = new List<OneFactionLog>();
        }
        for (int i = 0; i < mlist.Count; ++i)
        {
            GuildManager.m_loglist.Add(mlist[i]);
        }
        // Storing the reply's begin makes the next request-more continue from that offset.
        m_begin = ret.begin;
        AddLog(mlist);
    }
    void AddLog(List<OneFactionLog> loglist)
    { 
        for(int i=0;i<loglist.Count;++i)
        {
            UIList.Element element = m_rivalList.AddLine();
            UIText m_txt_gonggao = element.m_Collection.GetObject("jt_gonggao") as UIText;
            UIText m_txt_Notice = element.m_Collection.GetObject("text_neirong") as UIText;

            // p1 holds the server time. Minutes are zero-padded while month, day and hour are not,
            // so 9:05 on March 4 shows as 3-4 9:05 inside the brackets.
            System.DateTime time = RoleInfo.getServerTimeDateTime(loglist[i].p1);
            string minute = time.Minute.ToString();
            if (time.Minute < 10)
            {
                minute = "0" + minute;
            }
            string strTime = "#cfff5db【" + time.Month.ToString() + "-" + time.Day.ToString() + " " + time.Hour.ToString() + ":" + minute + "】";

            string strNotice = "";
            // p2 names the log kind and p3 to p6 carry its fields; an unknown kind leaves the
            // notice empty while the time still shows.
            switch (loglist[i].p2)
            {
                case "dupfinish":
                    {
                        // p3 is parsed as the dungeon id, so a non-numeric value throws; the extra
                        // city name is added only for ids 1 to 4.
                        GuildConfig.GuildDupData tmpDupData = GuildConfig.GetDupData(uint.Parse(loglist[i].p3));
                        string cityName = "";
                        switch (loglist[i].p3)
                        {
                            case "1": cityName = StringManager.GetString("GUILDPOS_NAME1"); break;
                            case "2": cityName = StringManager.GetString("GUILDPOS_NAME2"); break;
                            case "3": cityName = StringManager.GetString("GUILDPOS_NAME3"); break;
                            case "4": cityName = StringManager.GetString("GUILDPOS_NAME4"); break;
                        }
                        strNotice = StringManager.GetString("GUILD_LOG0") + "#c00ff00" + tmpDupData.m_cityname + cityName + "#C" + StringManager.GetString("GUILD_LOG1") + "#c00ff00"
                            + loglist[i].p5 + "#C" + StringManager.GetString("GUILD_LOG2");
                    }
                    break;
                case "memadd":
                    {

                        strNotice = StringManager.GetString("GUILD_LOG3") + "#c00ff00" + loglist[i].p3 + "#C" + StringManager.GetString("GUILD_LOG4");
                    }
                    break;
                case "viceadd":
                    {
                        strNotice = StringManager.GetString("GUILD_LOG5") + loglist[i].p3 + StringManager.GetString("GUILD_LOG6");
                    }
                    break;
                case "vicedel":
                    {
                        strNotice = StringManager.GetString("GUILD_LOG7") + loglist[i].p3 + StringManager.GetString("GUILD_LOG8");
                    }
                    break;
                case "maschange":
                    {
                        strNotice = StringManager.GetString("GUILD_LOG9") + loglist[i].p3;
                    }
                    break;
                case "memdel":
                    {
                        strNotice = StringManager.GetString("GUILD_LOG3") + "#c00ff00" + loglist[i].p3 + "#C" + StringManager.GetString("GUILD_LOG10");
                    }
                    break;
                case "tankeok":
                    {
                        strNotice = StringManager.GetString("GUILD_LOG11") + "#c00ff00" + loglist[i].p3 + "#C" + StringManager.GetString("GUILD_LOG12") + "#c00ff00"
                            + loglist[i].p4 + "#C" + StringManager.GetString("GUILD_LOG13");
                    }
                    break;
                case "praylog":
                    {
                        string praytype = "";
                        // p4 selects the prayer level label and p6 chooses between two wordings;
                        // any other p6 value leaves the notice empty.
                        switch (loglist[i].p4)
                        {
                            case "1": praytype = StringManager.GetString("PRAY_CHUPRAY"); break;
                            case "2": praytype = StringManager.GetString("PRAY_ZHPRAY"); break;
                            case "3": praytype = StringManager.GetString("PRAY_GAOPRAY"); break;
                        }
                        if (loglist[i].p6 == "0")
                        {
                            strNotice = StringManager.GetString("GUILD_LOG14") + "#c00ff00" + loglist[i].p3 + "#C" + StringManager.GetString("GUILD_LOG15")
                                + praytype + StringManager.GetString("GUILD_LOG16") + "#c00ff00" + loglist[i].p5 + "#C" + StringManager.GetString("GUILD_LOG2");
                        }
                        else if (loglist[i].p6 == "1")
                        {
                            strNotice = StringManager.GetString("GUILD_LOG14") + "#c00ff00" + loglist[i].p3 + "#C" + StringManager.GetString("GUILD_LOG17")
                                + praytype + StringManager.GetString("GUILD_LOG18") + "#c00ff00" + loglist[i].p5 + "#C" + StringManager.GetString("GUILD_LOG2");
                        }
                    }
                    break;
                case "skilllog":
                    {
                        string skillpos = "";
                        // p3 values 1 and 2 pick a position label, and p4 to p6 fill the remaining
                        // placeholders of GUILD_SKILLLOGTIP.
                        switch (loglist[i].p3)
                        {
                            case "1": skillpos = StringManager.GetString("GUILD_POSITION_1"); break;
                            case "2": skillpos = StringManager.GetString("GUILD_POSITION_2"); break;
                        }
                        strNotice = string.Format(StringManager.GetString("GUILD_SKILLLOGTIP"), skillpos, loglist[i].p4, loglist[i].p5, loglist[i].p6);
                    }
                    break;
            }
            m_txt_gonggao.SetText(strTime);
            m_txt_Notice.SetText(strNotice);
        }
        // Resizes once, after all rows of this batch have been added.
        m_rivalList.AdjustSize();
    }

    void OnClickIcon()
    {
        IGameUI<GuildChangeMark>.Instance();
    }

    //关闭
    void OnClickClose()
    {
        IGameUI<GuildLog>.Close();
    }

    void OnClickInfo()
    {
        // The target page is opened with this window's m_pCloseCallback before this window closes
        // with false; the member list button below does the same.
        IGameUI<GuildInfo>.Instance(true, m_pCloseCallback);
        IGameUI<GuildLog>.Close(false);
    }

    void OnClickMemberList()
    {
        IGameUI<GuildMemberList>.Instance(true, m_pCloseCallback);
        IGameUI<GuildLog>.Close(false);
    }
}
