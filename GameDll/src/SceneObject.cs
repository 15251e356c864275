/*
 * Holds a scene entity's transform, display flags and single current action, and forwards
 * transform and visibility changes to three render helpers. Init must run before any setter,
 * Update or Destroy, because those use the renderers it creates. Each Update ticks the current
 * action and falls back to an idle action when there is none or the current one has stopped
 * processing. MoveTo asks the path finder for waypoints and loads them into a moving action.
 * Actions are swapped only through SetAction, which will not replace a processing action that is
 * marked not cancelable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景物件
/// </summary>
class SceneObject
{
    internal ObjectManager.ObjectType   m_Type;
    internal string m_ObjectID;
    internal string m_strObjectName;        // 名称
    internal uint m_uQuality;               // 品质
    internal Vector3 m_Position;            // 位置
    internal Vector3 m_vScale;              // 缩放
    internal Quaternion m_qRotation;        // 旋转
    internal float m_fMoveSpeed = 6.0f;     // 移动速度

    internal ObjectRender   m_ObjectRender;    // 物件渲染
    internal ObjectNameRender m_NameRender; // 名称渲染
    internal ObjectDialogRender m_DialogRender;    // 动态文本渲染

    internal IAction m_Action = null;               // 动作

    internal bool m_bVisible = true;           //  是否可见
    internal bool m_bConfigVisible = true;      // 配置控制是否可见
    internal bool m_bScaleEnable = true;        // 是否受配置ObjectSize影响

    internal bool m_bNameEnable = true;         // 是否显示名称

    internal uint m_vipLevel = 0;           //vip等级
    internal uint m_chengHaoId = 0;         //称号

    internal SceneObject()
    {
        m_Position.z = m_Position.y = m_Position.x = 0.0f;
        m_vScale.z = m_vScale.y = m_vScale.x = 1.0f;
        m_qRotation.z = m_qRotation.y = m_qRotation.x = 0.0f;
        // Identity rotation, so GetDirection starts as (0,0,1).
        m_qRotation.w = 1.0f;

        m_uQuality = (uint)Constants.ITEM_QUALITY.WHITE;
    }

    internal void Init()
    {
        m_ObjectRender = new ObjectRender(this);
        m_NameRender = new ObjectNameRender(this);
        m_DialogRender = new ObjectDialogRender(this);
    }

    internal void InitVisible()
    {
    }

    internal void Destroy()
    {
        m_ObjectRender.Destroy();
        m_NameRender.Destroy();
        m_DialogRender.Destroy();

        if (m_Action != null)
            m_Action.End();
    }

    internal void SetPosition(Vector3 position, bool bSceneHeight = true)
    {
        // With bSceneHeight the point is adjusted through SceneManager.GetHeight; pass false to
        // keep the given y.
        m_Position = bSceneHeight ? SceneManager.GetHeight(position) : position;
        m_ObjectRender.SetPosition(m_Position);
        m_NameRender.UpdatePosition();
        m_DialogRender.UpdatePosition();

        // Only the role object held in ObjectManager.m_RoleObject flags the camera for an update.
        if(this == ObjectManager.m_RoleObject)
        {
            CameraManager.m_bUpdate = true;
        }
    }

    internal Vector3 GetDirection()
    {
        Vector3 vDir = new Vector3(0.0f, 0.0f, 1.0f);// 默认方向
        return m_qRotation * vDir;
    }

    internal void SetScale(Vector3 vScale)
    {
        m_vScale = vScale;
        m_ObjectRender.SetScale(vScale);
    }

    internal void SetScaleEnable(bool bEnable)
    {
        m_bScaleEnable = bEnable;
        // The rendered scale is reset to one whichever way the flag goes; m_vScale itself is left
        // as it was.
        m_ObjectRender.SetScale(Vector3.one);
    }

    internal void SetRotation(Quaternion qRot)
    {
        m_qRotation = qRot;
        m_ObjectRender.SetRotation(qRot);
    }

    internal void SetRotation(Vector3 vDestPosition)
    {
        // Both points are flattened so the facing stays horizontal, e.g. from (0,5,0) to (3,9,4)
        // gives the direction (3,0,4).
        Vector3 vDir = m_Position;
        vDir.y = 0.0f;
        vDestPosition.y = 0;
        vDir = vDestPosition - vDir;

        SetDirection(vDir);
    }

    internal void SetDirection(Vector3 vDir)
    {
        vDir.Normalize();
        // A target at the same horizontal spot leaves a zero vector, and the current rotation is
        // then kept.
        if (vDir != Vector3.zero)
        {
            SetRotation(Quaternion.LookRotation(vDir));
        }
    }

    internal void SetVisible(bool bVisible)
    {
        // UpdateVisible runs only when the flag actually changes.
        if (m_bVisible != bVisible)
        {
            m_bVisible = bVisible;
            UpdateVisible();
        }
    }

    private void UpdateVisible()
    {
        // Effective visibility needs both the runtime and the config flag; the name also needs
        // m_bNameEnable.
        bool bVisible = m_bVisible && m_bConfigVisible;
        m_ObjectRender.UpdateRenderInstance();

        if (m_ObjectRender.m_ShadowRenderer != null)
        {
            m_ObjectRender.m_ShadowRenderer.SetVisible(bVisible);
        }

        m_NameRender.SetVisible(bVisible && m_bNameEnable);
        m_DialogRender.SetVisible(bVisible);
    }

    internal bool IsMoving()
    {
        if (m_Action != null)
        {
            // Exact type match, so subclasses of these actions are not counted as moving.
            if (m_Action.GetType() == typeof(ActionMoving) || m_Action.GetType() == typeof(ActionMovingDirect))
            {
                return true;
            }
        }
        return false;
    }

    internal ActionMoving MoveTo(Vector3 vPos, float fTimeLimit = 0f)
    {
        IList<Vector3> path = PathManager.FindPath(m_Position, vPos);
        if (path == null || path.Count == 0)
        {
            // With no path, any current moving action is halted and null is returned.
            Stop();
            return null;
        }

        int nCount = path.Count;
        ActionMoving pAction = SetAction<ActionMoving>();
        // SetAction returns null while a non-cancelable action is processing; the path is then
        // dropped and null is returned.
        if (pAction != null)
        {
            pAction.ClearPath();
            if (fTimeLimit > 0)
            {
                // Total path length is measured from the current position, e.g. from the origin
                // through (3,0,4) and (3,0,10): 5 + 6 = 11, and a limit of 2 gives speed 5.5.
                float dist = 0;
                Vector3 lastPos = m_Position;
                for (int i = 0; i < nCount; i++)
                {
                    Vector3 tmpPos = path[i];
                    dist += Vector3.Distance(tmpPos, lastPos);
                    lastPos = tmpPos;
                }
                pAction.m_fSpeed = dist / fTimeLimit;
            }
            else
            {
                pAction.m_fSpeed = m_fMoveSpeed;
            }

            for (int i = 0; i < nCount; i++)
            {
                pAction.AddPoint(path[i]);
            }
        }

        return pAction;
    }

    internal void Stop()
    {
        if (m_Action != null)
        {
            // Only ActionMoving is halted here; clearing m_bProcessing lets the next Update switch
            // to idle.
            if (m_Action.GetType() == typeof(ActionMoving))
            {
                ActionMoving act = (ActionMoving)m_Action;
                act.ClearPath();
                act.m_bProcessing = false;
            }
        }
    }

    internal T SetAction<T>() where T : IAction, new()
    {
        if (m_Action != null)
        {
            // The same type returns the existing instance without restarting it, so MoveTo reuses
            // it and clears its old path.
            if (m_Action.GetType() == typeof(T))
            {
                return (T)m_Action;
            }

            if (m_Action != null && m_Action.m_bProcessing && !m_Action.m_bCancelable)
            {
                return default(T);
            }
            m_Action.End();
            m_Action = null;
        }

        // A new action always starts as processing and cancelable, then runs Init, Start and
        // ResetAnimation in that order.
        m_Action = new T();
        m_Action.m_ObjectOwner = this;
        m_Action.m_bProcessing = true;
        m_Action.m_bCancelable = true;
        m_Action.Init();
        m_Action.Start();
        m_Action.ResetAnimation();

        return (T)m_Action;
    }

    internal void Update()
    {
        if (m_Action != null)
        {
            m_Action.Update();

            // 动作不被继续执行，激活待机
            if (!m_Action.m_bProcessing)
            {
                SetAction<ActionIdle>();
            }
        }
        else
        {
            SetAction<ActionIdle>();
        }

        // A negative index skips the SP state update.
        if (m_NameRender.m_nSPIndex >= 0)
        {
            m_NameRender.UpdateSPState();
        }
    }

}
