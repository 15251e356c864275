using UnityEngine;

/// <summary>
/// Places the main camera: following the player (LookAt: distance, pitch and yaw around the role),
/// at a fixed pose (Position, Identity, Orthographic), moving between scene dummies (Move), sliding
/// between the battle camera dummies (Slide, m_fSlider from 0 to 1), or following the scene's
/// animated camera (Animation). Shake adds an offset for a while. m_MatrixVP is the camera's
/// projection times view matrix, refreshed every frame.
/// </summary>
static class CameraManager
{
	internal enum CameraType
	{
		Identity,
		Orthographic,
		Position,
		Move,
		LookAt,
		Slide,
		SlideRotate,
		Animation,
	}

	internal static CameraType m_CameraType = CameraType.Identity;
	/// <summary>
	/// Set when the followed target or the follow parameters change.
	/// </summary>
	internal static bool m_bUpdate = false;
	internal static float m_fDistance = 10f;
	internal static float m_fPitch = 30f;
	internal static float m_fYaw = 0f;
	internal static float m_fFov = 60f;
	internal static float m_fSlider = 0f;
	internal static float m_fShakeTime = 0f;
	internal static CameraCalc m_SlideCalc = new CameraCalc();
	internal static Matrix4x4 m_MatrixVP = Matrix4x4.identity;

	static Vector3 m_vPosition = Vector3.zero;
	static Quaternion m_qRotation = Quaternion.identity;

	static Vector3 m_vMoveFrom;
	static Quaternion m_qMoveFrom;
	static Vector3 m_vMoveTo;
	static Quaternion m_qMoveTo;
	static float m_fMoveStart;
	static float m_fMoveTime;

	static SceneManager.Dummy m_SlideFrom;
	static SceneManager.Dummy m_SlideTo;

	static Vector3 m_vShake;
	static uint m_uShakeRandom;
	static float m_fShakeLength;

	static string m_strAnimation;
	static Vector3 m_vAnimPosition;
	static Quaternion m_qAnimRotation;
	static float m_fAnimStart;

	//-----------------------------------------------------------------
	internal static void Init()
	{
		Camera camera = Camera.main;
		if (camera != null)
		{
			m_fFov = camera.fieldOfView;
			m_vPosition = camera.transform.position;
			m_qRotation = camera.transform.rotation;
		}
		m_CameraType = CameraType.Identity;
		m_fShakeTime = 0f;
		UpdateMatrix();
	}

	/// <summary>
	/// Layers the main camera draws by default: the default layer and the scene, scene-object and
	/// battle layers (the UI layers are drawn by UIObjectRender).
	/// </summary>
	internal static int GetCameraDefaultLayer()
	{
		return 1 | SceneManager.GetLayerMask(SceneManager.RenderLayer.Normal)
			| SceneManager.GetLayerMask(SceneManager.RenderLayer.SceneObject)
			| SceneManager.GetLayerMask(SceneManager.RenderLayer.Battle);
	}

	//-----------------------------------------------------------------
	internal static void SetIdentity()
	{
		m_CameraType = CameraType.Identity;
		Camera.main.orthographic = false;
		Apply(Vector3.zero, Quaternion.identity);
	}

	internal static void SetOrthographic(float fSize, Vector3 vPosition, Quaternion qRotation)
	{
		m_CameraType = CameraType.Orthographic;
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = fSize;
		Apply(vPosition, qRotation);
	}

	/// <summary>
	/// A fixed pose; a field of view of 0 keeps the current one.
	/// </summary>
	internal static void SetPosition(Vector3 vPosition, Quaternion qRotation, float fFov)
	{
		m_CameraType = CameraType.Position;
		Camera.main.orthographic = false;
		if (fFov > 0f)
		{
			m_fFov = fFov;
		}
		Apply(vPosition, qRotation);
	}

	internal static void SetPosition(string strDummy, float fMoveTime, float fDiff)
	{
		SceneManager.Dummy dummy = SceneManager.GetDummy(strDummy);
		if (dummy != null)
		{
			SetPosition(dummy, null, fMoveTime, fDiff);
		}
	}

