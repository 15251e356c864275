/*
 * Forwards Unity's frame, fixed-step, GUI and focus/pause events, plus a string message, to
 * delegates assigned from outside. Each event does nothing while its delegate is null. Gaining
 * focus and unpausing both call the same resume delegate.
 */
using UnityEngine;

public class GameDllCallBack : MonoBehaviour
{
    public delegate void GameDllCallBackDelegate();
    public GameDllCallBackDelegate m_pUpdate;
    public GameDllCallBackDelegate m_pLateUpdate;
    public GameDllCallBackDelegate m_pFixedUpdate;
    public GameDllCallBackDelegate m_pGUI;
    public GameDllCallBackDelegate m_pResume;

    public delegate void PlatformMessageCallBackDelegate(string str);
    public PlatformMessageCallBackDelegate m_pPlatform;

    // Update is called once per frame
    void Update ()
    {
        if (m_pUpdate != null)
        {
            m_pUpdate();
        }
    }
    void LateUpdate()
    {
        if (m_pLateUpdate != null)
        {
            m_pLateUpdate();
        }
    }
    void FixedUpdate()
    {
        if (m_pFixedUpdate != null)
        {
            m_pFixedUpdate();
        }
    }
    void OnGUI()
    {
        if (m_pGUI != null)
        {
            m_pGUI();
        }
    }
    void OnPlatformMessage(string str)
    {
        if (m_pPlatform != null)
        {
            m_pPlatform(str);
        }
    }
    void OnApplicationFocus(bool bFocus)
    {
        if (bFocus && m_pResume != null)
        {
            m_pResume();
        }
    }
    /// <summary>
    /// m_pResume runs on each focus gain and each unpause, so a return that raises both events
    /// calls it twice.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        if (!bPause && m_pResume != null)
        {
            m_pResume();
        }
    }
}
