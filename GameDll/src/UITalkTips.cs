/*
 * Shows a short tip text that scales in over 0.4 seconds, stays for about 2.2 seconds, then scales
 * out over 0.4 seconds and closes itself.
 */
using UnityEngine;

class UITalkTips : IGameUI<UITalkTips>
{
    private UIPanel m_uiPanel = null;
    private UIText m_txtTips = null;

    private float m_fTime = 3f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uitalktips.xml");

        m_uiPanel.m_bEventInRect = false;

        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        m_fTime -= GameRoot.m_fTimeSinceLastFrame;
        // While the timer runs from 3 to 2.6, scale goes from 0 to 1, e.g. 2.8 gives 0.5; in the
        // last 0.4 seconds it shrinks back to 0.
        if (m_fTime < 3.0f && m_fTime > 2.6f)
            m_uiPanel.m_vScale = Vector3.one * ((3f - m_fTime) / 0.4f);
        else if (m_fTime < 0.4f)
            m_uiPanel.m_vScale = Vector3.one * (m_fTime / 0.4f);

        if (m_fTime < 0)
            Close(false);
    }

    /// <summary>
    /// Resets the timer to 3, so calling it again restarts the full animation. A position of (0, 0)
    /// leaves the panel where it was.
    /// </summary>
    internal void ShowTips(string strTips, float fx = 0f, float fy = 0f)
    {
        m_fTime = 3f;
        m_txtTips.SetText(strTips);

        if (fx != 0f || fy != 0f)
        {
            m_uiPanel.SetPosition(fx, fy);
        }
    }
}
