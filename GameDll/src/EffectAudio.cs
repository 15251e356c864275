/*
 * Wraps one audio file as a timed effect. Init starts creating its render instance and allows 5000
 * time units for loading. Update returns true until loading completes. On the first completed call
 * it fetches the clip, plays it and sets the deadline to now plus the clip length times 1000, so a
 * 2.5 second clip adds 2500. Update returns false once the deadline passes or when no clip is
 * found.
 */
using UnityEngine;

class EffectAudio : IEffect
{
  internal class EffectAudioData
  {
    internal string m_strFileName;
  };
  internal EffectAudioData m_Data;
  IRenderInstance m_RenderInstance = null;

  internal override void Init()
  {
    m_RenderInstance = ResourceManager.CreateInstance(m_Data.m_strFileName, ResourceManager.EParentType.Effect, false, false, true);
    m_fEndTime = GameRoot.m_fTimeSinceGameStart + 5000;
  }

  internal override void Destroy()
  {
    if (m_RenderInstance != null)
    {
      m_RenderInstance.Destroy();
    }
  }

  internal bool m_bPlaying = false;
  float m_fEndTime = float.MaxValue;
  internal override bool Update()
  {
    if (GameRoot.m_fTimeSinceGameStart > m_fEndTime)
    {
      return false;
    }

    if (!m_RenderInstance.m_bComplete)
    {
      return true;
    }

    if (!m_bPlaying)
    {
      m_bPlaying = true;
      AudioClip ac = ((ResourceAudio)m_RenderInstance.GetOwner()).GetAudioClip();
      if (ac == null)
      {
        return false;
      }
      AudioManager.Play(m_RenderInstance ,1);
      m_fEndTime = GameRoot.m_fTimeSinceGameStart + (uint)(ac.length * 1000);
    }
    return true;
  }
}
