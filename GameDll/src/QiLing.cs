/*
 * Loads config/qilingbase.csv into a static table keyed by ID. Each row is also registered as a
 * QiLing item through Item.AddItem, so it can be found both through GetQiLing and as an item.
 */
using System.Collections;

internal class QiLing
{
	internal class Config : Item.Config
	{
		internal int m_nPower;

		internal int m_nSP;

		internal int m_nCount;

		internal RenderConfig.Render m_Render;
	}

	internal static Hashtable m_QiLing = new Hashtable();

	internal static void Init()
	{
		CSVReader cSVReader = new CSVReader("config/qilingbase.csv");
		while (cSVReader.NextLine())
		{
			uint num = cSVReader.NextUInt();
			// ID 0 and repeated IDs are skipped, so the first row for an ID wins.
			if (num == 0 || GetQiLing(num) != null)
			{
				continue;
			}
			Config config = new Config();
			config.m_uID = num;
			config.m_Type = Item.ItemType.QiLing;
			config.m_strName = cSVReader.NextString();
			config.m_strDesc = cSVReader.NextString();
			config.m_uQuality = cSVReader.NextUInt();
			config.m_nPower = cSVReader.NextInt();
			config.m_nSP = cSVReader.NextInt();
			config.m_nCount = cSVReader.NextInt();
			config.m_Render = RenderConfig.GetConfig(cSVReader.NextUInt());
			config.m_strIcon = cSVReader.NextString();
			m_QiLing.Add(config.m_uID, config);
			Item.AddItem(config);
			// A row with an unknown render id is still registered; the problem is only logged.
			if (config.m_Render == null)
			{
				MainLoop.LogError("Invalid QL Render:" + num);
			}
		}
	}

	internal static Config GetQiLing(uint uID)
	{
		return (Config)m_QiLing[uID];
	}
}
