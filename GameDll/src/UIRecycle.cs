/*
 * A recycle hub window with a list of category tabs, each of which opens its own sub-page and
 * currency bar. m_curRecycleType is the shared state: tab clicks, the up/down arrows, the rule and
 * shop buttons and the result confirmation all read it. ShowRecycle is the single place that
 * switches pages. It closes every sub-page, opens the chosen one, restyles the shop button,
 * highlights the tab, toggles the arrows and scrolls the list when needed. Server message 1025
 * opens a results window, and closing it forwards confirmation to the active partner or equipment
 * page. Events keep the partner and equipment marker images current.
 */
using UnityEngine;
using System.Collections.Generic;

internal class UIRecycle : IGameUI<UIRecycle>
{
    internal static bool m_bInitRecycleEquipRed = false;
    internal static bool m_bInitRecyclePartnerRed = false;
    UIPanel m_uiPanel = null;
    UIImage m_imageState0 = null;
    UIImage m_imageState1 = null;
    UIButton m_btnShop = null;

    UIList m_listType = null;
    /// <summary>
    /// OnCreate opens no page; a ShowRecycle call selects and shows one.
    /// </summary>
    ERecycleType m_curRecycleType = ERecycleType.E_RECYCLE_PARTNER;

    protected override void OnCreate()
    {
        Register(1025, OnGetRecycleResult);       

        m_uiPanel = UIManager.CreatePanel("ui/uirecycle.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnrule", OnClickRule, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnshop", OnClickShop, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_up", OnClickUp, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_down", OnClickDown, UIObject.UIObjectType.TypeMax);

        m_btnShop = (UIButton)m_uiPanel.GetObject("btnshop", UIObject.UIObjectType.Button);

        m_listType = (UIList)m_uiPanel.GetObject("list_type", UIObject.UIObjectType.List);
        m_listType.m_pCallBack = OnClickRecycleType;

        // Counts only tabs actually added, so the staggering below follows visible order.
        uint index = 0;
        // Walks the enum values from E_RECYCLE_PARTNER while their integer value stays below 6,
        // skipping tabs that are not unlocked.
        for (ERecycleType i = ERecycleType.E_RECYCLE_PARTNER; (int)i < 6; ++i)
        {
            // The QiLing tab needs open check 79; the ZhenFa tab needs the ZhenFa module on and
            // open check 77.
            if ((i == ERecycleType.E_RECYCLE_QILING && !OpenLimit.GetOpen(79u)) ||
                (i == ERecycleType.E_RECYCLE_ZHENFA && (!ModuleManager.GetModuleState(EModule.ZhenFa) || !OpenLimit.GetOpen(77u))))
            {
                continue;
            }
            index++;

            UIList.Element element = m_listType.AddLine(0, false, true, -1);
            // The enum stored here is what every navigation method reads back to map list rows to
            // pages.
            element.m_UserData = i;

            element.m_Collection.SetObjectVisible("image_state", false);

            UIButton btn = (UIButton)element.m_Collection.GetObject("btn_type", UIObject.UIObjectType.Button);
            UIImage img = (UIImage)element.m_Collection.GetObject("image_state", UIObject.UIObjectType.Image);
            UIText txt = (UIText)element.m_Collection.GetObject("txt_type", UIObject.UIObjectType.Text);

            // Every second visible tab is shifted right by 20 units, producing a zig-zag column.
            if(index % 2 == 0)
            {
                btn.m_Rect.m_fLeft += 20; btn.m_Rect.m_fRight += 20; btn.InitPosition();
                img.m_Rect.m_fLeft += 20; img.m_Rect.m_fRight += 20; img.InitPosition();
                txt.m_Rect.m_fLeft += 20; txt.m_Rect.m_fRight += 20; txt.InitPosition();
            }

            txt.SetText(StringManager.GetString("RECYCLE_TYPE_" + (int)i));

            // Keeps the state images of the partner and equipment tabs so the event handlers can
            // toggle their markers.
            if (i == ERecycleType.E_RECYCLE_PARTNER)
                m_imageState0 = img;
            else if (i == ERecycleType.E_RECYCLE_EQUIP)
                m_imageState1 = img;
        }
        m_listType.AdjustSize();

        // Both images come from the loop above, whose gating only skips the QiLing and ZhenFa
        // tabs.
        m_imageState0.SetVisible(RolePartner.HasMoreLowPartner());
        m_imageState1.SetVisible(RoleItem.HasMoreLowEquip());

        IGameUI<UIMoneyInfoList>.Instance().SetParentPanel(m_uiPanel);

        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
        RegEvent(EventManager.EventType.RefreshEquip, OnEquipChange);
    }

    protected override void OnDestroy()
    {
        // Closing the hub also closes whichever sub-page is open.
        ClearAllPage();

        m_uiPanel.Destroy();
    }

    void OnPartnerChange()
    {
        m_imageState0.SetVisible(RolePartner.HasMoreLowPartner());
    }

    void OnEquipChange()
    {
        m_imageState1.SetVisible(RoleItem.HasMoreLowEquip());
    }

    void OnClickClose()
    {
        GameUIManager.skipBackExcludeMain();
        IGameUI<UIRecycle>.Close(true);
    }

    void OnClickRule()
    {
        // Any type not matched below keeps the RECYCLE_1 help page.
        HELP_TYPE type = HELP_TYPE.RECYCLE_1;

        if (m_curRecycleType == ERecycleType.E_RECYCLE_PARTNER)
            type = HELP_TYPE.RECYCLE_1;
        else if (m_curRecycleType == ERecycleType.E_RECYCLE_EQUIP)
            type = HELP_TYPE.RECYCLE_2;
        else if (m_curRecycleType == ERecycleType.E_INIT_PARTNER)
            type = HELP_TYPE.RECYCLE_3;
        else if (m_curRecycleType == ERecycleType.E_INIT_ENERGY)
            type = HELP_TYPE.RECYCLE_4;
        else if (m_curRecycleType == ERecycleType.E_RECYCLE_ZHENFA)
            type = HELP_TYPE.RECYCLE_6;
        else if (m_curRecycleType == ERecycleType.E_RECYCLE_QILING)
            type = HELP_TYPE.RECYCLE_7;

        IGameUI<UIHelp>.Instance().showType(type);
    }

    void OnClickShop()
    {
        if (m_curRecycleType == ERecycleType.E_RECYCLE_PARTNER)
        {
            // The shop's close callback reopens this hub on the same tab, which is why the hub can
            // close itself here.
            IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_PARTNER);
            IGameUI<UIShopMain>.Instance(false).m_pCloseCallback = ShopCloseCallBack;

            IGameUI<UIRecycle>.Close(false);
            IGameUI<UIRecycle>.Close(false);
        }
        else if (m_curRecycleType == ERecycleType.E_RECYCLE_EQUIP)
        {
            // The equipment shop opens only when open check 14 passes; otherwise nothing changes.
            bool isOpen = OpenLimit.TipsLevelOrVipInsufficient(14u);
            if (isOpen)
            {
                IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_SUILUAN);
                IGameUI<UIShopMain>.Instance(false).m_pCloseCallback = ShopCloseCallBack;
                IGameUI<UIRecycle>.Close(false);
            }
        }
    }

    void OnClickUp()
    {   
        for(int i = 0; i < m_listType.m_ListElement.Count; ++i)
        {
            ERecycleType type = (ERecycleType)m_listType.m_ListElement[i].m_UserData;
            // Selects the tab above the current one; on the first tab nothing happens.
            if(i > 0 && type == m_curRecycleType)
            {
                ERecycleType nextType = (ERecycleType)m_listType.m_ListElement[i - 1].m_UserData;
                ShowRecycle(nextType);

                return;
            }    
        }
    }

    void OnClickDown()
    {
        int count = m_listType.m_ListElement.Count;
        for (int i = 0; i < count; ++i)
        {
            ERecycleType type = (ERecycleType)m_listType.m_ListElement[i].m_UserData;
            // Selects the tab below the current one; on the last tab nothing happens.
            if (i < count - 1 && type == m_curRecycleType)
            {
                ERecycleType nextType = (ERecycleType)m_listType.m_ListElement[i + 1].m_UserData;
                ShowRecycle(nextType);

                return;
            }
        }
    }

    void OnClickRecycleType()
    {
        ERecycleType type = (ERecycleType)m_listType.m_pSelectElement.m_UserData;
        // Reselecting the current tab does nothing, so its page is not rebuilt.
        if (type == m_curRecycleType)
            return;

        ShowRecycle(type, false);
    }

    void ShopCloseCallBack()
    {
        // Reads this object's m_curRecycleType, so the tab chosen before the shop is restored.
        IGameUI<UIRecycle>.Instance().ShowRecycle(m_curRecycleType);
    }

    /// <summary>
    /// Each Show* helper records its type, opens its sub-page and fills the shared currency bar
    /// with that page's list at offset (200, 0).
    /// </summary>
    void ShowRecyclePartner()
    {
        m_curRecycleType = ERecycleType.E_RECYCLE_PARTNER;
        IGameUI<UIRecyclePartner>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_YONGJIN);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    void ShowRecycleEquip()
    {
        m_curRecycleType = ERecycleType.E_RECYCLE_EQUIP;
        IGameUI<UIRecycleEquip>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_WEIMING);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    void ShowInitPartner()
    {
        m_curRecycleType = ERecycleType.E_INIT_PARTNER;
        IGameUI<UIInitPartner>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    void ShowInitEnergy()
    {
        m_curRecycleType = ERecycleType.E_INIT_ENERGY;
        IGameUI<UIInitEnergy>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    void ShowRecycleZhenFa()
    {
        m_curRecycleType = ERecycleType.E_RECYCLE_ZHENFA;
        IGameUI<UIRecycleZhenFa>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_FU_WEN);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    void ShowInitQiLing()
    {
        m_curRecycleType = ERecycleType.E_RECYCLE_QILING;
        IGameUI<UIQilingInit>.Instance();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_QILING_JINGHUA);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f, 0f, false);
    }

    internal void ShowRecycle(ERecycleType type, bool bAdjustSlider = true)
    {
        // Clearing first keeps only one sub-page open at a time.
        ClearAllPage();
        m_curRecycleType = type;

        // Only the partner and equipment pages have a shop; every button state gets the same skin.
        if (type == ERecycleType.E_RECYCLE_PARTNER)
        {
            ShowRecyclePartner();
            m_btnShop.SetVisible(true);
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_NORMAL] = UIManager.GetRenderConfig("new_hs_gysd");
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_PRESSED] = UIManager.GetRenderConfig("new_hs_gysd");
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_GRAY] = UIManager.GetRenderConfig("new_hs_gysd");
        }
        else if (type == ERecycleType.E_RECYCLE_EQUIP)
        {
            ShowRecycleEquip();
            m_btnShop.SetVisible(true);
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_NORMAL] = UIManager.GetRenderConfig("new_hs_suiluansd");
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_PRESSED] = UIManager.GetRenderConfig("new_hs_suiluansd");
            m_btnShop.m_pRender[UIButton.ButtonState.BUTTON_STATE_GRAY] = UIManager.GetRenderConfig("new_hs_suiluansd");
        }
        else if (type == ERecycleType.E_INIT_PARTNER)
        {
            ShowInitPartner();
            m_btnShop.SetVisible(false);
        }
        else if (type == ERecycleType.E_INIT_ENERGY)
        {
            ShowInitEnergy();
            m_btnShop.SetVisible(false);
        }
        else if (type == ERecycleType.E_RECYCLE_ZHENFA)
        {
            ShowRecycleZhenFa();
            m_btnShop.SetVisible(false);
        }
        else if (type == ERecycleType.E_RECYCLE_QILING)
        {
            ShowInitQiLing();
            m_btnShop.SetVisible(false);
        }

        float allElementHeight = 0;
        bool bGetPos = false;
        bool bAdjust = false;
        for (int i = 0; i < m_listType.m_ListElement.Count; ++i)
        {
            UIList.Element element = m_listType.m_ListElement[i];
            ERecycleType e_type = (ERecycleType)element.m_UserData;
            UIButton btn_type = (UIButton)element.m_Collection.GetObject("btn_type", UIObject.UIObjectType.Button);

            if (btn_type != null)
            {
                if (m_curRecycleType == e_type)
                    btn_type.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);
                else
                    btn_type.SetState(UIButton.ButtonState.BUTTON_STATE_NORMAL);
            }

            // Adds up the heights of the tabs before the current one, which gives the scroll
            // offset that brings it to the top.
            if (!bGetPos)
            {
                bGetPos = m_curRecycleType == e_type;
                if (!bGetPos)
                    allElementHeight += element.m_fSize;
                else
                {
                    // Flags a scroll when the current tab lies outside the view: for a 300 list
                    // and 50 tab, an offset below 0 or above 295.
                    if (element.m_fOffset < 0 || element.m_fOffset > m_listType.m_fListSize - element.m_fSize * 0.1f)
                        bAdjust = true;
                }
            }
            // Up/down arrows are hidden at the ends of the list; if the type has no tab, the
            // arrows and scroll are left unchanged.
            if (e_type == m_curRecycleType)
            {
                m_uiPanel.SetObjectVisible("btn_up", i != 0);
                m_uiPanel.SetObjectVisible("btn_down", i != m_listType.m_ListElement.Count - 1);
            }
        }

        if (bAdjust)
        {
            // Clamps to the largest scroll; with 400 of tabs in a 300 view, the offset is capped
            // at 100.
            allElementHeight = Mathf.Min(m_listType.m_fElementSize - m_listType.m_fListSize, allElementHeight);
            m_listType.m_Scroll.SetSlider(allElementHeight, 0f, false);
        }
    }
    void ClearAllPage()
    {
        IGameUI<UIRecycleEquip>.Close(false);
        IGameUI<UIRecyclePartner>.Close(false);
        IGameUI<UIInitPartner>.Close(false);
        IGameUI<UIInitEnergy>.Close(false);
        IGameUI<UIRecycleZhenFa>.Close(false);
        IGameUI<UIQilingInit>.Close(false);
    }

    void OnGetRecycleResult(GaldevioPacket p)
    {
        SC_Recycle msg = new SC_Recycle(p);
        // The results window's close callback applies the confirmation on the active page.
        IGameUI<UIRecycleItems>.Instance().ShowResult(msg.recyclelist, msg.recycletype, msg.guidlist);
        IGameUI<UIRecycleItems>.Instance(false).m_pCloseCallback = MakeSureRecycle;
    }

    void MakeSureRecycle()
    {
        // Only the equipment and partner pages confirm, and only while their page instance exists.
        if (m_curRecycleType == ERecycleType.E_RECYCLE_EQUIP && IGameUI<UIRecycleEquip>.Instance(false) != null)
            IGameUI<UIRecycleEquip>.Instance(false).MakeSureRecycle();
        else if (m_curRecycleType == ERecycleType.E_RECYCLE_PARTNER && IGameUI<UIRecyclePartner>.Instance(false) != null)
            IGameUI<UIRecyclePartner>.Instance(false).MakeSureRecycle();
    }

    void NeedDiamondCallBack(int btnIdnex)
    {
        // Only button index 0 requests the payment item list; other buttons do nothing.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }

}
