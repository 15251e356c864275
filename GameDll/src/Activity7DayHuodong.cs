/*
 * Runs a seven-day activity screen: a main panel of seven day buttons with red-dot markers, and a
 * detail panel with four tabs whose rows show rewards with claim or go-to buttons, plus a purchase
 * panel for tab 4. OnCreate builds the panels and calls dealDataList, which loads day7.csv and
 * getway.csv, wires buttons and selects the newest open day. OnButtonDay sets tab art and labels,
 * then OnButtonTop reorders the shared server data by show code, and CreateListView and CreateIcon
 * rebuild the rows. Claims go out as CS_Day7GetEnc; OnUpdateLingqu applies each reply, syncs
 * ActivityManage and redraws rows and red dots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through IGameUI&lt;Activity7DayHuodong&gt;. OnCreate hands this instance to
/// ActivityManage.setActivity7DayData, and that link is cleared again in OnClickClose and after a
/// successful GoTo.
/// </summary>
internal class Activity7DayHuodong : IGameUI<Activity7DayHuodong>
{
	/// <summary>
	/// The show codes compared throughout the class (1 to 5 on Day7DataItem.show) have the same
	/// values as these members. The code compares raw numbers rather than this enum; Exchange is
	/// pinned to 4 and UnVisible follows it as 5.
	/// </summary>
	internal enum EncTabShowType
	{
		Jump = 1,
		GetEnc,
		Already,
		Exchange = 4,
		UnVisible
	}

	/// <summary>
	/// One row of getway.csv, read at the end of dealDataList and appended to m_Getway_List.
	/// </summary>
	internal class GetwayConfig
	{
		internal uint m_uID;

		internal uint m_uUIID;

		internal string m_strName;

		internal string m_uIconID;

		internal string m_strDesc;

		internal uint m_uLevelLimit;

		internal uint m_uHardLevel;

		/// <summary>
		/// Always set to 0 by the reader loop, not read from the file.
		/// </summary>
		internal uint m_shopItemId;
	}

	/// <summary>
	/// One row of day7.csv, filled in file column order by dealDataList. m_defineid is the key that
	/// joins a row to the server's Day7DataItem.defineid.
	/// </summary>
	internal class Day7Config
	{
		internal uint m_defineid;

		internal uint m_day;

		internal uint m_tabno;

		internal uint m_tabstrid;

		internal uint m_listitemstrid;

		/// <summary>
		/// A value of 90 sends a claim through the pick-one view in OnButtonLingqu. On tab 1,
		/// values 1 and 3 make the progress text visible.
		/// </summary>
		internal uint m_condtype;

		/// <summary>
		/// For tab 4 this is the full price: the shown and charged price is m_param1 / 2, using
		/// integer division.
		/// </summary>
		internal uint m_param1;

		/// <summary>
		/// Shown as the first argument of the DAY7_0 purchase-count text on the tab-4 panel.
		/// </summary>
		internal uint m_param2;

		internal uint m_param3;

		/// <summary>
		/// Getway id passed to GoTo when a show-1 row's go-to button is pressed.
		/// </summary>
		internal uint m_jumpto;

		/// <summary>
		/// Dash-separated triples of reward type, item id and count. For example, "1-100-5-2-200-3"
		/// holds two rewards. Parsed by CreateIcon, OnButtonLingqu and OnUpdateLingqu.
		/// </summary>
		internal string m_enclist;

		/// <summary>
		/// Image names loaded into the btn_name_N tab button for this row's tab when its day is
		/// selected.
		/// </summary>
		internal string m_iconup;

		internal string m_icondown;
	}

	/// <summary>
	/// Links a list row to the defineid it was built for, so OnUpdateLingqu can switch that row to
	/// its received look. Entries are added for show-2 rows in CreateListView and pile up across
	/// rebuilds; the lookup keeps the last match.
	/// </summary>
	internal class ElementTmp
	{
		internal uint defineid_Tmp;

		internal UIList.Element m_element_Tmp;
	}

	/// <summary>
	/// Holds the day and tab that were active when GoTo took the 1502 branch.
	/// </summary>
	internal class Day7JumpConfig
	{
		internal int m_day;

		internal int m_tabNo;
	}

	/// <summary>
	/// All day7.csv rows at first. sortlistDay7 then swaps in a reordered list that holds only rows
	/// whose defineid matches a server data item.
	/// </summary>
	private List<Activity7DayHuodong.Day7Config> m_listDay7Config;

	private UIPanel m_uiPanel = null;

	private UIList list_7Day = null;

	private UIButton btn_Top1 = null;

	private UIButton btn_Top2 = null;

	private UIButton btn_Top3 = null;

	private UIButton btn_Top4 = null;

	private UIButton btn_name_1 = null;

	private UIButton btn_name_2 = null;

	private UIButton btn_name_3 = null;

	private UIButton btn_name_4 = null;

	private UIImage button_Btn_Top1_select = null;

	private UIImage button_Btn_Top2_select = null;

	private UIImage button_Btn_Top3_select = null;

	private UIImage button_Btn_Top4_select = null;

	private UIImage zuojiantou1 = null;

	private UIImage zuojiantou2 = null;

	private UIImage zuojiantou3 = null;

	private UIImage zuojiantou4 = null;

	private CSVReader m_csv = null;

	/// <summary>
	/// Selected day, 1-based, so it indexes the per-day lists as m_dayNum - 1.
	/// </summary>
	private int m_dayNum = 0;

	/// <summary>
	/// Copied from ActivityManage.m_curday in dealDataList. Days above it get locked button art and
	/// greyed row buttons.
	/// </summary>
	private int m_dayNum_Max = 0;

	/// <summary>
	/// These three lists run in parallel by day - 1: the day button, its normal image and its
	/// selected image.
	/// </summary>
	private List<UIButton> m_button_Day_Array = new List<UIButton>();

	private List<UIImage> m_image_Day_State0 = new List<UIImage>();

	private List<UIImage> m_image_Day_State1 = new List<UIImage>();

	private UIButton button_help = null;

	private UIPanel m_uiPanel_Half = null;

	private UIPanel m_uiPanel_GetHero = null;

	/// <summary>
	/// Assigned by reference from ActivityManage.m_ListDay7Data, so the in-place reordering done by
	/// OnButtonTop also reorders the manager's list.
	/// </summary>
	private List<Day7DataItem> m_ListDay7Data = new List<Day7DataItem>();

	private List<Activity7DayHuodong.ElementTmp> m_element_Note = null;

	/// <summary>
	/// Set in CreateListView to the row index of the last show-2 row whose config was found.
	/// </summary>
	private int m_Change_Show = 0;

	/// <summary>
	/// Seconds built up between countdown ticks. CountDownTime takes away one second per tick and
	/// keeps the rest.
	/// </summary>
	private float m_add_time = 0f;

	private UIText text_7Day2 = null;

	private UIText text_7Day4 = null;

	private UIText text_7Day2_Main = null;

	private UIText text_7Day4_Main = null;

	/// <summary>
	/// judgeRed appends the four tab dots on every call. It only reads indexes 0 to 3, which hold
	/// the objects found by the same names on the first call.
	/// </summary>
	private List<UIImage> m_Red_Img_List = new List<UIImage>();

	/// <summary>
	/// Seven day markers, appended without clearing in dealDataList. Indexes 0 to 6 hold the
	/// markers from the first call.
	/// </summary>
	private List<UIImage> m_Red_Day_List = new List<UIImage>();

	/// <summary>
	/// Buy button remembered by OnButtonBuyHalf, so that a later tab-4 show-3 reply can grey it
	/// out.
	/// </summary>
	private UIButton m_Btn_Buy_Half = null;

	private List<Activity7DayHuodong.GetwayConfig> m_Getway_List = new List<Activity7DayHuodong.GetwayConfig>();

	private UIPanel m_uiPanelMain = null;

	private bool m_Move_Btn_Bool = false;

	/// <summary>
	/// Starting position of the seventh day button, recorded in OnCreate once at least seven day
	/// buttons were collected.
	/// </summary>
	private Vector2 m_starPos = default(Vector2);

	private UIText m_whatdays = null;

	/// <summary>
	/// Static, so PostInfo.Post for the open event fires only on the first OnCreate while this
	/// field lives.
	/// </summary>
	private static bool m_bPost = false;

	/// <summary>
	/// Original main panel position. OnClickRetrunMain moves the panel back here after
	/// CloseDay7Main has parked it at 1e9.
	/// </summary>
	private Vector2 m_uiPanelMain_Pos = default(Vector2);

	/// <summary>
	/// Choice index from 1 to 4 set by chooseItem. OnUpdateLingqu uses it to show only reward
	/// m_heroNum - 1 and then sets it back to 0.
	/// </summary>
	private int m_heroNum = 0;

	private UIObject3D m_icon_Effect = null;

	/// <summary>
	/// The left pair copies day marker 0's horizontal extent. The right pair is the same extent
	/// moved 20 units; for example, left 100 and right 120 become 120 and 140.
	/// </summary>
	private float m_leftRedPosition_Left = 0f;

	private float m_leftRedPosition_Right = 0f;

	private float m_rightRedPosition_Left = 0f;

	private float m_rightRedPosition_Right = 0f;

	/// <summary>
	/// Scroll-hint effects below and above the list. They start hidden and judgeArrowShow toggles
	/// them every frame.
	/// </summary>
	internal UIObject3D m_ListArrowObj = null;

	internal UIObject3D m_ListShangObj = null;

	/// <summary>
	/// Static flag per day, indexed by day - 1, set when tab 4 is opened for that day. Once set,
	/// that day's tab-4 show-2 items and its show-4 items stop lighting the day marker in
	/// judgeDayRed.
	/// </summary>
	internal static bool[] m_openOver = new bool[7];

	/// <summary>
	/// Selected tab, 1 to 4. Also saved into m_Day7JumpConfig and used by judgeArrowShow to keep
	/// both arrows off on tab 1.
	/// </summary>
	private int m_Mark_Top_Num = 1;

	internal static Activity7DayHuodong.Day7JumpConfig m_Day7JumpConfig = null;

	/// <summary>
	/// These three values are stored by the pick-one path of OnButtonLingqu and used by chooseItem
	/// to build the request once a choice comes back.
	/// </summary>
	private uint m_selectDay = 0u;

	private uint m_selectTabno = 0u;

	private uint m_selectDefineid = 0u;

	/// <summary>
	/// The order of steps matters: both panels must exist before dealDataList, which returns early
	/// if either is null. The day buttons must be collected before the seventh button's position
	/// can be read.
	/// </summary>
	protected override void OnCreate()
	{
		// Network message 5634 is routed to OnUpdateLingqu, which decodes it as SC_Day7GetEnc.
		Network.Register(5634, new Network.NetworkMessageCallBack(this.OnUpdateLingqu));
		this.m_element_Note = new List<Activity7DayHuodong.ElementTmp>();
		this.m_uiPanelMain = UIManager.CreatePanel("ui/ui7Daymain.xml");
		// Saved before anything can move the panel, so OnClickRetrunMain can put it back.
		this.m_uiPanelMain_Pos.x = this.m_uiPanelMain.m_fX;
		this.m_uiPanelMain_Pos.y = this.m_uiPanelMain.m_fY;
		this.m_uiPanelMain.m_bEventInRect = false;
		this.m_uiPanel = UIManager.CreatePanel("ui/ui7DayHuodong.xml");
		this.m_whatdays = (UIText)this.m_uiPanel.GetObject("whatdays", UIObject.UIObjectType.Text);
		UIObject3D girlEffect = (UIObject3D)this.m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D);
		girlEffect.Load(22161u, false, 0);
		girlEffect.m_bChangeAnim = false;
		girlEffect.m_initRotation = Quaternion.Euler(new Vector3(0f, 170f, 0f));
		// Registers this instance with ActivityManage before the data is read.
		ActivityManage.setActivity7DayData(this);
		this.dealDataList();
		this.m_Move_Btn_Bool = true;
		// Guards the index 6 access in case fewer than seven buttons were collected, for example
		// when dealDataList returned early on empty data.
		if (this.m_button_Day_Array.Count > 6)
		{
			this.m_starPos = new Vector2(this.m_button_Day_Array[6].m_fInitX, this.m_button_Day_Array[6].m_fInitY);
		}
		List<UIMoneyInfoList.MoneyType> moneyTypes = new List<UIMoneyInfoList.MoneyType>();
		moneyTypes.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
		moneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		moneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// The money bar shows three currency entries and is then anchored to the main panel.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyTypes, 450f, 0f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(this.m_uiPanelMain);
		if (!Activity7DayHuodong.m_bPost)
		{
			Activity7DayHuodong.m_bPost = true;
			PostInfo.Post(PostInfo.EPostType.OPEN_7DAY_ACTIVITY);
		}
		this.m_ListArrowObj = (UIObject3D)this.m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
		this.m_ListShangObj = (UIObject3D)this.m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
		this.m_ListArrowObj.LoadUIEffect(111u, 0f);
		this.m_ListShangObj.LoadUIEffect(112u, 0f);
		this.m_ListArrowObj.SetVisible(false);
		this.m_ListShangObj.SetVisible(false);
	}

	/// <summary>
	/// getDayChoose, getTabChoose, GetListSlider and SetListSlider give other code the selected
	/// day, the selected tab and the list scroll position.
	/// </summary>
	internal int getDayChoose()
	{
		return this.m_dayNum;
	}

	internal int getTabChoose()
	{
		return this.m_Mark_Top_Num;
	}

	internal float GetListSlider()
	{
		return this.list_7Day.m_fSliderValue;
	}

	internal void SetListSlider(float fSlider)
	{
		this.list_7Day.m_Scroll.SetSlider(fSlider, 0f, false);
	}

	/// <summary>
	/// Returns early if either panel is missing, and also after binding texts if the server data is
	/// empty. In that case the day buttons, tab buttons and config stay unset. Otherwise it wires
	/// the UI, reloads both CSV files and selects the newest open day.
	/// </summary>
	internal void dealDataList()
	{
		if (this.m_uiPanelMain == null)
		{
			return;
		}
		if (this.m_uiPanel == null)
		{
			return;
		}
		// Finds markers named hd_gantanhao1 to hd_gantanhao7.
		for (int i = 0; i < 7; i++)
		{
			string id = "hd_gantanhao" + (i + 1).ToString();
			UIImage item = (UIImage)this.m_uiPanelMain.GetObject(id, UIObject.UIObjectType.Image);
			this.m_Red_Day_List.Add(item);
		}
		this.m_leftRedPosition_Left = this.m_Red_Day_List[0].m_Rect.m_fLeft;
		this.m_leftRedPosition_Right = this.m_Red_Day_List[0].m_Rect.m_fRight;
		// The right pair is offset by 20, the same shift UpdateButtonRedPoint applies to a pressed
		// day.
		this.m_rightRedPosition_Left = this.m_Red_Day_List[0].m_Rect.m_fLeft + 20f;
		this.m_rightRedPosition_Right = this.m_Red_Day_List[0].m_Rect.m_fRight + 20f;
		UIButton closeButton = (UIButton)this.m_uiPanelMain.GetObject("btnclose", UIObject.UIObjectType.Button);
		if (closeButton != null)
		{
			closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
			closeButton.m_strAudio = null;
		}
		UIButton returnButton = (UIButton)this.m_uiPanel.GetObject("button_close", UIObject.UIObjectType.Button);
		if (returnButton != null)
		{
			returnButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickRetrunMain);
			returnButton.m_strAudio = null;
		}
		// Starts on list_7Day_2; OnButtonTop re-points this field to whichever list the chosen tab
		// uses.
		this.list_7Day = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
		this.text_7Day2 = (UIText)this.m_uiPanel.GetObject("text_7Day2", UIObject.UIObjectType.Text);
		this.text_7Day4 = (UIText)this.m_uiPanel.GetObject("text_7Day4", UIObject.UIObjectType.Text);
		this.text_7Day2_Main = (UIText)this.m_uiPanelMain.GetObject("text_7Day2", UIObject.UIObjectType.Text);
		this.text_7Day4_Main = (UIText)this.m_uiPanelMain.GetObject("text_7Day4", UIObject.UIObjectType.Text);
		// Shares the manager's list object rather than copying it.
		this.m_ListDay7Data = ActivityManage.m_ListDay7Data;
		if (this.m_ListDay7Data == null || this.m_ListDay7Data.Count == 0)
		{
			return;
		}
		string buttonName = null;
		string imageName = null;
		string selectedImageName = null;
		// Cleared before refilling, so the seven-button loop below does not stack entries on
		// repeated calls.
		if (this.m_button_Day_Array != null)
		{
			this.m_button_Day_Array.Clear();
		}
		if (this.m_image_Day_State0 != null)
		{
			this.m_image_Day_State0.Clear();
		}
		if (this.m_image_Day_State1 != null)
		{
			this.m_image_Day_State1.Clear();
		}
		for (int j = 0; j < 7; j++)
		{
			// For j = 2 the names are button_3_Day, image_3_Day and image_3_Dayxz.
			buttonName = "button_" + (j + 1) + "_Day";
			imageName = "image_" + (j + 1) + "_Day";
			selectedImageName = "image_" + (j + 1) + "_Dayxz";
			UIButton dayButton = (UIButton)this.m_uiPanelMain.GetObject(buttonName, UIObject.UIObjectType.Button);
			this.m_button_Day_Array.Add(dayButton);
			UIImage dayImage = (UIImage)this.m_uiPanelMain.GetObject(imageName, UIObject.UIObjectType.Image);
			this.m_image_Day_State0.Add(dayImage);
			UIImage daySelectedImage = (UIImage)this.m_uiPanelMain.GetObject(selectedImageName, UIObject.UIObjectType.Image);
			this.m_image_Day_State1.Add(daySelectedImage);
		}
		this.m_dayNum = 1;
		// With m_curday = 3, the loop below gives buttons 4 to 7 the locked art.
		this.m_dayNum_Max = (int)ActivityManage.m_curday;
		for (int k = 0; k < this.m_button_Day_Array.Count; k++)
		{
			if (k + 1 > this.m_dayNum_Max)
			{
				this.m_button_Day_Array[k].Load("day7_zuoceanniu2", "day7_zuoceanniu4", "day7_zuoceanniu4");
			}
		}
		if (this.m_icon_Effect != null)
		{
			this.m_icon_Effect.Destroy();
			this.m_icon_Effect = null;
		}
		this.m_icon_Effect = (UIObject3D)this.m_uiPanelMain.GetObject("icon_Effect", UIObject.UIObjectType.Object3D);
		this.m_icon_Effect.LoadUIEffect(109u, 0f);
		// Places the effect near the newest open day's button, offset by -4 and -5. Requires
		// m_dayNum_Max to be between 1 and the number of day buttons, or the index fails.
		float fX = this.m_button_Day_Array[this.m_dayNum_Max - 1].m_fInitX;
		float fY = this.m_button_Day_Array[this.m_dayNum_Max - 1].m_fInitY;
		this.m_icon_Effect.SetPosition(fX - 4f, fY - 5f);
		this.m_icon_Effect.m_initRotation = Quaternion.Euler(new Vector3(0f, 360f, 0f));
		// Starts hidden; CountDownTime also hides it once the activity's end time reaches zero.
		this.m_icon_Effect.SetVisible(false);
		for (int l = 0; l < 7; l++)
		{
			// Copies the loop variable so each closure captures its own day. A C# for-loop
			// variable is shared by all closures made in that loop.
			int index_Onbtn = l;
			this.m_button_Day_Array[index_Onbtn].m_pCallBack = delegate
			{
				this.OnButtonDay(index_Onbtn + 1);
			};
			// Any state change on any day button repositions all seven markers through
			// OnRedPointStateChanged.
			this.m_button_Day_Array[index_Onbtn].m_pChangeStateCallBack = new UIManager.UICallBackDelegate(this.OnRedPointStateChanged);
		}
		this.button_help = (UIButton)this.m_uiPanel.GetObject("button_help", UIObject.UIObjectType.Button);
		this.button_help.m_pCallBack = delegate
		{
			this.OnButtonHelp();
		};
		this.btn_Top1 = (UIButton)this.m_uiPanel.GetObject("button_Btn_Top1", UIObject.UIObjectType.Button);
		this.btn_Top2 = (UIButton)this.m_uiPanel.GetObject("button_Btn_Top2", UIObject.UIObjectType.Button);
		this.btn_Top3 = (UIButton)this.m_uiPanel.GetObject("button_Btn_Top3", UIObject.UIObjectType.Button);
		this.btn_Top4 = (UIButton)this.m_uiPanel.GetObject("button_Btn_Top4", UIObject.UIObjectType.Button);
		this.btn_name_1 = (UIButton)this.m_uiPanel.GetObject("btn_name_1", UIObject.UIObjectType.Button);
		this.btn_name_2 = (UIButton)this.m_uiPanel.GetObject("btn_name_2", UIObject.UIObjectType.Button);
		this.btn_name_3 = (UIButton)this.m_uiPanel.GetObject("btn_name_3", UIObject.UIObjectType.Button);
		this.btn_name_4 = (UIButton)this.m_uiPanel.GetObject("btn_name_4", UIObject.UIObjectType.Button);
		// The top buttons and the name buttons both route to OnButtonTop with the same tab number,
		// so either one selects the tab.
		this.btn_Top1.m_pCallBack = delegate
		{
			this.OnButtonTop(1);
		};
		this.btn_Top2.m_pCallBack = delegate
		{
			this.OnButtonTop(2);
		};
		this.btn_Top3.m_pCallBack = delegate
		{
			this.OnButtonTop(3);
		};
		this.btn_Top4.m_pCallBack = delegate
		{
			this.OnButtonTop(4);
		};
		this.btn_name_1.m_pCallBack = delegate
		{
			this.OnButtonTop(1);
		};
		this.btn_name_2.m_pCallBack = delegate
		{
			this.OnButtonTop(2);
		};
		this.btn_name_3.m_pCallBack = delegate
		{
			this.OnButtonTop(3);
		};
		this.btn_name_4.m_pCallBack = delegate
		{
			this.OnButtonTop(4);
		};
		this.button_Btn_Top1_select = (UIImage)this.m_uiPanel.GetObject("button_Btn_Top1_select", UIObject.UIObjectType.Image);
		this.button_Btn_Top2_select = (UIImage)this.m_uiPanel.GetObject("button_Btn_Top2_select", UIObject.UIObjectType.Image);
		this.button_Btn_Top3_select = (UIImage)this.m_uiPanel.GetObject("button_Btn_Top3_select", UIObject.UIObjectType.Image);
		this.button_Btn_Top4_select = (UIImage)this.m_uiPanel.GetObject("button_Btn_Top4_select", UIObject.UIObjectType.Image);
		this.zuojiantou1 = (UIImage)this.m_uiPanel.GetObject("zuojiantou1", UIObject.UIObjectType.Image);
		this.zuojiantou2 = (UIImage)this.m_uiPanel.GetObject("zuojiantou2", UIObject.UIObjectType.Image);
		this.zuojiantou3 = (UIImage)this.m_uiPanel.GetObject("zuojiantou3", UIObject.UIObjectType.Image);
		this.zuojiantou4 = (UIImage)this.m_uiPanel.GetObject("zuojiantou4", UIObject.UIObjectType.Image);
		if (this.m_listDay7Config != null)
		{
			this.m_listDay7Config.Clear();
		}
		if (this.m_csv != null)
		{
			this.m_csv = null;
		}
		// A new reader and a fresh list each call, so config rows never build up.
		this.m_csv = new CSVReader("config/day7.csv");
		this.m_listDay7Config = new List<Activity7DayHuodong.Day7Config>();
		// Fields are read in file column order; the CSV must keep this order of ten numbers
		// followed by three strings.
		while (this.m_csv.NextLine())
		{
			Activity7DayHuodong.Day7Config day7Config = new Activity7DayHuodong.Day7Config();
			day7Config.m_defineid = this.m_csv.NextUInt();
			day7Config.m_day = this.m_csv.NextUInt();
			day7Config.m_tabno = this.m_csv.NextUInt();
			day7Config.m_tabstrid = this.m_csv.NextUInt();
			day7Config.m_listitemstrid = this.m_csv.NextUInt();
			day7Config.m_condtype = this.m_csv.NextUInt();
			day7Config.m_param1 = this.m_csv.NextUInt();
			day7Config.m_param2 = this.m_csv.NextUInt();
			day7Config.m_param3 = this.m_csv.NextUInt();
			day7Config.m_jumpto = this.m_csv.NextUInt();
			day7Config.m_enclist = this.m_csv.NextString();
			day7Config.m_iconup = this.m_csv.NextString();
			day7Config.m_icondown = this.m_csv.NextString();
			this.m_listDay7Config.Add(day7Config);
		}
		// OnButtonDay runs before sortlistDay7, so its tab art uses file order. It also calls
		// OnButtonTop(1), judgeRed and judgeDayRed. The second OnButtonTop(1) rebuilds the rows
		// against the sorted config.
		this.OnButtonDay(this.m_dayNum_Max);
		this.sortlistDay7();
		this.OnButtonTop(1);
		this.judgeDayRed();
		// Getway rows are appended to m_Getway_List, which is not cleared first.
		CSVReader cSVReader = new CSVReader("config/getway.csv");
		while (cSVReader.NextLine())
		{
			uint getwayId = cSVReader.NextUInt();
			Activity7DayHuodong.GetwayConfig getwayConfig = new Activity7DayHuodong.GetwayConfig();
			getwayConfig.m_uID = getwayId;
			getwayConfig.m_uUIID = cSVReader.NextUInt();
			getwayConfig.m_strName = cSVReader.NextString();
			getwayConfig.m_uIconID = cSVReader.NextString();
			getwayConfig.m_strDesc = cSVReader.NextString();
			getwayConfig.m_uLevelLimit = cSVReader.NextUInt();
			getwayConfig.m_uHardLevel = cSVReader.NextUInt();
			getwayConfig.m_shopItemId = 0u;
			this.m_Getway_List.Add(getwayConfig);
		}
	}

	/// <summary>
	/// Runs whenever any day button changes state and re-places every marker from that button's
	/// current state.
	/// </summary>
	private void OnRedPointStateChanged()
	{
		for (int i = 0; i < 7; i++)
		{
			this.UpdateButtonRedPoint(this.m_button_Day_Array[i], this.m_Red_Day_List[i], this.m_image_Day_State0[i], this.m_image_Day_State1[i]);
		}
	}

	/// <summary>
	/// Starts from the marker's initial position. A non-zero button state moves it 20 units right
	/// and shows the selected image; for example, an initial x of 50 becomes 70. State 0 leaves the
	/// images as they are. The marker is moved only when the computed point differs from its
	/// current left and top.
	/// </summary>
	private void UpdateButtonRedPoint(UIButton btn, UIObject red, UIImage state0, UIImage state1)
	{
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
	/// Resets every day button, highlights the chosen day, loads tab icons and labels for that day
	/// from the config, then stores m_dayNum and rebuilds tab 1 and both red-dot sets. index_Day
	/// must be between 1 and 7.
	/// </summary>
	internal void OnButtonDay(int index_Day)
	{
		// Only shows a tip; the day beyond the open range is still selected below.
		if (index_Day > this.m_dayNum_Max)
		{
			TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"), 2f, false);
		}
		// Days above the open range get the locked art and the others get normal art. Day 7 always
		// gets its own art, because the third Load call overrides whichever ran first.
		for (int i = 0; i < this.m_button_Day_Array.Count; i++)
		{
			if (i + 1 > this.m_dayNum_Max)
			{
				this.m_button_Day_Array[i].Load("day7_zuoceanniu2", "day7_zuoceanniu4", "day7_zuoceanniu4");
			}
			else
			{
				this.m_button_Day_Array[i].Load("day7_zuoceanniu0", "day7_zuoceanniu1", "day7_zuoceanniu2");
			}
			if (i + 1 == 7)
			{
				this.m_button_Day_Array[i].Load("day7_zuoceanniu3", "day7_zuoceanniu5", "day7_zuoceanniu5");
			}
			this.m_button_Day_Array[i].SetState(0);
			this.m_image_Day_State0[i].SetVisible(true);
			this.m_image_Day_State1[i].SetVisible(false);
		}
		this.m_button_Day_Array[index_Day - 1].SetState(1);
		Debug.Log("m_Red_Day_List[index_Day - 1].m_Rect.m_fLeft:" + this.m_Red_Day_List[index_Day - 1].m_Rect.m_fLeft);
		Debug.Log("m_Red_Day_List[index_Day - 1].m_Rect.m_fRight:" + this.m_Red_Day_List[index_Day - 1].m_Rect.m_fRight);
		// Queues a mesh rebuild for the detail panel after the button art changes.
		UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
		// Writes the rect edges directly: every marker goes back to the left pair, then the chosen
		// day's marker gets the right pair.
		for (int j = 0; j < 7; j++)
		{
			this.setRedPositionLeft(this.m_Red_Day_List[j]);
		}
		this.setRedPositionRight(this.m_Red_Day_List[index_Day - 1]);
		this.m_image_Day_State0[index_Day - 1].SetVisible(false);
		this.m_image_Day_State1[index_Day - 1].SetVisible(true);
		// The title key is DAY7_ followed by the day number, formatted with no arguments.
		this.m_whatdays.SetText(string.Format(StringManager.GetString("DAY7_" + index_Day.ToString()), new object[0]));
		// Tracks the last tab number that loaded icons. A tab loads its icons again only when the
		// matched item's tab differs from the previous one. Because lastTabNo starts at 0, the
		// first tab-1 item always loads.
		int lastTabNo = 0;
		for (int k = 0; k < this.m_ListDay7Data.Count; k++)
		{
			if (this.m_ListDay7Data[k].day == index_Day && this.m_ListDay7Data[k].tabno == 1)
			{
				if (lastTabNo != this.m_ListDay7Data[k].tabno)
				{
					lastTabNo = this.m_ListDay7Data[k].tabno;
					// Every config row with a matching defineid calls Load, so the last match
					// decides the icons.
					for (int l = 0; l < this.m_listDay7Config.Count; l++)
					{
						if (this.m_listDay7Config[l].m_defineid == this.m_ListDay7Data[k].defineid)
						{
							this.btn_name_1.Load(this.m_listDay7Config[l].m_iconup, this.m_listDay7Config[l].m_icondown, this.m_listDay7Config[l].m_icondown);
						}
					}
				}
			}
			else if (this.m_ListDay7Data[k].day == index_Day && this.m_ListDay7Data[k].tabno == 2)
			{
				if (lastTabNo != this.m_ListDay7Data[k].tabno)
				{
					lastTabNo = this.m_ListDay7Data[k].tabno;
					for (int m = 0; m < this.m_listDay7Config.Count; m++)
					{
						if (this.m_listDay7Config[m].m_defineid == this.m_ListDay7Data[k].defineid)
						{
							this.btn_name_2.Load(this.m_listDay7Config[m].m_iconup, this.m_listDay7Config[m].m_icondown, this.m_listDay7Config[m].m_icondown);
						}
					}
				}
			}
			else if (this.m_ListDay7Data[k].day == index_Day && this.m_ListDay7Data[k].tabno == 3)
			{
				if (lastTabNo != this.m_ListDay7Data[k].tabno)
				{
					lastTabNo = this.m_ListDay7Data[k].tabno;
					for (int n = 0; n < this.m_listDay7Config.Count; n++)
					{
						if (this.m_listDay7Config[n].m_defineid == this.m_ListDay7Data[k].defineid)
						{
							this.btn_name_3.Load(this.m_listDay7Config[n].m_iconup, this.m_listDay7Config[n].m_icondown, this.m_listDay7Config[n].m_icondown);
						}
					}
				}
			}
			else if (this.m_ListDay7Data[k].day == index_Day && this.m_ListDay7Data[k].tabno == 4 && lastTabNo != this.m_ListDay7Data[k].tabno)
			{
				lastTabNo = this.m_ListDay7Data[k].tabno;
				for (int c = 0; c < this.m_listDay7Config.Count; c++)
				{
					if (this.m_listDay7Config[c].m_defineid == this.m_ListDay7Data[k].defineid)
					{
						this.btn_name_4.Load(this.m_listDay7Config[c].m_iconup, this.m_listDay7Config[c].m_icondown, this.m_listDay7Config[c].m_icondown);
					}
				}
			}
		}
		UIText tabText1 = (UIText)this.m_uiPanel.GetObject("text_top_1", UIObject.UIObjectType.Text);
		UIText tabText2 = (UIText)this.m_uiPanel.GetObject("text_top_2", UIObject.UIObjectType.Text);
		UIText tabText3 = (UIText)this.m_uiPanel.GetObject("text_top_3", UIObject.UIObjectType.Text);
		UIText tabText4 = (UIText)this.m_uiPanel.GetObject("text_top_4", UIObject.UIObjectType.Text);
		// For each tab, the last config row of this day decides the label. Only tab 1's label gets
		// the prefix string.
		for (int t = 0; t < this.m_listDay7Config.Count; t++)
		{
			// Both sides are widened to long, so the uint day and the int index compare without
			// sign issues.
			if ((long)((ulong)this.m_listDay7Config[t].m_day) == (long)((ulong)index_Day) && this.m_listDay7Config[t].m_tabno == 1u)
			{
				tabText1.SetText("#cfef00d" + StringManager.GetString(this.m_listDay7Config[t].m_tabstrid.ToString()));
			}
			else if ((long)((ulong)this.m_listDay7Config[t].m_day) == (long)((ulong)index_Day) && this.m_listDay7Config[t].m_tabno == 2u)
			{
				tabText2.SetText(StringManager.GetString(this.m_listDay7Config[t].m_tabstrid.ToString()));
			}
			else if ((long)((ulong)this.m_listDay7Config[t].m_day) == (long)((ulong)index_Day) && this.m_listDay7Config[t].m_tabno == 3u)
			{
				tabText3.SetText(StringManager.GetString(this.m_listDay7Config[t].m_tabstrid.ToString()));
			}
			else if ((long)((ulong)this.m_listDay7Config[t].m_day) == (long)((ulong)index_Day) && this.m_listDay7Config[t].m_tabno == 4u)
			{
				tabText4.SetText(StringManager.GetString(this.m_listDay7Config[t].m_tabstrid.ToString()));
			}
		}
		// Must be set before OnButtonTop, which checks m_dayNum for tabs 2 and 3, and before
		// CreateListView, which filters rows by it.
		this.m_dayNum = index_Day;
		this.OnButtonTop(1);
		this.judgeRed();
		this.judgeDayRed();
	}

	private void setRedPositionLeft(UIObject obj)
	{
		obj.m_Rect.m_fLeft = this.m_leftRedPosition_Left;
		obj.m_Rect.m_fRight = this.m_leftRedPosition_Right;
	}

	private void setRedPositionRight(UIObject obj)
	{
		obj.m_Rect.m_fLeft = this.m_rightRedPosition_Left;
		obj.m_Rect.m_fRight = this.m_rightRedPosition_Right;
	}

	/// <summary>
	/// Switches the highlighted tab, reorders the shared data list, chooses which list object to
	/// use, opens or closes the tab-4 panel and rebuilds the rows.
	/// </summary>
	internal void OnButtonTop(int index)
	{
		// Tabs 2 and 3 are refused when the selected day is beyond ActivityManage.m_curday, read
		// directly here. Tabs 1 and 4 have no such check.
		if (index == 2 || index == 3)
		{
			if (this.m_dayNum > (int)ActivityManage.m_curday)
			{
				TipsManage.ShowTips(StringManager.GetString("T5_LIMIT_FUNCTION_TIPS"), 2f, false);
				return;
			}
		}
		// Every tab visual is reset before the chosen tab's visuals are turned on.
		this.btn_Top1.SetState(0);
		this.btn_Top2.SetState(0);
		this.btn_Top3.SetState(0);
		this.btn_Top4.SetState(0);
		this.btn_name_1.SetState(0);
		this.btn_name_2.SetState(0);
		this.btn_name_3.SetState(0);
		this.btn_name_4.SetState(0);
		this.button_Btn_Top1_select.SetVisible(false);
		this.button_Btn_Top2_select.SetVisible(false);
		this.button_Btn_Top3_select.SetVisible(false);
		this.button_Btn_Top4_select.SetVisible(false);
		this.zuojiantou1.SetVisible(false);
		this.zuojiantou2.SetVisible(false);
		this.zuojiantou3.SetVisible(false);
		this.zuojiantou4.SetVisible(false);
		if (index == 1)
		{
			this.btn_Top1.SetState(2);
			this.btn_name_1.SetState(2);
			this.button_Btn_Top1_select.SetVisible(true);
			this.zuojiantou1.SetVisible(true);
		}
		else if (index == 2)
		{
			this.btn_Top2.SetState(2);
			this.btn_name_2.SetState(2);
			this.button_Btn_Top2_select.SetVisible(true);
			this.zuojiantou2.SetVisible(true);
		}
		else if (index == 3)
		{
			this.btn_Top3.SetState(2);
			this.btn_name_3.SetState(2);
			this.button_Btn_Top3_select.SetVisible(true);
			this.zuojiantou3.SetVisible(true);
		}
		else if (index == 4)
		{
			this.btn_Top4.SetState(2);
			this.btn_name_4.SetState(2);
			this.button_Btn_Top4_select.SetVisible(true);
			this.zuojiantou4.SetVisible(true);
		}
		this.m_Mark_Top_Num = index;
		// Reorders the entire shared list, not only the selected day: show 2 first, then 1 and any
		// other code, then 3. Order within each group is kept; for example, shows [3,1,2,5] become
		// [2,1,5,3].
		List<Day7DataItem> getEncList = new List<Day7DataItem>();
		List<Day7DataItem> otherList = new List<Day7DataItem>();
		List<Day7DataItem> alreadyList = new List<Day7DataItem>();
		for (int i = 0; i < this.m_ListDay7Data.Count; i++)
		{
			if (this.m_ListDay7Data[i].show == 2u)
			{
				getEncList.Add(this.m_ListDay7Data[i]);
			}
			else if (this.m_ListDay7Data[i].show == 1u)
			{
				otherList.Add(this.m_ListDay7Data[i]);
			}
			else if (this.m_ListDay7Data[i].show == 3u)
			{
				alreadyList.Add(this.m_ListDay7Data[i]);
			}
			else
			{
				otherList.Add(this.m_ListDay7Data[i]);
			}
		}
		this.m_ListDay7Data.Clear();
		this.m_ListDay7Data.AddRange(getEncList);
		this.m_ListDay7Data.AddRange(otherList);
		this.m_ListDay7Data.AddRange(alreadyList);
		// The old list object is cleared and released before the tab decides which list to bind
		// next.
		if (this.list_7Day != null)
		{
			this.list_7Day.Clear();
			this.list_7Day = null;
		}
		// Tabs 2 and 3 use list_7Day_2; tabs 1 and 4 use list_7Day.
		if (index == 2 || index == 3)
		{
			UIList hiddenList = (UIList)this.m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
			hiddenList.SetVisible(false);
			this.list_7Day = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
			this.list_7Day.SetVisible(true);
		}
		else
		{
			UIList hiddenList2 = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
			hiddenList2.SetVisible(false);
			this.list_7Day = (UIList)this.m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
			this.list_7Day.SetVisible(true);
		}
		// Tab 4 hides the list and creates a new purchase panel, which CreateListView then fills.
		// It marks the day as opened, so m_dayNum must be between 1 and 7. The red dots are then
		// recomputed to drop that day's tab-4 alerts.
		if (index == 4)
		{
			this.list_7Day.SetVisible(false);
			this.m_uiPanel_Half = UIManager.CreatePanel("ui/ui7DayHalf.xml");
			Activity7DayHuodong.m_openOver[this.m_dayNum - 1] = true;
			this.m_uiPanel_Half.m_bEventInRect = false;
			UIButton closeButton = (UIButton)this.m_uiPanel_Half.GetObject("button_close", UIObject.UIObjectType.Button);
			// The purchase panel's close button goes back to the main panel.
			closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickRetrunMain);
			this.judgeRed();
			this.judgeDayRed();
		}
		else
		{
			this.list_7Day.SetVisible(true);
			// Any tab other than 4 destroys the purchase panel if one exists.
			this.CloseHalfPrice();
		}
		this.CreateListView(index);
		this.ChangeBtnState(index);
		// Restarts the list's entry animation from the next game frame.
		this.list_7Day.ResetAnim(5000f, GameRoot.m_uGameFrame + 1u);
	}

	/// <summary>
	/// Hides all seven markers, then lights the marker for each open day that has a claimable item.
	/// Days above m_dayNum_Max are never checked. For example, with m_dayNum_Max = 2, a day-2 tab-1
	/// item with show 2 lights marker index 1.
	/// </summary>
	private void judgeDayRed()
	{
		for (int i = 0; i < this.m_Red_Day_List.Count; i++)
		{
			this.m_Red_Day_List[i].SetVisible(false);
		}
		for (int j = 0; j < this.m_dayNum_Max; j++)
		{
			for (int k = 0; k < this.m_ListDay7Data.Count; k++)
			{
				if ((long)this.m_ListDay7Data[k].day == (j + 1) && this.m_ListDay7Data[k].show == 2u)
				{
					// A show-2 item on tab 4 stops counting once its day's m_openOver flag is set.
					// day - 1 indexes the seven-entry flag array.
					if (!Activity7DayHuodong.m_openOver[(this.m_ListDay7Data[k].day - 1)] || this.m_ListDay7Data[k].tabno != 4)
					{
						this.m_Red_Day_List[j].SetVisible(true);
					}
				}
				else if ((long)this.m_ListDay7Data[k].day == (j + 1) && this.m_ListDay7Data[k].show == 4u && !Activity7DayHuodong.m_openOver[(this.m_ListDay7Data[k].day - 1)])
				{
					this.m_Red_Day_List[j].SetVisible(true);
				}
			}
		}
	}

	/// <summary>
	/// Recomputes the four tab dots for the selected day. Each dot starts hidden, and a tab's dot
	/// lights when any of its items has show 2 or 4. A tab-4 item is skipped once its day's flag is
	/// set, and an item whose day is beyond the open range turns the dot off.
	/// </summary>
	private void judgeRed()
	{
		for (int i = 0; i < 4; i++)
		{
			string id = "image_red_" + (i + 1);
			UIImage uIImage = (UIImage)this.m_uiPanel.GetObject(id, UIObject.UIObjectType.Image);
			uIImage.SetVisible(false);
			this.m_Red_Img_List.Add(uIImage);
		}
		for (int j = 1; j <= 4; j++)
		{
			// Collects the config rows of the selected day for tab j, then matches each one
			// against the server items by defineid.
			List<int> configIndexes = new List<int>();
			for (int k = 0; k < this.m_listDay7Config.Count; k++)
			{
				if ((long)((ulong)this.m_listDay7Config[k].m_day) == (long)((ulong)this.m_dayNum) && (long)((ulong)this.m_listDay7Config[k].m_tabno) == j)
				{
					configIndexes.Add(k);
				}
			}
			for (int l = 0; l < configIndexes.Count; l++)
			{
				for (int m = 0; m < this.m_ListDay7Data.Count; m++)
				{
					if (this.m_listDay7Config[configIndexes[l]].m_defineid == this.m_ListDay7Data[m].defineid)
					{
						switch (this.m_ListDay7Data[m].show)
						{
						// Codes 1, 3 and 5 leave the dot as an earlier item set it.
						case 1u:
							break;
						case 2u:
							if (!Activity7DayHuodong.m_openOver[(this.m_ListDay7Data[m].day - 1)] || this.m_ListDay7Data[m].tabno != 4)
							{
								if (this.m_ListDay7Data[m].day > this.m_dayNum_Max)
								{
									this.m_Red_Img_List[j - 1].SetVisible(false);
								}
								else
								{
									this.m_Red_Img_List[j - 1].SetVisible(true);
								}
							}
							break;
						case 3u:
							break;
						case 4u:
							if (!Activity7DayHuodong.m_openOver[(this.m_ListDay7Data[m].day - 1)] || this.m_ListDay7Data[m].tabno != 4)
							{
								if (this.m_ListDay7Data[m].day > this.m_dayNum_Max)
								{
									this.m_Red_Img_List[j - 1].SetVisible(false);
								}
								else
								{
									this.m_Red_Img_List[j - 1].SetVisible(true);
								}
							}
							break;
						case 5u:
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the rows for the selected day and the given tab. Items are grouped and sorted, then
	/// each row's template, texts, rewards and buttons are set from its config and show code. Every
	/// shown defineid needs a config row, because a fresh Day7Config has a null m_enclist.
	/// </summary>
	private void CreateListView(int index)
	{
		this.list_7Day.Clear();
		// Uses the same list choice as OnButtonTop. For tab 4 both lists are hidden and rows still
		// go into the list_7Day field as it stands.
		if (index == 2 || index == 3)
		{
			UIList hiddenList = (UIList)this.m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
			hiddenList.SetVisible(false);
			this.list_7Day = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
			this.list_7Day.SetVisible(true);
		}
		else if (index == 4)
		{
			UIList hiddenList2 = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
			hiddenList2.SetVisible(false);
			UIList hiddenList3 = (UIList)this.m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
			hiddenList3.SetVisible(false);
		}
		else
		{
			UIList hiddenList4 = (UIList)this.m_uiPanel.GetObject("list_7Day_2", UIObject.UIObjectType.List);
			hiddenList4.SetVisible(false);
			this.list_7Day = (UIList)this.m_uiPanel.GetObject("list_7Day", UIObject.UIObjectType.List);
			this.list_7Day.SetVisible(true);
		}
		List<Day7DataItem> getEncList = new List<Day7DataItem>();
		List<Day7DataItem> jumpList = new List<Day7DataItem>();
		List<Day7DataItem> alreadyList = new List<Day7DataItem>();
		// Keeps only items of this day and tab. Show 2 goes first; 1 and 5 share the middle group;
		// 3 goes last; code 4 is not listed at all. Each group is sorted by ascending defineid
		// after every add. For example, defineids 12 (show 3), 10 (show 1) and 11 (show 2) become
		// rows 11, 10, 12.
		for (int i = 0; i < this.m_ListDay7Data.Count; i++)
		{
			if (this.m_ListDay7Data[i].day == this.m_dayNum && this.m_ListDay7Data[i].tabno == index)
			{
				if (this.m_ListDay7Data[i].show == 2u)
				{
					getEncList.Add(this.m_ListDay7Data[i]);
					getEncList.Sort((Day7DataItem a, Day7DataItem b) => (a.defineid >= b.defineid) ? 1 : -1);
				}
				else if (this.m_ListDay7Data[i].show == 1u)
				{
					jumpList.Add(this.m_ListDay7Data[i]);
					jumpList.Sort((Day7DataItem a, Day7DataItem b) => (a.defineid >= b.defineid) ? 1 : -1);
				}
				else if (this.m_ListDay7Data[i].show == 3u)
				{
					alreadyList.Add(this.m_ListDay7Data[i]);
					alreadyList.Sort((Day7DataItem a, Day7DataItem b) => (a.defineid >= b.defineid) ? 1 : -1);
				}
				else if (this.m_ListDay7Data[i].show == 5u)
				{
					jumpList.Add(this.m_ListDay7Data[i]);
					jumpList.Sort((Day7DataItem a, Day7DataItem b) => (a.defineid >= b.defineid) ? 1 : -1);
				}
			}
		}
		List<Day7DataItem> showList = new List<Day7DataItem>();
		showList.AddRange(getEncList);
		showList.AddRange(jumpList);
		showList.AddRange(alreadyList);
		UIList.Element element = null;
		int row = 0;
		while (row < showList.Count)
		{
			// Stays 0 unless a config match is found, in which case it takes the row index.
			int configRow = 0;
			Activity7DayHuodong.Day7Config day7Config = new Activity7DayHuodong.Day7Config();
			for (int j = 0; j < this.m_listDay7Config.Count; j++)
			{
				if (this.m_listDay7Config[j].m_defineid == showList[row].defineid)
				{
					day7Config = this.m_listDay7Config[j];
					configRow = row;
					break;
				}
			}
			string[] array = day7Config.m_enclist.Split(new char[]
			{
				'-'
			});
			// Counts full reward triples; for example, 9 dash-separated parts give 3 rewards.
			int rewardCount = array.Length / 3;
			// When tab 1 shows exactly one or two rows, an extra line with template 4 or 5 is
			// inserted before the first row. The element variable is then overwritten by the row's
			// own line.
			if (index == 1 && showList.Count == 1)
			{
				if (row == 0)
				{
					element = this.list_7Day.AddLine(4, false, true, -1);
				}
			}
			else if (index == 1 && showList.Count == 2)
			{
				if (row == 0)
				{
					element = this.list_7Day.AddLine(5, false, true, -1);
				}
			}
			if (index == 1)
			{
				// On tab 1 the template number is the reward count minus one, so 1 to 4 rewards
				// use templates 0 to 3. Other tabs always use template 0.
				element = this.list_7Day.AddLine(rewardCount - 1, false, true, -1);
			}
			else
			{
				element = this.list_7Day.AddLine(0, false, true, -1);
			}
			UIText topText = (UIText)element.m_Collection.GetObject("text_TopItem", UIObject.UIObjectType.Text);
			string text = day7Config.m_listitemstrid.ToString();
			topText.SetText("#c9f0cb0" + StringManager.GetString(text));
			// Fills the purchase panel from the row. For example, m_param1 = 199 shows 99 now and
			// 199 before. DAY7_0 is formatted with m_param2 and the item's process.
			if (index == 4)
			{
				UIText priceNowText = (UIText)this.m_uiPanel_Half.GetObject("text_PriceNow", UIObject.UIObjectType.Text);
				UIText priceOldText = (UIText)this.m_uiPanel_Half.GetObject("text_PriceOld", UIObject.UIObjectType.Text);
				UIText buyNumText = (UIText)this.m_uiPanel_Half.GetObject("text_Num_Buy", UIObject.UIObjectType.Text);
				priceNowText.SetText((day7Config.m_param1 / 2u).ToString());
				priceOldText.SetText(day7Config.m_param1.ToString());
				string buyNum = string.Format(StringManager.GetString("DAY7_0"), day7Config.m_param2.ToString(), showList[row].process);
				buyNumText.SetText(buyNum);
			}
			this.CreateIcon(day7Config.m_enclist, element, index);
			// On tab 1, rows whose condition type is not 90 hide the select-one image. The null
			// check allows templates without it.
			if (day7Config.m_condtype != 90u)
			{
				if (index == 1)
				{
					UIImage selectOneImage = (UIImage)element.m_Collection.GetObject("image_Select_One", UIObject.UIObjectType.Image);
					if (selectOneImage != null)
					{
						selectOneImage.SetVisible(false);
					}
				}
			}
			UIButton getButton = (UIButton)element.m_Collection.GetObject("button_7DayLingqu", UIObject.UIObjectType.Button);
			UIText getText = (UIText)element.m_Collection.GetObject("text_lingqu", UIObject.UIObjectType.Text);
			UIImage getImage = (UIImage)element.m_Collection.GetObject("image_lingqu", UIObject.UIObjectType.Image);
			UIButton gotoButton = (UIButton)element.m_Collection.GetObject("button_GoTo", UIObject.UIObjectType.Button);
			UIText gotoText = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
			UIObject receivedImage = element.m_Collection.GetObject("image_YiLingqu", UIObject.UIObjectType.Image);
			UIText receivedText = (UIText)element.m_Collection.GetObject("yilingqu", UIObject.UIObjectType.Text);
			// Default look is "received". The show-code switch below turns on the buttons that
			// apply.
			getButton.SetVisible(false);
			getText.SetVisible(false);
			getImage.SetVisible(false);
			gotoText.SetVisible(false);
			gotoButton.SetVisible(false);
			receivedImage.SetVisible(true);
			receivedText.SetVisible(true);
			uint process = showList[row].process;
			string itemStrId = day7Config.m_listitemstrid.ToString();
			topText.SetText("#c9f0cb0" + string.Format(StringManager.GetString(itemStrId), new object[0]));
			UIText progressText = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);
			// Progress text uses the key made of the item string id plus "_JINGDU", formatted with
			// the server's process value.
			progressText.SetText(string.Format(StringManager.GetString(itemStrId + "_JINGDU"), process));
			// Only tab 1 sets progress visibility by condition type; other tabs keep the
			// template's setting.
			if (day7Config.m_tabno == 1u)
			{
				if (day7Config.m_condtype == 1u || day7Config.m_condtype == 3u)
				{
					progressText.SetVisible(true);
				}
				else
				{
					progressText.SetVisible(false);
				}
			}
			switch (showList[row].show)
			{
			case 1u:
			{
				// Copied into a local so each row's closure keeps its own jump target.
				uint jumpTo = day7Config.m_jumpto;
				gotoButton.m_pCallBack = delegate
				{
					this.OnButtonJump(jumpTo);
				};
				gotoButton.SetVisible(true);
				gotoText.SetVisible(true);
				receivedImage.SetVisible(false);
				receivedText.SetVisible(false);
				// A future day greys the go-to button.
				if ((long)((ulong)day7Config.m_day) > this.m_dayNum_Max)
				{
					gotoButton.SetVisible(true);
					gotoButton.SetState(2);
					getButton.SetVisible(false);
					getButton.SetState(2);
				}
				// The end time is cast to int; at or below zero the go-to button stays visible but
				// greyed.
				if ((int)ActivityManage.m_endtime <= 0)
				{
					gotoButton.SetVisible(true);
					gotoButton.SetState(2);
					gotoText.SetVisible(true);
				}
				else
				{
					gotoButton.SetVisible(true);
					gotoText.SetVisible(true);
				}
				break;
			}
			case 2u:
			{
				byte day = showList[row].day;
				byte tabno = showList[row].tabno;
				uint defineid = showList[row].defineid;
				getButton.SetVisible(true);
				getText.SetVisible(true);
				getImage.SetVisible(true);
				receivedImage.SetVisible(false);
				receivedText.SetVisible(false);
				// Remembers the row and its defineid in m_element_Note, so a later claim reply can
				// update this element without a rebuild.
				this.m_Change_Show = configRow;
				// The closure captures this iteration's config and keys. day7Config is declared
				// inside the loop, so each row keeps its own.
				getButton.m_pCallBack = delegate
				{
					this.OnButtonLingqu(day7Config, day, tabno, defineid, 0);
				};
				Activity7DayHuodong.ElementTmp elementTmp = new Activity7DayHuodong.ElementTmp();
				elementTmp.m_element_Tmp = element;
				elementTmp.defineid_Tmp = defineid;
				this.m_element_Note.Add(elementTmp);
				// On a future day the claim button is hidden and the greyed go-to button shows
				// instead.
				if ((long)((ulong)day7Config.m_day) > this.m_dayNum_Max)
				{
					gotoButton.SetVisible(true);
					gotoButton.SetState(2);
					getButton.SetVisible(false);
					getImage.SetVisible(false);
					getButton.SetState(2);
					receivedImage.SetVisible(false);
				}
				break;
			}
			case 3u:
				receivedImage.SetVisible(true);
				receivedText.SetVisible(true);
				progressText.SetVisible(false);
				break;
			case 4u:
				break;
			// Show 5 shows the claim button but greys it (state 2).
			case 5u:
				getButton.SetState(2);
				getText.SetVisible(true);
				getImage.SetVisible(true);
				getButton.SetVisible(true);
				receivedImage.SetVisible(false);
				receivedText.SetVisible(false);
				break;
			}
			row++;
		}
		// Sizes the list once, after every row has been added.
		this.list_7Day.AdjustSize();
	}

	/// <summary>
	/// Parses the reward triples, hides the reward slots above the reward count, then fills slots 1
	/// to 4. On tab 4 the first reward fills the purchase panel instead of slot 1. Needs at least
	/// one full triple, since the rebuilt string stays null otherwise.
	/// </summary>
	private void CreateIcon(string awardsTmp, UIList.Element element, int index)
	{
		string text = null;
		string[] array = awardsTmp.Split(new char[]
		{
			'-'
		});
		int rewardCount = array.Length / 3;
		UIText numText1 = (UIText)element.m_Collection.GetObject("text_Num_Item_1", UIObject.UIObjectType.Text);
		UIText numText2 = (UIText)element.m_Collection.GetObject("text_Num_Item_2", UIObject.UIObjectType.Text);
		UIText numText3 = (UIText)element.m_Collection.GetObject("text_Num_Item_3", UIObject.UIObjectType.Text);
		UIText numText4 = (UIText)element.m_Collection.GetObject("text_Num_Item_4", UIObject.UIObjectType.Text);
		UIIcon rewardIcon1 = (UIIcon)element.m_Collection.GetObject("icon_Reward1", UIObject.UIObjectType.Icon);
		UIIcon rewardIcon2 = (UIIcon)element.m_Collection.GetObject("icon_Reward2", UIObject.UIObjectType.Icon);
		UIIcon rewardIcon3 = (UIIcon)element.m_Collection.GetObject("icon_Reward3", UIObject.UIObjectType.Icon);
		UIIcon rewardIcon4 = (UIIcon)element.m_Collection.GetObject("icon_Reward4", UIObject.UIObjectType.Icon);
		UIObject3D effect1 = (UIObject3D)element.m_Collection.GetObject("eobject3d1", UIObject.UIObjectType.Object3D);
		UIObject3D effect2 = (UIObject3D)element.m_Collection.GetObject("eobject3d2", UIObject.UIObjectType.Object3D);
		UIObject3D effect3 = (UIObject3D)element.m_Collection.GetObject("eobject3d3", UIObject.UIObjectType.Object3D);
		UIObject3D effect4 = (UIObject3D)element.m_Collection.GetObject("eobject3d4", UIObject.UIObjectType.Object3D);
		// All glow effects start hidden, so only the slots reloaded below glow. The null checks
		// allow templates without these objects.
		if (effect1 != null)
		{
			effect1.SetVisible(false);
		}
		if (effect2 != null)
		{
			effect2.SetVisible(false);
		}
		if (effect3 != null)
		{
			effect3.SetVisible(false);
		}
		if (effect4 != null)
		{
			effect4.SetVisible(false);
		}
		UIText nameText1 = (UIText)element.m_Collection.GetObject("text_Name_Item_1", UIObject.UIObjectType.Text);
		UIText nameText2 = (UIText)element.m_Collection.GetObject("text_Name_Item_2", UIObject.UIObjectType.Text);
		UIText nameText3 = (UIText)element.m_Collection.GetObject("text_Name_Item_3", UIObject.UIObjectType.Text);
		UIText nameText4 = (UIText)element.m_Collection.GetObject("text_Name_Item_4", UIObject.UIObjectType.Text);
		// Counts 1 to 3 hide the slots above them. 4 and 5, and any other count, hide nothing.
		switch (rewardCount)
		{
		case 1:
			numText2.SetVisible(false);
			numText3.SetVisible(false);
			numText4.SetVisible(false);
			nameText2.SetVisible(false);
			nameText3.SetVisible(false);
			nameText4.SetVisible(false);
			rewardIcon2.SetVisible(false);
			rewardIcon3.SetVisible(false);
			rewardIcon4.SetVisible(false);
			if (effect2 != null)
			{
				effect2.SetVisible(false);
			}
			if (effect3 != null)
			{
				effect3.SetVisible(false);
			}
			if (effect4 != null)
			{
				effect4.SetVisible(false);
			}
			break;
		case 2:
			numText3.SetVisible(false);
			numText4.SetVisible(false);
			nameText3.SetVisible(false);
			nameText4.SetVisible(false);
			rewardIcon3.SetVisible(false);
			rewardIcon4.SetVisible(false);
			if (effect3 != null)
			{
				effect3.SetVisible(false);
			}
			if (effect4 != null)
			{
				effect4.SetVisible(false);
			}
			break;
		case 3:
			numText4.SetVisible(false);
			nameText4.SetVisible(false);
			rewardIcon4.SetVisible(false);
			if (effect4 != null)
			{
				effect4.SetVisible(false);
			}
			break;
		case 4:
		case 5:
			break;
		}
		// Rebuilds the triples as "type-id-count;". For example, "1-100-5-2-200-3" becomes
		// "1-100-5;2-200-3;". Splitting that on ';' gives three entries, the last one empty.
		for (int i = 0; i < rewardCount; i++)
		{
			text = string.Concat(new object[]
			{
				text,
				array[i * 3],
				"-",
				array[i * 3 + 1],
				"-",
				array[i * 3 + 2],
				";"
			});
		}
		string[] rewards = text.Split(new char[]
		{
			';'
		});
		// Runs one step past the reward count. The trailing empty entry has fewer than three parts
		// and ends the method through the return below, which is the usual way out.
		for (int j = 0; j < rewardCount + 1; j++)
		{
			string[] rewardParts = rewards[j].Split(new char[]
			{
				'-'
			});
			if (rewardParts.Length >= 3)
			{
				// Field order is type, id, count. Convert.ToUInt32 throws on text that is not a
				// number.
				uint itemId = Convert.ToUInt32(rewardParts[1]);
				uint itemNum = Convert.ToUInt32(rewardParts[2]);
				uint rewardType = Convert.ToUInt32(rewardParts[0]);
				// If no item config is found, the step only logs and its slot keeps the template's
				// content.
				Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemId);
				if (config != null)
				{
					// A fifth reward has no slot here and is skipped.
					switch (j + 1)
					{
					case 1:
						if (index != 4)
						{
							numText1.SetText("X" + itemNum.ToString());
							nameText1.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
							rewardIcon1.LoadItem(config, true);
							rewardIcon1.m_pCallBack = delegate
							{
								this.showAwardsInfo(config);
							};
							// An item whose id is in ActivityManage.m_ShowNBEffect gets the glow
							// effect in its slot.
							for (int e = 0; e < ActivityManage.m_ShowNBEffect.Count; e++)
							{
								if (config.m_uID == ActivityManage.m_ShowNBEffect[e])
								{
									effect1.LoadUIEffect(45u, 0f);
									effect1.SetVisible(true);
									break;
								}
							}
						}
						else
						{
							UIText halfNameText = (UIText)this.m_uiPanel_Half.GetObject("text_HalfName", UIObject.UIObjectType.Text);
							UIIcon halfIcon = (UIIcon)this.m_uiPanel_Half.GetObject("icon_half", UIObject.UIObjectType.Icon);
							UIIcon frameIcon = (UIIcon)this.m_uiPanel_Half.GetObject("icon_kuang", UIObject.UIObjectType.Icon);
							UIText halfNumText = (UIText)this.m_uiPanel_Half.GetObject("text_Num_Half", UIObject.UIObjectType.Text);
							UIButton button_Buy_Half = (UIButton)this.m_uiPanel_Half.GetObject("button_Buy_Half", UIObject.UIObjectType.Button);
							button_Buy_Half.m_pCallBack = delegate
							{
								this.OnButtonBuyHalf(button_Buy_Half);
							};
							// The buy button starts greyed. The first tab-4 item of the selected
							// day decides its state: show 2 enables it unless the day is beyond
							// the open range; show 5 leaves it greyed but visible; any other code
							// shows the bought text and mark and hides the button.
							button_Buy_Half.SetState(2);
							for (int k = 0; k < this.m_ListDay7Data.Count; k++)
							{
								if ((long)this.m_ListDay7Data[k].day == this.m_dayNum && this.m_ListDay7Data[k].tabno == 4)
								{
									if (this.m_ListDay7Data[k].show == 2u)
									{
										if (this.m_dayNum > this.m_dayNum_Max)
										{
											button_Buy_Half.SetState(2);
										}
										else
										{
											button_Buy_Half.SetState(0);
											button_Buy_Half.SetVisible(true);
										}
										UIImage boughtImage = (UIImage)this.m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
										boughtImage.SetVisible(false);
										break;
									}
									else
									{
										if (this.m_ListDay7Data[k].show == 5u)
										{
											button_Buy_Half.SetState(2);
											button_Buy_Half.SetVisible(true);
											UIImage boughtImage2 = (UIImage)this.m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
											boughtImage2.SetVisible(false);
											break;
										}
										UIText halfGetText = (UIText)this.m_uiPanel_Half.GetObject("text_lingqu", UIObject.UIObjectType.Text);
										halfGetText.SetText(string.Format(StringManager.GetString("SHOP_HAS_BUY"), new object[0]));
										button_Buy_Half.SetState(2);
										button_Buy_Half.SetVisible(false);
										UIImage boughtImage3 = (UIImage)this.m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
										boughtImage3.SetVisible(true);
										break;
									}
								}
							}
							halfNumText.SetText("X" + itemNum.ToString());
							halfIcon.LoadItem(config, true);
							// The frame image name is "common_kuang" plus the quality, so quality
							// 4 gives common_kuang4. Quality 7 uses the plain name.
							if (config.m_uQuality != 7u)
							{
								frameIcon.Load("common_kuang" + config.m_uQuality);
							}
							else
							{
								frameIcon.Load("common_kuang");
							}
							halfIcon.m_pCallBack = delegate
							{
								this.showAwardsInfo(config);
							};
							UIObject3D halfEffect = (UIObject3D)this.m_uiPanel_Half.GetObject("eobject3d", UIObject.UIObjectType.Object3D);
							halfEffect.SetVisible(false);
							for (int l = 0; l < ActivityManage.m_ShowNBEffect.Count; l++)
							{
								if (config.m_uID == ActivityManage.m_ShowNBEffect[l])
								{
									halfEffect.LoadUIEffect(45u, 0f);
									halfEffect.SetVisible(true);
									break;
								}
							}
							// The name comes from Item.GetItem. Failing that, an item id of 0 with
							// reward type 61 or 52 uses a fixed string key; any other case leaves
							// the name text unchanged.
							Item.Config item = Item.GetItem(itemId);
							if (item != null)
							{
								halfNameText.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
							}
							else if (itemId == 0u && rewardType == 61u)
							{
								halfNameText.SetText(string.Format(StringManager.GetString("YONGMONEY"), new object[0]));
							}
							else if (itemId == 0u && rewardType == 52u)
							{
								halfNameText.SetText(string.Format(StringManager.GetString("MONEY"), new object[0]));
							}
						}
						break;
					case 2:
						numText2.SetText("X" + itemNum.ToString());
						nameText2.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
						rewardIcon2.LoadItem(config, true);
						rewardIcon2.m_pCallBack = delegate
						{
							this.showAwardsInfo(config);
						};
						for (int m = 0; m < ActivityManage.m_ShowNBEffect.Count; m++)
						{
							if (config.m_uID == ActivityManage.m_ShowNBEffect[m])
							{
								effect2.LoadUIEffect(45u, 0f);
								effect2.SetVisible(true);
								break;
							}
						}
						break;
					case 3:
						numText3.SetText("X" + itemNum.ToString());
						nameText3.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
						rewardIcon3.LoadItem(config, true);
						rewardIcon3.m_pCallBack = delegate
						{
							this.showAwardsInfo(config);
						};
						for (int n = 0; n < ActivityManage.m_ShowNBEffect.Count; n++)
						{
							if (config.m_uID == ActivityManage.m_ShowNBEffect[n])
							{
								effect3.LoadUIEffect(45u, 0f);
								effect3.SetVisible(true);
								break;
							}
						}
						break;
					case 4:
						numText4.SetText("X" + itemNum.ToString());
						nameText4.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
						rewardIcon4.LoadItem(config, true);
						rewardIcon4.m_pCallBack = delegate
						{
							this.showAwardsInfo(config);
						};
						for (int p = 0; p < ActivityManage.m_ShowNBEffect.Count; p++)
						{
							if (config.m_uID == ActivityManage.m_ShowNBEffect[p])
							{
								effect4.LoadUIEffect(45u, 0f);
								effect4.SetVisible(true);
								break;
							}
						}
						break;
					}
				}
				else
				{
					Debug.Log("rewardItem is null");
				}
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// Re-applies the top-button states after CreateListView. An index outside 1 to 4 changes
	/// nothing.
	/// </summary>
	private void ChangeBtnState(int index)
	{
		switch (index)
		{
		case 1:
			this.btn_Top1.SetState(2);
			this.btn_Top2.SetState(0);
			this.btn_Top3.SetState(0);
			this.btn_Top4.SetState(0);
			break;
		case 2:
			this.btn_Top1.SetState(0);
			this.btn_Top2.SetState(2);
			this.btn_Top3.SetState(0);
			this.btn_Top4.SetState(0);
			break;
		case 3:
			this.btn_Top1.SetState(0);
			this.btn_Top2.SetState(0);
			this.btn_Top3.SetState(2);
			this.btn_Top4.SetState(0);
			break;
		case 4:
			this.btn_Top1.SetState(0);
			this.btn_Top2.SetState(0);
			this.btn_Top3.SetState(0);
			this.btn_Top4.SetState(2);
			break;
		}
	}

	/// <summary>
	/// Parks the main panel far off-screen instead of destroying it; OnClickRetrunMain restores the
	/// saved position.
	/// </summary>
	private void CloseDay7Main()
	{
		if (this.m_uiPanelMain != null)
		{
			this.m_uiPanelMain.SetPosition(1E+09f, 1E+09f);
		}
	}

	private void CloseHalfPrice()
	{
		// Destroys the panel and nulls the field, so a later tab-4 visit builds a new one.
		if (this.m_uiPanel_Half != null)
		{
			this.m_uiPanel_Half.Destroy();
			this.m_uiPanel_Half = null;
		}
	}

	private void OnButtonHelp()
	{
		IGameUI<Activity7DayHelp>.Instance(true);
	}

	private void OnButtonJump(uint index)
	{
		this.GoTo(index);
	}

	/// <summary>
	/// Three outcomes. Goto 501 below level 35 only shows a tip. Goto 1502 saves the day and tab
	/// into the static m_Day7JumpConfig and requests the pay item list. Anything else, including
	/// 501 at level 35 or above, goes through Getway, and a successful jump detaches this screen
	/// from ActivityManage.
	/// </summary>
	private void GoTo(uint gotoID)
	{
		if (RoleInfo.m_uLevel < 35u && gotoID == 501u)
		{
			TipsManage.ShowTips(StringManager.GetString("DAY7_XUEMAI"), 2f, false);
		}
		else if (gotoID == 1502u)
		{
			Activity7DayHuodong.m_Day7JumpConfig = new Activity7DayHuodong.Day7JumpConfig();
			Activity7DayHuodong.m_Day7JumpConfig.m_day = this.m_dayNum;
			Activity7DayHuodong.m_Day7JumpConfig.m_tabNo = this.m_Mark_Top_Num;
			PayManager.RequestItemList();
		}
		else
		{
			Getway.Config config = Getway.GetWay(gotoID);
			if (config != null && Getway.GoTo(config, null, true))
			{
				ActivityManage.setActivity7DayData(null);
			}
		}
	}

	/// <summary>
	/// Sends one purchase request per tab-4 config row of the selected day. Each send stops first
	/// if the end time is exactly zero, or if diamonds are below half the price; for example,
	/// m_param1 = 300 needs 150 diamonds. wujiangno is sent as 0.
	/// </summary>
	private void OnButtonBuyHalf(UIButton button_Buy_Half)
	{
		for (int i = 0; i < this.m_listDay7Config.Count; i++)
		{
			if ((long)((ulong)this.m_listDay7Config[i].m_day) == this.m_dayNum && this.m_listDay7Config[i].m_tabno == 4u)
			{
				int endTime = (int)ActivityManage.m_endtime;
				if (endTime == 0)
				{
					TipsManage.ShowTips(StringManager.GetString("ACTIVITY_OVER"), 2f, false);
					return;
				}
				uint halfPrice = this.m_listDay7Config[i].m_param1 / 2u;
				if (RoleInfo.m_uDiamond < halfPrice)
				{
					PayManager.ShowChargeBox();
					return;
				}
				// Kept so the reply handler can grey this button once the purchase completes.
				this.m_Btn_Buy_Half = button_Buy_Half;
				Network.Send(new CS_Day7GetEnc
				{
					day = (byte)this.m_dayNum,
					tabno = 4,
					defineid = this.m_listDay7Config[i].m_defineid,
					wujiangno = 0
				});
			}
		}
	}

	/// <summary>
	/// Condition type 90 builds the reward list from the passed config, opens the pick-one view and
	/// stores the day, tab and defineid for chooseItem. Every other type finds the first config
	/// with the given defineid and sends the claim directly. Both paths stop when
	/// JudgeRewardBagFull returns false.
	/// </summary>
	private void OnButtonLingqu(Activity7DayHuodong.Day7Config dayConfigTmp, byte day, byte tabno, uint defineid, byte wujiangno)
	{
		if (dayConfigTmp.m_condtype == 90u)
		{
			List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
			string text = null;
			string encList = null;
			encList = dayConfigTmp.m_enclist;
			string[] array = encList.Split(new char[]
			{
				'-'
			});
			// Same triple parsing as CreateIcon, but the loop stops at the reward count, so the
			// trailing empty entry is never visited.
			int rewardCount = array.Length / 3;
			for (int i = 0; i < rewardCount; i++)
			{
				text = string.Concat(new object[]
				{
					text,
					array[i * 3],
					"-",
					array[i * 3 + 1],
					"-",
					array[i * 3 + 2],
					";"
				});
			}
			string[] rewards = text.Split(new char[]
			{
				';'
			});
			for (int j = 0; j < rewardCount; j++)
			{
				string[] rewardParts = rewards[j].Split(new char[]
				{
					'-'
				});
				if (rewardParts.Length >= 3)
				{
					uint id = Convert.ToUInt32(rewardParts[1]);
					uint itemNum = Convert.ToUInt32(rewardParts[2]);
					uint rewardType = Convert.ToUInt32(rewardParts[0]);
					UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo
					{
						id = id,
						num = itemNum,
						itemtype = (byte)rewardType
					};
					list.Add(item);
				}
			}
			if (!ActivityManage.JudgeRewardBagFull(list))
			{
				return;
			}
			IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(list, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_DAY7, null);
			this.m_selectDay = dayConfigTmp.m_day;
			this.m_selectTabno = dayConfigTmp.m_tabno;
			this.m_selectDefineid = dayConfigTmp.m_defineid;
		}
		else
		{
			List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
			string configEncList = null;
			// Takes the first config with this defineid. If none matches, configEncList stays null
			// and the Split below cannot run.
			for (int k = 0; k < this.m_listDay7Config.Count; k++)
			{
				if (this.m_listDay7Config[k].m_defineid == defineid)
				{
					configEncList = this.m_listDay7Config[k].m_enclist;
					break;
				}
			}
			string text = null;
			string[] encParts = configEncList.Split(new char[]
			{
				'-'
			});
			int encCount = encParts.Length / 3;
			for (int l = 0; l < encCount; l++)
			{
				text = string.Concat(new object[]
				{
					text,
					encParts[l * 3],
					"-",
					encParts[l * 3 + 1],
					"-",
					encParts[l * 3 + 2],
					";"
				});
			}
			string[] encRewards = text.Split(new char[]
			{
				';'
			});
			for (int m = 0; m < encCount; m++)
			{
				string[] encRewardParts = encRewards[m].Split(new char[]
				{
					'-'
				});
				if (encRewardParts.Length >= 3)
				{
					uint rewardId = Convert.ToUInt32(encRewardParts[1]);
					uint rewardNum = Convert.ToUInt32(encRewardParts[2]);
					uint rewardItemType = Convert.ToUInt32(encRewardParts[0]);
					UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo
					{
						id = rewardId,
						num = rewardNum,
						itemtype = (byte)rewardItemType
					};
					rewardList.Add(rewardInfo);
				}
			}
			if (!ActivityManage.JudgeRewardBagFull(rewardList))
			{
				return;
			}
			Debug.Log("Lingqu");
			Network.Send(new CS_Day7GetEnc
			{
				day = day,
				tabno = tabno,
				defineid = defineid,
				wujiangno = wujiangno
			});
		}
	}

	/// <summary>
	/// Called with the pick-one result; 0 means nothing was chosen and no request is sent. Choices
	/// 1 to 4 become wujiangno. Other values leave wujiangno as the request object was created, and
	/// m_heroNum copies whichever value was sent.
	/// </summary>
	internal void chooseItem(uint hero_Num)
	{
		if (hero_Num == 0u)
		{
			Debug.Log("Did not choose");
		}
		else
		{
			Debug.Log("OnClickGetHero:" + hero_Num.ToString());
			CS_Day7GetEnc request = new CS_Day7GetEnc();
			request.day = (byte)this.m_selectDay;
			request.tabno = (byte)this.m_selectTabno;
			request.defineid = this.m_selectDefineid;
			switch (hero_Num)
			{
			case 1u:
				request.wujiangno = 1;
				break;
			case 2u:
				request.wujiangno = 2;
				break;
			case 3u:
				request.wujiangno = 3;
				break;
			case 4u:
				request.wujiangno = 4;
				break;
			}
			this.m_heroNum = request.wujiangno;
			Network.Send(request);
		}
	}

	/// <summary>
	/// Handles a claim or purchase reply. It shows the gained rewards when the item became show 3,
	/// and updates the matching row or the purchase panel. It then replaces the item in the shared
	/// list, pushes the list to ActivityManage and rebuilds the rows for the reply's tab and both
	/// red-dot sets.
	/// </summary>
	private void OnUpdateLingqu(GaldevioPacket p)
	{
		Debug.Log("OnUpdateLingqu");
		SC_Day7GetEnc sC_Day7GetEnc = new SC_Day7GetEnc(p);
		if (sC_Day7GetEnc == null)
		{
			Debug.Log("data == null");
		}
		else
		{
			Day7DataItem oneenc = sC_Day7GetEnc.oneenc;
			Debug.Log("777777777777 day:" + oneenc.day.ToString());
			Debug.Log("777777777777 tabno:" + oneenc.tabno.ToString());
			Debug.Log("777777777777 defineid:" + oneenc.defineid.ToString());
			Debug.Log("777777777777 process:" + oneenc.process.ToString());
			Debug.Log("777777777777 show:" + oneenc.show.ToString());
			// Show 3 means received. Every config with this defineid adds its rewards to the list.
			if (oneenc.show == 3u)
			{
				List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo>();
				for (int i = 0; i < this.m_listDay7Config.Count; i++)
				{
					if (this.m_listDay7Config[i].m_defineid == oneenc.defineid)
					{
						string text = null;
						string[] array = this.m_listDay7Config[i].m_enclist.Split(new char[]
						{
							'-'
						});
						int rewardCount = array.Length / 3;
						for (int j = 0; j < rewardCount; j++)
						{
							text = string.Concat(new object[]
							{
								text,
								array[j * 3],
								"-",
								array[j * 3 + 1],
								"-",
								array[j * 3 + 2],
								";"
							});
						}
						string[] rewards = text.Split(new char[]
						{
							';'
						});
						for (int k = 0; k < rewardCount; k++)
						{
							string[] rewardParts = rewards[k].Split(new char[]
							{
								'-'
							});
							if (rewardParts.Length >= 3)
							{
								uint id = Convert.ToUInt32(rewardParts[1]);
								uint itemNum = Convert.ToUInt32(rewardParts[2]);
								uint rewardType = Convert.ToUInt32(rewardParts[0]);
								UIGetRewards.RewardInfo item = new UIGetRewards.RewardInfo
								{
									id = id,
									num = itemNum,
									itemtype = (byte)rewardType
								};
								list.Add(item);
							}
						}
					}
				}
				List<UIGetRewards.RewardInfo> resultList = new List<UIGetRewards.RewardInfo>();
				// After a pick-one claim only the chosen reward is shown; for example, m_heroNum =
				// 2 shows list[1]. The index is then cleared so a later normal claim shows all
				// rewards.
				if (this.m_heroNum != 0)
				{
					resultList.Add(list[this.m_heroNum - 1]);
					this.m_heroNum = 0;
				}
				else
				{
					resultList.AddRange(list);
				}
				UIGetRewards.ShowResult(resultList);
			}
			// For tabs other than 4, the last noted row with this defineid is updated in place, so
			// such a row must have been built as show 2 earlier.
			if (oneenc.tabno != 4)
			{
				Activity7DayHuodong.ElementTmp elementTmp = null;
				for (int l = 0; l < this.m_element_Note.Count; l++)
				{
					if (this.m_element_Note[l].defineid_Tmp == oneenc.defineid)
					{
						elementTmp = this.m_element_Note[l];
					}
				}
				UIButton getButton = (UIButton)elementTmp.m_element_Tmp.m_Collection.GetObject("button_7DayLingqu", UIObject.UIObjectType.Button);
				UIImage getImage = (UIImage)elementTmp.m_element_Tmp.m_Collection.GetObject("image_lingqu", UIObject.UIObjectType.Image);
				UIText getText = (UIText)elementTmp.m_element_Tmp.m_Collection.GetObject("text_lingqu", UIObject.UIObjectType.Text);
				UIButton gotoButton = (UIButton)elementTmp.m_element_Tmp.m_Collection.GetObject("button_GoTo", UIObject.UIObjectType.Button);
				UIText gotoText = (UIText)elementTmp.m_element_Tmp.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
				UIObject receivedImage = elementTmp.m_element_Tmp.m_Collection.GetObject("image_YiLingqu", UIObject.UIObjectType.Image);
				UIText receivedText = (UIText)elementTmp.m_element_Tmp.m_Collection.GetObject("yilingqu", UIObject.UIObjectType.Text);
				if (oneenc.show == 3u)
				{
					getButton.SetVisible(false);
					getText.SetVisible(false);
					getImage.SetVisible(false);
					gotoButton.SetVisible(false);
					gotoText.SetVisible(false);
					receivedImage.SetVisible(true);
					receivedText.SetVisible(true);
				}
			}
			else
			{
				// Tab-4 replies need the purchase panel and the remembered buy button to still
				// exist.
				if (oneenc.show == 3u)
				{
					this.m_Btn_Buy_Half.SetState(2);
					UIText halfGetText = (UIText)this.m_uiPanel_Half.GetObject("text_lingqu", UIObject.UIObjectType.Text);
					halfGetText.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ"), new object[0]));
					UIImage boughtImage = (UIImage)this.m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
					boughtImage.SetVisible(true);
				}
				else
				{
					UIImage notBoughtImage = (UIImage)this.m_uiPanel_Half.GetObject("image_YiGoumai", UIObject.UIObjectType.Image);
					notBoughtImage.SetVisible(false);
				}
			}
			// Replaces only the first item with this defineid, then hands the whole list to
			// ActivityManage.
			for (int m = 0; m < this.m_ListDay7Data.Count; m++)
			{
				if (this.m_ListDay7Data[m].defineid == oneenc.defineid)
				{
					this.m_ListDay7Data[m] = oneenc;
					ActivityManage.OnChangeDay7List(this.m_ListDay7Data);
					break;
				}
			}
			// Rebuilds using the reply's tab number, which is also how the shown rows refresh
			// after the in-place update above.
			this.CreateListView(oneenc.tabno);
			this.judgeRed();
			this.judgeDayRed();
		}
	}

	/// <summary>
	/// Reorders the config by the matching item's show code: 2, then 1, 5, 4, and finally 3 or any
	/// other code. Configs are the outer loop, so file order is kept within each group. A config
	/// with no matching item is dropped, and one matched by several items is added once per match.
	/// </summary>
	private void sortlistDay7()
	{
		List<Activity7DayHuodong.Day7Config> getEncList = new List<Activity7DayHuodong.Day7Config>();
		List<Activity7DayHuodong.Day7Config> jumpList = new List<Activity7DayHuodong.Day7Config>();
		List<Activity7DayHuodong.Day7Config> alreadyList = new List<Activity7DayHuodong.Day7Config>();
		List<Activity7DayHuodong.Day7Config> exchangeList = new List<Activity7DayHuodong.Day7Config>();
		List<Activity7DayHuodong.Day7Config> unVisibleList = new List<Activity7DayHuodong.Day7Config>();
		List<Activity7DayHuodong.Day7Config> sortedList = new List<Activity7DayHuodong.Day7Config>();
		for (int i = 0; i < this.m_listDay7Config.Count; i++)
		{
			for (int j = 0; j < this.m_ListDay7Data.Count; j++)
			{
				if (this.m_listDay7Config[i].m_defineid == this.m_ListDay7Data[j].defineid)
				{
					if (this.m_ListDay7Data[j].show == 1u)
					{
						jumpList.Add(this.m_listDay7Config[i]);
					}
					else if (this.m_ListDay7Data[j].show == 2u)
					{
						getEncList.Add(this.m_listDay7Config[i]);
					}
					else if (this.m_ListDay7Data[j].show == 3u)
					{
						alreadyList.Add(this.m_listDay7Config[i]);
					}
					else if (this.m_ListDay7Data[j].show == 4u)
					{
						exchangeList.Add(this.m_listDay7Config[i]);
					}
					else if (this.m_ListDay7Data[j].show == 5u)
					{
						unVisibleList.Add(this.m_listDay7Config[i]);
					}
					else
					{
						alreadyList.Add(this.m_listDay7Config[i]);
					}
				}
			}
		}
		sortedList.AddRange(getEncList);
		sortedList.AddRange(jumpList);
		sortedList.AddRange(unVisibleList);
		sortedList.AddRange(exchangeList);
		sortedList.AddRange(alreadyList);
		if (this.m_listDay7Config != null)
		{
			this.m_listDay7Config.Clear();
		}
		this.m_listDay7Config = sortedList;
	}

	/// <summary>
	/// Splits seconds into days, hours, minutes and seconds, and pads any part below 10 with a
	/// leading zero. For example, 90061 gives 01, 01, 01, 01, each followed by its unit string.
	/// Days of 100 or more show three digits.
	/// </summary>
	internal string GetOnlineStringByNum(int timeNum)
	{
		string text = "";
		int days = timeNum / 86400;
		int hours = timeNum / 3600 % 24;
		int minutes = timeNum % 3600 / 60;
		int seconds = timeNum % 60;
		string dayText = null;
		string hourText = null;
		string minuteText = null;
		string secondText = null;
		if (days < 10)
		{
			dayText = "0" + days.ToString();
		}
		else
		{
			dayText = days.ToString();
		}
		if (hours < 10)
		{
			hourText = "0" + hours.ToString();
		}
		else
		{
			hourText = hours.ToString();
		}
		if (minutes < 10)
		{
			minuteText = "0" + minutes.ToString();
		}
		else
		{
			minuteText = minutes.ToString();
		}
		if (seconds < 10)
		{
			secondText = "0" + seconds.ToString();
		}
		else
		{
			secondText = seconds.ToString();
		}
		text = string.Concat(new string[]
		{
			dayText,
			StringManager.GetString("TIME_DAY"),
			hourText,
			StringManager.GetString("TIME_HOUR"),
			minuteText,
			StringManager.GetString("TIME_MINUTE"),
			secondText,
			StringManager.GetString("TIME_SECOND")
		});
		return text;
	}

	/// <summary>
	/// Runs every frame: countdown texts first, then the empty button-move step, then the scroll
	/// arrows.
	/// </summary>
	internal override void OnUpdate()
	{
		this.CountDownTime();
		this.MoveDay7Btn();
		this.judgeArrowShow();
	}

	/// <summary>
	/// While the list is scrolling both arrows hide. Otherwise the up arrow hides below slider 1
	/// and shows from 1 up, except on tab 1. The down arrow shows while at least 10 units of
	/// content lie past the visible area, again not on tab 1; for example, list 300, elements 500
	/// and slider 100 give 310 &lt;= 400.
	/// </summary>
	private void judgeArrowShow()
	{
		if (this.list_7Day.m_Scroll.m_bRolling)
		{
			this.m_ListArrowObj.SetVisible(false);
			this.m_ListShangObj.SetVisible(false);
		}
		else
		{
			if (this.list_7Day.m_Scroll.m_fSlider < 1f)
			{
				this.m_ListShangObj.SetVisible(false);
			}
			else if (this.m_Mark_Top_Num != 1)
			{
				this.m_ListShangObj.SetVisible(true);
			}
			if (this.list_7Day.m_fListSize + 10f <= this.list_7Day.m_fElementSize - this.list_7Day.m_Scroll.m_fSlider)
			{
				if (this.m_Mark_Top_Num != 1)
				{
					this.m_ListArrowObj.SetVisible(true);
				}
			}
			else
			{
				this.m_ListArrowObj.SetVisible(false);
			}
		}
	}

	/// <summary>
	/// Acts only after a full second has built up. It shows each remaining time and then takes one
	/// from it, so a value of 3 is shown as three seconds before becoming 2. A counter is reduced
	/// only while above 0, so the unsigned value never wraps. Taking away just one second keeps the
	/// remainder; a 2.5 s frame leaves 1.5, so the next frame ticks again.
	/// </summary>
	private void CountDownTime()
	{
		this.m_add_time += GameRoot.m_fTimeSinceLastFrame;
		if (this.m_add_time < 1f)
		{
			return;
		}
		int endTime = (int)ActivityManage.m_endtime;
		int encEndTime = (int)ActivityManage.m_encendtime;
		if (endTime > 0)
		{
			string onlineStringByNum = this.GetOnlineStringByNum((int)ActivityManage.m_endtime);
			this.text_7Day2.SetText("#cfef00d" + onlineStringByNum);
			this.text_7Day2_Main.SetText("#cfef00d" + onlineStringByNum);
			ActivityManage.m_endtime -= 1u;
		}
		else
		{
			this.text_7Day2.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
			this.text_7Day2_Main.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
			// When the activity time has run out, the newest-day effect is hidden along with the
			// "over" text.
			this.m_icon_Effect.SetVisible(false);
		}
		if (encEndTime > 0)
		{
			string onlineStringByNum2 = this.GetOnlineStringByNum((int)ActivityManage.m_encendtime);
			this.text_7Day4.SetText("#cfef00d" + onlineStringByNum2);
			this.text_7Day4_Main.SetText("#cfef00d" + onlineStringByNum2);
			ActivityManage.m_encendtime -= 1u;
		}
		else
		{
			this.text_7Day4.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
			this.text_7Day4_Main.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
		}
		this.m_add_time -= 1f;
	}

	private void MoveDay7Btn()
	{
	}

	private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

	/// <summary>
	/// Destroys the purchase panel first, then the main and detail panels.
	/// </summary>
	protected override void OnDestroy()
	{
		this.CloseHalfPrice();
		if (this.m_uiPanelMain != null)
		{
			this.m_uiPanelMain.Destroy();
		}
		if (this.m_uiPanel != null)
		{
			this.m_uiPanel.Destroy();
		}
	}

	/// <summary>
	/// Detaches from ActivityManage before closing, then returns to the previous screen other than
	/// the main one.
	/// </summary>
	private void OnClickClose()
	{
		ActivityManage.setActivity7DayData(null);
		IGameUI<Activity7DayHuodong>.Close(false);
		GameUIManager.skipBackExcludeMain();
	}

	/// <summary>
	/// Restores the main panel's saved position. If the purchase panel is open, switching to tab 1
	/// destroys it through CloseHalfPrice.
	/// </summary>
	private void OnClickRetrunMain()
	{
		this.m_uiPanelMain.SetPosition(this.m_uiPanelMain_Pos.x, this.m_uiPanelMain_Pos.y);
		if (this.m_uiPanel_Half != null)
		{
			this.OnButtonTop(1);
		}
	}
}
