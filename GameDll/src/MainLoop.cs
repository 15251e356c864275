/*
 * Starts the game and routes Unity's per-frame callbacks into it. InitUpdate runs the start-up
 * sequence once, then attaches a GameDllCallBack component to the main camera and points its
 * delegates at the static OnUpdate, OnLateUpdate, OnPostRender and OnResume methods. From then on
 * those methods drive GameRoot each frame and catch and log its exceptions. In the Windows editor,
 * OnLateUpdate also runs the debug hotkeys in ProcessDebugKey, and OnGUI shows the debug renderer
 * only while the right mouse button is held. OnPostRender also runs the exit countdown that
 * GameRoot.m_nExiting starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MainLoop : ILoopInterface
{
    /// <summary>
    /// m_InitState moves from Start to Init on the first InitUpdate call, and that change is what
    /// keeps the start-up block from running twice.
    /// </summary>
    enum EInitState
    {
        Start,
        Init,

        Error,
    }

    //---------------------------------------------------------------
    EInitState m_InitState = EInitState.Start;


    //---------------------------------------------------------------
    void LogCallback(string condition, string stackTrace, LogType type)
    {
        // Only exceptions are forwarded, and only their stack trace is passed on; every other log
        // type is ignored here.
        if (type == LogType.Exception)
        {
            DebugRenderer.LogException(stackTrace);
        }
    }


    //---------------------------------------------------------------
    public override bool InitUpdate()
    {
        // 加载一些东西
        if (m_InitState == EInitState.Start)
        {
            // The state is set before the start-up work, so the block does not repeat on later
            // calls even if a step below throws.
            m_InitState = EInitState.Init;

            //删除log文件,避免文件过大
            if (File.Exists(PlatformCaller.MakeCShapePath("log.txt")))
            {
                File.Delete(PlatformCaller.MakeCShapePath("log.txt"));
            }

            //设置显卡基准
            QualitySettings.SetQualityLevel((int)QualityLevel.Fast);
            // Registering this early means exceptions raised during the platform, resource and
            // game start-up below already reach DebugRenderer.
            Application.RegisterLogCallback(LogCallback);


            GameRoot.InitPlatform();
            CameraManager.Init();

            GameRoot.InitResource();
            GameRoot.InitGame();

            // Camera.main must already exist here; in Unity it is null when no camera is tagged as
            // the main camera, and this line would then throw. Note that m_pGUI is wired to
            // OnPostRender, not straight to OnGUI.
            GameDllCallBack pCallback =Camera.main.gameObject.AddComponent<GameDllCallBack>();
            pCallback.m_pUpdate = OnUpdate;
            pCallback.m_pLateUpdate = OnLateUpdate;
            pCallback.m_pGUI = OnPostRender;
            pCallback.m_pPlatform = GameRoot.OnPlatformMessageCallBackDelegate;
            pCallback.m_pResume = OnResume;

            Time.timeScale = 1.0f;
            GameRoot.CallPlatform("Init", null);
            LoginManager.ShowLogin(true);
        }
        //进入加载loading界面
        return true;
    }

    //---------------------------------------------------------------
    static internal void OnUpdate()
    {
        // Exceptions from GameRoot.Update are logged with their stack trace and swallowed, so the
        // delegate returns normally every frame.
        try
        {
            GameRoot.Update();
        }
        catch (Exception ex)
        {
            LogError(ex.Message + ex.StackTrace);
        }

    }

    /// <summary>
    /// Editor-only test hotkeys; OnLateUpdate calls it only when running in the Windows editor.
    /// </summary>
    static void ProcessDebugKey()
    {
        if (Input.mouseScrollDelta != Vector2.zero)
        {
            if (CameraManager.m_CameraType == CameraManager.CameraType.SlideRotate)
            {
                // Scrolling up gives a positive y and shortens the distance: a distance of 10 with
                // a scroll of 1 becomes 9. The slide-rotate camera keeps its own distance, which
                // is why there are two branches.
                CameraManager.m_SlideCalc.SetDistance(CameraManager.m_SlideCalc.m_fDistance - Input.mouseScrollDelta.y);
            }
            else
            {
                CameraManager.SetDistance( CameraManager.m_fDistance  - Input.mouseScrollDelta.y);
            }
        }

        if (Input.GetKeyUp(KeyCode.F1))
        {
            // F1 toggles the lightmaps: with none set it builds them from the scene, otherwise it
            // clears them.
            if (LightmapSettings.lightmaps == null || LightmapSettings.lightmaps.Length == 0)
            {
                // m_Lightmap holds near and far textures in pairs. Example: 6 entries give 3
                // LightmapData, taking entries 0/1, 2/3 and 4/5; with an odd count the last entry
                // is left out.
                LightmapData[] lightmaps = new LightmapData[SceneManager.m_Scene.m_Lightmap.Count / 2];
                for (int i = 0; i < lightmaps.Length; ++i)
                {
                    lightmaps[i] = new LightmapData();
                    lightmaps[i].lightmapNear = ((InstanceTexture)SceneManager.m_Scene.m_Lightmap[i * 2 + 0]).GetTexture();
                    lightmaps[i].lightmapFar = ((InstanceTexture)SceneManager.m_Scene.m_Lightmap[i * 2 + 1]).GetTexture();
                }

                LightmapSettings.lightmaps = lightmaps;
            }
            else
            {
                LightmapSettings.lightmaps = null;
            }
        }

        if (Input.GetKeyUp(KeyCode.F4))
        {
            // Writes to indices 0 to 11 of m_FightObject, so the array must hold at least 12
            // entries.
            for (int i = 0; i < 12; i++)
            {
                AIManager.m_FightObject[i].m_nSP = 99;
            }
        } 
        //苏乱副本战斗解说
        if (Input.GetKeyUp(KeyCode.F5))
        {
            IGameUI<UISuiLuanExplore>.Instance(true);
        }
    
        if(Input.GetKeyUp(KeyCode.F8))
        {
            PathManager.CreateDebugPath();
        }

        if (Input.GetKeyUp(KeyCode.F7))
        {
            global::GuideManager.m_ListGuideStepData.Clear();
            global::GuideManager.CloseGuide(null);
        }
        //测试经验升级
        if (Input.GetKeyUp(KeyCode.F6))
        {
            // F6 builds six reward entries with RewardType 4 and DefineIDs 40001 to 40006, closes
            // the result window, then opens a new one with them.
            List<DupResultItems> items = new List<DupResultItems>();
            DupResultItems item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40001;
            items.Add(item);

            item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40002;
            items.Add(item);

            item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40003;
            items.Add(item);

            item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40004;
            items.Add(item);

            item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40005;
            items.Add(item);

            item = new DupResultItems();
            item.RewardType = 4;       //茶馆计划
            item.DefineID = 40006;
            items.Add(item);

            IGameUI<BattleWinDuplicate>.Close(false);
            IGameUI<BattleWinDuplicate>.Instance(true).ShowBattleResult(null, 3, 1000, 1000, items, Duplicate.NodeType.NodeNone,0);
        }

        if (Input.GetKeyUp(KeyCode.F10))
        {
            IGameUI<UIBattlePower>.Instance(true).ShowPowerChange(924291, 242538,Vector2.zero);
        }

        //清除引导信息
        if (Input.GetKeyUp(KeyCode.F11))
        {
            GuideManager.CloseGuide(null);
            GuideManager.m_ListGuideStepData.Clear();
            GuideManager.m_ListGuideInitData.Clear();
        }
    }

    static internal void OnResume()
    {
        // Sends a ping with m_Tick set to 0 when the app resumes, and logs that it did.
        Network.Send(new PacketPing() { m_Tick = 0 });
        Log("sending OnResume ping");
    }

    ///-----------------------------------------------------------------------
    static internal void OnLateUpdate()
    {
        // Debug keys are handled before GameRoot.LateUpdate, so what they change is seen in the
        // same frame.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ProcessDebugKey();
        }

        try
        {
            GameRoot.LateUpdate();
        }
        catch (Exception ex)
        {
            LogError(ex.Message + ex.StackTrace);

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the editor the player is paused after the error is logged, so the failing
                // frame can be inspected.
                Debug.Break();
            }
        }
    }

    ///-----------------------------------------------------------------------
    static internal void OnFixedUpdate()
    {

    }

    ///-----------------------------------------------------------------------
    static internal void OnDestroy()
    {

    }


    //---------------------------------------------------------------
    static internal void OnPostRender()
    {
        // A non-zero m_nExiting stops all UI and GUI drawing and counts calls up to the quit.
        // Example: set to 1, the calls see 1, 2, 3, 4 and 5, and the sixth sees 6, which is over
        // 5, so Application.Quit is called.
        if (GameRoot.m_nExiting > 0)
        {
            if (GameRoot.m_nExiting > 5)
            {
                Application.Quit();
            }

            ++GameRoot.m_nExiting;
            return;
        }
        //渲染UIObject
        if (Event.current.type == EventType.Repaint)
        {
            // Unity calls GUI callbacks several times per frame for different event types; drawing
            // only on Repaint draws the UI objects once per frame.
            UIObjectRender.Render();
        }

        //渲染GUI
        OnGUI();
    }


    //---------------------------------------------------------------
    static internal void OnGUI()
    {
        // In the Windows editor the debug GUI shows only while the right mouse button is held; on
        // other platforms it shows only when the user data has debugging enabled.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKey(KeyCode.Mouse1) == false)
            {
                return;
            }
        } 
        else if( ConfigManager.m_UserData.m_bDebugEnable == false )
        {
            return;
        }

        DebugRenderer.OnGUI();
    }


    //---------------------------------------------------------------
    static internal void LogError(string str)
    {
        Debug.LogError(str);
    }

    //---------------------------------------------------------------
    static internal void LogWarning(string str)
    {
        Debug.LogWarning(str);
    }


    //---------------------------------------------------------------
    static internal void Log(string str)
    {
        // Adds a memory figure: the sum of three profiler byte counts, divided by 1024 twice to
        // give megabytes. For example, 52,428,800 bytes prints as 50.
        Debug.Log(str + "  memory:" + ((Profiler.usedHeapSize + Profiler.GetMonoHeapSize() + Profiler.GetMonoUsedSize()) / 1024 / 1024));
    }
}
