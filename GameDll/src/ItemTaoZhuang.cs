/*
 * Parses config/taozhuang.csv into m_Taozhuang, one Config per nonzero ID, holding a name, a list
 * of attribute name/value pairs and the part IDs that belong to it. GetTaozhuang looks entries up
 * by ID and returns null for unknown ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class ItemTaozhuang
{
    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/taozhuang.csv");
        while (reader.NextLine())  //NextLine()，一行一行读csv中的内容
        {
            uint uID = reader.NextUInt();    //所有NextUInt()获得的都是一行中的一个变量, 这个变量是一个cell
            if (uID == 0)
                continue;
            // A repeated ID keeps its first row, and this check also keeps Hashtable.Add from
            // throwing on a duplicate key.
            if (GetTaozhuang(uID) != null)
                continue;

            Config config = new Config();
            config.m_uID = uID;

            config.m_strName = reader.NextString();

            // The description and quality cells are read only to advance to the attribute cell;
            // their values are not stored.
            string strDesc = reader.NextString();  //所有NextString()获得的都是一行中的一个变量

            string strQuality = reader.NextString();

            
            List<string> attrs = new List<string>();   //List是属于System.Collections.Generic的一个类
            string strValue = reader.NextString();
            // Attribute groups are split by ';' and then by '|', and all pieces go into one flat
            // list; for example, "atk+10|def+5;hp+100" gives three entries.
            string[] strValues = strValue.Split(';');  //strValues是一个string型数组
            foreach (string values in strValues)
            {
                string[] Values = values.Split('|');
                for (int i = 0; i < Values.Length; i++)
                {
                    attrs.Add (Values[i]);
                }
            }

            Item.ItemAttribute[] ItemAttributes = new Item.ItemAttribute[attrs.Count];
            for (int i = 0; i < attrs.Count; i++)
            {
                string[] Values = attrs[i].Split('+');
                // Only entries with exactly one '+' get an object, and any other entry leaves a
                // null slot in the array. A value that fails to parse stays 0.
                if (Values.Length == 2)
                {
                    ItemAttributes[i] = new Item.ItemAttribute();
                    ItemAttributes[i].m_strAttrName = Values[0];
                    float.TryParse(Values[1], out ItemAttributes[i].m_fValue);
                }
            }
            config.m_Attr = ItemAttributes;

            string strArray = reader.NextString();
            string[] Parts = strArray.Split('|');
            uint[] PartIDs = new uint[Parts.Length];   
            for (int i = 0; i < Parts.Length; i++)
            {
                // Part IDs are '|'-separated, and a piece that does not parse becomes 0.
                uint.TryParse(Parts[i], out PartIDs[i]);
            }
            config.m_PartID = PartIDs;

            m_Taozhuang.Add(config.m_uID, config);
        }
    }


    internal static Config GetTaozhuang(uint uID)
    {
        // Hashtable returns null for a missing key, so the cast yields null for an unknown ID.
        Config taozhuang = (Config)m_Taozhuang[uID];
        return taozhuang;
    }


    internal class Config
    {
        internal uint m_uID;
        internal string m_strName;
        internal Item.ItemAttribute[] m_Attr;
        internal uint[] m_PartID;
    }

    internal static Hashtable m_Taozhuang = new Hashtable();   //Hastable 是c#的哈希表
}
