/*
 * Shared base for the bag tabs. A subclass fills BagMain's list in OnCreateIconList and records
 * how many items it placed and how many cells a row holds. setData then finishes the list: it
 * hides the unused cells of the last row or, when no rows exist, adds an empty-bag row whose two
 * buttons lead to where that item type is obtained. setData also restores the saved scroll
 * position and toggles the sell, catalogue, capacity and expand controls by bag type and the
 * sellable flag. The refresh methods save the scroll position before a subclass rebuild, and the
 * remaining helpers fill one cell by adding the column index to fixed object names.
 */
using System.Collections.Generic;
using UnityEngine;

abstract class IBagProcess
{
    /// <summary>
    /// Set by subclasses while building the list. It drives the sell button, the item count text
    /// and the capacity backgrounds, and it is forced false when the bag is empty.
    /// </summary>
    internal bool m_bSellable = false;
    /// <summary>
    /// m_nItemCount and m_nColCount must be set by OnCreateIconList or OnRefreshList before setData
    /// runs, because setData uses them to work out which cells of the last row to hide.
    /// </summary>
    internal int m_nItemCount = 0;
    internal int m_nColCount = 0;

    // virtual 是方便子类继承的
    abstract internal void OnCreateIconList();
    /// <summary>
    /// Rebuild hook for incoming packets. The base does nothing, and each refresh method calls it
    /// just before setData.
    /// </summary>
    virtual internal void OnRefreshList(ISerializePacket msg, bool delete = false)
    {
    }
    virtual internal void SellAll()
    {

    }
    /// <summary>
    /// Saves the scroll slider only when the Fabao tab is the one showing, so setData can put the
    /// list back where it was after the rebuild.
    /// </summary>
    internal void refreshFaBaoList(ISerializePacket msg, bool delete = false)
    {
        BagMain BM = IGameUI<BagMain>.Instance(false);
        if (BM.m_CurrentBag.m_Type == Item.ItemType.Fabao)
        {
            float pSilder = BM.m_List.m_Scroll.m_fSlider;
            BM.m_faBaoSlider = pSilder;
        }
        OnRefreshList(msg, delete); 
        setData();
    }
    internal void refreshEquipList(ISerializePacket msg, bool delete = false)
    {
        BagMain BM = IGameUI<BagMain>.Instance(false);
        if (BM.m_CurrentBag.m_Type == Item.ItemType.Equip)
        {
            float pSilder = BM.m_List.m_Scroll.m_fSlider;
            BM.m_equipSlider = pSilder;
        }
        OnRefreshList(msg, delete); setData();
    }
    /// <summary>
    /// Unlike the other refreshes, this passes only the packet, so OnRefreshList receives its
    /// default delete value of false.
    /// </summary>
    internal void refreshCommodityList(SC_InventoryList msg)
    {
        BagMain BM = IGameUI<BagMain>.Instance(false);
        if (BM.m_CurrentBag.m_Type == Item.ItemType.Commodity)
        {
            float pSilder = BM.m_List.m_Scroll.m_fSlider;
            BM.m_CommoditySlider = pSilder;
        }
        OnRefreshList(msg); setData();
    }
    /// <summary>
    /// Entry point for showing a tab: clears the list, lets the subclass refill it, then applies
    /// setData.
    /// </summary>
    internal void CreateIconList()
    {
        BagMain BM = IGameUI<BagMain>.Instance(false);
        BM.m_List.Clear();
        OnCreateIconList();
        setData();
        // 删掉引导里的选中装备
        BM.m_itemUuid = "";
    }
    private void setData()
    {
        BagMain BM = IGameUI<BagMain>.Instance(false);
        if (BM.m_List.m_ListElement.Count > 0)
        {
            // temp is the number of filled cells in the last row. With 10 items and 4 columns it
            // is 2, so the loop hides every object whose name ends in 2 or 3. When the count
            // divides evenly, nothing is hidden.
            int temp = m_nItemCount % m_nColCount;
            if(temp > 0)
            {
                UIList.Element ele = BM.m_List.m_ListElement[BM.m_List.m_ListElement.Count - 1];
                for (int i = temp; i < m_nColCount; ++i)
                {
                    int n = ele.m_Collection.m_ListObject.Count;
                    for(int j = 0; j < n; ++j)
                    {
                        UIObject obj = ele.m_Collection.m_ListObject[j];
                        // Cell objects are told apart only by the trailing column index in their
                        // names, the same suffix the Set helpers append.
                        if(obj.m_strName.EndsWith(i.ToString()))
                        {
                            obj.SetVisible(false);
                        }
                    }                   
                }
            }
            BM.m_List.m_bRollEnable = true;
            BM.m_emptyBagImage0.SetVisible(false);
            BM.m_emptyBagImage1.SetVisible(false);
        }
        else
        {
            // An empty list gets one row from template 3, which carries the tip text and the two
            // obtain buttons. Scrolling and selling are then turned off.
            UIList.Element ele = BM.m_List.AddLine(3);
            BM.m_emptyBagImage0.SetVisible(true);
            BM.m_emptyBagImage1.SetVisible(true);
            UIObjectMove.addMoveObject(BM.m_uiPanel, BM.m_emptyBagImage1, MoveObjectType.MoveObjectType_right, 0.3f);
            UIButton btnget0 = (UIButton)ele.m_Collection.GetObject("btnget0", UIObject.UIObjectType.Button);
            UIButton btnget1 = (UIButton)ele.m_Collection.GetObject("btnget1", UIObject.UIObjectType.Button);
            UIText text = (UIText)ele.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);
            string temptips = "";
            // Each bag type loads its own button art, tip string and targets. A type not listed
            // keeps the buttons as the template loaded them and shows an empty tip.
            switch(BM.m_CurrentBag.m_Type)
            {
                case Item.ItemType.Equip:
                    btnget0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
                    btnget1.Load("bag_qusuiluan", "bag_qusuiluan", "bag_qusuiluan");
				 	btnget0.m_pCallBack = () => {
                        gotoShop(40018);
						};
                    btnget1.m_pCallBack = gotoSuiLuan;
                    temptips = StringManager.GetString("BAG_EMPTY_2");
                    break;
                case Item.ItemType.CommoditySP:
                    btnget0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
                    btnget1.Load("bag_qusuiluan", "bag_qusuiluan", "bag_qusuiluan");
				 	btnget0.m_pCallBack = () => {
                        gotoShop(40018);
						};
                    btnget1.m_pCallBack = gotoSuiLuan;
                    temptips = StringManager.GetString("BAG_EMPTY_3");
                    break;
                case Item.ItemType.Fabao:
                    btnget0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
                    btnget1.Load("bag_qulveduo", "bag_qulveduo", "bag_qulveduo");
				 	btnget0.m_pCallBack = () => {
                        gotoShop(40019);
						};
                    btnget1.m_pCallBack = gotoRob;
                    temptips = StringManager.GetString("BAG_EMPTY_1");
                    break;
                case Item.ItemType.Commodity:
                    btnget0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
                    btnget1.Load("bag_quduihuan", "bag_quduihuan", "bag_quduihuan");
                    // The item shop is opened with id 0, and gotoShop passes that id on to
                    // showGoodsByID.
                    btnget0.m_pCallBack =  () => { gotoShop(0); };
                    btnget1.m_pCallBack = gotoDuiHuan;
                    // Only btnget0 remains here, so it is centred over the span from btnget0's
                    // start to btnget1's end, using btnget1's width for both. With btnget0 at 100
                    // and btnget1 at 300 with width 100, x2 is 400 and x1 is 150 + 100 - 50 = 200.
                    btnget1.SetVisible(false);
                    float x2 = btnget1.m_fInitX + btnget1.m_fWidth;
                    float x1 = (x2 - btnget0.m_fInitX)/2 + btnget0.m_fInitX - btnget1.m_fWidth/2;
                    btnget0.SetPosition(x1, btnget0.m_fInitY);
                    btnget0.InitPosition();
                    temptips = StringManager.GetString("BAG_EMPTY_0");
                    break;
                case Item.ItemType.Awakening:
                    btnget0.Load("bag_quguwu", "bag_quguwu", "bag_quguwu");
                    btnget1.Load("bag_qukunnan", "bag_qukunnan", "bag_qukunnan");
                    btnget0.m_pCallBack = gotoGuWu;
                    btnget1.m_pCallBack = gotoHardDuplicate;
                    temptips = StringManager.GetString("BAG_EMPTY_4");
                    break;
                case Item.ItemType.ZhenFaSP:
                    btnget0.Load("bag_quqimendj", "bag_quqimendj", "bag_quqimendj");
                    btnget1.Load("bag_quqimendj", "bag_quqimendj", "bag_quqimendj");
                    // Both buttons load the same art, but the second is hidden and the first is
                    // centred the same way as in the Commodity case.
                    btnget0.m_pCallBack = () => { gotoQiMenDunJia(); };
                    btnget1.m_pCallBack = gotoDuiHuan;
                    btnget1.SetVisible(false);
                    x2 = btnget1.m_fInitX + btnget1.m_fWidth;
                    x1 = (x2 - btnget0.m_fInitX)/2 + btnget0.m_fInitX - btnget1.m_fWidth/2;
                    btnget0.SetPosition(x1, btnget0.m_fInitY);
                    btnget0.InitPosition();
                    temptips = StringManager.GetString("BAG_EMPTY_7");
                    break;
            }
            text.SetText(temptips);
            m_bSellable = false;
            BM.m_List.m_bRollEnable = false;
        }
        // After AdjustSize, the saved slider is applied. The Commodity position is restored
        // whenever it is positive and is then cleared. Equip and Fabao positions are restored only
        // in selling mode and are kept for later.
        BM.m_List.AdjustSize();
        // 以前装备列表放在一个ui，现在装备和法宝是放在一个ui里面的，每次返回都会把滑动条放在0的位置
        if ( BM.m_CurrentBag.m_Type == Item.ItemType.Commodity ) {
            if (BM.m_CommoditySlider > 0) {
                BM.m_List.m_Scroll.SetSlider (BM.m_CommoditySlider, 0, false);
            }
            BM.m_CommoditySlider = 0;
        }
        else if ( BM.m_CurrentBag.m_Type == Item.ItemType.Equip ) {
            if ( BM.m_bSelling ) {            
                if (BM.m_equipSlider > 0) {
                    BM.m_List.m_Scroll.SetSlider (BM.m_equipSlider, 0, false);
                }
            }
        }   
        else if( BM.m_CurrentBag.m_Type == Item.ItemType.Fabao) {
            if (BM.m_bSelling ) {            
                if(BM.m_faBaoSlider > 0) {
                    BM.m_List.m_Scroll.SetSlider(BM.m_faBaoSlider, 0, false);
                }
            }
        }
        // The single-sell button shows only for a sellable bag that is not already in selling
        // mode, while sell-all shows only in selling mode. The catalogue button belongs to the
        // Awakening bag alone.
        BM.m_ButtonSell.SetVisible(m_bSellable && !BM.m_bSelling);
        if (BM.m_ButonSellText!=null)
        {
            BM.m_ButonSellText.SetVisible(m_bSellable && !BM.m_bSelling);
        }
        bool sht = BM.m_CurrentBag.m_Type == Item.ItemType.Awakening;
        BM.m_ButtonTujian.SetVisible(sht);
        BM.m_ButtonTujianText.SetVisible(sht);
        BM.m_ButtonSellAll.SetVisible(BM.m_bSelling);
        if (BM.m_ButtonSellAllText != null)
        {
            BM.m_ButtonSellAllText.SetVisible(BM.m_bSelling);
        }
        BM.m_TextItemCount.SetVisible(m_bSellable);
        // Three capacity background images are expected, so m_image_capacity_bg must hold at least
        // that many.
        for ( int m = 0; m < 3; m++ )
            BM.m_image_capacity_bg[m].SetVisible( m_bSellable );
        
