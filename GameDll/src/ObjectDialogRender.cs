/*
 * Shows a timed speech bubble above a scene object. SetDialog builds a panel drawn in the scene;
 * for NPCs it adds a 3×3 grid of background images and a text object, and once the text has been
 * parsed the callback resizes the grid around it. SetDialog also registers OnUpdate, which counts
 * m_fTime down and calls Destroy. Destroy removes the panel and unregisters OnUpdate. While a
 * panel exists, a new SetDialog does nothing, so only one bubble is shown at a time.
 */
using UnityEngine;

class ObjectDialogRender
{
    internal SceneObject m_Owner = null;
    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// One image per ImageBGType value, placed in enum order: top, middle, then bottom row, each
    /// row filled left to right.
    /// </summary>
    UIImage[] m_imageDialogBgs = new UIImage[(int)ImageBGType.DIALOG_TYPE_MAX];
    UIText m_txtContent = null;

    /// <summary>
    /// Seconds left before the bubble destroys itself; SetDialog and Destroy reset it to 2.
    /// </summary>
    float m_fTime = 2.0f;

    internal ObjectDialogRender(SceneObject owner)
    {
        m_Owner = owner;
    }

    internal void SetDialog(string strContent)
    {
        // A new call is ignored while a bubble is still shown, so the creation branch below only
        // runs after Destroy.
        if (m_Owner == null || m_uiPanel != null)
            return;

        if (m_uiPanel == null)
        {
            m_uiPanel = new UIPanel();
            m_uiPanel.m_bProcessEvent = false;
            m_uiPanel.m_bRenderInScene = true;
            m_uiPanel.m_strFileName = "dialog_render";
            UIManager.AddPanel(m_uiPanel);
        }

        // Fighters and Players get an empty panel with no images or text. It is still registered
        // for update, so it is destroyed after m_fTime runs out.
        if (m_Owner.m_Type == ObjectManager.ObjectType.Fighter)
        {
            //目前战场不显示心情气泡
        }
        else if (m_Owner.m_Type == ObjectManager.ObjectType.Player)
        {
        }
        else if (m_Owner.m_Type == ObjectManager.ObjectType.NPC)
        {
            for (int i= 0; i<(int)ImageBGType.DIALOG_TYPE_MAX;i++)
            {
                m_imageDialogBgs[i] = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image,
                       "main_talk" + i, m_uiPanel);
                m_imageDialogBgs[i].m_Render = UIManager.GetRenderConfig("main_talk" + i);
                // Size is the UV rect's fraction times the owning texture's pixel size. Example: a
                // UV width of 0.25 on a 128-pixel-wide texture gives 32.
                m_imageDialogBgs[i].m_fWidth = m_imageDialogBgs[i].m_Render.m_rcUV.GetWidth() * m_imageDialogBgs[i].m_Render.m_pOwner.m_nWidth;
                m_imageDialogBgs[i].m_fHeight = m_imageDialogBgs[i].m_Render.m_rcUV.GetHeight() * m_imageDialogBgs[i].m_Render.m_pOwner.m_nHeight;
                //3*3排开
                if (i == (int)ImageBGType.IMAGE_TOP_LEFT)
                {
                    // This layout is provisional; SetDialogBgRect redoes it once the text has been
                    // parsed.
                    m_imageDialogBgs[i].SetPosition(-200, -130);
                }
                else if (i < (int)ImageBGType.IMAGE_TOP_RIGHT)
                {
                    // A cell that does not start a row sits at the right edge and top of the cell
                    // before it. The first cell of a row sits at x -200, below the bottom of the
                    // previous row's last cell.
                    m_imageDialogBgs[i].SetPosition(
                        m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                        m_imageDialogBgs[i - 1].m_Rect.m_fTop);
                }
                else if (i == (int)ImageBGType.IMAGE_MIDDLE_LEFT)
                {
                    m_imageDialogBgs[i].SetPosition(-200, m_imageDialogBgs[i - 1].m_Rect.m_fBottom);
                }
                else if (i < (int)ImageBGType.IMAGE_MIDDLE_RIGHT)
                {
                    m_imageDialogBgs[i].SetPosition(m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                        m_imageDialogBgs[i - 1].m_Rect.m_fTop);
                }
                else if (i == (int)ImageBGType.IMAGE_BOTTOM_LEFT)
                {
                    m_imageDialogBgs[i].SetPosition(-200, m_imageDialogBgs[i - 1].m_Rect.m_fBottom);
                }
                else if (i < (int)ImageBGType.DIALOG_TYPE_MAX)
                {
                    m_imageDialogBgs[i].SetPosition(m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                        m_imageDialogBgs[i - 1].m_Rect.m_fTop);
                }
            }

            m_txtContent = (UIText)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, "txt_dialog_content", m_uiPanel);
            m_txtContent.m_uAlign = 0x04;

            m_txtContent.m_UserData = m_Owner;
            m_txtContent.m_fWidth = 200;
            m_txtContent.m_fHeight = 300;
            m_txtContent.SetPosition(-170, -90);
            m_txtContent.m_uFontSize = 18;
            m_txtContent.SetText(strContent);
            //文本就绪后调整相应的背景框
            m_txtContent.m_pParseCallBack = new UIText.UITextParseCompleteCallBackDelegate(TextParseCompleteCallBack);

