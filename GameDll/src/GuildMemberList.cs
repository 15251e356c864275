/*
 * Shows the guild roster panel. OnCreate loads the layout, wires the close, info, log and invite
 * buttons, fills the list, then adds a money bar and an application red dot. UpdateMemberList
 * rebuilds every row from GuildManager's member data. It binds each row's two buttons by the
 * viewer's own GuildManager.m_Position and the row member's position. The row handlers either show
 * a tip, open a Cancel/OK box whose OK (index 1) sends a faction message, or open another panel.
 * The internal OnClickYJMaster, OnClickCXViceMaster and OnClickRMViceMaster send member operations
 * directly when invoked.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildMemberList : IGameUI<GuildMemberList>
{
    /// <summary>
    /// Panel owned by this view: it is created in OnCreate and destroyed in OnDestroy, and every
    /// other method assumes OnCreate has already run.
    /// </summary>
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Roster list control found under the name rivalList; UpdateMemberList clears and refills it
    /// on each call.
    /// </summary>
    private UIList m_List;

    //初始化
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_memberlist.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_xinxi", OnClickInfo, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_dongtai", OnClickLog, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_yaoqing", OnClickYaoqing, UIObject.UIObjectType.TypeMax);

        m_List = (UIList)m_uiPanel.GetObject("rivalList", UIObject.UIObjectType.List);

        // The list is filled before the money bar and red dot are set up; UpdateMemberList also
        // hides the invite button for viewers who are neither Master nor ViceMaster.
        UpdateMemberList();

        // Money bar entries in display order: level, combat power, money, diamonds; the bar is
        // then attached to this panel.
        List<UIMoneyInfoList.MoneyType> infoList = new List<UIMoneyInfoList.MoneyType>();
        infoList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        infoList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        infoList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        infoList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(infoList,200f,0,true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);


        // The application red dot starts hidden and is shown only to Master or ViceMaster viewers
        // when GuildRedManage reports pending member requests.
        UIImage red_shenqing = (UIImage)m_uiPanel.GetObject("red_shenqing1", UIObject.UIObjectType.Image);
        red_shenqing.SetVisible(false);
        if (GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            bool redShow = GuildRedManage.CheckHasMemRes();
            red_shenqing.SetVisible(redShow);
        }
    }
    protected override void OnDestroy()
    {
        // Only this panel is destroyed here; the money bar and panels opened from buttons are
        // separate IGameUI instances.
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        
    }

    /// <summary>
    /// Rebuilds the roster from scratch, so it can be called again after member data changes
    /// without duplicating rows.
    /// </summary>
    internal void UpdateMemberList()
    {
        m_List.Clear();

        // Sorting first makes the row order follow GuildManager's ordering of m_ListMember.
        GuildManager.SortMemberList();

        int count = GuildManager.m_ListMember.Count;
        for (int index = 0; index < count; ++index)
        {
            GuildManager.MemberInfo info = GuildManager.m_ListMember[index];
            // Members at position 4 or 0 get no row, and the member count below leaves them out as
            // well.
            if (info.m_uPosition == 4)
                continue;

            if (info.m_uPosition == 0)
                continue;

            UIList.Element element = m_List.AddLine();
            // The member is stored on the row so each row carries its own MemberInfo.
            element.m_UserData = info;

            UIIcon icon_head = (UIIcon)element.m_Collection.GetObject("icon_head", UIObject.UIObjectType.Icon);

            UIButton rob5 = (UIButton)element.m_Collection.GetObject("rob5", UIObject.UIObjectType.Button);
            UIButton rob = (UIButton)element.m_Collection.GetObject("rob", UIObject.UIObjectType.Button);
            UIText txt_saodang5 = (UIText)element.m_Collection.GetObject("txt_saodang5", UIObject.UIObjectType.Text);
            UIText txt_saodang = (UIText)element.m_Collection.GetObject("txt_saodang", UIObject.UIObjectType.Text);

            UIIcon vipkuang = (UIIcon)(element.m_Collection.GetObject("vipkuang", UIObject.UIObjectType.Icon));
            UIIcon bgkuang = (UIIcon)(element.m_Collection.GetObject("bgkuang", UIObject.UIObjectType.Icon));
            UIText vip_level = (UIText)(element.m_Collection.GetObject("vip_level", UIObject.UIObjectType.Text));
            UIIcon bgkuang_vip = (UIIcon)(element.m_Collection.GetObject("bgkuang_vip", UIObject.UIObjectType.Icon));

            // Both appointment buttons and their labels are hidden on every row.
            UIButton[] renminbtn = new UIButton[2];
            UIText[] renmintext = new UIText[2];
            for (int rm = 0; rm < 2; rm++)
            {
                renminbtn[rm] = (UIButton)element.m_Collection.GetObject("renmin" + rm.ToString(), UIObject.UIObjectType.Button);
                renmintext[rm] = (UIText)element.m_Collection.GetObject("renmintxt" + rm.ToString(), UIObject.UIObjectType.Text);
                renminbtn[rm].SetVisible(false);
                renmintext[rm].SetVisible(false);
            }
            
            // playid and info are declared inside the loop body, so each row's delegates capture
            // that row's member, not the last one in the list.
            string playid = info.m_strID;
            // Row buttons depend on the viewer's own position: rob5 is the primary action and rob
            // the secondary one, and when rob has no action it and its label are hidden. The
            // viewer's own row is found by comparing names, not ids.
            if (GuildManager.m_Position == GuildManager.PositionType.Master)
            {
                // A Master's own row offers disband; every other row offers appoint and kick.
                if (info.m_strName == RoleInfo.m_strName)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT0"));
                    rob5.m_pCallBack = delegate() { OnClickDisband(); };
                    txt_saodang.SetVisible(false);
                    rob.SetVisible(false);
                }
                else
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT1"));
                    rob5.m_pCallBack = delegate() { OnAppoint(renminbtn, renmintext, info); };
                    txt_saodang.SetText(StringManager.GetString("GUILD_BTNTXT2"));
                    rob.m_pCallBack = delegate() { OnKickOut(info); };
                }
            }
            else if (GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
            {
                // A ViceMaster can leave from their own row, view and accuse a position 1 member,
                // only view a position 2 member, and view or kick everyone else.
                if (info.m_strName == RoleInfo.m_strName)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT0"));
                    rob5.m_pCallBack = delegate() { OnOutFaction(info); };
                    txt_saodang.SetVisible(false);
                    rob.SetVisible(false);
                }
                else if (info.m_uPosition == 1)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT3"));
                    rob5.m_pCallBack = delegate() { OnLookOther(playid); };
                    txt_saodang.SetText(StringManager.GetString("GUILD_BTNTXT4"));
                    rob.m_pCallBack = delegate() { OnAccuse(info); };
                }
                else if (info.m_uPosition == 2)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT3"));
                    rob5.m_pCallBack = delegate() { OnLookOther(playid); };
                    txt_saodang.SetVisible(false);
                    rob.SetVisible(false);
                }
                else
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT3"));
                    rob5.m_pCallBack = delegate() { OnLookOther(playid); };
                    txt_saodang.SetText(StringManager.GetString("GUILD_BTNTXT2"));
                    rob.m_pCallBack = delegate() { OnKickOut(info); };
                }
            }
            else
            {
                // Any other viewer can leave from their own row, view and accuse a position 1
                // member, and only view the rest.
                if (info.m_strName == RoleInfo.m_strName)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT0"));
                    rob5.m_pCallBack = delegate() { OnOutFaction(info); };
                    txt_saodang.SetVisible(false);
                    rob.SetVisible(false);
                }
                else if (info.m_uPosition == 1)
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT3"));
                    rob5.m_pCallBack = delegate() { OnLookOther(playid); };
                    txt_saodang.SetText(StringManager.GetString("GUILD_BTNTXT4"));
                    rob.m_pCallBack = delegate() { OnAccuse(info); };
                }
                else
                {
                    txt_saodang5.SetText(StringManager.GetString("GUILD_BTNTXT3"));
                    rob5.m_pCallBack = delegate() { OnLookOther(playid); };
                    txt_saodang.SetVisible(false);
                    rob.SetVisible(false);
                }
            }
            // Clicking the VIP head frame opens that member's info on every row, whatever the
            // viewer's position.
            bgkuang_vip.m_pCallBack = delegate() { OnLookOther(playid); };

            // The head icon and frame come from the item config of the member's main monster;
            // quality 3, for example, loads the frame p_quality3.
            Item.Config config = Item.GetItem(info.m_uMainMonsterID);

            bgkuang.Load("p_quality" + config.m_uQuality);
            icon_head.Load(config.m_strIcon, config.m_uQuality, Item.ItemType.Partner, 0);

            vip_level.SetText(info.m_uVIP.ToString());
            // A VIP level of 0 picks the frame variants ending in 0; any other level uses the
            // variants ending in 1.
            if (info.m_uVIP != 0)
            {
                vipkuang.Load("nc_vipkuang1");
                bgkuang_vip.Load("nc_vipheadkuang1");
            }
            else
            {
                vipkuang.Load("nc_vipkuang0");
                bgkuang_vip.Load("nc_vipheadkuang0");
            }

            // The position label is looked up by key; position 3, for example, reads
            // GUILD_POSITION_3.
            element.m_Collection.SetText("jt_zhiwei", StringManager.GetString("GUILD_POSITION_" + info.m_uPosition));
            // The name is prefixed with the colour markup for the monster's quality.
            element.m_Collection.SetText("jt_name", GameCommon.GetQualityColor(config.m_uQuality) + info.m_strName);
            // An offline time of 0 leaves the leave-time text unset; OnAccuse also treats 0 as not
            // offline.
            if (info.m_uOfftime != 0)
            {
                element.m_Collection.SetText("jt_lixian", RoleInfo.GetLeaveTime(info.m_uOfftime));
            }
            element.m_Collection.SetText("jt_zhanli_0", info.m_uZDL.ToString());
            element.m_Collection.SetText("jt_gongxian_0", info.m_uJTGX.ToString());
            element.m_Collection.SetText("jt_jinrigongxian_0", info.m_uDayGX.ToString());
            element.m_Collection.SetText("jt_juntuan_0", info.m_uLevel.ToString());

        }

        // Resized once, after all rows are added.
        m_List.AdjustSize();

        // Only positions 1, 2 and 3 count toward the shown total: one at 1, two at 2 and ten at 3
        // against a maximum of 30 shows 13/30.
        int csize = 0;
        for (int index = 0; index < GuildManager.m_ListMember.Count; index++)
        {
            if (GuildManager.m_ListMember[index].m_uPosition == 1 || GuildManager.m_ListMember[index].m_uPosition == 2 || GuildManager.m_ListMember[index].m_uPosition == 3)
            {
                ++csize;
            }
        }
        m_uiPanel.SetText("txt_num0", csize.ToString() + "/" + GuildManager.m_uMaxMemberCount.ToString());

        UIButton btn_yaoqing = (UIButton)m_uiPanel.GetObject("btn_yaoqing", UIObject.UIObjectType.Button);
        UIText txt_yaoqing = (UIText)m_uiPanel.GetObject("txt_yaoqing", UIObject.UIObjectType.Text);

        // Master and ViceMaster keep the invite button as laid out; everyone else has it and its
        // label hidden.
        if (GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            return;
        }
        else
        {
            btn_yaoqing.SetVisible(false);
            txt_yaoqing.SetVisible(false);
        }
        
    }

    /// <summary>
    /// Disbanding is refused within 24 hours (86400 seconds) of the guild's creation time;
    /// otherwise a Cancel/OK box asks for confirmation.
    /// </summary>
    void OnClickDisband()
    {
        
        if (GuildManager.m_uCreatetime + 24 * 3600 > RoleInfo.getServerTimeNow())
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_TIP1"), 2.0f);
        } 
        else
        {
            string msg = StringManager.GetString("GUILD_DELETE_TIPS");
            string[] choice = { StringManager.GetString("CANCEL"), StringManager.GetString("OK") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(msg, choice, OnDisbandMessageBox);
        }
    }
    void OnDisbandMessageBox(int buttonIndex)
    {
        // Index 1 is OK because the choice array lists Cancel first; only then is the delete
        // message sent with the guild id.
        if (buttonIndex == 1)
        {
            MsgCommon.CS_FactionDelete kData = new MsgCommon.CS_FactionDelete();
            kData.facid = GuildManager.m_uID;
            Network.Send(kData);
        }
    }
    void OnLookOther(string id)
    {
        // Viewing one's own entry shows a tip instead of the player info; this check compares the
        // id with RoleInfo.m_strGuid.
        if (id == RoleInfo.m_strGuid)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_TIP9"), 2.0f);
        }
        else
            ChatManage.showPlayerInfo(id);
    }
    void OnOutFaction(GuildManager.MemberInfo info)
    {
        string msg = StringManager.GetString("GUILD_OUT_TIPS");
        string[] choice = { StringManager.GetString("CANCEL"), StringManager.GetString("OK") };
        // The member is passed through the message box as its parameter and handed back to
        // OnOutFactionCall.
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBoxWithParam(msg, choice, OnOutFactionCall, info, "", "", false);
    }
    void OnOutFactionCall(int buttonIndex,object param)
    {
        if (buttonIndex == 1)
        {
            GuildManager.MemberInfo info = (GuildManager.MemberInfo)param;
            MsgCommon.CS_FactionOperateMem kData = new MsgCommon.CS_FactionOperateMem();
            kData.memid = info.m_strID;
            // Operation code 5 is sent with the member's id after OK at index 1.
            kData.operate = 5;
            Network.Send(kData);
        }
    }
    void OnKickOut(GuildManager.MemberInfo info)
    {
        // A member cannot be kicked in the first 24 hours after joining: joined at server time
        // 1000 and now 50000 gives 87400 - 50000 = 37400 seconds shown as remaining.
        if (info.m_uEntertime + 24 * 3600 > RoleInfo.getServerTimeNow())
        {
            string remainWitness = GameCommon.GetTimeStringByNum((int)((info.m_uEntertime + 24 * 3600) - RoleInfo.getServerTimeNow()));
            TipsManage.ShowTips(StringManager.GetString("GUILD_TIP10") + remainWitness + StringManager.GetString("GUILD_TIP11"), 2.0f);
        }
        else
        {
            string msg = StringManager.GetString("GUILD_KICKOUT_TIP");
            string[] choice = { StringManager.GetString("CANCEL"), StringManager.GetString("OK") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBoxWithParam(msg, choice, OnKickOutCall, info, "", "", true);
        }
    }
    void OnKickOutCall(int buttonIndex, object param)
    {
        if (buttonIndex == 1)
        {
            GuildManager.MemberInfo info = (GuildManager.MemberInfo)param;
            MsgCommon.CS_FactionOperateMem kData = new MsgCommon.CS_FactionOperateMem();
            kData.memid = info.m_strID;
            // Operation code 4 is sent with the member's id after OK at index 1.
            kData.operate = 4;
            Network.Send(kData);
        }
    }
    void OnAccuse(GuildManager.MemberInfo info)
    {
        // The required offline time depends on the viewer's position: 604800 seconds for
        // NormalMember, 432000 for ViceMaster, and 0 for any other position.
        uint time = 0;
        if (GuildManager.m_Position == GuildManager.PositionType.NormalMember)
        {
            time = 3600 * 24 * 7;//七天未上线
        }
        else if (GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            time = 3600 * 24 * 5;//五天未上线
        }

        double timeNow = RoleInfo.getServerTimeNow();
        // An offline time of 0 always fails the check. A ViceMaster viewing a member offline since
        // 100000 at time 400000 gets 300000 < 432000 and sees the tip. For other viewer positions
        // neither tip branch matches, so nothing is shown.
        if (info.m_uOfftime == 0 || timeNow - info.m_uOfftime < time)
        {
            if (GuildManager.m_Position == GuildManager.PositionType.NormalMember)
                TipsManage.ShowTips(StringManager.GetString("GUILD_TANHE_CON1"), 2.0f);
            else if (GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
                TipsManage.ShowTips(StringManager.GetString("GUILD_TANHE_CON2"), 2.0f);
        }
        else
        {
            // Once the time is met, at least 200 diamonds are needed before the message is sent,
            // and it carries GuildManager.m_strMasguid rather than the clicked member's id.
            if (RoleInfo.m_uDiamond < 200)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_TANHE_CON3"), 2.0f);
            }
            else
            {
                MsgCommon.CS_FactionTanhe kData = new MsgCommon.CS_FactionTanhe();
                kData.masGuid = GuildManager.m_strMasguid;
                Network.Send(kData);
            }
        }
    }

    void OnAppoint(UIButton[] renminbtn, UIText[] renmintext, GuildManager.MemberInfo info)
    {
        // Opens the GuildMemRenmin panel for this member.
        IGameUI<GuildMemRenmin>.Instance(true).ShowInfo(info);
    }

    /// <summary>
    /// Sends operation code 6 for the given member with no confirmation or local check.
    /// </summary>
    internal void OnClickYJMaster(GuildManager.MemberInfo info)
    {
        MsgCommon.CS_FactionOperateMem kData = new MsgCommon.CS_FactionOperateMem();
        kData.memid = info.m_strID;
        kData.operate = 6;
        Network.Send(kData);
    }
    /// <summary>
    /// Sends operation code 3 for the given member with no confirmation or local check.
    /// </summary>
    internal void OnClickCXViceMaster(GuildManager.MemberInfo info)
    {
        MsgCommon.CS_FactionOperateMem kData = new MsgCommon.CS_FactionOperateMem();
        kData.memid = info.m_strID;
        kData.operate = 3;
        Network.Send(kData);
    }
    /// <summary>
    /// Counts members at position 2 and refuses with a tip once that count reaches
    /// GuildCfg.G_FACTION_MAXVICE; otherwise sends operation code 1.
    /// </summary>
    internal void OnClickRMViceMaster(GuildManager.MemberInfo info)
    {
        int ncount = 0;
        for (int index = 0; index < GuildManager.m_ListMember.Count; ++index)
        {
            if (GuildManager.m_ListMember[index].m_uPosition == 2)
                ++ncount;
        }
        if (ncount >= GuildCfg.G_FACTION_MAXVICE)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_MAXVICE_TIP"), 2.0f);
        }
        else
        {
            MsgCommon.CS_FactionOperateMem kData = new MsgCommon.CS_FactionOperateMem();
            kData.memid = info.m_strID;
            kData.operate = 1;
            Network.Send(kData);
        }
    }
    void OnClickClose()
    {
        IGameUI<GuildMemberList>.Close(true);
    }
    void OnClickInfo()
    {
        // GuildInfo is opened with this view's m_pCloseCallback before this view closes, so
        // switching tabs keeps the same close callback.
        IGameUI<GuildInfo>.Instance(true, m_pCloseCallback);
        IGameUI<GuildMemberList>.Close(false);
    }
    void OnClickLog()
    {
        // Same hand-off as OnClickInfo, to the GuildLog panel.
        IGameUI<GuildLog>.Instance(true, m_pCloseCallback);
        IGameUI<GuildMemberList>.Close(false);
    }
    void OnClickYaoqing()
    {
        // The invite panel opens while this view stays open.
        IGameUI<GuildYaoQing>.Instance(true);
    }
}
