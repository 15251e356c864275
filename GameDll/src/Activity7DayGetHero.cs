/*
 * Shows a panel that offers up to four rewards and sends the chosen slot to the server. OnCreate
 * builds the panel and binds the close, confirm and four choice buttons. It then loads every row
 * of config/day7.csv into m_listDay7Config and calls CreateHeroIcon, which needs both the widgets
 * and that list already in place. The choice buttons go through OnButtonChoose, which records the
 * slot in m_Hero_Num and highlights one button. OnClickGetHero reads that field, sends a
 * CS_Day7GetEnc request and closes the panel, while each reward icon opens an item info layer
 * through showAwardsInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class Activity7DayGetHero : IGameUI<Activity7DayGetHero>
{
    /// <summary>
    /// Rows of config/day7.csv in file order; CreateHeroIcon reads them by position, so the order
    /// of rows in the file matters.
    /// </summary>
    List<Day7Config> m_listDay7Config = null;
    private UIPanel m_uiPanel = null;
    private UIIcon m_icon_Hero_1 = null;
    private UIIcon m_icon_Hero_2 = null;
    private UIIcon m_icon_Hero_3 = null;
    private UIIcon m_icon_Hero_4 = null;

    private UIText text_HeroNum_1 = null;
    private UIText text_HeroNum_2 = null;
    private UIText text_HeroNum_3 = null;
    private UIText text_HeroNum_4 = null;

    private UIButton button_ChooseHero_1 = null;
    private UIButton button_ChooseHero_2 = null;
    private UIButton button_ChooseHero_3 = null;
    private UIButton button_ChooseHero_4 = null;

    private CSVReader m_csv = null;

    /// <summary>
    /// Selected slot, 1 to 4; 0 means nothing has been chosen yet, and OnClickGetHero refuses to
    /// send in that case.
    /// </summary>
    private int m_Hero_Num = 0;

    /// <summary>
    /// One CSV row, filled in column order; within this class only m_enclist is read after loading.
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


    protected override void OnCreate()
    {
        //创建UI界面  
        m_uiPanel = UIManager.CreatePanel("ui/ui7DayHeroGet.xml");

        //注册事件  
        UIButton buttonGuanBi = m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button) as UIButton;
        if (buttonGuanBi != null)
        {
            buttonGuanBi.m_pCallBack = new UIManager.UICallBackDelegate(OnClickClose);
        }

        m_uiPanel.SetCallBack("button_OK", OnClickGetHero);

        //获得UI组件  
        text_HeroNum_1 = m_uiPanel.GetObject("text_HeroNum_1", UIObject.UIObjectType.Text) as UIText;
        text_HeroNum_2 = m_uiPanel.GetObject("text_HeroNum_2", UIObject.UIObjectType.Text) as UIText;
        text_HeroNum_3 = m_uiPanel.GetObject("text_HeroNum_3", UIObject.UIObjectType.Text) as UIText;
        text_HeroNum_4 = m_uiPanel.GetObject("text_HeroNum_4", UIObject.UIObjectType.Text) as UIText;

        m_icon_Hero_1 = m_uiPanel.GetObject("icon_Hero_1", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_2 = m_uiPanel.GetObject("icon_Hero_2", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_3 = m_uiPanel.GetObject("icon_Hero_3", UIObject.UIObjectType.Icon) as UIIcon;
        m_icon_Hero_4 = m_uiPanel.GetObject("icon_Hero_4", UIObject.UIObjectType.Icon) as UIIcon;

        button_ChooseHero_1= m_uiPanel.GetObject("button_ChooseHero_1", UIObject.UIObjectType.Button) as UIButton;
        button_ChooseHero_2 = m_uiPanel.GetObject("button_ChooseHero_2", UIObject.UIObjectType.Button) as UIButton;
        button_ChooseHero_3 = m_uiPanel.GetObject("button_ChooseHero_3", UIObject.UIObjectType.Button) as UIButton;
        button_ChooseHero_4 = m_uiPanel.GetObject("button_ChooseHero_4", UIObject.UIObjectType.Button) as UIButton;

        // Each lambda passes a fixed slot number, so the four buttons share one handler and differ
        // only in the index they report.
        button_ChooseHero_1.m_pCallBack = (() =>
        {
            OnButtonChoose(1);
        });
        button_ChooseHero_2.m_pCallBack = (() =>
        {
            OnButtonChoose(2);
        });
        button_ChooseHero_3.m_pCallBack = (() =>
        {
            OnButtonChoose(3);
        });
        button_ChooseHero_4.m_pCallBack = (() =>
        {
            OnButtonChoose(4);
        });


        // The list and reader are rebuilt on every OnCreate, so opening the panel again reloads
        // the file instead of appending to the old rows.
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

        // Fields must be read in the same order as the CSV columns, because each NextUInt or
        // NextString call consumes the next column of the current line.
        while (m_csv.NextLine())
        {
            Day7Config config = new Day7Config();

            config.m_defineid = m_csv.NextUInt();
            config.m_day = m_csv.NextUInt();
            config.m_tabno = m_csv.NextUInt();
            config.m_tabstrid = m_csv.NextUInt();
            config.m_listitemstrid = m_csv.NextUInt();

            config.m_condtype = m_csv.NextUInt();
            config.m_param1 = m_csv.NextUInt();
            config.m_param2 = m_csv.NextUInt();
            config.m_param3 = m_csv.NextUInt();
            config.m_jumpto = m_csv.NextUInt();

            config.m_enclist = m_csv.NextString();

            m_listDay7Config.Add(config);
        }
        // Runs last because it needs both the loaded rows and the icon and text widgets fetched
        // above.
        CreateHeroIcon();
    }

    void CreateHeroIcon()
    {
        string str = null;
        // Reads the reward list of the row at index 115, so the file must supply at least 116
        // rows. The string is a flat run of dash-separated type-id-count triples.
        string arrTemp = m_listDay7Config[115].m_enclist;
        string[] arrRewardStr = arrTemp.Split('-');
        // Integer division drops any leftover parts; for example, 7 parts give 2 triples and the
        // seventh part is ignored.
        int nDropNum = arrRewardStr.Length / 3;
        for (int k = 0; k < nDropNum; k++)
        {
            // Regroups the parts as "type-id-count;" entries. For "1-1001-1-2-1002-3" this gives
            // "1-1001-1;2-1002-3;", whose split yields two entries plus a trailing empty one that
            // the loop below never reaches, because it stops at nDropNum.
            str = str + arrRewardStr[k * 3] + "-" + arrRewardStr[k * 3 + 1] + "-" + arrRewardStr[k * 3 + 2] + ";";
        }
        string[] arrStr = str.Split(';');

        for (int k = 0; k < nDropNum; k++)
        {
            string chars = arrStr[k];

            string[] arrOne = chars.Split('-');
            if (arrOne.Length < 3)
            {
                continue;
            }

            Item.Config rewardItem = null;

            // Each entry is ordered type, id, count; Convert.ToUInt32 throws on text that is not a
            // non-negative whole number.
            uint uItemID = Convert.ToUInt32(arrOne[1]);
            uint uItemNum = Convert.ToUInt32(arrOne[2]);
            uint uRewardType = Convert.ToUInt32(arrOne[0]);

            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uItemID);
            // A type/id pair that the reward manager cannot resolve leaves that slot's icon and
            // count unchanged.
            if (rewardItem == null)
            {
                continue;
            }
            // Entry k fills slot k+1; only the first four entries have a slot, and any later ones
            // are parsed but not shown.
            switch (k + 1)
            {
                case 1:
                    text_HeroNum_1.SetText("X" + uItemNum.ToString());
                    m_icon_Hero_1.LoadItem(rewardItem);
                    // rewardItem is declared inside the loop body, so each closure captures its
                    // own item rather than the last one loaded.
                    m_icon_Hero_1.m_pCallBack = (() =>
                    {
                        showAwardsInfo(rewardItem);
                    });
                    break;
                case 2:
                    text_HeroNum_2.SetText("X" + uItemNum.ToString());
                    m_icon_Hero_2.LoadItem(rewardItem);
                    m_icon_Hero_2.m_pCallBack = (() =>
                    {
                        showAwardsInfo(rewardItem);
                    });
                    break;
                case 3:

                    text_HeroNum_3.SetText("X" + uItemNum.ToString());
                    m_icon_Hero_3.LoadItem(rewardItem);
                    m_icon_Hero_3.m_pCallBack = (() =>
                    {
                        showAwardsInfo(rewardItem);
                    });
                    break;
                case 4:
                    text_HeroNum_4.SetText("X" + uItemNum.ToString());
                    m_icon_Hero_4.LoadItem(rewardItem);
                    m_icon_Hero_4.m_pCallBack = (() =>
                    {
                        showAwardsInfo(rewardItem);
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// Puts all four choice buttons back to state 0, so that after OnButtonChoose sets the chosen
    /// one to 1 exactly one button is highlighted.
    /// </summary>
    private void initButton()
    {
        button_ChooseHero_1.SetState(0);
        button_ChooseHero_2.SetState(0);
        button_ChooseHero_3.SetState(0);
        button_ChooseHero_4.SetState(0);
    }

    private void OnButtonChoose(int index)
    {
        initButton();
        // Stored before the highlight switch so the confirm handler always sees the latest choice.
        m_Hero_Num = index;

        switch (index)
        {
            case 1:
                button_ChooseHero_1.SetState(1);
                break;
            case 2:
                button_ChooseHero_2.SetState(1);
                break;
            case 3:
                button_ChooseHero_3.SetState(1);
                break;
            case 4:
                button_ChooseHero_4.SetState(1);
                break;
        }
    }

    private void OnClickGetHero()
    {
        // Confirm does nothing until a slot has been picked.
        if (m_Hero_Num == 0)
        {
            Debug.Log("Did not choose");
            return;
        }
        Debug.Log("OnClickGetHero:" + m_Hero_Num.ToString());

        CS_Day7GetEnc getheroinfo = new CS_Day7GetEnc();
        // Apart from the slot, every request field is a fixed value; the chosen slot number goes
        // into wujiangno unchanged.
        getheroinfo.day = 7;
        getheroinfo.tabno = 1;
        getheroinfo.defineid = 116;

        switch (m_Hero_Num)
        {
            case 1:
                getheroinfo.wujiangno = 1;
                break;
            case 2:
                getheroinfo.wujiangno = 2;
                break;
            case 3:
                getheroinfo.wujiangno = 3;
                break;
            case 4:
                getheroinfo.wujiangno = 4;
                break;
        }
        // The panel closes right after sending, without waiting for any reply.
        Network.Send(getheroinfo);

        //关闭  
        Close();

    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        // The shared item info window is handed the reward config that was bound when the icon was
        // filled.
        UIItemInfo UIItem = UIItemInfo.Instance();
        UIItem.showItemInfoLayer(rewardItem);
    }


    /// <summary>
    /// Releases the panel created in OnCreate.
    /// </summary>
    protected override void OnDestroy()
    {
        //销毁UI界面  
        m_uiPanel.Destroy();
    }

    /// <summary>  
    /// 退出界面  
    /// </summary>  
    private void OnClickClose()
    {
        //关闭  
        Close();
    }
}
