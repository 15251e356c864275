/*
 * Loads partner definitions from config/partnerbase.csv into m_PartnerItem and registers each same
 * object in Item's registry, so generic item lookups and counts see partners too. Init loads this
 * base table before calling the other partner tables' Init methods. Helpers look partners up by ID
 * or by listed skill ID, derive title text and effect tier from an advance level, and round an ID
 * to its base form.
 */
using System;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

internal class Partner
{
    /// <summary>
    /// Index into Config.m_nOpenUse for the bloodline (血脉) function; the same index as
    /// RolePartner.PartnerItem.OpenUseType.OpenUseType_XueMai.
    /// </summary>
    internal enum UseType
    {
        XUEMAI = 4,
    }
    /// <summary>
    /// The base partner table is loaded before the related tables' Init calls run.
    /// </summary>
    internal static void Init()
    {
        LoadPartnerBase();

        JiBan.Init();
        LevelExp.Init();
        Advanced.Init();
        PartnerGrowth.Init();
        TianFu.Init();
        Practice.Init();
        XueMai.Init();
        GuWu.Init();
        GaiZhao.Init();
        LevelUp.Init();
        OpenFunction.Init();
    }

    private static void LoadPartnerBase()
    {
        // Fields are read by position, with each Next call consuming one column. Reads whose
        // result is discarded skip columns, so the call order must match the CSV column order
        // exactly.
        CSVReader reader = new CSVReader("config/partnerbase.csv");
        while (reader.NextLine())
        {
            uint nID = reader.NextUInt();//¼´ÅäÖÃID
            // Rows with ID 0 are skipped. A repeated ID keeps the first row, which keeps the
            // Hashtable.Add below from throwing on a duplicate key.
            if (nID == 0 || GetPartnerItem(nID) != null)
            {
                continue;
            }
            Partner.Config config = new Partner.Config();

            config.m_uID = nID;
            config.m_Type = Item.ItemType.Partner;
            config.m_strName = reader.NextString();//BASE_NAME
            reader.NextString();// BASE_PARTNER_NAME
            config.m_bExpType = reader.NextBool();// BASE_EXP_TYPE
            reader.NextString();// BASE_POS
            config.m_strPos = reader.NextString();
            config.m_uModelID = reader.NextUInt();
            config.m_strIcon = reader.NextString();
            config.m_strHead = reader.NextString();
            config.m_uJobType = reader.NextUInt();
            config.m_uQuality = reader.NextUInt();
            config.m_uCampType = reader.NextUInt();
            config.baseLevel = (byte)reader.NextUInt();
            config.baseExp = reader.NextUInt();
            config.m_uGrowthType = reader.NextUInt();
            config.m_strSkillIDs = reader.NextString();
            reader.NextString();// BASE_SKILL
            config.m_strHeJi = reader.NextString();
            config.m_strTianFu = reader.NextString();
            config.m_strJiBan = reader.NextString();
            config.m_nGuWuID = reader.NextUInt();
            // Indexed by Partner.UseType; for example, entry 4 is the bloodline entry.
            config.m_nOpenUse = reader.NextUIntArray();
            config.m_strDesc = reader.NextString();
            reader.NextString();
            reader.NextString();// BASE_HAVE
            config.m_Getway = reader.NextGetway();
            reader.NextString();// BASE_FENJIE

            config.sounds = reader.NextStringArray();
            config.soundLength = reader.NextFloat();
            reader.NextString();
            config.m_bSpecial = reader.NextBool();
            config.m_njxattr = reader.NextUInt();
            config.m_nZiZhi = reader.NextUInt();
            // The same object goes into both tables, so a change made through one lookup shows
            // through the other. Item.AddItem still logs and drops it if another table already
            // registered that ID.
            m_PartnerItem.Add(config.m_uID, config);

            Item.AddItem(config);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    internal static Partner.Config GetPartnerItem(uint uID)
    {
        return m_PartnerItem[uID] as Partner.Config;
    }

    internal static Partner.Config GetPartnerBySkill(uint uSkillID)
    {
        foreach (System.Collections.DictionaryEntry key in m_PartnerItem)
        {
            Partner.Config config = key.Value as Partner.Config;

            // Whole-id match on the '-'-separated skill ids: skill 12 does not match a row listing
            // 120 or 312. Iteration order of the Hashtable is unspecified, so with several matches
            // any one may be returned.
            if (Array.IndexOf(config.m_strSkillIDs.Split('-'), uSkillID.ToString()) >= 0)
            {
                return config;
            }
        }
        return null;
    }

    /// <summary>
    /// Advance level 10 maps straight to tier 4; otherwise the tier is level / 3. Examples: 7 gives
    /// 2 and a key ending "2", while 2 gives 0 and 15 gives 5, and both return "".
    /// </summary>
    internal static string GetPartnerChengHao(uint uAdvanceLevel)
    {
        uint nLevel = uAdvanceLevel == 10 ? 4 : uAdvanceLevel / 3;
		if (nLevel >=1u && nLevel <=  4u)
			return StringManager.GetString("PARTNER_CHENG_HAO" + nLevel);
		else
			return "";
    }

    /// <summary>
    /// The tier is nAdvanceLevel / 3 with no cap, forced to 4 at level 10 or above for a "first"
    /// position partner or one of quality 5 or more. Example: at level 10 an ordinary partner gets
    /// 3 and a qualifying one gets 4. At level 15 the ordinary partner gets 5 and the qualifying
    /// one gets 4.
    /// </summary>
    internal static int GetChengHaoEffectLevel(int nAdvanceLevel, uint uDefindID)
    {
        int ret = nAdvanceLevel / 3;
        Partner.Config pConfig = GetPartnerItem(uDefindID);
        if (pConfig != null && (pConfig.m_strPos == "first" || pConfig.m_uQuality >= 5) && nAdvanceLevel >= 10)
        {
            ret = 4;
        }
        return ret;
    }

    /// <summary>
    /// Replaces the last decimal digit with 1: 23 → 21, 20 → 21, 1234 → 1231.
    /// </summary>
    internal static uint GetBasePartnerID(uint nID)
    {
        // nID£ººóÎ»ÊÇ11¡¢21¡¢31 ¡­¡­£¬ÏÈ×ª»»ÎªµÚÒ»¸öÉý¼¶ID£¬ÔÙ×ª»»ÎªÆäð÷£º±ÈÈç21£¬ÏÈ×ª»»11£¬ÔÙ´¦Àí³É1
        
        uint nFirstID = (nID / 10) * 10 + 1;
        return nFirstID;
    }

    /// <summary>
    /// Partner configs keyed by ID; filled only by LoadPartnerBase here.
    /// </summary>
    internal static Hashtable m_PartnerItem = new Hashtable();

    /// <summary>
    /// The fields from m_bExpType through m_nZiZhi come from the CSV. LoadPartnerBase leaves the
    /// fields from uuid through m_uCount, and m_bStacking, at their defaults.
    /// </summary>
    internal class Config : Item.Config
    {
        internal bool m_bExpType;
        internal string m_strPos;
        internal uint m_uModelID;
        internal uint m_uJobType;
        internal uint m_uCampType;
        internal byte baseLevel;
        internal uint baseExp;
        internal uint m_uGrowthType;
        internal string m_strSkillIDs;
        internal string m_strHeJi;
        internal string m_strTianFu;
        internal string m_strJiBan;
        internal uint m_nGuWuID;
        internal uint m_njxattr;
        internal uint[] m_nOpenUse;
        internal string m_strHead;
        internal bool m_bStacking = true;

        internal string uuid;
        internal byte tplevel;
        internal uint addatk;
        internal uint addphydef;
        internal uint addmagicdef;
        internal uint addhp;
        internal sbyte cacheAddatk;
        internal sbyte cacheAddphydef;
        internal sbyte cacheAddmagicdef;
        internal sbyte cacheAddhp;
        internal byte tmlevel;
        internal uint tmexp;
        internal List<uint> jxitems = new List<uint>();
        internal byte jxlevel;
        internal uint atkjx;
        internal uint defjx;
        internal uint mdefjx;
        internal uint maxhpjx;
        internal uint tmday;
        internal uint curexp;
        internal uint maxhp;
        internal uint atk;
        internal uint def;
        internal uint mdef;
        internal uint m_uCount = 0;
        // ÉùÒô
        internal string[] sounds;
        internal float soundLength;
        internal bool m_bSpecial;
        internal uint m_nZiZhi;
        
    }
}
