/*
 * Picks who acts next in an automated battle and which skill they use. SelectAttacker walks a
 * 12-slot order that alternates the two camps. It returns either a QiLing that cuts in at the
 * current slot or the next fighter able to act, then searches for team-skill partners. CalcReplay
 * then picks the skill and passes it to AIReplayManager.CalcResultReplay. Static fields carry
 * state between these calls: the order cursor, the partner positions read by CanUseTeamSkill and
 * CalcReplay, and the per-camp attack counters.
 */
using UnityEngine;

/// <summary>
/// 选技能的逻辑,对战用的
/// </summary>
static class AISelectSkill
{
    /// <summary>
    /// Cursor into the turn order; it stays put while a QiLing acts at a slot and reaches 12 when
    /// the order is used up.
    /// </summary>
    internal static int m_nCurAttacker = 0;
    /// <summary>
    /// Counts skills resolved by CalcReplay for attackers of any camp other than 1; the field below
    /// counts camp 1.
    /// </summary>
    internal static int m_nTeamAttackCount = 0;
    internal static int m_nEnemeyAttackCount = 0;

    /// <summary>
    /// Positions of the first and second team partners, used as indices into
    /// AIManager.m_FightObject, or -1 for none.
    /// </summary>
    private static int m_nTeamAttacker1 = -1;
    private static int m_nTeamAttacker2 = -1;

    /// <summary>
    /// Fills the partner positions with the first two living same-camp allies whose config IDs
    /// match the team IDs from SkillConfig.GetTeamID2. Every early exit sets nFindIndex to -1,
    /// which ends the retry loop in SelectAttacker.
    /// </summary>
    private static void SelectTeamAttacker(AIFightObject attacker, ref int nFindIndex)
    {
        m_nTeamAttacker1 = -1;
        m_nTeamAttacker2 = -1;

        // SelectAttacker advances m_nCurAttacker before calling this, so after the twelfth slot
        // has been used no partners are searched.
        if (m_nCurAttacker >= 12)
        {
            nFindIndex = -1;
            return;
        }
        if (attacker.m_SkillTeam == null)
        {
            nFindIndex = -1;
            return;
        }
        SkillConfig.Skill skillTeam = attacker.m_SkillTeam.m_Skill;
        // With less SP than the team skill costs, no partners are searched.
        if (skillTeam.m_ListTeamID == null || attacker.m_nSP < skillTeam.m_nSP)
        {
            nFindIndex = -1;
            return;
        }

        uint[] uTeamID = SkillConfig.GetTeamID2(skillTeam, attacker.m_uConfigID, ref nFindIndex);
        if (uTeamID == null)
        {
            nFindIndex = -1;
            return;
        }

        for (int i = 0; i < uTeamID.Length; ++i)
        {
            for (int j = 0; j < AIManager.m_FightObject.Length; ++j)
            {
                AIFightObject obj = AIManager.m_FightObject[j];
                if (obj == attacker || obj.m_nHP <= 0)
                {
                    continue;
                }

                if (obj.m_nCamp != attacker.m_nCamp)
                {
                    continue;
                }

                if (obj.m_uConfigID == uTeamID[i])
                {
                    if (m_nTeamAttacker1 == -1)
                    {
                        m_nTeamAttacker1 = obj.m_nPos;
                    }
                    else if (m_nTeamAttacker2 == -1)
                    {
                        m_nTeamAttacker2 = obj.m_nPos;
                    }
                }
            }
        }
        // A three-ID team needs both partners; if only one is found, the first is cleared and the
        // team skill is dropped.
        if (uTeamID.Length == 3 && m_nTeamAttacker2 == -1)
        {
            m_nTeamAttacker1 = -1;
        }
    }

