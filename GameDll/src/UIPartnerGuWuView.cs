/*
 * Panel listing a partner's upcoming GuWu levels and the items each one costs. OnCreate loads the
 * panel and binds the close button and the list. ShowGuWuView then fills the list from the GuWu
 * growth config and the player's commodity stock. Clicking an item opens its detail window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

internal class UIPartnerGuWuView : IGameUI<UIPartnerGuWuView> {

    #region protected
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerguwuequipview.xml");
        UIButton closeBtn = (UIButton)m_uiPanel.GetObject("btn_close", UIObject.UIObjectType.Button);
        closeBtn.m_pCallBack = OnClickClose;
        m_uiPanel.m_bProcessEvent = true;
        m_listEquip = (UIList)m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    #endregion

    #region internal

    internal override void OnUpdate()
    {

    }

    #endregion

    #region private
    private void OnClickClose()
    {
        IGameUI<UIPartnerGuWuView>.Close();
    }

    internal void ShowGuWuView(string strUUID)
    {
        if(m_listEquip != null)
        {
            // The scroll is reset and the list cleared first, so an unknown partner or a partner
            // at level 50 leaves an empty list.
            m_listEquip.m_Scroll.SetSlider(0,0,false);
            m_listEquip.Clear();
        }
        RolePartner.PartnerItem cPartnerItem = RolePartner.GetPlayerPartner(strUUID);
        if(cPartnerItem != null)
        {
            int nNextLevel = cPartnerItem.jxlevel + 1;
            if(nNextLevel > 50)
                return;
            GuWu.GuWuGrowthParameter cData = null;
            UIList.Element e = null;
            UIIcon icon = null;
            UIText text = null;
            // At most five lines, for levels jxlevel+1 onward, stopping once the level passes 50.
            for(int i=0;i<5;++i)
            {
                
                if (nNextLevel > 50)
                    break;
                cData = GuWu.GetGuWuGrowth((int)cPartnerItem.m_Config.m_nGuWuID, nNextLevel);
                string[] guwu = cData.m_strCostItems.Split('-');
                e= m_listEquip.AddLine(0);
                // The level is split into tens and units for the title: level 23 shows 2 and 3.
                int x = nNextLevel/10;
                int y = nNextLevel%10;
                text = (UIText)e.m_Collection.GetObject("title", UIObject.UIObjectType.Text);
                text.SetText(string.Format(StringManager.GetString("GUWU_LEVEL"), x, y));
                for(int j=0;j<4;++j)
                {
                    // Fields 3 to 6 of the '-'-separated cost string are the item IDs for slots
                    // item0 to item3; a slot whose ID is not a known commodity keeps its template
                    // content.
                    uint itemID = Convert.ToUInt32(guwu[j+3]);
                    ItemCommodity.Config cCommodityItem = ItemCommodity.GetCommodity(itemID);
                    if(cCommodityItem != null)
                    {
                        icon = (UIIcon)e.m_Collection.GetObject("item" + j, UIObject.UIObjectType.Icon);
                        icon.LoadItem(cCommodityItem, true);
                        // cCommodityItem is declared inside the loop, so each icon's callback
                        // captures its own item.
                        icon.m_pCallBack = delegate ()
                        {
                            OnCliclGuWuItem(cCommodityItem.m_uID);
                        };

                        text = (UIText)e.m_Collection.GetObject("item_name" + j, UIObject.UIObjectType.Text);
                        text.SetText(GameCommon.GetQualityColor(cCommodityItem.m_strName, cCommodityItem.m_uQuality));
                        text = (UIText)e.m_Collection.GetObject("itemnum" + j, UIObject.UIObjectType.Text);
                        text.SetText("x0");
                        RoleItem.CommodityItem ownItem = RoleItem.GetPlayerCommodity(itemID);
                        if (ownItem != null)
                        {
                            text.SetText("x" + ownItem.m_uCount);
                        }
                        else
                        {
                            // Items the player does not own keep the count "x0" and have their
                            // icon disabled.
                            icon.SetEnable(false);
                        }
                    }
                }
                ++nNextLevel;
            }
            // Called once after all lines are added so the list size matches its content.
            m_listEquip.AdjustSize();
        }
    }

    private void OnCliclGuWuItem(uint nDefineID)
    {
        IGameUI<ItemGuWuDetail>.Instance(true).ShowGuWu(nDefineID);
    }
    #endregion

    #region var
    private UIPanel m_uiPanel = null;
    private UIList m_listEquip = null;
    #endregion
}
