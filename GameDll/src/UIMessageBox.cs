/*
 * Shows a modal message box with up to three buttons, placed on slots read from the panel layout
 * at creation. OnCreate caches each button's initial position in m_position. Each show method then
 * sets the text, hides unused buttons, places the rest on those slots, and wires each one to
 * report its index and close the box. Creating the box also tears down any existing UITipsMessage
 * controller.
 */
using UnityEngine;

internal class UIMessageBox : IGameUI<UIMessageBox>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uimessagebox.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax, null);

        m_txtTitle = m_uiPanel.GetObject("txttitle", UIObject.UIObjectType.Text) as UIText;
        m_txtTips = m_uiPanel.GetObject("txtcontent", UIObject.UIObjectType.Text) as UIText;
        m_imgBack = m_uiPanel.GetObject("table_bg_5", UIObject.UIObjectType.Image) as UIImage;
        
        m_uiPanel.m_bCGUI = true;
        // Positions are captured before any show call moves the buttons, so every layout starts
        // from the panel's own slots. btn0 to btn2 are each dereferenced here.
        for (int i = 0; i < m_MaxButtonCount; ++i)
        {
            UIButton btn = m_uiPanel.GetObject("btn" + i, UIObject.UIObjectType.Button) as UIButton;
            m_position[i] = new Vector2(btn.m_fInitX, btn.m_fInitY);
        }

        if (UITipsMessage.Instance(false) != null)
        {
            UITipsMessage.Instance(false).DestroyController();
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        Close();
    }

    internal delegate void MESSAGEBOXCALLBACK(int buttonIndex);
    internal delegate void MESSAGEBOXCALLBACKWITHPARAM(int buttonIndex ,object param);

    /// <summary>
    /// bHasClose shows the corner close button, and isCallbackFirstThenClose decides whether the
    /// callback runs before or after Close. Without a back image, only the close button and title
    /// are updated.
    /// </summary>
    internal void ShowMessageBox(string strTips, string[] strButtonTitles, MESSAGEBOXCALLBACK callBack, string title = "", bool bHasClose = false, bool isChargePos = false, bool isCallbackFirstThenClose = true)
    {
        m_uiPanel.SetObjectVisible("btn_close", bHasClose);
        
        m_txtTitle.SetText(title);

        if (m_imgBack == null)
        {
            return;
        }

        //-----------------------------------------------------------------------------
        float imgWidth = m_imgBack.m_Rect.GetWidth();
        // Text wraps within the back image minus the text's left inset on both sides: a 500-wide
        // back with a 20 inset gives 480.
        m_txtTips.m_fRenderWidth = imgWidth - m_txtTips.m_Rect.m_fLeft * 2;
        m_txtTips.SetText(strTips);

        //-----------------------------------------------------------------------------
        float backImageBottom = m_imgBack.m_Rect.m_fBottom;

        //-----------------------------------------------------------------------------
        int nButtonCount = strButtonTitles.Length;

        for (int i = 0; i < m_MaxButtonCount; ++i)
        {
            UIButton btn = m_uiPanel.GetObject("btn" + i, UIObject.UIObjectType.Button) as UIButton;
            UIText txt = m_uiPanel.GetObject("btntext" + i, UIObject.UIObjectType.Text) as UIText;

            // Buttons past the number of titles are hidden; titles beyond the third button are
            // ignored.
            if (i >= nButtonCount)
            {
                btn.SetVisible(false);
                txt.SetVisible(false);
                continue;
            }

            float fButtonWidth = btn.m_Rect.GetWidth() + 10;
            float fButtonHeight = btn.m_Rect.GetHeight() + 10;

            //位置都是从左至右
            float gap = (imgWidth - fButtonWidth * nButtonCount) / 2 + m_imgBack.m_Rect.m_fLeft;
            float offsetX = gap + i * fButtonWidth;//从左向右
            float offsetY = backImageBottom - fButtonHeight + 20;

            // A single button always sits on slot 2, whatever isChargePos says.
            if (nButtonCount == 1)
            {
                offsetX = m_position[2].x;
                offsetY = m_position[2].y;
            }
            else if (isChargePos && i < 2)
            {
                // Swaps slots 0 and 1; a third button keeps its own slot.
                offsetX = m_position[1 - i].x;
                offsetY = m_position[1 - i].y;
            }
            else
            {
                offsetX = m_position[i].x;
                offsetY = m_position[i].y;
            }

            btn.SetPosition(offsetX, offsetY);

            int index = i;
            // index copies i so each closure reports its own button. The callback gets 0 to 2 in
            // title order, even when isChargePos has swapped the on-screen places.
            btn.m_pCallBack = delegate()
            {
                if (isCallbackFirstThenClose)
                {
                    if (callBack != null)
                        callBack(index);

                    Close();
                }
                else
                {
                    Close();

                    if (callBack != null)
                        callBack(index);
                }
            };

            txt.SetText(strButtonTitles[i]);
            txt.SetPosition(btn.m_Rect.m_fLeft, btn.m_Rect.m_fTop);
            // Titles containing the localized NO or CANCEL text, as a substring, get the green
            // button images.
            if (strButtonTitles[i].Contains(StringManager.GetString("NO")) || strButtonTitles[i].Contains(StringManager.GetString("CANCEL")))
            {
                btn.Load("nc_greenbutton0", "nc_greenbutton1", "nc_greenbutton1");

            }
        }
    }

    /// <summary>
    /// strTips is a string key and is localized here. The box gets a single OK button, no callback
    /// and the default close-button setting.
    /// </summary>
    internal void ShowMessageBox(string strTips, string title = "")
    {
        string useStrTips = StringManager.GetString(strTips);
        string[] strButtonTitles = new string[] { StringManager.GetString("OK") };
        ShowMessageBox(useStrTips, strButtonTitles, null, title);
    }

    /// <summary>
    /// Same layout as ShowMessageBox, but the callback also gets param and always runs before
    /// Close. The close button's visibility is left unchanged.
    /// </summary>
    internal void ShowMessageBoxWithParam(string strTips, string[] strButtonTitles, MESSAGEBOXCALLBACKWITHPARAM callBack, object param, string title = "", string img = "", bool isChargePos = false)
    {
        m_txtTitle.SetText(title);

        if (m_imgBack == null)
        {
            return;
        }

        //-----------------------------------------------------------------------------
        float imgWidth = m_imgBack.m_Rect.GetWidth();
        m_txtTips.m_fRenderWidth = imgWidth - m_txtTips.m_Rect.m_fLeft * 2;
        m_txtTips.SetText(strTips);

        //-----------------------------------------------------------------------------
        float backImageBottom = m_imgBack.m_Rect.m_fBottom;

        //-----------------------------------------------------------------------------
        int nButtonCount = strButtonTitles.Length;

        for (int i = 0; i < m_MaxButtonCount; ++i)
        {
            UIButton btn = m_uiPanel.GetObject("btn" + i, UIObject.UIObjectType.Button) as UIButton;
            UIText txt = m_uiPanel.GetObject("btntext" + i, UIObject.UIObjectType.Text) as UIText;

            if (i >= nButtonCount)
            {
                btn.SetVisible(false);
                txt.SetVisible(false);
                continue;
            }

            float fButtonWidth = btn.m_Rect.GetWidth() + 10;
            float fButtonHeight = btn.m_Rect.GetHeight() + 10;

            //位置都是从左至右
            float gap = (imgWidth - fButtonWidth * nButtonCount) / 2 + m_imgBack.m_Rect.m_fLeft;
            float offsetX = gap + i * fButtonWidth;//从左向右
            float offsetY = backImageBottom - fButtonHeight + 20;

            if (nButtonCount == 1)
            {
                offsetX = m_position[2].x;
                offsetY = m_position[2].y;
            }
            else if (isChargePos && i < 2)
            {
                offsetX = m_position[1 - i].x;
                offsetY = m_position[1 - i].y;
            }
            else
            {
                offsetX = m_position[i].x;
                offsetY = m_position[i].y;
            }

            btn.SetPosition(offsetX, offsetY);

            int index = i;
            btn.m_pCallBack = delegate()
            {
                if (callBack != null)
                    callBack(index, param);

                Close();
            };

            txt.SetText(strButtonTitles[i]);
            txt.SetPosition(btn.m_Rect.m_fLeft, btn.m_Rect.m_fTop);
            if (strButtonTitles[i].Contains(StringManager.GetString("NO")) || strButtonTitles[i].Contains(StringManager.GetString("CANCEL")))
            {
                btn.Load("nc_greenbutton0", "nc_greenbutton1", "nc_greenbutton1");

            }
        }
    }

    internal UIPanel m_uiPanel = null;    
   
    UIText m_txtTitle = null;
    UIText m_txtTips = null;
    UIImage m_imgBack = null;
    
    /// <summary>
    /// Equals the length of m_position, which the button loops index by button number.
    /// </summary>
    int m_MaxButtonCount = 3;

    internal System.Object m_UserData = null;

    Vector2[] m_position = new Vector2[3];
}
