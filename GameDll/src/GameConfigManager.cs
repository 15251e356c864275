/*
 * Loads static lookup tables from CSV files under config/ and offers lookups over them. Each
 * class's Init must run before its getters, because the getters read the static collections that
 * Init fills; VipLevel.Init also sets RoleInfo.m_Vip to the first row. The reader hands out
 * columns strictly in sequence, so every NextX call must match the file's column order. ZhanBu,
 * GaiZhao and BiographyConfig append to lists that Init never clears, while DressZhuHe and
 * SkillConfig replace their lists. Most lookups are linear scans that return the first match or
 * null; skill descriptions and partner growth are hashed instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class ZhanBu
{
	internal class ZhanBuItem
	{
		public uint m_nDefineID;

		public uint m_nItemID;

		public uint m_nItemNum;
	}

	internal class ZhanBuExchange
	{
		public uint m_nDefineID;

		public uint m_nCampType;

		public uint[] m_nItemList;
	}

	/// <summary>
	/// Filled from zhenyingzb.csv; duplicate IDs are kept, and GetZhanBuItem returns the earliest
	/// one.
	/// </summary>
	internal static List<ZhanBuItem> m_ZhanBuItemList = new List<ZhanBuItem>();

	internal static List<ZhanBuExchange> m_ZhanBuExchangeList = new List<ZhanBuExchange>();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/zhenyingzb.csv");
		while (cSVReader.NextLine())
		{
			uint itemDefineId = cSVReader.NextUInt();
			// A first column of 0 skips the row before any further columns are read.
			if (itemDefineId != 0)
			{
				ZhanBuItem zhanBuItem = new ZhanBuItem();
				zhanBuItem.m_nDefineID = itemDefineId;
				zhanBuItem.m_nItemID = cSVReader.NextUInt();
				zhanBuItem.m_nItemNum = cSVReader.NextUInt();
				m_ZhanBuItemList.Add(zhanBuItem);
			}
		}
		cSVReader = new CSVReader("config/zhenyingzbexchange.csv");
		while (cSVReader.NextLine())
		{
			uint exchangeDefineId = cSVReader.NextUInt();
			if (exchangeDefineId != 0)
			{
				ZhanBuExchange zhanBuExchange = new ZhanBuExchange();
				zhanBuExchange.m_nDefineID = exchangeDefineId;
				zhanBuExchange.m_nCampType = cSVReader.NextUInt();
				// One column yields the whole array through NextUIntArray.
				zhanBuExchange.m_nItemList = cSVReader.NextUIntArray();
				m_ZhanBuExchangeList.Add(zhanBuExchange);
			}
		}
	}

	/// <summary>
	/// uID is an int compared with a uint field, so C# compares them as long values; a negative uID
	/// never matches and the method returns null.
	/// </summary>
	internal static ZhanBuItem GetZhanBuItem(int uID)
	{
		for (int i = 0; i < m_ZhanBuItemList.Count; i++)
		{
			if (m_ZhanBuItemList[i].m_nDefineID == uID)
			{
				return m_ZhanBuItemList[i];
			}
		}
		return null;
	}

	internal static ZhanBuExchange GetZhanBuExchange(int uID)
	{
		for (int i = 0; i < m_ZhanBuExchangeList.Count; i++)
		{
			if (m_ZhanBuExchangeList[i].m_nDefineID == uID)
			{
				return m_ZhanBuExchangeList[i];
			}
		}
		return null;
	}
}
internal static class VipLevel
{
	internal class Config
	{
		internal uint m_uLevel;

		internal uint m_uCoin;

		internal uint m_uVipenc;

		internal uint m_uPrice;

		internal uint m_uPriceOff;

		internal uint m_uStaminabuy;

		internal uint m_uZbqh;

		internal uint m_uJinglidan;

		internal uint m_uJlbb;

		internal uint m_uBind;

		internal uint m_uOrangeequip;

		internal uint m_uOrangefabao;

		internal uint m_uZhenya;

		internal uint m_uHdshop;

		internal uint m_uTqshop;

		internal uint m_uTumoling;

		internal uint m_uCapacity;

		internal uint m_uEcapacity;

		internal uint m_uCount;

		internal uint m_tequan_id;

		internal uint m_libao_id;

		internal uint m_fuben_id;

		internal string m_fuben_icon;

		internal string m_fuben_name;

		internal string m_vipheadbg;

		internal string m_otherheadbg;

		internal uint m_facbuyatk;

		internal uint m_mboss;

		internal uint m_slbuycount;

		internal uint m_uStarWarBuy;

		internal uint m_uRevengeBuy;

		internal uint m_uKFTimesBuy;

		internal uint m_uKFArenaTimesBuy;

		internal uint bindGatherTimes;

		internal uint m_anMoTimes;
	}

	/// <summary>
	/// Indexed by row position, not by m_uLevel: GetVipLevel(3) returns the fourth row, whatever
	/// its level column holds.
	/// </summary>
	internal static Config[] m_VipLevel;

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/viptimes.csv");
		List<Config> list = new List<Config>();
		// Every line becomes a row; unlike ZhanBu, there is no zero-ID filter.
		while (cSVReader.NextLine())
		{
			Config config = new Config();
			config.m_uLevel = cSVReader.NextUInt();
			// Discards the string column between the level and the coin columns.
			cSVReader.NextString();
			config.m_uCoin = cSVReader.NextUInt();
			config.m_uVipenc = cSVReader.NextUInt();
			config.m_uPrice = cSVReader.NextUInt();
			config.m_uPriceOff = cSVReader.NextUInt();
			config.m_tequan_id = cSVReader.NextUInt();
			config.m_libao_id = cSVReader.NextUInt();
			config.m_fuben_id = cSVReader.NextUInt();
			config.m_fuben_icon = cSVReader.NextString();
			config.m_fuben_name = cSVReader.NextString();
			config.m_vipheadbg = cSVReader.NextString();
			config.m_otherheadbg = cSVReader.NextString();
			config.m_uStaminabuy = cSVReader.NextUInt();
			config.m_uZbqh = cSVReader.NextUInt();
			config.m_uJinglidan = cSVReader.NextUInt();
			config.m_uJlbb = cSVReader.NextUInt();
			config.m_uBind = cSVReader.NextUInt();
			config.m_uOrangeequip = cSVReader.NextUInt();
			config.m_uOrangefabao = cSVReader.NextUInt();
			config.m_uZhenya = cSVReader.NextUInt();
			config.m_uHdshop = cSVReader.NextUInt();
			config.m_uTqshop = cSVReader.NextUInt();
			config.m_uTumoling = cSVReader.NextUInt();
			config.m_uCapacity = cSVReader.NextUInt();
			config.m_uEcapacity = cSVReader.NextUInt();
			config.m_facbuyatk = cSVReader.NextUInt();
			config.m_mboss = cSVReader.NextUInt();
			config.m_slbuycount = cSVReader.NextUInt();
			config.m_uStarWarBuy = cSVReader.NextUInt();
			config.m_uRevengeBuy = cSVReader.NextUInt();
			// The KF arena column comes before the KF times column in the file, which is the
			// reverse of the field declaration order.
			config.m_uKFArenaTimesBuy = cSVReader.NextUInt();
			config.m_uKFTimesBuy = cSVReader.NextUInt();
			config.bindGatherTimes = cSVReader.NextUInt();
			config.m_anMoTimes = cSVReader.NextUInt();
			list.Add(config);
		}
		m_VipLevel = list.ToArray();
		// Requires at least one row: with an empty file, index 0 throws.
		RoleInfo.m_Vip = m_VipLevel[0];
	}

	internal static Config GetVipLevel(uint uID)
	{
		// A uint cannot be negative, so only the upper bound needs checking.
		if (uID < m_VipLevel.Length)
		{
			return m_VipLevel[uID];
		}
		return null;
	}

	/// <summary>
	/// Returns 0 for unknown IDs and for a VIP level beyond the last row: the guard is
	/// vip &gt;= Length. For example, with 16 rows, VIP 16 gets 0.
	/// </summary>
	internal static uint getVipTimesById(uint vip, uint id)
	{
		uint result = 0u;
		if (vip >= m_VipLevel.Length)
		{
			return result;
		}
		uint itemId = id;
		// Each recognised id selects one column of that VIP row; for example, vip 2 with id 40002
		// returns m_VipLevel[2].m_uJinglidan.
		if (itemId == 40003)
		{
			result = m_VipLevel[vip].m_uStaminabuy;
		}
		else if (itemId == 40002)
		{
			result = m_VipLevel[vip].m_uJinglidan;
		}
		else if (itemId == 24531)
		{
			result = m_VipLevel[vip].m_uJlbb;
		}
		else if (itemId == 40013)
		{
			result = m_VipLevel[vip].m_uTumoling;
		}
		else if (itemId == 40064)
		{
			result = m_VipLevel[vip].m_uBind;
		}
		else if (itemId == 40018)
		{
			result = m_VipLevel[vip].m_uOrangeequip;
		}
		else if (itemId == 40019)
		{
			result = m_VipLevel[vip].m_uOrangefabao;
		}
		return result;
	}
}
internal static class SkillConfig
{
	/// <summary>
	/// Values are cast straight from result.csv numbers, so they must not be renumbered. Each Inc
	/// member equals its Dec counterpart plus 100 (DecAttack 5, IncAttack 105). The values 12, 13,
	/// 112 and 113 have no member.
	/// </summary>
	internal enum ResultType
	{
		None = 0,
		DecHP = 1,
		DecSP = 2,
		DecHPMax = 3,
		DecSPMax = 4,
		DecAttack = 5,
		DecDef = 6,
		DecMDef = 7,
		DecHit = 8,
		DecDodge = 9,
		DecCrtical = 10,
		DecResilience = 11,
		DecAddDamage = 14,
		DecSubDamage = 15,
		DecAddHurt = 16,
		DecSubHurt = 17,
		DecSpeed = 18,
		DecAddSP = 19,
		DecAddSkillHurt = 20,
		DecSubSkillHurt = 21,
		DecDamageShan = 22,
		DecDamageE = 23,
		DecDamageZhonli = 24,
		DecDamageShou = 25,
		DecRoundAddSP = 26,
		DecAddPVPHurt = 27,
		DecSubPVPHurt = 28,
		DecLL = 29,
		DecAddRecover = 30,
		IncHP = 101,
		IncSP = 102,
		IncHPMax = 103,
		IncSPMax = 104,
		IncAttack = 105,
		IncDef = 106,
		IncMDef = 107,
		IncHit = 108,
		IncDodge = 109,
		IncCrtical = 110,
		IncResilience = 111,
		IncAddDamage = 114,
		IncSubDamage = 115,
		IncAddHurt = 116,
		IncSubHurt = 117,
		IncSpeed = 118,
		IncAddSP = 119,
		IncAddSkillHurt = 120,
		IncSubSkillHurt = 121,
		IncDamageShan = 122,
		IncDamageE = 123,
		IncDamageZhonli = 124,
		IncDamageShou = 125,
		IncRoundAddSP = 126,
		IncAddPVPHurt = 127,
		IncSubPVPHurt = 128,
		IncLL = 129,
		IncAddRecover = 130,
		Chudian = 198,
		ZhuoShao = 199,
		Poison = 200,
		Invincible = 201,
		Reflex = 203,
		Freeze = 206,
		RemoveBuff = 207,
		AntiDot = 208,
		RemoveOneBuff = 209,
		DecHpDirect = 211,
		AttackDouble = 300,
		AttackStrike = 301,
		AttackRecoverHp = 302,
		BeAttackRecoverHp = 303,
		Shield = 304,
		ReboundAttack = 305,
		DestroyDef = 306,
		PassiveInvincible = 307,
		PassiveHit = 308,
		ReplayDodge = 1000,
		ReplayCri = 1001,
		ReplayQuSan = 1002,
		ReplayRound = 1004,
		ReplayGodModeByAtk = 1005,
		CriDouble = 1006,
		QLSkillcd = 1007
	}

	internal enum SkillTargetType
	{
		Enemy = 0,
		Team = 1
	}

	internal enum SkillType
	{
		Normal = 0,
		Property = 1,
		SP = 2,
		Team = 3,
		SP2 = 4
	}

	internal enum SkillTarget
	{
		STT_Self = 0,
		STT_Random = 1,
		STT_FrontOne = 2,
		STT_BackOne = 3,
		STT_FrontRow = 4,
		STT_BackRow = 5,
		STT_Column = 6,
		STT_RandomAll = 7,
		STT_Property = 8,
		STT_Near = 9,
		STT_HpPercent = 10,
		STT_Parent = 11,
		STT_Parent1 = 12,
		STT_FrontOneAndRandom = 13,
		STT_MinHpDiffTarget = 14,
		STT_QiLingTarget = 15
	}

	internal enum AttackCalcType
	{
		PT_WuGong = 1,
		PT_FaGong = 2,
		PT_FangYu = 3,
		PT_FuZhu = 4
	}

	internal enum ZhenyingType
	{
		None = 0,
		ShanLiang = 1,
		XieE = 2,
		ShouLing = 3,
		ZhongLi = 4
	}

	internal class Skill
	{
		internal uint m_uConfigID;

		internal string m_strIcon;

		internal SkillType m_SkillType;

		/// <summary>
		/// Each entry is one group of IDs parsed from a column such as "1001-1002;1003", giving
		/// {1001,1002} and {1003}. The field stays null when the column is empty or "0".
		/// </summary>
		internal List<uint[]> m_ListTeamID;

		internal int m_nCD;

		internal int m_nSP;

		internal uint[] m_uResult;

		internal string[] m_strSpellScript;
	}

	internal class Result
	{
		internal uint m_uConfigID;

		internal ResultType m_ResultType;

		internal SkillTargetType m_TargetType;

		internal SkillTarget m_Target;

		internal int m_nTargetCount;

		internal int[] m_nHurtParmeter;

		internal int m_nBuffTime;

		internal int m_nBuffTriggerRate;

		internal uint m_uBuffEffect;

		internal uint[] m_uCreateResult;
	}

	internal class SkillDesc
	{
		internal int m_nDefinID;

		internal int m_nSkillID;

		internal int m_nSkillLevel;

		internal string m_strName;

		internal string m_strDesc;

		internal string m_strAtkDesc;

		internal float m_fAtkPara;
	}

	internal static List<Skill> m_ListSkill;

	/// <summary>
	/// Keyed by skillID * 100 + level. Init never clears it, so reloading overwrites matching keys
	/// and keeps the others.
	/// </summary>
	internal static Hashtable m_ListDescBySkillID = new Hashtable();

	internal static List<Result> m_ListResult;

	/// <summary>
	/// Reads skill.csv, result.csv and growSkillDesc.csv in turn. The skill and result lists are
	/// recreated, so getters that use them throw before the first Init.
	/// </summary>
	internal static void Init()
	{
		m_ListSkill = new List<Skill>();
		m_ListResult = new List<Result>();
		CSVReader cSVReader = new CSVReader("config/skill.csv");
		while (cSVReader.NextLine())
		{
			uint skillId = cSVReader.NextUInt();
			// Skips ID 0 and any ID already loaded, so the first row with a given ID wins.
			if (skillId == 0 || GetSkill(skillId) != null)
			{
				continue;
			}
			Skill skill = new Skill();
			// The skill is added before its fields are filled, so GetSkill finds it on later rows
			// and duplicate rows are rejected.
			m_ListSkill.Add(skill);
			skill.m_uConfigID = skillId;
			skill.m_strIcon = cSVReader.NextString();
			skill.m_SkillType = (SkillType)cSVReader.NextUInt();
			string teamColumn = cSVReader.NextString();
			if (teamColumn != null && teamColumn.Length > 0 && teamColumn != "0")
			{
				string[] groups = teamColumn.Split(';');
				if (groups.Length > 0)
				{
					skill.m_ListTeamID = new List<uint[]>();
					for (int i = 0; i < groups.Length; i++)
					{
						string[] ids = groups[i].Split('-');
						if (ids != null && ids.Length > 0)
						{
							uint[] teamIds = new uint[ids.Length];
							for (int j = 0; j < ids.Length; j++)
							{
								// A part that fails to parse, such as the empty part in "1001-",
								// leaves 0 in that slot.
								uint.TryParse(ids[j], out teamIds[j]);
							}
							skill.m_ListTeamID.Add(teamIds);
						}
					}
				}
			}
			skill.m_nCD = cSVReader.NextInt();
			skill.m_nSP = cSVReader.NextInt();
			skill.m_uResult = cSVReader.NextUIntArray();
			skill.m_strSpellScript = cSVReader.NextStringArray();
		}
		cSVReader = new CSVReader("config/result.csv");
		while (cSVReader.NextLine())
		{
			uint resultId = cSVReader.NextUInt();
			// As with skills, ID 0 and repeated IDs are skipped, and the first row wins.
			if (resultId == 0 || GetResult(resultId) != null)
			{
				continue;
			}
			Result result = new Result();
			m_ListResult.Add(result);
			result.m_uConfigID = resultId;
			result.m_ResultType = (ResultType)cSVReader.NextUInt();
			result.m_TargetType = (SkillTargetType)cSVReader.NextUInt();
			result.m_Target = (SkillTarget)cSVReader.NextUInt();
			result.m_nTargetCount = cSVReader.NextInt();
			// The read order follows the file columns, not the field order: hurt parameters,
			// created results, buff time, trigger rate, then effect.
			result.m_nHurtParmeter = cSVReader.NextIntArray();
			result.m_uCreateResult = cSVReader.NextUIntArray();
			result.m_nBuffTime = cSVReader.NextInt();
			result.m_nBuffTriggerRate = cSVReader.NextInt();
			result.m_uBuffEffect = cSVReader.NextUInt();
		}
		cSVReader = new CSVReader("config/growSkillDesc.csv");
		while (cSVReader.NextLine())
		{
			// No zero or duplicate check here; a later row with the same key replaces the earlier
			// one.
			int defineId = cSVReader.NextInt();
			SkillDesc skillDesc = new SkillDesc();
			skillDesc.m_nDefinID = defineId;
			skillDesc.m_nSkillID = cSVReader.NextInt();
			skillDesc.m_nSkillLevel = cSVReader.NextInt();
			skillDesc.m_strName = cSVReader.NextString();
			skillDesc.m_strDesc = cSVReader.NextString();
			skillDesc.m_fAtkPara = cSVReader.NextFloat();
			// Example: skill 12, level 3 gives key 1203. Keys stay unique only while the level is
			// below 100, since skill 12 at level 100 and skill 13 at level 0 both give 1300.
			m_ListDescBySkillID[skillDesc.m_nSkillID * 100 + skillDesc.m_nSkillLevel] = skillDesc;
		}
	}

	internal static Skill GetSkill(uint uID)
	{
		// Scans from the end, but Init keeps IDs unique, so the direction does not change the
		// result.
		for (int index = m_ListSkill.Count - 1; index >= 0; index--)
		{
			if (m_ListSkill[index].m_uConfigID == uID)
			{
				return m_ListSkill[index];
			}
		}
		return null;
	}

	internal static Result GetResult(uint uID)
	{
		for (int index = m_ListResult.Count - 1; index >= 0; index--)
		{
			if (m_ListResult[index].m_uConfigID == uID)
			{
				return m_ListResult[index];
			}
		}
		return null;
	}

	internal static SkillDesc GetSkillDesc(int skillID, int level)
	{
		// The Hashtable indexer yields null for a missing key, so an unknown skill and level pair
		// returns null.
		SkillDesc skillDesc = (SkillDesc)m_ListDescBySkillID[skillID * 100 + level];
		if (skillDesc != null)
		{
			return skillDesc;
		}
		return null;
	}

	internal static bool IsStateBuff(Result result)
	{
		// Only the six listed types return false; every other value, including None and the Replay
		// members, counts as a state buff.
		switch (result.m_ResultType)
		{
		default:
			return true;
		case ResultType.DecHP:
		case ResultType.IncHP:
		case ResultType.Chudian:
		case ResultType.ZhuoShao:
		case ResultType.Poison:
		case ResultType.AttackRecoverHp:
			return false;
		}
	}

	/// <summary>
	/// Returns the first skill, in load order, whose team groups contain uDefineID; skills without
	/// groups never match.
	/// </summary>
	internal static Skill GetComposeSkill(uint uDefineID)
	{
		foreach (Skill item in m_ListSkill)
		{
			if (GetTeamID(item, uDefineID) != null)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first group containing uAttacker. The array returned is the stored one, so
	/// changing it changes the loaded config.
	/// </summary>
	internal static uint[] GetTeamID(Skill skill, uint uAttacker)
	{
		if (skill.m_ListTeamID != null)
		{
			for (int i = 0; i < skill.m_ListTeamID.Count; i++)
			{
				uint[] teamIds = skill.m_ListTeamID[i];
				for (int j = 0; j < teamIds.Length; j++)
				{
					if (teamIds[j] == uAttacker)
					{
						return teamIds;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Works as a cursor: nFindIndex is the number of matches to skip, and each hit increments it.
	/// With groups {1,2}, {3} and {2,4} and attacker 2, index 0 returns {1,2} and leaves 1, then
	/// returns {2,4} and leaves 2, then returns null and sets -1. A later call with -1 never
	/// matches and stays at -1.
	/// </summary>
	internal static uint[] GetTeamID2(Skill skill, uint uAttacker, ref int nFindIndex)
	{
		int foundCount = 0;
		if (skill.m_ListTeamID != null)
		{
			for (int i = 0; i < skill.m_ListTeamID.Count; i++)
			{
				uint[] teamIds = skill.m_ListTeamID[i];
				for (int j = 0; j < teamIds.Length; j++)
				{
					if (teamIds[j] == uAttacker)
					{
						if (foundCount == nFindIndex)
						{
							nFindIndex++;
							return teamIds;
						}
						foundCount++;
					}
				}
			}
		}
		nFindIndex = -1;
		return null;
	}

	internal static string GetTeamSkillPartner(Skill skillInfo, Partner.Config pTeamPartner = null, uint nCurPartnerID = 0u)
	{
		// Returns an empty string when skillInfo is null or no group contains nCurPartnerID.
		string partnerText = "";
		if (skillInfo != null)
		{
			uint[] teamIds = GetTeamID(skillInfo, nCurPartnerID);
			if (teamIds != null && teamIds.Length > 0)
			{
				// The leader's name is listed first unless the leader is the current partner.
				if (pTeamPartner != null && pTeamPartner.m_uID != nCurPartnerID)
				{
					partnerText = partnerText + pTeamPartner.m_strName + ",";
				}
				for (int i = 0; i < teamIds.Length; i++)
				{
					// Skips the current partner and the leader, because the leader was already
					// added above. IDs without a Partner config are dropped.
					if (teamIds[i] == nCurPartnerID || (pTeamPartner != null && teamIds[i] == pTeamPartner.m_uID))
					{
						continue;
					}
					Partner.Config partnerItem = Partner.GetPartnerItem(teamIds[i]);
					if (partnerItem != null)
					{
						partnerText = partnerText + partnerItem.m_strName + ",";
					}
				}
				// Example: group {A,B,C}, current A and leader B give "B,C," trimmed to "B,C".
				partnerText = partnerText.TrimEnd(',');
				if (partnerText != "")
				{
					partnerText = string.Format(StringManager.GetString("HEJI_SKILL_PARTNER"), partnerText);
				}
				// The comma is added even when no partner names remain, so the text can begin with
				// it inside the brackets.
				if (pTeamPartner != null)
				{
					partnerText += ",";
					partnerText += string.Format(StringManager.GetString("HEJI_SKILL_LEADER"), pTeamPartner.m_strName);
				}
				partnerText = "[" + partnerText + "]";
			}
		}
		return partnerText;
	}
}
internal class PartnerGrowth
{
	internal class GrowthParameter
	{
		public int m_id;

		public int m_nAtkBase;

		public int m_nAtkLevel;

		public int m_nHpBase;

		public int m_nHpLevel;

		public int m_nDefBase;

		public int m_nDefLevel;

		public int m_nMDefBase;

		public int m_nMDefLevel;
	}

	/// <summary>
	/// Keys are boxed ints; a boxed uint with the same value is a different key, which is why
	/// GetPartnerGrowth takes an int.
	/// </summary>
	internal static Hashtable m_PartnerGrowth = new Hashtable();

	internal static void Init()
	{
		LoadPartnerGrowth();
	}

	private static void LoadPartnerGrowth()
	{
		CSVReader cSVReader = new CSVReader("config/partnerchengzhang.csv");
		while (cSVReader.NextLine())
		{
			int growthId = cSVReader.NextInt();
			// ID 0 and repeated IDs are skipped, so the first row wins and Add cannot throw on a
			// duplicate key.
			if (growthId == 0 || m_PartnerGrowth.ContainsKey(growthId))
			{
				continue;
			}
			GrowthParameter growthParameter = new GrowthParameter();
			growthParameter.m_id = growthId;
			string column = cSVReader.NextString();
			// Each of the four stat columns holds "base|level"; for example, "120|15" gives 120
			// and 15. A column without '|' makes parts[1] throw, and non-numeric text makes
			// Convert.ToInt32 throw.
			string[] parts = column.Split('|');
			growthParameter.m_nAtkBase = Convert.ToInt32(parts[0]);
			growthParameter.m_nAtkLevel = Convert.ToInt32(parts[1]);
			column = cSVReader.NextString();
			parts = column.Split('|');
			growthParameter.m_nHpBase = Convert.ToInt32(parts[0]);
			growthParameter.m_nHpLevel = Convert.ToInt32(parts[1]);
			column = cSVReader.NextString();
			parts = column.Split('|');
			growthParameter.m_nDefBase = Convert.ToInt32(parts[0]);
			growthParameter.m_nDefLevel = Convert.ToInt32(parts[1]);
			column = cSVReader.NextString();
			parts = column.Split('|');
			growthParameter.m_nMDefBase = Convert.ToInt32(parts[0]);
			growthParameter.m_nMDefLevel = Convert.ToInt32(parts[1]);
			m_PartnerGrowth.Add(growthParameter.m_id, growthParameter);
		}
	}

	internal static GrowthParameter GetPartnerGrowth(int uID)
	{
		// Returns null for an unknown ID, because the Hashtable indexer yields null for a missing
		// key.
		return (GrowthParameter)m_PartnerGrowth[uID];
	}
}
internal class GaiZhao
{
	internal class GaiZhaoItem
	{
		public uint m_uDefineID;

		public string m_strName;

		public string m_strPos;

		public uint m_uGaiZhaoLevel;

		public uint m_uItemLevel;

		public string m_strValue;
	}

	internal static List<GaiZhaoItem> m_listGaiZhao = new List<GaiZhaoItem>();

	internal static void Init()
	{
		LoadPartnerAdvanced();
	}

	private static void LoadPartnerAdvanced()
	{
		CSVReader cSVReader = new CSVReader("config/qianghuadashi.csv");
		while (cSVReader.NextLine())
		{
			uint defineId = cSVReader.NextUInt();
			if (defineId != 0)
			{
				GaiZhaoItem gaiZhaoItem = new GaiZhaoItem();
				gaiZhaoItem.m_uDefineID = defineId;
				gaiZhaoItem.m_strName = cSVReader.NextString();
				// Discards the column between the name and the position.
				cSVReader.NextString();
				gaiZhaoItem.m_strPos = cSVReader.NextString();
				gaiZhaoItem.m_uGaiZhaoLevel = cSVReader.NextUInt();
				gaiZhaoItem.m_uItemLevel = cSVReader.NextUInt();
				gaiZhaoItem.m_strValue = cSVReader.NextString();
				m_listGaiZhao.Add(gaiZhaoItem);
			}
		}
	}

	internal static GaiZhaoItem GetGaiZhaoItem(uint uID)
	{
		foreach (GaiZhaoItem item in m_listGaiZhao)
		{
			if (item.m_uDefineID == uID)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the first row for strPos whose item level exceeds uItemLevel, then returns the row
	/// whose ID is one lower. Example: for one position with IDs 5, 6 and 7 at item levels 10, 20
	/// and 30, uItemLevel 25 matches ID 7 and returns ID 6. This holds only while IDs run
	/// consecutively within a position. The method returns null when no row exceeds uItemLevel.
	/// </summary>
	internal static GaiZhaoItem GetGaiZhaoByItemLevel(string strPos, uint uItemLevel)
	{
		foreach (GaiZhaoItem item in m_listGaiZhao)
		{
			if (item.m_strPos == strPos && item.m_uItemLevel > uItemLevel)
			{
				return GetGaiZhaoItem(item.m_uDefineID - 1);
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the row that GetGaiZhaoByItemLevel steps back from, so the two form a current and
	/// next pair.
	/// </summary>
	internal static GaiZhaoItem GetNextGaiZhaoByItemLevel(string strPos, uint uItemLevel)
	{
		foreach (GaiZhaoItem item in m_listGaiZhao)
		{
			if (item.m_strPos == strPos && item.m_uItemLevel > uItemLevel)
			{
				return item;
			}
		}
		return null;
	}

	internal static GaiZhaoItem GetGaiZhaoByLevel(string strPos, uint uGaiZhaoLevel)
	{
		foreach (GaiZhaoItem item in m_listGaiZhao)
		{
			// Needs an exact match on both the position and the level.
			if (item.m_strPos == strPos && item.m_uGaiZhaoLevel == uGaiZhaoLevel)
			{
				return item;
			}
		}
		return null;
	}
}
internal class DressZhuHe
{
	internal class DressZhuheConfig
	{
		internal uint m_defineid;

		internal string m_name;

		internal uint m_addType;

		internal string m_addValue;

		internal uint m_icon;
	}

	internal static List<DressZhuheConfig> m_dressZhuheConfig = new List<DressZhuheConfig>();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/dresstaozhuang.csv");
		// Replacing the list lets a repeated Init rebuild the table instead of appending to it.
		m_dressZhuheConfig = new List<DressZhuheConfig>();
		while (cSVReader.NextLine())
		{
			// Every line becomes an entry, with no zero or duplicate filter, so
			// GetSingleTaozhuangData returns the first match.
			DressZhuheConfig dressZhuheConfig = new DressZhuheConfig();
			dressZhuheConfig.m_defineid = cSVReader.NextUInt();
			dressZhuheConfig.m_name = cSVReader.NextString();
			dressZhuheConfig.m_addType = cSVReader.NextUInt();
			dressZhuheConfig.m_addValue = cSVReader.NextString();
			dressZhuheConfig.m_icon = cSVReader.NextUInt();
			m_dressZhuheConfig.Add(dressZhuheConfig);
		}
	}

	internal static DressZhuheConfig GetSingleTaozhuangData(uint uid)
	{
		for (int i = 0; i < m_dressZhuheConfig.Count; i++)
		{
			if (m_dressZhuheConfig[i].m_defineid == uid)
			{
				return m_dressZhuheConfig[i];
			}
		}
		return null;
	}
}
internal class BiographyConfig
{
	internal class ManualBase
	{
		/// <summary>
		/// m_complteType values, as UIZhuanji reads them: 1 nothing to pass, 2 a main-line stage
		/// (章节), 3 an elite stage (关卡), 4 a player level.
		/// </summary>
		internal enum BiographyComplteType
		{
			PASS_INSTRUCTION = 1,
			PASS_STORY = 2,
			PASS_ELITE = 3,
			PASS_PLAYERLEVEL = 4,
		}
		public uint m_nDefineID;

		public uint m_type;

		public uint m_complteType;

		public uint m_param1;

		public uint m_param2;

		public string m_enc;

		public string m_title;

		public string m_content;

		public uint m_jumpTo;

		public string m_unlockCon;

		public string m_iconId;

		public uint m_faction;

		public uint m_model;
	}

	internal class NewManualBase
	{
		public uint m_nDefineID;

		public string m_content;
	}

	internal static List<ManualBase> m_ManualBaseList = new List<ManualBase>();

	internal static List<NewManualBase> m_NewManualList = new List<NewManualBase>();

	internal static void Init()
	{
		// Every row of Manual.csv and Manualnew.csv is kept, including zero and repeated IDs.
		CSVReader cSVReader = new CSVReader("config/Manual.csv");
		while (cSVReader.NextLine())
		{
			ManualBase manualBase = new ManualBase();
			manualBase.m_nDefineID = cSVReader.NextUInt();
			manualBase.m_type = cSVReader.NextUInt();
			manualBase.m_complteType = cSVReader.NextUInt();
			manualBase.m_param1 = cSVReader.NextUInt();
			manualBase.m_param2 = cSVReader.NextUInt();
			manualBase.m_enc = cSVReader.NextString();
			manualBase.m_title = cSVReader.NextString();
			manualBase.m_content = cSVReader.NextString();
			manualBase.m_jumpTo = cSVReader.NextUInt();
			manualBase.m_unlockCon = cSVReader.NextString();
			manualBase.m_iconId = cSVReader.NextString();
			manualBase.m_faction = cSVReader.NextUInt();
			manualBase.m_model = cSVReader.NextUInt();
			m_ManualBaseList.Add(manualBase);
		}
		cSVReader = new CSVReader("config/Manualnew.csv");
		while (cSVReader.NextLine())
		{
			NewManualBase newManualBase = new NewManualBase();
			newManualBase.m_nDefineID = cSVReader.NextUInt();
			newManualBase.m_content = cSVReader.NextString();
			m_NewManualList.Add(newManualBase);
		}
	}

	internal static NewManualBase GetNewBaseData(uint uid)
	{
		for (int i = 0; i < m_NewManualList.Count; i++)
		{
			if (m_NewManualList[i].m_nDefineID == uid)
			{
				return m_NewManualList[i];
			}
		}
		return null;
	}

	internal static bool IsHaveNewManual(uint uid)
	{
		return GetNewBaseData(uid) != null;
	}

	internal static ManualBase GetBaseData(uint uid)
	{
		for (int i = 0; i < m_ManualBaseList.Count; i++)
		{
			if (m_ManualBaseList[i].m_nDefineID == uid)
			{
				return m_ManualBaseList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike GetBaseData, this keeps scanning past rows whose ID matches but whose m_type is not
	/// 1. A later duplicate ID with type 1 therefore still returns true.
	/// </summary>
	internal static bool CheckIsHaveZj(uint uid)
	{
		for (int i = 0; i < m_ManualBaseList.Count; i++)
		{
			if (m_ManualBaseList[i].m_type == 1 && m_ManualBaseList[i].m_nDefineID == uid)
			{
				return true;
			}
		}
		return false;
	}
}
