/*
 * Runs a chain of arena sweep battles against one target and appends one result row per battle.
 * SetSaodangInfo stores the target and sends the first CS_ArenaEnterBattle with CleanUp set. Each
 * result arrives through addResult, which fills a row, uses up one run and sets a 0.4-second
 * deadline. OnUpdate sends the next request at that deadline, provided a run remains and energy is
 * at least 2. When the runs end, the hidden button appears with the finished text; both it and the
 * close button just close the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
internal class UIArenaSaoDang : IGameUI<UIArenaSaoDang>

{
	private UIPanel m_uiPanel = null;
	private UIButton m_btnSaoDang = null;

	private string m_strTarget = "";
	/// <summary>
	/// Runs remaining, starting at 5 and lowered only in addResult.
	/// </summary>
	private uint m_uCount = 5;
	private uint m_uRank = 0;
	private bool m_bRobot = false;
	private UIList m_List;
	private UIText m_txtSaodang;
	private float m_fDelayTime = 0.4f;
	/// <summary>
	/// Absolute game time, in GameRoot.m_fTimeSinceGameStart units, after which OnUpdate sends the
	/// next request.
	/// </summary>
	private float m_fTime = 0f;
	private bool m_bBegin = false;

	protected  override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiarena_saodang.xml");

		m_uiPanel.SetCallBack("common_x", OnButtonClose);
		m_btnSaoDang = (UIButton)m_uiPanel.SetCallBack("instance_saodang", OnButtonSaodang);
		m_txtSaodang = m_uiPanel.SetText("txt_saodang", StringManager.GetString("DUP_SAODANG_START"));
		m_List = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);

		// The button stays hidden until addResult reports that the runs have ended.
		m_btnSaoDang.SetVisible(false);
	}

	protected  override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}


	
	internal  override void OnUpdate()
	{
		if (m_bBegin) {
			// The flag is cleared before sending, so each result triggers at most one follow-up
			// request.
			if (m_fTime < GameRoot.m_fTimeSinceGameStart) {
				m_bBegin = false;
		
				SendCleanMsg();
			}
		}
	}

	internal void SetSaodangInfo( string strTargetID, bool bRobot, uint uRank )
	{
		m_strTarget = strTargetID;
		m_bRobot = bRobot;
		m_uRank = uRank;

		SendCleanMsg();
	}

	void SendCleanMsg()
	{
		if (CheckCondition()) {
			BattleManager.m_bOnBattle = false;
		
			CS_ArenaEnterBattle msg = new CS_ArenaEnterBattle();
			msg.TargetID = m_strTarget;
			msg.Robot = m_bRobot;
			msg.TargetRank = m_uRank;
			msg.CleanUp = true;
			Network.Send(msg);
		}
	}

	bool CheckCondition()
	{
		// Nothing is sent when no runs remain or energy is below 2; no result then arrives and the
		// chain stops.
		if (m_uCount == 0)
			return false;
		if (RoleInfo.m_uEnergy < 2)
			return false;

		return true;
	}

	void OnButtonClose()
	{

		IGameUI<UIArenaSaoDang>.Close();
	}

	void OnButtonSaodang()
	{

		IGameUI<UIArenaSaoDang>.Close();
	}


	internal void addResult(bool bWin, List<ArenaRewardItem> Reward, List<Arena_CardReward> Cardreward)
	{
		AudioManager.Play("audio/anchu_huadong.wav.audio");

		UIList.Element elem = m_List.AddLine(0);
		UIText text = (UIText)elem.m_Collection.GetObject("text_result_count", UIObject.UIObjectType.Text);
		// The row number is 6 minus runs left, read before the decrement: the first result shows 1
		// and the fifth shows 5.
		text.SetText(string.Format(StringManager.GetString("DUP_SAODANG_RESULT"), (6 - m_uCount)));


		UIIcon icon_icon = (UIIcon)elem.m_Collection.GetObject("image_card_reward", UIObject.UIObjectType.Icon);
		UIText txt_count = (UIText)elem.m_Collection.GetObject("txt_card_reward_num", UIObject.UIObjectType.Text);
		UIText txt_name = (UIText)elem.m_Collection.GetObject("txt_card_reward_name", UIObject.UIObjectType.Text);

	
		// Only the first card reward is used. Its info string is split on '-' with the type in
		// part 0 and the define id in part 1, and the resolved item is stored on the icon for
		// OnClickIcon.
		if (Cardreward.Count > 0)
		{
		  var cardItemInfo = CardReward.GetCardRewardItemInfo(Cardreward[0].defineid, Cardreward[0].random);
			if (cardItemInfo != "" && cardItemInfo.Length > 0) {
				
				var itemInfo = cardItemInfo.Split('-');
				if (itemInfo.Length >= 3) {
					uint itemDefine = Convert.ToUInt32(itemInfo[1]);
					uint itemType = Convert.ToUInt32(itemInfo[0]);

					Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, itemDefine);
					if (item != null) {
						icon_icon.LoadItem(item, true);
						icon_icon.m_pCallBack = OnClickIcon;
						icon_icon.m_UserData = item;
						txt_count.SetText("X" + Cardreward[0].count);
						txt_name.SetText(GameCommon.GetQualityColor(item.m_strName, item.m_uQuality));
					}
				}
			}
			elem.m_Collection.SetObjectVisible("image_failed", false);
		}
		else
		{
			elem.m_Collection.SetObjectVisible("image_card_reward", false);
			elem.m_Collection.SetObjectVisible("txt_card_reward_num", false);
			elem.m_Collection.SetObjectVisible("txt_card_reward_name", false);
		}

		// These run after the branch above: a loss hides the card widgets and shows the failure
		// image, and a win shows the card widgets even when Cardreward was empty.
		elem.m_Collection.SetObjectVisible("txt_card_reward_tips", bWin);
		elem.m_Collection.SetObjectVisible("image_card_reward", bWin);
		elem.m_Collection.SetObjectVisible("txt_card_reward_num", bWin);
		elem.m_Collection.SetObjectVisible("txt_card_reward_name", bWin);
		elem.m_Collection.SetObjectVisible("image_failed", !bWin);

		// Labels 0 to 2 receive the counts of items 50001, 50006 and 50008; every other item is
		// appended to the text of label 3.
		UIText[] awardcounts = new UIText[4];
		for (int i = 0; i < 4; i++)
		{
			awardcounts[i] = (UIText)elem.m_Collection.GetObject("itemcount" + i, UIObject.UIObjectType.Text);
		}

		string other = "";

		for (int i = 0; i < Reward.Count; i++)
		{
			Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)Reward[i].RewardType, Reward[i].DefineID);
			if (item != null)
			{
				if (item.m_uID==50001)
					awardcounts[0].SetText("x" + Reward[i].Count);
				else if (item.m_uID == 50006)
					awardcounts[1].SetText("x" + Reward[i].Count);
				else if (item.m_uID == 50008)
					awardcounts[2].SetText("x" + Reward[i].Count);
				else
					other = other + GameCommon.GetQualityColor(item.m_strName, item.m_uQuality) + "x" + GameCommon.changeWan(Reward[i].Count, 100) + " ";
			}
		}

		// When no other items were found, label 3 and its title are hidden.
		if (other != "")
			awardcounts[3].SetText(other);
		else
        {
			elem.m_Collection.SetObjectVisible("txt_title_3", false);
			elem.m_Collection.SetObjectVisible("itemcount3", false);
		}

		m_List.AdjustSize();
		// When the rows are taller than the list, it scrolls to the bottom so the newest result
		// stays in view.
		if (m_List.m_fElementSize > m_List.m_fListSize)
			m_List.m_Scroll.SetSlider(m_List.m_fElementSize - m_List.m_fListSize, 0.5f);

		m_bBegin = true;
		m_fTime = GameRoot.m_fTimeSinceGameStart + m_fDelayTime;

		m_uCount --;
        
		// When this ends the chain, m_bBegin is still set, but the follow-up SendCleanMsg then
		// fails CheckCondition and sends nothing.
		if (m_uCount == 0 || RoleInfo.m_uEnergy < 2)
		{
			m_btnSaoDang.SetVisible(true);

			m_txtSaodang.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
		}
	}

	void OnClickIcon()
	{
		// The item comes from m_UserData of the icon that raised the click.
		Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, 0, 0);
	}
}
