/*
 * Runs an object's idle state: it plays a combat or standing idle loop and, for non-fighters that
 * have a special idle clip, alternates it with the regular loop. It also eases the owner toward a
 * target rotation. Init arms the clip timer, Update advances the rotation and the clip switching
 * each frame, and End snaps any unfinished rotation to its target.
 */
using UnityEngine;

/// <summary> 动作: 待机 </summary>
class ActionIdle : IAction
{
    //待机状态下下次播放动画时间 0表示不需要播放 主要针对英雄的特殊
    bool m_bNextIsSpecial = false;
    /// <summary>
    /// Game time of the next clip switch; 0 disables switching.
    /// </summary>
    float m_fNextChangeAnim = 0.0f;
    float m_fRotateStartTime = 0.0f;
    /// <summary>
    /// Zero means no rotation is in progress.
    /// </summary>
    float m_fRotateEndTime = 0.0f;
    Quaternion m_RotateStart;
    Quaternion m_RotateEnd;

    internal override void ResetAnimation()
    {
        if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null) {
            if (m_ObjectOwner.m_Type == ObjectManager.ObjectType.Fighter) {
                m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhandou", 0.3f, 0f, false);
            } else {
                m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0f, false);
            }
        }
    }

    internal override void Init()
    {
        m_bCancelable = true;
        m_bNextIsSpecial = false;
        m_fNextChangeAnim = 0.0f;
        if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null) {
            if (m_ObjectOwner.m_Type != ObjectManager.ObjectType.Fighter) {
                if (m_ObjectOwner.m_ObjectRender.GetAnimLength("daiji_zhanli_teshu") > 0.0f)
                {
                    m_bNextIsSpecial = true;
                    // The first special clip starts 4 to 6 seconds after idle begins.
                    m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                }
            }
        }
    }

    internal override void Update()
    {
        if(m_fRotateEndTime > 0.0f){
            // Fraction of the rotation elapsed, e.g. start 10, end 12, now 11 gives 0.5.
            float rate = (GameRoot.m_fTimeSinceGameStart-m_fRotateStartTime)/(m_fRotateEndTime-m_fRotateStartTime);
            if(rate > 1.0f){
                rate = 1.0f;
                // Clearing the end time stops further interpolation after this final full step.
                m_fRotateEndTime = 0.0f;
            }
            m_ObjectOwner.SetRotation(Quaternion.Lerp(m_RotateStart,m_RotateEnd,rate));
        }
        if (m_fNextChangeAnim > 0.0f && m_fNextChangeAnim < GameRoot.m_fTimeSinceGameStart)
        {
            if (m_bNextIsSpecial)
            {
                m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0f, false);
                // The switch back to regular idle waits until the special clip has played through.
                m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + m_ObjectOwner.m_ObjectRender.GetAnimLength("daiji_zhanli_teshu");
                m_bNextIsSpecial = false;
            }
            else
            {
                m_ObjectOwner.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0f, false);
                m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);                
                m_bNextIsSpecial = true;
            }
        }
    }

    internal override void End()
    {
        if(m_fRotateEndTime > 0.0f){
            // Leaving idle mid-rotation jumps straight to the target orientation.
            m_ObjectOwner.SetRotation(m_RotateEnd);
        }
    }
    internal void RotateTo(Quaternion qTarget,float fTime){
        // A zero or negative duration applies the rotation at once instead of interpolating.
        if(fTime > 0.0f){
            m_RotateStart = m_ObjectOwner.m_qRotation;
            m_RotateEnd = qTarget;
            m_fRotateStartTime = GameRoot.m_fTimeSinceGameStart;
            m_fRotateEndTime = m_fRotateStartTime+fTime;
        }else{
            m_ObjectOwner.SetRotation(qTarget);
        }
    }
}
