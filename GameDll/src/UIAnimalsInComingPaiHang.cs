/*
 * Shows the ranking reward table. OnCreate binds the panel's widgets and returns early if the XML
 * or a required widget is missing. Then getSortAwardsConfig reads rank ranges from a CSV, and
 * setSortData copies the player's ranks from UIAnimalsBattleManager before paiHangSortOnClick
 * fills both lists. Each config row becomes one reward line, highlighted when the player's rank
 * falls in its range. The amount for the range that holds the player's sh rank is shown as the
 * current award.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIAnimalsInComingPaiHang : IGameUI<UIAnimalsInComingPaiHang>
{



	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uianimalspaihang.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uianimalspaihang.xml is error");
			return;
		}
		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_awardsTips = (UIText)m_uiPanel.GetObject("awardsTips", UIObject.UIObjectType.Text);
		m_paiHangAwardTipsList = (UIList)m_uiPanel.GetObject("paihangAwardTipsList", UIObject.UIObjectType.List);
		m_paiHangAwardList = (UIList)m_uiPanel.GetObject("paihangAwardList", UIObject.UIObjectType.List);
		
		m_owerGongXun = (UIText)m_uiPanel.GetObject("gongxunnum_text", UIObject.UIObjectType.Text);
		if (m_closeUi == null || m_awardsTips == null)
		{
			Debug.Log("ui/uianimalspaihang.xml is error");
			return;
		}
		// Labels text0 to text3 hold, in order, the rank caption, the player's rank, the award
		// caption and the award amount. If any one is missing, setup stops before the close
		// callback is set.
		for (int i = 0; i < 4; i++)
		{
			m_textMySort[i] = (UIText)m_uiPanel.GetObject("text" + i, UIObject.UIObjectType.Text);
			if (m_textMySort[i] == null)
			{
				Debug.Log("ui/uianimalspaihang.xml is error");
				return;
			}
		}
		m_closeUi.m_pCallBack = OnClickClose;
		m_textMySort[2].SetText(StringManager.GetString("ANIMALSCURRAWARD"));
		m_textMySort[0].SetText(StringManager.GetString("ANIMALSCURRSORT") + ":");
		getSortAwardsConfig();
		setSortData();
	}
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	void OnClickClose()
	{
		Close(false);
	}
	void getSortAwardsConfig()
	{
		CSVReader reader = new CSVReader("config/MonsterSortReward.csv");
		while (reader.NextLine())
		{
			animalsSortInfo info = new animalsSortInfo();
			info.m_id = reader.NextUInt();
			info.m_nextId = reader.NextUInt();
			info.m_awardsItem1 = reader.NextString();
			info.m_awardsItem2 = reader.NextString();
			// Rows with an id of 0 or a nextId of 0 are skipped. Each kept row covers ranks from
			// id to nextId inclusive, which is a single rank when the two are equal.
			if (info.m_id > 0 && info.m_nextId != 0)
				m_animalsSortAwardsConfig.Add(info);
		}
	}
   
	void paiHangSortOnClick()
	{
		m_awardsTips.SetText(StringManager.GetString("ANIMALSINCOMMING_16"));
		// A rank above 200, or a rank of 0, shows a text string instead of a number.
		if (m_paiHangInfo.mysort_sh > 200 || m_paiHangInfo.mysort_sh == 0)
			m_textMySort[1].SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
		else
			m_textMySort[1].SetText("" + m_paiHangInfo.mysort_sh);

		string strSort = "";
		// Both lists are appended to without being cleared, so each call adds another header and
		// another full set of rows.
		UIList.Element element = m_paiHangAwardTipsList.AddLine(0);
		UIText titleText;
		if (element != null)
		{
			titleText = (UIText)element.m_Collection.GetObject("title_0", UIObject.UIObjectType.Text);
			if (titleText != null)
				titleText.SetText(StringManager.GetString("ANIMALSINCOMMING_17"));
			titleText = (UIText)element.m_Collection.GetObject("title_2", UIObject.UIObjectType.Text);
			if (titleText != null)
				titleText.SetText(StringManager.GetString("ANIMALSINCOMMING_19"));
		}
		uint moragex10Num = 0;
		for (int i = 0; i < m_animalsSortAwardsConfig.Count; i++)
		{
			element = m_paiHangAwardList.AddLine(0);
			if (element == null)
				continue;
			animalsSortInfo info = m_animalsSortAwardsConfig[i];
			if (info != null)
			{
				UIImage rankSort = (UIImage)element.m_Collection.GetObject("rank_sort", UIObject.UIObjectType.Image);
				UIImage backImge = (UIImage)element.m_Collection.GetObject("backImge", UIObject.UIObjectType.Image);
				strSort = "";
				// The first three config rows, in file order, get the medal and background images
				// 01 to 03, whatever their range.
				if (i == 0)
				{
					rankSort.Load("rank_01");
					backImge.Load("paihangdi01");
				}
				else if (i == 1)
				{
					rankSort.Load("rank_02");
					backImge.Load("paihangdi02");
				}
				else if (i == 2)
				{
					rankSort.Load("rank_03");
					backImge.Load("paihangdi03");
				}
				else
				{
					backImge.Load("paihangdi05");
					if (info.m_nextId == info.m_id)
					{
						// From the fourth row on, a row is highlighted with paihangdi04 if either
						// the gx rank or the sh rank lies in its range. For example, id 4 and
						// nextId 10 match an sh rank of 7.
						if (info.m_nextId == m_paiHangInfo.mysort_gx || info.m_nextId == m_paiHangInfo.mysort_sh)
							backImge.Load("paihangdi04");
						strSort = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), info.m_id);
					}
					else
					{
						if ((info.m_nextId >= m_paiHangInfo.mysort_gx && info.m_id <= m_paiHangInfo.mysort_gx) ||
							(info.m_nextId >= m_paiHangInfo.mysort_sh && info.m_id <= m_paiHangInfo.mysort_sh))
							backImge.Load("paihangdi04");
						strSort = info.m_id.ToString() + "-" + info.m_nextId.ToString();
						strSort = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), strSort);
					}
				}

				titleText = (UIText)element.m_Collection.GetObject("title_0", UIObject.UIObjectType.Text);
				if (titleText != null)
					titleText.SetText(strSort);
				titleText = (UIText)element.m_Collection.GetObject("title_1", UIObject.UIObjectType.Text);
				if (titleText != null)
				{
					// awardsItem2 is read as type-id-count separated by '-', so "2-1001-50" gives
					// type 2, item 1001 and count 50. Convert.ToUInt32 throws on a part that is
					// not a number, and fewer than three parts leaves the cell unset.
					string[] strLi = info.m_awardsItem2.Split('-');
					if (strLi.Length >= 3)
					{
						uint itemId = Convert.ToUInt32(strLi[1]);
						uint itemCount = Convert.ToUInt32(strLi[2]);
						uint type = Convert.ToUInt32(strLi[0]);
						// Reads the manager's sh rank directly. If several ranges contain it the
						// last one wins, and if none does the amount stays 0.
						if (info.m_id <= UIAnimalsBattleManager.m_paiHangInfo.mysort_sh && UIAnimalsBattleManager.m_paiHangInfo.mysort_sh <= info.m_nextId)
							moragex10Num = itemCount;
						Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemId);
						// The count is shown only when the reward lookup finds an item.
						if (item != null)
							titleText.SetText(itemCount.ToString());
					}
				}
			}
		}
		m_textMySort[3].SetText(moragex10Num.ToString());
		m_owerGongXun.SetText(RoleInfo.m_uJunGong.ToString());
		m_paiHangAwardTipsList.AdjustSize();
		m_paiHangAwardList.AdjustSize();
		m_paiHangAwardTipsList.ResetAnim(5000);
		m_paiHangAwardList.ResetAnim(5000);

	}
	internal void setSortData()
	{
		AnimalsInComingPaiHangInfo info = UIAnimalsBattleManager.m_paiHangInfo;
		m_paiHangInfo.mysort_gx = info.mysort_gx;
		m_paiHangInfo.mysort_sh = info.mysort_sh;
		m_paiHangInfo.myvalue_sh = info.myvalue_sh;
		// These new lists are then replaced by the manager's list references, so the ranking lists
		// are shared rather than copied.
		m_paiHangInfo.sortlist_gx = new List<MonsterUpOneSort>();
		m_paiHangInfo.sortlist_sh = new List<MonsterUpOneSort>();
		m_paiHangInfo.sortlist_gx = info.sortlist_gx;
		m_paiHangInfo.sortlist_sh = info.sortlist_sh;
		paiHangSortOnClick();
	}

	UIPanel m_uiPanel = null;
	UIButton m_closeUi = null;
	UIText m_awardsTips = null;
	UIText[] m_textMySort = new UIText[4];
	List<animalsSortInfo> m_animalsSortAwardsConfig = new List<animalsSortInfo>();
	AnimalsInComingPaiHangInfo m_paiHangInfo = new AnimalsInComingPaiHangInfo();
	UIList m_paiHangAwardTipsList = null;
	UIList m_paiHangAwardList = null;
	UIText m_owerGongXun = null;
}
