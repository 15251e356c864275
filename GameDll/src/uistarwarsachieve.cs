/*
 * Shows star wars achievement rewards, one row per entry of StarWarsManager.m_ListAchieve. Each
 * row gives highest versus target bounty, a claimed, claimable or not-reached state, and up to two
 * reward icons from config keyed by the bounty. Claiming sends a request and saves the scroll
 * position, which the next ShowAchieve restores.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIStarWarsAchieve : IGameUI<UIStarWarsAchieve>
{
	private UIPanel m_uiPanel = null;

	private UIList m_listReward = null;

	private UIText m_txtMyScore = null;

	private float m_fSlider = 0f;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_achieve.xml");
		m_uiPanel.SetCallBack("btn_close", OnClickClose);
		m_listReward = (UIList)m_uiPanel.GetObject("list_rewards", UIObject.UIObjectType.List);
		m_txtMyScore = (UIText)m_uiPanel.GetObject("txt_my_score", UIObject.UIObjectType.Text);
		// The score shown is the sum of the fixed and mobile bounties.
		m_txtMyScore.SetText(StringManager.GetString("STAR_WARS_MY_SCORE") + ":" + (StarWarsManager.m_FixBounty + StarWarsManager.m_MobileBounty));
		ShowAchieve();
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	private void OnClickClose()
	{
		IGameUI<UIStarWarsAchieve>.Close();
	}

	internal void ShowAchieve()
	{
		m_listReward.Clear();
		for (int i = 0; i < StarWarsManager.m_ListAchieve.Count; i++)
		{
			SubmitArenaAchievementItem submitArenaAchievementItem = StarWarsManager.m_ListAchieve[i];
			// Config is looked up by the bounty value; a null result hides both reward slots.
			StarWarsConfig.AchieveReward achieveReward = (StarWarsConfig.AchieveReward)StarWarsConfig.m_listAchieveRewards[submitArenaAchievementItem.Bounty];
			UIList.Element element = m_listReward.AddLine(0);
			UIText descText = (UIText)element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
			UIText statusText = (UIText)element.m_Collection.GetObject("txt_get", UIObject.UIObjectType.Text);
			UIButton getButton = (UIButton)element.m_Collection.GetObject("btn_get", UIObject.UIObjectType.Button);
			UIIcon[] itemIcons = new UIIcon[2]
			{
				(UIIcon)element.m_Collection.GetObject("icon_item0", UIObject.UIObjectType.Icon),
				(UIIcon)element.m_Collection.GetObject("icon_item1", UIObject.UIObjectType.Icon)
			};
			UIText[] countTexts = new UIText[2]
			{
				(UIText)element.m_Collection.GetObject("txt_count0", UIObject.UIObjectType.Text),
				(UIText)element.m_Collection.GetObject("txt_count1", UIObject.UIObjectType.Text)
			};
			descText.SetText(string.Format(StringManager.GetString("STAR_WARS_ACHIEVE_DESC"), "(" + StarWarsManager.m_HighestBounty + "/" + submitArenaAchievementItem.Bounty + ")"));
			// Example: a highest bounty of 800 against a target of 1000 is not reached, so the
			// button is hidden.
			bool isReached = StarWarsManager.m_HighestBounty >= submitArenaAchievementItem.Bounty;
			if (submitArenaAchievementItem.Receive)
			{
				statusText.SetText(StringManager.GetString("MISSION_GET3"));
				getButton.SetState(2);
			}
			else if (isReached)
			{
				// Copied into a local so each button's delegate sends its own row's bounty.
				uint uBounty = submitArenaAchievementItem.Bounty;
				statusText.SetText(StringManager.GetString("MISSION_GET2"));
				getButton.m_pCallBack = delegate
				{
					OnGetAchieveReward(uBounty);
				};
			}
			else
			{
				statusText.SetText(StringManager.GetString("SINGIN_8"));
				getButton.SetVisible(false);
			}
			if (achieveReward != null)
			{
				// The rewards string holds ';'-separated entries of type-id-count, and only the
				// first two are used; e.g. "1-100-5;2-7-1" fills both icons.
				string strRewards = achieveReward.m_strRewards;
				char[] anyOf = new char[1] { ';' };
				string[] rewards = strRewards.Split(anyOf);
				for (int j = 0; j < rewards.Length && j < 2; j++)
				{
					string[] parts = rewards[j].Split('-');
					uint rewardType = uint.Parse(parts[0]);
					uint rewardDefineID = uint.Parse(parts[1]);
					uint count = uint.Parse(parts[2]);
					Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardDefineID);
					if (itemInfo != null)
					{
						itemIcons[j].LoadItem(itemInfo);
						// itemInfo and count are declared inside the loop, so each icon opens its
						// own item.
						itemIcons[j].m_pCallBack = delegate
						{
							OnClickItem(itemInfo, (int)count);
						};
						countTexts[j].SetText("x" + count);
					}
					else
					{
						itemIcons[j].SetVisible(false);
						countTexts[j].SetVisible(false);
					}
				}
			}
			else
			{
				for (int k = 0; k < 2; k++)
				{
					itemIcons[k].SetVisible(false);
					countTexts[k].SetVisible(false);
				}
			}
		}
		m_listReward.AdjustSize();
		// Restores the slider saved at the last claim, or 0 before any claim.
		m_listReward.m_Scroll.SetSlider(m_fSlider, 0f);
	}

	private void OnGetAchieveReward(uint uBounty)
	{
		Network.Send(new C2S_GetSubmitArenaReward
		{
			Bounty = uBounty
		});
		// Saved so the next ShowAchieve call reopens the list at the same place.
		m_fSlider = m_listReward.m_Scroll.m_fSlider;
	}

	private void OnClickItem(Item.Config itemInfo, int nCount)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(itemInfo, nCount, 0);
	}
}
