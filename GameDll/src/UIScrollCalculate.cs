/*
 * Simulates one-axis drag scrolling for a UI owner. m_fSlider is the current scroll offset, which
 * stays within 0 and m_fSliderMax at rest. OnMouseDown, OnMouseMove and OnMouseUP record the drag
 * and call SetSlider. SetSlider either sets the position at once (time 0) or starts a timed,
 * slowing motion toward m_fDestSlider, which OnUpdate advances each frame and pulls back in after
 * an overshoot. In page mode, release snaps to multiples of m_fSliderRange and raises
 * m_RollPageCallBack. m_fSliderRange must be set before SetElementSize.
 */
using UnityEngine;

class UIScrollCalculate
{
    //用在Slider滚动上
    internal UIObject m_Owner = null;
    internal bool m_bPageMode = false;          //页面模式
    internal bool m_bPageModeDelay = false;     //页面模式生效是否延时
    internal bool m_bActive = false;            //是否在拖拽状态
    internal bool m_bUpdate = false;            //是否刷新
    internal bool m_bRolling = false;           //是否在滚动
    internal bool m_bMoved = false;             //当前运动是否用户拖动产生
    internal bool m_bForce = false;             //是否按照指定的速度滚动，没有减速效果
    internal bool m_bCanOverMove = true;        //是否可以超过边界移动
    internal float m_fOvered = 0;               //超过边界的距离
    internal float m_fLastOffset = 0;           //最后一次偏移值
    internal float m_fSliderRange = 0;          //滚动面板大小
    internal float m_fElementRange = 0;         //内容大小
    internal float m_fSlider = 0;               //滚动面板的起始坐标
    internal float m_fSliderMax = 0;            //滚动面板的结束坐标
    internal float m_fClickSlider = 0;          //按下的坐标
    internal float m_fDestSlider = 0;           //最终滚动到的坐标
    internal float m_fDestTimeStart = 0;        //滚动到目的坐标开始时间
    internal float m_fDestTimeEnd = 0;          //滚动到目的坐标结束时间
    internal float m_fStartSlider = 0;          //滚动到目的坐标开始坐标
    internal float m_fStartSpeed = 0;           //滚动速度
    internal float m_fCurrentSpeed = 0;         //当前滚动速度
    internal float m_fAcceleration = 0;         //当前加速度
    internal int m_nPageIndex = 0;              //当前页
    internal UIManager.UICallBackDelegate m_RollPageCallBack = null;    //翻页回调
    internal UIManager.UICallBackDelegate m_RollOverCallBack = null;    //滚到头，使用者自己恢复

    /// <summary>
    /// Resets only the position and page; sizes, flags and callbacks are kept.
    /// </summary>
    internal void Clear()
    {
        m_fSlider = m_fDestSlider = 0;
        m_nPageIndex = 0;
    }//void Clear

    /// <summary>
    /// For content 1000 and range 300, the maximum is 700; for content 200 it is 0. When not
    /// rolling, the current position is re-clamped into the new range at once.
    /// </summary>
    internal void SetElementSize(float fSize)
    {
        m_fElementRange = fSize;
        m_fSliderMax = m_fElementRange - m_fSliderRange;
        if (m_fSliderMax < 0)
        {
            m_fSliderMax = 0;
        }//if
        if (!m_bRolling)
        {
            SetSlider(m_fSlider, 0f);
        }//if
    }//void SetElementSize

    /// <summary>
    /// Setting the destination to the current position makes OnUpdate treat any motion in progress
    /// as arrived, which stops it while the press lasts.
    /// </summary>
    internal void OnMouseDown()
    {
        m_fDestTimeEnd = GameRoot.m_fTimeSinceGameStart + 0.05f;
        m_fCurrentSpeed = 0;
        m_fClickSlider = m_fSlider;
        m_fDestSlider = m_fSlider;
        m_bActive = true;
        m_bMoved = false;
        m_fOvered = 0;
    }//void OnMouseDown

