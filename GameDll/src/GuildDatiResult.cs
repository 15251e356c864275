/*
 * Shows the panel that follows a boss battle. It plays the player's role model with the "win"
 * animation and shows the hurtNum value, the kill rewards and the fight rewards, both read from
 * the first GuildHappyGuConfig.m_WenwuBaseConfig entry. ShowBattleResult fills the texts and lists
 * from SC_WenWuBoss_Battle data. OnUpdate sets m_fStartTime over two frames and then drives a
 * staggered slide of the icons in m_ListItemIcon. The same start time gates OnClickExit, which
 * stops the battle and closes the panel. The fight-again button sends a new CS_WenWuBoss_Battle
 * request.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

internal class GuildDatiResult : IGameUI<GuildDatiResult>
{
	/// <summary>
	/// Groups the parts of one reward slot. UpdateAnimIcon shows and slides m_BG, m_Count, m_Icon
	/// and m_instance_shuangbei together.
	/// </summary>
	private class ItemIcon
	{
		internal Item.Config m_Item;

		internal UIImage m_BG = null;

		internal UIIcon m_Icon = null;

		internal UIText m_Count = null;

		internal UIImage m_instance_shuangbei = null;

		internal bool m_killItem_Bool = false;
	}

	private UIPanel m_uiPanel = null;

	private UIProgress m_uiProgress = null;

	private UIText m_TextLevel = null;

	private UIText m_damageNum = null;

	private UIText m_txt_rank_old = null;

	private UIText m_txt_rank_cur = null;

	private UIImage m_mingcits = null;

	private UIList m_skillRewardList = null;

	private UIList m_RewardList = null;

	private UIButton m_fightAgain = null;

	private UIImage m_jishajiangli = null;

	/// <summary>
	/// Holds -1 until the first OnUpdate and 0 after it, then the game time captured on the second
	/// update. The slide and OnClickExit both measure elapsed time from this value.
	/// </summary>
	private float m_fStartTime = -1f;

	private List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();

	private List<OneReward> m_fight_listItem = null;

	private SC_WenWuBoss_Battle m_NianShouBattleData = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/guild_wenwuresult.xml");
		for (int i = 1; i < 7; i++)
		{
			m_uiPanel.SetObjectVisible("wupin" + i, false);
			m_uiPanel.SetObjectVisible("iconwupin" + i, false);
			m_uiPanel.SetObjectVisible("instance_exp" + i, false);
			m_uiPanel.SetObjectVisible("numwupin" + i, false);
		}
		m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);
		m_damageNum = (UIText)m_uiPanel.GetObject("damage_num", UIObject.UIObjectType.Text);
		m_jishajiangli = (UIImage)m_uiPanel.GetObject("jishajiangli", UIObject.UIObjectType.Image);
		m_skillRewardList = (UIList)m_uiPanel.GetObject("killrewardlist", UIObject.UIObjectType.List);
		m_skillRewardList.m_bRollEnable = false;
		m_RewardList = (UIList)m_uiPanel.GetObject("rewardlist", UIObject.UIObjectType.List);
		m_RewardList.m_bRollEnable = false;
		m_fightAgain = (UIButton)m_uiPanel.GetObject("fightagain", UIObject.UIObjectType.Button);
		// Fight again is offered only when GuildManager.m_uID is above 0, m_wwType is 2 and the
		// player holds at least one of commodity 40172. Otherwise the button is hidden and gets no
		// callback.
		if (GuildManager.m_uID <= 0 || GuildManager.m_wwType != 2 || RoleItem.GetPlayerCommodityCount(40172u) == 0)
		{
			m_fightAgain.SetVisible(false);
		}
		else
		{
			m_fightAgain.m_pCallBack = OnClickAtk;
		}
		UIObject3D uIObject3D = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
		uIObject3D.m_bChangeAnim = false;
		uIObject3D.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer);
		if (uIObject3D.m_RenderInstance != null)
		{
			uIObject3D.m_strInitAnimName = "win";
		}
		m_uiPanel.m_bEventInRect = true;
		m_uiPanel.m_SpaceCallBack = OnClickExit;
		AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
	}

	private void OnClickAtk()
	{
		CS_WenWuBoss_Battle msg = new CS_WenWuBoss_Battle();
		Network.Send(msg);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		moveIcons();
		if (m_fStartTime < 0f)
		{
			m_fStartTime = 0f;
		}
		else if (m_fStartTime == 0f)
		{
			m_fStartTime = GameRoot.m_fTimeSinceGameStart;
		}
	}

	private void moveIcons()
	{
		float fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
		// The slide begins 0.9 seconds after the start time.
		UpdateAnimIcon(fTime - 0.9f);
	}

	private void UpdateAnimIcon(float fTime)
	{
		if (fTime < 0f)
		{
			return;
		}
		// Outside the window from 0 to 2 seconds nothing moves, so each icon keeps the position
		// set on the last frame inside it.
		float animDuration = 2f;
		if (fTime > animDuration)
		{
			return;
		}
		int count = m_ListItemIcon.Count;
		for (int i = 0; i < count; i++)
		{
			ItemIcon itemIcon = m_ListItemIcon[i];
			// Each icon starts 0.1 seconds after the previous one and takes 0.1 seconds to arrive.
			// For icon 2 at fTime 0.25, (0.25 - 0.2) / 0.1 = 0.5, and after the clamp and the
			// inversion t = 0.5 places it a quarter screen width right of its initial x.
			float slideOffset = (fTime - 0.1f * i) / 0.1f;
			if (slideOffset < 0f)
			{
				slideOffset = 0f;
			}
			if (slideOffset > 1f)
			{
				slideOffset = 1f;
			}
			slideOffset = 1f - slideOffset;
			itemIcon.m_BG.SetVisible(true);
			itemIcon.m_Count.SetVisible(true);
			itemIcon.m_Icon.SetVisible(true);
			if (m_fight_listItem != null)
			{
				for (int j = 0; j < m_fight_listItem.Count; j++)
				{
					global::Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_fight_listItem[j].RewardType, m_fight_listItem[j].defineid);
					if (rewardItem == null)
					{
						break;
					}
				}
			}
			SetObjectPos(itemIcon.m_BG, slideOffset);
			SetObjectPos(itemIcon.m_Count, slideOffset);
			SetObjectPos(itemIcon.m_Icon, slideOffset);
			SetObjectPos(itemIcon.m_instance_shuangbei, slideOffset);
		}
	}

	internal void ShowBattleResult(SC_WenWuBoss_Battle data)
	{
		m_NianShouBattleData = data;
		// Both lists are cleared first, so a second result replaces the first instead of appending
		// to it.
		m_RewardList.Clear();
		m_skillRewardList.Clear();
		m_skillRewardList.SetVisible(true);
		m_jishajiangli.SetVisible(true);
		m_damageNum.SetText(GameCommon.changeWan(data.hurtNum, 100u));
		List<OneReward> list = new List<OneReward>();
		if (data.kill)
		{
			// Each ';' entry is type-defineID-count. The icon loads from Item.GetItem of the
			// second field and the text shows the third, so an entry 2-100-3 shows item 100 with
			// x3.
			string killReward = GuildHappyGuConfig.m_WenwuBaseConfig[0].m_killReward;
			string[] killRewards = killReward.Split(';');
			UIObjectCollection uIObjectCollection = null;
			for (int i = 0; i < killRewards.Length; i++)
			{
				uIObjectCollection = m_skillRewardList.AddLine().m_Collection;
				UIIcon killIcon = (UIIcon)uIObjectCollection.GetObject("eicon", UIObject.UIObjectType.Icon);
				UIText killCountText = (UIText)uIObjectCollection.GetObject("etext", UIObject.UIObjectType.Text);
				string[] killRewardParts = killRewards[i].Split('-');
				uint type = Convert.ToUInt32(killRewardParts[0]);
				uint defineID = Convert.ToUInt32(killRewardParts[1]);
				global::Item.Config killItem = global::Item.GetItem(defineID);
				killIcon.Load(killItem.m_strIcon);
				killCountText.SetText("x" + killRewardParts[2]);
			}
			m_skillRewardList.AdjustSize();
		}
		else
		{
			m_skillRewardList.SetVisible(false);
			m_jishajiangli.SetVisible(false);
		}
		string fightReward = GuildHappyGuConfig.m_WenwuBaseConfig[0].m_fightReward;
		string[] fightRewards = fightReward.Split(';');
		UIObjectCollection uIObjectCollection2 = null;
		int j = 0;
		for (; j < fightRewards.Length; j++)
		{
			uIObjectCollection2 = m_RewardList.AddLine().m_Collection;
			UIIcon fightIcon = (UIIcon)uIObjectCollection2.GetObject("eicon", UIObject.UIObjectType.Icon);
			UIText fightCountText = (UIText)uIObjectCollection2.GetObject("etext", UIObject.UIObjectType.Text);
			string[] fightRewardParts = fightRewards[j].Split('-');
			uint type = Convert.ToUInt32(fightRewardParts[0]);
			uint defineID = Convert.ToUInt32(fightRewardParts[1]);
			global::Item.Config fightItem = global::Item.GetItem(defineID);
			fightIcon.Load(fightItem.m_strIcon);
			fightCountText.SetText("x" + fightRewardParts[2]);
		}
		m_RewardList.AdjustSize();
	}

	private void SetObjectPos(UIObject obj, float t)
	{
		// With t = 1 the object sits half a screen width right of its initial x, and with t = 0 it
		// is back at m_fInitX. y never changes.
		float x = obj.m_fInitX + UIManager.m_fScreenWidth / 2f * t;
		float y = obj.m_fInitY;
		obj.SetPosition(x, y);
	}

	private void OnClickItemIcon()
	{
		// The clicked object's m_UserData must hold an Item.Config, and that item's m_uCount is
		// passed as the count shown.
		global::Item.Config rewardItem = (global::Item.Config)UIManager.m_pSender.m_UserData;
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)rewardItem.m_uCount, 0);
	}

	private void OnClickExit()
	{
		// Exit is ignored until more than 2 seconds have passed since m_fStartTime, which is also
		// the length of the slide window.
		if (GameRoot.m_fTimeSinceGameStart - m_fStartTime > 2f)
		{
			BattleManager.Stop();
			Close(false);
		}
	}
}
