/*
 * Loads the foe invasion table once in Init and keeps the foe list from the latest FOEINVASIONDATA
 * message, sorted by foe id. A CHALLENGEFOERET reply raises the challenge count of a beaten foe
 * and opens the win screen with that foe's configured name, or opens the loss screen. The reply
 * handler reads both lists, so Init and the first foe list must come before it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds foe invasion config and the latest foe list sent by the server.
/// </summary>
static class WaidiruqinManage
{
	/// <summary>
	/// Replaced wholesale by each FOEINVASIONDATA message and null until the first one arrives.
	/// </summary>
	public static List<DupFoeInfo> m_FoeInfoData = null;

	static public List<WaidiConfig> m_listWaidiConfig = null;

	public class WaidiConfig
	{
		public uint m_defineid;
		public string m_name;
		public uint m_color;
		public uint m_tili;
		public string m_award;
		public string m_word;
		public uint m_partnerId;
	}

	public static bool m_stageBool = false;

	public static void Init()
	{
		Network.Register((int)MessageID.FOEINVASIONDATA, onUpdateWaidiInfo);
		Network.Register((int)MessageID.CHALLENGEFOERET, OnWaidiFightResult);

		// Columns are read in this order: define id, name, color, m_tili, award, m_word, partner
		// id.
		CSVReader tableConfig = new CSVReader("config/foeinvasion.csv");
		m_listWaidiConfig = new List<WaidiConfig>();
		while (tableConfig.NextLine())
		{
			WaidiConfig data = new WaidiConfig();
			data.m_defineid = tableConfig.NextUInt();
			data.m_name = tableConfig.NextString();
			data.m_color = tableConfig.NextUInt();
			data.m_tili = tableConfig.NextUInt();
			data.m_award = tableConfig.NextString();
			data.m_word = tableConfig.NextString();
			data.m_partnerId = tableConfig.NextUInt();
			m_listWaidiConfig.Add(data);
		}
	}

	static public void Clear()
	{
	}

	public static void OnUpdate()
	{
	}

	public static void onUpdateWaidiInfo(GaldevioPacket p)
	{
		Debug.Log("onUpdateWaidiInfo");
		SC_FoeInvasionData msg = new SC_FoeInvasionData(p);
		if (msg != null)
		{
			m_FoeInfoData = msg.FoeInfoData;
			// Sorts by FoeID ascending. The sort is unstable, so equal ids have no defined
			// order.
			m_FoeInfoData.Sort((DupFoeInfo a, DupFoeInfo b) =>
			   {
				   // small at first order
					  if (a.FoeID < b.FoeID)
						  return -1;
					  else if (a.FoeID > b.FoeID)
						  return 1;
					  else
						  return 0;
			   }
			);
		}
	}

	public static void OnWaidiFightResult(GaldevioPacket p)
	{
		Debug.Log("OnWaidiFightResult");
		SC_ChallengeFoeRet msg = new SC_ChallengeFoeRet(p);
		if (msg != null)
		{
			// update data
			for (int i = 0; i < m_FoeInfoData.Count; i++)
			{
				// Only a win raises ChallengeTime, and only on the first foe with the matching id.
				if (m_FoeInfoData[i].FoeID == msg.FoeID && msg.WinFlag)
				{
					m_FoeInfoData[i].ChallengeTime++;
					break;
				}
			}

			if (msg.WinFlag)
			{
				string searchName = null;
				// searchName stays null when no config row has this FoeID, and it is passed to the
				// win screen as is.
				for(int i = 0 ; i < m_listWaidiConfig.Count ; i++)
				{
					if (msg.FoeID == m_listWaidiConfig[i].m_defineid)
					{
						searchName = m_listWaidiConfig[i].m_name;
						break;
					}
				}
				IGameUI<BattleWinDuplicate>.Instance(true).ShowBattleResult(null, 0, msg.Exp, msg.Coins, msg.Items, Duplicate.NodeType.Waidiruqin, msg.FacSkillAddExp, searchName);
			}
			else
			{
				IGameUI<BattleAllLose>.Instance(true).ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_2);
			}
		}
	}

	/// <summary>
	/// Formats seconds as "00:mm:ss" with the hour field fixed. Example: 3725 gives "00:02:05";
	/// whole hours are dropped.
	/// </summary>
	static public string GetOnlineStringByNum(int timeNum)
	{
		//1分钟 = 60s 
		//1小时 = 60分钟
		string str = "";
		int minNum = timeNum % (60 * 60) / 60;
		int secNum = timeNum % 60;
		string min = minNum.ToString() + ":";
		string sec = secNum.ToString();
		if (minNum < 10)
		{
			min = "0" + minNum.ToString() + ":";
		}
		if (secNum < 10)
		{
			sec = "0" + secNum.ToString();
		}
		str = "00:" + min + sec;
		return str;
	}
}