            m_fTime = 2.0f;
        }

        m_uiPanel.m_ObjectCollection.Initialize();

        UpdatePosition();

        EventManager.RegisterEvent(EventManager.EventType.Update, new EventManager.EventCallBackDelegate(OnUpdate));
    }

    private void TextParseCompleteCallBack(UIText pSender)
    {
        // The text is offset by its own rendered size, so the box moves further the larger it
        // renders. The backgrounds start 18 units outside the text's corner.
        pSender.SetPosition(-pSender.m_fRenderWidth, -pSender.m_fRenderHeight - 30);
        SetDialogBgRect(pSender.m_Rect.m_fLeft - 18, pSender.m_Rect.m_fTop - 18, pSender.m_fRenderWidth - 20, pSender.m_fRenderHeight);
    }

    private void SetDialogBgRect(float fPosX, float fPosY, float fOffsetWidth, float fOffsetHeight)
    {
        // The loop stops at the first missing image, so the non-NPC panels, which never create
        // images, are left untouched.
        for (int i = 0; i < (int)ImageBGType.DIALOG_TYPE_MAX; i++)
        {
            if (m_imageDialogBgs[i] == null)
            {
                break;
            }
            // Base sizes are recomputed on each call so the offsets below never add up across
            // repeated calls.
            m_imageDialogBgs[i].m_fWidth = m_imageDialogBgs[i].m_Render.m_rcUV.GetWidth() * m_imageDialogBgs[i].m_Render.m_pOwner.m_nWidth;
            m_imageDialogBgs[i].m_fHeight = m_imageDialogBgs[i].m_Render.m_rcUV.GetHeight() * m_imageDialogBgs[i].m_Render.m_pOwner.m_nHeight;
            //3*3排开
            if (i == (int)ImageBGType.IMAGE_TOP_CENTER || i == (int)ImageBGType.IMAGE_MIDDLE_CENTER || i == (int)ImageBGType.IMAGE_BOTTOM_CENTER)
            {
                // Only the centre column stretches horizontally, by the text width minus 20, and
                // only the middle row stretches vertically, by the text height; the corner cells
                // keep their base size.
                m_imageDialogBgs[i].m_fWidth += fOffsetWidth;
            }
            if (i == (int)ImageBGType.IMAGE_MIDDLE_LEFT || i == (int)ImageBGType.IMAGE_MIDDLE_CENTER || i == (int)ImageBGType.IMAGE_MIDDLE_RIGHT)
            {
                m_imageDialogBgs[i].m_fHeight += fOffsetHeight;
            }

            if (i == (int)ImageBGType.IMAGE_TOP_LEFT)
            {
                m_imageDialogBgs[i].SetPosition(fPosX, fPosY);

            }
            else if (i < (int)ImageBGType.IMAGE_TOP_RIGHT)
            {
                m_imageDialogBgs[i].SetPosition(
                    m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                    m_imageDialogBgs[i - 1].m_Rect.m_fTop);
            }
            else if (i == (int)ImageBGType.IMAGE_MIDDLE_LEFT)
            {
                m_imageDialogBgs[i].SetPosition(fPosX, m_imageDialogBgs[i - 1].m_Rect.m_fBottom);

            }
            else if (i < (int)ImageBGType.IMAGE_MIDDLE_RIGHT)
            {
                m_imageDialogBgs[i].SetPosition(m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                     m_imageDialogBgs[i - 1].m_Rect.m_fTop);

            }
            else if (i == (int)ImageBGType.IMAGE_BOTTOM_LEFT)
            {
                m_imageDialogBgs[i].SetPosition(fPosX, m_imageDialogBgs[i - 1].m_Rect.m_fBottom);

            }
            else if (i < (int)ImageBGType.DIALOG_TYPE_MAX)
            {
                m_imageDialogBgs[i].SetPosition(m_imageDialogBgs[i - 1].m_Rect.m_fRight,
                     m_imageDialogBgs[i - 1].m_Rect.m_fTop);
            }
        }


    }


    private void OnUpdate()
    {
        if (m_uiPanel != null)
        {
            // Counts down by frame time; the bubble is destroyed on the first frame after the time
            // drops below zero.
            m_fTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fTime < 0)
            {
                Destroy();
            }
        }
    }

    internal void UpdatePosition()
    {

        if (m_uiPanel == null)
            return;

        // The anchor is the owner's position, raised by the name height from its render config
        // when that config exists.
        Vector3 v = m_Owner.m_Position;
        if (m_Owner.m_ObjectRender != null && m_Owner.m_ObjectRender.m_RenderConfig != null)
        {
            v.y += m_Owner.m_ObjectRender.m_RenderConfig.m_fNameHeight;
        }
        // Matrix4x4.MultiplyPoint applies the perspective divide, so the panel receives normalized
        // screen-space coordinates.
        v = CameraManager.m_MatrixVP.MultiplyPoint(v);

        m_uiPanel.m_vPosition.x = v.x;
        m_uiPanel.m_vPosition.y = v.y;
        m_uiPanel.m_vPosition.z = v.z;
    }

    internal void Destroy()
    {
        if (m_uiPanel != null)
        {
            m_uiPanel.Destroy();
            m_uiPanel = null;
        }

        m_fTime = 2.0f;
        // A new delegate for the same instance method compares equal to the one registered in
        // SetDialog.
        EventManager.UnregisterEvent(EventManager.EventType.Update, new EventManager.EventCallBackDelegate(OnUpdate));
    }

    internal void SetVisible(bool bVisible)
    {
        // Does nothing when no bubble is shown.
        if (m_uiPanel != null)
            m_uiPanel.m_bVisible = bVisible;
    }
}
