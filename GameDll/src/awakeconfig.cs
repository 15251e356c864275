/*
 * Loads rows from config/partnerupcolor.csv into a static Hashtable keyed by row id. Lookups work
 * by partner id and level, or by row id. Init must run before either lookup, and both lookups scan
 * every entry and return null when nothing matches.
 */
using System;
using UnityEngine;
using System.Collections;

internal class AwakeConfig
{
    /// <summary>
    /// One CSV row. Columns are read in field order, so the CSV must list them in that order.
    /// </summary>
    internal class AwakeParam
    {
        internal UInt32 m_nID;//进阶id
        internal UInt32 m_nDefinID;//使用伙伴id
        internal UInt32 m_nLevel;//进阶字段
        internal UInt32 m_nNextDefinID;//进阶后id
        internal string m_strUseItems;//进阶使用物品
        internal string m_strUsePartner;//进阶使用伙伴
        internal string m_strAttrBase;//进阶属性
        internal string m_strAttrOther;//进阶特殊英雄属性
        internal string m_strAttrOtherDesc;//进阶特殊英雄属性描述
    }

    internal static Hashtable m_AwakeParamList = new Hashtable();

    internal static void Init()
    {
        // Clearing first lets Init run again without Hashtable.Add throwing on keys already
        // present. A duplicate id within the file still throws ArgumentException.
        m_AwakeParamList.Clear();

        CSVReader l_reader = new CSVReader("config/partnerupcolor.csv");
        while (l_reader.NextLine())
        {
            UInt32 nID = l_reader.NextUInt();
            // A row whose first column reads as 0 is skipped before its other columns are read.
            if (nID == 0)
            {
                continue;
            }

            AwakeParam l_awakeparam = new AwakeParam();

            l_awakeparam.m_nID = nID;
            l_awakeparam.m_nDefinID = l_reader.NextUInt();
            l_awakeparam.m_nLevel = l_reader.NextUInt();
            l_awakeparam.m_nNextDefinID = l_reader.NextUInt();
            l_awakeparam.m_strUseItems = l_reader.NextString();
            l_awakeparam.m_strUsePartner = l_reader.NextString();
            l_awakeparam.m_strAttrBase = l_reader.NextString();
            l_awakeparam.m_strAttrOther = l_reader.NextString();
            l_awakeparam.m_strAttrOtherDesc = l_reader.NextString();
            
            m_AwakeParamList.Add(nID, l_awakeparam);
        }
    }

    internal static AwakeParam GetAwakeParam(UInt32 defineID, UInt32 nLevel)
    {
        // Hashtable enumeration order is unspecified, so when several rows share defineID and
        // nLevel, which one comes back is not fixed.
        foreach (UInt32 roleId in m_AwakeParamList.Keys)
        {
            AwakeParam l_awakeparam = (AwakeParam)m_AwakeParamList[roleId];
            if (l_awakeparam.m_nDefinID == defineID && l_awakeparam.m_nLevel == nLevel)
            {
                return l_awakeparam;
            }
        }

        return null;
    }

    internal static AwakeParam GetAwakeParamByID(UInt32 nID)
    {
        // Every entry is stored under its own m_nID, so this scan finds the same entry as indexing
        // m_AwakeParamList by nID, only in linear time.
        foreach (UInt32 roleId in m_AwakeParamList.Keys)
        {
            AwakeParam l_awakeparam = (AwakeParam)m_AwakeParamList[roleId];
            if (l_awakeparam.m_nID == nID)
            {
                return l_awakeparam;
            }
        }

        return null;
    }
}
