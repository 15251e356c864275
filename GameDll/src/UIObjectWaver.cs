/*
 * Makes registered UIText widgets pulse their font alpha between 0 and 1. addWaverObject files
 * each text under its UIPanel in m_ListGameUI. Update, through runActionWaver, sets every
 * registered text's alpha each frame and queues its panel for a mesh rebuild. reMoveObject drops a
 * panel together with all its texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class WaverObjectData
{
    internal UIText m_object = null;
}

class WaverObjectAllData
{
    internal List<WaverObjectData> m_WaverList = null;
}

static class UIObjectWaver
{
    internal static void Init()
    {
    }

    internal static void Update()
    {
        runActionWaver();
    }

    internal static void addWaverObject(UIPanel ui, UIText obj)
    {
        if (obj == null || ui == null)
        {
            return;
        }

        // The Hashtable indexer returns null for an unknown panel, so the first text added for a
        // panel creates its entry.
        WaverObjectAllData allData = (WaverObjectAllData)m_ListGameUI[ui];
        if (allData == null)
        {
            allData = new WaverObjectAllData();
            allData.m_WaverList = new List<WaverObjectData>();
            m_ListGameUI.Add(ui, allData);
        }
        List<WaverObjectData> waverList = allData.m_WaverList;
        if (waverList == null)
        {
            return;
        }
        WaverObjectData waverData = new WaverObjectData();
        waverData.m_object = obj;
        // The same text added twice is stored twice.
        waverList.Add(waverData);
        UIMeshBuilder.AddBuildMesh(ui);
    }

    internal static void runActionWaver()
    {
        // Keys are copied into a list first, so the loop works on a snapshot of the registered
        // panels.
        ArrayList allkeyList = new ArrayList(m_ListGameUI.Keys);
        if (allkeyList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < allkeyList.Count; i++)
        {
            WaverObjectAllData waverAllList = (WaverObjectAllData)m_ListGameUI[allkeyList[i]];
            if (waverAllList != null)
            {
                List<WaverObjectData> waverList = waverAllList.m_WaverList;
                if (waverList!=null) {
                    if (waverList.Count > 0)
                        for (int j = waverList.Count - 1; j >= 0; j--)
                        {
                            WaverObjectData itemWaver = waverList[j];
                            // Mathf.PingPong(Time.time, 1) rises from 0 to 1 and back over two
                            // seconds. Every text gets the same value, so they all pulse in step.
                            if (itemWaver != null)
                                itemWaver.m_object.SetFontAlpha(Mathf.PingPong(Time.time, 1));
                        }
                }             
            }
            // A panel is queued for rebuild every frame while it stays registered, even if its
            // list is empty.
            UIPanel gameUI = (UIPanel)allkeyList[i];
            UIMeshBuilder.AddBuildMesh(gameUI);
        }

    }
    /// <summary>
    /// Until this is called for a panel, the panel stays in the table and keeps being rebuilt. Its
    /// texts are dropped along with the entry.
    /// </summary>
    internal static void reMoveObject(UIPanel ui) {
        WaverObjectAllData waverAllList = (WaverObjectAllData)m_ListGameUI[ui];
        if (waverAllList != null)
        {
            m_ListGameUI.Remove(ui);
        }
    }
    /// <summary>
    /// Maps each UIPanel to its WaverObjectAllData.
    /// </summary>
    internal static Hashtable m_ListGameUI = new Hashtable();
}
