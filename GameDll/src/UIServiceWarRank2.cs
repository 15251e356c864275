/*
 * Shows the cross-server arena ranking and its reward tiers in one list switched by two tab
 * buttons, plus a countdown to the arena end. OnCreate works out the remaining seconds and
 * requests the ranking. ShowRank fills the list with line template 0 from the list it is given.
 * ShowReward fills it with template 1 from ServiceWarConfig.m_ListArenaRankEnc. Both clear the
 * list and swap the tab button states, so whichever ran last owns the list. Head icons request a
 * player lookup, and reward icons re-parse their entry string to open item info.
 */
using System.Collections.Generic;

class UIServiceWarRank2 : IGameUI<UIServiceWarRank2>
{
    UIPanel	m_uiPanel = null;

    UIList	m_listInfos = null;
    UIText m_txtMyRank = null;
    UIText m_txtTime = null;
    UIText m_txtNoneTips = null;

    UIButton	m_btnRank = null;
    UIButton	m_btnReward = null;

    /// <summary>
    /// Seconds left, counted down locally by OnUpdate.
    /// </summary>
    double	m_fEndTime = 0.0f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_rank2.xml");
        m_uiPanel.SetCallBack("btn_close", OnButtonClose);
        m_uiPanel.SetCallBack("btn_rank", OnButtonRank);
        m_uiPanel.SetCallBack("btn_reward", OnButtonReward);
        m_listInfos = (UIList)m_uiPanel.GetObject("list_infos");
        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_my_rank");
        m_txtTime = (UIText)m_uiPanel.GetObject("txt_time");
        m_btnRank = (UIButton)m_uiPanel.GetObject("btn_rank");
        m_btnReward = (UIButton)m_uiPanel.GetObject("btn_reward");
        m_txtTime.SetText("");

        m_txtNoneTips = (UIText)m_uiPanel.GetObject("txt_none_tips");
        m_txtNoneTips.SetText("");

        double fServerTime = RoleInfo.getServerTimeNow();
        // This is negative when the arena has already ended, so no timer is shown.
        m_fEndTime = ServiceWarManager.m_nArenaEndTime - fServerTime;

