/*
 * Runs a single scrolling text banner that shows queued strings one at a time. addShowTips appends
 * to a queue, and OnUpdate creates the panel lazily once anything is queued. While a message box
 * is open, OnUpdate hides the banner and pauses it. Otherwise each frame adds elapsed time and
 * slides the text left at a fixed speed, but only after the text's parse callback has set the
 * scroll distance. When that distance is passed, the widgets are hidden and either the next tip
 * starts or the panel is destroyed.
 */
using System.Collections.Generic;

/// <summary>
/// Every member is static, so there is one banner state for the whole program. The queue
/// m_zoumadengTipsManageData is not cleared by OnDestroy, so text added later makes the next
/// OnUpdate recreate the panel.
/// </summary>
static class SysTemZouMaDengManage //系统走马灯管理类 这个类目的是系统电脑显示通知的东西！！
{
        private const float SYSTEM_ZOUMADENG_SPEED = 120f;

        internal static void Init()
        {

        }

        internal static void OnCreate()
        {
                // Widgets are found by name in the panel XML. m_showTextTipsPointX keeps the
                // text's starting X, and both each new tip and each frame's offset are measured
                // from it.
                m_uiPanel = UIManager.CreatePanel("ui/uisystemzoumadengtips.xml");
                m_uiPanel.m_bProcessEvent = false;
                m_zoumadeng_back1 = (UIImage)m_uiPanel.GetObject("zoumadeng_back1", UIObject.UIObjectType.Image);
                m_zoumadeng_back2 = (UIImage)m_uiPanel.GetObject("zoumadeng_back2", UIObject.UIObjectType.Image);
                m_showTextTips = (UIText)m_uiPanel.GetObject("tipsContent1", UIObject.UIObjectType.Text);
                m_showTextTipsPointX = m_showTextTips.m_fInitX;
                // Span from the left edge of the first background image to the right edge of the
                // second. It is the part of the scroll distance that carries the text all the way
                // across the banner.
                m_image_kuan = m_zoumadeng_back2.m_Rect.m_fRight - m_zoumadeng_back1.m_Rect.m_fLeft;
                // Text width, kept so that the right edge can follow the left edge when the text
                // moves.
                m_text_kuan = m_showTextTips.m_Rect.m_fRight - m_showTextTips.m_Rect.m_fLeft;
                // All three widgets start hidden, and only showTips makes them visible.
                m_zoumadeng_back1.SetVisible(false);
                m_zoumadeng_back2.SetVisible(false);
                m_showTextTips.SetVisible(false );
        }

        internal static void OnDestroy()
        {
                // Resets every moving value to zero so that a recreated panel starts fresh. The
                // tip queue is left as it is.
                if (m_uiPanel != null)
                {
                        m_uiPanel.Destroy();
                        m_uiPanel = null;
                }

                m_showTextTips  = null;
                m_zoumadeng_back1 = null;
                m_zoumadeng_back2 = null;
                m_showTextTipsPointX = 0;
                m_isStartMove = false;
                m_totalMoveDir = 0;
                m_totalMoveCurrTime = 0;
                m_text_kuan = 0;
                m_image_kuan = 0;
        }

