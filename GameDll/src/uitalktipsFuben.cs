/*
 * Shows a tip panel for three seconds: each Show call resets the countdown and text, and OnUpdate
 * counts down per frame, growing the panel over the first 0.4 seconds. While m_close_Bool holds,
 * it also shrinks over the last 0.4 seconds and closes below zero; once ShowTipsNotClose clears
 * the flag, only the grow-in runs.
 */
using UnityEngine;

class UITalkTipsFuben : IGameUI<UITalkTipsFuben>
{
    private UIPanel		m_uiPanel = null;
    private UIText		m_txtTips = null;
    private float		m_fTime = 3.0f;

	bool				m_close_Bool = true;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uitalktipsFuben.xml");
        m_uiPanel.m_bEventInRect = false;
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        m_fTime -= GameRoot.m_fTimeSinceLastFrame;
		if (m_close_Bool)
		{
			if (m_fTime < 3.0f && m_fTime > 2.6f)
			{
				// Scale rises linearly from 0 to 1, e.g. at 2.8 seconds left it is 0.2 / 0.4 =
				// 0.5.
				m_uiPanel.m_vScale.x = Vector3.one.x * ((3.0f - m_fTime) / 0.4f);
				m_uiPanel.m_vScale.y = Vector3.one.y * ((3.0f - m_fTime) / 0.4f);
			}
			else if (m_fTime < 0.4f)
			{
				// Mirrors the grow-in, e.g. 0.1 seconds left gives 0.25.
				m_uiPanel.m_vScale.x = Vector3.one.x * (m_fTime / 0.4f);
				m_uiPanel.m_vScale.y = Vector3.one.y * (m_fTime / 0.4f);
			}
		
		
			if (m_fTime < 0)
			{
				IGameUI<UITalkTipsFuben>.Close();
			}
		}
		else
		{
			if (m_fTime < 3.0f && m_fTime > 2.6f)
			{
				m_uiPanel.m_vScale.x = Vector3.one.x * ((3.0f - m_fTime) / 0.4f);
				m_uiPanel.m_vScale.y = Vector3.one.y * ((3.0f - m_fTime) / 0.4f);
			}
		}
    }

    internal void ShowTips(string strTips, float fx = 0.0f , float fy = 0.0f)
    {
        m_fTime = 3.0f;
        m_txtTips.SetText(strTips);
		// Passing (0, 0) leaves the panel where it was.
		if (fx != 0.0f || fy != 0.0f)
		{
			m_uiPanel.SetPosition(fx, fy);
		}
    }

	internal void ShowTipsNotClose(string strTips, float fx = 0.0f, float fy = 0.0f)
	{
		m_close_Bool = false;
		m_fTime = 3.0f;
		m_txtTips.SetText(strTips);
		if (fx != 0.0f || fy != 0.0f)
		{
			m_uiPanel.SetPosition(fx, fy);
		}
	}
}
