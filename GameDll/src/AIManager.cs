/*
 * Plays a battle back for twelve fighter slots and six QL slots. Reset builds the shared static
 * object arrays, and Clear destroys them. OnUpdate runs each frame and steps a state machine. It
 * plays one replay skill at a time through BattleAction, and can pause for a CG, a QTE choice,
 * attacker cache loading or a delay between scripts. Rounds advance whenever AIReplayManager
 * reports the round complete, and the battle ends with BattleManager.Complete. SkipActionScript
 * settles the rest of the battle in one call instead of frame by frame, and makes OnUpdate do
 * nothing until Reset clears the flag.
 */
using UnityEngine;

internal static class AIManager {
	#region 变量

	/// <summary>
	/// The skill whose action commands are being stepped. Null means nothing is playing, so the
	/// Replay state checks for the end of the round or battle instead.
	/// </summary>
	internal static AIReplayManager.ReplaySkill m_Playing = null;   // 当前播放到的技能

	internal const int SIDE_COUNT = 6;
	internal const int ALL_COUNT = 12;
	internal const int QL_COUNT = 6;
	/// <summary>
	/// QL slots 0 to 2 belong to the left side and 3 to 5 to the right side, as UpdateRoundAddQLSP
	/// sums them.
	/// </summary>
	internal const int QL_SIDECOUNT = 3;

	internal static AIFightObject[] m_FightObject = new AIFightObject[ALL_COUNT];
	internal static AIFightObject[] m_QLObject = new AIFightObject[QL_COUNT];
	/// <summary>
	/// After Reset, indices 0 to 11 hold the same objects as m_FightObject and 12 to 17 the same
	/// objects as m_QLObject.
	/// </summary>
	internal static AIFightObject[] m_AllObject = new AIFightObject[ALL_COUNT + QL_COUNT];

	internal static bool m_bSkipScript = false; // 跳过技能CG
	internal static bool m_bAutoTeamSkill = false;  // 自动使用合体技

	internal static int m_nRound = 1;

	/// <summary>
	/// Reset and every SetRound call set both of these to -1.
	/// </summary>
	internal static int m_nLastQLLeft = 0;
	internal static int m_nLastQLRight = 0;

	internal static int m_nQLRequestLeftAuto = 0;
	internal static int m_nQLRequestLeft = 0;
	internal static int m_nQLRequestRight = 0;

	internal static int m_nLLLeft = 0;
	internal static int m_nLLRight = 0;

	internal static int m_nLLLeftMax = 0;
	internal static int m_nLLRightMax = 0;

	/// <summary>
	/// UpdateRoundAddQLSP recomputes both values as 10 plus the truncated m_reoverpower of each QL
	/// object on that side.
	/// </summary>
	internal static int m_nLLRoundAddLeft = 10;		// 回合能量恢复点数
	internal static int m_nLLRoundAddRight = 10;		// 回合能量恢复点数

	internal static uint m_nDebugSkill = 0;

    #endregion

    #region 状态机

    internal enum EReplayState {
		Replay,						// 播放相位表
		CG,							// 播放CG
		WaitingNextScript,			// 等待下一个相位表
		WaitingAttackerCache,		// 等待攻击者的Cache加载
		WaitingSelectQTE,			// 等待QTE选择合体技
		WaitingBattleEnd,			// 等待战斗结束
	}

	/// <summary>
	/// Reset sets this to Replay. Only OnUpdate, StartNextScript, PlayCG and SkipActionScript
	/// change it afterwards.
	/// </summary>
	private static EReplayState m_ReplayState;
	/// <summary>
	/// Deadline in battle time. The WaitingNextScript and WaitingBattleEnd states act only once
	/// BattleManager.m_fBattleTime passes it.
	/// </summary>
	static float m_fNextStateTime = 0.0f;
	internal static AIFightObject m_Attacker = null;
	#endregion

	#region 流程