        if (BM.m_CurrentBag.m_Type == Item.ItemType.Equip)
        {
            // Equip capacity is a fixed 80. Here the expand button is hidden when the bag is
            // sellable and otherwise keeps its current visibility.
            BM.m_TextItemCount.SetText(StringManager.GetString("CAPACITY") + ":" + m_nItemCount + "/80");
            if (m_bSellable)
            {
                BM.m_ButtonAddSize.SetVisible(false);
            }
        }
        else if (BM.m_CurrentBag.m_Type == Item.ItemType.Fabao)
        {
            // Fabao capacity comes from the VIP entry's m_uEcapacity, falling back to 200 when
            // there is no VIP entry.
            if(RoleInfo.m_Vip != null)
            {
                BM.m_TextItemCount.SetText(StringManager.GetString("CAPACITY") + ":" + m_nItemCount + "/" + RoleInfo.m_Vip.m_uEcapacity);
            }
            else
            {
                BM.m_TextItemCount.SetText(StringManager.GetString("CAPACITY") + ":" + m_nItemCount + "/200");
            }
            
            BM.m_ButtonAddSize.SetVisible(m_bSellable);
        }
        else
        {
            BM.m_TextItemCount.SetText("");
            BM.m_ButtonAddSize.SetVisible(m_bSellable);
        }  
        // 这时候可能已经升级了,不显示背包扩容按钮了
        if (BM.m_ButtonAddSize.m_bVisible)
        {
            uint uVipLevel = RoleInfo.m_uVipLevel;
            uint uVipLevelUp = uVipLevel + 1;
            VipLevel.Config pVipConfig = VipLevel.GetVipLevel(uVipLevelUp);
            if (pVipConfig == null)
            {
               BM.m_ButtonAddSize.SetVisible(false); //最大vip等级的时候,不显示扩容按钮
            }
        }
    }

