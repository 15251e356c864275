using UnityEngine;

/// <summary>
/// Bottom bar of a challenge chapter's stage map: it brings up the chapter banner (FubenZJTop)
/// for the chapter FubenStage shows, and its back button returns to the challenge chapter page.
/// </summary>
class FubenZJBottom : IGameUI<FubenZJBottom>
{
    UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/fuben_zj_bottom.xml");
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("button_back", OnButtonBack);
        if (FubenStage.m_Chapter != null)
        {
            IGameUI<FubenZJTop>.Instance().ShowTips(FubenStage.m_Chapter);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        IGameUI<FubenZJTop>.Close(false);
    }

    void OnButtonBack()
    {
        IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterTiaozhan, FubenMain.m_LastChapter);
    }
}
