/*
 * Hosts the shop screen: a scrolling list of shop types and one sub-shop panel at a time. OnCreate
 * fills the list with the types whose open checks pass, then opens the partner shop. Selecting a
 * type, the up/down buttons or an outside ShowShop call all record the current type in
 * m_cutShopType. They then restyle and scroll the list, toggle the arrow buttons, close every
 * sub-shop panel and open the one for the new type. Red-dot markers are refreshed for all types
 * when the list is built, or for one type on request.
 */
using UnityEngine;

class UIShopMain : IGameUI<UIShopMain> {
	UIPanel m_uiPanel = null;

	UIList m_listType = null;

	/// <summary>
	/// E_MAX marks that no shop has been shown yet, so the first ShowShop with a real type is not
	/// skipped as a repeat.
	/// </summary>
	E_SHOP_TYPE m_cutShopType = E_SHOP_TYPE.E_MAX;

	protected override void OnCreate () {
		m_uiPanel = UIManager.CreatePanel ("ui/uishop_main.xml");
		m_uiPanel.SetCallBack ("btn_close",new UIManager.UICallBackDelegate(OnClickClose));
		m_uiPanel.SetCallBack ("btn_up",new UIManager.UICallBackDelegate(OnClickUp));
		m_uiPanel.SetCallBack ("btn_down",new UIManager.UICallBackDelegate(OnClickDown));
		
		m_listType = (UIList)m_uiPanel.GetObject("list_shop_type");
		m_listType.m_pCallBack = OnClickShopType;

		// The list must exist before ShowShop, which styles and scrolls the elements already in
		// it.
		ShowShopTypeList ();

		ShowShop (E_SHOP_TYPE.E_PARTNER);
	}
	
	protected override void OnDestroy()
	{
		// Closes all five sub-shop panels that ShowShop may have opened, before the main panel
		// goes.
		IGameUI<UIShopNormal>.Close (false);
		IGameUI<UIShopExchange>.Close (false);
		IGameUI<UIShopItem>.Close (false);
		IGameUI<UIShopGift>.Close (false);
		IGameUI<UIShopZhenFa>.Close (false);

		m_uiPanel.Destroy ();
	}
	
	void OnClickClose()
	{
		if (m_pCloseCallback == null) {
			GameUIManager.skipBackExcludeMain();
			IGameUI<UIShopMain>.Close(false);
		} else
			IGameUI<UIShopMain>.Close(true);
	}
	
	void OnClickShopType()
	{
		// Element user data holds the E_SHOP_TYPE set in ShowShopTypeList.
		E_SHOP_TYPE shopType = (E_SHOP_TYPE)m_listType.m_pSelectElement.m_UserData;

		ShowShop (shopType);
	}

	/// <summary>
	/// Finds the current type in the list and takes the element above it. At the top, or when the
	/// current type is not listed, shopType stays E_MAX and nothing happens. Movement follows list
	/// order, which skips types whose open checks failed.
	/// </summary>
	void OnClickUp()
	{
		E_SHOP_TYPE shopType = E_SHOP_TYPE.E_MAX;
		
		for (int i = 0; i < m_listType.m_ListElement.Count; i++) 
		{
			E_SHOP_TYPE type = (E_SHOP_TYPE)m_listType.m_ListElement[i].m_UserData;
			if ( type == m_cutShopType)
			{
				if ( i != 0 )
				{
					shopType = (E_SHOP_TYPE)m_listType.m_ListElement[i-1].m_UserData;
				}
			}
		}
		
		if (shopType == E_SHOP_TYPE.E_MAX) 
		{
		} 
		else 
		{
			ShowShop (shopType);
		}
	}

