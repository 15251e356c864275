/*
 * Shows a dialog for using an owned item, picked either by EItemBuyType (showPanelInfo) or as a
 * bag item (showBagUsePanelInfo), with plus and minus buttons to choose a quantity. Both entry
 * points read the owned count and send the player to the shop when none is owned. They then call
 * useMax to cap the quantity and fill in the title, description, icon and owned count. The use
 * button runs useAvoidWar, which may ask for confirmation, and then useItem, which either sends
 * CS_InventoryUseItem or passes bag items to UIItemSaodang. The server reply in OnUseItemRet only
 * sets a flag; OnUpdate then refreshes the related panel and closes through OnClickClose, which
 * fires the static one-shot back callback.
 */
using UnityEngine;

class UIBuyItem : IGameUI<UIBuyItem>
{

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_itemContentDes = null;
    private UIIcon m_btn_item = null;
    private UIButton m_btn_use = null;
    private UIText m_use_label = null;
    private UIButton m_btn_cancel = null;
    private UIText m_cancel_label = null;

    //拥有数量
    private UIText m_haveTimes = null;
    /// <summary>
    /// Owned count of the shown item, refreshed by each entry point; zero means the panel closes
    /// and the shop opens instead.
    /// </summary>
    private uint m_have_num = 0;

    /// <summary>
    /// Config of the item on display; useItem and useMax read its id, so an entry point must set it
    /// before the use button can work.
    /// </summary>
    private ItemCommodity.Config m_itemData = null;

    /// <summary>
    /// Picks the use path: EItemBuyType_BAGUSE sends the item's own id, any other value is sent as
    /// the item id itself.
    /// </summary>
    private EItemBuyType m_buyType;

    private string m_item_content_des = "";

    private UIText m_title_name = null;


    /// <summary>
    /// Set by OnUseItemRet when the server accepts a use, and cleared by the next OnUpdate, which
    /// does the refresh and close.
    /// </summary>
    private bool m_useSuccess = false;

    private UIButton m_btn_add_one = null;
    private UIButton m_btn_add_ten = null;
    private UIButton m_btn_cut_one = null;
    private UIButton m_btn_cut_ten = null;
    /// <summary>
    /// Quantity picked by the player; cutNumber keeps it at 1 or more, and addNumber keeps it at
    /// m_totle_Num or below when that total is not negative.
    /// </summary>
    private int m_buy_Num = 1;
    /// <summary>
    /// Highest quantity allowed, from useMax and, for gift bags, from free slots; a negative value
    /// lifts the cap in addNumber.
    /// </summary>
    private int m_totle_Num = 1;
    private UIText m_txt_num = null;

    internal delegate void BACKTOLASTUI();
    /// <summary>
    /// One-shot callback fired by OnClickClose and then cleared, so a closed dialog can hand
    /// control back to the panel that opened it.
    /// </summary>
    internal static BACKTOLASTUI m_BackToLastUI = null;

