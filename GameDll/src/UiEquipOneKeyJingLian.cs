/*
 * Runs a dialog for raising one equipment item's refinement level by several steps at once,
 * pricing the step in four stone kinds (commodity IDs 40008 to 40011) and sending the request to
 * the server. OnCreate builds the panel and binds the buttons, but ShowNumInfo must run before any
 * button is pressed, because it supplies the item, the player's stone stocks and the per-kind
 * experience that RefreshUiByLevel reads. The four step buttons move m_totalAddLevel and then call
 * RefreshUiByLevel, which recomputes the stone counts. Those counts are kept in
 * m_needJiangYanStone, and OnSure sends that array as it stands.
 */
using System.Text;
using UnityEngine;


class UiEquipOneKeyJingLian : IGameUI<UiEquipOneKeyJingLian>
{
    /// <summary>
    /// Loads the panel layout and looks up each widget by name. If the panel or either of the two
    /// main buttons is missing, it returns before any callback is bound.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiequiponekeyjinglian.xml");
        if (null == m_uiPanel)
        {
            UnityEngine.Debug.Log("ui/uiequiponekeyjinglian.xml is error");
            return;
        }

        m_queRen = (UIButton)(m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button));
        m_closeUi = (UIButton)(m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button));
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("item", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)m_uiPanel.GetObject("itemName", UIObject.UIObjectType.Text);
        m_itemLevel = (UIText)m_uiPanel.GetObject("itemLevel", UIObject.UIObjectType.Text);
        m_itemLevel1 = (UIText)m_uiPanel.GetObject("itemLevel1", UIObject.UIObjectType.Text);
        m_closeUi1 = (UIButton)(m_uiPanel.GetObject("cancel", UIObject.UIObjectType.Button));
        if (null == m_queRen || null == m_closeUi)
        {
            UnityEngine.Debug.Log("ui/uiequiponekeyjinglian.xml is error");
            return;
        }

        m_nextLevel = (UIObject3D)m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
        m_nextLevel.SetVisible(false);
        m_nextLevelImage = (UIImage)m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);
        m_nextLevelImage.SetVisible(false);
        m_nextText = (UIText)m_uiPanel.GetObject("itemLevel2", UIObject.UIObjectType.Text);        

        string str = "";
        // Index i ties together label "num"+i, icon "jinglianshi"+i and commodity 40008+i. The
        // icon shows the player's own stack when one exists and otherwise falls back to the
        // commodity config.
        for (uint i = 0; i < 4; ++i)
        {
            str = "num" + i; 
            m_num[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            if (null != m_num[i])
            {
                m_num[i].SetText("");
            }

            str = "jinglianshi" + i;
            RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40008u + i);
            UIIcon icon = (UIIcon)m_uiPanel.GetObject(str, UIObject.UIObjectType.Icon);
            if (null != item)
            {
                icon.LoadItem(item.m_Config, true);
            }
            else
            {
                ItemCommodity.Config commodity = ItemCommodity.GetCommodity(40008u + i);
                if (null != commodity)
                {
                    icon.LoadItem(commodity, true);
                }
            }
        }

        // Slot order matters for the callbacks below: 0 is minus one, 1 is plus one, 2 is minus
        // ten and 3 is plus ten.
        m_add[0] = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        m_add[1] = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_add[2] = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);
        m_add[3] = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);

        m_add[0].m_pCallBack = On0neCutClick;
        m_add[1].m_pCallBack = On0neAddClick;
        m_add[2].m_pCallBack = OnTenCutClick;
        m_add[3].m_pCallBack = OnTenAddClick;

        m_closeUi.m_pCallBack = OnClickClose;
        m_closeUi1.m_pCallBack = OnClickClose;
        m_queRen.m_pCallBack = OnSure;
    }


    /// <summary>
    /// Destroys the panel that OnCreate created.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {

    }



    /// <summary>
    /// Lowers the selection by ten but never below 1. For example, 15 becomes 5, while 7 becomes 1
    /// because 7 - 10 is not positive.
    /// </summary>
    void OnTenCutClick()
    {
        if (m_totalAddLevel == 1) 
        {
            return;
        }

        if (m_totalAddLevel - 10 > 0)
        {
            m_totalAddLevel -= 10;
        }
        else
        {
            m_totalAddLevel = 1;
        }

        RefreshUiByLevel();
    }


    /// <summary>
    /// Lowers the selection by one, with 1 as the floor.
    /// </summary>
    void On0neCutClick()
    {
        if (m_totalAddLevel == 1) 
        {
            return;
        }

        if (m_totalAddLevel - 1 > 0)
        {
            m_totalAddLevel--;
        }
        else
        {
            m_totalAddLevel = 1;
        }

        RefreshUiByLevel();
    }


    /// <summary>
    /// Raises the selection by ten, clamped to m_addLevel. With m_addLevel 25, a selection of 20
    /// becomes 25, not 30. If m_addLevel is 0, any add click sets the selection to 0.
    /// </summary>
    void OnTenAddClick()
    {
        if (m_totalAddLevel == m_addLevel)
        {
            return;
        }
        
        if (m_totalAddLevel + 10 < m_addLevel)
        {
            m_totalAddLevel += 10;
        }
        else
        {
            m_totalAddLevel = (int)m_addLevel;
        }

        RefreshUiByLevel();
    }


    /// <summary>
    /// Raises the selection by one, clamped to m_addLevel in the same way as the ten-step button.
    /// </summary>
    void On0neAddClick()
    {
        if (m_totalAddLevel == m_addLevel)
        {
            return;
        }

        if (m_totalAddLevel + 1 < m_addLevel)
        {
            m_totalAddLevel = m_totalAddLevel + 1;
        }
        else
        {
            m_totalAddLevel = (int)m_addLevel;
        }

        RefreshUiByLevel();
    }


    void OnClickClose()
    {
        IGameUI<UiEquipOneKeyJingLian>.Close(false);
    }


    /// <summary>
    /// Stores the item and the stone data, shows the item's icon and quality-coloured name, and
    /// resets the selection to one level before the first refresh.
    /// </summary>
    internal void ShowNumInfo( RoleItem.EquipItem item,
                                        uint[] needJiangYanStone,
                                        uint[] haveStone,
                                        uint level,
                                        RoleItem.CommodityItem[] partitem,
                                        uint totalExp,
                                        uint[] totalOneExp )
    {
        m_Item = item;
        m_partitem = partitem;
        m_totalExp = totalExp;
        m_totalOneExp = totalOneExp;
        m_addLevel = level;
        m_haveStone = haveStone;

        m_uuid = m_Item.m_uuid;

        m_itemIcon.LoadItem(m_Item.m_Config, true);
        m_itemName.SetText(GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName);

        m_totalAddLevel = 1;
        RefreshUiByLevel();

    }


    /// <summary>
    /// Sends the item uuid with the four counts from the latest refresh. The dialog stays open
    /// after sending.
    /// </summary>
    void OnSure()
    {       
        Network.Send( new CS_EquipJinglian() 
                                    { 
                                        uuid = m_uuid, 
                                        jls1 = m_needJiangYanStone[0],
                                        jls2 = m_needJiangYanStone[1],
                                        jls3 = m_needJiangYanStone[2],
                                        jls4 = m_needJiangYanStone[3]
                                    } );
    }

    /// <summary>
    /// First sums the experience table entries for the levels just above the current one, up to the
    /// current level plus the selection, using the item's quality. It then subtracts the experience
    /// the item already holds.
    /// </summary>
    void RefreshUiByLevel()
    {
        uint[] needeJiangYanShi = new uint[4] { 0, 0, 0, 0 };
        uint finalExp = 0;
        for (int i = (int)m_Item.m_uJLlevel + 1; i <= (int)m_Item.m_uJLlevel + m_totalAddLevel; ++i)
        {
            uint ex = ItemEquipJLExp.GetExp((uint)i, m_Item.m_Config.m_uQuality);
            finalExp += ex;
        }
        finalExp = finalExp - m_Item.m_uJLexp;

        int haveExp = 0;
        int change = 0;
        // Fills the requirement greedily from the cheapest kind upward. While one kind's whole
        // stock cannot cover what remains, all of that stock is taken. The first kind that can
        // cover it gets a rounded-up stone count, and every later kind gets 0.
        for (int i = 0; i < 4; ++i)
        {
            if (haveExp + m_totalOneExp[i] >= finalExp)
            {
                // Worked example: finalExp 120, m_totalOneExp starting [50, 100], m_haveStone[0]
                // 10. Kind 0 falls short, so all 10 stones are taken and haveExp becomes 50. For
                // kind 1, change is 70, which gives 7 stones.
                change = (int)finalExp - haveExp;
                switch(40008 + i)
                {
                    case 40008:
                        // Rounds up so a partial stone still counts as a whole one. Each stone of
                        // the four kinds is worth 5, 10, 25 or 50 experience respectively.
                        needeJiangYanShi[i] = (uint)(change % 5 == 0 ? change / 5 : change / 5 + 1);
                        break;
                    case 40009:
                        needeJiangYanShi[i] = (uint)(change % 10 == 0 ? change / 10 : change / 10 + 1);
                        break;
                    case 40010:
                        needeJiangYanShi[i] = (uint)(change % 25 == 0 ? change / 25 : change / 25 + 1);
                        break;
                    case 40011:
                        needeJiangYanShi[i] = (uint)(change % 50 == 0 ? change / 50 : change / 50 + 1);
                        break;
                }
                
                haveExp = haveExp + change;
            }
            else
            {
                haveExp += (int)m_totalOneExp[i];
                needeJiangYanShi[i] = m_haveStone[i];              
            }
        }



        for (int i = 0; i < 4; ++i)
        {
            // Each label reads "needed/owned" for its stone kind.
            m_num[i].SetText(needeJiangYanShi[i].ToString() + "/" + m_haveStone[i].ToString());         
        }

        m_itemLevel.SetText(StringManager.GetString("JINGLIANLEVEL") + ":  " + m_Item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
        m_itemLevel1.SetText(m_totalAddLevel.ToString());

        // The arrow graphics appear only when the selection is positive.
        if (m_totalAddLevel > 0)
        {
            m_nextLevel.SetVisible(true);
            m_nextLevelImage.SetVisible(true);
        }
        else
        {
            m_nextLevel.SetVisible(false);
            m_nextLevelImage.SetVisible(false);
        }

        m_nextText.SetText((m_Item.m_uJLlevel + m_totalAddLevel).ToString() + StringManager.GetString("JINGLIANJIE"));

        // Keeps the counts that OnSure sends.
        m_needJiangYanStone = needeJiangYanShi;
    }


    UIPanel m_uiPanel = null;
    UIButton m_queRen = null;
    UIButton m_closeUi = null;
    UIButton m_closeUi1 = null;
    UIText[] m_num = new UIText[4];
    uint[] m_needJiangYanStone = new uint[4];
    UIButton[] m_add = new UIButton[4];
    // 道具
    UIIcon m_itemIcon = null;
    UIText m_itemName = null;
    UIText m_itemLevel = null;
    UIText m_itemLevel1 = null;
    /// <summary>
    /// Stones the player owns for each kind, in commodity ID order.
    /// </summary>
    uint[] m_haveStone = new uint[4];

    /// <summary>
    /// Upper bound for the selection, as passed to ShowNumInfo.
    /// </summary>
    uint m_addLevel = 0;
    string m_uuid = "";
    internal RoleItem.EquipItem m_Item = null;
    /// <summary>
    /// Number of levels to add, kept between 1 and m_addLevel by the step buttons.
    /// </summary>
    int m_totalAddLevel = 1;
    RoleItem.CommodityItem[] m_partitem = new RoleItem.CommodityItem[4];
    uint m_totalExp = 0;
    /// <summary>
    /// Experience each kind's whole stock would give, used as the per-kind cap in RefreshUiByLevel.
    /// </summary>
    uint[] m_totalOneExp = new uint[4];

    UIObject3D m_nextLevel = null;
    UIImage m_nextLevelImage = null;
    UIText m_nextText = null;
}
internal enum UIEQUIPONEKEYJINGLIAN { UIEQUIPONEKEYJINGLIAN_1, UIEQUIPONEKEYJINGLIAN_2, UIEQUIPONEKEYJINGLIAN_3, UIEQUIPONEKEYJINGLIAN_4 }
