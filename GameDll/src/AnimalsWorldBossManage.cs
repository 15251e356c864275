/*
 * Client-side state and network glue for the world boss event: Init registers packet handlers,
 * loads the reward tables from CSV and copies claimed-reward ids from RoleInfo. The request
 * methods send packets, and the matching handlers store server data in the static lists (boss
 * info, my info, my extended info) and push it to whichever boss UI panels are open. Update must
 * be called every frame; it drives an hourly refresh check, a queue that shows attack broadcasts
 * one at a time, and a one-second countdown to when the boss can next be attacked. Init must run
 * before any reward check, because it allocates the claimed-reward lists.
 */
using System;
using System.Collections.Generic;

internal static class AnimalsWorldBossManage
{
	internal static List<The_MBossInfo> m_upinfolist = new List<The_MBossInfo>();

	internal static List<The_MBossMyInfo> m_myinfolist = new List<The_MBossMyInfo>();

	internal static List<The_MBossMyInfoEx> m_myinfoexlist = new List<The_MBossMyInfoEx>();

	internal static float m_addTime = 0f;

	internal static int m_LastServerTime = 0;

	internal static List<WorldBossAwardsEXInfo> m_WorldBossAwardsEXInfo = new List<WorldBossAwardsEXInfo>();

	/// <summary>
	/// Two claimed-reward id lists. Slot 0 mirrors RoleInfo.m_boss_ryrewards and slot 1 mirrors
	/// RoleInfo.m_boss_jsrewards. The slots stay null until Init fills them.
	/// </summary>
	internal static List<byte>[] m_GetAwards = new List<byte>[2];

	internal static List<WorldBossAwardsInfo> m_WorldBossAwardsInfo = new List<WorldBossAwardsInfo>();

	internal static int[] m_EBuy_AttckWorldBoss = new int[] {
	20 , 20 , 30 , 30 , 30 , 30 , 50 , 50 , 50 , 50 , 50 , 50 , 80 , 80 , 80 , 80 , 80 , 80 , 80 , 120 , 120 , 120 , 120 , 120 , 120 , 120 , 120 , 120 , 120 , 150 , 150 , 150 , 150 , 150 , 150 , 150
	};

	/// <summary>
	/// FIFO queue of pending broadcast tips. ShowBossBroadcastTips adds to it and
	/// ShowAttckWorldBossTips drains it.
	/// </summary>
	internal static List<TipsInfo> m_AttckWorldBossTipsManageData = new List<TipsInfo>();

	/// <summary>
	/// Gap, in seconds, left before the next queued tip may be shown.
	/// </summary>
	internal static float m_AttckWorldBvossWaittingTime = 0f;

	internal static bool m_isWorldBossRed = false;

	/// <summary>
	/// Whole seconds until the boss can be attacked. A positive value blocks getAttckBoss.
	/// </summary>
	internal static int m_leftRefreshBossTime = 0;

	/// <summary>
	/// Fractional seconds gathered toward the next one-second tick of m_leftRefreshBossTime.
	/// </summary>
	internal static float m_leftTimeAdd = 0f;

