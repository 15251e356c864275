/*
 * Loads the feature unlock table from config/level_limit.csv into a static lookup keyed by row ID.
 * It then answers whether the current role meets a row's level or VIP threshold. Init must run
 * before any lookup, and the nested enums only give names to row IDs for callers.
 * TipsLevelOrVipInsufficient runs the same check and, when it fails, shows a tip naming the
 * requirement.
 */
using System.Collections;

internal class OpenLimit
{
	internal class LimitItem
	{
		public uint m_nDefineID;

		public uint m_nOpenLevel;

		public uint m_nOpenVip;

		public string m_strDesc;

		public int m_nOpenPartnerLimitCount;
	}

	// Names the screens give to rows of config/level_limit.csv; each value is the row's ID.
	// IDs 101 and up: no caller names the row by number, so each has an ID of its own.
	internal enum OPEN_TYPE
	{
		BAG_EQUIPEN_JINGLIAN = 18,
		BAG_EQUIPEN_LEVEL = 49,
		BAG_FABAO_LEVEL = 50,
		BAG_AUTO_UPSTAR_SKILL = 54,
		XUEMAI_TIANMING = 108,
		BAG_AUTO_JINGLIAN_SKILL = 109
	}

	internal enum LIMITTYPE
	{
		HELPPOS1 = 19,
		PARTNER_GUWU = 26,
		HELPPOS2 = 28,
		HELPPOS3 = 29,
		HELPPOS4 = 30,
		HELPPOS5 = 31,
		HELPPOS6 = 32,
		JIBAN = 87,
		PARTNER_AWAKE = 92
	}

	internal enum CheckFunction
	{
		Fabaonengyuanjinglian = 33,
		Fabaozhenlin = 106,
		Fabaozhenlin2 = 107
	}

	internal enum EnterType
	{
		/// <summary>
		/// Both names refer to the same row, 84.
		/// </summary>
		AUTO_DUPLICATE = 84,
		AUTO_COMPLETE = 84
	}

	internal enum MessageId
	{
		Char2Open = 101,
		Char3Open = 102,
		Char4Open = 103,
		Char5Open = 104,
		Char6Open = 105
	}

	internal enum OpenLimitId
	{
		E_OPENID_ANIMALBOSS = 110,
		E_OPENID_STRONG_ENEMY = 111
	}

	internal enum OpenType
	{
		E_OPEN_FABAO_JINGLIAN = 33,
		E_OPEN_FABAO_JINGHUA = 53
	}

	internal enum LIMIT_TYPE
	{
		LIMIT_ARENA = 8,
		LIMIT_SHOP_WEIMING = 14,
		LIMIT_RELATION = 24
	}

	internal enum ENUM_OPEN
	{
		ENUM_OPEN_MYSTERYRIVAL = 112
	}

	internal static class E_LIMIT_TYPE
	{
		internal const uint OPENLIMIT_SUILUAN = 14;
	}

	/// <summary>
	/// Keys are boxed uint values, so a lookup must pass a uint; a boxed int with the same value
	/// would not match.
	/// </summary>
	internal static Hashtable m_LimitList = new Hashtable();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/level_limit.csv");
		while (cSVReader.NextLine())
		{
			uint num = cSVReader.NextUInt();
			// Rows with ID 0 are skipped, and when an ID repeats, the first row wins.
			if (num != 0 && !m_LimitList.ContainsKey(num))
			{
				LimitItem limitItem = new LimitItem();
				limitItem.m_nDefineID = num;
				limitItem.m_nOpenLevel = cSVReader.NextUInt();
				limitItem.m_nOpenVip = cSVReader.NextUInt();
				limitItem.m_strDesc = cSVReader.NextString();
				m_LimitList.Add(limitItem.m_nDefineID, limitItem);
			}
		}
	}

	internal static LimitItem GetOpenLimit(uint uID)
	{
		return (LimitItem)m_LimitList[uID];
	}

	internal static bool GetOpen(uint uID)
	{
		bool result = false;
		LimitItem openLimit = GetOpenLimit(uID);
		if (openLimit != null)
		{
			uint nOpenLevel = openLimit.m_nOpenLevel;
			uint nOpenVip = openLimit.m_nOpenVip;
			// Without a VIP threshold, only level counts. With one, either is enough: for a row
			// needing level 30 or VIP 3, a level 20 role at VIP 3 passes.
			if (nOpenVip == 0)
			{
				if (RoleInfo.m_uLevel >= nOpenLevel)
				{
					result = true;
				}
			}
			else if (RoleInfo.m_uLevel >= nOpenLevel || RoleInfo.m_uVipLevel >= nOpenVip)
			{
				result = true;
			}
		}
		// An unknown ID counts as locked.
		return result;
	}

	internal static bool TipsLevelOrVipInsufficient(uint uID)
	{
		bool flag = GetOpen(uID);
		if (!flag)
		{
			LimitItem openLimit = GetOpenLimit(uID);
			if (openLimit != null)
			{
				string text = string.Format(StringManager.GetString("LEVEL_LIMIT_NEW"), openLimit.m_nOpenLevel, openLimit.m_strDesc);
				// The VIP clause is added only when the row has a VIP threshold.
				if (openLimit.m_nOpenVip != 0)
				{
					text += string.Format(StringManager.GetString("VIP_LIMIT"), openLimit.m_nOpenVip);
				}
				text += StringManager.GetString("LIMIT_OPEN");
				TipsManage.ShowTips(text, 2f, false);
			}
		}
		return flag;
	}
}
