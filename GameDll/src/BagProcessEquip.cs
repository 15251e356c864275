/*
 * Builds and refreshes the equipment page of the bag UI, and handles selling from it.
 * OnCreateIconList rebuilds the grid from RoleItem's equipment list and stores a
 * row/column/next-item record per uuid in m_ListElement. OnRefreshList reacts to inventory packets
 * by rebuilding the grid and, when a removed item was alone on the last row, shrinking
 * ui.m_equipSlider by that row's size, using the record saved by the previous build. The sell
 * handlers read the item stored as button user data, and SellAll uses whatever list the last build
 * produced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

internal class BagProcessEquip : IBagProcess
{
    internal override void OnRefreshList(ISerializePacket msg1, bool delete = false)
    {
        // Instance(false) does not create the bag UI, so packets arriving while it is closed are
        // ignored.
        var ui = IGameUI<BagMain>.Instance(false);
        if (ui == null)
        {
            return;
        }

        if (delete == true)
        {
            SC_InvertoryItemDel msg = (SC_InvertoryItemDel)msg1;
            if (msg != null)
            {
                // A null result means the item is already gone from RoleItem; only then is its old
                // grid position looked up.
                RoleItem.EquipItem item = RoleItem.GetPlayerEquip(msg.itemuuid);
                if (item == null)
                {
                    ListElementData data = (ListElementData)m_ListElement[msg.itemuuid];
                    if (data != null)
                    {
                        // Values are copied out before OnCreateIconList, because that call clears
                        // m_ListElement and rebuilds every record.
                        int x = data.m_x;
                        int y = data.m_y;
                        RoleItem.EquipItem nextItem = data.m_nextItem;
                        float size = data.m_element.m_fSize;
                        if (nextItem != null)
                        {
                            OnCreateIconList();
                        }
                        else
                        {
                            OnCreateIconList();
							// m_y holds the column, so y < 1 means the deleted item sat in column
							// 0 as the last item, i.e. alone on the final row; that row vanishes
							// and the slider shrinks by its size.
							if(y < 1)
							{
								ui.m_equipSlider -= size;
							}
                        }
                    }
                }
            }
        }
        else
        {
            SC_InventoryEquipmentList msg = (SC_InventoryEquipmentList)msg1;
            // Operate strings not matched below leave the grid untouched.
            if (msg.operate == "updateone")
            {
                InventoryEquipment itemNet = msg.items[0];
                RoleItem.EquipItem item = RoleItem.GetPlayerEquip(itemNet.uuid);
                if (item != null)
                {
                    OnCreateIconList();
                }
            }
            else if (msg.operate == "updateall")
            {
				ui.m_equipSlider = 0;
                OnCreateIconList();
            }
            else if (msg.operate == "remove")
            {
                // Removing several items resets the slider to the top; removing exactly one
                // repeats the single-delete handling above.
                int count = msg.items.Count;
				if(count > 1)
				{
					ui.m_equipSlider = 0;
                	OnCreateIconList();
				}
				else if(count > 0)
				{
					InventoryEquipment itemNet = msg.items[0];
					RoleItem.EquipItem item = RoleItem.GetPlayerEquip(itemNet.uuid);
					if (item == null)
					{
						ListElementData data = (ListElementData)m_ListElement[itemNet.uuid];
						if (data != null)
						{
							int x = data.m_x;
							int y = data.m_y;
							RoleItem.EquipItem nextItem = data.m_nextItem;
							float size = data.m_element.m_fSize;
							if (nextItem != null)
							{
								OnCreateIconList();
							}
							else
							{
								OnCreateIconList();
								if(y < 1)
								{
									ui.m_equipSlider -= size;
								}
							}
						}
					}
				}
            }
            else if (msg.operate == "qianghua" || msg.operate == "jinglian")
            {
                OnCreateIconList();
            }
        }
    }

    /// <summary>
    /// Position record for one displayed item, keyed by uuid in m_ListElement; m_x is the 1-based
    /// row and m_y the 0-based column (see OnCreateIconList).
    /// </summary>
    internal class ListElementData
    {
        internal int m_x = 0;
        internal int m_y = 0;
        internal RoleItem.EquipItem m_item = null;
        internal UIList.Element m_element = null;
        /// <summary>
        /// Item shown right after this one, or null for the last item, which tells OnRefreshList
        /// whether a deletion emptied the final row.
        /// </summary>
        internal RoleItem.EquipItem m_nextItem = null;
    };
    internal List<RoleItem.EquipItem> m_ListEquipItem = new List<RoleItem.EquipItem>();
    /// <summary>
    /// Base sell price indexed by m_Config.m_uQuality (0 to 7), added to the item's m_uRecyclebind;
    /// quality 3 with m_uRecyclebind 200 sells for 3200.
    /// </summary>
    internal uint[] m_ESellPrice = new uint[] { 0, 0, 3000, 3000, 3000, 3000, 3000, 3000 };
    Hashtable m_ListElement = new Hashtable();

    internal override void OnCreateIconList()
    {
		m_bSellable = true;
        m_ListEquipItem.Clear();
        m_ListElement.Clear();
        var ui = IGameUI<BagMain>.Instance(false);
        ui.m_List.Clear();
        List<RoleItem.EquipItem> upList = new List<RoleItem.EquipItem>();
        List<RoleItem.EquipItem> downList = new List<RoleItem.EquipItem>();
        int nPartnerEquipCount = RoleItem.m_ListEquipItem.Count;
        for (int i = 0; i < nPartnerEquipCount; ++i)
        {
            // An item goes to the upper group only if it is an Equip-type item and its uuid is on
            // a formation; everything else is in downList.
            if(RoleItem.m_ListEquipItem[i].m_Config.m_Type == Item.ItemType.Equip
				&& FormationManager.IfEquipOnFormation(RoleItem.m_ListEquipItem[i].m_uuid))	
            {
                upList.Add(RoleItem.m_ListEquipItem[i]);
            }
            else
            {
                downList.Add(RoleItem.m_ListEquipItem[i]);
            }
        }
        // In sell mode the upper group is left out entirely, so formation-equipped items cannot be
        // sold from this view; the remaining items are shown in reverse sort order.
        if (!ui.m_bSelling)
        {
            upList.Sort(GameCommon.SortFunction);
            m_ListEquipItem.AddRange(upList);
            downList.Sort(GameCommon.SortFunction);
            m_ListEquipItem.AddRange(downList);
        }
        else
        {
            downList.Sort(GameCommon.SortFunction);
            downList.Reverse();
            m_ListEquipItem.AddRange(downList);
        }
		m_nColCount = 4;
        m_nItemCount = m_ListEquipItem.Count;
		int y = 0;
		UIList.Element e = null; 
        for (int i = 0; i < m_nItemCount; ++i)
        {
			// Four per row: index 5 gives column 1, and since y was incremented at indices 0 and
			// 4, row 2.
			int x = i % m_nColCount;
			if(x == 0)
			{
				// Line template 1 is used in sell mode and template 2 otherwise, so every cell set
				// below must exist in the chosen template.
				e = ui.m_List.AddLine(ui.m_bSelling==true ? 1 : 2);
				++y;
			}
			
            RoleItem.EquipItem data = m_ListEquipItem[i];
            ListElementData d = new ListElementData();
            d.m_x = y;
            d.m_y = x;
            d.m_item = data;
            d.m_element = e;
            if (i + 1 >= m_nItemCount)
            {
                d.m_nextItem = null;
            }
            else
            {
                d.m_nextItem = m_ListEquipItem[i + 1];
            }
            // Hashtable.Add throws on a duplicate key, so each uuid in RoleItem's list must be
            // unique.
            m_ListElement.Add(data.m_uuid, d);
            
            SetTitle(e, x, data.m_Config, data.m_Config.m_strName);
            SetIconBG(e, x, data.m_Config);
            SetIcon(e, x, data.m_Config, OnClickIcon, data);
            SetLevel(e, x, data.m_Config, data.m_uLevel);
            SetShuXingImage(e, x);
            if (ui.m_bSelling)
            {
                uint nSellPrice = data.m_uRecyclebind + m_ESellPrice[data.m_Config.m_uQuality];
                SetSellPrice(e, x, data.m_Config, nSellPrice);
                // The item is attached as user data so OnClickSell can read it back through
                // UIManager.m_pSender.
                e.m_Collection.SetCallBack("btnsell" + x, OnClickSell, UIObject.UIObjectType.Button, data);
            }
            else
            {
                SetUsing(e, x, data.m_Config, data.m_uuid);
                // Level is passed as m_uLevel - 1, alongside the JL attributes at m_uJLlevel.
                string attr = Item.GetAttributeDesc(data.m_Config.m_AttrBase, data.m_Config.m_AttrQH, data.m_uLevel - 1, data.m_Config.m_AttrJL, data.m_uJLlevel);
				System.String[] attrs = attr.Split('\n');
				// With at most one attribute line and feature 18 open, each JL attribute missing
				// from the text is appended with a zero value. For example, an "X+5%" line whose
				// name "X" appears in no existing line adds "\nX+0%"; a value without '%' adds
				// "+0".
				if(attrs.Length <= 1)
				{
                    if (OpenLimit.GetOpen(18))
                    {
						System.String attr2 = Item.GetAttributeDesc(null,null,0,data.m_Config.m_AttrJL,1);
						string[] sarr = attr2.Split('\n');
						for(int pq=0;pq<sarr.Length;pq++)
						{
							string oneAttr = sarr[pq];
							string[] oArr = oneAttr.Split('+');
							if(oArr.Length<1)
							{
								continue;
							}
							bool isHasAttr = false;
							for(int i11=0;i11<attrs.Length;i11++)
							{
								if(attrs[i11].Contains(oArr[0]))
								{
									isHasAttr = true;
									break;
								}
							}
							if(!isHasAttr)
							{
								string tempNum = oArr[1].Contains("%") ? "+0%" : "+0";
								attr = attr + "\n" + oArr[0] + tempNum;
							}
						}
                    }
				}
                SetAttr(e, x, data.m_Config, attr);

                ShowJinglianAndJiban(e, x, data);
            }
            
            SetSuiPianImage(e, x, false);
			SetBackSelectTips(e,x,data.m_uuid);
        }
    }

    /// <summary>
    /// Fills the extra attribute slot with the JL level text, or clears it when the level is zero
    /// and feature 18 is closed.
    /// </summary>
    void ShowJinglianAndJiban(UIList.Element e, int index, RoleItem.EquipItem cfg)
    {
        string str;
        if (cfg.m_uJLlevel > 0)
        {
            str = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
            SetAttrExt(e, index, str);
        }
        else
        {
            if (OpenLimit.GetOpen(18))
            {
                str = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), cfg.m_uJLlevel);
                // The zero-level text gets the "#cffff00" prefix, which the non-zero case lacks.
                str = '#' + "cffff00" + str;
                SetAttrExt(e, index, str);
            }
            else
            {
                SetAttrExt(e, index, "");                
            }
        }
    }

    /// <summary>
    /// Scans formation positions 0 to 4 and counts the equip-type JiBan entries of each position's
    /// partner whose id list contains defindID. It returns the count of the first position that
    /// yields a non-zero count. A "none" entry returns 0 immediately, discarding that position's
    /// count so far.
    /// </summary>
    int GetEquipJiBanNum(uint defindID)
    {
        int nNum = 0;
        for (int i = 0; i < 5; ++i)
        {
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(i);
            if (data == null)
                continue;
            RolePartner.PartnerItem partnerItem = RolePartner.GetPlayerPartner(data.GetPosData(FormationManager.FormationPosType.partner));
            string[] jibanid = partnerItem.m_Config.m_strJiBan.Split('-');
            for (int j = 0; j < jibanid.Length; ++j)
            {
                if (jibanid[j] == "none")
                    return 0;
                uint jibaneffectid = Convert.ToUInt32(jibanid[j]);
                JiBan.JiBanItem jibanCfg = JiBan.GetPartnerJiBan(jibaneffectid);
                if (jibanCfg.m_strType == "equip")
                {
                    if (jibanCfg.m_strIdList.Contains(defindID.ToString()))
                        ++nNum;
                }
            }
            if (nNum != 0)
                break;
        }
        return nNum;
    }

    void OnClickIcon()
    {
        var ui = IGameUI<ItemEquipDetail>.Instance(true);
        ui.SetEquip((RoleItem.EquipItem)UIManager.m_pSender.m_UserData);
    }

    void OnClickSell()
    {
        RoleItem.EquipItem item = (RoleItem.EquipItem)UIManager.m_pSender.m_UserData;
        // Quality above 4 asks for confirmation first; only the first button (YES) sends the sale
        // request.
        if(item.m_Config.m_uQuality > 4)
        {
            string c = StringManager.GetString("GAOJIPINZHISHOUCHUXUNWEN");
            string[] btn = new string[] { StringManager.GetString("YES"), StringManager.GetString("NO") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(c, btn,
            delegate (int buttonIndex)
            {
                if (buttonIndex == 0)
                {
                    CS_SoldItems msg1 = new CS_SoldItems();
                    msg1.soldtype = 2;
                    msg1.soldlist.Add(item.m_uuid);
                    Network.Send(msg1);
                }
            }, "", false, false, true);
        }
        else
        {
            CS_SoldItems msg1 = new CS_SoldItems();
            msg1.soldtype = 2;
            msg1.soldlist.Add(item.m_uuid);
            Network.Send(msg1);
        }
    }

    /// <summary>
    /// Sells every item in the last built list with quality 3 or lower, level 1 and JL level 0, in
    /// one request; when nothing qualifies it shows a tip and sends nothing.
    /// </summary>
    internal override void SellAll()
    {
        CS_SoldItems msg1 = new CS_SoldItems();
        msg1.soldtype = 2;
        int cout = m_ListEquipItem.Count;
        for (int i = 0; i < cout; ++i)
        {
            RoleItem.EquipItem item = m_ListEquipItem[i];
            if (item.m_Config.m_uQuality <= 3 && item.m_uLevel == 1 && item.m_uJLlevel == 0)
                msg1.soldlist.Add(item.m_uuid);
        }
        if (msg1.soldlist.Count == 0)
            TipsManage.ShowTips(StringManager.GetString("NOTFINDCHUSHOU"), 2, false);
        else
            Network.Send(msg1);
    }
}
