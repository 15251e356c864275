/*
 * Plays looping background music through one AudioSource and short sounds through a pool of ten
 * AudioSources, all added to the main camera by Init. Music changes go through a small state
 * machine: SetMusic queues a request instance and starts a fade-out, and each Update call moves
 * the fade on, destroys the old track, promotes the request, waits while it loads and then fades
 * it in over SWITCH_TIME. Sounds are looked up by file name among instances preloaded by Init, or
 * created on demand and kept in m_ListOnce until Update sees they have stopped and destroys them.
 * Instances are linked to pooled sources only through their AudioClip. Init must run before the
 * other methods, since they use the sources it creates.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class AudioManager
{
    /// <summary>
    /// Out fades the current track down and then swaps in the request, Loading waits for the new
    /// instance to finish loading, In fades up, and Idle leaves the volume alone.
    /// </summary>
    private enum MusicState
    {
        In,
        Out,
        Loading,
        Idle,
    };

    /// <summary>
    /// Fade length, in the same time units as GameRoot.m_fTimeSinceGameStart, which every fade is
    /// measured against.
    /// </summary>
    private const float SWITCH_TIME = 1.0f;

    private static AudioSource m_Music;
    private static MusicState m_MusicState;
    /// <summary>
    /// The track whose clip m_Music is playing; it is destroyed and replaced by m_MusicRequest when
    /// a fade-out ends.
    /// </summary>
    private static IRenderInstance m_MusicInstance;
    private static IRenderInstance m_MusicRequest;
    /// <summary>
    /// The last instance played with bVoice set, kept so that the next voice sound can cut it off.
    /// </summary>
    private static IRenderInstance m_Voice;
    /// <summary>
    /// The last sound started by PlayUIAudio, which blocks a new UI sound while this one still
    /// counts as playing.
    /// </summary>
    private static IRenderInstance m_UI;
    /// <summary>
    /// Fade factor from 0 to 1 that scales the music volume; it persists between calls so that a
    /// new fade-out can start from the current level.
    /// </summary>
    private static float m_fSwitchPercent;
    private static float m_fSwitchTime;
    /// <summary>
    /// m_ListAudio holds the instances preloaded by Init and is never pruned; m_ListOnce holds
    /// instances created on demand, and Update destroys them once they have finished.
    /// </summary>
    private static List<IRenderInstance> m_ListAudio = new List<IRenderInstance>();
    private static List<IRenderInstance> m_ListOnce = new List<IRenderInstance>();
    /// <summary>
    /// Play takes the first source that is not playing; when all ten are busy, the sound is not
    /// played.
    /// </summary>
    private static AudioSource[] m_Audio = new AudioSource[10];

    internal static void Init()
    {
        m_MusicInstance = null;
        m_MusicRequest = null;
        m_Voice = null;
        m_MusicState = MusicState.Idle;
        // Starting at 1 makes the first SetMusic set m_fSwitchTime to the current time, and
        // because m_Music has no clip yet, Update ends that Out state on its first pass.
        m_fSwitchPercent = 1.0f;

        // Camera.main must exist when Init runs, because every source is attached to its
        // GameObject.
        m_Music = Camera.main.gameObject.AddComponent<AudioSource>();
        m_Music.loop = true;
        for (int i = 0; i < m_Audio.Length; i++)
        {
            m_Audio[i] = Camera.main.gameObject.AddComponent<AudioSource>();
            m_Audio[i].loop = false;
        }
        CacheAudio("audio/anchu_anjian.wav.audio");
        CacheAudio("audio/anchu_anjiancuowu.wav.audio");
        CacheAudio("audio/anchu_fanhui.wav.audio");
        CacheAudio("audio/anchu_fanye.wav.audio");
        CacheAudio("audio/anchu_guanbi.wav.audio");
        CacheAudio("audio/yinxiao_dengluchenggong.wav.audio");
        CacheAudio("audio/yinxiao_feichuanqifei.wav.audio");
        CacheAudio("audio/yinxiao_kaibaoxiang.wav.audio");
        CacheAudio("audio/yinxiao_tunyandongxi.wav.audio");
        CacheAudio("audio/yinxiao_wupinhecheng.wav.audio");
        CacheAudio("audio/yinxiao_wupinshengji.wav.audio");
        CacheAudio("audio/yinxiao_yaoqianshu.wav.audio");
        CacheAudio("audio/yinxiao_zhuangbeijinglian.wav.audio");
        CacheAudio("audio/yinxiao_zhuangbeijinglian.wav.audio");
        CacheAudio("audio/yinxiao_zhaomu.wav.audio");
        CacheAudio("audio/yinxiao_zhuangbei.wav.audio");
        CacheAudio("audio/yinxiao_zhandouli.wav.audio");
        CacheAudio("audio/yinxiao_yaoqianshu.wav.audio");
        CacheAudio("audio/yinxiao_xuemaidianji.wav.audio");
        CacheAudio("audio/yinxiao_xuemai.wav.audio");
        CacheAudio("audio/yinxiao_xinzhangjie.wav.audio");
        CacheAudio("audio/yinxiao_wupinshengji.wav.audio");
        CacheAudio("audio/yinxiao_wupinhecheng.wav.audio");
        CacheAudio("audio/yinxiao_uitexiao5.wav.audio");
        CacheAudio("audio/yinxiao_uitexiao4.wav.audio");
        CacheAudio("audio/yinxiao_uitexiao3.wav.audio");
        CacheAudio("audio/yinxiao_uitexiao2.wav.audio");
        CacheAudio("audio/yinxiao_uitexiao1.wav.audio");
        CacheAudio("audio/yinxiao_tishi2.wav.audio");
        CacheAudio("audio/yinxiao_tishi1.wav.audio");
        CacheAudio("audio/yinxiao_tebiejiangli.wav.audio");
        CacheAudio("audio/yinxiao_renwushengji.wav.audio");
        CacheAudio("audio/yinxiao_tunyandongxi.wav.audio");
        CacheAudio("audio/yinxiao_kaibaoxiang.wav.audio");
        CacheAudio("audio/yinxiao_huodewuping.wav.audio");
        CacheAudio("audio/yinxiao_feichuanqifei.wav.audio");
        CacheAudio("audio/yinxiao_dengluchenggong.wav.audio");
        CacheAudio("audio/yinxiao_chuansong.wav.audio");
        CacheAudio("audio/yinxiao_foot.wav.audio");

    }

    private static void CacheAudio(string strFileName)
    {
        IRenderInstance Instance = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.RenderRoot, false, false, true, 0.0f, false);
        m_ListAudio.Add(Instance);
    }

    internal static void SetSpeed(float fSpeed)
    {
    }

    internal static void Update()
    {
        // The music state only advances while music is enabled; the cleanup of finished sounds
        // below runs either way.
        if (ConfigManager.m_UserData.m_bEnableMusic)
        {
            AudioClip Clip;
            switch (m_MusicState)
            {
            case MusicState.Loading:
                // Playback starts at volume 0 and records the start time so that the In case can
                // fade it up.
                if (m_MusicInstance.m_bComplete)
                {
                    m_fSwitchTime = GameRoot.m_fTimeSinceGameStart;                    
                    m_MusicState = MusicState.In;
                    m_Music.volume = 0.0f;
                    Clip = (m_MusicInstance.GetOwner() as ResourceAudio).GetAudioClip();
                    m_Music.clip = Clip;
                    m_Music.Play();
                }
                break;
            case MusicState.In:
                // Example: 0.4 time units after m_fSwitchTime, the percent is 0.4; once it passes
                // 1, it is clamped and the state becomes Idle.
                m_fSwitchPercent = (GameRoot.m_fTimeSinceGameStart - m_fSwitchTime) / SWITCH_TIME;
                if (m_fSwitchPercent > 1.0f)
                {
                    m_fSwitchPercent = 1.0f;
                    m_MusicState = MusicState.Idle;
                }
                // Example: m_nMusicVolume 120 at a percent of 0.5 gives 120 / 240 * 0.5 = 0.25.
                m_Music.volume = ConfigManager.m_UserData.m_nMusicVolume / 240.0f * m_fSwitchPercent;
                break;
            case MusicState.Out:
                // The percent falls from 1 to 0; SetMusic sets m_fSwitchTime back so that this
                // formula starts at the level the music already had.
                m_fSwitchPercent = 1.0f - (GameRoot.m_fTimeSinceGameStart - m_fSwitchTime) / SWITCH_TIME;
                // The fade-out also ends at once when there is no clip or the source has stopped,
                // so nothing waits out a silent fade.
                if (m_fSwitchPercent < 0.0f || m_Music.clip == null || !m_Music.isPlaying)
                {
                    m_fSwitchPercent = 0.0f;
                    m_Music.Stop();
                    m_Music.clip = null;
                    if (m_MusicInstance != null)
                    {
                        m_MusicInstance.Destroy();
                    }
                    // A null request means the music just ends, and the state goes to Idle.
                    m_MusicInstance = m_MusicRequest;
                    m_MusicRequest = null;
                    if (m_MusicInstance != null)
                    {
                        // A request that has already loaded skips Loading and starts fading in at
                        // once.
                        if (m_MusicInstance.m_bComplete)
                        {
                            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart;
                            m_MusicState = MusicState.In;
                            m_Music.volume = 0.0f;
                            Clip = (m_MusicInstance.GetOwner() as ResourceAudio).GetAudioClip();
                            m_Music.clip = Clip;
                            m_Music.Play();
                        }
                        else
                        {
                            m_MusicState = MusicState.Loading;
                        }
                    }
                    else
                    {
                        m_MusicState = MusicState.Idle;
                    }
                }
                else
                {
                    m_Music.volume = ConfigManager.m_UserData.m_nMusicVolume / 240.0f * m_fSwitchPercent;
                }
                break;
            }
        }

        // The loop runs backwards so that RemoveAt does not shift items that have not been checked
        // yet.
        for (int i = m_ListOnce.Count - 1; i >= 0; i--)
        {
            if (!IsPlaying(m_ListOnce[i]))
            {
                m_ListOnce[i].Destroy();
                m_ListOnce.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// An instance still loading counts as playing, so Update does not destroy sounds that are
    /// waiting to start. A loaded instance matches any pooled source with the same clip, so two
    /// instances sharing a clip cannot be told apart.
    /// </summary>
    private static bool IsPlaying(IRenderInstance instance)
    {
        InstanceAudio instanceaudio = instance as InstanceAudio;

        if (instanceaudio.m_bComplete)
        {
            AudioClip Clip = (instanceaudio.GetOwner() as ResourceAudio).GetAudioClip();
            for (int j = 0; j < m_Audio.Length; j++)
            {
                if (m_Audio[j].clip == Clip && m_Audio[j].isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does nothing when sounds are disabled or all ten sources are busy; fSpeed becomes the source
    /// pitch.
    /// </summary>
    internal static void Play(IRenderInstance pInstance, float fSpeed = 1.0f)
    {
        if (!ConfigManager.m_UserData.m_bEnableAudio)
        {
            return;
        }
        AudioSource Source = null;
        for (int i = 0; i < m_Audio.Length; i++)
        {
            if (!m_Audio[i].isPlaying)
            {
                Source = m_Audio[i];
                break;
            }
        }
        if (Source != null)
        {            
            if ((pInstance.GetOwner() as ResourceAudio).GetAudioClip() != null)
            {
                Source.pitch = fSpeed;
                // Example: m_nAudioVolume 50 gives a volume of 0.5.
                Source.volume = (ConfigManager.m_UserData.m_nAudioVolume / 100.0f);
                Source.clip = (pInstance.GetOwner() as ResourceAudio).GetAudioClip();
                Source.Play();
            }
            else
            {
                (pInstance as InstanceAudio).m_PlayOnCreate = true;
                (pInstance as InstanceAudio).m_bCreateable = true;
            }
        }        
    }

    /// <summary>
    /// Clearing each clip stops clip matching from linking these sources to old sounds. All
    /// on-demand instances are destroyed, while preloaded ones are kept.
    /// </summary>
    internal static void StopAllAudio()
    {
        for (int j = 0; j < m_Audio.Length; j++)
        {
            if (m_Audio[j].isPlaying)
            {
                m_Audio[j].clip = null;
                m_Audio[j].Stop();
            }
        }

        for (int i = m_ListOnce.Count - 1; i >= 0; i--)
        {
            m_ListOnce[i].Destroy();
        }
        m_ListOnce.Clear();
    }

    /// <summary>
    /// Stops every pooled source playing this instance's clip, including sources started through
    /// another instance with the same clip. The instance is destroyed only if it is in m_ListOnce.
    /// </summary>
    internal static void Stop(IRenderInstance instance)
    {
        if (instance == null)
        {
            return;
        }

        AudioClip Clip = (instance.GetOwner() as ResourceAudio).GetAudioClip();
        for (int j = 0; j < m_Audio.Length; j++)
        {
            if (m_Audio[j].clip == Clip && m_Audio[j].isPlaying)
            {
                m_Audio[j].clip = null;
                m_Audio[j].Stop();
            }
        }

        for (int i = m_ListOnce.Count - 1; i >= 0; i--)
        {
            if (m_ListOnce[i] == instance)
            {
                instance.Destroy();
                m_ListOnce.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Only one UI sound plays at a time; a request made while the previous one is playing or
    /// loading is dropped.
    /// </summary>
    internal static void PlayUIAudio(string strFileName)
    {
        if (m_UI != null && IsPlaying(m_UI))
        {
            return;
        }

        m_UI = Play(strFileName, false);
    }

    /// <summary>
    /// Returns null when the file is not of audio type or sounds are disabled. The search checks
    /// preloaded instances first and then on-demand ones, newest first.
    /// </summary>
    internal static IRenderInstance Play(string strFileName, bool bVoice = false)
    {
        if (ResourceManager.GetResourceType(strFileName) != ResourceManager.EResourceType.Audio || !ConfigManager.m_UserData.m_bEnableAudio)
        {
            return null;
        }

        IRenderInstance instance = null;
        for (int i = m_ListAudio.Count - 1; i >= 0; i--)
        {
            if (m_ListAudio[i].GetOwner().GetFileName() == strFileName)
            {
                instance = m_ListAudio[i];
                break;
            }
        }

        if (instance == null)
        {
            for (int i = m_ListOnce.Count - 1; i >= 0; i--)
            {
                if (m_ListOnce[i].GetOwner().GetFileName() == strFileName)
                {
                    instance = m_ListOnce[i];
                    break;
                }
            }
        }

        // A different previous voice is stopped and, if it is on demand, destroyed. Replaying the
        // same instance only stops its sources, so the instance stays alive to be played again.
        if (bVoice && m_Voice != null)
        {
            if (m_Voice != instance)
            {
                Stop(m_Voice);
            }
            else
            {
                AudioClip Clip = (m_Voice.GetOwner() as ResourceAudio).GetAudioClip();
                for (int j = 0; j < m_Audio.Length; j++)
                {
                    if (m_Audio[j].clip == Clip && m_Audio[j].isPlaying)
                    {
                        m_Audio[j].clip = null;
                        m_Audio[j].Stop();
                    }
                }
            }
        }

        if (instance != null)
        {
            Play(instance);
        }
        else
        {
            // A new instance plays at once if it has loaded, or is flagged to play on creation,
            // and it goes into m_ListOnce so that Update destroys it when it is done.
            instance = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.RenderRoot, false, true, true, 0.0f, false);
            if (instance != null)
            {
                if (instance.m_bComplete)
                {
                    Play(instance);
                }
                else
                {
                    (instance as InstanceAudio).m_PlayOnCreate = true;
                }
                m_ListOnce.Add(instance);
            }
        }

        if (instance != null && bVoice)
        {
            m_Voice = instance;
        }

        return instance;
    }

    /// <summary>
    /// Stops the first preloaded match and the first on-demand match, searching each list from its
    /// end.
    /// </summary>
    internal static void Stop(string strFileName)
    {
        for (int i = m_ListAudio.Count - 1; i >= 0; i--)
        {
            if (m_ListAudio[i].GetOwner().GetFileName() == strFileName)
            {
                Stop(m_ListAudio[i]);
                break;
            }
        }

        for (int i = m_ListOnce.Count - 1; i >= 0; i--)
        {
            if (m_ListOnce[i].GetOwner().GetFileName() == strFileName)
            {
                Stop(m_ListOnce[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Disables the music source and the pooled sources without changing the music state or the
    /// instance lists.
    /// </summary>
    internal static void StopAll()
    {
        m_Music.enabled = false;
        for (int i = 0; i < m_Audio.Length; i++)
        {
            m_Audio[i].enabled = false;
        }
    }
    /// <summary>
    /// Re-enables every source and clears the pooled clips so that clip matching no longer ties
    /// them to earlier sounds; the music clip is kept.
    /// </summary>
    internal static void ResumeAll()
    {
        m_Music.enabled = true;
        for (int i = 0; i < m_Audio.Length; i++)
        {
            m_Audio[i].clip = null;
            m_Audio[i].enabled = true;
        }
    }
    /// <summary>
    /// Reapplies the user settings: the volume uses the current fade factor, a stopped clip is
    /// restarted, and disabled music is paused.
    /// </summary>
    internal static void UpdateMusicParameter()
    {
        if (m_Music != null)
        {
            if (ConfigManager.m_UserData.m_bEnableMusic)
            {
                m_Music.volume = ConfigManager.m_UserData.m_nMusicVolume / 240.0f * m_fSwitchPercent;
                if (m_Music.clip != null && !m_Music.isPlaying)
                {
                    m_Music.Play();
                }
            }
            else
            {
                m_Music.Pause();
            }
        }
    }

    /// <summary>
    /// There are three cases. A name that is not audio, or music being disabled, fades out to
    /// silence and drops any request. The current file cancels the request and turns a fade-out
    /// back into a fade-in. Any other file queues a new request and fades out, and the same pending
    /// request is ignored.
    /// </summary>
    internal static void SetMusic(string strFileName)
    {
        if (ResourceManager.GetResourceType(strFileName) != ResourceManager.EResourceType.Audio || !ConfigManager.m_UserData.m_bEnableMusic)
        {
            if (m_MusicRequest != null)
            {
                m_MusicRequest.Destroy();
                m_MusicRequest = null;
            }
            // The start time is set back so that Out's formula begins at the current percent.
            // Example: at 0.7, m_fSwitchTime = now - 0.3, and Out computes 1 - 0.3 = 0.7.
            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart - (1.0f - m_fSwitchPercent) * SWITCH_TIME;
            m_MusicState = MusicState.Out;
            return;
        }
        else if (m_MusicInstance != null && m_MusicInstance.GetOwner().m_strFileName == strFileName)
        {
            if (m_MusicRequest != null)
            {
                m_MusicRequest.Destroy();
                m_MusicRequest = null;
            }            
            if (m_MusicState == MusicState.Out)
            {
                // The fade is reversed without resetting m_fSwitchTime.
                m_MusicState = MusicState.In;
            }
        }
        else
        {
            if (m_MusicRequest != null && m_MusicRequest.GetOwner().m_strFileName == strFileName)
            {
                return;
            }
            if (m_MusicRequest != null)
            {
                m_MusicRequest.Destroy();
                m_MusicRequest = null;
            }
            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart - (1.0f - m_fSwitchPercent) * SWITCH_TIME;
            m_MusicState = MusicState.Out;
            // Update promotes this request once the fade-out of the current track ends.
            m_MusicRequest = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.RenderRoot, false, true, true, 0.0f, false);            
        }
    }

    /// <summary>
    /// During a fade-out, this still returns the old track, since the request is promoted only when
    /// the fade ends.
    /// </summary>
    internal static string GetCurrentMusic()
    {
        if (m_MusicInstance != null)
        {
            return m_MusicInstance.GetOwner().m_strFileName;
        }
        return null;
    }
}
