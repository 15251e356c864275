/*
 * Runs the item shop: it lists ShopManager.m_ListStoreItems three per row, and each frame it shows
 * scroll hint effects. A buy click checks diamonds, opens UIShopSelectNum and sends
 * CS_StoreBuyGoods with the chosen count. GetStoreBuyResult then rebuilds the list at the same
 * scroll position and shows a tip using that count. showGoodsByID scrolls to an item and
 * highlights it. If the list is still empty, it saves the ID so a later ShowGoods can highlight
 * the item. ShowGoods rebuilds from scratch and is called again after each purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
class UIShopItem : IGameUI<UIShopItem>
{
	private UIPanel   m_uiPanel = null;
	private UIList    m_listGoods = null;
	private UIObject3D m_effectDown = null;
	private UIObject3D m_effectUp = null;
	/// <summary>
	/// Scroll position saved before a rebuild; ShowGoods restores it when no row is being
	/// highlighted.
	/// </summary>
	private float     m_fSlider = 0;
	/// <summary>
	/// Pending highlight request. ShowGoods resets it to 0 when it finds the matching item.
	/// </summary>
	private uint      m_getWayItemID = 0;
	/// <summary>
	/// The count from the last BuyGoods call, capped at 999, later multiplied by the goods count in
	/// the success tip.
	/// </summary>
	private uint      m_uBuyNum = 0;
	
	protected override void OnCreate()
	{		
		m_uiPanel = UIManager.CreatePanel("ui/uishop_item.xml");
		m_uiPanel.m_bEventInRect = false;
		m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);
		m_listGoods = m_uiPanel.GetObject("list_goods", UIObject.UIObjectType.List) as UIList;
		m_effectDown = m_uiPanel.GetObject("effect_down", UIObject.UIObjectType.Object3D) as UIObject3D;
		m_effectUp = m_uiPanel.GetObject("effect_up", UIObject.UIObjectType.Object3D) as UIObject3D;
		// Both hint effects start hidden; OnUpdate decides their visibility from the first frame
		// on.
		m_effectDown.SetVisible(false);
		m_effectUp.SetVisible(false);

        ShowGoods();

        List<UIMoneyInfoList.MoneyType> moneyList = new List<UIMoneyInfoList.MoneyType>();
        moneyList.Add(UIMoneyInfoList.MoneyType.E_PUTONG_ZHAOMU);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_SHENGJI_ZHAOMU);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Instance(true) creates the money bar, and the second call with false reuses that same
        // instance to attach it to this panel.
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyList, 200);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	private void OnClickClose()
	{
        IGameUI<UIShopItem>.Close(false);
	}

	internal override void OnUpdate()
	{
		// While the list is scrolling, both hints are hidden so they do not flicker.
		if (m_listGoods.m_Scroll.m_bRolling)
		{
			m_effectDown.SetVisible(false);
			m_effectUp.SetVisible(false);
		}
		else
		{
            bool isShowUp = (m_listGoods.m_fSliderValue > 0);
			// The up hint shows whenever the slider is past 0. The down hint shows while
			// m_fListSize is below m_fElementSize minus the slider value: 500 < 1000 - 300 shows
			// it, and at slider 500 it hides.
			bool isShowDown = (m_listGoods.m_fListSize < (m_listGoods.m_fElementSize - m_listGoods.m_fSliderValue));
			m_effectDown.SetVisible(isShowDown);
			m_effectUp.SetVisible(isShowUp);
		}
	}
	
	internal void GetStoreBuyResult(uint nGoodsID)
	{
		// The slider is read before ShowGoods clears the list, so the rebuilt list returns to the
		// same place.
		m_fSlider = m_listGoods.m_Scroll.m_fSlider;
		ShowGoods();
		StoreItem goods = ShopManager.GetGoodsInfoByID(nGoodsID);
		if (goods != null)
		{
			Item.Config item = Item.GetItem(goods.defineid);
			if (item != null && goods != null)
			{
                // The amount shown is rows bought times goods per purchase: buying 5 of a goods
                // with count 10 shows "x50".
                TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"),
                    GameCommon.GetQualityColor(item.m_strName, item.m_uQuality) + "x" + (m_uBuyNum * goods.count).ToString()), 2, false);
			}
		}
	}
	
	internal void showGoodsByID(uint itemID)
	{
		ShowGoods();
		if (m_listGoods.m_ListElement.Count > 0)
		{
		    for (int i = 0; i < ShopManager.m_ListStoreItems.Count; i++)
		    {
		        StoreItem goods = ShopManager.m_ListStoreItems[i];
		        ItemCommodity.Config itemInfo = ItemCommodity.GetCommodity(goods.defineid);
		        if (itemInfo != null)
		        {
					if(itemInfo.m_uID == itemID)
					{
                        // Row index is i / 3. The slider is the total element size divided by the
                        // row count, times that row: 12 rows totalling 1200 with i = 7 give row 2
                        // and slider 200.
                        int lineID = i / 3;
                        float fSlider = m_listGoods.m_fElementSize / m_listGoods.m_ListElement.Count * lineID;
                        m_listGoods.m_Scroll.SetSlider(fSlider, 0);
						// Converts i into a 1-based row and column: i = 7 gives i + 1 = 8, 8 % 3 =
						// 2, so row 3 and column 2. That is m_ListElement[2] and effect
						// "select_2".
						int line = (i+1) % 3 == 0 ? ((i+1) / 3) : (((i+1) / 3) + 1);
						int index = (i+1) % 3 == 0 ? 3 : ((i+1) % 3);
						if(line <= m_listGoods.m_ListElement.Count)
						{
							UIList.Element element = m_listGoods.m_ListElement[line-1];
							if(element != null)
							{
    							UIObject3D effect = element.m_Collection.GetObject("select_" + index, UIObject.UIObjectType.Object3D) as UIObject3D;
					            if(effect != null)
							    {
        							effect.LoadUIEffect(36);
					            }
							}
						}
						// Only the first store entry whose commodity ID matches is highlighted.
						break;
					}
		        }
		    }
		}
		else
		{
			// The list has no rows yet, so the ID is kept. ShowGoods highlights the goods whose
			// Item config ID equals it and then clears it.
			m_getWayItemID = itemID; 
		}
	}
	
	internal void ShowGoods()
	{	
		int selectIndex = 0;
        // Row count is the store item count divided by three, rounded up: 7 items give 3 rows.
        int totalLine = ShopManager.m_ListStoreItems.Count % 3 == 0 ? ShopManager.m_ListStoreItems.Count / 3 : (ShopManager.m_ListStoreItems.Count / 3 + 1);
		// The list is cleared first, so repeated calls replace the rows instead of adding to them.
		m_listGoods.Clear();
        for (int i = 0; i < totalLine; i++)
        {
            UIList.Element Elemt = m_listGoods.AddLine(0);
            for (int j = 0; j < 3; j++)
            {
                UIManager.UICallBackDelegate call2 = null;
                StoreItem itemInfo = null;
                // 物品名称
                UIText itemName = Elemt.m_Collection.GetObject("txt_name" + (j + 1), UIObject.UIObjectType.Text) as UIText;
                // 物品数量
                UIText itemNum = Elemt.m_Collection.GetObject("txt_num" + (j + 1), UIObject.UIObjectType.Text) as UIText;
                // 物品价格
                UIText itemPrice = Elemt.m_Collection.GetObject("txt_price" + (j + 1), UIObject.UIObjectType.Text) as UIText;
                // 物品限购情况
                UIText itemSaleTime = Elemt.m_Collection.GetObject("txt_left_times" + (j + 1), UIObject.UIObjectType.Text) as UIText;
                // 物品图标
                UIIcon itemIcon = Elemt.m_Collection.GetObject("icon_item" + (j + 1), UIObject.UIObjectType.Icon) as UIIcon;
                // 物品状态图片（新品、限时）
                UIImage stateIcon = Elemt.m_Collection.GetObject("image_state" + (j + 1), UIObject.UIObjectType.Image) as UIImage;
                // 物品打折标志底图
                UIImage disCountImage = Elemt.m_Collection.GetObject("dazhe_bg" + (j + 1), UIObject.UIObjectType.Image) as UIImage;
                // 物品特效
                UIObject3D effectGet = Elemt.m_Collection.GetObject("select_" + (j + 1), UIObject.UIObjectType.Object3D) as UIObject3D;
                // 打折图片
                UIImage disCountImage1 = Elemt.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_0", UIObject.UIObjectType.Image) as UIImage;
                UIImage disCountImage2 = Elemt.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_1", UIObject.UIObjectType.Image) as UIImage;
                UIImage disCountImage3 = Elemt.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_2", UIObject.UIObjectType.Image) as UIImage;
                // The three discount-digit images start hidden in every slot; only the type 3 case
                // below can show them.
                disCountImage1.SetVisible(false);
                disCountImage2.SetVisible(false);
                disCountImage3.SetVisible(false);
                // Slots past the last store item hide their widgets and get no callbacks.
                if (ShopManager.m_ListStoreItems.Count <= i * 3 + j)
                {
                    itemName.SetVisible(false);
                    itemNum.SetVisible(false);
                    itemPrice.SetVisible(false);
                    itemSaleTime.SetVisible(false);
                    stateIcon.SetVisible(false);
                    disCountImage.SetVisible(false);
                    itemIcon.SetVisible(false);
                    Elemt.m_Collection.SetObjectVisible("image_bg" + (j + 1) + "_1", false);
                    Elemt.m_Collection.SetObjectVisible("image_bg" + (j + 1) + "_2", false);
                    Elemt.m_Collection.SetObjectVisible("image_bg" + (j + 1) + "_3", false);
                    Elemt.m_Collection.SetObjectVisible("image_bg" + (j + 1) + "_4", false);
                    Elemt.m_Collection.SetObjectVisible("image_money" + (j + 1), false);
                    Elemt.m_Collection.SetObjectVisible("shop_cishubg" + (j + 1) + "_0", false);
                    Elemt.m_Collection.SetObjectVisible("shop_cishubg" + (j + 1) + "_1", false);
                    continue; 
                }
                itemInfo = ShopManager.m_ListStoreItems[i * 3 + j];
                Item.Config goodsInfo = Item.GetItem(itemInfo.defineid);
                // Goods with no Item config are skipped: their slot keeps the template widgets and
                // gets no callbacks.
                if (goodsInfo == null)
                    continue;
                itemName.SetText(GameCommon.GetQualityColor(goodsInfo.m_strName, goodsInfo.m_uQuality));
                itemNum.SetText("x" + itemInfo.count);
                itemPrice.SetText(GetCostPrice(itemInfo.price));
                itemIcon.LoadItem(goodsInfo, true);
                // goodsInfo is declared inside the loop, so each icon's callback opens its own
                // item's info.
                itemIcon.m_pCallBack = () => { OnClickItem(goodsInfo); };

                disCountImage.SetVisible(itemInfo.type > 0);
                stateIcon.SetVisible(itemInfo.type > 0);
                if (itemInfo.type > 0)
                {
                    // Type 4 uses the "shop_zhekou_bg1" background and every other positive type
                    // uses "shop_zhekou_bg". The state image comes from GetGoodsStateImg.
                    disCountImage.Load((itemInfo.type == 4) ? "shop_zhekou_bg1" : "shop_zhekou_bg", false);
                    stateIcon.Load(GetGoodsStateImg(itemInfo.type), false);
                    // For type 3 with a discount fraction strictly between 0 and 1, the fraction
                    // times ten is formatted to one decimal. 0.75 gives "7.5", loads "nc_shopnum7"
                    // and shows the second image because "5" is not "0". 0.8 gives "8.0" and
                    // leaves that image hidden. The state icon is hidden in favour of these
                    // images.
                    if (itemInfo.type == 3 && (0 < ShopManager.m_StorePriceOff && ShopManager.m_StorePriceOff < 1))
                    {
                        string strTitle = (ShopManager.m_StorePriceOff * 10.0f).ToString("f1");
                        string[] numbers = strTitle.Split('.');
                        if (numbers.Length >= 2)
                        {
                            stateIcon.SetVisible(false);
                            disCountImage1.SetVisible(true);
                            disCountImage3.SetVisible(true);
                            disCountImage1.Load("nc_shopnum" + numbers[0], false);
                            disCountImage2.SetVisible(numbers[1] != "0");
                        }
                    }
                }
                
                // With buytimes 0, the slot shows the sold-out text and no buy callback is
                // attached. A buytimes of -1 hides the limit text and its backgrounds, but the
                // slot can still be bought.
                if (itemInfo.buytimes == 0)
                {
                    itemSaleTime.SetText(StringManager.GetString("SHOP_OVER_BUY"));
                    itemSaleTime.SetDefaultColor(0xffff0000);
                }
                else
                {
                    itemSaleTime.SetText(string.Format(StringManager.GetString("SHOP_LEFT_DAY_BUY"), "(" + itemInfo.buytimes + "/" + itemInfo.total + ")"));
                    itemSaleTime.SetVisible(itemInfo.buytimes != -1);
                    Elemt.m_Collection.SetObjectVisible("shop_cishubg" + (j + 1) + "_0", (itemInfo.buytimes != -1));
                    Elemt.m_Collection.SetObjectVisible("shop_cishubg" + (j + 1) + "_1", (itemInfo.buytimes != -1));
                    // itemInfo is declared per slot, so each buy callback captures its own goods.
                    // All four "image_bg" pieces of the slot share this one callback.
                    call2 = () => { OnClickBuy(itemInfo); };
                    UIImage buyGoods = Elemt.m_Collection.GetObject("image_bg" + (j + 1) + "_1", UIObject.UIObjectType.Image) as UIImage;
                    buyGoods.m_pCallBack = call2;
                    Elemt.m_Collection.SetCallBack("image_bg" + (j + 1) + "_2", buyGoods.m_pCallBack, UIObject.UIObjectType.TypeMax);
                    Elemt.m_Collection.SetCallBack("image_bg" + (j + 1) + "_3", buyGoods.m_pCallBack, UIObject.UIObjectType.TypeMax);
                    Elemt.m_Collection.SetCallBack("image_bg" + (j + 1) + "_4", buyGoods.m_pCallBack, UIObject.UIObjectType.TypeMax);
                }
                // Matching a pending highlight loads effect 36 on this slot and records its row.
                // The ID is then reset to 0, so only the first match is highlighted.
                if (goodsInfo.m_uID == m_getWayItemID)
                {
                    m_getWayItemID = 0;
                    selectIndex = i;
                    effectGet.LoadUIEffect(36);
                }
            }
        }
		m_listGoods.AdjustSize();
        // Only a highlight in a row after the first scrolls to that row, using the same formula as
        // showGoodsByID. Otherwise the saved m_fSlider is restored, which also covers a highlight
        // in row 0.
        if (selectIndex > 0)
        {
            float fSlider = m_listGoods.m_fElementSize / m_listGoods.m_ListElement.Count * selectIndex;
            m_listGoods.m_Scroll.SetSlider(fSlider, 0);
        }
        else
        {
            m_listGoods.m_Scroll.SetSlider(m_fSlider, 0);
        }
	}

    /// <summary>
    /// Maps a goods type to its state image name. Type 5 and any type outside 1 to 7 return an
    /// empty name.
    /// </summary>
    private string GetGoodsStateImg(UInt32 type)
    {
        switch (type)
        {
            case 1:
                return "shop_zhekou_remai";
            case 2:
                return "shop_zhekou_xinpin";
            case 3:
                return "shop_zhekou_5zhe";
            case 4:
                return "shop_zhekou_xianshi";
            case 5:
                return "";
            case 6:
                return "shop_zhekou_tuijian";
            case 7:
                return "shop_zhekou_youhui";
        }
        return "";
    }

    private void OnClickItem(Item.Config itemInfo)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(itemInfo, 0, 0);
    }
    private void OnClickBuy(StoreItem item)
    {
        // If diamonds are short, CheckMoneyEnough has already shown a message box, so the quantity
        // selector is not opened.
        if (!CheckMoneyEnough(item.price))
            return;
        IGameUI<UIShopSelectNum>.Instance(true).OpenSelectNum(item, ShopManager.m_StorePriceOff, BuyGoods);
    }

    private void BuyGoods(uint id, uint selNum)
    {
        // Quantities above 999 are sent as 999, and that capped value is the one stored for the
        // success tip.
        if (selNum > 999)
            selNum = 999;
        m_uBuyNum = selNum;
		CS_StoreBuyGoods cmd = new CS_StoreBuyGoods();
		cmd.id = id;
		cmd.num = selNum;
        Network.Send(cmd);
    }


    private bool CheckMoneyEnough(int num)
    {
        bool result = true;
        // Only the unit price is compared with the diamond count; the quantity is chosen later in
        // UIShopSelectNum.
        if (num > RoleInfo.m_uDiamond)
        {
            string[] subBtnNames = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), subBtnNames, CostCallBack);
            result = false;
        }
        return result;
    }
    
    private string GetCostPrice(int num)
    {
        // The price text gets one of two prefixes, depending on whether the current diamonds cover
        // the price.
        return (RoleInfo.m_uDiamond >= num) ? "#c00f02a" + num : "#cff0000" + num;
    }


    private void CostCallBack(int btnIdnex)
    {
        // Index 0 is the first button, "OK" in CheckMoneyEnough's list; it requests the pay item
        // list. Any other button does nothing.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }
}
