/*
 * Manages one UI texture atlas described by a CSV block, from config loading through per-panel
 * mesh building to drawing. LoadConfig reads the atlas header and registers each named
 * sub-rectangle with UIManager as a UIRender whose UVs are normalized to 0..1. AddInstance
 * collects UIMeshBuilder's pending rects that point at this atlas and turns them into quads,
 * radial-fill triangles or shadowed text in the static scratch lists, then copies them into the
 * calling panel's own Mesh. Render draws every mesh owned by a panel with the shared material.
 * LoadTexture, UpdateCache and RemoveInstance create and free the GPU textures according to
 * CacheType and how many panels still hold a mesh.
 */
using System.Collections.Generic;
using UnityEngine;


internal class UITexture
{
	/// <summary>
	/// Controls texture lifetime: None is freed by RemoveInstance once no panel holds a mesh.
	/// Normal and Battle are loaded when UpdateCache is called with the same value and otherwise
	/// freed when unused. All is loaded by LoadConfig and never freed by either method.
	/// </summary>
	internal enum CacheType
	{
		None,
		Normal,
		Battle,
		All
	}

	/// <summary>
	/// One mesh per panel that draws from this atlas. AddInstance reuses it for the same panel, and
	/// RemoveInstance destroys its mesh.
	/// </summary>
	internal class RenderInstance
	{
		internal UIPanel m_pOwner;

		internal Mesh m_Mesh;
	}

	/// <summary>
	/// Atlas path read from the CSV. It also decides the icon, mask, shadow and cache flags and the
	/// click-mask path.
	/// </summary>
	internal string m_strFileName;

	internal CacheType m_CacheType;

	/// <summary>
	/// LoadConfig always sets this false. When true, LoadTexture returns at once and AddInstance
	/// treats every rect as text drawn with a shadow copy.
	/// </summary>
	internal bool m_bFontTexture;

	/// <summary>
	/// Picks the gray shader variants in LoadTexture.
	/// </summary>
	internal bool m_bIcon = false;

	/// <summary>
	/// When set, the mesh gets a second UV channel and the material gets the shared mask texture as
	/// _MaskTex.
	/// </summary>
	internal bool m_bMask = false;

	/// <summary>
	/// Set for icon_build files. It picks the shadow shader and keeps m_bMask false.
	/// </summary>
	internal bool m_bShadow = false;

	/// <summary>
	/// Atlas size in pixels, used to turn CSV pixel coordinates into 0..1 UVs. A zero value becomes
	/// 1024.
	/// </summary>
	internal int m_nWidth;

	internal int m_nHeight;

	internal Texture2D m_Texture;

	internal Texture2D m_TextureMask;

	internal Material m_Material;

	/// <summary>
	/// Square grid of per-cell alpha bytes used by PointValid. It stays null for most atlases, and
	/// null means every point counts as a hit.
	/// </summary>
	internal byte[] m_ClickMask = null;

	internal List<RenderInstance> m_ListRenderInstance = new List<RenderInstance>();

	/// <summary>
	/// The scratch buffers are static, so they are shared by every UITexture and cleared at the
	/// start of each AddInstance. One build must finish before another starts. Colors are kept
	/// parallel to vertices, and UV2 is kept parallel only while m_bMask is set.
	/// </summary>
	private static List<Vector3> m_ListVertex = new List<Vector3>();

	private static List<Color> m_ListColor = new List<Color>();

	private static List<Vector2> m_ListUV = new List<Vector2>();

	private static List<Vector2> m_ListUV2 = new List<Vector2>();

	private static List<int> m_ListIndex = new List<int>();

