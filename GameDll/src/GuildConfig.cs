/*
 * Loads the tables from faction_praytype.csv, faction.csv, faction_dup.csv and faction_skill.csv
 * into static lists and serves lookups over them. Init rebuilds each list, reading columns in a
 * fixed order that has to match the file layout. The ID lookups scan from the start and return the
 * first row whose m_defineid matches, or null. GetMaxDupID scans from the end instead.
 */
using System.Collections.Generic;
using UnityEngine;

class GuildConfig
{
    /// <summary>
    /// One row of faction_praytype.csv, with the fields in the column order Init reads.
    /// </summary>
    public class GuildZhanBuData
    {
        public uint m_defineid;
        public uint m_needBind;
        public uint m_needUnbind;
        public uint m_needVip;
        public uint m_paryAdd;

        public uint m_getGx;
        public uint m_getExp;
    }    

    /// <summary>
    /// One row of faction.csv, found by m_defineid through GetBaseData.
    /// </summary>
    public class GuildBaseData
    {
        public uint m_defineid;
        public uint m_maxExp;
        public uint m_maxMembers;

        public uint m_maxJindu;

        public string m_box0;
        public string m_box1;
        public string m_box2;
        public string m_box3;
    }


    /// <summary>
    /// One row of faction_dup.csv. m_vUI and m_vPoint come from float-array columns and keep their
    /// defaults when those columns do not fit.
    /// </summary>
    public class GuildDupData
    {
        public uint m_defineid;
        public uint m_faclevel;
        public string m_cityname;
        public string m_cityicon;
        public string m_atkgetgx;
        public uint m_wingetfacexp;
        public string m_windup;
        public string m_item1;
        public string m_item2;
        public string m_item3;
        public string m_item4;

        public string m_UIZuoBiao;
        public uint m_meshid;
        public string m_strTitle;

        /// <summary>
        /// Stays (0,0) unless its column holds exactly two floats.
        /// </summary>
        public Vector2 m_vUI;
        /// <summary>
        /// Null unless its column holds an even, non-zero count of floats.
        /// </summary>
        public Vector2[] m_vPoint;
        public string m_strBG;
        public string m_strTex;
        public Vector2 m_vTexSize;
        public Vector2 m_vEffectPos;
        public uint m_uEffectID;
    }

    /// <summary>
    /// One row of faction_skill.csv, fetched by GetSkillData.
    /// </summary>
    public class GuildSkillData
    {
        public uint m_defineid;
        public string m_skillName;
        public string m_skillDesc;
        public string m_normalDesc;
        public string m_skillIcon;
        public uint m_addType;
        public uint m_addNum;

        public uint m_openLv;
        public string m_openCost;

        public string m_learnCost;
        public uint m_maxLv;
    }
    

    /// <summary>
    /// The lists start empty, so lookups before Init return null or 0, and GetDupDataByIdx throws.
    /// </summary>
    public static List<GuildZhanBuData> m_guildZhanBuConfig = new List<GuildZhanBuData>();
    public static List<GuildBaseData> m_guildBaseConfig = new List<GuildBaseData>();
    public static List<GuildDupData> m_guildDupConfig = new List<GuildDupData>();
    public static List<GuildSkillData> m_guildSkillConfig = new List<GuildSkillData>();

