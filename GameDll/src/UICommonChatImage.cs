/*
 * Shows a grid of chat face images that grows out of its bottom-left corner when opened and
 * shrinks back before closing. OnCreate builds eight faces per list line, keeps a full-size copy
 * of each animated rect, and copies scale and position from UICommonChat when that UI exists.
 * Every frame, OnUpdate runs both animations. The open one stops after m_totalAnimationTime or
 * when closing starts. The close one runs only after OnClickClose sets m_close, and it closes the
 * UI once its timer is full. Clicking a face passes its index to UICommonChat.addChatImage.
 */
using UnityEngine;
using System.Collections.Generic;

internal class UICommonChatImage : IGameUI<UICommonChatImage>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list = null;
    /// <summary>
    /// m_addTime, m_total_time and m_moveOver drive only moveScale's scale-in.
    /// </summary>
    internal float m_addTime = 0f;
    internal float m_total_time = 0.5f;
    internal uint m_total_dir = 230;
    internal bool m_moveOver = false;
    internal float m_panel_fy = 0f;
    internal bool m_remove = false;
    internal int m_maxImageCount = 0;
    private List<UIText> m_allImgeText = new List<UIText>();

    private UIImage m_backImage = null;

    private UIRect m_backImageRect = null;

    /// <summary>
    /// Shared timer for both the open and close animations; OnClickClose resets it to 0 so the
    /// close animation starts from the beginning.
    /// </summary>
    private float m_addPlayAnimationTime = 0f;
    private float m_totalAnimationTime = 0.4f;

    /// <summary>
    /// Pairs each face text with a copy of its rect made at creation.
    /// </summary>
    private List<ChatImageAnimation> m_ChatImageAnimation = new List<ChatImageAnimation>();

    private UIRect m_listRect = null;
    private bool m_close = false;
    class ChatImageAnimation
    {
        internal UIText m_ChatImage;
        internal UIRect m_rect;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uicommonchatimage.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uicommonchatimage.xml is error");
            return;
        }
        
        // The panel's space callback is routed to OnClickClose, so it starts the close animation
        // rather than closing at once.
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_list = (UIList)m_uiPanel.GetObject("chatImage",UIObject.UIObjectType.List);

        UIImage close = (UIImage)m_uiPanel.GetObject("close", UIObject.UIObjectType.Image);
        close.m_pCallBack = OnClickClose;

        // The list and background rects are copied here as the full-size targets; the animations
        // rewrite the live rects every frame and rebuild them from these copies.
        UIRect rect = new UIRect();
        rect.SetRect(m_list.m_Rect);
        m_listRect = rect;

        m_backImage = (UIImage)m_uiPanel.GetObject("lt_biaoqingbg",UIObject.UIObjectType.Image);

        m_backImageRect = new UIRect();

        m_backImageRect.SetRect(m_backImage.m_Rect);

        m_maxImageCount = FaceAnim.m_FaceAnim.Length;

        // Number of lines needed for eight faces per line, rounded up. For example, 20 faces need
        // 3 lines; the last line covers indices 16 to 23, and only 16 to 19 get a face.
        int listLine = m_maxImageCount % 8 == 0 ? m_maxImageCount / 8 : m_maxImageCount / 8 + 1;
        for (int i = 0; i < listLine; i++)
        {
            UIList.Element item = m_list.AddLine(0);
            for (int j = 0; j < 8; j++)
            {
                uint imageIndex = (uint)(i * 8 + j);
                UIText uiTextImageInfo = null;
                uiTextImageInfo = (UIText)item.m_Collection.GetObject("image" + j,UIObject.UIObjectType.Text);
                // Slots past the last face, and faces with no config, are left without text or a
                // callback.
                if (uiTextImageInfo != null && imageIndex <= m_maxImageCount - 1)
                {
                    FaceAnim.Config config = FaceAnim.GetAnim(imageIndex);
                    if (config == null)
                    {
                        continue;
                    }
                    // The face index is stored on the text so iconOnClick can read it back from
                    // UIManager.m_pSender.
                    uiTextImageInfo.m_UserData = imageIndex;
                    uiTextImageInfo.m_pCallBack = () =>
                    {
                        iconOnClick();
                    };
                    uiTextImageInfo.SetText("#" + config.m_uID);
                    m_allImgeText.Add(uiTextImageInfo);

                    ChatImageAnimation tmpAni = new ChatImageAnimation();

                    tmpAni.m_ChatImage = uiTextImageInfo;

                    UIRect tmpRect = new UIRect();
                    tmpRect.SetRect(uiTextImageInfo.m_Rect);
                    tmpAni.m_rect = tmpRect;

                    m_ChatImageAnimation.Add(tmpAni);
                }
            }
        }
        m_list.AdjustSize();

        m_addPlayAnimationTime = 0f;
        m_close = false;

        if (IGameUI<UICommonChat>.Instance(false) != null)
        {
            Vector3 vs = IGameUI<UICommonChat>.Instance(false).m_uiPanel.m_vScale;

            m_uiPanel.m_vScale = vs;
            float x = IGameUI<UICommonChat>.Instance(false).m_uiPanel.m_fX;

            float y = IGameUI<UICommonChat>.Instance(false).m_uiPanel.m_fY;

            m_uiPanel.SetPosition(x, y);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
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
        m_addPlayAnimationTime = 0f;
        // Clearing the space callback keeps another press from resetting the timer during the
        // close animation.
        m_uiPanel.m_SpaceCallBack = null;
    }

    /// <summary>
    /// Eases the panel scale from 0 to 1 over m_total_time with the same cosine curve the other
    /// animations use. After m_moveOver is set, further calls return at once.
    /// </summary>
    internal void moveScale()
    {
        if (m_moveOver)
        {
            return;
        }
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime > m_total_time)
        {
            m_moveOver = true;
            m_addTime = m_total_time;
        }
        // -0.5 * (cos(pi * t / T) - 1) goes from 0 to 1 with a slow start and end; halfway, for
        // example t = 0.25 of 0.5, cos is 0 and the value is 0.5.
        float value = -0.5f * ((float)System.Math.Cos(Mathf.PI * m_addTime / m_total_time) - 1);
        m_uiPanel.m_vScale = new Vector3(value, value, value);
        float dis = m_total_dir * (float)-0.5f * ((float)System.Math.Cos(Mathf.PI * m_addTime / m_total_time) - 1);

    }

    private void iconOnClick()
    {
        uint imageIndex = (uint)UIManager.m_pSender.m_UserData;
        if (IGameUI<UICommonChat>.Instance(false) != null)
        {
            IGameUI<UICommonChat>.Instance(false).addChatImage((int)imageIndex);
        }
    }

    private void playBackImageAnimation()
    {
        // Skipped once the open animation has finished or closing has started, so the two
        // animations never both write the rects.
        if (m_addPlayAnimationTime >= m_totalAnimationTime||m_close)
        {
            return;
        }
        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }

        float value = -0.5f * ((float)System.Math.Cos(Mathf.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);
        UIRect rect = new UIRect();
        // Left and bottom stay fixed while right and top move by the eased fraction, so the
        // background grows out of its bottom-left corner.
        rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * value;
        rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * value;

        rect.m_fLeft = m_backImageRect.m_fLeft;
        rect.m_fBottom = m_backImageRect.m_fBottom;

        m_backImage.m_Rect.SetRect(rect);

        m_backImage.SetAlpha(value);


        for (int i=0;i<m_ChatImageAnimation.Count;i++)
        {
            // Face font scale and alpha follow the same eased value as the background.
            m_ChatImageAnimation[i].m_ChatImage.SetFontScale(value);
            m_ChatImageAnimation[i].m_ChatImage.SetAlpha(value);
        }
        rect = new UIRect();
        rect.m_fRight = m_listRect.m_fLeft + (m_listRect.m_fRight - m_listRect.m_fLeft) * value;
        rect.m_fTop = m_listRect.m_fBottom - (m_listRect.m_fBottom - m_listRect.m_fTop) * value;

        rect.m_fLeft = m_listRect.m_fLeft;
        rect.m_fBottom = m_listRect.m_fBottom;

        m_list.m_Rect.SetRect(rect);

        m_list.AdjustSize();
        // The mesh is queued for rebuild after each frame's rect changes so they show on screen.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void playBackImageBackAnimation()
    {
        if (!m_close)
        {
            return;
        }
        // The UI is closed on the frame after the timer fills, after the fully shrunk frame has
        // been drawn.
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            IGameUI<UICommonChatImage>.Close(false);
            return;
        }
        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }

        float value = -0.5f * ((float)System.Math.Cos(Mathf.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);
        // Reversing the eased value makes everything shrink and fade from 1 to 0 with the same
        // curve as opening.
        value = 1 - value;
        UIRect rect = new UIRect();
        rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * value;
        rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * value;

        rect.m_fLeft = m_backImageRect.m_fLeft;
        rect.m_fBottom = m_backImageRect.m_fBottom;

        m_backImage.m_Rect.SetRect(rect);

        m_backImage.SetAlpha(value);

        for (int i = 0; i < m_ChatImageAnimation.Count; i++)
        {
            m_ChatImageAnimation[i].m_ChatImage.SetFontScale(value);
            m_ChatImageAnimation[i].m_ChatImage.SetAlpha(value);
        }
        rect = new UIRect();
        rect.m_fRight = m_listRect.m_fLeft + (m_listRect.m_fRight - m_listRect.m_fLeft) * value;
        rect.m_fTop = m_listRect.m_fBottom - (m_listRect.m_fBottom - m_listRect.m_fTop) * value;

        rect.m_fLeft = m_listRect.m_fLeft;
        rect.m_fBottom = m_listRect.m_fBottom;

        m_list.m_Rect.SetRect(rect);

        m_list.AdjustSize();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Clears only the closing flag, which stops playBackImageBackAnimation. The shared timer is
    /// left as it is.
    /// </summary>
    internal void openUi()
    {
        m_close = false;
    }
}
