/*
 * Shows the player's own invite code with a copy button, plus an input box for binding another
 * player's code. OnCreate builds the panel, wires the get, help and copy buttons, then calls
 * ShowUi, which reads ActivityManage.m_InviteData. Once a code is bound, ShowUi fills the input
 * with that code and locks it. Submitting checks the typed code locally and sends it with
 * Network.Send.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

class ActivityInviteCode : IGameUI<ActivityInviteCode>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiinvitecode.xml");
        UIObject3D objUiEffectTitle = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        objUiEffectTitle.LoadUIEffect(71, 0);

        m_edit = (UIEdit)m_uiPanel.GetObject("codeedit",UIObject.UIObjectType.Edit);
        m_button_get = (UIButton)m_uiPanel.GetObject("button_get", UIObject.UIObjectType.Button);
        m_button_get.m_pCallBack = () => { OnBtnSendCode(); };
        m_button_help = (UIButton)m_uiPanel.GetObject("help", UIObject.UIObjectType.Button);
        m_button_help.m_pCallBack = () => { OnHelpClick(); };

        m_copy = (UIButton)m_uiPanel.GetObject("button_copy", UIObject.UIObjectType.Button);
        m_copy.m_pCallBack = () =>{OnCopyClick();};
        m_text_copy = (UIText)m_uiPanel.GetObject("mycode", UIObject.UIObjectType.Text);
        ShowUi();

    }
    internal void ShowUi()
    {
        // With no invite data the panel stays unfilled until ShowUi runs again with data present.
        if (ActivityManage.m_InviteData == null)
        {
            return;
        }
        m_text_copy.SetText(ActivityManage.m_InviteData.MYIVcode);
        if (ActivityManage.m_InviteData.IfHasBound < 1)
        {//还没绑定过邀请码
            if (OpenLimit.GetOpen(99))
            {
                m_button_get.Load("hd2_chenganniu2", "hd2_chenganniu2", "hd2_chenganniu2");
            }
        }
        else
        {
            m_button_get.Load("hd2_chenganniu2", "hd2_chenganniu2", "hd2_chenganniu2");
            // Already bound: the button is put in state 2 and the edit box shows the bound code
            // with m_canEdit false.
            m_button_get.SetState(2);

            m_edit.SetText(ActivityManage.m_InviteData.BoundCode);
            m_edit.m_canEdit = false;
        }
    }
    internal void setRedImg(UIImage red_Img)
    {
    }
 
    private void OnHelpClick()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.INVITECODE);
    }
    private void OnCopyClick()
    { 
        ///// 复制内容
        if (m_text_copy.m_strText.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("INVITECODE_2"),2f,false);
            return;
        }
        // Unity's TextEditor reaches the system clipboard: OnFocus selects its content and Copy
        // puts that selection on the clipboard.
        TextEditor te = new TextEditor();

        te.content = new GUIContent(m_text_copy.m_strText);
        te.OnFocus();

        te.Copy();

        TipsManage.ShowTips(StringManager.GetString("INVITECODE_3"),2f,false);

    }
    private void OnBtnSendCode()  
    {
        OpenLimit.LimitItem info = OpenLimit.GetOpenLimit(99);
        // When open-limit 99 reports true, its description is shown as a tip and nothing is sent.
        if (OpenLimit.GetOpen(99))
        {
            TipsManage.ShowTips(info.m_strDesc);
            return;
        }
        m_code = m_edit.m_strInput;
        if (m_code == "" || m_code.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("INVITECODE_1"),2f,false);
            return;
        }
        else if (m_code.Trim().Length < 6)
        {
            TipsManage.ShowTips(StringManager.GetString("INVITECODE_4"),2f,false);
            return;
        }
        else
        {
            // The pattern runs on the untrimmed input, so " AB12CD" passes the length check but
            // fails here with INVITECODE_5.
            bool isCharNum = Regex.IsMatch(m_code,"^[A-Za-z0-9]+$");
            if (!isCharNum)
            {
                TipsManage.ShowTips(StringManager.GetString("INVITECODE_5"),2f,false);
                return;
            }
            CS_TryBoundIvCode msg = new CS_TryBoundIvCode();
            msg.IMEIID = "";
            // Sent trimmed and upper-cased, so "ab12cd " goes out as "AB12CD".
            msg.BoundIvCode = m_code.Trim().ToUpper();
            Network.Send(msg);
        }
    }



    internal override void OnUpdate()
    {
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private UIPanel m_uiPanel = null;
    private UIEdit m_edit = null;
    private UIButton m_copy = null;
    private UIButton m_button_get = null; 
    private UIButton m_button_help = null; 
    private UIText m_text_copy= null;
    /// <summary>
    /// Last code read from the edit box by OnBtnSendCode.
    /// </summary>
    private string m_code = null;
}
