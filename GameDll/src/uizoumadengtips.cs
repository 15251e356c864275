/*
 * Shows a scrolling marquee of queued text messages, one at a time, moving right to left at 120
 * units per second. Messages are appended to a static queue by addShowTips; OnUpdate starts the
 * next one when the current run has gone its full distance, and closes the UI when the queue is
 * empty. The distance is set by the text parse callback from the rendered text width plus the
 * background span.
 */
using UnityEngine;
using System.Collections.Generic;


class UIZouMaDengTips : IGameUI<UIZouMaDengTips>
{
    private UIPanel m_uiPanel = null;
    private UIText m_showTextTips = null;
    private UIImage m_zoumadeng_back1 = null;
    private UIImage m_zoumadeng_back2 = null;
    private float m_showTextTipsPointX = 0;
    private bool m_isStartMove = false;
    private float m_totalMoveDir = 0;
    private float m_totalMoveCurrTime = 0;
    private float m_text_kuan = 0;
    private float m_image_kuan = 0;

    /// <summary>
    /// Static, so queued messages survive between instances of this UI.
    /// </summary>
    internal static List<string> m_zoumadengTipsManageData = new List<string>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizoumadengtips.xml");
        m_uiPanel.m_bProcessEvent = false;
        m_zoumadeng_back1 = (UIImage)m_uiPanel.GetObject("zoumadeng_back1", UIObject.UIObjectType.Image);
        m_zoumadeng_back2 = (UIImage)m_uiPanel.GetObject("zoumadeng_back2", UIObject.UIObjectType.Image);
        m_showTextTips = (UIText)m_uiPanel.GetObject("tipsContent1", UIObject.UIObjectType.Text);
        m_showTextTipsPointX = m_showTextTips.m_fInitX;
        // Span of the background from the left edge of the first piece to the right edge of the
        // second.
        m_image_kuan = m_zoumadeng_back2.m_Rect.m_fRight - m_zoumadeng_back1.m_Rect.m_fLeft;
        m_text_kuan = m_showTextTips.m_Rect.m_fRight - m_showTextTips.m_Rect.m_fLeft;
        m_zoumadeng_back1.SetVisible(false);
        m_zoumadeng_back2.SetVisible(false);
        m_showTextTips.SetVisible(false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {
        // Before any message is shown m_totalMoveDir is 0, so the first frame already passes the
        // check below and starts the first queued message, or closes if the queue is empty.
        m_totalMoveCurrTime += GameRoot.m_fTimeSinceLastFrame;
        // For a travel distance of 1100 a message scrolls for about 1100 / 120 ≈ 9.2 seconds.
        float totalMoveDis = m_totalMoveCurrTime * 120.0f;
        if (totalMoveDis > m_totalMoveDir)
        {
            m_isStartMove = false;
            m_zoumadeng_back1.SetVisible(false);
            m_zoumadeng_back2.SetVisible(false);
            m_showTextTips.SetVisible(false);
            m_totalMoveDir = 0;
            m_totalMoveCurrTime = 0;
            // 如果管理类中还有数据，继续展示
            if (m_zoumadengTipsManageData.Count > 0)
            {
                showTips();
            }
            else
            {
                IGameUI<UIZouMaDengTips>.Close(false);
            }
        }
        else
        {
            if (m_isStartMove == true)
            {
                if (m_showTextTips != null)
                {
                    // Moves both the initial X and the rect together, keeping the stored text
                    // width so only the position changes.
                    m_showTextTips.m_fInitX = m_showTextTipsPointX - totalMoveDis;
                    m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
                    m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
                    UIMeshBuilder.AddBuildMesh(m_uiPanel);
                }
            }
        }
    }

    internal void addShowTips(string strTips)
    {
        m_zoumadengTipsManageData.Add(strTips);
    }

    protected void showTips()
    {
        m_showTextTips.m_fInitX = m_showTextTipsPointX;
        m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
        m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
        // The text is cleared first and the callback set before the new text, so the parse for
        // this message is what sets the travel distance.
        m_showTextTips.SetText("");

        string uicontent = m_zoumadengTipsManageData[0];
        m_zoumadengTipsManageData.RemoveAt(0);

        m_showTextTips.m_pParseCallBack = calculateCharAreaContentHight;
        m_showTextTips.SetText(uicontent);
        
        m_zoumadeng_back1.SetVisible(true);
        m_zoumadeng_back2.SetVisible(true);
        m_showTextTips.SetVisible(true);
    }

    private void calculateCharAreaContentHight(UIText pSender)
    {
        // The text must travel its own rendered width plus the background span, e.g. 300 + 800 =
        // 1100, to leave fully; the cast drops the fraction.
        m_totalMoveDir = (int)(pSender.m_fRenderWidth + m_image_kuan);
        if (!m_isStartMove)
        {
            m_isStartMove = true;
        }
    }

}
