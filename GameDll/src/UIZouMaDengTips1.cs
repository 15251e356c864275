/*
 * Runs a scrolling text banner. Each message slides left across its background images, and once it
 * has moved far enough the next message is taken from a queue, or the window closes. Messages wait
 * in the static m_zoumadengTipsManageData list, fed by addShowTips and by
 * TipsManage.getZouMaDengData each time a message ends. showTips starts a message, and the text's
 * parse callback sets the travel distance that OnUpdate checks against.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// UI系统界面
/// </summary>
class UIZouMaDengTips1 : IGameUI<UIZouMaDengTips1>
{
    private UIPanel m_uiPanel = null;
    private UIText m_showTextTips = null;
    private UIImage m_zoumadeng_back1 = null;
    private UIImage m_zoumadeng_back2 = null;
    private float m_showTextTipsPointX = 0f;

    private bool m_isStartMove = false;
    private float m_totalMoveDir = 0f;
    private float m_totalMoveCurrTime = 0f;

    private float m_text_kuan = 0f;
    private float m_image_kuan = 0f;

    /// <summary>
    /// Static, so queued messages are shared by all window instances; showTips takes them from the
    /// front.
    /// </summary>
    static internal List<string> m_zoumadengTipsManageData = new List<string>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizoumadengtips1.xml");
        m_uiPanel.m_bProcessEvent = false;
        m_zoumadeng_back1 = (UIImage)m_uiPanel.GetObject("zoumadeng_back1", UIObject.UIObjectType.Image);
        m_zoumadeng_back2 = (UIImage)m_uiPanel.GetObject("zoumadeng_back2", UIObject.UIObjectType.Image);
        m_showTextTips = (UIText)m_uiPanel.GetObject("tipsContent1", UIObject.UIObjectType.Text);
        //获得UIText初始坐标
        m_showTextTipsPointX = m_showTextTips.m_fInitX;

        // m_image_kuan spans from the left edge of back1 to the right edge of back2. m_text_kuan
        // is the width of the text box, kept while the text moves.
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
        // The text moves 120 units per second. m_totalMoveDir starts at 0, so the first frame
        // takes this branch and starts the first message.
        float x = m_totalMoveCurrTime * 120;
        if (x > m_totalMoveDir)
        {
            m_isStartMove = false;
            m_zoumadeng_back1.SetVisible(false);
            m_zoumadeng_back2.SetVisible(false);
            m_showTextTips.SetVisible(false);
            m_totalMoveDir = 0;
            m_totalMoveCurrTime = 0;
            // One more message is pulled from TipsManage each time a message ends; addShowTips
            // drops empty strings.
            addShowTips(TipsManage.getZouMaDengData());

            if (m_zoumadengTipsManageData.Count > 0)
            {
                showTips();
            }
            else
            {
                IGameUI<UIZouMaDengTips1>.Close(false);
            }
        }
        else
        {
            if (m_isStartMove)
            {
                if (m_showTextTips != null)
                {
                    // Shifts the text left by x from its start position and rebuilds the panel
                    // mesh so the move is drawn.
                    m_showTextTips.m_fInitX = m_showTextTipsPointX - x;
                    m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
                    m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
                    UIMeshBuilder.AddBuildMesh(m_uiPanel);
                }
            }
        }
    }

    internal void addShowTips(string strTips)
    {
        if (strTips.Length <= 0)
        {
            return;
        }
        m_zoumadengTipsManageData.Add(strTips);
    }

    protected void showTips()
    {
        // Moves the text back to its start position before the next message.
        m_showTextTips.m_fInitX = m_showTextTipsPointX;
        m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
        m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;

        m_showTextTips.SetText("");
        string showTipsFirst = m_zoumadengTipsManageData[0];
        m_zoumadengTipsManageData.RemoveAt(0);

        // The callback is assigned before SetText with the new message, so it is in place when
        // that text is parsed.
        m_showTextTips.m_pParseCallBack = calculateCharAreaContentHight;
        m_showTextTips.SetText(showTipsFirst);
        m_zoumadeng_back1.SetVisible(true);
        m_zoumadeng_back2.SetVisible(true);
        m_showTextTips.SetVisible(true);
    }

    private void calculateCharAreaContentHight(UIText pSender)
    {
        // The travel distance is the text's render width plus m_image_kuan, so the text moves its
        // own width plus the width of the backgrounds. A width of 400 with m_image_kuan 600 gives
        // 1000, about 8.3 seconds at 120 units per second.
        m_totalMoveDir = (int)(pSender.m_fRenderWidth + m_image_kuan);
        if (!m_isStartMove)
        {
            m_isStartMove = true;
        }
    }
};
