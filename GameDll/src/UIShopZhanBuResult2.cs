/*
 * Opens the panel that shows a grid of received items, five per row. OnCreate loads the panel from
 * XML, wires the close button and fills the list with two blank rows. ShowResult then replaces
 * those rows with one row per five results, filling each slot's icon and text from the item data
 * and hiding slots whose item is unknown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class UIShopZhanBuResult2 : IGameUI<UIShopZhanBuResult2>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listResults = null;
    

    #region 管理器调用
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uishopzhanburesult2.xml");
        UIButton inst_btnclose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (inst_btnclose != null)
        {
            inst_btnclose.m_pCallBack = OnClickClose;
        }

        m_listResults = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);
        // Two empty rows are added and sized so the panel has content before ShowResult clears
        // them.
        m_listResults.AddLine(0, false);
        m_listResults.AddLine(0, false);
        m_listResults.AdjustSize();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    #endregion

    void OnClickClose()
    {
        IGameUI<UIShopZhanBuResult2>.Close(true);
    }

    internal void ShowResult(List<StZhanBuItemList> retlist)
    {
        // Rounds the row count up to whole rows of five: 7 results give 2 rows, and 10 give 2.
        int linecount = (retlist.Count % 5 == 0) ? (retlist.Count / 5) : ((retlist.Count / 5) + 1);
        m_listResults.Clear();
        for(int i = 0; i < linecount; i++)
        {
            var uiline = m_listResults.AddLine(0, false);
            for (int j = 0; j < 5; j++)
            {
                UIIcon icon = uiline.m_Collection.GetObject("icon_partner" + j, UIObject.UIObjectType.Icon) as UIIcon;
                UIText text = uiline.m_Collection.GetObject("txt_name" + j, UIObject.UIObjectType.Text) as UIText;
                // In row 1, slots 0 to 4 map to results 5 to 9; slots past the last result are
                // left as the row template made them.
                int retindex = i * 5 + j;
                if (retindex < retlist.Count)
                {
                    var _data = ItemCommodity.GetCommodity(retlist[retindex].id);
                    if (_data != null)
                    {
                        icon.Load(_data.m_strIcon, _data.m_uQuality, _data.m_Type, 0);
                        text.SetText(GameCommon.GetQualityColor(_data.m_strName, _data.m_uQuality) + "x" + retlist[retindex].num);
                    }
                    else
                    {
                        // An id with no commodity data hides that slot's icon and name instead of
                        // showing empty ones.
                        icon.SetVisible(false);
                        text.SetVisible(false);
                    }
                }
            }
        }
        m_listResults.AdjustSize();
    }
}