    /// <summary>
    /// Returns a QiLing to act at slot nCur, paying its cost from its camp's power, or returns
    /// null. Slots below 6 are the left side. m_nLastQLLeft and m_nLastQLRight remember the last
    /// slot checked, so a slot yields at most one QiLing. SelectAttacker revisits the same slot on
    /// its next call, and the normal fighter then acts.
    /// </summary>
    private static AIFightObject SelectQiLing(int nCur)
    {
        AIFightObject obj = null;
        if (nCur < 6)
        {
            if (BattleManager.m_bQLEnable)
            {
                if (AIManager.m_bAutoTeamSkill || AIManager.m_bSkipScript)
                {
                    if (AIManager.m_nLastQLLeft != nCur)
                    {
                        AIManager.m_nLastQLLeft = nCur;
                        // m_nQLRequestLeft is a 1-based request for m_QLObject[0..2], with 0
                        // meaning none; it is cleared after one try, whether used or not.
                        if (AIManager.m_nQLRequestLeft > 0)
                        {
                            obj = AIManager.m_QLObject[AIManager.m_nQLRequestLeft - 1];
                            // A QiLing is usable only if present, affordable from the camp's
                            // power, and with its cooldown at zero.
                            if (obj.m_QiLing != null &&
                                AIManager.m_nLLLeft >= obj.m_nQiLingUseablePower &&
                                obj.m_nQLRoundLeft == 0)
                            {
                                AIManager.m_nLLLeft -= obj.m_nQiLingUseablePower;
                            }
                            else
                            {
                                obj = null;
                            }
                            AIManager.m_nQLRequestLeft = 0;
                        }
                        else
                        {
                            obj = AIManager.m_QLObject[AIManager.m_nQLRequestLeftAuto];
                            if (obj.m_QiLing != null &&
                                AIManager.m_nLLLeft >= obj.m_nQiLingUseablePower &&
                                obj.m_nQLRoundLeft == 0)
                            {
                                AIManager.m_nLLLeft -= obj.m_nQiLingUseablePower;
                                AIManager.m_nQLRequestLeftAuto++;
                                if (AIManager.m_nQLRequestLeftAuto >= 3)
                                {
                                    AIManager.m_nQLRequestLeftAuto = 0;
                                }
                                // Moves the auto index (0..2) on to the next slot holding a
                                // QiLing, wrapping at 3. For example, after using 0 with 1 empty
                                // and 2 filled, it ends at 2. A failed try leaves the index
                                // unchanged.
                                for (int i = 0; i < 2; ++i)
                                {
                                    if (AIManager.m_QLObject[AIManager.m_nQLRequestLeftAuto].m_QiLing != null)
                                    {
                                        break;
                                    }
                                    AIManager.m_nQLRequestLeftAuto++;
                                    if (AIManager.m_nQLRequestLeftAuto >= 3)
                                    {
                                        AIManager.m_nQLRequestLeftAuto = 0;
                                    }
                                }
                            }
                            else
                            {
                                obj = null;
                            }
                        }
                    }
                }
                else
                {
                    if (AIManager.m_nQLRequestLeft > 0 && AIManager.m_nLastQLLeft != nCur)
                    {
                        AIManager.m_nLastQLLeft = nCur;
                        obj = AIManager.m_QLObject[AIManager.m_nQLRequestLeft - 1];
                        if (obj.m_QiLing != null &&
                            AIManager.m_nLLLeft >= obj.m_nQiLingUseablePower &&
                            obj.m_nQLRoundLeft == 0)
                        {
                            AIManager.m_nLLLeft -= obj.m_nQiLingUseablePower;
                        }
                        else
                        {
                            obj = null;
                        }
                        AIManager.m_nQLRequestLeft = 0;
                    }
                }
            }
        }
        else
        {
            if (AIManager.m_nLastQLRight != nCur)
            {
                AIManager.m_nLastQLRight = nCur;
                // Scans m_QLObject[3..5] round-robin from m_nQLRequestRight but stops at the first
                // QiLing present, even if it cannot act. For example, with the start at 2,
                // m_QLObject[5] is checked; using it stores 3, so the next scan starts at index
                // (3+0)%3 = 0.
                for (int i = 0; i < 3; ++i)
                {
                    int j = (AIManager.m_nQLRequestRight + i) % 3;
                    AIFightObject objQL = AIManager.m_QLObject[j + 3];
                    if (objQL.m_QiLing != null)
                    {
                        if (AIManager.m_nLLRight >= objQL.m_nQiLingUseablePower &&
                            objQL.m_nQLRoundLeft == 0)
                        {
                            AIManager.m_nLLRight -= objQL.m_nQiLingUseablePower;
                            obj = objQL;
                            AIManager.m_nQLRequestRight = j + 1;
                        }
                        break;
                    }
                }
            }
        }
        if (obj != null)
        {
            m_nTeamAttacker1 = -1;
            m_nTeamAttacker2 = -1;
            obj.InitPos(nCur);
            obj.InitPosition(false);
            obj.SetVisible(true);
        }

        return obj;
    }

