/*
 * Draws the launcher screen with two hand-built meshes: one from an atlas texture for panels, the
 * bar and the button, and one from the font texture for text. SetTips, SetProgress and
 * SetMessageBox each choose one of three exclusive modes and mark the meshes dirty.
 * UpdateRenderRect runs each frame, tracks presses on the OK button and rebuilds both meshes only
 * when dirty; Render then draws them. Layout uses units in a 1280-wide space with y growing
 * downward from the top-left, which AddVertex and the matrix in Render map to clip space. Init
 * must run first, after Launcher.m_Font is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class LauncherRender
{
	/// <summary>
	/// Pixel rectangle in the 1024-pixel atlas, measured from its top-left corner; width and height
	/// are computed once in the constructor, so later edits to right or bottom leave them stale.
	/// </summary>
	private class UVRect
	{
		public UVRect(float x1,float y1,float right1,float bottom1)
		{
			x = x1;
			y = y1;
			right = right1;
			bottom = bottom1;
			width = right - x;
			height = bottom - y;
		}
		
		public float x ;
		public float y ;
		public float right ;
		public float bottom ;
		public float width ;
		public float height ;
	}

	/// <summary>
	/// One quad in layout units with its texture coordinates; m_bFlip marks font glyphs stored
	/// rotated in the font texture.
	/// </summary>
	private class RenderRect
	{
		public float x;
		public float y;
		public float right;
		public float bottom;
		public float uvx;
		public float uvy;
		public float uvright;
		public float uvbottom;
		public Color32 m_Color;
		public bool m_bFlip;
	}

	private float	m_fScreenWidth = 1280;
	private float	m_fScreenHeight;
	private string	m_strServerVersion;
	private string	m_strTips;
	private string	m_strMessageBox;
	private string	m_strProgress;
	private float	m_fProgress;
	private bool	m_bUpdateMesh;
	private Texture	m_TextureUI;
	private Texture	m_TextureFont;
	private Mesh	m_MeshFont = null;
	private Mesh	m_MeshUI = null;
	private Material m_MaterialFont = null;
	private Material m_MaterialUI = null;

	/// <summary>
	/// Atlas rectangles given as left, top, right and bottom pixels; the tips background, for
	/// example, is 795 by 63.
	/// </summary>
	private UVRect m_uvRole = new UVRect(  0,   0,  263,  349);
	private UVRect m_uvProgressBG = new UVRect(  0, 735,  659,  760);
	private UVRect m_uvProgress   = new UVRect(  0, 709,  604,  733);
	private UVRect m_uvButton0 = new UVRect(  1, 350,  146,  418);
	private UVRect m_uvButton1 = new UVRect(149,350, 295,418);
	private UVRect m_uvTalkBG = new UVRect(  0, 838,  806, 1024);
	private UVRect m_uvTipsBG = new UVRect(  0, 506,  795, 569);

	/// <summary>
	/// Set when a press that began on the OK button is released over it; stays set until the next
	/// SetMessageBox.
	/// </summary>
	public bool   m_bClickedOK;
	/// <summary>
	/// True while a press that started on the OK button is held; it selects the pressed button
	/// sprite.
	/// </summary>
	private bool  m_bClickOKLastFrame;
	/// <summary>
	/// OK button bounds in layout units, recomputed on each message-box rebuild and used for hit
	/// tests on later frames.
	/// </summary>
	private Rect  m_RectOK = new Rect();

	private List<RenderRect> m_ListRenderRectText = new List<RenderRect>();
	private List<RenderRect> m_ListRenderRectBG = new List<RenderRect>();
	private List<Vector3> m_ListVertex = new List<Vector3>();
	private List<Color32> m_ListColor = new List<Color32>();
	private List<Vector2> m_ListUV = new List<Vector2>();
	private List<int> 	  m_ListIndex = new List<int>();
	
	public LauncherRender()
	{

	}

	/// <summary>
	/// The layout is 1280 units wide, so the height follows the screen's aspect. The UI atlas and the
	/// font's own texture are drawn with vertex colours.
	/// </summary>
	public void Init()
	{
		// For example, a 1920x1080 screen gives a layout height of 720.
		m_fScreenHeight = m_fScreenWidth * Screen.height / Screen.width;
		m_MeshUI = new Mesh();
		m_MeshUI.MarkDynamic();
		m_MeshFont = new Mesh();
		m_MeshFont.MarkDynamic();
		m_TextureUI = (Texture)Resources.Load("launcher", typeof(Texture));
		m_TextureFont = Launcher.m_Font.material.mainTexture;
		m_MaterialUI = new Material(Shader.Find("Unlit/Transparent"));
		m_MaterialUI.mainTexture = m_TextureUI;
		m_MaterialFont = new Material(Shader.Find("GUI/Text Shader"));
		m_MaterialFont.mainTexture = m_TextureFont;
		m_bUpdateMesh = true;
	}

	public void Destroy()
	{
		// Clears every reference before unloading unused assets; Render and UpdateRenderRect need
		// Init again after this.
		m_TextureUI = null;
		m_TextureFont = null;
		m_MeshFont = null;
		m_MeshUI = null;
		m_MaterialFont = null;
		m_MaterialUI = null;

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Lays out glyph quads into m_ListRenderRectText from (x, y). Lines wrap when they reach width
	/// (only if width &gt; 0). Each line is aligned by nAlignX and the whole block by nAlignY, with
	/// 0 for start, 1 for centre and 2 for end. Glyphs are scaled from the font's native size, so
	/// size 24 on a 48-point font gives 0.5. An inline "#cRRGGBB" switches colour and "#C" restores
	/// the given colour.
	/// </summary>
	void AddString(string str, Color32 color, float fFontSize, float x, float y, float width, float height, int nAlignX, int nAlignY)
	{
		int nStartIndexInAll = m_ListRenderRectText.Count;
		int nStartIndexInLine = m_ListRenderRectText.Count;
		float drawx = x;
		float drawy = y;
		float maxHegiht = 0f;
		float fScale = fFontSize/Launcher.m_Font.fontSize;
		Color32 cLastColor = color;
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] == '\n')
			{
				//换行符不输出
			}
			else if (str[i] == ' ')
			{
				// A space draws no quad and advances half the font size, for example 12 units at
				// size 24.
				drawx += fFontSize/2;
			}
			else
			{
				// A colour tag needs at least one character after its eight, because i then lands
				// on that character, which is drawn directly without the space and newline checks
				// above. A tag at the very end is drawn as plain text.
				if (i < str.Length - 8)
				{
					if (str[i] == '#' && str[i+1] == 'c')
					{
						string strColor = str.Substring(i + 2, 6);
						uint nColor = 0;
						uint.TryParse(strColor, System.Globalization.NumberStyles.HexNumber, null,  out nColor);
						cLastColor.r = (byte)((nColor>>16)&0xff);
						cLastColor.g = (byte)((nColor>>8)&0xff);
						cLastColor.b = (byte)(nColor&0xff);
						cLastColor.a = 255;
						i += 8;
					}
				}
				if (i < str.Length - 2)
				{
					if (str[i] == '#' && str[i + 1] == 'C')
					{
						cLastColor = color;
						i += 2;
					}
				}

				// Glyphs must already be in the font texture; UpdateRenderRect requests them
				// before any layout.
				CharacterInfo ch = new CharacterInfo();
				Launcher.m_Font.GetCharacterInfo(str[i], out ch);
				
				RenderRect newRect = new RenderRect();
				newRect.m_Color = cLastColor;
				m_ListRenderRectText.Add(newRect);
				newRect.x = drawx + ch.vert.xMin * fScale;
				newRect.y = drawy - ch.vert.yMin * fScale;
				newRect.right = newRect.x + ch.vert.width * fScale;
				newRect.bottom = newRect.y - ch.vert.height * fScale;
				newRect.uvx = ch.uv.xMin;
				newRect.uvy = ch.uv.yMax;
				newRect.uvright = ch.uv.xMax;
				newRect.uvbottom = ch.uv.yMin;
				newRect.m_bFlip = ch.flipped;
				
				// The pen advances by the glyph's drawn width, not by the font's advance value.
				drawx += (newRect.right - newRect.x);

				if (maxHegiht < newRect.bottom - newRect.y)
				{
					maxHegiht = newRect.bottom - newRect.y;
				}
			}

                // A line ends when it is full, at the last character, or just before a newline, so
                // the newline itself draws nothing and breaks only once.
                if (((width > 0 && (drawx - x) >= width) || (i == str.Length - 1 && str[i] != '\n')) || 
                    (i < str.Length - 1 && str[i + 1] == '\n'))
                {
					float fModifyX = 0;
					if (nAlignX == 1)
					{
						// For example, width 1280 and a 200-unit line give a centring shift of
						// 540.
						fModifyX = width/2 - (drawx - x)/2;
					}
					else if (nAlignX == 2)
					{
						fModifyX = width - (drawx - x);
					}
					
					for(int j = m_ListRenderRectText.Count - 1; j >= nStartIndexInLine; j--)
					{
						RenderRect renderRect = m_ListRenderRectText[j];
						renderRect.x += fModifyX;
						renderRect.right += fModifyX;
					}
					
					nStartIndexInLine = m_ListRenderRectText.Count;
					drawx = x;
					// The next line starts below the tallest recorded glyph height, plus 4 units
					// of spacing.
					drawy += maxHegiht + 4;
					maxHegiht = 0;
				}
		}

		if (nAlignY != 0)
		{
			float fModifyY = 0;
			if (nAlignY == 1)
			{
				// drawy - y is the stacked height of all lines including their 4-unit gaps, so
				// centring splits the leftover space evenly above and below.
				fModifyY = (height - (drawy - y))/2;
			}
			else if (nAlignY == 2)
			{
				fModifyY = height - (drawy - y);
			}
			for(int j = m_ListRenderRectText.Count - 1; j >= nStartIndexInAll; j--)
			{
				RenderRect renderRect = m_ListRenderRectText[j];
				renderRect.y += fModifyY;
				renderRect.bottom += fModifyY;
			}
		}
	}

	/// <summary>
	/// Converts atlas pixels to UVs over 1024 and flips v, because atlas rectangles are measured
	/// from the top. For example, a top of 735 becomes v = 1 - 735/1024 ≈ 0.282. The quad size is
	/// passed separately, so the sprite stretches to fit it.
	/// </summary>
	void AddTexture(float screenX, float screenY, float screenWidth, float screenHeight, UVRect uv)
	{
		float u = uv.x/1024.0f;
		float v = uv.y/1024.0f;
		float right = uv.right/1024;
		float bottom = uv.bottom/1024;
		
		RenderRect newRect = new RenderRect();
		newRect.x = screenX;
		newRect.y = screenY;
		newRect.right = newRect.x + screenWidth;
		newRect.bottom = newRect.y + screenHeight;
		newRect.uvx = u;
		newRect.uvy = (1 - v);
		newRect.uvright = right;
		newRect.uvbottom = (1 - bottom);
		m_ListRenderRectBG.Add(newRect);
	}

	/// <summary>
	/// Maps layout units to 0..2 horizontally and 0..-2 vertically, and Render's (-1, 1)
	/// translation then puts layout (0,0) at the top-left. For example, x = 640 maps to 1, which
	/// lands at the horizontal centre.
	/// </summary>
	void AddVertex(float x,float y,float u,float v)
	{
		Vector3 v3 = Vector3.zero;
		Vector2 uv = Vector3.zero;
		v3.x = x/m_fScreenWidth * 2;
		v3.y = -y/m_fScreenHeight * 2;
		v3.z = 0;
		uv.x = u;
		uv.y = v;
		m_ListVertex.Add(v3);
		m_ListUV.Add(uv);
	}
	
	/// <summary>
	/// Turns the last four vertices into two triangles. Those vertices must be added as top-left,
	/// top-right, bottom-left, bottom-right, and callers must add exactly four before each call.
	/// </summary>
	void AddIndex()
	{
		int a = m_ListVertex.Count - 4;
		m_ListIndex.Add(a);
		m_ListIndex.Add(a+2);
		m_ListIndex.Add(a+1);
		m_ListIndex.Add(a+1);
		m_ListIndex.Add(a+2);
		m_ListIndex.Add(a+3);
	}

	internal void UpdateRenderRect()
	{
		if (m_strMessageBox != null && m_strMessageBox.Length > 0)
		{
			// Converts mouse pixels to layout units with y flipped to grow downward; on a
			// 1920-wide screen the ratio is 2/3.
			float fRatio = m_fScreenWidth/Screen.width;
			float fMouseX = Input.mousePosition.x * fRatio;
			float fMouseY = (Screen.height - Input.mousePosition.y) * fRatio;
			bool bInControl = (fMouseX >= m_RectOK.x && fMouseY > m_RectOK.y && fMouseX <= (m_RectOK.x + m_RectOK.width) && fMouseY <= (m_RectOK.y + m_RectOK.height));
			// A press counts only if it starts inside the button. The release then reports a click
			// only if the pointer is still inside, and both edges force a rebuild so the sprite
			// changes.
			if (Input.GetKey(KeyCode.Mouse0))
			{
				if (bInControl && !m_bClickOKLastFrame)
				{
					m_bUpdateMesh = true;
					m_bClickOKLastFrame = true;
				}
			}
			else
			{
				if (m_bClickOKLastFrame)
				{
					if (bInControl)
					{
						m_bClickedOK = true;
					}

					m_bUpdateMesh = true;
					m_bClickOKLastFrame = false;
				}
			}
		}
		
		if (!m_bUpdateMesh)
		{
			return;
		}
		m_bUpdateMesh = false;
		
		// Requesting every current string up front puts its glyphs in the font texture before
		// AddString looks them up; null parts concatenate as empty.
		string strRequestString = m_strServerVersion + m_strTips + m_strProgress+m_strMessageBox;
		Launcher.m_Font.RequestCharactersInTexture(strRequestString);
		
		m_ListRenderRectText.Clear();
		m_ListRenderRectBG.Clear();

		// The modes are exclusive, checked in order: tips, then progress, then message box. If
		// none applies, both meshes are rebuilt empty.
		if (m_strTips != null && m_strTips.Length > 0)
		{
            float offLeft = m_fScreenWidth / 2f;
			AddTexture(offLeft - m_uvTipsBG.width/2, m_fScreenHeight - 120,m_uvTipsBG.width,m_uvTipsBG.height, m_uvTipsBG);
            AddString(m_strTips, new Color32(255,255,255,255), 24, 0, m_fScreenHeight - 120, m_fScreenWidth, m_uvTipsBG.height, 1, 1);
		}
		else if (m_strProgress != null && m_strProgress.Length > 0)
		{
			AddTexture(319,m_fScreenHeight - 114, 642, 26, m_uvProgressBG);
			// m_fProgress is a fraction, so 0.5 draws 287.5 units of the 575-unit fill.
			AddTexture(350,m_fScreenHeight - 111, 575 * m_fProgress, 20, m_uvProgress);
			AddString(m_strServerVersion, new Color32(255,209,128,255),26,334,m_fScreenHeight - 144,m_fScreenWidth, m_fScreenHeight, 0, 0);
			AddString(m_strProgress,new Color32(255,255,255,255),22,0,m_fScreenHeight - 111,m_fScreenWidth,20,1,1);
		}
		else if (m_strMessageBox != null)
		{
			//背景
			AddTexture(239,m_fScreenHeight - 282,805, 184, m_uvTalkBG);
			//左边角色
			AddTexture(166,m_fScreenHeight - 465, 329,  438, m_uvRole);
			//正中间文字
			AddString(m_strMessageBox,new Color32(255,209,128,255),24, 432, m_fScreenHeight - 269,572,70, 1, 1);
			//按钮
			m_RectOK = new Rect((m_fScreenWidth - m_uvButton0.width)/2 + 80, m_fScreenHeight - 188, m_uvButton0.width, m_uvButton0.height);
			// The pressed sprite shows only while a press that began on the button is held.
			if (m_bClickOKLastFrame)
			{
				AddTexture(m_RectOK.x, m_RectOK.y, m_RectOK.width, m_RectOK.height, m_uvButton1);
			}
			else
			{
				AddTexture(m_RectOK.x, m_RectOK.y, m_RectOK.width, m_RectOK.height, m_uvButton0);
			}
		}
		
		m_ListVertex.Clear();
		m_ListUV.Clear();
		m_ListIndex.Clear();
		m_ListColor.Clear();
		// Each glyph gets two quads: first a black copy shifted 1 unit right and down, then the
		// coloured glyph, which is therefore drawn over its shadow.
		int nCount = m_ListRenderRectText.Count;
		for(int i = 0; i < nCount; i++)
		{
			RenderRect rr = m_ListRenderRectText[i];
			float dx = 1f;
			if (rr.m_bFlip)
			{
				// Flipped glyphs swap u and v across the corners, undoing the rotation in the font
				// texture.
				AddVertex(rr.x + dx, 	rr.y + dx, 	rr.uvright, rr.uvbottom);
				AddVertex(rr.right + dx,	rr.y + dx, 	rr.uvright, rr.uvy);
				AddVertex(rr.x + dx,		rr.bottom + dx, rr.uvx, rr.uvbottom);
				AddVertex(rr.right + dx,	rr.bottom + dx, rr.uvx, rr.uvy);
				AddIndex();
				
				AddVertex(rr.x, 	rr.y, 	rr.uvright, rr.uvbottom);
				AddVertex(rr.right,	rr.y, 	rr.uvright, rr.uvy);
				AddVertex(rr.x,		rr.bottom, rr.uvx, rr.uvbottom);
				AddVertex(rr.right,	rr.bottom, rr.uvx, rr.uvy);
				AddIndex();
			}
			else
			{
				AddVertex(rr.x + dx, 		rr.y + dx, 		rr.uvx, 		rr.uvy);
				AddVertex(rr.right + dx,	rr.y + dx, 		rr.uvright, 	rr.uvy);
				AddVertex(rr.x + dx,		rr.bottom + dx, rr.uvx, 		rr.uvbottom);
				AddVertex(rr.right + dx,	rr.bottom + dx, rr.uvright, 	rr.uvbottom);
				AddIndex();
				
				AddVertex(rr.x,				rr.y, 			rr.uvx, 		rr.uvy);
				AddVertex(rr.right,			rr.y, 			rr.uvright, 	rr.uvy);
				AddVertex(rr.x,				rr.bottom, 		rr.uvx, 		rr.uvbottom);
				AddVertex(rr.right,			rr.bottom, 		rr.uvright, 	rr.uvbottom);
				AddIndex();
			}

			// Four colours per quad, in the same order the quads were added: shadow first, then
			// glyph.
			Color32 shadowColor = new Color32(0, 0, 0, 255);
			m_ListColor.Add(shadowColor);
			m_ListColor.Add(shadowColor);
			m_ListColor.Add(shadowColor);
			m_ListColor.Add(shadowColor);

			m_ListColor.Add(rr.m_Color);
			m_ListColor.Add(rr.m_Color);
			m_ListColor.Add(rr.m_Color);
			m_ListColor.Add(rr.m_Color);
		}
		m_ListRenderRectText.Clear();
		
		// Clearing first lets the new vertex count differ from the old triangles without a
		// mismatch.
		m_MeshFont.Clear();
		m_MeshFont.vertices = m_ListVertex.ToArray();
		m_MeshFont.uv= m_ListUV.ToArray();
		m_MeshFont.colors32 = m_ListColor.ToArray();
		m_MeshFont.triangles = m_ListIndex.ToArray();

		m_ListVertex.Clear();
		m_ListUV.Clear();
		m_ListIndex.Clear();
		m_ListColor.Clear();
		nCount = m_ListRenderRectBG.Count;
		for(int i = 0; i < nCount; i++)
		{
			RenderRect rr = m_ListRenderRectBG[i];
			AddVertex(rr.x, 	rr.y, 	rr.uvx, 	rr.uvy);
			AddVertex(rr.right,	rr.y, 	rr.uvright, rr.uvy);
			AddVertex(rr.x,		rr.bottom, rr.uvx, 	rr.uvbottom);
			AddVertex(rr.right,	rr.bottom, rr.uvright, 	rr.uvbottom);
			AddIndex();

			// Panels use white vertex colour, so the atlas texels show unchanged.
			Color32 cc = new Color32(255,255,255,255);
			m_ListColor.Add(cc);
			m_ListColor.Add(cc);
			m_ListColor.Add(cc);
			m_ListColor.Add(cc);
		}
		m_ListRenderRectBG.Clear();
		
		m_MeshUI.Clear();
		m_MeshUI.vertices = m_ListVertex.ToArray();
		m_MeshUI.uv= m_ListUV.ToArray();
		m_MeshUI.triangles = m_ListIndex.ToArray();
		m_MeshUI.colors32 = m_ListColor.ToArray();

		m_ListVertex.Clear();
		m_ListUV.Clear();
		m_ListIndex.Clear();
		m_ListColor.Clear();
	}

	/// <summary>
	/// The version text is drawn only in progress mode, but its glyphs are requested in every
	/// rebuild.
	/// </summary>
	public void SetServerVersion(string strVersion)
	{
		m_strServerVersion = strVersion;
		m_bUpdateMesh = true;
	}

	/// <summary>
	/// Each of these setters clears the other modes' strings, so only the latest mode draws.
	/// </summary>
	public void SetTips(string str)
	{
		m_strTips = str;
		m_strMessageBox = null;
		m_strProgress = null;
		m_bUpdateMesh = true;
	}

	public void SetMessageBox(string strTips)
	{
		m_strTips = null;
		m_strProgress = null;
		m_strMessageBox = strTips;
		// Resets the click flag so an OK from an earlier box does not carry over.
		m_bClickedOK = false;
		m_bUpdateMesh = true;
	}

	public void SetProgress(string str,float fPercent)
	{
		m_strTips = null;
		m_strMessageBox = null;
		m_strProgress = str;
		m_fProgress = fPercent;
		m_bUpdateMesh = true; 
	}

	/// <summary>
	/// Clears only depth, not colour. The UI mesh is drawn before the font mesh, so text lies over
	/// panels, with both shifted by (-1, 1) into clip space.
	/// </summary>
	public void Render()
	{
        GL.Clear(true, false, Color.white);
		Matrix4x4 mat = Matrix4x4.identity;
        mat.SetTRS(new Vector3(-1, 1, 0), Quaternion.identity, Vector3.one);
		m_MaterialUI.SetPass(0);
        Graphics.DrawMeshNow(m_MeshUI, mat);
		m_MaterialFont.SetPass(0);
        Graphics.DrawMeshNow(m_MeshFont, mat);
	}
}
