/*
 * Builds a scrollable catalogue of the commodity items whose m_ComPos contains "jxcom", with one
 * list element per quality from 1 to 6. OnCreate loads the panel and calls ShowItems at once.
 * ShowItems sorts the configs into buckets and passes each bucket to ShowItemByQuality. That
 * method lays the items out six to a row. When a bucket needs more rows, it calls AddNewLine to
 * clone the previous row's icon and name objects and to stretch the element's background. Items
 * the player owns are shown in their quality colour and enabled; the rest are greyed and disabled,
 * and clicking any icon opens ItemGuWuDetail for that item.
 */
using UnityEngine;

class ItemGuWuTuJian : IGameUI<ItemGuWuTuJian>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Holds one element per quality group, rebuilt from scratch by each ShowItems call; the scroll
    /// accessors below also read and write its slider.
    /// </summary>
    private UIList m_PartnerList = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiguwutujian.xml");

        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if(btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;   
        }

        m_PartnerList = m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List) as UIList;

        ShowItems();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Left empty, so the catalogue does not change while it is open; it only changes when
    /// ShowItems is called again.
    /// </summary>
    internal override void OnUpdate()
    {

    }

    void OnButtonClose()
    {
        Close(false);
    }

    /// <summary>
    /// Rebuilds the whole list from ItemCommodity on each call. Configs whose quality falls outside
    /// 1 to 6 are dropped by the switch, and null configs are skipped.
    /// </summary>
    internal void ShowItems()
    {
        var quality1List = new System.Collections.Generic.List<ItemCommodity.Config>();
        var quality2List = new System.Collections.Generic.List<ItemCommodity.Config>();
        var quality3List = new System.Collections.Generic.List<ItemCommodity.Config>();
        var quality4List = new System.Collections.Generic.List<ItemCommodity.Config>();
        var quality5List = new System.Collections.Generic.List<ItemCommodity.Config>();
        var quality6List = new System.Collections.Generic.List<ItemCommodity.Config>();

        ItemCommodity.Config itemConfig = null;
        // Walks commodities by index up to m_Commodity.Count, so GetCommodityByIndex must accept
        // every index below that count.
        for (int i = 0, iMax = ItemCommodity.m_Commodity.Count; i < iMax; ++i)
        {
            itemConfig = ItemCommodity.GetCommodityByIndex((uint)i);
            if (itemConfig != null && itemConfig.m_ComPos.Contains("jxcom"))
            {
                switch (itemConfig.m_uQuality)
                { 
                    case 1:
                        quality1List.Add(itemConfig);
                        break;
                    case 2:
                        quality2List.Add(itemConfig);
                        break;
                    case 3:
                        quality3List.Add(itemConfig);
                        break;
                    case 4:
                        quality4List.Add(itemConfig);
                        break;
                    case 5:
                        quality5List.Add(itemConfig);
                        break;
                    case 6:
                        quality6List.Add(itemConfig);
                        break;
                }
            }
        }

        // Clearing first keeps repeated calls from stacking duplicate groups. All six groups are
        // then added in quality order, including empty ones, and AdjustSize runs last so it
        // measures the final heights.
        m_PartnerList.Clear();
        ShowItemByQuality(quality1List, 1);
        ShowItemByQuality(quality2List, 2);
        ShowItemByQuality(quality3List, 3);
        ShowItemByQuality(quality4List, 4);
        ShowItemByQuality(quality5List, 5);
        ShowItemByQuality(quality6List, 6);
        m_PartnerList.AdjustSize();
    }

    /// <summary>
    /// Adds one list element for a quality group: a coloured title from the ITEM_QUALITY string
    /// plus the number, then a grid six slots wide. Slot objects are named by running index, so row
    /// 2 slot 3 is "icon_item15" and "txt_name15".
    /// </summary>
    void ShowItemByQuality(System.Collections.Generic.List<ItemCommodity.Config> listItem, uint nQuality)
    {
        UIList.Element ele = m_PartnerList.AddLine(0, false, true, -1);
        UIText txtQuality = ele.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text) as UIText;
        txtQuality.SetText(GameCommon.GetQualityColor(StringManager.GetString("ITEM_QUALITY" + nQuality), nQuality));

        UIIcon icon_item = null;
        UIText txt_item = null;
        ItemCommodity.Config itemConfig = null;

        // Rounds up to whole rows of six, e.g. 13 items gives 13/6 = 2 with remainder 1, so 3
        // rows; 12 items gives exactly 2. An empty group gives 0 rows, and only the title is set.
        int nLines = listItem.Count % 6 == 0 ? listItem.Count / 6 : listItem.Count / 6 + 1;

        for (int i = 0; i < nLines; ++i)
        {
            // The element's template provides row 0 only, so every later row has to be cloned from
            // the row above before its slots can be looked up.
            if(i > 0)
                AddNewLine(ele, i);

            for (int x = 0; x < 6; ++x)
            {
                icon_item = ele.m_Collection.GetObject("icon_item" + (x + i * 6), UIObject.UIObjectType.Icon) as UIIcon;
                txt_item = ele.m_Collection.GetObject("txt_name" + (x + i * 6), UIObject.UIObjectType.Text) as UIText;

                // Slots past the end of the last, partly filled row are hidden, e.g. 13 items
                // hides slots 13 to 17 of row 2.
                if (i * 6 + x < listItem.Count)
                {
                    itemConfig = listItem[i * 6 + x];
                    // Copied into a local declared inside the loop so each click delegate keeps
                    // its own item ID rather than sharing the reused itemConfig variable.
                    uint uDefineID = itemConfig.m_uID;
                    icon_item.LoadItem(itemConfig, true);
                    icon_item.m_pCallBack = delegate(){ OpenItemInfo(uDefineID);};

                    // A count of zero greys the name with a fixed colour prefix and disables the
                    // icon; any positive count shows the name in its quality colour.
                    uint nNum = RoleItem.GetPlayerCommodityCount(itemConfig.m_uID);
                    if (nNum != 0)
                    {
                        txt_item.SetText(GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
                        icon_item.SetEnable(true);
                    }
                    else
                    {
                        txt_item.SetText("#cababab" + itemConfig.m_strName);
                        icon_item.SetEnable(false);   
                    }
                }
                else
                {
                    icon_item.SetVisible(false);
                    txt_item.SetVisible(false);
                }
            }
        }

        // Adds a fixed 70 to the element's size on top of the height AddNewLine added for each
        // extra row.
        ele.m_fSize += 70f;
    }

    /// <summary>
    /// Clones row nLines-1's six icon and text objects into new objects named for row nLines and
    /// shifts them down by one row height. Then it stretches the images named common_message1_4 to
    /// _6 and moves down those named _7 to _9 by the same amount. nLines below 1 is ignored,
    /// because row 0 already exists in the template.
    /// </summary>
    void AddNewLine(UIList.Element element, int nLines)
    {
        if (nLines < 1)
            return;

        float fHeight = 0f;
        for (int x = 0; x < 6; ++x)
        {
            UIIcon icon = element.m_Collection.GetObject("icon_item" + (x + (nLines - 1) * 6), UIObject.UIObjectType.Icon) as UIIcon;
            UIText txt = element.m_Collection.GetObject("txt_name" + (x + (nLines - 1) * 6), UIObject.UIObjectType.Text) as UIText;

            // Row height is the distance from the icon's top to the text's bottom plus 10, e.g.
            // top 40 and bottom 120 give 90. It is recomputed per slot, and the last slot's value
            // sizes the background.
            fHeight = txt.m_Rect.m_fBottom - icon.m_Rect.m_fTop + 10f;

            // The new objects take the source's type, owner and depth. The fields below copy
            // position, size, animation and rect, then CloneFrom and Initialize finish the setup;
            // only the initial Y is offset.
            UIIcon icon_item = element.m_Collection.AddObject(icon.m_eType, "icon_item" + (x + nLines * 6), icon.m_pOwner, icon.m_fDepth, -1) as UIIcon;
            UIText txt_item = element.m_Collection.AddObject(txt.m_eType, "txt_name" + (x + nLines * 6), txt.m_pOwner, txt.m_fDepth, -1) as UIText;
            icon_item.m_fInitX = icon.m_fInitX;
            icon_item.m_fInitY = icon.m_fInitY + fHeight;
            icon_item.m_fWidth = icon.m_fWidth;
            icon_item.m_fHeight = icon.m_fHeight;
            icon_item.m_fDepth = icon.m_fDepth;
            icon_item.m_fAnimLength = icon.m_fAnimLength;
            icon_item.m_fAnimAccel = icon.m_fAnimAccel;
            icon_item.m_fAnimX = icon.m_fAnimX;
            icon_item.m_fAnimY = icon.m_fAnimY;
            icon_item.m_Rect.SetRect(icon.m_Rect);
            icon_item.CloneFrom(icon);
            icon_item.Initialize();

            txt_item.m_fInitX = txt.m_fInitX;
            txt_item.m_fInitY = txt.m_fInitY + fHeight;
            txt_item.m_fWidth = txt.m_fWidth;
            txt_item.m_fHeight = txt.m_fHeight;
            txt_item.m_fDepth = txt.m_fDepth;
            txt_item.m_fAnimLength = txt.m_fAnimLength;
            txt_item.m_fAnimAccel = txt.m_fAnimAccel;
            txt_item.m_fAnimX = txt.m_fAnimX;
            txt_item.m_fAnimY = txt.m_fAnimY;
            txt_item.m_Rect.SetRect(txt.m_Rect);
            txt_item.CloneFrom(txt);
            txt_item.Initialize();
        }

        // These three images have their bottom edge and height grown by the new row height, so the
        // background covers the added row.
        element.m_Collection.GetObject("common_message1_4", UIObject.UIObjectType.Image).m_Rect.m_fBottom += fHeight;
        element.m_Collection.GetObject("common_message1_5", UIObject.UIObjectType.Image).m_Rect.m_fBottom += fHeight;
        element.m_Collection.GetObject("common_message1_6", UIObject.UIObjectType.Image).m_Rect.m_fBottom += fHeight;
        element.m_Collection.GetObject("common_message1_4", UIObject.UIObjectType.Image).m_fHeight += fHeight;
        element.m_Collection.GetObject("common_message1_5", UIObject.UIObjectType.Image).m_fHeight += fHeight;
        element.m_Collection.GetObject("common_message1_6", UIObject.UIObjectType.Image).m_fHeight += fHeight;

        // These three images are moved down by the same height rather than resized, so they stay
        // below the grid.
        element.m_Collection.GetObject("common_message1_7", UIObject.UIObjectType.Image).m_fInitY += fHeight;
        element.m_Collection.GetObject("common_message1_8", UIObject.UIObjectType.Image).m_fInitY += fHeight;
        element.m_Collection.GetObject("common_message1_9", UIObject.UIObjectType.Image).m_fInitY += fHeight;

        // Element size grows by one row so the list spaces later groups below it; ShowItems'
        // AdjustSize relies on this value.
        element.m_fSize += fHeight;
    }

    void OpenItemInfo(uint nDefineID)
    {
        ItemGuWuDetail.Instance(true).ShowGuWu(nDefineID);       
    }

    /// <summary>
    /// Returns the list's scroll slider value, or 0 when the list has not been created.
    /// </summary>
    internal float GetScrollValue()
    {
        if (m_PartnerList != null)
        {
            return m_PartnerList.m_Scroll.m_fSlider;
        }
        return 0f;
    }
    /// <summary>
    /// Moves the scroll slider to fValue; does nothing when the list has not been created.
    /// </summary>
    internal void SetScrollValue(float fValue)
    {
        if (m_PartnerList != null)
        {
            m_PartnerList.m_Scroll.SetSlider(fValue, 0f, false);
        }
    }
}
