/*
 * Builds a sell panel that lists the player's equipment in a four-column grid, lets the player
 * mark items for sale, and sends the marked items to the server. showType resets all per-view
 * state and clears the list, then showEquipSell fills the grid and refreshes the capacity text,
 * the sell totals and the empty-bag view. Clicking a cell toggles its selection using the cell
 * background's m_UserData as a 0/1 flag. Items with quality above 4 first go through a
 * confirmation box, and its callback sellBack reads the element, column and item saved just before
 * the box opened. A RefreshEquip event rebuilds the whole view, and OnUpdate sets the scroll-arrow
 * visibility every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class BagProcessSellEquip : IGameUI<BagProcessSellEquip>
{
	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiitemsell.xml");
		UIButton uibutton = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (uibutton != null)
		{
			uibutton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		}
		this.m_sellList = (this.m_uiPanel.GetObject("listItem", UIObject.UIObjectType.List) as UIList);
		this.m_TextItemCount = (UIText)this.m_uiPanel.GetObject("txt_capacity", UIObject.UIObjectType.Text);
		this.m_ButtonSell = (UIButton)this.m_uiPanel.SetCallBack("btn_sell", new UIManager.UICallBackDelegate(this.OnClickSell), UIObject.UIObjectType.Button, null);
		this.m_ButtonSellAll = (UIButton)this.m_uiPanel.SetCallBack("btns_onekey_sell", new UIManager.UICallBackDelegate(this.OnClickSellAll), UIObject.UIObjectType.Button, null);
		this.m_ListArrowObj = (UIObject3D)this.m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
		this.m_ListShangObj = (UIObject3D)this.m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
		// Both arrows get their effects loaded here but start hidden; judgeArrowShow decides their
		// visibility on each update.
		this.m_ListArrowObj.LoadUIEffect(0x6Fu, 0f);
		this.m_ListShangObj.LoadUIEffect(0x70u, 0f);
		this.m_ListArrowObj.SetVisible(false);
		this.m_ListShangObj.SetVisible(false);
		this.m_emptyBagImage0 = (UIImage)this.m_uiPanel.GetObject("bag_kongbg", UIObject.UIObjectType.Image);
		this.m_emptyBagImage1 = (UIImage)this.m_uiPanel.GetObject("meirongshi", UIObject.UIObjectType.Image);
		this.m_emptyBagImage0.SetVisible(false);
		this.m_emptyBagImage1.SetVisible(false);
		this.m_sellCount = (UIText)this.m_uiPanel.GetObject("txt_sell_num", UIObject.UIObjectType.Text);
		this.m_moneyCount = (UIText)this.m_uiPanel.GetObject("txt_sell_money", UIObject.UIObjectType.Text);
		// Rebuilds the view through OnRefreshEquip whenever a RefreshEquip event fires, so any
		// current sell selection is dropped.
		base.RegEvent(EventManager.EventType.RefreshEquip, new EventManager.EventCallBackDelegate(this.OnRefreshEquip));
	}

	/// <summary>
	/// Expects showType to have already cleared m_sellList and the selection. Grid cells are
	/// reached by suffixing the column index (0 to 3) onto object names in each list line.
	/// </summary>
	internal void showEquipSell()
	{
		this.m_ListEquipItem.Clear();
		this.m_ListElement.Clear();
		List<RoleItem.EquipItem> onFormationList = new List<RoleItem.EquipItem>();
		List<RoleItem.EquipItem> sellableList = new List<RoleItem.EquipItem>();
		int count = RoleItem.m_ListEquipItem.Count;
		int i = 0;
		while (i < count)
		{
			// Items of type Equip that are placed on a formation are gathered apart and never
			// shown, so they cannot be picked for sale.
			if (RoleItem.m_ListEquipItem[i].m_Config.m_Type == Item.ItemType.Equip && FormationManager.IfEquipOnFormation(RoleItem.m_ListEquipItem[i].m_uuid))
			{
				onFormationList.Add(RoleItem.m_ListEquipItem[i]);
			}
			else
			{
				sellableList.Add(RoleItem.m_ListEquipItem[i]);
			}
			i++;
		}
		sellableList.Sort(new Comparison<RoleItem.EquipItem>(GameCommon.SortFunction));
		// The displayed order is the reverse of what GameCommon.SortFunction produces.
		sellableList.Reverse();
		this.m_ListEquipItem.AddRange(sellableList);
		this.m_nColCount = 4;
		this.m_nItemCount = this.m_ListEquipItem.Count;
		int row = 0;
		UIList.Element element = null;
		for (int j = 0; j < this.m_nItemCount; j++)
		{
			// A new line is added at each column 0, and row is incremented before use, so rows are
			// 1-based. For example, j = 5 gives col 1 on row 2.
			int col = j % this.m_nColCount;
			if (col == 0)
			{
				element = this.m_sellList.AddLine(0, false, true, -1);
				row++;
			}
			RoleItem.EquipItem item = this.m_ListEquipItem[j];
			BagProcessSellEquip.ListElementData listElementData = new BagProcessSellEquip.ListElementData();
			listElementData.m_x = row;
			listElementData.m_y = col;
			listElementData.m_item = item;
			listElementData.m_element = element;
			if (j + 1 < this.m_nItemCount)
			{
				listElementData.m_nextItem = this.m_ListEquipItem[j + 1];
			}
			else
			{
				listElementData.m_nextItem = null;
			}
			// The table is keyed by uuid, and Hashtable.Add throws if the same uuid is added
			// twice, so uuids must be unique within the list.
			this.m_ListElement.Add(item.m_uuid, listElementData);
			// element is declared outside the loop and reassigned on each new row. Copying it into
			// this loop-local variable gives each click delegate below its own row rather than the
			// last one built.
			UIList.Element element1 = element;
			int idx = col;
			UIImage uiimage = (UIImage)element1.m_Collection.GetObject("itembg" + col, UIObject.UIObjectType.Image);
			// 0 marks the cell as unselected; OnImageClickSell flips this flag between 0 and 1.
			uiimage.m_UserData = 0;
			uiimage.m_pCallBack = delegate()
			{
				this.OnImageClickSell(element1, idx, item);
			};
			this.SetTitle(element1, col, item.m_Config, item.m_Config.m_strName);
			this.SetIcon(element1, col, item.m_Config, delegate()
			{
				this.OnImageClickSell(element1, idx, item);
			}, item);
			this.SetLevel(element1, col, item.m_Config, item.m_uLevel);
			this.SetShuXingImage(element1, col);
			// The displayed price is the item's own recycle value plus a bonus picked by quality
			// from m_ESellPrice. For example, a recycle value of 500 and quality 2 gives 500 +
			// 3000 = 3500. showSellInfo uses the same formula for the total.
			uint uPrice = item.m_uRecyclebind + this.m_ESellPrice[item.m_Config.m_uQuality];
			this.SetSellPrice(element1, col, item.m_Config, uPrice);
			// The attribute description is built from the item's level minus one and its
			// m_uJLlevel.
			this.SetAttr(element1, col, item.m_Config, Item.GetAttributeDesc(item.m_Config.m_AttrBase, item.m_Config.m_AttrQH, item.m_uLevel - 1u, item.m_Config.m_AttrJL, item.m_uJLlevel, -1));
			this.ShowJinglianAndJiban(element1, col, item);
			this.setElementSellImageVisible(element1, col, false);
		}
		// After the loop, element is the last row. When the item count is not a multiple of four,
		// that row's unused cells are hidden by matching the column suffix at the end of each
		// object name. For example, 10 items leaves 10 % 4 = 2, so cells 2 and 3 are hidden.
		if (this.m_sellList.m_ListElement.Count > 0)
		{
			int lastRowCount = this.m_nItemCount % this.m_nColCount;
			if (lastRowCount > 0)
			{
				for (int k = lastRowCount; k < this.m_nColCount; k++)
				{
					int count2 = element.m_Collection.m_ListObject.Count;
					for (int l = 0; l < count2; l++)
					{
						UIObject uiobject = element.m_Collection.m_ListObject[l];
						if (uiobject.m_strName.EndsWith(k.ToString()))
						{
							uiobject.SetVisible(false);
						}
					}
				}
			}
		}
		// The list size is adjusted before the text refreshes and the empty check. judgeNull may
		// add its own empty-state line after this.
		this.m_sellList.AdjustSize();
		this.showCapacity();
		this.showSellInfo();
		this.judgeNull();
	}

	/// <summary>
	/// Goes through showType instead of calling showEquipSell directly, so that the list and all
	/// selection state are cleared first.
	/// </summary>
	internal void OnRefreshEquip()
	{
		this.showType(Item.ItemType.Equip);
	}

	private void setElementSellImageVisible(UIList.Element element, int nObjectIndex, bool visible)
	{
		UIImage uiimage = (UIImage)element.m_Collection.GetObject("bag_xuanzhongzhezhao" + nObjectIndex.ToString(), UIObject.UIObjectType.Image);
		uiimage.SetVisible(visible);
		UIImage uiimage2 = (UIImage)element.m_Collection.GetObject("item_gou" + nObjectIndex.ToString(), UIObject.UIObjectType.Image);
		uiimage2.SetVisible(visible);
	}

	/// <summary>
	/// If the flag is 0, the cell gets selected. Quality above 4 only opens a confirmation and
	/// stores the cell for sellBack; the selection happens there. If the flag is 1, the first entry
	/// with a matching uuid is removed from the sell list.
	/// </summary>
	private void OnImageClickSell(UIList.Element element, int nObjectIndex, RoleItem.EquipItem item)
	{
		UIImage uiimage = (UIImage)element.m_Collection.GetObject("itembg" + nObjectIndex, UIObject.UIObjectType.Image);
		if (uiimage != null)
		{
			int pickState = (int)uiimage.m_UserData;
			if (pickState < 1)
			{
				if (item.m_Config.m_uQuality > 4u)
				{
					string[] btns = new string[]
					{
						StringManager.GetString("YES"),
						StringManager.GetString("NO")
					};
					this.m_element = element;
					this.m_nObjectIndex = nObjectIndex;
					this.m_item = item;
					IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("GAOJIPINZHISHOUCHUXUNWEN"), btns, new UIMessageBox.MESSAGEBOXCALLBACK(this.sellBack), "", false, false, true);
				}
				else
				{
					this.m_ListSellEquipItem.Add(item);
					uiimage.m_UserData = 1;
					this.setElementSellImageVisible(element, nObjectIndex, true);
				}
			}
			else
			{
				for (int i = 0; i < this.m_ListSellEquipItem.Count; i++)
				{
					if (this.m_ListSellEquipItem[i].m_uuid == item.m_uuid)
					{
						this.m_ListSellEquipItem.RemoveAt(i);
						break;
					}
				}
				uiimage.m_UserData = 0;
				this.setElementSellImageVisible(element, nObjectIndex, false);
			}
		}
		// Runs on every path, including while a confirmation is still open, when the totals have
		// not changed yet.
		this.showSellInfo();
	}

	private void sellBack(int btnIdnex)
	{
		// Index 0 is the first button passed to the box, the "YES" string.
		if (btnIdnex == 0 && this.m_item != null && this.m_element != null)
		{
			this.m_ListSellEquipItem.Add(this.m_item);
			UIImage uiimage = (UIImage)this.m_element.m_Collection.GetObject("itembg" + this.m_nObjectIndex, UIObject.UIObjectType.Image);
			if (uiimage != null)
			{
				uiimage.m_UserData = 1;
			}
			this.setElementSellImageVisible(this.m_element, this.m_nObjectIndex, true);
			this.showSellInfo();
		}
		// The stored cell is cleared whatever button was pressed, so a later reply cannot act on
		// an old cell.
		this.m_element = null;
		this.m_nObjectIndex = 0;
		this.m_item = null;
	}

	/// <summary>
	/// Sends the uuids of all selected items in one CS_SoldItems with soldtype 2. If the selection
	/// is empty, or every entry in it is null, a tip is shown instead.
	/// </summary>
	private void OnClickSell()
	{
		if (this.m_ListSellEquipItem.Count < 1)
		{
			TipsManage.ShowTips(StringManager.GetString("BAG_SELL_EQUIP"), 2f, false);
		}
		else
		{
			CS_SoldItems cs_SoldItems = new CS_SoldItems();
			cs_SoldItems.soldtype = 2;
			for (int i = this.m_ListSellEquipItem.Count, j = 0; j < i; j++)
			{
				RoleItem.EquipItem itemSpace = this.m_ListSellEquipItem[j];
				if (itemSpace != null)
				{
					cs_SoldItems.soldlist.Add(itemSpace.m_uuid);
				}
			}
			if (cs_SoldItems.soldlist.Count == 0)
			{
				TipsManage.ShowTips(StringManager.GetString("NOTFINDCHUSHOU"), 2f, false);
			}
			else
			{
				Network.Send(cs_SoldItems);
			}
		}
	}

	internal void showCapacity()
	{
		// The text reads the localized label, a colon, the number of listed items, then "/80"; for
		// example, 12 items shows ":12/80" after the label. The 80 is fixed text.
		this.m_TextItemCount.SetText(string.Concat(new object[]
		{
			StringManager.GetString("CAPACITY"),
			":",
			this.m_nItemCount,
			"/80"
		}));
	}

	/// <summary>
	/// Splits the description on '\n'. The first line goes to txtitemattr and the second to
	/// txtitemattrOther; any further lines are ignored. A one-line description hides the second
	/// frame, and an empty first or second line hides its own frame. For example, "Atk+10" and
	/// "Atk+10\n" both hide the second frame.
	/// </summary>
	internal void SetAttr(UIList.Element element, int nObjectIndex, Item.Config item, string str)
	{
		List<string> list = new List<string>();
		string[] lines = str.Split(new char[]
		{
			'\n'
		});
		if (lines.Length >= 1)
		{
			UIText uitext = (UIText)element.m_Collection.GetObject("txtitemattr" + nObjectIndex, UIObject.UIObjectType.Text);
			uitext.SetText(lines[0]);
		}
		if (lines.Length >= 2)
		{
			UIText uitext2 = (UIText)element.m_Collection.GetObject("txtitemattrOther" + nObjectIndex, UIObject.UIObjectType.Text);
			uitext2.SetText(lines[1]);
		}
		int i;
		string uiObjectName;
		UIImage uiimage;
		if (lines.Length <= 0)
		{
			uiObjectName = "daxinxikuang" + nObjectIndex;
			uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
			uiimage.SetVisible(false);
			uiObjectName = "zhongxinxikuang" + nObjectIndex;
			uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
			uiimage.SetVisible(false);
		}
		else if (lines.Length <= 1)
		{
			uiObjectName = "zhongxinxikuang" + nObjectIndex;
			uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
			uiimage.SetVisible(false);
		}
		for (i = 0; i < lines.Length; i++)
		{
			if (lines[i].Length <= 0)
			{
				if (i == 0)
				{
					uiObjectName = "daxinxikuang" + nObjectIndex;
					uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
					uiimage.SetVisible(false);
				}
				else if (i == 1)
				{
					uiObjectName = "zhongxinxikuang" + nObjectIndex;
					uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
					uiimage.SetVisible(false);
				}
			}
		}
	}

	/// <summary>
	/// A nonzero m_uJLlevel is formatted into the extra attribute text. Otherwise an empty string
	/// is passed, which makes SetAttrExt hide that text's frame.
	/// </summary>
	private void ShowJinglianAndJiban(UIList.Element e, int index, RoleItem.EquipItem cfg)
	{
		if (cfg.m_uJLlevel != 0u)
		{
			string str = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
			this.SetAttrExt(e, index, str);
		}
		else
		{
			this.SetAttrExt(e, index, "");
		}
	}

	internal void SetAttrExt(UIList.Element element, int nObjectIndex, string str)
	{
		UIText uitext = (UIText)element.m_Collection.GetObject("txtitemattrOtherTwo" + nObjectIndex, UIObject.UIObjectType.Text);
		uitext.SetText(str);
		// This method only ever hides the frame; it never shows it again.
		if (str.Length <= 0)
		{
			string uiObjectName = "xiaoxinxikuang" + nObjectIndex;
			UIImage uiimage = (UIImage)element.m_Collection.GetObject(uiObjectName, UIObject.UIObjectType.Image);
			uiimage.SetVisible(false);
		}
	}

	internal void SetTitle(UIList.Element element, int nObjectIndex, Item.Config item, string strTitle)
	{
		UIText uitext = (UIText)element.m_Collection.GetObject("txt_title" + nObjectIndex, UIObject.UIObjectType.Text);
		string color = Item.GetColor(item.m_uQuality);
		// The text starts with "#" followed by the color code for the item's quality, then the
		// title.
		uitext.SetText("#" + color + strTitle);
	}

	internal void SetIcon(UIList.Element element, int nObjectIndex, Item.Config item, UIManager.UICallBackDelegate pCallBack, object pUserData)
	{
		UIIcon uiicon = (UIIcon)element.m_Collection.GetObject("icon" + nObjectIndex, UIObject.UIObjectType.Icon);
		uiicon.m_pCallBack = pCallBack;
		// The icon's user data holds the equip item, which OnClickIcon later reads back from the
		// click sender.
		uiicon.m_UserData = pUserData;
		uiicon.LoadItem(item, true);
	}

	internal void SetLevel(UIList.Element element, int nObjectIndex, Item.Config item, uint uLevel)
	{
		UIText uitext = (UIText)element.m_Collection.GetObject("txtlevel" + nObjectIndex, UIObject.UIObjectType.Text);
		if (uitext == null)
		{
			uitext = (UIText)element.m_Collection.GetObject("txtlevel" + nObjectIndex, UIObject.UIObjectType.Text);
		}
		uitext.SetText(uLevel.ToString());
	}

	internal void SetShuXingImage(UIList.Element element, int nObjectIndex)
	{
		UIImage uiimage = (UIImage)element.m_Collection.GetObject("shuxing" + nObjectIndex, UIObject.UIObjectType.Image);
		if (uiimage != null)
		{
			uiimage.SetVisible(false);
		}
	}

	internal void SetSellPrice(UIList.Element element, int nObjectIndex, Item.Config item, uint uPrice)
	{
		UIText uitext = (UIText)element.m_Collection.GetObject("txt_price" + nObjectIndex, UIObject.UIObjectType.Text);
		uitext.SetText(uPrice.ToString());
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		this.judgeArrowShow();
	}

	/// <summary>
	/// While the list is scrolling, both arrows are hidden. When it stops, the up arrow shows once
	/// the slider is at 1 or more. The down arrow shows when m_fListSize + 10 is no greater than
	/// m_fElementSize minus the slider. For example, with sizes 400 and 600, a slider of 100 gives
	/// 410 &lt;= 500, so it shows; a slider of 195 gives 410 &lt;= 405, so it hides.
	/// </summary>
	private void judgeArrowShow()
	{
		if (this.m_sellList.m_Scroll.m_bRolling)
		{
			this.m_ListArrowObj.SetVisible(false);
			this.m_ListShangObj.SetVisible(false);
		}
		else
		{
			if (this.m_sellList.m_Scroll.m_fSlider < 1f)
			{
				this.m_ListShangObj.SetVisible(false);
			}
			else
			{
				this.m_ListShangObj.SetVisible(true);
			}
			if (this.m_sellList.m_fListSize + 10f <= this.m_sellList.m_fElementSize - this.m_sellList.m_Scroll.m_fSlider)
			{
				this.m_ListArrowObj.SetVisible(true);
			}
			else
			{
				this.m_ListArrowObj.SetVisible(false);
			}
		}
	}

	private void OnClickClose()
	{
		// Returns the bag to the tab of the type stored by showType before this panel closes.
		IGameUI<BagMain>.Instance(true).SwitchTabByType(this.m_Type);
		IGameUI<BagProcessSellEquip>.Close(false);
	}

	private void OnClickIcon()
	{
		IGameUI<ItemEquipDetail>.Instance(true).SetEquip((RoleItem.EquipItem)UIManager.m_pSender.m_UserData);
	}

	/// <summary>
	/// Clears the grid, the uuid table, the selection and any confirmation still pending, so
	/// nothing carries over from the previous view. Only Equip fills the list; any other type
	/// leaves it empty.
	/// </summary>
	internal void showType(Item.ItemType type)
	{
		this.m_ListEquipItem.Clear();
		this.m_ListElement.Clear();
		this.m_nItemCount = 0;
		this.m_nColCount = 0;
		this.m_ListSellEquipItem.Clear();
		this.m_element = null;
		this.m_nObjectIndex = 0;
		this.m_item = null;
		this.m_sellList.Clear();
		this.m_Type = type;
		if (type == Item.ItemType.Equip)
		{
			this.showEquipSell();
		}
	}

	private void OnClickSellAll()
	{
		IGameUI<UISellItemByType>.Instance(true).showSellUiByType(Item.ItemType.Equip);
	}

	/// <summary>
	/// Works over every listed item, not the selection. It picks items with quality up to 3, level
	/// 1 and m_uJLlevel 0, and sends them with the same soldtype as OnClickSell.
	/// </summary>
	private void sellAllBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
			CS_SoldItems cs_SoldItems = new CS_SoldItems();
			cs_SoldItems.soldtype = 2;
			for (int i = this.m_ListEquipItem.Count, j = 0; j < i; j++)
			{
				RoleItem.EquipItem equipItem = this.m_ListEquipItem[j];
				if (equipItem.m_Config.m_uQuality <= 3u && equipItem.m_uLevel == 1u && equipItem.m_uJLlevel == 0u)
				{
					cs_SoldItems.soldlist.Add(equipItem.m_uuid);
				}
			}
			if (cs_SoldItems.soldlist.Count == 0)
			{
				TipsManage.ShowTips(StringManager.GetString("NOTFINDCHUSHOU"), 2f, false);
			}
			else
			{
				Network.Send(cs_SoldItems);
			}
		}
	}

	private void showSellInfo()
	{
		// Shows "selected/listed", such as "2/10". The total adds each selected item's recycle
		// value and quality bonus; for example, (100 + 3000) + (0 + 3000) = 6100.
		this.m_sellCount.SetText(this.m_ListSellEquipItem.Count.ToString() + "/" + this.m_ListEquipItem.Count.ToString());
		uint totalPrice = 0u;
		for (int i = 0; i < this.m_ListSellEquipItem.Count; i++)
		{
			totalPrice += this.m_ListSellEquipItem[i].m_uRecyclebind + this.m_ESellPrice[this.m_ListSellEquipItem[i].m_Config.m_uQuality];
		}
		this.m_moneyCount.SetText(totalPrice.ToString());
	}

	private void judgeNull()
	{
		if (this.m_ListEquipItem.Count < 1)
		{
			this.m_emptyBagImage0.SetVisible(true);
			this.m_emptyBagImage1.SetVisible(true);
			UIList.Element element = this.m_sellList.AddLine(1, false, true, -1);
			this.m_sellList.m_bRollEnable = false;
			this.m_isFirst = false;
			UIObjectMove.reMoveObject(this.m_uiPanel);
			UIObjectMove.addMoveObject(this.m_uiPanel, this.m_emptyBagImage1, MoveObjectType.MoveObjectType_right, 0.3f, true, null);
			UIButton uibutton = (UIButton)element.m_Collection.GetObject("btnget0", UIObject.UIObjectType.Button);
			UIButton uibutton2 = (UIButton)element.m_Collection.GetObject("btnget1", UIObject.UIObjectType.Button);
			UIText uitext = (UIText)element.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);
			string strEmpty = "";
			uibutton.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
			uibutton2.Load("bag_qusuiluan", "bag_qusuiluan", "bag_qusuiluan");
			uibutton.m_pCallBack = delegate()
			{
				this.gotoShop(40018u);
			};
			uibutton2.m_pCallBack = new UIManager.UICallBackDelegate(this.gotoSuiLuan);
			strEmpty = StringManager.GetString("BAG_EMPTY_2");
			uitext.SetText(strEmpty);
		}
		else
		{
			this.m_emptyBagImage0.SetVisible(false);
			this.m_emptyBagImage1.SetVisible(false);
			this.m_sellList.m_bRollEnable = true;
		}
		// The entry animation plays once per reset of m_isFirst and starts on the next game frame.
		if (!this.m_isFirst)
		{
			this.m_isFirst = true;
			this.m_sellList.ResetAnim(5000f, GameRoot.m_uGameFrame + 1u);
		}
	}

	private void gotoShop(uint itemID = 0u)
	{
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ITEM);
		// The shop item page is only pointed at the item when Instance(false) returns an existing
		// instance.
		if (IGameUI<UIShopItem>.Instance(false) != null)
		{
			IGameUI<UIShopItem>.Instance(false).showGoodsByID(itemID);
		}
	}

	private void gotoSuiLuan()
	{
		// The panel skip and the entry only happen when the open-limit check returns true.
		if (OpenLimit.TipsLevelOrVipInsufficient(OpenLimit.E_LIMIT_TYPE.OPENLIMIT_SUILUAN))
		{
			GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
			SuiLuanManager.EnterSuiLuan();
		}
	}

	private UIPanel m_uiPanel = null;

	internal UIList m_sellList = null;

	internal List<RoleItem.EquipItem> m_ListEquipItem = new List<RoleItem.EquipItem>();

	/// <summary>
	/// Indexed by the item's m_uQuality and added to m_uRecyclebind. Qualities 0 and 1 add nothing,
	/// and 2 through 7 add 3000.
	/// </summary>
	internal uint[] m_ESellPrice = new uint[]
	{
		0u,
		0u,
		3000u,
		3000u,
		3000u,
		3000u,
		3000u,
		3000u
	};

	/// <summary>
	/// Maps each listed item's uuid to its ListElementData; it is rebuilt by each showEquipSell.
	/// </summary>
	private Hashtable m_ListElement = new Hashtable();

	internal int m_nItemCount = 0;

	internal int m_nColCount = 0;

	private Item.ItemType m_Type = Item.ItemType.Equip;

	internal UIText m_TextItemCount = null;

	internal UIButton m_ButtonSell = null;

	internal UIButton m_ButtonSellAll = null;

	internal UIObject3D m_ListArrowObj = null;

	internal UIObject3D m_ListShangObj = null;

	internal List<RoleItem.EquipItem> m_ListSellEquipItem = new List<RoleItem.EquipItem>();

	internal UIText m_sellCount = null;

	internal UIText m_moneyCount = null;

	/// <summary>
	/// These three hold the cell waiting on the quality confirmation; sellBack and showType clear
	/// them.
	/// </summary>
	private UIList.Element m_element = null;

	private int m_nObjectIndex = 0;

	private RoleItem.EquipItem m_item = null;

	internal UIImage m_emptyBagImage0 = null;

	internal UIImage m_emptyBagImage1 = null;

	private bool m_isShow = false;

	private bool m_isFirst = false;

	/// <summary>
	/// m_x is the 1-based row and m_y is the column. m_nextItem is the item in the following grid
	/// position, or null for the last item.
	/// </summary>
	internal class ListElementData
	{
		internal int m_x;

		internal int m_y;

		internal RoleItem.EquipItem m_item;

		internal UIList.Element m_element;

		internal RoleItem.EquipItem m_nextItem;
	}
}
