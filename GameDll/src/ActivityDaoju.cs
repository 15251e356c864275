/*
 * Runs a discount exchange activity panel: each row offers goods for a diamond or gold price,
 * shown with a configured discount. OnCreate and setActivityId both call dealDataList. It picks
 * the discount activity whose id equals ActivityButMain.m_Btn_ActivityId from
 * ActivityManage.m_ActivityDataList and fills the title, discount text and end time.
 * createListView then reorders that activity's entries and builds one row per entry through
 * createItem. A buy click goes to OnBtnDuiHuan, which either sends a CS_ActivityGetEnc at once,
 * leaves it pending for the quantity picker and sendNetWorkMessage, or opens a pick-one view whose
 * result comes back through chooseItem. The server reply on message 5650 reaches OnUpdateDuihuan,
 * which shows the rewards, lowers the shared left count and refreshes one row or the whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 萌新指导-活动界面-道具折扣
/// </summary>
class ActivityDaoju : IGameUI<ActivityDaoju>
{
    private UIButton m_button_OK;
    /// <summary>
    /// Main panel created in OnCreate; every lookup outside a list row goes through it, and
    /// OnDestroy destroys it.
    /// </summary>
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Choose panel; closeChooseView, OnUpdateDuihuan and OnDestroy destroy it and set it back to
    /// null.
    /// </summary>
    private UIPanel m_uiPanel_Choose = null;
    /// <summary>
    /// Reward list control, fetched again from the panel before each rebuild.
    /// </summary>
    private UIList m_list_Award = null;
    /// <summary>
    /// Selected activity, or null when dealDataList finds no discount activity with the current
    /// button id. createListView reorders its listitem in place, so every row index used by
    /// buttons, m_index and m_Element_List refers to that sorted order.
    /// </summary>
    private ActivityOneItem m_Data_List = null;    //一个活动数据
    private int m_Choose_One = 0;                  //抽出来的是第几个item
    private List<UIButton> m_chooseBtnList = null;
    /// <summary>
    /// Red dot flag: createListView resets it to false, createItem may set it while judging
    /// affordable rows, and judgeRed recomputes it before showing it.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// Red dot image handed in through setRedImg; judgeRed does nothing while this is null.
    /// </summary>
    private UIImage m_red_Img = null;
    /// <summary>
    /// Stored by setActivityId; the selection itself is driven by ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    private uint m_Record_ActivityId = 0;
    /// <summary>
    /// Discount rate from the matching config entry; createItem turns it into digit images, with 0
    /// meaning no discount badge.
    /// </summary>
    private float m_rate = 0;

    /// <summary>
    /// Row number (no) of the entry that started the pick-one path.
    /// </summary>
    private uint m_msg_no = 0;    //记录CS_packet的no
    /// <summary>
    /// Entry that started the pick-one path; chooseItem reads its no, exchange, limit, left and
    /// reward from here.
    /// </summary>
    private ActivityListItem m_4_1_Item = new ActivityListItem(); //记录item
    private UIButton m_button_Buy = null;
    private UIText m_Left_Text = null;
    /// <summary>
    /// Sorted index of the last clicked row; OnUpdateDuihuan uses it to find the row element whose
    /// remaining count text it rewrites.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Row elements in the same order as m_Data_List.listitem, rebuilt on every createListView.
    /// </summary>
    private List<UIList.Element> m_Element_List = new List<UIList.Element>();
    /// <summary>
    /// Pending exchange request; OnBtnDuiHuan or chooseItem builds it, and it is sent and cleared
    /// either at once when limit is 1 or later by sendNetWorkMessage.
    /// </summary>
    private CS_ActivityGetEnc m_send_msg = null;
    /// <summary>
    /// Activity config read at creation; each entry's listitem string holds one ';'-separated
    /// segment per row, each split on '-'.
    /// </summary>
    private List<ActivityButMain.ActivityConfig> m_Activity_Config = null;//活动数据
    /// <summary>
    /// Down and up arrow effects; judgeArrowShow sets their visibility every frame.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;//列表页下箭头
    internal UIObject3D m_ListShangObj = null;//列表页上箭头

    protected override void OnCreate()
    {
        // Routes the server's exchange replies (message 5650) to OnUpdateDuihuan before any
        // request can be sent.
        Network.Register(5650, OnUpdateDuihuan);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityDaoju.xml"); //QiriHuodongDaojuZhekou   
        UIObject3D effect011 = (UIObject3D)(m_uiPanel.GetObject("title_Effect"));
        effect011.LoadUIEffect(71, 0);

        // Instance(false) reads the config from the activity main UI; createItem and
        // OnUpdateDuihuan later find this activity's row layout string in it by defineid.
        m_Activity_Config = IGameUI<ActivityButMain>.Instance(false).getActivityConfig();//配置文件
        m_ListArrowObj = (UIObject3D)(m_uiPanel.GetObject("imgjiantouxia1"));//列表页下箭头特效箭头   
        m_ListShangObj = (UIObject3D)(m_uiPanel.GetObject("imgjiantoushang1"));  //列表页上箭头特效箭头 

        m_ListArrowObj.LoadUIEffect(111, 0);
        m_ListShangObj.LoadUIEffect(112, 0);
        // Turns the arrow effects by 90 degrees on z, one each way, so they can point down and up.
        m_ListArrowObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z + 90)); ;
        m_ListShangObj.m_initRotation = Quaternion.Euler(new Vector3(m_ListArrowObj.m_initRotation.x, m_ListArrowObj.m_initRotation.y, m_ListArrowObj.m_initRotation.z - 90));
        // Both arrows start hidden; judgeArrowShow decides when they appear.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        // Builds the content straight away for whichever activity button is current.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setActivityId(uint activityId)
    {
        // Rebuilds after storing the id; dealDataList still selects by
        // ActivityButMain.m_Btn_ActivityId.
        m_Record_ActivityId = activityId; ;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    //红点
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        // Applies the red dot state as soon as an image is available.
        judgeRed(m_red_bool);
    }

    //判断是否红点
    internal void judgeRed(bool red_bool)
    {
        // Without an image nothing is shown or computed.
        if (m_red_Img == null)
        {
            return;
        }
        // The dot is shown when the matching entry in m_daojuRedJudgeList has m_red_bool false and
        // hidden when it is true. With no matching entry the current flag is kept.
        for (int i = 0; i < ActivityManage.m_daojuRedJudgeList.Count; i++)
        {
            if (ActivityManage.m_daojuRedJudgeList[i].m_id == ActivityButMain.m_Btn_ActivityId)
            {
                if (ActivityManage.m_daojuRedJudgeList[i].m_red_bool == true)
                {
                    m_red_bool = false;
                }
                else
                {
                    m_red_bool = true;
                }
            }
        }
        m_red_Img.SetVisible(m_red_bool);//设置红点
    }

    internal void dealDataList(List<ActivityOneItem> m_ActivityDataList)
    {
        // Loads the title of the config entry whose defineid matches the button id; with several
        // matches the last one wins.
        UIImage m_tittle_Img = (UIImage)(m_uiPanel.GetObject("title"));
        for (int k = 0; k < ActivityButMain.m_Activity_Config.Count; k++)
        {
            if (ActivityButMain.m_Activity_Config[k].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                m_tittle_Img.Load(ActivityButMain.m_Activity_Config[k].title, false);
            }
        }

        //点击活动按钮时，置红点
        for (int i = 0; i < ActivityManage.m_daojuRedJudgeList.Count; i++)
        {
            // Marking the entry true is what judgeRed reads to hide the dot, so opening this
            // activity clears its red dot.
            if (ActivityManage.m_daojuRedJudgeList[i].m_id == ActivityButMain.m_Btn_ActivityId)
            {
                ActivityManage.m_daojuRedJudgeList[i].m_red_bool = true;
            }
        }

        //打折文字
        UIText m_dazhe_Text = (UIText)(m_uiPanel.GetObject("text_Top_1"));
        // The first matching config entry supplies the description text and m_rate; break stops at
        // that match.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                m_dazhe_Text.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                m_rate = ActivityButMain.m_Activity_Config[i].rate;
                break;
            }
        }


        // m_Data_List is reset first so an unmatched id leaves it null instead of keeping the
        // previous activity.
        m_list_Award = (UIList)(m_uiPanel.GetObject("list_Award"));
        m_Data_List = null;
        for (int i = 0; i < m_ActivityDataList.Count; i++)
        {
            // Only AVT_DISCOUNT activities are considered; among them the last one with the button
            // id is kept.
            if (m_ActivityDataList[i].avttype == (uint)AVT_TYPE.AVT_DISCOUNT)
            {
                //根据ID以前保存的活动ID来获取相应的数据
                if (m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
                {
                    m_Data_List = m_ActivityDataList[i];
                }
            }
        }

        UIText m_time_Text = (UIText)(m_uiPanel.GetObject("text_Time"));
        // This read needs a matching discount activity to have been found above.
        uint time = m_Data_List.endtime;

        // The server time span for endtime becomes a DateTime built from its ticks, and GameCommon
        // formats it for display.
        TimeSpan timeSpanTmp = RoleInfo.getServerTimeSpan(time);
        DateTime OtherStyleTime = new DateTime(timeSpanTmp.Ticks);
        string OtherStyle = GameCommon.ChangeDateTimeToString(OtherStyleTime);

        if (OtherStyleTime.ToString("HH") == "00")//在零点时提示当日0点
        {
            timeSpanTmp = RoleInfo.getServerTimeSpan(time);
            OtherStyleTime = new DateTime(timeSpanTmp.Ticks);
            OtherStyle = GameCommon.ChangeDateTimeToString(OtherStyleTime);
        }
        m_time_Text.SetText("#c49ec33" + OtherStyle);
        // The rows are built only after m_Data_List and m_rate are set, since createItem reads
        // both.
        createListView();
    }

    //item创造
    private void createListView()
    {
        // Reset here so only rows judged in this build can raise the dot.
        m_red_bool = false;
        // With no activity the method returns before Clear, so the list keeps its old rows.
        if (m_Data_List == null)
        {
            return;
        }
        // Same list object as m_Data_List.listitem, so the Clear and AddRange below reorder the
        // shared activity data in place.
        List<ActivityListItem> ActivityDataListSort = m_Data_List.listitem;
        UIList.Element element = null;
        m_list_Award.Clear();
        m_list_Award = (UIList)(m_uiPanel.GetObject("list_Award"));

        //增加item，让列表内没领取的项沉底
        List<ActivityListItem> ActivityDataListHas = new List<ActivityListItem>();
        List<ActivityListItem> ActivityDataListNo = new List<ActivityListItem>();
        List<ActivityListItem> ActivityDataListSellOut = new List<ActivityListItem>();


        for (int i = 0; i < ActivityDataListSort.Count; i++)
        {
            // Ready rows have stock left, enough diamonds for reward[0].count and status
            // HASEXCHANGE. Sold out rows have left 0 and status OUT, and every other row goes in
            // the middle bucket. Example: A(other), B(ready), C(sold out), D(ready) becomes B, D,
            // A, C, keeping the order inside each bucket.
            if (ActivityDataListSort[i].left > 0 && RoleInfo.m_uDiamond >= ActivityDataListSort[i].reward[0].count && ActivityDataListSort[i].show == (uint)AVT_EXCHANGE_STATUS.AVT_EXCHANGE_HASEXCHANGE)
            {
                ActivityDataListHas.Add(ActivityDataListSort[i]);
            }
            else if (ActivityDataListSort[i].left == 0 && ActivityDataListSort[i].show == (uint)AVT_EXCHANGE_STATUS.AVT_EXCHANGE_OUT)
            {
                ActivityDataListSellOut.Add(ActivityDataListSort[i]);
            }
            else
            {
                ActivityDataListNo.Add(ActivityDataListSort[i]); 
            }
        }

        // Clearing is harmless because the three buckets still hold every entry.
        ActivityDataListSort.Clear();
        ActivityDataListSort.AddRange(ActivityDataListHas);
        ActivityDataListSort.AddRange(ActivityDataListNo);
        ActivityDataListSort.AddRange(ActivityDataListSellOut);
        m_Data_List.listitem = ActivityDataListSort;


        // Fresh element list kept parallel to the sorted entries.
        m_Element_List = null;
        m_Element_List = new List<UIList.Element>();

        for (int i = 0; i < ActivityDataListSort.Count; i++)
        {
            int j;
             
             // reward holds the exchange price entries first and the goods after them, so j is the
             // number of goods. One to five goods select templates 0 to 4, and any other count
             // falls back to template 4. Example: 4 reward entries with exchange 1 give j = 3 and
             // template 2.
             j = ActivityDataListSort[i].reward.Count - ActivityDataListSort[i].exchange;
            if (j == 1)
            {
                element = m_list_Award.AddLine(0, false, true);
            }
            else if (j == 2)
            {
                element = m_list_Award.AddLine(1, false, true);
            }
            else if (j == 3)
            {
                element = m_list_Award.AddLine(2, false, true);
            }
            else if (j == 4)
            {
                element = m_list_Award.AddLine(3, false, true);
            }
            else if (j == 5)
            {
                element = m_list_Award.AddLine(4, false, true);
            }
            else
            {
                 element = m_list_Award.AddLine(4, false, true);
            }
            // Element i always matches sorted entry i, which OnUpdateDuihuan relies on through
            // m_index.
            m_Element_List.Add(element);
            createItem(element,i);

            UIButton m_button_Buy = (UIButton)(element.m_Collection.GetObject("button_Buy"));
            // A per-iteration copy, so each button's closure keeps its own row index instead of
            // the loop's final value.
            int noBtn = i;
            m_button_Buy.m_pCallBack = delegate()
            {
                OnBtnDuiHuan(noBtn);
            };
        }
        // Sizes the list for the new rows, then restarts its animation.
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);
        // Runs after all rows were judged, so the dot reflects any affordable row.
        judgeRed(m_red_bool);
    }

    private void createItem(UIList.Element element, int index)
    {
        // Each helper fetches the row's slot widgets and hides them before the loop below shows
        // the used ones.
        List<UIIcon> m_Item_Icon = setItemIcon(element);
        List<UIText> m_Num_Text = setItemIconNum(element);
        List<UIText> m_Name_Text = setItemIconName(element);
        List<UIImage> m_OR_Image = setORImage(element);
        // The first exchange entries of this list are prices, the rest are the goods.
        List<OneReward> m_Award_List = m_Data_List.listitem[index].reward;

        UIImage m_Money_one_Image = (UIImage)(element.m_Collection.GetObject("image_Money_1"));
        UIImage m_Money_two_Image = (UIImage)(element.m_Collection.GetObject("image_Money_2"));
        UIImage m_Money_three_Image = (UIImage)(element.m_Collection.GetObject("image_Money_3"));
        // All price widgets start hidden; only exchange 1 or 2 brings some back.
        m_Money_one_Image.SetVisible(false);
        m_Money_two_Image.SetVisible(false);
        m_Money_three_Image.SetVisible(false);
        UIText m_Money_one_Text = (UIText)(element.m_Collection.GetObject("text_Money_1"));
        UIText m_Money_two_Text = (UIText)(element.m_Collection.GetObject("text_Money_2"));
        UIText m_Money_three_Text = (UIText)(element.m_Collection.GetObject("text_Money_3"));
        m_Money_one_Text.SetVisible(false);
        m_Money_two_Text.SetVisible(false);
        m_Money_three_Text.SetVisible(false);


        //只要处理折扣的
        //设置exchange前几个价格配置
        if (m_Data_List.listitem[index].exchange == 1)
        {
            // One price uses the third price slot. A defineid of 0 with REWARD_COIN gets the
            // diamond icon, 0 with REWARD_MONEY the gold icon, and any other price keeps the
            // template image.
            m_Money_three_Image.SetVisible(true);
            m_Money_three_Text.SetVisible(true);
            if (m_Award_List[0].defineid == 0 && m_Award_List[0].RewardType == (uint)REWARD_TYPE.REWARD_COIN)
            {
                m_Money_three_Image.Load("zuanshi", false);
            }
            else if (m_Award_List[0].defineid == 0 && m_Award_List[0].RewardType == (uint)REWARD_TYPE.REWARD_MONEY)
            {
                m_Money_three_Image.Load("jinbi",false);
            }
            m_Money_three_Text.SetText(m_Award_List[0].count.ToString());
        }
        else if (m_Data_List.listitem[index].exchange == 2)
        {
            // Two prices fill slots one and two, using the same icon rule for reward[0] and
            // reward[1].
            m_Money_one_Image.SetVisible(true);
            m_Money_one_Text.SetVisible(true);
            if (m_Award_List[0].defineid == 0 && m_Award_List[0].RewardType == (uint)REWARD_TYPE.REWARD_COIN)
            {
                m_Money_one_Image.Load("zuanshi", false);
            }
            else if (m_Award_List[0].defineid == 0 && m_Award_List[0].RewardType == (uint)REWARD_TYPE.REWARD_MONEY)
            {
                m_Money_one_Image.Load("jinbi", false);
            }
            m_Money_one_Text.SetText(m_Award_List[0].count.ToString());

            if (m_Award_List[1].defineid == 0 && m_Award_List[1].RewardType == (uint)REWARD_TYPE.REWARD_COIN)
            {
                m_Money_two_Image.Load("zuanshi", false);
            }
            else if (m_Award_List[1].defineid == 0 && m_Award_List[1].RewardType == (uint)REWARD_TYPE.REWARD_MONEY)
            {
                m_Money_two_Image.Load("jinbi", false);
            }
            m_Money_two_Text.SetText(m_Award_List[1].count.ToString());
        }


        ///后几个 szItem
        for (int j = m_Data_List.listitem[index].exchange; j < m_Award_List.Count; j++)
        {
            // Goods start after the prices, and slot = j - exchange. Example: exchange 1 and 4
            // entries put goods 1..3 into slots 0..2. The number, name and separator lists have
            // five slots.
            uint rewardType = m_Award_List[j].RewardType;
            uint rewardId = m_Award_List[j].defineid;
            uint rewardNum = m_Award_List[j].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId); 

            //奖品图标
            m_Item_Icon[j - m_Data_List.listitem[index].exchange].LoadItem(rewardItem, true);
            //奖品显示大图标
            m_Item_Icon[j - m_Data_List.listitem[index].exchange].m_pCallBack = delegate()
            {
                // rewardItem is declared inside the loop body, so each icon's callback opens its
                // own item.
                showAwardsInfo(rewardItem);
            };

            //奖品显示数字
            m_Num_Text[j - m_Data_List.listitem[index].exchange].SetText("X" + rewardNum.ToString());
            //奖品显示名称
            m_Name_Text[j - m_Data_List.listitem[index].exchange].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);

            // Only the slots that received a good become visible; the rest stay hidden from the
            // helpers.
            m_Item_Icon[j - m_Data_List.listitem[index].exchange].SetVisible(true);
            m_OR_Image[j - m_Data_List.listitem[index].exchange].SetVisible(true);
            m_Num_Text[j - m_Data_List.listitem[index].exchange].SetVisible(true);
            m_Name_Text[j - m_Data_List.listitem[index].exchange].SetVisible(true);
        }

        UIButton m_Button_Buy = (UIButton)(element.m_Collection.GetObject("button_Buy"));
        UIText m_Buy_Text = (UIText)(element.m_Collection.GetObject("text_Buy"));
        UIImage m_Buy_Over_Image = (UIImage)(element.m_Collection.GetObject("image_Buy_Over"));


        //折扣显示
        UIImage m_image_Zhekou = (UIImage)(element.m_Collection.GetObject("image_Zhekou"));
        UIImage m_image_Zhekou1 = (UIImage)(element.m_Collection.GetObject("image_Zhekou1"));
        UIImage m_image_Zhekou2 = (UIImage)(element.m_Collection.GetObject("image_Zhekou2"));
        UIImage m_image_Zhekou3 = (UIImage)(element.m_Collection.GetObject("image_Zhekoubj"));
        UIImage m_image_Zhekou4 = (UIImage)(element.m_Collection.GetObject("image_Zhekou4"));
        UIImage m_image_Zhekou5 = (UIImage)(element.m_Collection.GetObject("image_Zhekou5"));
        UIImage m_image_dian = (UIImage)(element.m_Collection.GetObject("image_dian"));

        // All discount images start hidden; the block below shows the ones that match m_rate.
        m_image_Zhekou.SetVisible(false);
        m_image_Zhekou1.SetVisible(false);
        m_image_Zhekou2.SetVisible(false);
        m_image_Zhekou3.SetVisible(false);
        m_image_Zhekou4.SetVisible(false);
        m_image_Zhekou5.SetVisible(false);
        m_image_dian.SetVisible(false);

        if (m_Data_List.listitem[index].show == (uint)AVT_EXCHANGE_STATUS.AVT_EXCHANGE_OUT)
        {
            // A sold out status disables the button (state 2) before the checks below.
            m_Button_Buy.SetState(2);
        }
        //c新打折显示
        int shi,ge;
        if(m_rate != 0)
        {
            // The rate is scaled by ten and cast to int, then split into tens and units. Example:
            // 8.5 gives 85, so digits 8 and 5 with the point image. 7 gives 70 and units 0, so the
            // single-digit images 4 and 5 are used.
            int rate = (int)(m_rate * 10);
            shi = rate / 10;
            ge = rate % 10;
            if (ge != 0)
            {
                m_image_Zhekou1.Load("hd_zk_num" + shi, false);
                m_image_Zhekou2.Load("hd_zk_num" + ge, false);
                m_image_dian.SetVisible(true);
                m_image_Zhekou.SetVisible(true);
                m_image_Zhekou1.SetVisible(true);
                m_image_Zhekou2.SetVisible(true);
            }
            else
            {
                m_image_Zhekou4.Load("hd_zk_num" + shi, false);
                m_image_Zhekou4.SetVisible(true);
                m_image_Zhekou5.SetVisible(true);
                 
            }
            // The badge background shows whenever there is any discount.
            m_image_Zhekou3.SetVisible(true);
        }
     

        //列表购买剩余判断及配置文字描述
        if (m_Data_List.listitem[index].left != 0)
        {
            // reward[0] and reward[1] are read directly, so every row with stock left needs at
            // least two reward entries.
            uint one_ID = Convert.ToUInt32(m_Award_List[0].defineid);
            uint one_Count = Convert.ToUInt32(m_Award_List[0].count);
            uint one_Type = Convert.ToUInt32(m_Award_List[0].RewardType);
            Item.Config oneItem = RewardManager.GetRewardItem((RewardManager.ERewardType)one_Type, one_ID);

             

            uint two_ID = Convert.ToUInt32(m_Award_List[1].defineid);
            uint two_Count = Convert.ToUInt32(m_Award_List[1].count);
            uint two_Type = Convert.ToUInt32(m_Award_List[1].RewardType);
            Item.Config twoItem = RewardManager.GetRewardItem((RewardManager.ERewardType)two_Type, two_ID);

            // One price: only reward[0] decides affordability. Gold compares with
            // RoleInfo.m_uMoney, diamonds with m_uDiamond, and items with the owned count; any
            // other id leaves the flag false.
            if (m_Data_List.listitem[index].exchange == 1)
            {
                if (oneItem != null)
                {
                    bool bOwnedMoney = false;
                    uint itemCount = RoleItem.GetPlayerCommodityCount(oneItem.m_uID);
                    if (oneItem.m_uID == (int)CommonItemId.MONEY_ID)
                    {
                        if (RoleInfo.m_uMoney >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (oneItem.m_uID == (int)CommonItemId.DIAMOND_ID)
                    {
                        if (RoleInfo.m_uDiamond >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (oneItem.m_uID < (int)CommonItemId.ITEM_START_ID && oneItem.m_uID > (int)CommonItemId.ITEM_END_ID)
                    {
                        if (RoleItem.GetPlayerCommodityCount(oneItem.m_uID) >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }

                    // Affordable rows are enabled (state 0) unless sold out (state 2).
                    if (bOwnedMoney == true)
                    {
                        if (m_Data_List.listitem[index].show == (uint)AVT_EXCHANGE_STATUS.AVT_EXCHANGE_OUT)//销售完的状态判断
                        {
                            m_Button_Buy.SetState(2);
                        }
                        else
                        { 
                            m_Button_Buy.SetState(0);
                            // Uses the same rule as judgeRed, so an affordable row raises the dot
                            // only while its activity is not marked as seen.
                            for(int i =0;i<ActivityManage.m_daojuRedJudgeList.Count;i++)
                            {  
                                if (ActivityManage.m_daojuRedJudgeList[i].m_id == ActivityButMain.m_Btn_ActivityId)
                                {
                                    if (ActivityManage.m_daojuRedJudgeList[i].m_red_bool == true)
                                    {
                                        m_red_bool = false;
                                    }
                                    else
                                    {
                                        m_red_bool = true;
                                    }
                                }
                            }
                             
                        }
                        m_Button_Buy.SetVisible(true);
                        m_Buy_Text.SetVisible(true);
                        m_Buy_Over_Image.SetVisible(false);
                    }
                    else
                    {
                        // An unaffordable row stays visible but disabled.
                        m_Button_Buy.SetState(2);
                        m_Button_Buy.SetVisible(true);
                        m_Buy_Text.SetVisible(true);
                        m_Buy_Over_Image.SetVisible(false);
                    }
                }
            }
            else if (m_Data_List.listitem[index].exchange == 2)
            {
                // Two prices: both items must resolve. bOwnedMoney is assigned by each check that
                // applies, so its final value comes from the last one.
                if (oneItem != null && twoItem != null)
                {
                    bool bOwnedMoney = false;

                    if (oneItem.m_uID == (int)CommonItemId.MONEY_ID)
                    {
                        if (RoleInfo.m_uMoney >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (oneItem.m_uID == (int)CommonItemId.DIAMOND_ID)
                    {
                        if (RoleInfo.m_uDiamond >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (oneItem.m_uID < (int)CommonItemId.ITEM_START_ID && oneItem.m_uID > (int)CommonItemId.ITEM_END_ID)
                    {
                        if (RoleItem.GetPlayerCommodityCount(oneItem.m_uID) >= m_Award_List[0].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }

                    if (twoItem.m_uID == (int)CommonItemId.MONEY_ID)
                    {
                        if (RoleInfo.m_uMoney >= m_Award_List[1].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (twoItem.m_uID == (int)CommonItemId.DIAMOND_ID)
                    {
                        if (RoleInfo.m_uDiamond >= m_Award_List[1].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }
                    else if (twoItem.m_uID < (int)CommonItemId.ITEM_START_ID && twoItem.m_uID > (int)CommonItemId.ITEM_END_ID)
                    {
                        if (RoleItem.GetPlayerCommodityCount(twoItem.m_uID) >= m_Award_List[1].count)
                        {
                            bOwnedMoney = true;
                        }
                        else
                        {
                            bOwnedMoney = false;
                        }
                    }

                    // Same enable and red dot handling as the single-price branch.
                    if (bOwnedMoney == true)
                    {
                        if (m_Data_List.listitem[index].show == (uint)AVT_EXCHANGE_STATUS.AVT_EXCHANGE_OUT)//销售完的状态判断
                        {
                            m_Button_Buy.SetState(2);
                        }
                        else
                        {
                            m_Button_Buy.SetState(0);
                            for (int i = 0; i < ActivityManage.m_daojuRedJudgeList.Count; i++)
                            {
                                if (ActivityManage.m_daojuRedJudgeList[i].m_id == ActivityButMain.m_Btn_ActivityId)
                                {
                                    if (ActivityManage.m_daojuRedJudgeList[i].m_red_bool == true)
                                    {
                                        m_red_bool = false;
                                    }
                                    else
                                    {
                                        m_red_bool = true;
                                    }
                                }
                            }
                        }
                        m_Button_Buy.SetVisible(true);
                        m_Buy_Text.SetVisible(true);
                        m_Buy_Over_Image.SetVisible(false);
                    }
                    else
                    {
                        m_Button_Buy.SetState(2);
                        m_Button_Buy.SetVisible(true);
                        m_Buy_Text.SetVisible(true);
                        m_Buy_Over_Image.SetVisible(false);
                    }
                }
            }
        }
        else if (m_Data_List.listitem[index].left == 0)
        {
            // No stock left: disabled button plus the sold out image.
            m_Button_Buy.SetVisible(true);
            m_Button_Buy.SetState(2);
            m_Buy_Text.SetVisible(true);
            m_Buy_Over_Image.SetVisible(true);
        }

        //配置文件
        string[] newStr = null;
        // Finds this activity's row layout string; ';' separates the rows, and the last matching
        // config entry wins.
        for (int i = 0; i < m_Activity_Config.Count; i++)
        {
            if (m_Activity_Config[i].defineid == m_Data_List.id)
            {
                string m_config = m_Activity_Config[i].listitem;
                newStr = m_config.Split(';');
            }
        }
        // no is 1-based, so row no 2 reads the second segment; this needs a config entry to have
        // matched above.
        string oneStr = (newStr[m_Data_List.listitem[index].no - 1]);
        string[] threeArr = oneStr.Split('-');
        // Segment part 3 other than "0" selects DAOJUZHEKOU_5 with left, part 0 as an int, total
        // and part 3. Otherwise DAOJUZHEKOU_1 shows only left and total.
        if (threeArr[3] != "0")
        {
            UIText m_Left_Text1 = (UIText)(element.m_Collection.GetObject("text_Left_Times"));
            m_Left_Text1.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_5"), m_Data_List.listitem[index].left, int.Parse(threeArr[0]), m_Data_List.listitem[index].total, (threeArr[3])));
        }
        else
        {
            UIText m_Left_Text1 = (UIText)(element.m_Collection.GetObject("text_Left_Times"));
            m_Left_Text1.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_1"), m_Data_List.listitem[index].left, m_Data_List.listitem[index].total));
        }
        if (m_Data_List.listitem[index].left == 0)
        {
            // Applies the sold out look again after the remaining count text is set.
            m_Button_Buy.SetVisible(true);
            m_Button_Buy.SetState(2);
            m_Buy_Text.SetVisible(true);
            m_Buy_Over_Image.SetVisible(true);
        }
    }

    //设置列表下道具icon
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        // Looks up the six icon slots by name. The list keeps any nulls, so callers index it
        // directly by slot.
        UIIcon m_itemOneIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_1"));
        UIIcon m_itemTwoIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_2"));
        UIIcon m_itemThreeIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_3"));
        UIIcon m_itemFourIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_4"));
        UIIcon m_itemFiveIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_5"));
        UIIcon m_itemSixIcon = (UIIcon)(element.m_Collection.GetObject("icon_Award_6"));

        List<UIIcon> m_itemIconList = new List<UIIcon>();
        m_itemIconList.Add(m_itemOneIcon);
        m_itemIconList.Add(m_itemTwoIcon);
        m_itemIconList.Add(m_itemThreeIcon);
        m_itemIconList.Add(m_itemFourIcon);
        m_itemIconList.Add(m_itemFiveIcon);
        m_itemIconList.Add(m_itemSixIcon);

        for (int i = 0; i < 6; i++)
        {
            // Hiding stops at the first missing slot; slots after it are not touched.
            if (m_itemIconList[i] == null)
            {
                break;
            }
            else
            {
                m_itemIconList[i].SetVisible(false);
            }
        }

        return m_itemIconList;
    }
    //设置icon拥有或
    private List<UIImage> setORImage(UIList.Element element)
    {
        // Separator images between goods, five per row; createItem shows the one at each used
        // goods slot.
        UIImage m_ORImageOne = (UIImage)(element.m_Collection.GetObject("hd_orzi_1"));
        UIImage m_ORImageTwo = (UIImage)(element.m_Collection.GetObject("hd_orzi_2"));
        UIImage m_ORImageThree = (UIImage)(element.m_Collection.GetObject("hd_orzi_3"));
        UIImage m_ORImageFour = (UIImage)(element.m_Collection.GetObject("hd_orzi_4"));
        UIImage m_ORImageFive = (UIImage)(element.m_Collection.GetObject("hd_orzi_5"));

        List<UIImage> m_ORImageList = new List<UIImage>();
        m_ORImageList.Add(m_ORImageOne);
        m_ORImageList.Add(m_ORImageTwo);
        m_ORImageList.Add(m_ORImageThree);
        m_ORImageList.Add(m_ORImageFour);
        m_ORImageList.Add(m_ORImageFive);

        for (int i = 0; i < m_ORImageList.Count; i++)
        {
            if (m_ORImageList[i] == null)
            {
                break;
            }
            else
            {
                m_ORImageList[i].SetVisible(false);
            }
        }

        return m_ORImageList;
    }






    //设置列表下道具数量
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        // Quantity text slots, five per row, hidden until createItem fills them.
        UIText m_text_Icon_NumOne = (UIText)(element.m_Collection.GetObject("text_Icon_Num_1"));
        UIText m_text_Icon_NumTwo = (UIText)(element.m_Collection.GetObject("text_Icon_Num_2"));
        UIText m_text_Icon_NumThree = (UIText)(element.m_Collection.GetObject("text_Icon_Num_3"));
        UIText m_text_Icon_NumFour = (UIText)(element.m_Collection.GetObject("text_Icon_Num_4"));
        UIText m_text_Icon_NumFive = (UIText)(element.m_Collection.GetObject("text_Icon_Num_5"));

        List<UIText> m_text_IconNumList = new List<UIText>();
        m_text_IconNumList.Add(m_text_Icon_NumOne);
        m_text_IconNumList.Add(m_text_Icon_NumTwo);
        m_text_IconNumList.Add(m_text_Icon_NumThree);
        m_text_IconNumList.Add(m_text_Icon_NumFour);
        m_text_IconNumList.Add(m_text_Icon_NumFive);

        for (int i = 0; i < 5; i++)        //道具icon最多5个
        {
            if (m_text_IconNumList[i] == null)
            {
                break;
            }
            else
            {
                m_text_IconNumList[i].SetVisible(false);
            }
        }

        return m_text_IconNumList;
    }

    //设置列表下道具名字
    private List<UIText> setItemIconName(UIList.Element element)
    {
        // Name text slots, five per row, filled with quality colour plus item name by createItem.
        UIText m_text_Icon_NamekOne = (UIText)(element.m_Collection.GetObject("text_Icon_Name_1"));
        UIText m_text_Icon_NamekTwo = (UIText)(element.m_Collection.GetObject("text_Icon_Name_2"));
        UIText m_text_Icon_NamekThree = (UIText)(element.m_Collection.GetObject("text_Icon_Name_3"));
        UIText m_text_Icon_NamekFour = (UIText)(element.m_Collection.GetObject("text_Icon_Name_4"));
        UIText m_text_Icon_NamekFive = (UIText)(element.m_Collection.GetObject("text_Icon_Name_5"));

        List<UIText> m_text_Icon_NamekList = new List<UIText>();
        m_text_Icon_NamekList.Add(m_text_Icon_NamekOne);
        m_text_Icon_NamekList.Add(m_text_Icon_NamekTwo);
        m_text_Icon_NamekList.Add(m_text_Icon_NamekThree);
        m_text_Icon_NamekList.Add(m_text_Icon_NamekFour);
        m_text_Icon_NamekList.Add(m_text_Icon_NamekFive);

        for (int i = 0; i < 5; i++)        //道具icon最多5个
        {
            if (m_text_Icon_NamekList[i] == null)
            {
                break;
            }
            else
            {
                m_text_Icon_NamekList[i].SetVisible(false);
            }
        }

        return m_text_Icon_NamekList;
    }

    //兑换随机
    private void OnBtnDuiHuan(int noBtn)
    {
        // noBtn indexes the sorted list, the same order the buttons were built in.
        List<ActivityListItem> ActivityDataListSort = m_Data_List.listitem;
        List<UIGetRewards.RewardInfo> rewardInfoTemp = new List<UIGetRewards.RewardInfo>();
        // Every reward entry, prices included, is passed to the bag check.
        for (int i = 0; i < ActivityDataListSort[noBtn].reward.Count; i++)
        {
            UIGetRewards.RewardInfo num = new UIGetRewards.RewardInfo();
            num.num =  ActivityDataListSort[noBtn].reward[i].count;
            num.id = ActivityDataListSort[noBtn].reward[i].defineid;
            num.itemtype = (byte)ActivityDataListSort[noBtn].reward[i].RewardType;
            rewardInfoTemp.Add(num);
        }
 
        // Recorded before the bag check so the reply updates this row.
        m_index = noBtn; 
        // A false result from the bag check aborts the exchange.
        if(!ActivityManage.JudgeRewardBagFull(rewardInfoTemp))
        {
            return;
        } 

        // reward[1] is the item the quantity picker displays, so this path needs at least two
        // entries.
        uint m_rewardId = ActivityDataListSort[noBtn].reward[1].defineid;
        uint m_rewardNum = ActivityDataListSort[noBtn].reward[1].count;
        uint m_rewardType = ActivityDataListSort[noBtn].reward[1].RewardType;
        // gettype 0 buys the whole bundle; any other value opens the pick-one view instead.
        if (ActivityDataListSort[noBtn].gettype == 0)
        {
                m_send_msg = new CS_ActivityGetEnc();
                m_send_msg.avtid = m_Data_List.id;
                m_send_msg.no = ActivityDataListSort[noBtn].no;
                m_send_msg.encno = 3-1; //只有一个钻石，客户端自己设为2，协议中从1开始
                m_send_msg.num = 1;  
                
       
                // limit 1 sends immediately with num 1 and clears the pending request.
                if (ActivityDataListSort[noBtn].limit == 1)
                {
                    Network.Send(m_send_msg);
                    m_send_msg = null;
                }
                else
                {
                  
                    // The picker's maximum starts at left and is capped by what the balance can
                    // pay. Example: left 10, 250 diamonds and diamond price 100 give 10 > 2, so a
                    // = 2. The comparison uses diamonds, but a gold price sets a from m_uMoney:
                    // left 10, 0 diamonds, 500 gold and price 100 give a = 5. reward[0].count must
                    // be nonzero here.
                    uint a = ActivityDataListSort[noBtn].left;
                    if (ActivityDataListSort[noBtn].left > RoleInfo.m_uDiamond / ActivityDataListSort[noBtn].reward[0].count)
                    {
                        if (ActivityDataListSort[noBtn].reward[0].defineid == 0 && ActivityDataListSort[noBtn].reward[0].RewardType == (uint)REWARD_TYPE.REWARD_COIN)
                        {
                            a = RoleInfo.m_uDiamond / ActivityDataListSort[noBtn].reward[0].count; 
                        }
                        else if (ActivityDataListSort[noBtn].reward[0].defineid == 0 && ActivityDataListSort[noBtn].reward[0].RewardType == (uint)REWARD_TYPE.REWARD_MONEY)
                        {
                            a = RoleInfo.m_uMoney  / ActivityDataListSort[noBtn].reward[0].count; ;
                        }

                    }
                    // m_send_msg stays pending until sendNetWorkMessage receives the chosen count.
                    IGameUI<UIBuyNumSelect>.Instance(true).ShowBuyNumView(m_rewardId, m_rewardNum, m_rewardType, a, ActivityDataListSort[noBtn].reward[0].count);
                    
                 } 
        }
        else
        {
                // Saves the entry so chooseItem can build the request after the player picks.
                m_msg_no = ActivityDataListSort[noBtn].no;
                m_4_1_Item = ActivityDataListSort[noBtn];
                createChooseView(ActivityDataListSort,noBtn);
        }
    }

    internal void sendNetWorkMessage(int num)
    {
         
        // Needs a request left pending by OnBtnDuiHuan or chooseItem. It sets the count, sends and
        // clears it, so each request goes out once.
        m_send_msg.num = (uint)num;
        Network.Send(m_send_msg);
        m_send_msg = null;  
    }
         
    private void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {   
        UIList.Element element = null;
        // Button list is reset for the new choice.
        m_chooseBtnList = null;
        m_chooseBtnList = new List<UIButton>(); 
        List<UIGetRewards.RewardInfo> inforListTmp = new List<UIGetRewards.RewardInfo>();
        // Only the goods, from index exchange onward, are offered as choices.
        for (int i = listitem[noBtn].exchange; i < listitem[noBtn].reward.Count; i++)
        {
            uint rewardType = listitem[noBtn].reward[i].RewardType;
            uint  rewardId = listitem[noBtn].reward[i].defineid;
            uint rewardNum = listitem[noBtn].reward[i].count;

            UIGetRewards.RewardInfo temp = new UIGetRewards.RewardInfo();
            temp.id = rewardId;
            temp.num = rewardNum;
            temp.itemtype = (byte)rewardType;
            inforListTmp.Add(temp);
        }

        // The UISelectOneFromALLTYPE_HUODONGDAOJU type tags the view as this activity's choice.
        IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(inforListTmp, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGDAOJU, null);
    }


    /// <summary>
    /// choose_Num is the 1-based choice among the goods, and encno the 1-based entry in reward, so
    /// the exchange price entries before the goods are added. limit 1 sends immediately.
    /// Otherwise the quantity view opens, capped only by left, with reward[0].count as the unit
    /// cost.
    /// </summary>
    internal void chooseItem(uint choose_Num)
    {
        m_send_msg = new CS_ActivityGetEnc();
        m_send_msg.avtid = m_Data_List.id;
        m_send_msg.no = m_4_1_Item.no;
        // Example: exchange 1 and choice 2 give encno 3, the third entry in reward. The picker
        // below reads index 2 - 1 + 1 = 2, the same entry counted from zero.
        m_send_msg.encno = (uint)m_4_1_Item.exchange + choose_Num; //只有一个钻石，客户端自己设为2，协议中从1开始
        m_send_msg.num = 1; 


        // limit 1 sends right away; otherwise the picker is capped only by left and uses
        // reward[0].count as the unit price.
        if (m_4_1_Item.limit == 1)
        {
            Network.Send(m_send_msg);
            m_send_msg = null;
        }
        else
            IGameUI<UIBuyNumSelect>.Instance(true).ShowBuyNumView(m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].defineid, m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].count, m_4_1_Item.reward[(int)choose_Num - 1 + m_4_1_Item.exchange].RewardType, m_4_1_Item.left, m_4_1_Item.reward[0].count);//弹窗选择购买花费的次数
        
    }



    private void ChooseDuiHuanOK()
    {
        if (m_ChooseInfo == null)
        { 
            return;
        }
        UIPanel m_uiPanel_BuyNum = UIManager.CreatePanel("ui/uiBuyNum.xml");   //BuyNumXml
        List<ActivityListItem> ActivityDataListSort = m_Data_List.listitem;
        CS_ActivityGetEnc m_send_msg = new CS_ActivityGetEnc();
        m_send_msg.avtid = m_Data_List.id;
        m_send_msg.no = ActivityDataListSort[m_ChooseInfo.noBtnTmp].no;
        m_send_msg.encno = (uint)(m_ChooseInfo.index + 2); //只有一个钻石，客户端自己设为2，协议中从1开始
        m_send_msg.num = 1;

        m_ChooseInfo = null;
    }
     
    private void closeChooseView()
    {
        // The null check makes repeated calls do nothing.
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
    }

    //随机礼包兑换接收信息
    private void OnUpdateDuihuan(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        // Parses the reply fields from the packet.
        SC_ActivityGetEncRet recieve_msg = new SC_ActivityGetEncRet(p);
        // An encno above 10 only shows the DAOJUZHEKOU_2 tip; no data or rows change.
        if (recieve_msg.encno > 10)
        {
            TipsManage.ShowTips(StringManager.GetString("DAOJUZHEKOU_2"), 2, false);
        }
        else
        {
            if (recieve_msg == null)
            {
                Debug.Log("OnUpdateActivityData data == null");
                return;
            }

            uint packetActiveID = recieve_msg.avtid;
            uint packetNo = recieve_msg.no;
            int packetEncno = recieve_msg.encno;
            uint packetNum = recieve_msg.num;
            List<OneReward> rewardList = null;
            // Finds the rewards of the row whose no matches the reply.
            for (int i = 0; i < m_Data_List.listitem.Count; i++)
            {
                if (m_Data_List.listitem[i].no == packetNo)
                {
                    rewardList = m_Data_List.listitem[i].reward;
                    break;
                }
            }

            List<UIGetRewards.RewardInfo> listInfo = new List<UIGetRewards.RewardInfo>();
            // encno 0 grants the whole reward list, each count times num. Otherwise encno is
            // 1-based into reward: encno 3, num 2 and reward[2].count 5 give one entry of 10.
            if (packetEncno == 0)
            {
                for (int j = 0; j < rewardList.Count; j++)
                {
                    UIGetRewards.RewardInfo temp = new UIGetRewards.RewardInfo();
                    temp.id = rewardList[j].defineid;
                    temp.itemtype = (byte)rewardList[j].RewardType;
                    temp.num = rewardList[j].count * packetNum;
                    listInfo.Add(temp);
                }
            }
            else
            {
                UIGetRewards.RewardInfo temp = new UIGetRewards.RewardInfo();
                temp.id = rewardList[packetEncno - 1].defineid;
                temp.itemtype = (byte)rewardList[packetEncno - 1].RewardType;
                temp.num = rewardList[packetEncno - 1].count * packetNum;
                listInfo.Add(temp);
            }
            // The reward popup is shown before the counts are updated.
            UIGetRewards.ShowResult(listInfo);

         

            for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
            {
                if (ActivityManage.m_ActivityDataList[i].id == packetActiveID)
                {
                    for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                    {
                        if (ActivityManage.m_ActivityDataList[i].listitem[j].no == packetNo)
                        {

                            // left is lowered by the number bought in the shared activity data.
                            ActivityManage.m_ActivityDataList[i].listitem[j].left = ActivityManage.m_ActivityDataList[i].listitem[j].left - packetNum;
                            // At zero the whole list is rebuilt so the row moves to the sold out
                            // bucket. Otherwise only the remaining count text of row m_index is
                            // rewritten.
                            if (ActivityManage.m_ActivityDataList[i].listitem[j].left == 0)
                            {
                                dealDataList(ActivityManage.m_ActivityDataList);
                            }
                            else
                            {
                                // m_index is the row of the last click, which is assumed to be the
                                // row this reply is for.
                                UIList.Element element = m_Element_List[m_index];
                                //配置文件
                                string[] newStr = null;
                                for (int k = 0; k < m_Activity_Config.Count; k++)
                                {
                                    if (m_Activity_Config[k].defineid == ActivityManage.m_ActivityDataList[i].id)
                                    {
                                        string m_config = m_Activity_Config[k].listitem;
                                        newStr = m_config.Split(';');
                                    }
                                }
                                // Uses the same segment rule as createItem: the row's 1-based no
                                // picks the ';' segment, and part 3 selects the format.
                                string oneStr = (newStr[m_Data_List.listitem[m_index].no - 1]);
                                string[] threeArr = oneStr.Split('-');
                                if (threeArr[3] != "0")
                                {
                                    UIText m_Left_Text1 = (UIText)(element.m_Collection.GetObject("text_Left_Times"));
                                    m_Left_Text1.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_5"), ActivityManage.m_ActivityDataList[i].listitem[j].left, int.Parse(threeArr[0]), ActivityManage.m_ActivityDataList[i].listitem[j].total, (threeArr[3])));
                                }
                                else
                                {
                                    UIText m_Left_Text1 = (UIText)(element.m_Collection.GetObject("text_Left_Times"));
                                    m_Left_Text1.SetText(string.Format(StringManager.GetString("DAOJUZHEKOU_1"), ActivityManage.m_ActivityDataList[i].listitem[j].left, ActivityManage.m_ActivityDataList[i].listitem[j].total));
                                }
                            }
                            break;
                        }
                    }
                }
            }
            // Any choose panel is closed once the reply has been handled.
            if (m_uiPanel_Choose != null)
            {
                m_uiPanel_Choose.Destroy();
                m_uiPanel_Choose = null;
            }
        }  
    }

    //展示大图
    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// Holds a pending choice for ChooseDuiHuanOK: the row index in noBtnTmp and the position in
    /// index.
    /// </summary>
    internal class ChooseInfo
    {
        internal uint defineid;
        internal int noBtnTmp;
        internal int index;
    }
    /// <summary>
    /// Static, so it is shared by every instance of this UI.
    /// </summary>
    internal static ChooseInfo m_ChooseInfo = null;
    internal override void OnUpdate()
    {
        // Re-evaluated every frame because scrolling changes what the arrows should show.
        judgeArrowShow();
    }

    private void judgeArrowShow()
    {
        // Both arrows stay hidden while the list is still rolling.
        if (m_list_Award.m_Scroll.m_bRolling == true)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
            return;
        }
        // The up arrow appears once the scroll offset reaches 1, meaning content is hidden above.
        if (m_list_Award.m_Scroll.m_fSlider < 1f)
        {
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            m_ListShangObj.SetVisible(true);
        }
        // The down arrow appears when at least 10 more units remain below the view. Example: list
        // size 400, content 600 and offset 150 give 410 <= 450, so it shows; at offset 200, 410 <=
        // 400 fails and it hides.
        if ((m_list_Award.m_fListSize + 10) <= (m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider))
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
        // Destroys the main panel, then any choose panel that is still open.
        m_uiPanel.Destroy();
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }

    }

}
