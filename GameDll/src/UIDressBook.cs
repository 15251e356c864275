/*
 * Shows one page per combination row from DressZhuHe.m_dressZhuheConfig, each page holding two 3D
 * fashion models, and fills the name, suit-attribute and ownership-tip texts for the page in view.
 * OnCreate builds the panel, loads every page through ShowListModel, then selects page 0.
 * ShowListModel must run first because it fills m_comDressList and m_suitSize, which OnChooseSuit
 * indexes. Page changes come either from the arrow buttons, which call OnChooseSuit with manual
 * paging so the scroll is moved, or from the scroll's page callback, which only refreshes the
 * texts. Clicking a model opens UIDressInfo for that dress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal class UIDressBook : IGameUI<UIDressBook>
{
    /// <summary>
    /// Combination rows; the list index is the page index used everywhere in this class.
    /// </summary>
    private List<DressZhuHe.DressZhuheConfig> m_dressZhuheData;
    /// <summary>
    /// Dresses for each combination, added in the same order as m_dressZhuheData so both lists
    /// share indexes; filled by ShowListModel.
    /// </summary>
    private List<List<FashionDress.DressConfig>> m_comDressList;

    /// <summary>
    /// 套装尺寸
    /// </summary>
    private float m_suitSize = 0;

    private UIPanel m_uiPanel = null;
    /// <summary> 左箭头 </summary>
    private UIButton m_leftArrow = null;
    /// <summary> 右箭头 </summary>
    private UIButton m_rightArrow = null;
    /// <summary> 左名字 </summary>
    private UIText m_nameLeft = null;
    /// <summary> 右名字 </summary>
    private UIText m_nameRight = null;
    /// <summary> 讲号名字 </summary>
    private UIText m_suitName = null;
    /// <summary> 套装属性 </summary>
    private UIText m_suitAttr = null;
    private UIText m_dressTip = null;
    /// <summary> 套装容器 </summary>
    private UIList m_modelList = null;

    /// <summary> 当前页 </summary>
    private int m_curIdx = -1;

    /// <summary>
    /// Page count, copied from the row count in OnCreate; OnChooseSuit clamps indexes to 0 through
    /// m_tabRow - 1.
    /// </summary>
    private int m_tabRow = -1;




    protected override void OnCreate()
    {
        // If the panel fails to load, creation stops here and every widget field stays null.
        m_uiPanel = UIManager.CreatePanel("ui/uifashionbook.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uifashionbook.xml is error");
            return;
        }
        m_leftArrow = (UIButton)m_uiPanel.GetObject("leftBtn", UIObject.UIObjectType.Button);
        m_rightArrow = (UIButton)m_uiPanel.GetObject("rightBtn", UIObject.UIObjectType.Button);

        m_nameLeft = (UIText)m_uiPanel.GetObject("name_left", UIObject.UIObjectType.Text);
        m_nameRight = (UIText)m_uiPanel.GetObject("name_right", UIObject.UIObjectType.Text);
        m_suitName = (UIText)m_uiPanel.GetObject("suit_name", UIObject.UIObjectType.Text);
        m_suitAttr = (UIText)m_uiPanel.GetObject("suit_attr", UIObject.UIObjectType.Text);
        m_dressTip = (UIText)m_uiPanel.GetObject("dress_tips", UIObject.UIObjectType.Text);
        m_modelList = (UIList)m_uiPanel.GetObject("model_list", UIObject.UIObjectType.List);
        
        m_leftArrow.m_pCallBack     = OnBtnLeft;
        m_rightArrow.m_pCallBack    = OnBtnRight;

        m_modelList.m_Scroll.m_bPageMode = true;
        // The page-mode scroll reports the page it settled on; passing false keeps OnChooseSuit
        // from setting the slider again, since the scroll is already there.
        m_modelList.m_Scroll.m_RollPageCallBack = delegate()
        {
            OnChooseSuit(m_modelList.m_Scroll.m_nPageIndex, false);
        };

        //1.读表 遍历数据 装配
        m_dressZhuheData = new List<DressZhuHe.DressZhuheConfig>();
        m_dressZhuheData = DressZhuHe.m_dressZhuheConfig;
        m_tabRow = m_dressZhuheData.Count;

        m_comDressList = new List<List<FashionDress.DressConfig>>();

        ShowListModel();
        
        //2.获得资源，遍历 un3D加载 整合资源
        OnChooseSuit(0, true);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void ShowListModel()
    {
        UIObjectCollection objCollection = null;
        UIObject3D uiDress01 = null;
        UIObject3D uiDress02 = null;

        uint commanid = 0;
        // Each row adds one list line, so the line index matches the row index used by
        // OnChooseSuit.
        for (int i = 0; i < m_dressZhuheData.Count; i++)
        {
             objCollection = m_modelList.AddLine(0).m_Collection;

            uiDress01 = (UIObject3D)objCollection.GetObject("left_model", UIObject.UIObjectType.Object3D);
            uiDress02 = (UIObject3D)objCollection.GetObject("right_model", UIObject.UIObjectType.Object3D);

            commanid = m_dressZhuheData[i].m_defineid;
            // Entries 0 and 1 become the left and right model, so every combination needs at least
            // two dresses in this list.
            List<FashionDress.DressConfig> comDress = FashionDress.GetComDressData(commanid);
            
            // Sex 0 loads m_modelId0 and sex 1 loads m_modelId1; any other value loads neither
            // model, though scale, rotation and callbacks are still set.
            if (RoleInfo.m_uSex == 0)
            {
                uiDress01.Load(comDress[0].m_modelId0);
                uiDress02.Load(comDress[1].m_modelId0);
            }
            else if (RoleInfo.m_uSex == 1)
            {
                uiDress01.Load(comDress[0].m_modelId1);
                uiDress02.Load(comDress[1].m_modelId1);
            }
            
            // Size is 230 UI units converted to pixels, then multiplied by each model's own object
            // scale.
            uiDress01.m_RenderInstance.SetScale((UnityEngine.Vector3.one * 230f * UIManager.m_fUIToPixel) * uiDress01.m_fObjectScale);
            uiDress02.m_RenderInstance.SetScale((UnityEngine.Vector3.one * 230f * UIManager.m_fUIToPixel) * uiDress02.m_fObjectScale);

            //衣服的初始旋转角度
            uiDress01.m_initRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 180f, 0));
            uiDress02.m_initRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 180f, 0));

            // Dresses the player does not own are shown with color percent 0.
            if (!CheckIsHaveDress(comDress[0]))
            {
                uiDress01.SetColorPercent(0.0f);
            }

            if (!CheckIsHaveDress(comDress[1]))
            {
                uiDress02.SetColorPercent(0.0f);
            }

            // comDress is declared inside the loop, so each delegate captures its own row and each
            // model opens its own dress.
            uiDress01.m_pCallBack = delegate()
            {
                ShowDressInfo(comDress[0]);
            };

            uiDress02.m_pCallBack = delegate()
            {
                ShowDressInfo(comDress[1]);
            };

            m_comDressList.Add(comDress);
        }

        // Page width in scroll units, taken from the first line; page n is placed at n times this
        // value, so all lines are treated as the same size.
        m_suitSize = m_modelList.m_ListElement[0].m_fSize;

        m_modelList.AdjustSize();
    }

    private void OnChooseSuit(int index, bool isManualPage = false)
    {
        // Clamps to the valid page range: with 5 rows, index 7 becomes 4 and -1 becomes 0.
        if (index > (m_tabRow - 1))
        {
            index = m_tabRow - 1;
        }
        else if (index < 0)
        {
            index = 0;
        }

        // m_curIdx starts at -1, so the first call with index 0 is never treated as the same page
        // and always fills the texts.
        bool isSame = index == m_curIdx;
        m_curIdx = index;

        // Only arrow and startup calls move the slider: page 2 with m_suitSize 300 slides to 600.
        if (isManualPage)
        {
            float setSize = m_suitSize * m_curIdx;
            m_modelList.m_Scroll.SetSlider(setSize, 0.5f);
        }
        
        // When the page did not change, such as pressing left on page 0, which clamps back to 0,
        // the slider is still snapped back but the texts are left as they are.
        if (isSame)
        {
            return;
        }

        string nameLeft = GameCommon.GetQualityColor(m_comDressList[m_curIdx][0].m_color) + m_comDressList[m_curIdx][0].m_name;
        string nameRight = GameCommon.GetQualityColor(m_comDressList[m_curIdx][1].m_color) + m_comDressList[m_curIdx][1].m_name;

        string suitName = m_dressZhuheData[m_curIdx].m_name;
        string suitAttr = "";
        // addType 1, 2 and 3 each pick a prefix string; any other value leaves the prefix empty.
        switch (m_dressZhuheData[m_curIdx].m_addType)
        {
            case 1:
                suitAttr = StringManager.GetString("DRESSUI_PVPADD");
                break;
            case 2:
                suitAttr = StringManager.GetString("DRESSUI_PVEADD");
                break;
            case 3:
                suitAttr = StringManager.GetString("DRESSUI_ALLADD");
                break;
        }

        // m_addValue holds '|'-separated "key+value" pairs, and each piece must contain '+' since
        // addArr[1] is read. For "damadd+0.05|def+120" the result is the damage-add label with 5%,
        // a space, then the defense label with 120.
        string addString = m_dressZhuheData[m_curIdx].m_addValue;
        string[] headArr = addString.Split('|');
        string valueStr = "";

        for (int j = 0; j < headArr.Length; j++)
        {
            string addStr = headArr[j];
            string[] addArr = addStr.Split('+');
            // Keys are matched by substring in this order, so the first match wins; an unknown key
            // shows only its value.
            if (addArr[0].Contains("damadd"))
            {
                valueStr += StringManager.GetString("DRESSUI_DAMADD") + (float.Parse(addArr[1]) * 100).ToString() + "%";
            }
            else if (addArr[0].Contains("damsub"))
            {
                valueStr += StringManager.GetString("DRESSUI_DAMSUB") + (float.Parse(addArr[1]) * 100).ToString() + "%";
            }
            else if (addArr[0].Contains("def"))
            {
                valueStr += StringManager.GetString("DRESSUI_DEF") + addArr[1];
            }
            else if (addArr[0].Contains("hp"))
            {
                valueStr += StringManager.GetString("DRESSUI_HP") + addArr[1];
            }else{
                valueStr += addArr[1];
            }

            if (j != headArr.Length - 1)
            {
                valueStr += " ";
            }
        }
        

        suitAttr += valueStr;
        m_nameLeft.SetText(nameLeft);
        m_nameRight.SetText(nameRight);
        m_suitAttr.SetText(suitAttr);
        m_suitName.SetText(suitName);

        // The tip is shown when any dress of the combination is missing from the player's items.
        bool haveAll = true;
        for (int j = 0; j < m_comDressList[m_curIdx].Count; j++)
        {
            if (!CheckIsHaveDress(m_comDressList[m_curIdx][j]))
            {
                haveAll = false;
                break;
            }
        }
        m_dressTip.SetVisible(!haveAll);
    }

    private void ShowDressInfo(FashionDress.DressConfig dressData)
    {
        // Clicks are ignored while the list is still scrolling, so releasing a drag over a model
        // does not open the info panel.
        if (m_modelList.m_Scroll.m_bRolling)
        {
            return;
        }
        IGameUI<UIDressInfo>.Instance(true);
        IGameUI<UIDressInfo>.Instance(false).SetDressData(dressData);
        IGameUI<UIDressInfo>.Instance(false).ShowDressInfo();
    }

    /// <summary> 判断玩家是否已拥有某时装 </summary>
    private bool CheckIsHaveDress(FashionDress.DressConfig dress)
    {
        // Linear scan of the owned fashion items, matched by define id.
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; i++)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return true;
            }
        }

        return false;
    }

    private void OnBtnLeft()
    {
        // Steps from the current page; OnChooseSuit clamps out-of-range results and also moves the
        // slider.
        int nextIdx = m_curIdx;
        --nextIdx;
        OnChooseSuit(nextIdx, true);
    }

    private void OnBtnRight()
    {
        int nextIdx = m_curIdx;
        ++nextIdx;
        OnChooseSuit(nextIdx, true);
    }

}
