/*
 * Loads the angel-star configuration into three static lists that other code reads. It copies help
 * entries from HelpManage and reads award rows and honor rows from two CSV files. Init clears and
 * refills every list, so calling it again replaces the data rather than appending to it. The honor
 * list ends up sorted by define id from highest to lowest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class AngelStarHelpInfo
{
    internal string m_title;
    internal string m_content;
}
class AngelStarAwardInfo
{
    internal uint m_defineid;
    internal uint m_nextdefineid;
    internal string m_enclist;
}
class AngelStarHonorInfo
{
    internal uint m_defineid;
    internal string m_title;
    internal string m_des;
    internal uint m_needrank;
    internal uint m_needhonor;
    internal string m_attribute;
}
static class AngelStarManage
{
    internal static List<AngelStarHelpInfo> m_AngelStarHelpInfo = new List<AngelStarHelpInfo>();
    internal static List<AngelStarAwardInfo> m_AngelStarAwardInfo = new List<AngelStarAwardInfo>();
    internal static List<AngelStarHonorInfo> m_AngelStarHonorInfo = new List<AngelStarHonorInfo>();
    /// <summary>
    /// Fills the three lists in a fixed order; each loader clears its own list first, so repeated
    /// calls leave no duplicates.
    /// </summary>
    internal static void Init()
    {
        getAngelStarHelpInfo();
        getAngelStarAwardInfo();
        getAngelStarHonorInfo();
    }
    static void getAngelStarHelpInfo()
    {
        m_AngelStarHelpInfo.Clear();
        // Help ids 8 through 11 inclusive are copied (four at most); ids that HelpManage returns
        // null for are skipped, so the list may hold fewer entries.
        for (uint i = 8; i < 12; i++)
        {
            HelpInfo info = HelpManage.getHelpInfoByID(i);
            if (info != null)
            {
                AngelStarHelpInfo abcinfo = new AngelStarHelpInfo();
                abcinfo.m_title = info.m_title;
                abcinfo.m_content = info.m_desc;
                m_AngelStarHelpInfo.Add(abcinfo);
            }
        }
    }

    static void getAngelStarAwardInfo()
    {
        m_AngelStarAwardInfo.Clear();
        // Each CSV line becomes one row, with fields read in column order: define id, next define
        // id, then the raw encoded list string.
        CSVReader reader = new CSVReader("config/teampvpenc.csv");
        while (reader.NextLine())
        {
            AngelStarAwardInfo info = new AngelStarAwardInfo();
            info.m_defineid = reader.NextUInt();
            info.m_nextdefineid = reader.NextUInt();
            info.m_enclist = reader.NextString();
            m_AngelStarAwardInfo.Add(info);
        }
    }

    static void getAngelStarHonorInfo()
    {
        m_AngelStarHonorInfo.Clear();
        CSVReader reader = new CSVReader("config/teampvphonor.csv");
        while (reader.NextLine())
        {
            AngelStarHonorInfo info = new AngelStarHonorInfo();
            // Columns are read positionally, so the CSV column order must match this read order
            // exactly.
            info.m_defineid = reader.NextUInt();
            info.m_title = reader.NextString();
            info.m_des = reader.NextString();
            info.m_needrank = reader.NextUInt();
            info.m_needhonor = reader.NextUInt();
            info.m_attribute = reader.NextString();
            m_AngelStarHonorInfo.Add(info);
        }
        // List.Sort is not stable, so rows sharing a define id may end up in any order relative to
        // each other.
        m_AngelStarHonorInfo.Sort(SortFunction);
    }
        static int SortFunction(AngelStarHonorInfo a, AngelStarHonorInfo b)
        {
            // Arguments are compared in reverse to get descending order: for a=3 and b=5,
            // 5.CompareTo(3) is positive, so a is placed after b.
            int ret = b.m_defineid.CompareTo(a.m_defineid);
            return ret;
        }

    internal static void OnUpdate()
    {
    }
   

}
