/*
 * Runs the panel where the player picks up to three partners to send on one bounty-style task, and
 * sends that choice to the server. OnCreate builds the panel and registers the reply handler.
 * dealTaskInfo must run next: it fills in the task's time, base rate and reward, and it sets
 * m_taskInfo, which refreshPercent and StartTask read. createList then builds a three-per-row grid
 * of partners who are not already on a task. Clicking a grid cell calls partnerOnTask, and
 * clicking a filled slot calls cancelOnTaskPartner; both keep m_BeChsoeTaskPartner, the slot
 * display and the percentage texts in step. StartTask sends the chosen partners, and
 * OnUpdateReceiveTask applies the server's reply and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

internal class uiXuanShangRWDeal : IGameUI<uiXuanShangRWDeal>
{
	/// <summary>
	/// One filled selection slot: the chosen partner and its 1-based slot number, which is the same
	/// number addTaskPartner uses to pick which ready-slot widgets to update.
	/// </summary>
	internal class ChoseTaskInfo
	{
		/// <summary>
		/// Starts as an empty PartnerItem, but partnerOnTask always replaces it with the clicked
		/// partner before the slot is stored.
		/// </summary>
		internal RolePartner.PartnerItem m_showPartner = new RolePartner.PartnerItem();

		internal int m_index;
	}

	private UIPanel m_uiPanel;

	private UIList m_list_Partner;

	/// <summary>
	/// Partners shown in the grid, in display order after createList filters and sorts them. A
	/// partner's position i here maps to grid row i / 3 and cell i % 3, and cancelOnTaskPartner
	/// depends on that mapping to find its cell.
	/// </summary>
	private List<RolePartner.PartnerItem> m_ListShowPartners = new List<RolePartner.PartnerItem>();

	/// <summary>
	/// The three selection slots. A null entry means the slot is empty, and the entry at array
	/// position i always has m_index i + 1. The array is never resized, so at most three partners
	/// can be chosen.
	/// </summary>
	private ChoseTaskInfo[] m_BeChsoeTaskPartner = new ChoseTaskInfo[3];

	private UIIcon m_image_ReadyPartner_1;

	private UIIcon m_image_ReadyPartner_2;

	private UIIcon m_image_ReadyPartner_3;

	private UIText m_text_ReadyJB_1;

	private UIText m_text_ReadyJB_2;

	private UIText m_text_ReadyJB_3;

	private UIImage m_image_ReadyJB_1;

	private UIImage m_image_ReadyJB_2;

	private UIImage m_image_ReadyJB_3;

	private UIImage m_image_ball_1;

	private UIImage m_image_ball_2;

	private UIImage m_image_ball_3;

	private UIText m_text_ReadyName_1;

	private UIText m_text_ReadyName_2;

	private UIText m_text_ReadyName_3;

	private UIIcon m_icon_Award;

	private UIText m_icon_AwardNum;

	private UIText m_icon_Awardname;

	private UIButton m_button_StartTask;

	private XSTaskInfo m_taskInfo;

	private UIText m_text_jichucgl;

	private UIText m_text_TeamLevel;

	private UIText m_text_TeamRelation;

	private UIText m_text_Percent_All;

	private UIText m_text_Task_Time;

	protected override void OnCreate()
	{
		// The handler for the server's reply to the request StartTask sends is registered before
		// the panel is built.
		Network.Register(4360, OnUpdateReceiveTask);
		m_uiPanel = UIManager.CreatePanel("ui/uiXuanShangRWDeal.xml");
		m_uiPanel.SetCallBack("button_Close", onClickClose);
		m_image_ReadyPartner_1 = (UIIcon)m_uiPanel.GetObject("image_ReadyPartner_1", UIObject.UIObjectType.Icon);
		m_image_ReadyPartner_2 = (UIIcon)m_uiPanel.GetObject("image_ReadyPartner_2", UIObject.UIObjectType.Icon);
		m_image_ReadyPartner_3 = (UIIcon)m_uiPanel.GetObject("image_ReadyPartner_3", UIObject.UIObjectType.Icon);
		// All three ready slots start empty: partner icon, bonus text, bonus image and name are
		// hidden, and only the ball placeholder is shown. addTaskPartner toggles exactly these
		// widgets.
		m_image_ReadyPartner_1.SetVisible(false);
		m_image_ReadyPartner_2.SetVisible(false);
		m_image_ReadyPartner_3.SetVisible(false);
		// Each ready slot's icon releases its own slot, numbered 1 to 3 to match
		// ChoseTaskInfo.m_index.
		m_image_ReadyPartner_1.m_pCallBack = delegate
		{
			cancelOnTaskPartner(1);
		};
		m_image_ReadyPartner_2.m_pCallBack = delegate
		{
			cancelOnTaskPartner(2);
		};
		m_image_ReadyPartner_3.m_pCallBack = delegate
		{
			cancelOnTaskPartner(3);
		};
		m_text_ReadyJB_1 = (UIText)m_uiPanel.GetObject("text_ReadyJB_1", UIObject.UIObjectType.Text);
		m_text_ReadyJB_2 = (UIText)m_uiPanel.GetObject("text_ReadyJB_2", UIObject.UIObjectType.Text);
		m_text_ReadyJB_3 = (UIText)m_uiPanel.GetObject("text_ReadyJB_3", UIObject.UIObjectType.Text);
		m_image_ReadyJB_1 = (UIImage)m_uiPanel.GetObject("image_ReadyJB_1", UIObject.UIObjectType.Image);
		m_image_ReadyJB_2 = (UIImage)m_uiPanel.GetObject("image_ReadyJB_2", UIObject.UIObjectType.Image);
		m_image_ReadyJB_3 = (UIImage)m_uiPanel.GetObject("image_ReadyJB_3", UIObject.UIObjectType.Image);
		m_image_ball_1 = (UIImage)m_uiPanel.GetObject("image_ball_1", UIObject.UIObjectType.Image);
		m_image_ball_2 = (UIImage)m_uiPanel.GetObject("image_ball_2", UIObject.UIObjectType.Image);
		m_image_ball_3 = (UIImage)m_uiPanel.GetObject("image_ball_3", UIObject.UIObjectType.Image);
		m_text_ReadyJB_1.SetVisible(false);
		m_text_ReadyJB_2.SetVisible(false);
		m_text_ReadyJB_3.SetVisible(false);
		m_image_ReadyJB_1.SetVisible(false);
		m_image_ReadyJB_2.SetVisible(false);
		m_image_ReadyJB_3.SetVisible(false);
		m_image_ball_1.SetVisible(true);
		m_image_ball_2.SetVisible(true);
		m_image_ball_3.SetVisible(true);
		m_text_ReadyName_1 = (UIText)m_uiPanel.GetObject("text_ReadyName_1", UIObject.UIObjectType.Text);
		m_text_ReadyName_2 = (UIText)m_uiPanel.GetObject("text_ReadyName_2", UIObject.UIObjectType.Text);
		m_text_ReadyName_3 = (UIText)m_uiPanel.GetObject("text_ReadyName_3", UIObject.UIObjectType.Text);
		m_text_ReadyName_1.SetVisible(false);
		m_text_ReadyName_2.SetVisible(false);
		m_text_ReadyName_3.SetVisible(false);
		m_icon_Award = (UIIcon)m_uiPanel.GetObject("icon_Award", UIObject.UIObjectType.Icon);
		m_icon_AwardNum = (UIText)m_uiPanel.GetObject("icon_AwardNum", UIObject.UIObjectType.Text);
		m_icon_Awardname = (UIText)m_uiPanel.GetObject("icon_Awardname", UIObject.UIObjectType.Text);
		m_button_StartTask = (UIButton)m_uiPanel.GetObject("button_StartTask", UIObject.UIObjectType.Button);
		m_button_StartTask.m_pCallBack = delegate
		{
			StartTask();
		};
		m_text_jichucgl = (UIText)m_uiPanel.GetObject("text_jichucgl", UIObject.UIObjectType.Text);
		m_text_TeamLevel = (UIText)m_uiPanel.GetObject("text_TeamLevel", UIObject.UIObjectType.Text);
		m_text_TeamRelation = (UIText)m_uiPanel.GetObject("text_TeamRelation", UIObject.UIObjectType.Text);
		m_text_Percent_All = (UIText)m_uiPanel.GetObject("text_Percent_All", UIObject.UIObjectType.Text);
		m_text_Task_Time = (UIText)m_uiPanel.GetObject("text_Task_Time", UIObject.UIObjectType.Text);
		// Placeholder values until dealTaskInfo and refreshPercent fill in the real numbers.
		m_text_jichucgl.SetText(string.Format(StringManager.GetString("XuanShangRW_15"), 0));
		m_text_TeamLevel.SetText(string.Format(StringManager.GetString("XuanShangRW_3"), 0));
		m_text_TeamRelation.SetText(string.Format(StringManager.GetString("XuanShangRW_4"), 0));
		m_text_Percent_All.SetText(string.Format(StringManager.GetString("XuanShangRW_5"), 0));
		m_text_Task_Time.SetText(string.Format(StringManager.GetString("XuanShangRW_6"), "00:00:00"));
	}

	/// <summary>
	/// Fills the panel for one task and builds the partner grid. It must run after OnCreate, and
	/// before any selection is made, because refreshPercent and StartTask read the m_taskInfo
	/// stored here.
	/// </summary>
	internal void dealTaskInfo(XSTaskInfo taskInfo)
	{
		UIText descText = (UIText)m_uiPanel.GetObject("text_xuanshangRW_Info", UIObject.UIObjectType.Text);
		int leftSeconds = 0;
		// The first guess for the remaining seconds is the matching live task's finish time minus
		// the server's current time.
		for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
		{
			if (MissionManager.m_XuanShangData.tasklist[i].taskid == taskInfo.taskid)
			{
				leftSeconds = (int)(MissionManager.m_XuanShangData.tasklist[i].finishtime - RoleInfo.getServerTimeNow());
				break;
			}
		}
		uint baseRate = 0u;
		// When a config entry with the same define id exists, its m_sec replaces that value, and
		// its base rate and description are used. If no entry matches, the base rate stays 0 and
		// the description text is left unchanged.
		for (int j = 0; j < MissionManager.m_listXuanShangConfig.Count; j++)
		{
			if (MissionManager.m_listXuanShangConfig[j].m_defineid == taskInfo.taskid)
			{
				leftSeconds = (int)MissionManager.m_listXuanShangConfig[j].m_sec;
				baseRate = MissionManager.m_listXuanShangConfig[j].m_baserate;
				descText.SetText(MissionManager.m_listXuanShangConfig[j].m_des);
				break;
			}
		}
		string onlineStringByNum = GetOnlineStringByNum(leftSeconds);
		m_text_Task_Time.SetText(string.Format(StringManager.GetString("XuanShangRW_6"), onlineStringByNum));
		m_text_jichucgl.SetText(string.Format(StringManager.GetString("XuanShangRW_15"), baseRate));
		m_text_Percent_All.SetText(string.Format(StringManager.GetString("XuanShangRW_5"), baseRate));
		m_taskInfo = taskInfo;
		uint rewardType = taskInfo.reward.RewardType;
		uint defineID = taskInfo.reward.DefineID;
		uint count = taskInfo.reward.Count;
		// The reward's type and define id are resolved to an item config. Its icon,
		// quality-coloured name and an "X<count>" label are shown, and clicking the icon opens the
		// item info layer.
		Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineID);
		m_icon_Award.LoadItem(rewardItem);
		m_icon_Award.m_pCallBack = delegate
		{
			showAwardsInfo(rewardItem);
		};
		m_icon_AwardNum.SetText("X" + count);
		m_icon_Awardname.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
		createList();
	}

	/// <summary>
	/// Rebuilds the partner grid. Duplicate partners (same config id) are merged, partners already
	/// listed on a task are removed, and the rest are sorted by quality in descending order and
	/// laid out three per row. Each cell's click handler passes its row element and cell number 1
	/// to 3 to partnerOnTask.
	/// </summary>
	private void createList()
	{
		// Any rows from an earlier build are cleared before the list widget is fetched again.
		if (m_list_Partner != null)
		{
			m_list_Partner.Clear();
			m_list_Partner = null;
			m_list_Partner = (UIList)m_uiPanel.GetObject("list_Partner", UIObject.UIObjectType.List);
		}
		else
		{
			m_list_Partner = (UIList)m_uiPanel.GetObject("list_Partner", UIObject.UIObjectType.List);
		}
		// Merges entries that share a config id, keeping whichever has more GetPartnerAllJiBan
		// results. For example, two copies with 1 and 3 entries keep the one with 3. New ids are
		// appended. The list is not cleared first, so entries left from an earlier call take part
		// in the merge.
		for (int i = 0; i < RolePartner.m_ListPartners.Count; i++)
		{
			if (m_ListShowPartners.Count == 0)
			{
				m_ListShowPartners.Add(RolePartner.m_ListPartners[i]);
				continue;
			}
			bool found = false;
			int j;
			for (j = 0; j < m_ListShowPartners.Count; j++)
			{
				if (m_ListShowPartners[j].m_Config.m_uID == RolePartner.m_ListPartners[i].m_Config.m_uID)
				{
					if (RolePartner.GetPartnerAllJiBan(RolePartner.m_ListPartners[i]).Count > RolePartner.GetPartnerAllJiBan(m_ListShowPartners[j]).Count)
					{
						m_ListShowPartners[j] = RolePartner.m_ListPartners[i];
					}
					found = true;
				}
			}
			if (!found)
			{
				m_ListShowPartners.Add(RolePartner.m_ListPartners[i]);
			}
		}
		// A partner whose config id appears in any task's parterlist is left out, so the grid only
		// offers partners not already on a task.
		List<RolePartner.PartnerItem> list = new List<RolePartner.PartnerItem>();
		for (int k = 0; k < m_ListShowPartners.Count; k++)
		{
			int j;
			bool onTask;
			for (onTask = false, j = 0; j < MissionManager.m_XuanShangData.tasklist.Count; j++)
			{
				for (int l = 0; l < MissionManager.m_XuanShangData.tasklist[j].parterlist.Count; l++)
				{
					if (MissionManager.m_XuanShangData.tasklist[j].parterlist[l] == m_ListShowPartners[k].m_Config.m_uID)
					{
						onTask = true;
					}
				}
			}
			if (!onTask)
			{
				list.Add(m_ListShowPartners[k]);
			}
		}
		m_ListShowPartners.Clear();
		m_ListShowPartners = list;
		// The row count is the partner count divided by 3, rounded up. For example, 7 partners
		// give 2 + 1 = 3 rows, and 6 give 2.
		int rowCount = 0;
		if (m_ListShowPartners.Count % 3 > 0)
		{
			rowCount = m_ListShowPartners.Count / 3 + 1;
		}
		else
		{
			rowCount = m_ListShowPartners.Count / 3;
		}
		RolePartner.PartnerItem partnerItem = null;
		// This bubble sort orders partners from highest to lowest m_uQuality. It swaps only when a
		// quality is strictly lower, so partners of equal quality keep the order they came in.
		for (int m = 0; m < m_ListShowPartners.Count - 1; m++)
		{
			for (int n = 0; n < m_ListShowPartners.Count - 1 - m; n++)
			{
				if (m_ListShowPartners[n].m_Config.m_uQuality < m_ListShowPartners[n + 1].m_Config.m_uQuality)
				{
					partnerItem = m_ListShowPartners[n + 1];
					m_ListShowPartners[n + 1] = m_ListShowPartners[n];
					m_ListShowPartners[n] = partnerItem;
				}
			}
		}
		UIList.Element element = null;
		for (int row = 0; row < rowCount; row++)
		{
			RolePartner.PartnerItem partnerItem2 = m_ListShowPartners[row * 3];
			element = m_list_Partner.AddLine();
			// Every cell of a new row starts hidden. Cells 2 and 3 are only filled when enough
			// partners remain, so the `continue` statements below leave a short last row with its
			// unused cells hidden.
			setChoseVisible(element, false);
			UIIcon partnerIcon1 = (UIIcon)element.m_Collection.GetObject("image_Partner_1", UIObject.UIObjectType.Icon);
			UIIcon partnerIcon2 = (UIIcon)element.m_Collection.GetObject("image_Partner_2", UIObject.UIObjectType.Icon);
			UIIcon partnerIcon3 = (UIIcon)element.m_Collection.GetObject("image_Partner_3", UIObject.UIObjectType.Icon);
			UIText bondText1 = (UIText)element.m_Collection.GetObject("text_PartnerJB_1", UIObject.UIObjectType.Text);
			UIText bondText2 = (UIText)element.m_Collection.GetObject("text_PartnerJB_2", UIObject.UIObjectType.Text);
			UIText bondText3 = (UIText)element.m_Collection.GetObject("text_PartnerJB_3", UIObject.UIObjectType.Text);
			UIImage bondImage1 = (UIImage)element.m_Collection.GetObject("image_PartnerJB_1", UIObject.UIObjectType.Image);
			UIImage bondImage2 = (UIImage)element.m_Collection.GetObject("image_PartnerJB_2", UIObject.UIObjectType.Image);
			UIImage bondImage3 = (UIImage)element.m_Collection.GetObject("image_PartnerJB_3", UIObject.UIObjectType.Image);
			bondImage1.SetVisible(false);
			bondImage2.SetVisible(false);
			bondImage3.SetVisible(false);
			UIImage image_ChoseBg_ = (UIImage)element.m_Collection.GetObject("image_ChoseBg_1", UIObject.UIObjectType.Image);
			UIImage image_ChoseBg_2 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_2", UIObject.UIObjectType.Image);
			UIImage image_ChoseBg_3 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_3", UIObject.UIObjectType.Image);
			UIImage bgImage1 = (UIImage)element.m_Collection.GetObject("image_Bg_1", UIObject.UIObjectType.Image);
			UIImage bgImage2 = (UIImage)element.m_Collection.GetObject("image_Bg_2", UIObject.UIObjectType.Image);
			UIImage bgImage3 = (UIImage)element.m_Collection.GetObject("image_Bg_3", UIObject.UIObjectType.Image);
			UIImage image_ChoseGou_ = (UIImage)element.m_Collection.GetObject("image_ChoseGou_1", UIObject.UIObjectType.Image);
			UIImage image_ChoseGou_2 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_2", UIObject.UIObjectType.Image);
			UIImage image_ChoseGou_3 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_3", UIObject.UIObjectType.Image);
			UIText nameText1 = (UIText)element.m_Collection.GetObject("text_PartnerName_1", UIObject.UIObjectType.Text);
			UIText nameText2 = (UIText)element.m_Collection.GetObject("text_PartnerName_2", UIObject.UIObjectType.Text);
			UIText nameText3 = (UIText)element.m_Collection.GetObject("text_PartnerName_3", UIObject.UIObjectType.Text);
			partnerIcon1.LoadItem(m_ListShowPartners[row * 3].m_Config);
			partnerIcon1.SetVisible(true);
			bgImage1.SetVisible(true);
			nameText1.SetText(GameCommon.GetQualityColor(m_ListShowPartners[row * 3].m_Config.m_uQuality) + m_ListShowPartners[row * 3].m_Config.m_strName);
			nameText1.SetVisible(true);
			// The bond text and image are shown only when GetPartnerAllJiBan returns at least one
			// entry.
			int count = RolePartner.GetPartnerAllJiBan(partnerItem2).Count;
			bondText1.SetText(string.Format(StringManager.GetString("XuanShangRW_1"), count));
			if (count == 0)
			{
				bondImage1.SetVisible(false);
				bondText1.SetVisible(false);
			}
			else
			{
				bondImage1.SetVisible(true);
				bondText1.SetVisible(true);
			}
			// The element and partner are copied into locals so that each click handler keeps this
			// row's values rather than the loop variables.
			UIList.Element elementTmp = element;
			RolePartner.PartnerItem partnerItem1 = m_ListShowPartners[row * 3];
			partnerIcon1.m_pCallBack = delegate
			{
				partnerOnTask(elementTmp, partnerItem1, 1);
			};
			if (row * 3 + 1 >= m_ListShowPartners.Count)
			{
				continue;
			}
			partnerIcon2.LoadItem(m_ListShowPartners[row * 3 + 1].m_Config);
			partnerIcon2.SetVisible(true);
			bgImage2.SetVisible(true);
			nameText2.SetText(GameCommon.GetQualityColor(m_ListShowPartners[row * 3 + 1].m_Config.m_uQuality) + m_ListShowPartners[row * 3 + 1].m_Config.m_strName);
			nameText2.SetVisible(true);
			bondText2.SetText(string.Format(StringManager.GetString("XuanShangRW_1"), RolePartner.GetPartnerAllJiBan(m_ListShowPartners[row * 3 + 1]).Count));
			if (RolePartner.GetPartnerAllJiBan(m_ListShowPartners[row * 3 + 1]).Count == 0)
			{
				bondImage2.SetVisible(false);
				bondText2.SetVisible(false);
			}
			else
			{
				bondImage2.SetVisible(true);
				bondText2.SetVisible(true);
			}
			RolePartner.PartnerItem partnerItem3 = m_ListShowPartners[row * 3 + 1];
			partnerIcon2.m_pCallBack = delegate
			{
				partnerOnTask(elementTmp, partnerItem3, 2);
			};
			if (row * 3 + 2 >= m_ListShowPartners.Count)
			{
				continue;
			}
			partnerIcon3.LoadItem(m_ListShowPartners[row * 3 + 2].m_Config);
			partnerIcon3.SetVisible(true);
			bgImage3.SetVisible(true);
			nameText3.SetText(GameCommon.GetQualityColor(m_ListShowPartners[row * 3 + 2].m_Config.m_uQuality) + m_ListShowPartners[row * 3 + 2].m_Config.m_strName);
			nameText3.SetVisible(true);
			bondText3.SetText(string.Format(StringManager.GetString("XuanShangRW_1"), RolePartner.GetPartnerAllJiBan(m_ListShowPartners[row * 3 + 2]).Count));
			if (RolePartner.GetPartnerAllJiBan(m_ListShowPartners[row * 3 + 2]).Count == 0)
			{
				bondImage3.SetVisible(false);
				bondText3.SetVisible(false);
			}
			else
			{
				bondImage3.SetVisible(true);
				bondText3.SetVisible(true);
			}
			RolePartner.PartnerItem partnerItem4 = m_ListShowPartners[row * 3 + 2];
			partnerIcon3.m_pCallBack = delegate
			{
				partnerOnTask(elementTmp, partnerItem4, 3);
			};
		}
		m_list_Partner.AdjustSize();
	}

	/// <summary>
	/// Despite the parameter, this hides every cell widget in the row: icon, background, bond text,
	/// selection background, tick and name. createList calls it with false on each new row before
	/// showing the cells that hold partners.
	/// </summary>
	internal void setChoseVisible(UIList.Element element, bool visibleBool)
	{
		UIIcon partnerIcon1 = (UIIcon)element.m_Collection.GetObject("image_Partner_1", UIObject.UIObjectType.Icon);
		UIIcon partnerIcon2 = (UIIcon)element.m_Collection.GetObject("image_Partner_2", UIObject.UIObjectType.Icon);
		UIIcon partnerIcon3 = (UIIcon)element.m_Collection.GetObject("image_Partner_3", UIObject.UIObjectType.Icon);
		UIImage bgImage1 = (UIImage)element.m_Collection.GetObject("image_Bg_1", UIObject.UIObjectType.Image);
		UIImage bgImage2 = (UIImage)element.m_Collection.GetObject("image_Bg_2", UIObject.UIObjectType.Image);
		UIImage bgImage3 = (UIImage)element.m_Collection.GetObject("image_Bg_3", UIObject.UIObjectType.Image);
		partnerIcon1.SetVisible(false);
		partnerIcon2.SetVisible(false);
		partnerIcon3.SetVisible(false);
		bgImage1.SetVisible(false);
		bgImage2.SetVisible(false);
		bgImage3.SetVisible(false);
		UIText bondText1 = (UIText)element.m_Collection.GetObject("text_PartnerJB_1", UIObject.UIObjectType.Text);
		UIText bondText2 = (UIText)element.m_Collection.GetObject("text_PartnerJB_2", UIObject.UIObjectType.Text);
		UIText bondText3 = (UIText)element.m_Collection.GetObject("text_PartnerJB_3", UIObject.UIObjectType.Text);
		bondText1.SetVisible(false);
		bondText2.SetVisible(false);
		bondText3.SetVisible(false);
		UIImage choseBgImage1 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_1", UIObject.UIObjectType.Image);
		UIImage choseBgImage2 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_2", UIObject.UIObjectType.Image);
		UIImage choseBgImage3 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_3", UIObject.UIObjectType.Image);
		choseBgImage1.SetVisible(false);
		choseBgImage2.SetVisible(false);
		choseBgImage3.SetVisible(false);
		UIImage choseMarkImage1 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_1", UIObject.UIObjectType.Image);
		UIImage choseMarkImage2 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_2", UIObject.UIObjectType.Image);
		UIImage choseMarkImage3 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_3", UIObject.UIObjectType.Image);
		choseMarkImage1.SetVisible(false);
		choseMarkImage2.SetVisible(false);
		choseMarkImage3.SetVisible(false);
		UIText nameText1 = (UIText)element.m_Collection.GetObject("text_PartnerName_1", UIObject.UIObjectType.Text);
		UIText nameText2 = (UIText)element.m_Collection.GetObject("text_PartnerName_2", UIObject.UIObjectType.Text);
		UIText nameText3 = (UIText)element.m_Collection.GetObject("text_PartnerName_3", UIObject.UIObjectType.Text);
		nameText1.SetVisible(false);
		nameText2.SetVisible(false);
		nameText3.SetVisible(false);
	}

	/// <summary>
	/// Toggles a grid partner in or out of the selection. index is the cell's column in its row (1
	/// to 3), not a slot number. If the partner's config id is already in a slot, that slot is
	/// emptied. Otherwise the partner goes into the first empty slot. After either change the
	/// percentages are recomputed and the cell's selection background and tick are set to match.
	/// </summary>
	internal void partnerOnTask(UIList.Element element, RolePartner.PartnerItem partnerItem, int index)
	{
		AudioManager.Play("audio/anchu_anjian.wav.audio", false);
		bool markVisible = true;
		bool removed = false;
		for (int i = 0; i < m_BeChsoeTaskPartner.Length; i++)
		{
			if (m_BeChsoeTaskPartner[i] == null || m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uID != partnerItem.m_Config.m_uID)
			{
				continue;
			}
			addTaskPartner(addBool: false, partnerItem, m_BeChsoeTaskPartner[i].m_index);
			removed = true;
			m_BeChsoeTaskPartner[i] = null;
			// markVisible is the new visibility of this cell's selection mark: false after removing the
			// companion, true after adding it.
			markVisible = false;
			refreshPercent();
			break;
		}
		if (!removed)
		{
			bool added = false;
			for (int j = 0; j < m_BeChsoeTaskPartner.Length; j++)
			{
				if (m_BeChsoeTaskPartner[j] == null)
				{
					ChoseTaskInfo choseTaskInfo = new ChoseTaskInfo();
					choseTaskInfo.m_showPartner = partnerItem;
					choseTaskInfo.m_index = j + 1;
					m_BeChsoeTaskPartner[j] = choseTaskInfo;
					added = true;
					addTaskPartner(addBool: true, partnerItem, j + 1);
					refreshPercent();
					break;
				}
			}
			// All three slots are full and the partner was not among them, so nothing changes and
			// the cell's mark stays hidden.
			if (!added)
			{
				return;
			}
		}
		if (index == 1)
		{
			UIImage choseBgImage1 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_1", UIObject.UIObjectType.Image);
			UIImage choseMarkImage1 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_1", UIObject.UIObjectType.Image);
			choseBgImage1.SetVisible(markVisible);
			choseMarkImage1.SetVisible(markVisible);
		}
		else if (index == 2)
		{
			UIImage choseBgImage2 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_2", UIObject.UIObjectType.Image);
			UIImage choseMarkImage2 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_2", UIObject.UIObjectType.Image);
			choseBgImage2.SetVisible(markVisible);
			choseMarkImage2.SetVisible(markVisible);
		}
		else if (index == 3)
		{
			UIImage choseBgImage3 = (UIImage)element.m_Collection.GetObject("image_ChoseBg_3", UIObject.UIObjectType.Image);
			UIImage choseMarkImage3 = (UIImage)element.m_Collection.GetObject("image_ChoseGou_3", UIObject.UIObjectType.Image);
			choseBgImage3.SetVisible(markVisible);
			choseMarkImage3.SetVisible(markVisible);
		}
	}

	/// <summary>
	/// Shows or clears ready slot index (1 to 3). The bonus shown is the rarity value from the
	/// first percent-config row for qualities 3 to 7 (any other quality adds 0), plus the
	/// GetPartnerAllJiBan count times m_yuanfen. For example, quality 5 with m_color5 = 10, two
	/// entries and m_yuanfen = 3 gives 10 + 2 * 3 = 16. Clearing a slot hides its widgets and shows
	/// the ball placeholder again.
	/// </summary>
	internal void addTaskPartner(bool addBool, RolePartner.PartnerItem partnerItem, int index)
	{
		uint bonus = 0u;
		if (partnerItem.m_Config.m_uQuality == 3)
		{
			bonus = MissionManager.m_listXuanShangPercentConfig[0].m_color3;
		}
		else if (partnerItem.m_Config.m_uQuality == 4)
		{
			bonus = MissionManager.m_listXuanShangPercentConfig[0].m_color4;
		}
		else if (partnerItem.m_Config.m_uQuality == 5)
		{
			bonus = MissionManager.m_listXuanShangPercentConfig[0].m_color5;
		}
		else if (partnerItem.m_Config.m_uQuality == 6)
		{
			bonus = MissionManager.m_listXuanShangPercentConfig[0].m_color6;
		}
		else if (partnerItem.m_Config.m_uQuality == 7)
		{
			bonus = MissionManager.m_listXuanShangPercentConfig[0].m_color7;
		}
		bonus += (uint)RolePartner.GetPartnerAllJiBan(partnerItem).Count * MissionManager.m_listXuanShangPercentConfig[0].m_yuanfen;
		if (index == 1)
		{
			if (addBool)
			{
				m_image_ReadyPartner_1.LoadItem(partnerItem.m_Config);
				m_image_ReadyPartner_1.SetVisible(true);
				m_text_ReadyJB_1.SetText(string.Format(StringManager.GetString("XuanShangRW_14"), bonus));
				m_text_ReadyJB_1.SetVisible(true);
				m_image_ReadyJB_1.SetVisible(true);
				m_image_ball_1.SetVisible(false);
				m_text_ReadyName_1.SetText(GameCommon.GetQualityColor(partnerItem.m_Config.m_uQuality) + partnerItem.m_Config.m_strName);
				m_text_ReadyName_1.SetVisible(true);
			}
			else
			{
				m_image_ReadyPartner_1.SetVisible(false);
				m_text_ReadyJB_1.SetVisible(false);
				m_image_ReadyJB_1.SetVisible(false);
				m_image_ball_1.SetVisible(true);
				m_text_ReadyName_1.SetVisible(false);
			}
		}
		if (index == 2)
		{
			if (addBool)
			{
				m_image_ReadyPartner_2.LoadItem(partnerItem.m_Config);
				m_image_ReadyPartner_2.SetVisible(true);
				m_text_ReadyJB_2.SetText(string.Format(StringManager.GetString("XuanShangRW_14"), bonus));
				m_text_ReadyJB_2.SetVisible(true);
				m_image_ReadyJB_2.SetVisible(true);
				m_image_ball_2.SetVisible(false);
				m_text_ReadyName_2.SetText(GameCommon.GetQualityColor(partnerItem.m_Config.m_uQuality) + partnerItem.m_Config.m_strName);
				m_text_ReadyName_2.SetVisible(true);
			}
			else
			{
				m_image_ReadyPartner_2.SetVisible(false);
				m_text_ReadyJB_2.SetVisible(false);
				m_image_ReadyJB_2.SetVisible(false);
				m_image_ball_2.SetVisible(true);
				m_text_ReadyName_2.SetVisible(false);
			}
		}
		if (index == 3)
		{
			if (addBool)
			{
				m_image_ReadyPartner_3.LoadItem(partnerItem.m_Config);
				m_image_ReadyPartner_3.SetVisible(true);
				m_text_ReadyJB_3.SetText(string.Format(StringManager.GetString("XuanShangRW_14"), bonus));
				m_text_ReadyJB_3.SetVisible(true);
				m_image_ReadyJB_3.SetVisible(true);
				m_image_ball_3.SetVisible(false);
				m_text_ReadyName_3.SetText(GameCommon.GetQualityColor(partnerItem.m_Config.m_uQuality) + partnerItem.m_Config.m_strName);
				m_text_ReadyName_3.SetVisible(true);
			}
			else
			{
				m_image_ReadyPartner_3.SetVisible(false);
				m_text_ReadyJB_3.SetVisible(false);
				m_image_ReadyJB_3.SetVisible(false);
				m_image_ball_3.SetVisible(true);
				m_text_ReadyName_3.SetVisible(false);
			}
		}
	}

	/// <summary>
	/// Empties ready slot index (1 to 3), which expects that slot to be filled. It finds the
	/// partner's position i in m_ListShowPartners, turns off the selection mark on that grid cell,
	/// clears the slot display and recomputes the percentages.
	/// </summary>
	private void cancelOnTaskPartner(int index)
	{
		AudioManager.Play("audio/anchu_anjian.wav.audio", false);
		for (int i = 0; i < m_ListShowPartners.Count; i++)
		{
			if (m_BeChsoeTaskPartner[index - 1].m_showPartner.m_Config.m_uID != m_ListShowPartners[i].m_Config.m_uID)
			{
				continue;
			}
			int row = 0;
			int column = 0;
			// Both branches give row i / 3 + 1 (1-based) and column i % 3 + 1, matching the way
			// createList laid out the grid. For example, i = 4 gives row 2, column 2, and i = 3
			// gives row 2, column 1.
			if (i % 3 == 0)
			{
				row = i / 3 + 1;
				column = 1;
			}
			else
			{
				row = i / 3 + 1;
				column = i % 3 + 1;
			}
			// Row elements are in the order createList added them, so element row - 1 is the
			// partner's row.
			for (int j = 0; j < m_list_Partner.m_ListElement.Count; j++)
			{
				if (row - 1 == j)
				{
					if (column == 1)
					{
						UIImage choseBgImage1 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseBg_1", UIObject.UIObjectType.Image);
						UIImage choseMarkImage1 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseGou_1", UIObject.UIObjectType.Image);
						choseBgImage1.SetVisible(false);
						choseMarkImage1.SetVisible(false);
					}
					else if (column == 2)
					{
						UIImage choseBgImage2 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseBg_2", UIObject.UIObjectType.Image);
						UIImage choseMarkImage2 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseGou_2", UIObject.UIObjectType.Image);
						choseBgImage2.SetVisible(false);
						choseMarkImage2.SetVisible(false);
					}
					else if (column == 3)
					{
						UIImage choseBgImage3 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseBg_3", UIObject.UIObjectType.Image);
						UIImage choseMarkImage3 = (UIImage)m_list_Partner.m_ListElement[j].m_Collection.GetObject("image_ChoseGou_3", UIObject.UIObjectType.Image);
						choseBgImage3.SetVisible(false);
						choseMarkImage3.SetVisible(false);
					}
					break;
				}
			}
			break;
		}
		addTaskPartner(addBool: false, m_BeChsoeTaskPartner[index - 1].m_showPartner, index);
		m_BeChsoeTaskPartner[index - 1] = null;
		refreshPercent();
	}

	/// <summary>
	/// Builds the receive request for the current task from the uuid of each filled slot, in slot
	/// order. With no slot filled it shows a tip and sends nothing. The reply arrives at
	/// OnUpdateReceiveTask.
	/// </summary>
	private void StartTask()
	{
		CS_MissionXSRecieve cS_MissionXSRecieve = new CS_MissionXSRecieve();
		cS_MissionXSRecieve.taskid = m_taskInfo.taskid;
		List<string> list = new List<string>();
		for (int i = 0; i < m_BeChsoeTaskPartner.Length; i++)
		{
			if (m_BeChsoeTaskPartner[i] != null)
			{
				list.Add(m_BeChsoeTaskPartner[i].m_showPartner.uuid);
			}
		}
		if (list.Count == 0)
		{
			TipsManage.ShowTips(StringManager.GetString("XuanShangRW_2"), 2f);
			return;
		}
		cS_MissionXSRecieve.parterlist = list;
		Network.Send(cS_MissionXSRecieve);
	}

	/// <summary>
	/// Handles reply 4360. A nonzero error code is ignored and the panel stays open. On success,
	/// the matching entry in the stored task list is replaced with the returned task info, the task
	/// list panel is refreshed if it is open, and this panel closes.
	/// </summary>
	private void OnUpdateReceiveTask(GaldevioPacket p)
	{
		SC_MissionXSRecievRet sC_MissionXSRecievRet = new SC_MissionXSRecievRet(p);
		if (sC_MissionXSRecievRet == null || sC_MissionXSRecievRet.errorcode != 0)
		{
			return;
		}
		for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
		{
			if (sC_MissionXSRecievRet.taskinfo.taskid == MissionManager.m_XuanShangData.tasklist[i].taskid)
			{
				MissionManager.m_XuanShangData.tasklist[i] = sC_MissionXSRecievRet.taskinfo;
				break;
			}
		}
		if (IGameUI<uiXuanShangRW>.Instance(false) != null)
		{
			IGameUI<uiXuanShangRW>.Instance(false).refreshPage();
		}
		IGameUI<uiXuanShangRWDeal>.Close();
	}

	/// <summary>
	/// Recomputes the three summary texts from the filled slots. The rarity and bond bonuses are
	/// summed the same way addTaskPartner computes them for one partner, and the total adds the
	/// task's base rate. For example, base 30, rarity 10 + 5 and bond 6 give a total of 51. With
	/// every slot empty the total equals the base rate.
	/// </summary>
	private void refreshPercent()
	{
		uint total = 0u;
		uint rarityBonus = 0u;
		uint bondBonus = 0u;
		for (int i = 0; i < m_BeChsoeTaskPartner.Length; i++)
		{
			if (m_BeChsoeTaskPartner[i] == null)
			{
				continue;
			}
			if (m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uQuality == 3)
			{
				rarityBonus += MissionManager.m_listXuanShangPercentConfig[0].m_color3;
			}
			else if (m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uQuality == 4)
			{
				rarityBonus += MissionManager.m_listXuanShangPercentConfig[0].m_color4;
			}
			else if (m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uQuality == 5)
			{
				rarityBonus += MissionManager.m_listXuanShangPercentConfig[0].m_color5;
			}
			else if (m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uQuality == 6)
			{
				rarityBonus += MissionManager.m_listXuanShangPercentConfig[0].m_color6;
			}
			else if (m_BeChsoeTaskPartner[i].m_showPartner.m_Config.m_uQuality == 7)
			{
				rarityBonus += MissionManager.m_listXuanShangPercentConfig[0].m_color7;
			}
			bondBonus += (uint)RolePartner.GetPartnerAllJiBan(m_BeChsoeTaskPartner[i].m_showPartner).Count * MissionManager.m_listXuanShangPercentConfig[0].m_yuanfen;
		}
		// Finds the base rate by the task id stored in dealTaskInfo, so this must not run before
		// dealTaskInfo.
		uint baseRate = 0u;
		for (int j = 0; j < MissionManager.m_listXuanShangConfig.Count; j++)
		{
			if (MissionManager.m_listXuanShangConfig[j].m_defineid == m_taskInfo.taskid)
			{
				baseRate = MissionManager.m_listXuanShangConfig[j].m_baserate;
				break;
			}
		}
		total = baseRate + rarityBonus + bondBonus;
		m_text_TeamLevel.SetText(string.Format(StringManager.GetString("XuanShangRW_3"), rarityBonus));
		m_text_TeamRelation.SetText(string.Format(StringManager.GetString("XuanShangRW_4"), bondBonus));
		m_text_Percent_All.SetText(string.Format(StringManager.GetString("XuanShangRW_5"), total));
	}

	/// <summary>
	/// Formats a count of seconds as HH:MM:SS, padding each field below 10 with a leading zero. For
	/// example, 3725 becomes 01:02:05. Hours wrap at 24, so 90000 seconds (25 hours) becomes
	/// 01:00:00.
	/// </summary>
	internal static string GetOnlineStringByNum(int timeNum)
	{
		int hours = timeNum / 3600 % 24;
		int minutes = timeNum % 3600 / 60;
		int seconds = timeNum % 60;
		string hourText = null;
		string minuteText = null;
		string secondText = null;
		hourText = ((hours >= 10) ? hours.ToString() : ("0" + hours));
		minuteText = ((minutes >= 10) ? minutes.ToString() : ("0" + minutes));
		secondText = ((seconds >= 10) ? seconds.ToString() : ("0" + seconds));
		return hourText + ":" + minuteText + ":" + secondText;
	}

	private void showAwardsInfo(Item.Config rewardItem)
	{
		// Shows the clicked reward's details in the shared item info layer, creating that UI if it
		// is needed.
		UIItemInfo uiItemInfo = IGameUI<UIItemInfo>.Instance();
		uiItemInfo.showItemInfoLayer(rewardItem, 0, 0);
	}

	internal void onClickClose()
	{
		IGameUI<uiXuanShangRWDeal>.Close();
	}

	protected override void OnDestroy()
	{
		// Destroys the panel built in OnCreate.
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}
}
