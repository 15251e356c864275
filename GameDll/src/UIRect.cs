/*
 * Axis-aligned rectangle stored as four edges. It can be set from another rectangle, from an
 * origin plus a size, or from four edges, and it can test whether a point lies inside.
 */
using UnityEngine;

class UIRect
{
    internal float m_fLeft = 0;
    internal float m_fTop = 0;
    internal float m_fRight = 0;
    internal float m_fBottom = 0;
    internal void SetRect(UIRect rc)
    {
        m_fLeft = rc.m_fLeft;
        m_fTop = rc.m_fTop;
        m_fRight = rc.m_fRight;
        m_fBottom = rc.m_fBottom;
    }
    internal void SetSize(float fLeft, float fTop, float fWidth, float fHeight)
    {
        m_fLeft = fLeft;
        m_fTop = fTop;
        m_fRight = fLeft + fWidth;
        m_fBottom = fTop + fHeight;
    }
    internal void SetRegion(float fLeft, float fTop, float fRight, float fBottom)
    {
        m_fLeft = fLeft;
        m_fTop = fTop;
        m_fRight = fRight;
        m_fBottom = fBottom;
    }
    internal float GetWidth()
    {
        // Abs keeps the size non-negative even when the edges are stored in reverse order.
        return Mathf.Abs(m_fRight - m_fLeft);
    }
    internal float GetHeight()
    {
        return Mathf.Abs(m_fBottom - m_fTop);
    }
    internal bool PointInRect(float fX, float fY)
    {
        // Points on an edge count as inside; with reversed edges no point passes, though GetWidth
        // still reports a positive size.
        if (fX >= m_fLeft && fY >= m_fTop && fX <= m_fRight && fY <= m_fBottom)
            return true;
        return false;
    }
}
