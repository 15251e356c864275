/*
 * Lays out the nodes of a stage and chapter map on a UIPanel by creating or reusing pooled objects
 * in a UIObjectCollection. Buttons, images, texts and effect objects are looked up by a type
 * prefix plus a running counter that each caller passes by ref, and every successful Add call
 * claims the next slot and advances that counter. After a full rebuild, HideUnused takes the final
 * counters and removes the slots left over from an earlier, larger layout. Every depth is measured
 * from the panel's depth minus m_fNodeDepth, with per-type offsets that layer texts, name plates
 * and 3D effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class FubenNode
{
	/// <summary>
	/// Subtracted from uiPanel.m_fDepth for every object placed here, so all map nodes share one
	/// base depth. The same 400 is also added to text widths further down, where it pairs with an x
	/// shift of 200.
	/// </summary>
	private const float m_fNodeDepth = 400f;

	/// <summary>
	/// Returns null without touching nIndex for any type other than Button, Image or Text, so only
	/// those three can be made here. Callers cast the result straight to the concrete type.
	/// </summary>
	internal static UIObject AddObject(UIObject.UIObjectType eType, UIPanel uiPanel, UIObjectCollection collection, ref int nIndex, float fAddDepth = 0f)
	{
		string nObjName;
		if (eType == UIObject.UIObjectType.Button)
		{
			nObjName = "button" + nIndex;
		}
		else if (eType == UIObject.UIObjectType.Image)
		{
			nObjName = "image" + nIndex;
			// Each image sits 0.1 further down than the one before it, so images in one build get
			// distinct depths. With panel depth 1000 and nIndex 5, the value passed on is 1000 -
			// 400 - 0.5 = 599.5.
			fAddDepth -= nIndex * 0.1f;
		}
		else
		{
			if (eType != UIObject.UIObjectType.Text)
			{
				return null;
			}
			nObjName = "text" + nIndex;
			// Texts take a fixed 200 offset on top of the caller's fAddDepth, which separates them
			// from images. With panel depth 1000 and fAddDepth 0, the value passed on is 400.
			fAddDepth -= 200f;
		}
		float fDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth + fAddDepth);
		// The lookup uses the generated name and the type, so a slot left from a previous build is
		// reused. Only its depth is refreshed here; the Add methods set the rect, render and text
		// afterwards.
		UIObject uIObject = collection.GetObject(nObjName, eType);
		if (uIObject == null)
		{
			uIObject = collection.AddObject(eType, nObjName, uiPanel, fDepth);
		}
		else
		{
			uIObject.m_fDepth = fDepth;
		}
		// Mask and shadow are reset on every call, because a reused object would otherwise keep
		// what an earlier layout gave it. Callers such as AddStageNameStar override them
		// afterwards where needed.
		if (eType == UIObject.UIObjectType.Image)
		{
			UIImage image = (UIImage)uIObject;
			image.m_uMask = 0u;
		}
		else if (eType == UIObject.UIObjectType.Text)
		{
			UIText text = (UIText)uIObject;
			text.m_fShadow = 2f;
		}
		// The counter advances only once an object exists, so the next call on the same counter
		// gets a fresh name.
		nIndex++;
		return uIObject;
	}

	/// <summary>
	/// Returns null before claiming a slot when the texture has no render config, which leaves
	/// nButtonIndex unchanged.
	/// </summary>
	internal static UIButton AddButton(Vector2 vPos, string strTex, float fScale, UIPanel uiPanel, UIObjectCollection collection, ref int nIndex)
	{
		UIRender renderConfig = UIManager.GetRenderConfig(strTex);
		if (renderConfig == null)
		{
			return null;
		}
		UIButton button = (UIButton)FubenNode.AddObject(UIObject.UIObjectType.Button, uiPanel, collection, ref nIndex, 0f);
		button.InitRenderRect(vPos, renderConfig, fScale);
		// All three entries of m_pRender get the same config, so the button shows one texture
		// whichever entry is drawn.
		button.m_pRender[0] = (button.m_pRender[1] = (button.m_pRender[2] = renderConfig));
		return button;
	}

	internal static UIImage AddImage(Vector2 vPos, string strTex, UIPanel uiPanel, UIObjectCollection collection, float fScale, ref int nIndex)
	{
		UIRender renderConfig = UIManager.GetRenderConfig(strTex);
		if (renderConfig == null)
		{
			return null;
		}
		UIImage image = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nIndex, 0f);
		image.InitRenderRect(vPos, renderConfig, fScale);
		image.m_Render = renderConfig;
		return image;
	}

	/// <summary>
	/// Returns without claiming an image slot when the texture has no config.
	/// </summary>
	internal static void AddLine(Vector2 vFrom, Vector2 vTarget, UIPanel uiPanel, UIObjectCollection collection, string strTex, ref int nIndex)
	{
		UIRender renderConfig = UIManager.GetRenderConfig(strTex);
		if (renderConfig == null)
		{
			return;
		}
		float uVWidth = renderConfig.GetUVWidth();
		float uVHeight = renderConfig.GetUVHeight();
		float angle = UIMatrix.CalcRotateTo(vFrom, vTarget);
		// The x scale is the distance divided by the texture width, so a 200-unit gap drawn with a
		// 20-wide texture gives a scale of 10. The y scale stays 1 and the image is anchored at
		// vFrom.
		float f = Vector2.Distance(vFrom, vTarget) / uVWidth;
		UIImage lineImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nIndex, 0f);
		lineImage.InitRenderRect(vFrom, renderConfig, 1f);
		lineImage.SetMatrix(angle, f, 1f, 0f, 0f, 0f, 0f);
		lineImage.m_Render = renderConfig;
	}

	/// <summary>
	/// A null array or a missing texture returns before any slot is claimed. Otherwise one image
	/// goes at each point in array order, taking consecutive image indices.
	/// </summary>
	internal static void AddPoint(Vector2[] point, UIPanel uiPanel, UIObjectCollection collection, string strPointName, ref int nIndex)
	{
		if (point == null)
		{
			return;
		}
		UIRender renderConfig = UIManager.GetRenderConfig(strPointName);
		if (renderConfig == null)
		{
			return;
		}
		for (int i = 0; i < point.Length; i++)
		{
			UIImage pointImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nIndex, 0f);
			pointImage.InitRenderRect(point[i], renderConfig, 1f);
			pointImage.m_Render = renderConfig;
		}
	}

	/// <summary>
	/// Shares the "object3d" counter with AddBoxEfc, the stage overload and AddZhuanjiName. Within
	/// one build they all draw names from that one counter, because two separate counters would
	/// hand out the same name twice.
	/// </summary>
	internal static void AddArrow(Duplicate.Chapter chapter, UIRect rc, UIPanel uiPanel, UIObjectCollection collection, ref int nObject3DIndex)
	{
		UIObject3D uIObject3D = (UIObject3D)collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
		if (uIObject3D == null)
		{
			uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		}
		// Depth is set again even on a freshly created object, so a reused object moves to the
		// same layer, 350 below the node base.
		uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		uIObject3D.m_fObjectScale = 1f;
		uIObject3D.m_nAlignX = 1;
		uIObject3D.m_nAlignY = 2;
		uIObject3D.m_bVisibleGuide = false;
		uIObject3D.m_bUnderUI = false;
		// The second argument is rc.m_fTop minus rc's height, so with top 300 and height 40 the
		// effect rect gets 260, with rc's full width and height.
		uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - rc.GetHeight(), rc.GetWidth(), rc.GetHeight());
		uIObject3D.InitPosition();
		uIObject3D.LoadUIEffect(163u, 0f);
		uIObject3D.m_nClickType = 0;
		nObject3DIndex++;
	}

	/// <summary>
	/// Unlike the arrows, this effect is clickable (m_nClickType 1), carries data in m_UserData and
	/// is returned to the caller. Its render instance is scaled to 0.7 on every axis after loading.
	/// </summary>
	internal static UIObject3D AddBoxEfc(UIRect rc, UIPanel uiPanel, UIObjectCollection collection, ref int nObject3DIndex, object data)
	{
		UIObject3D uIObject3D = (UIObject3D)collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
		if (uIObject3D == null)
		{
			uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		}
		uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		uIObject3D.m_nAlignX = 1;
		uIObject3D.m_nAlignY = 1;
		uIObject3D.m_bVisibleGuide = false;
		uIObject3D.m_nClickType = 1;
		uIObject3D.m_bUnderUI = false;
		uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - rc.GetHeight(), rc.GetWidth(), rc.GetHeight());
		uIObject3D.InitPosition();
		uIObject3D.LoadUIEffect(190u, 0f);
		uIObject3D.m_RenderInstance.SetScale(new Vector3(0.7f, 0.7f, 0.7f));
		uIObject3D.m_UserData = data;
		nObject3DIndex++;
		return uIObject3D;
	}

	/// <summary>
	/// Picks the effect by chapter and stage kind. bTarget always gives 165; otherwise a
	/// ChapterTiaozhan chapter or any non-Normal stage gives 134, and a Normal stage in another
	/// chapter gives 133. The first two cases lower the rect by half its height plus 5, the last by
	/// half plus 3, so top 300 and height 40 give 275 or 277.
	/// </summary>
	internal static void AddArrow(Duplicate.Stage stage, UIRect rc, UIPanel uiPanel, UIObjectCollection collection, ref int nObject3DIndex, bool bTarget = false)
	{
		UIObject3D uIObject3D = (UIObject3D)collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
		if (uIObject3D == null)
		{
			uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		}
		uIObject3D.m_fObjectScale = 1f;
		uIObject3D.m_nAlignX = 1;
		uIObject3D.m_nAlignY = 2;
		uIObject3D.m_bVisibleGuide = false;
		uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 350f));
		uIObject3D.m_nClickType = 0;
		if (stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
		{
			int effectId;
			if (bTarget)
			{
				effectId = 165;
			}
			else
			{
				effectId = 134;
			}
			float width = rc.GetWidth();
			float height = rc.GetHeight();
			uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height / 2f - 5f, width, height);
			uIObject3D.InitPosition();
			uIObject3D.LoadUIEffect((uint)effectId, 0f);
		}
		else if (stage.m_StageType != Duplicate.Stage.StageType.Normal)
		{
			int effectId;
			if (bTarget)
			{
				effectId = 165;
			}
			else
			{
				effectId = 134;
			}
			float width = rc.GetWidth();
			float height = rc.GetHeight();
			uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height / 2f - 5f, width, height);
			uIObject3D.InitPosition();
			uIObject3D.LoadUIEffect((uint)effectId, 0f);
		}
		else
		{
			int effectId;
			if (bTarget)
			{
				effectId = 165;
			}
			else
			{
				effectId = 133;
			}
			float width = rc.GetWidth();
			float height = rc.GetHeight();
			uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height / 2f - 3f, width, height);
			uIObject3D.InitPosition();
			uIObject3D.LoadUIEffect((uint)effectId, 0f);
		}
		// The effect is passed to the FubenStage window only when loading produced a render
		// instance and that window exists. Targets go to EffectTargte and every other arrow goes
		// to EffectSelect.
		if (uIObject3D.m_RenderInstance != null && global::IGameUI<FubenStage>.Instance(false) != null)
		{
			if (bTarget)
			{
				global::IGameUI<FubenStage>.Instance(false).EffectTargte(uIObject3D);
			}
			else
			{
				global::IGameUI<FubenStage>.Instance(false).EffectSelect(uIObject3D);
			}
		}
		nObject3DIndex++;
	}

	/// <summary>
	/// Any stage type other than Leader or Boss falls back to str1, the same string as Normal.
	/// </summary>
	private static string GetStageTypeString(Duplicate.Stage.StageType eType, string str1, string str2, string str3)
	{
		switch (eType)
		{
		case Duplicate.Stage.StageType.Normal:
			return str1;
		case Duplicate.Stage.StageType.Leader:
			return str2;
		case Duplicate.Stage.StageType.Boss:
			return str3;
		default:
			return str1;
		}
	}

	/// <summary>
	/// Builds one stage node and returns its disc button. It places the disc, the star row and the
	/// index label, then either a 3D mesh with a name plate (Boss stages and every stage of a
	/// ChapterHard chapter) or a portrait group. Button, image and text counters advance, but the
	/// mesh is keyed by stage ID. Returns null before placing anything else when the disc texture
	/// has no config.
	/// </summary>
	internal static UIButton AddStageNameStar(Duplicate.Stage stage, string strStageIndex, UIPanel uiPanel, UIObjectCollection collection, ref int nButtonIndex, ref int nImageIndex, ref int nTextIndex, UIManager.UICallBackDelegate pCallBack)
	{
		RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(stage);
		// A stage with no info counts as zero stars, so no star row is drawn for it.
		int starCount = (stageInfo != null) ? ((int)stageInfo.m_uStar) : 0;
		bool isValid = RoleDuplicate.StageValid(stage);
		string strTex = "ni_putongyuanpan0";
		// Valid stages in a ChapterNormal chapter pick the disc by stage type. In other chapters
		// the last stage of m_ListStage gets the dayuanpan texture and every other stage gets the
		// yuanpan one. Invalid stages follow the same split with the 0 textures.
		if (isValid)
		{
			if (stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)
			{
				strTex = FubenNode.GetStageTypeString(stage.m_StageType, "ni_putongyuanpan1", "ni_bossyuanpan1", "ni_bossdayuanpan1");
			}
			else if (stage.m_uID == stage.m_Parent.m_ListStage[stage.m_Parent.m_ListStage.Count - 1].m_uID)
			{
				strTex = "ni_bossdayuanpan2";
			}
			else
			{
				strTex = "ni_bossyuanpan2";
			}
		}
		else if (stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)
		{
			strTex = FubenNode.GetStageTypeString(stage.m_StageType, "ni_putongyuanpan0", "ni_bossyuanpan0", "ni_bossdayuanpan0");
		}
		else if (stage.m_uID == stage.m_Parent.m_ListStage[stage.m_Parent.m_ListStage.Count - 1].m_uID)
		{
			strTex = "ni_bossdayuanpan0";
		}
		else
		{
			strTex = "ni_bossyuanpan0";
		}
		UIButton discButton = FubenNode.AddButton(stage.m_vUI, strTex, 1f, uiPanel, collection, ref nButtonIndex);
		if (discButton == null)
		{
			return null;
		}
		discButton.m_pCallBack = pCallBack;
		discButton.m_UserData = stage;
		// This lookup cannot be null here, because AddButton has already returned null for a
		// missing config under the same name.
		UIRender renderConfig = UIManager.GetRenderConfig(strTex);
		float uVWidth = renderConfig.GetUVWidth();
		float uVHeight = renderConfig.GetUVHeight();
		// centerX is the horizontal middle of the disc, with m_vUI taken as its left edge. The
		// star row, labels, mesh and portrait are all centred on it.
		float centerX = stage.m_vUI.x + uVWidth / 2f;
		float centerY = stage.m_vUI.y - uVHeight / 2f;
		if (starCount > 0)
		{
			UIRender renderConfig2 = UIManager.GetRenderConfig("fuben_xingxingdi");
			float uVWidth2 = renderConfig2.GetUVWidth();
			float uVHeight2 = renderConfig2.GetUVHeight();
			UIImage starBackImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			starBackImage.m_Rect.SetSize(centerX - uVWidth2 / 2f, stage.m_vUI.y + uVHeight - 9f, uVWidth2, uVHeight2);
			starBackImage.InitPosition();
			starBackImage.m_Render = renderConfig2;
			// Stars are spaced 23 apart, starting 2 inside the star background, so 3 stars start
			// at offsets 2, 25 and 48 from its left edge.
			for (int i = 0; i < starCount; i++)
			{
				UIRender renderConfig3 = UIManager.GetRenderConfig((starCount > i) ? "ni_xingxing" : "ni_xingxing");
				UIImage starImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
				starImage.m_Rect.SetSize(centerX - uVWidth2 / 2f + (i * 23) + 2f, stage.m_vUI.y + uVHeight - 10f, renderConfig3.GetUVWidth(), renderConfig3.GetUVHeight());
				starImage.InitPosition();
				starImage.m_Render = renderConfig3;
			}
		}
		// This first label shows strStageIndex at m_vUI.y + 8 for Normal stages and + 18 for every
		// other type.
		UIText stageText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
		if (stage.m_StageType == Duplicate.Stage.StageType.Normal)
		{
			stageText.m_Rect.SetSize(centerX - 100f, stage.m_vUI.y + 8f, 200f, 200f);
		}
		else
		{
			stageText.m_Rect.SetSize(centerX - 100f, stage.m_vUI.y + 18f, 200f, 200f);
		}
		stageText.InitPosition();
		stageText.m_uFontSize = 24u;
		stageText.m_uAlign = 320u;
		stageText.m_fShadow = 0f;
		if (isValid)
		{
			stageText.m_uColor = 0u;
		}
		else
		{
			stageText.m_uColor = 9868950u;
		}
		stageText.SetText(strStageIndex);
		// The mesh is keyed by "boss_mesh" plus the stage ID, not by a counter. HideUnused
		// therefore never removes it, and the same stage reuses its mesh across rebuilds.
		if (stage.m_StageType == Duplicate.Stage.StageType.Boss || stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
		{
			UIObject3D uIObject3D = (UIObject3D)collection.GetObject("boss_mesh" + stage.m_uID, UIObject.UIObjectType.Object3D);
			if (uIObject3D == null)
			{
				uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "boss_mesh" + stage.m_uID, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
			}
			uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
			uIObject3D.m_fObjectScale = stage.m_fMeshScale;
			uIObject3D.m_nAlignX = 1;
			uIObject3D.m_nAlignY = 2;
			uIObject3D.m_bUnderUI = true;
			uIObject3D.m_nClickType = 1;
			uIObject3D.m_pCallBack = pCallBack;
			uIObject3D.m_UserData = stage;
			uIObject3D.m_Rect.SetSize(centerX - uVWidth / 2f, stage.m_vUI.y - 170f, uVWidth, 200f);
			uIObject3D.InitPosition();
			uIObject3D.Load(stage.m_uMeshID, false, 0);
			string strText = stage.m_strName;
			string strTex2 = "ni_bossmingzidihong";
			// With no info or no stars the plate switches to ni_bossmingzidihui, and a name
			// starting with "#c" loses its first 8 and last 2 characters. A 20-character name
			// keeps characters 8 to 17, while such a name shorter than 10 characters makes
			// Substring throw.
			if (stageInfo == null || stageInfo.m_uStar == 0u)
			{
				strTex2 = "ni_bossmingzidihui";
				if (strText.StartsWith("#c"))
				{
					strText = stage.m_strName.Substring(8);
					strText = strText.Substring(0, strText.Length - 2);
				}
			}
			// nameHeight defaults to 180; otherwise it is the mesh's configured name height times
			// the mesh scale times 200. For example 0.9 × 1.0 × 200 = 180, and a scale of 1.5
			// raises it to 270. Plate and name text both sit at m_vUI.y minus this value.
			float nameHeight = 180f;
			RenderConfig.Render config = RenderConfig.GetConfig(stage.m_uMeshID);
			if (config != null)
			{
				nameHeight = config.m_fNameHeight * stage.m_fMeshScale * 200f;
			}
			UIRender renderConfig4 = UIManager.GetRenderConfig(strTex2);
			float uVWidth3 = renderConfig4.GetUVWidth();
			float uVHeight3 = renderConfig4.GetUVHeight();
			// The extra -400 on the plate and name text layers them apart from the disc, stars and
			// index label, which were added with 0.
			UIImage namePlateImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, -400f);
			namePlateImage.m_Rect.SetSize(centerX - uVWidth3 / 2f + 10f, stage.m_vUI.y - nameHeight, uVWidth3, uVHeight3);
			namePlateImage.InitPosition();
			namePlateImage.m_Render = renderConfig4;
			// stageText is reused for the boss name. The index label added above stays in the
			// collection in its own slot.
			stageText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, -400f);
			stageText.m_Rect.SetSize(centerX - 100f, stage.m_vUI.y - nameHeight - 10f, 200f, uVHeight3);
			stageText.InitPosition();
			stageText.m_uFontSize = 24u;
			stageText.m_uAlign = 448u;
			stageText.SetText(strText);
		}
		else
		{
			// Without a render config for m_strHeadIcon nothing more is drawn, so such a stage
			// shows only its disc, stars and index label.
			UIRender renderConfig5 = UIManager.GetRenderConfig(stage.m_strHeadIcon);
			if (renderConfig5 != null)
			{
				float portraitWidth = 64f;
				float portraitHeight = 64f;
				UIRender renderConfig6 = UIManager.GetRenderConfig("instance_txkjiantou");
				if (renderConfig6 != null)
				{
					float uVWidth5 = renderConfig6.GetUVWidth();
					float uVHeight5 = renderConfig6.GetUVHeight();
					UIImage arrowImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
					arrowImage.m_Rect.SetSize(centerX - uVWidth5 / 2f, stage.m_vUI.y, uVWidth5, uVHeight5);
					arrowImage.InitPosition();
					arrowImage.m_Render = renderConfig6;
				}
				UIRender renderConfig7 = UIManager.GetRenderConfig("common_kuang_p");
				if (renderConfig7 != null)
				{
					// The frame is 84 by 84, 20 more than the 64 portrait each way, and shifted 10
					// left and 10 in y, so it extends 10 beyond the portrait on every side. Frame
					// and portrait both forward clicks to pCallBack with the stage as data.
					UIImage frameImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
					frameImage.m_Rect.SetSize(centerX - portraitWidth / 2f - 10f, stage.m_vUI.y - portraitHeight - 15f, portraitWidth + 20f, portraitHeight + 20f);
					frameImage.InitPosition();
					frameImage.m_Render = renderConfig7;
					frameImage.m_pCallBack = pCallBack;
					frameImage.m_UserData = stage;
				}
				UIImage portraitImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
				portraitImage.m_Rect.SetSize(centerX - portraitWidth / 2f, stage.m_vUI.y - portraitHeight - 5f, portraitWidth, portraitHeight);
				portraitImage.InitPosition();
				portraitImage.m_Render = renderConfig5;
				portraitImage.m_uMask = 2u;
				portraitImage.m_bClickScale = true;
				portraitImage.m_pCallBack = pCallBack;
				portraitImage.m_UserData = stage;
				// The quality border comes from "p_quality" plus m_nColorIndex and is 72 by 72, 4
				// beyond the portrait on each side. A missing config for that index just skips it.
				UIRender renderConfig8 = UIManager.GetRenderConfig("p_quality" + stage.m_nColorIndex);
				if (renderConfig8 != null)
				{
					UIImage qualityImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
					qualityImage.m_Rect.SetSize(centerX - portraitWidth / 2f - 4f, stage.m_vUI.y - portraitHeight - 9f, portraitWidth + 8f, portraitHeight + 8f);
					qualityImage.InitPosition();
					qualityImage.m_Render = renderConfig8;
				}
				stageText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
				stageText.m_Rect.SetSize(centerX - 100f, stage.m_vUI.y - portraitHeight - 40f, 200f, 32f);
				stageText.InitPosition();
				stageText.m_uFontSize = 18u;
				stageText.m_uAlign = 448u;
				stageText.SetText(stage.m_strName);
			}
		}
		return discButton;
	}

	/// <summary>
	/// Builds a stage node whose disc texture and mesh tint follow CheckStageCanFight, with the
	/// last stage of m_ListStage getting the dayuanpan disc. A mesh keyed by stage ID is always
	/// added. Returns null before placing anything else when the disc texture has no config.
	/// </summary>
	internal static UIButton AddTiaoZhanStageName(Duplicate.Stage stage, Duplicate.Stage lastStage, UIPanel uiPanel, UIObjectCollection collection, ref int nButtonIndex, ref int nImageIndex, ref int nTextIndex, UIManager.UICallBackDelegate pCallBack)
	{
		RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(stage);
		bool canFight = RoleDuplicate.CheckStageCanFight(stage);
		string strTex = canFight ? "ni_bossyuanpan3" : "ni_bossyuanpan0";
		if (stage.m_uID == stage.m_Parent.m_ListStage[stage.m_Parent.m_ListStage.Count - 1].m_uID)
		{
			strTex = (canFight ? "ni_bossdayuanpan3" : "ni_bossdayuanpan0");
		}
		UIButton discButton = FubenNode.AddButton(stage.m_vUI, strTex, 1f, uiPanel, collection, ref nButtonIndex);
		if (discButton == null)
		{
			return null;
		}
		discButton.m_pCallBack = pCallBack;
		discButton.m_UserData = stage;
		UIRender renderConfig = UIManager.GetRenderConfig(strTex);
		float uVWidth = renderConfig.GetUVWidth();
		float uVHeight = renderConfig.GetUVHeight();
		float centerX = stage.m_vUI.x + uVWidth / 2f;
		float centerY = stage.m_vUI.y - uVHeight / 2f;
		UIObject3D uIObject3D = (UIObject3D)collection.GetObject("boss_mesh" + stage.m_uID, UIObject.UIObjectType.Object3D);
		if (uIObject3D == null)
		{
			uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "boss_mesh" + stage.m_uID, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
		}
		uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
		uIObject3D.m_fObjectScale = stage.m_fMeshScale;
		uIObject3D.m_nAlignX = 1;
		uIObject3D.m_nAlignY = 2;
		uIObject3D.m_bUnderUI = false;
		uIObject3D.m_nClickType = 1;
		uIObject3D.m_pCallBack = pCallBack;
		uIObject3D.m_UserData = stage;
		uIObject3D.m_Rect.SetSize(centerX - uVWidth / 2f, stage.m_vUI.y - 170f, uVWidth, 200f);
		uIObject3D.InitPosition();
		uIObject3D.Load(stage.m_uMeshID, false, 0);
		// SetColorPercent(0, white) is applied only when the stage cannot be fought and the mesh
		// produced a render instance.
		if (uIObject3D.m_RenderInstance != null && !canFight)
		{
			uIObject3D.m_RenderInstance.SetColorPercent(0f, Color.white);
		}
		string stageName = stage.m_strName;
		// The "#c" prefix and suffix are stripped only for a stage with no stars that is not
		// lastStage. A null lastStage strips them for every such stage.
		if (stageInfo == null || stageInfo.m_uStar == 0u)
		{
			if (lastStage == null || stage.m_uID != lastStage.m_uID)
			{
				if (stageName.StartsWith("#c"))
				{
					stageName = stage.m_strName.Substring(8);
					stageName = stageName.Substring(0, stageName.Length - 2);
				}
			}
		}
		// Uses the same rule as AddStageNameStar: 180 unless the mesh has a render config, and
		// otherwise name height × scale × 200.
		float nameHeight = 180f;
		RenderConfig.Render config = RenderConfig.GetConfig(stage.m_uMeshID);
		if (config != null)
		{
			nameHeight = config.m_fNameHeight * stage.m_fMeshScale * 200f;
		}
		UIText nameText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, -400f);
		nameText.m_Rect.SetSize(centerX - 100f, stage.m_vUI.y - nameHeight, 200f, 32f);
		nameText.InitPosition();
		nameText.m_uFontSize = 20u;
		nameText.m_uAlign = 448u;
		nameText.SetText(stageName);
		RoleDuplicate.StageInfo stageInfo2 = RoleDuplicate.GetStageInfo(stage);
		// The done image appears only when the difference is exactly zero, for example m_nMaxFight
		// 3 with m_uUsedCountLimit 3. It carries an extra -450 depth offset.
		if (stageInfo2 != null && stage.m_nMaxFight - (long)((ulong)stageInfo2.m_uUsedCountLimit) == 0L)
		{
			UIImage doneImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, -450f);
			doneImage.m_Rect.SetSize(centerX - 50f, stage.m_vUI.y + 20f, 100f, 50f);
			doneImage.InitPosition();
			doneImage.m_Render = UIManager.GetRenderConfig("fuben_yitiaozhan");
		}
		return discButton;
	}

	/// <summary>
	/// Draws the chapter title plate in one of three looks. The lan pair with uint.MaxValue text is
	/// used when the info is complete, the hei pair when info exists but is incomplete, and the hui
	/// pair with shadow 1 when there is no info. If either half of the pair lacks a config, nothing
	/// is drawn and no slot is claimed.
	/// </summary>
	internal static void AddChapterName(Duplicate.Chapter chapter, RoleDuplicate.ChapterInfo info, UIPanel uiPanel, UIObjectCollection collection, ref int nImageIndex, ref int nTextIndex)
	{
		UIRender renderConfig = null;
		UIRender renderConfig2 = null;
		uint color;
		float shadow = 2f;
		if (info != null)
		{
			if (RoleDuplicate.ChapterComplete(info))
			{
				renderConfig = UIManager.GetRenderConfig("ni_wzbg_lan0");
				renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_lan1");
				color = uint.MaxValue;
			}
			else
			{
				renderConfig = UIManager.GetRenderConfig("ni_wzbg_hei0");
				renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_hei1");
				color = 4294770432u;
			}
		}
		else
		{
			renderConfig = UIManager.GetRenderConfig("ni_wzbg_hui0");
			renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_hui1");
			shadow = 1f;
			color = 4283124555u;
		}
		if (renderConfig != null && renderConfig2 != null)
		{
			float uVWidth = renderConfig.GetUVWidth();
			float uVWidth2 = renderConfig2.GetUVWidth();
			float plateWidth = uVWidth + uVWidth2;
			float plateHeight = renderConfig.GetUVHeight();
			// With info the plate height doubles to hold a star row plus the title; without info
			// it halves. A 30-high texture gives 60 or 15.
			if (info != null)
			{
				plateHeight *= 2f;
			}
			else
			{
				plateHeight /= 2f;
			}
			// The plate is centred over the chapter texture: with m_vTexSize.x 300 and a plate 200
			// wide, x moves right by 50. y moves by the texture height less 50.
			Vector2 uI = chapter.m_vUI;
			uI.x += (chapter.m_vTexSize.x - plateWidth) / 2f;
			uI.y += chapter.m_vTexSize.y - 50f;
			UIImage plateLeftImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			plateLeftImage.m_Rect.SetSize(uI.x, uI.y, uVWidth, plateHeight);
			plateLeftImage.InitPosition();
			plateLeftImage.m_Render = renderConfig;
			UIImage plateRightImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			plateRightImage.m_Rect.SetSize(uI.x + uVWidth, uI.y, uVWidth2, plateHeight);
			plateRightImage.InitPosition();
			plateRightImage.m_Render = renderConfig2;
			if (info != null)
			{
				// This goes back to one row's height (30 in the example), so the star icon and
				// count fill the first row and the title drops to the second, at uI.y +
				// plateHeight.
				plateHeight /= 2f;
				UIRender renderConfig3 = UIManager.GetRenderConfig("instance_star0");
				if (renderConfig3 != null)
				{
					UIImage starImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
					starImage.m_Rect.SetSize(uI.x + uVWidth - plateHeight - 10f, uI.y + 2f, plateHeight, plateHeight);
					starImage.InitPosition();
					starImage.m_Render = renderConfig3;
				}
				UIText starCountText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
				starCountText.m_Rect.SetSize(uI.x + uVWidth - 10f, uI.y, plateWidth, plateHeight);
				starCountText.InitPosition();
				starCountText.m_uFontSize = 18u;
				starCountText.m_uAlign = 256u;
				// Each child counts for 3 stars, so a chapter with 8 children shows, for example,
				// "17/24".
				uint maxStar = Duplicate.GetChapterChildCount(chapter) * 3u;
				starCountText.m_uColor = color;
				starCountText.SetText(string.Concat(new object[]
				{
					info.m_ReceivedStar,
					"/",
					maxStar
				}));
			}
			UIText titleText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
			// The title box starts 200 left of the plate and is 400 wider, so it stays centred
			// over the plate while leaving room for longer text.
			titleText.m_Rect.SetSize(uI.x - 200f, (info != null) ? (uI.y + plateHeight) : uI.y, plateWidth + FubenNode.m_fNodeDepth, plateHeight);
			titleText.InitPosition();
			titleText.m_uFontSize = 18u;
			titleText.m_uAlign = 448u;
			titleText.m_uColor = color;
			titleText.m_fShadow = shadow;
			titleText.SetText("[" + chapter.m_strTitle + "]" + chapter.m_strName);
			// A complete chapter shows the perfect badge when m_ReceivedStar equals 3 per stage in
			// info.m_Stage, and the clear badge otherwise. Both badges are centred on the seam
			// between the two plate halves.
			if (RoleDuplicate.ChapterComplete(info))
			{
				if ((long)((ulong)info.m_ReceivedStar) == info.m_Stage.Count * 3L)
				{
					UIRender renderConfig4 = UIManager.GetRenderConfig("ni_wanmeitongguan");
					if (renderConfig4 != null)
					{
						float uVWidth3 = renderConfig4.GetUVWidth();
						float uVHeight = renderConfig4.GetUVHeight();
						UIImage perfectBadgeImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
						perfectBadgeImage.m_Rect.SetSize(uI.x + uVWidth - uVWidth3 / 2f, uI.y - uVHeight + 10f, uVWidth3, uVHeight);
						perfectBadgeImage.InitPosition();
						perfectBadgeImage.m_Render = renderConfig4;
					}
				}
				else
				{
					UIRender renderConfig5 = UIManager.GetRenderConfig("instance_tongguan");
					if (renderConfig5 != null)
					{
						float uVWidth4 = renderConfig5.GetUVWidth();
						float uVHeight2 = renderConfig5.GetUVHeight();
						UIImage clearBadgeImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
						clearBadgeImage.m_Rect.SetSize(uI.x + uVWidth - uVWidth4 / 2f, uI.y - uVHeight2 + 10f, uVWidth4, uVHeight2);
						clearBadgeImage.InitPosition();
						clearBadgeImage.m_Render = renderConfig5;
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same plate layout as AddChapterName, but the state comes from passCount. It is
	/// m_TotalPassCount when info exists, 0 when there is no info but PreviousComplte(chapter)
	/// holds, and -1 otherwise. Any value of 0 or more doubles the plate height, while -1 keeps the
	/// texture height.
	/// </summary>
	internal static void AddTiaozhanName(Duplicate.Chapter chapter, RoleDuplicate.ChapterInfo info, UIPanel uiPanel, UIObjectCollection collection, ref int nImageIndex, ref int nTextIndex)
	{
		UIRender renderConfig = null;
		UIRender renderConfig2 = null;
		uint color;
		int passCount = -1;
		float shadow = 2f;
		if (info != null)
		{
			passCount = (int)info.m_TotalPassCount;
			if (passCount > 0)
			{
				renderConfig = UIManager.GetRenderConfig("ni_wzbg_lan0");
				renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_lan1");
				color = uint.MaxValue;
			}
			else
			{
				renderConfig = UIManager.GetRenderConfig("ni_wzbg_hei0");
				renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_hei1");
				color = 4294770432u;
			}
		}
		else if (!RoleDuplicate.PreviousComplte(chapter))
		{
			renderConfig = UIManager.GetRenderConfig("ni_wzbg_hui0");
			renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_hui1");
			color = 4283124555u;
			shadow = 1f;
		}
		else
		{
			renderConfig = UIManager.GetRenderConfig("ni_wzbg_hei0");
			renderConfig2 = UIManager.GetRenderConfig("ni_wzbg_hei1");
			color = 4294770432u;
			passCount = 0;
		}
		if (renderConfig != null && renderConfig2 != null)
		{
			float uVWidth = renderConfig.GetUVWidth();
			float uVWidth2 = renderConfig2.GetUVWidth();
			float plateWidth = uVWidth + uVWidth2;
			float plateHeight = renderConfig.GetUVHeight();
			if (passCount >= 0)
			{
				plateHeight *= 2f;
			}
			else if (passCount == -2)
			{
				plateHeight /= 2f;
			}
			Vector2 uI = chapter.m_vUI;
			uI.x += (chapter.m_vTexSize.x - plateWidth) / 2f;
			uI.y += chapter.m_vTexSize.y - 50f;
			UIImage plateLeftImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			plateLeftImage.m_Rect.SetSize(uI.x, uI.y, uVWidth, plateHeight);
			plateLeftImage.InitPosition();
			plateLeftImage.m_Render = renderConfig;
			UIImage plateRightImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			plateRightImage.m_Rect.SetSize(uI.x + uVWidth, uI.y, uVWidth2, plateHeight);
			plateRightImage.InitPosition();
			plateRightImage.m_Render = renderConfig2;
			UIText titleText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
			titleText.m_Rect.SetSize(uI.x - 200f, uI.y, plateWidth + FubenNode.m_fNodeDepth, plateHeight);
			titleText.InitPosition();
			titleText.m_uFontSize = 18u;
			titleText.m_uAlign = 192u;
			titleText.m_uColor = color;
			titleText.m_fShadow = shadow;
			string headText = "[" + chapter.m_strHead + "]";
			// When passCount is 0 or more the title is plain. A passCount of 4 shows the clear
			// badge, and any other value shows the progress image followed by passCount digit
			// images.
			if (passCount >= 0)
			{
				titleText.SetText(headText + chapter.m_strName);
				if (passCount == 4)
				{
					UIRender renderConfig3 = UIManager.GetRenderConfig("instance_tongguan");
					if (renderConfig3 != null)
					{
						float uVWidth3 = renderConfig3.GetUVWidth();
						float uVHeight = renderConfig3.GetUVHeight();
						UIImage clearBadgeImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
						clearBadgeImage.m_Rect.SetSize(uI.x + uVWidth - uVWidth3 / 2f, uI.y - uVHeight + 20f, uVWidth3, uVHeight);
						clearBadgeImage.InitPosition();
						clearBadgeImage.m_Render = renderConfig3;
					}
				}
				else
				{
					UIRender renderConfig4 = UIManager.GetRenderConfig("instance_jindushuzihui");
					float uVWidth4 = renderConfig4.GetUVWidth();
					float uVHeight2 = renderConfig4.GetUVHeight();
					float digitX = uI.x + uVWidth - uVWidth4 / 2f;
					float digitY = uI.y - uVHeight2;
					UIImage progressImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
					progressImage.m_Rect.SetSize(digitX, digitY, uVWidth4, uVHeight2);
					progressImage.InitPosition();
					progressImage.m_Render = renderConfig4;
					digitX += 6f;
					digitY += 5f;
					// Digits are named instance_jindushuzi0_1 onward and placed left to right,
					// each starting where the last one ended, beginning 6 and 5 units past the
					// progress image's corner. A passCount of 2 draws _1 then _2, and 0 draws
					// none.
					for (int i = 0; i < passCount; i++)
					{
						UIRender renderConfig5 = UIManager.GetRenderConfig("instance_jindushuzi0_" + (i + 1));
						float uVWidth5 = renderConfig5.GetUVWidth();
						float uVHeight3 = renderConfig5.GetUVHeight();
						UIImage digitImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
						digitImage.m_Rect.SetSize(digitX, digitY, uVWidth5, uVHeight3);
						digitImage.InitPosition();
						digitImage.m_Render = renderConfig5;
						digitX += uVWidth5;
					}
				}
			}
			else
			{
				// For passCount -1 the title gets a second line with a lock message. It is set
				// first when the chapter named by m_uPreChapter has no info or fewer passes than
				// stages, and otherwise when the chapter from GetPreviousChapter is not complete.
				// With neither, only the title is shown.
				string lockTips = null;
				Duplicate.Chapter chapter2 = Duplicate.GetChapter(chapter.m_uPreChapter);
				if (chapter2 != null)
				{
					RoleDuplicate.ChapterInfo chapterInfo = RoleDuplicate.GetChapterInfo(chapter2.m_uID);
					if (chapterInfo == null || (long)((ulong)chapterInfo.m_TotalPassCount) < chapterInfo.m_Chapter.m_ListStage.Count)
					{
						lockTips = string.Format(StringManager.GetString("DUP_TZLOCKTIPS"), chapter2.m_strName);
					}
				}
				if (lockTips == null)
				{
					Duplicate.Chapter previousChapter = Duplicate.GetPreviousChapter(chapter);
					if (previousChapter != null && !RoleDuplicate.ChapterComplete(previousChapter))
					{
						lockTips = string.Format(StringManager.GetString("DUP_TZLOCKTIPS2"), previousChapter.m_strName);
					}
				}
				if (lockTips != null)
				{
					titleText.SetText(string.Concat(new string[]
					{
						headText,
						chapter.m_strName,
						"\n",
						lockTips
					}));
				}
				else
				{
					titleText.SetText(headText + chapter.m_strName);
				}
			}
		}
	}

	/// <summary>
	/// Draws a chapter node whose textures depend on whether m_strTex is exactly "zhangpengben_0".
	/// m_ListStage must hold at least one stage, since its first entry supplies the name. The
	/// clickable effect, and its "object3d" slot, are used only when pCallBack is given.
	/// </summary>
	internal static void AddZhuanjiName(Duplicate.Chapter chapter, RoleDuplicate.ChapterInfo info, UIManager.UICallBackDelegate pCallBack, UIPanel uiPanel, UIObjectCollection collection, ref int nImageIndex, ref int nTextIndex, ref int nObject3DIndex)
	{
		bool isTex0 = chapter.m_strTex == "zhangpengben_0";
		UIRender renderConfig = UIManager.GetRenderConfig(isTex0 ? "instance_yitongguanbjz" : "instance_yitongguanbjy");
		if (renderConfig == null)
		{
			return;
		}
		Duplicate.Stage stage = (Duplicate.Stage)chapter.m_ListStage[0];
		Vector2 uI = chapter.m_vUI;
		uI.y += chapter.m_vTexSize.y + 10f;
		UIImage badgeImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
		// The badge sits at m_vUI.y + m_vTexSize.y + 10, just past the chapter texture's height.
		badgeImage.InitRenderRect(uI, renderConfig, 1f);
		badgeImage.m_Render = renderConfig;
		if (pCallBack != null)
		{
			UIObject3D uIObject3D = (UIObject3D)collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
			if (uIObject3D == null)
			{
				uIObject3D = (UIObject3D)collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
			}
			uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - FubenNode.m_fNodeDepth - 150f));
			uIObject3D.m_fObjectScale = 1f;
			uIObject3D.m_bVisibleGuide = false;
			// The effect covers the chapter texture's rect, moved 10 in y, and sends clicks to
			// pCallBack with the chapter as data.
			uIObject3D.m_Rect.SetSize(chapter.m_vUI.x, chapter.m_vUI.y - 10f, chapter.m_vTexSize.x, chapter.m_vTexSize.y);
			uIObject3D.InitPosition();
			uIObject3D.LoadUIEffect(141u, 0f);
			uIObject3D.m_nAlignX = 1;
			uIObject3D.m_nAlignY = 1;
			uIObject3D.m_pCallBack = pCallBack;
			uIObject3D.m_UserData = chapter;
			uIObject3D.m_nClickType = 1;
			nObject3DIndex++;
		}
		// Any received star counts as cleared. The cleared image is offset from the badge by 14 or
		// 28 in x, depending on the texture variant, and by 15 in y.
		if (info != null && info.m_ReceivedStar != 0u)
		{
			UIRender renderConfig2 = UIManager.GetRenderConfig("instance_yitongguan");
			if (isTex0)
			{
				uI.x += 14f;
				uI.y -= 15f;
			}
			else
			{
				uI.x += 28f;
				uI.y -= 15f;
			}
			UIImage clearedImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			clearedImage.InitRenderRect(uI, renderConfig2, 1f);
			clearedImage.m_Render = renderConfig2;
		}
		// The name plate is shown exactly when the cleared image is not, so each chapter gets one
		// or the other. uI is reset to m_vUI plus 40, dropping the badge offset.
		if (info == null || info.m_ReceivedStar == 0u)
		{
			uI = chapter.m_vUI;
			uI.y += 40f;
			bool previousComplete = RoleDuplicate.PreviousComplte(chapter);
			uint color = 4294967295u;
			UIRender renderConfig3;
			if (previousComplete)
			{
				renderConfig3 = UIManager.GetRenderConfig("instance_zpbmzd1");
			}
			else
			{
				renderConfig3 = UIManager.GetRenderConfig("instance_zpbmzdhui");
				color = 4283124555u;
			}
			float uVWidth = renderConfig3.GetUVWidth();
			float uVHeight = renderConfig3.GetUVHeight();
			UIImage namePlateImage = (UIImage)FubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f);
			namePlateImage.m_Rect.SetSize(uI.x, uI.y, uVWidth, uVHeight);
			namePlateImage.InitPosition();
			namePlateImage.m_Render = renderConfig3;
			UIText nameText = (UIText)FubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f);
			nameText.m_Rect.SetSize(uI.x - 200f, uI.y, uVWidth + FubenNode.m_fNodeDepth, uVHeight);
			nameText.InitPosition();
			nameText.m_uFontSize = 18u;
			nameText.m_uAlign = 192u;
			nameText.m_uColor = color;
			nameText.m_fShadow = 1f;
			string stageName = stage.m_strName;
			// The "#c" prefix and suffix are removed only while the previous chapter is not
			// complete, using the same 8- and 2-character cut as AddStageNameStar.
			if (!previousComplete && stageName.StartsWith("#c"))
			{
				stageName = stage.m_strName.Substring(8);
				stageName = stageName.Substring(0, stageName.Length - 2);
			}
			nameText.SetText(stageName);
		}
	}

	/// <summary>
	/// Removes pooled objects left over from an earlier build. For each prefix it starts at the
	/// counter the caller reached and removes consecutive names until the first missing one. If the
	/// last build used image0 to image11 and this one stopped at image8, then image8 to image11 are
	/// removed. Names after a gap survive, and boss_mesh objects are never touched.
	/// </summary>
	internal static void HideUnused(UIObjectCollection collection, int nButtonIndex, int nImageIndex, int nTextIndex, int nObject3DIndex)
	{
		while (true)
		{
			UIObject @object = collection.GetObject("button" + nButtonIndex, UIObject.UIObjectType.Button);
			if (@object == null)
			{
				break;
			}
			collection.m_ListObject.Remove(@object);
			nButtonIndex++;
		}
		while (true)
		{
			UIObject @object = collection.GetObject("image" + nImageIndex, UIObject.UIObjectType.Image);
			if (@object == null)
			{
				break;
			}
			collection.m_ListObject.Remove(@object);
			nImageIndex++;
		}
		while (true)
		{
			UIObject @object = collection.GetObject("text" + nTextIndex, UIObject.UIObjectType.Text);
			if (@object == null)
			{
				break;
			}
			collection.m_ListObject.Remove(@object);
			nTextIndex++;
		}
		while (true)
		{
			UIObject @object = collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
			if (@object == null)
			{
				break;
			}
			// Only 3D objects get Destroy before removal; buttons, images and texts are just taken
			// off m_ListObject.
			@object.Destroy();
			collection.m_ListObject.Remove(@object);
			nObject3DIndex++;
		}
	}
}
