/*
 * Shows one activity panel whose reward rows come from the entry in the shared
 * ActivityManage.m_ActivityDataList that matches ActivityButMain.m_Btn_ActivityId. OnCreate
 * registers a handler for network message 5650, builds the panel and calls dealDataList.
 * dealDataList fills the titles and end times, then calls createList, which reorders the rows and
 * builds one list line per row through createItem. A row's Get button leads to GetAward, which
 * either sends the claim at once or opens a chooser whose pick comes back through chooseItem. The
 * server reply reaches OnUpdateGetLeiChnong, which shows the rewards, lowers the row's left count
 * and rebuilds everything through dealDataList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton UI reached through IGameUI; each dealDataList call hands this instance to
/// ActivityManage.setActivityDataLJDL, and OnDestroy clears that reference.
/// </summary>
class ActivityLJDL : IGameUI<ActivityLJDL>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;
    private List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    /// <summary>
    /// The activity entry being shown. It is a reference into ActivityManage.m_ActivityDataList, so
    /// reordering its listitem in createList changes the shared data as well.
    /// </summary>
    private ActivityOneItem m_LCSL_Info = null;
    /// <summary>
    /// Rebuilt on every createList call: it becomes true once any row has show value 2, and
    /// judgeRed then pushes it to m_red_Img.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// Optional badge image supplied by the caller through setRedImg; judgeRed does nothing while
    /// it is null.
    /// </summary>
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    protected override void OnCreate()
    {
        // Claim replies are handled by OnUpdateGetLeiChnong, which reads m_LCSL_Info, so that
        // field must be set before a reply arrives.
        Network.Register(5650, OnUpdateGetLeiChnong);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityLJDL.xml");
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);
        // Both arrows start hidden; judgeArrowShow sets their visibility on every OnUpdate.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        UIObject3D titleEffect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        titleEffect.LoadUIEffect(71, 0);
        // First call of dealDataList. m_list_Award is assigned inside it, and judgeArrowShow in
        // OnUpdate reads that field.
        dealDataList(ActivityManage.m_ActivityDataList);
    }


    /// <summary>
    /// Records the id and rebuilds from the shared list; the row selection inside dealDataList
    /// still follows ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        this.m_red_Img = red_Img;
    }

    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {

        }
        else
            m_red_Img.SetVisible(red_bool);
    }

    /// <summary>
    /// Rebuilds all panel content from the given list: title image and texts from the config entry
    /// whose defineid equals m_Btn_ActivityId, then the matching activity entry, both end times,
    /// and finally the reward list. It runs again after every claim, and createList clears the UI
    /// list before refilling it, so repeated calls do not stack lines.
    /// </summary>
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        
        // There is no break here, so if several config entries match, the last one's title image
        // is loaded; the text loop below stops at the first match instead.
        for (int count = 0; count < ActivityButMain.m_Activity_Config.Count; count++)
        {
            if (ActivityButMain.m_Activity_Config[count].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[count].title, false);
            }
        }
        ActivityManage.setActivityDataLJDL(this);
        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title", UIObject.UIObjectType.Text);
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        for (int count1 = 0; count1 < ActivityButMain.m_Activity_Config.Count; count1++)
        {
            if (ActivityButMain.m_Activity_Config[count1].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[count1].titlestrid.ToString()));
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[count1].descstrid.ToString()));
                break;
            }
        }

        // Picks the entry with avttype 100 and the button's id, and the last match wins. If
        // nothing matches, m_LCSL_Info keeps whatever it held from an earlier call.
        for (int count = 0; count < ActivityDataList.Count; count++)
        {
            if (ActivityDataList[count].avttype == 100 && ActivityDataList[count].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_LCSL_Info = ActivityDataList[count];
            }
        }
        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);

        // RoleInfo turns the server end time into a TimeSpan, and its ticks become a DateTime that
        // GameCommon formats.
        TimeSpan wTime = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
        DateTime time = new DateTime(wTime.Ticks);
        string endTime_Str = GameCommon.ChangeDateTimeToString(time);
        if (time.ToString("HH") == "00")
        {
            wTime = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
            time = new DateTime(wTime.Ticks);
            endTime_Str = GameCommon.ChangeDateTimeToString(time);
        }



        text_Time_1.SetText("#c49ec33" + endTime_Str);

        // Same conversion for encendtime, shown in the second time text.
        TimeSpan myTime = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);

        DateTime time2 = new DateTime(myTime.Ticks);
        string endChongZhiTime_Str = GameCommon.ChangeDateTimeToString(time2);
        if (time2.ToString("HH") == "00")
        {
            myTime = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);
            time2 = new DateTime(myTime.Ticks);
            endChongZhiTime_Str = GameCommon.ChangeDateTimeToString(time2);
        }

        text_Time_2.SetText("#c49ec33" + endChongZhiTime_Str);
        createList();
    }

    /// <summary>
    /// Reorders the activity's rows so that show value 2 comes first, then every other value, then
    /// 3, keeping file order inside each group; for example shows [3,1,2,1] become [2,1,1,3]. It
    /// then builds one list line per row and updates the badge.
    /// </summary>
    private void createList()
    {
        // Reset before the rows are built, so a true left over from an earlier rebuild cannot keep
        // the badge on.
        m_red_bool = false;
        List<ActivityListItem> listItem = m_LCSL_Info.listitem;
        List<ActivityListItem> listItem1 = new List<ActivityListItem>();
        List<ActivityListItem> listItem2 = new List<ActivityListItem>();
        List<ActivityListItem> listItem3 = new List<ActivityListItem>();
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].show == 2)
            {
                listItem1.Add(listItem[i]);
            }
            else if (listItem[i].show == 3)
            {
                listItem3.Add(listItem[i]);
            }
            else
            {
                listItem2.Add(listItem[i]);
            }
        }

        // listItem is the same List object as m_LCSL_Info.listitem. The three buckets must
        // therefore be filled before this Clear, and they refill it in place; the assignment below
        // stores the same reference.
        listItem.Clear();

        listItem.AddRange(listItem1);
        listItem.AddRange(listItem2);
        listItem.AddRange(listItem3);

        m_LCSL_Info.listitem = listItem;
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);

        m_list_Award.Clear();
        UIList.Element element = null;
        for (int i = 0; i < listItem.Count; i++)
        {
            element = m_list_Award.AddLine(0, false, true, -1);
            List<OneReward> reward = listItem[i].reward;
            // Row index i refers to the reordered list, which createItem and GetAward later read
            // back through m_LCSL_Info.listitem[index].
            createItem(element, reward, i);
        }

        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        // Applied only after every row has had the chance to set m_red_bool.
        judgeRed(m_red_bool);
    }


    /// <summary>
    /// Fills one list line. Reward i goes into icon slot i with an "X" count label; a reward whose
    /// item config can't be found leaves its slot hidden, because setItemIcon and setItemIconNum
    /// hide all six slots first. It then writes the total and left/total texts and sets the Go and
    /// Get controls from the row's show value.
    /// </summary>
    private void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        List<UIIcon> list_Icon = setItemIcon(element);
        List<UIText> list_Num_Icon = setItemIconNum(element);
        for (int i = 0; i < reward.Count; i++)
        {
            // call is declared inside the loop, so it is null on each pass, and each icon gets its
            // own delegate capturing that pass's rewardItem.
            UIManager.UICallBackDelegate call = null;
            {
                UIGetRewards.RewardType type = (UIGetRewards.RewardType)reward[i].RewardType;
                uint defineid = reward[i].defineid;
                uint num = reward[i].count;
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineid); //奖品物品
                if (rewardItem != null)
                {
                    list_Icon[i].LoadItem(rewardItem, true);
                    list_Icon[i].m_pCallBack = call ?? (call = delegate
                    {
                        showAwardsInfo(rewardItem);
                    });
                    list_Num_Icon[i].SetText("X" + num.ToString());
                    list_Icon[i].SetVisible(true);
                    list_Num_Icon[i].SetVisible(true);
                }
            }
        }

        UIText need_Poeple = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText rob_Time = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        need_Poeple.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_0"), m_LCSL_Info.listitem[index].total));
        rob_Time.SetText(string.Format(StringManager.GetString("LEIJIDENGLU_1"), m_LCSL_Info.listitem[index].left, m_LCSL_Info.listitem[index].total));

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);

        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);

        // The delegate captures index, the row's position after createList's reordering.
        button_Get.m_pCallBack = delegate
        {
            GetAward(index);  
        };

        button_Go.SetState(UIButton.BUTTON_STATE.DISABLE);

        // Show 1 leaves both buttons visible but disabled and shows the Go text. Show 2 shows only
        // an enabled Get button with its label. Show 3 hides both buttons and shows the finished
        // image. Any other value only disables Go and leaves the rest as the layout set it.
        if (m_LCSL_Info.listitem[index].show == 1)
        {
            button_Go.SetVisible(true);
            button_Go.SetState(UIButton.BUTTON_STATE.DISABLE);
            image_Go.SetVisible(true);
            button_Get.SetVisible(true);
            button_Get.SetState(UIButton.BUTTON_STATE.DISABLE);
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
            button_Get.SetState(UIButton.BUTTON_STATE.NORMAL);
            text_Get.SetVisible(true);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_LQU")));
            image_Get.SetVisible(true);
            image_Get_Over.SetVisible(false);
            text_Go.SetVisible(false);
            // Any row in this state turns the badge on once createList calls judgeRed.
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


    private void OnBtnGoRob()
    {
        PayManager.RequestItemList();
    }

    /// <summary>
    /// Row number kept between GetAward opening the chooser and chooseItem sending the pick; a
    /// second GetAward before the pick overwrites it.
    /// </summary>
    uint m_msg_no = 0;

    /// <summary>
    /// With gettype 0 the whole row is claimed at once and no encno is sent. Any other gettype
    /// opens the chooser, and chooseItem sends the request later.
    /// </summary>
    private void GetAward(int index_Btn)
    {
        //领取按钮
        if (m_LCSL_Info.listitem[index_Btn].gettype == 0)
        {
            Network.Send(new CS_ActivityGetEnc() { avtid = m_LCSL_Info.id, no = m_LCSL_Info.listitem[index_Btn].no });
        }
        else//选择礼包
        {
            m_msg_no = m_LCSL_Info.listitem[index_Btn].no;
            createChooseView(m_LCSL_Info.listitem, index_Btn);
        }
    }



    /// <summary>
    /// Offers the row's rewards from index exchange onward; with exchange 2 and five rewards,
    /// entries 2, 3 and 4 are shown. If exchange is at or past the reward count, the chooser gets
    /// an empty list.
    /// </summary>
    private void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {
        List<UIGetRewards.RewardInfo> selectRewardList = new List<UIGetRewards.RewardInfo>();
        for (int i = listitem[noBtn].exchange; i < listitem[noBtn].reward.Count; i++)
        {
            uint type = listitem[noBtn].reward[i].RewardType;
            uint defineid = listitem[noBtn].reward[i].defineid;
            uint num = listitem[noBtn].reward[i].count;
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = defineid;
            reward.num = num;
            reward.itemtype = (byte)type;
            selectRewardList.Add(reward);
        }



        IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(selectRewardList, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGLJDL, null);
    }

    /// <summary>
    /// Called with the chooser's pick. It uses the m_msg_no stored by GetAward and always asks for
    /// a quantity of 1.
    /// </summary>
    internal void chooseItem(uint choose_Num)
    {
        Network.Send(new CS_ActivityGetEnc() { avtid = m_LCSL_Info.id, no = m_msg_no, encno = choose_Num, num = 1 });
    }

    /// <summary>
    /// Looks up the six fixed icon slots of a line, hides them all and returns them in slot order,
    /// so createItem shows only the slots it fills.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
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

    /// <summary>
    /// Same as setItemIcon, for the six count labels; they are index-aligned with the icons.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText icon_Award_num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText icon_Award_num_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText icon_Award_num_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText icon_Award_num_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText icon_Award_num_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText icon_Award_num_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> icon_Num_List = new List<UIText>();
        icon_Num_List.Add(icon_Award_num_1);
        icon_Num_List.Add(icon_Award_num_2);
        icon_Num_List.Add(icon_Award_num_3);
        icon_Num_List.Add(icon_Award_num_4);
        icon_Num_List.Add(icon_Award_num_5);
        icon_Num_List.Add(icon_Award_num_6);
        for (int i = 0; i < 6; i++)
        {
            icon_Num_List[i].SetVisible(false);
        }
        return icon_Num_List;
    }


    /// <summary>
    /// Handles a claim reply. An encno above 10 is ignored; encno 0 shows every reward of the row
    /// whose no matches the reply, and any other encno shows the single reward at encno - 1, so
    /// encno 3 shows reward[2]. It then requests fresh data for the activity, decrements the
    /// matching row's left count in the shared list and rebuilds at once through dealDataList.
    /// </summary>
    private void OnUpdateGetLeiChnong(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet data = new SC_ActivityGetEncRet(p);
        if (data.encno > 10) { return; }
        if (data == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        uint activityId = data.avtid;
        uint getNo = data.no;

        List<OneReward> reward = null;
        // The row is found by no, not by position, because createList has reordered the rows.
        for (int i = 0; i < m_LCSL_Info.listitem.Count; i++)
        {
            if (m_LCSL_Info.listitem[i].no == getNo)
            {
                reward = m_LCSL_Info.listitem[i].reward;
                break;
            }
        }

        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
        if (data.encno == 0)//抽全部
        {
            for (int i = 0; i < reward.Count; i++)
            {
                UIGetRewards.RewardInfo rL = new UIGetRewards.RewardInfo();
                rL.id = reward[i].defineid;
                rL.itemtype = (byte)reward[i].RewardType;
                rL.num = reward[i].count;
                rewardList.Add(rL);
            }
        }
        else//选择一个
        {
            UIGetRewards.RewardInfo rL = new UIGetRewards.RewardInfo();
            rL.id = reward[data.encno - 1].defineid;
            rL.itemtype = (byte)reward[data.encno - 1].RewardType;
            rL.num = reward[data.encno - 1].count;
            rewardList.Add(rL);
        }
        UIGetRewards.ShowResult(rewardList);
        Network.Send(new CS_ActivityDataList() { avtid = activityId });
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == activityId)
            {
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == getNo)
                    {
                        // This edits the same objects that m_LCSL_Info points into. dealDataList
                        // runs inside the loop, and the break only leaves the inner loop.
                        ActivityManage.m_ActivityDataList[i].listitem[j].left--;
                        dealDataList(ActivityManage.m_ActivityDataList);
                        break;
                    }
                }
            }
        }
    }




    /// <summary>
    /// Index 0 is the plain idle clip; indices 1 to 4 are the pool from which OnUpdate picks
    /// special clips.
    /// </summary>
    private string[] m_strActions = new string[]
    {
        RenderConfig.ANIM_IDLE, 
        RenderConfig.ANIM_SPECIALIDLE, 
        "shop_daiji1", 
        "shop_daiji2", 
        "shop_daiji3"
    };
    /// <summary>
    /// Game time at which the current clip ends; OnUpdate starts the next clip once the clock
    /// passes it.
    /// </summary>
    float m_fActionTime = 0f;
    /// <summary>
    /// Suffix of the next tip string key for OnClickShowGirl, cycling through 1 to 3.
    /// </summary>
    uint m_nShowWordIndex = 1;
    bool m_bNextSpecial = false;
    UIObject3D m_objShowGirl = null;
    /// <summary>
    /// The arrow check runs every frame before any early return. Once the model has finished
    /// loading, it alternates clips: after the idle clip it waits a random 4 to 6 seconds, then
    /// plays one of m_strActions[1..4] and waits for that clip's full length before idling again.
    /// Random.Range with int arguments excludes the upper bound 5.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
        if (m_objShowGirl == null)
            return;

        if (m_objShowGirl.m_RenderInstance.m_bComplete == false)
            return;
        float fTimeSinceGameStart = GameRoot.m_fTimeSinceGameStart;
        if (fTimeSinceGameStart - m_fActionTime > 0)
        {
            if (m_bNextSpecial)
            {
                int n = UnityEngine.Random.Range(1, 5);
                m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[n]);
                m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[n]);
                m_bNextSpecial = false;
            }
            else
            {
                m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0]);
                m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                m_bNextSpecial = true;
            }
        }
    }


    // 触屏显示文字
    private void OnClickShowGirl()
    {
        // Only one tip at a time: nothing happens while a UITalkTips instance exists.
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            // Wraps 4 back to 1, so the keys cycle through the suffixes 1, 2 and 3.
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance().ShowTips(StringManager.GetString("LJDL_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            ++m_nShowWordIndex;
            // Setting the deadline to now, together with m_bNextSpecial, makes the next OnUpdate
            // play a special clip at once.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// While the list scrolls, both arrows hide. At rest, m_ListShangObj shows when the slider is
    /// at least 1, and m_ListArrowObj shows when m_fListSize + 10 &lt;= m_fElementSize - m_fSlider.
    /// For example, list size 400, element size 600 and slider 150 give 410 &lt;= 450, so it shows.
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
    /// Clears ActivityManage's reference to this instance before the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataLJDL(null);
        m_uiPanel.Destroy();
    }
}