    protected override void OnCreate()
    {
        // If the panel cannot be built, the method returns early, so no control fields are set and
        // no button gets a handler.
        m_uiPanel = UIManager.CreatePanel("ui/uibuyitem.xml");

        if (m_uiPanel == null)
        {
            Debug.Log("ui/uibuyitem.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_itemContentDes = (UIText)m_uiPanel.GetObject("itemContent", UIObject.UIObjectType.Text);
        m_btn_item = (UIIcon)m_uiPanel.GetObject("itemImage", UIObject.UIObjectType.Icon);
        m_haveTimes = (UIText)m_uiPanel.GetObject("yongyoushu", UIObject.UIObjectType.Text);
        m_btn_use = (UIButton)m_uiPanel.GetObject("use", UIObject.UIObjectType.Button);
        m_use_label = (UIText)m_uiPanel.GetObject("useLabel", UIObject.UIObjectType.Text);

        m_title_name = (UIText)m_uiPanel.GetObject("txt_mianzhan_baiyin", UIObject.UIObjectType.Text);

        m_btn_cancel = (UIButton)m_uiPanel.GetObject("cancel", UIObject.UIObjectType.Button);
        m_cancel_label = (UIText)m_uiPanel.GetObject("cancelLabel", UIObject.UIObjectType.Text);

        m_txt_num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);

        // Button handlers and labels are wired only after this check passes; on failure the dialog
        // stays without callbacks.
        if (m_closeUi == null || m_itemContentDes == null || m_btn_item == null || m_haveTimes == null || m_btn_use == null || m_use_label == null
            || m_title_name == null)
        {
            Debug.Log("ui/uibuyitem.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_btn_use.m_pCallBack = useAvoidWar;
        m_btn_cancel.m_pCallBack = OnClickClose;
        m_use_label.SetText(StringManager.GetString("ITEM_USE"));
        m_cancel_label.SetText(StringManager.GetString("CANCEL"));

        m_btn_add_one = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_btn_add_ten = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);
        m_btn_cut_one = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        m_btn_cut_ten = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);

        // The plus and minus buttons share addNumber and cutNumber, with step sizes of 1 and 10.
        m_btn_add_one.m_pCallBack = delegate() { addNumber(1); };
        m_btn_add_ten.m_pCallBack = delegate() { addNumber(10); };
        m_btn_cut_one.m_pCallBack = delegate() { cutNumber(1); };
        m_btn_cut_ten.m_pCallBack = delegate() { cutNumber(10); };
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // The network reply only sets the flag, and the refresh and close happen here on the next
        // update tick.
        if (m_useSuccess)
        {
            m_useSuccess = false;
            refreshUi();
            OnClickClose();
        }
    }

    /// <summary>
    /// Opens the item info layer and gives it a back callback that reopens this dialog with the
    /// same type, then closes this one.
    /// </summary>
    private void showItmeInfo()
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(m_buyType);
        UIItemInfo.m_BackToLastUI = delegate()
        {
            IGameUI<UIBuyItem>.Instance().showPanelInfo(m_buyType);
            UIBuyItem.BACKTOLASTUI backToLastUI = m_BackToLastUI;
            m_BackToLastUI = backToLastUI;
        };

        Close();
    }

    /// <summary>
    /// Fires the stored back callback before closing and clears it, so a later close does not run
    /// it again.
    /// </summary>
    private void OnClickClose()
    {
        if (m_BackToLastUI != null)
        {
            m_BackToLastUI();
            m_BackToLastUI = null;
        }
        Close();
    }

