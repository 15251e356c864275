/// <summary>
/// Shows a result panel with three text fields after a dress item's JJ step. OnCreate builds it,
/// binds the close button and plays a sound, and ShowUI fills it afterwards. ShowUI reads the
/// dress's base config, splits its dash-separated m_szjj id list, and shows the name and info of
/// the JJ entry for the given level.
/// </summary>
internal class UIFashionJJSuc : IGameUI<UIFashionJJSuc>
{
    private UIList m_list;
    private UIText m_curLvInfo;
    private UIText m_skillName;
    private UIText m_skillInfo;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_fashionjjsuc.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
        m_curLvInfo = (UIText)m_uiPanel.GetObject("curlvinfo", UIObject.UIObjectType.Text);
        m_skillName = (UIText)m_uiPanel.GetObject("tianfuming", UIObject.UIObjectType.Text);
        m_skillInfo = (UIText)m_uiPanel.GetObject("gongjishuzi", UIObject.UIObjectType.Text);

        AudioManager.Play("audio/yinxiao_ui_5.wav.audio");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() { }

    internal void ShowUI(uint uid, uint lv)
    {
        DressData dress = FashionManager.GetDressData(uid);
        NewFashionConfig.FashionBase fashBase = NewFashionConfig.GetBaseData(dress.defineid);

        m_curLvInfo.SetText(string.Format(StringManager.GetString("DRESS_LVUPTIP"), lv));

        string[] jjids = fashBase.m_szjj.Split('-');
        // lv is 1-based. With m_szjj "101-102-103", lv 2 selects id 102. lv must be from 1 up to
        // the number of entries.
        uint id = System.Convert.ToUInt32(jjids[lv - 1]);
        NewFashionConfig.FashionJinJie jj = NewFashionConfig.GetJJData(id);

        m_skillName.SetText(jj.m_nameStr);
        m_skillInfo.SetText(jj.m_info);
    }

    void OnClickClose()
    {
        IGameUI<UIFashionJJSuc>.Close(true);
    }

    private UIPanel m_uiPanel = null;
}
