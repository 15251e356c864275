/*
 * Shows the reward entries held in ActivityManage.m_SpecialLogin_Data as a scrolling list, lets
 * the player claim the entries that can be claimed, and keeps the image passed to setRedImg and
 * two arrow effects in step with that list. dealDataList sets the panel titles from
 * ActivityButMain's config. It then calls createList, which reorders the shared entry list in
 * place and builds one row per entry through createItem. GetAward sends a claim and remembers that
 * row's rewards in m_get_reward; the reply arrives on message 5700 in OnUpdateGetAward, which
 * marks the entry claimed, rebuilds the view and shows the rewards. OnUpdate runs each frame to
 * toggle the arrows and to switch the m_objShowGirl model between a base action and random other
 * actions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

class ActivityJieRiDL : IGameUI<ActivityJieRiDL>
{
    UIPanel                             m_uiPanel                       = null;
    UIList                              m_list_Award                    = null;
    List<ActivityOneItem>               m_LCSL_List                     = new List<ActivityOneItem>();

    /// <summary>
    /// True once any row built by the latest createList is in the BOTTON_TYPE_GETING state;
    /// setRedImg passes it on to judgeRed.
    /// </summary>
    bool                                m_red_bool                      = false;
    UIImage                             m_red_Img                       = null;
    uint                                m_Record_ActivityId             = 0;

    /// <summary>
    /// Suffix of the tip string key shown by OnClickShowGirl; it cycles through 1, 2 and 3.
    /// </summary>
    uint                                m_nShowWordIndex                = 1;
    /// <summary>
    /// Game time at which OnUpdate next switches the model's animation; when it is in the past, a
    /// switch is due on the next frame.
    /// </summary>
    float                               m_fActionTime                   = 0.0f;
    /// <summary>
    /// Chooses which kind of animation OnUpdate plays next: false plays m_strActions[0], true plays
    /// one of entries 1 to 4.
    /// </summary>
    bool                                m_bNextSpecial                  = false;
    string[]                            m_strActions                    = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    UIObject3D                          m_objShowGirl                   = null;
    uint                                m_msg_no                        = 0;
    internal UIObject3D                 m_ListArrowObj                  = null;
    internal UIObject3D                 m_ListShangObj                  = null;

    /// <summary>
    /// Rewards of the row whose claim was last sent; OnUpdateGetAward reads them when the reply
    /// arrives and then sets this back to null.
    /// </summary>
    private List<OneReward> m_get_reward = null;

    protected override void OnCreate()
    {
        // The handler is registered before the panel exists, so any reply on 5700 goes to
        // OnUpdateGetAward, which reads the panel through dealDataList.
        Network.Register(5700, OnUpdateGetAward);

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityJieRiDL.xml");

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111u, 0);
        m_ListShangObj.LoadUIEffect(112u, 0);

        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        // The rotation of m_ListShangObj on the next line is read from m_ListArrowObj after this
        // assignment has changed it, so these two lines must stay in this order.
        m_ListArrowObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z + 90));
        m_ListShangObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z - 90));

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);

        // Load my own list;
        dealDataList();
    }

    /// <summary>
    /// Stores the id and rebuilds the whole view from the current shared data.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList();
    }

    /// <summary>
    /// The image can arrive after the list was built, so it is updated at once from the m_red_bool
    /// value left by the last createList.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Shows the image when the caller passes true or when any shared entry is in the
    /// BOTTON_TYPE_GETING state. It does nothing until setRedImg has supplied an image. Called with
    /// no argument, it depends only on the entry states.
    /// </summary>
    internal void judgeRed(bool red_bool = false)
    {
        if (null == m_red_Img)
            return;

        for (int i = 0; i < ActivityManage.m_SpecialLogin_Data.list.Count; i++)
        {
            if (ActivityManage.m_SpecialLogin_Data.list[i].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_GETING)
            {
                red_bool = true;
                break;
            }
        }
        m_red_Img.SetVisible(red_bool);
    }

    internal void dealDataList()
    {

        // First set Title Image.
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // This loop has no break, so when several config entries match both the button's activity
        // id and the show type, the title from the last match is loaded.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId
                    && ActivityButMain.m_Activity_Config[i].activitytype == (uint)ActivityButMain.m_showType)
                {
                    title.Load(ActivityButMain.m_Activity_Config[i].title,false);
                }
        }

        // Second Set List Title and TOP1;
        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title", UIObject.UIObjectType.Text);
        UIText text_Top = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);

        // Unlike the title loop above, this one stops at the first entry with a matching defineid
        // and does not check the show type.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid.ToString()));
                text_Top.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }

        createList();
        judgeRed();
    }

    /// <summary>
    /// Reorders ActivityManage.m_SpecialLogin_Data.list in place: claimable entries first, then
    /// BOTTON_TYPE_NO_GET entries, then the rest, each group in ascending id order. For example,
    /// ids 1 (NO_GET), 2 (GETING) and 3 (GET_OVER) come out as 2, 1, 3. When a server reply is
    /// passed, the entry with that id is first marked as claimed.
    /// </summary>
    void sortSpecialLoginData(SC_GetSpecialLoginReward data = null)
    {
        List<SpecialLoginData> SorList = new List<SpecialLoginData>();
        List<SpecialLoginData> NumberList_Get = new List<SpecialLoginData>();
        List<SpecialLoginData> NumberList_NotGet = new List<SpecialLoginData>();
        List<SpecialLoginData> NumberList_OVER = new List<SpecialLoginData>();

        if (data != null)
        {
            for (int i = 0; i < ActivityManage.m_SpecialLogin_Data.list.Count; i++)
            {
                if (ActivityManage.m_SpecialLogin_Data.list[i].id == data.id)
                {
                    ActivityManage.m_SpecialLogin_Data.list[i].bottonType = (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_GET_OVER;
                    break;
                }
            }
        }


        // This is the shared list itself, not a copy, so the sort reorders the shared data. The
        // Clear below empties it too, which is why the three group lists collect the entries
        // before it.
        SorList = ActivityManage.m_SpecialLogin_Data.list;

        // The comparator orders by ascending id; for equal ids it returns 1.
        SorList.Sort(delegate(SpecialLoginData a, SpecialLoginData b)
        {
            if (a.id < b.id)
                return -1;
            else
                return 1;
        });

        for (int i = 0; i < SorList.Count; i++)
        {
            if (SorList[i].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_GETING)
                NumberList_Get.Add(SorList[i]);
            else if (SorList[i].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_NO_GET)
                NumberList_NotGet.Add(SorList[i]);
            else
                NumberList_OVER.Add(SorList[i]);
        }

        ActivityManage.m_SpecialLogin_Data.list.Clear();

        ActivityManage.m_SpecialLogin_Data.list.AddRange(NumberList_Get);
        ActivityManage.m_SpecialLogin_Data.list.AddRange(NumberList_NotGet);
        ActivityManage.m_SpecialLogin_Data.list.AddRange(NumberList_OVER);
    }

    void createList()
    {
        // Reset before rows are built, because createItem sets it back to true for each claimable
        // row.
        m_red_bool = false;
        
        // sort;
        sortSpecialLoginData();

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_list_Award.Clear();
        UIList.Element item = null;

        // Rows are added in the order the sort left, so row i always matches entry i of the shared
        // list; createItem and GetAward rely on that index.
        for (int i = 0; i < ActivityManage.m_SpecialLogin_Data.list.Count; i++)
        {
            item = m_list_Award.AddLine(0, false, true, -1);

            List<OneReward> a = ActivityManage.m_SpecialLogin_Data.list[i].reward;

            createItem(item, a, i);
        }
        m_list_Award.AdjustSize();

        // Reset List;
        m_list_Award.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
    }

    /// <summary>
    /// Fills one row from entry index of the shared list. It fills the reward slots, the title and
    /// content texts and the claim button, and it shows only the widgets that fit the entry's
    /// state. It also loads the row's background images by the entry's iconid.
    /// </summary>
    void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        // set icon;
        List<UIIcon> iconList = setItemIcon(element);
        List<UIText> textNumberList = setItemIconNum(element);
        List<UIText> textNameList = setItemIconName(element);
        // Each reward takes the slot with the same position. The row has six slots, so a reward
        // list is expected to hold at most six entries.
        for (int i = 0; i < reward.Count; i++)
        {
            uint type = reward[i].RewardType;
            uint id = reward[i].defineid;
            uint itemnum = reward[i].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

            iconList[i].LoadItem(rewardItem, true);
            // rewardItem is declared inside the loop, so each icon's callback opens the info for
            // its own reward.
            iconList[i].m_pCallBack = delegate { showAwardsInfo(rewardItem); };

            textNumberList[i].SetText("X" + itemnum);
            textNameList[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);

            iconList[i].SetVisible(true);
            textNumberList[i].SetVisible(true);
            textNameList[i].SetVisible(true);
        }

        // set title and Content.
        UIText text_Title = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Content = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        text_Title.SetText(ActivityManage.m_SpecialLogin_Data.list[index].title);
        text_Content.SetText(ActivityManage.m_SpecialLogin_Data.list[index].content);

        // Deal Botton;
        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIButton button_get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_NotGet = (UIImage)element.m_Collection.GetObject("image_NotGet", UIObject.UIObjectType.Image);

        UIText text_shijian = (UIText)element.m_Collection.GetObject("text_shijian", UIObject.UIObjectType.Text);
        text_shijian.SetVisible(false);

        int index_Btn = index;
        // The callback calls GetAward with this row's index, which matches the entry because rows
        // are built in list order.
        button_get.m_pCallBack = delegate { GetAward(index_Btn); };
        
        button_Go.SetState(UIButton.State.Hide);

        // For entries in the NO_GET state, the visible text is text_shijian, which shows the
        // entry's bottonStr; text_Go is hidden.
        if (ActivityManage.m_SpecialLogin_Data.list[index].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_NO_GET)
        {
            button_Go.SetVisible(false);
            button_Go.SetState(UIButton.State.Hide);


            image_Go.SetVisible(true);
            button_get.SetVisible(false);
            button_get.SetState(UIButton.State.Hide);
            text_Get.SetVisible(false);
            image_NotGet.SetVisible(false);
            image_Get_Over.SetVisible(false);

            text_Go.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_2")));
            text_Go.SetText(ActivityManage.m_SpecialLogin_Data.list[index].bottonStr);
            text_Go.SetVisible(false);

            text_shijian.SetText(ActivityManage.m_SpecialLogin_Data.list[index].bottonStr);
            text_shijian.SetVisible(true);

        }
        else if (ActivityManage.m_SpecialLogin_Data.list[index].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_GETING)
        { 
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);

            button_get.SetVisible(true);
            button_get.SetState(UIButton.State.Normal);

            text_Get.SetVisible(true);
            image_NotGet.SetVisible(false);
            image_Get_Over.SetVisible(false);
            text_Go.SetVisible(false);

            m_red_bool = true;
        }
        else if (ActivityManage.m_SpecialLogin_Data.list[index].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_GET_OVER)
        {
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);

            button_get.SetVisible(false);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));

            image_Get_Over.SetVisible(true);
            text_Get.SetVisible(true);
            image_NotGet.SetVisible(false);

            text_Go.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            text_Go.SetVisible(false);

        }
        else if (ActivityManage.m_SpecialLogin_Data.list[index].bottonType == (uint)ActivityManage.bottonType_Enum.BOTTON_TYPE_NOT_GET)
        {
            image_NotGet.SetVisible(true);
            button_Go.SetVisible(false);
            image_Go.SetVisible(false);
            button_get.SetVisible(false);

            text_Get.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            image_Get_Over.SetVisible(false);
            text_Get.SetVisible(false);
            
            text_Go.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            text_Go.SetVisible(false);
        }
        

        // switch's img;
        UIImage image_left = (UIImage)element.m_Collection.GetObject("common_message0", UIObject.UIObjectType.Image);
        UIImage image_back = (UIImage)element.m_Collection.GetObject("common_message1", UIObject.UIObjectType.Image);
        UIImage image_left_Star = (UIImage)element.m_Collection.GetObject("common_message1_1", UIObject.UIObjectType.Image);
        UIImage image_right_Star = (UIImage)element.m_Collection.GetObject("common_message1_2", UIObject.UIObjectType.Image);
        DateTime serverTime = RoleInfo.getServerDateTimeNow();
        // Each background image name is a fixed prefix followed by the entry's iconid, so iconid
        // chooses the matching set of images.
        image_left.Load("hd_jrhd_biaodi" + ActivityManage.m_SpecialLogin_Data.list[index].iconid, false);
        image_back.Load("hd_jrhd_zidi" + ActivityManage.m_SpecialLogin_Data.list[index].iconid,false);
        image_left_Star.Load("hd_jrhd_zhuangshizuo" + ActivityManage.m_SpecialLogin_Data.list[index].iconid,false);
        image_right_Star.Load("hd_jrhd_zhuangshiyou" + ActivityManage.m_SpecialLogin_Data.list[index].iconid,false);
    }
      
    void OnBtnGoRob()
    {
        PayManager.RequestItemList();
    }

    /// <summary>
    /// Sends a claim for the entry at this row index, using the shared avtid and the entry's id.
    /// The rewards are kept so that the reply handler can show what was received.
    /// </summary>
    void GetAward(int index_Btn)
    {

        m_get_reward = ActivityManage.m_SpecialLogin_Data.list[index_Btn].reward;
        CS_GetSpecialLoginReward data = new CS_GetSpecialLoginReward();

        data.avtid = ActivityManage.m_SpecialLogin_Data.avtid;
        data.id = ActivityManage.m_SpecialLogin_Data.list[index_Btn].id;

        Network.Send(data);

    }

    /// <summary>
    /// Collects the rewards of listitem[noBtn] from index exchange onward, so rewards before that
    /// index are left out, and opens a choose-one view with them.
    /// </summary>
    void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {
        UIList.Element item = null;
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        for (int j = listitem[noBtn].exchange; j < listitem[noBtn].reward.Count; j++)
        {
            uint type = listitem[noBtn].reward[j].RewardType;

            uint id = listitem[noBtn].reward[j].defineid;
            uint itemnum = listitem[noBtn].reward[j].count;

            UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
            info.id = id;
            info.num = itemnum;
            info.itemtype = (byte)type;
            rewards.Add(info);
        }
        IGameUI<UISelectOneFromALL>.Instance().createChooseView(rewards, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGLJDL, null);
    }

    /// <summary>
    /// Looks up the row's six reward icons in slot order and hides them all; createItem shows only
    /// the slots that receive a reward.
    /// </summary>
    List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);

        List<UIIcon> icon_List = new List<UIIcon>();
        icon_List.Add(icon1);
        icon_List.Add(icon2);
        icon_List.Add(icon3);
        icon_List.Add(icon4);
        icon_List.Add(icon5);
        icon_List.Add(icon6);
        for (int i = 0; i < 6; i++)
        {
            icon_List[i].SetVisible(false);
        }
        return icon_List;
    }
    /// <summary>
    /// Same pattern as setItemIcon, for the six count texts.
    /// </summary>
    List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText textNumber1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText textNumber2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText textNumber3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText textNumber4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText textNumber5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText textNumber6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> textNumber_List = new List<UIText>();
        textNumber_List.Add(textNumber1);
        textNumber_List.Add(textNumber2);
        textNumber_List.Add(textNumber3);
        textNumber_List.Add(textNumber4);
        textNumber_List.Add(textNumber5);
        textNumber_List.Add(textNumber6);
        for (int i = 0; i < 6; i++)
        {
            textNumber_List[i].SetVisible(false);
        }
        return textNumber_List;
    }
    /// <summary>
    /// Same pattern as setItemIcon, for the six name texts.
    /// </summary>
    List<UIText> setItemIconName(UIList.Element element)
    {
        UIText textName1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text);
        UIText textName2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text);
        UIText textName3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text);
        UIText textName4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text);
        UIText textName5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text);
        UIText textName6 = (UIText)element.m_Collection.GetObject("text_Icon_Name_6", UIObject.UIObjectType.Text);

        List<UIText> textName_List = new List<UIText>();
        textName_List.Add(textName1);
        textName_List.Add(textName2);
        textName_List.Add(textName3);
        textName_List.Add(textName4);
        textName_List.Add(textName5);
        textName_List.Add(textName6);
        for (int i = 0; i < 6; i++)
        {
            textName_List[i].SetVisible(false);
        }
        return textName_List;
    }

    #region Packet
    /// <summary>
    /// Handles a claim reply. On a nonzero errorcode it returns without changing anything, and
    /// m_get_reward keeps its value. On success it marks the claimed entry, rebuilds the list and
    /// shows the remembered rewards. If m_get_reward is null, an empty result list is shown.
    /// </summary>
    void OnUpdateGetAward(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_GetSpecialLoginReward data = new SC_GetSpecialLoginReward(p);
        if (data == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }

        if (data.errorcode != 0)
            return;

        // Set Same Btn show award;
        sortSpecialLoginData(data);

        dealDataList();

        List<UIGetRewards.RewardInfo> finalReward = new List<UIGetRewards.RewardInfo>();

        if (m_get_reward != null)
        {
            for (int i = 0; i < m_get_reward.Count; i++)
            {
                UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                info.id = m_get_reward[i].defineid;
                info.itemtype = (byte)m_get_reward[i].RewardType;
                info.num = m_get_reward[i].count;

                finalReward.Add(info);
            }

        }

        UIGetRewards.ShowResult(finalReward);
        m_get_reward = null;
    }
    #endregion

    /// <summary>
    /// Runs each frame. The arrows are updated first, because the animation part returns early
    /// until the model has finished loading.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
        
        // for Girl Action;
        if (null == m_objShowGirl
           || !m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            return;
        }

        float Interval = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
        if (Interval > 0)
        {
            if (m_bNextSpecial)
            {
                // The int overload of Random.Range excludes its upper bound, so Index is 1 to 4
                // and never picks the base action at index 0.
                int Index = UnityEngine.Random.Range(1,5);
                m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[Index], 0, 0, false);
                // The next switch is due when this animation ends, and then the base action plays
                // again.
                m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[Index]);
                m_bNextSpecial = false;
            }
            else
            {
                m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0, 0, false);
                // The base action is held for 4 to 6 seconds before the next random action.
                m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                m_bNextSpecial = true;
            }
        }
    }

    /// <summary>
    /// Shows the next tip string and makes OnUpdate play a random action on its next frame. It does
    /// nothing while IGameUI&lt;UITalkTips&gt;.Instance(false) returns an object.
    /// </summary>
    void OnClickShowGirl()
    {
        if (null != IGameUI<UITalkTips>.Instance(false))
            return;
        // Wraps the suffix back to 1 after 3, so clicks show tips 1, 2, 3, 1, and so on.
        m_nShowWordIndex = (m_nShowWordIndex > 3) ? 1 : m_nShowWordIndex;
        IGameUI<UITalkTips>.Instance().ShowTips(StringManager.GetString("LJDL_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
        ++m_nShowWordIndex;
        // Setting the switch time to now and the flag to true makes the next OnUpdate play one of
        // actions 1 to 4 at once.
        m_fActionTime = GameRoot.m_fTimeSinceGameStart;
        m_bNextSpecial = true;
    }

    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Hides both arrows while the list is scrolling. Otherwise m_ListShangObj shows once the
    /// slider is at least 1. m_ListArrowObj shows while m_fListSize + 10 &lt;= m_fElementSize -
    /// m_fSlider. For example, with a list size of 400 and an element size of 600, it shows up to a
    /// slider of 190 and hides from 191.
    /// </summary>
    void judgeArrowShow()
    {
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
            return;
        }
        else
        {
            if (m_list_Award.m_Scroll.m_fSlider < 1.0f)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            if ((m_list_Award.m_fListSize + 10) <= (m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider))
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
    /// Clears ActivityManage's data for this view before destroying the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataLJDL(null);

        m_uiPanel.Destroy();
    }
}
