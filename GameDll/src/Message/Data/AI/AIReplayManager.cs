/*
 * Manages the battle replay state for the AI battle code. It either plays back a recorded battle
 * queue entry by entry or calculates each skill cast live, and both paths produce ReplaySkill
 * objects that carry an action command and a list of SkillHurt entries. AddReplay loads a
 * recording and switches the class into replay mode. GetReplay then takes entries in order until
 * it reaches one that belongs to a later round or section. RoundComplete and BattleComplete use
 * the same position and the same round checks. In live mode, CalcResultReplay consumes SP, rolls
 * each skill result against its targets, and records player-side team and qiling casts in
 * m_ListVerifyReplay.
 */
using System;
using System.Collections.Generic;

namespace Message.Data.AI
{
    internal static class AIReplayManager
    {
        internal static List<ReplaySkill> m_ListReplayAction = new List<ReplaySkill>();
        /// <summary>
        /// Holds one record for each camp-0 team-skill cast or qiling cast made by
        /// CalcResultReplay. Records are only removed by Clear.
        /// </summary>
        internal static List<VerifyReplay> m_ListVerifyReplay = new List<VerifyReplay>();
        /// <summary>
        /// Selects the branch that RoundComplete and BattleComplete take: the recorded queue or the
        /// live state of the fight objects.
        /// </summary>
        internal static bool m_bReplaying = false;
        internal static Z_BattleQueue m_ReplayQueue = null;
        /// <summary>
        /// Index of the next entry in m_ReplayQueue.battlequeue that GetReplay has not consumed
        /// yet. AddReplay resets it only when the list it receives is not empty.
        /// </summary>
        internal static int m_nReplayIndex;

