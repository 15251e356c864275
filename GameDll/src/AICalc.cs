/*
 * Resolves skill results during fights, in the game's own arithmetic. CalcHurtValue rolls hit,
 * crit, block and other chances from a shared seeded generator, builds the hurt record the replay
 * shows and applies it through AIResult.ApplyResult. CalcReplayBuff and CalcReplayValue take
 * results that are already known from TargetInfo entries; they add or remove buffs and build hurt
 * records without drawing random numbers. Every roll comes from the one static seed. The same seed
 * and the same sequence of calls therefore give the same fight, so the order and number of
 * GetRandomResult calls is part of the result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static class with no instance state; the random seed and the cached lifesteal result are shared
/// by every call.
/// </summary>
internal static class AICalc
{
    /// <summary>
    /// Resets the generator; every later roll in CalcHurtValue depends on this seed and on how many
    /// rolls were drawn since.
    /// </summary>
    internal static void SetRandSeed(uint uSeed)
    {
        m_uRandResultSeed = uSeed;
    }

    /// <summary>
    /// Each call advances the shared seed once, so adding or removing a call anywhere shifts every
    /// later roll.
    /// </summary>
    internal static int GetRandomResult()
    {
        // Linear congruential step in uint arithmetic, which wraps modulo 2^32 in the default
        // unchecked context; the top 16 bits are kept, so the result is always 0 to 65535 and Abs
        // leaves it as is. From seed 0 the seed becomes 2531011 and the result is 2531011 >> 16 =
        // 38.
        int result = Mathf.Abs((int)((m_uRandResultSeed = m_uRandResultSeed * 214013 + 2531011) >> 16));
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AIReplayManager.LogReplay("randoming:" + result);
        }
        return result;
    }

    /// <summary>
    /// Used by the stat-modifier results; the amount is parm[1] as configured, or 0 when the array
    /// is null or shorter than two entries.
    /// </summary>
    static long CalcPercentValue(long nBaseValue, int[] parm)
    {
        if (parm == null || parm.Length < 2)
        {
            return 0;
        }

        return parm[1];
    }

    /// <summary>
    /// Generator state read and written by GetRandomResult; it starts at 0 until SetRandSeed is
    /// called.
    /// </summary>
    internal static uint m_uRandResultSeed = 0;

    /// <summary>
    /// Works out one result of a skill on one target, records it in replay.m_ListHurt and applies
    /// it. It returns false only on a dodge or on the target's passive invincibility, and the
    /// record stays in the list in both cases. Otherwise it returns true. Rolls are drawn in a
    /// fixed order: passive hit, hit, passive invincibility, defence break, the ±5% spread, crit,
    /// block, lifesteal and rebound. Each is drawn only when its condition holds.
    /// </summary>
    internal static bool CalcHurtValue(AIReplayManager.ReplaySkill replay, AIFightObject attacker, AIFightObject target, SkillConfig.Skill skill, SkillConfig.Result result, bool bIsChild)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AIReplayManager.LogReplay("result for target:" + target.m_nPos + "  result:" + result.m_uConfigID);
        }

        //replay
        var skillHp = new AIReplayManager.SkillHurt();
        // The record is added to the list before any roll, so a miss still leaves an entry with
        // its damage type set to Dodge.
        skillHp.m_Target = target;
        skillHp.m_Result = result;
        skillHp.m_Attacker = attacker;
        skillHp.m_Skill = attacker.m_UsingSkill.m_Skill;
        skillHp.m_bApply = false;
        skillHp.m_nValueDisplayed = 0;
        replay.m_ListHurt.Add(skillHp);

        // Only enemy-targeted results set the last attacker, so heals and buffs on allies leave it
        // unchanged.
        if (result.m_TargetType == SkillConfig.SkillTargetType.Enemy)
        {
            target.m_nLastAttacker = attacker.m_nPos;
        }

        AIFightObject.ValueSource attackerValueResult = skillHp.m_Attacker.m_ValueResult;
        AIFightObject.ValueSource targetValueResult = skillHp.m_Target.m_ValueResult;

        // Parameter slots read below are [0] the scaling factor, [1] the per-value or per-level
        // amount, [2] the flat amount, [3] the crit bonus and [4] the hit bonus. The damage path
        // needs at least five entries when it is not a child result.
        int[] parmeter = skillHp.m_Result.m_nHurtParmeter;

        //result
        skillHp.m_nValue = 0;
        // TypeMax marks a record with no display type; result types without a case below keep it
        // and a value of 0.
        skillHp.m_DamageType = DamageNumber.DamageType.TypeMax;
        switch (skillHp.m_Result.m_ResultType)
        {
            case SkillConfig.ResultType.None:
                break;

            // All four damage kinds share one formula and differ only in the display type chosen
            // below.
            case SkillConfig.ResultType.DecHP:
            case SkillConfig.ResultType.Chudian:
            case SkillConfig.ResultType.ZhuoShao:
            case SkillConfig.ResultType.Poison:
                skillHp.m_DamageType = DamageNumber.DamageType.Hurt;

                // Child results skip the hit and invincibility checks and always land, so they
                // draw none of those rolls.
                if (!bIsChild)
                {
                    bool bPassive = false;
                    if (skillHp.m_Result.m_ResultType == SkillConfig.ResultType.DecHP)
                    {
                        // A passive trigger is rolled only for DecHP with a non-zero rate. The
                        // rate is a percentage: a roll below it skips the hit check, so that hit
                        // cannot miss.
                        if (skillHp.m_Attacker.m_passivehitr != 0)
                        {
                            //计算主动技能触发被动技能概率
                            int nHitRand1 = GetRandomResult() % 100;
                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                AIReplayManager.LogReplay("PassiveHit:" + nHitRand1 + "/" + skillHp.m_Attacker.m_passivehitr);
                            }
                            if (nHitRand1 < skillHp.m_Attacker.m_passivehitr)
                            {
                                bPassive = true;
                            }
                        }
                    }

                    // Reached for every non-DecHP damage kind, and for DecHP when the passive
                    // trigger failed.
                    if (!bPassive)
                    {
                        //计算主动技能命中
                        long nHitRand = attackerValueResult.m_nHit + parmeter[4] - targetValueResult.m_nDodge;
                        // The hit chance is in thousandths: hit 900 plus bonus 50 minus dodge 100
                        // gives 850, so rolls of 850 to 999 miss (15%). A chance of 0 or less
                        // always misses; 1000 or more never does.
                        int nHit = GetRandomResult();
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            AIReplayManager.LogReplay("random hit(%1000):" + nHit + "/" + nHitRand);
                        }

                        // The dodge record keeps a value of 0 and is never passed to ApplyResult.
                        if (nHit % 1000 >= nHitRand)
                        {
                            skillHp.m_DamageType = DamageNumber.DamageType.Dodge;
                            return false;
                        }
                    }
                    //神佑主动技能失败
                    if (skillHp.m_Target.m_passiveinvincibler > 0u && skillHp.m_Result.m_ResultType == SkillConfig.ResultType.DecHP)
                    {
                        // The target's passive invincibility is a percentage, checked only for
                        // DecHP. It is rolled even after a passive hit, and success voids the hit
                        // with the Wudi display.
                        int nHitRand = GetRandomResult() % 100;
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            AIReplayManager.LogReplay("PassiveInvincible:" + nHitRand + "/" + skillHp.m_Target.m_passiveinvincibler);
                        }
                        if (nHitRand < skillHp.m_Target.m_passiveinvincibler)
                        {
                            skillHp.m_DamageType = DamageNumber.DamageType.Wudi;
                            return false;
                        }
                    }
                }

                // Sets the final display type for a landed hit; the defence break, crit and block
                // steps below may replace it.
                switch (skillHp.m_Result.m_ResultType)
                {
                    case SkillConfig.ResultType.Chudian:
                        skillHp.m_DamageType = DamageNumber.DamageType.Chudian;
                        break;
                    case SkillConfig.ResultType.ZhuoShao:
                        skillHp.m_DamageType = DamageNumber.DamageType.Zhuoshao;
                        break;
                    case SkillConfig.ResultType.Poison:
                        skillHp.m_DamageType = DamageNumber.DamageType.Zhongdu;
                        break;
                    case SkillConfig.ResultType.DecHP:
                        skillHp.m_DamageType = DamageNumber.DamageType.Hurt;
                        break;
                }


                //计算德安
                long nAtk = attacker.m_ValueResult.m_nAttack;

                // The percentage-style modifiers below are in thousandths, added to or subtracted
                // from a base of 1000 in the damage formula.
                long nSrcDamAdd = attacker.m_ValueResult.m_nAddDamage;
                long nSrcDamSub = attacker.m_ValueResult.m_nSubDamage;

                long nDesHurtAdd = target.m_ValueResult.m_nAddHurt;
                long nDesHurtSub = target.m_ValueResult.m_nSubHurt;

                long nDesAntiChance = target.m_ValueResult.m_nResilience;
                // Attack calc types above Physical are checked against magic defence; Physical and
                // below use plain defence.
                long nDes = (attacker.m_nAttackCalcType > AICalcHurtType.Physical) ? target.m_ValueResult.m_nMDef : target.m_ValueResult.m_nDef;
                // The scaling factor is in thousandths of (attack − defence); the attacker's
                // m_nTMdamadd adds to it.
                long nSkillRevise = parmeter[0] + attacker.m_nTMdamadd;
                // The flat amount is multiplied by 1000 in the formula, so it adds one point of
                // damage per unit before the multiplier.
                long nSkillHurtValue = parmeter[2];

                long nPVPAdd = attacker.m_ValueResult.m_nAddPVPHurt;
                long nPVPSub = target.m_ValueResult.m_nSubPVPHurt;

                // The camp bonus depends on the target's camp; a camp outside these four adds
                // nothing.
                long nCampDamAdd = 0;
                switch (target.m_nZhenying)
                {
                    case SkillConfig.ZhenyingType.ShanLiang:
                        nCampDamAdd = attacker.m_ValueResult.m_nDamageShan;
                        break;
                    case SkillConfig.ZhenyingType.XieE:
                        nCampDamAdd = attacker.m_ValueResult.m_nDamageE;
                        break;
                    case SkillConfig.ZhenyingType.ShouLing:
                        nCampDamAdd = attacker.m_ValueResult.m_nDamageShou;
                        break;
                    case SkillConfig.ZhenyingType.ZhongLi:
                        nCampDamAdd = attacker.m_ValueResult.m_nDamageZhonli;
                        break;
                }
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    String sLog = "srcatk:" + nAtk + " srcdamadd:" + nSrcDamAdd + " srcdamsub:" + nSrcDamSub + " deshurtadd:" + nDesHurtAdd + " deshurtsub:" + nDesHurtSub + " desantichance:" + nDesAntiChance + " desdef:" + nDes + " campdamadd:" + nCampDamAdd + " skillRevise:" + nSkillRevise + " skillHurtValue:" + nSkillHurtValue + " pvpadd:" + nPVPAdd + " pvpsub:" + nPVPSub;
                    AIReplayManager.LogReplay(sLog);
                }

                // The defence break is rolled before the formula, because it zeroes the defence
                // used there. Its damage scale is applied later, after the crit.
                bool bDestoryDef = false;
                long dDestoryDefValue = 0;
                // A percentage chance checked only for DecHP; on success defence counts as 0 and
                // the display becomes Wushifangyu.
                if (skillHp.m_Attacker.m_destroydefr > 0u && skillHp.m_Result.m_ResultType == SkillConfig.ResultType.DecHP)
                {
                    int nHitRand = GetRandomResult() % 100;
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        AIReplayManager.LogReplay("DestroyDef:" + nHitRand + "/" + skillHp.m_Attacker.m_destroydefr);
                    }
                    if (nHitRand < skillHp.m_Attacker.m_destroydefr)
                    {
                        nDes = 0;
                        dDestoryDefValue = skillHp.m_Attacker.m_destroydefv;
                        bDestoryDef = true;
                        skillHp.m_DamageType = DamageNumber.DamageType.Wushifangyu;
                    }
                }

                // Example: attack 500, defence 200, factor 1200, flat 50, modifiers summing to 0
                // gives (300×1200 + 50000)×1000/1000000 = 410. Defence above attack makes the
                // first term negative, and integer division truncates toward zero.
                long dam = ((nAtk - nDes) * nSkillRevise + nSkillHurtValue * 1000) * (1000 + nSrcDamAdd + nPVPAdd + nDesHurtAdd + nCampDamAdd - nPVPSub - nSrcDamSub - nDesHurtSub) / 1000000;

                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("dam:" + dam);
                }

                //随机+- 5
                int nRand = GetRandomResult();
                // nRand % 11 − 5 spans −5 to +5, so damage moves by up to 5%: 410 with −3 becomes
                // 410×97/100 = 397.
                long nRandValue = nRand % 11 - 5;
                dam = dam * (100 + nRandValue) / 100;
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("random +-%5(%11):" + nRand);
                    AIReplayManager.LogReplay("dam(+-%5):" + dam);
                }
                //计算暴击
                long nCriRand = attacker.m_ValueResult.m_nCrtical + parmeter[3] - nDesAntiChance;
                // The crit roll is always drawn, even when the result has a buff time and so
                // cannot crit; that keeps later rolls aligned.
                nRand = GetRandomResult();
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("random crtical(%1000):" + nRand + "/" + nCriRand);
                }
                bool balreadycri = false;
                // The crit chance is in thousandths: crit plus parm[3] minus the target's
                // resilience. Results with a buff time never crit, so buffs carry uncritted
                // values. Example: 397 becomes 397×150/100 = 595.
                if (nRand % 1000 < nCriRand && result.m_nBuffTime == 0)
                {
                    balreadycri = true;
                    skillHp.m_DamageType = DamageNumber.DamageType.Crtical;
                    //暴击：德安 X 1.5
                    dam = dam * 150 / 100;
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        AIReplayManager.LogReplay("dam(crtical):" + dam);
                    }
                }

                // Runs after the crit, so the defence-break scale (in thousandths) multiplies
                // critted damage too: 595 with 800 gives 476.
                if (bDestoryDef)
                {
                    dam = dam * dDestoryDefValue / 1000;
                }

                //格档
                if (skillHp.m_Target.m_shieldr > 0u && skillHp.m_Result.m_ResultType == SkillConfig.ResultType.DecHP)
                {
                    // Block is a percentage chance held by the target, checked only for DecHP. A
                    // block value of 1000 or more removes all damage; smaller values remove that
                    // many thousandths, so 595 with 300 gives 595×700/1000 = 416.
                    int nRandom = GetRandomResult() % 100;
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        AIReplayManager.LogReplay("Shield:" + nRandom + "/" + skillHp.m_Target.m_shieldr);
                    }
                    if (nRandom < skillHp.m_Target.m_shieldr)
                    {
                        if (skillHp.m_Target.m_shieldv >= 1000u)
                        {
                            dam = 0;
                        }
                        else
                        {
                            dam = dam * (1000 - skillHp.m_Target.m_shieldv) / 1000;
                        }
                        skillHp.m_DamageType = DamageNumber.DamageType.Gedang;
                    }
                }

                // Damage never lands as 0 or less: it becomes 1, or 2 after a crit, even when a
                // block removed everything.
                if (dam <= 0)
                {
                    dam = 1;
                    if (balreadycri) dam = 2;
                }

                // From here the value is final for this record; lifesteal and rebound below are
                // computed from it.
                skillHp.m_nValue = dam;

                // The value is at least 1 here, so in practice this depends only on the result
                // being DecHP.
                if (skillHp.m_nValue > 0 && skillHp.m_Result.m_ResultType == SkillConfig.ResultType.DecHP)
                {
                    if (skillHp.m_Attacker.m_QiLing == null && skillHp.m_Attacker.m_attackrecoverhpr != 0)
                    {
                        // The lifesteal roll is drawn before the amount is checked, so it consumes
                        // a roll even when the amount rounds to 0.
                        int nRandom = GetRandomResult() % 100;
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            AIReplayManager.LogReplay("AttackRecoverHp:" + nRandom + "/" + skillHp.m_Attacker.m_attackrecoverhpr);
                        }

                        // The lifesteal amount is in thousandths of the damage: 416 with 100 heals
                        // 41.
                        long nHpInc = skillHp.m_nValue * skillHp.m_Attacker.m_attackrecoverhpv / 1000;
                        if (nHpInc > 0 && nRandom < skillHp.m_Attacker.m_attackrecoverhpr)
                        {
                            // One IncHP result is created on first use and shared by every
                            // lifesteal record.
                            if (m_Xixue == null)
                            {
                                m_Xixue = new SkillConfig.Result();
                                m_Xixue.m_ResultType = SkillConfig.ResultType.IncHP;
                            }

                            // The heal goes to the attacker and is applied at once, before the
                            // main hit is applied at the end of the method. In the list it follows
                            // the main record.
                            AIReplayManager.SkillHurt adddam = new AIReplayManager.SkillHurt();
                            adddam.m_Target = attacker;
                            adddam.m_Result = m_Xixue;
                            adddam.m_Attacker = attacker;
                            adddam.m_Skill = attacker.m_UsingSkill.m_Skill;
                            adddam.m_bApply = false;
                            adddam.m_nValue = nHpInc;
                            adddam.m_nValueDisplayed = 0;
                            adddam.m_DamageType = DamageNumber.DamageType.Xixue;

                            AIResult.ApplyResult(adddam.m_Attacker, adddam.m_Target, adddam.m_Skill, adddam.m_Result, adddam.m_nValue, true);
                            replay.m_ListHurt.Add(adddam);
                        }
                    }

                    // The rebound rate belongs to the target, but it is skipped when the attacker
                    // has a QiLing, the same condition as lifesteal.
                    if (skillHp.m_Attacker.m_QiLing == null && skillHp.m_Target.m_reboundattackr != 0)
                    {
                        int nRandom = GetRandomResult() % 100;
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            AIReplayManager.LogReplay("ReboundAttack:" + nRandom + "/" + skillHp.m_Target.m_reboundattackr);
                        }

                        // The rebound amount is in thousandths of the damage taken, as with
                        // lifesteal.
                        long nHpInc = skillHp.m_nValue * skillHp.m_Target.m_reboundattackv / 1000;
                        if (nHpInc > 0 && nRandom < skillHp.m_Target.m_reboundattackr)
                        {
                            // The roles are swapped: the target becomes the attacker and the
                            // original attacker takes the damage. The original result is reused,
                            // and the record is applied at once.
                            AIReplayManager.SkillHurt adddam = new AIReplayManager.SkillHurt();
                            adddam.m_Target = attacker;
                            adddam.m_Result = result;
                            adddam.m_Attacker = target;
                            adddam.m_Skill = attacker.m_UsingSkill.m_Skill;
                            adddam.m_bApply = false;
                            adddam.m_nValue = nHpInc;
                            adddam.m_nValueDisplayed = 0;
                            adddam.m_DamageType = DamageNumber.DamageType.Fanshang;

                            AIResult.ApplyResult(adddam.m_Attacker, adddam.m_Target, adddam.m_Skill, adddam.m_Result, adddam.m_nValue, true);
                            replay.m_ListHurt.Add(adddam);
                        }
                    }
                }

                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    String sLog = "attacker:" + skillHp.m_Attacker.m_nPos + " target" + skillHp.m_Target.m_nPos
                        + " damage:" + skillHp.m_nValue + " hp:" + skillHp.m_Target.m_nHP + " hpmax:" + skillHp.m_Target.m_ValueResult.m_nHPMax + " bufftime:" + skillHp.m_Result.m_nBuffTime
                        + " srcatk:" + nAtk + " srcdamadd:" + nSrcDamAdd + " srcdamsub:" + nSrcDamSub + " deshurtadd:" + nDesHurtAdd + " deshurtsub:" + nDesHurtSub + " desantichance:" + nDesAntiChance + " desdef:" + nDes + " campdamadd:" + nCampDamAdd + " skillRevise:" + nSkillRevise + " skillHurtValue:" + nSkillHurtValue + " pvpadd:" + nPVPAdd + " pvpsub:" + nPVPSub;
                    AIReplayManager.LogReplay2(sLog);
                }

                break;

            // Heals have no miss, invincibility or minimum-value step.
            case SkillConfig.ResultType.IncHP:
                skillHp.m_DamageType = DamageNumber.DamageType.Recover;

                long nAtk2 = attackerValueResult.m_nAttack;
                // The factor grows with level above 1: parm[0] 800, level 3 and parm[1] 50 give
                // 800 + 2×50 = 900.
                long nSkillRevise2 = parmeter[0] + (attacker.m_nTMLevel > 1 ? (attacker.m_nTMLevel - 1) * parmeter[1] : 0);
                // Attack 400 with factor 900 and flat 20 gives (360000 + 20000)/1000 = 380.
                long nHP2 = (nAtk2 * nSkillRevise2 + parmeter[2] * 1000) / 1000;

                // nRand, nRandValue and nCriRand were declared in the damage case above; they
                // share the switch block's scope and are assigned fresh here before use.
                nRand = GetRandomResult();
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("random addhp +-5%(%11):" + nRand + "/" + (nRand % 11 - 5));
                }
                //随机+- 5%
                nRandValue = nRand % 11 - 5;
                // Same ±5% spread as damage: 380 with +2 gives 387.
                nHP2 = nHP2 * (100 + nRandValue) / 100;

                // The heal crit chance is in thousandths, ignores the target's resilience and,
                // like damage, is blocked by a buff time.
                nCriRand = attackerValueResult.m_nCrtical + parmeter[3];
                nRand = GetRandomResult();
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("random addhp crirate(%1000):" + nRand + "/" + nCriRand);
                }
                if (nRand % 1000 < nCriRand && result.m_nBuffTime == 0)
                {
                    nHP2 = nHP2 * 150 / 100;
                    skillHp.m_DamageType = DamageNumber.DamageType.RecoverCrtical;
                }

                // The healing bonus is in thousandths: the target's received-heal bonus plus the
                // attacker's m_recoverhp, added to 1000.
                long hpmodeparam = 1000 + target.m_ValueResult.m_nAddRecover + attacker.m_recoverhp;

                // Example: 387 with a bonus of 100 gives 387×1100/1000 = 425.
                skillHp.m_nValue = nHP2 * hpmodeparam / 1000;

                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay2("attacker:" + skillHp.m_Attacker.m_nPos + " target" + skillHp.m_Target.m_nPos + " addhp:" + skillHp.m_nValue
                        + " hp:" + skillHp.m_Target.m_nHP + " hpmax:" + skillHp.m_Target.m_ValueResult.m_nHPMax + " bufftime:" + skillHp.m_Result.m_nBuffTime + " dam:" + nHP2 + " srcatk:" + nAtk2 + " skillRevise:" + nSkillRevise2);
                }

                break;

            // The SP changes and the direct HP loss take parm[0] as is, with no rolls.
            case SkillConfig.ResultType.DecSP:
                skillHp.m_DamageType = DamageNumber.DamageType.DecSP;
                skillHp.m_nValue = parmeter[0];
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSP:" + skillHp.m_nValue);
                }
                break;

            case SkillConfig.ResultType.IncSP:
                skillHp.m_DamageType = DamageNumber.DamageType.IncSP;
                skillHp.m_nValue = parmeter[0];
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("IncSP:" + skillHp.m_nValue);
                }
                break;

            case SkillConfig.ResultType.DecHpDirect:
                skillHp.m_DamageType = DamageNumber.DamageType.Hurt;
                skillHp.m_nValue = parmeter[0];
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecHpDirect:" + skillHp.m_nValue);
                }
                break;

            //-----------------------------------------------------------------
            //	属性修改类计算公式
            //-----------------------------------------------------------------
            case SkillConfig.ResultType.DecDodge:
            // Each stat modifier stores the configured parm[1] as its value and keeps the TypeMax
            // display type. Paired Dec/Inc cases produce the same number here, and the direction
            // is left to ApplyResult.
            case SkillConfig.ResultType.IncDodge:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDodge, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDodge or IncDodge:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecCrtical:
            case SkillConfig.ResultType.IncCrtical:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nCrtical, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecCrtical or IncCrtical:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecResilience:
            case SkillConfig.ResultType.IncResilience:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nResilience, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecResilience or IncResilience:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecHPMax:
            case SkillConfig.ResultType.IncHPMax:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nHPMax, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecHPMax or IncHPMax:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSPMax:
            case SkillConfig.ResultType.IncSPMax:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSPMax, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSPMax or IncSPMax:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAttack:
            case SkillConfig.ResultType.IncAttack:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAttack, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAttack or IncAttack:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecDef:
            case SkillConfig.ResultType.IncDef:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDef, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDef or IncDef:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecMDef:
            case SkillConfig.ResultType.IncMDef:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nMDef, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecMDef or IncMDef:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecHit:
            case SkillConfig.ResultType.IncHit:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nHit, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecHit or IncHit:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAddDamage:
            case SkillConfig.ResultType.IncAddDamage:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddDamage, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddDamage or IncAddDamage:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSubDamage:
            case SkillConfig.ResultType.IncSubDamage:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSubDamage, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSubDamage or IncSubDamage:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAddHurt:
            case SkillConfig.ResultType.IncAddHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddHurt or IncAddHurt:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSubHurt:
            case SkillConfig.ResultType.IncSubHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSubHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSubHurt or IncSubHurt:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSpeed:
            case SkillConfig.ResultType.IncSpeed:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSpeed, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSpeed or IncSpeed:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAddSP:
            case SkillConfig.ResultType.IncAddSP:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddSP, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddSP or IncAddSP:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAddSkillHurt:
            case SkillConfig.ResultType.IncAddSkillHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddSkillHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddSkillHurt or IncAddSkillHurt:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecAddRecover:
            case SkillConfig.ResultType.IncAddRecover:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddRecover, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddRecover or IncAddRecover:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSubSkillHurt:
            case SkillConfig.ResultType.IncSubSkillHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSubSkillHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSubSkillHurt or IncSubSkillHurt:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecDamageShan:
            case SkillConfig.ResultType.IncDamageShan:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDamageShan, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDamageShan or IncDamageShan:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecDamageE:
            case SkillConfig.ResultType.IncDamageE:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDamageE, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDamageE or IncDamageE:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecDamageZhonli:
            case SkillConfig.ResultType.IncDamageZhonli:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDamageZhonli, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDamageZhonli or IncDamageZhonli:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecDamageShou:
            case SkillConfig.ResultType.IncDamageShou:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nDamageShou, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecDamageShou or IncDamageShou:" + skillHp.m_nValue);
                }
                break;

            case SkillConfig.ResultType.DecRoundAddSP:
            case SkillConfig.ResultType.IncRoundAddSP:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nRoundAddSP, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecRoundAddSP or IncRoundAddSP:" + skillHp.m_nValue);
                }
                break;

            case SkillConfig.ResultType.DecAddPVPHurt:
            case SkillConfig.ResultType.IncAddPVPHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nAddPVPHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecAddPVPHurt or IncAddPVPHurt:" + skillHp.m_nValue);
                }
                break;
            case SkillConfig.ResultType.DecSubPVPHurt:
            case SkillConfig.ResultType.IncSubPVPHurt:
                skillHp.m_nValue = CalcPercentValue(target.m_ValueProperty.m_nSubPVPHurt, parmeter);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("DecSubPVPHurt or IncSubPVPHurt:" + skillHp.m_nValue);
                }
                break;
            //-----------------------------------------------------------------
            //	麻痹
            //-----------------------------------------------------------------
            case SkillConfig.ResultType.Freeze:
                // Freeze sets only a display type; its value stays 0.
                skillHp.m_DamageType = DamageNumber.DamageType.Xuanyun;
                break;

			case SkillConfig.ResultType.DecLL:
			case SkillConfig.ResultType.IncLL:
				// Takes parm[0] as is and keeps the TypeMax display.
				skillHp.m_nValue = parmeter[0];
				break;

            // These results need no value; they stay at 0 with TypeMax and still pass through the
            // buff and apply steps below.
            case SkillConfig.ResultType.Invincible:
            case SkillConfig.ResultType.Reflex:
            case SkillConfig.ResultType.RemoveBuff:
            case SkillConfig.ResultType.AntiDot:
            case SkillConfig.ResultType.RemoveOneBuff:
                {
                    break;
                }
        }

        //BUFF
        if (skillHp.m_Result.m_nBuffTime > 0)
        {
            // Results with a buff time also attach a buff carrying the computed value and display
            // type, so crit exclusion above keeps buff values uncritted.
            AIResult.AIBuff buff = new AIResult.AIBuff();
            buff.m_DamageType = skillHp.m_DamageType;
            buff.m_nValue = skillHp.m_nValue;
            buff.m_Skill = skillHp.m_Skill;
            buff.m_Attacker = skillHp.m_Attacker;
            buff.m_Result = skillHp.m_Result;

            // For an attacker with a QiLing, the sender is whatever object sits at the attacker's
            // position in the fight table.
            if (buff.m_Attacker.m_QiLing != null)
            {
                buff.m_QLSender = AIManager.m_FightObject[buff.m_Attacker.m_nPos];
            }
            if (SkillConfig.IsStateBuff(skillHp.m_Result))
                buff.m_nRemoveRound = AIManager.m_nRound + skillHp.m_Result.m_nBuffTime;
            else
            {
                // State buffs expire by the global round counter; other buffs expire by the
                // target's own attack-round counter.
                buff.m_nRemoveRound = skillHp.m_Target.m_nAttackRound + skillHp.m_Result.m_nBuffTime;
            }

            // The buff is added before ApplyResult, so the target already holds it when the result
            // is applied.
            skillHp.m_Target.AddBuff(buff);

            // This remap changes the buff's own type, not skillHp's, so the record shown for this
            // hit keeps Recover or Xuanyun.
            if (buff.m_DamageType == DamageNumber.DamageType.Recover || buff.m_DamageType == DamageNumber.DamageType.RecoverCrtical)
            {
                buff.m_DamageType = DamageNumber.DamageType.Huifu;
            }
            else if (buff.m_DamageType == DamageNumber.DamageType.Xuanyun)
            {
                buff.m_DamageType = DamageNumber.DamageType.TypeMax;
            }
        }

        // The main record is applied last, after any lifesteal or rebound records that were
        // applied above.
        AIResult.ApplyResult(skillHp.m_Attacker, skillHp.m_Target, skillHp.m_Skill, skillHp.m_Result, skillHp.m_nValue, false);

        if (skillHp.m_Result.m_TargetType == SkillConfig.SkillTargetType.Enemy)
        {
            // This runs after ApplyResult has received the computed value, so it changes only what
            // the record shows: damage kinds on an invincible enemy display as Wudi with 0.
            if (skillHp.m_Target.GetBuff(SkillConfig.ResultType.Invincible) != null)
            {
                if (result.m_ResultType == SkillConfig.ResultType.DecHP
                    || result.m_ResultType == SkillConfig.ResultType.Chudian
                    || result.m_ResultType == SkillConfig.ResultType.ZhuoShao
                    || result.m_ResultType == SkillConfig.ResultType.Poison)
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Wudi;
                    skillHp.m_nValue = 0;
                }
            }
        }

        // True also for child results and every non-damage result, which cannot miss.
        return true;
    }

    /// <summary>
    /// Cached lifesteal result shared by all calls; it is built lazily by CalcHurtValue.
    /// </summary>
    static SkillConfig.Result m_Xixue = null;

    /// <summary>
    /// Rebuilds buffs from known target entries without rolls. Types 207 and 209 remove matching
    /// buffs, type 208 is ignored, and any other type adds a buff when its result has a buff time.
    /// </summary>
    internal static void CalcReplayBuff(List<TargetInfo> targetinfolist)
    {
        int nCount = targetinfolist.Count;
        for (int i = 0; i < nCount; ++i)
        {
            TargetInfo info = (targetinfolist[i]);

            // Positions 12 and above are skipped before they are used as an index into the
            // fight-object table.
            if (info.pos >= 12)
            {
                continue;
            }

            AIFightObject target = AIManager.m_FightObject[(info.pos)];
            // Entries whose effect id has no result are dropped, as are type 208 entries.
            SkillConfig.Result result = SkillConfig.GetResult(info.effectid);
            if (result==null)
            {
                continue;
            }
            if (info.type == 208) 
            {
                continue;
            }  
            
            if (info.type == 209 || info.type == 207) //驱散buff
            {
                // Iterates backwards so RemoveBuff shifts only buffs already checked. Every buff
                // with this config id is removed, not just the first.
                for (int j = target.m_ListBuff.Count - 1; j >= 0; j--)
                {
                    if (target.m_ListBuff[j].m_Result.m_uConfigID == info.effectid)
                    {
                        target.RemoveBuff(j);
                    }
                }
            }
            else
            {
                if (result.m_nBuffTime > 0)
                {
                    AIResult.AIBuff buff = new AIResult.AIBuff();
                    buff.m_DamageType = DamageNumber.DamageType.TypeMax;
                    // The value comes straight from the entry's param1 rather than from a
                    // calculation.
                    buff.m_nValue = info.param1;
                    buff.m_Skill = null;
                    // The target is recorded as its own attacker, and there is no skill.
                    buff.m_Attacker = target;
                    buff.m_Result = result;
                    // Int32.MaxValue as the removal round means no round count reaches it; such a
                    // buff leaves through a 207 or 209 entry or by other means.
                    buff.m_nRemoveRound = Int32.MaxValue;
                    if (buff.m_Attacker.m_QiLing != null) {
                        buff.m_QLSender = AIManager.m_FightObject[buff.m_Attacker.m_nPos];
                    }
                    target.AddBuff(buff);
                    if (buff.m_DamageType == DamageNumber.DamageType.Recover
                        || buff.m_DamageType == DamageNumber.DamageType.RecoverCrtical)
                    {
                        buff.m_DamageType = DamageNumber.DamageType.Huifu;
                    }
                    else if (buff.m_DamageType == DamageNumber.DamageType.Xuanyun)
                    {
                        buff.m_DamageType = DamageNumber.DamageType.TypeMax;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds one hurt record from a known outcome: the value comes from info.param1 and the
    /// display type from the result type and info.type. It draws no rolls, calls no ApplyResult and
    /// adds no buffs.
    /// </summary>
    internal static void CalcReplayValue(AIReplayManager.ReplaySkill replay, AIFightObject attacker, AIFightObject target, SkillConfig.Skill skill, SkillConfig.Result result, TargetInfo info)
    {
        // The first target recorded for this replay skill becomes its main target.
        if (replay.m_MainTarget == null)
        {
            replay.m_MainTarget = target;
        }

        AIReplayManager.SkillHurt skillHp = new AIReplayManager.SkillHurt();
        skillHp.m_Target = target;
        skillHp.m_Result = result;
        skillHp.m_Attacker = attacker;
        skillHp.m_Skill = attacker.m_UsingSkill.m_Skill;
        skillHp.m_bApply = false;
        // param1 is cast to int, so values outside the int range are truncated before being
        // stored.
        skillHp.m_nValue = (int)info.param1;
        skillHp.m_nValueDisplayed = 0;
        skillHp.m_DamageType = DamageNumber.DamageType.TypeMax;
        replay.m_ListHurt.Add(skillHp);

        switch (skillHp.m_Result.m_ResultType)
        {
            case SkillConfig.ResultType.None:
                break;

            // The damage kinds, Shield and DestroyDef take a display type from their result type
            // first; the info.type switch below may replace it with dodge, crit or invincible.
            case SkillConfig.ResultType.DecHP:
            case SkillConfig.ResultType.Chudian:
            case SkillConfig.ResultType.ZhuoShao:
            case SkillConfig.ResultType.Poison:
            case SkillConfig.ResultType.Shield:
            case SkillConfig.ResultType.DestroyDef:
                switch (skillHp.m_Result.m_ResultType)
                {
                    case SkillConfig.ResultType.Chudian:
                        skillHp.m_DamageType = DamageNumber.DamageType.Chudian;
                        break;
                    case SkillConfig.ResultType.ZhuoShao:
                        skillHp.m_DamageType = DamageNumber.DamageType.Zhuoshao;
                        break;
                    case SkillConfig.ResultType.Poison:
                        skillHp.m_DamageType = DamageNumber.DamageType.Zhongdu;
                        break;
                    case SkillConfig.ResultType.DecHP:
                        skillHp.m_DamageType = DamageNumber.DamageType.Hurt;
                        break;
                    case SkillConfig.ResultType.Shield:
                        skillHp.m_DamageType = DamageNumber.DamageType.Gedang;
                        break;
                    case SkillConfig.ResultType.DestroyDef:
                        skillHp.m_DamageType = DamageNumber.DamageType.Wushifangyu;
                        break;
                }

                switch ((SkillConfig.ResultType)info.type)
                {
                    case SkillConfig.ResultType.ReplayDodge:
                        {
                            skillHp.m_DamageType = DamageNumber.DamageType.Dodge;
                            break;
                        }
                    case SkillConfig.ResultType.ReplayCri:
                        {
                            skillHp.m_DamageType = DamageNumber.DamageType.Crtical;
                            break;
                        }
                    case SkillConfig.ResultType.ReplayGodModeByAtk:
                        {
                            skillHp.m_DamageType = DamageNumber.DamageType.Wudi;
                            break;
                        }
                }
                break;
            // Direct HP loss always shows as ordinary damage; the info.type overrides below can
            // still replace it.
            case SkillConfig.ResultType.DecHpDirect:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Hurt;
                    break;
                }
            case SkillConfig.ResultType.BeAttackRecoverHp:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Xixue;
                    break;
                }
            case SkillConfig.ResultType.ReboundAttack:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Fanshang;
                    break;
                }
            case SkillConfig.ResultType.PassiveInvincible:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Wudi;
                    break; 
                }
            case SkillConfig.ResultType.IncHP:
                // Info type 1001 marks a critical heal; any other type shows as a normal recover.
                skillHp.m_DamageType = info.type == 1001 ? DamageNumber.DamageType.RecoverCrtical : DamageNumber.DamageType.Recover;
                break;

            case SkillConfig.ResultType.DecSP:
                skillHp.m_DamageType = DamageNumber.DamageType.DecSP;
                break;

            case SkillConfig.ResultType.IncSP:
                skillHp.m_DamageType = DamageNumber.DamageType.IncSP;
                break;
        }

        // Applied to every result type, after the switch above, so these info types always decide
        // the final display type.
        switch ((SkillConfig.ResultType)info.type)
        {
            case SkillConfig.ResultType.AntiDot:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Mianyi;
                    break;
                }
            case SkillConfig.ResultType.Shield:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Gedang;
                    break;
                }
            case SkillConfig.ResultType.DestroyDef:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Wushifangyu;
                    break;
                }
            case SkillConfig.ResultType.PassiveInvincible:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Wudi;
                    break;
                }
            case SkillConfig.ResultType.AttackRecoverHp:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Xixue;
                    break;
                }
            case SkillConfig.ResultType.ReboundAttack:
                {
                    skillHp.m_DamageType = DamageNumber.DamageType.Fanshang;
                    break;
                }
        }

    }
}
