/*
 * Runs a quantity picker dialog for buying one shop entry. OpenSelectNum and
 * OpenSelectNumNocallBack load price, currency, limit and skip-mode fields from a store item or an
 * exchange goods item, then draw the panel through ShowInfo2 or ShowInfo1. The ±1 and ±10 buttons
 * go through OnClickChange, which clamps the quantity, redraws the cost texts and stores an
 * affordability bool in each cost text's m_UserData. OK reads those flags through
 * CheckMoneyEnough, then either sends CS_StoreBuyGoods or hands the goods ID and quantity to the
 * caller's delegate. OnCreate must run before any Open method, because those methods use the
 * controls it looks up.
 */
using System;
internal class UIShopSelectNum : IGameUI<UIShopSelectNum>
{
    protected override void OnCreate()
    {
        // Every control below is found by name inside this panel, so the names must match the
        // layout file.
        m_uiPanel = UIManager.CreatePanel("ui/uishopselectnum.xml");
        var btn = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btn != null) {
            btn.m_pCallBack = OnClickClose;
        }
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);
        m_iconItem = m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtCount = m_uiPanel.GetObject("txt_count", UIObject.UIObjectType.Text) as UIText;
        m_txtDesc = m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;
        m_txtNum = m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text) as UIText;
        m_txtHasNum = m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text) as UIText;
        m_txtLeftTimes = m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text) as UIText;
        m_txtCostMoney1 = m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text) as UIText;
        m_txtCostMoney2 = m_uiPanel.GetObject("txt_cost_money2", UIObject.UIObjectType.Text) as UIText;

        m_txtCostMoney1.SetDefaultColor(0xffffe400);
        m_txtCostMoney2.SetDefaultColor(0xffffe400);

        m_imageMoney1 = m_uiPanel.GetObject("image_money1", UIObject.UIObjectType.Image) as UIImage;
        m_imageMoney2 = m_uiPanel.GetObject("image_money2", UIObject.UIObjectType.Image) as UIImage;
        // The second currency row starts hidden. Only the GoodsItem overload shows it, and only
        // when that entry has a nonzero second price.
        m_imageMoney2.SetVisible(false);
        m_txtCostMoney2.SetVisible(false);

        var btnCutTen = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);
        var btnAddTen = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);
        var btnCutOne = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        var btnAddOne = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);

        // Each step button passes a fixed signed offset, so all four share one clamping routine.
        btnCutTen.m_pCallBack = delegate { OnClickChange(-10); };
        btnAddTen.m_pCallBack = delegate { OnClickChange(10); };
        btnCutOne.m_pCallBack = delegate { OnClickChange(-1); };
        btnAddOne.m_pCallBack = delegate { OnClickChange(1); };
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        // In skip modes 1 and 2, closing also clears UIBuyItem.m_BackToLastUI.
        Close();
        if (m_useSkip == 1 || m_useSkip == 2) {
            UIBuyItem.m_BackToLastUI = null;
        }
    }

    /// <summary>
    /// The new quantity is computed as a signed int so that stepping below zero can be caught. When
    /// it is positive it is capped at m_nTimes, unless m_nTimes is -1. Zero or negative resets it
    /// to 1. For example, 5 with -10 gives -5 and becomes 1, and 3 with +10 under m_nTimes 8 gives
    /// 8. A remaining count of 0 also ends at 1.
    /// </summary>
    void OnClickChange(int offset)
    {
        int num = (int)m_nNum + offset;
        if (num > 0) {
            if (m_nTimes != -1) {
                m_nNum = (uint)(num > m_nTimes ? m_nTimes : num);
            } else {
                m_nNum = (uint)num;
            }
        }
        if (num <= 0 || m_nNum == 0)
            m_nNum = 1;
        uint count = RoleInfo.GetMoneyCount(m_MoneyType1, m_nMoneyID1);
        string strColor = "";
        // m_bShopEquip is true only after OpenSelectNumNocallBack, which selects per-purchase
        // tiered pricing. The GoodsItem overload clears it and uses the flat price branch.
        if (m_bShopEquip) {
            // A price row for purchase 1 decides between the two modes: a row means tiered
            // pricing, no row means the flat path below.
            ShopItemPrice.ItemPrice ShopTimesConfig = ShopItemPrice.GetShopTimesPrice(m_nItemID, 1);
            if (ShopTimesConfig != null) {
                uint tempCostMoney = 0;
                // 限购检测
                GetShopItemTimes(m_nItemID, m_nTotalBuy - (uint)m_nTimes + 1, (uint)m_nTimes, count, ref m_nNum, out tempCostMoney);
                // The discount is applied to the summed cost and truncated by the uint cast. For
                // example, 250 at 0.8 gives 200.
                tempCostMoney = (uint)(tempCostMoney * m_fPriceOff);
                m_txtNum.SetText(m_nNum.ToString());
                strColor = tempCostMoney > count ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                m_txtCostMoney1.SetText(strColor + tempCostMoney.ToString());
                // CheckMoneyEnough unboxes this flag when OK is pressed, so it must be set on
                // every path that redraws the cost.
                m_txtCostMoney1.m_UserData = (tempCostMoney > count) ? false : true;
            } else {
                // This lowers the quantity to what the first currency covers. For example, holding
                // 50 at price 12 with quantity 5 needs 60, so the quantity drops to 50 / 12 = 4.
                if (count < m_nPrice1 * m_nNum) {
                    m_nNum = count / m_nPrice1;
                }
                uint count2 = 0;
                if (m_nPrice2 != 0) {
                    count2 = RoleInfo.GetMoneyCount(m_MoneyType2, m_nMoneyID2);
                    if (count2 < m_nPrice2 * m_nNum)
                        m_nNum = count2 / m_nPrice2;
                }
                // The division can give 0 when even one unit is unaffordable. It is raised to 1,
                // so the cost still shows, in quality colour 6, and its flag is false.
                m_nNum = Math.Max(1u, m_nNum);
                // 999 is the upper bound whatever the funds.
                if (m_nNum > 999)
                    m_nNum = 999;
                m_txtNum.SetText(m_nNum.ToString());
                strColor = m_nPrice1 * m_nNum > count ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                m_txtCostMoney1.SetText(strColor + (m_nPrice1 * m_nNum));
                m_txtCostMoney1.m_UserData = (m_nPrice1 * m_nNum > count) ? false : true;
                if (m_nPrice2 != 0) {
                    strColor = m_nPrice2 * m_nNum > count2 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                    m_txtCostMoney2.SetText(strColor + (m_nPrice2 * m_nNum));
                    m_txtCostMoney2.m_UserData = (m_nPrice2 * m_nNum > count2) ? false : true;
                }
            }
        } else {
            // This is the same flat-price clamp as above, used for exchange goods. The currency
            // checks only lower the quantity, so the m_nTimes cap applied earlier still holds.
            if (count < m_nPrice1 * m_nNum) {
                m_nNum = count / m_nPrice1;
            }
            uint count2 = 0;
            if (m_nPrice2 != 0) {
                count2 = RoleInfo.GetMoneyCount(m_MoneyType2, m_nMoneyID2);
                if (count2 < m_nPrice2 * m_nNum)
                    m_nNum = count2 / m_nPrice2;
            }
            m_nNum = Math.Max(1u, m_nNum);
            if (m_nNum > 999)
                m_nNum = 999;
            m_txtNum.SetText(m_nNum.ToString());
            strColor = m_nPrice1 * m_nNum > count ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
            m_txtCostMoney1.SetText(strColor + (m_nPrice1 * m_nNum));
            m_txtCostMoney1.m_UserData = (m_nPrice1 * m_nNum > count) ? false : true;
            if (m_nPrice2 != 0) {
                strColor = m_nPrice2 * m_nNum > count2 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                m_txtCostMoney2.SetText(strColor + (m_nPrice2 * m_nNum));
                m_txtCostMoney2.m_UserData = (m_nPrice2 * m_nNum > count2) ? false : true;
            }
        }
    }

    void OnClickOK()
    {
        // When guide list 22 is active, pressing OK completes it and starts guide list 0 before
        // any purchase handling.
        if (GuideManager.GetGuideListID() == 22)
        {
            GuideManager.CompleteGuide(22);
            GuideManager.StartGuideList(0);
        }

        // m_nTimes of 0 or less, other than -1, means no purchases remain, so the purchase is
        // refused and a prompt is shown.
        if (m_nTimes < 1 && m_nTimes != -1)
        {
            bool isOk = false;
            for (int i = 0; i < m_EVip_sellType.Length; i++)
            {
                if (m_EVip_sellType[i] == m_nItemID)
                {
                    isOk = true;
                    break;
                }
            }
            if (isOk)
            {
                // At the last index of VIP levels, only the generic limit charge box is shown.
                if (RoleInfo.m_uVipLevel >= VipLevel.m_VipLevel.Length - 1)
                {
                    PayManager.ShowChargeBox(StringManager.GetString("BUY_LIMIT_TIPS_2"));
                }
                else
                {
                    Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)m_nType, m_nItemID);
                    if (item != null)
                    {
                        // When the next VIP level grants more purchases of this item than the
                        // current one, the charge box names that level and its count. Otherwise a
                        // SURE/CANCEL box is shown.
                        uint m_uTiems = VipLevel.getVipTimesById(RoleInfo.m_uVipLevel, item.m_uID);
                        uint m_uNextTiems = VipLevel.getVipTimesById(RoleInfo.m_uVipLevel + 1, item.m_uID);
                        if (m_uTiems < m_uNextTiems)
                        {
                            string sText = string.Format(StringManager.GetString("BUY_LIMIT_TIPS_3"), GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName, RoleInfo.m_uVipLevel + 1, VipLevel.getVipTimesById(RoleInfo.m_uVipLevel + 1, item.m_uID).ToString());
                            PayManager.ShowChargeBox(sText);
                        }
                        else
                        {
                            string[] btnNames = new string[] { StringManager.GetString("SURE"), StringManager.GetString("CANCEL") };
                            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("BUY_LIMIT_TIPS_2")
                                , btnNames, MessageBoxCallBack1, "", false, false, true);
                        }
                    }
                }
            }
            else
            {
                // Items outside m_EVip_sellType get only a tip.
                TipsManage.ShowTips(StringManager.GetString("GUILD_MAXNUM"), 2, false);
            }
        }
        else
        {
            // CheckMoneyEnough has already shown a tip for each lacking currency, so this returns
            // silently.
            if (!CheckMoneyEnough())
            {
                return;
            }

            // In any nonzero skip mode the request goes straight to the network and the dialog
            // stays open. GetStoreBuyResult closes it, but only for modes 1 and 2.
            if (m_useSkip != 0) {
                if (m_nNum > 999)
                    m_nNum = 999;
                Network.Send(new CS_StoreBuyGoods() { id = m_nGoodsID, num = m_nNum });
            } else {
                // In mode 0 the caller's delegate receives the goods ID and quantity, and the
                // dialog closes whether or not a delegate is set.
                if (m_nNum > 0 && m_CallBack != null) {
                    m_CallBack(m_nGoodsID, m_nNum);
                }
                Close();
                if (m_useSkip == 1 || m_useSkip == 2) {
                    UIBuyItem.m_BackToLastUI = null;
                }
            }
        }
    }

    void MessageBoxCallBack1(int btnIdnex)
    {
        if(btnIdnex == 0)
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// Receives the goods ID and the quantity chosen.
    /// </summary>
    internal delegate void SelectNumDelegate(uint id, uint selNum);

    internal void OpenSelectNum(StoreItem item, float fPriceOff,SelectNumDelegate callback)
    {        
        // The callback must be set before the call below, because that method leaves m_CallBack
        // untouched and runs with skip mode 0, so OK takes the delegate path.
        m_CallBack = callback;
        OpenSelectNumNocallBack(item, fPriceOff);
    }

    internal void OpenSelectNum(ShopConfig.GoodsItem item, SelectNumDelegate callback)
    {
        // If the exchange UI instance is null, the method returns before changing any field, and
        // the panel keeps its earlier content.
        UIShopExchange uiShopExchange = IGameUI<UIShopExchange>.Instance(false);
        if (uiShopExchange == null)
        {
            return;
        }        
        m_bShopEquip = false;
        m_useSkip = 0;
        m_nType = item.m_nType;
        m_nGoodsID = item.m_nID;
        m_nItemID = item.m_nItemID;
        m_nPrice1 = item.m_nMoneyNum1;
        m_nPrice2 = item.m_nMoneyNum2;        
        m_nMoneyID1 = item.m_nMoneyID1;
        m_nMoneyID2 = item.m_nMoneyID2;
        m_MoneyType1 = (RewardManager.ERewardType)item.m_nMoneyType1;
        m_MoneyType2 = (RewardManager.ERewardType)item.m_nMoneyType2;
        
        // The remaining purchase count comes from the exchange UI for this goods ID; -1 there
        // means no limit.
        m_nTimes = uiShopExchange.GetLeftNum(item.m_nID);
        m_nTotalBuy = item.m_nMaxBuy;
        m_nCount = item.m_nNum;
        m_CallBack = callback;

        Item.Config iConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nMoneyType1, item.m_nMoneyID1);
        // The first currency icon always loads. The second row is revealed only for a nonzero
        // second price.
        m_imageMoney1.Load(Item.GetMoneyIcon(iConfig), false);
        if (m_nPrice2 != 0)
        {
            iConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nMoneyType2, item.m_nMoneyID2);
            m_imageMoney2.SetVisible(true);
            m_txtCostMoney2.SetVisible(true);
            m_imageMoney2.Load(Item.GetMoneyIcon(iConfig), false);
        }
        ShowInfo1();
    }

    void ShowInfo1()
    {
        // Any earlier quantity carries over and is capped at the remaining count, with a floor of
        // 1. For example, 5 with 3 left becomes 3, and 5 with 0 left becomes 1.
        if (m_nTimes != -1 && m_nNum > m_nTimes)
            m_nNum = (uint)Math.Max(1, m_nTimes);
        // The item is looked up by reward type. If the lookup fails, nothing is redrawn and the
        // cost flags keep their earlier values.
        Item.Config iConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)m_nType, m_nItemID);
        if (null != iConfig)
        {
            m_iconItem.Load(iConfig.m_strIcon, iConfig.m_uQuality, iConfig.m_Type);
            m_txtName.SetText(GameCommon.GetQualityColor(iConfig.m_strName, iConfig.m_uQuality));
            m_txtCount.SetText("x" + GameCommon.changeWan(m_nCount));
            m_txtDesc.SetText(iConfig.m_strDesc);
            m_txtNum.SetText(m_nNum.ToString());
            // The remaining count is always formatted into the text, but the text is visible only
            // when a limit exists.
            m_txtLeftTimes.SetText(string.Format(StringManager.GetString("SHOP_LEFT_BUY"), "#cffe400" + m_nTimes + "#C"));
            m_txtLeftTimes.SetVisible(m_nTimes != -1);
            uint count = RoleInfo.GetMoneyCount(m_MoneyType1, m_nMoneyID1);
            uint count2 = RoleInfo.GetMoneyCount(m_MoneyType2, m_nMoneyID2);
            string strColor = m_nPrice1 * m_nNum > count ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
            // The flag is set here, so OK works even if no step button was pressed.
            m_txtCostMoney1.m_UserData = (m_nPrice1 * m_nNum > count) ? false : true;
            m_txtCostMoney1.SetText(strColor + (m_nPrice1 * m_nNum));
            if (m_nPrice2 != 0)
            {
                strColor = m_nPrice2 * m_nNum > count2 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                m_txtCostMoney2.SetText(strColor + (m_nPrice2 * m_nNum));
                m_txtCostMoney2.m_UserData = (m_nPrice2 * m_nNum > count2) ? false : true;
            }
            string hasCount = "0";
            // The owned count depends on reward type: 1 partners, 2 equipment, 3 fabao, 4
            // commodities. Three listed IDs under type 4, and types 51 and 52, show the role's
            // m_uDiamond or m_uMoney instead. Any other type shows "0".
            if (m_nType == 4 && m_nItemID != 40064 && m_nItemID != 50001 && m_nItemID != 50002)
            {
                hasCount = RoleItem.GetPlayerCommodityCount(m_nItemID).ToString();
            }
            else if (m_nType == 1)
            {
                hasCount = RolePartner.BagGetPartnerCount(m_nItemID).ToString();
            }
            else if (m_nType == 2)
            {
                hasCount = RoleItem.GetPlayerEquipCount(m_nItemID).ToString();
            }
            else if (m_nType == 3)
            {
                hasCount = RoleItem.GetPlayerFabaoCount(m_nItemID).ToString();
            }
            else if (m_nType == 51 || (m_nType == 4 && m_nItemID == 50002))
            {
                hasCount = GameCommon.changeWan(RoleInfo.m_uDiamond);
            }
            else if (m_nType == 52 || (m_nType == 4 && (m_nItemID == 50001 || m_nItemID == 40064)))
            {
                hasCount = GameCommon.changeWan(RoleInfo.m_uMoney);
            }
            m_txtHasNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + hasCount);
        }
    }

    void ShowInfo2()
    {
        // ShowInfo2 does the same drawing as ShowInfo1, but looks the item up by ID alone and
        // picks the owned count by the item's own type.
        if (m_nTimes != -1 && m_nNum > m_nTimes)
            m_nNum = (uint)Math.Max(1, m_nTimes);
        Item.Config iConfig = Item.GetItem(m_nItemID);
        if (null != iConfig)
        {
            m_iconItem.Load(iConfig.m_strIcon, iConfig.m_uQuality, iConfig.m_Type);
            m_txtName.SetText(GameCommon.GetQualityColor(iConfig.m_strName, iConfig.m_uQuality));
            m_txtCount.SetText("x" + GameCommon.changeWan(m_nCount));
            m_txtDesc.SetText(iConfig.m_strDesc);
            m_txtNum.SetText(m_nNum.ToString());
            m_txtLeftTimes.SetText(string.Format(StringManager.GetString("SHOP_LEFT_BUY"), "#cffe400" + m_nTimes + "#C"));
            m_txtLeftTimes.SetVisible(m_nTimes != -1);
            uint count = RoleInfo.GetMoneyCount(m_MoneyType1, m_nMoneyID1);
            uint count2 = RoleInfo.GetMoneyCount(m_MoneyType2, m_nMoneyID2);
            string strColor = m_nPrice1 * m_nNum > count ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
            m_txtCostMoney1.m_UserData = (m_nPrice1 * m_nNum > count) ? false : true;
            m_txtCostMoney1.SetText(strColor + (m_nPrice1 * m_nNum));
            if (m_nPrice2 != 0)
            {
                strColor = m_nPrice2 * m_nNum > count2 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
                m_txtCostMoney2.SetText(strColor + (m_nPrice2 * m_nNum));
                m_txtCostMoney2.m_UserData = (m_nPrice2 * m_nNum > count2) ? false : true;
            }
            string hasCount = "0";
            if (iConfig.m_Type == Item.ItemType.Commodity)
            {
                hasCount = RoleItem.GetPlayerCommodityCount(m_nItemID).ToString();
            }
            else if (iConfig.m_Type == Item.ItemType.Partner)
            {
                hasCount = RolePartner.BagGetPartnerCount(m_nItemID).ToString();
            }
            else if (iConfig.m_Type == Item.ItemType.Equip)
            {
                hasCount = RoleItem.GetPlayerEquipCount(m_nItemID).ToString();
            }
            else if (iConfig.m_Type == Item.ItemType.Fabao)
            {
                hasCount = RoleItem.GetPlayerFabaoCount(m_nItemID).ToString();
            }
            else if (iConfig.m_Type == Item.ItemType.AutoUse && m_nItemID == 50002)
            {
                hasCount = GameCommon.changeWan(RoleInfo.m_uDiamond);
            }
            else if (iConfig.m_Type == Item.ItemType.AutoUse && (m_nItemID == 50001 || m_nItemID == 40064 || m_nItemID == 40065))
            {
                hasCount = GameCommon.changeWan(RoleInfo.m_uMoney);
            }
            m_txtHasNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + hasCount);
        }
    }

    void MessageBoxCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            // Button index 0 asks PayManager for its item list; any other index does nothing.
            PayManager.RequestItemList();
        }
        else
        {

        }
    }

    /// <summary>
    /// 获取可购买物品的
    /// </summary>
    void GetShopItemTimes(uint uItemID, uint uStartTimes, uint uMaxBuy, uint uMoney, ref uint uCanBuyNum, out uint uCostMoney)
    {
        // Walks m_ShopGoods in table order for this item, skipping rows below uStartTimes and
        // adding one row's price per unit. It stops when uMaxBuy or the requested quantity is
        // reached, noting the next row's price. If the running cost passes uMoney, that row is
        // backed out and uCanBuyNum becomes the units already paid for. For example, with prices
        // 10, 20, 30, money 25 and 3 wanted, it returns 1 unit costing 10.
        uint iCanBuyAmount = 0;
        uCostMoney = 0;
        uint uShopTergetPrice = 0;
        foreach (ShopItemPrice.ItemPrice goods in ShopItemPrice.m_ShopGoods)
        {
            if (goods.m_nItemID != uItemID)
                continue;

            if (goods.m_nTimes < uStartTimes)
                continue;

            if (iCanBuyAmount >= uMaxBuy || uCanBuyNum <= iCanBuyAmount)
            {
                uShopTergetPrice = goods.m_nPrice;
                break;
            }

            uCostMoney += goods.m_nPrice;
            iCanBuyAmount++;

            if (uMoney < uCostMoney)
            {
                uCostMoney -= goods.m_nPrice;
                uCanBuyNum = iCanBuyAmount - 1;
                uShopTergetPrice = goods.m_nPrice;
                break;
            }
        }

        // A result of 0 units is raised to 1, matching the dialog's minimum of one unit.
        if (uCanBuyNum == 0)
        {
            uCanBuyNum = 1;
        }

        // When not even one unit is affordable, the cost shown is the blocking row's price. For
        // example, money 5 against a first price of 10 shows 10, and the flag becomes false.
        if (uCostMoney == 0)
        {
            uCostMoney = uShopTergetPrice;
        }
    }

    internal void OpenSelectNumNocallBack(StoreItem item, float fPriceOff, uint useSkip = 0)
    {
        // Store items always use tiered pricing, reward type 4 and the unbind currency, with no
        // second price. The second currency row is hidden again in case an earlier GoodsItem
        // opening showed it.
        m_bShopEquip = true;
        m_fPriceOff = fPriceOff;
        m_nType = 4;
        m_nGoodsID = item.id;
        m_nItemID = item.defineid;        
        m_MoneyType1 = RewardManager.ERewardType.unbind;
        m_nPrice1 = (uint)item.price;
        m_nPrice2 = 0;
        m_imageMoney2.SetVisible(false);
        m_txtCostMoney2.SetVisible(false);
        // buytimes is the remaining count and total is the overall limit; OnClickChange combines
        // them into the tier start index.
        m_nTimes = item.buytimes;
        m_nTotalBuy = item.total;
        m_useSkip = useSkip;
        m_nCount = item.count;
        
        ShowInfo2();
    }

    private bool CheckMoneyEnough()
    {
        // The result is true only when every shown cost is covered. Each short currency gets its
        // own tip, so both tips can appear together.
        bool needCharge = true;
        // The unboxing cast needs a bool in m_UserData, which ShowInfo1, ShowInfo2 or
        // OnClickChange stores.
        bool bCostM1 = (bool)m_txtCostMoney1.m_UserData;
        if (!bCostM1)
        {
            needCharge = false;
            TipsManage.UnEnoughTips(m_MoneyType1);
        }

        if (m_nPrice2 != 0)
        {
            bool bCostM2 = (bool)m_txtCostMoney2.m_UserData;
            if (!bCostM2)
            {
                needCharge = false;
                TipsManage.UnEnoughTips(m_MoneyType2);
            }
        }

        return needCharge;
    }

    internal void GetStoreBuyResult(uint defineid)
    {
        Item.Config iconfig = Item.GetItem(defineid);
        if (iconfig != null)
        {
            // The success tip uses the quantity still held in m_nNum.
            TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"), GameCommon.GetQualityColor(iconfig.m_strName, iconfig.m_uQuality) + "x" + m_nNum), 2, false);
            if (m_useSkip == 1)
            {
                Close();
                uint itemID = iconfig.m_uID;
                // In mode 1 the dialog closes and the UIBuyItem panel opens for this item ID cast
                // to EItemBuyType.
                IGameUI<UIBuyItem>.Instance().showPanelInfo((EItemBuyType)itemID);
            }
            else if (m_useSkip == 2)
            {
                Close();
                uint itemID = iconfig.m_uID;
                // In mode 2 the bag-use panel opens only if the player now holds the commodity. In
                // mode 0 only the tip is shown.
                RoleItem.CommodityItem cItem = RoleItem.GetPlayerCommodity(itemID);
                if (cItem != null)
                {
                    IGameUI<UIBuyItem>.Instance().showBagUsePanelInfo(cItem, EItemBuyType.EItemBuyType_0);
                }
            }
        }
    }

    UIPanel m_uiPanel = null;
    UIIcon m_iconItem = null;
    UIText m_txtName = null;
    UIText m_txtCount = null;
    UIText m_txtDesc = null;
    UIText m_txtNum = null;
    UIText m_txtHasNum = null;
    UIText m_txtLeftTimes = null;
    UIText m_txtCostMoney1 = null;
    UIText m_txtCostMoney2 = null;
    UIImage m_imageMoney1 = null;
    UIImage m_imageMoney2 = null;
    /// <summary>
    /// OpenSelectNumNocallBack does not reset this, so a callback set by an earlier opening stays
    /// in place.
    /// </summary>
    internal SelectNumDelegate m_CallBack = null;
    /// <summary>
    /// -1 means unlimited; otherwise this is the remaining purchase count.
    /// </summary>
    int m_nTimes = 0;
    /// <summary>
    /// This is the reward type used in item lookups; store items force it to 4.
    /// </summary>
    uint m_nType = 0;
    /// <summary>
    /// This field is kept between openings and clamped each time, never reset to 1.
    /// </summary>
    uint m_nNum = 1;
    uint m_nGoodsID = 0;
    /// <summary>
    /// This is the amount per unit, shown as "x" plus the count.
    /// </summary>
    uint m_nCount = 0;
    uint m_nItemID = 0;
    uint m_nPrice1 = 0;
    uint m_nPrice2 = 0;
    uint m_nMoneyID1 = 0;
    uint m_nMoneyID2 = 0;
    /// <summary>
    /// Combined with m_nTimes, this gives the tier start index in OnClickChange.
    /// </summary>
    uint m_nTotalBuy = 0;
    /// <summary>
    /// This multiplier is applied only in the tiered pricing branch.
    /// </summary>
    float m_fPriceOff = 1;
    RewardManager.ERewardType m_MoneyType1 = RewardManager.ERewardType.partner;
    RewardManager.ERewardType m_MoneyType2 = RewardManager.ERewardType.partner;
    /// <summary>
    /// Any nonzero value makes OK send the request itself instead of calling m_CallBack.
    /// </summary>
    uint m_useSkip = 0; //0 不跳转， 1跳转商城， 2 跳转背包 
    /// <summary>
    /// This selects the tiered branch of OnClickChange.
    /// </summary>
    bool m_bShopEquip = true;

    //VIP可以购买的道具ItemID
    internal uint[] m_EVip_sellType = { 40003, 40002, 24531, 40064, 40018, 40019, 40013 };  
}
