using System;
using System.Collections.Generic;

// 装备
/// <summary>
/// Equipment table, config/equip.csv. Each row starts with id, name and kind; rows of kind "fabao"
/// are treasures and are handed to ItemFabao.AddFabao, which reads the rest of the row. Both kinds
/// then share the column layout equippos, quality, icon, mesh, base/strengthen/refine attributes,
/// description, and so on.
/// </summary>
internal class ItemEquip
{
    internal class Config : Item.Config
    {
        internal string m_strEquipPos;
        internal Item.ItemAttribute[] m_AttrBase;
        internal Item.ItemAttribute[] m_AttrQH;
        internal Item.ItemAttribute[] m_AttrJL;
        internal uint m_uTaozhuang;     //套装ID
    }

    internal static System.Collections.Hashtable m_Equip = new System.Collections.Hashtable();

    internal static void Init()
    {
        CSVReader csv = new CSVReader("config/equip.csv");
        while (csv.NextLine())
        {
            uint uID = csv.NextUInt();
            if (uID == 0)
            {
                continue;
            }
            string strName = csv.NextString();
            string strKind = csv.NextString();
            if (strKind.Trim() == "fabao")
            {
                ItemFabao.AddFabao(csv, uID, strName);
                continue;
            }
            if (GetEquip(uID) != null)
            {
                continue;
            }

            Config cfg = new Config();
            cfg.m_Type = Item.ItemType.Equip;
            cfg.m_uID = uID;
            cfg.m_strName = strName;
            cfg.m_strEquipPos = csv.NextString();
            cfg.m_uQuality = csv.NextUInt();
            cfg.m_strIcon = csv.NextString();
            string strMesh = csv.NextString();
            cfg.m_AttrBase = csv.NextAttributeArray();
            cfg.m_AttrQH = csv.NextAttributeArray();
            cfg.m_AttrJL = csv.NextAttributeArray();
            cfg.m_strDesc = csv.NextString();
            cfg.m_uTaozhuang = csv.NextUInt();
            cfg.m_Getway = csv.NextGetway();

            // Refine skill ids are separated by semicolons, e.g. "101;102".
            string strSkill = csv.NextString();
            if (strSkill.Length > 0)
            {
                string[] skill = strSkill.Split(';');
                foreach (string s in skill)
                {
                    cfg.m_jlskills.Add(System.Convert.ToUInt32(s));
                }
            }

            m_Equip.Add(cfg.m_uID, cfg);
            Item.AddItem(cfg);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    internal static Config GetEquip(uint uID)
    {
        return (Config)m_Equip[uID];
    }
}
