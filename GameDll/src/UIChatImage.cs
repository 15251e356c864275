/*
 * Shows a grid of chat face icons, eight per row, that opens and closes with an eased grow or
 * shrink animation. OnCreate fills the list from FaceAnim and saves full-size copies of the list
 * and background rects. OnUpdate runs the opening animation until m_totalAnimationTime is reached.
 * After OnClickClose sets m_close, OnUpdate runs the closing animation and finally closes the UI.
 * Clicking an icon sends its face id to whichever of UINewChat and UICommonChat is open, and
 * moveScale is a separate eased panel scale driven by its own timer fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIChatImage : IGameUI<UIChatImage>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list = null;

    /// <summary>
    /// Timer and duration for moveScale. m_moveOver latches once the duration has passed, so later
    /// calls do nothing.
    /// </summary>
    internal float m_addTime = 0.0f;
    internal float m_total_time = 0.5f;
    internal uint m_total_dir = 230;
    internal bool m_moveOver = false;
    internal float m_panel_fy = 0.0f;

    internal bool m_remove = false;
    internal int m_maxImageCount = 0;

    private List<UIText> m_allImgeText = new List<UIText>();
    private UIImage m_backImage = null;

    /// <summary>
    /// Full-size copy of the background rect taken at creation. The animations scale from this copy
    /// because they overwrite the live rect every frame.
    /// </summary>
    private UIRect m_backImageRect = null;

    /// <summary>
    /// Shared timer for both animations. It counts up to m_totalAnimationTime while opening, is
    /// reset to 0 by OnClickClose, and counts up again while closing.
    /// </summary>
    private float m_addPlayAnimationTime = 0.0f;
    private float m_totalAnimationTime = 0.4f;

    private List<ChatImageAnimation> m_ChatImageAnimation = new List<ChatImageAnimation>();
    private UIRect m_listRect = null;

    /// <summary>
    /// Set by OnClickClose; it stops the opening animation and starts the closing one.
    /// </summary>
    private bool m_close = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uichatimage.xml");
        if(m_uiPanel == null)
        {
            Debug.Log("ui/uichatimage.xml is error");
            return;
        }
        m_uiPanel.m_bEventInRect = false;
        // Clicking empty space starts the closing animation instead of closing at once.
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_list = (UIList)m_uiPanel.GetObject("chatImage", UIObject.UIObjectType.List);
        UIRect listRect = new UIRect();
        listRect.SetRect(m_list.m_Rect);
        m_listRect = listRect;

        m_backImage = (UIImage)m_uiPanel.GetObject("lt_biaoqingbg", UIObject.UIObjectType.Image);
        m_backImageRect = new UIRect();
        m_backImageRect.SetRect(m_backImage.m_Rect);
        
        m_maxImageCount = FaceAnim.m_FaceAnim.Length;
        // Rows needed for all faces, rounded up. Example: 19 faces give 2 full rows plus 3 left
        // over, so 3 rows.
        int totleLine = m_maxImageCount % 8 == 0 ? m_maxImageCount / 8 : m_maxImageCount / 8 + 1;
        for (int i = 0; i < totleLine; i++)
        {
            UIList.Element line = m_list.AddLine(0);
            for (int j = 0; j < 8; j++)
            {
                uint id = (uint)(i * 8 + j);
                UIText img = (UIText)line.m_Collection.GetObject("image" + j, UIObject.UIObjectType.Text);
                // Cells past the last face id in the final row are left untouched, and faces
                // without an anim config are skipped.
                if (img != null && id <= m_maxImageCount -1)
                {
                    FaceAnim.Config anim = FaceAnim.GetAnim(id);
                    if (anim == null)
                        continue;
                    // The face id is stored on the cell so iconOnClick can read it back from the
                    // sender.
                    img.m_UserData = id;
                    img.m_pCallBack = delegate() { iconOnClick(); };
                    img.SetText("#" + anim.m_uID);
                    m_allImgeText.Add(img);

                    ChatImageAnimation ChatImageAni = new ChatImageAnimation();
                    ChatImageAni.m_ChatImage = img;
                    UIRect rt = new UIRect();
                    rt.SetRect(img.m_Rect);
                    ChatImageAni.m_rect = rt;
                    // Only cells that received a face are scaled by the animations.
                    m_ChatImageAnimation.Add(ChatImageAni);
                    
                }
            }
           
        }
        m_list.AdjustSize();
        m_addPlayAnimationTime = 0.0f;
        m_close = false;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        playBackImageAnimation();
        playBackImageBackAnimation();
    }

    private void OnClickClose()
    {
        m_close = true;
        m_addPlayAnimationTime = 0.0f;
        m_uiPanel.m_SpaceCallBack = null;
    }

    internal void moveScale()
    {
        if (m_moveOver)
            return;

        m_addTime += GameRoot.m_fTimeSinceLastFrame;

        if (m_addTime > m_total_time)
        {
            m_moveOver = true;
            m_addTime = m_total_time;
        }

        // (1 - cos(pi·t/T)) / 2 eases from 0 to 1 and is 0.5 at half of m_total_time.
        float sacle = -0.5f * ((float)System.Math.Cos(Math.PI * m_addTime / m_total_time) - 1);
        m_uiPanel.m_vScale = new Vector3(sacle, sacle, sacle);

        float fy = m_total_dir * -0.5f * ((float)System.Math.Cos(Math.PI * m_addTime / m_total_time) - 1);
    }

    private void iconOnClick()
    {
        // m_UserData holds the id stored in OnCreate. Both chat UIs receive it if both are open.
        UInt32 uId = (UInt32)UIManager.m_pSender.m_UserData;
        if(IGameUI<UINewChat>.Instance(false) != null)
            IGameUI<UINewChat>.Instance().addChatImage((int)uId);

        if (IGameUI<UICommonChat>.Instance(false) != null)
            IGameUI<UICommonChat>.Instance().addChatImage((int)uId);
    }


    private void playBackImageAnimation()
    {
        // Stops once fully open, or as soon as closing begins, so the two animations never run in
        // the same frame.
        if (m_addPlayAnimationTime >= m_totalAnimationTime || m_close)
            return;

        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;

        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }

        float sacle = -0.5f * ((float)System.Math.Cos(Math.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);

        UIRect rect = new UIRect();
        // Left and bottom edges stay fixed and only the right and top edges move with the scale.
        // Example: at 0.2 of 0.4 seconds the scale is 0.5, so the rect is half as wide and half as
        // tall.
        rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * sacle;
        rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * sacle;
        rect.m_fLeft = m_backImageRect.m_fLeft;
        rect.m_fBottom = m_backImageRect.m_fBottom;
        m_backImage.m_Rect.SetRect(rect);
        for (int i = 0; i < m_ChatImageAnimation.Count; i++)
        {
            m_ChatImageAnimation[i].m_ChatImage.SetFontScale(sacle);
        }
        rect = new UIRect();
        rect.m_fRight = m_listRect.m_fLeft + (m_listRect.m_fRight - m_listRect.m_fLeft) * sacle;
        rect.m_fTop = m_listRect.m_fBottom - (m_listRect.m_fBottom - m_listRect.m_fTop) * sacle;
        rect.m_fLeft = m_listRect.m_fLeft;
        rect.m_fBottom = m_listRect.m_fBottom;
        m_list.m_Rect.SetRect(rect);
        // After resizing, the list is laid out again and the panel's mesh is queued for rebuild.
        m_list.AdjustSize();      
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void playBackImageBackAnimation()
    {
        if (!m_close)
            return;

        // Closing happens only on the update after the timer reached full time, so the last step
        // with scale 0 is applied first.
        if (m_addPlayAnimationTime >= m_totalAnimationTime )
        {
            IGameUI<UIChatImage>.Close();
            return;
        }

        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;

        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }

        float sacle = -0.5f * ((float)System.Math.Cos(Math.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);
        // Inverted so the scale runs from 1 to 0. Because OnClickClose reset the timer, the shrink
        // starts from full size even if the opening animation had not finished.
        sacle = 1f - sacle;
        UIRect rect = new UIRect();
        rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * sacle;
        rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * sacle;
        rect.m_fLeft = m_backImageRect.m_fLeft;
        rect.m_fBottom = m_backImageRect.m_fBottom;
        m_backImage.m_Rect.SetRect(rect);
        for (int i = 0; i < m_ChatImageAnimation.Count; i++)
        {
            m_ChatImageAnimation[i].m_ChatImage.SetFontScale(sacle);
        }
        rect = new UIRect();
        rect.m_fRight = m_listRect.m_fLeft + (m_listRect.m_fRight - m_listRect.m_fLeft) * sacle;
        rect.m_fTop = m_listRect.m_fBottom - (m_listRect.m_fBottom - m_listRect.m_fTop) * sacle;
        rect.m_fLeft = m_listRect.m_fLeft;
        rect.m_fBottom = m_listRect.m_fBottom;
        m_list.m_Rect.SetRect(rect);
        m_list.AdjustSize();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    internal void openUi()
    {
        // Clears only the close flag and leaves the timer as it is. The opening animation
        // therefore continues only if the timer had not yet reached m_totalAnimationTime.
        m_close = false;
    }

    /// <summary>
    /// Pairs a face cell with a copy of its rect taken at creation.
    /// </summary>
    class ChatImageAnimation
    {
        internal UIText m_ChatImage;
        internal UIRect m_rect;
    }
};
