/*
 * Shows the star-war rank rewards. On creation it fills a list with one line per reward tier from
 * StarWarsConfig, then shows the player's current rank with the reward counts of its tier and of
 * the next better tier as a target. Reward strings are parsed the same way in both places: entries
 * split on ';' and fields on '-' as type, id and count, with at most two entries used. Widgets for
 * a part that has no data are hidden instead of filled. The rank button switches to the rank panel
 * and closes this one.
 */
using System;
using System.Collections.Generic;

class UIStarWarsRankReward : IGameUI<UIStarWarsRankReward>
{
    private UIPanel m_uiPanel = null;

    private UIList m_listReward = null;

    private UIText m_txtCurRank = null;
    private UIText m_txtNextRank = null;

    private UIText m_txtCurRewardTitle = null;
    private UIText m_txtNextRewardTitle = null;

    /// <summary>
    /// Two slots each for the current and target tier, matching the two reward entries the parser
    /// reads.
    /// </summary>
    private UIText[] m_txtCurReward = new UIText[2];
    private UIText[] m_txtNextReward = new UIText[2];

    private UIImage[] m_imageCurReward = new UIImage[2];
    private UIImage[] m_imageNextReward = new UIImage[2];

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_rank_reward.xml");

        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);

        m_listReward = m_uiPanel.GetObject("list_rewards", UIObject.UIObjectType.List) as UIList;

        m_txtCurRank = m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text) as UIText;

        m_txtCurReward[0] = m_uiPanel.GetObject("txt_cur_reward1", UIObject.UIObjectType.Text) as UIText;
        m_txtCurReward[1] = m_uiPanel.GetObject("txt_cur_reward2", UIObject.UIObjectType.Text) as UIText;

        m_txtNextRank = m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text) as UIText;

        m_txtNextReward[0] = m_uiPanel.GetObject("txt_next_reward1", UIObject.UIObjectType.Text) as UIText;
        m_txtNextReward[1] = m_uiPanel.GetObject("txt_next_reward2", UIObject.UIObjectType.Text) as UIText;

        m_txtCurRewardTitle = m_uiPanel.GetObject("txt_cur_reward_title", UIObject.UIObjectType.Text) as UIText;
        m_txtNextRewardTitle = m_uiPanel.GetObject("txt_next_reward_title", UIObject.UIObjectType.Text) as UIText;

        m_txtCurRewardTitle.SetText(StringManager.GetString("ARENA_RANK_REWARD"));
        m_txtNextRewardTitle.SetText(StringManager.GetString("ARENA_RANK_REWARD"));

        m_imageCurReward[0] = m_uiPanel.GetObject("image_cur_reward1", UIObject.UIObjectType.Image) as UIImage;
        m_imageCurReward[1] = m_uiPanel.GetObject("image_cur_reward2", UIObject.UIObjectType.Image) as UIImage;

        m_imageNextReward[0] = m_uiPanel.GetObject("image_next_reward1", UIObject.UIObjectType.Image) as UIImage;
        m_imageNextReward[1] = m_uiPanel.GetObject("image_next_reward2", UIObject.UIObjectType.Image) as UIImage;


        UIButton btn = m_uiPanel.GetObject("btn_reward", UIObject.UIObjectType.Button) as UIButton;
        btn.SetState(2);

        // The list is filled before the personal section. Both read StarWarsConfig and
        // StarWarsManager only here, when the panel is created; nothing in this class refreshes
        // them afterwards.
        ShowRankReward();
        ShowMyRankInfo();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        Close();
    }
    void OnClickRank()
    {
        // Instance() is called only for its effect on the rank panel; its return value is unused.
        IGameUI<UIStarWarsRank>.Instance();

        Close();
    }

    void ShowRankReward()
    {
        // Clearing first means each call rebuilds the list from scratch rather than appending to
        // old lines.
        m_listReward.Clear();

        foreach (uint key in StarWarsConfig.m_listRankReward.Keys)
        {
            // Entries that are not RankReward become null through 'as' and are skipped, adding no
            // line.
            StarWarsConfig.RankReward rankReward = StarWarsConfig.m_listRankReward[key] as StarWarsConfig.RankReward;

            if (rankReward != null)
            {
                var element = m_listReward.AddLine(0);

                UIText rankNum = element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text) as UIText;

                UIIcon[] icons = new UIIcon[2];
                UIText[] numBgs = new UIText[2];
                icons[0] = element.m_Collection.GetObject("icon_item0", UIObject.UIObjectType.Icon) as UIIcon;
                icons[1] = element.m_Collection.GetObject("icon_item1", UIObject.UIObjectType.Icon) as UIIcon;
                numBgs[0] = element.m_Collection.GetObject("txt_count0", UIObject.UIObjectType.Text) as UIText;
                numBgs[1] = element.m_Collection.GetObject("txt_count1", UIObject.UIObjectType.Text) as UIText;

                string strNum = "";
                // A tier spanning several ranks is labelled start~end; ranks 4 to 10 give the
                // formatted 4, then '~', then the formatted 10. A one-rank tier shows a single
                // formatted rank.
                if (rankReward.m_uDefindID != rankReward.m_uEndRank)
                {
                    strNum = String.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), rankReward.m_uDefindID) + "~" + String.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), rankReward.m_uEndRank);
                }
                else
                {
                    strNum = String.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), rankReward.m_uDefindID);
                }

                rankNum.SetText(strNum);

                string rawStr = rankReward.m_strReward;
                // m_strReward holds entries like "1-100-5;2-3-10". This gives type 1, id 100,
                // count 5 for slot 0 and type 2, id 3, count 10 for slot 1. Entries past the
                // second are ignored, and slots with no entry are hidden.
                string[] split1 = rawStr.Split(';');
                for (int i = 0; i < 2; i++)
                {
                    if (i < split1.Length)
                    {
                        string[] split2 = split1[i].Split('-');

                        uint uType = uint.Parse(split2[0]);
                        uint id = uint.Parse(split2[1]);
                        uint num = uint.Parse(split2[2]);

                        // The type field is cast to RewardManager.ERewardType to look up the item;
                        // an item that is not found hides that slot's icon and count.
                        Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)uType, id);

                        if (itemInfo != null)
                        {
                            icons[i].LoadItem(itemInfo);
                            // itemInfo and num are declared inside the loop, so each click
                            // delegate captures its own slot's values.
                            icons[i].m_pCallBack = delegate() { OnClickItem(itemInfo, (int)num); };
                            numBgs[i].SetText("x" + num);
                        }
                        else
                        {
                            icons[i].SetVisible(false);
                            numBgs[i].SetVisible(false);
                        }
                    }
                    else
                    {
                        icons[i].SetVisible(false);
                        numBgs[i].SetVisible(false);
                    }
                }
            }
        }

        // Resizing runs once, after all lines have been added.
        m_listReward.AdjustSize();
    }

    void OnClickItem(Item.Config itemInfo, int nCount)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemInfo, nCount);
    }

    void ShowMyRankInfo()
    {
        // A rank of 0 is treated as unranked. The no-rank text is shown, the current reward is
        // hidden, and the target is the tier from GetLastRankReward.
        if (StarWarsManager.m_Rank != 0)
        {
            m_txtCurRank.SetText(StringManager.GetString("ARENA_CUR_RANK") + ": " + StarWarsManager.m_Rank);

            StarWarsConfig.RankReward rankReward = StarWarsConfig.GetRankReward(StarWarsManager.m_Rank);
            if (rankReward != null)
            {
                ShowRankReward(rankReward, m_txtCurReward);

                // The rank just above the start of the current tier belongs to the next better
                // tier. A player at rank 7 in tier 4–10 looks up rank 3, and the target shown is
                // that tier's end rank.
                rankReward = StarWarsConfig.GetRankReward(rankReward.m_uDefindID - 1);
                if (rankReward != null)
                {
                    m_txtNextRank.SetText(StringManager.GetString("ARENA_TARGET_RANK") + ": " + rankReward.m_uEndRank);
                    ShowRankReward(rankReward, m_txtNextReward);
                }
                else
                {
                    // With no better tier found, every target widget is hidden.
                    m_uiPanel.SetObjectVisible("txt_next_rank", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward_title", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward1", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward2", false);
                    m_uiPanel.SetObjectVisible("image_next_reward1", false);
                    m_uiPanel.SetObjectVisible("image_next_reward2", false);
                }
            }
            else
            {
                // A rank that falls in no tier hides the current reward and targets the tier from
                // GetLastRankReward, the same way an unranked player is handled.
                m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
                m_uiPanel.SetObjectVisible("txt_cur_reward1", false);
                m_uiPanel.SetObjectVisible("txt_cur_reward2", false);
                m_uiPanel.SetObjectVisible("image_cur_reward1", false);
                m_uiPanel.SetObjectVisible("image_cur_reward2", false);

                rankReward = StarWarsConfig.GetLastRankReward();
                if (rankReward != null)
                {
                    m_txtNextRank.SetText(StringManager.GetString("ARENA_TARGET_RANK") + ": " + rankReward.m_uEndRank);
                    ShowRankReward(rankReward, m_txtNextReward);
                }
                else
                {
                    m_uiPanel.SetObjectVisible("txt_next_rank", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward_title", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward1", false);
                    m_uiPanel.SetObjectVisible("txt_next_reward2", false);
                    m_uiPanel.SetObjectVisible("image_next_reward1", false);
                    m_uiPanel.SetObjectVisible("image_next_reward2", false);
                }
            }
        }
        else
        {
            m_txtCurRank.SetText(StringManager.GetString("DUP_RANK_NOMINE"));
            m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
            m_uiPanel.SetObjectVisible("txt_cur_reward1", false);
            m_uiPanel.SetObjectVisible("txt_cur_reward2", false);
            m_uiPanel.SetObjectVisible("image_cur_reward1", false);
            m_uiPanel.SetObjectVisible("image_cur_reward2", false);

            StarWarsConfig.RankReward rankReward = StarWarsConfig.GetLastRankReward();
            if(rankReward != null)
            {
                m_txtNextRank.SetText(StringManager.GetString("ARENA_TARGET_RANK") + ": " + rankReward.m_uEndRank);
                ShowRankReward(rankReward, m_txtNextReward);
            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_next_rank", false);
                m_uiPanel.SetObjectVisible("txt_next_reward_title", false);
                m_uiPanel.SetObjectVisible("txt_next_reward1", false);
                m_uiPanel.SetObjectVisible("txt_next_reward2", false);
                m_uiPanel.SetObjectVisible("image_next_reward1", false);
                m_uiPanel.SetObjectVisible("image_next_reward2", false);
            }
        }
    }

    /// <summary>
    /// Writes only the count of each of the first two reward entries into txtNums; "1-100-5" shows
    /// 5. The images and the item type and id are not used here, and slots without an entry keep
    /// their previous text.
    /// </summary>
    void ShowRankReward(StarWarsConfig.RankReward rankReward, UIText[] txtNums)
    {
        if (rankReward != null)
        {
            string rawStr = rankReward.m_strReward;
            string[] split1 = rawStr.Split(';');
            for (int i = 0; i < 2; ++i)
            {
                if (i < split1.Length)
                {
                    string[] split2 = split1[i].Split('-');

                    uint num = uint.Parse(split2[2]);

                    txtNums[i].SetText(num.ToString());
                }
            }
        }
    }
}
