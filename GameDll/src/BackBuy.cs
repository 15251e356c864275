/*
 * Keeps the client-side list of back-buy entries and plays out their reward popups. Init registers
 * three packet handlers and resets state. The list handler rebuilds m_buyDataList from the server,
 * and the single-claim handler shows one entry's scaled rewards at once. The one-key handler
 * queues one reward batch per unclaimed entry in m_awrd, and OnUpdate shows these one at a time,
 * m_totalTime apart. m_getType on each entry is the shared claimed flag: 0 means unclaimed, both
 * claim handlers set it to 1, and JudgeCanBuy reads it.
 */
using System;
using System.Collections.Generic;

internal class BackBuyData
{
    internal uint m_id;
    internal string m_title;
    internal uint m_cast0;
    /// <summary>
    /// m_buyNum0 and m_buyNum1 act as percentages on reward counts in the single-claim handler,
    /// which picks one by the packet's itype.
    /// </summary>
    internal uint m_buyNum0;
    internal uint m_cast1;
    internal uint m_buyNum1;
	/// <summary>
	/// Reward lines of the entry; the list handler replaces this with the packet's reward list.
	/// </summary>
	internal List<OneReward> m_award = new List<OneReward>();
	/// <summary>
	/// 0 while the entry is unclaimed and set to 1 by either claim handler; JudgeCanBuy and the
	/// one-key handler look only at entries still below 1.
	/// </summary>
	internal uint m_getType = 0;
	internal uint m_buyType = 0;
}

internal static class BackBuyManage
{
	internal static void Init()
	{
		// Registers the three reply handlers, then drops all cached entries and queued popups.
		Network.Register(858, OnZiYuanBackRet);
		Network.Register(855, OnGetZiYuanBackGiftRet);
		Network.Register(857, OnOneKeyGiveRecourceBackGiftRet);
		
		ClearUp();
	}