	/// <summary>
	/// Creates any missing objects and keeps existing ones, so after Clear it rebuilds everything.
	/// It then calls Init on every object with its index in m_AllObject, so QL objects receive 12
	/// to 17. Must run before OnUpdate or SetRound, which index m_FightObject without null checks.
	/// </summary>
	internal static void Reset() {

		for (int n = 0;n < m_FightObject.Length;n++) {
			if (m_FightObject[n] == null) {
				m_FightObject[n] = new AIFightObject();
			}
			m_AllObject[n] = m_FightObject[n];
		}
		for (int n = 0;n < m_QLObject.Length;n++) {
			if (m_QLObject[n] == null) {
				m_QLObject[n] = new AIFightObject();
            }
			// Numbers QL objects 1 to 3 per side: slot 4 gets 5, minus 3 gives 2, so slots 0 to 5
			// become 1,2,3,1,2,3.
			m_QLObject[n].m_nQiLingIndex = n + 1;
			if (n >= QL_SIDECOUNT) {
				m_QLObject[n].m_nQiLingIndex -= QL_SIDECOUNT;
            }
			m_AllObject[n + ALL_COUNT] = m_QLObject[n];
		}
		for (int n = 0; n < m_AllObject.Length; n++) {
			m_AllObject[n].Init(n);
        }

		m_bSkipScript = false;
		m_bAutoTeamSkill = false;
		m_nRound = 1;
		m_Playing = null;
		m_Attacker = null;

		m_nQLRequestLeftAuto =0;
		m_nQLRequestLeft = 0;
		m_nQLRequestRight = 0;
		m_nLLLeft = 0;
		m_nLLRight = 0;
		m_nLastQLLeft = -1;
		m_nLastQLRight = -1;
		m_ReplayState = EReplayState.Replay;

		AISelectSkill.m_nCurAttacker = 0;

		DamageNumber.LoadTexture();
	}

	/// <summary>
	/// Shuts down the helper systems first, then destroys each object once through m_AllObject.
	/// Entries in m_FightObject and m_QLObject point to the same objects and are only nulled
	/// afterwards.
	/// </summary>
	internal static void Clear() {
		AISelectObject.Clear();

		BattleAction.Clear();

		DamageNumber.Destroy();

		AIReplayManager.Clear();

		for (int n = 0; n < m_AllObject.Length; n++) {
			if (m_AllObject[n] != null) {
				m_AllObject[n].Destroy();
				m_AllObject[n] = null;
			}
		}

		for (int n = 0; n < m_FightObject.Length; n++) {
			m_FightObject[n] = null;
		}

		for (int n = 0; n < m_QLObject.Length; n++) {
			m_QLObject[n] = null;
		}

		m_Attacker = null;
		m_Playing = null;

	}

	/// <summary>
	/// Example: left QL m_reoverpower values of 3, 4.6 and a null slot give 10 + 3 + 4 = 17. Each
	/// value is truncated separately by the int cast.
	/// </summary>
	internal static void UpdateRoundAddQLSP() {
		m_nLLRoundAddLeft = 10;
		m_nLLRoundAddRight = 10;
		for (int n = 0; n < QL_SIDECOUNT; n++) {
			if (m_QLObject[n] != null) {
				m_nLLRoundAddLeft += (int)(m_QLObject[n].m_reoverpower);
            }
        }
		for (int n = QL_SIDECOUNT; n < QL_SIDECOUNT * 2; n++) {
			if (m_QLObject[n] != null) {
				m_nLLRoundAddRight += (int)(m_QLObject[n].m_reoverpower);
			}
		}
	}
	internal static void ResetHurtDelay() {
		for (int n = 0; n < m_FightObject.Length; n++) {
			if (m_FightObject[n] != null) {
				m_FightObject[n].m_fDamageEffectDelay = 0.0f;
			}
		}
	}

	/// <summary>
	/// Runs each property skill through CalcResultReplay one at a time by setting m_UsingSkill for
	/// the call. Zeroing m_nAttackRound afterwards makes the next SetRound call OnAttackPrepair for
	/// the object again.
	/// </summary>
	internal static void ApplyPropertySkill() {
		for (int n = 0; n < m_AllObject.Length; n++) {
			if (m_AllObject[n] != null) {
				AIFightObject obj = m_AllObject[n];
				for (int nSkill = 0; nSkill < obj.m_ListPropertySkill.Count; nSkill++) {
					AIFightObject.FightObjectSkill skill = obj.m_ListPropertySkill[nSkill];
					obj.m_UsingSkill = skill;

					AIReplayManager.CalcResultReplay(obj, null, null);
				}
				obj.m_UsingSkill = null;

				// 清除掉本回合挨打动作
				obj.m_nAttackRound = 0;
			}
		}
	}

