/*
 * A scrolling list widget that stamps out rows from templates and lays them out along one axis.
 * LoadConfig or CloneFrom fill the row templates, and Initialize must run next: it sets the
 * viewport length, gives it to the scroll helper and registers for per-frame updates. AddLine
 * clones a template into an Element, AdjustSize totals the content length for the scroll helper,
 * and AdjustElementVisible turns the slider value into each row's offset and each child's screen
 * position; CollectMesh then draws only rows inside the viewport. A press is not passed to a child
 * at once: it waits until the scroll helper's delay runs out or the finger lifts, so a drag is not
 * taken as a tap. OnUpdate also drives a slide-in animation, tick sounds as the slider crosses
 * fixed steps, and optional scaling by distance from the screen centre.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list control whose rows are clones of template collections, scrolled by a UIScrollCalculate
/// that it owns.
/// </summary>
internal class UIList : UIObject {
    /// <summary>
    /// When true, AddLine records each child's base rect and OnUpdate rescales every row by how far
    /// its first object's centre is from the horizontal screen centre.
    /// </summary>
    internal bool m_bElementVariation = false;
    /// <summary>
    /// Distance at which the scale bonus falls to zero, because the cosine argument reaches pi/2
    /// there.
    /// </summary>
    internal float m_fBaseDis = 300f;
    /// <summary>
    /// Extra scale at the screen centre; with 0.2 a centred row is drawn at 1.2.
    /// </summary>
    internal float m_addScale = 0.2f;
    internal UIManager.UICallBackDelegate m_pCallBack = null;
    /// <summary>
    /// Invoked at most once per press, when the list is dragged past its end; m_bRequestedMore
    /// blocks repeats and OnMouseDown clears it.
    /// </summary>
    internal UIManager.UICallBackDelegate m_pRequestMore = null;
    internal bool m_bHorizontal = false;
    internal bool m_bRollEnable = true;
    internal bool m_bRequestedMore = false;
    /// <summary>
    /// Set while any child still has an entrance animation running; while it is true, OnUpdate lays
    /// out every row on every frame.
    /// </summary>
    internal bool m_bObjectAnimEnable = false;
    /// <summary>
    /// Circle mode bends rows along an arc of radius m_fRadius; m_fCirclePercent is the share of a
    /// half circle the viewport maps onto.
    /// </summary>
    internal bool m_bCircle = false;
    internal bool m_bCircleRightBottom = false;
    /// <summary>
    /// When true, drawing is clipped to the list rect and a row counts as hidden as soon as its
    /// start passes the viewport end.
    /// </summary>
    internal bool m_bClipOut = true;
    /// <summary>
    /// When true, PointInObject claims a point only if a clickable child lies under it, so empty
    /// areas of the list return false.
    /// </summary>
    internal bool m_bIgnoreNoEvent = false;
    internal float m_fRadius = 0f;
    internal float m_fCirclePercent = 1f;
    internal float m_fCircleOffsetX = 0f;
    internal float m_fCircleOffsetY = 0f;
    /// <summary>
    /// Slider value the current layout was built from; OnUpdate compares it with the scroll slider
    /// to tell when a re-layout is due.
    /// </summary>
    internal float m_fSliderValue = 0f;
    internal float m_fElementSize = 0f;
    /// <summary>
    /// Viewport length along the scroll axis (width if horizontal, else height), set in Initialize.
    /// </summary>
    internal float m_fListSize = 0f;
    internal float m_fAnimSpeed = 0f;
    internal uint m_uAnimStartFrame = 0u;
    /// <summary>
    /// Index of the first row that has not yet been given a slide-in start offset by ResetAnim.
    /// </summary>
    internal int m_uAnimStartIndex = 0;
    internal string m_strSplitAudio = "audio/yinxiao_hualun.wav.audio";
    /// <summary>
    /// Spacing of the tick steps; 0 turns ticks off. m_nSplitCurrent is -1 until the first step is
    /// known, so the first assignment plays no sound.
    /// </summary>
    internal float m_fSplitSize = 0f;
    internal float m_fSplitOffset = 0f;
    internal int m_nSplitCurrent = -1;
    internal UIScrollCalculate m_Scroll = new UIScrollCalculate();
    /// <summary>
    /// Press position; OnMouseMove measures the total drag from this point, not from the previous
    /// move.
    /// </summary>
    internal Vector2 m_vClickPoint = Vector2.zero;
    internal UIRender m_pSelectLineRender = null;
    /// <summary>
    /// m_pClickElement is the row pressed but not yet confirmed, m_pSelectElement is the confirmed
    /// row, and m_pPushObject is the child that got the forwarded press.
    /// </summary>
    internal UIList.Element m_pClickElement = null;
    internal UIList.Element m_pSelectElement = null;
    internal UIObject m_pPushObject = null;
    /// <summary>
    /// m_ListType holds the templates; each row in m_ListElement owns its own cloned collection and
    /// destroys it when removed.
    /// </summary>
    internal List<UIList.Element> m_ListType = new List<UIList.Element>();
    internal List<UIList.Element> m_ListElement = new List<UIList.Element>();
    internal UIList() {
        m_eType = UIObject.UIObjectType.List;
        // Gives the scroll helper a reference back to this list.
        m_Scroll.m_Owner = this;
    }
    /// <summary>
    /// Rows are destroyed first through Clear, then the template collections, then the per-frame
    /// update is deregistered.
    /// </summary>
    internal override void Destroy() {
        Clear();
        for (int count = m_ListType.Count, i = 0; i < count; i++) {
            UIList.Element type = m_ListType[i];
            type.m_Collection.Destroy();
        }
        m_ListType.Clear();
        UIManager.DeregisterUpdate(this);
    }
    /// <summary>
    /// Copies layout flags and deep-clones each template; the select-line render is shared, not
    /// cloned. Live rows are not copied, and sizes come later from Initialize.
    /// </summary>
    internal override void CloneFrom(UIObject obj) {
        UIList source = (UIList)obj;
        m_bHorizontal = source.m_bHorizontal;
        m_pSelectLineRender = source.m_pSelectLineRender;
        m_bElementVariation = source.m_bElementVariation;
        for (int count = source.m_ListType.Count, i = 0; i < count; i++) {
            UIList.Element type = new UIList.Element();
            type.m_fSize = source.m_ListType[i].m_fSize;
            type.m_Collection = source.m_ListType[i].m_Collection.Clone();
            m_ListType.Add(type);
        }
    }
    /// <summary>
    /// Each &lt;collect&gt; child becomes one row template. Every template loads from the same
    /// starting z, and the smallest z any of them reaches is handed back; e.g. starting at 10,
    /// templates ending at 8 and 6 return 6.
    /// </summary>
    internal override void LoadConfig(System.Security.SecurityElement node, ref float fPositionZ) {
        float minZ = fPositionZ;
        m_bElementVariation = GameFile.GetXMLBoolValue(node, "variationtype", false);
        // Here the default for horizontal is true, even though the field itself starts as false.
        m_bHorizontal = GameFile.GetXMLBoolValue(node, "horizontal", true);
        m_pSelectLineRender = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "select", null));
        UIList.Element type;
        float z;
        foreach (System.Security.SecurityElement child in node.Children) {
            if (child.Tag == "collect") {
                type = new UIList.Element();
                type.m_fSize = GameFile.GetXMLFloatValue(child, "size", 1f);
                type.m_Collection = new UIObjectCollection();
                z = fPositionZ;
                type.m_Collection.LoadConfig(child, ref z, m_pOwner);
                if (z < minZ) {
                    minZ = z;
                }
                m_ListType.Add(type);
            }
        }
        fPositionZ = minZ;
    }
    /// <summary>
    /// Needs the final width and height, because the viewport length is taken from them.
    /// </summary>
    internal override void Initialize() {
        if (m_bHorizontal) {
            m_fListSize = m_fWidth;
        } else {
            m_fListSize = m_fHeight;
        }
        m_Scroll.m_fSliderRange = m_fListSize;
        UIManager.RegisterUpdate(this);
    }
    /// <summary>
    /// Draws the children of visible rows, then a highlight bar behind the selected or pressed row.
    /// </summary>
    internal override void CollectMesh() {
        if (m_bClipOut) UIMeshBuilder.PushClipRect(m_Rect);
        int count = m_ListElement.Count;
        UIList.Element element;
        for (int i = 0; i < count; i++) {
            element = m_ListElement[i];
            bool hidden;
            // Example: offset -50, size 40, scale 1 gives -10 < 0, so the row is hidden. Without
            // clipping, a row stays drawn until its offset is one scaled size past the end, which
            // leaves room for rows that overhang.
            if (m_bClipOut) hidden = element.m_fOffset + element.m_fSize * element.m_fScale < 0f || element.m_fOffset >= m_fListSize; else hidden = element.m_fOffset + element.m_fSize * element.m_fScale < 0f || element.m_fOffset - element.m_fSize * element.m_fScale >= m_fListSize;
            if (!hidden) {
                UIObjectCollection collection = element.m_Collection;
                for (int objCount = collection.m_ListObject.Count, j = 0; j < objCount; j++) {
                    if (collection.m_ListObject[j].m_bVisible) {
                        collection.m_ListObject[j].CollectMesh();
                    }
                }
            }
        }
        // The selected row wins over the pressed one. The bar uses the unscaled size, spans the
        // whole cross axis and starts at 0 on that axis.
        if ((m_pSelectElement != null || m_pClickElement != null) && m_pSelectLineRender != null) {
            element = m_pSelectElement != null ? m_pSelectElement : m_pClickElement;
            if (element.m_fOffset + element.m_fSize >= 0f && element.m_fOffset < m_fListSize) {
                UIMeshBuilder.UIBuildingRenderRect rect = UIMeshBuilder.AddBuildingRenderRect(this);
                rect.m_pRender = m_pSelectLineRender;
                if (m_bHorizontal) {
                    rect.m_rc.m_fLeft = m_Rect.m_fLeft + element.m_fOffset;
                    rect.m_rc.m_fTop = 0f;
                    rect.m_rc.m_fRight = rect.m_rc.m_fLeft + element.m_fSize;
                    rect.m_rc.m_fBottom = m_Rect.m_fBottom;
                } else {
                    rect.m_rc.m_fLeft = 0f;
                    rect.m_rc.m_fTop = m_Rect.m_fTop + element.m_fOffset;
                    rect.m_rc.m_fRight = m_Rect.m_fRight;
                    rect.m_rc.m_fBottom = rect.m_rc.m_fTop + element.m_fSize;
                }
            }
        }
        if (m_bClipOut) UIMeshBuilder.PopClipRect();
    }
    /// <summary>
    /// Resets press state and lets the scroll helper decide between tap and drag; the press reaches
    /// a child later, through ProcessPrepareMouseDown.
    /// </summary>
    internal override void OnMouseDown(InputManager.InputState state) {
        m_pSelectElement = null;
        m_pClickElement = null;
        m_pPushObject = null;
        m_bRequestedMore = false;
        m_Scroll.OnMouseDown();
        m_vClickPoint.x = state.m_fX;
        m_vClickPoint.y = state.m_fY;
    }
    /// <summary>
    /// Runs only when the scroll helper's OnMouseUP returns false.
    /// </summary>
    internal override void OnMouseUP(InputManager.InputState state) {
        if (!m_Scroll.OnMouseUP()) {
            // A press whose delay is still pending is resolved now, so a quick tap still reaches
            // the row before the release is handled.
            if (m_Scroll.m_fDestTimeEnd > 0f) {
                ProcessPrepareMouseDown();
            }
            if (m_pPushObject != null) {
                m_pPushObject.OnMouseUP(state);
            }
            // The press counts as a selection only if the release lands on the same row; then the
            // callback is queued and the mesh rebuilt so the highlight moves.
            if (m_pClickElement != null) {
                int index;
                UIList.Element focus = GetFocusElement(state.m_fX, state.m_fY, out index);
                if (focus == m_pClickElement) {
                    m_pSelectElement = m_pClickElement;
                    UIManager.SetUIEvent(this, m_pCallBack);
                } else {
                    m_pSelectElement = null;
                }
                m_pClickElement = null;
                UIMeshBuilder.AddBuildMesh(m_pOwner);
            }
        }
    }
    /// <summary>
    /// delta is the drag along the scroll axis since the press.
    /// </summary>
    internal override void OnMouseMove(InputManager.InputState state) {
        float delta = 0f;
        if (m_bHorizontal) {
            delta = state.m_fX - m_vClickPoint.x;
        } else {
            delta = state.m_fY - m_vClickPoint.y;
        }
        if (m_bRollEnable) {
            m_Scroll.OnMouseMove(delta);
            // Once scrolling starts, the pressed child's pressed look is undone by type and it is
            // dropped, so the later release does not reach it.
            if (m_Scroll.m_bRolling && m_pPushObject != null) {
                switch (m_pPushObject.m_eType) {
                case UIObject.UIObjectType.Image:
                    ((UIImage)m_pPushObject).m_bClicked = false;
                    if (((UIImage)m_pPushObject).m_bClickScale) {
                        UIMeshBuilder.AddBuildMesh(m_pPushObject.m_pOwner);
                    }
                    break;
                case UIObject.UIObjectType.Button:
                    UIButton button = (UIButton)m_pPushObject;
                    // Only state 1 is reset to 0; other button states are left as they are.
                    if (button.GetState() == 1) {
                        button.SetState(0);
                    }
                    break;
                case UIObject.UIObjectType.Icon:
                    ((UIIcon)m_pPushObject).m_bClicked = false;
                    UIMeshBuilder.AddBuildMesh(m_pPushObject.m_pOwner);
                    break;
                case UIObject.UIObjectType.Object3D:
                    UIObject3D object3D = (UIObject3D)m_pPushObject;
                    object3D.m_fClickScale = 1f;
                    object3D.SetScale(object3D.m_fObjectScale);
                    break;
                }
                m_pPushObject = null;
            }
            // Runs only when content is longer than the viewport and the target slider is more
            // than half a viewport past its maximum; e.g. range 400 and max 1000 trigger above
            // 1200.
            if (!m_bRequestedMore && m_Scroll.m_fSliderRange < m_Scroll.m_fElementRange) {
                if (m_Scroll.m_fDestSlider > m_Scroll.m_fSliderMax + m_Scroll.m_fSliderRange / 2f) {
                    m_bRequestedMore = true;
                    if (m_pRequestMore != null) {
                        m_pRequestMore();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Slide-in step: each row's cross-axis offset m_fAnim shrinks by speed times frame time, and
    /// rows before the first visible one snap to rest.
    /// </summary>
    private void UpdateAnim() {
        int count = m_ListElement.Count;
        int firstVisible = 0;
        UIList.Element element;
        for (int i = 0; i < count; i++) {
            element = m_ListElement[i];
            // If no row is visible, firstVisible stays 0.
            if (element.m_fOffset + element.m_fSize >= 0f && element.m_fOffset < m_fListSize) {
                firstVisible = i;
                break;
            }
        }
        float maxAnim = m_bHorizontal ? m_fHeight : m_fWidth;
        for (int i = 0; i < count; i++) {
            element = m_ListElement[i];
            element.m_fAnim -= m_fAnimSpeed * GameRoot.m_fTimeSinceLastFrame;
            if (firstVisible > i) {
                element.m_fAnim = 0f;
            } else if (firstVisible == i && element.m_fAnim > maxAnim) {
                float excess = element.m_fAnim - maxAnim;
                for (int j = i; j < count; j++) {
                    m_ListElement[j].m_fAnim -= excess;
                }
            }
            if (element.m_fAnim < 0f) {
                element.m_fAnim = 0f;
                // Once a row that has come to rest lies past the viewport end, all later rows are
                // snapped to rest and the animation stops, since their motion would not be seen.
                if (element.m_fOffset > m_fListSize) {
                    for (int j = i + 1; j < count; j++) {
                        m_ListElement[j].m_fAnim = 0f;
                    }
                    m_fAnimSpeed = 0f;
                }
            }
        }
        AdjustElementVisible();
    }
    /// <summary>
    /// Per-frame driver: scroll physics, the delayed press, tick sounds, layout and scale
    /// variation.
    /// </summary>
    internal override void OnUpdate() {
        if (!m_Scroll.OnUpdate()) {
            // When the press delay runs out while the scroll helper is active and not moving, the
            // press is passed to the child.
            if (m_Scroll.m_bActive && m_Scroll.m_fDestTimeEnd > 0f && m_Scroll.m_fDestTimeEnd < GameRoot.m_fTimeSinceGameStart) {
                m_Scroll.m_fDestTimeEnd = 0f;
                ProcessPrepareMouseDown();
            }
        }
        if (m_fSliderValue != m_Scroll.m_fSlider) {
            m_fSliderValue = m_Scroll.m_fSlider;
            if (m_fSplitSize > 0f) {
                // Example: slider 150, range 400, offset 0, split 100 gives (150 + 200) / 100 =
                // 3.5, so step 3; content 1000 caps the step at 11.
                int split = (int)((m_fSliderValue + m_Scroll.m_fSliderRange / 2f + m_fSplitOffset) / m_fSplitSize);
                int maxSplit = (int)((m_fElementSize - m_fSplitOffset) / m_fSplitSize) + 1;
                split = Mathf.Max(0, Mathf.Min(split, maxSplit));
                if (m_nSplitCurrent != split) {
                    if (m_nSplitCurrent >= 0) {
                        int steps = Mathf.Abs(split - m_nSplitCurrent);
                        // The loop runs steps + 1 times, so moving from step 3 to 5 plays the
                        // sound three times.
                        for (int i = 0; i <= steps; i++) {
                            AudioManager.Play(m_strSplitAudio, false);
                        }
                    }
                    m_nSplitCurrent = split;
                }
            }
            AdjustElementVisible();
        }
        if (m_bObjectAnimEnable) {
            AdjustElementVisible();
        }
        // Animation starts only on frames strictly after the start frame.
        if (m_fAnimSpeed > 0f && m_uAnimStartFrame < GameRoot.m_uGameFrame) {
            UpdateAnim();
        }
        // Scale is 1 + cos(d / (base / (pi/2))) * add, with d capped at base. With base 300 and
        // add 0.2: d=0 gives 1.2, d=150 gives about 1.141, d>=300 gives 1. The distance is always
        // horizontal, and every row needs m_BaseImg set by AddLine.
        if (m_bElementVariation) {
            for (int i = 0; i < m_ListElement.Count; i++) {
                float center = m_ListElement[i].m_BaseImg.m_Rect.m_fLeft + m_ListElement[i].m_BaseImg.m_fWidth / 2f;
                float distance = Mathf.Abs(center - UIManager.m_fScreenWidth / 2f);
                if (distance > m_fBaseDis) {
                    distance = m_fBaseDis;
                }
                float scale = 1f + Mathf.Cos(distance / (m_fBaseDis / 1.5707964f)) * m_addScale;
                SetScale(scale, m_ListElement[i]);
            }
        }
    }
    /// <summary>
    /// Returns the first row, in list order, that has any child containing the point. On a miss
    /// nIndex is 0 as well, so callers must check the row for null.
    /// </summary>
    internal UIList.Element GetFocusElement(float fX, float fY, out int nIndex) {
        for (int count = m_ListElement.Count, i = 0; i < count; i++) {
            UIList.Element element = m_ListElement[i];
            for (int j = 0; j < element.m_Collection.m_ListObject.Count; j++) {
                UIObject obj = element.m_Collection.m_ListObject[j];
                if (obj.PointInObject(fX, fY)) {
                    nIndex = i;
                    return element;
                }
            }
        }
        nIndex = 0;
        return null;
    }
    /// <summary>
    /// Handles the delayed press: it finds the row under the saved click point and the last-listed
    /// child in it that contains the point.
    /// </summary>
    private void ProcessPrepareMouseDown() {
        UIObject pushObject = null;
        int index;
        UIList.Element element = GetFocusElement(m_vClickPoint.x, m_vClickPoint.y, out index);
        if (element != null) {
            int count = element.m_Collection.m_ListObject.Count;
            for (int i = count - 1; i >= 0; i--) {
                if (element.m_Collection.m_ListObject[i].PointInObject(m_vClickPoint.x, m_vClickPoint.y)) {
                    pushObject = element.m_Collection.m_ListObject[i];
                    break;
                }
            }
        }
        // Pressing the already selected row keeps the selection and only changes the target child;
        // any other row becomes the click candidate and the mesh is rebuilt for its highlight.
        if (m_pSelectElement != null && m_pSelectElement == element) {
            m_pPushObject = pushObject;
        } else {
            m_pSelectElement = null;
            m_pPushObject = pushObject;
            m_pClickElement = element;
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
        if (m_pPushObject != null) {
            // A new input state whose last position equals the current one, so the child sees a
            // press with no movement.
            InputManager.InputState state = new InputManager.InputState();
            state.m_fX = m_vClickPoint.x;
            state.m_fXLast = m_vClickPoint.x;
            state.m_fY = m_vClickPoint.y;
            state.m_fYLast = m_vClickPoint.y;
            m_pPushObject.OnMouseDown(state);
        }
    }
    /// <summary>
    /// Clones template nType into a new row; an index at or past the template count returns null.
    /// nInsert -1 appends. With bAdjustSize false the caller must call AdjustSize afterwards, or
    /// offsets and scroll range stay stale.
    /// </summary>
    internal UIList.Element AddLine(int nType = 0, bool bAdjustSize = false, bool bAnim = true, int nInsert = -1) {
        if (nType >= m_ListType.Count) {
            return null;
        }
        UIList.Element element = new UIList.Element();
        element.m_Collection = m_ListType[nType].m_Collection.Clone();
        element.m_fOffset = 0f;
        element.m_fSize = m_ListType[nType].m_fSize;
        element.m_UserData = null;
        element.m_bObjectAnimEnable = false;
        element.m_fObjectAnimStartTime = 0f;
        UIObject obj;
        // Only children with a positive animation length mark the row as animating, starting on
        // the next frame.
        if (bAnim) {
            m_bObjectAnimEnable = true;
            for (int i = element.m_Collection.m_ListObject.Count - 1; i >= 0; i--) {
                obj = element.m_Collection.m_ListObject[i];
                if (obj.m_fAnimLength > 0f) {
                    element.m_bObjectAnimEnable = true;
                    element.m_uObjectAnimStartFrame = GameRoot.m_uGameFrame + 1u;
                }
            }
        } else {
            // Without animation, children are marked finished so layout puts them straight at
            // rest.
            for (int i = element.m_Collection.m_ListObject.Count - 1; i >= 0; i--) {
                obj = element.m_Collection.m_ListObject[i];
                obj.m_fAnimLength = 0f;
                obj.m_bAnimComplete = true;
            }
        }
        if (nInsert >= 0) {
            m_ListElement.Insert(nInsert, element);
        } else {
            m_ListElement.Add(element);
        }
        if (bAdjustSize) {
            AdjustSize();
        }
        // The first child is cast to UIImage and becomes the anchor; the others take it as their
        // father. Base rects are captured from the children's current rects, and anchored children
        // also record their distances to the anchor.
        if (m_bElementVariation) {
            UIImage baseImg = null;
            for (int i = 0; i < element.m_Collection.m_ListObject.Count; i++) {
                obj = element.m_Collection.m_ListObject[i];
                if (obj != null) {
                    if (i == 0) {
                        baseImg = (UIImage)obj;
                        element.m_BaseImg = baseImg;
                    } else {
                        obj.m_uFatherObj = baseImg;
                    }
                    SetBasePos(obj);
                    if (obj.m_uOppositeType != 0u) {
                        SetOppositeDistance(obj);
                    }
                }
            }
        }
        return element;
    }
    /// <summary>
    /// Rebuilds each child's rect from its saved base, grown equally on both sides. Example: base
    /// 100 wide from 10 to 110 at scale 1.2 gives width 120, growth 20, so left 0 and right 120.
    /// Text size and 3D scale are scaled too, anchors are reapplied, and AdjustSize runs again.
    /// </summary>
    private void SetScale(float fScale, UIList.Element element) {
        for (int i = 0; i < element.m_Collection.m_ListObject.Count; i++) {
            UIObject obj = element.m_Collection.m_ListObject[i];
            if (obj != null) {
                // Requires m_UserData to hold the ObjBasePos that SetBasePos stored.
                UIList.ObjBasePos basePos = (UIList.ObjBasePos)obj.m_UserData;
                float baseWidth = basePos.m_baseWidth;
                float baseHeight = basePos.m_baseHeight;
                float width = basePos.m_baseWidth * fScale;
                float height = basePos.m_baseHeight * fScale;
                float growX = Mathf.Abs(width - baseWidth);
                float growY = Mathf.Abs(height - baseHeight);
                float left = basePos.m_baseLeft - growX / 2f;
                float right = basePos.m_baseRight + growX / 2f;
                float top = basePos.m_baseTop - growY / 2f;
                float bottom = basePos.m_baseBottom + growY / 2f;
                obj.m_Rect.m_fLeft = left;
                obj.m_Rect.m_fRight = right;
                obj.m_Rect.m_fTop = top;
                obj.m_Rect.m_fBottom = bottom;
                obj.InitPosition();
                float value;
                if (obj is UIText) {
                    value = basePos.m_baseFontSize * fScale;
                    ((UIText)obj).SetFontSize((uint)Mathf.RoundToInt(value));
                }
                if (obj is UIObject3D) {
                    value = basePos.m_baseScale * fScale;
                    ((UIObject3D)obj).SetScale(value);
                }
                AdjustPos(obj);
            }
        }
        AdjustSize();
    }
    /// <summary>
    /// Puts the child back at its recorded distance from the father. Types 1-8 pin left+top, top,
    /// right+top, left, right, left+bottom, bottom and right+bottom; other values keep the current
    /// position.
    /// </summary>
    private void AdjustPos(UIObject obj) {
        UIObject father = obj.m_uFatherObj;
        if (father == null) {
            return;
        }
        float fatherX, fatherY;
        father.GetWorldPosition(out fatherX, out fatherY);
        float x, y;
        obj.GetWorldPosition(out x, out y);
        float newX, newY;
        switch (obj.m_uOppositeType) {
        case 1:
            newX = fatherX + obj.m_OppositeDistance.m_fLeft;
            newY = fatherY + obj.m_OppositeDistance.m_fTop;
            break;
        case 2:
            newX = x;
            newY = fatherY + obj.m_OppositeDistance.m_fTop;
            break;
        case 3:
            // Example: father at x 50, width 100, distance -20 gives 50 + 100 - 20 = 130.
            newX = fatherX + father.m_fWidth + obj.m_OppositeDistance.m_fRight;
            newY = fatherY + obj.m_OppositeDistance.m_fTop;
            break;
        case 4:
            newX = fatherX + obj.m_OppositeDistance.m_fLeft;
            newY = y;
            break;
        case 5:
            newX = fatherX + father.m_fWidth + obj.m_OppositeDistance.m_fRight;
            newY = y;
            break;
        case 6:
            newX = fatherX + obj.m_OppositeDistance.m_fLeft;
            newY = fatherY + father.m_fHeight + obj.m_OppositeDistance.m_fDown;
            break;
        case 7:
            newX = x;
            newY = fatherY + father.m_fHeight + obj.m_OppositeDistance.m_fDown;
            break;
        case 8:
            newX = fatherX + father.m_fWidth + obj.m_OppositeDistance.m_fRight;
            newY = fatherY + father.m_fHeight + obj.m_OppositeDistance.m_fDown;
            break;
        default:
            newX = x;
            newY = y;
            break;
        }
        obj.SetWorldPosition(newX, newY);
        obj.InitPosition();
    }
    /// <summary>
    /// Records the child's top-left offset from each edge of its father; the right and bottom
    /// offsets are measured to the father's far edges, so they are negative for a child inside it.
    /// </summary>
    private void SetOppositeDistance(UIObject obj) {
        UIObject father = obj.m_uFatherObj;
        if (father == null) {
            return;
        }
        float fatherX, fatherY;
        father.GetWorldPosition(out fatherX, out fatherY);
        float x, y;
        obj.GetWorldPosition(out x, out y);
        obj.m_OppositeDistance.m_fLeft = x - fatherX;
        obj.m_OppositeDistance.m_fTop = y - fatherY;
        obj.m_OppositeDistance.m_fRight = x - (fatherX + father.m_fWidth);
        obj.m_OppositeDistance.m_fDown = y - (fatherY + father.m_fHeight);
    }
    /// <summary>
    /// Snapshot of init size, current rect, font size or 3D scale, stored in m_UserData and
    /// overwriting what was there.
    /// </summary>
    private void SetBasePos(UIObject obj) {
        UIList.ObjBasePos basePos = new UIList.ObjBasePos();
        basePos.m_baseWidth = obj.m_fInitWidth;
        basePos.m_baseHeight = obj.m_fInitHeight;
        basePos.m_baseTop = obj.m_Rect.m_fTop;
        basePos.m_baseBottom = obj.m_Rect.m_fBottom;
        basePos.m_baseLeft = obj.m_Rect.m_fLeft;
        basePos.m_baseRight = obj.m_Rect.m_fRight;
        if (obj is UIText) {
            basePos.m_baseFontSize = ((UIText)obj).m_uFontSize;
        }
        if (obj is UIObject3D) {
            basePos.m_baseScale = ((UIObject3D)obj).m_fObjectScale;
        }
        obj.m_UserData = basePos;
    }
    /// <summary>
    /// Destroys the row's collection; selection and the pushed child are cleared only when the
    /// removed row was the selected one.
    /// </summary>
    internal void RemoveLine(UIList.Element pElement, bool bAdjustSize = true) {
        m_ListElement.Remove(pElement);
        pElement.m_Collection.Destroy();
        if (pElement == m_pSelectElement) {
            m_pPushObject = null;
            m_pSelectElement = null;
        }
        if (bAdjustSize) {
            AdjustSize();
        }
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    /// <summary>
    /// Totals the unscaled row sizes. The slider value is synced before the scroll helper gets the
    /// new size, so the re-layout uses the current position.
    /// </summary>
    internal void AdjustSize() {
        int count = m_ListElement.Count;
        m_fElementSize = 0f;
        for (int i = 0; i < count; i++) {
            m_fElementSize += m_ListElement[i].m_fSize;
        }
        m_fSliderValue = m_Scroll.m_fSlider;
        m_Scroll.SetElementSize(m_fElementSize);
        AdjustElementVisible();
    }
    /// <summary>
    /// Main layout pass: each row's offset starts at -slider and advances by its scaled size, then
    /// every child is placed from its template position, the list rect, the slide-in offset, any
    /// entrance animation and circle placement.
    /// </summary>
    internal void AdjustElementVisible() {
        float offset = -m_fSliderValue;
        int count = m_ListElement.Count;
        // Cleared here and set again below by any child still animating, so it stays true only
        // while some animation is unfinished.
        m_bObjectAnimEnable = false;
        for (int i = 0; i < count; i++) {
            UIList.Element element = m_ListElement[i];
            if (m_bCircle && i == 0) {
                // In circle mode the first row's centre, not its start, sits at the slider origin.
                offset -= element.m_fSize * element.m_fScale * 0.5f;
            }
            element.m_fOffset = offset;
            offset += element.m_fSize * element.m_fScale;
            float animTime = 0f;
            // The first pass after the start frame records a start time, and later passes measure
            // the time since then; the row flag is cleared and set again by children that are
            // still moving.
            if (element.m_bObjectAnimEnable) {
                element.m_bObjectAnimEnable = false;
                if (m_uAnimStartFrame <= GameRoot.m_uGameFrame) {
                    if (element.m_fObjectAnimStartTime == 0f) {
                        element.m_fObjectAnimStartTime = GameRoot.m_fTimeSinceGameStart;
                    } else {
                        animTime = GameRoot.m_fTimeSinceGameStart - element.m_fObjectAnimStartTime;
                    }
                }
            }
            float circleX = 0f;
            float circleY = 0f;
            float x, y;
            if (m_bCircle) {
                bool hidden;
                if (m_bClipOut) hidden = element.m_fOffset + element.m_fSize * element.m_fScale < 0f || element.m_fOffset >= m_fListSize; else hidden = element.m_fOffset + element.m_fSize * element.m_fScale < 0f || element.m_fOffset - element.m_fSize * element.m_fScale >= m_fListSize;
                if (!hidden) {
                    // ratio is the row centre as a share of the viewport. With percent 1, ratio
                    // 0.25 gives angle pi/4 and ratio 0.5 gives 0, the top of the arc. With
                    // percent 0.5 the ends fold to pi/4, so the arc covers a quarter circle.
                    float ratio = (element.m_fOffset + element.m_fSize * element.m_fScale / 2f) / m_fListSize;
                    float angle = ratio * 3.1415927f * m_fCirclePercent + 3.1415927f * (1f - m_fCirclePercent) * 0.5f;
                    if (ratio <= 0.5f) {
                        angle = 1.5707964f - angle;
                    } else {
                        angle -= 1.5707964f;
                    }
                    if (m_bHorizontal) {
                        if (ratio <= 0.5f) {
                            x = m_fWidth / 2f - Mathf.Sin(angle) * m_fRadius;
                            y = Mathf.Cos(angle) * m_fRadius;
                        } else {
                            x = Mathf.Sin(angle) * m_fRadius + m_fWidth / 2f;
                            y = Mathf.Cos(angle) * m_fRadius;
                        }
                        // Height is measured from the top of the arc; the RightBottom flag mirrors
                        // it, otherwise it is moved down by the list height.
                        circleX = x - element.m_fSize / 2f;
                        circleY = y - m_fRadius;
                        if (m_bCircleRightBottom) {
                            circleY = -circleY;
                        } else {
                            circleY += m_fHeight;
                        }
                    } else {
                        if (ratio <= 0.5f) {
                            x = Mathf.Cos(angle) * m_fRadius;
                            y = m_fListSize / 2f - Mathf.Sin(angle) * m_fRadius;
                        } else {
                            x = Mathf.Cos(angle) * m_fRadius;
                            y = Mathf.Sin(angle) * m_fRadius + m_fListSize / 2f;
                        }
                        circleX = x - m_fRadius;
                        circleY = y - element.m_fSize / 2f;
                        if (m_bCircleRightBottom) {
                            circleX = -circleX;
                        } else {
                            circleX += m_fWidth;
                        }
                    }
                }
                // Hidden rows get only the fixed circle offsets, because the arc terms stay 0.
                circleX += m_fCircleOffsetX;
                circleY += m_fCircleOffsetY;
            }
            for (int objCount = element.m_Collection.m_ListObject.Count, j = 0; j < objCount; j++) {
                UIObject obj = element.m_Collection.m_ListObject[j];
                float animX = 0f;
                float animY = 0f;
                // factor = (length - elapsed)^accel. Example: length 0.5, accel 2, elapsed 0.2
                // gives 0.09, so an animX of 1000 puts the child 90 away. Once elapsed reaches the
                // length the factor is 0 and the child is marked done.
                if (obj.m_fAnimLength > 0f && !obj.m_bAnimComplete) {
                    float animFactor = 0f;
                    if (obj.m_fAnimLength > animTime) {
                        animFactor = Mathf.Pow(obj.m_fAnimLength - animTime, obj.m_fAnimAccel);
                    } else {
                        obj.m_bAnimComplete = true;
                    }
                    animX = obj.m_fAnimX * animFactor;
                    animY = obj.m_fAnimY * animFactor;
                    element.m_bObjectAnimEnable = true;
                    m_bObjectAnimEnable = true;
                }
                if (m_bHorizontal) {
                    if (m_bCircle) {
                        x = obj.m_fInitX + m_Rect.m_fLeft + animX + circleX;
                        if (m_bCircleRightBottom) {
                            y = obj.m_fInitY + m_Rect.m_fTop + element.m_fAnim + animY + circleY;
                        } else {
                            y = obj.m_fInitY + m_Rect.m_fTop + element.m_fAnim + animY + circleY - element.m_fSize;
                        }
                    } else {
                        x = obj.m_fInitX + element.m_fOffset + m_Rect.m_fLeft + animX;
                        y = obj.m_fInitY + m_Rect.m_fTop + element.m_fAnim + animY;
                    }
                } else {
                    if (m_bCircle) {
                        if (m_bCircleRightBottom) {
                            x = obj.m_fInitX + m_Rect.m_fLeft + element.m_fAnim + animX + circleX;
                        } else {
                            x = obj.m_fInitX + m_Rect.m_fLeft + element.m_fAnim + animX + circleX - element.m_fSize;
                        }
                        y = obj.m_fInitY + m_Rect.m_fTop + animY + circleY;
                    } else {
                        x = obj.m_fInitX + m_Rect.m_fLeft + element.m_fAnim + animX;
                        y = obj.m_fInitY + element.m_fOffset + m_Rect.m_fTop + animY;
                    }
                }
                // Shifts by half the growth so scaled rows grow about their centre; width 100 at
                // scale 1.2 moves left by 10.
                x -= (float)(obj.m_fInitWidth * (element.m_fScale - 1d) * 0.5);
                y -= (float)(obj.m_fInitHeight * (element.m_fScale - 1d) * 0.5);
                obj.SetPosition(x, y);
            }
        }
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    /// <summary>
    /// Destroys every row but keeps the templates, and resets the scroll, tick step and slide-in
    /// start index; the selection fields are not touched here.
    /// </summary>
    internal void Clear() {
        m_nSplitCurrent = -1;
        m_Scroll.Clear();
        m_uAnimStartIndex = 0;
        for (int count = m_ListElement.Count, i = 0; i < count; i++) {
            UIList.Element element = m_ListElement[i];
            element.m_Collection.Destroy();
        }
        m_ListElement.Clear();
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    internal void ResetAnim(float fSpeed) {
        // Starts the slide-in on the next frame.
        ResetAnim(fSpeed, GameRoot.m_uGameFrame + 1);
    }
    /// <summary>
    /// Gives a starting cross-axis offset only to rows added since the last reset, each half a
    /// cross size farther out than the one before; e.g. height 80 gives 80, 120 and 160. With a
    /// future start frame, the layout is applied now so rows begin in their starting places.
    /// </summary>
    internal void ResetAnim(float fSpeed, uint uStartFrame) {
        m_uAnimStartFrame = uStartFrame;
        m_fAnimSpeed = fSpeed;
        int count = m_ListElement.Count;
        float animStart = 0f;
        if (m_bHorizontal) {
            animStart = m_fHeight;
        } else {
            animStart = m_fWidth;
        }
        for (int i = m_uAnimStartIndex; i < count; i++) {
            UIList.Element element = m_ListElement[i];
            element.m_fAnim = animStart + animStart / 2f * (i - m_uAnimStartIndex);
        }
        m_uAnimStartIndex = count;
        if (uStartFrame > GameRoot.m_uGameFrame) {
            AdjustElementVisible();
        }
    }
    /// <summary>
    /// Only the row at index 0 gets a starting offset, and only when m_uAnimStartIndex is 0; every
    /// other row from the start index on is set to rest. The start index goes back to 0, so the
    /// next call covers all rows again.
    /// </summary>
    internal void ResetAnim222(float fSpeed, uint uStartFrame) {
        m_uAnimStartFrame = uStartFrame;
        m_fAnimSpeed = fSpeed;
        int count = m_ListElement.Count;
        float animStart = 0f;
        if (m_bHorizontal) {
            animStart = m_fHeight;
        } else {
            animStart = m_fWidth;
        }
        for (int i = m_uAnimStartIndex; i < count; i++) {
            UIList.Element element = m_ListElement[i];
            if (i == 0) {
                element.m_fAnim = animStart + animStart / 2f * (i - m_uAnimStartIndex);
            } else {
                element.m_fAnim = 0f;
            }
        }
        m_uAnimStartIndex = 0;
        if (uStartFrame > GameRoot.m_uGameFrame) {
            AdjustElementVisible();
        }
    }
    /// <summary>
    /// Hit test for the whole list: the point must be inside the visible rect.
    /// </summary>
    internal override bool PointInObject(float fX, float fY) {
        if (m_bVisible && m_Rect.PointInRect(fX, fY)) {
            if (m_bIgnoreNoEvent) {
                for (int count = m_ListElement.Count, i = 0; i < count; i++) {
                    UIList.Element element = m_ListElement[i];
                    for (int j = 0; j < element.m_Collection.m_ListObject.Count; j++) {
                        UIObject obj = element.m_Collection.m_ListObject[j];
                        if (obj.m_bClickEnable && obj.PointInObject(fX, fY)) {
                            return true;
                        }
                    }
                }
            } else return true;
        }
        return false;
    }
    // Row templates (<collect> order) of the artifact detail list (ItemFabaoDetail).
    internal static class EElementType {
        internal const int E_FABAO_NAME = 0;
        internal const int E_FABAO_QIANGHUA = 1;
        internal const int E_FABAO_JINGLIAN = 2;
    }
    /// <summary>
    /// One live row: its own cloned collection plus layout state.
    /// </summary>
    internal class Element {
        internal UIImage m_BaseImg;
        internal bool m_bObjectAnimEnable;
        internal uint m_uObjectAnimStartFrame;
        internal float m_fObjectAnimStartTime;
        /// <summary>
        /// Slide-in offset on the cross axis; 0 means at rest.
        /// </summary>
        internal float m_fAnim;
        /// <summary>
        /// Start of the row along the scroll axis, relative to the viewport; it is negative once
        /// scrolled past.
        /// </summary>
        internal float m_fOffset;
        internal float m_fSize;
        internal UIObjectCollection m_Collection;
        internal object m_UserData;
        /// <summary>
        /// Resizes children from their init sizes only when the scale changes; layout and hidden
        /// tests read m_fScale.
        /// </summary>
        internal void SetScale(float fScale) {
            if (m_fScale != fScale) {
                m_fScale = fScale;
                for (int i = 0; i < m_Collection.m_ListObject.Count; i++) {
                    UIObject obj = m_Collection.m_ListObject[i];
                    if (obj != null) {
                        obj.m_fWidth = obj.m_fInitWidth * m_fScale;
                        obj.m_fHeight = obj.m_fInitHeight * m_fScale;
                    }
                }
            }
        }
        internal float m_fScale = 1f;
    }
    /// <summary>
    /// Base geometry saved per child by SetBasePos, so repeated rescaling always starts from the
    /// same values and does not build on earlier scaling.
    /// </summary>
    private class ObjBasePos {
        internal float m_baseWidth;
        internal float m_baseHeight;
        internal float m_baseLeft;
        internal float m_baseTop;
        internal float m_baseRight;
        internal float m_baseBottom;
        internal float m_baseFontSize;
        internal float m_baseScale;
    }
}
