/*
 * Plays one visual effect placed between a start anchor and an end anchor, each taken from a scene
 * object's bone, from the object itself, or from a fixed position. Init creates the render
 * instance, resolves both anchors and works out the lifetime. Update then waits for the resource
 * to load through InitData before it moves anything. Once loaded, an effect whose anchors differ
 * and whose lifetime exceeds m_fAcceleration flies from one anchor to the other. Otherwise it sits
 * on its start anchor (or its end anchor, if reversed) and re-resolves both anchors every frame.
 * Update returns false once the lifetime has run out or the resource failed to load.
 */
using UnityEngine;

internal class EffectNormal : IEffect
{
	internal class EffectNormalData
	{
		internal string m_strFileName;

		internal uint m_uStartPosType;

		internal uint m_uEndPosType;

		internal string m_strStartBone;

		internal string m_strEndBone;

		internal Vector3 m_vStartOffset;

		internal Vector3 m_vEndOffset;

		internal Quaternion m_qRotate;

		internal Vector3 m_vScale;

		internal bool m_bRotateFromObject;

		internal bool m_bPathReverse;

		internal bool m_bTimeIsSpeed;

		internal float m_fLifeTime;

		internal float m_fAnimSpeed;

		internal float m_fAcceleration;
	}

	/// <summary>
	/// A resolved anchor: the scene object and bone it follows, plus the world position, scale and
	/// rotation that GetObjectBonePosition last computed for it.
	/// </summary>
	internal class BindObjectData
	{
		internal SceneObject m_SceneObject;

		internal GameObject m_GameObject;

		internal Vector3 m_Position = Vector3.zero;

		internal Vector3 m_Scale = Vector3.one;

		internal Quaternion m_Rotation = Quaternion.identity;
	}

	internal enum PositionType
	{
		StartObject,
		EndObject,
		StartTeamCenter,
		EndTeamCenter,
		BattleCenter
	}

	internal EffectNormalData m_Data;

	internal Vector3 m_vStartPos;

	internal Vector3 m_vEndPos;

	internal string m_StartObjectID;

	internal string m_EndObjectID;

	internal BindObjectData m_StartData = new BindObjectData();

	internal BindObjectData m_EndData = new BindObjectData();

	internal IRenderInstance m_RenderInstance;

	private float m_fFlyTime = 0f;

	private float m_fLifeTime = 0f;

	private bool m_bInited = false;

	internal override void SetLayer(int nLayer)
	{
		if (m_RenderInstance != null)
		{
			m_RenderInstance.SetLayer(nLayer);
		}
	}

	internal override void SetSpeed(float fSpeed)
	{
		m_fSpeed = fSpeed;
		if (m_RenderInstance != null)
		{
			m_RenderInstance.SetAnimSpeed(m_fSpeed);
		}
	}

	internal override void Init()
	{
		m_RenderInstance = ResourceManager.CreateInstance(m_Data.m_strFileName, ResourceManager.EParentType.Effect, false, false, true, 0f, false);
		m_bInited = false;
		GetObjectBonePosition(m_StartData, m_Data.m_uStartPosType, m_Data.m_strStartBone, m_Data.m_vStartOffset);
		GetObjectBonePosition(m_EndData, m_Data.m_uEndPosType, m_Data.m_strEndBone, m_Data.m_vEndOffset);
		if (m_bBattleEffect)
		{
			m_fStartTime = BattleManager.m_fBattleTime;
			m_RenderInstance.SetAnimSpeed(BattleAction.m_fSpeed);
		}
		if (m_Data.m_bTimeIsSpeed && m_Data.m_fLifeTime > 0f)
		{
			// With m_bTimeIsSpeed the configured value is a speed, so the lifetime is distance
			// over speed; anchors 10 units apart at speed 5 give a lifetime of 2.
			m_fLifeTime = Vector3.Distance(m_StartData.m_Position, m_EndData.m_Position) / m_Data.m_fLifeTime;
		}
		else
		{
			m_fLifeTime = m_Data.m_fLifeTime;
		}
	}

	internal override void Destroy()
	{
		if (m_RenderInstance != null)
		{
			m_RenderInstance.Destroy();
		}
	}

	/// <summary>
	/// Fills in one anchor. Bind type 0 takes the start position and start object, and any other
	/// value takes the end ones; the object is looked up only while none is set. If no object is
	/// found, the offset is added to the fixed position without any rotation.
	/// </summary>
	private void GetObjectBonePosition(BindObjectData data, uint uBindType, string strBoneName, Vector3 vOffset)
	{
		if (data.m_SceneObject == null)
		{
			if (uBindType == 0)
			{
				data.m_Position = m_vStartPos;
				data.m_SceneObject = ObjectManager.GetObjectById(m_StartObjectID);
			}
			else
			{
				data.m_Position = m_vEndPos;
				data.m_SceneObject = ObjectManager.GetObjectById(m_EndObjectID);
			}
		}
		if (data.m_SceneObject == null)
		{
			data.m_Position += vOffset;
			return;
		}
		// The bone is looked up again whenever a bone name is given. If the bone is missing, the
		// object's render root is used instead.
		if (data.m_GameObject == null || strBoneName != null)
		{
			data.m_GameObject = data.m_SceneObject.m_ObjectRender.FindGameObject(strBoneName);
			if (data.m_GameObject == null)
			{
				data.m_GameObject = data.m_SceneObject.m_ObjectRender.m_RendererParent.GetRenderObject();
			}
		}
		if (data.m_GameObject != null)
		{
			data.m_Position = data.m_GameObject.transform.position;
			data.m_Scale = data.m_GameObject.transform.lossyScale;
			if (m_Data.m_bRotateFromObject)
			{
				data.m_Rotation = data.m_SceneObject.m_qRotation;
			}
			else
			{
				data.m_Rotation = data.m_GameObject.transform.rotation;
			}
		}
		else
		{
			// With no GameObject, the scene object's own position and scale are used, and the
			// rotation is replaced only when m_bRotateFromObject is set.
			data.m_Position = data.m_SceneObject.m_Position;
			data.m_Scale = data.m_SceneObject.m_vScale;
			if (m_Data.m_bRotateFromObject)
			{
				data.m_Rotation = data.m_SceneObject.m_qRotation;
			}
		}
		// The configured rotation and scale are applied on top of the anchor's own. The offset is
		// then turned into the anchor's frame, so an offset of (0,0,1) lands one unit along the
		// anchor's forward axis.
		data.m_Rotation *= m_Data.m_qRotate;
		data.m_Scale.x *= m_Data.m_vScale.x;
		data.m_Scale.y *= m_Data.m_vScale.y;
		data.m_Scale.z *= m_Data.m_vScale.z;
		vOffset = data.m_Rotation * vOffset;
		data.m_Position += vOffset;
	}

