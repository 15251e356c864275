/*
 * Maps levels to string arrays loaded from config/OpenFunction.csv into a static Hashtable.
 * GetOpenFuntion returns the entry for a level, but withholds it when that level equals OpenLimit
 * entry 77's open level and the ZhenFa module state is false.
 */
using System;
using UnityEngine;
using System.Collections;

internal class OpenFunction
{
    internal class NewFuntion
    {
        internal UInt32 m_uLevel;
        internal string[] m_strOpenFuntions;
    }

    internal static Hashtable m_listOpenFuntion = new Hashtable();

    internal static void Init()
    {
        CSVReader l_reader = new CSVReader("config/OpenFunction.csv");
        while (l_reader.NextLine())
        {
            UInt32 level = l_reader.NextUInt();
            // Level 0 rows are skipped. A level appearing twice makes Hashtable.Add throw
            // ArgumentException.
            if (level == 0)
            {
                continue;
            }

            OpenFunction.NewFuntion l_newfunction = new OpenFunction.NewFuntion();
            l_newfunction.m_uLevel = level;
            l_newfunction.m_strOpenFuntions = l_reader.NextStringArray();
            m_listOpenFuntion.Add(l_newfunction.m_uLevel, l_newfunction);
        }
    }

    internal static NewFuntion GetOpenFuntion(UInt32 uLevel)
    {
        // Keys are boxed UInt32 values, and a boxed int would not match them, so lookups must pass
        // a UInt32 as uLevel does.
        if (m_listOpenFuntion.ContainsKey(uLevel))
        {
            OpenLimit.LimitItem l_openlimit = OpenLimit.GetOpenLimit(77u);
            if (l_openlimit != null && l_openlimit.m_nOpenLevel == uLevel)
            {
                if (!ModuleManager.GetModuleState(EModule.ZhenFa))
                {
                    return null;
                }
            }
            

            return (NewFuntion)m_listOpenFuntion[uLevel];
        }
        return null;
    }
}
