/*
 * Stores a downloaded bundle's main asset as a texture, creates InstanceTexture instances, and
 * destroys that texture when the resource is destroyed.
 */
using UnityEngine;

class ResourceTexture : IRenderResource
{
	internal Texture2D m_Texture;
    internal override void OnDownloadComplete(AssetBundle assetBundle)
    {
        if (assetBundle != null)
        {
            m_Texture = (Texture2D)assetBundle.mainAsset;
        }
    }

    protected override IRenderInstance OnCreateInstance()
    {
        return new InstanceTexture();
    }

    protected override void OnDestroy()
    {
        if (m_Texture != null)
        {
            // Passing true allows destroying the texture even though it is an asset.
            GameObject.DestroyImmediate(m_Texture, true);
            m_Texture = null;
        }
    }
}
