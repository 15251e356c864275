/*
 * Reads fashion base rows from config/shizhuang.csv and advancement rows from
 * config/shizhuangjinjie.csv into two static lists, then serves linear lookups over them. Ids are
 * grouped by their value divided by 100, so related entries share all digits but the last two.
 * GetOtherSexData and GetJJOpenSkillData search within such a group. Init appends to the lists
 * without clearing them, and every lookup returns null until it has run.
 */
using System.Collections.Generic;

internal class NewFashionConfig
{
	internal class FashionBase
	{
		public uint m_nDefinID;

		public string m_nameStr;

		public string m_icon;

		public string m_title;

		public string m_effect1;

		public string m_effect2;

		public string m_cost;

		public string m_szjjPartner;

		public string m_szjj;

		public uint m_color;

		public string m_yulanStr;

		public uint m_jsId;
	}

	internal class FashionJinJie
	{
		public uint m_nDefinID;

		public string m_nameStr;

		public string m_cost;

		public uint m_openNewSkill;

		public string m_info;

		public string m_icon;
	}

	internal static List<NewFashionConfig.FashionBase> m_listFashionBase = new List<NewFashionConfig.FashionBase>();

	internal static List<NewFashionConfig.FashionJinJie> m_listFashionJJ = new List<NewFashionConfig.FashionJinJie>();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/shizhuang.csv");
		// Columns are read in a fixed order, twelve per row; reordering these reads changes which
		// field each column lands in.
		while (cSVReader.NextLine())
		{
			NewFashionConfig.FashionBase fashionBase = new NewFashionConfig.FashionBase();
			fashionBase.m_nDefinID = cSVReader.NextUInt();
			fashionBase.m_nameStr = cSVReader.NextString();
			fashionBase.m_icon = cSVReader.NextString();
			fashionBase.m_title = cSVReader.NextString();
			fashionBase.m_effect1 = cSVReader.NextString();
			fashionBase.m_effect2 = cSVReader.NextString();
			fashionBase.m_cost = cSVReader.NextString();
			fashionBase.m_szjjPartner = cSVReader.NextString();
			fashionBase.m_szjj = cSVReader.NextString();
			fashionBase.m_color = cSVReader.NextUInt();
			fashionBase.m_yulanStr = cSVReader.NextString();
			fashionBase.m_jsId = cSVReader.NextUInt();
			NewFashionConfig.m_listFashionBase.Add(fashionBase);
		}
		cSVReader = new CSVReader("config/shizhuangjinjie.csv");
		while (cSVReader.NextLine())
		{
			NewFashionConfig.FashionJinJie fashionJinJie = new NewFashionConfig.FashionJinJie();
			fashionJinJie.m_nDefinID = cSVReader.NextUInt();
			fashionJinJie.m_nameStr = cSVReader.NextString();
			fashionJinJie.m_cost = cSVReader.NextString();
			fashionJinJie.m_openNewSkill = cSVReader.NextUInt();
			fashionJinJie.m_info = cSVReader.NextString();
			fashionJinJie.m_icon = cSVReader.NextString();
			NewFashionConfig.m_listFashionJJ.Add(fashionJinJie);
		}
	}

	internal static NewFashionConfig.FashionBase GetBaseData(uint uid)
	{
		// Returns the first entry with exactly this id, or null.
		for (int i = 0; i < NewFashionConfig.m_listFashionBase.Count; i++)
		{
			if (NewFashionConfig.m_listFashionBase[i].m_nDefinID == uid)
			{
				return NewFashionConfig.m_listFashionBase[i];
			}
		}
		return null;
	}

	internal static NewFashionConfig.FashionBase GetOtherSexData(uint uid)
	{
		// Returns the first other entry in the same hundred group. For uid 10101 the group is 101,
		// so an entry 10102 would be returned, while 10101 itself is skipped.
		uint groupId = uid / 100u;
		for (int i = 0; i < NewFashionConfig.m_listFashionBase.Count; i++)
		{
			uint entryGroupId = NewFashionConfig.m_listFashionBase[i].m_nDefinID / 100u;
			if (NewFashionConfig.m_listFashionBase[i].m_nDefinID != uid && groupId == entryGroupId)
			{
				return NewFashionConfig.m_listFashionBase[i];
			}
		}
		return null;
	}

	internal static NewFashionConfig.FashionJinJie GetJJData(uint uid)
	{
		for (int i = 0; i < NewFashionConfig.m_listFashionJJ.Count; i++)
		{
			if (NewFashionConfig.m_listFashionJJ[i].m_nDefinID == uid)
			{
				return NewFashionConfig.m_listFashionJJ[i];
			}
		}
		return null;
	}

	internal static NewFashionConfig.FashionJinJie GetJJOpenSkillData(uint uid)
	{
		// Returns the first entry in the uid's hundred group whose m_openNewSkill is 1, which may
		// be the uid's own entry. For uid 20305, an entry 20302 with the flag set would match if
		// it comes first in the list.
		uint groupId = uid / 100u;
		for (int i = 0; i < NewFashionConfig.m_listFashionJJ.Count; i++)
		{
			uint entryGroupId = NewFashionConfig.m_listFashionJJ[i].m_nDefinID / 100u;
			if (entryGroupId == groupId && NewFashionConfig.m_listFashionJJ[i].m_openNewSkill == 1u)
			{
				return NewFashionConfig.m_listFashionJJ[i];
			}
		}
		return null;
	}
}
