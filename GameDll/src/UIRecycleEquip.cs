/*
 * Manages five slots of equipment chosen for recycling. Each slot's _StrUUID is the selection
 * state: an empty string means free, and a free slot shows the "new_hs_tianjia" icon with its
 * cancel button and background hidden. Slots are filled by OnClickAutoAdd, which picks the
 * lowest-ranked eligible equipment, or by ShowRecycleEquip from a list of UUIDs. OnClickEquip
 * passes the current selection to UIEquipSelect and closes this panel. OnClickOK sends the
 * non-empty UUIDs in a CS_Recycle request and sets the OK button to state 2 until MakeSureRecycle
 * sets it back to 0.
 */
using System.Collections.Generic;
using UnityEngine;

class UIRecycleEquip : IGameUI<UIRecycleEquip>
{
    /// <summary>
    /// Widgets for one slot plus the UUID of the equipment in it; "" marks the slot as empty.
    /// </summary>
    class EquipItem
    {
        public UIText	_txtName;
        public UIIcon	_iconHead;
        public UIButton	_btnCancel;
        public UIImage  _imageHeadBG;
        public string	_StrUUID = "";
    }

    private UIPanel m_uiPanel = null;
    /// <summary>
    /// The loops below hard-code 5, so this length and those bounds must match.
    /// </summary>
    private EquipItem[] m_RecycleEquips = new EquipItem[5];
    private UIButton m_btnOk;

