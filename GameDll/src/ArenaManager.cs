/*
 * Keeps the latest arena battle and rank results in static fields and routes arena server messages
 * to the matching screens. Init registers ArenaBattleResult for message 4612u and ArenaRankChange
 * for 4608u, so it must run before those messages arrive. A battle result is either queued during
 * a replay, forwarded to UIArenaSaoDang when CleanUp is set, or shown on the win or loss screen. A
 * win also sets the shoptype 1 shop's cond to the new rank and refreshes the menu red dot.
 */
using System.Collections.Generic;

static class ArenaManager
{
	/// <summary>
	/// Set from each non-replay battle result; the old and current rank hold the ranks before and
	/// after that battle.
	/// </summary>
	internal static uint m_nWinFlag = 0u;
	internal static uint m_nOldRank = 0u;
	internal static uint m_nCurRank = 0u;
	internal static uint m_nHighestRank = 0u;
	internal static System.Collections.Generic.List<ArenaRewardItem> m_RankChangeReward = new System.Collections.Generic.List<ArenaRewardItem>();
	internal static ArenaPlayerInfo m_CurTarget = null;

	internal static void Init()
	{
		Network.Register(4612u, new Network.NetworkMessageCallBack(ArenaManager.ArenaBattleResult));
		Network.Register(4608u, new Network.NetworkMessageCallBack(ArenaManager.ArenaRankChange));
	}

	private static void ArenaRankChange(GaldevioPacket p)
	{
		SC_ArenaHighestRankReward rankReward = new SC_ArenaHighestRankReward(p);
		ArenaManager.m_nHighestRank = rankReward.OrgHighestRank;
		// The stored list is replaced by the packet's list, not merged with it.
		ArenaManager.m_RankChangeReward = rankReward.Reward;
		if (IGameUI<UIArenaWin>.Instance(false) != null)
		{
			IGameUI<UIArenaWin>.Instance(false).SetArenaDiamond();
		}
	}

	private static void ArenaBattleResult(GaldevioPacket p)
	{
		if (AIReplayManager.m_bReplaying)
		{
			// The offset is saved and restored around parsing so the queued packet can be read
			// again from the same position later; only the win flag is taken now.
			int offset = p.GetOffset();
			SC_ArenaEnterBattle replayResult = new SC_ArenaEnterBattle(p);
			BattleManager.m_bWin = (replayResult.WinFlag != 0u);
			p.SetOffset(offset);
			BattleManager.m_ListMessage.Add(p);
			return;
		}
		SC_ArenaEnterBattle battleResult = new SC_ArenaEnterBattle(p);
		ArenaManager.m_nWinFlag = battleResult.WinFlag;
		ArenaManager.m_nOldRank = battleResult.PreRank;
		ArenaManager.m_nCurRank = battleResult.PostRank;
		// CleanUp results leave BattleManager.m_bWin unchanged and reach only UIArenaSaoDang, and
		// only when that screen already exists.
		if (!battleResult.CleanUp)
		{
			BattleManager.m_bWin = (battleResult.WinFlag != 0u);
			if (battleResult.WinFlag != 0u)
			{
				(IGameUI<UIArenaWin>.Instance(true)).ShowBattleResult(battleResult.Reward, battleResult.Cardreward, battleResult.FacSkillAddExp);
				if (GuideManager.GuideExist(21u))
				{
					GuideManager.CompleteGuide(21u);
					RoleDuplicate.UpdateGuideList();
				}
				// Only the first shop with shoptype 1 is updated, and its cond takes the new rank
				// before the red-dot state is recomputed.
				for (int i = 0; i < ShopManager.m_AllShopData.Count; i++)
				{
					ShopDataInitOneShop shopDataInitOneShop = ShopManager.m_AllShopData[i];
					if (shopDataInitOneShop.shoptype == 1)
					{
						shopDataInitOneShop.cond = ArenaManager.m_nCurRank;
						ArenaManager.UpdateArenaShopState();
						if (IGameUI<UIShopExchange>.Instance(false) != null)
						{
							(IGameUI<UIShopExchange>.Instance(false)).UpdateRedPoint();
						}
						break;
					}
				}
			}
			else
			{
				// Counts for three specific AutoUse items are picked from the rewards and passed
				// to the loss screen. If an item appears more than once, the last entry's count is
				// kept; absent items stay 0.
				uint count50001 = 0u;
				uint count50006 = 0u;
				uint count50008 = 0u;
				for (int j = 0; j < battleResult.Reward.Count; j++)
				{
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)battleResult.Reward[j].RewardType, battleResult.Reward[j].DefineID);
					if (rewardItem != null)
					{
						if (rewardItem.m_Type == Item.ItemType.AutoUse && rewardItem.m_uID == 50001u)
						{
							count50001 = battleResult.Reward[j].Count;
						}
						if (rewardItem.m_Type == Item.ItemType.AutoUse && rewardItem.m_uID == 50006u)
						{
							count50006 = battleResult.Reward[j].Count;
						}
						if (rewardItem.m_Type == Item.ItemType.AutoUse && rewardItem.m_uID == 50008u)
						{
							count50008 = battleResult.Reward[j].Count;
						}
					}
				}
				(IGameUI<BattleAllLose>.Instance(true)).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_2, 0u, count50008, count50001, count50006);
			}
		}
		else
		{
			if (IGameUI<UIArenaSaoDang>.Instance(false) != null) (IGameUI<UIArenaSaoDang>.Instance(false)).addResult(battleResult.WinFlag != 0u, battleResult.Reward, battleResult.Cardreward);
		}
	}

	/// <summary>
	/// Sets the eJingji menu red dot from ShopManager.CheckShopReward for the arena shop type.
	/// </summary>
	internal static void UpdateArenaShopState()
	{
		UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eJingji, ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena));
	}
}
