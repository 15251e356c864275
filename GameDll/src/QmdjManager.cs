/*
 * Holds client-side state for a formation activity and its lucky draw, filled from server
 * messages. Init registers four handlers by message id, and until it runs none of these fields
 * change. The info handler overwrites every shared static field and refreshes the lottery window.
 * The other handlers react to a battle end, a draw result and a chest claim. IsShowRed reads the
 * stored free times and chest statuses, so it reflects the most recent info message.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class QmdjManager
{
    internal static uint m_monsterIndex;
    internal static uint m_monsterStatus;
    internal static uint m_monsterId;
    internal static uint m_monsterIdBeforeFight;
    internal static List<uint> m_luckyItemList = new List<uint>();    //运势物品列表
    internal static List<byte> m_luckyChestStatus = new List<byte>(); //运势宝箱领取状态
    internal static uint m_luckyFreeTimes; //运势免费次数
    internal static uint m_luckyTodayTimes;   //运势今日抽奖次数
    internal static uint m_luckyTimes;        //运势抽奖次数
    internal static uint m_tuijianPower = 0; //推荐阵位战力
    internal static bool m_bOpenShopMark = true; //开服商店开启标志
    internal static bool m_bWinMark = false;
    internal static bool m_shopOpen;
    internal static void Init()
    {
        // Each id is paired with its handler here; the ids must match what the server sends.
        Network.Register(2088, OnFormationActInfo);
        Network.Register(2090, OnFormationActAtkEnd);
        Network.Register(2092, OnFormationActLucky);
        Network.Register(2094, OnFormationActLuckyChest);
    }

    private static void OnFormationActInfo(GaldevioPacket p)
    {
        SC_FormationActInfo sc = new SC_FormationActInfo(p);
        if (sc != null)
        {
            m_monsterIndex = sc.monsterIndex;
            m_monsterStatus = sc.monsterStatus;
            m_monsterId = sc.monsterId;
            m_shopOpen = sc.shopOpen;
            m_luckyTimes = sc.luckyTimes;
            m_luckyFreeTimes = sc.luckyFreeTimes;
            m_luckyTodayTimes = sc.luckyTodayTimes;
            // The lists are replaced by the packet's own list objects rather than filled in. The
            // empty lists set at startup only stand until the first info message.
            m_luckyItemList = sc.luckyItemList;
            m_luckyChestStatus = sc.luckyChestStatus;
            m_tuijianPower = sc.fights;

            // The lottery window is looked up with false and checked for null, so the refresh is
            // skipped when no instance is returned.
            if (IGameUI<UILottery>.Instance(false) != null)
            {
                IGameUI<UILottery>.Instance(false).UpdateUiInfo(false);
            }
        }
    }

    private static void OnFormationActAtkEnd(GaldevioPacket p)
    {
        SC_FormationActAtkEnd sc = new SC_FormationActAtkEnd(p);
        if (sc != null)
        {
            if (sc.win)
            {
                // The outcome is stored before the result window is shown. It stays set until the
                // next battle-end message.
                m_bWinMark = true;
                IGameUI<QmdjResult>.Instance(true).ShowBattleResult();
            }
            else
            {
                m_bWinMark = false;
                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, 0u, 0u, 0u, 0u);
            }
        }
    }

    private static void OnFormationActLucky(GaldevioPacket p)
    {
        SC_FormationActLucky sc = new SC_FormationActLucky(p);
        if (sc != null)
        {
            // Error 0 starts the spin with the server's result, 1 opens the charge box, 2 shows a
            // tip, and any other code is ignored.
            if (sc.error == 0)
            {
                if (IGameUI<UILottery>.Instance(false) != null)
                {
                    IGameUI<UILottery>.Instance(false).StartTurn(sc.result);
                }
            }
            else if (sc.error == 1)
            {
                PayManager.ShowChargeBox();
                if (IGameUI<UILottery>.Instance(false) != null)
                {
                    // The start flag is set back to true after a failed draw, so the lottery can
                    // be started again.
                    IGameUI<UILottery>.Instance(false).m_canStartMark = true;
                }
            }
            else if(sc.error==2)
            {
                TipsManage.ShowTips(StringManager.GetString("CISHUBUZU"), 2f, false);
                if (IGameUI<UILottery>.Instance(false) != null)
                {
                    IGameUI<UILottery>.Instance(false).m_canStartMark = true;
                }
            }
        }
    }

    private static void OnFormationActLuckyChest(GaldevioPacket p)
    {
        SC_FormationActLuckyChest sc = new SC_FormationActLuckyChest(p);
        if (sc != null)
        {
            // Only a successful claim notifies and then closes the reward box. Any nonzero error
            // leaves it open with no message.
            if (sc.error == 0)
            {
                if (IGameUI<ExtraRewardBox>.Instance(false) != null)
                {
                    IGameUI<ExtraRewardBox>.Instance(false).OnGetRewardRet();
                    IGameUI<ExtraRewardBox>.Close(false);
                }
            }
        }
    }
    /// <summary>
    /// The red dot is set to match the return value. Checks run in order: the feature lock, then
    /// free times, then any chest status of 1. For example, zero free times with statuses [0,1,2]
    /// returns true at index 1, while an empty list returns false.
    /// </summary>
    internal static bool IsShowRed()
    {
        if (!OpenLimit.GetOpen(71u))
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, false);
            return false;
        }

        if (m_luckyFreeTimes != 0)
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, true);
            return true;
        }

        for (int i = 0; i < m_luckyChestStatus.Count; i++)
        {
            if (m_luckyChestStatus[i] == 1)
            {
                UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, true);
                return true;
            }
        }

        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eQiMenDunJia, false);
        return false;
    }
}
