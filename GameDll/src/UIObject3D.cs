/*
 * Shows a 3D model or particle effect inside a 2D UI element and keeps it in step with that
 * element. LoadConfig reads depth, alignment, click mode and the render id from XML, and
 * Initialize then creates the instance through LoadUIEffect or Load(uint), each of which replaces
 * any existing instance and registers the object for per-frame updates. OnUpdate creates delayed
 * effects, syncs visibility, cycles idle animations and places the instance at the aligned screen
 * point in world space with the drag rotation applied. Mouse handlers turn a press and release
 * into a click callback, while a horizontal drag past 20 pixels rotates the object or reports its
 * direction.
 */
using System.Security;
using UnityEngine;

internal class UIObject3D : UIObject
{
	internal enum EUIType
	{
		E_EFFECT = 0,
		E_MODEL = 1
	}

	internal delegate void UICallBackDelegate(bool bRight);

	/// <summary>
	/// Values for m_nClickType: 0 ignores clicks, 1 fires m_pCallBack on release, 2 also rotates on
	/// horizontal drag; release callbacks fire for any value of 1 or more.
	/// </summary>
	internal const int ClickDisable = 0;

	internal const int ClickCallBack = 1;

	internal const int ClickRotate = 2;

	internal enum ClickType
	{
		NONE = ClickDisable
	}

	private const float m_ChangeRimInterval = 0.3f;

	internal EUIType m_uiType;

	internal UIManager.UICallBackDelegate m_pCallBack;

	/// <summary>
	/// Called once per drag with true when the move that crossed the threshold went toward larger
	/// x.
	/// </summary>
	internal UICallBackDelegate m_pMoveCallBack;

	internal int m_nClickType;

	internal uint m_uRenderID;

	internal int m_nAlignX;

	internal int m_nAlignY;

	internal int m_nForceLayer;

	/// <summary>
	/// Camera depth of the object, derived in LoadConfig from the midpoint of its depth slice.
	/// </summary>
	internal float m_fObjectDepth;

	/// <summary>
	/// Yaw in degrees added to the initial rotation on every update; drags subtract the x delta, so
	/// dragging 10 pixels to the right turns it by -10.
	/// </summary>
	internal float m_fObjectRotate;

	internal float m_fObjectScale;

	/// <summary>
	/// Per-axis multiplier applied last to every computed scale.
	/// </summary>
	internal Vector3 m_vObjectVec;

	internal float m_fClickScale;

	/// <summary>
	/// Set once a drag passes the threshold; it cancels the click on release and lets later moves
	/// rotate without rechecking the threshold.
	/// </summary>
	internal bool m_bRotate;

	internal bool m_bUnderUI;

	internal bool m_bChangeAnim;

	internal bool m_bFighter;

	internal bool m_bMove;

	internal bool m_bLoadDirect;

	internal bool m_bVisibleGuide;

	internal bool m_bClickScale;

	/// <summary>
	/// When set, OnUpdate counts m_fSuicideLife down by frame time and destroys the object once it
	/// drops below zero.
	/// </summary>
	internal bool m_bSuicide;

	internal float m_fSuicideLife;

	internal Quaternion m_initRotation;

	internal IRenderInstance m_RenderInstance;

	internal IRenderInstance m_EquipEffectInstance;

	internal int m_nEquipEffectLevel;

	internal string m_strAnimName;

	internal string m_strSpecialAnimName;

	internal string m_strInitAnimName;

	internal float m_fBlendTime;

	/// <summary>
	/// Alternation flag for the idle cycle in OnUpdate: true means the special animation plays at
	/// the next switch.
	/// </summary>
	private bool m_bNextIsSpecial;

	/// <summary>
	/// False while a delayed effect still waits to be created by OnUpdate.
	/// </summary>
	private bool m_bHasLoadEffect;

	/// <summary>
	/// Game time of the next idle animation switch; 0 keeps the cycle from starting.
	/// </summary>
	private float m_fNextChangeAnim;

	private float m_fClickPosition;

	private float m_fDelayTime;

	private Shader m_initShader;

	private float m_initRimPower;