	/// <summary>
	/// Counts down while a popup batch is pending. When the timer crosses zero it shows the front
	/// batch of m_awrd and, if more remain, restarts the wait at m_totalTime. With three queued
	/// batches and the timer started at 0.01, the first shows almost at once and the next two
	/// follow 1.8 and 3.6 later, in the units of m_fTimeSinceLastFrame.
	/// </summary>
	internal static void OnUpdate()
	{       
		//动画时间处理
		if (m_leftTime > 0.0f)
		{
			m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_leftTime <= 0.0f)
			{
				m_leftTime = 0.0f;
				if(m_awrd.Count > 0)
				{
					List<UIGetRewards.RewardInfo> rwdList = m_awrd[0];
					UIGetRewards.ShowResult(rwdList);
					m_awrd.RemoveAt(0);
				}
				// Checked again after the removal, so the timer restarts only when another batch
				// is still waiting; otherwise it stays at 0 and OnUpdate goes idle.
				if(m_awrd.Count > 0)
				{
					m_leftTime = m_totalTime;
				}
			}
		}
	}

	/// <summary>
	/// Back to defaults: no days, 100 for m_buyNum, no entries and no pending popups. Runs before
	/// each list rebuild.
	/// </summary>
	internal static void ClearUp()
	{
		m_days = 0;
		m_cast = 0;
		m_buyNum = 100;
		m_buyDataList.Clear();
		m_awrd.Clear();
	}
	
	/// <summary>
	/// True only when the module is enabled, m_days is at least 1, and some entry with rewards is
	/// still unclaimed; an empty list gives false.
	/// </summary>
	internal static bool JudgeCanBuy()
	{
		bool re = false;
		if (!ModuleManager.GetModuleState(EModule.BackBuy))
		{
			return false;
		}
		if(m_days < 1 || m_buyDataList.Count < 1)
		{
			return re;
		}
		
		for(int i = 0; i < m_buyDataList.Count; i++)
		{
			if(m_buyDataList[i].m_award.Count > 0 && m_buyDataList[i].m_getType < 1)
			{
				re = true;
				break;
			}
		}
		return re;
	}
	
	/// <summary>
	/// Comparison for List.Sort that orders entries by ascending m_id; equal ids compare as 0.
	/// </summary>
	internal static int buyDataSortFunction(BackBuyData a, BackBuyData b)
	{
	    int cmpId = a.m_id.CompareTo(b.m_id);
	    if (cmpId != 0)
	    {
	        return cmpId;
	    }
	    return cmpId;
	}
	
	/// <summary>
	/// Sets m_buyType back to 0 on every entry; a null list is skipped.
	/// </summary>
	internal static void CleanUiShowType()
	{
		if(m_buyDataList != null)
		{
			for(int i = 0; i < m_buyDataList.Count; i++)
			{
				m_buyDataList[i].m_buyType = 0;
			}
		}
	}
	
    /// <summary>
    /// On errcode 0, discards all cached state, including queued popups, and rebuilds the list in
    /// packet order. Entries without rewards are dropped, so every stored entry has at least one
    /// reward line. A nonzero errcode leaves the current list untouched.
    /// </summary>
    private static void OnZiYuanBackRet(GaldevioPacket packet)
    {
    	SC_ZiYuanBackRet p = new SC_ZiYuanBackRet(packet);
    	if(p != null)
    	{
    		if(p.errcode == 0)
    		{    			
    			ClearUp();
    			
    			m_days = p.days;
    			for(int i = 0; i < p.datalist.Count; i++)
    			{
    				if(p.datalist[i].reward.Count < 1)
    				{
    					continue;
    				}
    				BackBuyData da = new BackBuyData();
    				da.m_id = p.datalist[i].id;
    				da.m_title = p.datalist[i].title.ToString();
    				da.m_cast0 = p.datalist[i].cost0;
    				da.m_buyNum0 = p.datalist[i].buynum0;
    				da.m_cast1 = p.datalist[i].cost1;
    				da.m_buyNum1 = p.datalist[i].buynum1;
    				da.m_getType = p.datalist[i].gettype;
    				if(p.datalist[i].reward.Count < 1)
    				{
    					da.m_getType = 1;
    				}
    				da.m_award = new List<OneReward>();
    				da.m_award = p.datalist[i].reward;
    				da.m_buyType = 0;
    				m_buyDataList.Add(da);
    			}
    		}
    	}
    }
    
    /// <summary>
    /// Marks the entry whose m_id equals the packet's index as claimed and shows its rewards
    /// straight away. It then refreshes the back-buy window and the top bar if they exist. An index
    /// with no match still triggers the refresh but shows nothing. A nonzero errcode only shows the
    /// buy-error tip for 2 seconds.
    /// </summary>
    private static void OnGetZiYuanBackGiftRet(GaldevioPacket packet)
    {
    	SC_GetZiYuanBackGiftRet p = new SC_GetZiYuanBackGiftRet(packet);
    	if(p != null)
    	{
    		if(p.errcode == 0)
    		{
    			for(int i = 0;i < m_buyDataList.Count; i++)
    			{
    				if(m_buyDataList[i].m_id == p.index)
    				{
    		    		List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
    					for(int j = 0; j < m_buyDataList[i].m_award.Count; j++)
    					{
    		    			UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
    		    			info.id = m_buyDataList[i].m_award[j].defineid;
    		    			// An itype of 2 picks m_buyNum0 and any other value picks m_buyNum1.
    		    			// The count is multiplied by it and divided by 100, so count 50 with a
    		    			// value of 30 gives 1500 / 100 = 15. Lines that come out below 1 are
    		    			// left out of the popup.
    		    			uint bNum = (p.itype == 2) ? m_buyDataList[i].m_buyNum0 : m_buyDataList[i].m_buyNum1;
    		    			info.num = m_buyDataList[i].m_award[j].count * bNum / 100;
    		    			if(info.num < 1)
    		    			{
    		    				continue;
    		    			}
    		    			info.itemtype = (byte)m_buyDataList[i].m_award[j].RewardType;
    		    			rewards.Add(info);
    					}	
    					UIGetRewards.ShowResult(rewards);
    					m_buyDataList[i].m_getType = 1;
    					break; 					    					
    				}
    			}
    			
    			if(IGameUI<UIBackBuy>.Instance(false) != null)
    			{
    				IGameUI<UIBackBuy>.Instance(false).showBuyListInfo(false);
    			}
    			
    			if (IGameUI<MainTop>.Instance(false) != null)
    			{
    				IGameUI<MainTop>.Instance(false).UpdateBackBuyUi();
    			}
    		}
    		else
    		{
    			TipsManage.ShowTips(StringManager.GetString("SHIGUANGHUISUO_BUYERROR"), 2.0f);
    		}
    	}		
    }
    
    /// <summary>
    /// Claims every unclaimed entry at once. Each entry gets its own batch with unscaled counts,
    /// queued in list order, and is marked claimed. Starting the timer at 0.01 lets OnUpdate show
    /// the first batch after almost no wait, instead of after m_totalTime.
    /// </summary>
    private static void OnOneKeyGiveRecourceBackGiftRet(GaldevioPacket packet)
    {
    	SC_OneKeyGiveRecourceBackGiftRet p = new SC_OneKeyGiveRecourceBackGiftRet(packet);
    	if(p != null)
    	{
    		if(p.errcode == 0)
    		{
    			// Batches still pending from an earlier call are dropped before the new ones are
    			// queued.
    			m_awrd.Clear();

				m_leftTime = 0.01f;

				for(int i = 0; i < m_buyDataList.Count; i++)
				{
					if(m_buyDataList[i].m_getType < 1)
					{	
						List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();			
						for(int j = 0; j < m_buyDataList[i].m_award.Count; j++)
						{
					        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
					        info.id = m_buyDataList[i].m_award[j].defineid;
					        info.num = m_buyDataList[i].m_award[j].count;
					        if(info.num < 1)
					        {
					        	continue;
					        }
					        info.itemtype = (byte)m_buyDataList[i].m_award[j].RewardType;
					        rewards.Add(info);
						}
						// An entry whose lines all have counts below 1 still adds an empty batch,
						// which OnUpdate passes to ShowResult like any other.
						m_awrd.Add(rewards);
						m_buyDataList[i].m_getType = 1;		
					}
				}
				
    			if(IGameUI<UIBackBuy>.Instance(false) != null)
    			{
    				IGameUI<UIBackBuy>.Instance(false).showBuyListInfo(false);
    			}
    			
    			if (IGameUI<MainTop>.Instance(false) != null)
    			{
    				IGameUI<MainTop>.Instance(false).UpdateBackBuyUi();
    			}    			
    		}
    		else
    		{
    			TipsManage.ShowTips(StringManager.GetString("SHIGUANGHUISUO_BUYERROR"), 2.0f);
    		}
    	}
    }

	/// <summary>
	/// Read by JudgeCanBuy; 0 means nothing can be bought.
	/// </summary>
	internal static uint m_days = 0;
	
	internal static uint m_cast = 0;

	internal static uint m_buyNum = 100;
	
	/// <summary>
	/// Entries from the last list reply, in packet order; only the list handler adds to it.
	/// </summary>
	internal static List<BackBuyData> m_buyDataList = new List<BackBuyData>();
	
	/// <summary>
	/// First-in first-out queue of reward batches waiting for OnUpdate; the front is index 0.
	/// </summary>
	internal static List<List<UIGetRewards.RewardInfo>> m_awrd = new List<List<UIGetRewards.RewardInfo>>();
	
    /// <summary>
    /// Countdown to the next popup; 0 means idle.
    /// </summary>
    internal static float m_leftTime = 0.0f;
    
    /// <summary>
    /// Wait between consecutive queued popups.
    /// </summary>
    internal static float m_totalTime = 1.8f;
}
