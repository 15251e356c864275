/*
 * Loads config/gongluegetway.csv as pairs of id and type. Init replaces the whole list. GetType
 * scans linearly and returns the type of the first row with the id, or -1 when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

class TuijianGetWayConfig
{
    internal class TuijianConfig
    {
        internal uint m_defineid;
        internal int m_type;
    }

    internal static List<TuijianConfig> m_TuijianConfig = new List<TuijianConfig>();

    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/gongluegetway.csv");
        m_TuijianConfig = new List<TuijianConfig>();
        while (reader.NextLine())
        {
            TuijianConfig _tuijian = new TuijianConfig();
            _tuijian.m_defineid = reader.NextUInt();
            _tuijian.m_type = reader.NextInt();
            m_TuijianConfig.Add(_tuijian); 
        }
    }

    internal static int GetType(uint uid)
    {

        for (int i = 0; i < m_TuijianConfig.Count; i++)
        {
            if (m_TuijianConfig[i].m_defineid == uid)
            {
                return m_TuijianConfig[i].m_type;
            }
        }
        return -1;
    }
}
