/*
 * Shows a popup that lists star rewards parsed from a text string, and sends the claim request
 * when the confirm button is pressed. OnCreate binds the panel widgets. showAwardsInfo fills the
 * list four items per line and records whether the claim is for all lands or for one land.
 * sureOnClick uses that choice to pick the server call, and showGetAwards passes the recorded
 * rewards to the result screen before closing the popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal class UIStarOneKeyGet : IGameUI<UIStarOneKeyGet>
{
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistaronekeyget.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uistaronekeyget.xml is error");
			return;
		}

		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_title = (UIText)m_uiPanel.GetObject("titleImage", UIObject.UIObjectType.Text);
		m_sure = (UIButton)m_uiPanel.GetObject("sureBtn", UIObject.UIObjectType.Button);
		m_sureText = (UIText)m_uiPanel.GetObject("sureBtnText", UIObject.UIObjectType.Text);
		m_awardsList = (UIList)m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List);
		m_awardsTips = (UIText)m_uiPanel.GetObject("awrdsTips", UIObject.UIObjectType.Text);
		if (null == m_closeUi || null == m_title || null == m_sure || null == m_sureText || null == m_awardsList)
		{
			Debug.Log("ui/uistaronekeyget.xml is error");
			return;
		}
		m_closeUi.m_pCallBack = OnClickClose;

		m_sureText.SetText(StringManager.GetString("MISSION_GET2"));
		m_title.SetText(StringManager.GetString("STAR_XUNLUOAWARDS_TITLE"));
		m_sure.m_pCallBack = sureOnClick;
		m_awardsTips.SetText(StringManager.GetString("STAR_XUNLUOAWARDS_TIPS"));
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
		IGameUI<UIStarOneKeyGet>.Close();
	}

	/// <summary>
	/// Which server request is sent depends on the mode and land stored by the last showAwardsInfo
	/// call; with the default arguments it requests all awards.
	/// </summary>
	private void sureOnClick()
	{
		if (m_isOneKeyGet)
		{
			StarManage.getAllAwardsFromSever();
		}
		else
		{
			StarManage.getOneStarAwardsFromSever(m_landID);
		}
	}

	/// <summary>
	/// Expects entries separated by ';', each written as type-id-count separated by '-'. For
	/// example "1-1001-5" gives reward type 1, id 1001 and count 5, which is shown as "x5".
	/// </summary>
	internal void showAwardsInfo(string awrds,bool isOneKeyGet = true,uint landId = 0)
	{
		m_isOneKeyGet = isOneKeyGet;
		m_landID = landId;
		int n = 0;
		UIList.Element elem = null;
		bool newHang = false;
		string widName = "";
		
		string _a = awrds;
		string[] items = _a.Split(';');
		for (int i = 0; i < items.Length; i++)
		{
			string _b = items[i];
			string[] awrds_data = _b.Split('-');
			// Segments with fewer than three parts, such as the empty one after a trailing ';',
			// are skipped without using a slot; a non-numeric part makes Convert.ToUInt32 throw.
			if(awrds_data.Length < 3)
				continue;

			uint _resId = Convert.ToUInt32(awrds_data[1]);
			uint _resNum = Convert.ToUInt32(awrds_data[2]);
			uint _resType = Convert.ToUInt32(awrds_data[0]);

			Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)_resType, _resId);
			if (config == null)
			{
				continue;
			}
			// n counts only the items actually shown and picks slot n % 4 in the current line.
			// newHang stops a second line being added when an item at a slot-0 position is
			// skipped. It is set when a line is added and cleared once n reaches 3, 7 and so on,
			// so the next line opens at n = 4, 8 and so on.
			if (n % 4 == 0&& newHang == false)
			{
				elem = m_awardsList.AddLine(0,false);
				newHang = true;
			}
			widName = "icon_" + n % 4;
			UIIcon awardIcon = (UIIcon)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Icon);
			if (null == awardIcon)
			{
				continue;
			}
			widName = "num_" + n % 4;
			UIText num = (UIText)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Text);
			if (null == num)
			{
				continue;
			}
			widName = "name_" + n % 4;
			UIText name = (UIText)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Text);
			if (null == name)
			{
				continue;
			}
			awardIcon.LoadItem(config);
			if (null == awardIcon.m_Render)
			{
				continue;
			}
			num.SetText("x" + _resNum);
			name.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
			m_rewardItem.Add(config);
			UIGetRewards.RewardInfo _info = new UIGetRewards.RewardInfo();
			_info.id = _resId;
			_info.itemtype = Convert.ToByte(_resType);
			_info.num = _resNum;
			m_listReward.Add(_info);
			// n advances only after every widget was found and the icon rendered, so a skipped
			// entry leaves its slot free for the next item.
			n++;
			if(n % 4 == 3)
				newHang = false;
		}
		// Hides the unused slots of the last, partly filled line. With 6 items n % 4 is 2, so
		// slots 2 and 3 are hidden. With zero items no line was added and nothing is hidden.
		if (n % 4 != 0)
		{
			for (int i = n % 4;i < 4; i++)
			{
				widName = "icon_" + i;
				UIIcon awardIcon = (UIIcon)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Icon);
				if (null == awardIcon)
				{
					continue;
				}
				widName = "num_" + i;
				UIText num = (UIText)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Text);
				if (null == num)
				{
					continue;
				}
				widName = "name_" + i;
				UIText name = (UIText)elem.m_Collection.GetObject(widName, UIObject.UIObjectType.Text);
				if (null == name)
				{
					continue;
				}
				awardIcon.SetVisible(false);
				num.SetVisible(false);
				name.SetVisible(false);
			}
		}

		m_awardsList.AdjustSize();
	}

	/// <summary>
	/// Hands the rewards recorded by showAwardsInfo to the result screen, then closes this popup.
	/// </summary>
	internal void showGetAwards()
	{
		UIGetRewards.ShowResult(m_listReward);
		IGameUI<UIStarOneKeyGet>.Close();
	}

	UIPanel m_uiPanel = null;
	UIButton m_closeUi = null;
	UIText m_title = null;
	UIButton m_sure = null;
	UIText m_sureText = null;
	UIList m_awardsList = null;
	UIText m_awardsTips = null;
	List<Item.Config> m_rewardItem = new List<Item.Config>();
	/// <summary>
	/// Filled alongside m_rewardItem; it holds the type, id and count of each shown reward for
	/// showGetAwards.
	/// </summary>
	List<UIGetRewards.RewardInfo> m_listReward = new List<UIGetRewards.RewardInfo>();
	bool m_isOneKeyGet = true;
	uint m_landID = 0;
}
