/*
 * Builds and recycles the UI objects for a guild instance map: chapter labels, point images and
 * animated arrows placed in a panel's object collection. Each object is named by a type prefix
 * plus a counter passed by ref, and every Add call advances its counter. Calling the Add methods
 * again with counters starting from the same values finds and updates the earlier objects instead
 * of creating new ones. HideUnused runs with the final counters and removes each prefix's objects
 * from that index upward. Depths are derived from the panel depth minus 400.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
internal static class GuildFubenNode {
    /// <summary>
    /// Matches the literal 400 subtracted from the panel depth throughout this class.
    /// </summary>
    private const float m_fNodeDepth = 400f;
    /// <summary>
    /// Returns the object named by type prefix and nIndex, creating it in the collection when
    /// absent and setting its depth either way. Only Button, Image and Text are handled; any other
    /// type returns null without advancing nIndex. Example: Image with nIndex 3 yields "image3" and
    /// leaves nIndex at 4.
    /// </summary>
    internal static UIObject AddObject(UIObject.UIObjectType eType, UIPanel uiPanel, UIObjectCollection collection, ref int nIndex, float fAddDepth = 0f) {
        string uIName = null;
        if (eType == UIObject.UIObjectType.Button)
        {
            uIName = "button" + nIndex;
        }
        else if (eType == UIObject.UIObjectType.Image)
        {
            uIName = "image" + nIndex;
        }
        else if (eType != UIObject.UIObjectType.Text)
        {
            return null;
        }
        else
        {
            uIName = "text" + nIndex;
        }
        // Depth is the panel depth minus 400 plus the optional offset, converted by
        // GetUICameraDepth; a panel at depth 1000 with fAddDepth 0 passes 600.
        float uICameraDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f + fAddDepth);
        UIObject uIObject = collection.GetObject(uIName, eType);
        if (uIObject == null)
        {
            uIObject = collection.AddObject(eType, uIName, uiPanel, uICameraDepth, -1);
        }
        else
        {
            // A reused object keeps its other settings but has its depth recomputed, so a changed
            // panel depth or fAddDepth takes effect on rebuild.
            uIObject.m_fDepth = uICameraDepth;
        }
        nIndex++;
        return uIObject;
    }
    /// <summary>
    /// Places one image per point, all sharing the render config named strPointName; a null array
    /// or an unknown config name adds nothing and leaves nIndex unchanged.
    /// </summary>
    internal static void AddPoint(Vector2[] point, UIPanel uiPanel, UIObjectCollection collection, string strPointName, ref int nIndex) {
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
            UIImage uIImage = GuildFubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nIndex, 0f) as UIImage;
            // The config is passed to InitRenderRect and then also assigned as the image's render.
            uIImage.InitRenderRect(point[i], renderConfig, 1f);
            uIImage.m_Render = renderConfig;
        }
    }
    /// <summary>
    /// Arrow effect for a plain rectangle: reuses or creates "object3d"+index, puts it 350 beyond
    /// the node depth, and sets its y to the rectangle's top minus its height; top 200 with height
    /// 40 gives y 160.
    /// </summary>
    internal static void AddArrow(UIRect rc, UIPanel uiPanel, UIObjectCollection collection, ref int nObject3DIndex) {
        UIObject3D uIObject3D = collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D) as UIObject3D;
        if (uIObject3D == null)
        {
            uIObject3D = (collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f - 350f), -1) as UIObject3D);
        }
        // Both depths are reset on every call, so a reused object also follows changes in panel
        // depth.
        uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f - 350f));
        uIObject3D.m_fObjectScale = 1f;
        uIObject3D.m_nAlignX = 1;
        uIObject3D.m_nAlignY = 2;
        uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - rc.GetHeight(), rc.GetWidth(), rc.GetHeight());
        uIObject3D.InitPosition();
        uIObject3D.LoadUIEffect(163u, 0f);
        nObject3DIndex++;
    }
    /// <summary>
    /// Stage-aware variant with the same reuse and depth handling; the y offset and effect id
    /// depend on the stage. Challenge-chapter stages and non-Normal stages share one layout and
    /// effect, while Normal stages use an offset of 3 instead of 5. With top 200 and height 40, y
    /// is 175 in the first two cases and 177 for Normal.
    /// </summary>
    internal static void AddArrow(Duplicate.Stage stage, UIRect rc, UIPanel uiPanel, UIObjectCollection collection, ref int nObject3DIndex) {
        UIObject3D uIObject3D = collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D) as UIObject3D;
        if (uIObject3D == null)
        {
            uIObject3D = (collection.AddObject(UIObject.UIObjectType.Object3D, "object3d" + nObject3DIndex, uiPanel, UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f - 350f), -1) as UIObject3D);
        }
        uIObject3D.m_fDepth = (uIObject3D.m_fObjectDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f - 350f));
        uIObject3D.m_fObjectScale = 1f;
        uIObject3D.m_nAlignX = 1;
        uIObject3D.m_nAlignY = 2;
        // The chapter's node type is checked first, so a challenge chapter takes this branch
        // whatever the stage type.
        if (stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            float width = rc.GetWidth();
            float height = rc.GetHeight();
            uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height / 2f - 5f, width, height);
            uIObject3D.InitPosition();
            uIObject3D.LoadUIEffect(134u, 0f);
        }
        else if (stage.m_StageType != Duplicate.Stage.StageType.Normal)
        {
            float width2 = rc.GetWidth();
            float height2 = rc.GetHeight();
            uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height2 / 2f - 5f, width2, height2);
            uIObject3D.InitPosition();
            uIObject3D.LoadUIEffect(134u, 0f);
        }
        else
        {
            float width3 = rc.GetWidth();
            float height3 = rc.GetHeight();
            uIObject3D.m_Rect.SetSize(rc.m_fLeft, rc.m_fTop - height3 / 2f - 3f, width3, height3);
            uIObject3D.InitPosition();
            uIObject3D.LoadUIEffect(133u, 0f);
        }
        nObject3DIndex++;
    }
    /// <summary>
    /// Draws a chapter label at the chapter's map position: a two-part background and a title, plus
    /// a progress bar with tip, a requirement line or a passed badge depending on state. Three
    /// states pick the background pair and title colour: no dup data, data but not complete, and
    /// complete. Images, texts and progress bars use separate counters passed by ref. If either
    /// background config is missing, nothing is added and no counter moves.
    /// </summary>
    internal static void AddChapterName(GuildConfig.GuildDupData chapter, bool isHaveDupdata, bool isComplete, UIPanel uiPanel, UIObjectCollection collection, ref int nImageIndex, ref int nTextIndex, ref int nProgressIndex, string proTxt = "", float proNum = 0f, string needPassName = "") {
        UIRender uIRender = null;
        UIRender uIRender2 = null;
        uint uColor;
        if (isHaveDupdata)
        {
            if (isComplete)
            {
                uIRender = UIManager.GetRenderConfig("ni_wzbg_lan0");
                uIRender2 = UIManager.GetRenderConfig("ni_wzbg_lan1");
                uColor = 4294967295u;
            }
            else
            {
                uIRender = UIManager.GetRenderConfig("ni_wzbg_hei0");
                uIRender2 = UIManager.GetRenderConfig("ni_wzbg_hei1");
                uColor = 4294770432u;
            }
        }
        else
        {
            uIRender = UIManager.GetRenderConfig("ni_wzbg_hui0");
            uIRender2 = UIManager.GetRenderConfig("ni_wzbg_hui1");
            uColor = 4283124555u;
        }
        if (uIRender == null || uIRender2 == null)
        {
            return;
        }
        // Label width is the sum of the two pieces' UV widths. Height starts from the left piece's
        // UV height, doubled when dup data exists and halved otherwise. Widths 100 and 60 with
        // height 30 and data give 160 by 60.
        float uVWidth = uIRender.GetUVWidth();
        float uVWidth2 = uIRender2.GetUVWidth();
        float labelWidth = uVWidth + uVWidth2;
        float labelHeight = uIRender.GetUVHeight();
        if (isHaveDupdata)
        {
            labelHeight *= 2f;
        }
        else
        {
            labelHeight /= 2f;
        }
        Vector2 vUI = chapter.m_vUI;
        // Centres the label horizontally on the chapter texture and offsets it in y by the texture
        // height minus 50; with texture width 300 and label width 160, x moves by 70.
        vUI.x += (chapter.m_vTexSize.x - labelWidth) / 2f;
        vUI.y += (chapter.m_vTexSize.y - 50f);
        UIImage leftBgImage = GuildFubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f) as UIImage;
        float leftHeight = labelHeight;
        // A non-empty needPassName doubles both background heights to make room for the
        // requirement line.
        if (needPassName != "")
        {
            leftHeight = 2f * labelHeight;
        }
        leftBgImage.m_Rect.SetSize(vUI.x, vUI.y, uVWidth, leftHeight);
        leftBgImage.InitPosition();
        leftBgImage.m_Render = uIRender;
        UIImage rightBgImage = GuildFubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f) as UIImage;
        float rightHeight = labelHeight;
        if (needPassName != "")
        {
            rightHeight = 2f * labelHeight;
        }
        rightBgImage.m_Rect.SetSize(vUI.x + uVWidth, vUI.y, uVWidth2, rightHeight);
        rightBgImage.InitPosition();
        rightBgImage.m_Render = uIRender2;
        if (isHaveDupdata && !isComplete)
        {
            // Halving labelHeight gives two rows, the tip at vUI.y plus one row and the progress
            // bar one row below vUI.y; with labelHeight 60 each row is 30 high.
            labelHeight /= 2f;
            UIText tipText = GuildFubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f) as UIText;
            tipText.m_Rect.SetSize(vUI.x, vUI.y + labelHeight, labelWidth, labelHeight);
            tipText.InitPosition();
            tipText.m_uFontSize = 18u;
            tipText.m_uAlign = 256u;
            tipText.m_uColor = 4294967295u;
            tipText.SetText(StringManager.GetString("GUILD_NEWTIP0"));
            float uICameraDepth = UIObjectRender.GetUICameraDepth(uiPanel.m_fDepth - 400f);
            // The bar is created directly in the panel's own collection under "hpProgress"+index
            // rather than looked up first. nProgressIndex advances so HideUnused can find bars
            // past the final count.
            UIObject object2 = uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Progress, "hpProgress" + nProgressIndex.ToString(), uiPanel, uICameraDepth, -1);
            nProgressIndex++;
            UIProgress uIProgress = object2 as UIProgress;
            uIProgress.m_RenderBG = UIManager.GetRenderConfig("instance_jindubghui");
            uIProgress.m_RenderProgress = UIManager.GetRenderConfig("instance_jindubglv");
            uIProgress.m_Rect.SetSize(vUI.x, vUI.y - labelHeight, labelWidth, labelHeight);
            uIProgress.InitPosition();
            uIProgress.SetValue(proNum);
            UIText progressText = GuildFubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f) as UIText;
            progressText.m_uAlign = 64u;
            progressText.m_Rect.SetSize(vUI.x, vUI.y - labelHeight + 3f, labelWidth, labelHeight);
            progressText.InitPosition();
            progressText.m_uFontSize = 14u;
            progressText.m_uColor = 4294967295u;
            progressText.SetText(proTxt);
        }
        else if (needPassName != "")
        {
            // Runs only outside the in-progress state; shows the fixed tip followed by
            // needPassName after an inline colour code.
            labelHeight /= 2f;
            UIText needPassText = GuildFubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f) as UIText;
            needPassText.m_uAlign = 64u;
            needPassText.m_Rect.SetSize(vUI.x, vUI.y + labelHeight + 10f, labelWidth, labelHeight);
            needPassText.InitPosition();
            needPassText.m_uFontSize = 18u;
            needPassText.m_uColor = 4283124555u;
            needPassText.SetText(StringManager.GetString("GUILD_NEWTIP1") + "#cc80000" + needPassName);
            needPassText.m_fShadow = 1f;
        }
        // The title rectangle extends 200 units past the label on each side and is offset by 5 in
        // y when the requirement line is present.
        UIText titleText = GuildFubenNode.AddObject(UIObject.UIObjectType.Text, uiPanel, collection, ref nTextIndex, 0f) as UIText;
        if (needPassName != "")
        {
            titleText.m_Rect.SetSize(vUI.x - 200f, vUI.y + 5f, labelWidth + 400f, labelHeight);
        }
        else
        {
            titleText.m_Rect.SetSize(vUI.x - 200f, vUI.y, labelWidth + 400f, labelHeight);
        }
        titleText.InitPosition();
        titleText.m_uFontSize = 18u;
        titleText.m_uAlign = 448u;
        titleText.m_uColor = uColor;
        titleText.SetText("[" + chapter.m_strTitle + "]" + chapter.m_cityname);
        // Only the no-data colour triggers the shadow, so only titles of chapters without dup data
        // get it.
        if (uColor == 4283124555u)
        {
            titleText.m_fShadow = 1f;
        }
        // A completed chapter gets a passed badge centred on the seam between the two background
        // pieces, provided its config exists.
        if (isComplete)
        {
            UIRender renderConfig = UIManager.GetRenderConfig("instance_tongguan");
            if (renderConfig != null)
            {
                float uVWidth3 = renderConfig.GetUVWidth();
                float uVHeight = renderConfig.GetUVHeight();
                UIImage passedImage = GuildFubenNode.AddObject(UIObject.UIObjectType.Image, uiPanel, collection, ref nImageIndex, 0f) as UIImage;
                passedImage.m_Rect.SetSize(vUI.x + uVWidth - uVWidth3 / 2f, vUI.y - uVHeight + 20f, uVWidth3, uVHeight);
                passedImage.InitPosition();
                passedImage.m_Render = renderConfig;
            }
        }
    }
    /// <summary>
    /// For each prefix, removes objects from the given counter upward and stops at the first
    /// missing name, so a gap ends that sweep. Only object3d and hpProgress objects are destroyed
    /// before removal; buttons, images and texts are only taken out of the list. Pass the counters
    /// as they stand after the last Add call.
    /// </summary>
    internal static void HideUnused(UIObjectCollection collection, int nButtonIndex, int nImageIndex, int nTextIndex, int nObject3DIndex, int nProgressIndex) {
        UIObject value;
        while (true)
        {
            value = collection.GetObject("button" + nButtonIndex, UIObject.UIObjectType.Button);
            if (value == null)
            {
                break;
            }
            collection.m_ListObject.Remove(value);
            nButtonIndex++;
        }
        while (true)
        {
            value = collection.GetObject("image" + nImageIndex, UIObject.UIObjectType.Image);
            if (value == null)
            {
                break;
            }
            collection.m_ListObject.Remove(value);
            nImageIndex++;
        }
        while (true)
        {
            value = collection.GetObject("text" + nTextIndex, UIObject.UIObjectType.Text);
            if (value == null)
            {
                break;
            }
            collection.m_ListObject.Remove(value);
            nTextIndex++;
        }
        while (true)
        {
            value = collection.GetObject("object3d" + nObject3DIndex, UIObject.UIObjectType.Object3D);
            if (value == null)
            {
                break;
            }
            value.Destroy();
            collection.m_ListObject.Remove(value);
            nObject3DIndex++;
        }
        while (true)
        {
            value = collection.GetObject("hpProgress" + nProgressIndex, UIObject.UIObjectType.Progress);
            if (value == null)
            {
                break;
            }
            value.Destroy();
            collection.m_ListObject.Remove(value);
            nProgressIndex++;
        }
    }
}
