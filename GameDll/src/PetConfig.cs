/*
 * Loads pet tables from four CSV files into static lists and answers lookups on them. Init must
 * run before any getter. It replaces every list, so a second call reloads the tables instead of
 * appending to them. Each getter scans its list from the start and returns the first row whose id
 * matches, or null. The experience getters then pick a column from that row by colour 3 to 6.
 */
using System;
using System.Collections.Generic;

class PetConfig
{   
    internal static List<PetBaseData> m_petBaseConfig = new List<PetBaseData>();
    internal static List<PetShengJiData> m_petShengjiConfig = new List<PetShengJiData>();
    internal static List<PetCLData> m_petCLConfig = new List<PetCLData>();
    internal static List<PetBookData> m_petBookConfig = new List<PetBookData>();

    internal static void Init()
    {
        // Fields are read in the order of the file's columns; changing either the file layout or
        // this order shifts every later value in the row.
        CSVReader csv = new CSVReader("config/petbase.csv");
        m_petBaseConfig = new List<PetBaseData>();
        
        while (csv.NextLine())
        {
            PetBaseData petBaseData = new PetBaseData();
            petBaseData.m_defineid = csv.NextUInt();
            petBaseData.m_petName = csv.NextString();
            petBaseData.m_petDesc = csv.NextString();
            petBaseData.m_color = csv.NextUInt();
            petBaseData.m_petSkill = csv.NextString();
            petBaseData.m_atk = csv.NextUInt();
            petBaseData.m_maxHp = csv.NextUInt();
            petBaseData.m_def = csv.NextUInt();
            petBaseData.m_mdef = csv.NextUInt();
            petBaseData.m_atkCZ = csv.NextUInt();
            petBaseData.m_maxHpCZ = csv.NextUInt();
            petBaseData.m_defCZ = csv.NextUInt();
            petBaseData.m_mdefCZ = csv.NextUInt();
            petBaseData.m_zradd1 = csv.NextString();
            petBaseData.m_zradd2 = csv.NextString();
            petBaseData.m_zradd3 = csv.NextString();
            petBaseData.m_extraAdd = csv.NextString();
            petBaseData.m_starConsume = csv.NextString();
            petBaseData.m_huyouSyn = csv.NextUInt();
            petBaseData.m_modelID = csv.NextUInt();
            petBaseData.m_headIcon = csv.NextString();

            m_petBaseConfig.Add(petBaseData);
        };

        csv = new CSVReader("config/petshengji.csv");
        m_petShengjiConfig = new List<PetShengJiData>();

        while (csv.NextLine())
        {
            PetShengJiData petShengJiData = new PetShengJiData();
            petShengJiData.m_defineid = csv.NextUInt();
            petShengJiData.m_color3 = csv.NextUInt();
            petShengJiData.m_color4 = csv.NextUInt();
            petShengJiData.m_color5 = csv.NextUInt();
            petShengJiData.m_color6 = csv.NextUInt();

            m_petShengjiConfig.Add(petShengJiData);
        };

        csv = new CSVReader("config/petcuilian.csv");
        m_petCLConfig = new List<PetCLData>();

        while (csv.NextLine())
        {
            PetCLData petCLData = new PetCLData();
            petCLData.m_defineid = csv.NextUInt();
            petCLData.m_color3 = csv.NextUInt();
            petCLData.m_color4 = csv.NextUInt();
            petCLData.m_color5 = csv.NextUInt();
            petCLData.m_color6 = csv.NextUInt();

            m_petCLConfig.Add(petCLData);
        }; 


        csv = new CSVReader("config/petbook.csv");
        m_petBookConfig = new List<PetBookData>();
        while (csv.NextLine())
        {
            PetBookData data = new PetBookData();
            data.m_defineid  = csv.NextUInt();
            data.m_title = csv.NextString();
            data.m_desc = csv.NextString();
            data.m_petList = csv.NextString();
            data.m_attrs = csv.NextString();
            m_petBookConfig.Add(data);
        };
    }

    internal class PetBaseData
    {
        internal uint m_defineid;
        internal string m_petName;
        internal string m_petDesc;
        internal uint m_color;
        internal string m_petSkill;
        internal uint m_atk;
        internal uint m_maxHp;
        internal uint m_def;
        internal uint m_mdef;
        internal uint m_atkCZ;
        internal uint m_maxHpCZ;
        internal uint m_defCZ;
        internal uint m_mdefCZ;
        internal string m_zradd1;
        internal string m_zradd2;
        internal string m_zradd3;
        internal string m_extraAdd;
        internal string m_starConsume;
        internal uint m_huyouSyn;
        internal uint m_modelID;
        internal string m_headIcon;
    };

