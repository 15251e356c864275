/*
 * Lets the player pick one fabao item from a four-per-row list and passes the choice to whichever
 * energy or refining panel is open. setMyEnergyData filters and orders the items and raises a
 * flag; OnUpdate sees the flag on the next update and calls showEnergyPanel, which builds the
 * rows. Clicking an icon closes this panel and forwards the item. Items that are on the formation
 * come first, each group in GameCommon.SortFunction order.
 */
using System;
using System.Collections.Generic;
class UICheckEnergy : IGameUI<UICheckEnergy>
{
    private UIPanel                      m_uiPanel = null;
    private UIList                       m_listEquip = null;
	/// <summary>
	/// Set by setMyEnergyData and cleared by OnUpdate, so the rows are built once, on the update
	/// after the data arrives.
	/// </summary>
	private bool                         m_isNeedRefresh = false;
	/// <summary>
	/// The items in display order; slot j of row i shows element i * 4 + j.
	/// </summary>
	private List<RoleItem.FabaoItem>     m_ItemDatas = new List<RoleItem.FabaoItem>();
	
	protected override void OnCreate()
	{
        m_uiPanel = UIManager.CreatePanel("ui/uicheckenergy.xml");
        UIButton btnclose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (btnclose != null)
		{
            btnclose.m_pCallBack = OnClickClose;
		}
        m_listEquip = m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List) as UIList;
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		if (m_isNeedRefresh)
		{
			m_isNeedRefresh = false;
            showEnergyPanel();
		}
	}

	private void OnClickClose()
	{
        IGameUI<UICheckEnergy>.Close(false);
	}

	internal void setMyEnergyData(List<RoleItem.FabaoItem> itemDatas)
	{
		// ItemList1 gets items that are not on the formation and ItemList2 gets those that are;
		// the two are sorted separately so the groups never mix.
		List<RoleItem.FabaoItem> ItemList1 = new List<RoleItem.FabaoItem>(); 
		List<RoleItem.FabaoItem> ItemList2 = new List<RoleItem.FabaoItem>(); 
		
		foreach(RoleItem.FabaoItem item in itemDatas)
		{
			// Items whose config equip position is "expfabao" are left out of both groups and
			// never shown.
			if(item.m_Config.m_strEquipPos == "expfabao")
                continue;
			
			if(!FormationManager.IfFaBaoOnFormation(item.m_uuid))
			{
				ItemList1.Add(item);
			}
			else
			{
				ItemList2.Add(item);
			}	
		}
		
		ItemList1.Sort(GameCommon.SortFunction);
		ItemList2.Sort(GameCommon.SortFunction);    
		
		// Formation items are appended before the others, so they take the first slots of the
		// first rows.
		m_ItemDatas.AddRange(ItemList2);
		m_ItemDatas.AddRange(ItemList1);
		
		m_isNeedRefresh = true;
	}

	private void showEnergyPanel()
	{
        int itemNum = m_ItemDatas.Count;
        // With no items, no rows are added and AdjustSize is not called.
        if (itemNum == 0)
		{
			return;
		}
        // Row count is the item count divided by four, rounded up: 9 items give 9 / 4 + 1 = 3
        // rows, and 8 items give exactly 2.
        int listLine = (itemNum % 4 == 0 ? (itemNum / 4) : (itemNum / 4 + 1));
		UIList.Element eleItem = null;
        for (int i = 0; i < listLine; i++)
        {
            eleItem = m_listEquip.AddLine(0);
            for (int j = 0; j < 4; j++)
            {
                // Slots past the last item take the else branch and have their widgets hidden.
                // With 9 items, row 2 fills column 0 and hides columns 1 to 3.
                if (i * 4 + j < itemNum)
                {
                    RoleItem.FabaoItem equipData = m_ItemDatas[i * 4 + j];
                    UIIcon itemIcon = eleItem.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    itemIcon.Load(equipData.m_Config.m_strIcon, equipData.m_Config.m_uQuality, equipData.m_Config.m_Type);
                    // equipData is declared inside the loop body, so each icon's callback captures
                    // its own item, not the last one.
                    itemIcon.m_pCallBack = () => { OnItemClickIcon(equipData); };
                    UIImage itemLevelBg = eleItem.m_Collection.GetObject("itemlevelbg" + j, UIObject.UIObjectType.Image) as UIImage;
                    // The level background image is chosen by quality minus one: quality 3 loads
                    // "levelbg2".
                    itemLevelBg.Load("levelbg" + (equipData.m_Config.m_uQuality - 1), false);
                    UIText itemName = eleItem.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText itemLevel = eleItem.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText itemProperty1 = eleItem.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText uiUsingZhuangtai = eleItem.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText uiBagJibanLevel = eleItem.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText uiBagJinglian = eleItem.m_Collection.GetObject("uibag_jinglian_lv" + j, UIObject.UIObjectType.Text) as UIText;
                    itemName.SetText(GameCommon.GetQualityColor(equipData.m_Config.m_strName, equipData.m_Config.m_uQuality));
                    itemLevel.SetText(equipData.m_uLevel.ToString());
                    // 是否进行了精炼
                    if (equipData.m_uJLlevel == 0)
                    {
                        // An item with refine level 0 hides this column's nine "therr" images,
                        // named by column then index: column 2, index 5 gives "therr25". A refined
                        // item instead shows its refine level in the "uibag_jinglian_lv" text.
                        for (int k = 0; k < 9; k++)
                        {
                            string objName = "therr" + j.ToString() + k.ToString();
                            UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                            zf_Message.SetVisible(false);
                        }
                    }
                    else
                    {
                        uiBagJinglian.SetText("#ceeee11" + StringManager.GetString("JINGLIAN") + ":" + equipData.m_uJLlevel);
                    }

						
                    // An empty partner ID means the item is not equipped. If the ID is set but no
                    // partner is found, the status text is left unchanged.
                    string partnerID = FormationManager.GetEquipOnPartner(equipData.m_uuid);
                    if (partnerID.Length > 0)
                    {
						RolePartner.PartnerItem pPartner = RolePartner.GetPlayerPartner(partnerID);
                        if (pPartner != null)
                        {
                            // A partner whose config position is "first" is shown with the
                            // player's own name instead of the partner's name.
                            string partnerName = pPartner.m_Config.m_strPos == "first" ? RoleInfo.m_strName : pPartner.m_Config.m_strName;
                            uiUsingZhuangtai.SetText("#cffd200" + partnerName + StringManager.GetString("EQUIPUSING"));
                        }
                    }
                    else
                    {
                        uiUsingZhuangtai.SetText("#c00f02a" + StringManager.GetString("EQUIP_NOT") + "#C");
                    }

						
                    // The item level minus one is passed as the level argument for the attribute
                    // description.
                    string attributeStr = Item.GetAttributeDesc(equipData.m_Config.m_AttrBase, equipData.m_Config.m_AttrQH,
                        equipData.m_uLevel - 1, null);

					
                    // The first line of the description goes to the property text and the second
                    // to the "uibag_jiban_level" text; any later lines are not displayed.
                    string[] attrInfo = attributeStr.Split('\n');
                    if (attrInfo.Length >= 1)
                    {
                        itemProperty1.SetText(attrInfo[0]);
                    }
                    if (attrInfo.Length >= 2)
                    {
                        uiBagJibanLevel.SetText(attrInfo[1]);
                    }
                    if (attrInfo.Length <= 0)
                    {
                        string objName = "";
                        for (int k = 0; k < 9; k++)
                        {
                            objName = "two" + j.ToString() + k.ToString();
                            UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                            zf_Message.SetVisible(false);
                            objName = "zf_message" + j.ToString() + k.ToString();
                            zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                            zf_Message.SetVisible(false);
                        }
                    }
                    else if (attrInfo.Length <= 1)
                    {
                        string objName = "";
                        for (int k = 0; k < 9; k++)
                        {
                            objName = "two" + j.ToString() + k.ToString();
                            UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                            zf_Message.SetVisible(false);
                        }
                    }
                    // An empty first line hides the nine "zf_message" images and an empty second
                    // line hides the nine "two" images. Lines past the second are ignored.
                    for (int k = 0; k < attrInfo.Length; k++)
                    {
                        if (attrInfo[k].Length <= 0)
                        {
							if(k==0)
							{
								string objName = "";
								for (int l=0; l < 9; l++)
								{
								    objName = "zf_message" + j.ToString() + l.ToString();
							        UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
							        zf_Message.SetVisible(false);
								}
							}
							else if(k==1)
							{
								string objName = "";
								for (int l=0; l < 9; l++)
								{
								    objName = "two" + j.ToString() + l.ToString();
							        UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
							        zf_Message.SetVisible(false);
								}
							}
                        }
                    }
                }
                else
                {
                    // Hides every widget of an unused slot, including all three nine-image groups,
                    // so nothing remains visible from the row template.
                    eleItem.m_Collection.GetObject("partnerbg" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    eleItem.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon).SetVisible(false);
                    eleItem.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    eleItem.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    eleItem.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    eleItem.m_Collection.GetObject("itemlevelbg" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    eleItem.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    eleItem.m_Collection.GetObject("using_bg" + j + "0", UIObject.UIObjectType.Image).SetVisible(false);
                    eleItem.m_Collection.GetObject("using_bg" + j + "1", UIObject.UIObjectType.Image).SetVisible(false);
                    eleItem.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    eleItem.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    for (int k = 0; k < 9; k++)
                    {
                        eleItem.m_Collection.SetObjectVisible("zf_message" + j.ToString() + k.ToString(), false);
                    }
                    string objName = "";
                    for (int k = 0; k < 9; k++)
                    {
                        objName = "two" + j.ToString() + k.ToString();
                        UIImage zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                        zf_Message.SetVisible(false);
                        objName = "therr" + j.ToString() + k.ToString();
                        zf_Message = eleItem.m_Collection.GetObject(objName, UIObject.UIObjectType.Image) as UIImage;
                        zf_Message.SetVisible(false);
                    }
                }
            }
        }
        // Called once after all rows are added, so the list size covers every row.
        m_listEquip.AdjustSize();
	}

	private void OnItemClickIcon(RoleItem.FabaoItem info)
	{
        // This panel is closed before the item is forwarded. UIEnergy is checked first.
        // ItemFaoBaoJingHua receives the item only when no UIEnergy instance exists, and if
        // neither exists the choice is dropped.
        IGameUI<UICheckEnergy>.Close(false);
		if(IGameUI<UIEnergy>.Instance(false) != null)
		{
			IGameUI<UIEnergy>.Instance(false).addSmeltingEnergy(info);
		}
		else if(IGameUI<ItemFaoBaoJingHua>.Instance(false)!=null)
		{
			IGameUI<ItemFaoBaoJingHua>.Instance(false).addEnergy(info);
		}
	}
}
