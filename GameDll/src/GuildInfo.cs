/*
 * Builds the guild information window from GuildManager's static state. The window is a panel with
 * three list rows: a header (emblem, level, member count, leader, experience), the notice and the
 * slogan, plus buttons shown according to the player's guild position. OnCreate wires every
 * callback, fills the rows through UpdateInfo, sends a member-list request and attaches the shared
 * currency bar. UpdateInfo clears and rebuilds all rows, so it can be run again whenever the guild
 * data changes. The member-list and log buttons pass this window's close callback on before
 * closing it. Disbanding goes through an age check and a confirmation box before a packet is sent.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildInfo : IGameUI<GuildInfo>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_ButtonRequest = null;
    private UIButton m_ButtonDisband = null;
    private UIText m_ButtonRequestTxt = null;
    private UIText m_ButtonDisbandTxt = null;
    private UIList m_infoList = null;

    private UIImage m_redimg = null;
    private UIImage m_redimg1 = null;

    protected override void OnCreate()
    {
        // The panel must exist first, since every later lookup by control name reads from it.
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_information.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_infoList = (UIList)m_uiPanel.GetObject("rivalList");
        m_ButtonRequest = (UIButton)m_uiPanel.SetCallBack("btn_shenqing", OnClickRequest);
        m_ButtonDisband = (UIButton)m_uiPanel.SetCallBack("btn_jiesan", OnClickDisband);
        m_ButtonRequestTxt = (UIText)m_uiPanel.GetObject("txt_shenqing");
        m_ButtonDisbandTxt = (UIText)m_uiPanel.GetObject("txt_jiesan");
        m_redimg = (UIImage)m_uiPanel.GetObject("red_shenqing");
        m_redimg1 = (UIImage)m_uiPanel.GetObject("red_shenqing1");
        // Both red markers start hidden; only UpdateInfo can show them, and only for Master or
        // ViceMaster.
        m_redimg.SetVisible(false);
        m_redimg1.SetVisible(false);
        m_uiPanel.SetCallBack("btn_member", OnClickMemberList);
        m_uiPanel.SetCallBack("btn_dongtai", OnClickLog);
        // Rows are filled from whatever GuildManager already holds, before the member list request
        // below is sent, so the member count reflects the data cached at this moment.
        UpdateInfo();
        // Scrolling is switched off after the rows have been added.
        m_infoList.m_bRollEnable = false;

        CS_FactionGetMemberList Packet = new CS_FactionGetMemberList();
        Network.Send(Packet);

        List<UIMoneyInfoList.MoneyType> listType = new List<UIMoneyInfoList.MoneyType>();
        listType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        listType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        listType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        listType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Four currency types, in this order, go to the shared money bar, which a second Instance
        // call passing false then parents to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listType, 200, 0);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
     }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }
    internal void UpdateInfo()
    {
        // The request button is for Master or ViceMaster, the disband button for Master only, and
        // each text label follows its button.
        m_ButtonRequest.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);
        m_ButtonDisband.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master);
        m_ButtonRequestTxt.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);
        m_ButtonDisbandTxt.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master);
        // The red markers are refreshed only for these two ranks; for any other position they keep
        // their previous visibility.
        if (GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            bool redFlag = GuildRedManage.CheckHasMemRes();
            m_redimg.SetVisible(redFlag);
            m_redimg1.SetVisible(redFlag);
        }
        // Clearing first stops repeated calls from stacking duplicate rows; the three AddLine
        // calls use templates 0, 1 and 2 in display order.
        m_infoList.Clear();
        UIList.Element line = this.m_infoList.AddLine(0, false, true,-1);
        UIIcon icon = (UIIcon)line.m_Collection.GetObject("btn_biaozhi0");
        UIImage dImage = (UIImage)line.m_Collection.GetObject("jt_kuang");
        UIText nameText = (UIText)line.m_Collection.GetObject("jt_level_0");
        UIProgress expProgress = (UIProgress)line.m_Collection.GetObject("progress_score");
        UIText expText = (UIText)line.m_Collection.GetObject("jt_exp");
        UIText countText = (UIText)line.m_Collection.GetObject("jt_chengyuanshu_0");
        UIText masterText = (UIText)line.m_Collection.GetObject("jt_juntuanzhang_0");
        UIText nameText1 = (UIText)line.m_Collection.GetObject("txt_name");
        nameText1.SetText(GuildManager.m_strName);
        // m_uIcon packs two choices: the remainder by 100 picks the frame (1 to 3) and the
        // quotient picks the emblem (1 to 5). For 302, the frame is zjt_juntuandj2 and the emblem
        // zjt_biaozhi2; values outside these ranges leave that image as it was.
        switch (GuildManager.m_uIcon % 100)
		{
            case 1:
                dImage.Load("zjt_juntuandj1");
                break;		
            case 2:
                dImage.Load("zjt_juntuandj2");    
                break;		
            case 3:
                dImage.Load("zjt_juntuandj3");
                break;
		}
        switch (GuildManager.m_uIcon / 100)
		{
            case 1:
			    icon.Load("zjt_biaozhi0");    
			    break;		
		    case 2:
			    icon.Load("zjt_biaozhi1");    
			    break;		
		    case 3:
			    icon.Load("zjt_biaozhi2");    
			    break;		
		    case 4:
			    icon.Load("zjt_biaozhi3");    
			    break;		
		    case 5:
			    icon.Load("zjt_biaozhi4");    
			    break;
		}
        icon.m_pCallBack = OnClickIcon;
        nameText.SetText(string.Format(StringManager.GetString("LEVEL_JI"), GuildManager.m_uLevel.ToString()));
        // Only members whose m_uPosition is 1, 2 or 3 are counted. For example, 5 such members and
        // a maximum of 30 give "5/30".
        int count=0;
        for (int i = 0; i < GuildManager.m_ListMember.Count; i++)
        {
            if (GuildManager.m_ListMember[i].m_uPosition == 1u ||
                GuildManager.m_ListMember[i].m_uPosition == 2u ||
                GuildManager.m_ListMember[i].m_uPosition == 3u)
            {
                count++;
            }
        }
        string str = count.ToString() + "/" + GuildManager.m_uMaxMemberCount.ToString();
        countText.SetText(str);
        masterText.SetText(GuildManager.m_strMasname);
        // The level's config supplies the experience cap: 450 exp against m_maxExp 1000 sets the
        // bar to 0.45 and the text to "450/1000".
        GuildConfig.GuildBaseData data = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        float process = (float)GuildManager.m_uExp / data.m_maxExp;
        expProgress.SetValue(process);
        expText.SetText(GuildManager.m_uExp.ToString() + "/" + data.m_maxExp.ToString());

        UIList.Element line1 = this.m_infoList.AddLine(1, false, true,-1);
        UIText noticeText = (UIText)line1.m_Collection.GetObject("text_neirong");
        UIButton changeGGBtn = (UIButton)line1.m_Collection.GetObject("btn_xiugai0");
        UIText changeText0 = (UIText)line1.m_Collection.GetObject("btn_xiugaitxt0");
        changeGGBtn.m_pCallBack = OnClickChangeGG;
        // An empty notice falls back to the shared placeholder string, and the slogan row below
        // uses the same one.
        if (GuildManager.m_strTips != "")
        {
            noticeText.SetText(GuildManager.m_strTips);
        }
        else
        {
            noticeText.SetText(StringManager.GetString("GUILD_JTZLAZY"));
        }
        // Only Master and ViceMaster see the edit buttons for the notice and the slogan.
        changeGGBtn.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);
        changeText0.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);
        UIList.Element line2 = this.m_infoList.AddLine(2, false, true,-1);
        UIText sloganText = (UIText)line2.m_Collection.GetObject("text_xuanyan");
        UIButton changeGGBtn1 = (UIButton)line2.m_Collection.GetObject("btn_xiugai1");
        UIText changeText1 = (UIText)line2.m_Collection.GetObject("btn_xiugaitxt1");
        if (GuildManager.m_strXuanyan != "")
        {
            sloganText.SetText(GuildManager.m_strXuanyan);
        }
        else
        {
            sloganText.SetText(StringManager.GetString("GUILD_JTZLAZY"));
        }
        changeGGBtn1.m_pCallBack = OnClickChangeXY;
        changeGGBtn1.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);
        changeText1.SetVisible(GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster);

        m_infoList.AdjustSize();
    }
    void OnClickIcon()
    {
        // Clicking the emblem opens the mark-change window; no position check is made here.
        IGameUI<GuildChangeMark>.Instance();
    }
    void OnClickChangeGG()
    {
        // Both edit buttons open the same GuildChangeText window, and the ChangeType argument
        // selects which text is edited.
        IGameUI<GuildChangeText>.Instance().ShowUI(GuildChangeText.ChangeType.GongGao);
    }
    void OnClickChangeXY()
    {
        IGameUI<GuildChangeText>.Instance().ShowUI(GuildChangeText.ChangeType.XuanYan);
    }
    private void OnClickClose()
    {
        IGameUI<GuildInfo>.Close();
    }
    //申请列表
    private void OnClickRequest()
    {
        IGameUI<GuildRequestList>.Instance(); //申请列表
    }
      //解散军团弹出框回调
    private void OnDisbandMessageBox(int buttonIndex)
    {
        // Index 0 is the first entry of the button array built in OnClickDisband, the OK text; any
        // other index sends nothing.
        if (buttonIndex == 0)
        {
            //解散军团
            CS_FactionDelete packet = new CS_FactionDelete();
            // The delete request carries only the guild ID.
            packet.facid = GuildManager.m_uID;
            Network.Send(packet);
        }
    }
        //解散军团
    private void OnClickDisband()
    {
        // Disbanding is refused within 24 hours (86400 seconds) of creation. For a guild created
        // at 1000 with server time 50000, 1000 + 86400 = 87400 is greater, so a tip shows for 2
        // seconds and no dialog opens.
        if (GuildManager.m_uCreatetime + 24 * 3600 > RoleInfo.getServerTimeNow())
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_UNBINDCON"), 2f);
            return;
        }
        string disbandTips = StringManager.GetString("GUILD_DELETE_TIPS");
        string[] ButtonText = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        // The packet is sent only from the dialog callback, so nothing happens until the player
        // confirms.
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(disbandTips, ButtonText, OnDisbandMessageBox);
    }
      //成员列表
    private void OnClickMemberList()
    {
        // This window's close callback is passed to the member list, then this window is closed
        // with false passed to Close.
        IGameUI<GuildMemberList>.Instance(true, m_pCloseCallback);
        IGameUI<GuildInfo>.Close(false);
    }
      //军团动态
    private void OnClickLog()
    {
        // This button does the same hand-off as the member list button, but to the log window.
        IGameUI<GuildLog>.Instance(true, m_pCloseCallback);
        IGameUI<GuildInfo>.Close(false);
    }


}
