/*
 * Displays an exchange box panel with up to six reward slots and starts the exchange when the get
 * button is pressed. OnCreate binds the six slot widgets once and records the row's left edge,
 * width and label offsets. ShowItem then stores the activity entry, box index and buy flag, turns
 * on the slot effects and lays out the rewards through SetItem. In an entry's reward list, the
 * first exchange entries are what the player pays and the rest are shown as what they receive.
 * OnButtonGet checks the player's holdings of the paid entries, opens a quantity dialog for the
 * box and closes this panel.
 */
using System;
using System.Collections.Generic;

internal class ActivityFuZiDHbaoxiang : IGameUI<ActivityFuZiDHbaoxiang>
{
	internal class ItemInfo
	{
		internal UIIcon m_Icon;

		internal UIImage m_IconBg;

		internal UIText m_Name;

		internal UIText m_Count;

		internal UIObject3D m_Effect;

		internal UIObject3D m_EffectUp;
	}

	/// <summary>
	/// Number of reward slots in the panel layout, matching the widget name suffixes 1 to 6.
	/// </summary>
	private const int ICON_COUNT = 6;

	private UIPanel m_uiPanel = null;

	private UIButton m_btnGet = null;

	private ActivityFuZiDHbaoxiang.ItemInfo[] m_ItemInfo = new ActivityFuZiDHbaoxiang.ItemInfo[6];

	private Duplicate.Chapter m_StarItem = null;

	private Duplicate.StageItem m_StageItem = null;

	private UIText m_TextTitle;

	/// <summary>
	/// Left edge of slot 1's icon, captured in OnCreate before any repositioning; SetItem places
	/// every shown icon relative to it.
	/// </summary>
	private float m_fIconX;

	/// <summary>
	/// Span from slot 1's icon left edge to slot 6's icon right edge, which SetItem splits into six
	/// equal cells.
	/// </summary>
	private float m_fIconWidth;

	/// <summary>
	/// Name and count label offsets from the icon's left edge, kept so the labels follow their icon
	/// when it moves.
	/// </summary>
	private float m_fIconNameOffset;

	private float m_fIconCountOffset;

	private uint m_uChapterItemStar;

	private UIText m_lingqu_Text = null;

	private ActivityListItem m_ItemBaoxiang = null;

	/// <summary>
	/// Rewards actually displayed, rebuilt by each SetItem call from the entries after the exchange
	/// prefix.
	/// </summary>
	private List<OneReward> m_showItemList = null;

	/// <summary>
	/// Box index 0 to 5 set by the caller; OnButtonGet maps it to the exchange id passed to the
	/// quantity dialog.
	/// </summary>
	private int m_boxNum = 0;

