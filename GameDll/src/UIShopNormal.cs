/*
 * A shop window that shows a server-sent stock of goods, lets the player refresh the stock, buy
 * single goods and jump to screens that supply the needed currency. OnCreate builds the panel and
 * calls OnSelectType(1), which stores the shop type and sends CS_OpenShop. GetShopMsg takes the
 * SC_OpenShop reply, stores the refresh counters and goods list, and then calls ShowGoods to draw
 * a fixed two-by-three grid. A click on a goods slot runs BuyGoods, then CheckMoneyEnough, then
 * UIShopBuyItem, which calls back SendBuyMsg. GetBuyResult handles the reply by marking that slot
 * sold and redrawing the grid. m_nShopType, listGoods and the refresh counters are shared by all
 * of these steps, and OnUpdate re-requests the shop when the free-refresh countdown runs out.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

class UIShopNormal : IGameUI<UIShopNormal>
{
    protected override void OnCreate()
    {
        // Buy replies arrive through this registration; GetBuyResult marks the bought slot sold
        // and redraws the grid, so no new shop request is needed after a purchase.
        Register(1283, GetBuyResult);
        m_uiPanel = UIManager.CreatePanel("ui/uishopnormal.xml");
        
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_uiPanel.SetCallBack("btn_refresh", OnClickRefresh);
        m_uiPanel.SetCallBack("btn_toget1", OnClickToGet);

        m_uiPanel.SetCallBack("btn_toget2", OnClickToGetDiamond);

        m_listGoods		= (UIList)m_uiPanel.GetObject("list_goods", UIObject.UIObjectType.List);
        // ShowGoods always fills exactly two lines of three slots, so the list does not need to
        // scroll.
        m_listGoods.m_bRollEnable = false;

        m_txtRefreshTime		= (UIText)m_uiPanel.GetObject("txt_refresh_time", UIObject.UIObjectType.Text);
        m_txtFreeTimes			= (UIText)m_uiPanel.GetObject("txt_free_times", UIObject.UIObjectType.Text);
        // Despite the field name, this is the txt_shuaxin_num label; GetShopMsg writes the held
        // count of commodity 40042 into it.
        m_txtHasItem			= (UIText)m_uiPanel.GetObject("txt_shuaxin_num", UIObject.UIObjectType.Text);
        m_txtRefresh			= (UIText)m_uiPanel.GetObject("txt_refresh", UIObject.UIObjectType.Text);

        // Both the refresh-item group and the diamond-cost group start hidden; GetShopMsg shows at
        // most one of them once the shop data arrives.
        m_uiPanel.SetObjectVisible("image_shuaxin", false);
        m_uiPanel.SetObjectVisible("txt_shuaxin_has", false);
        m_uiPanel.SetObjectVisible("txt_shuaxin_num", false);
        m_uiPanel.SetObjectVisible("image_cost", false);
        m_uiPanel.SetObjectVisible("txt_cost_name", false);
        m_uiPanel.SetObjectVisible("txt_cost_num", false);

        // The level check in OnSelectType only blocks type 2, so this call always sets type 1 and
        // sends the first shop request.
        OnSelectType(1);

        // ShowGoods marks partner goods by formation and bond state, so a partner change
        // re-requests the shop to get a fresh reply.
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);

        PostInfo.Post(PostInfo.EPostType.GUYONG_SHOP);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close();
    }

    internal override void OnUpdate()
    {
        // m_fRecoverTime holds the seconds left until the next free refresh; GetShopMsg sets it,
        // and zero or below means no countdown is running.
        if (m_fRecoverTime > 0)
        {
            m_fRecoverTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fRecoverTime > 0)
            {
                // The cast truncates the remaining time, so 65.7 seconds is passed as 65.
                m_txtRefreshTime.SetText(StringManager.GetString("SHOP_REFRESH_TIME") + ": " + GameCommon.GetTimeStringByNum((int)m_fRecoverTime));
            }
            else
            {
                // This request goes out once, because m_fRecoverTime is now at or below zero and
                // the outer check fails on later frames until a new reply resets it.
                SendShopMsg();
            }
        }
    }

    void OnPartnerChange()
    {
        SendShopMsg();
    }

    void OnClickRefresh()
    {
        // This branch runs only when neither paid nor free refreshes remain, so no refresh request
        // is sent; the player only gets a tip or a VIP prompt.
        if (m_nLeftTimes == 0 && m_nFreeTimes == 0)
        {
            string[] strBtn = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };

            // At VIP level 12 only a timed tip is shown. Any other level offers the next level's
            // m_uHdshop value in a message box.
            if (RoleInfo.m_uVipLevel == 12)
            {                
                TipsManage.ShowTips(StringManager.GetString("SHOP_TIMES_OVER"), 2.0f);
            }     
            else
            {
                uint vipLevel = RoleInfo.m_uVipLevel + 1;
                VipLevel.Config vipInfo = VipLevel.GetVipLevel(vipLevel);
                // If no config exists for the next level, nothing is shown at all.
                if (vipInfo != null)
                {
                    string strCost = string.Format(StringManager.GetString("REFRESH_TIMES_OVER"), vipLevel, vipInfo.m_uHdshop);
                    // Button 0 (OK) reaches PayCallBack, which opens the payment item list.
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(strCost, strBtn, PayCallBack,"",false,false,true);
                }
            }            
        }
        else
        {
            // A refresh costs diamonds only when paid refreshes remain, no free refresh is left
            // and no commodity 40042 is held. In every other case in this branch, for example free
            // refreshes left with zero paid ones, RefreshShop runs at once.
            if (m_nLeftTimes > 0 && (m_nFreeTimes == 0 && RoleItem.GetPlayerCommodityCount(40042) == 0))
            {
                // A diamond refresh needs at least 20 diamonds; with fewer, the charge box opens
                // and no request is sent.
                if (RoleInfo.m_uDiamond < 20)
                {
                    PayManager.ShowChargeBox();
                    return;
                }
                
                // The diamond confirmation is shown only while m_bRefreshTips is true.
                // RefreshCallBack clears it after one confirmation, so later diamond refreshes in
                // this window skip the box.
                if (m_bRefreshTips)
                {
                    string[] strBtn = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                    IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("SHOP_REFRESH_BY_DIAMOND"), strBtn, RefreshCallBack, "", false, false, true);
                    return;
                }                
            }

            RefreshShop();
        }        
    }

    void PayCallBack(int btnIdnex)
    {
        // Index 0 is the first button of the message box, labelled OK.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }

    void RefreshCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            // The 20-diamond floor is checked again at confirm time, before the flag is cleared
            // and the request is sent.
            if (RoleInfo.m_uDiamond < 20)
            {
                PayManager.ShowChargeBox();
            }    
            else
            {
                m_bRefreshTips = false;
                RefreshShop();
            }
        }
    }

    /// <summary>
    /// Sends only the current shop type, narrowed to a byte; no local counters change here.
    /// </summary>
    void RefreshShop()
    {
        CS_ShopRefresh msg = new CS_ShopRefresh();
        msg.shoptype = (byte)m_nShopType;
        Network.Send(msg);
    }

    void OnClickToGet()
    {
        // Shop type 1 opens the partner recycle screen and makes its close callback reopen this
        // shop. Any other type opens the bag on the Awakening tab. This shop closes in both cases.
        if(1 == m_nShopType)
        {
            IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
            IGameUI<UIRecycle>.Instance(false).m_pCloseCallback = CallBack;
        }
        else
            IGameUI<BagMain>.Instance().switchBagType(Item.ItemType.Awakening);

        Close();
    }

    void CallBack()
    {
        // Calls Instance() to get this shop back after the recycle screen closes.
        IGameUI<UIShopNormal>.Instance();
    }

    void OnClickToGetDiamond()
    {
        PayManager.RequestItemList();        
    }

    void OnSelectType(uint type)
    {
        // Below level 50, a request for type 2 shows the NOTOPEN tip with 50 filled in and
        // returns. m_nShopType stays as it was and no request is sent.
        if (RoleInfo.m_uLevel < 50)
        {
            if (type == 2)
            {
                TipsManage.ShowTips(string.Format(StringManager.GetString("NOTOPEN"), 50), 2);
                return;
            }
        }

        // The type must be stored before SendShopMsg, because the message reads m_nShopType.
        m_nShopType = type;
        SendShopMsg();

        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        // The currency bar shows the VIP name, the shop's own currency (YongMoney for type 1,
        // Canjuan otherwise), money and diamonds, in that order.
        list.Add(m_nShopType == 1 ? UIMoneyInfoList.MoneyType.E_YONGMONEY : UIMoneyInfoList.MoneyType.E_CANJUAN);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200);
        IGameUI<UIMoneyInfoList>.Instance().SetParentPanel(m_uiPanel);
    }

    /// <summary>
    /// Entry point for other screens to switch this shop to a given type; it goes through the same
    /// level check as the initial open.
    /// </summary>
    internal void ShowShop(uint shopType)
    {
        OnSelectType(shopType);
    }

    void SendShopMsg()
    {
        CS_OpenShop msg = new CS_OpenShop();
        msg.shoptype = (byte)m_nShopType;
        // guidefirst is true only while guide list 25 is current; BuyGoods completes that guide on
        // the first purchase click.
        msg.guidefirst = (GuideManager.GetGuideListID() == 25) ? true : false;
        Network.Send(msg);
    }

    /// <summary>
    /// The SC_OpenShop reply: stores the counters and goods, refreshes the labels and widgets, then
    /// redraws the grid through ShowGoods.
    /// </summary>
    internal void GetShopMsg(SC_OpenShop data)
    {
        m_nLeftTimes = data.refreshtimes;
        // listGoods now refers to the reply's own list; ShowGoods reorders it in place and
        // GetBuyResult changes entries in it.
        listGoods = data.item;
        m_nFreeTimes = data.freerefreshtimes;
        // A free count of 10 stops the countdown. For example, 10 free refreshes gives 0, so the
        // label shows zero time and SHOP_FREE_MAX is appended. With 7 free refreshes and
        // freerecovertime 300, OnUpdate counts down from 300.
        m_fRecoverTime = m_nFreeTimes == 10 ? 0 : data.freerecovertime;
        m_fZheKou = data.activityrate;

        string strAll = "";
        if (m_fRecoverTime <= 0)
        {
            strAll = StringManager.GetString("SHOP_FREE_MAX");
            m_txtRefreshTime.SetText(StringManager.GetString("SHOP_REFRESH_TIME") + ": " + "#c22f40000:00:00");
        }

        m_txtRefresh.SetText(StringManager.GetString("FRIEND_REFRESH") + "(" + m_nLeftTimes + ")");
        // Shows the free count against 10, for example "7/10", plus the SHOP_FREE_MAX suffix when
        // the countdown is stopped.
        m_txtFreeTimes.SetText(StringManager.GetString("SHOP_FREE_REFRESH") + ": #c22f400" + m_nFreeTimes + "/10" + strAll);
        // The free-times label is visible only while free refreshes remain.
        bool bFree = m_nFreeTimes != 0;
        m_uiPanel.SetObjectVisible("txt_free_times", bFree);

        // GetShopMsg runs on every reply, so both groups are reset before one of them is chosen.
        m_uiPanel.SetObjectVisible("image_shuaxin", false);
        m_uiPanel.SetObjectVisible("txt_shuaxin_has", false);
        m_uiPanel.SetObjectVisible("txt_shuaxin_num", false);
        m_uiPanel.SetObjectVisible("image_cost", false);
        m_uiPanel.SetObjectVisible("txt_cost_name", false);
        m_uiPanel.SetObjectVisible("txt_cost_num", false);
        
        // With no free refreshes, the count of commodity 40042 is shown if any is held. Otherwise
        // the diamond cost is shown, coloured one way when diamonds exceed 20 and another way when
        // they do not.
        if (!bFree)
        {
            RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40042);
            if (item != null)
            {
                m_uiPanel.SetObjectVisible("image_shuaxin", true);
                m_uiPanel.SetObjectVisible("txt_shuaxin_has", true);
                m_uiPanel.SetObjectVisible("txt_shuaxin_num", true);              
                m_txtHasItem.SetText(GameCommon.changeWan(item.m_uCount, 100));
            }
            else
            {
                m_uiPanel.SetObjectVisible("image_cost", true);
                m_uiPanel.SetObjectVisible("txt_cost_name", true);
                m_uiPanel.SetObjectVisible("txt_cost_num", true);

                UIText txtCost = (UIText)m_uiPanel.GetObject("txt_cost_num", UIObject.UIObjectType.Text);
                txtCost.SetDefaultColor(RoleInfo.m_uDiamond > 20 ? 0xFF84FF29 : 0xFFFF0000);
            }            
        }

        ShowGoods();
    }

    void ShowGoods()
    {
        string strContenType="";
        strContenType = m_nShopType == 1 ? "yongjin" : "canjuan";
        // Type 1 keeps one partner or partner-shard good per camp and orders them camp 2, camp 1,
        // camp 3, followed by all other goods. If two goods share a camp, the later one wins.
        // Goods with no config, and partner goods whose camp is not 1 to 3, are not put back. For
        // example, [A camp 1, B item, C camp 2] becomes [C, A, B].
        if (m_nShopType == 1)
        {
            ShopItem bei = null, xi = null, hua = null;
            List<ShopItem> otherItems = new List<ShopItem>();
            for (int i = 0; i < listGoods.Count; i++)
            {
                ShopItem item = listGoods[i];
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.itemtype, item.defineid);
                if (itemInfo != null)
                {
                    if (itemInfo.m_Type == Item.ItemType.Partner)
                    {
                        Partner.Config partner = (Partner.Config)itemInfo;
                        if (partner.m_uCampType == 1) bei = item;
                        else if (partner.m_uCampType == 2) xi = item;
                        else if (partner.m_uCampType == 3) hua = item;
                    }
                    else if (itemInfo.m_Type == Item.ItemType.PartnerSP)
                    {
                        ItemCommodity.Config sp = (ItemCommodity.Config)itemInfo;
                        // A shard's camp comes from the partner it composes into, found through
                        // m_uComposeTarget.
                        Partner.Config partner = Partner.GetPartnerItem(sp.m_uComposeTarget);
                        if (partner != null)
                        {
                            if (partner.m_uCampType == 1) bei = item;
                            else if (partner.m_uCampType == 2) xi = item;
                            else if (partner.m_uCampType == 3) hua = item;
                        }
                    }
                    else
                    {
                        otherItems.Add(item);
                    }
                }
            }

            // The list is rebuilt in place, so GetBuyResult's position search and later redraws
            // see the new order. Redrawing again keeps that order, because each camp now holds at
            // most one good.
            listGoods.Clear();
            if (xi != null) listGoods.Add(xi);
            if (bei != null) listGoods.Add(bei);
            if (hua != null) listGoods.Add(hua);

            listGoods.AddRange(otherItems);
        }


        m_listGoods.Clear();

		// The grid is fixed at 2 rows of 3, so only the first six goods are drawn. Slots past the
		// end of listGoods have their own objects hidden.
		for(int i = 0; i < 2; i++)
        {
            UIList.Element element = m_listGoods.AddLine(0, false, true);
            for (int j = 0; j < 3; j++)
            {
                // The slot index runs row by row, so row 1, column 2 is listGoods[5]; goods past
                // index 5 are never drawn.
                if (i * 3 + j < listGoods.Count)
                {
                    ShopItem item = listGoods[i*3 + j];

                    Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.itemtype, item.defineid);

                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_item" + (j + 1), UIObject.UIObjectType.Icon);
                    UIImage imgCost = (UIImage)element.m_Collection.GetObject("image_cost" + (j + 1), UIObject.UIObjectType.Image);
                    UIText txtCostNum = (UIText)element.m_Collection.GetObject("txt_cost" + (j + 1), UIObject.UIObjectType.Text);
                    UIText txtName			= (UIText)element.m_Collection.GetObject("txt_name" + (j + 1), UIObject.UIObjectType.Text);
                    UIText txtNum			= (UIText)element.m_Collection.GetObject("txt_count" + (j + 1), UIObject.UIObjectType.Text);
                    UIImage dazhe_bg_1		= (UIImage)element.m_Collection.GetObject("dazhe_bg" + (j + 1), UIObject.UIObjectType.Image);
                    UIImage dazhe_bg_2		= (UIImage)element.m_Collection.GetObject("dazhe_bg" + (j + 1)+"_2", UIObject.UIObjectType.Image);
                    UIImage dazhe_1			= (UIImage)element.m_Collection.GetObject("image_dazhe_" + (j + 1)+"_0", UIObject.UIObjectType.Image);
                    UIImage dazhe_2			= (UIImage)element.m_Collection.GetObject("image_dazhe_" + (j + 1)+"_1", UIObject.UIObjectType.Image);
                    UIImage dazhe_3			= (UIImage)element.m_Collection.GetObject("image_dazhe_" + (j + 1)+"_2", UIObject.UIObjectType.Image);
                    UIImage imgTuijianType1 = (UIImage)element.m_Collection.GetObject("image_state" + (j + 1), UIObject.UIObjectType.Image);
                    UIImage imgTuijianType2 = (UIImage)element.m_Collection.GetObject("image_state" + (j + 1)+"_2", UIObject.UIObjectType.Image);
                    UIObject3D effectGoods  = (UIObject3D)element.m_Collection.GetObject("effect_good" + (j + 1), UIObject.UIObjectType.Object3D);

                    // Discount badges are hidden first, so each redraw shows only what this pass
                    // sets.
                    dazhe_bg_1.SetVisible(false);
                    dazhe_bg_2.SetVisible(false);
                    dazhe_1.SetVisible(false);
                    dazhe_2.SetVisible(false);
                    dazhe_3.SetVisible(false);

                    // Recommend type 1 adds nothing. Type 2 shows the discount digits only when
                    // the rate is strictly between 0 and 1.
                    if (item.tuijiantype == 1)
                    {
                    }
					else if(item.tuijiantype == 2 && m_fZheKou > 0  && m_fZheKou < 1)
					{
                        dazhe_bg_1.SetVisible(true);
                        dazhe_bg_2.SetVisible(false);
                        dazhe_1.SetVisible(true);
                        dazhe_3.SetVisible(true);
						
						// The rate is scaled to tenths. For example, 0.75 gives "7.5", split into
						// ["7","5"], so dazhe_1 loads nc_shopnum7 and dazhe_2 is shown. A rate of
						// 0.8 gives "8.0", so dazhe_2 stays hidden. "f1" follows the current
						// culture, and a split without a '.' falls to the branch that hides the
						// badge.
						string strVal = (m_fZheKou * 10).ToString("f1");
						string[] arrStr = strVal.Split('.');
						
						if(arrStr.Length >= 2)
						{
							dazhe_1.Load("nc_shopnum"+arrStr[0], false);
							dazhe_2.SetVisible(arrStr[1] != "0");
						}
						else
						{							
                            dazhe_bg_1.SetVisible(false);
                            dazhe_1.SetVisible(false);
                            dazhe_3.SetVisible(false);
                        }


                    }

                    icon.LoadItem(itemInfo);
                    // item and itemInfo are declared inside the loop body, so each slot's delegate
                    // keeps its own values.
                    icon.m_pCallBack = delegate() { OnClickItem(itemInfo, (int)item.num); };
                    // Money type 2 uses the diamond icon and type 1 the gold icon; any other type
                    // uses the shop's own currency icon.
                    imgCost.Load(GetCostMoneyIcon(item.moneytype), false);
                    txtCostNum.SetText(GetCostMoney(item.moneytype, item.money));
                    txtName.SetText(GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality));
                    txtNum.SetText("x" + item.num.ToString());

                    imgTuijianType1.SetVisible(false);
                    imgTuijianType2.SetVisible(false);

                    // For a partner shard, the target partner is checked. Being on the formation
                    // loads hd_yishangzhen. Otherwise, if the partner is not owned and
                    // CheckCanJiBan is above zero, hd_jiban is loaded. On-formation wins when both
                    // hold.
                    if (itemInfo.m_Type == Item.ItemType.PartnerSP)
                    {
                        uint nPartnerID = ((ItemCommodity.Config)itemInfo).m_uComposeTarget;
                        bool bShangzhen = FormationManager.IfPartnerOnFormation(nPartnerID);
                        int nJibanNum = FormationManager.CheckCanJiBan(nPartnerID);
                        bool bJiban = RolePartner.GetPartner(nPartnerID) == null && nJibanNum > 0;

                        if (bJiban || bShangzhen)
                        {
                            imgTuijianType1.SetVisible(true);
                            imgTuijianType2.SetVisible(true);
                            if (bShangzhen)		    imgTuijianType2.Load("hd_yishangzhen", false);
                            else if (bJiban)		imgTuijianType2.Load("hd_jiban", false);
                        }
                    }

                    if (itemInfo.m_Type == Item.ItemType.Partner)
                    {
                        bool bShangzhen = FormationManager.IfPartnerOnFormation(itemInfo.m_uID);                        
                        int nJibanNum = FormationManager.CheckCanJiBan(itemInfo.m_uID);
                        bool bJiban = RolePartner.GetPartner(itemInfo.m_uID) == null && nJibanNum > 0;

                        if (bJiban || bShangzhen)
                        {
                            imgTuijianType1.SetVisible(true);
                            imgTuijianType2.SetVisible(true);
                            if (bShangzhen)		    imgTuijianType2.Load("hd_yishangzhen", false);
                            else if (bJiban)		imgTuijianType2.Load("hd_jiban", false);
                        }

                        // Only unsold partner goods get the UI effect.
                        if (item.buycd == 0)
                            effectGoods.LoadUIEffect(45, 0.0f);
                    }

                    // An awakening item that an on-formation partner can use next gets the
                    // hd_kezhuangbei marker, which replaces the discount digits.
                    if (itemInfo.m_Type == Item.ItemType.Awakening)
                    {
                        if (CheckGuWuCanUse(itemInfo.m_uID))
                        {
                            dazhe_1.SetVisible(false);
                            dazhe_2.SetVisible(false);
                            dazhe_3.SetVisible(false);

                            imgTuijianType1.SetVisible(true);
                            imgTuijianType2.SetVisible(true);
                            imgTuijianType2.Load("hd_kezhuangbei", false);
                        }
                    }

                    // Shards append the owned and needed counts to the name. For example, 3 owned
                    // of 10 needed gives "(3/10)" in the second colour, and 10 of 10 uses the
                    // first.
                    if (itemInfo.m_Type == Item.ItemType.PartnerSP || itemInfo.m_Type == Item.ItemType.CommoditySP)
                    {
                        ItemCommodity.Config chip = (ItemCommodity.Config)itemInfo;

                        uint nNeedNum	= chip.m_uNeedComposeNum;
                        uint nCurNum	= RoleItem.GetPlayerCommodityCount(itemInfo.m_uID);

                        string strColor = nCurNum >= nNeedNum ? "#c66cd00" : "#cff0000";
                        string strNum	= strColor + string.Format("({0}/{1})", nCurNum, nNeedNum) + "#C";
                        // The count is appended to the name text already set with its quality
                        // colour, so that colour stays.
                        string strName	= txtName.m_strText + strNum;
                        txtName.SetText(strName);
                    }



                    // buycd 0 means the good can still be bought. All four background images then
                    // call BuyGoods. Otherwise the slot is drawn as sold: greyed, disabled, with
                    // plain name text and no badges or markers.
                    if (item.buycd == 0)
                    {
                        element.m_Collection.SetObjectVisible("itme_shouqing" + (j + 1), false);
                        UIImage itemBg = (UIImage)element.m_Collection.GetObject("image_bg" + (j + 1) + "_1", UIObject.UIObjectType.Image);
                        // The delegate captures this slot's ShopItem, so BuyGoods gets the right
                        // position for SendBuyMsg.
                        UIManager.UICallBackDelegate buyCall = delegate() { BuyGoods(item); };
                        itemBg.m_pCallBack = buyCall;
                        element.m_Collection.SetCallBack("image_bg" + (j + 1) + "_2", itemBg.m_pCallBack);
                        element.m_Collection.SetCallBack("image_bg" + (j + 1) + "_3", itemBg.m_pCallBack);
                        element.m_Collection.SetCallBack("image_bg" + (j + 1) + "_4", itemBg.m_pCallBack);
                    }
                    else
                    {
                        icon.Load(itemInfo.m_strIcon, 1, itemInfo.m_Type, 0);
                        icon.SetEnable(false);

                        string strAllName		= txtName.m_strText;
                        // ClearColor strips the colour tags from the whole name, including any
                        // appended shard count, before the grey default colour is applied.
                        txtName.SetText(GameCommon.ClearColor(strAllName));
                        txtName.SetDefaultColor(0xFFB2B3B5);

                        dazhe_bg_1.SetVisible(false);
                        dazhe_1.SetVisible(false);
                        dazhe_2.SetVisible(false);
                        dazhe_3.SetVisible(false);
                        imgTuijianType1.SetVisible(false);
                        imgTuijianType2.SetVisible(false);
                    }
                }
                else
                {
                    // Only this slot's own objects: their names carry its number, last or before
                    // a last "_k" part (icon_item2, image_bg2_1, image_dazhe_2_0).
                    for (int k = 0; k < element.m_Collection.m_ListObject.Count; k++)
                    {
                        UIObject obj = element.m_Collection.m_ListObject[k];
                        if (obj != null)
                        {
                            string strName = obj.m_strName;
                            // For example, "image_dazhe_2_0" has a digit before its last '_', so
                            // it is cut to "image_dazhe_2" and matches slot 2. "icon_item2" has
                            // 'n' before its '_', so it stays whole and still ends with "2".
                            int nPos = strName.LastIndexOf('_');
                            if (nPos > 0 && char.IsDigit(strName[nPos - 1]))
                                strName = strName.Substring(0, nPos);
                            if (strName.EndsWith((j + 1).ToString()))
                                obj.SetVisible(false);
                        }
                    }
                }
		    }
	    }

        m_listGoods.AdjustSize();
    }

    /// <summary>
    /// Maps camps 1 to 4 to image names; any other value gives an empty string.
    /// </summary>
    string GetCamp(uint uCamp)
    {
        string strCamp = "";
        switch (uCamp)
        {
            case 1:					strCamp = "shop_bei"; break;
            case 2:					strCamp = "shop_xi"; break;
            case 3:					strCamp = "shop_hua"; break;
			case 4:					strCamp = "shop_san"; break;
		}
        return strCamp;
    }

    /// <summary>
    /// Only type 1 has an image name; every other type gives an empty string.
    /// </summary>
    string GetGoodsStateImg(uint type)
    {
        switch (type)
        {
            case 1: return "shop_zhekou_tuijian";
        }

        return "";
    }

    /// <summary>
    /// Picks a detail screen by item type. Equipment and fabao open their own detail screens only
    /// when a config is found. Shards and partners open partner screens. Everything else uses the
    /// generic item info layer with the quantity.
    /// </summary>
    void OnClickItem(Item.Config item, int num)
    {
        if (item.m_Type == Item.ItemType.Equip)
        {
            ItemEquip.Config equip = ItemEquip.GetEquip(item.m_uID);
            if (equip != null) IGameUI<ItemEquipDetailMain>.Instance().SetEquip(equip);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            ItemFabao.Config fabao = ItemFabao.GetFabao(item.m_uID);
            if (fabao != null) IGameUI<ItemFabaoConfigDetailMain>.Instance().SetFabao(fabao);
        }
        else
        {
            if (item.m_Type == Item.ItemType.CommoditySP)
            {
                ItemCommodity.Config sp = ItemCommodity.GetCommodity(item.m_uID);
                if (sp != null)
                {                    
                    // The shard's m_ComPos string decides between the equipment get-way screen and
                    // the partner chip screen; any other value opens nothing.
                    if (sp.m_ComPos == "equipmentsp") 
                    {
                        IGameUI<ItemEquipDetailMain>.Instance().ShowGetway(sp);
                    }
                    else if (sp.m_ComPos == "partnersp") IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(sp.m_uID);
                }
            }
            else if (item.m_Type == Item.ItemType.EnergySP)
            {
                ItemCommodity.Config sp = ItemCommodity.GetCommodity(item.m_uID);
                if (sp != null) IGameUI<ItemFabaoConfigDetailMain>.Instance().ShowGetway(sp);
            }
            else if (item.m_Type == Item.ItemType.PartnerSP)
            {
                IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(item.m_uID);
            }
            else if (item.m_Type == Item.ItemType.Partner)
            {
                Partner.Config partner = Partner.GetPartnerItem(item.m_uID);
                if (partner != null)
                {
                    // These three partner IDs use the generic item info layer with the quantity;
                    // other partners open the partner info screen.
                    if (partner.m_uID == 24511 || partner.m_uID == 24521 || partner.m_uID == 24531)
                        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, num);
                    else
                        IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(partner.m_uID);
                }
            }
            else
            {
                IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, num);
            }
        }
    }
    void BuyGoods(ShopItem item)
    {
        // Guide 25 is completed before the money check, so the guide moves on even when the
        // purchase is blocked.
        if (GuideManager.GetGuideListID() == 25)
        {
            GuideManager.CompleteGuide(25);
            GuideManager.StartGuideList();
        }
        if (!CheckMoneyEnough(item))
        {
            return;
        }

        // UIShopBuyItem gets SendBuyMsg as its callback, and that callback supplies the position
        // to buy.
        IGameUI<UIShopBuyItem>.Instance().OpenBuyItem(item, m_nShopType, SendBuyMsg);
    }

    void SendBuyMsg(uint nPos)
    {
        CS_ShopBuyGoods msg = new CS_ShopBuyGoods();
        msg.shoptype = (byte)m_nShopType;
        // The position is narrowed to a byte, the same way the shop type is.
        msg.pos = (byte)nPos;
        Network.Send(msg);
    }

    /// <summary>
    /// The bought good is found in listGoods by position and marked sold with buycd 1, so the
    /// redraw greys its slot. The sound plays whatever the result, and the tip is shown only when
    /// an item config is found.
    /// </summary>
    void GetBuyResult(GaldevioPacket p)
    {         
        SC_ShopBuyGoodsOk data = new SC_ShopBuyGoodsOk(p);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");

        uint uItemType = 0;
        uint uDefineID = 0;
        uint uItemNum = 0;
        for (int i = 0; i < listGoods.Count; i++)
        {
            if (listGoods[i].pos == data.pos)
            {
                listGoods[i].buycd = 1;
                uItemType = listGoods[i].itemtype;
                uDefineID = listGoods[i].defineid;
                uItemNum = listGoods[i].num;
                break;
            }
        }

        Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)uItemType, uDefineID);
        if (itemInfo != null)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"), GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality) + "x" + GameCommon.changeWan(uItemNum, 100)), 2);
        }
        
        ShowGoods();
    }

    void OpenMakeSure(ShopItem item)
    {
        if (!CheckMoneyEnough(item))
        {
            return;
        }        

        // Goes through the same money check as BuyGoods, then opens the confirm screen with the
        // item and shop type.
        IGameUI<UIMakeSureBuy>.Instance().ShowItem(item, m_nShopType);
    }

    string GetCostMoneyIcon(uint type)
    {
        string strICon = m_nShopType == 1 ? "yongjin" : "canjuan"; ; 
        switch(type)
        {
            case 2:
                strICon = "zuanshi" ;
                break;
            case 1:
                strICon = "jinbi" ;
                break;
        }

        return strICon;
    }

    /// <summary>
    /// Returns the price with a colour tag chosen by whether the matching balance covers it. For
    /// example, money type 2 with price 50 and 30 diamonds gives the second colour followed by
    /// "50".
    /// </summary>
    string GetCostMoney(uint type, uint num)
    {
        uint uHaveNum = m_nShopType == 1 ? RoleInfo.m_uYongMoney : RoleInfo.m_uCanjuan;
        switch (type)
        {
            case 2:
                uHaveNum = RoleInfo.m_uDiamond;
                break;
            case 1:
                uHaveNum = RoleInfo.m_uMoney;
                break;
        }

        return uHaveNum >= num ? "#c00f02a" + num : "#cff0000" + num;
    }

    /// <summary>
    /// Returns false and opens the matching help screen when the purchase cannot go ahead. Partner
    /// goods stop, with no message here, when CheckpPartnerCapacity returns true. Money type 3
    /// checks YongMoney in shop 1 and Canjuan in shop 2.
    /// </summary>
    bool CheckMoneyEnough(ShopItem item)
    {
        if (item.itemtype == 1 && RolePartner.CheckpPartnerCapacity())
        {
            return false;
        }

        if (item.moneytype == 2 && RoleInfo.m_uDiamond < item.money)
        {
            string[] strBtn = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), strBtn, CostCallBack, "", false,false,true);
            // UnBind is 2, the value that CostCallBack's OK-opens-payment branch checks for. It is
            // set after ShowMessageBox, on the same instance.
            IGameUI<UIMessageBox>.Instance().m_UserData = (uint)PrivateShopCostType.UnBind;
            return false;
        }
        else if (item.moneytype == 1 && RoleInfo.m_uMoney < item.money)
        {            
            ItemCommodity.Config itemCommodityItem = ItemCommodity.GetCommodity(50001);
            IGameUI<ItemGetWay>.Instance().ShowGetway(itemCommodityItem);
            return false;
        }
        else if (item.moneytype == 3 && m_nShopType == 1 && RoleInfo.m_uYongMoney < item.money)
        {            
            ItemCommodity.Config itemCommodityItem = ItemCommodity.GetCommodity(50004);
            IGameUI<ItemGetWay>.Instance().ShowGetway(itemCommodityItem);
            return false;
        }
        else if (item.moneytype == 3 && m_nShopType == 2 && RoleInfo.m_uCanjuan < item.money)
        {            
            ItemCommodity.Config itemCommodityItem = ItemCommodity.GetCommodity(50003);            
            IGameUI<ItemGetWay>.Instance().ShowGetway(itemCommodityItem);
            return false;
        }

        return true;
    }

    void CostCallBack(int btnIdnex)
    {
        // Reads back the tag stored with the box. Tag 1 clears the UI, then opens partner recycle
        // for button 0 or partner selling for button 1. Tag 2 opens the payment list for button 0.
        int userData = (int)(uint)IGameUI<UIMessageBox>.Instance().m_UserData;
        if (userData == 1)
        {
            if (btnIdnex == 0)
            {
                GameUIManager.Clear();
                IGameUI<UIRecycle>.Instance().ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
            }
            else if (btnIdnex == 1)
            {
                GameUIManager.Clear();
                IGameUI<UIPartnerSell>.Instance();
            }
        }
        else if (userData == 2)
        {
            if (btnIdnex == 0)
            {
                PayManager.RequestItemList();
            }
        }
    }

    void CloseCallBack()
    {
        Close();
        IGameUI<UITalkTips>.Close();
    }

    /// <summary>
    /// Returns true when any on-formation partner's next awakening level needs this item in a slot
    /// it has not filled yet. The cost string is split on '-', needs at least 7 parts, and parts 3
    /// to 6 are the four slot item IDs. For example, "a-b-c-11-12-13-14" with slot 1 empty and ID
    /// 12 gives true.
    /// </summary>
    bool CheckGuWuCanUse(uint nDefineID)
    {
        ItemCommodity.Config item = ItemCommodity.GetCommodity(nDefineID);
        if(item != null)
        {
            for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
            {
                FormationManager.PlayerFormationData data = FormationManager.m_FormationDataList[i];                
                RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(data.GetPosData(FormationManager.FormationPosType.partner));
                if (partnerItem != null)
                {
                    // The lookup uses the partner's current awakening level plus one, so it reads
                    // what the next level costs.
                    GuWu.GuWuGrowthParameter jinGuWu = GuWu.GetGuWuGrowth((int)partnerItem.m_Config.m_nGuWuID, partnerItem.jxlevel + 1);                    
                    if (jinGuWu != null)
                    {
                        string[] targetItemStr = jinGuWu.m_strCostItems.Split(new char[] { '-' });
                        if (targetItemStr.Length >= 7)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                uint nTargetID = Convert.ToUInt32(targetItemStr[j + 3]);                                
                                // Only empty slots (jxitems value 0) count; a slot that already
                                // holds its item is skipped.
                                if (partnerItem.jxitems[j] == 0 && nTargetID == nDefineID)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }               
            }
        }

        return false;
    }

    UIPanel		m_uiPanel				= null;
    UIList		m_listGoods				= null;
    UIText		m_txtRefreshTime		= null;
    UIText		m_txtFreeTimes			= null;
    UIText		m_txtHasItem			= null;
    UIText		m_txtRefresh			= null;

	/// <summary>
	/// Sent as a byte with every shop, refresh and buy request; 1 and 2 are the two shops handled
	/// here.
	/// </summary>
	uint		m_nShopType			= 1;
    //shop
    uint m_nFreeTimes=0;
    /// <summary>
    /// Paid refreshes left, shown in the refresh button label.
    /// </summary>
    uint m_nLeftTimes=0;
    double m_fRecoverTime=0;


    /// <summary>
    /// The shop type (m_nShopType) of the two currency shops: 1 pays in coupons (YongMoney), 2 in
    /// Canjuan.
    /// </summary>
    internal enum ExchangeType
    {
        E_COUPON = 1,
        E_BIND = 2,
    }

    /// <summary>
    /// ShopItem.itemtype values.
    /// </summary>
    internal enum ItemType
    {
        /// <summary>
        /// Matches the itemtype 1 check that CheckMoneyEnough uses for the partner capacity test.
        /// </summary>
        E_ITEM_PARTNER = 1,
    }

    /// <summary>
    /// Tags stored in the message box's m_UserData; CostCallBack acts only on 1 and 2.
    /// </summary>
    enum PrivateShopCostType
    {
        None = 0,
        Bind = 1,
        UnBind = 2,
        ArenaPoint = 3,
        YuanZheng = 4,
        GongHui = 4,
        Yiji = 5,
    }

    /// <summary>
    /// Starts at 1, which is outside the badge range, so no discount digits show until a reply sets
    /// a rate between 0 and 1.
    /// </summary>
    float m_fZheKou = 1f;
    List<ShopItem> listGoods = new List<ShopItem>();

    /// <summary>
    /// Starts true, so the first diamond refresh in each window asks for confirmation.
    /// </summary>
    bool m_bRefreshTips = true;
}
