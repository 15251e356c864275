    /*
     * Loads item configs from config/commoditys.csv into the static m_Commodity hashtable, keyed
     * by define ID, and registers each one with Item.AddItem. The ComPos column chooses each
     * item's Item.ItemType. A second pass over config/spcompose.csv then writes compose target,
     * count and needed number into configs that are already loaded, so the commodity file must be
     * read first. The lookup methods search the hashtable by key, by enumeration position or by
     * compose target.
     */
    using System;
using System.Collections;
using UnityEngine;

internal class ItemCommodity
{
    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/commoditys.csv");
        while (reader.NextLine())
        {
            uint uDefineID = reader.NextUInt();
            // Rows with ID 0 are skipped, and so are IDs that were already loaded, so the first
            // row with a given ID wins and the later duplicate rows are not parsed.
            if ((uDefineID != 0) && (GetCommodity(uDefineID) == null))
            {
                ItemCommodity.Config pConfig = new ItemCommodity.Config();
                pConfig.m_uID = uDefineID;
                pConfig.m_strName = reader.NextString();
                // NextString calls whose results are discarded use up columns that are not kept,
                // so later reads stay aligned with the file's columns.
                reader.NextString();
                pConfig.m_ComPos = reader.NextString();
                // Exact tests on the trimmed value come first, then substring tests on the raw
                // value in order. "fabaosp" is caught by its exact test before the general "sp"
                // test, while "xyzsp" falls to CommoditySP. A value that matches none leaves
                // m_Type at its default.
                if (pConfig.m_ComPos.Trim() == "nomalcom")
                {
                    pConfig.m_Type = Item.ItemType.Commodity;
                }
                else if (pConfig.m_ComPos.Trim() == "jxcom")
                {
                    pConfig.m_Type = Item.ItemType.Awakening;
                }
                else if (pConfig.m_ComPos.Trim() == "fabaosp")
                {
                    pConfig.m_Type = Item.ItemType.EnergySP;
                }
                else if (pConfig.m_ComPos.Trim() == "partnersp")
                {
                    pConfig.m_Type = Item.ItemType.PartnerSP;
                }
                else if (pConfig.m_ComPos.Trim() == "petsp")
                {
                    pConfig.m_Type = Item.ItemType.PetSP;
                }
                else if (pConfig.m_ComPos.Trim() == "zfsp")
                {
                    pConfig.m_Type = Item.ItemType.ZhenFaSP;
                }
                else if (pConfig.m_ComPos.Trim() == "zhenfa")
                {
                    pConfig.m_Type = Item.ItemType.Commodity;
                }
                else if (pConfig.m_ComPos.Contains("qilingsp"))
                {
                    pConfig.m_Type = Item.ItemType.QiLingSP;
                }
                else if (pConfig.m_ComPos.Contains("sp"))
                {
                    pConfig.m_Type = Item.ItemType.CommoditySP;
                }
                else if (pConfig.m_ComPos.Contains("autouse"))
                {
                    pConfig.m_Type = Item.ItemType.AutoUse;
                }
                else if (pConfig.m_ComPos.Contains("baoshi"))
                {
                    pConfig.m_Type = Item.ItemType.QiLingBaoShi;
                }
                reader.NextString();
                pConfig.m_strIcon = reader.NextString();
                pConfig.m_uQuality = reader.NextUInt();
                pConfig.m_uUseType = reader.NextUInt();
                // Compose fields start at zero and are filled only for commodities named in
                // spcompose.csv.
                pConfig.m_uComposeTarget = 0;
                pConfig.m_uComposeCount = 0;
                pConfig.m_uNeedComposeNum = 0;
                pConfig.m_strAttr = reader.NextString();
                pConfig.m_strMakeID = reader.NextString();
                pConfig.m_strDesc = reader.NextString();
                pConfig.m_linkType = reader.NextString();
                reader.NextString();
                reader.NextString();
                reader.NextString();
                pConfig.m_Getway = reader.NextGetway();
                reader.NextString();
                pConfig.m_describebag = reader.NextString();
                pConfig.m_sortBag = reader.NextUInt();
                // Hashtable.Add throws on a duplicate key, which the GetCommodity check above
                // prevents.
                m_Commodity.Add(uDefineID, pConfig);
                Item.AddItem(pConfig);
            }
        }
        reader = new CSVReader("config/spcompose.csv");
        while (reader.NextLine())
        {
            uint vTmpComposeTarget = reader.NextUInt();
            string strComposeGroup = reader.NextString();
            // Each group is count-commodityId-maxNum, and groups are separated by ';'. For
            // example, "2-1001-5;3-1002-6" sets count 2 and needed number 5 on commodity 1001, and
            // count 3 and 6 on commodity 1002, with both pointing at this row's target.
            string[] groups = strComposeGroup.Split(new char[] { ';' });
            if ((groups != null) && (groups.Length > 0))
            {
                int j = 0;
                while (j < groups.Length)
                {
                    string subGroup = groups[j];
                    string[] subValues = subGroup.Split(new char[] { '-' });
                    // Parts beyond the third are ignored, and groups with fewer than three parts
                    // are skipped. An empty group from a trailing ';' splits into one part and is
                    // skipped. Non-numeric parts make Convert.ToUInt32 throw.
                    if (subValues.Length >= 3)
                    {
                        uint vComposeCount = Convert.ToUInt32(subValues[0]);
                        uint vCommodityId = Convert.ToUInt32(subValues[1]);
                        uint vMaxNum = Convert.ToUInt32(subValues[2]);
                        // The Hashtable indexer returns null for an unknown key, so IDs not loaded
                        // from commoditys.csv are skipped. A later row naming the same commodity
                        // overwrites its compose fields.
                        ItemCommodity.Config pCommodity = (ItemCommodity.Config) m_Commodity[vCommodityId];
                        if (pCommodity != null)
                        {
                            pCommodity.m_uComposeTarget = vTmpComposeTarget;
                            pCommodity.m_uComposeCount = vComposeCount;
                            pCommodity.m_uNeedComposeNum = vMaxNum;
                        }
                    }
                    j++;
                }
            }
        }
    }

    internal static ItemCommodity.Config GetCommodityByIndex(uint uIndex)
    {
        // Walks the hashtable's enumeration until it reaches the uIndex-th entry, returning null
        // past the end. Hashtable order is not insertion order, so an index does not match a CSV
        // row, and each call takes time linear in the count.
        long index = 0;
        foreach (DictionaryEntry pED in m_Commodity)
        {
            if (uIndex == index)
            {
                return (pED.Value as ItemCommodity.Config);
            }
            index += 1L;
        }
        return null;
    }

    internal static ItemCommodity.Config GetCommodity(uint uID)
    {
        // The as cast gives null both for unknown IDs and for stored values that are not Config.
        return (m_Commodity[uID] as ItemCommodity.Config);
    }

    internal static uint GetPetComposeCount(uint uQuality)
    {
        // The table is indexed by quality: 2 gives 0x19 (25), 3 gives 50, and so on up to 7 giving
        // 150. Qualities 0, 1 and anything from 8 up give 0.
        uint[] vValue = new uint[] { 0, 0, 0x19, 50, 0x4b, 100, 0x7d, 150 };
        if (uQuality < vValue.Length)
        {
            return vValue[uQuality];
        }
        return 0;
    }

    internal static ItemCommodity.Config GetCommoditySpByTarget(uint id)
    {
        // Returns the first match in hashtable enumeration order, so when several commodities
        // share a target, the one returned is not tied to file order. An id of 0 matches any
        // commodity that has no compose data.
        foreach (DictionaryEntry pED in m_Commodity)
        {
            ItemCommodity.Config pCommodity = (ItemCommodity.Config) pED.Value;
            if (pCommodity.m_uComposeTarget == id)
            {
                return pCommodity;
            }
        }
        return null;
    }

    /// <summary>
    /// Keys are boxed uint define IDs, so lookups must pass uint values, since a boxed int with the
    /// same value is a different key.
    /// </summary>
    internal static Hashtable m_Commodity = new Hashtable();

    /// <summary>
    /// Extends Item.Config with the commodity-only columns and the compose data filled in from
    /// spcompose.csv.
    /// </summary>
    internal class Config : Item.Config
    {
        internal uint m_uComposeTarget;
        internal uint m_uComposeCount;
        internal uint m_uNeedComposeNum;
        internal string m_strMakeID;
        internal string m_ComPos;
        internal string m_linkType;
        internal uint m_uUseType = 0;
        internal string m_strAttr;
    }
}
