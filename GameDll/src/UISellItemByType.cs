/*
 * Lets the player sell equipment or partners in bulk by quality. showSellUiByType stores the item
 * type and adds one list row of quality icons, each tagged with a quality number; clicking an icon
 * runs SelectType, which toggles that icon's highlight image and keeps m_selectType in step with
 * it. On confirm, OnSureClick collects every entry of the matching role list that is not in use
 * and whose quality is selected, sends their uuids in a CS_SoldItems packet and closes. The close
 * and cancel buttons only close the window.
 */
using System.Collections.Generic;
using UnityEngine;

class UISellItemByType : IGameUI<UISellItemByType>
{
    //装备和 碎片item
    private UIPanel m_uiPanel = null;
    //关闭按钮
    private UIButton m_closeUi = null;
    //出售的类型
    private UIList m_list = null;
    //确认/取消按钮
    private UIButton m_sure = null;
    private UIButton m_cancel = null;
    /// <summary>
    /// Selected quality values, kept free of duplicates by SelectType and read by OnSureClick.
    /// </summary>
    private List<int> m_selectType = new List<int>(); 

    /// <summary>
    /// Decides in OnSureClick which list is scanned and which soldtype is sent.
    /// </summary>
    private Item.ItemType m_itemType = Item.ItemType.Equip;    //当前出售的item类型

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisellitembytype.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uisellitembytype.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_list = (UIList)m_uiPanel.GetObject("list", UIObject.UIObjectType.List);
        m_sure = (UIButton)m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button);
        m_cancel = (UIButton)m_uiPanel.GetObject("cancel", UIObject.UIObjectType.Button);

         m_closeUi.m_pCallBack = OnClickClose;
         m_sure.m_pCallBack = OnSureClick;
         m_cancel.m_pCallBack = OnClickClose;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() {}

    private void OnClickClose()
    {
        IGameUI<UISellItemByType>.Close(false);
    }

    //显示品质
    internal void showSellUiByType(Item.ItemType type)
    {
        m_itemType = type;

        // Equipment uses row template 0 with two icons; partners use template 1 with three; any
        // other type closes the window.
        if (type == Item.ItemType.Equip ) 
        {
            //装备
            UIList.Element element = m_list.AddLine(0, false, true, -1);
            if (element != null)
            {
                for (int i = 0;  i < 2; i++)
                {
                    UIImage select = (UIImage)element.m_Collection.GetObject("image_select" + i.ToString(), UIObject.UIObjectType.Image);
                    if (select == null)
				        continue;

                    select.SetVisible(false);
                    // The highlight image's user data holds its on/off state; SelectType casts it
                    // to bool, so it must be set before any click.
                    select.m_UserData = false;
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("type_" + i.ToString(), UIObject.UIObjectType.Icon);
                    if (icon == null)
                    {
                        continue;
                    }

                    // Icons 0 and 1 carry quality values 2 and 3.
                    icon.m_UserData = i + 2;
                    // select is declared inside the loop body, so each closure keeps its own
                    // image.
                    icon.m_pCallBack = () =>
                    {
                        SelectType(select);
                    };
                }
            }


        }
        else if (type == Item.ItemType.Partner)
        {
            //武将
            UIList.Element element = m_list.AddLine(1, false, true, -1);
            if (element != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    UIImage select = (UIImage)element.m_Collection.GetObject("image_select" + i.ToString(), UIObject.UIObjectType.Image);
                    if (select == null)
                        continue;

                    select.SetVisible(false);
                    select.m_UserData = false;
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("type_" + i.ToString(), UIObject.UIObjectType.Icon);
                    if (icon == null)
                    {
                        continue;
                    }

                    // Partner icons 0 to 2 carry quality values 1 to 3.
                    icon.m_UserData = i + 1;
                    icon.m_pCallBack = () =>
                    {
                        SelectType(select);
                    };
                }
            }
        }
        else
        {
            IGameUI<UISellItemByType>.Close(false);
        }
        m_list.AdjustSize();
    }

    //点击Icon时
    private void SelectType(UIImage select)
    {
        if (select == null)
        {
            return;
        }

        // The toggle state lives on the image, while the quality value is taken from the user data
        // of UIManager.m_pSender and cast to int, matching the ints stored on the icons.
        bool selected = (bool)select.m_UserData;
        if (selected)
        {
            select.m_UserData = false;
            select.SetVisible(false);
            int value = (int)UIManager.m_pSender.m_UserData;
            // Only the first match is removed, which is enough because the add branch never stores
            // a value twice.
            for (int i = 0; i < m_selectType.Count; i++ ) 
            {
                if (m_selectType[i] == value)
                { 
                    m_selectType.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            select.m_UserData = true;
            select.SetVisible(true);
            int value = (int)UIManager.m_pSender.m_UserData;
            bool isExit = false;
            // Adding is skipped if the value is already present.
            for (int i = 0; i < m_selectType.Count; i++)
            {
                if (m_selectType[i] == value)
                {
                    isExit = true;
                    break;
                }
            }
            if (!isExit)
            {
                m_selectType.Add(value);
            }
        }
    }
    
    //出售
    private void OnSureClick()
    {
        // With nothing selected a tip is shown and no packet is built.
        if (m_selectType.Count < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("BAG_SELL_EQUIP_QUALITY"), 2.0f);
            return;
        }
        
        if (m_itemType == Item.ItemType.Equip)
        {
            List<RoleItem.EquipItem> select_items = new List<RoleItem.EquipItem>();
            int equip_item_count = RoleItem.m_ListEquipItem.Count;
            for (int i = 0; i < equip_item_count; i++)
            {
                // Equipment used in a formation is skipped whatever its quality.
                if (!FormationManager.IfEquipOnFormation(RoleItem.m_ListEquipItem[i].m_uuid))
                {
                    for (int j = 0; j < m_selectType.Count; j++)
                    {
                        // An item is taken if its configured quality equals any selected value;
                        // break keeps it from being added twice, e.g. selection {2, 3} and quality
                        // 3 adds it once.
                        if (m_selectType[j] == RoleItem.m_ListEquipItem[i].m_Config.m_uQuality)
                        {
                            select_items.Add(RoleItem.m_ListEquipItem[i]);
                            break;
                        }
                    }
                }
            }

            // If no unused item matches, a tip is shown and the window stays open.
            if (select_items.Count < 1)
            {
                TipsManage.ShowTips(StringManager.GetString("BAG_SELL_NO_EQUIP_TYPE"), 2.0f);
                return;
            }

            CS_SoldItems packet = new CS_SoldItems();
            // soldtype 2 marks equipment; the partner branch sends 1.
            packet.soldtype = 2;
            equip_item_count = select_items.Count;
            for (int i = 0; i < equip_item_count; i++)
            {
                RoleItem.EquipItem equipItem = select_items[i];
                if (equipItem != null)
                {
                    packet.soldlist.Add(equipItem.m_uuid);
                }
            }

            // Null entries are skipped above, so the packet is sent only if at least one uuid went
            // in.
            if (packet.soldlist.Count > 0)
            {
                Network.Send(packet);
            }

            // The window closes right after sending, without waiting for a reply.
            IGameUI<UISellItemByType>.Close(false);
        }
        else if (m_itemType == Item.ItemType.Partner)
        {
            List<RolePartner.PartnerItem> select_items = new List<RolePartner.PartnerItem>();
            foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
            {
                // Partners in use are skipped, like equipment on a formation.
                if (!FormationManager.IfPartnerOnUse(item.uuid))
                {
                    for (int j = 0; j < m_selectType.Count; j++)
                    {
                        if (m_selectType[j] == item.m_Config.m_uQuality)
                        {
                            select_items.Add(item);
                            break;
                        }
                    }
                }
            }

            if (select_items.Count < 1)
            {
                TipsManage.ShowTips(StringManager.GetString("BAG_SELL_NO_PARTINER_TYPE"), 2.0f);
                return;
            }

            CS_SoldItems packet = new CS_SoldItems();
            packet.soldtype = 1;
            int partnerCount = select_items.Count;
            for (int i = 0; i < partnerCount; i++)
            {
                RolePartner.PartnerItem partner = select_items[i];
                if (partner != null)
                {
                    packet.soldlist.Add(partner.uuid);
                }
            }

            if (packet.soldlist.Count > 0)
            {
                Network.Send(packet);
            }

            // Closes the same way as the equipment branch.
            IGameUI<UISellItemByType>.Close(false);
        }
    }
}
