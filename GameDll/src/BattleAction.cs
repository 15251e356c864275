/*
 * Runs battle skill scripts one command at a time and keeps the shared state they use.
 * PrepairSkill reads a script file once into m_ListCommand and preloads its effects and audio.
 * Prepair resets a ReplaySkill and the selection; after that, ProcessAction is called repeatedly,
 * returning TimeLimit until the next command is due, Sucess after running one command and End when
 * the lines run out. The selection and m_bLayered are static, one set for all casts. SetSpeed
 * pushes the speed to fighters, effects and audio, and Clear removes played effects, audio and
 * loaded scripts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Message.Data.AI;

/// <summary>
/// Plays the spell scripts (config/spell/&lt;name&gt;.txt) of battle skills, one command per
/// ProcessAction call, like SkillPreview does for a single preview: fighters are selected
/// ("select,attacker|team|target|maintarget|none"), animated, hit by effects, damage images and
/// camera moves, and "hurt" shows the hurts the replay computed for the selected targets. Script
/// time is battle time, so the battle speed (m_fSpeed) speeds the scripts up too.
/// </summary>
static class BattleAction
{
    /// <summary>
    /// Sucess: one command ran and the caller may go on; End: the script is finished; TimeLimit:
    /// nothing ran because the next command is not yet due.
    /// </summary>
    internal enum ActionResult
    {
        Sucess,
        End,
        TimeLimit,
    }

    /// <summary>
    /// The command lines of one spell script, loaded once and shared by every cast.
    /// </summary>
    internal class ActionCommand
    {
        internal string m_strName;
        internal List<string> m_CommandLine = new List<string>();
    }

    /// <summary>
    /// Applied to fighters' renders, battle effects and audio by SetSpeed, and to each attacker in
    /// Prepair.
    /// </summary>
    internal static float m_fSpeed = 1.0f;
    /// <summary>
    /// True while a skill with a mask layer (an anger skill) plays; damage images then go to the
    /// layer above the mask.
    /// </summary>
    internal static bool m_bLayered = false;
    /// <summary>
    /// Above 0 each command is logged as it runs.
    /// </summary>
    internal static int m_nDebug = 0;

    /// <summary>
    /// Loaded scripts by name. An entry is added before its file is opened, so a missing file stays
    /// cached as an empty script and is not read or logged again until Clear.
    /// </summary>
    static Dictionary<string, ActionCommand> m_ListCommand = new Dictionary<string, ActionCommand>();
    /// <summary>
    /// Effects cached by PrepairSkill when the caller passes no list of its own; freed by Clear.
    /// </summary>
    static List<uint> m_ListCacheEffectID = new List<uint>();
    /// <summary>
    /// One audio instance per file name. "audio" commands look only here, and Clear destroys them
    /// all.
    /// </summary>
    static List<IRenderInstance> m_ListAudio = new List<IRenderInstance>();
    /// <summary>
    /// Ids of effects started by script commands, kept so Clear can remove any still playing.
    /// </summary>
    static List<uint> m_ListActionEffect = new List<uint>();
    /// <summary>
    /// The fighters the current command acts on. It is replaced by each "select" command and
    /// emptied by Prepair and at End.
    /// </summary>
    static List<AIFightObject> m_ListSelect = new List<AIFightObject>();

    internal static void Clear()
    {
        // Effects are removed before the lists are emptied. Loaded scripts go as well, so each
        // script is read from file again on next use.
        for (int i = m_ListActionEffect.Count - 1; i >= 0; i--)
        {
            EffectManager.RemoveEffect(m_ListActionEffect[i]);
        }
        m_ListActionEffect.Clear();
        m_ListSelect.Clear();
        EffectManager.ClearCache(m_ListCacheEffectID);
        for (int i = m_ListAudio.Count - 1; i >= 0; i--)
        {
            m_ListAudio[i].Destroy();
        }
        m_ListAudio.Clear();
        m_ListCommand.Clear();
        m_bLayered = false;
    }

    /// <summary>
    /// Loads a spell script once and preloads the effects and audio it names, into the given
    /// lists or, when they are null, into BattleAction's own caches (freed by Clear).
    /// </summary>
    internal static void PrepairSkill(string strScript, List<uint> listCacheEffect, List<IRenderInstance> listAudio)
    {
        // Empty names and scripts already loaded are skipped, so each script is read at most once.
        if (strScript == null || strScript.Length == 0 || m_ListCommand.ContainsKey(strScript))
        {
            return;
        }
        if (listCacheEffect == null)
        {
            listCacheEffect = m_ListCacheEffectID;
        }
        if (listAudio == null)
        {
            listAudio = m_ListAudio;
        }

        ActionCommand command = new ActionCommand();
        command.m_strName = strScript;
        // Registered before the file is read, so a missing file leaves an empty script in the
        // cache.
        m_ListCommand.Add(strScript, command);

        StreamReader sr = GameFile.GetStreamReader("config/spell/" + strScript + ".txt");
        if (sr == null)
        {
            MainLoop.LogError("can not find spell script:" + strScript);
            return;
        }
        while (!sr.EndOfStream)
        {
            string str = sr.ReadLine();
            // Blank lines and lines starting with "//" are comments and are not stored.
            if (null == str || str.Length == 0 || str.StartsWith("//"))
            {
                continue;
            }
            command.m_CommandLine.Add(str);

            string[] strParams = str.Split(new char[] { ',' });
            // StartsWith also matches "effectteam1" and "effectteam2". Every later field is parsed
            // as an effect id, and fields that are not numbers parse to 0 and are skipped.
            if (strParams[0].StartsWith("effect"))
            {
                for (int i = 1; i < strParams.Length; i++)
                {
                    uint uEffectID = 0;
                    uint.TryParse(strParams[i], out uEffectID);
                    if (uEffectID != 0)
                    {
                        EffectManager.CacheEffect(uEffectID, listCacheEffect);
                    }
                }
            }
            else if (strParams[0].StartsWith("audio") && strParams.Length > 1 && GetAudio(listAudio, strParams[1]) == null)
            {
                // One instance per file name. "audionospeed" lines also match "audio" here, and a
                // file already in the list is not loaded twice.
                listAudio.Add(ResourceManager.CreateInstance(strParams[1], ResourceManager.EParentType.RenderRoot, false, false, true));
            }
        }
        sr.Close();
    }

    /// <summary>
    /// Matches on the instance owner's file name, searching from the end; returns null when no
    /// instance has that name.
    /// </summary>
    static IRenderInstance GetAudio(List<IRenderInstance> listAudio, string strFileName)
    {
        for (int i = listAudio.Count - 1; i >= 0; i--)
        {
            if (listAudio[i].GetOwner().GetFileName() == strFileName)
            {
                return listAudio[i];
            }
        }
        return null;
    }

    internal static ActionCommand GetActionCommand(string strScript)
    {
        ActionCommand command = null;
        // Loads on demand. For an empty name PrepairSkill adds nothing, so null comes back.
        if (!m_ListCommand.TryGetValue(strScript, out command))
        {
            PrepairSkill(strScript, null, null);
            m_ListCommand.TryGetValue(strScript, out command);
        }
        return command;
    }

    /// <summary>
    /// Gets a cast ready to play: its script is loaded and the selection starts empty.
    /// </summary>
    internal static void Prepair(AIReplayManager.ReplaySkill replay)
    {
        if (replay == null)
        {
            return;
        }
        // Clears the selection left by any earlier cast, and sets both start and next time to now,
        // so the first command runs on the first ProcessAction call.
        m_ListSelect.Clear();
        m_bLayered = replay.m_bMaskLayer;
        replay.m_nActionCommandIndex = 0;
        replay.m_fCommandStartTime = BattleManager.m_fBattleTime;
        replay.m_fCommandNextTime = BattleManager.m_fBattleTime;
        if (replay.m_Attacker != null && replay.m_Attacker.m_Object != null)
        {
            replay.m_Attacker.m_Object.m_ObjectRender.SetSpeed(m_fSpeed);
        }
    }

    /// <summary>
    /// The speeds the player may choose: x1 always, x1.5 from level 2, x1.8 from level 8 or VIP 3.
    /// </summary>
    internal static int GetMaxSpeedLevel()
    {
        // Returns an index into BattleBottom.BattleSpeed: level 9 gives 2, level 5 with VIP 3
        // gives 2, level 5 with VIP 0 gives 1, and level 1 gives 0.
        if (RoleInfo.m_uLevel >= 8 || RoleInfo.m_uVipLevel >= 3)
        {
            return 2;
        }
        if (RoleInfo.m_uLevel >= 2)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Sets the battle speed, at most fMaxSpeed. float.MaxValue as the speed stands for the
    /// player's own choice (ConfigManager.m_UserData.m_nBattleSpeed, within GetMaxSpeedLevel).
    /// </summary>
    internal static void SetSpeed(float fSpeed, float fMaxSpeed)
    {
        if (fSpeed == float.MaxValue)
        {
            // Example: a saved choice of 2 at level 5 with VIP 0 gives min(2, 1) = 1, so
            // BattleSpeed[1]. The clamp keeps a negative saved value inside the array.
            int nLevel = Mathf.Min(ConfigManager.m_UserData.m_nBattleSpeed, GetMaxSpeedLevel());
            fSpeed = BattleBottom.BattleSpeed[Mathf.Clamp(nLevel, 0, BattleBottom.BattleSpeed.Length - 1)];
        }
        m_fSpeed = Mathf.Min(fSpeed, fMaxSpeed);

        // Every existing fighter's render, the battle effects and audio all take the final speed,
        // after the fMaxSpeed cap.
        for (int i = 0; i < AIManager.m_AllObject.Length; i++)
        {
            AIFightObject obj = AIManager.m_AllObject[i];
            if (obj != null && obj.m_Object != null)
            {
                obj.m_Object.m_ObjectRender.SetSpeed(m_fSpeed);
            }
        }
        EffectManager.SetBattleEffectSpeed(m_fSpeed);
        AudioManager.SetSpeed(m_fSpeed);
    }

    /// <summary>
    /// Shows the hurts not yet shown, of the selected targets only when bSelectedOnly.
    /// </summary>
    static void ApplyHurt(AIReplayManager.ReplaySkill replay, bool bSelectedOnly, bool bFly)
    {
        for (int i = 0; i < replay.m_ListHurt.Count; i++)
        {
            AIReplayManager.SkillHurt hurt = replay.m_ListHurt[i];
            // m_bApply makes each hurt display once, whether through a "hurt" command or the
            // catch-up at End.
            if (hurt.m_bApply || (bSelectedOnly && !m_ListSelect.Contains(hurt.m_Target)))
            {
                continue;
            }
            hurt.m_bApply = true;
            AIResult.ApplySkillDisplay(hurt.m_Attacker, hurt.m_Target, hurt.m_Skill,
                hurt.m_Result, hurt.m_nValue, hurt.m_DamageType, bFly, false, true, false);
        }
    }

    static void Select(AIReplayManager.ReplaySkill replay, string strWho)
    {
        switch (strWho)
        {
            case "attacker":
                // Each case adds a fighter only when it is not null and not already selected;
                // unknown names such as "none" select nothing.
                if (replay.m_Attacker != null && !m_ListSelect.Contains(replay.m_Attacker))
                {
                    m_ListSelect.Add(replay.m_Attacker);
                }
                break;
            case "team":
                if (replay.m_TeamAttacker1 != null && !m_ListSelect.Contains(replay.m_TeamAttacker1))
                {
                    m_ListSelect.Add(replay.m_TeamAttacker1);
                }
                if (replay.m_TeamAttacker2 != null && !m_ListSelect.Contains(replay.m_TeamAttacker2))
                {
                    m_ListSelect.Add(replay.m_TeamAttacker2);
                }
                break;
            case "maintarget":
                if (replay.m_MainTarget != null && !m_ListSelect.Contains(replay.m_MainTarget))
                {
                    m_ListSelect.Add(replay.m_MainTarget);
                }
                break;
            case "target":
                // "target" selects every fighter the cast hurts, in the order of its hurt list.
                for (int i = 0; i < replay.m_ListHurt.Count; i++)
                {
                    AIFightObject target = replay.m_ListHurt[i].m_Target;
                    if (target != null && !m_ListSelect.Contains(target))
                    {
                        m_ListSelect.Add(target);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the next command of the cast. TimeLimit: wait for a later frame; End: the script is
    /// over and every hurt has been shown.
    /// </summary>
    internal static ActionResult ProcessAction(AIReplayManager.ReplaySkill replay)
    {
        // fDiff is how late this command is, so effects and animations can catch up.
        float fDiff = BattleManager.m_fBattleTime - replay.m_fCommandNextTime;
        // Still early: nothing runs and the command index stays put, so the same command is tried
        // again on a later call.
        if (fDiff < 0)
        {
            return ActionResult.TimeLimit;
        }

        List<string> listCommand = replay.m_ActionCommand != null ? replay.m_ActionCommand.m_CommandLine : null;
        if (listCommand == null || replay.m_nActionCommandIndex >= listCommand.Count)
        {
            // At the end, hurts not yet shown are displayed for all targets, selected or not,
            // without knock-back.
            ApplyHurt(replay, false, false);
            m_ListSelect.Clear();
            m_bLayered = false;
            return ActionResult.End;
        }

        string str = listCommand[replay.m_nActionCommandIndex];
        // The index moves forward before the command runs, so a command is never run twice, even
        // one that fails to parse.
        replay.m_nActionCommandIndex++;
        if (m_nDebug > 0)
        {
            MainLoop.Log("battle action:" + str);
        }

        string[] strParams = str.Split(new char[] { ',' });
        switch (strParams[0])
        {
            case "select":
                // A "select" line replaces the selection; its fields are applied in order through
                // Select.
                m_ListSelect.Clear();
                for (int i = 1; i < strParams.Length; i++)
                {
                    Select(replay, strParams[i]);
                }
                break;
            case "anim":
                {
                    // Needs an animation name; the optional third field is a stop time in seconds,
                    // and 0 lets the animation run its full length.
                    if (strParams.Length < 2)
                    {
                        break;
                    }
                    float fAnimStop = 0;
                    if (strParams.Length > 2)
                    {
                        float.TryParse(strParams[2], out fAnimStop);
                    }
                    for (int i = m_ListSelect.Count - 1; i >= 0; i--)
                    {
                        if (m_ListSelect[i].m_Object == null)
                        {
                            continue;
                        }
                        // Each selected fighter is switched to an ActionAttack, which gets fDiff
                        // so the animation starts as far in as the command is late.
                        ActionAttack aa = m_ListSelect[i].m_Object.SetAction<ActionAttack>();
                        if (aa != null)
                        {
                            aa.SetAnim(strParams[1], fAnimStop, fDiff);
                        }
                    }
                }
                break;
            case "effect":
            case "effectteam1":
            case "effectteam2":
                {
                    // "effect" binds to the attacker. The team variants bind to that team attacker
                    // when there is one, otherwise to the attacker. Each effect is then played
                    // from the bound fighter toward every selected fighter.
                    AIFightObject bind = replay.m_Attacker;
                    if (strParams[0] == "effectteam1" && replay.m_TeamAttacker1 != null)
                    {
                        bind = replay.m_TeamAttacker1;
                    }
                    else if (strParams[0] == "effectteam2" && replay.m_TeamAttacker2 != null)
                    {
                        bind = replay.m_TeamAttacker2;
                    }
                    if (bind == null || bind.m_Object == null)
                    {
                        break;
                    }
                    for (int i = 1; i < strParams.Length; i++)
                    {
                        uint uEffectID = 0;
                        uint.TryParse(strParams[i], out uEffectID);
                        if (uEffectID == 0)
                        {
                            continue;
                        }
                        for (int j = m_ListSelect.Count - 1; j >= 0; j--)
                        {
                            SceneObject so = m_ListSelect[j].m_Object;
                            if (so == null)
                            {
                                continue;
                            }
                            uint uID = EffectManager.PlayEffect(uEffectID, bind.m_Object.m_Position, so.m_Position, bind.m_Object.m_ObjectID, so.m_ObjectID, 0, m_fSpeed, fDiff, true);
                            // Ids are kept so Clear can remove effects still playing.
                            m_ListActionEffect.Add(uID);
                        }
                    }
                }
                break;
            case "hurt":
                // "hurt,fly" knocks the targets back.
                ApplyHurt(replay, true, strParams.Length > 1 && strParams[1] == "fly");
                break;
            case "wait":
                {
                    int iFrame = 0;
                    if (strParams.Length > 1)
                    {
                        int.TryParse(strParams[1], out iFrame);
                    }
                    // Only "wait" moves the next-command time; other commands leave it, so the
                    // line after them is due at once. The time counts from the script start, so
                    // "wait,30" then "wait,60" waits one more second, and a time already past does
                    // not wait at all.
                    if (iFrame > 0)
                    {
                        // 30 frames a second from the script start: "wait,60" means 2 s after the
                        // start.
                        replay.m_fCommandNextTime = replay.m_fCommandStartTime + iFrame * (1.0f / 30);
                    }
                }
                break;
            case "image":
                // The second field goes to every call, then the fields are taken in pairs (image,
                // number type) with a count of 1. "image,a,b,1,c,2" makes calls for b with 1 and
                // for c with 2, and a trailing unpaired field is dropped.
                for (int i = 2; i < strParams.Length - 1; i += 2)
                {
                    uint uNumberType = 0;
                    uint.TryParse(strParams[i + 1], out uNumberType);
                    DamageNumber.AddSkillImage(strParams[1], strParams[i], uNumberType, 1, fDiff);
                }
                break;
            case "image2":
                // Like "image" but in triples (image, number type, count): "image2,a,b,1,3" makes
                // one call for b with type 1 and count 3.
                for (int i = 2; i < strParams.Length - 2; i += 3)
                {
                    uint uNumberType = 0;
                    uint.TryParse(strParams[i + 1], out uNumberType);
                    uint uNumAdd = 0;
                    uint.TryParse(strParams[i + 2], out uNumAdd);
                    DamageNumber.AddSkillImage(strParams[1], strParams[i], uNumberType, uNumAdd, fDiff);
                }
                break;
            case "audio":
            case "audionospeed":
                if (strParams.Length > 1)
                {
                    IRenderInstance audio = GetAudio(m_ListAudio, strParams[1]);
                    if (audio != null)
                    {
                        // "audio" plays at the battle speed and "audionospeed" at normal speed.
                        // Only files preloaded into BattleAction's own list are found here.
                        AudioManager.Play(audio, strParams[0] == "audio" ? m_fSpeed : 1.0f);
                    }
                }
                break;
            case "uieffect":
                if (strParams.Length >= 6)
                {
                    uint uType = 0;
                    uint.TryParse(strParams[1], out uType);
                    float fPosX = 0;
                    float fPosY = 0;
                    float fToX = 0;
                    float fToY = 0;
                    float.TryParse(strParams[2], out fPosX);
                    float.TryParse(strParams[3], out fPosY);
                    float.TryParse(strParams[4], out fToX);
                    float.TryParse(strParams[5], out fToY);
                    // Both the start and end y get half the screen height added, so script y
                    // values are relative to that point.
                    UIEffectManager.AddEffect(uType, fPosX, fPosY + UIManager.m_fScreenHeight / 2, fToX, fToY + UIManager.m_fScreenHeight / 2, fDiff, true, false);
                }
                break;
            case "camera":
                // Runs only when the name is not a scene dummy and not "reset"; the animation is
                // placed at the attacker's position and rotation.
                if (strParams.Length > 1 && replay.m_Attacker != null && replay.m_Attacker.m_Object != null
                    && SceneManager.GetDummy(strParams[1]) == null && strParams[1] != "reset")
                {
                    CameraManager.SetAnimation(strParams[1], replay.m_Attacker.m_Object.m_Position, replay.m_Attacker.m_Object.m_qRotation, fDiff);
                }
                break;
            case "shake":
                // Needs exactly six fields: x, y, z of the shake point, a duration and a random
                // value; any other count is ignored.
                if (strParams.Length == 6)
                {
                    Vector3 vWorldPos = new Vector3();
                    float.TryParse(strParams[1], out vWorldPos.x);
                    float.TryParse(strParams[2], out vWorldPos.y);
                    float.TryParse(strParams[3], out vWorldPos.z);
                    float fTime = 0;
                    float.TryParse(strParams[4], out fTime);
                    uint uRandom = 0;
                    uint.TryParse(strParams[5], out uRandom);
                    CameraManager.Shake(vWorldPos, fTime, uRandom, fDiff);
                }
                break;
            case "fullscreen":
                // Fields: name, time and loop flag, where any nonzero loop value means looping.
                if (strParams.Length >= 4)
                {
                    uint uTime = 0;
                    uint.TryParse(strParams[2], out uTime);
                    uint uLoop = 0;
                    uint.TryParse(strParams[3], out uLoop);
                    DamageNumber.AddFullScreen(strParams[1], uTime, uLoop != 0, fDiff);
                }
                break;
            default:
                break;
        }
        // Every command, including unknown ones, counts as run.
        return ActionResult.Sucess;
    }
}