	/// <summary>
	/// Mirror of OnClickUp that takes the next element; at the last element nothing happens.
	/// </summary>
	void OnClickDown()
	{
		E_SHOP_TYPE shopType = E_SHOP_TYPE.E_MAX;

		for (int i = 0; i < m_listType.m_ListElement.Count; i++) 
		{
			E_SHOP_TYPE type = (E_SHOP_TYPE)m_listType.m_ListElement[i].m_UserData;
			if ( type == m_cutShopType)
			{
				if ( i != m_listType.m_ListElement.Count - 1 )
				{
					shopType = (E_SHOP_TYPE)m_listType.m_ListElement[i+1].m_UserData;
				}
			}
		}

		if (shopType == E_SHOP_TYPE.E_MAX) 
		{
		} 
		else
		{
			ShowShop(shopType);
		}
	}
	
	/// <summary>
	/// Visibility is keyed to enum values, not list positions: up hides only on E_PARTNER and down
	/// hides only on E_SERVICE_WAR.
	/// </summary>
	void UpdateUpDown()
	{
		m_uiPanel.SetObjectVisible ("btn_up",m_cutShopType != E_SHOP_TYPE.E_PARTNER);
		m_uiPanel.SetObjectVisible ("btn_down",m_cutShopType != E_SHOP_TYPE.E_SERVICE_WAR);
	}
	
	internal override void OnUpdate()
	{

	}

	void ShowShopTypeList()
	{
		m_listType.Clear ();

		// Walks enum values upward from E_PARTNER while the integer value is below 13, so list
		// order is enum order.
		for ( E_SHOP_TYPE v = E_SHOP_TYPE.E_PARTNER ; (int)v < 13; v++) 
		{
			if ( CheckFuctionOpen (v) ) 
			{
				UIList.Element e = m_listType.AddLine(0,false,true,-1);

				e.m_UserData = v;

				UIButton btnType = (UIButton)e.m_Collection.GetObject("btn_type");

				UIText textType = (UIText)e.m_Collection.GetObject("txt_type");

				UIImage imgType = (UIImage)e.m_Collection.GetObject("img_shop_type");

				// The name key is SHOP_NAME_TYPE_ plus the enum's integer value, e.g. value 3
				// gives SHOP_NAME_TYPE_3.
				textType.SetText(StringManager.GetString("SHOP_NAME_TYPE_" + ((int)v).ToString()));

				imgType.Load(GetShopIcon(v),false);
			}
		}

		m_listType.AdjustSize ();

		UpdateShopTypeRed ();
	}

	/// <summary>
	/// Partner, item and gift shops are always listed and E_XINGYU never is. The others need
	/// OpenLimit checks, some combined with extra state, e.g. the guild shop also needs a nonzero
	/// guild id. Values without a case return false.
	/// </summary>
	bool CheckFuctionOpen(E_SHOP_TYPE sType)
	{
		switch (sType) 
		{
		case E_SHOP_TYPE.E_PARTNER: //侠客
		case E_SHOP_TYPE.E_ITEM: //道具
		case E_SHOP_TYPE.E_GIFT: //礼包
			return true;
		case E_SHOP_TYPE.E_ARENA: //竞技
			return OpenLimit.GetOpen(8);
		case E_SHOP_TYPE.E_SUILUAN: //碎烂
			return OpenLimit.GetOpen(14);
		case E_SHOP_TYPE.E_ANIMAL: //神兽
			return OpenLimit.GetOpen(21);
		case E_SHOP_TYPE.E_JUNTUAN: //军团
			return OpenLimit.GetOpen(24) && GuildManager.m_uID != 0;
		case E_SHOP_TYPE.E_GUWU: //商铺  
			return OpenLimit.GetOpen(26);
		case E_SHOP_TYPE.E_QILING: //奇灵
			return OpenLimit.GetOpen(82);
		case E_SHOP_TYPE.E_XINGYU: //形域
			return false;
		case E_SHOP_TYPE.E_MYSTERY: //神密
			if(OpenLimit.GetOpen(71) && QmdjManager.m_shopOpen)
				return true;
			else
				return false;
		case E_SHOP_TYPE.E_SERVICE_WAR: 
			return OpenLimit.GetOpen(56) && ModuleManager.GetModuleState(EModule.KFJF);
		}
		return false;
	}

