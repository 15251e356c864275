/*
 * Shows the arena leaderboard in two tabs that share one list. Tab 0 sends a rank request with
 * index 3; when message 775 comes back with that index, the reply is stored in m_RankPlayers and
 * ShowPlayers fills the list with player rows and sets the current-rank and next-target texts. Tab
 * 1 makes no request: it hides those texts and fills the same list with reward brackets from
 * ArenaConfig, using a different line template. Both fill paths clear the list first, so whichever
 * runs last decides what is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场排行
/// </summary>
class UIArenaRank : IGameUI<UIArenaRank>
{

    protected override void OnCreate()
    {
        // Message 775 carries leaderboard data; only replies with index 3 are handled, which is
        // the index this screen requests.
        Register(775, OnGetRankMsg);

        // The panel is created after the handler is registered but before any request is sent, so
        // no reply can arrive before the widgets exist.
        m_uiPanel = UIManager.CreatePanel("ui/uiarenarank.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);
        
        m_uiPanel.SetCallBack("btn_tab0", OnClickTab0, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_tab1", OnClickTab1, UIObject.UIObjectType.TypeMax);

        m_txtCurRank	= m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text) as UIText;
        m_txtCurRewardTitle	= m_uiPanel.GetObject("txt_cur_reward_title", UIObject.UIObjectType.Text) as UIText;
        m_txtCurReward1	= m_uiPanel.GetObject("txt_cur_reward1", UIObject.UIObjectType.Text) as UIText;
        m_txtCurReward2	= m_uiPanel.GetObject("txt_cur_reward2", UIObject.UIObjectType.Text) as UIText;
        m_txtCurReward3	= m_uiPanel.GetObject("txt_cur_reward3", UIObject.UIObjectType.Text) as UIText;
        
        m_txtNextRank	= m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text) as UIText;
        m_txtNextReward	= m_uiPanel.GetObject("txt_next_reward", UIObject.UIObjectType.Text) as UIText;
        m_txtRankTips	= m_uiPanel.GetObject("txt_rank_tips", UIObject.UIObjectType.Text) as UIText;

        // The tab buttons are fetched again as typed objects so their pressed state can be set;
        // OnClickTab0 uses them and the text fields, so it must run only after all these lookups.
        m_btnTab0			= m_uiPanel.GetObject("btn_tab0", UIObject.UIObjectType.Button) as UIButton;
        m_btnTab1			= m_uiPanel.GetObject("btn_tab1", UIObject.UIObjectType.Button) as UIButton;

        m_listPlayers	= m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List) as UIList;

        // Opening on tab 0 sends the first rank request, so the list fills when the reply arrives.
        OnClickTab0();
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
        IGameUI<UIArenaRank>.Close();
    }

    /// <summary>
    /// Undoes what OnClickTab1 hid, including the reward images that ShowPlayers may have hidden
    /// when no bracket matched. The list itself keeps its old rows until the reply arrives.
    /// </summary>
    void OnClickTab0()
    {
        m_btnTab0.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);
        m_btnTab1.SetState(UIButton.ButtonState.BUTTON_STATE_NORMAL);

       
        m_txtRankTips.SetText("");

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", true);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", true);

        m_uiPanel.SetObjectVisible("txt_cur_reward2", true);

        m_uiPanel.SetObjectVisible("image_reward1", true);
        m_uiPanel.SetObjectVisible("image_reward2", true);

        m_uiPanel.SetObjectVisible("txt_next_rank", true);
        m_uiPanel.SetObjectVisible("txt_next_reward", true);

        SendGetRankMsg();
    }

    /// <summary>
    /// Fills the list right away from config, so this tab works without a network reply.
    /// </summary>
    void OnClickTab1()
    {
        m_btnTab0.SetState(UIButton.ButtonState.BUTTON_STATE_NORMAL);
        m_btnTab1.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);

        m_txtRankTips.SetText(StringManager.GetString("ANIMALSINCOMMING_16"));

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", false);

        m_uiPanel.SetObjectVisible("txt_cur_reward2", false);

        m_uiPanel.SetObjectVisible("image_reward1", false);
        m_uiPanel.SetObjectVisible("image_reward2", false);

        m_uiPanel.SetObjectVisible("txt_next_rank", false);
        m_uiPanel.SetObjectVisible("txt_next_reward", false);

        ShowRewardList();
    }

    /// <summary>
    /// The index sent here must match the index that OnGetRankMsg accepts, or replies are dropped.
    /// </summary>
    void SendGetRankMsg()
    {
        CS_GetSortData tmpMsg = new CS_GetSortData();
        tmpMsg.index = 3;
        Network.Send(tmpMsg);
    }
    /// <summary>
    /// The stored list is replaced on each accepted reply, and the whole list is rebuilt from it.
    /// </summary>
    void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData msg = new SC_GetSortData(p);
        if (msg.index == 3)
        {
            m_RankPlayers = msg.sortlist;
            ShowPlayers();
        }
    }

    void CloseCallBack()
    {
        IGameUI<UIArenaRank>.Instance();
    }

    /// <summary>
    /// Rows follow the reply's order, and the loop position i decides the top-three badges. So the
    /// badge shows the row's place in the reply, not its value field.
    /// </summary>
    void ShowPlayers()
    {
        UIList.Element element = null;
        UIIcon icon = null;
        UIText text = null;
        SortData data = null;
        {
            m_listPlayers.Clear();
            for (int i = 0; i < m_RankPlayers.Count; ++i)
            {
                data = m_RankPlayers[i];

                // Template 0 is the player row; template 1, used by ShowRewardList, is the reward
                // row.
                element = m_listPlayers.AddLine(0);

                element.m_Collection.SetCallBack("btn_info", OnClickView, UIObject.UIObjectType.TypeMax);
                // OnClickView casts this back to string, so playerid must stay a string for the
                // view button to work.
                element.m_UserData = data.playerid;

                icon = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
                // The icon id is passed as text, and the colour sets the quality frame of the
                // partner icon.
                icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner);
                text = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                {
                    // The name is wrapped in the colour markup for its quality.
                    text.SetText(GameCommon.GetQualityColor(data.name, data.color));
                }
                text = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
                text.SetText(data.level.ToString());

                // rank
                text = (UIText)element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text);
                if (text != null)
                {
                    // top3
                    UIImage image = (UIImage)element.m_Collection.GetObject("image_rank", UIObject.UIObjectType.Image);

                    if (image != null)
                    {
                        // The rank badge is loaded for every row but shown only in the top three,
                        // where the number text is hidden instead.
                        image.Load("rank_0" + (i + 1).ToString(), false);
                        image.SetVisible(i < 3);
                    }

                    // From the fourth row on, the value field is shown as the rank number; for
                    // example, row index 3 shows data.value instead of a badge.
                    if       (i < 3)
                        text.SetVisible(false);
                    else
                        text.SetText(data.value.ToString());

                }
                // vip
                UIText vipText = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
                if (vipText != null)
                {
                    vipText.SetText(data.vip.ToString());
                }
                // 战力
                text = (UIText)element.m_Collection.GetObject("txt_atk", UIObject.UIObjectType.Text);
                text.SetText(data.power.ToString());

                // 奖励
                ArenaConfig.ArenaReward tmpReward = ArenaConfig.GetArenaReward(data.value);
                // Each reward string is split on '-' and its third part is shown, so it must have
                // at least three parts. A row's reward is looked up by its value field, and when no
                // bracket matches, the row's reward texts are left unset.
                if (tmpReward != null)
                {
                    string[] str = tmpReward.m_strReward[0].Split('-');
                    text = (UIText)element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text);
                    text.SetText(str[2]);
                    str = tmpReward.m_strReward[1].Split('-');
                    text = (UIText)element.m_Collection.GetObject("txt_reward2", UIObject.UIObjectType.Text);
                    text.SetText(str[2]);
                }

            }

        }

        // Recomputes the list size after all rows are added, so scrolling covers every row.
        m_listPlayers.AdjustSize();

        // 当前排名奖励
        uint next = GetNextReward(ArenaManager.m_nCurRank);
        // A rank of 0 means the player has no rank; then only the rank label and title are
        // changed, and the reward texts keep earlier values.
        if (ArenaManager.m_nCurRank == 0)
        {
            m_txtCurRank.SetText(StringManager.GetString("ARENA_NO_RANK"));
            m_txtCurRewardTitle.SetText("");
        }
        else
        {
            // The numeric rank is appended after the localized label and a colon.
            m_txtCurRank.SetText(StringManager.GetString("ARENA_CUR_RANK") + ": " + ArenaManager.m_nCurRank);

            // Uses the same bracket lookup as the rows, but keyed by the player's own rank.
            ArenaConfig.ArenaReward tmpReward = ArenaConfig.GetArenaReward(ArenaManager.m_nCurRank);
            if (tmpReward != null)
            {
                m_txtCurRewardTitle.SetText(StringManager.GetString("ARENA_RANK_REWARD"));
                string[] str = tmpReward.m_strReward[0].Split('-');
                m_txtCurReward1.SetText(str[2]);
                str = tmpReward.m_strReward[1].Split('-');
                m_txtCurReward2.SetText(str[2]);
            }
            else
            {
                // With no bracket for the rank, both reward texts are blanked and their images
                // hidden; only OnClickTab0 shows those images again.
                m_txtCurReward1.SetText("");
                m_txtCurReward2.SetText("");

                m_uiPanel.SetObjectVisible("image_reward1", false);
                m_uiPanel.SetObjectVisible("image_reward2", false);
            }
        }

        // 下一排名奖励
        if (next != 0)
        {
            m_txtNextRank.SetText(StringManager.GetString("ARENA_TARGET_RANK") + ": " + next);
            // next is passed as the format's first argument in the localized tip.
            m_txtNextReward.SetText(string.Format(StringManager.GetString("ARENA_NO_RANK_TIPS"), next));
        }
        else
        {
            // For rank 0, GetNextReward finds no end index below 0 because the values are
            // unsigned, so next is 0 and both target texts are blanked.
            m_txtNextRank.SetText("");
            m_txtNextReward.SetText("");
        }
    }

    void ShowRewardList()
    {
        // Clearing first keeps player rows from mixing with reward rows when switching from tab 0.
        m_listPlayers.Clear();

        // Rows follow config order. The first three list positions get the rank_01 to rank_03
        // badges and backgrounds with an empty rank text, whatever index range those entries hold.
        for (int i = 0; i < ArenaConfig.m_listArenaReward.Count; ++i)
        {
            ArenaConfig.ArenaReward tmpReward = ArenaConfig.m_listArenaReward[i];
            // A null entry is skipped, but i still advances. So a null among the first three
            // leaves that badge unused and the next entry gets the following badge.
            if (tmpReward != null)
            {
                // Template 1 is the reward-bracket row layout.
                UIList.Element element = m_listPlayers.AddLine(1);

                UIImage rankBg  = (UIImage)element.m_Collection.GetObject("img_rank_bg", UIObject.UIObjectType.Image);

                UIImage image   = (UIImage)element.m_Collection.GetObject("img_rank", UIObject.UIObjectType.Image);
                UIText rankText = (UIText)element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text);
                UIText rewardText0 = (UIText)element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text);
                UIText rewardText1 = (UIText)element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text);

                string strRank = "";
                if (i == 0)
                {
                    image.Load("rank_01", false);
                    rankBg.Load("paihangdi01", false);
                }
                else if (i == 1)
                {
                    image.Load("rank_02", false);
                    rankBg.Load("paihangdi02", false);
                }
                else if (i == 2)
                {
                    image.Load("rank_03", false);
                    rankBg.Load("paihangdi03", false);
                }
                else
                {
                    // Only rows from the fourth on can get the highlight background, so a player
                    // whose bracket is among the first three list entries gets no highlight here.
                    image.SetVisible(false);
                    rankBg.Load("paihangdi05", false);

                    // Single-rank brackets show one number, ranges show "start-end"; the player's
                    // bracket gets a highlight background.
                    if (tmpReward.m_unStartIndex == tmpReward.m_unEndIndex)
                    {
                        if (tmpReward.m_unStartIndex == ArenaManager.m_nCurRank)
                        {
                            rankBg.Load("paihangdi04", false);
                        }

                        // Example: a bracket with start and end both 5 formats 5; a range from 11
                        // to 20 formats the text "11-20".
                        strRank = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), tmpReward.m_unStartIndex);
                    }
                    else
                    {
                        if ((tmpReward.m_unStartIndex <= ArenaManager.m_nCurRank)
                            && (ArenaManager.m_nCurRank <= tmpReward.m_unEndIndex))
                        {
                            rankBg.Load("paihangdi04", false);
                        }

                        strRank = tmpReward.m_unStartIndex + "-" + tmpReward.m_unEndIndex;
                        strRank = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), strRank);
                    }
                }
                rankText.SetText(strRank);

                // Reward strings are split on '-' and the third part is shown, the same as in
                // ShowPlayers.
                string[] tmp	= tmpReward.m_strReward[0].Split('-');
                rewardText0.SetText(tmp[2]);
                tmp  = tmpReward.m_strReward[1].Split('-');
                rewardText1.SetText(tmp[2]);
            }
        }

        m_listPlayers.AdjustSize();
    }

    uint GetNextReward(uint nCurRank)
    {
        uint next = 0;
        
        // Searches from the last reward bracket backwards for the first one that ends above the
        // player's rank, and returns that end as the next target. Example: brackets ending
        // 1,2,3,10,50 and rank 30 give 10. Index 0 is never checked, so from rank 2 or 3 the
        // result is 0 and no target is shown.
        for (int i = ArenaConfig.m_listArenaReward.Count - 1; i>0; i--)
        {
            // The comparison is strict, so a rank equal to an end index targets the bracket before
            // it. Example: ends 1,2,3,10,50 and rank 10 give 3, because 50 and 10 are not below
            // 10.
            if (ArenaConfig.m_listArenaReward[i].m_unEndIndex < nCurRank)
            {
                next = ArenaConfig.m_listArenaReward[i].m_unEndIndex;
                break;
            }
        }
        return next;
    }

    void OnClickView()
    {
        // m_UserData holds the player id set in ShowPlayers; reward-list rows set none.
        string guid = (string)m_listPlayers.m_pSelectElement.m_UserData;
        // Opens the formation view of the player whose id was stored on the clicked row.
        FormationManager.OpenPlayerFormation(guid);
    }

    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy; every widget field below is looked up from
    /// it.
    /// </summary>
    UIPanel m_uiPanel = null;
    UIList m_listPlayers = null;

    UIText m_txtCurRank = null;
    UIText m_txtCurRewardTitle = null;
    UIText m_txtCurReward1 = null;
    UIText m_txtCurReward2 = null;
    UIText m_txtCurReward3 = null;

    UIText m_txtNextRank = null;
    UIText m_txtNextReward = null;
    UIText m_txtRankTips = null;

    UIButton m_btnTab0 = null;
    UIButton m_btnTab1 = null;

    /// <summary>
    /// Starts empty and is replaced by each accepted rank reply; ShowPlayers reads it on each
    /// rebuild.
    /// </summary>
    List<SortData> m_RankPlayers = new List<SortData>();
}
