/*
 * Shows a three-tab panel of rank-band rewards, using a panel layout that OnCreate loads and whose
 * widgets it caches in fields. dealData stores two lists of rank bands from a server message, then
 * selects the second tab, which fills the shared UIList from m_benfuList; the third tab runs the
 * same steps on m_kuafuList. Each listing routine sorts its bands by startRank and adds one line
 * per band that has rewards. It marks the first three lines with fixed rank images, labels later
 * lines with a formatted rank or range, and fills up to four reward icons whose clicks open an
 * item info layer. The first tab only changes focus, tip text and header visibility. The band
 * lists are set only in dealData, so it has to run before the second or third tab is shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Closing goes through the static IGameUI&lt;ActivityDaLeTouAwardRank&gt;.Close rather than
/// through a member of this instance, as both close handlers below do.
/// </summary>
class ActivityDaLeTouAwardRank : IGameUI<ActivityDaLeTouAwardRank>
{
    /// <summary>
    /// Owns every widget cached in the fields below; OnDestroy destroys it, so the cached
    /// references are only usable between OnCreate and OnDestroy.
    /// </summary>
    private UIPanel m_uiPanel = null;
    // receive data and show
    private List<SupperLottoRankShow> m_benfuList = null;
    /// <summary>
    /// Bands for the third tab, set by dealData and sorted in place by ShowKuafuRewardList.
    /// </summary>
    private List<SupperLottoRankShow> m_kuafuList = null;
    /// <summary>
    /// The one list widget shared by all listing routines; each clears it before adding lines, so
    /// only the last routine's lines are shown.
    /// </summary>
    private UIList m_listPlayers = null;

    /// <summary>
    /// Tab buttons; each OnClickTab method puts its own button in focus state and the other two in
    /// normal state, so one tab looks selected at a time.
    /// </summary>
    private UIButton m_btnTab0 = null;
    private UIButton m_btnTab1 = null;
    private UIButton m_btnTab2 = null;

    /// <summary>
    /// Empty on the first tab, set to the NIAN_SHOU_3 string on the second and third.
    /// </summary>
    private UIText m_txtRankTips = null;

    private List<uint> m_listStage = null;


    /// <summary>
    /// Nothing is listed here; the list stays empty until dealData supplies the bands and selects a
    /// tab.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityDaLeTouRewardRank.xml");

        UIButton closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        // The anonymous method only forwards to OnButtonClose, which closes the panel.
        closeBtn.m_pCallBack = delegate ()
        {
            OnButtonClose();
        };

        m_listPlayers = (UIList)m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List);

        m_btnTab0 = (UIButton)m_uiPanel.GetObject("btn_tab0", UIObject.UIObjectType.Button);
        m_btnTab1 = (UIButton)m_uiPanel.GetObject("btn_tab1", UIObject.UIObjectType.Button);
        m_btnTab2 = (UIButton)m_uiPanel.GetObject("btn_tab2", UIObject.UIObjectType.Button);

        m_txtRankTips = (UIText)m_uiPanel.GetObject("txt_rank_tips", UIObject.UIObjectType.Text);

        // Tab handlers are bound through the panel by object name rather than through the cached
        // buttons' m_pCallBack fields.
        m_uiPanel.SetCallBack("btn_tab0", OnClickTab0);
        m_uiPanel.SetCallBack("btn_tab1", OnClickTab1);
        m_uiPanel.SetCallBack("btn_tab2", OnClickTab2);
    }

    internal void setRedImg(UIImage red_Img)
    {

    }

    /// <summary>
    /// Receives both band lists in one message and shows the second tab as the default view.
    /// </summary>
    internal void dealData(SC_SupperLotto_OpenRankEncShow data)
    {
        m_benfuList = data.List;
        m_kuafuList = data.KFList;

        // This makes the m_benfuList view appear as soon as data arrives; it sorts and lists those
        // bands.
        OnClickTab1();
    }


    /// <summary>
    /// Does not clear or refill m_listPlayers, so the lines of whichever tab was shown before stay
    /// in the list.
    /// </summary>
    private void OnClickTab0()
    {
        m_btnTab0.SetState(UIButton.BtnState.BTN_ST_FOCUS);
        m_btnTab1.SetState(UIButton.BtnState.BTN_ST_NORMAL);
        m_btnTab2.SetState(UIButton.BtnState.BTN_ST_NORMAL);

        m_txtRankTips.SetText("");

        // These header widgets are hidden by the second and third tabs and shown again here.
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
    }

    /// <summary>
    /// Hides the header widgets, sets the tip text, then rebuilds the list from m_benfuList.
    /// </summary>
    private void OnClickTab1()
    {
        m_btnTab0.SetState(UIButton.BtnState.BTN_ST_NORMAL);
        m_btnTab1.SetState(UIButton.BtnState.BTN_ST_FOCUS);
        m_btnTab2.SetState(UIButton.BtnState.BTN_ST_NORMAL);

        m_txtRankTips.SetText(StringManager.GetString("NIAN_SHOU_3"));

        m_uiPanel.SetObjectVisible("txt_cur_reward_title", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward1", false);
        m_uiPanel.SetObjectVisible("txt_cur_reward2", false);
        m_uiPanel.SetObjectVisible("image_reward1", false);
        m_uiPanel.SetObjectVisible("image_reward2", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);
        m_uiPanel.SetObjectVisible("txt_next_reward", false);
        m_uiPanel.SetObjectVisible("txt_NoOne", false);

        m_uiPanel.SetObjectVisible("txt_rank_No", false);
        m_uiPanel.SetObjectVisible("txt_cur_rank", false);
        m_uiPanel.SetObjectVisible("txt_next_rank", false);

        ShowBenfuRewardList();
    }

    /// <summary>
    /// Same steps as OnClickTab1, except that the list is rebuilt from m_kuafuList.
    /// </summary>
    private void OnClickTab2()
    {
        m_btnTab0.SetState(UIButton.BtnState.BTN_ST_NORMAL);
        m_btnTab1.SetState(UIButton.BtnState.BTN_ST_NORMAL);
        m_btnTab2.SetState(UIButton.BtnState.BTN_ST_FOCUS);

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

        ShowKuafuRewardList();
    }

    /// <summary>
    /// Looks up the six award icons of one line in slot order and hides them all, so index j of the
    /// returned list is the slot for reward j and callers show only the slots they fill.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon1 = (UIIcon)(element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon));
        UIIcon icon2 = (UIIcon)(element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon));
        UIIcon icon3 = (UIIcon)(element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon));
        UIIcon icon4 = (UIIcon)(element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon));
        UIIcon icon5 = (UIIcon)(element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon));
        UIIcon icon6 = (UIIcon)(element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon));
        List<UIIcon> listUIIncons = new List<UIIcon>();

        listUIIncons.Add(icon1);
        listUIIncons.Add(icon2);
        listUIIncons.Add(icon3);
        listUIIncons.Add(icon4);
        listUIIncons.Add(icon5);
        listUIIncons.Add(icon6);

        for (int i = 0; i < 6; i++)
        {
            listUIIncons[i].SetVisible(false);
        }
        return listUIIncons;
    }

    /// <summary>
    /// Counterpart of setItemIcon for the six count texts; index j pairs with icon j, and all start
    /// hidden.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText icon1 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text));
        UIText icon2 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text));
        UIText icon3 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text));
        UIText icon4 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text));
        UIText icon5 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text));
        UIText icon6 = (UIText)(element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text));
        List<UIText> listUIIncons = new List<UIText>();

        listUIIncons.Add(icon1);
        listUIIncons.Add(icon2);
        listUIIncons.Add(icon3);
        listUIIncons.Add(icon4);
        listUIIncons.Add(icon5);
        listUIIncons.Add(icon6);

        for (int i = 0; i < 6; i++)
        {
            listUIIncons[i].SetVisible(false);
        }
        return listUIIncons;
    }

    /// <summary>
    /// show Award1~2
    /// </summary>
    private void showActiveAward()
    {
        m_listPlayers.Clear();
        UIList.Element element = null;

        for (int i = 0; i < 2; i++)
        {
            element = m_listPlayers.AddLine((int)UIListLine.LineType.LINE_TYPE_NIANSHOU_AWARD, false, true);

            List<UIIcon> listUIIncons = setItemIcon(element);

            List<UIText> listUITexts = setItemIconNum(element);

            // Replaced in both branches, since i only takes the values 0 and 1.
            List<OneReward> rewardList = new List<OneReward>();

            UIText rankNameTxt = (UIText)(element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text));

            if (i == 0)
            {
                rewardList = ActivityManage.m_NianShouSendData.BattleReward;
                rankNameTxt.SetText(string.Format(StringManager.GetString("NIAN_SHOU_4")));
              
            }
            else if (i == 1)
            {
                rewardList = ActivityManage.m_NianShouSendData.KillReward;
                rankNameTxt.SetText(string.Format(StringManager.GetString("NIAN_SHOU_5")));
            }

            // Reward j goes to slot j, and only six slots exist, so this loop relies on each
            // reward list holding at most six entries.
            for (int j = 0; j < rewardList.Count; j++)
            {
                var rewardType = rewardList[j].RewardType;
                var rewardId = rewardList[j].defineid;
                var rewardNum = rewardList[j].count;
                var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                // A reward with no item config leaves its slot hidden and later rewards keep their
                // own index; for example, a missing second reward shows slots 1 and 3 with a gap
                // between them.
                if (rewardItem != null)
                {
                    listUIIncons[j].LoadItem(rewardItem);
                    // rewardItem is declared inside the loop body, so each anonymous method
                    // captures its own item and each icon opens the info for its own reward.
                    listUIIncons[j].m_pCallBack = delegate ()
                    {
                        showAwardsInfo(rewardItem);
                    };
                    // Written with an uppercase X here, while the rank lists write a lowercase x.
                    listUITexts[j].SetText("X" + rewardNum.ToString());

                    listUIIncons[j].SetVisible(true);
                    listUITexts[j].SetVisible(true);
                }
            }
        }
        m_listPlayers.AdjustSize();
    }

    //show personal aword infomation after click iconItem
    private void showAwardsInfo(Item.Config rewardItem)
    {
        // Hands the clicked reward's item config to the UIItemInfo instance, which shows its info
        // layer.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }


    /// <summary>
    /// Rebuilds the list with one line per band of m_benfuList that has rewards, in ascending
    /// startRank order.
    /// </summary>
    private void ShowBenfuRewardList()
    {
        // Fixed at 1; lines whose band covers rank 1 get the paihangdi04 background. That check
        // runs only in the branch for lines from index 3 on, so it applies only when such a band
        // sorts to that position.
        uint t_serverday = 0;
        t_serverday = 1;
        m_listPlayers.Clear();

        // Sorts ascending by startRank, in place; for example, bands starting at 11, 1 and 4 come
        // out as 1, 4, 11.
        m_benfuList.Sort(delegate (SupperLottoRankShow a, SupperLottoRankShow b)
        {
            if (a.startRank < b.startRank)
                return -1;
            else
                return 1;
        }); ;

        // Styling below keys on i, the band's index in the sorted list, not on the count of lines
        // added, so a band skipped for having no rewards still uses up its rank image.
        for (int i = 0; i < m_benfuList.Count; i++)
        {
            List<OneReward> rewardList = m_benfuList[i].reward;
            // Bands with a null reward list add no line at all.
            if (rewardList != null)
            {
                UIList.Element element = m_listPlayers.AddLine((int)UIListLine.LineType.LINE_TYPE_NIANSHOU, false, true);

                UIImage bg = (UIImage)(element.m_Collection.GetObject("img_rank_bg", UIObject.UIObjectType.Image));
                UIImage img_rank = (UIImage)(element.m_Collection.GetObject("img_rank", UIObject.UIObjectType.Image));
                UIText txt_rank = (UIText)(element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text));

                UIText txt_reward1 = (UIText)(element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text));
                UIText txt_reward2 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));

                UIIcon icon1 = (UIIcon)(element.m_Collection.GetObject("icon_reward0", UIObject.UIObjectType.Icon));
                UIIcon icon2 = (UIIcon)(element.m_Collection.GetObject("icon_reward1", UIObject.UIObjectType.Icon));
                UIIcon icon3 = (UIIcon)(element.m_Collection.GetObject("icon_reward2", UIObject.UIObjectType.Icon));
                UIIcon icon4 = (UIIcon)(element.m_Collection.GetObject("icon_reward3", UIObject.UIObjectType.Icon));

                // txt_reward0..3 pair with icon_reward0..3 by index, so reward j uses icon j and
                // count text j.
                UIText txticonNum1 = (UIText)(element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text));
                UIText txticonNum2 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));
                UIText txticonNum3 = (UIText)(element.m_Collection.GetObject("txt_reward2", UIObject.UIObjectType.Text));
                UIText txticonNum4 = (UIText)(element.m_Collection.GetObject("txt_reward3", UIObject.UIObjectType.Text));

                List<UIIcon> listUIIncons = new List<UIIcon>();
                listUIIncons.Add(icon1);
                listUIIncons.Add(icon2);
                listUIIncons.Add(icon3);
                listUIIncons.Add(icon4);

                List<UIText> listUITexts3 = new List<UIText>();
                listUITexts3.Add(txticonNum1);
                listUITexts3.Add(txticonNum2);
                listUITexts3.Add(txticonNum3);
                listUITexts3.Add(txticonNum4);

                // All four slots start hidden, so a line shows only as many slots as it has
                // rewards, up to four.
                for (int k = 0; k < listUIIncons.Count; k++)
                {
                    listUIIncons[k].SetVisible(false);
                    listUITexts3[k].SetVisible(false);
                }

                // Stays empty for the first three lines, whose rank is shown by the image instead
                // of text.
                string num = "";

                // The first three sorted bands get the rank_01 to rank_03 images and the
                // paihangdi01 to paihangdi03 backgrounds.
                if (i == 0)
                {
                    img_rank.Load("rank_01", false);
                    bg.Load("paihangdi01", false);
                }
                else if (i == 1)
                {
                    img_rank.Load("rank_02", false);
                    bg.Load("paihangdi02", false);
                }
                else if (i == 2)
                {
                    img_rank.Load("rank_03", false);
                    bg.Load("paihangdi03", false);
                }
                else
                {
                    // Later lines hide the rank image and default to the paihangdi05 background,
                    // which the checks below may replace.
                    img_rank.SetVisible(false);
                    bg.Load("paihangdi05", false);

                    // A single-rank band is formatted with its startRank; for example, startRank =
                    // endRank = 5 passes 5 into the ANIMALSINCOMMING_20 format.
                    if (m_benfuList[i].startRank == m_benfuList[i].endRank)
                    {
                        if (m_benfuList[i].startRank == t_serverday)
                        {
                            bg.Load("paihangdi04", false);
                        }
                        num = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), m_benfuList[i].startRank);
                    }
                    else
                    {
                        // Inclusive range test; a band running from 1 to 10 contains t_serverday =
                        // 1 and gets the paihangdi04 background.
                        if (m_benfuList[i].startRank <= t_serverday && t_serverday <= m_benfuList[i].endRank)
                        {
                            bg.Load("paihangdi04", false);
                        }
                        // For example, startRank 11 and endRank 20 give "11-20", which is then
                        // placed into the same format string.
                        num = m_benfuList[i].startRank + "-" + m_benfuList[i].endRank;
                        num = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), num);
                    }
                }

                txt_rank.SetText(num);


                for (int j = 0; j < rewardList.Count; j++)
                {
                    var rewardType = rewardList[j].RewardType;
                    var rewardId = rewardList[j].defineid;
                    var rewardNum = rewardList[j].count;
                    // Rewards past the fourth are dropped; a band with six rewards shows its first
                    // four.
                    if (j < listUIIncons.Count)
                    {
                        var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);

                        listUIIncons[j].LoadItem(rewardItem);
                        // Each anonymous method captures the rewardItem declared in this
                        // iteration, so each icon opens its own reward.
                        listUIIncons[j].m_pCallBack = delegate ()
                        {
                            showAwardsInfo(rewardItem);
                        };
                        listUITexts3[j].SetText("x" + rewardNum.ToString());
                        listUIIncons[j].SetVisible(true);
                        listUITexts3[j].SetVisible(true);
                    }
                }
            }
        }
        // Resizes the list once, after every line has been added.
        m_listPlayers.AdjustSize();
    }


    /// <summary>
    /// Same steps as ShowBenfuRewardList applied to m_kuafuList; a change to one routine's layout
    /// or styling has to be made in both to keep the tabs alike.
    /// </summary>
    private void ShowKuafuRewardList()
    {
        uint t_serverday = 0;
        t_serverday = 1;
        m_listPlayers.Clear();

        // In-place sort, so the stored list keeps its new order across later tab switches.
        m_kuafuList.Sort(delegate (SupperLottoRankShow a, SupperLottoRankShow b)
        {
            if (a.startRank < b.startRank)
                return -1;
            else
                return 1;
        }); ;

        for (int i = 0; i < m_kuafuList.Count; i++)
        {
            List<OneReward> rewardList = m_kuafuList[i].reward;
            if (rewardList != null)
            {
                UIList.Element element = m_listPlayers.AddLine((int)UIListLine.LineType.LINE_TYPE_NIANSHOU, false, true);

                UIImage bg = (UIImage)(element.m_Collection.GetObject("img_rank_bg", UIObject.UIObjectType.Image));
                UIImage img_rank = (UIImage)(element.m_Collection.GetObject("img_rank", UIObject.UIObjectType.Image));
                UIText txt_rank = (UIText)(element.m_Collection.GetObject("txt_rank", UIObject.UIObjectType.Text));

                UIText txt_reward1 = (UIText)(element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text));
                UIText txt_reward2 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));

                UIIcon icon1 = (UIIcon)(element.m_Collection.GetObject("icon_reward0", UIObject.UIObjectType.Icon));
                UIIcon icon2 = (UIIcon)(element.m_Collection.GetObject("icon_reward1", UIObject.UIObjectType.Icon));
                UIIcon icon3 = (UIIcon)(element.m_Collection.GetObject("icon_reward2", UIObject.UIObjectType.Icon));
                UIIcon icon4 = (UIIcon)(element.m_Collection.GetObject("icon_reward3", UIObject.UIObjectType.Icon));

                UIText txticonNum1 = (UIText)(element.m_Collection.GetObject("txt_reward0", UIObject.UIObjectType.Text));
                UIText txticonNum2 = (UIText)(element.m_Collection.GetObject("txt_reward1", UIObject.UIObjectType.Text));
                UIText txticonNum3 = (UIText)(element.m_Collection.GetObject("txt_reward2", UIObject.UIObjectType.Text));
                UIText txticonNum4 = (UIText)(element.m_Collection.GetObject("txt_reward3", UIObject.UIObjectType.Text));

                List<UIIcon> listUIIncons = new List<UIIcon>();
                listUIIncons.Add(icon1);
                listUIIncons.Add(icon2);
                listUIIncons.Add(icon3);
                listUIIncons.Add(icon4);

                List<UIText> listUITexts3 = new List<UIText>();
                listUITexts3.Add(txticonNum1);
                listUITexts3.Add(txticonNum2);
                listUITexts3.Add(txticonNum3);
                listUITexts3.Add(txticonNum4);

                for (int k = 0; k < listUIIncons.Count; k++)
                {
                    listUIIncons[k].SetVisible(false);
                    listUITexts3[k].SetVisible(false);
                }

                string num = "";

                // Like the other routine, this styling keys on the band index i, not on the count
                // of lines added.
                if (i == 0)
                {
                    img_rank.Load("rank_01", false);
                    bg.Load("paihangdi01", false);
                }
                else if (i == 1)
                {
                    img_rank.Load("rank_02", false);
                    bg.Load("paihangdi02", false);
                }
                else if (i == 2)
                {
                    img_rank.Load("rank_03", false);
                    bg.Load("paihangdi03", false);
                }
                else
                {
                    img_rank.SetVisible(false);
                    bg.Load("paihangdi05", false);

                    if (m_kuafuList[i].startRank == m_kuafuList[i].endRank)
                    {
                        if (m_kuafuList[i].startRank == t_serverday)
                        {
                            bg.Load("paihangdi04", false);
                        }
                        num = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), m_kuafuList[i].startRank);
                    }
                    else
                    {
                        // Inclusive range test against the same fixed t_serverday of 1.
                        if (m_kuafuList[i].startRank <= t_serverday && t_serverday <= m_kuafuList[i].endRank)
                        {
                            bg.Load("paihangdi04", false);
                        }
                        num = m_kuafuList[i].startRank + "-" + m_kuafuList[i].endRank;
                        num = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), num);
                    }
                }

                txt_rank.SetText(num);


                for (int j = 0; j < rewardList.Count; j++)
                {
                    var rewardType = rewardList[j].RewardType;
                    var rewardId = rewardList[j].defineid;
                    var rewardNum = rewardList[j].count;
                    // Only four icon slots exist, so rewards past the fourth are not shown.
                    if (j < listUIIncons.Count)
                    {
                        var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);

                        listUIIncons[j].LoadItem(rewardItem);
                        listUIIncons[j].m_pCallBack = delegate ()
                        {
                            showAwardsInfo(rewardItem);
                        };
                        listUITexts3[j].SetText("x" + rewardNum.ToString());
                        listUIIncons[j].SetVisible(true);
                        listUITexts3[j].SetVisible(true);
                    }
                }
            }
        }
        // Resizes the list after the last line is added.
        m_listPlayers.AdjustSize();
    }

    /// <summary>
    /// The cast requires the selected element's m_UserData to hold a string, which is passed as the
    /// role id.
    /// </summary>
    private void OnClickView()
    {
        string roleid = (string)m_listPlayers.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(roleid);
    }

    /// <summary>
    /// Closes the panel in the same way as the close button.
    /// </summary>
    private void OnBtnPaihang()
    {
        IGameUI<ActivityDaLeTouAwardRank>.Close();
    }

    /// <summary>
    /// Nothing is done per frame; the panel changes only through dealData and the tab handlers.
    /// </summary>
    internal override void OnUpdate()
    {
    }

    private void OnButtonClose()
    {
        IGameUI<ActivityDaLeTouAwardRank>.Close();
    }
    /// <summary>
    /// Destroys the panel that owns every widget cached in the fields.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
