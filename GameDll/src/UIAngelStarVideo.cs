/*
 * Opens a list window with a close button and a title from the string table key INVITATION_7, then
 * fills the list once at creation. The close handler closes only this window.
 */
using UnityEngine;

class UIAngelStarVideo : IGameUI<UIAngelStarVideo>
{
    UIPanel m_uiPanel = null;
    //title
    UIButton m_closeUi = null;
    UIText m_title_text = null;
    //video list
    UIList m_videoList = null;

    //--------------------------------------------------------------
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uiangelstarvideo.xml");
        if(null == m_uiPanel) {
            Debug.Log("ui/uiangelstarvideo.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose");
        m_title_text = (UIText)m_uiPanel.GetObject("title_text");
        m_videoList = (UIList)m_uiPanel.GetObject("listVideo");

        // A missing control stops setup before the close callback is wired or the list is filled.
        if(null == m_closeUi || null == m_title_text || null == m_videoList) {
            Debug.Log("ui/uiangelstarvideo.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_title_text.SetText(StringManager.GetString("INVITATION_7"));
        showVideoInfo();
    }
    //-------------------------------------------------------
    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }

    //-------------------------------------------------------
    internal override void OnUpdate() {
    }
    //close ui
    private void OnClickClose() {
        IGameUI<UIAngelStarVideo>.Close();
    }
    //video list;
    private void showVideoInfo() {
        // Two lines are added from template 0, and only the second is kept in listElement. The
        // title_0 lookup runs on that line alone.
        UIList.Element listElement = m_videoList.AddLine(0);
        listElement = m_videoList.AddLine(0);
        if(null != listElement) {
            UIText title = (UIText)listElement.m_Collection.GetObject("title_" + 0);
            if(null != title) {
            }
        }
        // AdjustSize runs after the lines are added, so the list is sized for them.
        m_videoList.AdjustSize();
    }
}
