/*
 * Shows a boss battle report. OnCreate builds the panel and asks AnimalsWorldBossManage for the
 * log data; ShowData then takes the server reply. ShowData groups log entries by boss level in
 * m_WorldBossZhanBao, keeping one entry with atktype 1 and one of any other type per level. It
 * then lists the levels in ascending order, one row each, with a time and a reward line per kept
 * entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UiAnimalsWorldBossZhanBao : IGameUI<UiAnimalsWorldBossZhanBao>
{
    //UI
    private UIPanel m_uiPanel = null;
    private UIList m_List = null;
    private UIText m_tips = null;

    /// <summary>
    /// Keyed by boss level as a boxed int; each value is a WorldBossZhanBaoData holding the two log
    /// slots for that level.
    /// </summary>
    private Hashtable m_WorldBossZhanBao = new Hashtable();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiworldbosszhanbao.xml");
        m_uiPanel.SetCallBack("common_x", OnButtonClose);
        m_List = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);
        m_tips = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);
        m_tips.SetVisible(false);

        // The data comes back later through ShowData, so the list starts empty and the "no data"
        // tip hidden.
        AnimalsWorldBossManage.getZhanBaoData();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnButtonClose()
    {
        Close(true);
    }

    /// <summary>
    /// Rebuilds the list from the server's log reply; each level's row needs an atktype 1 entry to
    /// appear.
    /// </summary>
    internal void ShowData(SC_MBossGetLogsRet resultData)
    {
        // An empty log list only shows the tip and returns, leaving the table and any earlier rows
        // in m_List as they were.
        if (resultData.loglist.Count < 1)
        {
            m_tips.SetVisible(true);
            return;
        }

        m_WorldBossZhanBao.Clear();

        m_tips.SetVisible(false);

        for (int a = 0; a < resultData.loglist.Count; a++)
        {
            int level = resultData.loglist[a].bosslevel;
            WorldBossZhanBaoData data = (WorldBossZhanBaoData)m_WorldBossZhanBao[level];
            if (data == null)
            {
                data = new WorldBossZhanBaoData();
                data.m_bossLevel = resultData.loglist[a].bosslevel;

                // Placeholder entries with bosslevel 0 mark an empty slot. A real entry for boss
                // level 0 also has bosslevel 0, so that level's logs never show.
                data.m_loglist1 = new The_MBossLogOne();
                data.m_loglist2 = new The_MBossLogOne();

                data.m_loglist1.bosslevel = 0;
                data.m_loglist2.bosslevel = 0;

                m_WorldBossZhanBao[level] = data;
            }

            // atktype 1 fills the first slot and any other value the second; a later entry of the
            // same kind overwrites an earlier one, so the last wins.
            if (resultData.loglist[a].atktype == 1)
            {
                data.m_loglist1 = resultData.loglist[a];
            }
            else
            {
                data.m_loglist2 = resultData.loglist[a];
            }
        }

        ArrayList bossArray = new ArrayList(m_WorldBossZhanBao.Keys);
        // Sorting the boxed int keys gives ascending level order, e.g. keys 30, 10, 20 become 10,
        // 20, 30.
        bossArray.Sort();
        m_List.Clear();
        foreach (int bossId in bossArray)
        {
            WorldBossZhanBaoData data = (WorldBossZhanBaoData)m_WorldBossZhanBao[bossId];

            // Levels without an atktype 1 entry get no row, even if their second slot is filled.
            if (data == null || data.m_loglist1.bosslevel == 0)
            {
                continue;
            }

            UIList.Element element = m_List.AddLine(0, false, true, -1);

            UIText name = (UIText)element.m_Collection.GetObject("bossName", UIObject.UIObjectType.Text);
            if (name != null)
            {
                string Str = string.Format(StringManager.GetString("WORLDBOSS_23"), data.m_bossLevel);
                name.SetText(Str);
            }


            UIText atkTime0 = (UIText)element.m_Collection.GetObject("time0", UIObject.UIObjectType.Text);
            if (atkTime0 != null)
            {
                DateTime _dataTime = RoleInfo.getServerTimeDateTime(data.m_loglist1.atktime);
                // "hh" is the 12-hour clock hour with no AM/PM marker, so 13:05:00 shows as
                // 01:05:00.
                string SetTime = _dataTime.ToString("hh:mm:ss");
                atkTime0.SetText(SetTime);
            }

            UIText atklist0 = (UIText)element.m_Collection.GetObject("des0", UIObject.UIObjectType.Text);
            if (atklist0 != null)
            {
                // Convert.ToUInt32 throws on a negative value; a reward that GetRewardItem does
                // not find leaves the text as laid out.
                uint nIndex = System.Convert.ToUInt32(data.m_loglist1.index);
                uint iCount = System.Convert.ToUInt32(data.m_loglist1.count);
                uint type = System.Convert.ToUInt32(data.m_loglist1.type);
                Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, nIndex);
                if (itemConfig != null)
                {
                    string Str = "";
                    // The first format argument is the attacker's name; the second is the quality
                    // color code, the item name, "X" and the count, e.g. a count of 3 ends in
                    // "X3".
                    Str = string.Format(StringManager.GetString("WORLDBOSS_24"), 
                        data.m_loglist1.atkname, GameCommon.GetQualityColor(itemConfig.m_uQuality) + itemConfig.m_strName + "X" + iCount);
                    atklist0.SetText(Str);
                }
            }

            // The second line is filled only when an entry of another attack type was seen for
            // this level.
            if (data.m_loglist2.bosslevel != 0)
            {
                UIText atkTime1 = (UIText)element.m_Collection.GetObject("time1", UIObject.UIObjectType.Text);
                if (atkTime1 != null)
                {
                    DateTime _dataTime = RoleInfo.getServerTimeDateTime(data.m_loglist2.atktime);
                    string SetTime = _dataTime.ToString("hh:mm:ss");
                    atkTime1.SetText(SetTime);
                }

                UIText atklist1 = (UIText)element.m_Collection.GetObject("des1", UIObject.UIObjectType.Text);
                if (atklist1 != null)
                {
                    uint nIndex = System.Convert.ToUInt32(data.m_loglist2.index);
                    uint iCount = System.Convert.ToUInt32(data.m_loglist2.count);
                    uint type = System.Convert.ToUInt32(data.m_loglist2.type);
                    Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, nIndex);
                    if (itemConfig != null)
                    {
                        string Str = "";
                        Str = string.Format(StringManager.GetString("WORLDBOSS_25"), 
                            data.m_loglist2.atkname, GameCommon.GetQualityColor(itemConfig.m_uQuality) + itemConfig.m_strName + "X" + iCount);
                        atklist1.SetText(Str);
                    }
                }
            }
        }
        // Resizes the list once all rows are added.
        m_List.AdjustSize();
    }
}
