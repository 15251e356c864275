/*
 * Shows up to five floating tip messages, each in a fixed text-and-background slot taken from the
 * panel. ShowTips fills the next free slot and leaves it invisible and still. Once the text has
 * been laid out, calculateCharAreaContentHight fits the background to the rendered width and
 * releases the slot to move. Every frame, moveTextAndImage moves each released slot through three
 * timed phases: rise and fade in, hold, then rise further and fade out. After the last phase the
 * slot is reset, and when no slot is busy the window closes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UITipsMessageData
{
    internal uint m_idx;
    internal UIText m_text;
    internal UIImage m_backImage;
    /// <summary>
    /// Time accumulated in the current phase; it is reset to 0 on each phase change.
    /// </summary>
    internal float m_leftTime;
    /// <summary>
    /// Rest rectangles captured at setup; every animated rectangle is computed from these, not from
    /// the widget's current rect.
    /// </summary>
    internal UIRect m_textRect;
    internal UIRect m_imageRect;
    /// <summary>
    /// Phase of the slot: nomal is idle, and 1, 2 and 3 are rise-in, hold and rise-out.
    /// </summary>
    internal Move_Type m_isUp;
    /// <summary>
    /// Stays false until the parse callback has sized the background. Until then a slot in phase 1
    /// counts as busy but is not animated.
    /// </summary>
    internal bool m_canMove;
}

class UITipsMessage:IGameUI<UITipsMessage>
{
    override protected void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uitipsmessage.xml");

        m_uiPanel.m_bProcessEvent = false;

        string txtName = "";
        for (int i = 0; i < 5; ++i)
        {
            txtName = "txt_tips_" + i;
            m_txtTips[i] = m_uiPanel.GetObject(txtName, UIObject.UIObjectType.Text) as UIText;

            txtName = "messagetip_bg_" + i;
            m_txtTipsBack[i] = m_uiPanel.GetObject(txtName, UIObject.UIObjectType.Image) as UIImage;

        }
        // Must follow the lookup loop, because setNomalData copies the rects of the widgets found
        // there.
        setNomalData();
    }

    override protected void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    override internal void OnUpdate()
    {

        moveTextAndImage();


    }

    internal void moveTextAndImage()
    {
        // Counts slots still busy this frame: idle slots are skipped, while waiting and animating
        // slots each add one.
        uint falseCount = 0;
        for (int i = 0; i < 5; ++i)
        {
            UITipsMessageData pData = m_data[i];
            if (pData != null && pData.m_isUp == Move_Type.Move_Type_nomal)
            {
                continue;
            }
            else if (pData.m_canMove == false)
            {
                ++falseCount;
                continue;
            }
            else
            {
                pData.m_leftTime += GameRoot.m_fTimeSinceLastFrame;
                if (pData.m_isUp == Move_Type.Move_Type_1)
                {
                    if (pData.m_leftTime >= m_moveTime1)
                    {
                        pData.m_leftTime = 0;
                        pData.m_isUp = Move_Type.Move_Type_2;
                    }
                    else
                    {
                        float progress = pData.m_leftTime / m_moveTime1;
                        // Ease-in-out curve: 0.5*(1-cos(pi*p)) maps p from 0..1 to 0..1, slow at
                        // both ends; p=0.25 gives about 0.146 and p=0.5 gives 0.5.
                        float cosProgress = -0.5f * ((float)Math.Cos(progress * Mathf.PI) - 1f);
                        float m_moveDir = m_moveDir1 * cosProgress;
                        // The background grows from m_scale of its size to full size. The inset
                        // per side is width*(1-0.9)*(1-c)/2, so a width of 400 gives 20 at c=0 and
                        // 0 at c=1.
                        float hengDir = m_heng[i] * (1f - m_scale) * (1f - cosProgress) / 2f;
                        float shuDir = m_shu[i] * (1f - m_scale) * (1f - cosProgress) / 2f;
                 
                        UIRect rect2 = new UIRect();
                        rect2.m_fLeft = pData.m_imageRect.m_fLeft + hengDir;
                        rect2.m_fRight = pData.m_imageRect.m_fRight - hengDir;
                        // Screen y grows downward here, so subtracting m_moveDir lifts the slot by
                        // up to m_moveDir1 (100) by the end of the phase.
                        rect2.m_fTop = pData.m_imageRect.m_fTop - m_moveDir + shuDir;
                        rect2.m_fBottom = pData.m_imageRect.m_fBottom - m_moveDir - shuDir;

                        pData.m_backImage.m_Rect.SetRect(rect2);
                        pData.m_backImage.SetAlpha(cosProgress);


                        UIRect rect = new UIRect();
                        rect.m_fLeft = pData.m_textRect.m_fLeft;
                        rect.m_fRight = pData.m_textRect.m_fRight;
                        rect.m_fTop = pData.m_textRect.m_fTop - m_moveDir;
                        rect.m_fBottom = pData.m_textRect.m_fBottom - m_moveDir;
                        pData.m_text.m_Rect.SetRect(rect);
                        pData.m_text.SetAlpha(cosProgress);
                        // The text's font scale goes from 0.9 to 1 while its alpha goes from 0 to
                        // 1.
                        pData.m_text.SetFontScale(m_scale + (1.0f - m_scale) * cosProgress);
                    }

                    ++falseCount;
                    continue;
                }
                else if (pData.m_isUp == Move_Type.Move_Type_2)
                {
                    // During the hold phase nothing moves; the slot keeps the last pose of phase 1
                    // for m_moveTime2.
                    if (pData.m_leftTime >= m_moveTime2)
                    {
                        pData.m_leftTime = 0;
                        pData.m_isUp = Move_Type.Move_Type_3;
                    }
                    ++falseCount;
                    continue;
                }
                else if (pData.m_isUp == Move_Type.Move_Type_3)
                {
                    if (pData.m_leftTime >= m_moveTime3)
                    {
                        // Removes one matching entry from m_showString, found by comparing each
                        // entry with the slot's current text.
                        for (int i1 = 0; i1 < m_showString.Count; ++i1)
                        {
                            if (m_showString[i1] == pData.m_text.m_strText)
                            {
                                m_showString.RemoveAt(i1);
                                break;
                            }
                        }
                        pData.m_backImage.SetVisible(false);
                        pData.m_backImage.m_Rect = pData.m_imageRect;
                        pData.m_text.m_Rect = pData.m_textRect;
                        pData.m_text.SetText("");
                        pData.m_leftTime = 0f;
                        pData.m_canMove = false;
                        // Returns the slot to its rest rects, hidden and empty, with the idle
                        // phase, so ShowTips could use it again.
                        pData.m_isUp = Move_Type.Move_Type_nomal;

                        pData.m_backImage.m_Rect.SetRect(pData.m_imageRect);
                        pData.m_text.m_Rect.SetRect(pData.m_textRect);

                        pData.m_text.SetAlpha(0);
                        pData.m_backImage.SetAlpha(0);
                        // Skips the falseCount increment, so a slot that finishes this frame
                        // already counts as idle.
                        continue;
                    }
                    float progress = pData.m_leftTime / m_moveTime3;
                    float cosProgress = -0.5f * ((float)Math.Cos(progress * Mathf.PI) - 1f);
                    float hengDir = m_heng[i] * (1f - m_scale) * (1f - cosProgress) / 2f;
                    float shuDir = m_shu[i] * (1f - m_scale) * (1f - cosProgress) / 2f;
                    // The slot rises from 100 to 250 in total. The background starts widened by
                    // the inset and shrinks back to rest size, the font goes from 1 down to 0.9,
                    // and alpha drops from 1 to 0.
                    float m_moveDir = m_moveDir1 + m_moveDir2 * cosProgress;
                    UIRect rect2 = new UIRect();
                    rect2.m_fLeft = pData.m_imageRect.m_fLeft - hengDir;
                    rect2.m_fRight = pData.m_imageRect.m_fRight + hengDir;
                    rect2.m_fTop = pData.m_imageRect.m_fTop - m_moveDir - shuDir;
                    rect2.m_fBottom = pData.m_imageRect.m_fBottom - m_moveDir + shuDir;
                    pData.m_backImage.m_Rect.SetRect(rect2);
                    pData.m_backImage.SetAlpha(1 - cosProgress);

                    UIRect rect = new UIRect();
                    rect.m_fLeft = pData.m_textRect.m_fLeft;
                    rect.m_fRight = pData.m_textRect.m_fRight;
                    rect.m_fTop = pData.m_textRect.m_fTop - m_moveDir;
                    rect.m_fBottom = pData.m_textRect.m_fBottom - m_moveDir;
                    pData.m_text.m_Rect.SetRect(rect);
                    pData.m_text.SetFontScale(m_scale + (1.0f - m_scale) * (1f - cosProgress));
                    pData.m_text.SetAlpha(1 - cosProgress);
                    ++falseCount;
                    continue;
                }
            }
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // The window closes only in a frame where no slot was waiting or animating.
        if (falseCount == 0)
        {
            IGameUI<UITipsMessage>.Close();
            TipsManage.m_showSystemWaittingTime = 1f;
        }
    }

    internal void ShowTips(string strTips)
    {
        // m_idx is only ever incremented, so calls after the fifth return without showing
        // anything.
        if (m_idx >= 5)
        {
            return;
        }
        UITipsMessageData uitmd = m_data[m_idx];
        uitmd.m_leftTime = 0;
        uitmd.m_isUp = Move_Type.Move_Type_1;
        int i = m_idx;
        // UserData carries the slot index to calculateCharAreaContentHight, which reads it back as
        // an int.
        uitmd.m_text.m_UserData = i;
        uitmd.m_text.m_pParseCallBack = calculateCharAreaContentHight;
        uitmd.m_text.SetText(strTips);
        // Holding the slot until the parse callback runs keeps the background from being drawn at
        // a width that does not yet fit the text.
        uitmd.m_canMove = false;
        m_showString.Add(strTips);
        uitmd.m_text.SetAlpha(0);
        uitmd.m_backImage.SetAlpha(0);
        ++m_idx;
    }

    /*
     * 计算出字数显示长度后，设置tips背景的宽度，并进行调整位置
     */
    private void calculateCharAreaContentHight(UIText pSender)
    {
        int idx = (int)pSender.m_UserData;
        UITipsMessageData data = m_data[idx];
        // The target width is the rendered text width plus 300. Rest width 400 with text 250 gives
        // a target of 550, so each side moves out 75. Rest width 600 with text 100 gives a gap of
        // 200, so each side moves in 40, leaving 520 (target plus 120). A gap of 120 or less is
        // left unchanged.
        float num = pSender.m_fRenderWidth + 300;
        float m_hengDir = data.m_imageRect.m_fRight - data.m_imageRect.m_fLeft;
       
        if (idx < 5 && m_hengDir < num)
        {
            data.m_imageRect.m_fLeft = data.m_imageRect.m_fLeft - (num - m_hengDir) / 2f;
            data.m_imageRect.m_fRight = data.m_imageRect.m_fRight + (num - m_hengDir) / 2f;
            // m_heng and m_shu follow the new size, so later insets scale with the resized
            // background.
            m_heng[idx] = data.m_imageRect.m_fRight - data.m_imageRect.m_fLeft;
            m_shu[idx] = data.m_imageRect.m_fBottom - data.m_imageRect.m_fTop;

        }
        else if (m_hengDir - num > 120)
        {
            data.m_imageRect.m_fLeft = data.m_imageRect.m_fLeft + ((m_hengDir - num) / 2f - 60);
            data.m_imageRect.m_fRight = data.m_imageRect.m_fRight - ((m_hengDir - num) / 2f - 60);
            m_heng[idx] = data.m_imageRect.m_fRight - data.m_imageRect.m_fLeft;
            m_shu[idx] = data.m_imageRect.m_fBottom - data.m_imageRect.m_fTop;
        }

        // leftTime is still 0 here, so c is 0 and the slot is placed at the start pose of phase 1,
        // which matches the first frame moveTextAndImage draws.
        float progress = data.m_leftTime / m_moveTime1;
        float cosProgress = -0.5f * ((float)Math.Cos(progress * Mathf.PI) - 1f);
        float m_moveDir = m_moveDir1 * cosProgress;
        float hengDir = m_heng[idx] * (1f - m_scale) * (1f - cosProgress) / 2f;
        float shuDir = m_shu[idx] * (1f - m_scale) * (1f - cosProgress) / 2f;

        UIRect rect2 = new UIRect();
        rect2.m_fLeft = data.m_imageRect.m_fLeft + hengDir;
        rect2.m_fRight = data.m_imageRect.m_fRight - hengDir;
        rect2.m_fTop = data.m_imageRect.m_fTop - m_moveDir + shuDir;
        rect2.m_fBottom = data.m_imageRect.m_fBottom - m_moveDir - shuDir;

        data.m_backImage.m_Rect.SetRect(rect2);

        UIRect rect = new UIRect();
        rect.m_fLeft = data.m_textRect.m_fLeft;
        rect.m_fRight = data.m_textRect.m_fRight;
        rect.m_fTop = data.m_textRect.m_fTop - m_moveDir;
        rect.m_fBottom = data.m_textRect.m_fBottom - m_moveDir;
        data.m_text.m_Rect.SetRect(rect);
        data.m_text.SetFontScale(m_scale + (1.0f - m_scale) * cosProgress);
        // The callback is cleared so that any later parse of this text does not resize the
        // background again.
        data.m_text.m_pParseCallBack = null;
        data.m_backImage.SetVisible(true);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // Only from here does moveTextAndImage advance this slot.
        data.m_canMove = true;

    }

    internal void setNomalData()
    {
        // Called once from OnCreate. m_data gets its five entries by Add here, so a second call
        // would append five more.
        for (int i = 0; i < 5; ++i)
        {
            UITipsMessageData uitmd = new UITipsMessageData();
            uitmd.m_backImage = m_txtTipsBack[i];
            uitmd.m_text = m_txtTips[i];
            uitmd.m_idx = (uint)i;
            uitmd.m_leftTime = 0;
            // Values are copied field by field into new UIRect objects, so the rest positions stay
            // fixed while the widgets' own rects are changed.
            uitmd.m_textRect = new UIRect();
            uitmd.m_textRect.m_fLeft = m_txtTips[i].m_Rect.m_fLeft;
            uitmd.m_textRect.m_fRight = m_txtTips[i].m_Rect.m_fRight;
            uitmd.m_textRect.m_fTop = m_txtTips[i].m_Rect.m_fTop;
            uitmd.m_textRect.m_fBottom = m_txtTips[i].m_Rect.m_fBottom;
            uitmd.m_imageRect = new UIRect();
            uitmd.m_imageRect.m_fLeft = m_txtTipsBack[i].m_Rect.m_fLeft;
            uitmd.m_imageRect.m_fRight = m_txtTipsBack[i].m_Rect.m_fRight;
            uitmd.m_imageRect.m_fTop = m_txtTipsBack[i].m_Rect.m_fTop;
            uitmd.m_imageRect.m_fBottom = m_txtTipsBack[i].m_Rect.m_fBottom;

            uitmd.m_isUp = Move_Type.Move_Type_nomal;
            m_txtTipsBack[i].SetVisible(false);
            m_data.Add(uitmd);
            uitmd.m_text.SetAlpha(0);
            uitmd.m_backImage.SetAlpha(0);

            m_heng[i] = uitmd.m_imageRect.m_fRight - uitmd.m_imageRect.m_fLeft;
            m_shu[i] = uitmd.m_imageRect.m_fBottom - uitmd.m_imageRect.m_fTop;

        }
    }
    /// <summary>
    /// Phase lengths, compared against leftTime, which accumulates GameRoot.m_fTimeSinceLastFrame.
    /// The slot rises 100 in phase 1 and a further 150 in phase 3, and its scale starts at 0.9.
    /// </summary>
    internal static float m_moveTime1 = 0.4f;
    internal static float m_moveTime2 = 1f;
    internal static float m_moveTime3 = 0.5f;
    internal static float m_moveDir1 = 100f;
    internal static float m_moveDir2 = 150f;
    internal static float m_scale = 0.9f;

    UIPanel m_uiPanel = null;
    UIText[] m_txtTips = new UIText[5];
    UIImage[] m_txtTipsBack = new UIImage[5];

    List<UITipsMessageData> m_data = new List<UITipsMessageData>();
    /// <summary>
    /// Index of the next slot ShowTips will fill.
    /// </summary>
    internal int m_idx = 0;
    /// <summary>
    /// Texts currently shown; each entry is removed when its slot finishes phase 3.
    /// </summary>
    internal List<string> m_showString = new List<string>();
    /// <summary>
    /// Current width and height of each slot's background, used to work out the scale insets.
    /// </summary>
    private float[] m_heng = new float[5];
    private float[] m_shu = new float[5];
}
