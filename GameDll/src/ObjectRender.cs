/*
 * Keeps a scene object's visual parts, a model instance, an optional attached effect and a shadow,
 * under one parent instance created at construction, and builds or tears them down to match the
 * owner's visibility and the selected render config. UpdateRenderInstance is the entry point: it
 * looks up a config from m_uForceRenderer, reloads the model only when the config object changes
 * or no model is loaded, and otherwise only reconciles the effect with m_nEffectLevel. Position,
 * rotation, scale and color percent go to the parent instance, while animation, color, raycast and
 * name lookup go to the current model and do nothing when none is loaded.
 */
using System;
using UnityEngine;

class ObjectRender
{
    internal SceneObject m_Owner = null;

    internal IRenderInstance m_ShadowRenderer = null;
    internal IRenderInstance m_RendererParent = null;
    /// <summary>
    /// Config the current model was built from; UpdateRenderInstance compares it by reference to
    /// choose between reconciling the effect and a full rebuild.
    /// </summary>
    internal RenderConfig.Render m_RenderConfig = null;
    internal IRenderInstance m_RenderInstance = null;
    internal IRenderInstance m_EffectInstance = null;

    /// <summary>
    /// Zero means no effect unless the config's effect name already ends in .prefab.fab; a positive
    /// level is appended to the name and selects entry level-1 of the config's effect offset
    /// arrays.
    /// </summary>
    internal int m_nEffectLevel = 0;
    internal string m_strAnimType = null;
    /// <summary>
    /// Zero selects no config, which removes the model and effect even while the owner is visible.
    /// </summary>
    internal uint m_uForceRenderer = 0;
    internal float m_fSpeed = 1.0f;

    internal bool m_bShadowEnable = true;

