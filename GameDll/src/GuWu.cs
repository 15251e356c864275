/*
 * Loads partner awakening cost and attribute strings from two CSV files and computes a partner's
 * attribute bonus for its current level. Every row with a nonzero id expands into 50 entries for
 * levels 1 to 50, each taking the next string column. GetGuWuAddAttr looks up the partner by uuid,
 * finds the attribute string for its config's m_njxattr and its jxlevel, and scales four rates by
 * the partner's aptitude.
 */
using static PD;
using System;
using System.Collections.Generic;

internal class GuWu
{
	internal class GuWuGrowthParameter
	{
		public int m_nDefinID;

		public int m_nGuWuLevel;

		public string m_strCostItems;
	}

	internal class GuWuAddAttr
	{
		public int m_nDefinID;

		public int m_nGuWuLevel;

		public string m_strAddAttr;
	}

	internal class AttrItem
	{
		public uint m_unAtk;

		public uint m_unHp;

		public uint m_unDef;

		public uint m_unMDef;
	}

	internal static float[] m_AddPercent = new float[]
	{
		0.04f,
		0.04f,
		0.05f,
		0.05f,
		0.06f
	};

	internal static List<GuWu.GuWuGrowthParameter> m_GuWuGrowthList = new List<GuWu.GuWuGrowthParameter>();

	internal static List<GuWu.GuWuAddAttr> m_GuWuAttrList = new List<GuWu.GuWuAddAttr>();

	internal static void Init()
	{
		GuWu.LoadPartnerGuWu();
	}

	private static void LoadPartnerGuWu()
	{
		CSVReader cSVReader = new CSVReader("config/partnerjuexing.csv");
		GuWu.m_GuWuGrowthList.Clear();
		int defineId;
		while (cSVReader.NextLine())
		{
			defineId = cSVReader.NextInt();
			// Rows whose id is 0 are skipped before their columns are read.
			if (defineId == 0)
			{
				continue;
			}
			for (int i = 1; i <= 50; i++)
			{
				GuWu.GuWuGrowthParameter guWuGrowthParameter = new GuWu.GuWuGrowthParameter();
				guWuGrowthParameter.m_nDefinID = defineId;
				guWuGrowthParameter.m_nGuWuLevel = i;
				guWuGrowthParameter.m_strCostItems = cSVReader.NextString();
				GuWu.m_GuWuGrowthList.Add(guWuGrowthParameter);
			}
		}
		cSVReader = new CSVReader("config/partnerjuexingshuxing.csv");
		GuWu.m_GuWuAttrList.Clear();
		while (cSVReader.NextLine())
		{
			defineId = cSVReader.NextInt();
			if (defineId == 0)
			{
				continue;
			}
			for (int i = 1; i <= 50; i++)
			{
				GuWu.GuWuAddAttr guWuAddAttr = new GuWu.GuWuAddAttr();
				guWuAddAttr.m_nDefinID = defineId;
				guWuAddAttr.m_nGuWuLevel = i;
				guWuAddAttr.m_strAddAttr = cSVReader.NextString();
				GuWu.m_GuWuAttrList.Add(guWuAddAttr);
			}
		}
	}

	internal static GuWu.GuWuGrowthParameter GetGuWuGrowth(int defineID, int nLevel)
	{
		// Linear scan that returns the first entry matching both id and level, or null.
		foreach (GuWu.GuWuGrowthParameter current in GuWu.m_GuWuGrowthList)
		{
			if (current.m_nDefinID == defineID && current.m_nGuWuLevel == nLevel)
			{
				return current;
			}
		}
		return null;
	}

	internal static GuWu.GuWuAddAttr GetGuWuAttrItem(int defineID, int nLevel)
	{
		foreach (GuWu.GuWuAddAttr current in GuWu.m_GuWuAttrList)
		{
			if (current.m_nDefinID == defineID && current.m_nGuWuLevel == nLevel)
			{
				return current;
			}
		}
		return null;
	}

	internal static bool GetGuWuAddAttr(string uuid, ref GuWu.AttrItem uAttr)
	{
		RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(uuid);
		if (playerPartner != null)
		{
			GuWu.GuWuAddAttr guWuAttrItem = GuWu.GetGuWuAttrItem((int)playerPartner.m_Config.m_njxattr, playerPartner.jxlevel);
			if (guWuAttrItem != null)
			{
				// The string must split into exactly four dash-separated rates for attack, hp,
				// defense and magic defense; otherwise uAttr is left as it was passed in.
				string[] attrValues = guWuAttrItem.m_strAddAttr.Split(new char[]
				{
					'-'
				});
				if (attrValues.Length == 4)
				{
					float aptitude = playerPartner.m_Config.m_nZiZhi;
					// Partners in the first position use an aptitude of at least 20.
					if (playerPartner.m_Config.m_strPos == "first")
					{
						if (aptitude < 20f)
						{
							aptitude = 20f;
						}
					}
					// Each rate times aptitude is truncated to uint: with rates "1.5-10-0.8-0.8"
					// and aptitude 20, the results are 30, 200, 16 and 16.
					double atkRate = System.Convert.ToDouble(attrValues[0]);
					uAttr.m_unAtk = (uint)(atkRate * (double)aptitude);
					double hpRate = System.Convert.ToDouble(attrValues[1]);
					uAttr.m_unHp = (uint)(hpRate * (double)aptitude);
					double defRate = System.Convert.ToDouble(attrValues[2]);
					uAttr.m_unDef = (uint)(defRate * (double)aptitude);
					double mdefRate = System.Convert.ToDouble(attrValues[3]);
					uAttr.m_unMDef = (uint)(mdefRate * (double)aptitude);
				}
			}
			// True means only that the partner exists. It is returned even when no attribute entry
			// matched and uAttr was left untouched.
			return true;
		}
		return false;
	}
}
