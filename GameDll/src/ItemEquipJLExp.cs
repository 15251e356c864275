/*
 * Loads a per-level experience table from config/equip_jinglian.csv and returns the experience for
 * a given level and quality.
 */
using UnityEngine;
using System.Collections.Generic;

class ItemEquipJLExp
{
	internal static Config[] m_Config = null;
	internal class Config
	{
		internal uint m_uID;
		internal uint[] m_Exp;	//紫橙金红经验
	}

	internal static void Init()
	{
		List<Config> configs = new List<Config>();
		CSVReader reader = new CSVReader("config/equip_jinglian.csv");
		while (reader.NextLine())
		{
			Config config = new Config();
			config.m_uID = reader.NextUInt();
			// Five experience cells follow the ID in each row.
			config.m_Exp = new uint[5];
			for (int i=0; i< config.m_Exp.Length; i++)
			{
				config.m_Exp[i] = reader.NextUInt();
			}
			configs.Add(config);
		}
		m_Config = configs.ToArray();
    }
    /// <summary>
    /// Levels are 1-based over row order, not the ID column, and qualities 2 to 6 map to columns 0
    /// to 4; for example, level 3 with quality 4 reads m_Config[2].m_Exp[2]. Any value out of range
    /// gives 0.
    /// </summary>
    internal static uint GetExp(uint uLevel, uint uQuality)
    {
        if (uLevel > 0 && uLevel <= m_Config.Length)
        {
            Config config = m_Config[uLevel - 1];
            // uQuality > 1 must be tested first, because uQuality is unsigned and uQuality - 2
            // would wrap for 0 or 1.
            if (uQuality > 1 && uQuality - 2 < config.m_Exp.Length)
            {
                return config.m_Exp[uQuality - 2];
            }
            return 0;
        }
        return 0;
    }
    internal static uint GetJLMaxLevel()
    {
        return 50;
    }
}
