/*
 * Loads face-animation entries from config/faceanim.csv into a static array, which GetAnim reads
 * by array position rather than by the stored m_uID. Init must run first, since m_FaceAnim is null
 * until then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动态表情动画配置
/// </summary>
static class FaceAnim
{
	//配置
	public class Config
	{
        public uint m_uID;
		public string[] m_strImage;
	}

	//配置动画
	public static Config[] m_FaceAnim;

	//初始化
	public static void Init()
	{
		CSVReader file = new CSVReader(@"config/faceanim.csv");
		List<Config> list = new List<Config>();
		while(file.NextLine())
		{
			Config config = new Config();
            config.m_uID = file.NextUInt();
			config.m_strImage = file.NextStringArray();
			list.Add(config);
		}
		m_FaceAnim = list.ToArray();
	}

	//读取一个动态表情的配置
	public static Config GetAnim(uint uID)
	{
        // The position matches m_uID only when the CSV IDs run 0, 1, 2 in row order; with 3 rows,
        // uID 3 returns null.
        if (uID < m_FaceAnim.Length)
        {
            return m_FaceAnim[uID];
        }
        else
        {
            return null;
        }
	}
}