        internal static void OnUpdate()
        {
                // While a message box instance exists, the banner is hidden and the method returns
                // before time is added, so the scroll pauses instead of running on unseen.
                if (UIMessageBox.Instance(false) != null)
                {
                        if (m_uiPanel != null)
                        {
                                m_uiPanel.m_bVisible = false;
                        }

                        return;
                }
                else
                {
                        if (m_uiPanel != null)
                        {
                                m_uiPanel.m_bVisible = true;
                        }
                }

                if (m_uiPanel == null && m_zoumadengTipsManageData.Count > 0)
                {
                        OnCreate();
                }

                if (m_uiPanel == null)
                {
                        return;
                }



                // Right after OnCreate, m_totalMoveDir is 0. Any frame with positive elapsed time
                // therefore falls into the finished branch below, and that is what shows the first
                // queued tip.
                m_totalMoveCurrTime += GameRoot.m_fTimeSinceLastFrame;
                // The offset grows at 120 units per second, so after 2.5 s the text has moved 300
                // units left.
                float moveLocalX = m_totalMoveCurrTime * SYSTEM_ZOUMADENG_SPEED;

                // A run ends once the offset passes m_totalMoveDir. For example, rendered width
                // 300 plus banner width 500 gives 800, so after 800/120 ≈ 6.67 s the banner hides.
                // Then the next queued tip starts, or with none left the panel is destroyed.
                if (moveLocalX > m_totalMoveDir)
                {
                        m_isStartMove = false;
                        m_zoumadeng_back1.SetVisible(false);
                        m_zoumadeng_back2.SetVisible(false);
                        m_showTextTips.SetVisible(false);
                        m_totalMoveDir = 0;
                        m_totalMoveCurrTime = 0;

                        //判断是否还有其他提示需要显示
                        if (m_zoumadengTipsManageData.Count > 0)
                        {
                                showTips();
                        }
                        else
                        {
                                OnDestroy();
                        }
                }
                else
                {
                        // Movement waits for m_isStartMove, which only the parse callback sets, so
                        // the text stays at its start until its width is known.
                        if (m_isStartMove)
                        {
                                if (m_showTextTips != null)
                                {
                                        // Both rect edges move with m_fInitX, which keeps the
                                        // width at m_text_kuan. The panel is then handed to
                                        // UIMeshBuilder.
                                        m_showTextTips.m_fInitX = m_showTextTipsPointX - moveLocalX;
                                        m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
                                        m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
                                        UIMeshBuilder.AddBuildMesh(m_uiPanel);
                                }
                        }
                }
        }

        /// <summary>
        /// Only appends to the queue. Display happens later from OnUpdate, first in, first out.
        /// </summary>
        internal static void addShowTips(string strTips)
        {
                m_zoumadengTipsManageData.Add(strTips);
        }

        /// <summary>
        /// Needs the widgets from OnCreate and at least one queued tip. It puts the text back at
        /// its start X and clears it, takes the oldest tip off the queue, installs the parse
        /// callback, then sets the new text.
        /// </summary>
        internal static void showTips()
        {
                m_showTextTips.m_fInitX = m_showTextTipsPointX;
                m_showTextTips.m_Rect.m_fLeft = m_showTextTips.m_fInitX;
                m_showTextTips.m_Rect.m_fRight = m_showTextTips.m_fInitX + m_text_kuan;
                m_showTextTips.SetText("");
                string strTips = m_zoumadengTipsManageData[0];
                m_zoumadengTipsManageData.RemoveAt(0);
                m_showTextTips.m_pParseCallBack = calculateCharAreaContentHight;
                m_showTextTips.SetText(strTips);
                m_zoumadeng_back1.SetVisible(true);
                m_zoumadeng_back2.SetVisible(true);
                m_showTextTips.SetVisible(true);
        }

        /// <summary>
        /// The scroll distance is the rendered text width plus the banner width, truncated to int:
        /// 300.7 + 500.2 gives 800. Setting m_isStartMove lets OnUpdate start moving the text.
        /// </summary>
        internal static void calculateCharAreaContentHight(UIText pSender)
        {
                //以移动出走马灯图片的宽度为依据
                m_totalMoveDir = (int)(pSender.m_fRenderWidth + m_image_kuan);

                if (!m_isStartMove)
                {
                        m_isStartMove = true;
                }
        }


        internal static UIPanel m_uiPanel = null;

        private static UIText m_showTextTips = null;
        private static UIImage m_zoumadeng_back1 = null;
        private static UIImage m_zoumadeng_back2 = null;
        private static float m_showTextTipsPointX = 0;
        /// <summary>
        /// Pending tips in the order they were added. showTips always takes index 0.
        /// </summary>
        internal static List<string> m_zoumadengTipsManageData = new List<string>();

        private static bool m_isStartMove = false;
        /// <summary>
        /// Distance for the current run. It stays 0 until the parse callback sets it.
        /// </summary>
        private static float m_totalMoveDir = 0;
        private static float m_totalMoveCurrTime = 0;
        private static float m_text_kuan = 0;
        private static float m_image_kuan = 0;
};
