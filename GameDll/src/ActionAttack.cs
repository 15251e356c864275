using UnityEngine;

/// <summary>
/// A fighter playing a battle or CG animation, optionally moving to a point meanwhile. It ends
/// when both the animation (m_fAnimEndTime, battle time) and the move are over; the object then
/// goes back to idle.
/// </summary>
class ActionAttack : IAction
{
    internal float m_fAnimEndTime = 0.0f;

    private float m_fMoveStartTime = 0.0f;
    private float m_fMoveEndTime = 0.0f;
    private Vector3 m_vMoveStart;
    private Vector3 m_vMoveEnd;
    private Quaternion m_qMoveEnd;

    internal override void Init()
    {
        m_fAnimEndTime = 0.0f;
        m_fMoveEndTime = 0.0f;
    }

    /// <summary>
    /// Plays the animation from fAdjustTime (how late the command is). fStopTime above 0 ends the
    /// action after that many seconds; otherwise it ends with the animation.
    /// </summary>
    internal void SetAnim(string strAnim, float fStopTime, float fAdjustTime)
    {
        m_bProcessing = true;
        m_ObjectOwner.m_ObjectRender.PlayAnim(strAnim, 0.1f, fAdjustTime, true);
        float fLen = fStopTime > 0.0f ? fStopTime : m_ObjectOwner.m_ObjectRender.GetAnimLength(strAnim);
        m_fAnimEndTime = BattleManager.m_fBattleTime + fLen - fAdjustTime;
    }

    /// <summary>
    /// Moves from the current position to vPos in fTime seconds, fDelTime of which have already
    /// passed, and turns to qRot on arrival.
    /// </summary>
    internal void Move(Vector3 vPos, Quaternion qRot, float fTime, int nType, float fDelTime)
    {
        m_bProcessing = true;
        m_vMoveStart = m_ObjectOwner.m_Position;
        m_vMoveEnd = vPos;
        m_qMoveEnd = qRot;
        m_fMoveStartTime = BattleManager.m_fBattleTime - fDelTime;
        m_fMoveEndTime = m_fMoveStartTime + fTime;
        if (nType != 0)
        {
            m_ObjectOwner.SetRotation(vPos);
        }
    }

    internal override void Update()
    {
        if (m_fMoveEndTime > 0.0f)
        {
            float fRatio = (BattleManager.m_fBattleTime - m_fMoveStartTime) / (m_fMoveEndTime - m_fMoveStartTime);
            if (fRatio >= 1.0f)
            {
                fRatio = 1.0f;
                m_fMoveEndTime = 0.0f;
                m_ObjectOwner.SetRotation(m_qMoveEnd);
            }
            m_ObjectOwner.SetPosition(Vector3.Lerp(m_vMoveStart, m_vMoveEnd, fRatio), false);
        }
        if (m_fMoveEndTime == 0.0f && m_fAnimEndTime < BattleManager.m_fBattleTime)
        {
            m_bProcessing = false;
        }
    }
}
