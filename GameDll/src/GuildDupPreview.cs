/*
 * Shows the reward preview for a guild dungeon: four chest buttons, each listing five reward slots
 * with the amount and how many remain. ShowUI stores the faction's dungeon state, looks up its
 * config, then selects chest 0. Tapping a chest button reselects through ShowBaoZangInfo, which
 * parses that chest's reward string and fills the slots via getRewardItemAndSetNum. Remaining
 * counts subtract the draws already recorded in openboxlist for that chest. A per-frame Update
 * handler rewrites the tip text from server time.
 */
using System;
using UnityEngine;

class GuildDupPreview : IGameUI<GuildDupPreview>
{
    private UIPanel m_uiPanel;
    /// <summary>
    /// Four chest tabs; the index matches the chest index passed to ShowBaoZangInfo and used in
    /// openboxlist.
    /// </summary>
    UIButton[] m_shipBtn = new UIButton[4];
    /// <summary>
    /// Five reward slots per chest; these three arrays are filled in parallel by slot index.
    /// </summary>
    UIIcon[] m_itemIcon = new UIIcon[5];
    UIText[] m_itemNum = new UIText[5];
    UIText[] m_itemCount = new UIText[5];
    /// <summary>
    /// Index of the chest whose rewards are on screen; -1 until the first selection, so chest 0 is
    /// filled on the first call.
    /// </summary>
    private int m_curIdxMark = -1;
    private OneFactionDupInfo m_oneFactionDupInfo = null;
    private GuildConfig.GuildDupData m_dupData = null;

    UIText m_getTip;

    //---------------------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildpreview.xml");
        m_getTip = (UIText)m_uiPanel.GetObject("tips");

        for (int i = 0; i < 4; i++)
        {
            m_shipBtn[i] = (UIButton)m_uiPanel.GetObject("shipbtn" + i.ToString());
            // Copy of the loop variable so each callback keeps its own chest index; the closures
            // would otherwise share i and all see its final value, 4.
            int idx = i;
            m_shipBtn[i].m_pCallBack = () =>
            {	
                // A chest shows a tip instead of opening once five or more draws have been
                // recorded for it; openboxlist is read at idx.
                if (m_oneFactionDupInfo == null || m_oneFactionDupInfo.openboxlist[idx].list.Count < 5)
                {
                    ShowBaoZangInfo(idx);
                }
                else
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_BAOZANGCHOUWANTIP"), 2.0f);
                }
            };
        }
        for (int i = 0; i < 5; i++)
        {
            m_itemIcon[i] = (UIIcon)m_uiPanel.GetObject("itemicon" + i.ToString());
            m_itemNum[i] = (UIText)m_uiPanel.GetObject("itemnum" + i.ToString());
            m_itemCount[i] = (UIText)m_uiPanel.GetObject("itemcount" + i.ToString());
        }

        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        RegEvent(EventManager.EventType.Update, OnUpdate);
    }

    //------------------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnUpdate()
    {
        TimeSpan ts = RoleInfo.getServerTimeSpanNow();

        // Outside the 10:00–22:00 server-hour window the tip shows the opening-condition text.
        if (ts.Hours < 10 || ts.Hours >= 22)
        {
            m_getTip.SetText(StringManager.GetString("GUILD_OPENCON"));
        }
        else
        {
            // Seconds since the start of the day, then the seconds left until 86400; e.g. 15:30:00
            // gives 55800, leaving 30600.
            int a_LeftTime = ts.Seconds + ts.Minutes * 60 + ts.Hours * 3600;
            int a_EndTime = 86400 - a_LeftTime;
            m_getTip.SetText("#c00ff00" + GameCommon.GetTimeStringByNum(a_EndTime, 0, true) + "#C" + StringManager.GetString(StringManager.GetString("GUILD_XIAOMIETIP")));
        }
    }

    internal void ShowUI(OneFactionDupInfo oneFactionDupInfo)
    {
        m_oneFactionDupInfo = oneFactionDupInfo;
        // The config must be loaded before ShowBaoZangInfo, which reads the chest reward strings
        // from m_dupData.
        m_dupData = GuildConfig.GetDupData(oneFactionDupInfo.dupid);
        ShowBaoZangInfo(0);
    }

    private void ShowBaoZangInfo(int idx)
    {
        // Button states are refreshed on every call, even when the chest is already shown.
        for (int i = 0; i < 4; i++)
        {
            if (i == idx)
            {
                m_shipBtn[i].SetState((int)UIStateButton.UISTATE_BUTTON_PUSH);
            }
            else
            {
                m_shipBtn[i].SetState((int)UIStateButton.UISTATE_BUTTON_RELEASING);
            }
        }

        // Slots are only rebuilt when the selected chest changes.
        if (m_curIdxMark == idx)
            return;
        else
        {
            m_curIdxMark = idx;

            string aItem = "";
            // Each chest has its own reward string; an index outside 0–3 leaves aItem empty.
            switch (m_curIdxMark)
            {
                case (0):
                    aItem = m_dupData.m_item1;
                    break;
                case (1):
                    aItem = m_dupData.m_item2;
                    break;
                case (2):
                    aItem = m_dupData.m_item3;
                    break;
                case (3):
                    aItem = m_dupData.m_item4;
                    break;
            }

            // The string holds ';'-separated entries, and the first five fill the slots in order.
            string[] strArraynew = aItem.Split(';');
            for (int i = 0; i < 5; i++)
            {
                Item.Config reward = getRewardItemAndSetNum(strArraynew[i], m_itemNum[i], m_itemCount[i], m_curIdxMark, i + 1);
                m_itemIcon[i].LoadItem(reward, true);
                // reward is declared inside the loop, so each icon's callback opens its own item.
                m_itemIcon[i].m_pCallBack =
                   delegate()
               {
                   ShowItemInfo(reward);
               };
            }

            m_curIdxMark = idx;
        }
    }

    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Parses one reward entry of the form type-id-amount-total. Example: 1-2001-10-3 shows x10,
    /// and with one draw of slot 1 already recorded for this chest, 2/3. The item is then resolved
    /// from type and id.
    /// </summary>
    private Item.Config getRewardItemAndSetNum(string awards, UIText numtext, UIText counttext, int duppos, int boxgetid)
    {
        Item.Config rewardItem = null;
        string[] strArray = awards.Split('-');
        uint type = System.Convert.ToUInt32(strArray[0]);
        uint id = System.Convert.ToUInt32(strArray[1]);
        if (numtext != null)
        {
            numtext.SetText("x" + strArray[2]);
        }
        if (counttext != null)
        {
            int hasNum = 0;
            // boxgetid in the draw records is 1-based, matching the i + 1 passed by
            // ShowBaoZangInfo.
            for (int i = 0; i < m_oneFactionDupInfo.openboxlist[duppos].list.Count; i++)
            {
                int tmpid = m_oneFactionDupInfo.openboxlist[duppos].list[i].boxgetid;
                if (tmpid == boxgetid)
                {
                    hasNum++;
                }
            }
            int curNum = int.Parse(strArray[3]) - hasNum;
            counttext.SetText(StringManager.GetString("GUILD_SHULIANG") + curNum.ToString() + "/" + strArray[3]);
        }
        rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
        return rewardItem;
    }

    void OnClickClose()
    {
        Close(true);
    }
}
