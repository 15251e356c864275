/*
 * Confirmation dialog for buying one shop entry, opened in one of two modes. OpenBuyItem with a
 * ShopConfig.GoodsItem sets m_nShopType to 1, and OpenBuyItem with a ShopItem and an exchange type
 * sets it to 2. Each open fills the icon, name, count, description, owned count and cost texts,
 * colours each cost by whether the player holds enough, and stores the callback. On OK, OnClickOK
 * runs the money check for the stored mode. If the check passes, it hands the callback the goods
 * ID in mode 1 or the item pos in mode 2, then closes; a shortfall instead raises a tip, message
 * box or get-way window and leaves the dialog open.
 */
using System.Text;

/// <summary>
/// 购物界面
/// </summary>
class UIShopBuyItem : IGameUI<UIShopBuyItem>
{
    // defined call back
    internal delegate void SelectNumDelegate(uint id);

    // declare component
    UIPanel m_uiPanel = null;
    UIIcon m_iconItem = null;
    UIText m_txtName = null;    
    UIText m_txtCount = null;
    UIText m_txtDesc = null;
    UIText m_txtHasNum = null;
    UIText m_txtCostMoney1 = null;
    UIText m_txtCostMoney2 = null;
    UIImage m_imageMoney1 = null;
    UIImage m_imageMoney2 = null;
    /// <summary>
    /// Set only by the mode-1 open, and read by CheckMoneyEnough1 and the mode-1 OK branch.
    /// </summary>
    ShopConfig.GoodsItem m_GoodsInfo = null;
	/// <summary>
	/// Set only by the mode-2 open; its pos is the value the mode-2 callback receives.
	/// </summary>
	ShopItem m_NormalItem = null;

    /// <summary>
    /// Balances captured when the dialog opens. Mode 1 checks against these saved values, while
    /// mode 2's check reads RoleInfo again.
    /// </summary>
    uint m_nHasMoney1 = 0;
    uint m_nHasMoney2 = 0;
	/// <summary>
	/// Exchange type from the mode-2 open. It picks the fallback currency icon and balance in
	/// GetCostMoneyIcon and GetCostMoney, and decides which coupon balance CheckMoneyEnough2 tests.
	/// </summary>
	uint m_nNormalType = 0;
    /// <summary>
    /// Stays 0 until an open succeeds, then becomes 1 or 2. With 0, OnClickOK runs neither branch
    /// and just closes.
    /// </summary>
    uint m_nShopType = 0;
    SelectNumDelegate m_buyCallBack = null;

    // Create
    protected override void OnCreate()
    {
        // 面板
        m_uiPanel = UIManager.CreatePanel("ui/uishop_buy_item.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK, UIObject.UIObjectType.TypeMax, null);
        m_iconItem = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtCount = (UIText)m_uiPanel.GetObject("txt_count", UIObject.UIObjectType.Text);
        m_txtDesc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        m_txtHasNum = (UIText)m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text);
        m_txtCostMoney1 = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_txtCostMoney2 = (UIText)m_uiPanel.GetObject("txt_cost_money2", UIObject.UIObjectType.Text);
        m_txtCostMoney1.SetDefaultColor(0xFFFFE400);
        m_txtCostMoney2.SetDefaultColor(0xFFFFE400);

        m_imageMoney1 = (UIImage)m_uiPanel.GetObject("image_money1", UIObject.UIObjectType.Image);
        m_imageMoney2 = (UIImage)m_uiPanel.GetObject("image_money2", UIObject.UIObjectType.Image);
        // The second currency is hidden by default; only a mode-1 item with a non-zero second cost
        // shows it.
        m_imageMoney2.SetVisible(false);
        m_txtCostMoney2.SetVisible(false);        
    }

    // Destroy
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    // 关闭
    void OnClickClose()
    {
        Close();
    }

    // OK
    void OnClickOK()
    {
        // Only the branch for the current mode runs. A failed check returns before Close, so the
        // dialog stays up.
        if (m_nShopType == 1) // 元宝商城
        {
            if(!CheckMoneyEnough1())
                return;
            m_buyCallBack(m_GoodsInfo.m_nID);            
        }
		
		if (m_nShopType == 2) // 普通商城
		{
			if(!CheckMoneyEnough2())
                return;
			m_buyCallBack(m_NormalItem.pos);   
		}
		
        Close();
    }

