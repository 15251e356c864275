/*
 * Resource that keeps an asset bundle's main asset as a skeleton GameObject and creates
 * InstanceSkeleton instances. A null bundle or main asset leaves the object null. OnDestroy uses
 * DestroyImmediate with asset destruction allowed.
 */
using UnityEngine;

class ResourceSkeleton : IRenderResource
{
    private GameObject m_SkeletonObject = null;

    internal GameObject GetSkeletonObject()
    {
        return m_SkeletonObject;
    }

    internal override void OnDownloadComplete(AssetBundle assetBundle)
    {
        if (assetBundle != null)
        {
            if (assetBundle.mainAsset != null)
            {
                m_SkeletonObject = (GameObject)assetBundle.mainAsset;
            }
        }
    }

    protected override IRenderInstance OnCreateInstance()
    {
        return new InstanceSkeleton();
    }

    protected override void OnDestroy()
    {
        if (m_SkeletonObject != null)
        {
            GameObject.DestroyImmediate(m_SkeletonObject, true);
        }
    }
}
