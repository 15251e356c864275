/*
 * Holds the hall-of-fame data on the client: one player list ranked by power, one ranked by level,
 * and a worship count. Init registers three network handlers and then requests the data. The full
 * reply and the sort-list reply each rebuild both lists from scratch, while the third reply
 * updates only the worship count. After each reply an already open UIHallOfFame window is
 * refreshed. setMingRenTangRed turns the worship count into a red dot on the other-menu.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static class UIHallOfFameManage
{
    /// <summary>
    /// setMingRenTangRed subtracts m_WorshipTime from this value; Clear resets it to 5.
    /// </summary>
    static internal uint m_totalTime = 5;

    static internal List<HallOfFamePlayerInfo> m_PowerList = new List<HallOfFamePlayerInfo>();

    static internal List<HallOfFamePlayerInfo> m_LevelList = new List<HallOfFamePlayerInfo>();

    static internal uint m_WorshipTime = 0;

    /// <summary>
    /// Handlers are registered before the request is sent, so a callback is in place for the reply.
    /// Ids 4865, 4870 and 4871 go to the full-data, sort-list and worship-count handlers.
    /// </summary>
    static internal void Init()
    {
        Network.Register(4865, new Network.NetworkMessageCallBack(updateDataResult));
        Network.Register(4870, new Network.NetworkMessageCallBack(updateDataResultSortList));
        Network.Register(4871, new Network.NetworkMessageCallBack(updateDataResultWorshipTime));
        CS_GetHallOfFameData cs = new CS_GetHallOfFameData();
        Network.Send(cs);
    }
    /// <summary>
    /// Restores the initial values; the network handlers registered in Init stay in place.
    /// </summary>
    static internal void Clear()
    {
        m_totalTime = 5;

        m_PowerList.Clear();

        m_LevelList.Clear();

        m_WorshipTime = 0;
    }
    static void updateDataResult(GaldevioPacket p)
    {
        // Both lists are emptied before parsing, so each reply replaces the lists rather than
        // adding to them.
        m_PowerList.Clear();

        m_LevelList.Clear();

        SC_GetHallOfFameData di = new SC_GetHallOfFameData(p);
        if (di != null)
        {
            m_WorshipTime = di.WorshipTime;
            // Each packet entry is copied field by field into a new HallOfFamePlayerInfo held by
            // the list.
            for (int j = 0; j < di.PowerList.Count; j++)
            {
                HallOfFamePlayerInfo haller = new HallOfFamePlayerInfo();
                haller.PlayerID = di.PowerList[j].PlayerID;
                haller.Name = di.PowerList[j].Name;
                haller.Job = di.PowerList[j].Job;
                haller.Level = di.PowerList[j].Level;
                haller.Power = di.PowerList[j].Power;
                haller.BeWorshipedTime = di.PowerList[j].BeWorshipedTime;
                haller.Message = di.PowerList[j].Message;
                haller.FactionName = di.PowerList[j].FactionName;
                haller.Icon = di.PowerList[j].Icon;
                haller.Color = di.PowerList[j].Color;
                haller.Model = di.PowerList[j].Model;
                haller.vip = di.PowerList[j].vip;
                m_PowerList.Add(haller);
            }
            // List.Sort is not stable, so players with equal power may come out in either order.
            m_PowerList.Sort(SortFunction1);
            for (int j = 0; j < di.LevelList.Count; j++)
            {
                HallOfFamePlayerInfo haller = new HallOfFamePlayerInfo();
                haller.PlayerID = di.LevelList[j].PlayerID;
                haller.Name = di.LevelList[j].Name;
                haller.Job = di.LevelList[j].Job;
                haller.Level = di.LevelList[j].Level;
                haller.Power = di.LevelList[j].Power;
                haller.BeWorshipedTime = di.LevelList[j].BeWorshipedTime;
                haller.Message = di.LevelList[j].Message;
                haller.FactionName = di.LevelList[j].FactionName;
                haller.Icon = di.LevelList[j].Icon;
                haller.Color = di.LevelList[j].Color;
                haller.Model = di.LevelList[j].Model;
                haller.vip = di.LevelList[j].vip;
                m_LevelList.Add(haller);
            }
            m_LevelList.Sort(SortFunction2);

            // Empty messages get a default string keyed by rank after sorting. Index 0 uses
            // HALLOFFAMEMESSAGEFIRE_0, index 1 uses HALLOFFAMEMESSAGEFIRE_1, and so on; the level
            // list uses the HALLOFFAMEMESSAGELEVEL_ keys the same way.
            for (int j = 0; j < m_PowerList.Count; j++)
            {
                if (m_PowerList[j].Message.Length <= 0)
                {
                    m_PowerList[j].Message = StringManager.GetString("HALLOFFAMEMESSAGEFIRE_" + j);
                }
            }
            for (int j = 0; j < m_LevelList.Count; j++)
            {
                if (m_LevelList[j].Message.Length <= 0)
                {
                    m_LevelList[j].Message = StringManager.GetString("HALLOFFAMEMESSAGELEVEL_" + j);
                }
            }

        }

        // Instance(false) is used so that only a window that already exists is refreshed.
        if (IGameUI<UIHallOfFame>.Instance(false) != null)
        {
            IGameUI<UIHallOfFame>.Instance(false).ReFreshUi();
            IGameUI<UIHallOfFame>.Instance(false).showMoBaiText();
        }
    }

    /// <summary>
    /// Comparer for descending power: it returns -1 when a has more power, so a sorts first, and 0
    /// when the power is equal.
    /// </summary>
    static internal int SortFunction1(HallOfFamePlayerInfo a, HallOfFamePlayerInfo b)
    {
        if (a.Power == b.Power)
            return 0;
        else if (a.Power > b.Power)
            return -1;
        else
            return 1;
    }
    /// <summary>
    /// Same as SortFunction1 but on Level, so the highest level comes first.
    /// </summary>
    static internal int SortFunction2(HallOfFamePlayerInfo a, HallOfFamePlayerInfo b)
    {
        if (a.Level == b.Level)
            return 0;
        else if (a.Level > b.Level)
            return -1;
        else
            return 1;
    }
    /// <summary>
    /// Rebuilds both lists the same way as updateDataResult, but leaves m_WorshipTime unchanged and
    /// refreshes the window without calling showMoBaiText.
    /// </summary>
    static void updateDataResultSortList(GaldevioPacket p)
    {
        m_PowerList.Clear();

        m_LevelList.Clear();

        SC_HallOfFameSortList di = new SC_HallOfFameSortList(p);
        if (di != null)
        {
            for (int j = 0; j < di.PowerList.Count; j++)
            {
                HallOfFamePlayerInfo haller = new HallOfFamePlayerInfo();
                haller.PlayerID = di.PowerList[j].PlayerID;
                haller.Name = di.PowerList[j].Name;
                haller.Job = di.PowerList[j].Job;
                haller.Level = di.PowerList[j].Level;
                haller.Power = di.PowerList[j].Power;
                haller.BeWorshipedTime = di.PowerList[j].BeWorshipedTime;
                haller.Message = di.PowerList[j].Message;
                haller.FactionName = di.PowerList[j].FactionName;
                haller.Icon = di.PowerList[j].Icon;
                haller.Color = di.PowerList[j].Color;
                haller.Model = di.PowerList[j].Model;
                haller.vip = di.PowerList[j].vip;
                m_PowerList.Add(haller);
            }
            m_PowerList.Sort(SortFunction1);
            for (int j = 0; j < di.LevelList.Count; j++)
            {
                HallOfFamePlayerInfo haller = new HallOfFamePlayerInfo();
                haller.PlayerID = di.LevelList[j].PlayerID;
                haller.Name = di.LevelList[j].Name;
                haller.Job = di.LevelList[j].Job;
                haller.Level = di.LevelList[j].Level;
                haller.Power = di.LevelList[j].Power;
                haller.BeWorshipedTime = di.LevelList[j].BeWorshipedTime;
                haller.Message = di.LevelList[j].Message;
                haller.FactionName = di.LevelList[j].FactionName;
                haller.Icon = di.LevelList[j].Icon;
                haller.Color = di.LevelList[j].Color;
                haller.Model = di.LevelList[j].Model;
                haller.vip = di.LevelList[j].vip;
                m_LevelList.Add(haller);
            }
            m_LevelList.Sort(SortFunction2);

            for (int j = 0; j < m_PowerList.Count; j++)
            {
                if (m_PowerList[j].Message.Length <= 0)
                {
                    m_PowerList[j].Message = StringManager.GetString("HALLOFFAMEMESSAGEFIRE_" + j);
                }
            }
            for (int j = 0; j < m_LevelList.Count; j++)
            {
                if (m_LevelList[j].Message.Length <= 0)
                {
                    m_LevelList[j].Message = StringManager.GetString("HALLOFFAMEMESSAGELEVEL_" + j);
                }
            }

        }

        if (IGameUI<UIHallOfFame>.Instance(false) != null)
        {
            IGameUI<UIHallOfFame>.Instance(false).ReFreshUi();
        }
    }
    /// <summary>
    /// Updates only the worship count and the text that shows it; the ranked lists are left
    /// untouched.
    /// </summary>
    static void updateDataResultWorshipTime(GaldevioPacket p)
    {
        SC_HallOfFameWorshipTime di = new SC_HallOfFameWorshipTime(p);
        if (di != null)
        {
            m_WorshipTime = di.WorshipTime;
        }

        if (IGameUI<UIHallOfFame>.Instance(false) != null)
        {
            IGameUI<UIHallOfFame>.Instance(false).showMoBaiText();
        }
    }

    /// <summary>
    /// The subtraction is on uint values, so the dot shows whenever m_WorshipTime differs from
    /// m_totalTime and OpenLimit.GetOpen(13) is true. With m_totalTime 5, an m_WorshipTime of 3
    /// gives 2 and the dot shows; an m_WorshipTime of 5 gives 0 and the dot is hidden.
    /// </summary>
    static internal void setMingRenTangRed()
    {
        bool show = m_totalTime - m_WorshipTime > 0 && OpenLimit.GetOpen(13);
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eShenBing, show);
    }
}
