/// <summary>
/// Builds a scrolling list of online-time gifts from config/onlinegift.csv and shows each as
/// claimed, locked, counting down or claimable. It judges each row by the gift progress held in
/// ActivityManage.m_ActivityOnlineGiftData (giftid and gettime) against the server clock. OnCreate
/// registers the handler for message 835, builds the panel and calls dealDataList; dealDataList
/// reloads and reorders the config and calls createList to build the rows. A claim click sends
/// CS_OnlineGiftGet; OnUpdateGetReward writes the reply's giftid and gettime back into
/// ActivityManage and rebuilds the list. Each frame OnUpdate toggles the scroll arrows and rewrites
/// the countdown text; an external red-dot image set through setRedImg follows m_red_bool.
/// </summary>
internal class ActivityOnLineGift : IGameUI<ActivityOnLineGift>
{
    /// <summary>
    /// One CSV row, read in the order id, total time in seconds (createList shows it as whole
    /// minutes), then a reward string of ';'-separated "type-id-count" entries.
    /// </summary>
    internal class OnlineGiftConfig
    {
        internal uint m_uDefineid;
        internal uint m_uTotleTime;
        internal string m_uReward;
    }
    public ActivityOnLineGift()
    {
    }

    protected override void OnCreate()
    {
        // The claim reply arrives on message 835 and is handled by OnUpdateGetReward.
        Network.Register(835, new Network.NetworkMessageCallBack(OnUpdateGetReward));
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityOnlineGift.xml");

        m_button_close = (UIButton)m_uiPanel.GetObject("button_close", UIObject.UIObjectType.Button);
        m_button_close.m_pCallBack = OnClickClose;

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);

