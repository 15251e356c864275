/*
 * Shows a pop-up listing reward items, each row with an icon, an "x" count and a quality-colored
 * name, then eases the panel from 0.6 to full scale while sliding it vertically back to its
 * laid-out position. ShowResult fills the list and queues a ShowAwardData record in a static list
 * shared by all instances. OnUpdate walks that list each frame and advances every unfinished
 * record. The space callback closes the window only after this panel's animation has finished.
 * OnCreate must have built the panel before ShowResult runs.
 */
using System;
using System.Collections.Generic;

class UIGetRewardsForSure : IGameUI<UIGetRewardsForSure>
{
    private UIPanel m_uiPanel = null;
    private UIObject3D m_obj = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uigetrewardsforsure.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uigetrewardsforsure.xml is error");
        }
        else
        {
            m_obj = (UIObject3D)m_uiPanel.GetObject("texiao", UIObject.UIObjectType.Object3D);
            m_obj.LoadUIEffect((uint)GameCommon.EC_3d_effect.UI_AN_10, 0.0f);

            m_uiPanel.m_bProcessEvent = true;
            // Space presses go to CloseUi, which ignores them until the scale-in animation is
            // over.
            m_uiPanel.m_SpaceCallBack = CloseUi;
            m_uiPanel.AdjustForRotationCenter();
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowResult(List<RewardInfo> listItems)
    {
        if (listItems == null || listItems.Count <= 0) return;
        UIList list = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element element = null;
        for (int i = 0; i < listItems.Count; ++i)
        {
            // Row template index: with more than five rewards every row uses template 4; otherwise
            // all rows use template Count-1, e.g. three rewards use template 2.
            element = listItems.Count > 5 ? list.AddLine(4, false, true) : list.AddLine(listItems.Count - 1, false, true);
            byte itemType = listItems[i].itemtype;
            uint itemId = listItems[i].id;
            uint itemNum = listItems[i].num;
            Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, itemId);
            // The row added above stays unfilled when the reward has no item config.
            if (item == null)
                continue;
            UIIcon uiIcon = (UIIcon)element.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
            uiIcon.LoadItem(item, true);
            UIImage imgSuipian = (UIImage)element.m_Collection.GetObject("uibag_suipian", UIObject.UIObjectType.Image);
            if (imgSuipian != null)
            {
                ItemCommodity.Config commodity = ItemCommodity.GetCommodity(itemId);
                if (commodity != null && commodity.m_ComPos.Contains("fabaosp"))
                {
                    imgSuipian.Load("ronglian_suipian", false);
                }
                // The fragment image is hidden whether or not the sprite above was loaded.
                imgSuipian.SetVisible(false);
            }
            UIText textNum = (UIText)element.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text);
            textNum.SetText("x" + GameCommon.changeShiWan(itemNum));
            UIText textName = (UIText)element.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text);
            string itemName = item.m_strName;
            textName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + itemName);
        }
        list.AdjustSize();
        // Scrolling is enabled only past five rows, the same threshold used for the template
        // choice.
        list.m_bRollEnable = listItems.Count > 5;

        ShowAwardData data = new ShowAwardData();
        data.m_showPanel = m_uiPanel;
        data.m_leftTime = m_totalTime;
        data.m_ftime = GameRoot.m_fTimeSinceGameStart + 1.3f;
        // Starting at 0.6 matches moveScale's value at time zero, so the first frame does not
        // jump.
        m_uiPanel.m_vScale = new UnityEngine.Vector3(0.6f, 0.6f, 0.6f);
        // The panel is shifted by m_total_dir and that shifted Y becomes the base; moveScale
        // subtracts up to m_total_dir, ending at the original Y.
        m_uiPanel.SetPosition(m_uiPanel.m_fX, m_uiPanel.m_fY + data.m_total_dir);
        data.m_panel_fy = m_uiPanel.m_fY;
        m_showPanelList.Add(data);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");
    }

    internal override void OnUpdate()
    {
        checkState();
    }

    internal void checkState()
    {
        for (int i = m_showPanelList.Count - 1; i >= 0; i--)
        {
            moveScale(m_showPanelList[i]);
        }
    }

    internal void moveScale(ShowAwardData data)
    {
        if (data.m_moveOver)
        {
            return;
        }
        data.m_addTime += GameRoot.m_fTimeSinceLastFrame;
        // Clamping makes the final frame land exactly on the end scale and position.
        if (data.m_addTime > data.m_total_time)
        {
            data.m_moveOver = true;
            data.m_addTime = data.m_total_time;
        }

        // Cosine ease from 0 to 1: at time 0 num is 0, at half time 0.5, at m_total_time 1, so
        // scale runs 0.6 to 1.0.
        float num = -0.5f * (((float)Math.Cos(3.1415926f * data.m_addTime / data.m_total_time)) - 1.0f);
        data.m_showPanel.m_vScale = new UnityEngine.Vector3(0.6f + 0.4f * num, 0.6f + 0.4f * num, 0.6f + 0.4f * num);

        float targetHeight = data.m_total_dir * -0.5f * ((float)Math.Cos(3.1415926f * data.m_addTime / data.m_total_time) - 1.0f);
        data.m_showPanel.SetPosition(data.m_showPanel.m_fX, data.m_panel_fy - targetHeight);
    }

    private void CloseUi()
    {
        for (int i = m_showPanelList.Count - 1; i >= 0; i--)
        {
            if (m_showPanelList[i].m_showPanel == m_uiPanel && m_showPanelList[i].m_moveOver)
            {
                // Clearing removes every queued record, including ones for other panels.
                m_showPanelList.Clear();
                Close(false);
                return;
            }
        }
    }

    internal static List<ShowAwardData> m_showPanelList = new List<ShowAwardData>();
    /// <summary>
    /// Copied into each record's m_leftTime by ShowResult.
    /// </summary>
    internal static float m_totalTime = 2.0f;

    internal class RewardInfo
    {
        /// <summary>
        /// Cast to RewardManager.ERewardType when looking up the item config.
        /// </summary>
        internal byte itemtype = 0;
        internal uint id = 0;
        internal uint num = 0;
    }
}
