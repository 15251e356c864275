/*
 * Mirrors a time-limited group-buy activity from the server and pushes its state to the UI. Each
 * request method sends a packet, and the handler registered in Init for the reply fills the static
 * lists and totals. The reply handlers also refresh the main top panel, the activity panel or the
 * award panel. The red-dot check in JudgeRed reads the reward list filled by OnXSTGGetEncData
 * against the m_totalJiFen total set by OnXSTGSendData, so it is only meaningful once both replies
 * have arrived. ClearUp restores the closed state: both lists are empty and m_opentype equals
 * m_openCloseType.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One purchasable entry, built from a server list element in OnXSTGSendData.
/// </summary>
internal class LimitTimeToBuyData
{
    /// <summary>
    /// m_count, m_defindeid and m_type describe the item granted; OnXSTGBuy copies them into the
    /// reward popup.
    /// </summary>
    internal uint m_count = 0;
    internal uint m_defindeid = 0;
    internal string m_des = "";
    internal uint m_haveBuyNum = 0;
    /// <summary>
    /// The entry's own define id, which BuyLimitItem sends and OnXSTGBuy matches against the reply.
    /// </summary>
    internal uint m_id = 0;
    /// <summary>
    /// Buyers still needed to reach the next rate, derived in OnXSTGSendData; zero when no next
    /// threshold is sent.
    /// </summary>
    internal uint m_leftBuyNum = 0;
    internal uint m_leftBuyTimes = 0;
    /// <summary>
    /// The currency used to pay, cast from the price's reward type.
    /// </summary>
    internal RewardManager.ERewardType m_castType = RewardManager.ERewardType.unbind;
    internal uint m_NextZeKou = 0;
    /// <summary>
    /// Discounted price rounded up, computed from m_oldPrice and m_nowZeKou.
    /// </summary>
    internal uint m_newPrice = 0;
    internal uint m_nowZeKou = 0;
    internal uint m_oldPrice = 0;
    internal uint m_tuanGouQuanLimit = 0;
    internal uint m_type = 0;
}

/// <summary>
/// One reward tier: m_Type 0 means not yet claimed, and any other value means claimed, which
/// OnXSTGGetEnc sets by writing 1.
/// </summary>
internal class LimitTimeReawardData
{
    internal List<OneReward> m_award = new List<OneReward>();
    internal uint m_defindeid = 0;
    internal uint m_needCount = 0;
    internal uint m_Type = 0;
}
internal static class ActivityLimitTimeToBuyManage
{
    internal static List<LimitTimeToBuyData> m_listBuyData = new List<LimitTimeToBuyData>();
    internal static List<LimitTimeReawardData> m_listReawardData = new List<LimitTimeReawardData>();
    internal static uint m_totalJiFen = 0;
    internal static uint m_totalTuanGouQuan = 0;
    /// <summary>
    /// Any m_opentype below this value means the activity is open; equal or above means closed.
    /// </summary>
    internal static uint m_openCloseType = 0x2710;//10000;
    internal static uint m_opentype = m_openCloseType;
    internal static uint m_overTime = 0;
    internal static uint m_startTime = 0;
    /// <summary>
    /// Set by GetRewardList and read by OnXSTGGetEncData to decide whether to open the award
    /// window, then reset to 0.
    /// </summary>
    internal static uint m_openAwardUi = 0;

    /// <summary>
    /// Pairs each reply handler with the request sent by GetBuyLimitItemList, BuyLimitItem,
    /// GetRewardList and CS_XSTG_GetEnc, then resets all state.
    /// </summary>
    internal static void Init()
    {
        Network.Register(0x1670, new Network.NetworkMessageCallBack(OnXSTGSendData));
        Network.Register(0x1672, new Network.NetworkMessageCallBack(OnXSTGBuy));
        Network.Register(0x1674, new Network.NetworkMessageCallBack(OnXSTGGetEncData));
        Network.Register(0x1676, new Network.NetworkMessageCallBack(OnXSTGGetEnc));
        ClearUp();
    }
    internal static void OnUpdate()
    {
    }
	internal static void ClearUp()
	{
		m_listBuyData.Clear();
		m_totalJiFen = 0;
		m_totalTuanGouQuan = 0;
		m_overTime = 0;
		m_startTime = 0;
		m_listReawardData.Clear();
		m_opentype = m_openCloseType;
		m_openAwardUi = 0;
	}
	/// <summary>
	/// True when some unclaimed tier (m_Type 0) needs no more than m_totalJiFen points and the
	/// activity is open; with an empty reward list it is false.
	/// </summary>
	internal static bool JudgeRed()
	{
		bool result = false;
		int i;
		for (i = 0; i < ActivityLimitTimeToBuyManage.m_listReawardData.Count; i++)
		{
			LimitTimeReawardData limitTimeReawardData = ActivityLimitTimeToBuyManage.m_listReawardData[i];
			if (limitTimeReawardData != null)
			{
				if (limitTimeReawardData.m_Type == 0u)
				{
					if (ActivityLimitTimeToBuyManage.m_totalJiFen >= limitTimeReawardData.m_needCount)
					{
						result = true;
						break;
					}
				}
			}
		}
		if (result)
		{
			result = ActivityLimitTimeToBuyManage.JudgeOpenActivity();
		}
		return result;
	}
	internal static bool JudgeOpenActivity()
	{
		bool result = false;
		result = (ActivityLimitTimeToBuyManage.m_opentype < ActivityLimitTimeToBuyManage.m_openCloseType);
		return result;
	}
	/// <summary>
	/// Only UI instances that already exist are updated; Instance(false) does not create them.
	/// </summary>
	internal static void RefreshMianTopPanel()
	{
		bool hasRed = ActivityLimitTimeToBuyManage.JudgeRed();
		bool isOpen = ActivityLimitTimeToBuyManage.JudgeOpenActivity();
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).UpdateLimitBuyUi(isOpen, hasRed);
		}
		if (IGameUI<UIActivityLimitTimeToBuy>.Instance(false) != null)
		{
			IGameUI<UIActivityLimitTimeToBuy>.Instance(false).JudgeShowRed(hasRed);
		}
	}
	/// <summary>
	/// The reply arrives in OnXSTGSendData, which echoes the open type back.
	/// </summary>
	internal static void GetBuyLimitItemList(uint openType = 0u)
	{
		CS_XSTG_SendData request = new CS_XSTG_SendData
		{
			opentype = openType
		};
		Network.Send(request);
	}
	private static void OnXSTGSendData(GaldevioPacket p)
	{
		SC_XSTG_SendData sC_XSTG_SendData = new SC_XSTG_SendData(p);
		if (sC_XSTG_SendData != null)
		{
			ActivityLimitTimeToBuyManage.m_opentype = sC_XSTG_SendData.opentype;
			// When the reply reports closed, only m_opentype changes: the buy list and totals keep
			// their previous contents.
			if (ActivityLimitTimeToBuyManage.m_opentype < ActivityLimitTimeToBuyManage.m_openCloseType)
			{
				ActivityLimitTimeToBuyManage.m_listBuyData.Clear();
				ActivityLimitTimeToBuyManage.m_startTime = sC_XSTG_SendData.startTime;
				ActivityLimitTimeToBuyManage.m_overTime = sC_XSTG_SendData.endTime;
				ActivityLimitTimeToBuyManage.m_totalTuanGouQuan = sC_XSTG_SendData.Dianjuan;
				ActivityLimitTimeToBuyManage.m_totalJiFen = sC_XSTG_SendData.Jifen;
				for (int i = 0; i < sC_XSTG_SendData.List.Count; i++)
				{
					LimitTimeToBuyData limitTimeToBuyData = new LimitTimeToBuyData();
					limitTimeToBuyData.m_id = sC_XSTG_SendData.List[i].defineid;
					limitTimeToBuyData.m_defindeid = sC_XSTG_SendData.List[i].item.defineid;
					limitTimeToBuyData.m_type = sC_XSTG_SendData.List[i].item.RewardType;
					limitTimeToBuyData.m_count = sC_XSTG_SendData.List[i].item.count;
					limitTimeToBuyData.m_leftBuyTimes = sC_XSTG_SendData.List[i].buyCount;
					limitTimeToBuyData.m_castType = (RewardManager.ERewardType)sC_XSTG_SendData.List[i].price.RewardType;
					limitTimeToBuyData.m_oldPrice = sC_XSTG_SendData.List[i].price.count;
					// Ceiling of price*rate/100: price 150 at rate 85 gives 12750, which leaves
					// remainder 50, so the result is 127+1=128.
					limitTimeToBuyData.m_newPrice = ((sC_XSTG_SendData.List[i].price.count * sC_XSTG_SendData.List[i].rate % 100u <= 0u) ? (sC_XSTG_SendData.List[i].price.count * sC_XSTG_SendData.List[i].rate / 100u) : (sC_XSTG_SendData.List[i].price.count * sC_XSTG_SendData.List[i].rate / 100u + 1u));
					limitTimeToBuyData.m_nowZeKou = sC_XSTG_SendData.List[i].rate;
					limitTimeToBuyData.m_NextZeKou = sC_XSTG_SendData.List[i].nextrate;
					limitTimeToBuyData.m_haveBuyNum = sC_XSTG_SendData.List[i].buyPeople;
					// Buyers still needed: nexBuyPeople 50 with buyPeople 30 gives 20; a zero
					// nexBuyPeople gives 0.
					limitTimeToBuyData.m_leftBuyNum = ((sC_XSTG_SendData.List[i].nexBuyPeople > 0u) ? (uint)((int)sC_XSTG_SendData.List[i].nexBuyPeople - (int)sC_XSTG_SendData.List[i].buyPeople) : 0u);
					limitTimeToBuyData.m_des = "";
					limitTimeToBuyData.m_tuanGouQuanLimit = sC_XSTG_SendData.List[i].useDianJuan;
					ActivityLimitTimeToBuyManage.m_listBuyData.Add(limitTimeToBuyData);
				}
				// An open panel is redrawn; otherwise the panel is created only when the open type
				// is 1.
				if (IGameUI<UIActivityLimitTimeToBuy>.Instance(false) != null)
				{
					IGameUI<UIActivityLimitTimeToBuy>.Instance(false).ShowPanelUi(true);
				}
				else if (ActivityLimitTimeToBuyManage.m_opentype == 1u)
				{
					IGameUI<UIActivityLimitTimeToBuy>.Instance(true);
				}
			}
			// Runs for both open and closed replies, so the main top entry and red dot follow
			// m_opentype.
			ActivityLimitTimeToBuyManage.RefreshMianTopPanel();
		}
	}
	internal static void BuyLimitItem(uint defineid)
	{
		CS_XSTG_Buy request = new CS_XSTG_Buy
		{
			defineid = defineid
		};
		Network.Send(request);
	}
	/// <summary>
	/// Finds the bought entry by m_id and shows its item as a reward; no local counts or prices
	/// change here, and an unknown id shows nothing.
	/// </summary>
	private static void OnXSTGBuy(GaldevioPacket p)
	{
		SC_XSTG_Buy sC_XSTG_Buy = new SC_XSTG_Buy(p);
		if (sC_XSTG_Buy != null)
		{
		    int i = 0;
		    while (i < ActivityLimitTimeToBuyManage.m_listBuyData.Count)
			{
				if (ActivityLimitTimeToBuyManage.m_listBuyData[i].m_id == sC_XSTG_Buy.defineid)
				{
					List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
					UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
					item.id = ActivityLimitTimeToBuyManage.m_listBuyData[i].m_defindeid;
					item.num = ActivityLimitTimeToBuyManage.m_listBuyData[i].m_count;
					item.itemtype = (byte)ActivityLimitTimeToBuyManage.m_listBuyData[i].m_type;
					list.Add(item);
					UIGetRewards.ShowResult(list);
					break;
				}
                i++;
			}
		}
	}
	/// <summary>
	/// openUi is stored before sending so the reply handler knows whether to open the award window.
	/// </summary>
	internal static void GetRewardList(uint openUi = 0u)
	{
		CS_XSTG_GetEncData request = new CS_XSTG_GetEncData();
		ActivityLimitTimeToBuyManage.m_openAwardUi = openUi;
		Network.Send(request);
	}
	private static void OnXSTGGetEncData(GaldevioPacket p)
	{
		SC_XSTG_GetEncData sC_XSTG_GetEncData = new SC_XSTG_GetEncData(p);
		if (sC_XSTG_GetEncData != null)
		{
			List<LimitTimeReawardData> claimedList = new List<LimitTimeReawardData>();
			List<LimitTimeReawardData> notReachedList = new List<LimitTimeReawardData>();
			List<LimitTimeReawardData> claimableList = new List<LimitTimeReawardData>();
		    int i = 0;
		    while (i < sC_XSTG_GetEncData.List.Count)
			{
				LimitTimeReawardData limitTimeReawardData = new LimitTimeReawardData();
				limitTimeReawardData.m_defindeid = sC_XSTG_GetEncData.List[i].defineid;
				limitTimeReawardData.m_needCount = sC_XSTG_GetEncData.List[i].NeedJifen;
				limitTimeReawardData.m_award = sC_XSTG_GetEncData.List[i].itemlist;
				limitTimeReawardData.m_Type = sC_XSTG_GetEncData.List[i].Type;
				// Tiers are split into claimed, claimable (enough points now) and not reached,
				// using the m_totalJiFen already received.
				if (limitTimeReawardData.m_Type != 0u)
				{
					claimedList.Add(limitTimeReawardData);
				}
				else if (ActivityLimitTimeToBuyManage.m_totalJiFen >= limitTimeReawardData.m_needCount)
				{
					claimableList.Add(limitTimeReawardData);
				}
				else
				{
					notReachedList.Add(limitTimeReawardData);
				}
                i++;
			}
			// The list is rebuilt in the order claimable, not reached, claimed; each group keeps
			// the server's order.
			ActivityLimitTimeToBuyManage.m_listReawardData.Clear();
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(claimableList);
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(notReachedList);
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(claimedList);
			if (ActivityLimitTimeToBuyManage.m_openAwardUi == 1u)
			{
				IGameUI<UIActivityLimitTimeAward>.Instance(true);
				ActivityLimitTimeToBuyManage.m_openAwardUi = 0u;
			}
		}
	}
	internal static void CS_XSTG_GetEnc(uint defineid)
	{
		CS_XSTG_GetEnc request = new CS_XSTG_GetEnc
		{
			defineid = defineid
		};
		Network.Send(request);
	}
	/// <summary>
	/// Marks the claimed tier locally, shows its rewards, then re-sorts the list the same way
	/// OnXSTGGetEncData does.
	/// </summary>
	private static void OnXSTGGetEnc(GaldevioPacket p)
	{
		SC_XSTG_GetEnc sC_XSTG_GetEnc = new SC_XSTG_GetEnc(p);
		if (sC_XSTG_GetEnc != null)
		{
			List<LimitTimeReawardData> claimedList = new List<LimitTimeReawardData>();
			List<LimitTimeReawardData> notReachedList = new List<LimitTimeReawardData>();
			List<LimitTimeReawardData> claimableList = new List<LimitTimeReawardData>();
		int i;
            for (i = 0; i < ActivityLimitTimeToBuyManage.m_listReawardData.Count; i++)
			{
				if (ActivityLimitTimeToBuyManage.m_listReawardData[i].m_defindeid == sC_XSTG_GetEnc.defineid)
				{
					// Setting m_Type to 1 moves this tier into the claimed group in the regrouping
					// below.
					ActivityLimitTimeToBuyManage.m_listReawardData[i].m_Type = 1u;
					List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
				int j; 
					for (j = 0; j < ActivityLimitTimeToBuyManage.m_listReawardData[i].m_award.Count; j++)
					{
						uint defineid = ActivityLimitTimeToBuyManage.m_listReawardData[i].m_award[j].defineid;
						uint count = ActivityLimitTimeToBuyManage.m_listReawardData[i].m_award[j].count;
						uint rewardType = ActivityLimitTimeToBuyManage.m_listReawardData[i].m_award[j].RewardType;
						UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo();
						item.id = defineid;
						item.num = count;
						item.itemtype = (byte)rewardType;
						rewardList.Add(item);
					}
					UIGetRewards.ShowResult(rewardList);
					break;
				}
			}
		   // Every tier is regrouped, not only the one just claimed, because the groups are
		   // rebuilt from scratch.
		   i = 0;
			for (i = 0; i < ActivityLimitTimeToBuyManage.m_listReawardData.Count; i++)
			{
				if (ActivityLimitTimeToBuyManage.m_listReawardData[i].m_Type != 0u)
				{
					claimedList.Add(ActivityLimitTimeToBuyManage.m_listReawardData[i]);
				}
				else if (ActivityLimitTimeToBuyManage.m_totalJiFen >= ActivityLimitTimeToBuyManage.m_listReawardData[i].m_needCount)
				{
					claimableList.Add(ActivityLimitTimeToBuyManage.m_listReawardData[i]);
				}
				else
				{
					notReachedList.Add(ActivityLimitTimeToBuyManage.m_listReawardData[i]);
				}
			}
			ActivityLimitTimeToBuyManage.m_listReawardData.Clear();
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(claimableList);
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(notReachedList);
			ActivityLimitTimeToBuyManage.m_listReawardData.AddRange(claimedList);
			// The award window is redrawn only if it is already open.
			if (IGameUI<UIActivityLimitTimeAward>.Instance(false) != null)
			{
				IGameUI<UIActivityLimitTimeAward>.Instance(false).showAwardListInfo(false);
			}
		}
	}
	/// <summary>
	/// Orders tiers by ascending m_defindeid; both branches return that comparison.
	/// </summary>
	internal static int LimitTimeReawardSortFunction(LimitTimeReawardData a, LimitTimeReawardData b)
	{
		int compare = a.m_defindeid.CompareTo(b.m_defindeid);
		int result;
		if (compare != 0)
		{
			result = compare;
			return result;
		}
		result = compare;
		return result;
	}
}
