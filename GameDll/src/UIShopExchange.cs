/*
 * Runs one tabbed exchange-shop window that serves several shop types from a single panel.
 * ShowShop sets the shop type, the tab count and the currency bar, then asks the server for the
 * buy list. GetShopMsg stores that reply and calls OnSelectTabs, which lays out the tab buttons.
 * OnSelectTabs then either requests the guild timed stock, whose reply draws the list in
 * GetJunTuanTimeShopMsg, or calls ShowGoods. ShowGoods rebuilds m_GoodsList through
 * UpdateGoodsList and a SortGoodsType method, then fills the three-per-row grid or the one-per-row
 * timed list, and each cell's click leads to OnClickBuy, BuyGoods and a server buy reply that
 * updates the stored counts and redraws. Every step branches on the shared fields m_curShopType
 * and m_nTabIndex, while OnUpdate runs the timed countdown and the scroll arrows each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
class UIShopExchange : IGameUI<UIShopExchange>
{
    //为窗口创建，注册消息回调相关操作
    protected override void OnCreate()
    {
        // Four server message ids are bound here. 1291 carries SC_OpenMarket to GetShopMsg, 1293
        // carries SC_MarketBuyOk to GetBuyResult, 1298 carries SC_FactionShopOpenRet to
        // GetJunTuanTimeShopMsg, and 1300 carries SC_FactionShopBuyRet to
        // GetBuyJunTuanTimeShopMsg. These handlers, not the click handlers, are where lists are
        // redrawn after a request.
        Register(1291, new Network.NetworkMessageCallBack(GetShopMsg));
        Register(1293, new Network.NetworkMessageCallBack(GetBuyResult));

        Register(1298, new Network.NetworkMessageCallBack(GetJunTuanTimeShopMsg));
        Register(1300, new Network.NetworkMessageCallBack(GetBuyJunTuanTimeShopMsg));

        m_uiPanel = UIManager.CreatePanel("ui/uishopexchange.xml");//创建面板
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btn_close", OnClickClose);

        // Both lists live on the same panel, and only one is visible at a time. m_listGoods holds
        // the three-per-row grid used by every shop and tab except the guild timed tab.
        // m_listTimeGoods holds that tab's one-per-row list. ShowGoods and ShowTimeShop swap their
        // visibility.
        m_listGoods = (UIList)m_uiPanel.GetObject("list_goods", UIObject.UIObjectType.List);
        m_listTimeGoods = (UIList)m_uiPanel.GetObject("list_time_goods", UIObject.UIObjectType.List);
        m_txtRefreshTime = (UIText)m_uiPanel.GetObject("txt_time", UIObject.UIObjectType.Text);
        // The refresh countdown text is shown only by OnSelectTabs for the guild timed tab. The
        // condition text is shown only by ShowGoods for ServiceWar. Both texts start hidden.
        m_txtRefreshTime.SetVisible(false);
        m_txtMyCondition = (UIText)m_uiPanel.GetObject("txt_my_condition", UIObject.UIObjectType.Text);
        m_txtMyCondition.SetVisible(false);
        m_EffectUp = (UIObject3D)m_uiPanel.GetObject("effect_up", UIObject.UIObjectType.Object3D);
        m_EffectDown = (UIObject3D)m_uiPanel.GetObject("effect_down", UIObject.UIObjectType.Object3D);
        m_EffectLeft= (UIObject3D)m_uiPanel.GetObject("effect_left", UIObject.UIObjectType.Object3D);
        m_EffectRight= (UIObject3D)m_uiPanel.GetObject("effect_right", UIObject.UIObjectType.Object3D);
        // All four scroll arrows start hidden. judgeArrowShow then sets them every frame from the
        // visible list's slider.
        m_EffectUp.SetVisible(false);
        m_EffectDown.SetVisible(false);
        m_EffectLeft.SetVisible(false);
        m_EffectRight.SetVisible(false);
        // Builds the four tab slots. The loop index is 0-based, while the object names and the
        // value passed to OnSelectTabs are 1-based, so slot 0 is btn_shop_type1 and it selects tab
        // 1.
        for (int index = 0; index < 4; index++ )
        {
            // temp is declared inside the loop body, so each lambda captures its own copy. A C#
            // for-loop variable is shared by all iterations, so capturing index directly would
            // leave index at 4 after the loop, and every button would call OnSelectTabs(5).
            int temp = index + 1;
            m_btnTabs[index] = (UIButton)m_uiPanel.GetObject("btn_shop_type" + temp, UIObject.UIObjectType.Button);
            m_btnTabs[index].m_pCallBack = ()=>{ OnSelectTabs(temp); };
            m_txtTabs[index] = (UIText)m_uiPanel.GetObject("txt_shop_type" + temp, UIObject.UIObjectType.Text);
            m_imageRedPoints[index] = (UIImage)m_uiPanel.GetObject("image_red_type" + temp, UIObject.UIObjectType.Image);

            // The tabs stay hidden until OnSelectTabs shows the first m_nTabNum of them.
            // OnSelectTabs never changes the red-dot images; only UpdateRedPoint sets their
            // visibility.
            m_btnTabs[index].SetVisible(false);
            m_txtTabs[index].SetVisible(false);
            m_imageRedPoints[index].SetVisible(false);
        }

    }

    //为窗口销毁,及一些操作
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Called every frame. It runs the guild timed-shop countdown and then updates the scroll
    /// arrows.
    /// </summary>
    internal override void OnUpdate()
    {
        // The countdown only runs while the guild shop's timed tab is shown; leaving that tab sets
        // it to 0 in OnSelectTabs.
        if (m_fRefreshTime > 0 && m_curShopType == ShopType.JTSD &&m_nTabIndex==2)
        {
            // m_fRefreshTime counts down in seconds from the server's cretime, using
            // Time.deltaTime as the elapsed seconds since the last frame.
            m_fRefreshTime -= Time.deltaTime;
            if (m_fRefreshTime > 0)
            {
                // The cast truncates, so 59.7 seconds left is passed as 59 to GetTimeStringByNum,
                // and the label is the SHOP_TIME_REFRESH text followed by that formatted time.
                string strLeftTime = StringManager.GetString("SHOP_TIME_REFRESH") + GameCommon.GetTimeStringByNum((int)m_fRefreshTime);
                m_txtRefreshTime.SetText(strLeftTime);
            }
            else
            {
                m_txtRefreshTime.SetText("");
                // When the timer expires the refresh request is sent once; m_bSendRefresh is
                // cleared only when a successful reply arrives, so a failed reply stops further
                // requests.
                if (!m_bSendRefresh)
                {
                    CS_FactionShopOpen shopMsg = new CS_FactionShopOpen();
                    Network.Send(shopMsg);
                    m_bSendRefresh = true;
                }
            }
        }

        // The arrows are refreshed on every frame for every shop type, not only while the
        // countdown runs.
        judgeArrowShow();
    }
    /// <summary>
    /// Shows left and right arrows for the timed list and up and down arrows for the grid; the pair
    /// that does not apply is always hidden.
    /// </summary>
    void judgeArrowShow()
    {
        if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
        {
            m_EffectUp.SetVisible(false);
            m_EffectDown.SetVisible(false);
            // While the list is still rolling, both arrows are hidden, and they are recomputed on
            // the first frame after the roll stops.
            if (m_listTimeGoods.m_Scroll.m_bRolling)
            {
                m_EffectLeft.SetVisible(false);
                m_EffectRight.SetVisible(false);
            }
                
            else
            {
                // The left arrow appears once the slider has moved past the start of the list,
                // i.e. any value above 0.
                bool show_left = m_listTimeGoods.m_fSliderValue > 0;
                // The right or down arrow shows while content remains past the visible area: list
                // size 400, content 600 and slider 100 gives 400 < 500, so it shows.
                bool show_right = (m_listTimeGoods.m_fListSize < (m_listTimeGoods.m_fElementSize - m_listTimeGoods.m_fSliderValue));
                m_EffectLeft.SetVisible(show_left);
                m_EffectRight.SetVisible(show_right);
            }
        }
        else
        {
            m_EffectLeft.SetVisible(false);
            m_EffectRight.SetVisible(false);
            if (m_listGoods.m_Scroll.m_bRolling)
            {
                m_EffectUp.SetVisible(false);
                m_EffectDown.SetVisible(false);
            }
            else
            {
                bool show_up = m_listGoods.m_fSliderValue > 0;
                // Same rule as the horizontal case, applied vertically. With the slider at 0 and
                // the content equal to the list size, for example 400 and 400, the test 400 < 400
                // fails, so neither arrow shows.
                bool show_down = (m_listGoods.m_fListSize < (m_listGoods.m_fElementSize - m_listGoods.m_fSliderValue));
                m_EffectUp.SetVisible(show_up);
                m_EffectDown.SetVisible(show_down);
            }
            
        }
    }
    

    //关闭按钮回调
    void OnClickClose()
    {
        // Closing also refreshes the shop red dot of the UISuiLuan window, and only when
        // Instance(false) returns one.
        Close();

        if (IGameUI<UISuiLuan>.Instance(false) != null)
            IGameUI<UISuiLuan>.Instance(false).UpdateShopRed();
    }

    /// <summary>
    /// index is 1-based, matching the button names btn_shop_type1 to btn_shop_type4; button i is
    /// pressed when i equals index minus 1.
    /// </summary>
    void OnSelectTabs(int index)
    {

        // While the guide step jjcbuy02 is current, choosing the second tab starts step jjcbuy03.
        if (index == 2 && GuideManager.IsCurrentGuide("jjcbuy02"))
        {
            GuideManager.StartGuide("jjcbuy03", null);
        }

        if (index == 2 && m_curShopType == ShopType.JTSD)
        {
            // Opening the guild timed tab clears the guild shop red dot.
            GuildManager.m_redpointShop = 0;
        }
        
        // The index is stored before the loop because the pressed state, the label keys and the
        // branch below all read m_nTabIndex.
        m_nTabIndex = index;

        // All four slots are visited. Slots at or past m_nTabNum are hidden, so a shop with
        // m_nTabNum 0 shows no tabs and lists only the goods of the current m_nTabIndex.
        for (int i = 0; i < 4; i++ )
        {
            if (i < m_nTabNum)
            {
                m_btnTabs[i].SetVisible(true);
                m_txtTabs[i].SetVisible(true);
                // With index 2, slot i = 1 is pressed and the other visible slots are set to
                // normal. Each call resets every visible slot, so exactly one stays pressed when
                // index is within the tab count.
                m_btnTabs[i].SetState(i == m_nTabIndex - 1 ? UIButton.BUTTON_STATE.BUTTON_STATE_PRESSED : UIButton.BUTTON_STATE.BUTTON_STATE_NORMAL);
                // The selected label gets the first colour and a 1.2 font scale, and the other
                // labels get the second colour at scale 1.
                m_txtTabs[i].SetDefaultColor(i == m_nTabIndex - 1 ? 0xFFFFF5DB : 0xFFD6D1CB);
                m_txtTabs[i].SetFontScale(i == m_nTabIndex - 1 ? 1.2f : 1f);
                // The tab label key joins the shop type number and the 1-based tab number, e.g.
                // shop type 4, tab 2 gives SHOP_EXCHANGE_TAB42.
                m_txtTabs[i].SetText(StringManager.GetString("SHOP_EXCHANGE_TAB" + (int)m_curShopType + (i + 1)));
            }
            else
            {
                m_btnTabs[i].SetVisible(false);
                m_txtTabs[i].SetVisible(false); 
            }            
        }



        // The guild timed tab fills its list from the server reply in GetJunTuanTimeShopMsg, so
        // nothing is drawn here until that message arrives.
        if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
        {
            // The condition text is not touched on this path, so it keeps whatever visibility the
            // previous draw left.
            m_txtRefreshTime.SetVisible(true);
            CS_FactionShopOpen shopMsg = new CS_FactionShopOpen();
            Network.Send(shopMsg);
        }
        else
        {
            // Zeroing the countdown stops OnUpdate from ticking it or sending refresh requests
            // while another tab is shown.
            m_fRefreshTime = 0;
            m_txtRefreshTime.SetVisible(false);
            m_txtMyCondition.SetVisible(false);
            ShowGoods();
        }




    }

    /// <summary>
    /// Sets the shop type, tab count and currency bar, then asks the server for the buy list; the
    /// goods are drawn when the reply arrives in GetShopMsg.
    /// </summary>
    internal void ShowShop(ShopType type)
    {
        // m_nTabIndex is not reset here, so a tab chosen in an earlier shop carries over into the
        // new shop type, and GetShopMsg later redraws with that index.
        m_curShopType = type;

        // Each known shop type sets its tab count and the currencies shown in the money bar. Any
        // other value, including None, skips every branch and keeps the previous m_nTabNum and
        // money bar.
        if (m_curShopType == ShopType.Arena)
        {
            m_nTabNum = 2;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MENGWANG);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_JINJIE);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

            // The bar is shown with Instance(true) and then reached again with Instance(false) to
            // attach it to this panel, so it is parented to the shop window.
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 200, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
        else if (m_curShopType == ShopType.SJZD)
        {
            m_nTabNum = 4;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_WEIMING);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 200, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
        else if (m_curShopType == ShopType.SZRQ)
        {
            m_nTabNum = 0;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_JUNGONG);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 200, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
        else if (m_curShopType == ShopType.JTSD)
        {
            m_nTabNum = 3;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 200, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }

        else if (m_curShopType == ShopType.ServiceWar)
        {
            m_nTabNum = 0;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_ZHAN_PAI);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 300, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }

        else if (m_curShopType == ShopType.QLSD)
        {
            m_nTabNum = 0;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_QILING_JINGHUA);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 300, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
        else if (m_curShopType == ShopType.XYSD)
        {
            m_nTabNum = 0;
            List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_XY_MONEY);
            moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 300, 0f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
            

    	// The market request is sent for every shop type, including the guild shop, whose timed
    	// tab also sends its own faction request from OnSelectTabs.
    	CS_OpenMarket shopMsg = new CS_OpenMarket();
        // The enum value itself is sent as the shop type, for example XYSD goes as 10. All defined
        // values fit in a byte.
        shopMsg.shoptype = (byte)m_curShopType;
		Network.Send(shopMsg);


        // Only the SJZD shop posts this PostInfo event, after its request has been sent.
        if (m_curShopType == ShopType.SJZD)
        {
            PostInfo.Post(PostInfo.EPostType.SHENGZHUANG_SHOP);
        }
    }

    /// <summary>
    /// Handles the reply to CS_OpenMarket sent by ShowShop.
    /// </summary>
    void GetShopMsg(GaldevioPacket p)
    {
        SC_OpenMarket shopMsg = new SC_OpenMarket(p);

        // The whole buy list is replaced, so counts patched earlier by GetBuyResult give way to
        // the server's current list.
        m_buyList = shopMsg.buylist;
        // m_nCondition is the player's value compared against each goods' m_nCondition in
        // ShowGoods, ShowTimeShop, SortGoodsType1 and SortGoodsType7, and ServiceWar also prints
        // it.
        m_nCondition = shopMsg.cond;

        // Redraws the current tab rather than resetting to the first one, so a reopened or
        // refreshed shop keeps its tab.
        OnSelectTabs(m_nTabIndex);
    }

    /// <summary>
    /// Handles replies to CS_FactionShopOpen, which is sent both when the guild timed tab is opened
    /// and when the countdown expires in OnUpdate.
    /// </summary>
    void GetJunTuanTimeShopMsg(GaldevioPacket p)
    {
        SC_FactionShopOpenRet shopMsg = new SC_FactionShopOpenRet(p);

        // Error code 1 clears the normal list and leaves the previous timed stock and refresh flag
        // unchanged.
        if (shopMsg.errorcode == 1)
        {
            m_listGoods.Clear();
            TipsManage.ShowTips(StringManager.GetString("SHOP_EXCHANGE_ERRO1"));
            return;
        }

        // Clearing the flag lets OnUpdate send one more refresh when the new countdown reaches
        // zero.
        m_bSendRefresh = false;
        // A cretime of 0 leaves the countdown stopped, because OnUpdate only ticks while
        // m_fRefreshTime is above 0, and so no automatic refresh follows.
        m_fRefreshTime = shopMsg.cretime;
        m_FactionItemList = shopMsg.itemlist;

        // ShowGoods rechecks the shop type and tab. A reply that arrives after the player left the
        // timed tab therefore redraws the grid of the current tab, not the timed list.
        ShowGoods();
    }

    void GetBuyJunTuanTimeShopMsg(GaldevioPacket p)
    {
        SC_FactionShopBuyRet shopMsg = new SC_FactionShopBuyRet(p);

        if (shopMsg.errorcode != 0)
        {
            // The error code is appended to the string key, so errorcode 3 reads
            // SHOP_EXCHANGE_ERRO3. On this path the stock is left unchanged and nothing is
            // redrawn.
            TipsManage.ShowTips(StringManager.GetString("SHOP_EXCHANGE_ERRO" + shopMsg.errorcode));
            return;
        }

        // The tip and sound need the item config, but the stock update below runs even when the
        // config is missing.
        Item.Config item = Item.GetItem(shopMsg.itemid);
        if (item != null)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"), GameCommon.GetQualityColor(item.m_strName, item.m_uQuality)));
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
        }

        // All entries with the matching id are updated, not only the first.
        for (int index = 0; index < m_FactionItemList.Count;index++ )
        {
            // Both the shared stock and the player's own remaining count are replaced with the
            // server's numbers, and nothing is computed locally.
            if (m_FactionItemList[index].itemid == shopMsg.itemid)
            {
                m_FactionItemList[index].leftnum = shopMsg.leftnum;
                m_FactionItemList[index].myleftnum = shopMsg.myleftnum;
            }
        }

        ShowGoods();
    }

    void OnClickMoney(uint uMoneyID)
    {
        Item.Config pConfig = Item.GetItem(uMoneyID);
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(pConfig);
    }

    /// <summary>
    /// Rebuilds m_GoodsList first, so both drawing paths below work on the freshly filtered and
    /// sorted list for the current shop and tab.
    /// </summary>
    void ShowGoods()
    {
        UpdateGoodsList();

        if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
        {
            ShowTimeShop();
        }
        else
        {
            // Three goods per row, rounded up: 7 goods give 3 rows, the last holding one goods and
            // two hidden cells.
            int line = (m_GoodsList.Count % 3) == 0 ? m_GoodsList.Count / 3 : (m_GoodsList.Count / 3 + 1);

            // The grid is cleared and rebuilt line by line on every call. No cell object survives
            // a redraw, so callbacks and greying set earlier do not carry over.
            m_listTimeGoods.SetVisible(false);
            m_listGoods.SetVisible(true);
            m_listGoods.Clear();
            for (int lineindex = 0; lineindex < line; lineindex++)
            {
                // Each added line comes from the list's template and holds three cells, addressed
                // by the suffixes 1 to 3 on the object names below.
                UIList.Element element = m_listGoods.AddLine(0, false, true);
                for (int index = 0; index < 3; index++)
                {
                    // Names combine the cell number and, for costs, the cost slot, so the second
                    // cost of cell 2 is image_cost22 and txt_cost22.
                    UIIcon icon_item = (UIIcon)element.m_Collection.GetObject("icon_item" + (index + 1), UIObject.UIObjectType.Icon);
                    UIImage image_cost1 = (UIImage)element.m_Collection.GetObject("image_cost" + (index + 1) + "1", UIObject.UIObjectType.Image);
                    UIImage image_cost2 = (UIImage)element.m_Collection.GetObject("image_cost" + (index + 1) + "2", UIObject.UIObjectType.Image);
                    UIText txt_cost1 = (UIText)element.m_Collection.GetObject("txt_cost" + (index + 1) + "1", UIObject.UIObjectType.Text);
                    UIText txt_cost2 = (UIText)element.m_Collection.GetObject("txt_cost" + (index + 1) + "2", UIObject.UIObjectType.Text);
                    UIText txt_name = (UIText)element.m_Collection.GetObject("txt_name" + (index + 1), UIObject.UIObjectType.Text);
                    UIText txt_count = (UIText)element.m_Collection.GetObject("txt_count" + (index + 1), UIObject.UIObjectType.Text);
                    UIText txt_left = (UIText)element.m_Collection.GetObject("txt_left" + (index + 1), UIObject.UIObjectType.Text);

                    // image_bg{n}_1 is the cell's main click target. Its callback is copied to the
                    // _2, _3 and _4 backgrounds so the whole cell responds, and the checks below
                    // clear all four together.
                    UIImage image_bk = (UIImage)element.m_Collection.GetObject("image_bg" + (index + 1) +"_1", UIObject.UIObjectType.Image);

                    // Cells past the end of the goods list in the last row are hidden completely
                    // and get no callbacks.
                    if (m_GoodsList.Count <= lineindex * 3 + index)
                    {
                        icon_item.SetVisible(false);
                        image_cost1.SetVisible(false);
                        image_cost2.SetVisible(false);
                        txt_cost1.SetVisible(false);
                        txt_cost2.SetVisible(false);
                        txt_name.SetVisible(false);
                        txt_count.SetVisible(false);
                        txt_left.SetVisible(false);
                        element.m_Collection.SetObjectVisible("image_bg" + (index + 1) + "_1", false);
                        element.m_Collection.SetObjectVisible("image_bg" + (index + 1) + "_2", false);
                        element.m_Collection.SetObjectVisible("image_bg" + (index + 1) + "_3", false);
                        element.m_Collection.SetObjectVisible("image_bg" + (index + 1) + "_4", false);
                        element.m_Collection.SetObjectVisible("itme_shouqing" + (index + 1), false);
                        element.m_Collection.SetObjectVisible("shop_cishubg" + (index + 1) + "_0", false);
                        element.m_Collection.SetObjectVisible("shop_cishubg" + (index + 1) + "_1", false);
                        continue;
                    }

                    // Flat index into m_GoodsList: row 2, cell 1 (both 0-based) reads goods 2 * 3
                    // + 1 = 7.
                    ShopConfig.GoodsItem goodsInfo = m_GoodsList[lineindex * 3 + index];
                    // When no config is found, the name, icon and cost steps are skipped, but the
                    // remaining-count, condition and level handling below still run for the cell.
                    Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)goodsInfo.m_nType, goodsInfo.m_nItemID);

                    if (itemInfo != null)
                    {
                        icon_item.LoadItem(itemInfo, true);
                        // itemInfo and goodsInfo are declared inside the loop body, so each cell's
                        // callback keeps the goods of that cell.
                        icon_item.m_pCallBack = () => { OnClickItem(itemInfo, (int)goodsInfo.m_nNum); };
                        txt_name.SetText(itemInfo.m_strName);
                        txt_name.SetDefaultColor(GameCommon.GetColor(itemInfo.m_uQuality));
                        txt_count.SetText("x" + goodsInfo.m_nNum);

                        Item.Config pConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)goodsInfo.m_nMoneyType1, goodsInfo.m_nMoneyID1);
                        // The first cost is always drawn. Its text comes from GetCostMoney, which
                        // marks it by whether the player owns enough.
                        image_cost1.Load(Item.GetMoneyIcon((pConfig)), false);
                        txt_cost1.SetText(GetCostMoney(goodsInfo.m_nMoneyType1, goodsInfo.m_nMoneyID1,
                            goodsInfo.m_nMoneyNum1));

                        // The second cost appears only when its money type is nonzero and its icon
                        // path is non-blank. Otherwise the cell falls back to the single-cost
                        // layout, with the first cost moved down by 20.
                        if (goodsInfo.m_nMoneyType2 != 0)
                        {
                            pConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)goodsInfo.m_nMoneyType2, goodsInfo.m_nMoneyID2);
                            string path = Item.GetMoneyIcon(pConfig);
                            if (path.Trim() != "")
                            {
                                image_cost2.Load(path, false);
                                txt_cost2.SetText(GetCostMoney(goodsInfo.m_nMoneyType2, goodsInfo.m_nMoneyID2,
                                    goodsInfo.m_nMoneyNum2));
                                image_cost2.SetVisible(true);
                            }
                            else
                            {
                                //拉下，别遮挡住字体
                                image_cost1.m_fInitY += 20;
                                txt_cost1.m_fInitY += 20;
                                image_cost2.SetVisible(false);
                                txt_cost2.SetVisible(false);
                            }
                        }
                        else
                        {
                            //拉下，别遮挡住字体
                            image_cost1.m_fInitY += 20;
                            txt_cost1.m_fInitY += 20;
                            image_cost2.SetVisible(false);
                            txt_cost2.SetVisible(false);
                        }

                        //碎片特殊处理加上已有碎片信息
                        if (itemInfo.m_Type == Item.ItemType.PartnerSP ||
                            itemInfo.m_Type == Item.ItemType.CommoditySP||
                            itemInfo.m_Type == Item.ItemType.QiLingSP)
                        {
                            // The cast requires these three fragment types to carry an
                            // ItemCommodity.Config; any other config class would throw
                            // InvalidCastException here.
                            var info = (ItemCommodity.Config)itemInfo;

                            uint needComposeNum = info.m_uNeedComposeNum;
                            if (itemInfo.m_Type == Item.ItemType.QiLingSP)
                            {
                                // For QiLing fragments the needed count comes from
                                // QiLingSystemConfig when an entry exists; otherwise the
                                // commodity's m_uNeedComposeNum is kept.
                                var t = QiLingSystemConfig.GetQlBaseBySp(itemInfo.m_uID);
                                if (t != null)
                                {
                                    needComposeNum = t.m_qlspNum;
                                }
                            }

                            var curNum = RoleItem.GetPlayerCommodityCount(itemInfo.m_uID);

                            // Green when the player already holds enough fragments to compose, red
                            // otherwise, e.g. (12/20) is red.
                            var numColorStr = (curNum >= needComposeNum ? "#c66cd00" : "#cff0000");

                            // For 12 held of 20 needed, the suffix is the colour prefix, then
                            // (12/20), then #C.
                            var strNumStr = numColorStr + string.Format("({0}/{1})", curNum, needComposeNum) + "#C";

                            // The suffix is added to the name text set above, so the cell reads
                            // the item name followed by the held and needed counts.
                            string strNameStr = txt_name.m_strText + strNumStr;
                            txt_name.SetText(strNameStr);
                        }
                    }
                    //卖光了变灰
                    int left = GetLeftNum(goodsInfo.m_nID);

                    // left is -1 for unlimited goods and 0 for sold out goods, so any nonzero
                    // value, unlimited included, leaves the cell buyable.
                    if (left != 0)
                    {
                        element.m_Collection.SetObjectVisible("itme_shouqing" + (index + 1), false);
                        // Besides handling the click, this callback serves as the buyable marker.
                        // The condition check below only runs while it is non-null.
                        image_bk.m_pCallBack = () => { OnClickBuy(goodsInfo); };

                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_2", image_bk.m_pCallBack);
                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_3", image_bk.m_pCallBack);
                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_4", image_bk.m_pCallBack);


                        // ServiceWar limits are worded per week and every other shop per day. The
                        // count is inserted through the format placeholder.
                        string txtlimit = (m_curShopType == ShopType.ServiceWar) ? StringManager.GetString("SHOP_LEFT_WEEK_BUY") : StringManager.GetString("SHOP_LEFT_DAY_BUY");
                        // Unlimited goods (-1) get an empty text, which later hides the count
                        // background.
                        string txt = left < 0 ? "" : string.Format(txtlimit, left);
                        txt_left.SetText(txt);
                    }
                    else
                    {
                        // A total limit takes the total-limit text. Otherwise ServiceWar uses its
                        // weekly text and the other shops the plain sold out text. No buy callback
                        // is assigned on this path.
                        string txtover = goodsInfo.m_nTotalMaxBuy > 0 ? StringManager.GetString("SHOP_OVER_BUY_TOTLAL") : (m_curShopType == ShopType.ServiceWar) ? StringManager.GetString("SHOP_OVER_WEEK_BUY") : StringManager.GetString("SHOP_OVER_BUY");
                        txt_left.SetText("#cff0000" + txtover);
                        // Sold out goods get a disabled icon and a grey name, in addition to the
                        // red text.
                        icon_item.SetEnable(false);
                        txt_name.SetDefaultColor(0xFFB2B3B5);
                    }

                    //不满足购买条件了，变暗色，显示需求
                    if (goodsInfo.m_nCondition > 0 && image_bk.m_pCallBack != null)
                    {
                        // Buy permission is evaluated per cell with the same arena reversal as
                        // SortGoodsType1, so a cell whose condition fails loses its callbacks
                        // here.
                        bool allowBuy = false;
                        // The arena compares the other way round: goods are allowed when their
                        // condition value is greater than or equal to the player's, while every
                        // other shop requires the player's value to reach the goods' value.
                        if (m_curShopType == ShopType.Arena)
                            allowBuy = goodsInfo.m_nCondition >= m_nCondition;
                        else
                            allowBuy = goodsInfo.m_nCondition <= m_nCondition;

                        if (!allowBuy)
                        {
                            // All four backgrounds are cleared, so no part of the cell stays
                            // clickable.
                            image_bk.m_pCallBack = null;
                            element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_2", null);
                            element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_3", null);
                            element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_4", null);
                            // The key carries the shop number, so the Arena shop reads
                            // SHOP_NEED_CONDITION1 and the guild shop SHOP_NEED_CONDITION4, each
                            // formatted with the goods' condition value.
                            string txt = "#cff0000" +
                                         string.Format(
                                             StringManager.GetString(("SHOP_NEED_CONDITION" + (int)m_curShopType)),
                                             goodsInfo.m_nCondition);
                            txt_left.SetText(txt);
                        }
                    }

                    // The level check runs last, so its text overwrites both the remaining-count
                    // and the condition text.
                    if (goodsInfo.m_nNeedLevel > RoleInfo.m_uLevel)
                    {
                        // Every sort used by the grid except the QLSD list already drops goods
                        // above the player's level, so in practice this branch only affects QLSD
                        // goods.
                        image_bk.m_pCallBack = null;
                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_2", null);
                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_3", null);
                        element.m_Collection.SetCallBack("image_bg" + (index + 1) + "_4", null);
                        txt_left.SetText(string.Format(StringManager.GetString("SHOP_NEED_LEVEL"), goodsInfo.m_nNeedLevel));
                    }

                    // The count background is hidden whenever the limit text is empty, which is
                    // the case for unlimited goods with left of -1.
                    if (txt_left.m_strText == null || txt_left.m_strText == "" || txt_left.m_bVisible == false)
                    {
                        element.m_Collection.SetObjectVisible("shop_cishubg" + (index + 1) + "_0", false);
                        element.m_Collection.SetObjectVisible("shop_cishubg" + (index + 1) + "_1", false);
                    }
                }
            }

            // AdjustSize runs before the slider is restored so the scroll range matches the new
            // content. m_fSlider is only written in GetBuyResult, so other redraws restore the
            // position saved at the last purchase, or 0 before any purchase.
            m_listGoods.AdjustSize();
            //重设回滚的量
            m_listGoods.m_Scroll.SetSlider(m_fSlider, 0);

            // Only ServiceWar shows the player's own condition value under the grid.
            if (m_curShopType == ShopType.ServiceWar)
            {
                m_txtMyCondition.SetVisible(true);
                m_txtMyCondition.SetText(StringManager.GetString("SERVICE_WAR_HIGHEST_SCORE")+":"+m_nCondition);
            }

            // Red dots are refreshed after every grid draw, and ShowTimeShop does the same for the
            // timed list.
            UpdateRedPoint();
        }
    }

    /// <summary>
    /// Draws the guild timed stock one goods per line. It relies on m_GoodsList having been built
    /// by SortGoodsType2 from m_FactionItemList.
    /// </summary>
    void ShowTimeShop()
    {
        // The timed list is rebuilt from scratch and the grid is hidden, so the two lists never
        // show together.
        m_listTimeGoods.Clear();
        m_listTimeGoods.SetVisible(true);
        m_listGoods.SetVisible(false);
        for (int lineindex = 0; lineindex < m_GoodsList.Count; lineindex++)
        {
            UIList.Element element = m_listTimeGoods.AddLine(0, false, true);
            // Object names carry no cell suffix here, because each line holds a single goods.
            UIIcon icon_item = (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
            UIImage image_cost1 = (UIImage)element.m_Collection.GetObject("image_cost1", UIObject.UIObjectType.Image);
            UIText txt_cost1 = (UIText)element.m_Collection.GetObject("txt_cost1", UIObject.UIObjectType.Text);
            UIText txt_name = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText txt_count = (UIText)element.m_Collection.GetObject("txt_count", UIObject.UIObjectType.Text);
            UIText txt_left = (UIText)element.m_Collection.GetObject("txt_left", UIObject.UIObjectType.Text);

            UIText txt_num1 = (UIText)element.m_Collection.GetObject("txt_num1", UIObject.UIObjectType.Text);
            UIText txt_num2 = (UIText)element.m_Collection.GetObject("txt_num2", UIObject.UIObjectType.Text);
            UIText txt_desc = (UIText)element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
            UIText txt_buy = (UIText)element.m_Collection.GetObject("txt_buy", UIObject.UIObjectType.Text);
            UIButton btn_buy = (UIButton)element.m_Collection.GetObject("btn_buy", UIObject.UIObjectType.Button);

            ShopConfig.GoodsItem goodsInfo = m_GoodsList[lineindex];
            Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)goodsInfo.m_nType, goodsInfo.m_nItemID);
            if (itemInfo != null)
            {
                icon_item.LoadItem(itemInfo, true);
                icon_item.m_pCallBack = () => { OnClickItem(itemInfo, (int)goodsInfo.m_nNum); };
                txt_name.SetText(itemInfo.m_strName);
                txt_name.SetDefaultColor(GameCommon.GetColor(itemInfo.m_uQuality));
                txt_desc.SetText(itemInfo.m_strDesc);
                txt_count.SetText("x" + goodsInfo.m_nNum);

                // Partner and commodity fragments show held over needed, for example 3/10. Other
                // items show the player's money or item count for the reward type.
                if (itemInfo.m_Type == Item.ItemType.PartnerSP)
                {
                    ItemCommodity.Config info = ItemCommodity.GetCommodity(goodsInfo.m_nItemID);
                    if (info != null)
                        txt_num2.SetText(Item.GetItemCount(itemInfo).ToString() + "/" + info.m_uNeedComposeNum);
                }
                else if (itemInfo.m_Type == Item.ItemType.CommoditySP)
                {
                    ItemCommodity.Config info = ItemCommodity.GetCommodity(goodsInfo.m_nItemID);
                    if (info != null)
                        txt_num2.SetText(Item.GetItemCount(itemInfo).ToString() + "/" + info.m_uNeedComposeNum);
                }
                else
                    txt_num2.SetText(RoleInfo.GetMoneyCount((RewardManager.ERewardType)goodsInfo.m_nType, itemInfo.m_uID).ToString());

                // The server stock entry supplies both the shared and the personal counts. Without
                // an entry, the button keeps its template state and callback.
                FacShopItem facItem = GetFationGoods(goodsInfo.m_nID);
                if (facItem != null)
                {
                    // txt_num1 shows the shared stock left, and the purchase limit check below
                    // uses the player's own remaining count.
                    txt_num1.SetText(facItem.leftnum.ToString());

                    if (facItem.myleftnum != 0)
                    {
                        element.m_Collection.SetObjectVisible("itme_shouqing", false);
                        // Each line's button buys its own goods, because goodsInfo is declared
                        // inside the loop.
                        btn_buy.m_pCallBack = () => { OnClickBuy(goodsInfo); };
                        btn_buy.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_NORMAL);

                        string txt = facItem.myleftnum < 0 ? "" : string.Format(StringManager.GetString("SHOP_LEFT_DAY_BUY"), facItem.myleftnum);
                        txt_left.SetText(txt);
                    }
                    else
                    {
                        btn_buy.m_pCallBack = null;
                        // The pressed state serves as the disabled marker in this list. The
                        // condition check below reads GetState to skip goods already greyed out.
                        btn_buy.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_PRESSED);
                        txt_left.SetText("#cff0000" + StringManager.GetString("SHOP_OVER_BUY"));
                        txt_desc.SetText("");
                        icon_item.SetEnable(false);
                        txt_name.SetDefaultColor(0xFFB2B3B5);
                    }
                }

                // Only buttons not yet disabled by the sold out branch are checked, so a sold out
                // line keeps its sold out text.
                if (goodsInfo.m_nCondition > 0 && btn_buy.GetState() != UIButton.BUTTON_STATE.BUTTON_STATE_PRESSED)
                {
                    // This list is shown only for the guild shop, so the plain comparison is used:
                    // the player's value must reach the goods' condition.
                    bool allowBuy = goodsInfo.m_nCondition <= m_nCondition;

                    if (!allowBuy)
                    {
                        btn_buy.m_pCallBack = null;
                        btn_buy.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_PRESSED);

                        string txt = "#cff0000" +
                                     string.Format(
                                         StringManager.GetString(("SHOP_NEED_CONDITION" + (int)m_curShopType)),
                                         goodsInfo.m_nCondition);
                        txt_left.SetText(txt);
                    }
                }

                // SortGoodsType2 does not filter by level, so goods above the player's level reach
                // this list and are disabled here with the level text.
                if (goodsInfo.m_nNeedLevel > RoleInfo.m_uLevel)
                {
                    btn_buy.m_pCallBack = null;
                    btn_buy.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_PRESSED);
                    txt_left.SetText(string.Format(StringManager.GetString("SHOP_NEED_LEVEL"), goodsInfo.m_nNeedLevel));
                }

                // Only the first cost is drawn here, while CheckMoneyEnough still checks both
                // currencies when a buy is clicked.
                Item.Config pConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)goodsInfo.m_nMoneyType1, goodsInfo.m_nMoneyID1);
                image_cost1.Load(Item.GetMoneyIcon((pConfig)), false);
                txt_cost1.SetText(GetCostMoney(goodsInfo.m_nMoneyType1, goodsInfo.m_nMoneyID1, goodsInfo.m_nMoneyNum1));
            }
        }
        // Sizes the list to its new lines, then refreshes the red dots as the grid path does.
        m_listTimeGoods.AdjustSize();
        UpdateRedPoint();
    }

    /// <summary>
    /// Opens the detail window that matches the item type. num, the goods' pack size, only reaches
    /// the generic item info layer.
    /// </summary>
    void OnClickItem(Item.Config item, int num)
    {
        if (item.m_Type == Item.ItemType.Equip)
        {
            ItemEquip.Config pEquip = ItemEquip.GetEquip(item.m_uID);
            if (pEquip != null)
                IGameUI<ItemEquipDetailMain>.Instance(true).SetEquip(pEquip);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            ItemFabao.Config pFabao = ItemFabao.GetFabao(item.m_uID);
            if (pFabao != null)
                IGameUI<ItemFabaoConfigDetailMain>.Instance(true).SetFabao(pFabao);
        }
        else if (item.m_Type == Item.ItemType.CommoditySP)
        {
            ItemCommodity.Config pCom = ItemCommodity.GetCommodity(item.m_uID);
            if (pCom != null)
            {
                // Commodity fragments open the equipment source view or the partner fragment view
                // by m_ComPos, and any other m_ComPos opens nothing.
                if (pCom.m_ComPos == "equipmentsp")
                    IGameUI<ItemEquipDetailMain>.Instance(true).ShowGetway(pCom);
                else if (pCom.m_ComPos == "partnersp")
                    IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(pCom.m_uID);
            }
        }
        else if (item.m_Type == Item.ItemType.EnergySP)
        {
            ItemCommodity.Config pCom = ItemCommodity.GetCommodity(item.m_uID);
            if (pCom != null)
                IGameUI<ItemFabaoConfigDetailMain>.Instance(true).ShowGetway(pCom);
        }
        else if (item.m_Type == Item.ItemType.PartnerSP)
        {
            IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Partner)
        {
            Partner.Config partnerConfig = Partner.GetPartnerItem(item.m_uID);
            if (partnerConfig != null)
            {
                // These three partner ids open the generic item info layer with the pack size
                // instead of the partner detail window.
                if ((  partnerConfig.m_uID == 24511)
                    || (partnerConfig.m_uID == 24521)
                    || (partnerConfig.m_uID == 24531))
                    IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item, num);
                else
                    IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo(partnerConfig.m_uID);
            }
        }
        else
            IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item, num);
    }

    /// <summary>
    /// Reached from a grid cell or a timed-list button. The money check runs before any buy dialog
    /// opens.
    /// </summary>
    void OnClickBuy(ShopConfig.GoodsItem item)
    {
        //新手引导添加
        if (GuideManager.GetGuideListID() == 22)
        {
            // When guide list 22 is active, clicking buy completes it and starts guide list 0.
            // GetBuyResult runs the same check when the reply arrives.
            GuideManager.CompleteGuide(22);
            GuideManager.StartGuideList(0);
        }


        // Partner capacity and both currencies are checked on the client before any dialog opens;
        // when one fails, the check itself opens the shortfall dialog.
        if (!CheckMoneyEnough(item))
            return;

        // The remaining count decides which dialog opens. Both dialogs report back to BuyGoods,
        // directly or through BuyGoodsOne.
        int left = GetLeftNum(item.m_nID);
        // With exactly one purchase left the single confirm dialog is used; otherwise, including
        // unlimited (-1), the quantity selector opens.
        if (left == 1)
            IGameUI<UIShopBuyItem>.Instance(true).OpenBuyItem(item, BuyGoodsOne);
        else
            IGameUI<UIShopSelectNum>.Instance(true).OpenSelectNum(item, BuyGoods);
    }

    /// <summary>
    /// Adapts the one-argument confirm callback to BuyGoods with a quantity of 1.
    /// </summary>
    void BuyGoodsOne(uint id)
    {
        BuyGoods(id, 1);
    }

    /// <summary>
    /// Sends the purchase to the server without changing any local state. The redraw happens in the
    /// reply handlers.
    /// </summary>
    void BuyGoods(uint id, uint selNum)
    {
        // The guild timed shop sends only the id, so its purchases are always one unit regardless
        // of selNum.
        if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
        {
            CS_FactionShopBuy msg = new CS_FactionShopBuy();
            msg.itemid = id;
            Network.Send(msg);
        }
        else
        {
            // Normal shops send the shop type, the goods id and the chosen quantity, and the reply
            // arrives in GetBuyResult.
            CS_MarketBuyGoods msg = new CS_MarketBuyGoods();
            msg.shoptype = (byte)m_curShopType;
            // The goods id is narrowed to a byte here, so only ids 0 to 255 reach the server
            // unchanged; a larger id such as 300 would be sent as 44.
            msg.itemid = (byte)id;
            // The selected quantity is sent as an int, and GetBuyResult multiplies the server's
            // num by the pack size for the tip.
            msg.num = (int)selNum;
            Network.Send(msg);
        }
    }

    /// <summary>
    /// Handles SC_MarketBuyOk for every shop that uses the grid.
    /// </summary>
    void GetBuyResult(GaldevioPacket p)
    {
        //新手引导添加
        if (GuideManager.GetGuideListID() == 22)
        {
            GuideManager.CompleteGuide(22);
            GuideManager.StartGuideList(0);
        }


        SC_MarketBuyOk buyMsg = new SC_MarketBuyOk(p);
        // GetGoodsItem uses the shop type and tab current when the reply arrives. A null result
        // skips only the tip and sound; the count update and redraw still run.
        ShopConfig.GoodsItem buyItem = GetGoodsItem(buyMsg.itemid);
        // A left of -1 from the server means the goods has no limit, so the buy list is only
        // updated for limited goods.
        if (buyMsg.left != -1)
        {
            // The returned count replaces the stored entry for that goods id. If there is no
            // entry, one is appended, so GetLeftNum prefers it over the configured limit from then
            // on.
            bool notfound = true;
            for (int index = 0; index < m_buyList.Count; index++)
            {
                if (m_buyList[index].itemid == buyMsg.itemid)
                {
                    // The cast to uint is safe here only because -1 was excluded above; other
                    // negative values would wrap.
                    m_buyList[index].left = (uint)buyMsg.left;
                    notfound = false;
                    break;
                }
            }
            if (notfound)
            {
                OneBuyItem bitem = new OneBuyItem();
                bitem.itemid = buyMsg.itemid;
                bitem.left = (uint)buyMsg.left;
                m_buyList.Add(bitem);
            }
        }
        if (buyItem != null)
        {
            Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)buyItem.m_nType, buyItem.m_nItemID);
            if (itemInfo != null)
                TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"), GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality) + "x" + GameCommon.changeWan((uint)buyMsg.num * buyItem.m_nNum)));
            // The sound plays whenever the goods is known, even if its item config is missing.
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
        }

        // The scroll position is saved before ShowGoods rebuilds the list, which restores it
        // through SetSlider so the player is not scrolled back to the top after each purchase.
        m_fSlider = m_listGoods.m_Scroll.m_fSlider;
        ShowGoods();
    }

    /// <summary>
    /// Maps an id to the configured goods for the current shop and tab; returns null for shop types
    /// without a table.
    /// </summary>
    ShopConfig.GoodsItem GetGoodsItem(uint id)
    {
        if (m_curShopType == ShopType.Arena)
            return ShopConfig.GetArenaItem(id);
        else if (m_curShopType == ShopType.JTSD && m_nTabIndex != 2)
            return ShopConfig.GetJuanTuanItem(id);
        else if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
            return ShopConfig.GetJuanTuanTimeItem(id);
        else if (m_curShopType == ShopType.SJZD)
            return ShopConfig.GetWeiMingItem(id);
        else if (m_curShopType == ShopType.SZRQ)
            return ShopConfig.GetJunGongItem(id);
        else if (m_curShopType == ShopType.ServiceWar)
            return ShopConfig.GetKuaFuItem(id);
        else if (m_curShopType == ShopType.QLSD)
            return ShopConfig.GetQiLingItem(id);
        else if (m_curShopType == ShopType.XYSD)
            return ShopConfig.GetXingYuItem(id);
        return null;
    }

    /// <summary>
    /// Returns the remaining purchases for a goods id: the guild timed stock uses the player's own
    /// left count, other shops use the server buy list and then the config. -1 means no limit, 0
    /// means sold out.
    /// </summary>
    internal int GetLeftNum(uint id)
    {
        // Starts as -1, so an id found in neither the buy list nor the config counts as unlimited.
        int left = -1;
        if (m_curShopType == ShopType.JTSD && m_nTabIndex == 2)
        {
            FacShopItem item = GetFationGoods(id);
            // Assumes the id is present in m_FactionItemList; GetFationGoods returns null for an
            // unknown id and this dereference would then throw.
            left = (int)item.myleftnum;
        }
        else
        {
            for (int index = 0; index < m_buyList.Count; index++)
            {
                if (m_buyList[index].itemid == id)
                {
                    // A stored entry returns at once, so the server-reported remaining count
                    // always overrides the configured limit below.
                    return (int)m_buyList[index].left;
                }
            }

            if (left == -1)
            {
                ShopConfig.GoodsItem item = GetGoodsItem(id);
                if (item != null)
                {
                    // Total limit takes precedence over the per-period limit: m_nTotalMaxBuy 5
                    // with m_nMaxBuy 2 gives 5. A configured 0 for both is mapped to -1, meaning
                    // unlimited.
                    left = (int)(item.m_nTotalMaxBuy > 0 ? item.m_nTotalMaxBuy : item.m_nMaxBuy);
                    left = (left == 0) ? -1 : left;
                }
            }
        }
        return left;
    }

    /// <summary>
    /// Builds m_GoodsList for the current shop type and tab; each branch uses its own filter and
    /// order and returns early, and XYSD and the remaining tabs fall through to SortGoodsType1.
    /// </summary>
    void UpdateGoodsList()
    {
        // Each branch assigns the ShopConfig list itself to AllGoodsList. The sort methods only
        // read it and write into m_GoodsList, so the config order is left untouched.
        List<ShopConfig.GoodsItem> AllGoodsList = new List<ShopConfig.GoodsItem>();

        if (m_curShopType == ShopType.Arena)
        {
            AllGoodsList = ShopConfig.m_ArenaItems;
            // Arena tab 1 uses the fragment-first order of SortGoodsType3, which does not group
            // sold out goods. The other Arena tabs fall through to SortGoodsType1.
            if (m_nTabIndex == 1)           //碎片筛选
            {
                SortGoodsType3(AllGoodsList);
                return;
            }
        }
        else if (m_curShopType == ShopType.SJZD)
        {
            AllGoodsList = ShopConfig.m_WeiMingItems;
            if (m_nTabIndex == 1)           //碎片筛选
            {
                SortGoodsType4(AllGoodsList);
                return;
            }
            else if (m_nTabIndex == 2 || m_nTabIndex == 3)
            {
                // SJZD tab 1 uses SortGoodsType4, tabs 2 and 3 use SortGoodsType6, and tab 4 falls
                // through to SortGoodsType1.
                SortGoodsType6(AllGoodsList);
                return;
            }
        }
        else if (m_curShopType == ShopType.SZRQ)
        {
            AllGoodsList = ShopConfig.m_JunGongItems;
            if (m_nTabIndex == 1)           //碎片筛选
            {
                SortGoodsType5(AllGoodsList);
                return;
            }
        }
        else if (m_curShopType == ShopType.JTSD)
        {
            AllGoodsList = ShopConfig.m_JunTuanItems;
            // The timed tab ignores the config list and builds from the latest server stock
            // instead.
            if (m_nTabIndex == 2)
            {
                SortGoodsType2();
                return;
            }
        }
        else if(m_curShopType==ShopType.ServiceWar)
        {
            AllGoodsList = ShopConfig.m_KuaFuItems;
            // ServiceWar shows no tabs, so its goods are filtered on whatever m_nTabIndex holds,
            // which is 1 unless an earlier shop changed it.
            SortGoodsType7(AllGoodsList);
            return;
            
        }
        else if (m_curShopType == ShopType.QLSD)
        {
            AllGoodsList = ShopConfig.m_QiLingItems;

            // QLSD copies every configured goods into m_GoodsList, so goods above the player's
            // level reach ShowGoods, which disables them there.
            m_GoodsList.Clear();
            // This shop lists every configured goods sorted only by id, with no tab, level or
            // limit filtering.
            m_GoodsList.AddRange(AllGoodsList);

            m_GoodsList.Sort(delegate(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
            {
                return a.m_nID.CompareTo(b.m_nID);
            });

            return;
        }
        else if (m_curShopType == ShopType.XYSD)
        {
            AllGoodsList = ShopConfig.m_XingYuItems;

        }

        // XYSD, SZRQ tabs other than 1 and JTSD tabs other than 2 all use the buyable, blocked and
        // sold out grouping of SortGoodsType1.
        SortGoodsType1(AllGoodsList);
    }

    /// <summary>
    /// Ordering is buyable goods, then goods whose condition is not met, then sold out goods, each
    /// group sorted by condition and id. Goods above the player's level are left out.
    /// </summary>
    void SortGoodsType1(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        // Goods are split into three groups, and each group is sorted separately before they are
        // joined, so the grouping always wins over the sort key.
        List<ShopConfig.GoodsItem> NoBuyGoodsList = new List<ShopConfig.GoodsItem>();
        List<ShopConfig.GoodsItem> OverBuyGoodsList = new List<ShopConfig.GoodsItem>();
        m_GoodsList.Clear();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            // Only goods on the current tab and at or below the player's level are kept. For
            // example, goods needing level 40 are left out for a level 35 player.
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                int left = GetLeftNum(item.m_nID);

                if (left == 0)
                {
                    OverBuyGoodsList.Add(item);
                    continue;
                }

                // Goods with condition 0 always land in the buyable group.
                bool needConditionOver = false;
                if (item.m_nCondition != 0)
                {
                    // Same reversed arena comparison as in ShowGoods, so goods that pass here are
                    // the ones the grid leaves clickable.
                    if (m_curShopType == ShopType.Arena)
                        needConditionOver = item.m_nCondition >= m_nCondition;
                    else
                        needConditionOver = item.m_nCondition <= m_nCondition;

                }
                else
                    needConditionOver = true;

                if (needConditionOver)
                    m_GoodsList.Add(item);
                else
                    NoBuyGoodsList.Add(item);
            }
        }

        // For example, buyable goods id 5 with condition 0 and id 3 with condition 10 sort as 5
        // then 3, since the condition is compared before the id.
        GoodsComparer compare = new GoodsComparer();
        m_GoodsList.Sort(compare);
        NoBuyGoodsList.Sort(compare);
        OverBuyGoodsList.Sort(compare);
        m_GoodsList.AddRange(NoBuyGoodsList);
        m_GoodsList.AddRange(OverBuyGoodsList);
    }

    /// <summary>
    /// Lists only goods present in the latest server stock; ids missing from the config are
    /// skipped.
    /// </summary>
    void SortGoodsType2()
    {
        // Every server stock entry with a config is listed, with no tab or level filter and no
        // sold out grouping. The list is ordered by condition and then goods id.
        m_GoodsList.Clear();
        for (int i = 0; i < m_FactionItemList.Count; i++)
        {
            ShopConfig.GoodsItem item = ShopConfig.GetJuanTuanTimeItem(m_FactionItemList[i].itemid);
            if (item != null)
                m_GoodsList.Add(item);
        }

        GoodsComparer compare = new GoodsComparer();
        m_GoodsList.Sort(compare);
    }

    /// <summary>
    /// Partner fragments come first by quality then item id, followed by other goods by item id and
    /// then costs.
    /// </summary>
    void SortGoodsType3(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        // Partner fragments and other goods are collected separately. Goods whose item config is
        // missing are dropped, and sold out goods stay in place.
        List<ShopConfig.GoodsItem> NormalGoodsList = new List<ShopConfig.GoodsItem>();
        List<CGoodsItem> TempGoodsList = new List<CGoodsItem>();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nType, item.m_nItemID);
                if (itemInfo != null)
                {
                    if (itemInfo.m_Type == Item.ItemType.PartnerSP)
                    {
                        CGoodsItem csItem = new CGoodsItem();
                        csItem.m_GoodsInfo = item;
                        csItem.m_ItemInfo = itemInfo;
                        TempGoodsList.Add(csItem);
                    }
                    else
                        NormalGoodsList.Add(item);
                }
            }
        }

        // Fragments go from lowest to highest quality, and ties are ordered by item id.
        TempGoodsList.Sort(delegate(CGoodsItem a, CGoodsItem b)
        {
            int result = a.m_ItemInfo.m_uQuality.CompareTo(b.m_ItemInfo.m_uQuality);
            if (result == 0)
            {
                result = a.m_ItemInfo.m_uID.CompareTo(b.m_ItemInfo.m_uID);
            }
            return result;
        });

        // Same item id offered more than once is ordered by the second cost and then the first
        // cost, both ascending.
        NormalGoodsList.Sort(delegate(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
        {
            int result = a.m_nItemID.CompareTo(b.m_nItemID);
            if (result == 0)
            {
                result = a.m_nMoneyNum2.CompareTo(b.m_nMoneyNum2);
                if (result == 0)
                {
                    result = a.m_nMoneyNum1.CompareTo(b.m_nMoneyNum1);
                }
            }
            return result;
        });


        m_GoodsList.Clear();
        for (int i = 0; i < TempGoodsList.Count; i++)
        {
            m_GoodsList.Add(TempGoodsList[i].m_GoodsInfo);
        }

        m_GoodsList.AddRange(NormalGoodsList);
    }

    /// <summary>
    /// Builds three groups in this order: the two listed item ids, then equipment-like items, then
    /// all other items. Goods without an item config are dropped.
    /// </summary>
    void SortGoodsType4(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        List<ShopConfig.GoodsItem> NormalGoodsList = new List<ShopConfig.GoodsItem>();
        List<ShopConfig.GoodsItem> HuangXinZhanGoodsList = new List<ShopConfig.GoodsItem>();
        List<ShopConfig.GoodsItem> EquipGoodsList = new List<ShopConfig.GoodsItem>();
        List<CGoodsItem> TempGoodsList = new List<CGoodsItem>();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nType, item.m_nItemID);
                if (itemInfo != null)
                {
                    // These two item ids are placed before equipment and other goods.
                    if (itemInfo.m_uID == 40048 || itemInfo.m_uID == 40049)
                        HuangXinZhanGoodsList.Add(item);
                    else if (itemInfo.m_Type == Item.ItemType.Equip || itemInfo.m_Type == Item.ItemType.CommoditySP || itemInfo.m_Type == Item.ItemType.Fabao || itemInfo.m_Type == Item.ItemType.EnergySP)
                        EquipGoodsList.Add(item);
                    else
                    {
                        CGoodsItem csItem = new CGoodsItem();
                        csItem.m_GoodsInfo = item;
                        csItem.m_ItemInfo = itemInfo;
                        TempGoodsList.Add(csItem);
                    }
                }
            }
        }

        // The remaining items go from lowest to highest quality and then by item id. The two
        // groups above are ordered only by item id.
        TempGoodsList.Sort(delegate(CGoodsItem a, CGoodsItem b)
        {
            int result = a.m_ItemInfo.m_uQuality.CompareTo(b.m_ItemInfo.m_uQuality);
            if (result == 0)
            {
                result = a.m_ItemInfo.m_uID.CompareTo(b.m_ItemInfo.m_uID);
            }
            return result;
        });

        HuangXinZhanGoodsList.Sort(delegate(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
        {
            return a.m_nItemID.CompareTo(b.m_nItemID);
        });

        EquipGoodsList.Sort(delegate(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
        {
            return a.m_nItemID.CompareTo(b.m_nItemID);
        });

        // NormalGoodsList is empty until it receives the sorted remaining items, so it holds only
        // that group when appended last.
        m_GoodsList.Clear();
        m_GoodsList.AddRange(HuangXinZhanGoodsList);
        m_GoodsList.AddRange(EquipGoodsList);
        for (int i = 0; i < TempGoodsList.Count; i++)
        {
            NormalGoodsList.Add(TempGoodsList[i].m_GoodsInfo);
        }

        m_GoodsList.AddRange(NormalGoodsList);
    }

    /// <summary>
    /// Partners and partner fragments come first, from highest to lowest quality. All other items
    /// follow from lowest to highest quality and then by pack size.
    /// </summary>
    void SortGoodsType5(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        List<CGoodsItem> HallPoolGoodsList = new List<CGoodsItem>();
        List<CGoodsItem> NomalGoodsList = new List<CGoodsItem>();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nType, item.m_nItemID);

                if (itemInfo != null)
                {
                    if (itemInfo.m_Type == Item.ItemType.Partner || itemInfo.m_Type == Item.ItemType.PartnerSP)
                    {
                        CGoodsItem csItem = new CGoodsItem();
                        csItem.m_GoodsInfo = item;
                        csItem.m_ItemInfo = itemInfo;
                        HallPoolGoodsList.Add(csItem);
                    }
                    else
                    {
                        CGoodsItem csItem = new CGoodsItem();
                        csItem.m_GoodsInfo = item;
                        csItem.m_ItemInfo = itemInfo;
                        NomalGoodsList.Add(csItem);
                    }
                }
            }
        }

        HallPoolGoodsList.Sort(delegate(CGoodsItem a, CGoodsItem b)
        {
            // Negated comparison sorts by quality from highest to lowest.
            int result = -a.m_ItemInfo.m_uQuality.CompareTo(b.m_ItemInfo.m_uQuality);
            if (result == 0)
            {
                result = a.m_ItemInfo.m_uID.CompareTo(b.m_ItemInfo.m_uID);
            }
            return result;
        });

        // The other items are sorted ascending, unlike the partner group above.
        NomalGoodsList.Sort(delegate(CGoodsItem a, CGoodsItem b)
        {
            int result = a.m_ItemInfo.m_uQuality.CompareTo(b.m_ItemInfo.m_uQuality);
            if (result == 0)
            {
                result = a.m_GoodsInfo.m_nNum.CompareTo(b.m_GoodsInfo.m_nNum);
            }
            return result;
        });

        m_GoodsList.Clear();
        for (int i = 0; i < HallPoolGoodsList.Count; i++)
        {
            m_GoodsList.Add(HallPoolGoodsList[i].m_GoodsInfo);
        }
        for (int i = 0; i < NomalGoodsList.Count; i++)
        {
            m_GoodsList.Add(NomalGoodsList[i].m_GoodsInfo);
        }
    }

    /// <summary>
    /// Lists all goods on the tab at or below the player's level, from highest to lowest quality
    /// and then by item id. Goods without an item config are dropped.
    /// </summary>
    void SortGoodsType6(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        List<CGoodsItem> NomalGoodsList = new List<CGoodsItem>();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nType, item.m_nItemID);
                if (itemInfo != null)
                {
                    CGoodsItem csItem = new CGoodsItem();
                    csItem.m_GoodsInfo = item;
                    csItem.m_ItemInfo = itemInfo;
                    NomalGoodsList.Add(csItem);
                }
            }
        }

        NomalGoodsList.Sort(delegate(CGoodsItem a, CGoodsItem b)
        {
            int result = -a.m_ItemInfo.m_uQuality.CompareTo(b.m_ItemInfo.m_uQuality);
            if (result == 0)
            {
                result = a.m_ItemInfo.m_uID.CompareTo(b.m_ItemInfo.m_uID);
            }
            return result;
        });

        m_GoodsList.Clear();
        for (int i = 0; i < NomalGoodsList.Count; i++)
        {
            m_GoodsList.Add(NomalGoodsList[i].m_GoodsInfo);
        }
    }

    /// <summary>
    /// Same grouping as SortGoodsType1 but each group is ordered by the configured weight.
    /// </summary>
    void SortGoodsType7(List<ShopConfig.GoodsItem> AllGoodsList)
    {
        List<ShopConfig.GoodsItem> NoBuyGoodsList = new List<ShopConfig.GoodsItem>();
        List<ShopConfig.GoodsItem> OverBuyGoodsList = new List<ShopConfig.GoodsItem>();
        m_GoodsList.Clear();
        for (int i = 0; i < AllGoodsList.Count; i++)
        {
            ShopConfig.GoodsItem item = AllGoodsList[i];
            if (item.m_nTab == m_nTabIndex && item.m_nNeedLevel <= RoleInfo.m_uLevel)
            {
                int left = GetLeftNum(item.m_nID);
                if (left == 0)
                {
                    OverBuyGoodsList.Add(item);
                    continue;
                }

                bool needConditionOver = false;
                if (item.m_nCondition != 0)
                {
                    if (m_curShopType == ShopType.Arena)
                        needConditionOver = item.m_nCondition >= m_nCondition;
                    else
                        needConditionOver = item.m_nCondition <= m_nCondition;

                }
                else
                    needConditionOver = true;

                if (needConditionOver)
                    m_GoodsList.Add(item);
                else
                    NoBuyGoodsList.Add(item);
            }
        }

        // GoodsComparer2 compares only m_nWeight, and List.Sort is not stable, so goods with equal
        // weight have no fixed order relative to each other.
        GoodsComparer2 compare = new GoodsComparer2();
        m_GoodsList.Sort(compare);
        NoBuyGoodsList.Sort(compare);
        OverBuyGoodsList.Sort(compare);
        m_GoodsList.AddRange(NoBuyGoodsList);
        m_GoodsList.AddRange(OverBuyGoodsList);
    }

    /// <summary>
    /// Linear search of the server stock by goods id. The first match is returned, or null when the
    /// id is absent.
    /// </summary>
    FacShopItem GetFationGoods(uint id)
    {
        for (int i = 0; i < m_FactionItemList.Count; i++)
        {
            if (m_FactionItemList[i].itemid == id)
            {
                return m_FactionItemList[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Returns the cost number wrapped in a colour prefix. Ownership comes from the player's
    /// commodity count for Commodity items, or from one RoleInfo counter per listed id for AutoUse
    /// items.
    /// </summary>
    string GetCostMoney(uint type, uint id, uint num)
    {
        Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
        // Stays 0 for other item types and unlisted ids, so their cost always takes the second
        // colour unless num is 0.
        uint ownNum = 0;
        // pItem is dereferenced without a null check, so the money type and id must resolve to a
        // config.
        if (pItem.m_Type == Item.ItemType.Commodity)
        {
            ownNum = RoleItem.GetPlayerCommodityCount(pItem.m_uID);
        }
        else if (pItem.m_Type == Item.ItemType.AutoUse)
        {
            // Each listed id reads exactly one RoleInfo counter. CheckOneMoney uses the same
            // id-to-counter pairs, so the colour and the buy check agree for these ids.
            if (pItem.m_uID == 50001)
                ownNum = RoleInfo.m_uMoney;
            else if (pItem.m_uID == 50002)
                ownNum = RoleInfo.m_uDiamond;
            else if (pItem.m_uID == 50003)
                ownNum = RoleInfo.m_uCanjuan;
            else if (pItem.m_uID == 50004)
                ownNum = RoleInfo.m_uYongMoney;
            else if (pItem.m_uID == 50005)
                ownNum = RoleInfo.m_uJunGong;
            else if (pItem.m_uID == 50013)
                ownNum = RoleInfo.m_uJuntuan;
            else if (pItem.m_uID == 50006)
                ownNum = RoleInfo.m_uDreamMoney;
            else if (pItem.m_uID == 50007)
                ownNum = RoleInfo.m_uPrestige;
            else if (pItem.m_uID == 50017)
                ownNum = RoleInfo.m_uZhanPai;
            else if (pItem.m_uID == 50021)
                ownNum = RoleInfo.m_uQLJH;
            else if (pItem.m_uID == 50022)
                ownNum = RoleInfo.m_uXYMoney;
        }
        // Cost is shown yellow when affordable and red otherwise; ids not listed here count as 0
        // owned and so show red.
        return ownNum >= num ? "#cffd908" + num : "#cff0000" + num;
    }

    /// <summary>
    /// Returns false to stop OnClickBuy. Any shortfall dialog has already been opened by this
    /// point.
    /// </summary>
    bool CheckMoneyEnough(ShopConfig.GoodsItem item)
    {
        // Reward type 1 goods are refused when the partner check reports no capacity.
        if (item.m_nType == 1 && RolePartner.CheckpPartnerCapacity())
        {
            return false;
        }
        // The && stops at the first failing currency, so at most one shortfall dialog opens per
        // click.
        return CheckOneMoney(item.m_nMoneyType1, item.m_nMoneyID1, item.m_nMoneyNum1) &&
               CheckOneMoney(item.m_nMoneyType2, item.m_nMoneyID2, item.m_nMoneyNum2);
    }

    bool CheckOneMoney(uint type, uint id, uint num)
    {
        // A money type of 0 means no second currency, so the check passes.
        if (type == 0)
            return true;
        bool buyenough = true;
        // pItem is dereferenced below, so a nonzero money type and id must resolve to a config.
        Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

        // Only Commodity items and the listed AutoUse ids can fail. Other item types and unlisted
        // ids keep buyenough true and pass.
        if (pItem.m_Type == Item.ItemType.Commodity && RoleItem.GetPlayerCommodityCount(pItem.m_uID) < num)
            buyenough = false;
        else if (pItem.m_Type == Item.ItemType.AutoUse)
        {
            if (pItem.m_uID == 50001 && RoleInfo.m_uMoney < num)
                buyenough = false;
            else if (pItem.m_uID == 50002 && RoleInfo.m_uDiamond < num)
                buyenough = false;
            else if (pItem.m_uID == 50003 && RoleInfo.m_uCanjuan < num)
                buyenough = false;
            else if (pItem.m_uID == 50004 && RoleInfo.m_uYongMoney < num)
                buyenough = false;
            else if (pItem.m_uID == 50005 && RoleInfo.m_uJunGong < num)
                buyenough = false;
            else if (pItem.m_uID == 50013 && RoleInfo.m_uJuntuan < num)
                buyenough = false;
            else if (pItem.m_uID == 50006 && RoleInfo.m_uDreamMoney < num)
                buyenough = false;
            else if (pItem.m_uID == 50007 && RoleInfo.m_uPrestige < num)
                buyenough = false;
            else if (pItem.m_uID == 50017 && RoleInfo.m_uZhanPai < num)
                buyenough = false;
            else if (pItem.m_uID == 50021 && RoleInfo.m_uQLJH < num)
                buyenough = false;
            else if (pItem.m_uID == 50022 && RoleInfo.m_uXYMoney < num)
                buyenough = false;
        }

        if (!buyenough)
        {
            // Type 51 opens the diamond shortfall box leading to payment; other currencies open
            // the item source window.
            if (type == 51)
            {
                // Button index 0 is OK. CostCallBack receives the pressed index.
                string[] btArray = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), btArray, CostCallBack, "", false, false, true);
            }
            else
            {
                // Any other currency opens the item source window for the missing money's config.
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(pItem);
            }
        }
        return buyenough;
    }
    /// <summary>
    /// Only the first button, OK, requests the payment item list; Cancel does nothing.
    /// </summary>
    void CostCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }



    //检测红点
    internal void UpdateRedPoint()
    {

        // Each shop lights the red dot of a different tab index; m_imageRedPoints is 0-based, so
        // index 1 is the second tab.
        if (m_curShopType== ShopType.Arena){		
			// Only the Arena, SJZD and JTSD shops update red dots here. The other shop types leave
			// the images as OnCreate hid them.
			m_imageRedPoints[1].SetVisible(ShopManager.CheckShopReward(ShopType.Arena));
			// The main shop window's red dot for the matching shop type is refreshed only when
			// Instance(false) returns that window.
			if (IGameUI<UIShopMain>.Instance(false) != null){
                IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_ARENA);
			}			
        }
        else if(m_curShopType == ShopType.SJZD)
        {
			m_imageRedPoints[3].SetVisible(ShopManager.CheckShopReward(ShopType.SJZD));
			if (IGameUI<UIShopMain>.Instance(false) != null){
                IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_SUILUAN);
			}			
        }
        else if (m_curShopType == ShopType.JTSD)
        {
            // The guild's second tab red dot follows the guild flag, while its third tab reflects
            // the shop reward check.
            m_imageRedPoints[1].SetVisible(GuildManager.m_redpointShop == 1 ? true : false);

			// The guild's third tab dot follows ShopManager.CheckShopReward for JTSD. The
			// UIShopMain red dot for the guild shop is then refreshed.
			m_imageRedPoints[2].SetVisible(ShopManager.CheckShopReward(ShopType.JTSD));
			if (IGameUI<UIShopMain>.Instance(false) != null){
                IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_JUNTUAN);
			}			
        }
    }


    /// <summary>
    /// Pairs goods with their item config so sorts can compare item quality and id without repeated
    /// lookups.
    /// </summary>
    private class CGoodsItem
    {
        /// <summary>
        /// The goods entry from ShopConfig and its resolved item config, set together when the sort
        /// methods build the entry.
        /// </summary>
        internal ShopConfig.GoodsItem m_GoodsInfo;
        internal Item.Config m_ItemInfo;
    }

    /// <summary>
    /// Orders by condition value and then by goods id.
    /// </summary>
    private class GoodsComparer : IComparer<ShopConfig.GoodsItem>
    {
        /// <summary>
        /// Ascending condition first, then ascending goods id. For example, (cond 0, id 9) sorts
        /// before (cond 5, id 1).
        /// </summary>
        public int Compare(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
        {
            int result = a.m_nCondition.CompareTo(b.m_nCondition);
            if (result == 0)
            {
                result = a.m_nID.CompareTo(b.m_nID);
            }
            return result;
        }
    }

    /// <summary>
    /// Orders by m_nWeight only, ascending, with no tie-break.
    /// </summary>
    private class GoodsComparer2 : IComparer<ShopConfig.GoodsItem>
    {
        public int Compare(ShopConfig.GoodsItem a, ShopConfig.GoodsItem b)
        {
            int result = a.m_nWeight.CompareTo(b.m_nWeight);
            return result;
        }
    }


    /// <summary>
    /// The window's panel, created in OnCreate and destroyed in OnDestroy. The controls below are
    /// looked up from it by name.
    /// </summary>
    UIPanel m_uiPanel = null;
    UIList m_listGoods = null;
    UIList m_listTimeGoods = null;
    /// <summary>
    /// Fixed at four slots to match the objects btn_shop_type1 to btn_shop_type4. m_nTabNum decides
    /// how many of them are shown.
    /// </summary>
    UIButton[] m_btnTabs = new UIButton[4];
    UIText[] m_txtTabs = new UIText[4];
    UIImage[] m_imageRedPoints = new UIImage[4];
    UIText m_txtRefreshTime = null;
    UIText m_txtMyCondition = null;

    UIObject3D m_EffectUp = null;
    UIObject3D m_EffectDown = null;
    UIObject3D m_EffectLeft = null;
    UIObject3D m_EffectRight = null;

    /// <summary>
    /// The current tab, 1-based, compared with each goods' m_nTab. It starts at 1 and is changed
    /// only by OnSelectTabs.
    /// </summary>
    int m_nTabIndex = 1;
    /// <summary>
    /// How many tab slots are visible, from 0 to 4, as set by ShowShop.
    /// </summary>
    int m_nTabNum = 0;
    /// <summary>
    /// The player's condition value from the latest SC_OpenMarket reply, compared with goods
    /// conditions when drawing and sorting.
    /// </summary>
    uint m_nCondition = 0;
    /// <summary>
    /// Seconds left until the guild timed stock refresh. It is seeded from cretime, ticked in
    /// OnUpdate and zeroed when leaving the timed tab.
    /// </summary>
    double m_fRefreshTime = 0;
    ShopType m_curShopType = ShopType.None;
    /// <summary>
    /// Server-reported remaining counts per goods id. It is replaced by GetShopMsg, patched by
    /// GetBuyResult and read first by GetLeftNum.
    /// </summary>
    List<OneBuyItem> m_buyList = new List<OneBuyItem>();
    /// <summary>
    /// The latest guild timed stock from the server, with its shared and personal counts. It is the
    /// only source for SortGoodsType2 and GetFationGoods.
    /// </summary>
    List<FacShopItem> m_FactionItemList = new List<FacShopItem>();
    /// <summary>
    /// The goods being drawn, in display order. It is rebuilt by UpdateGoodsList on every ShowGoods
    /// call.
    /// </summary>
    List<ShopConfig.GoodsItem> m_GoodsList = new List<ShopConfig.GoodsItem>();
    /// <summary>
    /// The grid scroll position saved in GetBuyResult and restored by ShowGoods after each rebuild.
    /// </summary>
    float m_fSlider = 0;
    /// <summary>
    /// Set when OnUpdate sends a refresh request and cleared by a successful faction shop reply, so
    /// only one request goes out per expiry.
    /// </summary>
    bool m_bSendRefresh = false;
    /// <summary>
    /// Declared but never read in this class; the guild shop countdown comes from the server's
    /// cretime instead.
    /// </summary>
    int[] m_nRefreshPoint={9,12,18,21};
    /// <summary>
    /// The numeric values are sent as the byte shop type and built into string keys such as
    /// SHOP_EXCHANGE_TAB and SHOP_NEED_CONDITION.
    /// </summary>
    internal enum ShopType
    {
        None = 0,

        Arena = 1,
        SJZD = 2,
        SZRQ = 3,
        JTSD = 4,
        ServiceWar = 7,
        QLSD = 9,
        XYSD = 10,
        /// <summary>
        /// WeiMing and JunTuan are aliases with the same values as SJZD and JTSD, so comparisons
        /// through either name match the same shop.
        /// </summary>
        WeiMing = SJZD,
        JunTuan = JTSD,
    };

}
