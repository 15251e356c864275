/*
 * Builds and drives the reward panel for one activity. OnCreate registers the claim-reply handler
 * and loads the panel and its arrow effects. setActivityId then calls dealDataList, which reads
 * the shared ActivityButMain config to set the title, type and description, picks the matching
 * activity entry into m_Rob_Info, shows its two end times and calls createList to sort and render
 * reward rows. Each row's Get button sends CS_ActivityGetEnc, and the reply handler shows the
 * rewards and requests fresh activity data. OnUpdate keeps the scroll arrows in step with the list
 * and alternates the character's idle and special animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal class ActivityRob : IGameUI<ActivityRob>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;
    private List<ActivityOneItem> m_Rob_List = new List<ActivityOneItem>();
    /// <summary>
    /// Entry chosen by dealDataList. Later methods read it without checking, so dealDataList must
    /// have found a match before rows, claims or replies are handled.
    /// </summary>
    private ActivityOneItem m_Rob_Info = null;
    /// <summary>
    /// Set by createList when any row is in the show == 2 state, the state that shows the Get
    /// button, and passed on to judgeRed.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// Supplied from outside through setRedImg; judgeRed ignores calls while it is null.
    /// </summary>
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;
    /// <summary>
    /// Suffix for the tip string key in OnClickShowGirl. It wraps from 4 back to 1, so clicks show
    /// keys ending 1, 2, 3, 1, and so on.
    /// </summary>
    private uint m_nShowWordIndex = 1;
    /// <summary>
    /// Game time, on the GameRoot.m_fTimeSinceGameStart clock, after which OnUpdate starts the next
    /// animation. Setting it to now makes the next tick switch.
    /// </summary>
    private float m_fActionTime = 0;
    /// <summary>
    /// When true, OnUpdate's next animation is a random special from m_strActions; otherwise it is
    /// the entry at index 0.
    /// </summary>
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is played between specials; OnUpdate picks the others from indices 1 to 4.
    /// </summary>
    private string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    /// <summary>
    /// OnUpdate skips animation while this is null or its render instance is not complete.
    /// </summary>
    private UIObject3D m_objShowGirl = null;
    /// <summary>
    /// Copied from the matching config in dealDataList and appended to tip string keys. For
    /// example, type 5 gives ROB_SHOW_GRIL_TIPS50 and ROB_SHOW_GRIL_TIPS51 for the two girl texts.
    /// </summary>
    internal uint m_Activity_Type = 0;
    /// <summary>
    /// Scroll indicator effects toggled every frame by judgeArrowShow from the award list's scroll
    /// state.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    protected override void OnCreate()
    {
        // Registers OnUpdateGetRob for network message 5650, which carries the
        // SC_ActivityGetEncRet reply to the request sent by GetAward.
        Network.Register(5650, OnUpdateGetRob);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityRob.xml");
        UIObject3D title_obj = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_obj.LoadUIEffect(71, 0.0f);
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0.0f);
        m_ListShangObj.LoadUIEffect(112, 0.0f);
        // Both effects start hidden until judgeArrowShow decides from the list state.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
    }
    /// <summary>
    /// Stores the id and rebuilds the whole panel from ActivityManage's shared list. The entry
    /// shown is chosen by ActivityButMain.m_Btn_ActivityId in dealDataList, not by this argument.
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
        if (m_red_Img == null) return;
        m_red_Img.SetVisible(red_bool);
    }
    /// <summary>
    /// Refreshes every part of the panel from the given list. It can run again for new data because
    /// createList clears the previous rows before adding new ones.
    /// </summary>
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        //将大标题图片赋值
        UIImage title_Img = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // This scan has no break, so if several configs share the id, the last one's title and
        // activity type win.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title_Img.Load(ActivityButMain.m_Activity_Config[i].title, false);
                m_Activity_Type = ActivityButMain.m_Activity_Config[i].activitytype;
            }
        }
        //显示妹纸文字
        UIText showGirlWord1_Text = (UIText)m_uiPanel.GetObject("text_GirlWord", UIObject.UIObjectType.Text);
        UIText showGirlWord2_Text = (UIText)m_uiPanel.GetObject("text_GirlWord1", UIObject.UIObjectType.Text);
        // Both keys are built as the base name plus the activity type plus a digit; only the first
        // line gets the #c prefix.
        showGirlWord1_Text.SetText("#cfdfc80" + StringManager.GetString("ROB_SHOW_GRIL_TIPS" + m_Activity_Type + "0"));
        showGirlWord2_Text.SetText(StringManager.GetString("ROB_SHOW_GRIL_TIPS" + m_Activity_Type + "1"));
        // Registers this panel with ActivityManage; OnDestroy clears the registration again.
        ActivityManage.setActivityDataRob(this);

        UIText text_Top = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                // descstrid is used as a string key through its decimal text.
                text_Top.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }
        //组装子list
        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            // Only entries whose avttype is one of the listed values and whose id equals the
            // button's activity id are taken. The last such entry wins, and all others are
            // skipped.
            if (ActivityDataList[i].avttype == 500 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 600 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 700 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 800 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 900 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 1000 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 1200 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 1300 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
            else if (ActivityDataList[i].avttype == 1500 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
                continue;
            }
        }
        //赋值倒计时
        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);

        // Each end time goes from server value to TimeSpan to a DateTime built from its ticks
        // before formatting. text_Time_1 shows endtime and text_Time_2 shows encendtime.
        TimeSpan timeNowSpan = RoleInfo.getServerTimeSpan(m_Rob_Info.endtime);
        DateTime timeNow = new DateTime(timeNowSpan.Ticks);
        string timeNow_Str = GameCommon.ChangeDateTimeToString(timeNow);
        if (timeNow.ToString("HH") == "00")
        {
            timeNowSpan = RoleInfo.getServerTimeSpan(m_Rob_Info.endtime);
            timeNow = new DateTime(timeNowSpan.Ticks);
            timeNow_Str = GameCommon.ChangeDateTimeToString(timeNow);
        }
        text_Time_1.SetText("#c49ec33" + timeNow_Str);

        TimeSpan timeGetSpan = RoleInfo.getServerTimeSpan(m_Rob_Info.encendtime);
        DateTime timeGet = new DateTime(timeGetSpan.Ticks);
        string timeGet_Str = GameCommon.ChangeDateTimeToString(timeGet);
        if (timeGet.ToString("HH") == "00")
        {
            timeGetSpan = RoleInfo.getServerTimeSpan(m_Rob_Info.encendtime);
            timeGet = new DateTime(timeGetSpan.Ticks);
            timeGet_Str = GameCommon.ChangeDateTimeToString(timeGet);
        }
        text_Time_2.SetText("#c49ec33" + timeGet_Str);
        createList();
    }
    /// <summary>
    /// Regroups m_Rob_Info.listitem, keeping order within each group: show == 2 first, then any
    /// other value, then show == 3. For example, shows [3,1,2,2] become [2,2,1,3]. Rows are then
    /// rebuilt in that order, so row index i always refers to listitem[i] in createItem and
    /// GetAward.
    /// </summary>
    private void createList()
    {
        m_red_bool = false;
        List<ActivityListItem> listItem = m_Rob_Info.listitem;
        List<ActivityListItem> listItemOne = new List<ActivityListItem>();
        List<ActivityListItem> listItemTwo = new List<ActivityListItem>();
        List<ActivityListItem> listItemThree = new List<ActivityListItem>();
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].show == 2)
            {
                listItemOne.Add(listItem[i]);
                m_red_bool = true;
            }
            else if (listItem[i].show == 3)
            {
                listItemThree.Add(listItem[i]);
            }
            else
            {
                listItemTwo.Add(listItem[i]);
            }
        }
        // The grouped items are written back so later lookups by row index see the sorted order.
        listItem.Clear();
        listItem.AddRange(listItemOne);
        listItem.AddRange(listItemTwo);
        listItem.AddRange(listItemThree);
        m_Rob_Info.listitem = listItem;
        // Removes the old rows before refilling, so repeated calls do not stack duplicate lines.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element element = null;
        for (int i = 0; i < listItem.Count; i++)
        {
            element = m_list_Award.AddLine(0, false);
            List<OneReward> rewardList = listItem[i].reward;
            createItem(element, rewardList, i);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        // The red dot shows only if at least one row was in the show == 2 group.
        judgeRed(m_red_bool);
    }
    /// <summary>
    /// Fills one row: reward icons and counts, two progress texts, and one of three button states.
    /// Each row has six icon slots, so reward is expected to hold at most six entries; unused slots
    /// stay hidden by setItemIcon and setItemIconNum.
    /// </summary>
    private void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        //奖励列表
        List<UIIcon> icon_Award = setItemIcon(element);
        List<UIText> icon_Award_Num = setItemIconNum(element);
        for (int i = 0; i < reward.Count; i++)
        {
            uint RewardType = reward[i].RewardType;
            uint defineId = reward[i].defineid;
            uint num = reward[i].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineId);
            icon_Award[i].LoadItem(rewardItem, true);
            // rewardItem is declared inside the loop, so each lambda captures its own item and a
            // click shows that icon's details.
            icon_Award[i].m_pCallBack = () => { showAwardsInfo(rewardItem); };
            icon_Award_Num[i].SetText("x" + num.ToString());
            icon_Award[i].SetVisible(true);
            icon_Award_Num[i].SetVisible(true);
        }
        UIText time_Str_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText time_Str_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        // The first text formats the activity's own liststrid string with the row total; the
        // second shows left and total for the same row.
        time_Str_1.SetText(string.Format(StringManager.GetString(m_Rob_Info.liststrid.ToString()), m_Rob_Info.listitem[index].total));
        time_Str_2.SetText(string.Format(StringManager.GetString("NENGYUANLVEDUO_2"), m_Rob_Info.listitem[index].left, m_Rob_Info.listitem[index].total));
        //领取／前往／已领取
        int index_Btn = index;
        UIButton Btn_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage Img_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIButton Btn_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIImage Img_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage Img_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        // The Get callback passes this row's index, which matches the sorted listitem order, to
        // GetAward.
        Btn_Get.m_pCallBack = () => { GetAward(index_Btn); };
        Btn_Go.m_pCallBack = () => { OnBtnGoRob(); };
        // show 1 shows only the Go controls, 2 only the Get controls, and 3 shows the claimed text
        // and image. Any other value leaves visibility as the layout set it.
        if (m_Rob_Info.listitem[index].show == 1)
        {
            Btn_Go.SetVisible(true);
            Img_Go.SetVisible(true);
            text_Go.SetVisible(true);
            Btn_Get.SetVisible(false);
            Img_Get.SetVisible(false);
            text_Get.SetVisible(false);
            Img_Get_Over.SetVisible(false);
        }
        else if (m_Rob_Info.listitem[index].show == 2)
        {
            Btn_Go.SetVisible(false);
            Img_Go.SetVisible(false);
            text_Go.SetVisible(false);
            Btn_Get.SetVisible(true);
            Img_Get.SetVisible(true);
            text_Get.SetVisible(true);
            Img_Get_Over.SetVisible(false);
        }
        else if (m_Rob_Info.listitem[index].show == 3)
        {
            Btn_Go.SetVisible(false);
            Img_Go.SetVisible(false);
            text_Go.SetVisible(false);
            Btn_Get.SetVisible(false);
            Img_Get.SetVisible(false);
            text_Get.SetVisible(true);
            text_Get.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
            Img_Get_Over.SetVisible(true);
        }
    }
    //设置奖励列表
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);
        List<UIIcon> icon_Award_List = new List<UIIcon>();
        icon_Award_List.Add(icon_Award_1);
        icon_Award_List.Add(icon_Award_2);
        icon_Award_List.Add(icon_Award_3);
        icon_Award_List.Add(icon_Award_4);
        icon_Award_List.Add(icon_Award_5);
        icon_Award_List.Add(icon_Award_6);
        for (int i = 0; i < 6; i++)
        {
            icon_Award_List[i].SetVisible(false);
        }
        return icon_Award_List;
    }
    /// <summary>
    /// Same as setItemIcon for the six count texts, returned in the same slot order so index i
    /// pairs with icon i.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText icon_Award_Num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText icon_Award_Num_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText icon_Award_Num_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText icon_Award_Num_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText icon_Award_Num_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText icon_Award_Num_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);
        List<UIText> icon_Award_Num_List = new List<UIText>();
        icon_Award_Num_List.Add(icon_Award_Num_1);
        icon_Award_Num_List.Add(icon_Award_Num_2);
        icon_Award_Num_List.Add(icon_Award_Num_3);
        icon_Award_Num_List.Add(icon_Award_Num_4);
        icon_Award_Num_List.Add(icon_Award_Num_5);
        icon_Award_Num_List.Add(icon_Award_Num_6);
        for (int i = 0; i < 6; i++)
        {
            icon_Award_Num_List[i].SetVisible(false);
        }
        return icon_Award_Num_List;
    }
    /// <summary>
    /// Finds the current activity's config and goes to its jump target. If GetWay returns null for
    /// a matching config, the loop keeps looking at later configs; it stops after the first
    /// successful GoTo.
    /// </summary>
    void OnBtnGoRob()
    {
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Getway.Config way = Getway.GetWay(ActivityButMain.m_Activity_Config[i].jump);
                if (way == null)
                {
                    continue;
                }
                Getway.GoTo(way, null, true);
                break;
            }
        }
    }
    /// <summary>
    /// Claims one row by sending the activity id and that row's no; index_Btn must index the sorted
    /// listitem built by createList.
    /// </summary>
    private void GetAward(int index_Btn)
    {
        CS_ActivityGetEnc cs = new CS_ActivityGetEnc();
        cs.avtid = m_Rob_Info.id;
        cs.no = m_Rob_Info.listitem[index_Btn].no;
        Network.Send(cs);

    }
    /// <summary>
    /// Parses the claim reply, finds the rewards of the row whose no matches, shows them in
    /// UIGetRewards, then asks the server for this activity's data again.
    /// </summary>
    void OnUpdateGetRob(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet packet = new SC_ActivityGetEncRet(p);
        // Replies with encno above 10 are dropped without showing rewards or refreshing.
        if (packet.encno > 10)
            return;
        if (packet == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        uint id = packet.avtid;
        uint no = packet.no;
        List<OneReward> reward = null;
        for (int i = 0; i < m_Rob_Info.listitem.Count; i++)
        {
            if (m_Rob_Info.listitem[i].no == no)
            {
                reward = m_Rob_Info.listitem[i].reward;
                break;
            }
        }
        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < reward.Count; i++)
        {
            UIGetRewards.RewardInfo reward_info = new UIGetRewards.RewardInfo();
            reward_info.id = reward[i].defineid;
            // RewardType is narrowed to a byte for the reward display.
            reward_info.itemtype = (byte)reward[i].RewardType;
            reward_info.num = reward[i].count;
            rewardList.Add(reward_info);
        }
        UIGetRewards.ShowResult(rewardList);
        CS_ActivityDataList cs = new CS_ActivityDataList();
        cs.avtid = id;
        Network.Send(cs);
    }
    /// <summary>
    /// Each frame updates the arrows, then, once the character is loaded and m_fActionTime has
    /// passed, alternates animations. Idle plays for a random 4 to 6 seconds, then one special
    /// plays for its full length. For example, idle at t=10 with a roll of 5 switches at 15, and a
    /// 2.5 second special then switches back at 17.5.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
        if(m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float serverTimeElapse = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if(serverTimeElapse > 0)
            {
                if(m_bNextSpecial)
                {
                    // Unity's integer Random.Range excludes the upper bound, so index is 1 to 4
                    // and never the idle entry at 0.
                    int index = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[index]);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[index]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0]);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
    }
    /// <summary>
    /// Both arrows hide while the list is rolling. When it is still, the up effect shows once
    /// m_fSlider reaches 1. The down effect shows when m_fListSize + 10 &lt;= m_fElementSize -
    /// m_fSlider. For example, with list 400, elements 600 and slider 150, 410 &lt;= 450 shows it;
    /// at slider 200, 410 &lt;= 400 fails and hides it.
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
    /// Acts only when no talk tip is open. It shows the next tip for this activity type offset from
    /// the character's position, then advances the index and asks for a special animation.
    /// </summary>
    void OnClickShowGirl()
    {
        if(IGameUI<UITalkTips>.Instance(false) == null)
        {
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("ROB_SHOW_GRIL_TIPS"+ m_Activity_Type + (m_nShowWordIndex)),
                m_objShowGirl.m_fAnimX + 320f,
                m_objShowGirl.m_fAnimY + 340f);
            ++m_nShowWordIndex;
            // With the timer at now and m_bNextSpecial set, the next OnUpdate tick plays a special
            // at once.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }
    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// Clears the ActivityManage registration before destroying the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataRob(null);
        m_uiPanel.Destroy();
    }
}
