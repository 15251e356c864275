/*
 * Shows a world-boss ranking window with five selectable tabs: the first four draw a ranked player
 * list for keys 1 to 4, and the fifth draws reward rows. SetShowType sets the ranking type,
 * empties the cache and requests list 1. getRankInfo stores each received list by its key in
 * m_rankData and redraws. Tab clicks reuse a cached list or send a request, so a cached list is
 * not requested again until SetShowType clears it. Both views fill the own-rank texts from the
 * first entry of AnimalsWorldBossManage.m_myinfoexlist, and each redraw clears m_listPlayers
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class UIAnimalsWorldBossRank : IGameUI<UIAnimalsWorldBossRank>
{
    UIPanel m_uiPanel = null;
    UIList m_listPlayers = null;
	
	/// <summary>
	/// Ranking type used in requests and to choose which rank fields, reward strings and format
	/// strings are shown; replaced by SetShowType.
	/// </summary>
	private WORLDBOSSRANK m_type = WORLDBOSSRANK.WORLDBOSSRANK_NOMAL;
	private UIText m_title = null;
	private UIText m_tips = null;
	
    /// <summary>
    /// Index i pairs tab icon btn_i with highlight frame kuang_i; index 4 is the awards tab.
    /// </summary>
    private UIIcon[] m_zhenYing = new UIIcon[5];
    private UIImage[] m_kuang = new UIImage[5];
	
    private UIText m_nothing_tips = null;
    /// <summary>
    /// Indices 0 and 2 hold label texts and 1 and 3 the matching values, as filled by ShowRankByZY
    /// and ShowAwards.
    /// </summary>
    private UIText[] m_rankText = new UIText[4] ;

    /// <summary>
    /// Selected tab as a 1-based number: 1 to 4 pick a ranked list, 5 the awards view, and 0 means
    /// nothing selected yet. The highlighted frame is kuang at m_zy - 1.
    /// </summary>
    private int m_zy = 0;
    
    /// <summary>
    /// Received ranking lists keyed by the boxed int m_zy; a missing key reads back as null, which
    /// BtnOnClick takes as the cue to send a request.
    /// </summary>
    private Hashtable m_rankData = new Hashtable();
        
    // 创建界面
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiworldbossrank.xml");
        
		UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }
        
		m_title = m_uiPanel.GetObject("txt_title",UIObject.UIObjectType.Text) as UIText;
	    m_tips = m_uiPanel.GetObject("txt_tips",UIObject.UIObjectType.Text) as UIText;
        
        m_nothing_tips =  m_uiPanel.GetObject("nothing_tips", UIObject.UIObjectType.Text) as UIText;
        // Stays hidden until a drawn list turns out missing or empty.
        m_nothing_tips.SetVisible(false);

        String str = "";

        for(int i = 0;i < 5;++i)
        {
            str = "btn_" + i;
            m_zhenYing[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Icon) as UIIcon;
            str = "kuang_" +i;
            m_kuang[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Image) as UIImage;
            // Copy of i for the closures: the for variable is shared across iterations, so
            // capturing i directly would make every tab report its final value 5.
            int idx = i;
            m_kuang[i].m_pCallBack = delegate()
            {
                BtnOnClick(idx);
            };
            m_zhenYing[i].m_pCallBack = delegate()
            {
                BtnOnClick(idx);
            };
            // Frames stay hidden until a tab is drawn and its frame is highlighted.
            m_kuang[i].SetVisible(false);
        }
        m_rankText[0] = m_uiPanel.GetObject("my_ranktips0", UIObject.UIObjectType.Text) as UIText;
        m_rankText[1] = m_uiPanel.GetObject("my_rank0", UIObject.UIObjectType.Text) as UIText;
        m_rankText[2] = m_uiPanel.GetObject("my_ranktips1", UIObject.UIObjectType.Text) as UIText;
        m_rankText[3] = m_uiPanel.GetObject("my_rank1", UIObject.UIObjectType.Text) as UIText;
        m_listPlayers = m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List) as UIList;
    }

    // 销毁界面
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
	
    internal override void OnUpdate()
    {
        
    }
	
    private void OnClickClose()
    {
        Close();
    }

    void BtnOnClick(int idx)
    {
        // Clicking the tab already shown does nothing, so there is neither a redraw nor a repeated
        // request.
        if(m_zy == (idx + 1))
        {
            return;
        }
        m_zy = idx + 1;
        // idx 4 (m_zy 5) is the awards tab; it draws from local manager data and sends no request.
        if(idx == 4)
        {
            ShowAwards();
        }
        else
        {
            List<The_MBossRankOne> m_rank = (List<The_MBossRankOne>)m_rankData[m_zy];
            if(m_rank == null)
            {
                // No list is cached for this key yet, so a request is sent and nothing is drawn
                // here; rows appear only when getRankInfo stores a result and calls ShowRankByZY.
                AnimalsWorldBossManage.getBossRankInfo((uint)m_type,m_zy);
            }
            else
            {
                ShowRankByZY();
            }
        }
    }

    /// <summary>
    /// Sets the ranking type, clears the cached lists of the old type and always asks for camp 1
    /// first.
    /// </summary>
    internal void SetShowType(WORLDBOSSRANK type)
    {
        m_type = type;
        // Cached lists belong to the previous type, so they are dropped before the new request;
        // otherwise a tab could show the other type's list.
        m_rankData.Clear();
        if(m_type == WORLDBOSSRANK.WORLDBOSSRANK_HURT)
        {
            m_title.SetText("#cfea700" + StringManager.GetString("WORLDBOSS_5"));
        }
        else
        {
            m_title.SetText("#cfea700" + StringManager.GetString("WORLDBOSS_4"));
        }
        int zy = 1;
        AnimalsWorldBossManage.getBossRankInfo((uint)m_type,zy);
    }
    internal void getRankInfo(SC_MBossGetRankRet resultData)
    {
        List<The_MBossRankOne> rank = new List<The_MBossRankOne>();
        rank.AddRange(resultData.ranklist);
        // The selection follows the result's key, so a result for key 3 selects and highlights tab
        // 3 regardless of which tab was clicked last.
        m_zy = resultData.zy;
        // Storing the list under its key lets later clicks on that tab draw it from the cache in
        // BtnOnClick.
        m_rankData[m_zy] = resultData.ranklist;
        ShowRankByZY();
    }

    void ShowAwards()
    {
        // Only the frame whose 1-based number equals m_zy is shown; for m_zy 5 that is kuang_4.
        for (int i = 0;i < 5;++i)
        {
            if(i + 1 == m_zy)
            {
                m_kuang[i].SetVisible(true);
            }
            else
            {
                m_kuang[i].SetVisible(false);
            }
        }

        // The tips text changes only when the awards tab is selected, which holds whenever this is
        // reached from BtnOnClick.
        if(m_zy == 5)
        {
            m_tips.SetText(StringManager.GetString("WORLDBOSS_19"));
        }
        m_nothing_tips.SetVisible(false);
        m_rankText[0].SetText(StringManager.GetString("WORLDBOSS_20"));
        m_rankText[2].SetText("");
        m_rankText[2].SetText("");
        m_rankText[3].SetText("");
        m_rankText[3].SetText("");
        // With no entry for the player, the rank value falls back to placeholder text and the
        // ranking type is not consulted.
        if(AnimalsWorldBossManage.m_myinfoexlist.Count < 1)
        {
            m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
        }
        else if(m_type == WORLDBOSSRANK.WORLDBOSSRANK_HURT)
        {
            // The list is known not to be empty here. A rank below 1 means unranked and shows a
            // placeholder text.
            if(AnimalsWorldBossManage.m_myinfoexlist[0].shrank < 1)
            {
                m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
            else
            {
                m_rankText[1].SetText(AnimalsWorldBossManage.m_myinfoexlist[0].shrank.ToString());
            }
        }
        else
        {
            // Types other than HURT use ryrank; as with shrank, a value below 1 shows the
            // placeholder, so 0 shows the text and 7 shows "7".
            if(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank < 1)
            {
                m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            }
            else
            {
                m_rankText[1].SetText(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank.ToString());
            }
        }
        // Rows are rebuilt from scratch, so rows left by the previous tab disappear.
        m_listPlayers.Clear();
        UIList.Element pItem = null;
        int count = AnimalsWorldBossManage.m_WorldBossAwardsInfo.Count;
        String istr = "";

        for(int i = 0; i < count; ++i)
        {
            WorldBossAwardsInfo itemData = AnimalsWorldBossManage.m_WorldBossAwardsInfo[i];
            // A null row, or an empty reward string for the current type, stops drawing at once
            // and leaves only the rows added so far.
            if(itemData == null)
            {
                return;
            }
            if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_RONGYU)
            {
                if (itemData.m_rongYuAwardsItem.Length < 1)
                {
                    return;
                }
            }
            else if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_HURT)
            {
                if (itemData.m_shangHaiAwardsItem.Length < 1)
                {
                    return;
                }
            }

            // Rows 0 to 2 use template 2 with a medal image chosen by position; later rows use
            // template 3 and show the 1-based place, so i = 3 shows "4".
            if (i < 3)
            {
                pItem = m_listPlayers.AddLine(2, false, true);
                istr = "level_image";
                UIImage imagelevel = (UIImage)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Image);
                if (imagelevel != null)
                {
                    if (i == 0)
                    {
                        imagelevel.Load("mingrentang_one", false);
                    }
                    else if (i == 1)
                    {
                        imagelevel.Load("mingrentang_two", false);
                    }
                    else
                    {
                        imagelevel.Load("mingrentang_three", false);
                    }
                }
            }
            else
            {
                pItem = m_listPlayers.AddLine(3, false, true);
                istr = "paihang";
                UIText stext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                if(stext != null)
                {
                    stext.SetText((i+1).ToString());
                }
            }
            UIIcon iconData = (UIIcon)pItem.m_Collection.GetObject("icon_0", UIObject.UIObjectType.Icon);
            UIIcon iconData_1 = (UIIcon)pItem.m_Collection.GetObject("icon_1", UIObject.UIObjectType.Icon);

            UIText stextData = (UIText)pItem.m_Collection.GetObject("num_0", UIObject.UIObjectType.Text);
            UIText stextData_1 = (UIText)pItem.m_Collection.GetObject("num_1", UIObject.UIObjectType.Text);
            // Both icons start hidden, and each is shown only if a matching reward entry resolves
            // to a config.
            iconData.SetVisible(false);
            iconData_1.SetVisible(false);
            string rewardStr = "";
            // Types other than these two leave rewardStr empty; Split then yields one empty entry
            // with fewer than three parts, so the row shows no icons.
            if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_RONGYU)
            {
                rewardStr = itemData.m_rongYuAwardsItem;
            }
            else if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_HURT)
            {
                rewardStr = itemData.m_shangHaiAwardsItem;
            }

            string[] items = { };
            // The reward string holds ';'-separated entries of the form type-id-count, so "1-20-3"
            // gives type 1, id 20 and count 3. Entries with fewer than three parts are skipped,
            // and a non-numeric part makes Convert.ToUInt32 throw.
            items = rewardStr.Split(new char[] { ';' });
            for (int item = 0; item < items.Length; ++item)
            {
                string subItem = items[item];
                string[] nums = subItem.Split(new char[] { '-' });
                if (nums.Length >= 3)
                {
                    uint id = Convert.ToUInt32(nums[1]);
                    uint count1 = Convert.ToUInt32(nums[2]);
                    uint type = Convert.ToUInt32(nums[0]);
                    Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    if (rewardItem != null)
                    {
                        // Entry 0 fills icon_0, and every later entry writes icon_1, so with three
                        // entries the third replaces the second.
                        if(item == 0)
                        {
                            // rewardItem is a fresh local for each entry, so each icon's click
                            // shows the config that icon was loaded with.
                            iconData.m_pCallBack = delegate()
                            {
                                showAwardsIcon(rewardItem);
                            };
                            iconData.LoadItem(rewardItem, true);
                            istr = "X" + GameCommon.changeWan(count1, 100);
                            stextData.SetText(istr);
                            iconData.SetVisible(true);
                        }
                        else
                        {
                            iconData_1.m_pCallBack = delegate()
                            {
                                showAwardsIcon(rewardItem);
                            };
                            iconData_1.LoadItem(rewardItem, true);
                            istr = "X" + GameCommon.changeWan(count1, 100);
                            stextData_1.SetText(istr);
                            iconData_1.SetVisible(true);
                        }
                    }

                }
                
            }

        }
        // Resizes the list once after every reward row has been added.
        m_listPlayers.AdjustSize();
    }

    void showAwardsIcon(Item.Config rewardItem)
    {
        UIItemInfo.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }

    void ShowRankByZY()
    {
        for (int i = 0;i < 5;++i)
        {
            if(i + 1 == m_zy)
            {
                m_kuang[i].SetVisible(true);
            }
            else
            {
                m_kuang[i].SetVisible(false);
            }
        }
        
        // The tab label comes from the string key UNION_ followed by m_zy, so the second tab uses
        // UNION_2. It is then placed into format WORLDBOSS_12 together with the fixed number 300.
        string usestr = StringManager.GetString("UNION_" + m_zy);
        string geshi = Convert.ToString(StringManager.GetString("WORLDBOSS_12"));
        string str = string.Format(geshi, usestr, 300);
        m_tips.SetText(str);
        m_rankText[0].SetText(StringManager.GetString("WORLDBOSS_20"));
        if(AnimalsWorldBossManage.m_myinfoexlist.Count > 0)
        {
            // HURT shows the player's shvalue and shrank; any other type shows ryvalue and ryrank.
            // In both cases a rank below 1 shows placeholder text.
            if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_HURT)
            {
                m_rankText[2].SetText(StringManager.GetString("WORLDBOSS_22"));
                m_rankText[3].SetText(GameCommon.changeWan(AnimalsWorldBossManage.m_myinfoexlist[0].shvalue, 100).ToString());
                if(AnimalsWorldBossManage.m_myinfoexlist[0].shrank < 1)
                {
                    m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
                }
                else
                {
                    m_rankText[1].SetText(AnimalsWorldBossManage.m_myinfoexlist[0].shrank.ToString());
                }
            }
            else
            {
                m_rankText[2].SetText(StringManager.GetString("WORLDBOSS_21"));
                m_rankText[3].SetText(GameCommon.changeWan(AnimalsWorldBossManage.m_myinfoexlist[0].ryvalue, 100).ToString());
                if(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank < 1)
                {
                    m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
                }
                else
                {
                    m_rankText[1].SetText(AnimalsWorldBossManage.m_myinfoexlist[0].ryrank.ToString());
                }
            }
        }
        else
        {
            // Without an entry for the player, only the rank value is set, and it gets the
            // placeholder.
            m_rankText[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
        }
        m_listPlayers.Clear();

        String istr = "";
        // null means no result has been stored for this key, for example after SetShowType cleared
        // the cache; both null and an empty list show nothing_tips instead of rows.
        List<The_MBossRankOne> m_rank = (List<The_MBossRankOne>)m_rankData[m_zy];
        if( m_rank != null  )
        {
            if(  m_rank.Count > 0 )
            {
                UIList.Element pItem = null;
                for (int i = 0;i < m_rank.Count;i++)
                {
                    // Same split as the awards view but with templates 0 and 1: medals for places
                    // 1 to 3, and a number from place 4 on.
                    if(i < 3)
                    {
                        pItem = m_listPlayers.AddLine(0, false, true);
                        istr = "level_image";
                        UIImage imagelevel = (UIImage)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Image);
                        if (imagelevel != null)
                        {
                            if(i==0){
                                imagelevel.Load("mingrentang_one", false);
                            }else if(i==1){
                                imagelevel.Load("mingrentang_two", false);
                            }else{
                                imagelevel.Load("mingrentang_three", false);
                            }
                        }
                    }
                    else
                    {
                        pItem = m_listPlayers.AddLine(1, false, true);
                        istr = "paihang";
                        UIText stext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                        if(stext != null)
                        {
                            stext.SetText((i+1).ToString());
                        }
                    }
                    istr = "name";
                    UIText ptext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                    if (ptext != null)
                    {
                        // The name is prefixed with the quality colour markup for the entry's
                        // color value.
                        ptext.SetText(GameCommon.GetQualityColor(m_rank[i].color) + m_rank[i].name);
                    }
                    
                    istr = "icon";
                    UIIcon iconData = (UIIcon)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Icon);
                    if(iconData != null)
                    {
                        iconData.Load(m_rank[i].icon.ToString(),m_rank[i].color, Item.ItemType.Partner, 0);
                    }
                    
                    istr = "data";
                    ptext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                    if (ptext != null)
                    {
                        istr = "#c00ffff" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(m_rank[i].zdl, 100);
                        ptext.SetText(istr);
                    }

                    istr = "juntuan";
                    ptext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                    if (ptext != null)
                    {
                        // An empty faction string shows the HALLOFFAME_8 text in place of a
                        // faction name.
                        if(m_rank[i].faction.Length > 0){
                            istr = "#c00ffff" + StringManager.GetString("JUNTUAN") + ":#C " + m_rank[i].faction;
                        }else{
                            istr = "#c00ffff" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("HALLOFFAME_8");
                        }
                        ptext.SetText(istr);
                    }
                    
                    istr = "data2";
                    ptext = (UIText)pItem.m_Collection.GetObject(istr, UIObject.UIObjectType.Text);
                    if (ptext != null)
                    {
                        // RONGYU formats the value with WORLDBOSS_13, and every other type uses
                        // WORLDBOSS_14.
                        if (m_type == WORLDBOSSRANK.WORLDBOSSRANK_RONGYU)
                        {
                            istr = string.Format(StringManager.GetString("WORLDBOSS_13"),GameCommon.changeWan(m_rank[i].value, 100));
                        }
                        else
                        {
                            istr = string.Format(StringManager.GetString("WORLDBOSS_14"),GameCommon.changeWan(m_rank[i].value, 100));
                        }
                        ptext.SetText(istr);
                    }

                }
                m_listPlayers.AdjustSize();
                m_nothing_tips.SetVisible(false);
            }
            else
            {
                m_nothing_tips.SetVisible(true);
            }

        }
        else
        {
            m_nothing_tips.SetVisible(true);
        }
        
    }
}
