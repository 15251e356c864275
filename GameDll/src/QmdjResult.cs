/*
 * Shows the result screen after a battle won in this mode and animates it frame by frame. OnCreate
 * builds the panel, hides all but the victory effect and its two images, and parks that group at
 * screen centre at 1.5 scale. ShowBattleResult then parses the map's reward string, fills the item
 * slots and sets m_bStartAnim. OnUpdate first counts m_fShowWinTime down to play the victory
 * intro, then shows the remaining UI. From then on it drives the timed reward animations from
 * m_fStartTime. OnClickExit only closes the screen once 1.5 s of that later phase have passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class QmdjResult : IGameUI<QmdjResult>
{
	/// <summary>
	/// Groups the three widgets of one reward slot so they can be shown and slid together.
	/// </summary>
	class ItemIcon
	{
		internal Item.Config m_Item;

		internal UIImage m_BG = null;
		internal UIIcon m_Icon = null;
		internal UIText m_Count = null;
	}
	
	UIPanel m_uiPanel = null;

	UIText m_winTips = null;
	List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();
	bool m_bIconEffectPlayed = false;
	uint m_uStar = 0;
	uint m_uExp = 0;
	uint m_uCoin = 0;
	uint m_uProgressExp = 0;

	UIObject3D m_objRole = null;
	UIObject3D m_effectWin = null;//胜利动效
	UIImage m_ImageTongguan = null;//"通关"
	UIImage m_ImageTongguanBG = null;//"通关"底
	bool m_bStartAnim = false;

	/// <summary>
	/// Countdown in seconds for the victory intro. It is only decremented while m_bStartAnim is
	/// set.
	/// </summary>
	float m_fShowWinTime = 1.2f;
	/// <summary>
	/// Zero means the post-intro phase has not started; OnUpdate stamps it on the first frame of
	/// that phase.
	/// </summary>
	float m_fStartTime = 0;
	float m_fWinInitScale = 1.5f;
	Vector2 m_vWinInitPos = Vector2.zero;
	/// <summary>
	/// Centre of the screen, taken from the screen size when this object is constructed.
	/// </summary>
	Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
	Vector2 m_vWinOffSet1 = Vector2.zero;
	Vector2 m_vWinOffSet2 = Vector2.zero;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/qmdj_result.xml");
		m_uiPanel.m_bEventInRect = true;
		m_uiPanel.m_SpaceCallBack = OnClickExit;
		m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
		m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
		
		m_effectWin = (UIObject3D)(m_uiPanel.GetObject("cbeffect",UIObject.UIObjectType.Object3D));
		m_effectWin.GetWorldPosition(out m_vWinInitPos.x,out m_vWinInitPos.y);
		m_effectWin.SetWorldPosition(m_vWinCenterPos.x,m_vWinCenterPos.y);
		m_effectWin.SetScale(m_fWinInitScale);
		m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
		// The offsets are the images' positions relative to the effect's layout position. Moving
		// the effect and adding them back keeps the three parts aligned at any position.
		m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x,out m_vWinOffSet1.y);
		m_vWinOffSet1.x -= m_vWinInitPos.x;
		m_vWinOffSet1.y -= m_vWinInitPos.y;
		m_ImageTongguan.SetScale(m_fWinInitScale);
		m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);
		m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
		m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x,out m_vWinOffSet2.y);
		m_vWinOffSet2.x -= m_vWinInitPos.x;
		m_vWinOffSet2.y -= m_vWinInitPos.y;
		m_ImageTongguanBG.SetScale(m_fWinInitScale);
		m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

		m_winTips = (UIText)m_uiPanel.GetObject("wintips", UIObject.UIObjectType.Text);

		// Only the effect and the two victory images stay visible during the intro. OnUpdate
		// reveals the rest.
		for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
		{
			UIObject o = m_uiPanel.m_ObjectCollection.m_ListObject[i];
			if (o.m_strName != "cbeffect" && o.m_strName != "tongguan" && o.m_strName != "tongguan_bg")
			{
				o.SetVisible(false);
			}
		}
		AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	void UpdateStarEffect(float fTime)
	{
		if (fTime < 0)
			return;

		// Adds one more star every 0.5 s, capped at m_uStar. For example, fTime 1.2 gives cnt 3.
		int cnt = (int)(fTime / 0.5f) + 1;
		for (int i = 0; i < cnt && i < m_uStar; ++i)
		{
			UIObject3D obj = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
			obj.SetVisible(true);
			// The null check stops the effect from being reloaded on every frame. Star i uses
			// effect id 57 + i.
			if (obj.m_RenderInstance == null)
			{
				obj.LoadUIEffect((uint)(57 + i));
			}
		}
	}

	void UpdateShowTongguan(float fTime)
	{
		if (fTime < 0)
			return;
		// Done once: the m_Render check keeps it from being set again after the first time past
		// 0.5 s.
		if (fTime > 0.5f && m_ImageTongguan.m_Render == null)
		{
			m_ImageTongguan.SetVisible(true);
			m_ImageTongguan.m_Render = UIManager.GetRenderConfig(GetTongGuan(m_uStar));
			UIMeshBuilder.AddBuildMesh(m_uiPanel);
		}
	}

	string GetTongGuan(uint uStar)
	{
		// Star counts other than 1 to 3 fall back to the same image as 2 stars.
		if (uStar == 1)
			return "battle_xiansheng";
		else if (uStar == 2)
			return "battle_shengli";
		else if (uStar == 3)
			return "battle_wansheng";
		return "battle_shengli";
	}

	void SetObjectPos(UIObject obj, float t)
	{
		// At t = 1 the object sits half a screen width right of its layout position; at t = 0 it
		// is back in place.
		obj.SetPosition(obj.m_fInitX + UIManager.m_fScreenWidth / 2 * t, obj.m_fInitY);
	}

	void UpdateMoveImage(float fTime)
	{
		if (fTime < 0)
			return;
		float t = fTime / 0.2f;
		if (t > 1)
			t = 1;
		t = 1 - t;
	}

	void UpdateAnimText(float fTime)
	{
		if (fTime < 0)
			return;
		// The counters run over 1.5 s. Once a count reaches its total, the field is zeroed so
		// later frames skip it.
		fTime /= 1.5f;
		if (m_uExp != 0)
		{
			uint n = (uint)(m_uExp * fTime);
			if (n >= m_uExp)
			{
				n = m_uExp;
				m_uExp = 0;
			}
		}

		if (m_uCoin != 0)
		{
			uint n = (uint)(m_uCoin * fTime);
			if (n >= m_uCoin)
			{
				n = m_uCoin;
				m_uCoin = 0;
			}
		}
	}

	void UpdateAnimIcon(float fTime)
	{
		if (fTime < 0)
			return;
		
		// Plays the burst effect once. ShowBattleResult presets the flag to true when there are no
		// rewards, which suppresses it.
		if (!m_bIconEffectPlayed)
		{
			m_bIconEffectPlayed = true;
			UIEffectManager.AddEffect(52, 900, UIManager.m_fScreenHeight/2 + 200);
		}

		fTime -= 0.2f;
		int cnt = m_ListItemIcon.Count;
		for (int i = 0; i < cnt; ++i)
		{
			ItemIcon icon = m_ListItemIcon[i];

			// Each slot slides in over 0.1 s, starting 0.1 s after the previous one. With the 0.7
			// s delay from OnUpdate, slot i starts at 0.9 + 0.1*i s. Example: slot 1 at adjusted
			// fTime 0.15 gives t = 0.5, a quarter screen right.
			float t = (fTime - 0.1f * i) / 0.1f;
			if (t < 0)
				t = 0;
			if (t > 1)
				t = 1;

			t = 1 - t;

			icon.m_BG.SetVisible(true);
			icon.m_Count.SetVisible(true);
			icon.m_Icon.SetVisible(true);

			SetObjectPos(icon.m_BG, t);
			SetObjectPos(icon.m_Count, t);
			SetObjectPos(icon.m_Icon, t);
		}
	}

	void UpdateProgressExp(float fTime)
	{
		if (fTime < 0)
			return;

		if (fTime > 1)
			fTime = 1;

		uint curExp = (uint)(m_uProgressExp * fTime);

		uint level = RoleInfo.m_uLevel;
		// This is the experience before the reward plus the part shown so far. If it goes
		// negative, the loop walks down levels, adding each level's requirement back. The uint
		// subtraction wraps, and the int cast turns it back into the negative value.
		int lastExp = (int)(RoleInfo.m_uExp - m_uProgressExp + curExp);
		while (lastExp < 0 && level > 1)
		{
			int l = LevelExp.GetLevelExp((int)level, 0);
			level--;
			lastExp += l;
		}
		
		int maxExp = LevelExp.GetLevelExp((int)level + 1);
	}
    
	internal override void OnUpdate()
	{
		if (m_bStartAnim)
		{
			if (m_fShowWinTime > 0)
			{
				m_fShowWinTime -= Time.deltaTime;
				// Between 1.0 and 0.8 s left, the victory image shrinks from scale 4.0 to 1.5. For
				// example, 0.9 gives 5*0.25 + 1.5 = 2.75.
				if (m_fShowWinTime < 1 && m_fShowWinTime > 0.8f)
				{
					float nScale = 5 * ((m_fShowWinTime - 0.8f)/0.4f) + m_fWinInitScale;
					m_ImageTongguan.Load(GetTongGuan(m_uStar),false);
					m_ImageTongguan.SetScale(nScale);
				}
				else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0)
				{
					// Below 0.1 s left, the factor runs from 0.5 to 1. The group moves from centre
					// back to its layout position and shrinks to scale 1, while the mask alpha
					// follows the scale.
					Vector2 vPos = Vector2.Lerp(m_vWinCenterPos,m_vWinInitPos,1- m_fShowWinTime/0.2f);
					float nScale = Mathf.Lerp(m_fWinInitScale,1,1-m_fShowWinTime/0.2f);
					m_effectWin.SetWorldPosition(vPos.x,vPos.y);
					m_effectWin.SetScale(nScale);
					m_ImageTongguan.SetWorldPosition(vPos.x  + m_vWinOffSet1.x, vPos.y + m_vWinOffSet1.y);
					m_ImageTongguan.SetScale(nScale);;
					m_ImageTongguanBG.SetWorldPosition(vPos.x  + m_vWinOffSet2.x, vPos.y + m_vWinOffSet2.y);
					m_ImageTongguanBG.SetScale(nScale);
					m_uiPanel.m_MaskColor.a = nScale * 0.8f;
					m_uiPanel.SetObjectVisible("effect_halo",true);
				}
				else if (m_fShowWinTime < 0)
				{
					//相关UI显示
					for (int i = 0,l = m_uiPanel.m_ObjectCollection.m_ListObject.Count; i < l; i++)
					{
						UIObject o = m_uiPanel.m_ObjectCollection.m_ListObject[i];
						// Reward slots stay hidden here; UpdateAnimIcon reveals them as they slide
						// in.
						if (!o.m_strName.Contains("iconwupin") && !o.m_strName.Contains("wupin") && !o.m_strName.Contains("numwupin"))
						{
							o.SetVisible(true);
						}
					}
					m_effectWin.SetWorldPosition(m_vWinInitPos.x,m_vWinInitPos.y);
					m_effectWin.SetScale(1f);
					m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x  + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
					m_ImageTongguan.SetScale(1f);
					m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x  + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
					m_ImageTongguanBG.SetScale(1f);
				
					m_objRole.SetVisible(true);
					m_objRole.m_bChangeAnim = false;
					m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer,true,0);
					m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel,RoleInfo.m_uDefindID));
					if (m_objRole.m_RenderInstance != null)
						m_objRole.m_strInitAnimName = "win";
					for (int i = 0; i < 3 && i < m_uStar; ++i)
					{
						UIObject3D obj = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
						obj.SetVisible(true);
						if (obj.m_RenderInstance == null)
						{
							obj.LoadUIEffect((uint)(57 + i));
						}
					}
				}
				// The intro frames return early, so the timed reward animations below only start
				// after the intro ends.
				return;
			}
		}
		{
			if (m_fStartTime == 0)
			{
				m_fStartTime = GameRoot.m_fTimeSinceGameStart;
			}
			float time = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
			UpdateMoveImage(time - 0.5f);
			UpdateAnimText(time - 0.7f);
			UpdateAnimIcon(time - 0.7f);
			UpdateProgressExp(time - 0.5f);
		}
	}

	void OnClickExit()
	{
		// Exit is ignored until the reward phase has started and run for more than 1.5 s.
		if (m_fStartTime > 0 && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
		{
			BattleManager.Stop();
			Close();
		}
	}

	void OnClickItemIcon()
	{
		// UserData is set to the slot's item config in ShowBattleResult.
		Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
		UIItemInfo.Instance().showItemInfoLayer(item, 1);
	}

	internal void ShowBattleResult()
	{
		List<DupResultItems> rewardItems = new List<DupResultItems>();

		uint mapID = QmdjManager.m_monsterIdBeforeFight;
		FormationActConfig.FormationActData formationConfig = FormationActConfig.GetData(mapID);
		string reward = formationConfig.m_reward;

		// The reward string is a ';'-separated list of "type-id-count" entries. For example,
		// "1-100-5;2-200-3" gives two rewards. A segment without three numeric parts makes the
		// conversion or indexing throw.
		string[] rewards = reward.Split(';');
		for (int i=0;i<rewards.Length;i++)
		{
			DupResultItems item = new DupResultItems();
			string[] rewardAry = rewards[i].Split('-');
			uint rewardType = Convert.ToUInt32(rewardAry[0]);
			uint defineId = Convert.ToUInt32(rewardAry[1]);
			item.Count = Convert.ToUInt32(rewardAry[2]);
			item.DefineID = defineId;
			item.RewardType = rewardType;
			rewardItems.Add (item);
		}

		m_winTips.SetText(StringManager.GetString("QMDJ_GXDB")+formationConfig.m_name+StringManager.GetString("QMDJ_GHDJL"));

		m_uStar = 0;
		m_uExp = 0;
		m_uCoin = 0;
		m_uProgressExp = 0;

		// No rewards means no icon burst effect.
		m_bIconEffectPlayed = rewardItems == null || rewardItems.Count == 0;
		if (rewardItems != null)
		{
			for (int i = 0; i < rewardItems.Count; ++i)
			{
				Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardItems[i].RewardType, rewardItems[i].DefineID);
				if (item == null)
				{
					// Stops at the first reward with no item config, so later rewards are not
					// shown.
					break;
				}
				UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1), UIObject.UIObjectType.Icon);
				UIText count = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1), UIObject.UIObjectType.Text);
				UIImage bg = (UIImage)m_uiPanel.GetObject("wupin" + (i + 1), UIObject.UIObjectType.Image);
				// A reward whose slot lacks any of its three widgets is skipped. Slot numbers
				// follow the reward index, not the list length.
				if (icon != null && count != null && bg != null)
				{
					icon.LoadItem(item);
					icon.m_pCallBack = OnClickItemIcon;
					icon.m_UserData = item;

					count.SetText("x" + rewardItems[i].Count);
					bg.SetVisible(false);
					icon.SetVisible(false);
					count.SetVisible(false);
					ItemIcon temp = new ItemIcon();
					temp.m_BG = bg;
					temp.m_Icon = icon;
					temp.m_Count = count;
					temp.m_Item = item;
					m_ListItemIcon.Add(temp);
				}
			}

			// Hides every unused slot from the current list count upward until no icon with that
			// number exists in the panel.
			for (int i = m_ListItemIcon.Count; ; i++)
			{
				UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1), UIObject.UIObjectType.Icon);
				if (icon == null)
				{
					break;
				}
				icon.SetVisible(false);
				m_uiPanel.SetObjectVisible("wupin" + (i + 1), false);
				m_uiPanel.SetObjectVisible("numwupin" + (i + 1), false);
			}
		}
		// Starts the intro countdown in OnUpdate.
		m_bStartAnim = true;
	}
}    
