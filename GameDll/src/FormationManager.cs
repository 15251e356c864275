/*
 * Holds the client's copy of the formation: rows keyed by a 1-based slot index, each mapping
 * position types to a partner uuid and to equipment or fabao uuids, plus helper partner uuids for
 * positions 7 and up. Init registers the packet handlers. MessageFormationInfo rebuilds every row
 * from a full packet and MessageOneChange applies single edits, and both then call
 * UpdateGaiZhaoDaShi, which compares per-row tier levels with stored ones to show master tips. The
 * If* helpers scan the same static lists to tell where a partner or item sits, and the Check*
 * methods combine that with bag, money and config data to decide which hints to raise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Values are cast to uint and passed to ShowMaster in UpdateGaiZhaoDaShi to say which of the four
/// tracked level kinds reached a higher tier. Numbering starts at 1, so the members are 1, 2, 3 and
/// 4.
/// </summary>
enum GAOZAOTYPE
{
    GAOZAOTYPE_EQUIPQH = 1,
    GAOZAOTYPE_EQUIPJL,
    GAOZAOTYPE_FABAOQH,
    GAOZAOTYPE_FABAOJL
}

/// <summary>
/// All state is static and shared by every caller. Clear resets the three formation lists but
/// leaves the per-row tier arrays, the first-pass flag and the m_InitRed lists as they were.
/// </summary>
static class FormationManager
{
    /// <summary>
    /// The numeric values double as the mtype carried in server packets: GetFormationOneUUID
    /// compares (byte)type and MessageOneChange casts met.mtype back. Many loops step the enum from
    /// weapon to gridle (2..5) and from atkfabao to deffabao (6..7), so reordering these members
    /// changes which slots those loops visit. The Energy members are not read by any code in this
    /// class.
    /// </summary>
    public enum FormationPosType
    {
        /// <summary>
        /// With NULL at 0, partner is 1, weapon 2, body 3, head 4, gridle 5, atkfabao 6 and
        /// deffabao 7.
        /// </summary>
        NULL = 0,
        partner,
        weapon,
        body,
        head,
        gridle,
        atkfabao,
        deffabao,
        Energy1,
        Energy2,
        Energy3,
        Energy4,
        Energy5,
        Energy6,
    }

    /// <summary>
    /// One typed slot of a row. An empty m_uuid means nothing is placed there, and every lookup in
    /// this class treats "" that way.
    /// </summary>
    internal class FormationPosData
    {
        public FormationPosType m_type = FormationPosType.NULL;
        public string m_uuid = "";
    }

    /// <summary>
    /// One formation row. m_nIndex is 1-based: GetFormationPosData matches index + 1, and IfRole
    /// treats index 1 as the main role.
    /// </summary>
    internal class PlayerFormationData
    {
        public uint m_nIndex = 0;
        /// <summary>
        /// Holds at most one entry per type as long as entries are only added through SetPosData.
        /// </summary>
        public List<FormationPosData> m_PosDataList = new List<FormationPosData>();

        /// <summary>
        /// Upsert by type. It overwrites the uuid of every entry whose type matches and appends a
        /// new entry only when none matched. Example: a list of [partner, weapon] plus
        /// SetPosData(body, "x") gains a third entry, while SetPosData(weapon, "") empties weapon
        /// but keeps its entry.
        /// </summary>
        public void SetPosData(FormationPosType type, string uuid)
        {
            bool bNew = true;
            for (int i = 0; i < m_PosDataList.Count; ++i)
            {
                if (m_PosDataList[i].m_type == type)
                {
                    m_PosDataList[i].m_uuid = uuid;
                    bNew = false;
                }
            }

            if (bNew)
            {
                FormationPosData posData = new FormationPosData();
                posData.m_type = type;
                posData.m_uuid = uuid;
                m_PosDataList.Add(posData);
            }
        }

        /// <summary>
        /// Returns the first matching uuid, or "" when the type has no entry, so callers cannot
        /// tell a missing slot from an empty one.
        /// </summary>
        public string GetPosData(FormationPosType type)
        {
            for (int i = 0; i < m_PosDataList.Count; ++i)
            {
                if (m_PosDataList[i].m_type == type)
                {
                    return m_PosDataList[i].m_uuid;
                }
            }
            return "";
        }
    }

    /// <summary>
    /// Order follows packet and insertion order, not m_nIndex, so lookups search by m_nIndex.
    /// UpdateGaiZhaoDaShi and CheckFomationState use the list position instead.
    /// </summary>
    public static List<PlayerFormationData> m_FormationDataList = new List<PlayerFormationData>();
    /// <summary>
    /// Element k stands for position k + 7 in MessageOneChange and GetPartnerPos. "" marks an empty
    /// helper slot.
    /// </summary>
    public static List<string> m_PartnerHelperUUID = new List<string>();
    /// <summary>
    /// Replaced from the full formation packet and emptied by Clear; no method in this class reads
    /// it.
    /// </summary>
    public static List<uint> m_PartnerBuZhen = new List<uint>();

    /// <summary>
    /// Stays true until the first UpdateGaiZhaoDaShi pass ends, so that pass only records tiers and
    /// shows no tips.
    /// </summary>
    static bool m_bInitGaiZhaoDaShi = true;
    /// <summary>
    /// Last stored tier per row, indexed by the row's position in m_FormationDataList rather than
    /// by m_nIndex.
    /// </summary>
    static uint[] m_nGaiZhaoEquipJLLevel = new uint[6];
    static uint[] m_nGaiZhaoEquipQHLevel = new uint[6];
    static uint[] m_nGaiZhaoFaBaoJLLevel = new uint[6];
    static uint[] m_nGaiZhaoFaBaoQHLevel = new uint[6];
    internal static bool [] m_bInitRed = new bool[6];
    /// <summary>
    /// CheckCanLevelUp, CheckCanGuWu and CheckCanAwake return false for any uuid in the matching
    /// list. This class only reads these lists.
    /// </summary>
    internal static List<string> m_InitRedLevelUp = new List<string>();
    internal static List<string> m_InitRedAdvance = new List<string>();
    internal static List<string> m_InitRedGuWu = new List<string>();
    internal static List<string> m_InitRedAwake = new List<string>();
    
    /// <summary>
    /// Filled once by the static initializer from the six HELPPOS open limits, so those OpenLimit
    /// entries must be available when the class is first touched, because each result is
    /// dereferenced. CheckHelpPos indexes it by helper slot.
    /// </summary>
    internal static uint[] m_uOpenHelpLevel = new uint[] 
    {OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS1).m_nOpenLevel,
        OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS2).m_nOpenLevel,
        OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS3).m_nOpenLevel,
        OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS4).m_nOpenLevel,
        OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS5).m_nOpenLevel,
        OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.HELPPOS6).m_nOpenLevel
    };

    /// <summary>
    /// Registers the three packet handlers with Network. It must run before any formation packet
    /// arrives, or those packets reach no handler here.
    /// </summary>
    internal static void Init()
    {
        {
            Network.Register(1795, MessageFormationInfo);           // 接受阵型信息
            Network.Register(1796, MessageOneChange);      // 阵型 更改    
            Network.Register(778, OnGetPlayerFomationMsg);              // 获取玩家阵型    
        }
    }

    /// <summary>
    /// Only these three lists are emptied. m_bInitGaiZhaoDaShi stays false after the first pass, so
    /// the next rebuild compares against the old tiers and can show tips.
    /// </summary>
    internal static void Clear()
    {
        m_FormationDataList.Clear();
        m_PartnerHelperUUID.Clear();
        m_PartnerBuZhen.Clear();
    }

    // 收到主角自己的阵型信息
    static void MessageFormationInfo(GaldevioPacket p)
    {
        SC_PlayerFormation met = new SC_PlayerFormation(p);
        // The rebuild is a full replace. Each entry in met.partners becomes a row with all seven
        // slot types set, and a type missing from the packet is stored as "". Rows built here
        // therefore always have a complete slot set.
        m_FormationDataList.Clear();
        for (int i = 0; i < met.partners.Count; ++i)
        {
            PlayerFormationData formationData = new PlayerFormationData();
            formationData.m_nIndex = met.partners[i].pos;
            formationData.SetPosData(FormationPosType.partner, GetFormationOneUUID(met.partners[i], FormationPosType.partner));
            formationData.SetPosData(FormationPosType.weapon, GetFormationOneUUID(met.partners[i], FormationPosType.weapon));
            formationData.SetPosData(FormationPosType.body, GetFormationOneUUID(met.partners[i], FormationPosType.body));
            formationData.SetPosData(FormationPosType.head, GetFormationOneUUID(met.partners[i], FormationPosType.head));
            formationData.SetPosData(FormationPosType.gridle, GetFormationOneUUID(met.partners[i], FormationPosType.gridle));
            formationData.SetPosData(FormationPosType.atkfabao, GetFormationOneUUID(met.partners[i], FormationPosType.atkfabao));
            formationData.SetPosData(FormationPosType.deffabao, GetFormationOneUUID(met.partners[i], FormationPosType.deffabao));
            m_FormationDataList.Add(formationData);
        }
        // Assigns the packet's list objects themselves; later helper edits write into those same
        // lists.
        m_PartnerHelperUUID = met.backpartners;
        m_PartnerBuZhen = met.buzhen;

        // A usedress of 0 means the model of the partner in the row with m_nIndex 1 is rendered;
        // any other value is used directly as the render id.
        if (met.usedress == 0)
        {
            // Index 0 here maps to the row whose m_nIndex is 1, because GetFormationPosData adds
            // one.
            string formationUUID = GetFormationPosData(0).GetPosData(FormationPosType.partner);
            RolePartner.PartnerItem roleItem = RolePartner.GetPlayerPartner(formationUUID);
            if (roleItem != null)
            {
                RoleInfo.m_uRenderID = roleItem.m_Config.m_uModelID;
            }
        }
        else
        {
            RoleInfo.m_uRenderID = met.usedress;
        }
        
        RoleInfo.m_sgz = met.sgz;


        // Each dress entry is appended to RoleItem.m_ListShizhuangItem; this handler does not
        // clear that list first.
        for (int i = 0; i < met.dresslist.Count; ++i)
        {
            FashionDress.DressConfig config = FashionDress.GetDressData(met.dresslist[i].id);
            RoleItem.ShizhuangItem itemHead = new RoleItem.ShizhuangItem();
            itemHead.m_Config = config;
            itemHead.m_level = met.dresslist[i].qhlevel;
            RoleItem.m_ListShizhuangItem.Add(itemHead);
        }

        // Runs after the rows are rebuilt so tiers reflect the new gear. On the first call after
        // start it only records levels.
        UpdateGaiZhaoDaShi();
    }

    /// <summary>
    /// Linear search of the packet's uuid list by mtype byte. The first match wins, and "" is
    /// returned when the type is absent.
    /// </summary>
    static string GetFormationOneUUID(FormationOnePartner pos, FormationPosType type)
    {
        for (int i = 0; i < pos.uuidlist.Count; ++i)
        {
            if (pos.uuidlist[i].mtype == (byte)type)
            {
                return pos.uuidlist[i].uuid;
            }
        }

        return "";
    }

    // 收到阵型更改
    static void MessageOneChange(GaldevioPacket p)
    {
        SC_PlayerFormationOneChange met = new SC_PlayerFormationOneChange(p);
        
        // Positions below 7 address formation rows by their 1-based m_nIndex; 7 and above address
        // helper slots at index partnerpos - 7.
        if (met.partnerpos < 7)
        {
            // operate is compared as an exact string. Any other value leaves the rows unchanged
            // but still runs the refresh steps after the branches.
            if(met.operate == "change")
            {
                // "change" updates every row with a matching index and never creates a row, so a
                // change for an index with no row is dropped.
                int nCount = m_FormationDataList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_FormationDataList[i].m_nIndex == met.partnerpos)
                    {
                        m_FormationDataList[i].SetPosData((FormationPosType)met.mtype, met.uuid);
                    }
                }

                // Only a partner change (mtype 1) shows the success message, checks HeJi and plays
                // the prompt sound; gear changes play the equipment sound.
                if (met.mtype == (uint)FormationPosType.partner)
                {
                    IGameUI<UIMessageList>.Instance(true).ShowList(StringManager.GetString("PARTNER_CHANGE_SUCCESED"));
                    ShowPartnerHeJI(met.uuid);
                    AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
                }
                else
                {
                    AudioManager.Play("audio/yinxiao_zhuangbei.wav.audio");
                }
                
            }
            else if (met.operate == "up")
            {
                // "up" updates the first row with the matching index, or creates one when no such
                // row exists.
                bool bNew = true;
                int nCount = m_FormationDataList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_FormationDataList[i].m_nIndex == met.partnerpos)
                    {
                        m_FormationDataList[i].SetPosData((FormationPosType)met.mtype, met.uuid);
                        bNew = false;
                        break;
                    }
                }

                if (bNew)
                {
                    // When mtype is partner, the new row ends up with the partner uuid plus all
                    // six gear slots present and empty, matching the shape built by
                    // MessageFormationInfo.
                    PlayerFormationData formationNew = new PlayerFormationData();
                    formationNew.m_nIndex = met.partnerpos;
                    formationNew.SetPosData((FormationPosType)met.mtype, met.uuid);
                    formationNew.SetPosData(FormationPosType.weapon, "");
                    formationNew.SetPosData(FormationPosType.body, "");
                    formationNew.SetPosData(FormationPosType.head, "");
                    formationNew.SetPosData(FormationPosType.gridle, "");
                    formationNew.SetPosData(FormationPosType.atkfabao, "");
                    formationNew.SetPosData(FormationPosType.deffabao, "");
                    m_FormationDataList.Add(formationNew);
                }

                if (met.mtype == (uint)FormationPosType.partner)
                {
                    IGameUI<UIMessageList>.Instance(true).ShowList(StringManager.GetString("PARTNER_ADD_SUCCESED"));
                    // OnSelectPartner receives a 0-based slot (partnerpos - 1) and is only called
                    // when that UI instance already exists.
                    if (IGameUI<UIPartnerConfig>.Instance(false) != null) IGameUI<UIPartnerConfig>.Instance(false).OnSelectPartner((int)met.partnerpos - 1);
                    ShowPartnerHeJI(met.uuid);
                    AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
                }
                else
                {
                    AudioManager.Play("audio/yinxiao_zhuangbei.wav.audio");
                }

            }
            else if (met.operate == "down")
            {
                // "down" writes met.uuid into the slot and keeps the entry and the row; rows are
                // never removed by this handler.
                int nCount = m_FormationDataList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_FormationDataList[i].m_nIndex == met.partnerpos)
                    {
                        m_FormationDataList[i].SetPosData((FormationPosType)met.mtype, met.uuid);
                    }
                }
            }
            // Tiers are recomputed after any edit that targeted formation rows; helper edits skip
            // this.
            UpdateGaiZhaoDaShi();

            // update list if pos clicked
            if (IGameUI<UIPartnerConfig>.Instance(false) != null)
            {
                IGameUI<UIPartnerConfig>.Instance(false).UpdateHeadList();
            }

            if (IGameUI<UIIWillBeStrong>.Instance(false) != null) IGameUI<UIIWillBeStrong>.Instance(false).OnShangzZhenBack(); ;
        }
        else
        {
            // Helper edits index the list directly, so the full formation packet must have filled
            // m_PartnerHelperUUID up to partnerpos - 7 first; otherwise the list indexer throws.
            if (met.operate == "change")
            {
                m_PartnerHelperUUID[(int)met.partnerpos - 7] = met.uuid;
            }
            else if (met.operate == "up")
            {
                m_PartnerHelperUUID[(int)met.partnerpos - 7] = met.uuid;
            }
            else if (met.operate == "down")
            {
                // "" is the empty marker used by IfPartnerOnHelp, GetPartnerPos and CheckHelpPos.
                m_PartnerHelperUUID[(int)met.partnerpos - 7] = "";
            }
        }

        // Runs for both formation and helper edits.
        RoleDuplicate.UpdateGuideList();
    }

    /// <summary>
    /// Shows HeJi info when a partner joins. If the new partner's m_strHeJi is not "0", that
    /// '-'-separated list names its combo partners; otherwise GetHeJiPartner looks for a formation
    /// partner whose list names the new one. The combo counts only when every listed id passes
    /// IfPartnerOnFormation(uint). The skill shown is the third '-' field of the owning config's
    /// skill ids, falling back to the last listed partner's third field.
    /// </summary>
    static void ShowPartnerHeJI(string newUUID)
    {
        List<string> listHeJiInfo = new List<string>();
        int nSkill = 0;
        RolePartner.PartnerItem pNew = RolePartner.GetPlayerPartner(newUUID);
        if (pNew != null)
        {
            string strQuality = GameCommon.GetQualityColor(pNew.GetName(), pNew.m_Config.m_uQuality);
            if (pNew.m_Config.m_strHeJi != "0")
            {
                string strHeJiInfo = "";
                string[] strHeji = pNew.m_Config.m_strHeJi.Split('-');
                // string.Split without options always yields at least one element, so this starts
                // true, and any listed partner not on the formation turns it false.
                bool bHeJiOk = strHeji.Length > 0;
                int nOtherSkill = 0;
                for (int j = 0; j < strHeji.Length; ++j)
                {
                    // Convert.ToUInt32 throws on text that is not a number, so m_strHeJi must be
                    // "0" or decimal ids joined by '-'.
                    uint nDefineID = System.Convert.ToUInt32(strHeji[j]);
                    // Matching is by id / 10, so ids 1234 and 1237 both count as group 123.
                    if (!FormationManager.IfPartnerOnFormation(nDefineID))
                    {
                        bHeJiOk = false;
                    }
                    Partner.Config cfg = Partner.GetPartnerItem(nDefineID);
                    if (cfg != null)
                    {
                        strHeJiInfo += GameCommon.GetQualityColor(cfg.m_strName, cfg.m_uQuality) + ",";
                        string[] partnerSkill = cfg.m_strSkillIDs.Split('-');
                        if(partnerSkill.Length>=3)
                        {
                            // Overwritten on each listed partner with at least three skill fields,
                            // so the last such partner's value is kept.
                            nOtherSkill = int.Parse(partnerSkill[2]);
                        }
                    }
                }
                // Removes the trailing separator, e.g. "A,B," becomes "A,B".
                strHeJiInfo = strHeJiInfo.TrimEnd(',');
                if (bHeJiOk)
                {
                    listHeJiInfo.Add(strQuality + string.Format(StringManager.GetString("HEJI_WITH"), strHeJiInfo));
                    // Example: skill ids "101-102-305" give nSkill 305; with only "101-102" the
                    // value falls back to nOtherSkill.
                    string[] partnerSkillNew = pNew.m_Config.m_strSkillIDs.Split('-');
                    if (partnerSkillNew.Length >= 3)
                        nSkill = int.Parse(partnerSkillNew[2]);
                    else
                    nSkill = nOtherSkill;
                }
            }
            else
            {
                // The new partner is already stored in its row when this runs, so GetHeJiPartner
                // scans the updated formation.
                Partner.Config HeJiCfg = GetHeJiPartner(pNew.m_Config.m_uID);
                if (HeJiCfg != null)
                {
                    string strHeJiInfo = "";
                    string[] strHeji = HeJiCfg.m_strHeJi.Split('-');
                    bool bHeJiOk = strHeji.Length > 0;
                    int nOtherSkill = 0;
                    for (int j = 0; j < strHeji.Length; ++j)
                    {
                        uint nDefineID = System.Convert.ToUInt32(strHeji[j]);
                        if (!FormationManager.IfPartnerOnFormation(nDefineID))
                        {
                            bHeJiOk = false;
                        }
                        Partner.Config cfg = Partner.GetPartnerItem(nDefineID);
                        if (cfg != null)
                        {
                            strHeJiInfo += GameCommon.GetQualityColor(cfg.m_strName, cfg.m_uQuality) + ",";
                            string[] partnerSkill = cfg.m_strSkillIDs.Split('-');
                            if (partnerSkill.Length >= 3)
                            {
                                nOtherSkill = int.Parse(partnerSkill[2]);
                            }
                        }
                    }
                    strHeJiInfo = strHeJiInfo.TrimEnd(',');
                    if (bHeJiOk)
                    {
                        listHeJiInfo.Add(GameCommon.GetQualityColor(HeJiCfg.m_strName, HeJiCfg.m_uQuality) + string.Format(StringManager.GetString("HEJI_WITH"), strHeJiInfo));
                        string[] partnerSkillNew = HeJiCfg.m_strSkillIDs.Split('-');
                        if (partnerSkillNew.Length >= 3)
                            nSkill = int.Parse(partnerSkillNew[2]);
                        else
                            nSkill = nOtherSkill;
                    }
                }
            }

        }

        // All collected lines are shown in one message list call.
        if (listHeJiInfo.Count > 0)
        {
            IGameUI<UIMessageList>.Instance(true).ShowList(listHeJiInfo);
        }

        // nSkill stays 0 unless a combo was complete, so the HeTi display only opens for an active
        // combo.
        if (nSkill > 0 && pNew!=null)
        {
            IGameUI<UIPartnerHeTiShow>.Instance(true).ShowHeTi(nSkill, pNew.m_Config.m_uID);
        }
    }

    /// <summary>
    /// Compares nPID.ToString() with whole '-' tokens, so 12 does not match a token "123". The
    /// first row in list order whose partner lists nPID wins, and null is returned when there is
    /// none.
    /// </summary>
    static Partner.Config GetHeJiPartner(uint nPID)
    {
        for (int j = 0; j < m_FormationDataList.Count; ++j)
        {
            RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(m_FormationDataList[j].GetPosData(FormationPosType.partner));
            if (p != null && Array.IndexOf(p.m_Config.m_strHeJi.Split('-'), nPID.ToString()) >= 0)
            {
                return p.m_Config;
            }
        }

        return null;
    }

    /// <summary>
    /// Formation rows match by id / 10 group while helper slots need the exact define id. Example:
    /// partnerid 5021 matches a formation partner 5024 (both 502) but only a helper with 5021.
    /// </summary>
    internal static bool IfPartnerOnUse(uint partnerid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(dataFormation.GetPosData(FormationPosType.partner));
            if (partner != null)
            {
                uint dps = partner.m_Config.m_uID / 10;
                uint tmpnew = partnerid / 10;
                if (dps == tmpnew)
                {
                    return true;
                }
            }
        }


        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(m_PartnerHelperUUID[i]);
            if (partner != null)
            {
                if (partner.m_Config.m_uID == partnerid)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks formation partner slots, then helper slots, by exact uuid. Passing "" matches any row
    /// whose partner slot is empty and any empty helper slot.
    /// </summary>
    internal static bool IfPartnerOnUse(string partneruuid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.GetPosData(FormationPosType.partner) == partneruuid)
            {
                return true;
            }
        }

        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            if (m_PartnerHelperUUID[i] == partneruuid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Formation rows only; helper slots are ignored.
    /// </summary>
    internal static bool IfPartnerOnFormation(string partneruuid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.GetPosData(FormationPosType.partner) == partneruuid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Group match by id / 10, same as the formation half of IfPartnerOnUse(uint).
    /// </summary>
    internal static bool IfPartnerOnFormation(uint defineid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(dataFormation.GetPosData(FormationPosType.partner));
            if (partner != null)
            {
                uint dps = partner.m_Config.m_uID / 10;
                uint tmpnew = defineid / 10;
                if (dps == tmpnew)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Exact define id match, unlike IfPartnerOnFormation(uint).
    /// </summary>
    internal static bool IfPartnerOnFormationByID(uint defineid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(dataFormation.GetPosData(FormationPosType.partner));
            if (partner != null)
            {
                if (partner.m_Config.m_uID == defineid)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Helper slots only, by exact uuid.
    /// </summary>
    internal static bool IfPartnerOnHelp(string partneruuid)
    {
        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            if (m_PartnerHelperUUID[i] == partneruuid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Helper slots only, by exact define id of the resolved partner.
    /// </summary>
    internal static bool IfPartnerOnHelp(uint nDefineID)
    {
        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(m_PartnerHelperUUID[i]);
            if (partner != null)
            {
                if (partner.m_Config.m_uID == nDefineID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// equipid is compared with both equipment config ids (weapon..gridle) and fabao config ids
    /// (atkfabao..deffabao) of each row. Rows whose entries are all partner entries are not
    /// inspected.
    /// </summary>
    internal static bool IfEquipOnFormation(uint equipid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
            {
                if(dataFormation.m_PosDataList[j].m_type != FormationPosType.partner)
                {
                    for (FormationPosType t = FormationPosType.weapon; t <= FormationPosType.gridle; ++t)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(dataFormation.GetPosData(t));
                        if (equip != null && equip.m_Config.m_uID == equipid)
                        {
                            return true;
                        }
                    }
                    for (FormationPosType t = FormationPosType.atkfabao; t <= FormationPosType.deffabao; ++t)
                    {
                        RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(dataFormation.GetPosData(t));
                        if (fabao != null && fabao.m_Config.m_uID == equipid)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only weapon to gridle slots are compared, so fabao uuids are never found here;
    /// IfFaBaoOnFormation covers those.
    /// </summary>
    internal static bool IfEquipOnFormation(string equipUUID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (FormationPosType t = FormationPosType.weapon; t <= FormationPosType.gridle; ++t)
            {
                if (dataFormation.GetPosData(t) == equipUUID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only the two fabao slots of each row are compared.
    /// </summary>
    internal static bool IfFaBaoOnFormation(string fabaoUUID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (FormationPosType t = FormationPosType.atkfabao; t <= FormationPosType.deffabao; ++t)
            {
                if (dataFormation.GetPosData(t) == fabaoUUID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the partner uuid of the first row holding equipUUID in any non-partner slot. It
    /// returns "" when nothing matches and also when that row's partner slot is empty.
    /// </summary>
    internal static string GetEquipOnPartner(string equipUUID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
            {
                if (dataFormation.m_PosDataList[j].m_type != FormationPosType.partner)
                {
                    if (dataFormation.m_PosDataList[j].m_uuid == equipUUID)
                    {
                        return dataFormation.GetPosData(FormationPosType.partner);
                    }
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Same scan as GetEquipOnPartner but returns the row itself, or null when no row holds the
    /// uuid.
    /// </summary>
    internal static PlayerFormationData GetEquipPlayerFormationData(string equipUUID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
            {
                if (dataFormation.m_PosDataList[j].m_type != FormationPosType.partner)
                {
                    if (dataFormation.m_PosDataList[j].m_uuid == equipUUID)
                    {
                        return dataFormation;
                    }
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Looks only in rows whose partner slot equals partnerUUID and checks the four equipment slots
    /// and the two fabao slots by config id.
    /// </summary>
    internal static bool IfEquipOnPartner(string partnerUUID, uint equipid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.GetPosData(FormationPosType.partner) == partnerUUID)
            {
                for (FormationPosType t = FormationPosType.weapon; t <= FormationPosType.gridle; ++t)
                {
                    RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(dataFormation.GetPosData(t));
                    if (equip != null && equip.m_Config.m_uID == equipid)
                    {
                        return true;
                    }
                }
                for (FormationPosType t = FormationPosType.atkfabao; t <= FormationPosType.deffabao; ++t)
                {
                    RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(dataFormation.GetPosData(t));
                    if (fabao != null && fabao.m_Config.m_uID == equipid)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// index is compared with m_nIndex directly, so it is 1-based here, unlike GetFormationPosData.
    /// </summary>
    internal static bool IfEquipOnPos(int index, string euuid)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.m_nIndex == index)
            {
                for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
                {
                    if (dataFormation.m_PosDataList[j].m_type != FormationPosType.partner)
                    {
                        if (dataFormation.m_PosDataList[j].m_uuid == euuid)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The slot type range picks the resolver: weapon..gridle go through GetPlayerEquip,
    /// atkfabao..deffabao through GetPlayerFaBao, and partner entries are skipped.
    /// </summary>
    internal static bool IfEquipOnPos(int index, uint uDefineID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.m_nIndex == index)
            {
                for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
                {
                    FormationPosType posType = dataFormation.m_PosDataList[j].m_type;
                    if (posType >= FormationPosType.weapon && posType <= FormationPosType.gridle)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(dataFormation.GetPosData(posType));
                        if (equip != null && equip.m_Config.m_uID == uDefineID)
                        {
                            return true;
                        }
                    }
                    else if (posType >= FormationPosType.atkfabao && posType <= FormationPosType.deffabao)
                    {
                        RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(dataFormation.GetPosData(posType));
                        if (fabao != null && fabao.m_Config.m_uID == uDefineID)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the partner of the row with 1-based index, using the id / 10 group match.
    /// </summary>
    internal static bool IfParterOnPos(int index, uint uDefineID)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.m_nIndex == index)
            {
                for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
                {
                    FormationPosType posType = dataFormation.m_PosDataList[j].m_type;
                    if (posType == FormationPosType.partner)
                    {
                        RolePartner.PartnerItem parter = RolePartner.GetPlayerPartner(dataFormation.GetPosData(posType));
                        if (parter != null)
                        {
                            uint dps = parter.m_Config.m_uID / 10;
                            uint tmpnew = uDefineID / 10;
                            if (dps == tmpnew)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Takes a 0-based index: 0 returns the row with m_nIndex 1. It returns null when no row has
    /// that index.
    /// </summary>
    internal static PlayerFormationData GetFormationPosData(int index)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation.m_nIndex == index + 1)
            {
                return dataFormation;
            }
        }

        return null;
    }

    /// <summary>
    /// The first row whose partner slot matches decides the result, which is true only when that
    /// row is index 1.
    /// </summary>
    internal static bool IfRole(string uuid)
    {
        if (m_FormationDataList != null)
        {
            foreach (PlayerFormationData data in m_FormationDataList)
            {
                if (data.GetPosData(FormationPosType.partner) == uuid)
                {
                    return data.m_nIndex == 1;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the row's m_nIndex for a formation partner, or k + 7 for helper element k (element 2
    /// gives 9). It returns 0 when the uuid is in neither list.
    /// </summary>
    internal static uint GetPartnerPos(string uuid)
    {
        foreach (PlayerFormationData data in m_FormationDataList)
        {
            if (data.GetPosData(FormationPosType.partner) == uuid)
            {
                return data.m_nIndex;
            }
        }
        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            if (m_PartnerHelperUUID[i] == uuid)
            {
                return (uint)(i + 7);
            }
        }

        return 0;
    }

    /// <summary>
    /// Finds the first row holding equipUUID in a weapon..gridle slot and returns every equipment
    /// item of that row that resolves through GetPlayerEquip. Unresolved uuids such as "" are left
    /// out. Returns null when no row holds it.
    /// </summary>
    internal static List<RoleItem.EquipItem> GetAllEquipOnPartner(string equipUUID)
    {
        List<RoleItem.EquipItem> listEquips = new List<RoleItem.EquipItem>();
        List<string> listEquipUUID = new List<string>();
        bool bFind = false;
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            // Reset per row so the returned items come only from the row that matched.
            listEquipUUID.Clear();
            PlayerFormationData dataFormation = m_FormationDataList[i];
            if (dataFormation != null)
            {
                for (int j = 0; j < dataFormation.m_PosDataList.Count; ++j)
                {
                    if (dataFormation.m_PosDataList[j].m_type > FormationPosType.partner && dataFormation.m_PosDataList[j].m_type < FormationPosType.atkfabao)
                    {
                        listEquipUUID.Add(dataFormation.m_PosDataList[j].m_uuid);
                        if (dataFormation.m_PosDataList[j].m_uuid == equipUUID)
                        {
                            bFind = true;
                        }
                    }
                }
            }
            // bFind is tested after each row, so the method returns as soon as the matching row is
            // processed.
            if (bFind)
            {
                for (int j = 0; j < listEquipUUID.Count; ++j)
                {
                    RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(listEquipUUID[j]);
                    if (equip != null)
                    {
                        listEquips.Add(equip);
                    }
                }

                return listEquips;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the list position (not m_nIndex) of the first row needing attention, or -1. Per row
    /// the order is: equipment slots, then fabao slots, then the partner's level up, advance, GuWu,
    /// awake and JiBan checks.
    /// </summary>
    internal static int CheckFomationState(bool bInitRed = false)
    {
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (FormationPosType t = FormationPosType.weapon; t <= FormationPosType.gridle; ++t)
            {
                // An empty slot asks HasHighQuality with quality 0, so any suitable item for that
                // slot type marks the row.
                if (dataFormation.GetPosData(t) == "" && RoleItem.HasHighQuality(t, 0, ""))
                    return i;
                RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(dataFormation.GetPosData(t));
                // An equipped item marks the row when a higher-quality candidate exists or when
                // CheckRoleItemUp reports CanEquipGaiZao.
                if (equip != null && (RoleItem.HasHighQuality(t, equip.m_Config.m_uQuality, "") ||
                    RoleItem.CheckRoleItemUp(equip.m_uuid) == RoleItem.RoleItemUpType.RoleItemUpType_CanEquipGaiZao))
                    return i;
            }
            for (FormationPosType t = FormationPosType.atkfabao; t <= FormationPosType.deffabao; ++t)
            {
                if (dataFormation.GetPosData(t) == "" && RoleItem.HasHighQuality(t, 0, ""))
                    return i;

                RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(dataFormation.GetPosData(t));
                if (fabao != null && RoleItem.HasHighQuality(t, fabao.m_Config.m_uQuality, ""))
                {
                    return i;
                }
            }

            // Partner checks run only when the row's partner slot is filled.
            string partner = dataFormation.GetPosData(FormationPosType.partner);
            if (partner != "")
            {
                if (CheckCanLevelUp(partner))
                    return i;
                if (CheckCanAdvance(partner))
                    return i;
                if (CheckCanGuWu(partner))
                    return i;
                if (CheckCanAwake(partner))
                    return i;
                if (CheckCanJiBan(partner))
                    return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// For each row it takes the minimum JL and strengthen levels over the four equipment slots,
    /// and any empty slot drives the minimum to 0. It then maps them to GaiZhao tiers, and does the
    /// same for the two fabao slots. Example: weapon 12, body 10, head 15, gridle 11 give a
    /// strengthen level of 10; with head empty it is 0.
    /// </summary>
    internal static void UpdateGaiZhaoDaShi()
    {
        uint _gaizaoid_jl = 0;
        uint _gaizaoid_qh = 0;
        
        for (int i = 0; i < m_FormationDataList.Count; ++i)
        {
            PlayerFormationData dataFormation = m_FormationDataList[i];
            for (FormationPosType t = FormationPosType.weapon; t <= FormationPosType.gridle; ++t)
            {

                string equipuuid = dataFormation.GetPosData(t);
                RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(equipuuid);
                if (equip != null)
                
                {
                    // Weapon is the first slot visited, so it seeds the running minimum for the
                    // row.
                    if(t==FormationPosType.weapon)
                    {
                        _gaizaoid_jl = equip.m_uJLlevel;
                        _gaizaoid_qh = equip.m_uLevel;
                    }
                    else
                    {
                        _gaizaoid_jl = Math.Min(_gaizaoid_jl, equip.m_uJLlevel);
                        _gaizaoid_qh = Math.Min(_gaizaoid_qh, equip.m_uLevel);
                    }      
                }
                else
                {
                    // Later slots take Math.Min with 0, so one missing item keeps the row's value
                    // at 0.
                    _gaizaoid_jl = 0;
                    _gaizaoid_qh = 0;
                }
            }
            GaiZhao.GaiZhaoItem qhGaiZhao = GaiZhao.GetGaiZhaoByItemLevel("equipQH", _gaizaoid_qh);
            // A tip shows only after the first pass and only when the new tier is above the stored
            // one; a lower or equal tier is stored silently.
            if(!m_bInitGaiZhaoDaShi && qhGaiZhao!=null && m_nGaiZhaoEquipQHLevel[i]<qhGaiZhao.m_uGaiZhaoLevel)
            {
                IGameUI<UIGaiZhaoDaShiTips>.Instance(true).ShowMaster((uint)GAOZAOTYPE.GAOZAOTYPE_EQUIPQH, qhGaiZhao.m_uGaiZhaoLevel);
            }
            // A level with no matching tier is stored as 0.
            m_nGaiZhaoEquipQHLevel[i] = (qhGaiZhao== null?0: qhGaiZhao.m_uGaiZhaoLevel);
            GaiZhao.GaiZhaoItem jjGaiZhao = GaiZhao.GetGaiZhaoByItemLevel("equipJL", _gaizaoid_jl);
            if (!m_bInitGaiZhaoDaShi && jjGaiZhao != null && m_nGaiZhaoEquipJLLevel[i] < jjGaiZhao.m_uGaiZhaoLevel)
            {
                IGameUI<UIGaiZhaoDaShiTips>.Instance(true).ShowMaster((uint)GAOZAOTYPE.GAOZAOTYPE_EQUIPJL, jjGaiZhao.m_uGaiZhaoLevel);
            }
            m_nGaiZhaoEquipJLLevel[i] = (jjGaiZhao == null ? 0 : jjGaiZhao.m_uGaiZhaoLevel);

            // Reuses the same running variables; atkfabao seeds them just as weapon did for
            // equipment.
            for (FormationPosType t = FormationPosType.atkfabao; t <= FormationPosType.deffabao; ++t)
            {
                string fabaouuid = dataFormation.GetPosData(t);
                RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(fabaouuid);
                if(fabao != null)
                {
                    if (t == FormationPosType.atkfabao)
                    {
                        _gaizaoid_jl = fabao.m_uJLlevel;
                        _gaizaoid_qh = fabao.m_uLevel;
                    }
                    else
                    {
                        _gaizaoid_jl = Math.Min(_gaizaoid_jl, fabao.m_uJLlevel);
                        _gaizaoid_qh = Math.Min(_gaizaoid_qh, fabao.m_uLevel);
                    }
                }
                else
                {
                    _gaizaoid_jl = 0;
                    _gaizaoid_qh = 0;
                }
            }
            qhGaiZhao = GaiZhao.GetGaiZhaoByItemLevel("fabaoQH", _gaizaoid_qh);
            if (!m_bInitGaiZhaoDaShi && qhGaiZhao != null && m_nGaiZhaoFaBaoQHLevel[i] < qhGaiZhao.m_uGaiZhaoLevel)
            {
                IGameUI<UIGaiZhaoDaShiTips>.Instance(true).ShowMaster((uint)GAOZAOTYPE.GAOZAOTYPE_FABAOQH, qhGaiZhao.m_uGaiZhaoLevel);
            }
            m_nGaiZhaoFaBaoQHLevel[i] = (qhGaiZhao == null ? 0 : qhGaiZhao.m_uGaiZhaoLevel);
            jjGaiZhao = GaiZhao.GetGaiZhaoByItemLevel("fabaoJL", _gaizaoid_jl);
            if (!m_bInitGaiZhaoDaShi && jjGaiZhao != null && m_nGaiZhaoFaBaoJLLevel[i] < jjGaiZhao.m_uGaiZhaoLevel)
            {
                IGameUI<UIGaiZhaoDaShiTips>.Instance(true).ShowMaster((uint)GAOZAOTYPE.GAOZAOTYPE_FABAOJL, jjGaiZhao.m_uGaiZhaoLevel);
            }
            m_nGaiZhaoFaBaoJLLevel[i] = (jjGaiZhao == null ? 0 : jjGaiZhao.m_uGaiZhaoLevel);
        }
        // Cleared after the first full pass, even when the list was empty.
        m_bInitGaiZhaoDaShi = false;
    }

    /// <summary>
    /// True when some helper slot k is unlocked at the current role level (m_uOpenHelpLevel[k]
    /// &lt;= level) and still empty.
    /// </summary>
    internal static bool CheckHelpPos()
    {
        for (int i = 0; i < m_PartnerHelperUUID.Count; ++i)
        {
            if (m_uOpenHelpLevel[i] <= RoleInfo.m_uLevel && m_PartnerHelperUUID[i] == "")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the partner may level up, is below the role level, and the experience still needed
    /// is covered both by money and by 100 per owned item 40067. Example: next-level exp 1500 with
    /// curexp 300 gives 1200, which needs money of at least 1200 and at least 12 of the item.
    /// </summary>
    internal static bool CheckCanLevelUp(string strUUID)
    {
        if (m_InitRedLevelUp.Contains(strUUID))
            return false;
        uint count = Item.GetItemCount(40067);
        RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(strUUID);
        if (p != null && p.m_Config.m_nOpenUse[(int)RolePartner.PartnerItem.OpenUseType.OpenUseType_UpLevel] == 1
            && p.m_nLevel < RoleInfo.m_uLevel)
        {
            int exp = LevelExp.GetLevelExp((int)p.m_nLevel + 1, (int)p.m_Config.m_uQuality);
            int val = exp - (int)p.curexp;
            if (val <= RoleInfo.m_uMoney && val <= count * 100)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up the condition for the next tplevel and returns false when there is none or the
    /// partner's level is below m_nMinLevel. The cost string is "a|b", taken from m_RoleCost for a
    /// "first" partner and from m_PartnerCost otherwise.
    /// </summary>
    internal static bool CheckCanAdvance(string strUUID)
    {
        RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(strUUID);
        if (p!=null && p.m_Config.m_nOpenUse[(int)RolePartner.PartnerItem.OpenUseType.OpenUseType_TuPo] == 1)
        {
            Advanced.AdvancedCondition ac = Advanced.GetPartnerAdvanced(p.tplevel + 1);
            if (ac!=null && ac.m_nMinLevel <= p.m_nLevel)
            {
                string[] cost = (p.m_Config.m_strPos == "first" ? ac.m_RoleCost : ac.m_PartnerCost).Split('|');
                // Example cost "3|2": it needs at least 3 of the XIAMACHUAN commodity and at least
                // 2 other partners from BagGetOtherPartnerCount.
                uint nCountMedicine = System.Convert.ToUInt32(cost[0]);
                uint nCountHave = RoleItem.GetPlayerCommodityCount((uint)GameCommon.SPECIAL_ITEMID.SPECIAL_ITEMID_XIAMACHUAN);
                if (nCountMedicine > nCountHave)
                {
                    return false;
                }
                nCountHave = (uint)RolePartner.BagGetOtherPartnerCount(strUUID);
                uint nCountComp = System.Convert.ToUInt32(cost[1]);
                return nCountHave >= nCountComp;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false once tmlevel reaches 10. Otherwise each of the first four tmlist entries is
    /// checked, and one XueMai cost above the owned XUEMAIXIWANG count gives false.
    /// </summary>
    internal static bool CheckCanXueMai(string strUUID)
    {
        RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(strUUID);
        if (p != null && p.m_Config.m_nOpenUse[(int)RolePartner.PartnerItem.OpenUseType.OpenUseType_XueMai] == 1 )
        {
            if (p.tmlevel >= 10)
                return false;
            else
            {
                for (int i = 0; i < 4; ++i)
                {
                    XueMai.XueMaiParameter xmp = XueMai.GetPartnerXueMai((int)p.tmlist[i]);
                    if (xmp != null && xmp.m_PerUse[i] > RoleItem.GetPlayerCommodityCount((uint)GameCommon.SPECIAL_ITEMID.SPECIAL_ITEMID_XUEMAIXIWANG))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        else
            return false;
    }

    /// <summary>
    /// Skips uuids in m_InitRedGuWu and partners that cannot use GuWu, then gates on level and
    /// checks the next GuWu step's cost.
    /// </summary>
    internal static bool CheckCanGuWu(string strUUID)
    {
        if (m_InitRedGuWu.Contains(strUUID))
            return false;
        RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(strUUID);
        if (p != null && p.m_Config.m_nOpenUse[(int)RolePartner.PartnerItem.OpenUseType.OpenUseType_GuWu] == 1)
        {
            // The required level rises by 10 for every 10 jxlevel. Example: base open level 30 and
            // jxlevel 14 need level 40, so a level 39 partner fails.
            if (OpenLimit.GetOpenLimit((uint)OpenLimit.LIMITTYPE.PARTNER_GUWU).m_nOpenLevel + (p.jxlevel / 10) * 10 > p.m_nLevel)
            {
                return false;
            }
            // Returns false when no growth entry exists for jxlevel + 1.
            GuWu.GuWuGrowthParameter gp = GuWu.GetGuWuGrowth((int)p.m_Config.m_nGuWuID, p.jxlevel + 1);
            if (gp != null)
            {
                // With fewer than 7 cost fields no cost is checked and the method returns true.
                string[] cost = gp.m_strCostItems.Split('-');
                // 消耗--银两--仙力--是否需要全部tplevel=6--小伙伴数量--小伙伴type--4种鬼谷精粹数量
                if (cost.Length >= 7)
                {
                    uint nMoney = System.Convert.ToUInt32(cost[0]);
                    if (nMoney > RoleInfo.m_uMoney)
                    {
                        return false;
                    }
                    uint nXianli = System.Convert.ToUInt32(cost[1]);
                    // When the XIANLI commodity is not found, the xianli cost is not compared.
                    RoleItem.CommodityItem xianLi = RoleItem.GetPlayerCommodity((uint)GameCommon.SPECIAL_ITEMID.SPECIAL_ITEMID_XIANLI);
                    if (xianLi != null && xianLi.m_uCount < nXianli)
                    {
                        return false;
                    }
                    uint nHaveCount = System.Convert.ToUInt32(cost[2]);
                    int ncount = RolePartner.BagGetOtherPartnerCount(strUUID);
                    if (ncount < nHaveCount)
                    {
                        return false;
                    }
                    // Fields from index 3 onward are read, one for each GU_WU_TYPE up to
                    // GU_WU_TYPE_COUNT.
                    for (int i = 0; i < (int)RolePartner.PartnerItem.GU_WU_TYPE.GU_WU_TYPE_COUNT; ++i)
                    {
                        uint nGuwuchingCount = System.Convert.ToUInt32(cost[3 + i]);
                        if (RoleItem.GetPlayerCommodityCount(nGuwuchingCount) == 0)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// True as soon as any formation row's partner passes CheckOnePartner; rows are visited in list
    /// order.
    /// </summary>
    internal static bool CheckPartner()
    {
        foreach (PlayerFormationData data in m_FormationDataList)
        {
            if (data != null)
            {
                string partneruuid = data.GetPosData(FormationPosType.partner);
                if (CheckOnePartner(partneruuid))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Covers level up, advance and GuWu only; CheckFomationState also checks awake and JiBan.
    /// </summary>
    internal static bool CheckOnePartner(string strUUID)
    {
        if (CheckCanLevelUp(strUUID))
            return true;
        if (CheckCanAdvance(strUUID))
            return true;
        if (CheckCanGuWu(strUUID))
            return true;
        return false;
    }

    /// <summary>
    /// Requires an existing partner that is "first" or has quality of at least 4, and requires
    /// JIBAN to be open. It scans the '-' JiBan ids until "none" and considers only "partner"
    /// entries not yet in yflist. Example "12-15-none" checks 12 and 15.
    /// </summary>
    internal static bool CheckCanJiBan(string strUUID)
    {
        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(strUUID);
        if (pData == null)
            return false;
        if (pData.m_Config.m_strPos != "first" && pData.m_Config.m_uQuality < 4)
            return false;
        if (!OpenLimit.GetOpen((uint)OpenLimit.LIMITTYPE.JIBAN))
            return false;

        string[] arrJB = pData.m_Config.m_strJiBan.Split('-');
        for (int j = 0; j < arrJB.Length; ++j)
        {
            if (arrJB[j] == "none")
                break;
            uint nTypID = uint.Parse(arrJB[j]);
            JiBan.JiBanItem jbData = JiBan.GetPartnerJiBan(nTypID);
            if (jbData != null && jbData.m_strType == "partner" && !pData.yflist.Contains(nTypID))
            {
                // Only state 1 (ready to activate) counts here.
                int n=CheckJiBanState(pData, jbData);
                if (n == 1)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Return codes: -1 for null data; 0 when already active or when an equipment JiBan has nothing
    /// to add; 1 when it can be activated; 2 when the partner's level is too low; 3 when a required
    /// partner is missing from m_listRecord or an equipment piece is unavailable; 4 when cost items
    /// are short. For partner JiBan the checks run in that order.
    /// </summary>
    internal static int CheckJiBanState(RolePartner.PartnerItem pData, JiBan.JiBanItem jibanData)
    {
        if (jibanData != null)
        {
            if (jibanData.m_strType == "partner")
            {
                if (pData.yflist.Contains(jibanData.m_uDefineID))
                {
                    return 0;
                }
                string[] useids = jibanData.m_strIdList.Split('-');
                for (int i = 0; i < useids.Length; ++i)
                {
                    uint nID = uint.Parse(useids[i]);
                    if (!RolePartner.m_listRecord.Contains(nID))
                    {
                        return 3;
                    }
                }
                if (jibanData.m_uLevelLimit > pData.m_nLevel)
                    return 2;

                // Costs are '|'-separated "type-value-count" triples. Example "1-7-3" needs at
                // least 3 of whatever RewardManager resolves for type 1 and value 7.
                string[] costnum = jibanData.m_strCost.Split('|');
                for (int i = 0; i < costnum.Length; i++)
                {
                    string[] costarg = costnum[i].Split('-');
                    uint ntype = uint.Parse(costarg[0]);
                    uint nvalue = uint.Parse(costarg[1]);
                    uint ncount = uint.Parse(costarg[2]);
                    // A triple whose reward item does not resolve is skipped rather than failing.
                    Item.Config useItem = RewardManager.GetRewardItem((RewardManager.ERewardType)ntype, nvalue);
                    if(useItem!=null)
                    {
                        if (ncount > Item.GetItemCount(useItem))
                            return 4;
                    }
                }
            }
            else
            {
                // Listed pieces already on this partner are skipped. Each other piece needs an
                // owned copy outside the formation or the result is 3, and the result is 1 only
                // when at least one piece can be supplied.
                bool bCanup = false;
                string[] idlist = jibanData.m_strIdList.Split('-');
                for (int i = 0; i < idlist.Length; ++i)
                {
                    uint nEquipID = uint.Parse(idlist[i]);
                    if (IfEquipOnPartner(pData.uuid, nEquipID))
                        continue;
                    if (IfHasEquipNotUse(nEquipID))
                        bCanup = true;
                    else
                        return 3;
                }
                
                return bCanup ? 1 : 0;
            }
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Uses the item's type to choose between the equipment and fabao lists, then looks for an
    /// owned copy of that define id whose uuid sits in no formation slot. Other item types return
    /// false.
    /// </summary>
    internal static bool IfHasEquipNotUse(uint id)
    {
        Item.Config item = Item.GetItem(id);
        if(item!=null)
        {
            if (item.m_Type == Item.ItemType.Equip)
            {
                for (int j = 0; j < RoleItem.m_ListEquipItem.Count; ++j)
                {
                    RoleItem.EquipItem v = RoleItem.m_ListEquipItem[j];
                    if (v.m_Config.m_uID == id && !IfEquipOnFormation(v.m_uuid))
                    {
                        return true;
                    }
                }
            }
            else if (item.m_Type == Item.ItemType.Fabao)
            {
                for (int j = 0; j < RoleItem.m_ListFabaoItem.Count; ++j)
                {
                    RoleItem.FabaoItem v = RoleItem.m_ListFabaoItem[j];
                    if (v.m_Config.m_uID == id && !IfFaBaoOnFormation(v.m_uuid))
                    {
                        return true;
                    }
                }
            }
        }


        return false;
    }

    /// <summary>
    /// Scans each formation partner's pending JiBan entries for a "partner" entry whose id list
    /// mentions uDefineID while uDefineID is not yet in m_listRecord. It returns 2 when the owning
    /// partner meets the level limit, 1 when it does not, and 0 when there is no such entry.
    /// </summary>
    internal static int CheckCanJiBan(uint uDefineID)
    {
        foreach (PlayerFormationData data in FormationManager.m_FormationDataList)
        {
            RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(data.GetPosData(FormationPosType.partner));
            if (p != null)
            {
                string[] jiban = p.m_Config.m_strJiBan.Split('-');
                foreach (string s in jiban)
                {
                    if (s == "none")
                        break;
                    uint nID = System.Convert.ToUInt32(s);
                    if (p.yflist.Contains(nID))
                        continue;
                    JiBan.JiBanItem jb = JiBan.GetPartnerJiBan(nID);
                    if (jb != null)
                    {
                        if (jb.m_strType == "partner" && jb.m_strIdList.Contains(uDefineID.ToString()) && !RolePartner.m_listRecord.Contains(uDefineID))
                        {
                            return p.m_nLevel >= jb.m_uLevelLimit ? 2: 1;
                        }
                    }
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// Sends a look request with robot set to false; the reply is handled by
    /// OnGetPlayerFomationMsg.
    /// </summary>
    internal static void OpenPlayerFormation(string strPlayerID)
    {
        CS_LookPlayer met = new CS_LookPlayer();
        met.guid = strPlayerID;
        met.robot = false;
        Network.Send(met);
    }

    /// <summary>
    /// Passes the looked-up player's data straight to the UI and leaves the local formation state
    /// untouched.
    /// </summary>
    static void OnGetPlayerFomationMsg(GaldevioPacket p)
    {
        SC_LookPlayer met = new SC_LookPlayer(p);
        IGameUI<UIPlayerFormation>.Instance(true).ShowFormation(met.partnerlist, met.name, met.dressid, met.robot,met.qilinglist);
    }

    /// <summary>
    /// Reports a hint when CheckFomationState finds a row, when an unlocked slot has no row while
    /// an unused partner exists, or when ZhenFaManager reports one.
    /// </summary>
    internal static bool GetFormationRed()
    {
        bool bshangzhengred = FormationManager.CheckFomationState(true) > -1 ? true : false;
        bool bxiazhenred = false;
        bool bhelp = RolePartner.CheckHasUnusedPartner();
        for (int i = 0; i < 6; i++ )
        {
            uint uOpenLevel = GameCommon.GetPosOpenLevel(i);
            if (uOpenLevel > RoleInfo.m_uLevel)
                continue;
            // i is 0-based here, so i = 0 looks up the row with m_nIndex 1.
            FormationManager.PlayerFormationData data = GetFormationPosData(i);

            if (data == null && bhelp)
            {
                bxiazhenred = true;
                break;
            }
        }
        bool bzhenfared = ZhenFaManager.CheckZhenFaState();

        return (bshangzhengred || bxiazhenred || bzhenfared) ? true : false;
    }

    /// <summary>
    /// Requires the partnerupcolor module and PARTNER_AWAKE to be open, the uuid to be absent from
    /// m_InitRedAwake, quality of at least 5 and tplevel of at least 7. It also requires a next
    /// awake entry (current m_nID + 1) and awake_level below 18; after that the current entry's
    /// item and partner costs decide.
    /// </summary>
    internal static bool CheckCanAwake(string strUUID)
    {
        if (!ModuleManager.GetModuleState(EModule.partnerupcolor))
            return false;
        if (m_InitRedAwake.Contains(strUUID))
            return false;
        if (OpenLimit.GetOpen((uint)OpenLimit.LIMITTYPE.PARTNER_AWAKE))
        {
            RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(strUUID);
            if (p != null && p.m_Config.m_uQuality >= 5 && p.tplevel >= 7)
            {
                AwakeConfig.AwakeParam ap = AwakeConfig.GetAwakeParam(p.m_Config.m_uID, p.awake_level);
                if (ap != null)
                {
                    AwakeConfig.AwakeParam apNew = AwakeConfig.GetAwakeParamByID(ap.m_nID+1);
                    if (apNew != null && p.awake_level < 18)
                    {
                        // Item costs are ';'-separated "type-value-count" entries. Entries with
                        // fewer than three fields, an unresolved item or a count of 0 are skipped.
                        // Example "3-101-2;3-102-0" checks only the first.
                        string[] strItemsArray = ap.m_strUseItems.Split(';');
                        foreach (string strItem in strItemsArray)
                        {
                            string[] strItemArg = strItem.Split('-');
                            if (strItemArg.Length >= 3)
                            {
                                uint nArg1 = uint.Parse(strItemArg[0]);
                                uint nArg2 = uint.Parse(strItemArg[1]);
                                uint nArg3 = uint.Parse(strItemArg[2]);
                                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)nArg1, nArg2);
                                if (item != null && nArg3!=0)
                                {
                                    if (Item.GetItemCount(item) < nArg3)
                                    {
                                        return false;
                                    }
                                }
                            }

                        }

                        // The partner cost is "id-count". It is checked only when it has exactly
                        // two fields, the id resolves and the count is non-zero.
                        string[] strPartnerCost = ap.m_strUsePartner.Split('-');
                        if (strPartnerCost.Length == 2)
                        {
                            uint nPId = uint.Parse(strPartnerCost[0]);
                            uint nPCount = uint.Parse(strPartnerCost[1]);
                            Partner.Config pCfg = Partner.GetPartnerItem(nPId);
                            if (pCfg != null && nPCount != 0)
                            {
                                uint nOtherCount = GetOtherPartnerCount(nPId, strUUID);
                                if(nPCount>nOtherCount)
                                {
                                    return false;
                                }
                            }
                        }


                        return true;
                    }
                }
            }
            
        }
        return false;
    }

    /// <summary>
    /// Counts owned partners with the given define id that are not strUUID, are not in formation or
    /// helper slots, and are untouched: level below 10 and tplevel, tmlevel and jxlevel all 0.
    /// Example: a level 9 copy with no upgrades counts, a level 10 copy does not.
    /// </summary>
    internal static uint GetOtherPartnerCount(uint nDefineID, string strUUID)
    {
        uint nCount = 0;
        foreach (RolePartner.PartnerItem p in RolePartner.m_ListPartners)
        {
            if (p.m_Config.m_uID == nDefineID && p.uuid != strUUID && !IfPartnerOnUse(p.uuid))
            {
                if (p.m_nLevel >= 10 || p.tplevel > 0 || p.tmlevel > 0 || p.jxlevel > 0)
                {
                    continue;
                }
                nCount++;
            }
        }
        return nCount;
    }
}
