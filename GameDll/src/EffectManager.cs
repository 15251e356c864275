/*
 * Loads visual, sound, camera-shake, grouped and randomly chosen effect definitions from
 * config/effect.csv, plays them by config ID, and tracks running instances in shared static lists.
 * PlayEffect looks up the config and adds the caller's delay to the configured one. It then either
 * queues a DelayEffect, or resolves a random pick and hands off to a Play...Direct method that
 * builds the instance through CreateEffect. OnUpdate must run every frame: it updates and removes
 * finished effects and starts queued ones whose time has come, giving them the ID returned at
 * queue time. CacheEffect and ClearCache preload and release resources per config ID, recording
 * the IDs they touch in a list owned by the caller.
 */
using UnityEngine;
using System.Collections.Generic;

static class EffectManager
{
    /// <summary>
    /// Shared counter for both instance IDs and delayed-effect IDs. It is pre-incremented, so
    /// issued IDs start at 1 and 0 stays free as PlayEffect's "nothing played" result.
    /// </summary>
    internal static uint m_uCurID = 0;
    internal static List<IEffect> m_EffectList = new List<IEffect>();
    internal static List<DelayEffect> m_DelayEffectList = new List<DelayEffect>();
    /// <summary>
    /// Filled by Init and null until then, in which case GetConfig finds nothing.
    /// </summary>
    internal static EffectConfig[] m_Config = null;
    /// <summary>
    /// CacheEffect adds an entry only when GetCache finds none for that ID, so each config ID has
    /// at most one entry at a time.
    /// </summary>
    internal static List<EffectCache> m_ListCacheEffect = new List<EffectCache>();

    internal class EffectCache
    {
        /// <summary>
        /// Config ID this entry belongs to, not an instance ID.
        /// </summary>
        internal uint m_uID;
        /// <summary>
        /// For random configs, the pick made while caching; PlayEffect reuses it so the variant
        /// played matches the one preloaded.
        /// </summary>
        internal uint m_uRandomResult;
        internal IRenderInstance m_CacheInstance;
    }

    internal class EffectRandom
    {
        internal uint[] m_RandomID;

    }
    internal class EffectShakeCameraData
    {
        internal Vector3 m_vOffset;
        internal uint m_uLength;
        internal uint m_uCount;
        internal float m_fShakeAcceleration;
    }

    internal class EffectConfig
    {
        internal uint m_uConfigID;
        internal IEffect.EEffectType m_EffectType;
        internal float m_fDelayTime;
        internal float m_fDelayMove;
        /// <summary>
        /// Type-specific settings; the object's runtime type follows m_EffectType and is cast back
        /// to that type wherever it is read.
        /// </summary>
        internal object m_Data;
    }

    /// <summary>
    /// 延迟播放的特效
    /// </summary>
    internal class DelayEffect
    {
        internal uint m_uEffectID;
        internal uint m_uConfigID;
        /// <summary>
        /// Absolute game time at which the effect should start, computed as the current time plus
        /// the speed-scaled delay.
        /// </summary>
        internal float m_fStartTime;

        internal Vector3 m_vStartPos;
        internal Vector3 m_vEndPos;

        internal string m_uStartPosBindObjectID;
        internal string m_uEndPosBindObjectID;

        internal float m_fSpeed;
        internal bool m_bBattleEffect;
    }

  
    /// <summary>
    /// Factory used by the Direct play methods: any type other than EffectArray or EffectAudio gets
    /// an EffectNormal object. The new effect is registered in m_EffectList before it is returned,
    /// so it is already tracked when the caller runs its Init.
    /// </summary>
    private static IEffect CreateEffect(IEffect.EEffectType type)
    {
        IEffect effect = null;
        switch (type)
        {
            case IEffect.EEffectType.EffectArray:
                effect = new EffectArray();
                break;
            case IEffect.EEffectType.EffectAudio:
                effect = new EffectAudio();
                break;
            default:
                effect = new EffectNormal();
                break;
        }

        effect.m_Type = type;

        // Shares the counter with queued delayed effects, so an ID identifies either kind
        // uniquely.
        effect.m_uEffectID = ++m_uCurID;
        effect.m_fStartTime = GameRoot.m_fTimeSinceGameStart;

        effect.m_qRot = new Quaternion(0, 0, 0, 1);
        effect.m_fSpeed = 1.0f;
        effect.m_fAdjustTime = 0;
        effect.m_bBattleEffect = false;

        m_EffectList.Add(effect);

        return effect;
    }

