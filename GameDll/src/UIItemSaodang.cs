/*
 * Drives a repeated item use: each time the countdown runs out, one use request for the stored
 * item is sent, and each reward list passed to addWapReward adds a row of icons, lowers the
 * remaining count and arms the next send. UseCountSet must run first to set the item and count and
 * to start the countdown. When the count runs out or the button is pressed, ZongJi appends a row
 * totalling every reward received, and a second press closes the panel. After rows are added the
 * list is scrolled so the newest row comes into view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIItemSaodang : IGameUI<UIItemSaodang>
{
	protected override void OnCreate()
	{
        m_uiPanel = UIManager.CreatePanel("ui/itemusesaodang.xml");
        m_uiPanel.SetCallBack("common_x", this.OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        m_List = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);
        m_leftCountTips = (UIText)m_uiPanel.GetObject("left_count", UIObject.UIObjectType.Text);
        m_saoDang = (UIButton)m_uiPanel.GetObject("saodang", UIObject.UIObjectType.Button);
        m_saoDangText = (UIText)m_uiPanel.GetObject("txt_saodang", UIObject.UIObjectType.Text);
        m_saoDangText.SetText(StringManager.GetString("USE_ONEKEY_0"));
        // The one button both stops and closes: OnStopUse ends the run on the first press and
        // closes the panel on the next.
        m_saoDang.m_pCallBack = this.OnStopUse;

        m_useOver = false;
	}

	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        // Sends only while uses remain, a countdown is armed and the run is not stopped; resetting
        // m_addTime to 0 after sending leaves it disarmed, so the next request goes out only after
        // addWapReward rearms it.
        if (m_leftCount > 0 && m_addTime > 0 && !m_useOver)
        {
            m_addTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_addTime <= 0)
            {
                m_addTime = 0;
                //发包
                Network.Send(new CS_InventoryUseItem()
                {
                    defineid = m_defineid,
                    selectpos = 0,
                    usenum = 1,
                });
            }
        }
    }

    void OnClickIcon(uint count=0)
    {
        // The item config comes from the clicked icon's user data, which addWapReward and ZongJi
        // set on each icon; the count argument is only the number shown.
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
        UIItemInfo uiItemInfo = IGameUI<UIItemInfo>.Instance();
        uiItemInfo.showItemInfoLayer(item, (int)count);
    }

    void OnButtonClose()
    {
        IGameUI<UIItemSaodang>.Close();
    }

    internal void UseCountSet(uint defineid,int count = 0)
    {
        // A negative count closes the panel at once; a count of 0 is stored, but OnUpdate then
        // never sends.
        if (count < 0)
        {
            OnButtonClose();
            return;
        }
        m_leftCount = count;
        m_defineid = defineid;
        // A tiny delay so the first request goes out on the next update rather than after a full
        // interval.
        m_addTime = 0.01f;
        m_leftCountTips.SetText(string.Format(StringManager.GetString("USE_ONEKEY_2"), m_leftCount ));
    }

    internal void addWapReward(List<UIGetRewards.RewardInfo> showListReward)
    {
        // Each call counts as one finished use; reaching 0 or an earlier stop ends the run,
        // otherwise the next send is armed m_oneTime (0.6 s) later.
        m_leftCount --;
        m_leftCountTips.SetText(string.Format(StringManager.GetString("USE_ONEKEY_2"), m_leftCount));
        if (m_leftCount < 1 || m_useOver)
        {
            m_useOver = true;
            m_saoDangText.SetText(StringManager.GetString("USE_ONEKEY_1"));
        }
        else
        {
            m_addTime = m_oneTime;
        }
        // An empty reward list still counts the use above but adds no row, no total and no scroll.
        if (showListReward.Count < 1)
        {
            return;
        }
        
        AudioManager.Play("audio/anchu_huadong.wav.audio");
        UIList.Element uilistelement = null;

        // Scroll duration for this row; if ZongJi also appends the total row it adds 0.5, giving
        // 1.0.
        m_moveTime = 0.5f;

        // Picks a row template by reward count in steps of five: 7 rewards gives template 1, and
        // 16 or more gives template 3.
        if (showListReward.Count <= 5)
        {
            uilistelement = m_List.AddLine(0);
        }
        else if (showListReward.Count <= 10)
        {
            uilistelement = m_List.AddLine(1);
        }
        else if (showListReward.Count <= 15)
        {
            uilistelement = m_List.AddLine(2);
        }
        else
        {
            uilistelement = m_List.AddLine(3);
        }
       
        UIText txt_reward_count = (UIText)uilistelement.m_Collection.GetObject("text_result_count", UIObject.UIObjectType.Text);
        if (txt_reward_count != null)
        {
            // Labels the row with the number of rows now in the list, this one included.
            string msg = string.Format(StringManager.GetString("TIME_DI"), m_List.m_ListElement.Count);
            txt_reward_count.SetText(msg);
        }

        for (int i=0; i< showListReward.Count; i++)
        {
            // Only the first 20 rewards get icons, but all of them still go into m_ListReward and
            // so into the total.
            if (i >= 20)
            {
                break;
            }
            UIIcon itemicon = (UIIcon)uilistelement.m_Collection.GetObject("itemicon" + i, UIObject.UIObjectType.Icon);
            if (itemicon != null)
            {
                Item.Config rewardItem=RewardManager.GetRewardItem((RewardManager.ERewardType)(showListReward[i].itemtype), showListReward[i].id);
                if (rewardItem != null)
                {
                    // Copied into a per-iteration local so each icon's click shows its own count
                    // rather than the last one in the loop.
                    uint countt = showListReward[i].num;
                    itemicon.LoadItem(rewardItem);
                    itemicon.m_pCallBack = delegate() { OnClickIcon(countt); };
                    itemicon.m_UserData = rewardItem;
                    UIText txtname = (UIText)uilistelement.m_Collection.GetObject("itemname" + i, UIObject.UIObjectType.Text);
                    if (txtname != null)
                    {
                        txtname.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                }
            }
            UIText txtcount = (UIText)uilistelement.m_Collection.GetObject("itemcount" + i, UIObject.UIObjectType.Text);
            if (txtcount != null)
            {
                txtcount.SetText("x" + showListReward[i].num.ToString());
            }
        }

        m_ListReward.AddRange(showListReward);
        // m_dir is the running height of every row added, used below to work out how far to
        // scroll.
        m_dir += uilistelement.m_fSize;
        if (m_leftCount < 1)
        {
            ZongJi();
        }

        m_List.AdjustSize();
        // Scrolls only when the rows are taller than the list: rows totalling 300 in a list sized
        // 200 scroll to 100.
        float dir = m_dir - m_List.m_fListSize;
        if (dir > 0)
        {
            m_List.m_Scroll.SetSlider(dir, m_moveTime);
        }
    }

    void ZongJi()
    {
        // Merges rewards by id only, summing num and keeping first-seen order: A×2, B×1, A×3
        // becomes A×5, B×1.
        List<UIGetRewards.RewardInfo> zongji = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < m_ListReward.Count; i++)
        {
            bool havesameid = false;
            for (int u = 0; u < zongji.Count; u++)
            {
                if (zongji[u].id ==m_ListReward[i].id)
                {
                    zongji[u].num += m_ListReward[i].num;
                    havesameid = true;
                    break;
                }
            }
            if (!havesameid)
            {
                zongji.Add(m_ListReward[i]);
            }
        }

        UIList.Element uilistelement = null;
        if (zongji.Count <= 5)
        {
            uilistelement = m_List.AddLine(0);
        }
        else if (zongji.Count <= 10)
        {
            uilistelement = m_List.AddLine(1);
        }
        else if (zongji.Count <= 15)
        {
            uilistelement = m_List.AddLine(2);
        }
        else
        {
            uilistelement = m_List.AddLine(3);
        }

        UIText txt_reward_count = (UIText)uilistelement.m_Collection.GetObject("text_result_count", UIObject.UIObjectType.Text);
        if (txt_reward_count != null)
        {
            txt_reward_count.SetText(StringManager.GetString("DUP_SAODANG_RESULT_2"));
        }
        for (int i = 0; i < zongji.Count; i++)
        {
            if (i >= 20)
            {
                break;
            }
            UIIcon itemicon = (UIIcon)uilistelement.m_Collection.GetObject("itemicon" + i, UIObject.UIObjectType.Icon);
            if (itemicon != null)
            {
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)(zongji[i].itemtype), zongji[i].id);
                if (rewardItem != null)
                {
                    uint countt = zongji[i].num;
                    itemicon.LoadItem(rewardItem);
                    itemicon.m_pCallBack = delegate() { OnClickIcon(countt); };
                    itemicon.m_UserData = rewardItem;
                    UIText txtname = (UIText)uilistelement.m_Collection.GetObject("itemname" + i, UIObject.UIObjectType.Text);
                    if (txtname != null)
                    {
                        txtname.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                }
            }
            UIText txtcount = (UIText)uilistelement.m_Collection.GetObject("itemcount" + i, UIObject.UIObjectType.Text);
            if (txtcount != null)
            {
                txtcount.SetText("x" + zongji[i].num.ToString());
            }
        }
        m_dir += uilistelement.m_fSize;
        // Lengthens the scroll so it also reaches the appended total row.
        m_moveTime += 0.5f;
    }

    /// <summary>
    /// The first press stops the run and shows the total at once; any later press closes the panel.
    /// </summary>
    internal void OnStopUse()
    {
        if (!m_useOver)
        {
            m_useOver = true;
            m_saoDangText.SetText(StringManager.GetString("USE_ONEKEY_1"));
            // Set to zero so the 0.5 that ZongJi adds makes this scroll last 0.5 s.
            m_moveTime = 0;
            ZongJi();

            m_List.AdjustSize();
            float dir = m_dir - m_List.m_fListSize;
            if (dir > 0)
            {
                m_List.m_Scroll.SetSlider(dir, m_moveTime);
            }
        }
        else
        {
            OnButtonClose();
        }
    }

    UIPanel m_uiPanel = null;
    UIList m_List = null;

    UIText m_leftCountTips = null;

    UIButton m_saoDang = null;
    UIText m_saoDangText = null;
    /// <summary>
    /// Countdown to the next send; 0 means no send is armed.
    /// </summary>
    float m_addTime = 0;
    int m_leftCount = 0;
    uint m_defineid = 0;

    /// <summary>
    /// Delay before the next send after each reward list.
    /// </summary>
    float m_oneTime = 0.6f;
    bool m_useOver = false;

    /// <summary>
    /// Every reward received in this run, later summed by ZongJi.
    /// </summary>
    List<UIGetRewards.RewardInfo> m_ListReward = new List<UIGetRewards.RewardInfo>();

    /// <summary>
    /// Running height of all rows, compared against the list size to decide the scroll offset.
    /// </summary>
    float m_dir = 0;
    float m_moveTime = 0.5f;   
}
