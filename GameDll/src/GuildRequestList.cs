/*
 * Join-request screen. UpdateMemberList reads GuildManager.m_ListMember, counts current members
 * for the header, and lists only entries in the approve position, one row per applicant. Each
 * row's agree and refuse buttons carry the applicant's MemberInfo and send CS_FactionOperateMem
 * with the matching operation. The number of applicants listed is written back to
 * GuildManager.m_uExamcount. UpdateMemberList runs on creation and is internal, so it can be
 * called to redraw the list.
 */
using UnityEngine;
/// <summary>
/// 军团申请列表界面，处理入团申请
/// </summary>
class GuildRequestList : IGameUI<GuildRequestList>
{
    private UIPanel m_uiPanel = null;
    private UIList m_List;

    //---------------------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_shenqinglist.xml");


        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_List = (UIList)m_uiPanel.GetObject("message");

        UpdateMemberList();
    }

    //---------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //---------------------------------------------------------------------------
    internal override void OnUpdate()
    {
    }

    //---------------------------------------------------------------------------
    internal void UpdateMemberList()
    {
        // Members, officers and the master count toward the header total; applicants don't.
        int iLiveMemCount = 0;
        for (int i = 0; i < GuildManager.m_ListMember.Count; i++)
        {
            if (GuildManager.m_ListMember[i].m_uPosition == (uint)GuildManager.FACTION_POSITION.POSITION_MEMBER ||
                GuildManager.m_ListMember[i].m_uPosition == (uint)GuildManager.FACTION_POSITION.POSITION_OFFICER ||
                GuildManager.m_ListMember[i].m_uPosition == (uint)GuildManager.FACTION_POSITION.POSITION_MASTER)
            {
                iLiveMemCount++;
            }
        }

        m_uiPanel.SetText("txt_chengyuannum0", iLiveMemCount + "/" + GuildManager.m_uMaxMemberCount);    //本军团等级上限人数     


        // 设置军团成员列表
        m_List.Clear();
        int iMemberCount = GuildManager.m_ListMember.Count;
        uint uCurExamCount = 0;
        for (int i = 0; i < iMemberCount; i++)
        {
            GuildManager.MemberInfo memInfo = GuildManager.m_ListMember[i];
            // Only applicants become rows.
            if (memInfo.m_uPosition != (uint)GuildManager.FACTION_POSITION.POSITION_APPROVE)
                continue;

            uCurExamCount++;
            UIList.Element element = m_List.AddLine(0);
            // The MemberInfo rides on the row and, via SetCallBack, on each button. OnClickAgree
            // and OnClickRefuse read it back from the sender.
            element.m_UserData = memInfo;
            UIIcon iconCollectitem = (UIIcon)element.m_Collection.GetObject("icon0");
            UIIcon iconqufuncollectitem = (UIIcon)element.m_Collection.GetObject("vipkuang");
            UIIcon iconuserheadquantv = (UIIcon)element.m_Collection.GetObject("bgkuang");
            UIIcon iconuserheadquan = (UIIcon)element.m_Collection.GetObject("bgkuang_vip");
            UIText txtVip_Level = (UIText)element.m_Collection.GetObject("vip_level");
            // The icon and the name colour come from the applicant's main partner item and its
            // quality.
            Item.Config itemConfig = Item.GetItem(memInfo.m_uMainMonsterID);
            iconCollectitem.Load(itemConfig.m_strIcon, itemConfig.m_uQuality, Item.ItemType.Partner);

            // A non-zero VIP gets the VIP frames (suffix 1); otherwise the plain ones (suffix 0)
            // are used.
            if (memInfo.m_uVIP != 0)
            {
                iconqufuncollectitem.Load("nc_vipkuang1");
                iconuserheadquantv.Load("nc_vipheadkuang1");
            }
            else
            {
                iconqufuncollectitem.Load("nc_vipkuang0");
                iconuserheadquantv.Load("nc_vipheadkuang0");
            }

            txtVip_Level.SetText(memInfo.m_uVIP.ToString());
            //显示详细信息 

            iconuserheadquantv.m_pCallBack = delegate()
            {
                // memInfo is declared inside the loop, so this callback opens the profile of this
                // row's applicant.
                OnLookOther(memInfo.m_strID);
            };

            element.m_Collection.SetText("txt_name", GameCommon.GetQualityColor(itemConfig.m_uQuality) + memInfo.m_strName);//名称颜色

            // Offline time is shown only when m_uOfftime is non-zero.
            if (memInfo.m_uOfftime != 0)
            {
                element.m_Collection.SetText("jt_lixian", RoleInfo.GetLeaveTime(memInfo.m_uOfftime)); // "已离线"
            }


            element.m_Collection.SetText("txt_level0", memInfo.m_uLevel.ToString());
            element.m_Collection.SetText("txt_power0", memInfo.m_uZDL.ToString());

            element.m_Collection.SetCallBack("btn_agree", OnClickAgree, UIObject.UIObjectType.Button, memInfo);
            element.m_Collection.SetCallBack("btn_refuse", OnClickRefuse, UIObject.UIObjectType.Button, memInfo);
        }

        // The applicant count replaces GuildManager.m_uExamcount on each refresh.
        GuildManager.m_uExamcount = uCurExamCount;

        m_List.AdjustSize();
    }


    //---------------------------------------------------------------------------
    private void OnLookOther(string id)
    {
        // Tapping one's own entry shows a tip instead of the profile.
        if (id == RoleInfo.m_strGuid)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_TIP9"), 2.0f);
            return;
        }

        ChatManage.showPlayerInfo(id, TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL, null, SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL);
    }

    //---------------------------------------------------------------------------
    private void OnClickClose()
    {
        Close(false);
    }

    //---------------------------------------------------------------------------
    private void OnClickAgree()
    {
        GuildManager.MemberInfo memInfo = (GuildManager.MemberInfo)UIManager.m_pSender.m_UserData;
        // Agree and refuse differ only in the operation sent for the applicant's id.
        CS_FactionOperateMem agree = new CS_FactionOperateMem()
        {
            memid = memInfo.m_strID, 
            operate = (int)GuildManager.FACTION_SEPARATE_OPERATE.SEPARATE_AGREE,
        };

        Network.Send(agree);
    }

    //---------------------------------------------------------------------------
    private void OnClickRefuse()
    {
        GuildManager.MemberInfo memInfo = (GuildManager.MemberInfo)UIManager.m_pSender.m_UserData;
        CS_FactionOperateMem refuse = new CS_FactionOperateMem()
        {
            memid = memInfo.m_strID, 
            operate = (int)GuildManager.FACTION_SEPARATE_OPERATE.SEPARATE_REFUSE,
        };

        Network.Send(refuse);
    }
}