	/// <summary>
	/// Order matters here. Fighters are prepared against the old m_nRound first. Rage (m_nAddSP) is
	/// added only when the round actually changes to one above 1. Only then is m_nRound updated and
	/// the per-round attack counters cleared. Calling it with the same round still prepares lagging
	/// fighters and resets the counters.
	/// </summary>
	internal static void SetRound(int nRound) {
		if (m_nRound != nRound && Application.platform == RuntimePlatform.WindowsEditor) {
			AIReplayManager.LogReplay2("=========================setround============================:" + nRound);
		}
		if (RoleInfo.m_uLevel == 2 && nRound == 2 && GuideManager.GuideExist(51)) {
			GuideManager.StartGuide("jingtou01", null);
		}

		// 每个人进入准备状态
		for (int n=0;n< AIManager.ALL_COUNT;n++) {
			// Compares against the old m_nRound, since m_nRound is not updated until the end of
			// the method.
			if (m_FightObject[n].m_nAttackRound < m_nRound) {
				m_FightObject[n].m_nAttackRound = m_nRound;
				m_FightObject[n].OnAttackPrepair();
			}
		}

		// 我方和敌方属性加成
		if (m_nRound !=nRound && nRound > 1) {
			for (int n=0;n<AIManager.ALL_COUNT;n++) {
				AIFightObject obj = m_FightObject[n];
				// 发怒
				if (obj.m_ValueResult.m_nAddSP > 0) {
					obj.m_nSP += obj.m_ValueResult.m_nAddSP;
					obj.m_nSPDisplay = obj.m_nSP;
					if (obj.m_Object != null) {
						obj.m_Object.m_NameRender.SetSP(obj.m_nSP);
					}
				}
			}
		}

		m_nLastQLLeft = -1;
		m_nLastQLRight = -1;
		m_nRound = nRound;

		AISelectSkill.m_nCurAttacker = 0;
		AISelectSkill.m_nEnemeyAttackCount = 0;
		AISelectSkill.m_nTeamAttackCount = 0;

		if (IGameUI<BattleTop>.Instance(false) != null) {
			IGameUI<BattleTop>.Instance(true).UpdateRound();
		}
	}