	/// <summary>
	/// Remaining seconds of the press highlight; when it runs out OnUpdate restores the saved rim
	/// power.
	/// </summary>
	private float m_ChangeRimTime;

	internal UIObject3D()
	{
		m_uiType = EUIType.E_EFFECT;
		m_pCallBack = null;
		m_pMoveCallBack = null;
		m_nClickType = 0;
		m_uRenderID = 0u;
		m_nAlignX = 0;
		m_nAlignY = 0;
		m_nForceLayer = 0;
		m_fObjectDepth = 0f;
		m_fObjectRotate = 0f;
		m_fObjectScale = 1f;
		m_vObjectVec = Vector3.one;
		m_fClickScale = 1f;
		m_bRotate = false;
		m_bUnderUI = false;
		m_bChangeAnim = true;
		m_bFighter = false;
		m_bMove = false;
		m_bLoadDirect = false;
		m_bVisibleGuide = true;
		m_bClickScale = false;
		m_bSuicide = false;
		m_initRotation = Quaternion.identity;
		m_RenderInstance = null;
		m_EquipEffectInstance = null;
		m_nEquipEffectLevel = 0;
		m_strAnimName = null;
		m_strSpecialAnimName = null;
		m_strInitAnimName = null;
		m_fBlendTime = 0.3f;
		// Fallback rim power for the restore when no material value has been recorded yet.
		m_initRimPower = 2f;
		m_uiType = EUIType.E_EFFECT;
		m_eType = UIObject.UIObjectType.Object3D;
	}

	internal override void Destroy()
	{
		// The equip effect is created with the render instance as its parent, so it is released
		// first.
		if (m_EquipEffectInstance != null)
		{
			m_EquipEffectInstance.Destroy();
			m_EquipEffectInstance = null;
		}
		if (m_RenderInstance != null)
		{
			m_RenderInstance.Destroy();
			m_RenderInstance = null;
		}
		UIManager.DeregisterUpdate(this);
	}

	internal override void CloneFrom(UIObject obj)
	{
		// Copies only configuration fields, not live instances; obj must be a UIObject3D or the
		// cast throws.
		UIObject3D uIObject3D = (UIObject3D)obj;
		m_uRenderID = uIObject3D.m_uRenderID;
		m_uiType = uIObject3D.m_uiType;
		m_nClickType = uIObject3D.m_nClickType;
		m_nAlignX = uIObject3D.m_nAlignX;
		m_nAlignY = uIObject3D.m_nAlignY;
		m_fObjectScale = uIObject3D.m_fObjectScale;
		m_fObjectDepth = uIObject3D.m_fObjectDepth;
		m_bUnderUI = uIObject3D.m_bUnderUI;
		m_bClickScale = uIObject3D.m_bClickScale;
	}

	internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
	{
		float xMLFloatValue = GameFile.GetXMLFloatValue(node, "depth", 0f);
		// The object sits in the middle of the depth slice it takes: with fPositionZ 10 and depth
		// 4 it gets 8 and the next object starts at 6.
		m_fObjectDepth = fPositionZ - xMLFloatValue / 2f;
		fPositionZ -= xMLFloatValue;
		m_nClickType = GameFile.GetXMLIntValue(node, "click", 0, int.MaxValue);
		m_nAlignX = GameFile.GetXMLIntValue(node, "alignx", 0, int.MaxValue);
		m_nAlignY = GameFile.GetXMLIntValue(node, "aligny", 0, int.MaxValue);
		m_fObjectScale = GameFile.GetXMLFloatValue(node, "scale", 1f);
		m_bUnderUI = GameFile.GetXMLBoolValue(node, "underui", defval: false);
		m_bLoadDirect = GameFile.GetXMLBoolValue(node, "loaddirect", defval: false);
		m_bVisibleGuide = GameFile.GetXMLBoolValue(node, "guide", defval: true);
		m_bClickScale = GameFile.GetXMLBoolValue(node, "clickscale", defval: false);
		m_fObjectDepth = UIObjectRender.GetUICameraDepth(m_fObjectDepth);
		m_uRenderID = GameFile.GetXMLUIntValue(node, "render", 0u, uint.MaxValue);
		uint uEffectID = GameFile.GetXMLUIntValue(node, "render", 0u, uint.MaxValue);
		if (uEffectID != 0)
		{
			m_uiType = EUIType.E_EFFECT;
			m_uRenderID = uEffectID;
		}
		// A non-zero mrender overrides render and switches to model mode; with neither set the id
		// stays 0 and Initialize loads nothing.
		uint uModelID = GameFile.GetXMLUIntValue(node, "mrender", 0u, uint.MaxValue);
		if (uModelID != 0)
		{
			m_uiType = EUIType.E_MODEL;
			m_uRenderID = uModelID;
		}
	}

