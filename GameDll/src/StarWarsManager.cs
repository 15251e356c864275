/*
 * Keeps the client's copy of this arena mode's rank, bounties, attempt counters, ranking-reward
 * state and achievement list in static fields, and pushes changes to whichever of its windows are
 * open. Init binds each server message id to a handler. Each handler parses its packet, overwrites
 * the matching group of fields and then calls the refresh methods of the related windows. The two
 * Send methods only issue requests, so the fields change only when a reply handler runs. Battle
 * results that arrive during an AI replay are queued for the battle code instead of being applied
 * here.
 */
using System;
using System.Collections.Generic;

static class StarWarsManager
{
    /// <summary>
    /// Base-data block: written together from a BaseData section by the base-data handler, the
    /// full-sync handler and a won battle.
    /// </summary>
    internal static uint m_Rank;
    internal static uint m_FixBounty;
    internal static uint m_MobileBounty;
    internal static uint m_LossMobileBounty;
    internal static uint m_HighestBounty;
    /// <summary>
    /// Time-data block: written together from a TimeData section by the time-data handler, the
    /// full-sync handler, every battle result outside replay and every successful purchase.
    /// </summary>
    internal static uint m_AttackTime;
    internal static uint m_AttackResumeTime;
    internal static uint m_RevengeTime;
    internal static uint m_RevengeResumeTime;
    internal static uint m_BuyAttackTime;
    internal static uint m_BuyRevengeTime;
    internal static uint m_LeftTime = 0;

    /// <summary>
    /// Mirrors IsEncTime from the same BaseData section as the rank and bounties, so it is
    /// refreshed wherever they are.
    /// </summary>
    internal static bool m_bEncTime = false;
    //0:未开启,1:不可领取，2:已领取。3:可领取
    internal static uint m_uRewardState = 0;
    /// <summary>
    /// Replaced wholesale only by the full-sync handler; the achievement-reward handler only flips
    /// Receive flags on existing entries.
    /// </summary>
    internal static List<SubmitArenaAchievementItem> m_ListAchieve = new List<SubmitArenaAchievementItem>();

    /// <summary>
    /// Must run before the server sends these messages, or they reach no handler.
    /// </summary>
    internal static void Init()
    {
        Network.Register(8704, OnGetStarWarsBaseData);
        Network.Register(8706, OnGetStarWarsTimesData);
        Network.Register(8707, OnGetStarWarsAllData);
        Network.Register(8708, OnGetStarWarsFixBounty);
        Network.Register(8714, OnGetStarWarsBattleReult);
        Network.Register(8716, OnGetAchieveRewardReult);
        Network.Register(8708, OnGetAddFixBounty);
        Network.Register(8719, OnGetBuyTimes);
        Network.Register(8721, OnGetReward);
        Network.Register(8722, OnGetRewardState);
    }

    /// <summary>
    /// Only the achievement list is emptied; every scalar field keeps its last value until the next
    /// sync.
    /// </summary>
    internal static void Clear()
    {
        m_ListAchieve.Clear();
    }

    /// <summary>
    /// Copies the seven base fields, then refreshes any open windows that show them.
    /// </summary>
    private static void OnGetStarWarsBaseData(GaldevioPacket p)
    {
        S2C_SubmitArenaBaseData packet = new S2C_SubmitArenaBaseData(p);
        m_Rank = packet.Rank;
        m_FixBounty = packet.FixBounty;
        m_MobileBounty = packet.MobileBounty;
        m_LossMobileBounty = packet.Loss_MobileBounty;
        m_HighestBounty = packet.HighestBounty;
        m_bEncTime = packet.IsEncTime;
        m_uRewardState = packet.RankEncType;
        if (IGameUI<UIStarWars>.Instance(false)!=null)
        {
            IGameUI<UIStarWars>.Instance(false).ShowTimesInfo();
        }
        if (IGameUI<UIStarWarsMyScore>.Instance(false) != null)
        {
            IGameUI<UIStarWarsMyScore>.Instance(false).ShowBaseInfo();
        }
        if (IGameUI<UIStarWarsOver>.Instance(false) != null)
        {
            IGameUI<UIStarWarsOver>.Instance(false).ShowBaseInfo();
        }
    }

