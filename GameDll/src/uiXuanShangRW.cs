/*
 * Drives a task panel. OnCreate registers two reply handlers, builds the panel and calls
 * refreshPage, which sets the refresh cost and cooldown text and rebuilds the task rows from
 * MissionManager.m_XuanShangData. createList sorts the shared task list in place, fills one row
 * per task, and records a TaskTimeInfo per filled row. OnUpdate reads those records every frame to
 * redraw countdowns. Refresh and reward-claim requests go out through Network.Send, and their
 * replies update the shared task data and call refreshPage again.
 */
using UnityEngine;
using System.Collections.Generic;

class uiXuanShangRW : IGameUI<uiXuanShangRW>
{
	protected override void OnCreate()
	{
		// Both replies end in refreshPage, so they rely on the widgets fetched below and on the
		// refresh config entry 0 existing.
		Network.Register(NotifyCode.S_Toc_MISSIONXSFRESH_RET, OnUpdateRefreshTask);
		Network.Register(NotifyCode.S_Toc_MISSIONXSFINISH, OnUpdateGetTaskReward);
	

		m_uiPanel = UIManager.CreatePanel("ui/uiXuanShangRW.xml");
		m_text_RefreshCost = m_uiPanel.GetObject("text_RefreshCost", UIObject.UIObjectType.Text) as UIText;

		m_button_RefreshButton = m_uiPanel.GetObject("button_RefreshButton", UIObject.UIObjectType.Button) as UIButton;
		m_button_RefreshButton.m_pCallBack = delegate()
		{
			refreshTask();
		};

		m_text_RefeshTime = m_uiPanel.GetObject("text_RefeshTime", UIObject.UIObjectType.Text)as UIText;

		//新手引导使用
		MissionManager.m_firstClickXuanShang_Bool = true;
		// Needs m_text_RefreshCost, m_text_RefeshTime and m_button_RefreshButton assigned above,
		// since refreshPage and createList write to all three.
		refreshPage();
	}

	private void refreshTask()
	{
		// A free refresh is sent with no balance check. Otherwise the diamond balance must reach
		// the price in refresh config entry 0, or a charge prompt opens and nothing is sent. For
		// example, a price of 50 with 30 diamonds opens the prompt. Both sends carry the flag, so
		// the server learns which kind of refresh was asked for.
		if (m_freeFresh_Bool) {
			CS_MissionXSFresh req = new CS_MissionXSFresh();
			req.freefresh = m_freeFresh_Bool;
			Network.Send(req);
		} else {
			if (RoleInfo.m_uDiamond < MissionManager.m_listXuanShangPercentConfig[0].m_freshunbind)
			{
				string str = string.Format(StringManager.GetString("XuanShangRW_13"), MissionManager.m_listXuanShangPercentConfig[0].m_freshunbind.ToString());
				PayManager.ShowChargeBox(str);
			} else {
				CS_MissionXSFresh req = new CS_MissionXSFresh();
				req.freefresh = m_freeFresh_Bool;
				Network.Send(req);
			}
		}
	}

	private void OnUpdateRefreshTask(GaldevioPacket p)
	{
		SC_MissionXSFreshRet req = new SC_MissionXSFreshRet(p);
		if (req != null)
		{
			// Any nonzero errorcode drops the reply with no change to the data or the page.
			if (req.errorcode != 0)
			{
				return;
			}

			MissionManager.m_XuanShangData.tasklist = null;
			// The stored task list becomes the reply's list object, which createList then reorders
			// in place.
			MissionManager.m_XuanShangData.tasklist = req.tasklist;

			// A freetime of 0 keeps the stored free-refresh end time. Only a nonzero value
			// replaces it.
			if (req.freetime == 0)
			{
			}
			else
			{
				MissionManager.m_XuanShangData.freetime = 0;
				MissionManager.m_XuanShangData.freetime = req.freetime;
			}


			refreshPage();

		}
	}

