/*
 * Plays scripted scenes from line-based text scripts under config/cg/, and hands scripts ending in
 * .xml to CGManager2. Init loads a script into a command queue and pre-creates the render and
 * audio instances the script names, then runs the commands due at time zero. It then registers
 * OnUpdate for every frame. Each frame, OnUpdate advances timed moves, rotations and delayed
 * animations, adds frame time to the scene clock, and lets ProcessStep run queued commands through
 * ProcessAction until one is not yet due or the queue is empty. All state is static and shared:
 * the queue, spawned objects, the current selections, delayed animations and the caches. Clear
 * tears it down and restores the scene, the UI and the battle fighters.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Static command player; only one scene can run at a time because every list and timer below is
/// shared.
/// </summary>
internal static class CGManager
{       
    /// <summary>
    /// A value holding ';' is split, and only the first two parts are cached; anything after the
    /// second ';' is ignored. Audio entries are not de-duplicated, unlike CacheRender, so the same
    /// file named twice is created twice.
    /// </summary>
    internal static void CacheAudio(string str)
    {
        // Example: "a.audio;b.audio" caches both, and the audio command later plays whichever name
        // it asks for by filename.
        if (str.Contains(";"))
        {
            string[] strs = str.Split(';');
            m_ListCacheAudio.Add((InstanceAudio)ResourceManager.CreateInstance(strs[0], ResourceManager.EParentType.CacheRoot, false, false, false, 0, false));
            m_ListCacheAudio.Add((InstanceAudio)ResourceManager.CreateInstance(strs[1], ResourceManager.EParentType.CacheRoot, false, false, false, 0, false));
        }
        else
            m_ListCacheAudio.Add((InstanceAudio)ResourceManager.CreateInstance(str, ResourceManager.EParentType.CacheRoot, false, false, false, 0, false));
    }

    /// <summary>
    /// Creates at most one cached instance per file name; the linear scan compares against each
    /// cached instance's owner file name.
    /// </summary>
    internal static void CacheRender(string str)
    {
        for (int i = m_ListCacheRender.Count - 1; i >= 0; i--)
        {
            // If the file is already cached, the call does nothing, so callers may request the
            // same model many times safely.
            if (m_ListCacheRender[i].GetOwner().m_strFileName == str)
                return;
        }

        // The instance is parented under the cache root; it is kept only so the asset stays loaded
        // until ClearCache destroys it.
        IRenderInstance render = ResourceManager.CreateInstance(str, ResourceManager.EParentType.CacheRoot, false, false, false, 0, false);
        m_ListCacheRender.Add(render);
    }

    /// <summary>
    /// Pre-loads the models a script will spawn without starting it, for example before a loading
    /// screen. It calls Clear first, so any scene that is playing is stopped and the previous cache
    /// is destroyed.
    /// </summary>
    internal static void CacheCG(string strFileName)
    {
        Clear();

        if (strFileName.EndsWith(".xml"))
        {
            // XML scripts are cached entirely by CGManager2.
            CGManager2.CacheCG(strFileName);
        }
        else
        {
            // A bare name such as "n001" becomes "n001.txt", the same rule Init applies.
            if (!strFileName.EndsWith(".txt"))
                strFileName += ".txt";

            StreamReader reader = GameFile.GetStreamReader("config/cg/" + strFileName);
            if (reader == null)
                return;

            while (!reader.EndOfStream)
            {
                string str = reader.ReadLine();
                // Blank lines and lines starting with "//" are script comments and are skipped.
                if (str == null || str.Length == 0 || str.StartsWith("//"))
                    continue;

                // Only render lines are pre-cached here; audio lines are left to InitTxt when the
                // scene actually starts.
                if (str.StartsWith("render"))
                {
                    string[] cmds = str.Split(',');
                    // A model field of "-1" or "0" stands for the player's own battle model,
                    // looked up through RoleInfo.m_uRenderID.
                    if (cmds[3] == "-1" || cmds[3] == "0")
                    {
                        RenderConfig.Render config = RenderConfig.GetConfig(RoleInfo.m_uRenderID);
                        if (config != null)
                        {
                            CacheRender(config.m_strBattleFileName);
                            // A skin is cached only for .bone skeleton models, because only
                            // skeletons take a separate skin file.
                            if (config.m_strBattleFileName.EndsWith(".bone") && config.m_strSkin != null && config.m_strSkin.Length > 0)
                            {
                                CacheRender(config.m_strSkin);
                            }
                        }
                    }
                    else
                    {
                        CacheRender(cmds[3]);
                        // A fifth field is the skin for a .bone model, for example
                        // "render,hero,spot1,x.bone,x_skin".
                        if (cmds.Length == 5 && cmds[3].EndsWith(".bone"))
                        {
                            CacheRender(cmds[4]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pre-loads battle models for every fighter and every QiLing entry in every batch of the
    /// battle data, so later waves are covered as well as the first.
    /// </summary>
    internal static void CacheFighter(StBattleInfo data)
    {
        // Each batch holds its own fighter list and QiLing list, and both are walked per batch.
        for (int i = 0; i < data.batchData.Count; i++) //团战第二波也存在
        {
            int iFighterCount = data.batchData[i].fighterData.Count;
            for (int iFighter = 0; iFighter < iFighterCount; ++iFighter)
            {
                StOneFighterData stOneFighterData = data.batchData[i].fighterData[iFighter];
                RenderConfig.Render config = RenderConfig.GetConfig(stOneFighterData.rendID);
                if (config != null)
                {
                    CacheRender(config.m_strBattleFileName);
                    // Skin files are cached only when the battle file is a .bone skeleton and a
                    // non-empty skin is set.
                    if (config.m_strSkin != null && config.m_strSkin.Length > 0 && config.m_strBattleFileName.EndsWith(".bone"))
                    {
                        CacheRender(config.m_strSkin);
                    }
                }
            }

            //qiling
            A_StQLInfo qlData = data.batchData[i].qlData;
            // The variable is reused for the QiLing count of the same batch.
            iFighterCount = qlData.qldata.Count;
            for (int iFighter = 0; iFighter < iFighterCount; ++iFighter)
            {
                StOneQLFighterData stOneFighterData = qlData.qldata[iFighter];
                QiLing.Config qlData1 = QiLing.GetQiLing(stOneFighterData.qlid);
                if (qlData1 != null)
                {
                    // A QiLing config without a render entry contributes nothing to the cache.
                    if (qlData1.m_Render != null)
                    {
                        CacheRender(qlData1.m_Render.m_strBattleFileName);
                        if (qlData1.m_Render.m_strSkin != null && qlData1.m_Render.m_strSkin.Length > 0 && qlData1.m_Render.m_strBattleFileName.EndsWith(".bone"))
                        {
                            CacheRender(qlData1.m_Render.m_strSkin);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every cached render and audio instance, then empties both lists. Clear calls this
    /// even when no scene is playing.
    /// </summary>
    internal static void ClearCache()
    {
        for (int i = m_ListCacheRender.Count - 1; i >= 0; i--)
        {
            m_ListCacheRender[i].Destroy();
        }
        for (int i = m_ListCacheAudio.Count - 1; i >= 0; i--)
        {
            m_ListCacheAudio[i].Destroy();
        }

        m_ListCacheRender.Clear();
        m_ListCacheAudio.Clear();
    }

    /// <summary>
    /// Queue of script lines still to run; ProcessAction always takes index 0, so lines run in file
    /// order.
    /// </summary>
    static List<string> m_ListCommand = new List<string>();
    /// <summary>
    /// Cached render instances, de-duplicated by file name in CacheRender.
    /// </summary>
    internal static List<IRenderInstance> m_ListCacheRender = new List<IRenderInstance>();
    /// <summary>
    /// Cached audio instances; the audio command plays from this list only.
    /// </summary>
    internal static List<InstanceAudio> m_ListCacheAudio = new List<InstanceAudio>();

    /// <summary>
    /// An object spawned by a render command, addressed in scripts by m_strName. Move and rotate
    /// timers are in GameRoot.m_fTimeSinceGameStart seconds, and an end time of 0 means no
    /// interpolation is active.
    /// </summary>
    internal class RenderObject
    {
        internal string m_strName;
        /// <summary>
        /// The position at the moment a timed move began, and the dummy position it ends at.
        /// </summary>
        internal Vector3 m_vMoveStart;
        internal Vector3 m_vMoveEnd;
        internal float m_fMoveStartTime;
        internal float m_fMoveEndTime;

        internal float m_fRotateStartTime;
        internal float m_fRotateEndTime;
        /// <summary>
        /// Yaw angles in degrees; only the Y euler angle is interpolated.
        /// </summary>
        internal float m_fRotateStart;
        internal float m_fRotateEnd;

        internal IRenderInstance m_Instance;
        /// <summary>
        /// A shadow prefab attached to skinned skeleton models; it is destroyed together with the
        /// instance.
        /// </summary>
        internal IRenderInstance m_Shadow;
    }
    /// <summary>
    /// Every object spawned by the current script, searched by name for select.
    /// </summary>
    static List<RenderObject> m_ListRenderObject = new List<RenderObject>();
    /// <summary>
    /// Objects acted on by anim, animauto, move, rotate, destroy and "show,select".
    /// </summary>
    static List<RenderObject> m_ListSelect = new List<RenderObject>();  //当前被选择的

    /// <summary>
    /// Battle fighters chosen by selectfighter, selectfighterbyrender or createfighter, and acted
    /// on by the *fighter commands.
    /// </summary>
    static List<AIFightObject> m_ListFighter = new List<AIFightObject>();

    /// <summary>
    /// A queued animation that OnUpdate starts once m_fTime passes. It targets either a spawned
    /// object or a fighter slot; m_nFightObjectIndex is -1 when there is no fighter.
    /// </summary>
    internal class AnimAuto
    {
        internal RenderObject m_RenderObject;
        internal int m_nFightObjectIndex;
        internal string m_strAnim;
        internal float m_fTime;
    }
    static List<AnimAuto> m_ListAnimAuto = new List<AnimAuto>();

    /// <summary>
    /// Set by "mask,1". While false, each talk command makes the CGTalk panel mask fully
    /// transparent.
    /// </summary>
    static bool m_bCGMask = false;

    /// <summary>
    /// Scene clock in seconds, advanced only while no CGTalk window is open.
    /// </summary>
    static float m_fCGTime = 0;
    /// <summary>
    /// Absolute scene-clock time before which the next queued command may not run; the wait command
    /// sets it.
    /// </summary>
    static float m_fNextCommandTime = 0;

    internal static bool m_bPlaying = false;

    /// <summary>
    /// True when the current script is XML and is driven by CGManager2 instead of this class.
    /// </summary>
    internal static bool m_bCG2 = false;

    /// <summary>
    /// Debug stepping: 0 runs normally, 1 holds the queue, and 2 runs exactly one command and then
    /// drops back to 1.
    /// </summary>
    internal static int m_nDebug = 0;
    internal static string m_strCGName = "";
    /// <summary>
    /// When true at Clear, it turns on UIObjectRender.m_bCoverBlack and is reset.
    /// </summary>
    internal static bool m_bBlackEnd = false;

    /// <summary>
    /// Reads a text script into m_ListCommand and pre-caches the models and sounds it names. It
    /// returns false when the file cannot be opened, which makes Init abort before anything starts.
    /// </summary>
    static bool InitTxt(string strFileName)
    {
        StreamReader reader = GameFile.GetStreamReader("config/cg/" + strFileName);
        if (reader == null)
            return false;

        if (strFileName == "n000_1.txt")
        {
            // Loading this specific script also posts a JUQING_SHOW event.
            PostInfo.Post(PostInfo.EPostType.JUQING_SHOW);
        }

        while (!reader.EndOfStream)
        {
            string str = reader.ReadLine();
            if (str == null || str.Length == 0 || str.StartsWith("//"))
                continue;

            // Every non-comment line is queued whatever its keyword; unknown keywords are only
            // reported later by ProcessAction.
            m_ListCommand.Add(str);

            if (str.StartsWith("render"))
            {
                string[] cmds = str.Split(',');
                if (cmds[3] == "-1" || cmds[3] == "0")
                {
                    RenderConfig.Render config = RenderConfig.GetConfig(RoleInfo.m_uRenderID);
                    if (config != null)
                    {
                        CacheRender(config.m_strBattleFileName);
                        if (config.m_strBattleFileName.EndsWith(".bone") && config.m_strSkin != null && config.m_strSkin.Length > 0)
                        {
                            CacheRender(config.m_strSkin);
                        }
                    }
                }
                else
                {
                    CacheRender(cmds[3]);
                    if (cmds.Length == 5 && cmds[3].EndsWith(".bone"))
                    {
                        CacheRender(cmds[4]);
                    }
                }
            }
            if (str.StartsWith("audio"))
            {
                string[] cmds = str.Split(',');
                string strAudio = cmds[1];
                // A third field is an alternative sound used when RoleInfo.m_uSex is 0, so each
                // player hears only one of the two variants. The same rule appears in the audio
                // command.
                if (cmds.Length == 3 && RoleInfo.m_uSex == 0)
                {
                    strAudio = cmds[2];
                }
                // Only names ending in ".audio" are cached, and the audio command plays only
                // cached sounds, so other names stay silent.
                if (strAudio.EndsWith(".audio"))
                {
                    CacheAudio(strAudio);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Starts a scene. It resets the clock, loads the script, hides the battle fighters, runs the
    /// commands due at time zero and hooks the per-frame update. bSkipEnable is not read here.
    /// </summary>
    internal static void Init(string strFileName, bool bSkipEnable = true)
    {
        // A name without .xml or .txt gets ".txt" appended, so "n000_1" loads "n000_1.txt".
        if (!strFileName.EndsWith(".xml") && !strFileName.EndsWith(".txt"))
            strFileName += ".txt";

        MainLoop.Log("cg:" + strFileName);

        // A scene already playing is torn down first, which also destroys its cache.
        if (m_bPlaying)
            Clear();

        GameUIManager.Clear(null);
        m_fCGTime = 0;
        m_fNextCommandTime = 0;
        m_strCGName = strFileName;
        // The file extension alone picks the script engine for the whole scene.
        m_bCG2 = strFileName.EndsWith(".xml");
        m_bBlackEnd = false;

        if (!m_bCG2)
        {
            // On a load failure Init returns before m_bPlaying is set and before any update
            // handler is registered, so nothing plays.
            if (!InitTxt(strFileName))
                return;
        }
        else
        {
            if (!CGManager2.Init(strFileName))
                return;
        }

        
        m_bPlaying = true;
        m_bCGMask = false;
        IGameUI<CGSkip>.Instance(true).ShowBlackSide();

        // During a battle all 12 fighter slots are hidden, have their buff effects cleared and run
        // at speed 1. Clear later restores effects and battle speed.
        if (BattleManager.IsBattleing())
        {
            for (int i = 0; i < 12; i++)
            {
                AIFightObject AI = AIManager.m_FightObject[i];
                AI.ClearBuffEffect();
                if (AI.m_Object != null)
                    AI.m_Object.m_ObjectRender.SetSpeed(1);

                AI.SetVisible(false);
            }
        }

        if (!m_bCG2)
        {
            // Commands due at time zero run immediately, before the first frame update.
            ProcessStep();
            EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
        }
        else
        {
            CGManager2.ProcessStep(0);
            EventManager.RegisterEvent(EventManager.EventType.Update, CGManager2.OnUpdate);
        }
    }

    /// <summary>
    /// Ends the scene and restores the game: it destroys spawned objects and cached assets, shows
    /// scene objects and the main UI, closes the scene windows, unhooks both update handlers,
    /// re-shows selected fighters and may stop the battle.
    /// </summary>
    internal static void Clear()
    {
        // The cache is destroyed on every call, even when nothing is playing, which is why CacheCG
        // must run after any Clear.
        ClearCache();

        if (!m_bPlaying)
            return;

        if (m_bBlackEnd)
        {
            m_bBlackEnd = false;
            UIObjectRender.m_bCoverBlack = true;
        }

        // CGManager2's end-battle flag is read before CGManager2.Clear runs.
        bool bEndBattle = CGManager2.m_bEndBattle;
        m_bPlaying = false;

        CGManager2.Clear();
        // Any "endbattle" line still left in the queue also stops the battle, so cutting a scene
        // short still ends the battle it would have ended.
        for (int i = m_ListCommand.Count - 1; i >= 0; i--)
        {
            if (m_ListCommand[i] == "endbattle")
            {
                bEndBattle = true;
                break;
            }
        }
        m_ListCommand.Clear();
        m_ListAnimAuto.Clear();

        for (int i = SceneManager.m_Scene.m_SceneObject.Count - 1; i >= 0; i--)
        {
            SceneManager.m_Scene.m_SceneObject[i].SetVisible(true);
        }
        UIObjectRender.m_bRenderGUI = true;

        for (int i = m_ListRenderObject.Count - 1; i >= 0; i--)
        {
            if (m_ListRenderObject[i].m_Shadow != null)
            {
                m_ListRenderObject[i].m_Shadow.Destroy();
            }
            m_ListRenderObject[i].m_Instance.Destroy();
        }
        m_ListRenderObject.Clear();
        m_ListSelect.Clear();

        // Only in the GuideFight case above the map ID threshold is the CGSkip window kept, with
        // its black side bars hidden.
        if (SceneManager.CurrentMap() < 1000 || BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight) // 1000 为新手副本ID
            IGameUI<CGSkip>.Close(false);
        else
            IGameUI<CGSkip>.Instance(true).HideBlackSide();

        IGameUI<CGTalk>.Close(false);
        IGameUI<CGSubTitle>.Close(false);

        SceneManager.ResetMusic();
        GameUIManager.ShowMainUI();
        m_strCGName = "";
        // Both handlers are unregistered because which one was registered depends on m_bCG2.
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
        EventManager.UnregisterEvent(EventManager.EventType.Update, CGManager2.OnUpdate);

        if (BattleManager.IsBattleing())
        {
            // This shows the fighters that the CG last selected again.
            for (int i = m_ListFighter.Count - 1; i >= 0; i--)
            {
                AIFightObject fightObj = m_ListFighter[i];
                fightObj.SetVisible(true);
            }

            // Buff effects and the battle animation speed from BattleAction.m_fSpeed are restored
            // on every occupied slot, undoing what Init did.
            for (int i = 0; i < 12; i++)
            {
                if (AIManager.m_FightObject[i] != null)
                {
                    AIManager.m_FightObject[i].UpdateBuffEffect();
                    if (AIManager.m_FightObject[i].m_Object != null)
                    {
                        AIManager.m_FightObject[i].m_Object.m_ObjectRender.SetSpeed(BattleAction.m_fSpeed);
                    }
                }
            }
        }
        m_ListFighter.Clear();

        // The battle is stopped last, after all scene state has been reset.
        if (bEndBattle)
            BattleManager.Stop();
    }

    /// <summary>
    /// Per-frame driver. It interpolates timed moves and rotations, fires due delayed animations,
    /// and then advances the scene clock and runs due commands unless a CGTalk window is open.
    /// </summary>
    internal static void OnUpdate()
    {
        for (int i = m_ListRenderObject.Count - 1; i >= 0; i--)
        {
            RenderObject obj = m_ListRenderObject[i];
            if (obj.m_fMoveEndTime > 0)
            {
                // Linear progress between start and end time. Example: start 10, end 12, current
                // time 11 gives 0.5, halfway to the target dummy.
                float fRatio = (GameRoot.m_fTimeSinceGameStart - obj.m_fMoveStartTime) / (obj.m_fMoveEndTime - obj.m_fMoveStartTime);
                if (fRatio >= 1)
                {
                    fRatio = 1;
                    // Clamping to 1 and zeroing the end time stops the interpolation on the next
                    // frame, leaving the object exactly on its target.
                    obj.m_fMoveEndTime = 0;
                }
                Vector3 vPos = Vector3.Lerp(obj.m_vMoveStart, obj.m_vMoveEnd, fRatio);
                obj.m_Instance.SetRotation(vPos);
                obj.m_Instance.SetPosition(vPos);
            }
            if (obj.m_fRotateEndTime > 0)
            {
                float fRatio = (GameRoot.m_fTimeSinceGameStart - obj.m_fRotateStartTime) / (obj.m_fRotateEndTime - obj.m_fRotateStartTime);
                if (fRatio >= 1)
                {
                    fRatio = 1;
                    obj.m_fRotateEndTime = 0;
                }
                // Example: yaw 90 rotating to 0 over 2 seconds is at 45 after 1 second; the X and
                // Z angles are kept as they are.
                float fAngle = obj.m_fRotateStart + (obj.m_fRotateEnd - obj.m_fRotateStart) * fRatio;
                Vector3 euler = obj.m_Instance.GetRotation().eulerAngles;
                obj.m_Instance.SetRotation(Quaternion.Euler(euler.x, fAngle, euler.z));
            }
        }

        for (int i = m_ListAnimAuto.Count - 1; i >= 0; i--)
        {
            AnimAuto auto = m_ListAnimAuto[i];
            // Entries compare against game time, not scene time, so delayed animations still fire
            // while a talk window is open.
            if (auto.m_fTime < GameRoot.m_fTimeSinceGameStart)
            {
                // Removing while walking backwards keeps the remaining indices valid.
                m_ListAnimAuto.RemoveAt(i);
                if (auto.m_RenderObject != null)
                    auto.m_RenderObject.m_Instance.PlayAnim(auto.m_strAnim, 0.3f, 0, false);
                if (auto.m_nFightObjectIndex != -1)
                {
                    AIFightObject FightObject = AIManager.m_FightObject[auto.m_nFightObjectIndex];
                    if (FightObject != null && FightObject.m_Object != null)
                    {
                        // Fighters are switched to an attack action so the named animation can be
                        // played on them.
                        ActionAttack action = FightObject.m_Object.SetAction<ActionAttack>();
                        if (action != null)
                        {
                            action.SetAnim(auto.m_strAnim, -1, 0);
                        }
                    }
                }
            }
        }

        // An open talk window freezes the scene clock, so the command that opened it holds the
        // script until the window goes away.
        if (IGameUI<CGTalk>.Instance(false) != null)
            return;

        m_fCGTime += GameRoot.m_fTimeSinceLastFrame;

        ProcessStep();
    }

    /// <summary>
    /// Runs commands back to back until one is not yet due or the queue is empty; all commands due
    /// at the same time run in one frame.
    /// </summary>
    private static void ProcessStep()
    {
        bool bOver = true;
        while (bOver)
        {
            switch(ProcessAction())
            {
                case CGResult.Sucess:
                    break;
                case CGResult.End:
                    // An empty queue ends the scene through Clear.
                    Clear();
                    bOver = false;
                    break;
                case CGResult.TimeLimit:
                    bOver = false;
                    break;
            }
        }
    }

    internal enum CGResult
    {
        Sucess,
        TimeLimit,
        End,
    }

    /// <summary>
    /// Runs the first queued command if the scene clock has reached m_fNextCommandTime. fDelTime is
    /// how late it runs and is passed to time-based calls so they start as if on schedule.
    /// </summary>
    internal static CGResult ProcessAction()
    {
        float fDelTime = m_fCGTime - m_fNextCommandTime;
        // Example: clock 1.2 with the next command due at 1.0 gives fDelTime 0.2; a clock of 0.8
        // returns TimeLimit and waits.
        if (fDelTime < 0)
            return CGResult.TimeLimit;

        // Queue exhaustion is reported only once the command is due, so a trailing wait still
        // delays the end.
        if (m_ListCommand.Count == 0)
            return CGResult.End;

        string str = m_ListCommand[0];
        if (ConfigManager.m_UserData.m_bDebugEnable)
            MainLoop.Log(str);
        // In step mode the clock jumps to the due time, so the stepped command runs with no
        // lateness.
        if (m_nDebug > 0)
        {
            if (m_nDebug == 1)
                return CGResult.TimeLimit;
            else if (m_nDebug == 2)
            {
                m_nDebug = 1;
                m_fCGTime = m_fNextCommandTime;
                fDelTime = 0;

                MainLoop.Log("cgcommand: " + str);
            }
        }

        // The command is dequeued before it runs, so an invalid command is consumed and logged
        // rather than retried.
        m_ListCommand.RemoveAt(0);

        // Fields are comma-separated, so no field, including talk text, can contain a comma.
        string[] cmds = str.Split(',');
        switch (cmds[0])
        {
            // "select,nameA,nameB" replaces the selection with every spawned object of those
            // names; objects sharing a name are all selected.
            case "select":
                {
                    m_ListSelect.Clear();
                    for (int j = 1; j < cmds.Length; j++)
                    {
                        for (int i = m_ListRenderObject.Count - 1; i >= 0; i--)
                        {
                            if (m_ListRenderObject[i].m_strName == cmds[j])
                                m_ListSelect.Add(m_ListRenderObject[i]);
                        }
                    }
                }
                break;
            case "anim":
                {
                    // -1 is passed as the duration argument; only the animation name and the
                    // lateness vary.
                    float fLast = -1;
                    string strAnim = cmds[1];
                    // A third field replaces the animation when RoleInfo.m_uSex is 0.
                    if (cmds.Length == 3)
                        if (RoleInfo.m_uSex == 0)
                            strAnim = cmds[2];

                    for (int i = m_ListSelect.Count - 1; i >= 0; i--)
                    {
                        RenderObject obj = m_ListSelect[i];
                        obj.m_Instance.PlayAnim(strAnim, fLast, fDelTime, false);
                    }
                }
                break;
            // Arguments are delay,anim pairs, and the delays add up. Example:
            // "animauto,1,idle,2,run" plays idle 1 second from now and run 3 seconds from now on
            // every selected object.
            case "animauto":
                {
                    float fNext = 0;
                    float fNextTime = 0;
                    // The loop reads cmds[j + 1], so the pairs must be complete.
                    for (int j = 1; j < cmds.Length; j += 2)
                    {
                        float.TryParse(cmds[j], out fNext);
                        string strAnim = cmds[j + 1];
                        int nSelectCount = m_ListSelect.Count;
                        fNextTime += fNext;
                        for (int i = 0; i < nSelectCount; i++)
                        {
                            RenderObject obj = m_ListSelect[i];
                            AnimAuto auto = new AnimAuto();
                            auto.m_fTime = GameRoot.m_fTimeSinceGameStart + fNextTime;
                            auto.m_strAnim = strAnim;
                            auto.m_RenderObject = obj;
                            auto.m_nFightObjectIndex = -1;
                            m_ListAnimAuto.Add(auto);
                        }
                    }
                }
                break;
            // "move,dummy[,seconds]" teleports the selection to the dummy's position, rotation and
            // scale, or glides it to the dummy's position over the given seconds.
            case "move":
                {
                    SceneManager.Dummy Dummy = SceneManager.GetDummy(cmds[1]);
                    if (Dummy != null)
                    {
                        float fMoveTime = 0;
                        if (cmds.Length > 2)
                            float.TryParse(cmds[2], out fMoveTime);

                        for (int i = m_ListSelect.Count - 1; i >= 0; i--)
                        {
                            RenderObject obj = m_ListSelect[i];
                            if (fMoveTime > 0)
                            {
                                obj.m_vMoveStart = obj.m_Instance.GetPosition();
                                obj.m_vMoveEnd = Dummy.m_vPos;
                                // The start time is moved back by the lateness, so a late command
                                // still finishes on schedule.
                                obj.m_fMoveStartTime = GameRoot.m_fTimeSinceGameStart - fDelTime;
                                obj.m_fMoveEndTime = obj.m_fMoveStartTime + fMoveTime;
                            }
                            else
                            {
                                obj.m_Instance.SetPosition(Dummy.m_vPos);
                                obj.m_Instance.SetRotation(Dummy.m_qRot);
                                obj.m_Instance.SetScale(Dummy.m_vScale);
                            }
                        }
                    }
                }
                break;
            // "rotate,angle[,seconds]" turns the selection about Y, either at once or interpolated
            // by OnUpdate.
            case "rotate":
                {
                    float fAngle = 0;
                    float fRotateTime = 0;
                    float.TryParse(cmds[1], out fAngle);
                    if (cmds.Length > 2)
                        float.TryParse(cmds[2], out fRotateTime);

                    for (int i = m_ListSelect.Count - 1; i >= 0; i--)
                    {
                        RenderObject obj = m_ListSelect[i];
                        Vector3 euler = obj.m_Instance.GetRotation().eulerAngles;
                        if (fRotateTime > 0)
                        {
                            obj.m_fRotateStart = euler.y;
                            // The timed branch sets the target yaw to the current yaw minus the
                            // angle, while the instant branch below adds it.
                            obj.m_fRotateEnd = euler.y - fAngle;
                            obj.m_fRotateStartTime = GameRoot.m_fTimeSinceGameStart - fDelTime;
                            obj.m_fRotateEndTime = obj.m_fRotateStartTime + fRotateTime;
                        }
                        else
                        {
                            obj.m_Instance.SetRotation(Quaternion.Euler(euler.x, euler.y + fAngle, euler.z));
                        }
                    }
                }
                break;
            // Plays the first cached sound whose file name matches; a sound that was not cached at
            // load time does nothing.
            case "audio":
                {
                    string strAudio = cmds[1];
                    if (cmds.Length == 3)
                        if (RoleInfo.m_uSex == 0)
                            strAudio = cmds[2];

                    for (int i = m_ListCacheAudio.Count - 1; i >= 0; i--)
                    {
                        if (m_ListCacheAudio[i].GetOwner().m_strFileName == strAudio)
                        {
                            AudioManager.Play(m_ListCacheAudio[i], 1);
                            break;
                        }
                    }
                }
                break;
            // "music,name" switches music, and a bare "music" passes null.
            case "music":
                if (cmds.Length == 2)
                    AudioManager.SetMusic(cmds[1]);
                else
                    AudioManager.SetMusic(null);
                break;
            // "render,name,dummy,model[,skin]" spawns a new object under the PlayerNPC parent and
            // places it on the dummy. A model of -1 or 0 uses the player's battle model and skin.
            case "render":
                {
                    RenderObject obj = new RenderObject();
                    obj.m_strName = cmds[1];
                    // Interpolation is off until a move or rotate command starts it.
                    obj.m_fMoveEndTime = 0;
                    obj.m_fRotateEndTime = 0;
                    if (cmds[3] == "-1" || cmds[3] == "0")
                    {
                        RenderConfig.Render config = RenderConfig.GetConfig(RoleInfo.m_uRenderID);
                        if (config != null)
                        {
                            obj.m_Instance = ResourceManager.CreateInstance(config.m_strBattleFileName, ResourceManager.EParentType.PlayerNPC, false, false, true, 0, false);
                            if (config.m_strBattleFileName.EndsWith(".bone") && config.m_strSkin != null && config.m_strSkin.Length > 0)
                            {
                                ((InstanceSkeleton)obj.m_Instance).SetSkin(config.m_strSkin, false);
                                // Skinned skeletons get a shadow prefab parented to the instance.
                                obj.m_Shadow = ResourceManager.CreateInstance("prefab/other/other_shadow.prefab.fab", obj.m_Instance, false, false, true, 0, false);
                            }
                        }
                    }
                    else
                    {
                        obj.m_Instance = ResourceManager.CreateInstance(cmds[3], ResourceManager.EParentType.PlayerNPC, false, false, true, 0, false);
                        if (cmds.Length == 5 && cmds[3].EndsWith(".bone"))
                        {
                            ((InstanceSkeleton)obj.m_Instance).SetSkin(cmds[4], false);
                            obj.m_Shadow = ResourceManager.CreateInstance("prefab/other/other_shadow.prefab.fab", obj.m_Instance, false, false, true, 0, false);
                        }
                    }
                    // Without a matching dummy the object keeps its default transform.
                    SceneManager.Dummy Dummy = SceneManager.GetDummy(cmds[2]);
                    if (Dummy != null)
                    {
                        obj.m_Instance.SetPosition(Dummy.m_vPos);
                        obj.m_Instance.SetRotation(Dummy.m_qRot);
                        obj.m_Instance.SetScale(Dummy.m_vScale);
                    }
                    m_ListRenderObject.Add(obj);
                }
                break;
            // Destroys every selected object and its shadow, removes it from the spawned list, and
            // then empties the selection.
            case "destroy":
                {
                    for (int j = m_ListSelect.Count - 1; j >= 0; j--)
                    {
                        for (int i = m_ListRenderObject.Count - 1; i >= 0; i--)
                        {
                            if (m_ListSelect[j] == m_ListRenderObject[i])
                            {
                                if (m_ListRenderObject[i].m_Shadow != null)
                                {
                                    m_ListRenderObject[i].m_Shadow.Destroy();
                                }
                                m_ListRenderObject[i].m_Instance.Destroy();
                                m_ListRenderObject.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    m_ListSelect.Clear();
                }
                break;
            // Talk takes its last five fields as time, name, name colour, balloon and text;
            // cmds[1] to cmds[3] are the two IDs and the kind. Example:
            // "talk,5,-1,1,objA,3,Bob,-1,b1,Hello" shows objA and makes both IDs the player's
            // render ID.
            case "talk":
                // A line with six fields or fewer shows nothing and lets the script continue
                // without pausing.
                if (cmds.Length > 5)
                {
                    float fTime = 0;
                    float.TryParse(cmds[cmds.Length - 5], out fTime);
                    string name = cmds[cmds.Length - 4];
                    string namecolor = cmds[cmds.Length - 3];
                    string balloon = cmds[cmds.Length - 2];
                    string talk = cmds[cmds.Length - 1];
                    int nrid = 0;
                    int pid = 0;
                    int.TryParse(cmds[1], out nrid);
                    int.TryParse(cmds[2], out pid);
                    if(nrid == -1)
                    {
                        nrid = (int)RoleInfo.m_uRenderID;
                    }
                    if(pid == -1)
                    {
                        pid = (int)RoleInfo.m_uRenderID;
                    }
                    int kind = 0;
                    int.TryParse(cmds[3], out kind);
                    if (name!=null && name.Length>0)
                    {
                        // A colour field of "-1" builds the colour from the player's name and
                        // quality; kind 1 or 2 instead uses the quality of the partner looked up
                        // by the first or second ID.
                        if(namecolor == "-1")
                        {
                            namecolor = GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality);
                        }
                        else
                        {
                            if (kind==1)
                            {
                                Partner.Config rowone = Partner.GetPartnerItem((uint)nrid);
                                if(rowone!=null)
                                {
                                    namecolor = GameCommon.GetQualityColor(namecolor, rowone.m_uQuality);
                                }
                                
                            }
                            else if (kind==2)
                            {
                                Partner.Config rowone = Partner.GetPartnerItem((uint)pid);
                                if (rowone != null)
                                {
                                    namecolor = GameCommon.GetQualityColor(namecolor, rowone.m_uQuality);
                                }
                            }
                        }
                    }
                    IGameUI<CGTalk>.Instance(true).SetText((uint)nrid, (uint)pid, (uint)kind, fTime, balloon, talk, name,namecolor);
                    // Fields between index 4 and the fixed tail are object names passed to
                    // ShowObject.
                    for (int i = 4; i < cmds.Length - 5; i++)
                    {
                        IGameUI<CGTalk>.Instance(true).ShowObject(cmds[i]);
                    }
                    if (!m_bCGMask)
                        IGameUI<CGTalk>.Instance(true).m_uiPanel.m_MaskColor.a = 0;
                    IGameUI<CGTalk>.Instance(true).HideSkip();

                    // Returning TimeLimit stops ProcessStep, and OnUpdate then keeps the clock
                    // frozen while the window stays open.
                    return CGResult.TimeLimit;
                }
                break;
            case "mask":
                // Only the exact value "1" enables the mask; any other value disables it.
                if(cmds[1] == "1")
                    m_bCGMask = true;
                else
                    m_bCGMask = false;
                break;
            // Sets an absolute due time on the scene clock, not a delay added to the current time.
            // Example: "wait,90" gives 90 × 0.033333335 ≈ 3.0, so the next command runs at scene
            // time 3 s.
            case "wait":
                {
                    int nNextTime = 0;
                    int.TryParse(cmds[1], out nNextTime);
                    // Zero, negative or unparsable values leave the due time unchanged.
                    if (nNextTime > 0)
                        m_fNextCommandTime = nNextTime * 0.033333335f;
                }
                break;
            case "uieffect":
                {
                    uint uConfig = 0;
                    uint.TryParse(cmds[1], out uConfig);
                    float fScale = 0;
                    float fDir = 0;
                    float fx = 0;
                    float fy = 0;
                    float.TryParse(cmds[2], out fScale);
                    float.TryParse(cmds[3], out fx);
                    float.TryParse(cmds[4], out fDir);
                    float.TryParse(cmds[5], out fy);
                    // Field order is config, scale, x, direction, y; both x and y are offset by
                    // half of UIManager.m_fScreenHeight before being passed on.
                    UIEffectManager.AddEffect(uConfig, fScale, fx + UIManager.m_fScreenHeight / 2, fDir, fy + UIManager.m_fScreenHeight / 2, fDelTime, false, false, 1f);
                }
                break;
            // Two fields jump the camera to the dummy, three move it there over the given seconds,
            // and four pass a second dummy with a time, used only when that dummy exists and the
            // time is positive. Other field counts do nothing.
            case "camera":
                {
                    SceneManager.Dummy Dummy = SceneManager.GetDummy(cmds[1]);
                    if (Dummy != null)
                    {
                        if (cmds.Length == 2)
                        {
                            CameraManager.SetPosition(Dummy, null, 0, 0);
                        }
                        else if (cmds.Length == 3)
                        {
                            float fMoveTime = 0;
                            if (cmds.Length > 2)
                                float.TryParse(cmds[2], out fMoveTime);
                            CameraManager.SetPosition(Dummy, null, fMoveTime, fDelTime);
                        }
                        else if (cmds.Length == 4)
                        {
                            float fMoveTime = 0;
                            float.TryParse(cmds[3], out fMoveTime);
                            SceneManager.Dummy d = SceneManager.GetDummy(cmds[2]);
                            if (d != null && fMoveTime > 0)
                            {
                                CameraManager.SetPosition(Dummy, d, fMoveTime, fDelTime);
                            }
                        }
                    }
                }
                break;
            case "shake":
                // Exactly six fields are needed: x, y, z, duration and type; other counts are
                // ignored.
                if (cmds.Length == 6)
                {
                    Vector3 vTarget = new Vector3();
                    float fTime = 0;
                    uint uType = 0;
                    float.TryParse(cmds[1], out vTarget.x);
                    float.TryParse(cmds[2], out vTarget.y);
                    float.TryParse(cmds[3], out vTarget.z);
                    float.TryParse(cmds[4], out fTime);
                    uint.TryParse(cmds[5], out uType);
                    CameraManager.Shake(vTarget, fTime, uType, fDelTime);
                }
                break;
            case "fullscreen":
                {
                    uint uType = 0;
                    uint uSameLayer = 0;
                    uint.TryParse(cmds[2], out uType);
                    uint.TryParse(cmds[3], out uSameLayer);
                    // cmds[1] is passed through as the effect name; a non-zero third number sets
                    // the same-layer flag.
                    DamageNumber.AddFullScreen(cmds[1], uType, uSameLayer != 0, fDelTime);
                }
                break;
            case "screencolor":
                {
                    int r = 0;
                    int g = 0;
                    int b = 0;
                    int.TryParse(cmds[1], out r);
                    int.TryParse(cmds[2], out g);
                    int.TryParse(cmds[3], out b);
                    // Components are 0 to 255; example: 255,128,0 gives (1, 0.502, 0).
                    Camera.main.backgroundColor = new Color(r / 255.0f, g / 255.0f, b / 255.0f);
                }
                break;
            // Each argument is a keyword applied in order. Unknown keywords are ignored, so
            // "show,all,noscene" reveals every spawned object and hides the scene.
            case "show":
                {
                    for (int i = 1; i < cmds.Length; i++)
                    {
                        switch(cmds[i])
                        {
                            case "select":
                                for(int j = m_ListRenderObject.Count - 1; j >= 0; j--)
                                {
                                    RenderObject obj = m_ListRenderObject[j];
                                    if (m_ListSelect.Contains(obj))
                                    {
                                        obj.m_Instance.SetVisible(true);
                                    }
                                    else
                                    {
                                        obj.m_Instance.SetVisible(false);
                                    }
                                }
                                break;
                            case "all":
                                for (int j = m_ListRenderObject.Count - 1; j >= 0; j--)
                                {
                                    RenderObject obj = m_ListRenderObject[j];
                                    obj.m_Instance.SetVisible(true);
                                }
                                break;
                            case "scene":
                                for (int j = SceneManager.m_Scene.m_SceneObject.Count - 1; j >= 0; j--)
                                {
                                    SceneManager.m_Scene.m_SceneObject[j].SetVisible(true);
                                }
                                break;
                            case "noscene":
                                for (int j = SceneManager.m_Scene.m_SceneObject.Count - 1; j >= 0; j--)
                                {
                                    SceneManager.m_Scene.m_SceneObject[j].SetVisible(false);
                                }
                                break;
                            // Slots 0 to 5 are the player's side and 6 to 11 the enemy's.
                            case "team":
                                for (int j = 0; j < 6; j++)
                                {
                                    AIManager.m_FightObject[j].InitPosition(false);
                                    AIManager.m_FightObject[j].SetVisible(true);
                                }
                                break;
                            case "enemy":
                                for (int j = 6; j < 12; j++)
                                {
                                    AIManager.m_FightObject[j].InitPosition(false);
                                    AIManager.m_FightObject[j].SetVisible(true);
                                }
                                break;
                        }

                    }
                }
                break;
            case "subtitle":
                if (cmds[1] == "hide")
                {
                    IGameUI<CGSubTitle>.Close(false);
                }
                else
                {
                    IGameUI<CGSubTitle>.Instance(true).AddText(cmds[1]);
                }
                break;
            case "selectfighter":
                {
                    m_ListFighter.Clear();
                    for (int i = 1; i < cmds.Length; i++)
                    {
                        //1-6：我方英雄1-6号位 7-12：对方英雄1-6号位
                        int nPos = 0;
                        int.TryParse(cmds[i], out nPos);
                        // Positions are 1-based, so position 7 is slot 6. Dead fighters and
                        // positions outside 1 to 12 are logged and skipped.
                        if (nPos > 0 && nPos <= 12 && AIManager.m_FightObject[nPos - 1].Alive())
                            m_ListFighter.Add(AIManager.m_FightObject[nPos - 1]);
                        else
                        {
                            MainLoop.LogError("invalid selectfight:" + str + " on:" + cmds[i]);
                        }
                    }
                }
                break;
            // Selects every slot whose current model config matches each given ID, so one ID can
            // select several fighters.
            case "selectfighterbyrender":
                {
                    m_ListFighter.Clear();
                    for (int i = 1; i < cmds.Length; i++)
                    {
                        uint uConfig = 0;
                        uint.TryParse(cmds[i], out uConfig);
                        for (int j = 0; j < 12; j++)
                        {
                            AIFightObject fightObj = AIManager.m_FightObject[j];
                            if (fightObj.m_Object != null && fightObj.m_Object.m_ObjectRender.m_RenderConfig != null && fightObj.m_Object.m_ObjectRender.m_RenderConfig.m_uConfigID == uConfig)
                            {
                                m_ListFighter.Add(fightObj);
                            }
                        }
                    }
                }
                break;
            // "createfighter,team|enemy[,pos...]" takes fighters from the first queued batch of
            // that side, places them into their slots and selects them. Example: enemy position 3
            // fills slot 3 - 1 + 6 = 8.
            case "createfighter":
                {
                    m_ListFighter.Clear();
                    bool bTeam = (cmds[1] == "team");
                    List<StOneFighterData> List = new List<StOneFighterData>();
                    List<StBatchData> ListData = bTeam ? BattleManager.m_ListTeamData : BattleManager.m_ListEnemyData;
                    AISelectSkill.m_nCurAttacker = 0;
                    AISelectSkill.m_nEnemeyAttackCount = 0;
                    AISelectSkill.m_nTeamAttackCount = 0;

                    // Leaving the switch here skips creation when that side has no queued batch.
                    if (ListData.Count == 0)
                        break;

                    int nDataCount = ListData[0].fighterData.Count;
                    // With no positions listed, the whole first batch is used and removed from the
                    // queue.
                    if (cmds.Length == 2)
                    {
                        for (int j = 0; j < nDataCount; j++)
                        {
                            List.Add(ListData[0].fighterData[j]);
                        }
                        ListData.RemoveAt(0);
                    }
                    else
                    {
                        for (int i = 2; i < cmds.Length; i++)
                        {
                            int nPos = 0;
                            int.TryParse(cmds[i], out nPos);
                            for (int j = 0; j < ListData[0].fighterData.Count; j++)
                            {
                                if (ListData[0].fighterData[j].pos == nPos)
                                {
                                    List.Add(ListData[0].fighterData[j]);
                                    // Listed positions are removed from the batch so the same
                                    // fighter cannot be created twice; the batch itself stays
                                    // queued.
                                    ListData[0].fighterData.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                    if (List.Count > 0)
                    {
                        nDataCount = List.Count;
                        for (int i = 0; i < nDataCount; i++)
                        {
                            StOneFighterData stOneFighterData = List[i];
                            AIFightObject fightObj = AIManager.m_FightObject[stOneFighterData.pos - 1 + (bTeam ? 0 : 6)];
                            fightObj.SetData(stOneFighterData);
                            m_ListFighter.Add(fightObj);
                            fightObj.InitPosition(false);
                        }
                        // The attack round is reset and AdjustRotate(0) is called on every slot,
                        // not only on the new fighters.
                        for (int i = 0; i < AIManager.m_FightObject.Length; i++)
                        {
                            AIManager.m_FightObject[i].m_nAttackRound = 0;
                            AIManager.m_FightObject[i].AdjustRotate(0f);
                        }
                    }
                }
                break;
            // "movefighter,dummy[,seconds]" moves the fighter selection; the instant branch also
            // applies the dummy's scale.
            case "movefighter":
                {
                    SceneManager.Dummy Dummy = SceneManager.GetDummy(cmds[1]);
                    if (Dummy != null)
                    {
                        float fMoveTime = 0;
                        if (cmds.Length > 2)
                            float.TryParse(cmds[2], out fMoveTime);

                        for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                        {
                            AIFightObject fightObj = m_ListFighter[i];
                            // A timed move goes through an attack action and lets the action carry
                            // the fighter over time.
                            if (fMoveTime > 0)
                            {
                                // 移动不改变坐标，只改变移动中坐标
                                ActionAttack atk = fightObj.m_Object.SetAction<ActionAttack>();
                                if (atk != null)
                                    atk.Move(Dummy.m_vPos, Dummy.m_qRot, fMoveTime, 1, fDelTime);
                            }
                            else
                            {
                                fightObj.SetPosition(Dummy.m_vPos, Dummy.m_qRot);
                                if(fightObj.m_Object != null)
                                    fightObj.m_Object.SetScale(Dummy.m_vScale);
                            }
                        }
                    }
                }
                break;
            // An idle fighter turns smoothly over the given seconds; a fighter in any other action
            // snaps to the new yaw.
            case "rotatefighter":
                {
                    float fAngle = 0;
                    float fRotateTime = 0;
                    float.TryParse(cmds[1], out fAngle);
                    if (cmds.Length > 2)
                        float.TryParse(cmds[2], out fRotateTime);

                    for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                    {
                        AIFightObject fightObj = m_ListFighter[i];
                        if(fightObj.m_Object != null)
                        {
                            if(fightObj.m_Object.m_Action != null && fightObj.m_Object.m_Action.GetType() == typeof(ActionIdle))
                            {
                                ActionIdle action = (ActionIdle)fightObj.m_Object.m_Action;
                                Vector3 euler = fightObj.m_Object.m_qRotation.eulerAngles;
                                action.RotateTo(Quaternion.Euler(euler.x, euler.y + fAngle, euler.z), fRotateTime);
                            }
                            else
                            {
                                Vector3 euler = fightObj.m_Object.m_qRotation.eulerAngles;
                                fightObj.m_Object.SetRotation(Quaternion.Euler(euler.x, euler.y + fAngle, euler.z));
                            }
                        }
                    }
                }
                break;
            // "animfighter,duration,anim[,alt]" plays an animation on each selected fighter; a
            // positive duration sets the animation end on the battle clock.
            case "animfighter":
                {
                    float fLast = -1;
                    string strAnim = cmds[2];
                    float.TryParse(cmds[1], out fLast);
                    // The fourth field replaces the animation when RoleInfo.m_uSex is 0.
                    if (cmds.Length == 4)
                        if (RoleInfo.m_uSex == 0)
                            strAnim = cmds[3];

                    for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                    {
                        AIFightObject fightObj = m_ListFighter[i];
                        ActionAttack action = fightObj.m_Object.SetAction<ActionAttack>();
                        if (action != null)
                        {
                            action.SetAnim(strAnim, -1, fDelTime);
                            if (fLast > 0)
                                action.m_fAnimEndTime = BattleManager.m_fBattleTime + fLast;
                        }
                    }
                }
                break;
            // Same cumulative delay,anim pairs as animauto, but each entry stores the fighter's
            // slot from m_nPos and is resolved again when it fires.
            case "animautofighter":
                {
                    float fNext = 0;
                    float fNextTime = 0;
                    for (int j = 1; j < cmds.Length; j += 2)
                    {
                        float.TryParse(cmds[j], out fNext);
                        fNextTime += fNext;
                        string strAnim = cmds[j + 1];
                        int nSelectCount = m_ListFighter.Count;
                        for (int i = 0; i < nSelectCount; i++)
                        {
                            AnimAuto auto = new AnimAuto();
                            auto.m_fTime = GameRoot.m_fTimeSinceGameStart + fNextTime;
                            auto.m_strAnim = strAnim;
                            auto.m_RenderObject = null;
                            auto.m_nFightObjectIndex = m_ListFighter[i].m_nPos;
                            m_ListAnimAuto.Add(auto);
                        }
                    }
                }
                break;
            // Deletes each selected fighter's scene object and zeroes its HP and displayed HP,
            // leaving the slot empty.
            case "destroyfighter":
                for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                {
                    AIFightObject fightObj = m_ListFighter[i];
                    if (fightObj.m_Object != null)
                    {
                        ObjectManager.DeleteObject(fightObj.m_Object);
                        fightObj.m_Object = null;
                    }
                    fightObj.m_nHP = fightObj.m_nHPDisplay = 0;
                    fightObj.m_Guid = null;
                }
                break;
            case "showfighter":
                for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                {
                    AIFightObject fightObj = m_ListFighter[i];
                    fightObj.SetVisible(true);
                    fightObj.InitPosition(false);
                }
                break;
            case "hidefighter":
                for (int i = m_ListFighter.Count - 1; i >= 0; i--)
                {
                    AIFightObject fightObj = m_ListFighter[i];
                    fightObj.SetVisible(false);
                }
                break;
            // Clear empties the queue, so the ProcessStep loop gets End or TimeLimit next; a
            // repeated Clear then only empties the already cleared cache.
            case "endbattle":
                Clear();
                BattleManager.Stop();
                break;
            default:
                MainLoop.LogError("Invalid action:" + str);
                break;
        }

        // Every command that does not return earlier, unknown ones included, lets ProcessStep
        // continue straight to the next queued line.
        return CGResult.Sucess;
    }
}
