/*
 * Each row of the item table, read in a fixed column order, becomes one magic-treasure config. It
 * is stored in m_Fabao by ID and also passed to the general Item registry, where GetFabao and Item
 * look it up later. A repeated ID logs an error and keeps the first entry in m_Fabao, but the new
 * config is still passed to Item.AddItem.
 */
using UnityEngine;
using System.Collections;

// 法宝
internal class ItemFabao
{
    internal class Config : Item.Config
    {
        internal uint m_uExp;
        internal string m_strEquipPos;
        internal Item.ItemAttribute[] m_AttrBase;
        internal Item.ItemAttribute[] m_AttrQH;
        internal Item.ItemAttribute[] m_AttrJL;
    }

    /// <summary>
    /// Keys are boxed uint IDs, so a lookup must also pass a uint and not an int.
    /// </summary>
    internal static System.Collections.Hashtable m_Fabao = new System.Collections.Hashtable();

    internal static void AddFabao(CSVReader csv, uint uID, string strName)
    {
        Config cfg = new Config();
        cfg.m_Type = Item.ItemType.Fabao;
        cfg.m_uID = uID;
        cfg.m_strName = strName;
        // The Next* calls consume columns in sequence, so their order must match the table's
        // column layout.
        cfg.m_strEquipPos = csv.NextString();
        cfg.m_uQuality = csv.NextUInt();
        cfg.m_strIcon = csv.NextString();
        string strMesh = csv.NextString();
        cfg.m_AttrBase = csv.NextAttributeArray();
        cfg.m_AttrQH = csv.NextAttributeArray();
        cfg.m_AttrJL = csv.NextAttributeArray();
        cfg.m_strDesc = csv.NextString();
        cfg.m_uExp = csv.NextUInt();
        cfg.m_Getway = csv.NextGetway();

        // The skill column is a list of numeric IDs separated by semicolons, e.g. "101;102" adds
        // 101 and 102. An empty piece such as the one in "101;" makes Convert.ToUInt32 throw.
        string strSkill = csv.NextString();
        if (strSkill.Length > 0)
        {
            string[] skill = strSkill.Split(';');
            foreach(string s in skill){
                cfg.m_jlskills.Add(System.Convert.ToUInt32(s));
            }
        }

        if (!m_Fabao.ContainsKey(cfg.m_uID))
            m_Fabao.Add(cfg.m_uID, cfg);
        else
        {
            Config test=(Config)m_Fabao[cfg.m_uID];
            MainLoop.LogError("exist fabao id:"+cfg.m_uID+"  "+test.m_strName+" "+cfg.m_strName);
        }
        Item.AddItem(cfg);
    }

    internal static Config GetFabao(uint uID)
    {
        // The Hashtable indexer returns null for an unknown ID, and the cast passes that null
        // through.
        return (Config)m_Fabao[uID];
    }
}
