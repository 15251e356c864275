/*
 * Detail popup for a single commodity item. OnCreate only loads the panel and caches its widgets;
 * ShowZhenFaSP then fills in the name, icon, description, ways to obtain the item and the owned
 * count for the given ID. The popup's fields stay empty until ShowZhenFaSP is called.
 */
using UnityEngine;
using System.Collections.Generic;

class UIItemZhenFaSp : IGameUI<UIItemZhenFaSp>
{
    UIPanel m_uiPanel = null;
    UIText  m_TextName = null;
    UIText  m_TextDesc = null;
    UIText  m_TextCount = null;
    UIIcon  m_Icon = null;
    UIList m_List = null;
    UIText m_txtTips = null;
    uint m_uZhenFaSPID=0;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_item_sp.xml");
        m_uiPanel.m_bEventInRect = false;
        m_TextName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_TextDesc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        m_TextCount = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        m_Icon = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);

        m_List = (UIList)m_uiPanel.GetObject("list_getway", UIObject.UIObjectType.List);
        m_txtTips=(UIText)m_uiPanel.GetObject("txt_no_getway",UIObject.UIObjectType.Text);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }
    /// <summary>
    /// 显示阵法碎片item信息
    /// </summary>
    /// <param name="uID">阵法碎片ID</param>
    internal void ShowZhenFaSP(uint uID)
    {
        m_uZhenFaSPID = uID;
        ItemCommodity.Config config = ItemCommodity.GetCommodity(m_uZhenFaSPID);
        // With no config or no ways to obtain the item, this closes UIItemZhenFaMain and shows the
        // NOGETWAY tip instead, leaving this popup's widgets unfilled.
        if (config==null || config.m_Getway==null || config.m_Getway.Length==0)
        {
            IGameUI<UIItemZhenFaMain>.Close();
            TipsManage.ShowTips(StringManager.GetString("NOGETWAY"), 2f);
            return;
        }
        // The name is wrapped in the color for the item's quality.
        m_TextName.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
        m_Icon.LoadItem(config, true);
        m_TextDesc.SetText(config.m_strDesc);
        // ShowGetway fills m_List and returns how many ways it added. The no-way hint is shown
        // only when that count is zero.
        uint getwayCount = ItemGetWayManage.ShowGetway(config, m_List);
        if (getwayCount < 1)
        {
            m_txtTips.SetVisible(true);
        }
        else
        {
            m_txtTips.SetVisible(false);
        }
        uint ucount = RoleItem.GetPlayerCommodityCount(config.m_uID);
        string color = Item.GetColor(Item.ColorType.White);
        // The text begins with '#' and the white color code, followed by the owned-count label and
        // the current number in the player's inventory.
        m_TextCount.SetText("#" + color + StringManager.GetString("YONGYOUSHULIANG") + ": " + ucount);
    }
}
