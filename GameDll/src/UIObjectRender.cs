using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the UI after the scene, on each repaint: the panels placed in the scene (names, bubbles),
/// the battle numbers, then the screen panels from the back layer to the front one, each layer's
/// 3D objects (Unity layer 18 + panel layer under the panels, 6 + panel layer over them) through
/// the UI camera, and the guide on top. Panel meshes are in screen space from -1 to 1. The UI
/// camera is orthographic, one unit per UI unit, looking down +z from the UIObject3D root, so a
/// 3D object's local position is its UI position with the depth as z.
/// </summary>
static class UIObjectRender
{
	/// <summary>
	/// False hides the whole UI (skill preview, debug toggle).
	/// </summary>
	internal static bool m_bRenderGUI = true;
	/// <summary>
	/// True covers the scene with black under the UI (during cutscenes and the create-role video).
	/// </summary>
	internal static bool m_bCoverBlack = false;
	/// <summary>
	/// The UI textures that hold meshes this frame (filled by UIMeshBuilder).
	/// </summary>
	internal static List<UITexture> m_ListTextureRendering = new List<UITexture>();

	static List<string> m_ListLoading = new List<string>();
	static Camera m_UICamera = null;
	static Material m_CoverMaterial = null;

	internal static void Initialize()
	{
		GameObject go = new GameObject("UICamera");
		IRenderInstance root = ResourceManager.GetParent(ResourceManager.EParentType.UIObject3D);
		if (root != null && root.GetRenderObject() != null)
		{
			go.transform.parent = root.GetRenderObject().transform;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		m_UICamera = go.AddComponent<Camera>();
		m_UICamera.enabled = false;
		m_UICamera.orthographic = true;
		m_UICamera.orthographicSize = UIManager.m_fScreenHeight / 2f;
		m_UICamera.nearClipPlane = 0f;
		m_UICamera.farClipPlane = UIManager.m_nUIDepth + UIManager.m_nLayerDepth;
		m_UICamera.clearFlags = CameraClearFlags.Depth;
		m_UICamera.cullingMask = 0;

		m_CoverMaterial = new Material(Shader.Find("UI/UITexture"));
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// UI depth (0 to 20000, the front layer nearest) to the UI camera's z.
	/// </summary>
	internal static float GetUICameraDepth(float fDepth)
	{
		return fDepth;
	}

	/// <summary>
	/// A UI position (x right, y down) at a UI depth to the UI camera's local space.
	/// </summary>
	internal static Vector3 ScreenToWorld(float fX, float fY, float fDepth)
	{
		return new Vector3(fX - UIManager.m_fScreenWidth / 2f, UIManager.m_fScreenHeight / 2f - fY, fDepth);
	}

	/// <summary>
	/// A point of the scene to its UI position (x right, y down) through the main camera.
	/// </summary>
	internal static Vector2 WorldToScreen(Vector3 vWorld)
	{
		Vector3 vScreen = Camera.main.WorldToScreenPoint(vWorld);
		float fUIToPixel = UIManager.m_fUIToPixel > 0f ? UIManager.m_fUIToPixel : 1f;
		return new Vector2(vScreen.x / fUIToPixel, (Screen.height - vScreen.y) / fUIToPixel);
	}

	/// <summary>
	/// A mask ellipse (centre and size in UI units) as the shader reads it: centre from -1 to 1
	/// (y up) and half-size in the same units.
	/// </summary>
	internal static Color ConvertMaskRadius(float fCenterX, float fCenterY, float fWidth, float fHeight)
	{
		float fScreenWidth = UIManager.m_fScreenWidth > 0f ? UIManager.m_fScreenWidth : 1f;
		float fScreenHeight = UIManager.m_fScreenHeight > 0f ? UIManager.m_fScreenHeight : 1f;
		return new Color(fCenterX / fScreenWidth * 2f - 1f, 1f - fCenterY / fScreenHeight * 2f, fWidth / fScreenWidth, fHeight / fScreenHeight);
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// A panel whose resources are still loading (layout attribute "loading").
	/// </summary>
	internal static void ShowLoadingResource(string strFileName)
	{
		if (!m_ListLoading.Contains(strFileName))
		{
			m_ListLoading.Add(strFileName);
		}
	}

	internal static void HideLoadingResource(string strFileName)
	{
		m_ListLoading.Remove(strFileName);
	}

	//-----------------------------------------------------------------
	internal static void Render()
	{
		if (m_bCoverBlack)
		{
			DrawCover(Color.black);
		}
		if (m_bRenderGUI == false)
		{
			return;
		}

		List<UIPanel> listScene = UIManager.m_ListPanelInScene;
		for (int i = listScene.Count - 1; i >= 0; --i)
		{
			if (listScene[i].m_bVisible)
			{
				RenderPanel(listScene[i]);
			}
		}

		DamageNumber.Render();

		int nLayer = int.MinValue;
		List<UIPanel> listPanel = UIManager.m_ListPanel;
		for (int i = listPanel.Count - 1; i >= 0; --i)
		{
			UIPanel pPanel = listPanel[i];
			if (!pPanel.m_bVisible || pPanel.m_bRenderInScene)
			{
				continue;
			}
			if (pPanel.m_nLayer != nLayer)
			{
				if (nLayer != int.MinValue)
				{
					RenderObject3D(6 + nLayer);
				}
				nLayer = pPanel.m_nLayer;
				RenderObject3D(18 + nLayer);
			}
			if (pPanel.m_MaskColor.a > 0f)
			{
				DrawCover(pPanel.m_MaskColor);
			}
			RenderPanel(pPanel);
		}
		if (nLayer != int.MinValue)
		{
			RenderObject3D(6 + nLayer);
		}

		GuideManager.Render();
	}

	/// <summary>
	/// Draws the panel's meshes with each texture that has meshes this frame.
	/// </summary>
	internal static void RenderPanel(UIPanel pPanel)
	{
		GL.PushMatrix();
		GL.LoadIdentity();
		int nCount = pPanel.m_ListTexture.Count;
		for (int i = 0; i < nCount; ++i)
		{
			UITexture pTexture = pPanel.m_ListTexture[i];
			if (m_ListTextureRendering.Contains(pTexture))
			{
				pTexture.Render(pPanel);
			}
		}
		GL.PopMatrix();
	}

	static void RenderObject3D(int nUnityLayer)
	{
		if (m_UICamera == null || nUnityLayer < 0 || nUnityLayer > 31)
		{
			return;
		}
		m_UICamera.cullingMask = 1 << nUnityLayer;
		m_UICamera.Render();
	}

	static void DrawCover(Color color)
	{
		m_CoverMaterial.SetPass(0);
		GL.PushMatrix();
		GL.LoadOrtho();
		GL.Begin(GL.QUADS);
		GL.Color(color);
		GL.Vertex3(0f, 0f, 0f);
		GL.Vertex3(0f, 1f, 0f);
		GL.Vertex3(1f, 1f, 0f);
		GL.Vertex3(1f, 0f, 0f);
		GL.End();
		GL.PopMatrix();
	}
}