	internal void ShowShop(E_SHOP_TYPE sType)
	{
		// Reselecting the shown type returns early, so its sub-shop is not closed and reopened.
		if (sType == m_cutShopType)
			return;
		
		m_cutShopType = sType;
		
		UpdateShopTypeList ();
		
		UpdateUpDown ();

		// Several types share UIShopExchange or UIShopNormal and differ only in the argument
		// passed below, so all panels are closed before one is opened.
		IGameUI<UIShopNormal>.Close(false);
		IGameUI<UIShopExchange>.Close(false);
		IGameUI<UIShopItem>.Close(false);
		IGameUI<UIShopGift>.Close(false);
		IGameUI<UIShopZhenFa>.Close(false);

		switch (sType) 
		{
		case E_SHOP_TYPE.E_PARTNER: //侠客
			IGameUI<UIShopNormal>.Instance().ShowShop(1);
			break;
		case E_SHOP_TYPE.E_ITEM: //道具
			IGameUI<UIShopItem>.Instance();
			break;
		case E_SHOP_TYPE.E_GIFT: //礼包
			IGameUI<UIShopGift>.Instance();
			break;
		case E_SHOP_TYPE.E_ARENA: //竞技
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.Arena);
			break;
		case E_SHOP_TYPE.E_SUILUAN: //碎烂
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.SJZD);
			break;
		case E_SHOP_TYPE.E_ANIMAL: //神兽
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.SZRQ);
			break;
		case E_SHOP_TYPE.E_JUNTUAN: //军团
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.JTSD);
			break;
		case E_SHOP_TYPE.E_GUWU: //商铺  
			IGameUI<UIShopNormal>.Instance().ShowShop(2);
			break;
		case E_SHOP_TYPE.E_QILING: //奇灵
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.QLSD);
			break;
		case E_SHOP_TYPE.E_XINGYU: //形域
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.XYSD);
			break;
		case E_SHOP_TYPE.E_MYSTERY: //神密
			IGameUI<UIShopZhenFa>.Instance();
			break;
		case E_SHOP_TYPE.E_SERVICE_WAR: //serviceWar
			IGameUI<UIShopExchange>.Instance().ShowShop(UIShopExchange.ShopType.ServiceWar);
			break;
		}
	}

	/// <summary>
	/// Highlights the current type (button state 2, font 30) and resets the others (state 0, font
	/// 26) while summing the sizes of the elements before the current one. If the current type is
	/// not in the list, nothing scrolls.
	/// </summary>
	void UpdateShopTypeList()
	{
		float offSetSize = 0;

		bool bFindCutType = false;

		bool bMustUpList = false;

		for (int i = 0; i < m_listType.m_ListElement.Count; i++)
		{
			UIList.Element e = m_listType.m_ListElement[i];
			
			E_SHOP_TYPE v = (E_SHOP_TYPE)e.m_UserData;
			
			UIButton btnType = (UIButton)e.m_Collection.GetObject("btn_type");
			
			UIText textType = (UIText)e.m_Collection.GetObject("txt_type");

			btnType.SetState(v == m_cutShopType ? 2:0);

			textType.SetFontSize(v == m_cutShopType? (uint)30 : 26);

			textType.SetDefaultColor(v == m_cutShopType? 0xFFFFF3E3u : 0xFFD3CCC2u);
			
			if ( !bFindCutType )
			{
				bFindCutType = v == m_cutShopType;

				if ( !bFindCutType )
				{
					offSetSize += e.m_fSize;
				}
				else
				{
					// The current element counts as visible only when its offset lies strictly
					// between 0 and the list size; otherwise the list is scrolled to it.
					if ( e.m_fOffset > 0 && e.m_fOffset < m_listType.m_fListSize )
					{
					}
					else
					{
						bMustUpList = true;
					}
				}
			}
		}

		if ( bMustUpList )
		{
			// The scroll position is capped at content size minus visible size. For example, with
			// 80-high elements and the current one at index 3, the sum is 240; with 800 content
			// and 300 visible the cap is 500, so the list scrolls to 240.
			offSetSize = Mathf.Min(m_listType.m_fElementSize - m_listType.m_fListSize,offSetSize);

			m_listType.m_Scroll.SetSlider(offSetSize,0,false);
		}
	}

	void UpdateShopTypeRed()
	{
		for (int i = 0; i < m_listType.m_ListElement.Count; i++)
		{
			UIList.Element e = m_listType.m_ListElement[i];
			
			E_SHOP_TYPE v = (E_SHOP_TYPE)e.m_UserData;

			e.m_Collection.SetObjectVisible("img_type_red",CheckShopRed(v));
		}
	}

	/// <summary>
	/// Refreshes one type's marker only; does nothing if that type is not listed.
	/// </summary>
	internal void UpdateShopTypeRed(E_SHOP_TYPE type)
	{
		for (int i = 0; i < m_listType.m_ListElement.Count; i++) 
		{
			UIList.Element e = m_listType.m_ListElement[i];
			
			E_SHOP_TYPE v = (E_SHOP_TYPE)e.m_UserData;

			if(type == v)
				e.m_Collection.SetObjectVisible("img_type_red",CheckShopRed(v));
		}
	}

	/// <summary>
	/// E_QILING and types with no case never show a red dot; the guild shop also shows one when
	/// GuildManager.m_redpointShop is 1.
	/// </summary>
	bool CheckShopRed(E_SHOP_TYPE sType)
	{
		switch (sType) 
		{
		case E_SHOP_TYPE.E_PARTNER: //侠客
			return ShopManager.GetNormalShopState(1);
		case E_SHOP_TYPE.E_GIFT: //礼包
			return ShopManager.GetVipShopState();
		case E_SHOP_TYPE.E_ARENA: //竞技
			return ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena);
		case E_SHOP_TYPE.E_SUILUAN: //碎烂
			return ShopManager.CheckShopReward(UIShopExchange.ShopType.SJZD);
		case E_SHOP_TYPE.E_JUNTUAN: //军团
			return ShopManager.CheckShopReward(UIShopExchange.ShopType.JTSD) || GuildManager.m_redpointShop == 1;
		case E_SHOP_TYPE.E_GUWU: //商铺  
			return ShopManager.GetNormalShopState(2);
		case E_SHOP_TYPE.E_QILING: //奇灵
			return false;
		}
		return false;
	}

	string GetShopIcon(E_SHOP_TYPE sType)
	{
		switch (sType) 
		{
		case E_SHOP_TYPE.E_PARTNER: //侠客
			return "ns_yongjin";
		case E_SHOP_TYPE.E_ITEM: //道具
			return "ns_daoju";
		case E_SHOP_TYPE.E_GIFT: //礼包
			return "ns_libao";
		case E_SHOP_TYPE.E_ARENA: //竞技
			return "ns_jingji";
		case E_SHOP_TYPE.E_SUILUAN: //碎烂
			return "ns_suiluan";
		case E_SHOP_TYPE.E_ANIMAL: //神兽
			return "ns_yishou";
		case E_SHOP_TYPE.E_JUNTUAN: //军团
			return "ns_juntuan";
		case E_SHOP_TYPE.E_GUWU: //商铺  
			return "ns_guwu";
		case E_SHOP_TYPE.E_QILING: //奇灵
			return "ns_qiling";
		case E_SHOP_TYPE.E_XINGYU: //形域
			return "ns_xingyu";
		case E_SHOP_TYPE.E_MYSTERY: //神密
			return "ns_shenmi";
		case E_SHOP_TYPE.E_SERVICE_WAR: //serviceWar
			return "ns_juexing";
		}
		// Unknown types get an empty icon name.
		return "";
	}

	internal E_SHOP_TYPE GetCurShopType() { return m_cutShopType; }
}
