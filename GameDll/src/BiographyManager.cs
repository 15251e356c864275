/*
 * Keeps the client copy of the manual entries (ManualData) along with the state used when another
 * UI is opened from the manual. Init registers handlers for the full list (2111), an unlock result
 * (2113) and a single-entry update (2114). ManualSendData asks for the full list, and the reply
 * replaces m_manualData. Unlock results and updates change existing entries in place, matched by
 * defineid, and GetManualData filters the list by mType for the views.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 图鉴管理器
/// </summary>
internal static class BiographyManager
{
    /// <summary>
    /// Cleared once the first full list arrives.
    /// </summary>
    private static bool m_IsFirstOnLine = true;
    internal static List<ManualData> m_manualData = new List<ManualData>();
    
    /// <summary>
    /// 是否是跳转自图鉴
    /// </summary>
    internal static bool m_IsJumpToFromBio = false;
    /// <summary>
    /// 记录跳转来源为故事UI
    /// </summary>
    internal static UIStory.ShowPageType m_StoryType = UIStory.ShowPageType.None;
    /// <summary>
    /// 记录跳转来源为志记UI
    /// </summary>
    internal static UIZhuanji.ShowPageType m_ZjType = UIZhuanji.ShowPageType.None;
    /// <summary>
    /// 记录跳转起始UIName
    /// </summary>
    internal static string m_JumpFromUIName;

    internal static int m_ShowId;

    /// <summary>
    /// 初始化图鉴管理器
    /// </summary>
    internal static void Init()
    {
        Network.Register(2111, OnManualSendData);
        Network.Register(2113, OnManualGetEnc);
        Network.Register(2114, OnManualUpdateOne);
    }

    #region 网络
    /// <summary>
    /// 请求图鉴数据
    /// </summary>
    internal static void ManualSendData()
    {
        CS_Manual_SendData req = new CS_Manual_SendData();
        Network.Send(req);
    }
    /// <summary>
    /// 接收图鉴数据
    /// </summary>
    /// <param name="p"></param>
    static void OnManualSendData(GaldevioPacket p)
    {
        SC_Manual_SendData req = new SC_Manual_SendData(p);
        if (req != null)
        {
            // The packet's list replaces the old one rather than being merged into it.
            m_manualData = req.List;
            // -b.CompareTo(a) has the same sign as a.CompareTo(b), so entries end up in ascending
            // defineid order.
            m_manualData.Sort((a, b) => { return -b.defineid.CompareTo(a.defineid); });

            m_IsFirstOnLine = false;
        }
    }
    /// <summary>
    /// 图鉴开END
    /// </summary>
    /// <param name="p"></param>
    static void OnManualGetEnc(GaldevioPacket p)   //errorCode  0成功   
    {
        SC_Manual_GetEnc req = new SC_Manual_GetEnc(p);
        if (req != null)
        {
            // On success, the matching entry's show becomes 2 and any open UIStory or UIZhuanji is
            // told about the defineid. If the defineid is not in the list, no entry changes, but
            // the open views are still told.
            if (req.errorCode == 0)
            {
                for (int i = 0; i < m_manualData.Count; i++)
                {
                    if (m_manualData[i].defineid == req.defineid)
                    {
                        m_manualData[i].show = 2;
                        break;
                    }
                }

                if (IGameUI<UIStory>.Instance(false) != null)
                {
                    IGameUI<UIStory>.Instance(false).ShowEncAndUpdateUI(req.defineid);
                }

                if (IGameUI<UIZhuanji>.Instance(false) != null)
                {
                    IGameUI<UIZhuanji>.Instance(false).ShowEncAndUpdateUI(req.defineid);
                }
            }
            else
            {
                // The tip key is the error code appended to GETENCERROR, so code 3 looks up
                // GETENCERROR3.
                TipsManage.ShowTips(StringManager.GetString("GETENCERROR" + req.errorCode), 2f);
            }
        }
    }
    /// <summary>
    /// 更新一条开信息
    /// </summary>
    /// <param name="p"></param>
    static void OnManualUpdateOne(GaldevioPacket p)
    {
        SC_Manual_UpdateOne req = new SC_Manual_UpdateOne(p);
        if (req != null)
        {
            // Replaces the first entry with the same defineid. An update for an id not yet in the
            // list is dropped.
            for (int i = 0; i < m_manualData.Count; i++)
            {
                if (m_manualData[i].defineid == req.oneData.defineid)
                {
                    m_manualData[i] = req.oneData;
                    break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 根据type获取当前要显示的数据
    /// </summary>
    /// <param name="type"> 1 故事 2杂志 3活动</param>
    /// <returns></returns>
    internal static List<ManualData> GetManualData(int type)
    {
        // Returns a new list, so callers can reorder it without changing m_manualData. The
        // ManualData objects themselves are shared with m_manualData.
        List<ManualData> newList = new List<ManualData>();
        for (int i = 0; i < m_manualData.Count; i++)
        {
            if (m_manualData[i].mType == type)
            {
                newList.Add(m_manualData[i]);
            }
        }
        newList = SortManualList(newList);
        return newList;
    }

    /// <summary>
    /// 将图鉴的List进行排序
    /// </summary>
    /// <param name="dataList"></param>
    /// <returns></returns>
    internal static List<ManualData> SortManualList(List<ManualData> dataList)
    {
        // Returns the list unchanged, so GetManualData keeps the ascending defineid order set when
        // the list was received.
        return dataList;
    }

    /// <summary>
    /// 清除跳转时数据
    /// </summary>
    internal static void ClearJumpData()
    {
        // Resets all four jump-source fields together; m_ShowId is left as is.
        m_IsJumpToFromBio = false;
        m_JumpFromUIName = "";
        m_StoryType = UIStory.ShowPageType.None;
        m_ZjType = UIZhuanji.ShowPageType.None;
    }
}