	private bool m_canBuy = false;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiActivityFZDHbaoxiang.xml");
		this.m_uiPanel.SetCallBack("common_x", new UIManager.UICallBackDelegate(this.OnButtonClose), UIObject.UIObjectType.TypeMax, null);
		this.m_TextTitle = (UIText)this.m_uiPanel.GetObject("txt_hela_tongguan", UIObject.UIObjectType.Text);
		this.m_btnGet = (UIButton)this.m_uiPanel.SetCallBack("instance_xinbutton", new UIManager.UICallBackDelegate(this.OnButtonGet), UIObject.UIObjectType.TypeMax, null);
		this.m_lingqu_Text = (UIText)this.m_uiPanel.GetObject("lingqu", UIObject.UIObjectType.Text);
		for (int i = 0; i < 6; i++)
		{
			this.m_ItemInfo[i] = new ActivityFuZiDHbaoxiang.ItemInfo();
			this.m_ItemInfo[i].m_Icon = (UIIcon)this.m_uiPanel.GetObject("itemicon" + (i + 1), UIObject.UIObjectType.Icon);
			this.m_ItemInfo[i].m_IconBg = (UIImage)this.m_uiPanel.GetObject("icondi" + (i + 1), UIObject.UIObjectType.Image);
			this.m_ItemInfo[i].m_Name = (UIText)this.m_uiPanel.GetObject("txt_hela_itemiconname" + (i + 1), UIObject.UIObjectType.Text);
			this.m_ItemInfo[i].m_Count = (UIText)this.m_uiPanel.GetObject("txt_hela_itemicon" + (i + 1), UIObject.UIObjectType.Text);
			this.m_ItemInfo[i].m_Effect = (UIObject3D)this.m_uiPanel.GetObject("iconEffect" + (i + 1), UIObject.UIObjectType.Object3D);
			this.m_ItemInfo[i].m_EffectUp = (UIObject3D)this.m_uiPanel.GetObject("iconEffectUp" + (i + 1), UIObject.UIObjectType.Object3D);
			this.m_ItemInfo[i].m_Effect.SetVisible(false);
			this.m_ItemInfo[i].m_EffectUp.SetVisible(false);
			this.m_ItemInfo[i].m_Icon.m_pCallBack = new UIManager.UICallBackDelegate(this.OnIconItem);
		}
		// Layout measurements are read from the panel's initial positions, so they must be taken
		// here before SetItem moves any widget.
		ActivityFuZiDHbaoxiang.ItemInfo itemInfo = this.m_ItemInfo[0];
		this.m_fIconX = itemInfo.m_Icon.m_Rect.m_fLeft;
		this.m_fIconWidth = this.m_ItemInfo[5].m_Icon.m_Rect.m_fRight - this.m_fIconX;
		this.m_fIconNameOffset = itemInfo.m_Name.m_Rect.m_fLeft - this.m_fIconX;
		this.m_fIconCountOffset = itemInfo.m_Count.m_Rect.m_fLeft - this.m_fIconX;
	}

	internal void ShowItem(ActivityListItem itemBaoxiang, int boxNum, bool canBuy)
	{
		this.m_ItemBaoxiang = itemBaoxiang;
		this.m_boxNum = boxNum;
		this.m_canBuy = canBuy;
		// Both status markers are hidden so that only the get button shows, and its state follows
		// whether buying is allowed.
		this.m_uiPanel.SetObjectVisible("item_bukelingqu", false);
		this.m_uiPanel.SetObjectVisible("item_yilingqu", false);
		this.m_uiPanel.SetObjectVisible("item_bukelingqu", false);
		this.m_uiPanel.SetObjectVisible("item_yilingqu", false);
		this.m_btnGet.SetVisible(true);
		if (this.m_canBuy)
		{
			this.m_btnGet.SetState(0);
		}
		else
		{
			this.m_btnGet.SetState(2);
		}
		// Effects are turned on for all slots first, so SetItem can then hide the effects of slots
		// that have no item config.
		this.showEffect();
		this.SetItem();
	}

	private void SetItem()
	{
		// Entries before index exchange are the cost side and are skipped. For example, with five
		// rewards and exchange 2, indices 2, 3 and 4 are shown. At most six may remain, one per
		// slot.
		this.m_showItemList = new List<OneReward>();
		for (int i = 0; i < this.m_ItemBaoxiang.reward.Count; i++)
		{
			if (i >= this.m_ItemBaoxiang.exchange)
			{
				this.m_showItemList.Add(this.m_ItemBaoxiang.reward[i]);
			}
		}
		// Shown icons are centered inside the original span. With a span of 600 and four items,
		// each cell is 100 wide and the margin is (600 - 400) / 2 = 100, so the icons start at
		// offsets 100, 200, 300 and 400.
		float cellWidth = this.m_fIconWidth / 6f;
		float margin = (this.m_fIconWidth - cellWidth * this.m_showItemList.Count) / 2f;
		for (int i = 0; i < this.m_showItemList.Count; i++)
		{
			ActivityFuZiDHbaoxiang.ItemInfo itemInfo = this.m_ItemInfo[i];
			Item.Config config = null;
			// A zero defineid means the reward is an auto-use item identified only by its reward
			// type.
			if (this.m_showItemList[i].defineid != 0u)
			{
				config = Item.GetItem(this.m_showItemList[i].defineid);
			}
			else
			{
				config = Item.GetAutoUseItem((Item.ItemType)this.m_showItemList[i].RewardType);
			}
			if (config != null)
			{
				// The config is stored on the icon so OnIconItem can show its details when the
				// icon is tapped.
				itemInfo.m_Icon.m_UserData = config;
				itemInfo.m_Icon.LoadItem(config, true);
				itemInfo.m_Name.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
				itemInfo.m_Count.SetText("x" + this.m_showItemList[i].count.ToString());
				itemInfo.m_EffectUp.LoadUIEffect(98u, 0f);
			}
			else
			{
				// Without a config the slot is hidden entirely, yet it still takes its centered
				// cell below.
				itemInfo.m_Icon.SetVisible(false);
				itemInfo.m_IconBg.SetVisible(false);
				itemInfo.m_Name.SetVisible(false);
				itemInfo.m_Count.SetVisible(false);
				itemInfo.m_Effect.SetVisible(false);
				itemInfo.m_EffectUp.SetVisible(false);
			}
			float iconX = this.m_fIconX + margin + cellWidth * i;
			itemInfo.m_Icon.SetPosition(iconX, itemInfo.m_Icon.m_Rect.m_fTop);
			// The background and the upper effect keep fixed small offsets from the icon so they
			// stay aligned after the move.
			itemInfo.m_IconBg.SetPosition(iconX - 8f, itemInfo.m_IconBg.m_Rect.m_fTop);
			itemInfo.m_Name.SetPosition(iconX + this.m_fIconNameOffset, itemInfo.m_Name.m_Rect.m_fTop);
			itemInfo.m_Count.SetPosition(iconX + this.m_fIconCountOffset, itemInfo.m_Count.m_Rect.m_fTop);
			itemInfo.m_Effect.SetPosition(iconX, itemInfo.m_Icon.m_Rect.m_fTop);
			itemInfo.m_EffectUp.SetPosition(iconX - 8f, itemInfo.m_Icon.m_Rect.m_fTop - 2f);
		}
		// Unused trailing slots are hidden; when all six are used this loop does nothing.
		for (int i = this.m_showItemList.Count; i < 6; i++)
		{
			ActivityFuZiDHbaoxiang.ItemInfo itemInfo = this.m_ItemInfo[i];
			itemInfo.m_Icon.SetVisible(false);
			itemInfo.m_IconBg.SetVisible(false);
			itemInfo.m_Name.SetVisible(false);
			itemInfo.m_Count.SetVisible(false);
		}
	}

	private void showEffect()
	{
		for (int i = 0; i < this.m_ItemInfo.Length; i++)
		{
			if (this.m_ItemInfo[i].m_Effect != null && this.m_ItemInfo[i].m_EffectUp != null)
			{
				this.m_ItemInfo[i].m_Effect.SetVisible(true);
				this.m_ItemInfo[i].m_EffectUp.SetVisible(true);
			}
		}
	}

	private void OnIconItem()
	{
		// The sender is one of the six slot icons, whose user data SetItem set to an Item.Config.
		UIIcon uIIcon = (UIIcon)UIManager.m_pSender;
		Item.Config config = (Item.Config)uIIcon.m_UserData;
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(config, 1, 0);
	}

	private void OnButtonGet()
	{
		// Collects the player's held count of each cost entry. After sorting, element 0 is the
		// smallest, and it limits how many exchanges can be made; for holdings 3, 7 and 5, list[0]
		// is 3.
		List<uint> list = new List<uint>();
		for (int i = 0; i < this.m_ItemBaoxiang.exchange; i++)
		{
			Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)this.m_ItemBaoxiang.reward[i].RewardType, this.m_ItemBaoxiang.reward[i].defineid);
			uint haveNum = this.itemHaveNum(rewardItem);
			list.Add(haveNum);
		}
		list.Sort();
		// If any cost item is not held at all, nothing happens and the panel stays open.
		if (list[0] == 0u)
		{
			return;
		}
		// Each box index 0 to 5 selects its own exchange id, 43001 to 43006; any other index opens
		// no dialog, but the method carries on.
		switch (this.m_boxNum)
		{
		case 0:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43001u, 1u, 4u, list[0], 1u);
			break;
		case 1:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43002u, 1u, 4u, list[0], 1u);
			break;
		case 2:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43003u, 1u, 4u, list[0], 1u);
			break;
		case 3:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43004u, 1u, 4u, list[0], 1u);
			break;
		case 4:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43005u, 1u, 4u, list[0], 1u);
			break;
		case 5:
			IGameUI<UIBuyNumSelect>.Instance(true).ShowDuihuanBuyNumView(43006u, 1u, 4u, list[0], 1u);
			break;
		}
		// A stage box takes precedence over a chapter star reward. The stage path also marks the
		// box opened locally and refreshes the stage view and the guide list.
		if (this.m_StageItem != null)
		{
			Network.Send(new CS_GetCheckPointBox
			{
				DefineID = this.m_StageItem.m_Owner.m_uID,
				Type = (byte)this.m_StageItem.m_Owner.m_Parent.m_NodeType
			});
			RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(this.m_StageItem.m_Owner.m_uID);
			if (stageInfo != null)
			{
				stageInfo.m_bItemboxOpened = true;
				// The stage view is notified only if Instance(false) returns one.
				if (IGameUI<FubenStage>.Instance(false) != null)
				{
					IGameUI<FubenStage>.Instance(false).OnStageItemBoxOpened(stageInfo);
				}
				RoleDuplicate.UpdateGuideList();
			}
			PostInfo.Post(PostInfo.EPostType.GET_DUP_REWARD);
		}
		else if (this.m_StarItem != null)
		{
			Network.Send(new CS_DupStarEnc
			{
				DefineID = this.m_StarItem.m_uID,
				Type = (byte)this.m_StarItem.m_NodeType,
				Star = this.m_uChapterItemStar
			});
			PostInfo.Post(PostInfo.EPostType.GET_STAR_REWARD);
		}
		// Finishes the matching tutorial step when it is the active guide, before the panel
		// closes.
		if (GuideManager.IsCurrentGuide("huishou01_1"))
		{
			GuideManager.CompleteGuide(240u);
		}
		IGameUI<ActivityFuZiDHbaoxiang>.Close(false);
	}

	/// <summary>
	/// Returns how many of the given item the player holds, choosing the store by item type.
	/// Partners, equipment and fabao have their own counters, auto-use items map to a RoleInfo
	/// balance, and every other type counts as a commodity. Auto-use ids not listed below yield 0.
	/// </summary>
	internal uint itemHaveNum(Item.Config item)
	{
		uint result = 0u;
		if (item.m_Type == Item.ItemType.Partner)
		{
			result = RolePartner.BagGetPartnerCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.Equip)
		{
			result = RoleItem.GetPlayerEquipCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.Fabao)
		{
			result = RoleItem.GetPlayerFabaoCount(item.m_uID);
		}
		else if (item.m_Type == Item.ItemType.AutoUse)
		{
			if (item.m_uID == 50001u)
			{
				result = RoleInfo.m_uMoney;
			}
			else if (item.m_uID == 50002u)
			{
				result = RoleInfo.m_uDiamond;
			}
			else if (item.m_uID == 50003u)
			{
				result = RoleInfo.m_uCanjuan;
			}
			else if (item.m_uID == 50004u)
			{
				result = RoleInfo.m_uYongMoney;
			}
			else if (item.m_uID == 50005u)
			{
				result = RoleInfo.m_uJunGong;
			}
			else if (item.m_uID == 50013u)
			{
				result = RoleInfo.m_uJuntuan;
			}
			else if (item.m_uID == 50006u)
			{
				result = RoleInfo.m_uDreamMoney;
			}
			else if (item.m_uID == 50007u)
			{
				result = RoleInfo.m_uPrestige;
			}
		}
		else
		{
			result = RoleItem.GetPlayerCommodityCount(item.m_uID);
		}
		return result;
	}

	private void OnButtonClose()
	{
		IGameUI<ActivityFuZiDHbaoxiang>.Close(false);
	}

	internal override void OnUpdate()
	{
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}
}
