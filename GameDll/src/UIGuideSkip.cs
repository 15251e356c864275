/*
 * Asks whether to skip the guide. The queren callback completes all guides, and the quxiao
 * callback refreshes the guide list after closing. Either way OnDestroy completes guide 900, and
 * while the panel is open OnUpdate calls GuideManager.CloseGuide every frame.
 */
using UnityEngine;
#region UIGuideSkip
internal class UIGuideSkip : IGameUI<UIGuideSkip>{

    internal UIPanel m_uiPanel = null;

    #region IGameUI
    protected override void OnCreate()
    {
        

        m_uiPanel = UIManager.CreatePanel("ui/uiskipguide.xml");
        m_uiPanel.SetCallBack("queren", OnClickQr,UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("quxiao", OnClickQx, UIObject.UIObjectType.TypeMax);
       
    }
    protected override void OnDestroy()
    {
        GuideManager.CompleteGuide(900);
        m_uiPanel.Destroy();

    }
    internal override void OnUpdate()
    {
        GuideManager.CloseGuide();
    }
    #endregion
    private void OnClickQr()
    {
         GuideManager.CompleteAllGuide();
         Close();
    }
    private void OnClickQx()
    {
        Close();
        RoleDuplicate.UpdateGuideList();
    }
}
#endregion
