/*
 * Loads three CSV tables into static lists: skip rows pairing an id with a semicolon-separated id
 * string, skip-all rows pairing an id with a task id, and a plain id list. GetSkipId turns the
 * first matching skip row into a list of numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class GuideSkipConfig
{
    internal class SkipConfig
    {
        internal UInt32 m_defineid;
        internal string m_skipId;
    }

    internal class SkipAllConfig
    {
        internal UInt32 m_defineid;
        internal UInt32 m_taskid;
    }

    internal static List<SkipConfig> m_SkipConfig = new List<SkipConfig>();
    internal static List<SkipAllConfig> m_SkipAllConfig = new List<SkipAllConfig>();
    internal static List<UInt32> m_BackMainIds = new List<uint>();

    internal static void Init()
    {
        CSVReader l_inputreader = new CSVReader("config/skipguide.csv");
        // The first two lists are replaced on each Init. m_BackMainIds is only appended to, so a
        // second Init call adds its rows again.
        m_SkipConfig = new List<SkipConfig>();
        while (l_inputreader.NextLine())
        {
            SkipConfig l_skipconfig = new SkipConfig();
            l_skipconfig.m_defineid = l_inputreader.NextUInt();
            l_skipconfig.m_skipId = l_inputreader.NextString();
            m_SkipConfig.Add(l_skipconfig);
        }

        CSVReader l_inputSkipReader = new CSVReader("config/skipallguide.csv");
        m_SkipAllConfig = new List<SkipAllConfig>();
        while (l_inputSkipReader.NextLine())
        {
            SkipAllConfig l_skipconfig = new SkipAllConfig();
            l_skipconfig.m_defineid = l_inputSkipReader.NextUInt();
            l_skipconfig.m_taskid = l_inputSkipReader.NextUInt();
            m_SkipAllConfig.Add(l_skipconfig);
        }

        CSVReader l_inputBackreader = new CSVReader("config/backmainguideid.csv");
        while (l_inputBackreader.NextLine())
        {
            UInt32 l_id = l_inputBackreader.NextUInt();
            m_BackMainIds.Add(l_id);
        }
    }

    /// <summary>
    /// Only the first row with a matching id is used, and no match gives an empty list. For
    /// example, "101;102;103" becomes [101, 102, 103]. An empty or non-numeric piece, such as one
    /// left by a trailing ';', makes Convert.ToUInt32 throw FormatException.
    /// </summary>
    internal static List<UInt32> GetSkipId(UInt32 id)
    {
        List<UInt32> l_ids = new List<uint>();
        for (int i = 0; i < m_SkipConfig.Count; i++)
        {
            if (m_SkipConfig[i].m_defineid == id)
            {
                string l_skiptostring = m_SkipConfig[i].m_skipId;
                string[] strArray = l_skiptostring.Split(new char[] { ';' });

                for (int num = 0; num < strArray.Length; num++)
                {
                    UInt32 l_id = Convert.ToUInt32(strArray[num]);
                    l_ids.Add(l_id);
                }
                break;
            }
        }
        return l_ids;
    }

}
