/*
 * Draws a text block as an array of per-character render elements whose layout UIMeshBuilder
 * builds: setters store a value and queue the object with AddBuildText, and CollectMesh later
 * emits one render rect per laid-out element, offset by the object's rect. OnUpdate steps animated
 * elements through their frames and queues a mesh rebuild for the owner. Mouse down records the
 * element under the pointer, and mouse up runs that element's callback only if the release lands
 * on the same element, then raises the object's own UI event.
 */
using System;
using System.Security;
using UnityEngine;

internal class UIText : UIObject
{
	/// <summary>
	/// Alignment bit flags combined in m_uAlign; DT_TOP and DT_LEFT are 0, so they apply whenever
	/// no other vertical or horizontal flag is set.
	/// </summary>
	internal const uint DT_TOP = 0x00000000;
	internal const uint DT_TOPCENTER = 0x00000001;
	internal const uint DT_BOTTOM = 0x00000002;
	internal const uint DT_BOTTOMCENTER = 0x00000004;
	internal const uint DT_LEFT = 0x00000000;
	internal const uint DT_LEFTCENTER = 0x00000008;
	internal const uint DT_RIGHT = 0x00000010;
	internal const uint DT_RIGHTCENTER = 0x00000020;
	internal const uint DT_CENTER = 0x00000040;
	internal const uint DT_VCENTER = 0x00000080;
	internal const uint DT_SINGLELINE = 0x00000100;

	internal delegate void TextElementCallBackDelegate(TextElementRender sender);
	internal delegate void UITextParseCompleteCallBackDelegate(UIText pSender);
	/// <summary>
	/// One laid-out element: m_Rect is relative to the owning text's rect, m_Render is the frame
	/// drawn now, and m_AnimRender, when set, holds the frames OnUpdate cycles. Only elements with
	/// m_CallBack are hit-tested for clicks.
	/// </summary>
	internal class TextElementRender
	{
		internal UIText.TextElementCallBackDelegate m_CallBack;
		internal string m_strParmeter;
		internal uint m_uColor = 0xffffffff;
		internal float m_fHeight = 0.0f;
		internal UIRender m_Render = null;
		internal UIRender[] m_AnimRender = null;
		internal UIRect m_Rect = new UIRect();
	}

	internal UIText.UITextParseCompleteCallBackDelegate m_pParseCallBack = null;
	internal UIManager.UICallBackDelegate m_pCallBack = null;
	/// <summary>
	/// Capacity-sized element array; only the first m_nRenderCount entries are drawn, and it can be
	/// longer than the current text.
	/// </summary>
	internal TextElementRender[] m_Render = null;
	/// <summary>
	/// Element under the pointer at mouse down; compared on mouse up and then reset to null.
	/// </summary>
	internal TextElementRender m_Forcus = null;
	internal int m_nRenderCount = 0;
	internal float m_fRenderWidth = 0;
	internal float m_fRenderHeight = 0;
	internal float m_fLineSpace = 0.0f;
	internal float m_fTextSpace = 0;
	internal float m_fScale = 1.0f;
	internal float m_fShadow = 2.0f;
	internal int m_nRotate = 0;

	internal uint m_uColor = 0xffffffff;
	internal uint m_uAlign = DT_LEFT | DT_TOP;
	internal uint m_uFontSize = 32;

	internal string m_strText = null;
	internal bool m_bClickable = false;
	internal bool m_bConvertShape = true;
	internal float m_fNextAnimTime = 0f;

