/*
 * Shows the rewards collected from mail in a list with four slots per line; the OK button closes
 * the panel. ShowRewards turns each OneReward into an icon, count and quality-coloured name, and
 * clicking an icon opens its item info.
 */
using System;

using UnityEngine;


using System.Collections.Generic;

internal class UIMailOneKeyGet : IGameUI<UIMailOneKeyGet>{

	UIPanel m_uiPanel = null;

	private UIList m_list;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel(@"ui/uimailonekeyget.xml");

		m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);

		m_uiPanel.SetCallBack("btn_ok", OnClickClose);
	}

	protected override void OnDestroy()
	{

		m_uiPanel.Destroy();

	}

	void OnClickClose()
	{
		IGameUI<UIMailOneKeyGet>.Close(false);
	}

	/// <summary>
	/// 显示 奖励；
	/// </summary>
	/// <param name="rewards">Rewards.</param>
	internal void ShowRewards(List<OneReward> rewards)
	{
		int rewardNum = rewards.Count;
		
		// The line count rounds up: 9 rewards give 2 full lines plus 1, so 3 lines, the last with
		// one slot used and three hidden.
		int lineNum = rewardNum / 4;
		if(rewardNum % 4 != 0){
			lineNum++;
		}

		UIObjectCollection lineObjs = null;

		int curRewardIndex = 0;

		for (int lineIndex = 0; lineIndex < lineNum; lineIndex++) {
			lineObjs = m_list.AddLine(0).m_Collection;
			UIIcon[] icon_items = new UIIcon[4];
			UIText[] txts_num = new UIText[4];
			UIText[] txts_itemname = new UIText[4];
			for (int rwItemIndex = 0; rwItemIndex<4; rwItemIndex++) {
				icon_items[rwItemIndex]=(UIIcon)lineObjs.GetObject("icon_item"+rwItemIndex, UIObject.UIObjectType.Icon);
				txts_num[rwItemIndex] = (UIText)lineObjs.GetObject("txt_num"+rwItemIndex, UIObject.UIObjectType.Text);
				txts_itemname[rwItemIndex] = (UIText)lineObjs.GetObject("txt_item"+rwItemIndex, UIObject.UIObjectType.Text);
				// Slots past the last reward are hidden.
				if (curRewardIndex>rewardNum-1) {
					icon_items[rwItemIndex].SetVisible(false);
					txts_num[rwItemIndex].SetVisible(false);
					txts_itemname[rwItemIndex].SetVisible(false);
				}else{
					
					Item.Config rewardItem=null;
					rewardItem=RewardManager.GetRewardItem((RewardManager.ERewardType)rewards[curRewardIndex].RewardType, rewards[curRewardIndex].defineid);
					// A reward with no item config leaves its slot's default content, but the
					// index still advances, so later rewards keep their order.
					if (rewardItem!=null) {
						txts_num [rwItemIndex].SetText ("x" + rewards [curRewardIndex].count);
						icon_items[rwItemIndex].LoadItem(rewardItem, true);
						txts_itemname[rwItemIndex].SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));
						// rewardItem is declared inside the loop, so each icon's closure keeps its
						// own item.
						icon_items[rwItemIndex].m_pCallBack=delegate(){ShowItemInfo(rewardItem);};
					}

					curRewardIndex++;
				}
			}
		}

		m_list.AdjustSize();
	}
	
	void ShowItemInfo(Item.Config rewardItem)
	{
		
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
	}

	/// <summary>
	/// Parses a ';'-separated list of type-define-count entries; only the last entry's item is
	/// returned and its count written to numText. Non-numeric parts make Convert.ToUInt32 throw,
	/// and an entry with fewer than three parts fails the index.
	/// </summary>
	Item.Config getRewardItemAndSetNum(string awards, UIText numText)
	{
		Item.Config rewardItem = null;
		
		string[] singles = awards.Split(';');
		uint count = 0; 
		for (int i = 0; i < singles.Length; i++)
		{ 
			string[] singleInfos = singles[i].Split('-');
			
			uint type = Convert.ToUInt32(singleInfos[0]);
			
			uint defineIndex = Convert.ToUInt32(singleInfos[1]);
			
			count = Convert.ToUInt32(singleInfos[2]);
			rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineIndex);
		}
		numText.SetText("x"+count.ToString());
		return rewardItem;
	}
}