	/// <summary>
	/// Reads the header row (file, width, height), then one render per row (key, left, top, right,
	/// bottom in pixels, audio). Returns true on reaching a row whose first field is "texture", and
	/// false when the CSV runs out.
	/// </summary>
	internal bool LoadConfig(CSVReader csv)
	{
		m_strFileName = csv.NextString();
		m_nWidth = csv.NextInt();
		m_nHeight = csv.NextInt();
		m_CacheType = CacheType.None;
		// Any "icon_build" name also contains "icon", so those atlases are both shadow and icon.
		m_bShadow = m_strFileName.Contains("icon_build");
		m_bIcon = m_strFileName.Contains("icon");
		if (!m_bShadow)
		{
			m_bMask = m_strFileName == "uitexture/icon.png" || m_strFileName == "uitexture/icon_head1.png" || m_strFileName == "uitexture/icon_head2.png" || m_strFileName == "uitexture/icon_prop.png" || m_strFileName == "uitexture/partnerinfo.png";
		}
		m_bFontTexture = false;
		// Replacing zero keeps the UV divisions below from dividing by zero.
		if (m_nWidth == 0)
		{
			m_nWidth = 1024;
		}
		if (m_nHeight == 0)
		{
			m_nHeight = 1024;
		}
		switch (m_strFileName)
		{
		case "uitexture/icon_prop.png":
		case "uitexture/icon_head1.png":
		case "uitexture/icon_head2.png":
			m_CacheType = CacheType.Normal;
			break;
		case "uitexture/face.png":
		case "uitexture/new_common.png":
			m_CacheType = CacheType.All;
			break;
		}
		// Always-cached atlases are loaded up front rather than on first use.
		if (m_CacheType == CacheType.All)
		{
			LoadTexture();
		}
		while (csv.NextLine())
		{
			string key = csv.NextString();
			if (key == "texture")
			{
				return true;
			}
			// Blank rows are skipped. The null test comes after the "texture" comparison, which
			// simply fails on null.
			if (key == null || key.Length == 0)
			{
				continue;
			}
			UIRender uIRender = new UIRender();
			uIRender.m_pOwner = this;
			uIRender.m_strKey = key;
			// Pixel coordinates become fractions of the atlas: left 256 on a 1024-wide atlas gives
			// 0.25.
			uIRender.m_rcUV.m_fLeft = (float)csv.NextFloat() / m_nWidth;
			uIRender.m_rcUV.m_fTop = (float)csv.NextFloat() / m_nHeight;
			uIRender.m_rcUV.m_fRight = (float)csv.NextFloat() / m_nWidth;
			uIRender.m_rcUV.m_fBottom = (float)csv.NextFloat() / m_nHeight;
			uIRender.m_audio = csv.NextString();
			UIManager.AddRenderConfig(uIRender);
		}
		return false;
	}

	/// <summary>
	/// With a matching type the texture is loaded, which does nothing if it is already present.
	/// Otherwise a non-All atlas with no panel meshes is freed. For example, a Normal atlas asked
	/// about Battle with no instances has both its textures destroyed. The material is kept and is
	/// rebound by the next LoadTexture.
	/// </summary>
	internal void UpdateCache(CacheType curType)
	{
		if (m_CacheType == curType)
		{
			LoadTexture();
		}
		else if (m_CacheType != CacheType.All && m_ListRenderInstance.Count == 0)
		{
			if ((bool)m_Texture)
			{
				Object.DestroyImmediate(m_Texture);
				m_Texture = null;
			}
			if ((bool)m_TextureMask)
			{
				Object.DestroyImmediate(m_TextureMask);
				m_TextureMask = null;
			}
		}
	}

	/// <summary>
	/// Maps a screen point inside rc to atlas UV through the render's UV rect, then to a mask cell.
	/// The mask is square, so its side is sqrt of the byte count. For a 4096-byte mask the side is
	/// 64, and u 0.5 lands in column 32. Points outside the grid are misses, and a cell counts as
	/// hit only if its byte exceeds 10.
	/// </summary>
	internal bool PointValid(UIRender render, UIRect rc, float x, float y)
	{
		if (m_ClickMask == null)
		{
			return true;
		}
		int maskSize = (int)Mathf.Sqrt(m_ClickMask.Length);
		float u = render.m_rcUV.m_fLeft + (x - rc.m_fLeft) / rc.GetWidth() * render.m_rcUV.GetWidth();
		float v = render.m_rcUV.m_fTop + (y - rc.m_fTop) / rc.GetHeight() * render.m_rcUV.GetHeight();
		int cellX = (int)(u * maskSize);
		int cellY = (int)(v * maskSize);
		if (cellX < 0 || cellX >= maskSize || cellY < 0 || cellY >= maskSize)
		{
			return false;
		}
		return m_ClickMask[cellY * maskSize + cellX] > 10;
	}

