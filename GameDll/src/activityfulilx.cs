/*
 * Runs the exchange panel for the FuLiLX activity. It loads reward rows from config/fulilaixi.csv
 * and matches them against the per-id remaining numbers in
 * ActivityManage.m_ActivityFuLiLXData.typelist11, and refreshPage rebuilds the award list from
 * both. A row's exchange button compares the row cost with the shared count and hands the row to
 * UIJifenSelectNum. Replies on message 5688 deduct cost and remaining number from the shared data,
 * show the rewards and rebuild. Replies on 5690 add to the shared count and rebuild. OnUpdate
 * rewrites the time label each frame from the same shared data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


internal class ActivityFuLiLX : IGameUI<ActivityFuLiLX>
{

    protected override void OnCreate()
    {
        // Handlers for message ids 5688 and 5690. Each ends in refreshPage, which relies on
        // m_uiPanel and m_listFuLiLXConfig, both set further down in this method.
        Network.Register(5688, onUpdateFuLiLaiXiBuy);
        Network.Register(5690, onUpdateFuLiLaiXiChange);

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityFuLiLX.xml");
  
        m_text_TimeLimit = (UIText)m_uiPanel.GetObject("text_TimeLimit", UIObject.UIObjectType.Text);
        
        // An end time of zero is shown as the activity being over. Any other value is formatted by
        // GetOnlineStringByNum, and CountDownTime repeats this on every update.
        if (ActivityManage.m_ActivityFuLiLXData.encendtime != 0)
        {
            String timeStr = GetOnlineStringByNum((Int32)ActivityManage.m_ActivityFuLiLXData.encendtime);
            m_text_TimeLimit.SetText("#cfef00d" + timeStr);
        }
        else
        {
            m_text_TimeLimit.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER")); 
        }
        
        UIButton btnClose = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        btnClose.m_pCallBack = onClose;
        

        // Each CSV row is read as id, item string, cost and time in that column order. Rows are
        // kept in file order until refreshPage reorders them.
        m_csv = new CSVReader("config/fulilaixi.csv");
        m_listFuLiLXConfig = new List<FuLiLXConfig>();
        while (m_csv.NextLine())
        {
            FuLiLXConfig tmp = new FuLiLXConfig();
            tmp.m_id = m_csv.NextUInt();
            tmp.m_item = m_csv.NextString();
            tmp.m_cost = m_csv.NextUInt();
            tmp.m_time = m_csv.NextUInt();
           
            m_listFuLiLXConfig.Add(tmp);
        }


        // refreshPage needs the config list loaded above. The show flag on ActivityManage is set
        // only after the first build has run.
        refreshPage();
        ActivityManage.m_FuLiLX_Show = true;
    }

    internal void onClose(){
        Close();
    }
 

    internal void setActivityId(uint activityId){
        m_Record_ActivityId = activityId;
    }


    private UIPanel m_uiPanel = null;
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;


    private uint m_Record_ActivityId = 0;

    private uint m_msg_no = 0;

    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    /// <summary>
    /// Stores the indicator image and applies judgeRed to it straight away.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }
    /// <summary>
    /// Until an image is set this returns at once. With an image set, it clears m_red_bool and
    /// hides the image.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        m_red_bool = false;
        m_red_Img.SetVisible(false);
    }


    internal static uint m_selectPartnerID = 0;
    internal static string m_selectPartnerUUID = null;

    private CSVReader m_csv = null;

    internal List<FuLiLXConfig> m_listFuLiLXConfig = null;


    private UIList m_list_Award = null;

    private float m_add_time = 0;
    private UIText m_text_JiFen = null;
    

    private UIText m_text_TimeLimit = null;

    /// <summary>
    /// One CSV row. m_item holds a dash-separated type-itemId-count string, m_cost is compared with
    /// the shared count before an exchange, and m_time is the value shown in the text_TotleTimes
    /// label.
    /// </summary>
    internal class FuLiLXConfig
    {
        internal uint m_id;
        internal string m_item;
        internal uint m_cost;
        internal uint m_time;
    }


    /* 刷新福利来袭排行 */
    internal void refreshPage()
    {
        // Rebuilds the whole award list from m_listFuLiLXConfig and the shared activity data. It
        // runs on create and after each successful 5688 or 5690 reply.
        judgeRed(m_red_bool);
        m_text_JiFen = (UIText)m_uiPanel.GetObject("text_JiFen", UIObject.UIObjectType.Text);

        m_text_JiFen.SetText(string.Format(StringManager.GetString("FULILAIXI_4"), ActivityManage.m_ActivityFuLiLXData.count));


        UIButton btnDuiHuan = (UIButton)m_uiPanel.GetObject("button_DuiHuan", UIObject.UIObjectType.Button);
        // The callback is assigned, not added, so each refresh replaces the previous lambda.
        btnDuiHuan.m_pCallBack = () =>
        {
            duiHuanJF();
        };




        // Stable partition: configs whose typelist11 entry has a nonzero num go first and those at
        // zero go last, each group keeping its current order. For example, A(num 2), B(num 0),
        // C(num 1) become A, C, B. A config with no typelist11 entry lands in neither list, and
        // because m_listFuLiLXConfig is rewritten below, it is gone for later refreshes too. A
        // config matching two entries is added twice.
        List<FuLiLXConfig> kuItemList = new List<FuLiLXConfig>();
        List<FuLiLXConfig> kongItemList = new List<FuLiLXConfig>();

        for (int index = 0; index < m_listFuLiLXConfig.Count; index++)
        {
            for (int item_i = 0; item_i < ActivityManage.m_ActivityFuLiLXData.typelist11.Count; item_i++)
            {
                if (m_listFuLiLXConfig[index].m_id == ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].id)
                {
                    if (ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].num != 0)
                    {
                        kuItemList.Add(m_listFuLiLXConfig[index]);
                    }
                    else
                    {
                         kongItemList.Add(m_listFuLiLXConfig[index]);
                    }
                }
            }
        }

        m_listFuLiLXConfig.Clear();
        m_listFuLiLXConfig.AddRange(kuItemList);
        m_listFuLiLXConfig.AddRange(kongItemList);


        // Old lines are cleared before the same list object is fetched again, so rows are not
        // appended on top of the previous build.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
            m_list_Award = null;
        }

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element element = null;
        for (int index = 0; index < m_listFuLiLXConfig.Count; index++)
        {

            // Every config gets a line. When its item string has fewer than three parts, oneItem
            // is passed on as freshly constructed.
            element = m_list_Award.AddLine(0);
            OneReward oneItem = new OneReward();
            string strItem = m_listFuLiLXConfig[index].m_item;

            //分割字符串  
            string[] strArray = strItem.Split(new char[] { '-' });

            // Parts are type, item id and count, so "2-1001-5" gives type 2, item 1001, count 5. A
            // non-numeric part makes Convert.ToUInt32 throw FormatException. If the item id has no
            // Item config, the method returns here, which leaves later rows unbuilt and skips
            // AdjustSize and ResetAnim.
            if (strArray.Length >= 3)
            {
               
                UInt32 itemPiece = Convert.ToUInt32(strArray[1]);
                UInt32 itemNum = Convert.ToUInt32(strArray[2]);
                UInt32 itemType = Convert.ToUInt32(strArray[0]);

                Item.Config rwardItem = Item.GetItem(itemPiece);
                if (rwardItem == null)
                    return;

                oneItem.count = itemNum;
                oneItem.defineid = itemPiece;
                oneItem.RewardType = itemType;
            }
            // index is the position in the reordered list. createItem reads cost, time and id from
            // that same position.
            createItem(element, oneItem, index);
        }

        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000,GameRoot.m_uGameFrame+1);
       
    }

    
    /*
     * Award#右侧单个格子UI
     */
    private void createItem(UIList.Element element, OneReward reward,int index)
    {
        // Fills one list line. index must address the same entry of m_listFuLiLXConfig that reward
        // was built from.
        UIIcon icon_Award = (UIIcon)element.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
        UInt32 rewardType = reward.RewardType;
        UInt32 itemID = reward.defineid;
        UInt32 itemCount = reward.count;

        // The icon delegate captures rewardItem, so tapping the icon opens UIItemInfo for this
        // line's item.
        Item.Config rewardItem = Item.GetItem(itemID);
        icon_Award.LoadItem(rewardItem, true);
        icon_Award.m_pCallBack = delegate()
        {
            showAwardsInfo(rewardItem);
        };

        UIText text_Name = (UIText)element.m_Collection.GetObject("text_Name", UIObject.UIObjectType.Text);
        text_Name.SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));

        UIText text_costNum = (UIText)element.m_Collection.GetObject("text_costNum", UIObject.UIObjectType.Text);
        text_costNum.SetText(string.Format(StringManager.GetString("FULILAIXI_1"), m_listFuLiLXConfig[index].m_cost));

        UIText text_num = (UIText)element.m_Collection.GetObject("text_Num", UIObject.UIObjectType.Text);
        text_num.SetText("x" + itemCount.ToString());



        // The remaining number comes from the first typelist11 entry with this id. Without a
        // match, the label is not set here.
        UIText text_LastTimes = (UIText)element.m_Collection.GetObject("text_LastTimes", UIObject.UIObjectType.Text);
        for (int item_i = 0; item_i < ActivityManage.m_ActivityFuLiLXData.typelist11.Count; item_i++)
        {
            if (m_listFuLiLXConfig[index].m_id == ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].id)
            {
                text_LastTimes.SetText(string.Format(StringManager.GetString("FULILAIXI_2"), ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].num));
                break;
            }
        }

        UIText text_TotleTimes = (UIText)element.m_Collection.GetObject("text_TotleTimes", UIObject.UIObjectType.Text);
        text_TotleTimes.SetText(string.Format(StringManager.GetString("FULILAIXI_3"), m_listFuLiLXConfig[index].m_time));

        UIButton btnExchange = (UIButton)element.m_Collection.GetObject("button_Exchange", UIObject.UIObjectType.Button);
        // The delegate captures these locals, so each line's button calls buyItem with its own
        // index and reward.
        int index_Btn = index;
        OneReward rewardTmp = reward;
        btnExchange.m_pCallBack = delegate()
        {
            buyItem(index_Btn, rewardTmp);
        };
        
        // Button state is 2 when num is zero and 0 otherwise. If several entries share the id, the
        // last matching one decides.
        for (int item_i = 0; item_i < ActivityManage.m_ActivityFuLiLXData.typelist11.Count; item_i++)
        {
            if (m_listFuLiLXConfig[index].m_id == ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].id)
            {
                if (ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].num == 0)
                {
                    btnExchange.SetState(2);
                }
                else
                {
                    btnExchange.SetState(0);
                }

            }
        }
    }


    private void showAwardsInfo(Item.Config rewardItem)
    {
        UIItemInfo l_UIItemInfo = IGameUI<UIItemInfo>.Instance();
        l_UIItemInfo.showItemInfoLayer(rewardItem, 0);
    }

    /*
     * 兑换物品接口
     */
    private void buyItem(int index,OneReward reward)
    {
        // Only one unit's cost is compared with the shared count. A shortfall shows the
        // FULILAIXI_5 tip and UIJifenSelectNum is not opened.
        if (ActivityManage.m_ActivityFuLiLXData.count < m_listFuLiLXConfig[index].m_cost)
        {
            TipsManage.ShowTips(StringManager.GetString("FULILAIXI_5"), 2.0f);
        }
        else
        {
            UInt32 id = m_listFuLiLXConfig[index].m_id;
            UIJifenSelectNum l_uIJifenSelectNum = IGameUI<UIJifenSelectNum>.Instance();
            l_uIJifenSelectNum.setInfo(index,reward, id);
        }
    }


    internal void onUpdateFuLiLaiXiBuy(GaldevioPacket p)
    {
        //请求兑换返回：
        SC_FuLiLaiXiBuy msg = new SC_FuLiLaiXiBuy(p);

        // errorcode 0 applies the exchange to the local data and 5 shows the
        // SERVICE_WAR_BUY_TIMES_OVER tip. Any other code produces no visible reaction.
        if (msg != null)
        {
            if (msg.errorcode == 0)
            {
                List<OneReward> awardItem = new List<OneReward>();

                OneReward awardOnce = new OneReward();
                string strAward = null;

                // Finds the config for msg.id, then subtracts msg.num * m_cost from the shared
                // count and msg.num from every typelist11 entry with that id. For example, num 3
                // at cost 20 takes 60 off count and 3 off the remaining number. strAward is set
                // only when a config matches.
                for (int index = 0; index < m_listFuLiLXConfig.Count; index++)
                {
                    if (m_listFuLiLXConfig[index].m_id == msg.id)
                    {
                        strAward = m_listFuLiLXConfig[index].m_item;
                        ActivityManage.m_ActivityFuLiLXData.count = ActivityManage.m_ActivityFuLiLXData.count - msg.num * m_listFuLiLXConfig[index].m_cost;

                        for (int item_i = 0; item_i < ActivityManage.m_ActivityFuLiLXData.typelist11.Count; item_i++)
                        {
                            if (ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].id == m_listFuLiLXConfig[index].m_id)
                            {
                                ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].num = ActivityManage.m_ActivityFuLiLXData.typelist11[item_i].num - msg.num;
                            }
                        }
                        break;
                    }
                }

                //分割字符串  
                string[] strArray = strAward.Split(new char[]{'-'});

                if (strArray.Length >= 3)
                {
                    UInt32 itemPiece = Convert.ToUInt32(strArray[1]);
                    UInt32 itemNum = Convert.ToUInt32(strArray[2]);
                    UInt32 itemType = Convert.ToUInt32(strArray[0]);
                    

                    awardOnce.defineid = itemPiece;
                    awardOnce.RewardType = itemType;
                    awardOnce.count = itemNum;

                    awardItem.Add(awardOnce);
                }


                // At most one reward entry is built, and its count is scaled by msg.num, so
                // "2-1001-5" exchanged 3 times shows 15.
                List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
                for (int i = 0; i < awardItem.Count; i++)
                {
                    var rewardInfo = new UIGetRewards.RewardInfo();
                    rewardInfo.id = awardItem[i].defineid;
                    rewardInfo.itemtype = (byte)awardItem[i].RewardType;
                    rewardInfo.num = awardItem[i].count*msg.num;
                    list.Add(rewardInfo);
                }
                UIGetRewards.ShowResult(list);
                // Rebuilding after the shared data changed also moves rows whose remaining number
                // reached zero to the end.
                refreshPage();
            }
            else if (msg.errorcode == 5)
            {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_BUY_TIMES_OVER"), 2.0f);
            }
        }
    }

    /*
     * #兑换积分
     */
   
    private void duiHuanJF()
    {
        // Calling Instance() is the whole action here; no data is passed to that UI.
        IGameUI<UIJifenDuiHuanNum> l_uIJifenDuiHuanNum = IGameUI<UIJifenDuiHuanNum>.Instance();
    }


    internal void onUpdateFuLiLaiXiChange(GaldevioPacket p)
    {
        SC_FuLiLaiXiChange msg = new SC_FuLiLaiXiChange(p);

        if (msg != null)
        {
            // A successful reply adds msg.unbindNum to the shared count and rebuilds, so the count
            // label and later cost checks use the new total.
            if (msg.errorcode == 0)
            {
                ActivityManage.m_ActivityFuLiLXData.count+=msg.unbindNum;
                refreshPage();
            }
        }
    }


    internal override void OnUpdate()
    {
        CountDownTime();
     }

    /// <summary>
    /// Re-renders the label from encendtime without changing it. The text changes only when the
    /// value in ActivityManage does.
    /// </summary>
    private void CountDownTime()
    {

        
        if (ActivityManage.m_ActivityFuLiLXData.encendtime != 0)
        {
            String timeStr = GetOnlineStringByNum((Int32)ActivityManage.m_ActivityFuLiLXData.encendtime);
            m_text_TimeLimit.SetText("#cfef00d" + timeStr);
        }
        else
        {
            m_text_TimeLimit.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
        }
       
    }



    /// <summary>
    /// Hours wrap at 24 and minutes and seconds at 60, but days are not capped. For example, 90061
    /// gives 1 day, 1 hour, 1 minute and 1 second, each number followed by its localized unit
    /// string.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string timeStr = "";

        int timeMonthNum = timeNum / 2419200;
        int timeWeekNum = timeNum / 604800;
        int timeDayNum = timeNum / 86400;
        int timeHourNum = timeNum / 3600 % 24;
        int timeMinuteNum = timeNum % 3600 / 60;
        int timeSecondNum = timeNum % 60;

        timeStr=timeDayNum.ToString() + StringManager.GetString("TIME_DAY")
            + timeHourNum.ToString() + StringManager.GetString("TIME_HOUR")
            + timeMinuteNum.ToString() + StringManager.GetString("TIME_MINUTE")
            + timeSecondNum.ToString() + StringManager.GetString("TIME_SECOND");
        return timeStr;
    }

    /// <summary>
    /// Overload that also passes a count to UIItemInfo. The icon delegate in createItem uses the
    /// one-argument form.
    /// </summary>
    private void showAwardsInfo(Item.Config rewardItem, int count)
    {
        UIItemInfo l_UIItemInfo = IGameUI<UIItemInfo>.Instance();
        l_UIItemInfo.showItemInfoLayer(rewardItem, count, 0);
    }

    protected override void OnDestroy()
    {
        // Destroys the panel built in OnCreate.
        m_uiPanel.Destroy();
    }
}
