/*
 * Loads refinement rows from a CSV into an array, each row an ID followed by five stone, five
 * fabao and five money values. GetExp indexes that array by level, so lookup depends on row order,
 * not on the ID column. Init must run before GetExp.
 */
using UnityEngine;
using System.Collections.Generic;

class ItemFabaoJLExp
{
	internal class Config
	{
		internal uint m_uID;
		internal uint[] m_Stone;
		internal uint[] m_Fabao;
		internal uint[] m_Money;
	}
	
	internal static Config[] m_Config = null;
	
	internal static void Init()
	{
		List<Config> data = new List<Config>();
		CSVReader reader = new CSVReader("config/fabao_jinglian.csv");
		while (reader.NextLine())
		{
			Config config = new Config();
			config.m_uID = reader.NextUInt();
			config.m_Stone = new uint[5];
			config.m_Fabao = new uint[5];
			config.m_Money = new uint[5];
			
			for(int i = 0; i < config.m_Stone.Length; ++i)
            {
                config.m_Stone[i] = reader.NextUInt();
            }	
            for(int i = 0; i < config.m_Fabao.Length; ++i)
            {
                config.m_Fabao[i] = reader.NextUInt();
            }	
			for(int i = 0; i < config.m_Money.Length; ++i)
            {
                config.m_Money[i] = reader.NextUInt();
            }
			
			data.Add(config);
		}
		m_Config = data.ToArray();
	}
	
	/// <summary>
	/// Returns null for any level at or beyond the row count.
	/// </summary>
	internal static Config GetExp(uint uLevel)
    {
        if(uLevel < m_Config.Length)
        {
            return m_Config[uLevel];
        }
        else
        {
            return null;
        }
    }
	
	internal static uint GetJLMaxLevel()
	{
		// The cap is fixed at 20, whatever the number of loaded rows.
		return 20;
	}
}
