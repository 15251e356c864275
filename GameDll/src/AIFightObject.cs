/*
 * Models one combatant in a twelve-slot battle: Init places it on the grid and allocates its
 * lists, then SetData fills a regular fighter or SetQL fills a QiLing unit. Stats live in four
 * ValueSource sets, and ApplyBuffChange rebuilds the flat and percent buff sums from m_ListBuff
 * and passes them to AIResult.ApplyBuffResult, which produces m_ValueResult. Each turn
 * OnAttackPrepair applies every held buff, expires this object's own non-state buffs and the state
 * buffs it cast on others, then resyncs buff visuals and the freeze action. CreateSceneObject
 * builds the scene object unless AIManager.m_bSkipScript is set. After OnDead releases that
 * object, position and layer calls reach the corpse through GetCorpose, and CacheComplete reports
 * whether the resources requested up to m_uCacheID have loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds both the combat numbers and the scene presentation of one slot. AIManager.m_FightObject
/// keeps twelve of these, indexed by m_nPos.
/// </summary>
class AIFightObject
{
    /// <summary>
    /// One full set of stats as longs. Each fighter keeps four of them: base values from config
    /// (m_ValueProperty), summed flat buff values, summed percent buff values, and the combined
    /// result.
    /// </summary>
    internal class ValueSource
    {
        internal long m_nHPMax;
        internal long m_nSPMax;
        internal long m_nAttack;
        internal long m_nDef;
        internal long m_nMDef;
        internal long m_nHit;
        internal long m_nDodge;
        internal long m_nCrtical;
        internal long m_nResilience;
        internal long m_nAddDamage;
        internal long m_nSubDamage;
        internal long m_nAddHurt;
        internal long m_nSubHurt;
        internal long m_nSpeed;
        internal long m_nAddSP;
        internal long m_nAddSkillHurt;
        internal long m_nSubSkillHurt;
        internal long m_nAddRecover;
        internal long m_nDamageShan;
        internal long m_nDamageE;
        internal long m_nDamageZhonli;
        internal long m_nDamageShou;
        internal long m_nRoundAddSP;
        internal long m_nAddPVPHurt;
        internal long m_nSubPVPHurt;

        /// <summary>
        /// Zeroes every stat. ApplyBuffChange calls this on the buff and result sets before it sums
        /// again, so values from removed buffs cannot carry over.
        /// </summary>
        internal void Reset()
        {
            m_nHPMax = 0;
            m_nSPMax = 0;
            m_nAttack = 0;
            m_nDef = 0;
            m_nMDef = 0;
            m_nHit = 0;
            m_nDodge = 0;
            m_nCrtical = 0;
            m_nResilience = 0;
            m_nAddDamage = 0;
            m_nSubDamage = 0;
            m_nAddHurt = 0;
            m_nSubHurt = 0;
            m_nSpeed = 0;
            m_nAddSP = 0;
            m_nAddSkillHurt = 0;
            m_nSubSkillHurt = 0;
            m_nAddRecover = 0;
            m_nDamageShan = 0;
            m_nDamageE = 0;
            m_nDamageZhonli = 0;
            m_nDamageShou = 0;
            m_nRoundAddSP = 0;
            m_nAddPVPHurt = 0;
            m_nSubPVPHurt = 0;
        }
    }

    /// <summary>
    /// Pairs a configured skill with a cooldown end time. Every skill built in this class starts
    /// that time at 0.
    /// </summary>
    internal class FightObjectSkill
    {
        internal SkillConfig.Skill m_Skill;
        internal int m_nColdEndTime;
    }

    /// <summary>
    /// Links a buff result to the effect played for it. UpdateBuffEffect matches these to buffs by
    /// m_Result.m_uConfigID, so buffs that share a config ID share one effect.
    /// </summary>
    internal class BuffEffect
    {
        /// <summary>
        /// Identifies which buff this effect belongs to. UpdateBuffEffect compares its m_uConfigID
        /// against the held buffs to decide whether the effect stays.
        /// </summary>
        internal SkillConfig.Result m_Result;
        /// <summary>
        /// Value returned by EffectManager.PlayEffect. SetVisible skips entries where it is 0.
        /// </summary>
        internal uint m_uEffectID;
    }

    internal int m_nIsBoss;
    internal string m_Guid;
    internal uint m_uConfigID;

    /// <summary>
    /// Non-null only after SetQL finds a config. Its presence switches off the name label in
    /// CreateSceneObject and changes which skill scripts PrepairSkill loads.
    /// </summary>
    internal QiLing.Config m_QiLing;
    internal int m_nQiLingIndex;
    internal int m_nQiLingUseablePower;

    /// <summary>
    /// SetQL sets the wait from data.skillcd and resets the rounds left to 0.
    /// </summary>
    internal int m_nQLRoundWait = 0;
    internal int m_nQLRoundLeft = 0;

    internal uint m_controlratio = 0;
    /// <summary>
    /// The fields ending in "r" are filled by integer division by 10, which truncates. A raw 255
    /// becomes 25.
    /// </summary>
    internal uint m_reoverpower = 0;
    internal uint m_recoverhp = 0;
    internal uint m_attackrecoverhpr = 0;
    internal uint m_attackrecoverhpv = 0;
    internal uint m_shieldr = 0;
    internal uint m_shieldv = 0;
    internal uint m_reboundattackr = 0;
    internal uint m_reboundattackv = 0;
    internal uint m_destroydefr = 0;
    internal uint m_destroydefv = 0;
    internal uint m_passiveinvincibler = 0;
    internal uint m_passivehitr = 0;

    internal string m_strName;
    internal uint m_uQuality;
    internal uint m_uRenderID;
    /// <summary>
    /// m_vInitPos and m_qInitRotation hold the slot's home transform from its "player-N" dummy.
    /// m_vPosition and m_qRotation hold the current cached transform.
    /// </summary>
    internal Vector3 m_vInitPos = Vector3.zero;
    internal Quaternion m_qInitRotation = Quaternion.identity;
    internal Vector3 m_vPosition = Vector3.zero;
    internal Quaternion m_qRotation = Quaternion.identity;

    internal SceneObject m_Object;

    /// <summary>
    /// Camp is 0 for slots 0..5 and 1 for slots 6..11. m_nPos is the global slot 0..11, and
    /// m_nSidePos is the slot within its own camp.
    /// </summary>
    internal int m_nCamp;
    internal int m_nRow;
    internal int m_nCol;
    internal int m_nPos;
    internal int m_nSidePos;

    /// <summary>
    /// m_nHP is the logical value, and the Display copies follow it for presentation. Alive and the
    /// HP bar read m_nHPDisplay, not m_nHP.
    /// </summary>
    internal long m_nHPDisplay;
    internal long m_nSPDisplay;
    internal long m_nHP;
    internal long m_nSP;

    internal long m_nEquipMoreDamage;
    internal long m_nEquipLessHurt;

    internal long m_nTMLevel;
    internal long m_nTPLevel;
    internal long m_nJXLevel;
    internal long m_nTMdamadd;
    /// <summary>
    /// The HP and SP captured at the end of SetData or SetQL, before the scene object is created.
    /// </summary>
    internal long m_nInitHP;
    internal long m_nInitSP;

    internal SkillConfig.ZhenyingType m_nZhenying;
    internal SkillConfig.AttackCalcType m_nAttackCalcType;

    /// <summary>
    /// m_ValueResult is the set the rest of the battle reads. It is rebuilt from the other three
    /// only when m_bBuffChanged is set.
    /// </summary>
    internal ValueSource m_ValueProperty;
    internal ValueSource m_ValueBuff;
    internal ValueSource m_ValueBuffPercent;
    internal ValueSource m_ValueResult;

    internal FightObjectSkill m_SkillNormal;
    internal FightObjectSkill m_SkillSP;
    internal FightObjectSkill m_SkillTeam;
    /// <summary>
    /// Property skills collect into this list, while each of the other skill kinds keeps a single
    /// slot.
    /// </summary>
    internal List<FightObjectSkill> m_ListPropertySkill;
    /// <summary>
    /// Newest buff sits at index 0, because AddBuff inserts at the front.
    /// </summary>
    internal List<AIResult.AIBuff> m_ListBuff;
    internal List<BuffEffect> m_ListBuffEffect;

    internal float m_fDamageEffectDelay;
    /// <summary>
    /// Dirty flag set by AddBuff, RemoveBuff and ClearBuff. ApplyBuffChange does nothing until it
    /// is set.
    /// </summary>
    internal bool m_bBuffChanged;
    internal int m_nAttackRound;
    internal int m_nLastAttacker;

    internal FightObjectSkill m_UsingSkill;

    internal int m_nQLSelectTargetCount;

    /// <summary>
    /// ResourceManager ID captured after resource requests are issued. CacheComplete waits for it.
    /// </summary>
    internal uint m_uCacheID;

    /// <summary>
    /// Maps a global slot index to camp, side slot, grid row and column. For index 8: camp 1, side
    /// slot 2, row 0, col 2, and m_nPos is back to 8. For any index 0..11, m_nPos equals the index.
    /// </summary>
    internal void InitPos(int nIndex)
    {
        m_nCamp = nIndex < 6 ? 0 : 1;
        m_nSidePos = nIndex < 6 ? nIndex : nIndex - 6;
        // The row divides by 3 and the column takes modulo 3, so both come from the same grid
        // width. Side pos 4 gives row 1, col 1.
        m_nRow = m_nSidePos / 3;
        m_nCol = m_nSidePos % 3;
        m_nPos = m_nSidePos;
        if (m_nCamp == 1)
        {
            m_nPos += 6;
        }
    }

    /// <summary>
    /// Prepares a reused instance for a new battle. The lists and value sets must be allocated
    /// before Destroy, because Destroy calls ClearBuff, which touches them.
    /// </summary>
    internal void Init(int nIndex)
    {
        InitPos(nIndex);

        m_SkillNormal = null;
        m_SkillSP = null;
        m_SkillTeam = null;
        m_ListPropertySkill = new List<FightObjectSkill>();
        m_ListBuff = new List<AIResult.AIBuff>();
        m_ListBuffEffect = new List<BuffEffect>();
        m_ValueProperty = new ValueSource();
        m_ValueBuff = new ValueSource();
        m_ValueBuffPercent = new ValueSource();
        m_ValueResult = new ValueSource();

        // Releases any scene object left from an earlier battle. ClearBuff inside Destroy sets
        // m_bBuffChanged, so the flag is cleared again below.
        Destroy();

        m_nIsBoss = 0;
        m_bBuffChanged = false;
        m_nAttackRound = 0;
        m_UsingSkill = null;
        m_Guid = null;
        m_QiLing = null;

        m_nHPDisplay = 0;
        m_nSPDisplay = 0;
        m_nHP = 0;
        m_nSP = 0;

        m_nEquipMoreDamage = 0;
        m_nEquipLessHurt = 0;

        m_nQLRoundWait = 0;
        m_nQLRoundLeft = 0;
        m_nQLSelectTargetCount = 0;

        m_ValueProperty.Reset();
        m_ValueBuff.Reset();
        m_ValueBuffPercent.Reset();
        m_ValueResult.Reset();

        m_controlratio = 0;
        m_reoverpower = 0;
        m_recoverhp = 0;
        m_attackrecoverhpr = 0;
        m_attackrecoverhpv = 0;
        m_shieldr = 0;
        m_shieldv = 0;
        m_reboundattackr = 0;
        m_reboundattackv = 0;
        m_destroydefr = 0;
        m_destroydefv = 0;
        m_passiveinvincibler = 0;
        m_passivehitr = 0;
        // -1 marks that no attacker has been recorded yet.
        m_nLastAttacker = -1;
    }

    internal void Destroy()
    {
        ClearBuff();
        if (m_Object != null)
        {
            ObjectManager.DeleteObject(m_Object);
            m_Object = null;
        }
    }

    /// <summary>
    /// Reports loading as done only when all three conditions hold. The resource ID recorded at the
    /// last setup must be complete. If a render instance exists, its owner must be complete. If
    /// that instance is a skeleton with a pending mesh request, the mesh owner must be complete
    /// too.
    /// </summary>
    internal bool CacheComplete()
    {
        if (!ResourceManager.Complete(m_uCacheID))
        {
            return false;
        }

        if (m_Object != null && m_Object.m_ObjectRender.m_RenderInstance != null)
        {
            if (!m_Object.m_ObjectRender.m_RenderInstance.GetOwner().m_bComplete)
            {
                return false;
            }

            if (m_Object.m_ObjectRender.m_RenderInstance is InstanceSkeleton)
            {
                InstanceSkeleton inst = (InstanceSkeleton)m_Object.m_ObjectRender.m_RenderInstance;
                if (inst.m_MeshRequest != null
                    && !inst.m_MeshRequest.GetOwner().m_bComplete)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Copies one attribute record into the base stats and sorts its skills into slots. It does not
    /// touch HPMax or SPMax, which SetData sets from the fighter record itself.
    /// </summary>
    private void SetValueProperty(AttiTypeData data)
    {
        m_nZhenying = (SkillConfig.ZhenyingType)data.camp;
        m_nAttackCalcType = (SkillConfig.AttackCalcType)data.occupation;
        m_nTMdamadd = data.tmdamadd;

        // Each "r" value is divided by 10 with truncation, while the matching "v" value is copied
        // as-is.
        m_attackrecoverhpr = data.attackrecoverhpr / 10;
        m_attackrecoverhpv = data.attackrecoverhpv;
        m_shieldr = data.shieldr / 10;
        m_shieldv = data.shieldv;
        m_reboundattackr = data.reboundattackr / 10;
        m_reboundattackv = data.reboundattackv;
        m_destroydefr = data.destroydefr / 10;
        m_destroydefv = data.destroydefv;
        m_passiveinvincibler = data.passiveinvincibler / 10;
        m_passivehitr = data.passivehitr / 10;

        m_ValueProperty.m_nAttack = data.atk;
        m_ValueProperty.m_nDef = data.def;
        m_ValueProperty.m_nMDef = data.mdef;
        m_ValueProperty.m_nDodge = data.dodge;
        m_ValueProperty.m_nHit = data.hit;
        m_ValueProperty.m_nCrtical = data.crichance;
        m_ValueProperty.m_nResilience = data.anticrichance;
        m_ValueProperty.m_nAddDamage = data.damadd;
        m_ValueProperty.m_nSubDamage = data.damsub;
        m_ValueProperty.m_nAddHurt = data.hurtadd;
        m_ValueProperty.m_nSubHurt = data.hurtsub;
        // Speed, skill hurt, recover and round SP have no source in this record and are forced to
        // 0.
        m_ValueProperty.m_nSpeed = 0;
        m_ValueProperty.m_nAddSP = data.addanger;
        m_ValueProperty.m_nAddSkillHurt = 0;
        m_ValueProperty.m_nSubSkillHurt = 0;
        m_ValueProperty.m_nAddRecover = 0;

        m_ValueProperty.m_nDamageShan = data.damaddbeimeng;
        m_ValueProperty.m_nDamageE = data.damaddximeng;
        m_ValueProperty.m_nDamageZhonli = data.damaddsanmeng;
        m_ValueProperty.m_nDamageShou = data.damaddhuameng;

        m_ValueProperty.m_nRoundAddSP = 0;
        m_ValueProperty.m_nAddPVPHurt = data.pvpdamadd;
        m_ValueProperty.m_nSubPVPHurt = data.pvpdamsub;

        int nIDCount = data.skills.Count;
        for (int n = 0; n < nIDCount; n++)
        {
            uint uSkillConfigID = data.skills[n];
            // A nonzero AIManager.m_nDebugSkill replaces every listed skill ID. Each slot then
            // receives that same skill, according to its type.
            if (AIManager.m_nDebugSkill != 0)
            {
                uSkillConfigID = AIManager.m_nDebugSkill;
            }
            SkillConfig.Skill skill = SkillConfig.GetSkill(uSkillConfigID);
            // A missing skill is logged and skipped, so the fighter can end up with empty skill
            // slots.
            if (skill == null)
            {
                MainLoop.LogError("can not find skill obj" + m_nPos
                    + "   id:" + uSkillConfigID);
                continue;
            }

            MainLoop.Log("addskill:" + skill.m_uConfigID + " in:" + m_nPos);
            FightObjectSkill FOSkill = new FightObjectSkill();
            FOSkill.m_Skill = skill;
            FOSkill.m_nColdEndTime = 0;

            // For Normal, SP/SP2 and Team, a later skill of the same kind overwrites an earlier
            // one. Property skills all accumulate, and any other type is dropped.
            switch (skill.m_SkillType)
            {
                case SkillConfig.SkillType.Normal:
                    m_SkillNormal = FOSkill;
                    break;
                case SkillConfig.SkillType.Property:
                    m_ListPropertySkill.Add(FOSkill);
                    break;
                case SkillConfig.SkillType.SP:
                case SkillConfig.SkillType.SP2:
                    m_SkillSP = FOSkill;
                    break;
                case SkillConfig.SkillType.Team:
                    m_SkillTeam = FOSkill;
                    break;
            }
        }
    }

    /// <summary>
    /// Loads every spell script of one skill through BattleAction.PrepairSkill. A null skill does
    /// nothing.
    /// </summary>
    private void PrepairSkill(FightObjectSkill skill)
    {
        if (skill == null)
        {
            return;
        }

        for (int i = 0; i < skill.m_Skill.m_strSpellScript.Length; i++)
        {
            // The test does not depend on i, so a skill loads either all of its scripts or none.
            // With skip-CG enabled, a skill is skipped if it is a Team skill or if this object is
            // a QiLing.
            if (ConfigManager.m_UserData.m_bEnableSkipCG
                && !(skill.m_Skill.m_SkillType != SkillConfig.SkillType.Team && m_QiLing == null))
            {
                continue;
            }

            BattleAction.PrepairSkill(skill.m_Skill.m_strSpellScript[i], null, null);
        }
    }

    /// <summary>
    /// Issues script loads for every slot, then records the highest resource ID so that
    /// CacheComplete waits for those loads. This overwrites the ID stored by SetData or SetQL.
    /// </summary>
    internal void PrepairSkills()
    {
        PrepairSkill(m_SkillNormal);
        PrepairSkill(m_SkillSP);
        PrepairSkill(m_SkillTeam);
        if (m_ListPropertySkill != null)
        {
            for (int n = 0; n < m_ListPropertySkill.Count; n++)
            {
                PrepairSkill(m_ListPropertySkill[n]);
            }
        }
        m_uCacheID = ResourceManager.GetMaxID();
    }

    /// <summary>
    /// Builds a QiLing unit with fixed bars: 100 HP out of 100, 0 SP out of 100, and an empty name.
    /// Only attack, hit, critical and damage-add come from the data.
    /// </summary>
    internal void SetQL(StOneQLFighterData data)
    {
        m_bBuffChanged = false;
        m_nAttackRound = 0;
        m_UsingSkill = null;

        m_nIsBoss = 0;
        m_strName = "";
        m_uConfigID = 0;
        m_QiLing = QiLing.GetQiLing(data.qlid);
        if (m_QiLing == null)
        {
            // Setup continues even when the config is missing. Quality then falls back to 0, and
            // the name label stays enabled in CreateSceneObject.
            MainLoop.LogError("can not find qiling:" + data.qlid);
        }
        m_nQiLingUseablePower = data.usepower;

        m_nTMLevel = 0;
        m_nTMdamadd = 0;
        m_nTPLevel = 0;
        m_nJXLevel = 0;
        m_uQuality = m_QiLing != null ? m_QiLing.m_uQuality : 0;
        m_uRenderID = 0;

        m_nHP = 100;
        m_nHPDisplay = m_nHP;
        m_nSP = 0;
        m_nSPDisplay = m_nSP;

        m_ValueProperty.m_nHPMax = 100;
        m_ValueProperty.m_nSPMax = 100;

        m_nQLSelectTargetCount = data.targetcount;

        // The GUID is the 1-based slot number as text; slot 8 gives "9". CreateSceneObject uses it
        // to delete and then recreate the scene object.
        m_Guid = (m_nPos + 1).ToString();

        m_nQLRoundLeft = 0;
        // The unit waits data.skillcd rounds, starting with none left.
        m_nQLRoundWait = data.skillcd;

        m_destroydefr = data.destroydefr / 10;
        m_destroydefv = data.destroydefv;
        m_controlratio = data.controlratio / 10;
        m_reoverpower = data.reoverpower;
        m_recoverhp = data.recoverhp;

        m_nZhenying = SkillConfig.ZhenyingType.None;
        m_nAttackCalcType = SkillConfig.AttackCalcType.PT_WuGong;
        m_ValueProperty.m_nAttack = data.atk;
        m_ValueProperty.m_nDef = 0;
        m_ValueProperty.m_nMDef = 0;
        m_ValueProperty.m_nDodge = 0;
        m_ValueProperty.m_nHit = data.hit;
        m_ValueProperty.m_nCrtical = data.crichance;
        m_ValueProperty.m_nResilience = 0;
        m_ValueProperty.m_nAddDamage = data.damadd;
        m_ValueProperty.m_nSubDamage = 0;
        m_ValueProperty.m_nAddHurt = 0;
        m_ValueProperty.m_nSubHurt = 0;
        m_ValueProperty.m_nSpeed = 0;
        m_ValueProperty.m_nAddSP = 0;
        m_ValueProperty.m_nAddSkillHurt = 0;
        m_ValueProperty.m_nSubSkillHurt = 0;

        m_ValueProperty.m_nDamageShan = 0;
        m_ValueProperty.m_nDamageE = 0;
        m_ValueProperty.m_nDamageZhonli = 0;
        m_ValueProperty.m_nDamageShou = 0;

        m_ValueProperty.m_nRoundAddSP = 0;
        m_ValueProperty.m_nAddPVPHurt = 0;
        m_ValueProperty.m_nSubPVPHurt = 0;
        m_ValueProperty.m_nAddRecover = 0;

        // A missing skill is only logged. The wrapper is still stored in m_SkillNormal with a null
        // m_Skill.
        SkillConfig.Skill skill = SkillConfig.GetSkill(data.skillid);
        if (skill == null)
        {
            MainLoop.LogError("can not find skill obj" + m_nPos
                + "   id:" + data.skillid);
        }
        FightObjectSkill FOSkill = new FightObjectSkill();
        FOSkill.m_Skill = skill;
        FOSkill.m_nColdEndTime = 0;
        m_SkillNormal = FOSkill;

        m_nInitHP = m_nHP;
        m_nInitSP = m_nSP;

        CreateSceneObject();

        m_uCacheID = ResourceManager.GetMaxID();
    }

    /// <summary>
    /// Fills a regular fighter from server data, then builds its scene object. The initial HP and
    /// SP are captured before CreateSceneObject so they match the data.
    /// </summary>
    internal void SetData(StOneFighterData data)
    {
        m_bBuffChanged = false;
        m_nAttackRound = 0;
        m_UsingSkill = null;

        m_nIsBoss = data.isboss;
        m_strName = data.name;
        m_uConfigID = data.definedID;
        m_nTMLevel = data.tmlevel;
        m_nTPLevel = data.tplevel;
        m_nJXLevel = data.jxlevel;
        m_uQuality = data.quality;
        m_uRenderID = data.rendID;

        m_nHP = data.hp;
        m_nHPDisplay = m_nHP;
        m_nSP = data.anger;
        m_nSPDisplay = m_nSP;
        m_ValueProperty.m_nHPMax = data.maxhp;
        m_ValueProperty.m_nSPMax = data.maxanger;

        Partner.Config config = Partner.GetPartnerItem(m_uConfigID);
        // Every partner whose config position is not "first" gets a title prefix based on its TP
        // level. Unknown partners keep their plain name.
        if (config != null && config.m_strPos != "first")
        {
            m_strName = Partner.GetPartnerChengHao((uint)m_nTPLevel) + m_strName;
        }

        m_Guid = (m_nPos + 1).ToString();

        // Only the first attribute record is used. With none, the base stats keep the zeros set by
        // Init.
        if (data.attrData.Count > 0)
        {
            SetValueProperty(data.attrData[0]);
        }

        m_nInitHP = m_nHP;
        m_nInitSP = m_nSP;

        CreateSceneObject();

        m_uCacheID = ResourceManager.GetMaxID();
    }

    /// <summary>
    /// Recomputes m_ValueResult first, so that stats exist even in skip-script mode and so the HP
    /// ratio below divides by the computed max. Example: display HP 50 and max 100 give a bar of
    /// 0.5.
    /// </summary>
    internal  void CreateSceneObject()
    {
        AIResult.ApplyBuffResult(this);

        if (AIManager.m_bSkipScript)
        {
            return;
        }

        // Removes any object already registered under this GUID before creating one, so a second
        // setup call does not leave a duplicate.
        ObjectManager.DeleteObject(m_Guid);
        m_Object = ObjectManager.CreateObject(
            m_Guid, m_strName, ObjectManager.ObjectType.Fighter, m_uQuality,
            true);
        if (m_QiLing != null)
        {
            m_Object.m_bNameEnable = false;
        }
        m_Object.SetVisible(true);
        m_Object.m_NameRender.SetHP((float)m_nHPDisplay / m_ValueResult.m_nHPMax);
        m_Object.m_NameRender.SetSP(m_nSP);
        m_Object.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel(
            (int)m_nTPLevel, m_uConfigID);
        m_Object.m_ObjectRender.m_uForceRenderer = m_uRenderID;
        m_Object.m_ObjectRender.UpdateRenderInstance();
    }

    internal  Vector3 GetPosition()
    {
        return m_vPosition;
    }

    internal  Quaternion GetRotation()
    {
        return m_qRotation;
    }

    /// <summary>
    /// Becomes false once OnDead nulls m_Object, even if display HP is still positive.
    /// </summary>
    internal  bool Alive()
    {
        return m_Object != null && m_nHPDisplay > 0;
    }

    /// <summary>
    /// Reads the home transform from dummy "player-(pos+1)". With bNeedMove set it starts at dummy
    /// "move(pos-5)": slot 6 uses "move1" and slot 11 uses "move6". If that dummy is missing, it
    /// falls back to the home position facing the front enemy.
    /// </summary>
    internal  void InitPosition(bool bNeedMove)
    {
        SceneManager.Dummy dummy = SceneManager.GetDummy("player-"
            + (m_nPos + 1));
        if (dummy != null)
        {
            m_vInitPos = dummy.m_vPos;
            m_qInitRotation = dummy.m_qRot;
            m_vPosition = m_vInitPos;
            m_qRotation = m_qInitRotation;

            if (bNeedMove)
            {
                dummy = SceneManager.GetDummy("move" + (m_nPos - 5));
                if (dummy != null)
                {
                    SetPosition(dummy.m_vPos, dummy.m_qRot);
                }
                else
                {
                    ResetPosition();
                }
            }
            else
            {
                ResetPosition();
            }
        }
        else
        {
            MainLoop.LogError("can not find dummy:player-" + (m_nPos + 1));
        }
    }

    /// <summary>
    /// Moves to the home position, but faces the front enemy rather than the stored home rotation.
    /// </summary>
    internal  void ResetPosition()
    {
        SetPosition(m_vInitPos, GetMainTargetRotation());
    }

    internal  string GetObjectID()
    {
        return m_Object != null ? m_Object.m_ObjectID : null;
    }

    /// <summary>
    /// Toggles the body, its render instance, its shadow and the name label, which only shows if
    /// the name is enabled. It also toggles buff effects, but only those of the normal effect type
    /// that have a render instance.
    /// </summary>
    internal  void SetVisible(bool bVisible)
    {
        if (m_Object != null)
        {
            m_Object.m_ObjectRender.m_RendererParent.SetVisible(bVisible);
            if (m_Object.m_ObjectRender.m_RenderInstance != null)
            {
                m_Object.m_ObjectRender.m_RenderInstance.SetVisible(bVisible);
            }
            if (m_Object.m_ObjectRender.m_ShadowRenderer != null)
            {
                m_Object.m_ObjectRender.m_ShadowRenderer.SetVisible(bVisible);
            }
            m_Object.m_NameRender.SetVisible(bVisible && m_Object.m_bNameEnable);

            for (int i = m_ListBuffEffect.Count - 1; i >= 0; i--)
            {
                BuffEffect buffEffect = m_ListBuffEffect[i];
                if (buffEffect.m_uEffectID != 0)
                {
                    IEffect effect = EffectManager.GetEffect(buffEffect.m_uEffectID);
                    if (effect != null)
                    {
                        if (effect.m_Type == IEffect.EEffectType.NormalEffect)
                        {
                            EffectNormal effectNormal =
                                (EffectNormal)effect;
                            if (effectNormal.m_RenderInstance != null)
                            {
                                effectNormal.m_RenderInstance.SetVisible(bVisible);
                            }
                        }
                    }
                }
            }
        }
    }

    internal  bool IsVisible()
    {
        return m_Object != null && m_Object.m_ObjectRender.m_RendererParent.IsVisible();
    }

    /// <summary>
    /// Expires the state buffs this object placed on others, either as attacker or as QiLing
    /// sender, once their removal round has passed. It checks all twelve slots and skips any with
    /// HP at or below 0. Scanning backwards keeps RemoveBuff's shifting from skipping entries. Each
    /// target whose buffs changed recomputes its stats and refreshes its effects.
    /// </summary>
    internal  void UpdateTargetBuff()
    {
        for (int i = 0; i < 12; i++)
        {
            AIFightObject fightObject = AIManager.m_FightObject[i];
            if (fightObject.m_nHP > 0)
            {
                bool bChangeState = false;
                for (int j = fightObject.m_ListBuff.Count - 1; j >= 0; j--)
                {
                    AIResult.AIBuff aibuff = fightObject.m_ListBuff[j];
                    if ((aibuff.m_Attacker == this || aibuff.m_QLSender == this)
                        && aibuff.m_nRemoveRound <= AIManager.m_nRound
                        && SkillConfig.IsStateBuff(aibuff.m_Result))
                    {
                        fightObject.RemoveBuff(j);
                        bChangeState = true;
                    }
                }

                if (bChangeState)
                {
                    fightObject.ApplyBuffChange();
                    fightObject.UpdateBuffEffect();
                }
            }
        }
    }
    
    /// <summary>
    /// Runs at the start of this object's turn. First every held buff result is applied in turn,
    /// from the end of the list (the oldest) toward the front, and the loop stops as soon as HP
    /// drops to 0.
    /// </summary>
    internal void OnAttackPrepair()
    {
        m_nAttackRound = AIManager.m_nRound;
        m_fDamageEffectDelay = 0;

        int nBuffCount = m_ListBuff.Count;
        for (int i = nBuffCount - 1; i >= 0 && m_nHP > 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                AIReplayManager.LogReplay("-------------apply buff-------------");
            }
            AIResult.ApplyResult(aibuff.m_Attacker, this, aibuff.m_Skill,
                aibuff.m_Result, aibuff.m_nValue, true);
            AIResult.ApplySkillDisplay(aibuff.m_Attacker, this, aibuff.m_Skill,
                aibuff.m_Result, aibuff.m_nValue, aibuff.m_DamageType,
                false, true, true, false);
        }

        // The holder removes only its own expired non-state buffs. Expired state buffs are removed
        // instead by their caster's UpdateTargetBuff.
        for (int i = m_ListBuff.Count - 1; i >= 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            if (aibuff.m_nRemoveRound <= AIManager.m_nRound)
            {
                if (!SkillConfig.IsStateBuff(aibuff.m_Result))
                {
                    RemoveBuff(i);
                }
            }
        }
        // Recomputes stats only if something was removed. The change flag makes this a no-op
        // otherwise.
        ApplyBuffChange();
        UpdateTargetBuff();

        // The check is for HP exactly 0, not for HP at or below 0. At 0 all buffs and effects are
        // cleared; otherwise the effects are synced to the remaining buffs.
        if (m_nHP == 0)
        {
            ClearBuff();
        }
        else
        {
            UpdateBuffEffect();
        }
    }

    /// <summary>
    /// True if any held buff is a Freeze result.
    /// </summary>
    internal bool Freezed()
    {
        for (int i = m_ListBuff.Count - 1; i >= 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            if (aibuff.m_Result.m_ResultType == SkillConfig.ResultType.Freeze)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refuses buffs when there is no scene object, which is the case after death and in
    /// skip-script mode. It returns whether the buff was stored.
    /// </summary>
    internal  bool AddBuff(AIResult.AIBuff aibuff)
    {
        if (m_Object == null)
        {
            return false;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AIReplayManager.LogReplay("addbuff target:" + m_nPos
                + " resultid:" + aibuff.m_Result.m_uConfigID
                + "  effect:" + aibuff.m_Result.m_ResultType);
        }
        m_bBuffChanged = true;
        m_ListBuff.Insert(0, aibuff);
        return true;
    }

    /// <summary>
    /// Indexes at or above the count are ignored. Otherwise the buff is removed and stats are
    /// marked for recomputation.
    /// </summary>
    internal  void RemoveBuff(int nIndex)
    {
        if (nIndex >= m_ListBuff.Count)
        {
            return;
        }

        AIResult.AIBuff aibuff = m_ListBuff[nIndex];
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AIReplayManager.LogReplay("removebuff target:" + m_nPos
                + " resultid:" + aibuff.m_Result.m_uConfigID
                + "  effect:" + aibuff.m_Result.m_ResultType);
        }
        m_ListBuff.RemoveAt(nIndex);
        m_bBuffChanged = true;
    }

    /// <summary>
    /// Removes all played buff effects but keeps the buffs themselves. It also ends an active
    /// freeze action by clearing its processing flag.
    /// </summary>
    internal  void ClearBuffEffect()
    {
        for (int i = m_ListBuffEffect.Count - 1; i >= 0; i--)
        {
            BuffEffect buffEffect = m_ListBuffEffect[i];
            EffectManager.RemoveEffect(buffEffect.m_uEffectID);
            m_ListBuffEffect.RemoveAt(i);
        }

        if (m_Object != null && m_Object.m_Action != null
            && m_Object.m_Action.GetType() == typeof(ActionFreeze))
        {
            m_Object.m_Action.m_bProcessing = false;
        }
    }

    /// <summary>
    /// Syncs visuals to buffs by result config ID. It plays one effect for each ID that has none
    /// yet and removes each effect whose ID no longer appears among the buffs. It then starts the
    /// freeze action if any Freeze buff remains, or ends a running one.
    /// </summary>
    internal  void UpdateBuffEffect()
    {
        if (m_Object == null)
        {
            return;
        }

        bool bFreeze = false;
        for (int i = m_ListBuff.Count - 1; i >= 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            if (aibuff.m_Result.m_ResultType == SkillConfig.ResultType.Freeze)
            {
                bFreeze = true;
            }

            for (int j = m_ListBuffEffect.Count - 1; j >= 0; j--)
            {
                BuffEffect buffEffect = m_ListBuffEffect[j];
                if (buffEffect.m_Result.m_uConfigID
                    == aibuff.m_Result.m_uConfigID)
                {
                    // An effect for this config ID already exists, so this buff adds nothing;
                    // nulling aibuff marks that.
                    aibuff = null;
                    break;
                }
            }

            if (aibuff != null)
            {
                BuffEffect buffeffect = new BuffEffect();
                buffeffect.m_Result = aibuff.m_Result;
                buffeffect.m_uEffectID = EffectManager.PlayEffect(
                    buffeffect.m_Result.m_uBuffEffect, m_Object, 0, 1, 0,
                    false);
                m_ListBuffEffect.Add(buffeffect);
            }
        }

        // A second pass removes effects left over from buffs that are gone. Iterating backwards
        // keeps RemoveAt safe.
        for (int i = m_ListBuffEffect.Count - 1; i >= 0; i--)
        {
            BuffEffect buffEffect = m_ListBuffEffect[i];
            for (int j = m_ListBuff.Count - 1; j >= 0; j--)
            {
                if (m_ListBuff[j].m_Result.m_uConfigID
                    == buffEffect.m_Result.m_uConfigID)
                {
                    buffEffect = null;
                    break;
                }
            }

            if (buffEffect != null)
            {
                EffectManager.RemoveEffect(buffEffect.m_uEffectID);
                m_ListBuffEffect.RemoveAt(i);
            }
        }

        if (bFreeze)
        {
            ActionFreeze action = m_Object.SetAction<ActionFreeze>();
            if (action != null)
            {
                // Gives the freeze action a back reference to this fighter.
                action.m_FightObject = this;
            }
        }
        else
        {
            if (m_Object.m_Action != null
                && m_Object.m_Action.GetType() == typeof(ActionFreeze))
            {
                m_Object.m_Action.m_bProcessing = false;
            }
        }
    }

    /// <summary>
    /// Drops every buff and effect, and flags the change so the next ApplyBuffChange returns the
    /// stats to base values.
    /// </summary>
    internal  void ClearBuff()
    {
        m_ListBuff.Clear();

        while (m_ListBuffEffect.Count > 0)
        {
            BuffEffect buffEffect = m_ListBuffEffect[0];
            EffectManager.RemoveEffect(buffEffect.m_uEffectID);
            m_ListBuffEffect.RemoveAt(0);
        }

        m_bBuffChanged = true;
    }

    /// <summary>
    /// Rebuilds the buff sums and the result set from scratch. Each buff goes into the percent sum
    /// when its hurt parameter array has at least two entries and the first is 200; otherwise it
    /// goes into the flat sum. AIResult.ApplyBuffResult then combines them into m_ValueResult.
    /// </summary>
    internal void ApplyBuffChange()
    {
        if (!m_bBuffChanged)
        {
            return;
        }

        m_bBuffChanged = false;
        m_ValueBuffPercent.Reset();
        m_ValueBuff.Reset();
        m_ValueResult.Reset();

        for (int i = m_ListBuff.Count - 1; i >= 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            // calc percent buff value
            if (aibuff.m_Result.m_nHurtParmeter.Length >= 2
                && aibuff.m_Result.m_nHurtParmeter[0] == 200)
            {
                AIResult.AddBuffResult(m_ValueBuffPercent, aibuff);
            }
            else
            {
                AIResult.AddBuffResult(m_ValueBuff, aibuff);
            }
        }

        AIResult.ApplyBuffResult(this);

        // The per-stat change log is written only when running in the Windows editor.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            string strReplayLog = "-------------buff changed-------------:"
                + m_nPos;
            LogBuff(ref strReplayLog, "hpmax", m_ValueProperty.m_nHPMax,
                m_ValueResult.m_nHPMax, m_ValueBuff.m_nHPMax,
                m_ValueBuffPercent.m_nHPMax);
            LogBuff(ref strReplayLog, "attack", m_ValueProperty.m_nAttack,
                m_ValueResult.m_nAttack, m_ValueBuff.m_nAttack,
                m_ValueBuffPercent.m_nAttack);
            LogBuff(ref strReplayLog, "def", m_ValueProperty.m_nDef,
                m_ValueResult.m_nDef, m_ValueBuff.m_nDef,
                m_ValueBuffPercent.m_nDef);
            LogBuff(ref strReplayLog, "mdef", m_ValueProperty.m_nMDef,
                m_ValueResult.m_nMDef, m_ValueBuff.m_nMDef,
                m_ValueBuffPercent.m_nMDef);
            LogBuff(ref strReplayLog, "hit", m_ValueProperty.m_nHit,
                m_ValueResult.m_nHit, m_ValueBuff.m_nHit,
                m_ValueBuffPercent.m_nHit);
            LogBuff(ref strReplayLog, "dodge", m_ValueProperty.m_nDodge,
                m_ValueResult.m_nDodge, m_ValueBuff.m_nDodge,
                m_ValueBuffPercent.m_nDodge);
            LogBuff(ref strReplayLog, "crtical", m_ValueProperty.m_nCrtical,
                m_ValueResult.m_nCrtical, m_ValueBuff.m_nCrtical,
                m_ValueBuffPercent.m_nCrtical);
            LogBuff(ref strReplayLog, "resilience", m_ValueProperty.m_nResilience,
                m_ValueResult.m_nResilience, m_ValueBuff.m_nResilience,
                m_ValueBuffPercent.m_nResilience);
            LogBuff(ref strReplayLog, "adddamage", m_ValueProperty.m_nAddDamage,
                m_ValueResult.m_nAddDamage, m_ValueBuff.m_nAddDamage,
                m_ValueBuffPercent.m_nAddDamage);
            LogBuff(ref strReplayLog, "subdamage", m_ValueProperty.m_nSubDamage,
                m_ValueResult.m_nSubDamage, m_ValueBuff.m_nSubDamage,
                m_ValueBuffPercent.m_nSubDamage);
            LogBuff(ref strReplayLog, "addhurt", m_ValueProperty.m_nAddHurt,
                m_ValueResult.m_nAddHurt, m_ValueBuff.m_nAddHurt,
                m_ValueBuffPercent.m_nAddHurt);
            LogBuff(ref strReplayLog, "subhurt", m_ValueProperty.m_nSubHurt,
                m_ValueResult.m_nSubHurt, m_ValueBuff.m_nSubHurt,
                m_ValueBuffPercent.m_nSubHurt);
            LogBuff(ref strReplayLog, "speed", m_ValueProperty.m_nSpeed,
                m_ValueResult.m_nSpeed, m_ValueBuff.m_nSpeed,
                m_ValueBuffPercent.m_nSpeed);
            LogBuff(ref strReplayLog, "addsp", m_ValueProperty.m_nAddSP,
                m_ValueResult.m_nAddSP, m_ValueBuff.m_nAddSP,
                m_ValueBuffPercent.m_nAddSP);
            LogBuff(ref strReplayLog, "addskillhurt", m_ValueProperty.m_nAddSkillHurt,
                m_ValueResult.m_nAddSkillHurt, m_ValueBuff.m_nAddSkillHurt,
                m_ValueBuffPercent.m_nAddSkillHurt);
            LogBuff(ref strReplayLog, "subskillhurt", m_ValueProperty.m_nSubSkillHurt,
                m_ValueResult.m_nSubSkillHurt, m_ValueBuff.m_nSubSkillHurt,
                m_ValueBuffPercent.m_nSubSkillHurt);
            LogBuff(ref strReplayLog, "addrecover", m_ValueProperty.m_nAddRecover,
                m_ValueResult.m_nAddRecover, m_ValueBuff.m_nAddRecover,
                m_ValueBuffPercent.m_nAddRecover);
            LogBuff(ref strReplayLog, "ZhenyingShan", m_ValueProperty.m_nDamageShan,
                m_ValueResult.m_nDamageShan, m_ValueBuff.m_nDamageShan,
                m_ValueBuffPercent.m_nDamageShan);
            LogBuff(ref strReplayLog, "ZhenyingE", m_ValueProperty.m_nDamageE,
                m_ValueResult.m_nDamageE, m_ValueBuff.m_nDamageE,
                m_ValueBuffPercent.m_nDamageE);
            LogBuff(ref strReplayLog, "ZhenyingZhongli", m_ValueProperty.m_nDamageZhonli,
                m_ValueResult.m_nDamageZhonli, m_ValueBuff.m_nDamageZhonli,
                m_ValueBuffPercent.m_nDamageZhonli);
            LogBuff(ref strReplayLog, "ZhenyingShou", m_ValueProperty.m_nDamageShou,
                m_ValueResult.m_nDamageShou, m_ValueBuff.m_nDamageShou,
                m_ValueBuffPercent.m_nDamageShou);
            LogBuff(ref strReplayLog, "RoundAddSP", m_ValueProperty.m_nRoundAddSP,
                m_ValueResult.m_nRoundAddSP, m_ValueBuff.m_nRoundAddSP,
                m_ValueBuffPercent.m_nRoundAddSP);
            LogBuff(ref strReplayLog, "AddPVPHurt", m_ValueProperty.m_nAddPVPHurt,
                m_ValueResult.m_nAddPVPHurt, m_ValueBuff.m_nAddPVPHurt,
                m_ValueBuffPercent.m_nAddPVPHurt);
            LogBuff(ref strReplayLog, "SubPVPHurt", m_ValueProperty.m_nSubPVPHurt,
                m_ValueResult.m_nSubPVPHurt, m_ValueBuff.m_nSubPVPHurt,
                m_ValueBuffPercent.m_nSubPVPHurt);

            AIReplayManager.LogReplay(strReplayLog);
        }
    }

    /// <summary>
    /// Appends one line only for a stat whose result differs from its base. Base attack 1000,
    /// result 1200, flat 100 and percent 10 give "attack:1200/1000(+100,+10%)".
    /// </summary>
    void LogBuff(ref string str, string desc, long nProperty,
        long nResult, long nBuffValue, long nBuffPercent)
    {
        if (nProperty != nResult)
        {
            str += "\n" + desc + ":" + nResult + "/" + nProperty
                + "(+" + nBuffValue + ",+" + nBuffPercent + "%)";
        }
    }

    /// <summary>
    /// Scans from the end, so it returns the oldest held buff of the type, or null if there is
    /// none.
    /// </summary>
    internal  AIResult.AIBuff GetBuff(SkillConfig.ResultType type)
    {
        for (int i = m_ListBuff.Count - 1; i >= 0; i--)
        {
            AIResult.AIBuff aibuff = m_ListBuff[i];
            if (aibuff.m_Result.m_ResultType == type)
            {
                return aibuff;
            }
        }

        return null;
    }

    /// <summary>
    /// Faces the first front enemy chosen by AISelectObject. The y components are flattened so only
    /// yaw changes. If there is no target, or both home positions share the same XZ point, it keeps
    /// the home rotation.
    /// </summary>
    internal Quaternion GetMainTargetRotation()
    {
        AISelectObject.SelectTarget(this, SkillConfig.SkillTargetType.Enemy,
            SkillConfig.SkillTarget.STT_FrontOne, 1);
        if (AISelectObject.m_nTarget > 0)
        {
            // Resets the shared selection count after reading it, so the next caller starts from
            // an empty selection.
            AISelectObject.m_nTarget = 0;

            Vector3 vPosition = AISelectObject.m_Target[0].m_vInitPos;
            Vector3 vDirection = m_vInitPos;
            vDirection.y = 0;
            vPosition.y = 0;

            vDirection = vPosition - vDirection;
            vDirection.Normalize();
            if (vDirection != Vector3.zero)
            {
                return Quaternion.LookRotation(vDirection);
            }
        }

        return m_qInitRotation;
    }

    /// <summary>
    /// The argument is overwritten with 0, so any rotation always happens instantly. It turns
    /// toward the front enemy only when a target exists and the object is idle. In every other case
    /// it snaps back to the home rotation.
    /// </summary>
    internal void AdjustRotate(float fTime = 0)
    {
        fTime = 0;
        if (m_Object != null)
        {
            AISelectObject.SelectTarget(this, SkillConfig.SkillTargetType.Enemy,
                SkillConfig.SkillTarget.STT_FrontOne, 1);
            if (AISelectObject.m_nTarget > 0)
            {
                AISelectObject.m_nTarget = 0;

                if (m_Object.m_Action != null
                    && m_Object.m_Action.GetType() == typeof(ActionIdle))
                {
                    ActionIdle action = (ActionIdle)m_Object.m_Action;
                    m_qRotation = GetMainTargetRotation();
                    action.RotateTo(m_qRotation, fTime);
                    return;
                }
            }

            m_qRotation = m_qInitRotation;
            m_Object.SetRotation(m_qRotation);
        }
    }

    /// <summary>
    /// Plays the two death effects and hands the object to a dead action. If no dead action could
    /// be set, the UI drops items and the object is deleted at once. In both cases m_Object becomes
    /// null, so Alive turns false.
    /// </summary>
    internal void OnDead()
    {
        if (m_Object != null)
        {
            EffectManager.PlayEffect(108, m_Object, 0, 1, 0, false);
            EffectManager.PlayEffect(112, m_Object, 0, 1, 0, false);

            ActionDead action = m_Object.SetAction<ActionDead>();
            if (action == null)
            {
                if (IGameUI<BattleTop>.Instance(false) != null)
                {
                    IGameUI<BattleTop>.Instance(false).OnDropItem(this);
                }
                ObjectManager.DeleteObject(m_Object);
            }
            else
            {
                // This back reference lets GetCorpose find the corpse later.
                action.m_FightObject = this;
            }

            m_Object = null;
        }
    }

    /// <summary>
    /// Sets the layer on the live object, or on the corpse if there is one, and always on every
    /// buff effect.
    /// </summary>
    internal void SetLayer(int nLayer)
    {
        if (m_Object != null)
        {
            m_Object.m_ObjectRender.m_RendererParent.SetLayer(nLayer);
        }
        else
        {
            SceneObject corpose = GetCorpose();
            if (corpose != null)
            {
                corpose.m_ObjectRender.m_RendererParent.SetLayer(nLayer);
            }
        }

        for (int i = m_ListBuffEffect.Count - 1; i >= 0; i--)
        {
            EffectManager.SetEffectLayer(m_ListBuffEffect[i].m_uEffectID,
                nLayer);
        }
    }

    /// <summary>
    /// Always updates the cached transform, even when there is neither a live object nor a corpse
    /// to move.
    /// </summary>
    internal void SetPosition(Vector3 vPos, Quaternion qRot)
    {
        m_vPosition = vPos;
        m_qRotation = qRot;

        if (m_Object != null)
        {
            m_Object.SetPosition(m_vPosition, true);
            m_Object.SetRotation(m_qRotation);
        }
        else
        {
            SceneObject corpose = GetCorpose();
            if (corpose != null)
            {
                corpose.SetPosition(m_vPosition, true);
                corpose.SetRotation(m_qRotation);
            }
        }
    }

    /// <summary>
    /// Linear search of all scene objects for one whose action is exactly ActionDead and points
    /// back to this fighter. It returns null if there is none.
    /// </summary>
    internal  SceneObject GetCorpose()
    {
        for (int i = ObjectManager.m_GameObjects.Count - 1; i >= 0; i--)
        {
            SceneObject corpose = ObjectManager.m_GameObjects[i];
            if (corpose.m_Action != null
                && corpose.m_Action.GetType() == typeof(ActionDead))
            {
                if (((ActionDead)corpose.m_Action).m_FightObject == this)
                {
                    return corpose;
                }
            }
        }

        return null;
    }
}
