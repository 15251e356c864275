/*
 * Lists cross-server arena rewards by rank and shows a countdown to the arena end. OnCreate works
 * out the remaining seconds from server time and requests the reward data. ShowEnc rebuilds the
 * list from ServiceWarManager's sorted rank list, its claimed and claimable rank lists, and the
 * reward config. OnUpdate only ticks the countdown, so each row's button state reflects m_fEndTime
 * as it was when ShowEnc ran. Clicking a row sends a claim request, or opens a gift or item view.
 */
using System.Collections;

class UIServiceWarEnc2 : IGameUI<UIServiceWarEnc2>
{
    UIPanel m_uiPanel = null;

    UIList m_listEnc = null;
    UIText m_txtTime = null;

    /// <summary>
    /// Seconds left, counted down locally from the value computed at creation.
    /// </summary>
    double m_fEndTime = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_enc2.xml");
        m_uiPanel.SetCallBack("btn_close", OnButtonClose);
        m_listEnc = (UIList)m_uiPanel.GetObject("list_enc");
        m_txtTime = (UIText)m_uiPanel.GetObject("txt_time");
        m_txtTime.SetText("");

        double fServerTime = RoleInfo.getServerTimeNow();
        // This is negative when the arena has already ended, so OnUpdate never shows a timer.
        m_fEndTime = ServiceWarManager.m_nArenaEndTime - fServerTime;

        ServiceWarManager.SendGetAllServiceEnc();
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

    internal void ShowEnc()
    {
        // 计算可领对应的排名
        Hashtable mHash = new Hashtable();
        // Maps each server id to its best (lowest) rank. For example, server A with ranks 1 and 4
        // gives A:1.
        foreach (stKFArenaSortItem pItem in ServiceWarManager.m_ArenaSortList)
        {
            if (mHash.ContainsKey(pItem.gsid))
            {
                uint uRank = (uint)mHash[pItem.gsid];
                mHash[pItem.gsid] = System.Math.Min(uRank, pItem.rank);
            }
            else
            {
                mHash.Add(pItem.gsid, pItem.rank);
            }
        }

        // Uses server time, unlike m_fEndTime, which is counted down locally.
        bool bOver = RoleInfo.getServerTimeNow() > ServiceWarManager.m_nArenaEndTime;

        m_listEnc.Clear();
        for (var i = 0; i < ServiceWarManager.m_ArenaSortList.Count; i++)
        {
            stKFArenaSortItem pInfo = ServiceWarManager.m_ArenaSortList[i];
            // After the arena ends, a row is kept only if its rank is some server's best rank.
            // With A:1 and B:2, a rank-4 row is dropped while ranks 1 and 2 stay.
            if (pInfo != null)
            {
                // 跳过不是第一名的冠军
                if (bOver && !mHash.ContainsValue(pInfo.rank))
                {
                    continue;
                }

                UIList.Element element = m_listEnc.AddLine(0);

                UIImage imgRank = (UIImage)element.m_Collection.GetObject("img_rank");
                UIIcon iconHead = (UIIcon)element.m_Collection.GetObject("icon_enc");
                UIText txtNum = (UIText)element.m_Collection.GetObject("txt_num");
                UIText txtRank = (UIText)element.m_Collection.GetObject("txt_rank");
                UIText txtName = (UIText)element.m_Collection.GetObject("txt_name");
                UIText txtService = (UIText)element.m_Collection.GetObject("txt_service");
                UIText txtState = (UIText)element.m_Collection.GetObject("txt_state");
                UIButton btnGet = (UIButton)element.m_Collection.GetObject("btn_get");
                UIText txtGet = (UIText)element.m_Collection.GetObject("txt_get");

                // The reward config is a ';'-separated list of 'type-id-count' entries. Only the
                // first entry is shown, and an entry with fewer than three fields leaves the icon
                // unset.
                ServiceWarConfig.ServiceEnc pEnc = ServiceWarConfig.GetBuyServiceEnc(pInfo.rank);
                if (pEnc != null)
                {
                    // 领一个
                    string[] mRewards = pEnc.m_strEnc.Split(';');
                    if (mRewards.Length > 0)
                    {
                        string[] mReward = mRewards[0].Split('-');
                        if (mReward.Length >= 3)
                        {
                            uint uRewardType = uint.Parse(mReward[0]);
                            uint uItemID = uint.Parse(mReward[1]);
                            uint uNum = uint.Parse(mReward[2]);

                            Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemID);
                            if (itemInfo != null)
                            {
                                iconHead.LoadItem(itemInfo, true);
                                // The closure captures this row's itemInfo, so each icon opens its
                                // own reward.
                                iconHead.m_pCallBack = delegate()
                                {
                                    OnClickEnc(itemInfo.m_uID);
                                };

                                txtNum.SetText("x" + ServiceWarManager.ChangeNumberToString(uNum));
                            }
                        }
                    }
                }

                // Ranks 1 to 3 each have their own image. Higher ranks share image 4 and show the
                // rank number as text.
                imgRank.Load("zb_" + (pInfo.rank > 3 ? 4 : pInfo.rank), false);
                txtRank.SetText(pInfo.rank.ToString());
                txtRank.SetVisible(pInfo.rank > 3);

                txtName.SetText(GameCommon.GetQualityColor(pInfo.name, pInfo.color));

                txtService.SetText(pInfo.servername);

                // While the countdown is running, the claim button is hidden and a not-finished
                // text is shown.
                if (m_fEndTime > 0)
                {
                    btnGet.SetVisible(false);
                    txtGet.SetVisible(false);
                    txtState.SetText(StringManager.GetString("SERVICE_WAR_WAR2_NOT_OVER"));
                }
                else if (ServiceWarManager.m_GetEncList.Contains(pInfo.rank))
                {
                    // The rank has already been claimed, so the button is shown in state 2.
                    btnGet.SetState(2);
                    txtGet.SetText(StringManager.GetString("MISSION_GET3"));
                    txtState.SetVisible(false);
                }
                else if (ServiceWarManager.m_GetEncList.Count == 0 && RoleInfo.m_uLevel >= 60 && ServiceWarManager.m_CanGetList.Contains(pInfo.rank))
                {
                    // Claiming is offered only when nothing has been claimed yet, the role is
                    // level 60 or higher, and the rank is in the claimable list. pInfo is declared
                    // inside the loop, so each closure sends its own row's rank.
                    btnGet.m_pCallBack = delegate()
                    {
                        OnClickGet(pInfo.rank);
                    };
                    txtGet.SetText(StringManager.GetString("MISSION_GET2"));
                    txtState.SetVisible(false);
                }
                else
                {
                    // Every other case shows the button in state 2 with the MISSION_GET1 text.
                    btnGet.SetState(2);
                    txtGet.SetText(StringManager.GetString("MISSION_GET1"));
                    txtState.SetVisible(false);
                }
            }
        }
        m_listEnc.AdjustSize();
    }

    void OnClickGet(uint uRank)
    {
        ServiceWarManager.SendGetOneServiceEnc(uRank);
    }

    void OnClickEnc(uint uEncID)
    {
        // An ID that has a gift bag opens the gift view. Otherwise it falls back to item info, and
        // an unknown ID opens nothing.
        GiftBagInfo gift = GiftBagManage.getGiftBagInfoByDefineid(uEncID);
        if (gift != null)
        {
            IGameUI<UIGiftView>.Instance().ShowGift(uEncID);
        }
        else
        {
            Item.Config itemInfo = Item.GetItem(uEncID);
            if (itemInfo != null)
            {
                IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemInfo, 0, 0);
            }
        }
    }
}