    /// <summary>
    /// Linear scan of the loaded configs that returns the first match, or null.
    /// </summary>
    private static EffectConfig GetConfig(uint uID)
    {
        if (m_Config != null)
        {
            for (int i = 0; i < m_Config.Length; ++i)
            {
                if (m_Config[i].m_uConfigID == uID)
                {
                    return m_Config[i];
                }
            }
        }
        return null;
    }
    internal static void Init()
    {
        // Cleared so that a repeated Init rebuilds the table from the file.
        m_Config = null;
        List<EffectConfig> listConfig = new List<EffectConfig>();
        CSVReader csv = new CSVReader("config/effect.csv");
        while (csv.NextLine())
        {
            uint defineid = csv.NextUInt(); // ID
            // Rows with ID 0 are skipped without reading the rest of their columns.
            if (defineid == 0 || GetConfig(defineid) != null)
            {
                continue;
            }

            EffectConfig econfig = new EffectConfig();
            listConfig.Add(econfig);

            econfig.m_uConfigID = defineid;
            econfig.m_EffectType = (IEffect.EEffectType)csv.NextUInt();
            econfig.m_fDelayTime = csv.NextFloat();
            econfig.m_fDelayMove = csv.NextFloat();
            // The columns after the four common ones depend on the type, so each branch reads its
            // own fields in file order.
            switch (econfig.m_EffectType)
            {
                case IEffect.EEffectType.NormalEffect:
                    {
                        EffectNormal.EffectNormalData data = new EffectNormal.EffectNormalData();
                        data.m_strFileName = csv.NextString(); // 资源文件名
                        data.m_uStartPosType = csv.NextUInt(); // 出发点类型
                        data.m_strStartBone = csv.NextString(); // 出发点绑定骨骼名
                        data.m_vStartOffset = csv.NextVector3(); // 出发点的偏移
                        data.m_uEndPosType = csv.NextUInt(); // 结束点类型
                        data.m_strEndBone = csv.NextString(); // 结束点绑定骨骼名
                        data.m_vEndOffset = csv.NextVector3(); // 结束点偏移
                        data.m_fLifeTime = csv.NextFloat(); // 生存时间
                        data.m_bTimeIsSpeed = csv.NextBool(); // 生存时间是不是速度
                        data.m_fAnimSpeed = csv.NextFloat(); // 动画播放速度
                        data.m_fAcceleration = csv.NextFloat(); // 飞行加速度
                        data.m_bPathReverse = csv.NextBool(); // 飞行反转路线
                        data.m_bRotateFromObject = csv.NextBool(); // 特效面向方向
                        // Rotation and scale are not columns; every normal effect starts with
                        // identity rotation and unit scale.
                        data.m_qRotate = Quaternion.identity;
                        data.m_vScale = Vector3.one;
                        econfig.m_Data = data;
                    }
                    break;
                case IEffect.EEffectType.EffectArray:
                    {
                        EffectArray.EffectArrayData data = new EffectArray.EffectArrayData();
                        data.m_uEffectID = csv.NextUIntArray();
                        econfig.m_Data = data;
                    }
                    break;
                case IEffect.EEffectType.EffectAudio:
                    {
                        EffectAudio.EffectAudioData data = new EffectAudio.EffectAudioData();
                        data.m_strFileName = csv.NextString();
                        econfig.m_Data = data;
                    }
                    break;
                case IEffect.EEffectType.EffectShakeCamera:
                    {
                        EffectShakeCameraData data = new EffectShakeCameraData();
                        data.m_vOffset = csv.NextVector3();
                        data.m_uLength = csv.NextUInt();
                        data.m_uCount = csv.NextUInt();
                        data.m_fShakeAcceleration = csv.NextFloat();
                        econfig.m_Data = data;
                    }
                    break;
                case IEffect.EEffectType.EffectRandom:
                    {
                        EffectRandom data = new EffectRandom();
                        data.m_RandomID = csv.NextUIntArray();
                        econfig.m_Data = data;
                    }
                    break;
                // An unknown type is logged, but the config is still kept, with m_Data left null.
                default:
                    MainLoop.LogError("无效的特效类型:" + econfig.m_uConfigID);
                    break;
            }
        }
        // The table is published only after the whole file has been read.
        m_Config = listConfig.ToArray();
    }

