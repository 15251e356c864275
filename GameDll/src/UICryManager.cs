/*
 * Loads crystal config rows from a CSV file into a static Hashtable keyed by id and looks them up
 * by id; Init must run before getCrystalDataById can find anything.
 */
using System.Collections;
using UnityEngine;

internal static class UICryManager
{
    internal class ConfigCrystal
    {
        internal uint m_id;
        internal string m_name;
        internal string m_sgz;
        internal uint m_level;
        internal string m_shuxing;
        internal uint m_sgzColor;
        internal string m_item;
        internal uint m_need;
        internal string m_info;        
    }

    internal static Hashtable m_CryStalData = new Hashtable();
    internal static void Init()
    {
        paseDataFormConfig();
    }

    private static void paseDataFormConfig()
    {
        CSVReader cd = new CSVReader("config/shengmingshuijing.csv");
        while (cd.NextLine())
        {
            // Columns are read in field order, so these reads must match the CSV column order.
            ConfigCrystal type = new ConfigCrystal();
            type.m_id = cd.NextUInt();
            type.m_name = cd.NextString();
            type.m_sgz = cd.NextString();
            type.m_level = cd.NextUInt();
            type.m_shuxing = cd.NextString();
            type.m_sgzColor = cd.NextUInt();
            type.m_item = cd.NextString();
            type.m_need = cd.NextUInt();
            type.m_info = cd.NextString();
            // The first row with a given id is kept and later duplicates are skipped.
            if (!m_CryStalData.ContainsKey(type.m_id))
            {
                m_CryStalData.Add(type.m_id, type);
            }
        }
    }

    internal static ConfigCrystal getCrystalDataById(uint id)
    {
        // An unknown id gives null.
        ConfigCrystal data = null;
        if (m_CryStalData.ContainsKey(id))
        {
            data = (ConfigCrystal)m_CryStalData[id];
        }
        return data;
    }
}