	internal override void Initialize()
	{
		if (m_uRenderID > 0 && m_RenderInstance == null)
		{
			if (m_uiType == EUIType.E_EFFECT)
			{
				LoadUIEffect(m_uRenderID);
			}
			else if (m_uiType == EUIType.E_MODEL)
			{
				Load(m_uRenderID, m_bFighter, m_nEquipEffectLevel);
			}
		}
		// Set whether or not anything was loaded.
		m_pOwner.m_bRender3D = true;
	}

	internal override void CollectMesh()
	{
		if (m_RenderInstance != null)
		{
			m_RenderInstance.SetVisible(m_bVisible);
		}
	}

	internal override void OnMouseDown(InputManager.InputState state)
	{
		// The press x is kept so OnMouseMove can measure drag distance from it.
		m_fClickPosition = state.m_fX;
		m_bRotate = false;
		if (m_bClickScale)
		{
			// SetRim runs before the timer is set, so the original shader and power are recorded
			// while m_ChangeRimTime is still zero; the highlight then lasts 0.3 seconds.
			SetRim(0.5f, bInit: true);
			m_ChangeRimTime = 0.3f;
		}
	}

	internal override void OnMouseUP(InputManager.InputState state)
	{
		// A drag of more than 20 pixels cancels the click, and the release must still land inside
		// the rect of a loaded instance.
		if (!m_bRotate && m_nClickType >= 1 && PointInObject(state.m_fX, state.m_fY))
		{
			UIManager.SetUIEvent(this, m_pCallBack);
			AudioManager.Play("audio/anchu_anjian.wav.audio", false);
		}
		m_bMove = false;
	}

	internal override void OnMouseMove(InputManager.InputState state)
	{
		if (m_bRotate || Mathf.Abs(state.m_fX - m_fClickPosition) > 20f)
		{
			if (m_nClickType == 2)
			{
				m_fObjectRotate -= state.m_fX - state.m_fXLast;
			}
			if (!m_bMove && m_pMoveCallBack != null)
			{
				// Direction comes from the single move that first crossed the threshold; m_bMove
				// blocks further reports until mouse up.
				m_pMoveCallBack(state.m_fX - state.m_fXLast > 0f);
				m_bMove = true;
			}
			m_bRotate = true;
		}
	}

	internal override bool PointInObject(float fX, float fY)
	{
		if (m_nClickType != 0 && m_RenderInstance != null)
		{
			return m_Rect.PointInRect(fX, fY);
		}
		return false;
	}

	private int GetLayer()
	{
		// A non-zero forced layer wins; otherwise an owner on layer 2 gives 20 under UI and 8
		// elsewhere.
		if (m_nForceLayer != 0)
		{
			return m_nForceLayer;
		}
		int ownerLayer = m_pOwner.m_nLayer;
		if (m_bUnderUI)
		{
			return 18 + ownerLayer;
		}
		return 6 + ownerLayer;
	}

