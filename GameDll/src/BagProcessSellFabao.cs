/*
 * Builds and runs a grid panel where the player picks treasure items from the bag to sell to the
 * server. OnCreate loads the panel layout, wires the buttons and subscribes to the fabao refresh
 * event, which calls showType to reset all state and rebuild the grid through showFabaoSell. Each
 * grid cell stores its selected flag in the background image's m_UserData (0 or 1), while
 * m_ListSellFabaoItem holds the matching items. Clicking a cell, the sell-all button or the
 * confirmation dialog changes both of these, and each change ends with showSellInfo refreshing the
 * count and money labels. OnUpdate runs every frame to show or hide the scroll arrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包出售
/// </summary>
internal class BagProcessSellFabao : IGameUI<BagProcessSellFabao>
{
    /// <summary>
    /// 面板
    /// </summary>
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// 物品列表
    /// </summary>
    internal UIList m_sellList = null;

    /// <summary>
    /// 物品
    /// </summary>
    internal List<RoleItem.FabaoItem> m_ListFabaoItem = new List<RoleItem.FabaoItem>();

    /// <summary>
    /// 物品list元素
    /// </summary>
    private Hashtable m_ListElement = new Hashtable();

    /// <summary>
    /// 总的物品数量
    /// </summary>
    internal int m_nItemCount = 0;

    /// <summary>
    /// 一行物品的列数
    /// </summary>
    internal int m_nColCount = 0;

    /// <summary>
    /// Bag tab to return to on close; showType sets it, and before any showType call it stays
    /// Equip.
    /// </summary>
    private Item.ItemType m_Type = Item.ItemType.Equip;

    /// <summary>
    /// 当前物品数量
    /// </summary>
    internal UIText m_TextItemCount = null;

    /// <summary>
    /// 出售按钮
    /// </summary>
    internal UIButton m_ButtonSell = null;

    /// <summary>
    /// 全部出售按钮
    /// </summary>
    internal UIButton m_ButtonSellAll = null;

    /// <summary>
    /// 向下滑动箭头
    /// </summary>
    internal UIObject3D m_ListArrowObj = null;
    /// <summary>
    /// Up arrow, shown only once the list has scrolled (slider at 1 or more).
    /// </summary>
    internal UIObject3D m_ListShangObj = null;

    /// <summary>
    /// Items the player has chosen to sell; it is kept in step with each cell's m_UserData flag and
    /// sent by OnClickSell.
    /// </summary>
    internal List<RoleItem.FabaoItem> m_ListSellFabaoItem = new List<RoleItem.FabaoItem>();

    /// <summary>
    /// 已选择出售的数量
    /// </summary>
    internal UIText m_sellCount = null;

    /// <summary>
    /// 获得金币的数量
    /// </summary>
    internal UIText m_moneyCount = null;

    /// <summary>
    /// Cell and item held while the high-quality confirmation box is open; sellBack reads these
    /// fields and then clears them.
    /// </summary>
    private UIList.Element m_element;
    private int m_nObjectIndex;
    private RoleItem.FabaoItem m_item;

    /// <summary>
    /// 背包为空时图片
    /// </summary>
    internal UIImage m_emptyBagImage0 = null;
    internal UIImage m_emptyBagImage1 = null;

    /// <summary>
    /// 物品列表元素数据
    /// </summary>
    internal class ListElementData
    {
        /// <summary>
        /// Grid row, counted from 1 because showFabaoSell increments its line counter right after
        /// adding a line.
        /// </summary>
        internal int m_x;

        /// <summary>
        /// Grid column, 0 to 3.
        /// </summary>
        internal int m_y;

        internal RoleItem.FabaoItem m_item;

        internal UIList.Element m_element;

        /// <summary>
        /// Item in the next grid position, or null for the last item.
        /// </summary>
        internal RoleItem.FabaoItem m_nextItem;
    }

    /// <summary>
    /// Looks up each widget by its layout name, so a name missing from the layout leaves a null
    /// field, and the direct casts and calls on the arrows and empty-bag images would then throw
    /// here. The grid stays empty until the RefreshFabao event arrives.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiitemsell.xml");

        UIButton close = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (close != null)
        {
            close.m_pCallBack = OnClickClose;
        }

        m_sellList = m_uiPanel.GetObject("listItem", UIObject.UIObjectType.List) as UIList;
        m_TextItemCount = (UIText)m_uiPanel.GetObject("txt_capacity", UIObject.UIObjectType.Text);

        m_ButtonSell = (UIButton)m_uiPanel.SetCallBack("btn_sell", OnClickSell, UIObject.UIObjectType.Button, null);

        m_ButtonSellAll = (UIButton)m_uiPanel.SetCallBack("btns_onekey_sell", OnClickSellAll, UIObject.UIObjectType.Button, null);

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        // Both arrows get their effects at creation and start hidden; after that, judgeArrowShow
        // alone decides their visibility.
        m_ListArrowObj.LoadUIEffect(111, 0.0f);
        m_ListShangObj.LoadUIEffect(112, 0.0f);
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        m_sellCount = (UIText)m_uiPanel.GetObject("txt_sell_num", UIObject.UIObjectType.Text);
        m_moneyCount = (UIText)m_uiPanel.GetObject("txt_sell_money", UIObject.UIObjectType.Text);

        m_emptyBagImage0 = (UIImage)m_uiPanel.GetObject("bag_kongbg", UIObject.UIObjectType.Image);
        m_emptyBagImage1 = (UIImage)m_uiPanel.GetObject("meirongshi", UIObject.UIObjectType.Image);
        m_emptyBagImage0.SetVisible(false);
        m_emptyBagImage1.SetVisible(false);

        // OnRefreshFabao handles this event by rebuilding the grid through showType, which also
        // drops the current selection.
        RegEvent(EventManager.EventType.RefreshFabao, OnRefreshFabao);
    }

    /// <summary>
    /// Relies on showType having cleared m_sellList and the selection first; this method clears
    /// only its own item list and uuid map.
    /// </summary>
    internal void showFabaoSell()
    {
        m_ListFabaoItem.Clear();
        m_ListElement.Clear();

        List<RoleItem.FabaoItem> m_ss = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> m_tt = new List<RoleItem.FabaoItem>();

        int item_count = RoleItem.m_ListFabaoItem.Count;
        // An item goes into m_ss only when its type is Fabao and FormationManager reports it as on
        // a formation. Only the m_tt items are shown, so items on a formation cannot be picked.
        for (int i = 0; i < item_count; i++)
        {
            if (RoleItem.m_ListFabaoItem[i].m_Config.m_Type == Item.ItemType.Fabao && FormationManager.IfFaBaoOnFormation(RoleItem.m_ListFabaoItem[i].m_uuid))
            {
                m_ss.Add(RoleItem.m_ListFabaoItem[i]);
            }
            else
            {
                m_tt.Add(RoleItem.m_ListFabaoItem[i]);
            }
        }
        // Sorts with the shared comparer and then reverses, which puts the list in the opposite of
        // the comparer's order.
        m_tt.Sort(GameCommon.SortFunction);
        m_tt.Reverse();

        m_ListFabaoItem.AddRange(m_tt);

        m_nColCount = 4;
        m_nItemCount = m_ListFabaoItem.Count;

        int m_line = 0;
        UIList.Element m_element = null;
        // Adds a new grid line at each multiple of four. For example, i = 5 gives col 1 on the
        // second line, so m_x = 2 and m_y = 1.
        for (int i = 0; i < m_nItemCount; ++i)
        {
            int col = i % m_nColCount;
            if (col == 0)
            {
                m_element = m_sellList.AddLine(LIST_HORIZONTAL_GRID.DEFAULT_COLUNM, false, true, -1);
                m_line++;
            }

            RoleItem.FabaoItem item = m_ListFabaoItem[i];

            ListElementData data = new ListElementData();
            data.m_x = m_line;
            data.m_y = col;
            data.m_item = item;
            data.m_element = m_element;
            if (i + 1 < m_nItemCount)
            {
                data.m_nextItem = m_ListFabaoItem[i + 1];
            }
            else
            {
                data.m_nextItem = null;
            }

            m_ListElement.Add(item.m_uuid, data);

            UIList.Element element = m_element;
            // Copies the row and column into locals so each click delegate keeps this cell's
            // values and not the loop variables.
            int m_col = col;

            UIImage img = (UIImage)element.m_Collection.GetObject("itembg" + col, UIObject.UIObjectType.Image);
            // Every cell starts unselected; OnImageClickSell reads this flag to decide whether a
            // click selects or deselects.
            img.m_UserData = 0;
            img.m_pCallBack = delegate() { OnImageClickSell(element, m_col, item); };
            SetTitle(m_element, col, item.m_Config, item.m_Config.m_strName);
			// The icon gets the same toggle as the background, so a click on either part of the
			// cell selects or deselects it.
			SetIcon(m_element, col, item.m_Config, delegate() { OnImageClickSell(element, m_col, item); }, item);
            SetLevel(m_element, col, item.m_Config, item.m_uLevel);
            SetShuXingImage(m_element, col);
            // The shown price is m_uTotalExp, the same field showSellInfo adds up for the money
            // total.
            SetSellPrice(m_element, col, item.m_Config, item.m_uTotalExp);
            // The attribute text is built for level minus one; SetAttr then spreads its lines over
            // the cell's text fields.
            SetAttr(m_element, col, item.m_Config, Item.GetAttributeDesc(item.m_Config.m_AttrBase, item.m_Config.m_AttrQH, (item.m_uLevel - 1), null, 0, -1));
            ShowJinglianAndJiban(m_element, col, item);
			setElementSellImageVisible(m_element, col, false);
        }

        if (m_sellList.m_ListElement.Count > 0)
        {
            // Hides the unused cells on a partly filled last line. With 6 items, value is 2, so
            // every object on the last line whose name ends in "2" or "3" is hidden.
            int value = m_nItemCount % m_nColCount;
            if (value > 0)
            {
                //最后一个元素
                UIList.Element lastElement = m_sellList.m_ListElement[m_sellList.m_ListElement.Count - 1];
                UIObject cellObject;
                for (int i = value; i < m_nColCount; ++i)
                {
                    int count1 = m_element.m_Collection.m_ListObject.Count;
                    for (int j = 0; j < count1; j++)
                    {
                        cellObject = m_element.m_Collection.m_ListObject[j];
                        if (cellObject.m_strName.EndsWith(i.ToString()))
                        {
                            cellObject.SetVisible(false);
                        }
                    }
                }
            }
        }
        // Resizes the list after the lines are added, then refreshes the capacity label, the
        // selection labels and the empty-bag view, in that order.
        m_sellList.AdjustSize();
        showCapacity();
        showSellInfo();
        judgeNull();
    }
    internal void OnRefreshFabao()
    {
        showType(Item.ItemType.Fabao);
    }

	private void setElementSellImageVisible(UIList.Element element, int nObjectIndex, bool visible)
	{
		// Shows or hides the selection mask and check mark for one cell, found by the column
		// suffix on their names.
		UIImage img = (UIImage)element.m_Collection.GetObject("bag_xuanzhongzhezhao" + nObjectIndex, UIObject.UIObjectType.Image);
		img.SetVisible(visible);
		UIImage gouImg = (UIImage)element.m_Collection.GetObject("item_gou" + nObjectIndex, UIObject.UIObjectType.Image);
		gouImg.SetVisible(visible);
	}

	/// <summary>
	/// Toggles one cell. A cell flagged 0 is selected at once, unless its quality is above 4: then
	/// a YES/NO box opens and the choice is left to sellBack. A cell flagged 1 loses its first
	/// entry with the same uuid from the selection and goes back to 0.
	/// </summary>
	void OnImageClickSell(UIList.Element element, int nObjectIndex, RoleItem.FabaoItem item)
	{
        UIImage img = (UIImage)element.m_Collection.GetObject("itembg" + nObjectIndex, UIObject.UIObjectType.Image);
        if (img != null)
		{
            int IsSell = (int)img.m_UserData;
            if (IsSell < 1)
            {
				if (item.m_Config.m_uQuality > 4)//紫色以上装备出售时有提示
				{
					string tips = StringManager.GetString("GAOJIPINZHISHOUCHUXUNWEN");
					string[] ss = new string[2] { StringManager.GetString("YES"), StringManager.GetString("NO") };
					// Holds the cell in fields because the message box callback gets only the
					// button index.
					m_element = element;
					m_nObjectIndex = nObjectIndex;
					m_item = item;
					IGameUI<UIMessageBox>.Instance().ShowMessageBox(tips, ss, sellBack);
				}
				else
				{
					m_ListSellFabaoItem.Add(item);

					img.m_UserData = 1;

					setElementSellImageVisible(element, nObjectIndex, true);
				}
            }
            else
            {
                for (int i = 0; i < m_ListSellFabaoItem.Count; i++)
                {
                    if (m_ListSellFabaoItem[i].m_uuid == item.m_uuid)
                    {
                        m_ListSellFabaoItem.RemoveAt(i);
                        break;
                    }
                }
                img.m_UserData = 0;

				setElementSellImageVisible(element, nObjectIndex, false);
            }
        }

        // Runs even when the confirmation box was opened, so the labels show the old selection
        // until sellBack refreshes them again.
        showSellInfo();
    }

	void sellBack(int btnIdnex) 
	{
		// Index 0 is the first button in the array, the YES string, so only that choice adds the
		// item; any other choice just drops the pending cell.
		if (btnIdnex == 0 && m_element != null)
		{
			m_ListSellFabaoItem.Add(m_item);
			UIImage img = (UIImage)m_element.m_Collection.GetObject("itembg" + m_nObjectIndex, UIObject.UIObjectType.Image);
			if (img != null)
			{
				img.m_UserData = 1;
			}
			setElementSellImageVisible(m_element, m_nObjectIndex, true);
			showSellInfo();  
		}
		// Clears the pending cell on every button, so a later callback without a new prompt does
		// nothing.
		m_element = null;
		m_nObjectIndex = 0;
		m_item = null;
	}

    /// <summary>
    /// Sends one CS_SoldItems with soldtype 3 and the uuids of all non-null selected items. Empty
    /// selections stop here with a tip, and no request is sent. The local selection is left as it
    /// is.
    /// </summary>
    void OnClickSell()
    {
        if (m_ListSellFabaoItem.Count < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("BAG_SELL_FABAO"), 2);
            return;
        }
        CS_SoldItems m_p = new CS_SoldItems();
        m_p.soldtype = 3;
        int count = m_ListSellFabaoItem.Count;
        for (int i = 0; i < count; ++i)
        {
            RoleItem.FabaoItem item = m_ListSellFabaoItem[i];
            if (item != null)
            {
                m_p.soldlist.Add(item.m_uuid);
            }
        }
        if (m_p.soldlist.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("NOTFINDCHUSHOU"), 2);
            return;
        }
        Network.Send(m_p);
    }

    /// <summary>
    /// Shows the count of listed items (items on a formation are not counted) against the VIP
    /// capacity, or against 200 when there is no VIP data.
    /// </summary>
    internal void showCapacity()
    {
        if (RoleInfo.m_Vip != null)
        {
            m_TextItemCount.SetText(StringManager.GetString("CAPACITY") + ":" + m_nItemCount + "/" + RoleInfo.m_Vip.m_uEcapacity);
        }
        else
        {
            m_TextItemCount.SetText(StringManager.GetString("CAPACITY") + ":" + m_nItemCount + "/" + "200");
        }
    }

    /// <summary>
    /// Puts the first line of str into txtitemattr and the second into txtitemattrOther, and
    /// ignores any later lines. With one line, the middle frame is hidden. An empty line hides the
    /// frame at its place: daxinxikuang for the first line, zhongxinxikuang for the second.
    /// </summary>
    internal void SetAttr(UIList.Element element, int nObjectIndex, Item.Config item, string str)
    {
        List<string> ListStr = new List<string>();
        string[] list = str.Split(new char[] { '\n' });
        UIText attrText;
        UIImage image;
        if (list.Length >= 1)
        {
            attrText = (UIText)element.m_Collection.GetObject("txtitemattr" + nObjectIndex, UIObject.UIObjectType.Text);
            attrText.SetText(list[0]);
        }
        if (list.Length >= 2)
        {
            attrText = (UIText)element.m_Collection.GetObject("txtitemattrOther" + nObjectIndex, UIObject.UIObjectType.Text);
            attrText.SetText(list[1]);
        }
        if (list.Length <= 0)
        {
            string name = "daxinxikuang" + nObjectIndex;
            image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
            image.SetVisible(false);

            name = "zhongxinxikuang" + nObjectIndex;
            image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
        else if (list.Length <= 1)
        {
            string name = "zhongxinxikuang" + nObjectIndex;
            image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
        for (int i = 0; i < list.Length; ++i)
        {
            if (list[i].Length <= 0)
            {
                if (i == 0)
                {
                    string name = "daxinxikuang" + nObjectIndex;
                    image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
                    image.SetVisible(false);
                }
                else if (i == 1)
                {
                    string name = "zhongxinxikuang" + nObjectIndex;
                    image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
                    image.SetVisible(false);
                }
            }
        }
    }
    /// <summary>
    /// Shows the refining level in the extra text slot when it is non-zero. A zero level gives an
    /// empty string, which makes SetAttrExt hide the small frame.
    /// </summary>
    private void ShowJinglianAndJiban(UIList.Element e, int index, RoleItem.FabaoItem cfg)
    {
        if (cfg.m_uJLlevel != 0)
        {
            string str = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
            SetAttrExt(e, index, str);
        }
        else
        {
            SetAttrExt(e, index, "");
        }
    }

    internal void SetAttrExt(UIList.Element element, int nObjectIndex, string str)
    {
        UIText attrText = (UIText)element.m_Collection.GetObject("txtitemattrOtherTwo" + nObjectIndex, UIObject.UIObjectType.Text);
        attrText.SetText(str);
        // Only hides the frame and never shows it again; this works because each rebuild creates
        // fresh lines.
        if (str.Length <= 0)
        {
            string name = "xiaoxinxikuang" + nObjectIndex;
            UIImage image = (UIImage)element.m_Collection.GetObject(name, UIObject.UIObjectType.Image);
            image.SetVisible(false);
        }
    }

    internal void SetTitle(UIList.Element element, int nObjectIndex, Item.Config item, string strTitle)
    {
        UIText titleText = (UIText)element.m_Collection.GetObject("txt_title" + nObjectIndex, UIObject.UIObjectType.Text);

        // Adds a leading "#" and the quality colour code to the name, for the text control to read
        // as its colour.
        string itemColor = Item.GetColor(item.m_uQuality);
        titleText.SetText("#" + itemColor + strTitle);
    }

    internal void SetIcon(UIList.Element element, int nObjectIndex, Item.Config item, UIManager.UICallBackDelegate pCallBack, System.Object pUserData)
    {
        UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon" + nObjectIndex, UIObject.UIObjectType.Icon);
        icon.m_pCallBack = pCallBack;
        icon.m_UserData = pUserData;
        icon.LoadItem(item, true);
    }

    internal void SetLevel(UIList.Element element, int nObjectIndex, Item.Config item, uint uLevel)
    {
        UIText levelText = (UIText)element.m_Collection.GetObject("txtlevel" + nObjectIndex, UIObject.UIObjectType.Text);
        if (levelText == null) levelText = (UIText)element.m_Collection.GetObject("txtlevel" + nObjectIndex, UIObject.UIObjectType.Text);
        levelText.SetText(uLevel.ToString());
    }

    internal void SetShuXingImage(UIList.Element element, int nObjectIndex)
    {
        UIImage image = (UIImage)element.m_Collection.GetObject("shuxing" + nObjectIndex, UIObject.UIObjectType.Image);
        if (image != null)
        {
            image.SetVisible(false);
        }
    }

    internal void SetSellPrice(UIList.Element element, int nObjectIndex, Item.Config item, uint uPrice)
    {
        UIText priceText = (UIText)element.m_Collection.GetObject("txt_price" + nObjectIndex, UIObject.UIObjectType.Text);
        priceText.SetText(uPrice.ToString());
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Called every frame, so the arrow state follows scrolling without any event.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow();
    }
    private void judgeArrowShow()
    {
        // Both arrows stay hidden while the list is still moving.
        if (m_sellList.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            if (m_sellList.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            // Shows the down arrow while at least 10 units of content lie below the view. With
            // list size 400 and content 600, a slider of 150 gives 410 <= 450 (shown), and a
            // slider of 195 gives 410 <= 405 (hidden).
            if (m_sellList.m_fListSize + 10 <= m_sellList.m_fElementSize - m_sellList.m_Scroll.m_fSlider)
            {
                m_ListArrowObj.SetVisible(true);
            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Switches the bag to the tab for m_Type before closing this panel.
    /// </summary>
    private void OnClickClose()
    {
        IGameUI<BagMain>.Instance().SwitchTabByType(m_Type);
        IGameUI<BagProcessSellFabao>.Close();
    }

    /// <summary>
    /// Opens the detail view for the fabao stored in the sender's user data, so the sender's
    /// m_UserData must hold a FabaoItem.
    /// </summary>
    private void OnClickIcon()
    {
        IGameUI<ItemFabaoDetail>.Instance().SetFabao((RoleItem.FabaoItem)UIManager.m_pSender.m_UserData);
    }

    /// <summary>
    /// Resets the selection, the pending confirmation and the grid before it rebuilds. Types other
    /// than Fabao leave the grid empty, with the column count at 0.
    /// </summary>
    internal void showType(Item.ItemType type)
    {
        m_ListFabaoItem.Clear();
        m_ListElement.Clear();
        m_nItemCount = 0;
        m_nColCount = 0;
        m_ListSellFabaoItem.Clear();
        m_element = null;
        m_nObjectIndex = 0;
        m_item = null;
        m_sellList.Clear();
        m_Type = type;
        if (type == Item.ItemType.Fabao)
        {
            showFabaoSell();
        }
    }

    /// <summary>
    /// Replaces the selection with every item of quality 3 or less, at level 1, with refining level
    /// 0. It walks the lines in the same row and column order that showFabaoSell used, so
    /// m_sellList must still match m_ListFabaoItem.
    /// </summary>
    private void OnClickSellAll()
    {
        m_ListSellFabaoItem.Clear();
        
        int pickedCount = 0;
        int lineindex = 0;
        UIList.Element element = null;
        for (int i = 0; i < m_nItemCount; i++)
        {
            int col = i % m_nColCount;
            if (col == 0)
            {
                element = m_sellList.m_ListElement[lineindex];
                lineindex++;
            }

            RoleItem.FabaoItem item = m_ListFabaoItem[i];
            UIList.Element m_element = element;
            int m_nObjectIndex = col;
            
            UIImage img = (UIImage)element.m_Collection.GetObject("itembg" + col, UIObject.UIObjectType.Image);
            // Resets each cell's flag and overlay first, so OnImageClickSell always takes its
            // select branch. Since quality 3 or less is never above 4, no confirmation box opens.
            img.m_UserData = 0;

            setElementSellImageVisible(element, col, false);
            if (item.m_Config.m_uQuality <= 3 && item.m_uLevel == 1 && item.m_uJLlevel == 0)
            {
                OnImageClickSell(element, m_nObjectIndex, item);
                pickedCount++;
            }

        }
        if (pickedCount < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("BAG_SELL_NO_FABAO"), 2);
        }
    }

    /// <summary>
    /// Writes "selected/listed" and the sum of m_uTotalExp over the selection. For example, two
    /// items at 120 and 80 show "2/N" and 200.
    /// </summary>
    private void showSellInfo()
    {
        m_sellCount.SetText(m_ListSellFabaoItem.Count.ToString() + "/" + m_ListFabaoItem.Count.ToString());
        uint totalPrice = 0;
        for (int i = 0; i < m_ListSellFabaoItem.Count; i++)
        {
            totalPrice += m_ListSellFabaoItem[i].m_uTotalExp;
        }
        m_moneyCount.SetText(totalPrice.ToString());
    }

	/// <summary>
	/// True while the empty-bag view is on screen.
	/// </summary>
	bool m_isShow = false;
	/// <summary>
	/// Once true, the list's entry animation is not replayed; building the empty view sets it back
	/// to false.
	/// </summary>
	bool m_isFirst = false;
    private void judgeNull()
    {
        // The empty-bag view is built only once while the bag stays empty because of m_isShow,
        // which a non-empty refresh resets. A second empty refresh in a row therefore does not add another line.
        if (m_ListFabaoItem.Count > 0 && m_isShow)
        {
            m_isShow = false;
            m_emptyBagImage0.SetVisible(false);
            m_emptyBagImage1.SetVisible(false);
            // Turns scrolling back on, because the empty view turned it off.
            m_sellList.m_bRollEnable = true;
        }
        if (m_ListFabaoItem.Count < 1)
        {
			if(m_isShow)return;
			m_isShow = true;
            m_emptyBagImage0.SetVisible(true);
            m_emptyBagImage1.SetVisible(true);
            // Adds one zero-column line that holds the empty-bag tip and its two shortcut buttons.
            UIList.Element m_element = m_sellList.AddLine(LIST_HORIZONTAL_GRID.ZERO_COLUNM, false, true, -1);
            m_sellList.m_bRollEnable = false;
            m_isFirst = false;
            // Clears the panel's move animations and then adds a 0.3 s slide from the right for
            // the second empty-bag image.
            UIObjectMove.reMoveObject(m_uiPanel);
            UIObjectMove.addMoveObject(m_uiPanel, m_emptyBagImage1, MoveObjectType.MoveObjectType_right, 0.3f);

            UIButton btn0 = (UIButton)m_element.m_Collection.GetObject("btnget0", UIObject.UIObjectType.Button);
            UIButton btn1 = (UIButton)m_element.m_Collection.GetObject("btnget1", UIObject.UIObjectType.Button);
            UIText tips = (UIText)m_element.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);

            string tipsTxt = "";

            btn0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
            btn1.Load("bag_qulveduo", "bag_qulveduo", "bag_qulveduo");
            btn0.m_pCallBack = delegate() { gotoShop(40019); } ;
            btn1.m_pCallBack = delegate() { gotoRob(); };

            tipsTxt = StringManager.GetString("BAG_EMPTY_1");
            tips.SetText(tipsTxt);


        }
        // Plays the entry animation on the first call and after each new empty view, and not on
        // later non-empty refreshes.
        if (!m_isFirst)
        {
            m_isFirst = true;
            m_sellList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        }
    }

    /// <summary>
    /// Closes the other screens except the main one and opens the item shop. The goods id is passed
    /// only when Instance(false) returns an existing item-shop UI.
    /// </summary>
    private void gotoShop(uint itemID = 0)
    {
        GameUIManager.skipExcludeMain();
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_ITEM);
        if (IGameUI<UIShopItem>.Instance(false) != null) IGameUI<UIShopItem>.Instance(false).showGoodsByID(itemID);
    }

    private void gotoRob()
    {
        // Goes to the energy screen only when OpenLimit.TipsLevelOrVipInsufficient returns true
        // for 10; otherwise nothing happens.
        if (OpenLimit.TipsLevelOrVipInsufficient(10))
        {
            GameUIManager.skipExcludeMain();
            IGameUI<UIEnergy>.Instance();
        }
    }
}
