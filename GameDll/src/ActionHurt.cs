/// <summary>
/// A fighter being hit: the hurt animation, the knock-back one, or a dodge when nothing landed.
/// It ends with the animation and the object goes back to idle.
/// </summary>
class ActionHurt : IAction
{
    private string m_strAnim = RenderConfig.ANIM_HURT;
    private float m_fEndTime = 0.0f;

    internal void SetAnimFly(bool bFly, bool bDodge)
    {
        m_strAnim = bDodge ? RenderConfig.ANIM_DODGE : (bFly ? RenderConfig.ANIM_HURTFLY : RenderConfig.ANIM_HURT);
        ResetAnimation();
    }

    internal override void ResetAnimation()
    {
        if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null)
        {
            m_ObjectOwner.m_ObjectRender.PlayAnim(m_strAnim, 0.1f, 0.0f, true);
            m_fEndTime = BattleManager.m_fBattleTime + m_ObjectOwner.m_ObjectRender.GetAnimLength(m_strAnim);
        }
        else
        {
            m_fEndTime = BattleManager.m_fBattleTime;
        }
    }

    internal override void Update()
    {
        if (m_fEndTime < BattleManager.m_fBattleTime)
        {
            m_bProcessing = false;
        }
    }
}
