/*
 * Shows a selectable grid of the player's equipment or fabao items, four per row, and collects up
 * to five chosen UUIDs. ShowEquipList or ShowFaBaoList must run after the panel is created; they
 * copy the passed UUIDs into m_curUUIDs and m_newUUIDs, drop items on a formation or of the wrong
 * item type, sort the rest and build the rows. Each filled cell gets a small handler object that
 * remembers its item and column and routes clicks to OnButtonSelect, which toggles the UUID in
 * m_newUUIDs and the cell's selection marks. In recycle mode OK passes m_newUUIDs to
 * UIRecycleEquip, asking first if any pick has quality above 3, while the close button passes back
 * the untouched m_curUUIDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
///  选择装备
/// </summary>
class UIEquipSelect : IGameUI<UIEquipSelect>
{
    /// <summary>
    /// E_FOR_RECYCLE makes the close and OK buttons hand a UUID list back to UIRecycleEquip;
    /// E_FOR_OTHER only closes the panel.
    /// </summary>
    internal enum UIType
    {
        E_FOR_RECYCLE,  //回收
        E_FOR_OTHER     //其他
    }

    internal enum EquipType
    {
        E_EQUIP,    //装备
        E_ENERGY,
    }

    UIPanel        m_uiPanel   = null!;
    UIList         m_listEquip = null!;
    UIText         m_txtTips   = null!;
    
    /// <summary>
    /// Selection passed in by the caller, kept unchanged so closing in recycle mode can give it
    /// back as it was.
    /// </summary>
    List<string>   m_curUUIDs  = null!;
    /// <summary>
    /// Working selection toggled by clicks; it starts as a copy of the passed list. Both lists stay
    /// null until a Show method runs.
    /// </summary>
    List<string>   m_newUUIDs  = null!;
    UIType         m_uiType    = UIType.E_FOR_OTHER;

    /// <summary>
    /// Built on the first sort and reused by every later call.
    /// </summary>
    static Comparison<RoleItem.EquipItem> s_equipComparison;
    static Comparison<RoleItem.FabaoItem> s_fabaoComparison;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiequipselect.xml");

        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;
        }
        m_uiPanel.SetCallBack("btnOK", OnButtonOK);
        m_listEquip = (UIList)m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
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
        // Closing discards the edits: in recycle mode UIRecycleEquip receives the original list.
        if (m_uiType == UIType.E_FOR_RECYCLE)
        {
            IGameUI<UIRecycleEquip>.Instance(true).ShowRecycleEquip(m_curUUIDs);
        }
        IGameUI<UIEquipSelect>.Close(false);
    }

    void OnButtonOK()
    {
        if (m_uiType == UIType.E_FOR_RECYCLE)
        {
            // The first pick found with quality above 3 opens an OK/CANCEL box and returns,
            // leaving the panel open; the handoff then happens in MessageBoxCallBack.
            for (int i = 0; i < m_newUUIDs.Count; i++)
            {
                RoleItem.EquipItem equipItem = RoleItem.GetPlayerEquip(m_newUUIDs[i]);
                if (equipItem != null && equipItem.m_Config.m_uQuality > 3)
                {
                    string[] szStr = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                    IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("RECYCLE_HAS_HIGH_EQUIP"), szStr, MessageBoxCallBack, "");
                    return;
                }
            }
            IGameUI<UIRecycleEquip>.Instance(true).ShowRecycleEquip(m_newUUIDs);
        }
        IGameUI<UIEquipSelect>.Close(false);
    }
    void MessageBoxCallBack(int btnIdnex)
    {
        // Index 0 is the first button, OK; any other choice leaves the panel and the selection as
        // they were.
        if (btnIdnex == 0)
        {
            IGameUI<UIRecycleEquip>.Instance(true).ShowRecycleEquip(m_newUUIDs);
            IGameUI<UIEquipSelect>.Close(false);
        }
    }

    void OnButtonSelect(string uuid, int nIndex)
    {
        // A click on a selected item always deselects it; a new selection is refused once five are
        // already chosen.
        if (m_newUUIDs.Contains(uuid))
        {
            ChangeSelectState(uuid, false, nIndex);
        }
        else
        {
            if (m_newUUIDs.Count >= 5)
            {
                if(m_uiType == UIType.E_FOR_RECYCLE)
                    TipsManage.ShowTips(StringManager.GetString("RECYCLE_SEL_EQUIP_ENOUGH"), 2f);
                else
                    TipsManage.ShowTips(StringManager.GetString("RECYCLE_SEL_EQUIP_ENOUGH"), 2f);
                return;
            }
            ChangeSelectState(uuid, true, nIndex);
        }
    }
    void ChangeSelectState(string uuid, bool bSel, int nIndex)
    {
        if (bSel)
        {
            m_newUUIDs.Add(uuid);

        }
        else
        {
            m_newUUIDs.Remove(uuid);
        }
        // The count is refreshed before the marks are redrawn.
        UpdateNumTips();
        // The marks are drawn on the list's m_pSelectElement at column nIndex; if it is null, only
        // the list and the count change.
        UIList.Element element = m_listEquip.m_pSelectElement;
        if (element != null)
        {
            element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + nIndex, bSel);
            element.m_Collection.SetObjectVisible("btnsel_true" + nIndex, bSel);
        }
    }

    void UpdateNumTips()
    {
        int nNum = 0;
        // Empty strings are not counted; for example ["a", "", "b"] shows 2.
        foreach (string uuid in m_newUUIDs)
        {
            if (uuid != "")
            {
                nNum++;
            }
        }
        
        m_txtTips.SetText(StringManager.GetString("RECYCLE_SELECTED") + ": " + nNum);
    }

    /// <summary>
    /// 显示装备列表
    /// </summary>
    internal void ShowEquipList(UIType uitype, List<string>? equipUUIDs = null)
    {
        m_uiType = uitype;
        // A null argument starts with no selection; otherwise both lists are separate copies, so
        // toggling never changes the caller's list or m_curUUIDs.
        if (equipUUIDs == null)
        {
            m_curUUIDs = new List<string>();
            m_newUUIDs = new List<string>();
        }
        else
        {
            m_curUUIDs = new List<string>(equipUUIDs.ToArray());
            m_newUUIDs = new List<string>(equipUUIDs.ToArray());
        }

        List<RoleItem.EquipItem> allEquips = new List<RoleItem.EquipItem>();
        // Items on a formation, or whose config type is not Equip, are left out.
        foreach (RoleItem.EquipItem equip in RoleItem.m_ListEquipItem)
        {
            if (FormationManager.IfEquipOnFormation(equip.m_uuid))
                continue;
            if (equip.m_Config.m_Type != Item.ItemType.Equip)
                continue;
            allEquips.Add(equip);
        }
        // Ascending by quality, then level, then config ID; for example quality 2 at level 10
        // comes before quality 3 at level 1.
        allEquips.Sort(s_equipComparison ?? (s_equipComparison = (RoleItem.EquipItem a, RoleItem.EquipItem b) =>
        {
            int compare = a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (compare == 0)
            {
                compare = a.m_uLevel.CompareTo(b.m_uLevel);
                if (compare == 0)
                {
                    compare = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                }
            }
            return compare;
        }));
        // Rounds up to whole rows of four: 9 items give 2 + 1 = 3 rows, and 8 items give 2.
        int nLine = allEquips.Count % 4 == 0 ? allEquips.Count / 4 : allEquips.Count / 4 + 1;
        UIList.Element element = null!;
        for (int i = 0; i < nLine; i++)
        {
            element = m_listEquip.AddLine(0);
            for (int j = 0; j < 4; j++)
            {
                EquipSlot slot = new EquipSlot();
                slot.nIndex = j;
                // Cells past the last item, such as columns 1 to 3 of the third row for 9 items,
                // have all their parts hidden.
                if (i * 4 + j < allEquips.Count)
                {
                    EquipSelectHandler handler = new EquipSelectHandler();
                    handler.slot = slot;
                    handler.owner = this;
                    handler.equipData = allEquips[i * 4 + j];
                    UIIcon icon_mercenary = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                    icon_mercenary.LoadItem(handler.equipData.m_Config, true);
                    icon_mercenary.m_pCallBack = handler.OnSelect;
                    // The background and the icon share one handler, so clicking either one
                    // toggles the same item.
                    element.m_Collection.SetCallBack("partnerbg" + j, icon_mercenary.m_pCallBack);
                    // Marks follow the passed-in selection, so items chosen earlier show as
                    // selected when the list opens.
                    bool bSel = m_newUUIDs.Contains(handler.equipData.m_uuid);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, bSel);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, bSel);
                    UIText txtName = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);
                    UIText txtLevel = (UIText)element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text);

                    txtName.SetText(GameCommon.GetQualityColor(handler.equipData.m_Config.m_strName, handler.equipData.m_Config.m_uQuality));
                    txtLevel.SetText(handler.equipData.m_uLevel.ToString());
                }
                else
                {
                    element.m_Collection.SetObjectVisible("partnerbg" + j, false);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, false);
                    element.m_Collection.SetObjectVisible("iconitem" + j, false);
                    element.m_Collection.SetObjectVisible("txtlevel" + j, false);
                    element.m_Collection.SetObjectVisible("txtname" + j, false);
                    element.m_Collection.SetObjectVisible("txtproperty" + j, false);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, false);
                }
            }
        }
        // The list is resized once all rows are added, then the initial count is shown.
        m_listEquip.AdjustSize();
        UpdateNumTips();
        
    }

    /// <summary>
    /// 显示法宝列表
    /// </summary>
    internal void ShowFaBaoList(UIType uitype, List<string>? equipUUIDs = null)
    {
        // Same flow as ShowEquipList but over fabao items, skipping those on a formation or whose
        // config type is not Fabao, and sorting with its own cached comparison.
        m_uiType = uitype;
        if (equipUUIDs == null)
        {
            m_curUUIDs = new List<string>();
            m_newUUIDs = new List<string>();
        }
        else
        {
            m_curUUIDs = new List<string>(equipUUIDs.ToArray());
            m_newUUIDs = new List<string>(equipUUIDs.ToArray());
        }

        List<RoleItem.FabaoItem> allEquips = new List<RoleItem.FabaoItem>();
        foreach (RoleItem.FabaoItem equip in RoleItem.m_ListFabaoItem)
        {
            if (FormationManager.IfFaBaoOnFormation(equip.m_uuid))
                continue;
            if (equip.m_Config.m_Type != Item.ItemType.Fabao)
                continue;
            allEquips.Add(equip);
        }
        allEquips.Sort(s_fabaoComparison ?? (s_fabaoComparison = (RoleItem.FabaoItem a, RoleItem.FabaoItem b) =>
        {
            int compare = a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (compare == 0)
            {
                compare = a.m_uLevel.CompareTo(b.m_uLevel);
                if (compare == 0)
                {
                    compare = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                }
            }
            return compare;
        }));
        int nLine = allEquips.Count % 4 == 0 ? allEquips.Count / 4 : allEquips.Count / 4 + 1;
        UIList.Element element = null!;

        for (int i = 0; i < nLine; i++)
        {
            element = m_listEquip.AddLine(0);
            for (int j = 0; j < 4; j++)
            {
                FabaoSlot slot = new FabaoSlot();
                slot.nIndex = j;
                if (i * 4 + j < allEquips.Count)
                {
                    FabaoSelectHandler handler = new FabaoSelectHandler();
                    handler.slot = slot;
                    handler.owner = this;
                    handler.equipData = allEquips[i * 4 + j];
                    UIIcon icon_mercenary = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                    icon_mercenary.LoadItem(handler.equipData.m_Config, true);
                    icon_mercenary.m_pCallBack = handler.OnSelect;
                    element.m_Collection.SetCallBack("partnerbg" + j, icon_mercenary.m_pCallBack);
                    bool bSel = m_newUUIDs.Contains(handler.equipData.m_uuid);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, bSel);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, bSel);
                    UIText txtName = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);
                    UIText txtLevel = (UIText)element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text);

                    txtName.SetText(GameCommon.GetQualityColor(handler.equipData.m_Config.m_strName, handler.equipData.m_Config.m_uQuality));
                    txtLevel.SetText(handler.equipData.m_uLevel.ToString());
                }
                else
                {
                    element.m_Collection.SetObjectVisible("partnerbg" + j, false);
                    element.m_Collection.SetObjectVisible("bag_xuanzhongzhezhao" + j, false);
                    element.m_Collection.SetObjectVisible("iconitem" + j, false);
                    element.m_Collection.SetObjectVisible("txtlevel" + j, false);
                    element.m_Collection.SetObjectVisible("txtname" + j, false);
                    element.m_Collection.SetObjectVisible("txtproperty" + j, false);
                    element.m_Collection.SetObjectVisible("btnsel_true" + j, false);
                }
            }
        }
        m_listEquip.AdjustSize();
        UpdateNumTips();
    }

    /// <summary>
    /// Holds the column, 0 to 3, of one cell.
    /// </summary>
    sealed class EquipSlot
    {
        public int nIndex;
    }

    /// <summary>
    /// One per filled cell; its OnSelect is the click callback and forwards the item's UUID and
    /// column. All three fields are set before the callback is assigned.
    /// </summary>
    sealed class EquipSelectHandler
    {
        public EquipSlot? slot;
        public RoleItem.EquipItem? equipData;
        public UIEquipSelect? owner;

        public void OnSelect()
        {
            owner!.OnButtonSelect(equipData!.m_uuid, slot!.nIndex);
        }
    }

    sealed class FabaoSlot
    {
        public int nIndex;
    }

    /// <summary>
    /// Fabao counterpart of EquipSelectHandler, forwarding clicks the same way.
    /// </summary>
    sealed class FabaoSelectHandler
    {
        public FabaoSlot? slot;
        public RoleItem.FabaoItem? equipData;
        public UIEquipSelect? owner;

        public void OnSelect()
        {
            owner!.OnButtonSelect(equipData!.m_uuid, slot!.nIndex);
        }
    }
}