    /// <summary>
    /// Sends a request with no fields set; nothing here changes state.
    /// </summary>
    internal static void SendGetTimesMsg()
    {
        C2S_SubmitArenaTimeData packet = new C2S_SubmitArenaTimeData();        
        Network.Send(packet);
    }
    /// <summary>
    /// Unlike the base-data handler, this does not refresh UIStarWarsOver, which does not show
    /// these counters.
    /// </summary>
    private static void OnGetStarWarsTimesData(GaldevioPacket p)
    {
        S2C_SubmitArenaTimeData packet = new S2C_SubmitArenaTimeData(p);
        m_AttackTime = packet.AttackTime;
        m_AttackResumeTime = packet.AttackResumeTime;
        m_RevengeTime = packet.RevengeTime;
        m_RevengeResumeTime = packet.RevengeResumeTime;
        m_BuyAttackTime = packet.BuyAttackTime;
        m_BuyRevengeTime = packet.BuyRevengeTime;
        m_LeftTime = packet.LeftTime;
        if (IGameUI<UIStarWars>.Instance(false) != null)
        {
            IGameUI<UIStarWars>.Instance(false).ShowTimesInfo();
        }
        if (IGameUI<UIStarWarsMyScore>.Instance(false) != null)
        {
            IGameUI<UIStarWarsMyScore>.Instance(false).ShowBaseInfo();
        }
    }

    internal static void SendGetAllDataMsg()
    {
        C2S_GetSubmitArenaData packet = new C2S_GetSubmitArenaData();
        Network.Send(packet);
    }
    /// <summary>
    /// Full sync combines the base block, the time block and the achievement list in one packet.
    /// </summary>
    private static void OnGetStarWarsAllData(GaldevioPacket p)
    {
        S2C_GetSubmitArenaData packet = new S2C_GetSubmitArenaData(p);
        m_Rank = packet.BaseData.Rank;
        m_FixBounty = packet.BaseData.FixBounty;
        m_MobileBounty = packet.BaseData.MobileBounty;
        m_LossMobileBounty = packet.BaseData.Loss_MobileBounty;
        m_HighestBounty = packet.BaseData.HighestBounty;
        m_bEncTime = packet.BaseData.IsEncTime;
        m_uRewardState = packet.BaseData.RankEncType;
        m_AttackTime = packet.TimeData.AttackTime;
        m_AttackResumeTime = packet.TimeData.AttackResumeTime;
        m_RevengeTime = packet.TimeData.RevengeTime;
        m_RevengeResumeTime = packet.TimeData.RevengeResumeTime;
        m_BuyAttackTime = packet.TimeData.BuyAttackTime;
        m_BuyRevengeTime = packet.TimeData.BuyRevengeTime;
        m_LeftTime = packet.TimeData.LeftTime;
        // The list is cleared first so that repeated full syncs replace the achievements instead
        // of appending duplicates.
        m_ListAchieve.Clear();
        m_ListAchieve.AddRange(packet.AchievementData.List.ToArray());
        if (IGameUI<UIStarWars>.Instance(false) != null)
        {
            IGameUI<UIStarWars>.Instance(false).ShowTimesInfo();
        }
        if (IGameUI<UIStarWarsMyScore>.Instance(false) != null)
        {
            IGameUI<UIStarWarsMyScore>.Instance(false).ShowBaseInfo();
        }
        if (IGameUI<UIStarWarsOver>.Instance(false) != null)
        {
            IGameUI<UIStarWarsOver>.Instance(false).ShowBaseInfo();
        }        
    }

    /// <summary>
    /// Updates only the fixed bounty and refreshes no window, so open screens show the new value
    /// only after their next refresh.
    /// </summary>
    private static void OnGetStarWarsFixBounty(GaldevioPacket p)
    {
        S2C_AddAllPlayerFixBounty packet = new S2C_AddAllPlayerFixBounty(p);
        m_FixBounty = packet.FixBounty;
    }