	/// <summary>
	/// Calls ProcessAction repeatedly within the same frame. Sucess moves on to the next action,
	/// End finishes the skill, and TimeLimit stops until the next frame with m_Playing still set. A
	/// skill with no m_ActionCommand finishes at once. When a skill finishes, displayed HP and SP
	/// are synced to the real values, fighters at 0 HP die, and buffs are refreshed.
	/// </summary>
	private static void UpdateScript() {
		bool bFinish = true;
		if (m_Playing.m_ActionCommand != null) {
			bool bRet = true;
			while (bRet) {
				switch (BattleAction.ProcessAction(m_Playing)) {
				case BattleAction.ActionResult.Sucess:
					break;
				case BattleAction.ActionResult.End:
					bFinish = true;
					bRet = false;
					break;
				case BattleAction.ActionResult.TimeLimit:
					bFinish = false;
					bRet = false;
					break;
				}
			}
		}
		if (bFinish) {
			m_Playing = null;
			for (int n = 0; n < m_FightObject.Length; n++) {
				// Slots without an m_Guid are empty and are skipped.
				if (m_FightObject[n].m_Guid != null) {
					AIFightObject obj = m_FightObject[n];
					if (obj.m_nHP == 0) {
						obj.ClearBuff();
						obj.OnDead();
					} else {
						obj.m_nHPDisplay = obj.m_nHP;
						obj.m_nSPDisplay = obj.m_nSP;

						if (obj.m_Object != null) {
							// HP bar fraction, for example 300 of 1200 max HP gives 0.25.
							obj.m_Object.m_NameRender.SetHP((float)obj.m_nHPDisplay / obj.m_ValueResult.m_nHPMax);
							obj.m_Object.m_NameRender.SetSP(obj.m_nSPDisplay);
						}
						obj.ApplyBuffChange();
						obj.AdjustRotate(0.5f);
						obj.UpdateBuffEffect();
					}
				}
			}
		}
	}
	/// <summary>
	/// Has two paths. With a recorded queue, every remaining entry writes hp and anger in queue
	/// order, so the last entry for a position wins, and then the battle completes. Otherwise it
	/// simulates the battle: it applies buffs, advances rounds, selects attackers and computes
	/// replays with CalcReplay without playing them. This repeats until BattleManager.Complete
	/// returns true. m_bSkipScript stays set, so later OnUpdate calls return immediately.
	/// </summary>
	internal static void SkipActionScript() {
		if (m_bSkipScript) {
			return;
		}
		m_bSkipScript = true;
		AudioManager.StopAllAudio();
		AIResult.ClearHitCount();

		IGameUI<BattleSkillSkip>.Close(false);



		if (AIReplayManager.m_bReplaying) {
			BattleManager.m_State = BattleManager.EBattleState.Fighting;
			for (int n = AIReplayManager.m_nReplayIndex; n < AIReplayManager.m_ReplayQueue.battlequeue.Count; n++) {
				OneBattleQueue queue = AIReplayManager.m_ReplayQueue.battlequeue[n];
				int nCount = queue.targetinfolist.Count;
				for (int m = 0; m < nCount; m++) {
					TargetInfo target = queue.targetinfolist[m];
					// Entries with these type values are not applied to fighters.
					if (target.type == 0x81 || target.type == 29 || target.type == 0x3ef) {
						continue;
					}
					// Positions from 12 up lie outside m_FightObject.
					if (target.pos >= AIManager.ALL_COUNT) {
						continue;
					}
					AIFightObject obj = m_FightObject[target.pos];
					obj.m_nHP = target.hp;
					obj.m_nSP = target.anger;
				}
			}
			BattleManager.Complete();
			m_ReplayState = EReplayState.Replay;
			m_Playing = null;
			return;
		}

		// This loop exits only through a return after BattleManager.Complete reports true.
		for (; ; ) {
			for (int n = 0; n < m_FightObject.Length; n++) {
				AIFightObject obj = m_FightObject[n];
				if (obj.m_Guid != null) {
					if (obj.m_nHP == 0) {
						obj.ClearBuff();
					} else {
						obj.ApplyBuffChange();
						obj.UpdateBuffEffect();
					}
				}
			}

			if (AIReplayManager.BattleComplete() || BattleManager.Losed()) {
				BattleManager.m_State = BattleManager.EBattleState.Fighting;
				if (BattleManager.Complete()) {
					m_ReplayState = EReplayState.Replay;
					m_Playing = null;
					return;
				}
			} else {
				if (AIReplayManager.RoundComplete()) {
					SetRound(m_nRound + 1);
				}
			}

			// An attacker already chosen but still waiting on its cache or a QTE choice is
			// resolved first, without waiting.
			if (m_ReplayState == EReplayState.WaitingAttackerCache ||
				m_ReplayState == EReplayState.WaitingSelectQTE) {
				m_ReplayState = EReplayState.Replay;
				AISelectSkill.CalcReplay(m_Attacker, AISelectSkill.CanUseTeamSkill(m_Attacker));
			} else {
				m_Attacker = AISelectSkill.SelectAttacker();
				// No attacker is left, so the battle either finishes here or moves to the next
				// round and selects again.
				if (m_Attacker == null) {
					if (AIReplayManager.BattleComplete() || BattleManager.Losed()) {
						BattleManager.m_State = BattleManager.EBattleState.Fighting;
						if (BattleManager.Complete()) {
							m_ReplayState = EReplayState.Replay;
							m_Playing = null;
							return;
						}
					} else {
						SetRound(m_nRound + 1);
					}
					continue;
				}

				AISelectSkill.CalcReplay(m_Attacker, AISelectSkill.CanUseTeamSkill(m_Attacker));
			}
		}
	}

