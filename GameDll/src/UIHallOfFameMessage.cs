/*
 * Shows a hall-of-fame panel where the player types a message and sends it to the server, then
 * reacts to the server's reply. OnCreate registers the reply handler for packet id 4869, builds
 * the panel and wires the close and send buttons. sendMessage posts a CS_HallOfFameLeaveMessage.
 * On success, updateMessageDataResult shows a tip, passes the returned message to the UIHallOfFame
 * instance and closes this panel.
 */
using UnityEngine;


class UIHallOfFameMessage : IGameUI<UIHallOfFameMessage>
{
    protected override void OnCreate()
    {
        // Registered before the panel is loaded, so the handler is in place even when OnCreate
        // returns early on a missing panel or control.
        Network.Register( 4869,updateMessageDataResult );

        m_uiPanel = UIManager.CreatePanel("ui/uihalloffamemessage.xml");
        if( m_uiPanel == null )
        {
            Debug.Log( "ui/uihalloffamemessage.xml is error" );
            return ;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("title" , UIObject.UIObjectType.Text);
        m_message = (UIEdit)m_uiPanel.GetObject( "message" , UIObject.UIObjectType.Edit);
        m_send = (UIButton)m_uiPanel.GetObject("send" , UIObject.UIObjectType.Button);
        m_sendText = (UIText)m_uiPanel.GetObject( "sendtext" , UIObject.UIObjectType.Text);
        m_sendTips  = (UIText)m_uiPanel.GetObject( "message_text" , UIObject.UIObjectType.Text);
        // A missing control stops setup here, leaving both buttons without callbacks and the texts
        // unset.
        if( m_closeUi == null || m_title == null || m_message == null || m_send == null || m_sendText == null || m_sendTips == null)
        { 
            Debug.Log( "ui/uihalloffamemessage.xml is error" );
            return ;
        }


        m_closeUi.m_pCallBack = OnClickClose;
        m_send.m_pCallBack = sendMessage;

        m_title.SetText(StringManager.GetString("HALLOFFAME_9"));
        m_sendText.SetText(StringManager.GetString("HALLOFFAME_9"));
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
        Close();
    }

    void sendMessage()
    {
        if( m_message.m_strInput == null || m_message.m_strInput == "" )
        {
            //输入不能为空
            TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"), 2.0f);
            return ;
        }

        // The outcome is not known here; it arrives later through updateMessageDataResult.
        CS_HallOfFameLeaveMessage send = new CS_HallOfFameLeaveMessage();
        send.Message = m_message.m_strInput;
        Network.Send(send);
    }

    void updateMessageDataResult(GaldevioPacket p)
    {
        SC_HallOfFameLeaveMessage sc = new SC_HallOfFameLeaveMessage(p);
        if( sc != null )
        {
            if( sc.Sucess )
            {
                //发送成功
                TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_10"),2.0f);

                //列表显示
                IGameUI<UIHallOfFame>.Instance().sendMessage(sc.Message);

                // The panel closes only on success, so after a failure tip it stays open and the
                // player can try again.
                Close();
            }
            else
            {
                //发送失败
                TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_11"),2.0f);
            }
        }
    }

    /// <summary>
    /// Controls are looked up by name in OnCreate and stay null if the panel or a control is
    /// missing.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIEdit m_message = null;
    private UIButton m_send = null;
    private UIText m_sendText = null;
    private UIText m_sendTips = null;



}
