/*
 * Builds a UI panel from an XML layout file, registers it with UIManager, and loads its objects,
 * background scene models, camera settings and cached effects. Create records a start frame. From
 * that frame on, UpdateAnim moves objects in from an offset, fades them in, and brings the panel's
 * scale and rotation to their resting values. Once each object's slide-in finishes, UpdateAnimBack
 * plays a short overshoot for it. Both methods queue a mesh rebuild while anything is still
 * moving. Mouse events are converted to panel-local, unscaled coordinates and sent to the object
 * hit on mouse down until mouse up. Destroy runs the destroy callback first and then releases
 * everything the panel created.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

class UIPanel
{
    internal bool m_bProcessEvent = true;
    internal bool m_bEventInRect = true;
    /// <summary>
    /// When set, mouse down still records the hit object, but no mouse event is passed on to it.
    /// </summary>
    internal bool m_bHoldPanelMessage = false;
    internal bool m_bRenderInScene = false;
    /// <summary>
    /// When set, PointInObject claims every point, so the panel takes all input while it is
    /// enabled.
    /// </summary>
    internal bool m_bExcluive = false;
    internal bool m_bVisible = true;
    internal bool m_bFullScreen = false;
    internal bool m_bScaleAnimEnable = false;
    internal bool m_bRotateAnimEnable = false;
    internal bool m_bAlphaEnable = false;
    internal bool m_bAnimEnable = false;
    internal bool m_bAnimBackEnable = true;
    internal bool m_bCGUI = false;
    internal bool m_bWaitResource = false;
    internal bool m_bRender3D = false;
    internal float m_fScaleStart = 0f;
    internal float m_fScaleTime = 0f;
    internal float m_fRotateStart = 0f;
    internal float m_fRotateTime = 0f;
    /// <summary>
    /// Create sets this to the next game frame whenever any show-up animation exists. UpdateAnim
    /// waits until this frame is reached.
    /// </summary>
    internal uint m_uAnimStartFrame = 0;
    /// <summary>
    /// Zero means the show-up animation clock has not started yet. UpdateAnim sets it once
    /// m_uAnimStartFrame is reached.
    /// </summary>
    internal float m_fAnimStartTime = 0f;
    internal float m_fX = 0f;
    internal float m_fY = 0f;
    internal float m_fDepth = 0f;
    internal float m_fWidth = 0f;
    internal float m_fHeight = 0f;
    internal float m_fColorPercent = 1f;
    internal int m_nLayer = 0;

    internal Color m_MaskColor = new Color(0f, 0f, 0f, 0f);
    internal Color m_MaskRadius = new Color(0f, 0f, 0f, 0f);
    internal Vector4 m_vMaskRect = new Vector4(0f, 0f, 0f, 0f);
    internal Quaternion m_qRotation = Quaternion.identity;
    internal Vector3 m_vScale = Vector3.one;
    internal Vector3 m_vPosition = Vector3.zero;
    /// <summary>
    /// The object that mouse down hit. It receives the move and up events that follow, and
    /// OnMouseUP clears it.
    /// </summary>
    internal UIObject m_pActiveObject = null;
    internal UIObjectCollection m_ObjectCollection = new UIObjectCollection();
    internal List<UITexture> m_ListTexture = new List<UITexture>();
    /// <summary>
    /// Stays null unless the "scene" attribute names at least one valid mesh config. Destroy
    /// destroys each instance and sets the list back to null.
    /// </summary>
    internal List<IRenderInstance> m_ListBGObject = null;
    internal List<IRenderInstance> m_ListCacheUIEffect = null;
    internal string m_strFileName = "";
    //弹出窗口事件回调
    internal UIManager.UICallBackDelegate m_SpaceCallBack = null;
    internal UIManager.UICallBackDelegate m_DestroyCallBack = null;
    //配置文件的中字符串
    internal string m_uiPanelCloseKey = "";

    internal void Create(string szFileName)
    {
        m_strFileName = szFileName;
        SecurityElement root = GameFile.GetXML(szFileName);

        //坐标
        GameFile.GetXMLRectRegion(root, "rc", out m_fX, out m_fY, out m_fWidth, out m_fHeight);
        float fAlignX = 0f;
        float fAlignY = 0f;
        // alignx 1 centers the panel horizontally and 2 aligns it right. With a screen width of
        // 1280 and a width of 400, value 1 adds 440 to the rc x. Any other value adds nothing.
        // aligny works the same way vertically.
        int nAlign = GameFile.GetXMLIntValue(root, "alignx");

        if (nAlign == 1)
            fAlignX = (UIManager.GetUIScreenWidth() - m_fWidth) / 2f;
        else if(2 == nAlign)
            fAlignX = UIManager.GetUIScreenWidth() - m_fWidth;
        nAlign = GameFile.GetXMLIntValue(root, "aligny");
        if (nAlign == 1)
            fAlignY = (UIManager.GetUIScreenHeight() - m_fHeight) / 2f;
        else if (nAlign == 2)
            fAlignY = UIManager.GetUIScreenHeight() - m_fHeight;
        m_fX += fAlignX;
        m_fY += fAlignY;

        //层,深度
        m_nLayer = GameFile.GetXMLIntValue(root, "layer");
        // A negative layer depth is clamped to 0. The panel keeps this value. The local copy is
        // passed by ref to LoadConfig, which may move it on for the objects.
        float fDepth = UIManager.GetLayerDepth(m_nLayer);
        if (fDepth < 0f)
            fDepth = 0f;
        m_fDepth = fDepth;

        //背景屏蔽色
        string szMaskColor = GameFile.GetXMLString(root, "maskcolor", "");
        if (szMaskColor != null && szMaskColor.Length > 0)
            m_MaskColor = GameFile.SplitColorFloat(szMaskColor, 0f, 0f, 0f, 0f);

        //其它属性
        m_bExcluive = GameFile.GetXMLBoolValue(root, "excluive", false);
        m_bWaitResource = GameFile.GetXMLBoolValue(root, "loading", false);
        m_uiPanelCloseKey = GameFile.GetXMLString(root, "closekey", "");

        // The panel is registered before its objects are loaded, and Destroy removes it again.
        UIManager.AddPanel(this);

        //load config and initialize
        m_ObjectCollection.LoadConfig(root, ref fDepth, this);
        m_ObjectCollection.Initialize();

        //set default pos
        SetPosition(m_fX, m_fY);

        //场景
        m_bFullScreen = GameFile.GetXMLBoolValue(root, "fullscreen", false);
        // Any valid background scene entry turns m_bFullScreen back on, even if the "fullscreen"
        // attribute was false.
        LoadScene(root);

        //动态属性
        string szValue = GameFile.GetXMLString(root, "scale", null);
        if (szValue != null)
        {
            // The format is "startScale,seconds", and anything but exactly two parts is ignored.
            // The panel starts at the start scale, and UpdateAnim grows it linearly to 1. A part
            // that fails to parse becomes 0.
            string[] szSplit = szValue.Split(new char[] { ',' });
            if (szSplit.Length == 2)
            {
                float.TryParse(szSplit[0], out m_fScaleStart);
                float.TryParse(szSplit[1], out m_fScaleTime);
                m_bScaleAnimEnable = true;
                m_vScale = new UnityEngine.Vector3(m_fScaleStart, m_fScaleStart, m_fScaleStart);
                m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
            }
        }
        szValue = GameFile.GetXMLString(root, "rot", null);
        if (szValue != null)
        {
            string[] szSplit = szValue.Split(new char[] { ',' });
            if (szSplit.Length == 2)
            {
                float.TryParse(szSplit[0], out m_fRotateStart);
                float.TryParse(szSplit[1], out m_fRotateTime);
                m_bRotateAnimEnable = true;
                // The format is "startDegrees,seconds". UpdateAnim turns the panel linearly from
                // this angle about z back to 0.
                m_qRotation = Quaternion.Euler(0f, 0f, m_fRotateStart);
                m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
            }
        }

        //show起来动画设置
        int nCount = m_ObjectCollection.m_ListObject.Count - 1;
        UIObject pObject;
        for (; nCount >= 0; nCount--)
        {
            pObject = m_ObjectCollection.m_ListObject[nCount];
            // Each animated object is placed at its offset start position and start alpha here, so
            // the first frame it draws is not its resting state.
            if(pObject.m_fAnimLength > 0f)
            {
                pObject.SetPosition(pObject.m_fInitX + pObject.m_fAnimX, pObject.m_fInitY + pObject.m_fAnimY);
                m_bAnimEnable = true;
                m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
            }
            if (pObject.m_fAlphaTime > 0f)
            {
                pObject.SetAlpha(pObject.m_fAlphaStart);
                m_bAnimEnable = true;
                m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
            }
        }

        // The loading indicator is keyed by file name, and Destroy hides it with the same name.
        if (m_bWaitResource == true)
            UIObjectRender.ShowLoadingResource(m_strFileName);
    }

    internal void SetMask(float fLeft, float fTop, float fWidth, float fHeight)
    {
        // Converts a top-left rectangle into center and size. For example, (100, 50, 200, 80)
        // becomes center (200, 90) with size (200, 80). PointInObject reads it in that form.
        SetMask(new Vector4(fLeft + fWidth / 2f, fTop + fHeight / 2f, fWidth , fHeight));
    }

    internal void SetMask(Vector4 v)
    {
        m_vMaskRect = v;
        m_MaskRadius = UIObjectRender.ConvertMaskRadius(m_vMaskRect.x, m_vMaskRect.y, m_vMaskRect.z, m_vMaskRect.w);
    }

    internal void UpdateAnim()
    {
        // The first call on or after the start frame only records the start time and returns. Time
        // is measured from that call, so time that passed before it is skipped.
        if (m_fAnimStartTime == 0f)
        {
            if (m_uAnimStartFrame <= GameRoot.m_uGameFrame)
                m_fAnimStartTime = GameRoot.m_fTimeSinceGameStart;
            return;
        }

        float fRelativeStart = GameRoot.m_fTimeSinceGameStart - m_fAnimStartTime;
        // Both flags are cleared and set again only if some object is still animating, so
        // afterward they show whether anything is still moving.
        m_bAlphaEnable = false;
        m_bAnimEnable = false;


        //update animate
        int nCount = m_ObjectCollection.m_ListObject.Count - 1;
        UIObject pObject;
        float fTimeRate;
        for (; nCount >= 0; nCount--)
        {
            pObject = m_ObjectCollection.m_ListObject[nCount];

            //object in pos animation
            if (pObject.m_fAnimLength > 0f && !pObject.m_bAnimComplete)
            {
                fTimeRate = 0f;
                if (pObject.m_fAnimLength > fRelativeStart)
                {
                    // Since 7.5625 * (1 / 2.75)² equals 1, this works out to 1 - r² with r =
                    // elapsed / length. Halfway through, it gives 0.75 of the offset, and it
                    // reaches 0 at the end.
                    float t = (fRelativeStart / pObject.m_fAnimLength) * (1 / 2.75f);
                    fTimeRate = 1 - (7.5625f * t * t);
                }
                else
                {
                    // Finishing the slide-in sets the object at its resting position and starts
                    // its back animation clock, which UpdateAnimBack reads.
                    pObject.m_bAnimComplete = true;
                    pObject.m_fAnimBackStartTime = GameRoot.m_fTimeSinceGameStart;
                }
                pObject.SetPosition(pObject.m_fInitX + pObject.m_fAnimX * fTimeRate, pObject.m_fInitY + pObject.m_fAnimY * fTimeRate);

                if (pObject.m_eType == UIObject.UIObjectType.List)
                    ((UIList)pObject).AdjustElementVisible();

                m_bAnimEnable = true;
            }
            //object color animation
            if (pObject.m_fAlphaTime > 0f && !pObject.m_bAlphaComplete)
            {
                // Alpha rises linearly from 0 to 1 over m_fAlphaTime, and this object stops being
                // updated once the value is clamped.
                fTimeRate = fRelativeStart / pObject.m_fAlphaTime;
                if (fTimeRate > 1f)
                {
                    fTimeRate = 1f;
                    pObject.m_bAlphaComplete = true;
                }
                pObject.SetAlpha(fTimeRate);
                m_bAlphaEnable = true;
            }
        }
        
        // A rebuild is queued on every frame while any position or alpha animation is running.
        if (m_bAnimEnable || m_bAlphaEnable)
            UIMeshBuilder.AddBuildMesh(this);

        if (m_bScaleAnimEnable)
        {
            fTimeRate = fRelativeStart / m_fScaleTime;
            if (fTimeRate > 1f)
            {
                fTimeRate = 1f;
                m_bScaleAnimEnable = false;
            }
            // This is a linear step from the start scale to 1. With a start of 0.5 over 0.2
            // seconds, the scale is 0.75 after 0.1 seconds.
            float fScale = m_fScaleStart + (1f - m_fScaleStart) * fTimeRate;
            m_vScale = new UnityEngine.Vector3(fScale, fScale, fScale);
        }

        if (m_bRotateAnimEnable)
        {
            fTimeRate = fRelativeStart / m_fRotateTime;
            if (fTimeRate > 1f)
            {
                fTimeRate = 1f;
                m_bRotateAnimEnable = false;
            }
            // This is a linear step from the start angle to 0. With a start of 90 over 1 second,
            // the angle is 45 degrees after 0.5 seconds.
            float fRotateValue = m_fRotateStart + (0f - m_fRotateStart) * fTimeRate;
            m_qRotation = Quaternion.Euler(0, 0, fRotateValue);
        }
    }

    internal void UpdateAnimBack()
    {
        // The flag is set again if any object is still playing or waiting for its back animation.
        // An object without one is simply marked complete.
        m_bAnimBackEnable = false;

        int nCount = m_ObjectCollection.m_ListObject.Count - 1;
        for (; nCount >= 0; nCount--)
        {
            UIObject pObject = m_ObjectCollection.m_ListObject[nCount];
            if (pObject.m_fAnimBackLength == 0f || pObject.m_bAnimBackComplete || pObject.m_fAnimBackTime == 0f)
            {
                pObject.m_bAnimBackComplete = true;
                continue;
            }
            
            // This time is measured from the moment this object's slide-in completed, not from the
            // panel's start time.
            float fRelativeStart = GameRoot.m_fTimeSinceGameStart - pObject.m_fAnimBackStartTime;

            //hiding's pos
            if (pObject.m_bAnimComplete)
            {
                if (fRelativeStart >= pObject.m_fAnimBackTime)
                {
                    fRelativeStart = pObject.m_fAnimBackTime;
                    pObject.m_bAnimBackComplete = true;
                }

                //time - 100 => 1.0 - 0.90909094f
                float fRata = 0.90909094f + (fRelativeStart / pObject.m_fAnimBackTime) * 0.09090909f;

                fRata -= 0.95454544f;
                // fRata goes from -0.0455 to +0.0455, so this value goes 1 → 0.984375 → 1. After
                // the next line, the offset rises from 0 to 0.015625 times the back length at the
                // midpoint, then falls back to 0.
                float fTimeRate = (7.5625f * fRata * fRata) + 0.984375f;

                fTimeRate = 1f - fTimeRate;
                float fAnimBackX = pObject.m_fAnimX != 0f ? pObject.m_fAnimBackLength : 0f;
                float fAnimBackY = pObject.m_fAnimY != 0f ? pObject.m_fAnimBackLength : 0f;
                // The back offset points against the slide-in offset's sign on each axis. An
                // object that came in from the right (positive m_fAnimX) briefly goes past its
                // rest position to the left. An axis with no slide-in offset does not move.
                fAnimBackX = pObject.m_fAnimX > 0f ? -fAnimBackX : fAnimBackX;
                fAnimBackY = pObject.m_fAnimY > 0f ? -fAnimBackY : fAnimBackY;
                pObject.SetPosition(pObject.m_fInitX + fAnimBackX * fTimeRate, pObject.m_fInitY + fAnimBackY * fTimeRate);

                if (pObject.m_eType == UIObject.UIObjectType.List)
                    ((UIList)pObject).AdjustElementVisible();

                m_bAnimBackEnable = true;
            }
            else
            {
                //wait showup anim complete
                if (m_uAnimStartFrame > GameRoot.m_uGameFrame)
                    m_bAnimBackEnable = true;
                else
                {
                    // An object that has not finished its slide-in keeps the flag set, so the back
                    // pass keeps running until this object can start.
                    fRelativeStart = GameRoot.m_fTimeSinceGameStart - m_fAnimStartTime;
                    if (pObject.m_fAnimLength > fRelativeStart)
                        m_bAnimBackEnable = true;
                }
            }
        }

        if (m_bAnimBackEnable)
            UIMeshBuilder.AddBuildMesh(this);
    }

    void LoadScene(SecurityElement root)
    {
        // "scene" is a comma list of mesh config ids. An id that fails to parse becomes 0 and is
        // looked up like any other id. Each id with a config gives one instance under the UI scene
        // parent, with the config's rotation, scale and position.
        string szScene = GameFile.GetXMLString(root, "scene", "");
        string[] szSplit;

        if (szScene != null && szScene.Length > 0)
        {
            szSplit = szScene.Split(new char[] { ',' });
            if (szSplit != null && szSplit.Length > 0)
            {
                uint i = 0;
                for (; i < szSplit.Length; i++)
                {
                    uint uID = 0;
                    uint.TryParse(szSplit[i], out uID);
                    MeshConfig.Render pSceneConfig = MeshConfig.GetConfig(uID);
                    if (pSceneConfig != null)
                    {
                        if (m_ListBGObject == null)
                            m_ListBGObject = new List<IRenderInstance>();
                        IRenderInstance pInstance = ResourceManager.CreateInstance(pSceneConfig.m_strFileName, ResourceManager.EParentType.UIScene, false, false, true, 0f, true);
                        pInstance.SetRotation(Quaternion.Euler(pSceneConfig.m_vRotate));
                        pInstance.SetScale(pSceneConfig.m_vScale);
                        pInstance.SetPosition(pSceneConfig.m_vPosition);
                        m_ListBGObject.Add(pInstance);

                        //here we set fullscreen,because some people config panel rect small,but full screen model
                        m_bFullScreen = true;
                        CameraManager.SetIdentity();
                    }
                }
            }
        }

        szScene = GameFile.GetXMLString(root, "camera", "");
        if (szScene != null && szScene.Length > 0)
        {
            szSplit = szScene.Split(new char[] { ',' });
            // The camera is set only when exactly six values are given: position x, y and z, then
            // Euler angles. The separate "fov" value is 0 if it is missing or does not parse.
            if (szSplit != null && szSplit.Length == 6)
            {
                float fPosX, fPoxY, fPosZ;
                float fRotatex, fRotatey, fRotateZ;
                float.TryParse(szSplit[0], out fPosX);
                float.TryParse(szSplit[1], out fPoxY);
                float.TryParse(szSplit[2], out fPosZ);
                float.TryParse(szSplit[3], out fRotatex);
                float.TryParse(szSplit[4], out fRotatey);
                float.TryParse(szSplit[5], out fRotateZ);

                szScene = GameFile.GetXMLString(root, "fov", "");
                float fFov = 0.0f;
                float.TryParse(szScene, out fFov);

                CameraManager.SetPosition(new Vector3(fPosX, fPoxY, fPosZ), Quaternion.Euler(fRotatex, fRotatey, fRotateZ), fFov);
            }
        }

        szScene = GameFile.GetXMLString(root, "cacheuieffect", "");
        if (szScene != null && szScene.Length > 0)
        {
            szSplit = szScene.Split(new char[] { ',' });
            if (szSplit != null && szSplit.Length > 0)
            {
                uint i = 0;
                for (; i < szSplit.Length; i++)
                {
                    uint uID = 0;
                    uint.TryParse(szSplit[i], out uID);
                    UIEffectManager.UIEffectConfig pConfig = UIEffectManager.GetConfig(uID);
                    if (pConfig != null)
                    {
                        if (m_ListCacheUIEffect == null)
                            m_ListCacheUIEffect = new List<IRenderInstance>();
                        // These effect instances are created under the cache root and only kept in
                        // the list. Destroy destroys them.
                        m_ListCacheUIEffect.Add(ResourceManager.CreateInstance(pConfig.m_strFileName, ResourceManager.EParentType.CacheRoot, false, false, false, 0f, false));
                    }
                }
            }
        }
    }
    
    internal void Destroy()
    {
        //先调销毁的回掉  因为回掉有可能弹出新页面 所以要在他销毁自己之前调用这个回掉
        if (null != m_DestroyCallBack)
        {
            m_DestroyCallBack();
            m_DestroyCallBack = null;
        }
        // Each list is set to null after its instances are destroyed, so a second Destroy call
        // skips it.
        if (m_ListBGObject != null)
        {
            int nCount = m_ListBGObject.Count - 1;
            for (; nCount >= 0; nCount--)
                m_ListBGObject[nCount].Destroy();
            m_ListBGObject.Clear();
            m_ListBGObject = null;
        }
        if (m_ListCacheUIEffect != null)
        {
            int nCount = m_ListCacheUIEffect.Count - 1;
            for (; nCount >= 0; nCount--)
                m_ListCacheUIEffect[nCount].Destroy();
            m_ListCacheUIEffect.Clear();
            m_ListCacheUIEffect = null;
        }
        UIManager.RemovePanel(this);
        m_ObjectCollection.Destroy();

        int nTextureCount = m_ListTexture.Count;
        int i = 0;
        // Removes this panel from each texture it registered with, then empties the list.
        for (; i < nTextureCount; ++i)
            m_ListTexture[i].RemoveInstance(this);
        m_ListTexture.Clear();

        UIObjectRender.HideLoadingResource(m_strFileName);
    }

    internal void SetPosition(float fX,float fY)
    {
        m_fX = fX;
        m_fY = fY;
        // Converts screen pixels to the -1..1 range, with y pointing up. With a width of 1280, x =
        // 640 gives 0. y = 0 gives 1, and y equal to the screen height gives -1.
        m_vPosition.x = (fX / UIManager.GetUIScreenWidth()) * 2 - 1;
        m_vPosition.y = 1 - (fY / UIManager.GetUIScreenHeight()) * 2;
    }

    /// <summary>通过X,Y检查是否在面板中存在相应的窗口</summary>
    /// <param name="fX">X坐标</param>
    /// <param name="fY">Y坐标</param>
    /// <returns>true或false标识是否在窗口中，true表示在窗口中，false表示不在窗口中</returns>
    internal bool PointInObject(float fX, float fY)
    {
        // Returns true when the panel claims the point for input. Exclusive and full-screen panels
        // claim every point, as long as events are enabled.
        if (!m_bProcessEvent)
            return false;
        if (m_bExcluive)
            return true;
        if (m_bFullScreen)
            return true;
        
        //panel masked
        if (m_MaskColor.a > 0f)
        {
            //非全屏处理
            if (0 == m_vMaskRect.z || 0 == m_vMaskRect.w)
            {
                // A mask with zero width or height covers the whole screen, so every click is
                // taken.
                return true;
            }

            float fX_dis = m_vMaskRect.x - fX;
            float fY_dis = m_vMaskRect.y - fY;
            //定点式椭圆公式， 点(fX,fY)是否在椭圆外
            float XYValue = fX_dis * fX_dis / (m_vMaskRect.z * m_vMaskRect.z) + fY_dis * fY_dis / (m_vMaskRect.w * m_vMaskRect.w);
            // A value above 0.1 means the point lies outside an ellipse centered on the mask, with
            // semi-axes about 0.316 of the mask's width and height. Those points are taken. Points
            // nearer the center go on to the object and rect checks below.
            if (XYValue > 0.1f)
            {
                return true;
            }
        }
        // The object tests use panel-local, unscaled coordinates, the same conversion the mouse
        // handlers apply.
        fX -= m_fX;
        fY -= m_fY;

        fX *= 1 / m_vScale.x;
        fY *= 1 / m_vScale.y;

        int nCount = m_ObjectCollection.m_ListObject.Count;
        for (int i = nCount - 1; i >= 0; i--)
        {
            if (m_ObjectCollection.m_ListObject[i].m_bVisible && m_ObjectCollection.m_ListObject[i].PointInObject(fX, fY))
                return true;
        }
        // The rect test uses the unscaled m_fWidth and m_fHeight against the already unscaled
        // local point.
        if (m_bEventInRect)
            return fX >= 0 && fY >= 0 && fX <= m_fWidth && fY <= m_fHeight;
        return false;
    }

    internal void OnMouseDown(InputManager.InputState state)
    {
        // This changes the shared input state in place, so code that reads it after this call sees
        // panel-local values.
        state.m_fX -= m_fX;
        state.m_fXLast -= m_fX;
        state.m_fY -= m_fY;
        state.m_fYLast -= m_fY;

        state.m_fX *= 1 / m_vScale.x;
        state.m_fXLast *= 1 / m_vScale.x;
        state.m_fY *= 1 / m_vScale.y;
        state.m_fYLast *= 1 / m_vScale.y;

        // Objects are tested from the end of the list, and only the first visible hit becomes
        // active.
        m_pActiveObject = null;
        for (int i = m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
        {
            if (m_ObjectCollection.m_ListObject[i].m_bVisible && m_ObjectCollection.m_ListObject[i].PointInObject(state.m_fX, state.m_fY))
            {
                m_pActiveObject = m_ObjectCollection.m_ListObject[i];
                break;
            }
        }
        if (m_pActiveObject != null)
        {
            // The hit object is recorded even when held, so a following mouse up does not count as
            // a click on empty space.
            if (!m_bHoldPanelMessage)
                m_pActiveObject.OnMouseDown(state);
        }
    }

    internal void OnMouseUP(InputManager.InputState state)
    {
        state.m_fX -= m_fX;
        state.m_fXLast -= m_fX;
        state.m_fY -= m_fY;
        state.m_fYLast -= m_fY;

        state.m_fX *= 1 / m_vScale.x;
        state.m_fXLast *= 1 / m_vScale.x;
        state.m_fY *= 1 / m_vScale.y;
        state.m_fYLast *= 1 / m_vScale.y;
        // A release with no active object counts as a click on empty space. The space callback
        // takes priority over the close-key button.
        if (!m_bHoldPanelMessage)
        {
            if (m_pActiveObject != null)
                m_pActiveObject.OnMouseUP(state);
            else
            {
                //如果有弹出窗口事件函数，则回掉这个函数，否则按原处理方法处理
                if (null != m_SpaceCallBack)
                {
                    m_SpaceCallBack();
                }
                else
                {
                    //如果配置文件中有配置弹窗整体按钮的Key，则通过这个key查找对应按钮回掉方法
                    if (m_uiPanelCloseKey.Length > 0)
                    {
                        SpaceOnClick();
                    }
                }
            }
        }
        // The active object is always cleared here, so a move after the release reaches no object.
        m_pActiveObject = null;
    }

    /// <summary>按背景来查找对应的按钮执行其回掉方法</summary>
    void SpaceOnClick()
    {
        // Searches from the end for an object named by the close key. Only a Button or an Image
        // with a callback is invoked, at most one. A match without a callback is skipped and the
        // search continues.
        for (int i = m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
        {
            if (m_ObjectCollection.m_ListObject[i].m_strName == m_uiPanelCloseKey)
            {
                if (m_ObjectCollection.m_ListObject[i].m_eType == UIObject.UIObjectType.Button)
                {
                    UIButton temp = (UIButton)m_ObjectCollection.m_ListObject[i];
                    if (null != temp && null != temp.m_pCallBack)
                    {
                        temp.m_pCallBack();
                        return;
                    }
                }
                else if (m_ObjectCollection.m_ListObject[i].m_eType == UIObject.UIObjectType.Image)
                {
                    UIImage temp = (UIImage)m_ObjectCollection.m_ListObject[i];
                    if (null != temp && null != temp.m_pCallBack)
                    {
                        temp.m_pCallBack();
                        return;
                    }
                }
            }
        }
    }

    internal void OnMouseMove(InputManager.InputState state)
    {
        state.m_fX -= m_fX;
        state.m_fXLast -= m_fX;
        state.m_fY -= m_fY;
        state.m_fYLast -= m_fY;

        state.m_fX *= 1 / m_vScale.x;
        state.m_fXLast *= 1 / m_vScale.x;
        state.m_fY *= 1 / m_vScale.y;
        state.m_fYLast *= 1 / m_vScale.y;
        // Moves are sent only to the object captured on mouse down, whatever is under the pointer
        // now.
        if (m_pActiveObject != null && !m_bHoldPanelMessage)
            m_pActiveObject.OnMouseMove(state);
    }

    internal UIObject GetObject(string strName, UIObject.UIObjectType eType = UIObject.UIObjectType.TypeMax)
    {
        // This and the three setters below pass straight to the object collection, where eType
        // TypeMax is the default.
        return m_ObjectCollection.GetObject(strName, eType);
    }

    internal UIObject SetCallBack(string strName, UIManager.UICallBackDelegate callback, UIObject.UIObjectType eType = UIObject.UIObjectType.TypeMax, object pUserData = null)
    {
        return m_ObjectCollection.SetCallBack(strName, callback, eType, pUserData);
    }

    internal UIText SetText(string strName, string strText)
    {
        return m_ObjectCollection.SetText(strName, strText);
    }

    internal UIObject SetObjectVisible(string strName, bool bVisible)
    {
        return m_ObjectCollection.SetObjectVisible(strName, bVisible);
    }

    internal void AdjustForRotationCenter()
    {
        // With no objects, MaxValue + MinValue gives a center of 0, so nothing moves.
        float fMin_x = float.MaxValue;
        float fMin_y = float.MaxValue;
        float fMax_x = float.MinValue;
        float fMax_y = float.MinValue;
        int nCount = m_ObjectCollection.m_ListObject.Count - 1;
        UIRect vRect;
        for (; nCount >= 0; --nCount)
        {
            vRect = m_ObjectCollection.m_ListObject[nCount].m_Rect;
            if (fMin_x > vRect.m_fLeft)
            {
                fMin_x = vRect.m_fLeft;
            }

            if (fMin_y > vRect.m_fTop)
            {
                fMin_y = vRect.m_fTop;
            }

            if (fMax_x < vRect.m_fRight)
            {
                fMax_x = vRect.m_fRight;
            }

            if (fMax_y < vRect.m_fBottom)
            {
                fMax_y = vRect.m_fBottom;
            }
        }

        // For objects spanning 0..200 by 0..100, the center is (100, 50). The panel moves by that
        // amount and every object moves back by it, so their on-screen layout stays the same while
        // the panel origin sits at their center.
        float x = (fMax_x + fMin_x) / 2;
        float y = (fMax_y + fMin_y) / 2;
        SetPosition(m_fX + x, m_fY + y);

        nCount = m_ObjectCollection.m_ListObject.Count - 1;
        for (; nCount >= 0; nCount--)
        {
            UIObject pObject = m_ObjectCollection.m_ListObject[nCount];
            pObject.SetPosition(pObject.m_Rect.m_fLeft - x, pObject.m_Rect.m_fTop - y);
        }
    }

    internal void SetDepth(float fDepth)
    {
        m_fDepth = fDepth;
        m_ObjectCollection.SetDepth(ref fDepth);
 
        // Re-sorts every registered panel by depth, from smallest to largest. List.Sort is not
        // stable, so panels with equal depth may swap order.
        UIManager.m_ListPanel.Sort(delegate(UIPanel a, UIPanel b)
        {
            return a.m_fDepth.CompareTo(b.m_fDepth);
        });

        UIMeshBuilder.AddBuildMesh(this);
    }
}
