/*
 * Builds the star invitation window from its layout, binds the close button, sets the localized
 * title and fills the invitation list.
 */
using UnityEngine;

class UIAngelStarInvitation : IGameUI<UIAngelStarInvitation>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiangelstarinvitation.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiangelstarinvitation.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose");
        m_title_text = (UIText)m_uiPanel.GetObject("title_text");
        m_InvitationList = (UIList)m_uiPanel.GetObject("listInvitation");
        // If the layout lacks any of the three widgets, it logs the same message as a failed panel
        // load and stops before binding callbacks or setting text.
        if (m_closeUi == null || m_title_text == null || m_InvitationList == null)
        {
            Debug.Log("ui/uiangelstarinvitation.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_title_text.SetText(StringManager.GetString("INVITATION_0"));
        showInvitationInfo();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        IGameUI<UIAngelStarInvitation>.Close();
    }
    /// <summary>
    /// 显示邀请星级界面
    /// </summary>
    private void showInvitationInfo()
    {
        // 1、动态行
        UIList.Element element = m_InvitationList.AddLine(0);
        // Adds one row from template 0 and looks up its "title_0" text.
        if (element != null)
        {
            UIText firstText = (UIText)element.m_Collection.GetObject("title_" + 0);
            if (firstText != null)
            {

            }
        }

        // Runs after rows are added so the list resizes to fit them.
        m_InvitationList.AdjustSize();
    }

    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIText m_title_text = null;
    UIList m_InvitationList =null;

}