//设置物品信息
    internal void SetTitle(UIList.Element element, int nObjectIndex, Item.Config item, string strTitle)
    {
        // The title is prefixed with '#' and the colour from Item.GetColor, so its colour follows
        // item quality.
        UIText title = (UIText)element.m_Collection.GetObject("title" + nObjectIndex, UIObject.UIObjectType.Text);
        string color = Item.GetColor(item.m_uQuality);
        title.SetText("#" + color + strTitle);
    }
    
    internal void SetIconBG(UIList.Element element, int nObjectIndex, Item.Config item)
    {
    }

    /// <summary>
    /// The icon keeps the callback and user data, so a click handler can read the item back from
    /// UIManager.m_pSender.m_UserData.
    /// </summary>
    internal void SetIcon(UIList.Element element, int nObjectIndex, Item.Config item, UIManager.UICallBackDelegate pCallBack, object pUserData)
    {
        UIIcon icon = (UIIcon)element.m_Collection.GetObject("imgitemicon" + nObjectIndex, UIObject.UIObjectType.Icon);
        icon.m_pCallBack = pCallBack;
        icon.m_UserData = pUserData;
        icon.LoadItem(item, true);
    }
    // 物品数量
    internal void SetCount(UIList.Element element, int nObjectIndex, Item.Config item, uint uCount)
    {
        UIText count = (UIText)element.m_Collection.GetObject("txtitemnum" + nObjectIndex, UIObject.UIObjectType.Text);
        count.SetText("x" + uCount.ToString());
    }
    /// <summary>
    /// Cells without a level text fall back to the count text, so the level replaces the count
    /// there.
    /// </summary>
    internal void SetLevel(UIList.Element element, int nObjectIndex, Item.Config item, uint uLevel)
    {
        UIText levelText = (UIText)element.m_Collection.GetObject("txtitemlevel" + nObjectIndex, UIObject.UIObjectType.Text);

        if (levelText == null)
        {
            levelText = (UIText)element.m_Collection.GetObject("txtitemnum" + nObjectIndex, UIObject.UIObjectType.Text);
        }
            
        levelText.SetText(uLevel.ToString());
    }

    internal void SetShuXingImage(UIList.Element element, int nObjectIndex)
    {
        UIImage image = (UIImage)element.m_Collection.GetObject("shuxing" + nObjectIndex, UIObject.UIObjectType.Image);
        if (image != null) {
            image.SetVisible(false);
        }
    }

    internal void SetSuiPianImage(UIList.Element element, int nObjectIndex,bool isShow = false)
    {
        UIImage image = (UIImage)element.m_Collection.GetObject("uibag_suipian" + nObjectIndex, UIObject.UIObjectType.Image);
        if(image != null)
        {
            image.SetVisible(isShow);
        }
    }

    /// <summary>
    /// With isVisible set and a non-empty equip position, 'atkfabao' loads common_gong and any
    /// other value loads common_fang. Otherwise the image is hidden.
    /// </summary>
    internal void SetShuXingImage(UIList.Element element, int nObjectIndex, ItemFabao.Config item, bool isVisible)
    {
        UIImage image = (UIImage)element.m_Collection.GetObject("shuxing" + nObjectIndex, UIObject.UIObjectType.Image);
        if (image != null)
        {
            image.SetVisible(isVisible);
            if (isVisible && item.m_strEquipPos.Length > 0)
            {
                if (item.m_strEquipPos == "atkfabao")
                {
                    image.Load("common_gong", false);
                }
                else
                {
                    image.Load("common_fang", false);
                }
            }
            else
                image.SetVisible(false);
        }
    }

    internal void SetDesc(UIList.Element element, int nObjectIndex, Item.Config item, string strDesc)
    {
        UIText desc = (UIText)element.m_Collection.GetObject("txtitemdesc" + nObjectIndex, UIObject.UIObjectType.Text);
        desc.SetText(strDesc);
    }

    /// <summary>
    /// For commodities with a config, the label key comes from m_linkType split on '-'. For 'a-b-c'
    /// it is BAG_USE_TYPE_b or BAG_USE_TYPE_c, and fewer than three parts hide the label. Other
    /// items, and commodities without a config, look strName up as a string key.
    /// </summary>
    internal void SetName(UIList.Element element, int nObjectIndex, Item.Config item, string strName)
    {
        UIText name = (UIText)element.m_Collection.GetObject("txtusename" + nObjectIndex, UIObject.UIObjectType.Text);
        if (item.m_Type == Item.ItemType.Commodity)
        {
            ItemCommodity.Config commodity = ItemCommodity.GetCommodity(item.m_uID);
            if (commodity != null)
            {
                string[] temp = commodity.m_linkType.Split('-');
                if (temp.Length >= 3)
                {
                    // 'zhenfa' items show part 1 when the module or open check fails, or when a
                    // matching formation config has no enabled entry yet. Otherwise they fall
                    // through to part 2.
                    if (commodity.m_ComPos == "zhenfa") {
                        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen (77)) {
                            ZhenFaConfig.ZhenFaBase zc = ZhenFaConfig.GetZhenFaByCondition(commodity.m_uID);
                            if (zc != null) {
                                ZhenFaInfo zZf = ZhenFaManager.GetEnableZhenFa (zc.m_uDefineID);
                                if (zZf == null) {
                                    name.SetText (StringManager.GetString ("BAG_USE_TYPE_" + temp [1].ToString ()));
                                    return;
                                }
                            }
                        } else {
                            name.SetText(StringManager.GetString("BAG_USE_TYPE_" + temp[1].ToString()));
                            return;
                        }
                        name.SetText(StringManager.GetString("BAG_USE_TYPE_" + temp[2].ToString()));
                    }
                    else
                    {
                        name.SetText(StringManager.GetString("BAG_USE_TYPE_" + temp[2].ToString()));
                    }
                    
                }
                else
                {
                    name.SetVisible(false);
                }
            }
            else
            {
                name.SetText(StringManager.GetString(strName));
            }
        }
        else
        {
            name.SetText(StringManager.GetString(strName));
        }
    }

    internal void SetUsing(UIList.Element element, int nObjectIndex, Item.Config item, string strUUID)
    {
        UIText equip = (UIText)element.m_Collection.GetObject("txtitemusing" + nObjectIndex, UIObject.UIObjectType.Text);

        // An item on the formation shows its wearer with the #cffd200 prefix, using the player's
        // own name when the partner's position is 'first'. If no partner is found, the text is
        // left as it was.
        if (item.m_Type == Item.ItemType.Equip && FormationManager.IfEquipOnFormation(strUUID))
        {
            string strPartnerUUID = FormationManager.GetEquipOnPartner(strUUID);
			RolePartner.PartnerItem pp = RolePartner.GetPlayerPartner(strPartnerUUID);
			if(pp != null)
			{
				string name = pp.m_Config.m_strPos == "first" ? RoleInfo.m_strName : pp.m_Config.m_strName;
				equip.SetText("#cffd200" + name + StringManager.GetString("EQUIPUSING"));
			}
        }
        else if(item.m_Type == Item.ItemType.Fabao && FormationManager.IfFaBaoOnFormation(strUUID))
        {
            // Fabao lookups use the same GetEquipOnPartner call to find the wearer.
            string strPartnerUUID = FormationManager.GetEquipOnPartner(strUUID);
            RolePartner.PartnerItem pp = RolePartner.GetPlayerPartner(strPartnerUUID);
            if(pp != null)
            {
                string name = pp.m_Config.m_strPos == "first" ? RoleInfo.m_strName : pp.m_Config.m_strName;
                equip.SetText("#cffd200" + name + StringManager.GetString("EQUIPUSING"));
            }
        }
		else
		{
			equip.SetText("#cffffff"+StringManager.GetString("NOTEQUIP"));
	    }
    }
    // 主属性
    internal void SetAttr(UIList.Element element, int nObjectIndex, Item.Config item, string str)
    {
        List<string> attrs = new List<string>();
        
        // str is split into lines: the first goes to txtitemattr and the second to
        // txtitemattrOther. A line containing '+' is shown as key and value, so 'atk+120' becomes
        // the label for ATK followed by '#C+120'. Lines after the second are not shown.
        string[] temp = str.Split('\n');
        if (temp.Length >= 1)
        {
            UIText attr = (UIText)element.m_Collection.GetObject("txtitemattr" + nObjectIndex, UIObject.UIObjectType.Text);
            string[] temp2 = temp[0].Split('+');
            if (temp2.Length >= 2)
            {
				attr.SetText("#ce9e6bb"+StringManager.GetString(temp2[0].ToUpper())+"#C+"+ temp2[1]);
            }
            else
            {
                attr.SetText(temp[0]);
            }
        }
        if (temp.Length >= 2)
        {
            UIText attr = (UIText)element.m_Collection.GetObject("txtitemattrOther" + nObjectIndex, UIObject.UIObjectType.Text);
            string[] temp2 = temp[1].Split('+');
            if (temp2.Length >= 2)
            {
				attr.SetText("#ce9e6bb"+StringManager.GetString(temp2[0].ToUpper())+ "#C+"+ temp2[1]);
            }
            else
            {
                attr.SetText(temp[1]);
            }
        }
        if (temp.Length <= 0)
        {
            string strTemp = "daxinxikuang" + nObjectIndex;
            UIImage image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
            image.SetVisible(false);
            strTemp = "zhongxinxikuang" + nObjectIndex;
            image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
        else if (temp.Length <= 1)
        {
            string strTemp = "zhongxinxikuang" + nObjectIndex;
            UIImage image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i].Length <= 0)
            {
                if (i == 0)
                {
                    string strTemp = "daxinxikuang" + nObjectIndex;
                    UIImage image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
                    image.SetVisible(false);
                }
                else if (i == 1)
                {
                    string strTemp = "zhongxinxikuang" + nObjectIndex;
                    UIImage image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
                    image.SetVisible(false);
                }

            }
        }
    }
    // 附加属性
    internal void SetAttrExt(UIList.Element element, int nObjectIndex, string str)
    {
        // An empty extra-attribute string hides the small frame behind it.
        UIText attrExt = (UIText)element.m_Collection.GetObject("txtitemattrOtherTwo" + nObjectIndex, UIObject.UIObjectType.Text);
        attrExt.SetText(str);
        if (str.Length <= 0)
        {
            string strTemp = "xiaoxinxikuang" + nObjectIndex;
            UIImage image = (UIImage)element.m_Collection.GetObject(strTemp, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
    }
    internal void SetBackSelectTips(UIList.Element element,int nObjectIndex,string str)
    {
    	// Highlights a cell once. If str matches BM.m_itemUuid, the mark is cleared and effect 76
    	// is loaded, so only the first matching cell gets it, and CreateIconList clears any
    	// leftover mark after the build.
    	UIObject3D temp = (UIObject3D)element.m_Collection.GetObject("select_" + nObjectIndex,UIObject.UIObjectType.Object3D);
   		if(temp != null)
   		{
   			if (str.Length > 0) {
            BagMain BM = IGameUI<BagMain>.Instance (false);
                if (BM != null) {
                    if (BM.m_itemUuid == str) {
                        BM.m_itemUuid = "";
                        temp.LoadUIEffect(76, 0);
                    }
                }
            }
        }
   	}

    /// <summary>
    /// Selling mode reuses the use-name text for the sell label and shows the price in
    /// txtitemprice.
    /// </summary>
    internal void SetSellPrice(UIList.Element element, int nObjectIndex, Item.Config item, uint uPrice)
    {
        UIText count = (UIText)element.m_Collection.GetObject("txtitemprice" + nObjectIndex, UIObject.UIObjectType.Text);
        count.SetText(uPrice.ToString());

        UIText name = (UIText)element.m_Collection.GetObject("txtusename" + nObjectIndex, UIObject.UIObjectType.Text);
        name.SetText(StringManager.GetString("BAGCHUSHOU"));
    }
    private void gotoShop(uint itemID = 0)
    {
        // The item id reaches showGoodsByID only if a UIShopItem window exists after ShowShop.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ITEM);
        if (IGameUI<UIShopItem>.Instance(false) != null)
            IGameUI<UIShopItem>.Instance(false).showGoodsByID(itemID);
    }
    private void gotoSuiLuan()
    {
		// Each gated jump runs only when TipsLevelOrVipInsufficient returns true for its id.
		if (OpenLimit.TipsLevelOrVipInsufficient (14)) {
			GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
			SuiLuanManager.EnterSuiLuan();
		}
	}
    private void gotoDuiHuan()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        Debug.Log("click huodong button");
        // Requests activity data with avtid 0 over the network instead of opening a window here.
        CS_ActivityDataList cs = new CS_ActivityDataList();
        cs.avtid = 0;
        Network.Send(cs);
    }
    private void gotoRob()
    {
		if (OpenLimit.TipsLevelOrVipInsufficient (10)) {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            IGameUI<UIEnergy>.Instance(true);
		}
    }

    private void gotoGuWu()
	{
		if (OpenLimit.TipsLevelOrVipInsufficient (26)) {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_GUWU);
		}
	}
    private void gotoQiMenDunJia()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient (71)) {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            IGameUI<UIQimenmain>.Instance(true);
        }

    }

    void gotoHardDuplicate()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient (27)) {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            // The UI stack is cleared before FubenMain opens on the hard chapter list.
            // gotoDuplicate does the same for the normal list.
            GameUIManager.Clear();
			IGameUI<FubenMain>.Instance(true).ShowChapter(Duplicate.NodeType.ChapterHard);
		}
    }

    void gotoDuplicate()
    {
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        GameUIManager.Clear();
        IGameUI<FubenMain>.Instance(true).ShowChapter(Duplicate.NodeType.ChapterNormal);	
    }


}
