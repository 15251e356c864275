/*
 * Shows the player's pending reward list (newest first), sends claim requests to the server, and
 * updates the list when the server replies. OnCreate registers two reply handlers and builds the
 * panel. ShowRewards then renders RewardManager.m_AllEncList, which is the shared state that every
 * handler reads and edits. A claim can come from a row's button or from the one-key button. Each
 * success reply shows the granted items, removes the claimed entries, re-renders, refreshes
 * MainTop and closes the window once nothing remains.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

class UIRewardList : IGameUI<UIRewardList>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listRewards = null;
    private UIButton m_btnOneKey = null;
    private UIText m_txtOneKey = null;
    /// <summary>
    /// Queue of reward guids that OnUpdate takes from the front, one per step.
    /// </summary>
    List<string> m_listOnekeyRewardID = new List<string>();
    /// <summary>
    /// While true, OnUpdate drains m_listOnekeyRewardID at a paced rate and shows the remaining
    /// count on the one-key label.
    /// </summary>
    private bool m_bStartOneKey = false;
    /// <summary>
    /// Seconds gathered from frame times since the last queued claim was sent; reset to zero on
    /// each send.
    /// </summary>
    private float m_fDelayTime = 0f;

    protected override void OnCreate()
    {
        // Handlers are registered before the panel exists, so a reply that arrives early still
        // reaches this instance.
        Register((int)DKmsgid.MsgID_SC_EncCenterGetEncOK, OnGetRewardResult); 
        Register((int)DKmsgid.MsgID_SC_EncCenterOneKeyGetEncOK, OnGetOneKeyRewardResult); 

        m_uiPanel = UIManager.CreatePanel("ui/uirewardlist.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_onekey_get", OnClickOneKey);
        m_btnOneKey = m_uiPanel.GetObject("btn_onekey_get") as UIButton;
        m_txtOneKey = m_uiPanel.GetObject("txt_onekey_get") as UIText;
        m_listRewards = m_uiPanel.GetObject("list_rewards") as UIList;

        // Must come after the lookups above, because ShowRewards writes into m_listRewards.
        ShowRewards();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartOneKey)
        {
            m_fDelayTime += GameRoot.m_fTimeSinceLastFrame;
            // A claim is sent only after more than one second has passed, so a queue of 3 guids
            // takes just over 3 seconds to empty.
            if (m_fDelayTime > 1f && m_listOnekeyRewardID.Count > 0)
            {
                m_fDelayTime = 0f;
                string strGuid = m_listOnekeyRewardID[0];
                // An empty guid is not sent but is still removed, so it cannot block the queue.
                if (strGuid != "")
                {
                    SendGetRewardMsg(strGuid);
                }
                m_listOnekeyRewardID.RemoveAt(0);
                m_txtOneKey.SetText(StringManager.GetString("LAST_NUM") + ":" + m_listOnekeyRewardID.Count);
            }

            // The drain stops once the queue is empty. The button state and label then go back to
            // their idle values.
            m_bStartOneKey = m_listOnekeyRewardID.Count == 0 ? false : true;
            if (!m_bStartOneKey)
            {
                m_btnOneKey.SetState(0);
                m_txtOneKey.SetText(StringManager.GetString("ONEKEY_GET"));
            }
        }
    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickOneKey()
    {
        // The list is rebuilt on every click, so no guid from an earlier click is queued twice.
        m_listOnekeyRewardID.Clear();
        for (int i = 0; i < RewardManager.m_AllEncList.Count; ++i)
        {
            EncCenterOneItem rewardItem = RewardManager.m_AllEncList[i];            
            foreach (OneReward oneReward in rewardItem.reward)
            {
                if (oneReward.RewardType == 1 && RolePartner.CheckpPartnerCapacity()) continue;
            }
            m_listOnekeyRewardID.Add(rewardItem.guid);
        }

        // Only one request with the onekey flag set is sent. The server's guidlist reply decides
        // which entries are actually removed.
        if (m_listOnekeyRewardID.Count > 0)
        {
            CS_EncCenterGetEnc request = new CS_EncCenterGetEnc();
            request.onekey = 1;
            Network.Send(request); 
        }
    }


    /// <summary>
    /// Rebuilds every row from scratch. It sorts the shared list in place, so later index-based
    /// loops elsewhere see it newest first.
    /// </summary>
    internal void ShowRewards()
    {
        m_listRewards.Clear();
        RewardManager.m_AllEncList.Sort(delegate(EncCenterOneItem a, EncCenterOneItem b)
        {
            // Negating CompareTo on the uint timestamps gives descending order; for example, time
            // 500 sorts before time 300.
            return -a.time.CompareTo(b.time);
        });
        for (int i = 0; i < RewardManager.m_AllEncList.Count; ++i)
        {
            EncCenterOneItem rewardItem = RewardManager.m_AllEncList[i];
            UIList.Element element = m_listRewards.AddLine(0, false, true);
            UIText name = element.m_Collection.GetObject("txt_name") as UIText;
            UIText desc = element.m_Collection.GetObject("txt_desc") as UIText;
            UIText time = element.m_Collection.GetObject("txt_time") as UIText;
            UIButton btnGet = element.m_Collection.GetObject("btn_get") as UIButton;
            name.SetText("#pbtzs0#P" + rewardItem.name + "#pbtzs1#P");
            time.SetText(GetTime(rewardItem.time));
            desc.SetText(rewardItem.desc);  
  
            bool bHasPartner = false;
            // Each row has six icon/count slots. Slots past the reward count are hidden, and
            // rewards beyond the sixth have no slot.
            for (int j = 0; j < 6; ++j)
            {
                UIIcon resIcon = element.m_Collection.GetObject("icon_item" + j) as UIIcon;
                UIText countText = element.m_Collection.GetObject("txt_count" + j) as UIText;
                if (j < rewardItem.reward.Count)
                {
                    UIManager.UICallBackDelegate showPartnerInfo = null;
                    OneReward oneReward = rewardItem.reward[j];
                    Item.Config rewardInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)oneReward.RewardType, oneReward.defineid);
                    if (rewardInfo != null)
                    {
                        resIcon.LoadItem(rewardInfo, true);
                        // The lambda captures this slot's rewardInfo, so tapping an icon opens the
                        // info layer for that exact item.
                        resIcon.m_pCallBack = showPartnerInfo ?? (showPartnerInfo = () => IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardInfo, 0, 0));
                    
                        // changeWan formats the count before it is prefixed with "x".
                        countText.SetText("x" + GameCommon.changeWan(oneReward.count, 100));

                        bHasPartner = oneReward.RewardType == 1;
                    }
                }
                else
                {
                    resIcon.SetVisible(false);
                    countText.SetVisible(false);
                }
            }

            // rewardItem and bHasPartner are declared inside the loop, so each button's delegate
            // captures its own row's values and not the last row's.
            btnGet.m_pCallBack = delegate() { OnClickGet(rewardItem.guid, bHasPartner); };
        }
        m_listRewards.AdjustSize();
    }

    private void OnClickGet( string strGuid, bool bHasPartner)
    {
        // If the partner capacity check returns true for a reward that includes a partner, the
        // claim is not sent.
        if (bHasPartner)
        {
            if (RolePartner.CheckpPartnerCapacity()) return;
        }
        SendGetRewardMsg(strGuid);
    }

    private void SendGetRewardMsg( string strGuid)
    {
        CS_EncCenterGetEnc request = new CS_EncCenterGetEnc();
        request.guid = strGuid;
        Network.Send(request); 
    }

    /// <summary>
    /// Index 0 clears the open UIs and opens the partner recycle screen; index 1 clears them and
    /// opens the partner sell screen; any other index does nothing.
    /// </summary>
    void CostPartnerCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.Clear();
            IGameUI<UIPartnerSell>.Instance();
        }
    }

    void OnGetRewardResult(GaldevioPacket p)
    {
        SC_EncCenterGetEncOK recv = new SC_EncCenterGetEncOK(p);
        // Error codes 0 and 1 are both handled as success; any other code is only logged.
        if (recv.errcode == 0 || recv.errcode == 1)
        {
            EncCenterOneItem reward = null;
            for (int i = 0; i < RewardManager.m_AllEncList.Count; ++i)
            {
                if(RewardManager.m_AllEncList[i].guid == recv.guid)
                {
                    reward = RewardManager.m_AllEncList[i] ;
                    break;
                }
            }
            // If the guid is no longer in the list, the reply is ignored and nothing is shown or
            // re-rendered.
            if (reward != null)
            {
                List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
                for (int i = 0; i < reward.reward.Count; ++i)
                {
                    UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                    info.itemtype = (byte)reward.reward[i].RewardType;
                    info.id = reward.reward[i].defineid;
                    info.num = reward.reward[i].count;
                    list.Add(info);
                }
                UIGetRewards.ShowResult(list);

                // The entry is removed only after its rewards have been copied for the result
                // popup, because that popup reads from this entry.
                RewardManager.m_AllEncList.Remove(reward);
                ShowRewards();
                if (IGameUI<MainTop>.Instance(false) != null) IGameUI<MainTop>.Instance(false).RefreshRewardState();

                if (RewardManager.m_AllEncList.Count == 0)
                {
                    // Closing through the static accessor ends the window once the last reward has
                    // been claimed.
                    IGameUI<UIRewardList>.Close();
                }
                
            }
        }
        else
        {
            Debug.Log("SC_EncCenterGetEncOK is error");

        }

    }

    void OnGetOneKeyRewardResult(GaldevioPacket p)
    {
        SC_EncCenterOneKeyGetEncOK recv = new SC_EncCenterOneKeyGetEncOK(p);
        if (recv.errcode == 0 || recv.errcode == 1)
        {
            List<EncCenterOneItem> rewards = new List<EncCenterOneItem>();
            for (int i = 0; i < RewardManager.m_AllEncList.Count; ++i)
            {
                // Only entries whose guid the server returned are claimed. Local entries the
                // server left out stay in the list.
                if (recv.guidlist.Contains(RewardManager.m_AllEncList[i].guid))
                {
                    rewards.Add(RewardManager.m_AllEncList[i]);
                }
            }
            if (rewards.Count>0)
            {
                Hashtable ht = new Hashtable();
                for (int i = 0; i < rewards.Count; ++i)
                {
                    for (int j = 0; j < rewards[i].reward.Count; ++j)
                    {
                        // Rewards are merged by a "type_id" key. For example, two entries giving
                        // type 2, id 1001 with counts 5 and 3 produce one "2_1001" entry with
                        // count 8.
                        string temp = rewards[i].reward[j].RewardType + "_" + rewards[i].reward[j].defineid;
                        if (ht.ContainsKey(temp))
                        {
                            // Values are always stored as boxed uint, so this unbox matches what
                            // was added.
                            uint a = (uint)ht[temp];
                            a = a + rewards[i].reward[j].count;
                            ht[temp] = a;
                        }
                        else
                        {
                            uint a = rewards[i].reward[j].count;
                            ht.Add(temp, a);
                        }
                    }
                }

                List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
                // Hashtable key order is not defined, so the merged rewards may appear in any
                // order in the popup.
                ArrayList sortArr = new ArrayList(ht.Keys); 
                for (int i = 0; i < sortArr.Count; i++) 
                { 
                   string str = (string)sortArr[i];
                   string[] strs = str.Split('_');
                   // Parsing splits the key built above back into its type and id parts.
                   uint rewardType = uint.Parse(strs[0]);
                   uint id = uint.Parse(strs[1]);
                   uint num = (uint)ht[str];
                   UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                   info.itemtype = (byte)rewardType;
                   info.id = id;
                   info.num = num;
                   list.Add(info);
                }
                UIGetRewards.ShowResult(list);
                // The loop runs backwards, so RemoveAt does not shift the indices that are still
                // to be visited.
                for (int i = RewardManager.m_AllEncList.Count - 1; i >= 0; --i)
                {
                    if (recv.guidlist.Contains(RewardManager.m_AllEncList[i].guid))
                    {
                        RewardManager.m_AllEncList.RemoveAt(i);
                    }
                }
                ShowRewards();
                if (IGameUI<MainTop>.Instance(false) != null) IGameUI<MainTop>.Instance(false).RefreshRewardState();

                if (RewardManager.m_AllEncList.Count == 0)
                {
                    IGameUI<UIRewardList>.Close();
                }
            }
           
        }
        else
        {
            Debug.Log("SC_EncCenterGetEncOK is error");
        }
    }

    /// <summary>
    /// Turns a server timestamp in seconds into a relative label, using the largest whole unit
    /// only. For example, an interval of 7300 seconds is 0 whole days and 2 whole hours, so the
    /// hour format is used with 2.
    /// </summary>
    string GetTime(uint time)//!<--时间戳转化
    {
        string strTime = StringManager.GetString("MAIL_JUST_AGO");

        int interval = (int)RoleInfo.getServerTimeNow() - (int)time;
        // A zero or negative interval, or one under 60 seconds, leaves the "just ago" text.
        if (interval > 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(interval);
            if ((uint)span.TotalDays != 0)
                strTime = string.Format(StringManager.GetString("MAIL_DAY_AGO"), (uint)span.TotalDays);
            else if ((uint)span.TotalHours != 0)
                strTime = string.Format(StringManager.GetString("MAIL_HOUR_AGO"), (uint)span.TotalHours);
            else if ((uint)span.TotalMinutes != 0)
                strTime = string.Format(StringManager.GetString("MAIL_MIN_AGO"), (uint)span.TotalMinutes);

        }
        return strTime;
    }




}