	internal void refreshPage()
	{
		m_text_RefreshCost.SetText(MissionManager.m_listXuanShangPercentConfig[0].m_freshunbind.ToString());
		//CDEndTime
		int freetime = (int)MissionManager.m_XuanShangData.freetime - (int)RoleInfo.getServerTimeNow();
		if (freetime > 0)
		{
			string strTime = uiXuanShangRWDeal.GetOnlineStringByNum(freetime);
			m_text_RefeshTime.SetText(string.Format(StringManager.GetString("XuanShangRW_9"), strTime.ToString()));
			m_uiPanel.SetObjectVisible("image_zuanshi", false);
			m_uiPanel.SetObjectVisible("text_RefreshCost", false);
			m_freeFresh_Bool = true;
		}
		else
		{
			m_text_RefeshTime.SetText(string.Format(StringManager.GetString("XuanShangRW_8")));
			m_uiPanel.SetObjectVisible("image_zuanshi", true);
			m_uiPanel.SetObjectVisible("text_RefreshCost", true);
			m_freeFresh_Bool = false;
		}
	
		// The rows are rebuilt on every refreshPage call, so the row states always match the
		// latest task data and server time.
		createList();
	}

	private void createList()
	{
		// Old rows are cleared before the list widget is fetched again, so no rows from the
		// previous build stay on screen.
		if (m_list_RenWu != null)
		{
			m_list_RenWu.Clear();
			m_list_RenWu = null;
			m_list_RenWu = m_uiPanel.GetObject("list_RenWu", UIObject.UIObjectType.List) as UIList;
		}
		else
		{
			m_list_RenWu = m_uiPanel.GetObject("list_RenWu", UIObject.UIObjectType.List) as UIList;
		}

		m_list_RenWu.m_bRollEnable = false;

		if (m_TaskTimeInfo_List != null)
		{
			m_TaskTimeInfo_List.Clear();
		}

		// A new record list replaces the old one. OnUpdate reads only this list, so records
		// pointing at cleared rows are no longer touched.
		m_TaskTimeInfo_List = new List<TaskTimeInfo>();

		//排序
		List<XSTaskInfo> notClickList = new List<XSTaskInfo>();//未接取
		List<XSTaskInfo> canGetRewardList = new List<XSTaskInfo>();//可领取
		List<XSTaskInfo> InTheTaskList = new List<XSTaskInfo>();//进行中任务

		// A finishtime of 0 means not taken, a time at or before server now means done, and a
		// later time means running. For example, with now 500, the values 0, 480 and 620 land in
		// the not-taken, done and running lists.
		for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
		{
			if (MissionManager.m_XuanShangData.tasklist[i].finishtime == 0)
			{
				notClickList.Add(MissionManager.m_XuanShangData.tasklist[i]);
			}
			else if (MissionManager.m_XuanShangData.tasklist[i].finishtime <= (uint)RoleInfo.getServerTimeNow())//完成
			{
				canGetRewardList.Add(MissionManager.m_XuanShangData.tasklist[i]);
			}
			else if (MissionManager.m_XuanShangData.tasklist[i].finishtime > (uint)RoleInfo.getServerTimeNow())//进行中
			{
				InTheTaskList.Add(MissionManager.m_XuanShangData.tasklist[i]);
			}
		}

		// The shared list is rewritten in place in done, running, not-taken order, so every other
		// reader of m_XuanShangData.tasklist sees the same order.
		MissionManager.m_XuanShangData.tasklist.Clear();

		//排序
		MissionManager.m_XuanShangData.tasklist.AddRange(canGetRewardList);
		MissionManager.m_XuanShangData.tasklist.AddRange(InTheTaskList);
		MissionManager.m_XuanShangData.tasklist.AddRange(notClickList);

		UIList.Element element = null;
		// A row is added for each task, but it is filled only when a config entry's m_defineid
		// equals the taskid. A task with no match keeps a blank row and gets no TaskTimeInfo.
		for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
		{
			element= m_list_RenWu.AddLine(0, false, true);

			for (int j = 0; j < MissionManager.m_listXuanShangConfig.Count; j++)
			{
				if (MissionManager.m_listXuanShangConfig[j].m_defineid == MissionManager.m_XuanShangData.tasklist[i].taskid)
				{
					//记录剩余时间
					TaskTimeInfo timeInfo = new TaskTimeInfo();
					timeInfo.m_text_Time_info = element.m_Collection.GetObject("text_Time_info", UIObject.UIObjectType.Text) as UIText;
					timeInfo.m_finishTime = MissionManager.m_XuanShangData.tasklist[i].finishtime;
					timeInfo.m_config = MissionManager.m_listXuanShangConfig[j];

					//0,1,2
					if (MissionManager.m_XuanShangData.tasklist[i].finishtime == 0)
					{
						timeInfo.m_type = 0;
					}
					else if (MissionManager.m_XuanShangData.tasklist[i].finishtime > (uint)RoleInfo.getServerTimeNow())
					{
						timeInfo.m_type = 1;
					} 
					else if(!(MissionManager.m_XuanShangData.tasklist[i].finishtime > (uint)RoleInfo.getServerTimeNow()))
					{
						timeInfo.m_type = 2;
					}
					m_TaskTimeInfo_List.Add(timeInfo);

					//任务名称
					UIText text_RenwuName = element.m_Collection.GetObject("text_RenwuName", UIObject.UIObjectType.Text) as UIText;
					// Config colors 3, 4 and 5 choose a color prefix for the name and reward text.
					// Any other value leaves colorType null, which adds nothing when joined to a
					// string.
					string colorType = null;
					switch (MissionManager.m_listXuanShangConfig[j].m_color)
					{
						case 3: colorType = "#c4bd3d5"; break;
						case 4: colorType = "#cdc4ae5"; break;
						case 5: colorType = "#cff8105"; break;
					}
					text_RenwuName.SetText(colorType + MissionManager.m_listXuanShangConfig[j].m_name);

					//任务奖励
					UIIcon icon_Renwu = element.m_Collection.GetObject("icon_Renwu", UIObject.UIObjectType.Icon) as UIIcon;
					MissionCDRewardItem templeMissonRewardItem = MissionManager.m_XuanShangData.tasklist[i].reward;

					uint type = templeMissonRewardItem.RewardType;
					uint id = templeMissonRewardItem.DefineID;
					uint count = templeMissonRewardItem.Count;

					Item.Config rewardItem;
					// RewardType is cast directly to ERewardType to look up the item shown in the
					// icon and named in the reward text.
					rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

					icon_Renwu.LoadItem(rewardItem);
					// The frame style comes from appending the config color number to a
					// render-config name.
					icon_Renwu.m_RenderQuality = UIManager.GetRenderConfig("common_kuang" + MissionManager.m_listXuanShangConfig[j].m_color);

					// rewardItem is declared inside the loop body, so each icon's callback keeps
					// its own item.
					icon_Renwu.m_pCallBack = delegate()
					{
						showAwardsInfo(rewardItem);
					};

					UIText text_Award = element.m_Collection.GetObject("text_Award", UIObject.UIObjectType.Text) as UIText;//奖励
					text_Award.SetText(colorType + rewardItem.m_strName + "#CX" + count.ToString());
					UIButton button_GetAward = element.m_Collection.GetObject("button_GetAward", UIObject.UIObjectType.Button) as UIButton;//领取奖励
					UIText text_GetAward = element.m_Collection.GetObject("text_GetAward", UIObject.UIObjectType.Text) as UIText;
					UIButton button_ReceiveTask = element.m_Collection.GetObject("button_ReceiveTask", UIObject.UIObjectType.Button) as UIButton;//接取任务
					UIText text_ReceiveTask = element.m_Collection.GetObject("text_ReceiveTask", UIObject.UIObjectType.Text) as UIText;
					UIImage image_ReceiveOver = element.m_Collection.GetObject("image_ReceiveOver", UIObject.UIObjectType.Image) as UIImage;
									
					// All action widgets are hidden first, and then only the one that fits the
					// task's state is shown. A running task shows only the image.
					button_GetAward.SetVisible(false);
					text_GetAward.SetVisible(false);
					button_ReceiveTask.SetVisible(false);
					text_ReceiveTask.SetVisible(false);
					image_ReceiveOver.SetVisible(false);

					if (MissionManager.m_XuanShangData.tasklist[i].finishtime == 0)//未接取
					{
						button_ReceiveTask.SetVisible(true);
						text_ReceiveTask.SetVisible(true);
						// Copying the task into a local gives each delegate its own task. Reading
						// tasklist[i] inside the delegate would use the single shared loop
						// variable at its final value.
						XSTaskInfo taskInfo = MissionManager.m_XuanShangData.tasklist[i];
						button_ReceiveTask.m_pCallBack = delegate()
						{
							GotoXuanShangRWInfo(taskInfo);
						};

					} 
					else if (MissionManager.m_XuanShangData.tasklist[i].finishtime <= (uint)RoleInfo.getServerTimeNow())//完成
					{
						button_GetAward.SetVisible(true);
						text_GetAward.SetVisible(true);
						XSTaskInfo taskInfo = MissionManager.m_XuanShangData.tasklist[i];
						button_GetAward.m_pCallBack = delegate()
						{
							GetTaskReward(taskInfo);
						};
					} 
					else if (MissionManager.m_XuanShangData.tasklist[i].finishtime > (uint)RoleInfo.getServerTimeNow())//进行中
					{
						image_ReceiveOver.SetVisible(true);
					}	
				}
			}
		}

		m_list_RenWu.AdjustSize();


		//判断刷新按钮状态
		bool isHaveNoClickTask = false;
		// The refresh button stays enabled only while at least one recorded task is not taken.
		// With no such task, or no records at all, it is disabled.
		for (int i = 0; i < m_TaskTimeInfo_List.Count; i++)
		{
			if (m_TaskTimeInfo_List[i].m_type == 0)
			{
				isHaveNoClickTask = true;
				break;
			}
		}
		if (isHaveNoClickTask)
		{
			m_button_RefreshButton.SetState(UIButton.ButtonState.Normal);
		}
		else
		{
			m_button_RefreshButton.SetState(UIButton.ButtonState.Disable);
		}
	}

