/*
 * Moves its owner object along a queue of waypoints at m_fSpeed units per second, dropping each
 * point once it is reached. Footsteps sound only for the main role object, and a marker effect can
 * be shown at the final point. Update clears m_bProcessing when the queue is empty. End destroys
 * the marker and fires the end callback once.
 */
using UnityEngine;

internal class ActionMoving : IAction
{
	#region 变量
	internal System.Collections.Generic.List<Vector3>	m_ListPath = new System.Collections.Generic.List<Vector3>();
	internal float							m_fSpeed = 5.0f;
	internal IRenderInstance				m_Effect = null;
	internal float							m_fNextFoot = 0.0f;
	internal UIManager.UICallBackDelegate	m_EndMoveCallBack = null;
	#endregion

	#region 函数
	// 清除行进路径
	internal void ClearPath()
	{
		if (m_Effect != null) {
			m_Effect.Destroy();
			m_Effect = null;
        }
		m_ListPath.Clear();
	}
	/// <summary>
	/// Places the marker at the path's last point at creation time, so points added afterwards do
	/// not move it.
	/// </summary>
	internal void CreateEffect() {
		if (m_ListPath.Count > 0 && m_Effect == null) {
			m_Effect = ResourceManager.CreateInstance("prefab/effect/scenes/effect_common_dianji.prefab.fab",
				ResourceManager.EParentType.Effect, false, false, true, 0f, false);
			m_Effect.SetPosition(m_ListPath[m_ListPath.Count - 1]);
		}
    }
	// 获取最终位置
	internal Vector3 GetTargetPosition()
	{
		if (m_ListPath.Count > 0) {
			return m_ListPath[m_ListPath.Count - 1];
		} else {
			return m_ObjectOwner.m_Position;
		}
	}

	// 增加一个行进点
	internal void AddPoint(Vector3 vPos)
	{
		m_ListPath.Add(vPos);
	}
	// 初始化
	internal override void Init()
	{
		m_bCancelable = true;
		// The first footstep comes 0.1 s after Init, and later ones every 0.38 s.
		m_fNextFoot = GameRoot.m_fTimeSinceGameStart + 0.1f;
	}
	// 重置动作
	internal override void ResetAnimation()
	{
		// 物件播放行走动作
		if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null) {
			m_ObjectOwner.m_ObjectRender.PlayAnim("yidong", 0.05f, 0, false);
		}
	}
	// 结束动作
	internal override void End()
	{
		if (m_Effect != null) {
			m_Effect.Destroy();
			m_Effect = null;
        }
		if (m_EndMoveCallBack != null) {
			m_EndMoveCallBack();
			m_EndMoveCallBack = null;
		}
	}
	// 每帧更新
	internal override void Update()
	{
		if (m_fNextFoot < GameRoot.m_fTimeSinceGameStart && m_ObjectOwner == ObjectManager.m_RoleObject) {
			AudioManager.Play("audio/yinxiao_foot.wav.audio", false);
			m_fNextFoot = GameRoot.m_fTimeSinceGameStart + 0.38f;
		}

		// 行走
		if (m_ListPath.Count > 0) {
			// 总距离
			Vector3 vPosition = m_ObjectOwner.m_Position;
			Vector3 vDestination = m_ListPath[0];
			Vector3 temp = vDestination - vPosition;
			float fDistance = temp.magnitude;
			float fMoveDistance = m_fSpeed * GameRoot.m_fTimeSinceLastFrame;
			// Clamps overshoot. At speed 5 and a 0.1 s frame the step is 0.5. With only 0.3 left,
			// the object moves exactly 0.3 and the point is dropped, and the leftover 0.2 is not
			// used this frame.
			if (fMoveDistance > fDistance) {
				fMoveDistance = fDistance;
				m_ListPath.RemoveAt(0);
			}
			temp.Normalize();
			vPosition += temp * fMoveDistance;

			// 设置方向
			m_ObjectOwner.SetRotation(vPosition);
			// 设置位置
			m_ObjectOwner.SetPosition(vPosition, true);
		} else {
			m_bProcessing = false;
		}
	}
	#endregion
}
