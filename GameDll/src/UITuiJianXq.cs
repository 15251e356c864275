// 推荐置入

class UITuiJianXq : IGameUI<UITuiJianXq>
{
    private UIPanel m_uiPanel = null;
    private UIText m_desc = null;
    
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uitjzr_xq.xml");
        // A tap on empty space and the close button both go to OnClickClose.
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnClickClose));
        m_desc = m_uiPanel.GetObject("desc", UIObject.UIObjectType.Text) as UIText;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowUI(string txt)
    {
        m_desc.SetText(txt);
    }

    void OnClickClose()
    {
        // If a UITuijianZrDetail exists, its SetWaitTime runs before this panel closes.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
            IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
        IGameUI<UITuiJianXq>.Close();
    }
}
