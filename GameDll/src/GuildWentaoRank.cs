/*
 * Shows a guild ranking window with two tabs: a rival list built from a SC_WenWuBoss_GetSort
 * message, and a reward table built from GuildHappyGuConfig.m_RankRewardData. OnCreate builds the
 * panel and wires both tab buttons to ShowRank. Callers also use ShowRank to pass in a fresh
 * message. ShowRank keeps the current tab and the last non-null message in fields, so switching
 * tabs later reuses that message. Reward rows turn config strings into item icons through
 * getRewardItemAndSetNum, and clicking an icon opens the shared item-info window.
 */
using System.Collections.Generic;
using System;

internal class GuildWentaoRank : IGameUI<GuildWentaoRank>
{
    /// <summary>
    /// Which tab is showing; None is only the start value, so the first ShowRank call for either
    /// tab always redraws.
    /// </summary>
    internal enum RankType
    {
        None,
        Rival,
        Reward
    }

    private UIPanel m_uiPanel = null;
    private UIList m_rivalList = null;
    private UIList m_rewardList = null;
    private UIButton m_rivalBtn;
    private UIButton m_rewardBtn;
    private UIText m_norankTip;

    private RankType m_rankType = RankType.None;
    /// <summary>
    /// Last rank message passed in; it is kept across calls because the tab buttons call ShowRank
    /// without one.
    /// </summary>
    private SC_WenWuBoss_GetSort m_rankMsg = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_wtrank.xml");
        m_rivalList = (UIList)m_uiPanel.GetObject("rivalList", UIObject.UIObjectType.List);
        m_rewardList = (UIList)m_uiPanel.GetObject("reward_list", UIObject.UIObjectType.List);
        m_rivalBtn = (UIButton)m_uiPanel.GetObject("btn_paihang0", UIObject.UIObjectType.Button);
        m_rewardBtn = (UIButton)m_uiPanel.GetObject("btn_paihang1", UIObject.UIObjectType.Button);
        m_norankTip = (UIText)m_uiPanel.GetObject("norankTip", UIObject.UIObjectType.Text);

