/*
 * Tracks mission, study-task and bounty state sent by the server and pushes it into whichever
 * panels are open. Init binds packet IDs and events to the handlers below. Each handler decodes a
 * packet, updates the static fields, then refreshes open panels, guarded by Instance(false) null
 * checks. Task results are either shown at once or queued in m_listPopUI under a UI path and shown
 * when that UI closes. Story tasks run as a chain: OnGetCurTask stores the talks and story IDs,
 * BeginStoryTask walks to the NPC, RoleEndMove and PlayStory consume talks one at a time, and
 * StopStory ends by reporting completion.
 */
using System;
using System.Collections.Generic;
internal static class MissionManager
{
	/// <summary>
	/// One row of config/xuanshang.csv, filled column by column in field order by
	/// OnGetXuanShangRWData.
	/// </summary>
	internal class XuanShangConfig
	{
		internal uint m_defineid;
		internal string m_name;
		internal uint m_baserate;
		internal uint m_Type;
		internal uint m_color;
		internal uint m_sec;
		internal string m_des;
	}
	/// <summary>
	/// One row of config/xuanshangcfg.csv, read positionally in field order.
	/// </summary>
	internal class XuanShangPercentConfig
	{
		internal uint m_defineid;
		internal uint m_freshunbind;
		internal uint m_yuanfen;
		internal uint m_color3;
		internal uint m_color4;
		internal uint m_color5;
		internal uint m_color6;
		internal uint m_color7;
	}
	/// <summary>
	/// Starts as a fresh instance rather than null. OnGetMissionData replaces it whole, while the
	/// other handlers edit its entries in place.
	/// </summary>
	internal static SC_GetMissionCDData m_MissionData = new SC_GetMissionCDData();
	internal static uint m_nCurTaskID = 0u;
	/// <summary>
	/// Equals m_nCurTaskID when the last task packet was flagged logged, otherwise 0.
	/// </summary>
	internal static uint m_nLogedTaskID = 0u;
	internal static uint m_nTaskProgress = 0u;
	internal static uint m_nTaskState = 0u;
	/// <summary>
	/// Config row for m_nCurTaskID, or null when TaskConfig has none. CompleteGuide and TaskHoldDup
	/// read it.
	/// </summary>
	internal static TaskConfig.TaskItem m_curTaskConfig = null;
	/// <summary>
	/// Non-zero only while the current task is a story task whose parameter is "0". OverStoryTask
	/// reports it and resets it to 0, so a second call reports nothing.
	/// </summary>
	internal static uint m_nStoryTaskID = 0u;
	internal static uint m_nStoryNpcID = 0u;
	internal static uint m_nStoryFlag = 0u;
	/// <summary>
	/// Define ID from the clean-dup reply, which is requested when the current task has the
	/// dupclean type.
	/// </summary>
	internal static uint m_nCleanDup = 0u;
	internal static bool m_bHasBackMain = false;
	/// <summary>
	/// Pending story talks. The head is shown and removed one at a time, and an empty list ends the
	/// story in PlayStory.
	/// </summary>
	internal static List<StoryTalkGroup> m_TalkList = new List<StoryTalkGroup>();
	/// <summary>
	/// Result popups waiting for a UI to close, matched against _strConditionUI by PopConditionUI
	/// and PopLoadingTaskOver.
	/// </summary>
	internal static List<CPopUI> m_listPopUI = new List<CPopUI>();
	/// <summary>
	/// Null until the first bounty packet. That null is also what triggers the one-time CSV load in
	/// OnGetXuanShangRWData.
	/// </summary>
	internal static SC_MissionXSInfo m_XuanShangData = null;
	internal static List<MissionManager.XuanShangConfig> m_listXuanShangConfig = null;
	internal static List<MissionManager.XuanShangPercentConfig> m_listXuanShangPercentConfig = null;
	internal static bool m_XuanShangRed_Bool = false;
	internal static bool m_firstClickXuanShang_Bool = false;
	/// <summary>
	/// Without this registration no server data or UI event reaches this class, so it must run
	/// before those packets arrive.
	/// </summary>
	internal static void Init()
	{
		Network.Register(4353, new Network.NetworkMessageCallBack(MissionManager.OnGetMissionData));
		Network.Register(4355, new Network.NetworkMessageCallBack(MissionManager.OnGetMissionReward));
		Network.Register(4356, new Network.NetworkMessageCallBack(MissionManager.OnGetUpdateMission));
		Network.Register(4357, new Network.NetworkMessageCallBack(MissionManager.OnGetUpdateDailyScore));
		Network.Register(828, new Network.NetworkMessageCallBack(MissionManager.OnGetCurTask));
		Network.Register(830, new Network.NetworkMessageCallBack(MissionManager.OnCompleteCurTask));
		Network.Register(1569, new Network.NetworkMessageCallBack(MissionManager.OnGetCleanDup));
		Network.Register(4358, new Network.NetworkMessageCallBack(MissionManager.OnGetXuanShangRWData));
		EventManager.RegisterEvent(EventManager.EventType.ZDLChange, new EventManager.EventCallBackDelegate(MissionManager.OnZDlChange));
		EventManager.RegisterEvent(EventManager.EventType.OpenUI, new EventManager.EventCallBackDelegate(MissionManager.OnOpenUI));
		EventManager.RegisterEvent(EventManager.EventType.CloseUI, new EventManager.EventCallBackDelegate(MissionManager.OnCloseUI));
	}
	/// <summary>
	/// Recomputes the bounty red flag on each call. A task counts when it is unstarted (finishtime
	/// 0) and the first-click flag is false, or when its finish time has passed. Example:
	/// finishtime 1000 at server time 1003 gives leftSeconds -3, so the flag is set. At server time
	/// 1000 the value is 0, and the task does not count yet.
	/// </summary>
	internal static void OnUpdate()
	{
		bool hasRed = false;
		if (MissionManager.m_XuanShangData != null)
		{
			for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
			{
				int leftSeconds = 0;
				if (MissionManager.m_XuanShangData.tasklist[i].finishtime != 0u)
				{
					// The result is cast to int, so a finish time in the past yields a negative
					// value.
					leftSeconds = (int)(MissionManager.m_XuanShangData.tasklist[i].finishtime - RoleInfo.getServerTimeNow());
				}
				if ((MissionManager.m_XuanShangData.tasklist[i].finishtime == 0u && !MissionManager.m_firstClickXuanShang_Bool) || leftSeconds < 0)
				{
					MissionManager.m_XuanShangRed_Bool = true;
					hasRed = true;
					break;
				}
			}
		}
		// Clears the flag when no task qualified. The two checks below then force it off
		// regardless of the task scan.
		if (!hasRed)
		{
			MissionManager.m_XuanShangRed_Bool = false;
		}
		// The OpenLimit gate 85 and the THAI or CNN language settings both suppress the red flag.
		if (!OpenLimit.GetOpen(85u))
		{
			MissionManager.m_XuanShangRed_Bool = false;
		}
		if (RoleInfo.m_language == "THAI" || RoleInfo.m_language.Contains("CNN"))
		{
			MissionManager.m_XuanShangRed_Bool = false;
		}
	}
	/// <summary>
	/// Requests one mission's reward. OnGetMissionReward handles the reply, finding the entry by
	/// Type and DefineID.
	/// </summary>
	internal static void SendGetRewardMsg(uint nGroupType, uint nDefineID)
	{
		CS_GetMissionCDReward msg = new CS_GetMissionCDReward
		{
			Type = nGroupType,
			DefineID = nDefineID
		};
		Network.Send(msg);
	}
	/// <summary>
	/// Asks for the full mission list. OnGetMissionData replaces m_MissionData with the reply.
	/// </summary>
	internal static void UpdateMission()
	{
		CS_GetMissionCDData cS_GetMissionCDData = new CS_GetMissionCDData();
		Network.Send(cS_GetMissionCDData);
	}
	/// <summary>
	/// On the first packet only, loads both bounty CSV tables. It then stores the decoded bounty
	/// info and sets the red flag if any task is unstarted or due. This method only raises the
	/// flag; lowering it is left to OnUpdate and the gate check below. Finally it refreshes the
	/// bounty page if that page is open.
	/// </summary>
	private static void OnGetXuanShangRWData(GaldevioPacket p)
	{
		if (MissionManager.m_XuanShangData == null)
		{
			CSVReader cSVReader = new CSVReader("config/xuanshang.csv");
			MissionManager.m_listXuanShangConfig = new List<MissionManager.XuanShangConfig>();
			// Columns are read positionally, so the order of these reads must match the CSV column
			// order.
			while (cSVReader.NextLine())
			{
				MissionManager.XuanShangConfig xuanShangConfig = new MissionManager.XuanShangConfig();
				xuanShangConfig.m_defineid = cSVReader.NextUInt();
				xuanShangConfig.m_name = cSVReader.NextString();
				xuanShangConfig.m_baserate = cSVReader.NextUInt();
				xuanShangConfig.m_Type = cSVReader.NextUInt();
				xuanShangConfig.m_color = cSVReader.NextUInt();
				xuanShangConfig.m_sec = cSVReader.NextUInt();
				xuanShangConfig.m_des = cSVReader.NextString();
				MissionManager.m_listXuanShangConfig.Add(xuanShangConfig);
			}
			CSVReader cSVReader2 = new CSVReader("config/xuanshangcfg.csv");
			MissionManager.m_listXuanShangPercentConfig = new List<MissionManager.XuanShangPercentConfig>();
			while (cSVReader2.NextLine())
			{
				MissionManager.XuanShangPercentConfig xuanShangPercentConfig = new MissionManager.XuanShangPercentConfig();
				xuanShangPercentConfig.m_defineid = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_freshunbind = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_yuanfen = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_color3 = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_color4 = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_color5 = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_color6 = cSVReader2.NextUInt();
				xuanShangPercentConfig.m_color7 = cSVReader2.NextUInt();
				MissionManager.m_listXuanShangPercentConfig.Add(xuanShangPercentConfig);
			}
		}
		SC_MissionXSInfo sC_MissionXSInfo = new SC_MissionXSInfo(p);
		if (sC_MissionXSInfo != null)
		{
			MissionManager.m_XuanShangData = sC_MissionXSInfo;
			for (int i = 0; i < MissionManager.m_XuanShangData.tasklist.Count; i++)
			{
				// Unlike OnUpdate, a task ending exactly now (leftSeconds 0) already counts, and an
				// unstarted task counts even after the first click.
				int leftSeconds = (int)(MissionManager.m_XuanShangData.tasklist[i].finishtime - RoleInfo.getServerTimeNow());
				if (MissionManager.m_XuanShangData.tasklist[i].finishtime == 0u || leftSeconds <= 0)
				{
					MissionManager.m_XuanShangRed_Bool = true;
					break;
				}
			}
		}
		if (!OpenLimit.GetOpen(85u))
		{
			MissionManager.m_XuanShangRed_Bool = false;
		}
		if (IGameUI<uiXuanShangRW>.Instance(false) != null)
		{
			IGameUI<uiXuanShangRW>.Instance(false).refreshPage();
		}
	}
	/// <summary>
	/// Replaces the whole mission data with the decoded packet, then refreshes the panels.
	/// </summary>
	private static void OnGetMissionData(GaldevioPacket p)
	{
		MissionManager.m_MissionData = new SC_GetMissionCDData(p);
		MissionManager.UpdateUI();
	}
	/// <summary>
	/// Marks the rewarded entry with State 3, a value OnGetUpdateDailyScore leaves untouched. Group
	/// 2 rewards show in the action popup; others show in the generic popup. A fresh mission list
	/// is then requested.
	/// </summary>
	private static void OnGetMissionReward(GaldevioPacket p)
	{
		SC_GetMissionCDReward sC_GetMissionCDReward = new SC_GetMissionCDReward(p);
		// Defaults to group 1, so a reward with no matching entry goes to the generic popup.
		uint group = 1u;
		for (int i = 0; i < MissionManager.m_MissionData.Container.Count; i++)
		{
			for (int j = 0; j < MissionManager.m_MissionData.Container[i].List.Count; j++)
			{
				if (MissionManager.m_MissionData.Container[i].List[j].Type == sC_GetMissionCDReward.Type && MissionManager.m_MissionData.Container[i].List[j].DefineID == sC_GetMissionCDReward.DefineID)
				{
					group = MissionManager.m_MissionData.Container[i].Group;
					MissionManager.m_MissionData.Container[i].List[j].State = 3;
					// break leaves only the inner loop, so a match found in a later group
					// overwrites group.
					break;
				}
			}
		}
		MissionManager.UpdateUI();
		if (group == 2u)
		{
			List<UIGetRewardsForAction.RewardInfo> actionRewards = new List<UIGetRewardsForAction.RewardInfo>();
			for (int k = 0; k < sC_GetMissionCDReward.Reward.Count; k++)
			{
				// Rewards of type 6 are left out of both popups.
				if (sC_GetMissionCDReward.Reward[k].RewardType != 6u)
				{
					UIGetRewardsForAction.RewardInfo rewardInfo = new UIGetRewardsForAction.RewardInfo();
					rewardInfo.id = sC_GetMissionCDReward.Reward[k].DefineID;
					// The byte cast keeps only the low 8 bits of RewardType.
					rewardInfo.itemtype = (byte)sC_GetMissionCDReward.Reward[k].RewardType;
					rewardInfo.num = sC_GetMissionCDReward.Reward[k].Count;
					actionRewards.Add(rewardInfo);
				}
			}
			IGameUI<UIGetRewardsForAction>.Instance(true).ShowResult(actionRewards);
		}
		else
		{
			List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
			for (int l = 0; l < sC_GetMissionCDReward.Reward.Count; l++)
			{
				if (sC_GetMissionCDReward.Reward[l].RewardType != 6u)
				{
					UIGetRewards.RewardInfo rewardInfo2 = new UIGetRewards.RewardInfo();
					rewardInfo2.id = sC_GetMissionCDReward.Reward[l].DefineID;
					rewardInfo2.itemtype = (byte)sC_GetMissionCDReward.Reward[l].RewardType;
					rewardInfo2.num = sC_GetMissionCDReward.Reward[l].Count;
					rewardList.Add(rewardInfo2);
				}
			}
			UIGetRewards.ShowResult(rewardList);
		}
		// The reply to this request replaces the locally edited m_MissionData in OnGetMissionData.
		MissionManager.UpdateMission();
	}
	/// <summary>
	/// Applies a single-entry update to the entry matching Type and DefineID. It copies State and a
	/// new list built from Param, then refreshes the same panels UpdateUI does. If no entry
	/// matches, only the refresh happens.
	/// </summary>
	private static void OnGetUpdateMission(GaldevioPacket p)
	{
		SC_MissionCDInfo sC_MissionCDInfo = new SC_MissionCDInfo(p);
		for (int i = 0; i < MissionManager.m_MissionData.Container.Count; i++)
		{
			for (int j = 0; j < MissionManager.m_MissionData.Container[i].List.Count; j++)
			{
				if (MissionManager.m_MissionData.Container[i].List[j].Type == sC_MissionCDInfo.info.Type && MissionManager.m_MissionData.Container[i].List[j].DefineID == sC_MissionCDInfo.info.DefineID)
				{
					MissionManager.m_MissionData.Container[i].List[j].State = sC_MissionCDInfo.info.State;
					// Builds a new list, so the stored entry does not keep the packet's Param
					// list.
					MissionManager.m_MissionData.Container[i].List[j].Param = new List<uint>(sC_MissionCDInfo.info.Param.ToArray());
					break;
				}
			}
		}
		if (IGameUI<UIMission>.Instance(false) != null)
		{
			IGameUI<UIMission>.Instance(false).UpdateShowInfo(UIMission.ShowType.E_NULL);
			IGameUI<UIMission>.Instance(false).UpdateState();
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			// The top bar's daily marker shows when any entry in group 1, 2 or 3 is in State 2.
			bool bShow = MissionManager.GetCompleteState(1u) || MissionManager.GetCompleteState(2u) || MissionManager.GetCompleteState(3u);
			IGameUI<MainTop>.Instance(false).m_imageRiChangeState.SetVisible(bShow);
		}
	}
	/// <summary>
	/// Stores the new daily score and rescores the four group 2 milestone entries, DefineIDs 1001
	/// to 1004.
	/// </summary>
	private static void OnGetUpdateDailyScore(GaldevioPacket p)
	{
		SC_MissionCDDailyScore sC_MissionCDDailyScore = new SC_MissionCDDailyScore(p);
		MissionManager.m_MissionData.Score = sC_MissionCDDailyScore.Score;
		List<stMissionCDInfo> missionList = MissionManager.GetMissionList(2u);
		for (int i = 0; i < 4; i++)
		{
			stMissionCDInfo missionItemByID = MissionManager.GetMissionItemByID(missionList, 1001 + i);
			if (missionItemByID != null && missionItemByID.State != 3)
			{
				// Milestone i needs (i+1)*30 points: 30, 60, 90 and 120. Example: a score of 75
				// gives State 2 to 1001 and 1002, and State 1 to 1003 and 1004. Entries already in
				// State 3 keep their state.
				missionItemByID.State = (byte)(MissionManager.m_MissionData.Score >= (ulong)((long)((i + 1) * 30)) ? 2 : 1);
			}
		}
		if (IGameUI<UIMission>.Instance(false) != null)
		{
			IGameUI<UIMission>.Instance(false).ShowScore();
		}
	}
	/// <summary>
	/// Ends the pending story task at most once. If the role is moving, it drops the walk's
	/// end-of-move callback. It then reports the task complete and zeroes m_nStoryTaskID, so later
	/// calls do nothing.
	/// </summary>
	internal static void OverStoryTask()
	{
		if (MissionManager.m_nStoryTaskID != 0u)
		{
			// This is an exact type comparison, so a subclass of ActionMoving does not match.
			if (ObjectManager.m_RoleObject.m_Action != null && ObjectManager.m_RoleObject.m_Action.GetType() == typeof(ActionMoving))
			{
				ActionMoving actionMoving = (ActionMoving)ObjectManager.m_RoleObject.m_Action;
				actionMoving.m_EndMoveCallBack = null;
			}
			MissionManager.SendCompleteTask(MissionManager.m_nStoryTaskID, false);
			GuideManager.GuideStepData triggerGuide = GuideManager.GetTriggerGuide(MissionManager.m_nStoryTaskID);
			MissionManager.m_nStoryTaskID = 0u;
		}
	}
	/// <summary>
	/// Sends the completion with the log flag. The SC_StudyTaskComplete packet is handled by
	/// OnCompleteCurTask.
	/// </summary>
	internal static void SendCompleteTask(uint uTaskID, bool bLog = false)
	{
		Network.Send(new CS_StudyTaskComplete
		{
			id = uTaskID,
			islog = bLog
		});
	}
	/// <summary>
	/// Only while a story task is pending and the current map is 120, walks the role to the object
	/// with ID "NPC_" plus m_nStoryNpcID.
	/// </summary>
	internal static void BeginStoryTask()
	{
		if (MissionManager.m_nStoryTaskID != 0u && SceneManager.CurrentMap() == 120u)
		{
			SceneObject objectById = ObjectManager.GetObjectById("NPC_" + MissionManager.m_nStoryNpcID);
			NpcManager.MoveToNpc(objectById);
		}
	}
	/// <summary>
	/// Opens the story dialog with the first queued talk and wires Close to StopStory and Continue
	/// to PlayStory. That talk is then removed from the queue. An empty or null queue does nothing.
	/// </summary>
	internal static void RoleEndMove()
	{
		if (MissionManager.m_TalkList != null && MissionManager.m_TalkList.Count > 0)
		{
			IGameUI<UIStoryTalk>.Instance(true).BeginTalk(MissionManager.m_TalkList[0]);
			IGameUI<UIStoryTalk>.Instance(false).m_CloseCallBack = new UIManager.UICallBackDelegate(MissionManager.StopStory);
			IGameUI<UIStoryTalk>.Instance(false).m_ContinueCallBack = new UIManager.UICallBackDelegate(MissionManager.PlayStory);
			MissionManager.m_TalkList.RemoveAt(0);
		}
	}
	/// <summary>
	/// Closes the talk dialog and clears CGManager's playing flag. It then opens the main HUD
	/// panels and reports the story task through OverStoryTask.
	/// </summary>
	private static void StopStory()
	{
		if (IGameUI<UIStoryTalk>.Instance(false) != null) IGameUI<UIStoryTalk>.Close(false);
		CGManager.m_bPlaying = false;
		IGameUI<MainBottom>.Instance(true);
		IGameUI<MainTop>.Instance(true);
		IGameUI<MainHead>.Instance(true);
		IGameUI<MainDirectionBar>.Instance(true);
		MissionManager.OverStoryTask();
	}
	/// <summary>
	/// Continue handler: shows the next queued talk, or ends the story once the queue is empty.
	/// </summary>
	private static void PlayStory()
	{
		if (MissionManager.m_TalkList != null && MissionManager.m_TalkList.Count > 0)
		{
			IGameUI<UIStoryTalk>.Instance(true).BeginTalk(MissionManager.m_TalkList[0]);
			MissionManager.m_TalkList.RemoveAt(0);
		}
		else
		{
			MissionManager.StopStory();
		}
	}
	internal static uint GetScore()
	{
		if (MissionManager.m_MissionData != null)
		{
			return MissionManager.m_MissionData.Score;
		}
		return 0u;
	}
	/// <summary>
	/// Returns the live list of the first container whose Group equals nGroupType, or null if there
	/// is none. Callers edit entries through this list.
	/// </summary>
	internal static List<stMissionCDInfo> GetMissionList(uint nGroupType)
	{
		for (int i = 0; i < MissionManager.m_MissionData.Container.Count; i++)
		{
			if (nGroupType == MissionManager.m_MissionData.Container[i].Group)
			{
				return MissionManager.m_MissionData.Container[i].List;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the quality-coloured item name followed by "x" and num, for example the name then
	/// "x5". Returns "" when the reward has no item config.
	/// </summary>
	internal static string GetItemName(uint type, uint id, uint num)
	{
		Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
		if (rewardItem != null)
		{
			return GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality) + "x" + num;
		}
		return "";
	}
	/// <summary>
	/// True when any container with this Group holds an entry in State 2.
	/// </summary>
	internal static bool GetCompleteState(uint nGroupType)
	{
		foreach (MissionCDGroupData groupData in MissionManager.m_MissionData.Container)
		{
			if (nGroupType == groupData.Group)
			{
				using (List<stMissionCDInfo>.Enumerator missionEnumerator = groupData.List.GetEnumerator())
				{
					while (missionEnumerator.MoveNext())
					{
						stMissionCDInfo missionInfo = missionEnumerator.Current;
						if (missionInfo.State == 2)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Linear search by DefineID in one list; returns the first match, or null.
	/// </summary>
	internal static stMissionCDInfo GetMissionItemByID(List<stMissionCDInfo> listMiss, int id)
	{
		foreach (stMissionCDInfo current in listMiss)
		{
			if (current.DefineID == id)
			{
				return current;
			}
		}
		return null;
	}
	/// <summary>
	/// Searches all groups in container order and returns the first entry with that DefineID, or
	/// null.
	/// </summary>
	internal static stMissionCDInfo GetMissionItemByID(uint id)
	{
		for (int i = 0; i < MissionManager.m_MissionData.Container.Count; i++)
		{
			MissionCDGroupData missionCDGroupData = MissionManager.m_MissionData.Container[i];
			for (int j = 0; j < missionCDGroupData.List.Count; j++)
			{
				stMissionCDInfo stMissionCDInfo = missionCDGroupData.List[j];
				if (stMissionCDInfo.DefineID == id)
				{
					return stMissionCDInfo;
				}
			}
		}
		return null;
	}
	private static void UpdateUI()
	{
		if (IGameUI<UIMission>.Instance(false) != null)
		{
			IGameUI<UIMission>.Instance(false).UpdateShowInfo(UIMission.ShowType.E_NULL);
			IGameUI<UIMission>.Instance(false).UpdateState();
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			bool bShow = MissionManager.GetCompleteState(1u) || MissionManager.GetCompleteState(2u) || MissionManager.GetCompleteState(3u);
			IGameUI<MainTop>.Instance(false).m_imageRiChangeState.SetVisible(bShow);
		}
	}
	/// <summary>
	/// Runs on fight power changes and updates group 3 entries that have mission type 4001 and are
	/// still in State 1. Each gets the current power written to Param[0], and moves to State 2 once
	/// power reaches m_nParam[0]. Example: with a target of 5000, power 5200 gives State 2 and 4800
	/// keeps State 1. The top-bar marker refreshes only when some entry changed.
	/// </summary>
	private static void OnZDlChange()
	{
		bool changed = false;
		List<stMissionCDInfo> missionList = MissionManager.GetMissionList(3u);
		if (missionList != null)
		{
			for (int i = 0; i < missionList.Count; i++)
			{
				if (missionList[i].State == 1)
				{
					MissionConfig.MissionItem mission = MissionConfig.GetMission(missionList[i].DefineID);
					if (mission != null && mission.m_nMissionType == 4001u)
					{
						missionList[i].Param[0] = RoleInfo.m_uFight;
						if (missionList[i].State == 1 && RoleInfo.m_uFight >= mission.m_nParam[0])
						{
							missionList[i].State = 2;
							changed = true;
						}
					}
				}
			}
		}
		if (changed && IGameUI<MainTop>.Instance(false) != null)
		{
			bool bShow = MissionManager.GetCompleteState(1u) || MissionManager.GetCompleteState(2u) || MissionManager.GetCompleteState(3u);
			IGameUI<MainTop>.Instance(false).m_imageRiChangeState.SetVisible(bShow);
		}
	}
	/// <summary>
	/// Stores the current study task and derives per-type state. Story tasks with parameter "0"
	/// fill the story IDs. passdup tasks set FubenMain's target stage from their chapter. dupclean
	/// tasks request the clean-dup info. The talk queue is then replaced, and open panels refresh.
	/// </summary>
	private static void OnGetCurTask(GaldevioPacket p)
	{
		SC_StudyTaskInfo sC_StudyTaskInfo = new SC_StudyTaskInfo(p);
		MissionManager.m_nCurTaskID = sC_StudyTaskInfo.curid;
		MissionManager.m_nTaskProgress = sC_StudyTaskInfo.data;
		MissionManager.m_nTaskState = sC_StudyTaskInfo.status;
		MissionManager.m_bHasBackMain = false;
		if (sC_StudyTaskInfo.logged)
		{
			MissionManager.m_nLogedTaskID = MissionManager.m_nCurTaskID;
		}
		else
		{
			MissionManager.m_nLogedTaskID = 0u;
		}
		MissionManager.m_curTaskConfig = TaskConfig.GetTask(sC_StudyTaskInfo.curid);
		if (MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uTaskType == EStudyTaskType.story && MissionManager.m_curTaskConfig.m_strParam == "0")
		{
			MissionManager.m_nStoryTaskID = sC_StudyTaskInfo.curid;
			MissionManager.m_nStoryNpcID = MissionManager.m_curTaskConfig.m_uNPCID;
			MissionManager.m_nStoryFlag = MissionManager.m_curTaskConfig.m_uFlag;
		}
		else
		{
			MissionManager.m_nStoryTaskID = 0u;
			MissionManager.m_nStoryNpcID = 0u;
			MissionManager.m_nStoryFlag = 0u;
		}
		bool hasTarget = false;
		if (MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uTaskType == EStudyTaskType.passdup)
		{
			// The parameter is split on '-' and its first part parsed as the chapter; for example
			// "3-2" gives chapter 3. uint.Parse throws if that part is not a number.
			string[] parts = MissionManager.m_curTaskConfig.m_strParam.Split(new char[]
			{
				'-'
			});
			uint uChapter = uint.Parse(parts[0]);
			Duplicate.Stage chapterStage = Duplicate.GetChapterStage(uChapter);
			if (chapterStage != null)
			{
				hasTarget = true;
				FubenMain.m_nTargetStageID = (int)chapterStage.m_uID;
			}
		}
		if (MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uTaskType == EStudyTaskType.dupclean)
		{
			MissionManager.SendGetCleanDupMsg();
		}
		// Without a passdup chapter stage, the target falls back to -1.
		if (!hasTarget)
		{
			FubenMain.m_nTargetStageID = -1;
		}
		if (IGameUI<FubenStage>.Instance(false) != null)
		{
			IGameUI<FubenStage>.Instance(false).UpdateEffectTarget();
		}
		// The queue now refers to the packet's own list, and any talks still pending are dropped.
		MissionManager.m_TalkList = sC_StudyTaskInfo.talklist;
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).ShowTask();
		}
	}
	/// <summary>
	/// Picks a UI path whose closing should show the completion result. For dungeon, arena, rob and
	/// star tasks, the path is set only while the matching panel is open. A non-empty path queues
	/// the popup; otherwise the result shows at once.
	/// </summary>
	private static void OnCompleteCurTask(GaldevioPacket p)
	{
		SC_StudyTaskComplete sC_StudyTaskComplete = new SC_StudyTaskComplete(p);
		TaskConfig.TaskItem task = TaskConfig.GetTask(sC_StudyTaskComplete.id);
		if (task != null)
		{
			if (task.m_uTaskType == EStudyTaskType.passdup || task.m_uTaskType == EStudyTaskType.dupclean)
			{
				if (IGameUI<FubenStage>.Instance(false) != null)
				{
					task.m_strOverCondition = "ui/instance_saodang.xml";
					FubenMain.m_nTargetStageID = -1;
					IGameUI<FubenStage>.Instance(false).UpdateEffectTarget();
				}
			}
			else if (task.m_uTaskType == EStudyTaskType.arena)
			{
				if (IGameUI<UIArenaSaoDang>.Instance(false) != null)
				{
					task.m_strOverCondition = "ui/uiarena_saodang.xml";
				}
			}
			else if (task.m_uTaskType == EStudyTaskType.qiangduo)
			{
				if (IGameUI<UIEnergy>.Instance(false) != null)
				{
					task.m_strOverCondition = "ui/uirobenergyspresult.xml";
				}
			}
			else if (task.m_uTaskType == EStudyTaskType.slstar && IGameUI<UISuiLuan>.Instance(false) != null)
			{
				task.m_strOverCondition = "ui/uisuiluansaodang.xml";
			}
			if (task.m_strOverCondition != "")
			{
				MissionManager.AddTaskOverToPop(task.m_strOverCondition, task);
			}
			else
			{
				MissionManager.ShowTaskOver(task);
			}
		}
		if (IGameUI<MainTop>.Instance(false) != null)
		{
			IGameUI<MainTop>.Instance(false).ShowTask();
		}
	}
	/// <summary>
	/// Parses m_strReward as ';'-separated entries of the form type-id-count, for example
	/// "1-100-5;2-7-1". Entries without exactly three parts, or without an item config, are
	/// skipped.
	/// </summary>
	private static void ShowTaskOver(TaskConfig.TaskItem curTask)
	{
		List<UITaskOver.CRewardItem> list = new List<UITaskOver.CRewardItem>();
		string strReward = curTask.m_strReward;
		string[] entries = strReward.Split(new char[]
		{
			';'
		});
		if (entries.Length > 0)
		{
			for (int i = 0; i < entries.Length; i++)
			{
				string entry = entries[i];
				string[] parts = entry.Split(new char[]
				{
					'-'
				});
				if (parts.Length == 3)
				{
					uint rewardType = uint.Parse(parts[0]);
					uint defineId = uint.Parse(parts[1]);
					uint count = uint.Parse(parts[2]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineId);
					if (rewardItem != null)
					{
						UITaskOver.CRewardItem cRewardItem = new UITaskOver.CRewardItem();
						cRewardItem._uItemID = rewardItem.m_uID;
						cRewardItem._uItemNum = count;
						list.Add(cRewardItem);
					}
				}
			}
		}
		IGameUI<UITaskOver>.Instance(true).ShowTaskOver(curTask.m_strName, list);
	}
	/// <summary>
	/// Packs the result into a flat array: slot 0 holds the task name, and each entry i puts its
	/// item ID at 2i+1 and its count at 2i+2. Two entries give length 5. A skipped entry leaves its
	/// pair null, and PopUI ignores null pairs.
	/// </summary>
	private static void AddTaskOverToPop(string strConditionUI, TaskConfig.TaskItem curTask)
	{
		CPopUI cPopUI = new CPopUI();
		cPopUI._strConditionUI = strConditionUI;
		string strReward = curTask.m_strReward;
		string[] entries = strReward.Split(new char[]
		{
			';'
		});
		if (entries.Length > 0)
		{
			cPopUI._listData = new object[1 + 2 * entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				string entry = entries[i];
				string[] parts = entry.Split(new char[]
				{
					'-'
				});
				if (parts.Length == 3)
				{
					uint rewardType = uint.Parse(parts[0]);
					uint defineId = uint.Parse(parts[1]);
					uint count = uint.Parse(parts[2]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, defineId);
					if (rewardItem != null)
					{
						cPopUI._listData[i * 2 + 1] = rewardItem.m_uID;
						cPopUI._listData[i * 2 + 2] = count;
					}
				}
			}
		}
		else
		{
			cPopUI._listData = new object[1];
		}
		cPopUI._listData[0] = curTask.m_strName;
		MissionManager.AddPopUI(cPopUI);
	}
	/// <summary>
	/// For a story task whose parameter is not "0", the part before '-' is a guide ID, and
	/// finishing that guide reports the task complete.
	/// </summary>
	internal static void CompleteGuide(uint uGuideID)
	{
		if (MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_uTaskType == EStudyTaskType.story && MissionManager.m_curTaskConfig.m_strParam != "0")
		{
			string[] parts = MissionManager.m_curTaskConfig.m_strParam.Split(new char[]
			{
				'-'
			});
			uint guideId = uint.Parse(parts[0]);
			if (guideId == uGuideID)
			{
				MissionManager.SendCompleteTask(MissionManager.m_curTaskConfig.m_uTaskID, false);
			}
		}
	}
	/// <summary>
	/// True when the current task holds dungeons and the stage's chapter has a last valid stage
	/// whose ID is at most uStageID.
	/// </summary>
	internal static bool TaskHoldDup(uint uStageID)
	{
		if (MissionManager.m_curTaskConfig != null && MissionManager.m_curTaskConfig.m_bHoldDup)
		{
			Duplicate.Stage chapterStage = Duplicate.GetChapterStage(uStageID);
			if (chapterStage != null)
			{
				Duplicate.Stage lastValidStage = RoleDuplicate.GetLastValidStage(chapterStage.m_Parent);
				if (lastValidStage != null && lastValidStage.m_uID <= uStageID)
				{
					return true;
				}
			}
		}
		return false;
	}
	internal static void AddPopUI(CPopUI popUI)
	{
		MissionManager.m_listPopUI.Add(popUI);
	}
	/// <summary>
	/// Only clears the shared event parameter.
	/// </summary>
	private static void OnOpenUI()
	{
		string item = (string)EventManager.m_ParameterObject;
		EventManager.m_ParameterObject = null;
	}
	/// <summary>
	/// Takes the closed UI's path from the event parameter and clears it, then shows one popup
	/// waiting on that path. Closing the loading screen on a map with ID 1000 or more is skipped
	/// here.
	/// </summary>
	private static void OnCloseUI()
	{
		string uiName = (string)EventManager.m_ParameterObject;
		EventManager.m_ParameterObject = null;
		if (uiName == "ui/loading.xml" && SceneManager.CurrentMap() >= 1000u)
		{
			return;
		}
		MissionManager.PopConditionUI(uiName);
	}
	private static void PopConditionUI(string strUI)
	{
		if (strUI != "")
		{
			// Scans from the end, so the newest popup queued for this path is shown; only one is
			// shown per close.
			for (int i = MissionManager.m_listPopUI.Count - 1; i >= 0; i--)
			{
				if (MissionManager.m_listPopUI[i]._strConditionUI == strUI)
				{
					MissionManager.PopUI(MissionManager.m_listPopUI[i]);
					MissionManager.m_listPopUI.RemoveAt(i);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Unpacks the layout built by AddTaskOverToPop. The reward count is (Length-1)/2, so length 5
	/// gives 2. Null pairs are skipped, and a name-only array shows the result with a null list.
	/// </summary>
	private static void PopUI(CPopUI popUI)
	{
		if (popUI._listData != null && popUI._listData.Length > 0)
		{
			string taskName = (string)popUI._listData[0];
			if (popUI._listData.Length > 1)
			{
				int rewardCount = (popUI._listData.Length - 1) / 2;
				List<UITaskOver.CRewardItem> list = new List<UITaskOver.CRewardItem>();
				for (int i = 0; i < rewardCount; i++)
				{
					if (popUI._listData[1 + i * 2] == null || popUI._listData[2 + i * 2] == null)
					{
						continue;
					}
					// Unboxing requires boxed uint values, which is what AddTaskOverToPop stores.
					uint itemId = (uint)popUI._listData[1 + i * 2];
					uint itemNum = (uint)popUI._listData[2 + i * 2];
					UITaskOver.CRewardItem cRewardItem = new UITaskOver.CRewardItem();
					cRewardItem._uItemID = itemId;
					cRewardItem._uItemNum = itemNum;
					list.Add(cRewardItem);
				}
				IGameUI<UITaskOver>.Instance(true).ShowTaskOver(taskName, list);
			}
			else
			{
				IGameUI<UITaskOver>.Instance(true).ShowTaskOver(taskName, null);
			}
		}
	}
	/// <summary>
	/// Does for the loading screen path what PopConditionUI does on close, showing and removing the
	/// newest matching popup.
	/// </summary>
	internal static void PopLoadingTaskOver()
	{
		for (int i = MissionManager.m_listPopUI.Count - 1; i >= 0; i--)
		{
			if (MissionManager.m_listPopUI[i]._strConditionUI == "ui/loading.xml")
			{
				MissionManager.PopUI(MissionManager.m_listPopUI[i]);
				MissionManager.m_listPopUI.RemoveAt(i);
				return;
			}
		}
	}
	internal static void SendGetCleanDupMsg()
	{
		CS_GetNewDupClean data = new CS_GetNewDupClean();
		Network.Send(data);
	}
	/// <summary>
	/// Stores the define ID for the clean-dup request sent by SendGetCleanDupMsg.
	/// </summary>
	private static void OnGetCleanDup(GaldevioPacket p)
	{
		SC_GetNewDupClean sC_GetNewDupClean = new SC_GetNewDupClean(p);
		MissionManager.m_nCleanDup = sC_GetNewDupClean.DefineID;
	}
}