	/// <summary>
	/// Holds the per-row state OnUpdate needs: the row's time text, the finish time copied at build
	/// time, the matched config, and the state code.
	/// </summary>
	internal class TaskTimeInfo
	{
		internal UIText m_text_Time_info;
		internal uint m_finishTime;
		internal MissionManager.XuanShangConfig m_config;

		internal int m_type = 0;//0未接取，1进行中，2完成
	}

	internal void GotoXuanShangRWInfo(XSTaskInfo taskInfo)
	{
		// Passes the chosen not-taken task to the other UI's dealTaskInfo through that UI's shared
		// instance.
		IGameUI<uiXuanShangRWDeal>.Instance().dealTaskInfo(taskInfo);
	}

	//领取任务奖励
	private void GetTaskReward(XSTaskInfo taskInfo)
	{
		CS_MissionXSFinish req = new CS_MissionXSFinish();
		// Only the taskid is sent, and the answer is handled in OnUpdateGetTaskReward.
		req.taskid = taskInfo.taskid;
		Network.Send(req);
	}

	private void OnUpdateGetTaskReward(GaldevioPacket p)
	{
		SC_MissionXSFinishRet req = new SC_MissionXSFinishRet(p);
		if (req != null)
		{
			if (req.errorcode != 0)
			{				
				return;
			}


			// On success, the reward shown is read from the stored entry before the loop below
			// replaces that entry. On failure, a tip appears and the failure UI is opened.
			if (req.success == true)
			{
				for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
				{
					if (req.finishid == MissionManager.m_XuanShangData.tasklist[i].taskid)
					{
						MissionCDRewardItem  rewardItem= MissionManager.m_XuanShangData.tasklist[i].reward;

						uint type = rewardItem.RewardType;
						uint id = rewardItem.DefineID;
						uint count = rewardItem.Count;

						Item.Config item;
						item = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

						IGameUI<uiXuanShangRWGetSuccess>.Instance().showReward(item, count);
					}
				}
			}
			else
			{
				TipsManage.ShowTips(StringManager.GetString("XuanShangRW_7"), 2.0f);

				IGameUI<uiXuanShangRWFail>.Instance();
			}

			// The finished entry is replaced with the reply's taskinfo, and refreshPage then
			// re-sorts the list and rebuilds the rows from it.
			for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
			{
				if (MissionManager.m_XuanShangData.tasklist[i].taskid == req.finishid)
				{
					MissionManager.m_XuanShangData.tasklist[i] = req.taskinfo;
				}
			}

			refreshPage();
		}
	}

