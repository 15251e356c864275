/*
 * Lets the player pick fabao items to feed into the enhancement of another fabao. ShowSelect
 * receives a selection array shared by reference with its caller, fills a four-column grid with
 * every eligible fabao, and marks the ones already in the array. Clicking a cell or an icon
 * toggles it through OnButtonSelect, which writes straight into that shared array, and
 * UpdateSelect shows the chosen count and total experience. OK may ask for confirmation first;
 * then jingLian copies each chosen item by slot into the ItemFabaoQianghua panel and closes this
 * one.
 */
using System;
using System.Collections.Generic;

class ItemFabaoQianghuaSelect : IGameUI<ItemFabaoQianghuaSelect>
{
    private UIPanel m_uiPanel = null;
    private UIList m_List = null;
    private UIImage m_ImageArrow = null;
    private UIText m_textOk = null;
    private UIText m_tips = null;
    private uint m_uCallBackIndex = 0;
    private uint m_uExp = 0;		//当前经验
    /// <summary>
    /// Cells per grid line; element object names carry the column number 0 to 3 as a suffix.
    /// </summary>
    const int m_nColCount = 4;
    private List<UIImage> m_selectTrue = new List<UIImage>();
    private List<UIImage> m_selectBackTrue = new List<UIImage>();

    /// <summary>
    /// Shared with the caller of ShowSelect, so edits here are seen by that caller; slot positions
    /// matter because jingLian passes them on as part indexes.
    /// </summary>
    private RoleItem.FabaoItem[] m_Select;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uifabaoselect.xml");
        UIButton btnClose = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }
        m_uiPanel.SetCallBack("btnok", OnClickOK);
        m_List = (UIList)m_uiPanel.GetObject("listbag", UIObject.UIObjectType.List);
        m_ImageArrow = (UIImage)m_uiPanel.GetObject("imgjiantouxia", UIObject.UIObjectType.Image);
        m_textOk = (UIText)m_uiPanel.GetObject("txtok", UIObject.UIObjectType.Text);
        m_tips = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);

        // If any control is missing, the OK text and the tips label are left unset.
        if (m_List == null || m_ImageArrow == null || m_textOk == null || m_tips == null)
        {
            UnityEngine.Debug.Log("ui/uifabaoselect.xml is error");
            return;
        }

        m_textOk.SetText(StringManager.GetString("OK"));
        m_tips.SetVisible(false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    void OnClickClose()
    {
        IGameUI<ItemFabaoQianghuaSelect>.Close(false);
    }
    void OnClickOK()
    {
        // The loop stops at the first chosen item of quality 4 or above and asks for confirmation
        // instead of enhancing; otherwise nCount ends as the number of filled slots.
        int nCount = 0;
        for (int i = 0; i < m_Select.Length; i++)
        {
            if (m_Select[i] != null && m_Select[i].m_Config.m_uQuality >= 4)
            {
                nCount++;
                string[] qualityTipButtons = {StringManager.GetString("OK"), StringManager.GetString("CANCEL")};
                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("FABAO_QIANGHUATIPS"), qualityTipButtons, CallBackSelect, "", false, false, true);
                return;
            }
            if (m_Select[i] != null)
            {
                nCount++;
            }
        }


        if (nCount > 0)
        {
            jingLian();
        }
        else
        {
            // With nothing chosen the player is still asked; confirming runs jingLian, which then
            // clears the target's parts and sets none.
            string[] emptyTipButtons = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("FABAO_QIANGHUATIPS1"), emptyTipButtons, CallBackNoSelect, "", false, false, true);
        }
    }
    void jingLian()
    {
        // The target's parts are cleared first so slots deselected here do not linger, then each
        // non-null slot i is set as part i. If Instance(false) gives null nothing is copied, but
        // this panel still closes.
        ItemFabaoQianghua UiItemJinglian = IGameUI<ItemFabaoQianghua>.Instance(false);
        if (UiItemJinglian != null)
        {
            UiItemJinglian.cleanPartItem(false);
            for (int i = 0; i < m_Select.Length; i++)
            {
                if (m_Select[i] != null)
                {
                    UiItemJinglian.SetPartItem((uint)i, m_Select[i]);
                }
            }
            UiItemJinglian.setCastMoney();
            UiItemJinglian.setOneKeyAdd(false);
        }
        IGameUI<ItemFabaoQianghuaSelect>.Close(false);
    }

    private void CallBackNoSelect(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            jingLian();
        }
    }

    /// <summary>
    /// Only button 0 (OK) continues; any other button leaves this panel open with the selection
    /// unchanged.
    /// </summary>
    private void CallBackSelect(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            jingLian();
            return;
        }
    }
    /// <summary>
    /// idx is the item's grid position and indexes m_selectTrue and m_selectBackTrue; whether the
    /// check mark is hidden or shown decides if this click adds or removes.
    /// </summary>
    void OnButtonSelect(int idx, RoleItem.FabaoItem item)
    {
        int index = 0;
        if (m_selectTrue[idx] != null && !m_selectTrue[idx].m_bVisible)
        {
            for (int i = 0; i < m_Select.Length; i++)
            {
                if (m_Select[i] == null)
                {
                    m_Select[i] = item;
                    break;
                }
                index++;
            }
            // index ends as the number of filled slots scanned before the first free one, or the
            // array length if none is free. At 5 or more the limit tip is shown and both marks
            // stay hidden; for example with slots 0 to 4 filled, index reaches 5.
            if (index >= 5)
            {

                TipsManage.ShowTips(StringManager.GetString("FABAO_QIANGHUAXUANZHETIPS"));
                return;
            }


            m_selectTrue[idx].SetVisible(true);
            m_selectBackTrue[idx].SetVisible(true);
        }
        else if (m_selectTrue[idx] != null && m_selectTrue[idx].m_bVisible)
        {
            // Removal matches by reference and clears only the first slot holding this item,
            // leaving the other slots where they are.
            for (int i = 0; i < m_Select.Length; i++)
            {
                if (m_Select[i] != null && m_Select[i] == item)
                {
                    m_Select[i] = null;
                    break;
                }
            }
            m_selectTrue[idx].SetVisible(false);
            m_selectBackTrue[idx].SetVisible(false);
        }
        UpdateSelect();
    }
    void UpdateSelect()
    {
        // Recounts from the array on every call; for example two chosen items with total exp 100
        // and 250 show 2 and 350.
        uint nCount = 0;
        uint nExp = 0;
        for (int i = 0; i < m_Select.Length; i++)
        {
            if (m_Select[i] != null)
            {
                nCount++;
                nExp += m_Select[i].m_uTotalExp;
            }
        }
        m_uiPanel.SetText("txtselectcount", nCount.ToString());
        m_uiPanel.SetText("txtexpall", nExp.ToString());
    }

    /// <summary>
    /// itemQiangHua is the fabao being enhanced and is left out of the grid; uExpNeed minus its
    /// current exp is shown as the experience still needed.
    /// </summary>
    internal void ShowSelect(RoleItem.FabaoItem itemQiangHua,uint uCallBackIndex,RoleItem.FabaoItem[] select, uint uExp, uint uExpNeed)
    {
        m_uCallBackIndex = uCallBackIndex;
        m_uExp = uExp;
        m_Select = select;			//直接共享引用


        m_List.Clear();
        m_selectTrue.Clear();
        m_selectBackTrue.Clear();
        List<RoleItem.FabaoItem> listEquip = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> listExp = new List<RoleItem.FabaoItem>();

        List<RoleItem.FabaoItem> listNormal = new List<RoleItem.FabaoItem>();
        int n = RoleItem.m_ListFabaoItem.Count;
        // Candidates skip null entries, fabao placed in a formation and the target itself; items
        // whose equip position contains expfabao go to listExp.
        for (int i = 0; i < n; i++)
        {


            RoleItem.FabaoItem item = RoleItem.m_ListFabaoItem[i];
            if (item == null)
            {
                continue;
            }
            if (FormationManager.IfFaBaoOnFormation(item.m_uuid)) //出战中的已出战法宝
            {
                continue;
            }
            if (itemQiangHua.m_uuid == item.m_uuid) //本身
            {
                continue;
            }
            if (item.m_Config.m_strEquipPos.Contains("expfabao"))
            {
                listExp.Add(item);
            }
            else
            {
                listNormal.Add(item);
            }
        }
        // Experience fabao are listed first, and each group is ordered by config id and then uuid.
        listExp.Sort(functionSort);
        listNormal.Sort(functionSort);
        listEquip.AddRange(listExp);
        listEquip.AddRange(listNormal);

        m_uiPanel.SetText("txtexpneed", (uExpNeed-itemQiangHua.m_uExp).ToString());

        // The tips label appears only when no candidate is left.
        if (listEquip.Count > 0)
        {
            m_tips.SetVisible(false);
        }
        else
        {
            m_tips.SetVisible(true);
        }
        int count = listEquip.Count;
        UIList.Element ele = null;
        for (int i = 0; i < count; i++)
        {
            UIManager.UICallBackDelegate uiCallBack = null;
            var item = listEquip[i];
            // Item i goes to column i % 4, and a new line starts at column 0; for example item 5
            // lands on the second line, column 1.
            int nCol = i % m_nColCount;
            if (nCol == 0)
            {
                ele = m_List.AddLine(0);
            }
            // hehe copies i because a for loop has one i for all iterations, so a closure
            // capturing i itself would see its final value when clicked. item is declared inside
            // the loop, so each closure already has its own.
            int hehe = i;
            ele.m_Collection.SetText("title" + nCol, "#" + Item.GetColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
            ele.m_Collection.SetText("txtitemexp" + nCol, StringManager.GetString("EXP") + ":" + item.m_uTotalExp);
            ele.m_Collection.SetCallBack("imgcell" + nCol, new UIManager.UICallBackDelegate(delegate()
            {
                OnButtonSelect(hehe, item);
            }), UIObject.UIObjectType.Image, item);
            ele.m_Collection.SetText("txtitemnum" + nCol, item.m_uLevel.ToString());
            // Marks are set by matching uuids against the shared array, so items chosen on an
            // earlier opening reappear checked.
            UIImage img = (UIImage)ele.m_Collection.GetObject("btnsel_true" + nCol, UIObject.UIObjectType.Image);
            if (img != null)
            {
                m_selectTrue.Add(img);
                bool bNo = false;
                for (int j = 0; j < m_Select.Length; j++)
                {
                    if (m_Select[j] != null)
                    {
                        if (item != null && m_Select[j].m_uuid == item.m_uuid)
                        {
                            bNo = true;
                            break;
                        }
                    }
                }
                img.SetVisible(bNo);
            }
            UIImage img1 = (UIImage)ele.m_Collection.GetObject("bag_xuanzhongzhezhao" + nCol, UIObject.UIObjectType.Image);
            if (img1 != null)
            {
                m_selectBackTrue.Add(img1);
                bool bNo1 = false;
                for (int j = 0; j < m_Select.Length; j++)
                {
                    if (m_Select[j] != null)
                    {
                        if (item != null && m_Select[j].m_uuid == item.m_uuid)
                        {
                            bNo1 = true;
                            break;
                        }
                    }
                }
                img1.SetVisible(bNo1);
            }
            UIIcon icon = (UIIcon)ele.m_Collection.GetObject("imgitemicon" + nCol, UIObject.UIObjectType.Icon);
            if (icon != null)
            {
                icon.LoadItem(item.m_Config, true);
                icon.m_pCallBack = new UIManager.UICallBackDelegate(delegate()
                {
                    OnButtonSelect(hehe, item);
                });
            }
        }
        // The last line may be only partly used, so every object whose name ends with an unused
        // column number is hidden. With 6 items nNo is 2, so columns 2 and 3 of the second line
        // are hidden; with no items nNo is 0 and no line is touched.
        int nNo = count % m_nColCount;
        if (nNo > 0)
        {
            var eleLast = m_List.m_ListElement[m_List.m_ListElement.Count - 1];
            for (int i = nNo; i < m_nColCount; i++)
            {
                int n1 = eleLast.m_Collection.m_ListObject.Count;
                for (int j = 0; j < n1;j++ )
                {
                    UIObject obj = eleLast.m_Collection.m_ListObject[j];
                    if (obj.m_strName.EndsWith(i.ToString()))
                    {
                        obj.SetVisible(false);
                    }
                }
            }
        }

        UpdateSelect();
        m_List.AdjustSize();
    }
    /// <summary>
    /// Orders by config id ascending, then by uuid, so items with the same config keep a fixed
    /// order.
    /// </summary>
    private int functionSort(RoleItem.FabaoItem a, RoleItem.FabaoItem b)
    {
        if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) > 0)
        {
            return 1;
        }
        else if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) < 0)
        {
            return -1;
        }
        return a.m_uuid.CompareTo(b.m_uuid);
    }
}
