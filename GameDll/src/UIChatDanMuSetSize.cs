/*
 * Lets the player pick one of three bullet-comment sizes in a panel that grows open and shrinks
 * closed. OnCreate records each option image with its starting rect. OnUpdate drives two eased
 * animations that share m_addPlayAnimationTime: the opening one runs until the counter reaches
 * m_totalAnimationTime. OnClickClose sets m_close and zeroes the counter, so the reverse animation
 * runs and ends in Close. Size clicks are ignored while either animation is in progress, and each
 * accepted click re-reads the saved size id to move the highlight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
class UIChatDanMuSetSize : IGameUI<UIChatDanMuSetSize>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uichatdanmusetsize.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uichatdanmusetsize.xml is error");
        }
        else
        {
            m_uiPanel.m_SpaceCallBack = OnClickClose;
            m_backImage = (UIImage)m_uiPanel.GetObject("lt_biaoqingbg", UIObject.UIObjectType.Image);
            // Keeps a separate copy of the background's starting rect, because the animation
            // overwrites m_backImage.m_Rect every frame and needs the original as its reference.
            m_backImageRect = new UIRect();
            m_backImageRect.SetRect(m_backImage.m_Rect);
            m_addPlayAnimationTime = 0;
            m_close = false;
            // Up to three images per index are added, in the order button, font background, font,
            // so the list holds at most nine entries.
            for (int i = 0; i < 3; i++)
            {
                //按钮
                UIImage image = (UIImage)m_uiPanel.GetObject("img_xuanzbg" + i, UIObject.UIObjectType.Image);
                if (image != null)
                {
                    // Copies the loop variable because a C# for-loop shares one variable across
                    // iterations; without the copy every delegate would see 3.
                    int id = i;
                    image.m_pCallBack = delegate()
                    {
                        OnImageSizeClick(id);
                    };
                    UIRect Rect = new UIRect();
                    Rect.SetRect(image.m_Rect);
                    AnimationSizeData data = new AnimationSizeData();
                    data.m_image = image;
                    data.m_rect = Rect;
                    data.m_vec = new Vector2(image.m_fInitX, image.m_fInitY);
                    m_ChatImageSize.Add(data);
                }
                //字体背景
                UIImage image1 = (UIImage)m_uiPanel.GetObject("zitiyansexuanzhong" + i, UIObject.UIObjectType.Image);
                if (image1 != null)
                {
                    UIRect Rect = new UIRect();
                    Rect.SetRect(image1.m_Rect);
                    if (i == ConfigManager.m_UserData.m_danMuSizeId)
                    {
                        image1.SetVisible(true);
                    }
                    else
                    {
                        image1.SetVisible(false);
                    }
                    AnimationSizeData data = new AnimationSizeData();
                    data.m_image = image1;
                    data.m_rect = Rect;
                    data.m_vec = new Vector2(image1.m_fInitX, image1.m_fInitY);
                    m_ChatImageSize.Add(data);
                }
                //字体
                UIImage iamge2 = (UIImage)m_uiPanel.GetObject("size" + i, UIObject.UIObjectType.Image);
                if (iamge2 != null)
                {
                    UIRect Rect = new UIRect();
                    Rect.SetRect(iamge2.m_Rect);
                    AnimationSizeData data = new AnimationSizeData();
                    data.m_image = iamge2;
                    data.m_rect = Rect;
                    data.m_vec = new Vector2(iamge2.m_fInitX, iamge2.m_fInitY);
                    m_ChatImageSize.Add(data);
                }
            }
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

    void OnClickClose()
    {
        m_close = true;
        m_addPlayAnimationTime = 0;
        // Removing the callback stops a second press from zeroing the counter again and restarting
        // the closing animation.
        m_uiPanel.m_SpaceCallBack = null;
    }
    internal UIPanel m_uiPanel = null;
    internal float m_addTime = 0;
    internal float m_total_time = 0.5f;
    internal uint m_total_dir = 230;
    internal bool m_moveOver = false;
    internal float m_panel_fy = 0;
    internal bool m_remove = false;
    /// <summary>
    /// Scales the whole panel from 0 to 1 over m_total_time, one time only; it sets m_moveOver at
    /// the end so later calls return at once.
    /// </summary>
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
        // Cosine ease from 0 to 1: at half of m_total_time the value is -0.5*(cos(pi/2)-1) = 0.5,
        // and at the full time it is 1.
        float y = -0.5f * ((float)Math.Cos(Mathf.PI * m_addTime / m_total_time) - 1);
        m_uiPanel.m_vScale = new Vector3(y, y, y);
        float posY = m_total_dir * (-0.5f) * ((float)Math.Cos(Mathf.PI * m_addTime / m_total_time) - 1);
    }

    UIImage m_backImage = null;
    UIRect m_backImageRect = null;
    float m_addPlayAnimationTime = 0;
    float m_totalAnimationTime = 0.4f;

    class AnimationSizeData
    {
        internal UIImage m_image;
        internal UIRect m_rect;
        internal Vector2 m_vec;
    }
    List<AnimationSizeData> m_ChatImageSize = new List<AnimationSizeData>();
    void playBackImageAnimation()
    {
        // Stops once the opening has finished or closing has begun, leaving the rects at their
        // last values.
        if (m_addPlayAnimationTime >= m_totalAnimationTime || m_close)
        {
            return;
        }
        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }
        // Eased progress from 0 to 1; with a total of 0.4 s, 0.2 s elapsed gives
        // -0.5*(cos(pi*0.5)-1) = 0.5.
        float scale = -0.5f * ((float)Math.Cos(Mathf.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);
        {
            // Grows the background from its left and bottom edges: those stay fixed while right
            // and top move out by the scale factor.
            UIRect rect = new UIRect();
            rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * scale;
            rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * scale;
            rect.m_fLeft = m_backImageRect.m_fLeft;
            rect.m_fBottom = m_backImageRect.m_fBottom;
            m_backImage.m_Rect.SetRect(rect);
        }
        for (int i = 0; i < m_ChatImageSize.Count; ++i)
        {
            AnimationSizeData asData = m_ChatImageSize[i];
            UIRect rect = new UIRect();
            rect.m_fRight = asData.m_rect.m_fLeft + (asData.m_rect.m_fRight - asData.m_rect.m_fLeft) * scale;
            rect.m_fTop = asData.m_rect.m_fBottom - (asData.m_rect.m_fBottom - asData.m_rect.m_fTop) * scale;
            rect.m_fLeft = asData.m_rect.m_fLeft;
            rect.m_fBottom = asData.m_rect.m_fBottom;
            // Pulls each image toward the background's left-bottom corner by (1 - scale) of its
            // offset. For example, background left 100, image left 160 and scale 0.5 give vLeft 30
            // and a left edge of 130, which reaches 160 at scale 1.
            float vLeft = (asData.m_rect.m_fLeft - m_backImageRect.m_fLeft) * (1 - scale);
            float vTop = (m_backImageRect.m_fBottom - asData.m_rect.m_fBottom) * (1 - scale);
            rect.m_fLeft -= vLeft;
            rect.m_fRight -= vLeft;
            rect.m_fTop += vTop;
            rect.m_fBottom += vTop;
            // Fades each option in along with its growth, with alpha matching the eased scale.
            asData.m_image.SetAlpha(scale);
            asData.m_image.m_Rect.SetRect(rect);
        }
        // Queues the panel with the mesh builder so the changed rects and alpha are rebuilt into
        // it.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void playBackImageBackAnimation()
    {
        if (!m_close)
            return;
        // OnClickClose zeroed the counter, so reaching the total here means the shrink has ended;
        // the panel closes on the frame after the last step.
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            Close(false);
            return;
        }
        m_addPlayAnimationTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addPlayAnimationTime >= m_totalAnimationTime)
        {
            m_addPlayAnimationTime = m_totalAnimationTime;
        }
        float scale = -0.5f * ((float)Math.Cos(Mathf.PI * m_addPlayAnimationTime / m_totalAnimationTime) - 1);
        // Inverts the ease so geometry and alpha run from 1 back to 0, reusing the same formulas
        // as the opening.
        scale = 1f - scale;
        {
            UIRect rect = new UIRect();
            rect.m_fRight = m_backImageRect.m_fLeft + (m_backImageRect.m_fRight - m_backImageRect.m_fLeft) * scale;
            rect.m_fTop = m_backImageRect.m_fBottom - (m_backImageRect.m_fBottom - m_backImageRect.m_fTop) * scale;
            rect.m_fLeft = m_backImageRect.m_fLeft;
            rect.m_fBottom = m_backImageRect.m_fBottom;
            m_backImage.m_Rect.SetRect(rect);
        }
        for (int i = 0; i < m_ChatImageSize.Count; ++i)
        {
            AnimationSizeData asData = m_ChatImageSize[i];
            UIRect rect = new UIRect();
            rect.m_fRight = asData.m_rect.m_fLeft + (asData.m_rect.m_fRight - asData.m_rect.m_fLeft) * scale;
            rect.m_fTop = asData.m_rect.m_fBottom - (asData.m_rect.m_fBottom - asData.m_rect.m_fTop) * scale;
            rect.m_fLeft = asData.m_rect.m_fLeft;
            rect.m_fBottom = asData.m_rect.m_fBottom;
            float vLeft = (asData.m_rect.m_fLeft - m_backImageRect.m_fLeft) * (1 - scale);
            float vTop = (m_backImageRect.m_fBottom - asData.m_rect.m_fBottom) * (1 - scale);
            rect.m_fLeft -= vLeft;
            rect.m_fRight -= vLeft;
            rect.m_fTop += vTop;
            rect.m_fBottom += vTop;
            asData.m_image.SetAlpha(scale);
            asData.m_image.m_Rect.SetRect(rect);
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    bool m_close = false;
    /// <summary>
    /// Clears only the closing flag; the shared counter is left as it is.
    /// </summary>
    internal void openUi()
    {
        m_close = false;
    }
    internal void OnImageSizeClick(int idx)
    {
        // Blocks clicks until the counter reaches the total. This covers the opening animation,
        // and also the closing one after OnClickClose resets the counter.
        if (m_addPlayAnimationTime < m_totalAnimationTime)
        {
            return;
        }
        // Indexes other than 0 to 2 change no setting but still refresh the highlights below.
        switch (idx)
        {
            case 0:
                {
                    ChatManage.SetChatDanMuSize(EChatDanMuType.ECHATDANMUTYPE_0);
                }
                break;
            case 1:
                {
                    ChatManage.SetChatDanMuSize(EChatDanMuType.ECHATDANMUTYPE_1);
                }
                break;
            case 2:
                {
                    ChatManage.SetChatDanMuSize(EChatDanMuType.ECHATDANMUTYPE_2);
                }
                break;
        }
        // Shows only the highlight whose index equals the size id read from the user data after
        // the setting call.
        for (int i = 0; i < 3; i++)
        {
            UIImage image1 = (UIImage)m_uiPanel.GetObject("zitiyansexuanzhong" + i, UIObject.UIObjectType.Image);
            if (image1 != null)
            {
                if (i == ConfigManager.m_UserData.m_danMuSizeId)
                {
                    image1.SetVisible(true);
                }
                else
                {
                    image1.SetVisible(false);
                }
            }
        }
    }
}
