/*
 * Builds a picker window that lists the player's equipment or fabao items in a grid of four slots
 * per row, and hands the item the player taps to whichever related window is open. A caller opens
 * the window and then calls ShowEquipList or ShowFaBaoList. Either one splits the items into those
 * on a formation and those not, sorts each group, puts the formation group first, and fills list
 * rows built from the panel loaded in OnCreate. Tapping a slot's background or icon calls
 * OnButtonSelect, which passes the item on and closes the picker.
 */
using System;
using System.Collections.Generic;

internal class uiGaizaoQiangHuaCheck : IGameUI<uiGaizaoQiangHuaCheck>
{
    /// <summary>
    /// Each list row holds this many slots, and slot objects in a row are named with suffixes 0 to
    /// 3.
    /// </summary>
    private const int ItemsPerLine = 4;

    private UIPanel m_uiPanel = null;
    private UIList m_listEquip = null;

    public uiGaizaoQiangHuaCheck()
    {
    }

    protected override void OnCreate()
    {
        // The panel must exist before any Show method runs, because both fill m_listEquip, which
        // is looked up from it here.
        m_uiPanel = UIManager.CreatePanel("ui/uiGaizaoQiangHuaCheck.xml");
        UIButton closeButton = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (closeButton != null)
        {
            // The list lookup below has no null check, unlike the close button, so the layout must
            // contain "listequip".
            closeButton.m_pCallBack = new UIManager.UICallBackDelegate(OnButtonClose);
        }
        m_listEquip = (UIList)m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnButtonClose()
    {
        IGameUI<uiGaizaoQiangHuaCheck>.Close(false);
    }

    /// <summary>
    /// Checks the windows in a fixed order and gives the item only to the first whose
    /// Instance(false) is non-null. The picker closes even when none of them is found.
    /// </summary>
    private void OnButtonSelect(RoleItem.EquipItem equipItem)
    {
        if (IGameUI<ItemEquiQianghua>.Instance(false) != null)
        {
            IGameUI<ItemEquiQianghua>.Instance(false).SetEquip(equipItem);
        }
        else if (IGameUI<ItemEquipJinglian>.Instance(false) != null)
        {
            IGameUI<ItemEquipJinglian>.Instance(false).SetEquip(equipItem);
        }
        else if (IGameUI<ItemEquipShengXing>.Instance(false) != null)
        {
            IGameUI<ItemEquipShengXing>.Instance(false).SetEquip(equipItem);
        }
        else if (IGameUI<UIEquipAdvance>.Instance(false) != null)
        {
            IGameUI<UIEquipAdvance>.Instance(false).ShowEquip(equipItem);
        }
        IGameUI<uiGaizaoQiangHuaCheck>.Close(false);
    }

    /// <summary>
    /// Works like the equipment overload, with its own set of target windows. Overload resolution
    /// on the captured item type decides which one a slot's callback reaches.
    /// </summary>
    private void OnButtonSelect(RoleItem.FabaoItem fabaoItem)
    {
        if (IGameUI<ItemFabaoQianghua>.Instance(false) != null)
        {
            IGameUI<ItemFabaoQianghua>.Instance(false).SetFabao(fabaoItem);
        }
        else if (IGameUI<ItemFabaoJinglian>.Instance(false) != null)
        {
            IGameUI<ItemFabaoJinglian>.Instance(false).SetFabao(fabaoItem);
        }
        else if (IGameUI<UIFaBaoAdvance>.Instance(false) != null)
        {
            IGameUI<UIFaBaoAdvance>.Instance(false).ShowFaBao(fabaoItem);
        }
        IGameUI<uiGaizaoQiangHuaCheck>.Close(false);
    }

    internal void ShowFaBaoList()
    {
        List<RoleItem.FabaoItem> sorted = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> idle = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> onFormation = new List<RoleItem.FabaoItem>();

        // Items whose config m_strEquipPos is "expfabao" never appear in the list. All other items
        // go into one of the two groups.
        foreach (RoleItem.FabaoItem fabao in RoleItem.m_ListFabaoItem)
        {
            if (fabao.m_Config.m_strEquipPos == "expfabao")
                continue;

            if (FormationManager.IfFaBaoOnFormation(fabao.m_uuid))
                onFormation.Add(fabao);
            else
                idle.Add(fabao);
        }

        // Each group is sorted on its own, so formation items stay ahead of the rest whatever
        // SortFunction orders by.
        idle.Sort(new Comparison<RoleItem.FabaoItem>(GameCommon.SortFunction));
        onFormation.Sort(new Comparison<RoleItem.FabaoItem>(GameCommon.SortFunction));
        sorted.AddRange(onFormation);
        sorted.AddRange(idle);
        ShowFaBaoList(sorted);
    }

    internal void ShowEquipList()
    {
        List<RoleItem.EquipItem> sorted = new List<RoleItem.EquipItem>();
        List<RoleItem.EquipItem> idle = new List<RoleItem.EquipItem>();
        List<RoleItem.EquipItem> onFormation = new List<RoleItem.EquipItem>();

        // Unlike the fabao list, no equipment is filtered out.
        foreach (RoleItem.EquipItem equip in RoleItem.m_ListEquipItem)
        {
            if (FormationManager.IfEquipOnFormation(equip.m_uuid))
                onFormation.Add(equip);
            else
                idle.Add(equip);
        }

        idle.Sort(new Comparison<RoleItem.EquipItem>(GameCommon.SortFunction));
        onFormation.Sort(new Comparison<RoleItem.EquipItem>(GameCommon.SortFunction));
        sorted.AddRange(onFormation);
        sorted.AddRange(idle);
        ShowEquipList(sorted);
    }

    private void ShowEquipList(List<RoleItem.EquipItem> equiplist)
    {
        // An empty list returns before any row is added or AdjustSize is called.
        int count = equiplist.Count;
        if (count == 0)
            return;

        // Rounds up to whole rows. For example, 9 items give (9 + 3) / 4 = 3 rows. In the third
        // row, slot 0 shows index 8, and slots 1 to 3 (indices 9 to 11) are hidden.
        int lineCount = (count + ItemsPerLine - 1) / ItemsPerLine;
        for (int line = 0; line < lineCount; line++)
        {
            // Passes 0 as the first argument, while the fabao list passes 1, so the two lists
            // request different row arguments.
            UIList.Element element = m_listEquip.AddLine(0, false, true, -1);
            for (int slot = 0; slot < ItemsPerLine; slot++)
            {
                int index = line * ItemsPerLine + slot;
                if (index >= count)
                {
                    HideSlot(element, slot);
                    continue;
                }

                // Declared inside the loop so that each lambda below captures its own item rather
                // than the last one in the list.
                RoleItem.EquipItem equipData = equiplist[index];

                UIImage background = (UIImage)GetSlotObject(element, "partnerbg", slot, UIObject.UIObjectType.Image);
                if (background != null)
                {
                    background.m_pCallBack = () => OnButtonSelect(equipData);
                }

                UIIcon icon = (UIIcon)GetSlotObject(element, "iconitem", slot, UIObject.UIObjectType.Icon);
                icon.Load(equipData.m_Config.m_strIcon, equipData.m_Config.m_uQuality, equipData.m_Config.m_Type, 0u);
                icon.m_pCallBack = () => OnButtonSelect(equipData);

                UIText nameText = (UIText)GetSlotObject(element, "txtname", slot, UIObject.UIObjectType.Text);
                UIText levelText = (UIText)GetSlotObject(element, "txtlevel", slot, UIObject.UIObjectType.Text);
                UIText propertyText = (UIText)GetSlotObject(element, "txtproperty", slot, UIObject.UIObjectType.Text);
                UIText usingText = (UIText)GetSlotObject(element, "using_zhuangtai", slot, UIObject.UIObjectType.Text);
                UIText secondPropertyText = (UIText)GetSlotObject(element, "uibag_jiban_level", slot, UIObject.UIObjectType.Text);

                nameText.SetText(GameCommon.GetQualityColor(equipData.m_Config.m_strName, equipData.m_Config.m_uQuality));
                levelText.SetText(equipData.m_uLevel.ToString());
                // Cleared first so a slot with a single attribute line shows no second value.
                secondPropertyText.SetText("");

                ShowUsingState(usingText, FormationManager.GetEquipOnPartner(equipData.m_uuid));

                UIText refineText = (UIText)GetSlotObject(element, "uibag_jinglian_lv", slot, UIObject.UIObjectType.Text);
                refineText.SetText("#cffff00" + string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), equipData.m_uJLlevel));

                string attributes = Item.GetAttributeDesc(equipData.m_Config.m_AttrBase, equipData.m_Config.m_AttrQH, equipData.m_uLevel - 1u, equipData.m_Config.m_AttrJL, equipData.m_uJLlevel, -1);
                // 18 is the id checked with OpenLimit.GetOpen before refine attribute names are
                // appended.
                attributes = AppendMissingRefineAttributes(attributes, equipData.m_Config.m_AttrJL, 18u);

                // Splitting an empty string gives one empty element, so attributeLines[0] always
                // exists.
                string[] attributeLines = attributes.Split('\n');
                propertyText.SetText(FormatAttribute(attributeLines[0]));
                if (attributeLines.Length >= 2)
                    secondPropertyText.SetText(FormatAttribute(attributeLines[1]));

                if (attributeLines.Length < 2)
                    GetSlotObject(element, "zhongxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);

                for (int i = 0; i < attributeLines.Length; i++)
                {
                    if (attributeLines[i].Length > 0)
                        continue;

                    if (i == 0)
                        GetSlotObject(element, "daxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
                    else if (i == 1)
                        GetSlotObject(element, "zhongxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
                }
            }
        }
        m_listEquip.AdjustSize();
    }

    private void ShowFaBaoList(List<RoleItem.FabaoItem> fabaolist)
    {
        int count = fabaolist.Count;
        if (count == 0)
            return;

        int lineCount = (count + ItemsPerLine - 1) / ItemsPerLine;
        for (int line = 0; line < lineCount; line++)
        {
            // Rows are appended to whatever the list already holds, since nothing here clears it
            // first.
            UIList.Element element = m_listEquip.AddLine(1, false, true, -1);
            for (int slot = 0; slot < ItemsPerLine; slot++)
            {
                int index = line * ItemsPerLine + slot;
                if (index >= count)
                {
                    HideSlot(element, slot);
                    continue;
                }

                RoleItem.FabaoItem fabaoData = fabaolist[index];

                UIImage background = (UIImage)GetSlotObject(element, "partnerbg", slot, UIObject.UIObjectType.Image);
                if (background != null)
                {
                    background.m_pCallBack = () => OnButtonSelect(fabaoData);
                }

                UIIcon icon = (UIIcon)GetSlotObject(element, "iconitem", slot, UIObject.UIObjectType.Icon);
                icon.Load(fabaoData.m_Config.m_strIcon, fabaoData.m_Config.m_uQuality, fabaoData.m_Config.m_Type, 0u);
                icon.m_pCallBack = () => OnButtonSelect(fabaoData);

                UIText nameText = (UIText)GetSlotObject(element, "txtname", slot, UIObject.UIObjectType.Text);
                UIText levelText = (UIText)GetSlotObject(element, "txtlevel", slot, UIObject.UIObjectType.Text);
                UIText propertyText = (UIText)GetSlotObject(element, "txtproperty", slot, UIObject.UIObjectType.Text);
                UIText usingText = (UIText)GetSlotObject(element, "using_zhuangtai", slot, UIObject.UIObjectType.Text);
                UIText secondPropertyText = (UIText)GetSlotObject(element, "uibag_jiban_level", slot, UIObject.UIObjectType.Text);

                nameText.SetText(GameCommon.GetQualityColor(fabaoData.m_Config.m_strName, fabaoData.m_Config.m_uQuality));
                levelText.SetText(fabaoData.m_uLevel.ToString());
                secondPropertyText.SetText("");

                ShowUsingState(usingText, FormationManager.GetEquipOnPartner(fabaoData.m_uuid));

                UIText refineText = (UIText)GetSlotObject(element, "uibag_jinglian_lv", slot, UIObject.UIObjectType.Text);
                refineText.SetText("#cffff00" + string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), fabaoData.m_uJLlevel));

                // Unlike equipment, no refine attributes or refine level go into the main
                // description. Refine names come only from the append step below, under id 33.
                string attributes = Item.GetAttributeDesc(fabaoData.m_Config.m_AttrBase, fabaoData.m_Config.m_AttrQH, fabaoData.m_uLevel - 1u, null, 0u, -1);
                attributes = AppendMissingRefineAttributes(attributes, fabaoData.m_Config.m_AttrJL, 33u);

                string[] attributeLines = attributes.Split('\n');
                propertyText.SetText(FormatAttribute(attributeLines[0]));
                if (attributeLines.Length >= 2)
                    secondPropertyText.SetText(FormatAttribute(attributeLines[1]));

                // In this layout, a missing second line hides "xiaoxinxikuang". An empty first
                // line hides both "zhongxinxikuang" and "xiaoxinxikuang", and an empty second line
                // hides only "xiaoxinxikuang".
                if (attributeLines.Length < 2)
                    GetSlotObject(element, "xiaoxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);

                for (int i = 0; i < attributeLines.Length; i++)
                {
                    if (attributeLines[i].Length > 0)
                        continue;

                    if (i == 0)
                    {
                        GetSlotObject(element, "zhongxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
                        GetSlotObject(element, "xiaoxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
                    }
                    else if (i == 1)
                    {
                        GetSlotObject(element, "xiaoxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
                    }
                }
            }
        }
        m_listEquip.AdjustSize();
    }

    private static UIObject GetSlotObject(UIList.Element element, string name, int slot, UIObject.UIObjectType type)
    {
        // Slot objects are named by appending the slot number, so "txtname" in slot 2 is looked up
        // as "txtname2".
        return element.m_Collection.GetObject(name + slot, type);
    }

    /// <summary>
    /// Hides every named object of an unused slot, including "using_bg", which the fill code never
    /// touches. A row with fewer than four items therefore shows only its filled slots.
    /// </summary>
    private static void HideSlot(UIList.Element element, int slot)
    {
        GetSlotObject(element, "partnerbg", slot, UIObject.UIObjectType.Image).SetVisible(false);
        GetSlotObject(element, "iconitem", slot, UIObject.UIObjectType.Icon).SetVisible(false);
        GetSlotObject(element, "txtname", slot, UIObject.UIObjectType.Text).SetVisible(false);
        GetSlotObject(element, "txtlevel", slot, UIObject.UIObjectType.Text).SetVisible(false);
        GetSlotObject(element, "txtproperty", slot, UIObject.UIObjectType.Text).SetVisible(false);
        GetSlotObject(element, "using_bg", slot, UIObject.UIObjectType.Image).SetVisible(false);
        GetSlotObject(element, "using_zhuangtai", slot, UIObject.UIObjectType.Text).SetVisible(false);
        GetSlotObject(element, "uibag_jiban_level", slot, UIObject.UIObjectType.Text).SetVisible(false);
        GetSlotObject(element, "daxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
        GetSlotObject(element, "zhongxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
        GetSlotObject(element, "xiaoxinxikuang", slot, UIObject.UIObjectType.Image).SetVisible(false);
    }

    /// <summary>
    /// An empty id writes the EQUIP_NOT text. A non-empty id whose partner lookup returns null
    /// leaves the text unchanged.
    /// </summary>
    private static void ShowUsingState(UIText usingText, string partnerId)
    {
        if (partnerId.Length > 0)
        {
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(partnerId);
            if (partner != null)
            {
                // A partner whose config position is "first" is shown with the player's own name
                // from RoleInfo rather than its config name.
                string ownerName = partner.m_Config.m_strPos == "first" ? RoleInfo.m_strName : partner.m_Config.m_strName;
                usingText.SetText("#cffd200" + ownerName + StringManager.GetString("EQUIPUSING") + "#C");
            }
        }
        else
        {
            usingText.SetText("#c00f02a" + StringManager.GetString("EQUIP_NOT") + "#C");
        }
    }

    /// <summary>
    /// Returns the input unchanged when it already has more than one line or when the id is not
    /// open. Otherwise, it lists the refine attributes at level 1 and appends "name+0" for each
    /// name not found in any existing line. For example, "atk+10" with refine lines "atk+5" and
    /// "def+2%" gives "atk+10\ndef+0%".
    /// </summary>
    private static string AppendMissingRefineAttributes(string attributes, Item.ItemAttribute[] refineAttributes, uint openId)
    {
        string[] lines = attributes.Split('\n');
        if (lines.Length > 1 || !OpenLimit.GetOpen(openId))
            return attributes;

        string refineDesc = Item.GetAttributeDesc(null, null, 0u, refineAttributes, 1u, -1);
        foreach (string refineLine in refineDesc.Split('\n'))
        {
            string[] parts = refineLine.Split('+');

            bool present = false;
            foreach (string line in lines)
            {
                // Matching is by substring, so a name is treated as present if any existing line
                // contains it anywhere.
                if (line.Contains(parts[0]))
                {
                    present = true;
                    break;
                }
            }

            if (!present)
            {
                // The percent sign in the refine value decides whether the placeholder value is
                // "+0%" or "+0".
                string suffix = parts[1].Contains("%") ? "+0%" : "+0";
                attributes = attributes + "\n" + parts[0] + suffix;
            }
        }
        return attributes;
    }

    /// <summary>
    /// A line with no '+' is returned as is, which covers empty lines. Otherwise, the part before
    /// the first '+' is upper-cased and used as a StringManager key. For example, "atk+10" becomes
    /// the localized ATK text wrapped in the #c...#C markup, followed by "+10". Any text after a
    /// second '+' is dropped.
    /// </summary>
    private static string FormatAttribute(string line)
    {
        string[] parts = line.Split('+');
        if (parts.Length < 2)
            return line;

        return "#ce9e6bb" + StringManager.GetString(parts[0].ToUpper()) + "#C+" + parts[1];
    }
}
