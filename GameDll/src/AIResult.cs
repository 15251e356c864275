/*
 * Applies one skill result to a fight object in two separate layers. ApplyResult changes the
 * logical state: m_nHP, m_nSP, the shared LL pools and the buff list. ApplySkillDisplay moves the
 * separate display values (m_nHPDisplay, m_nSPDisplay), the health and SP bars, the hurt or death
 * handling and the floating damage numbers. The display path also keeps static combo counters that
 * feed DamageNumber, and a running damage total for camp 0 attackers. Buffs reach stats in two
 * steps: AddBuffResult folds a buff's value into a ValueSource, then ApplyBuffResult recomputes
 * every result stat and clamps HP to the new maximum.
 */
using UnityEngine;
internal static class AIResult
{
    /// <summary>
    /// One buff held in a fight object's m_ListBuff. The code here reads only m_nValue, which
    /// AddBuffResult adds or subtracts, and m_Result, whose m_ResultType and m_TargetType decide
    /// which removals in ApplyResult drop it.
    /// </summary>
    internal class AIBuff
    {
        /// <summary>
        /// Flat amount the buff adds to or takes from one stat through AddBuffResult.
        /// </summary>
        internal long m_nValue;
        internal DamageNumber.DamageType m_DamageType;
        internal SkillConfig.Skill m_Skill;
        internal AIFightObject m_Attacker;
        internal AIFightObject m_QLSender;
        internal SkillConfig.Result m_Result;
        internal int m_nRemoveRound;
    }
    /// <summary>
    /// Number of HP results shown since the last ClearHitCount; ApplySkillDisplay uses it to drive
    /// the combo counter in DamageNumber.
    /// </summary>
    internal static int m_nHitCount = 0;
    /// <summary>
    /// Sum of the values of those same results, passed with m_nHitCount to
    /// DamageNumber.AddHitCount; heals and damage both add to it.
    /// </summary>
    internal static long m_nAllHurt = 0L;
    /// <summary>
    /// Damage dealt by camp 0 attackers, counting only the HP a target actually had left. Only
    /// ClearTotalHurt resets it, so it outlives any number of ClearHitCount calls.
    /// </summary>
    internal static long m_nTotalHurt = 0L;
    /// <summary>
    /// Resets only the running total; the combo counters are left as they are.
    /// </summary>
    internal static void ClearTotalHurt()
    {
        AIResult.m_nTotalHurt = 0L;
    }
    /// <summary>
    /// Starts a new combo by resetting both local counters, but leaves m_nTotalHurt untouched.
    /// </summary>
    internal static void ClearHitCount()
    {
        AIResult.m_nHitCount = 0;
        AIResult.m_nAllHurt = 0L;
        // DamageNumber keeps its own hit count, which is cleared here together with the local
        // counters.
        DamageNumber.ClearHitCount();
    }
    /// <summary>
    /// Shows one result on screen without touching logical HP or SP. nValue is the amount already
    /// computed, and damageType picks the floating number style, where TypeMax shows none. bHurtFly
    /// and bHurtAnim control the hurt animation, and bRandNum is passed on to
    /// DamageNumber.AddDamage.
    /// </summary>
    internal static void ApplySkillDisplay(AIFightObject attacker, AIFightObject target, SkillConfig.Skill skill, SkillConfig.Result result, long nValue, DamageNumber.DamageType damageType, bool bHurtFly, bool bFromBuff, bool bHurtAnim, bool bRandNum)
    {
        switch (result.m_ResultType)
        {
            case SkillConfig.ResultType.IncHP:
            case SkillConfig.ResultType.AttackRecoverHp:
            case SkillConfig.ResultType.BeAttackRecoverHp:
                {
                    // A zero-value tick from a buff shows nothing. It only refreshes the buff
                    // effect while the result has a buff time, and it returns before the shared
                    // damage-number code below.
                    if (nValue == 0L && bFromBuff)
                    {
                        if (result.m_nBuffTime > 0)
                        {
                            target.UpdateBuffEffect();
                            return;
                        }
                        return;
                    }
                    else
                    {
                        // Display HP moves without clamping, so it can go past the maximum or
                        // below zero.
                        target.m_nHPDisplay += nValue;
                        if (target.m_Object != null)
                        {
                            // m_Object may be null; the bar update is then skipped while the
                            // display value still moves. The bar gets display HP over m_nHPMax as
                            // a float, and ApplyBuffResult keeps m_nHPMax at 1 or more.
                            target.m_Object.m_NameRender.SetHP((float)target.m_nHPDisplay / target.m_ValueResult.m_nHPMax);
                        }
                        // For heals the previous count is reported before it is raised. The first
                        // heal of a combo shows no counter, and the second heal reports a count of
                        // 1 with only the first value.
                        if (AIResult.m_nHitCount > 0)
                        {
                            DamageNumber.AddHitCount(AIResult.m_nHitCount, AIResult.m_nAllHurt);
                        }
                        // Heals share the combo with damage. A heal after two hits reports (2, sum
                        // of the hits), then raises the count to 3 and adds its own value.
                        AIResult.m_nHitCount++;
                        AIResult.m_nAllHurt += nValue;
                        break;
                    }
                }
            case SkillConfig.ResultType.DecHP:
            case SkillConfig.ResultType.Chudian:
            case SkillConfig.ResultType.ZhuoShao:
            case SkillConfig.ResultType.Poison:
            case SkillConfig.ResultType.DecHpDirect:
            case SkillConfig.ResultType.ReboundAttack:
                {
                    if (nValue == 0L && bFromBuff)
                    {
                        if (result.m_nBuffTime > 0)
                        {
                            target.UpdateBuffEffect();
                            return;
                        }
                        return;
                    }
                    else
                    {
                        // Invincible targets take no displayed damage and show the Wudi number
                        // instead; DecHpDirect still shows its full value.
                        if (result.m_ResultType != SkillConfig.ResultType.DecHpDirect && result.m_ResultType != SkillConfig.ResultType.IncHP && target.GetBuff(SkillConfig.ResultType.Invincible) != null)
                        {
                            nValue = 0L;
                            damageType = DamageNumber.DamageType.Wudi;
                        }
                        // Display HP before the hit is kept so the code below can tell a killing
                        // blow from a hit on a target already at or below zero.
                        long nHPDisplay = target.m_nHPDisplay;
                        target.m_nHPDisplay -= nValue;
                        if (target.m_Object != null)
                        {
                            target.m_Object.m_NameRender.SetHP((float)target.m_nHPDisplay / target.m_ValueResult.m_nHPMax);
                            // A target still alive plays the hurt animation when bHurtAnim is set.
                            // SetAnimFly gets true as its second argument when the value is zero,
                            // for example after invincibility.
                            if (target.m_nHPDisplay > 0L)
                            {
                                if (bHurtAnim)
                                {
                                    ActionHurt actionHurt = target.m_Object.SetAction<ActionHurt>();
                                    if (actionHurt != null)
                                    {
                                        actionHurt.SetAnimFly(bHurtFly, nValue == 0L);
                                    }
                                }
                            }
                            else
                            {
                                // Death is triggered here from the displayed HP, not from m_nHP.
                                target.OnDead();
                                // Time is scaled through GameRoot.ScaleTime with fixed arguments
                                // when no enemy data remains and none of the fight objects in
                                // slots 6 through 11 is alive. A single living object in those
                                // slots stops it.
                                if (BattleManager.m_ListEnemyData.Count == 0)
                                {
                                    bool flag = true;
                                    for (int i = 6; i < 12; i++)
                                    {
                                        if (AIManager.m_FightObject[i].Alive())
                                        {
                                            flag = false;
                                            break;
                                        }
                                    }
                                    if (flag)
                                    {
                                        GameRoot.ScaleTime(0.2f, 0.5f);
                                    }
                                }
                            }
                        }
                        // The first damage hit is never shown alone. Hit one finds a count of 0,
                        // raises it to 1 and shows nothing. Hit two finds 1, reports (1, first
                        // value), raises the count to 2 and reports (2, sum). Every later hit
                        // reports only its new count and sum.
                        if (AIResult.m_nHitCount == 1)
                        {
                            DamageNumber.AddHitCount(AIResult.m_nHitCount, AIResult.m_nAllHurt);
                        }
                        AIResult.m_nHitCount++;
                        AIResult.m_nAllHurt += nValue;
                        // Only camp 0 attackers add to m_nTotalHurt. A killing blow adds only the
                        // HP left before it, so 300 HP left and a 500 hit adds 300. A hit that
                        // leaves the target alive adds its full value, and a hit on a target
                        // already at or below zero adds nothing.
                        if (attacker.m_nCamp == 0)
                        {
                            if (nHPDisplay > 0L && target.m_nHPDisplay <= 0L)
                            {
                                AIResult.m_nTotalHurt += nHPDisplay;
                            }
                            else if (nHPDisplay > 0L && target.m_nHPDisplay > 0L)
                            {
                                AIResult.m_nTotalHurt += nValue;
                            }
                        }
                        if (AIResult.m_nHitCount > 1)
                        {
                            DamageNumber.AddHitCount(AIResult.m_nHitCount, AIResult.m_nAllHurt);
                            break;
                        }
                        break;
                    }
                }
            case SkillConfig.ResultType.DecSP:
            case SkillConfig.ResultType.IncSP:
                {
                        // SP display moves by nValue with no clamping, and the SP bar gets the raw
                        // display value rather than a ratio.
                        if (result.m_ResultType == SkillConfig.ResultType.IncSP)
                        {
                            target.m_nSPDisplay += nValue;
                        }
                        else
                        {
                            target.m_nSPDisplay -= nValue;
                        }
                        if (target.m_Object != null)
                        {
                            target.m_Object.m_NameRender.SetSP(target.m_nSPDisplay);
                        }
                        break;
                }
            // Both removal types only refresh the buff visuals here; the buffs themselves are
            // removed in ApplyResult.
            case SkillConfig.ResultType.RemoveBuff:
                {
                        target.UpdateBuffEffect();
                        break;
                }
            case SkillConfig.ResultType.RemoveOneBuff:
                {
                        target.UpdateBuffEffect();
                        break;
                }
        }
            // Any result with a buff time refreshes the buff effect, whichever branch ran above.
            if (result.m_nBuffTime > 0)
            {
                target.UpdateBuffEffect();
            }
            // TypeMax means no floating number is shown at all.
            if (damageType != DamageNumber.DamageType.TypeMax)
            {
                Vector3 v = target.m_vInitPos;
                SceneObject sceneObject = target.m_Object;
                if (sceneObject == null)
                {
                    // The number is placed above the live object, or above the corpse if the
                    // object is gone. If neither exists, it uses the initial position with no
                    // height added.
                    sceneObject = target.GetCorpose();
                }
                if (sceneObject != null)
                {
                    v = sceneObject.m_Position;
                    if (sceneObject.m_ObjectRender != null && sceneObject.m_ObjectRender.m_RenderConfig != null)
                    {
                        // Name height comes from the render config and is added only when both the
                        // render and its config exist.
                        v.y += sceneObject.m_ObjectRender.m_RenderConfig.m_fNameHeight;
                    }
                }
                // nValue here is 0 if invincibility zeroed it, so the Wudi number is shown with a
                // zero amount.
                DamageNumber.AddDamage(damageType, target.m_nPos, v, nValue, target.m_fDamageEffectDelay, bRandNum);
                // Each number for this target starts 0.2 later than the one before, so numbers
                // added one after another start at d, d + 0.2 and d + 0.4 and appear staggered.
                target.m_fDamageEffectDelay += 0.2f;
            }
    }
    /// <summary>
    /// Applies one result to the logical state. At the end, the editor replay log records the
    /// outcome.
    /// </summary>
    internal static void ApplyResult(AIFightObject attacker, AIFightObject target, SkillConfig.Skill skill, SkillConfig.Result result, long nValue, bool bFromBuff)
    {
        switch (result.m_ResultType)
        {
            case SkillConfig.ResultType.DecHP:
            case SkillConfig.ResultType.IncHP:
            case SkillConfig.ResultType.Chudian:
            case SkillConfig.ResultType.ZhuoShao:
            case SkillConfig.ResultType.Poison:
            case SkillConfig.ResultType.DecHpDirect:
            case SkillConfig.ResultType.AttackRecoverHp:
            case SkillConfig.ResultType.ReboundAttack:
                {
                    // An HP result with a buff time applies only as a buff tick. With m_nBuffTime
                    // 3 and bFromBuff false it returns at once, also skipping the editor log at
                    // the end; with bFromBuff true it changes HP.
                    if (!bFromBuff && result.m_nBuffTime > 0)
                    {
                        return;
                    }
                    // Invincibility zeroes the change for every type here except DecHpDirect,
                    // IncHP and AttackRecoverHp, which still apply in full.
                    if (result.m_ResultType != SkillConfig.ResultType.DecHpDirect && result.m_ResultType != SkillConfig.ResultType.IncHP && result.m_ResultType != SkillConfig.ResultType.AttackRecoverHp && target.GetBuff(SkillConfig.ResultType.Invincible) != null)
                    {
                        nValue = 0L;
                    }
                    // Editor-only trace of HP before the change, written unless a replay is being
                    // played back. Heals print the value as it is, and damage prints it with a
                    // minus sign.
                    if (Application.platform == RuntimePlatform.WindowsEditor && !AIReplayManager.m_bReplaying)
                    {
                        string message;
                        if (result.m_ResultType == SkillConfig.ResultType.IncHP || result.m_ResultType == SkillConfig.ResultType.AttackRecoverHp)
                        {
                            message = target.m_nPos + " curhp: " + target.m_nHP + " hpchanged: " + nValue;
                        }
                        else
                        {
                            message = target.m_nPos + " curhp: " + target.m_nHP + " hpchanged: -" + nValue;
                        }
                        AIReplayManager.LogReplay2(message);
                    }
                    // IncHP and AttackRecoverHp add; every other type in this branch subtracts.
                    if (result.m_ResultType == SkillConfig.ResultType.IncHP || result.m_ResultType == SkillConfig.ResultType.AttackRecoverHp)
                    {
                        target.m_nHP += nValue;
                    }
                    else
                    {
                        target.m_nHP -= nValue;
                    }
                    // HP is then clamped to 0..m_nHPMax. With 80 of 100 HP, a heal of 50 gives 100
                    // and a hit of 120 gives 0.
                    if (target.m_nHP > target.m_ValueResult.m_nHPMax)
                    {
                        target.m_nHP = target.m_ValueResult.m_nHPMax;
                    }
                    if (target.m_nHP < 0L)
                    {
                        target.m_nHP = 0L;
                    }
                    break;
                }
            // SP is clamped only at zero; no upper limit is applied here.
            case SkillConfig.ResultType.DecSP:
            case SkillConfig.ResultType.IncSP:
                    {
                        if (result.m_ResultType == SkillConfig.ResultType.IncSP)
                        {
                            target.m_nSP += nValue;
                        }
                        else
                        {
                            target.m_nSP -= nValue;
                        }
                        if (target.m_nSP < 0L)
                        {
                            target.m_nSP = 0L;
                        }
                        break;
                    }
            // LL is one pool per side, kept in AIManager. Decrease types negate nValue, and the
            // long result is cast to int before it is added.
            case SkillConfig.ResultType.DecLL:
            case SkillConfig.ResultType.IncLL:
                    {
                        long nValue2 = 0L;
                        if (result.m_ResultType == SkillConfig.ResultType.IncLL)
                        {
                            nValue2 = nValue;
                        }
                        else
                        {
                            nValue2 = -nValue;
                        }
                        // Camp 0 targets change the left pool and any other camp changes the
                        // right. Each pool is clamped to 0..its own maximum.
                        if (target.m_nCamp == 0)
                        {
                            AIManager.m_nLLLeft += (int)nValue2;
                            if (AIManager.m_nLLLeft < 0)
                            {
                                AIManager.m_nLLLeft = 0;
                            }
                            if (AIManager.m_nLLLeft > AIManager.m_nLLLeftMax)
                            {
                                AIManager.m_nLLLeft = AIManager.m_nLLLeftMax;
                            }
                        }
                        else
                        {
                            AIManager.m_nLLRight += (int)nValue2;
                            if (AIManager.m_nLLRight < 0)
                            {
                                AIManager.m_nLLRight = 0;
                            }
                            if (AIManager.m_nLLRight > AIManager.m_nLLRightMax)
                            {
                                AIManager.m_nLLRight = AIManager.m_nLLRightMax;
                            }
                        }
                        break;
                    }
            case SkillConfig.ResultType.RemoveBuff:
                {
                    // Removes only the buffs whose target type matches how the attacker relates to
                    // the target: Enemy buffs for another camp, Team buffs for the same camp.
                    SkillConfig.SkillTargetType targetType = (target.m_nCamp != attacker.m_nCamp) ? SkillConfig.SkillTargetType.Enemy : SkillConfig.SkillTargetType.Team;
                    // Walks the list from the end so that removing index i never shifts a buff
                    // still to be checked.
                    for (int i = target.m_ListBuff.Count - 1; i >= 0; i--)
                    {
                        AIResult.AIBuff aIBuff = target.m_ListBuff[i];
                        if (aIBuff.m_Result.m_TargetType == targetType)
                        {
                            target.RemoveBuff(i);
                        }
                    }
                    break;
                }
            // Removes buffs whose result type equals an entry of m_nHurtParmeter, with each entry
            // cast to a result type. The outer loop runs backward for the same index-shift reason
            // as above.
            case SkillConfig.ResultType.RemoveOneBuff:
                {
                    for (int j = target.m_ListBuff.Count - 1; j >= 0; j--)
                    {
                        AIResult.AIBuff aIBuff2 = target.m_ListBuff[j];
                        for (int k = result.m_nHurtParmeter.Length - 1; k >= 0; k--)
                        {
                            if (aIBuff2.m_Result.m_ResultType == (SkillConfig.ResultType)result.m_nHurtParmeter[k])
                            {
                                target.RemoveBuff(j);
                            }
                        }
                    }
                    break;
                }
        }
        // Editor-only replay log written after the change. It records attacker and target HP, max
        // HP and SP, the skill and result config ids, and the final value, which is 0 if
        // invincibility zeroed it.
        if (Application.platform == RuntimePlatform.WindowsEditor && !AIReplayManager.m_bReplaying)
        {
            string text = "attacker:" + attacker.m_nPos;
            text =string.Concat(text, "(hp:", attacker.m_nHP.ToString());
            text = text + "/" + attacker.m_ValueResult.m_nHPMax.ToString() + " sp:" + attacker.m_nSP.ToString() + ")";
            text = text + "  target:" + target.m_nPos + "(hp:" + target.m_nHP.ToString();
            text = text + "/" + target.m_ValueResult.m_nHPMax.ToString() + " sp:" + target.m_nSP.ToString() +")";
            text = text + "  skill:" + skill.m_uConfigID + "  result:" + result.m_uConfigID + "  value:" + nValue;
            AIReplayManager.LogReplay(text);
        }
    }
    /// <summary>
    /// Combines one stat as (nProperty + nBuff) * (1000 + nBuffPercent) / 1000, truncated by
    /// integer division and raised to at least nMin. For example, 1000 base, 200 flat and 150 per
    /// mille give 1200 * 1150 / 1000 = 1380. With -1200 per mille the product is -240, so nMin is
    /// used.
    /// </summary>
    private static void SetBuffResultValue(ref long nResult, long nProperty, long nBuff, long nBuffPercent, long nMin)
    {
        nResult = nProperty + nBuff;
        nResult = nResult * (1000L + nBuffPercent) / 1000L;
        if (nResult < nMin)
        {
            nResult = nMin;
        }
    }
    /// <summary>
    /// Recomputes every result stat of owner from its property value, flat buff value and per-mille
    /// buff value.
    /// </summary>
    internal static void ApplyBuffResult(AIFightObject owner)
    {
        // Max HP, max SP and attack use a floor of 1, which keeps the HP bar division in
        // ApplySkillDisplay away from zero.
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nHPMax, owner.m_ValueProperty.m_nHPMax, owner.m_ValueBuff.m_nHPMax, owner.m_ValueBuffPercent.m_nHPMax, 1L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSPMax, owner.m_ValueProperty.m_nSPMax, owner.m_ValueBuff.m_nSPMax, owner.m_ValueBuffPercent.m_nSPMax, 1L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAttack, owner.m_ValueProperty.m_nAttack, owner.m_ValueBuff.m_nAttack, owner.m_ValueBuffPercent.m_nAttack, 1L);
        // From here on the floor is 0, so these stats can drop to zero but not below.
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDef, owner.m_ValueProperty.m_nDef, owner.m_ValueBuff.m_nDef, owner.m_ValueBuffPercent.m_nDef, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nMDef, owner.m_ValueProperty.m_nMDef, owner.m_ValueBuff.m_nMDef, owner.m_ValueBuffPercent.m_nMDef, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nHit, owner.m_ValueProperty.m_nHit, owner.m_ValueBuff.m_nHit, owner.m_ValueBuffPercent.m_nHit, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDodge, owner.m_ValueProperty.m_nDodge, owner.m_ValueBuff.m_nDodge, owner.m_ValueBuffPercent.m_nDodge, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nCrtical, owner.m_ValueProperty.m_nCrtical, owner.m_ValueBuff.m_nCrtical, owner.m_ValueBuffPercent.m_nCrtical, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nResilience, owner.m_ValueProperty.m_nResilience, owner.m_ValueBuff.m_nResilience, owner.m_ValueBuffPercent.m_nResilience, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddDamage, owner.m_ValueProperty.m_nAddDamage, owner.m_ValueBuff.m_nAddDamage, owner.m_ValueBuffPercent.m_nAddDamage, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSubDamage, owner.m_ValueProperty.m_nSubDamage, owner.m_ValueBuff.m_nSubDamage, owner.m_ValueBuffPercent.m_nSubDamage, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddHurt, owner.m_ValueProperty.m_nAddHurt, owner.m_ValueBuff.m_nAddHurt, owner.m_ValueBuffPercent.m_nAddHurt, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSubHurt, owner.m_ValueProperty.m_nSubHurt, owner.m_ValueBuff.m_nSubHurt, owner.m_ValueBuffPercent.m_nSubHurt, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSpeed, owner.m_ValueProperty.m_nSpeed, owner.m_ValueBuff.m_nSpeed, owner.m_ValueBuffPercent.m_nSpeed, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddSP, owner.m_ValueProperty.m_nAddSP, owner.m_ValueBuff.m_nAddSP, owner.m_ValueBuffPercent.m_nAddSP, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddSkillHurt, owner.m_ValueProperty.m_nAddSkillHurt, owner.m_ValueBuff.m_nAddSkillHurt, owner.m_ValueBuffPercent.m_nAddSkillHurt, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSubSkillHurt, owner.m_ValueProperty.m_nSubSkillHurt, owner.m_ValueBuff.m_nSubSkillHurt, owner.m_ValueBuffPercent.m_nSubSkillHurt, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddRecover, owner.m_ValueProperty.m_nAddRecover, owner.m_ValueBuff.m_nAddRecover, owner.m_ValueBuffPercent.m_nAddRecover, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDamageShan, owner.m_ValueProperty.m_nDamageShan, owner.m_ValueBuff.m_nDamageShan, owner.m_ValueBuffPercent.m_nDamageShan, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDamageE, owner.m_ValueProperty.m_nDamageE, owner.m_ValueBuff.m_nDamageE, owner.m_ValueBuffPercent.m_nDamageE, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDamageZhonli, owner.m_ValueProperty.m_nDamageZhonli, owner.m_ValueBuff.m_nDamageZhonli, owner.m_ValueBuffPercent.m_nDamageZhonli, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nDamageShou, owner.m_ValueProperty.m_nDamageShou, owner.m_ValueBuff.m_nDamageShou, owner.m_ValueBuffPercent.m_nDamageShou, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nRoundAddSP, owner.m_ValueProperty.m_nRoundAddSP, owner.m_ValueBuff.m_nRoundAddSP, owner.m_ValueBuffPercent.m_nRoundAddSP, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nAddPVPHurt, owner.m_ValueProperty.m_nAddPVPHurt, owner.m_ValueBuff.m_nAddPVPHurt, owner.m_ValueBuffPercent.m_nAddPVPHurt, 0L);
        AIResult.SetBuffResultValue(ref owner.m_ValueResult.m_nSubPVPHurt, owner.m_ValueProperty.m_nSubPVPHurt, owner.m_ValueBuff.m_nSubPVPHurt, owner.m_ValueBuffPercent.m_nSubPVPHurt, 0L);
        // After max HP drops, current HP is cut to the new maximum, so 900 HP with a new maximum
        // of 800 becomes 800. m_nHPDisplay is not changed here.
        if (owner.m_nHP > owner.m_ValueResult.m_nHPMax)
        {
            owner.m_nHP = owner.m_ValueResult.m_nHPMax;
        }
    }
    /// <summary>
    /// Adds buff.m_nValue to the matching field of v for an Inc type and subtracts it for a Dec
    /// type; any other result type leaves v unchanged. The fields match those ApplyBuffResult reads
    /// from m_ValueBuff and m_ValueBuffPercent.
    /// </summary>
    internal static void AddBuffResult(AIFightObject.ValueSource v, AIResult.AIBuff buff)
    {
        switch (buff.m_Result.m_ResultType)
        {
            case SkillConfig.ResultType.DecHPMax:
                v.m_nHPMax -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSPMax:
                v.m_nSPMax -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAttack:
                v.m_nAttack -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDef:
                v.m_nDef -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecMDef:
                v.m_nMDef -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecHit:
                v.m_nHit -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDodge:
                v.m_nDodge -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecCrtical:
                v.m_nCrtical -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecResilience:
                v.m_nResilience -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddDamage:
                v.m_nAddDamage -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSubDamage:
                v.m_nSubDamage -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddHurt:
                v.m_nAddHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSubHurt:
                v.m_nSubHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSpeed:
                v.m_nSpeed -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddSP:
                v.m_nAddSP -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddSkillHurt:
                v.m_nAddSkillHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSubSkillHurt:
                v.m_nSubSkillHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDamageShan:
                v.m_nDamageShan -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDamageE:
                v.m_nDamageE -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDamageZhonli:
                v.m_nDamageZhonli -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecDamageShou:
                v.m_nDamageShou -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecRoundAddSP:
                v.m_nRoundAddSP -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddPVPHurt:
                v.m_nAddPVPHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecSubPVPHurt:
                v.m_nSubPVPHurt -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.DecAddRecover:
                v.m_nAddRecover -= buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncHPMax:
                v.m_nHPMax += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSPMax:
                v.m_nSPMax += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAttack:
                v.m_nAttack += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDef:
                v.m_nDef += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncMDef:
                v.m_nMDef += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncHit:
                v.m_nHit += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDodge:
                v.m_nDodge += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncCrtical:
                v.m_nCrtical += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncResilience:
                v.m_nResilience += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddDamage:
                v.m_nAddDamage += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSubDamage:
                v.m_nSubDamage += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddHurt:
                v.m_nAddHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSubHurt:
                v.m_nSubHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSpeed:
                v.m_nSpeed += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddSP:
                v.m_nAddSP += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddSkillHurt:
                v.m_nAddSkillHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSubSkillHurt:
                v.m_nSubSkillHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDamageShan:
                v.m_nDamageShan += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDamageE:
                v.m_nDamageE += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDamageZhonli:
                v.m_nDamageZhonli += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncDamageShou:
                v.m_nDamageShou += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncRoundAddSP:
                v.m_nRoundAddSP += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddPVPHurt:
                v.m_nAddPVPHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncSubPVPHurt:
                v.m_nSubPVPHurt += buff.m_nValue;
                return;
            case SkillConfig.ResultType.IncAddRecover:
                v.m_nAddRecover += buff.m_nValue;
                return;
        }
    }
}
