/*
 * Shows a chapter's title and description over the stage screen, with a pair of buttons that
 * expand or collapse the detail frames. ShowTips fills the texts and starts collapsed. OnButtonZJ
 * flips the state, using m_TextZJ's own visibility as the only record of it.
 */
using UnityEngine;

class FubenZJTop : IGameUI<FubenZJTop>
{
    UIPanel m_uiPanel = null;
    UIButton m_ButtonZJShow = null;
    UIButton m_ButtonZJHide = null;
    UIText m_TextZJ = null;
    UIText m_TextZJDesc = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/fuben_zj_top.xml");
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("instance_zhuanjizs0",OnImageInfo);
        m_uiPanel.SetCallBack("instance_zhuanjizs1",OnImageInfo);
        m_ButtonZJShow = (UIButton)m_uiPanel.GetObject("jieshaokuangb", UIObject.UIObjectType.Button);
        m_ButtonZJHide = (UIButton)m_uiPanel.GetObject("jieshaokuangb1", UIObject.UIObjectType.Button);
        m_TextZJ = (UIText)m_uiPanel.GetObject("renwzhuanji2", UIObject.UIObjectType.Text);
        m_TextZJDesc = (UIText)m_uiPanel.GetObject("renwzhuanji1", UIObject.UIObjectType.Text);
        m_ButtonZJShow.m_pCallBack = new UIManager.UICallBackDelegate(OnButtonZJ);
        m_ButtonZJShow.SetVisible(false);
        m_ButtonZJHide.m_pCallBack = new UIManager.UICallBackDelegate(OnButtonZJ);
        m_ButtonZJHide.SetVisible(false);
    }
    void OnImageInfo()
    {

    }
    internal void ShowZJTop(bool bVisible)
    {
        m_TextZJ.SetVisible(bVisible);
        // Runs for i from 0 through 8 inclusive, covering the nine objects "jieshaokuang0" to
        // "jieshaokuang8".
        for (int i = 0; i <= 8; ++i)
        {
            m_uiPanel.SetObjectVisible("jieshaokuang"+i, bVisible);
        }
        // The two instance_zhuanjizs images are opposites: index 0 shows when collapsed and index
        // 1 when expanded.
        m_uiPanel.SetObjectVisible("instance_zhuanjizs0", !bVisible);
        m_uiPanel.SetObjectVisible("instance_zhuanjizs1", bVisible);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal void ShowTips(Duplicate.Chapter chapter)
    {
        ShowZJTop(false);
        m_ButtonZJShow.SetVisible(false);
        m_ButtonZJHide.SetVisible(true);
        m_TextZJ.SetText(chapter.m_strTitle);
        m_TextZJDesc.SetText(chapter.m_strName);
    }

    void OnButtonZJ()
    {
        // Toggles against the title text's visibility; after expanding, the show button is visible
        // and the hide button hidden, and the reverse after collapsing.
        bool bVisible = !m_TextZJ.m_bVisible;
        ShowZJTop(bVisible);
        m_ButtonZJShow.SetVisible(bVisible);
        m_ButtonZJHide.SetVisible(!bVisible);
    }
}
