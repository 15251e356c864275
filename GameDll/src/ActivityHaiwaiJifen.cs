/*
 * Shows a ranking activity window driven by the shared data in ActivityManage.m_HaiwaiJifenData.
 * OnCreate registers the handler for the claim reply, builds the main panel, draws it through
 * refreshPage and then sends a request to the server. refreshPage fills the title, score, end
 * times and the player's own rank, wires the tab buttons and opens the award tab by default.
 * GotoAwardView and GotoPaihang each destroy both child panels before building their own, so at
 * most one of the award and ranking sub-panels exists at a time. OnUpdate toggles scroll hint
 * effects for whichever list exists, and the claim reply stores the new button state and switches
 * the widgets to the claimed look.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// OnCreate, OnUpdate and OnDestroy override the IGameUI base hooks; the panels created here are
/// released only in OnDestroy or when a tab switch replaces them.
/// </summary>
class ActivityHaiwaiJifen : IGameUI<ActivityHaiwaiJifen>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Child panels for the two tabs; after any tab switch only one of them is non-null, and
    /// OnDestroy releases whichever is left.
    /// </summary>
    UIPanel m_uiPanel_Day7ZhanliAward = null;
    UIPanel m_uiPanel_Day7ZhanliPaihang = null;
    UIButton button_GetAward = null;

    UIButton m_button_Top_1 = null;
    UIButton m_button_Top_2 = null;
    UIButton m_button_JiangLi_Wenzi = null;
    UIButton m_button_PaiMing_Wenzi = null;

    /// <summary>
    /// Points at RankShow and is taken in refreshPage; while it is null, GotoPaihang does nothing
    /// and refreshPage stops before the rank section.
    /// </summary>
    List<topChargeRank> m_GetList = null;

    /// <summary>
    /// Frame time collected by CountDownTime; each tick that reaches one second takes exactly 1 off
    /// and keeps the fraction.
    /// </summary>
    float m_add_time = 0.0f;
    UIText m_text_EndTime_1 = null;
    UIText m_text_EndTime_2 = null;

    internal class ZhanliAwardConfig
    {
        internal uint m_defineid;
        internal uint m_nextdefineid;
        internal string m_rewards;
    }

    uint m_nShowWordIndex = 1;
    float m_fActionTime = 0.0f;
    bool m_bNextSpecial = false;
    string[] m_strActions = new string[]
    {
        "daiji_zhanli",
        "daiji_zhanli_teshu",
        "shop_daiji1",
        "shop_daiji2",
        "shop_daiji3"
    };
    internal uint m_Activity_Type = 0;
    bool m_red_bool = false;
    UIImage m_red_Img = null;

    /// <summary>
    /// Scroll hint effects for the award list (Day) and the ranking list (Week). They stay assigned
    /// after a tab switch, so the judge methods also test the owning panel for null to stop
    /// updating a destroyed tab.
    /// </summary>
    internal UIObject3D m_ListArrowObj_Day = null;
    internal UIObject3D m_ListShangObj_Day = null;
    internal UIObject3D m_ListArrowObj_Week = null;
    internal UIObject3D m_ListShangObj_Week = null;

    UIList list_ZhanliAward = null;
    UIList list_Paihang = null;

    protected override void OnCreate()
    {
        // Message 5735 is parsed as the claim reply; registering it here, before refreshPage can
        // enable the claim button, means no reply can arrive unhandled.
        Network.Register(5735, onUpdateTopChargeGetEnc);

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityHaiwaiJifenMain.xml");

        // All claim-state widgets start hidden; refreshPage shows the one that matches buttonType.
        m_uiPanel.SetObjectVisible("image_yilingqu", false);
        m_uiPanel.SetObjectVisible("image_weishangbang", false);
        m_uiPanel.SetObjectVisible("text_BtnGet", false);
        m_uiPanel.SetObjectVisible("button_GetAward", false);

        button_GetAward = (UIButton)m_uiPanel.GetObject("button_GetAward");
        // Starts disabled; refreshPage enables it only when the player is found on the list and
        // buttonType is 1.
        button_GetAward.SetState(IG.UIStateConst.DISABLE);
        button_GetAward.m_pCallBack = delegate() { getPaihangAward(); };

        // Draws from the cached shared data as it is now; the request below is sent afterwards and
        // nothing here waits for its reply.
        refreshPage();

        CS_topCharge_SendData SendData = new CS_topCharge_SendData();
        Network.Send(SendData);
    }

    internal void setActivityId(uint activityId)
    {
    }

    /// <summary>
    /// Stores the image that judgeRed toggles; judgeRed does nothing until this has been called.
    /// </summary>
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

    /// <summary>
    /// Rebuilds the main panel from ActivityManage.m_HaiwaiJifenData. Each call with endTime above
    /// zero also lowers the shared endTime by one, so repeated calls change the data other code
    /// reads.
    /// </summary>
    internal void refreshPage()
    {
        UIImage image_title = (UIImage)m_uiPanel.GetObject("title");
        // Linear scan of the activity config; the first entry whose defineid equals actid supplies
        // the title, and with no match the title keeps what the panel loaded.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityManage.m_HaiwaiJifenData.actid)
            {
                image_title.Load(ActivityButMain.m_Activity_Config[i].title);
                break;
            }
        }
        UIText certain_Text = (UIText)m_uiPanel.GetObject("text_Top_3");
        // The label is chosen from the two score sources: use > 0 with charge != 0 picks 7343, use
        // only picks 7345, charge only picks 7344. When both are zero no branch runs and the
        // panel's default text stays.
        if (ActivityManage.m_HaiwaiJifenData.JifenByUse > 0 && ActivityManage.m_HaiwaiJifenData.JifenByCharge != 0)
        {
            certain_Text.SetText(string.Format(StringManager.GetString("7343")));
        }
        else if (ActivityManage.m_HaiwaiJifenData.JifenByUse > 0 && ActivityManage.m_HaiwaiJifenData.JifenByCharge == 0)
        {
            certain_Text.SetText(string.Format(StringManager.GetString("7345")));
        }
        else if (ActivityManage.m_HaiwaiJifenData.JifenByUse == 0 && ActivityManage.m_HaiwaiJifenData.JifenByCharge != 0)
        {
            certain_Text.SetText(string.Format(StringManager.GetString("7344")));
        }

        UIText text_MyZhanli = (UIText)m_uiPanel.GetObject("text_MyZhanli");
        text_MyZhanli.SetText(ActivityManage.m_HaiwaiJifenData.MyJifen.ToString());

        m_text_EndTime_1 = (UIText)m_uiPanel.GetObject("text_EndTime_1");
        m_text_EndTime_2 = (UIText)m_uiPanel.GetObject("text_EndTime_2");

        // The uint values are cast to int, so a value above int.MaxValue turns negative and takes
        // the ended branch.
        int end_time = (int)ActivityManage.m_HaiwaiJifenData.endTime;
        int endEnc_time = (int)ActivityManage.m_HaiwaiJifenData.endEncTime;

        string string_time;
        // Formatted as a count of seconds: for example 90061 shows as 1 day, 1 hour, 1 minute and
        // 1 second.
        if (end_time > 0)
        {
            string_time = GetOnlineStringByNum((int)ActivityManage.m_HaiwaiJifenData.endTime);
            m_text_EndTime_1.SetText(string_time);
            ActivityManage.m_HaiwaiJifenData.endTime = (uint)(end_time - 1);
        }
        else
        {
            m_text_EndTime_1.SetText(StringManager.GetString("ACTIVITY_OVER"));
        }

        // m_text_EndTime_1 is then set again to a colored date string: endTime, after the
        // decrement above, goes through RoleInfo.getServerTimeSpan and becomes a DateTime built
        // from the span's ticks.
        System.TimeSpan timeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_HaiwaiJifenData.endTime);
        System.DateTime time = new System.DateTime(timeSpan.Ticks);
        string showTime = GameCommon.ChangeDateTimeToString(time);
        if (time.ToString("HH") == "00")
        {
            timeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_HaiwaiJifenData.endTime);
            time = new System.DateTime(timeSpan.Ticks);
            showTime = GameCommon.ChangeDateTimeToString(time);
        }
        // The "#c" prefix is inline color markup for UIText, the same form used with "#cffffff" in
        // the ranking rows.
        m_text_EndTime_1.SetText("#c49ec33" + showTime);

        // The second end time comes from endEncTime in the same way and goes to m_text_EndTime_2;
        // endEncTime is not decremented here.
        System.TimeSpan timeSpan_1 = RoleInfo.getServerTimeSpan(ActivityManage.m_HaiwaiJifenData.endEncTime);
        System.DateTime time_1 = new System.DateTime(timeSpan_1.Ticks);
        string showTime_1 = GameCommon.ChangeDateTimeToString(time_1);
        if (time_1.ToString("HH") == "00")
        {
            timeSpan_1 = RoleInfo.getServerTimeSpan(ActivityManage.m_HaiwaiJifenData.endEncTime);
            time_1 = new System.DateTime(timeSpan_1.Ticks);
            showTime_1 = GameCommon.ChangeDateTimeToString(time_1);
        }
        m_text_EndTime_2.SetText("#c49ec33" + showTime_1);

        m_button_Top_1 = (UIButton)m_uiPanel.GetObject("button_Top_1");
        m_button_Top_2 = (UIButton)m_uiPanel.GetObject("button_Top_2");
        m_button_JiangLi_Wenzi = (UIButton)m_uiPanel.GetObject("button_JiangLi_Wenzi");
        m_button_PaiMing_Wenzi = (UIButton)m_uiPanel.GetObject("button_PaiMing_Wenzi");

        // Both the tab buttons and their text buttons route to the same two methods. Each method
        // sets its own pair to DISABLE and the other pair to NORMAL to mark the active tab.
        m_button_Top_1.m_pCallBack = delegate() { GotoAwardView(); };
        m_button_Top_2.m_pCallBack = delegate() { GotoPaihang(); };
        m_button_JiangLi_Wenzi.m_pCallBack = delegate() { GotoAwardView(); };
        m_button_PaiMing_Wenzi.m_pCallBack = delegate() { GotoPaihang(); };

        m_GetList = ActivityManage.m_HaiwaiJifenData.RankShow;
        // Without rank data the rank text, the claim widgets, the default tab and the title effect
        // are all skipped, so the claim button stays hidden and disabled and no sub-panel is
        // built.
        if (m_GetList == null)
        {
            return;
        }

        bool show_rank_bool = false;
        int i1 = 0;
        // The loop does not break, so if the player's guid appears twice the last matching rank is
        // the one shown.
        for (; i1 < m_GetList.Count; i1++)
        {
            if (RoleInfo.m_strGuid == m_GetList[i1].playerId)
            {
                UIText paiming_Text = (UIText)m_uiPanel.GetObject("text_MyPaihang");
                paiming_Text.SetText(m_GetList[i1].rank.ToString());
                show_rank_bool = true;
            }
        }

        OneComData get_zhanli_data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.topzdl_get);
        if (show_rank_bool)
        {
            // buttonType 1 shows and enables the claim button with its text, 2 shows
            // image_yilingqu, and 0 hides the button and its text. Any other value leaves these
            // widgets as they were.
            if (ActivityManage.m_HaiwaiJifenData.buttonType == 1)
            {
                button_GetAward.SetState(IG.UIStateConst.NORMAL);
                m_uiPanel.SetObjectVisible("button_GetAward", true);
                m_uiPanel.SetObjectVisible("text_BtnGet", true);
            }
            else if (ActivityManage.m_HaiwaiJifenData.buttonType == 2)
            {
                UIText text_BtnGet = (UIText)m_uiPanel.GetObject("text_BtnGet");
                text_BtnGet.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
                text_BtnGet.SetVisible(false);
                m_uiPanel.SetObjectVisible("image_yilingqu", true);
            }
            else if (ActivityManage.m_HaiwaiJifenData.buttonType == 0)
            {
                UIText text_BtnGet = (UIText)m_uiPanel.GetObject("text_BtnGet");
                text_BtnGet.SetVisible(false);
                button_GetAward.SetVisible(false);
            }

            m_uiPanel.SetObjectVisible("image_weishangbang", false);
        }
        else
        {
            UIText paiming_Text = (UIText)m_uiPanel.GetObject("text_MyPaihang");
            paiming_Text.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));

            UIText text_BtnGet = (UIText)m_uiPanel.GetObject("text_BtnGet");
            text_BtnGet.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));
            m_uiPanel.SetObjectVisible("image_weishangbang", true);
        }

        // The award tab is the default on every refresh, and its panel is rebuilt even if it was
        // already open.
        GotoAwardView();
        UIObject3D obj = (UIObject3D)m_uiPanel.GetObject("title_Effect");
        obj.LoadUIEffect(71, 0);
    }

    /// <summary>
    /// Switches to the ranking tab: destroys both sub-panels, creates the ranking panel, loads its
    /// scroll hint effects hidden and fills the list. The null guard keeps createPaihangList from
    /// reading a missing list.
    /// </summary>
    void GotoPaihang()
    {
        if (m_GetList == null)
        {
            return;
        }
        m_button_Top_1.SetState(IG.UIStateConst.NORMAL);
        m_button_Top_2.SetState(IG.UIStateConst.DISABLE);

        m_button_JiangLi_Wenzi.SetState(IG.UIStateConst.NORMAL);
        m_button_PaiMing_Wenzi.SetState(IG.UIStateConst.DISABLE);

        if (m_uiPanel_Day7ZhanliAward != null)
        {
            m_uiPanel_Day7ZhanliAward.Destroy();
            m_uiPanel_Day7ZhanliAward = null;
        }

        if (m_uiPanel_Day7ZhanliPaihang != null)
        {
            m_uiPanel_Day7ZhanliPaihang.Destroy();
            m_uiPanel_Day7ZhanliPaihang = null;
        }

        m_uiPanel_Day7ZhanliPaihang = UIManager.CreatePanel("ui/uiActivityHaiwaiJifenPaihang.xml");

        m_ListArrowObj_Week = (UIObject3D)m_uiPanel_Day7ZhanliPaihang.GetObject("imgjiantouxia1_Week");
        m_ListShangObj_Week = (UIObject3D)m_uiPanel_Day7ZhanliPaihang.GetObject("imgjiantoushang1_Week");
        // The effects are loaded and then hidden; from here on judgeWeekArrowShow decides each
        // frame whether they show.
        m_ListArrowObj_Week.LoadUIEffect(111, 0f);
        m_ListShangObj_Week.LoadUIEffect(112, 0f);
        m_ListArrowObj_Week.SetVisible(false);
        m_ListShangObj_Week.SetVisible(false);

        createPaihangList();

    }
    /// <summary>
    /// Switches to the award tab the same way GotoPaihang does, but without the m_GetList check,
    /// because the award rows come from EncShow.
    /// </summary>
    void GotoAwardView()
    {
        m_button_Top_1.SetState(IG.UIStateConst.DISABLE);
        m_button_Top_2.SetState(IG.UIStateConst.NORMAL);

        m_button_JiangLi_Wenzi.SetState(IG.UIStateConst.DISABLE);
        m_button_PaiMing_Wenzi.SetState(IG.UIStateConst.NORMAL);

        if (m_uiPanel_Day7ZhanliPaihang != null)
        {
            m_uiPanel_Day7ZhanliPaihang.Destroy();
            m_uiPanel_Day7ZhanliPaihang = null;
        }

        if (m_uiPanel_Day7ZhanliAward != null)
        {
            m_uiPanel_Day7ZhanliAward.Destroy();
            m_uiPanel_Day7ZhanliAward = null;
        }

        m_uiPanel_Day7ZhanliAward = UIManager.CreatePanel("ui/uiActivityHaiwaiJifenAward.xml");

        m_ListArrowObj_Day = (UIObject3D)m_uiPanel_Day7ZhanliAward.GetObject("imgjiantouxia1_Day");
        m_ListShangObj_Day = (UIObject3D)m_uiPanel_Day7ZhanliAward.GetObject("imgjiantoushang1_Day");
        m_ListArrowObj_Day.LoadUIEffect(111, 0f);
        m_ListShangObj_Day.LoadUIEffect(112, 0f);
        m_ListArrowObj_Day.SetVisible(false);
        m_ListShangObj_Day.SetVisible(false);

        createAwardViewList();
    }

    /// <summary>
    /// Adds one row per rank, from 1 to the endRank of the last EncShow entry. EncShow must be
    /// non-empty and ordered by ascending endRank, because the last entry sets the row count and
    /// the tier lookup below stops at the first entry that fits.
    /// </summary>
    internal void createAwardViewList()
    {
        // Clear removes the rows of the previous list; the list is then fetched again from the
        // award panel that was just created.
        if (list_ZhanliAward != null)
        {
            list_ZhanliAward.Clear();
            list_ZhanliAward = null;
        }
        list_ZhanliAward = (UIList)m_uiPanel_Day7ZhanliAward.GetObject("list_ZhanliAward");

        UIList.Element element = null;
        for (uint i = 0; i < ActivityManage.m_HaiwaiJifenData.EncShow[ActivityManage.m_HaiwaiJifenData.EncShow.Count - 1].endRank; i++)
        {
            element = list_ZhanliAward.AddLine(0);

            UIImage image_Num = (UIImage)element.m_Collection.GetObject("image_Num_RankAward");
            UIText text_Num = (UIText)element.m_Collection.GetObject("text_Num_RankAward");
            image_Num.SetVisible(false);
            text_Num.SetVisible(false);
            uint show_index = i + 1;
            // Ranks 1 to 3 use their own images mingci1 to mingci3. From rank 4 on, the shared
            // mingci4 image is used with the number as text; for example i = 4 gives show_index 5,
            // which shows mingci4 and "5".
            if (show_index < 4)
            {
                image_Num.Load("hd_7rzlb_mingci" + show_index);
                image_Num.SetVisible(true);
            }
            else
            {
                image_Num.Load("hd_7rzlb_mingci4");
                text_Num.SetText(show_index.ToString());
                image_Num.SetVisible(true);
                text_Num.SetVisible(true);
            }

            List<UIText> text_ZhanliNum = new List<UIText>();
            List<UIIcon> icon_Award = new List<UIIcon>();
            // Each row has four reward slots. All are hidden first and only the slots that get a
            // reward are shown, so a tier can hold at most four rewards.
            for (int seg1 = 0; seg1 < 4; seg1++)
            {
                UIText m_Text = (UIText)element.m_Collection.GetObject("text_AwardNum_" + (seg1 + 1));
                UIIcon m_Icon = (UIIcon)element.m_Collection.GetObject("icon_Award_" + (seg1 + 1));

                m_Text.SetVisible(false);
                m_Icon.SetVisible(false);
                text_ZhanliNum.Add(m_Text);
                icon_Award.Add(m_Icon);
            }

            List<UIGetRewards.RewardInfo> m_RewardLst = new List<UIGetRewards.RewardInfo>();
            string awards_lst = null;
            List<OneReward> rewardLst = new List<OneReward>();

            // Picks the first tier whose endRank - 1 is at least i. With endRanks 1, 3 and 10: i =
            // 0 takes tier 0; i = 1 skips tier 0 and takes tier 1; i = 2 takes tier 1 on the equal
            // branch; i = 3 to 9 take tier 2.
            for (int j = 0; j < ActivityManage.m_HaiwaiJifenData.EncShow.Count; j++)
            {
                if (i == ActivityManage.m_HaiwaiJifenData.EncShow[j].endRank - 1)
                {
                    rewardLst = ActivityManage.m_HaiwaiJifenData.EncShow[j].reward;
                    break;
                }
                else if (i > ActivityManage.m_HaiwaiJifenData.EncShow[j].endRank - 1)
                {
                    continue;
                }
                else
                {
                    rewardLst = ActivityManage.m_HaiwaiJifenData.EncShow[j].reward;
                    break;
                }
            }

            for (int j = 0; j < rewardLst.Count; j++)
            {
                uint id = rewardLst[j].defineid;
                uint num = rewardLst[j].count;
                uint itemtype = rewardLst[j].RewardType;
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);
                icon_Award[j].LoadItem(rewardItem, true);
                // rewardItem is declared inside the loop body, so each icon's callback captures
                // its own item.
                icon_Award[j].m_pCallBack = delegate() { showAwardsInfo(rewardItem); };
                icon_Award[j].SetVisible(true);

                text_ZhanliNum[j].SetText("X" + num);
                text_ZhanliNum[j].SetVisible(true);
            }
        }

        // Recomputes the list size once all rows exist; judgeDayArrowShow reads the size fields
        // set here.
        list_ZhanliAward.AdjustSize();
    }
    /// <summary>
    /// Builds one row per m_GetList entry in list order. It relies on GotoPaihang's null check, and
    /// text_NoPlayer is shown only when the list is empty.
    /// </summary>
    internal void createPaihangList()
    {
        if (list_Paihang != null)
        {
            list_Paihang.Clear();
            list_Paihang = null;
        }

        list_Paihang = (UIList)m_uiPanel_Day7ZhanliPaihang.GetObject("list_Paihang");

        UIList.Element element = null;
        for (int i = 0; i < m_GetList.Count; i++)
        {
            element = list_Paihang.AddLine(0);
            UIText text_nameText = (UIText)element.m_Collection.GetObject("text_name");
            text_nameText.SetText(m_GetList[i].name);

            UIText text_dengji = (UIText)element.m_Collection.GetObject("text_dengji");
            text_dengji.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_0"), m_GetList[i].level));

            UIText text_Zhandouli = (UIText)element.m_Collection.GetObject("text_Zhandouli");
            text_Zhandouli.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_2"), m_GetList[i].Jifen));

            UIText Juntuan = (UIText)element.m_Collection.GetObject("text_Juntuan");
            // With no faction, DAY7ZHANLI_1 is formatted with an empty string and JUNTUAN_NO is
            // appended in "#cffffff" color markup.
            if (m_GetList[i].faction != "")
            {
                Juntuan.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_1"), m_GetList[i].faction));
            }
            else
            {
                string shangStr = string.Format(StringManager.GetString("DAY7ZHANLI_1"), "");
                string juntuenStr = string.Format(StringManager.GetString("JUNTUAN_NO"));
                Juntuan.SetText(shangStr + "#cffffff" + juntuenStr);
            }

            UIImage image_Num = (UIImage)element.m_Collection.GetObject("image_Num_Rank");
            UIText text_Num = (UIText)element.m_Collection.GetObject("text_Num_Rank");
            text_Num.SetVisible(false);
            // Ranks below 4 load their own image with the number text hidden; higher ranks use
            // mingci4 and show the number as text.
            if (m_GetList[i].rank < 4)
            {
                image_Num.Load("hd_7rzlb_mingci" + m_GetList[i].rank);
                text_Num.SetVisible(false);
            }
            else
            {
                image_Num.Load("hd_7rzlb_mingci4");
                text_Num.SetVisible(true);
                text_Num.SetText(m_GetList[i].rank.ToString());
            }

            UIIcon icon_PlayHead = (UIIcon)element.m_Collection.GetObject("icon_PlayHead");
            icon_PlayHead.Load(m_GetList[i].icon.ToString(), RoleInfo.m_uQuality, Item.ItemType.Partner);

            UIButton button_ShowZhenrong = (UIButton)element.m_Collection.GetObject("button_ShowZhenrong");
            // A C# for loop shares one i across all iterations, so without this copy every button
            // would read m_GetList.Count when clicked.
            int idx = i;
            button_ShowZhenrong.m_pCallBack = delegate()
            {
                getOtherZhenrong(idx);
            };
        }

        list_Paihang.AdjustSize();

        if (m_GetList.Count == 0)
        {
            m_uiPanel_Day7ZhanliPaihang.SetObjectVisible("text_NoPlayer", true);
        }
        else
        {
            m_uiPanel_Day7ZhanliPaihang.SetObjectVisible("text_NoPlayer", false);
        }
    }

    /// <summary>
    /// idx is used to index m_GetList at click time, so it reads whatever list refreshPage last
    /// assigned.
    /// </summary>
    void getOtherZhenrong(int idx)
    {
        FormationManager.OpenPlayerFormation(m_GetList[idx].playerId);
    }

    /// <summary>
    /// Only sends the request; the result is handled in onUpdateTopChargeGetEnc.
    /// </summary>
    void getPaihangAward()
    {
       CS_topCharge_GetEnc send = new CS_topCharge_GetEnc();
       Network.Send(send);
    }

    /// <summary>
    /// On SUCCEED it turns the returned rewards into RewardInfo entries for the result popup,
    /// stores the new buttonType and switches the widgets to the claimed state. Any other error
    /// code changes nothing, and the button stays enabled.
    /// </summary>
    void onUpdateTopChargeGetEnc(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("onUpdateTopChargeGetEnc");
        SC_topCharge_GetEnc recv = new SC_topCharge_GetEnc(p);

        if (recv != null && recv.errorcode == (uint)CommonEnum.TOPCHARGE_RANK.SUCCEED)
        {
            List<UIGetRewards.RewardInfo> m_RewardLst = new List<UIGetRewards.RewardInfo>();

            for (int i = 0; i < recv.reward.Count; i++)
            {
                uint id = recv.reward[i].defineid;
                uint num = recv.reward[i].count;
                uint itemtype = recv.reward[i].RewardType;
                Item.Config m_rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);

                UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                info.id = id;
                info.num = num;
                // The cast to byte keeps only the low 8 bits of the reward type.
                info.itemtype = (byte)itemtype;

                m_RewardLst.Add(info);

            }
            UIGetRewards.ShowResult(m_RewardLst);

            // Writing to the shared data lets a later refreshPage draw the same claimed state.
            ActivityManage.m_HaiwaiJifenData.buttonType = recv.buttonType;
            button_GetAward.SetState(IG.UIStateConst.DISABLE);

            UIText text_BtnGet = (UIText)m_uiPanel.GetObject("text_BtnGet");
            text_BtnGet.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));

            m_uiPanel.SetObjectVisible("button_GetAward", false);
            m_uiPanel.SetObjectVisible("text_BtnGet", false);
            m_uiPanel.SetObjectVisible("image_yilingqu", true);



            // Clears the red marker through judgeRed, which has no effect unless setRedImg
            // supplied an image.
            m_red_bool = false;
            judgeRed(m_red_bool);
        }
    }

    void showAwardsInfo(Item.Config rewardItem)
    {
        UIItemInfo.Instance(true).showItemInfoLayer(rewardItem);
    }

    /// <summary>
    /// Runs every frame; each judge method returns at once unless its tab's panel exists.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeDayArrowShow();
        judgeWeekArrowShow();
    }

    /// <summary>
    /// While the list is scrolling both hints are hidden. At rest, m_ListShangObj_Day shows once
    /// m_fSlider reaches 1, and m_ListArrowObj_Day shows while m_fListSize + 10 &lt;=
    /// m_fElementSize - m_fSlider. With sizes 400 and 600 it shows up to slider 190 (410 &lt;= 410)
    /// and hides at 191.
    /// </summary>
    private void judgeDayArrowShow()
    {
        if (m_ListArrowObj_Day == null || m_ListShangObj_Day == null || m_uiPanel_Day7ZhanliAward == null)
        {
            return;
        }
        // list_ZhanliAward is not null-checked; an existing award panel means createAwardViewList
        // has already assigned it.
        if (list_ZhanliAward.m_Scroll.m_bRolling)
        {
            m_ListArrowObj_Day.SetVisible(false);
            m_ListShangObj_Day.SetVisible(false);
        }
        else
        {
            if (list_ZhanliAward.m_Scroll.m_fSlider < 1f)
            {
                m_ListShangObj_Day.SetVisible(false);
            }
            else
            {
                m_ListShangObj_Day.SetVisible(true);
            }

            if ((list_ZhanliAward.m_fListSize + 10f) <= (list_ZhanliAward.m_fElementSize - list_ZhanliAward.m_Scroll.m_fSlider))
            {
                m_ListArrowObj_Day.SetVisible(true);
            }
            else
            {
                m_ListArrowObj_Day.SetVisible(false);
            }
        }
    }
    /// <summary>
    /// Same rule as judgeDayArrowShow, applied to the ranking list and its Week effects; an
    /// existing ranking panel means createPaihangList has assigned list_Paihang.
    /// </summary>
    private void judgeWeekArrowShow()
    {
        if (m_ListArrowObj_Week == null || m_ListShangObj_Week == null || m_uiPanel_Day7ZhanliPaihang == null)
        {
            return;
        }
        if (list_Paihang.m_Scroll.m_bRolling)
        {
            m_ListArrowObj_Week.SetVisible(false);
            m_ListShangObj_Week.SetVisible(false);
        }
        else
        {
            if (list_Paihang.m_Scroll.m_fSlider < 1f)
            {
                m_ListShangObj_Week.SetVisible(false);
            }
            else
            {
                m_ListShangObj_Week.SetVisible(true);
            }

            if ((list_Paihang.m_fListSize + 10f) <= (list_Paihang.m_fElementSize - list_Paihang.m_Scroll.m_fSlider))
            {
                m_ListArrowObj_Week.SetVisible(true);
            }
            else
            {
                m_ListArrowObj_Week.SetVisible(false);
            }
        }
    }

    //倒计时
    void CountDownTime()
    {
        // Each call adds frame time, and nothing changes until a full second has built up. Then
        // both counters drop by one and their texts update, or show ACTIVITY_OVER once a counter
        // is at zero.
        m_add_time += GameRoot.m_fTimeSinceLastFrame;

        if (m_add_time < 1f)
        {
            return;
        }

        int end_time = (int)ActivityManage.m_HaiwaiJifenData.endTime;
        int endEnc_time = (int)ActivityManage.m_HaiwaiJifenData.endEncTime;

        if (end_time > 0)
        {
            string string_time = GetOnlineStringByNum((int)ActivityManage.m_HaiwaiJifenData.endTime);
            m_text_EndTime_1.SetText(string_time);
            ActivityManage.m_HaiwaiJifenData.endTime = (uint)(end_time - 1);
        }
        else
        {
            m_text_EndTime_1.SetText(StringManager.GetString("ACTIVITY_OVER"));
        }
        if (endEnc_time > 0)
        {
            string string_time = GetOnlineStringByNum((int)ActivityManage.m_HaiwaiJifenData.endEncTime);
            m_text_EndTime_2.SetText(string_time);
            ActivityManage.m_HaiwaiJifenData.endEncTime = (uint)(endEnc_time - 1);
        }
        else
        {
            m_text_EndTime_2.SetText(StringManager.GetString("ACTIVITY_OVER"));
        }
        // Only one second is taken off per call, keeping the remainder: 1.02 becomes 0.02, and 2.5
        // becomes 1.5, which triggers again on the next call.
        m_add_time--;
    }

    /// <summary>
    /// Splits a count of seconds into days, hours mod 24, minutes and seconds. Days are not capped,
    /// so 8 days shows as 8, and 90061 gives 1, 1, 1, 1. Integer division truncates toward zero, so
    /// a negative input would give negative parts.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string text = "";

        int month = timeNum / (60 * 60 * 24 * 7 * 4);
        int week = timeNum / (60 * 60 * 24 * 7);
        int day = timeNum / (60 * 60 * 24);
        int hour = timeNum / (60 * 60) % 24;
        int minute = timeNum % (60 * 60) / 60;
        int second = timeNum % 60;

        text = day + StringManager.GetString("TIME_DAY")
                    + hour + StringManager.GetString("TIME_HOUR")
                    + minute + StringManager.GetString("TIME_MINUTE")
                    + second + StringManager.GetString("TIME_SECOND");
        return text;
    }

    /// <summary>
    /// Destroys the main panel and whichever tab panel still exists, nulling the child references
    /// so nothing is destroyed twice.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();

        if (m_uiPanel_Day7ZhanliAward != null)
        {
            m_uiPanel_Day7ZhanliAward.Destroy();
            m_uiPanel_Day7ZhanliAward = null;
        }

        if (m_uiPanel_Day7ZhanliPaihang != null)
        {
            m_uiPanel_Day7ZhanliPaihang.Destroy();
            m_uiPanel_Day7ZhanliPaihang = null;
        }
    }
}
