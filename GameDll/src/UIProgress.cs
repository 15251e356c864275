/*
 * A progress bar that draws a background, the filled part and a transition band between an old and
 * a new value. SetValue starts a timed change: the bar jumps to the lower value and the increase
 * or decrease render fills the gap, which OnUpdate narrows on each update until it reaches the
 * target and stops updating. SetResultValue instead shows a band from the current value to the
 * result value, with an alpha that pulses while the element stays registered. CollectMesh picks
 * the fill and band from m_fValue and m_fAnimValue, and it clips full-size renders rather than
 * scaling them.
 */
using System;
using System.Security;

class UIProgress : UIObject
{
    internal UIRender   	m_RenderBG;                 //背景图片
    internal UIRender   	m_RenderProgress;           //进度条图片
    internal UIRender   	m_RenderIncrease;           //上升过渡
    internal UIRender   	m_RenderDecrease;           //下降过渡
    internal float          m_fValue;                   //当前值，0-1
    internal float          m_fAnimTime;                //动画速度
    internal float          m_fAnimValue;               //动画当前值
    internal float          m_fAnimStartValue;          //动画起始值
    internal float          m_fAnimStartTime;           //动画起始时间
    internal bool           m_bAnimChange   = false;
    internal bool           m_bHorizontal   = true;    // true为水平，false为垂直
    private float m_fProgressAlpha = 1.0f;
    private UIRect          m_rcClip        = new UIRect();

    internal UIProgress()
    {
        m_eType = UIObjectType.Progress;
    }
    internal override void Destroy()
    {
        UIManager.DeregisterUpdate(this);
    }
    internal override void CloneFrom(UIObject obj)
    {
        UIProgress Clone = (UIProgress)obj;

        m_RenderBG          = Clone.m_RenderBG;
        m_RenderProgress    = Clone.m_RenderProgress;
        m_RenderIncrease    = Clone.m_RenderIncrease;
        m_RenderDecrease    = Clone.m_RenderDecrease;
        m_fAnimTime         = Clone.m_fAnimTime;
        m_bHorizontal       = Clone.m_bHorizontal;
    }

    internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
        m_RenderBG          = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "bg", ""));
        m_RenderProgress    = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "progress", ""));
        m_RenderIncrease    = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "inc", ""));
        m_RenderDecrease    = UIManager.GetRenderConfig(GameFile.GetXMLString(node, "dec", ""));

        m_fAnimTime = GameFile.GetXMLFloatValue(node, "animtime", 0);
        m_bHorizontal = GameFile.GetXMLBoolValue(node, "horizontal", true);

        // A fresh bar starts full with no animation pending.
        m_fValue        = 1.0f;
        m_fAnimValue    = 1.0f;
    }

    internal override void Initialize()
    {
    }

    /// <summary>
    /// fValue1 is where the fill ends and fValue2 is where the band ends, both as fractions of the
    /// bar; null renders are skipped.
    /// </summary>
    private void AddValue(float fValue1, float fValue2, UIRender render1, UIRender render2)
    {
        float fX = 0.0f;

        // Horizontal bars fill from the left and vertical ones from the bottom up: with left 0 and
        // width 200, a value of 0.25 puts the edge at 50.
        if(m_bHorizontal)
            fX = m_Rect.m_fLeft + m_Rect.GetWidth() * fValue1;
        else
            fX = m_Rect.m_fBottom - m_Rect.GetHeight() * fValue1;

        UIMeshBuilder.UIBuildingRenderRect Element;
        if( render1 != null )
        {
            if(m_bHorizontal)
            {
                m_rcClip.m_fLeft = m_Rect.m_fLeft;
                m_rcClip.m_fTop = m_Rect.m_fTop;
                m_rcClip.m_fRight = fX;
                m_rcClip.m_fBottom = m_Rect.m_fBottom;
            }
            else
            {
                m_rcClip.m_fLeft = m_Rect.m_fLeft;
                m_rcClip.m_fTop = fX;
                m_rcClip.m_fRight = m_Rect.m_fRight;
                m_rcClip.m_fBottom = m_Rect.m_fBottom;
            }

            // The render gets the whole rect and is then clipped, so the image is cut off at the
            // edge instead of squeezed.
            UIMeshBuilder.PushClipRect(m_rcClip);

            Element = UIMeshBuilder.AddBuildingRenderRect(this);
            Element.m_pRender = render1;
            Element.m_rc.SetRect(m_Rect);

            UIMeshBuilder.PopClipRect();
        }

        if( render2 != null )
        {
            //修正条的中间颜色
            // This band is computed along the same axis as the fill, following m_bHorizontal.
            if(m_bHorizontal)
            {
                m_rcClip.m_fLeft = fX;
                m_rcClip.m_fTop = m_Rect.m_fTop;
                // The band spans from the fill edge to fValue2: 0.25 to 0.75 on a 200-wide bar
                // covers 50 to 150.
                m_rcClip.m_fRight = m_Rect.m_fLeft + (m_Rect.m_fRight - m_Rect.m_fLeft) * fValue2;
                m_rcClip.m_fBottom = m_Rect.m_fBottom;
            }
            else
            {
                m_rcClip.m_fLeft = m_Rect.m_fLeft;
                m_rcClip.m_fTop = m_Rect.m_fBottom - m_Rect.GetHeight() * fValue2;
                m_rcClip.m_fRight = m_Rect.m_fRight;
                m_rcClip.m_fBottom = fX;
            }
            UIMeshBuilder.PushClipRect(m_rcClip);

            Element = UIMeshBuilder.AddBuildingRenderRect(this);
            Element.m_pRender = render2;
            Element.m_rc.SetRect(m_Rect);
            // In pulse mode the band's alpha is the pulse value times the element's own alpha.
            if (m_bAnimChange)
            {
                Element.m_Color.a = (byte)(m_fProgressAlpha * m_fAlpha * 255);
            }

            UIMeshBuilder.PopClipRect();
        }
    }
    internal override void CollectMesh()
    {
        if(m_RenderBG != null)
        {
            UIMeshBuilder.UIBuildingRenderRect Element = UIMeshBuilder.AddBuildingRenderRect(this);
            Element.m_pRender = m_RenderBG;
            Element.m_rc.SetRect(m_Rect);
        }

        // Equal values draw only the fill. Otherwise the smaller value sets the fill and the band
        // covers the gap, using the increase render when the value is rising and the decrease
        // render when it is falling.
        if(m_fAnimValue == m_fValue)
        {
            if (m_RenderProgress != null)
            {
                AddValue(m_fValue, 0.0f, m_RenderProgress, null);
            }
        }
        else if( m_fAnimValue < m_fValue )
        {
            AddValue(m_fAnimValue, m_fValue, m_RenderProgress, m_RenderIncrease);
        }
        else
        {
            AddValue(m_fValue, m_fAnimValue, m_RenderProgress, m_RenderDecrease);
        }
    }
    internal override void OnMouseDown(InputManager.InputState state)
    {
    }
    internal override void OnMouseUP(InputManager.InputState state)
    {
    }
    internal override void OnMouseMove(InputManager.InputState state)
    {
    }

    internal override void OnUpdate()
    {
        if (!m_bAnimChange)
        {
            // Timed mode example: start 0.2, target 0.8, anim time 2 and one second elapsed give
            // 0.5, so the band edge sits at 0.5. Once time runs past the end, the value snaps to
            // the target and the bar leaves the update list.
            float fPercent = (GameRoot.m_fTimeSinceGameStart - m_fAnimStartTime) / m_fAnimTime;
            if (fPercent <= 1.0f)
            {
                m_fAnimValue = m_fAnimStartValue + (m_fValue - m_fAnimStartValue) * fPercent;
            }
            else
            {
                m_fAnimValue = m_fValue;
                UIManager.DeregisterUpdate(this);
            }
        }
        else
        {
            // PingPong over one second moves the alpha between 55/255 and 225/255; this branch
            // never deregisters.
            m_fProgressAlpha = (170.0f * UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 1) + 55.0f) / 255.0f;
        }
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    internal override bool PointInObject(float fX, float fY)
    {
        return false;
    }

    //============================================================================
    internal void SetValue(float fValue)
    {
        m_bAnimChange = false;

        // Without an animation the band edge equals the new value, so only the fill is drawn.
        m_fAnimValue = fValue;
        // The animation starts from the last set value, not from the current animated position, so
        // a call made mid-animation restarts from the previous target.
        m_fAnimStartValue = m_fValue;
        m_fAnimStartTime = GameRoot.m_fTimeSinceGameStart;

        if (fValue > m_fValue)
        {
            // Animates only when the matching render exists and the anim time is positive. Equal
            // values take the decrease branch but draw nothing extra, because both ends match.
            if (m_RenderIncrease != null && m_fAnimTime > 0.0f)
            {
                UIManager.RegisterUpdate(this);
                m_fAnimValue = m_fValue;
            }
        }
        else
        {
            if (m_RenderDecrease != null && m_fAnimTime > 0.0f)
            {
                UIManager.RegisterUpdate(this);
                m_fAnimValue = m_fValue;
            }
        }

        m_fValue = fValue;
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }

    internal void SetResultValue(float fCurValue, float fResultValue)
    {
        m_fValue = fResultValue;
        m_fAnimValue = fCurValue;
        m_bAnimChange = true;
        UIManager.RegisterUpdate(this);
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
}
