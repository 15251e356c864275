/*
 * Shows a detail panel for one equipment config, reached either directly through SetEquip or
 * through setEquipSp with a commodity whose compose target names the equipment. OnCreate builds
 * the panel and wires its buttons and backdrop images. A caller then fills it in: title, large
 * icon, slot label, and a list of attribute, suit and description lines. Each frame OnUpdate
 * blinks the "anywhere" text. Closing also closes ItemEquipDetailMain when it exists, and the
 * get-way button hands the commodity, or else the equipment, to ItemGetWay.
 */
using System;
using System.Collections.Generic;

internal class ItemEquipConfigDetail2 : IGameUI<ItemEquipConfigDetail2>
{
	private ItemEquip.Config m_Item;

	/// <summary>
	/// Runs before SetEquip or setEquipSp can be used, because both rely on the panel, list and
	/// text objects looked up here.
	/// </summary>
	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiequipconfigdetail2.xml");
		UIButton uIButton = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (uIButton != null)
		{
			uIButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnButtonClose);
		}
		this.m_EquipModel = (UIObject3D)this.m_uiPanel.GetObject("equip3d", UIObject.UIObjectType.Object3D);
		this.m_List = (UIList)this.m_uiPanel.GetObject("listright", UIObject.UIObjectType.List);
		this.m_ShuXing = (UIText)this.m_uiPanel.GetObject("txt_shuxing", UIObject.UIObjectType.Text);
		this.m_uiPanel.SetCallBack("btngetway", new UIManager.UICallBackDelegate(this.OnGetWay), UIObject.UIObjectType.TypeMax, null);
		// The nine backdrop images get an empty callback. If one is missing, the method returns at
		// once, so later images and m_anyWhere are not looked up.
		for (int i = 1; i <= 9; i++)
		{
			string imageName = "common_dikuang0_" + i.ToString();
			this.m_backImage[i - 1] = (UIImage)this.m_uiPanel.GetObject(imageName, UIObject.UIObjectType.Image);
			if (this.m_backImage[i - 1] == null)
			{
				return;
			}
			this.m_backImage[i - 1].m_pCallBack = new UIManager.UICallBackDelegate(this.nothingDoIt);
		}
		this.m_anyWhere = (UIText)this.m_uiPanel.GetObject("anywhere", UIObject.UIObjectType.Text);
	}

	/// <summary>
	/// Prefers the commodity set by setEquipSp. The equipment config is used only when no commodity
	/// is held. This panel then closes.
	/// </summary>
	private void OnGetWay()
	{
		if (this.m_itemEuipSp != null)
		{
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(this.m_itemEuipSp);
		}
		else
		{
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(this.m_Item);
		}
		this.OnButtonClose();
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		this.continueUi();
	}

	/// <summary>
	/// Toggles on a countdown: visible for 1.5 seconds, hidden for 1.2. Starting from true and 1.2,
	/// the first expiry hides the text for 1.2 seconds, and the next one shows it for 1.5. The
	/// countdown is reset to the constant, not added to, so any overshoot past zero is dropped.
	/// </summary>
	private void continueUi()
	{
		this.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
		if (this.m_leftTime <= 0f)
		{
			if (this.m_isShowAnyWhere)
			{
				this.m_isShowAnyWhere = false;
				this.m_leftTime = 1.2f;
			}
			else
			{
				this.m_isShowAnyWhere = true;
				this.m_leftTime = 1.5f;
			}
			this.m_anyWhere.SetVisible(this.m_isShowAnyWhere);
		}
	}

	private void nothingDoIt()
	{
	}

	/// <summary>
	/// Also closes ItemEquipDetailMain when an instance exists, so both panels leave together.
	/// </summary>
	private void OnButtonClose()
	{
		if (IGameUI<ItemEquipDetailMain>.Instance(false) != null)
		{
			IGameUI<ItemEquipDetailMain>.Instance(false).OnClickClose();
		}
		IGameUI<ItemEquipConfigDetail2>.Close(false);
	}

	/// <summary>
	/// Keeps the commodity even when it is null or its compose target has no equipment config; in
	/// those cases the panel content is left unchanged. Only this method replaces m_itemEuipSp, so
	/// a later direct SetEquip call still leaves get-way using the stored commodity.
	/// </summary>
	internal void setEquipSp(RoleItem.CommodityItem itemEuipSp)
	{
		this.m_itemEuipSp = itemEuipSp;
		if (this.m_itemEuipSp == null)
		{
			return;
		}
		uint composeTargetId = this.m_itemEuipSp.m_Config.m_uComposeTarget;
		this.m_Item = ItemEquip.GetEquip(composeTargetId);
		if (this.m_Item == null)
		{
			return;
		}
		this.SetEquip(this.m_Item);
	}

	internal void SetEquip(ItemEquip.Config item)
	{
		this.m_Item = item;
		if (this.m_Item == null)
		{
			return;
		}
		this.m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
		UIIcon equipIcon = (UIIcon)this.m_uiPanel.GetObject("equip", UIObject.UIObjectType.Icon);
		string path = item.m_strIcon + "_Big";
		equipIcon.Load(path);
		string text = string.Empty;
		// Maps the slot string to a label: weapon, body, head and gridle give BAG_SHUXING1 to 4.
		// Any other value, or null, leaves the label empty.
		string equipPos = item.m_strEquipPos;
		if (equipPos != null)
		{
			if (!(equipPos == "weapon"))
			{
				if (!(equipPos == "body"))
				{
					if (!(equipPos == "head"))
					{
						if (equipPos == "gridle")
						{
							text = StringManager.GetString("BAG_SHUXING4");
						}
					}
					else
					{
						text = StringManager.GetString("BAG_SHUXING3");
					}
				}
				else
				{
					text = StringManager.GetString("BAG_SHUXING2");
				}
			}
			else
			{
				text = StringManager.GetString("BAG_SHUXING1");
			}
		}
		this.m_ShuXing.SetText(text);
		// The list is rebuilt on every call, using templates 0 to 3 for the base attribute, the
		// m_AttrQH attribute, the suit block and the description.
		this.m_List.Clear();
		UIList.Element element = this.m_List.AddLine(0, false, true, -1);
		// Only the first returned attribute is shown on each of the first two lines. An empty
		// result leaves that line's template text unchanged.
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(item.m_AttrBase, this.m_Item.m_AttrQH, 0u, null, 0u);
		if (attributeListDesc.Count >= 1)
		{
			element.m_Collection.SetText("txtgongjuTips", StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()) + ":");
			element.m_Collection.SetText("txtgongju", " +" + GameCommon.changeShuXin(attributeListDesc[0].m_fValue));
		}
		UIList.Element element2 = this.m_List.AddLine(1, false, true, -1);
		List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(null, this.m_Item.m_AttrQH, 1u, null, 0u);
		if (attributeListDesc2.Count > 0)
		{
			element2.m_Collection.SetText("txtgongjuTips", StringManager.GetString(attributeListDesc2[0].m_strAttrName.ToUpper()) + ":");
			element2.m_Collection.SetText("txtgongju", " +" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue));
		}
		ItemTaozhuang.Config taozhuang = ItemTaozhuang.GetTaozhuang(item.m_uTaozhuang);
		if (taozhuang != null)
		{
			UIList.Element element3 = this.m_List.AddLine(2, false, true, -1);
			// Returning here also skips the description line and AdjustSize.
			if (element3 == null)
			{
				return;
			}
			UIText suitNameText = (UIText)element3.m_Collection.GetObject("txt_taozhuang", UIObject.UIObjectType.Text);
			if (suitNameText != null)
			{
				suitNameText.SetText(GameCommon.GetQualityColor(this.m_Item.m_uQuality) + taozhuang.m_strName);
			}
			// Fills four suit slots. A slot is hidden when its index is past m_PartID or its part
			// has no config. For example, with three part IDs, iconitem3 is hidden.
			for (int i = 0; i < 4; i++)
			{
				UIIcon suitPartIcon = (UIIcon)element3.m_Collection.GetObject("iconitem" + i, UIObject.UIObjectType.Icon);
				if (i >= taozhuang.m_PartID.Length)
				{
					suitPartIcon.SetVisible(false);
				}
				else
				{
					ItemEquip.Config equip = ItemEquip.GetEquip(taozhuang.m_PartID[i]);
					if (equip == null)
					{
						suitPartIcon.SetVisible(false);
					}
					else
					{
						suitPartIcon.LoadItem(equip, true);
						UIText suitPartNameText = (UIText)element3.m_Collection.GetObject("name" + i, UIObject.UIObjectType.Text);
						if (suitPartNameText != null)
						{
							suitPartNameText.SetText(GameCommon.GetQualityColor(equip.m_uQuality) + equip.m_strName);
						}
					}
				}
			}
			// Every suit bonus line that gets text starts with this prefix. The line under txttao0
			// is built from m_Attr[0], and the one under txttao1 from m_Attr[1].
			string colorPrefix = "#C";
			UIText suitLineText1 = (UIText)element3.m_Collection.GetObject("txttao0", UIObject.UIObjectType.Text);
			if (suitLineText1 != null && taozhuang.m_Attr.Length >= 1)
			{
				text = string.Concat(new object[]
				{
					"2",
					StringManager.GetString("BAG_TAOZHUANG"),
					" ",
					StringManager.GetString(taozhuang.m_Attr[0].m_strAttrName.ToUpper()),
					"+",
					GameCommon.changeShuXin(taozhuang.m_Attr[0].m_fValue)
				});
				suitLineText1.SetText(colorPrefix + text);
			}
			UIText suitLineText2 = (UIText)element3.m_Collection.GetObject("txttao1", UIObject.UIObjectType.Text);
			if (suitLineText2 != null && taozhuang.m_Attr.Length >= 2)
			{
				text = string.Concat(new object[]
				{
					"3",
					StringManager.GetString("BAG_TAOZHUANG"),
					" ",
					StringManager.GetString(taozhuang.m_Attr[1].m_strAttrName.ToUpper()),
					"+",
					GameCommon.changeShuXin(taozhuang.m_Attr[1].m_fValue)
				});
				suitLineText2.SetText(colorPrefix + text);
			}
			UIText suitLineText3 = (UIText)element3.m_Collection.GetObject("txttao2", UIObject.UIObjectType.Text);
			// The third line holds the three-piece bonus and appends the fourth attribute when
			// present; with fewer than three attributes it stays empty.
			if (suitLineText3 != null)
			{
				text = string.Empty;
				if (taozhuang.m_Attr.Length >= 3)
				{
					text = string.Concat(new object[]
					{
						"4",
						StringManager.GetString("BAG_TAOZHUANG"),
						" ",
						StringManager.GetString(taozhuang.m_Attr[2].m_strAttrName.ToUpper()),
						"+",
						GameCommon.changeShuXin(taozhuang.m_Attr[2].m_fValue)
					});
				}
				if (taozhuang.m_Attr.Length >= 4)
				{
					string thirdLine = text;
					text = string.Concat(new object[]
					{
						thirdLine,
						" ",
						StringManager.GetString(taozhuang.m_Attr[3].m_strAttrName.ToUpper()),
						"+",
						GameCommon.changeShuXin(taozhuang.m_Attr[3].m_fValue)
					});
				}
				// The prefix is added only when there is text, so an empty line stays fully empty.
				suitLineText3.SetText((text.Length > 0) ? (colorPrefix + text) : text);
			}
			// txttao gets the description of the whole m_Attr array, built separately from the
			// three lines above.
			element3.m_Collection.SetText("txttao", Item.GetAttributeDesc(taozhuang.m_Attr));
		}
		string desc = item.m_strDesc;
		UIList.Element element4 = this.m_List.AddLine(3, false, true, -1);
		element4.m_Collection.SetText("txtdesc", desc);
		this.m_List.AdjustSize();
	}

	private UIPanel m_uiPanel = null;

	private UIObject3D m_EquipModel = null;

	private UIList m_List = null;

	private UIText m_ShuXing = null;

	private RoleItem.CommodityItem m_itemEuipSp = null;

	private UIImage[] m_backImage = new UIImage[9];

	private UIText m_anyWhere = null;

	private float m_leftTime = 1.2f;

	private bool m_isShowAnyWhere = true;
}
