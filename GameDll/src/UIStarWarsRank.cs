/*
 * Shows the star wars ranking list and the player's own reward position. OnCreate registers the
 * handler for message 775, looks up the panel controls, fills the own-rank section from
 * StarWarsManager.m_Rank and StarWarsConfig, then requests sort list 7 from the server. The reply
 * arrives later in OnGetRankMsg, which rebuilds the player rows. Both paths write through control
 * fields that OnCreate fetches first, so those lookups must stay ahead of ShowMyRankInfo and of
 * the request. The reward button swaps this panel for the reward panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// @UIStarWarsRank
/// </summary>
internal class UIStarWarsRank : IGameUI<UIStarWarsRank>
{
    protected override void OnCreate()
    {
        // Registered before the request is sent so that the reply to message 775 cannot arrive
        // unhandled.
        Register(775, OnGetRankMsg);

        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_score_rank.xml");
        // Buttons are bound by their layout names here rather than through fetched button objects.
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_reward", OnClickReward);

        m_listPalyers = (UIList)m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List);

        m_txtCurRank = (UIText)m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text);
        // Slots 0 and 1 receive the first and second reward amounts that ShowRankReward writes;
        // the current and next arrays are passed to it separately.
        m_txtCurReward[0] = (UIText)m_uiPanel.GetObject("txt_cur_reward1", UIObject.UIObjectType.Text);
        m_txtCurReward[1] = (UIText)m_uiPanel.GetObject("txt_cur_reward2", UIObject.UIObjectType.Text);
        m_txtNextRank = (UIText)m_uiPanel.GetObject("txt_next_rank", UIObject.UIObjectType.Text);
        m_txtNextReward[0] = (UIText)m_uiPanel.GetObject("txt_next_reward1", UIObject.UIObjectType.Text);
        m_txtNextReward[1] = (UIText)m_uiPanel.GetObject("txt_next_reward2", UIObject.UIObjectType.Text);
        m_txtCurRewardTitle = (UIText)m_uiPanel.GetObject("txt_cur_reward_title", UIObject.UIObjectType.Text);
        m_txtNextRewardTitle = (UIText)m_uiPanel.GetObject("txt_next_reward_title", UIObject.UIObjectType.Text);
        // Both reward sections share one heading text.
        m_txtCurRewardTitle.SetText(StringManager.GetString("ARENA_RANK_REWARD"));
        m_txtNextRewardTitle.SetText(StringManager.GetString("ARENA_RANK_REWARD"));

        // Elsewhere in this class the reward images are shown or hidden by name through
        // SetObjectVisible, not through these fields.
        m_imageCurReward[0] = (UIImage)m_uiPanel.GetObject("image_cur_reward1", UIObject.UIObjectType.Image);
        m_imageCurReward[1] = (UIImage)m_uiPanel.GetObject("image_cur_reward2", UIObject.UIObjectType.Image);
        m_imageNextReward[0] = (UIImage)m_uiPanel.GetObject("image_next_reward1", UIObject.UIObjectType.Image);
        m_imageNextReward[1] = (UIImage)m_uiPanel.GetObject("image_next_reward2", UIObject.UIObjectType.Image);

        UIButton btnRank = (UIButton)m_uiPanel.GetObject("btn_rank", UIObject.UIObjectType.Button);
        // State 2 marks the rank tab as the current one.
        btnRank.SetState(2);

        // This section is not redrawn when the 775 reply arrives; it reflects
        // StarWarsManager.m_Rank as it was when the panel was created.
        ShowMyRankInfo();
        SendGetRankMsg();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    private void OnClickClose()
    {
        IGameUI<UIStarWarsRank>.Close();
    }

    private void OnClickReward()
    {	
        // Requests the reward panel before closing this one, so the two swap places.
        IGameUI<UIStarWarsRankReward>.Instance();
        IGameUI<UIStarWarsRank>.Close();
    }

    private void SendGetRankMsg()
    {
        CS_GetSortData msg = new CS_GetSortData();
        // The value 7 is also hard-coded in OnGetRankMsg, so both must change together or every
        // reply will be ignored.
        msg.index = 7;
        Network.Send(msg);
    }

    private void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData msg = new SC_GetSortData(p);
        // Message 775 serves several sort lists; only index 7, the one requested below, is
        // handled, and other replies are ignored.
        if (msg.index == 7)
        {
            // Clearing first makes a repeated reply replace the rows instead of appending to them.
            m_listPalyers.Clear();

            for (int i = 0; i < msg.sortlist.Count; i++)
            {
                SortData sortData = msg.sortlist[i];
                // A null entry is skipped but still advances i, so later rows keep their server
                // position: entries valid, valid, null, valid are shown as ranks 1, 2 and 4.
                if (sortData != null)
                {
                    UIList.Element element = m_listPalyers.AddLine();
                    UIButton btn = (UIButton)element.m_Collection.GetObject("btn_info", UIObject.UIObjectType.Button);
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
                    UIText txtLevel = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
                    UIText txtRank = (UIText)element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text);
                    UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                    UIText txtScore = (UIText)element.m_Collection.GetObject("txt_score", UIObject.UIObjectType.Text);
                    UIText txtCombat = (UIText)element.m_Collection.GetObject("txt_atk", UIObject.UIObjectType.Text);

                    string myColor = "";
                    // The player's own row gets a colour prefix on the rank text; other rows use
                    // an empty prefix.
                    if (sortData.playerid == RoleInfo.m_strGuid)
                    {
                        myColor = "#c00f02a";
                    }
                    // sortData is declared inside the loop, so each button opens its own player's
                    // formation.
                    btn.m_pCallBack = () => {
                        OpenPlayerFormation(sortData.playerid);
                    };

                    // The portrait is loaded from the entry's icon number as a partner item,
                    // together with the entry's colour value.
                    icon.Load(sortData.icon.ToString(), sortData.color, Item.ItemType.Partner, 0);
                    txtLevel.SetText("Lv." + sortData.level.ToString());
                    // Rank is the list position plus one, so it relies on the server sending
                    // entries in rank order.
                    txtRank.SetText(myColor + StringManager.GetString("ARENA_RANK") + ": " + (i + 1));
                    // The same colour value selects the name's quality colour.
                    txtName.SetText(GameCommon.GetQualityColor(sortData.name, sortData.color));
                    // The score is the entry's value field and the combat text its power field;
                    // both are shown unformatted.
                    txtScore.SetText(StringManager.GetString("STAR_WARS_BOUNTY") + ": " + sortData.value);
                    txtCombat.SetText(StringManager.GetString("ARENA_POWER") + ": " + sortData.power);
                }
            }
            // Runs once after the loop, including when the list was empty or every entry was null,
            // which leaves an empty scroll area.
            m_listPalyers.AdjustSize();
        }
    }

    /// <summary>
    /// Rank 0 means unranked. In that case the last reward tier is shown as the target.
    /// </summary>
    private void ShowMyRankInfo()
    {
        StarWarsConfig.RankReward rankReward;
        if (StarWarsManager.m_Rank != 0)
        {
            m_txtCurRank.SetText(StringManager.GetString("ARENA_CUR_RANK") + ": " + StarWarsManager.m_Rank);

            // The lookup takes the rank itself; with no tier found, the else branch below hides
            // the current reward and targets the last tier, as for an unranked player.
            rankReward = StarWarsConfig.GetRankReward(StarWarsManager.m_Rank);
            if (rankReward != null)
            {
                ShowRankReward(rankReward, m_txtCurReward);

                // The next tier is the reward definition one id lower, so tier ids must ascend as
                // ranks get worse. For example, tier 3 points to tier 2 and shows its end rank.
                rankReward = StarWarsConfig.GetRankReward(rankReward.m_uDefindID - 1);
                if (rankReward != null)
                {
                    m_txtNextRank.SetText(StringManager.GetString("ARENA_TARGET_RANK") + ": " + rankReward.m_uEndRank);
                    ShowRankReward(rankReward, m_txtNextReward);
                }
                else
                {
                    // No tier exists one id lower, so there is no better tier to aim for and the
                    // whole target section is hidden.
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
                // The rank text stays visible and shows the rank even though no listed reward
                // matches it.
                m_uiPanel.SetObjectVisible("txt_cur_rank", true);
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

            // The target rank shown is the end rank of the tier returned by GetLastRankReward, and
            // its reward fills the next-reward slots.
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

    /// <summary>
    /// Each ';'-separated entry is read as '-'-separated fields, and the third field is the amount.
    /// Only the first two entries are shown. A short or non-numeric entry throws.
    /// </summary>
    private void ShowRankReward(StarWarsConfig.RankReward rankReward, UIText[] txtNums)
    {
        if (rankReward != null)
        {
            // For example, a reward string of a-b-30;c-d-5 shows 30 in the first slot and 5 in the
            // second; the first two fields of each entry are not read.
            string[] rewards = rankReward.m_strReward.Split(';');
            // The bound of 2 matches the two-slot text arrays; with only one entry, the second
            // text keeps whatever it showed before.
            for (int i = 0; i < 2; i++)
            {
                if (i < rewards.Length)
                {
                    string[] thisReward = rewards[i].Split('-');
                    uint num = uint.Parse(thisReward[2]);
                    // Only the amount text changes; the reward images beside it keep what the
                    // layout loaded.
                    txtNums[i].SetText(num.ToString());
                }
            }
        }
    }

    private void OpenPlayerFormation(string strPlayerID)
    {
        // Opening is left to FormationManager and keyed by the player id string taken from the
        // sort entry.
        FormationManager.OpenPlayerFormation(strPlayerID);
    }

    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Filled only by OnGetRankMsg, so it stays empty until the reply arrives.
    /// </summary>
    private UIList m_listPalyers = null;

    private UIText m_txtCurRank = null;
    private UIText m_txtNextRank = null;
    private UIText m_txtCurRewardTitle = null;
    private UIText m_txtNextRewardTitle = null;
    /// <summary>
    /// Two slots each, matching the fixed two-pass loop in ShowRankReward; a shorter array would
    /// throw there.
    /// </summary>
    private UIText[] m_txtCurReward = new UIText[2];
    private UIText[] m_txtNextReward = new UIText[2];

    private UIImage[] m_imageCurReward = new UIImage[2];
    private UIImage[] m_imageNextReward = new UIImage[2];
};
