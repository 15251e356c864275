/*
 * Shows a pop-up panel listing lottery-style rewards, then animates it and destroys it a moment
 * later. ShowResult builds one list line per reward and queues a ShowAwardDataForDaLeTou record in
 * the shared static list. Each Update call runs checkState over that list. checkState calls
 * moveScale on every record to grow and slide its panel, and destroys panels whose deadline has
 * passed. RemoveAllRewardPanel clears the whole queue at once.
 */
using UnityEngine;
using System.Collections.Generic;

class UIGetRewardsForDaLeTou
{
    /// <summary>
    /// Shared by ShowResult, checkState and RemoveAllRewardPanel; several panels can be alive at
    /// once.
    /// </summary>
    internal static List<ShowAwardDataForDaLeTou> m_showPanelList = new List<ShowAwardDataForDaLeTou>();//显示奖励的面板列表
    internal static float m_totalTime = 2f;

    // 奖励结构数据
    internal class RewardInfo
    {
        internal byte itemtype;
        internal uint id;
        internal uint num;
        internal string extinfo;
    };
    internal static void Init()
    {
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="listItems">显示的奖励项目</param>
    internal static void ShowResult(List<RewardInfo> listItems)
    {
        // Null or empty input creates no panel, plays no sound and queues nothing.
        if (listItems == null || listItems.Count <= 0)
        {
            return;
        }
        UIPanel panel = UIManager.CreatePanel("ui/uigetrewardsForDaLeTou.xml");
        // With event processing off, the pop-up does not react to input.
        panel.m_bProcessEvent = false;
        panel.AdjustForRotationCenter();

        UIList list = (UIList)panel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element el = null;
        for (int index = 0; index < listItems.Count; index++)
        {
            //设置界面
            if (listItems.Count > 5)
            {
                // Lists of more than five rewards all use line template 4; shorter lists pick the
                // template by count, so three rewards use template 2.
                el = list.AddLine(4);
            }
            else
            {
                el = list.AddLine(listItems.Count - 1);
            }
            uint type = listItems[index].itemtype;
            uint id = listItems[index].id;
            uint num = listItems[index].num;

            Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            if (config == null)
            {
                // The list line added above stays in the list even when no config is found.
                continue;
            }
            //设置物品图标
            UIIcon icon = (UIIcon)el.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
            icon.LoadItem(config);

            //设置物品数量
            UIText iteName = (UIText)el.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text);
            iteName.SetText("x" + GameCommon.changeShiWan(num));
 
            //设置物品名字
            UIText itemNum = (UIText)el.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text);
            string str = config.m_strName;
            itemNum.SetText(GameCommon.GetQualityColor(config.m_uQuality) + str);

            UIImage imageJF = (UIImage)el.m_Collection.GetObject("image_jifenjl", UIObject.UIObjectType.Image);
            // Only the exact string "1" shows the marker image; null or any other text hides it.
            if (listItems[index].extinfo == "1")
            {
                imageJF.SetVisible(true);
            }
            else
            {
                imageJF.SetVisible(false);
            }
        }
        list.AdjustSize();

        ShowAwardDataForDaLeTou data = new ShowAwardDataForDaLeTou();
        data.m_showPanel = panel;
        data.m_leftTime = m_totalTime;
        // The panel's deadline is 1.3 seconds after creation; checkState destroys it once game
        // time passes this.
        data.m_ftime = GameRoot.m_fTimeSinceGameStart + 1.3f;
        panel.m_vScale = new Vector3(0.6f, 0.6f, 0.6f);
        // The panel starts at 0.6 scale and 230 units below its layout position; m_panel_fy keeps
        // this shifted Y as the base for moveScale.
        panel.SetPosition(panel.m_fX, panel.m_fY + data.m_total_dir);
        data.m_panel_fy = panel.m_fY;
        m_showPanelList.Add(data);

        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
    }

    /// <summary>
    /// 定时执行的方法
    /// </summary>
    internal static void Update()
    {
        checkState();
    }

    /// <summary>
    /// 根据时间关闭奖励显示面板
    /// </summary>
    internal static void checkState()
    {
        // Iterating backwards keeps RemoveAt from skipping the entry after a removed one.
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


    /// <summary>
    /// Eases the panel over m_total_time (0.5 s) from 0.6 to 1.0 scale while raising it 230 units
    /// back to its layout position. After the clamp, the run ends exactly at factor 1. Once
    /// m_moveOver is set, the panel is left untouched.
    /// </summary>
    internal static void moveScale(ShowAwardDataForDaLeTou data)
    {
        if (data.m_moveOver)
        {
            return;
        }
        data.m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (data.m_addTime > data.m_total_time)
        {
            data.m_moveOver = true;
            data.m_addTime = data.m_total_time;
        }
        // Cosine ease from 0 to 1. At 0.25 s of 0.5, cos(π/2)=0 gives 0.5, so scale is 0.8 and the
        // panel sits 115 units below its layout Y.
        float gaoshu = -0.5f * ((float)System.Math.Cos(Mathf.PI * data.m_addTime / data.m_total_time) - 1);

        data.m_showPanel.m_vScale = new Vector3(0.6f + gaoshu * 0.4f, 0.6f + gaoshu * 0.4f, 0.6f + gaoshu * 0.4f);
        
        float posY = data.m_total_dir * gaoshu;
        data.m_showPanel.SetPosition(data.m_showPanel.m_fX, data.m_panel_fy - posY);
    }
}
/// <summary>
/// Holds the per-panel animation and lifetime state that moveScale and checkState read and update
/// each frame.
/// </summary>
internal class ShowAwardDataForDaLeTou
{
    internal float m_leftTime;//剩余时间
    internal UIPanel m_showPanel;

    internal float m_ftime = 0;
    internal float m_addTime = 0;
    internal float m_total_time = 0.5f;
    internal uint m_total_dir = 230;
    internal bool m_moveOver = false;
    internal float m_panel_fy = 0;
    internal bool m_remove = false;
}