	private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
	}

	private UIPanel m_uiPanel = null;

	private UIList m_list_RenWu = null;
	private UIText m_text_RefreshCost = null;
	private UIButton m_button_RefreshButton = null;
	private UIText m_text_RefeshTime = null;


	/// <summary>
	/// Starts true, but refreshPage in OnCreate and every OnUpdate overwrite it before a refresh
	/// click can read it.
	/// </summary>
	private bool m_freeFresh_Bool = true;

	internal void onClickClose()
	{
		IGameUI<uiXuanShangRW>.Close();
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// Runs every frame. It redraws the cooldown and countdown text from the TaskTimeInfo
		// records, then rewrites the cost text.
		RefreshLeftTime();
		JudgeRefreshColor();
	}

	private void RefreshLeftTime()
	{
		//CDEndTime
		int freetime = (int)MissionManager.m_XuanShangData.freetime - (int)RoleInfo.getServerTimeNow();
		if (freetime > 0)
		{
			string strTime = uiXuanShangRWDeal.GetOnlineStringByNum(freetime);
			m_text_RefeshTime.SetText(string.Format(StringManager.GetString("XuanShangRW_9"), strTime.ToString()));
			m_uiPanel.SetObjectVisible("image_zuanshi", true);
			m_uiPanel.SetObjectVisible("text_RefreshCost", true);
			m_freeFresh_Bool = false;
		}
		else
		{
			m_text_RefeshTime.SetText(string.Format(StringManager.GetString("XuanShangRW_8")));
			m_uiPanel.SetObjectVisible("image_zuanshi", false);
			m_uiPanel.SetObjectVisible("text_RefreshCost", false);
			m_freeFresh_Bool = true;
		}

		//CDEndTime
		for (int i = 0; i < m_TaskTimeInfo_List.Count; i++)
		{
			string strTime;
			// Not-taken rows show the config's full duration. Running rows show the finish time
			// minus server now, recomputed each frame; for example, finish 700 and now 650 give
			// 50.
			if (m_TaskTimeInfo_List[i].m_type == 0)//0未接取
			{
				strTime = uiXuanShangRWDeal.GetOnlineStringByNum((int)m_TaskTimeInfo_List[i].m_config.m_sec);
				m_TaskTimeInfo_List[i].m_text_Time_info.SetText(string.Format(StringManager.GetString("XuanShangRW_10"), strTime));
			}
			else if (m_TaskTimeInfo_List[i].m_type == 1)//进行中
			{
				int leftTime = (int)m_TaskTimeInfo_List[i].m_finishTime - (int)RoleInfo.getServerTimeNow();
				strTime = uiXuanShangRWDeal.GetOnlineStringByNum(leftTime);
				m_TaskTimeInfo_List[i].m_text_Time_info.SetText(string.Format(StringManager.GetString("XuanShangRW_11"), strTime));
			}
			else if (m_TaskTimeInfo_List[i].m_type == 2)
			{
				// Done rows find their task by config id and choose between two result texts by
				// its success flag. If no task matches, the text is left as it was.
				for (int j = 0; j < MissionManager.m_XuanShangData.tasklist.Count; j++)
				{
					if (MissionManager.m_XuanShangData.tasklist[j].taskid == m_TaskTimeInfo_List[i].m_config.m_defineid)
					{
						if (MissionManager.m_XuanShangData.tasklist[j].success)
						{
							m_TaskTimeInfo_List[i].m_text_Time_info.SetText(string.Format(StringManager.GetString("XuanShangRW_16")));
						} 
						else
						{
							m_TaskTimeInfo_List[i].m_text_Time_info.SetText(string.Format(StringManager.GetString("XuanShangRW_17")));
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 钻石少于20时刷新花费显示为红色
	/// </summary>
	private void JudgeRefreshColor()
	{
		// Uses a fixed 20, while refreshTask compares the balance with the configured price.
		// Because this runs every frame, it replaces the cost text that refreshPage set.
		if (RoleInfo.m_uDiamond < 20)
		{
			m_text_RefreshCost.SetText("#cff0000" + MissionManager.m_listXuanShangPercentConfig[0].m_freshunbind.ToString());
		} 
		else
		{
			m_text_RefreshCost.SetText(MissionManager.m_listXuanShangPercentConfig[0].m_freshunbind.ToString());
		}
	}

	/// <summary>
	/// Starts empty so that OnUpdate has something to loop over even before createList first runs.
	/// </summary>
	private List<TaskTimeInfo> m_TaskTimeInfo_List = new List<TaskTimeInfo>();
}
