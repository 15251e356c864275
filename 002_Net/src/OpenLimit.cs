using System.Collections;

internal class OpenLimit
{
	internal class LimitItem
	{
		public uint m_nDefineID;

		public uint m_nOpenLevel;

		public uint m_nOpenVip;

		public string m_strDesc;
	}

	internal static Hashtable m_LimitList = new Hashtable();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/level_limit.csv");
		while (cSVReader.NextLine())
		{
			uint num = cSVReader.NextUInt();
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

	/// <summary>
	/// Unknown IDs are never open. A VIP threshold of 0 means level alone decides; otherwise
	/// reaching either the level or the VIP rank is enough.
	/// </summary>
	internal static bool GetOpen(uint uID)
	{
		bool result = false;
		LimitItem openLimit = GetOpenLimit(uID);
		if (openLimit != null)
		{
			uint nOpenLevel = openLimit.m_nOpenLevel;
			uint nOpenVip = openLimit.m_nOpenVip;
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
		return result;
	}

	/// <summary>
	/// Returns the open state and, when closed, shows a tip naming the required level and, if set,
	/// the VIP rank; unknown IDs return false with no tip.
	/// </summary>
	internal static bool TipsLevelOrVipInsufficient(uint uID)
	{
		bool flag = GetOpen(uID);
		if (!flag)
		{
			LimitItem openLimit = GetOpenLimit(uID);
			if (openLimit != null)
			{
				string text = string.Format(StringManager.GetString("LEVEL_LIMIT_NEW"), openLimit.m_nOpenLevel, openLimit.m_strDesc);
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