	/// <summary>
	/// Without dTo the camera moves from where it is to dFrom; with dTo it moves from dFrom to dTo.
	/// The move takes fMoveTime seconds (0 is a cut) and started fDiff seconds ago.
	/// </summary>
	internal static void SetPosition(SceneManager.Dummy dFrom, SceneManager.Dummy dTo, float fMoveTime, float fDiff)
	{
		Camera.main.orthographic = false;
		if (dTo == null)
		{
			m_vMoveFrom = Camera.main.transform.position;
			m_qMoveFrom = Camera.main.transform.rotation;
			m_vMoveTo = dFrom.m_vPos;
			m_qMoveTo = dFrom.m_qRot;
		}
		else
		{
			m_vMoveFrom = dFrom.m_vPos;
			m_qMoveFrom = dFrom.m_qRot;
			m_vMoveTo = dTo.m_vPos;
			m_qMoveTo = dTo.m_qRot;
		}
		m_fMoveStart = GameRoot.m_fTimeSinceGameStart - fDiff;
		m_fMoveTime = fMoveTime;
		m_CameraType = CameraType.Move;
		UpdateMove();
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// Follows the player with the current distance, pitch and yaw.
	/// </summary>
	internal static void SetLookAt()
	{
		m_CameraType = CameraType.LookAt;
		Camera.main.orthographic = false;
		m_bUpdate = true;
		UpdateLookAt();
	}

	internal static void SetDistance(float fDistance)
	{
		m_fDistance = fDistance;
		if (ConfigManager.m_fCameraMaxDistance > ConfigManager.m_fCameraMinDistance)
		{
			m_fDistance = Mathf.Clamp(m_fDistance, ConfigManager.m_fCameraMinDistance, ConfigManager.m_fCameraMaxDistance);
		}
		m_bUpdate = true;
	}

	internal static void SetPitch(float fPitch)
	{
		m_fPitch = fPitch;
		if (ConfigManager.m_fCameraMaxPitch > ConfigManager.m_fCameraMinPitch)
		{
			m_fPitch = Mathf.Clamp(m_fPitch, ConfigManager.m_fCameraMinPitch, ConfigManager.m_fCameraMaxPitch);
		}
		m_bUpdate = true;
	}

	internal static void SetYaw(float fYaw)
	{
		m_fYaw = fYaw;
		m_bUpdate = true;
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// Slides between the battle's two camera dummies (BattleConfig.m_strCameraDummy + 1 and + 2),
	/// starting at the first.
	/// </summary>
	internal static void SetSlideDummy()
	{
		string strPrefix = BattleConfig.m_strCameraDummy != null ? BattleConfig.m_strCameraDummy : "camera-";
		m_SlideFrom = SceneManager.GetDummy(strPrefix + 1);
		m_SlideTo = SceneManager.GetDummy(strPrefix + 2);
		if (m_SlideTo == null)
		{
			m_SlideTo = m_SlideFrom;
		}
		if (m_SlideFrom == null)
		{
			return;
		}
		m_CameraType = CameraType.Slide;
		Camera.main.orthographic = false;
		m_fSlider = 0f;
		m_bUpdate = true;
		UpdateSlide();
	}

	internal static void SetSlider(float fSlider)
	{
		m_fSlider = Mathf.Clamp01(fSlider);
		m_bUpdate = true;
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// Shakes the camera for fTime seconds (started fDiff seconds ago) by up to vAmplitude on each
	/// axis, at random when uRandom is not 0, else as a swing.
	/// </summary>
	internal static void Shake(Vector3 vAmplitude, float fTime, uint uRandom, float fDiff)
	{
		m_vShake = vAmplitude;
		m_uShakeRandom = uRandom;
		m_fShakeLength = fTime;
		m_fShakeTime = fTime - fDiff;
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// Follows the scene's animated camera (SceneManager.m_CameraAnimation) playing the clip
	/// strName, placed at vPosition and turned by qRotation.
	/// </summary>
	internal static void SetAnimation(string strName, Vector3 vPosition, Quaternion qRotation, float fDiff = 0f)
	{
		m_strAnimation = strName;
		m_vAnimPosition = vPosition;
		m_qAnimRotation = qRotation;
		m_fAnimStart = GameRoot.m_fTimeSinceGameStart - fDiff;
		Animation anim = GetAnimation();
		if (anim != null)
		{
			anim.Play(strName);
			anim[strName].time = fDiff;
		}
		m_CameraType = CameraType.Animation;
		Camera.main.orthographic = false;
		UpdateAnimation();
	}

	internal static bool AnimationComplete()
	{
		if (m_CameraType != CameraType.Animation)
			return true;
		Animation anim = GetAnimation();
		if (anim == null)
			return true;
		return GameRoot.m_fTimeSinceGameStart - m_fAnimStart >= anim[m_strAnimation].length;
	}

	static Animation GetAnimation()
	{
		if (SceneManager.m_CameraAnimation == null)
			return null;
		return SceneManager.m_CameraAnimation.GetComponent<Animation>();
	}

	//-----------------------------------------------------------------
	internal static void Update()
	{
		switch (m_CameraType)
		{
			case CameraType.Move:
				UpdateMove();
				break;
			case CameraType.LookAt:
				if (m_bUpdate)
					UpdateLookAt();
				break;
			case CameraType.Slide:
				if (m_bUpdate)
					UpdateSlide();
				break;
			case CameraType.Animation:
				UpdateAnimation();
				break;
		}

		if (m_fShakeLength > 0f)
		{
			m_fShakeTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_fShakeTime > 0f)
			{
				float fPower = m_fShakeTime / m_fShakeLength;
				Vector3 vOffset;
				if (m_uShakeRandom != 0)
				{
					vOffset = new Vector3(m_vShake.x * Random.Range(-1f, 1f), m_vShake.y * Random.Range(-1f, 1f), m_vShake.z * Random.Range(-1f, 1f));
				}
				else
				{
					vOffset = m_vShake * Mathf.Sin(m_fShakeTime * 40f);
				}
				Camera.main.transform.position = m_vPosition + vOffset * fPower;
			}
			else
			{
				m_fShakeTime = 0f;
				m_fShakeLength = 0f;
				Camera.main.transform.position = m_vPosition;
			}
		}

		UpdateMatrix();
	}

	static void UpdateMove()
	{
		float t = 1f;
		if (m_fMoveTime > 0f)
		{
			t = Mathf.Clamp01((GameRoot.m_fTimeSinceGameStart - m_fMoveStart) / m_fMoveTime);
		}
		Apply(Vector3.Lerp(m_vMoveFrom, m_vMoveTo, t), Quaternion.Slerp(m_qMoveFrom, m_qMoveTo, t));
		if (t >= 1f)
		{
			m_CameraType = CameraType.Position;
		}
	}

	static void UpdateLookAt()
	{
		m_bUpdate = false;
		SceneObject role = ObjectManager.m_RoleObject;
		if (role == null)
			return;
		Vector3 vTarget = role.m_Position;
		if (role.m_ObjectRender != null && role.m_ObjectRender.m_RenderConfig != null)
		{
			vTarget.y += role.m_ObjectRender.m_RenderConfig.m_fCameraHeight;
		}
		Quaternion qRotation = Quaternion.Euler(m_fPitch, m_fYaw, 0f);
		Apply(vTarget - qRotation * Vector3.forward * m_fDistance, qRotation);
	}

	static void UpdateSlide()
	{
		m_bUpdate = false;
		if (m_SlideFrom == null)
			return;
		Apply(Vector3.Lerp(m_SlideFrom.m_vPos, m_SlideTo.m_vPos, m_fSlider), Quaternion.Slerp(m_SlideFrom.m_qRot, m_SlideTo.m_qRot, m_fSlider));
	}

	static void UpdateAnimation()
	{
		Camera animCamera = SceneManager.m_CameraAnimation;
		if (animCamera == null)
			return;
		Transform t = animCamera.transform;
		m_fFov = animCamera.fieldOfView;
		Apply(m_vAnimPosition + m_qAnimRotation * t.position, m_qAnimRotation * t.rotation);
	}

	/// <summary>
	/// Puts the main camera at this pose with the current field of view.
	/// </summary>
	static void Apply(Vector3 vPosition, Quaternion qRotation)
	{
		m_vPosition = vPosition;
		m_qRotation = qRotation;
		Camera camera = Camera.main;
		camera.transform.position = vPosition;
		camera.transform.rotation = qRotation;
		if (!camera.orthographic)
		{
			camera.fieldOfView = m_fFov;
		}
		UpdateMatrix();
	}

	/// <summary>
	/// Projection times view of the main camera (OpenGL conventions, the camera looking down -z in
	/// view space), so MultiplyPoint gives a point's position from -1 to 1 on screen.
	/// </summary>
	static void UpdateMatrix()
	{
		Camera camera = Camera.main;
		if (camera == null)
			return;
		Vector3 p = camera.transform.position;
		Quaternion q = camera.transform.rotation;
		Vector3 right = q * Vector3.right;
		Vector3 up = q * Vector3.up;
		Vector3 forward = q * Vector3.forward;

		Matrix4x4 view = Matrix4x4.identity;
		view.m00 = right.x; view.m01 = right.y; view.m02 = right.z; view.m03 = -Vector3.Dot(right, p);
		view.m10 = up.x; view.m11 = up.y; view.m12 = up.z; view.m13 = -Vector3.Dot(up, p);
		view.m20 = -forward.x; view.m21 = -forward.y; view.m22 = -forward.z; view.m23 = Vector3.Dot(forward, p);

		float fNear = camera.nearClipPlane;
		float fFar = camera.farClipPlane;
		float fAspect = camera.aspect;
		Matrix4x4 proj = Matrix4x4.zero;
		if (camera.orthographic)
		{
			float fSize = camera.orthographicSize;
			proj.m00 = 1f / (fSize * fAspect);
			proj.m11 = 1f / fSize;
			proj.m22 = -2f / (fFar - fNear);
			proj.m23 = -(fFar + fNear) / (fFar - fNear);
			proj.m33 = 1f;
		}
		else
		{
			float f = 1f / Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			proj.m00 = f / fAspect;
			proj.m11 = f;
			proj.m22 = (fFar + fNear) / (fNear - fFar);
			proj.m23 = 2f * fFar * fNear / (fNear - fFar);
			proj.m32 = -1f;
		}
		m_MatrixVP = proj * view;
	}
}