    /// <summary>
    /// Returns whether this press turned into a drag past the 20-unit threshold.
    /// </summary>
    internal bool OnMouseUP()
    {
        m_bActive = false;
        if (!m_bRolling)
        {
            return false;
        }//if

        if (m_bPageMode)
        {
            // A page turns when the drag passes one fifth of a page: with range 500 on page 2,
            // 1100 goes forward and 900 goes back.
            float fCheckSize = m_fSliderRange / 5;
            float fNext = (m_nPageIndex) * m_fSliderRange + fCheckSize;
            float fLast = (m_nPageIndex) * m_fSliderRange - fCheckSize;
            int newpage = m_nPageIndex;
            float fSlider = m_fSlider;
            if (m_bPageModeDelay)
            {
                // In delay mode the slider does not move during the drag, so the position is
                // rebuilt from the press point and the last offset.
                fSlider = m_fClickSlider - m_fLastOffset;
            }//if
            if (fSlider > fNext)
            {
                newpage = m_nPageIndex + 1;
            }//if
            else if (fSlider < fLast)
            {
                newpage = m_nPageIndex - 1;
            }//if
            // Content 1600 with range 500 gives pages 0 to 2. When the content is shorter than the
            // range, this gives -1, which the next check raises to 0.
            int maxpage = (int)(m_fElementRange / m_fSliderRange) - 1;
            if (newpage > maxpage)
            {
                newpage = maxpage;
            }//if
            if (newpage < 0)
            {
                newpage = 0;
            }//if
            if (m_nPageIndex != newpage)
            {
                m_nPageIndex = newpage;
                if (m_RollPageCallBack != null)
                {
                    UIManager.SetUIEvent(m_Owner, m_RollPageCallBack);
                }//if
            }//if
            // Runs even when the page is unchanged, so a short drag springs back to the start of
            // the current page.
            SetSlider(newpage * m_fSliderRange, 0.5f);
        }//if
        else
        {
            if (m_fCurrentSpeed != 0 && !m_bForce)
            {
                if (m_fSlider >= 0 && m_fSlider <= m_fSliderMax)
                {
                    // Inside the bounds the scroll keeps gliding a distance of speed × 0.5 over
                    // one second; outside them it uses a shorter, briefer push.
                    SetSlider(m_fSlider + m_fCurrentSpeed * 0.5f, 1f);
                }//if
                else
                {
                    SetSlider(m_fSlider + m_fCurrentSpeed * 0.1f, 0.1f);
                }//else
            }//if
        }//else

        return m_bMoved;
    }//bool OnMouseUP

    /// <summary>
    /// fOffset is the total offset from the press point. Once a drag has started, reversals smaller
    /// than 20 units are ignored.
    /// </summary>
    internal void OnMouseMove(float fOffset)
    {
        if (m_bMoved)
        {
            float fMoveOffset = fOffset - m_fLastOffset;
            if (m_fLastOffset > 0)
            {
                if (fMoveOffset < 0 && fMoveOffset > -20)
                {
                    return;
                }//if
            }//if
            else if (m_fLastOffset < 0)
            {
                if (fMoveOffset > 0 && fMoveOffset < 20)
                {
                    return;
                }//if
            }//else
        }//if
        // The drag starts only after the offset passes 20 units, and never while a guide is
        // active.
        if (m_bActive && GuideManager.m_Guide == null && !m_bRolling && Mathf.Abs(fOffset) > 20)
        {
            m_bRolling = true;
            m_bMoved = true;
        }//if
        if (m_bRolling)
        {
            m_fLastOffset = fOffset;
            // A positive offset lowers the slider value.
            float fDestSlider = m_fClickSlider - fOffset;
            if (fDestSlider != m_fSlider)
            {
                if (!m_bCanOverMove)
                {
                    // Without overmove, the drag stops at the first out-of-range target, and the
                    // callback fires once per press because OnMouseDown resets m_fOvered.
                    if (fDestSlider < 0 || fDestSlider > m_fSliderMax)
                    {
                        if (m_fOvered == 0)
                        {
                            m_fOvered = fDestSlider;
                            if (m_RollOverCallBack != null)
                            {
                                m_RollOverCallBack();
                            }//if
                        }//if
                        return;
                    }//if
                }//if
                if (!m_bPageModeDelay)
                {
                    // A two-frame motion whose start and end are moved 0.7 frames earlier gives
                    // the next update a head start, so the content closely follows the pointer.
                    SetSlider(fDestSlider, GameRoot.m_fTimeSinceLastFrame * 2f);
                    m_fDestTimeStart -= GameRoot.m_fTimeSinceLastFrame * 0.7f;
                    m_fDestTimeEnd -= GameRoot.m_fTimeSinceLastFrame * 0.7f;
                }//if
            }//if
        }//if
    }//void OnMouseMove

