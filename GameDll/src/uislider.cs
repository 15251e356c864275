/*
 * Slider with a background render and a marker render whose position follows m_fValue in the range
 * 0 to 1. LoadConfig keeps the configured rectangle as the track, m_RectBG, and widens the hit
 * rectangle by half the marker size. Dragging turns pointer movement since the press into a value
 * change relative to the track length. SetValue clamps the value, fires the callback on change and
 * moves the marker.
 */
using UnityEngine;
using System.Security;
using System;

class UISlider : UIObject
{
    // ←滑块滑动回调函数
    internal UIManager.UICallBackDelegate m_pCallBack = null;
    internal UIRender m_RenderBG = null;
    internal UIRender m_RenderMarker = null;
    internal bool m_bMoving = false;
    internal float m_fValue = 0;
    internal float m_fMoveStartX = 0;
    internal float m_fMoveStartY = 0;
    internal float m_fMoveStartValue = 0;
    internal int m_nMarkerWidth = 0;
    internal int m_nMarkerHeight = 0;
    internal UIRect m_RectBG = new UIRect();
    internal UIRect m_RectMarker = new UIRect();

	internal bool m_bHorizontal = false;

	internal UISlider() { m_eType = UIObjectType.Slider; }
    internal override void Destroy()
    {
    }
    internal override void CloneFrom(UIObject obj)
    {
        UISlider slider = (UISlider)obj;
        m_RenderBG = slider.m_RenderBG;
        m_RenderMarker = slider.m_RenderMarker;
		m_bHorizontal = slider.m_bHorizontal;
    }
    internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
		m_bHorizontal = GameFile.GetXMLBoolValue(node,"horizontal",true);

        string strValue = GameFile.GetXMLString(node, "markersize", "");
        string[] result = strValue.Split(',');
        // markersize is "width,height"; for example, "30,20" gives half sizes of 15 and 10. Any
        // other form leaves both values unchanged before halving.
        if (result.Length == 2)
        {
            int.TryParse(result[0],out m_nMarkerWidth);
            int.TryParse(result[1], out m_nMarkerHeight);
        }
        m_nMarkerWidth /= 2;
        m_nMarkerHeight /= 2;

        UIRender[] RenderList = new UIRender[2];
        UIManager.GetRenderConfig(GameFile.GetXMLString(node, "render", null), RenderList);
        m_RenderBG = RenderList[0];
        m_RenderMarker = RenderList[1];

        // The track is copied before m_Rect is enlarged, so a marker centred on either end of the
        // track stays inside the hit area.
        m_RectBG.SetRect(m_Rect);
        m_Rect.m_fLeft -= m_nMarkerWidth;
        m_Rect.m_fTop -= m_nMarkerHeight;
        m_Rect.m_fRight += m_nMarkerWidth;
        m_Rect.m_fBottom += m_nMarkerHeight;
        // Places the marker at the track start; the callback fires only if the value was not
        // already 0.
        SetValue(0);
    }
    internal override void Initialize()
    {
    }
    internal override void CollectMesh()
    {
        UIMeshBuilder.UIBuildingRenderRect rt;
        if (m_RenderBG != null)
        {
            rt = UIMeshBuilder.AddBuildingRenderRect(this);
            rt.m_pRender = m_RenderBG;
            rt.m_rc.SetRect(m_RectBG);
        }
        if (m_RenderMarker != null)
        {
            rt = UIMeshBuilder.AddBuildingRenderRect(this);
            rt.m_pRender = m_RenderMarker;
            rt.m_rc.SetRect(m_RectMarker);
        }
    }
    internal override void OnMouseDown(InputManager.InputState state)
    {
        m_bMoving = true;
        m_fMoveStartX = state.m_fX;
        m_fMoveStartY = state.m_fY;
        // The press point and starting value are kept so that moves are measured from the press
        // rather than added up per event.
        m_fMoveStartValue = m_fValue;
    }
    internal override void OnMouseUP(InputManager.InputState state)
    {
        m_bMoving = false;
    }
    internal override void OnMouseMove(InputManager.InputState state)
    {
		if (m_bHorizontal) 
		{
			// The new value is the start value plus the pointer offset divided by the track
			// length; for example, starting at 0.2 on a 200-wide track and moving 50 right gives
			// 0.45.
			SetValue(m_fMoveStartValue + (state.m_fX - m_fMoveStartX) / (m_RectBG.m_fRight - m_RectBG.m_fLeft));
		}else
		{
			SetValue(m_fMoveStartValue + (state.m_fY - m_fMoveStartY) / (m_RectBG.m_fBottom - m_RectBG.m_fTop));
		}
	}

    internal void SetValue(float fValue)
    {
        if (fValue < 0) fValue = 0;
        if (fValue > 1) fValue = 1;
        // The event fires only when the clamped value differs, but the marker is moved and a
        // rebuild queued on every call.
        if (m_fValue != fValue)
        {
            m_fValue = fValue;
            UIManager.SetUIEvent(this, m_pCallBack);
        }
        float fX, fY;

		if (m_bHorizontal)
		{
			// The marker centre sits at the value's fraction along the track and midway across it;
			// for example, 0.5 on a track from 100 to 300 gives x 200.
			fX = m_RectBG.m_fLeft + fValue * (m_RectBG.m_fRight - m_RectBG.m_fLeft);
			fY = m_RectBG.m_fTop + (m_RectBG.m_fBottom - m_RectBG.m_fTop) * 0.5f;
			m_RectMarker.m_fLeft = fX - m_nMarkerWidth;
			m_RectMarker.m_fRight = fX + m_nMarkerWidth;
			m_RectMarker.m_fTop = fY - m_nMarkerHeight;
			m_RectMarker.m_fBottom = fY + m_nMarkerHeight;
		}else
		{
			fX = m_RectBG.m_fLeft + (m_RectBG.m_fRight - m_RectBG.m_fLeft) * 0.5f;
			fY = m_RectBG.m_fTop + fValue * (m_RectBG.m_fBottom - m_RectBG.m_fTop);
			
			m_RectMarker.m_fLeft = fX - m_nMarkerWidth;
			m_RectMarker.m_fRight = fX + m_nMarkerWidth;
			m_RectMarker.m_fTop = fY - m_nMarkerHeight;
			m_RectMarker.m_fBottom = fY + m_nMarkerHeight;
		}

        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    float GetValue()
    {
        return m_fValue;
    }

}
