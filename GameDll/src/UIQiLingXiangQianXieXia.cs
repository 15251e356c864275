/*
 * A popup that grows out of a clicked icon to show one embedded gem's icon, coloured name and
 * attribute text, with a button that asks the server to remove it. ShowIconPanel anchors the panel
 * at the icon's centre, fills it and starts the grow state. OnUpdate then calls ScaleUi every
 * frame, which moves m_leftTime between m_totalTime and 0. FreshPanelPos turns that value into the
 * panel's scale and position. The shrink state closes the window when it finishes, and a click
 * outside the background image closes it at once.
 */
using UnityEngine;

internal class UIQiLingXiangQianXieXia : IGameUI<UIQiLingXiangQianXieXia>
{

    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Counts down while growing and up while shrinking; scale is (m_totalTime - m_leftTime) /
    /// m_totalTime, so m_totalTime means scale 0 and 0 means full size.
    /// </summary>
    float m_leftTime = 0f;
    float m_totalTime = 0.3f;
    XiangQian_Scale m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;
    UIIcon m_partnerIcon = null;
    /// <summary>
    /// Centre of the anchor icon in world coordinates; both show and hide paths recompute it before
    /// FreshPanelPos uses it.
    /// </summary>
    Vector2 m_vec = new Vector2(0,0);

    UIImage m_back = null;
    QiLingSystemConfig.QlBase m_baseData = null;
    int m_idx = 0;

    UIIcon m_itemIcon = null;
    UIText m_itemName = null;
    UIText m_itemDes = null;
    UIButton m_xieXia = null;
    Item.Config m_config = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqilingxiangqianxiexia.xml");
        m_uiPanel.m_bEventInRect = false;

        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiqilingxiangqianxiexia.xml is error");
            return;
        }
        m_back = (UIImage)m_uiPanel.GetObject("backimage", UIObject.UIObjectType.Image);
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("baoshiicon", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)m_uiPanel.GetObject("baoshiname", UIObject.UIObjectType.Text);
        m_itemDes = (UIText)m_uiPanel.GetObject("shuxingtxt", UIObject.UIObjectType.Text);
        m_xieXia = (UIButton)m_uiPanel.GetObject("xiexia", UIObject.UIObjectType.Button);
        m_xieXia.m_pCallBack = OnXieXiaClick;

        m_uiPanel.m_SpaceCallBack = OnClickClose;
        // Starts at zero scale, so nothing is visible until ShowIconPanel's grow animation raises
        // it.
        m_uiPanel.m_vScale = new Vector3(0f,0f, 0f);
    }

    protected override void OnDestroy()
    {

        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        ScaleUi();
        CloseUi();
    }

    void CloseUi()
    {
        if (InputManager.m_InputState[0].m_bClicked)
        {
            // Converts the click to panel-local coordinates before hit-testing the background
            // image.
            float fX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
            float fY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
            if (!m_back.PointInObject(fX, fY))
            {
                IGameUI<UIQiLingXiangQianXieXia>.Close(false);
            }
        }
    } 

    void ScaleUi()
    {
        switch (m_ScaleUp)
        {
            case XiangQian_Scale.XiangQian_Scale_0:
                break;
            case XiangQian_Scale.XiangQian_Scale_1:
                // Growing: for example, with 0.1s left of 0.3s the scale is 0.67; it stops
                // updating once it reaches 0.
                if (m_leftTime > 0)
                {
                    m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
                    if (m_leftTime <= 0)
                    {
                        m_leftTime = 0f;
                    }
                    FreshPanelPos();
                }
                break;
            case XiangQian_Scale.XiangQian_Scale_2:
                // Shrinking counts back up from the current value, so a half-grown panel shrinks
                // from half size; reaching m_totalTime closes the window instead of drawing scale
                // 0.
                if (m_leftTime < m_totalTime)
                {
                    m_leftTime += GameRoot.m_fTimeSinceLastFrame;
                    if (m_leftTime >= m_totalTime)
                    {
                        m_leftTime = m_totalTime;
                        IGameUI<UIQiLingXiangQianXieXia>.Close(false);
                    }
                    else 
                    {
                        FreshPanelPos();
                    }
                }
                break;
         }
        
    }

    void OnClickClose()
    {
        // Toggles the animation: idle or growing switches to shrinking, and shrinking switches
        // back to growing from the current scale.
        if (m_ScaleUp == XiangQian_Scale.XiangQian_Scale_0 || m_ScaleUp == XiangQian_Scale.XiangQian_Scale_1)
        {
            m_ScaleUp = XiangQian_Scale.XiangQian_Scale_2;
        }
        else 
        {
            m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;
        }
    }
    
    internal void ShowIconPanel(UIIcon icon, QiLingSystemConfig.QlBase baseData, int idx,Item.Config config)
    {
        // Setting m_leftTime to the full time makes the first frame draw at scale 0.
        m_leftTime = m_totalTime;
        m_partnerIcon = icon;
        m_config = config;
        m_baseData = baseData;
        m_idx = idx;
        m_partnerIcon.GetWorldPosition(out m_vec.x, out m_vec.y);
        m_vec.x += m_partnerIcon.m_fWidth / 2;
        m_vec.y += m_partnerIcon.m_fHeight / 2;
        m_uiPanel.SetPosition(m_vec.x, m_vec.y);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        ShowItemInfo();
        // Setting the grow state last means OnUpdate only animates after the content and anchor
        // are set.
        m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;
    }

    /// <summary>
    /// Switches to shrinking and moves the anchor without touching m_leftTime, so a fully shown
    /// panel takes the whole m_totalTime to close.
    /// </summary>
    internal void HideBtnPanel(UIIcon icon)
    {
        m_ScaleUp = XiangQian_Scale.XiangQian_Scale_2;
        m_partnerIcon = icon;
        m_partnerIcon.GetWorldPosition(out m_vec.x, out m_vec.y);
        m_vec.x += m_partnerIcon.m_fWidth / 2;
        m_vec.y += m_partnerIcon.m_fHeight / 2;
    }

    void FreshPanelPos()
    {
        float scale = (m_totalTime - m_leftTime)/m_totalTime;
        m_uiPanel.m_vScale = new Vector3(scale,scale,scale);
        // Past half the screen height, y is reduced by the scaled height; at height 200 and scale
        // 0.5 the panel moves by 100.
        if (m_vec.y <= UIManager.m_fScreenHeight/2)
        {
            m_uiPanel.SetPosition(m_vec.x, m_vec.y);
        }
        else 
        {
            m_uiPanel.SetPosition(m_vec.x, m_vec.y - m_uiPanel.m_fHeight * scale);
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void ShowItemInfo()
    {
        // Missing data leaves the widgets showing whatever they held before.
        if (m_config == null || m_baseData == null)
        {
            return;
        }
        m_itemIcon.LoadItem(m_config, true);
        m_itemName.SetText(GameCommon.GetQualityColor(m_config.m_uQuality) + m_config.m_strName);
        var data = QiLingSystemConfig.GetQlXiangQianBaseData(m_config.m_uID);
        if (data != null)
        {
            string str = QiLingSystemConfig.GetQlXiangQianAttrDes(data, true);

            m_itemDes.SetText(str);

        }

    }

    void OnXieXiaClick()
    {
        // The slot index goes out 1-based: slot 0 is sent as 1.
        Network.Send(new QL_CS_QLBaoShiXieXia(){ qlid = (byte)m_baseData.m_nDefineID,index = (byte)(m_idx + 1) });
        IGameUI<UIQiLingXiangQianXieXia>.Close(false);
    }
   
}