    /// <summary>
    /// Returns the next actor, or null when the order is used up or the battle is over. A
    /// m_byteFirstAttacker of 0 puts the left slot first in each pair. A picked fighter's camp
    /// gains its per-round power, capped at its maximum, and that camp's QiLing cooldowns tick
    /// down.
    /// </summary>
    internal static AIFightObject SelectAttacker()
    {
        int[] aSortOrder = null;
        if (BattleManager.m_byteFirstAttacker == 0)
        {
            aSortOrder = new int[] { 0, 6, 1, 7, 2, 8, 3, 9, 4, 10, 5, 11 };
        }
        else
        {
            aSortOrder = new int[] { 6, 0, 7, 1, 8, 2, 9, 3, 10, 4, 11, 5 };
        }
        AIFightObject objSelected = null;
        while (m_nCurAttacker < 12)
        {
            if (AIReplayManager.BattleComplete() || BattleManager.Losed())
            {
                break;
            }
            AIFightObject objChoose = AIManager.m_FightObject[aSortOrder[m_nCurAttacker]];
            if (objChoose == null)
            {
                m_nCurAttacker++;
                continue;
            }

            // A returned QiLing leaves m_nCurAttacker unchanged, so this slot's fighter is
            // considered on the next call.
            AIFightObject objQL = SelectQiLing(aSortOrder[m_nCurAttacker]);
            if (objQL != null)
            {
                AddQLRound(objQL);
                return objQL;
            }

            objChoose.UpdateTargetBuff();
            // The round stamp lets each object act at most once per AIManager.m_nRound, even when
            // its slot is revisited.
            if (objChoose.m_nAttackRound < AIManager.m_nRound)
            {
                objChoose.m_nAttackRound = AIManager.m_nRound;
                if (objChoose.m_nHP > 0 &&
                    (AIManager.m_bSkipScript || objChoose.m_Object != null))
                {
                    // Freeze is read before OnAttackPrepair and HP is rechecked after it; a frozen
                    // or dying object loses its turn.
                    bool bFreezed = objChoose.Freezed();
                    objChoose.OnAttackPrepair();
                    if (objChoose.m_nHP > 0 && !bFreezed)
                    {
                        objSelected = objChoose;
                        m_nCurAttacker++;
                        break;
                    }
                }
            }
            m_nCurAttacker++;
        }
        if (objSelected != null)
        {
            if (objSelected.m_nCamp == 0)
            {
                AIManager.m_nLLLeft += AIManager.m_nLLRoundAddLeft;
                if (AIManager.m_nLLLeft > AIManager.m_nLLLeftMax)
                {
                    AIManager.m_nLLLeft = AIManager.m_nLLLeftMax;
                }
            }
            else
            {
                AIManager.m_nLLRight += AIManager.m_nLLRoundAddRight;
                if (AIManager.m_nLLRight > AIManager.m_nLLRightMax)
                {
                    AIManager.m_nLLRight = AIManager.m_nLLRightMax;
                }
            }
            AddQLRound(objSelected);
            int nFindIndex = 0;
            SelectTeamAttacker(objSelected, ref nFindIndex);
            // nFindIndex is passed back to GetTeamID2 on each retry until a first partner is found
            // or it becomes -1.
            while (m_nTeamAttacker1 == -1 && nFindIndex != -1)
            {
                SelectTeamAttacker(objSelected, ref nFindIndex);
            }
        }

        return objSelected;
    }

    /// <summary>
    /// obj is ignored; the result reflects the partners stored by the last selection.
    /// </summary>
    internal static bool CanUseTeamSkill(AIFightObject obj)
    {
        return m_nTeamAttacker1 != -1;
    }

    /// <summary>
    /// A QiLing that acts restarts its own cooldown at m_nQLRoundWait. A normal attacker
    /// decrements, not below zero, its camp's three QiLing cooldowns (0-2 for camp 0, 3-5
    /// otherwise). For example, with a wait of 2, a QiLing is usable again after two attacks from
    /// its camp.
    /// </summary>
    private static void AddQLRound(AIFightObject obj)
    {
        if (obj.m_QiLing != null)
        {
            obj.m_nQLRoundLeft = obj.m_nQLRoundWait;
        }
        else
        {
            if (obj.m_nCamp == 0)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (AIManager.m_QLObject[i].m_nQLRoundLeft > 0)
                    {
                        AIManager.m_QLObject[i].m_nQLRoundLeft--;
                    }
                }
            }
            else
            {
                for (int i = 3; i < 6; ++i)
                {
                    if (AIManager.m_QLObject[i].m_nQLRoundLeft > 0)
                    {
                        AIManager.m_QLObject[i].m_nQLRoundLeft--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the team skill when asked and a first partner exists, else the SP skill if its cost is
    /// met, else the normal skill. Each use increments the camp's counter, and returns null with no
    /// count when no skill is set.
    /// </summary>
    internal static AIReplayManager.ReplaySkill CalcReplay(AIFightObject obj, bool bUseTeamSkill)
    {
        if (bUseTeamSkill)
        {
            AIFightObject atker1 = m_nTeamAttacker1 != -1 ?
                AIManager.m_FightObject[m_nTeamAttacker1] : null;
            AIFightObject atker2 = m_nTeamAttacker2 != -1 ?
                AIManager.m_FightObject[m_nTeamAttacker2] : null;
            if (atker1 != null)
            {
                obj.m_UsingSkill = obj.m_SkillTeam;

                if (obj.m_nCamp == 1)
                {
                    m_nEnemeyAttackCount++;
                }
                else
                {
                    m_nTeamAttackCount++;
                }

                // atker2 is null when only one partner was found.
                return AIReplayManager.CalcResultReplay(obj, atker1, atker2);
            }
        }

        if (obj.m_SkillSP != null && obj.m_nSP >= obj.m_SkillSP.m_Skill.m_nSP)
        {
            obj.m_UsingSkill = obj.m_SkillSP;
        }
        else
        {
            obj.m_UsingSkill = obj.m_SkillNormal;
        }
        if (obj.m_UsingSkill != null)
        {
            if (obj.m_nCamp == 1)
            {
                m_nEnemeyAttackCount++;
            }
            else
            {
                m_nTeamAttackCount++;
            }

            return AIReplayManager.CalcResultReplay(obj, null, null);
        }
        return null;
    }
}
