/*
 * Shows a preview of up to four reward items, each with icon, count and quality-coloured name,
 * above a text filled with a level limit. OnCreate gathers four parallel icon, count and name
 * widgets by index and hides them all. showItemInfoLayer fills and reveals one slot per reward,
 * and wires each icon to open the item-info UI for that reward and count.
 */
using UnityEngine;
using System.Collections.Generic;

class UIRewardListNextLibao : IGameUI<UIRewardListNextLibao>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// These three lists are parallel: index i of each is the same slot, and setObjectVisible
    /// relies on them having equal length.
    /// </summary>
    List<UIIcon> itemIcon_List = new List<UIIcon>();
    List<UIText> itemCount_List = new List<UIText>();

    List<UIText> itemName_List = new List<UIText>();

    UIText m_des = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uilibaoyulan.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_uiPanel.SetCallBack("common_x", OnClickClose);
        m_des = (UIText)m_uiPanel.GetObject("des");

        UIIcon itemIcon1 = (UIIcon)m_uiPanel.GetObject("itemicon0");
        UIIcon itemIcon2 = (UIIcon)m_uiPanel.GetObject("itemicon1");
        UIIcon itemIcon3 = (UIIcon)m_uiPanel.GetObject("itemicon2");
        UIIcon itemIcon4 = (UIIcon)m_uiPanel.GetObject("itemicon3");

        itemIcon_List.Add(itemIcon1);
        itemIcon_List.Add(itemIcon2);
        itemIcon_List.Add(itemIcon3);
        itemIcon_List.Add(itemIcon4);

        UIText itemCount1 = (UIText)m_uiPanel.GetObject("txt_itemicon_count_0");
        UIText itemCount2 = (UIText)m_uiPanel.GetObject("txt_itemicon_count_1");
        UIText itemCount3 = (UIText)m_uiPanel.GetObject("txt_itemicon_count_2");
        UIText itemCount4 = (UIText)m_uiPanel.GetObject("txt_itemicon_count_3");

        itemCount_List.Add(itemCount1);
        itemCount_List.Add(itemCount2);
        itemCount_List.Add(itemCount3);
        itemCount_List.Add(itemCount4);

        UIText itemName1 = (UIText)m_uiPanel.GetObject("txt_itemicon_name_0");
        UIText itemName2 = (UIText)m_uiPanel.GetObject("txt_itemicon_name_1");
        UIText itemName3 = (UIText)m_uiPanel.GetObject("txt_itemicon_name_2");
        UIText itemName4 = (UIText)m_uiPanel.GetObject("txt_itemicon_name_3");

        itemName_List.Add(itemName1);
        itemName_List.Add(itemName2);
        itemName_List.Add(itemName3);
        itemName_List.Add(itemName4);

        // Starting hidden leaves any slot without a reward invisible.
        setObjectVisible();

    }

    void setObjectVisible( )
    {
        for (int i = 0; i < itemIcon_List.Count; i++)
        {
            itemIcon_List[i].SetVisible(false);
            itemCount_List[i].SetVisible(false);
            itemName_List[i].SetVisible(false);
        }
    }

    /// <summary>
    /// count_List is read at the same index as rewardItem_List, so it needs at least as many
    /// entries as the rewards shown. This method only reveals slots; a later call with fewer
    /// rewards leaves the slots beyond its count as the earlier call set them.
    /// </summary>
    internal void showItemInfoLayer(List<Item.Config> rewardItem_List, List<int> count_List, uint levelLimit)
    {
        m_des.SetText(string.Format(StringManager.GetString("FUNCOPENTIP7"), levelLimit));

        // Stops at the shorter of rewards and slots, e.g. six rewards show only the first four.
        for (int i = 0; i < rewardItem_List.Count && i < itemIcon_List.Count; i++)
        {
            // Copying into locals gives each icon delegate this iteration's reward and count;
            // capturing i instead would see the loop's final value.
            Item.Config rewardItemTmp = rewardItem_List[i];
            int countTmp = count_List[i];

            itemIcon_List[i].LoadItem(rewardItemTmp, true);
            // Count shows as, e.g., X5 for a count of 5.
            itemCount_List[i].SetText("X" + countTmp);
            itemName_List[i].SetText(GameCommon.GetQualityColor(rewardItem_List[i].m_uQuality) + rewardItem_List[i].m_strName);



            itemIcon_List[i].m_pCallBack = delegate()
            {
                showAwardsInfo(rewardItemTmp, countTmp);
            };

            itemIcon_List[i].SetVisible(true);
            itemCount_List[i].SetVisible(true);
            itemName_List[i].SetVisible(true);
        }
    }


    void showAwardsInfo(Item.Config rewardItem, int countTmp)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, countTmp, 0);
    }



    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }


    void OnClickClose()
    {
        IGameUI<UIRewardListNextLibao>.Close(false);
    }
}