    /// <summary>
    /// Only reserves a fresh ID from the counter. No effect object is created or added to
    /// m_EffectList, so GetEffect returns null for this ID.
    /// </summary>
    internal static uint PlayEffectShakeCameraDirect(Vector3 vOffset, uint uLength, uint uCount, float fShakeAcceleration)
    {
        return ++m_uCurID;
    }

    internal static uint PlayEffectAudioDirect(Vector3 vStartPos, Vector3 vEndPos, string uStartPosBindObjectID, string uEndPosBindObjectID, EffectAudio.EffectAudioData data)
    {
        EffectAudio effect = CreateEffect(IEffect.EEffectType.EffectAudio) as EffectAudio;
        effect.m_Data = data;
        effect.Init();
        return effect.m_uEffectID;
    }

    /// <summary>
    /// All placement, speed and timing fields are set on the new array effect before its Init is
    /// called.
    /// </summary>
    internal static uint PlayEffectArrayDirect(Vector3 vStartPos, Vector3 vEndPos, string uStartPosBindObjectID, string uEndPosBindObjectID, EffectArray.EffectArrayData data, float fSpeed, float fAdjustTime, bool bBattleEffect)
    {
        EffectArray effect = CreateEffect(IEffect.EEffectType.EffectArray) as EffectArray;
        effect.m_vStartPos = vStartPos;
        effect.m_vEndPos = vEndPos;
        effect.m_uStartPosBindObjectID = uStartPosBindObjectID;
        effect.m_uEndPosBindObjectID = uEndPosBindObjectID;
        effect.m_Data = data;
        effect.m_fSpeed = fSpeed;
        effect.m_fAdjustTime = fAdjustTime;
        effect.m_bBattleEffect = bBattleEffect;
        effect.Init();

        return effect.m_uEffectID;
    }

    internal static uint PlayNormalEffectDirect(Vector3 vStartPos, Vector3 vEndPos, string uStartPosBindObjectID, string uEndPosBindObjectID, EffectNormal.EffectNormalData data, float fSpeed, float fAdjustTime, bool bBattleEffect)
    {
        EffectNormal effect = CreateEffect(IEffect.EEffectType.NormalEffect) as EffectNormal;
        effect.m_vStartPos = vStartPos;
        effect.m_vEndPos = vEndPos;
        effect.m_StartObjectID = uStartPosBindObjectID;
        effect.m_EndObjectID = uEndPosBindObjectID;
        effect.m_Data = data;
        effect.m_fSpeed = fSpeed;
        effect.m_fAdjustTime = fAdjustTime;
        effect.m_bBattleEffect = bBattleEffect;
        effect.Init();

        return effect.m_uEffectID;
    }

