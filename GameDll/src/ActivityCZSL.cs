/*
 * Shows a recharge-reward activity page (activity type 200). Each reward tier is a list row
 * showing its rewards, a go-to-recharge or claim button, and a claimed marker, and the page also
 * shows the activity and reward-claim end times. dealDataList takes the type-200 entry from
 * ActivityManage.m_ActivityDataList, stores its tiers in m_listitem and rebuilds the list through
 * createList, which sorts the rows and sets the red-dot flag. Claim buttons send
 * CS_ActivityGetEnc. OnUpdateCZSLData handles the reply: it records the tier in the shared
 * ActivityManage.danbiGetOver list, marks it claimed, shows the rewards and rebuilds the page.
 * OnUpdate toggles the scroll hint arrows every frame.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityCZSL : IGameUI<ActivityCZSL>
{
    /// <summary>
    /// Values of ActivityListItem.show. createList branches only on Jump, GetEnc and Already. Rows
    /// with Exchange, UnVisible or any other value keep whatever the line template shows, unless
    /// their number is in danbiGetOver.
    /// </summary>
    private enum EncTabShowType
    {
        Jump = 1,       //跳转  
        GetEnc = 2,       //领取奖励
        Already = 3,       //领取之前已领
        Exchange = 4,       //兑换之前领取
        UnVisible = 5,       //隐藏按钮
    }

    private UIPanel m_uiPanel = null;

    private UIList m_list_Award = null;
    /// <summary>
    /// Activity define id copied from ActivityButMain.m_Btn_ActivityId in dealDataList and sent as
    /// avtid when claiming. It is set before createList builds the claim buttons.
    /// </summary>
    private uint m_defineId = 0;
    private UIText m_text_Time_1 = null;
    private UIText m_text_Time_2 = null;

    /// <summary>
    /// Set by createList when any row is claimable (show == GetEnc). It is kept here so setRedImg
    /// can apply it to an image supplied later.
    /// </summary>
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;

    uint m_Record_ActivityId = 0;

    /// <summary>
    /// Tiers of the last type-200 entry processed by dealDataList. OnUpdateCZSLData looks up the
    /// claimed tier's rewards here.
    /// </summary>
    private List<ActivityListItem> m_listitem = null;

    /// <summary>
    /// Tip index cycled through 1 to 5 by OnClickShowGirl and appended to the tip string key.
    /// </summary>
    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    private string[] m_strActions =
        {
            "daiji_zhanli",
            "daiji_zhanli_teshu",
            "shop_daiji1",
            "shop_daiji2",
            "shop_daiji3"
        };
    UIObject3D m_objShowGirl = null;

    /// <summary>
    /// Down and up scroll hint effects, shown and hidden each frame by judgeArrowShow.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    protected override void OnCreate()
    {
        // Registered before the panel is built. The handler reads m_listitem, which only
        // dealDataList fills.
        Network.Register((int)ProtoIndex.SC_ACTIVITIY_GETENC_RET, OnUpdateCZSLData);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityCZSL.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);

        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D);

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        m_text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);

        // The up arrow's rotation on the next line is built from the down arrow's rotation as
        // already changed here, so swapping these two lines changes the up arrow's result.
        m_ListArrowObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z + 90));
        m_ListShangObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z - 90));

        // Both arrows start hidden; judgeArrowShow decides their visibility from the first frame
        // on.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
    }

    /// <summary>
    /// m_Record_ActivityId is stored, but dealDataList selects its data by avttype and
    /// ActivityButMain.m_Btn_ActivityId, not by this id.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    /// <summary>
    /// Applies the current m_red_bool at once, so the red dot is right whether the image arrives
    /// before or after the list was built.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }

    internal void judgeRed(bool red_bool)
    {
        // With no image yet, the flag stays in m_red_bool until setRedImg supplies one.
        if (m_red_Img == null)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }

    //收到领取奖励后回复
    private void OnUpdateCZSLData(GaldevioPacket p)
    {
        Debug.Log("OnUpdateActivityData");
        SC_ActivityGetEncRet data = new SC_ActivityGetEncRet(p);

        if(data == null)
        {
            Debug.Log("OnUpdateActivityData data == null");
        }

        // avtid and no identify the claimed tier. The number goes into danbiGetOver, which
        // createList checks before show, so the tier counts as claimed whatever its show value.
        uint activityIdTmp = data.avtid;
        uint encNo = data.no;

        ActivityManage.danbiGetOver.Add((int)encNo);

        // Marks the tier claimed (show = 3, Already) in every type-200 entry of the shared data
        // list whose id equals avtid.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].avttype == 200 && ActivityManage.m_ActivityDataList[i].id == data.avtid)
            {
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == data.no)
                    {
                        ActivityManage.m_ActivityDataList[i].listitem[j].show = 3;
                    }
                }
            }
        }
		
        //展示奖励
        List<OneReward> listTmp = null;
        // Takes the rewards from the first tier in m_listitem with this number. m_listitem must
        // contain it, because listTmp is read below.
        for (int i = 0; i < m_listitem.Count; i++)
        {
            if (m_listitem[i].no == encNo)
            {
                listTmp = m_listitem[i].reward;
                break;
            }
        }
		//这里显示奖励
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < listTmp.Count; i++)
        {
            // Each OneReward becomes a RewardInfo for the popup; the reward type is cast to byte.
            UIGetRewards.RewardInfo oneReward = new UIGetRewards.RewardInfo();
            oneReward.id = listTmp[i].defineid;
            oneReward.itemtype = (byte)listTmp[i].RewardType;
            oneReward.num = listTmp[i].count;
            rewards.Add(oneReward);
        }

        UIGetRewards.ShowResult(rewards);

        // Rebuilds the page so the claimed tier moves to the claimed group and the red dot is
        // recomputed.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    /// <summary>
    /// Only index 0 is handled: it writes the YUEKA_2 string formatted with index + 1, that is 1.
    /// Any other index leaves the text unchanged.
    /// </summary>
    private void ItemSwitch(int index, UIList.Element element)
    {
        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1");

        int indexTmp = index;
        switch (indexTmp)
        {
            case 0:
                text_Item_1.SetText("#cfef00d" + string.Format(StringManager.GetString("YUEKA_2"), index + 1));
                break;
        }
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        // Loads the title image of every config whose defineid matches the selected button's
        // activity id. There is no break, so the last match wins.
        UIImage title = (UIImage)m_uiPanel.GetObject("title");
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title, false);
            }
        }
        // Registers this page with ActivityManage; OnDestroy clears the registration with null.
        ActivityManage.setActivityDataCZSL(this);

        m_defineId = ActivityButMain.m_Btn_ActivityId;

        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1");
        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title");

        // Title and description texts come from the first matching config, unlike the title image
        // above.
        for(int j=0;j<ActivityButMain.m_Activity_Config.Count;j++)
        {
            if(ActivityButMain.m_Activity_Config[j].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[j].titlestrid.ToString()));

                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[j].descstrid.ToString()));
                   
                break;
            }
        }

        // Only type-200 entries are used. If several exist, each one rebuilds the list and
        // rewrites the times, so the last one is what stays on screen.
        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            if(ActivityDataList[i].avttype != 200)
            {
                continue;
            }
            
            // Ids outside 1..7 are only logged; they are still processed below.
            if(ActivityDataList[i].id > 7 || ActivityDataList[i].id <1)//不是【充值送礼】的数据这时候可以提出来了
            {
                Debug.Log("Not chongzhisongli");
            }

             m_listitem = new List<ActivityListItem>();

             m_listitem = ActivityDataList[i].listitem;

             createList(m_listitem);

            uint endTime = ActivityDataList[i].endtime;
            uint encEndTime = ActivityDataList[i].encendtime;

            // Server timestamps are turned into a TimeSpan, then into a DateTime by its ticks,
            // then formatted by GameCommon.
            System.TimeSpan currentTime = RoleInfo.getServerTimeSpan(endTime);
            System.DateTime formatTime = new System.DateTime(currentTime.Ticks);
            string format = GameCommon.ChangeDateTimeToString(formatTime);
            if (formatTime.ToString("HH") == "00")
            {
                currentTime = RoleInfo.getServerTimeSpan(endTime);
                formatTime = new System.DateTime(currentTime.Ticks);
                format = GameCommon.ChangeDateTimeToString(formatTime);
            }

            // The second text shows encendtime, the reward-claim end time, in m_text_Time_2.
            currentTime = RoleInfo.getServerTimeSpan(encEndTime);
            formatTime = new System.DateTime(currentTime.Ticks);
            string encFormat = GameCommon.ChangeDateTimeToString(formatTime);
            if (formatTime.ToString("HH") == "00")
            {
                currentTime = RoleInfo.getServerTimeSpan(encEndTime);
                formatTime = new System.DateTime(currentTime.Ticks);
                encFormat = GameCommon.ChangeDateTimeToString(formatTime);
            }
            m_text_Time_1.SetText("#cfef00d" + format);
            m_text_Time_2.SetText("#cfef00d" + encFormat);
            Debug.Log("aaa");
        }
    }

    private void createList(List<ActivityListItem> listitemTmp)
    {
        // Sorts tiers into four groups and joins them in this order: rows with any other show
        // value (such as GetEnc), then Jump rows, then tiers in danbiGetOver, then show == 3 rows
        // not in danbiGetOver. Example: A(show 2), B(show 1), C(show 3, claimed number), D(show 3)
        // display as A, B, C, D.
        List<ActivityListItem> listTmp = new List<ActivityListItem>();
        List<ActivityListItem> listTmp2 = new List<ActivityListItem>();
        List<ActivityListItem> goListNotReceived = new List<ActivityListItem>();
        List<ActivityListItem> getListNotReceived = new List<ActivityListItem>();

        // Reset before the rows are scanned so the red dot reflects only the current tiers.
        m_red_bool = false;

        for (int i = 0; i < listitemTmp.Count; i++)
        {
            bool isGetOver = false;
            // Searches the shared claimed numbers for each tier; a duplicate number only sets the
            // same flag again.
            for (int j = 0; j < ActivityManage.danbiGetOver.Count; j++)
            {
                if (listitemTmp[i].no == (uint)ActivityManage.danbiGetOver[j])
                {
                    isGetOver = true;
                }
            }

            if (isGetOver)
            {
                listTmp2.Add(listitemTmp[i]);
            }
            else if (!isGetOver && listitemTmp[i].show == 1)
            {
                goListNotReceived.Add(listitemTmp[i]);
            }
            else if (!isGetOver && listitemTmp[i].show == 3)
            {
                getListNotReceived.Add(listitemTmp[i]);
            }
            else
            {
                listTmp.Add(listitemTmp[i]);
            }
        }
        listTmp.AddRange(goListNotReceived);
        listTmp.AddRange(listTmp2);
        listTmp.AddRange(getListNotReceived);

        UIList.Element element = null;

        // Clears the previous rows before re-fetching the list object and adding the new ones.
        m_list_Award.Clear();

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);

        for (int i = 0; i < listTmp.Count; i++)
        {
            int length ;

            // The template passed to AddLine is the reward count minus one, capped at 3: 1 reward
            // gives 0 and 4 gives 3. Five or more rewards, and also zero rewards, fall through to
            // 3.
            if(listTmp[i].reward.Count==1)
            {
                length = 0;
                element = m_list_Award.AddLine(length, false, true);
            }
            else if(listTmp[i].reward.Count==2)
            {
                length = 1;
                element = m_list_Award.AddLine(length, false, true);
            }
            else if(listTmp[i].reward.Count==3)
            {
                length = 2;
                element = m_list_Award.AddLine(length, false, true);
            }
            else if(listTmp[i].reward.Count==4)
            {
                length = 3;
                element = m_list_Award.AddLine(length, false, true);
            }
            else
            {
                length = 3;
                element = m_list_Award.AddLine(length, false, true);
            }
                
            UIText button_Item_Icon = (UIText)element.m_Collection.GetObject("text_Item_1");

            // param fills the CHONGZHISONGLI_1 text, while text_Item_2 always gets
            // CHONGZHISONGLI_2 formatted with 1.
            uint daynum = listTmp[i].param;
            button_Item_Icon.SetText("#cfef00d" + string.Format(StringManager.GetString("CHONGZHISONGLI_1"), daynum));

            UIText button_Item_Icon_2 = (UIText)element.m_Collection.GetObject("text_Item_2");
            button_Item_Icon_2.SetText(string.Format(StringManager.GetString("CHONGZHISONGLI_2"), 1));

            UIButton button_Item_Get = (UIButton)element.m_Collection.GetObject("button_Item_Get");
            UIButton button_Item_Go = (UIButton)element.m_Collection.GetObject("button_Item_Go");

            UIImage image_Item_Go = (UIImage)element.m_Collection.GetObject("image_Item_Go");
            UIImage image_Over = (UIImage)element.m_Collection.GetObject("image_Over");
            UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get");
            UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go");

            UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get");
            UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go");

            button_Item_Go.m_pCallBack = () =>
            {
                OnBtnGoChongzhi();
            };
            // Copied into a local so each claim callback keeps its own tier number instead of
            // reading the shared loop index later.
            uint noTmp = listTmp[i].no;

            button_Item_Get.m_pCallBack = () =>
                {
                    OnBtnGetAward(noTmp); 
                };

            // Jump: only the go-to-recharge button, its images and its label show.
            if(listTmp[i].show == (uint)EncTabShowType.Jump)
            {
                button_Item_Get.SetVisible(false);
                button_Item_Go.SetVisible(true);

                image_Get.SetVisible(false);
                image_Go.SetVisible(true);
                image_Item_Go.SetVisible(true);
                image_Over.SetVisible(false);

                text_Go.SetVisible(true);
                text_Get.SetVisible(false);
            }
            else if (listTmp[i].show == (uint)EncTabShowType.GetEnc)
            {
                m_red_bool = true;
                button_Item_Get.SetVisible(true);
                button_Item_Go.SetVisible(false);
                
                image_Get.SetVisible(true);
                image_Go.SetVisible(false);
                image_Item_Go.SetVisible(false);
                image_Over.SetVisible(false);

                text_Go.SetVisible(false);
                text_Get.SetVisible(true);

                text_Get.SetText(string.Format(StringManager.GetString("GUILD_LQU")));
            }
            else if (listTmp[i].show == (uint)EncTabShowType.Already)
            {
                button_Item_Get.SetVisible(false);
                button_Item_Go.SetVisible(false);

                image_Get.SetVisible(false);
                image_Go.SetVisible(false);
                image_Item_Go.SetVisible(false);
                image_Over.SetVisible(true);

                text_Go.SetVisible(false);
                text_Get.SetVisible(false);
            }

            // A number in danbiGetOver overrides whatever the show branch above set and forces the
            // claimed look.
            for (int j = 0; j < ActivityManage.danbiGetOver.Count; j++)
            {
                if (ActivityManage.danbiGetOver[j] == listTmp[i].no)
                { 
                    button_Item_Get.SetVisible(false);
                    button_Item_Go.SetVisible(false);

                    image_Get.SetVisible(false);
                    image_Go.SetVisible(false);
                    image_Item_Go.SetVisible(false);
                    image_Over.SetVisible(true);

                    text_Go.SetVisible(false);
                    text_Get.SetVisible(false);
                }
            }
            // All six reward slots are fetched and hidden first, then refilled and shown once per
            // reward. A tier must therefore hold at most six rewards.
            List<UIIcon> itemIconTmp = setItemIcon(element);
            List<UIText> itemIconNumTmp = setItemIconNum(element);
            List<UIText> itemIconNameTmp = setItemIconName(element);
            List<OneReward> listRewardTmp = listTmp[i].reward;
            for (int j = 0; j < listRewardTmp.Count; j++)
            {
                uint RewardType = listRewardTmp[j].RewardType;
                uint defineid = listRewardTmp[j].defineid;
                uint count = listRewardTmp[j].count;

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid);
                itemIconTmp[j].LoadItem(rewardItem, true);
                // rewardItem is declared inside the loop body, so each icon's callback opens info
                // for its own reward.
                itemIconTmp[j].m_pCallBack = () =>
                {
                    showAwardsInfo(rewardItem);
                };
                itemIconNumTmp[j].SetText("X" + count.ToString());
                itemIconNameTmp[j].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                itemIconTmp[j].SetVisible(true);
                itemIconNumTmp[j].SetVisible(true);
                itemIconNameTmp[j].SetVisible(true);
            }
        }
        // The size is adjusted only after all rows are added, and the list entry animation
        // restarts from the next frame.
        m_list_Award.AdjustSize();

        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);

        // Pushes the freshly computed flag to the red image, if one is set.
        judgeRed(m_red_bool);
    }

    //发送领取奖励指令
    private void OnBtnGetAward(uint noTmp)
    {
        // Sends the claim request with m_defineId and the tier number. The page changes only when
        // OnUpdateCZSLData receives the reply.
        uint defineid = m_defineId;
        uint no = noTmp;
        CS_ActivityGetEnc data = new CS_ActivityGetEnc() { avtid = defineid, no =  noTmp};
        Network.Send(data);

        Debug.Log("OnBtnGetAward");
    }

    private void OnBtnGoChongzhi()
    {
        // Starts recharge by requesting the pay item list.
        PayManager.RequestItemList();

    }

    /// <summary>
    /// Returns the six reward icon slots in order and hides each one that is present; entries may
    /// be null and are then skipped.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1");
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2");
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3");
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4");

        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5");
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6");

        List<UIIcon> listItemIconTmp = new List<UIIcon>();
        listItemIconTmp.Add(icon_Award_1);
        listItemIconTmp.Add(icon_Award_2);
        listItemIconTmp.Add(icon_Award_3);
        listItemIconTmp.Add(icon_Award_4);

        listItemIconTmp.Add(icon_Award_5);
        listItemIconTmp.Add(icon_Award_6);

        for (int i = 0; i < 6; i++)
        {
            if (listItemIconTmp[i] != null)
            {
                listItemIconTmp[i].SetVisible(false);
            }
        }

        return listItemIconTmp;
    }
    /// <summary>
    /// Same pattern as setItemIcon for the six count texts; index j matches icon j.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText text_Icon_Num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1");
        UIText text_Icon_Num_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2");
        UIText text_Icon_Num_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3");

        UIText text_Icon_Num_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4");
        UIText text_Icon_Num_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5");
        UIText text_Icon_Num_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6");

        List<UIText> listItemIconNumTmp = new List<UIText>();
        listItemIconNumTmp.Add(text_Icon_Num_1);
        listItemIconNumTmp.Add(text_Icon_Num_2);
        listItemIconNumTmp.Add(text_Icon_Num_3);
        listItemIconNumTmp.Add(text_Icon_Num_4);

        listItemIconNumTmp.Add(text_Icon_Num_5);
        listItemIconNumTmp.Add(text_Icon_Num_6);

        for (int i = 0; i < 6; i++)
        {
            if (listItemIconNumTmp[i] != null)
            {
                listItemIconNumTmp[i].SetVisible(false);
            }
        }

        return listItemIconNumTmp;
    }

    /// <summary>
    /// Same pattern for the six reward name texts, also indexed in step with the icons.
    /// </summary>
    private List<UIText> setItemIconName(UIList.Element element)
    {
        UIText text_Icon_Name_1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1");
        UIText text_Icon_Name_2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2");
        UIText text_Icon_Name_3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3");

        UIText text_Icon_Name_4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4");
        UIText text_Icon_Name_5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5");
        UIText text_Icon_Name_6 = (UIText)element.m_Collection.GetObject("text_Icon_Name_6");

        List<UIText> listItemIconNameTmp = new List<UIText>();
        listItemIconNameTmp.Add(text_Icon_Name_1);
        listItemIconNameTmp.Add(text_Icon_Name_2);
        listItemIconNameTmp.Add(text_Icon_Name_3);
        listItemIconNameTmp.Add(text_Icon_Name_4);

        listItemIconNameTmp.Add(text_Icon_Name_5);
        listItemIconNameTmp.Add(text_Icon_Name_6);

        for (int i = 0; i < 6; i++)
        {
            if (listItemIconNameTmp[i] != null)
            {
                listItemIconNameTmp[i].SetVisible(false);
            }
        }

        return listItemIconNameTmp;
    }

    /// <summary>
    /// day is the total count of whole days, not a remainder, while hour, minute and second are
    /// remainders. Example: 90061 gives year 0, day 1, hour 1, minute 1, second 1.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string strTime = "";
        int year = timeNum / (3600 * 24 * 7 * 4);
        int month = timeNum / (3600 * 24 * 7);
        int day = timeNum / (3600 * 24);
        int hour = (timeNum / 3600) % 24;
        int branch = (timeNum % 3600) / 60;
        int second = timeNum % 60;

        strTime = year.ToString() + StringManager.GetString("TIME_YEAR") + day.ToString()
                                    + StringManager.GetString("TIME_DAY") + hour.ToString()
                                    + StringManager.GetString("TIME_HOUR") + branch.ToString()
                                    + StringManager.GetString("TIME_MINUTE") + second.ToString()
                                    + StringManager.GetString("TIME_SECOND");

        return strTime;
    }


    internal override void OnUpdate()
    {
        judgeArrowShow();
    }

    /// <summary>
    /// While the list is scrolling, both arrows hide. At rest, the up arrow shows once m_fSlider
    /// reaches 1. The down arrow shows while m_fListSize + 10 &lt;= m_fElementSize - m_fSlider.
    /// Example with sizes 400 and 600: slider 150 gives 410 &lt;= 450, so it shows; slider 200
    /// gives 410 &lt;= 400, false, so it hides.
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
            if (m_list_Award.m_Scroll.m_fSlider < 1)     //正在第一条的话, 隐藏上滑提示箭头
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

    private void OnClickShowGirl()
    {
        // A tip is shown only when no UITalkTips exists yet. The index runs 1..5: after tip 5 it
        // becomes 6, and the next click resets it to 1. The click time is recorded and
        // m_bNextSpecial is set.
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            m_nShowWordIndex = m_nShowWordIndex > 5 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance().ShowTips(StringManager.GetString("SHOP_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320f, m_objShowGirl.m_fAnimY + 340f);
            m_nShowWordIndex++;
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        // Opens the item info layer for the reward whose icon was tapped.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }
    protected override void OnDestroy()
    {
        // Unregisters from ActivityManage before destroying the panel.
        ActivityManage.setActivityDataCZSL(null);
        m_uiPanel.Destroy();
    }
}
