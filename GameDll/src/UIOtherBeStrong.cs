/*
 * Lists ways to get stronger for a given type: ShowList rebuilds the list from StrengthConfig
 * entries, one row each with icon, title, description and a star rating. Each row's button jumps
 * through Getway to that entry's destination.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIOtherBeStrong : IGameUI<UIOtherBeStrong>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibestrong_goto.xml");
        m_uiPanel.m_bEventInRect = false;

        m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowList(uint tpye)
    {
        m_list.Clear();
        List<StrengthConfig.StrengthData> lstGetWayCommon = StrengthConfig.GetCommonIdList(tpye);
        for (int i = 0; i < lstGetWayCommon.Count; i++)
        {
            UIList.Element gotoItem = m_list.AddLine(0);
            UIIcon icon = (UIIcon)gotoItem.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon);
            UIText titletext = (UIText)gotoItem.m_Collection.GetObject("titletext", UIObject.UIObjectType.Text);
            UIText desctext = (UIText)gotoItem.m_Collection.GetObject("desctext", UIObject.UIObjectType.Text);
            UIButton btn = (UIButton)gotoItem.m_Collection.GetObject("ebutton", UIObject.UIObjectType.Button);
            UIImage[] stars = new UIImage[5];
            // Hides stars past m_starNum, e.g. a rating of 3 keeps star0 to star2 visible and
            // hides star3 and star4.
            for (int j = 0; j < 5; j++)
            {
                stars[j] = (UIImage)gotoItem.m_Collection.GetObject("star" + j, UIObject.UIObjectType.Image);
                if (j + 1 > lstGetWayCommon[i].m_starNum)
                {
                    stars[j].SetVisible(false);
                }
            }
            icon.Load(lstGetWayCommon[i].m_icon);
            titletext.SetText(lstGetWayCommon[i].m_title);
            desctext.SetText(lstGetWayCommon[i].m_desc);
            // Copied into per-iteration locals, so each button's closure keeps its own row's ids
            // instead of reading the shared loop variable.
            uint gotoId = lstGetWayCommon[i].m_gotoId;
            uint itemId = lstGetWayCommon[i].m_itemId;
            btn.m_pCallBack = delegate()
            {
                OnToJump(gotoId, itemId);
            };            
        }
        // Resizes the list once all rows are added.
        m_list.AdjustSize();
    }

    private void OnToJump(uint type, uint itemId)
    {
        Getway.Config g = Getway.GetWay(type);
        // The shop item id is set on the Getway config before navigating, so the destination
        // receives this row's item.
        g.m_shopItemId = itemId;
        Getway.GoTo(g);

    }
    private UIPanel m_uiPanel = null;
    private UIList m_list = null;
}