	/// <summary>
	/// Scans the CG list from the end for one matching the current round where at least one attack
	/// count matches. It removes that entry so it plays only once. Example: in round 2 with enemy
	/// count 1 and team count 0, a CG for round 2 with enemy 1 and team 3 still matches. The second
	/// Init argument is false only for GuideFight.
	/// </summary>
	private static bool PlayCG() {
		BattleConfig.BattleCG battleCG = null;
		for (int n=BattleConfig.m_ListCG.Count-1;n>=0;n--) {
			BattleConfig.BattleCG cg = BattleConfig.m_ListCG[n];
			if (cg.m_uRound != m_nRound) {
				continue;
			}
			// Skips only when both counts differ.
			if (cg.m_nEnemyAttackCount != AISelectSkill.m_nEnemeyAttackCount &&
				cg.m_nTeamAttackCount != AISelectSkill.m_nTeamAttackCount) {
				continue;
			}

			battleCG = cg;
			BattleConfig.m_ListCG.RemoveAt(n);
			break;
		}

		if (battleCG != null) {
			CGManager.Init(battleCG.m_strFile, BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight);
			m_ReplayState = EReplayState.CG;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Assumes m_Attacker is set. A usable team skill is taken automatically for camp 1, in auto or
	/// skip mode, or when forced, except in GuideFight. Otherwise BattleQTE is shown and OnUpdate
	/// later reads BattleQTE.m_bUseQTE once that UI is gone.
	/// </summary>
	private static void StartNextScript() {
		if (AISelectSkill.CanUseTeamSkill(m_Attacker)) {
			if( (m_Attacker.m_nCamp == 1 || m_bAutoTeamSkill || m_bSkipScript || BattleManager.m_bForceUseSkill) && BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight) {
				m_Playing = AISelectSkill.CalcReplay(m_Attacker, true);
				m_ReplayState = EReplayState.Replay;
				BattleAction.Prepair(m_Playing);
			} else {
				IGameUI<BattleQTE>.Instance(true).ShowSkill(m_Attacker.m_SkillTeam.m_Skill);
				m_ReplayState = EReplayState.WaitingSelectQTE;
				BattleAction.SetSpeed(float.MaxValue, float.MaxValue);
			}
		} else {
			m_Playing = AISelectSkill.CalcReplay(m_Attacker, false);
			m_ReplayState = EReplayState.Replay;
			BattleAction.Prepair(m_Playing);
		}
	}

	/// <summary>
	/// Called every frame. The usual cycle runs Replay, then WaitingNextScript, then possibly
	/// WaitingAttackerCache, WaitingSelectQTE or CG, then back to Replay. WaitingBattleEnd ends the
	/// cycle with BattleManager.Complete.
	/// </summary>
	internal static void OnUpdate() {
		if (m_bSkipScript) {
			return;
		}

		switch (m_ReplayState) {
		case EReplayState.Replay: {
				if (m_Playing != null) {
					UpdateScript();
					return;
				} else {
					// 这条相位表的攻击动作做完了.
					// 检查是否播放完了

					// 必须是所有的动作都完成，才可以进入下一个阶段
					if (!DamageNumber.Complete()) {
						// Leaving the state at Replay retries this check next frame, until every
						// damage number has finished.
						break;
					}
					AIResult.ClearHitCount();

					if (AIReplayManager.BattleComplete() || BattleManager.Losed()) {
						// 己方全灭或敌方全灭
						m_fNextStateTime = BattleManager.m_fBattleTime + 2.0f;
						m_ReplayState = EReplayState.WaitingBattleEnd;
						break;
					} else {
						if (AIReplayManager.RoundComplete()) {
							// 战斗没完成，人物还没死光，但是这个round已经结束
							SetRound(m_nRound + 1);
						}
					}

					m_ReplayState = EReplayState.WaitingNextScript;
					m_fNextStateTime = BattleManager.m_fBattleTime + ConfigManager.m_fBattleScriptSleep;
				}
			}
			break;
		case EReplayState.WaitingSelectQTE:
			// A missing QTE UI means the choice has been made. A pending CG still takes priority
			// and switches the state to CG.
			if (IGameUI<BattleQTE>.Instance(false) == null) {
				if (PlayCG()) {
					break;
				}
				m_Playing = AISelectSkill.CalcReplay(m_Attacker, BattleQTE.m_bUseQTE);
				m_ReplayState = EReplayState.Replay;
				BattleAction.Prepair(m_Playing);
			}
			break;
		case EReplayState.WaitingAttackerCache:
			if (m_Attacker.CacheComplete()) {
				StartNextScript();
			}
			break;
		case EReplayState.WaitingNextScript: {
				// An open message box holds playback in this state.
				if (IGameUI<UIMessageBox>.Instance(false) != null) {
					break;
				}
				
				// 引导播放这个相位表的时候屏蔽继续播放的按钮
				if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal &&
					GuideManager.m_Guide != null && IGameUI<BattleBottom>.Instance(false) != null) {
					if (RoleInfo.m_uLevel >= 2 && RoleInfo.m_uLevel < 6) {
						if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 36) {
							break;
                        }
					}
					if (RoleInfo.m_uLevel >= 8 || RoleInfo.m_uVipLevel >= 3) {
						if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 52) {
							break;
                        }
					}					
					if (RoleInfo.m_uLevel >= 20) {
						if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 76) {
							break;
                        }
                    }
					if (RoleInfo.m_uLevel >= 12) {
						if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 35) {
							break;
                        }
					}
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 51) {
						break;
                    }
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 66) {
						break;
                    }
					//如果引导为88，89，92，93则屏蔽继续按钮
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 88) {
						break;
					}
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 89) {
						break;
					}
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 92) {
						break;
					}
					if (GuideManager.m_Guide != null && GuideManager.m_Guide.m_uGuideID == 93) {
						break;
                    }
				}

				// 如果是在进入示威攻略最后一个相位表的引导阶段，则不能点击继续按钮
				if (BattleManager.m_BattleType == BattleManager.EBattleType.GongLueShow && GuideManager.m_Guide == null && 
				    GuideManager.GuideExist(680)) {
                    GuideManager.StartGuideList(680, false);
                }
				
				if (BattleManager.m_BattleType == BattleManager.EBattleType.GongLueShow && GuideManager.m_Guide != null &&
				    GuideManager.IsCurrentGuide("shibai02_04")) {
					break;
                }
				
				// Requires strictly later than the deadline. The rest of the block then runs once
				// per frame until something is played or the state changes.
				if (m_fNextStateTime < BattleManager.m_fBattleTime) {
					// 播放下一个相位表
					bool bPlayed = false;
					// Recorded battles take the next skill from AIReplayManager.GetReplay. Live
					// battles select an attacker and compute the skill.
					if (AIReplayManager.m_bReplaying) {
						m_Playing = AIReplayManager.GetReplay();
						if (m_Playing != null) {
							m_Attacker = m_Playing.m_Attacker;
							m_ReplayState = EReplayState.Replay;
							BattleAction.Prepair(m_Playing);
							bPlayed = true;
						}
					} else {
						if (PlayCG()) {
							return;
						}
						m_Attacker = AISelectSkill.SelectAttacker();
						if (m_Attacker != null) {
							bPlayed = true;
							// When the attacker's cache is not ready, StartNextScript runs later
							// from the WaitingAttackerCache state once CacheComplete returns true.
							if (!m_Attacker.CacheComplete()) {
								m_ReplayState = EReplayState.WaitingAttackerCache;
								break;
							}
							StartNextScript();
						}
					}

					// Nothing could be played, so either the battle ends or the round advances.
					// The state stays WaitingNextScript with its deadline already passed, so the
					// next frame tries again.
					if (!bPlayed) {
						if (AIReplayManager.BattleComplete() || BattleManager.Losed()) {
							// 除非保存着相位表播放
							// 现在必须等FightResult过来才算战斗失败
							m_fNextStateTime = BattleManager.m_fBattleTime + 2.0f;
							m_ReplayState = EReplayState.WaitingBattleEnd;
							break;
						} else {
							SetRound(m_nRound + 1);
						}
					}
				}
			}
			break;
		case EReplayState.WaitingBattleEnd: {
				if (m_fNextStateTime < BattleManager.m_fBattleTime && !IGameUI<BattleTop>.Instance(true).ItemDroping()) {
					BattleManager.Complete();
					m_ReplayState = EReplayState.Replay;
					m_Playing = null;
				}
			}
			break;
		// Waits until the CG stops. If the round is complete, it handles the end the same way as
		// Replay. Otherwise it returns to WaitingNextScript without a new delay, after restoring
		// every fighter's position and rotation.
		case EReplayState.CG:
			if (CGManager.m_bPlaying) {
				break;
			}
			if (AIReplayManager.RoundComplete()) {
				if (AIReplayManager.BattleComplete() || BattleManager.Losed()) {
					m_fNextStateTime = BattleManager.m_fBattleTime + 2.0f;
					m_ReplayState = EReplayState.WaitingBattleEnd;
					break;
				} else {
					// 战斗没完成，人物还没死光，但是这个round已经结束
					SetRound(m_nRound + 1);
				}

				m_ReplayState = EReplayState.WaitingNextScript;
				m_fNextStateTime = BattleManager.m_fBattleTime + ConfigManager.m_fBattleScriptSleep;
			} else {
				m_ReplayState = EReplayState.WaitingNextScript;

				for (int n = 0; n < m_FightObject.Length; n++) {
					m_FightObject[n].InitPosition(false);
					m_FightObject[n].AdjustRotate(0.0f);
				}
			}
			break;
		}
	}

	internal static EReplayState GetReplayState() {
		return m_ReplayState;
	}
	#endregion
}
