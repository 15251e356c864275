using System.Collections.Generic;

/// <summary>
/// Recycle page for one spirit weapon (器灵 分解), opened from UIRecycle's qiling tab. The add
/// button opens UIChoseQl with the weapons not in a slot; the chosen one comes back through
/// ShowFenjiQlUI, and OK asks the server what recycling it gives (CS_Recycle type 8). After the
/// confirm, UIRecycleItems deletes the weapon and calls OnFenjieBack.
/// </summary>
class UIQilingInit : IGameUI<UIQilingInit>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqilinginit.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btnOK", OnClickOK);
        m_uiPanel.SetCallBack("btn_cancel", OnClickCancel);
        m_uiPanel.SetCallBack("btn_add", OnClickAdd);

        m_iconQl = m_uiPanel.GetObject("icon_ql", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtLevel = m_uiPanel.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
        m_btnAdd = m_uiPanel.GetObject("btn_add", UIObject.UIObjectType.Button) as UIButton;
        m_btnCancel = m_uiPanel.GetObject("btn_cancel", UIObject.UIObjectType.Button) as UIButton;
        m_btnOK = m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button) as UIButton;

        ShowInfo(false);

        if (IGameUI<UIRecycle>.Instance(false) == null)
        {
            IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_QILING, true);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickAdd()
    {
        IGameUI<UIChoseQl>.Instance(true).ShowUI(QlManager.GetCanRecycleQl());
    }

    void OnClickCancel()
    {
        m_uCurQlId = 0;
        ShowInfo(false);
    }

    void OnClickOK()
    {
        if (m_uCurQlId == 0)
        {
            return;
        }
        List<string> list = new List<string>();
        list.Add(m_uCurQlId.ToString());
        // recycletype 8 recycles spirit weapons; the server answers with SC_Recycle.
        Network.Send(new CS_Recycle { recycletype = 8, guidlist = list });
    }

    /// <summary>
    /// Shows the chosen spirit weapon; an id without config or not owned leaves the page empty.
    /// </summary>
    internal void ShowFenjiQlUI(uint qlId)
    {
        QiLingSystemConfig.QlBase qlConfig = QiLingSystemConfig.GetQlBase(qlId);
        QiLingInfo qlInfo = QlManager.GetQiLingInfo(qlId);
        if (qlConfig == null || qlInfo == null)
        {
            OnClickCancel();
            return;
        }
        m_uCurQlId = qlId;
        ShowInfo(true);
        m_iconQl.Load("icon_" + qlConfig.m_icon);
        m_txtName.SetText(GameCommon.GetQualityColor(qlConfig.m_name, qlConfig.m_color));
        m_txtLevel.SetText("lv." + qlInfo.level);
    }

    /// <summary>
    /// The chosen weapon was recycled: back to the empty page.
    /// </summary>
    internal void OnFenjieBack()
    {
        OnClickCancel();
    }

    void ShowInfo(bool bShow)
    {
        m_btnAdd.SetVisible(!bShow);
        m_iconQl.SetVisible(bShow);
        m_txtName.SetVisible(bShow);
        m_txtLevel.SetVisible(bShow);
        m_btnCancel.SetVisible(bShow);
        m_btnOK.SetVisible(bShow);
        m_uiPanel.SetObjectVisible("txtcancel", bShow);
        m_uiPanel.SetObjectVisible("txtOK", bShow);
    }

    private UIPanel m_uiPanel = null;
    private UIIcon m_iconQl = null;
    private UIText m_txtName = null;
    private UIText m_txtLevel = null;
    private UIButton m_btnAdd = null;
    private UIButton m_btnCancel = null;
    private UIButton m_btnOK = null;

    private uint m_uCurQlId = 0;
}
