/*
 * Opens a panel with two buttons, each paired with a red dot whose visibility comes from
 * BioRedManager at creation. Either button calls skipExcludeMain and then opens UIStory or
 * UIZhuanji on all pages; closing the panel also clears all skip data.
 */
using UnityEngine;

internal class UIBiographyMain : IGameUI<UIBiographyMain>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_thingBtn = null;
    private UIButton m_peoBtn = null;
    private UIImage m_thingsRed = null;
    private UIImage m_peopleRed = null;
    
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizjmain.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("thingsBtn", OnClickThing);
        m_uiPanel.SetCallBack("peopleBtn", OnClickPeople);
        m_thingBtn = (UIButton)m_uiPanel.GetObject("thingsBtn");
        m_peoBtn = (UIButton)m_uiPanel.GetObject("peopleBtn");
        m_thingsRed = (UIImage)m_uiPanel.GetObject("things_red");
        m_peopleRed = (UIImage)m_uiPanel.GetObject("people_red");

        // Red dots are set once here; the empty OnUpdate never refreshes them.
        m_thingsRed.SetVisible(BioRedManager.CheckStoryRed());
        m_peopleRed.SetVisible(BioRedManager.CheckZhuanjiRed());

        BiographyManager.ClearJumpData();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }
    
    private void OnClickThing()
    {
        // Both buttons run the same skip with ESkipType_1 and false before opening their page;
        // they differ only in the UI they open.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
        IGameUI<UIStory>.Instance(true).ShowStoryPage(UIStory.ShowPageType.All, -1);
    }

    private void OnClickPeople()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
        IGameUI<UIZhuanji>.Instance(true).ShowStoryPage(UIZhuanji.ShowPageType.All, -1);
    }

    private void OnClickClose()
    {
        IGameUI<UIBiographyMain>.Close();
        GameUIManager.ClearAllSkipData();
    }
}
