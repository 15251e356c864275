/*
 * Shows a closable panel with the player's place in the login queue.
 */
using System.Text;


class LoginQueue : IGameUI<LoginQueue>
{
    
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/login_queue.xml");
        m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnClickClose));

        m_txtQueue = (UIText)m_uiPanel.GetObject("txt_queue", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close();
    }

    internal void ShowQueue(uint uIndex)
    {
        // The text is the localised LOGIN_QUEUE string, a colon and the index, e.g. index 12 ends
        // in ":12".
        m_txtQueue.SetText(StringManager.GetString("LOGIN_QUEUE") + ":" + uIndex.ToString());
    }

    private UIPanel m_uiPanel = null;
    private UIText m_txtQueue = null;
}
