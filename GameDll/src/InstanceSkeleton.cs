using UnityEngine;

/// <summary>
/// Model built from a skeleton (".bone") resource: its own copy of the skeleton object, dressed
/// with a skin (".skin") loaded as a child instance whose mesh bones are bound by name to this
/// skeleton.
/// </summary>
class InstanceSkeleton : IRenderInstance
{
    // The skin instance; the model is not ready until its resource has loaded.
    internal IRenderInstance m_MeshRequest = null;
    internal string m_strSkin = null;
    // Skin meshes keep updating while off screen (fighters).
    internal bool m_bUpdateOffscreen = false;

    protected override void OnCreate()
    {
        GameObject pSkeletonObject = ((ResourceSkeleton)m_pOwner).GetSkeletonObject();

        if (pSkeletonObject != null)
            m_RenderObject = GameObject.Instantiate(pSkeletonObject);

        // A skin set before the skeleton was ready is bound now.
        if (m_MeshRequest != null && m_MeshRequest.m_bComplete)
            BindSkin(m_MeshRequest);
    }

    protected override void OnDestroy()
    {
        if (m_MeshRequest != null)
        {
            m_MeshRequest.Destroy();
            m_MeshRequest = null;
        }
        if (m_RenderObject != null)
        {
            GameObject.DestroyImmediate(m_RenderObject, true);
            m_RenderObject = null;
        }
    }

    /// <summary>
    /// Replaces the skin; the same skin again is left as it is. bOffscreen keeps the skin updating
    /// while off screen.
    /// </summary>
    internal void SetSkin(string strSkin, bool bOffscreen = false)
    {
        if (bOffscreen)
            m_bUpdateOffscreen = true;
        if (m_MeshRequest != null)
        {
            if (m_strSkin == strSkin)
                return;
            m_MeshRequest.Destroy();
            m_MeshRequest = null;
        }
        m_strSkin = strSkin;
        if (strSkin == null || strSkin.Length == 0)
            return;

        IRenderInstance pSkin = ResourceManager.CreateInstance(strSkin, this);
        m_MeshRequest = pSkin;
        if (pSkin.m_bComplete)
            BindSkin(pSkin);
        else
            pSkin.m_CompleteCallBack = BindSkin;
    }

    private void BindSkin(IRenderInstance pSkin)
    {
        GameObject pMeshObject = pSkin.GetRenderObject();
        if (m_RenderObject == null || pMeshObject == null || !(pSkin.GetOwner() is ResourceSkinMesh))
            return;

        StringHolder boneNames = ((ResourceSkinMesh)pSkin.GetOwner()).GetBoneName();
        foreach (SkinnedMeshRenderer smr in pMeshObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            if (boneNames != null && boneNames.content != null)
            {
                Transform[] bones = new Transform[boneNames.content.Length];
                for (int i = 0; i < bones.Length; ++i)
                {
                    bones[i] = FindBone(m_RenderObject.transform, boneNames.content[i]);
                }
                smr.bones = bones;
                if (bones.Length > 0)
                    smr.rootBone = bones[0];
            }
            smr.updateWhenOffscreen = m_bUpdateOffscreen;
        }
    }

    private static Transform FindBone(Transform t, string strName)
    {
        if (t.name == strName)
            return t;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform found = FindBone(t.GetChild(i), strName);
            if (found != null)
                return found;
        }
        return null;
    }
}
