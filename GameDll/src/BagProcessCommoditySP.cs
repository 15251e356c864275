/*
 * Builds the bag page for special commodity pieces and handles composing them into equipment.
 * OnCreateIconList keeps only CommoditySP items with a positive count and compose position
 * "equipmentsp". It puts the items that already reach their compose number ahead of the rest, with
 * each group ordered by SortFunction, and lays them out in four-column rows of the bag list. Each
 * use button carries its item as user data, so OnClickUseItem either sends a compose request or
 * opens the acquisition dialog. The server reply to message 6150 reaches OnUpdateSPComposeResult,
 * which shows the newly made equipment.
 */
using System;
using System.Collections.Generic;

class BagProcessCommoditySP : IBagProcess
{
    /// <summary>
    /// Rebuilt on every OnCreateIconList call, and its order is the order of cells in the list.
    /// </summary>
    internal List<RoleItem.CommodityItem> m_ListCommodity = new List<RoleItem.CommodityItem>();
    internal override void OnCreateIconList()
    {
        // Hooks the compose reply before any button can send a request.
        Network.Register(6150, OnUpdateSPComposeResult);
        m_bSellable = false;
        m_ListCommodity.Clear();

        List<RoleItem.CommodityItem> valideList = new List<RoleItem.CommodityItem>();
        List<RoleItem.CommodityItem> inValideList = new List<RoleItem.CommodityItem>();
        int iTotalCount = RoleItem.m_ListCommodityItem.Count;
        for (int i = 0; i < iTotalCount; i++)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            if (item.m_Config.m_Type == Item.ItemType.CommoditySP
                && item.m_uCount > 0
                && item.m_Config.m_ComPos == "equipmentsp")
            {
                // Composable items go into the first group, so they appear before pieces that are
                // still short.
                if (item.m_uCount >= item.m_Config.m_uNeedComposeNum)
                {
                    valideList.Add(item);
                }
                else
                {
                    inValideList.Add(item);
                }
            }
        }

        valideList.Sort(SortFunction);
        m_ListCommodity.AddRange(valideList);

        inValideList.Sort(SortFunction);
        m_ListCommodity.AddRange(inValideList);

        m_nColCount = 4;
        m_nItemCount = m_ListCommodity.Count;
        UIList.Element line = null;

