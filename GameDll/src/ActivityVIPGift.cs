/*
 * Runs a VIP gift activity screen with a daily tab and a weekly tab. OnCreate registers the server
 * reply handler, opens the main panel, reads two CSV tables into lists, wires the tab buttons and
 * opens the daily tab. GotoDay and GotoWeek each destroy the other tab's panel and build their own
 * rows from ActivityManage.m_VIP_Data and RoleInfo. A claim goes through GetAward, which shows a
 * tips panel, opens the charge box or sends CS_GetActivityVipEnc. OnUpdateGetVipGift turns the
 * reply into a reward popup, OnUpdate drives the arrows, model animation and weekly countdown
 * every frame, and analyseVIPGift recomputes the red dots after each list build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton UI through IGameUI; the base class drives OnCreate, OnUpdate and OnDestroy, and
/// ActivityManage holds a reference to it from GotoDay until OnDestroy.
/// </summary>
internal class ActivityVIPGift : IGameUI<ActivityVIPGift>
{
    /// <summary>
    /// One row of config/viptimes.csv, filled field by field in column order by OnCreate.
    /// </summary>
    internal class VipDayConfig
    {
        internal uint m_defineid;
        internal uint m_viplvl;
        internal string m_coin;
        internal uint m_vipenc;
    }

    /// <summary>
    /// One row of config/activityvipenc.csv. The code indexes m_Vip_Config directly by VIP level
    /// (m_Vip_Config[VipLv]), so row i is always read as the data for level i. m_dayenc and
    /// m_weekenc hold dash-separated triples of reward type, item id and count.
    /// </summary>
    internal class VipConfig
    {
        internal uint m_defineid;
        internal uint m_daycost;
        internal string m_dayenc;
        /// <summary>
        /// Diamond price of the weekly gift; GetAward charges it, and the screen shows twice this
        /// value as the old price.
        /// </summary>
        internal uint m_weekcost;
        internal string m_weekenc;
    }

    internal class VipGiftAward
    {
        internal uint m_defineid;
        internal string m_name;
        internal uint m_usetype;
        internal string m_item1;
        internal string m_item2;
        internal string m_item3;
        internal string m_item4;
        internal string m_item5;
        internal string m_item6;
    }

    private CSVReader m_vip_Csv = null;

    /// <summary>
    /// Rows of viptimes.csv in file order.
    /// </summary>
    private List<VipDayConfig> m_Vip_Day_Config = new List<VipDayConfig>();

    /// <summary>
    /// Rows of activityvipenc.csv in file order, read by level index from the day rows, the week
    /// rows and the reply handler.
    /// </summary>
    private List<VipConfig> m_Vip_Config = new List<VipConfig>();

    private CSVReader m_vip_Week_Csv = null;

    /// <summary>
    /// The main panel lives for the whole life of this UI. It holds the tab buttons and the two
    /// red-dot images image_red_1 and image_red_2, so analyseVIPGift needs it to exist before any
    /// list is built.
    /// </summary>
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// At most one of the day and week panels exists at a time, because GotoDay and GotoWeek each
    /// destroy the other before building their own.
    /// </summary>
    private UIPanel m_uiPanel_Day = null;

    private UIPanel m_uiPanel_Week = null;

    /// <summary>
    /// A popup that GetAward creates when a weekly gift's level is above the player's level;
    /// OnClickCloseTips and OnDestroy destroy it.
    /// </summary>
    private UIPanel m_uiPanel_Week_Tips = null;

    private UIButton m_button_Top_1 = null;

    private UIButton m_button_Top_2 = null;

    private UIButton m_button_MRFL_1 = null;

    private UIButton m_button_MZLB_2 = null;

    private UIList m_list_MeiRi = null;

    private UIList m_list_MeiZhou = null;

    /// <summary>
    /// createWeekItem points this icon and the text below at the row it is building before it calls
    /// ShowWeekView, so ShowWeekView writes into that row. After the loop both refer to the last
    /// row.
    /// </summary>
    private UIIcon m_icon_Award_week = null;

    private UIText m_text_Icon_Num = null;

    private UIText m_text_Price_Now = null;

    private UIText m_text_Price_Old = null;

    /// <summary>
    /// Level buttons of the week rows in display order; it is rebuilt on every refreshing
    /// createWeekList.
    /// </summary>
    private List<UIButton> m_vip_Btn_List = new List<UIButton>();

    /// <summary>
    /// Carries the fraction of a second between frames so that OnUpdate counts weekresettime down
    /// exactly once per elapsed second.
    /// </summary>
    private float m_add_time = 0f;

    private UIButton m_button_Week_Buy = null;

    private UIText m_Text_Buy = null;

    /// <summary>
    /// Set to the OR of the day and week red-dot flags by analyseVIPGift and passed to judgeRed.
    /// </summary>
    private bool m_red_bool = false;

    private bool m_red_day_bool = false;

    private bool m_red_week_bool = false;

    /// <summary>
    /// An outside red-dot image supplied through setRedImg; judgeRed does nothing while it is null.
    /// </summary>
    private UIImage m_red_Img = null;

    private int m_VipLv_Now = 0;

    /// <summary>
    /// Suffix of the talk-tip string key, cycling 1, 2, 3.
    /// </summary>
    private uint m_nShowWordIndex = 1u;

    /// <summary>
    /// Game time at which OnUpdate next switches the model's animation.
    /// </summary>
    private float m_fActionTime = 0f;

    private bool m_bNextSpecial = false;

    /// <summary>
    /// Index 0 is the plain standing idle; OnUpdate picks a special one from indices 1 to 4.
    /// </summary>
    private string[] m_strActions = new string[]
	{
		"daiji_zhanli",
		"daiji_zhanli_teshu",
		"daiji_zhanli_teshu",
		"daiji_zhanli_teshu",
		"daiji_zhanli_teshu"
	};

    private UIObject3D m_objShowGirl = null;

    private int m_index_week = 0;

    /// <summary>
    /// Weekly levels already bought, sorted; createWeekList builds it from the server's
    /// weekbuylist.
    /// </summary>
    private List<int> m_WeekListGet = null;

    /// <summary>
    /// Weekly levels 0 to 12 not yet bought, in ascending order.
    /// </summary>
    private List<int> m_WeekListNotGet = null;

    /// <summary>
    /// Display order of the week rows: unbought levels first, then bought ones.
    /// </summary>
    private List<int> m_WeekListAll = null;

    /// <summary>
    /// Down and up scroll arrows of the day list; judgeDayArrowShow leaves them alone while they
    /// are null.
    /// </summary>
    internal UIObject3D m_ListArrowObj_Day = null;

    internal UIObject3D m_ListShangObj_Day = null;

    internal UIObject3D m_ListArrowObj_Week = null;

    internal UIObject3D m_ListShangObj_Week = null;

    private UIText m_text_Info_1;

    protected override void OnCreate()
    {
        // The reply handler is registered before any panel exists, so a reply to a claim sent from
        // either tab always reaches OnUpdateGetVipGift.
        Network.Register(5637, new Network.NetworkMessageCallBack(OnUpdateGetVipGift));
        this.m_uiPanel = UIManager.CreatePanel("ui/uiActivityVIPMain.xml");
        UIObject3D uIObject3D = (UIObject3D)this.m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        uIObject3D.LoadUIEffect(71u, 0f);
        this.m_vip_Csv = new CSVReader("config/viptimes.csv");
        // The reader hands out values in sequence, so each loop pass must take exactly the four
        // fields of one row, in column order, or every later row shifts.
        while (this.m_vip_Csv.NextLine())
        {
            VipDayConfig day = new VipDayConfig();
            day.m_defineid = this.m_vip_Csv.NextUInt();
            day.m_viplvl = this.m_vip_Csv.NextUInt();
            day.m_coin = this.m_vip_Csv.NextString();
            day.m_vipenc = this.m_vip_Csv.NextUInt();
            this.m_Vip_Day_Config.Add(day);
        }
        this.m_vip_Week_Csv = new CSVReader("config/activityvipenc.csv");
        // Same pattern with five fields per row.
        while (this.m_vip_Week_Csv.NextLine())
        {
            VipConfig con = new VipConfig();
            con.m_defineid = this.m_vip_Week_Csv.NextUInt();
            con.m_daycost = this.m_vip_Week_Csv.NextUInt();
            con.m_dayenc = this.m_vip_Week_Csv.NextString();
            con.m_weekcost = this.m_vip_Week_Csv.NextUInt();
            con.m_weekenc = this.m_vip_Week_Csv.NextString();
            this.m_Vip_Config.Add(con);
        }
        this.m_button_Top_1 = (UIButton)this.m_uiPanel.GetObject("button_Top_1", UIObject.UIObjectType.Button);
        this.m_button_Top_2 = (UIButton)this.m_uiPanel.GetObject("button_Top_2", UIObject.UIObjectType.Button);
        this.m_button_MRFL_1 = (UIButton)this.m_uiPanel.GetObject("button_MRFL_1", UIObject.UIObjectType.Button);
        this.m_button_MZLB_2 = (UIButton)this.m_uiPanel.GetObject("button_MZLB_2", UIObject.UIObjectType.Button);
        // The top tab button and the side button lead to the same tab, so both pairs carry the
        // same callback.
        this.m_button_Top_1.m_pCallBack = delegate
	{
		this.GotoDay();
	};
        this.m_button_MRFL_1.m_pCallBack = delegate
	{
		this.GotoDay();
	};
        this.m_button_Top_2.m_pCallBack = delegate
	{
		this.GotoWeek(true);
	};
        this.m_button_MZLB_2.m_pCallBack = delegate
	{
		this.GotoWeek(true);
	};
        if (this.m_uiPanel_Week != null)
        {
            UIText uIText = (UIText)this.m_uiPanel_Week.GetObject("text_Time", UIObject.UIObjectType.Text);
            string info = this.GetOnlineStringByNum((int)ActivityManage.m_VIP_Data.weekresettime);
            uIText.SetText(info);
        }
        // The daily tab is always the first one shown.
        this.GotoDay();
    }

    /// <summary>
    /// Shows one of three talk tips beside the model and queues a special animation for it. Nothing
    /// happens while a UITalkTips is already open. The index runs 1, 2, 3, then 4, which the first
    /// line resets to 1, so the keys cycle VIP_SHOW_GRIL_TIPS1 to 3.
    /// </summary>
    private void OnClickShowGirl()
    {
        if (IGameUI<UITalkTips>.Instance(false) != null)
        {
            return;
        }
        this.m_nShowWordIndex = ((this.m_nShowWordIndex <= 3u) ? this.m_nShowWordIndex : 1u);
        IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("VIP_SHOW_GRIL_TIPS" + this.m_nShowWordIndex), this.m_objShowGirl.m_fAnimX + 320f, this.m_objShowGirl.m_fAnimY + 340f);
        this.m_nShowWordIndex += 1u;
        // Setting the action time to now with m_bNextSpecial set makes OnUpdate play a special
        // animation on the next frame.
        this.m_fActionTime = GameRoot.m_fTimeSinceGameStart;
        this.m_bNextSpecial = true;
    }

    internal void setRedImg(UIImage red_Img)
    {
        this.m_red_Img = red_Img;
    }

    internal void judgeRed(bool red_bool)
    {
        if (this.m_red_Img == null)
        {
            return;
        }
        this.m_red_Img.SetVisible(red_bool);
    }

    /// <summary>
    /// Shows the daily tab. It puts state 2 on this tab's two buttons and state 0 on the week
    /// buttons, destroys any existing day or week panel, and then builds a fresh day panel.
    /// </summary>
    private void GotoDay()
    {
        ActivityManage.m_Day_Or_Week = 0;
        this.m_button_Top_1.SetState(2);
        this.m_button_Top_2.SetState(0);
        this.m_button_MRFL_1.SetState(2);
        this.m_button_MZLB_2.SetState(0);
        if (this.m_uiPanel_Week != null)
        {
            this.m_uiPanel_Week.Destroy();
            this.m_uiPanel_Week = null;
        }
        if (this.m_uiPanel_Day != null)
        {
            this.m_uiPanel_Day.Destroy();
            this.m_uiPanel_Day = null;
        }
        this.m_uiPanel_Day = UIManager.CreatePanel("ui/uiActivityVIPMRFL.xml");
        this.m_ListArrowObj_Day = (UIObject3D)this.m_uiPanel_Day.GetObject("imgjiantouxia1_Day", UIObject.UIObjectType.Object3D);
        this.m_ListShangObj_Day = (UIObject3D)this.m_uiPanel_Day.GetObject("imgjiantoushang1_Day", UIObject.UIObjectType.Object3D);
        // Arrow effects start hidden; judgeDayArrowShow shows them each frame from the scroll
        // position.
        this.m_ListArrowObj_Day.LoadUIEffect(111u, 0f);
        this.m_ListShangObj_Day.LoadUIEffect(112u, 0f);
        this.m_ListArrowObj_Day.SetVisible(false);
        this.m_ListShangObj_Day.SetVisible(false);
        this.m_list_MeiRi = (UIList)this.m_uiPanel_Day.GetObject("list_MeiRi", UIObject.UIObjectType.List);
        this.m_uiPanel_Day.m_bEventInRect = false;
        this.createDayView();
        // Registers this UI with ActivityManage; OnDestroy clears the registration with null.
        ActivityManage.setActivityVIPData(this);
    }

    /// <summary>
    /// Shows the weekly tab. With refresh false the existing week panel and its rows are kept, and
    /// createWeekList only recomputes the red dots.
    /// </summary>
    internal void GotoWeek(bool refresh = true)
    {
        ActivityManage.m_Day_Or_Week = 1;
        // Once the week tab has been opened, analyseVIPGift keeps the week red dot hidden.
        ActivityManage.m_MZLB_bool = true;
        this.m_button_Top_1.SetState(0);
        this.m_button_Top_2.SetState(2);
        this.m_button_MRFL_1.SetState(0);
        this.m_button_MZLB_2.SetState(2);
        if (this.m_uiPanel_Day != null)
        {
            this.m_uiPanel_Day.Destroy();
            this.m_uiPanel_Day = null;
        }
        if (this.m_uiPanel_Week != null && refresh)
        {
            this.m_uiPanel_Week.Destroy();
            this.m_uiPanel_Week = null;
        }
        if (refresh)
        {
            this.m_uiPanel_Week = UIManager.CreatePanel("ui/uiActivityVIPMZLB.xml");
            this.m_uiPanel_Week.m_bEventInRect = false;
            this.m_ListArrowObj_Week = (UIObject3D)this.m_uiPanel_Week.GetObject("imgjiantouxia1_Week", UIObject.UIObjectType.Object3D);
            this.m_ListShangObj_Week = (UIObject3D)this.m_uiPanel_Week.GetObject("imgjiantoushang1_Week", UIObject.UIObjectType.Object3D);
            this.m_ListArrowObj_Week.LoadUIEffect(111u, 0f);
            this.m_ListShangObj_Week.LoadUIEffect(112u, 0f);
            this.m_ListArrowObj_Week.SetVisible(false);
            this.m_ListShangObj_Week.SetVisible(false);
        }
        this.createWeekList(refresh);
    }

    /// <summary>
    /// Builds one row for each weekly level 0 to 12 in m_WeekListAll order. For example,
    /// weekbuylist {5, 2} gives bought {2, 5}, unbought {0, 1, 3, 4, 6, …, 12}, and rows 0, 1, 3,
    /// 4, 6, …, 12, 2, 5.
    /// </summary>
    internal void createWeekList(bool refresh = true)
    {
        if (refresh)
        {
            this.m_text_Price_Now = (UIText)this.m_uiPanel_Week.GetObject("text_Price_Now", UIObject.UIObjectType.Text);
            this.m_text_Price_Old = (UIText)this.m_uiPanel_Week.GetObject("text_Price_Old", UIObject.UIObjectType.Text);
            this.m_text_Info_1 = (UIText)this.m_uiPanel_Week.GetObject("text_Info_1", UIObject.UIObjectType.Text);
            this.m_button_Week_Buy = (UIButton)this.m_uiPanel_Week.GetObject("button_Week_Buy", UIObject.UIObjectType.Button);
            this.m_Text_Buy = (UIText)this.m_uiPanel_Week.GetObject("text_Buy", UIObject.UIObjectType.Text);
            this.m_vip_Btn_List.Clear();
            this.m_vip_Btn_List = null;
            this.m_vip_Btn_List = new List<UIButton>();
            if (this.m_list_MeiZhou != null)
            {
                this.m_list_MeiZhou.Clear();
            }
            this.m_list_MeiZhou = (UIList)this.m_uiPanel_Week.GetObject("list_VIP_Choose", UIObject.UIObjectType.List);
            if (this.m_WeekListGet != null)
            {
                this.m_WeekListGet.Clear();
            }
            this.m_WeekListGet = new List<int>();
            if (this.m_WeekListNotGet != null)
            {
                this.m_WeekListNotGet.Clear();
            }
            this.m_WeekListNotGet = new List<int>();
            if (this.m_WeekListAll != null)
            {
                this.m_WeekListAll.Clear();
            }
            this.m_WeekListAll = new List<int>();
            // The server list is copied, so the Sort below reorders only the local list.
            for (int j = 0; j < ActivityManage.m_VIP_Data.weekbuylist.Count; j++)
            {
                this.m_WeekListGet.Add(ActivityManage.m_VIP_Data.weekbuylist[j]);
            }
            if (this.m_WeekListGet.Count == 0)
            {
                // With nothing bought, every level from 0 to 12 is unbought.
                for (int k = 0; k < 13; k++)
                {
                    this.m_WeekListNotGet.Add(k);
                }
            }
            else
            {
                this.m_WeekListGet.Sort();
                for (int l = 0; l < 13; l++)
                {
                    bool isBought = false;
                    // A level repeated in weekbuylist is added to m_WeekListGet once per
                    // occurrence, so it also gets one row per occurrence.
                    for (int m = 0; m < this.m_WeekListGet.Count; m++)
                    {
                        if (l == this.m_WeekListGet[m])
                        {
                            isBought = true;
                        }
                    }
                    if (!isBought)
                    {
                        this.m_WeekListNotGet.Add(l);
                    }
                }
            }
            this.m_WeekListAll.AddRange(this.m_WeekListNotGet);
            this.m_WeekListAll.AddRange(this.m_WeekListGet);
            for (int i = 0; i < this.m_WeekListAll.Count; i++)
            {
                UIList.Element element = null;
                element = this.m_list_MeiZhou.AddLine(0, false, true, -1);
                UIText uIText = (UIText)element.m_Collection.GetObject("text_VIP_Show", UIObject.UIObjectType.Text);
                UIButton button_VIP_LV = (UIButton)element.m_Collection.GetObject("button_VIP_LV", UIObject.UIObjectType.Button);
                this.m_vip_Btn_List.Add(button_VIP_LV);
                // The row label is set to the row's position i, not to its level.
                uIText.SetText(i.ToString());
                this.createWeekItem(element, this.m_WeekListAll[i], button_VIP_LV);
            }
            this.m_list_MeiZhou.AdjustSize();
        }
        // Runs whether or not the rows were rebuilt, so GotoWeek(false) still refreshes the red
        // dots.
        this.analyseVIPGift();
    }

    /// <summary>
    /// Fills one week row for a level. It also calls ShowWeekView, so the header panel always ends
    /// up showing the last row built.
    /// </summary>
    private void createWeekItem(UIList.Element element, int index, UIButton button_VIP_LV)
    {

        this.m_icon_Award_week = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        this.m_text_Icon_Num = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        int VipLv = index;
        UIImage singleDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang9", UIObject.UIObjectType.Image);
        UIImage tensDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang7", UIObject.UIObjectType.Image);
        UIImage onesDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang8", UIObject.UIObjectType.Image);
        singleDigitImage.SetVisible(false);
        tensDigitImage.SetVisible(false);
        onesDigitImage.SetVisible(false);
        // A level is drawn as digit images: below 10 one image, e.g. "viplb_vip7"; otherwise tens
        // and ones, e.g. 12 loads "viplb_vip1" and "viplb_vip2".
        if (index < 10)
        {
            singleDigitImage.SetVisible(true);
            singleDigitImage.Load("viplb_vip" + index, false);
        }
        else
        {
            tensDigitImage.SetVisible(true);
            onesDigitImage.SetVisible(true);
            tensDigitImage.Load("viplb_vip" + index / 10, false);
            onesDigitImage.Load("viplb_vip" + index % 10, false);
        }
        // VipLv is a per-call local, so each row's closures keep that row's level.
        button_VIP_LV.m_pCallBack = delegate
        {
            this.ShowWeekView(VipLv);
        };
        this.ShowWeekView(VipLv);
        UIText priceNowText = (UIText)element.m_Collection.GetObject("text_Price_Now", UIObject.UIObjectType.Text);
        priceNowText.SetText(this.m_Vip_Config[VipLv].m_weekcost.ToString());
        UIText priceOldText = (UIText)element.m_Collection.GetObject("text_Price_Old", UIObject.UIObjectType.Text);
        // The old price is twice the weekly cost, e.g. cost 300 shows the prefix string followed
        // by "600".
        priceOldText.SetText(string.Format(StringManager.GetString("ZHEKOUDAOJU_1"), new object[0]) + (this.m_Vip_Config[VipLv].m_weekcost * 2u).ToString());
        UIButton getButton = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        getButton.m_pCallBack = delegate
        {
            this.GetAward(VipLv, this.m_Vip_Config[VipLv].m_weekcost, 2);
        };
        UIButton goButton = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIButton goButton1 = (UIButton)element.m_Collection.GetObject("button_Go_1", UIObject.UIObjectType.Button);
        UIImage getOverImage = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIImage diamondImage1 = (UIImage)element.m_Collection.GetObject("common_zuanshi1", UIObject.UIObjectType.Image);
        UIImage diamondImage0 = (UIImage)element.m_Collection.GetObject("common_zuanshi0", UIObject.UIObjectType.Image);
        UIText xianText = (UIText)element.m_Collection.GetObject("txt_xian", UIObject.UIObjectType.Text);
        // All action widgets start hidden; the bought check below decides which ones to show.
        getButton.SetVisible(false);
        goButton.SetVisible(false);
        goButton1.SetVisible(false);
        getOverImage.SetVisible(false);
        bool isBought = false;
        for (int i = 0; i < this.m_WeekListGet.Count; i++)
        {
            if (index == this.m_WeekListGet[i])
            {
                isBought = true;
                break;
            }
        }
        // A bought row shows image_Get_Over and hides its prices and diamond icons. An unbought
        // row shows the get button whatever the player's level is; GetAward checks the level when
        // the button is pressed.
        if (isBought)
        {
            getButton.SetVisible(false);
            getOverImage.SetVisible(true);
            priceNowText.SetVisible(false);
            diamondImage1.SetVisible(false);
            diamondImage0.SetVisible(false);
            xianText.SetVisible(false);
            priceOldText.SetVisible(false);
        }
        else
        {
            getButton.SetVisible(true);
            if ((long)((ulong)RoleInfo.m_uVipLevel) < (long)((ulong)((uint)index)))
            {
                return;
            }
            getButton.SetVisible(true);
        }
    }

    /// <summary>
    /// Points the week panel's header at one level: the reward icon and count, the current and old
    /// prices, the info line, and the buy button's state and callback.
    /// </summary>
    private void ShowWeekView(int VipLv)
    {
        this.m_VipLv_Now = VipLv;
        this.m_index_week = VipLv;
        uint icon_Cost = this.m_Vip_Config[VipLv].m_weekcost;
        string weekenc = this.m_Vip_Config[VipLv].m_weekenc;
        // Only the first triple of m_weekenc is shown, e.g. "1-1001-5" gives type 1, item 1001 and
        // "X5". Fewer than three fields, or a non-numeric field, throws here.
        string[] parts = weekenc.Split(new char[]
		{
			'-'
		});
        uint id = Convert.ToUInt32(parts[1]);
        uint count = Convert.ToUInt32(parts[2]);
        uint type = Convert.ToUInt32(parts[0]);
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
        this.m_icon_Award_week.LoadItem(rewardItem, true);
        this.m_icon_Award_week.m_pCallBack = delegate
        {
            this.showAwardsInfo(rewardItem);
        };
        this.m_text_Icon_Num.SetText("X" + count.ToString());
        this.m_text_Price_Now.SetText(string.Format(StringManager.GetString("VIPGIFT_2"), this.m_Vip_Config[VipLv].m_weekcost));
        this.m_text_Price_Old.SetText(string.Format(StringManager.GetString("VIPGIFT_3"), this.m_Vip_Config[VipLv].m_weekcost * 2u));
        this.m_text_Info_1.SetText(string.Format(StringManager.GetString("VIPGIFT_5"), VipLv));
        // This check reads the server's weekbuylist directly, not the sorted local copy.
        bool isBought = false;
        for (int i = 0; i < ActivityManage.m_VIP_Data.weekbuylist.Count; i++)
        {
            if (VipLv == ActivityManage.m_VIP_Data.weekbuylist[i])
            {
                isBought = true;
            }
        }
        if (isBought)
        {
            this.m_button_Week_Buy.SetState(2);
            this.m_Text_Buy.SetText(string.Format(StringManager.GetString("SHOP_HAS_BUY"), new object[0]));
        }
        else
        {
            this.m_button_Week_Buy.SetState(0);
            this.m_Text_Buy.SetText(string.Format(StringManager.GetString("SHOP_BUY"), new object[0]));
        }
        this.m_button_Week_Buy.SetVisible(true);
        // The cost is taken when the view is built, so the buy button charges the price shown at
        // that moment.
        this.m_button_Week_Buy.m_pCallBack = delegate
        {
            this.GetAward(VipLv, icon_Cost, 2);
        };
    }

    /// <summary>
    /// Puts the week buy button in state 2 with the SHOP_BUY label; it does nothing before a week
    /// panel has been built.
    /// </summary>
    internal void setBtnBuyWeekState()
    {
        if (this.m_button_Week_Buy != null)
        {
            this.m_button_Week_Buy.SetState(2);
            this.m_Text_Buy.SetText(string.Format(StringManager.GetString("SHOP_BUY"), new object[0]));
        }
    }

    /// <summary>
    /// Builds the daily rows. The level range runs from yesterdayvip to the current level, e.g.
    /// yesterday 3 and now 5 give 3 rows for levels 3, 4 and 5. A current level below yesterdayvip
    /// gives no range rows.
    /// </summary>
    internal void createDayView()
    {
        this.m_list_MeiRi.Clear();
        UIList.Element element = null;
        bool topClaimed = false;
        List<int> rowLevels = new List<int>();
        List<int> claimedLevels = new List<int>();
        int rowCount = 0;
        // At level 12 with yesterday also 12 and nothing claimed, the range is empty and a single
        // level-12 row is added further down instead. The other two branches compute the same
        // count.
        if (RoleInfo.m_uVipLevel == 12u && ActivityManage.m_VIP_Data.yesterdayvip == 12 && ActivityManage.m_VIP_Data.daybuylist.Count == 0)
        {
            rowCount = 0;
        }
        else if (RoleInfo.m_uVipLevel == 12u && ActivityManage.m_VIP_Data.yesterdayvip != 12)
        {
            rowCount = (int)(RoleInfo.m_uVipLevel - ActivityManage.m_VIP_Data.yesterdayvip + 1);
        }
        else
        {
            rowCount = (int)(RoleInfo.m_uVipLevel - ActivityManage.m_VIP_Data.yesterdayvip + 1);
        }
        for (int i = 0; i < rowCount; i++)
        {
            bool isClaimed = false;
            for (int j = 0; j < ActivityManage.m_VIP_Data.daybuylist.Count; j++)
            {
                // topClaimed is set only while range rows are being checked, so it stays false
                // when rowCount is 0.
                if (ActivityManage.m_VIP_Data.daybuylist[j] == 12)
                {
                    topClaimed = true;
                }
                if (ActivityManage.m_VIP_Data.daybuylist[j] == ActivityManage.m_VIP_Data.yesterdayvip + i)
                {
                    isClaimed = true;
                    break;
                }
            }
            if (isClaimed)
            {
                claimedLevels.Add(ActivityManage.m_VIP_Data.yesterdayvip + i);
            }
            else
            {
                rowLevels.Add(ActivityManage.m_VIP_Data.yesterdayvip + i);
            }
        }
        if (ActivityManage.m_VIP_Data.daybuylist.Count == 0 && RoleInfo.m_uVipLevel == 12u && ActivityManage.m_VIP_Data.yesterdayvip == 12)
        {
            rowLevels.Add((int)RoleInfo.m_uVipLevel);
        }
        claimedLevels.Sort();
        // Unless level 12 has been claimed, a player below level 12 also gets a preview row for
        // the next level, which createItemDay shows with recharge buttons. Example: range 3 to 5
        // with 4 claimed gives the order 3, 5, 6, 4.
        if (topClaimed)
        {

        }
        else
        {
            if (RoleInfo.m_uVipLevel == 12u)
            {

            }
            else
            {
                rowLevels.Add((int)(RoleInfo.m_uVipLevel + 1u));
            }
        }
        // Claimed levels go last in ascending order, after the unclaimed rows and the preview row.
        rowLevels.AddRange(claimedLevels);
        int k = 0;
        while (k < rowLevels.Count)
        {
            element = this.m_list_MeiRi.AddLine(0, false, true, -1);
            this.createItemDay(element, rowLevels, k);
            k++;
        }
        this.m_list_MeiRi.AdjustSize();
        // Restarts the list animation from the next game frame, after the rows have been added and
        // sized.
        this.m_list_MeiRi.ResetAnim(5000f, GameRoot.m_uGameFrame + 1u);
        this.analyseVIPGift();
    }

    /// <summary>
    /// Fills one day row for the level at day_Get_Lsit[index]: its digit images, its buttons and up
    /// to six reward icons from that level's m_dayenc.
    /// </summary>
    private void createItemDay(UIList.Element element, List<int> day_Get_Lsit, int index)
    {
        UIImage singleDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang9", UIObject.UIObjectType.Image);
        UIImage tensDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang7", UIObject.UIObjectType.Image);
        UIImage onesDigitImage = (UIImage)element.m_Collection.GetObject("nh_kuang8", UIObject.UIObjectType.Image);
        singleDigitImage.SetVisible(false);
        tensDigitImage.SetVisible(false);
        onesDigitImage.SetVisible(false);
        if (day_Get_Lsit[index] < 10)
        {
            singleDigitImage.SetVisible(true);
            singleDigitImage.Load("viplb_vip" + day_Get_Lsit[index], false);
        }
        else
        {
            tensDigitImage.SetVisible(true);
            onesDigitImage.SetVisible(true);
            tensDigitImage.Load("viplb_vip" + day_Get_Lsit[index] / 10, false);
            onesDigitImage.Load("viplb_vip" + day_Get_Lsit[index] % 10, false);
        }
        UIText titleText = (UIText)element.m_Collection.GetObject("text_Item_Title", UIObject.UIObjectType.Text);
        titleText.SetText(string.Format(StringManager.GetString("VIPGIFT_1"), new object[0]));
        if (day_Get_Lsit[index] == 13)
        {
            titleText.SetText(string.Format(StringManager.GetString("VIPGIFT_1"), new object[0]));
        }
        UIButton getButton = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIButton gotoBtn = (UIButton)element.m_Collection.GetObject("button_Get_1", UIObject.UIObjectType.Button);
        UIText get_Text = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIButton goButton = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIButton goButton1 = (UIButton)element.m_Collection.GetObject("button_Go_1", UIObject.UIObjectType.Button);
        UIText goText = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage getOverImage = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText getOverText = (UIText)element.m_Collection.GetObject("text_Get_Over", UIObject.UIObjectType.Text);
        int VipLv = day_Get_Lsit[index];
        // Both claim buttons send a daily claim (type 1) with cost 0, so GetAward never opens the
        // charge box for them.
        getButton.m_pCallBack = delegate
        {
            this.GetAward(VipLv, 0u, 1);
        };
        gotoBtn.m_pCallBack = delegate
        {
            this.GetAward(VipLv, 0u, 1);
        };
        goButton.m_pCallBack = delegate
        {
            this.OnBtnGoChongzhi();
        };
        goButton1.m_pCallBack = delegate
        {
            this.OnBtnGoChongzhi();
        };
        // In effect a row whose level is in daybuylist gets the claimed look. Otherwise, once i
        // reaches the length of daybuylist, the preview row (current level plus 1, below 12) gets
        // the recharge buttons and any other row the claim buttons. Each branch ends the loop.
        for (int i = 0; i < day_Get_Lsit.Count; i++)
        {
            if (ActivityManage.m_VIP_Data.daybuylist.Count != 0 && i < ActivityManage.m_VIP_Data.daybuylist.Count)
            {
                bool isClaimed = false;
                for (int j = 0; j < ActivityManage.m_VIP_Data.daybuylist.Count; j++)
                {
                    if (day_Get_Lsit[index] == ActivityManage.m_VIP_Data.daybuylist[j])
                    {
                        getOverImage.SetVisible(true);
                        getOverText.SetVisible(true);
                        getButton.SetVisible(false);
                        gotoBtn.SetVisible(false);
                        get_Text.SetVisible(false);
                        goButton.SetVisible(false);
                        goButton1.SetVisible(false);
                        goText.SetVisible(false);
                        isClaimed = true;
                        break;
                    }
                }
                if (isClaimed)
                {
                    break;
                }
            }
            else
            {
                if (day_Get_Lsit[index] == (long)((ulong)(RoleInfo.m_uVipLevel + 1u)) && RoleInfo.m_uVipLevel != 12u)
                {
                    getOverImage.SetVisible(false);
                    getOverText.SetVisible(false);
                    getButton.SetVisible(false);
                    gotoBtn.SetVisible(false);
                    get_Text.SetVisible(false);
                    goButton.SetVisible(true);
                    goButton1.SetVisible(true);
                    goText.SetVisible(true);
                    break;
                }
                getOverImage.SetVisible(false);
                getOverText.SetVisible(false);
                getButton.SetVisible(true);
                gotoBtn.SetVisible(true);
                get_Text.SetVisible(true);
                goButton.SetVisible(false);
                goButton1.SetVisible(false);
                goText.SetVisible(false);
                break;
            }
        }
        // All six icon and count slots start hidden; only slots that receive a reward are shown.
        List<UIIcon> rewardIcons = this.setItemIcon(element);
        List<UIText> rewardNums = this.setItemIconNum(element);
        string rewardText = null;
        string dayenc = this.m_Vip_Config[VipLv].m_dayenc;
        string[] fields = dayenc.Split(new char[]
		{
			'-'
		});
        // Leftover fields that do not fill a triple are dropped. For example, "1-10-2-3-20-1" has
        // 6 fields, which makes 2 rewards, rebuilt as "1-10-2;3-20-1;".
        int rewardCount = fields.Length / 3;
        int j2;
        for (j2 = 0; j2 < rewardCount; j2++)
        {
            rewardText += string.Concat(new string[]
			{
				fields[j2 * 3],
				"-",
				fields[j2 * 3 + 1],
				"-",
				fields[j2 * 3 + 2],
				";"
			});
        }
        string[] entries = rewardText.Split(new char[]
		{
			';'
		});
        for (j2 = 0; j2 < rewardCount; j2++)
        {
            string[] parts = entries[j2].Split(new char[]
			{
				'-'
			});
            // rewardText ends with ';', so splitting adds one empty trailing entry; the loop stops at
            // rewardCount and never reaches it.
            if (parts.Length >= 3)
            {
                uint id = Convert.ToUInt32(parts[1]);
                uint count = Convert.ToUInt32(parts[2]);
                uint type = Convert.ToUInt32(parts[0]);
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                // An unknown reward item ends the row there, leaving this slot and all later slots
                // hidden.
                if (rewardItem == null)
                {
                    return;
                }
                rewardIcons[j2].SetVisible(true);
                rewardNums[j2].SetVisible(true);
                rewardIcons[j2].LoadItem(rewardItem, true);
                rewardIcons[j2].m_pCallBack = delegate
                {
                    this.showAwardsInfo(rewardItem);
                };
                rewardNums[j2].SetText("X" + count.ToString());
            }
        }
    }

    /// <summary>
    /// Returns the row's six reward icons hidden, in slot order, so list index j matches reward
    /// triple j.
    /// </summary>
    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon uIIcon = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon uIIcon2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon uIIcon3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon uIIcon4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon uIIcon5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon uIIcon6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);
        List<UIIcon> list = new List<UIIcon>();
        list.Add(uIIcon);
        list.Add(uIIcon2);
        list.Add(uIIcon3);
        list.Add(uIIcon4);
        list.Add(uIIcon5);
        list.Add(uIIcon6);
        for (int i = 0; i < 6; i++)
        {
            list[i].SetVisible(false);
        }
        return list;
    }

    /// <summary>
    /// Same for the six count texts, in the same slot order.
    /// </summary>
    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText numText1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText numText2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText numText3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText numText4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText numText5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText numText6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);
        List<UIText> list = new List<UIText>();
        list.Add(numText1);
        list.Add(numText2);
        list.Add(numText3);
        list.Add(numText4);
        list.Add(numText5);
        list.Add(numText6);
        for (int i = 0; i < 6; i++)
        {
            list[i].SetVisible(false);
        }
        return list;
    }

    /// <summary>
    /// Handles a claim: type 1 for a daily gift, type 2 for a weekly gift. A weekly gift above the
    /// player's level opens the tips panel. A cost above the player's diamonds opens the charge
    /// box. Otherwise the request goes to the server, and the reply comes back through
    /// OnUpdateGetVipGift.
    /// </summary>
    private void GetAward(int VipLv, uint icon_Cost, int type)
    {
        if (type == 2 && VipLv > (int)((ulong)RoleInfo.m_uVipLevel))
        {
            if (this.m_uiPanel_Week_Tips != null)
            {
                this.m_uiPanel_Week_Tips = null;
            }
            this.m_uiPanel_Week_Tips = UIManager.CreatePanel("ui/uiActivityVIPWeekTips.xml");
            UIText uIText = (UIText)this.m_uiPanel_Week_Tips.GetObject("text_VIP_Info", UIObject.UIObjectType.Text);
            // The tips name the required level; the space callback and the cancel button both
            // close it, and button_Go requests the recharge item list.
            uIText.SetText(string.Format(StringManager.GetString("VIPGIFT_6"), VipLv));
            this.m_uiPanel_Week_Tips.m_SpaceCallBack = new UIManager.UICallBackDelegate(this.OnClickCloseTips);
            this.m_uiPanel_Week_Tips.SetCallBack("button_Cancel", new UIManager.UICallBackDelegate(this.OnClickCloseTips), UIObject.UIObjectType.TypeMax, null);
            this.m_uiPanel_Week_Tips.SetCallBack("button_Go", new UIManager.UICallBackDelegate(this.OnBtnGoChongzhi), UIObject.UIObjectType.TypeMax, null);
        }
        else
        {
            if (RoleInfo.m_uDiamond < icon_Cost)
            {
                PayManager.ShowChargeBox();
            }
            else
            {
                Network.Send(new CS_GetActivityVipEnc
                {
                    enctype = (uint)type,
                    level = (byte)VipLv
                });
            }
        }
    }

    private void OnBtnGoChongzhi()
    {
        PayManager.RequestItemList();
    }

    private void OnClickCloseTips()
    {
        if (this.m_uiPanel_Week_Tips != null)
        {
            this.m_uiPanel_Week_Tips.Destroy();
            this.m_uiPanel_Week_Tips = null;
        }
    }

    /// <summary>
    /// Splits a count of seconds into days, hours, minutes and seconds. For example, 90061 gives 1
    /// day (86400), 90061/3600 = 25 % 24 = 1 hour, 61/60 = 1 minute and 1 second, each number
    /// followed by its unit string.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string timeText = "";
        int days = timeNum / 86400;
        int hours = timeNum / 3600 % 24;
        int minutes = timeNum % 3600 / 60;
        int seconds = timeNum % 60;
        timeText = string.Concat(new string[]
		{
			days.ToString(),
			StringManager.GetString("TIME_DAY"),
			hours.ToString(),
			StringManager.GetString("TIME_HOUR"),
			minutes.ToString(),
			StringManager.GetString("TIME_MINUTE"),
			seconds.ToString(),
			StringManager.GetString("TIME_SECOND")
		});
        return timeText;
    }

    internal override void OnUpdate()
    {
        this.judgeDayArrowShow();
        this.judgeWeekArrowShow();
        // The model is animated only once its render instance has finished loading.
        if (null != this.m_objShowGirl && this.m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float elapsed = GameRoot.m_fTimeSinceGameStart - this.m_fActionTime;
            if (elapsed > 0f)
            {
                // The animations alternate: the plain idle runs for a random 4 to 6 seconds, then
                // a random special (indices 1 to 4, since the integer Range excludes 5) runs for
                // its full animation length.
                if (this.m_bNextSpecial)
                {

                    int actionIndex = UnityEngine.Random.Range(1, 5);
                    this.m_objShowGirl.m_RenderInstance.PlayAnim(this.m_strActions[actionIndex], 0f, 0f, false);
                    this.m_fActionTime = GameRoot.m_fTimeSinceGameStart + this.m_objShowGirl.m_RenderInstance.GetAnimLength(this.m_strActions[actionIndex]);
                    this.m_bNextSpecial = false;
                }
                else
                {
                    this.m_objShowGirl.m_RenderInstance.PlayAnim(this.m_strActions[0], 0f, 0f, false);
                    this.m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                    this.m_bNextSpecial = true;
                }
            }
        }
        // The weekly countdown advances only while the week panel exists.
        if (this.m_uiPanel_Week == null)
        {
            return;
        }
        UIText uIText = (UIText)this.m_uiPanel_Week.GetObject("text_Time", UIObject.UIObjectType.Text);
        // The value is cast to int, so the zero text is shown as soon as the count reaches 0.
        if ((int)ActivityManage.m_VIP_Data.weekresettime <= 0)
        {
            string zeroText = "0" + StringManager.GetString("TIME_DAY") + "0" + StringManager.GetString("TIME_HOUR") + "0" + StringManager.GetString("TIME_MINUTE") + "0" + StringManager.GetString("TIME_SECOND");
            uIText.SetText(zeroText);
        }
        else
        {
            //继续倒数
            string info = this.GetOnlineStringByNum((int)ActivityManage.m_VIP_Data.weekresettime);
            uIText.SetText(info);
            // Frame times add up to whole seconds: frames of 0.4, 0.4 and 0.3 reach 1.1, which
            // takes one second off the count and keeps 0.1. The text is written before the
            // decrement, so the display runs one frame behind.
            this.m_add_time += GameRoot.m_fTimeSinceLastFrame;
            if (this.m_add_time < 1f)
            {
                return;
            }
            int weekresettime = (int)ActivityManage.m_VIP_Data.weekresettime;
            // Writes back to the shared ActivityManage data, so the count stays where it is when
            // the panel is reopened.
            ActivityManage.m_VIP_Data.weekresettime = (uint)(weekresettime - 1);
            this.m_add_time -= 1f;
        }
    }

    /// <summary>
    /// Shows the day list's scroll arrows. Both are hidden while the list is rolling. The up arrow
    /// shows once the slider is at 1 or more. The down arrow shows while m_fElementSize minus the
    /// slider is at least 10 more than m_fListSize, e.g. 400 and 600 at slider 0 gives 410 ≤ 600,
    /// shown; at slider 195, 410 ≤ 405 fails, hidden.
    /// </summary>
    private void judgeDayArrowShow()
    {
        if (this.m_ListArrowObj_Day == null || this.m_ListShangObj_Day == null)
        {
            return;
        }
        if (this.m_list_MeiRi.m_Scroll.m_bRolling)
        {
            this.m_ListArrowObj_Day.SetVisible(false);
            this.m_ListShangObj_Day.SetVisible(false);
        }
        else
        {
            if (this.m_list_MeiRi.m_Scroll.m_fSlider < 1f)
            {
                this.m_ListShangObj_Day.SetVisible(false);
            }
            else
            {
                this.m_ListShangObj_Day.SetVisible(true);
            }
            if (this.m_list_MeiRi.m_fListSize + 10f <= this.m_list_MeiRi.m_fElementSize - this.m_list_MeiRi.m_Scroll.m_fSlider)
            {
                this.m_ListArrowObj_Day.SetVisible(true);
            }
            else
            {
                this.m_ListArrowObj_Day.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Same rules for the week list and its arrows.
    /// </summary>
    private void judgeWeekArrowShow()
    {
        if (this.m_ListArrowObj_Week == null || this.m_ListShangObj_Week == null)
        {
            return;
        }
        if (this.m_list_MeiZhou.m_Scroll.m_bRolling)
        {
            this.m_ListArrowObj_Week.SetVisible(false);
            this.m_ListShangObj_Week.SetVisible(false);
        }
        else
        {
            if (this.m_list_MeiZhou.m_Scroll.m_fSlider < 1f)
            {
                this.m_ListShangObj_Week.SetVisible(false);
            }
            else
            {
                this.m_ListShangObj_Week.SetVisible(true);
            }
            if (this.m_list_MeiZhou.m_fListSize + 10f <= this.m_list_MeiZhou.m_fElementSize - this.m_list_MeiZhou.m_Scroll.m_fSlider)
            {
                this.m_ListArrowObj_Week.SetVisible(true);
            }
            else
            {
                this.m_ListArrowObj_Week.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Recomputes the red dots. The day dot shows when fewer levels were claimed than the range
    /// from yesterdayvip to the current level holds, e.g. yesterday 3, now 5 and 2 claims gives 2
    /// &lt; 3, so it shows. The week dot shows when fewer weekly gifts were bought than levels 0 to
    /// current, unless m_MZLB_bool is set.
    /// </summary>
    private void analyseVIPGift()
    {
        this.m_red_bool = false;
        this.m_red_day_bool = false;
        this.m_red_week_bool = false;
        UIImage dayRedImage = (UIImage)this.m_uiPanel.GetObject("image_red_1", UIObject.UIObjectType.Image);
        UIImage weekRedImage = (UIImage)this.m_uiPanel.GetObject("image_red_2", UIObject.UIObjectType.Image);
        dayRedImage.SetVisible(false);
        weekRedImage.SetVisible(false);
        if (ActivityManage.m_VIP_Data.daybuylist.Count < (long)((ulong)(RoleInfo.m_uVipLevel - ActivityManage.m_VIP_Data.yesterdayvip + 1u)))
        {
            this.m_red_day_bool = true;
            this.m_red_bool = true;
            dayRedImage.SetVisible(true);
        }
        if (ActivityManage.m_VIP_Data.weekbuylist.Count < (long)((ulong)(RoleInfo.m_uVipLevel + 1u)))
        {
            if (ActivityManage.m_MZLB_bool)
            {
                this.m_red_week_bool = false;
                weekRedImage.SetVisible(false);
            }
            else
            {
                this.m_red_week_bool = true;
                this.m_red_bool = true;
                weekRedImage.SetVisible(true);
            }
        }
        // The combined flag also drives the outside red dot given through setRedImg.
        this.judgeRed(this.m_red_bool);
    }

    internal void showGetSuccTips()
    {
    }

    /// <summary>
    /// Draws a level with two images: 0 to 9 use only the second image; 10, 11 and 12 load "1" into
    /// the first and the ones digit into the second. Any other value leaves both images as they
    /// are.
    /// </summary>
    private void showVipPic(UIImage shop_vip_level, UIImage shop_vip_level1, int level)
    {
        switch (level)
        {
            case 0:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_0", false);
                break;
            case 1:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_1", false);
                break;
            case 2:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_2", false);
                break;
            case 3:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_3", false);
                break;
            case 4:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_4", false);
                break;
            case 5:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_5", false);
                break;
            case 6:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_6", false);
                break;
            case 7:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_7", false);
                break;
            case 8:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_8", false);
                break;
            case 9:
                shop_vip_level.SetVisible(false);
                shop_vip_level1.SetVisible(true);
                shop_vip_level1.Load("shop_vip_level_9", false);
                break;
            case 10:
                shop_vip_level.SetVisible(true);
                shop_vip_level1.SetVisible(true);
                shop_vip_level.Load("shop_vip_level_1", false);
                shop_vip_level1.Load("shop_vip_level_0", false);
                break;
            case 11:
                shop_vip_level.SetVisible(true);
                shop_vip_level1.SetVisible(true);
                shop_vip_level.Load("shop_vip_level_1", false);
                shop_vip_level1.Load("shop_vip_level_1", false);
                break;
            case 12:
                shop_vip_level.SetVisible(true);
                shop_vip_level1.SetVisible(true);
                shop_vip_level.Load("shop_vip_level_1", false);
                shop_vip_level1.Load("shop_vip_level_2", false);
                break;
            default:
                break;
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Builds the reward popup for a claim reply. For each config row whose m_defineid equals the
    /// reply's level, it turns the daily (enctype 1) or weekly (enctype 2) triples into RewardInfo
    /// entries and shows them with UIGetRewards.ShowResult. Another enctype, or no matching row,
    /// shows an empty list.
    /// </summary>
    private void OnUpdateGetVipGift(GaldevioPacket p)
    {
        UnityEngine.Debug.Log("OnUpdateActivityData");
        SC_GetActivityVipEnc activityVipEnc = new SC_GetActivityVipEnc(p);
        if (activityVipEnc == null)
        {
            UnityEngine.Debug.Log("SC_GetActivityVipEnc data == null");
        }
        uint enctype = activityVipEnc.enctype;
        byte level = activityVipEnc.level;
        List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < this.m_Vip_Config.Count; i++)
        {
            if (this.m_Vip_Config[i].m_defineid == level && enctype == 1u)
            {
                string dayText = null;
                // The reward string is read by level index, matching how the rest of this class
                // indexes m_Vip_Config.
                string dayenc = this.m_Vip_Config[level].m_dayenc;
                string[] dayFields = dayenc.Split(new char[]
				{
					'-'
				});
                int dayCount = dayFields.Length / 3;
                int j;
                for (j = 0; j < dayCount; j++)
                {
                    dayText = string.Concat(new string[]
					{
						dayText,
						dayFields[j * 3],
						"-",
						dayFields[j * 3 + 1],
						"-",
						dayFields[j * 3 + 2],
						";"
					});
                }
                string[] dayEntries = dayText.Split(new char[]
				{
					';'
				});
                for (j = 0; j < dayCount; j++)
                {
                    string[] dayParts = dayEntries[j].Split(new char[]
					{
						'-'
					});
                    if (dayParts.Length >= 3)
                    {
                        uint id = Convert.ToUInt32(dayParts[1]);
                        uint count = Convert.ToUInt32(dayParts[2]);
                        uint type = Convert.ToUInt32(dayParts[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                        if (rewardItem == null)
                        {
                            // An unknown reward item ends the handler here, so no popup appears
                            // for that reply.
                            return;
                        }
                        UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                        rewardInfo.id = id;
                        rewardInfo.num = count;
                        rewardInfo.itemtype = (byte)type;
                        list.Add(rewardInfo);
                    }
                }
            }
            else if (this.m_Vip_Config[i].m_defineid == level && enctype == 2u)
            {
                // Rebuilds the week rows from ActivityManage.m_VIP_Data.weekbuylist as it stands
                // when the reply arrives. createWeekList reads m_uiPanel_Week, so this needs the
                // week panel to be open.
                this.createWeekList(true);
                string weekText = null;
                string weekenc = this.m_Vip_Config[level].m_weekenc;
                string[] weekFields = weekenc.Split(new char[]
				{
					'-'
				});
                int weekCount = weekFields.Length / 3;
                int j;
                for (j = 0; j < weekCount; j++)
                {
                    weekText = string.Concat(new string[]
					{
						weekText,
						weekFields[j * 3],
						"-",
						weekFields[j * 3 + 1],
						"-",
						weekFields[j * 3 + 2],
						";"
					});
                }
                string[] weekEntries = weekText.Split(new char[]
				{
					';'
				});
                for (j = 0; j < weekCount; j++)
                {
                    string[] weekParts = weekEntries[j].Split(new char[]
					{
						'-'
					});
                    if (weekParts.Length >= 3)
                    {
                        uint id = Convert.ToUInt32(weekParts[1]);
                        uint count = Convert.ToUInt32(weekParts[2]);
                        uint type = Convert.ToUInt32(weekParts[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                        if (rewardItem == null)
                        {
                            return;
                        }
                        UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                        rewardInfo.id = id;
                        rewardInfo.num = count;
                        rewardInfo.itemtype = (byte)type;
                        list.Add(rewardInfo);
                    }
                }
            }
        }
        UIGetRewards.ShowResult(list);
    }

    /// <summary>
    /// Clears the registration with ActivityManage first, then destroys the main panel and each
    /// child panel that still exists.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityVIPData(null);
        this.m_uiPanel.Destroy();
        if (this.m_uiPanel_Day != null)
        {
            this.m_uiPanel_Day.Destroy();
            this.m_uiPanel_Day = null;
        }
        if (this.m_uiPanel_Week != null)
        {
            this.m_uiPanel_Week.Destroy();
            this.m_uiPanel_Week = null;
        }
        if (this.m_uiPanel_Week_Tips != null)
        {
            this.m_uiPanel_Week_Tips.Destroy();
            this.m_uiPanel_Week_Tips = null;
        }
    }
}