    /// <summary>
    /// Returns true while rolling; callers use it as the refresh signal.
    /// </summary>
    internal bool OnUpdate()
    {
        if (!m_bRolling)
        {
            return false;
        }//if
        // After arriving, a released slider outside the bounds springs back over 0.5 s. Forced
        // motion stops even when out of range.
        if (m_fSlider == m_fDestSlider)
        {
            if (!m_bActive)
            {
                if (m_bForce)
                {
                    m_bRolling = false;
                }//if
                else
                {
                    if (m_fSlider < 0)
                    {
                        SetSlider(0, 0.5f);
                    }//if
                    else if (m_fSlider > m_fSliderMax)
                    {
                        SetSlider(m_fSliderMax, 0.5f);
                    }//if
                    else
                    {
                        m_bRolling = false;
                    }//else
                }//else
            }//if
            return true;
        }//if
        else
        {
            if (GameRoot.m_fTimeSinceGameStart < m_fDestTimeEnd)
            {
                // SetSlider picks the speed and slowing rate so the motion lands on the
                // destination at the end time with zero speed. For a distance of 100 over 0.5 s,
                // the speed is 400 and the slowing rate is 800, so at 0.25 s the position is 100 −
                // 25 = 75 past the start.
                float fSinceTime = GameRoot.m_fTimeSinceGameStart - m_fDestTimeStart;
                m_fCurrentSpeed = m_fStartSpeed - m_fAcceleration * fSinceTime;
                m_fSlider = m_fStartSlider + m_fStartSpeed * fSinceTime - fSinceTime * fSinceTime * m_fAcceleration * 0.5f;
                // Clamps so the shifted times used while dragging cannot carry the position past
                // the destination.
                if (m_fDestSlider > m_fStartSlider)
                {
                    if (m_fSlider > m_fDestSlider)
                    {
                        m_fSlider = m_fDestSlider;
                    }//if
                }//if
                else
                {
                    if (m_fSlider < m_fDestSlider)
                    {
                        m_fSlider = m_fDestSlider;
                    }//if
                }//else
            }//if
            else
            {
                m_fCurrentSpeed = 0;
                m_fSlider = m_fDestSlider;
            }//else
            if (m_fSlider < 0 || m_fSlider > m_fSliderMax)
            {
                // Applies only to motion that started inside the bounds, after release and when
                // not forced. With overmove, the slider glides a bit further and later springs
                // back; without it, it clamps and stops.
                if (!m_bActive && m_fStartSlider >= 0 && m_fStartSlider <= m_fSliderMax && !m_bForce)
                {
                    if (m_bCanOverMove)
                        SetSlider(m_fSlider + m_fCurrentSpeed * 0.1f, 0.2f);
                    else
                    {
                        if (m_fSlider < 0)
                            m_fSlider = 0;
                        else if (m_fSlider > m_fSliderMax)
                            m_fSlider = m_fSliderMax;
                        SetSlider(m_fSlider, 0);
                    }
                }//if
            }//if

            return true;
        }//else
    }//bool OnUpdate

    /// <summary>
    /// Unlike OnMouseUP, SetPage does not raise the page callback.
    /// </summary>
    internal void SetPage(int nPage, float fTime)
    {
        m_nPageIndex = nPage;
        SetSlider(m_fSliderRange * nPage, fTime);
    }//void SetPage

    /// <summary>
    /// A time above 0 starts animated motion; a time of 0 or less sets the position at once,
    /// clamped to 0 and m_fSliderMax. Each call resets m_bForce, which defaults to false.
    /// </summary>
    internal void SetSlider(float fValue, float fTime = 0f, bool bForce = false)
    {
        m_bForce = bForce;
        if (fTime > 0)
        {
            // The animated target may overshoot by up to one viewport: for range 300 and content
            // 1000, targets from −300 to 1000 are allowed.
            if (fValue < -m_fSliderRange)
            {
                fValue = -m_fSliderRange;
            }//if
            else
            {
                float fRange = m_fSliderRange < m_fElementRange ? m_fSliderRange : m_fElementRange;
                if (fValue > m_fSliderMax + fRange)
                {
                    fValue = m_fSliderMax + fRange;
                }//if
            }//elseif
            m_fDestSlider = fValue;
            m_fDestTimeStart = GameRoot.m_fTimeSinceGameStart;
            m_fDestTimeEnd = m_fDestTimeStart + fTime;
            // Twice the average speed, so that slowing down evenly covers the full distance in
            // fTime.
            m_fStartSpeed = (m_fDestSlider - m_fSlider) / fTime * 2f;
            m_fCurrentSpeed = m_fStartSpeed;
            m_fAcceleration = m_fStartSpeed / fTime;
            m_fStartSlider = m_fSlider;
            m_bRolling = true;
        }//if
        else
        {
            if (fValue < 0)
            {
                fValue = 0;
            }//if
            else if (fValue > m_fSliderMax)
            {
                fValue = m_fSliderMax;
            }//else if
            m_fSlider = fValue;
            m_fDestSlider = fValue;
        }//else
    }//void SetSlider
}//class UIScrollCalculate