    /// <summary>
    /// Searches backwards and returns the most recently added entry for the ID, or null.
    /// </summary>
    static EffectCache GetCache(uint uID)
    {
        for (int i = m_ListCacheEffect.Count - 1; i >= 0; i--)
        {
            EffectCache cache = m_ListCacheEffect[i];
            if (cache.m_uID == uID)
            {
                return cache;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns true unless some cache entry for this ID has an instance whose owner is not yet
    /// complete; an ID that was never cached also counts as complete.
    /// </summary>
    internal static bool CacheComplete(uint uID)
    {
        for (int i = m_ListCacheEffect.Count - 1; i >= 0; i--)
        {
            EffectCache cache = m_ListCacheEffect[i];
            if (cache.m_uID == uID)
            {
                if (cache.m_CacheInstance != null && !cache.m_CacheInstance.GetOwner().m_bComplete)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// For each ID in the list, destroys and drops every cache entry with that ID, whichever other
    /// lists also recorded it. The list is then emptied so the caller can reuse it.
    /// </summary>
    internal static void ClearCache(List<uint> cacheList)
    {
        for (int i = cacheList.Count - 1; i >= 0; i--)
        {
            uint uEffectID = cacheList[i];
            for (int j = m_ListCacheEffect.Count - 1; j >= 0; j--)
            {
                EffectCache cache = m_ListCacheEffect[j];
                if (cache.m_uID == uEffectID)
                {
                    if (cache.m_CacheInstance != null)
                    {
                        cache.m_CacheInstance.Destroy();
                    }
                    m_ListCacheEffect.RemoveAt(j);
                }
            }
        }

        cacheList.Clear();
    }
    /// <summary>
    /// Preloads resources for a config and, recursively, for the configs it refers to. Each ID
    /// visited, nested ones included, is added once to cacheList, so a later ClearCache on that
    /// list releases them all.
    /// </summary>
    internal static void CacheEffect(uint uID, List<uint> cacheList)
    {
        EffectConfig config = GetConfig(uID);
        if (config == null)
        {
            MainLoop.LogError("Can't find cache effect id:" + uID);
            return;
        }
        if (cacheList != null && !cacheList.Contains(uID))
        {
            cacheList.Add(uID);
        }

        if (GetCache(uID) != null)
        {
            return;
        }
        EffectCache cc = new EffectCache();
        cc.m_uID = uID;
        // Added before the switch recurses, so an array or random config that refers back to an ID
        // already in progress stops at the GetCache check instead of recursing forever.
        m_ListCacheEffect.Add(cc);

        switch (config.m_EffectType)
        {
            case IEffect.EEffectType.NormalEffect:
                {
                    EffectNormal.EffectNormalData data = (EffectNormal.EffectNormalData)config.m_Data;

                    cc.m_CacheInstance = ResourceManager.CreateInstance(data.m_strFileName, ResourceManager.EParentType.CacheRoot, false, false);
                }
                break;
            case IEffect.EEffectType.EffectArray:
                {
                    EffectArray.EffectArrayData data = (EffectArray.EffectArrayData)config.m_Data;
                    // An array entry holds no instance of its own; its cache entry only marks the
                    // ID as handled.
                    for (int i = 0; i < data.m_uEffectID.Length; ++i)
                    {
                        CacheEffect(data.m_uEffectID[i], cacheList);
                    }
                }
                break;
            case IEffect.EEffectType.EffectAudio:
                {
                    EffectAudio.EffectAudioData data = (EffectAudio.EffectAudioData)config.m_Data;
                    cc.m_CacheInstance = ResourceManager.CreateInstance(data.m_strFileName, ResourceManager.EParentType.CacheRoot, false, false);
                }
                break;
            case IEffect.EEffectType.EffectRandom:
                {
                    EffectRandom data = (EffectRandom)config.m_Data;
                    // The pick is made once here and stored. With three IDs, Random.Range(0, 3)
                    // returns 0, 1 or 2, because the int overload excludes its upper bound.
                    cc.m_uRandomResult = data.m_RandomID[Random.Range(0, data.m_RandomID.Length)];
                    CacheEffect(cc.m_uRandomResult, cacheList);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Binds both ends to the same object: its position becomes both start and end point, and its
    /// ID both bind IDs. Returns 0 for a null object.
    /// </summary>
    internal static uint PlayEffect(uint uID, SceneObject bindObject, float fDelayTime = 0.0f, float fSpeed = 1.0f, float fAdjustTime = 0.0f, bool bBattleEffect = false)
    {
        if (bindObject == null)
        {
            return 0;
        }
        return PlayEffect(uID, bindObject.m_Position, bindObject.m_Position, bindObject.m_ObjectID, bindObject.m_ObjectID, fDelayTime, fSpeed, fAdjustTime, bBattleEffect);
    }
    internal static uint PlayEffect(uint uID, Vector3 vStartPos, Vector3 vEndPos, string uStartPosBindObjectID = null, string uEndPosBindObjectID = null, float fDelayTime = 0.0f, float fSpeed = 1.0f, float fAdjustTime = 0.0f, bool bBattleEffect = false)
    {
        EffectConfig config = GetConfig(uID);
        if (config == null)
        {
            MainLoop.LogError("Can't find effect id:" + uID);
            return 0;
        }

        uint uResultEffectID = 0;

        // A delay at or above this threshold, such as the float.MaxValue that OnUpdate passes,
        // skips queuing and the effect plays immediately.
        if (fDelayTime < 4.2949673e+9f)
        {
            // Example: a caller delay of 0.5, a config delay of 0.3 and speed 2 give (0.5 + 0.3) /
            // 2 = 0.4 seconds. A total of 0 or less plays at once.
            fDelayTime += config.m_fDelayTime;
            if (fSpeed != 1.0f)
            {
                fDelayTime = fDelayTime / fSpeed;
            }
            if (fDelayTime > 0)
            {
                DelayEffect delayEffect = new DelayEffect();
                // The queued entry gets its own ID now; OnUpdate later copies it onto the real
                // effect, so the caller's ID stays valid across the delay.
                delayEffect.m_uEffectID = ++m_uCurID;
                delayEffect.m_uConfigID = uID;
                delayEffect.m_fStartTime = GameRoot.m_fTimeSinceGameStart + fDelayTime;
                delayEffect.m_vStartPos = vStartPos;
                delayEffect.m_vEndPos = vEndPos;
                delayEffect.m_uStartPosBindObjectID = uStartPosBindObjectID;
                delayEffect.m_uEndPosBindObjectID = uEndPosBindObjectID;
                delayEffect.m_fSpeed = fSpeed;
                delayEffect.m_bBattleEffect = bBattleEffect;
                m_DelayEffectList.Add(delayEffect);
                return delayEffect.m_uEffectID;
            }
        }

        // Looked up by the original ID before the random resolution below, so a random config
        // reuses the pick stored by CacheEffect.
        EffectCache cacheConfig = GetCache(uID);

        // The chosen config replaces the random one and is then played by the switch below like a
        // direct config.
        if (config.m_EffectType == IEffect.EEffectType.EffectRandom)
        {
            EffectRandom data = (EffectRandom)config.m_Data;
            uint uEffectID = 0;
            if (cacheConfig != null)
            {
                uEffectID = cacheConfig.m_uRandomResult;
            }
            else
            {
                uEffectID = data.m_RandomID[Random.Range(0, data.m_RandomID.Length)];
            }
            config = GetConfig(uEffectID);

            if (config == null)
            {
                MainLoop.LogError("Can't find effect id:" + uEffectID + " in Random effect:" + uID);
                return 0;
            }
        }

        switch (config.m_EffectType)
        {
            case IEffect.EEffectType.NormalEffect:
                {
                    EffectNormal.EffectNormalData data = (EffectNormal.EffectNormalData)config.m_Data;
                    // Applies only to normal effects with a start bone. If the start object and
                    // that bone are found, the bone's world position replaces vStartPos; otherwise
                    // the given position is kept.
                    if (data.m_strStartBone.Length > 0)
                    {
                        SceneObject startobj = ObjectManager.GetObjectById(uStartPosBindObjectID);
                        if (startobj != null)
                        {
                            GameObject startGameObject = startobj.m_ObjectRender.FindGameObject(data.m_strStartBone);
                            if (startGameObject != null)
                            {
                                vStartPos = startGameObject.transform.position;
                            }
                        }
                    }
                    uResultEffectID = PlayNormalEffectDirect(vStartPos, vEndPos, uStartPosBindObjectID, uEndPosBindObjectID, data, fSpeed, fAdjustTime, bBattleEffect);
                }
                break;
            case IEffect.EEffectType.EffectArray:
                {
                    EffectArray.EffectArrayData data = (EffectArray.EffectArrayData)config.m_Data;
                    uResultEffectID = PlayEffectArrayDirect(vStartPos, vEndPos, uStartPosBindObjectID, uEndPosBindObjectID, data, fSpeed, fAdjustTime, bBattleEffect);
                }
                break;
            case IEffect.EEffectType.EffectAudio:
                {
                    EffectAudio.EffectAudioData data = (EffectAudio.EffectAudioData)config.m_Data;
                    uResultEffectID = PlayEffectAudioDirect(vStartPos, vEndPos, uStartPosBindObjectID, uEndPosBindObjectID, data);
                }
                break;
            case IEffect.EEffectType.EffectShakeCamera:
                {
                    EffectShakeCameraData data = (EffectShakeCameraData)config.m_Data;
                    uResultEffectID = PlayEffectShakeCameraDirect(data.m_vOffset, data.m_uLength, data.m_uCount, data.m_fShakeAcceleration);
                }
                break;
            default:
                MainLoop.LogError("Invalid effect type id:" + uID);
                break;
        }

        return uResultEffectID;
    }
    /// <summary>
    /// Active effects are walked backwards so RemoveAt does not skip the next element; any effect
    /// whose Update returns false is destroyed and removed.
    /// </summary>
    internal static void OnUpdate()
    {
        int i = m_EffectList.Count - 1;
        IEffect effect;
        for (; i >= 0; i--)
        {
            effect = m_EffectList[i];
            if (!effect.Update())
            {
                effect.Destroy();
                m_EffectList.RemoveAt(i);
            }
        }

        if (m_DelayEffectList.Count > 0)
        {
            for (i = m_DelayEffectList.Count - 1; i >= 0; i--)
            {
                DelayEffect effect1 = m_DelayEffectList[i];
                // Strict comparison, so a queued effect starts on the first update after its start
                // time has passed.
                if (effect1.m_fStartTime < GameRoot.m_fTimeSinceGameStart)
                {
                    // The delay has already been waited out, so a delay of float.MaxValue is
                    // passed to skip the delay step and play at once.
                    uint uNewEffect = PlayEffect(effect1.m_uConfigID, effect1.m_vStartPos, effect1.m_vEndPos, effect1.m_uStartPosBindObjectID, effect1.m_uEndPosBindObjectID, float.MaxValue, effect1.m_fSpeed, 0.0f, effect1.m_bBattleEffect);
                    effect = GetEffect(uNewEffect);
                    if (effect != null)
                    {
                        // Replaces the freshly issued ID with the one returned at queue time. When
                        // the play created no tracked object, as with camera shake, GetEffect
                        // finds nothing and no ID is replaced.
                        effect.m_uEffectID = effect1.m_uEffectID;
                    }
                    m_DelayEffectList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Only normal effects flagged as battle effects change speed; all others keep theirs. The cast
    /// holds because CreateEffect builds an EffectNormal for the NormalEffect type.
    /// </summary>
    internal static void SetBattleEffectSpeed(float fSpeed)
    {
        for (int i = m_EffectList.Count - 1; i >= 0; --i)
        {
            IEffect effect = m_EffectList[i];
            if (effect.m_Type == IEffect.EEffectType.NormalEffect && effect.m_bBattleEffect)
            {
                EffectNormal normalEffect = (EffectNormal)effect;
                normalEffect.SetSpeed(fSpeed);
            }
        }
    }

    /// <summary>
    /// Searches active effects only, newest first; a still-queued ID returns null here, even though
    /// EffectExisting reports it.
    /// </summary>
    internal static IEffect GetEffect(uint uID)
    {
        for (int i = m_EffectList.Count - 1; i >= 0; --i)
        {
            if (m_EffectList[i].m_uEffectID == uID)
            {
                return m_EffectList[i];
            }
        }
        return null;
    }
    internal static void SetEffectLayer(uint uID, int nLayer)
    {
        IEffect effect = GetEffect(uID);
        if (effect != null)
        {
            effect.SetLayer(nLayer);
        }
    }
    internal static bool EffectExisting(uint uID)
    {
        for (int i = m_EffectList.Count - 1; i >= 0; i--)
        {
            if (m_EffectList[i].m_uEffectID == uID)
            {
                return true;
            }
        }
        for (int i = m_DelayEffectList.Count - 1; i >= 0; i--)
        {
            if (m_DelayEffectList[i].m_uEffectID == uID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Destroys the first matching active effect and drops the first matching queued entry; a
    /// queued effect removed here never plays.
    /// </summary>
    internal static void RemoveEffect(uint uID)
    {
        int i = m_EffectList.Count - 1;
        for (; i >= 0; i--)
        {
            IEffect effect = m_EffectList[i];
            if (effect.m_uEffectID == uID)
            {
                m_EffectList.Remove(effect);
                effect.Destroy();
                break;
            }
        }

        for (i = m_DelayEffectList.Count - 1; i >= 0; i--)
        {
            DelayEffect delayEffect = m_DelayEffectList[i];
            if (delayEffect.m_uEffectID == uID)
            {
                m_DelayEffectList.Remove(delayEffect);
                break;
            }
        }
    }
}
