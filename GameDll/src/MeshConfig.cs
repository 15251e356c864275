/*
 * Loads mesh.csv into Render entries, each holding a config ID, a file name and position, scale
 * and rotation vectors. Rows with ID 0 are skipped, and so are rows whose ID is already loaded, so
 * the first row for an ID wins. Repeated file names share one string instance. GetConfig needs
 * Init to have created the list.
 */
using UnityEngine;
using System.Collections.Generic;

static class MeshConfig
{
    static List<string> m_ListString;
    static List<Render> m_ListConfig;

    internal class Render
    {
        internal uint m_uConfigID;
        internal string m_strFileName;
        internal Vector3 m_vPosition;
        internal Vector3 m_vScale;
        internal Vector3 m_vRotate;
    }

    internal static void Init()
    {
        m_ListConfig = new List<Render>();
        m_ListString = new List<string>();
        CSVReader reader = new CSVReader("config/mesh.csv");
        while (reader.NextLine())
        {
            uint ID = reader.NextUInt();
            // During loading, GetConfig sees only the rows added so far, so this test drops later
            // duplicates.
            if (ID == 0 || MeshConfig.GetConfig(ID) != null)
                continue;

            Render data = new Render();
            m_ListConfig.Add(data);
            data.m_uConfigID = ID;
            string fileName = reader.NextString();
            // Reuses a stored string equal to this name so that identical names share one
            // reference; only new names are added to m_ListString.
            for (int i = m_ListString.Count - 1; i >= 0; i--)
            {
                if (fileName == m_ListString[i])
                {
                    data.m_strFileName = m_ListString[i];
                    break;
                }
            }
            if (data.m_strFileName == null)
            {
                data.m_strFileName = fileName;
                m_ListString.Add(fileName);
            }
            // Three vectors follow, in column order: position, scale, rotation.
            data.m_vPosition = reader.NextVector3();
            data.m_vScale = reader.NextVector3();
            data.m_vRotate = reader.NextVector3();
        }
    }

    internal static Render GetConfig(uint uID)
    {
        // Scans backward and returns null when the ID is absent.
        for (int i = m_ListConfig.Count - 1; i >= 0; i--)
        {
            if (m_ListConfig[i].m_uConfigID == uID)
                return m_ListConfig[i];
        }
        return null;
    }
}
