/*
 * Shows a view of three slots filled from a list of OneQiling entries. OnCreate binds each slot's
 * widgets by indexed object names. It takes each slot's unlock level from open limits 79, 80 and
 * 81, keeping the defaults where an entry is missing. ShowUI draws each slot either filled, with
 * name, icon, quality frame and levels, or empty, with a locked or available prompt.
 */
using System.Collections.Generic;

internal class UIQlLook : IGameUI<UIQlLook>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Every array here is indexed by slot 0 to 2, matching the number appended to each widget's
    /// object name.
    /// </summary>
    private UIIcon[] m_qlPosIcons = new UIIcon[3];
    private UIText[] m_qlNames = new UIText[3];
    private UIText[] m_lockTips = new UIText[3];
    private UIImage[] m_qlbgImg = new UIImage[3];

    private UIImage[] m_pzKuang = new UIImage[3];
    private UIText[] m_lvText = new UIText[3];
    private UIText[] m_cllvText = new UIText[3];
    private UIImage[] m_starImg = new UIImage[3];

    /// <summary>
    /// This holds the player level each slot needs; the defaults apply only when the matching
    /// open-limit entry is absent.
    /// </summary>
    private uint[] m_nOpenQLPosLevel = new uint[3] { 11, 35, 45 };

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqllook.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        for (int i = 0; i < 3; i++)
        {
            m_qlPosIcons[i] = m_uiPanel.GetObject("qlposimg" + i.ToString(), UIObject.UIObjectType.Icon) as UIIcon;
            m_qlNames[i] = m_uiPanel.GetObject("qlname" + i.ToString(), UIObject.UIObjectType.Text) as UIText;
            m_lockTips[i] = m_uiPanel.GetObject("lock" + i.ToString(), UIObject.UIObjectType.Text) as UIText;
            m_qlbgImg[i] = m_uiPanel.GetObject("qlbgimg" + i.ToString(), UIObject.UIObjectType.Image) as UIImage;

            m_pzKuang[i] = m_uiPanel.GetObject("ui_ql_pzk" + i.ToString(), UIObject.UIObjectType.Image) as UIImage;
            m_lvText[i] = m_uiPanel.GetObject("txt_lv" + i.ToString(), UIObject.UIObjectType.Text) as UIText;
            m_cllvText[i] = m_uiPanel.GetObject("xingshu" + i.ToString(), UIObject.UIObjectType.Text) as UIText;
            m_starImg[i] = m_uiPanel.GetObject("ui_ql_xingbiao" + i.ToString(), UIObject.UIObjectType.Image) as UIImage;
            
        }

        OpenLimit.LimitItem open1 = OpenLimit.GetOpenLimit(79u);
        OpenLimit.LimitItem open2 = OpenLimit.GetOpenLimit(80u);
        OpenLimit.LimitItem open3 = OpenLimit.GetOpenLimit(81u);
        if (open1 != null)
            m_nOpenQLPosLevel[0] = open1.m_nOpenLevel;
        if (open2 != null)
            m_nOpenQLPosLevel[1] = open2.m_nOpenLevel;
        if (open3 != null)
            m_nOpenQLPosLevel[2] = open3.m_nOpenLevel;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    internal void ShowUI(List<OneQiling> allList, int nLevel)
    {
        for (int i = 0; i < 3; i++)
        {
            // Icons and backgrounds are blanked first so images from a previous call do not
            // remain.
            m_qlPosIcons[i].Load("");
            m_qlbgImg[i].Load("", false);
        }
        
        int num = allList.Count;
        for (int i = 0; i < 3; i++)
        {
            // A slot is filled only when the list reaches that index and the entry's qlid is
            // nonzero. A shorter list or a qlid of 0 leaves the slot empty.
            if (i < allList.Count && allList[i].qlid != 0)
            {
                QiLingSystemConfig.QlBase qlBase = QiLingSystemConfig.GetQlBase(allList[i].qlid);
                m_qlNames[i].SetText(GameCommon.GetQualityColor(qlBase.m_name, qlBase.m_color));
                m_qlPosIcons[i].Load("icon_" + qlBase.m_icon.ToString());
                m_lockTips[i].SetVisible(false);
                m_qlNames[i].SetVisible(true);
                m_qlPosIcons[i].SetVisible(true);
                m_qlPosIcons[i].m_UserData = qlBase.m_nDefineID;
                m_qlbgImg[i].Load("ui_ql_shangzhangkuang1", false);
                m_pzKuang[i].SetVisible(true);
                // Only colour values 3, 4 and 5 load a frame image here.
                switch (qlBase.m_color)
                {
                    case 3:
                        m_pzKuang[i].Load("ui_ql_pzk1", false);
                        break;
                    case 4:
                        m_pzKuang[i].Load("ui_ql_pzk2", false);
                        break;
                    case 5:
                        m_pzKuang[i].Load("ui_ql_pzk3", false);
                        break;
                }
                m_lvText[i].SetVisible(true);
                m_cllvText[i].SetVisible(true);
                m_starImg[i].SetVisible(true);
                m_lvText[i].SetText("Lv."+allList[i].level);
                m_cllvText[i].SetText((allList[i].cllevel).ToString());
                
            }
            else
            {
                m_starImg[i].SetVisible(false); 
                m_lvText[i].SetVisible(false);
                m_cllvText[i].SetVisible(false);
                m_pzKuang[i].SetVisible(false);
                m_qlNames[i].SetVisible(false);
                // Empty slots keep the icon visible, showing the blank image loaded at the top of
                // ShowUI.
                m_qlPosIcons[i].SetVisible(true);
                // An empty slot is locked while nLevel is below its unlock level. With the
                // defaults and nLevel 30, slot 1 shows "35" plus the unlock text, while slot 0
                // shows the available prompt.
                if (nLevel < m_nOpenQLPosLevel[i])
                {
                    m_lockTips[i].SetVisible(true);
                    m_lockTips[i].SetText(m_nOpenQLPosLevel[i] + StringManager.GetString("QL_JIOPEN"));
                    m_qlbgImg[i].Load("ui_ql_shangzhangkuang2", false);
                }
                else
                {
                    m_lockTips[i].SetVisible(true);
                    m_lockTips[i].SetText(StringManager.GetString("QL_CAN_UP"));//可上阵
                    m_qlbgImg[i].Load("ui_ql_shangzhangkuang0", false);
                }
            }
        }
    }

    private void OnClickClose()
    {
        Close(true);
    }
}
