/*
 * Resource holding a prefab from an asset bundle, together with the material instances its
 * children need. On download it takes the bundle's main asset as the prefab and reads a
 * StringHolder named matname that pairs child objects with materials. Materials that are already
 * loaded are assigned at once, and the others are marked pending. Once no pending instance
 * remains, m_bMaterialComplete is set and InitSubInstance runs, either at the end of the download
 * or from SetObjectMaterial.
 */
using System;
using UnityEngine;

class ResourcePrefab : IRenderResource
{
    private GameObject m_PrefabObject = null;

    private InstanceMaterial[] m_InstanceMaterial = null;
    private bool m_bMaterialComplete = false;

    internal GameObject GetPrefabObject()
    {
        return m_PrefabObject;
    }

    internal override void OnDownloadComplete(AssetBundle assetBundle)
    {
        if (assetBundle != null)
        {
            if (assetBundle.mainAsset != null)
            {
                m_PrefabObject = (GameObject)assetBundle.mainAsset;
                StringHolder strHolder = assetBundle.Load("matname", typeof(StringHolder)) as StringHolder;
                if (strHolder != null)
                {
                    m_bMaterialComplete = false;
                    m_InstanceMaterial = new InstanceMaterial[strHolder.content.Length];
                    for (int i = 0; i < strHolder.content.Length; i++)
                    {
                        // Entries are split on ':'. For an entry such as mat:body:skin, the child
                        // named body gets material/skin.material. Entries that do not start with
                        // mat, or whose child is not found, leave a null slot that the
                        // completeness checks ignore.
                        string[] param = strHolder.content[i].Split(':');
                        if (param[0].StartsWith("mat"))
                        {
                            GameObject target = PlatformCaller.FindObjectRecursively(m_PrefabObject, param[1]);
                            if (target != null)
                            {
                                m_InstanceMaterial[i] = (InstanceMaterial)ResourceManager.CreateInstance("material/" + param[2] + ".material", ResourceManager.EParentType.RenderRoot, false, true, true, 0, m_bLoadDirect);
                                if (m_InstanceMaterial[i].m_bComplete)
                                {
                                    target.renderer.sharedMaterial = ((ResourceMaterial)m_InstanceMaterial[i].GetOwner()).m_Material;
                                }
                                else
                                {
                                    // Not loaded yet, so no material is assigned now. The instance
                                    // keeps this prefab and the child's name instead.
                                    m_InstanceMaterial[i].m_Prefab = this;
                                    m_InstanceMaterial[i].m_strObjectName = param[1];
                                }
                            }
                        }
                    }
                }
            }
        }

        // Without a matname list the array stays null, and InitSubInstance is not called here.
        if (m_InstanceMaterial != null)
        {
            for (int i = 0; i < m_InstanceMaterial.Length; i++)
            {
                if (m_InstanceMaterial[i] != null && (m_InstanceMaterial[i].m_bComplete == false))
                {
                    return;
                }
            }
            m_bMaterialComplete = true;
            InitSubInstance();
        }
    }

    internal override InstanceMaterial[] GetDependMaterial()
    {
        // Hands out the material instances only while some are still pending, and null once all
        // are complete.
        return m_bMaterialComplete ? null : m_InstanceMaterial;
    }

    internal void SetObjectMaterial(string strName, Material mat)
    {
        GameObject target = PlatformCaller.FindObjectRecursively(m_PrefabObject, strName);
        if (target != null && target.renderer != null)
        {
            target.renderer.sharedMaterial = mat;
        }

        // Same check as at the end of the download: any incomplete instance means return and wait.
        for (int i = 0; i < m_InstanceMaterial.Length; i++)
        {
            if (m_InstanceMaterial[i] != null && (m_InstanceMaterial[i].m_bComplete == false))
            {
                return;
            }
        }
        m_bMaterialComplete = true;
        InitSubInstance();
    }

    protected override IRenderInstance OnCreateInstance()
    {
        return new InstancePrefab();
    }

    protected override void OnDestroy()
    {
        if (m_PrefabObject != null)
        {
            GameObject.DestroyImmediate(m_PrefabObject, true);
        }

        if (m_InstanceMaterial != null)
        {
            for (int i = 0; i < m_InstanceMaterial.Length; i++)
            {
                if (m_InstanceMaterial[i] != null)
                {
                    m_InstanceMaterial[i].Destroy();
                }
            }
        }
    }
}