        BagMain dlg = IGameUI<BagMain>.Instance(false);
        for (int i = 0; i < m_nItemCount; ++i)
        {
            // With four columns, item 5 gets iIndex 1 and sits in the second row, which was added
            // when i reached 4.
            int iIndex = i % m_nColCount;
            if (iIndex == 0)
            {
                line = dlg.m_List.AddLine((int)BagMain.LIST_LEVEL.NORMAL, false, true, -1);
            }

            RoleItem.CommodityItem item = m_ListCommodity[i];
            SetTitle(line, iIndex, item.m_Config, item.m_Config.m_strName);
            SetIcon(line, iIndex, item.m_Config, OnClickIcon, item);
            SetCount(line, iIndex, item.m_Config, item.m_uCount);
            SetShuXingImage(line, iIndex);
            SetBackSelectTips(line, iIndex, item.m_Config.m_uID.ToString());
            string strDesc = item.m_Config.m_strDesc;
            uint iNeedNum = item.m_Config.m_uNeedComposeNum;
            // The colour depends on whether the count reaches the compose number, and it is placed
            // in front of the count in the description.
            string color = item.m_uCount >= iNeedNum ? "#c00ff00" : "#cff0000";

            UIText textMergeNum = (UIText)line.m_Collection.GetObject("txtitemnum" + iIndex, UIObject.UIObjectType.Text);
            if (textMergeNum != null)
            {
                textMergeNum.SetVisible(false);
            }

            if (item.m_uCount < iNeedNum)
            {
                strDesc = StringManager.GetString("SUIPISHULIANG") + " " + color + item.m_uCount + "/" + iNeedNum;
            }
            else
            {
                strDesc = StringManager.GetString("SUIPISHULIANG") + " " + color + item.m_uCount + "/" + iNeedNum;
            }
            SetDesc(line, iIndex, item.m_Config, strDesc);
            SetSuiPianImage(line, iIndex, false);

            // The item rides along as user data, which OnClickUseItem reads back from
            // UIManager.m_pSender.
            UIButton button = (UIButton)line.m_Collection.SetCallBack("btnuse" + iIndex, OnClickUseItem, UIObject.UIObjectType.Button, item);
            if (item.m_uCount >= iNeedNum)
            {
                SetName(line, iIndex, item.m_Config, "ITEMUSETYPE2");
                button.Load("bag_button0", "bag_button1", "bag_button2");
            }
            else
            {
                SetName(line, iIndex, item.m_Config, "");
                button.Load("bag_quhuoqu", "bag_quhuoqu", "bag_quhuoqu");
            }
        }
    }

    /// <summary>
    /// Orders by higher quality first, then higher count, then by the equipment slot of the compose
    /// target: weapon, head, body, then "gridle".
    /// </summary>
    int SortFunction(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
    {
        int v = b.m_Config.m_uQuality.CompareTo(a.m_Config.m_uQuality);
        if (v != 0) return v;

        v = b.m_uCount.CompareTo(a.m_uCount);
        if (v != 0)
            return v;
        int ia = 0;
        int ib = 0;

        // Both ranks are still zero, so v is 0 here, and items whose target has no equipment
        // config compare as equal.
        v = ib.CompareTo(ia);

        ItemEquip.Config ac = ItemEquip.GetEquip(a.m_Config.m_uComposeTarget);
        if (ac == null) return v;

        ItemEquip.Config bc = ItemEquip.GetEquip(b.m_Config.m_uComposeTarget);
        if (bc == null) return v;

        // Unknown positions keep rank 0, so they tie with "gridle".
        if (ac.m_strEquipPos == "weapon") ia = 3;
        if (ac.m_strEquipPos == "head") ia = 2;
        if (ac.m_strEquipPos == "body") ia = 1;
        if (ac.m_strEquipPos == "gridle") ia = 0;

        if (bc.m_strEquipPos == "gridle") ib = 0;
        if (bc.m_strEquipPos == "body") ib = 1;
        if (bc.m_strEquipPos == "head") ib = 2;
        if (bc.m_strEquipPos == "weapon") ib = 3;

        // For example, a weapon target (ia 3) against a body target (ib 1) gives -1, so a sorts
        // first.
        v = ib.CompareTo(ia);

        return v;
    }

    void OnClickUseItem()
    {
        RoleItem.CommodityItem item = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;

        uint iNeedNum = item.m_Config.m_uNeedComposeNum;
        if (item.m_uCount >= iNeedNum)
        {
            // Only the compose target id is sent, and the result comes back through
            // OnUpdateSPComposeResult.
            Network.Send(new CS_InventoryItemSPCompose
           {
               defineid = item.m_Config.m_uComposeTarget
           });
        }
        else
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
        }
    }

    void OnClickIcon()
    {
        RoleItem.CommodityItem item = (RoleItem.CommodityItem)UIManager.m_pSender.m_UserData;
        IGameUI<ItemEquipDetailMain>.Instance(true).ShowGetway(item);
    }

    void OnUpdateSPComposeResult(GaldevioPacket p)
    {
        SC_InventoryItemSPCompose pack = new SC_InventoryItemSPCompose(p);
        if (pack != null)
        {
            // A zero defineid produces no sound or dialog; otherwise the new equipment is looked
            // up by uuid before it is shown.
            if (pack.defineid != 0)
            {
                RoleItem.EquipItem eq = RoleItem.GetPlayerEquip(pack.uuid);
                if (eq != null)
                {
                    AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
                    IGameUI<UIBagSpSyntheticInfo>.Instance(true).setSpSyntheticInfo(eq);
                }

            }
        }
    }
}
