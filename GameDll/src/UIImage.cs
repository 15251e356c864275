/*
 * An image element configured from a UI XML node. It draws one render rect through UIMeshBuilder,
 * shrinks that rect by m_fScale, grows it while pressed when click scaling is on, and raises its
 * callback when a release lands inside its rect. Each change to the render, scale or pressed state
 * asks UIMeshBuilder to rebuild the owner's mesh, because CollectMesh reads these fields only
 * during that rebuild.
 */
using System.Security;

class UIImage : UIObject
{
    internal UIRender                       m_Render;
    internal UIManager.UICallBackDelegate   m_pCallBack         = null;     //回调函数
    internal bool                           m_bProcessEvent     = false;    //处理事件但不产生回调（用于卡住用户输入，避免点到下层）
    internal bool                           m_bClickScale       = false;    //点击变化
    internal bool                           m_bClicked          = false;
    internal float                          m_fScale            = 1.0f;

    internal float                          m_fPercent          = -1.0f;    //进度百分比，没有百分比可以设置为-1
    internal bool                           m_bPercentInverse   = false;    //是否反转进度（顺时针变为逆时针）
    internal uint                           m_uMask             = 0;        //遮罩模式

    internal UIImage()
    {
        m_eType = UIObjectType.Image;
    }
    internal override void Destroy()
    {
    }

    /// <summary>
    /// Copies the render, mask, event and click-scale flags and the opposite type, but not the
    /// callback, scale or percent fields, which keep their own values.
    /// </summary>
    internal override void CloneFrom(UIObject obj)
    {
        UIImage Clone = (UIImage)obj;

        m_Render = Clone.m_Render;
        m_uMask = Clone.m_uMask;
        m_bProcessEvent = Clone.m_bProcessEvent;
        m_bClickScale = Clone.m_bClickScale;
        m_uOppositeType = Clone.m_uOppositeType;
    }

    /// <summary>
    /// fPositionZ is the caller's running depth. A nonzero depth attribute lowers it by that
    /// amount, so the change also reaches whatever the caller positions afterwards, and the camera
    /// depth for the new value is stored in m_fDepth.
    /// </summary>
    internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
        m_uOppositeType = GameFile.GetXMLUIntValue(node, "oppositetype", 0, uint.MaxValue);
        m_Render = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "render", ""));
        m_uMask         = GameFile.GetXMLUIntValue(node, "mask", 0, uint.MaxValue);
        m_bProcessEvent = GameFile.GetXMLBoolValue(node, "processevent", false);
        m_bClickScale = GameFile.GetXMLBoolValue(node, "clickscale", false);

        float fDepth = GameFile.GetXMLFloatValue(node, "depth", 0);
        if(fDepth != 0)
        {
            fPositionZ      = fPositionZ - fDepth;
            float fDisableZ = UIObjectRender.GetUICameraDepth(fPositionZ);
            m_fDepth        = fDisableZ;
        }
    }

    internal override void Initialize()
    {
        // A rect of left 0, right -1, top 0 and bottom -1 is taken to mean full screen: it is
        // placed at the origin and sized to the UI screen.
        if (m_Rect.m_fLeft == 0.0f &&
            m_Rect.m_fRight == -1.0f &&
            m_Rect.m_fTop == 0.0f &&
            m_Rect.m_fBottom == -1.0f)
        {
            SetWorldPosition(0, 0);
            SetSize(UIManager.GetUIScreenWidth(), UIManager.GetUIScreenHeight());
        }
    }

    internal override void CollectMesh()
    {
        if(m_Render != null)
        {
            UIMeshBuilder.UIBuildingRenderRect Element = UIMeshBuilder.AddBuildingRenderRect(this);
            Element.m_pRender = m_Render;
            Element.m_rc.SetRect(m_Rect);
            Element.m_uMask = m_uMask;

            // Shrinks around the center: a width of 100 with m_fScale 0.8 moves each side in by
            // 10, giving 80. A scale above 1 moves the sides outward.
            if (m_fScale != 1)
            {
                float fWidth = (1 - m_fScale) * Element.m_rc.GetWidth() / 2;
                float fHeight = (1 - m_fScale) * Element.m_rc.GetHeight() / 2;
                Element.m_rc.m_fLeft += fWidth;
                Element.m_rc.m_fRight -= fWidth;
                Element.m_rc.m_fTop += fHeight;
                Element.m_rc.m_fBottom -= fHeight;
            }

            // While pressed with click scaling on, the rect grows by 5 on each side.
            if (m_bClicked && m_bClickScale)
            {
                Element.m_rc.m_fLeft = Element.m_rc.m_fLeft - 5;
                Element.m_rc.m_fTop = Element.m_rc.m_fTop - 5;
                Element.m_rc.m_fRight = Element.m_rc.m_fRight  + 5;
                Element.m_rc.m_fBottom = Element.m_rc.m_fBottom  + 5;
            }
        }
    }
    internal override void OnMouseDown(InputManager.InputState state)
    {
        m_bClicked = true;
        if (m_bClickScale)
        {
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
    }
    internal override void OnMouseUP(InputManager.InputState state)
    {
        m_bClicked = false;
        if (m_bClickScale)
        {
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }

        // The callback fires only if the element is visible and the release is inside the rect.
        // The sound plays only when a callback exists, so images that only process events stay
        // silent.
        if (m_bVisible && PointInObject(state.m_fX, state.m_fY))
        {
            UIManager.SetUIEvent(this, m_pCallBack);
            if (m_pCallBack != null)
            {
                AudioManager.Play("audio/anchu_anjian.wav.audio", false);
            }
        }
    }
    internal override void OnMouseMove(InputManager.InputState state)
    {
    }
    internal override bool PointInObject(float fX, float fY)
    {
        // Images with neither a callback nor processevent never report a hit.
        if(m_pCallBack != null || m_bProcessEvent)
        {
            return m_Rect.PointInRect(fX, fY);
        }
        return false;
    }

    //============================================================================
    internal void Load(string strTextureName, bool bOriginal = false)
    {
        UIRender pRender = UIManager.GetRenderConfig(strTextureName);
        // Loading the same render again does nothing, so repeated calls do not rebuild the mesh.
        if (m_Render != pRender)
        {
            m_Render = pRender;
            // Resizes the rect to the texture's UV size about its center: left 0, right 100 and a
            // UV width of 60 become left 20 and right 80.
            if (bOriginal && pRender != null)
            {
                float fWidth = m_Rect.GetWidth();
                float fHeight = m_Rect.GetHeight();
                m_Rect.m_fLeft = m_Rect.m_fLeft - (pRender.GetUVWidth() * 0.5f) + (fWidth * 0.5f);
                m_Rect.m_fTop = m_Rect.m_fTop - (pRender.GetUVHeight() * 0.5f) + (fHeight * 0.5f);
                m_Rect.m_fRight = m_Rect.m_fRight + (pRender.GetUVWidth() * 0.5f) - (fWidth * 0.5f);
                m_Rect.m_fBottom = m_Rect.m_fBottom + (pRender.GetUVHeight() * 0.5f) - (fHeight * 0.5f);
            }
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
    }
    internal void SetScale(float fScale)
    {
        m_fScale = fScale;
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
}