        /// <summary>
        /// Starts replay from the first recorded queue only; any further list elements are ignored.
        /// It also preloads every spell script of every recorded skill so that playback can find
        /// them later.
        /// </summary>
        internal static void AddReplay(List<Z_BattleQueue> listReplay)
        {
            // With null or empty input, replay mode is switched off. GetReplay must not be called
            // in this state, because it reads m_ReplayQueue.battlequeue without a null check.
            if (listReplay == null || listReplay.Count == 0)
            {
                m_ReplayQueue = null;
                m_bReplaying = false;
                return;
            }

            m_ReplayQueue = listReplay[0];
            m_bReplaying = true;
            m_nReplayIndex = 0;

            for (int i = 0; i < m_ReplayQueue.battlequeue.Count; ++i)
            {
                OneBattleQueue queue = m_ReplayQueue.battlequeue[i];
                if (queue.skillid != 0)
                {
                    SkillConfig.Skill skill = SkillConfig.GetSkill(queue.skillid);
                    if (skill != null)
                    {
                        for (int j = 0; j < skill.m_strSpellScript.Length; j++)
                        {
                            // When CG skipping is on, scripts are not prepared for team skills or
                            // for casts whose first source position is 12 or more, which is the
                            // encoded qiling range that CalcReplayQueue decodes.
                            if (ConfigManager.m_UserData.m_bEnableSkipCG)
                            {
                                if (skill.m_SkillType == SkillConfig.SkillType.Team || queue.srclist[0] >= 12)
                                {
                                    continue;
                                }
                            }

                            BattleAction.PrepairSkill(skill.m_strSpellScript[j], null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the playback fields of a ReplaySkill and picks the action command that will drive
        /// its animation.
        /// </summary>
        private static void InitReplayAction(ReplaySkill replay)
        {
            replay.m_ActionCommand = null;
            replay.m_bMaskLayer = false;

            replay.m_ActionCommand = null;
            replay.m_nActionCommandIndex = 0;
            // Start time and next-command time both begin at the current battle time, so the first
            // command becomes due at once.
            replay.m_fCommandNextTime = BattleManager.m_fBattleTime;
            replay.m_fCommandStartTime = BattleManager.m_fBattleTime;

            if (replay.m_Skill.m_SkillType == SkillConfig.SkillType.SP)
            {
                replay.m_bMaskLayer = true;
            }

            // A single script is always used. With two scripts, camp 0 picks either one with 50/50
            // chance, and every other camp always uses the second. Any other script count leaves
            // m_ActionCommand null.
            if (replay.m_Skill.m_strSpellScript.Length == 1)
            {
                replay.m_ActionCommand = BattleAction.GetActionCommand(replay.m_Skill.m_strSpellScript[0]);
            }
            else if (replay.m_Skill.m_strSpellScript.Length == 2)
            {
                if (replay.m_Attacker.m_nCamp == 0)
                {
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        replay.m_ActionCommand = BattleAction.GetActionCommand(replay.m_Skill.m_strSpellScript[0]);
                    }
                    else
                    {
                        replay.m_ActionCommand = BattleAction.GetActionCommand(replay.m_Skill.m_strSpellScript[1]);
                    }
                }
                else
                {
                    replay.m_ActionCommand = BattleAction.GetActionCommand(replay.m_Skill.m_strSpellScript[1]);
                }
            }
        }

        /// <summary>
        /// Rebuilds one recorded entry into a ReplaySkill. It overwrites target HP and SP with the
        /// recorded values and replays buff changes. It returns null for entries with no caster or
        /// with an unknown skill, so that GetReplay skips them.
        /// </summary>
        private static ReplaySkill CalcReplayQueue(OneBattleQueue queue)
        {
            ReplaySkill replay = new ReplaySkill();
            // An entry with no source applies only its recorded buff changes and produces no
            // action.
            if (queue.srclist.Count == 0)
            {
                AICalc.CalcReplayBuff(queue.targetinfolist);
                return null;
            }

            AIFightObject me;

            int pos = (int)queue.srclist[0];
            // Positions below 12 index m_FightObject directly. Larger values encode (qiling index
            // + 1) * 100 + slot. For example, 205 gives m_QLObject[1] at slot 5, and 208 gives
            // slot 8, which uses m_QLObject[1 + 3] = m_QLObject[4] because slots 6 and up are on
            // the other side.
            if (pos < 12)
            {
                me = AIManager.m_FightObject[pos];
            }
            else
            {
                int qiling_index = pos / 100 - 1;
                int qiling_pos = pos % 100;
                if (qiling_pos < 6)
                {
                    me = AIManager.m_QLObject[qiling_index];
                }
                else
                {
                    me = AIManager.m_QLObject[qiling_index + 3];
                }

                // The qiling object is moved to the slot decoded from the recording and made
                // visible before it acts.
                me.InitPos(qiling_pos);
                me.InitPosition(false);
                me.SetVisible(true);
            }

            // Second and third sources are raw m_FightObject indices for the team partners; they
            // are not decoded like qiling positions.
            AIFightObject teamAttacker = queue.srclist.Count > 1 ? AIManager.m_FightObject[queue.srclist[1]] : null;
            AIFightObject teamAttacker2 = queue.srclist.Count > 2 ? AIManager.m_FightObject[queue.srclist[2]] : null;

            // The caster's m_UsingSkill object is reused and created only the first time. Its
            // skill is replaced by the recorded one.
            if (me.m_UsingSkill == null)
            {
                me.m_UsingSkill = new AIFightObject.FightObjectSkill();
            }
            me.m_UsingSkill.m_Skill = SkillConfig.GetSkill(queue.skillid);
            if (me.m_UsingSkill.m_Skill == null)
            {
                MainLoop.LogError("invalid replay skill:" + queue.skillid);
                return null;
            }

            replay.m_Attacker = me;
            replay.m_TeamAttacker1 = teamAttacker;
            replay.m_TeamAttacker2 = teamAttacker2;
            replay.m_MainTarget = null;
            replay.m_Skill = me.m_UsingSkill.m_Skill;
            InitReplayAction(replay);

            // Types 129, 29 and 1007 are bookkeeping records, not hits. For these, pos % 100 below
            // 6 selects the left counter and anything else the right counter.
            for (int i = 0; i < queue.targetinfolist.Count; ++i)
            {
                TargetInfo info = queue.targetinfolist[i];
                if (info.type == 129)
                {
                    if (info.pos % 100 < 6)
                    {
                        AIManager.m_nLLLeft += (int)info.param1;
                    }
                    else
                    {
                        AIManager.m_nLLRight += (int)info.param1;
                    }
                    continue;
                }
                else if (info.type == 29)
                {
                    // Type 29 subtracts the same kind of amount that type 129 adds.
                    if (info.pos % 100 < 6)
                    {
                        AIManager.m_nLLLeft -= (int)info.param1;
                    }
                    else
                    {
                        AIManager.m_nLLRight -= (int)info.param1;
                    }
                    continue;
                }
                else if (info.type == 1007)
                {
                    // Sets the remaining rounds on the qiling decoded from pos / 100 - 1. For
                    // example, pos 305 gives m_QLObject[2].
                    AIManager.m_QLObject[info.pos / 100 - 1].m_nQLRoundLeft = (int)info.param1;
                    continue;
                }

                // Ordinary entries index m_FightObject with the raw position. HP and SP are always
                // taken from the recording, and the effect value is calculated only when the
                // effect id resolves to a result.
                AIFightObject obj = AIManager.m_FightObject[info.pos];
                SkillConfig.Result result = SkillConfig.GetResult(info.effectid);
                if (result == null)
                {
                    obj.m_nHP = info.hp;
                    obj.m_nSP = info.anger;
                    continue;
                }
                else
                {
                    obj.m_nHP = info.hp;
                    obj.m_nSP = info.anger;
                    AICalc.CalcReplayValue(replay, me, obj, me.m_UsingSkill.m_Skill, result, info);
                }
            }

            // Recorded buff changes are applied after all target values have been set.
            AICalc.CalcReplayBuff(queue.targetinfolist);

            return replay;
        }

        /// <summary>
        /// Returns the next playable entry that belongs to the current round and section. A null
        /// result means either that the next entry belongs to a later round or section, or that the
        /// queue is exhausted.
        /// </summary>
        internal static ReplaySkill GetReplay()
        {
            while (m_nReplayIndex < m_ReplayQueue.battlequeue.Count)
            {
                OneBattleQueue queue = m_ReplayQueue.battlequeue[m_nReplayIndex];
                // This check does not advance the index, so the same entry is tested again on the
                // next call.
                if(queue.round > AIManager.m_nRound || queue.upSection >= BattleManager.m_nBattleRound)
                {
                    return null;
                }

                // The index advances before the entry is rebuilt, so an entry that yields null is
                // consumed and the loop moves on to the next one.
                m_nReplayIndex++;

                ReplaySkill replay = CalcReplayQueue(queue);
                if(replay != null)
                {
                    return replay;
                }
            }

            return null;
        }

        /// <summary>
        /// Leaves m_bReplaying and m_nReplayIndex as they are. AddReplay sets them again.
        /// </summary>
        internal static void Clear()
        {
            m_ReplayQueue = null;
            m_ListReplayAction.Clear();
            m_ListVerifyReplay.Clear();
        }

        /// <summary>
        /// In replay mode, a round is complete when the queue is exhausted or when the next entry
        /// fails the same round and section test used in GetReplay.
        /// </summary>
        internal static bool RoundComplete()
        {
            if (m_bReplaying)
            {
                if(m_nReplayIndex >= m_ReplayQueue.battlequeue.Count)
                {
                    return true;
                }

                OneBattleQueue queue = m_ReplayQueue.battlequeue[m_nReplayIndex];
                if (queue.round > AIManager.m_nRound || queue.upSection >= BattleManager.m_nBattleRound)
                {
                    return true;
                }
                return false;
            }
            else
            {
                // In live mode, the round ends once the attacker index reaches 12, the number of
                // positions that index m_FightObject directly.
                return AISelectSkill.m_nCurAttacker >= 12;
            }
        }

        /// <summary>
        /// In replay mode, the battle ends when the queue is exhausted or when the next entry
        /// belongs to a later section. Only the section is checked here, not the round.
        /// </summary>
        internal static bool BattleComplete()
        {
            if (m_bReplaying)
            {
                if(m_nReplayIndex >= m_ReplayQueue.battlequeue.Count)
                {
                    return true;
                }

                OneBattleQueue queue = m_ReplayQueue.battlequeue[m_nReplayIndex];
                if (queue.upSection >= BattleManager.m_nBattleRound)
                {
                    // Slots 6 to 11 are set to zero HP, their buffs are cleared, and OnDead is
                    // called for each, so that the section ends with that side defeated.
                    for (int i = 6; i < 12; i++)
                    {
                        AIFightObject fight = AIManager.m_FightObject[i];
                        fight.m_nHP = 0;
                        fight.ClearBuff();
                        fight.OnDead();
                    }

                    return true;
                }
                return false;
            }
            else
            {
                bool bFriendLive = false;
                bool bEnemyLive = false;
                for (int i = 0; i < AIManager.m_FightObject.Length; ++i)
                {
                    if (AIManager.m_FightObject[i].m_nHP > 0)
                    {
                        if (AIManager.m_FightObject[i].m_nCamp == 0)
                        {
                            bFriendLive = true;
                        }
                        else
                        {
                            bEnemyLive = true;
                        }
                    }
                }

                // True when camp 0 or all other camps have no object above zero HP. An empty
                // m_FightObject array therefore also counts as complete.
                return !bFriendLive || !bEnemyLive;
            }
        }

        /// <summary>
        /// Rolls and applies one child result, then recurses into that child's own child results.
        /// </summary>
        private static void AddChildResult(ReplaySkill replay, AIFightObject attacker, AIFightObject target, SkillConfig.Result result)
        {
            int rand = AICalc.GetRandomResult();
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                LogReplay("trigger child result:" + result.m_uConfigID + " random:" + rand + "(%100)/" + result.m_nBuffTriggerRate + "");
            }

            // Freeze and DecSP results add the attacker's control ratio to the trigger rate.
            uint extra_rate = 0;
            if (result.m_ResultType == SkillConfig.ResultType.Freeze || result.m_ResultType == SkillConfig.ResultType.DecSP)
            {
                extra_rate = attacker.m_controlratio;
            }

            // The roll succeeds when rand % 100 is below the rate plus the bonus. For example, a
            // rate of 30 with a control ratio of 10 triggers on residues 0 to 39.
            if (rand % 100 >= result.m_nBuffTriggerRate + extra_rate)
            {
                return;
            }

            // For this target type, the child picks its own target through SelectResultTarget2 and
            // keeps the passed target if none is found.
            if (result.m_Target == SkillConfig.SkillTarget.STT_MinHpDiffTarget)
            {
                AISelectObject.SelectMainTarget(attacker, attacker.m_UsingSkill.m_Skill);
                AISelectObject.SelectResultTarget2(attacker, result);
                if (AISelectObject.m_nTarget2 > 0)
                {
                    target = AISelectObject.m_Target2[0];
                }
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    LogReplay("select child STT_MinHpDiffTarget:" + target.m_nPos + "");
                }
            }

            // Passing true marks this as a child hit.
            AICalc.CalcHurtValue(replay, attacker, target, attacker.m_UsingSkill.m_Skill, result, true);
            if (result.m_uCreateResult != null && result.m_uCreateResult.Length > 0)
            {
                // Unlike AddReplayResult, recursion here does not depend on the hit result or the
                // target's HP, and further children are not checked for immunity.
                for (int i = 0; i < result.m_uCreateResult.Length; i++)
                {
                    SkillConfig.Result child = SkillConfig.GetResult(result.m_uCreateResult[i]);
                    if (child != null)
                    {
                        AddChildResult(replay, attacker, target, child);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the target carries an AntiDot buff whose parameter list contains this
        /// result's type. Buffs are scanned from newest to oldest, and the search stops at the
        /// first match.
        /// </summary>
        private static bool IsMianyi(ReplaySkill replay, AIFightObject attacker, AIFightObject target, SkillConfig.Result result)
        {
            for (int i = target.m_ListBuff.Count - 1; i >= 0; i--)
            {
                AIResult.AIBuff buff = target.m_ListBuff[i];
                if (buff.m_Result.m_ResultType == SkillConfig.ResultType.AntiDot)
                {
                    if (buff != null && buff.m_Result.m_nHurtParmeter != null && buff.m_Result.m_nHurtParmeter.Length > 0)
                    {
                        for (int k = 0; k < buff.m_Result.m_nHurtParmeter.Length; k++)
                        {
                            if (buff.m_Result.m_nHurtParmeter[k] == (int)result.m_ResultType)
                            {
                                // With a replay present, the immunity is recorded as a zero-value,
                                // unapplied Mianyi hurt entry so that it can be shown.
                                if (replay != null)
                                {
                                    SkillHurt hurt = new SkillHurt();
                                    hurt.m_Target = target;
                                    hurt.m_Result = result;
                                    hurt.m_Attacker = attacker;
                                    hurt.m_Skill = attacker.m_UsingSkill.m_Skill;
                                    hurt.m_bApply = false;
                                    hurt.m_nValueDisplayed = 0;

                                    hurt.m_DamageType = DamageNumber.DamageType.Mianyi;
                                    hurt.m_nValue = 0;

                                    replay.m_ListHurt.Add(hurt);
                                }

                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies one top-level skill result to every target that AISelectObject chooses for it.
        /// Immunity is checked first, then the trigger roll, then the hit.
        /// </summary>
        private static void AddReplayResult(ReplaySkill replay, AIFightObject attacker, SkillConfig.Result result)
        {
            // Target selection fills AISelectObject's shared m_Target and m_nTarget, which the
            // loop below reads.
            AISelectObject.SelectMainTarget(attacker, attacker.m_UsingSkill.m_Skill);
            AISelectObject.SelectResultTarget(attacker, result);
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                string target = "select target:";
                for(int i = 0; i < AISelectObject.m_nTarget; i++)
                {
                    target += AISelectObject.m_Target[i].m_nPos;
                    if(i < AISelectObject.m_nTarget - 1)
                    {
                        target += ",";
                    }
                }
                LogReplay(target);
            }

            for (int i = 0; i < AISelectObject.m_nTarget; ++i)
            {
                AIFightObject target = AISelectObject.m_Target[i];

                // An immune target gets the Mianyi entry and no trigger roll.
                if(IsMianyi(replay, attacker, target, result))
                {
                    continue;
                }

                int rand = AICalc.GetRandomResult();
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    LogReplay("trigger result:" + result.m_uConfigID + " random:" + rand + "(%100)/" + result.m_nBuffTriggerRate + "");
                }

                uint extra_rate = 0;
                if (result.m_ResultType == SkillConfig.ResultType.Freeze || result.m_ResultType == SkillConfig.ResultType.DecSP)
                {
                    extra_rate = attacker.m_controlratio;
                }

                if (rand % 100 >= result.m_nBuffTriggerRate + extra_rate)
                {
                    continue;
                }

                // The return value tells whether the hit applied. Child results depend on it.
                bool bApply = AICalc.CalcHurtValue(replay, attacker, target, attacker.m_UsingSkill.m_Skill, result, false);
                 
                //触发子结果
                if (result.m_uCreateResult != null && result.m_uCreateResult.Length > 0 && target.m_nHP > 0 && bApply)
                {
                    // Child results fire only when the hit applied and the target still has HP.
                    // Each child is checked for immunity before AddChildResult rolls it.
                    for (int j = 0; j < result.m_uCreateResult.Length; j++)
                    {
                        SkillConfig.Result child = SkillConfig.GetResult(result.m_uCreateResult[j]);
                        if (child != null && !IsMianyi(replay, attacker, target, child))
                        {
                            AddChildResult(replay, attacker, target, child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates a skill cast live. It stamps the attack round, selects the main target,
        /// charges or grants SP, applies every configured result, and records camp-0 team or qiling
        /// casts for verification.
        /// </summary>
        internal static ReplaySkill CalcResultReplay(AIFightObject attacker, AIFightObject teamAttacker, AIFightObject teamAttacker2)
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                string log = "-------------calc-------------:\n  skill" + ":" + attacker.m_UsingSkill.m_Skill.m_uConfigID + "\n  attacker:" + attacker.m_nPos + "\n";
                if(attacker.m_QiLing != null)
                {
                    log += "  qiling:" + attacker.m_QiLing.m_uID;
                }
                if(teamAttacker != null)
                {
                    log += "  team_attacker1:" + teamAttacker.m_nPos + "\n";
                }
                if(teamAttacker2 != null)
                {
                    log += "  team_attacker2:" + teamAttacker2.m_nPos + "\n";
                }
                LogReplay(log);
            }

            // Stamps the cast with the current AI round before any targets are selected.
            attacker.m_nAttackRound = AIManager.m_nRound;
            AISelectObject.SelectMainTarget(attacker, attacker.m_UsingSkill.m_Skill);

            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                LogReplay("select maintarget:" + (AISelectObject.m_MainTarget != null ? AISelectObject.m_MainTarget.m_nPos.ToString() : "null"));
            }

            ReplaySkill replay = new ReplaySkill();
            replay.m_Attacker = attacker;
            replay.m_TeamAttacker1 = teamAttacker;
            replay.m_TeamAttacker2 = teamAttacker2;
            replay.m_MainTarget = AISelectObject.m_MainTarget;
            replay.m_Skill = attacker.m_UsingSkill.m_Skill;
            InitReplayAction(replay);

            //扣怒气
            if(replay.m_Skill.m_SkillType != SkillConfig.SkillType.Property)
            {
                // Skills with an SP cost subtract it, clamped at zero. For example, SP 3 with a
                // cost of 5 leaves 0. Skills without a positive cost instead grant 2 SP.
                // Property-type skills do neither.
                if (replay.m_Skill.m_nSP > 0)
                {
                    attacker.m_nSP -= replay.m_Skill.m_nSP;
                    if (attacker.m_nSP < 0)
                    {
                        attacker.m_nSP = 0;
                    }
                }
                else
                {
                    attacker.m_nSP += 2;
                }
                // The displayed SP and the name bar are updated at once to match the new value.
                attacker.m_nSPDisplay = attacker.m_nSP;
                if (attacker.m_Object != null)
                {
                    attacker.m_Object.m_NameRender.SetSP(attacker.m_nSP);
                }
            }

            // Result ids that do not resolve to a result are skipped, and the remaining results
            // are applied in configured order.
            for (int i = 0; i < attacker.m_UsingSkill.m_Skill.m_uResult.Length; ++i)
            {
                SkillConfig.Result result = SkillConfig.GetResult(attacker.m_UsingSkill.m_Skill.m_uResult[i]);
                if (result == null)
                {
                    continue;
                }

                AddReplayResult(replay, attacker, result);
            }


            // A team skill is checked before the qiling case, so a team skill cast by a qiling is
            // recorded only once, under its plain position.
            if(replay.m_Skill.m_SkillType == SkillConfig.SkillType.Team && attacker.m_nCamp == 0)
            {
                VerifyReplay verify = new VerifyReplay();
                verify.m_nBattleRound = BattleManager.m_nBattleRound;
                verify.m_nRound = AIManager.m_nRound;
                verify.m_nPos = attacker.m_nPos;
                verify.m_uSkillID = replay.m_Skill.m_uConfigID;
                m_ListVerifyReplay.Add(verify);
            }
            else if(attacker.m_QiLing != null && attacker.m_nCamp == 0)
            {
                VerifyReplay verify = new VerifyReplay();
                verify.m_nBattleRound = BattleManager.m_nBattleRound;
                verify.m_nRound = AIManager.m_nRound;
                // Qiling casts store m_nQiLingIndex * 100 + m_nPos. For example, index 2 at
                // position 3 is stored as 203.
                verify.m_nPos = attacker.m_nQiLingIndex * 100 + attacker.m_nPos;
                verify.m_uSkillID = replay.m_Skill.m_uConfigID;
                m_ListVerifyReplay.Add(verify);
            }

            return replay;
        }

        /// <summary>
        /// Appends a line only when running in the Windows editor, and only when battle.txt already
        /// exists at that path. The file is never created here, and it is opened and closed on each
        /// call.
        /// </summary>
        internal static void LogReplay(string strLog)
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                string file = PlatformCaller.MakeCShapePath("battle.txt");
                if (System.IO.File.Exists(file))
                {
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(file, true);
                    writer.WriteLine(strLog);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Writes to the same file under the same conditions as LogReplay.
        /// </summary>
        internal static void LogReplay2(string strLog)
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                string file = PlatformCaller.MakeCShapePath("battle.txt");
                if (System.IO.File.Exists(file))
                {
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(file, true);
                    writer.WriteLine(strLog);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Identifies a player-side cast by section, round, encoded position and skill id.
        /// </summary>
        internal class VerifyReplay
        {
            internal int m_nRound;
            internal int m_nBattleRound;
            internal int m_nPos;
            internal uint m_uSkillID;
        }

        /// <summary>
        /// One displayed effect of a cast on a target. Immune entries have m_bApply set to false
        /// and m_nValue set to 0.
        /// </summary>
        internal class SkillHurt
        {
            internal bool m_bApply;
            internal long m_nValue;
            internal long m_nValueDisplayed;
            internal DamageNumber.DamageType m_DamageType;
            internal SkillConfig.Skill m_Skill;
            internal AIFightObject m_Attacker;
            internal AIFightObject m_Target;
            internal SkillConfig.Result m_Result;
        }

        /// <summary>
        /// Playback state and results for one cast, filled either from a recording by
        /// CalcReplayQueue or live by CalcResultReplay.
        /// </summary>
        internal class ReplaySkill
        {
            internal List<SkillHurt> m_ListHurt = new List<SkillHurt>();
            internal bool m_bMaskLayer;
            /// <summary>
            /// Stays null when the skill has neither one nor two spell scripts.
            /// </summary>
            internal BattleAction.ActionCommand m_ActionCommand;
            internal int m_nActionCommandIndex;
            internal float m_fCommandStartTime;
            internal float m_fCommandNextTime;

            internal SkillConfig.Skill m_Skill;
            internal AIFightObject m_Attacker;
            internal AIFightObject m_TeamAttacker1;
            internal AIFightObject m_TeamAttacker2;
            internal AIFightObject m_MainTarget;
        }
    }
}
