/*
 * Shows an exchange activity panel and handles the exchanges made from it. dealDataList is the
 * central refresh: it lists how many of each listed item the player owns, fills the header for
 * ActivityButMain.m_Btn_ActivityId, picks that activity's entry into m_Data_List and calls
 * createListView, which reorders the rows and fills each one through createItem. A click goes
 * through OnBtnDuiHuan, which sends a CS_ActivityGetEnc at once, leaves it pending in m_send_msg
 * for sendNetWorkMessage after a count dialog, or opens a pick-one view whose result enters
 * through chooseItem. OnUpdateDuihuan takes the server reply, shows the rewards, subtracts the
 * used count from the shared ActivityManage data and rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal class ActivityJieRiDH : IGameUI<ActivityJieRiDH>
{
    /// <summary>
    /// Main panel, created in OnCreate and destroyed in OnDestroy; dealDataList and createListView
    /// fetch their lists from it.
    /// </summary>
    UIPanel m_uiPanel = null;
    UIPanel m_uiPanel_Choose = null; //选择界面
    /// <summary>
    /// Exchange row list; it is fetched again from the panel on every refresh, so the reference
    /// always points at the current list object.
    /// </summary>
    UIList m_list_Award = null;
    /// <summary>
    /// Set in dealDataList to the last entry whose id matches the selected activity; createListView
    /// returns early while it is null.
    /// </summary>
    ActivityOneItem m_Data_List = null;//数据存储
    UIList m_list_item = null;
    UIButton m_button_OK;
    /// <summary>
    /// Holds a row index and a pick index; ChooseDuiHuanOK turns index into encno as index + 2.
    /// </summary>
    internal class ChooseInfo
    {
        internal uint defineid;
        internal int noBtnTmp;
        internal int index;
    }

    /// <summary>
    /// Static, so it is shared by every instance; ChooseDuiHuanOK returns at once while it is null
    /// and clears it after use.
    /// </summary>
    internal static ChooseInfo m_ChooseInfo = null;
    int m_Choose_One = 0;//用来体现是哪个btn
    /// <summary>
    /// Rebuilt as an empty list each time createChooseView runs.
    /// </summary>
    List<UIButton> m_chooseBtnList = null;//选择的奖励list集合;
    /// <summary>
    /// Red-dot flag: createListView resets it to false and judgeRed overwrites it with
    /// ActivityManage.judgeJieRiDHRed.
    /// </summary>
    bool m_red_bool = false;
    UIImage m_red_Img = null;//小红点
    /// <summary>
    /// Stored by setActivityId; row selection still keys on ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    uint m_Record_ActivityId = 0;

    /// <summary>
    /// Discount rate taken from the first matching config entry; createItem draws it as two digit
    /// images.
    /// </summary>
    float m_rate = 0f;
    /// <summary>
    /// Row number of the last row that opened the pick-one flow.
    /// </summary>
    uint m_msg_no = 0;
    /// <summary>
    /// Row data used by chooseItem to build its request, set when a pick-one row is clicked.
    /// </summary>
    ActivityListItem m_4_1_Item = new ActivityListItem();

    UIButton m_button_Buy = null;
    UIText m_Left_Text = null;
    /// <summary>
    /// Down and up arrow effects over the award list, shown or hidden every frame by
    /// judgeArrowShow.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    /// <summary>
    /// Position of the last clicked row in the sorted list; OnUpdateDuihuan uses it to find the
    /// element whose remaining-count text it updates.
    /// </summary>
    int m_index = 0;

    /// <summary>
    /// Elements in the same order as m_Data_List.listitem after sorting, so element i belongs to
    /// row i.
    /// </summary>
    List<UIList.Element> m_Element_List = new List<UIList.Element>();

    /// <summary>
    /// The panel must exist before dealDataList runs, since dealDataList fetches all its widgets
    /// from m_uiPanel.
    /// </summary>
    protected override void OnCreate()
    {
        // The reply handler is registered before any request can be sent from this panel.
        Network.Register(5650, new Network.NetworkMessageCallBack(OnUpdateDuihuan));
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityJieRiDH.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);

        title_Effect.LoadUIEffect(71, 0);
        // This instance list feeds the per-row limit strings, while the header and the rate read
        // the static ActivityButMain.m_Activity_Config.
        m_Activity_Config = IGameUI<ActivityButMain>.Instance(false).getActivityConfig();

        //下拉条
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);
        // Both arrows start hidden; judgeArrowShow decides their visibility from the next frame
        // on.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        // First fill, using the shared activity data.
        dealDataList(ActivityManage.m_ActivityDataList);
    }
    /// <summary>
    /// Pending exchange request: built in OnBtnDuiHuan or chooseItem, then either sent and cleared
    /// at once when the row limit is 1, or kept until sendNetWorkMessage supplies the count.
    /// </summary>
    private CS_ActivityGetEnc m_send_msg = null;
    List<ActivityButMain.ActivityConfig> m_Activity_Config = null;//根据配置表获得时间
    /*******   公共模块  开始  ********/
    //红点
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }
    /// <summary>
    /// Stores the red-dot image and sets its visibility straight away.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }
    /// <summary>
    /// The visibility always comes from ActivityManage.judgeJieRiDHRed, whatever value is passed
    /// in; the result is also kept in m_red_bool.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        // Without an image nothing is evaluated, and m_red_bool keeps its old value.
        if (m_red_Img == null)
        {
            return;
        }
        m_red_bool = ActivityManage.judgeJieRiDHRed();
        m_red_Img.SetVisible(m_red_bool);
    }
    /// <summary>
    /// Full rebuild of the panel from the given activity list; OnCreate, setActivityId and
    /// OnUpdateDuihuan call it, and it ends in createListView.
    /// </summary>
    internal void dealDataList(List<ActivityOneItem> m_ActivityDataList)
    {
        UIList.Element element = null;

        // Old lines are cleared first so repeated refreshes do not stack rows in the owned-item
        // list.
        if (m_list_item != null)
        {
            m_list_item.Clear();
        }

        m_list_item = (UIList)m_uiPanel.GetObject("list_item", UIObject.UIObjectType.List);

        m_list_item.m_bRollEnable = false;

        List<Item.Config> m_item = null;
        // There is no break, so if several entries share the id the last one wins; at least one
        // must match, because m_item is used below without a null check.
        for (int i = 0; i < ActivityManage.m_activeDH.Count; i++)
        {
            if (ActivityManage.m_activeDH[i].m_id == ActivityButMain.m_Btn_ActivityId)
            {
                m_item = ActivityManage.m_activeDH[i].m_item;
            }
        }
        for (int i = 0; i < m_item.Count; i++)
        {
            element = m_list_item.AddLine(0);

            UIText text_item_Name = (UIText)element.m_Collection.GetObject("text_item_Name", UIObject.UIObjectType.Text);

            UIText text_item_Num = (UIText)element.m_Collection.GetObject("text_item_Num", UIObject.UIObjectType.Text);

            text_item_Name.SetText(GameCommon.GetQualityColor(m_item[i].m_uQuality) + m_item[i].m_strName);

            // Shows the owned count from itemHaveNum, for example 12 owned gives "x12".
            text_item_Num.SetText("x" + itemHaveNum(m_item[i]));
        }

        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        UIImage image_BG_1 = (UIImage)m_uiPanel.GetObject("image_BG_1", UIObject.UIObjectType.Image);
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        // Title and background both load the config title field; the description text is looked up
        // by descstrid.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title);
                image_BG_1.Load(ActivityButMain.m_Activity_Config[i].title);
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
            }
        }

        // Every refresh sets the red flag of this activity's entry in m_daojuRedJudgeList to true.
        for (int i = 0; i < ActivityManage.m_daojuRedJudgeList.Count; i++)
        {
            if (ActivityManage.m_daojuRedJudgeList[i].m_id == ActivityButMain.m_Btn_ActivityId)
            {
                ActivityManage.m_daojuRedJudgeList[i].m_red_bool = true;

            }
        }
        /*******   公共模块  结束  ********/
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            // The first matching config entry supplies the rate, hence the break.
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                m_rate = ActivityButMain.m_Activity_Config[i].rate;
                break;
            }
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        // Reset before the search so a missing activity leaves it null instead of keeping the
        // previous one.
        m_Data_List = null;
        for (int i = 0; i < m_ActivityDataList.Count; i++)
        {
            if (m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Data_List = m_ActivityDataList[i];
            }
        }
        UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
        // m_Data_List must be non-null here, since endtime is read before createListView checks
        // it.
        uint m_EndTime = m_Data_List.endtime;
        // The end time becomes a server time span, then a DateTime built from its ticks, then a
        // display string.
        TimeSpan m_ts = RoleInfo.getServerTimeSpan(m_EndTime);

        DateTime m_endTime = new DateTime(m_ts.Ticks);
        string dayTime = GameCommon.ChangeDateTimeToString(m_endTime);
        if (m_endTime.ToString("HH") == "00")
        {
            m_ts = RoleInfo.getServerTimeSpan(m_EndTime);
            m_endTime = new DateTime(m_ts.Ticks);
            dayTime = GameCommon.ChangeDateTimeToString(m_endTime);
        }
        // A colour code is prefixed to the date string.
        text_Time.SetText("#c49ec33" + dayTime);
        createListView();
    }
    /// <summary>
    /// Reorders the rows, then adds one list line per row and wires its button; the new order is
    /// written back into m_Data_List.listitem.
    /// </summary>
    void createListView()
    {
        // Cleared before the rows are rebuilt; judgeRed at the end sets the final value.
        m_red_bool = false;
        if (m_Data_List == null)
        {
            return;
        }
        List<ActivityListItem> listitem = m_Data_List.listitem;
        UIList.Element m_element = null;
        m_list_Award.Clear();
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        /*下边这段代码为将领取完的和领取到0个的放置于列表后方*/
        List<ActivityListItem> m_ZhekouSelA = new List<ActivityListItem>();
        List<ActivityListItem> m_ZhekouSelB = new List<ActivityListItem>();
        List<ActivityListItem> m_ZhekouSelC = new List<ActivityListItem>();
        // Three groups keep their relative order: A holds rows with left > 0, show 4 and enough
        // diamonds for reward[0].count; C holds sold-out rows or rows with show 3; B holds the
        // rest. For example, [r1 left 0, r2 left 3 show 4 affordable, r3 left 2 show 1] becomes
        // [r2, r3, r1].
        for (int k = 0; k < listitem.Count; k++)
        {
            if (listitem[k].left > 0 && RoleInfo.m_uDiamond >= listitem[k].reward[0].count&&listitem[k].show==4)
            {
                m_ZhekouSelA.Add(listitem[k]);
            }
            else if (listitem[k].left == 0 || listitem[k].show == 3)
            {
                m_ZhekouSelC.Add(listitem[k]);
            }
            else
            {
                m_ZhekouSelB.Add(listitem[k]);
            }
        }
        // listitem is the same list object held by m_Data_List, so clearing and refilling it
        // changes the shared data, and later refreshes start from this order.
        listitem.Clear();
        listitem.AddRange(m_ZhekouSelA);
        listitem.AddRange(m_ZhekouSelB);
        listitem.AddRange(m_ZhekouSelC);
        m_Data_List.listitem = listitem;
        // A fresh element list, kept in step with the sorted rows.
        m_Element_List = null;
        m_Element_List = new List<UIList.Element>();


        /* 上边这段代码为将领取完的和领取到0个的放置于列表后方代码的结束*/
        int i = 0;
        while (i < listitem.Count)
        {
            // Exchange 1 rows use line template 0 and exchange 2 rows use template 1; only these
            // two values add a line.
            if (listitem[i].exchange == 1)
            {
                m_element = m_list_Award.AddLine(0);
            }
            else if (listitem[i].exchange == 2)
            {
                m_element = m_list_Award.AddLine(1);
            }
            m_Element_List.Add(m_element);
            createItem(m_element, i);
            UIButton m_button = (UIButton)m_element.m_Collection.GetObject("button_Buy", UIObject.UIObjectType.Button);
            // The index is copied into noBtn so each delegate captures its own value; capturing i
            // would give every button the final loop count.
            int noBtn = i;
            m_button.m_pCallBack = delegate() { OnBtnDuiHuan(noBtn); };
            i++;
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Fills one row: reward icons and labels, buy button state, discount digits and the
    /// remaining-count text. The exchange value is the number of leading cost entries in reward:
    /// the max-count math divides holdings by reward[0], and also by reward[1] when it is 2.
    /// </summary>
    void createItem(UIList.Element element, int index)
    {
        /*   最下方的按钮模块   开始   */
        List<UIIcon> m_icon_List = setItemIcon(element);
        List<UIText> m_Text_List = setItemIconNum(element);
        List<UIText> m_Text_Name_List = setItemIconName(element);

        /*   最下方的按钮模块   结束   */

        List<OneReward> list_reward = m_Data_List.listitem[index].reward;
        // Every reward entry, cost entries included, takes the icon slot with the same index; with
        // five text slots, a row can hold at most five entries.
        for (int i = 0; i < list_reward.Count; i++)
        {
            UIManager.UICallBackDelegate m_CallBack = null;
            uint RewardType = list_reward[i].RewardType;
            uint m_Defineid = list_reward[i].defineid;
            uint count = list_reward[i].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, m_Defineid);
            // Falls back to the commodity table; if both lookups fail, the slot stays hidden.
            if (rewardItem == null)
            {
                rewardItem = ItemCommodity.GetCommodity(m_Defineid);
            }
            if (rewardItem != null)
            {
                m_icon_List[i].LoadItem(rewardItem, true);
                // rewardItem is declared inside the loop, so each icon's delegate opens its own
                // item.
                m_icon_List[i].m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                m_Text_List[i].SetText("X" + count);
                m_Text_Name_List[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                m_icon_List[i].SetVisible(true);
                m_Text_List[i].SetVisible(true);
                m_Text_Name_List[i].SetVisible(true);
            }
        }
        UIButton m_button_Buy = (UIButton)element.m_Collection.GetObject("button_Buy", UIObject.UIObjectType.Button);
        UIText m_text_Buy = (UIText)element.m_Collection.GetObject("text_Buy", UIObject.UIObjectType.Text);
        UIImage m_image_Buy_Over = (UIImage)element.m_Collection.GetObject("image_Buy_Over", UIObject.UIObjectType.Image);
        UIImage image_Zhekou = (UIImage)element.m_Collection.GetObject("image_Zhekou", UIObject.UIObjectType.Image);
        UIImage image_Zhekou1 = (UIImage)element.m_Collection.GetObject("image_Zhekou1", UIObject.UIObjectType.Image);
        UIImage image_Zhekou2 = (UIImage)element.m_Collection.GetObject("image_Zhekou2", UIObject.UIObjectType.Image);
        image_Zhekou.SetVisible(false);
        image_Zhekou1.SetVisible(false);
        image_Zhekou2.SetVisible(false);
        // State 2 is the state used throughout for rows that cannot be exchanged.
        if (m_Data_List.listitem[index].show == 3)
        {
            m_button_Buy.SetState(2);
        }
        uint max_Buy_Num = 0;
        // One cost: max = min(owned / cost, left). For example, 25 owned at cost 10 with 3 left
        // gives 2. Cost counts must be nonzero and the cost lookup must succeed.
        if (m_Data_List.listitem[index].exchange == 1)
        {
            Item.Config costItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_Data_List.listitem[index].reward[0].RewardType, m_Data_List.listitem[index].reward[0].defineid);

            uint have_Num = itemHaveNum(costItem);

            uint buy_Num = have_Num / m_Data_List.listitem[index].reward[0].count;

            if (buy_Num < m_Data_List.listitem[index].left)
            {
                max_Buy_Num = buy_Num;
            }
            else
            {
                max_Buy_Num = m_Data_List.listitem[index].left;
            }
        }
        else if (m_Data_List.listitem[index].exchange == 2)
        { 
            Item.Config firstCostItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_Data_List.listitem[index].reward[0].RewardType, m_Data_List.listitem[index].reward[0].defineid);

            uint have_Num = itemHaveNum(firstCostItem);

            uint buy_Num = have_Num / m_Data_List.listitem[index].reward[0].count;

            Item.Config secondCostItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_Data_List.listitem[index].reward[1].RewardType, m_Data_List.listitem[index].reward[1].defineid);

            uint have_Num1 = itemHaveNum(secondCostItem);

            uint buy_Num1 = have_Num1 / m_Data_List.listitem[index].reward[1].count;
            List<uint> sortList = new List<uint>();
            sortList.Add(buy_Num);
            sortList.Add(buy_Num1);
            sortList.Add(m_Data_List.listitem[index].left);

            sortList.Sort();

            max_Buy_Num = sortList[0];
        }


        if (max_Buy_Num == 0)
        {

            m_button_Buy.SetState(2);
        }

        // Rate times ten is truncated and split into tens and units digits. For example, 8.5 gives
        // 85, which loads "hd_zk_num8" and "hd_zk_num5"; a whole rate such as 8.0 gives units 0
        // and shows no discount.
        if (m_rate != 0)
        {
            int num = (int)(m_rate * 10);

            int bai = num / 10;

            int ge = num % 10;

            if (ge != 0)
            {

                image_Zhekou1.Load("hd_zk_num" + bai);

                image_Zhekou2.Load("hd_zk_num" + ge);

                image_Zhekou.SetVisible(true);

                image_Zhekou1.SetVisible(true);

                image_Zhekou2.SetVisible(true);
            }
        }

        if (m_Data_List.listitem[index].left != 0)
        {
            uint id0 = Convert.ToUInt32(list_reward[0].defineid);

            uint count0 = Convert.ToUInt32(list_reward[0].count);

            uint RewardType0 = Convert.ToUInt32(list_reward[0].RewardType);

            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType0, id0);


            uint id1 = Convert.ToUInt32(list_reward[1].defineid);

            uint count1 = Convert.ToUInt32(list_reward[1].count);

            uint RewardType1 = Convert.ToUInt32(list_reward[1].RewardType);

            Item.Config rewardItemtwo = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType0, id0);
        }
        else if (m_Data_List.listitem[index].left == 0)
        {
            m_button_Buy.SetVisible(true);
            m_button_Buy.SetState(2);
            m_text_Buy.SetVisible(true);
            m_image_Buy_Over.SetVisible(true);

        }
        /*兑换按钮状态显示*/
        /****左上角兑换数量显示***/
        string[] shangxian_Num = null;
        // The matching config listitem string is split by ';' into one segment per row, addressed
        // by the 1-based row no; for example, no 2 picks the second segment. Each segment is split
        // by '-' and must have at least four fields, and field 0 must parse as an int.
        for (int k = 0; k < m_Activity_Config.Count; k++)
        {
            if (m_Activity_Config[k].defineid == m_Data_List.id)
            {
                string[] shangxianInfo = m_Activity_Config[k].listitem.Split(';');
                shangxian_Num = shangxianInfo;
            }
        }
        if (shangxian_Num != null)
        {
            string[] shangxian_zhekou = shangxian_Num[m_Data_List.listitem[index].no - 1].Split('-');
            // A nonzero field 3 selects the DAOJUZHEKOU_5 format with left, field 0, total and
            // field 3; otherwise DAOJUZHEKOU_1 shows only left and total.
            if (shangxian_zhekou[3] != "0")
            {
                UIText image_zhekou_num = (UIText)element.m_Collection.GetObject("text_Left_Times", UIObject.UIObjectType.Text); ;
                image_zhekou_num.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_5"), m_Data_List.listitem[index].left, int.Parse(shangxian_zhekou[0]), m_Data_List.listitem[index].total, shangxian_zhekou[3]));
            }
            else
            {
                UIText image_zhekou_num = (UIText)element.m_Collection.GetObject("text_Left_Times", UIObject.UIObjectType.Text); ;
                image_zhekou_num.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_1"), m_Data_List.listitem[index].left, m_Data_List.listitem[index].total));
            }
        }

        if (m_Data_List.listitem[index].left == 0)
        {
            m_button_Buy.SetVisible(true);
            m_button_Buy.SetState(2);
            m_text_Buy.SetVisible(true);
            m_image_Buy_Over.SetVisible(true);

        }
    }

    /// <summary>
    /// Fetches the six icon slots and hides them, stopping at the first missing slot. The list
    /// keeps null entries, so callers index it by reward position.
    /// </summary>
    List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);
        List<UIIcon> m_icon_List = new List<UIIcon>();
        m_icon_List.Add(icon_Award_1);
        m_icon_List.Add(icon_Award_2);
        m_icon_List.Add(icon_Award_3);
        m_icon_List.Add(icon_Award_4);
        m_icon_List.Add(icon_Award_5);
        m_icon_List.Add(icon_Award_6);
        for (int i = 0; i < 6; i++)
        {
            if (m_icon_List[i] == null)
            {
                break;
            }
            m_icon_List[i].SetVisible(false);
        }
        return m_icon_List;
    }

    /// <summary>
    /// Same fetch-and-hide pattern for five images; a missing slot ends the hiding loop.
    /// </summary>
    List<UIImage> setORImage(UIList.Element element)//or 去掉
    {
        UIImage hd_orzi1 = (UIImage)element.m_Collection.GetObject("hd_orzi_1", UIObject.UIObjectType.Image);
        UIImage hd_orzi2 = (UIImage)element.m_Collection.GetObject("hd_orzi_2", UIObject.UIObjectType.Image);
        UIImage hd_orzi3 = (UIImage)element.m_Collection.GetObject("hd_orzi_3", UIObject.UIObjectType.Image);
        UIImage hd_orzi4 = (UIImage)element.m_Collection.GetObject("hd_orzi_4", UIObject.UIObjectType.Image);
        UIImage hd_orzi5 = (UIImage)element.m_Collection.GetObject("hd_orzi_5", UIObject.UIObjectType.Image);
        List<UIImage> m_hd_oriziList = new List<UIImage>();
        m_hd_oriziList.Add(hd_orzi1);
        m_hd_oriziList.Add(hd_orzi2);
        m_hd_oriziList.Add(hd_orzi3);
        m_hd_oriziList.Add(hd_orzi4);
        m_hd_oriziList.Add(hd_orzi5);
        for (int i = 0; i < m_hd_oriziList.Count; i++)
        {
            if (m_hd_oriziList[i] == null)
            {
                break;
            }
            m_hd_oriziList[i].SetVisible(false);
        }
        return m_hd_oriziList;
    }    

    //购买物品的数量

    List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText text_Icon_Num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        List<UIText> m_Text_List = new List<UIText>();
        m_Text_List.Add(text_Icon_Num_1);
        m_Text_List.Add(text_Icon_Num_2);
        m_Text_List.Add(text_Icon_Num_3);
        m_Text_List.Add(text_Icon_Num_4);
        m_Text_List.Add(text_Icon_Num_5);
        for (int i = 0; i < 5; i++)
        {
            if (m_Text_List[i] == null)
            {
                break;
            }
            m_Text_List[i].SetVisible(false);
        }
        return m_Text_List;
    }

    /// <summary>
    /// Five name labels, using the same stop-at-first-missing rule as the other slot helpers.
    /// </summary>
    List<UIText> setItemIconName(UIList.Element element)//设置物品的名字
    {
        UIText text_Icon_Name_1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text);
        UIText text_Icon_Name_2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text);
        UIText text_Icon_Name_3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text);
        UIText text_Icon_Name_4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text);
        UIText text_Icon_Name_5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text);
        List<UIText> m_Text_List = new List<UIText>();
        m_Text_List.Add(text_Icon_Name_1);
        m_Text_List.Add(text_Icon_Name_2);
        m_Text_List.Add(text_Icon_Name_3);
        m_Text_List.Add(text_Icon_Name_4);
        m_Text_List.Add(text_Icon_Name_5);
        for (int i = 0; i < 5; i++)
        {
            if (m_Text_List[i] == null)
            {
                break;
            }
            m_Text_List[i].SetVisible(false);
        }
        return m_Text_List;

    }

    /// <summary>
    /// Handles a row's button: checks bag space for all reward entries, then either builds a direct
    /// request or opens the pick-one view.
    /// </summary>
    void OnBtnDuiHuan(int noBtn)//购买按钮
    {

        List<ActivityListItem> listitem = m_Data_List.listitem;
        List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
        //背包空间判断
        for (int j = 0; j < listitem[noBtn].reward.Count; j++)
        {

            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.num = listitem[noBtn].reward[j].count;
            rewardInfo.id = listitem[noBtn].reward[j].defineid;
            rewardInfo.itemtype = (byte)listitem[noBtn].reward[j].RewardType;
            rewardInfos.Add(rewardInfo);
        }
        // The clicked row's position is stored before the bag check, so it is updated even when
        // the request is abandoned.
        m_index = noBtn;
        if (!ActivityManage.JudgeRewardBagFull(rewardInfos))
        {
            //返回false，则不请求消息
            return;
        }

        // The entry at index exchange supplies the id, count and type passed to the count dialog.
        int exChangeNum = listitem[noBtn].exchange;

        uint cost_Id = listitem[noBtn].reward[exChangeNum].defineid;//物品id
        uint cost_Count = listitem[noBtn].reward[exChangeNum].count;//兑换的数量count

        uint boundflag = listitem[noBtn].reward[exChangeNum].RewardType;
        // gettype 0 exchanges the whole row; any other value goes through the pick-one view.
        if (listitem[noBtn].gettype == 0)//领取按钮直接兑换物品
        {
            //我先把数据存起来，我需要什么先存什么
            m_send_msg = new CS_ActivityGetEnc();
            m_send_msg.avtid = m_Data_List.id;
            m_send_msg.no = listitem[noBtn].no;
            // The request's encno is the row's exchange value.
            m_send_msg.encno = (uint)listitem[noBtn].exchange;
            m_send_msg.num = 1;
            // With limit 1 the request goes out with num 1 and is cleared; otherwise it stays
            // pending until sendNetWorkMessage is called with a count.
            if (listitem[noBtn].limit == 1)
            {
                Network.Send(m_send_msg);
                m_send_msg = null;
            }
            else
            {
                uint have_Num = listitem[noBtn].left;
                uint buy_Num = 0;
                // Same max-count rule as createItem, so the dialog's upper bound matches the
                // button state.
                if (listitem[noBtn].exchange == 1)
                {
                    Item.Config costItem = RewardManager.GetRewardItem((RewardManager.ERewardType)listitem[noBtn].reward[0].RewardType, listitem[noBtn].reward[0].defineid);

                    uint have_Num1 = itemHaveNum(costItem);

                    uint buy_Num1 = have_Num1 / listitem[noBtn].reward[0].count;

                    if (buy_Num1 < listitem[noBtn].left)
                    {
                        buy_Num = buy_Num1;
                    }
                    else
                    {
                        buy_Num = listitem[noBtn].left;
                    }
                }
                else if (listitem[noBtn].exchange == 2)
                {
                    Item.Config firstCostItem = RewardManager.GetRewardItem((RewardManager.ERewardType)listitem[noBtn].reward[0].RewardType, listitem[noBtn].reward[0].defineid);

                    uint have_Num1 = itemHaveNum(firstCostItem);

                    uint buy_Num1 = have_Num1 / listitem[noBtn].reward[0].count;

                    Item.Config secondCostItem = RewardManager.GetRewardItem((RewardManager.ERewardType)listitem[noBtn].reward[1].RewardType, listitem[noBtn].reward[1].defineid);

                    uint have_Num2 = itemHaveNum(secondCostItem);

                    uint buy_Num2 = have_Num2 / listitem[noBtn].reward[1].count;
                    List<uint> sortList = new List<uint>();
                    sortList.Add(buy_Num1);
                    sortList.Add(buy_Num2);
                    sortList.Add(listitem[noBtn].left);
                    sortList.Sort();
                    buy_Num = sortList[0];
                }


                
                // Nothing affordable: a tip is shown and no dialog opens.
                if (buy_Num == 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("JIERIDUIHUAN_1"), 2, false);
                    return;
                }
                // The dialog receives the entry at index exchange, the max count and
                // reward[0].count.
                IGameUI<UIBuyNumSelect>.Instance().ShowDuihuanBuyNumView(cost_Id, cost_Count, boundflag, buy_Num, listitem[noBtn].reward[0].count);
            }
        }
        else//选择按钮先选择了奖品然后进行兑换操作
        {
            // Row number and data are kept for chooseItem, which builds the request after the
            // pick.
            m_msg_no = listitem[noBtn].no;
            m_4_1_Item = listitem[noBtn];
            createChooseView(listitem, noBtn);
        }
    }


    /// <summary>
    /// Returns how many of an item the player holds, dispatched on item type; item must not be
    /// null.
    /// </summary>
    internal uint itemHaveNum(Item.Config item)
    {
        uint num = 0;
        if (item.m_Type == Item.ItemType.Partner)
        {
            num = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            num = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            num = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            // For AutoUse items, the listed ids read the matching RoleInfo currency field; any
            // other AutoUse id gives 0.
            if (item.m_uID == 50001)
                num = RoleInfo.m_uMoney;
            else if (item.m_uID == 50002)
                num = RoleInfo.m_uDiamond;
            else if (item.m_uID == 50003)
                num = RoleInfo.m_uCanjuan;
            else if (item.m_uID == 50004)
                num = RoleInfo.m_uYongMoney;
            else if (item.m_uID == 50005)
                num = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)
                num = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)
                num = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)
                num = RoleInfo.m_uPrestige;
        }
        else
        {
            // Every other item type is counted as a commodity in the bag.
            num = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }

        return num;
    }

    /// <summary>
    /// Completes and sends the pending request; m_send_msg must still be set, meaning a request was
    /// built for a row whose limit is not 1 and has not been sent yet.
    /// </summary>
    internal void sendNetWorkMessage(int num)
    {
        m_send_msg.num = (uint)num;
        Network.Send(m_send_msg);
        m_send_msg = null;
    }
    //此成功的回调是UISelectOneFromALL中有
    void createChooseView(List<ActivityListItem> listitem, int noBtn)//生成奖励函数
    {

        UIList.Element m_element = null;
        m_chooseBtnList = null;
        m_chooseBtnList = new List<UIButton>();//关掉选择界面的时候归为空

        List<UIGetRewards.RewardInfo> chooseReward = new List<UIGetRewards.RewardInfo>();
        for (int j = listitem[noBtn].exchange; j < listitem[noBtn].reward.Count; j++)
        {
            uint RewardType = listitem[noBtn].reward[j].RewardType;
            uint m_Defineid = listitem[noBtn].reward[j].defineid;
            uint count = listitem[noBtn].reward[j].count;
            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.id = m_Defineid;
            rewardInfo.num = count;
            rewardInfo.itemtype = (byte)RewardType;
            chooseReward.Add(rewardInfo);

        }

        IGameUI<UISelectOneFromALL>.Instance().createChooseView(chooseReward, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGJIERI);
    }

    //设置选择而某荣的回调函数
    internal void chooseItem(uint choose_Num)
    {
        //我先把数据存起来，我需要什么先存什么
        m_send_msg = new CS_ActivityGetEnc();
        m_send_msg.avtid = m_Data_List.id;
        m_send_msg.no = m_4_1_Item.no;
        m_send_msg.encno = choose_Num + 1;
        m_send_msg.num = 1;
        // Limit 1 sends at once; otherwise the count dialog is capped by left and given
        // reward[0].count.
        if (m_4_1_Item.limit == 1)
        {
            Network.Send(m_send_msg);
            m_send_msg = null;
        }
        else
        {
            IGameUI<UIBuyNumSelect>.Instance().ShowBuyNumView(m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].defineid, m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].count, m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].RewardType, m_4_1_Item.left, m_4_1_Item.reward[0].count);
        }

    }


    /// <summary>
    /// Returns at once without m_ChooseInfo; otherwise it creates the buy-count panel, builds a
    /// request for the stored row with encno = index + 2 (index 0 gives 2) and clears m_ChooseInfo,
    /// so the next call returns early.
    /// </summary>
    void ChooseDuiHuanOK()
    {

        if (m_ChooseInfo == null)
        {
            return;
        }

        UIPanel panel = UIManager.CreatePanel("ui/uiBuyNum.xml");
        List<ActivityListItem> listitem = m_Data_List.listitem;
       

        CS_ActivityGetEnc msg = new CS_ActivityGetEnc();
        msg.avtid = m_Data_List.id;
        msg.no = listitem[m_ChooseInfo.noBtnTmp].no;
        msg.encno = (uint)(m_ChooseInfo.index+2);
        msg.num = 1;
        m_ChooseInfo = null;
    }

    /// <summary>
    /// The field is nulled after Destroy, so repeated calls do nothing.
    /// </summary>
    void closeChooseView()//销毁选择的界面
    {
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
    }
    /*******   消息的收发开始    *********/
    void OnUpdateDuihuan(GaldevioPacket p)//消息收的回调
    {//兑换评论消息都回调此函数
        
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet sc_msg = new SC_ActivityGetEncRet(p);
        // An encno above 10 only shows the DAOJUZHEKOU_2 tip, and nothing changes.
        if (sc_msg.encno > 10)
        {

            TipsManage.ShowTips(StringManager.GetString("DAOJUZHEKOU_2"), 2, false);
            return;
        }
        if (sc_msg == null)
        {
            Debug.Log("OnUpdateActivityData data == null");
            return;
        }
       
            uint i_avtid = sc_msg.avtid;
            uint i_no = sc_msg.no;
            int i_encno = sc_msg.encno;
            uint i_num = sc_msg.num;
            //搜索服务器会给出多种item奖励的地方
            List<OneReward> listOneReward = null;
            // The row is found by no in m_Data_List; a match must exist, since listOneReward is
            // used without a null check.
            for (int j = 0; j < m_Data_List.listitem.Count; j++)
            {
                if (m_Data_List.listitem[j].no == i_no)
                {
                    listOneReward = m_Data_List.listitem[j].reward;
                    break;
                }
            }

            List<UIGetRewards.RewardInfo> rewardinfos = new List<UIGetRewards.RewardInfo>();//奖励物品列表（要展示的物品列表）
            // encno 0 shows every entry times num, for example counts [2, 5] with num 3 give [6,
            // 15]; any other encno shows only the entry at that index.
            if (i_encno == 0)//显示单兑换
            {
                for (int k = 0; k < listOneReward.Count; k++)
                {
                    UIGetRewards.RewardInfo rewardinfo = new UIGetRewards.RewardInfo();
                    rewardinfo.id = listOneReward[k].defineid;
                    rewardinfo.itemtype = (byte)listOneReward[k].RewardType;
                    rewardinfo.num = (listOneReward[k].count) * i_num;//num为用户操作的个数
                    rewardinfos.Add(rewardinfo);
                }
            }
            else//显示在选择界面
            {
                UIGetRewards.RewardInfo rewardinfo = new UIGetRewards.RewardInfo();
                rewardinfo.id = listOneReward[i_encno].defineid;
                rewardinfo.itemtype = (byte)listOneReward[i_encno].RewardType;
                rewardinfo.num = (listOneReward[i_encno].count) * i_num;
                rewardinfos.Add(rewardinfo);
            }

            UIGetRewards.ShowResult(rewardinfos);//显示获得的界面

            //处理当前的面板
            //找到要处理的行
            for (int a = 0; a < ActivityManage.m_ActivityDataList.Count; a++)
            {
                if (ActivityManage.m_ActivityDataList[a].id == i_avtid)
                {
                    for (int b = 0; b < ActivityManage.m_ActivityDataList[a].listitem.Count; b++)
                    {
                        if (ActivityManage.m_ActivityDataList[a].listitem[b].no == i_no)
                        {
                            // Changing the shared data is what makes the rebuild below show the
                            // new remaining count.
                            ActivityManage.m_ActivityDataList[a].listitem[b].left = ActivityManage.m_ActivityDataList[a].listitem[b].left - i_num;
                            if (ActivityManage.m_ActivityDataList[a].listitem[b].left == 0)
                            {
                                dealDataList(ActivityManage.m_ActivityDataList);
                            }
                            else
                            {
                                // m_index must still address the clicked row, which holds as long
                                // as nothing reorders the rows between the click and the reply.
                                UIList.Element element = m_Element_List[m_index];
                                string[] shangxian_Num = null;
                                for (int k = 0; k < m_Activity_Config.Count; k++)
                                {
                                    if (m_Activity_Config[k].defineid == ActivityManage.m_ActivityDataList[a].id)
                                    {
                                        string[] shangxianInfo = m_Activity_Config[k].listitem.Split(';');
                                        shangxian_Num = shangxianInfo;
                                    }
                                }
                                // Same limit-string rule as createItem, applied to the updated
                                // left value.
                                string[] shangxian_zhekou = shangxian_Num[m_Data_List.listitem[m_index].no - 1].Split('-');
                                if (shangxian_zhekou[3] != "0")
                                {
                                    UIText image_zhekou_num = (UIText)element.m_Collection.GetObject("text_Left_Times", UIObject.UIObjectType.Text); ;
                                    image_zhekou_num.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_5"), ActivityManage.m_ActivityDataList[a].listitem[b].left, int.Parse(shangxian_zhekou[0]), ActivityManage.m_ActivityDataList[a].listitem[b].total, shangxian_zhekou[3]));
                                }
                                else
                                {
                                    UIText image_zhekou_num = (UIText)element.m_Collection.GetObject("text_Left_Times", UIObject.UIObjectType.Text); ;
                                    image_zhekou_num.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_1"), ActivityManage.m_ActivityDataList[a].listitem[b].left, ActivityManage.m_ActivityDataList[a].listitem[b].total));
                                }
                            }
                            break;
                        }
                    }
                }
            }
            if (m_uiPanel_Choose != null)//如果有选择界面，则销毁
            {
                m_uiPanel_Choose.Destroy();
                m_uiPanel_Choose = null;
            }
            // The panel is rebuilt from the shared data in every case once a reply is handled.
            dealDataList(ActivityManage.m_ActivityDataList);//需求刷新
        
    }

    /*******   消息的收发结束    *********/
    /*********   跳转方法开始     ********/
    void showAwardsInfo(Item.Config rewardItem)//道具详情
    {

        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }

    /// <summary>
    /// Each frame the arrow visibility is recomputed from the award list's scroll state.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
    }

    /// <summary>
    /// Both arrows hide while the list rolls. Otherwise the up arrow shows when the slider is at
    /// least 1, and the down arrow when list size + 10 ≤ element size − slider. For example, 400 +
    /// 10 ≤ 600 − 50 shows it.
    /// </summary>
    void judgeArrowShow()
    {
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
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
            if (m_list_Award.m_fListSize + 10f <= m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider)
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
    /// Prefers the player's own commodity record when one exists, and falls back to the item
    /// config.
    /// </summary>
    void showAwardsGetway(Item.Config rewardItem)//购买物品的途径
    {
        RoleItem.CommodityItem m_info = RoleItem.GetPlayerCommodity(rewardItem.m_uID);
        if (m_info != null)
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(m_info);
        }
        else
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(rewardItem);
        }

        
    }
    /*********   跳转方法结束     ********/

    protected override void OnDestroy()
    {
        // Destroys the main panel, then any open choose panel.
        m_uiPanel.Destroy();
        if (m_uiPanel_Choose != null)//如果有选择界面，则销毁
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
    
    }
}
