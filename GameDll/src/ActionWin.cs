/*
 * An action that plays the daiji_zhanli_teshu animation and ends once that clip's length has
 * passed on the game clock.
 */
using UnityEngine;


class ActionWin : IAction
{
    float m_fEndTime = 0.0f;
    
    internal override void ResetAnimation()
    {
        if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null)
        {
            m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0, false);
        }
    }
    internal override void Init()
    {
        if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null)
        {
            m_fEndTime = GameRoot.m_fTimeSinceGameStart + m_ObjectOwner.m_ObjectRender.GetAnimLength("daiji_zhanli_teshu");
        }

    }
    internal override void Update()
    {

        // Without a render config, m_fEndTime stays 0, so the action ends on its first Update.
        if (m_fEndTime < GameRoot.m_fTimeSinceGameStart)
        {
            m_bProcessing = false;
        }

    }
}