        ServiceWarManager.SendGetArenaRank();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_fEndTime > 0)
        {
            // Once the value drops below zero the text is cleared, and the outer check stops
            // further updates.
            m_fEndTime -= UnityEngine.Time.deltaTime;
            if (m_fEndTime < 0)
                m_txtTime.SetText("");
            else
                m_txtTime.SetText(StringManager.GetString("OVER_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)m_fEndTime));
        }
    }

    void OnButtonClose()
    {
        Close();
    }

    /// <summary>
    /// The rank tab asks the server again instead of redrawing from cached data.
    /// </summary>
    void OnButtonRank()
    {
        ServiceWarManager.SendGetArenaRank();
    }

    /// <summary>
    /// The reward tab is built locally from config, with no request.
    /// </summary>
    void OnButtonReward()
    {
        ShowReward();
    }

    internal void ShowRank(List<stKFArenaSortItem> listRank)
    {
        m_txtMyRank.SetVisible(true);
        // ShowReward sets the opposite states on these two buttons.
        m_btnRank.SetState((int)BoxStates.Over);
        m_btnReward.SetState((int)BoxStates.UnHighLight);
        uint uMaxRank = ServiceWarConfig.GetArenaMaxRank();
        // The own rank is shown only when it is positive and within the config maximum. For
        // example, with a maximum of 100, rank 120 shows the no-rank text.
        if (uMaxRank > 0 && ServiceWarManager.m_uArenaRank > 0 && uMaxRank >= ServiceWarManager.m_uArenaRank)
            m_txtMyRank.SetText(StringManager.GetString("ARENA_CUR_RANK") + ":" + ServiceWarManager.m_uArenaRank);
        else
            m_txtMyRank.SetText(StringManager.GetString("ARENA_CUR_RANK") + ":" + StringManager.GetString("DUP_RANK_NOMINE"));

        m_listInfos.Clear();
        for (var i = 0; i < listRank.Count; i++)
        {
            stKFArenaSortItem pInfo = listRank[i];
            if (pInfo != null)
            {
                UIList.Element element = m_listInfos.AddLine(0);

                UIImage imgRank = (UIImage)element.m_Collection.GetObject("image_rank");
                UIIcon iconHead = (UIIcon)element.m_Collection.GetObject("icon_head");
                UIText txtRank = (UIText)element.m_Collection.GetObject("txt_rank");
                UIText txtName = (UIText)element.m_Collection.GetObject("txt_name");
                UIText txtService = (UIText)element.m_Collection.GetObject("txt_service");
                UIText txtPower = (UIText)element.m_Collection.GetObject("txt_power");
                UIText txtVip = (UIText)element.m_Collection.GetObject("txt_vip");

                // Ranks up to 3 load rank_0 plus the row position (1 to 3) as an image. Other
                // ranks hide the image and show formatted text.
                if (pInfo.rank <= 3)
                {
                    txtRank.SetVisible(false);
                    imgRank.Load("rank_0" + (i + 1), false);
                }
                else
                {
                    txtRank.SetText(string.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), pInfo.rank));
                    imgRank.SetVisible(false);
                }

                iconHead.Load(pInfo.icon.ToString(), pInfo.color, Item.ItemType.Partner, 0);
                iconHead.m_pCallBack = OnClickPlayer;
                // OnClickPlayer reads this item back from the clicked icon.
                iconHead.m_UserData = pInfo;

                txtName.SetText(GameCommon.GetQualityColor(pInfo.name, pInfo.color));
                txtService.SetText(ServiceWarManager.GetServerName(pInfo.gsid, pInfo.servername));
                txtPower.SetText(StringManager.GetString("ARENA_POWER") + ":" + GameCommon.changeWan(pInfo.zdl, 100));
                txtVip.SetText(pInfo.vip.ToString());
            }
        }
        m_listInfos.AdjustSize();

        // The empty tip depends on how many lines were actually added, not on listRank.Count,
        // because null entries add no line.
        if (m_listInfos.m_ListElement.Count > 0)
            m_txtNoneTips.SetText("");
        else
            m_txtNoneTips.SetText(StringManager.GetString("SERVICE_WAR_NO_RANK"));
    }

    void OnClickPlayer()
    {
        // m_pSender is the clicked head icon, whose UserData was set in ShowRank.
        if (UIManager.m_pSender != null)
        {
            stKFArenaSortItem pInfo = (stKFArenaSortItem)UIManager.m_pSender.m_UserData;
            if (pInfo != null)
            {
                ServiceWarManager.SendLookPlayerMsg(pInfo.playerId, pInfo.gsid);
            }
        }
    }

    void ShowReward()
    {
        m_txtMyRank.SetVisible(false);
        m_btnRank.SetState((int)BoxStates.UnHighLight);
        m_btnReward.SetState((int)BoxStates.Over);

        m_listInfos.Clear();

        // Adds one line per config tier.
        foreach (uint uMinRank in ServiceWarConfig.m_ListArenaRankEnc.Keys)
        {
            ServiceWarConfig.RankEnc pEnc = (ServiceWarConfig.RankEnc)ServiceWarConfig.m_ListArenaRankEnc[uMinRank];
            if (pEnc != null)
            {
                UIList.Element element = m_listInfos.AddLine(1);

                UIText txdRank = (UIText)element.m_Collection.GetObject("txt_rank");
                // A tier covering a single rank formats just that rank. Otherwise the format gets
                // "min-max", for example "4-10".
                if (pEnc.m_uMinRank == pEnc.m_uMaxRank)
                    txdRank.SetText(string.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), pEnc.m_uMaxRank));
                else
                    txdRank.SetText(string.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), pEnc.m_uMinRank + "-" + pEnc.m_uMaxRank));

                string[] mRewards = pEnc.m_strEnc.Split(';');
                // There are five fixed slots, icon_enc_0 to icon_enc_4, and entries beyond five
                // are not shown. A slot is hidden when it has no entry or its item cannot be
                // resolved.
                for (var j = 0; j < 5; j++)
                {
                    UIIcon iconEnc = (UIIcon)element.m_Collection.GetObject("icon_enc_" + j);
                    UIText txtNum = (UIText)element.m_Collection.GetObject("txt_num_" + j);
                    if (j < mRewards.Length)
                    {
                        string[] mReward = mRewards[j].Split('-');
                        uint uRewardType = uint.Parse(mReward[0]);
                        uint uItemID = uint.Parse(mReward[1]);
                        uint uNum = uint.Parse(mReward[2]);

                        Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemID);
                        if (itemInfo != null)
                        {
                            iconEnc.LoadItem(itemInfo, true);
                            // Keeps the raw 'type-id-count' entry so OnClickItem can parse it
                            // again.
                            iconEnc.m_UserData = mRewards[j];
                            iconEnc.m_pCallBack = OnClickItem;

                            txtNum.SetText("x" + ServiceWarManager.ChangeNumberToString(uNum));
                            // Skips the hiding below for a slot that was filled.
                            continue;
                        }
                    }

                    iconEnc.SetVisible(false);
                    txtNum.SetVisible(false);
                }
            }
        }
        m_listInfos.AdjustSize();
        // Clears the empty tip, which ShowRank may have set.
        m_txtNoneTips.SetText("");
    }

    void OnClickItem()
    {
        if (UIManager.m_pSender != null)
        {
            string strMsg = (string)UIManager.m_pSender.m_UserData;
            string[] mParams = strMsg.Split(new char[] { '-' });
            // The entry's fields are type, id and count, and the count is passed to the item info
            // view.
            if (mParams.Length >= 3)
            {
                uint uRewardType = uint.Parse(mParams[0]);
                uint uItemID = uint.Parse(mParams[1]);
                uint uNum = uint.Parse(mParams[2]);

                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemID);
                if (itemInfo != null)
                {
                    IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemInfo, (int)uNum, 0);
                }
            }
        }
    }
}
