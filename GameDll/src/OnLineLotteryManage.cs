/*
 * Keeps the timed online gift state in static fields, filled by two server messages registered in
 * Init: 850 for the gift info and 852 for a claim reply. Each accepted message replaces the item
 * list and counters and then calls JudgeOnlineTime. That call turns the server's next-claim
 * timestamp into whole seconds in m_totalTime plus a one-second frame timer in m_leftTime.
 * OnUpdate must be called every frame; it ticks that timer and tells MainTop and UIActivityOnLine,
 * when open, to redraw. Init must run before the messages arrive, or nothing is stored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 限时领取礼包数据管理类
/// </summary>
internal static class OnLineLotteryManage
{
    /// <summary>
    /// 可兑换次数
    /// </summary>
    internal static uint m_mxanum = 0;

    /// <summary>
    /// 表示在线礼包领取状态,可领取1-mxanum的数字(没有领取过值为-1)
    /// </summary>
    internal static int m_curnum = -1;

    /// <summary>
    /// 服务器下次显示在线礼包时间(unix时间戳)
    /// </summary>
    internal static uint m_nextime = 0;

    /// <summary>
    /// 所有的物品
    /// </summary>
    internal static List<OneReward> m_ItemList = new List<OneReward>();

    /// <summary>
    /// 下次领取的剩余时间(客户端只有这个有效)
    /// </summary>
    internal static float m_leftTime = 0.0f;

    /// <summary>
    /// 下次领取的剩余时间(秒)
    /// </summary>
    internal static uint m_totalTime = 0;


    /// <summary>
    /// 初始化
    /// </summary>
    internal static void Init()
    {
        // Both handlers build their message object from the raw packet and copy its fields into
        // the statics.
        Network.Register(850, OnNewOnlineGift);     //回复限时礼包主入口消息(服务器→客户端)
        Network.Register(852, OnNewOnlineGiftTimeRet);           //回复领取限时礼包消息(服务器→客户端)
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    internal static void OnUpdate()
    {
        OnLineGiftLeftTime();
    }

    /// <summary>
    /// 收到限时礼包主入口消息
    /// </summary>
    /// <param name="p"></param>
    private static void OnNewOnlineGift(GaldevioPacket p)
    {
        // The old list is cleared, then the reference is replaced by the packet's own list rather
        // than refilled.
        m_ItemList.Clear();
        SC_NewOnlineGiftinfo scNewOnlineGiftinfo = new SC_NewOnlineGiftinfo(p);
        if (scNewOnlineGiftinfo != null)
        {
            m_ItemList = scNewOnlineGiftinfo.ItemList;
            m_mxanum = scNewOnlineGiftinfo.mxanum;
            m_curnum = scNewOnlineGiftinfo.curnum;
            m_nextime = scNewOnlineGiftinfo.nextime;

            // The countdown is recomputed before the open panels are refreshed, so they read the
            // new remaining time.
            JudgeOnlineTime();

            if (IGameUI<MainTop>.Instance(false) != null)
            {
                IGameUI<MainTop>.Instance(false).ShowOnlineGiftNewLeftTime();
            }
            if (IGameUI<UIActivityOnLine>.Instance(false) != null)
            {
                IGameUI<UIActivityOnLine>.Instance(false).UpdateUiInfo();
            }
        }
    }

    /// <summary>
    /// 更新下次领取倒计时
    /// </summary>
    internal static void OnLineGiftLeftTime()
    {
        // m_leftTime measures one second of frame time; each time it runs out, one second is taken
        // from m_totalTime and the timer restarts unless none remain. Example: m_totalTime 3
        // counts 3, 2, 1, 0 over about three seconds, then m_leftTime stays 0 and ticking stops.
        if (m_leftTime > 0.0f)
        {
            // If a long frame overshoots zero, the extra time is not carried over: the timer is
            // reset to exactly 1.0.
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTime <= 0.0f)
            {
                m_leftTime = 0;
                // m_leftTime is only made positive while m_totalTime is non-zero, so this unsigned
                // decrement always starts from at least 1 and cannot wrap.
                --m_totalTime;
                if (m_totalTime != 0)
                {
                    m_leftTime = 1.0f;
                }
                if (IGameUI<MainTop>.Instance(false) != null)
                {
                    IGameUI<MainTop>.Instance(false).ShowOnlineGiftNewLeftTime(false);
                }
                if (IGameUI<UIActivityOnLine>.Instance(false) != null)
                {
                    IGameUI<UIActivityOnLine>.Instance(false).UpdateLeftTime();
                }
            }
        }
    }

    /// <summary>
    /// 根据服务器时间判定是否可以领取或者计算离下次领取时间
    /// </summary>
    internal static void JudgeOnlineTime()
    {
        // Clearing both first means a negative m_curnum, or a next time already reached, leaves
        // the countdown stopped.
        m_leftTime = 0.0f;
        m_totalTime = 0;

        if (m_curnum >= 0)
        {
            uint curTime = (uint)(RoleInfo.getServerTimeNow());
            if (curTime < m_nextime)
            {
                // Example: m_nextime 1000 and server time 940 give m_totalTime 60 and m_leftTime
                // 1.0; server time 1000 or later gives 0.
                m_totalTime = m_nextime - curTime;
            }
            if (m_totalTime != 0)
            {
                m_leftTime = 1.0f;
            }
        }
    }

    /// <summary>
    /// 判断在线礼包红点
    /// </summary>
    internal static void JudgeOnlineRed()
    {
        // The red dot is lit under the same condition that makes JudgeOnlineTime leave m_totalTime
        // at 0: m_curnum is at least 0 and server time has reached m_nextime.
        bool bRedValue = false;

        if (m_curnum >= 0)
        {
            uint curTime = (uint)(RoleInfo.getServerTimeNow());
            if (curTime >= m_nextime)
            {
                bRedValue = true;
            }
        }
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).setOnLineGiftRedNew(bRedValue);
        }
    }


    /// <summary>
    /// 收到领取限时礼包回复
    /// </summary>
    /// <param name="p"></param>
    private static void OnNewOnlineGiftTimeRet(GaldevioPacket p)
    {
        SC_NewOnlineGiftTimeRet scNewOnlineGiftTimeRet = new SC_NewOnlineGiftTimeRet(p);
        if (scNewOnlineGiftTimeRet != null)
        {
            if (scNewOnlineGiftTimeRet.errorcode == 0)
            {
                //刷新当前界面
                if (IGameUI<UIActivityOnLine>.Instance(false) != null)
                {
                    // The reply id is 1-based and is clamped into the list's range. Example: id 0
                    // gives -1 and then 0; id 9 with 5 items gives 8 and then 4.
                    int giftindex = (int)scNewOnlineGiftTimeRet.id - 1;

                    if (giftindex < 0 || m_ItemList.Count == 0)
                    {
                        giftindex = 0;
                    }
                    else if (giftindex >= m_ItemList.Count)
                    {
                        giftindex = m_ItemList.Count - 1;
                    }

                    // The item passed in comes from the list held before this reply; the reply's
                    // list only replaces it afterwards.
                    IGameUI<UIActivityOnLine>.Instance(false).StartTurn(giftindex, m_ItemList[giftindex]);
                }

                // The new state is stored only for errorcode 0; the failure branches below leave
                // every field as it was.
                m_ItemList = scNewOnlineGiftTimeRet.ItemList;
                m_mxanum = scNewOnlineGiftTimeRet.mxanum;
                m_curnum = scNewOnlineGiftTimeRet.curnum;
                m_nextime = scNewOnlineGiftTimeRet.nextime;
                //刷新倒计时
                JudgeOnlineTime();
                if (IGameUI<MainTop>.Instance(false) != null)
                {
                    IGameUI<MainTop>.Instance(false).ShowOnlineGiftNewLeftTime();
                }
            }
            else if (scNewOnlineGiftTimeRet.errorcode == 1)
            {
                //提示充值界面
                PayManager.ShowChargeBox();     //充值
                if (IGameUI<UIActivityOnLine>.Instance(false) != null)
                {
                    // For errorcode 1, the charge box is shown and the open panel's m_canStartMark
                    // is set back to true; errorcode 2 does the same with a tip instead.
                    IGameUI<UIActivityOnLine>.Instance(false).m_canStartMark = true;
                }
            }
            else if (scNewOnlineGiftTimeRet.errorcode == 2)
            {//次数不足
                //tips提示次数不足
                TipsManage.ShowTips(StringManager.GetString("CISHUBUZU"));
                if (IGameUI<UIActivityOnLine>.Instance(false) != null)
                {
                    IGameUI<UIActivityOnLine>.Instance(false).m_canStartMark = true;
                }
            }
        }
    }
}
