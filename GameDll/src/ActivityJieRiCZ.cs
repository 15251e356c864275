/*
 * Shows a staged reward panel for the activity whose id is ActivityButMain.m_Btn_ActivityId, read
 * from ActivityManage.m_ActivityDataList. dealDataList sets the title, description and two end
 * times. createList then builds one row per stage through createItem, scrolls to a chosen stage
 * and updates a red-dot image supplied by the caller. Claim buttons send CS_ActivityGetEnc, and
 * the handler for packet 5650 registered in OnCreate shows the rewards, requests fresh activity
 * data, lowers the stage's local counter and redraws everything. OnUpdate re-evaluates the scroll
 * arrows every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class ActivityJieRiCZ : IGameUI<ActivityJieRiCZ>
{
    UIPanel m_uiPanel = null;
    UIList m_list_Award = null;                 //阶段奖励list

    List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();

	/// <summary>
	/// Entry of the shown activity, chosen in dealDataList. createList, createItem, GetAward and
	/// the claim handler all read it, so dealDataList must run before any of them.
	/// </summary>
	ActivityOneItem m_JieRiCZ_Info = null;

    bool m_red_bool = false;                                        //判断红点的bool

    /// <summary>
    /// Red-dot image passed in through setRedImg; it stays null until then.
    /// </summary>
    UIImage m_red_Img = null;

    uint m_Record_ActivityId = 0;                       //活动ID

    UInt32 m_nShowWordIndex = 1;

    float m_fActionTime = 0;
    bool m_bNextSpecial = false;

    string[] m_strActions = new string[] 
    {
	                "daiji_zhanli",
			        "daiji_zhanli_teshu",
			        "shop_daiji1",
			        "shop_daiji2",
			        "shop_daiji3"
    };

    UIObject3D m_objShowGirl = null;

    //list上下箭头
    internal UIObject3D m_ListArrowObj = null;

    /// <summary>
    /// Up-arrow effect, paired with m_ListArrowObj as the down arrow. Both start hidden and
    /// judgeArrowShow toggles them.
    /// </summary>
    internal UIObject3D m_ListShangObj = null;

    protected override void OnCreate()
	{
        // Registers the claim-reply handler before the panel is built, so it is in place before
        // any claim can be sent.
        Network.Register(5650, OnUpdateGetLeiChnong);

		m_uiPanel = UIManager.CreatePanel("ui/uiActivityJieRiCZ.xml");
        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        // The down arrow's stored rotation is turned 90 degrees about z; the up arrow's rotation
        // is then computed from that already-updated value minus 90.
        m_ListArrowObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z + 90));
        m_ListShangObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z - 90));
        // Fills the panel straight away from the shared activity list, which relies on m_uiPanel
        // having been created above.
        dealDataList(ActivityManage.m_ActivityDataList);
    }
    /// <summary>
    /// While the list is scrolling both arrows are hidden. Otherwise the up arrow shows once the
    /// slider is 1 or more, and the down arrow shows while the list size plus 10 still fits within
    /// element size minus slider. E.g. element size 1360 and list size 680: slider 600 gives 690
    /// &lt;= 760, so it is shown; slider 700 gives 690 &lt;= 660, so it is hidden.
    /// </summary>
    private void judgeArrowShow()
    {
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            if (m_list_Award.m_Scroll.m_fSlider < 1)                            //判断上箭头图片显示不显示
            {
                m_ListShangObj.SetVisible(false);
            }
            else { m_ListShangObj.SetVisible(true); }
            if (m_list_Award.m_fListSize + 10 <= m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider)                            //判断下箭头图片显示不显示
            {
                m_ListArrowObj.SetVisible(true);
            }
            else { m_ListArrowObj.SetVisible(false); }
        }
    }

    /// <summary>
    /// Stores the id and redraws from the shared list; the stage data itself is still picked by
    /// ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }

    /// <summary>
    /// Does nothing until setRedImg has supplied an image.
    /// </summary>
    internal void judgeRed(bool red_bool)                               //是否显示阶段领取的小红点
    {
        if (m_red_Img == null) { return; }
        m_red_Img.SetVisible(red_bool);
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        //设置活动标题
        UIImage title_Img = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // Loads the title for every config entry matching the selected id, so with duplicates the
        // last match wins, while the text loop below stops at the first match.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title_Img.Load(ActivityButMain.m_Activity_Config[i].title, false);
            }
        }

        //设置描述
        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title",UIObject.UIObjectType.Text);
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid.ToString()));
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }

        // There is no break, so the last entry with the selected id is used. If none matches,
        // m_JieRiCZ_Info keeps its previous value.
        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            if (ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_JieRiCZ_Info = ActivityDataList[i];
            }
        }

        //界面时间设置
        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
		// The server time span becomes a DateTime through its tick count and is formatted for
		// display. endtime feeds the first time label and encendtime the second.
		TimeSpan ts1 = RoleInfo.getServerTimeSpan(m_JieRiCZ_Info.endtime);
		DateTime dt1 = new DateTime(ts1.Ticks);
        string timeStart = GameCommon.ChangeDateTimeToString(dt1);

        if (dt1.ToString("HH") == "00") 
        {
            ts1 = RoleInfo.getServerTimeSpan(m_JieRiCZ_Info.endtime);
            dt1 = new DateTime(ts1.Ticks);
            timeStart = GameCommon.ChangeDateTimeToString(dt1);
        }


        text_Time_1.SetText("#cfef00d" + timeStart);

		TimeSpan ts2 = RoleInfo.getServerTimeSpan(m_JieRiCZ_Info.encendtime);
		DateTime dt2 = new DateTime(ts2.Ticks);
        string timeEnd = GameCommon.ChangeDateTimeToString(dt2);
        if (dt2.ToString("HH") == "00") 
        {
            ts2 = ts2 = RoleInfo.getServerTimeSpan(m_JieRiCZ_Info.encendtime);
            dt2 = new DateTime(ts2.Ticks);
            timeEnd = GameCommon.ChangeDateTimeToString(dt2);
        }
        text_Time_2.SetText("#cfef00d" + timeEnd);

		// The list is rebuilt only after m_JieRiCZ_Info is set, because createList and createItem
		// read its stages.
		createList ();
    }
          
    private void createList()
    {
        // Reset here, set by createItem for any stage with show 2, and passed to the red dot at
        // the end of this method.
        m_red_bool = false;
		double startTime = RoleInfo.getServerTimeNow();
        List<ActivityListItem> list = m_JieRiCZ_Info.listitem;
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_list_Award.Clear();
        UIList.Element element = null;
        // The template is picked by reward count: 1, 2 and 3 rewards use templates 0, 1 and 2, and
        // four or more use template 3.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].reward.Count == 1)
            {
                element = m_list_Award.AddLine(0, false, true);
            }
            else if (list[i].reward.Count == 2)
            {
                element = m_list_Award.AddLine(1, false, true);
            }
            else if (list[i].reward.Count == 3)
            {
                element = m_list_Award.AddLine(2, false, true);
            }
            else if (list[i].reward.Count == 4)
            {
                element = m_list_Award.AddLine(3, false, true);
            }
            else
            {
                element = m_list_Award.AddLine(3, false, true);
            }
            List<OneReward> rewardInfo = list[i].reward;
            createItem(element, rewardInfo, i);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        int nSlider = (int)m_list_Award.m_Scroll.m_fSlider;
        // Each row is treated as 340 units tall when the chosen stage index is turned into a
        // scroll offset.
        int perListHigh = 340;
        int yu = nSlider % perListHigh;
        int index = 0;
        // The loop stops at the first stage that either has show 2, or has show 1 with param
        // within 12 hours either side of now. E.g. param 100000 matches times in (56800, 143200].
        // Stages with show 3 or other values never stop it, and if nothing matches, index stays 0
        // and the list scrolls to the top.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].show == 2)
            {
                index = i;
                break;
            }
            else
            {
                if (list[i].show == 3)                                   //是领取完的时不能往下拉一格
                {
                    continue;
                }
                if (list[i].show == 1)
                {
                    double timeParam_1 = list[i].param - 12 * 60 * 60;
                    double timeParam_2 = list[i].param + 12 * 60 * 60;
                    if (startTime > timeParam_1 && startTime <= timeParam_2)
                    {
                        index = i;
                        break;
                    }
                }
                else
                {
                    if (yu != 0)
                    {
                        continue;
                    }
                }

            }
        }
        // E.g. index 3 gives a slider target of 1020.
        int high = perListHigh * index;
        m_list_Award.m_Scroll.SetSlider(high, 0.2f, false);
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Fills one row for stage index: the reward slots, the date and progress texts, and the button
    /// group for its show state. The rewards must fit the six slots the setItem helpers return.
    /// </summary>
    private void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        List<UIIcon> uiIcon = setItemIcon(element);
        List<UIText> iconNum = setItemIconNum(element);
        List<UIText> iconName = setItemIconName(element);
        for (int i = 0; i < reward.Count; i++)
        {
            RewardManager.ERewardType eRewardType = (RewardManager.ERewardType)reward[i].RewardType;

            uint defineid = reward[i].defineid;

            uint count = reward[i].count;

            Item.Config awardItem = RewardManager.GetRewardItem(eRewardType, defineid);

            // Slots are filled in order, so the first reward.Count of the six hidden slots become
            // visible.
            uiIcon[i].LoadItem(awardItem, true);

            // awardItem is a local of this iteration, so each slot's callback shows its own item.
            uiIcon[i].m_pCallBack = () => showAwardsInfo(awardItem);

            iconNum[i].SetText("X" + count.ToString());

            iconName[i].SetText(GameCommon.GetQualityColor(awardItem.m_uQuality) + awardItem.m_strName);

            uiIcon[i].SetVisible(true);

            iconNum[i].SetVisible(true);

            iconName[i].SetVisible(true);
        }

        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
		double startTime = RoleInfo.getServerTimeNow();
		// param serves both as a server timestamp for the stage date and as the centre of the
		// 12-hour window below.
		DateTime dt = RoleInfo.getServerTimeDateTime(m_JieRiCZ_Info.listitem[index].param);
        string time = GameCommon.ChangeDateTimeToString(dt);
        text_Item_1.SetText("#cfef00d" + string.Format(StringManager.GetString("JIRRICHONGZHI_1"), time, m_JieRiCZ_Info.listitem[index].total));
        text_Item_2.SetText(string.Format(StringManager.GetString("LEIJICHONGZHI_2"), m_JieRiCZ_Info.listitem[index].left, m_JieRiCZ_Info.listitem[index].total));

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);

        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);

        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        // index is the stage's position in m_JieRiCZ_Info.listitem, which GetAward uses to look up
        // that stage's no.
        button_Get.m_pCallBack = () => GetAward(index);
        button_Go.m_pCallBack = () => { OnBtnGoRob(); };
        //进度显示
        UIText text_jindu = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);
        text_jindu.SetText(string.Format(StringManager.GetString("LEICHONGSONGLI_1"), (m_JieRiCZ_Info.listitem[index].left), m_JieRiCZ_Info.listitem[index].total));        
        // For show 1 only the go group is visible. The button gets SetState(0) only inside param
        // plus or minus 12 hours and state 2 before or after that window, and once the window has
        // passed the label switches to STAR_KEJI_17.
        if (m_JieRiCZ_Info.listitem[index].show == 1)
        {
            button_Go.SetVisible(true);
            image_Go.SetVisible(true);

            button_Get.SetVisible(false);
            image_Get.SetVisible(false);
            text_Get.SetVisible(false);
            image_Get_Over.SetVisible(false);

            text_Go.SetText(string.Format(StringManager.GetString("LEICHONGSONGLI_0")));
            text_Go.SetVisible(true);
            double timeParam_1 = m_JieRiCZ_Info.listitem[index].param - 12 * 60 * 60;
            double timeParam_2 = m_JieRiCZ_Info.listitem[index].param + 12 * 60 * 60;
            if (startTime > timeParam_1 && startTime <= timeParam_2)
            {
                button_Go.SetState(0);
            }
            else if(startTime > timeParam_2)
            {
                button_Go.SetState(2);
                text_Go.SetText(string.Format(StringManager.GetString("STAR_KEJI_17")));
            }
            else
            {
                button_Go.SetState(2);
            }
        }
        else if (m_JieRiCZ_Info.listitem[index].show == 2)
        {
            // For show 2 only the claim group is visible, and the red-dot flag is raised for
            // createList.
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
        else if (m_JieRiCZ_Info.listitem[index].show == 3)
        {
            // For show 3 only the claimed image is visible.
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

    private void OnBtnGoRob()
    {
        // The go button opens the payment item list through PayManager.
        PayManager.RequestItemList();
    }


    /// <summary>
    /// Sends a claim identified by activity id and stage no. The view does not change until the
    /// reply handler runs.
    /// </summary>
    private void GetAward(int index_Btn)
    {
        CS_ActivityGetEnc tempPost = new CS_ActivityGetEnc()
        {
            avtid = m_JieRiCZ_Info.id,                  //活动id
            no = m_JieRiCZ_Info.listitem[index_Btn].no,
        };
        Network.Send(tempPost);
    }

    /// <summary>
    /// Looks up the six icon slots, hides each one found and returns them in order 1 to 6. A slot
    /// missing from the template stays in the list as null.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        //item_1
        UIIcon iamge_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        //item_2
        UIIcon iamge_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        //item_3
        UIIcon iamge_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        //item_4
        UIIcon iamge_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        //item_5
        UIIcon iamge_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        //item_6
        UIIcon iamge_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);

        List<UIIcon> uiIcon = new List<UIIcon>();
        uiIcon.Add(iamge_1);
        uiIcon.Add(iamge_2);
        uiIcon.Add(iamge_3);
        uiIcon.Add(iamge_4);
        uiIcon.Add(iamge_5);
        uiIcon.Add(iamge_6);

        //先将所有道具框隐藏
        for (int i = 0; i < 6; i++)
        {
            if (uiIcon[i] != null)
            {
                uiIcon[i].SetVisible(false);
            }
        }

        return uiIcon;
    }

    /// <summary>
    /// Follows the same pattern as setItemIcon, for the six count labels.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText iconNum_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText iconNum_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText iconNum_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText iconNum_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText iconNum_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText iconNum_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> iconNum = new List<UIText>();
        iconNum.Add(iconNum_1);
        iconNum.Add(iconNum_2);
        iconNum.Add(iconNum_3);
        iconNum.Add(iconNum_4);
        iconNum.Add(iconNum_5);
        iconNum.Add(iconNum_6);

        //先将所有道具数量隐藏
        for (int i = 0; i < 6; i++)
        {
            if (iconNum[i] != null)
            {
                iconNum[i].SetVisible(false);
            }
        }

        return iconNum;
    }
    /// <summary>
    /// Follows the same pattern as setItemIcon, for the six name labels.
    /// </summary>
    private List<UIText> setItemIconName(UIList.Element element)
    {
        UIText iconName_1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text);
        UIText iconName_2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text);
        UIText iconName_3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text);
        UIText iconName_4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text);
        UIText iconName_5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text);
        UIText iconName_6 = (UIText)element.m_Collection.GetObject("text_Icon_Name_6", UIObject.UIObjectType.Text);

        List<UIText> iconName = new List<UIText>();
        iconName.Add(iconName_1);
        iconName.Add(iconName_2);
        iconName.Add(iconName_3);
        iconName.Add(iconName_4);
        iconName.Add(iconName_5);
        iconName.Add(iconName_6);

        //先将所有道具名称隐藏
        for (int i = 0; i < 6; i++)
        {
            if (iconName[i] != null)
            {
                iconName[i].SetVisible(false);
            }
        }

        return iconName;
    }

    private void OnUpdateGetLeiChnong(GaldevioPacket p)                                                      //领取奖励返回
    {
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet packetRet = new SC_ActivityGetEncRet(p);
        if (packetRet == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        // An encno of -1 ends handling with no reward popup, data request or redraw.
        if (packetRet.encno == -1)
        {
            return;
        }
        uint activityId = packetRet.avtid;
        uint no = packetRet.no;
        List<OneReward> listOneReward = null;
        // The reward list is taken from the stage whose no matches the reply.
        for (int i = 0; i < m_JieRiCZ_Info.listitem.Count; i++)
        {
            if (m_JieRiCZ_Info.listitem[i].no == no)
            {
                listOneReward = m_JieRiCZ_Info.listitem[i].reward;
                break;
            }
        }
        List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < listOneReward.Count;i++ )
        {
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = listOneReward[i].defineid;
            // The reward type is narrowed to a byte for the result popup.
            reward.itemtype = (byte)listOneReward[i].RewardType;
            reward.num = listOneReward[i].count;
            rewardInfos.Add(reward);
        }
        UIGetRewards.ShowResult(rewardInfos);

        // Asks the server for fresh data for this activity.
        CS_ActivityDataList packet = new CS_ActivityDataList()
        {
            avtid = activityId,                                             //活动ID
        };
        Network.Send(packet);

        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == activityId)
            {
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == no)
                    {
                        // The local copy's left counter for the claimed stage drops by one, and
                        // the panel is redrawn at once without waiting for the requested data.
                        ActivityManage.m_ActivityDataList[i].listitem[j].left--;
                        dealDataList(ActivityManage.m_ActivityDataList);
                        break;
                    }
                }
            }
        }
    }

    internal override void OnUpdate()
    {
        judgeArrowShow();
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float fTimeDif = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (fTimeDif > 0)
            {
                if (!m_bNextSpecial)
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                    m_bNextSpecial = true;
                }
                else
                {
                    int nIndex = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[nIndex], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[nIndex]);
                    m_bNextSpecial = false;
                }
            }
        }
    }

    private void OnClickShowGirl()
    {
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            m_nShowWordIndex = m_nShowWordIndex > 5 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("SHOP_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

	private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

    protected override void OnDestroy()
    {
		// Clears the data ActivityManage keeps through setActivityDataLCSL before the panel is
		// destroyed.
		ActivityManage.setActivityDataLCSL(null);
        m_uiPanel.Destroy();
    }
       
}