	internal override void OnUpdate()
	{
		if (m_bSuicide)
		{
			m_fSuicideLife -= Time.deltaTime;
			if (m_fSuicideLife < 0f)
			{
				Destroy();
			}
		}
		// With no live object, only an effect waiting on its delay has work to do here; everything
		// else returns.
		if (m_RenderInstance == null || m_RenderInstance.GetRenderObject() == null)
		{
			if (m_uiType != EUIType.E_EFFECT || m_bHasLoadEffect)
			{
				return;
			}
			m_fDelayTime -= Time.deltaTime;
			if (m_fDelayTime < 0f)
			{
				UIEffectManager.UIEffectConfig config = UIEffectManager.GetConfig(m_uRenderID);
				// If the config is missing, m_bHasLoadEffect stays false and the lookup repeats on
				// each later frame.
				if (config != null)
				{
					m_RenderInstance = ResourceManager.CreateInstance(config.m_strFileName, ResourceManager.EParentType.UIObject3D, false, true, true, 0f, m_bLoadDirect);
					m_RenderInstance.SetLayer(GetLayer());
					m_RenderInstance.SetScale(Vector3.Scale(config.m_vScale * m_fObjectScale * m_fClickScale, m_vObjectVec));
					m_initRotation = Quaternion.Euler(config.m_vRotate);
					m_bHasLoadEffect = true;
				}
			}
			return;
		}
		if (!m_bVisible)
		{
			m_RenderInstance.SetVisible(bVisible: false);
			return;
		}
		if (!m_RenderInstance.m_bVisible)
		{
			m_RenderInstance.SetVisible(bVisible: true);
		}
		if (m_ChangeRimTime > 0f)
		{
			m_ChangeRimTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_ChangeRimTime <= 0f)
			{
				SetRim(m_initRimPower, bInit: false);
			}
		}
		// A requested starting animation plays once, unless it is already current, and the idle
		// cycle resumes after its length has elapsed.
		if (m_strInitAnimName != null)
		{
			if (m_RenderInstance.m_strCurAnim != m_strInitAnimName)
			{
				m_RenderInstance.PlayAnim(m_strInitAnimName, m_fBlendTime);
				m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + m_RenderInstance.GetAnimLength(m_strInitAnimName);
			}
			m_bNextIsSpecial = false;
			m_strInitAnimName = null;
		}
		// Idle cycle: the base idle plays for a random 4 to 6 seconds, then the special animation
		// for its own length, and so on. With no special name set, daiji_zhanli_teshu is adopted
		// if the instance has it; otherwise cycling stops after this idle.
		if (m_bChangeAnim && m_fNextChangeAnim > 0f && m_fNextChangeAnim < GameRoot.m_fTimeSinceGameStart)
		{
			if (m_bNextIsSpecial)
			{
				m_RenderInstance.PlayAnim(m_strSpecialAnimName, m_fBlendTime);
				m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + m_RenderInstance.GetAnimLength(m_strSpecialAnimName);
				m_bNextIsSpecial = false;
			}
			else
			{
				m_RenderInstance.PlayAnim(m_strAnimName, m_fBlendTime);
				m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
				if (m_strSpecialAnimName == null)
				{
					if (m_RenderInstance.GetAnimLength("daiji_zhanli_teshu") > 0f)
					{
						m_strSpecialAnimName = "daiji_zhanli_teshu";
						m_bNextIsSpecial = true;
					}
					else
					{
						m_bChangeAnim = false;
					}
				}
				else
				{
					m_bNextIsSpecial = true;
				}
			}
		}
		GetWorldPosition(out var fX, out var fY);
		float width = m_Rect.m_fRight - m_Rect.m_fLeft;
		float height = m_Rect.m_fBottom - m_Rect.m_fTop;
		// Alignment 0 anchors at the left or top edge, 1 at the centre, 2 at the right or bottom;
		// a 100-wide rect with m_nAlignX 1 shifts x by 50.
		if (m_nAlignX == 1)
		{
			fX += width / 2f;
		}
		else if (m_nAlignX == 2)
		{
			fX += width;
		}
		if (m_nAlignY == 1)
		{
			fY += height / 2f;
		}
		else if (m_nAlignY == 2)
		{
			fY += height;
		}
		Vector3 position = UIObjectRender.ScreenToWorld(fX, fY, m_fObjectDepth);
		m_RenderInstance.GetRenderObject().transform.localPosition = position;
		// Rotation is rebuilt from the initial rotation each frame, so m_fObjectRotate is an
		// absolute offset, not an increment.
		Vector3 euler = m_initRotation.eulerAngles;
		euler.y += m_fObjectRotate;
		euler.x += 0f;
		euler.z += 0f;
		m_RenderInstance.GetRenderObject().transform.localEulerAngles = euler;
	}

	internal void Load(string strFileName)
	{
		m_uiType = EUIType.E_MODEL;
		// Zero keeps the idle cycle off for models loaded by file name.
		m_fNextChangeAnim = 0f;
		if (m_EquipEffectInstance != null)
		{
			m_EquipEffectInstance.Destroy();
			m_EquipEffectInstance = null;
		}
		if (m_RenderInstance != null)
		{
			m_RenderInstance.Destroy();
			m_RenderInstance = null;
		}
		// A "file;skin" value loads the first part as a skeleton, applies the second as its skin
		// and starts the idle animation.
		if (strFileName.Contains(";"))
		{
			string[] parts = strFileName.Split(';');
			m_RenderInstance = ResourceManager.CreateInstance(parts[0], ResourceManager.EParentType.UIObject3D, false, false, true, 0f, m_bLoadDirect);
			((InstanceSkeleton)m_RenderInstance).SetSkin(parts[1]);
			m_RenderInstance.PlayAnim("daiji_zhanli", 0.3f);
		}
		else
		{
			m_RenderInstance = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.UIObject3D, false, false, true, 0f, m_bLoadDirect);
		}
		m_RenderInstance.SetLayer(GetLayer());
		// Models are scaled by 230 on top of the object scale; file-name loads have no config
		// scale, and the previous m_initRotation is kept.
		Vector3 scale = Vector3.Scale(Vector3.one * m_fObjectScale * m_fClickScale * 230f, m_vObjectVec);
		m_RenderInstance.SetScale(scale);
		m_RenderInstance.SetRotation(m_initRotation);
		UIManager.RegisterUpdate(this);
	}

	internal void LoadUIEffect(uint uID, float fDelayTime = 0f)
	{
		m_uiType = EUIType.E_EFFECT;
		m_uRenderID = uID;
		UIEffectManager.UIEffectConfig config = UIEffectManager.GetConfig(uID);
		// An unknown effect id destroys this object, with type and id left at the requested
		// values.
		if (config == null)
		{
			Destroy();
			return;
		}
		m_fNextChangeAnim = 0f;
		if (m_EquipEffectInstance != null)
		{
			m_EquipEffectInstance.Destroy();
			m_EquipEffectInstance = null;
		}
		if (m_RenderInstance != null)
		{
			m_RenderInstance.Destroy();
			m_RenderInstance = null;
		}
		m_fDelayTime = 0f;
		// A positive delay defers creation to OnUpdate; the old instance is already gone, so
		// nothing shows meanwhile.
		if (fDelayTime > 0f)
		{
			m_fDelayTime = fDelayTime;
			m_bHasLoadEffect = false;
		}
		else
		{
			m_RenderInstance = ResourceManager.CreateInstance(config.m_strFileName, ResourceManager.EParentType.UIObject3D, false, true, true, 0f, m_bLoadDirect);
			m_RenderInstance.SetLayer(GetLayer());
			// Effects use the config scale without the model factor of 230.
			m_RenderInstance.SetScale(Vector3.Scale(config.m_vScale * m_fObjectScale * m_fClickScale, m_vObjectVec));
			m_initRotation = Quaternion.Euler(config.m_vRotate);
			m_bHasLoadEffect = true;
		}
		UIManager.RegisterUpdate(this);
	}

	internal void Load(uint renderid, bool bFighter = false, int nEquipEffectLevel = 0)
	{
		m_uiType = EUIType.E_MODEL;
		m_uRenderID = renderid;
		m_bFighter = bFighter;
		m_nEquipEffectLevel = nEquipEffectLevel;
		RenderConfig.Render config = RenderConfig.GetConfig(renderid);
		// A missing config returns with the new id and flags stored but the previous instance
		// still shown.
		if (config == null)
		{
			return;
		}
		if (m_EquipEffectInstance != null)
		{
			m_EquipEffectInstance.Destroy();
			m_EquipEffectInstance = null;
		}
		if (m_RenderInstance != null)
		{
			m_RenderInstance.Destroy();
			m_RenderInstance = null;
		}
		// bFighter picks both the battle file and the combat idle animation.
		string strFilename = (bFighter ? config.m_strBattleFileName : config.m_strFileName);
		m_RenderInstance = ResourceManager.CreateInstance(strFilename, ResourceManager.EParentType.UIObject3D, false, false, true, 0f, m_bLoadDirect);
		m_RenderInstance.SetLayer(GetLayer());
		Vector3 scale = Vector3.Scale(config.m_vScale * m_fObjectScale * m_fClickScale * 230f, m_vObjectVec);
		m_RenderInstance.SetScale(scale);
		if (m_RenderInstance is InstanceSkeleton && config.m_strSkin != null)
		{
			((InstanceSkeleton)m_RenderInstance).SetSkin(config.m_strSkin);
		}
		m_strAnimName = (bFighter ? "daiji_zhandou" : "daiji_zhanli");
		m_RenderInstance.PlayAnim(m_strAnimName, 0.3f);
		m_initRotation.eulerAngles = config.m_vRotate;
		m_RenderInstance.SetRotation(m_initRotation);
		m_bNextIsSpecial = false;
		m_strSpecialAnimName = null;
		// Setting the switch time to now lets a later update replay the idle and start the cycle.
		m_fNextChangeAnim = GameRoot.m_fTimeSinceGameStart;
		// An effect base name ending in .prefab.fab is used as-is at any level; otherwise a level
		// above 0 is appended, so base name fx at level 3 gives fx3.prefab.fab.
		if (config.m_strEffect != null && config.m_strEffect.Length > 1 && (m_nEquipEffectLevel > 0 || config.m_strEffect.EndsWith(".prefab.fab")))
		{
			string strFilename2 = config.m_strEffect;
			if (!strFilename2.EndsWith(".prefab.fab"))
			{
				strFilename2 += m_nEquipEffectLevel.ToString();
				strFilename2 += ".prefab.fab";
			}
			m_EquipEffectInstance = ResourceManager.CreateInstance(strFilename2, m_RenderInstance, false, false, true, 0f, m_bLoadDirect);
			m_EquipEffectInstance.SetParentGameObject(config.m_strEffectBone);
			// Placement arrays are indexed by level minus one, with level 0 using slot 0: level 3
			// reads slot 2.
			int placementIndex = ((m_nEquipEffectLevel <= 0) ? 0 : (m_nEquipEffectLevel - 1));
			m_EquipEffectInstance.SetPosition(config.m_vEffectPos[placementIndex]);
			m_EquipEffectInstance.SetRotation(config.m_qRotate[placementIndex]);
			m_EquipEffectInstance.SetScale(config.m_vEffectScale[placementIndex]);
			m_EquipEffectInstance.SetLayer(GetLayer());
		}
		UIManager.RegisterUpdate(this);
	}

	internal void UpdateEquipEffect(int nEquipEffectLevel)
	{
		m_nEquipEffectLevel = nEquipEffectLevel;
		RenderConfig.Render config = RenderConfig.GetConfig(m_uRenderID);
		if (config == null)
		{
			return;
		}
		if (config.m_strEffect != null && config.m_strEffect.Length > 1)
		{
			if (m_nEquipEffectLevel > 0 || config.m_strEffect.EndsWith(".prefab.fab"))
			{
				string effectFile = config.m_strEffect;
				if (!effectFile.EndsWith(".prefab.fab"))
				{
					effectFile += m_nEquipEffectLevel.ToString();
					effectFile += ".prefab.fab";
				}
				// The effect is rebuilt only when its file name changes, so repeating the same
				// level keeps the existing instance.
				if (m_EquipEffectInstance == null || m_EquipEffectInstance.GetOwner().m_strFileName != effectFile)
				{
					if (m_EquipEffectInstance != null)
					{
						m_EquipEffectInstance.Destroy();
					}
					m_EquipEffectInstance = ResourceManager.CreateInstance(effectFile, m_RenderInstance, false, false, true, 0f, m_bLoadDirect);
					m_EquipEffectInstance.SetParentGameObject(config.m_strEffectBone);
					int placementIndex = ((m_nEquipEffectLevel <= 0) ? 0 : (m_nEquipEffectLevel - 1));
					m_EquipEffectInstance.SetPosition(config.m_vEffectPos[placementIndex]);
					m_EquipEffectInstance.SetRotation(config.m_qRotate[placementIndex]);
					m_EquipEffectInstance.SetScale(config.m_vEffectScale[placementIndex]);
					m_EquipEffectInstance.SetLayer(GetLayer());
				}
			}
			else if (m_EquipEffectInstance != null)
			{
				// Level 0 with a level-based name, like an empty effect name below, removes any
				// effect being shown.
				m_EquipEffectInstance.Destroy();
				m_EquipEffectInstance = null;
			}
		}
		else if (m_EquipEffectInstance != null)
		{
			m_EquipEffectInstance.Destroy();
			m_EquipEffectInstance = null;
		}
	}

	internal void SetColorPercent(float percent)
	{
		if (m_RenderInstance != null)
		{
			m_RenderInstance.SetColorPercent(percent, Color.white);
		}
	}

	internal void SetScale(Vector3 scaleVec3)
	{
		m_vObjectVec = scaleVec3;
		// Reapplies the scale through the float overload so the new per-axis values take effect.
		SetScale(m_fObjectScale);
	}

	internal void SetScale(float fScale)
	{
		m_fObjectScale = fScale;
		if (m_uiType == EUIType.E_EFFECT)
		{
			UIEffectManager.UIEffectConfig config = UIEffectManager.GetConfig(m_uRenderID);
			if (config != null && m_RenderInstance != null)
			{
				m_RenderInstance.SetScale(Vector3.Scale(config.m_vScale * m_fObjectScale * m_fClickScale, m_vObjectVec));
			}
		}
		else if (m_uiType == EUIType.E_MODEL)
		{
			RenderConfig.Render config2 = RenderConfig.GetConfig(m_uRenderID);
			if (m_RenderInstance != null)
			{
				if (config2 != null)
				{
					Vector3 scale = Vector3.Scale(config2.m_vScale * m_fObjectScale * m_fClickScale * 230f, m_vObjectVec);
					m_RenderInstance.SetScale(scale);
				}
				else
				{
					// Without a render config the model falls back to unit scale times 230.
					Vector3 scale2 = Vector3.Scale(Vector3.one * m_fObjectScale * m_fClickScale * 230f, m_vObjectVec);
					m_RenderInstance.SetScale(scale2);
				}
			}
		}
		// Registration happens even when no instance existed to rescale.
		UIManager.RegisterUpdate(this);
	}

	/// <summary>
	/// With bInit set, this records the current shader and rim power (unless a highlight is still
	/// pending) and switches to Mobile/RimRef.
	/// Otherwise it restores the recorded shader with the given power. Only skinned mesh renderers
	/// are touched, and the recorded values come from the last material visited.
	/// </summary>
	private void SetRim(float fPower, bool bInit)
	{
		if (m_RenderInstance == null || m_RenderInstance.GetRenderObject() == null)
		{
			return;
		}
		Shader shader = Shader.Find("Mobile/RimRef");
		if (!(shader != null))
		{
			return;
		}
		UnityEngine.Renderer[] componentsInChildren = m_RenderInstance.GetRenderObject().GetComponentsInChildren<SkinnedMeshRenderer>(includeInactive: true);
		if (componentsInChildren == null || componentsInChildren.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UnityEngine.Renderer renderer = componentsInChildren[i];
			if (!(renderer != null) || renderer.sharedMaterials == null)
			{
				continue;
			}
			if (renderer.materials == null || renderer.materials.Length != renderer.sharedMaterials.Length)
			{
				renderer.materials = new Material[renderer.sharedMaterials.Length];
			}
			for (int j = 0; j < renderer.materials.Length; j++)
			{
				if (bInit)
				{
					if (m_ChangeRimTime <= 0f)
					{
						m_initShader = renderer.materials[j].shader;
						m_initRimPower = renderer.materials[j].GetFloat("_RimPower");
					}
				}
				else if (m_initShader != null)
				{
					// On restore the recorded shader replaces Mobile/RimRef; if none was recorded
					// the rim shader stays.
					shader = m_initShader;
				}
				renderer.materials[j] = new Material(renderer.sharedMaterials[j]);
				renderer.materials[j].shader = shader;
				renderer.materials[j].SetFloat("_RimPower", fPower);
			}
		}
	}
}
