/*
 * Keeps the audio clip taken from a downloaded asset bundle's main asset and creates audio
 * instances for it. When the resource is destroyed, it destroys the clip together with its asset.
 */
using System;
using UnityEngine;

class ResourceAudio : IRenderResource
{
    private AudioClip m_AudioClip;

    internal AudioClip GetAudioClip()
    {
        return m_AudioClip;
    }

    internal override void OnDownloadComplete(AssetBundle assetBundle)
    {
        if (assetBundle != null && assetBundle.mainAsset != null)
        {
            m_AudioClip = (AudioClip)assetBundle.mainAsset;
        }
    }

    protected override IRenderInstance OnCreateInstance()
    {
        return new InstanceAudio();
    }

    protected override void OnDestroy()
    {
        if (m_AudioClip != null)
        {
            UnityEngine.Object.DestroyImmediate(m_AudioClip, true);
        }
    }
}
