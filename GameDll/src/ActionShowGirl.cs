/*
 * Plays a standing clip on the owner object and then freezes it. Init records the start time. Once
 * more than m_fPauseTime seconds of game time have passed, Update marks the action paused and
 * calls ResetAnimation. That call replays the clip at speed 0 and passes the delay to SkipTime.
 * End sets the speed back to 1.
 */
using UnityEngine;

class ActionShowGirl : IAction
{
    internal float m_fPauseTime = 0;
    internal float m_fStartTime = 0;
    internal bool m_bPaused = false;

    internal override void ResetAnimation()
    {
        if (null != m_ObjectOwner.m_ObjectRender.m_RenderConfig)
        {
            uint renderConfigID = m_ObjectOwner.m_ObjectRender.m_RenderConfig.m_uConfigID;

            m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0f, false);

            if (m_bPaused)
            {
                m_ObjectOwner.m_ObjectRender.m_RendererParent.SetAnimSpeed(0);
                m_ObjectOwner.m_ObjectRender.m_RendererParent.SkipTime(m_fPauseTime);
            }
        }
    }

    // 停止tick
    internal void SetPause(float fTime)
    {
        m_fPauseTime = fTime;
    }

    internal override void Init()
    {
        m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        m_bPaused = false;
    }

    internal override void Update()
    {
        if (GameRoot.m_fTimeSinceGameStart - m_fStartTime > m_fPauseTime)
        {
            // The flag makes the freeze run once after each Init; without it ResetAnimation would
            // restart the clip every frame.
            if (!m_bPaused)
            {
                m_bPaused = true;
                ResetAnimation();
            }
        }
    }

    internal override void End()
    {
        // 恢复动速度
        m_ObjectOwner.m_ObjectRender.m_RendererParent.SetAnimSpeed(1);
    }
}