    internal ObjectRender(SceneObject owner)
    {
        m_Owner = owner;
        m_fSpeed = 1f;
        m_RendererParent = ResourceManager.CreateEmptyInstance("ObjectRender", ResourceManager.EParentType.PlayerNPC);
    }
    internal void UpdateRenderInstance()
    {
        // When hidden, the model and effect are released but m_RenderConfig is kept; because
        // m_RenderInstance becomes null, the next visible update takes the rebuild branch anyway.
        if (!m_Owner.m_bVisible || !m_Owner.m_bConfigVisible)
        {
            if (m_EffectInstance != null)
            {
                m_EffectInstance.Destroy();
                m_EffectInstance = null;
            }
            if (m_RenderInstance != null)
            {
                m_RenderInstance.Destroy();
                m_RenderInstance = null;
            }
            if (m_bShadowEnable && m_ShadowRenderer == null)
            {
            }
        }
        else
        {
            RenderConfig.Render rc = null;
            if (m_uForceRenderer != 0)
            {
                rc = RenderConfig.GetConfig(m_uForceRenderer);
                if (rc == null)
                {
                    // An unknown id is logged and then handled like zero by the null check below.
                    MainLoop.LogError("invalid renderid:" + m_uForceRenderer + "   (" + m_Owner.m_strObjectName + ")");
                }
            }
            else
            {
                rc = null;
            }

            if (rc == null)
            {
                if (m_EffectInstance != null)
                {
                    m_EffectInstance.Destroy();
                    m_EffectInstance = null;
                }
                if (m_RenderInstance != null)
                {
                    m_RenderInstance.Destroy();
                    m_RenderInstance = null;
                }
                return;
            }

            // Same config object and a live model means only the effect needs checking, so the
            // model is not reloaded.
            if (rc == m_RenderConfig && m_RenderInstance != null)
            {
                // Effect names of length 0 or 1 count as no effect.
                if (rc.m_strEffect != null && rc.m_strEffect.Length > 1)
                {
                    if (m_nEffectLevel > 0 || rc.m_strEffect.EndsWith(".prefab.fab"))
                    {
                        string strEffectName = rc.m_strEffect;
                        if (!strEffectName.EndsWith(".prefab.fab"))
                        {
                            // For example, effect "fx/aura" at level 2 becomes
                            // "fx/aura2.prefab.fab".
                            strEffectName = strEffectName + m_nEffectLevel + ".prefab.fab";
                        }

                        // Recreated only when the wanted file differs from the loaded one, so
                        // repeated calls at the same level keep the existing effect.
                        if (m_EffectInstance == null || m_EffectInstance.GetOwner().m_strFileName != strEffectName)
                        {
                            if (m_EffectInstance != null)
                            {
                                m_EffectInstance.Destroy();
                            }
                            bool bOffscreen = m_Owner.m_Type == ObjectManager.ObjectType.Fighter;
                            m_EffectInstance = ResourceManager.CreateInstance(strEffectName, m_RenderInstance, bLoadDirect: false);
                            m_EffectInstance.SetParentGameObject(rc.m_strEffectBone);
                            // Level 2 reads entry 1 and level 0 reads entry 0, so the position,
                            // rotation and scale arrays need at least m_nEffectLevel entries.
                            int index = m_nEffectLevel > 0 ? m_nEffectLevel - 1 : 0;
                            m_EffectInstance.SetPosition(rc.m_vEffectPos[index]);
                            m_EffectInstance.SetRotation(rc.m_qRotate[index]);
                            m_EffectInstance.SetScale(rc.m_vEffectScale[index]);
                        }
                    }
                    else if (m_EffectInstance != null)
                    {
                        m_EffectInstance.Destroy();
                        m_EffectInstance = null;
                    }
                }
                else
                {
                    if (m_EffectInstance != null)
                    {
                        m_EffectInstance.Destroy();
                        m_EffectInstance = null;
                    }
                }
            }
            else
            {
                // Recorded before loading, so later calls with this config take the cheaper
                // effect-only branch while the model exists.
                m_RenderConfig = rc;

                if (m_EffectInstance != null)
                {
                    m_EffectInstance.Destroy();
                    m_EffectInstance = null;
                }
                if (m_RenderInstance != null)
                {
                    m_RenderInstance.Destroy();
                    m_RenderInstance = null;
                }

                // Fighters load the battle file and pass priority 0; other objects pass their
                // distance to the role object as fPRI, or 0 when there is no role object.
                bool bOffscreen = m_Owner.m_Type == ObjectManager.ObjectType.Fighter;
                string strFileName = bOffscreen ? rc.m_strBattleFileName : rc.m_strFileName;
                float dis = ObjectManager.m_RoleObject != null ? Vector3.Distance(m_Owner.m_Position, ObjectManager.m_RoleObject.m_Position) : 0f;
                if (bOffscreen)
                {
                    dis = 0f;
                }
                m_RenderInstance = ResourceManager.CreateInstance(strFileName, m_RendererParent, fPRI: dis, bLoadDirect: false);
                // The skin is applied only when the config names one and the loaded instance is an
                // InstanceSkeleton; fighters also get offscreen updating switched on first.
                if (rc.m_strSkin != null && rc.m_strSkin.Length > 0 && m_RenderInstance is InstanceSkeleton)
                {
                    if (m_Owner.m_Type == ObjectManager.ObjectType.Fighter)
                    {
                        ((InstanceSkeleton)m_RenderInstance).m_bUpdateOffscreen = true;
                    }
                    ((InstanceSkeleton)m_RenderInstance).SetSkin(rc.m_strSkin, bOffscreen);
                }

                if (rc.m_strEffect != null && rc.m_strEffect.Length > 1)
                {
                    if (m_nEffectLevel > 0 || rc.m_strEffect.EndsWith(".prefab.fab"))
                    {
                        string strEffectName = rc.m_strEffect;
                        if (!strEffectName.EndsWith(".prefab.fab"))
                        {
                            strEffectName = strEffectName + m_nEffectLevel + ".prefab.fab";
                        }

                        // Unlike the reconcile branch, the new effect is parented to the freshly
                        // loaded model and gets the same priority distance.
                        m_EffectInstance = ResourceManager.CreateInstance(strEffectName, m_RenderInstance, fPRI: dis, bLoadDirect: false);
                        m_EffectInstance.SetParentGameObject(rc.m_strEffectBone);
                        int index = m_nEffectLevel > 0 ? m_nEffectLevel - 1 : 0;
                        m_EffectInstance.SetPosition(rc.m_vEffectPos[index]);
                        m_EffectInstance.SetRotation(rc.m_qRotate[index]);
                        m_EffectInstance.SetScale(rc.m_vEffectScale[index]);
                    }
                }

                // The shadow is created once under the parent and is left in place by later
                // rebuilds.
                if (m_bShadowEnable && m_ShadowRenderer == null)
                {
                    m_ShadowRenderer = ResourceManager.CreateInstance("prefab/other/other_shadow.prefab.fab", m_RendererParent, bLoadDirect: false);
                }

                // Re-applies the owner's stored scale, rotation and position now that the new
                // instance exists.
                m_Owner.SetScale(m_Owner.m_vScale);
                m_Owner.SetRotation(m_Owner.m_qRotation);
                m_Owner.SetPosition(m_Owner.m_Position, true);

                if (m_Owner.m_Action != null)
                {
                    // The new model starts without the owner's current animation, so the action
                    // resets it.
                    m_Owner.m_Action.ResetAnimation();
                }

                if (m_Owner == ObjectManager.m_RoleObject)
                {
                    ObjectManager.CacheRoleRender();
                }
                if (m_Owner.m_strObjectName.Length > 0)
                {
                    // Names the parent's render object after the owner; an empty name keeps the
                    // one given at construction.
                    m_RendererParent.GetRenderObject().name = m_Owner.m_strObjectName;
                }
            }
        }
    }
    /// <summary>
    /// Effect and model fields are cleared after release; the parent and shadow are destroyed
    /// without clearing their fields.
    /// </summary>
    internal void Destroy()
    {
        if (m_EffectInstance != null)
        {
            m_EffectInstance.Destroy();
            m_EffectInstance = null;
        }
        if (m_RenderInstance != null)
        {
            m_RenderInstance.Destroy();
            m_RenderInstance = null;
        }
        m_RendererParent.Destroy();
        if (m_ShadowRenderer != null)
        {
            m_ShadowRenderer.Destroy();
        }
    }
    internal void SetPosition(Vector3 pos)
    {
        m_RendererParent.SetPosition(pos);
    }
    internal void SetRotation(Quaternion qRot)
    {
        m_RendererParent.SetRotation(qRot);
    }
    /// <summary>
    /// When scaling is enabled the owner scale is multiplied per axis by the config scale, so
    /// (2,2,2) with config (0.5,1,1) gives (1,2,2); with no config it is used unchanged, and with
    /// scaling disabled the parent is set to unit scale.
    /// </summary>
    internal void SetScale(Vector3 vScale)
    {
        if (m_Owner.m_bScaleEnable)
        {
            if (m_RenderConfig != null)
            {
                vScale.x = vScale.x * m_RenderConfig.m_vScale.x;
                vScale.y = vScale.y * m_RenderConfig.m_vScale.y;
                vScale.z = vScale.z * m_RenderConfig.m_vScale.z;
            }
            m_RendererParent.SetScale(vScale);
        }
        else
        {
            m_RendererParent.SetScale(Vector3.one);
        }
    }
    internal void SetSpeed(float fSpeed)
    {
        // The speed is stored even when no model is loaded.
        m_fSpeed = fSpeed;
        if (m_RenderInstance != null)
        {
            m_RenderInstance.SetAnimSpeed(m_fSpeed);
        }
    }
    internal void SetColorPercent(Color color)
    {
        if (m_RenderInstance != null)
        {
            m_RenderInstance.SetColor(color);
        }
    }
    /// <summary>
    /// Goes to the parent rather than the model, and checks the parent for null.
    /// </summary>
    internal void SetColorPercentOpacity(float fPercent, Color color)
    {
        if (m_RendererParent != null)
        {
            m_RendererParent.SetColorPercent(fPercent, color);
        }
    }
    /// <summary>
    /// Returns null for an empty name or when no model or render object exists; otherwise searches
    /// recursively beneath the model's render object.
    /// </summary>
    internal GameObject FindGameObject(string strName)
    {
        if (strName == null || strName.Length == 0)
        {
            return null;
        }
        if (m_RenderInstance != null && m_RenderInstance.GetRenderObject() != null)
        {
            return PlatformCaller.FindObjectRecursively(m_RenderInstance.GetRenderObject(), strName);
        }
        return null;
    }


    internal void PlayAnim(string strAnimName, float fBlendTime = 0.3f, float fAdjustTime = 0f, bool bForceRestart = false)
    {
        if (m_RenderInstance != null)
        {
            m_RenderInstance.PlayAnim(strAnimName, fBlendTime, fAdjustTime, bForceRestart);
        }
    }
    internal float GetAnimLength(string strAnimName)
    {
        if (m_RenderInstance != null)
        {
            return m_RenderInstance.GetAnimLength(strAnimName);
        }
        return 0f;
    }
    /// <summary>
    /// Returns false without touching result when no model is loaded.
    /// </summary>
    internal bool Raycast(Ray ray, ref RaycastHit result)
    {
        if (m_RenderInstance != null)
        {
            return m_RenderInstance.Raycast(ray, ref result);
        }
        return false;
    }
}
