/*
 * Loads the Valentine panel and caches three numbered sets of title, icon, activate button,
 * requirement text, rose image and count text, plus a charm text and two buttons. The close button
 * closes the panel, and the ranking button opens UIValentineDayPaiHangBang.
 */
using UnityEngine;

class UIValentineDay : IGameUI<UIValentineDay>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uivalentineday.xml");
        // If the layout fails to load, a message is logged and setup stops, so every widget field
        // stays null.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uivalentineday.xml is error");
            return;
        }
        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_close.m_pCallBack = OnClickClose;

        string strName = "";
        // The loop bound must match the length-3 arrays. Widget names end in 0 through 2, for
        // example "icon0" to "icon2".
        for (int i = 0; i < 3; i++)
        {
            strName = "icon" + i.ToString();
            m_chengHao[i] = (UIIcon)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Icon);
            strName = "title" + i.ToString();
            m_biaoQian[i] = (UIImage)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Image);
            strName = "jihuo" + i.ToString();
            m_jiHuo[i] = (UIButton)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Button);
            strName = "need" + i.ToString();
            m_needText[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);
            strName = "meigui" + i.ToString();
            m_rose[i] = (UIImage)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Image);
            strName = "num" + i.ToString();
            m_getRose[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);
        }
        m_meiLi = (UIText)m_uiPanel.GetObject("meili", UIObject.UIObjectType.Text);
        m_duiHuan = (UIButton)m_uiPanel.GetObject("btnshangcheng", UIObject.UIObjectType.Button);
        m_paiHangBang = (UIButton)m_uiPanel.GetObject("paihang", UIObject.UIObjectType.Button);
        m_paiHangBang.m_pCallBack = OnPaiHangClick;
        m_duiHuan.m_pCallBack = OnDuiHuanClick;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {

    }

    private void OnClickClose()
    {
         IGameUI<UIValentineDay>.Close(false);
    }

    private void OnPaiHangClick()
    {
        IGameUI<UIValentineDayPaiHangBang>.Instance(true);
    }

    private void OnDuiHuanClick()
    {
        
    }

    /// <summary>
    /// The panel is created in OnCreate and destroyed in OnDestroy.
    /// </summary>
    internal UIPanel m_uiPanel = null;
    UIButton m_close = null;

    /// <summary>
    /// These six arrays hold one entry per numbered widget set and are filled by index in OnCreate.
    /// </summary>
    UIImage[] m_biaoQian = new UIImage[3];
    UIIcon[] m_chengHao = new UIIcon[3];

    UIButton[] m_jiHuo = new UIButton[3];
    UIText[] m_needText = new UIText[3];

    UIImage[] m_rose = new UIImage[3];
    UIText[] m_getRose = new UIText[3];

    UIText m_meiLi = null;

    UIButton m_duiHuan = null;
    UIButton m_paiHangBang = null;
}
