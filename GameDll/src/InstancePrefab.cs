/*
 * Clones the owner's prefab into m_RenderObject and prepares every renderer in the clone.
 * ResetShader, run over the whole hierarchy from OnCreate, rebinds each material's shader by name
 * and copies the lightmap fields onto the renderer. It also logs shaders whose names lack the
 * "Mobile" prefix and components that come back null. SetObjectMaterial and SetParticleScale later
 * adjust parts of that same clone.
 */
using System;
using UnityEngine;

class InstancePrefab : IRenderInstance
{
    /// <summary>
    /// Multiplies the existing texture scale rather than setting it, so calls compound: scaling by
    /// 2 twice gives 4 times the original. It does this on the object and all of its descendants.
    /// </summary>
    private void SetParticleScale(GameObject o, float fScaleX, float fScaleY)
    {
        ParticleSystemRenderer psr = o.GetComponent(typeof(ParticleSystemRenderer)) as ParticleSystemRenderer;
        if (psr != null && psr.material != null)
        {
            Vector2 scale = psr.material.mainTextureScale;
            psr.material.mainTextureScale = new Vector2(scale.x * fScaleX, scale.y * fScaleY);
        }
        for (int i = 0; i < o.transform.childCount; ++i)
        {
            SetParticleScale(o.transform.GetChild(i).gameObject, fScaleX, fScaleY);
        }
    }

    internal void SetParticleScale(float fScaleX, float fScaleY)
    {
        if (m_RenderObject != null)
        {
            SetParticleScale(m_RenderObject, fScaleX, fScaleY);
        }
    }

    void ResetShader(GameObject o, bool Recursively)
    {
        Renderer r = (Renderer)(object)o.GetComponent(typeof(Renderer));
        if (r != null && r.sharedMaterials != null)
        {
            for (int i = 0; i < r.sharedMaterials.Length; ++i)
            {
                if (r.sharedMaterials[i] != null)
                {
                    if (r.sharedMaterials[i].shader != null)
                    {
                        string shadername = r.sharedMaterials[i].shader.name;
                        if (!shadername.StartsWith("Mobile"))
                        {
                            MainLoop.LogError("invalid shader:" + shadername + " in: " + m_pOwner.m_strFileName +
                                " obj:" + o.name);
                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                Debug.Break();
                            }
                        }
                        // Reassigns the shader looked up under the same name, whether or not it
                        // was reported above. A name that Shader.Find cannot resolve leaves null.
                        r.sharedMaterials[i].shader = Shader.Find(shadername);
                    }
                }
            }

            // These values are copied only when ResetShader runs, so they must be set before
            // OnCreate or SetObjectMaterial to reach the renderers.
            r.lightmapIndex         = m_nLightMapIndex;
            r.lightmapTilingOffset  = m_vLightMapParamter;
        }

        foreach (Component c in o.GetComponents<Component>())
        {
            if (c == null)
            {
                MainLoop.LogError("missing script:" + o.name);
            }
        }

        if (Recursively)
        {
            foreach (Transform child in o.transform)
            {
                ResetShader(child.gameObject, true);
            }
        }
    }
    
    internal void SetObjectMaterial(string strName, Material mat)
    {
        GameObject find = PlatformCaller.FindObjectRecursively(m_RenderObject, strName);
        if (find != null)
        {
            find.renderer.sharedMaterial = mat;
            // Non-recursive: only the found object gets its shader rebound and the lightmap fields
            // applied.
            ResetShader(find, false);
        }
    }

    override protected void OnCreate()
    {
        GameObject pPrefab = ((ResourcePrefab)m_pOwner).GetPrefabObject();
        if (pPrefab != null)
        {
            m_RenderObject = GameObject.Instantiate(pPrefab);
            if (m_RenderObject != null)
            {
                ResetShader(m_RenderObject, true);
            }
        }
    }

    override protected void OnDestroy()
    {
        if (m_RenderObject != null)
        {
            GameObject.DestroyImmediate(m_RenderObject, true);
        }
    }
    
    internal int m_nSceneTexture            = 0;

    /// <summary>
    /// -1 leaves renderers without a lightmap until a real index is assigned.
    /// </summary>
    internal int     m_nLightMapIndex       = -1;
    internal Vector4 m_vLightMapParamter    = Vector4.zero;
}