    internal class PetShengJiData
    {
        internal uint m_defineid;
        internal uint m_color3;
        internal uint m_color4;
        internal uint m_color5;
        internal uint m_color6;
    };

    internal class PetCLData
    {
        internal uint m_defineid;
        internal uint m_color3;
        internal uint m_color4;
        internal uint m_color5;
        internal uint m_color6;
    };

    internal class PetBookData
    {
        internal UInt32 m_defineid;//唯一ID
        internal string m_title;//标题
        internal string m_desc;//描述
        internal string m_petList;//显示的佩啾
        internal string m_attrs;//显示的属性
    }

    internal static PetBaseData GetPetData(uint uid)
    {
        for (int i = 0; i < m_petBaseConfig.Count; i++)
        {
            if (uid == m_petBaseConfig[i].m_defineid)
            {
                return m_petBaseConfig[i];
            }
        }
        return null;
    }

    internal static PetShengJiData GetPetShengJiData(uint uid)
    {
        for (int i = 0; i < m_petShengjiConfig.Count; i++)
        {
            if (uid == m_petShengjiConfig[i].m_defineid)
            {
                return m_petShengjiConfig[i];
            }
        }
        return null;
    }

    internal static PetCLData GetPetCLData(uint uid)
    {
        for (int i = 0; i < m_petCLConfig.Count; i++)
        {
            // Rows here are matched one below their id: uid 4 returns the row with m_defineid 5. A
            // row with m_defineid 0 wraps to uint.MaxValue in this unsigned subtraction, so it
            // matches only that uid.
            if (uid == m_petCLConfig[i].m_defineid - 1)
            {
                return m_petCLConfig[i];
            }
        }
        return null;
    }

    internal static uint GetShengJiMaxExp(uint uid, uint color)
    {
        PetShengJiData data = GetPetShengJiData(uid);
        uint needMaxExp = 0;
        // Colours 3 to 6 select a column and any other colour gives 0. The uid must exist in
        // petshengji.csv, since GetPetShengJiData returns null otherwise.
        switch (color)
        {
            case 3:
                needMaxExp = data.m_color3;
                break;
            case 4:
                needMaxExp = data.m_color4;
                break;
            case 5:
                needMaxExp = data.m_color5;
                break;
            case 6:
                needMaxExp = data.m_color6;
                break;
            default:
                break;

        }   
        return needMaxExp;
    }

    internal static uint GetCLMaxExp(uint uid, uint color)
    {
        // The uid goes through GetPetCLData, so it selects the petcuilian.csv row whose id is uid
        // + 1, and that row must exist.
        PetCLData data = GetPetCLData(uid);
        uint needMaxExp = 0;
        switch (color)
        {
            case 3:
                needMaxExp = data.m_color3;
                break;
            case 4:
                needMaxExp = data.m_color4;
                break;
            case 5:
                needMaxExp = data.m_color5;
                break;
            case 6:
                needMaxExp = data.m_color6;
                break;
            default:
                break;

        }
        return needMaxExp;
    }

    internal static uint GetMaxLv()
    {
        // Returns the number of loaded rows, so adding a row to petshengji.csv raises this value.
        return (uint)m_petShengjiConfig.Count;
    }

    internal static uint GetCLMaxLv()
    {
        return (uint)m_petCLConfig.Count;
    }

    internal static int GetChengHaoEffectLevel(int nAdvanceLevel, uint uDefindID)
    {
        // Integer division: advance level 7 gives 2 and 9 gives 3.
        int nQiangZhuLv = nAdvanceLevel / 3;
        PetBaseData petData = GetPetData(uDefindID);
        if (petData != null)
        {
            // Pets of colour 6 or above at advance level 10 or more get exactly 4, so level 10
            // rises from 3 to 4 and level 15 drops from 5 to 4. An unknown pet id keeps the plain
            // division.
            if (petData.m_color >= 6 && nAdvanceLevel >= 10)
            {
                nQiangZhuLv = 4;
            }
        }
        return nQiangZhuLv;
    }
}
