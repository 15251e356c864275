/*
 * Popup that shows gold, experience and a crit multiplier as text for 0.8 seconds, and shows
 * queued item rewards one at a time for 1.5 seconds each. ShowAwards starts the text timer and
 * pushes an award string onto m_showItem. OnUpdate counts both timers down each frame, takes the
 * next queued item when the item timer runs out, and closes the popup once both timers are done
 * and the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

class UIJewelryAnMoAwards : IGameUI<UIJewelryAnMoAwards>
{
    UIPanel m_uiPanel = null;

    UIImage m_goldBackImage = null;
    UIText m_goldText = null;

    UIImage m_baoJi = null;
    UIText m_baoJiText = null;

    UIImage m_expBackImage = null;
    UIText m_exp = null;

    UIImage m_itemBackImge = null;
    UIImage m_itemIconBackImage = null;
    UIIcon m_itemIcon = null;
    UIText m_itemName = null;
    UIText m_itemNum = null;

    /// <summary>
    /// Text stays visible while m_textAwardLeftTime, counted down from this value, is above zero.
    /// </summary>
    float m_textAwardTotalTime = 0.8f;
    float m_textAwardLeftTime = 0.0f;
    float m_itemAwardTotalTime = 1.5f;
    float m_itemAwardLeftTime = 0.0f;
    /// <summary>
    /// Award strings of the form "type-itemid-count"; the third value is shown after "x".
    /// </summary>
    List<string> m_showItem = new List<string>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijewelryanmoawards.xml");
        m_uiPanel.m_bProcessEvent = false;

        m_goldText = (UIText)m_uiPanel.GetObject("gold_txt", UIObject.UIObjectType.Text);
        m_baoJi = (UIImage)m_uiPanel.GetObject("baoji", UIObject.UIObjectType.Image);
        m_baoJiText = (UIText)m_uiPanel.GetObject("baoji_txt", UIObject.UIObjectType.Text);
        m_exp = (UIText)m_uiPanel.GetObject("exp_txt", UIObject.UIObjectType.Text);

        m_goldBackImage = (UIImage)m_uiPanel.GetObject("gold_backimage", UIObject.UIObjectType.Image);
        m_expBackImage = (UIImage)m_uiPanel.GetObject("exp_backimage", UIObject.UIObjectType.Image);

        m_itemIconBackImage = (UIImage)m_uiPanel.GetObject("item_iconBackImage", UIObject.UIObjectType.Image);
        m_itemBackImge = (UIImage)m_uiPanel.GetObject("item_backimage", UIObject.UIObjectType.Image);
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("item_icon", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)m_uiPanel.GetObject("item_name", UIObject.UIObjectType.Text);
        m_itemNum = (UIText)m_uiPanel.GetObject("item_num", UIObject.UIObjectType.Text);

        // Both groups stay hidden until ShowAwards reveals them.
        SetTextVisible(false);
        SetItemVisible(false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() 
    {
        // A positive value means an item is on screen or ShowAwards has set the short start-up
        // delay. On expiry the next entry is shown and the timer is reset, so items follow each
        // other with no gap.
        if (m_itemAwardLeftTime > 0.0f)
        {
            m_itemAwardLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_itemAwardLeftTime <= 0.0f)
            {
                if (m_showItem.Count > 0)
                {
                    m_itemAwardLeftTime = m_itemAwardTotalTime;
                    SetItemVisible(true);

                    // For example, "1-2001-3" gives reward type 1, item 2001 and "x3". An entry
                    // with fewer than three parts is still removed but leaves the previous icon
                    // and text on screen. A non-numeric part makes Convert.ToUInt32 throw.
                    string[] items = m_showItem[0].Split('-');
                    if (items.Length >= 3)
                    {
                        uint itemid = System.Convert.ToUInt32(items[1]);
                        uint icon = System.Convert.ToUInt32(items[2]);
                        uint type = System.Convert.ToUInt32(items[0]);
                        Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemid);
                        if (item != null)
                        {
                            m_itemIcon.LoadItem(item, true);
                            m_itemName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                            m_itemNum.SetText("x" + icon);
                        }
                    }
                    m_showItem.RemoveAt(0);
                }
                else
                {
                    // With the queue empty, the timer is pinned at zero so the close check below
                    // can pass.
                    m_itemAwardLeftTime = 0.0f;
                    SetItemVisible(false);
                }
            }
        }

        if (m_textAwardLeftTime > 0.0f)
        {
            m_textAwardLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_textAwardLeftTime <= 0.0f)
            {
                m_textAwardLeftTime = 0.0f;
                SetTextVisible(false);
            }
        }

        // For example, with one award the text hides at 0.8 s, the item shows from the next frame
        // for 1.5 s, and the following update finds the queue empty, hides the item and closes.
        if (m_textAwardLeftTime <= 0.0f && m_itemAwardLeftTime <= 0.0f && m_showItem.Count <= 0)
        {
            Close(false);
        }
    }

    /// <summary>
    /// Each call restarts the text timer, overwrites the text values and appends the award to the
    /// queue.
    /// </summary>
    internal void ShowAwards(float baoJiCount, uint gold, uint exp, string award)
    {
        m_textAwardLeftTime = m_textAwardTotalTime;
        SetTextVisible(true);
        if (baoJiCount > 1)
        {
            m_baoJiText.SetText("x" + baoJiCount);
        }
        else
        {
            // This runs after SetTextVisible(true) has shown the crit image, so the image is
            // hidden only when the multiplier is 1 or less.
            m_baoJi.SetVisible(false);
            m_baoJiText.SetText("");
        }

        m_goldText.SetText(StringManager.GetString("MONEY") + ": x" + gold);
        m_exp.SetText(StringManager.GetString("EXP")+ ": x" + exp);

        if (award.Length > 0)
        {
            m_showItem.Add(award);
            // The small positive value drops to zero or below on the next frame, which shows the
            // first queued item. It also cuts short any item already on screen.
            m_itemAwardLeftTime = 0.01f; // to run update
        }
    }

    void SetTextVisible(bool visible)
    {
        m_goldText.SetVisible(visible);
        m_baoJi.SetVisible(visible);
        m_baoJiText.SetVisible(visible);
        m_exp.SetVisible(visible);

        m_goldBackImage.SetVisible(visible);
        m_expBackImage.SetVisible(visible);
    }

    void SetItemVisible(bool visible)
    {
        m_itemBackImge.SetVisible(visible);
        m_itemIcon.SetVisible(visible);
        m_itemName.SetVisible(visible);
        m_itemNum.SetVisible(visible);
        m_itemIconBackImage.SetVisible(visible);
    }
}
