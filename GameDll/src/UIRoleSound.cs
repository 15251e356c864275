/*
 * Plays a random voice clip from a partner's sound list when OnStart runs and again each time the
 * interval elapses in OnUpdate, until OnEnd clears the role.
 */
using System;

class UIRoleSound
{
    static float m_fPastTime = 0;
    static float m_fNextTime = 8;
    static RolePartner.PartnerItem m_pRole = null;
    static String[] m_strSound = null;

    internal static void OnStart(RolePartner.PartnerItem role)
    {
        m_pRole = role;
        m_strSound = m_pRole.m_Config.sounds;
        OnSound();
    }

    internal static void OnEnd()
    {
        m_pRole = null;
        m_strSound = null;
    }
    internal static void OnUpdate()
    {
        if (m_pRole == null)
            return;

        m_fPastTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_fPastTime >= m_fNextTime)
            OnSound();
    }

    internal static void OnClick()
    {
    }

    internal static void OnSound()
    {
        m_fPastTime = 0.0f;
        if (m_strSound == null)
            return;

        int n = m_strSound.Length;
        // Integer Random.Range excludes its maximum, so h is a valid index and the next interval
        // is 10, 11 or 12 seconds.
        int h = UnityEngine.Random.Range(0, n);
        String s = m_strSound[h];
        // On an empty name the timer restarts, but m_fNextTime keeps its old value.
        if( s == "")
        {
            return;
        }

        AudioManager.Play("audio/" + s + ".wav.audio", true);
        m_fNextTime = UnityEngine.Random.Range(10, 13);
    }

};
