/*
 * Shows a worship activity panel and sends the player's requests to the server. OnCreate builds
 * the main panel, wires its buttons and registers a handler for message 5641. It then registers
 * this instance with ActivityManage and renders the cached ActivityManage.m_Mammon_Data through
 * dealDataList. The worship button sends CS_MammonWorship, and its reply shows rewards and
 * requests CS_GetMammonData again. The money bag button opens a second panel whose claim button
 * sends CS_MammonGetAccumulateReward, with the reply handled under message 5643. The counts cached
 * by dealDataList are read by judgeRed, openMoneyBagCallBack and countNumFudai, while OnUpdate
 * reads ActivityManage directly every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class ActivityMammon : IGameUI<ActivityMammon>
{
	/// <summary>
	/// Main panel, created in OnCreate and destroyed in OnDestroy; every widget field except the
	/// bag ones belongs to it.
	/// </summary>
	UIPanel m_uiPanel = null;

	/// <summary>
	/// Stays null while the bag view is closed; openMoneyBagCallBack creates it, and closeBagView
	/// or OnDestroy destroys it and clears it.
	/// </summary>
	UIPanel m_uiPanel_Bag = null;

	UIButton button_MoneyBag = null;

	UIButton m_Btn_Get = null;

	UIText text_EndTime = null;

	UIText text_Times = null;

	UIText text_Top = null;

	float m_add_time = 0f;

	int m_end_Time = 0;

	bool m_buttonBool = false;

	/// <summary>
	/// Copy of WorshipTimeCurDay from the last dealDataList call; 3 is treated as the day's limit
	/// here and in judgeCurDay and OnUpdate.
	/// </summary>
	int m_WorshipTimeCurDay = 0;

	/// <summary>
	/// Copy of WorshipTimeTotal from the last dealDataList call; read by judgeRed,
	/// openMoneyBagCallBack and countNumFudai instead of the shared data.
	/// </summary>
	int m_WorshipTimeTotal = 0;

	UIImage image_MoneyCat = null;

	bool m_red_bool = false;

	/// <summary>
	/// Supplied from outside through setRedImg and may stay null, in which case judgeRed only
	/// updates m_red_bool.
	/// </summary>
	UIImage m_red_Img = null;

	UIObject3D m_bag_Effect = null;

	protected override void OnCreate()
	{
		// Replies to the worship request are routed to mammonLingquCallback through this
		// registration.
		Network.Register(5641, new Network.NetworkMessageCallBack(mammonLingquCallback));
		m_uiPanel = UIManager.CreatePanel("ui/uiMammon.xml");
		UIObject3D t = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
		t.LoadUIEffect(71u, 0.0f);
		m_bag_Effect = (UIObject3D)m_uiPanel.GetObject("bag_Effect", UIObject.UIObjectType.Object3D);
		m_bag_Effect.LoadUIEffect(138u, 0.0f);
		text_Top = (UIText)m_uiPanel.GetObject("text_Top", UIObject.UIObjectType.Text);
		text_EndTime = (UIText)m_uiPanel.GetObject("text_EndTime", UIObject.UIObjectType.Text);
		text_Times = (UIText)m_uiPanel.GetObject("text_Times", UIObject.UIObjectType.Text);
		button_MoneyBag = (UIButton)m_uiPanel.GetObject("button_MoneyBag", UIObject.UIObjectType.Button);
		button_MoneyBag.m_pCallBack = new UIManager.UICallBackDelegate(openMoneyBagCallBack);
		m_Btn_Get = (UIButton)m_uiPanel.GetObject("button_Get", UIObject.UIObjectType.Button);
		// The button starts in state 2; dealDataList is the only place that switches it to state
		// 0.
		m_Btn_Get.SetState(2);
		m_Btn_Get.m_pCallBack = delegate
		{
			OnButtonLingqu();
		};
		// Registers this instance with ActivityManage, and OnDestroy clears it with null; the
		// cached data is rendered only after every widget field is assigned, since dealDataList
		// uses them.
		ActivityManage.setActivityMammonData(this);
		dealDataList(ActivityManage.m_Mammon_Data);
	}

	internal void setRedImg(UIImage red_Img)
	{
		m_red_Img = red_Img;
	}

	/// <summary>
	/// The flag is set when the total is exactly 6 and the accumulated reward is unclaimed, or when
	/// LastWorshipTime is 0 and fewer than three worships are used today; the total comes from the
	/// cached field, the rest from ActivityManage.
	/// </summary>
	internal void judgeRed()
	{
		if (m_WorshipTimeTotal == 6 && !ActivityManage.m_Mammon_Data.data.GetAccumulateReward || ActivityManage.m_Mammon_Data.data.LastWorshipTime == 0u && ActivityManage.m_Mammon_Data.data.WorshipTimeCurDay != 3u)
		{
			m_red_bool = true;
		}
		else
		{
			m_red_bool = false;
		}
		if (m_red_Img == null)
		{
		}
		else if (m_red_bool)
		{
			m_red_Img.SetVisible(true);
		}
		else
		{
			m_red_Img.SetVisible(false);
		}
	}

	/// <summary>
	/// Copies the server data into the widgets and the cached fields, then recomputes the red
	/// marker; it needs OnCreate to have assigned all widgets first.
	/// </summary>
	internal void dealDataList(SC_GetMammonData data)
	{
		stGetMammonData stGetMammonData = data.data;
        Debug.Log("777777777777 LastWorshipTime:" + stGetMammonData.LastWorshipTime.ToString());
        Debug.Log("777777777777 WorshipTimeCurDay:" + stGetMammonData.WorshipTimeCurDay.ToString());
        Debug.Log("777777777777 WorshipTimeTotal:" + stGetMammonData.WorshipTimeTotal.ToString());
        Debug.Log("777777777777 AccumulateReward:" + stGetMammonData.AccumulateReward.ToString());
        Debug.Log("777777777777 GetAccumulateReward:" + stGetMammonData.GetAccumulateReward.ToString());
		// LastWorshipTime is shown as a countdown; GetOnlineStringByNum formats it.
		string endTimeText = GetOnlineStringByNum((int)stGetMammonData.LastWorshipTime);
		text_EndTime.SetText(endTimeText);
		UIText uIText = (UIText)m_uiPanel.GetObject("text_Down1", UIObject.UIObjectType.Text);
		// With three worships used today, the remaining counter is hidden and MAMMON_5 replaces
		// MAMMON_4.
		if (stGetMammonData.WorshipTimeCurDay == 3u)
		{
			text_Times.SetVisible(false);
			uIText.SetText(string.Format(StringManager.GetString("MAMMON_5"), new object[0]));
		}
		else
		{
			uIText.SetText(string.Format(StringManager.GetString("MAMMON_4"), new object[0]));
			text_Times.SetVisible(true);
			// Remaining worships for today, e.g. WorshipTimeCurDay 1 gives "2/3".
			text_Times.SetText((3u - stGetMammonData.WorshipTimeCurDay).ToString() + "/3");
		}
		m_WorshipTimeCurDay = (int)stGetMammonData.WorshipTimeCurDay;
		m_WorshipTimeTotal = (int)stGetMammonData.WorshipTimeTotal;
		m_end_Time = (int)stGetMammonData.LastWorshipTime;
		m_end_Time = (int)ActivityManage.m_Mammon_Data.data.LastWorshipTime;
		// Only moves the button to state 0; if the condition fails, the previous state stays.
		if (stGetMammonData.LastWorshipTime == 0u && stGetMammonData.WorshipTimeCurDay != 3u)
		{
			m_Btn_Get.SetState(0);
		}
		if (stGetMammonData.WorshipTimeCurDay < 3u)
		{
			m_buttonBool = true;
		}
		else
		{
			m_buttonBool = false;
		}
		judgeCurDay();
		int leftTimes = 0;
		// Worships left in the current cycle of six, e.g. total 4 gives 2, while totals 0 and 6
		// both give 6.
		leftTimes = 6 - (int)stGetMammonData.WorshipTimeTotal % 6;
		string topText = null;
		// An empty AccumulateReward list shows 0; otherwise only the Count of the first entry is
		// shown.
		if (stGetMammonData.AccumulateReward.Count == 0)
		{
			topText = string.Format(StringManager.GetString("MAMMON_2"), 0, leftTimes);
		}
		else
		{
			topText = string.Format(StringManager.GetString("MAMMON_2"), stGetMammonData.AccumulateReward[0].Count, leftTimes);
		}
		text_Top.SetText(topText);
		// After a claim at total 6, the bag uses image nh_fudai0; otherwise the image name carries
		// the total, e.g. total 4 loads nh_fudai4.
		if (m_WorshipTimeTotal == 6 && ActivityManage.m_Mammon_Data.data.GetAccumulateReward)
		{
			button_MoneyBag.Load("nh_fudai0", "nh_fudai0", "nh_fudai0");
		}
		else
		{
			button_MoneyBag.Load("nh_fudai" + stGetMammonData.WorshipTimeTotal, "nh_fudai" + stGetMammonData.WorshipTimeTotal, "nh_fudai" + stGetMammonData.WorshipTimeTotal);
		}
		if (stGetMammonData.WorshipTimeTotal != 0u)
		{
			m_bag_Effect.SetVisible(true);
		}
		else
		{
			m_bag_Effect.SetVisible(false);
		}
		m_add_time = 0f;
		judgeRed();
	}

	/// <summary>
	/// Sends an empty worship request; the reply arrives through the handler registered in
	/// OnCreate.
	/// </summary>
	private void OnButtonLingqu()
	{
        Debug.Log("Lingqu");
		CS_MammonWorship cS_MammonWorship = new CS_MammonWorship();
		Network.Send(cS_MammonWorship);
	}

	/// <summary>
	/// The button goes back to state 2 before the reply is read. Then one RewardInfo is built per
	/// WorshipReward entry, the list is shown, and fresh data is requested from the server.
	/// </summary>
	private void mammonLingquCallback(GaldevioPacket p)
	{
        Debug.Log("LingquCallback");
		m_Btn_Get.SetState(2);
		SC_MammonWorship sC_MammonWorship = new SC_MammonWorship(p);
		if (sC_MammonWorship == null)
		{
            Debug.Log("data == null");
		}
		else
		{
			UIObject3D uIObject3D = (UIObject3D)m_uiPanel.GetObject("title_Effect_GetENC", UIObject.UIObjectType.Object3D);
			uIObject3D.LoadUIEffect(77u, 0.0f);
			stGetMammonData mammonData = sC_MammonWorship.MammonData;
			List<MammonRewardItem> worshipRewards = new List<MammonRewardItem>();
			worshipRewards = sC_MammonWorship.WorshipReward;
			if (sC_MammonWorship.MammonData.WorshipTimeCurDay < 3u)
			{
				m_buttonBool = true;
			}
			else
			{
				m_buttonBool = false;
			}
			List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
			for (int i = 0; i < worshipRewards.Count; i++)
			{
				UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo
				{
					id = worshipRewards[i].DefineID,
					itemtype = worshipRewards[i].RewardType,
					num = worshipRewards[i].Count
				};
				rewardList.Add(item);
			}
			UIGetRewards.ShowResult(rewardList);
			CS_GetMammonData cS_GetMammonData = new CS_GetMammonData();
			Network.Send(cS_GetMammonData);
		}
	}

	/// <summary>
	/// Builds the bag panel from the cached total and the shared data; the claim button is in state
	/// 0 only when the total is exactly 6 and the reward is unclaimed.
	/// </summary>
	private void openMoneyBagCallBack()
	{
        Debug.Log("openMoneyBagCallBack");
		m_uiPanel_Bag = UIManager.CreatePanel("ui/uiMammonBag.xml");
		UIText getNumText = (UIText)m_uiPanel_Bag.GetObject("text_GetNum", UIObject.UIObjectType.Text);
		getNumText.SetText(string.Format(StringManager.GetString("MAMMON_6"), m_WorshipTimeTotal));
		UIButton getBagButton = (UIButton)m_uiPanel_Bag.GetObject("button_GetBag", UIObject.UIObjectType.Button);
		if (m_WorshipTimeTotal == 6 && !ActivityManage.m_Mammon_Data.data.GetAccumulateReward)
		{
			getBagButton.SetState(0);
		}
		else
		{
			getBagButton.SetState(2);
		}
		getBagButton.m_pCallBack = delegate
		{
			OnButtonLingquBag();
		};
		UIButton closeButton = (UIButton)m_uiPanel_Bag.GetObject("btnclose", UIObject.UIObjectType.Button);
		closeButton.m_pCallBack = delegate
		{
			closeBagView();
		};
		UIIcon uIIcon = (UIIcon)m_uiPanel_Bag.GetObject("icon_Money", UIObject.UIObjectType.Icon);
		UIText iconNumText = (UIText)m_uiPanel_Bag.GetObject("text_IconNum", UIObject.UIObjectType.Text);
		uint itemId = 0u;
		uint rewardCount = 0u;
		// After a claim at total 6 the count shows 0; otherwise it is the first AccumulateReward
		// entry's Count, or 0 when the list is empty.
		if (m_WorshipTimeTotal == 6 && ActivityManage.m_Mammon_Data.data.GetAccumulateReward)
		{
			rewardCount = 0u;
		}
		else
		{
			if (ActivityManage.m_Mammon_Data.data.AccumulateReward.Count == 0)
			{
				rewardCount = 0u;
			}
			else
			{
				rewardCount = ActivityManage.m_Mammon_Data.data.AccumulateReward[0].Count;
			}
		}
		// The icon uses a fixed reward type and item id 0, not the AccumulateReward entries, and
		// tapping it opens that item's info.
		uint rewardType = 52u;
		Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemId);
		uIIcon.LoadItem(rewardItem, true);
		uIIcon.m_pCallBack = delegate
		{
			showAwardsInfo(rewardItem);
		};
		iconNumText.SetText("X" + rewardCount.ToString());
		UIText infoLabel = (UIText)m_uiPanel_Bag.GetObject("text_Info", UIObject.UIObjectType.Text);
		string infoText = null;
		// The MAMMON_3 text gets the value that countNumFudai looks up for the current total.
		infoText = string.Format(StringManager.GetString("MAMMON_3"), countNumFudai());
		infoLabel.SetText(infoText);
	}

	/// <summary>
	/// Table lookup by the cached total for totals 0 to 6, e.g. 3 gives 12500; any other total
	/// gives 0.
	/// </summary>
	private uint countNumFudai()
	{
		uint result = 0u;
		switch (m_WorshipTimeTotal)
		{
		case 0:
			result = 0u;
			break;
		case 1:
			result = 7500u;
			break;
		case 2:
			result = 10000u;
			break;
		case 3:
			result = 12500u;
			break;
		case 4:
			result = 30000u;
			break;
		case 5:
			result = 40000u;
			break;
		case 6:
			result = 50000u;
			break;
		}
		return result;
	}

	private void OnButtonLingquBag()
	{
		// The reply handler is registered on every press, just before the claim request is sent.
		Network.Register(5643, new Network.NetworkMessageCallBack(fudaiLingquCallback));
		CS_MammonGetAccumulateReward cS_MammonGetAccumulateReward = new CS_MammonGetAccumulateReward();
		Network.Send(cS_MammonGetAccumulateReward);
	}

	private void closeBagView()
	{
		// Safe to call when the bag panel is closed, because the null check skips it.
		if (m_uiPanel_Bag != null)
		{
			m_uiPanel_Bag.Destroy();
			m_uiPanel_Bag = null;
		}
	}

	/// <summary>
	/// Only minutes and seconds within the hour are kept, so the hours always read "00"; e.g. 3725
	/// gives 3725 % 3600 = 125, so 2 minutes and 5 seconds, shown as "00:02:05".
	/// </summary>
	internal string GetOnlineStringByNum(int timeNum)
	{
		string result = "";
		int minutes = timeNum % 3600 / 60;
		int seconds = timeNum % 60;
		string minuteText = minutes.ToString() + ":";
		string secondText = seconds.ToString();
		if (minutes < 10)
		{
			minuteText = "0" + minutes.ToString() + ":";
		}
		if (seconds < 10)
		{
			secondText = "0" + seconds.ToString();
		}
		result = "00:" + minuteText + secondText;
		return result;
	}

	/// <summary>
	/// Runs each frame: an empty text when LastWorshipTime is 0, an empty string resource when
	/// today's count is 3, otherwise the formatted countdown.
	/// </summary>
	internal override void OnUpdate()
	{
		if (ActivityManage.m_Mammon_Data.data.LastWorshipTime == 0u)
		{
			text_EndTime.SetText("");
		}
		else if (m_WorshipTimeCurDay == 3)
		{
			text_EndTime.SetText(StringManager.GetString(""));
		}
		else
		{
			text_EndTime.SetText(GetOnlineStringByNum((int)ActivityManage.m_Mammon_Data.data.LastWorshipTime));
		}
	}

	private void judgeCurDay()
	{
		if (m_WorshipTimeCurDay == 3)
		{
			text_EndTime.SetText(StringManager.GetString(""));
		}
	}

	/// <summary>
	/// Unregisters from ActivityManage before destroying the main panel and any open bag panel.
	/// </summary>
	protected override void OnDestroy()
	{
		ActivityManage.setActivityMammonData(null);
		m_uiPanel.Destroy();
		if (m_uiPanel_Bag != null)
		{
			m_uiPanel_Bag.Destroy();
			m_uiPanel_Bag = null;
		}
	}

	private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

	/// <summary>
	/// Acts only when the reply reports the accumulated reward as claimed. It then resets the bag
	/// image, puts an open bag panel's claim button in state 2, requests fresh data and shows one
	/// RewardInfo per AccumulateReward entry.
	/// </summary>
	private void fudaiLingquCallback(GaldevioPacket p)
	{
        Debug.Log("LingquCallback");
		m_Btn_Get.SetState(2);
		SC_MammonGetAccumulateReward sC_MammonGetAccumulateReward = new SC_MammonGetAccumulateReward(p);
		if (sC_MammonGetAccumulateReward == null)
		{
            Debug.Log("data == null");
		}
		else
		{
			List<MammonRewardItem> accumulateReward = sC_MammonGetAccumulateReward.MammonData.AccumulateReward;
			if (sC_MammonGetAccumulateReward.MammonData.GetAccumulateReward)
			{
				button_MoneyBag.Load("nh_fudai0", "nh_fudai0", "nh_fudai0");
                Debug.Log("get MoneyBag success");
				if (m_uiPanel_Bag != null)
				{
					UIButton uIButton = (UIButton)m_uiPanel_Bag.GetObject("button_GetBag", UIObject.UIObjectType.Button);
					uIButton.SetState(2);
				}
				CS_GetMammonData cS_GetMammonData = new CS_GetMammonData();
				Network.Send(cS_GetMammonData);
				List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
				for (int i = 0; i < accumulateReward.Count; i++)
				{
					UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo
					{
						id = accumulateReward[i].DefineID,
						itemtype = accumulateReward[i].RewardType,
						num = accumulateReward[i].Count
					};
					list.Add(item);
				}
				UIGetRewards.ShowResult(list);
			}
		}
	}

	private void test()
	{
	}
}
