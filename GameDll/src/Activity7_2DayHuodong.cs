/*
 * Drives a seven-day activity window made of two panels: a main panel with seven day buttons and
 * their red markers, and a detail panel with four tabs over a scrolling list of tasks and rewards.
 * Per-entry state comes from ActivityManage.m_ListDay7_2Data and is joined by defineid to rows
 * read from config/day14.csv. OnCreate builds both panels and then calls dealDataList, which wires
 * the controls, parses the CSV and opens the latest unlocked day; that goes through OnButtonDay,
 * OnButtonTop, CreateListView and CreateIcon. Claim and buy clicks send CS_Day14GetEnc, and
 * OnUpdateLingqu applies the server's answer. OnUpdate ticks the countdowns and list arrows every
 * frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// 7天活动
/// </summary>
class Activity7_2DayHuodong : IGameUI<Activity7_2DayHuodong>
{
    /// <summary>
    /// Detail panel loaded from ui/ui7_2DayHuodong.xml. It holds the tabs, both reward lists, the
    /// help button and the countdown texts, and dealDataList returns at once if it is still null.
    /// </summary>
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Points at whichever list object is current: "list_7Day" or "list_7Day_2". OnButtonTop and
    /// CreateListView reassign it on every tab change, so never cache it outside this class.
    /// </summary>
    private UIList list_7Day = null; 
    /// <summary>
    /// The four tab buttons. Selecting a tab puts its button into state 2 and all others into state
    /// 0; the btn_name_ buttons below mirror them and call OnButtonTop with the same index.
    /// </summary>
    private UIButton btn_Top1 = null;
    private UIButton btn_Top2 = null;
    private UIButton btn_Top3 = null;
    private UIButton btn_Top4 = null;

    /// <summary>
    /// Second button for each tab. OnButtonDay reloads its images from the iconup/icondown columns
    /// of the matching day14.csv row.
    /// </summary>
    private UIButton btn_name_1 = null;
    private UIButton btn_name_2 = null;
    private UIButton btn_name_3 = null;
    private UIButton btn_name_4 = null;

    /// <summary>
    /// Highlight images, shown only for the selected tab and hidden for the other three by
    /// OnButtonTop.
    /// </summary>
    private UIImage button_Btn_Top1_select = null;
    private UIImage button_Btn_Top2_select = null;
    private UIImage button_Btn_Top3_select = null;
    private UIImage button_Btn_Top4_select = null;

    /// <summary>
    /// Images toggled together with the highlight images: visible only on the selected tab.
    /// </summary>
    private UIImage zuojiantou1 = null;
    private UIImage zuojiantou2 = null;
    private UIImage zuojiantou3 = null;
    private UIImage zuojiantou4 = null;

    /// <summary>
    /// Reader for config/day14.csv. dealDataList replaces it on every call before parsing.
    /// </summary>
    private CSVReader m_csv = null;

    /// <summary>
    /// Rows of day14.csv. After dealDataList they are reordered and filtered by sortlistDay7, so
    /// their order follows entry state, not file order.
    /// </summary>
    private List<Day14Config> m_listDay14Config;

    /// <summary>
    /// Day now shown, from 1 to 7. It is written only by OnButtonDay (and set to 1 in dealDataList)
    /// and read by OnButtonTop, CreateListView, judgeRed and the buy handlers to filter rows.
    /// </summary>
    private int m_dayNum = 0;//当前天数

    /// <summary>
    /// Highest unlocked day, copied from ActivityManage.m_7_2curday. dealDataList indexes the day
    /// buttons with it minus one, so it must lie between 1 and 7 when data is present.
    /// </summary>
    private int m_dayNum_Max = 0;//最多天数

    /// <summary>
    /// The three lists below are filled in one loop in dealDataList, so index i in each of them,
    /// and in m_Red_Day_List, always refers to day i + 1.
    /// </summary>
    private List<UIButton> m_button_Day_Array = new List<UIButton>();

    private List<UIImage> m_image_Day_State0 = new List<UIImage>();

    private List<UIImage> m_image_Day_State1 = new List<UIImage>();

    private UIButton button_help = null;
    private UIPanel m_uiPanel_Half = null;
    private UIPanel m_uiPanel_GetHero = null;

    /// <summary>
    /// Static, so it outlives this window. GoTo fills it with the current day and tab just before
    /// asking PayManager for the item list.
    /// </summary>
    static internal Day7JumpConfig m_Day7JumpConfig = null;
    /// <summary>
    /// After dealDataList this is the same list object as ActivityManage.m_ListDay7_2Data, so the
    /// reordering in OnButtonTop and the replacement in OnUpdateLingqu also change the shared list.
    /// </summary>
    List<Day7DataItem> m_ListDay7_2Data = new List<Day7DataItem>();

    /// <summary>
    /// Pairs each defineid with the list element that got a claim or buy button in CreateListView.
    /// OnUpdateLingqu uses it to restyle that row when the server answers.
    /// </summary>
    List<ElementTmp> m_element_Note = null;

    private int m_Change_Show = 0;

    /// <summary>
    /// Seconds gathered from frame times by CountDownTime. Each countdown tick subtracts one
    /// second, so any fraction carries over to the next tick.
    /// </summary>
    private float m_add_time = 0.0f;
    /// <summary>
    /// text_7Day2 and text_7Day4 exist on both panels. CountDownTime writes the same countdown to
    /// each pair so the two views agree.
    /// </summary>
    private UIText text_7Day2 = null;
    private UIText text_7Day4 = null;
    private UIText text_7Day2_Main = null;
    private UIText text_7Day4_Main = null;

    /// <summary>
    /// Red markers on the four tabs. judgeRed addresses them as index tab - 1.
    /// </summary>
    List<UIImage> m_Red_Img_List = new List<UIImage>();

    /// <summary>
    /// Red markers on the seven day buttons, index day - 1. Their rects are moved between the left
    /// and the right position when the selected day changes.
    /// </summary>
    List<UIImage> m_Red_Day_List = new List<UIImage>();

    /// <summary>
    /// The half-price buy button last pressed. OnUpdateLingqu needs it to disable the button once
    /// the server reports the purchase as done.
    /// </summary>
    private UIButton m_Btn_Buy_Half = null;
    /// <summary>
    /// Rows of config/getway.csv, filled at the end of dealDataList.
    /// </summary>
    private List<GetwayConfig> m_Getway_List = new List<GetwayConfig>();

    /// <summary>
    /// Static flags, index day - 1. A flag is set when that day's tab 4 panel is opened. From then
    /// on judgeRed and judgeDayRed ignore that day's tab 4 entries, so opening the panel once
    /// clears their red marker for as long as the process runs.
    /// </summary>
    static internal bool[] m_openOver = new bool[7];

    /// <summary>
    /// One row of getway.csv. Fields are read in declaration order, except m_shopItemId, which is
    /// always set to 0 and not read from the file.
    /// </summary>
    internal class GetwayConfig
    {
        internal uint m_uID;					//id
        internal uint m_uUIID;				    //ui跳转
        internal string m_strName;				//名称
        internal string m_uIconID;				//图标
        internal string m_strDesc;				//描述
        internal uint m_uLevelLimit;			//等级限制
        internal uint m_uHardLevel;			    //开启难度
        internal uint m_shopItemId;
    }
    
    /// <summary>
    /// One row of day14.csv, read column by column in this order. m_enclist is a hyphen-separated
    /// run of reward triples: type, item id, count. m_param1 is the base price, m_param2 the buy
    /// limit and m_param3 the discount percent used on tab 3; tab 4 charges half of m_param1.
    /// </summary>
    internal class Day14Config
    {
        internal uint m_defineid;//定义ID
        internal uint m_day;//天数
        internal uint m_tabno;//分页
        internal uint m_tabstrid;
        internal uint m_listitemstrid;
        internal uint m_condtype;
        internal uint m_param1;
        internal uint m_param2;
        internal uint m_param3;
        internal uint m_jumpto;
        internal string m_enclist;
        internal string m_iconup;
        internal string m_icondown;
    }

    /// <summary>
    /// Remembers which list element shows the claim or buy button for a given defineid.
    /// </summary>
    internal class ElementTmp
    {
        internal uint defineid_Tmp;
        internal UIList.Element m_element_Tmp;
    }

    /// <summary>
    /// Day and tab saved by GoTo before the pay item list is requested.
    /// </summary>
    internal class Day7JumpConfig
    {
        internal int m_day;
        internal int m_tabNo;

    }

    /// <summary>
    /// The order of steps matters. dealDataList returns early unless both panels exist, so they are
    /// created first, and the network handler is registered before any request can be sent from the
    /// list.
    /// </summary>
    protected override void OnCreate()
    {
        Network.Register((ushort)PD.CK_UPDATE_DAY14_LINGQU, OnUpdateLingqu);

        m_element_Note = new List<ElementTmp>();

        // The main panel's starting position is saved because CloseDay7Main moves the panel far
        // off screen and OnClickRetrunMain puts it back at these coordinates.
        m_uiPanelMain = UIManager.CreatePanel("ui/ui7_2Daymain.xml");

        m_uiPanelMain_Pos.x = m_uiPanelMain.m_fX;
        m_uiPanelMain_Pos.y = m_uiPanelMain.m_fY;

        m_uiPanelMain.m_bEventInRect = false;

        m_uiPanel = UIManager.CreatePanel("ui/ui7_2DayHuodong.xml");

        // Header text that OnButtonDay fills with the "DAY7_<day>" string. It must be fetched
        // before dealDataList, which calls OnButtonDay.
        m_whatdays = (UIText)m_uiPanel.GetObject("whatdays", UIObject.UIObjectType.Text); 

        UIObject3D girl_Effect = (UIObject3D)m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D); 

        girl_Effect.Load(22161, false, 0);
        girl_Effect.m_bChangeAnim = false;
        girl_Effect.m_initRotation = Quaternion.Euler(new Vector3(0.0f, 170.0f, 0.0f));

        // Hands this instance to ActivityManage before the data list is read.
        ActivityManage.setActivity7_2DayData(this);

        // Wires every control, loads both CSV files and opens the latest unlocked day.
        dealDataList();

        m_Move_Btn_Bool = true;
        
        // This indexes the seventh day button, so it runs only when dealDataList has filled all
        // seven buttons.
        if (m_button_Day_Array.Count > 6)
        {
            m_starPos = new Vector2(m_button_Day_Array[6].m_fInitX, m_button_Day_Array[6].m_fInitY);
        }

        // Money bar with three entries, positioned by ShowMoneyInfo and then parented to the main
        // panel so it moves with it.
        List<UIMoneyInfoList.MoneyType> moneyinfolist0 = new List<UIMoneyInfoList.MoneyType>();
        moneyinfolist0.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        moneyinfolist0.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyinfolist0.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyinfolist0, 450, 0, true);

        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanelMain);

        // m_bPost is static, so the open-activity post is sent once per process run, not once per
        // window open.
        if (!m_bPost)
        {
            m_bPost = true;
            PostInfo.Post(PostInfo.EPostType.OPEN_7DAY_ACTIVITY);
        }

        // Scroll hint arrows. Both start hidden, and judgeArrowShow shows or hides them every
        // frame based on the list scroll.
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);

        m_ListArrowObj.LoadUIEffect(111);
        m_ListShangObj.LoadUIEffect(112);

        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
    }

    /// <summary>
    /// Lets callers read the day and tab now shown, for example to reopen the window on the same
    /// view.
    /// </summary>
    internal int getDayChoose()
    {
        return m_dayNum;
    }

    internal int getTabChoose()
    {
        return m_Mark_Top_Num;
    }

    /// <summary>
    /// Reading and writing the slider of whichever list is current lets a caller save and restore
    /// the scroll position across a rebuild.
    /// </summary>
    internal float GetListSlider()
    {
        return list_7Day.m_fSliderValue;
    }
    internal void SetListSlider(float fSlider)
    {
        list_7Day.m_Scroll.SetSlider(fSlider);
    }

    /// <summary>
    /// Builds the whole interactive state. It collects the day markers, closes and day buttons,
    /// reads the shared entry list and stops there when that list is empty, then wires the tabs,
    /// parses day14.csv, opens day m_dayNum_Max, sorts the config, selects tab 1, sets the day
    /// markers and finally loads getway.csv.
    /// </summary>
    internal void dealDataList()
    {
        if (m_uiPanelMain == null)
        {
            return;
        }

        if (m_uiPanel == null)
        {
            return;
        }

        // Day markers are collected before the empty-data check, so m_Red_Day_List has seven
        // entries even when the method stops early. For j = 0 the name is "hd_gantanhao1".
        for (int j = 0; j < 7; j++)
        {
            string name1 = "hd_gantanhao" + (j + 1).ToString();

            UIImage adbg1 = (UIImage)m_uiPanelMain.GetObject(name1, UIObject.UIObjectType.Image); ;

            m_Red_Day_List.Add(adbg1);
        }

        // The first day marker's rect is the reference for all seven. The right position is the
        // same rect moved 20 units, matching the shift in UpdateButtonRedPoint; left 100 and right
        // 140 give 120 and 160.
        m_leftRedPosition_Left = m_Red_Day_List[0].m_Rect.m_fLeft;

        m_leftRedPosition_Right = m_Red_Day_List[0].m_Rect.m_fRight;

        m_rightRedPosition_Left = m_Red_Day_List[0].m_Rect.m_fLeft + 20.0f;

        m_rightRedPosition_Right = m_Red_Day_List[0].m_Rect.m_fRight + 20.0f;

        // The main panel's close button ends the whole window, while the detail panel's
        // button_close only brings the main panel back.
        UIButton bclose = (UIButton)m_uiPanelMain.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (bclose != null)
        {
            bclose.m_pCallBack = OnClickClose;
            bclose.m_strAudio = null;
        }

        UIButton button_close = (UIButton)m_uiPanel.GetObject("button_close", UIObject.UIObjectType.Button);
        if (button_close != null)
        {
            button_close.m_pCallBack = OnClickRetrunMain;
            button_close.m_strAudio = null;
        }

        list_7Day = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
        text_7Day2 = (UIText)m_uiPanel.GetObject("text_7Day2", UIObject.UIObjectType.Text);
        text_7Day4 = (UIText)m_uiPanel.GetObject("text_7Day4", UIObject.UIObjectType.Text);
        text_7Day2_Main = (UIText)m_uiPanelMain.GetObject("text_7Day2", UIObject.UIObjectType.Text);
        text_7Day4_Main = (UIText)m_uiPanelMain.GetObject("text_7Day4", UIObject.UIObjectType.Text);

        
        // Takes the list by reference, so changes made here are seen by ActivityManage and the
        // reverse.
        m_ListDay7_2Data = ActivityManage.m_ListDay7_2Data;

        if (m_ListDay7_2Data == null || m_ListDay7_2Data.Count == 0)
        {
            return;
        }

        string name = null;
        string name0 = null;
        string name2 = null;
        // The three day lists are emptied before refilling so that a repeat call still leaves
        // exactly seven entries, index-aligned with m_Red_Day_List.
        if (m_button_Day_Array != null)
        {
            m_button_Day_Array.Clear();
        }
        if (m_image_Day_State0 != null)
        {
            m_image_Day_State0.Clear();
        }

        if (m_image_Day_State1 != null)
        {
            m_image_Day_State1.Clear();
        }

        for (uint i = 0; i < 7; i++)
        {
            // For i = 0 the names are "button_1_Day", "image_1_Day" and "image_1_Dayxz": the
            // button, its normal image and its selected image.
            name = "button_" + (i + 1) + "_Day";
            name0 = "image_" + (i + 1) + "_Day";
            name2 = "image_" + (i + 1) + "_Dayxz";

            UIButton button_Day = (UIButton)m_uiPanelMain.GetObject(name, UIObject.UIObjectType.Button);

            m_button_Day_Array.Add(button_Day);

            UIImage image_Day_State0 = (UIImage)m_uiPanelMain.GetObject(name0, UIObject.UIObjectType.Image);

            m_image_Day_State0.Add(image_Day_State0);

            UIImage image_Day_State1 = (UIImage)m_uiPanelMain.GetObject(name2, UIObject.UIObjectType.Image);

            m_image_Day_State1.Add(image_Day_State1);
        }

        // Starts at 1. The call to OnButtonDay below moves it to the latest unlocked day.
        m_dayNum = 1;

        m_dayNum_Max = (int)ActivityManage.m_7_2curday;

        // Days past the unlocked maximum get the locked image set. With a maximum of 3, buttons 4
        // to 7 are loaded with it.
        for (int i = 0; i < m_button_Day_Array.Count; i++)
        {
            if (i + 1 > m_dayNum_Max)
            {
                m_button_Day_Array[i].Load("day7_zuoceanniu2", "day7_zuoceanniu4", "day7_zuoceanniu4");
            }
        }

        // Any previous effect is destroyed before the object is fetched again, so repeated calls
        // do not stack effects.
        if (m_icon_Effect != null)
        {
            m_icon_Effect.Destroy();
            m_icon_Effect = null;
        }

        m_icon_Effect = (UIObject3D)m_uiPanelMain.GetObject("icon_Effect", UIObject.UIObjectType.Object3D);
        m_icon_Effect.LoadUIEffect(109);
        // The effect sits on the latest unlocked day's button, moved 4 left and 5 up. A maximum of
        // 0 would index -1 here and throw ArgumentOutOfRangeException.
        float x = m_button_Day_Array[m_dayNum_Max - 1].m_fInitX;
        float y = m_button_Day_Array[m_dayNum_Max - 1].m_fInitY;
        m_icon_Effect.SetPosition(x - 4, y - 5);
        m_icon_Effect.m_initRotation = Quaternion.Euler(new Vector3(0.0f, 360.0f, 0.0f));
        m_icon_Effect.SetVisible(false);

        // index_Onbtn is a new local on each pass, so every delegate keeps its own day. A C#
        // for-loop variable is shared by all passes, and capturing i directly would give every
        // button the value 7.
        for (uint i = 0; i < 7; i++)
        {
            int index_Onbtn = (int)i;
            m_button_Day_Array[index_Onbtn].m_pCallBack = delegate
            {
                OnButtonDay(index_Onbtn + 1);
            };

            // Any change of a day button's state lays out all seven markers and images again
            // through OnRedPointStateChanged.
            m_button_Day_Array[index_Onbtn].m_pChangeStateCallBack = OnRedPointStateChanged;
        }

        button_help = (UIButton)m_uiPanel.GetObject("button_help", UIObject.UIObjectType.Button);

        button_help.m_pCallBack = delegate
        {
            OnButtonHelp();
        };

        btn_Top1 = (UIButton)m_uiPanel.GetObject("button_Btn_Top1", UIObject.UIObjectType.Button);
        btn_Top2 = (UIButton)m_uiPanel.GetObject("button_Btn_Top2", UIObject.UIObjectType.Button);
        btn_Top3 = (UIButton)m_uiPanel.GetObject("button_Btn_Top3", UIObject.UIObjectType.Button);
        btn_Top4 = (UIButton)m_uiPanel.GetObject("button_Btn_Top4", UIObject.UIObjectType.Button);

        btn_name_1 = (UIButton)m_uiPanel.GetObject("btn_name_1", UIObject.UIObjectType.Button);
        btn_name_2 = (UIButton)m_uiPanel.GetObject("btn_name_2", UIObject.UIObjectType.Button);
        btn_name_3 = (UIButton)m_uiPanel.GetObject("btn_name_3", UIObject.UIObjectType.Button);
        btn_name_4 = (UIButton)m_uiPanel.GetObject("btn_name_4", UIObject.UIObjectType.Button);

        // Tab buttons and name buttons route to the same OnButtonTop index, so either one selects
        // the tab.
        btn_Top1.m_pCallBack = delegate
        {
            OnButtonTop(1);
        };
        btn_Top2.m_pCallBack = delegate
        {
            OnButtonTop(2);
        };
        btn_Top3.m_pCallBack = delegate
        {
            OnButtonTop(3);
        };
        btn_Top4.m_pCallBack = delegate
        {
            OnButtonTop(4);
        };

        btn_name_1.m_pCallBack = delegate
        {
            OnButtonTop(1);
        };
        btn_name_2.m_pCallBack = delegate
        {
            OnButtonTop(2);
        };
        btn_name_3.m_pCallBack = delegate
        {
            OnButtonTop(3);
        };
        btn_name_4.m_pCallBack = delegate
        {
            OnButtonTop(4);
        };

        button_Btn_Top1_select = (UIImage)m_uiPanel.GetObject("button_Btn_Top1_select", UIObject.UIObjectType.Image);
        button_Btn_Top2_select = (UIImage)m_uiPanel.GetObject("button_Btn_Top2_select", UIObject.UIObjectType.Image);
        button_Btn_Top3_select = (UIImage)m_uiPanel.GetObject("button_Btn_Top3_select", UIObject.UIObjectType.Image);
        button_Btn_Top4_select = (UIImage)m_uiPanel.GetObject("button_Btn_Top4_select", UIObject.UIObjectType.Image);

        zuojiantou1 = (UIImage)m_uiPanel.GetObject("zuojiantou1", UIObject.UIObjectType.Image);
        zuojiantou2 = (UIImage)m_uiPanel.GetObject("zuojiantou2", UIObject.UIObjectType.Image);
        zuojiantou3 = (UIImage)m_uiPanel.GetObject("zuojiantou3", UIObject.UIObjectType.Image);
        zuojiantou4 = (UIImage)m_uiPanel.GetObject("zuojiantou4", UIObject.UIObjectType.Image);

        // The old config list is emptied and replaced, so a repeat call parses the file again
        // instead of appending to the old rows.
        if (m_listDay14Config != null)
        {
            m_listDay14Config.Clear();
        }

        if (m_csv != null)
        {
            m_csv = null;
        }

        m_csv = new CSVReader("config/day14.csv");

        m_listDay14Config = new List<Day14Config>();

        // Columns are consumed strictly in order. Adding or moving a CSV column means changing
        // this sequence and the Day14Config fields together.
        while (m_csv.NextLine())
        {
            Day14Config day14Config = new Day14Config();

            day14Config.m_defineid = m_csv.NextUInt();

            day14Config.m_day = m_csv.NextUInt();

            day14Config.m_tabno = m_csv.NextUInt();

            day14Config.m_tabstrid = m_csv.NextUInt();

            day14Config.m_listitemstrid = m_csv.NextUInt();

            day14Config.m_condtype = m_csv.NextUInt();

            day14Config.m_param1 = m_csv.NextUInt();

            day14Config.m_param2 = m_csv.NextUInt();

            day14Config.m_param3 = m_csv.NextUInt();

            day14Config.m_jumpto = m_csv.NextUInt();

            day14Config.m_enclist = m_csv.NextString();

            day14Config.m_iconup = m_csv.NextString();

            day14Config.m_icondown = m_csv.NextString();

            m_listDay14Config.Add(day14Config);
        }

        // OnButtonDay runs on the raw CSV order and already builds tab 1. sortlistDay7 then
        // reorders the config by entry state, and the second OnButtonTop(1) builds the list again
        // from the sorted rows.
        OnButtonDay(m_dayNum_Max);

        sortlistDay7();


        OnButtonTop(1);

        judgeDayRed();

        // Each getway row is read in column order: id, UI id, name, icon, description, level
        // limit, difficulty.
        CSVReader csv = new CSVReader("config/getway.csv");
        while (csv.NextLine())
        {
            uint uID = csv.NextUInt();
            GetwayConfig cfg = new GetwayConfig();
            cfg.m_uID = uID;
            cfg.m_uUIID = csv.NextUInt();
            cfg.m_strName = csv.NextString();
            cfg.m_uIconID = csv.NextString(); ;
            cfg.m_strDesc = csv.NextString();
            cfg.m_uLevelLimit = csv.NextUInt();
            cfg.m_uHardLevel = csv.NextUInt();
            cfg.m_shopItemId = 0;
            m_Getway_List.Add(cfg);
        }

    }
    
    /// <summary>
    /// Set as the state-change callback of every day button. It refreshes all seven, so a single
    /// change keeps the whole column consistent.
    /// </summary>
    void OnRedPointStateChanged()
    {
        for (int i = 0; i < 7; ++i)
        {
            UpdateButtonRedPoint(m_button_Day_Array[i], m_Red_Day_List[i], m_image_Day_State0[i], m_image_Day_State1[i]);
        }
    }

    /// <summary>
    /// A selected button (state not 0) moves the marker 20 units right of its initial spot and
    /// swaps to the selected image. For state 0 the marker goes back to its initial spot, and the
    /// images are left as they are for OnButtonDay to reset. SetPosition is called only when the
    /// position differs.
    /// </summary>
    void UpdateButtonRedPoint(UIButton btn, UIObject red, UIImage state0, UIImage state1)
    {
        // 每一天的按钮状态分两种：选中／未选中， 外加一个小红点
        // 选中：小红点右移，并且按钮图换样式
        // 未选中：小红点原始位置
        float x = red.m_fInitX;
        float y = red.m_fInitY;
        if (btn.m_nState != 0)
        {
            x += 20f;
            state0.SetVisible(false);
            state1.SetVisible(true);
        }

        if (x != red.m_Rect.m_fLeft || y != red.m_Rect.m_fTop)
        {
            red.SetPosition(x, y);
        }
    }

    /// <summary>
    /// Switches the view to day index_Day, which must be 1 to 7. For a locked day it shows a tip
    /// but still shows that day; OnButtonTop then refuses tabs 2 and 3 for it.
    /// </summary>
    internal void OnButtonDay(int index_Day)
    {
        //按钮是否可以点击
        if (index_Day > m_dayNum_Max)
        {
            TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
        }

        // Every button gets its image set again: locked for days past the maximum, normal
        // otherwise, and day 7 always gets its own set, which overrides both. Then all are reset
        // to state 0 with the unselected image.
        for (int i = 0; i < m_button_Day_Array.Count; i++)
        {
            if (i + 1 > m_dayNum_Max)
            {
                m_button_Day_Array[i].Load("day7_zuoceanniu2", "day7_zuoceanniu4", "day7_zuoceanniu4");
            }
            else
            {
                m_button_Day_Array[i].Load("day7_zuoceanniu0", "day7_zuoceanniu1", "day7_zuoceanniu2");
            }

            if (i + 1 == 7)	//来自图片要求
            {
                m_button_Day_Array[i].Load("day7_zuoceanniu3", "day7_zuoceanniu5", "day7_zuoceanniu5");
            }

            m_button_Day_Array[i].SetState(0);
            m_image_Day_State0[i].SetVisible(true);
            m_image_Day_State1[i].SetVisible(false);
        }

        m_button_Day_Array[index_Day - 1].SetState(1);

        UnityEngine.Debug.Log("m_Red_Day_List[index_Day - 1].m_Rect.m_fLeft:" + m_Red_Day_List[index_Day - 1].m_Rect.m_fLeft);

        UnityEngine.Debug.Log("m_Red_Day_List[index_Day - 1].m_Rect.m_fRight:" + m_Red_Day_List[index_Day - 1].m_Rect.m_fRight);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // All markers go to the left position first, then only the selected day's marker moves
        // right. Only the left and right edges change; top and bottom stay.
        for (int j = 0; j < 7; j++)
        {
            setRedPositionLeft(m_Red_Day_List[j]);

        }

        setRedPositionRight(m_Red_Day_List[index_Day - 1]);

        m_image_Day_State0[index_Day - 1].SetVisible(false);

        m_image_Day_State1[index_Day - 1].SetVisible(true);

        // Header text comes from a key built from the day, so day 3 reads "DAY7_3".
        m_whatdays.SetText(string.Format(StringManager.GetString("DAY7_" + index_Day.ToString())));


        // For each tab of this day, the tab name button takes its images from the config row of
        // the entry. m_tabRecord holds the last tab handled, so only runs of consecutive entries
        // with the same tab are skipped: tabs 1,1,2 load twice, while 1,2,1 load three times.
        int m_tabRecord = 0;
        for (int i = 0; i < m_ListDay7_2Data.Count; i++)
        {
            if (m_ListDay7_2Data[i].day == index_Day && m_ListDay7_2Data[i].tabno == 1) //第一页
            {
                if (m_tabRecord == m_ListDay7_2Data[i].tabno)
                {
                    continue;
                }

                m_tabRecord = m_ListDay7_2Data[i].tabno;

                for (int j = 0; j < m_listDay14Config.Count; j++)
                {
                    if (m_listDay14Config[j].m_defineid == m_ListDay7_2Data[i].defineid)
                    {
                        btn_name_1.Load(m_listDay14Config[j].m_iconup, m_listDay14Config[j].m_icondown, m_listDay14Config[j].m_icondown);
                    }
                }
            }
            else if (m_ListDay7_2Data[i].day == index_Day && m_ListDay7_2Data[i].tabno == 2) //第二页
            {
                if (m_tabRecord == m_ListDay7_2Data[i].tabno)
                {
                    continue;
                }

                m_tabRecord = m_ListDay7_2Data[i].tabno;

                for (int j = 0; j < m_listDay14Config.Count; j++)
                {
                    if (m_listDay14Config[j].m_defineid == m_ListDay7_2Data[i].defineid)
                    {
                        btn_name_2.Load(m_listDay14Config[j].m_iconup, m_listDay14Config[j].m_icondown, m_listDay14Config[j].m_icondown);
                    }
                }
            }
            else if (m_ListDay7_2Data[i].day == index_Day && m_ListDay7_2Data[i].tabno == 3)//第三页
            {
                if (m_tabRecord == m_ListDay7_2Data[i].tabno)
                {
                    continue;
                }
                m_tabRecord = m_ListDay7_2Data[i].tabno;

                for (int j = 0; j < m_listDay14Config.Count; j++)
                {
                    if (m_listDay14Config[j].m_defineid == m_ListDay7_2Data[i].defineid)
                    {
                        btn_name_3.Load(m_listDay14Config[j].m_iconup, m_listDay14Config[j].m_icondown, m_listDay14Config[j].m_icondown);
                    }
                }
            }
            else if (m_ListDay7_2Data[i].day == index_Day && m_ListDay7_2Data[i].tabno == 4) //第四页
            {
                if (m_tabRecord == m_ListDay7_2Data[i].tabno)
                {
                    continue;
                }
                m_tabRecord = m_ListDay7_2Data[i].tabno;

                for (int j = 0; j < m_listDay14Config.Count; j++)
                {
                    if (m_listDay14Config[j].m_defineid == m_ListDay7_2Data[i].defineid)
                    {
                        btn_name_4.Load(m_listDay14Config[j].m_iconup, m_listDay14Config[j].m_icondown, m_listDay14Config[j].m_icondown);
                    }
                }
            }
            else
            {
                continue;
            }
        }


        // Tab labels come from each config row's tabstrid. Tab 1 gets a colour prefix. When
        // several rows share a day and tab, the last one in list order sets the label.
        UIText text_top_1 = (UIText)m_uiPanel.GetObject("text_top_1", UIObject.UIObjectType.Text);
        UIText text_top_2 = (UIText)m_uiPanel.GetObject("text_top_2", UIObject.UIObjectType.Text);
        UIText text_top_3 = (UIText)m_uiPanel.GetObject("text_top_3", UIObject.UIObjectType.Text);
        UIText text_top_4 = (UIText)m_uiPanel.GetObject("text_top_4", UIObject.UIObjectType.Text);

        for (int j = 0; j < m_listDay14Config.Count; j++)
        {
            if (m_listDay14Config[j].m_day == (uint)index_Day && m_listDay14Config[j].m_tabno == 1)
            {
                text_top_1.SetText("#cfef00d" + StringManager.GetString(m_listDay14Config[j].m_tabstrid.ToString()));
            }
            else if (m_listDay14Config[j].m_day == (uint)index_Day && m_listDay14Config[j].m_tabno == 2)
            {
                text_top_2.SetText(StringManager.GetString(m_listDay14Config[j].m_tabstrid.ToString()));
            }
            else if (m_listDay14Config[j].m_day == (uint)index_Day && m_listDay14Config[j].m_tabno == 3)
            {
                text_top_3.SetText(StringManager.GetString(m_listDay14Config[j].m_tabstrid.ToString()));
            }
            else if (m_listDay14Config[j].m_day == (uint)index_Day && m_listDay14Config[j].m_tabno == 4)
            {
                text_top_4.SetText(StringManager.GetString(m_listDay14Config[j].m_tabstrid.ToString()));
            }
            else
            {
                continue;
            }
        }

        // m_dayNum is updated only after the labels are set and before OnButtonTop, which filters
        // rows by it.
        m_dayNum = index_Day;

        OnButtonTop(1);

        // Tab markers and day markers are worked out again for the new day.
        judgeRed();

        judgeDayRed();
    }

    /// <summary>
    /// Sets only the horizontal edges of the rect, using the positions taken from day 1's marker in
    /// dealDataList.
    /// </summary>
    private void setRedPositionLeft(UIObject obj)
    {
        obj.m_Rect.m_fLeft = m_leftRedPosition_Left;

        obj.m_Rect.m_fRight = m_leftRedPosition_Right;
    }

    private void setRedPositionRight(UIObject obj)
    {
        obj.m_Rect.m_fLeft = m_rightRedPosition_Left;

        obj.m_Rect.m_fRight = m_rightRedPosition_Right;
    }

    /// <summary>
    /// Selects tab index (1 to 4) for the current day. Tabs 2 and 3 are refused with a tip while
    /// the day is past ActivityManage.m_7_2curday. Otherwise it highlights the tab, regroups the
    /// shared entries, picks the list object, opens or closes the half-price panel and builds the
    /// rows.
    /// </summary>
    internal void OnButtonTop(int index)
    {
        if (index == 2 || index == 3)
        {
            if (m_dayNum > (int)ActivityManage.m_7_2curday)
            {
                TipsManage.ShowTips(StringManager.GetString("T5_LIMIT_FUNCTION_TIPS"));
                return;
            }
        }

        // Every tab control is reset before the selected one is raised. An index outside 1 to 4
        // leaves all of them unselected but still rebuilds the list.
        btn_Top1.SetState(0);
        btn_Top2.SetState(0);
        btn_Top3.SetState(0);
        btn_Top4.SetState(0);

        btn_name_1.SetState(0);
        btn_name_2.SetState(0);
        btn_name_3.SetState(0);
        btn_name_4.SetState(0);

        button_Btn_Top1_select.SetVisible(false);
        button_Btn_Top2_select.SetVisible(false);
        button_Btn_Top3_select.SetVisible(false);
        button_Btn_Top4_select.SetVisible(false);

        zuojiantou1.SetVisible(false);
        zuojiantou2.SetVisible(false);
        zuojiantou3.SetVisible(false);
        zuojiantou4.SetVisible(false);

        if (index == 1)
        {
            btn_Top1.SetState(2);

            btn_name_1.SetState(2);


            button_Btn_Top1_select.SetVisible(true);

            zuojiantou1.SetVisible(true);

        }
        else if (index == 2)
        {
            btn_Top2.SetState(2);
            btn_name_2.SetState(2);

            button_Btn_Top2_select.SetVisible(true);
            zuojiantou2.SetVisible(true);

        }
        else if (index == 3)
        {
            btn_Top3.SetState(2);

            btn_name_3.SetState(2);

            button_Btn_Top3_select.SetVisible(true);
            zuojiantou3.SetVisible(true);

        }
        else if (index == 4)
        {
            btn_Top4.SetState(2);

            btn_name_4.SetState(2);


            button_Btn_Top4_select.SetVisible(true);
            zuojiantou4.SetVisible(true);

        }
        else
        {

        }

        // Stored for getTabChoose, GoTo and judgeArrowShow.
        m_Mark_Top_Num = index;

        // A stable regrouping of the whole shared list: GetEnc entries first, then Jump and any
        // other state, then Already, each group in its previous order. Show states 3,1,2 become
        // 2,1,3.
        List<Day7DataItem> activeList = new List<Day7DataItem>();
        List<Day7DataItem> unActiveList = new List<Day7DataItem>();
        List<Day7DataItem> hasActiveList = new List<Day7DataItem>();
        for (int i = 0; i < m_ListDay7_2Data.Count; i++)
        {
            if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.GetEnc)
            {
                activeList.Add(m_ListDay7_2Data[i]);
            }
            else if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.Jump)
            {
                unActiveList.Add(m_ListDay7_2Data[i]);
            }
            else if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.Already)
            {
                hasActiveList.Add(m_ListDay7_2Data[i]);
            }
            else { unActiveList.Add(m_ListDay7_2Data[i]); }
        }

        m_ListDay7_2Data.Clear();

        m_ListDay7_2Data.AddRange(activeList);
        m_ListDay7_2Data.AddRange(unActiveList);
        m_ListDay7_2Data.AddRange(hasActiveList);
        

        // The old list is cleared before switching. Tabs 2 and 3 use "list_7Day_2" and all others
        // use "list_7Day", with the other object hidden.
        if (list_7Day != null)
        {
            list_7Day.Clear();
            list_7Day = null;
        }

        if (index == 2 || index == 3)
        {
            UIList list_7Day1 = (UIList)m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
            list_7Day1.SetVisible(false);
            list_7Day = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
            list_7Day.SetVisible(true);
        }
        else
        {
            UIList list_7Day1 = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
            list_7Day1.SetVisible(false);
            list_7Day = (UIList)m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
            list_7Day.SetVisible(true);
        }
       

        
        string enc = null;

        List<string> str = new List<string>();

        List<int> configOrd = new List<int>();

        for (int i = 0; i < m_listDay14Config.Count; i++)
        {
            if (m_listDay14Config[i].m_day == (uint)m_dayNum && m_listDay14Config[i].m_tabno == index)
            {
                enc = enc + m_listDay14Config[i].m_enclist + ";";

                str.Add(m_listDay14Config[i].m_enclist);

                configOrd.Add(i);
            }
        }

        // Tab 4 has the same value as Exchange, so this branch opens the half-price panel. It
        // hides the list, sets m_openOver for the day and refreshes markers so the day's tab 4
        // marker goes away. Any other tab closes that panel.
        if (index == (int)EncTabShowType.Exchange)
        {
            list_7Day.SetVisible(false);
            m_uiPanel_Half = UIManager.CreatePanel("ui/ui7DayHalf.xml");
            m_openOver[m_dayNum - 1] = true;
            m_uiPanel_Half.m_bEventInRect = false;
            UIButton button_close = (UIButton)m_uiPanel_Half.GetObject("button_close", UIObject.UIObjectType.Button);
            button_close.m_pCallBack = OnClickRetrunMain;
            judgeRed();
            judgeDayRed();
        }
        else
        {
            list_7Day.SetVisible(true);
            CloseHalfPrice();
        }

        // Rows are built after the panel decision because CreateListView and CreateIcon write into
        // m_uiPanel_Half when index is 4.
        CreateListView(index);

        ChangeBtnState(index);

        list_7Day.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
    }

    /// <summary>
    /// Hides all seven day markers, then shows one for each unlocked day that has an entry in state
    /// GetEnc or Exchange. Tab 4 entries of days already opened are ignored. With a maximum of 2
    /// and day 2's only claimable entry on tab 4 after it was opened, the day 2 marker stays
    /// hidden. Days past the maximum never show a marker.
    /// </summary>
    private void judgeDayRed()
    {

        for (int i = 0; i < m_Red_Day_List.Count; i++)
        {
            m_Red_Day_List[i].SetVisible(false);
        }

        for (int j = 0; j < m_dayNum_Max; j++)
        {
            for (int i = 0; i < m_ListDay7_2Data.Count; i++)
            {
                if (m_ListDay7_2Data[i].day == (j + 1) && m_ListDay7_2Data[i].show == (uint)EncTabShowType.GetEnc)
                {
                    if (m_openOver[m_ListDay7_2Data[i].day - 1] && m_ListDay7_2Data[i].tabno == (int)EncTabShowType.Exchange) { continue; }

                    m_Red_Day_List[j].SetVisible(true);
                }
                else if (m_ListDay7_2Data[i].day == (j + 1) && m_ListDay7_2Data[i].show == (uint)EncTabShowType.Exchange)
                {
                    if (m_openOver[m_ListDay7_2Data[i].day - 1]) { continue; }

                    m_Red_Day_List[j].SetVisible(true);
                }
                else { continue; }
            }
        }

    }

    /// <summary>
    /// For the current day, shows a tab's marker when any of its rows matches an entry in state
    /// GetEnc or Exchange. Tab 4 entries of an opened day do not count, and an entry whose day is
    /// past the maximum hides the marker again. All four markers are hidden first.
    /// </summary>
    private void judgeRed()
    {
        for (int i = 0; i < 4; i++)
        {
            string name = "image_red_" + (i + 1).ToString();
            UIImage adbg = (UIImage)m_uiPanel.GetObject(name, UIObject.UIObjectType.Image); ;

            adbg.SetVisible(false);

            m_Red_Img_List.Add(adbg);
        }

        for (int n = 1; n <= 4; n++)
        {
            string enc = null;

            List<string> str = new List<string>();

            List<int> configOrd = new List<int>();

            for (int i = 0; i < m_listDay14Config.Count; i++)
            {
                if (m_listDay14Config[i].m_day == (uint)m_dayNum && m_listDay14Config[i].m_tabno == n)
                {
                    enc = enc + m_listDay14Config[i].m_enclist + ";";

                    str.Add(m_listDay14Config[i].m_enclist);

                    configOrd.Add(i);
                }
            }

            // configOrd holds the indexes of this day's rows for tab n. Each one is matched by
            // defineid against every entry.
            for (int i = 0; i < configOrd.Count; i++)
            {
                for (int j = 0; j < m_ListDay7_2Data.Count; j++)
                {
                    if (m_listDay14Config[configOrd[i]].m_defineid == m_ListDay7_2Data[j].defineid)
                    {
                        uint process = m_ListDay7_2Data[j].process;

                        string listitemid = m_listDay14Config[configOrd[i]].m_listitemstrid.ToString();

                        switch (m_ListDay7_2Data[j].show)
                        {
                            case (uint)EncTabShowType.Jump:
                                break;
                            case (uint)EncTabShowType.GetEnc:
                                {
                                    if (m_openOver[m_ListDay7_2Data[j].day - 1] && m_ListDay7_2Data[j].tabno == (int)EncTabShowType.Exchange) { break; }

                                    if (m_ListDay7_2Data[j].day > m_dayNum_Max)
                                    {
                                        m_Red_Img_List[n - 1].SetVisible(false);

                                        break;
                                    }
                                    m_Red_Img_List[n - 1].SetVisible(true);

                                    break;
                                }

                            case (uint)EncTabShowType.Already:
                                break;
                            case (uint)EncTabShowType.Exchange:
                                {
                                    if (m_openOver[m_ListDay7_2Data[j].day - 1] && m_ListDay7_2Data[j].tabno == (int)EncTabShowType.Exchange) { break; }
                                    if (m_ListDay7_2Data[j].day > m_dayNum_Max)
                                    {
                                        m_Red_Img_List[n - 1].SetVisible(false);

                                        break;
                                    }
                                    m_Red_Img_List[n - 1].SetVisible(true);

                                    break;
                                }
                            case (uint)EncTabShowType.UnVisible:
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

    }

    

    /// <summary>
    /// Fills the current list with one row per entry of day m_dayNum and tab index. Tab 2 uses
    /// "list_7Day_2". Tab 4 hides both lists, but rows are still added to whichever list is
    /// current, and the half-price panel gets the visible values.
    /// </summary>
    private void CreateListView(int index)
    {
        list_7Day.Clear();

        if (index == 2)
        {
            UIList list_7Day1 = (UIList)m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
            list_7Day1.SetVisible(false);
            list_7Day = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
            list_7Day.SetVisible(true);
        }
        else if (index == 4)
        {
            UIList list_7Day1 = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
            list_7Day1.SetVisible(false);
            UIList list_7Day2 = (UIList)m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
            list_7Day2.SetVisible(false);
        }
        else
        {
            UIList list_7Day1 = (UIList)m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
            list_7Day1.SetVisible(false);
            list_7Day = (UIList)m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
            list_7Day.SetVisible(true);
        }
        

        // Matching entries are grouped as GetEnc, then Jump and UnVisible, then Already, and each
        // group is sorted by ascending defineid. Entries in state Exchange or any other value get
        // no row.
        List<Day7DataItem> activeList = new List<Day7DataItem>();
        List<Day7DataItem> unActiveList = new List<Day7DataItem>();
        List<Day7DataItem> hasActiveList = new List<Day7DataItem>();

        for (int i = 0; i < m_ListDay7_2Data.Count; i++)
        {
            if ((m_ListDay7_2Data[i].day == m_dayNum) && (m_ListDay7_2Data[i].tabno == index))
            {
                if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.GetEnc)
                {
                    activeList.Add(m_ListDay7_2Data[i]);

                    activeList.Sort(delegate(Day7DataItem a, Day7DataItem b)
                    {
                        if (a.defineid < b.defineid)
                        {
                            return -1;
                        }
                        return 1;
                    });
                }
                else if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.Jump)
                {
                    unActiveList.Add(m_ListDay7_2Data[i]);

                    unActiveList.Sort(delegate(Day7DataItem a, Day7DataItem b)
                    {
                        if (a.defineid < b.defineid)
                        {
                            return -1;
                        }
                        return 1;
                    });
                }
                else if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.Already)
                {
                    hasActiveList.Add(m_ListDay7_2Data[i]);


                    hasActiveList.Sort(delegate(Day7DataItem a, Day7DataItem b)
                    {
                        if (a.defineid < b.defineid)
                        {
                            return -1;
                        }
                        return 1;
                    });
                }
                else if (m_ListDay7_2Data[i].show == (uint)EncTabShowType.UnVisible)
                {
                    unActiveList.Add(m_ListDay7_2Data[i]);

                    unActiveList.Sort(delegate(Day7DataItem a, Day7DataItem b)
                    {
                        if (a.defineid < b.defineid)
                        {
                            return -1;
                        }
                        return 1;
                    });
                }
                else
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
        }

        List<Day7DataItem> DataItem = new List<Day7DataItem>();

        DataItem.AddRange(activeList);

        DataItem.AddRange(unActiveList);

        DataItem.AddRange(hasActiveList);

        
            // Each entry needs a config row with the same defineid. Without one, day14Config stays
            // a new object whose m_enclist is null, and the Split below throws.
            UIList.Element element = null;

            for (int i = 0; i < DataItem.Count; i++)
            {
                Day14Config day14Config = new Day14Config();
                int num = 0;

                for (int j = 0; j < m_listDay14Config.Count; j++)
                {
                    if (DataItem[i].defineid == m_listDay14Config[j].m_defineid)
                    {
                        day14Config = m_listDay14Config[j];
                        num = i;
                        break;
                    }
                }


                string[] setEnc = day14Config.m_enclist.Split('-');

                // Number of whole reward triples: "1-100-5-2-200-3" splits into 6 parts, giving 2.
                // On tab 1 this picks the line template loop - 1, so a row with 2 rewards uses
                // template 1.
                int loop = setEnc.Length / 3;

                // On tab 1 with one or two entries, an extra line with template 4 or 5 is added
                // before the first row. Its element is replaced by the next AddLine, so it gets no
                // content here.
                if (index == 1 && DataItem.Count == 1)
                {
                    if (i == 0)
                    {
                        element = list_7Day.AddLine(4);
                    }
                   
                }
                else if (index == 1 && DataItem.Count == 2)
                {
                    if (i == 0)
                    {
                        element = list_7Day.AddLine(5);
                    }
                   
                }

                // Template choice: tab 1 depends on the reward count, tab 3 always uses 6, and
                // tabs 2 and 4 use 0.
                if (index == 1)
                {
                    element = list_7Day.AddLine(loop - 1);
                }
                else if (index == 3)
                {
                    element = list_7Day.AddLine(6);
                }
                else
                {
                    element = list_7Day.AddLine(0);
                }

                UIText text_TopItem = (UIText)element.m_Collection.GetObject("text_TopItem", UIObject.UIObjectType.Text);

                string listitemstrid = day14Config.m_listitemstrid.ToString();

                text_TopItem.SetText("#c9f0cb0" + StringManager.GetString(listitemstrid));

                // The tab 4 prices use integer division: an m_param1 of 125 shows 62 now and 125
                // before. The buy-limit line formats "DAY7_0" with m_param2 and the entry's
                // process.
                if (index == (int)EncTabShowType.Exchange)
                {
                    UIText text_PriceNow = (UIText)m_uiPanel_Half.GetObject("text_PriceNow", UIObject.UIObjectType.Text);

                    UIText text_PriceOld = (UIText)m_uiPanel_Half.GetObject("text_PriceOld", UIObject.UIObjectType.Text);

                    UIText text_Num_Buy = (UIText)m_uiPanel_Half.GetObject("text_Num_Buy", UIObject.UIObjectType.Text);

                    text_PriceNow.SetText((day14Config.m_param1 / 2).ToString());

                    text_PriceOld.SetText(day14Config.m_param1.ToString());

                    string buylimit = string.Format(StringManager.GetString("DAY7_0"), day14Config.m_param2.ToString(), DataItem[i].process);

                    text_Num_Buy.SetText(buylimit);
                }


                // Fills the reward slots of this row, or for tab 4 the half-price panel.
                CreateIcon(day14Config.m_enclist, element, index);

                // Rows whose condition type is not 90 hide the image_Select_One marker on tab 1.
                // Type 90 is the value OnButtonLingqu treats as a choose-one reward.
                if (day14Config.m_condtype != 90)
                {
                    if (index == 1)
                    {
                        UIImage image_Select_One = (UIImage)element.m_Collection.GetObject("image_Select_One", UIObject.UIObjectType.Image);
                        if (image_Select_One != null)
                        {
                            image_Select_One.SetVisible(false);
                        }
                    }
                }

                // Every row starts with the claimed mark showing and the claim and go-to controls
                // hidden. The switch below enables controls according to the entry's state.
                UIButton button_7DayLingqu = (UIButton)element.m_Collection.GetObject("button_7DayLingqu", UIObject.UIObjectType.Button);
                UIText text_lingqu = (UIText)element.m_Collection.GetObject("text_lingqu", UIObject.UIObjectType.Text);
                UIImage image_lingqu = (UIImage)element.m_Collection.GetObject("image_lingqu", UIObject.UIObjectType.Image);
                UIButton button_GoTo = (UIButton)element.m_Collection.GetObject("button_GoTo", UIObject.UIObjectType.Button);
                UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
                UIObject image_YiLingqu = element.m_Collection.GetObject("image_YiLingqu", UIObject.UIObjectType.Image);
                UIText yilingqu = (UIText)element.m_Collection.GetObject("yilingqu", UIObject.UIObjectType.Text);
                button_7DayLingqu.SetVisible(false);
                text_lingqu.SetVisible(false);
                image_lingqu.SetVisible(false);
                text_Go.SetVisible(false);
                button_GoTo.SetVisible(false);
                image_YiLingqu.SetVisible(true); ;
                yilingqu.SetVisible(true); ;

                var listitemstrid1 = (int)day14Config.m_listitemstrid;
                var process = DataItem[i].process;

                listitemstrid = day14Config.m_listitemstrid.ToString();
                
                text_TopItem.SetText("#c9f0cb0" + string.Format(StringManager.GetString(listitemstrid)));

                UIText text_jingdu = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);

                // Progress text uses the key listitemstrid + "_JINGDU" formatted with process, so
                // id 5012 reads "5012_JINGDU". On tab 1 it stays visible only for the two get-hero
                // condition types; other tabs leave it as the template has it.
                text_jingdu.SetText(string.Format(StringManager.GetString(listitemstrid + "_JINGDU"), process));
                
                if (day14Config.m_tabno == 1)
                {
                    if (day14Config.m_condtype == (uint)MissionConditionType.Mct_GetHero || day14Config.m_condtype == (uint)MissionConditionType.Mct_GetFixHero)
                    {
                        text_jingdu.SetVisible(true);
                    }
                    else
                    {
                        text_jingdu.SetVisible(false);
                    }
                }
                
                UIText text_xianjia = (UIText)element.m_Collection.GetObject("text_xianjia", UIObject.UIObjectType.Text);

                UIText text_yuanjia = (UIText)element.m_Collection.GetObject("text_yuanjia", UIObject.UIObjectType.Text);

                UIText text_buyLimit = (UIText)element.m_Collection.GetObject("text_buyLimit", UIObject.UIObjectType.Text);

                // Only some templates have price fields. The current price is m_param1 * m_param3
                // / 100 in integer math: 300 at 80 percent gives 240, and the limit reads
                // process/m_param2, for example "1/3".
                if (text_xianjia != null)
                {
                    text_xianjia.SetText((day14Config.m_param1 * day14Config.m_param3 / 100).ToString());
                    text_yuanjia.SetText(day14Config.m_param1.ToString());
                    text_buyLimit.SetText(process.ToString() + "/" + day14Config.m_param2.ToString());
                }


                // These locals are new on each pass, so each row's delegate keeps its own config
                // and jump target.
                Day14Config day14ConfigTmp = day14Config;
                var jumpTo = day14Config.m_jumpto;
                switch (DataItem[i].show)
                {
                    // Jump rows show a go-to button that calls GoTo with the row's jumpto value.
                    // It is disabled (state 2) when the config day is past the unlocked maximum or
                    // when m_7_2endtime has reached 0.
                    case (uint)EncTabShowType.Jump:
                        {
                            button_GoTo.m_pCallBack = delegate
                            {
                                OnButtonJump(jumpTo);
                            };

                            button_GoTo.SetVisible(true);
                            text_Go.SetVisible(true);
                            image_YiLingqu.SetVisible(false);
                            yilingqu.SetVisible(false);

                            if (day14Config.m_day > m_dayNum_Max)
                            {
                                button_GoTo.SetVisible(true);
                                button_GoTo.SetState(2);
                                button_7DayLingqu.SetVisible(false);
                                button_7DayLingqu.SetState(2);
                            }

                            if (!((int)ActivityManage.m_7_2endtime > 0))
                            {
                                button_GoTo.SetVisible(true);
                                button_GoTo.SetState(2);
                                text_Go.SetVisible(true);
                            }
                            else
                            {
                                button_GoTo.SetVisible(true);
                                text_Go.SetVisible(true);
                            }
                            break;
                        }
                    // Claimable rows: tab 3 shows a buy button labelled ITEM_BUY that calls
                    // OnButtonBuyZhekou, other tabs a claim button calling OnButtonLingqu. Both
                    // record the element in m_element_Note so the server reply can find it. A day
                    // past the maximum hides the button and leaves the go-to button disabled.
                    case (uint)EncTabShowType.GetEnc:
                        if (index == 3)
                        {
                            byte day = DataItem[i].day;
                            byte tabno = DataItem[i].tabno;
                            uint defineid = DataItem[i].defineid;

                            button_7DayLingqu.SetVisible(true);
                            text_lingqu.SetVisible(true);
                            text_lingqu.SetText(string.Format(StringManager.GetString("ITEM_BUY")));
                            image_lingqu.SetVisible(true);
                            image_YiLingqu.SetVisible(false);
                            yilingqu.SetVisible(false);

                            m_Change_Show = num;

                            button_7DayLingqu.m_pCallBack = delegate
                            {
                                OnButtonBuyZhekou(button_7DayLingqu, day14ConfigTmp, day, tabno, defineid, 0);
                            };

                            ElementTmp note = new ElementTmp();
                            note.m_element_Tmp = element;
                            note.defineid_Tmp = defineid;
                            m_element_Note.Add(note);

                            if (day14Config.m_day > m_dayNum_Max)
                            {
                                button_GoTo.SetVisible(true);
                                button_GoTo.SetState(2);
                                button_7DayLingqu.SetVisible(false);
                                image_lingqu.SetVisible(false);
                                button_7DayLingqu.SetState(2);
                                image_YiLingqu.SetVisible(false);
                            }
                        }
                        else
                        {
                            byte day = DataItem[i].day;
                            byte tabno = DataItem[i].tabno;
                            uint defineid = DataItem[i].defineid;

                            button_7DayLingqu.SetVisible(true);
                            text_lingqu.SetVisible(true);
                            image_lingqu.SetVisible(true);
                            image_YiLingqu.SetVisible(false);
                            yilingqu.SetVisible(false);

                            m_Change_Show = num;


                            button_7DayLingqu.m_pCallBack = delegate
                            {
                                OnButtonLingqu(day14ConfigTmp, day, tabno, defineid, 0);
                            };

                            ElementTmp note = new ElementTmp();
                            note.m_element_Tmp = element;
                            note.defineid_Tmp = defineid;
                            m_element_Note.Add(note);

                            if (day14Config.m_day > m_dayNum_Max)
                            {
                                button_GoTo.SetVisible(true);
                                button_GoTo.SetState(2);
                                button_7DayLingqu.SetVisible(false);
                                image_lingqu.SetVisible(false);
                                button_7DayLingqu.SetState(2);
                                image_YiLingqu.SetVisible(false);
                            }
                        }
                        break;
                    // Finished rows keep the claimed mark and hide progress. Tab 3 shows a
                    // disabled buy button instead of the mark.
                    case (uint)EncTabShowType.Already:
                        image_YiLingqu.SetVisible(true); ;
                        yilingqu.SetVisible(true); ;

                        text_jingdu.SetVisible(false);

                        if (index == 3)
                        {
                            button_7DayLingqu.SetVisible(true);
                            button_7DayLingqu.SetState(2);
                            image_YiLingqu.SetVisible(false);
                            text_lingqu.SetText(string.Format(StringManager.GetString("ITEM_BUY")));
                            text_lingqu.SetVisible(true);
                        }
                        break;
                    case (uint)EncTabShowType.Exchange:
                        break;
                    // UnVisible rows show the claim button disabled, with its label and image.
                    case (uint)EncTabShowType.UnVisible:
                        {
                            button_7DayLingqu.SetState(2);
                            text_lingqu.SetVisible(true);
                            image_lingqu.SetVisible(true);
                            button_7DayLingqu.SetVisible(true);
                            image_YiLingqu.SetVisible(false);
                            yilingqu.SetVisible(false);
                        }
                        break;
                    default:
                        break;
                }
            }
        
            // Called once after all rows are added so the list size matches its content.
            list_7Day.AdjustSize();
    }

    /// <summary>
    /// Fills up to four reward slots of a list row from an m_enclist string. Slots past the reward
    /// count are hidden, and special effects start hidden and are shown only for item ids listed in
    /// ActivityManage.m_ShowNBEffect. For tab 4, slot 1 fills the half-price panel instead.
    /// </summary>
    private void CreateIcon(string awardsTmp, UIList.Element element, int index)
    {
        string str = null;

        string awards = awardsTmp;

        string[] srtTmp = awards.Split('-');

        int loop = srtTmp.Length / 3;

        UIText text_Num_Item_1 = (UIText)element.m_Collection.GetObject("text_Num_Item_1", UIObject.UIObjectType.Text);
        UIText text_Num_Item_2 = (UIText)element.m_Collection.GetObject("text_Num_Item_2", UIObject.UIObjectType.Text);
        UIText text_Num_Item_3 = (UIText)element.m_Collection.GetObject("text_Num_Item_3", UIObject.UIObjectType.Text);
        UIText text_Num_Item_4 = (UIText)element.m_Collection.GetObject("text_Num_Item_4", UIObject.UIObjectType.Text);

        UIIcon icon_Reward1 = (UIIcon)element.m_Collection.GetObject("icon_Reward1", UIObject.UIObjectType.Icon);
        UIIcon icon_Reward2 = (UIIcon)element.m_Collection.GetObject("icon_Reward2", UIObject.UIObjectType.Icon);
        UIIcon icon_Reward3 = (UIIcon)element.m_Collection.GetObject("icon_Reward3", UIObject.UIObjectType.Icon);
        UIIcon icon_Reward4 = (UIIcon)element.m_Collection.GetObject("icon_Reward4", UIObject.UIObjectType.Icon);

        UIObject3D m_yisTian1Ef1 = (UIObject3D)element.m_Collection.GetObject("eobject3d1", UIObject.UIObjectType.Object3D);
        UIObject3D m_yisTian1Ef2 = (UIObject3D)element.m_Collection.GetObject("eobject3d2", UIObject.UIObjectType.Object3D);
        UIObject3D m_yisTian1Ef3 = (UIObject3D)element.m_Collection.GetObject("eobject3d3", UIObject.UIObjectType.Object3D);
        UIObject3D m_yisTian1Ef4 = (UIObject3D)element.m_Collection.GetObject("eobject3d4", UIObject.UIObjectType.Object3D);

        if (m_yisTian1Ef1 != null)
        {
            m_yisTian1Ef1.SetVisible(false);
        }
        if (m_yisTian1Ef2 != null)
        {
            m_yisTian1Ef2.SetVisible(false);
        }
        if (m_yisTian1Ef3 != null)
        {
            m_yisTian1Ef3.SetVisible(false);
        }
        if (m_yisTian1Ef4 != null)
        {
            m_yisTian1Ef4.SetVisible(false);
        }

        UIText text_Name_Item_1 = (UIText)element.m_Collection.GetObject("text_Name_Item_1", UIObject.UIObjectType.Text);
        UIText text_Name_Item_2 = (UIText)element.m_Collection.GetObject("text_Name_Item_2", UIObject.UIObjectType.Text);
        UIText text_Name_Item_3 = (UIText)element.m_Collection.GetObject("text_Name_Item_3", UIObject.UIObjectType.Text);
        UIText text_Name_Item_4 = (UIText)element.m_Collection.GetObject("text_Name_Item_4", UIObject.UIObjectType.Text);

        // With 1 to 3 rewards the higher slots are hidden. With 4 or more all four stay visible,
        // and rewards past the fourth are skipped in the loop below.
        switch (loop)
        {
            case 1:
                {
                    text_Num_Item_2.SetVisible(false);
                    text_Num_Item_3.SetVisible(false);
                    text_Num_Item_4.SetVisible(false);

                    text_Name_Item_2.SetVisible(false);
                    text_Name_Item_3.SetVisible(false);
                    text_Name_Item_4.SetVisible(false);

                    icon_Reward2.SetVisible(false);
                    icon_Reward3.SetVisible(false);
                    icon_Reward4.SetVisible(false);

                    if (m_yisTian1Ef2 != null)
                    {
                        m_yisTian1Ef2.SetVisible(false);
                    }
                    if (m_yisTian1Ef3 != null)
                    {
                        m_yisTian1Ef3.SetVisible(false);
                    }
                    if (m_yisTian1Ef4 != null)
                    {
                        m_yisTian1Ef4.SetVisible(false);
                    }

                    break;
                }
            case 2:
                {
                    text_Num_Item_3.SetVisible(false);
                    text_Num_Item_4.SetVisible(false);

                    text_Name_Item_3.SetVisible(false);
                    text_Name_Item_4.SetVisible(false);

                    icon_Reward3.SetVisible(false);
                    icon_Reward4.SetVisible(false);
                    if (m_yisTian1Ef3 != null)
                    {
                        m_yisTian1Ef3.SetVisible(false);
                    }
                    if (m_yisTian1Ef4 != null)
                    {
                        m_yisTian1Ef4.SetVisible(false);
                    }
                    break;
                }
            case 3:
                {
                    text_Num_Item_4.SetVisible(false);
                    text_Name_Item_4.SetVisible(false);

                    icon_Reward4.SetVisible(false);

                    if (m_yisTian1Ef4 != null)
                    {
                        m_yisTian1Ef4.SetVisible(false);
                    }
                    break;
                }
            case 4:
                {
                    break;
                }
            case 5:
                {
                    break;
                }
            default:
                break;
        }

        // Rebuilds the triples as "type-id-count;" pieces: "1-100-5-2-200-3" gives
        // "1-100-5;2-200-3;", which splits into two triples and an empty last piece. Parts that do
        // not complete a triple are dropped.
        for (int i = 0; i < loop; i++)
        {
            str = str + srtTmp[i * 3] + "-" + srtTmp[i * 3 + 1] + "-" + srtTmp[i * 3 + 2] + ";";
        }

        string enc = str;

        string[] srt = enc.Split(';');

        // Runs loop + 1 times. The final empty piece has fewer than 3 parts, so it returns there.
        for (int i = 0; i < loop + 1; i++)
        {
            string process = srt[i];

            string[] strTmp = process.Split('-');

            if (strTmp.Length < 3)
            {
                return;
            }
            else
            {
                // The triple order is type, item id, count. Convert.ToUInt32 throws
                // FormatException on text that is not a number.
                uint process_0 = System.Convert.ToUInt32(strTmp[1]);
                uint process_1 = System.Convert.ToUInt32(strTmp[2]);
                uint process_2 = System.Convert.ToUInt32(strTmp[0]);

                // Unknown rewards are logged and leave their slot as the template has it.
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)process_2, process_0);

                if (rewardItem != null)
                {
                    switch (i + 1)
                    {
                        case 1:
                            // Tab 4 sends slot 1 to the half-price panel. The buy button starts
                            // disabled, then the first entry of this day's tab 4 decides: GetEnc
                            // enables it if the day is unlocked, UnVisible keeps it disabled and
                            // visible, and any other state hides it and shows the bought image.
                            if (index == (int)EncTabShowType.Exchange)
                            {
                                UIText text_HalfName = (UIText)m_uiPanel_Half.GetObject("text_HalfName", UIObject.UIObjectType.Text);

                                UIIcon icon_half = (UIIcon)m_uiPanel_Half.GetObject("icon_half", UIObject.UIObjectType.Icon);

                                UIIcon icon_kuang = (UIIcon)m_uiPanel_Half.GetObject("icon_kuang", UIObject.UIObjectType.Icon);

                                UIText text_Num_Half = (UIText)m_uiPanel_Half.GetObject("text_Num_Half", UIObject.UIObjectType.Text);

                                UIButton button_Buy_Half = (UIButton)m_uiPanel_Half.GetObject("button_Buy_Half", UIObject.UIObjectType.Button);

                                button_Buy_Half.m_pCallBack = delegate
                                {
                                    OnButtonBuyHalf(button_Buy_Half);
                                };
                                button_Buy_Half.SetState(2);
                                for (int j = 0; j < m_ListDay7_2Data.Count; j++)
                                {
                                    if (m_ListDay7_2Data[j].day == m_dayNum && m_ListDay7_2Data[j].tabno == (int)EncTabShowType.Exchange)
                                    {
                                        if (m_ListDay7_2Data[j].show == (uint)EncTabShowType.GetEnc)
                                        {
                                            if (m_dayNum > m_dayNum_Max)
                                            {
                                                button_Buy_Half.SetState(2);
                                            }
                                            else
                                            {
                                                button_Buy_Half.SetState(0);
                                                button_Buy_Half.SetVisible(true);
                                            }

                                            UIImage image_YiGoumai = (UIImage)m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
                                            image_YiGoumai.SetVisible(false);

                                            break;
                                        }
                                        else if (m_ListDay7_2Data[j].show == (uint)EncTabShowType.UnVisible)
                                        {
                                            button_Buy_Half.SetState(2);
                                            button_Buy_Half.SetVisible(true);
                                            UIImage image_YiGoumai = (UIImage)m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
                                            image_YiGoumai.SetVisible(false);
                                            break;
                                        }
                                        else
                                        {
                                            UIText text_lingqu = (UIText)m_uiPanel_Half.GetObject("text_lingqu", UIObject.UIObjectType.Text);
                                            text_lingqu.SetText(string.Format(StringManager.GetString("SHOP_HAS_BUY")));
                                            button_Buy_Half.SetState(2);
                                            button_Buy_Half.SetVisible(false);
                                            UIImage image_YiGoumai = (UIImage)m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
                                            image_YiGoumai.SetVisible(true);
                                            break;
                                        }
                                    }

                                }

                                text_Num_Half.SetText("X" + process_1.ToString());
                                icon_half.LoadItem(rewardItem, true);

                                // Frame name from item quality: quality 3 loads "common_kuang3",
                                // and quality 7 uses "common_kuang" with no suffix.
                                if (rewardItem.m_uQuality != 7)
                                {
                                    icon_kuang.Load("common_kuang" + rewardItem.m_uQuality);
                                }
                                else
                                {
                                    icon_kuang.Load("common_kuang");
                                }
                                icon_half.m_pCallBack = delegate
                                {
                                    showAwardsInfo(rewardItem);
                                };

                                UIObject3D egobject3d_Half = (UIObject3D)m_uiPanel_Half.GetObject("eobject3d", UIObject.UIObjectType.Object3D);
                                egobject3d_Half.SetVisible(false);
                                // Items listed in ActivityManage.m_ShowNBEffect get UI effect 45
                                // on their slot. The loop stops at the first match.
                                for (int j = 0; j < ActivityManage.m_ShowNBEffect.Count; j++)
                                {
                                    if (rewardItem.m_uID == ActivityManage.m_ShowNBEffect[j])
                                    {
                                        egobject3d_Half.LoadUIEffect(45);
                                        egobject3d_Half.SetVisible(true);
                                        break;
                                    }
                                }
                                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)process_2, process_0);
                                if (item != null)
                                {
                                    text_HalfName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                                }
                                else
                                {
                                    if (process_0 == 0 && process_2 == (int)RewardManager.ERewardType.WuhunWine)
                                    {
                                        text_HalfName.SetText(string.Format(StringManager.GetString("YONGMONEY")));
                                    }
                                    else if (process_0 == 0 && process_2 == (int)RewardManager.ERewardType.Money)
                                    {
                                        text_HalfName.SetText(string.Format(StringManager.GetString("MONEY")));
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                // Other tabs fill slot 1 of the row: count as "X" plus the number,
                                // a name coloured by quality, and an icon that opens the item
                                // info.
                                text_Num_Item_1.SetText("X" + process_1.ToString());
                                text_Name_Item_1.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                                icon_Reward1.LoadItem(rewardItem, true);
                                icon_Reward1.m_pCallBack = delegate
                                {
                                    showAwardsInfo(rewardItem);
                                };

                                for (int j = 0; j < ActivityManage.m_ShowNBEffect.Count; j++)
                                {
                                    if (rewardItem.m_uID == ActivityManage.m_ShowNBEffect[j])
                                    {
                                        m_yisTian1Ef1.LoadUIEffect(45);
                                        m_yisTian1Ef1.SetVisible(true);
                                        break;
                                    }
                                }
                            }
                            break;
                        case 2:
                            text_Num_Item_2.SetText("X" + process_1.ToString());
                            text_Name_Item_2.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                            icon_Reward2.LoadItem(rewardItem, true);
                            icon_Reward2.m_pCallBack = delegate
                            {
                                showAwardsInfo(rewardItem);
                            };
                            for (int j = 0; j < ActivityManage.m_ShowNBEffect.Count; j++)
                            {
                                if (rewardItem.m_uID == ActivityManage.m_ShowNBEffect[j])
                                {
                                    m_yisTian1Ef2.LoadUIEffect(45);
                                    m_yisTian1Ef2.SetVisible(true);
                                    break;
                                }
                            }
                            break;
                        case 3:
                            text_Num_Item_3.SetText("X" + process_1.ToString());
                            text_Name_Item_3.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                            icon_Reward3.LoadItem(rewardItem, true);
                            icon_Reward3.m_pCallBack = delegate
                            {
                                showAwardsInfo(rewardItem);
                            };
                            for (int j = 0; j < ActivityManage.m_ShowNBEffect.Count; j++)
                            {
                                if (rewardItem.m_uID == ActivityManage.m_ShowNBEffect[j])
                                {
                                    m_yisTian1Ef3.LoadUIEffect(45);
                                    m_yisTian1Ef3.SetVisible(true);
                                    break;
                                }
                            }
                            break;
                        case 4:
                            text_Num_Item_4.SetText("X" + process_1.ToString());
                            text_Name_Item_4.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                            icon_Reward4.LoadItem(rewardItem, true);
                            icon_Reward4.m_pCallBack = delegate
                            {
                                showAwardsInfo(rewardItem);
                            };
                            for (int j = 0; j < ActivityManage.m_ShowNBEffect.Count; j++)
                            {
                                if (rewardItem.m_uID == ActivityManage.m_ShowNBEffect[j])
                                {
                                    m_yisTian1Ef4.LoadUIEffect(45);
                                    m_yisTian1Ef4.SetVisible(true);
                                    break;
                                }
                            }
                            break;
                        case 5:
                            {
                                continue;
                            }
                        case 6:
                            continue;
                        default:
                            break;
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("rewardItem is null");
                }
            }
        }
    }

    /// <summary>
    /// Sets the four tab buttons again, raising only the selected one. Indexes outside 1 to 4 leave
    /// them unchanged.
    /// </summary>
    private void ChangeBtnState(int index)
    {
        switch (index)
        {
            case 1:
                {
                    btn_Top1.SetState(2);
                    btn_Top2.SetState(0);
                    btn_Top3.SetState(0);
                    btn_Top4.SetState(0);
                }
                break;
            case 2:
                {
                    btn_Top1.SetState(0);
                    btn_Top2.SetState(2);
                    btn_Top3.SetState(0);
                    btn_Top4.SetState(0);
                }
                break;
            case 3:
                {
                    btn_Top1.SetState(0);
                    btn_Top2.SetState(0);
                    btn_Top3.SetState(2);
                    btn_Top4.SetState(0);
                }
                break;
            case 4:
                {
                    btn_Top1.SetState(0);
                    btn_Top2.SetState(0);
                    btn_Top3.SetState(0);
                    btn_Top4.SetState(2);
                }
                break;
        }
    }

    /// <summary>
    /// Moves the main panel far off screen without destroying it, so OnClickRetrunMain can bring it
    /// back to the saved position.
    /// </summary>
    private void CloseDay7Main()
    {
        if (m_uiPanelMain != null)
        {
            m_uiPanelMain.SetPosition(1000000000, 1000000000);
        }
    }

    /// <summary>
    /// Destroys the half-price panel and clears the field, so a repeat call does nothing.
    /// </summary>
    private void CloseHalfPrice()
    {
        if (m_uiPanel_Half != null)
        {
            m_uiPanel_Half.Destroy();
            m_uiPanel_Half = null;
        }
    }
    private void OnButtonHelp()
    {
        IGameUI<Activity7DayHelp>.Instance(true);
    }

    private void OnButtonJump(uint index)
    {
        GoTo(index);
    }

    /// <summary>
    /// Id 501 is refused with a tip below level 35. Id 1502 saves the day and tab in
    /// m_Day7JumpConfig, asks PayManager for its item list and keeps the window open. Any other id
    /// goes through Getway, and the window closes only when Getway.GoTo returns true.
    /// </summary>
    private void GoTo(uint gotoID)
    {
        if (RoleInfo.m_uLevel < 35 && gotoID == 501)
        {
            TipsManage.ShowTips(StringManager.GetString("DAY7_XUEMAI"));
            return;
        }
        if (gotoID == 1502)
        {
            m_Day7JumpConfig = new Day7JumpConfig();
            m_Day7JumpConfig.m_day = m_dayNum;
            m_Day7JumpConfig.m_tabNo = m_Mark_Top_Num;
            PayManager.RequestItemList();
            return;
        }
        Getway.Config cfg = Getway.GetWay(gotoID);
        if (cfg != null)
        {
            if (Getway.GoTo(cfg, null))
            {
                ActivityManage.setActivity7DayData(null);
                IGameUI<Activity7_2DayHuodong>.Close(false);
            }
        }
    }

    /// <summary>
    /// Half-price purchase for the current day's tab 4 rows. It stops with a tip when m_7_2endtime
    /// is 0, and opens the charge box when diamonds are below m_param1 / 2 (125 needs 62). The loop
    /// keeps going after sending, so each matching row sends its own request.
    /// </summary>
    private void OnButtonBuyHalf(UIButton button_Buy_Half)
    {
        for (int i = 0; i < m_listDay14Config.Count; i++)
        {
            if (m_listDay14Config[i].m_day == m_dayNum && m_listDay14Config[i].m_tabno == (int)EncTabShowType.Exchange)
            {
                int isEnd = (int)ActivityManage.m_7_2endtime;

                if (isEnd == 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("ACTIVITY_OVER"));
                    return;
                }

                uint num = m_listDay14Config[i].m_param1 / 2;
                
                if (RoleInfo.m_uDiamond < num)
                {
                    PayManager.ShowChargeBox();
                    return;
                }

                // Kept so OnUpdateLingqu can disable this button once the purchase is confirmed.
                m_Btn_Buy_Half = button_Buy_Half;

                CS_Day14GetEnc pak = new CS_Day14GetEnc();
                pak.day = (byte)m_dayNum;
                pak.tabno = (byte)EncTabShowType.Exchange;
                pak.defineid = m_listDay14Config[i].m_defineid;
                pak.wujiangno = 0;

                Network.Send(pak);
            }
        }
    }

    /// <summary>
    /// Discounted purchase on tab 3. The first config row with this defineid sets the cost m_param1
    /// * m_param3 / 100 (300 at 80 percent is 240). The charge box opens if diamonds fall short;
    /// otherwise one request is sent and the method returns.
    /// </summary>
    private void OnButtonBuyZhekou(UIButton button_Buy_Half, Day14Config dayConfigTmp, byte day, byte tabno, uint defineid, byte wujiangno)
    {
        for (int i = 0; i < m_listDay14Config.Count; i++)
        {
            if (m_listDay14Config[i].m_defineid == defineid)
            {
                uint num = m_listDay14Config[i].m_param1 * m_listDay14Config[i].m_param3 / 100;

                if (RoleInfo.m_uDiamond < num)
                {
                    PayManager.ShowChargeBox();
                    return;
                }

                CS_Day14GetEnc pak = new CS_Day14GetEnc();

                pak.day = day;
                pak.tabno = tabno;
                pak.defineid = defineid;
                pak.wujiangno = wujiangno;

                Network.Send(pak);
                return;
            }
        }
    }

    /// <summary>
    /// Claim handler. For condition type 90 it builds the reward list, checks bag space and opens
    /// the choose-one view, saving day, tab and defineid for chooseItem. Any other type looks up
    /// m_enclist by defineid, checks bag space and sends the claim request straight away.
    /// </summary>
    private void OnButtonLingqu(Day14Config dayConfigTmp, byte day, byte tabno, uint defineid, byte wujiangno)
    {
        if (dayConfigTmp.m_condtype == 90)
        {
            List<UIGetRewards.RewardInfo> listRewardInfo = new List<UIGetRewards.RewardInfo>();
            string enc1 = null;
            string enc = null;
            enc = dayConfigTmp.m_enclist;

            string[] srtTmp = enc.Split('-');

            int loop = srtTmp.Length / 3;

            // Same triple parsing as CreateIcon: "1-100-5" becomes a reward with id 100, count 5
            // and item type 1.
            for (int i = 0; i < loop; i++)
            {
                enc1 = enc1 + srtTmp[i * 3] + "-" + srtTmp[i * 3 + 1] + "-" + srtTmp[i * 3 + 2] + ";";
            }
            string process = enc1;

            string[] srt = enc1.Split(';');

            for (int i = 0; i < loop; i++)
            {
                string process_0 = srt[i];

                string[] strTmp = process_0.Split('-');

                if (strTmp.Length < 3)
                {
                    continue;
                }
                else
                {
                    uint process_1 = System.Convert.ToUInt32(strTmp[1]);
                    uint process_2 = System.Convert.ToUInt32(strTmp[2]);
                    uint process_3 = System.Convert.ToUInt32(strTmp[0]);

                    UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                    reward.id = process_1;
                    reward.num = process_2;
                    reward.itemtype = (byte)process_3;
                    listRewardInfo.Add(reward);
                }
            }

            // When ActivityManage.JudgeRewardBagFull returns false, nothing is opened or sent.
            if (!ActivityManage.JudgeRewardBagFull(listRewardInfo))
            {
                return;
            }

            IGameUI<UISelectOneFromALL>.Instance().createChooseView(listRewardInfo, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_DAY7_2, null);

            m_selectDay = dayConfigTmp.m_day;
            m_selectTabno = dayConfigTmp.m_tabno;
            m_selectDefineid = dayConfigTmp.m_defineid;
        }
        else
        {
            List<UIGetRewards.RewardInfo> listRewardInfo = new List<UIGetRewards.RewardInfo>();
            string enc = null;
            for (int i = 0; i < m_listDay14Config.Count; i++)
            {
                if (m_listDay14Config[i].m_defineid == defineid)
                {
                    enc = m_listDay14Config[i].m_enclist;
                    break;
                }
            }

            string enc1 = enc;
            enc = null;

            string[] srtTmp = enc1.Split('-');

            int loop = srtTmp.Length / 3;

            for (int i = 0; i < loop; i++)
            {
                enc = enc + srtTmp[i * 3] + "-" + srtTmp[i * 3 + 1] + "-" + srtTmp[i * 3 + 2] + ";";
            }
            string process = enc;

            string[] srt = enc.Split(';');

            for (int i = 0; i < loop; i++)
            {
                string process_0 = srt[i];

                string[] strTmp = process_0.Split('-');

                if (strTmp.Length < 3)
                {
                    continue;
                }
                else
                {
                    uint process_1 = System.Convert.ToUInt32(strTmp[1]);
                    uint process_2 = System.Convert.ToUInt32(strTmp[2]);
                    uint process_3 = System.Convert.ToUInt32(strTmp[0]);
                    UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                    reward.id = process_1;
                    reward.num = process_2;
                    reward.itemtype = (byte)process_3;
                    listRewardInfo.Add(reward);
                }
            }

            if (!ActivityManage.JudgeRewardBagFull(listRewardInfo))
            {
                return;
            }

            UnityEngine.Debug.Log("Lingqu");

            CS_Day14GetEnc pak = new CS_Day14GetEnc();

            pak.day = day;
            pak.tabno = tabno;
            pak.defineid = defineid;
            pak.wujiangno = wujiangno;
            Network.Send(pak);
        }
    }

    /// <summary>
    /// Result of the choose-one view. 0 means nothing was picked and only logs. Picks 1 to 4 are
    /// sent with the day, tab and defineid saved by OnButtonLingqu and stored in m_heroNum, so the
    /// reply shows only that reward.
    /// </summary>
    internal void chooseItem(uint hero_Num)
    {
        if (hero_Num == 0)
        {
            UnityEngine.Debug.Log("Did not choose");
        }
        else
        {
            UnityEngine.Debug.Log("OnClickGetHero:" + hero_Num);

            CS_Day14GetEnc pak = new CS_Day14GetEnc();
            pak.day = (byte)m_selectDay;
            pak.tabno = (byte)m_selectTabno;
            pak.defineid = m_selectDefineid;
            switch (hero_Num)
            {
                case 1:
                    pak.wujiangno = 1;

                    break;
                case 2:
                    pak.wujiangno = 2;
                    break;
                case 3:
                    pak.wujiangno = 3;
                    break;
                case 4:
                    pak.wujiangno = 4;
                    break;
            }

            m_heroNum = pak.wujiangno;

            Network.Send(pak);
        }
    }

    /// <summary>
    /// One-based index of the reward picked in chooseItem, 0 when none. OnUpdateLingqu reads it
    /// once and resets it.
    /// </summary>
    private int m_heroNum = 0;

    private UIObject3D m_icon_Effect = null;

    /// <summary>
    /// Horizontal rect edges for unselected (left) and selected (right) day markers, taken from day
    /// 1's marker.
    /// </summary>
    private float m_leftRedPosition_Left = 0f;
    private float m_leftRedPosition_Right = 0f;

    private float m_rightRedPosition_Left = 0f;
    private float m_rightRedPosition_Right = 0f;

    /// <summary>
    /// Server answer to a claim or buy. For finished entries, or any tab 3 entry, it shows the
    /// rewards from m_enclist. It then restyles the row or the half-price panel, replaces the entry
    /// in the shared list, tells ActivityManage, rebuilds the list for the reply's tab and
    /// refreshes both marker sets.
    /// </summary>
    private void OnUpdateLingqu(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateLingqu");
        
        SC_Day14GetEnc data = new SC_Day14GetEnc(p);

        if (data == null)
        {
            UnityEngine.Debug.Log("data == null");
        }
        else
        {
            Day7DataItem oneenc = data.oneenc;

            UnityEngine.Debug.Log("777777777777 day:" + oneenc.day);

            UnityEngine.Debug.Log("777777777777 tabno:" + oneenc.tabno);

            UnityEngine.Debug.Log("777777777777 defineid:" + oneenc.defineid);

            UnityEngine.Debug.Log("777777777777 process:" + oneenc.process);

            UnityEngine.Debug.Log("777777777777 show:" + oneenc.show);

            

            if (oneenc.show == (int)EncTabShowType.Already || oneenc.tabno == 3)
            {
                List<UIGetRewards.RewardInfo> listRewardInfo = new List<UIGetRewards.RewardInfo>();
                string enc = null;
                for (int i = 0; i < m_listDay14Config.Count; i++)
                {
                    if(m_listDay14Config[i].m_defineid == oneenc.defineid)
                    {
                        enc = null;
                        string enc1 = m_listDay14Config[i].m_enclist;
                        string[] srtTmp = enc1.Split('-');
                        int loop = srtTmp.Length / 3;

                        for (int j = 0; j < loop; j++)
                        {
                            enc = enc + srtTmp[j * 3] + "-" + srtTmp[j * 3 + 1] + "-" + srtTmp[j * 3 + 2] + ";";
                        }
                        string process = enc;

                        string[] srt = enc.Split(';');

                        for (int j = 0; j < loop; j++)
                        {
                            string process_0 = srt[j];

                            string[] strTmp = process_0.Split('-');

                            if (strTmp.Length < 3)
                            {
                                continue;
                            }
                            else
                            {
                                uint process_1 = System.Convert.ToUInt32(strTmp[1]);
                                uint process_2 = System.Convert.ToUInt32(strTmp[2]);
                                uint process_3 = System.Convert.ToUInt32(strTmp[0]);
                                UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                                reward.id = process_1;
                                reward.num = process_2;
                                reward.itemtype = (byte)process_3;

                                listRewardInfo.Add(reward);
                            }
                        }
                    }
                }

                List<UIGetRewards.RewardInfo> listRewardInfoNew = new List<UIGetRewards.RewardInfo>();
                // After a choose-one claim only the picked triple is shown: a pick of 2 shows the
                // second reward.
                if (m_heroNum != 0)
                {
                    listRewardInfoNew.Add(listRewardInfo[m_heroNum - 1]);
                    m_heroNum = 0;
                }
                else
                {
                    listRewardInfoNew.AddRange(listRewardInfo);
                }

                UIGetRewards.ShowResult(listRewardInfoNew);
            }

            if (oneenc.tabno != (int)EncTabShowType.Exchange)
            {
                // The last noted element with this defineid wins. One must exist, because the
                // row's claim or buy button is what sent the request; otherwise m_Element_Tmp
                // stays null and the lookups throw.
                ElementTmp m_Element_Tmp = null;

                for (int j = 0; j < m_element_Note.Count; j++)
                {
                    if (m_element_Note[j].defineid_Tmp == oneenc.defineid)
                    {
                        m_Element_Tmp = m_element_Note[j];
                    }
                }

                UIButton button_7DayLingqu = (UIButton)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("button_7DayLingqu", UIObject.UIObjectType.Button);
                UIImage image_lingqu = (UIImage)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("image_lingqu", UIObject.UIObjectType.Image);
                UIText text_lingqu = (UIText)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("text_lingqu", UIObject.UIObjectType.Text);
                UIButton button_GoTo = (UIButton)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("button_GoTo", UIObject.UIObjectType.Button);
                UIText text_Go = (UIText)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
                UIObject image_YiLingqu = m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("image_YiLingqu", UIObject.UIObjectType.Image);
                UIText yilingqu = (UIText)m_Element_Tmp.m_element_Tmp.m_Collection.GetObject("yilingqu", UIObject.UIObjectType.Text);

                if (oneenc.show == (int)EncTabShowType.Already)
                {
                    button_7DayLingqu.SetVisible(false);
                    text_lingqu.SetVisible(false);
                    image_lingqu.SetVisible(false);
                    button_GoTo.SetVisible(false);
                    text_Go.SetVisible(false);
                    image_YiLingqu.SetVisible(true);
                    yilingqu.SetVisible(true);
                }
            }
            else
            {
                // Tab 4 replies update the half-price panel instead. m_Btn_Buy_Half must have been
                // set by OnButtonBuyHalf before an Already reply arrives.
                if (oneenc.show == (int)EncTabShowType.Already)
                {
                    m_Btn_Buy_Half.SetState(2);
                    UIText text_lingqu = (UIText)m_uiPanel_Half.GetObject("text_lingqu", UIObject.UIObjectType.Text);
                    text_lingqu.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
                    UIImage image_YiGoumai = (UIImage)m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
                    image_YiGoumai.SetVisible(true);
                }
                else
                {
                    UIImage image_YiGoumai = (UIImage)m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
                    image_YiGoumai.SetVisible(false);
                }
            }

            // Only the first entry with this defineid is replaced, and ActivityManage gets the
            // updated list right away.
            for (int i = 0; i < m_ListDay7_2Data.Count; i++)
            {
                if (m_ListDay7_2Data[i].defineid == oneenc.defineid)
                {
                    m_ListDay7_2Data[i] = oneenc;
                    ActivityManage.OnChangeDay7_2List(m_ListDay7_2Data);
                    break;
                }
            }

            // Rebuilds the tab named in the reply, which may differ from m_Mark_Top_Num.
            CreateListView(oneenc.tabno);

            judgeRed();

            judgeDayRed();
        }
    }

    /// <summary>
    /// Rebuilds the config list grouped by the state of matching entries: GetEnc, Jump, UnVisible,
    /// Exchange, then Already together with any unknown state. Rows keep file order within a group.
    /// A row with no matching entry is dropped, and a row matched by several entries appears once
    /// for each.
    /// </summary>
    private void sortlistDay7()
    {
        List<Day14Config> getEncList = new List<Day14Config>();
        List<Day14Config> jumpList = new List<Day14Config>();
        List<Day14Config> alreadyList = new List<Day14Config>();
        List<Day14Config> exchangeList = new List<Day14Config>();
        List<Day14Config> unVisibleList = new List<Day14Config>();
        List<Day14Config> sortedList = new List<Day14Config>();

        for (int i = 0; i < m_listDay14Config.Count; i++)
        {
            for (int j = 0; j < m_ListDay7_2Data.Count; j++)
            {
                if (m_listDay14Config[i].m_defineid == m_ListDay7_2Data[j].defineid)
                {
                    if (m_ListDay7_2Data[j].show == (int)EncTabShowType.Jump)
                    {
                        jumpList.Add(m_listDay14Config[i]);
                    }
                    else if (m_ListDay7_2Data[j].show == (int)EncTabShowType.GetEnc)
                    {
                        getEncList.Add(m_listDay14Config[i]);
                    }
                    else if (m_ListDay7_2Data[j].show == (int)EncTabShowType.Already)
                    {
                        alreadyList.Add(m_listDay14Config[i]);
                    }
                    else if (m_ListDay7_2Data[j].show == (int)EncTabShowType.Exchange)
                    {
                        exchangeList.Add(m_listDay14Config[i]);
                    }
                    else if (m_ListDay7_2Data[j].show == (int)EncTabShowType.UnVisible)
                    {
                        unVisibleList.Add(m_listDay14Config[i]);
                    }
                    else
                    {
                        alreadyList.Add(m_listDay14Config[i]);
                        continue;
                    }
                }
                else
                {
                    continue;
                }
            }
        }
        sortedList.AddRange(getEncList);
        sortedList.AddRange(jumpList);
        sortedList.AddRange(unVisibleList);
        sortedList.AddRange(exchangeList);
        sortedList.AddRange(alreadyList);
        if (m_listDay14Config != null)
        {
            m_listDay14Config.Clear();
        }
        m_listDay14Config = sortedList;
    }

    /// <summary>
    /// Formats a count of seconds as zero-padded day, hour, minute and second parts joined by the
    /// TIME_ strings. 90061 gives 01, 01, 01, 01. Days do not wrap, so 864000 gives 10 days.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string time = "";

        int month = timeNum / (24 * 60 * 60 * 28);
        int weekNum = timeNum / (24 * 60 * 60 * 7);

        int dayNum = timeNum / (24 * 60 * 60);
        int hour = timeNum / (60 * 60) % 24;
        int minute = timeNum % 3600 / 60;
        int second = timeNum % 60;

        string day = null;
        string hour1 = null;
        string minute1= null;
        string second1 = null;

        if (dayNum < 10)
        {
            day = "0" + dayNum.ToString();
        }
        else
        {
            day = dayNum.ToString();
        }

        if (hour < 10)
        {
            hour1 = "0" + hour.ToString();
        }
        else
        {
            hour1 = hour.ToString();
        }
        if (minute < 10)
        {
            minute1 = "0" + minute.ToString();
        }
        else
        {
            minute1 = minute.ToString();
        }

        if (second < 10)
        {
            second1 = "0" + second.ToString();
        }
        else
        {
            second1 = second.ToString();
        }

        time = day + StringManager.GetString("TIME_DAY") + hour1 + StringManager.GetString("TIME_HOUR") + minute1 + StringManager.GetString("TIME_MINUTE") + second1 + StringManager.GetString("TIME_SECOND");

        return time;
    }

    /// <summary>
    /// Called every frame. The countdown handles its own one-second pacing, and the arrows follow
    /// the current list's scroll.
    /// </summary>
    internal override void OnUpdate()
    {
        CountDownTime();
        MoveDay7Btn();
        judgeArrowShow();
       
    }

    /// <summary>
    /// While the list is scrolling both arrows are hidden. At rest the up arrow hides when the
    /// slider is below 1. The down arrow shows when at least 10 units of content lie below the
    /// view: element size 800, slider 200 and list size 500 give 510 &lt;= 600. On tab 1 the
    /// branches that would show an arrow are skipped.
    /// </summary>
    private void judgeArrowShow()
    {
        if(list_7Day.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            if(list_7Day.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                if(m_Mark_Top_Num != 1)
                {
                    m_ListShangObj.SetVisible(true);
                }
            }

            if (list_7Day.m_fListSize + 10 <= list_7Day.m_fElementSize - list_7Day.m_Scroll.m_fSlider)
            {
                if (m_Mark_Top_Num != 1)
                {
                    m_ListArrowObj.SetVisible(true);
                }
            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Once at least one second has built up, it takes one second off both ActivityManage
    /// countdowns and writes them to both panels. Only one tick runs per frame, and the remainder
    /// carries over: 2.5 ticks once and leaves 1.5 for the next frame. At zero the activity text
    /// shows ACTIVITY_OVER and the day effect is hidden.
    /// </summary>
    private void CountDownTime()
    {
        m_add_time += GameRoot.m_fTimeSinceLastFrame;

        if (m_add_time < 1.0f)
        {
            return;
        }

        int iLastDur1 = (int)ActivityManage.m_7_2endtime;

        int iLastDur2 = (int)ActivityManage.m_7_2encendtime;

        if (iLastDur1 > 0)
        {
            string endTimeText = GetOnlineStringByNum((int)ActivityManage.m_7_2endtime);
            text_7Day2.SetText("#cfef00d" + endTimeText);
            text_7Day2_Main.SetText("#cfef00d" + endTimeText);

            ActivityManage.m_7_2endtime = (uint)(iLastDur1 - 1);
        }
        else
        {
            text_7Day2.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
            text_7Day2_Main.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
            m_icon_Effect.SetVisible(false);
        }

        if (iLastDur2 > 0)
        {
            string encEndTimeText = GetOnlineStringByNum((int)ActivityManage.m_7_2encendtime);
            text_7Day4.SetText("#cfef00d" + encEndTimeText);
            text_7Day4_Main.SetText("#cfef00d" + encEndTimeText);

            ActivityManage.m_7_2encendtime = (uint)(iLastDur2 - 1);
        }
        else
        {
            text_7Day4.SetText(StringManager.GetString("#cfef00dACTIVITY_OVER"));
            text_7Day4_Main.SetText(StringManager.GetString("#cfef00dACTIVITY_OVER"));
        }
        m_add_time--;
    }

    /// <summary>
    /// Main panel from ui/ui7_2Daymain.xml, with the day buttons, day markers, close button and
    /// countdown copies.
    /// </summary>
    private UIPanel m_uiPanelMain = null;

    private bool m_Move_Btn_Bool = false;

    private Vector2 m_starPos;

    private UIText m_whatdays = null;

    /// <summary>
    /// Position of the main panel as first created, restored by OnClickRetrunMain.
    /// </summary>
    private Vector2 m_uiPanelMain_Pos;

    private void MoveDay7Btn()
    {
    }

    /// <summary>
    /// Opens the item info layer for a reward icon. Each icon captures its own rewardItem.
    /// </summary>
    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }

    /// <summary>
    /// The half-price panel is closed first, then both main panels are destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        CloseHalfPrice();
        if (m_uiPanelMain != null)
        {
            m_uiPanelMain.Destroy();
        }
        if (m_uiPanel != null)
        {
            m_uiPanel.Destroy();
        }
    }

    /// <summary>
    /// Clears ActivityManage's activity data, closes this window and steps back through the UI
    /// stack.
    /// </summary>
    private void OnClickClose()
    {
        ActivityManage.setActivity7DayData(null);
        IGameUI<Activity7_2DayHuodong>.Close(false);

        GameUIManager.skipBackExcludeMain();
    }

    /// <summary>
    /// Brings the main panel back to its saved position. If the half-price panel is open, selecting
    /// tab 1 closes it through CloseHalfPrice.
    /// </summary>
    private void OnClickRetrunMain()
    {
        m_uiPanelMain.SetPosition(m_uiPanelMain_Pos.x, m_uiPanelMain_Pos.y);

        if (m_uiPanel_Half != null)
        {
            OnButtonTop(1);
        }
    }

    /// <summary>
    /// Static, so OPEN_7DAY_ACTIVITY is posted only on the first open in a process run.
    /// </summary>
    private static bool m_bPost = false;


    internal UIObject3D m_ListArrowObj = null;


    internal UIObject3D m_ListShangObj = null;

    /// <summary>
    /// These values are both entry show states and tab numbers. Exchange (4) is compared against
    /// tabno to mean tab 4, so changing the values changes the tab logic as well.
    /// </summary>
    internal enum EncTabShowType
    {
        Jump  = 1,
        GetEnc = 2,
        Already = 3,
        Exchange = 4,
        UnVisible = 5
    }

    /// <summary>
    /// Selected tab. It starts at 1, which hides the scroll arrows in judgeArrowShow until another
    /// tab is chosen.
    /// </summary>
    private int m_Mark_Top_Num = 1;

    /// <summary>
    /// Saved by OnButtonLingqu for choose-one rewards and read by chooseItem to address its
    /// request.
    /// </summary>
    uint m_selectDay = 0;
    uint m_selectTabno = 0;
    uint m_selectDefineid = 0;
}