	internal UIText()
	{
		m_eType = UIObjectType.Text;
	}
	internal override void Destroy()
	{
	}
	/// <summary>
	/// Copies settings and builds new element shells that share the source's render objects, colors
	/// and rects; callbacks and animation frames are not carried over, and null source entries stay
	/// null. The copy is then queued for a text rebuild.
	/// </summary>
	internal override void CloneFrom(UIObject obj)
	{
		UIText cObj = (UIText)obj;
		m_uColor = cObj.m_uColor;

		m_nRenderCount = cObj.m_nRenderCount;
		m_uAlign = cObj.m_uAlign;
		m_uFontSize = cObj.m_uFontSize;
		m_fRenderWidth = cObj.m_fRenderWidth;
		m_fRenderHeight = cObj.m_fRenderHeight;
		m_fLineSpace = cObj.m_fLineSpace;
		m_strText = cObj.m_strText;
		m_uOppositeType = cObj.m_uOppositeType;
		m_fShadow = cObj.m_fShadow;

		if (cObj.m_Render != null)
		{
			m_Render = new TextElementRender[cObj.m_Render.Length];
			for (int i = 0; i < m_Render.Length; i++)
			{
				TextElementRender source = cObj.m_Render[i];
				if (source == null)
				{
					continue;
				}
				m_Render[i] = new TextElementRender();
				TextElementRender target = m_Render[i];
				target.m_uColor = source.m_uColor;
				target.m_Render = source.m_Render;
				target.m_Rect.SetRect(source.m_Rect);
			}
		}

		UIMeshBuilder.AddBuildText(this);
	}
	internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
	{
		m_uOppositeType = GameFile.GetXMLUIntValue(node, "oppositetype", 0);
		m_bClickable = GameFile.GetXMLBoolValue(node, "clickable", false);
		// Alpha is forced to ff, so a configured color is always fully opaque.
		m_uColor = GameFile.GetXMLColorValue(node, "color", 0xffffffff) | 0xff000000;
		m_fShadow = GameFile.GetXMLFloatValue(node, "shadow", 2);
		m_nRotate = GameFile.GetXMLIntValue(node, "rotate");

		int nAlignX = GameFile.GetXMLIntValue(node, "alignx");
		int nAlignY = GameFile.GetXMLIntValue(node, "aligny");
		// sline must be exactly 1 to request single-line layout.
		SetAlign(nAlignX, nAlignY, GameFile.GetXMLIntValue(node, "sline") == 1 ? true : false);

		m_uFontSize = GameFile.GetXMLUIntValue(node, "size", UITextGenerator.m_uFontSize);
		m_fTextSpace = GameFile.GetXMLFloatValue(node, "space", 1.0f);
		m_fLineSpace = GameFile.GetXMLFloatValue(node, "linespace", 1.0f);
		string text = GameFile.GetXMLString(node, "text");
		// Empty or missing text is ignored, leaving any current text in place.
		if (text != null && text.Length > 0)
		{
			SetText(text);
		}
	}
	internal override void Initialize()
	{
	}

	internal override void OnUpdate()
	{
		// Animation steps every 0.2 s. The next step is timed from the current time, so after a
		// stall, frames do not catch up.
		if (m_fNextAnimTime > GameRoot.m_fTimeSinceGameStart)
		{
			return;
		}
		m_fNextAnimTime = GameRoot.m_fTimeSinceGameStart + 0.20f;

		// For each animated element, finds the current frame in its frame array and moves to the
		// next; after the last frame, or on reaching a null slot, it returns to frame 0. Example:
		// with three frames and frame 2 showing, frame 0 comes next. A current frame not in the
		// array stays unchanged.
		for (int i = 0; i < m_nRenderCount; i++)
		{
			TextElementRender ter = m_Render[i];
			if (ter == null)
			{
				continue;
			}
			if (ter.m_AnimRender == null)
			{
				continue;
			}
			for (int j = 0; j < ter.m_AnimRender.Length; j++)
			{
				if (System.Object.ReferenceEquals(ter.m_AnimRender[j], ter.m_Render))
				{
					if (j == ter.m_AnimRender.Length - 1)
					{
						ter.m_Render = ter.m_AnimRender[0];
					}
					else
					{
						ter.m_Render = ter.m_AnimRender[j + 1];
					}
					if (ter.m_Render == null)
					{
						ter.m_Render = ter.m_AnimRender[0];
					}
					break;
				}
			}
		}

		// The owner's mesh is queued even when no element changed frame.
		UIMeshBuilder.AddBuildMesh(m_pOwner);
	}

	internal override void CollectMesh()
	{
		for (int i = 0; i < m_nRenderCount; i++)
		{
			TextElementRender element = m_Render[i];
			if (element.m_Render == null)
			{
				continue;
			}
			UIMeshBuilder.UIBuildingRenderRect rr = UIMeshBuilder.AddBuildingRenderRect(this);
			rr.m_pRender = element.m_Render;
			// RGB comes from the element's color and alpha from the object's m_Color, so fading
			// the object fades every element.
			rr.m_Color = new Color32((byte)((element.m_uColor >> 16) & 0xff), (byte)((element.m_uColor >> 8) & 0xff), (byte)(element.m_uColor & 0xff), m_Color.a);
			// Element rect plus the object's left and top gives the drawn position, e.g. element
			// left 5 in an object at left 100 draws at 105.
			rr.m_rc.m_fLeft = element.m_Rect.m_fLeft + m_Rect.m_fLeft;
			rr.m_rc.m_fTop = element.m_Rect.m_fTop + m_Rect.m_fTop;
			rr.m_rc.m_fRight = element.m_Rect.m_fRight + m_Rect.m_fLeft;
			rr.m_rc.m_fBottom = element.m_Rect.m_fBottom + m_Rect.m_fTop;
		}
	}