    public static void Init()
    {
        // Each Next* call consumes the next column left to right, so reordering these reads shifts
        // every later field.
        CSVReader reader = new CSVReader(@"config/faction_praytype.csv");
        // Creating a new list here makes a repeated Init replace the rows instead of appending
        // duplicates.
        m_guildZhanBuConfig = new List<GuildZhanBuData>();
        while (reader.NextLine())
        {
            GuildZhanBuData Zhanbu = new GuildZhanBuData();
            Zhanbu.m_defineid = reader.NextUInt();
            Zhanbu.m_needBind = reader.NextUInt();
            Zhanbu.m_needUnbind = reader.NextUInt();
            Zhanbu.m_needVip = reader.NextUInt();
            Zhanbu.m_paryAdd = reader.NextUInt();

            Zhanbu.m_getGx = reader.NextUInt();
            Zhanbu.m_getExp = reader.NextUInt();

            m_guildZhanBuConfig.Add(Zhanbu);
            
        }

        CSVReader basereader = new CSVReader(@"config/faction.csv");
        m_guildBaseConfig = new List<GuildBaseData>();
        while (basereader.NextLine())
        {
            GuildBaseData Base = new GuildBaseData();
            Base.m_defineid = basereader.NextUInt();
            Base.m_maxExp = basereader.NextUInt();
            Base.m_maxMembers = basereader.NextUInt();

            Base.m_maxJindu = basereader.NextUInt();
            Base.m_box0 = basereader.NextString();
            Base.m_box1 = basereader.NextString();
            Base.m_box2 = basereader.NextString();
            Base.m_box3 = basereader.NextString();


            m_guildBaseConfig.Add(Base);

        }


        CSVReader dupreader = new CSVReader(@"config/faction_dup.csv");
        m_guildDupConfig = new List<GuildDupData>();
        while (dupreader.NextLine())
        {
            GuildDupData Dup = new GuildDupData();
            Dup.m_defineid = dupreader.NextUInt();
            Dup.m_faclevel = dupreader.NextUInt();
            Dup.m_cityname = dupreader.NextString();
            Dup.m_cityicon = dupreader.NextString();            
            Dup.m_atkgetgx = dupreader.NextString();
            Dup.m_wingetfacexp = dupreader.NextUInt();
            Dup.m_windup = dupreader.NextString();
           
            Dup.m_item1 = dupreader.NextString();
            Dup.m_item2 = dupreader.NextString();
            Dup.m_item3 = dupreader.NextString();
            Dup.m_item4 = dupreader.NextString();
            Dup.m_UIZuoBiao = dupreader.NextString();
            Dup.m_meshid = dupreader.NextUInt();

            // Sets the UI position only when exactly two floats are present; [120, 45] gives (120,
            // 45), and anything else leaves the default.
            float[] vUIXY = dupreader.NextFloatArray();
            if (vUIXY != null && vUIXY.Length == 2)
            {
                Dup.m_vUI.x = vUIXY[0];
                Dup.m_vUI.y = vUIXY[1];
            }

            // Reuses the array as a flat x,y list: [1,2,3,4] gives points (1,2) and (3,4), while
            // [1,2,3] or an empty column leaves m_vPoint null.
            vUIXY = dupreader.NextFloatArray();
            if (vUIXY != null && vUIXY.Length > 1 && vUIXY.Length%2==0)
            {
                Dup.m_vPoint = new Vector2[vUIXY.Length / 2];
                for (int i = 0; i < Dup.m_vPoint.Length; i++)
                {
                    Dup.m_vPoint[i].x = vUIXY[i * 2];
                    Dup.m_vPoint[i].y = vUIXY[i * 2 + 1];
                }
            }

            Dup.m_strBG = dupreader.NextString();
            Dup.m_strTex = dupreader.NextString();
            Dup.m_vTexSize = dupreader.NextVector2();
            // The title column is read after the texture size, not beside m_meshid where the field
            // is declared.
            Dup.m_strTitle = dupreader.NextString();
            
            Dup.m_vEffectPos = dupreader.NextVector2();
            Dup.m_uEffectID = dupreader.NextUInt();

            m_guildDupConfig.Add(Dup);

        }

        CSVReader skillreader = new CSVReader(@"config/faction_skill.csv");
        m_guildSkillConfig = new List<GuildSkillData>();
        while (skillreader.NextLine())
        {
            GuildSkillData Skill = new GuildSkillData();
            Skill.m_defineid = skillreader.NextUInt();
            Skill.m_skillName = skillreader.NextString();
            Skill.m_skillDesc = skillreader.NextString();
            Skill.m_normalDesc = skillreader.NextString();
            Skill.m_skillIcon = skillreader.NextString();
            Skill.m_addType = skillreader.NextUInt();
            Skill.m_addNum = skillreader.NextUInt();
            Skill.m_openLv = skillreader.NextUInt();
            Skill.m_openCost = skillreader.NextString();
            Skill.m_learnCost = skillreader.NextString();
            Skill.m_maxLv = skillreader.NextUInt();
            m_guildSkillConfig.Add(Skill);

        }
    }

    /// <summary>
    /// Returns the first skill whose m_defineid equals uid, or null when none matches.
    /// </summary>
    public static GuildSkillData GetSkillData(uint uid)
    {
        for (int i = 0; i < m_guildSkillConfig.Count; i++)
        {
            if (m_guildSkillConfig[i].m_defineid == uid)
                return m_guildSkillConfig[i];
        }
        return null;
    }

    /// <summary>
    /// Same first-match scan over the faction.csv rows.
    /// </summary>
    public static GuildBaseData GetBaseData(uint uid)
    {
        for (int i = 0; i < m_guildBaseConfig.Count; i++ )
        {
            if (m_guildBaseConfig[i].m_defineid == uid)
                return m_guildBaseConfig[i];
        }
        return null;
    }


    /// <summary>
    /// Same first-match scan over the dungeon rows.
    /// </summary>
    public static GuildDupData GetDupData(uint uid)
    {
        for (int i = 0; i < m_guildDupConfig.Count; i++)
        {
            if (m_guildDupConfig[i].m_defineid == uid)
                return m_guildDupConfig[i];
        }
        return null;
    }

    /// <summary>
    /// Indexes by list position, which is CSV row order, not by ID; an index outside 0 to Count-1
    /// throws.
    /// </summary>
    public static GuildDupData GetDupDataByIdx(int idx)
    {
        return m_guildDupConfig[idx];
    }

    /// <summary>
    /// Walks backward, so it returns the ID of the last row in file order whose m_faclevel equals
    /// lv, or 0 if none does; rows (id 5, lv 2) and (id 6, lv 2) give 6 for lv 2.
    /// </summary>
    public static uint GetMaxDupID(uint lv)
    {
        for (int i = m_guildDupConfig.Count-1; i>=0; i--)
        {
            if (m_guildDupConfig[i].m_faclevel == lv)
                return m_guildDupConfig[i].m_defineid ;
        }
        return 0;
    }
   
};
