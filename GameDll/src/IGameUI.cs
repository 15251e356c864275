/*
 * Gives each UI window type one lazily created instance, and records each network message and
 * event it subscribes so that closing the window detaches them. Instance creates the window, runs
 * OnCreate and registers it with GameUIManager. Close undoes this in order: unregister the window,
 * detach its handlers, run OnDestroy, optionally run the close callback, then clear the instance.
 * Register and RegEvent must be used rather than Network or EventManager directly, or Close cannot
 * detach those handlers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Non-generic base so GameUIManager can hold windows of any type; DestroyController is how it
/// closes one.
/// </summary>
abstract class IGameUIController
{
    abstract internal void DestroyController();
    virtual internal void OnUpdate() { }
    abstract protected void OnCreate();
    abstract protected void OnDestroy();
}

//游戏UI虚基类
//实现Singleton方法只有在非线程中访问此类才是安全的
abstract class IGameUI<T> : IGameUIController where T : IGameUI<T>, new()
{
    /// <summary>
    /// Replaced on every call to the two-argument Instance; Close runs it only when asked to.
    /// </summary>
    internal UIManager.UICallBackDelegate m_pCloseCallback = null;
    //向网络模块进行注册必须通过此方法,使用此方法可以统一对注册的消息进行管理
    protected void Register(int nType, Network.NetworkMessageCallBack callback)
    {
        Network.Register(nType, callback);
        if (m_ListMessage == null)
        {
            m_ListMessage = new List<int>();
        }

        m_ListMessage.Add(nType);
    }

    protected void RegEvent(EventManager.EventType e, EventManager.EventCallBackDelegate callback)
    {
        EventManager.RegisterEvent(e, callback);
        if (m_ListEvent == null)
        {
            m_ListEvent = new List<RegisteredEvent>();
        }

        RegisteredEvent evt = new RegisteredEvent();
        evt.m_Event = e;
        evt.m_CallBack = callback;
        m_ListEvent.Add(evt);
    }

    private class RegisteredEvent
    {
        internal EventManager.EventType m_Event;
        internal EventManager.EventCallBackDelegate m_CallBack;
    }

    private List<RegisteredEvent> m_ListEvent = null;
    private List<int> m_ListMessage = null;
    private static T m_Instance = null;

    /// <summary>
    /// When no window exists and bCreateInstance is false, the callback is dropped and null is
    /// returned.
    /// </summary>
    internal static T Instance(bool bCreateInstance, UIManager.UICallBackDelegate pCloseCallback)
    {
        Instance(bCreateInstance);
        if (m_Instance != null)
        {
            m_Instance.m_pCloseCallback = pCloseCallback;
        }

        return m_Instance;
    }

    internal static T Instance(bool bCreateInstance = true)
    {
        if (bCreateInstance && m_Instance == null)
        {
            // The new window is stored before OnCreate runs, so an Instance call made inside
            // OnCreate returns it instead of creating another.
            m_Instance = new T();
            m_Instance.OnCreate();
            GameUIManager.RegisterGameUI(m_Instance);
        }

        return m_Instance;
    }

    internal static void Close(bool bCallBack = false)
    {
        if (m_Instance != null)
        {
            GameUIManager.UnRegisterGameUI(m_Instance);
            if (m_Instance.m_ListMessage != null)
            {
                for (int i = m_Instance.m_ListMessage.Count - 1; i >= 0; --i)
                {
                    Network.UnRegister(m_Instance.m_ListMessage[i]);
                }
            }

            if (m_Instance.m_ListEvent != null)
            {
                for (int i = m_Instance.m_ListEvent.Count - 1; i >= 0; --i)
                {
                    EventManager.UnregisterEvent(m_Instance.m_ListEvent[i].m_Event, m_Instance.m_ListEvent[i].m_CallBack);
                }
            }

            m_Instance.OnDestroy();
            // The instance is cleared only after the callback, so Instance(false) inside the
            // callback still returns the closing window.
            if (bCallBack && m_Instance.m_pCloseCallback != null)
            {
                m_Instance.m_pCloseCallback.Invoke();
            }
            m_Instance = default(T);
        }
    }
    /// <summary>
    /// Closes without running the close callback.
    /// </summary>
    override internal void DestroyController()
    {
        Close();
    }
}
