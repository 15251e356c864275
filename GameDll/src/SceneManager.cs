/*
 * Loads, switches and queries the current game map, keeping all scene state in static fields
 * shared by every method. Init reads map rows from a CSV file; LoadMap then releases the old
 * SceneData, parses the new map's text file into prefab instances, lightmap textures, named
 * dummies and path data, and caches effects by map type. OnSceneChanged relies on m_CurMapConfig
 * having been set by LoadMap and applies the stored fog, ambient and lightmap settings to Unity,
 * puts scene objects on the SceneObject layer, and opens the UI for that map. GetHeight,
 * PickObject, IntersectStandable and UpdateInput then cast rays against those layers and
 * colliders.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so no instance of this class is needed.
/// </summary>
internal class SceneManager
{
    // 场景配置
    internal class MapConfig
    {
        /// <summary>
        /// First CSV column; Init skips rows where it is zero.
        /// </summary>
        internal UInt32 m_uMapID;
        /// <summary>
        /// Folder and base file name under map/, passed to LoadConfigFile.
        /// </summary>
        internal string m_strPath;
        internal string m_strMusic;
        /// <summary>
        /// Played instead of m_strMusic only on maps at or above MAPID_BATTLERANGE while
        /// BattleManager.m_bIsBoss is true.
        /// </summary>
        internal string m_strBossMusic;
    }
    /// <summary>
    /// Built by LoadConfigFile, applied to Unity by OnSceneChanged and released by DestroyData.
    /// </summary>
    internal class SceneData
    {
        internal string m_strSceneName;

        /// <summary>
        /// Stays white when the map header cannot be parsed.
        /// </summary>
        internal Color m_ambientLight = Color.white;
        internal bool m_bFogEnable;
        internal Color m_fogColor;
        internal float m_fFogDensity;
        internal float m_fFogStartDistance;
        internal float m_fFogEndDistance;
        internal FogMode m_fogMode;

        /// <summary>
        /// Holds pairs: index 2i is the near texture of lightmap i and 2i+1 its far texture, with
        /// null where the header marks it absent.
        /// </summary>
        internal List<IRenderInstance> m_Lightmap;
        internal List<InstancePrefab> m_SceneObject;
        /// <summary>
        /// Stays null until LoadSceneTexture runs; LoadSceneTexture treats null as the sign that it
        /// has not run yet for this scene.
        /// </summary>
        internal List<InstanceTexture> m_ListSceneTexture;
        /// <summary>
        /// Named transforms read from dummy lines; GetDummy looks them up by exact name.
        /// </summary>
        internal List<Dummy> m_Dummy;
        internal PathManager.PathData m_PathData;
    }

    internal class Dummy
    {
        internal string m_strName;
        internal Vector3 m_vPos;
        internal Vector3 m_vScale;
        internal Quaternion m_qRot;
    };

    /// <summary>
    /// Values are used directly as Unity layer indices, both when assigning GameObject.layer and
    /// when GetLayerMask builds a ray mask.
    /// </summary>
    internal enum RenderLayer
    {
        None = 0,
        Normal = 1,
        SceneObject = 2,
        Battle = 3,
        BattleUI = 4,
        Guide = 5,
        UI = 6,
        UnderUI = 18
    }

    internal const int MAPID_LOGIN = 100;
    internal const int MAPID_CREATEROLE = 110;
    internal const int MAPID_MAIN = 120;
    /// <summary>
    /// Map IDs at or above this are treated as battle maps by ResetMusic, LoadMap and
    /// OnSceneChanged.
    /// </summary>
    internal const int MAPID_BATTLERANGE = 1000;

    /// <summary>
    /// Replaced as a whole by Init and searched linearly by GetMapConfig.
    /// </summary>
    internal static SceneManager.MapConfig[] m_MapConfig;
    internal static SceneManager.MapConfig m_CurMapConfig = null;
    internal static SceneManager.SceneData m_Scene;

    /// <summary>
    /// Refilled by OnSceneChanged from lights on scene objects; SetLightEnable toggles them.
    /// </summary>
    internal static List<Light> m_ListSceneLight = new List<Light>();
    /// <summary>
    /// Camera found on a "camerapath" object; it is disabled on scene change.
    /// </summary>
    internal static Camera m_CameraAnimation = null;

    internal static bool m_bVisible = false;

    /// <summary>
    /// While true, CurrentMap reports MAPID_MAIN whatever map is loaded; LoadMap(MAPID_MAIN) clears
    /// it.
    /// </summary>
    internal static bool m_bRequestMain = false;

    //--------------------------------------------------
    internal static void Init()
    {
        // Rows are gathered in a list and turned into the array at the end, so m_MapConfig keeps
        // its previous contents during the loop and the duplicate check only sees configs from an
        // earlier Init.
        List<MapConfig> listC = new List<MapConfig>();
        CSVReader reader = new CSVReader("config/map.csv");
        while (reader.NextLine())
        {
            UInt32 iID = reader.NextUInt();
            if (iID == 0 || GetMapConfig(iID) != null)
                continue;
            MapConfig d = new MapConfig();
            listC.Add(d);
            d.m_uMapID = iID;
            // Remaining columns are read in the fixed order path, music, boss music.
            d.m_strPath = reader.NextString();
            d.m_strMusic = reader.NextString();
            d.m_strBossMusic = reader.NextString();
        }
        m_MapConfig = listC.ToArray();
        // The new SceneData has null lists, so SetVisible, PickObject and IntersectStandable
        // return early until a map is loaded.
        m_Scene = new SceneData();
    }

    /// <summary>
    /// Destroys every instance the scene data owns, walking each list from the end, then clears the
    /// lists; a null data argument is allowed and skips straight to the selection effect.
    /// </summary>
    internal static void DestroyData(SceneData data)
    {
        if (data != null)
        {
            int i;
            if (data.m_SceneObject != null)
            {
                for (i = data.m_SceneObject.Count - 1; i >= 0; --i)
                    data.m_SceneObject[i].Destroy();
                data.m_SceneObject.Clear();
            }
            if (data.m_Lightmap != null)
            {
                // Null entries are expected here because LoadConfigFile adds null for lightmaps
                // the header marks absent.
                for (i = data.m_Lightmap.Count - 1; i >= 0; --i)
                    if (data.m_Lightmap[i] != null)
                        data.m_Lightmap[i].Destroy();
                data.m_Lightmap.Clear();
            }
            if (data.m_ListSceneTexture != null)
            {
                for (i = data.m_ListSceneTexture.Count - 1; i >= 0; --i)
                    data.m_ListSceneTexture[i].Destroy();
                data.m_ListSceneTexture.Clear();
            }
        }
        // The selection effect is released with every scene, even when data is null.
        if (m_effectSelect != null)
        {
            m_effectSelect.Destroy();
            m_effectSelect = null;
        }
    }

    // ----------------------------------------------------------------------------
    internal static int GetLayerMask(RenderLayer layer)
    {
        // Turns a layer index into a ray mask; for example SceneObject (2) gives 1 << 2 = 4.
        return 1 << (int)layer;
    }


    internal static uint CurrentMap()
    {
        // Priority is a pending main-map request, then the loaded config, then MAPID_LOGIN when
        // nothing is loaded yet; before the first LoadMap this returns 100.
        return m_bRequestMain ? MAPID_MAIN : (m_CurMapConfig == null ? MAPID_LOGIN : m_CurMapConfig.m_uMapID);
    }

    internal static void ResetMusic()
    {
        // Does nothing when the current ID has no config row.
        MapConfig config = GetMapConfig(CurrentMap());
        if (config == null)
            return;
        if (config.m_uMapID >= MAPID_BATTLERANGE && BattleManager.m_bIsBoss)
            AudioManager.SetMusic(config.m_strBossMusic);
        else
            AudioManager.SetMusic(config.m_strMusic);
    }

    /// <summary>
    /// Shows or hides every scene object and the selection effect; when there is no scene object
    /// list it returns before m_bVisible is updated.
    /// </summary>
    internal static void SetVisible(Boolean bVisible)
    {
        if (m_Scene == null || m_Scene.m_SceneObject == null)
            return;
        for (int i = m_Scene.m_SceneObject.Count - 1; i >= 0; --i)
            m_Scene.m_SceneObject[i].SetVisible(bVisible);
        if (m_effectSelect != null)
            m_effectSelect.SetVisible(bVisible);
        m_bVisible = bVisible;
        // On the main map the UIZouMaDengTips1 UI is destroyed when hiding and shown again through
        // TipsManage when showing and absent.
        if (SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID == MAPID_MAIN)
        {
            if (!m_bVisible && IGameUI<UIZouMaDengTips1>.Instance(false) != null)
                IGameUI<UIZouMaDengTips1>.Instance(false).DestroyController();
            else if (m_bVisible && IGameUI<UIZouMaDengTips1>.Instance(false) == null)
                TipsManage.ShowZouMaDengData();
        }
        // Music is reset only when showing, so hiding keeps the current track.
        if (bVisible)
            ResetMusic();
        // GeziManager is notified on every call that passes the early return.
        GeziManager.UpdateVisible();
    }

    internal static void AddSceneObject(InstancePrefab instance)
    {
        // Needs a scene loaded by LoadConfigFile; after Init alone m_SceneObject is null.
        m_Scene.m_SceneObject.Add(instance);
    }

    internal static void RemoveSceneObject(InstancePrefab instance)
    {
        m_Scene.m_SceneObject.Remove(instance);
    }

    // 加减场景文件
    internal static SceneData LoadConfigFile(string strName)
    {
        // Starts with empty object, lightmap and dummy lists; the texture list stays null so
        // LoadSceneTexture can build it later.
        SceneData data = new SceneData();
        data.m_strSceneName = strName;
        data.m_Lightmap = new List<IRenderInstance>();
        data.m_SceneObject = new List<InstancePrefab>();
        data.m_Dummy = new List<Dummy>();
        data.m_PathData = null;
        data.m_ListSceneTexture = null;

        // Global lightmaps are cleared before anything else, so they stay empty even when loading
        // fails.
        LightmapSettings.lightmaps = null;
        // A null or empty name returns data with empty lists and no path data.
        if (strName != null && strName.Length > 0)
        {
            try
            {
                /// 加载基本信息
                string strPath = "map/" + strName + "/";
                // For a name such as "forest" this opens "map/forest/forest.unity.map"; a missing
                // file returns at once, skipping the path data too.
                StreamReader sr = GameFile.GetStreamReader(strPath + strName + ".unity.map");
                if (sr == null)
                    return data;
                String strLine = sr.ReadLine();

                // The first line is a header split on ten tags; with RemoveEmptyEntries an empty
                // value drops out, so a header with any empty field fails the length check.
                String[] MapHead = strLine.Split(new string[] { "<space>", "<mode>", "<mapcount>", "<ambientcolor>", "<fogcolor>", "<fogenable>", "<fogdensity>", "<fogstart>", "<fogend>", "<fogmode>" }, StringSplitOptions.RemoveEmptyEntries);
                if (MapHead.Length == 10)
                {
                    data.m_ambientLight = GameFile.SplitColorFloat(MapHead[3]);
                    data.m_fogColor = GameFile.SplitColorFloat(MapHead[4]);
                    data.m_bFogEnable = int.Parse(MapHead[5]) > 0;
                    data.m_fFogDensity = float.Parse(MapHead[6]);
                    data.m_fFogStartDistance = float.Parse(MapHead[7]);
                    data.m_fFogEndDistance = float.Parse(MapHead[8]);
                    data.m_fogMode = (FogMode)int.Parse(MapHead[9]);

                    // Color space and lightmap mode go straight to LightmapSettings here, while
                    // ambient and fog are kept in data until OnSceneChanged.
                    LightmapSettings.bakedColorSpace = (ColorSpace)int.Parse(MapHead[0]);
                    LightmapSettings.lightmapsMode = (LightmapsMode)int.Parse(MapHead[1]);
                    // The mapcount field gives two flag characters per lightmap, near then far;
                    // "1110" gives iCount 2 and entries near0, far0, near1, null, and a trailing
                    // odd character is ignored.
                    int iCount = MapHead[2].Length / 2;
                    for (int i = 0; i < iCount; ++i)
                    {
                        if (MapHead[2][i * 2] == '1')
                            data.m_Lightmap.Add(ResourceManager.CreateInstance("map/" + strName + "/" + strName + ".unity.near" + i + ".tex"));
                        else
                            data.m_Lightmap.Add(null);

                        if (MapHead[2][i * 2 + 1] == '1')
                            data.m_Lightmap.Add(ResourceManager.CreateInstance("map/" + strName + "/" + strName + ".unity.far" + i + ".tex"));
                        else
                            data.m_Lightmap.Add(null);
                    }
                }
                else
                {
                    // A bad header returns without reading objects or loading path data.
                    MainLoop.LogError("SceneManager.LoadConfigFile: InvalidMapHeader: " + strName);
                    return data;
                }

                // Object lines carry parent index, prefab path, position, rotation, scale and
                // lightmap parameters; dummy lines carry name, position, rotation and scale.
                String[] ModelSplit = new string[] { "<parent>", "<path>", "<pos>", "<rot>", "<scale>", "<lm>" };
                String[] DummySplit = new string[] { "<dummy>", "<pos>", "<rot>", "<scale>" };

                // Every non-empty line after the header must start with "<parent>" or "<dummy>";
                // any other line is logged and skipped.
                while (!sr.EndOfStream)
                {
                    strLine = sr.ReadLine();
                    if (strLine.Length > 0)
                    {
                        if (strLine.StartsWith("<parent>"))
                        {
                            string[] mesh_str = strLine.Split(ModelSplit, StringSplitOptions.RemoveEmptyEntries);
                            if (mesh_str.Length == 6)
                            {
                                InstancePrefab instance = null;
                                int parentIndex = -1;
                                // A parent index points into m_SceneObject as built so far, so it
                                // can only name an object from an earlier line; -1, text that does
                                // not parse, or an index past the end attaches the instance under
                                // the map object root.
                                if (int.TryParse(mesh_str[0], out parentIndex) && parentIndex != -1 && data.m_SceneObject.Count > parentIndex)
                                    instance = (InstancePrefab)ResourceManager.CreateInstance(mesh_str[1] + ".fab", data.m_SceneObject[parentIndex], true, false, true, 0f, false);
                                else
                                    instance = (InstancePrefab)ResourceManager.CreateInstance(mesh_str[1] + ".fab", ResourceManager.EParentType.MapObject, true, false, true, 0f, false);
                                if (instance != null)
                                {
                                    instance.m_nSceneTexture = -1;
                                    instance.m_vInitPosition = GameFile.SplitVector(mesh_str[2]);
                                    instance.m_vInitRotation = GameFile.SplitQuaternion(mesh_str[3]);
                                    instance.m_vInitScale = GameFile.SplitVector(mesh_str[4], 1f, 1f, 1f);
                                    instance.ApplyInitPosition();
                                    // Only created instances are added, so a failed line takes no
                                    // index in m_SceneObject.
                                    data.m_SceneObject.Add(instance);

                                    // The lightmap field must hold exactly five comma-separated
                                    // values, an index then the x, y, z and w parameters; TryParse
                                    // writes 0 for a value that fails to parse, and any other
                                    // count leaves the fields untouched.
                                    string[] LightMap_Str = mesh_str[5].Split(',');
                                    if (LightMap_Str.Length == 5)
                                    {
                                        int.TryParse(LightMap_Str[0], out instance.m_nLightMapIndex);
                                        float.TryParse(LightMap_Str[1], out instance.m_vLightMapParamter.x);
                                        float.TryParse(LightMap_Str[2], out instance.m_vLightMapParamter.y);
                                        float.TryParse(LightMap_Str[3], out instance.m_vLightMapParamter.z);
                                        float.TryParse(LightMap_Str[4], out instance.m_vLightMapParamter.w);
                                    }
                                }
                            }
                            else
                                MainLoop.LogError("InvalidObjectLine:" + strLine);
                        }
                        else if (strLine.StartsWith("<dummy>"))
                        {
                            String[] Result = strLine.Split(DummySplit, StringSplitOptions.RemoveEmptyEntries);
                            if (Result.Length == 4)
                            {
                                Dummy d = new Dummy();
                                d.m_vPos = GameFile.SplitVector(Result[1]);
                                d.m_qRot = GameFile.SplitQuaternion(Result[2]);
                                d.m_vScale = GameFile.SplitVector(Result[3], 1f, 1f, 1f);
                                d.m_strName = Result[0];
                                data.m_Dummy.Add(d);
                            }
                            else
                                MainLoop.LogError("InvalidDummyLinestr.Length!=4:" + strLine);
                        }
                        else
                            MainLoop.LogError("UnknowTypeLine:" + strLine);
                    }
                }

                sr.Close();
            }
            catch (Exception e)
            {
                // Objects read before the exception stay in data, and the path data below is still
                // loaded.
                MainLoop.LogError("SceneManager.LoadConfigFile" + e.Message + e.StackTrace);
            }
            // For "forest" the path file is "map/forest/forest.unity.path".
            data.m_PathData = PathManager.LoadData("map/" + strName + "/" + strName + ".unity.path");
        }
        Debug.Log("SceneManager.LoadConfigFile " + strName + " 已加载  "+data.m_SceneObject.Count+" 个物件");
        return data;
    }

    internal static void SetLightEnable(bool bEnable)
    {
        // Applies to the lights collected by the last OnSceneChanged.
        for (int i = m_ListSceneLight.Count - 1; i >= 0; --i)
            m_ListSceneLight[i].enabled = bEnable;
    }
    //--------------------------------------------
    internal static MapConfig GetMapConfig(UInt32 uMapID)
    {
        // Returns the first row with a matching ID, or null before Init has run.
        if (m_MapConfig != null)
        {
            for (int i = 0; i < m_MapConfig.Length; i++)
                if (m_MapConfig[i].m_uMapID == uMapID)
                    return (m_MapConfig[i]);
        }
        return null;
    }

    /// <summary>
    /// Asking for the map already loaded only shows it again; an unknown ID logs an error and
    /// leaves the current scene in place.
    /// </summary>
    internal static void LoadMap(UInt32 uMapID)
    {
        if (uMapID == MAPID_MAIN)
            m_bRequestMain = false;
        if (m_CurMapConfig != null && uMapID == m_CurMapConfig.m_uMapID)
            SetVisible(true);
        else
        {
            MapConfig newC = GetMapConfig(uMapID);
            if (newC == null)
            {
                MainLoop.LogError("Can not find MapID:" + uMapID);
                return;
            }
            // 释放原有资源
            m_bVisible = true;
            m_CurMapConfig = newC;
            // The old scene is released before the new one is loaded, so its instances are gone
            // before Resources.UnloadUnusedAssets and GC.Collect run below.
            DestroyData(m_Scene);
            m_Scene = LoadConfigFile(newC.m_strPath);
            NpcManager.LoadNpc();
            RobotManager.LoadRobot();
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GameUIManager.Clear();
            // 重新载入新资源
            IGameUI<UILoading>.Instance().SetRequestCount(ResourceManager.GetLoadingCount());
            CameraManager.m_fShakeTime = 0;

            // Receives the list the previous map's EffectManager.CacheEffect calls filled; the
            // battle branch below fills it again.
            EffectManager.ClearCache(m_ListCacheList);
            UIEffectManager.ClearCache();
            if (m_CurMapConfig.m_uMapID == MAPID_MAIN)
            {
                UIEffectManager.CacheEffect(115);
                UIEffectManager.CacheEffect(129);
                UIManager.UpdateTextureCache(UITexture.CacheType.Normal);
            }
            else if (m_CurMapConfig.m_uMapID >= MAPID_BATTLERANGE)
            {
                UIEffectManager.CacheEffect(8);
                EffectManager.CacheEffect(22, m_ListCacheList);
                EffectManager.CacheEffect(32, m_ListCacheList);
                EffectManager.CacheEffect(19, m_ListCacheList);
                EffectManager.CacheEffect(21, m_ListCacheList);
                EffectManager.CacheEffect(22, m_ListCacheList);
                UIManager.UpdateTextureCache(UITexture.CacheType.Battle);
            }
        }
    }

    /// <summary>
    /// Shared between EffectManager.ClearCache and CacheEffect across map loads.
    /// </summary>
    private static List<uint> m_ListCacheList = new List<uint>();

    //---------------------------------------
    private static InstanceTexture GetSceneTexture(String strName)
    {
        // Matches when the texture's file name contains the material name, searching from the end;
        // material "rock" would match both ".../rock.tga.tex" and ".../blackrock.tga.tex", and the
        // later entry in the list wins. Needs m_ListSceneTexture to exist.
        for (int i = m_Scene.m_ListSceneTexture.Count - 1; i >= 0; --i)
            if (m_Scene.m_ListSceneTexture[i].GetOwner().m_strFileName.Contains(strName))
                return m_Scene.m_ListSceneTexture[i];
        return null;
    }

    /// <summary>
    /// Returns true only on the call that builds the texture list for the current scene, and false
    /// on later calls or when no scene exists.
    /// </summary>
    internal static Boolean LoadSceneTexture()
    {
        if (m_Scene != null && m_Scene.m_ListSceneTexture == null)
        {
            m_Scene.m_ListSceneTexture = new List<InstanceTexture>();
            for (int i = m_Scene.m_SceneObject.Count - 1; i >= 0; --i)
            {
                InstancePrefab obj = m_Scene.m_SceneObject[i];
                // Only objects whose prefab file lies under map/ and whose render object exists
                // are scanned, and only the first Renderer in their children.
                if (obj.GetOwner().m_strFileName.StartsWith("map/") && obj.GetRenderObject() != null)
                {
                    GameObject parent = obj.GetRenderObject();
                    Renderer r = obj.GetRenderObject().GetComponentInChildren<Renderer>();
                    if (r != null && r.sharedMaterials != null)
                        for (int j = 0; j < r.sharedMaterials.Length; ++j)
                            if (r.sharedMaterials[j] != null && r.sharedMaterials[j].mainTexture == null && GetSceneTexture(r.sharedMaterials[j].name) == null)
                            {
                                // For scene "forest" and material "rock" the request is
                                // "map/forest/rock.tga.tex"; the GetSceneTexture check above stops
                                // a material name from being requested twice.
                                string strFile = "map/" + m_Scene.m_strSceneName + "/" + r.sharedMaterials[j].name + ".tga.tex";
                                InstanceTexture sceneTex = (InstanceTexture)ResourceManager.CreateInstance(strFile);
                                m_Scene.m_ListSceneTexture.Add(sceneTex);
                            }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies the loaded scene to Unity, so its texture pass needs LoadSceneTexture to have
    /// created m_ListSceneTexture first.
    /// </summary>
    internal static void OnSceneChanged()
    {
        m_CameraAnimation = null;
        m_ListSceneLight.Clear();
        if (m_Scene != null)
        {
            ResetMusic();
            RenderSettings.ambientLight = m_Scene.m_ambientLight;
            RenderSettings.fogColor = m_Scene.m_fogColor;
            RenderSettings.fog = m_Scene.m_bFogEnable;
            RenderSettings.fogDensity = m_Scene.m_fFogDensity;
            RenderSettings.fogStartDistance = m_Scene.m_fFogStartDistance;
            RenderSettings.fogEndDistance = m_Scene.m_fFogEndDistance;
            RenderSettings.fogMode = m_Scene.m_fogMode;
            if (m_Scene.m_SceneObject != null)
                for (int i = m_Scene.m_SceneObject.Count - 1; i >= 0; --i)
                {
                    InstancePrefab obj = m_Scene.m_SceneObject[i];
                    if (obj.GetRenderObject() != null)
                    {
                        GameObject parent = obj.GetRenderObject();
                        // This layer is what GetHeight and the movement ray in UpdateInput test
                        // against.
                        parent.layer = (int)RenderLayer.SceneObject;
                        // Only the first BoxCollider in the children is considered.
                        BoxCollider boxC = obj.GetRenderObject().GetComponentInChildren(typeof(BoxCollider)) as BoxCollider;
                        if (boxC != null)
                        {
                            boxC.gameObject.layer = (int)RenderLayer.SceneObject;
                            MeshCollider meshC = obj.GetRenderObject().GetComponentInChildren(typeof(MeshCollider)) as MeshCollider;
                            if (meshC != null)
                            {
                                // When a mesh collider exists, the box is moved off the scene layer
                                // so physics raycasts hit the exact mesh. PickObject and
                                // IntersectStandable call the box's own Raycast, so it stays enabled.
                                boxC.gameObject.layer = (int)RenderLayer.None;
                                meshC.gameObject.layer = (int)RenderLayer.SceneObject;
                            }
                        }
                        // A camera path object only has its camera stored and disabled; it is not
                        // made static and gets no light or texture handling.
                        if (obj.GetOwner().GetFileName().Contains("camerapath"))
                        {
                            m_CameraAnimation = parent.GetComponent<Camera>();
                            if (m_CameraAnimation != null)
                                m_CameraAnimation.enabled = false;
                        }
                        else
                        {
                            parent.isStatic = true;
                            Light lightC = obj.GetRenderObject().GetComponent<Light>();
                            if (lightC != null)
                                m_ListSceneLight.Add(lightC);
                            Renderer r = obj.GetRenderObject().GetComponentInChildren<Renderer>();
                            if (r != null)
                                if (r.sharedMaterials != null)
                                    for (int j = 0; j < r.sharedMaterials.Length; ++j)
                                        if (r.sharedMaterials[j] != null && r.sharedMaterials[j].mainTexture == null)
                                        {
                                            // Fills materials that still lack a texture from the
                                            // textures LoadSceneTexture requested.
                                            InstanceTexture sceneTex = GetSceneTexture(r.sharedMaterials[j].name);
                                            if (sceneTex != null)
                                                r.sharedMaterials[j].mainTexture = sceneTex.GetTexture();
                                        }
                        }
                    }
                }
            // At least one near/far pair is needed; four entries give two LightmapData, and null
            // slots leave that texture unset.
            if (m_Scene.m_Lightmap.Count > 1)
            {
                LightmapData[] lightmaps = new LightmapData[m_Scene.m_Lightmap.Count / 2];
                for (int i = 0; i < lightmaps.Length; ++i)
                {
                    lightmaps[i] = new LightmapData();
                    if (m_Scene.m_Lightmap[i * 2] != null)
                        lightmaps[i].lightmapNear = ((InstanceTexture)m_Scene.m_Lightmap[i * 2]).GetTexture();
                    if (m_Scene.m_Lightmap[i * 2 + 1] != null)
                        lightmaps[i].lightmapFar = ((InstanceTexture)m_Scene.m_Lightmap[i * 2 + 1]).GetTexture();
                }
                LightmapSettings.lightmaps = lightmaps;
            }
        }
        Camera.main.backgroundColor = Color.black;
        // Receives null when the map had no path file.
        PathManager.SetPath(m_Scene.m_PathData);
        // 捆绑资源产生后，根据MapID判断是播放loginvedio
        if (m_CurMapConfig.m_uMapID == MAPID_CREATEROLE)
        {
            // The create-role map plays the intro movie and then opens the create-role UI.
            Handheld.PlayFullScreenMovie("createrole.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            IGameUI<LoginCreateRole>.Instance();
        }
        else if (m_CurMapConfig.m_uMapID == MAPID_MAIN)
        {
            // 打开一些主界面
            EnterGameProcess.OnEnterScene();
            // 新手引导直接打开副本界面
            if (!GuideManager.IS_SKIPALLGUIDE
                && RoleInfo.m_uLevel < 3
                && m_CurMapConfig != null
                && m_CurMapConfig.m_uMapID == MAPID_MAIN
                && IGameUI<FubenMain>.Instance(false) == null
                )
            {
                // The chapter opens when stage 101 has no stars, or when its item box is unopened
                // and stage 102 has no stars; for example 101 with three stars, box unopened and
                // 102 with zero stars still opens it.
                RoleDuplicate.StageInfo info101 = RoleDuplicate.GetStageInfo(101);
                RoleDuplicate.StageInfo info102 = RoleDuplicate.GetStageInfo(102);
                if (info101 != null && info102 != null)
                {
                    if (info101.m_uStar == 0 || (!info101.m_bItemboxOpened && info102.m_uStar == 0))
                    {
                        IGameUI<FubenMain>.Instance().ShowStage(Duplicate.NodeType.ChapterNormal);
                    }
                }
            }
            // The main HUD opens only when the chapter UI is not showing.
            if (IGameUI<FubenMain>.Instance(false) == null)
            {
                IGameUI<MainBottom>.Instance();
                IGameUI<MainTop>.Instance();
                IGameUI<MainHead>.Instance();
                IGameUI<MainDirectionBar>.Instance();
                if (UITuijianZrDetail.M_ISBATTLED)
                {
                    IGameUI<UITuijianZrDetail>.Instance().ShowPage(UITuijianZrDetail.M_IDX, UITuijianZrDetail.M_PAGE);
                }
                if (FashionManager.M_ISFASHIONBATTLED)
                {
                    IGameUI<UIFashionMainOther>.Instance();
                }
            }
            RedEnvelopeManage.ShowRedEnvelope(2); //自动弹出气泡
        }
        else if (m_CurMapConfig.m_uMapID >= MAPID_BATTLERANGE && BattleManager.m_bOnBattle)
        {
            // Battle setup runs only when BattleManager is in a battle, not on every battle-range
            // map.
            BattleManager.OnEnterScene();
            RedEnvelopeManage.ShowRedEnvelope(2); //自动弹出气泡
        }
        RoleDuplicate.UpdateGuideList();


        for (int i = ObjectManager.m_GameObjects.Count - 1; i >= 0; --i)
        {
            SceneObject o = ObjectManager.m_GameObjects[i];
            // 更新实物在地图中的位置，让他吸附着地表行走
            o.SetPosition(o.m_Position, true);
            if (o.m_Action != null)
                o.m_Action.ResetAnimation();
        }

        // At exactly level 3 on the main map a CG starts, the role is hidden and, when the "role2"
        // dummy exists, moved to its position and rotation.
        if (m_CurMapConfig.m_uMapID == MAPID_MAIN && RoleInfo.m_uLevel == 3)
        {
            CGManager.Init("q000_0.xml", true);
            ObjectManager.m_RoleObject.SetVisible(false);
            Dummy d = GetDummy("role2");
            if (d != null)
            {
                ObjectManager.m_RoleObject.SetPosition(d.m_vPos, true);
                ObjectManager.m_RoleObject.SetRotation(d.m_qRot);
            }
        }
    }

    /// <summary>
    /// Searches from the end, so with duplicate names the last dummy loaded is returned.
    /// </summary>
    internal static Dummy GetDummy(String strName)
    {
        if (m_Scene != null && m_Scene.m_Dummy != null)
            for (int i = m_Scene.m_Dummy.Count - 1; i >= 0; --i)
                if (m_Scene.m_Dummy[i].m_strName == strName)
                    return m_Scene.m_Dummy[i];
        return null;
    }

    // 高度检测。(从顶上往地面检测)
    internal static Vector3 GetHeight(Vector3 vPos)
    {
        // Casts straight down from 100 units above the point, up to 10000 units, against the
        // SceneObject layer; (5, 2, 7) starts at (5, 102, 7). Returns the whole hit point, or the
        // input unchanged when nothing is hit or no scene exists.
        if (m_Scene != null)
        {
            Vector3 topPos = new Vector3(vPos.x, vPos.y, vPos.z);
            topPos.y += 100.0f;
            Ray ray = new Ray(topPos, new Vector3(0, -1, 0));
            RaycastHit hitHeight = new RaycastHit();
            if (Physics.Raycast(ray, out hitHeight, 10000f, GetLayerMask(RenderLayer.SceneObject)))
                return hitHeight.point;
        }
        return vPos;
    }

    /// <summary>
    /// Returns the nearest visible scene object whose first BoxCollider is named "clickbox" and
    /// that also has a MeshCollider hit by the ray.
    /// </summary>
    internal static IRenderInstance PickObject(Ray ray)
    {
        if (m_Scene == null || m_Scene.m_SceneObject == null)
            return null;
        RaycastHit TestHit = new RaycastHit();
        float fMinZ = float.MaxValue;
        IRenderInstance previousObj = null;
        for (int i = m_Scene.m_SceneObject.Count - 1; i >= 0; --i)
        {
            IRenderInstance obj = m_Scene.m_SceneObject[i];
            if (!obj.IsVisible() || obj.GetRenderObject() == null)
                continue;

            BoxCollider boxC = obj.GetRenderObject().GetComponentInChildren(typeof(BoxCollider)) as BoxCollider;
            // The box test is a cheap filter that also skips objects whose box hit is not nearer
            // than the best so far; an object without a MeshCollider is skipped even when its box
            // is hit.
            if (boxC == null || boxC.name != "clickbox" || !boxC.Raycast(ray, out TestHit, float.MaxValue) || TestHit.distance >= fMinZ)
                continue;

            MeshCollider meshC = obj.GetRenderObject().GetComponentInChildren(typeof(MeshCollider)) as MeshCollider;
            if (meshC == null || !meshC.Raycast(ray, out TestHit, float.MaxValue))
                continue;
            // The distance kept comes from the mesh hit, which overwrote TestHit.
            if (TestHit.distance < fMinZ)
            {
                fMinZ = TestHit.distance;
                previousObj = obj;
            }
        }
        return previousObj;
    }

    /// <summary>
    /// Same two-stage test as PickObject, but for boxes named "box" and returning the nearest mesh
    /// hit point; vHit stays zero when nothing is hit.
    /// </summary>
    internal static Boolean IntersectStandable(Ray ray, out Vector3 vHit)
    {
        RaycastHit TestHit = new RaycastHit();
        vHit = Vector3.zero;
        if (m_Scene == null || m_Scene.m_SceneObject == null)
            return false;
        float fMinZ = float.MaxValue;
        for (int i = m_Scene.m_SceneObject.Count - 1; i >= 0; --i)
        {
            IRenderInstance obj = m_Scene.m_SceneObject[i];
            if (!obj.IsVisible() || obj.GetRenderObject() == null)
                continue;

            BoxCollider boxC = obj.GetRenderObject().GetComponentInChildren(typeof(BoxCollider)) as BoxCollider;
            if (boxC == null || boxC.name != "box" || !boxC.Raycast(ray, out TestHit, float.MaxValue) || TestHit.distance >= fMinZ)
                continue;

            MeshCollider meshC = obj.GetRenderObject().GetComponentInChildren(typeof(MeshCollider)) as MeshCollider;
            if (meshC == null || !meshC.Raycast(ray, out TestHit, float.MaxValue))
                continue;
            if (TestHit.distance < fMinZ)
            {
                fMinZ = TestHit.distance;
                vHit = TestHit.point;
            }
        }
        // True only when at least one mesh hit was recorded.
        return fMinZ < float.MaxValue;
    }

    /// <summary>
    /// Selection marker attached to a clicked NPC; destroyed on the next handled click and by
    /// DestroyData.
    /// </summary>
    private static IRenderInstance m_effectSelect = null;

    /// <summary>
    /// GeziManager updates on every call, even during a CG; the rest runs only when m_bClicked is
    /// false, m_bClickedLast is true and the input is not claimed by another use.
    /// </summary>
    internal static void UpdateInput()
    {
        GeziManager.Update();
        if (CGManager.m_bPlaying)
            return;
        InputManager.InputState state = InputManager.m_InputState[(int)InputManager.FingerType.mouse0];
        if (state.m_bClicked || !state.m_bClickedLast || state.m_UsingType != InputManager.InputUsingType.None)
            return;
        // 选中造型只清除，不做处理
        if (m_effectSelect != null)
        {
            m_effectSelect.Destroy();
            m_effectSelect = null;
        }
        // The pixel Y is subtracted from Screen.height; on a 720 pixel screen a Y of 100 becomes
        // 620.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, 0));
        SceneObject i = ObjectManager.IntersectObject(ray);
        NpcManager.InitLastNpcRotate(i);
        // Clicking any object other than the player's role sends the role toward it, passes it to
        // RobotManager, and marks non-fighters with the selection effect parented by object name.
        if (i != null && i != ObjectManager.m_RoleObject)
        {
            NpcManager.MoveToNpc(i);
            
            RobotManager.robotTouch(i);
            if (i.m_Type != ObjectManager.ObjectType.Fighter && m_effectSelect == null)
            {
                m_effectSelect = ResourceManager.CreateInstance("prefab/effect/scenes/effect_common_npcxuanzhong.prefab.fab");
                m_effectSelect.SetParentGameObject(i.m_strObjectName);
            }
        }
        else
        {
            // Clicking empty space clears the selected NPC and, when the ray hits the scene layer,
            // walks the role to the hit point and shows the move effect.
            NpcManager.m_CurSelectNPC = null;
            RaycastHit hitPos = new RaycastHit();
            if (ObjectManager.m_RoleObject != null
                && Physics.Raycast(ray, out hitPos, 10000f, 1 << (int)RenderLayer.SceneObject))
            {
                ActionMoving actionMove = ObjectManager.m_RoleObject.MoveTo(hitPos.point, 0f);
                if (actionMove != null)
                {
                    actionMove.CreateEffect();
                }
            }
        }
    }
}
