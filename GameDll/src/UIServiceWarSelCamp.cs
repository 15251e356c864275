/*
 * Lets the player pick one of three camps for the service war, confirms the pick in a message box,
 * and on confirmation reports the camp to ServiceWarManager, closes this window and
 * UIServiceWarMain, and opens UIServiceWar1. The chosen camp waits in m_uCurSelCamp between the
 * click and the message-box answer.
 */
using UnityEngine;
internal class UIServiceWarSelCamp : IGameUI<UIServiceWarSelCamp>
{
	protected override void OnCreate()
	{
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_sel_camp.xml");
        m_uiPanel.SetCallBack("btn_close", OnButtonClose);

        m_uiPanel.SetCallBack("image_type_1", () => { OnSelectCamp(1); });
        m_uiPanel.SetCallBack("image_type_2", () => { OnSelectCamp(2); });
        m_uiPanel.SetCallBack("image_type_3", () => { OnSelectCamp(3); });
    }

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        
    }

    private void OnButtonClose()
    {
        IGameUI<UIServiceWarSelCamp>.Close();
    }
    
    private void OnSelectCamp(uint uCamp)
    {
        m_uCurSelCamp = uCamp;
        // The camp number is appended to the key, so picking camp 2 looks up the string "UNION_2".
        string strCampName = StringManager.GetString("UNION_"+m_uCurSelCamp);
        // The camp name is passed twice, filling two placeholders in the format string.
        string strCont = string.Format(StringManager.GetString("SERVICE_WAR_SEL_CAMP"), strCampName,strCampName);
        string[] strBtnName = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(strCont, strBtnName, CallBackUse, "");
    }

    private void CallBackUse(int btnIdnex)
    {
        // Index 0 is the first entry of strBtnName, the OK button; any other index, such as
        // Cancel, leaves the window open with no request sent.
        if (btnIdnex != 0)
            return;
        ServiceWarManager.SelectCamp(m_uCurSelCamp);
        IGameUI<UIServiceWarSelCamp>.Close();
        IGameUI<UIServiceWarMain>.Close();
        IGameUI<UIServiceWar1>.Instance();
    }

    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Holds the pick from OnSelectCamp until CallBackUse runs; it stays 0 until an image is
    /// clicked.
    /// </summary>
    private uint m_uCurSelCamp = 0;
}
