/*
 * Loads four CSV tables into static lists: formation activity entries, lucky chest rewards, lucky
 * wheel rewards and lucky wheel costs. Each getter then looks up a row by its define ID. Init must
 * run before any getter. Each row is appended as it is read and the lists are never cleared, so a
 * second Init call would add every row again. Lookups return the first matching row, so a repeated
 * ID in a CSV shadows its later copies.
 */
using System.Collections.Generic;
using UnityEngine;

class FormationActConfig
{
    internal static List<FormationActData> m_FormationActDataList = new List<FormationActData>();
    internal static List<LuckyChestData> m_LuckyChestList = new List<LuckyChestData>();
    internal static List<LucyData> m_LuckyList = new List<LucyData>();
    internal static List<LucyCostData> m_LuckyCostList = new List<LucyCostData>();
    /// <summary>
    /// Field order follows the column order that Init reads from FormationAct.csv.
    /// </summary>
    internal class FormationActData
    {
        public uint m_nDefineID;
        public string m_name;
        public uint m_formation;
        public uint m_icon;
        public uint m_bossModelId;
        public string m_reward;
        public string m_desc1;
        public string m_desc2;
    }

    //宝箱类
    internal class LuckyChestData
    {
        public uint m_nDefineID;
        public uint m_nTimes;
        public string m_reward;
    }
    //幸运轮盘奖励
    internal class LucyData
    {
        public uint m_nDefineID;
        public string m_reward;
    }
    //幸运轮盘消耗
    internal class LucyCostData
    {
        public uint m_nDefineID;
        public uint m_cost;
    }
    internal static void Init()
    {
        // FormationAct.csv
        CSVReader reader_actdata = new CSVReader("config/FormationAct.csv");

        // Columns are read by position, so the sequence of Next calls must match the CSV column
        // layout exactly.
        while (reader_actdata.NextLine())
        {
            FormationActData data = new FormationActData();

            data.m_nDefineID = reader_actdata.NextUInt();
            data.m_name = reader_actdata.NextString();
            data.m_formation = reader_actdata.NextUInt();
            data.m_icon = reader_actdata.NextUInt();
            data.m_bossModelId = reader_actdata.NextUInt();
            data.m_reward = reader_actdata.NextString();
            data.m_desc1 = reader_actdata.NextString();
            data.m_desc2 = reader_actdata.NextString();

            m_FormationActDataList.Add(data);
        }

        // FormationActLuckyChest.csv
        CSVReader reader_luckychest = new CSVReader("config/FormationActLuckyChest.csv");

        // Each chest row holds its define ID, then a times count, then a reward string.
        while (reader_luckychest.NextLine())
        {
            LuckyChestData data = new LuckyChestData();

            data.m_nDefineID = reader_luckychest.NextUInt();
            data.m_nTimes = reader_luckychest.NextUInt();
            data.m_reward = reader_luckychest.NextString();

            m_LuckyChestList.Add(data);
        }

        // FormationActLucky.csv
        CSVReader reader_lucy = new CSVReader("config/FormationActLucky.csv");

        while (reader_lucy.NextLine())
        {
            LucyData data = new LucyData();

            data.m_nDefineID = reader_lucy.NextUInt();
            data.m_reward = reader_lucy.NextString();

            m_LuckyList.Add(data);
        }

        // FormationActLuckyCost.csv
        CSVReader reader_lucycost = new CSVReader("config/FormationActLuckyCost.csv");

        while (reader_lucycost.NextLine())
        {
            LucyCostData data = new LucyCostData();

            data.m_nDefineID = reader_lucycost.NextUInt();
            data.m_cost = reader_lucycost.NextUInt();

            m_LuckyCostList.Add(data);
        }
    }

    /// <summary>
    /// Linear scan by define ID that returns null when no row matches; the next two getters follow
    /// the same pattern for their tables.
    /// </summary>
    internal static FormationActData GetData(uint uid)
    {
        for (int i = 0; i < m_FormationActDataList.Count; ++i)
        {
            if (m_FormationActDataList[i].m_nDefineID == uid)
                return m_FormationActDataList[i];
        }

        return null;
    }

    internal static LuckyChestData GetLucyChestData(uint uid)
    {
        for (int i = 0; i < m_LuckyChestList.Count; ++i)
        {
            if (m_LuckyChestList[i].m_nDefineID == uid)
                return m_LuckyChestList[i];
        }

        return null;
    }

    internal static LucyData GetLucyData(uint uid)
    {
        for (int i = 0; i < m_LuckyList.Count; ++i)
        {
            if (m_LuckyList[i].m_nDefineID == uid)

                return m_LuckyList[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the cost of the matching row, or the cost of the last row when no ID matches. For
    /// example, with rows for IDs 1 to 3 and uid 5, it returns the cost of ID 3. If the table is
    /// empty, indexing at Count - 1 throws ArgumentOutOfRangeException.
    /// </summary>
    internal static uint GetLucyCostNum(uint uid)
    {
        for (int i = 0; i < m_LuckyCostList.Count; i++)
        {
            if (m_LuckyCostList[i].m_nDefineID == uid)
                return m_LuckyCostList[i].m_cost;
        }

        return m_LuckyCostList[m_LuckyCostList.Count - 1].m_cost;
    }

}
