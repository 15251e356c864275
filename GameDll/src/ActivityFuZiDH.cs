/*
 * Builds and refreshes an exchange-activity panel. OnCreate registers OnUpdateDuihuan for message
 * 5650, loads the panel layout and fills it from ActivityManage.m_ActivityDataList. dealDataList
 * counts the player's four tracked commodities and picks the activity entry whose id equals
 * ActivityButMain.m_Btn_ActivityId. It shows that entry's title, description and end time, then
 * createListView sorts the entry's items and builds one row per item through createItem. A row's
 * button prepares a pending CS_ActivityGetEnc in m_send_msg and passes the row to
 * ActivityFuZiDHbaoxiang; sendNetWorkMessage sets the count and sends it. The reply lowers the
 * item's left count in the shared list and rebuilds the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class ActivityFuZiDH : IGameUI<ActivityFuZiDH>
{
    private UIButton m_button_OK;

    protected override void OnCreate()
    {
        // OnUpdateDuihuan returns at once while m_uiPanel is null, so a reply that arrives after
        // OnDestroy changes nothing.
        Network.Register(5650, OnUpdateDuihuan);

        m_uiPanel = UIManager.CreatePanel("ui/uifzdhactivity.xml");
        UIObject3D uiObj = (UIObject3D)(m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D));
        uiObj.LoadUIEffect(71,0);

        m_Activity_Config = IGameUI<ActivityButMain>.Instance(false).getActivityConfig();

        // Both arrow effects start hidden; judgeArrowShow sets their visibility every frame from
        // the list's scroll state.
        m_ListArrowObj = (UIObject3D)(m_uiPanel.GetObject("imgjiantouxia1",UIObject.UIObjectType.Object3D));
        m_ListShangObj = (UIObject3D)(m_uiPanel.GetObject("imgjiantoushang1",UIObject.UIObjectType.Object3D));
        
        m_ListArrowObj.LoadUIEffect(111,0);
        m_ListShangObj.LoadUIEffect(112,0);
        
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        // This must run after m_uiPanel is created, because dealDataList looks up the title, text
        // and list objects on the panel.
        dealDataList(ActivityManage.m_ActivityDataList);
        
    }
    /// <summary>
    /// The id is stored in m_Record_ActivityId, but dealDataList still selects its entry by
    /// ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        // judgeRed does not use its argument; it recomputes the flag from
        // ActivityManage.judgeFuZiDHRed.
        judgeRed(m_red_bool);
    }
    internal void judgeRed(bool red_bool)
    {
        // With no image set, the method returns before m_red_bool is recomputed, so the flag keeps
        // its old value.
        if (m_red_Img == null) {
            return;
        }
        m_red_bool = ActivityManage.judgeFuZiDHRed();
        m_red_Img.SetVisible(m_red_bool);
    }

    internal void dealDataList(List<ActivityOneItem> m_ActivityDataList)
    {
        // Each of the four configs must resolve, because itemHaveNum reads m_Type with no null
        // check.
        Item.Config config_xin = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40126);
        Item.Config config_nian = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40127);
        Item.Config config_da  = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40128);
        Item.Config config_ji  = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40129);
        // These cached counts drive the icon variants, the "have/need" texts and canBuy in
        // createItem, so they must be refreshed before the rows are built.
        m_xinNum = itemHaveNum(config_xin);
        m_nianNum = itemHaveNum(config_nian);
        m_daNum = itemHaveNum(config_da);
        m_jiNum = itemHaveNum(config_ji);;
        
        UIImage title = (UIImage)(m_uiPanel.GetObject("title",UIObject.UIObjectType.Image));
        // This loop has no break, so if several configs share the defineid, the last one's title
        // is the one left loaded.
        for (int index_1 = 0; index_1 < ActivityButMain.m_Activity_Config.Count; index_1++)
        {
            if (ActivityButMain.m_Activity_Config[index_1].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[index_1].title);
            }
        }
        
        // Every red-judge entry whose m_id matches the current activity is flagged true, not only
        // the first.
        for (int index_1 = 0; index_1 < ActivityManage.m_daojuRedJudgeList.Count; index_1++)
        {
            if (ActivityManage.m_daojuRedJudgeList[index_1].m_id == ActivityButMain.m_Btn_ActivityId)
            {
                ActivityManage.m_daojuRedJudgeList[index_1].m_red_bool = true;
            }
        }
        
        UIText descText = (UIText)(m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text));
        // Unlike the title loop, this loop stops at the first matching config.
        for (int index_1 = 0; index_1 < ActivityButMain.m_Activity_Config.Count; index_1++)
        {
            if (ActivityButMain.m_Activity_Config[index_1].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                descText.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[index_1].descstrid.ToString()));
                break;
            }
        }


        m_list_Award = (UIList)(m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List));
        m_Data_List = null;
        // If no entry matches m_Btn_ActivityId, m_Data_List stays null and only createListView
        // runs, which clears the red flag and returns.
        for (int i = 0; i < m_ActivityDataList.Count; i++) {
            // This loop has no break either, so the last entry with the matching id is kept.
            if (m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId) {
                m_Data_List = m_ActivityDataList[i];
            }
        }
        if (m_Data_List == null) {
            createListView();
            return;
        }
        UIText time_upvalue = (UIText)(m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text));
        uint time_endvalue = m_Data_List.endtime;
        // The end time is converted to a server-relative span, and its ticks are used directly as
        // a DateTime.
        TimeSpan time_span_end = RoleInfo.getServerTimeSpan(time_endvalue);

        DateTime time_end = new DateTime(time_span_end.Ticks);

        String time_show_y = GameCommon.ChangeDateTimeToString(time_end);
        if (time_end.ToString("HH") == "00")
        {
            time_span_end = RoleInfo.getServerTimeSpan(time_endvalue);
            time_end = new DateTime(time_span_end.Ticks);
            time_show_y = GameCommon.ChangeDateTimeToString(time_end);
        }
        time_upvalue.SetText("#c49ec33" + time_show_y);



        createListView();
    
    }

    private void createListView()
    {
        // The flag is cleared before the rows are rebuilt; judgeRed at the end sets it again from
        // ActivityManage.
        m_red_bool = false;
        if (m_Data_List == null) {
            return;
        }
        List<ActivityListItem> listitem = m_Data_List.listitem;
        UIList.Element element = null;
        m_list_Award.Clear();
        m_list_Award = (UIList)(m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List));
        //有钻石购买的排在最前面，已兑换完的排在最后
        List<ActivityListItem> item_have_dia = new List<ActivityListItem>();//有钻石购买
        List<ActivityListItem> item_not_have = new List<ActivityListItem>();//没钻石
        List<ActivityListItem> item_dealed = new List<ActivityListItem>();//已经处理过的报箱
        // The items go into three buckets, and each bucket keeps its original order. Example: A
        // (left 2, show 4, enough diamonds), B (left 0, show 3), C (left 1, show 2) end up ordered
        // A, C, B. reward[0] is read only when left is above 0, because && stops at the first
        // false test.
        for (int index = 0; index < listitem.Count; index++)
        {
            if (listitem[index].left > 0 && RoleInfo.m_uDiamond >= listitem[index].reward[0].count && listitem[index].show == 4)
            {
                item_have_dia.Add(listitem[index]);
            }
            else if (listitem[index].left == 0 && listitem[index].show == 3)
            {
                item_dealed.Add(listitem[index]);
            }
            else
            {
                item_not_have.Add(listitem[index]);
            }
        }
        // listitem is the same list object as m_Data_List.listitem, so clearing and refilling it
        // reorders the entry held in ActivityManage's shared data as well. Row indexes therefore
        // match this sorted order.
        listitem.Clear();
        listitem.AddRange(item_have_dia);
        listitem.AddRange(item_not_have);
        listitem.AddRange(item_dealed);
        m_Data_List.listitem = listitem;
        m_Element_List = null;
        m_Element_List = new List<UIList.Element>();
        for (int i = 0; i < listitem.Count; i++) {
            // The row index i is passed on and later becomes noBtn in OnBtnDuiHuan, which indexes
            // the sorted listitem.
            element = m_list_Award.AddLine(0, false, true);
            m_Element_List.Add(element);
            createItem(element, i);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);

        judgeRed(m_red_bool);
    }
    
    /// <summary>
    /// The first `exchange` rewards of an item are shown as cost icons; OnUpdateDuihuan treats the
    /// rewards from `exchange` to the end as what is received. There are only four icon and text
    /// slots, so `exchange` above 4 would index past them.
    /// </summary>
    private void createItem(UIList.Element element, int index)
    {
        List<UIIcon> icons = setItemIcon(element);
        List<UIText> text_nums = setItemIconNum(element);
        List<OneReward> rewards = m_Data_List.listitem[index].reward;

        for (int i = 0; i < m_Data_List.listitem[index].exchange; i++)
        {
            uint reward_type = rewards[i].RewardType;
            uint defineid = rewards[i].defineid;
            uint reward_num = rewards[i].count;
            // If the typed lookup finds nothing, the commodity table is tried so that the icon
            // callback still has a config.
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)reward_type, defineid);
            if (rewardItem == null)
            {
                rewardItem = ItemCommodity.GetCommodity(defineid);
            }
            
            // The "1" icon variant means the player holds less than the required count, and the
            // "0" variant means enough. The text reads have/need: with m_xinNum 2 and reward_num 5
            // it shows "2/5" and loads fuzi_xin1.
            if (defineid == 40126)
            {
                if (m_xinNum < reward_num)
                {
                    icons[i].Load("fuzi_xin1");
                }
                else
                {
                    icons[i].Load("fuzi_xin0");
                }
                text_nums[i].SetText(m_xinNum+"/"+reward_num.ToString());
            }
            else if (defineid == 40127)
            {
                if (m_nianNum < reward_num)
                {
                    icons[i].Load("fuzi_nian1");
                }
                else
                {
                    icons[i].Load("fuzi_nian0");
                }
                text_nums[i].SetText(m_nianNum+"/"+reward_num.ToString());
            }
            else if (defineid == 40128)
            {
                if (m_daNum < reward_num)
                {
                    icons[i].Load("fuzi_da1");
                }
                else
                {
                    icons[i].Load("fuzi_da0");
                }
                text_nums[i].SetText(m_daNum+"/"+reward_num.ToString());
            }
            else if (defineid == 40129)
            {
                if (m_jiNum < reward_num)
                {
                    icons[i].Load("fuzi_ji1");
                }
                else
                {
                    icons[i].Load("fuzi_ji0");
                }
                text_nums[i].SetText(m_jiNum+"/"+reward_num.ToString());
            }
            // rewardItem is declared inside the loop body, so each icon's callback captures its
            // own config.
            icons[i].m_pCallBack = delegate {
                showAwardsGetway(rewardItem);
            }

            ;
            icons[i].SetVisible(true);
            text_nums[i].SetVisible(true);
        }

        //购买
        UIText text_buttonGet = (UIText)(element.m_Collection.GetObject("text_buttonGet", UIObject.UIObjectType.Text));

        // The button label is chosen by row position 0 to 5, after sorting; rows from index 6 on
        // keep the layout's default text.
        switch (index)
        {

            case 0:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_0")));
                break;

            case 1:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_1")));
                break;

            case 2:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_2")));
                break;

            case 3:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_3")));
                break;

            case 4:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_4")));
                break;

            case 5:

                text_buttonGet.SetText(string.Format(StringManager.GetString("FUZIDUIHUANBX_5")));
                break;

        }

        
        
        
        UIButton button_Get = (UIButton)(element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button));

        bool canBuy = true;

        // The check covers every reward of the item, not only the first `exchange`. A shortfall in
        // any of the four tracked ids makes canBuy false, and other ids are ignored.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].defineid == 40126)
            {
                if (m_xinNum < rewards[i].count)
                {
                    canBuy = false;
                    break;
                }
            }
            else if (rewards[i].defineid == 40127)
            {
                if (m_nianNum < rewards[i].count)
                {
                    canBuy = false;
                    break;
                }
            }
            else if (rewards[i].defineid == 40128)
            {
                if (m_daNum < rewards[i].count)
                {
                    canBuy = false;
                    break;
                }
            }
            else if (rewards[i].defineid == 40129)
            {
                if (m_jiNum < rewards[i].count)
                {
                    canBuy = false;
                    break;
                }
            }
        }

        if (canBuy)
        {
            button_Get.Load("fuzi_baoxiang1", "fuzi_baoxiang1", "fuzi_baoxiang1");
        }
        else
        {
            button_Get.Load("fuzi_baoxiang0", "fuzi_baoxiang0", "fuzi_baoxiang0");
        }
        

        int noBtn = index;
        // Row index and canBuy are captured at build time; they go stale until the next rebuild.
        button_Get.m_pCallBack = delegate {
            OnBtnDuiHuan(noBtn, canBuy);
        }

        ;
    }
    
    /// <summary>
    /// Returns all four slots hidden. Hiding stops at the first missing slot, and the returned list
    /// can hold nulls.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_Award_1 = (UIIcon)(element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon));
        UIIcon icon_Award_2 = (UIIcon)(element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon));
        UIIcon icon_Award_3 = (UIIcon)(element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon));
        UIIcon icon_Award_4 = (UIIcon)(element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon));
        
        List<UIIcon> icons = new List<UIIcon>();
        icons.Add(icon_Award_1);
        icons.Add(icon_Award_2);
        icons.Add(icon_Award_3);
        icons.Add(icon_Award_4);
        for (int i = 0; i < 4; i++)
        {
            if (icons[i] == null)
            {
                break;
            }
            icons[i].SetVisible(false);
        }
        return icons;
    }
    /// <summary>
    /// This follows the same pattern with five image slots; any slot after the first missing one is
    /// left as it was.
    /// </summary>
    private List<UIImage> setORImage(UIList.Element element)
    {
        UIImage icon_Award = (UIImage)(element.m_Collection.GetObject("hd_orzi_1", UIObject.UIObjectType.Image));
        UIImage icon_Award_1 = (UIImage)(element.m_Collection.GetObject("hd_orzi_2", UIObject.UIObjectType.Image));
        UIImage icon_Award_2 = (UIImage)(element.m_Collection.GetObject("hd_orzi_3", UIObject.UIObjectType.Image));
        UIImage icon_Award_3 = (UIImage)(element.m_Collection.GetObject("hd_orzi_4", UIObject.UIObjectType.Image));
        UIImage icon_Award_4 = (UIImage)(element.m_Collection.GetObject("hd_orzi_5", UIObject.UIObjectType.Image));
        
        List<UIImage> icons = new List<UIImage>();
        icons.Add(icon_Award);
        icons.Add(icon_Award_1);
        icons.Add(icon_Award_2);
        icons.Add(icon_Award_3);
        icons.Add(icon_Award_4);
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i] == null)
            {
                break;
            }
            icons[i].SetVisible(false);
        }
        return icons;
    }
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText text_Icon_Num = (UIText)(element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text));
        UIText text_Icon_Num_1 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text));
        UIText text_Icon_Num_2 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text));
        UIText text_Icon_Num_3 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text));
        
        List<UIText> nums = new List<UIText>();
        nums.Add(text_Icon_Num);
        nums.Add(text_Icon_Num_1);
        nums.Add(text_Icon_Num_2);
        nums.Add(text_Icon_Num_3);
        for (int i = 0; i < 4; i++)
        {
            if (nums[i] == null)
            {
                break;
            }
            nums[i].SetVisible(false);
        }
        return nums;
    }
    /// <summary>
    /// This follows the same pattern with five name texts.
    /// </summary>
    private List<UIText> setItemIconName(UIList.Element element)
    {
        UIText text_Icon_Name = (UIText)(element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text));
        UIText text_Icon_Name_1 = (UIText)(element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text));
        UIText text_Icon_Name_2 = (UIText)(element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text));
        UIText text_Icon_Name_3 = (UIText)(element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text));
        UIText text_Icon_Name_4 = (UIText)(element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text));
        
        List<UIText> names = new List<UIText>();
        names.Add(text_Icon_Name);
        names.Add(text_Icon_Name_1);
        names.Add(text_Icon_Name_2);
        names.Add(text_Icon_Name_3);
        names.Add(text_Icon_Name_4);
        for (int i = 0; i < 5; i++)
        {
            if (names[i] == null)
            {
                break;
            }
            names[i].SetVisible(false);
        }
        return names;
    }

    /// <summary>
    /// The reward list is built only for the bag check; when JudgeRewardBagFull returns false,
    /// nothing is prepared. m_index is set before that check.
    /// </summary>
    private void OnBtnDuiHuan(int noBtn, bool canBuy) {
        List<ActivityListItem> listitem = m_Data_List.listitem;
        List<UIGetRewards.RewardInfo> listreward = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < listitem[noBtn].reward.Count; i++) {
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.num = listitem[noBtn].reward[i].count;
            reward.id = listitem[noBtn].reward[i].defineid;
            reward.itemtype = (byte)listitem[noBtn].reward[i].RewardType;
            listreward.Add(reward);
        }
        m_index = noBtn;
        if (!ActivityManage.JudgeRewardBagFull(listreward)) {
            return;
        }
        
        // The request is only prepared here, with encno 0 and num 1. It is sent later through
        // sendNetWorkMessage once the row view confirms.
        m_send_msg = new CS_ActivityGetEnc();
        m_send_msg.avtid = m_Data_List.id;
        
        m_send_msg.no = listitem[noBtn].no;
        m_send_msg.encno = 0;
        m_send_msg.num = 1;
        IGameUI<ActivityFuZiDHbaoxiang>.Instance(true).ShowItem(listitem[noBtn], noBtn, canBuy);
    }

    /// <summary>
    /// 获取该用户拥有的物品数量
    /// </summary>
    internal uint itemHaveNum(Item.Config item)
    {
        // Returns 0 for AutoUse ids not listed here; other item types are read from the matching
        // RoleItem or RolePartner counter.
        uint have_num = 0;
        if (item.m_Type == Item.ItemType.Partner)
        {
            have_num = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            have_num = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            have_num = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            if (item.m_uID == 50001)
                have_num = RoleInfo.m_uMoney;
            else if (item.m_uID == 50002)
                have_num = RoleInfo.m_uDiamond;
            else if (item.m_uID == 50003)
                have_num = RoleInfo.m_uCanjuan;
            else if (item.m_uID == 50004)
                have_num = RoleInfo.m_uYongMoney;
            else if (item.m_uID == 50005)
                have_num = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)
                have_num = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)
                have_num = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)
                have_num = RoleInfo.m_uPrestige;
        }
        else
        {
            have_num = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }
        return have_num;
    }
    /// <summary>
    /// 发送购买物品的请求，num为购买数量
    /// </summary>
    internal void sendNetWorkMessage(int num)
    {
        // A request must first be prepared by OnBtnDuiHuan or chooseItem. After sending, the field
        // is cleared, so each prepared request is sent at most once.
        m_send_msg.num = (uint)num;
        Network.Send(m_send_msg);
        m_send_msg = null;
    }

    private void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {
        m_chooseBtnList = null;
        m_chooseBtnList = new List<UIButton>();
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        // Only the rewards from `exchange` onward are offered for choice, which matches the range
        // OnUpdateDuihuan pays out when encno is 0.
        for (int i = listitem[noBtn].exchange; i < listitem[noBtn].reward.Count; i++)
        {
            uint rewardType = listitem[noBtn].reward[i].RewardType;
            uint defineId = listitem[noBtn].reward[i].defineid;
            uint defineCount = listitem[noBtn].reward[i].count;

            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = defineId;
            reward.num = defineCount;
            reward.itemtype = (byte)rewardType;
            rewards.Add(reward);       
        }
        
        IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(rewards, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGFUZI, null);
    }


    internal void chooseItem(uint choose_Num)
    {
        m_send_msg = new CS_ActivityGetEnc();
        m_send_msg.avtid = m_Data_List.id;
        m_send_msg.no = m_4_1_Item.no;
        // The choice is sent one-based, so choice 0 becomes encno 1.
        m_send_msg.encno = choose_Num+1;
        m_send_msg.num = 1;

        // Items with limit 1 are sent at once with num 1; any other limit goes through the
        // quantity picker.
        if (m_4_1_Item.limit == 1)
        {
            Network.Send(m_send_msg);
            m_send_msg = null;
            return;
        }
        // The maximum quantity uses integer division: left 10 with reward[0].count 3 gives 3.
        uint num = m_4_1_Item.left/m_4_1_Item.reward[0].count;
        IGameUI<UIBuyNumSelect>.Instance(true).ShowBuyNumView(m_4_1_Item.reward[(int)choose_Num].defineid, m_4_1_Item.reward[(int)choose_Num].count,m_4_1_Item.reward[(int)choose_Num].RewardType, num,m_4_1_Item.reward[0].count );
    }
    private void ChooseDuiHuanOK()
    {
        // 已经请求
        if (m_ChooseInfo == null)
        {
            return;
        }
        UIPanel uiPanel = UIManager.CreatePanel("ui/uiBuyNum.xml");
        List<ActivityListItem> listitem = m_Data_List.listitem;
        CS_ActivityGetEnc msg = new CS_ActivityGetEnc();
        msg.avtid = m_Data_List.id;
        msg.no = listitem[m_ChooseInfo.noBtnTmp].no;
        // Here encno is index + 2, unlike chooseItem, which sends choice + 1.
        msg.encno = (uint)(m_ChooseInfo.index+2);
        msg.num = 1;
        
        m_ChooseInfo = null;
    }
    private void closeChooseView()
    {
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
    }
    private void OnUpdateDuihuan(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        if (m_uiPanel == null)
        {
            return;
        }
        SC_ActivityGetEncRet ret = new SC_ActivityGetEncRet(p);

        // An encno above 10 shows a tip and stops without changing any data.
        if (ret.encno > 10)
        {
            TipsManage.ShowTips(StringManager.GetString("DAOJUZHEKOU_2"), 2f, false);
            return;
        }

        if (ret == null)
        {
            Debug.Log("OnUpdateActivityData data == null");
            return;
        } 

        uint activityId = ret.avtid;
        uint noId = ret.no;
        int encno = ret.encno;
        uint num = ret.num;

        List<OneReward> rewards = null;

        int indexTmp = 0;
        // The row is matched by `no`. If no row matches, indexTmp stays 0 and rewards stays null.
        for (int i = 0; i < m_Data_List.listitem.Count; i++)
        {
            if (m_Data_List.listitem[i].no == noId)
            {
                rewards = m_Data_List.listitem[i].reward;
                indexTmp = i;
                break;
            }
        }

        List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
        // encno 0 pays every reward from `exchange` to the end. Any other value uses it directly
        // as the reward index. Each amount is count × num: count 5 with num 2 gives 10.
        if (encno == 0)
        {
            for (int i = m_Data_List.listitem[indexTmp].exchange; i < rewards.Count; i++)
            {
                UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                reward.id = rewards[i].defineid;
                reward.itemtype = (byte)rewards[i].RewardType;
                reward.num = rewards[i].count*num;
                listReward.Add(reward);
            }
        }
        else
        {
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = rewards[encno].defineid;
            reward.itemtype = (byte)rewards[encno].RewardType;
            reward.num = rewards[encno].count*num;
            listReward.Add(reward);
        }

        UIGetRewards.ShowResult(listReward);

        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == activityId)
            {
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++)
                {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == noId)
                    {
                        // left is unsigned, so a num larger than left wraps around instead of
                        // going negative.
                        ActivityManage.m_ActivityDataList[i].listitem[j].left -= num;
                        if (ActivityManage.m_ActivityDataList[i].listitem[j].left == 0)
                        {
                            //如果当前物品没有剩余，则重排
                            dealDataList(ActivityManage.m_ActivityDataList);
                            break;
                        }
                        break;
                    }
                }
            }
        }
        // The choice panel is closed before the rows are rebuilt.
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
        // This rebuild refreshes the held counts, the sort order and every row's button state
        // after the exchange.
        dealDataList(ActivityManage.m_ActivityDataList);

    }
    
    private void showAwardsGetway(Item.Config rewardItem)
    {
        // The player's own commodity record is preferred when one is held; otherwise the config is
        // shown.
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(rewardItem.m_uID);
        if (item != null)
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
            return;
        }

        IGameUI<ItemGetWay>.Instance(true).ShowGetway(rewardItem);
    }

    internal override void OnUpdate()
    {
        judgeArrowShow();
    }
    private void judgeArrowShow()
    {
        // Both arrows are hidden while the list is rolling.
        if(m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            // The up arrow shows once m_fSlider reaches 1.
            if(m_list_Award.m_Scroll.m_fSlider < 1.0f)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            
            // The down arrow shows while the list size plus 10 is at most the element size minus
            // the slider. Example: 400 + 10 ≤ 600 − 150 shows it, but with slider 200, 410 > 400
            // hides it.
            if((m_list_Award.m_fListSize+10) <= m_list_Award.m_fElementSize-m_list_Award.m_Scroll.m_fSlider)       
            {
                m_ListArrowObj.SetVisible(true);
            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        // The main panel is destroyed first; the choice panel is destroyed only if it still
        // exists.
        m_uiPanel.Destroy();
        m_uiPanel = null;
        if (m_uiPanel_Choose != null)
        {
            m_uiPanel_Choose.Destroy();
            m_uiPanel_Choose = null;
        }
    }

    private UIPanel m_uiPanel = null;
    private UIPanel m_uiPanel_Choose = null;
    private UIList m_list_Award = null;
    private ActivityOneItem m_Data_List = null;
    private int m_Choose_One=0;
    private List<UIButton> m_chooseBtnList = null;
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;
    private float m_rate = 0;
    private uint m_msg_no = 0;
    private ActivityListItem m_4_1_Item = new ActivityListItem();
    private UIButton m_button_Buy = null;
    private UIText m_Left_Text = null;
    private int m_index = 0;
    private List<UIList.Element> m_Element_List = new List<UIList.Element>();
    /// <summary>
    /// This holds the pending exchange request between preparation and sendNetWorkMessage; it is
    /// null when nothing is pending.
    /// </summary>
    private CS_ActivityGetEnc m_send_msg = null;
    private List<ActivityButMain.ActivityConfig> m_Activity_Config = null;
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    /// <summary>
    /// This holds a pending choice that ChooseDuiHuanOK reads: noBtnTmp is the row and index is the
    /// chosen reward.
    /// </summary>
    internal class ChooseInfo
    {
        internal uint defineid;
        internal int noBtnTmp;
        internal int index;
    }
    /// <summary>
    /// This is static, so a pending choice is shared by every instance of the panel.
    /// </summary>
    internal static ChooseInfo m_ChooseInfo = null;
    
    /// <summary>
    /// These are the held counts of the four tracked commodities, refreshed on each dealDataList
    /// call.
    /// </summary>
    private uint m_xinNum = 0;
    private uint m_nianNum = 0;
    private uint m_daNum = 0;
    private uint m_jiNum = 0;
    

}
