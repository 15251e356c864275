//*************************************************************************
//	创建日期:	2014-5-2**
//	文件名稱:	ActivityLXSL.cs
//	说    明:	活动界面
//*************************************************************************

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the panel for one activity record of type 301: its title, description, two end times, and
/// reward tiers the player can claim or go and recharge for. OnCreate registers the reply handler
/// for packet 5650, builds the panel and calls dealDataList. dealDataList picks the record whose id
/// equals ActivityButMain.m_Btn_ActivityId from ActivityManage's shared list, fills the header
/// texts, then calls createList, which reorders the tiers and builds one row per tier through
/// createItem. A claim button sends CS_ActivityGetEnc, and OnUpdateGetLeiChnong handles the reply
/// by showing the rewards, updating the shared data and rebuilding the panel. OnUpdate runs every
/// frame to show or hide the scroll arrows and to cycle the show-girl animations.
/// </summary>
class ActivityLXSL : IGameUI<ActivityLXSL>
{
    /// <summary>
    /// Built in OnCreate; every widget lookup in this class goes through it, so it must exist
    /// before dealDataList runs.
    /// </summary>
    UIPanel m_uiPanel = null;
    UIList m_list_Award = null;
    List<ActivityOneItem> m_LXSL_List = new List<ActivityOneItem>();
    /// <summary>
    /// The record currently shown. If dealDataList finds no match, it keeps the record from an
    /// earlier call.
    /// </summary>
    ActivityOneItem m_LXSL_Info = null;
    /// <summary>
    /// Set to false at the start of createList and to true by createItem for any row in the
    /// claimable state (show == 2); it decides whether the red-dot image is visible.
    /// </summary>
    bool m_red_bool = false;
    /// <summary>
    /// Red-dot image supplied from outside through setRedImg; while it is null, judgeRed does
    /// nothing.
    /// </summary>
    UIImage m_red_Img = null;
    /// <summary>
    /// Stored by setActivityId. dealDataList still picks its record by
    /// ActivityButMain.m_Btn_ActivityId, not by this value.
    /// </summary>
    uint m_Record_ActivityId = 0;
    protected override void OnCreate()
    {
        // The handler is registered before the panel is built, so a claim reply that arrives after
        // creation reaches OnUpdateGetLeiChnong.
        Network.Register(5650, OnUpdateGetLeiChnong);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityLXSL.xml");
        UIObject3D Title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        Title_Effect.LoadUIEffect(71);
        //----获取滑动列表下方的黑箭头和列表上方有黑箭头------
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111);
        m_ListShangObj.LoadUIEffect(112);
        // Both arrows start hidden; after that, judgeArrowShow sets their visibility every frame.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        //----找到存储的活动数据，根据活动数据显示界面------------
        dealDataList(ActivityManage.m_ActivityDataList);
    }
    /// <summary>
    /// Stores the id and then rebuilds the whole panel from the shared activity list.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);        //----找到存储的活动数据，根据活动数据显示界面------------
    }
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }
    /// <summary>
    /// Shows or hides the external red dot. createList calls it once, after every row has had the
    /// chance to set m_red_bool.
    /// </summary>
    internal void judgeRed(bool red_bool )
    {
        if (m_red_Img == null)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }


    /// <summary>
    /// Rebuilds the whole panel. The activity config is scanned twice: once for the title image,
    /// where every matching entry loads its image with no break, and once for the title and
    /// description strings, which stops at the first match.
    /// </summary>
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        //----调整活动界面标题显示------------
        UIImage image_Title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                image_Title.Load(ActivityButMain.m_Activity_Config[i].title, false);
            }
        }
        // Registers this instance with ActivityManage; OnDestroy clears the registration with
        // null.
        ActivityManage.setActivityDataLXSL(this);

        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title", UIObject.UIObjectType.Text);
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString( ActivityButMain.m_Activity_Config[i].titlestrid.ToString() ));
            
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }


        // There is no break, so if several entries have avttype 301 and the current button id, the
        // last one wins.
        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            if (ActivityDataList[i].avttype == 301u
                &&ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_LXSL_Info = ActivityDataList[i];
            }
        }
        //----倒计时后面的结束时间------------
        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);

        // The record's endtime goes through RoleInfo.getServerTimeSpan, and the ticks of the
        // resulting span are used as a DateTime before formatting with
        // GameCommon.ChangeDateTimeToString.
        System.TimeSpan ts_EndTime = RoleInfo.getServerTimeSpan(m_LXSL_Info.endtime);
        System.DateTime startTime = new System.DateTime(ts_EndTime.Ticks);
        string timeStr_EndTime = GameCommon.ChangeDateTimeToString(startTime);
        if (startTime.ToString("HH") == "00")
        {
            ts_EndTime = RoleInfo.getServerTimeSpan(m_LXSL_Info.endtime);
            startTime = new System.DateTime(ts_EndTime.Ticks);
            timeStr_EndTime = GameCommon.ChangeDateTimeToString(startTime);
        }
        text_Time_1.SetText("#c49ec33" + timeStr_EndTime);


        //----累计充值有效时长结束时间------------
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
        // Same conversion as for the end time, applied to encendtime, which is shown in the second
        // time text.
        System.TimeSpan ts_EnableEndTime = RoleInfo.getServerTimeSpan(m_LXSL_Info.encendtime);
        System.DateTime endTime = new System.DateTime(ts_EnableEndTime.Ticks);
        string timeStr_EnableEndTime = GameCommon.ChangeDateTimeToString(endTime);
        if (endTime.ToString("HH") == "00")
        {
            ts_EnableEndTime = RoleInfo.getServerTimeSpan(m_LXSL_Info.encendtime);
            endTime = new System.DateTime(ts_EnableEndTime.Ticks);
            timeStr_EnableEndTime = GameCommon.ChangeDateTimeToString(endTime);
        }
        text_Time_2.SetText("#cfef00d" + timeStr_EnableEndTime);


        // The tier rows depend on m_LXSL_Info, so they are rebuilt after the record has been
        // chosen.
        createList();
    }
    //-------创建领取列表------
    void createList()
    {
        // Reorders the tiers into three groups: claimable (show 2) first, then every other value
        // including 1, then claimed (show 3). Order is kept within each group, so shows [3,1,2,1]
        // become [2,1,1,3].
        m_red_bool = false;
        List<ActivityListItem> LXSL_Item_List = m_LXSL_Info.listitem;
        List<ActivityListItem> LXSL_Item_show_2_List = new List<ActivityListItem>();//领取状态---显示领取
        List<ActivityListItem> LXSL_Item_show_1_List = new List<ActivityListItem>();//领取状态--显示前往
        List<ActivityListItem> LXSL_Item_show_3_List = new List<ActivityListItem>();//领取状态---显示已领取

        for (int i = 0; i < LXSL_Item_List.Count; i++)
        {
            if (LXSL_Item_List[i].show == 2)
            {
                LXSL_Item_show_2_List.Add(LXSL_Item_List[i]);//领取状态---显示领取
            }
            else if(LXSL_Item_List[i].show == 3)
            {
                LXSL_Item_show_3_List.Add(LXSL_Item_List[i]);//领取状态---显示已领取
            }
            else 
            {
                LXSL_Item_show_1_List.Add(LXSL_Item_List[i]);//领取状态---显示前往
            }
        }

        // The groups already hold the items, so clearing the original list loses nothing. The list
        // is the same object held in ActivityManage's shared data, so the new order is visible
        // there too.
        LXSL_Item_List.Clear();
        LXSL_Item_List.AddRange(LXSL_Item_show_2_List);
        LXSL_Item_List.AddRange(LXSL_Item_show_1_List);
        LXSL_Item_List.AddRange(LXSL_Item_show_3_List);
        // Assigns the same list instance back; row index i and listitem[i] now match, which
        // GetAward relies on.
        m_LXSL_Info.listitem = LXSL_Item_List;

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);

        // Removes the rows from an earlier build before adding new ones.
        m_list_Award.Clear();
        UIList.Element element = null;
        for (int i = 0; i < LXSL_Item_List.Count; i++ )
        {
            // Template index is the reward count minus one for 1 to 4 rewards; any other count,
            // including 0 or 5 and more, uses template 3.
            if (LXSL_Item_List[i].reward.Count == 1)
            {
                element = m_list_Award.AddLine(0, false, true);
            }
            else if (LXSL_Item_List[i].reward.Count == 2)
            {
                element = m_list_Award.AddLine(1, false, true);
            }
            else if (LXSL_Item_List[i].reward.Count == 3)
            {
                element = m_list_Award.AddLine(2, false, true);
            }
            else if (LXSL_Item_List[i].reward.Count == 4)
            {
                element = m_list_Award.AddLine(3, false, true);
            }
            else
            {
                element = m_list_Award.AddLine(3, false, true);
            }
            List<OneReward> reward = LXSL_Item_List[i].reward;
            createItem(element, reward, i);
        }

        // Resizes the list after all rows exist, so the size values read by judgeArrowShow reflect
        // the new content.
        m_list_Award.AdjustSize();

        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);

        // Shows the red dot only if at least one built row was claimable.
        judgeRed(m_red_bool);
    }
    //1--reward奖励--2--index是第几个--
    void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        List<UIIcon> icon_List = setItemIcon(element);
        List<UIText> iconNum_List = setItemIconNum(element);
        List<UIText> iconName_List = setItemIconName(element);

        for (int i = 0; i < reward.Count; i++)
        {
            uint itemtype = reward[i].RewardType;
            uint itemid = reward[i].defineid;
            uint itemnum = reward[i].count;

            // Reward type and id are turned into an item config; this config drives the icon, the
            // name, the quality colour and the info popup.
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)(int)itemtype, itemid);
            icon_List[i].LoadItem(rewardItem,true);
            // rewardItem is declared inside the loop, so each icon's callback captures its own
            // item.
            icon_List[i].m_pCallBack = delegate() { showAwardsInfo(rewardItem); };
            // Counts above 1,000,000 are shown in units of ten thousand using integer division
            // plus the "WAN" string: 2,500,000 becomes x250 followed by that suffix. Exactly
            // 1,000,000 is still shown in full.
            if (itemnum > 1000000)
            {
                itemnum = itemnum/10000;
				string wan = string.Format(StringManager.GetString("WAN"));
                iconNum_List[i].SetText("x" + itemnum.ToString()+wan);
            }
            else
            {
                iconNum_List[i].SetText("x" + itemnum.ToString());
            }
            iconName_List[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
            icon_List[i].SetVisible(true);
            iconNum_List[i].SetVisible(true);
            iconName_List[i].SetVisible(true);
        }

        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        // The first line uses the tier's param and total; the second line and the progress text
        // use left and total.
        text_Item_1.SetText("#cfef00d" + string.Format(StringManager.GetString("LIANXUCHONGZHIO"), m_LXSL_Info.listitem[index].param, m_LXSL_Info.listitem[index].total));
        text_Item_2.SetText( string.Format(StringManager.GetString("LEIJICHONGZHI_2"),m_LXSL_Info.listitem[index].left, m_LXSL_Info.listitem[index].total));
        //---------其他奖品按钮的设置------------------
        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        // Passes the row position to GetAward, which reads the tier's no from listitem at that
        // same position.
        int index_Btn = index;
        button_Get.m_pCallBack = delegate()
        {
            GetAward(index_Btn);
        };
        button_Go.m_pCallBack = delegate()
        {
            OnBtnGoRob();
        };
        UIText text_jindu = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);
        text_jindu.SetText(string.Format(StringManager.GetString("LEICHONGSONGLI_1"), m_LXSL_Info.listitem[index].left, m_LXSL_Info.listitem[index].total));
        // State 1 shows the go button, state 2 shows the claim button and raises the red flag, and
        // state 3 shows only the claimed badge. Any other value leaves the row's widgets as the
        // template sets them.
        if (m_LXSL_Info.listitem[index].show==1)
        {
            button_Go.SetVisible(true);
            image_Go.SetVisible(true);
            button_Get.SetVisible(false);
            image_Get.SetVisible(false);
            text_Get.SetVisible(false);
            image_Get_Over.SetVisible(false);
            text_Go.SetText(string.Format(StringManager.GetString("LEICHONGSONGLI_0")));
            text_Go.SetVisible(true);
        }
        else if (m_LXSL_Info.listitem[index].show == 2)
        {
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);
            button_Get.SetVisible(true);
            image_Get.SetVisible(true);
            text_Get.SetVisible(true);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_LQU")));
            image_Get_Over.SetVisible(false);
            text_Go.SetVisible(false);
            m_red_bool = true;
        }
        else if (m_LXSL_Info.listitem[index].show == 3)
        {
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);
            button_Get.SetVisible(false);
            image_Get.SetVisible(false);
            image_Get_Over.SetVisible(true);
            text_Get.SetVisible(false);
            text_Go.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            text_Go.SetVisible(false);
        }

    }
    /// <summary>
    /// The go button only asks PayManager for its item list; it does not change this panel.
    /// </summary>
    void OnBtnGoRob()
    {
        
        PayManager.RequestItemList();
    }
    /// <summary>
    /// Sends the activity id and the tier's no; the server reply is handled in
    /// OnUpdateGetLeiChnong.
    /// </summary>
    void GetAward(int index_Btn)
    {
        CS_ActivityGetEnc Msg = new CS_ActivityGetEnc();
		Msg.avtid = m_LXSL_Info.id;
		Msg.no = m_LXSL_Info.listitem[index_Btn].no;
		Network.Send(Msg);
    }
    /// <summary>
    /// Looks up the six named icon slots and hides those that exist. The returned list keeps slot
    /// order and may hold nulls for missing names.
    /// </summary>
    List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);

        List<UIIcon> icon_List = new List<UIIcon>();
        icon_List.Add(icon_1);
        icon_List.Add(icon_2);
        icon_List.Add(icon_3);
        icon_List.Add(icon_4);
        icon_List.Add(icon_5);
        icon_List.Add(icon_6);

        for (int i = 0; i < 6; i++)
        {
            if (icon_List[i] != null)
            {
                icon_List[i].SetVisible(false);
            }
        }
        return icon_List;
    }
    /// <summary>
    /// Same pattern as setItemIcon, for the six count texts.
    /// </summary>
    List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText icon_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText icon_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText icon_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText icon_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText icon_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText icon_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> text_List = new List<UIText>();
        text_List.Add(icon_1);
        text_List.Add(icon_2);
        text_List.Add(icon_3);
        text_List.Add(icon_4);
        text_List.Add(icon_5);
        text_List.Add(icon_6);

        for (int i = 0; i < 6; i++)
        {
            if (text_List[i] != null)
            {
                text_List[i].SetVisible(false);
            }
        }
        return text_List;
    }
    /// <summary>
    /// Same pattern as setItemIcon, for the six name texts.
    /// </summary>
    List<UIText> setItemIconName(UIList.Element element)
    {
        UIText icon_1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text);
        UIText icon_2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text);
        UIText icon_3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text);
        UIText icon_4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text);
        UIText icon_5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text);
        UIText icon_6 = (UIText)element.m_Collection.GetObject("text_Icon_Name_6", UIObject.UIObjectType.Text);

        List<UIText> text_List = new List<UIText>();
        text_List.Add(icon_1);
        text_List.Add(icon_2);
        text_List.Add(icon_3);
        text_List.Add(icon_4);
        text_List.Add(icon_5);
        text_List.Add(icon_6);

        for (int i = 0; i < 6; i++)
        {
            if (text_List[i] != null)
            {
                text_List[i].SetVisible(false);
            }
        }
        return text_List;
    }
    /// <summary>
    /// Handles the claim reply. It finds the tier by the returned no, shows that tier's rewards,
    /// asks the server to resend the data for the returned activity id, and decrements the local
    /// left count so the panel updates straight away.
    /// </summary>
    void OnUpdateGetLeiChnong(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet msg = new SC_ActivityGetEncRet(p);
        // Replies whose encno is above 10 are ignored without any other effect.
        if (msg.encno > 10)
        {
            return;
        }
        if (msg == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        uint avtid = msg.avtid;
        uint no = msg.no;

        List<OneReward> reward = null;
        // The rewards shown come from the locally stored tier, not from the reply packet.
        for (int i = 0; i < m_LXSL_Info.listitem.Count; i++)
        {
            if (m_LXSL_Info.listitem[i].no == no)
            {
                reward = m_LXSL_Info.listitem[i].reward;
                break;
            }
        }
        List<UIGetRewards.RewardInfo> RewardList = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < reward.Count; i++)
        {
            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.id = reward[i].defineid;
            rewardInfo.itemtype = (byte)reward[i].RewardType;
            rewardInfo.num = reward[i].count;
            RewardList.Add(rewardInfo);
        }

        UIGetRewards.ShowResult(RewardList);


        CS_ActivityDataList Send_Msg = new CS_ActivityDataList();
        Send_Msg.avtid = avtid;
        Network.Send(Send_Msg);

        // dealDataList runs right after the decrement, inside the loops; break leaves only the
        // inner loop, so any later entry with the same id is also scanned.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == avtid)
            {
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == no)
                    {
                        ActivityManage.m_ActivityDataList[i].listitem[j].left--;
                        dealDataList(ActivityManage.m_ActivityDataList);
                        break;
                    }
                }
            }
        }

    }

    
    /// <summary>
    /// Alternates between the standard idle clip and a special one.
    /// </summary>
    bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is the standard idle clip; indices 1 to 4 are the special clips picked at random.
    /// </summary>
    string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    UIObject3D m_objShowGirl = null;
    /// <summary>
    /// Suffix of the tip string key; cycles through 1 to 5.
    /// </summary>
    uint m_nShowWordIndex = 1;
    /// <summary>
    /// Game time at which the next animation may start.
    /// </summary>
    float m_fActionTime = 0f;

    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    /// <summary>
    /// Animations are switched only after the girl's render instance has finished loading. A
    /// standard idle clip is followed by a 4 to 6 second wait; then a random special clip plays,
    /// and the wait is that clip's length.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float fDelta = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (fDelta > 0)
            {
                if (m_bNextSpecial)
                {
                    // The integer Random.Range excludes its upper bound, so this gives 1 to 4 and
                    // never the standard clip at index 0.
                    int nIndex = Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[nIndex], 0f, 0f, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[nIndex]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0f, 0f, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + Random.Range(4f, 6f);
                    m_bNextSpecial = true;
                }
            }
        }
    }
    //-------有关奖品列表的上下箭头显示------------
    void judgeArrowShow()
    {
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            if (m_list_Award.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            if (m_list_Award.m_fListSize + 10 <= m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider)
            {
                m_ListArrowObj.SetVisible(true);

            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }
    /// <summary>
    /// Does nothing while a talk tip is already open. Otherwise it shows the next of five tips,
    /// offset from the girl's animation position, and sets the action time to now so the next
    /// OnUpdate plays a special clip at once.
    /// </summary>
    void OnClickShowGirl()
    {
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            // Wraps the index back to 1 after 5, so the string keys cycle through suffixes 1 to 5.
            m_nShowWordIndex = m_nShowWordIndex > 5 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("SHOP_SHOW_GRIL_TIPS" + m_nShowWordIndex), 
                m_objShowGirl.m_fAnimX + 320f, m_objShowGirl.m_fAnimY + 340f);
            m_nShowWordIndex++;

            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }
    /// <summary>
    /// Opens the item info layer for the clicked reward icon.
    /// </summary>
    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// Clears the ActivityManage registration before the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataLXSL(null);
        m_uiPanel.Destroy();
    }
}
