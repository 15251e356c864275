/*
 * Builds the panel from its XML layout when created, logs if loading fails, and destroys the panel
 * on teardown.
 */
using UnityEngine;

class UIDressBtnTabBg : IGameUI<UIDressBtnTabBg>
{
	UIPanel m_uiPanel = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uidresstabbg.xml");
		if(m_uiPanel == null){
			Debug.Log("ui/uidresstabbg.xml is error");
            return;
        }
	}

    protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
}
