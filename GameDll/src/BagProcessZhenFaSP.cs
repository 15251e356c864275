/*
 * Builds the bag page for ZhenFaSP fragments and handles composing them. OnCreateIconList
 * registers OnUpdateSPComposeResult for message 6150. It then keeps only ZhenFaSP items with a
 * nonzero count and splits them into those that have enough pieces to compose and those that do
 * not. Each group is sorted with SortFunction, and the composable group is placed first. The items
 * are laid out four per row. Each slot's button either sends a compose request or opens the
 * get-way panel, and a compose result with a nonzero id opens the success panel.
 */
using System;
using System.Collections.Generic;
using System.Text;

class BagProcessZhenFaSP: IBagProcess
{
       
    /// <summary>
    /// Items in display order: index i goes to row i / 4, column i % 4, and each slot's callbacks
    /// carry the item itself as user data.
    /// </summary>
    internal List<RoleItem.CommodityItem> m_ListCommodity = new List<RoleItem.CommodityItem>();

    internal override void OnCreateIconList()
    {
        //合成结果
        Network.Register(6150, OnUpdateSPComposeResult);

        // Fragments cannot be sold, and the list is cleared so that a rebuild does not append
        // duplicates.
        m_bSellable = false;
        m_ListCommodity.Clear();

        //能合成的
        List<RoleItem.CommodityItem> loadList = new List<RoleItem.CommodityItem>(); 
        //合不了的
        List<RoleItem.CommodityItem> loadList2 = new List<RoleItem.CommodityItem>(); 

        int nCommodityCount = RoleItem.m_ListCommodityItem.Count;
        for (int i = 0; i < nCommodityCount; i++)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            // Items of another type, and ZhenFaSP entries whose count has dropped to zero, are
            // left out of both groups.
            if (item.m_Config.m_Type == Item.ItemType.ZhenFaSP && item.m_uCount != 0)
            {
                //是否满足合成条件
                if (item.m_uCount >= item.m_Config.m_uNeedComposeNum)
                {
                    loadList.Add(item);
                }
                else
                {
                    loadList2.Add(item);
                }
            }
        }

        // Each group is sorted on its own and the composable group is appended first, so no
        // incomplete item ever appears before a composable one.
        loadList.Sort(SortFunction);
        m_ListCommodity.AddRange(loadList);

        loadList2.Sort(SortFunction);
        m_ListCommodity.AddRange(loadList2);

        m_nColCount = 4;
        m_nItemCount = m_ListCommodity.Count;

        BagMain main = IGameUI<BagMain>.Instance();
        UIList.Element element = null;

        for (int i = 0; i < m_nItemCount; i++)
        {
            // For example, i = 5 gives column 1. Row two was added when i = 4, and element still
            // points at it.
            int nCurCol = i % m_nColCount;

            //每行开头加一行
            if (nCurCol == 0)
            {
                element = main.m_List.AddLine();
            }

            RoleItem.CommodityItem Item = m_ListCommodity[i];
            SetTitle(element, nCurCol, Item.m_Config, Item.m_Config.m_strName);
            SetIcon(element, nCurCol, Item.m_Config, OnClickIcon, Item);
            SetCount(element, nCurCol, Item.m_Config, Item.m_uCount);
            SetShuXingImage(element, nCurCol);
            SetBackSelectTips(element, nCurCol, Item.m_Config.m_uID.ToString());
            string strDesc = Item.m_Config.m_strDesc;

            uint needNum = Item.m_Config.m_uNeedComposeNum;
            string strColor = Item.m_uCount >= needNum ? "#c00ff00" : "#cff0000";

            // Slot controls are named by suffixing the column number. The count label is hidden
            // because the count is shown in the description instead.
            UIText pText = (UIText)element.m_Collection.GetObject("txtitemnum" + nCurCol, UIObject.UIObjectType.Text);
            if (pText != null)
            {
                pText.SetVisible(false);
            }

            // For example, a count of 3 with 10 needed gives the fragment-count label, a space,
            // the "not enough" color string and "3/10".
            strDesc = StringManager.GetString("SUIPISHULIANG") + " " + strColor + Item.m_uCount + "/" + needNum;

            SetDesc(element, nCurCol, Item.m_Config, strDesc);

            //碎片
            SetSuiPianImage(element, nCurCol, false);

            //按钮
            UIButton useBtn = (UIButton)element.m_Collection.SetCallBack("btnuse" + nCurCol, OnClickUseItem
                    , UIObject.UIObjectType.Button, Item);

            // This uses the same threshold as OnClickUseItem, so the button's label and skin match
            // what a click will do.
            if (Item.m_uCount >= needNum)
            {

                SetName(element, nCurCol, Item.m_Config, "ITEMUSETYPE2");
                useBtn.Load("bag_button0", "bag_button1", "bag_button2");
            }
            else
            {
                SetName(element, nCurCol, Item.m_Config, "");
                useBtn.Load("bag_quhuoqu", "bag_quhuoqu", "bag_quhuoqu");
            }
        }
    }

    private int SortFunction(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
    {
        // Comparing b to a gives descending order, so higher quality comes first. On equal
        // quality, the larger count comes first.
        int result = b.m_Config.m_uQuality.CompareTo(a.m_Config.m_uQuality);
        if (result == 0)
        {
            result = b.m_uCount.CompareTo(a.m_uCount);
        }
        return result;
    }

    //点击合成
    private void OnClickUseItem()
    {
        // The sender's user data is the CommodityItem passed to SetCallBack for this slot.
        RoleItem.CommodityItem data = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;

        //东西够吗？
        if (data.m_uCount >= data.m_Config.m_uNeedComposeNum)
        {
            // The request carries the compose target's id, not the fragment's own id.
            Network.Send(new CS_InventoryItemSPCompose() { defineid = data.m_Config.m_uComposeTarget });
        }
        else
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(data);
        }
    }

    //点击图标
    private void OnClickIcon()
    {
        RoleItem.CommodityItem data = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;

        IGameUI<UIItemZhenFaMain>.Instance(true).ShowZhenFaSP(data.m_Config.m_uID);
    }

    //合成结果///
    private void OnUpdateSPComposeResult(GaldevioPacket p)
    {
        SC_InventoryItemSPCompose message = new SC_InventoryItemSPCompose(p);
        if (message != null)
        {
            // Only a nonzero defineid is treated as success; a zero result shows nothing.
            if (message.defineid != 0) //成功
            {
                IGameUI<UIComposeSuccess>.Instance(true).ShowZhenFaCompose(message.defineid);
            }
        }
    }
}
