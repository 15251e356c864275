/*
 * Shows a notice window with an optional title, a single row of content text and a tip whose alpha
 * pulses every frame. The content row is resized once its text has been laid out.
 */
using UnityEngine;
using System.Collections.Generic;

internal class UINotice : IGameUI<UINotice>
{
    ///窗口
    private UIPanel m_uiPanel = null;

    ///标题栏
    private UIText m_txtTitle = null;
    private UIText m_txtTips = null;

    ///内容文本
    private UIList m_listContent = null;


    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uinotice.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_txtTips.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));

        m_txtTitle = (UIText)m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text);
        m_listContent = (UIList)m_uiPanel.GetObject("list_content", UIObject.UIObjectType.List);


    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_txtTips != null)
        {
            // PingPong over Time.time swings the alpha 0 → 1 → 0 with a two-second period.
            m_txtTips.SetFontAlpha(Mathf.PingPong(Time.time, 1f));
        }
    }

    ///关闭窗口
    private void OnClickClose()
    {
        IGameUI<UINotice>.Close(false);
    }

    /// <summary>
    /// An empty title or content leaves the previous value in place, so a repeat call can update
    /// one without the other.
    /// </summary>
    internal void ShowNotice(string strConten,
                            string strTitle = "")
    {
        ///标题
        if (strTitle != "")
        {
            m_txtTitle.SetText(strTitle);
        }

        ///内容不为空
        if (strConten != "")
        {
            m_listContent.Clear();

            UIList.Element ele = m_listContent.AddLine(0, true, true, -1);
            if (null != ele)
            {
                UIText text = (UIText)ele.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
                text.SetText(strConten);
                // The row element is kept in m_UserData so that TextRenderCallBack can set that
                // row's height to the rendered text height and then relayout the list.
                text.m_pParseCallBack = TextRenderCallBack;
                text.m_UserData = ele;
            }
        }
    }

    /// <summary>
    /// 文本原画了回调
    /// </summary>
    void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element _ele = (UIList.Element)txtInfo.m_UserData;
        _ele.m_fSize = txtInfo.m_fRenderHeight;

        m_listContent.AdjustSize();
    }
}
