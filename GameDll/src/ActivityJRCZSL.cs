/*
 * Shows an activity panel with reward tiers from the shared ActivityManage.m_ActivityDataList.
 * dealDataList picks the entry whose avttype is 100 and whose id is
 * ActivityButMain.m_Btn_ActivityId, then fills in the title, description and times, and createList
 * rebuilds the rows. A claim either sends CS_ActivityGetEnc at once or opens a one-of-many picker,
 * and chooseItem later sends that choice. The packet 5650 reply is handled by
 * OnUpdateGetLeiChnong, which shows the rewards, asks for fresh data, lowers the row's local left
 * count and draws the panel again. OnUpdate drives the scroll arrows and an idle animation cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal class ActivityJRCZSL : IGameUI<ActivityJRCZSL>
{
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Scroll hint effects. judgeArrowShow shows m_ListArrowObj from the remaining-content test and
    /// m_ListShangObj from the slider position. Both start hidden.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    private UIList m_list_Award = null;
    private List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    /// <summary>
    /// The activity entry now shown. dealDataList sets it, and the row builders, the claim path and
    /// the reply handler all read it, so each of them assumes dealDataList has already found a
    /// match.
    /// </summary>
    private ActivityOneItem m_LCSL_Info = null;
    /// <summary>
    /// Set true by createItem when any row has show == 2. createList clears it before it builds the
    /// rows and passes it to judgeRed afterwards.
    /// </summary>
    private bool m_red_bool = false;

    /// <summary>
    /// The red-dot image comes from outside through setRedImg. Until it is set, judgeRed does
    /// nothing.
    /// </summary>
    private UIImage m_red_Img = null;

    private uint m_Record_ActivityId = 0;

    /// <summary>
    /// Suffix for the tip string, cycling 1, 2, 3. A value of 4 is reset to 1 before it is used.
    /// </summary>
    private uint m_nShowWordIndex = 1;

    /// <summary>
    /// Game time at which OnUpdate may start the next animation. m_bNextSpecial says whether that
    /// animation is a random special one or the default idle one.
    /// </summary>
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is the default idle action. OnUpdate picks the special actions only from indexes 1
    /// to 4.
    /// </summary>
    private string[] m_strActions = new string[] { "daiji_zhanli" , "daiji_zhanli_teshu" , "shop_daiji1" , "shop_daiji2" , "shop_daiji3" };
    private UIObject3D m_objShowGirl = null;

    /// <summary>
    /// The no of the row waiting for a picker choice. GetAward stores it and chooseItem sends it,
    /// so chooseItem must come after a GetAward that opened the picker.
    /// </summary>
    private uint m_msg_no = 0;

    protected override void OnCreate()
    {
        // Registered before the panel exists. The handler returns early whenever m_uiPanel is
        // null.
        Network.Register(5650,OnUpdateGetLeiChnong);

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityLJDL.xml");

        m_ListArrowObj = m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_ListShangObj = m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);
        // The arrows start hidden. judgeArrowShow decides their visibility on the next update.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        UIObject3D title_Effect = m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D) as UIObject3D;
        title_Effect.LoadUIEffect(71, 0);
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    /// <summary>
    /// Stores the id and draws the panel again from the shared list. dealDataList chooses its entry
    /// by ActivityButMain.m_Btn_ActivityId.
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


    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }

        m_red_Img.SetVisible(red_bool);
    }

    //处理数据列表
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        UIImage title_Img = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);

        for (int i_Config = 0; i_Config < ActivityButMain.m_Activity_Config.Count; i_Config++)
        {
            // This loop has no break, so if several configs share the id, the title image of the
            // last one is the one shown.
            if (ActivityButMain.m_Activity_Config[i_Config].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title_Img.Load(ActivityButMain.m_Activity_Config[i_Config].title, false);
            }
        }

        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title", UIObject.UIObjectType.Text);
        UIText text_Top = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);

        for (int i_Config = 0; i_Config < ActivityButMain.m_Activity_Config.Count; i_Config++)
        {
            // This loop breaks at the first match, so the title and description texts come from
            // the first config with the id.
            if (ActivityButMain.m_Activity_Config[i_Config].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i_Config].titlestrid.ToString()));
                text_Top.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i_Config].descstrid.ToString()));
                break;
            }
        }

        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            // The last entry that matches both tests wins. If none matches, m_LCSL_Info keeps its
            // previous value.
            if (ActivityDataList[i].avttype == 100 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_LCSL_Info = ActivityDataList[i];
            }
        }

        UIText startTime = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText endTime = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
        // The server timestamp is turned into a TimeSpan and then a DateTime from its ticks. Note
        // that text_Time_1 receives endtime and text_Time_2 receives encendtime, whatever the
        // local names suggest.
        TimeSpan ts = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
        System.DateTime k_TimeEnd = new System.DateTime(ts.Ticks);
        string endTimeStr = GameCommon.ChangeDateTimeToString(k_TimeEnd);

		if (k_TimeEnd.ToString("HH") == "00" )
		{
			ts = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
			k_TimeEnd = new System.DateTime(ts.Ticks);
			endTimeStr = GameCommon.ChangeDateTimeToString(k_TimeEnd);
		}

        startTime.SetText("#c49ec33" + endTimeStr);

        TimeSpan s2 = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);
        System.DateTime k_TimeBegin = new System.DateTime(s2.Ticks);
        string beginTimeStr = GameCommon.ChangeDateTimeToString(k_TimeBegin);
        if (k_TimeEnd.ToString("HH") == "00")
        {
            s2 = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);
            k_TimeBegin = new System.DateTime(s2.Ticks);
            beginTimeStr = GameCommon.ChangeDateTimeToString(k_TimeBegin);
        }
        endTime.SetText("#c49ec33" + beginTimeStr);

        createList();
    }

    //创建list
    private void createList()
    {
        //红字判断
        m_red_bool = false;

        // Reorders the rows into claimable (show 2), then other values, then claimed (show 3),
        // keeping their order within each group. For example, shows [3,1,2,2] become [2,2,1,3].
        List<ActivityListItem> allList = m_LCSL_Info.listitem;

        List<ActivityListItem> list_Do = new List<ActivityListItem>();
        List<ActivityListItem> list_Not = new List<ActivityListItem>();
        List<ActivityListItem> list_Finish = new List<ActivityListItem>();

        for (int i_LCSL = 0; i_LCSL < allList.Count; i_LCSL++)
        {
            if (allList[i_LCSL].show == 2)
            {
                list_Do.Add(allList[i_LCSL]);
                continue;
            }
            else if (allList[i_LCSL].show == 3)
            {
                list_Finish.Add(allList[i_LCSL]);
                continue;
            }
            else
            {
                list_Not.Add(allList[i_LCSL]);
            }
        }

        // The items are already held in the three buckets, so clearing the list loses nothing. Row
        // indexes used later by createItem and GetAward refer to this new order.
        allList.Clear();
        allList.AddRange(list_Do);
        allList.AddRange(list_Not);
        allList.AddRange(list_Finish);
        m_LCSL_Info.listitem = allList;

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        // Cleared first so that drawing again does not repeat rows.
        m_list_Award.Clear();

        UIList.Element element_i = null;

        for (int i_LCSL = 0; i_LCSL < allList.Count; i_LCSL++)
        {
            // Adds one line per item in the sorted order. i_LCSL links each line to its index in
            // listitem.
            element_i = m_list_Award.AddLine(0, false, true, -1);
            List<OneReward> reward_i = allList[i_LCSL].reward;
            createItem(element_i, reward_i, i_LCSL);
        }

        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame+1);
        // The red dot is shown only if some row in this pass had show == 2.
        judgeRed(m_red_bool);
    }

    //创建一个列表的item方法
    private void createItem(UIList.Element element,List<OneReward> reward,int index)
    {
        // Both helpers return six slots with every slot hidden. The loop below shows only the
        // slots it fills, so a row with three rewards leaves slots 4 to 6 hidden. reward must have
        // at most six entries.
        List<UIIcon> icon_List = setItemIcon(element);

        List<UIText> icon_text_List = setItemIconNum(element);
        for (int i = 0; i < reward.Count; i++)
        {

            uint rewardType = reward[i].RewardType;
            uint rewardId = reward[i].defineid;
            uint rewardNum = reward[i].count;

            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);

            icon_List[i].LoadItem(rewardItem, true);
            //展示时可以看详情
            {
                // rewardItem is declared inside the loop, so each icon's delegate opens the
                // details of its own item.
                icon_List[i].m_pCallBack = delegate ()
                {
                    showAwardsInfo(rewardItem);
                };

                icon_text_List[i].SetText("X" + rewardNum.ToString());
            }

            icon_List[i].SetVisible(true);
            icon_text_List[i].SetVisible(true);
        }

        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);

        // Shows the tier's total, then left over total.
        text_Item_1.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_0"), m_LCSL_Info.listitem[index].total));
        text_Item_2.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_1"), m_LCSL_Info.listitem[index].left, m_LCSL_Info.listitem[index].total));

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);

        // The index is copied into a local so that the delegate captures this row's value.
        int i_Btn = index;
        button_Get.m_pCallBack = delegate ()
         {
             GetAward(i_Btn);
         };

        //充值
        button_Go.SetState(UIButton.State.Eraseticket);

        if (m_LCSL_Info.listitem[index].show == 1)
        {
            button_Go.SetVisible(true);
            button_Go.SetState(UIButton.State.Eraseticket);
            image_Go.SetVisible(true);
            button_Get.SetVisible(true);
            button_Get.SetState(UIButton.State.Eraseticket);
            text_Get.SetVisible(false);
            image_Get_Over.SetVisible(false);
            text_Go.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_2")));
			text_Go.SetVisible(true);
        }
        else if (m_LCSL_Info.listitem[index].show == 2)
        {
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);
            button_Get.SetVisible(true);
            button_Get.SetState(UIButton.State.Normal);
            text_Get.SetVisible(true);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_LQU")));
            image_Get.SetVisible(true);
            image_Get_Over.SetVisible(false);
            text_Go.SetVisible(false);

            m_red_bool = true;
        }
        else if (m_LCSL_Info.listitem[index].show == 3)
        {
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);
            button_Get.SetVisible(false);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            image_Get_Over.SetVisible(true);
            text_Get.SetVisible(true);
            image_Get.SetVisible(true);
            text_Go.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            text_Go.SetVisible(false);
        }
    }

    //跳转到充值
    private void OnBtnGoRob()
    {
        PayManager.RequestItemList();
    }

    //领取奖励（发送消息和选择奖励）
    private void GetAward(int index_Btn)
    {
        // gettype 0 claims the whole tier at once using the activity id and row no. Any other
        // gettype remembers the no and opens the picker instead.
        if (m_LCSL_Info.listitem[index_Btn].gettype == 0)
        {
            CS_ActivityGetEnc m_msg = new CS_ActivityGetEnc();
            m_msg.avtid = m_LCSL_Info.id;
            m_msg.no = m_LCSL_Info.listitem[index_Btn].no;
            Network.Send(m_msg);
        }
        else
        {
            //选择逻辑
            m_msg_no = m_LCSL_Info.listitem[index_Btn].no;
            createChooseView(m_LCSL_Info.listitem, index_Btn);
        }
    }

    //创建可以选择的埋点界面
    private void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {
        UIList.Element element = null;

        List<UIGetRewards.RewardInfo> choose_AwardList = new List<UIGetRewards.RewardInfo>();

        // Offers only the rewards from index exchange onward. For example, exchange 2 with five
        // rewards offers the entries at indexes 2, 3 and 4.
        for (int j = listitem[noBtn].exchange; j < listitem[noBtn].reward.Count; j++)
        {
            uint rewardType_j = listitem[noBtn].reward[j].RewardType;
            uint rewardId_j = listitem[noBtn].reward[j].defineid;
            uint rewardNum_j = listitem[noBtn].reward[j].count;

            UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
            item.id = rewardId_j;
            item.num = rewardNum_j;
            item.itemtype = (byte)rewardType_j;
            choose_AwardList.Add(item);
        }

        // Instance(true) creates the picker if it does not already exist.
        IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(choose_AwardList, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGLJDL, null);
    }

    internal void chooseItem(uint choose_Num)
    {
        CS_ActivityGetEnc m_msg = new CS_ActivityGetEnc();
        m_msg.avtid = m_LCSL_Info.id;
        m_msg.no = m_msg_no;
        // encno carries the chosen number and num is always 1.
        m_msg.encno = choose_Num;
        m_msg.num = 1;
        Network.Send(m_msg);
    }

    //赋值奖励icon
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        //赋值奖励icon
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);

        List<UIIcon> icon_List = new List<UIIcon>();
        icon_List.Add(icon_Award_1);
        icon_List.Add(icon_Award_2);
        icon_List.Add(icon_Award_3);
        icon_List.Add(icon_Award_4);
        icon_List.Add(icon_Award_5);
        icon_List.Add(icon_Award_6);

        for (int i = 0; i < 6; i++)
        {
            icon_List[i].SetVisible(false);
        }
        return icon_List;
    }

    //赋值奖励iconnum
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        //赋值奖励icon 数值
        UIText icon_text_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText icon_text_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText icon_text_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText icon_text_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText icon_text_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText icon_text_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> icon_text_List = new List<UIText>();
        icon_text_List.Add(icon_text_1);
        icon_text_List.Add(icon_text_2);
        icon_text_List.Add(icon_text_3);
        icon_text_List.Add(icon_text_4);
        icon_text_List.Add(icon_text_5);
        icon_text_List.Add(icon_text_6);

        for (int j = 0; j < 6; j++)
        {
            icon_text_List[j].SetVisible(false);
        }
        return icon_text_List;
    }

    private void OnUpdateGetLeiChnong(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        if (m_uiPanel == null)
        {
            return;
        }
        SC_ActivityGetEncRet m_data = new SC_ActivityGetEncRet(p);

        // Replies with encno above 10 produce no display and no update.
        if (m_data.encno > 10)
        {

        }
        else
        {
            if (m_data == null)
            {
                Debug.Log("OnUpdateGetRob data == null");
                return;
            }

            uint avtId = m_data.avtid;
            uint no = m_data.no;

            List<OneReward> reward = null;

            // Finds the reward list by row no. If no row matches, reward stays null.
            for (int i = 0; i < m_LCSL_Info.listitem.Count; i++)
            {
                if (m_LCSL_Info.listitem[i].no == no)
                {
                    reward = m_LCSL_Info.listitem[i].reward;
                    break;
                }
            }

            List<UIGetRewards.RewardInfo> GetRewardsList = new List<UIGetRewards.RewardInfo>();

            //list数据
            {
                // encno 0 means the whole tier. Any other value is a 1-based index into reward, so
                // encno 2 shows reward[1] only.
                if (m_data.encno == 0)
                {
                    for (int i = 0; i < reward.Count; i++)
                    {
                        UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
                        item.id = reward[i].defineid;
                        item.itemtype = (byte)reward[i].RewardType;
                        item.num = reward[i].count; ;
                        GetRewardsList.Add(item);
                    }
                }
                else
                {
                    UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
                    item.id = reward[m_data.encno - 1].defineid;
                    item.itemtype = (byte)reward[m_data.encno - 1].RewardType;
                    item.num = reward[m_data.encno - 1].count;
                    GetRewardsList.Add(item);
                }
            }


            UIGetRewards.ShowResult(GetRewardsList);

            //重新请求一遍消息
            CS_ActivityDataList cs_DataList = new CS_ActivityDataList();
            cs_DataList.avtid = avtId;
            Network.Send(cs_DataList);

            //本地更新
            for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
            {
                if (ActivityManage.m_ActivityDataList[i].id == avtId)
                {
                    for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                    {
                        if (ActivityManage.m_ActivityDataList[i].listitem[j].no == no)
                        {
                            // Lowers the local left count of the claimed row and draws the whole
                            // panel again. The break leaves only the inner loop.
                            ActivityManage.m_ActivityDataList[i].listitem[j].left = ActivityManage.m_ActivityDataList[i].listitem[j].left - 1;
                            dealDataList(ActivityManage.m_ActivityDataList);
                            break;
                        }
                    }
                }
            }
        }
    }

    //动效控制
    internal override void OnUpdate()
    {
        // Arrows are checked every frame. The animation runs only once the model has finished
        // loading.
        judgeArrowShow();
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            // The cycle plays idle for a random 4 to 6 seconds, then one random special action for
            // its full length, then idle again. It works by alternating m_bNextSpecial.
            float fTime = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (fTime > 0)
            {
                if (m_bNextSpecial)
                {
                    // The integer Range excludes its maximum, so nAction is 1 to 4 and never the
                    // idle action at 0.
                    int nAction = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[nAction], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[nAction]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
    }
    private void OnClickShowGirl()
    {
        // Runs only when no talk tip is already open, so a second click while a tip is showing
        // does nothing.
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;
            // The tip is placed at offsets 320 and 340 from the model's animation position.
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("LJDL_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            // Setting the action time to now and flagging a special makes the next update play a
            // special action at once.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    //控制箭头显示
    private void judgeArrowShow()
    {
        // Both arrows are hidden while the list is scrolling.
        if (m_list_Award.m_Scroll.m_bRolling == true)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
            return;
        }

        // The up arrow appears once the slider reaches 1.0.
        if (m_list_Award.m_Scroll.m_fSlider < 1.0f)
        {
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            m_ListShangObj.SetVisible(true);
        }

        // The down arrow shows while at least 10 units of content lie past the view. With list
        // size 400 and element size 600, a slider of 100 gives 410 <= 500, so it is shown; a
        // slider of 200 gives 410 <= 400, so it is hidden.
        if ((m_list_Award.m_fListSize+10) <= (m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider))
        {
            m_ListArrowObj.SetVisible(true);
        }
        else
        {
            m_ListArrowObj.SetVisible(false);
        }
    }
    protected override void OnDestroy()
    {
        // Clears the activity data through ActivityManage. m_uiPanel is then set to null, so
        // replies that arrive late return early.
        ActivityManage.setActivityDataLJDL(null);
        m_uiPanel.Destroy();
        m_uiPanel = null;
    }

}
