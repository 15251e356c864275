/*
 * Loads the activity panel from its layout file and then creates the ActivityButMain UI; if
 * loading fails it logs and returns without creating it. Clicking close closes this UI.
 */
using UnityEngine;


class ActivityMain : IGameUI<ActivityMain>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiactiveMain.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiactiveMain.xml is error");
            return;
        }

        IGameUI<ActivityButMain>.Instance(true);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        IGameUI<ActivityMain>.Close(false);
    }

    private UIPanel m_uiPanel = null;
}
