/*
 * Routes a typed debug command to game subsystems by matching its prefix, and each branch reads
 * any argument from a fixed offset after that prefix. Prefixes are tested in order in one if-else
 * chain, so commands that share a start with shorter ones (skill1 and skill2 before skill, gdlist
 * before gd) must stay above them. After that chain, a second check for qlll and lua@ runs on
 * every string, using str as any branch above may have cut it. Many branches act directly on the
 * twelve fight-object slots in AIManager.m_FightObject and on static manager state.
 */
using UnityEngine;
using System;
using System.IO;

internal static class DebugStringProcess
{
	internal static void OnString(string str)
	{
		if (str.StartsWith("dis"))
		{
			Network.Connect(null, 0);
		}
		else if (str.StartsWith("relogin"))
		{
			// Unlike dis, relogin empties the stored verify code before reconnecting.
			EnterGameProcess.m_strVerifyCode = "";
			Network.Connect(null, 0);
		}
		else if (str.StartsWith("skip"))
		{
			AIManager.SkipActionScript();
			BattleAction.Clear();
			DamageNumber.Destroy();
			UIEffectManager.Clear(true);
		}
		else if (str.StartsWith("ui"))
		{
			// The rest of the string right after ui, with no separator skipped, is the name handed
			// to the preview UI's Load.
			IGameUI<GameUIPreview>.Instance(true).Load(str.Substring(2));
		}
		else if (str.StartsWith("lowattr"))
		{
			// Both the base (m_ValueProperty) and the result (m_ValueResult) attack are set, for
			// all twelve slots.
			for (int i = 0; i < 12; i++)
			{
				AIManager.m_FightObject[i].m_ValueProperty.m_nAttack = 1;
				AIManager.m_FightObject[i].m_ValueResult.m_nAttack = 1;
			}
		}
		else if (str.StartsWith("battleid"))
		{
			MainLoop.LogError("battle(success-" + BattleManager.m_BattleID + ".log)");
		}
		else if (str.StartsWith("exit"))
		{
			BattleManager.Stop();
		}
		else if (str.StartsWith("path"))
		{
			PathManager.CreateDebugPath();
		}
		else if (str.StartsWith("platform"))
		{
			// platform is eight characters; Substring(9) also skips one separator after it.
			PlatformMessageProcess.OnString(str.Substring(9));
		}
		else if (str.StartsWith("kill"))
		{
			// The slot index follows one separator after kill; if it does not parse, TryParse
			// leaves 0 and slot 0 is killed. Real and displayed HP are both zeroed before OnDead
			// runs.
			int nIndex = 0;
			int.TryParse(str.Substring(5), out nIndex);
			AIManager.m_FightObject[nIndex].m_nHP = 0;
			AIManager.m_FightObject[nIndex].m_nHPDisplay = 0;
			AIManager.m_FightObject[nIndex].OnDead();
		}
		else if (str.StartsWith("life"))
		{
			// Same index parsing as kill: an unparsable index targets slot 0, and real and
			// displayed HP are set together.
			int nIndex = 0;
			int.TryParse(str.Substring(5), out nIndex);
			AIManager.m_FightObject[nIndex].m_nHP = 99999;
			AIManager.m_FightObject[nIndex].m_nHPDisplay = 99999;
		}
		else if (str.StartsWith("key"))
		{
			GameUIManager.Clear(null);
			DamageNumber.LoadTexture();
			KeyFrameConfig.Init();

			// After key the comma list is strs[0] (text before the first comma, normally empty),
			// strs[1] as the first AddSkillImage argument, then triples of name, gridx, gridy from
			// index 2. Example: key,a,img,3,4 splits to "", a, img, 3, 4 and calls
			// AddSkillImage(a, img, 3, 4, 0). Unparsable grid values become 0.
			str = str.Substring(3);
			string[] strs = str.Split(new char[] { ',' });
			for (int i = 2; i < strs.Length - 1; i += 3)
			{
				uint gridx = 0;
				uint.TryParse(strs[i + 1], out gridx);
				uint gridy = 0;
				uint.TryParse(strs[i + 2], out gridy);
				DamageNumber.AddSkillImage(strs[1], strs[i], gridx, gridy, 0);
			}
		}
		else if (str.StartsWith("battledebug1"))
		{
			// Level 2 turns battle debug on for both BattleAction and CGManager; battledebug0 puts
			// both back to 0.
			BattleAction.m_nDebug = 2;
			CGManager.m_nDebug = 2;
		}
		else if (str.StartsWith("battledebug0"))
		{
			BattleAction.m_nDebug = 0;
			CGManager.m_nDebug = 0;
		}
		else if (str.StartsWith("skill1"))
		{
			// For each skill with exactly two spell scripts, copies the first over the second so
			// both run script 0; skill2 does the reverse.
			for (int i = SkillConfig.m_ListSkill.Count - 1; i >= 0; i--)
			{
				SkillConfig.Skill skill = SkillConfig.m_ListSkill[i];
				if (skill.m_strSpellScript != null && skill.m_strSpellScript.Length == 2)
				{
					skill.m_strSpellScript[1] = skill.m_strSpellScript[0];
				}
			}
		}
		else if (str.StartsWith("skill2"))
		{
			for (int i = SkillConfig.m_ListSkill.Count - 1; i >= 0; i--)
			{
				SkillConfig.Skill skill = SkillConfig.m_ListSkill[i];
				if (skill.m_strSpellScript != null && skill.m_strSpellScript.Length == 2)
				{
					skill.m_strSpellScript[0] = skill.m_strSpellScript[1];
				}
			}
		}
		else if (str.StartsWith("skill"))
		{
			// The id follows skill with no separator; an unparsable id becomes 0 and is still
			// passed to GetSkill.
			str = str.Substring(5);
			uint uSkill = 0;
			uint.TryParse(str, out uSkill);
			AIManager.m_nDebugSkill = uSkill;

			SkillConfig.Skill skill = SkillConfig.GetSkill(uSkill);
			// One FightObjectSkill instance with no cooldown goes into the normal, SP and team
			// slots of all twelve fighters, so they all share that object.
			AIFightObject.FightObjectSkill fs = new AIFightObject.FightObjectSkill();
			fs.m_Skill = skill;
			fs.m_nColdEndTime = 0;
			for (int i = 0; i < 12; i++)
			{
				AIManager.m_FightObject[i].m_SkillNormal = fs;
				AIManager.m_FightObject[i].m_SkillSP = fs;
				AIManager.m_FightObject[i].m_SkillTeam = fs;
			}
		}
		else if (str.StartsWith("speed"))
		{
			str = str.Substring(5);
			float speed = 0.0f;
			float.TryParse(str, out speed);
			// Zero, negative or unparsable speed falls back to 1.0, so speed0 and speedx both give
			// 1.0.
			if (speed <= 0.0f)
			{
				speed = 1.0f;
			}
			BattleAction.SetSpeed(speed, float.MaxValue);
		}
		else if (str.StartsWith("effect"))
		{
			str = str.Substring(6);
			uint uEffect = 0;
			uint.TryParse(str, out uEffect);
			EffectManager.Init();
			// The effect runs from the role's position toward a point 10 units ahead along its
			// facing direction.
			Vector3 vDir = (ObjectManager.m_RoleObject.m_Position + ObjectManager.m_RoleObject.GetDirection() * 10.0f);
			EffectManager.PlayEffect(uEffect, ObjectManager.m_RoleObject.m_Position, vDir, ObjectManager.m_RoleObject.m_ObjectID, null);
		}
		else if( str.StartsWith("gui"))
		{
			UIObjectRender.m_bRenderGUI = !UIObjectRender.m_bRenderGUI;
		}
		else if (str.StartsWith("cg"))
		{
			// cg, like gd below, skips one separator after its prefix before reading the argument.
			str = str.Substring(3);
			CGManager.Init(str, true);
		}
		else if (str.StartsWith("gdlist"))
		{
			// gdlist is six letters plus one separator; an unparsable id becomes 0.
			str = str.Substring(7);
			uint uId = 0;
			uint.TryParse(str, out uId);
			GuideManager.LoadConfig();
			// The click callback is cleared and any open guide closed before the list starts.
			GuideManager.m_ClickCallBack = null;
			GuideManager.CloseGuide(null);
			GuideManager.StartGuideList(uId, false);
		}
		else if (str.StartsWith("gd"))
		{
			str = str.Substring(3);
			GuideManager.LoadConfig();
			GuideManager.m_ClickCallBack = null;
			GuideManager.CloseGuide(null);
			uint uGuideID = GuideManager.GetGuideId(str);
			// Starts the guide only when its name maps to a non-zero id that GuideExist confirms;
			// otherwise the command ends after closing the current guide.
			if ((uGuideID != 0) && GuideManager.GuideExist(uGuideID))
			{
				GuideManager.StartGuide(str, null);
			}
		}
		else if (str.StartsWith("alleffect"))
		{
			UnityEngine.Object go = GameObject.Find("loginbg");
			if (go != null)
			{
				UnityEngine.Object.DestroyImmediate(go);
				Resources.UnloadUnusedAssets();
			}

			// An optional file-name filter follows alleffect and one space; a bare alleffect
			// leaves strName null and plays everything.
			string strName = null;
			if (str.Length > "alleffect ".Length)
			{
				strName = str.Substring("alleffect ".Length);
			}

			for (int i = 0; i < EffectManager.m_Config.Length; i++)
			{
				EffectManager.EffectConfig config = EffectManager.m_Config[i];
				// The filter applies only to normal effects, so configs of other types are always
				// played. Lifetime is raised before the filter test, so skipped normal configs get
				// it too.
				if (config.m_EffectType == IEffect.EEffectType.NormalEffect)
				{
					EffectNormal.EffectNormalData normalData = (EffectNormal.EffectNormalData)config.m_Data;
					normalData.m_fLifeTime = 9999999.0f;
					if (strName != null && !normalData.m_strFileName.Contains(strName))
					{
						continue;
					}
				}
				EffectManager.PlayEffect(EffectManager.m_Config[i].m_uConfigID, Vector3.zero, Vector3.zero);
			}
			// UI effects are filtered by file name the same way and given an end time far in the
			// future.
			for (int i = UIEffectManager.m_ListConfig.Count - 1; i >= 0; i--)
			{
				UIEffectManager.UIEffectConfig config = UIEffectManager.m_ListConfig[i];
				if (strName != null && !config.m_strFileName.Contains(strName))
				{
					continue;
				}
				UIEffectManager.UIEffectRender effectOne = UIEffectManager.AddEffect(config.m_uConfigID, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue);
				effectOne.m_fEndTime = 9999999.0f;
			}
		}
		else if (str.StartsWith("fighterinfo"))
		{
			try
			{
				// Overwrites fighterinfo.txt, since append is false. Each filled slot writes its
				// name, 1-based position and every stat as result value / base value
				// (m_ValueResult, then m_ValueProperty).
				StreamWriter mFile = new StreamWriter(PlatformCaller.MakeCShapePath("fighterinfo.txt"), false);
				mFile.WriteLine("说明描述:含buff属性/初始属性\r\n");
				for (int i = 0; i < 12; i++)
				{
					AIFightObject fo = AIManager.m_FightObject[i];
					// Slots without a Guid are skipped.
					if (fo.m_Guid == null)
					{
						continue;
					}
					string info = "名字:" + fo.m_strName + "\r\n位置:" + (fo.m_nPos + 1) + "\r\n攻击:" + fo.m_ValueResult.m_nAttack + "/" + fo.m_ValueProperty.m_nAttack + "\r\n防御:" + fo.m_ValueResult.m_nDef + "/" + fo.m_ValueProperty.m_nDef + "\r\n魔防:" + fo.m_ValueResult.m_nMDef + "/" + fo.m_ValueProperty.m_nMDef + "\r\n命中:" + fo.m_ValueResult.m_nHit + "/" + fo.m_ValueProperty.m_nHit + "\r\n闪避:" + fo.m_ValueResult.m_nDodge + "/" + fo.m_ValueProperty.m_nDodge + "\r\n暴击:" + fo.m_ValueResult.m_nCrtical + "/" + fo.m_ValueProperty.m_nCrtical + "\r\n韧性:" + fo.m_ValueResult.m_nResilience + "/" + fo.m_ValueProperty.m_nResilience + "\r\n+伤害:" + fo.m_ValueResult.m_nAddDamage + "/" + fo.m_ValueProperty.m_nAddDamage + "\r\n-伤害:" + fo.m_ValueResult.m_nSubDamage + "/" + fo.m_ValueProperty.m_nSubDamage + "\r\n+受伤:" + fo.m_ValueResult.m_nAddHurt + "/" + fo.m_ValueProperty.m_nAddHurt + "\r\n-受伤:" + fo.m_ValueResult.m_nSubHurt + "/" + fo.m_ValueProperty.m_nSubHurt + "\r\n+技能伤害:" + fo.m_ValueResult.m_nAddSkillHurt + "/" + fo.m_ValueProperty.m_nAddSkillHurt + "\r\n-技能伤害:" + fo.m_ValueResult.m_nSubSkillHurt + "/" + fo.m_ValueProperty.m_nSubSkillHurt +
						"\r\n+北盟伤害:" + fo.m_ValueResult.m_nDamageShan + "/" + fo.m_ValueProperty.m_nDamageShan +
						"\r\n+西盟伤害:" + fo.m_ValueResult.m_nDamageE + "/" + fo.m_ValueProperty.m_nDamageE +
						"\r\n+散盟伤害:" + fo.m_ValueResult.m_nDamageZhonli + "/" + fo.m_ValueProperty.m_nDamageZhonli +
						"\r\n+华盟伤害:" + fo.m_ValueResult.m_nDamageShou + "/" + fo.m_ValueProperty.m_nDamageShou +
						"\r\n+PVP伤害:" + fo.m_ValueResult.m_nAddPVPHurt + "/" + fo.m_ValueProperty.m_nAddPVPHurt + "\r\n-PVP伤害:" + fo.m_ValueResult.m_nSubPVPHurt + "/" + fo.m_ValueProperty.m_nSubPVPHurt + "\r\n";
					mFile.WriteLine(info);
				}
				mFile.Close();
			}
			catch (Exception exp)
			{
				// A failure while writing is only logged, and the command ends.
				Debug.LogError("failed:" + exp.Message + exp.StackTrace);
			}
		}
		else if (str.StartsWith("bossinfo"))
		{
			// Clears UI and reloads key-frame config, then closes and recreates the boss info UI
			// so it is built fresh.
			GameUIManager.Clear(null);
			KeyFrameConfig.Init();
			IGameUI<BattleBossInfo>.Close(false);
			IGameUI<BattleBossInfo>.Instance(true);
		}

		// Checked for every string after the first chain. qlll refills both LL counters to their
		// maxima.
		if (str.StartsWith("qlll"))
		{
			AIManager.m_nLLLeft = AIManager.m_nLLLeftMax;
			AIManager.m_nLLRight = AIManager.m_nLLRightMax;
		}
		else if (str.StartsWith("lua@"))
		{
			// Sends the whole lua@ string, prefix included, as a chat request on channel type 1
			// with color 0, after logging it as a warning.
			CS_ChatRequest cs = new CS_ChatRequest();
			cs.channeltype = 1;
			cs.chatstring = str;
			cs.colorid = 0;
			Debug.LogWarning(str);
			Network.Send(cs);
		}
	}
}
