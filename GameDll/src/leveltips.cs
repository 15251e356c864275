/*
 * Reads config/level_tips.csv into a static array in file order and looks entries up by 1-based
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class LevelTips
{
    internal class Config
    {
        internal UInt32 m_udefineid;
        internal UInt32 m_uLevel;
        internal string m_uawards;
        internal string m_uicon;
        internal string m_udes;
       
    }
    internal static Config[] m_LevelTips = null;

    internal static void Init()
    {
        //读表
        CSVReader l_reader = new CSVReader("config/level_tips.csv");
        List<Config> listUserdata = new List<Config>();
        while (l_reader.NextLine())
        {
            Config oItem = new Config();

            oItem.m_udefineid = l_reader.NextUInt();
            oItem.m_uLevel = l_reader.NextUInt();
            oItem.m_uawards = l_reader.NextString();
            oItem.m_uicon = l_reader.NextString();
            oItem.m_udes = l_reader.NextString();

            
            listUserdata.Add(oItem);
        }
        m_LevelTips = listUserdata.ToArray();
    }


    /// <summary>
    /// defineid is a position, not m_udefineid: 3 returns the third row read, and 0 or anything
    /// past the row count returns null. Init must run first, because m_LevelTips starts as null.
    /// </summary>
    internal static LevelTips.Config GetLevelTips(UInt32 defineid)
    {
         if (defineid > 0 && defineid <= m_LevelTips.Length)
        {
            return m_LevelTips[defineid - 1];
        }
        return null;
    }
}