	/// <summary>
	/// Resets the cached lists and records the current server hour. It allocates both m_GetAwards
	/// slots before RefreshHaveGetAward copies into them, so the order of these steps matters.
	/// </summary>
	internal static void Init()
	{
		AnimalsWorldBossManage.m_upinfolist.Clear();
		AnimalsWorldBossManage.m_myinfolist.Clear();
		AnimalsWorldBossManage.m_myinfoexlist.Clear();
		AnimalsWorldBossManage.m_addTime = 0f;
		AnimalsWorldBossManage.m_LastServerTime = RoleInfo.getServerDateTimeNow().Hour;
		AnimalsWorldBossManage.m_GetAwards[0] = new List<byte>();
		AnimalsWorldBossManage.m_GetAwards[1] = new List<byte>();
		Network.Register(5902, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.OnUpdateWorldBossInfo));
		Network.Register(5915, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.OnUpdateBossRankInfo));
		Network.Register(5904, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.OnUpdateSelectZhenYingInfo));
		Network.Register(5919, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.OnUpdateWorldBossAwardsInfo));
		Network.Register(5921, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.OnUpdateZhenYingTop5Info));
		Network.Register(5913, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.onUpdateZhanBaoData));
		Network.Register(5917, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.onUpdateAttckTimesData));
		Network.Register(5908, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.onUpdateAttckBoss));
		Network.Register(5909, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.onUpdateBroadcast));
		Network.Register(5910, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.updateBossMyInfoEx));
		Network.Register(5922, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.updateBossNewRound));
		Network.Register(5906, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.updateBossRedPointer));
		Network.Register(5905, new Network.NetworkMessageCallBack(AnimalsWorldBossManage.updateBossRelive));
		AnimalsWorldBossManage.getWorldBossAwardsConfig();
		AnimalsWorldBossManage.RefreshHaveGetAward();
	}

	/// <summary>
	/// Rebuilds both reward tables from scratch, so calling this again does not duplicate entries.
	/// </summary>
	internal static void getWorldBossAwardsConfig()
	{
		AnimalsWorldBossManage.m_WorldBossAwardsEXInfo.Clear();
		AnimalsWorldBossManage.m_WorldBossAwardsInfo.Clear();
		CSVReader cSVReader = new CSVReader("config/MBossReward.csv");
		while (cSVReader.NextLine())
		{
			WorldBossAwardsInfo worldBossAwardsInfo = new WorldBossAwardsInfo();
			// Each MBossReward.csv row is read in column order: id, then three item strings.
			worldBossAwardsInfo.m_id = cSVReader.NextUInt();
			worldBossAwardsInfo.m_rongYuAwardsItem = cSVReader.NextString();
			worldBossAwardsInfo.m_shangHaiAwardsItem = cSVReader.NextString();
			worldBossAwardsInfo.m_gongHuiAwardsItem = cSVReader.NextString();
			AnimalsWorldBossManage.m_WorldBossAwardsInfo.Add(worldBossAwardsInfo);
		}
		cSVReader = new CSVReader("config/MBossRewardEx.csv");
		while (cSVReader.NextLine())
		{
			WorldBossAwardsEXInfo worldBossAwardsEXInfo = new WorldBossAwardsEXInfo();
			// Each MBossRewardEx.csv row is read as id, need0, award0, need1, award1. These fill
			// slots 0 and 1, which checkCanGet selects by reward type.
			worldBossAwardsEXInfo.m_id = cSVReader.NextUInt();
			worldBossAwardsEXInfo.m_awardNeed[0] = cSVReader.NextUInt();
			worldBossAwardsEXInfo.m_award[0] = cSVReader.NextString();
			worldBossAwardsEXInfo.m_awardNeed[1] = cSVReader.NextUInt();
			worldBossAwardsEXInfo.m_award[1] = cSVReader.NextString();
			AnimalsWorldBossManage.m_WorldBossAwardsEXInfo.Add(worldBossAwardsEXInfo);
		}
	}

	/// <summary>
	/// Replaces both local claimed lists with the ids currently held in RoleInfo.
	/// OnUpdateWorldBossAwardsInfo calls this after adding a newly claimed id.
	/// </summary>
	internal static void RefreshHaveGetAward()
	{
		AnimalsWorldBossManage.m_GetAwards[0].Clear();
		AnimalsWorldBossManage.m_GetAwards[1].Clear();
		AnimalsWorldBossManage.m_GetAwards[0].AddRange(RoleInfo.m_boss_ryrewards);
		AnimalsWorldBossManage.m_GetAwards[1].AddRange(RoleInfo.m_boss_jsrewards);
	}

	internal static void Update()
	{
		AnimalsWorldBossManage.TimeCalculate();
		AnimalsWorldBossManage.ShowAttckWorldBossTips();
		AnimalsWorldBossManage.RefreshWorldBoss();
	}

	/// <summary>
	/// Counts m_leftRefreshBossTime down by one per real second. For example, frames adding up to
	/// 1.3 s give one tick and carry 0.3 s. The UI only gets the new value while the countdown is
	/// still running.
	/// </summary>
	private static void RefreshWorldBoss()
	{
		AnimalsWorldBossManage.m_leftTimeAdd += GameRoot.m_fTimeSinceLastFrame;
		if (AnimalsWorldBossManage.m_leftTimeAdd >= 1f)
		{
			AnimalsWorldBossManage.m_leftTimeAdd -= 1f;
			if (AnimalsWorldBossManage.m_leftRefreshBossTime > 0)
			{
				AnimalsWorldBossManage.m_leftRefreshBossTime--;
				if (AnimalsWorldBossManage.m_leftRefreshBossTime <= 0)
				{
					AnimalsWorldBossManage.m_leftRefreshBossTime = 0;
				}
				if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
				{
					IGameUI<UIAnimalsWorldBoss>.Instance(false).updateBossLeftTimeInfo(AnimalsWorldBossManage.m_leftRefreshBossTime);
				}
			}
		}
	}

	/// <summary>
	/// Shows at most one queued tip every 0.06 s, and only while the world boss panel is open.
	/// </summary>
	private static void ShowAttckWorldBossTips()
	{
		if (IGameUI<UIAnimalsWorldBoss>.Instance(false) == null)
		{
			return;
		}
		if (AnimalsWorldBossManage.m_AttckWorldBvossWaittingTime > 0f)
		{
			AnimalsWorldBossManage.m_AttckWorldBvossWaittingTime -= GameRoot.m_fTimeSinceLastFrame;
			if (AnimalsWorldBossManage.m_AttckWorldBvossWaittingTime <= 0f)
			{
				AnimalsWorldBossManage.m_AttckWorldBvossWaittingTime = 0f;
			}
		}
		else
		{
			// Tips wait until no loading screen is up, the current map is 120 or 110, and the
			// queue is not empty.
			if (IGameUI<UILoading>.Instance(false) == null && (SceneManager.CurrentMap() == 120u || SceneManager.CurrentMap() == 110u) && AnimalsWorldBossManage.m_AttckWorldBossTipsManageData.Count > 0)
			{
				// Holds the queue back while the message panel's m_idx is 5 or more. Nothing is
				// dequeued in that case.
				if (IGameUI<UITipsWorldBossMessage>.Instance(false) != null && IGameUI<UITipsWorldBossMessage>.Instance(false).m_idx >= 5)
				{
					return;
				}
				// The timer is armed before the tip is shown and removed, so the next frame starts
				// the 0.06 s gap.
				AnimalsWorldBossManage.m_AttckWorldBvossWaittingTime = 0.06f;
				IGameUI<UITipsWorldBossMessage>.Instance(true).ShowTips(AnimalsWorldBossManage.m_AttckWorldBossTipsManageData[0].m_Content);
				AnimalsWorldBossManage.m_AttckWorldBossTipsManageData.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Checks the server clock once per accumulated second. It refreshes the open panel only when
	/// the hour has moved above the stored one; for example, stored 14 and now 15 refreshes and
	/// then stores 15.
	/// </summary>
	internal static void TimeCalculate()
	{
		AnimalsWorldBossManage.m_addTime += GameRoot.m_fTimeSinceLastFrame;
		if (AnimalsWorldBossManage.m_addTime >= 1f)
		{
			AnimalsWorldBossManage.m_addTime -= 1f;
			if (RoleInfo.getServerDateTimeNow().Hour > AnimalsWorldBossManage.m_LastServerTime)
			{
				AnimalsWorldBossManage.m_LastServerTime = RoleInfo.getServerDateTimeNow().Hour;
				if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
				{
					IGameUI<UIAnimalsWorldBoss>.Instance(false).RefreshLeftTime();
				}
			}
		}
	}

	/// <summary>
	/// Attacks left = 10 + (server hour − 12) + bought − used. For example, at 15:00 with 2 bought
	/// and 4 used: 10 + 3 + 2 − 4 = 11. Before noon the hour term is negative, so at 09:00 it
	/// subtracts 3. With no my-info entry, bought and used both count as 0.
	/// </summary>
	internal static int CalculateAttckTimes()
	{
		DateTime dateTime = RoleInfo.getServerDateTimeNow();
		int hoursPastNoon = dateTime.Hour - 12;
		int boughtTimes = (AnimalsWorldBossManage.m_myinfolist.Count <= 0) ? 0 : (AnimalsWorldBossManage.m_myinfolist[0].buytimes);
		int totalTimes = 10 + hoursPastNoon + boughtTimes;
		int usedTimes = (AnimalsWorldBossManage.m_myinfolist.Count <= 0) ? 0 : (AnimalsWorldBossManage.m_myinfolist[0].atktimes);
		return totalTimes - usedTimes;
	}

	internal static void getWorldBossInfo()
	{
		CS_MBossGetInfo packet = new CS_MBossGetInfo();
		Network.Send(packet);
	}

	internal static void OnUpdateWorldBossInfo(GaldevioPacket p)
	{
		// err of zero or less is taken as success. Only then are all three cached lists replaced
		// by the packet's lists.
		SC_MBossGetInfoRet sC_MBossGetInfoRet = new SC_MBossGetInfoRet(p);
		if (sC_MBossGetInfoRet != null && sC_MBossGetInfoRet.err <= 0)
		{
			AnimalsWorldBossManage.m_upinfolist.Clear();
			AnimalsWorldBossManage.m_myinfolist.Clear();
			AnimalsWorldBossManage.m_myinfoexlist.Clear();
			AnimalsWorldBossManage.m_upinfolist = sC_MBossGetInfoRet.upinfolist;
			AnimalsWorldBossManage.m_myinfolist = sC_MBossGetInfoRet.myinfolist;
			AnimalsWorldBossManage.m_myinfoexlist = sC_MBossGetInfoRet.myinfoexlist;
		}
		// A non-empty boss list sets the attack countdown. If canatktime is still ahead of server
		// time, the countdown becomes the difference in seconds, and m_leftTimeAdd is reset so the
		// first tick takes a full second. Otherwise the countdown is 0.
		if (sC_MBossGetInfoRet.upinfolist.Count > 0)
		{
			AnimalsWorldBossManage.m_upinfolist = sC_MBossGetInfoRet.upinfolist;
			AnimalsWorldBossManage.m_leftRefreshBossTime = 0;
			if ((long)RoleInfo.getServerTimeNow() < (long)((ulong)sC_MBossGetInfoRet.upinfolist[0].canatktime))
			{
				AnimalsWorldBossManage.m_leftTimeAdd = 0f;
				AnimalsWorldBossManage.m_leftRefreshBossTime = (int)((long)((ulong)sC_MBossGetInfoRet.upinfolist[0].canatktime) - (long)RoleInfo.getServerTimeNow());
			}
			if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBoss>.Instance(false).getBossWorldInfoToUpdate();
			}
		}
	}

	/// <summary>
	/// Both arguments are narrowed to a byte for the request. zy defaults to 0.
	/// </summary>
	internal static void getBossRankInfo(uint type, int zy = 0)
	{
		CS_MBossGetRank packet = new CS_MBossGetRank
		{
			ranktype = (byte)type,
			zy = (byte)zy
		};
		Network.Send(packet);
	}

	/// <summary>
	/// The same rank reply goes to the main boss panel and to the rank panel, to whichever of them
	/// is open.
	/// </summary>
	internal static void OnUpdateBossRankInfo(GaldevioPacket p)
	{
		SC_MBossGetRankRet sC_MBossGetRankRet = new SC_MBossGetRankRet(p);
		if (sC_MBossGetRankRet != null)
		{
			if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBoss>.Instance(false).getRankFirstInfo(sC_MBossGetRankRet);
			}
			if (IGameUI<UIAnimalsWorldBossRank>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBossRank>.Instance(false).getRankInfo(sC_MBossGetRankRet);
			}
		}
	}

	/// <summary>
	/// The request sends the zero-based UI choice plus one.
	/// </summary>
	internal static void SelectWorldBossZhenYing(int selectType)
	{
		CS_MBossSelectZy packet = new CS_MBossSelectZy
		{
			zy = (byte)(selectType + 1)
		};
		Network.Send(packet);
	}

	/// <summary>
	/// Closes the selection panel, stores the faction the server returned in the cached my-info
	/// entry when one exists, and then asks for the top-5 list for the refreshed view.
	/// </summary>
	internal static void OnUpdateSelectZhenYingInfo(GaldevioPacket p)
	{
		SC_MBossSelectZyRet sC_MBossSelectZyRet = new SC_MBossSelectZyRet(p);
		if (sC_MBossSelectZyRet != null)
		{
			if (IGameUI<UIAnimalsWorldBossSelectZhenYing>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBossSelectZhenYing>.Instance(false).DestroyController();
			}
			if (AnimalsWorldBossManage.m_myinfolist.Count > 0)
			{
				AnimalsWorldBossManage.m_myinfolist[0].selectzy = sC_MBossSelectZyRet.zy;
			}
			AnimalsWorldBossManage.getZhenYingTop5();
		}
	}

	/// <summary>
	/// The reward type goes out as type + 1. The reply's type 1 therefore matches local slot 0
	/// (honor list), and type 2 matches slot 1.
	/// </summary>
	internal static void getWorldBossAwards(uint type, uint defineid)
	{
		CS_MBossGetRewards packet = new CS_MBossGetRewards
		{
			type = (byte)(type + 1u),
			defineid = defineid
		};
		Network.Send(packet);
	}

	/// <summary>
	/// Records the claimed id in RoleInfo's list for that type, narrowed to a byte, and then
	/// re-mirrors it into m_GetAwards. This keeps checkCanGet from offering the same reward again.
	/// </summary>
	internal static void OnUpdateWorldBossAwardsInfo(GaldevioPacket p)
	{
		SC_MBossGetRewardsRet sC_MBossGetRewardsRet = new SC_MBossGetRewardsRet(p);
		if (sC_MBossGetRewardsRet != null)
		{
			if (sC_MBossGetRewardsRet.type == 1)
			{
				RoleInfo.m_boss_ryrewards.Add((byte)sC_MBossGetRewardsRet.defineid);
			}
			else if (sC_MBossGetRewardsRet.type == 2)
			{
				RoleInfo.m_boss_jsrewards.Add((byte)sC_MBossGetRewardsRet.defineid);
			}
			AnimalsWorldBossManage.RefreshHaveGetAward();
			if (IGameUI<UIAnimalsWorldBossAwards>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBossAwards>.Instance(false).getWorldBossAwards(sC_MBossGetRewardsRet);
			}
		}
	}

	internal static void getZhenYingTop5()
	{
		CS_MBossGetTop5 packet = new CS_MBossGetTop5();
		Network.Send(packet);
	}

	internal static void OnUpdateZhenYingTop5Info(GaldevioPacket p)
	{
		SC_MBossGetTop5Ret sC_MBossGetTop5Ret = new SC_MBossGetTop5Ret(p);
		if (sC_MBossGetTop5Ret != null)
		{
			if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBoss>.Instance(false).RefreshTop5(sC_MBossGetTop5Ret);
			}
		}
	}

	internal static void getZhanBaoData()
	{
		CS_MBossGetLogs packet = new CS_MBossGetLogs();
		Network.Send(packet);
	}

	private static void onUpdateZhanBaoData(GaldevioPacket p)
	{
		SC_MBossGetLogsRet sC_MBossGetLogsRet = new SC_MBossGetLogsRet(p);
		if (sC_MBossGetLogsRet != null && IGameUI<UiAnimalsWorldBossZhanBao>.Instance(false) != null)
		{
			IGameUI<UiAnimalsWorldBossZhanBao>.Instance(false).ShowData(sC_MBossGetLogsRet);
		}
	}

	/// <summary>
	/// useunbind and buycount go to the server unchanged. The result is shown only if the main boss
	/// panel is open.
	/// </summary>
	internal static void getAttckTimesData(uint useunbind, uint buycount)
	{
		CS_MBossBuyTimes packet = new CS_MBossBuyTimes
		{
			useunbind = useunbind,
			buycount = buycount
		};
		Network.Send(packet);
	}

	private static void onUpdateAttckTimesData(GaldevioPacket p)
	{
		SC_MBossBuyTimesRet sC_MBossBuyTimesRet = new SC_MBossBuyTimesRet(p);
		// The purchase panel is closed only when the main panel also exists. Otherwise the reply
		// is dropped.
		if (sC_MBossBuyTimesRet != null && IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
		{
			if (IGameUI<UIAllBuyAttckTimes>.Instance(false) != null)
			{
				IGameUI<UIAllBuyAttckTimes>.Instance(false).DestroyController();
			}
			IGameUI<UIAnimalsWorldBoss>.Instance(false).ShowAttckTimesData(sC_MBossBuyTimesRet);
		}
	}

	/// <summary>
	/// Requires m_upinfolist to hold at least one entry. A dead boss (curhp 0) or a running
	/// countdown shows a tip and sends nothing.
	/// </summary>
	internal static void getAttckBoss()
	{
		if (AnimalsWorldBossManage.m_upinfolist[0].curhp == 0u)
		{
			TipsManage.ShowTips(StringManager.GetString("WORLDBOSS_30"), 2f, false);
			return;
		}
		if (AnimalsWorldBossManage.m_leftRefreshBossTime > 0)
		{
			TipsManage.ShowTips(StringManager.GetString("WORLDBOSS_31"), 2f, false);
			return;
		}
		CS_MBossQuestPk packet = new CS_MBossQuestPk();
		Network.Send(packet);
	}

	/// <summary>
	/// While a replay runs, the raw packet is queued in BattleManager.m_ListMessage instead of
	/// being parsed here.
	/// </summary>
	private static void onUpdateAttckBoss(GaldevioPacket p)
	{
		if (AIReplayManager.m_bReplaying)
		{
			BattleManager.m_ListMessage.Add(p);
			return;
		}
		SC_MBossQuestPkRet sC_MBossQuestPkRet = new SC_MBossQuestPkRet(p);
		if (sC_MBossQuestPkRet != null && sC_MBossQuestPkRet.err == 0)
		{
			IGameUI<AnimalsWorldBossBattleWin>.Instance(true).ShowAnimalsWorldBossResult(sC_MBossQuestPkRet);
		}
		else if (sC_MBossQuestPkRet != null && sC_MBossQuestPkRet.err > 0)
		{
			// The tip's string key is built by appending the error number, for example
			// WORLDBOSS_ATTCKERROR_3.
			TipsManage.ShowTips(StringManager.GetString("WORLDBOSS_ATTCKERROR_" + sC_MBossQuestPkRet.err), 2f, false);
		}
	}

	private static void onUpdateBroadcast(GaldevioPacket p)
	{
		SC_MBossBroadcast sC_MBossBroadcast = new SC_MBossBroadcast(p);
		if (sC_MBossBroadcast != null)
		{
			if (AnimalsWorldBossManage.m_upinfolist.Count > 0)
			{
				The_MBossInfo the_MBossInfo = AnimalsWorldBossManage.m_upinfolist[0];
				// Damage is subtracted from the locally cached HP without waiting for a server
				// refresh. curhp is compared with 0u elsewhere, so it is unsigned and a hit larger
				// than the remaining HP leaves it at zero.
				if (sC_MBossBroadcast.hurtvalue >= the_MBossInfo.curhp)
				{
					the_MBossInfo.curhp = 0u;
				}
				else
				{
					the_MBossInfo.curhp -= sC_MBossBroadcast.hurtvalue;
				}
				if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
				{
					IGameUI<UIAnimalsWorldBoss>.Instance(false).updateBossInfo();
				}
			}
			// The tip text puts the attacker's name and damage into the WORLDBOSS_29 format
			// string.
			string strTips = string.Format(StringManager.GetString("WORLDBOSS_29"), sC_MBossBroadcast.playername, sC_MBossBroadcast.hurtvalue);
			AnimalsWorldBossManage.ShowBossBroadcastTips(strTips, 2f);
		}
	}

	/// <summary>
	/// Adds a tip to the queue unless the same text is already shown or already waiting, so
	/// repeated broadcasts are dropped. The sound plays only when a tip is actually queued. Nothing
	/// is queued unless the main panel is open.
	/// </summary>
	private static void ShowBossBroadcastTips(string strTips, float fTime = 2f)
	{
		if (IGameUI<UIAnimalsWorldBoss>.Instance(false) == null)
		{
			return;
		}
		if (IGameUI<UITipsWorldBossMessage>.Instance(false) != null)
		{
			List<string> showString = IGameUI<UITipsWorldBossMessage>.Instance(false).m_showString;
			for (int i = 0; i < showString.Count; i++)
			{
				if (showString[i] == strTips)
				{
					return;
				}
			}
		}
		for (int i = 0; i < AnimalsWorldBossManage.m_AttckWorldBossTipsManageData.Count; i++)
		{
			if (AnimalsWorldBossManage.m_AttckWorldBossTipsManageData[i].m_Content == strTips)
			{
				return;
			}
		}
		AudioManager.Play("audio/anchu_anjiancuowu.wav.audio", false);
		TipsInfo item = new TipsInfo
		{
			m_channel = 6,
			m_Content = strTips,
			m_showTime = fTime
		};
		AnimalsWorldBossManage.m_AttckWorldBossTipsManageData.Add(item);
	}

	/// <summary>
	/// Replaces the extended my-info list as a whole with the packet's list.
	/// </summary>
	private static void updateBossMyInfoEx(GaldevioPacket p)
	{
		SC_MBossMyInfoEx sC_MBossMyInfoEx = new SC_MBossMyInfoEx(p);
		if (sC_MBossMyInfoEx != null)
		{
			AnimalsWorldBossManage.m_myinfoexlist = sC_MBossMyInfoEx.myinfoexlist;
			if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBoss>.Instance(false).updateBossMyInfoEx();
			}
		}
	}

	internal static void updateBossNewRound(GaldevioPacket p)
	{
		SC_MBossNewRound sC_MBossNewRound = new SC_MBossNewRound(p);
		if (sC_MBossNewRound != null)
		{
		}
	}

	/// <summary>
	/// Only red-pointer type 2 sets the world boss flag. Nothing in this class clears it.
	/// </summary>
	internal static void updateBossRedPointer(GaldevioPacket p)
	{
		SC_MBossRedPointer sC_MBossRedPointer = new SC_MBossRedPointer(p);
		if (sC_MBossRedPointer != null && sC_MBossRedPointer.type == 2)
		{
			AnimalsWorldBossManage.m_isWorldBossRed = true;
			if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
			{
				IGameUI<UIAnimalsInComing>.Instance(false).ShowWorldBossRed();
			}
		}
	}

	/// <summary>
	/// Same countdown rule as OnUpdateWorldBossInfo, but it applies only when the packet carries at
	/// least one boss entry.
	/// </summary>
	internal static void updateBossRelive(GaldevioPacket p)
	{
		SC_MBossRelive sC_MBossRelive = new SC_MBossRelive(p);
		if (sC_MBossRelive != null && sC_MBossRelive.upinfolist.Count > 0)
		{
			AnimalsWorldBossManage.m_upinfolist = sC_MBossRelive.upinfolist;
			AnimalsWorldBossManage.m_leftRefreshBossTime = 0;
			if ((long)RoleInfo.getServerTimeNow() < (long)((ulong)sC_MBossRelive.upinfolist[0].canatktime))
			{
				AnimalsWorldBossManage.m_leftTimeAdd = 0f;
				AnimalsWorldBossManage.m_leftRefreshBossTime = (int)((long)((ulong)sC_MBossRelive.upinfolist[0].canatktime) - (long)RoleInfo.getServerTimeNow());
			}
			if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
			{
				IGameUI<UIAnimalsWorldBoss>.Instance(false).updateBossInfo();
			}
		}
	}

	/// <summary>
	/// Returns true when some configured reward of this type has a non-empty item string, a
	/// non-zero requirement, no claimed record, and a requirement already reached. The enum's
	/// numeric value indexes m_awardNeed, m_award and m_GetAwards. Type 2 always gives false.
	/// </summary>
	private static bool checkCanGet(WORLDBOSSAWARD_TYPE award_type)
	{
		if (award_type == WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_2)
		{
			return false;
		}
		uint typeIndex = (uint)award_type;
		uint progress = 0u;
		if (award_type == WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_0)
		{
			// Type 0 measures progress by ryvalue from the first extended my-info entry. That
			// needs m_myinfoexlist to be non-empty.
			progress = AnimalsWorldBossManage.m_myinfoexlist[0].ryvalue;
		}
		else if (AnimalsWorldBossManage.m_upinfolist[0].level != 0u)
		{
			// Other types measure progress by boss level − 1, so level 5 counts as 4. Level 0 is
			// handled separately to avoid unsigned wraparound.
			progress = AnimalsWorldBossManage.m_upinfolist[0].level - 1u;
		}
		else
		{
			progress = 0u;
		}
		for (int i = 0; i < AnimalsWorldBossManage.m_WorldBossAwardsEXInfo.Count; i++)
		{
			WorldBossAwardsEXInfo worldBossAwardsEXInfo = AnimalsWorldBossManage.m_WorldBossAwardsEXInfo[i];
			if (worldBossAwardsEXInfo != null && worldBossAwardsEXInfo.m_award[(int)typeIndex].Length > 0 && worldBossAwardsEXInfo.m_awardNeed[(int)typeIndex] != 0u)
			{
				// Any non-zero value means "not yet claimed". A match in the claimed list sets it
				// to 0. For example, progress 4, a requirement of 3 and an unclaimed id give true.
				uint unclaimed = 1000u;
				for (int j = 0; j < AnimalsWorldBossManage.m_GetAwards[(int)typeIndex].Count; j++)
				{
					if (worldBossAwardsEXInfo.m_id == AnimalsWorldBossManage.m_GetAwards[(int)typeIndex][j])
					{
						unclaimed = 0u;
						break;
					}
				}
				if (unclaimed != 0u && progress >= worldBossAwardsEXInfo.m_awardNeed[(int)typeIndex])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks type 0 first and checks type 1 only if type 0 has nothing to claim.
	/// </summary>
	internal static bool JudgeAwardRed()
	{
		bool canGet = AnimalsWorldBossManage.checkCanGet(WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_0);
		if (!canGet)
		{
			canGet = AnimalsWorldBossManage.checkCanGet(WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_1);
		}
		return canGet;
	}
}
