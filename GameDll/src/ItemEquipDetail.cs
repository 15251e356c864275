/*
 * Shows the details of one equipment item: its title, big icon, aptitude line, and a list of
 * description, strengthening, refining, optional star-up and set-bonus rows, with buttons that
 * hand the item to other panels. Data comes in through ShowFomationEquip, SetSyntheticEquip or
 * SetEquip, which store the item in m_Item and rebuild the list, and then judgeShowBtn sets the
 * button states and looks for the formation slot holding the item. That slot, kept in
 * m_curEquipType and m_curChangePartnerPos, is shared state that the take-off and change handlers
 * read later. OnCreate must run before anything else because every other method uses the controls
 * it looks up. Each frame, OnUpdate blinks the "anywhere" text and bobs the big icon up and down.
 */
using System.Collections.Generic;
using System;

class ItemEquipDetail : IGameUI<ItemEquipDetail>
{
	internal UIPanel m_uiPanel = null;
	private UIObject3D m_EquipModel = null;
	private UIObject3D m_effecrChange = null;
	
	private UIList m_List = null;
	private UIButton m_btnChange = null;
	private UIButton m_btnGetDown = null;
	private UIText m_ShuXing = null;
	
	/// <summary>
	/// Slot type of the item's formation slot, compared against FormationPosData.m_type; set by
	/// ShowFomationEquip or judgeShowBtn and sent in the take-off packet.
	/// </summary>
	private uint m_curEquipType = 0;
	/// <summary>
	/// Partner position of that slot. OnButtonChange subtracts 1 before indexing formation data, so
	/// here it is treated as 1-based.
	/// </summary>
	private uint m_curChangePartnerPos = 0;

	/// <summary>
	/// Starts true and is cleared by SetSyntheticEquip; while true, judgeShowBtn overwrites it with
	/// OpenLimit.GetOpen(18). Nothing in this class sets it back to true.
	/// </summary>
	private bool m_can_showQHJL = true;

	internal RoleItem.EquipItem m_Item;
	private UIText m_anyWhere = null;
	/// <summary>
	/// Blink timer for m_anyWhere: the text starts visible for 1.2 s, then alternates between 1.2 s
	/// hidden and 1.5 s visible.
	/// </summary>
	private float m_leftTime = 1.2f;
	private bool m_isShowAnyWhere = true;
	private UIButton m_btngetway = null;

	private UIImage m_red = null ;

	private UIButton m_qianHua = null;
	private UIButton m_jiangLian = null;
	private UIButton m_shengXing = null;
	private UIButton m_shuXing = null;
	private UIButton m_daiDing = null;

	private UIText m_qianHuaText = null;
	private UIText m_jiangLianText = null;
	private UIText m_shengXingText = null;
	private UIText m_shuXingText = null;
	private UIText m_daiDingText = null;

	/// <summary>
	/// Icon being bobbed and a copy of its rest rectangle; iconMoveScale offsets from the copy, so
	/// the movement never accumulates.
	/// </summary>
	private UIIcon m_moveIcon = null;
	private UIRect m_rectIcon = null;

	/// <summary>
	/// Bob amplitude in pixels, time elapsed in the current half cycle, length of one half cycle in
	/// seconds, and the current direction.
	/// </summary>
	private float m_moveDIr = 15;
	private float m_addTime = 0;
	private float m_TotalTime = 2.5f;
	private bool m_isUp = true;

	protected override void OnCreate()
	{
		GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2);

		// Every GetObject and SetCallBack below reads from this panel, so it must be created
		// first.
		m_uiPanel = UIManager.CreatePanel("ui/uiequipdetail.xml");

		// The panel's space callback closes the view the same way the close button does.
		m_uiPanel.m_SpaceCallBack = OnButtonClose;
		UIButton bClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if ( bClose != null )
		{
			bClose.m_pCallBack = OnButtonClose;
		}

		m_uiPanel.SetCallBack("btngetdown", OnButtonGetDown, UIObject.UIObjectType.Button);
		m_uiPanel.SetCallBack("btnchange", OnButtonChange, UIObject.UIObjectType.Button);
		

