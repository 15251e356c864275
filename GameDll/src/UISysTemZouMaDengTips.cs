/*
 * Scrolls queued tip strings across a backdrop one at a time, right to left at 120 units per
 * second, and closes the window when the queue runs empty. addShowTips puts tips into the static
 * m_zoumadengTipsManageData, and OnUpdate calls showTips for the next one once the current tip has
 * travelled its full distance. calculateCharAreaContentHight, the text's parse callback, sets that
 * distance from the rendered text width plus the backdrop width.
 */
using UnityEngine;
using System.Collections.Generic;
class UISysTemZouMaDengTips : IGameUI<UISysTemZouMaDengTips> {
    UIPanel m_uiPanel = null;
    UIText m_showTextTips = null;
     UIImage m_zoumadeng_back1 = null;
     UIImage m_zoumadeng_back2 = null;
    float m_showTextTipsPointX = 0;
    bool m_isStartMove = false;
    /// <summary>
    /// Distance the current tip travels before it is retired; 0 between tips.
    /// </summary>
    float m_totalMoveDir = 0;
    float m_totalMoveCurrTime = 0;  
    /// <summary>
    /// Static, so queued tips outlive a closed window.
    /// </summary>
    internal static List<string> m_zoumadengTipsManageData = new List<string>();
    float m_text_kuan = 0;
    float m_image_kuan = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisystemzoumadengtips.xml");
        m_uiPanel.m_bProcessEvent = false;
        m_zoumadeng_back1 = (UIImage)m_uiPanel.GetObject("zoumadeng_back1", UIObject.UIObjectType.Image);
        m_zoumadeng_back2 = (UIImage)m_uiPanel.GetObject("zoumadeng_back2", UIObject.UIObjectType.Image);

        m_showTextTips = (UIText)m_uiPanel.GetObject("tipsContent1", UIObject.UIObjectType.Text);
        m_showTextTipsPointX = m_showTextTips.m_fInitX;
        // The backdrop width spans from back1's left edge to back2's right edge.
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
        m_totalMoveCurrTime += GameRoot.m_fTimeSinceLastFrame;
        // After 2 seconds, for example, the text has moved 240 units to the left.
        float offsetX = m_totalMoveCurrTime * 120;
       
        // While m_totalMoveDir is still 0, the first frame after creation already takes this
        // branch and starts the first tip.
        if (offsetX > m_totalMoveDir)
        {
            m_isStartMove = false;
            m_zoumadeng_back1.SetVisible(false);
            m_zoumadeng_back2.SetVisible(false);
            m_showTextTips.SetVisible(false);
            m_totalMoveDir = 0;
            m_totalMoveCurrTime = 0;
            if (m_zoumadengTipsManageData.Count > 0)
            {
                showTips();
            }
            else {
                IGameUI<UISysTemZouMaDengTips>.Close();
            }
            
        }
        else {
            if (m_isStartMove) {
                if (m_showTextTips != null) {
                    // Both rect edges follow m_fInitX while the width stays m_text_kuan, and the
                    // panel mesh is rebuilt every frame to show the move.
                    m_showTextTips.m_fInitX = m_showTextTipsPointX - offsetX;
                    m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
                    m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
                    UIMeshBuilder.AddBuildMesh(m_uiPanel);
                }
            }        
        }    
    }

    internal void addShowTips(string strTips) {

        m_zoumadengTipsManageData.Add(strTips);
        
    }

    /// <summary>
    /// Expects a non-empty queue; OnUpdate checks Count before calling.
    /// </summary>
    protected void showTips()
    {
        m_showTextTips.m_fInitX = m_showTextTipsPointX;
        m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;     
        m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
        // The text is cleared first, and the callback is attached before the new text is set.
        m_showTextTips.SetText("");
        // Oldest tip first.
        string strTips = m_zoumadengTipsManageData[0];
        m_zoumadengTipsManageData.RemoveAt(0);      
        m_showTextTips.m_pParseCallBack = calculateCharAreaContentHight;
        m_showTextTips.SetText(strTips);
        m_zoumadeng_back1.SetVisible(true);
        m_zoumadeng_back2.SetVisible(true);
        m_showTextTips.SetVisible(true);
    }

    void calculateCharAreaContentHight(UIText pSender)
    {
        // A render width of 400 plus a backdrop width of 600 gives 1000 units, about 8.3 seconds
        // at 120 per second; the sum is truncated to an int. If this has not run by the next
        // OnUpdate, the distance is still 0 and the tip is retired at once.
        m_totalMoveDir = (int)(pSender.m_fRenderWidth + m_image_kuan);
        if (!m_isStartMove)
        {
            m_isStartMove = true;
        }
    }
}
