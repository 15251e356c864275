/*
 * Shows a ranking panel for an activity with two views, one for players on this server and one
 * across servers, both filled from rank lists kept in ActivityManage. OnCreate loads the panel
 * layout, wires the close button and the tab buttons, then opens the this-server view. Each tab
 * handler sets the tab button states, makes the reward and rank labels visible and calls its fill
 * method. The fill method writes the player's own rank, clears the shared player list and adds one
 * row per entry: portrait, name, level, rank badge, VIP level, score, up to three reward icons
 * and, for the cross-server view only, a server name. A row's info button opens that player's
 * formation, and a reward icon opens an item info layer.
 */
using System;
using System.Collections.Generic;

class ActivityDaLeTouJifenRank : IGameUI<ActivityDaLeTouJifenRank>
{
    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy; every control lookup in this class goes
    /// through it, so no other method works before OnCreate has run.
    /// </summary>
    UIPanel m_uiPanel = null;
    List<SortData> m_SortList = null;
    /// <summary>
    /// Shared by both views: each fill method clears it before adding rows, so switching tabs
    /// replaces the rows instead of appending to them.
    /// </summary>
    UIList m_listPlayers = null;
    /// <summary>
    /// All three tab buttons are kept so that each tab handler can set the state of every tab, not
    /// just the one that was clicked.
    /// </summary>
    UIButton m_btnTab0=null;
    UIButton m_btnTab1=null;
    UIButton m_btnTab2=null;
    UIText m_txtRankTips =null;
    List<uint> m_listStage = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityDaLeTouJifenRank.xml");
        UIButton btnClose = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        // The close button calls OnButtonClose through an anonymous delegate stored on the button
        // itself rather than through SetCallBack.
        btnClose.m_pCallBack = delegate() { OnButtonClose(); };
        m_listPlayers = m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List) as UIList;
        m_btnTab0 = m_uiPanel.GetObject("btn_tab0", UIObject.UIObjectType.Button) as UIButton;
        m_btnTab1 = m_uiPanel.GetObject("btn_tab1", UIObject.UIObjectType.Button) as UIButton;
        m_btnTab2 = m_uiPanel.GetObject("btn_tab2", UIObject.UIObjectType.Button) as UIButton;
        m_txtRankTips = m_uiPanel.GetObject("txt_rank_tips", UIObject.UIObjectType.Text) as UIText;
        m_uiPanel.SetCallBack("btn_tab0", OnClickTab0);
        m_uiPanel.SetCallBack("btn_tab2", OnClickTab2);
        // Called last because OnClickTab0 uses the tab buttons, the tips text and the player list,
        // which are only assigned by the lookups above.
        OnClickTab0();
    }

    internal void setRedImg(UIImage red_Img)
    {
      
    }
    //本服         
    void OnClickTab0()
    {
        // The clicked tab gets state 2 and the other two get state 0; OnClickTab2 uses the same
        // pattern with tab 2 as the selected one.
        m_btnTab0.SetState(2);
        m_btnTab1.SetState(0);
        m_btnTab2.SetState(0);
        // The tips text is emptied on every tab switch, so nothing from the previous view stays on
        // screen.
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
        showBenFuRank();
    }
    void ShowRewardList()
    {
    }

    //跨服
    void OnClickTab2()
    {
        m_btnTab0.SetState(0);
        m_btnTab1.SetState(0);
        m_btnTab2.SetState(2);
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
        showKuaFuRank();
    }



    /// <summary>
    /// Looks up the six controls icon_Award_1 to icon_Award_6 in a row, in that order, so index 0
    /// holds icon_Award_1. It hides all six before returning them, so the caller starts from blank
    /// slots.
    /// </summary>
    List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon itemIcon1 = element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon itemIcon2 = element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon itemIcon3 = element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon itemIcon4 = element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon itemIcon5 = element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon) as UIIcon;
        UIIcon itemIcon6 = element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon) as UIIcon;
        List<UIIcon> list = new List<UIIcon>();
        list.Add(itemIcon1);
        list.Add(itemIcon2);
        list.Add(itemIcon3);
        list.Add(itemIcon4);
        list.Add(itemIcon5);
        list.Add(itemIcon6);
        for (int i = 0; i < 6; i++)
        {
            list[i].SetVisible(false);
        }
        return list;
    }

   

	/// <summary>
	/// Works like setItemIcon, but for the six count labels text_Icon_Num_1 to text_Icon_Num_6.
	/// They are returned hidden, in the same index order as the icons.
	/// </summary>
	List<UIText> setItemIconNum(UIList.Element element )
	{
        UIText iconNumText1 = element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text) as UIText;
        UIText iconNumText2 = element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text) as UIText;
        UIText iconNumText3 = element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text) as UIText;
        UIText iconNumText4 = element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text) as UIText;
        UIText iconNumText5 = element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text) as UIText;
        UIText iconNumText6 = element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text) as UIText;
        List<UIText> list = new List<UIText>();
        list.Add(iconNumText1);
        list.Add(iconNumText2);
        list.Add(iconNumText3);
        list.Add(iconNumText4);
        list.Add(iconNumText5);
        list.Add(iconNumText6);
        for (int i = 0; i < 6; i++)
	    {
            list[i].SetVisible(false);
	    }
        return list;
	}
    /// <summary>
    /// Fills the list from ActivityManage.m_DaLTouKuafuRankShow in list order. The row index i, not
    /// any field of the entry, decides the rank that is displayed.
    /// </summary>
    void showKuaFuRank()
    {
        UIList.Element element = null;
        UIIcon icon = null;
        UIText text = null;


        SupperLottoRank data =null;


        UIText curRankText = m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text) as UIText;
        UIText nextRank = m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text) as UIText;
      
        // A cross-server rank of zero uses the DALETOU_3 string with no argument. Any other value
        // is passed as the format argument of DALETOU_2.
        if (ActivityManage.m_DaLeTouData.MyKFRank == 0)
        {
            curRankText.SetText(string.Format(StringManager.GetString("DALETOU_3")));
        }
        else
        {
            curRankText.SetText(string.Format(StringManager.GetString("DALETOU_2"), ActivityManage.m_DaLeTouData.MyKFRank));
        }
        // The empty-list label is shown only when there are no entries. The list is still cleared
        // below, so rows left over from the other view are removed even then.
        if (ActivityManage.m_DaLTouKuafuRankShow.Count == 0)
        {
            m_uiPanel.SetObjectVisible("txt_NoOne", true);
        }
        else
        {
            m_uiPanel.SetObjectVisible("txt_NoOne", false);
        }
        m_listPlayers.Clear();

        for (int i = 0; i < ActivityManage.m_DaLTouKuafuRankShow.Count; i++)
        {
            data = ActivityManage.m_DaLTouKuafuRankShow[i];
            element = m_listPlayers.AddLine(0);

            // The row's info button is wired to OnClickView. The player id stored in m_UserData on
            // the next line is what OnClickView reads back as a string.
            element.m_Collection.SetCallBack("btn_info",OnClickView);
            element.m_UserData = data.playerId;

            icon = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            // The numeric icon id is turned into a string and loaded as a partner icon in the
            // entry's color, which also tints the name below.
            icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner, 0);

            //名字
            text = (UIText)(element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text));
            text.SetText(GameCommon.GetQualityColor(data.name, data.color));

          

            //等级
            text = (UIText)(element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text));
            text.SetText(data.level.ToString());

            string color = "";
            if (data.playerId == RoleInfo.m_strGuid)
            {
                color = "#c00f02a";
            }


           

            //排名
            text = (UIText)(element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text));
            if (text != null)
            {
                UIImage image = (UIImage)(element.m_Collection.GetObject("image_rank",
                UIObject.UIObjectType.Image));
                if (image != null)
                {
                    // The badge image name comes from the row position: i = 0 gives "rank_01" and
                    // i = 2 gives "rank_03". Only the first three rows show the badge. From the
                    // fourth row on, i = 3 loads "rank_04" but hides it and shows the text "4"
                    // instead.
                    image.Load("rank_0" + (i + 1).ToString(), false);
                    image.SetVisible(i < 3);
                }
                if (i < 3)
                    text.SetVisible(false);
                else
                    text.SetText((i + 1).ToString());
            }

            //vip
            UIText textVip = (UIText)(element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text));
            // The VIP label is optional in the row layout, so it is only written when the lookup
            // finds it.
            if (textVip != null)
            {
                textVip.SetText(data.viplevel.ToString());
            }
            UIText textSpeed = (UIText)(element.m_Collection.GetObject("txt_atk", UIObject.UIObjectType.Text));
            // The txt_atk label shows the raw score, while txt_reward1 below shows the same score
            // in a shortened form when it is large.
            textSpeed.SetText(data.Jifen.ToString());
          

            //积分
            UIText txtReward1 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));
            string wanText = string.Format(StringManager.GetString("WAN"));
            uint newPow = data.Jifen;
            txtReward1.SetText(data.Jifen.ToString());
            // Only scores strictly above 1,000,000 are shortened by integer division. For example,
            // 2,345,678 becomes 234 followed by the WAN text, while exactly 1,000,000 is shown in
            // full.
            if(data.Jifen >1000000)
            {
                newPow = data.Jifen / 10000;
                txtReward1.SetText(newPow.ToString() + wanText);
            }

            List<UIIcon> listItemIcon = new List<UIIcon>();
           
            List<UIText> listItemIconNum = new List<UIText>();
            // Gathers three reward slots per row, named icon_Award0 to icon_Award2 and txt_Award0
            // to txt_Award2. The icon and its count label share the same index.
            for (int j = 0; j < 3; j++)
            {
                UIIcon itemIcon = element.m_Collection.GetObject("icon_Award" + j, UIObject.UIObjectType.Icon) as UIIcon;
                UIText iconNumText = element.m_Collection.GetObject("txt_Award" + j, UIObject.UIObjectType.Text) as UIText;

                listItemIcon.Add(itemIcon);
                listItemIconNum.Add(iconNumText);

            }

            // Reward k goes into slot k. When RewardManager returns no config for a reward, that
            // slot is left as the row layout had it, and the later rewards keep their own indexes.
            for (int k = 0; k < data.reward.Count; ++k)
            {

                UInt32 rewardType = data.reward[k].RewardType;
                UInt32 defineId = data.reward[k].defineid;
                UInt32 count = data.reward[k].count;
               

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineId);
                if (rewardItem != null)
                {
                   
                    listItemIcon[k].LoadItem(rewardItem);
                    // rewardItem is declared inside the loop body, so each delegate captures its
                    // own item, and clicking an icon shows the reward of that slot rather than the
                    // last one.
                    listItemIcon[k].m_pCallBack = delegate()
                    {
                        showAwardsInfo(rewardItem);
                    };
                    listItemIconNum[k].SetText("x" + count);
                }
            }
            UIText txt_ServerName = (UIText)(element.m_Collection.GetObject("txt_ServerName", UIObject.UIObjectType.Text));
            // Only the cross-server view fills in and shows the server name, which it looks up
            // from the entry's gsid.
            txt_ServerName.SetText(ServiceWarManager.GetServerName(data.gsid));
            txt_ServerName.SetVisible(true);
        }
        // Called once after every row has been added, so the list is resized to its final row
        // count.
        m_listPlayers.AdjustSize();  
    }
    void showAwardsInfo(Item.Config rewardItem)
    {
        // Opens the shared item info UI for the reward that was clicked.
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    //本服
    void showBenFuRank()
    {
        // Mirrors showKuaFuRank, but reads MyRank and m_DaLTouBenfuRankShow and hides the server
        // name label instead of filling it.
        UIList.Element element = null;
        UIIcon icon = null;
        UIText text = null;

      

        SupperLottoRank data = null;

        UIText curRank = m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text) as UIText;
        UIText nextRank = m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text) as UIText;


        //我的排名
        if (ActivityManage.m_DaLeTouData.MyRank == 0)
        {
            curRank.SetText(string.Format(StringManager.GetString("DALETOU_3")));
        }
        else
        {
            curRank.SetText(string.Format(StringManager.GetString("DALETOU_2"),ActivityManage.m_DaLeTouData.MyRank));
        }

        if (ActivityManage.m_DaLTouBenfuRankShow.Count == 0 )
        {
            m_uiPanel.SetObjectVisible("txt_NoOne", true);
        }
        else
        {
            m_uiPanel.SetObjectVisible("txt_NoOne", false);
        }
        m_listPlayers.Clear();

        for (int i = 0; i < ActivityManage.m_DaLTouBenfuRankShow.Count; i++)
        {
            data = ActivityManage.m_DaLTouBenfuRankShow[i];
            element = m_listPlayers.AddLine(0);

            element.m_Collection.SetCallBack("btn_info", OnClickView);
            element.m_UserData = data.playerId;

            icon = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner, 0);

            //名字
            text = (UIText)(element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text));
            text.SetText(GameCommon.GetQualityColor(data.name, data.color));



            //等级
            text = (UIText)(element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text));
            text.SetText(data.level.ToString());

            string color = "";
            if (data.playerId == RoleInfo.m_strGuid)
            {
                color = "#c00f02a";
            }




            //排名
            text = (UIText)(element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text));
            if (text != null)
            {
                UIImage image = (UIImage)(element.m_Collection.GetObject("image_rank",
                UIObject.UIObjectType.Image));
                if (image != null)
                {
                    image.Load("rank_0" + (i + 1).ToString(), false);
                    image.SetVisible(i < 3);
                }
                if (i < 3)
                    text.SetVisible(false);
                else
                    text.SetText((i + 1).ToString());
            }

            //vip
            UIText textVip = (UIText)(element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text));
            if (textVip != null)
            {
                textVip.SetText(data.viplevel.ToString());
            }
            UIText textSpeed = (UIText)(element.m_Collection.GetObject("txt_atk", UIObject.UIObjectType.Text));
            textSpeed.SetText(data.Jifen.ToString());


            //积分
            UIText txtReward1 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));
            string wanText = string.Format(StringManager.GetString("WAN"));
            uint newPow = data.Jifen;
            txtReward1.SetText(data.Jifen.ToString());
            if (data.Jifen > 1000000)
            {
                newPow = data.Jifen / 10000;
                txtReward1.SetText(newPow.ToString() + wanText);
            }

            List<UIIcon> listItemIcon = new List<UIIcon>();
           
            List<UIText> listItemIconNum = new List<UIText>();
            for (int j = 0; j < 3; j++)
            {
                UIIcon itemIcon = element.m_Collection.GetObject("icon_Award" + j, UIObject.UIObjectType.Icon) as UIIcon;
                UIText iconNumText = element.m_Collection.GetObject("txt_Award" + j, UIObject.UIObjectType.Text) as UIText;

                listItemIcon.Add(itemIcon);
                listItemIconNum.Add(iconNumText);

            }
           

            for (int k = 0; k < data.reward.Count; ++k)
            {

                UInt32 rewardType = data.reward[k].RewardType;
                UInt32 defineId = data.reward[k].defineid;
                UInt32 count = data.reward[k].count;
               

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineId);
                if (rewardItem != null)
                {
                   
                    listItemIcon[k].LoadItem(rewardItem);
                    listItemIcon[k].m_pCallBack = delegate()
                    {
                        showAwardsInfo(rewardItem);
                    };
                    listItemIconNum[k].SetText("x" + count);
                }
            }
            UIText txt_ServerName = (UIText)(element.m_Collection.GetObject("txt_ServerName", UIObject.UIObjectType.Text));
            // The row layout is shared with the cross-server view, so the server name is hidden
            // here to keep a value from that view from showing.
            txt_ServerName.SetVisible(false);
        }
        m_listPlayers.AdjustSize();
    }

    #region 列表回调函数及数据
    /// <summary>
    /// Reads the player id that the fill methods stored on the currently selected row and opens
    /// that player's formation.
    /// </summary>
    void OnClickView()
    {
        string playerID = (string)m_listPlayers.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(playerID);
    }
    /// <summary>
    /// Closes this panel through the same static Close call as OnButtonClose.
    /// </summary>
    void OnBtnPaihang()
    {
        IGameUI<ActivityDaLeTouJifenRank>.Close();
    }
    #endregion
    internal override void OnUpdate()
    {
   
    }
  
    void OnButtonClose()
    {
        IGameUI<ActivityDaLeTouJifenRank>.Close();
    }
    protected override void OnDestroy()
    {
        // Releases the panel created in OnCreate, which takes its child controls and row callbacks
        // with it.
        m_uiPanel.Destroy();
    }
}
