/*
 * Shows a ranking panel with three tabs that share one player list: a ranking of players, rewards
 * by rank band, and two fixed reward groups. OnCreate must run first, because it loads the stage
 * thresholds from a CSV file, builds the panel and looks up the widgets that every other method
 * uses. dealData stores the sort list sent in and always opens the ranking tab. Each tab handler
 * marks its own button, shows or hides the shared header texts and refills the list, which its
 * fill method clears first. Reward icons open an item info layer when clicked, and ranking rows
 * open the chosen player's formation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityNianshouRank : IGameUI<ActivityNianshouRank>
{
    /// <summary>
    /// Built in OnCreate and destroyed in OnDestroy; every lookup and visibility change goes
    /// through this panel.
    /// </summary>
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Rows for the ranking tab, taken from the most recent dealData call; showRankList reads its
    /// Count, so dealData has to run before that tab is shown.
    /// </summary>
    List<SortData> m_SortList = null;
    /// <summary>
    /// One list widget reused by all three tabs with row templates 0, 1 and 2; each fill method
    /// clears it before adding rows.
    /// </summary>
    UIList m_listPlayers = null;
    private UIButton m_btnTab0 = null;    
    private UIButton m_btnTab1 = null;
    private UIButton m_btnTab2 = null;
    private UIText m_txtRankTips = null;
    /// <summary>
    /// Second column of each CSV line; showRankList scans it in order to pick the threshold shown
    /// next to the player's own rank.
    /// </summary>
    List<uint> m_listStage = null;

    /// <summary>
    /// Reads the thresholds and wires the panel's buttons; the widget fields stay null until this
    /// has run.
    /// </summary>
    protected override void OnCreate()
    {
        CSVReader reader = null;
        reader = new CSVReader("config/nianshourankenc.csv");

        m_listStage = new List<uint>();
        // The first value on each line is read only to move past it; the second is kept as the
        // stage threshold.
        while (reader.NextLine())
        {
            uint id = 0;
            reader.NextUInt();
            id = reader.NextUInt();          
            m_listStage.Add(id);            
        }            

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityNianshouRank.xml");
        UIButton button = m_uiPanel.GetObject("btnclose",UIObject.UIObjectType.Button) as UIButton;
        button.m_pCallBack = delegate
        {
            OnButtonClose();
        };

        m_listPlayers = m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List) as UIList;
        m_btnTab0 = m_uiPanel.GetObject("btn_tab0", UIObject.UIObjectType.Button) as UIButton;
        m_btnTab1 = m_uiPanel.GetObject("btn_tab1", UIObject.UIObjectType.Button) as UIButton;
        m_btnTab2 = m_uiPanel.GetObject("btn_tab2", UIObject.UIObjectType.Button) as UIButton;
        m_txtRankTips = m_uiPanel.GetObject("txt_rank_tips", UIObject.UIObjectType.Text) as UIText;

        // Tab callbacks are bound by widget name on the panel rather than through the button
        // fields fetched above.
        m_uiPanel.SetCallBack("btn_tab0",OnClickTab0);
        m_uiPanel.SetCallBack("btn_tab1", OnClickTab1);
        m_uiPanel.SetCallBack("btn_tab2", OnClickTab2);
    }

    internal void setRedImg(UIImage red_Img)
    {
    }
    /// <summary>
    /// Whatever tab was open before, new data always shows on the ranking tab.
    /// </summary>
    internal void dealData(SC_NianShou_GetSort data)
    {
        m_SortList = data.sortlist;
        OnClickTab0();        
    }
    void OnClickTab0()
    {
        // State 2 marks the selected tab and state 0 the other two; every tab handler sets all
        // three so that only one is ever selected.
        m_btnTab0.SetState(2);
        m_btnTab1.SetState(0);
        m_btnTab2.SetState(0);

        // The tips text is used only by the reward tabs, so it is emptied here.
        m_txtRankTips.SetText("");

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", true);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", true);
        m_uiPanel.SetObjectVisible("txt_cur_reward2", true);
        m_uiPanel.SetObjectVisible("image_reward1", true);
        m_uiPanel.SetObjectVisible("image_reward2", true);
        m_uiPanel.SetObjectVisible("txt_next_rank", true);
        m_uiPanel.SetObjectVisible("txt_next_reward", true);

        m_uiPanel.SetObjectVisible("txt_rank_No", true);
        m_uiPanel.SetObjectVisible("txt_cur_rank", true);
        m_uiPanel.SetObjectVisible("txt_next_rank", true);
        showRankList();
    }

    void OnClickTab1()
    {
        m_btnTab0.SetState(0);
        m_btnTab1.SetState(2);
        m_btnTab2.SetState(0);

        // Both reward tabs show the same tip and hide the current rank, next rank and current
        // reward headers shown by the ranking tab.
        m_txtRankTips.SetText(StringManager.GetString("NIAN_SHOU_3"));

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward2", false);
        m_uiPanel.SetObjectVisible("image_reward1", false);
        m_uiPanel.SetObjectVisible("image_reward2", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);

        m_uiPanel.SetObjectVisible("txt_next_reward", false);
        // Hides the empty-list notice that the ranking tab may have shown, because these rows come
        // from configuration rather than from m_SortList.
        m_uiPanel.SetObjectVisible("txt_NoOne", false);

        m_uiPanel.SetObjectVisible("txt_rank_No", false);
        m_uiPanel.SetObjectVisible("txt_cur_rank", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);
        ShowRewardList();
    }

    void OnClickTab2()
    {
        m_btnTab0.SetState(0);
        m_btnTab1.SetState(0);
        m_btnTab2.SetState(2);        
        m_txtRankTips.SetText(StringManager.GetString("NIAN_SHOU_3"));

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward2", false);
        m_uiPanel.SetObjectVisible("image_reward1", false);
        m_uiPanel.SetObjectVisible("image_reward2", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);

        m_uiPanel.SetObjectVisible("txt_next_reward", false);
       
        m_uiPanel.SetObjectVisible("m_txtRankTips", true);
        m_uiPanel.SetObjectVisible("txt_NoOne", false);

        m_uiPanel.SetObjectVisible("txt_rank_No", false);
        m_uiPanel.SetObjectVisible("txt_cur_rank", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);
        showActiveAward();
    }

    /// <summary>
    /// Returns the six award icons of a row in slot order and hides them all, so a slot stays
    /// hidden unless the caller fills it.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon Icon_1 = element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon Icon_2 = element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon Icon_3 = element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon Icon_4 = element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon Icon_5 = element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon Icon_6 = element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon) as UIIcon;
        List<UIIcon> listIcon = new List<UIIcon>();
        listIcon.Add(Icon_1); listIcon.Add(Icon_2); listIcon.Add(Icon_3); listIcon.Add(Icon_4);
        listIcon.Add(Icon_5); listIcon.Add(Icon_6);      
        for (int i = 0; i < 6; i++)
        {
            listIcon[i].SetVisible(false);
        }
        return listIcon;             
    }
    /// <summary>
    /// Same as setItemIcon for the six count labels, so slot i of each list belongs to the same
    /// reward.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText text_No_1 = element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text) as UIText;
        UIText text_No_2 = element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text) as UIText;
        UIText text_No_3 = element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text) as UIText;
        UIText text_No_4 = element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text) as UIText;
        UIText text_No_5 = element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text) as UIText;
        UIText text_No_6 = element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text) as UIText;
        List<UIText> listIconNum = new List<UIText>();
        listIconNum.Add(text_No_1); listIconNum.Add(text_No_2); listIconNum.Add(text_No_3); listIconNum.Add(text_No_4); listIconNum.Add(text_No_5); listIconNum.Add(text_No_6);
        for (int i = 0; i < 6; i++)
        {
            listIconNum[i].SetVisible(false);
        }
        return listIconNum;  
    }
    /// <summary>
    /// Builds exactly two rows from template 2: row 0 lists the battle rewards and row 1 the kill
    /// rewards, both read from ActivityManage.m_NianShouSendData.
    /// </summary>
    void showActiveAward()
    {
        m_listPlayers.Clear();
        UIList.Element element = null;
        for (int index = 0; index < 2;index++ )
        {                     
            element = m_listPlayers.AddLine(2, false, true);
            List<UIIcon> arrIcon = setItemIcon(element);
            List<UIText> arrIconNum = setItemIconNum(element);
            List<OneReward> rewardList = new List<OneReward>();
            UIText text_des = element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text) as UIText;
            if(index == 0)
            {
                rewardList = ActivityManage.m_NianShouSendData.BattleReward;
                text_des.SetText(string.Format(StringManager.GetString("NIAN_SHOU_4")));               
            }
            else if(index == 1)
            {
                rewardList = ActivityManage.m_NianShouSendData.KillReward;
                text_des.SetText(string.Format(StringManager.GetString("NIAN_SHOU_5")));
            }
            // Reward i goes into icon slot i; a reward whose item cannot be resolved leaves its
            // slot hidden, which leaves a gap in the row.
            for (int i = 0; i < rewardList.Count; i++)
            {
                uint rewardType = rewardList[i].RewardType;
                uint defineid = rewardList[i].defineid;
                uint count = rewardList[i].count;
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineid);
                if(rewardItem!=null)
                { 
                    arrIcon[i].LoadItem(rewardItem);
                    // rewardItem is declared inside the loop body, so each delegate captures its
                    // own item and each icon opens the info for its own reward.
                    arrIcon[i].m_pCallBack = delegate
                    {
                        showAwardsInfo(rewardItem);
                    };
                    arrIconNum[i].SetText("X" + count);
                    arrIcon[i].SetVisible(true);
                    arrIconNum[i].SetVisible(true);
                }
            }
        }      
        m_listPlayers.AdjustSize();        
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Fills the header with the player's rank and a stage value, then adds one template 0 row per
    /// entry in m_SortList, in list order.
    /// </summary>
    void showRankList()
    {
        UIList.Element element = null;
        UIIcon icon = null;
        UIText text = null;

        //排名和前X名
        UIText text_cur_rank = m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text) as UIText;
        UIText text_next_rank = m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text) as UIText;       
     
        // A rank of 0 skips the header update, so the two rank texts keep whatever they showed
        // before.
        if (ActivityManage.m_NianShouSort.rank != 0)
        {
            uint stage = 0;
            // Takes the entry before the first threshold that is greater than the rank. With
            // thresholds 1, 10, 50 and rank 7, the first greater entry is 10, so stage is 1. If no
            // threshold is greater, stage stays 0.
            for (int i = 0; i < m_listStage.Count;i++ )
            {
                if (ActivityManage.m_NianShouSort.rank < m_listStage[i])
                {
                    stage = m_listStage[i - 1];
                    break;
                }
            }
            text_cur_rank.SetText(string.Format(StringManager.GetString("NIAN_SHOU_12"), ActivityManage.m_NianShouSort.rank));
            text_next_rank.SetText(string.Format(StringManager.GetString("NIAN_SHOU_13"), stage));
        }

        // The empty-list notice tracks m_SortList, not the sort data that the rank header reads.
        if (m_SortList.Count == 0)
            m_uiPanel.SetObjectVisible("txt_NoOne", true);
        else
            m_uiPanel.SetObjectVisible("txt_NoOne", false);

        m_listPlayers.Clear();
        for (int i = 0; i < m_SortList.Count; i++)
        {
            SortData data = m_SortList[i];
            element = m_listPlayers.AddLine(0);

            element.m_Collection.SetCallBack("btn_info", OnClickView);
            // Stores the player id on the row so that OnClickView can read it back from the
            // selected element.
            element.m_UserData = data.playerid;

            icon = element.m_Collection.GetObject("icon_partner",UIObject.UIObjectType.Icon) as UIIcon;
            icon.Load(data.icon.ToString(), (data.color), Item.ItemType.Partner);

            text = element.m_Collection.GetObject("txt_name",UIObject.UIObjectType.Text) as UIText;
            text.SetText(GameCommon.GetQualityColor(data.name, (data.color)));
            
            text = element.m_Collection.GetObject("txt_level",UIObject.UIObjectType.Text) as UIText;
            text.SetText(data.level.ToString());
            text = element.m_Collection.GetObject("txt_rank",UIObject.UIObjectType.Text) as UIText;
            if (text != null)
            {
                UIImage rank_img = element.m_Collection.GetObject("image_rank", UIObject.UIObjectType.Image) as UIImage;
                if (rank_img != null)
                {
                    // Rows 1 to 3 show a medal image from rank_01 to rank_03 instead of a number;
                    // from row 4 on the image is hidden and the text shows the row position, which
                    // is used as the rank.
                    rank_img.Load("rank_0" + (i + 1), false);
                    rank_img.SetVisible((i < 3));
                }

                if (i < 3)
                    text.SetVisible(false);
                else
                    text.SetText((i + 1).ToString());
            }
            UIText text_vip = element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text) as UIText;
            if (text_vip != null)
            {
                text_vip.SetText(data.vip.ToString());
            }
            text = element.m_Collection.GetObject("txt_atk",UIObject.UIObjectType.Text) as UIText;
            text.SetText(data.power.ToString());

            text = element.m_Collection.GetObject("txt_reward1",UIObject.UIObjectType.Text) as UIText;
            string strWan = string.Format(StringManager.GetString("WAN"));
            uint hurt = data.value;
            text.SetText(data.value.ToString());
            // Values above 1,000,000 are shown in units of 10,000 with the localized WAN suffix,
            // using integer division. For example 2,345,678 becomes 234 plus the suffix, while
            // exactly 1,000,000 is shown in full.
            if (data.value > 1000000)
            {
                hurt  = data.value / 10000;
                text.SetText(hurt.ToString() + strWan);
            }
        }
        m_listPlayers.AdjustSize();
    }

    /// <summary>
    /// Lists one template 1 row for each reward band in NianShouConfig and highlights the band that
    /// holds the local player's position.
    /// </summary>
    void ShowRewardList()
    {        
        uint MyRank = 0;
        // MyRank is the 1-based position of the local player's guid in the sort list, or 0 if it
        // is not found; with duplicates the last match wins.
        for (int i = 0; i < ActivityManage.m_NianShouSort.sortlist.Count; i++)
        {
            if (ActivityManage.m_NianShouSort.sortlist[i].playerid == RoleInfo.m_strGuid)
            {
                MyRank = (uint)(i + 1);
            }
        }
        m_listPlayers.Clear();
        for (int i = 0; i < NianShouConfig.m_listNianShouReward.Count; i++)
        {
            NianShouConfig.NianShouReward config = NianShouConfig.m_listNianShouReward[i];
            if (config != null)
            {
                UIList.Element element = m_listPlayers.AddLine(1);
                UIImage imgRBg = element.m_Collection.GetObject("img_rank_bg", UIObject.UIObjectType.Image) as UIImage;
                UIImage imgR = element.m_Collection.GetObject("img_rank", UIObject.UIObjectType.Image) as UIImage;
                UIText textRank = element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text) as UIText;
                UIText textReward0 = element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text) as UIText;
                UIText textReward1 = element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text) as UIText;
                UIIcon icoReward0 = element.m_Collection.GetObject("icon_reward0", UIObject.UIObjectType.Icon) as UIIcon;
                UIIcon icoReward1 = element.m_Collection.GetObject("icon_reward1", UIObject.UIObjectType.Icon) as UIIcon;
                UIIcon icoReward2 = element.m_Collection.GetObject("icon_reward2", UIObject.UIObjectType.Icon) as UIIcon;
                UIIcon icoReward3 = element.m_Collection.GetObject("icon_reward3", UIObject.UIObjectType.Icon) as UIIcon;
                // txtcount0 and txtcount1 look up the same widgets as textReward0 and textReward1,
                // so the count labels and the reward texts are the same objects.
                UIText txtcount0 = element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text) as UIText;
                UIText txtcount1 = element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text) as UIText;
                UIText txtcount2 = element.m_Collection.GetObject("txt_reward2", UIObject.UIObjectType.Text) as UIText;
                UIText txtcount3 = element.m_Collection.GetObject("txt_reward3", UIObject.UIObjectType.Text) as UIText;
                List<UIIcon> listIcon = new List<UIIcon>();
                listIcon.Add(icoReward0); listIcon.Add(icoReward1); listIcon.Add(icoReward2); listIcon.Add(icoReward3);
                List<UIText> listCount = new List<UIText>();
                listCount.Add(txtcount0); listCount.Add(txtcount1); listCount.Add(txtcount2); listCount.Add(txtcount3);
                // Hides all four reward slots first; the loop further down shows only as many as
                // the band's reward strings fill.
                for (int j = 0; j < listIcon.Count; j++ )
                {
                    listIcon[j].SetVisible(false); 
                    listCount[j].SetVisible(false);
                }

                string rankStr = "";
                // The first three bands get fixed medal and background images and an empty rank
                // label, so the highlight for the player's own band applies only to the fourth
                // band and below.
                if (i == 0)
                {
                    imgR.Load("rank_01", false);
                    imgRBg.Load("paihangdi01", false);
                }
                else if (i == 1)
                {
                    imgR.Load("rank_02", false);
                    imgRBg.Load("paihangdi02", false);
                }
                else if (i == 2)
                {
                    imgR.Load("rank_03", false);
                    imgRBg.Load("paihangdi03", false);
                }
                else
                {
                    imgR.SetVisible(false);
                    imgRBg.Load("paihangdi05", false);
                    // A band with equal start and end shows one rank. Otherwise it shows the
                    // range, for example start 4 and end 10 gives "4-10", placed into the same
                    // format string.
                    if (config.m_unStartIndex == config.m_unEndIndex)
                    {
                        if (config.m_unStartIndex == MyRank)
                        {
                             imgRBg.Load("paihangdi04", false);
                        }
                        rankStr = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), config.m_unStartIndex);
                    }
                    else
                    {
                        if (config.m_unStartIndex <= MyRank && MyRank <= config.m_unEndIndex)
                        {
                            imgRBg.Load("paihangdi04", false);
                        }                        
                        rankStr = config.m_unStartIndex + "-" + config.m_unEndIndex;
                        rankStr = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), rankStr);
                    }
                }
                textRank.SetText(rankStr);
                // Each reward string holds type, item id and count separated by '-', for example
                // "3-1001-5" gives type 3, item 1001 and the label "x5". Convert.ToUInt32 throws
                // if a part is not numeric.
                for (int j = 0; j < config.m_strReward.Length; j++)
                {
                    string[] strs = config.m_strReward[j].Split('-');
                    uint rewardType = Convert.ToUInt32(strs[0]);
                    uint index = Convert.ToUInt32(strs[1]);
                    uint count = Convert.ToUInt32(strs[2]);

                    Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, index);
                    // Unlike showActiveAward, this loop does not check rewardItem for null before
                    // loading the icon.
                    listIcon[j].LoadItem(rewardItem);
                    listIcon[j].m_pCallBack = delegate
                    {
                        showAwardsInfo(rewardItem);
                    };
                    listCount[j].SetText("x" + count);
                    listIcon[j].SetVisible(true);
                    listCount[j].SetVisible(true);
                }
            }
        }
        m_listPlayers.AdjustSize();
    }
    /// <summary>
    /// Relies on the selected row carrying the player id string set in showRankList; only ranking
    /// rows bind btn_info to this handler.
    /// </summary>
    void OnClickView()
    {
        string guid = (string)m_listPlayers.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(guid);
    }

    /// <summary>
    /// Closes the panel through the same static Close call as the close button.
    /// </summary>
    void OnBtnPaihang()
    {
        IGameUI<ActivityNianshouRank>.Close();
    }

    internal override void OnUpdate ()
    {
    }

    void OnButtonClose()
    {
        IGameUI<ActivityNianshouRank>.Close();
    }

    /// <summary>
    /// Releases the panel built in OnCreate; no widget field may be used after this.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
