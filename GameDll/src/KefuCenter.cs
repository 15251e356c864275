/*
 * Shows a panel loaded from ui/kefucenter.xml whose only wired button, "ebutton", closes it. The
 * panel is created in OnCreate and destroyed in OnDestroy.
 */
using UnityEngine;

class KefuCenter : IGameUI<KefuCenter>
{
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// 创建
    /// </summary>
    protected override void OnCreate()
    {
        //创建界面
        m_uiPanel = UIManager.CreatePanel("ui/kefucenter.xml");
        m_uiPanel.SetCallBack("ebutton", OnClickClose, UIObject.UIObjectType.TypeMax, null);
    }
		
    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        //删除界面
        m_uiPanel.Destroy();
    }
    private void OnClickClose()
	{
		IGameUI<KefuCenter>.Close(false);	
	}
}
