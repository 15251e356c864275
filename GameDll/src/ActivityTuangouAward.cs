/*
 * Shows a list of reward tiers loaded from config/GroupBuyAchievement.csv and lets the player
 * claim them over the network. OnCreate registers the reply handler for message 2076u and reads
 * every CSV row into m_TuangouAwardConfig. It then calls refreshPage, which splits the rows by
 * whether their m_defineid appears in ActivityManage.m_GroupBuyData.AchievementList and puts
 * unclaimed rows first. creatList then rebuilds the UI list in that order. A Get button sends
 * CS_GetGroupBuyAchievement, and a successful reply shows the rewards, appends the id to
 * AchievementList and runs refreshPage again; m_defineid is both the row key and the threshold
 * compared with RoleInfo.m_uTuangouJifen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityTuangouAward : IGameUI<ActivityTuangouAward>
{
	private UIPanel m_uiPanel = null;
	private UIList m_list_Award = null;
	/// <summary>
	/// Every CSV row, kept in display order: after each refreshPage it holds the unclaimed rows
	/// followed by the claimed ones.
	/// </summary>
	private List<ActivityTuangouAward.TuangouAwardConfig> m_TuangouAwardConfig = null;
	/// <summary>
	/// Rows whose m_defineid was found in AchievementList; creatList checks this list again to give
	/// a row the claimed text and state.
	/// </summary>
	private List<ActivityTuangouAward.TuangouAwardConfig> m_Award_Over = null;
	private List<ActivityTuangouAward.TuangouAwardConfig> m_Award_NotOver = null;

	protected override void OnCreate()
	{
		Network.Register(2076u, new Network.NetworkMessageCallBack(this.OnUpdateTuangouGetAward));
		this.m_uiPanel = UIManager.CreatePanel("ui/uiActivityTuangouAward.xml");
		UIButton closeButton = (UIButton)this.m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
		closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		CSVReader reader = new CSVReader("config/GroupBuyAchievement.csv");
		this.m_TuangouAwardConfig = new List<ActivityTuangouAward.TuangouAwardConfig>();
		// Each row supplies the id first and then the reward string, so these two reads must
		// follow the CSV column order.
		while (reader.NextLine())
		{
			ActivityTuangouAward.TuangouAwardConfig tuangouAwardConfig = new ActivityTuangouAward.TuangouAwardConfig();
			tuangouAwardConfig.m_defineid = reader.NextUInt();
			tuangouAwardConfig.m_Reward = reader.NextString();
			this.m_TuangouAwardConfig.Add(tuangouAwardConfig);
		}
		// refreshPage ends by calling creatList, so this also fills the UI list for the first
		// time.
		this.refreshPage();
	}

	/// <summary>
	/// Reorders m_TuangouAwardConfig in place, keeping the relative order within each group.
	/// Example: rows 100, 200 and 300 with AchievementList {200} become 100, 300, 200. Runs at
	/// creation and after every successful claim.
	/// </summary>
	internal void refreshPage()
	{
		if (this.m_Award_Over != null)
		{
			this.m_Award_Over.Clear();
			this.m_Award_Over = null;
		}
		if (this.m_Award_NotOver != null)
		{
			this.m_Award_NotOver.Clear();
			this.m_Award_NotOver = null;
		}
		this.m_Award_Over = new List<ActivityTuangouAward.TuangouAwardConfig>();
		this.m_Award_NotOver = new List<ActivityTuangouAward.TuangouAwardConfig>();
		for (int i = 0; i < this.m_TuangouAwardConfig.Count; i++)
		{
			// Records whether any achievement entry matched, so that only unmatched rows go to
			// m_Award_NotOver.
			bool achieved = false;
			for (int j = 0; j < ActivityManage.m_GroupBuyData.AchievementList.Count; j++)
			{
				if (this.m_TuangouAwardConfig[i].m_defineid == ActivityManage.m_GroupBuyData.AchievementList[j])
				{
					this.m_Award_Over.Add(this.m_TuangouAwardConfig[i]);
					achieved = true;
				}
			}
			if (!achieved)
			{
				this.m_Award_NotOver.Add(this.m_TuangouAwardConfig[i]);
			}
		}
		// Rebuilding from the two partial lists keeps all rows but moves claimed ones last;
		// m_Award_Over stays filled because creatList reads it next.
		this.m_TuangouAwardConfig.Clear();
		this.m_TuangouAwardConfig.AddRange(this.m_Award_NotOver);
		this.m_TuangouAwardConfig.AddRange(this.m_Award_Over);
		this.creatList();
	}

	/// <summary>
	/// Rebuilds the UI list with one line per entry of m_TuangouAwardConfig, in its current order.
	/// </summary>
	internal void creatList()
	{
		if (this.m_list_Award != null)
		{
			// Clears the lines from the previous build before the same panel list is fetched and
			// refilled, so that repeated refreshes start from an empty list.
			this.m_list_Award.Clear();
			this.m_list_Award = null;
		}
		this.m_list_Award = (UIList)this.m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
		UIList.Element element = null;
		for (int i = 0; i < this.m_TuangouAwardConfig.Count; i++)
		{
			element = this.m_list_Award.AddLine(0, false, true, -1);
			UIText infoText = (UIText)element.m_Collection.GetObject("text_Item_Info", UIObject.UIObjectType.Text);
			// The format string receives the current RoleInfo.m_uTuangouJifen as argument 0 and
			// the row's m_defineid as argument 1.
			infoText.SetText(string.Format(StringManager.GetString("TUANGOU_6"), RoleInfo.m_uTuangouJifen, this.m_TuangouAwardConfig[i].m_defineid));
			UIButton getButton = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
			// Copied into a per-iteration local so each button's delegate captures its own id;
			// capturing i directly would give every delegate the loop's final value.
			uint defineidTmp = this.m_TuangouAwardConfig[i].m_defineid;
			getButton.m_pCallBack = delegate
			{
				this.OnButtonGetAward(defineidTmp);
			};
			// The state is decided in three steps: state 2 by default, state 0 when
			// RoleInfo.m_uTuangouJifen >= m_defineid, then back to 2 with the MISSION_GET3 text if
			// the row is in m_Award_Over. Example: with 250, an unclaimed 200 row gets state 0 and
			// a 300 row stays at 2.
			getButton.SetState(2);
			UIText getText = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
			getText.SetText(string.Format(StringManager.GetString("MISSION_GET2"), new object[0]));
			if (RoleInfo.m_uTuangouJifen >= this.m_TuangouAwardConfig[i].m_defineid)
			{
				getButton.SetState(0);
				getText.SetText(string.Format(StringManager.GetString("MISSION_GET2"), new object[0]));
			}
			for (int j = 0; j < this.m_Award_Over.Count; j++)
			{
				if (this.m_Award_Over[j].m_defineid == this.m_TuangouAwardConfig[i].m_defineid)
				{
					getButton.SetState(2);
					getText.SetText(string.Format(StringManager.GetString("MISSION_GET3"), new object[0]));
					break;
				}
			}
			UIIcon awardIcon1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
			UIIcon awardIcon2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
			UIText awardNumText1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
			UIText awardNumText2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
			string reward1 = null;
			string reward2 = null;
			// Only one or two ';'-separated entries are displayed, each in the form type-id-count.
			// Example: "1-500-3" loads reward type 1, id 500 into the icon and shows "X3". An
			// entry with fewer than three '-' parts leaves its icon unloaded.
			string[] rewards = this.m_TuangouAwardConfig[i].m_Reward.Split(new char[]
			{
				';'
			});
			if (rewards.Length == 1)
			{
				awardIcon1.SetVisible(true);
				awardIcon2.SetVisible(false);
				reward1 = rewards[0];
				string[] rewardParts = reward1.Split(new char[]
				{
					'-'
				});
				if (rewardParts.Length >= 3)
				{
					// Convert.ToUInt32 throws for non-numeric or negative text, which would stop
					// the rest of the list build.
					uint id = Convert.ToUInt32(rewardParts[1]);
					uint count = Convert.ToUInt32(rewardParts[2]);
					uint rewardType = Convert.ToUInt32(rewardParts[0]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, id);
					awardIcon1.LoadItem(rewardItem, true);
					awardNumText1.SetText("X" + count);
				}
			}
			else if (rewards.Length == 2)
			{
				// Same parsing as the single-entry case, applied to each entry with its own icon
				// and count text.
				awardIcon1.SetVisible(true);
				awardIcon2.SetVisible(true);
				reward1 = rewards[0];
				reward2 = rewards[1];
				string[] rewardParts1 = reward1.Split(new char[]
				{
					'-'
				});
				if (rewardParts1.Length >= 3)
				{
					uint id1 = Convert.ToUInt32(rewardParts1[1]);
					uint count1 = Convert.ToUInt32(rewardParts1[2]);
					uint rewardType1 = Convert.ToUInt32(rewardParts1[0]);
					Item.Config rewardItem2 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType1, id1);
					awardIcon1.LoadItem(rewardItem2, true);
					awardNumText1.SetText("X" + count1);
				}
				string[] rewardParts2 = reward2.Split(new char[]
				{
					'-'
				});
				if (rewardParts2.Length >= 3)
				{
					uint id2 = Convert.ToUInt32(rewardParts2[1]);
					uint count2 = Convert.ToUInt32(rewardParts2[2]);
					uint rewardType2 = Convert.ToUInt32(rewardParts2[0]);
					Item.Config rewardItem3 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType2, id2);
					awardIcon2.LoadItem(rewardItem3, true);
					awardNumText2.SetText("X" + count2);
				}
			}
		}
		// Called once after all lines are added, so the list is sized for the final row count.
		this.m_list_Award.AdjustSize();
	}

	/// <summary>
	/// Sends the row id as TGJF; nothing changes locally until the reply reaches
	/// OnUpdateTuangouGetAward.
	/// </summary>
	private void OnButtonGetAward(uint defineId)
	{
		Network.Send(new CS_GetGroupBuyAchievement
		{
			TGJF = defineId
		});
	}

	/// <summary>
	/// On a successful reply, finds the row whose m_defineid equals the returned TGJF. It parses
	/// that row's reward string the way creatList does, turns the result into
	/// UIGetRewards.RewardInfo entries and shows them. Unsuccessful replies change nothing.
	/// </summary>
	private void OnUpdateTuangouGetAward(GaldevioPacket p)
	{
		Debug.Log("OnUpdateTuangouGetAward");
		SC_GetGroupBuyAchievement result = new SC_GetGroupBuyAchievement(p);
		if (result != null && result.Success)
		{
			for (int i = 0; i < this.m_TuangouAwardConfig.Count; i++)
			{
				if (result.TGJF == this.m_TuangouAwardConfig[i].m_defineid)
				{
					string reward1 = null;
					string reward2 = null;
					string[] rewards = this.m_TuangouAwardConfig[i].m_Reward.Split(new char[]
					{
						';'
					});
					if (rewards.Length == 1)
					{
						reward1 = rewards[0];
						string[] rewardParts = reward1.Split(new char[]
						{
							'-'
						});
						if (rewardParts.Length >= 3)
						{
							uint defineid = Convert.ToUInt32(rewardParts[1]);
							uint count = Convert.ToUInt32(rewardParts[2]);
							uint rewardType = Convert.ToUInt32(rewardParts[0]);
							Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineid);
							List<OneReward> rewardList = new List<OneReward>();
							OneReward oneReward = new OneReward();
							oneReward.count = count;
							oneReward.defineid = defineid;
							oneReward.RewardType = rewardType;
							rewardList.Add(oneReward);
							List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
							for (int j = 0; j < rewardList.Count; j++)
							{
								UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
								rewardInfo.id = rewardList[j].defineid;
								rewardInfo.itemtype = (byte)rewardList[j].RewardType;
								rewardInfo.num = rewardList[j].count;
								rewardInfos.Add(rewardInfo);
							}
							UIGetRewards.ShowResult(rewardInfos);
						}
					}
					else if (rewards.Length == 2)
					{
						reward1 = rewards[0];
						reward2 = rewards[1];
						List<OneReward> rewardList = new List<OneReward>();
						string[] rewardParts1 = reward1.Split(new char[]
						{
							'-'
						});
						if (rewardParts1.Length >= 3)
						{
							uint defineid = Convert.ToUInt32(rewardParts1[1]);
							uint count = Convert.ToUInt32(rewardParts1[2]);
							uint rewardType = Convert.ToUInt32(rewardParts1[0]);
							Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineid);
							OneReward oneReward = new OneReward();
							oneReward.count = count;
							oneReward.defineid = defineid;
							oneReward.RewardType = rewardType;
							rewardList.Add(oneReward);
						}
						string[] rewardParts2 = reward2.Split(new char[]
						{
							'-'
						});
						if (rewardParts2.Length >= 3)
						{
							uint defineid = Convert.ToUInt32(rewardParts2[1]);
							uint count = Convert.ToUInt32(rewardParts2[2]);
							uint rewardType = Convert.ToUInt32(rewardParts2[0]);
							Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineid);
							OneReward oneReward = new OneReward();
							oneReward.count = count;
							oneReward.defineid = defineid;
							oneReward.RewardType = rewardType;
							rewardList.Add(oneReward);
						}
						List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
						for (int j = 0; j < rewardList.Count; j++)
						{
							UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
							rewardInfo.id = rewardList[j].defineid;
							rewardInfo.itemtype = (byte)rewardList[j].RewardType;
							rewardInfo.num = rewardList[j].count;
							rewardInfos.Add(rewardInfo);
						}
						UIGetRewards.ShowResult(rewardInfos);
					}
				}
			}
			// Adding the id to the shared AchievementList before refreshPage moves the row to the
			// end and gives it the claimed text and state. judgeTuangouRed is called after this
			// update.
			ActivityManage.m_GroupBuyData.AchievementList.Add(result.TGJF);
			ActivityManage.judgeTuangouRed();
			this.refreshPage();
		}
	}

	internal void OnClickClose()
	{
		IGameUI<ActivityTuangouAward>.Close(false);
	}

	internal override void OnUpdate()
	{
	}

	/// <summary>
	/// Opens item details for rewardItem through the UIItemInfo instance returned by
	/// Instance(true).
	/// </summary>
	private void showAwardsInfo(Item.Config rewardItem)
	{
		(IGameUI<UIItemInfo>.Instance(true)).showItemInfoLayer(rewardItem, 0, 0);
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	/// <summary>
	/// One CSV row: m_defineid is the row key and claim threshold, and m_Reward is the raw reward
	/// string, parsed each time it is displayed or claimed.
	/// </summary>
	internal class TuangouAwardConfig
	{
		internal uint m_defineid;
		internal string m_Reward;
	}
}