    /// <summary>
    /// Static flag that OnCreate sets to true once the slots are built.
    /// </summary>
    internal static bool m_bInitRed = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirecycleequip.xml");
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btnOK",			OnClickOK,				UIObject.UIObjectType.TypeMax,	null);
        m_uiPanel.SetCallBack("btn_autoadd",	OnClickAutoAdd,			UIObject.UIObjectType.TypeMax,	null);
        m_btnOk = (UIButton)m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button);
        for (int i = 0; i < 5; ++i)
        {
            // Copying i gives each cancel lambda its own slot index instead of the shared loop
            // variable.
            int index = i;
            m_RecycleEquips[i] = new EquipItem();
            m_RecycleEquips[i]._txtName = (UIText)m_uiPanel.GetObject("txt_item" + i, UIObject.UIObjectType.Text);
            m_RecycleEquips[i]._iconHead = (UIIcon)m_uiPanel.GetObject("icon_item" + i, UIObject.UIObjectType.Icon);
            // All five icons share OnClickEquip, so clicking any slot opens the selector for the
            // whole set.
            m_RecycleEquips[i]._iconHead.m_pCallBack = OnClickEquip;
            m_RecycleEquips[i]._btnCancel = (UIButton)m_uiPanel.GetObject("btn_cancel" + i, UIObject.UIObjectType.Button);
            m_RecycleEquips[i]._btnCancel.SetVisible(false);
            m_RecycleEquips[i]._btnCancel.m_pCallBack = () => { OnClickCancel(index); };
            m_RecycleEquips[i]._imageHeadBG = (UIImage)m_uiPanel.GetObject("icon_itemBg" + i, UIObject.UIObjectType.Image);
            m_RecycleEquips[i]._imageHeadBG.SetVisible(false);
        }
        m_bInitRed = true;
        // If the general recycle panel is not open, it is created and shown on the equipment
        // recycle type.
        if (UIRecycle.Instance(false) == null)
        {
            UIRecycle.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_EQUIP, true);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickOK()
    {
        List<string> listUUID = new List<string>();
        foreach (EquipItem member in m_RecycleEquips)
        {
            if (member._StrUUID != "")
            {
                listUUID.Add(member._StrUUID);
            }
        }
        // With no filled slot, only a tip is shown and nothing is sent.
        if(listUUID.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_NOT_SELECT_EQUIP"), 2f, false);
            return;
        }
        // The button stays in state 2 until MakeSureRecycle sets it back to 0.
        m_btnOk.SetState(2);
        CS_Recycle cs = new CS_Recycle();
        cs.recycletype = 2;
        cs.guidlist = listUUID;
        Network.Send(cs);
    }

    void OnClickAutoAdd()
    {
        List<RoleItem.EquipItem> properEquipList = new List<RoleItem.EquipItem>();
        List<RoleItem.EquipItem> lowProperList = new List<RoleItem.EquipItem>();
        // Eligible equipment is not on a formation, is not already in a slot and has the Equip
        // type. OnClickEquip uses the same filter to count candidates.
        foreach (RoleItem.EquipItem member in RoleItem.m_ListEquipItem)
        {
            RoleItem.EquipItem item = member;
            if (FormationManager.IfEquipOnFormation(item.m_uuid))
                continue;
            if (CheckOnSelect(item.m_uuid))
                continue;
            if (item.m_Config.m_Type != Item.ItemType.Equip)
                continue;

            properEquipList.Add(item);
        }

        if (properEquipList.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_EQUIP"), 2f, false);
            return;
        }
        foreach (RoleItem.EquipItem member in properEquipList)
        {
            RoleItem.EquipItem item = member;
            // Only quality below 5 is auto-added; if none qualify a different tip is shown.
            if (item.m_Config.m_uQuality < 5)
                lowProperList.Add(item);
        }
        if (lowProperList.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_LOW_EQUIP"), 2f, false);
            return;
        }
        // Ascending order by quality, then level, then config ID, so the weakest items come first.
        // For example, (quality 3, level 10), (2, 40) and (3, 5) sort as (2, 40), (3, 5), (3, 10).
        lowProperList.Sort((RoleItem.EquipItem a, RoleItem.EquipItem b) =>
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
        });

        // idx walks the sorted list and fills only empty slots, leaving chosen ones in place. With
        // slots 0 and 2 filled and five candidates, slots 1, 3 and 4 get the first three.
        int idx = 0;
        for (int i = 0; i < 5; ++i)
        {
            if (m_RecycleEquips[i]._StrUUID == "")
            {
                if (lowProperList.Count > idx)
                {
                    RoleItem.EquipItem pItem = lowProperList[idx];
                    m_RecycleEquips[i]._iconHead.Load(pItem.m_Config.m_strIcon, pItem.m_Config.m_uQuality, pItem.m_Config.m_Type);
                    m_RecycleEquips[i]._txtName.SetText(GameCommon.GetQualityColor(pItem.m_Config.m_strName, pItem.m_Config.m_uQuality));
                    m_RecycleEquips[i]._btnCancel.SetVisible(true);
                    m_RecycleEquips[i]._StrUUID = pItem.m_uuid;
                    m_RecycleEquips[i]._imageHeadBG.SetVisible(true);
                    idx++;
                }
                else
                {
                    m_RecycleEquips[i]._iconHead.Load("new_hs_tianjia");
                    m_RecycleEquips[i]._txtName.SetText("");
                    m_RecycleEquips[i]._btnCancel.SetVisible(false);
                    m_RecycleEquips[i]._StrUUID = "";
                    m_RecycleEquips[i]._imageHeadBG.SetVisible(false);
                }
            }
        }
    }

    void OnClickEquip()
    {
        // Only counts candidates; if there are none, a tip is shown and the panel stays open.
        int nListCount = 0;
        foreach (RoleItem.EquipItem member in RoleItem.m_ListEquipItem)
        {
            RoleItem.EquipItem item = member;
            if (FormationManager.IfEquipOnFormation(item.m_uuid))
                continue;
            if (CheckOnSelect(item.m_uuid))
                continue;
            if (item.m_Config.m_Type != Item.ItemType.Equip)
                continue;
            nListCount++;
        }
        if (nListCount == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_EQUIP"), 2f, false);
            return;
        }
        List<string> listUUID = new List<string>();
        foreach (EquipItem member in m_RecycleEquips)
        {
            if (member._StrUUID != "")
            {
                listUUID.Add(member._StrUUID);
            }
        }

        // The selector receives the UUIDs already chosen, and this panel is closed after it opens.
        UIEquipSelect.Instance(true).ShowEquipList(UIEquipSelect.UIType.E_FOR_RECYCLE, listUUID);
        UIRecycleEquip.Close(false);
    }

    void OnClickCancel(int nIndex)
    {
        // Resets the slot to the same empty state that the other reset paths use.
        if (nIndex < m_RecycleEquips.Length)
        {
            m_RecycleEquips[nIndex]._iconHead.Load("new_hs_tianjia");
            m_RecycleEquips[nIndex]._txtName.SetText("");
            m_RecycleEquips[nIndex]._btnCancel.SetVisible(false);
            m_RecycleEquips[nIndex]._StrUUID = "";
            m_RecycleEquips[nIndex]._imageHeadBG.SetVisible(false);
        }
    }

    internal void ShowRecycleEquip(List<string> listUUID = null)
    {
        for (int i = 0; i < 5; ++i)
        {
            // Entries are matched to slots by position; a null list empties all five slots.
            if (listUUID != null && listUUID.Count > i)
            {
                RoleItem.EquipItem pItem = RoleItem.GetPlayerEquip(listUUID[i]);
                // If no equipment matches the UUID, this slot keeps whatever it showed before.
                if(pItem != null)
                {
                    m_RecycleEquips[i]._iconHead.LoadItem(pItem.m_Config, true);
                    m_RecycleEquips[i]._txtName.SetText(GameCommon.GetQualityColor(pItem.m_Config.m_strName, pItem.m_Config.m_uQuality));
                    m_RecycleEquips[i]._btnCancel.SetVisible(true);
                    m_RecycleEquips[i]._StrUUID = pItem.m_uuid;
                    m_RecycleEquips[i]._imageHeadBG.SetVisible(true);
                }
            }
            else
            {
                m_RecycleEquips[i]._iconHead.Load("new_hs_tianjia");
                m_RecycleEquips[i]._txtName.SetText("");
                m_RecycleEquips[i]._btnCancel.SetVisible(false);
                m_RecycleEquips[i]._StrUUID = "";
                m_RecycleEquips[i]._imageHeadBG.SetVisible(false);
            }
        }
    }

    bool CheckOnSelect(string uuid)
    {
        for (int i = 0; i < 5; ++i)
        {
            // Linear scan over the five slots; OnClickAutoAdd and OnClickEquip use it to skip
            // items already selected.
            if (m_RecycleEquips[i]._StrUUID == uuid)
            {
                return true;
            }
        }
        return false;
    }

    internal void MakeSureRecycle()
    {
		// Sets the OK button from state 2 back to 0, skipping the call if the button was never
		// looked up.
		if(m_btnOk != null)m_btnOk.SetState(0);
    }
}
