/*
 * Holds fabao_qianghua.csv, where each row is one enhancement level with five experience values,
 * one per quality from 2 to 6. GetExp reads a single level's requirement. getQHLevelByExp adds the
 * requirements up row by row to turn total experience into a level. Init must run first, because
 * both methods read m_Config.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 法宝强化经验表
/// </summary>
class ItemFabaoQHExp
{
	internal class Config
	{
		internal uint m_uID;  // 等级
		internal uint[] m_Exp; //2~6 到下一级需要的经验
	}
	
	/// <summary>
	/// 每个等级强化所需经验
	/// </summary>
	internal static Config[] m_Config = null;
	
	internal static void Init()
	{
		List<Config> listConfig = new List<Config>();
		CSVReader reader = new CSVReader( "config/fabao_qianghua.csv");
		while (reader.NextLine())
		{
			Config config = new Config();
			config.m_uID = reader.NextUInt();
			// Five columns: quality 2 maps to index 0 and quality 6 to index 4.
			config.m_Exp = new uint[5];
			for(int i = 0;i < config.m_Exp.Length;i++)
			{
				config.m_Exp[i] = reader.NextUInt();
			}
			listConfig.Add(config);
		}
		m_Config = listConfig.ToArray();
	}
	
	internal static uint GetExp(uint uLevel, uint uQuality)
	{
		if(uLevel > 0 && uLevel <= m_Config.Length)
		{
			// The row's position, not m_uID, selects the level: level 1 reads index 0.
			ItemFabaoQHExp.Config config = m_Config[uLevel - 1];
		    if (config != null)
		    {
                // The uQuality <= 1 test comes first so that uQuality - 2 never wraps around as an
                // unsigned value. Quality 7 gives 5 >= 5, so it returns 0.
                if (uQuality <= 1 || uQuality - 2 >= config.m_Exp.Length)
                   	return 0;
                else
                    return config.m_Exp[uQuality - 2];
            }
            else
            {
                return 0;
            }
		}
		else
		{
			return 0;
		}
	}

    internal static uint GetQHMaxLevel()
    {
        // A fixed cap, independent of the number of table rows.
        return 80;
    }

    //强化等级是数组位置+1
    internal static uint getQHLevelByExp(uint exp, uint uQuality)
    {
        uint qhlevel = 0;
        // Zero experience returns level 0 without reading the table.
        if (exp != 0)
        {
            uint allexp = 0;
            bool finished = false;
            for (int i = 0; i < m_Config.Length; i++)
            {
                Config config = m_Config[i];
                // Quality outside 2..6 has no column in the table, so it yields level 0.
                if (uQuality <= 1 || uQuality - 2 >= config.m_Exp.Length)
                    return 0;
                allexp += config.m_Exp[uQuality - 2];
                // The level is the number of rows fully passed. With columns 100, 100: exp 100
                // stops at i=0 (level 0), and exp 150 stops at i=1 with a sum of 200 (level 1).
                if (exp <= allexp)
                {
                    qhlevel = Convert.ToUInt32(i);
                    finished = true;
                    break;
                }
                else
                {
                    continue;
                }
            }
            if (!finished)
            {
                // Experience above the sum of all rows gives the table length.
                qhlevel = Convert.ToUInt32(m_Config.Length);
            }
        }
        return qhlevel;
    }
}
