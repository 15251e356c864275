/*
 * Shows the outcome of a five-attempt rob against one slot. ContinueRob sends the multi-rob
 * request, and OnUpdateRobPlayer5Result turns each reply entry into a robRivalResultInfo. OnUpdate
 * then reveals the collected results one row every 0.6 seconds through refreshListBySwap. Entries
 * with a nonzero error code only raise a tip and are never shown. When the last row appears, the
 * bottom button becomes a close button if any attempt succeeded, or a continue button that sends
 * another request; closing after a success redraws the energy screen at its current scroll
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reply entry prepared for display; m_spID holds the server's success value, which is zero on
/// a failed attempt and otherwise is looked up as a commodity to name what was taken.
/// </summary>
internal class robRivalResultInfo
{
	internal uint m_spID;
	internal uint m_robGoldCount;
	internal uint m_robExpCount;
	internal List<OneReward> m_droplist = null;
	internal List<tCardReward> m_cardreward;
	internal bool m_isRobSuccess;
	internal uint m_funExp;
	/// <summary>
	/// Set only for the last entry of a reply that has fewer than five entries and failed; it adds
	/// an extra notice row under the result row.
	/// </summary>
	internal bool m_isEnegeyBuZu;
}

internal class UIRobEnergySpResult : IGameUI<UIRobEnergySpResult>
{
	private UIPanel m_uiPanel = null;

	private UIButton m_closeUi = null;

	private UIList m_resultList = null;

	private UIButton m_swapOver = null;

	private UIText m_swapOverLabel = null;

	/// <summary>
	/// Results waiting to be revealed; entries are only appended, so rows from a later request
	/// continue after the earlier ones in both this list and the UI list.
	/// </summary>
	private List<robRivalResultInfo> m_robResultData = new List<robRivalResultInfo>();

	/// <summary>
	/// Seconds accumulated toward the next reveal; starting at the full interval makes the first
	/// row appear on the first frame after results arrive.
	/// </summary>
	private float m_robTimeLeft = 0.6f;

	/// <summary>
	/// Number of rows revealed so far, which is also the 1-based attempt number written into the
	/// newest row.
	/// </summary>
	private int m_swaping = 0;

	/// <summary>
	/// Set when a reply arrives; OnUpdate clears it once every stored result has been shown.
	/// </summary>
	private bool m_isRefresh = false;

	/// <summary>
	/// Running total of added row heights, used to scroll the newest row into view.
	/// </summary>
	private int m_dir = 0;

	/// <summary>
	/// Slot item whose rob results are shown; ContinueRob does nothing while it is null.
	/// </summary>
	private RoleItem.CommodityItem m_data = null;

	/// <summary>
	/// Zero-based slot position; the request sends it plus one.
	/// </summary>
	private uint m_pos = 0u;

	/// <summary>
	/// Set once any attempt succeeds and not cleared here; it decides both the final button action
	/// and whether closing redraws the energy screen.
	/// </summary>
	private bool m_robSuccess = false;

	protected override void OnCreate()
	{
		// Registered before the panel is built, so the result handler is in place even when the
		// layout fails to load.
		Network.Register(5381, OnUpdateRobPlayer5Result);
		m_uiPanel = UIManager.CreatePanel("ui/uirobenergyspresult.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uirobenergyspresult.xml is error");
		}
		else
		{
			m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
			m_resultList = (UIList)m_uiPanel.GetObject("rivalList", UIObject.UIObjectType.List);
			m_swapOver = (UIButton)m_uiPanel.GetObject("swapOver", UIObject.UIObjectType.Button);
			m_swapOverLabel = (UIText)m_uiPanel.GetObject("swapOverLabel", UIObject.UIObjectType.Text);
			if (m_closeUi == null || m_resultList == null || m_swapOver == null || m_swapOverLabel == null)
			{
				Debug.Log("ui/uirobenergyspresult.xml is error");
			}
			else
			{
				m_closeUi.m_pCallBack = OnClickClose;
				m_swapOverLabel.SetText(StringManager.GetString("ROBING"));
				// State 2 with the in-progress label is the waiting look used while results are
				// pending; refreshListBySwap switches to state 0 after the last row.
				m_swapOver.SetState(2);
			}
		}
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// Nothing to do until a reply has filled m_robResultData.
		if (!m_isRefresh)
		{
			return;
		}
		if (m_swaping == m_robResultData.Count)
		{
			m_isRefresh = false;
			return;
		}
		// At 60 fps each frame adds about 0.0167 s, so roughly 36 frames pass between rows;
		// subtracting 0.6 instead of zeroing carries the excess into the next interval.
		m_robTimeLeft += GameRoot.m_fTimeSinceLastFrame;
		if (m_robTimeLeft < 0.6f)
		{
			return;
		}
		m_robTimeLeft -= 0.6f;
		refreshListBySwap();
	}

	private void OnClickClose()
	{
		// Only after a success is the energy screen redrawn for the composed target of the slot
		// item, keeping its current slider position.
		if (m_robSuccess)
		{
			if (m_data != null)
			{
				ItemFabao.Config fabao = ItemFabao.GetFabao(m_data.m_Config.m_uComposeTarget);
				if (fabao != null)
				{
					IGameUI<UIEnergy>.Instance(false).showTopMoney(false);
					float fSlider = IGameUI<UIEnergy>.Instance(false).m_selfDebris.m_Scroll.m_fSlider;
					IGameUI<UIEnergy>.Instance(false).refreshByPosition(fabao, fSlider);
				}
			}
		}
		// The red marker update runs whether or not anything was taken.
		if (IGameUI<UIEnergy>.Instance(false) != null)
		{
			IGameUI<UIEnergy>.Instance(false).showAwardsRedImage();
		}
		IGameUI<UIRobEnergySpResult>.Close();
	}

	/// <summary>
	/// Entry point: stores the slot and position and sends the first request at once; null data
	/// leaves all state unchanged.
	/// </summary>
	internal void getRobResultFormServer(uint pos, RoleItem.CommodityItem data)
	{
		m_data = data;
		if (m_data == null)
		{
			return;
		}
		m_pos = pos;
		ContinueRob();
	}

	/// <summary>
	/// Builds one result row for the next stored entry, plus an optional notice row, then scrolls
	/// and, after the final entry, switches the bottom button.
	/// </summary>
	private void refreshListBySwap()
	{
		// The counter advances before the bounds check, so m_swaping - 1 indexes the entry being
		// shown.
		m_swaping++;
		if (m_swaping > m_robResultData.Count)
		{
			return;
		}
		AudioManager.Play("audio/anchu_huadong.wav.audio");
		robRivalResultInfo robRivalResultInfo = m_robResultData[m_swaping - 1];
		if (robRivalResultInfo == null)
		{
			return;
		}
		UIList.Element element = m_resultList.AddLine(0);
		m_dir += (int)element.m_fSize;
		RoleItem.CommodityItem playerCommodity = RoleItem.GetPlayerCommodity(robRivalResultInfo.m_spID);
		string strName = "robTimes";
		UIText robTimesText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (robTimesText != null)
		{
			strName = string.Format(StringManager.GetString("TIME_DI"), m_swaping);
			robTimesText.SetText(strName);
		}
		strName = "getExpTips";
		UIText expTipsText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (expTipsText != null)
		{
			expTipsText.SetText(StringManager.GetString("ENERGY_ROBRIVAL_EXPTIPS"));
		}
		strName = "expImage";
		UIImage expImg = (UIImage)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Image);
		string bonusExpText;
		// Example: m_robExpCount 120 with m_funExp 20 shows 100 followed by the 20 bonus in
		// parentheses; with no bonus the full count appears alone.
		if (robRivalResultInfo.m_funExp > 0)
		{
			bonusExpText = "#c319041(" + robRivalResultInfo.m_funExp.ToString() + ")";
		}
		else
		{
			bonusExpText = "";
		}
		strName = "expNumLabel";
		UIText expNumText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (expNumText != null)
		{
			expNumText.SetText((robRivalResultInfo.m_robExpCount - robRivalResultInfo.m_funExp).ToString() + bonusExpText);
		}
		strName = "getGoldTips";
		UIText goldTipsText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (goldTipsText != null)
		{
			goldTipsText.SetText(StringManager.GetString("ENERGY_ROBRIVAL_GOLDTIPS"));
		}
		strName = "goldImage";
		UIImage goldImg = (UIImage)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Image);
		strName = "goldNumLabel";
		UIText goldNumText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (goldNumText != null)
		{
			goldNumText.SetText(robRivalResultInfo.m_robGoldCount.ToString());
		}
		strName = "huodongdiaoluoLabel";
		UIText dropLabel = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (dropLabel != null)
		{
			string dropText = " ";
			bool hasDrop = false;
			// Each drop whose commodity config exists is appended in its quality color with its
			// count; unknown IDs are skipped, and the label is emptied when none remain.
			for (int i = 0; i < robRivalResultInfo.m_droplist.Count; i++)
			{
				Item.Config commodity = ItemCommodity.GetCommodity(robRivalResultInfo.m_droplist[i].defineid);
				if (commodity != null)
				{
					hasDrop = true;
					dropText = dropText + GameCommon.GetQualityColor(commodity.m_uQuality) + commodity.m_strName + "#Cx" + robRivalResultInfo.m_droplist[i].count + " ";
				}
			}
			if (hasDrop)
			{
				dropLabel.SetText("#cffe53a" + StringManager.GetString("SHOP_ZHANBU_GET") + ":" + dropText);
			}
			else
			{
				dropLabel.SetText("");
			}
		}
		strName = "robResultTips";
		UIText resultTipsText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
		if (resultTipsText != null)
		{
			if (robRivalResultInfo.m_isRobSuccess)
			{
				// On success m_spID is looked up as a commodity to name the item taken.
				strName = string.Format(StringManager.GetString("ENERGY_ROB_SUCCESS"), GameCommon.GetQualityColor(playerCommodity.m_Config.m_uQuality), playerCommodity.m_Config.m_strName);
				AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
			}
			else
			{
				strName = StringManager.GetString("ENERGY_ROB_FAILURE");
			}
			resultTipsText.SetText(strName);
		}
		// Each card reward's info string is split on '-' into type (index 0) and define ID (index
		// 1), needing at least three parts, while the count comes from the entry itself. Only the
		// first reward that resolves to an item is displayed; an empty info string clears the name
		// and count and hides the icon and card back, and entries that fail to parse or resolve
		// are skipped.
		if (robRivalResultInfo.m_cardreward.Count > 0)
		{
			List<tCardReward> cardreward = robRivalResultInfo.m_cardreward;
			for (int j = 0; j < cardreward.Count; j++)
			{
				string cardRewardItemInfo = CardReward.GetCardRewardItemInfo(cardreward[j].defineid, cardreward[j].random);
				if (cardRewardItemInfo != "" && cardRewardItemInfo.Length > 0)
				{
					string[] parts = cardRewardItemInfo.Split('-');
					if (parts.Length < 3)
					{
						continue;
					}
					uint rewardDefineId = Convert.ToUInt32(parts[1]);
					uint count = cardreward[j].count;
					uint reward_type = Convert.ToUInt32(parts[0]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)reward_type, rewardDefineId);
					if (rewardItem != null)
					{
						strName = "fanpainame";
						UIText cardNameText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
						if (cardNameText != null)
						{
							cardNameText.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
						}
						strName = "fanpainum";
						UIText cardNumText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
						if (cardNumText != null)
						{
							cardNumText.SetText("x" + GameCommon.changeWan(count));
						}
						strName = "award";
						UIIcon uIIcon = (UIIcon)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Icon);
						if (uIIcon != null)
						{
							uIIcon.LoadItem(rewardItem);
						}
						break;
					}
					continue;
				}
				strName = "fanpainame";
				UIText clearNameText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
				if (clearNameText != null)
				{
					clearNameText.SetText("");
				}
				strName = "fanpainum";
				UIText clearNumText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
				if (clearNumText != null)
				{
					clearNumText.SetText("");
				}
				strName = "award";
				UIIcon uIIcon2 = (UIIcon)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Icon);
				if (uIIcon2 != null)
				{
					uIIcon2.SetVisible(false);
				}
				strName = "fanpaiback";
				UIImage cardBackImage = (UIImage)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Image);
				if (cardBackImage != null)
				{
					cardBackImage.SetVisible(false);
				}
			}
		}
		else
		{
			// Without card rewards, the name and count are cleared and the icon and card back
			// hidden.
			strName = "fanpainame";
			UIText clearNameText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
			if (clearNameText != null)
			{
				clearNameText.SetText("");
			}
			strName = "fanpainum";
			UIText clearNumText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
			if (clearNumText != null)
			{
				clearNumText.SetText("");
			}
			strName = "award";
			UIIcon uIIcon2 = (UIIcon)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Icon);
			if (uIIcon2 != null)
			{
				uIIcon2.SetVisible(false);
			}
			strName = "fanpaiback";
			UIImage cardBackImage = (UIImage)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Image);
			if (cardBackImage != null)
			{
				cardBackImage.SetVisible(false);
			}
		}
		// Extra notice row when this entry was flagged as the energy-shortage end of a short
		// batch.
		if (robRivalResultInfo.m_isEnegeyBuZu)
		{
			element = m_resultList.AddLine(1);
			m_dir += (int)element.m_fSize;
			strName = "nopower";
			UIText noPowerText = (UIText)element.m_Collection.GetObject(strName, UIObject.UIObjectType.Text);
			if (noPowerText != null)
			{
				strName = string.Format(StringManager.GetString("ARENA_ADDTIMES_TIPS"));
				noPowerText.SetText(StringManager.GetString(strName));
			}
		}
		m_resultList.AdjustSize();
		// Example: rows totalling 500 in a list 300 tall give a slider of 200; content shorter
		// than the list gives a negative value, clamped to 0.
		float scrollPos = m_dir - m_resultList.m_fListSize;
		if (scrollPos < 0f)
		{
			scrollPos = 0f;
		}
		m_resultList.m_Scroll.SetSlider(scrollPos, 0.5f);
		// After the last stored entry the button becomes active: it closes if any attempt
		// succeeded so far, otherwise it requests another round.
		if (m_swaping == m_robResultData.Count)
		{
			m_swapOver.SetState(0);
			if (m_robSuccess)
			{
				m_swapOverLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
				m_swapOver.m_pCallBack = OnClickClose;
			}
			else
			{
				m_swapOver.m_pCallBack = ContinueRob;
				m_swapOverLabel.SetText(StringManager.GetString("JXQDENRGER"));
			}
		}
	}

	/// <summary>
	/// Parses the multi-result reply; entries with error codes 1 to 5 show the matching tip, other
	/// codes show nothing, and every erroring entry is dropped.
	/// </summary>
	private void OnUpdateRobPlayer5Result(GaldevioPacket p)
	{
		SC_FabaoMulctPkResult_Mult sC_FabaoMulctPkResult_Mult = new SC_FabaoMulctPkResult_Mult(p);
		if (sC_FabaoMulctPkResult_Mult == null)
		{
			return;
		}
		List<tFabaoMulctPkResult> resultlist = sC_FabaoMulctPkResult_Mult.resultlist;
		for (int i = 0; i < resultlist.Count; i++)
		{
			tFabaoMulctPkResult tFabaoMulctPkResult = resultlist[i];
			if (tFabaoMulctPkResult != null)
			{
				if (tFabaoMulctPkResult.errorcode != 0)
				{
					switch (tFabaoMulctPkResult.errorcode)
					{
					case 1u:
						TipsManage.ShowTips(StringManager.GetString("ROB_TIPS1"), 2f, false);
						break;
					case 2u:
						TipsManage.ShowTips(StringManager.GetString("ROB_TIPS2"), 2f, false);
						break;
					case 3u:
						TipsManage.ShowTips(StringManager.GetString("ROB_TIPS3"), 2f, false);
						break;
					case 4u:
						TipsManage.ShowTips(StringManager.GetString("ROB_TIPS4"), 2f, false);
						break;
					case 5u:
						TipsManage.ShowTips(StringManager.GetString("ROB_TIPS5"), 2f, false);
						break;
					}
					continue;
				}
				robRivalResultInfo robRivalResultInfo = new robRivalResultInfo();
				robRivalResultInfo.m_robGoldCount = tFabaoMulctPkResult.getbind;
				robRivalResultInfo.m_robExpCount = tFabaoMulctPkResult.getexp;
				robRivalResultInfo.m_spID = tFabaoMulctPkResult.success;
				robRivalResultInfo.m_cardreward = tFabaoMulctPkResult.cardreward;
				robRivalResultInfo.m_funExp = tFabaoMulctPkResult.FacSkillAddExp;
				robRivalResultInfo.m_droplist = tFabaoMulctPkResult.droplist;
				// Example: a reply of 3 entries whose third failed gives i = 2, below 4, so the
				// flag is set; a full reply of 5 entries never sets it.
				if (i == resultlist.Count - 1 && i < 4 && tFabaoMulctPkResult.success == 0)
				{
					robRivalResultInfo.m_isEnegeyBuZu = true;
				}
				else
				{
					robRivalResultInfo.m_isEnegeyBuZu = false;
				}
				if (tFabaoMulctPkResult.success != 0)
				{
					robRivalResultInfo.m_isRobSuccess = true;
					m_robSuccess = true;
				}
				else
				{
					robRivalResultInfo.m_isRobSuccess = false;
				}
				m_robResultData.Add(robRivalResultInfo);
			}
		}
		// The reveal starts on the next OnUpdate.
		m_isRefresh = true;
	}

	/// <summary>
	/// Requests five attempts on the slot at m_pos and needs at least 2 energy; with less, the
	/// buy-energy panel opens and nothing is sent.
	/// </summary>
	private void ContinueRob()
	{
		if (m_data == null)
		{
			return;
		}
		int energy = (int)RoleInfo.m_uEnergy;
		if (energy < 2)
		{
			IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
			return;
		}
		BattleManager.m_bOnBattle = false;
		Network.Send(new CS_FabaoMulctStartPk_Mult
		{
			pos = m_pos + 1,
			count = 5u
		});
		// The button returns to the waiting look until the new rows finish.
		m_swapOver.SetState(2);
		m_swapOverLabel.SetText(StringManager.GetString("ROBING"));
	}
}
