/*
 * Batches UI mesh rebuilding into one pass run by BuildAllMesh. Callers queue dirty panels with
 * AddBuildMesh and dirty texts with AddBuildText, and both set m_bChanged. When text is pending,
 * the pass first requests every glyph in use from the shared font, then re-parses the text and
 * rebuilds text meshes. After that it rebuilds each queued panel's mesh and refreshes the list of
 * textures being rendered. The static lists are shared scratch state, so only one build can run at
 * a time, and a clip stack from PushClipRect and PopClipRect bounds every rect made by
 * AddBuildingRenderRect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal static class UIMeshBuilder
{
    /// <summary>
    /// Panels waiting for BuildPanel in the next BuildAllMesh; kept free of duplicates and emptied
    /// after each pass.
    /// </summary>
    static List<UIPanel> m_ListBuildMeshPanel = new List<UIPanel>();  
    /// <summary>
    /// Scratch set of the distinct textures used by the panel that BuildPanel is handling.
    /// </summary>
    static List<UITexture> m_ListPanelBuildingMeshTempTexture = new List<UITexture>(); 
    /// <summary>
    /// Rects collected for the panel or text mesh being built; cleared at the start of each build
    /// step.
    /// </summary>
    static List<UIMeshBuilder.UIBuildingRenderRect> m_ListBuildingRect = new List<UIMeshBuilder.UIBuildingRenderRect>(); 
    /// <summary>
    /// Clip stack; every entry already lies within the entry below it.
    /// </summary>
    static List<UIRect> m_ListClip = new List<UIRect>();  
    /// <summary>
    /// Texts waiting to be parsed, with no duplicates; grouped by owner panel when BuildAllMesh
    /// handles them.
    /// </summary>
    static List<UIText> m_ListBuildText = new List<UIText>();   
    /// <summary>
    /// Reused buffer for the text of every panel, so one glyph request covers all of it.
    /// </summary>
    static StringBuilder m_StringBuilder = new StringBuilder(); 
    /// <summary>
    /// Dirty flag checked by BuildAllMesh; set by any queueing call and by RemoveBuildMesh.
    /// </summary>
    static bool m_bChanged = false; 
    /// <summary>
    /// One quad-sized piece of a panel's mesh. BuildPanel reads m_pRender.m_pOwner on every rect,
    /// so m_pRender must be set before BuildPanel runs.
    /// </summary>
    internal class UIBuildingRenderRect
    {
        internal UIRect m_rcClip = new UIRect(); 
        internal UIRect m_rc = new UIRect(); 
        internal UIRender m_pRender = null;
        internal UIObject m_pObject = null;
        internal Color32 m_Color = Color.white; 
        internal uint m_uMask = 0; 
    }; 
    /// <summary>
    /// Returns the live shared list, so callers see it cleared and refilled by later builds.
    /// </summary>
    internal static List<UIMeshBuilder.UIBuildingRenderRect> GetBuildingRectArray()
    {
        return m_ListBuildingRect; 
    }
    internal static void AddBuildText(UIText pText)
    {
        if (!m_ListBuildText.Contains(pText))
        {
            m_bChanged = true; 
            m_ListBuildText.Add(pText); 
        }
    }
    /// <summary>
    /// Only panels registered in UIManager.m_ListPanel are queued; null, unregistered or already
    /// queued panels leave the flag unchanged.
    /// </summary>
    internal static void AddBuildMesh(UIPanel pPanel)
    {
        if (pPanel != null && UIManager.m_ListPanel.Contains(pPanel) && !m_ListBuildMeshPanel.Contains(pPanel))
        {
            m_bChanged = true; 
            m_ListBuildMeshPanel.Add(pPanel); 
        }
    }
    /// <summary>
    /// Also drops that panel's pending texts, so BuildAllMesh never parses text for a panel that
    /// was removed. Walks backward so RemoveAt does not skip entries.
    /// </summary>
    internal static void RemoveBuildMesh(UIPanel pPanel)
    {
        if (pPanel != null)
        {
            m_bChanged = true; 
            m_ListBuildMeshPanel.Remove(pPanel); 
            for (int i = m_ListBuildText.Count - 1; i >= 0; --i)
            {
                if (m_ListBuildText[i].m_pOwner == pPanel)
                {
                    m_ListBuildText.RemoveAt(i); 
                }
            }
        }
    }
    /// <summary>
    /// bFlushTextMesh is true when the panel is not queued for a mesh rebuild but still has an
    /// instance on the shared text texture. Such a panel gets its text mesh collected and
    /// re-registered on that texture instead of being queued. When there is nothing to parse and
    /// nothing to flush, the panel is just queued for BuildPanel.
    /// </summary>
    static void BuildPanelText(UIPanel pPanel, bool bParseText)
    {
        bool bFlushTextMesh = 
            !m_ListBuildMeshPanel.Contains(pPanel) && 
            UITextGenerator.m_pTexture.ExistPanel(pPanel); 
        if (!bParseText && !bFlushTextMesh)
        {
            AddBuildMesh(pPanel); 
        }
        else
        {
            // Text collection fills the shared rect list, so stale rects from an earlier step must
            // go first.
            m_ListBuildingRect.Clear(); 
            pPanel.m_ObjectCollection.CollectTextMesh(bParseText, bFlushTextMesh);
            if (bFlushTextMesh)
            {
                UITextGenerator.m_pTexture.AddInstance(pPanel); 
            }
            else
            {
                AddBuildMesh(pPanel); 
            }
        }
    }

    internal static void BuildAllMesh()
    {
        // Nothing to do unless something was queued or the text generator demands a full refresh.
        if (!m_bChanged && !UITextGenerator.m_bForceUpdate)
        {
            return; 
        }

        // Cleared before the work runs, so any AddBuildMesh call made during this pass
        // (BuildPanelText makes them) sets it again.
        m_bChanged = false; 

        int panelCount, i;
        if (m_ListBuildText.Count > 0 || (UITextGenerator.m_bForceUpdate == true))
        {
            // Empties the builder while keeping its capacity.
            m_StringBuilder.Remove(0, m_StringBuilder.Length);
            panelCount = UIManager.m_ListPanel.Count;
            for (i = 0; i < panelCount; ++i)
            {
                UIPanel panel = UIManager.m_ListPanel[i];
                panel.m_ObjectCollection.CollectTextString(m_StringBuilder);
            }

           
            //添加玩家使用的字符
            if(RoleInfo.m_strName != null)
                m_StringBuilder.Append(RoleInfo.m_strName);

            // Asks the Unity font to place every glyph currently in use into its texture in one
            // request. This can rebuild the font texture and move existing glyphs.
            UITextGenerator.m_Font.RequestCharactersInTexture(m_StringBuilder.ToString());

            // When the text texture was updated this frame, or a refresh was forced, glyph
            // positions may have changed. In that case every panel's text is re-parsed, not just
            // the queued texts.
            if (UITextGenerator.m_bForceUpdate || UITextGenerator.m_uUpdateTextureFrame == GameRoot.m_uGameFrame)
            {
                UITextGenerator.m_bForceUpdate = false;
                UITextGenerator.m_uUpdateTextureFrame = GameRoot.m_uGameFrame;
                panelCount = UIManager.m_ListPanel.Count;
                for (i = 0; i < panelCount; ++i)
                {
                    BuildPanelText(UIManager.m_ListPanel[i], true);
                }
            }
            else
            {
                // Takes the first pending text, then also parses every other pending text with the
                // same owner. This way each owner panel gets only one BuildPanelText call per
                // pass, however many of its texts changed.
                while (m_ListBuildText.Count > 0)
                {
                    m_ListBuildingRect.Clear();
                    UIText pText = m_ListBuildText[0];
                    m_ListBuildText.RemoveAt(0);

                    UITextGenerator.ParseText(pText);
                    // Backward so RemoveAt leaves the indices still to be visited unchanged.
                    for (i = m_ListBuildText.Count - 1; i >= 0; --i)
                    {
                        if (m_ListBuildText[i].m_pOwner == pText.m_pOwner)
                        {
                            UITextGenerator.ParseText(m_ListBuildText[i]);
                            m_ListBuildText.RemoveAt(i);
                        }
                    }

                    BuildPanelText(pText.m_pOwner, false);
                }
            }

            m_ListBuildText.Clear();
        }//if (m_ListBuildText.Count > 0 || (UITextGenerator.m_bForceUpdate == true))

        // Reads the count after the text stage, because BuildPanelText may have queued more
        // panels.
        panelCount = m_ListBuildMeshPanel.Count;  
        for (i = 0; i < panelCount; ++i)
        {
            BuildPanel(m_ListBuildMeshPanel[i]); 
        }
        m_ListBuildMeshPanel.Clear();  
        // Rebuilds the render list from scratch. It keeps only textures that have at least one
        // panel instance and a loaded Unity texture.
        UIObjectRender.m_ListTextureRendering.Clear(); 
        panelCount = UIManager.m_ListTexture.Count; 
        for (i = 0; i < panelCount; ++i)
        {
            if (UIManager.m_ListTexture[i].m_ListRenderInstance.Count > 0 &&
                UIManager.m_ListTexture[i].m_Texture != null)
            {
                UIObjectRender.m_ListTextureRendering.Add(UIManager.m_ListTexture[i]); 
            }
        }
    }
    /// <summary>
    /// Rebuilds one panel: visible objects add their rects, and the distinct textures those rects
    /// use become the panel's texture set. Textures the panel no longer uses get RemoveInstance and
    /// are dropped from its list. Every texture in use gets AddInstance, even one already in the
    /// list, and is added to the list if missing.
    /// </summary>
    internal static void BuildPanel(UIPanel panel)
    {
        m_ListBuildingRect.Clear();  
        m_ListPanelBuildingMeshTempTexture.Clear(); 
        int renderCount = panel.m_ObjectCollection.m_ListObject.Count;  

        int j = 0;
        for (; j < renderCount; j++)
        {
            if(panel.m_ObjectCollection.m_ListObject[j].m_bVisible)
                panel.m_ObjectCollection.m_ListObject[j].CollectMesh();
        }
        // Read after collection so it counts the rects that the objects' CollectMesh calls
        // appended.
        int rectCount = m_ListBuildingRect.Count; 

        int i = 0; 

        for ( i = 0; i < rectCount; ++i)
        {
            UIBuildingRenderRect pUIRect = m_ListBuildingRect[i]; 

            if (!m_ListPanelBuildingMeshTempTexture.Contains(pUIRect.m_pRender.m_pOwner))
            {
                m_ListPanelBuildingMeshTempTexture.Add(pUIRect.m_pRender.m_pOwner); 
            }
        }

        int textureCount = panel.m_ListTexture.Count;
        // Backward because entries are removed while walking.
        for (i = textureCount - 1; i >= 0; --i)
        {
            if (!m_ListPanelBuildingMeshTempTexture.Contains(panel.m_ListTexture[i]))
            {
                panel.m_ListTexture[i].RemoveInstance(panel);
                panel.m_ListTexture.RemoveAt(i); 
            }
        }
        textureCount = m_ListPanelBuildingMeshTempTexture.Count; 
        for (i = 0; i < textureCount; ++i)
        {
            UITexture pTexture = m_ListPanelBuildingMeshTempTexture[i]; 
            pTexture.AddInstance(panel);

            if (!panel.m_ListTexture.Contains(pTexture))
            {
                panel.m_ListTexture.Add(pTexture); 
            }
        }

        m_ListPanelBuildingMeshTempTexture.Clear(); 
    }

    /// <summary>
    /// Each new rect takes the object's colour and the current top of the clip stack. With an empty
    /// stack the clip spans float.MinValue to float.MaxValue on both axes, so nothing is clipped.
    /// The rect is appended to the shared list before it is returned, and callers fill in the rest.
    /// </summary>
    internal static UIBuildingRenderRect AddBuildingRenderRect(UIObject pObject)
    {
        UIBuildingRenderRect newRect = new UIBuildingRenderRect(); 
        m_ListBuildingRect.Add(newRect); 
        newRect.m_pObject = pObject; 

        newRect.m_Color = pObject.m_Color; 



        if (m_ListClip.Count > 0)
        {
            newRect.m_rcClip.SetRect(m_ListClip[m_ListClip.Count - 1]); 
        }
        else
        {
            newRect.m_rcClip.m_fTop = newRect.m_rcClip.m_fLeft = float.MinValue; 
            newRect.m_rcClip.m_fBottom = newRect.m_rcClip.m_fRight = float.MaxValue;         
        }
        return newRect; 
    }
    /// <summary>
    /// Pushes the intersection of uiRC with the current top clip. For example, top (left 0, top 0,
    /// right 100, bottom 100) and uiRC (-10, 20, 150, 80) give (0, 20, 100, 80). An empty stack
    /// pushes uiRC as it is. Pushes must be matched by PopClipRect.
    /// </summary>
    internal static void PushClipRect(UIRect uiRC)
    {
        UIRect clipRect = new UIRect(); 
        clipRect.SetRect(uiRC); 
        if (m_ListClip.Count > 0)
        {
            UIRect curRect = m_ListClip[m_ListClip.Count - 1]; 
            // Left and top move inward to the larger value, and right and bottom to the smaller.
            // This treats top as less than bottom.
            if (clipRect.m_fLeft < curRect.m_fLeft)
                clipRect.m_fLeft = curRect.m_fLeft; 

            if (clipRect.m_fTop < curRect.m_fTop)
                clipRect.m_fTop = curRect.m_fTop; 

            if (clipRect.m_fRight > curRect.m_fRight)
                clipRect.m_fRight = curRect.m_fRight; 

            if (clipRect.m_fBottom > curRect.m_fBottom)
                clipRect.m_fBottom = curRect.m_fBottom; 
        }
        m_ListClip.Add(clipRect); 
    }
    internal static void PopClipRect()
    {
        // Popping an empty stack is ignored.
        if (m_ListClip.Count > 0)
        {
            m_ListClip.RemoveAt(m_ListClip.Count - 1); 
        }
    }
};	//	UIMeshBuilder
