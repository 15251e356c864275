/*
 * Queues tip messages and sends them to on-screen UI. Server packets registered in Init, and local
 * calls through AddTipsInfo or AddSystemTipsInfo, are routed by channel number to the chat log, a
 * system-tip queue, a scrolling-banner string queue, a separate banner manager, or a modal message
 * box. OnUpdate subtracts frame time, so it is meant to run every frame. It drains the system-tip
 * queue one entry at a time into UITipsMessage, throttled by a shared cooldown, and only on
 * certain maps when no loading screen is up. getZouMaDengData consumes the banner queue, and all
 * state lives in static fields shared by every caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

static class TipsManage
{
    public static List<TipsInfo> m_TipsManageData = new List<TipsInfo>();

    /// <summary>
    /// Holds at most five pending banner strings: AddTipsInfo stops adding once five are queued,
    /// and getZouMaDengData removes them from the front.
    /// </summary>
    public static List<string> m_zoumadengTipsManageData = new List<string>();

    /// <summary>
    /// FIFO of system tips waiting to be shown. ShowTips appends, OnUpdate removes index 0 as each
    /// tip is displayed, and RemoveAllTips clears it.
    /// </summary>
    public static List<TipsInfo> m_SystemTipsManageData = new List<TipsInfo>();

    public static TipsInfo m_showSystemInfo = null;

    /// <summary>
    /// Countdown in seconds between successive system tips; while it is above zero, OnUpdate only
    /// counts down.
    /// </summary>
    public static float m_showSystemWaittingTime = 0f;

    public static float m_checkNetSwapTime = 5f;

    public static void Init()
    {
        // Packets with id 773 go to OnUpdateTipsInfo, which turns them into TipsInfo entries.
        Network.Register(773, new Network.NetworkMessageCallBack(OnUpdateTipsInfo));
    }

    public static void OnUpdate()
    {
        // A tip is never dequeued on the same frame the timer runs out, so consecutive tips are at
        // least one frame and roughly 0.06 s apart.
        if (m_showSystemWaittingTime > 0f)
        {
            TipsManage.m_showSystemWaittingTime -= GameRoot.m_fTimeSinceLastFrame;
            if (TipsManage.m_showSystemWaittingTime <= 0f)
            {
                TipsManage.m_showSystemWaittingTime = 0f;
            }
        }
        else if (((IGameUI<UILoading>.Instance(false) == null) && ((SceneManager.CurrentMap() == 0x78u) || (SceneManager.CurrentMap() == 110u) || (SceneManager.CurrentMap() >= 0x3e8u))) && (TipsManage.m_SystemTipsManageData.Count > 0))
        {
            // Reached only when no loading UI is up, the current map is 120, 110, or 1000 and
            // above, and the queue is non-empty. A tip window whose m_idx is 5 or more holds back
            // further tips and leaves the queue untouched.
            if ((IGameUI<UITipsMessage>.Instance(false) != null) && (IGameUI<UITipsMessage>.Instance(false).m_idx >= 5))
            {
                return;
            }
            // The cooldown is armed even when a message box blocks the tip below, so the queue is
            // retried every 0.06 s rather than every frame.
            TipsManage.m_showSystemWaittingTime = 0.06f;
            if (IGameUI<UIMessageBox>.Instance(false) == null)
            {
                // Instance(true) creates the tip window if needed. The head entry is removed only
                // after it has been handed over, so a blocked tip stays first in line.
                IGameUI<UITipsMessage>.Instance(true).ShowTips(TipsManage.m_SystemTipsManageData[0].m_Content);
                TipsManage.m_SystemTipsManageData.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Unless repeat is true, a string already visible in UITipsMessage or already waiting in the
    /// queue is dropped, so each identical tip is queued at most once.
    /// </summary>
    public static void ShowTips(string strTips, float fTime = 2f, bool repeat = false)
    {
        List<string> list;
        int num;
        if (!repeat)
        {
            if (IGameUI<UITipsMessage>.Instance(false) != null)
            {
                list = IGameUI<UITipsMessage>.Instance(false).m_showString;
                for (num = 0; num < list.Count; num++)
                {
                    if (list[num] == strTips)
                    {
                        return;
                    }
                }
            }
            for (num = 0; num < TipsManage.m_SystemTipsManageData.Count; num++)
            {
                if (TipsManage.m_SystemTipsManageData[num].m_Content == strTips)
                {
                    return;
                }
            }
        }
        TipsInfo item = new TipsInfo();
        item.m_channel = 6;
        item.m_Content = strTips;
        item.m_showTime = fTime;
        TipsManage.m_SystemTipsManageData.Add(item);
        // With no tip window open, arming the 0.06 s cooldown delays the first display by that
        // much instead of showing it on the next frame.
        if (IGameUI<UITipsMessage>.Instance(false) == null)
        {
            TipsManage.m_showSystemWaittingTime = 0.06f;
        }
    }

    /// <summary>
    /// The channel checks are separate ifs, not else-ifs, so one entry can reach several outputs.
    /// For example, channel 9 goes to the chat system log and also to normal chat and the banner
    /// queue. A null input is ignored.
    /// </summary>
    public static void AddTipsInfo(TipsInfo info)
    {
        string[] textArray1;
        if (info == null)
        {
            return;
        }
        if (((info.m_channel == 8) || (info.m_channel == 9)))
        {
            ChatManage.AddChatSysTemInfo(info);
        }
        if (info.m_channel == 6)
        {
            ShowTips(info.m_Content, 2f, false);
        }
        if (((info.m_channel == 5) || (info.m_channel == 9)))
        {
            ChatManage.AddChatInfo(info);
            // Past five pending banner strings, the text still reaches chat but is not queued for
            // the banner.
            if (m_zoumadengTipsManageData.Count < 5)
            {
                m_zoumadengTipsManageData.Add(info.m_Content);
            }
            // The banner window opens only on map 120 while the scene is visible and nothing is
            // loading. Otherwise the text waits in the queue until ShowZouMaDengData is called
            // under those conditions.
            if (((SceneManager.CurrentMap() == 120) && SceneManager.m_bVisible) && (IGameUI<UILoading>.Instance(false) == null))
            {
                if (IGameUI<UIZouMaDengTips1>.Instance(false) == null)
                {
                    IGameUI<UIZouMaDengTips1>.Instance(true);
                }
            }
        }
        if (info.m_channel == 12)
        {
            SysTemZouMaDengManage.addShowTips(info.m_Content);
        }
        if (info.m_channel == 7)
        {
            // Channel 7 shows a blocking box with a single localized OK button.
            textArray1 = new string[] { StringManager.GetString("OK") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(info.m_Content, textArray1, new UIMessageBox.MESSAGEBOXCALLBACK(TipsManage.MessageBoxCallBack), "", false, false, true);
        }
    }

    /// <summary>
    /// Wraps plain text as a channel 8 entry, which AddTipsInfo passes only to
    /// ChatManage.AddChatSysTemInfo.
    /// </summary>
    public static void AddSystemTipsInfo(string content = "")
    {
        TipsInfo info = new TipsInfo();
        info.m_channel = 8;
        info.m_Content = content;
        info.m_showTime = 2f;
        AddTipsInfo(info);
    }

    public static void MessageBoxCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
        }
    }

    public static void MessageBoxCallBack1(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// Copies the packet's channel and message into a TipsInfo with a fixed 2 s show time and
    /// dispatches it like any local tip.
    /// </summary>
    public static void OnUpdateTipsInfo(GaldevioPacket p)
    {
        TipsInfo info2;
        SC_PlayerChatRespone respone = new SC_PlayerChatRespone(p);
        if (respone == null)
        {
            return;
        }
        info2 = new TipsInfo();
        info2.m_channel = respone.channel;
        info2.m_Content = respone.msg;
        info2.m_showTime = 2f;
        AddTipsInfo(info2);
    }

    /// <summary>
    /// Pops the oldest banner string, but only on map 120 while the scene is visible. Otherwise, or
    /// with an empty queue, it returns an empty string and leaves the queue as it is.
    /// </summary>
    public static string getZouMaDengData()
    {
        string str = "";
        if (m_zoumadengTipsManageData.Count > 0)
        {
            if ((SceneManager.CurrentMap() == 120) && SceneManager.m_bVisible)
            {
                str = m_zoumadengTipsManageData[0];
                m_zoumadengTipsManageData.RemoveAt(0);
                Debug.Log("ssssssssssssss:" + m_zoumadengTipsManageData.Count);
            }
        }
        return str;
    }

    /// <summary>
    /// Retries opening the banner window for strings that were queued while the display conditions
    /// in AddTipsInfo did not hold.
    /// </summary>
    public static void ShowZouMaDengData()
    {
        if (m_zoumadengTipsManageData.Count > 0)
        {
            if (((SceneManager.CurrentMap() == 120) && SceneManager.m_bVisible) && (IGameUI<UILoading>.Instance(false) == null))
            {
                if (IGameUI<UIZouMaDengTips1>.Instance(false) == null)
                {
                    IGameUI<UIZouMaDengTips1>.Instance(true);
                }
            }
        }
    }

    /// <summary>
    /// The unbind type opens the charge box. Any other type looks up its reward item and, if one is
    /// found, shows where to obtain it; if none is found, nothing happens.
    /// </summary>
    public static void UnEnoughTips(RewardManager.ERewardType type, uint uID = 0)
    {
        Item.Config rewardItem;
        RewardManager.ERewardType type2 = type;
        switch (type2)
        {
            case RewardManager.ERewardType.unbind:
            {
                PayManager.ShowChargeBox();
                break;
            }
            default:
            {
                rewardItem = RewardManager.GetRewardItem(type, uID);
                if (rewardItem != null)
                {
                    IGameUI<ItemGetWay>.Instance(true).ShowGetway(rewardItem);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Acts only when a tip window exists: the window is destroyed, pending system tips are
    /// dropped, and the 1 s cooldown keeps OnUpdate from showing new tips for about a second.
    /// </summary>
    public static void RemoveAllTips()
    {
        if (IGameUI<UITipsMessage>.Instance(false) != null)
        {
            IGameUI<UITipsMessage>.Instance(false).DestroyController();
            m_showSystemWaittingTime = 1f;
            m_SystemTipsManageData.Clear();
        }
    }
}
