/*
 * Builds a help panel for a seven-day activity. OnCreate loads the panel layout, wires the close
 * actions and looks up the text and icon widgets, then parses config/day7.csv into
 * m_listDay7Config. CreateHeroIcon and CreateListView both read that list, so they must run after
 * parsing. Rewards are stored as dash-separated type-id-count triples, which both methods decode
 * and resolve through RewardManager.GetRewardItem. Clicking a reward icon opens the item info
 * layer, and the close button, the OK button and the space-key callback all close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

class Activity7DayHelp : IGameUI<Activity7DayHelp>
{
    UIPanel m_uiPanel = null;

    UIText text_Hero_1_Num = null;
    UIText text_Hero_2_Num = null;
    UIText text_Hero_3_Num = null;
    UIText text_Hero_4_Num = null;

    UIIcon m_icon_Hero_1 = null;
    UIIcon m_icon_Hero_2 = null;
    UIIcon m_icon_Hero_3 = null;
    UIIcon m_icon_Hero_4 = null;

    UIList list_Half_Info = null;
    /// <summary>
    /// Filled by OnCreate in CSV row order, so an index into it, such as the fixed row read by
    /// CreateHeroIcon, counts parsed rows rather than any ID column.
    /// </summary>
    List<Day7Config> m_listDay7Config;
    CSVReader m_csv = null;


    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui7DayHelp.xml");

        UIButton close_Button = m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button) as UIButton;
        if (close_Button != null)
        {
            close_Button.m_pCallBack = OnClickClose;
        }
        m_uiPanel.SetCallBack("button_OK", OnClickClose);
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        text_Hero_1_Num = m_uiPanel.GetObject("text_Hero_1_Num", UIObject.UIObjectType.Text) as UIText;
        text_Hero_2_Num = m_uiPanel.GetObject("text_Hero_2_Num", UIObject.UIObjectType.Text) as UIText;
        text_Hero_3_Num = m_uiPanel.GetObject("text_Hero_3_Num", UIObject.UIObjectType.Text) as UIText;
        text_Hero_4_Num = m_uiPanel.GetObject("text_Hero_4_Num", UIObject.UIObjectType.Text) as UIText;

        m_icon_Hero_1 = m_uiPanel.GetObject("icon_Hero_1", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_2 = m_uiPanel.GetObject("icon_Hero_2", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_3 = m_uiPanel.GetObject("icon_Hero_3", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_4 = m_uiPanel.GetObject("icon_Hero_4", UIObject.UIObjectType.Icon) as UIIcon;

        list_Half_Info = m_uiPanel.GetObject("list_Half_Info", UIObject.UIObjectType.List) as UIList;

        // Any earlier list is cleared and a new one is built below, so creating the panel again
        // never appends rows to an old list.
        if (m_listDay7Config != null)
        {
            m_listDay7Config.Clear();
        }
        if (m_csv != null)
        {
            m_csv = null;
        }
        m_csv = new CSVReader("config/day7.csv");
        m_listDay7Config = new List<Day7Config>();

        // Each NextUInt or NextString call consumes the next cell of the current row, so these
        // reads must stay in the CSV's column order; the field order of Day7Config mirrors it.
        while (m_csv.NextLine())
        {
            Day7Config cofing = new Day7Config();
            cofing.m_defineid = m_csv.NextUInt();
            cofing.m_day = m_csv.NextUInt();
            cofing.m_tabno = m_csv.NextUInt();
            cofing.m_tabstrid = m_csv.NextUInt();
            cofing.m_listitemstrid = m_csv.NextUInt();
            cofing.m_condtype = m_csv.NextUInt();
            cofing.m_param1 = m_csv.NextUInt();
            cofing.m_param2 = m_csv.NextUInt();
            cofing.m_param3 = m_csv.NextUInt();
            cofing.m_jumpto = m_csv.NextUInt();
            cofing.m_enclist = m_csv.NextString();
            m_listDay7Config.Add(cofing);
        }
        CreateHeroIcon();
        CreateListView();
    }

    //圖標
    private void CreateHeroIcon()
    {
        string mRewards = null;
        // Reads the reward string of the parsed row at index 115, so the CSV must have at least
        // 116 rows.
        string E_LIST = m_listDay7Config[115].m_enclist;
        string[] reward1 = E_LIST.Split(new char[] { '-' });
        // Only whole triples count: seven dash-separated parts give lenth1 = 2, and the seventh
        // part is ignored.
        int lenth1 = reward1.Length / 3;

        for (int k = 0; k < lenth1; k++)
        {
            // Regroups the parts into ';'-terminated triples; for example, parts 1,100,5,2,200,3
            // become "1-100-5;2-200-3;", which splits into two triples plus a trailing empty
            // string that the loop below never reaches.
            mRewards += reward1[k * 3] + "-" + reward1[k * 3 + 1] + "-" + reward1[k * 3 + 2] + ";";
        }
        string[] mReward = mRewards.Split(new char[] { ';' });

        for (int i = 0; i < lenth1; i++)
        {
            string[] reward = mReward[i].Split(new char[] { '-' });
            if (reward.Length < 3)
                continue;
            // Each triple is type-itemID-count; the type is cast to ERewardType and passed with
            // the item ID to GetRewardItem, and the count is shown as "X" plus the number.
            uint itemID = System.Convert.ToUInt32(reward[1]);
            uint nNum = System.Convert.ToUInt32(reward[2]);
            uint type = System.Convert.ToUInt32(reward[0]);
            Item.Config rewardItem;
            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemID);
            if (rewardItem != null)
            {
                // Only the first four triples have a slot, so later ones fall to default and are
                // not shown; a triple whose item is not found leaves its slot unchanged.
                switch (i + 1)
                {
                    case 1:
                        text_Hero_1_Num.SetText("X" + nNum.ToString());
                        m_icon_Hero_1.LoadItem(rewardItem);
                        // rewardItem is declared inside the loop, so each delegate captures its
                        // own item rather than the last one.
                        m_icon_Hero_1.m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                        break;
                    case 2:
                        text_Hero_2_Num.SetText("X" + nNum.ToString());
                        m_icon_Hero_2.LoadItem(rewardItem);
                        m_icon_Hero_2.m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                        break;
                    case 3:
                        text_Hero_3_Num.SetText("X" + nNum.ToString());
                        m_icon_Hero_3.LoadItem(rewardItem);
                        m_icon_Hero_3.m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                        break;
                    case 4:
                        text_Hero_4_Num.SetText("X" + nNum.ToString());
                        m_icon_Hero_4.LoadItem(rewardItem);
                        m_icon_Hero_4.m_pCallBack = delegate { showAwardsInfo(rewardItem); };
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void CreateListView()
    {
        List<int> name_Num = new List<int>(); ;
        List<string> name_Buy = new List<string>();
        for (int k = 0; k < m_listDay7Config.Count; k++)
        {
            // Rows with m_tabno 4 supply the line data: m_param2 becomes the number shown, and
            // m_enclist becomes the reward whose name is shown.
            if (m_listDay7Config[k].m_tabno == 4)
            {
                name_Num.Add((int)m_listDay7Config[k].m_param2);
                name_Buy.Add(m_listDay7Config[k].m_enclist);
            }
        }
        name_Buy = analyseNameBuy(name_Buy);

        UIList.Element listElem = null;
        // Always builds seven lines, one per day, reading entries 0 to 6 of both lists, so at
        // least seven tab-4 rows with resolvable rewards are needed.
        for (int i = 0; i < 7; i++)
        {
            listElem = list_Half_Info.AddLine(0);
            UIText text_Item_Info = listElem.m_Collection.GetObject("text_Item_Info", UIObject.UIObjectType.Text) as UIText;
            // DAY7_8 is filled with the day number (i + 1), the reward item name and the param2
            // value, in that order.
            string str = string.Format(StringManager.GetString("DAY7_8"), i + 1, name_Buy[i], name_Num[i]);
            text_Item_Info.SetText(str);
        }
        list_Half_Info.AdjustSize();
    }

    /// <summary>
    /// Maps each encoded reward string to its item name using only its first type-id-count triple;
    /// an entry is added only when the item lookup succeeds, so the result can be shorter than the
    /// input.
    /// </summary>
    private List<string> analyseNameBuy(List<string> name_Buy)
    {
        CSVReader aCsv = new CSVReader("config/day7.csv");
        List<string> strName = new List<string>();

        for (int i = 0; i < name_Buy.Count; i++)
        {
            string[] reward = name_Buy[i].Split(new char[] { '-' });
            uint itemID = System.Convert.ToUInt32(reward[1]);
            uint nNum = System.Convert.ToUInt32(reward[2]);
            uint type = System.Convert.ToUInt32(reward[0]);
            Item.Config rewardItem;

            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemID);
            if (rewardItem != null)
            {
                strName.Add(rewardItem.m_strName);
                Debug.Log(rewardItem.m_strName);
            }


        }
        return strName;
    }

    //查看獎勵信息
    private void showAwardsInfo(Item.Config rewardItem)
    {
        // Instance(true) creates the info UI if needed, then shows the clicked item in it.
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    void OnClickClose()
    {
        IGameUI<Activity7DayHelp>.Close();
    }


    /// <summary>
    /// One parsed row of config/day7.csv; the fields are declared in the same order in which
    /// OnCreate reads them.
    /// </summary>
    internal class Day7Config
    {
        internal uint m_defineid;
        internal uint m_day;
        internal uint m_tabno;
        internal uint m_tabstrid;
        internal uint m_listitemstrid;
        internal uint m_condtype;
        internal uint m_param1;
        internal uint m_param2;
        internal uint m_param3;
        internal uint m_jumpto;
        internal string m_enclist;
    }
}
