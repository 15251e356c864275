/*
 * Floating tip display with five fixed text slots and no input handling. ShowTips fills the next
 * free slot and sets it to phase 1. The slot stays still until its text-parse callback positions
 * it and allows movement. OnUpdate then moves each slot through three phases: a 0.5 s eased rise
 * of m_moveDir1 while the font grows from m_scale to 1, a 1 s hold, and a 0.5 s rise of m_moveDir2
 * while the font shrinks back. A finished slot is cleared and its string removed from
 * m_showString. The window closes itself once no slot is moving or waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UITipsWorldBossMessage : IGameUI<UITipsWorldBossMessage>
{
    private UIPanel m_uiPanel = null;
    private UIText[] m_txtTips = new UIText[5];
    /// <summary>
    /// Phase durations in seconds, and rise distances in rect units. They are static, so every
    /// instance shares them.
    /// </summary>
    internal static float m_moveTime1 = 0.5f;
    internal static float m_moveTime2 = 1f;
    internal static float m_moveTime3 = 0.5f;
    internal static float m_moveDir1 = 100f;
    internal static float m_moveDir2 = 100f;
    internal static float m_scale = 0.9f;
    private List<UITipsMessageData> m_data = new List<UITipsMessageData>();
    /// <summary>
    /// Next slot for ShowTips. It only grows here, so one window shows at most five tips.
    /// </summary>
    internal int m_idx = 0;
    /// <summary>
    /// Texts currently on screen; each entry is removed when its slot finishes phase 3.
    /// </summary>
    internal List<string> m_showString = new List<string>();
    private float[] m_heng = new float[5];
    private float[] m_shu = new float[5];
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiattckworldbosstipsmessage.xml");
        m_uiPanel.m_bProcessEvent = false;
        string name = "";
        for (int i = 0; i < 5; i++)
        {
            name = "txt_tips_" + i.ToString();
            m_txtTips[i] = (UIText)m_uiPanel.GetObject(name, UIObject.UIObjectType.Text);
        }
        // Must run after the loop above, because it snapshots each text's starting rect.
        setNomalData();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        moveTextAndImage();
    }

    internal void moveTextAndImage()
    {
        uint uCount = 0;
        for (int i = 0; i < 5; ++i )
        {
            // m_data always holds five entries from setNomalData, so this index is safe.
            UITipsMessageData data = m_data[i];
            if (data == null || data.m_isUp == Move_Type.Move_Type_nomal)
            {
                continue;
            }
            // A filled slot still waiting for its parse callback counts as active, so the window
            // does not close before it animates.
            if (data.m_canMove == false)
            {
                uCount++;
                continue;
            }

            data.m_leftTime += GameRoot.m_fTimeSinceLastFrame;

            if (data.m_isUp == Move_Type.Move_Type_1)
            {
                if (data.m_leftTime >= m_moveTime1)
                {
                    data.m_leftTime = 0f;
                    data.m_isUp = Move_Type.Move_Type_2;
                }
                else
                {
                    float leftRate = data.m_leftTime / m_moveTime1;
                    // Cosine ease (1 - cos(πt))/2 maps 0→0, 0.5→0.5 and 1→1. For example, 0.25 s
                    // of 0.5 gives t 0.5, so a 50-unit rise and font scale 0.95.
                    float rateOffSet = -0.5f * ((float)(Math.Cos(Math.PI * leftRate)) - 1);
                    float mmcy = m_moveDir1 * rateOffSet;
                    float bigW = m_heng[i] * (1 - m_scale) * (1f - rateOffSet) / 2f;
                    float bigH = m_shu[i] * (1 - m_scale) * (1f - rateOffSet) / 2f;

                    UIRect rect = new UIRect();
                    rect.m_fLeft = data.m_textRect.m_fLeft;
                    rect.m_fRight = data.m_textRect.m_fRight;
                    rect.m_fTop = data.m_textRect.m_fTop - mmcy;
                    rect.m_fBottom = data.m_textRect.m_fBottom - mmcy;
                    data.m_text.m_Rect.SetRect(rect);
                    data.m_text.SetFontScale(m_scale + ((1f - m_scale) * rateOffSet));
                }
                // Counting each frame keeps the window open. The frame that switches phase does
                // not move the text, so the hold starts at the last eased position.
                uCount++;
            }
            else if (data.m_isUp == Move_Type.Move_Type_2)
            {
                if (data.m_leftTime >= m_moveTime2)
                {
                    data.m_leftTime = 0f;
                    data.m_isUp = Move_Type.Move_Type_3;
                }
                uCount++;
            }
            else if (data.m_isUp == Move_Type.Move_Type_3)
            {
                if (data.m_leftTime >= m_moveTime3)
                {
                    // Removes only the first equal string, so a duplicate tip in another slot
                    // keeps its own entry.
                    for (int ui = 0; ui < m_showString.Count; ui++)
                    {
                        if (m_showString[ui] == data.m_text.m_strText)
                        {
                            m_showString.RemoveAt(ui);
                            break;
                        }
                    }
                    // Puts the text back at its layout rect and clears it, so the slot is idle for
                    // the next frame.
                    data.m_text.m_Rect = data.m_textRect;
                    data.m_text.SetText("");
                    data.m_leftTime = 0f;
                    data.m_canMove = false;
                    data.m_isUp = Move_Type.Move_Type_nomal;
                    data.m_text.m_Rect.SetRect(data.m_textRect);
                }
                else
                {
                    float leftRate = data.m_leftTime / m_moveTime3;
                    float rateOffSet = -0.5f * ((float)(Math.Cos(Math.PI * leftRate)) - 1);
                    float bigW = m_heng[i] * (1 - m_scale) * (1f - rateOffSet) / 2f;
                    float bigH = m_shu[i] * (1 - m_scale) * (1f - rateOffSet) / 2f;

                    // Phase 3 continues from the full phase-1 offset. For example, at t 0.5 the
                    // offset is 100 + 50 = 150 and the scale is 0.95, shrinking toward 0.9.
                    float mmcy = m_moveDir1 + m_moveDir2 * rateOffSet;

                    UIRect rect = new UIRect();
                    rect.m_fLeft = data.m_textRect.m_fLeft;
                    rect.m_fRight = data.m_textRect.m_fRight;
                    rect.m_fTop = data.m_textRect.m_fTop - mmcy;
                    rect.m_fBottom = data.m_textRect.m_fBottom - mmcy;
                    data.m_text.m_Rect.SetRect(rect);
                    data.m_text.SetFontScale(m_scale + ((1f - m_scale) * (1f - rateOffSet)));
                    // Only the still-running branch counts; the frame that finishes a slot does
                    // not, which lets the window close on that frame.
                    uCount++;
                }

            }
        }
        // Rebuilds the panel mesh each frame so the rect and scale changes take effect.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        // Also true on the very first update if ShowTips has not been called yet, which closes the
        // window at once.
        if (uCount == 0)
        {
            IGameUI<UITipsWorldBossMessage>.Close(false);
            TipsManage.m_showSystemWaittingTime = 1.0f;
        }
    }
    internal void ShowTips(string strTips)
    {
        // Tips past the fifth are dropped silently.
        if(m_idx >= 5) return ;
        UITipsMessageData data = m_data[m_idx];
        data.m_leftTime = 0f;
        data.m_isUp = Move_Type.Move_Type_1;
        int idx = m_idx;
        // The slot index is stored on the text so the parse callback can find its slot.
        data.m_text.m_UserData = idx;
        data.m_text.m_pParseCallBack = new UIText.UITextParseCompleteCallBackDelegate(calculateCharAreaContentHight);
        data.m_text.SetDefaultColor(0xFFEEC57E);
        data.m_text.SetText(strTips);
        data.m_canMove = false;
        m_showString.Add(strTips);
        m_idx++;
    }

    /// <summary>
    /// With m_leftTime still 0 the ease gives 0, so the text sits at its layout rect at scale
    /// m_scale. The callback unhooks itself and then lets OnUpdate start moving the slot.
    /// </summary>
    void calculateCharAreaContentHight(UIText pSender)
    {
        int idx = (int)pSender.m_UserData;
        UITipsMessageData data = m_data[idx];
        float leftRate = data.m_leftTime / m_moveTime1;
        float rateOffSet = -0.5f * ((float)(Math.Cos(Math.PI * leftRate)) - 1);
        float mmcy = m_moveDir1 * rateOffSet;
        UIRect rect = new UIRect();
        rect.m_fLeft = data.m_textRect.m_fLeft;
        rect.m_fRight = data.m_textRect.m_fRight;
        rect.m_fTop = data.m_textRect.m_fTop - mmcy;
        rect.m_fBottom = data.m_textRect.m_fBottom - mmcy;
        data.m_text.m_Rect.SetRect(rect);
        data.m_text.SetFontScale(m_scale + ((1f - m_scale) * rateOffSet));
        data.m_text.m_pParseCallBack = null;
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        data.m_canMove = true;
    }
    /// <summary>
    /// Builds the five slot records, each with a separate copy of its text's starting rect, so
    /// later offsets are measured from the original layout.
    /// </summary>
    internal void setNomalData()
    {
        for (int i = 0; i < 5; ++i)
		{
            UITipsMessageData data = new UITipsMessageData();
            data.m_backImage = null;
            data.m_text = m_txtTips[i];
            data.m_idx = (uint)i;
            data.m_leftTime = 0f;
            data.m_textRect = new UIRect();
            data.m_textRect.m_fLeft = m_txtTips[i].m_Rect.m_fLeft;
            data.m_textRect.m_fRight = m_txtTips[i].m_Rect.m_fRight;
            data.m_textRect.m_fTop = m_txtTips[i].m_Rect.m_fTop;
            data.m_textRect.m_fBottom = m_txtTips[i].m_Rect.m_fBottom;
            data.m_isUp = Move_Type.Move_Type_nomal;
            m_data.Add(data);
        }
    }
}