	internal bool InitData()
	{
		// While the resource is still loading, this returns true and leaves m_bInited false, which
		// Update reads as a signal to wait.
		if (!m_RenderInstance.GetOwner().m_bComplete)
		{
			return true;
		}
		if (m_RenderInstance.GetRenderObject() == null)
		{
			return false;
		}
		if (m_Data.m_fAnimSpeed != 1f)
		{
			// A faster playback speed shortens the lifetime: 2 seconds at speed 2 becomes 1
			// second.
			m_fLifeTime /= m_Data.m_fAnimSpeed;
			m_RenderInstance.SetAnimSpeed(m_Data.m_fAnimSpeed);
		}
		if (m_StartData.m_Position != m_EndData.m_Position)
		{
			// Only a positive fly time switches Update into flying mode. With equal anchors it
			// stays 0, and the effect stays attached.
			m_fFlyTime = m_fLifeTime - m_Data.m_fAcceleration;
		}
		m_bInited = true;
		return true;
	}

	internal override bool Update()
	{
		// Battle effects run on the battle clock, which Init also used to set m_fStartTime.
		float currentTime = ((!m_bBattleEffect) ? GameRoot.m_fTimeSinceGameStart : BattleManager.m_fBattleTime);
		// A lifetime of 0 or less never expires here. Otherwise an effect that starts at 3 with a
		// lifetime of 2 ends once the clock passes 5.
		if (m_fLifeTime > 0f && currentTime - m_fStartTime > m_fLifeTime)
		{
			return false;
		}
		if (!m_bInited)
		{
			if (!InitData())
			{
				return false;
			}
			if (!m_bInited)
			{
				return true;
			}
			if (m_fSpeed != 1f && m_RenderInstance != null)
			{
				m_RenderInstance.SetAnimSpeed(m_fSpeed);
			}
		}
		if (m_fFlyTime > 0f)
		{
			// Progress is the share of the lifetime already used. It is clamped at 1 so the effect
			// never overshoots the far anchor.
			float progress = (currentTime - m_fStartTime) / m_fLifeTime;
			if (progress > 1f)
			{
				progress = 1f;
			}
			BindObjectData bindObjectData = (m_Data.m_bPathReverse ? m_EndData : m_StartData);
			BindObjectData bindObjectData2 = (m_Data.m_bPathReverse ? m_StartData : m_EndData);
			Vector3 position = Vector3.Lerp(bindObjectData.m_Position, bindObjectData2.m_Position, progress);
			GameObject renderObject = m_RenderInstance.GetRenderObject();
			renderObject.transform.position = position;
			if (renderObject.transform.localScale != bindObjectData.m_Scale)
			{
				renderObject.transform.localScale = bindObjectData.m_Scale;
			}
			// An identity m_qRot means there is no direction override. The effect then takes the
			// anchor's rotation, or faces along its flight path.
			if (m_qRot.x == 0f && m_qRot.y == 0f && m_qRot.z == 0f && m_qRot.w == 1f)
			{
				Quaternion rotation = bindObjectData.m_Rotation;
				if (!m_Data.m_bRotateFromObject)
				{
					rotation = Quaternion.LookRotation(Vector3.Normalize(bindObjectData2.m_Position - bindObjectData.m_Position), Vector3.up);
				}
				renderObject.transform.rotation = rotation;
			}
			else
			{
				renderObject.transform.rotation = m_qRot;
			}
		}
		else
		{
			// Attached mode re-resolves both anchors every frame so that the effect follows
			// objects that move.
			GetObjectBonePosition(m_StartData, m_Data.m_uStartPosType, m_Data.m_strStartBone, m_Data.m_vStartOffset);
			GetObjectBonePosition(m_EndData, m_Data.m_uEndPosType, m_Data.m_strEndBone, m_Data.m_vEndOffset);
			BindObjectData bindObjectData = (m_Data.m_bPathReverse ? m_EndData : m_StartData);
			GameObject renderObject2 = m_RenderInstance.GetRenderObject();
			renderObject2.transform.position = bindObjectData.m_Position;
			if (renderObject2.transform.localScale != bindObjectData.m_Scale)
			{
				renderObject2.transform.localScale = bindObjectData.m_Scale;
			}
			if (m_qRot.x == 0f && m_qRot.y == 0f && m_qRot.z == 0f && m_qRot.w == 1f)
			{
				renderObject2.transform.rotation = bindObjectData.m_Rotation;
			}
			else
			{
				renderObject2.transform.rotation = m_qRot;
			}
		}
		return true;
	}
}
