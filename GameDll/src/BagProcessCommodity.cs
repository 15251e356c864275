/*
 * Builds and drives the commodity page of the bag UI. The list is rebuilt from
 * RoleItem.m_ListCommodityItem, keeping only Commodity-type entries with a nonzero count. They are
 * sorted by bag sort key and then id, and laid out four per row in BagMain's list. Each shown
 * item's row, column, row element and successor is recorded in m_ListElement, keyed by item id.
 * OnRefreshList answers server inventory messages with a full rebuild, a rebuild that puts one
 * item last, or in-place count updates that use m_ListElement. A use-button click reads the item
 * from the UI sender and dispatches on the second '-' field of its linkType: it sends a use
 * request, opens another panel or shows a tip. m_avoidItemUse carries an item from that click to
 * the CallBackUse confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class BagProcessCommodity : IBagProcess
{
    /// <summary>
    /// Does nothing unless the BagMain UI exists. The operate string selects one of three refresh
    /// strategies. Any other value is ignored.
    /// </summary>
    internal override void OnRefreshList(ISerializePacket msg1, bool delete = false)
    {
        BagMain bag = IGameUI<BagMain>.Instance();
        if (bag == null)
            return;

        SC_InventoryList msg = (SC_InventoryList)msg1;

        // Only the first entry of msg.items is examined. Nothing happens when the player has no
        // local record for its defineid.
        if (msg.operate == "updateone")
        {
            // add, upgrade
            InventoryItem item = msg.items[0];
            RoleItem.CommodityItem mycom = RoleItem.GetPlayerCommodity(item.defineid);
            if (mycom != null)
            {
                // If the local count equals the count in the message, the rebuild moves that item
                // to the end of the list. Otherwise the rebuild is passed id 0. If the local entry
                // is not a displayable commodity (wrong type or zero count), a full rebuild is
                // done instead.
                if (mycom.m_Config.m_Type == Item.ItemType.Commodity && mycom.m_uCount != 0)
                {
                    if (mycom.m_uCount == item.count)
                    {
                        OnCreateUpdateoneList(item.defineid);
                    }
                    else
                    {
                        OnCreateUpdateoneList(0);
                    }
                }
                else
                {
                    OnCreateIconList();
                }
            }
        }
        else if (msg.operate == "updateall")
        {
            // Resets the scroll position to the top before the full rebuild.
            bag.m_CommoditySlider = 0f;
            OnCreateIconList();
        }
        else if (msg.operate == "useitem")
        {
            // Each listed item is handled on its own. Items still held only get their count text
            // updated. Items with no local record force a rebuild.
            int count = msg.items.Count;
            for (int i = 0; i < count; ++i)
            {
                InventoryItem item = msg.items[i];
                RoleItem.CommodityItem mycom = RoleItem.GetPlayerCommodity(item.defineid);
                if (mycom != null)
                {
                    // Hashtable's indexer returns null for a missing key, so items not currently
                    // laid out are skipped here rather than throwing.
                    ListElementData ele = (ListElementData)m_ListElement[(int)mycom.m_Config.m_uID];
                    if (ele != null)
                    {
                        // Rewrites only the count in that item's slot (row element plus column),
                        // so the layout and scroll position are kept.
                        SetCount(ele.m_element, ele.m_y, mycom.m_Config, mycom.m_uCount);
                    }
                }
                else
                {
                    // No local record remains for this id, so its slot must be removed by
                    // rebuilding the list. The slot's column, size and successor are read first
                    // from the old entry.
                    ListElementData ele = (ListElementData)m_ListElement[(int)item.defineid];
                    if (ele != null)
                    {
                        int xElement = ele.m_x;
                        int yElement = ele.m_y;
                        RoleItem.CommodityItem nextItem = ele.m_nextItem;
                        float eleSize = ele.m_element.m_fSize;
                        // Both branches rebuild. The scroll is adjusted only when the removed item
                        // was last in the list and sat in column 0, so its row vanishes. Example:
                        // nine items fill rows of 4, 4 and 1. Removing the ninth (column 0) leaves
                        // two rows, so the slider drops by that element's size.
                        if (nextItem != null)
                        {
                            OnCreateIconList();
                        }
                        else
                        {
                            OnCreateIconList();
                            if(yElement < 1)
                                bag.m_CommoditySlider -= eleSize;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-slot record stored in m_ListElement. m_x is the 1-based row number, because x is
    /// incremented before the first row is used. m_y is the 0-based column, 0–3. m_element is the
    /// row element shared by up to four items. m_nextItem is the next item in display order, or
    /// null for the last one.
    /// </summary>
    internal class ListElementData
    {
        internal int m_x;
        internal int m_y;
        internal RoleItem.CommodityItem m_item;
        internal UIList.Element m_element;
        internal RoleItem.CommodityItem m_nextItem;
    }

    /// <summary>
    /// Same layout as OnCreateIconList, except the entry whose id equals addId is left out of the
    /// sort and appended last. Example: sorted ids A, B, C with addId = B are shown as A, C, B.
    /// </summary>
    internal void OnCreateUpdateoneList(uint addId)
    {
        m_bSellable = false;
        m_ListCommodity.Clear();
        m_ListElement.Clear();

        List<RoleItem.CommodityItem> listcom = new List<RoleItem.CommodityItem>();
        List<RoleItem.CommodityItem> listselect = new List<RoleItem.CommodityItem>();
        int count = RoleItem.m_ListCommodityItem.Count;
        for (int idx = 0; idx < count; ++idx)
        {
            RoleItem.CommodityItem com = RoleItem.m_ListCommodityItem[idx];
            if (com.m_Config.m_Type == Item.ItemType.Commodity
                && com.m_uCount != 0)
            {
                // Excluding addId here also keeps it from being added to m_ListElement twice.
                // Hashtable.Add would throw on the duplicate key.
                if (com.m_Config.m_uID != addId)
                {
                    m_ListCommodity.Add(com);
                }
            }
        }

        // The sort runs before the append, so the added item stays at the end whatever its sort
        // key.
        m_ListCommodity.Sort(SortFunction1);

        {
            // The appended entry comes straight from GetPlayerCommodity and does not pass the
            // Commodity-type and nonzero-count filter above.
            RoleItem.CommodityItem additem = RoleItem.GetPlayerCommodity(addId);
            if (additem != null)
            {
                m_ListCommodity.Add(additem);
            }
        }

        // Four columns per row. A new row element is created whenever the column wraps to 0.
        m_nColCount = 4;
        m_nItemCount = m_ListCommodity.Count;

        BagMain bag = IGameUI<BagMain>.Instance();
        // Removes all existing rows before repopulating, so stale slots never remain.
        bag.m_List.Clear();

        int x = 0;
        UIList.Element er = null;
        for (int i = 0; i < m_nItemCount; ++i)
        {
            RoleItem.CommodityItem item = m_ListCommodity[i];

            // y is the column within the row. Example: i = 5 gives y = 1, in the second row, so x
            // = 2.
            int y = i % m_nColCount;
            if (y == 0)
            {
                er = bag.m_List.AddLine();
                ++x;
            }

            ListElementData data = new ListElementData();
            data.m_x = x;
            data.m_y = y;
            data.m_item = item;
            data.m_element = er;

            // The successor link is read by OnRefreshList's useitem branch to tell whether a
            // removed item was the last one shown.
            if (i + 1 < m_nItemCount)
            {
                data.m_nextItem = m_ListCommodity[i+1];
            }
            else
            {
                data.m_nextItem = null;
            }
            // Hashtable.Add throws ArgumentException on a duplicate key, so each id may appear
            // only once in m_ListCommodity.
            m_ListElement.Add((int)item.m_Config.m_uID, data);

            // Each setter addresses one slot by the shared row element and column y.
            SetTitle(er, y, item.m_Config, item.m_Config.m_strName);
            SetIcon(er, y, item.m_Config, OnClickIcon, item);
            SetCount(er, y, item.m_Config, item.m_uCount);
            SetDesc(er, y, item.m_Config, item.m_Config.m_describebag);
            SetName(er, y, item.m_Config, "ITEMUSETYPE0");
            SetShuXingImage(er, y);
            SetSuiPianImage(er, y);
            SetBackSelectTips(er, y, item.m_Config.m_uID.ToString());
            // The column is copied for the delegate, and the button is looked up by "btnuse" plus
            // the column within this row. The item is attached as user data. OnClickUseItem reads
            // it back from UIManager.m_pSender instead of relying on idx.
            int idx = y;
            UIButton btn_use = (UIButton)er.m_Collection.SetCallBack("btnuse" + idx, new UIManager.UICallBackDelegate(delegate { OnClickUseItem(idx); }),  UIObject.UIObjectType.Button, item);

            if (item.m_Config.m_Type == Item.ItemType.Commodity)
            {
                ItemCommodity.Config comitem = ItemCommodity.GetCommodity(item.m_Config.m_uID);
                if (comitem != null)
                {
                    if (btn_use != null)
                    {
                        // A linkType with fewer than three '-' separated parts gives
                        // OnClickUseItem nothing to dispatch on, so the use button is hidden.
                        // Example: "1-2" has two parts and hides the button.
                        string[] temp = comitem.m_linkType.Split('-');
                        if (temp.Length < 3)
                        {
                            btn_use.SetVisible(false);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Full rebuild: collects every held commodity with a nonzero count, sorts it with
    /// SortFunction1 and lays it out four per row. It refills m_ListCommodity and m_ListElement
    /// from scratch.
    /// </summary>
    internal override void OnCreateIconList()
    {
        m_bSellable = false;
        m_ListCommodity.Clear();
        m_ListElement.Clear();

        // m_ListCommodity and m_ListElement were cleared above. This makes them match exactly what
        // this pass lays out.
        int count = RoleItem.m_ListCommodityItem.Count;
        for (int idx = 0; idx < count; ++idx)
        {
            RoleItem.CommodityItem com = RoleItem.m_ListCommodityItem[idx];
            if (com.m_Config.m_Type == Item.ItemType.Commodity
                && com.m_uCount != 0)
            {
                m_ListCommodity.Add(com);
            }
        }

        m_ListCommodity.Sort(SortFunction1);

        m_nColCount = 4;
        m_nItemCount = m_ListCommodity.Count;

        BagMain bag = IGameUI<BagMain>.Instance();
        bag.m_List.Clear();

        int x = 0;
        UIList.Element er = null;
        for (int i = 0; i < m_nItemCount; ++i)
        {
            RoleItem.CommodityItem item = m_ListCommodity[i];

            // Same row/column arithmetic as in OnCreateUpdateoneList. Item i goes in row i / 4 +
            // 1, column i % 4.
            int y = i % m_nColCount;
            if (y == 0)
            {
                er = bag.m_List.AddLine();
                ++x;
            }

            ListElementData data = new ListElementData();
            data.m_x = x;
            data.m_y = y;
            data.m_item = item;
            data.m_element = er;

            if (i + 1 < m_nItemCount)
            {
                data.m_nextItem = m_ListCommodity[i + 1];
            }
            else
            {
                data.m_nextItem = null;
            }
            // Keyed by config id. Later lookups in OnRefreshList cast the uint ids to int in the
            // same way.
            m_ListElement.Add((int)item.m_Config.m_uID, data);

            SetTitle(er, y, item.m_Config, item.m_Config.m_strName);
            SetIcon(er, y, item.m_Config, OnClickIcon, item);
            SetCount(er, y, item.m_Config, item.m_uCount);
            SetDesc(er, y, item.m_Config, item.m_Config.m_describebag);
            SetName(er, y, item.m_Config, "ITEMUSETYPE0");
            SetShuXingImage(er, y);
            SetSuiPianImage(er, y);
            SetBackSelectTips(er, y, item.m_Config.m_uID.ToString());
            int idx = y;
            // The button callback and user data follow the same scheme as in
            // OnCreateUpdateoneList.
            UIButton btn_use = (UIButton)er.m_Collection.SetCallBack("btnuse" + idx, new UIManager.UICallBackDelegate(delegate { OnClickUseItem(idx); }), UIObject.UIObjectType.Button, item);

            if (item.m_Config.m_Type == Item.ItemType.Commodity)
            {
                ItemCommodity.Config comitem = ItemCommodity.GetCommodity(item.m_Config.m_uID);
                if (comitem != null)
                {
                    if (btn_use != null)
                    {
                        // Same hiding rule as in OnCreateUpdateoneList: fewer than three linkType
                        // parts means no use action.
                        string[] temp = comitem.m_linkType.Split('-');
                        if (temp.Length < 3)
                        {
                            btn_use.SetVisible(false);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Display order of the current page. Index i maps to row i / 4 + 1, column i % 4.
    /// </summary>
    internal List<RoleItem.CommodityItem> m_ListCommodity = new List<RoleItem.CommodityItem>();

    /// <summary>
    /// Sorts ascending by m_sortBag, then ascending by m_uID when sort keys tie. Example: sort keys
    /// 2 and 1 return 1, putting a after b. Equal keys and equal ids return 0.
    /// </summary>
    private int SortFunction1(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
    {
        if (a.m_Config.m_sortBag.CompareTo(b.m_Config.m_sortBag) > 0)
            return 1;
        else if (a.m_Config.m_sortBag.CompareTo(b.m_Config.m_sortBag) < 0)
            return -1;

        if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) > 0)
            return 1;
        else if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) < 0)
            return -1;

        return 0;
    }

    /// <summary>
    /// Sorts ascending by m_uID alone, ignoring m_sortBag.
    /// </summary>
    private int SortFunction(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
    {
        if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) > 0)
            return 1;
        else if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) < 0)
            return -1;

        return 0;
    }

    /// <summary>
    /// Holds the item whose use awaits the confirmation box. CallBackUse consumes it and clears it.
    /// </summary>
    RoleItem.CommodityItem m_avoidItemUse = null;//驱魔符物品使用
    /// <summary>
    /// Id of the item most recently sent for use or offered in the choose-one view.
    /// </summary>
    uint m_useItemID = 0;
    /// <summary>
    /// Maps (int) item id to ListElementData for every slot in the current layout. It is cleared
    /// and refilled on every rebuild.
    /// </summary>
    Hashtable m_ListElement = new Hashtable();
    /// <summary>
    /// The item comes from the clicked control's user data, not from idx. tofind starts true, and
    /// if it is still true at the end the bag is closed because another screen was opened. Branches
    /// that only show a tip, or that stay in the bag, set it to false.
    /// </summary>
    private void OnClickUseItem(int idx)
    {
        bool tofind = true;
        RoleItem.CommodityItem comitem = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;
        if (comitem != null)
        {
            string ss = comitem.m_Config.m_linkType;
            string[] temp = ss.Split('-');
            // Only linkType values with at least three '-' parts are acted on. The bag still
            // closes afterwards for shorter values, because tofind stays true.
            if (temp.Length >= 3)
            {
                // Convert.ToInt32 throws FormatException if the second part is not numeric. A
                // value with no matching case does nothing, but the bag is still closed.
                switch (System.Convert.ToInt32(temp[1]))
                {
                    case 1:
                        if (comitem.m_Config.m_ComPos == "zhenfa") // 阵法经验丹
                        {
                            // Requires both the ZhenFa module state and the open check. Otherwise
                            // a tip is shown and the bag stays open.
                            if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
                            {
                                ZhenFaConfig.ZhenFaBase zhenFa = ZhenFaConfig.GetZhenFaByCondition(comitem.m_Config.m_uID);
                                // Selects the matching formation when one exists and ZhenFaManager
                                // has no enabled entry for it. In every other case the recycle
                                // panel is opened.
                                if (zhenFa != null && ZhenFaManager.GetEnableZhenFa(zhenFa.m_uDefineID) == null)
                                {
                                    IGameUI<UIBuZhen>.Instance(true).SelectZhenFa(zhenFa.m_uDefineID);
                                }
                                else
                                {
                                    IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_ZHENFA, true);
                                }
                            }
                            else
                            {
                                TipsManage.ShowTips(StringManager.GetString("KEFU_UNOPEN"));
                                tofind = false;
                            }
                        }
                        else
                        {
                            // The gift path keeps the bag open whatever the outcome. Use is gated
                            // by bCanUse, which each branch below sets.
                            tofind = false;
                            bool bCanUse = false;
                            GiftBagInfo giftBInfo = GiftBagManage.getGiftBagInfoByDefineid(comitem.m_Config.m_uID);
                            if (giftBInfo != null)
                            {
                                // The two capacity checks are exclusive. The partner capacity is
                                // checked only when the energy slot requirement is zero.
                                if (giftBInfo.m_needEnergeGeZi != 0)//需求法宝格子
                                {
                                    // When the check fails, a two-button box is shown and the
                                    // click ends here. CostEnergyCallBack handles the choice, and
                                    // the button order matches selStrs.
                                    if (GameCommon.checkBagFull(Item.ItemType.Fabao, giftBInfo.m_needEnergeGeZi))
                                    {
                                        string[] selStrs = { StringManager.GetString("GAIZAO_BAG"), StringManager.GetString("SELL") };
                                        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), selStrs, CostEnergyCallBack);
                                        return;
                                    }
                                }
                                else if (giftBInfo.m_needHuoBanGeZi != 0)//需求伙伴格子
                                {
                                    // When CheckpPartnerCapacity returns true the click ends with
                                    // no use request.
                                    if (RolePartner.CheckpPartnerCapacity())
                                    {
                                        return;
                                    }
                                }

                                // Builds the reward choices from the first four m_item strings, so
                                // m_item must hold at least four entries. Each entry is
                                // "type-id-num". Example: "2-1001-5" gives itemtype 2, id 1001,
                                // num 5. Empty or shorter entries are skipped.
                                if (giftBInfo.m_useType == 4)//礼包类型  （概率礼包）
                                {
                                    m_useItemID = comitem.m_Config.m_uID;
                                    List<UIGetRewards.RewardInfo> retList  =new List<UIGetRewards.RewardInfo>();
                                    for (int i = 0; i < 4; i++)
                                    {
                                        string str = giftBInfo.m_item[i];
                                        if (str.Length > 0)
                                        {
                                            string[] retTempStr = str.Split('-');
                                            if (retTempStr.Length >= 3)
                                            {
                                                UIGetRewards.RewardInfo retInfo = new UIGetRewards.RewardInfo();
                                                retInfo.id = System.Convert.ToUInt32(retTempStr[1]);
                                                retInfo.num = System.Convert.ToUInt32(retTempStr[2]);
                                                retInfo.itemtype = System.Convert.ToByte(retTempStr[0]);
                                                retList.Add(retInfo);
                                            }
                                        }
                                    }
                                    // The gift info travels with the choose view. The actual use
                                    // is left to that view, since bCanUse stays false here.
                                    List<object> didUseList = new List<object>();
                                    didUseList.Add(giftBInfo);
                                    IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(retList, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_BAG, didUseList);
                                }
                                else if (giftBInfo.m_useType == 3)//免战牌
                                {
                                    // Remaining time is the stored end value minus the server time
                                    // now, clamped at 0. Example: dnumber 1000 with server time
                                    // 400 gives 600. A zero end value or a missing record gives 0.
                                    int avoidBatleTime = 0;
                                    OneComData avoidBatle = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mz);
                                    if (avoidBatle != null)
                                    {
                                        uint avoidTime = avoidBatle.dnumber;
                                        if (avoidTime != 0)
                                        {
                                            avoidBatleTime = (int)avoidTime - (int)RoleInfo.getServerTimeNow();
                                        }
                                        if (avoidBatleTime < 0)
                                        {
                                            avoidBatleTime = 0;
                                        }
                                    }
                                    else
                                    {
                                        avoidBatleTime = 0;
                                    }
                                    // While time remains, the item is parked in m_avoidItemUse and
                                    // confirmation is asked for. Otherwise it can be used at once.
                                    if (avoidBatleTime > 0)
                                    {
                                        m_avoidItemUse = comitem;
                                        string showStr = string.Format(StringManager.GetString("BAG_AVOIDE_USE"), GameCommon.GetTimeStringByNum(avoidBatleTime, 0, true));
                                        string[] selStrs = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                                        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(showStr, selStrs, CallBackUse);
                                    }
                                    else
                                    {
                                        bCanUse = true;
                                    }
                                }
                                else if (giftBInfo.m_useType == 7 )
                                {
                                    if (giftBInfo.m_item[0].Length > 0)
                                    {
					    string retStr = giftBInfo.m_item[0];
					    string[] retTempStr = retStr.Split('-');
					    if(retTempStr.Length >= 3)
					    {
                                         int vipLv = System.Convert.ToInt32(retTempStr[1]);
                                         // The item is refused when the player's VIP level is
                                         // below the level in part 1 of the first entry. When that
                                         // entry is empty or short, bCanUse stays false and
                                         // nothing happens.
                                         if (RoleInfo.m_uVipLevel < vipLv)//等级不足
                                         {
                                            TipsManage.ShowTips(StringManager.GetString("CURR_VIP_LEVEL_ERROR_0"));
                                             bCanUse = false;
                                         }
                                         else
                                         {
                                            bCanUse = true; 
                                         }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other use type needs no extra check.
                                    bCanUse = true;
                                }
                            }
                            else
                            {
                                // Items without gift info go straight to the use step.
                                bCanUse = true;
                            }

                            if (bCanUse)
                            {
                                // A single item (count below 2), or one whose third linkType part
                                // equals the qilingstone skip type, is used at once with selectpos
                                // 0. Larger stacks open the UIBuyItem bag-use panel instead.
                                if (comitem.m_uCount < 2 ||
                                    (temp.Length >= 3 && System.Convert.ToInt32(temp[2]) == (int)CommonEnum.SKIPTOOURSIDE_TYPE.qilingstone))
                                {
                                    m_useItemID = comitem.m_Config.m_uID;
                                    CS_InventoryUseItem useitem = new CS_InventoryUseItem();
                                    useitem.defineid = comitem.m_Config.m_uID;
                                    useitem.selectpos = 0;
                                    Network.Send(useitem);
                                }
                                else
                                {
                                    IGameUI<UIBuyItem>.Instance(true).showBagUsePanelInfo(comitem, EItemBuyType.EItemBuyType_0);
                                }
                            }
                        }
                        break;
                    case 2:
                        // Cases 2 and 3 do the same thing: they leave the current screen and open
                        // the partner shop.
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                        IGameUI<UIShopPartner>.Instance(true);
                        break;
                    case 3:
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                        IGameUI<UIShopPartner>.Instance(true);
                        break;
                    case 4:
                        // The third linkType part selects an openID for the partner screens. A
                        // value matching none of them leaves openID at 0. Then nothing is opened,
                        // but tofind stays true and the bag closes.
                        if (temp.Length >= 3)
                        {
                            uint openID = 0;
                            int skipType = System.Convert.ToInt32(temp[2]);
                            if (skipType == (int)CommonEnum.SKIPTOOURSIDE_TYPE.partnerLevel)//伙伴等级提升界面
                            {
                                openID = 7;
                            }
                            else if (skipType == (int)CommonEnum.SKIPTOOURSIDE_TYPE.partnerquality)//伙伴品质提升界面
                            {
                                openID = 22;
                            }
                            else if (skipType == (int)CommonEnum.SKIPTOOURSIDE_TYPE.partnerskill)//伙伴技能界面
                            {
                                openID = 26;
                            }
                            else if (skipType == (int)CommonEnum.SKIPTOOURSIDE_TYPE.partnerequip)//伙伴装备界面
                            {
                                openID = 5;
                            }
                            else if (skipType == (int)CommonEnum.SKIPTOOURSIDE_TYPE.partner_jiebanwu)
                            {
                                openID = 3;
                            }

                            if (openID != 0)
                            {
                                // As used here, a true result allows the navigation. False keeps
                                // the bag open.
                                if (OpenLimit.TipsLevelOrVipInsufficient(openID))
                                {
                                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                                    IGameUI<UIPartnerList>.Instance(true);
                                }
                                else
                                {
                                    tofind = false;
                                }
                            }
                        }
                        else
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIPartnerList>.Instance(true);
                        }
                        break;
                    case 5://装备强化界面
                        // Cases 5, 6, 9, 11, 12, 14, 15, 16 and 18 follow one pattern. They pass
                        // an open-limit check, leave the current screen and show the target panel,
                        // or stay in the bag when the check fails.
                        if (OpenLimit.TipsLevelOrVipInsufficient(18))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<ItemEquipJinglian>.Instance(true).showEmptyItemInfo(false);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 6://法宝强化界面
                        if (OpenLimit.TipsLevelOrVipInsufficient(33))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<ItemFabaoJinglian>.Instance(true).showEmptyItemInfo();
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 7:
                        // Only leaves the current screen. No panel is opened, and the bag is
                        // closed afterwards.
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                        break;
                    case 8:
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_PARTNER);
                        break;
                    case 9:
                        if (OpenLimit.TipsLevelOrVipInsufficient(60))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UITitle>.Instance(true).showCommodityItem(comitem);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 10://使用经验道具
                        {
                            // Sends the use request directly, with no gift-info or stack-count
                            // checks.
                            CS_InventoryUseItem expUseItem = new CS_InventoryUseItem();
                            expUseItem.defineid = comitem.m_Config.m_uID;
                            expUseItem.selectpos = 0;
                            Network.Send(expUseItem);
                        }
                        break;
                    case 11:
                        if (OpenLimit.TipsLevelOrVipInsufficient(74))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIJewelrySongLi>.Instance(true);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 12:
                        if (OpenLimit.TipsLevelOrVipInsufficient(73))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIJewelryXiuLian>.Instance(true);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 13://挑战BOSS
                        // The bag stays open in this case whether or not the request is sent.
                        tofind = false;
                        if (OpenLimit.TipsLevelOrVipInsufficient(86))
                        {
                            CS_JDPU_OpenUI openUI = new CS_JDPU_OpenUI();
                            openUI.isOpenUI = 6;
                            Network.Send(openUI);
                        }
                        break;
                    case 14://强化勾玉
                        if (OpenLimit.TipsLevelOrVipInsufficient(79))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.QIANGHUA);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 15://升星勾玉
                        if (OpenLimit.TipsLevelOrVipInsufficient(79))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.CUILIAN);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 16://灵玉占卜
                        if (OpenLimit.TipsLevelOrVipInsufficient(82))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIQiLingLottery>.Instance(true);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 17://阵法升级
                        // Same module and open gate as the formation branch of case 1, with a tip
                        // and the bag kept open on failure.
                        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIBuZhen>.Instance(true).ShowPageInfo(UIBuZhen.PageType.E_LEVELUP);
                        }
                        else
                        {
                            TipsManage.ShowTips(StringManager.GetString("KEFU_UNOPEN"));
                            tofind = false;
                        }
                        break;
                    case 18://阵法装备
                        if (OpenLimit.TipsLevelOrVipInsufficient(77))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UIBuZhen>.Instance(true).ShowPageInfo(UIBuZhen.PageType.E_SPECIAL);
                        }
                        else
                        {
                            tofind = false;
                        }
                        break;
                    case 19:// 福宠当空
                        {
                            bool isYourActivity = false;
                            // Finds the first sorted activity of type FuZiDH and opens the
                            // activity screen with that index's tab. With no match, a tip is shown
                            // and the bag stays open.
                            for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
                            {
                                if (ActivityManage.m_activitySort_list[i].m_ActivityType == ActivityType.FuZiDH)
                                {
                                    isYourActivity = true;
                                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                                    IGameUI<ActivityMain>.Instance(true);
                                    IGameUI<ActivityButMain>.Instance().onBtnOnClick(i, true);
                                    break;
                                }
                            }
                            if (!isYourActivity)
                            {
                                tofind = false;
                                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
                            }
                        }
                        break;
                    case 20:// 七日好礼
                        {
                            bool isYourActivity = false;
                            // Same search as case 19, but it needs both type JieRiDH and a
                            // specific activity id. Cases 21 and 24 differ only in the id.
                            for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
                            {
                                if (ActivityManage.m_activitySort_list[i].m_ActivityType == ActivityType.JieRiDH && ActivityManage.m_activitySort_list[i].m_ActivityId == 120)
                                {
                                    isYourActivity = true;
                                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                                    IGameUI<ActivityMain>.Instance(true);
                                    IGameUI<ActivityButMain>.Instance().onBtnOnClick(i, true);
                                    break;
                                }
                            }
                            if (!isYourActivity)
                            {
                                tofind = false;
                                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
                            }
                        }
                        break;
                    case 21:// 天天好礼
                        {
                            bool isYourActivity = false;
                            for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
                            {
                                if (ActivityManage.m_activitySort_list[i].m_ActivityType == ActivityType.JieRiDH && ActivityManage.m_activitySort_list[i].m_ActivityId == 122)
                                {
                                    isYourActivity = true;
                                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                                    IGameUI<ActivityMain>.Instance(true);
                                    IGameUI<ActivityButMain>.Instance().onBtnOnClick(i, true);
                                    break;
                                }
                            }
                            if (!isYourActivity)
                            {
                                tofind = false;
                                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
                            }
                        }
                        break;
                    case 22:
                        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                            IGameUI<UILottery>.Instance(true);
                        }
                        else
                        {
                            TipsManage.ShowTips(StringManager.GetString("KEFU_UNOPEN"));
                            tofind = false;
                        }
                        break;
                    case 23:
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                        IGameUI<UIRoleInformation>.Instance(true);
                        break;
                    case 24:// 秦王宝藏
                        {
                            bool isYourActivity = false;
                            for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
                            {
                                if (ActivityManage.m_activitySort_list[i].m_ActivityType == ActivityType.JieRiDH && ActivityManage.m_activitySort_list[i].m_ActivityId == 3081)
                                {
                                    isYourActivity = true;
                                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
                                    IGameUI<ActivityMain>.Instance(true);
                                    IGameUI<ActivityButMain>.Instance().onBtnOnClick(i, true);
                                    break;
                                }
                            }
                            if (!isYourActivity)
                            {
                                tofind = false;
                                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
                            }
                        }
                        break;
                    case 25:
                        // Shows a tip and returns when GuildManager.m_uID is 0. The UI opens only
                        // when m_wwType is 2. The bag stays open in all outcomes.
                        tofind = false;
                        if (GuildManager.m_uID == 0)
                        {
                            TipsManage.ShowTips(StringManager.GetString("JUNTUAN_WEIJIARU"));
                            return;
                        }
                        if (GuildManager.m_wwType == 2)
                        {
                            GuildManager.OpenWulueUI();
 
                        }
                        else
                        {
                            TipsManage.ShowTips(StringManager.GetString("WULUE_NOT_OPEN"));
                        }
                        break;
                }
            }
        }
        // Reached only when a branch navigated away. DestroyController is called only if a BagMain
        // instance exists.
        if (tofind)
        {
            if (IGameUI<BagMain>.Instance(false) != null)
            {
                IGameUI<BagMain>.Instance().DestroyController();
            }
        }
    }
    /// <summary>
    /// Confirmation handler for the timed-use box. Button 0 sends the use request for the parked
    /// item. Any button clears m_avoidItemUse, so a later confirmation cannot reuse it.
    /// </summary>
    void CallBackUse(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            if (m_avoidItemUse != null)
            {
                m_useItemID = m_avoidItemUse.m_Config.m_uID;
                CS_InventoryUseItem useitem = new CS_InventoryUseItem();
                useitem.defineid = m_avoidItemUse.m_Config.m_uID;
                useitem.selectpos = 0;
                Network.Send(useitem);
            }
        }
        m_avoidItemUse = null;
    }
    /// <summary>
    /// The clicked icon carries its item as user data, attached via SetIcon during layout. It is
    /// handed to ItemGetWay.
    /// </summary>
    private void OnClickIcon()
    {
        RoleItem.CommodityItem item = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;

        IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
    }

    /// <summary>
    /// Button 0 opens the partner list and button 1 the partner sell screen, each after leaving the
    /// current screen. Other indices do nothing.
    /// </summary>
    void CostPartnerCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
            IGameUI<UIPartnerList>.Instance(true);
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
            IGameUI<UIPartnerSell>.Instance(true);
        }
    }

    /// <summary>
    /// Handler for the energy-slot box. The indices follow selStrs order from OnClickUseItem, and
    /// other indices do nothing.
    /// </summary>
    void CostEnergyCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)//法宝强化
        {
            IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
        }
        else if (btnIdnex == 1)//回收或丢弃
        {
            IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Fabao);
        }
    }
}