	/// <summary>
	/// Scans the whole array, not just m_nRenderCount, and tests only elements with a callback;
	/// bounds are inclusive and the first match wins.
	/// </summary>
	private TextElementRender GetFocusText(InputManager.InputState state)
	{
		if (m_Render == null)
		{
			return null;
		}
		for (int i = 0; i < m_Render.Length; i++)
		{
			TextElementRender ter = m_Render[i];
			if (ter == null || ter.m_CallBack == null)
			{
				continue;
			}

			float fLeft = ter.m_Rect.m_fLeft + m_Rect.m_fLeft;
			float fTop = ter.m_Rect.m_fTop + m_Rect.m_fTop;
			float fRight = ter.m_Rect.m_fRight + m_Rect.m_fLeft;
			float fBottom = ter.m_Rect.m_fBottom + m_Rect.m_fTop;

			if (state.m_fX >= fLeft && state.m_fY >= fTop && state.m_fX <= fRight && state.m_fY <= fBottom)
			{
				return ter;
			}
		}

		return null;
	}

	internal override void OnMouseDown(InputManager.InputState state)
	{
		m_Forcus = GetFocusText(state);
	}

	internal override void OnMouseUP(InputManager.InputState state)
	{
		// The element callback fires only for a clickable text when press and release hit the same
		// element; focus is cleared either way.
		if (m_bClickable && m_Forcus != null)
		{
			TextElementRender ter = GetFocusText(state);

			if (System.Object.ReferenceEquals(ter, m_Forcus))
			{
				ter.m_CallBack(ter);
			}
			m_Forcus = null;
		}

		// PointInObject is true only when the text has a callback or is clickable, so plain text
		// raises no UI event.
		if (PointInObject(state.m_fX, state.m_fY))
		{
			UIManager.SetUIEvent(this, m_pCallBack);
		}
    }

	internal override void OnMouseMove(InputManager.InputState state)
	{
	}

	internal override bool PointInObject(float fX, float fY)
	{
		return ((m_pCallBack != null || m_bClickable) && m_Rect.PointInRect(fX, fY));
	}

	/// <summary>
	/// Only ORs flags in and never clears them, so calling it again keeps earlier alignment bits. A
	/// value of 0 on an axis adds nothing, leaving left or top.
	/// </summary>
	internal void SetAlign(int nAlignX, int nAlignY, bool bSingleLine)
	{
		if (nAlignX == 1)
		{
			m_uAlign |= DT_CENTER;
		}
		else if (nAlignX == 2)
		{
			m_uAlign |= DT_RIGHT;
		}
		if (nAlignY == 1)
		{
			m_uAlign |= DT_VCENTER;
		}
		else if (nAlignY == 2)
		{
			m_uAlign |= DT_BOTTOM;
		}
		if (bSingleLine == true)
		{
			m_uAlign |= DT_SINGLELINE;
		}
	}

	internal void SetDefaultColor(uint uColor)
	{
		m_uColor = uColor;
		UIMeshBuilder.AddBuildText(this);
	}

	/// <summary>
	/// Keeps the element array for reuse and queues a mesh rebuild for the owner rather than a text
	/// rebuild.
	/// </summary>
	internal void Clear()
	{
		m_strText = null;
		m_nRenderCount = 0;
		m_fRenderWidth = 0;
		m_fRenderHeight = 0;
		UIMeshBuilder.AddBuildMesh(m_pOwner);
	}

	internal void SetText(string strText)
	{
		if (strText == null || strText.Length == 0)
		{
			Clear();
		}
		else
		{
			// Unchanged text returns without queuing a rebuild.
			if (strText == m_strText)
			{
				return;
			}

			m_strText = strText;

			if ((m_Render == null) || (strText.Length > m_Render.Length))
			{
				// Capacity starts at 16 or at double the old length, then keeps doubling until it
				// fits: a 40-character text on a 16-slot array gives 32, then 64. The new array
				// replaces the old one and its elements.
				int nSize = (m_Render != null ? m_Render.Length * 2 : 16);
				while (nSize < strText.Length)
				{
					nSize *= 2;
				}
				m_Render = new TextElementRender[nSize];
			}

			UIMeshBuilder.AddBuildText(this);
		}
	}

	internal void SetRect(UIRect rect)
	{
		m_Rect = rect;
		UIMeshBuilder.AddBuildText(this);
	}

	internal void SetFontSize(uint size)
	{
		m_uFontSize = size;
		UIMeshBuilder.AddBuildText(this);
	}

	internal void SetFontScale(float scale)
	{
		m_fScale = scale;
		UIMeshBuilder.AddBuildText(this);
	}

	internal void SetFontAlpha(float fPercent)
	{
		SetAlpha(fPercent);
	}
}
