/*
 * Shows a task-complete popup with the task name and a centred row of reward icons, plays a sound
 * and runs a scale animation. After two seconds the next entry queued in
 * MissionManager.m_listPopUI is shown in the same panel, which restarts the animation, or the
 * panel closes when the queue is empty. Clicking through m_SpaceCallBack skips to the same step
 * early.
 */
using UnityEngine;
using System.Collections.Generic;

class UITaskOver : IGameUI<UITaskOver>
{
    private UIPanel m_uiPanel = null;
    private UIText m_txtTaskName = null;
    private UIList m_listReward = null;
    private UIObject3D m_effectOver = null;
    /// <summary>
    /// The list's original left edge, saved at creation so each ShowTaskOver centres from the same
    /// base rather than from a left edge that was already shifted.
    /// </summary>
    private float m_fRewardLeft = 0f;

    private float m_fInitTime = 0f;
    private bool m_bAnim = false;

    internal class CRewardItem
    {
        internal uint _uItemID;
        internal uint _uItemNum;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uitask_over.xml");

        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_uiPanel.AdjustForRotationCenter();

        m_txtTaskName = m_uiPanel.GetObject("txt_task_name", UIObject.UIObjectType.Text) as UIText;
        m_listReward = m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List) as UIList;
        m_effectOver = m_uiPanel.GetObject("effect_over", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_fRewardLeft = m_listReward.m_Rect.m_fLeft;
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bAnim)
        {
            // Uses unscaled real time since ShowTaskOver. Scale falls from 6 to 1 over the first
            // 0.2 seconds, dips to 0.9 at 0.3 seconds, rises back to 1.0 by 0.4, then stays at 1.
            float fNow = Time.realtimeSinceStartup - m_fInitTime;
            float fScale = 1f;

            if (fNow < 0.2f)
                fScale = 1f + (1f - fNow / 0.2f) * 5f;
            else if (fNow < 0.3f)
                fScale = 1.2f - fNow;
            else if (fNow < 0.4f)
                fScale = 0.6f + fNow;

            // The effect loads only while m_RenderInstance is null, so it loads once after 0.4
            // seconds and is not loaded again while it exists.
            if (m_effectOver.m_RenderInstance == null && fNow > 0.4f)
            {
                m_effectOver.LoadUIEffect(110, 0f);
            }

            if (fNow > 2f)
            {
                CPopUI popUI = GetCanPopUI();
                if (popUI == null)
                    OnClickClose();
                else
                    PopUI(popUI);                
            }
            m_uiPanel.m_vScale = Vector3.one * fScale;
        }
    }

    void OnClickClose()
    {
        CPopUI popUI = GetCanPopUI();
        if (popUI == null)
            Close(false);
        else
            PopUI(popUI);
    }

    /// <summary>
    /// Each reward after the first adds half its element size to fOffset, and the list moves left
    /// by that amount. For example, 3 rewards of size 100 give an offset of 100. The right edge is
    /// then set from the list's initial width.
    /// </summary>
    internal void ShowTaskOver(string strTask, List<CRewardItem> listReward = null)
    {
        m_txtTaskName.SetText(string.Format(StringManager.GetString("TASK_OVER"), strTask));

        m_listReward.Clear();
        float fOffset = 0f;
        if (listReward != null && listReward.Count > 0)
        {
            for (int i = 0; i < listReward.Count; ++i)
            {
                UIList.Element ele = m_listReward.AddLine(0, false, true, -1);
                UIIcon icon_item = ele.m_Collection.GetObject("icon_reward", UIObject.UIObjectType.Icon) as UIIcon;
                UIText txtNum = ele.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text) as UIText;
                UIText txtName = ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
                var itemConfig = Item.GetItem(listReward[i]._uItemID);
                // An unknown item ID still gets a row, but its icon and texts are left unset.
                if (itemConfig != null)
                {
                    icon_item.LoadItem(itemConfig, true);
                    txtNum.SetText("x" + GameCommon.changeWan(listReward[i]._uItemNum, 100));
                    txtName.SetText(GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
                }
                if (i > 0)
                    fOffset += ele.m_fSize * 0.5f;
            }
        }

        m_listReward.m_Rect.m_fLeft = m_fRewardLeft - fOffset;
        m_listReward.m_Rect.m_fRight = m_listReward.m_Rect.m_fLeft + m_listReward.m_fInitWidth;
        m_listReward.AdjustSize();

        m_fInitTime = Time.realtimeSinceStartup;
        m_bAnim = true;
    }

    /// <summary>
    /// Removes and returns the last queued entry, so entries pop in reverse order of queuing; it
    /// returns null when the queue is empty.
    /// </summary>
    private CPopUI GetCanPopUI()
    {
        for (int i = MissionManager.m_listPopUI.Count - 1; i >= 0; --i)
        {
            CPopUI pop = MissionManager.m_listPopUI[i];
            MissionManager.m_listPopUI.RemoveAt(i);
            return pop;
        }

        return null;
    }

    /// <summary>
    /// _listData holds the task name followed by pairs of item ID and count, e.g. length 5 gives
    /// (5-1)/2 = 2 rewards, and a trailing unpaired value is ignored. The values must be boxed
    /// uint, or the casts throw. Null or empty data shows nothing and does not reset the timer.
    /// </summary>
    void PopUI(CPopUI popUI)
    {        
        if (popUI._listData != null && popUI._listData.Length > 0)
        {
            string taskName = (string)popUI._listData[0];
            if (popUI._listData.Length > 1)
            {
                int iRewardCount = (popUI._listData.Length - 1) / 2;                
                List<CRewardItem> rewardItems = new List<CRewardItem>();
                for (int i = 0; i < iRewardCount; ++i)
                {
                    uint nItemID = (uint)popUI._listData[1 + i * 2];
                    uint nItemNum = (uint)popUI._listData[2 + i * 2];

                    CRewardItem rItem = new CRewardItem();
                    rItem._uItemID = nItemID;
                    rItem._uItemNum = nItemNum;
                    rewardItems.Add(rItem);
                }
                ShowTaskOver(taskName, rewardItems);
            }
            else
            {
                ShowTaskOver(taskName);
            }
        }
    }
}
