/*
 * Holds static tables that Init loads from CSV and that are then queried by node type.
 * LoadTimeCtrl builds one TimeCtrl per row, each holding uint arrays, and GetTime maps a NodeType
 * value n to row n-1. GetValue then picks one entry of such an array by a VIP level. Init must run
 * before GetTime, since m_TimeCtrl is null until then.
 */
using System.Collections.Generic;

internal static class DuplicateTime
{
    private static DuplicateTime.TimeCtrl[] m_TimeCtrl;
    private static uint[] m_uTimeLimit;

    private static void LoadTimeCtrl()
    {
        List<DuplicateTime.TimeCtrl> pValues = new List<DuplicateTime.TimeCtrl>();
        CSVReader pRead = new CSVReader("config/dup_time_ctrl.csv");
        while (pRead.NextLine())
        {
            DuplicateTime.TimeCtrl pCtrl = new DuplicateTime.TimeCtrl();
            // Columns are read from left to right as the type and then four uint arrays.
            // Reordering these calls would shift every later column.
            pCtrl.m_Type = (Duplicate.NodeType) pRead.NextUInt();
            pCtrl.m_uStartCount = pRead.NextUIntArray();
            pCtrl.m_uResetCount = pRead.NextUIntArray();
            pCtrl.m_uBuyCount = pRead.NextUIntArray();
            pCtrl.m_uBuyCost = pRead.NextUIntArray();
            pValues.Add(pCtrl);
        }
        // Rows keep their file order, so a row's position, not its m_Type, decides which NodeType
        // returns it.
        m_TimeCtrl = pValues.ToArray();
    }

    private static void LoadTimeLimit()
    {
        List<uint> pValues = new List<uint>();
        CSVReader pRead = new CSVReader("config/dup_time_ctrl.csv");
        while (pRead.NextLine())
        {
            uint taskid = pRead.NextUInt();
            uint dupid = pRead.NextUInt();
            pValues.Add(dupid);
        }
        m_uTimeLimit = pValues.ToArray();
    }

    internal static void Init()
    {
        LoadTimeCtrl();
        LoadTimeLimit();
    }

    internal static DuplicateTime.TimeCtrl GetTime(Duplicate.NodeType nodeType)
    {
        // Types are 1-based: with 3 rows, nodeType 1 to 3 map to indices 0 to 2, while 0 or 4
        // returns null. The stored m_Type is never compared.
        if (((int) nodeType) >= 1 && ((int) nodeType) <= m_TimeCtrl.Length)
        {
            return m_TimeCtrl[((int) nodeType) - 1];
        }
        return null;
    }

    internal static uint GetValue(uint[] uValue, uint uVipLevel)
    {
        // Levels past the end return 0 instead of throwing. For a 5-element array, level 4 gives
        // the last entry and level 5 gives 0.
        if (uVipLevel < uValue.Length)
        {
            return uValue[uVipLevel];
        }
        return 0;
    }

    /// <summary>
    /// Holds one row of the time control table; each array field is one column as parsed by
    /// NextUIntArray.
    /// </summary>
    internal class TimeCtrl
    {
        internal uint[] m_uBuyCost;
        internal uint[] m_uBuyCount;
        internal uint[] m_uResetCount;
        internal uint[] m_uStartCount;
        internal Duplicate.NodeType m_Type;
    }
}
