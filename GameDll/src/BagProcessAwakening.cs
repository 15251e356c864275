/*
 * Builds the bag grid for awakening-type items. It copies every commodity whose config type is
 * Awakening and whose count is non-zero, sorts them by quality, and lays them out four per row in
 * BagMain's list. Each cell's icon and use button carry the item as user data, and the click
 * handlers read it back from UIManager.m_pSender. m_nColCount and m_nItemCount are set here so the
 * base class's setData can hide the unused cells of the last row.
 */
using System;
using System.Collections.Generic;

class BagProcessAwakening : IBagProcess
{  
    internal List<RoleItem.CommodityItem> m_ListCommodity = new List<RoleItem.CommodityItem>();

    internal override void OnCreateIconList()
    {
        // Awakening items are never sellable, so setData hides the sell button and the capacity
        // display for this bag.
        m_bSellable = false;
        m_ListCommodity.Clear();
        int n = RoleItem.m_ListCommodityItem.Count;
        for (int i = 0; i < n; ++i)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            if (item.m_Config.m_Type == Item.ItemType.Awakening && item.m_uCount != 0)
            {
                m_ListCommodity.Add(item);
            }
        }
        m_nColCount = 4;
        m_nItemCount = m_ListCommodity.Count;
        m_ListCommodity.Sort(new Comparison<RoleItem.CommodityItem>(SortFunction));
        BagMain BM = IGameUI<BagMain>.Instance(false);
        UIList.Element ele = null;
        for (int i = 0; i < m_nItemCount; i++)
        {
            // A new row is added whenever col wraps to 0. With 6 items, rows start at i = 0 and i
            // = 4, and setData later hides cells 2 and 3 of the second row.
            int col = i % m_nColCount;
            if (col == 0)
            {
                ele = BM.m_List.AddLine(0);
            }
            RoleItem.CommodityItem item = m_ListCommodity[i];
            SetTitle(ele, col, item.m_Config, item.m_Config.m_strName);
            SetIcon(ele, col, item.m_Config, OnClickIcon, item);
            SetCount(ele, col, item.m_Config, item.m_uCount);
            SetDesc(ele, col, item.m_Config, item.m_Config.m_describebag);
            string str = StringManager.GetString("FENJIE");
            SetName(ele, col, item.m_Config, str);
            SetShuXingImage(ele, col);
            SetSuiPianImage(ele, col,false);
            SetBackSelectTips(ele,col,item.m_Config.m_uID.ToString());
            ele.m_Collection.SetCallBack("btnuse" + col, OnClickUseItem, UIObject.UIObjectType.Button, item);
        }
    }



    /// <summary>
    /// Orders by quality, highest m_uQuality first. List.Sort is not stable, so items of equal
    /// quality keep no fixed relative order.
    /// </summary>
    private int SortFunction(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
    {
        if (a.m_Config.m_uQuality < b.m_Config.m_uQuality)
        {
            return 1;
        }
        if (a.m_Config.m_uQuality > b.m_Config.m_uQuality)
        {
            return -1;
        }
        return 0;
    }
    

    private void OnClickUseItem()    //分解物品
    {
        if (OpenLimit.GetOpen(61))
        {
            // The sender's user data is the CommodityItem attached to the cell's use button when
            // the row was built.
            RoleItem.CommodityItem pItem = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;
            if(pItem != null)
            {
                IGameUI<UIItemBatchUse>.Instance(true).showCommodityItemInfo(EItemBuyType.EItemBuyType_FENJIE, pItem);
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("KEFU_UNOPEN"));
        }
    }
    
    private void OnClickIcon()
    {
        RoleItem.CommodityItem pItem = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;
        if (pItem != null)
        {
            IGameUI<ItemGuWuDetail>.Instance(true).ShowGuWu( pItem.m_Config.m_uID);
        }
    }



}
