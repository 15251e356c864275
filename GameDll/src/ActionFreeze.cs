/*
 * A stun action that cannot be cancelled, plays the "xuanyun" clip on reset and has no per-frame
 * logic.
 */
using UnityEngine;

/// <summary>
/// 眩晕动作
/// </summary>
class ActionFreeze : IAction
{
    internal AIFightObject m_FightObject;

    //重置动画
    internal override void ResetAnimation()
    {
        ObjectRender _base = m_ObjectOwner.m_ObjectRender;
        // No clip is played while the render has no config.
        if (_base.m_RenderConfig != null)
        {
            _base.PlayAnim("xuanyun", 0.3f, 0.0f);
        }
    }

    //初始化
    internal override void Init()
    {
        //这个动作不能被取消
        m_bCancelable = false;
    }

    //动作逻辑
    internal override void Update()
    {
    } 
}
