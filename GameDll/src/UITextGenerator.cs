/*
 * Lays out a UIText string as a list of positioned glyph and image render elements drawn from one
 * shared Unity font texture. ParseText resets the static parse state (cursor, scale, color, line
 * start, last space), walks the string through backslash escapes and '#' markup, and feeds
 * characters to AddText and images to AddImage or AddFrame. AddRender places each element, wraps
 * to a new line when the cursor passes the text width and grows the render array, while AdjustLine
 * applies horizontal alignment and bottom-aligns each line. GetText caches glyph metrics per
 * character and rereads them after a font texture rebuild. Initialize has to run before any parse,
 * and since all parse state is static, only one parse can be in progress at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

internal static class UITextGenerator
{
	/// <summary>
	/// Cached metrics for one character, taken from the font's CharacterInfo and held in sbyte
	/// fields, along with the texture frame they were read at.
	/// </summary>
	internal class TextRender : UIRender
	{
		internal bool m_bFlip = false;

		internal sbyte m_nLeft = 0;

		internal sbyte m_nTop = 0;

		internal sbyte m_nWidth = 0;

		internal sbyte m_nHeight = 0;

		/// <summary>
		/// When this equals m_uUpdateTextureFrame the cached UVs are current; any other value makes
		/// GetText read them again.
		/// </summary>
		internal uint m_uUpdateFrame = 0u;

		public TextRender()
		{
		}
	}

	/// <summary>
	/// Set true by GetText when a glyph reports zero width or height; nothing in this class clears
	/// it.
	/// </summary>
	internal static bool m_bForceUpdate = false;

	/// <summary>
	/// Game frame of the last rebuild of the font texture; every cached TextRender stamped with a
	/// different frame counts as stale.
	/// </summary>
	internal static uint m_uUpdateTextureFrame = 0u;

	/// <summary>
	/// Size of the shared font, used as the divisor when ParseText turns a text's own font size
	/// into a scale.
	/// </summary>
	internal static uint m_uFontSize = 0u;

	internal static UITexture m_pTexture = null;

	internal static Font m_Font = null;

	/// <summary>
	/// Glyph cache indexed directly by char code; its 65535 slots cover codes 0 to 65534, which is
	/// why GetText rejects 65535.
	/// </summary>
	private static UITextGenerator.TextRender[] m_pTextRender = new UITextGenerator.TextRender[65535];

	/// <summary>
	/// The UIText being laid out; every other parse field below describes progress through this
	/// text.
	/// </summary>
	private static UIText m_pParseText;

	/// <summary>
	/// Render index of the first element after the latest space or tab on the current line, or -1
	/// when there is none; it marks where an English word may be broken off on wrap.
	/// </summary>
	private static int m_nPrevSpace;

	/// <summary>
	/// Offset within its cell of the element at m_nPrevSpace, so a wrapped word can be moved back
	/// to the left edge.
	/// </summary>
	private static float m_nPrevSpaceX;

	private static float m_fParseX;

	private static float m_fParseY;

	private static float m_fParseScale;

	/// <summary>
	/// Tallest element height on the current line; zero means nothing has been placed since the
	/// line started.
	/// </summary>
	private static float m_fLineHeight;

	private static uint m_uParseColor;

	/// <summary>
	/// Render index of the first element on the current line, which is where AdjustLine starts.
	/// </summary>
	private static uint m_uParseLineStart;

	/// <summary>
	/// Takes the launcher font, subscribes to texture rebuilds, and wraps the font material's
	/// texture in a UITexture with the UI/UIText shader so each glyph render can name it as owner.
	/// </summary>
	internal static void Initialize()
	{
		UITextGenerator.m_Font = Launcher.m_Font;
		UITextGenerator.m_uFontSize = (uint)UITextGenerator.m_Font.fontSize;
		Font.textureRebuilt += new Action<Font>(UITextGenerator.FontTextureRebuildCallback);
		UITextGenerator.m_pTexture = new UITexture();
		UITextGenerator.m_pTexture.m_strFileName = "fonttexture";
		UITextGenerator.m_pTexture.m_CacheType = UITexture.CacheType.All;
		UITextGenerator.m_pTexture.m_bFontTexture = true;
		UITextGenerator.m_pTexture.m_Texture = (UnityEngine.Texture2D)UITextGenerator.m_Font.material.mainTexture;
		UITextGenerator.m_pTexture.m_nWidth = UITextGenerator.m_Font.material.mainTexture.width;
		UITextGenerator.m_pTexture.m_nHeight = UITextGenerator.m_Font.material.mainTexture.height;
		UITextGenerator.m_pTexture.m_Material = new Material(Shader.Find("UI/UIText"));
		UITextGenerator.m_pTexture.m_Material.SetTexture("_MainTex", UITextGenerator.m_pTexture.m_Texture);
	}

	internal static void DeInitialize()
	{
	}

	/// <summary>
	/// Unity raises textureRebuilt when a dynamic font's atlas changes and glyph UVs can move;
	/// stamping the current frame invalidates every cached glyph at once.
	/// </summary>
	private static void FontTextureRebuildCallback(Font font)
	{
		if (font == UITextGenerator.m_Font)
		{
			UITextGenerator.m_pTexture.m_nWidth = UITextGenerator.m_Font.material.mainTexture.width;
			UITextGenerator.m_pTexture.m_nHeight = UITextGenerator.m_Font.material.mainTexture.height;
			UITextGenerator.m_uUpdateTextureFrame = GameRoot.m_uGameFrame;
		}
	}

	/// <summary>
	/// Returns the cached glyph when its frame stamp is current; otherwise it reuses or creates the
	/// slot and refills it from Font.GetCharacterInfo.
	/// </summary>
	internal static UITextGenerator.TextRender GetText(char text)
	{
		UITextGenerator.TextRender result;
		if (text >= 65535)
		{
			result = null;
		}
		else if (UITextGenerator.m_pTextRender[text] != null && UITextGenerator.m_pTextRender[text].m_uUpdateFrame == UITextGenerator.m_uUpdateTextureFrame)
		{
			result = UITextGenerator.m_pTextRender[text];
		}
		else
		{
			if (UITextGenerator.m_pTextRender[text] == null)
			{
				UITextGenerator.m_pTextRender[text] = new UITextGenerator.TextRender();
			}
			UITextGenerator.TextRender textRender = UITextGenerator.m_pTextRender[text];
			textRender.m_uUpdateFrame = UITextGenerator.m_uUpdateTextureFrame;
			CharacterInfo characterInfo = default(CharacterInfo);
			UITextGenerator.m_Font.GetCharacterInfo(text, out characterInfo);
			textRender.m_pOwner = UITextGenerator.m_pTexture;
			// The UV top takes yMax and the bottom takes yMin, because Unity UV coordinates grow
			// upward.
			textRender.m_rcUV.m_fLeft = characterInfo.uv.xMin;
			textRender.m_rcUV.m_fTop = characterInfo.uv.yMax;
			textRender.m_rcUV.m_fRight = characterInfo.uv.xMax;
			textRender.m_rcUV.m_fBottom = characterInfo.uv.yMin;
			textRender.m_bFlip = characterInfo.flipped;
			textRender.m_nLeft = (sbyte)characterInfo.vert.xMin;
			// The vertical values are negated so that top plus height gives a bottom that grows
			// downward, matching the layout, where m_fRenderHeight is the largest bottom.
			textRender.m_nTop = (sbyte)(-characterInfo.vert.yMin);
			textRender.m_nWidth = (sbyte)characterInfo.vert.width;
			textRender.m_nHeight = (sbyte)(-characterInfo.vert.height);
			if (textRender.m_nWidth == 0 || textRender.m_nHeight == 0)
			{
				UITextGenerator.m_bForceUpdate = true;
			}
			result = textRender;
		}
		return result;
	}

	/// <summary>
	/// Aligns the line that runs from m_uParseLineStart to the last element. Bit 64 of m_uAlign
	/// centres it and bit 16 right-aligns it; for example a width of 200 and a line width of 150
	/// give a centred shift of 25. Each element also drops by the line height minus its own height,
	/// so a 16-high glyph on a 24-high line moves down 8 and everything shares one bottom edge.
	/// </summary>
	internal static void AdjustLine()
	{
		// A line height of zero means nothing has been placed on the current line, so there is
		// nothing to align.
		if (UITextGenerator.m_pParseText.m_nRenderCount != 0 && UITextGenerator.m_fLineHeight != 0f)
		{
			float shiftX = 0f;
			float lineWidth = UITextGenerator.m_pParseText.m_Render[UITextGenerator.m_pParseText.m_nRenderCount - 1].m_Rect.m_fRight - UITextGenerator.m_pParseText.m_Render[(int)((UIntPtr)UITextGenerator.m_uParseLineStart)].m_Rect.m_fLeft;
			if ((UITextGenerator.m_pParseText.m_uAlign & 64u) != 0u)
			{
				shiftX = (UITextGenerator.m_pParseText.m_fWidth - lineWidth) / 2f;
			}
			else if ((UITextGenerator.m_pParseText.m_uAlign & 16u) != 0u)
			{
				shiftX = UITextGenerator.m_pParseText.m_fWidth - lineWidth;
			}
			// m_fRenderWidth ends up as the widest line measured.
			if (UITextGenerator.m_pParseText.m_fRenderWidth < lineWidth)
			{
				UITextGenerator.m_pParseText.m_fRenderWidth = lineWidth;
			}
			// Walks up to m_nRenderCount only; the null check skips empty slots.
			for (uint renderIdx = UITextGenerator.m_uParseLineStart; renderIdx < (uint)UITextGenerator.m_pParseText.m_nRenderCount; renderIdx += 1u)
			{
				UIText.TextElementRender textElementRender = UITextGenerator.m_pParseText.m_Render[(int)((UIntPtr)renderIdx)];
				if (textElementRender != null)
				{
					textElementRender.m_Rect.m_fLeft += shiftX;
					textElementRender.m_Rect.m_fRight += shiftX;
					float dropY = UITextGenerator.m_fLineHeight - textElementRender.m_fHeight;
					textElementRender.m_Rect.m_fTop += dropY;
					textElementRender.m_Rect.m_fBottom += dropY;
				}
			}
		}
	}

	/// <summary>
	/// Appends one element at the cursor and returns it, or returns null when it overflows and bit
	/// 256 of m_uAlign forbids wrapping. On overflow the cursor moves below the lowest bottom so
	/// far plus the line spacing. For English text the partial word that begins at m_nPrevSpace is
	/// carried onto the new line, and the cursor continues after it.
	/// </summary>
	private static UIText.TextElementRender AddRender(UIRender uiRender, float fHeight, float fLeft, float fTop, float fRight, float fBottom)
	{
		if (UITextGenerator.m_fParseX + fRight > UITextGenerator.m_pParseText.m_fWidth)
		{
			if ((UITextGenerator.m_pParseText.m_uAlign & 256u) != 0u)
			{
				return null;
			}
			float fParseY = UITextGenerator.m_fParseY;
			UITextGenerator.m_fParseX = 0f;
			UITextGenerator.m_fParseY = UITextGenerator.m_pParseText.m_fRenderHeight + UITextGenerator.m_pParseText.m_fLineSpace;
			int nRenderCount = UITextGenerator.m_pParseText.m_nRenderCount;
			// Temporarily cutting m_nRenderCount back to the last space makes AdjustLine measure
			// and align only the words before it; the count is restored right afterwards.
			if (RoleInfo.m_language == "EN" && UITextGenerator.m_nPrevSpace > (int)UITextGenerator.m_uParseLineStart && UITextGenerator.m_nPrevSpace < nRenderCount)
			{
				UITextGenerator.m_pParseText.m_nRenderCount = UITextGenerator.m_nPrevSpace;
			}
			UITextGenerator.AdjustLine();
			UITextGenerator.m_pParseText.m_nRenderCount = nRenderCount;
			UITextGenerator.m_fLineHeight = 0f;
			if (RoleInfo.m_language == "EN")
			{
				if (UITextGenerator.m_nPrevSpace >= 0 && UITextGenerator.m_nPrevSpace < UITextGenerator.m_pParseText.m_nRenderCount)
				{
					UITextGenerator.m_uParseLineStart = (uint)UITextGenerator.m_nPrevSpace;
					float shiftX = 0f;
					if (UITextGenerator.m_nPrevSpace > 0)
					{
						// The carried word is shifted left by its first element's position minus
						// that element's own left offset, which puts it at the start of the line;
						// the shift in Y moves it down by the same distance the cursor moved.
						shiftX = UITextGenerator.m_pParseText.m_Render[UITextGenerator.m_nPrevSpace].m_Rect.m_fLeft - UITextGenerator.m_nPrevSpaceX;
					}
					float shiftY = UITextGenerator.m_fParseY - fParseY;
					for (int i = UITextGenerator.m_nPrevSpace; i < UITextGenerator.m_pParseText.m_nRenderCount; i++)
					{
						UIText.TextElementRender textElementRender = UITextGenerator.m_pParseText.m_Render[i];
						textElementRender.m_Rect.m_fLeft -= shiftX;
						textElementRender.m_Rect.m_fRight -= shiftX;
						textElementRender.m_Rect.m_fTop += shiftY;
						textElementRender.m_Rect.m_fBottom += shiftY;
						UITextGenerator.m_fParseX = textElementRender.m_Rect.m_fRight + UITextGenerator.m_pParseText.m_fTextSpace;
					}
				}
				UITextGenerator.m_nPrevSpace = -1;
			}
		}
		// When the array is full it is doubled and the old entries are copied, so m_nRenderCount
		// is always a valid index below.
		if (UITextGenerator.m_pParseText.m_nRenderCount >= (long)((ulong)UITextGenerator.m_pParseText.m_Render.LongLength))
		{
			UIText.TextElementRender[] grownRender = new UIText.TextElementRender[UITextGenerator.m_pParseText.m_Render.Length * 2];
			for (int j = 0; j < UITextGenerator.m_pParseText.m_Render.Length; j++)
			{
				grownRender[j] = UITextGenerator.m_pParseText.m_Render[j];
			}
			UITextGenerator.m_pParseText.m_Render = grownRender;
		}
		// Elements left from earlier parses are reused, and a new one is created only for an empty
		// slot.
		if (UITextGenerator.m_pParseText.m_Render[UITextGenerator.m_pParseText.m_nRenderCount] == null)
		{
			UITextGenerator.m_pParseText.m_Render[UITextGenerator.m_pParseText.m_nRenderCount] = new UIText.TextElementRender();
		}
		if (UITextGenerator.m_fParseX == 0f)
		{
			UITextGenerator.m_uParseLineStart = (uint)UITextGenerator.m_pParseText.m_nRenderCount;
		}
		// AddText records m_nPrevSpace as the next render index, so the first element after a
		// space arrives here and its left offset is saved for a later wrap.
		if (UITextGenerator.m_nPrevSpace == UITextGenerator.m_pParseText.m_nRenderCount)
		{
			UITextGenerator.m_nPrevSpaceX = fLeft;
		}
		UIText.TextElementRender[] render = UITextGenerator.m_pParseText.m_Render;
		UIText pParseText = UITextGenerator.m_pParseText;
		int renderIdx;
		pParseText.m_nRenderCount = (renderIdx = pParseText.m_nRenderCount) + 1;
		UIText.TextElementRender textElementRender2 = render[renderIdx];
		textElementRender2.m_fHeight = fHeight;
		textElementRender2.m_Render = uiRender;
		textElementRender2.m_uColor = UITextGenerator.m_uParseColor;
		// The rectangle is the cursor plus the given offsets, and the cursor then moves past the
		// right edge plus the text spacing. Example: cursor 10, fLeft 1, fRight 9 and spacing 2
		// give a rectangle from 11 to 19 and a next cursor of 21.
		textElementRender2.m_Rect.m_fLeft = UITextGenerator.m_fParseX + fLeft;
		textElementRender2.m_Rect.m_fTop = UITextGenerator.m_fParseY + fTop;
		textElementRender2.m_Rect.m_fRight = UITextGenerator.m_fParseX + fRight;
		textElementRender2.m_Rect.m_fBottom = UITextGenerator.m_fParseY + fBottom;
		UITextGenerator.m_fParseX = textElementRender2.m_Rect.m_fRight + UITextGenerator.m_pParseText.m_fTextSpace;
		if (UITextGenerator.m_pParseText.m_fRenderHeight < textElementRender2.m_Rect.m_fBottom)
		{
			UITextGenerator.m_pParseText.m_fRenderHeight = textElementRender2.m_Rect.m_fBottom;
		}
		if (UITextGenerator.m_fLineHeight < fHeight)
		{
			UITextGenerator.m_fLineHeight = fHeight;
		}
		// This clears frames left on a reused element; AddFrame sets them again after the call
		// when it needs them.
		textElementRender2.m_AnimRender = null;
		return textElementRender2;
	}

	/// <summary>
	/// Handles one character and returns false only for a newline when bit 256 (no wrapping) is
	/// set, which makes ParseText stop. Spaces and tabs only move the cursor and add no element.
	/// </summary>
	private static bool AddText(char text)
	{
		bool result;
		if (text == '\n')
		{
			UITextGenerator.m_nPrevSpace = -1;
			if ((UITextGenerator.m_pParseText.m_uAlign & 256u) == 0u)
			{
				// A line that holds content starts the next line under its lowest bottom, while an
				// empty line just advances by the text's font size.
				if (UITextGenerator.m_fParseX > 0f)
				{
					UITextGenerator.m_fParseX = 0f;
					UITextGenerator.m_fParseY = UITextGenerator.m_pParseText.m_fRenderHeight + UITextGenerator.m_pParseText.m_fLineSpace;
				}
				else
				{
					UITextGenerator.m_fParseY += UITextGenerator.m_pParseText.m_uFontSize;
				}
				UITextGenerator.AdjustLine();
				UITextGenerator.m_fLineHeight = 0f;
				UITextGenerator.m_uParseLineStart = (uint)UITextGenerator.m_pParseText.m_nRenderCount;
				result = true;
			}
			else
			{
				result = false;
			}
		}
		else if (text == '\t')
		{
			if (UITextGenerator.m_fParseX < UITextGenerator.m_pParseText.m_fWidth)
			{
				// English spacing is narrower: with a font size of 20 a tab adds 10 and a space
				// adds 5, plus text spacing, where other languages add 40 and 20.
				if (RoleInfo.m_language == "EN")
				{
					UITextGenerator.m_fParseX += UITextGenerator.m_pParseText.m_uFontSize / 2f + UITextGenerator.m_pParseText.m_fTextSpace;
				}
				else
				{
					UITextGenerator.m_fParseX += UITextGenerator.m_pParseText.m_uFontSize * 2f + UITextGenerator.m_pParseText.m_fTextSpace;
				}
			}
			// The next element will be the first of a word, so its index becomes the wrap point
			// for AddRender.
			UITextGenerator.m_nPrevSpace = UITextGenerator.m_pParseText.m_nRenderCount;
			result = true;
		}
		else if (text == ' ')
		{
			if (UITextGenerator.m_fParseX < UITextGenerator.m_pParseText.m_fWidth)
			{
				if (RoleInfo.m_language == "EN")
				{
					UITextGenerator.m_fParseX += UITextGenerator.m_pParseText.m_uFontSize / 4f + UITextGenerator.m_pParseText.m_fTextSpace;
				}
				else
				{
					UITextGenerator.m_fParseX += UITextGenerator.m_pParseText.m_uFontSize + UITextGenerator.m_pParseText.m_fTextSpace;
				}
			}
			UITextGenerator.m_nPrevSpace = UITextGenerator.m_pParseText.m_nRenderCount;
			result = true;
		}
		else
		{
			UITextGenerator.TextRender glyph = UITextGenerator.GetText(text);
			float left;
			float top;
			float right;
			float bottom;
			if (glyph != null)
			{
				// Glyph offsets are scaled by the current scale, and a rotated text swaps width
				// and height. A null glyph, which only happens for code 65535, gets an empty
				// square one font size wide.
				left = glyph.m_nLeft * UITextGenerator.m_fParseScale;
				top = glyph.m_nTop * UITextGenerator.m_fParseScale;
				right = left + glyph.m_nWidth * UITextGenerator.m_fParseScale;
				bottom = top + glyph.m_nHeight * UITextGenerator.m_fParseScale;
				if (UITextGenerator.m_pParseText.m_nRotate != 0)
				{
					right = left + glyph.m_nHeight * UITextGenerator.m_fParseScale;
					bottom = top + glyph.m_nWidth * UITextGenerator.m_fParseScale;
				}
			}
			else
			{
				left = 0f;
				top = 0f;
				right = UITextGenerator.m_pParseText.m_uFontSize * UITextGenerator.m_fParseScale;
				bottom = UITextGenerator.m_pParseText.m_uFontSize * UITextGenerator.m_fParseScale;
			}
			// The line height passed equals the text's own size times its scale: a shared font of
			// 32, a text size of 16 and fScale 1 give a scale of 0.5 and a height of 16.
			UITextGenerator.AddRender(glyph, UITextGenerator.m_fParseScale * UITextGenerator.m_uFontSize, left, top, right, bottom);
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds an image element found by its render config name, but only when its texture uses
	/// CacheType.All; otherwise it returns null. The size is the UV extent times 1024 times the
	/// scale, so a UV width of 0.05 at scale 1 becomes 51.2.
	/// </summary>
	private static UIText.TextElementRender AddImage(string strName)
	{
		UIText.TextElementRender result;
		if (strName == null || strName.Length == 0)
		{
			result = null;
		}
		else
		{
			UIRender renderConfig = UIManager.GetRenderConfig(strName);
			if (renderConfig == null || renderConfig.m_pOwner.m_CacheType != UITexture.CacheType.All)
			{
				result = null;
			}
			else
			{
				float uvScale = UITextGenerator.m_fParseScale * 1024f;
				float height = renderConfig.m_rcUV.GetHeight() * uvScale;
				UIText.TextElementRender textElementRender = UITextGenerator.AddRender(renderConfig, height, 0f, 0f, renderConfig.m_rcUV.GetWidth() * uvScale, height);
				if (textElementRender != null)
				{
					// Images get opaque white in place of the current markup color.
					textElementRender.m_uColor = uint.MaxValue;
				}
				result = textElementRender;
			}
		}
		return result;
	}

	/// <summary>
	/// Places the first name as an image, then gathers every listed name that resolves to a
	/// CacheType.All texture, the first included. With two or more frames the element animates, and
	/// the next animation time set 0.2 seconds ahead makes ParseText register the text for updates.
	/// </summary>
	private static void AddFrame(string[] str)
	{
		UIText.TextElementRender textElementRender = UITextGenerator.AddImage(str[0]);
		if (textElementRender != null && str.Length > 1)
		{
			List<UIRender> list = new List<UIRender>();
			int frameIdx = 0;
			while (frameIdx < str.Length)
			{
				UIRender renderConfig = UIManager.GetRenderConfig(str[frameIdx]);
				if (renderConfig != null)
				{
					if (renderConfig.m_pOwner.m_CacheType == UITexture.CacheType.All)
					{
						list.Add(renderConfig);
					}
				}
				frameIdx++;
			}
			if (list.Count > 1)
			{
				textElementRender.m_AnimRender = list.ToArray();
				UITextGenerator.m_pParseText.m_fNextAnimTime = GameRoot.m_fTimeSinceGameStart + 0.2f;
			}
		}
	}

	/// <summary>
	/// Splits a comma-separated list of frame names and passes them to the array overload.
	/// </summary>
	private static void AddFrame(string strName)
	{
		if (strName != null && strName.Length != 0)
		{
			string[] frameNames = strName.Split(new char[]
			{
				','
			});
			if (frameNames != null)
			{
				if (frameNames.Length != 0)
				{
					UITextGenerator.AddFrame(frameNames);
				}
			}
		}
	}

	/// <summary>
	/// Looks from nIndex+1 for '#' followed by szMarker, returns the text from nIndex up to that
	/// '#' and moves nIndex past the pair. For "#pabc#P" with nIndex 2 it returns "abc" and sets
	/// nIndex to 7. When no closing pair is found, or the content is empty, it returns null and
	/// leaves nIndex alone.
	/// </summary>
	private static string GetMarker(string strText, ref int nIndex, char szMarker)
	{
		int start = nIndex;
		string result;
		for (int i = nIndex + 1; i < strText.Length - 1; i++)
		{
			if (strText[i] == '#' && strText[i + 1] == szMarker)
			{
				nIndex = i + 2;
				result = strText.Substring(start, i - start);
				return result;
			}
		}
		result = null;
		return result;
	}

	/// <summary>
	/// Rebuilds every render element of pText from its string, then applies vertical alignment,
	/// aligns the last line, registers or deregisters animation updates, and calls the parse
	/// callback. An empty or null string just clears the text.
	/// </summary>
	internal static void ParseText(UIText pText)
	{
		if (pText.m_strText == null || pText.m_strText.Length == 0)
		{
			pText.Clear();
		}
		else
		{
			// baseScale maps the text's size onto the shared font; a size of 24 on a 32-pixel font
			// with fScale 1 gives 0.75.
			float baseScale = (float)pText.m_uFontSize / UITextGenerator.m_uFontSize * pText.m_fScale;
			UITextGenerator.m_pParseText = pText;
			UITextGenerator.m_fParseX = 0f;
			UITextGenerator.m_fParseY = 0f;
			UITextGenerator.m_fLineHeight = 0f;
			UITextGenerator.m_uParseColor = pText.m_uColor;
			UITextGenerator.m_uParseLineStart = 0u;
			UITextGenerator.m_fParseScale = baseScale;
			UITextGenerator.m_nPrevSpace = -1;
			pText.m_nRenderCount = 0;
			pText.m_fRenderWidth = 0f;
			pText.m_fRenderHeight = 0f;
			pText.m_fNextAnimTime = 0f;
			int i = 0;
			string strText = UITextGenerator.m_pParseText.m_strText;
			while (i < strText.Length)
			{
				char c = strText[i++];
				// A literal backslash followed by n, r or t becomes that control character; any
				// other backslash is kept and the next character is read normally.
				if (c == '\\')
				{
					if (i < strText.Length)
					{
						char c2 = strText[i];
						switch (c2)
						{
						case 'n':
							c = '\n';
							i++;
							break;
						case 'r':
							c = '\r';
							i++;
							break;
						case 't':
							c = '\t';
							i++;
							break;
						}
					}
				}
				// A '#' that is the last character, or any '#' when m_bConvertShape is off, is
				// drawn as ordinary text.
				if (c != '#' || i >= strText.Length || !pText.m_bConvertShape)
				{
					if (!UITextGenerator.AddText(c))
					{
						break;
					}
				}
				else
				{
					// Markup codes: A or C restore the base color, S restores the base scale, a
					// and c read 8 or 6 hex digits of color, and the code pairs f/F, h/H and p/P
					// enclose an argument.
					c = strText[i++];
					switch (c)
					{
					case 'A':
					case 'C':
						UITextGenerator.m_uParseColor = pText.m_uColor;
						continue;
					case 'S':
						UITextGenerator.m_fParseScale = baseScale;
						continue;
					case 'a':
					{
						if (i < strText.Length - 8)
						{
							string s = strText.Substring(i, 8);
							// TryParse leaves 0 on failure, so bad hex gives a transparent black
							// color; when too few characters follow, the digits are drawn as text.
							uint.TryParse(s, NumberStyles.HexNumber, null, out UITextGenerator.m_uParseColor);
							i += 8;
						}
						continue;
					}
					case 'c':
					{
						if (i < strText.Length - 6)
						{
							string s2 = strText.Substring(i, 6);
							uint.TryParse(s2, NumberStyles.HexNumber, null, out UITextGenerator.m_uParseColor);
							// A six-digit color keeps the alpha byte of the text's base color.
							UITextGenerator.m_uParseColor |= (4278190080u & pText.m_uColor);
							i += 6;
						}
						continue;
					}
					case 'f':
					{
						string strName = UITextGenerator.GetMarker(strText, ref i, 'F');
						UITextGenerator.AddFrame(strName);
						continue;
					}
					case 'h':
					{
						string marker = UITextGenerator.GetMarker(strText, ref i, 'H');
						if (marker != null)
						{
							int commaIdx = marker.IndexOf(',');
							// The label before the comma is drawn as text, and each element it
							// produced gets the parameter after the comma and the click callback;
							// a missing or leading comma drops the whole marker.
							if (commaIdx > 0)
							{
								string label = marker.Substring(0, commaIdx);
								string strParmeter = marker.Substring(commaIdx + 1);
								int nRenderCount = UITextGenerator.m_pParseText.m_nRenderCount;
								for (int j = 0; j < label.Length; j++)
								{
									UITextGenerator.AddText(label[j]);
								}
								for (int k = nRenderCount; k < UITextGenerator.m_pParseText.m_nRenderCount; k++)
								{
									UITextGenerator.m_pParseText.m_Render[k].m_strParmeter = strParmeter;
									UITextGenerator.m_pParseText.m_Render[k].m_CallBack = new UIText.TextElementCallBackDelegate(UITextGenerator.OnClickTextURL);
								}
							}
						}
						continue;
					}
					case 'i':
						continue;
					case 'p':
					{
						string strName2 = UITextGenerator.GetMarker(strText, ref i, 'P');
						UITextGenerator.AddImage(strName2);
						continue;
					}
					case 'r':
					{
						if (RoleInfo.m_strName != null)
						{
							// The role name is drawn in its quality color with the text's alpha,
							// and afterwards the base color returns, not any earlier markup color.
							UITextGenerator.m_uParseColor = (GameCommon.GetColor(RoleInfo.m_uQuality) & 16777215u);
							UITextGenerator.m_uParseColor |= (4278190080u & pText.m_uColor);
							for (int l = 0; l < RoleInfo.m_strName.Length; l++)
							{
								UITextGenerator.AddText(RoleInfo.m_strName[l]);
							}
							UITextGenerator.m_uParseColor = pText.m_uColor;
						}
						continue;
					}
					case 's':
					{
						if (i < strText.Length - 5)
						{
							string s3 = strText.Substring(i, 5);
							// Five characters give a multiplier of the base scale, so "#s1.500"
							// gives 1.5 times baseScale; zero or unparsable text resets it to
							// baseScale.
							float.TryParse(s3, NumberStyles.Float, CultureInfo.InvariantCulture, out UITextGenerator.m_fParseScale);
							i += 5;
							if (UITextGenerator.m_fParseScale == 0.0)
							{
								UITextGenerator.m_fParseScale = baseScale;
							}
							else
							{
								UITextGenerator.m_fParseScale *= baseScale;
							}
						}
						continue;
					}
					}
					// One or two digits pick a face animation, so "#12" gives index 12, and its
					// image list is added as animated frames.
					if (c >= '0' && c <= '9')
					{
						int faceIdx = c - '0';
						if (i < strText.Length)
						{
							char c2 = strText[i];
							if (c2 >= '0' && c2 <= '9')
							{
								i++;
								faceIdx = faceIdx * 10 + (c2 - '0');
							}
						}
						FaceAnim.Config anim = FaceAnim.GetAnim((uint)faceIdx);
						if (anim != null)
						{
							UITextGenerator.AddFrame(anim.m_strImage);
						}
					}
					else if (!UITextGenerator.AddText('#'))
					{
						i = strText.Length;
					}
					else if (!UITextGenerator.AddText(c))
					{
						i = strText.Length;
					}
				}
			}
			float fHeight = pText.m_fHeight;
			float offsetY = 0f;
			// Bit 128 of m_uAlign centres the block vertically and bit 2 puts it at the bottom; a
			// height of 100 and a render height of 40 give a centred offset of 30.
			if ((pText.m_uAlign & 128u) != 0u)
			{
				offsetY = (fHeight - pText.m_fRenderHeight) / 2f;
			}
			else if ((pText.m_uAlign & 2u) != 0u)
			{
				offsetY = fHeight - pText.m_fRenderHeight;
			}
			if (offsetY != 0f)
			{
				for (int m = 0; m < pText.m_nRenderCount; m++)
				{
					UIText.TextElementRender textElementRender = pText.m_Render[m];
					textElementRender.m_Rect.m_fTop += offsetY;
					textElementRender.m_Rect.m_fBottom += offsetY;
				}
			}
			// The last line never met a newline or a wrap, so it is aligned here.
			UITextGenerator.AdjustLine();
			// Only texts that set a next animation time through AddFrame stay registered for
			// per-frame updates.
			if (pText.m_fNextAnimTime > 0f)
			{
				UIManager.RegisterUpdate(pText);
			}
			else
			{
				UIManager.DeregisterUpdate(pText);
			}
			if (pText.m_pParseCallBack != null)
			{
				pText.m_pParseCallBack(pText);
			}
		}
	}

	/// <summary>
	/// Logs the element's parameter and hands it to the platform layer under the "OpenURL" call
	/// name.
	/// </summary>
	private static void OnClickTextURL(UIText.TextElementRender sender)
	{
		UnityEngine.Debug.Log(sender.m_strParmeter);
		PlatformCaller.CallPlatform("OpenURL", sender.m_strParmeter);
	}
}