	/// <summary>
	/// Linear search of the per-panel instances for one owned by pPanel.
	/// </summary>
	internal bool ExistPanel(UIPanel pPanel)
	{
		int count = m_ListRenderInstance.Count;
		for (int i = 0; i < count; i++)
		{
			if (m_ListRenderInstance[i].m_pOwner == pPanel)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Applies the object's matrix if any, then scales UI pixels by 2 over the screen size and
	/// negates y because UI y grows downward. On a 1280-wide screen, x 640 becomes 1.0 and no
	/// offset is subtracted. UV2 is not added here; callers add it.
	/// </summary>
	private void AddVertex(UIMatrix matrix, float x, float y, float z, float u, float v)
	{
		Vector3 item = Vector3.zero;
		Vector2 uv = Vector3.zero;
		if (matrix != null)
		{
			matrix.TransformPoint(x, y, out x, out y);
		}
		item.x = x / UIManager.GetUIScreenWidth() * 2f;
		item.y = (0f - y) / (float)UIManager.GetUIScreenHeight() * 2f;
		item.z = z;
		uv.x = u;
		uv.y = v;
		m_ListVertex.Add(item);
		m_ListUV.Add(uv);
	}

	/// <summary>
	/// Builds two triangles from the last four vertices, which must have been added as top-left,
	/// top-right, bottom-left, bottom-right. With 8 vertices the indices are 4,6,5 and 5,6,7.
	/// </summary>
	private void AddIndex()
	{
		int firstIndex = m_ListVertex.Count - 4;
		m_ListIndex.Add(firstIndex);
		m_ListIndex.Add(firstIndex + 2);
		m_ListIndex.Add(firstIndex + 1);
		m_ListIndex.Add(firstIndex + 1);
		m_ListIndex.Add(firstIndex + 2);
		m_ListIndex.Add(firstIndex + 3);
	}

	/// <summary>
	/// Adds one color per quad vertex. fColorPercent darkens only RGB and leaves alpha, so white at
	/// 0.5 becomes mid gray with full alpha.
	/// </summary>
	private void AddColor(Color32 color, float fColorPercent)
	{
		Color item = new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
		if (fColorPercent != 1f)
		{
			item.r = item.r * fColorPercent;
			item.g = item.g * fColorPercent;
			item.b = item.b * fColorPercent;
		}
		m_ListColor.Add(item);
		m_ListColor.Add(item);
		m_ListColor.Add(item);
		m_ListColor.Add(item);
	}

	/// <summary>
	/// Emits one triangle of a radial fill, mirroring V as 1 - v the same way the plain image path
	/// does. It also adds three colors and, for masked atlases, three UV2 entries using the
	/// no-mask-cell constant, so every channel stays as long as the vertex list.
	/// </summary>
	private void AddImagePercent(UIMeshBuilder.UIBuildingRenderRect pRect, float x1, float y1, float u1, float v1, float x2, float y2, float u2, float v2, float x3, float y3, float u3, float v3)
	{
		AddVertex(pRect.m_pObject.m_Matrix, x1, y1, pRect.m_pObject.m_fDepth, u1, 1f - v1);
		AddVertex(pRect.m_pObject.m_Matrix, x2, y2, pRect.m_pObject.m_fDepth, u2, 1f - v2);
		AddVertex(pRect.m_pObject.m_Matrix, x3, y3, pRect.m_pObject.m_fDepth, u3, 1f - v3);
		int firstIndex = m_ListVertex.Count - 3;
		m_ListIndex.Add(firstIndex);
		m_ListIndex.Add(firstIndex + 2);
		m_ListIndex.Add(firstIndex + 1);
		Color32 color = pRect.m_Color;
		Color item = new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
		if (pRect.m_pObject.m_pOwner.m_fColorPercent != 1f)
		{
			item.r = item.r * pRect.m_pObject.m_pOwner.m_fColorPercent;
			item.g = item.g * pRect.m_pObject.m_pOwner.m_fColorPercent;
			item.b = item.b * pRect.m_pObject.m_pOwner.m_fColorPercent;
		}
		m_ListColor.Add(item);
		m_ListColor.Add(item);
		m_ListColor.Add(item);
		if (m_bMask)
		{
			m_ListUV2.Add(Vector2.one * 0.125f);
			m_ListUV2.Add(Vector2.one * 0.125f);
			m_ListUV2.Add(Vector2.one * 0.125f);
		}
	}

	/// <summary>
	/// Must run after UIMeshBuilder has filled its rect array for the panel. Only rects whose
	/// render belongs to this atlas are used.
	/// </summary>
	internal void AddInstance(UIPanel pOwner)
	{
		m_ListVertex.Clear();
		m_ListColor.Clear();
		m_ListUV.Clear();
		m_ListUV2.Clear();
		m_ListIndex.Clear();
		List<UIMeshBuilder.UIBuildingRenderRect> buildingRectArray = UIMeshBuilder.GetBuildingRectArray();
		int count = buildingRectArray.Count;
		for (int i = 0; i < count; i++)
		{
			UIMeshBuilder.UIBuildingRenderRect uIBuildingRenderRect = buildingRectArray[i];
			if (uIBuildingRenderRect.m_pRender == null || uIBuildingRenderRect.m_pRender.m_pOwner != this)
			{
				continue;
			}
			float left = uIBuildingRenderRect.m_rc.m_fLeft;
			float top = uIBuildingRenderRect.m_rc.m_fTop;
			float right = uIBuildingRenderRect.m_rc.m_fRight;
			float bottom = uIBuildingRenderRect.m_rc.m_fBottom;
			float uLeft = uIBuildingRenderRect.m_pRender.m_rcUV.m_fLeft;
			float vTop = uIBuildingRenderRect.m_pRender.m_rcUV.m_fTop;
			float uRight = uIBuildingRenderRect.m_pRender.m_rcUV.m_fRight;
			float vBottom = uIBuildingRenderRect.m_pRender.m_rcUV.m_fBottom;
			// Empty or inverted rects are dropped before any geometry is made.
			if (left >= right || top >= bottom)
			{
				continue;
			}
			// An image with a non-negative percent takes the radial path; a negative percent draws
			// a plain quad. Radial fills are not clipped against m_rcClip.
			if (uIBuildingRenderRect.m_pObject.m_eType == UIObject.UIObjectType.Image && ((UIImage)uIBuildingRenderRect.m_pObject).m_fPercent >= 0f)
			{
				float centerX = (right + left) / 2f;
				float centerY = (bottom + top) / 2f;
				float centerU = (uRight + uLeft) / 2f;
				float centerV = (vBottom + vTop) / 2f;
				float fPercent = ((UIImage)uIBuildingRenderRect.m_pObject).m_fPercent;
				if (((UIImage)uIBuildingRenderRect.m_pObject).m_bPercentInverse)
				{
					// Radial fill in eight sectors of 0.125 each, sweeping clockwise from top
					// centre; each sector is a triangle from the centre, and inverseSectorFill is how far the
					// moving edge has travelled along that sector, capped at 1. For fPercent 0.3
					// the first two sectors are full and the third is filled to 0.4.
					float inverseSectorFill = Mathf.Min(fPercent / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, top, centerU, vTop, centerX + (right - centerX) * inverseSectorFill, top, centerU + (uRight - centerU) * inverseSectorFill, vTop, centerX, centerY, centerU, centerV);
					if (fPercent <= 0.125f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.125f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, top, uRight, vTop, right, top + (centerY - top) * inverseSectorFill, uRight, vTop + (centerV - vTop) * inverseSectorFill);
					if (fPercent <= 0.25f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.25f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, centerY, uRight, centerV, right, centerY + (bottom - centerY) * inverseSectorFill, uRight, centerV + (vBottom - centerV) * inverseSectorFill);
					if (fPercent <= 0.375f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.375f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, bottom, uRight, vBottom, right + (centerX - right) * inverseSectorFill, bottom, uRight + (centerU - uRight) * inverseSectorFill, vBottom);
					if (fPercent <= 0.5f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.5f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, centerX, bottom, centerU, vBottom, centerX + (left - centerX) * inverseSectorFill, bottom, centerU + (uLeft - centerU) * inverseSectorFill, vBottom);
					if (fPercent <= 0.625f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.625f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, bottom, uLeft, vBottom, left, bottom + (centerY - bottom) * inverseSectorFill, uLeft, vBottom + (centerV - vBottom) * inverseSectorFill);
					if (fPercent <= 0.75f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.75f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, centerY, uLeft, centerV, left, centerY + (top - centerY) * inverseSectorFill, uLeft, centerV + (vTop - centerV) * inverseSectorFill);
					if (fPercent <= 0.875f)
					{
						continue;
					}
					inverseSectorFill = Mathf.Min((fPercent - 0.875f) / 0.125f, 1f);
					AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, top, uLeft, vTop, left + (centerX - left) * inverseSectorFill, top, uLeft + (centerU - uLeft) * inverseSectorFill, vTop);
					continue;
				}
				// The non-inverse fill sweeps the other way, from top centre toward the left edge,
				// then down, across the bottom and up the right. For fPercent 0.6 the first four
				// sectors are full and the fifth is filled to 0.8. At 0 a zero-area first triangle
				// is still emitted.
				float sectorFill = Mathf.Min(fPercent / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, top, centerU, vTop, centerX + (left - centerX) * sectorFill, top, centerU + (uLeft - centerU) * sectorFill, vTop, centerX, centerY, centerU, centerV);
				if (fPercent <= 0.125f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.125f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, top, uLeft, vTop, left, top + (centerY - top) * sectorFill, uLeft, vTop + (centerV - vTop) * sectorFill);
				if (fPercent <= 0.25f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.25f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, centerY, uLeft, centerV, left, centerY + (bottom - centerY) * sectorFill, uLeft, centerV + (vBottom - centerV) * sectorFill);
				if (fPercent <= 0.375f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.375f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, left, bottom, uLeft, vBottom, left + (centerX - left) * sectorFill, bottom, uLeft + (centerU - uLeft) * sectorFill, vBottom);
				if (fPercent <= 0.5f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.5f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, centerX, bottom, centerU, vBottom, centerX + (right - centerX) * sectorFill, bottom, centerU + (uRight - centerU) * sectorFill, vBottom);
				if (fPercent <= 0.625f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.625f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, bottom, uRight, vBottom, right, bottom + (centerY - bottom) * sectorFill, uRight, vBottom + (centerV - vBottom) * sectorFill);
				if (fPercent <= 0.75f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.75f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, centerY, uRight, centerV, right, centerY + (top - centerY) * sectorFill, uRight, centerV + (vTop - centerV) * sectorFill);
				if (fPercent <= 0.875f)
				{
					continue;
				}
				sectorFill = Mathf.Min((fPercent - 0.875f) / 0.125f, 1f);
				AddImagePercent(uIBuildingRenderRect, centerX, centerY, centerU, centerV, right, top, uRight, vTop, right + (centerX - right) * sectorFill, top, uRight + (centerU - uRight) * sectorFill, vTop);
				continue;
			}
			// Only font atlases look at the flip flag, casting the render to TextRender. In a
			// flipped glyph, screen x runs along atlas V and screen y along atlas U, so the
			// clipping below shifts V for horizontal edges and U for vertical edges.
			bool isFlipped = m_bFontTexture && ((UITextGenerator.TextRender)uIBuildingRenderRect.m_pRender).m_bFlip;
			if (!isFlipped)
			{
				// Clipping moves the UV edge by the same fraction as the screen edge. With left
				// 100, right 200, u 0.1 to 0.3 and a clip left of 150, uLeft becomes 0.2 and left
				// becomes 150.
				if (left < uIBuildingRenderRect.m_rcClip.m_fLeft)
				{
					uLeft += (uRight - uLeft) * (uIBuildingRenderRect.m_rcClip.m_fLeft - left) / (right - left);
					left = uIBuildingRenderRect.m_rcClip.m_fLeft;
				}
				if (top < uIBuildingRenderRect.m_rcClip.m_fTop)
				{
					vTop += (vBottom - vTop) * (uIBuildingRenderRect.m_rcClip.m_fTop - top) / (bottom - top);
					top = uIBuildingRenderRect.m_rcClip.m_fTop;
				}
				if (right > uIBuildingRenderRect.m_rcClip.m_fRight)
				{
					uRight -= (uRight - uLeft) * (right - uIBuildingRenderRect.m_rcClip.m_fRight) / (right - left);
					right = uIBuildingRenderRect.m_rcClip.m_fRight;
				}
				if (bottom > uIBuildingRenderRect.m_rcClip.m_fBottom)
				{
					vBottom -= (vBottom - vTop) * (bottom - uIBuildingRenderRect.m_rcClip.m_fBottom) / (bottom - top);
					bottom = uIBuildingRenderRect.m_rcClip.m_fBottom;
				}
				// A rect clipped away entirely adds no geometry.
				if (left >= right || top >= bottom)
				{
					continue;
				}
			}
			else
			{
				if (left < uIBuildingRenderRect.m_rcClip.m_fLeft)
				{
					vTop += (vBottom - vTop) * (uIBuildingRenderRect.m_rcClip.m_fLeft - left) / (right - left);
					left = uIBuildingRenderRect.m_rcClip.m_fLeft;
				}
				if (top < uIBuildingRenderRect.m_rcClip.m_fTop)
				{
					uRight += (uLeft - uRight) * (uIBuildingRenderRect.m_rcClip.m_fTop - top) / (bottom - top);
					top = uIBuildingRenderRect.m_rcClip.m_fTop;
				}
				if (right > uIBuildingRenderRect.m_rcClip.m_fRight)
				{
					vBottom -= (vBottom - vTop) * (right - uIBuildingRenderRect.m_rcClip.m_fRight) / (right - left);
					right = uIBuildingRenderRect.m_rcClip.m_fRight;
				}
				if (bottom > uIBuildingRenderRect.m_rcClip.m_fBottom)
				{
					uLeft -= (uLeft - uRight) * (bottom - uIBuildingRenderRect.m_rcClip.m_fBottom) / (bottom - top);
					bottom = uIBuildingRenderRect.m_rcClip.m_fBottom;
				}
				if (left >= right || top >= bottom)
				{
					continue;
				}
			}
			// Text draws two quads per glyph: first a copy offset by m_fShadow in x and y, then
			// the glyph itself. Both use unmirrored V, unlike the image path.
			if (m_bFontTexture)
			{
				UIText textObject = (UIText)uIBuildingRenderRect.m_pObject;
				float shadowOffset = textObject.m_fShadow;
				float z = uIBuildingRenderRect.m_pObject.m_fDepth;
				if (isFlipped)
				{
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left + shadowOffset, top + shadowOffset, z, uRight, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right + shadowOffset, top + shadowOffset, z, uRight, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left + shadowOffset, bottom + shadowOffset, z, uLeft, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right + shadowOffset, bottom + shadowOffset, z, uLeft, vTop);
					AddIndex();
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, top, z, uRight, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, top, z, uRight, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, bottom, z, uLeft, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, bottom, z, uLeft, vTop);
					AddIndex();
				}
				else
				{
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left + shadowOffset, top + shadowOffset, z, uLeft, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right + shadowOffset, top + shadowOffset, z, uRight, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left + shadowOffset, bottom + shadowOffset, z, uLeft, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right + shadowOffset, bottom + shadowOffset, z, uRight, vBottom);
					AddIndex();
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, top, z, uLeft, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, top, z, uRight, vTop);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, bottom, z, uLeft, vBottom);
					AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, bottom, z, uRight, vBottom);
					AddIndex();
				}
				// Permutes the UVs of the last eight vertices, shadow quad then text quad. With 1,
				// top-left takes bottom-left's UV, top-right takes top-left's, bottom-left takes
				// bottom-right's and bottom-right takes top-right's. With 2 the mapping runs the
				// opposite way. Any other value leaves the UVs as they are.
				if (textObject.m_nRotate != 0)
				{
					int vertexCount = m_ListVertex.Count;
					Vector2 shadowUv0 = m_ListUV[vertexCount - 8];
					Vector2 shadowUv1 = m_ListUV[vertexCount - 7];
					Vector2 shadowUv2 = m_ListUV[vertexCount - 6];
					Vector2 shadowUv3 = m_ListUV[vertexCount - 5];
					Vector2 textUv0 = m_ListUV[vertexCount - 4];
					Vector2 textUv1 = m_ListUV[vertexCount - 3];
					Vector2 textUv2 = m_ListUV[vertexCount - 2];
					Vector2 textUv3 = m_ListUV[vertexCount - 1];
					if (textObject.m_nRotate == 1)
					{
						m_ListUV[vertexCount - 8] = shadowUv2;
						m_ListUV[vertexCount - 7] = shadowUv0;
						m_ListUV[vertexCount - 6] = shadowUv3;
						m_ListUV[vertexCount - 5] = shadowUv1;
						m_ListUV[vertexCount - 4] = textUv2;
						m_ListUV[vertexCount - 3] = textUv0;
						m_ListUV[vertexCount - 2] = textUv3;
						m_ListUV[vertexCount - 1] = textUv1;
					}
					else if (textObject.m_nRotate == 2)
					{
						m_ListUV[vertexCount - 8] = shadowUv1;
						m_ListUV[vertexCount - 7] = shadowUv3;
						m_ListUV[vertexCount - 6] = shadowUv0;
						m_ListUV[vertexCount - 5] = shadowUv2;
						m_ListUV[vertexCount - 4] = textUv1;
						m_ListUV[vertexCount - 3] = textUv3;
						m_ListUV[vertexCount - 2] = textUv0;
						m_ListUV[vertexCount - 1] = textUv2;
					}
				}
				// Colors must follow vertex order: the black shadow, keeping the glyph's alpha,
				// comes first, then the glyph color.
				Color32 color = new Color32(0, 0, 0, uIBuildingRenderRect.m_Color.a);
				AddColor(color, uIBuildingRenderRect.m_pObject.m_pOwner.m_fColorPercent);
				color = uIBuildingRenderRect.m_Color;
				AddColor(color, uIBuildingRenderRect.m_pObject.m_pOwner.m_fColorPercent);
				continue;
			}
			// Unity samples textures with v = 0 at the bottom row, so image V values are mirrored
			// before they reach AddVertex.
			vTop = 1f - vTop;
			vBottom = 1f - vBottom;
			AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, top, uIBuildingRenderRect.m_pObject.m_fDepth, uLeft, vTop);
			AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, top, uIBuildingRenderRect.m_pObject.m_fDepth, uRight, vTop);
			AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, left, bottom, uIBuildingRenderRect.m_pObject.m_fDepth, uLeft, vBottom);
			AddVertex(uIBuildingRenderRect.m_pObject.m_Matrix, right, bottom, uIBuildingRenderRect.m_pObject.m_fDepth, uRight, vBottom);
			AddIndex();
			if (m_bMask)
			{
				// m_uMask picks a cell in a 4 by 4 grid of 0.25 cells. Value 6 gives column
				// (6-1)%4 = 1 and row (6-1)/4 = 1, so the cell starts at u 0.25, v 0.25. The top
				// vertices get the higher v, matching the mirrored main UVs.
				if (uIBuildingRenderRect.m_uMask != 0)
				{
					float cellSize = 0.25f;
					float cellU = ((uIBuildingRenderRect.m_uMask - 1) % 4) * cellSize;
					float cellV = ((uIBuildingRenderRect.m_uMask - 1) / 4) * cellSize;
					m_ListUV2.Add(new Vector2(cellU, cellV + cellSize));
					m_ListUV2.Add(new Vector2(cellU + cellSize, cellV + cellSize));
					m_ListUV2.Add(new Vector2(cellU, cellV));
					m_ListUV2.Add(new Vector2(cellU + cellSize, cellV));
				}
				else
				{
					// Quads with no mask cell still get four UV2 entries, so the channel length
					// matches the vertex count.
					for (int j = 0; j < 4; j++)
					{
						m_ListUV2.Add(Vector2.one * 0.125f);
					}
				}
			}
			AddColor(uIBuildingRenderRect.m_Color, uIBuildingRenderRect.m_pObject.m_pOwner.m_fColorPercent);
		}
		// Finds this panel's instance, or creates one, so each panel keeps exactly one mesh per
		// atlas.
		RenderInstance renderInstance = null;
		int count2 = m_ListRenderInstance.Count;
		for (int k = 0; k < count2; k++)
		{
			if (m_ListRenderInstance[k].m_pOwner == pOwner)
			{
				renderInstance = m_ListRenderInstance[k];
				break;
			}
		}
		if (renderInstance == null)
		{
			renderInstance = new RenderInstance();
			renderInstance.m_pOwner = pOwner;
			m_ListRenderInstance.Add(renderInstance);
		}
		// MarkDynamic hints to Unity that the mesh will be rewritten often.
		if (renderInstance.m_Mesh == null)
		{
			renderInstance.m_Mesh = new Mesh();
			renderInstance.m_Mesh.MarkDynamic();
		}
		// Clear comes first and vertices are set before triangles, so Unity never checks new
		// indices against an older, shorter vertex array. uv1 is set only for masked atlases,
		// whose UV2 list matches the vertices.
		renderInstance.m_Mesh.Clear();
		renderInstance.m_Mesh.vertices = m_ListVertex.ToArray();
		renderInstance.m_Mesh.uv = m_ListUV.ToArray();
		if (m_bMask)
		{
			renderInstance.m_Mesh.uv1 = m_ListUV2.ToArray();
		}
		renderInstance.m_Mesh.triangles = m_ListIndex.ToArray();
		renderInstance.m_Mesh.colors = m_ListColor.ToArray();
		// Makes sure the texture and material exist before Render, which uses m_Material without a
		// null check.
		LoadTexture();
	}

	/// <summary>
	/// Does nothing for font atlases, atlases whose texture is already loaded, or nameless ones.
	/// Otherwise it loads the image, an optional click mask and the mask texture, creates the
	/// material once and rebinds the textures. If the file is missing, m_Texture stays null, an
	/// error is logged, and later calls try again.
	/// </summary>
	internal void LoadTexture()
	{
		if (m_bFontTexture || (bool)m_Texture || m_strFileName == null)
		{
			return;
		}
		byte[] file = GameFile.GetFile(m_strFileName, false);
		if (file != null)
		{
			// LoadImage resizes the empty texture to the image size. Apply(false, true) uploads
			// without mipmaps and drops the CPU copy.
			m_Texture = new Texture2D(0, 0, TextureFormat.ARGB32, false, false);
			m_Texture.name = m_strFileName;
			m_Texture.wrapMode = TextureWrapMode.Clamp;
			m_Texture.LoadImage(file);
			m_Texture.Apply(false, true);
		}
		// Builds the click-mask path by cutting the four-character extension:
		// "uitexture/icon_build01.png" becomes "uitexture/icon_build01_mask.raw". The mask is
		// loaded once and kept when the textures are freed.
		if (m_ClickMask == null && (m_strFileName.StartsWith("uitexture/icon_build0") || m_strFileName.StartsWith("uitexture/new_tuijianzr")))
		{
			m_ClickMask = GameFile.GetFile(m_strFileName.Substring(0, m_strFileName.Length - 4) + "_mask.raw", true);
		}
		if (m_Texture == null)
		{
			MainLoop.LogError("invalid uitexture:" + m_strFileName);
		}
		if (m_bMask)
		{
			file = GameFile.GetFile("uitexture/mask.png", false);
			if (file != null)
			{
				m_TextureMask = new Texture2D(0, 0, TextureFormat.ARGB32, false, false);
				m_TextureMask.name = "uitexture/mask.png";
				m_TextureMask.wrapMode = TextureWrapMode.Clamp;
				m_TextureMask.LoadImage(file);
				m_TextureMask.Apply(false, true);
			}
			// The material is created only once, so the shader choice is fixed by the flags at the
			// first load; later loads only rebind textures.
			if (m_Material == null)
			{
				if (m_bIcon)
				{
					m_Material = new Material(Shader.Find("UI/UITextureGrayMask"));
				}
				else
				{
					m_Material = new Material(Shader.Find("UI/UITextureMask"));
				}
			}
			m_Material.SetTexture("_MainTex", m_Texture);
			m_Material.SetTexture("_MaskTex", m_TextureMask);
		}
		else
		{
			if (m_Material == null)
			{
				if (m_bShadow)
				{
					m_Material = new Material(Shader.Find("UI/UITextureShadow"));
				}
				else if (m_bIcon)
				{
					m_Material = new Material(Shader.Find("UI/UITextureGray"));
				}
				else
				{
					m_Material = new Material(Shader.Find("UI/UITexture"));
				}
			}
			m_Material.SetTexture("_MainTex", m_Texture);
		}
	}

	/// <summary>
	/// Destroys the mesh of the first instance owned by pOwner. A None-cached atlas left with no
	/// instances also frees its textures, while Normal and Battle atlases are left for UpdateCache.
	/// </summary>
	internal void RemoveInstance(UIPanel pOwner)
	{
		int count = m_ListRenderInstance.Count;
		for (int i = 0; i < count; i++)
		{
			if (m_ListRenderInstance[i].m_pOwner == pOwner)
			{
				RenderInstance renderInstance = m_ListRenderInstance[i];
				Object.DestroyImmediate(renderInstance.m_Mesh);
				m_ListRenderInstance.RemoveAt(i);
				count--;
				break;
			}
		}
		if (m_CacheType == CacheType.None && count == 0)
		{
			if ((bool)m_Texture)
			{
				Object.DestroyImmediate(m_Texture);
				m_Texture = null;
			}
			if ((bool)m_TextureMask)
			{
				Object.DestroyImmediate(m_TextureMask);
				m_TextureMask = null;
			}
		}
	}

	/// <summary>
	/// Needs m_Material, which is created by a LoadTexture call that got past its early return.
	/// Each of the panel's meshes is drawn with the panel's position, rotation and scale as its
	/// world matrix.
	/// </summary>
	internal void Render(UIPanel uiPanel)
	{
		m_Material.SetPass(0);
		Matrix4x4 identity = Matrix4x4.identity;
		int count = m_ListRenderInstance.Count;
		for (int i = 0; i < count; i++)
		{
			RenderInstance renderInstance = m_ListRenderInstance[i];
			if (renderInstance.m_pOwner == uiPanel)
			{
				identity.SetTRS(renderInstance.m_pOwner.m_vPosition, renderInstance.m_pOwner.m_qRotation, renderInstance.m_pOwner.m_vScale);
				Graphics.DrawMeshNow(renderInstance.m_Mesh, identity);
			}
		}
	}
}