		m_EquipModel = m_uiPanel.GetObject("equip3d", UIObject.UIObjectType.Object3D) as UIObject3D;
		m_effecrChange = m_uiPanel.GetObject("effect_change", UIObject.UIObjectType.Object3D) as UIObject3D;
		m_List = m_uiPanel.GetObject("listright", UIObject.UIObjectType.List) as UIList;
		m_btnChange = m_uiPanel.GetObject("btnchange", UIObject.UIObjectType.Button) as UIButton;
		m_btnGetDown = m_uiPanel.GetObject("btngetdown", UIObject.UIObjectType.Button) as UIButton;
		m_ShuXing = m_uiPanel.GetObject("txt_shuxing", UIObject.UIObjectType.Text) as UIText;
		m_anyWhere = m_uiPanel.GetObject("anywhere", UIObject.UIObjectType.Text) as UIText;
		m_red = m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image) as UIImage;
		// The red dot and the change and take-off buttons start hidden; SetEquip, judgeShowBtn and
		// ShowFomationEquip turn them on when they apply.
		m_red.SetVisible(false);
		m_btnChange.SetVisible(false);
		m_btnGetDown.SetVisible(false);

		m_btngetway = m_uiPanel.GetObject("btngetway", UIObject.UIObjectType.Button) as UIButton;
		if(m_btngetway != null)
		{
			m_btngetway.m_pCallBack = OnGetWay;
		}

		m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);

		// SetCallBack returns the control it wired, so the tab buttons are cast and kept for the
		// state changes made in the click handlers.
		m_qianHua = m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi ,UIObject.UIObjectType.Button) as UIButton;
		m_jiangLian = m_uiPanel.SetCallBack("btnpartnerchips",OnButtonJingLianUi, UIObject.UIObjectType.Button)as UIButton;
		m_shengXing = m_uiPanel.SetCallBack("btnpartnershengxing",OnButtonAdvance, UIObject.UIObjectType.Button)as UIButton;
		m_shuXing = m_uiPanel.SetCallBack("btn_shuxing",OnButtonShuXing, UIObject.UIObjectType.Button)as UIButton;
		m_daiDing = m_uiPanel.SetCallBack("btn_daiding0",OnButtonDaiDing, UIObject.UIObjectType.Button) as UIButton;

		m_qianHuaText = m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text) as UIText;
		m_jiangLianText = m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text) as UIText;
		m_shengXingText = m_uiPanel.GetObject("txtpartnerhbsx", UIObject.UIObjectType.Text) as UIText;
		m_shuXingText = m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text) as UIText;
		m_daiDingText = m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text) as UIText;
		// This button is loaded with one image for all three states and put in state 2, and its
		// label is hidden.
		m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
		m_daiDing.SetState(2);
		m_daiDingText.SetVisible(false);

		List<UIMoneyInfoList.MoneyType> showMoneyTypes = new List<UIMoneyInfoList.MoneyType>();
		showMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
		showMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		showMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		showMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// The money bar is created showing level, combat power, money and diamonds, then parented
		// to this panel.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(showMoneyTypes, 250f, -5f,true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}
	private void OnGetWay()
	{
		// Passes only the item's config, and does nothing while no item is set.
		if (m_Item != null)
		{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(m_Item.m_Config);
		}
	}
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		continueUi();
		iconMoveScale();
		
	}
	private void continueUi()
	{		
		// Counts down by the frame time and flips visibility each time the timer runs out.
		m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
		if(m_leftTime <= 0)
		{
			if(m_isShowAnyWhere)
			{
				m_isShowAnyWhere = false;
				m_leftTime = 1.2f;
			}
			else
			{
				m_isShowAnyWhere = true;
				m_leftTime = 1.5f;
			}
			m_anyWhere.SetVisible(m_isShowAnyWhere);
		}
	}
	
	private void OnButtonClose()
	{
		// The main detail panel is told about the close only if it currently exists.
		if (IGameUI<ItemEquipDetailMain>.Instance(false) != null)
		{
			IGameUI<ItemEquipDetailMain>.Instance(false).OnClickClose();
		}
		GameUIManager.skipBackExcludeMain();

		IGameUI<ItemEquipDetail>.Close(false);
	}

	/// <summary>
	/// Sends a "down" request with the cached slot type, partner position and the item's uuid, then
	/// closes. It reads m_Item.m_uuid, so it relies on an item having been set.
	/// </summary>
	private void OnButtonGetDown()
	{
		Network.Send(new CS_FormationOperatePacket()
		{
			operate = "down",
			mtype = m_curEquipType,
			partnerpos = m_curChangePartnerPos,
			uuid = m_Item.m_uuid
		});
		
		OnButtonClose();
	}

	private void OnButtonChange()
	{
		// The page type comes from the newest skip-stack entry. The loop visits every name in it,
		// so the last match wins: for names [BagMain, UIPartnerConfig] the result is 0. If neither
		// name appears, it stays 0.
		int pageType = 0;
		if(GameUIManager.m_kipUiData.Count > 0)
		{
			List<List<object>> skipUIArray = GameUIManager.m_kipUiData[GameUIManager.m_kipUiData.Count - 1];
			for(int i = 0; i < skipUIArray.Count; ++i)
			{
				List<object> ll = skipUIArray[i];
				if(ll.Count < 1)
					continue;

				string name = (string)ll[0];
				switch(name)
				{
				case "UIPartnerConfig":
					pageType = 0;
					break;
				case "BagMain":
					pageType = 3;
					break;
				default:
				    break;
				}
			}
		}

		// Formation data is indexed by partner position minus one.
		FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData((int)m_curChangePartnerPos - 1);
		FormationManager.FormationPosData chooseData = null;
		// Keeps the last slot whose type matches; chooseData stays null if none does.
		for (int i = 0; i < data.m_PosDataList.Count; ++i)
		{
			if ((uint)data.m_PosDataList[i].m_type == m_curEquipType)
			{
				chooseData = data.m_PosDataList[i];
			}
		}

		IGameUI<UIChangeEquip>.Instance(true).ShowEquipList(chooseData, m_curChangePartnerPos, "change", pageType);
		// Closing the change panel also closes this panel.
		IGameUI<UIChangeEquip>.Instance(false).m_pCloseCallback = delegate () { IGameUI<ItemEquipDetail>.Close(false);} ;
	}

	internal void ShowFomationEquip(RoleItem.EquipItem item, uint equipType, uint partnerPos, bool bHasBetter = false)
	{
		// The slot is stored before SetEquip. SetEquip then runs judgeShowBtn, which can overwrite
		// it from the formation data and hides the buttons; the line after shows them again either
		// way.
		m_curEquipType = equipType;
		m_curChangePartnerPos = partnerPos;

		SetEquip(item);
		// The change effect plays only when the caller reports a better item.
		if (bHasBetter)
			m_effecrChange.LoadUIEffect(144, 0);
		setChangeOrGetDownVisible(true);
	}

	internal void SetEquip(RoleItem.EquipItem item)
	{
		m_Item = item;
		// A null item stops here and leaves the previous list and texts in place.
		if (m_Item == null)
			return;

		// All equipment on the partner wearing this uuid; used further down to count worn set
		// pieces.
		List<RoleItem.EquipItem> items = FormationManager.GetAllEquipOnPartner(m_Item.m_uuid);

		m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
		
		UIIcon icon = m_uiPanel.GetObject("equip", UIObject.UIObjectType.Icon) as UIIcon;
		string strIcon = m_Item.m_Config.m_strIcon + "_Big";
		icon.Load(strIcon);

		// The icon's current rectangle is copied as the rest position for iconMoveScale. The bob
		// timer is not reset, so the motion continues in its current phase.
		m_moveIcon = icon ;
		m_rectIcon = new UIRect ();
		m_rectIcon.m_fLeft = m_moveIcon.m_Rect.m_fLeft ;
		m_rectIcon.m_fRight = m_moveIcon.m_Rect.m_fRight ;
		m_rectIcon.m_fTop = m_moveIcon.m_Rect.m_fTop ;
		m_rectIcon.m_fBottom = m_moveIcon.m_Rect.m_fBottom ;

		string ShuXing = "";
		switch (m_Item.m_Config.m_strEquipPos)
		{
			case "weapon":
				ShuXing = StringManager.GetString("BAG_SHUXING1");
				break;
			case "body":
				ShuXing = StringManager.GetString("BAG_SHUXING2");
				break;
			case "head":
				ShuXing = StringManager.GetString("BAG_SHUXING3");
				break;
			case "gridle":
				ShuXing = StringManager.GetString("BAG_SHUXING4");
				break;
			default:
			    break;
		}

		// Quality is used 1-based here: quality 3 reads Item.m_nZiZhi[2].
		ShuXing = GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + StringManager.GetString("ZIZHI") +":" + Item.m_nZiZhi[m_Item.m_Config.m_uQuality-1];
		m_ShuXing.SetText(ShuXing);

		m_List.Clear();
		string strDesc = item.m_Config.m_strDesc;
		// Template 3 is the description row and is always added first, after the list is cleared.
		UIList.Element e = m_List.AddLine(3);
		e.m_Collection.SetText("txtdesc",strDesc);

		//强化
		UIList.Element qhDesc = m_List.AddLine(0);
		// Shows the level as "current/max" against the strengthening cap.
		qhDesc.m_Collection.SetText("txtlevel","#ce8e4bc" + StringManager.GetString("DAZAOLEVEL")+": #cffe53a"+item.m_uLevel+"/"+ItemEquipQHMoney.GetQHMaxLevel());
		// Strengthening attributes combine the base and per-level values using m_uLevel - 1, and
		// only the first one is shown.
		List<Item.AttrTemp> attrsQHDesc = Item.GetAttributeListDesc(item.m_Config.m_AttrBase,m_Item.m_Config.m_AttrQH,m_Item.m_uLevel-1);
		if(attrsQHDesc.Count >=1 )
		{
			ShuXing = "txtgongjuTips";
			qhDesc.m_Collection.SetText(ShuXing, "#ce8e4bc" +StringManager.GetString(attrsQHDesc[0].m_strAttrName.ToUpper())+":");
			ShuXing = "txtgongju";
			qhDesc.m_Collection.SetText(ShuXing," +"+GameCommon.changeShuXin(attrsQHDesc[0].m_fValue));
		}
		// The red dot is only ever turned on here.
		if(RoleItem.CheckEquipQiangHua(m_Item.m_uuid))
		{
			m_red.SetVisible(true);
		}

		//精炼
		UIList.Element JLDesc = m_List.AddLine(1);
		JLDesc.m_Collection.SetText("txtlevel","#ce8e4bc" + StringManager.GetString("JINGLIANLEVEL")+": #cffe53a"+item.m_uJLlevel+"/"+ItemEquipJLExp.GetJLMaxLevel());
		// Refining attributes use the refining level directly with no base, and up to two of them
		// fill slots 0 and 1.
		List<Item.AttrTemp> attrsJLDesc = Item.GetAttributeListDesc(null,m_Item.m_Config.m_AttrJL,m_Item.m_uJLlevel);
		if(attrsJLDesc.Count >= 2)
		{
			ShuXing = "txtgongjuTips0";
			JLDesc.m_Collection.SetText(ShuXing, "#ce8e4bc" +StringManager.GetString(attrsJLDesc[0].m_strAttrName.ToUpper())+":");
			ShuXing = "txtgongju0";
			JLDesc.m_Collection.SetText(ShuXing," +"+GameCommon.changeShuXin(attrsJLDesc[0].m_fValue));
			ShuXing = "txtgongjuTips1";
			JLDesc.m_Collection.SetText(ShuXing, "#ce8e4bc" +StringManager.GetString(attrsJLDesc[1].m_strAttrName.ToUpper())+":");
			ShuXing = "txtgongju1";
			JLDesc.m_Collection.SetText(ShuXing," +"+GameCommon.changeShuXin(attrsJLDesc[1].m_fValue));
		}
		else if (attrsJLDesc.Count >= 1)
		{
			ShuXing = "txtgongjuTips0";
			JLDesc.m_Collection.SetText(ShuXing, "#ce8e4bc" +StringManager.GetString(attrsJLDesc[0].m_strAttrName.ToUpper())+":");
			ShuXing = "txtgongju0";
			JLDesc.m_Collection.SetText(ShuXing," +"+GameCommon.changeShuXin(attrsJLDesc[0].m_fValue));
		}

		// 升星
		if (item.m_uRedlv > 0 && OpenLimit.GetOpen(95) && ModuleManager.GetModuleState(EModule.equipred)) {
			// 25 red levels make one star and 5 make one stage within it; for example, m_uRedlv 37
			// gives star 1 and stage (37 % 25) / 5 = 2.
			uint star = item.m_uRedlv / 25;
			uint stage = item.m_uRedlv % 25 / 5;
			UIList.Element star_level = m_List.AddLine(1);
			star_level.m_Collection.SetText ("txtskillinfo", StringManager.GetString ("SHENZHU_TITLE"));
			star_level.m_Collection.SetText ("txtlevel", "#ce8e4bc" + StringManager.GetString ("SHENZHU_LEVEL") + ": #cffe53a" + string.Format (StringManager.GetString ("STAGE_AND_LEVEL"), star, stage));
			// The star-up entry is looked up with m_uRedlv - 1.
			ShenZhu.ShenZhuItem p_star = ShenZhu.GetShenZhu (item.m_Config.m_uID, item.m_uRedlv - 1);
			if (p_star != null) {
				// Attributes are separated by ';' and shown two per row, with the row count
				// rounded up: 5 entries give 3 rows.
				string[] shenzhu = p_star.m_strAttr.Split (';');
				int Count = shenzhu.Length % 2 == 0 ? shenzhu.Length / 2 : shenzhu.Length / 2 + 1;
				// The first row uses the existing txtgongjuTips0 and txtgongjuTips1 labels, so
				// only rows after it need clones.
				if (Count > 1) {
					for (int j = 1; j < Count; j++) {
						// Each extra row clones txtgongjuTips0 and txtgongjuTips1, into slots 2j and
						// 2j+1, and shifts them 35 down. The element size grows to match so the list
						// makes room for them.
						UIObject o_tip = star_level.m_Collection.CloneObject (star_level.m_Collection.GetObject ("txtgongjuTips0"), "txtgongjuTips" + j * 2);
						UIObject o = star_level.m_Collection.CloneObject (star_level.m_Collection.GetObject ("txtgongjuTips1"), "txtgongjuTips" + (j * 2 + 1));
						o_tip.m_fInitY += 35 * j;
						o.m_fInitY += 35 * j;
						star_level.m_fSize += 35f;
					}
				}
				// Fills Count*2 slots. An entry that ChangeValue turns into "name+value" is shown
				// as "name: +value", any other entry is blanked, and slots past the last entry are
				// hidden; with 5 entries, slot 5 is hidden.
				for (int j = 0; j < (Count * 2); j++) {
					if (shenzhu.Length > j) {
						string strValue = GameCommon.ChangeValue (shenzhu [j]);
						string[] strs = strValue.Split ('+');
						if (strs.Length > 1) {
							star_level.m_Collection.SetText ("txtgongjuTips" + j, "#ce8e4bc" + strs [0] + ":#C +" + strs [1]);
						} else {
							star_level.m_Collection.SetText ("txtgongjuTips" + j, "");
						}

					} else {
						star_level.m_Collection.SetObjectVisible ("txtgongjuTips" + j, false);
					}
					
				}
			}
		}


		//套装
		ItemTaozhuang.Config info = ItemTaozhuang.GetTaozhuang(item.m_Config.m_uTaozhuang);
		if(info != null)
		{
			UIList.Element taozhuang = m_List.AddLine(2);
			// Returning here also skips AdjustSize and judgeShowBtn.
			if (taozhuang == null)
			{
				return;
			}
			UIText txt_taozhuang = taozhuang.m_Collection.GetObject("txt_taozhuang") as UIText;
			if (txt_taozhuang != null)
			{
				txt_taozhuang.SetText(info.m_strName);
			}

			// num counts the set pieces that are worn on the same partner.
			uint num = 0;
			// The row has four fixed part slots, and slots beyond the set's part list are hidden.
			for(int i = 0; i < 4; i++)
			{
				UIIcon iconItem = taozhuang.m_Collection.GetObject("iconitem" + i) as UIIcon;
				if (i < info.m_PartID.Length)
				{
					ItemEquip.Config	part = ItemEquip.GetEquip(info.m_PartID[i]);
					if (part != null)
					{
						iconItem.LoadItem(part);
						// part is declared inside the loop body, so each click handler captures
						// its own part.
						iconItem.m_pCallBack = delegate () { IconOnClick(part); } ;
						UIText txtname = taozhuang.m_Collection.GetObject("name" + i) as UIText;
						if(txtname != null)
						{
							txtname.SetText(GameCommon.GetQualityColor(part.m_uQuality) + part.m_strName);
						}
						UIObject3D select_sp = taozhuang.m_Collection.GetObject("select_sp"+ i) as UIObject3D;
						bool bActive = false;
						
						if(items != null)
						{
							for (int j = 0; j < items.Count; ++j)
							{
								if (items[j].m_Config.m_uID == part.m_uID)
								{
									bActive = true;
									num++;
									break;
								}
							}
						}
						// A worn piece gets the selection effect; for any other piece the effect
						// object is destroyed.
						if (select_sp != null)
						{
							if(bActive)
							{
								select_sp.LoadUIEffect(45,0);
							}
							else 
							{
								select_sp.Destroy();
							}
						}
					}
					else
					{
						iconItem.SetVisible(false);
					}

				}
				else
				{
					iconItem.SetVisible(false);
				}
			}

			string str = "";
			if (num >= 2)
				str = "#cffef38";
			else
				str = "#cd2cbc2";
			UIText txt2 = taozhuang.m_Collection.GetObject("txttao0") as UIText;
			if(txt2 != null && info.m_Attr.Length >= 1)
			{
				// The leading 2 is an int joined into the string as the piece count.
				ShuXing = 2 +StringManager.GetString("BAG_TAOZHUANG") + " "  + StringManager.GetString(info.m_Attr[0].m_strAttrName.ToUpper()) + "+"+GameCommon.changeShuXin(info.m_Attr[0].m_fValue);
		        txt2.SetText(str + ShuXing);
			}
			if (num >= 3)
				str = "#cffef38";
			else
				str = "#cd2cbc2";
			UIText txt4 =taozhuang.m_Collection.GetObject("txttao1") as UIText;
			if(txt4 != null && info.m_Attr.Length >= 2)
			{
				ShuXing =  3 +StringManager.GetString("BAG_TAOZHUANG") + " "+ StringManager.GetString(info.m_Attr[1].m_strAttrName.ToUpper()) + "+"+GameCommon.changeShuXin(info.m_Attr[1].m_fValue);
				txt4.SetText( str + ShuXing);
			}
			if (num >= 4)
				str = "#cffef38";
			else
				str = "#cd2cbc2";
			UIText txt6 = taozhuang.m_Collection.GetObject("txttao2") as UIText;
			// The four-piece line joins the third and fourth set attributes into one text.
			if(txt6 != null)
			{
				if(info.m_Attr.Length >= 3)
					ShuXing =  4 +StringManager.GetString("BAG_TAOZHUANG") + " "+ StringManager.GetString(info.m_Attr[2].m_strAttrName.ToUpper()) + "+"+GameCommon.changeShuXin(info.m_Attr[2].m_fValue);

				if(info.m_Attr.Length >= 4)
					ShuXing = ShuXing + " "+ StringManager.GetString(info.m_Attr[3].m_strAttrName.ToUpper()) + "+"+GameCommon.changeShuXin(info.m_Attr[3].m_fValue);

				txt6.SetText( str + ShuXing);
			}

			// The full set attribute description also goes into the "txttao" label.
			taozhuang.m_Collection.SetText("txttao",Item.GetAttributeDesc(info.m_Attr));
		}

		// Resized only after every row is added, because the cloned star-up labels grew their
		// element.
		m_List.AdjustSize();

		// judgeShowBtn runs first, and then the attribute button is forced to state 2, overriding
		// the state it chose.
		judgeShowBtn();
		m_shuXing.SetState(2);
	}
	private void IconOnClick(ItemEquip.Config part)
	{
		// Opens the main detail panel for the clicked set piece's config.
		IGameUI<ItemEquipDetailMain>.Instance(true).SetEquip(part);
	}


	private void setChangeOrGetDownVisible(bool visible)
	{
		m_btnChange.SetVisible(visible);
		m_btnGetDown.SetVisible(visible);
	}

	internal void SetSyntheticEquip(RoleItem.EquipItem item)
	{
		// Cleared before SetEquip so that its judgeShowBtn hides the refining entry.
		m_can_showQHJL = false;
		SetEquip(item);
	}
	private void OnButtonMain()
	{
		// Clears the skip history before closing so that only the main screen remains.
		GameUIManager.ClearAllSkipData ();
		IGameUI<ItemEquipDetail>.Close(false);
		GameUIManager.ClearExcludeMain();
	}

	internal void judgeShowBtn()
	{
		// With no item, the attribute button uses a single image in state 2; with an item, it uses
		// normal and pressed images in state 0.
		if(m_Item == null)
		{
			m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
			m_shuXing.SetState(2);
		}
		else
		{
			m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
			m_shuXing.SetState(0);
		}

		m_jiangLianText.SetVisible(true);
		// Once the flag is false, refining stays hidden for good; while it is true, it is
		// re-checked against open limit 18, the same id OnButtonJingLianUi checks.
		if(m_can_showQHJL)
		{
			m_can_showQHJL = OpenLimit.GetOpen(18);
			if(m_can_showQHJL)
			{
				m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
				m_jiangLianText.SetDefaultColor(4294967295);
			}
			else
			{
				m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
				m_jiangLianText.SetDefaultColor(4288124823);
			}
		}
		else
		{
			m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
			m_jiangLian.SetState(2);
			m_jiangLianText.SetVisible(false);
		}

		if(OpenLimit.GetOpen(95) && ModuleManager.GetModuleState(EModule.equipred))
		{
			m_shengXingText.SetVisible(true) ;
			m_shengXing.SetState(0);
		}
		else
		{
			m_shengXingText.SetVisible(false);
			m_shengXing.SetState(2);
		}

		// The change and take-off buttons stay hidden unless the item is found in a formation
		// slot.
		setChangeOrGetDownVisible(false);

		if(m_Item != null)
		{
			FormationManager.PlayerFormationData data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
			if(data != null)
			{
				for(int i = 0; i < data.m_PosDataList.Count; i++)
				{
					// Finds the slot holding this exact uuid, records its type and partner index,
					// plays the change effect if a higher quality is available for that slot, and
					// has UIPartnerConfig select that partner with index minus one. It stops at
					// the first match.
					if(data.m_PosDataList[i].m_uuid == m_Item.m_uuid)
					{
						m_curEquipType = (uint)data.m_PosDataList[i].m_type;
						m_curChangePartnerPos = data.m_nIndex;
						if (RoleItem.HasHighQuality((FormationManager.FormationPosType)m_curEquipType, m_Item.m_Config.m_uQuality))
							m_effecrChange.LoadUIEffect(144, 0);
						setChangeOrGetDownVisible(true);

						if(IGameUI<UIPartnerConfig>.Instance(false) != null)
						{
							IGameUI<UIPartnerConfig>.Instance(false).OnSelectPartner((int)data.m_nIndex - 1);
						}
						break;
					}
				}
			}
		}

	}
	private void OnButtonQianghuaUi()
	{
		// The uuid is passed on to BagMain only when both that panel and an item exist.
		BagMain cur = IGameUI<BagMain>.Instance(false);
		if( cur != null && m_Item != null )
		{
			// The uuid is passed on to BagMain only when an item is set.
			cur.m_itemUuid = m_Item.m_uuid;
		}
		m_qianHua.SetState(2);
		m_jiangLian.SetState(0);
		m_shengXing.SetState(0); 
		m_shengXing.SetState(0);
		if(m_Item != null)
		{
            // Opens strengthening with the item or in its empty-item view, then closes this panel.
            IGameUI<ItemEquiQianghua>.Instance(true).setData(m_Item, 0, true, true);
		}	
		else
		{
			IGameUI<ItemEquiQianghua>.Instance(true).showEmptyItemInfo(true);
		}
		IGameUI<ItemEquipDetail>.Close(false);
	}

	private void OnButtonJingLianUi()
	{
		// Proceeds only when OpenLimit.TipsLevelOrVipInsufficient(18) returns true.
		if (!OpenLimit.TipsLevelOrVipInsufficient (18))
			return;
		BagMain cur = IGameUI<BagMain>.Instance(false);
		if( cur != null && m_Item != null )
		{
			cur.m_itemUuid = m_Item.m_uuid;
		}
		m_qianHua.SetState(0);
		m_jiangLian.SetState(2);
		m_shengXing.SetState(0);
		m_shengXing.SetState(0);
		if(m_Item != null)
		{
			// Opens refining with the item or in its empty-item view, then closes this panel.
			IGameUI<ItemEquipJinglian>.Instance(true).setData(m_Item, 0, true, true);
		}	
		else
		{
			IGameUI<ItemEquipJinglian>.Instance(true).showEmptyItemInfo(true);
		}
		IGameUI<ItemEquipDetail>.Close(false);
	}

	private void OnButtonAdvance(){
		// Hands the item over together with the current bob time and direction, then closes this
		// panel; m_Item is not checked here.
		IGameUI<UIEquipAdvance>.Instance(true).setData(m_Item, m_addTime, m_isUp);
		IGameUI<ItemEquipDetail>.Close(false);
	}

	private void OnButtonShengXingUi()
	{
		// Runs only when OpenLimit.TipsLevelOrVipInsufficient(54) returns true, and then opens the
		// star-up panel with the item or in its empty view.
		if(OpenLimit.TipsLevelOrVipInsufficient(54))
		{
		m_qianHua.SetState(0);
		m_jiangLian.SetState(0);
		m_shengXing.SetState(2);
		m_shuXing.SetState(0);
		if(m_Item != null)
		{
			IGameUI<ItemEquipShengXing>.Instance(true).setData(m_Item,0, true, true);
		}	
		else
		{
			IGameUI<ItemEquipShengXing>.Instance(true).showEmptyItemInfo(true);
		}
		IGameUI<ItemEquipDetail>.Close(false);
		}
	}

	private void OnButtonShuXing()
	{

	}
	private void OnButtonDaiDing()
	{

	}
		
	private void iconMoveScale()
	{
		// Does nothing until SetEquip has stored an icon.
		if( m_moveIcon == null)
			return ;
			
		m_addTime +=GameRoot.m_fTimeSinceLastFrame; 
		// The time is clamped so the last frame of a half cycle lands exactly on the full
		// amplitude.
		if( m_addTime >= m_TotalTime ) 
		{
			m_addTime = m_TotalTime ;
		}
		// Eased offset: 15 * (1 - cos(pi*t/T)) / 2 rises smoothly from 0 to 15. At t = 1.25 of 2.5
		// the cosine is 0, so the offset is 7.5.
		float fDistance = m_moveDIr *(-0.5f * ((float)System.Math.Cos(Math.PI*m_addTime/m_TotalTime)-1f )) ;
		UIRect pRect = new UIRect() ;
		// Going up moves the rectangle from rest to 15 above it; going down uses offset - 15,
		// returning from 15 above to rest, so the two half cycles join without a jump.
		if( m_isUp )
		{
			pRect.m_fLeft = m_rectIcon.m_fLeft ;
			pRect.m_fRight = m_rectIcon.m_fRight ;
			pRect.m_fTop = m_rectIcon.m_fTop  - fDistance;
			pRect.m_fBottom = m_rectIcon.m_fBottom - fDistance;
		}
		else
		{
			pRect.m_fLeft = m_rectIcon.m_fLeft ;
			pRect.m_fRight = m_rectIcon.m_fRight ;
			pRect.m_fTop = m_rectIcon.m_fTop  + fDistance- m_moveDIr;
			pRect.m_fBottom = m_rectIcon.m_fBottom + fDistance- m_moveDIr;
		}

		// At the end of a half cycle the direction flips and the timer restarts.
		if( m_addTime >= m_TotalTime ) 
		{
			if(m_isUp)
				m_isUp = false ;
			else
				m_isUp = true ;

			m_addTime = 0 ;
		}
		m_moveIcon.m_Rect.SetRect(pRect);
		// The panel mesh is rebuilt every frame so the new rectangle shows.
		UIMeshBuilder.AddBuildMesh (m_uiPanel);
	}

}
