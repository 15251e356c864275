/*
 * Keeps the UI's panels and per-frame work in one static place. Initialize must run first: it
 * sizes a UI space 1280 units wide, loads texture configs from a CSV and sets up the text, effect
 * and render helpers. AddPanel and RemovePanel keep the depth-sorted panel list, the z-sorted
 * in-scene list, the mesh builder, the guide manager and the OpenUI/CloseUI events in step. Each
 * frame, UpdateInput routes press, move and release to a single active panel and fires at most one
 * deferred callback. UpdateObject runs registered object updates and panel animations, then
 * rebuilds meshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this class at the lowest layer.
//it supply CreatePanel,RemovePanel,RegisterUpdate,DeregisterUpdate function.
//it also supply some inner functions
class UIManager
{
	//Max layer count is 20.This vary means that the UI can use from layer 0 to layer 19
	internal const int m_nLayerCount = 20;
	//There are 20 layers for UI.Every layer has 1000 depth
	internal const int m_nLayerDepth = 1000;
	//all the UI layer from 0 to 19,and the deapest layer is 20000.
	internal const int m_nUIDepth = 20000;

	//UI manager initilize function
	internal static void Initialize(string strFileName)
	{
		m_pSender 				= null;
		m_ActivePanel			= null;
		m_fScreenWidth			= 1280.0f;
		// UI units map to pixels by screen width, and height in UI units follows from that ratio;
		// a 1920x1080 screen gives a ratio of 1.5 and a UI height of 720.
		m_fUIToPixel			= Screen.width/m_fScreenWidth;
		m_fScreenHeight			= Screen.height/m_fUIToPixel;

		UITextGenerator.Initialize();
		UIEffectManager.Initialize();
		//load ui base config
		CSVReader cReader   = new CSVReader("ui/ui.csv");
		//skip first line
		cReader.NextLine();
		cReader.NextString();

		// Each LoadConfig call gets a fresh UITexture that is already in the list, including the
		// texture whose call returns false.
		UITexture texture = new UITexture();	
		m_ListTexture.Add(texture);
		while( texture.LoadConfig(cReader) )
		{
			texture = new UITexture();	
			m_ListTexture.Add(texture);
		}
		// The text generator's texture is appended last, so the backward loop in
		// UpdateTextureCache visits it first.
		m_ListTexture.Add(UITextGenerator.m_pTexture);

		UIObjectRender.Initialize();
	}

	internal static void DeInitialize()
	{
	}

	//When restore we only create the texture when cache file is changed.
	internal static void UpdateTextureCache(UITexture.CacheType cacheType)
	{
		for (int i = m_ListTexture.Count-1; i >= 0 ; --i)
		{
			m_ListTexture[i].UpdateCache(cacheType);
		}
	}

	internal static float GetLayerDepth(float fLayer)
	{
		// Layer 0 maps to 20000 and layer 19 to 1000. Fractional layers fall in between, so layer
		// 2.5 gives 17500.
		return m_nUIDepth-fLayer*m_nLayerDepth;
	}

	internal static float GetUIScreenWidth()
	{
		return m_fScreenWidth;
	}

	internal static float GetUIScreenHeight()
	{
		return m_fScreenHeight;
	}

	internal static void UpdateScenePanel()
	{
		// Rebuilt from scratch on every add or remove. After the pairwise swaps the list runs in
		// ascending m_vPosition.z, so panels with z values 5 and 2 end up ordered 2, 5.
		m_ListPanelInScene.Clear();
		for (int i = m_ListPanel.Count-1; i >= 0; --i)
		{
			if (m_ListPanel[i].m_bRenderInScene)
				m_ListPanelInScene.Add(m_ListPanel[i]);
		}
		int nCount = m_ListPanelInScene.Count;
		for (int i = 0; i < nCount; ++i)
		{
			for (int j = i + 1; j < nCount; ++j)
			{
				UIPanel pPanelFront = m_ListPanelInScene[i];
				UIPanel pPanelBack =  m_ListPanelInScene[j];
				if (pPanelFront.m_vPosition.z > pPanelBack.m_vPosition.z)
				{
					m_ListPanelInScene[j] = pPanelFront;
					m_ListPanelInScene[i] = pPanelBack;
				}
			}
		}
	}

	//creater a panel
	internal static void AddPanel(UIPanel pPanel)
	{
		m_bPanelCountChanged = true;
		int nCount = m_ListPanel.Count;
		// Inserts before the first panel with a larger m_fDepth, so m_ListPanel stays ascending by
		// depth. A panel with a depth equal to an existing one goes after it. UpdateInput
		// hit-tests in this order.
		for (int i = 0;i < nCount;++i)
		{
			UIPanel pCurPanel = m_ListPanel[i];
			if (pPanel.m_fDepth < pCurPanel.m_fDepth)
			{
				m_ListPanel.Insert(i,pPanel);
				UIMeshBuilder.AddBuildMesh(pPanel);	
				GuideManager.OnPanelCreate(pPanel);
				UpdateScenePanel();
				// This path raises the OpenUI event before returning, like a panel appended at
				// the end.
				EventManager.m_ParameterObject	= pPanel.m_strFileName;
				EventManager.OnEvent(EventManager.EventType.OpenUI);
				return ;
			}
		}
		m_ListPanel.Add(pPanel);
		UIMeshBuilder.AddBuildMesh(pPanel);	
		GuideManager.OnPanelCreate(pPanel);
		UpdateScenePanel();

		EventManager.m_ParameterObject	= pPanel.m_strFileName;
		EventManager.OnEvent(EventManager.EventType.OpenUI);
	}

	//create a panel
	internal static UIPanel CreatePanel(string strFileName)
	{
		UIPanel pPanel = new UIPanel();
		// Only builds the panel through Create; this method itself does not add it to m_ListPanel.
		pPanel.Create(strFileName);

		return pPanel;
	}

	internal static UIPanel GetPanel(string strFileName)
	{
		int nCount = m_ListPanel.Count;
		for (int i = 0;i < nCount;++i)
		{
			UIPanel pPanel = m_ListPanel[i];
			// Returns the first panel whose file name matches, or null if none does.
			if (pPanel.m_strFileName == strFileName)
				return pPanel;
		}
		return null;
	}

	//remove a panel
	internal static void RemovePanel(UIPanel pPanel)
	{	
		m_ListPanel.Remove(pPanel);			
		UIMeshBuilder.RemoveBuildMesh(pPanel);	

		// Walks backwards so RemoveAt does not skip the entry that shifts into the freed slot.
		// Every update object owned by the panel is dropped with it.
		for (int i = m_ListUpdateObject.Count-1; i >= 0; --i)
		{
			if (m_ListUpdateObject[i].m_pOwner == pPanel)
			{
				m_ListUpdateObject.RemoveAt(i);
				m_bUpdateObjectCacheChanged = true;
			}
		}
		GuideManager.OnPanelClose(pPanel);
		UpdateScenePanel();
		m_bPanelCountChanged = true;

		EventManager.m_ParameterObject	= pPanel.m_strFileName;
		EventManager.OnEvent(EventManager.EventType.CloseUI);
	}

	//Every ui which want to use Update funtion must call RegisterUpdate
	internal static void RegisterUpdate(UIObject pObject)
	{
		// Objects whose owner panel is not currently in m_ListPanel are ignored, and so are
		// objects already registered.
		if (m_ListPanel.Contains(pObject.m_pOwner) == false)
			return;
		if (m_ListUpdateObject.Contains(pObject))
			return;
		m_ListUpdateObject.Add(pObject);
		m_bUpdateObjectCacheChanged = true;
	}

	internal static void DeregisterUpdate(UIObject pObject)
	{
		//can not check contains because DisposableObjectManager release means RemoveWait and release.
		m_ListUpdateObject.Remove(pObject);
		// The flag is set even when nothing was removed, which forces UpdateObject to rebuild its
		// cache.
		m_bUpdateObjectCacheChanged = true;
	}

	internal static void AddRenderConfig(UIRender pRender)
	{
		// The first render registered under a key wins, and later renders with the same key are
		// dropped. A null key is not looked up and is skipped by the check below.
		if (pRender.m_strKey != null && m_ListRenderSearch.ContainsKey(pRender.m_strKey))
		{
			return ;
		}

		// An empty key is never stored, so lookups with an empty key cannot hit.
		if (pRender.m_strKey!=null && pRender.m_strKey.Length>0)
		{
			m_ListRenderSearch.Add(pRender.m_strKey,pRender);
		}
	}

	internal static void GetRenderConfig(string strKey,UIRender[] ppRender)
	{
		if (strKey == null)
			return;
		string[] sArray = strKey.Split(',');
		if (sArray.Length == 0)
			return;
		for (int i =0;i < ppRender.Length;++i)
		{
			ppRender[i] = null;
			// Slots beyond the number of keys reuse the last key. For example, "a,b" filling 3
			// slots looks up a, b, b. An empty piece leaves its slot null, and a key that is not
			// in the Hashtable also yields null.
			string strValue = (i < sArray.Length)?sArray[i]:sArray[sArray.Length-1];
			if (strValue == null || strValue.Length == 0)
				continue;
			ppRender[i] = (UIRender)m_ListRenderSearch[strValue];
		}
	}

	internal static UIRender GetRenderConfig(string strKey)
	{
		if (strKey!=null && strKey.Length>0)
		{
			return (UIRender)m_ListRenderSearch[strKey];
		}
		return null;
	}

	//we need to process the event before GLobalEventLogic, since we may send a netevent in the UI process function.
	internal static void UpdateInput()
	{
		// The global state at index 0 is copied field by field into the private m_InputState,
		// which is what the panel handlers receive.
		InputManager.InputState  pGlobalState = InputManager.m_InputState[0];
		m_InputState.m_fPixelX					= pGlobalState.m_fPixelX;
		m_InputState.m_fPixelY					= pGlobalState.m_fPixelY;
		m_InputState.m_fX						= pGlobalState.m_fX;
		m_InputState.m_fY						= pGlobalState.m_fY;
		m_InputState.m_fXLast					= pGlobalState.m_fXLast;
		m_InputState.m_fYLast					= pGlobalState.m_fYLast;
		m_InputState.m_fXClick					= pGlobalState.m_fXClick;
		m_InputState.m_fYClick					= pGlobalState.m_fYClick;
		m_InputState.m_bClicked					= pGlobalState.m_bClicked;
		m_InputState.m_bClickedLast				= pGlobalState.m_bClickedLast;
		m_InputState.m_UsingType				= pGlobalState.m_UsingType;

		UIPanel pPanel = m_ActivePanel;		
		// A press counts only while the input type is GUI or None. In any other case, including
		// release, the active panel gets OnMouseUP and stops being active.
		if (m_InputState.m_bClicked && 
			(m_InputState.m_UsingType == InputManager.InputUsingType.GUI ||
			m_InputState.m_UsingType == InputManager.InputUsingType.None) )
		{
			if (pPanel == null)
			{
				int nPanelCount = m_ListPanel.Count;
				for (int i = 0;i < nPanelCount;++i)
				{
					UIPanel pCurPanel = m_ListPanel[i];
					// When m_OnlyUsePanel is set, only that panel can be hit.
					if (m_OnlyUsePanel != null && m_OnlyUsePanel!=pCurPanel)
						continue;
					if (pCurPanel.m_bProcessEvent == false)
						continue;
					if (pCurPanel == m_ActivePanel)
						continue;
					if (pCurPanel == m_ActivePanel)
						continue;
					if (!pCurPanel.PointInObject(m_InputState.m_fX,m_InputState.m_fY))
						continue;
					pPanel = pCurPanel;
					break;
				}

				if (pPanel != null)
				{
					if (m_bUIClickEnable)
					{
						pPanel.OnMouseDown(m_InputState);
						m_ActivePanel = pPanel;
					}
					// A hit panel claims the input as GUI even when m_bUIClickEnable is false; in
					// that case only OnMouseDown and the activation are skipped.
					pGlobalState.m_UsingType	=	InputManager.InputUsingType.GUI;
				
				}
			}
			else
			{
				// While a panel is active, OnMouseMove is sent only on frames where the position
				// actually changed.
				if (m_InputState.m_fX != m_InputState.m_fXLast || 
					m_InputState.m_fY != m_InputState.m_fYLast)
					pPanel.OnMouseMove(m_InputState);
			}
		}
		else
		{
			if (pPanel != null)
			{
				pPanel.OnMouseUP(m_InputState);
				m_ActivePanel = null;
			}
		}

		// SetUIEvent sets m_uWaitFrame to 0, so a pending callback runs on the next UpdateInput
		// call.
		if(m_pSender!=null&&m_uWaitFrame<=GameRoot.m_uGameFrame)
		{
			bool hasNetMessage = false;
			if(m_pSender is UIButton)
			{
				if(((UIButton)m_pSender).m_bSendingMarker)
				{
					hasNetMessage = true;
					// For a sending button, the network flag is cleared before the callback runs.
					// If the callback sends a message, the flag is set again and
					// UIButton.m_bSending is raised.
					Network.m_bSendedMessage = false;
				}
			}

			m_pCallBack();
			m_pSender = null;
			if(hasNetMessage)
			{
				if(Network.m_bSendedMessage)
					UIButton.m_bSending = true;
			}
		}
	}

	//Every ui which want to use Update should add itself at this function
	internal static void UpdateObject()
	{
		// UIList objects are placed at the front of the cache so that they update before all
		// others. Because each one is inserted at index 0, later ones come first: registering A
		// (list), B, C (list) gives C, A, B. Null entries are skipped.
		if (m_bUpdateObjectCacheChanged)
		{
			m_bUpdateObjectCacheChanged = false;
			m_ListUpdateObjectCache.Clear();
			int nCount = m_ListUpdateObject.Count;
			for (int i = 0;i < nCount;++i)
			{
				UIObject pObject = m_ListUpdateObject[i];
				if (pObject == null)
					continue;
				if (pObject is UIList)
				{
					m_ListUpdateObjectCache.Insert(0,pObject);
				}
				else
				{
					m_ListUpdateObjectCache.Add(pObject);
				}
			}
		}

		int nObjectCount = m_ListUpdateObjectCache.Count;
		for (int i = 0;i < nObjectCount;++i)
		{
			m_ListUpdateObjectCache[i].OnUpdate();
		}

		// A panel's UpdateAnim runs when any of its four animation flags is on; the back animation
		// is handled separately.
		for (int i = m_ListPanel.Count-1;i>=0;--i)
		{
			UIPanel pPanel = m_ListPanel[i];
			if (pPanel.m_bAnimEnable || 
				pPanel.m_bAlphaEnable ||
				pPanel.m_bScaleAnimEnable ||
				pPanel.m_bRotateAnimEnable)
			{
				pPanel.UpdateAnim();
			}

			if (pPanel.m_bAnimBackEnable)
			{
				pPanel.UpdateAnimBack();
			}
		}

		UIEffectManager.Update();
		// Meshes are rebuilt after all updates and effects of the frame, so they reflect this
		// frame's changes.
		UIMeshBuilder.BuildAllMesh();
	}

	internal	delegate	void	UICallBackDelegate();

	// IDs of UI effects (UIEffectManager) named in code. No caller gives their numbers; 301 and up
	// are free IDs.
	internal enum eUIEffectLabel
	{
		Effect_zlts = 301,
		Effect_zlxj = 302,
	}

	internal static void SetUIEvent(UIObject pSender,UICallBackDelegate callback)
	{
		// The wait frame is reset before the early return too. A sender whose owner is not CGUI is
		// dropped while GUI rendering is off. A null callback is ignored. A second call in the
		// same frame logs an error and replaces the earlier sender and callback.
		m_uWaitFrame = 0;
        if (UIObjectRender.m_bRenderGUI == false && pSender.m_pOwner.m_bCGUI == false)
            return;
		if(callback!=null)
		{
			if(m_pSender!=null)
				MainLoop.LogError("SetUIEvent more than once perframe:"+pSender.m_strName);
			m_pSender 	= pSender;
			m_pCallBack = callback;
		}
	}

	/// <summary>
	/// Set by AddPanel and RemovePanel; nothing in this class clears it.
	/// </summary>
	internal static bool				m_bPanelCountChanged						= false;
	internal static List<UIPanel>		m_ListPanel									= new List<UIPanel>();
	internal static List<UIPanel>		m_ListPanelInScene							= new List<UIPanel>();
	internal static List<UIObject>		m_ListUpdateObject							= new List<UIObject>();
	internal static List<UIObject>		m_ListUpdateObjectCache						= new List<UIObject>();
	internal static bool				m_bUpdateObjectCacheChanged 				= false;
	internal static bool				m_bUIClickEnable 							= true;
	internal static List<UITexture>		m_ListTexture 								= new List<UITexture>();
	internal static float				m_fScreenWidth	 							= 0f;
	internal static float				m_fScreenHeight								= 0f;
	internal static float				m_fUIToPixel 								= 0f;
	internal static Hashtable			m_ListRenderSearch							= new Hashtable();
	private static InputManager.InputState	m_InputState							= new InputManager.InputState();
	/// <summary>
	/// Starts as a new UIPanel, and Initialize replaces it with null. UpdateInput treats null as
	/// "no panel is being pressed."
	/// </summary>
	internal static UIPanel				m_ActivePanel								= new UIPanel();
	internal static UIObject			m_pSender									= null;
	internal static UICallBackDelegate	m_pCallBack									= null;
	internal static uint				m_uWaitFrame								= 0;
	/// <summary>
	/// Null means every panel may receive clicks.
	/// </summary>
	internal static UIPanel				m_OnlyUsePanel								= null;
}
