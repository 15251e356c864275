/*
 * Shows the login notices as an accordion list. setTips parses a '&'-delimited string into
 * TipsData entries, and showTips rebuilds the list so only the open entry shows its content.
 * Clicking a title row calls OnTitleClick, which opens that entry, closes the rest and rebuilds
 * the list. The open row's content text then reports its rendered height through
 * calculateCharAreaContentHight, which resizes the row to fit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One notice entry. m_isOpen marks the entry whose content is expanded, and OnTitleClick keeps at
/// most one entry open.
/// </summary>
internal class TipsData
{
    internal string m_title;
    internal string m_state;
    internal bool m_isOpen;
    internal string m_content;
}
      
internal class LoginTips : IGameUI<LoginTips>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uilogintips.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uilogintips.xml");
            return;
        }
        m_closeUi = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        m_list = m_uiPanel.GetObject("list", UIObject.UIObjectType.List) as UIList;
        // If the panel lacks either control, creation stops before the close callback is wired.
        if (m_closeUi == null || m_list == null)
        {
            Debug.Log("ui/uilogintips.xml");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;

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
        // The skip-back stack is popped only when it has entries. LoginEnter is looked up without
        // being created, and its animation is reset only if it already exists.
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        if (LoginEnter.Instance(false) != null)
        {
            LoginEnter.Instance(false).ResetAnim();
        }
        Close();
    }

    /// <summary>
    /// Fields come in groups of three: title, state, content. For
    /// "A&amp;hot&amp;x&amp;B&amp;new&amp;y" the split gives 6 parts, so 2 entries: A open with the
    /// hot icon and B closed. Parts that don't fill a whole group are dropped. Entries are appended
    /// to any already held, because the list is not cleared here.
    /// </summary>
    internal void setTips(string tipsContent)
    {
        string[] PidLv = tipsContent.Split('&');
        int counter = PidLv.Length / 3;
        for (int i = 0; i < counter; i++)
        {
            TipsData d = new TipsData();
            d.m_title = PidLv[i * 3];
            d.m_state = PidLv[i * 3 + 1];
            d.m_content = PidLv[i * 3 + 2];
            // The first entry of each call starts expanded.
            if (i == 0)
            {
                d.m_isOpen = true;
            }
            else
            {
                d.m_isOpen = false;
            }
            
            m_tipsDataList.Add(d);
        }
        showTips();
    }
    
    void showTips()
    {
        // With no entries to show, the panel closes itself instead of drawing an empty list.
        if (m_tipsDataList.Count < 1)
        {
            Close();
            return;
        }
        // The scroll position is read before Clear so it can be restored once the rows are
        // rebuilt.
        float currScrollPos = m_list.m_Scroll.m_fSlider;

        float moveY = 0f;

        m_list.Clear();

        int currtitleIdx=0 ;
        float list_itemH = 0;
        for (int i = 0; i < m_tipsDataList.Count; ++i)
        {
            if (m_tipsDataList[i].m_isOpen == true)
            {
                currtitleIdx = i;
                // Template 1 is the expanded row. Its content text gets the height callback so the
                // row can be resized once the text is laid out.
                UIList.Element element = m_list.AddLine(0x1, false, true);
                if (element != null)
                {
                    // idx copies i because the for-loop variable is shared across iterations;
                    // without the copy every closure would see its final value.
                    int idx = i;
                    element.m_Collection.SetCallBack("backImage", delegate()
                    {
                        OnTitleClick(idx);
                    }, UIObject.UIObjectType.Image, null);
                    UIText title = element.m_Collection.GetObject("title", UIObject.UIObjectType.Text) as UIText;
                    if (title != null)
                    {
                        title.SetText(m_tipsDataList[i].m_title);
                    }
                    UIText contentText = element.m_Collection.GetObject("content", UIObject.UIObjectType.Text) as UIText;
                    if (contentText != null)
                    {
                        contentText.m_UserData = element;
                        contentText.m_pParseCallBack = this.calculateCharAreaContentHight;
                        contentText.SetText(m_tipsDataList[i].m_content);
                    }
                    UIImage stateImg = element.m_Collection.GetObject("img_state", UIObject.UIObjectType.Image) as UIImage;
                    if (stateImg != null)
                    {
                        // A state containing "Hot" or "hot" gets the hot icon; any other state,
                        // including an empty one, gets the new icon.
                        if (m_tipsDataList[i].m_state.Contains("Hot") || m_tipsDataList[i].m_state.Contains("hot") )
                        {
                            stateImg.Load("gg_hot", false);
                        }
                        else
                        {
                            stateImg.Load("gg_new", false);
                        }
                    }
                }
            }
            else
            {

                // Template 0 is the collapsed row. Its three background images and its title all
                // toggle the entry.
                UIList.Element element = m_list.AddLine(0x0, false, true);

                // The first collapsed row's height is taken as the height of every collapsed row
                // in the scroll calculation below.
                if (list_itemH <= 0)
                {
                    list_itemH = element.m_fSize;
                }
                int idx = i;
                element.m_Collection.SetCallBack("backImage", delegate()
                {
                    OnTitleClick(idx);
                }, UIObject.UIObjectType.Image, null);
                element.m_Collection.SetCallBack("backImage1", delegate()
                {
                    OnTitleClick(idx);
                }, UIObject.UIObjectType.Image, null);
                element.m_Collection.SetCallBack("backImage3", delegate()
                {
                    OnTitleClick(idx);
                }, UIObject.UIObjectType.Image, null);

                UIText title = element.m_Collection.GetObject("title", UIObject.UIObjectType.Text) as UIText;
                if (title != null)
                {
                    title.SetText(m_tipsDataList[i].m_title);
                    title.m_pCallBack = delegate()
                    {
                        OnTitleClick(idx);
                    };
                }


                UIImage stateImg = element.m_Collection.GetObject("img_state", UIObject.UIObjectType.Image) as UIImage;
                if (stateImg != null)
                {
                    if (m_tipsDataList[i].m_state.Contains("Hot") || m_tipsDataList[i].m_state.Contains("hot"))
                    {
                        stateImg.Load("gg_hot", false);
                    }
                    else
                    {
                        stateImg.Load("gg_new", false);
                    }
                }
            }

            
        }
        m_list.AdjustSize();
        // moveY is the top of the open row, taking every row above it as collapsed: open index 3
        // with 50-high rows gives 150. A list scrolled past that is pulled back to it; otherwise
        // the earlier position is kept. With no open entry, currtitleIdx stays 0 and a non-zero
        // scroll goes to the top.
        moveY = currtitleIdx * list_itemH;
        if (currScrollPos > moveY)
        {
            m_list.m_Scroll.SetSlider(moveY, 0f, false);
        }
        else
        {
            m_list.m_Scroll.SetSlider(currScrollPos, 0f, false);

        }
    }

    /// <summary>
    /// Runs as the content text's parse callback, with the row element stored in m_UserData.
    /// Heights above 130 grow the row by height minus 68, and heights below 130 change it by height
    /// minus 58. So a height of 200 adds 132 and 100 adds 42. backImage3 to 5 are stretched at the
    /// bottom, backImage6 to 8 move down by the same amount, and the row size follows.
    /// </summary>
    private void calculateCharAreaContentHight(UIText pSender)
    {
        UIList.Element element = (UIList.Element)pSender.m_UserData;

        if (element == null)
        {
            return ;
        }

        float charAreaContentHight = pSender.m_fRenderHeight;
        string keyname = "";

        if (charAreaContentHight > 130)
        {


            for (int j = 3; j <= 5; j++)
            {
                keyname = "backImage" + j;

                UIImage image = element.m_Collection.GetObject(keyname, UIObject.UIObjectType.Image) as UIImage;
                if (image != null)
                {
                    image.m_Rect.m_fBottom = image.m_Rect.m_fBottom + charAreaContentHight - 68;
                    image.m_fHeight = image.m_Rect.m_fBottom - image.m_Rect.m_fTop;
                }

            }
            for (int j = 6; j <= 8; j++)
            {
                keyname = "backImage" + j;

                UIImage image = element.m_Collection.GetObject(keyname, UIObject.UIObjectType.Image) as UIImage;
                if (image != null)
                {
                    image.m_fInitY = image.m_fInitY + charAreaContentHight - 68;
                }

            }

            element.m_fSize = element.m_fSize + charAreaContentHight - 68;

        }else if (charAreaContentHight < 130 )
        {

            
            for (int j = 3; j <= 5; j++)
            {
                keyname = "backImage" + j;

                UIImage image = element.m_Collection.GetObject(keyname, UIObject.UIObjectType.Image) as UIImage;
                if (image != null)
                {
                    image.m_Rect.m_fBottom = image.m_Rect.m_fBottom - (68f - charAreaContentHight) +10;
                    image.m_fHeight = image.m_Rect.m_fBottom - image.m_Rect.m_fTop;
                }

            }
            for (int j = 6; j <= 8; j++)
            {
                keyname = "backImage" + j;

                UIImage image = element.m_Collection.GetObject(keyname, UIObject.UIObjectType.Image) as UIImage;
                if (image != null)
                {
                    image.m_fInitY = image.m_fInitY - (68f - charAreaContentHight) +10;
                }

            }

            element.m_fSize = element.m_fSize - (68f - charAreaContentHight)+10;
        }
        // A height of exactly 130 changes nothing but still reaches this resize.
        m_list.AdjustSize();

        // Clearing the callback makes the adjustment run only once for this text.
        pSender.m_pParseCallBack = null;
    }


    /// <summary>
    /// Clicking the open entry collapses it and leaves none open. Clicking any other entry opens it
    /// and collapses the rest. The list is then rebuilt.
    /// </summary>
    private void OnTitleClick(int idx)
    {
        for (int i = 0; i < m_tipsDataList.Count; ++i )
        {
            if(idx == i)
            {
                if (m_tipsDataList[i].m_isOpen == true)
                {
                    m_tipsDataList[i].m_isOpen = false;
                }
                else
                {
                    m_tipsDataList[i].m_isOpen = true;
                }
            }
            else
            {
                m_tipsDataList[i].m_isOpen = false;
            }
            
        }
        showTips();
    }

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIList m_list = null;
    private List<TipsData> m_tipsDataList = new List<TipsData>();
}