        // Both arrow effects start hidden; judgeArrowShow decides their visibility on every frame
        // from the scroll state.
        m_ListArrowObj.LoadUIEffect(111, 0.0f);
        m_ListShangObj.LoadUIEffect(112, 0.0f);
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        // This must follow CreatePanel, because dealDataList looks up list_Award on m_uiPanel.
        dealDataList();
    }


    void OnClickClose()
    {
        IGameUI<ActivityOnLineGift>.Close(false);
    }

    /// <summary>
    /// The activityId argument is not used; calling this only reloads and rebuilds the list.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        dealDataList();
    }

    /// <summary>
    /// Applies the stored m_red_bool at once, so an image handed over after the list was built
    /// still shows the current state.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// The null check lets createList and refreshGetTime call this before any image has been set.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        else
        {
            m_red_Img.SetVisible(red_bool);
        }
    }

    internal void dealDataList()
    {
        // Clearing the old list first keeps a rebuild from appending a second set of rows after
        // the existing ones.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_OnlineGiftConfig_List = null;
        m_OnlineGiftConfig_List = new System.Collections.Generic.List<OnlineGiftConfig>();
        CSVReader reader = new CSVReader("config/onlinegift.csv");
        OnlineGiftConfig _channelInfo;
        // Each line must hold the three fields in this order; the list is rebuilt from scratch on
        // every call.
        while (reader.NextLine())
        {
            _channelInfo = new OnlineGiftConfig();
            _channelInfo.m_uDefineid = reader.NextUInt();
            _channelInfo.m_uTotleTime = reader.NextUInt();
            _channelInfo.m_uReward = reader.NextString();
            m_OnlineGiftConfig_List.Add(_channelInfo);
        }

        System.Collections.Generic.List<OnlineGiftConfig> oldList;
        oldList = new System.Collections.Generic.List<OnlineGiftConfig>();

        System.Collections.Generic.List<OnlineGiftConfig> newList;
        newList = new System.Collections.Generic.List<OnlineGiftConfig>();

        // Splits by current progress: ids equal to or above giftid go first and lower ids go last,
        // each group keeping CSV order. Example: giftid 3 and CSV ids 1,2,3,4,5 give the order
        // 3,4,5,1,2.
        for (int i = 0; i < m_OnlineGiftConfig_List.Count; i++)
        {
            if (ActivityManage.m_ActivityOnlineGiftData.giftid == m_OnlineGiftConfig_List[i].m_uDefineid)
            {
                newList.Add(m_OnlineGiftConfig_List[i]);
            }
            else
            {
                if (ActivityManage.m_ActivityOnlineGiftData.giftid < m_OnlineGiftConfig_List[i].m_uDefineid)
                {
                    newList.Add(m_OnlineGiftConfig_List[i]);
                }
                else
                {
                    oldList.Add(m_OnlineGiftConfig_List[i]);
                }
            }
        }

        m_OnlineGiftConfig_List.Clear();
        m_OnlineGiftConfig_List.AddRange(newList);
        m_OnlineGiftConfig_List.AddRange(oldList);

        // createList depends on m_list_Award and the reordered m_OnlineGiftConfig_List both having
        // been set above.
        createList();

    }

    void createList()
    {
        UIList.Element element = null;
        for (int i = 0; i < m_OnlineGiftConfig_List.Count; i++)
        {
            // Adds one row per gift, in the order dealDataList produced.
            element = m_list_Award.AddLine(0, false, true, -1);

            // 遍历礼品 用下面函数实现
            System.Collections.Generic.List<UIIcon> icon_List;
            // Each helper hides all four reward slots of the row; only slots filled by the loop
            // below become visible. A gift with two rewards therefore shows two slots.
            icon_List = setItemIcon(element);

            System.Collections.Generic.List<UIText> itemNum_List;
            itemNum_List = setItemIconNum(element);

            System.Collections.Generic.List<UIText> itemName_List;
            itemName_List = setItemIconName(element);

            System.Collections.Generic.List<UIImage> itemIconBg_List;
            itemIconBg_List = setItemIconBg(element);

            string rewardString = m_OnlineGiftConfig_List[i].m_uReward;
            // Example: "1-1001-5;2-3-100" gives two entries. An entry with fewer than three '-'
            // parts is skipped, but j still advances, so its slot stays hidden.
            string[] rewards = rewardString.Split(new char[] { ';' });
            //遍历奖励物品
            for (int j = 0; j < rewards.Length; j++)
            {
                string reward = rewards[j];
                string[] reward_itemid_num;
                reward_itemid_num = reward.Split(new char[] { '-' });
                if (reward_itemid_num.Length < 3)
                {
                    continue;
                }

                // Convert.ToUInt32 throws FormatException on a non-numeric part, which stops the
                // rest of the build.
                uint id = System.Convert.ToUInt32(reward_itemid_num[1]);
                uint num = System.Convert.ToUInt32(reward_itemid_num[2]);
                uint itemtype = System.Convert.ToUInt32(reward_itemid_num[0]);
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);

                //set Icon
                icon_List[j].LoadItem(rewardItem, true);
                icon_List[j].SetVisible(true);
                // rewardItem is declared inside the loop, so each icon's delegate captures its own
                // item and opens that item's info.
                icon_List[j].m_pCallBack = delegate() { showAwardsInfo(rewardItem); };
                itemIconBg_List[j].SetVisible(true);

                //set itemNum
                itemNum_List[j].SetText("X" + num.ToString());
                itemNum_List[j].SetVisible(true);

                //set itemName
                itemName_List[j].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                itemName_List[j].SetVisible(true);
            }


            //遍历礼品结束

            
            //找到所有的公共控件

            UIText libaoname = (UIText)element.m_Collection.GetObject("libaoname", UIObject.UIObjectType.Text);
            // Integer division drops seconds: 1800 shows 30, 90 shows 1.
            uint minutes = m_OnlineGiftConfig_List[i].m_uTotleTime / 60;//这里总时间只显示分钟数
            libaoname.SetText(string.Format(StringManager.GetString("ONLINGGIFT_0"), minutes));
            UIButton button_GetAward = (UIButton)element.m_Collection.GetObject("button_GetAward", UIObject.UIObjectType.Button);
            UIText text_GetAward = (UIText)element.m_Collection.GetObject("text_GetAward", UIObject.UIObjectType.Text);
            UIImage image_GetOver = (UIImage)element.m_Collection.GetObject("image_GetOver", UIObject.UIObjectType.Image);
            UIText text_LimitTime = (UIText)element.m_Collection.GetObject("text_LimitTime", UIObject.UIObjectType.Text);
            UIObject3D kai = (UIObject3D)element.m_Collection.GetObject("kai", UIObject.UIObjectType.Object3D);
            UIObject3D guan = (UIObject3D)element.m_Collection.GetObject("guan", UIObject.UIObjectType.Object3D);

            kai.LoadUIEffect(214, 0.0f);
            guan.LoadUIEffect(213, 0.0f);
            kai.SetVisible(false);
            guan.SetVisible(false);

            // Copying the id into a loop-local makes each row's delegates capture that row's id,
            // not the shared loop counter.
            uint index = m_OnlineGiftConfig_List[i].m_uDefineid;
            button_GetAward.m_pCallBack = delegate() { onButtonGetReward(index); };
            kai.m_pCallBack = delegate() { onButtonGetReward(index); };


            // Every state widget starts hidden, and only the branch chosen below turns some of
            // them back on.
            button_GetAward.SetVisible(false);
            text_GetAward.SetVisible(false);
            image_GetOver.SetVisible(false);
            text_LimitTime.SetVisible(false);

            // minus is compared against giftid cast to int; a giftid whose cast gives -1
            // (0xFFFFFFFF in an unchecked context) makes every row show as claimed.
            int minus = -1;
            double aServerTime = RoleInfo.getServerTimeNow();


            //当前可领取的index 和 g列表的index 相同,给出三个显示属性之一
            if (minus == (int)ActivityManage.m_ActivityOnlineGiftData.giftid)
            {
                image_GetOver.SetVisible(true);
                kai.SetVisible(false);
                guan.SetVisible(false);
            }
            else
            {
                // Ids below the current giftid are treated as already claimed.
                if (m_OnlineGiftConfig_List[i].m_uDefineid < ActivityManage.m_ActivityOnlineGiftData.giftid)//小于已领取的数据,都是领取过的历史数据
                {
                    image_GetOver.SetVisible(true);
                    kai.SetVisible(false);
                    guan.SetVisible(false);
                }
                else
                {
                    // Ids above the current giftid get a visible but disabled button.
                    if (m_OnlineGiftConfig_List[i].m_uDefineid > ActivityManage.m_ActivityOnlineGiftData.giftid)//大于已领取的数据,都是暂时不能领取的数据
                    {
                        button_GetAward.SetVisible(true);
                        button_GetAward.SetState(UIButton.eState.Disable_Float);
                        text_GetAward.SetVisible(true);
                        kai.SetVisible(false);
                        guan.SetVisible(false);
                    }
                    else
                    {
                        // The current gift before gettime: its name is hidden, the closed effect
                        // is shown and text_LimitTime is shown for refreshGetTime to fill. The
                        // button's state is set but it stays hidden here.
                        if (m_OnlineGiftConfig_List[i].m_uDefineid == ActivityManage.m_ActivityOnlineGiftData.giftid && aServerTime<ActivityManage.m_ActivityOnlineGiftData.gettime)
                        {
                            text_LimitTime.SetVisible(true);
                            button_GetAward.SetState(UIButton.eState.Disable_Float);
                            libaoname.SetVisible(false);
                            kai.SetVisible(false);
                            guan.SetVisible(true);//关上的礼品
                        }
                        else
                        {
                            // The current gift at or after gettime: the button is enabled, and the
                            // open effect is shown and also sends the claim when clicked.
                            if (m_OnlineGiftConfig_List[i].m_uDefineid == ActivityManage.m_ActivityOnlineGiftData.giftid && aServerTime >= ActivityManage.m_ActivityOnlineGiftData.gettime)
                            {
                                text_GetAward.SetVisible(true);
                                button_GetAward.SetState(UIButton.eState.Normal_Float);
                                kai.SetVisible(true);
                                guan.SetVisible(false);//关上的礼品
                            }
                            else
                            {
                            }
                        }
                    }
                }
            }
        }
        // Run after all rows are added so the list's size reflects the full content.
        m_list_Award.AdjustSize();

        //剩余时间是0
        if (ActivityManage.m_onlineGift_RemainTime == 0 && ActivityManage.m_onlineGift_Type == (int)ActivityManage.OnlineGift_State.CanGet_InCountDown)
        {
            m_red_bool = true;
        }
        else
        {
            m_red_bool = false;
        }
        judgeRed(m_red_bool);
    }

    
    /// <summary>
    /// m_indexGet is kept so the reply handler can find which gift's rewards to show, since the
    /// reply's giftid carries the new progress.
    /// </summary>
    void onButtonGetReward(uint index)
    {
        CS_OnlineGiftGet send = new CS_OnlineGiftGet();
        send.giftid = index;
        m_indexGet = (int)index;
        Network.Send(send);
    }



    /// <summary>
    /// Three outcomes: codes 1 and 2 only sync progress, 0 shows the rewards and then syncs, and
    /// any other code changes nothing.
    /// </summary>
    void OnUpdateGetReward(GaldevioPacket p)
    {
        SC_OnlineGiftGetRet msg = new SC_OnlineGiftGetRet(p);

        if (msg != null)
        {
            // Any nonzero error code other than 1 or 2 ends handling here, before the data or the list is touched.
            if (msg.errorcode != 0 && msg.errorcode != 1 && msg.errorcode != 2)
            {
                return;
            }

            // Codes 1 and 2 copy the server's progress and rebuild without any reward popup.
            if (msg.errorcode == 1 || msg.errorcode == 2)
            {
                ActivityManage.m_ActivityOnlineGiftData.giftid = msg.giftid;
                ActivityManage.m_ActivityOnlineGiftData.gettime = msg.gettime;
                dealDataList();
            }
            else
            {
                System.Collections.Generic.List<UIGetRewards.RewardInfo> _itemList;
                _itemList = new System.Collections.Generic.List<UIGetRewards.RewardInfo>();
                // Collects rewards from the row whose id matches m_indexGet. If none matches,
                // ShowResult receives an empty list.
                for (int i = 0; i < this.m_OnlineGiftConfig_List.Count; i++)
                {
                    if (m_indexGet == (int)m_OnlineGiftConfig_List[i].m_uDefineid)
                    {
                        string rewardString = m_OnlineGiftConfig_List[i].m_uReward;
                        string[] rewards = rewardString.Split(new char[] { ';' });
                        //遍历奖励物品
                        for (int j = 0; j < rewards.Length; j++)
                        {

                            string reward = rewards[j];
                            string[] reward_itemid_num;
                            reward_itemid_num = reward.Split(new char[] { '-' });
                            // Malformed entries are skipped by the same rule createList uses, so
                            // the popup lists what the row showed.
                            if (reward_itemid_num.Length < 3)
                            {
                                continue;
                            }

                            uint id = System.Convert.ToUInt32(reward_itemid_num[1]);
                            uint num = System.Convert.ToUInt32(reward_itemid_num[2]);
                            uint itemtype = System.Convert.ToUInt32(reward_itemid_num[0]);
                            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);

                            UIGetRewards.RewardInfo _roleAsset;
                            _roleAsset = new UIGetRewards.RewardInfo();
                            _roleAsset.id = id;
                            _roleAsset.itemtype = (byte)itemtype;
                            _roleAsset.num = num;
                            _itemList.Add(_roleAsset);

                        }
                        //遍历礼品结束
                    }
                }

                UIGetRewards.ShowResult(_itemList);
                // Progress is updated after the popup is raised, and dealDataList then redraws
                // every row against the new giftid.
                ActivityManage.m_ActivityOnlineGiftData.giftid = msg.giftid;
                ActivityManage.m_ActivityOnlineGiftData.gettime = msg.gettime;
                
                dealDataList();
            }
        }
    }

    /// <summary>
    /// Returns the row's four icon slots, hidden, in slot order 1 to 4, so index j in createList
    /// maps to reward entry j.
    /// </summary>
    System.Collections.Generic.List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon _icon1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon _icon2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon _icon3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon _icon4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        System.Collections.Generic.List<UIIcon> icon_List = new System.Collections.Generic.List<UIIcon>();
        icon_List.Add(_icon1);
        icon_List.Add(_icon2);
        icon_List.Add(_icon3);
        icon_List.Add(_icon4);

        for (int i = 0; i < 4; i++)
        {
            icon_List[i].SetVisible(false);
        }

        return icon_List;
    }

    /// <summary>
    /// Same pattern for the four background images; the index must stay aligned with setItemIcon.
    /// </summary>
    System.Collections.Generic.List<UIImage> setItemIconBg(UIList.Element element)
    {
        UIImage _icon1 = (UIImage)element.m_Collection.GetObject("image_Award_1", UIObject.UIObjectType.Image);
        UIImage _icon2 = (UIImage)element.m_Collection.GetObject("image_Award_2", UIObject.UIObjectType.Image);
        UIImage _icon3 = (UIImage)element.m_Collection.GetObject("image_Award_3", UIObject.UIObjectType.Image);
        UIImage _icon4 = (UIImage)element.m_Collection.GetObject("image_Award_4", UIObject.UIObjectType.Image);
        System.Collections.Generic.List<UIImage> icon_List = new System.Collections.Generic.List<UIImage>();
        icon_List.Add(_icon1);
        icon_List.Add(_icon2);
        icon_List.Add(_icon3);
        icon_List.Add(_icon4);

        for (int i = 0; i < 4; i++)
        {
            icon_List[i].SetVisible(false);
        }

        return icon_List;
    }

    /// <summary>
    /// Same pattern for the four count texts, filled with "X" plus the count.
    /// </summary>
    System.Collections.Generic.List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText _num1 = (UIText)element.m_Collection.GetObject("text_Num_1", UIObject.UIObjectType.Text);
        UIText _num2 = (UIText)element.m_Collection.GetObject("text_Num_2", UIObject.UIObjectType.Text);
        UIText _num3 = (UIText)element.m_Collection.GetObject("text_Num_3", UIObject.UIObjectType.Text);
        UIText _num4 = (UIText)element.m_Collection.GetObject("text_Num_4", UIObject.UIObjectType.Text);
        System.Collections.Generic.List<UIText> itemNum_List = new System.Collections.Generic.List<UIText>();
        itemNum_List.Add(_num1);
        itemNum_List.Add(_num2);
        itemNum_List.Add(_num3);
        itemNum_List.Add(_num4);

        for (int i = 0; i < 4; i++)
        {
            itemNum_List[i].SetVisible(false);
        }

        return itemNum_List;
    }

    /// <summary>
    /// Same pattern for the four name texts, filled with the quality colour prefix plus the item
    /// name.
    /// </summary>
    System.Collections.Generic.List<UIText> setItemIconName(UIList.Element element)
    {
        UIText _name1 = (UIText)element.m_Collection.GetObject("text_Name_1", UIObject.UIObjectType.Text);
        UIText _name2 = (UIText)element.m_Collection.GetObject("text_Name_2", UIObject.UIObjectType.Text);
        UIText _name3 = (UIText)element.m_Collection.GetObject("text_Name_3", UIObject.UIObjectType.Text);
        UIText _name4 = (UIText)element.m_Collection.GetObject("text_Name_4", UIObject.UIObjectType.Text);
        System.Collections.Generic.List<UIText> itemName_List = new System.Collections.Generic.List<UIText>();
        itemName_List.Add(_name1);
        itemName_List.Add(_name2);
        itemName_List.Add(_name3);
        itemName_List.Add(_name4);

        for (int i = 0; i < 4; i++)
        {
            itemName_List[i].SetVisible(false);
        }

        return itemName_List;
    }

    /// <summary>
    /// Runs each frame and relies on OnCreate having already set m_list_Award.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
        refreshGetTime();
    }

    /// <summary>
    /// Updates only the countdown text; nothing here rebuilds rows or changes button states.
    /// </summary>
    void refreshGetTime()
    {
        if (m_list_Award == null)
        {
            return;
        }

        if (m_list_Award.m_ListElement.Count == 0)
        {
            return;
        }

        // Past these guards the state is never CanGet_InCountDown, so the check further down
        // always sets m_red_bool to false.
        if (ActivityManage.m_onlineGift_Type == (int)ActivityManage.OnlineGift_State.CanGet_InCountDown)
        {
            return;
        }
        if (ActivityManage.m_onlineGift_RemainTime == 0 && ActivityManage.m_onlineGift_Type == (int)ActivityManage.OnlineGift_State.CanGet_OutCountDown)
        {
            return;
        }

        // Writes only to the first row's text_LimitTime, which after reordering is the first gift
        // with an id at or above giftid.
        UIList.Element element = m_list_Award.m_ListElement[0];
        UIText text_LimitTime = (UIText)element.m_Collection.GetObject("text_LimitTime", UIObject.UIObjectType.Text);

        text_LimitTime.SetText(GetOnlineStringByNum(ActivityManage.m_onlineGift_RemainTime));

        if (ActivityManage.m_onlineGift_RemainTime == 0 && ActivityManage.m_onlineGift_Type == (int)ActivityManage.OnlineGift_State.CanGet_InCountDown)
        {
            m_red_bool = true;
        }
        else
        {
            m_red_bool = false;
        }
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Formats seconds as HH:MM:SS with two-digit fields. Hours wrap at 24, so whole days are
    /// dropped: 90061 seconds gives 01:01:01.
    /// </summary>
    internal static string GetOnlineStringByNum(int timeNum)
    {
        string onlineString = "";
        int month = timeNum / 2419200;
        int week = timeNum / 604800;//7天;
        int day = timeNum / 86400;//24小时;
        int hour = timeNum / 3600 % 24;
        int minute = timeNum % 3600 / 60;
        int second = timeNum % 60;

        string show_hour = null;
        string show_minute = null;
        string show_second = null;
        if (hour < 10)
        {
            show_hour = "0" + hour.ToString();
        }
        else
        {
            show_hour = hour.ToString();
        }
        if (minute < 10)
        {
            show_minute = "0" + minute.ToString();
        }
        else
        {
            show_minute = minute.ToString();
        }
        if (second < 10)
        {
            show_second = "0" + second.ToString();
        }
        else
        {
            show_second = second.ToString();
        }

        onlineString = show_hour + ":" + show_minute + ":" + show_second;

        return onlineString;
    }

    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// While the list scrolls both arrows hide. Otherwise the upper arrow shows once m_fSlider
    /// reaches 1.0, and the lower arrow shows when m_fListSize plus 10 fits within m_fElementSize
    /// minus m_fSlider. Example: sizes 300 and 500 with slider 100 give 310 &lt;= 400, so the lower
    /// arrow shows.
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
    /// Clears the data in ActivityManage through setActivityDataLJDL(null) before destroying the
    /// panel that owns every widget used here.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataLJDL(null);
        m_uiPanel.Destroy();
    }

    private UIPanel m_uiPanel = null;

    private UIList m_list_Award = null;

    /// <summary>
    /// Holds the gifts in display order; it is replaced by each dealDataList call and read by the
    /// reply handler.
    /// </summary>
    private System.Collections.Generic.List<OnlineGiftConfig> m_OnlineGiftConfig_List = new System.Collections.Generic.List<OnlineGiftConfig>();

    /// <summary>
    /// Last computed red-dot state, kept so setRedImg can apply it to an image supplied later.
    /// </summary>
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;

    private uint m_msg_no = 0;

    /// <summary>
    /// Scroll-hint effects that judgeArrowShow shows or hides each frame.
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    private UIButton m_button_close = null;
    /// <summary>
    /// Id of the last claimed gift, set by onButtonGetReward and read when the reply arrives.
    /// </summary>
    private int m_indexGet = 0;
}
