/*
 * Runs a diamond shop screen for shop type 4. On open it asks the server for the goods. Once
 * GetShopMsg is handed the reply, it stores the goods, refresh count and refresh price and draws
 * up to six goods in a two-by-three grid. Clicking a slot's background buys through BuyGoods; the
 * reply arrives through the handler registered for message 1283, and GetBuyResult then marks the
 * matching goods as sold and redraws the whole grid from listGoods. Clicking an icon opens a
 * detail view chosen by item type. Partner, awakening and shard goods get extra badges computed
 * from the current formations.
 */
using UnityEngine;
using System.Collections.Generic;

class UIShopZhenFa : IGameUI<UIShopZhenFa>
{
	protected override void OnCreate()
	{
		// The buy-result handler is registered before the open request goes out, so a purchase
		// reply can never arrive before something is listening for it.
		Register(1283, GetBuyResult);

		m_uiPanel = UIManager.CreatePanel("ui/uishop_zhenfa.xml");
		m_uiPanel.m_bEventInRect = false;
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_uiPanel.SetCallBack("btn_refresh", OnClickRefresh);
		m_listGoods = m_uiPanel.GetObject("list_goods") as UIList;
		m_listGoods.m_bRollEnable = false;
		m_txtRefreshTimes = m_uiPanel.GetObject("txt_refresh_times") as UIText;
		m_txtCostDiamond = m_uiPanel.GetObject("txt_cost_num") as UIText;
		
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
		list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		UIMoneyInfoList.Instance(true).ShowMoneyInfo(list, 300f, 0f, true);
		UIMoneyInfoList.Instance(false).SetParentPanel(m_uiPanel);
		
		// This only sends the request; the goods list is not filled until GetShopMsg receives the
		// reply.
		SendShopMsg();
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	void OnClickClose()
	{		
		GameUIManager.skipBackExcludeMain();
		Close();
	}

	internal override void OnUpdate()
	{

	}

	void OnClickRefresh()
	{
		// m_nRefreshTimes starts at 0, so a click before shop data arrives shows the
		// out-of-refreshes tip; being unsigned, every other value takes the second branch.
		if (m_nRefreshTimes == 0)
		{
			TipsManage.ShowTips(StringManager.GetString("SHOP_TIMES_OVER"), 2);
		}
		else if (m_nRefreshTimes > 0)
		{
			// Compares against the price from the last shop data; with too few diamonds the charge
			// box opens and no request is sent.
			if (RoleInfo.m_uDiamond < m_nCostDiamond)
			{
				PayManager.ShowChargeBox();
			}
			else
				Network.Send(new CS_ShopRefresh() { shoptype = 4 });
		}
	}

	void SendShopMsg()
	{
		Network.Send(new CS_OpenShop() { shoptype = 4 });
	}

	internal void GetShopMsg(SC_OpenShop data)
	{
		listGoods = data.item;
		m_nRefreshTimes = data.refreshtimes;
		m_nCostDiamond = data.refreshmoney;
	
		// Refresh controls show only while refreshes remain, and the two texts are rewritten only
		// in that case, so hidden texts keep their previous values.
		bool visible = m_nRefreshTimes > 0;
		if (visible)
		{
			// The refresh price turns red when the player cannot afford it, e.g. a cost of 100
			// with 80 diamonds.
			string diamondStr = (m_nCostDiamond > RoleInfo.m_uDiamond)?"#cff0000":"#c84ff29";
			m_txtRefreshTimes.SetText(StringManager.GetString("SHOP_LEFT_REFRESH_TIMES") + ":" + m_nRefreshTimes);
			m_txtCostDiamond.SetText(diamondStr + m_nCostDiamond);
		}
		m_uiPanel.SetObjectVisible("btn_refresh", visible);
		m_uiPanel.SetObjectVisible("txt_refresh", visible);
		m_uiPanel.SetObjectVisible("txt_refresh_times", visible);
		m_uiPanel.SetObjectVisible("image_cost", visible);
		m_uiPanel.SetObjectVisible("txt_cost_num", visible);

		ShowGoods();
	}

	void ShowGoods()
	{
		// The grid is rebuilt from scratch on every call, so a caller can change entries in
		// listGoods and call again, as GetBuyResult does.
		m_listGoods.Clear();
		// Two lines of three slots read slot index i*3+j, so goods past the sixth are never drawn;
		// widget names carry the column suffix j+1.
		for (int i = 0; i < 2; i++)
		{
			UIList.Element e = m_listGoods.AddLine(0);
			for (int j = 0; j < 3; j++)
			{
				if (i * 3 + j < listGoods.Count)
				{
					// item and itemInfo are declared inside the loop, so each click delegate below
					// captures its own slot's goods.
					ShopItem item = listGoods[i * 3 + j];
					Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)item.itemtype, item.defineid);

					UIIcon icon_item = e.m_Collection.GetObject("icon_item" + (j + 1)) as UIIcon;
					UIImage image_cost = e.m_Collection.GetObject("image_cost" + (j + 1)) as UIImage;
					UIText txt_cost = e.m_Collection.GetObject("txt_cost" + (j + 1)) as UIText;
					UIText txt_name = e.m_Collection.GetObject("txt_name" + (j + 1)) as UIText;
					UIText txt_count = e.m_Collection.GetObject("txt_count" + (j + 1)) as UIText;

					UIImage dazhe_bg0 = e.m_Collection.GetObject("dazhe_bg" + (j + 1)) as UIImage;
					UIImage dazhe_bg1 = e.m_Collection.GetObject("dazhe_bg" + (j + 1) + "_2") as UIImage;
					UIImage img_dazhe0 = e.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_0") as UIImage;
					UIImage img_dazhe_dian = e.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_1") as UIImage;
					UIImage img_dazhe1 = e.m_Collection.GetObject("image_dazhe_" + (j + 1) + "_2") as UIImage;
					UIImage image_state = e.m_Collection.GetObject("image_state" + (j + 1)) as UIImage;
					UIImage image_state2 = e.m_Collection.GetObject("image_state" + (j + 1) + "_2") as UIImage;
					UIObject3D effect_good = e.m_Collection.GetObject("effect_good" + (j + 1)) as UIObject3D;
					
					//折扣
					dazhe_bg0.SetVisible(false);
					dazhe_bg1.SetVisible(false);
					img_dazhe0.SetVisible(false);
					img_dazhe_dian.SetVisible(false);
					img_dazhe1.SetVisible(false);
					// Ratio of current to original price. For example, 80 against 100 gives 0.8,
					// which becomes "8.0" and splits into "8" and "0", so digit image nc_shopnum8
					// loads and the dot stays hidden; 75 against 100 gives "7.5" and shows the
					// dot. A ratio of 0, 1 or more, or a non-finite one from a zero original
					// price, shows no badge.
					m_fZheKou = (float)item.money / item.OldMoney;
					if (m_fZheKou > 0 && m_fZheKou < 1)
					{
						dazhe_bg0.SetVisible(true);
						dazhe_bg1.SetVisible(false);
						img_dazhe0.SetVisible(true);
						img_dazhe1.SetVisible(true);

						string zhekou = (m_fZheKou * 10).ToString("f1");
						string[] temp = zhekou.Split('.');
						// ToString follows the current culture; where the decimal separator is not
						// a dot, the split gives one part and the badge is hidden again.
						if (temp.Length >= 2)
						{
							img_dazhe0.Load("nc_shopnum" + temp[0], false);
							if (temp[1] != "0")
							{
								img_dazhe_dian.SetVisible(true);
							}
						}
						else
						{
							dazhe_bg0.SetVisible(false);
							img_dazhe0.SetVisible(false);
							img_dazhe1.SetVisible(false);

						}
					}


					icon_item.LoadItem(itemInfo);
					icon_item.m_pCallBack = delegate() { OnClickItem(itemInfo, (int)item.num); };
					image_cost.Load("zuanshi", false);
					txt_cost.SetText(GetCostMoney(item.money));
					txt_name.SetText(GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality));
					txt_count.SetText("x" + item.num);

					image_state.SetVisible(false);
					image_state2.SetVisible(false);

					// A partner shard is judged by the partner it composes into, and a full
					// partner by its own ID. Being in a formation takes precedence over the
					// not-owned states 1 and 2 from FormationManager.CheckCanJiBan.
					if (itemInfo.m_Type == Item.ItemType.PartnerSP)
					{
						uint composedefineid = ((ItemCommodity.Config)itemInfo).m_uComposeTarget;

						bool online = FormationManager.IfPartnerOnFormation(composedefineid);//伙伴是否已在阵法中
						int state = FormationManager.CheckCanJiBan(composedefineid);
						bool notHave = RolePartner.GetPartner(composedefineid) == null && state > 0;//非拥有
						if (notHave || online)
						{
							image_state.SetVisible(true);
							image_state2.SetVisible(true);
							if (online)
								image_state2.Load("hd_yishangzhen", false);
							else if (notHave && state == 1)
								image_state2.Load("hd_jiban", false);
							else if (notHave && state == 2)
								image_state2.Load("hd_jixu", false);
						}


					}
					if (itemInfo.m_Type == Item.ItemType.Partner)
					{
						
						bool online = FormationManager.IfPartnerOnFormation(itemInfo.m_uID);//伙伴是否已在阵法中
						int state = FormationManager.CheckCanJiBan(itemInfo.m_uID);
						bool notHave = RolePartner.GetPartner(itemInfo.m_uID) == null && state > 0;//非拥有
						if (notHave || online)
						{
							image_state.SetVisible(true);
							image_state2.SetVisible(true);
							if (online)
								image_state2.Load("hd_yishangzhen", false);
							else if (notHave && state == 1)
								image_state2.Load("hd_jiban", false);
							else if (notHave && state == 2)
								image_state2.Load("hd_jixu", false);
						}
						// The effect loads only for partners still on sale.
						if (item.buycd == 0)
							effect_good.LoadUIEffect(45);
					}
					// An awakening item that some formation partner can use now replaces the
					// discount digits with the equippable marker.
					if (itemInfo.m_Type == Item.ItemType.Awakening && CheckGuWuCanUse(itemInfo.m_uID))
					{
						img_dazhe0.SetVisible(false);
						img_dazhe_dian.SetVisible(false);
						img_dazhe1.SetVisible(false);
							image_state.SetVisible(true);
							image_state2.SetVisible(true);
							image_state2.Load("hd_kezhuangbei", false);
					}

					//副将神兵
					if (itemInfo.m_Type == Item.ItemType.PartnerSP || itemInfo.m_Type == Item.ItemType.CommoditySP)
					{
						// The cast requires these types' configs to be ItemCommodity.Config. The
						// owned and needed counts are appended to the coloured name, e.g. 5 of 20
						// shows (5/20) in red and 20 of 20 shows it in green.
						ItemCommodity.Config itemSpItemInfo = (ItemCommodity.Config)itemInfo;

						uint needNum = itemSpItemInfo.m_uNeedComposeNum;
						uint curNum = RoleItem.GetPlayerCommodityCount(itemInfo.m_uID);
						string numColor = (curNum >= needNum) ? "#c66cd00" : "#cff0000";
						string numString = numColor + string.Format("({0}/{1})", curNum, needNum) + "#C";		//"(1/20)";
						string nameString = txt_name.m_strText + numString;
						txt_name.SetText(nameString);
					}


					// A buycd of 0 means still buyable: the sold-out marker is hidden, and all
					// four background pieces share one callback that buys this slot.
					if (item.buycd == 0)
					{
                         e.m_Collection.SetObjectVisible("itme_shouqing" + (j + 1), false);
                         UIImage image_bg = e.m_Collection.GetObject("image_bg" + (j + 1) + "_1") as UIImage;
                         image_bg.m_pCallBack = delegate() { BuyGoods(item); };
						 e.m_Collection.SetCallBack("image_bg" + (j + 1) + "_2", image_bg.m_pCallBack);
						 e.m_Collection.SetCallBack("image_bg" + (j + 1) + "_3", image_bg.m_pCallBack);
						 e.m_Collection.SetCallBack("image_bg" + (j + 1) + "_4", image_bg.m_pCallBack);
					}
					else
					{
						// Bought goods are greyed: the icon is reloaded from its icon name and
						// disabled, the name loses its colour codes, and every badge is hidden.
						icon_item.Load(itemInfo.m_strIcon, 1, itemInfo.m_Type, 0);
						icon_item.SetEnable(false);
						txt_name.SetText(GameCommon.ClearColor(txt_name.m_strText));
						txt_name.SetDefaultColor(0xFFB2B3B5u);
						dazhe_bg0.SetVisible(false);
						img_dazhe0.SetVisible(false);
						img_dazhe_dian.SetVisible(false);
						img_dazhe1.SetVisible(false);
						image_state.SetVisible(false);
						image_state2.SetVisible(false);
					}
				}
				else if (j == 0)
				{
					// An empty first slot means the whole line is empty, because slots are filled
					// in order, so every object in the line collection is hidden.
					for (int k = 0;k<e.m_Collection.m_ListObject.Count;k++)
					{
						if (e.m_Collection.m_ListObject[k] != null)
						{
							e.m_Collection.m_ListObject[k].SetVisible(false);
						}
					}
				}
				else
				{
					// A missing later slot hides only that column's widgets, so earlier slots in
					// the same line stay visible.
					HideSlot(e, j + 1);
				}
			}
		}
		m_listGoods.AdjustSize();
	}

	void HideSlot(UIList.Element e, int col)
	{
		// These are the same per-column widget names that ShowGoods uses, plus the sold-out marker
		// and four background pieces; a widget added to a slot must be listed here too, or it
		// stays visible in empty columns.
		string[] names = new string[] { "icon_item" + col, "image_cost" + col, "txt_cost" + col, "txt_name" + col, "txt_count" + col,
			"dazhe_bg" + col, "dazhe_bg" + col + "_2", "image_dazhe_" + col + "_0", "image_dazhe_" + col + "_1", "image_dazhe_" + col + "_2",
			"image_state" + col, "image_state" + col + "_2", "effect_good" + col, "itme_shouqing" + col,
			"image_bg" + col + "_1", "image_bg" + col + "_2", "image_bg" + col + "_3", "image_bg" + col + "_4" };
		foreach (string name in names)
			e.m_Collection.SetObjectVisible(name, false);
	}

	string GetGoodsStateImg(uint type)
	{
		// Only type 1 maps to an image name; any other type gives an empty string.
		switch(type)
		{
		case 1:	return "shop_zhekou_tuijian";			
		}
		return "";
	}

	void OnClickItem(Item.Config item, int num)
	{
		// The detail view depends on item type, and a config lookup that returns null opens
		// nothing. Commodity shards branch further on m_ComPos, and three listed partner IDs open
		// the generic item info layer instead of the partner view.
		if (item.m_Type == Item.ItemType.Equip)
		{
			ItemEquip.Config equip = ItemEquip.GetEquip(item.m_uID);
			if (equip != null) IGameUI<ItemEquipDetailMain>.Instance().SetEquip(equip);
		}
		else if (item.m_Type == Item.ItemType.Fabao)
		{
			ItemFabao.Config fabao = ItemFabao.GetFabao(item.m_uID);
			if (fabao != null) IGameUI<ItemFabaoConfigDetailMain>.Instance().SetFabao(fabao, 0.0f);
		}
		else if (item.m_Type == Item.ItemType.CommoditySP)
		{
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(item.m_uID);
			if (commodity != null)
			{
				if (commodity.m_ComPos == "equipmentsp")
					IGameUI<ItemEquipDetailMain>.Instance().ShowGetway(commodity);
				else if (commodity.m_ComPos == "partnersp")
					IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(commodity.m_uID);
			}
		}
		else if (item.m_Type == Item.ItemType.EnergySP)
		{
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(item.m_uID);
			if (commodity != null) IGameUI<ItemFabaoConfigDetailMain>.Instance().ShowGetway(commodity);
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
				if (partner.m_uID == 24511u || partner.m_uID == 24521u || partner.m_uID == 24531u)
					IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, num);
				else
					IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(partner.m_uID);
			}
				
		}
		else
			IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, num);
	}

	void BuyGoods(ShopItem item)
	{
		if (!CheckMoneyEnough(item)) return ;
		
		// pos identifies the slot to the server; the local list stays unchanged until the buy
		// reply arrives.
		Network.Send(new CS_ShopBuyGoods() { shoptype = 4, pos = item.pos });
	}
	
	void GetBuyResult(GaldevioPacket p)
	{
		SC_ShopBuyGoodsOk data = new SC_ShopBuyGoodsOk(p);
		AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");

		uint itemtype = 0;
		uint defineid = 0;
		uint num = 0;

		// Goods are matched by pos, and setting buycd to 1 is what makes ShowGoods draw the slot
		// as sold. With no match, type and ID stay 0, and the tip appears only if that lookup
		// still returns an item.
		for (int i = 0; i < listGoods.Count; i++)
		{
			if (listGoods[i].pos == data.pos)
			{
				listGoods[i].buycd = 1;
				itemtype = listGoods[i].itemtype;
				defineid = listGoods[i].defineid;
				num = listGoods[i].num;
				break;
			}
		}
		Item.Config itemInfo = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, defineid);
		if (itemInfo != null)
		{
			TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_BUY_SUCCESED"), GameCommon.GetQualityColor(itemInfo.m_strName, itemInfo.m_uQuality) + "x" + GameCommon.changeWan(num)), 2);
		}
		
		// The whole grid is redrawn, even when no goods matched.
		ShowGoods();		
	}	

	void OpenMakeSure(ShopItem item)
	{
		// Runs the same checks as BuyGoods, but then shows a confirmation dialog for shop type 4
		// instead of buying directly.
		if (!CheckMoneyEnough(item)) return ;
		
		IGameUI<UIMakeSureBuy>.Instance().ShowItem(item, 4);
	}

	string GetCostMoney(uint num)
	{
		uint money = num;

		// The price gets a green colour prefix when affordable and a red one otherwise.
		if (RoleInfo.m_uDiamond >= money)
			return "#c00f02a" + money;
		return "#cff0000" + money;
	}

	bool CheckMoneyEnough(ShopItem item)
	{
		// Goods of item type 1 are refused here without a dialog whenever
		// RolePartner.CheckpPartnerCapacity returns true.
		if (item.itemtype == 1 && RolePartner.CheckpPartnerCapacity())
		{
			return false;
		}

		// Only a diamond shortfall shows a dialog; its first button, index 0, reaches
		// CostCallBack, which requests the pay item list.
		if (RoleInfo.m_uDiamond < item.money)
		{
			string[] btn = new string[]{StringManager.GetString("OK"), StringManager.GetString("CANCEL")};
			IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), btn, CostCallBack);
			return false;
		}

		return true;
	}
	void CostCallBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
			PayManager.RequestItemList();
		}
	}

	bool CheckGuWuCanUse(uint nDefineID)
	{
		// Returns true when any formation's main partner needs this item for its next awakening
		// level in a still-empty slot. The cost string splits on '-', and fields 3 to 6 pair with
		// jxitems 0 to 3. For example, fields a-b-c-101-102-103-104 with jxitems {5,0,0,0} match
		// ID 102 at m=1. A partner whose cost string has fewer than seven fields is skipped, and a
		// non-numeric field makes Convert.ToUInt32 throw.
		ItemCommodity.Config item = ItemCommodity.GetCommodity(nDefineID);
		if (item != null)
		{
			for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
			{
				FormationManager.PlayerFormationData formationData = FormationManager.m_FormationDataList[i];
				RolePartner.PartnerItem playerpartner = RolePartner.GetPlayerPartner(formationData.GetPosData(FormationManager.FormationPosType.partner));
				if (playerpartner != null)
				{
					GuWu.GuWuGrowthParameter guwuGrowth = GuWu.GetGuWuGrowth((int)playerpartner.m_Config.m_nGuWuID, playerpartner.jxlevel + 1);
					if (guwuGrowth != null)
					{
						string[] needItem = guwuGrowth.m_strCostItems.Split('-');
						if (needItem.Length >= 7)
						{
							for (int m = 0; m < 4; m++)
							{
                                int index = m + 3;
								uint itemid = System.Convert.ToUInt32(needItem[index]);
								if (playerpartner.jxitems[m] == 0 && itemid == nDefineID)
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

	bool CheckCanJiBan(uint uDefineID)
	{
		// Returns true when any formation's main partner has a bond of type "partner" whose ID
		// list contains this ID's text. Bond IDs are '-'-separated, and "none" ends the scan for
		// that partner only; a non-numeric entry makes Convert.ToUInt32 throw.
		foreach (FormationManager.PlayerFormationData formationdata in FormationManager.m_FormationDataList)
		{
			RolePartner.PartnerItem mainPartner = RolePartner.GetPlayerPartner(formationdata.GetPosData(FormationManager.FormationPosType.partner));
			if (mainPartner != null)
			{
				string[] id = mainPartner.m_Config.m_strJiBan.Split('-');
				foreach (string jibanid in id)
				{
					if (jibanid == "none") break;
					uint index = System.Convert.ToUInt32(jibanid);
					JiBan.JiBanItem jiban = JiBan.GetPartnerJiBan(index);
					if (jiban != null)
					{
						if (jiban.m_strType == "partner"
						    && jiban.m_strIdList.Contains(uDefineID.ToString()))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	


	UIPanel m_uiPanel = null;
	UIList m_listGoods = null;
	UIText m_txtRefreshTimes = null;
	UIText m_txtCostDiamond = null;
	/// <summary>
	/// Holds the goods from the last shop data; ShowGoods, GetBuyResult and the buy closures all
	/// share these entries, and sold goods are marked in place.
	/// </summary>
	List<ShopItem> listGoods = new List<ShopItem>();

	/// <summary>
	/// Scratch value that ShowGoods overwrites for every drawn slot.
	/// </summary>
	float m_fZheKou = 1f;
	uint m_nRefreshTimes = 0;
	/// <summary>
	/// Default price until shop data arrives; the refresh click checks m_nRefreshTimes first, which
	/// starts at 0, so no request is ever sent at this price.
	/// </summary>
	uint m_nCostDiamond = 100;
}
