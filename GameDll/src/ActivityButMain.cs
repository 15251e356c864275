/*
 * Builds and drives an activity menu: an arc-shaped list of activity rows plus one detail view
 * hosted for the chosen row. OnCreate reloads the activity table from CSV into a static list,
 * creates the panel, wires the up and down step buttons, opens the ActivityButMainBack companion
 * and then calls showActiveList. showActiveList turns ActivityManage.m_activitySort_list into
 * rows, picks each row's images from its activity type and the table, and stores each row's type,
 * id, red dot and new mark in BtnClickConfig entries and parallel lists. Each wired row button
 * calls onBtnOnClick, which highlights the row, clears its new mark with the server, and either
 * swaps the hosted detail controller through addActiveUI or passes a new activity id to the
 * controller already shown. The static fields m_showType, m_Btn_ActivityId and m_NowActivityId
 * carry the selection between these calls and across instances, and OnClickClose refreshes the top
 * bar's red mark, destroys the companion views and closes the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Message;

/// <summary>
/// Singleton screen reached through IGameUI&lt;ActivityButMain&gt;. Instance fields such as
/// m_choose_index and btn_name_list start fresh with each instance, while the static fields
/// declared here keep their values after the screen is closed and reopened.
/// </summary>
class ActivityButMain : IGameUI<ActivityButMain>
{
	//////UI的生成//////UI的生成//////UI的生成//////UI的生成
	//////UI的生成//////UI的生成//////UI的生成//////UI的生成
	UIPanel m_uiPanel = null;
	/// <summary>
	/// Row list. showActiveList clears it and fetches it from the panel again before each rebuild,
	/// so the geometry settings are applied in both places and must be kept in step.
	/// </summary>
	UIList list_huodong = null;
	/// <summary>
	/// Maps an ActivityType to the detail controller currently hosted for it. addActiveUI first
	/// removes every non-null controller, so after a selection it normally holds only the view on
	/// show. removeOtherActiveUI destroys whatever it holds when the menu closes.
	/// </summary>
	internal Hashtable m_ListGameUI = new Hashtable();
    /// <summary>
    /// Handler type of the detail view on show. onBtnOnClick compares it with the clicked row's
    /// type to decide between opening a new controller and reusing the current one. It is static,
    /// so it outlives the instance; its start value nomal matches no case in that switch.
    /// </summary>
    internal static ActivityType m_showType = ActivityType.nomal;

    /// <summary>
    /// Activity table rows read in OnCreate and searched by defineid in showActiveList to pick
    /// icons. The list is static and shared, and getActivityConfig hands out this same list.
    /// </summary>
    internal static List<ActivityConfig> m_Activity_Config = new List<ActivityConfig>(); 

	/// <summary>
	/// One row of config/activity.csv, with fields in the column order read in OnCreate. defineid
	/// is the key matched against activity ids, icon becomes the item button image after an hd_
	/// prefix, and iconname1 and iconname2 are the name button images.
	/// </summary>
	internal class ActivityConfig
	{
		internal uint defineid;
		internal uint namestrid;
		internal string icon;
		internal uint titlestrid;
		internal uint descstrid;
		internal uint cycle;
		internal uint activitytype;
		internal uint rate;
		internal uint targettype;
		internal uint jump;
		internal uint listitemstrid;
		internal string listitem;
		internal string title;
		internal string iconname1;
		internal string iconname2;
	}

	/// <summary>
	/// Snapshot of one row for a handful of activity types: its handler type, id, red dot image,
	/// row index and new mark image, filled in showActiveList.
	/// </summary>
	internal class ActivityJump
	{
		internal ActivityType type;
		internal uint activityId;
		internal UIImage red_Img;
		internal int index;
		internal UIImage xin_Img;
	}

	/// <summary>
	/// Per-type snapshots, static and reused. Each showActiveList overwrites the matching one for
	/// every row of that type, so when two rows share a type the later row wins, and the images
	/// point at widgets of the most recent build.
	/// </summary>
	internal static ActivityJump m_Jump_Mammon = new ActivityJump();
	internal static ActivityJump m_Jump_KaiFuJJ = new ActivityJump();
	internal static ActivityJump m_Jump_MonthCard = new ActivityJump();
	internal static ActivityJump m_Jump_ShangXianHL = new ActivityJump();
	internal static ActivityJump m_Jump_NianShou = new ActivityJump();
	internal static ActivityJump m_Jump_DaLeTou = new ActivityJump();
	
	/// <summary>
	/// Activity id last opened for types that share one controller across several ids. onBtnOnClick
	/// sets it when such a type opens and compares against it to skip a repeated id. Types such as
	/// ShouChong and ChongZhiFL do not set it, so it can still hold an earlier id after them.
	/// </summary>
	internal static uint m_Btn_ActivityId = 0;
	internal static bool m_red_MainTop = false;
    /// <summary>
    /// Makes PostInfo.Post(ACTIVITY_SELECT) go out on the first selection that gets past the early
    /// return in onBtnOnClick. Nothing in this class clears it, and because it is static it is not
    /// reset when a new instance is created.
    /// </summary>
    static bool m_bPost = false;

	/// <summary>
	/// Order matters here. The CSV table must be loaded before showActiveList looks up icons in it,
	/// and the panel must exist before any widget is fetched.
	/// </summary>
	protected override void OnCreate()
	{  
		// The table is static and OnCreate reads the file again each time, so it is emptied first.
		// Without this, every reopening would append a second copy of each row, and the nested
		// icon lookups would load images once per matching pair.
		if (m_Activity_Config != null)
		{
			if (m_Activity_Config.Count != 0)
			{
				m_Activity_Config.Clear();
			}
		}

		// Each NextUInt or NextString consumes the next column of the current line, so these calls
		// must stay in the file's column order; a new column needs its read inserted at the
		// matching position.
		CSVReader reader = new CSVReader("config/activity.csv");
		while (reader.NextLine())
		{
			ActivityConfig activity = new ActivityConfig();
			activity.defineid = reader.NextUInt();
			activity.namestrid = reader.NextUInt();
			activity.icon = reader.NextString();
			activity.titlestrid = reader.NextUInt();
			activity.descstrid = reader.NextUInt();
			activity.cycle = reader.NextUInt();
			activity.activitytype = reader.NextUInt();
			activity.rate = reader.NextUInt();
			activity.targettype = reader.NextUInt();
			activity.jump = reader.NextUInt();
			activity.listitemstrid = reader.NextUInt();
			activity.listitem = reader.NextString();
			activity.title = reader.NextString();
			activity.iconname1 = reader.NextString();
			activity.iconname2 = reader.NextString();
			m_Activity_Config.Add(activity);
		}

		// Reset per creation; onBtnOnClick sets it to true once a selection gets past its early
		// return.
		m_bTableSound = false;
		// If creation fails, the method returns before the buttons, list, companion view and guide
		// are set up, leaving the instance without rows.
		m_uiPanel = UIManager.CreatePanel("ui/uiactiveButMain.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uiactiveButMain.xml is error");
			return;
		}

       

	    // Optional step buttons; a missing one simply stays unwired. upOnClick and downOnClick
	    // move the slider by one row height and may move the selection with it.
	    UIButton btnUp = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
	    if (btnUp != null)
	    {
	        btnUp.m_pCallBack = delegate()
	        {
	            upOnClick();
	        };
	    }


	    UIButton btnDown = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
	    if (btnDown != null)
	    { 
            btnDown.m_pCallBack = delegate()
	        { 
               downOnClick(); 
	        };
	    }

		// Same geometry as in showActiveList, which fetches this list again when it rebuilds the
		// rows.
		list_huodong = (UIList)m_uiPanel.GetObject("list_huodong", UIObject.UIObjectType.List);
		list_huodong.m_fRadius = 501f;//圆的半径，改变这个大小影响整体效果
		list_huodong.m_bCircle = true;//是否开启圆弧效果
		list_huodong.m_bCircleRightBottom = false;
		list_huodong.m_fCirclePercent = 0.4f;//圆弧化的范围
		list_huodong.m_bClipOut = false;
		list_huodong.m_fSplitSize = 145;//每个元素的间隔大小
		list_huodong.m_fSplitOffset = 70;//第一个元素和列表上端的偏移。这个数值越大，会使第一个元素越靠下
		if (list_huodong == null)
		{
			Debug.Log("ui/uiactiveButMain.xml is error");
			return;
		}

		// Creates the ActivityButMainBack companion view; OnClickClose destroys it again.
		IGameUI<ActivityButMainBack>.Instance(true);

	    // list_huodong is already set at this point, so showActiveList clears it, fetches it again
	    // and then fills it.
	    showActiveList();

		
		// Guide effect object: hidden, loaded with the effect prefab and turned 90 degrees about
		// the Z axis. guideShow makes it visible while a guide flag is set and later destroys it.
		m_objGuide_1 = (UIObject3D)m_uiPanel.GetObject("guide", UIObject.UIObjectType.Object3D);
		m_objGuide_1.SetVisible(false);
		m_objGuide_1.Load("prefab/effect/scenes/effect_guide_zuohuadong.prefab.fab");
		m_objGuide_1.m_initRotation = Quaternion.Euler(new Vector3(0, 0,90));
		m_objGuide_1.m_bChangeAnim = false;
		m_objGuide_1.SetVisible(false);

		// Starts guide 53 only if GuideManager reports that it exists.
		if (GuideManager.GuideExist(53) == true)
		{
			GuideManager.StartGuideList(53, false);
		}	

	}
	/// <summary>
	/// Frame counter shared by both guide flags and never reset in this class. Starting from 0,
	/// guideShow increments it and shows the effect on 46 updates (values 0 to 45). On the next
	/// update, with the count at 46, it hides and destroys the effect. A flag set after the count
	/// has passed 45 ends on its first update.
	/// </summary>
	int m_addNum = 0;
	/// <summary>
	/// While true, guideShow counts frames for guide 53; the click callbacks clear it early.
	/// </summary>
	bool m_showGuideBool_53 = false;
	bool m_showGuideBool_54 = false;
	/// <summary>
	/// Runs every frame; only the guide timing happens here.
	/// </summary>
	internal override void OnUpdate()
	{
		guideShow();
	}

	/// <summary>
	/// The two blocks are independent but share m_addNum. If both flags are set, the count advances
	/// twice per frame and reaches the limit in half the frames.
	/// </summary>
	private void guideShow()
	{
		
		if (m_showGuideBool_53)
		{
			if (m_addNum > 45)
			{
				m_objGuide_1.SetVisible(false);
				// Destroy follows SetVisible(false), and every other guide path keeps the same
				// order.
				m_objGuide_1.Destroy();
				// Hands the guide manager back to list 0, as each guide callback below also does.
				GuideManager.StartGuideList(0, false);
				m_showGuideBool_53 = false;
			}
			else
			{
				m_addNum++;
				m_objGuide_1.SetVisible(true);	
			}
		}

		if (m_showGuideBool_54)
		{
			if (m_addNum > 45)
			{
				m_objGuide_1.SetVisible(false);
				m_objGuide_1.Destroy();
				GuideManager.StartGuideList(0, false);
				m_showGuideBool_54 = false;
			}
			else
			{
				m_addNum++;
				m_objGuide_1.SetVisible(true);
			}
		}
	}

	/// <summary>
	/// Completes guide 53 without scrolling: it closes the named guide, marks 53 complete and
	/// returns to list 0.
	/// </summary>
	private void OnClickGuideCallBack53_2(GuideManager.GuideStepData guide)
	{

		GuideManager.CloseGuide("yunyingcaozuo");
		GuideManager.CompleteGuide(53);
		GuideManager.StartGuideList(0, false);

		
	}

	/// <summary>
	/// Marks guide 54 complete and then starts the frame-counted display by showing the effect and
	/// setting m_showGuideBool_54; guideShow hides and destroys the effect later.
	/// </summary>
	private void OnClickGuideCallBack54_2(GuideManager.GuideStepData guide)
	{

		GuideManager.CompleteGuide(54);
		GuideManager.StartGuideList(0, false);

		m_objGuide_1.SetVisible(true);
		m_showGuideBool_54 = true;
	}


	/// <summary>
	/// Completes guide 53 and also moves the list slider to 400, with 0.5f as the second argument.
	/// It then ends the effect at once instead of waiting for guideShow.
	/// </summary>
	private void OnClickGuideCallBack()
	{
		list_huodong.m_Scroll.SetSlider(400, 0.5f, false);
		GuideManager.CompleteGuide(53);
		GuideManager.StartGuideList(0, false);
		m_objGuide_1.SetVisible(false);
		m_objGuide_1.Destroy();
		m_showGuideBool_53 = false;
	}
	/// <summary>
	/// Same steps as OnClickGuideCallBack, applied to guide 54 and its flag.
	/// </summary>
	private void OnClickGuideCallBack2()
	{
		list_huodong.m_Scroll.SetSlider(400, 0.5f, false);
		GuideManager.CompleteGuide(54);
		GuideManager.StartGuideList(0, false);
		m_objGuide_1.SetVisible(false);
		m_objGuide_1.Destroy();
		m_showGuideBool_54 = false;
	}

	/// <summary>
	/// Returns the static list itself, not a copy, so a caller that changes it changes the table
	/// that every instance searches.
	/// </summary>
	internal List<ActivityConfig> getActivityConfig()
	{
		return m_Activity_Config;
	}

	/// <summary>
	/// Guards for mirroring a row's two buttons. Both start true. When one button leaves state 0,
	/// the guards drop to false and the partner is set to 1; only a return to state 0 while they
	/// are false raises them again. So if the partner's own callback fires, it does not set the
	/// first button again. showActiveList resets both guards to true.
	/// </summary>
	internal bool m_NameBtn_Bool = true;
	internal bool m_ItemBtn_Bool = true;
	/// <summary>
	/// After showActiveList this points at ActivityManage.m_activitySort_list itself, not a copy.
	/// So row index i is an index into the manager's own list, and the m_IsNewAct writes in
	/// onBtnOnClick change the manager's entry objects.
	/// </summary>
	List<ActivityManage.ActivitySort> m_activitySort_list = new List<ActivityManage.ActivitySort>();
	List<ActivityManage.ActivitySort> m_activitySort_Red_list = new List<ActivityManage.ActivitySort>();
	List<ActivityManage.ActivitySort> m_activitySort_NOT_Red_list = new List<ActivityManage.ActivitySort>();

	/// <summary>
	/// Steps one row up; the row height is the total element size divided by the row count. A
	/// slider between rows snaps back to the row start, while one already on a boundary moves a
	/// full row and also selects the previous row. Example with height 145: slider 300 leaves
	/// remainder 10 and moves to 290; slider 290 leaves remainder 0 and moves to 145; slider 0
	/// would go to -145 and is clamped to 0.
	/// </summary>
	private void upOnClick()
	{
		int listLenth =(int)list_huodong.m_fListSize;
		int listSlider = (int)list_huodong.m_Scroll.m_fSlider;
		int size = (int)(list_huodong.m_fElementSize / list_huodong.m_ListElement.Count);
		int _n = listSlider % size;
		int Sliderup;
		if (_n > 0)
		{
			Sliderup = listSlider - _n;
			if (Sliderup < 0)
			{
				list_huodong.m_Scroll.SetSlider(0f, .2f, false);
			}
			else
			{
				list_huodong.m_Scroll.SetSlider(Sliderup, .2f, false);
			}
		}
		else
		{
			Sliderup = listSlider - size;
			if (Sliderup < 0)
			{
				list_huodong.m_Scroll.SetSlider(0f, .2f, false);
			}
			else
			{
				list_huodong.m_Scroll.SetSlider(Sliderup, .2f, false);
				// Only the full-row step moves the selection, and never above row 0; the snap step
				// above leaves the selection alone.
				if (m_choose_index != 0)
				{
					ActivityType _type = m_type[m_choose_index - 1];
					uint _activityId = m_activityId[m_choose_index - 1];
					UIImage _red = m_red[m_choose_index - 1];
					UIImage _xin = m_xin[m_choose_index - 1];
					// jump is false, so onBtnOnClick does not set the slider itself.
					onBtnOnClick(m_choose_index - 1, false);
				}
			}
		}
	}

	/// <summary>
	/// Steps one row down, with the same row height and snapping as upOnClick. Instead of clamping,
	/// it does nothing when the target would pass the last scroll position, which is the total
	/// element size minus the visible list size. Example with height 145, total 1160 and list 600
	/// (limit 560): slider 290 moves to 435, while slider 500 would go to 580 and is ignored.
	/// </summary>
	private void downOnClick()
	{
		int listLenth = (int)list_huodong.m_fListSize;
		int listSlider = (int)list_huodong.m_Scroll.m_fSlider;
		int size = (int)(list_huodong.m_fElementSize / list_huodong.m_ListElement.Count);
		int _n = listSlider % size;
		int Sliderdown;
		if (_n > 0)
		{
			Sliderdown = listSlider + size - _n;
			if (Sliderdown > list_huodong.m_fElementSize - listLenth)
			{
				return;
			}

			list_huodong.m_Scroll.SetSlider(Sliderdown, .2f, false);
		}
		else
		{
			Sliderdown = listSlider + size;
			if (Sliderdown > (list_huodong.m_fElementSize - listLenth))
			{
				return;
			}

			list_huodong.m_Scroll.SetSlider(Sliderdown, .2f, false);
			// m_nItemIndex.Count serves as the row count, so the selection is never stepped past
			// the last row.
			if (m_choose_index != m_nItemIndex.Count - 1)
			{
				ActivityType _type = m_type[m_choose_index + 1];
				uint _activityId = m_activityId[m_choose_index + 1];
				UIImage _red = m_red[m_choose_index + 1];
				UIImage _xin = m_xin[m_choose_index + 1];
				onBtnOnClick(m_choose_index + 1, false);
			}
		}
	}

	/// <summary>
	/// Destroys only the panel; hosted detail controllers are destroyed by removeOtherActiveUI,
	/// which OnClickClose calls before closing.
	/// </summary>
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    //////关闭按钮//////关闭按钮//////关闭按钮//////关闭按钮
    //////关闭按钮//////关闭按钮//////关闭按钮//////关闭按钮
    internal void OnClickClose()
	{
        // The red mark on MainTop is refreshed only when MainBottom exists, and it follows
        // ActivityManage.analyseData's result: true lights it, false clears it.
        if(IGameUI<MainBottom>.Instance(false) != null)
        {
            if(ActivityManage.analyseData())
            {
                IGameUI<MainTop>.Instance(false).setActivityRed(true);
            }
            else
            {
                IGameUI<MainTop>.Instance(false).setActivityRed(false);
            }
            
        }

        // Instance(false) may return null here, so each companion is checked before
        // DestroyController is called.
        if(IGameUI<ActivityMain>.Instance(false) != null)
        {
            IGameUI<ActivityMain>.Instance(false).DestroyController();
        }
        if(IGameUI<ActivityButMainBack>.Instance(false) != null)
        {
            IGameUI<ActivityButMainBack>.Instance(false).DestroyController();
        }
        // Destroys the hosted detail controller before the menu itself closes.
        removeOtherActiveUI();
        if(GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        IGameUI<ActivityButMain>.Close(false);
	}
    ////////////////////////////////////////////////////

	List<btnNameConfig> btn_name_list = new List<btnNameConfig>();

	/// <summary>
	/// Widgets of one row, kept for highlighting: its name and item buttons, the frame image whose
	/// sprite switches between nh_zuocebutton0 and nh_zuocebutton1, and the selection image
	/// zuocelist_bg0. m_index is the row index i, which the search loops in onBtnOnClick and the
	/// state callbacks match on.
	/// </summary>
	internal class btnNameConfig
	{
        internal UIImage btn_kuang_bg;
        internal UIButton m_btn_name;
        internal UIButton m_btn_Item;
		internal UIImage zuocelist_bg0;
		internal int m_index;
	}

    /// <summary>
    /// Rebuilds every row from ActivityManage's sorted list. For each row it fetches the widgets,
    /// maps the activity type to the handler type that onBtnOnClick switches on, loads button
    /// images, sets the red dot and new mark, records jump data and wires the callbacks. At the end
    /// it makes an initial selection when none has been made yet.
    /// </summary>
    internal void showActiveList()
	{
		// On rebuild the list is cleared and fetched again. The mirror guards are reset here
		// because guards left false would stop the first press on the new rows from mirroring.
		if (list_huodong != null)
		{

			m_ItemBtn_Bool = true;
			m_NameBtn_Bool = true;
			
			list_huodong.Clear();
			list_huodong = null;
			list_huodong = (UIList)m_uiPanel.GetObject("list_huodong", UIObject.UIObjectType.List);
			list_huodong.m_fRadius = 501f;//圆的半径，改变这个大小影响整体效果
			list_huodong.m_bCircle = true;//是否开启圆弧效果
			list_huodong.m_bCircleRightBottom = false;
			list_huodong.m_fCirclePercent = 0.4f;//圆弧化的范围
			list_huodong.m_bClipOut = false;
			list_huodong.m_fSplitSize = 145;//每个元素的间隔大小
			list_huodong.m_fSplitOffset = 70;//第一个元素和列表上端的偏移。这个数值越大，会使第一个元素越靠下
			if (list_huodong == null)
			{
				Debug.Log("ui/uiactiveButMain.xml is error");
				return;
			}
		}

		// Called to refresh the manager's sorted list, which is read on the next line.
		ActivityManage.analyseData();
        m_activitySort_list = ActivityManage.m_activitySort_list;

		// All per-row stores are emptied or replaced so that their indexes match the new rows.
		btn_name_list.Clear();
		
		m_type = new List<ActivityType>();
		m_activityId = new List<uint>();
		m_red = new List<UIImage>();
		m_xin = new List<UIImage>();
		m_nItemIndex = new List<int>();

		// The static list object is cleared before it is replaced, so anything still holding the
		// old list sees it empty.
		if (m_BtnClickConfig_List != null)
		{
			m_BtnClickConfig_List.Clear();
		}
		m_BtnClickConfig_List = new List<BtnClickConfig>();
		UIList.Element element = null;
		for (int i = 0; i < m_activitySort_list.Count; ++i)
		{
	        int j = i % m_activitySort_list.Count;
			// The line is added before the widget checks below. A row that fails a check stays in
			// the list but gets no entry in btn_name_list, m_BtnClickConfig_List or the parallel
			// lists, and no callbacks.
			element = list_huodong.AddLine(0, false, true);

			// Each widget lookup below skips the rest of the row when its object is missing.
			UIText btn_text = (UIText)element.m_Collection.GetObject("btn_text", UIObject.UIObjectType.Text);
			if (btn_text == null)
			{
				continue;
			}

            UIButton itemBtn = (UIButton)element.m_Collection.GetObject("btn_function", UIObject.UIObjectType.Button);
            if (itemBtn == null)
            {
                continue;
            }
            
            UIButton nameBtn = (UIButton)element.m_Collection.GetObject("btn_name", UIObject.UIObjectType.Button);
            if (nameBtn == null)
            {
                continue;
            }

            UIButton huodongItem_Btn = (UIButton)element.m_Collection.GetObject("btn_function", UIObject.UIObjectType.Button);
            if (huodongItem_Btn == null)
            {
                continue;
            }

			UIImage btn_kuang_bg = (UIImage)element.m_Collection.GetObject("btn_kuang_bg", UIObject.UIObjectType.Image);
			if (btn_kuang_bg == null)
			{
				continue;
			}

			UIImage zuocelist_bg0 = (UIImage)element.m_Collection.GetObject("zuocelist_bg0", UIObject.UIObjectType.Image);
			if (zuocelist_bg0 == null)
			{
				continue;
			}
			// The selection image starts hidden; onBtnOnClick shows it for the chosen row only.
			zuocelist_bg0.SetVisible(false);

			btnNameConfig btnname = new btnNameConfig();
			btnname.m_btn_name = nameBtn;
			btnname.m_btn_Item = huodongItem_Btn;
			btnname.btn_kuang_bg = btn_kuang_bg;
			btnname.zuocelist_bg0 = zuocelist_bg0;
			btnname.m_index = i;
			btn_name_list.Add(btnname);

			// Maps the row's activity type to a handler type and its images. Several types
			// collapse into one handler type: ShenJiang, StoreZheKou, QilingZhaomu and
			// zhenyingzhaomu become ShenJiangZhaoMu; DupFanBei and ArenaFanBei become SJZDFanBei;
			// Arena, MainDup, EliteDup and the others listed with them become DuoBao. These then
			// share one controller and are told apart by activity id.
			ActivityType type = ActivityType.nomal;
			uint activityId = m_activitySort_list[i].m_ActivityId;
            if (m_activitySort_list[i].m_ActivityType == ActivityType.Wine)
            {
                type = ActivityType.Wine;
                btn_text.SetText(StringManager.GetString("ACTIVE_CHARGE_0"));
				itemBtn.Load("hd_getejiufang", "hd_getejiufang", "hd_getejiufang");
				nameBtn.Load("hd_wz_getejiufang0", "hd_wz_getejiufang1", "");

            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.Daily)
            {
                type = ActivityType.Daily;
                btn_text.SetText(StringManager.GetString("SINGIN_6"));
				itemBtn.Load("hd_qiandao", "hd_qiandao", "hd_qiandao");
				nameBtn.Load("hd_wz_qiandao0", "hd_wz_qiandao1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.Mammon)
            {
                type = ActivityType.Mammon;
                btn_text.SetText(StringManager.GetString("MAMMON_0"));

				itemBtn.Load("hd_zhaocaimao", "hd_zhaocaimao", "hd_zhaocaimao");
				nameBtn.Load("hd_wz_zhaocaimao0", "hd_wz_zhaocaimao1", "");

            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.ShouChong)
            {
                type = ActivityType.ShouChong;
                btn_text.SetText(StringManager.GetString("SHOUCHONG_0"));

				itemBtn.Load("hd_shouchonglibao", "hd_shouchonglibao", "hd_shouchonglibao");
				nameBtn.Load("hd_wz_shouchonglibao0", "hd_wz_shouchonglibao1", "");

            }
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.SongZuanShi)
			{
                // SongZuanShi reuses the ShouChong text and images but keeps its own handler type,
                // so clicking it opens ActivitySongZuanShi.
                type = ActivityType.SongZuanShi;
				btn_text.SetText(StringManager.GetString("SHOUCHONG_0"));

				itemBtn.Load("hd_shouchonglibao", "hd_shouchonglibao", "hd_shouchonglibao");
				nameBtn.Load("hd_wz_shouchonglibao0", "hd_wz_shouchonglibao1", "");
			}
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.JieRiDL)
			{
				type = ActivityType.JieRiDL;
				// The outer loop matches the row's id and the inner loop matches activityId, which
				// is the same value. Images therefore load only when the id is in the table, n
				// times n for n table rows with that id, which is once when defineid values are
				// unique.
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_chongzhisongli", "hd_chongzhisongli", "hd_chongzhisongli");
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.NianShou)
            {
                type = ActivityType.NianShou;
                btn_text.SetText(StringManager.GetString("SHOUCHONG_0"));

				itemBtn.Load("hd_fengkuangnianshou", "hd_fengkuangnianshou", "hd_fengkuangnianshou");
				nameBtn.Load("hd_wz_fengkuangnianshou0", "hd_wz_fengkuangnianshou1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.DaLeTou)
            {
                type = ActivityType.DaLeTou;
                btn_text.SetText(StringManager.GetString("SHOUCHONG_0"));

				itemBtn.Load("hd_daletou", "hd_daletou", "hd_daletou");
				nameBtn.Load("hd_wz_daletou0", "hd_wz_daletou1", "");
            }
            else if(m_activitySort_list[i].m_ActivityType == ActivityType.ShenJiangZhaoMu 
				|| m_activitySort_list[i].m_ActivityType == ActivityType.ShenJiang
				|| m_activitySort_list[i].m_ActivityType == ActivityType.StoreZheKou
				|| m_activitySort_list[i].m_ActivityType == ActivityType.QilingZhaomu
				|| m_activitySort_list[i].m_ActivityType == ActivityType.zhenyingzhaomu)
            {
                type = ActivityType.ShenJiangZhaoMu;
                btn_text.SetText(StringManager.GetString("ZHAOMUZHEKOU_0"));

				for (int k = 0; k < m_Activity_Config.Count; ++k)
				{
					if (m_Activity_Config[k].defineid == activityId)
					{
						// The item image name is hd_ plus the table's icon column, used for all
						// three states; for example, icon abc gives hd_abc.
						itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
						nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
					}
				}

            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.RedEnvelope)
            {
                type = ActivityType.RedEnvelope;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load( "hd_qianghongbao", "hd_qianghongbao", "hd_qianghongbao");
								nameBtn.Load("hd_wz_qianghongbao0","hd_wz_qianghongbao1","hd_wz_qianghongbao1");
							}
						}
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.SJZDFanBei
				|| m_activitySort_list[i].m_ActivityType == ActivityType.DupFanBei
				|| m_activitySort_list[i].m_ActivityType == ActivityType.ArenaFanBei)
            {
                type = ActivityType.SJZDFanBei;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.SuperDiscount)
            {
                type = ActivityType.SuperDiscount;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.MonthCard)
            {
                type = ActivityType.MonthCard;
                btn_text.SetText(StringManager.GetString("YUEKA_0"));

				itemBtn.Load("hd_yueka", "hd_yueka", "hd_yueka");
				nameBtn.Load("hd_wz_yueka0", "hd_wz_yueka1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.Day7zdl)
            {
                type = ActivityType.Day7zdl;
                btn_text.SetText(StringManager.GetString("YUEKA_0"));
				itemBtn.Load("hd_gongchengluedi", "hd_gongchengluedi", "hd_gongchengluedi");
				nameBtn.Load("hd_wz_qirizhanlibang0", "hd_wz_qirizhanlibang1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.HaiWaiJF)
            {
                type = ActivityType.HaiWaiJF;
                btn_text.SetText(StringManager.GetString("YUEKA_0"));
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					// HaiWaiJF takes its images from the table row of
					// ActivityManage.m_HaiwaiJifenData.actid rather than from the row's own id.
					if(m_Activity_Config[t].defineid == ActivityManage.m_HaiwaiJifenData.actid)
					{
						itemBtn.Load("hd_"+ m_Activity_Config[t].icon , "hd_"+ m_Activity_Config[t].icon , "hd_"+ m_Activity_Config[t].icon );
						nameBtn.Load(m_Activity_Config[t].iconname1 , m_Activity_Config[t].iconname2 , "");
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.InviteCode)
            {
                type = ActivityType.InviteCode;
                btn_text.SetText(StringManager.GetString("INVITECODE_0"));

				itemBtn.Load("hd_yaoqinghaoyou", "hd_yaoqinghaoyou", "hd_yaoqinghaoyou");
				nameBtn.Load("hd_wz_yaoqingma0", "hd_wz_yaoqingma1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.GiftCode)
            {
                type = ActivityType.GiftCode;
                btn_text.SetText(StringManager.GetString("LIPINMA_0"));

				itemBtn.Load("hd_lipinma", "hd_lipinma", "hd_lipinma");
				nameBtn.Load("hd_wz_lipinma0", "hd_wz_lipinma1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.JueBanCH)
            {
                type = ActivityType.JueBanCH;
                btn_text.SetText(StringManager.GetString("SINGIN_6"));

				itemBtn.Load("hd_fenxiang", "hd_fenxiang", "hd_fenxiang");
				nameBtn.Load("hd_wz_juebanchenghao0", "hd_wz_juebanchenghao1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.ShangXianHL)
            {
                type = ActivityType.ShangXianHL;
                btn_text.SetText(StringManager.GetString("SINGIN_6"));

				itemBtn.Load("hd_chongzhisongli", "hd_chongzhisongli", "hd_chongzhisongli");
				nameBtn.Load("hd_wz_shangxianhongli0", "hd_wz_shangxianhongli1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.XueMaiGW)
            {
                type = ActivityType.XueMaiGW;
                btn_text.SetText(StringManager.GetString("SINGIN_6"));

                itemBtn.Load("hd_chongzhisongli", "hd_chongzhisongli", "hd_chongzhisongli");
                nameBtn.Load("hd_wz_shangxianhongli0", "hd_wz_shangxianhongli1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.FuLiLX)
            {
                type = ActivityType.FuLiLX;
                btn_text.SetText(StringManager.GetString("SINGIN_6"));
                itemBtn.Load("hd_chongzhisongli", "hd_chongzhisongli", "hd_chongzhisongli");
                nameBtn.Load("hd_wz_shangxianhongli0", "hd_wz_shangxianhongli1", "");
            }
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.ChongZhiFL)
			{
				type = ActivityType.ChongZhiFL;
				btn_text.SetText(StringManager.GetString("SINGIN_6"));
				itemBtn.Load("hd_chongzhisongli" , "hd_chongzhisongli" , "hd_chongzhisongli");
				nameBtn.Load("hd_wz_chongzhifanli0" , "hd_wz_chongzhifanli1" , "");
			}
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.JieRiCZ)
			{
				type = ActivityType.JieRiCZ;

				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_chongzhisongli" , "hd_chongzhisongli" , "hd_chongzhisongli");
                                nameBtn.Load("hd_wz_jierichongzhi0", "hd_wz_jierichongzhi1", "hd_wz_jierichongzhi0");
							}
						}
					}
				}
            }
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.DanChong)
			{
				type = ActivityType.DanChong;

				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.VipGift)
            {
                type = ActivityType.VipGift;
                btn_text.SetText(StringManager.GetString("VIPGIFT_0"));

				itemBtn.Load("hd_libao","hd_libao","hd_libao");
				nameBtn.Load("hd_wz_libao0","hd_wz_libao1","");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.YueJiJin)
            {
                type = ActivityType.YueJiJin;

				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
                                itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
            }
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.FuZiDH)
			{
				type = ActivityType.FuZiDH;
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_fuziduihuan" , "hd_fuziduihuan" , "hd_fuziduihuan");
                                nameBtn.Load("hd_wz_fuziduihuan0", "hd_wz_fuziduihuan1", "hd_wz_fuziduihuan0");
							}
						}
					}
				}
            }
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.JieRiDH)
			{
				type = ActivityType.JieRiDH;
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.Exchange)
			{
				type = ActivityType.Exchange;
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.LeiChong)
			{
				type = ActivityType.LeiChong;
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
			else if (m_activitySort_list[i].m_ActivityType == ActivityType.Login)
			{
				type = ActivityType.Login;
				for (int t = 0; t < m_Activity_Config.Count; ++t)
				{
					if (m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon, "hd_" + m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
			}
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.KaiFuJJ)
            {
                type = ActivityType.KaiFuJJ;
                btn_text.SetText(StringManager.GetString("KAIFUJIJIN_0"));

				itemBtn.Load("hd_kaifu", "hd_kaifu", "hd_kaifu");
				nameBtn.Load("hd_wz_kaifujijin0", "hd_wz_kaifujijin1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.DuoBao
                || m_activitySort_list[i].m_ActivityType == ActivityType.Arena
				|| m_activitySort_list[i].m_ActivityType == ActivityType.MainDup
				|| m_activitySort_list[i].m_ActivityType == ActivityType.EliteDup
				|| m_activitySort_list[i].m_ActivityType == ActivityType.WeiJiaoPanJun
				|| m_activitySort_list[i].m_ActivityType == ActivityType.JiShaPanJun
				|| m_activitySort_list[i].m_ActivityType == ActivityType.JunTuanFB
				|| m_activitySort_list[i].m_ActivityType == ActivityType.GuYongHL)
            {
                type = ActivityType.DuoBao;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.LeiJiXF)
            {
                type = ActivityType.LeiJiXF;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}
				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.Share)
            {
                type = ActivityType.Share;
                btn_text.SetText(StringManager.GetString("KAIFUJIJIN_0"));

				itemBtn.Load("hd_fenxiang", "hd_fenxiang", "hd_fenxiang");
				nameBtn.Load("hd_wz_fenxiang0", "hd_wz_fenxiang1", "");
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.LianXuChong)
            {
                type = ActivityType.LianXuChong;
				for(int t = 0;t<m_Activity_Config.Count;++t)
				{
					if(m_Activity_Config[t].defineid == m_activitySort_list[i].m_ActivityId)
					{
						for (int k = 0; k < m_Activity_Config.Count; ++k)
						{
							if (m_Activity_Config[k].defineid == activityId)
							{
								itemBtn.Load("hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon, "hd_"+ m_Activity_Config[k].icon);
								nameBtn.Load(m_Activity_Config[k].iconname1, m_Activity_Config[k].iconname2, "");
							}
						}
					}

				}
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.OnLineList)
            {
                type = ActivityType.OnLineList;
                // This row shows no text.
                btn_text.SetText("");
                
				itemBtn.Load("hd_zaixianlibao", "hd_zaixianlibao", "hd_zaixianlibao");
				nameBtn.Load("hd_wz_zaixianlibao0" , "hd_wz_zaixianlibao1" , "");
            }
            else
            {
                // Types with no branch fall back to the Wine handler type and text but load no
                // button images, so clicking them opens ActivityCharge.
                type = ActivityType.Wine;
                btn_text.SetText(StringManager.GetString("ACTIVE_CHARGE_0"));
            }

            // The red dot follows m_Red_Bool. The image is used without a null check, so each row
            // template needs a red image.
            UIImage red = (UIImage)element.m_Collection.GetObject("red", UIObject.UIObjectType.Image);
            if (m_activitySort_list[i].m_Red_Bool == true)
            {
                red.SetVisible(true);
            }
            else
            {
                red.SetVisible(false);
            }

            // The new mark shows for any non-zero m_IsNewAct; onBtnOnClick clears both the flag
            // and the mark.
            UIImage xin = (UIImage)element.m_Collection.GetObject("xin_Img", UIObject.UIObjectType.Image);
            if (m_activitySort_list[i].m_IsNewAct == 0)
            {
                xin.SetVisible(false);
            }
            else
            {
                xin.SetVisible(true);
            }

            // Only these six types get a jump snapshot, and the stored index is the row index i.
            if (m_activitySort_list[i].m_ActivityType == ActivityType.Mammon)
            {
                m_Jump_Mammon.type = ActivityType.Mammon;
                m_Jump_Mammon.activityId = activityId;
                m_Jump_Mammon.red_Img = red;
                m_Jump_Mammon.index = i;
                m_Jump_Mammon.xin_Img = xin;
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.MonthCard)
            {
                m_Jump_MonthCard.type = ActivityType.MonthCard;
                m_Jump_MonthCard.activityId = activityId; ;
                m_Jump_MonthCard.red_Img = red;
                m_Jump_MonthCard.index = i;
                m_Jump_MonthCard.xin_Img = xin;
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.KaiFuJJ)
            {
                m_Jump_KaiFuJJ.type = ActivityType.KaiFuJJ;
                m_Jump_KaiFuJJ.activityId = activityId;
                m_Jump_KaiFuJJ.red_Img = red;
                m_Jump_KaiFuJJ.index = i;
                m_Jump_KaiFuJJ.xin_Img = xin;
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.ShangXianHL)
            {
                m_Jump_ShangXianHL.type = ActivityType.ShangXianHL;
                m_Jump_ShangXianHL.activityId = activityId;
                m_Jump_ShangXianHL.red_Img = red;
                m_Jump_ShangXianHL.index = i;
                m_Jump_ShangXianHL.xin_Img = xin;
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.NianShou)
            {
                m_Jump_NianShou.type = ActivityType.NianShou;
                m_Jump_NianShou.activityId = activityId;
                m_Jump_NianShou.red_Img = red;
                m_Jump_NianShou.index = i;
                m_Jump_NianShou.xin_Img = xin;
            }
            else if (m_activitySort_list[i].m_ActivityType == ActivityType.DaLeTou)
            {
                m_Jump_DaLeTou.type = ActivityType.DaLeTou;
                m_Jump_DaLeTou.activityId = activityId;
                m_Jump_DaLeTou.red_Img = red;
                m_Jump_DaLeTou.index = i;
                m_Jump_DaLeTou.xin_Img = xin;
            }

			// Copy of i for the closures. A for loop has a single i, so delegates capturing it
			// directly would all read its final value, the row count, when clicked.
			int index = i;
            // Entry that onBtnOnClick reads through m_BtnClickConfig_List[index].
            BtnClickConfig btnConfig = new BtnClickConfig();
            btnConfig.m_type = type;
            btnConfig.m_activityId = activityId;
            btnConfig.m_red = red;
            btnConfig.m_index = index;
			btnConfig.m_xin_Img = xin;
			m_BtnClickConfig_List.Add(btnConfig);
			// A state change on either button mirrors to the other and updates the frame; a click
			// on either selects the same row.
			nameBtn.m_pChangeStateCallBack = delegate()
			{
				OnBtnNameStateChanged(itemBtn, nameBtn, index);
			};

			itemBtn.m_pChangeStateCallBack = delegate()
			{
				OnBtnItemStateChanged(nameBtn, itemBtn, index);
			};

			itemBtn.m_pCallBack = delegate()
			{
				onBtnOnClick(index);
			};

			nameBtn.m_pCallBack = delegate()
			{
				onBtnOnClick(index);
			};

            // Parallel lists read by upOnClick and downOnClick to find the neighbouring row.
            // Entries are appended in the order the rows complete.
            m_type.Add(type);
            m_activityId.Add(activityId);
            m_red.Add(red);
            m_xin.Add(xin);
			m_nItemIndex.Add(index);
		}

        // The initial selection happens only while no view has been opened yet, that is, while
        // m_NowActivityId is 0. The first row with a red dot is chosen with jump true, so the list
        // scrolls to it; if there is none, row 0 is chosen without scrolling. Because
        // m_NowActivityId is static, a later instance skips this step.
        if(m_NowActivityId == 0)
        {
            bool _firstRed = false;
            for (int i = 0; i < m_activitySort_list.Count; ++i)
            {
                if (m_activitySort_list[i].m_Red_Bool == true)
                {
                    onBtnOnClick(i, true);
                    _firstRed = true;
                    break;
                }
            }
            if (!_firstRed)
            {
                onBtnOnClick(0);
            }   
        }

		// Sizes the list to its rows after all lines are added.
		list_huodong.AdjustSize();
	}
	
	int m_ChangeStateNum = 0;
	
	/// <summary>
	/// Mirrors the item button's state onto the row's name button. Pressing the item button (state
	/// 1) loads the highlighted frame and, with the guards true, lowers them and sets the name
	/// button to 1. A return to 0 with the guards false raises them, restores the plain frame and
	/// resets the name button. If this row is the chosen one, its item button is then set back to 1
	/// so the selection stays pressed.
	/// </summary>
	private void OnBtnItemStateChanged(UIButton btn_name, UIButton huodongItem_Btn, int idx)
	{

		if (huodongItem_Btn.m_nState != 0)
		{
			// btn_name_list is indexed by position here, which equals idx when every row found all
			// its widgets.
			btn_name_list[idx].btn_kuang_bg.Load("nh_zuocebutton1", false);
			if (m_ItemBtn_Bool == true)
			{
				m_NameBtn_Bool = false;
				m_ItemBtn_Bool = false;
				btn_name.SetState(1);
			}

		}
		else
		{
			if (m_ItemBtn_Bool == false)
			{
				m_NameBtn_Bool = true;
				m_ItemBtn_Bool = true;
				btn_name_list[idx].btn_kuang_bg.Load("nh_zuocebutton0", false);
				btn_name.SetState(0);
			}
			if (m_choose_index == idx)
			{
                for (int i = 0; i < btn_name_list.Count; ++i)
                {
                    if (btn_name_list[i].m_index == idx)
                    {
                        btn_name_list[i].m_btn_Item.SetState(1);
                        break;
                    }
                }
			}

			
		}

	}


	/// <summary>
	/// Same mirroring as OnBtnItemStateChanged with the two buttons' roles swapped. The parameter
	/// order, item button first, matches the call in showActiveList.
	/// </summary>
	private void OnBtnNameStateChanged(UIButton huodongItem_Btn, UIButton btn_name, int idx)
	{
		

		if (btn_name.m_nState != 0)
		{
			btn_name_list[idx].btn_kuang_bg.Load("nh_zuocebutton1", false);
		
			if (m_NameBtn_Bool == true)
			{
				m_ItemBtn_Bool = false;
				m_NameBtn_Bool = false;
				huodongItem_Btn.SetState(1);
			}
			
		}
		else
		{

			
			if (m_NameBtn_Bool == false)
			{
				m_NameBtn_Bool = true;
				m_ItemBtn_Bool = true;
				btn_name_list[idx].btn_kuang_bg.Load("nh_zuocebutton0", false);
				huodongItem_Btn.SetState(0);
			}
			if (m_choose_index == idx)
			{
                for (int i = 0; i < btn_name_list.Count; ++i)
                {
                    if (btn_name_list[i].m_index == idx)
                    {
                        btn_name_list[i].m_btn_name.SetState(1);
                        break;
                    }
                }
			}
		}
	}

	bool m_bTableSound = false;

	/// <summary>
	/// Per-row data for onBtnOnClick: handler type, activity id, red dot, row index and new mark
	/// image.
	/// </summary>
	internal class BtnClickConfig
	{
		internal ActivityType m_type;
		internal uint m_activityId;
		internal UIImage m_red;
		internal int m_index;
		internal UIImage m_xin_Img;
	}

	/// <summary>
	/// Static, replaced on every showActiveList, and null until the first build.
	/// </summary>
	internal static List<BtnClickConfig> m_BtnClickConfig_List = null;

	/// <summary>
	/// Selects the row at index. Reselecting the chosen row only presses its buttons again.
	/// Otherwise it moves the highlight, clears the row's new mark with the server, then switches
	/// on the handler type. A new type replaces the hosted controller through addActiveUI, while
	/// the same type either returns or passes a new id to the existing controller and returns. Only
	/// the path that opens a controller reaches the tail, which presses the row's buttons and
	/// scrolls when jump is true.
	/// </summary>
	internal void onBtnOnClick(int index, bool jump = false)
	{
        // Returning early here skips the new-mark clearing and the controller switch.
        if (m_choose_index == index)
        {
            for (int i = 0; i < btn_name_list.Count; ++i)
            {
                
                if (btn_name_list[i].m_index == index)
                {
                    btn_name_list[i].m_btn_name.SetState(1);
                    btn_name_list[i].m_btn_Item.SetState(1);
                }


            }
            return;
        }


        // Indexed by row index, so an entry must exist for that row.
        ActivityType _type = m_BtnClickConfig_List[index].m_type;
        uint _activityId = m_BtnClickConfig_List[index].m_activityId;
        UIImage _red = m_BtnClickConfig_List[index].m_red;
        UIImage _xin = m_BtnClickConfig_List[index].m_xin_Img;


        if (m_bPost == false)
        {
            m_bPost = true;
            PostInfo.Post(PostInfo.EPostType.ACTIVITY_SELECT);
        }
			
			// m_choose_index and the highlight change before the switch, so they move even when
			// the switch then returns without changing the view.
			m_choose_index = index;
			// The chosen row gets pressed buttons, the highlighted frame and the visible selection
			// image. The other rows have m_nState written directly instead of through SetState,
			// the plain frame and a hidden selection image. AdjustSize sits inside the loop, so it
			// runs once per row.
			for (int i = 0; i < btn_name_list.Count; ++i)
			{
				if (btn_name_list[i].m_index == index)
				{
					
					btn_name_list[i].m_btn_name.SetState(1);
					btn_name_list[i].m_btn_Item.SetState(1);
					btn_name_list[i].btn_kuang_bg.Load("nh_zuocebutton1", false);
					btn_name_list[i].m_btn_name.SetState(1);
					btn_name_list[i].m_btn_Item.SetState(1);
					btn_name_list[i].zuocelist_bg0.SetVisible(true);
				}
				else 
				{
					btn_name_list[i].m_btn_name.m_nState = 0;
					btn_name_list[i].m_btn_Item.m_nState = 0;
					btn_name_list[i].btn_kuang_bg.Load("nh_zuocebutton0", false);
					btn_name_list[i].zuocelist_bg0.SetVisible(false);
				}

				list_huodong.AdjustSize();
			}

		m_bTableSound = true;

        // Clears the new mark: the server is told via CS_DellNewActFlag, the shared sort entry is
        // set to 0, the mark is hidden, and the first entry in ActivityManage.m_ActivityDataList
        // with the same id is cleared too.
        if (m_activitySort_list[index].m_IsNewAct != 0)
        {
            CS_DellNewActFlag cs_dellNewActFlag = new CS_DellNewActFlag();
            cs_dellNewActFlag.id = _activityId;
            Network.Send(cs_dellNewActFlag);

            m_activitySort_list[index].m_IsNewAct = 0;
            if (_xin != null)
            {
                _xin.SetVisible(false);
            }
            for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; ++i)
            {
                if (ActivityManage.m_ActivityDataList[i].id == _activityId)
                {
                    ActivityManage.m_ActivityDataList[i].IsNewAct = 0;
                    break;
                }
            }
        }
			
		// The cases follow two patterns. Types that serve several ids through one controller (the
		// ShenJiangZhaoMu group, SJZDFanBei, JieRiCZ, DanChong, FuZiDH, JieRiDH, Exchange,
		// LeiChong, LianXuChong, Login, SuperDiscount, YueJiJin, DuoBao, LeiJiXF, RedEnvelope)
		// open on a type change. On the same type they return at once for the same id, or record a
		// different id, pass it on and return. The rest open only on a type change; VipGift, Share
		// and KaiFuJJ also reopen when the id differs.
		switch (_type)
		{
		case ActivityType.StoreZheKou:
		case ActivityType.ShenJiang:
		case ActivityType.ShenJiangZhaoMu:
		case ActivityType.QilingZhaomu:
        case ActivityType.zhenyingzhaomu:
			if (m_showType != _type)
			{
				// clearThreeActivity runs before every change of view or id, in each case of this
				// switch.
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				// addActiveUI destroys the previous controller before hosting this one; the red
				// image is handed over afterwards, and m_NowActivityId changes only on paths like
				// this that open a controller.
				addActiveUI(_type, IGameUI<ActivityZhaomu>.Instance(true));
				IGameUI<ActivityZhaomu>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				// On the same type, a repeated id does nothing, while a new id is pushed into the
				// hosted controller without recreating it.
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityZhaomu>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.SJZDFanBei:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivitySLXY>.Instance(true));
				IGameUI<ActivitySLXY>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivitySLXY>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.JieRiCZ:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityJieRiCZ>.Instance(true));
				// JieRiCZ, DanChong, LeiChong, LianXuChong and Login are given their id right
				// after being hosted. ActivityZhaomu, ActivitySLXY and several others receive it
				// directly only on a later same-type id change; on first opening only
				// m_Btn_ActivityId holds it.
				IGameUI<ActivityJieRiCZ>.Instance().setActivityId(_activityId);
				IGameUI<ActivityJieRiCZ>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityJieRiCZ>.Instance().setActivityId(_activityId);
				IGameUI<ActivityJieRiCZ>.Instance().setRedImg(_red);
				return;
			}
			break;
		case ActivityType.DanChong:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityCZSL>.Instance(true));
				IGameUI<ActivityCZSL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityCZSL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityCZSL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityCZSL>.Instance().setRedImg(_red);
				return;
			}
			break;
		case ActivityType.FuZiDH:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityFuZiDH>.Instance(true));
				IGameUI<ActivityFuZiDH>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityFuZiDH>.Instance().setRedImg(_red);
				IGameUI<ActivityFuZiDH>.Instance().setActivityId(_activityId);
				return;
			}
			break;
        case ActivityType.JieRiDH:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityJieRiDH>.Instance(true));
				IGameUI<ActivityJieRiDH>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityJieRiDH>.Instance().setRedImg(_red);
				IGameUI<ActivityJieRiDH>.Instance().setActivityId(_activityId);
				return;
			}
			break;
        case ActivityType.Exchange:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityDaoju>.Instance(true));
				IGameUI<ActivityDaoju>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityDaoju>.Instance().setRedImg(_red);
				IGameUI<ActivityDaoju>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.LeiChong:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityLCSL>.Instance(true));
				IGameUI<ActivityLCSL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityLCSL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityLCSL>.Instance().setRedImg(_red);
				IGameUI<ActivityLCSL>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.LianXuChong:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityLXSL>.Instance(true));
				IGameUI<ActivityLXSL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityLXSL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityLXSL>.Instance().setRedImg(_red);
				IGameUI<ActivityLXSL>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.Login:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityLJDL>.Instance(true));
				IGameUI<ActivityLJDL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityLJDL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityLJDL>.Instance().setActivityId(_activityId);
				IGameUI<ActivityLJDL>.Instance().setRedImg(_red);
				return;
			}
			break;
		case ActivityType.ChongZhiFL:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityChongZhiFL>.Instance(true));
				IGameUI<ActivityChongZhiFL>.Instance().setRedImg(_red);
				// ChongZhiFL opens without recording m_Btn_ActivityId, so that field keeps its
				// previous value.
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.JieRiDL:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityJieRiDL>.Instance(true));
				IGameUI<ActivityJieRiDL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.SuperDiscount:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
                addActiveUI(_type, IGameUI<ActivitySuperDiscount>.Instance(true));
                IGameUI<ActivitySuperDiscount>.Instance().setRedImg(_red);
                m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivitySuperDiscount>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.ShouChong:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityShouchong>.Instance(true));
				IGameUI<ActivityShouchong>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.SongZuanShi:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivitySongZuanShi>.Instance(true));
				IGameUI<ActivitySongZuanShi>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.Daily:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivitySignIn>.Instance(true));
				IGameUI<ActivitySignIn>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.InviteCode:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityInviteCode>.Instance(true));
				IGameUI<ActivityInviteCode>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.Wine:
			if (m_showType != _type)
			{
                ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityCharge>.Instance(true));
				IGameUI<ActivityCharge>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
			
		case ActivityType.GiftCode:
			
			if (m_showType != _type)
			{
                ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityLiPinMa>.Instance(true));
				IGameUI<ActivityLiPinMa>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.JueBanCH:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityJBCH>.Instance(true));
				IGameUI<ActivityJBCH>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.VipGift:
			// VipGift reopens when either the type or the id differs from what is shown;
			// addActiveUI then removes the entry under the same key before adding.
			if (m_showType != _type || m_Btn_ActivityId != _activityId)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityVIPGift>.Instance(true));
				IGameUI<ActivityVIPGift>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.MonthCard:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityYueKa>.Instance(true));
				IGameUI<ActivityYueKa>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.YueJiJin:
			
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityYuejijin>.Instance(true));
				IGameUI<ActivityYuejijin>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity(); 
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityYuejijin>.Instance().setActivityId(_activityId);
				IGameUI<ActivityYuejijin>.Instance().setRedImg(_red);

				// On an id change, YueJiJin also hands the red image to ActivityYuejijinAward.
				IGameUI<ActivityYuejijinAward>.Instance().setRedImg(_red);
				return;
			}
			break;
            
		case ActivityType.DuoBao:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				// ActivityRob is created and given its id before addActiveUI hosts it, the reverse
				// of the cases that host first; LeiJiXF does the same with ActivityLeiJiXH.
				IGameUI<ActivityRob>.Instance(true).setActivityId(_activityId);
				IGameUI<ActivityRob>.Instance().setRedImg(_red);
				IGameUIController _controller = IGameUI<ActivityRob>.Instance();

				addActiveUI(_type, _controller);

				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityRob>.Instance().setActivityId(_activityId);
				IGameUI<ActivityRob>.Instance().setRedImg(_red);
				return;
			}
			break;
		case ActivityType.LeiJiXF:
			if (m_showType != _type)
			{
				m_Btn_ActivityId = _activityId;
				ActivityManage.clearThreeActivity();
				IGameUI<ActivityLeiJiXH>.Instance(true).setActivityId(_activityId);
				IGameUI<ActivityLeiJiXH>.Instance().setRedImg(_red);
				IGameUIController _controller = IGameUI<ActivityLeiJiXH>.Instance();
				addActiveUI(_type, _controller);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityLeiJiXH>.Instance().setActivityId(_activityId);
				IGameUI<ActivityLeiJiXH>.Instance().setRedImg(_red);
				return;
			}
			break;
			
		case ActivityType.Mammon:
			if (m_showType != _type)
			{
                ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityMammon>.Instance(true));
				IGameUI<ActivityMammon>.Instance().setRedImg(_red);
				
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
			
		case ActivityType.RedEnvelope:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityRedEnvelope>.Instance(true));
				
				IGameUI<ActivityRedEnvelope>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				if (m_Btn_ActivityId == _activityId)
				{
					return;
				}
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				IGameUI<ActivityRedEnvelope>.Instance().setActivityId(_activityId);
				return;
			}
			break;
		case ActivityType.Share:
			if (m_showType != _type || m_Btn_ActivityId != _activityId)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityShare>.Instance(true));
				
				IGameUI<ActivityShare>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
			
		case ActivityType.KaiFuJJ:
			if (m_showType != _type || m_Btn_ActivityId != _activityId)
			{
				ActivityManage.clearThreeActivity();
				m_Btn_ActivityId = _activityId;
				addActiveUI(_type, IGameUI<ActivityKaifu>.Instance(true));
				
				IGameUI<ActivityKaifu>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.NianShou:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityNianshou>.Instance(true));
				IGameUI<ActivityNianshou>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.DaLeTou:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityDaLeTou>.Instance(true));
				IGameUI<ActivityDaLeTou>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
            
		case ActivityType.ShangXianHL:
			
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivitySXHL>.Instance(true));
				IGameUI<ActivitySXHL>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
        case ActivityType.XueMaiGW:

            if (m_showType != _type)
            {
                ActivityManage.clearThreeActivity();
                addActiveUI(_type, IGameUI<ActivityXMGW>.Instance(true));
                IGameUI<ActivityXMGW>.Instance().setRedImg(_red);
                m_showType = _type;
                m_NowActivityId = _activityId;
            }
            else
            {
                return;
            }
            break;
        case ActivityType.FuLiLX:

            if (m_showType != _type)
            {
                ActivityManage.clearThreeActivity();
                addActiveUI(_type, IGameUI<ActivityFuLiLX>.Instance(true));
                IGameUI<ActivityFuLiLX>.Instance().setRedImg(_red);
                m_showType = _type;
                m_NowActivityId = _activityId;
            }
            else
            {
                return;
            }
            break;
		case ActivityType.Day7zdl:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityZhanliDay7>.Instance(true));
				IGameUI<ActivityZhanliDay7>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.HaiWaiJF:
			if (m_showType != _type)
			{
				ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityHaiwaiJifen>.Instance(true));
				IGameUI<ActivityHaiwaiJifen>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
			break;
		case ActivityType.OnLineList:
			if (m_showType != _type)
			{
                ActivityManage.clearThreeActivity();
				addActiveUI(_type, IGameUI<ActivityOnLineGift>.Instance(true));
				IGameUI<ActivityOnLineGift>.Instance().setRedImg(_red);
				m_showType = _type;
                m_NowActivityId = _activityId;
			}
			else
			{
				return;
			}
		    break;
		// Handler types without a case, such as nomal, select the row but open nothing.
		default:
			return;
				
		}

        // Reached only when a controller was opened. The row's state fields are zeroed so that the
        // SetState(1) calls at the end start from 0 rather than from the 1 set in the loop above.
        // m_choose_index is used here as a btn_name_list position.
        btn_name_list[m_choose_index].m_btn_name.m_nState = 0;
		btn_name_list[m_choose_index].m_btn_Item.m_nState = 0;
            
            
        // With jump, the slider goes to 112 times the row index, so row 3 gives 336, independent
        // of the list's own row height.
        if (jump)
        {
            int indexSlider = (int)list_huodong.m_Scroll.m_fSlider;
            int _nn = 112;
            int _n = indexSlider % _nn;
            int Sliderdown = _nn * index;
            list_huodong.m_Scroll.SetSlider(Sliderdown, .2f, false);
        }
        btn_name_list[index].m_btn_name.SetState(1);
        btn_name_list[index].m_btn_Item.SetState(1);
	}

	/// <summary>
	/// Hashtable.Add throws on a key that is already present, so the hosted controllers are
	/// destroyed and removed first. pUI has already been obtained by the caller when this runs.
	/// </summary>
	internal void addActiveUI(ActivityType type, IGameUIController pUI)
	{
		removeOtherActiveUI();
		m_ListGameUI.Add(type, pUI);
	}

	/// <summary>
	/// The keys are copied first because removing from a Hashtable while enumerating its Keys
	/// collection invalidates the enumerator. Entries whose value is null are left in place.
	/// </summary>
	internal void removeOtherActiveUI()
	{
		ArrayList _Keys = new ArrayList(m_ListGameUI.Keys);
		if (_Keys.Count <= 0)
		{
			return;
		}
		foreach (ActivityType _key in _Keys)
		{
			IGameUIController _pUiController = (IGameUIController)m_ListGameUI[_key];
			if (_pUiController != null)
			{
				_pUiController.DestroyController();
                m_ListGameUI.Remove(_key);
			}

		}

	}

	/// <summary>
	/// Activity id of the last view opened. It is static and stays 0 until the first view opens,
	/// and that 0 is what triggers the initial selection in showActiveList.
	/// </summary>
	internal static uint m_NowActivityId = 0;




	/// <summary>
	/// Parallel per-row lists, rebuilt by showActiveList and read by upOnClick and downOnClick;
	/// they are null before the first build.
	/// </summary>
	internal List<ActivityType> m_type = null;
	internal List<uint> m_activityId = null;
	internal List<UIImage> m_red = null;
	internal List<UIImage> m_xin = null;
	internal List<int> m_nItemIndex = null;

	/// <summary>
	/// Index of the chosen row, -1 until the first selection, so the first onBtnOnClick never takes
	/// the reselect shortcut.
	/// </summary>
	int m_choose_index = -1;

	// 活动引导测试 引导ID53 54 ------------------------------------------//
	UIObject3D m_objGuide_1 = null;

}