    /// <summary>
    /// The use button handler; it needs a loaded item, at least one owned and a quantity above
    /// zero, otherwise it shows the shortage tip.
    /// </summary>
    private void useAvoidWar() 
    {
        if (m_itemData != null && m_have_num > 0 && m_buy_Num > 0)
        {
            // Avoid-war items first check whether a protection period from the mz data is still
            // running.
            if (m_buyType == EItemBuyType.EItemBuyType_AVOIDWAR_SMALL || m_buyType == EItemBuyType.EItemBuyType_AVOIDWAR_BIG)
            {
                int time = 0;
                OneComData data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mz);
                if (data != null)
                {
                    uint mzTime = data.dnumber;
                    if (mzTime != 0)
                    {
                        // A stamp already in the past gives a negative difference, which is
                        // clamped to 0 below; a zero stamp counts as no active period.
                        time = (int)(mzTime - RoleInfo.getServerTimeNow());
                    }
                    if (time < 0)
                    {
                        time = 0;
                    }
                }
                else
                {
                    time = 0;
                }

                // With time left, the player confirms through a message box that shows the
                // remaining time, and CallBackUse runs only on the first (OK) button.
                if (time > 0)
                {
                    string mess = string.Format(StringManager.GetString("BAG_AVOIDE_USE"), GameCommon.GetTimeStringByNum(time));
                    string[] messList = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(mess, messList, CallBackUse);
                }
                else
                {
                    useItem();
                }                
            }
            else
            {
                useItem();
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("ITEM_BUZU"), 2, false);
        }
    }

    /// <summary>
    /// Button index 0 is OK in the box built by useAvoidWar; any other index drops the use.
    /// </summary>
    private void CallBackUse(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            if (m_itemData != null)
            {
                useItem();
            }
        }
    }

    private void useItem()
    {
        // Bag items with a quantity of 1 or less, or one of the listed ids, are sent directly;
        // larger quantities of other items go to UIItemSaodang with the chosen count.
        if (m_buyType == EItemBuyType.EItemBuyType_BAGUSE)
        {
            if (m_buy_Num <= 1 || m_itemData.m_uID == 40002 || m_itemData.m_uID == 40003 || m_itemData.m_uID == 40015 || m_itemData.m_uID == 40016 || m_itemData.m_uID == 40013)
            {
                CS_InventoryUseItem msg = new CS_InventoryUseItem();
                msg.defineid = m_itemData.m_uID;
                msg.selectpos = 0;
                msg.usenum = (uint)m_buy_Num;

                Network.Send(msg);
            }
            else
            {
                IGameUI<UIItemSaodang>.Instance().UseCountSet(m_itemData.m_uID, m_buy_Num);
            }
            // The bag path closes at once without waiting for the server reply.
            Close();
        }
        else
        {
            CS_InventoryUseItem msg = new CS_InventoryUseItem();
            // For commodity types the enum value doubles as the item define id.
            msg.defineid = (uint)m_buyType;
            msg.selectpos = 0;
            msg.usenum = (uint)m_buy_Num;

            Network.Send(msg);
        }
    }



    /// <summary>
    /// Shows the not-open tip when the first button is pressed.
    /// </summary>
    private void MessageBoxCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("BATTLEDAILY_NOTOPEN"), 2, false);
        }
    }

    /// <summary>
    /// Entry point for commodity items chosen by EItemBuyType; it sets m_have_num, m_itemData and
    /// m_buyType before useMax reads them.
    /// </summary>
    internal void showPanelInfo(EItemBuyType type)
    {
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity((uint)type);
        if (item != null)
        {
            m_have_num = item.m_uCount;
        }
        else 
        {
            m_have_num = 0;
        }

        // With none owned, the dialog closes and the shop's quantity selector opens for the same
        // id, if the shop lists it.
        if (m_have_num < 1)
        {
            UIBuyItem.Close();

            StoreItem it = ShopManager.GetGoodsInfo((uint)type);
            if (it != null) 
            {
                IGameUI<UIShopSelectNum>.Instance().OpenSelectNumNocallBack(it, ShopManager.m_StorePriceOff, 1);
            }
            return;
        }

        m_itemData = ItemCommodity.GetCommodity((uint)type);

        if (m_itemData == null) 
        {
            return;
        }

        m_buyType = type;

        useMax();

        // A zero total means the item is owned but none can be used now, for example when the
        // refill cap leaves no room, so a charge box shows the limit tip instead.
        if (m_totle_Num == 0)
        {
            UIBuyItem.Close();
            PayManager.ShowChargeBox(StringManager.GetString("USE_LIMIT_TIPS"));
            return;
        }

        string strItemName = "";
        // Every type takes the default branch, which prefixes the name with its quality colour.
        switch (type)
        {
            default:
                strItemName = GameCommon.GetQualityColor(m_itemData.m_uQuality) + m_itemData.m_strName;
                break;
        }


        m_title_name.SetText(strItemName);

        m_item_content_des = m_itemData.m_strDesc;
        m_itemContentDes.SetText(m_item_content_des);
        m_btn_item.LoadItem(m_itemData, true);
        // The owned count is wrapped in a colour tag, opened by #c plus a hex value and closed by
        // #C, between two localized text parts.
        m_haveTimes.SetText(StringManager.GetString("AVOIDWARBUY_NUMTIPS1") + "#cff9600" + m_have_num + "#C" + StringManager.GetString("AVOIDWARBUY_NUMTIPS2"));
        
        // By this point the owned count is at least 1, so the quantity resets to 1.
        if (m_have_num < 1)
        {
            m_buy_Num = 0;
        }
        else
        {
            m_buy_Num = 1;
		}
        m_txt_num.SetText(m_buy_Num.ToString());

        refreshUi();
    }

    internal void OnUseItemRet(SC_InventoryUseItemRet data) 
    {
        int code = data.errorcode;
        // Only a positive error code counts as failure; zero or below marks success, which is
        // handled on the next OnUpdate.
        if (code > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("SPEND_ENERGY_ERROR"), 2, false);
        }
        else 
        {
            m_useSuccess = true;
        }
    }


    /// <summary>
    /// After a successful use, refreshes the panel that shows the affected value; each target is
    /// touched only when Instance(false) returns one.
    /// </summary>
    private void refreshUi()
    {
        switch (m_buyType)
        {
            case EItemBuyType.EItemBuyType_AVOIDWAR_BIG:
            case EItemBuyType.EItemBuyType_AVOIDWAR_SMALL:
                if (IGameUI<UIEnergy>.Instance(false) != null)
                {
                    IGameUI<UIEnergy>.Instance(false).refreshAvoidWarTime();
				}
				break;
			case EItemBuyType.EItemBuyType_ENERGY:
				if (IGameUI<UIStarOneKeyKaiCai>.Instance(false) != null) 
				{
					IGameUI<UIStarOneKeyKaiCai>.Instance(false).RefreshCast();
				}
				break;
            // Strength refills refresh FubenFight if present, otherwise FubenFightJump with its
            // static config.
            case EItemBuyType.EItemBuyType_TILI:
                if (IGameUI<FubenFight>.Instance(false) != null)
                {
                    IGameUI<FubenFight>.Instance(false).RefreshPage();
                }
                else if (IGameUI<FubenFightJump>.Instance(false) != null)
                {
                    IGameUI<FubenFightJump>.Instance(false).dealPage(FubenFightJump.m_staticConfig);
                }
                break;
            case EItemBuyType.EItemBuyType_JINGGONGYAOJI:
                break;
            case EItemBuyType.EItemBuyType_FANGYUYAOJI:
                break;
        }
    }

    private void addNumber(int addNum)
    {
        // A negative total means no cap, so the step is added unchecked.
        if (m_totle_Num < 0)
        {
            m_buy_Num += addNum;
        }
        else 
        {
            // Below the cap the step is added and then clamped; e.g. total 7, quantity 3, plus 10
            // gives 13, clamped to 7.
            if (m_buy_Num < m_totle_Num)
            {
                m_buy_Num += addNum;
                if (m_totle_Num < m_buy_Num)
                {
                    m_buy_Num = m_totle_Num;
                }
            }
            else
            {
                // At the cap, the limit tip shows only when the cap is below the owned count; at
                // the owned count the press does nothing.
                if (m_buy_Num < m_have_num)
                {
                    TipsManage.ShowTips(StringManager.GetString("BUY_ITEM_LIMIT_TIPS0"), 2, false);
                }
            }
        }

        
        m_txt_num.SetText(m_buy_Num.ToString());
    }

    /// <summary>
    /// Subtracts the step with a floor of 1; e.g. quantity 5 minus 10 gives -5, raised to 1.
    /// </summary>
    private void cutNumber(int addNum)
    {
        m_buy_Num -= addNum;
        if (m_buy_Num < 1)
        {
            m_buy_Num = 1;
        }
        m_txt_num.SetText(m_buy_Num.ToString());
    }

    //道具数量
    private void useMax() 
    {
        // Config id 1 is read for strength refills and id 3 for energy refills. Bag items 40003
        // and 40002 map onto those same ids. Any other type leaves 0.
        uint type = 0;
        if (m_buyType == EItemBuyType.EItemBuyType_TILI)
        {
            type = 1;
        }
        else if (m_buyType == EItemBuyType.EItemBuyType_ENERGY)
        {
            type = 3;
        }
        else if (m_buyType == EItemBuyType.EItemBuyType_BAGUSE)
        {
            if (m_itemData.m_uID == 40003)
            {
                type = 1;
            }
            else if (m_itemData.m_uID == 40002)
            {
                type = 3;
            }
        }

        PartnerAutoInc.AutoIncConfig config = PartnerAutoInc.GetPartnerAutoIncByID(type);

        if (config != null)
        {
            int useNum = 0;
            if (m_buyType == EItemBuyType.EItemBuyType_TILI)
            {
                // Strength needed per use is 25; e.g. cap 150 and strength 100 gives (150-100)/25
                // = 2 uses. The uint subtraction is done before the cast, so a value already above
                // the cap wraps to a large number, and the cast then yields a negative count,
                // which is raised to 0 below.
                useNum = (int)(config.m_uOverLimit - RoleInfo.m_uStrength) / 25;
            }
            else if (m_buyType == EItemBuyType.EItemBuyType_ENERGY)
            {
                // Energy needed per use is 10, and integer division drops the remainder; e.g. cap
                // 100 and energy 75 give 25 / 10 = 2 uses.
                useNum = (int)(config.m_uOverLimit - RoleInfo.m_uEnergy) / 10;
            }
            else if (m_buyType == EItemBuyType.EItemBuyType_BAGUSE)
            {
                if (m_itemData.m_uID == 40003)
                {
                    useNum = (int)(config.m_uOverLimit - RoleInfo.m_uStrength) / 25;
                }
                else if (m_itemData.m_uID == 40002)
                {
                    useNum = (int)(config.m_uOverLimit - RoleInfo.m_uEnergy) / 10;
                }
            }

            // The allowed total is the smaller of the refill-based count, never below 0, and the
            // owned count.
            if (useNum < 0)
            {
                useNum = 0;
            }
            if (useNum < m_have_num)
            {
                m_totle_Num = useNum;
            }
            else
            {
                m_totle_Num = (int)m_have_num;
            }
        }
        else 
        {
            // With no config found, only the owned count limits the quantity.
            m_totle_Num = (int)m_have_num;
        }
    }

    /// <summary>
    /// Entry point for a bag item; type is used only to find a shop entry when none is owned, and
    /// the dialog always runs as EItemBuyType_BAGUSE.
    /// </summary>
    internal void showBagUsePanelInfo(RoleItem.CommodityItem item, EItemBuyType type = EItemBuyType.EItemBuyType_0)
    {
        if (item != null)
        {
            m_have_num = item.m_uCount;
        }
        else
        {
            m_have_num = 0;
        }

        int costNum = 0;
        if (m_have_num < 1)
        {
            // With none owned, the shop opens only if a type other than EItemBuyType_0 was passed.
            UIBuyItem.Close();

            if (type != EItemBuyType.EItemBuyType_0)
            {
                StoreItem it = ShopManager.GetGoodsInfo((uint)type);
                if (it != null)
                {
                    IGameUI<UIShopSelectNum>.Instance().OpenSelectNumNocallBack(it, ShopManager.m_StorePriceOff, 2);
                }
            }
            return;
        }

        // The item is surely non-null here, because m_have_num is 0 when it is null and that case
        // returned above.
        m_itemData = item.m_Config;

        if (m_itemData == null)
        {
            return;
        }

        m_buyType = EItemBuyType.EItemBuyType_BAGUSE;

        useMax();

        // Gift bags that need free slots of one kind can lower the total to the number of bags
        // that fit in those free slots.
        GiftBagInfo giftbagInfo = GiftBagManage.getGiftBagInfoByDefineid(item.m_Config.m_uID);
        if (giftbagInfo != null) 
        {
            if (giftbagInfo.m_needEnergeGeZi != 0)
            {
                // Free slots are the VIP capacity minus the current count; free slots equal to or
                // below the slots one bag needs block its use.
                costNum = (int)RoleInfo.m_Vip.m_uEcapacity - RoleItem.m_ListFabaoItem.Count;
                if (costNum <= giftbagInfo.m_needEnergeGeZi)
                {
                    costNum = 0;
                    UIBuyItem.Close();
                    string[] buttonLabels = { StringManager.GetString("GAIZAO_BAG"), StringManager.GetString("SELL") };
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), buttonLabels, CostEnergyCallBack, "", true);
                    return;
                }
                else 
                {
                    // The slot count replaces the useMax total when it is below the owned count;
                    // e.g. 12 free slots and 5 per bag give 2, used when 4 are owned.
                    m_totle_Num = costNum / (int)giftbagInfo.m_needEnergeGeZi < m_have_num ? costNum / (int)giftbagInfo.m_needEnergeGeZi : m_totle_Num;
                }
            }
            else if (giftbagInfo.m_needHuoBanGeZi != 0)
            {
                costNum = (int)RoleInfo.m_Vip.m_uCapacity - RolePartner.m_ListPartners.Count;
                if (costNum <= giftbagInfo.m_needHuoBanGeZi)
                {
                    costNum = 0;
                    UIBuyItem.Close();
                    string[] buttonLabels = { StringManager.GetString("FENJIE"), StringManager.GetString("SELL") };
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("PARTNER_CAPACITY_ENOUGH"), buttonLabels, CostPartnerCallBack, "", true);
                    return;
                }
                else
                {
                    m_totle_Num = costNum / (int)giftbagInfo.m_needHuoBanGeZi < m_have_num ? costNum / (int)giftbagInfo.m_needHuoBanGeZi : m_totle_Num;
                }
            }
            else if (giftbagInfo.m_needJiJaGeZi != 0)
            {
                // Equipment capacity is a fixed 80 slots rather than a VIP value.
                costNum = 80 - RoleItem.m_ListEquipItem.Count;
                if (costNum <= giftbagInfo.m_needJiJaGeZi)
                {
                    costNum = 0;
                    UIBuyItem.Close();
                    string[] buttonLabels = { StringManager.GetString("SELL"), StringManager.GetString("CANCEL") };
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("EQUIP_CAPACITY_ENOUGH"), buttonLabels, CostEquipCallBack, "", true);
                    return;
                }
                else
                {
                    m_totle_Num = costNum / (int)giftbagInfo.m_needJiJaGeZi < m_have_num ? costNum / (int)giftbagInfo.m_needJiJaGeZi : m_totle_Num;
                }
            }
        }

        string strItemName = "";
        strItemName = GameCommon.GetQualityColor(m_itemData.m_uQuality) + m_itemData.m_strName;

        m_title_name.SetText(strItemName);

        m_item_content_des = m_itemData.m_strDesc;
        m_itemContentDes.SetText(m_item_content_des);
        m_btn_item.LoadItem(m_itemData, true);
        m_haveTimes.SetText(StringManager.GetString("AVOIDWARBUY_NUMTIPS1") + "#cff9600" + m_have_num + "#C" + StringManager.GetString("AVOIDWARBUY_NUMTIPS2"));

        if (m_have_num < 1)
        {
            m_buy_Num = 0;
        }
        else
        {
            m_buy_Num = 1;
        }
        m_txt_num.SetText(m_buy_Num.ToString());

        refreshUi();
    }

    /// <summary>
    /// Button 0 opens partner recycling and button 1 the partner sell panel, each after
    /// skipExcludeMain.
    /// </summary>
    private void CostPartnerCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
            IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
            IGameUI<UIPartnerSell>.Instance();
        }
    }

    /// <summary>
    /// Button 0 opens ItemFabaoQianghua with an empty item, and button 1 switches the bag to the
    /// Fabao tab.
    /// </summary>
    private void CostEnergyCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
        }
        else if (btnIdnex == 1)
        {
            IGameUI<BagMain>.Instance().switchBagType(Item.ItemType.Fabao);
        }
    }
    /// <summary>
    /// Button 0 (sell) switches the bag to the Equip tab; the cancel button does nothing.
    /// </summary>
    private void CostEquipCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {        
            IGameUI<BagMain>.Instance().switchBagType(Item.ItemType.Equip);
        }
    }


    
}
