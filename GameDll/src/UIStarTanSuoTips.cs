/*
 * Shows the outcome of one star scan from the server reply given to ShowResult: the star's name,
 * description, icon and background, and the scan cost or free scans left. It also shows either up
 * to three players found there with up to four merged rewards, or, when no players came back, the
 * star's configured timed and first rewards. m_resultData holds that reply, and every click
 * handler reads its ScanStarId, so ShowResult must run before any click. Continue and close may
 * send CS_JDPU_SaveScanStar with isOpenUI 3, and the kaicai button sends it with isOpenUI 2,
 * asking for confirmation first if the server data already holds a star.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIStarTanSuoTips : IGameUI<UIStarTanSuoTips>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIButton m_closeUi1 = null;
    private UIButton m_kaiCai = null;
    private UIText m_kaiCaiTxt = null;
    private UIText m_tipsTxt = null;
    private UIText m_titleTxt = null;
    /// <summary>
    /// Six star images, star_image0 to star_image5. At most the one whose index equals the star's
    /// m_icon is shown.
    /// </summary>
    private UIImage[] m_starIcon= new UIImage[6];
    private UIList m_list = null;
    /// <summary>
    /// Server reply stored by ShowResult. The click handlers and both display methods dereference
    /// it, so it must be set before they run.
    /// </summary>
    private SC_JDPU_ScanOnce m_resultData = null;
    /// <summary>
    /// Four reward slots on the panel itself, separate from the four slots inside the list line
    /// built when no players were found.
    /// </summary>
    private UIIcon[] m_itemAwardIcon = new UIIcon[4];
    private UIText[] m_itemAwardNum = new UIText[4];
    private UIImage m_starBackImage = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistartansuotips.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uistartansuotips.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("jixu");
        m_kaiCai = (UIButton)m_uiPanel.GetObject("kaicai");
        m_kaiCaiTxt = (UIText)m_uiPanel.GetObject("kaicaitxt");
        m_tipsTxt = (UIText)m_uiPanel.GetObject("tipstxt");
        m_list = (UIList)m_uiPanel.GetObject("star");
        m_starBackImage = (UIImage)m_uiPanel.GetObject("ts_xingqiukuang");
        m_titleTxt = (UIText)m_uiPanel.GetObject("xqname");
        m_closeUi1 = (UIButton)m_uiPanel.GetObject("btnclose");
        // One loop fills both arrays: indices 0 to 5 for the star images, which start hidden, and
        // 0 to 3 for the panel's reward icons and counts.
        for (int i = 0; i < 6; i++)
        {
            m_starIcon[i] = (UIImage)m_uiPanel.GetObject("star_image" + i);
            m_starIcon[i].SetVisible(false);

            if(i < 4)
            {
                m_itemAwardIcon[i] = (UIIcon)m_uiPanel.GetObject("icon_item" + i);
                m_itemAwardNum[i] = (UIText)m_uiPanel.GetObject("txt_num" + i);
            }
        }

        // A missing continue button ends setup before any callback is wired, the list is
        // configured or the sound plays.
        if (m_closeUi == null)
        {
            UnityEngine.Debug.Log("ui/uistartansuotips.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnJiXuClick;
        m_kaiCai.m_pCallBack = OnKaiCaiClick;
        m_closeUi1.m_pCallBack = OnClickClose;

        // Each ShowPlayerPanel call adds exactly one line to this list, and rolling is turned off
        // for it.
        m_list.m_bRollEnable = false;

        // The scan sound plays once per panel creation, not once per ShowResult call.
        AudioManager.Play("audio/yinxiao_ui_tansuo.wav.audio");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
       
    }

    void OnJiXuClick()
    {
        // The save message goes out only while the server data's ScanStarId is 0, and it sends the
        // scanned star with isOpenUI 3.
        if (StarManage.m_starSveverData.ScanStarId == 0)
        {
            Network.Send(new CS_JDPU_SaveScanStar() { ScanStarId = m_resultData.ScanStarId, isOpenUI = 3 });
        }
        Close();
        // After this popup closes, the explore panel is asked to scan again, but only when
        // Instance(false) returns one.
        if (IGameUI<UIStarTanSuo>.Instance(false) != null)
        {
            IGameUI<UIStarTanSuo>.Instance(false).OnTanSuoClick();
        }
    }

    /// <summary>
    /// Sends the same save as OnJiXuClick, after Close, but starts no new scan.
    /// </summary>
    void OnClickClose()
    {
        Close();
        if (StarManage.m_starSveverData.ScanStarId == 0)
        {
            Network.Send(new CS_JDPU_SaveScanStar() { ScanStarId = m_resultData.ScanStarId, isOpenUI = 3 });
        }
    }

    void OnKaiCaiClick()
    {
        // With a nonzero ScanStarId on the server data, the player must confirm first. The prompt
        // text depends on isMyStar, and button 0 carries the STAR_KEJI_7 label that
        // MessageBoxCallBack treats as confirmation.
        if (StarManage.m_starSveverData.ScanStarId != 0)
        {
            string str = "";
            if(StarManage.m_starSveverData.isMyStar)
            {
                str = StringManager.GetString("STAR_KEJI_8");
            }
            else
            {
                str = StringManager.GetString("STAR_KEJI_20");
            }
            string[] btn = { StringManager.GetString("STAR_KEJI_7"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(str, btn, MessageBoxCallBack, "", false, false, false);
        }
        else
        {
            // When no star is held on the server data, the scanned star is saved at once with
            // isOpenUI 2.
            Network.Send(new CS_JDPU_SaveScanStar() { ScanStarId = m_resultData.ScanStarId, isOpenUI = 2 });
            Close();
        }
    }

    /// <summary>
    /// Index 0 is the first button passed in OnKaiCaiClick and sends the same isOpenUI 2 save. Any
    /// other index leaves the popup open.
    /// </summary>
    internal void MessageBoxCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            Network.Send(new CS_JDPU_SaveScanStar() { ScanStarId = m_resultData.ScanStarId, isOpenUI = 2 });
            Close();
        }
        else
        {
            return;
        }
    }


    void ShowPanelInfo()
    {
        // A defineid with no matching entry leaves the whole panel unchanged, including the list
        // and reward slots.
        StarTanSuoInfo info = StarManage.GetTanSuoInfoByIdx((uint)m_resultData.defineid);
        if (info == null)
            return;
        m_tipsTxt.SetText(info.m_des);
        // The quality colour is m_type plus 2, so a type of 1 uses the colour for quality 3.
        m_titleTxt.SetText(GameCommon.GetQualityColor(info.m_type + 2) + info.m_name);
        m_kaiCaiTxt.SetText(StringManager.GetString("STAR_KEJI_7"));
        ShowPlayerPanel();
        UIText tansuoNum = (UIText)m_uiPanel.GetObject("tansuotimes");
        UIText cast = (UIText)m_uiPanel.GetObject("cast");
        UIImage moneyIcon = (UIImage)m_uiPanel.GetObject("image_money");
        // With no free scans left, the cost useUnBind is shown beside the money icon. With one or
        // more, the free count is formatted into STAR_KEJI_3 and the cost and icon are hidden.
        if (StarManage.m_starSveverData.freeScanCount < 1)
        {
            cast.SetVisible(true);
            moneyIcon.SetVisible(true);
            tansuoNum.SetVisible(false);
            cast.SetText(StarManage.m_starSveverData.useUnBind.ToString());
        }
        else
        {
            cast.SetVisible(false);
            moneyIcon.SetVisible(false);
            tansuoNum.SetVisible(true);
            tansuoNum.SetText(string.Format(StringManager.GetString("STAR_KEJI_3"), StarManage.m_starSveverData.freeScanCount));
        }
    }

    //playerlist itemlist
    void ShowPlayerPanel()
    {
        // The list is cleared first, so a repeated ShowResult call replaces the previous line
        // instead of adding a second one.
        m_list.Clear();
        StarTanSuoInfo info = StarManage.GetTanSuoInfoByIdx((uint)m_resultData.defineid);
        if (info == null)
            return;
        // Shows the image at index m_icon. An m_icon outside 0 to 5 shows none.
        for (int i = 0; i < 6;i++)
        {
            if (info.m_icon == i)
            {
                m_starIcon[i].SetVisible(true);
                break;
            }
        }
        // Two layouts: list template 0 when players were found, or template 1 with the configured
        // rewards otherwise.
        if (m_resultData.playerList.Count > 0)
        {
            // === icon & name ===
            {
                UIList.Element e = m_list.AddLine(0);
                UIIcon[] m_icon = new UIIcon[3];
                UIImage[] m_zlImage = new UIImage[3];
                UIText[] m_zlTxt = new UIText[3];

                for (int i = 0; i < 3; i++)
                {
                    m_icon[i] = (UIIcon)e.m_Collection.GetObject("head" + i);
                    m_zlImage[i] = (UIImage)e.m_Collection.GetObject("ts_zhanlibg" + i);
                    m_zlTxt[i] = (UIText)e.m_Collection.GetObject("zhanli" + i);

                    // Slots past the player count are hidden. For example, two players hide slot 2
                    // only.
                    if (i >= m_resultData.playerList.Count)
                    {
                        m_icon[i].SetVisible(false);
                        m_zlImage[i].SetVisible(false);
                        m_zlTxt[i].SetVisible(false);
                        continue;
                    }

                    //player info
                    m_icon[i].Load(m_resultData.playerList[i].icon.ToString(), m_resultData.playerList[i].color, Item.ItemType.Partner);

                    m_zlTxt[i].SetText(GameCommon.changeWan(m_resultData.playerList[i].power));
                    // The player is copied into a local inside the loop body, so each click
                    // handler keeps its own player instead of sharing the loop variable i.
                    PlayerInfo playerInfo = m_resultData.playerList[i];
                    m_icon[i].m_pCallBack = delegate
                    {
                        OnPlayerClick(playerInfo);
                    };
                }
                // ==== item ====
                List<UIGetRewards.RewardInfo> ServRewardList = new List<UIGetRewards.RewardInfo>();
                // Rewards with the same defineid are merged by summing counts, keeping the first
                // entry's type. For example, (id 5, 2), (id 5, 3), (id 7, 1) become id 5 x5 and id
                // 7 x1, in order of first appearance. Convert.ToByte throws if a RewardType
                // exceeds 255.
                for (int i = 0; i< m_resultData.itemList.Count; i++)
                {
                    uint TYPEID = m_resultData.itemList[i].defineid;
                    uint count = m_resultData.itemList[i].count;
                    uint itemType = m_resultData.itemList[i].RewardType;
                    bool same = false;
                    for (int n = 0; n < ServRewardList.Count; n++)
                    {
                        if (ServRewardList[n].id == TYPEID)
                        {
                            ServRewardList[n].num += count;
                            same = true;
                            break;
                        }
                    }
                    if (!same)
                    {
                        UIGetRewards.RewardInfo info1 = new UIGetRewards.RewardInfo();
                        info1.id = TYPEID;
                        info1.itemtype = System.Convert.ToByte(itemType);
                        info1.num = count;
                        ServRewardList.Add(info1);
                    }
                }
                // Only the first four merged rewards get a slot, and further ones are not shown.
                // Each used slot is made visible again because an earlier result may have hidden
                // it.
                for (int i = 0; i < 4; i++ )
                {
                    if (i >= ServRewardList.Count)
                    {
                        m_itemAwardIcon[i].SetVisible(false);
                        m_itemAwardNum[i].SetVisible(false);
                        continue;
                    }
                    else
                    {
                        m_itemAwardIcon[i].SetVisible(true);
                        m_itemAwardNum[i].SetVisible(true);

                        uint TYPEID = ServRewardList[i].id;
                        uint count = ServRewardList[i].num;
                        uint itemType1 = ServRewardList[i].itemtype;
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType1, TYPEID);
                        if (rewardItem != null)
                        {
                            // The merged count is written onto the returned config, which both the
                            // icon and the click handler read.
                            rewardItem.m_uCount = count;
                            m_itemAwardIcon[i].LoadItem(rewardItem);
                            // rewardItem is declared inside the loop body, so each handler opens
                            // its own config.
                            m_itemAwardIcon[i].m_pCallBack = delegate
                            {
                                awardsOnClick(rewardItem, (int)rewardItem.m_uCount);
                            };
                            m_itemAwardNum[i].SetText("x" + count); 
                        }
                    }
                }
            }
        }
        else
        {
            {
                UIList.Element e = m_list.AddLine(1);
                UIIcon[] m_awardIcon = new UIIcon[4];
                UIText[] m_awardNum = new UIText[4];

                // All eight reward slots start hidden, the four in the new line and the four on
                // the panel, so only the slots filled below show.
                for (int i = 0; i < 4; i++)
                {
                    m_awardIcon[i] = (UIIcon)e.m_Collection.GetObject("item" + i);
                    m_awardNum[i] = (UIText)e.m_Collection.GetObject("num" + i);
                    m_awardNum[i].SetVisible(false);
                    m_awardIcon[i].SetVisible(false);
                    m_itemAwardIcon[i].SetVisible(false);
                    m_itemAwardNum[i].SetVisible(false);
                }
                int itemCount = 0;
                int awardCount = 0;
                string[] aryAward;
                // m_timeReward holds entries split by ';' with fields split by '-'. For example,
                // "2-100-5-1" gives type 2, id 100, count 5 and flag 1. Entries with fewer than
                // four fields, such as the empty one after a trailing ';', are skipped, and a
                // non-numeric field makes Convert.ToUInt32 throw.
                if (info.m_timeReward.Length > 0)
                {
                    aryAward = info.m_timeReward.Split(';');
                    if (aryAward.Length > 0)
                    {
                        for (int i = 0; i < aryAward.Length; i++)
                        {
                            string rewardItem=aryAward[i];
                            string[] rewardInfo = rewardItem.Split('-');
                            if (rewardInfo.Length >= 4)//type-id-count-ifShiXiang
                            {
                                UInt32 typeID = System.Convert.ToUInt32(rewardInfo[1]);
                                uint rewardCount = System.Convert.ToUInt32(rewardInfo[2]);
                                uint itemType = System.Convert.ToUInt32(rewardInfo[0]);
                                UInt32 booolTime = System.Convert.ToUInt32(rewardInfo[3]);
                                Item.Config item= RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, typeID);
                                if (item != null)
                                {
                                    item.m_uCount = rewardCount;
                                    // Flag 1 entries fill the list line's slots and all other
                                    // flags fill the panel's slots. Each side is capped at four,
                                    // and extra entries are dropped.
                                    if (booolTime == 1)//时限奖励
                                    {
                                        if (itemCount < 4)
                                        {
                                            m_awardIcon[itemCount].SetVisible(true);
                                            m_awardNum[itemCount].SetVisible(true);
                                            m_awardIcon[itemCount].LoadItem(item);
                                            m_awardIcon[itemCount].m_pCallBack = delegate
                                            {
                                                awardsOnClick(item);
                                            };
                                            m_awardNum[itemCount].SetText("x" + rewardCount);
                                            itemCount++;
                                        }
                                    }
                                    else
                                    {
                                        if (awardCount < 4)
                                        {
                                            m_itemAwardIcon[awardCount].SetVisible(true);
                                            m_itemAwardNum[awardCount].SetVisible(true);
                                            m_itemAwardIcon[awardCount].LoadItem(item);
                                            m_itemAwardIcon[awardCount].m_pCallBack = delegate
                                            {
                                                awardsOnClick(item);
                                            };
                                            m_itemAwardNum[awardCount].SetText("x" + rewardCount);
                                            awardCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // First rewards need only three fields and keep filling the panel slots after the
                // non-flag-1 timed rewards, under the same cap of four. With three such timed
                // rewards, only the first first-reward entry fits.
                if (info.m_firstReward.Length>0)
                {
                    aryAward = info.m_firstReward.Split(';');
                    if (aryAward.Length > 0)
                    {
                        for (int i = 0; i < aryAward.Length; i++)
                        {
                            string rewardItem =aryAward[i];
                            string[] rewardInfo = rewardItem.Split('-');
                            if (rewardInfo.Length >= 3)
                            {
                                UInt32 typeID = System.Convert.ToUInt32(rewardInfo[1]);
                                uint rewardCount = System.Convert.ToUInt32(rewardInfo[2]);
                                uint itemType = System.Convert.ToUInt32(rewardInfo[0]);
                                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, typeID);
                                if (item != null && awardCount < 4)
                                {
                                    item.m_uCount = rewardCount;
                                    m_itemAwardIcon[awardCount].SetVisible(true);
                                    m_itemAwardNum[awardCount].SetVisible(true);
                                    m_itemAwardIcon[awardCount].LoadItem(item);
                                    m_itemAwardIcon[awardCount].m_pCallBack = delegate
                                    {
                                        awardsOnClick(item);
                                    };
                                    m_itemAwardNum[awardCount].SetText("x" + rewardCount);
                                    awardCount++;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The background name is the prefix plus m_icon, so an m_icon of 2 loads
        // "ts_xingqiukuang2".
        m_starBackImage.Load("ts_xingqiukuang" + info.m_icon);
        // Hides every star image except the one for m_icon, undoing an image shown for a previous
        // result.
        for (int i = 0; i < 6; i++)
        {
            UIImage starIcon = (UIImage)m_uiPanel.GetObject("star_image" + i);
            if (i != info.m_icon)
            {
                starIcon.SetVisible(false);
            }
        }
        // Resizes the list after its single line has been added.
        m_list.AdjustSize();
    }

    /// <summary>
    /// For any other player in the result, opens player info through ChatManage. Null entries are
    /// ignored.
    /// </summary>
    void OnPlayerClick(PlayerInfo playerInfo)
    {
        // 不能查看自己
        if (playerInfo == null || playerInfo.playerid == RoleInfo.m_strGuid)
        {
            return;
        }

        ChatManage.showPlayerInfo(playerInfo.playerid);
    }

    /// <summary>
    /// Opens the item info layer with the count stored on the config.
    /// </summary>
    void awardsOnClick(Item.Config config, int count = 0)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(config, (int)config.m_uCount);
    }

    /// <summary>
    /// A null reply is ignored and the previous result stays on screen. Otherwise it replaces
    /// m_resultData and the whole panel is redrawn.
    /// </summary>
    internal void ShowResult(SC_JDPU_ScanOnce resultData)
    {
        if (resultData == null)
        {
            return;
        }

        m_resultData = resultData;

        ShowPanelInfo();
    }
}
