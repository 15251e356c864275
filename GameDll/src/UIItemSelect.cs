/*
 * Shows a grid of the player's commodity items, optionally filtered by item type and position, and
 * lets the user toggle up to a set number of them before OK hands the chosen item IDs to
 * m_CallBackSelect. ShowItemList must run after OnCreate, because it fills the list and tip text
 * created there, and it is the only place m_newItems is assigned. Each icon's callback captures
 * its item ID and column and calls OnButtonSelect. OnButtonSelect checks the limit and the
 * "zhenfa" rules, then ChangeSelectState updates m_newItems, the count text and the overlays.
 * GotoUse is the message box handler and reads back the define ID left in the box's m_UserData.
 */
using System;
using System.Collections.Generic;

class UIItemSelect : IGameUI<UIItemSelect>
{
    internal delegate void UICallBackSelect(List<uint> listSelect);

    /// <summary>
    /// Receives m_newItems itself, not a copy, when OK is pressed; closing with btnclose does not
    /// call it.
    /// </summary>
    internal UICallBackSelect m_CallBackSelect = null;
    private UIPanel m_uiPanel = null;
    private UIList m_listItem = null;
    private UIText m_txtTips = null;
    List<uint> m_newItems = null;
    /// <summary>
    /// Maximum number of selected IDs; OnButtonSelect refuses a new pick once m_newItems.Count
    /// reaches it.
    /// </summary>
    uint m_uSelectCondition = 1;
    /// <summary>
    /// Position filter from ShowItemList; the value "zhenfa" also turns on the extra checks in
    /// OnButtonSelect.
    /// </summary>
    string m_strConditionPos = "";

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiitemselect.xml");
        m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnButtonClose), UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnOK", new UIManager.UICallBackDelegate(OnButtonOK), UIObject.UIObjectType.TypeMax);

        m_listItem = m_uiPanel.GetObject("list_item", UIObject.UIObjectType.List) as UIList;

        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtTips.SetText("");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnButtonClose()
    {
        Close();
    }

    void OnButtonOK()
    {
        if (m_CallBackSelect != null)
            m_CallBackSelect(m_newItems);
        Close();
    }

    void OnButtonSelect(uint uItemID, int nIndex)
    {
        // A selected item is always deselected, with no limit check.
        if (m_newItems.Contains(uItemID))
        {
            ChangeSelectState(uItemID, false, nIndex);
            return;
        }
        else
        {
            // Example: with a limit of 1 and one item chosen, another click shows the tip and adds
            // nothing until the first item is deselected.
            if (m_newItems.Count >= m_uSelectCondition)
            {
                TipsManage.ShowTips(String.Format(StringManager.GetString("RECYCLE_SEL_EQUIP_ENOUGH"), m_uSelectCondition));
            }
            else
            {
                if (m_strConditionPos == "zhenfa")
                {
                    // The item is offered for use instead of being selected only when the module
                    // and open checks pass, the item matches a ZhenFaBase, and that ZhenFa is not
                    // yet enabled.
                    if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
                    {
                        ZhenFaConfig.ZhenFaBase zhenfaBase = ZhenFaConfig.GetZhenFaByCondition(uItemID);
                        if (zhenfaBase != null)
                        {
                            if (ZhenFaManager.GetEnableZhenFa(zhenfaBase.m_uDefineID) == null)
                            {
                                String[] strButton = { StringManager.GetString("BAG_USE_TYPE_11"), StringManager.GetString("CANCEL") };
                                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("RECYCLE_HAS_ZHENFA"), strButton, GotoUse);
                                // GotoUse reads this define ID back from the same message box
                                // instance when a button is pressed.
                                IGameUI<UIMessageBox>.Instance(true).m_UserData = zhenfaBase.m_uDefineID; 
                                return;
                            }
                        }
                    }
                    // Items held more than once go to the quantity picker instead of being added
                    // here.
                    if (Item.GetItemCount(uItemID) > 1)
                    {
                        IGameUI<UIRecycleSelectNum>.Instance(true).ShowItem(uItemID);
                        return;
                    }
                }
                ChangeSelectState(uItemID, true, nIndex);
            }
        }
    }

    internal static void GotoUse(int index) 
    {
        // Index 0 is the first entry of strButton; any other index only dismisses the box.
        if (index == 0)
        {
            IGameUI<UIItemSelect>.Close();
            IGameUI<UIRecycle>.Close();
            uint zhenfaid = (uint)IGameUI<UIMessageBox>.Instance(false).m_UserData;
            IGameUI<UIBuZhen>.Instance(true).SelectZhenFa(zhenfaid);
        }
    }

    void ChangeSelectState(uint uItemID, bool bSel, int nIndex)
    {
        if (bSel)
            m_newItems.Add(uItemID);
        else
            m_newItems.Remove(uItemID);
        UpdateNumTips();

        // Overlay names carry the column suffix, so nIndex picks the cell inside the list's
        // current m_pSelectElement row.
        UIList.Element element = m_listItem.m_pSelectElement;
        if (element != null)
        {
            element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + nIndex, bSel);
            element.m_Collection.SetObjectVisible("btnsel_true" + nIndex, bSel);
        }
    }

    void UpdateNumTips()
    {
        int nCount = 0;
        foreach (uint uItem in m_newItems)
        {
            // Zero IDs in m_newItems, such as ones passed in by the caller, are not counted.
            if (uItem != 0)
                nCount++;
        }

        m_txtTips.SetText(StringManager.GetString("RECYCLE_SELECTED") + ": " + nCount);
    }

    internal void ShowItemList(Item.ItemType itemType = Item.ItemType.None, string strPos = "", uint uCountCondition = 1, List<uint> itemList = null)
    {
        if (itemList == null)
            m_newItems = new List<uint>();
        else
            m_newItems = new List<uint>(itemList.ToArray());
        m_uSelectCondition = uCountCondition;
        m_strConditionPos = strPos;

        List<RoleItem.CommodityItem> listItems = new List<RoleItem.CommodityItem>();

        if (itemType == Item.ItemType.None)
        {
            // With no type filter, the shared RoleItem.m_ListCommodityItem itself is used, so the
            // sort below reorders it in place; strPos is ignored in this case.
            listItems = RoleItem.m_ListCommodityItem;
        }
        else
        {
            foreach (RoleItem.CommodityItem item in RoleItem.m_ListCommodityItem)
            {
                if (item.m_Config.m_Type != itemType)
                    continue;
                if (strPos != "")
                {
                    if (item.m_Config.m_ComPos != strPos)
                        continue;
                }
                listItems.Add(item);
            }
        }

        // Sorts by ascending quality, so lower quality items appear first.
        listItems.Sort((RoleItem.CommodityItem a, RoleItem.CommodityItem b) =>
        {
            return a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
        }
            );
        int nLen = listItems.Count;
        // Rows of four, rounding up: 10 items give 10 % 4 = 2, so 10 / 4 + 1 = 3 rows.
        int nLine = nLen % 4 == 0 ? nLen / 4 : nLen / 4 + 1;

        m_listItem.Clear();
        for (int i = 0; i < nLine; i++)
        {
            UIList.Element element = m_listItem.AddLine(0);
            for (int j = 0; j < 4; j++)
            {
                // Copies j because the for loop variable is shared by every iteration; capturing j
                // directly would give every callback its final value of 4.
                int nIndex = j;
                // With 10 items, column 1 of row 2 is index 9 and is filled, while column 2 is
                // index 10 and is hidden.
                if (i * 4 + j < nLen)
                {
                    RoleItem.CommodityItem itemData = listItems[i * 4 + j];

                    UIIcon icon = element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    icon.LoadItem(itemData.m_Config);
                    icon.m_pCallBack = delegate()
                    {
                        OnButtonSelect(itemData.m_Config.m_uID, nIndex);
                    };

                    // Clicking the cell background acts like clicking the icon.
                    element.m_Collection.SetCallBack("partnerbg" + j, icon.m_pCallBack);

                    // IDs preselected by the caller show their overlays at once.
                    bool bSelected = m_newItems.Contains(itemData.m_Config.m_uID);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, bSelected);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, bSelected);

                    UIText txtname = element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtnum = element.m_Collection.GetObject("txtnum" + j, UIObject.UIObjectType.Text) as UIText;

                    txtname.SetText(GameCommon.GetQualityColor(itemData.m_Config.m_strName, itemData.m_Config.m_uQuality));
                    txtnum.SetText("x" + itemData.m_uCount.ToString());
                }
                else
                {
                    // Hides every control of the empty cells in the last row.
                    element.m_Collection.SetObjectVisible("partnerbg" + j, false);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, false);
                    element.m_Collection.SetObjectVisible("iconitem" + j, false);
                    element.m_Collection.SetObjectVisible("txtnum" + j, false);
                    element.m_Collection.SetObjectVisible("txtname" + j, false);
                    element.m_Collection.SetObjectVisible("txtproperty" + j, false);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, false);
                }
            }
        }

        m_listItem.AdjustSize();

        UpdateNumTips();
    }
}