    // open buy item
    internal void OpenBuyItem(ShopConfig.GoodsItem item, SelectNumDelegate callback)
    {
        // Opens only while the exchange shop window exists and an item is given. Otherwise nothing
        // is set and the previous mode and data remain.
        if (null == IGameUI<UIShopExchange>.Instance(false) || null == item)
            return;

        m_nShopType = 1; // 元宝商城
        m_GoodsInfo = item;
        m_buyCallBack = callback;
        Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nType, item.m_nItemID);
        if (null != config)
        {
            m_iconItem.Load(config.m_strIcon, config.m_uQuality, config.m_Type, 0);
            m_txtName.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));      
            m_txtCount.SetText("x" + GameCommon.changeWan(item.m_nNum, 100));
            m_txtDesc.SetText(config.m_strDesc);

            m_nHasMoney1 = RoleInfo.GetMoneyCount((RewardManager.ERewardType)item.m_nMoneyType1, item.m_nMoneyID1);
            m_nHasMoney2 = RoleInfo.GetMoneyCount((RewardManager.ERewardType)item.m_nMoneyType2, item.m_nMoneyID2);                        

            Item.Config config1 = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nMoneyType1, item.m_nMoneyID1);
            m_imageMoney1.Load(Item.GetMoneyIcon(config1), false);
            // Colour index 6 marks a cost above the held balance, and 7 marks a cost the player
            // can pay.
            string uVar = (item.m_nMoneyNum1 > m_nHasMoney1 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7));
            m_txtCostMoney1.SetText(uVar+item.m_nMoneyNum1);
            // A zero second cost leaves the second currency hidden. It also makes the second check
            // in CheckMoneyEnough1 unable to fail, since a uint 0 is never greater than the
            // balance.
            if (item.m_nMoneyNum2 != 0)
            {
                config1 = RewardManager.GetRewardItem((RewardManager.ERewardType)item.m_nMoneyType2, item.m_nMoneyID2);
                m_imageMoney2.SetVisible(true);
                m_txtCostMoney2.SetVisible(true);
                m_imageMoney2.Load(Item.GetMoneyIcon(config1), false);
                uVar = (item.m_nMoneyNum2 > m_nHasMoney2 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7));
                m_txtCostMoney2.SetText(uVar+item.m_nMoneyNum2);
            }

            m_txtHasNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + GameCommon.changeWan(Item.GetItemCount(config), 100));            
        }
    }

    // check money is enough 
    bool CheckMoneyEnough1()
    {
        // The first currency is checked before the second, so only the first shortfall found gets
        // a tip.
        if (null == m_GoodsInfo)
            return false;

        if(m_GoodsInfo.m_nMoneyNum1 > m_nHasMoney1)
        {
            TipsManage.UnEnoughTips((RewardManager.ERewardType)m_GoodsInfo.m_nMoneyType1, 0);
            return false;
        }

        if (m_GoodsInfo.m_nMoneyNum2 > m_nHasMoney2)
        {
            TipsManage.UnEnoughTips((RewardManager.ERewardType)m_GoodsInfo.m_nMoneyType2, 0);
            return false;
        }

        return true;
    }

    /// <summary>   
    /// 普通商城
    /// </summary>   
    internal void OpenBuyItem(ShopItem item, uint nNormalType, SelectNumDelegate callback)
    {
        // Needs the normal shop window to exist. m_nNormalType is stored before GetCostMoney and
        // GetCostMoneyIcon run below, because both read it.
        if (null == IGameUI<UIShopNormal>.Instance(false) || null == item)
            return;

        m_nShopType = 2; // 普通商城  
        m_NormalItem = item;
		m_nNormalType = nNormalType;
        m_buyCallBack = callback;
		
        Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)item.itemtype, item.defineid);
        if (null != config)
        {
            m_iconItem.Load(config.m_strIcon, config.m_uQuality, config.m_Type, 0);
			m_txtName.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));      
            m_txtCount.SetText("x" + GameCommon.changeWan(item.num, 100));
            m_txtDesc.SetText(config.m_strDesc);  
			          
            // Mode 2 has a single currency, so only the first cost slot is filled.
            m_nHasMoney1 = GetCostMoney(item.moneytype);
            m_imageMoney1.Load(GetCostMoneyIcon(item.moneytype), false);
            string uVar = item.money > m_nHasMoney1 ? GameCommon.GetQualityColor(6) : GameCommon.GetQualityColor(7);
            m_txtCostMoney1.SetText(uVar+item.money);

            m_txtHasNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + GameCommon.changeWan(Item.GetItemCount(config), 100));            
        }
    }
	
	/// <summary>
	/// Diamond and gold map to fixed icon names. Any other cost type keeps the name chosen from the
	/// exchange type: one name for E_COUPON and another for everything else.
	/// </summary>
	string GetCostMoneyIcon(uint type)
	{
		string str = ( m_nNormalType == (uint)UIShopNormal.ExchangeType.E_COUPON ? "yongjin": "canjuan");
		switch(type)
		{
			case (uint)ShopConfig.eCostType.E_COST_DIAMOND:
				str ="zuanshi"; break;
			case (uint)ShopConfig.eCostType.E_COST_GOLD:
				str ="jinbi"; break;
		}
		return str;
	}
	
	/// <summary>
	/// Same mapping as GetCostMoneyIcon, but it returns a balance. Diamond and gold read their
	/// RoleInfo fields; any other type reads m_uYongMoney under E_COUPON and m_uCanjuan otherwise.
	/// </summary>
	uint GetCostMoney(uint type)
	{
		uint num = m_nNormalType == (uint)UIShopNormal.ExchangeType.E_COUPON? RoleInfo.m_uYongMoney : RoleInfo.m_uCanjuan;
		switch(type)
		{
			case (uint)ShopConfig.eCostType.E_COST_DIAMOND:
				num = RoleInfo.m_uDiamond; break;
			case (uint)ShopConfig.eCostType.E_COST_GOLD:
				num = RoleInfo.m_uMoney;  break;
		}
		return num;	
	}
	
    // check money is enough 
    bool CheckMoneyEnough2()
    {
        // Reads live balances from RoleInfo rather than m_nHasMoney1. Each failing case opens its
        // own follow-up UI and returns false, and the first case that matches wins.
        ShopItem item = m_NormalItem;
        if (null == item)
            return false;
        // A partner item is refused, before any money check, whenever
        // RolePartner.CheckpPartnerCapacity returns true.
        if (item.itemtype == (uint)UIShopNormal.ItemType.E_ITEM_PARTNER && RolePartner.CheckpPartnerCapacity())
            return false;
        if ( item.moneytype == (uint)ShopConfig.eCostType.E_COST_DIAMOND && RoleInfo.m_uDiamond < item.money)
        {    // 弹出选择钻石界面
            string[] btnMsg = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            // A diamond shortfall offers a choice; CostCallBack acts only on button 0.
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), btnMsg, CostCallBack, "", false, false, true);
            return false;
        }
		if ( item.moneytype == (uint)ShopConfig.eCostType.E_COST_GOLD && RoleInfo.m_uMoney < item.money)
        {    // 弹出选择金币界面
			// A gold shortfall opens the get-way window for commodity 50001. It also sets
			// CloseCallBack, so closing that window closes this dialog and the main shop.
			var commodity = ItemCommodity.GetCommodity(50001);
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = CloseCallBack;
            return false;
        }
		
		// Coupon costs are checked against the balance for the exchange type: m_uYongMoney with
		// commodity 50004 under E_COUPON, and m_uCanjuan with commodity 50003 under E_BIND.
		if (item.moneytype == (uint)ShopConfig.eCostType.E_COST_COUPON && 
			m_nNormalType == (uint)UIShopNormal.ExchangeType.E_COUPON && RoleInfo.m_uYongMoney < item.money)
		{
			var commodity = ItemCommodity.GetCommodity(50004);
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = CloseCallBack;
            return false;
		}
		
		if (item.moneytype == (uint)ShopConfig.eCostType.E_COST_COUPON && 
			m_nNormalType == (uint)UIShopNormal.ExchangeType.E_BIND && RoleInfo.m_uCanjuan < item.money)
		{
			var commodity = ItemCommodity.GetCommodity(50003);
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = CloseCallBack;
            return false;
		}
        return true;
    }

    // 钻石购买回调
    void CostCallBack(int btnIdnex)
    {
        if(btnIdnex == 0 )   // 确定，购买-->proto >> cs_itemlistreq
        {
            // Index 0 is the OK entry, from the btnMsg order in CheckMoneyEnough2.
            PayManager.RequestItemList();
        }
    }

    // 关闭回调：
    void CloseCallBack()
    {
        // Closes this dialog first, then the main shop window.
        Close();
        IGameUI<UIShopMain>.Close(false);
    }
}