    private static void OnGetStarWarsBattleReult(GaldevioPacket p)
    {
        // During a replay the raw packet is queued in BattleManager.m_ListMessage unparsed, and no
        // field or window changes.
        if (AIReplayManager.m_bReplaying)
        {
            BattleManager.m_ListMessage.Add(p);
        }
        else
        {
            S2C_SubmitArenaChallenge packet = new S2C_SubmitArenaChallenge(p);
            // Time data is applied before the success check, so attempt counters update after a
            // loss too.
            m_AttackTime = packet.TimeData.AttackTime;
            m_AttackResumeTime = packet.TimeData.AttackResumeTime;
            m_RevengeTime = packet.TimeData.RevengeTime;
            m_RevengeResumeTime = packet.TimeData.RevengeResumeTime;
            m_BuyAttackTime = packet.TimeData.BuyAttackTime;
            m_BuyRevengeTime = packet.TimeData.BuyRevengeTime;
            m_LeftTime = packet.TimeData.LeftTime;
            if (packet.Sucess)
            {
                // Rank and bounty fields are replaced only on a win; a loss leaves them as they
                // were.
                m_Rank = packet.BaseData.Rank;
                m_FixBounty = packet.BaseData.FixBounty;
                m_MobileBounty = packet.BaseData.MobileBounty;
                m_LossMobileBounty = packet.BaseData.Loss_MobileBounty;
                m_HighestBounty = packet.BaseData.HighestBounty;
                m_bEncTime = packet.BaseData.IsEncTime;
                m_uRewardState = packet.BaseData.RankEncType;
                // Builds four reward rows for the win window; for example, with FixBounty 100 and
                // ExtraFixBounty 20 the first row's count is 120.
                List<OneReward> listRewards = new List<OneReward>();
                OneReward r0 = new OneReward();
                r0.RewardType = 4;
                r0.defineid = 50015;
                r0.count = packet.FixBounty + packet.ExtraFixBounty;
                listRewards.Add(r0);
                OneReward r1 = new OneReward();
                r1.RewardType = 4;
                r1.defineid = 50016;
                r1.count = packet.MobileBounty;
                listRewards.Add(r1);
                OneReward r2 = new OneReward();
                r2.RewardType = 4;
                r2.defineid = 50006;
                r2.count = packet.JJCScore;
                listRewards.Add(r2);
                OneReward r3 = new OneReward();
                r3.RewardType = 4;
                r3.defineid = 40001;
                r3.count = packet.PeiYangDan;
                listRewards.Add(r3);
                // Instance(true) opens the win window if needed, unlike the refresh calls
                // elsewhere, which pass false and skip closed windows.
                IGameUI<FriendsBattleWin>.Instance(true).ShowWin(listRewards);
            }
            else
            {
                // A loss shows the lose screen with type 1 and zero for every other argument.
                IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1,0,0,0,0);
            }
        }        
    }

    /// <summary>
    /// Marks every achievement whose Bounty equals the packet's Bounty as received; if none
    /// matches, nothing changes but the window still redraws.
    /// </summary>
    private static void OnGetAchieveRewardReult(GaldevioPacket p)
    {
        S2C_GetSubmitArenaReward packet = new S2C_GetSubmitArenaReward(p);
        for (int i = 0; i < m_ListAchieve.Count; i++)
        {
            if (m_ListAchieve[i].Bounty == packet.Bounty)
            {
                m_ListAchieve[i].Receive = true;
            } 
        }
        if (IGameUI<UIStarWarsAchieve>.Instance(false) != null)
        {
            IGameUI<UIStarWarsAchieve>.Instance(false).ShowAchieve();
        }
    }

    /// <summary>
    /// Same fixed-bounty update as OnGetStarWarsFixBounty, but it also refreshes the score window.
    /// </summary>
    private static void OnGetAddFixBounty(GaldevioPacket p)
    {
        S2C_AddAllPlayerFixBounty packet = new S2C_AddAllPlayerFixBounty(p);
        m_FixBounty = packet.FixBounty;
        if (IGameUI<UIStarWarsMyScore>.Instance(false) != null)
        {
            IGameUI<UIStarWarsMyScore>.Instance(false).ShowBaseInfo();
        }
    }

    private static void OnGetBuyTimes(GaldevioPacket p)
    {
        S2C_BuySubmitArenaTime packet = new S2C_BuySubmitArenaTime(p);
        if (packet.Sucess)
        {
            // Type 0 sets the attack purchases and type 1 the revenge purchases. Both are then
            // overwritten from TimeData a few lines below, so TimeData decides the final values.
            if (packet.Type == 0)
            {
                m_BuyAttackTime = packet.Count;
            }
            else if (packet.Type == 1)
            {
                m_BuyRevengeTime = packet.Count;
            }
            m_AttackTime = packet.TimeData.AttackTime;
            m_AttackResumeTime = packet.TimeData.AttackResumeTime;
            m_RevengeTime = packet.TimeData.RevengeTime;
            m_RevengeResumeTime = packet.TimeData.RevengeResumeTime;
            m_BuyAttackTime = packet.TimeData.BuyAttackTime;
            m_BuyRevengeTime = packet.TimeData.BuyRevengeTime;
            m_LeftTime = packet.TimeData.LeftTime;
        }
        else
        {
            // On failure the fields are untouched, but the windows below still redraw.
            TipsManage.ShowTips(StringManager.GetString("STAR_WARS_BUT_FALIED"),2);
        }
        if (IGameUI<UIStarWars>.Instance(false) != null)
        {
            IGameUI<UIStarWars>.Instance(false).ShowTimesInfo();
        }
        if (IGameUI<UIStarWarsMyScore>.Instance(false) != null)
        {
            IGameUI<UIStarWarsMyScore>.Instance(false).ShowBaseInfo();
        }
    }

    /// <summary>
    /// Claims the ranking reward and shows the received items.
    /// </summary>
    private static void OnGetReward(GaldevioPacket p)
    {
        S2C_GetSubmitRankEnc packet = new S2C_GetSubmitRankEnc(p);
        if (packet.Sucess)
        {
            // Marks the reward as claimed locally, so the over window shows the claimed state
            // without waiting for a state message.
            m_uRewardState = 2;
            List<UIGetRewardsForAction.RewardInfo> list = new List<UIGetRewardsForAction.RewardInfo>();
            for (int i=0;i<packet.List.Count;i++)
            {
                // Copies each DefineID, RewardType and Count into the popup's own reward record.
                UIGetRewardsForAction.RewardInfo _r = new UIGetRewardsForAction.RewardInfo();
                _r.id = packet.List[i].DefineID;
                _r.itemtype = packet.List[i].RewardType;
                _r.num = packet.List[i].Count;
                list.Add(_r);
            }
            IGameUI<UIGetRewardsForAction>.Instance(true).ShowResult(list);
            if (IGameUI<UIStarWarsOver>.Instance(false) != null)
            {
                IGameUI<UIStarWarsOver>.Instance(false).ShowBaseInfo();
            }
        }
        else
        {
            // A failed claim leaves m_uRewardState unchanged.
            TipsManage.ShowTips(StringManager.GetString("STAR_WARS_GET_ENC_FALIED"),2);
        }
       
    }

    /// <summary>
    /// The server can push a new reward state at any time; only the over window depends on it.
    /// </summary>
    private static void OnGetRewardState(GaldevioPacket p)
    {
        S2C_UpdateGetRankEncType packet = new S2C_UpdateGetRankEncType(p);
        m_uRewardState = packet.Type;
        if (IGameUI<UIStarWarsOver>.Instance(false) != null)
        {
            IGameUI<UIStarWarsOver>.Instance(false).ShowBaseInfo();
        }
    }

}
