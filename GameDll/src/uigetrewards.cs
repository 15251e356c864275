/*
 * Shows popups of received rewards. ShowResult builds one panel per call, starting it at 0.6 scale
 * and 230 units below its layout place. It records the panel in m_showPanelList. Update, called
 * from outside each frame, eases each panel up and to full size over 0.5 seconds with a cosine
 * curve, then destroys it 1.3 seconds after it was shown. RemoveAllRewardPanel destroys every
 * panel at once.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Per-popup state: the panel, its destroy time, the move progress and the resting Y it started
/// from.
/// </summary>
class ShowAwardData
{
    internal float m_leftTime;
    internal UIPanel m_showPanel;
    internal float m_ftime = 0.0f;

    internal float m_addTime = 0.0f;
    internal float m_total_time = 0.5f;

    /// <summary>
    /// Distance in panel units the popup rises during the move.
    /// </summary>
    internal uint m_total_dir = 230;
    internal bool m_moveOver = false;
    internal float m_panel_fy = 0.0f;
    internal bool m_remove = false;
}
internal class UIGetRewards
{
    /// <summary>
    /// Reward kind, the same numbers as RewardManager.ERewardType.
    /// </summary>
    internal enum RewardType : uint
    {
    }
    internal static void Init()
    {
    }
    internal class RewardInfo
    {
        internal byte itemtype;
        internal uint id;
        internal uint num;
    }
    internal static void ShowResult(List<RewardInfo> listItems)
    {
        // A null or empty list shows nothing.
        if (listItems == null || listItems.Count <= 0)
        {
            return;
        }
        UIPanel panel = UIManager.CreatePanel("ui/uigetrewards.xml");
        panel.m_bProcessEvent = false;
        panel.AdjustForRotationCenter();

        UIList ui_list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element element = null;
        for (int i = 0; i < listItems.Count; ++i)
        {
            // The list line template depends on the item count: up to 5 items use template count -
            // 1 (3 items use template 2), more than 5 always use template 4.
            if (listItems.Count <= 5)
            {
                element = ui_list.AddLine((listItems.Count - 1), false, true);
            }
            else
            {
                element = ui_list.AddLine(4, false, true);
            }

            uint itemtype = listItems[i].itemtype;
            uint id = listItems[i].id;
            uint num = listItems[i].num;
            Item.Config itemCfg = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);
            // A reward with no item config gets no icon or text, though its line has already been
            // added.
            if (itemCfg == null)
            {
                continue;
            }
            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
            icon.LoadItem(itemCfg, true);
            //数量
            UIText textNum = (UIText)element.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text);

            textNum.SetText("x" + GameCommon.changeShiWan(num));
            //名字
            UIText textName = (UIText)element.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text);
            string name = itemCfg.m_strName;
            textName.SetText(GameCommon.GetQualityColor(itemCfg.m_uQuality) + name);
        }
        ui_list.AdjustSize();

        ShowAwardData data = new ShowAwardData();
        data.m_showPanel = panel;
        data.m_leftTime = m_totalTime;
        // m_ftime is an absolute time: the panel is destroyed 1.3 seconds after showing.
        data.m_ftime = GameRoot.m_fTimeSinceGameStart + 1.3f;
        panel.m_vScale = new UnityEngine.Vector3(0.6f, 0.6f, 0.6f);
        panel.SetPosition(panel.m_fX, panel.m_fY + data.m_total_dir);
        data.m_panel_fy = panel.m_fY;
        m_showPanelList.Add(data);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
    }
    internal static void Update()
    {
        checkState();
    }
    internal static void checkState()
    {
        // Walking backwards lets RemoveAt drop an entry without skipping the next one.
        for (int i = m_showPanelList.Count - 1; i >= 0; i--)
        {
            moveScale(m_showPanelList[i]);
            if (!m_showPanelList[i].m_remove && m_showPanelList[i].m_ftime < GameRoot.m_fTimeSinceGameStart)
            {
                m_showPanelList[i].m_showPanel.Destroy();
                m_showPanelList.RemoveAt(i);
            }
        }
    }
    internal static void RemoveAllRewardPanel()
    {
        for (int i = m_showPanelList.Count - 1; i >= 0; i--)
        {
            m_showPanelList[i].m_showPanel.Destroy();
        }
        m_showPanelList.Clear();
    }
    internal static void moveScale(ShowAwardData data)
    {
        if(data.m_moveOver)
        {
            return;
        }
        data.m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if ( data.m_addTime > data.m_total_time)
        {
            data.m_moveOver = true;
            data.m_addTime = data.m_total_time;
        }

        // Cosine ease over 0.5 seconds: at addTime 0.25 the cosine is 0, so scale is 0.6 + 0.4 *
        // 0.5 = 0.8 and the panel has risen 115 of its 230 units.
        float y_dir = (float)Math.Cos(Math.PI*data.m_addTime /data.m_total_time);

        float pro_scale = -0.5f*(y_dir - 1);
        data.m_showPanel.m_vScale = new UnityEngine.Vector3(0.6f + 0.4f*pro_scale, 0.6f + 0.4f*pro_scale, 0.6f + 0.4f*pro_scale);

        float offsetY = data.m_total_dir*-0.5f *(y_dir - 1);
        data.m_showPanel.SetPosition(data.m_showPanel.m_fX, data.m_panel_fy - offsetY);
    }

    internal static List<ShowAwardData> m_showPanelList = new List<ShowAwardData>();
    internal static float m_totalTime = 2f;
}
