/*
 * Runs one guild text-editing dialog in two modes, GongGao and XuanYan. ShowUI records the mode in
 * m_type and sets the edit box limit, the title, the prompt and the starting text from
 * GuildManager. OnClickSave reads m_type back to pick the matching length check and protocol code,
 * then sends CS_FactionProclamation. The cancel and close buttons only close the panel.
 */
using UnityEngine;

internal class GuildChangeText : IGameUI<GuildChangeText>
{
    internal enum ChangeType
    {
        GongGao = 1,
        XuanYan = 2,
    }
    private UIPanel m_uiPanel;
    private UIText m_title;
    private UIImage m_titleImg;
    private UIEdit m_edit;
    private UIText m_tips;

    /// <summary>
    /// This is the mode from the last ShowUI call, and OnClickSave relies on it. It must stay in
    /// step with the edit limit set there.
    /// </summary>
    private ChangeType m_type = ChangeType.GongGao;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_manifesto.xml");

        m_title = m_uiPanel.GetObject("biaoti", UIObject.UIObjectType.Text) as UIText;
        m_edit = m_uiPanel.GetObject("txt_content", UIObject.UIObjectType.Edit) as UIEdit;
        m_tips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_titleImg = m_uiPanel.GetObject("tk_wz_ljzx", UIObject.UIObjectType.Image) as UIImage;

        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_found", OnClickSave);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowUI(ChangeType type)
    {
        switch (type)
        {
            case ChangeType.GongGao:
                m_type = ChangeType.GongGao;
                m_edit.SetLength(80);
                m_title.SetText(StringManager.GetString("GUILD_INERINFO"));//军团内部消息
                m_titleImg.Load("tk_wz_neibuxy", false);
                // An empty stored text is replaced by the GUILD_JTZLAZY string as the starting
                // content. If the user saves without editing, that string is what gets sent.
                if (GuildManager.m_strTips != "")
                {
                    m_edit.SetText(GuildManager.m_strTips);
                }
                else
                {
                    m_edit.SetText(StringManager.GetString("GUILD_JTZLAZY"));
                }
                m_tips.SetText(StringManager.GetString("GUILD_MAXCENTER0"));

                break;
            case ChangeType.XuanYan:
                m_type = ChangeType.XuanYan;
                m_edit.SetLength(40);
                m_title.SetText(StringManager.GetString("GUILD_MJTXUANYAN"));//修改军团宣言
                m_titleImg.Load("tk_wz_juntuanxy", false);
                if (GuildManager.m_strXuanyan != "")
                {
                    m_edit.SetText(GuildManager.m_strXuanyan);
                }
                else
                {
                    m_edit.SetText(StringManager.GetString("GUILD_JTZLAZY"));
                }
                m_tips.SetText(StringManager.GetString("GUILD_MAXCENTER1"));
                break;
        }
    }

    void OnClickClose()
    {
        Close(false);
    }

    void OnClickSave()
    {
        CS_FactionProclamation fProclamation = new CS_FactionProclamation();
        switch (m_type)
        {
            case ChangeType.GongGao:
                // Length is checked again on save with the same limits as ShowUI: 80 here and 40
                // below. Over the limit, only a tip is shown and nothing is sent.
                if (m_edit.m_strInput.Length > 80)
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_TIP3"), 2.0f);//已超出最大输入长度
                }
                else
                {
                    // The protocol code is not the enum value: GongGao (1) is sent as 2 and
                    // XuanYan (2) as 1, so casting m_type would send the other kind. The panel
                    // stays open after sending.
                    fProclamation.type = 2;
                    fProclamation.text = m_edit.m_strInput;
                    Network.Send(fProclamation);
                }
                break;
            case ChangeType.XuanYan:
                if (m_edit.m_strInput.Length > 40)
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_TIP3"), 2.0f);//已超出最大输入长度
                }
                else
                {
                    fProclamation.type = 1;
                    fProclamation.text = m_edit.m_strInput;
                    Network.Send(fProclamation);
                }
                break;
        }
    }

}