        m_rivalBtn.m_pCallBack = ()=>ShowRank(RankType.Rival);
        m_rewardBtn.m_pCallBack = ()=>ShowRank(RankType.Reward);
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
    }

    protected override void OnDestroy ()
    {
        m_uiPanel.Destroy();
    }
    
    internal void ShowRank(RankType type, SC_WenWuBoss_GetSort msg = null)
    {
        // Asking for the tab already shown does nothing, even when a new message is passed, so a
        // fresh message only takes effect on a tab change.
        if(m_rankType == type)
        {
        }
        else
        {
        	// A null message keeps the earlier one, which is how a tab button click can still draw
        	// the rival list.
        	if(msg != null)
        	{
        		m_rankMsg = msg;
        	}
        	
            m_rankType = type;

            m_uiPanel.SetText("jtz_name", GuildManager.m_strName);
            // The player's own rank is shown only once a message has arrived.
            if(m_rankMsg != null)
            {
                m_uiPanel.SetText("my_rank", m_rankMsg.rank.ToString());
            }
            m_norankTip.SetVisible(false);

            if(m_rankType == RankType.Rival)
            {
            	// With no message stored yet, the rival tab stops here, after the tab is recorded
            	// and the no-rank tip hidden, but before the lists or buttons change.
            	if(m_rankMsg == null)
            	{
            		return;
            	}
                m_rivalList.SetVisible(true);
                // Rows are rebuilt from scratch each time, so old lines are cleared before AddLine
                // adds new ones.
                m_rivalList.Clear();
                m_rewardList.SetVisible(false);
                m_rivalBtn.Load("nc_huianniu1","nc_huianniu1", "nc_huianniu1");
                m_rewardBtn.Load("nc_huianniu0","nc_huianniu0", "nc_huianniu0");

                // An empty list leaves only the no-rank tip over the cleared list.
                if(m_rankMsg.list.Count <= 0)
                {
                    m_norankTip.SetVisible(true);
                }
                else
                {
                    UIObjectCollection table = null;
                    for (int i = 0; i < m_rankMsg.list.Count; i++)
                    {
                       WenWuRank data = m_rankMsg.list[i];

                        table = m_rivalList.AddLine(0,false, true).m_Collection;
                        UIImage rImage = (UIImage)table.GetObject("biaozhi", UIObject.UIObjectType.Image);
                        UIImage rImage2 = (UIImage)table.GetObject("jt_kuang", UIObject.UIObjectType.Image);
                        UIText paihangtxt = (UIText)table.GetObject("jt_paihangtxt", UIObject.UIObjectType.Text);
                        UIImage paihangimg = (UIImage)table.GetObject("jt_paihang", UIObject.UIObjectType.Image);
                        UIText level = (UIText)table.GetObject("level", UIObject.UIObjectType.Text);
                        UIImage jiantou = (UIImage)table.GetObject("njt_wz_fubensl", UIObject.UIObjectType.Image);

                        UIText uSText1 = (UIText)table.GetObject("fwq_name", UIObject.UIObjectType.Text);

                        uSText1.SetText(ServiceWarManager.GetServerName(data.gsid, ""));

                        // The first three rows use their own images rank_01 to rank_03 and hide
                        // the number; from the fourth on, the shared rank_04 image is used and the
                        // place is shown as text, e.g. i = 4 gives 5.
                        if (i <= 2)
                        {
                            paihangimg.Load("rank_0" + (i+1).ToString(),false);
                            paihangtxt.SetVisible(false);
                        }
                        else
                        {
                            paihangimg.Load("rank_04",false);
                            paihangtxt.SetText((i+1).ToString());
                        }
                        

                        // facicon packs two values: the last two digits pick the frame (1 to 3)
                        // and the hundreds pick the banner (1 to 5); e.g. 203 gives frame
                        // zjt_juntuandj3 and banner zjt_biaozhi1. Other values leave the image as
                        // it was.
                        switch (data.facicon % 100)
                        {
                            case 1:
                                rImage2.Load("zjt_juntuandj1",false);
                                break;
                            case 2:
                                rImage2.Load("zjt_juntuandj2",false);
                                break;
                            case 3:
                                rImage2.Load("zjt_juntuandj3",false);
                                break;
                            default:
                                break;
                        }

                        switch (data.facicon / 100)
                        {
                            case 1:
                                rImage.Load("zjt_biaozhi0",false);
                                break;
                            case 2:
                                rImage.Load("zjt_biaozhi1",false);
                                break;
                            case 3:
                                rImage.Load("zjt_biaozhi2",false);
                                break;
                            case 4:
                                rImage.Load("zjt_biaozhi3",false);
                                break;
                            case 5:
                                rImage.Load("zjt_biaozhi4",false);
                                break;
                            default:
                                break;
                        }

                        table.SetText("jt_name", data.facname);
                        table.SetText("jtz_name", data.name);
                        table.SetText("vip_text", data.viplevel.ToString());
                        // Damage is shown as the raw hit number with a localized unit suffix
                        // appended.
                        table.SetText("jt_damage_num", data.hit.ToString() + StringManager.GetString("GUILDWENZI_WAN"));
                        table.SetText("jt_jt_lv", data.faclevel.ToString());
                    }
                    // Called after all AddLine calls so the list fits its new row count.
                    m_rivalList.AdjustSize();
                }
            }
            else
            {
                // Each reward row has four fixed slots, etext0 to etext3 and eicon0 to eicon3.
                const int RewardNumber = 4;

                m_rivalBtn.Load("nc_huianniu0","nc_huianniu0", "nc_huianniu0");
                m_rewardBtn.Load("nc_huianniu1","nc_huianniu1", "nc_huianniu1");
                m_rivalList.SetVisible(false);
                m_rewardList.SetVisible(true);
                m_rewardList.Clear();

                UIObjectCollection table = null;

                // One row per config entry, in config order; the row index sets the rank image.
                for(int i = 0; i < GuildHappyGuConfig.m_RankRewardData.Count; i++)
                {
                    table = m_rewardList.AddLine(0,false, true).m_Collection;

                    UIText[] SurplusList = new UIText[RewardNumber];
                    UIIcon[] RewardIcon = new UIIcon[RewardNumber];
                    UIText rankText0 = (UIText)table.GetObject("rank0", UIObject.UIObjectType.Text);
                    UIText rankText1 = (UIText)table.GetObject("rank1", UIObject.UIObjectType.Text);
                    UIText paihangtxt = (UIText)table.GetObject("jt_paihangtxt", UIObject.UIObjectType.Text);
                    UIImage paihangimg = (UIImage)table.GetObject("jt_paihang", UIObject.UIObjectType.Image);

                    // The m_skilldian value goes first and the m_reward entries follow, all joined
                    // by ';' so they split into one list of type-id-count entries; e.g.
                    // "1-2-30;3-400-1" gives two entries.
                    string temp = GuildHappyGuConfig.m_RankRewardData[i].m_skilldian + ";" + GuildHappyGuConfig.m_RankRewardData[i].m_reward;
                    string[] ItemCount = temp.Split(';');

                    for (int j = 0; j < RewardNumber; j++)
                    {
                        SurplusList[j] = (UIText)table.GetObject("etext" + j.ToString(), UIObject.UIObjectType.Text);
                        RewardIcon[j] = (UIIcon)table.GetObject("eicon" + j.ToString(), UIObject.UIObjectType.Icon);
                        // Slots past the number of entries are hidden; entries beyond the fourth
                        // are not shown at all.
                        if(j > (ItemCount.Length - 1))
                        {
                            SurplusList[j].SetVisible(false);
                            RewardIcon[j].SetVisible(false);
                        }
                        else
                        {
                        	Item.Config rewardItem = getRewardItemAndSetNum(ItemCount[j],SurplusList[j]);
                            RewardIcon[j].LoadItem(rewardItem, true);
                            // rewardItem is declared inside the loop body, so each lambda captures
                            // its own item rather than the last one.
                            RewardIcon[j].m_pCallBack = ()=>ShowItemInfo(rewardItem);
                        }
                        	
                    }

                    if (i <= 2)
                    {
                        paihangimg.Load("rank_0" + (i+1).ToString(),false);
                        paihangtxt.SetVisible(false);
                    }
                    else
                    {
                        paihangimg.Load("rank_04",false);
                        // From the fourth row on, the label is the entry's m_defineid and m_nextId
                        // joined by a dash, e.g. 4-10.
                        paihangtxt.SetText(GuildHappyGuConfig.m_RankRewardData[i].m_defineid.ToString()+"-"+GuildHappyGuConfig.m_RankRewardData[i].m_nextId.ToString());
                    }
                
                }
                m_rewardList.AdjustSize();
            }
        }

    }

    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    
    //从列表里读取数据
    private Item.Config getRewardItemAndSetNum(string awards,UIText text)
    {
        // Parses one type-id-count entry: e.g. "2-1001-5" writes x5 into the slot text and asks
        // RewardManager for the item of reward type 2 and id 1001. The count is shown as written
        // and is never parsed.
        Item.Config item = null;
        //顺序解析包含特殊类型的物品列表
        string[] Awards = awards.Split('-');
        // An entry with fewer than three parts throws IndexOutOfRangeException, and a non-numeric
        // type or id makes Convert.ToUInt32 throw FormatException.
        uint GetAwardtype = Convert.ToUInt32(Awards[0]);
        uint TypeID = Convert.ToUInt32(Awards[1]);
        text.SetText("x" + Awards[2]);
        item = RewardManager.GetRewardItem((RewardManager.ERewardType)(int)GetAwardtype, TypeID);
        return item;
    }


    private void OnClickClose()
    {
        IGameUI<GuildWentaoRank>.Close();
    }
}
