/*
 * Builds a star-menu screen that places up to eight entry icons on an ellipse and turns the
 * horizontal slider of a scroll list into a rotation of that ring. OnCreate loads the panel,
 * groups compose materials by target, totals the player's materials, places the ring and fills a
 * second list with tip rows whose conditions hold. Each frame OnUpdate snaps and repositions the
 * ring, detects a tap that barely moved the slider, and plays a short grow-then-shrink animation
 * that ends in OnClickListItem. Static bit flags, set from outside through ShowRedDot, ShowButDot
 * and ShowButStarDot, decide which red dots and tip rows appear when the screen is built.
 * OnClickListItem turns a name string into the screen to open, and in most cases closes this menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opened and closed through the generic IGameUI&lt;UIStarMenu&gt; Instance and Close calls used in
/// this class.
/// </summary>
class UIStarMenu : IGameUI<UIStarMenu>
{
	/// <summary>
	/// Values 0 to 9 double as slot indexes into m_nIds, as the suffix of the panel widget names,
	/// and as bit positions in the static flag fields. eNomal (-1) marks that no item is under a
	/// touch. Because eCount sits at 10, eTanSuoYaoQing is 11 and eKuaFuBoss is 12; the shown code
	/// uses those two only as extra red-dot bits.
	/// </summary>
	internal enum MenuType
	{
		eNomal = -1,
		eJingji = 0,  //竞技场
		eLueduo,	//能源夺取
		eSuiluan,	//随乱编年
		eRiChang,	//战役系统 战役
		eKaicai,	//星际开采 星际开采
		eYushou,	//猛兽来袭
		eQiMenDunJia,
		eServiceWar, //乱战系统
		eStarWars,  //星际战争 星际战争
		eAngelStar, //天使之星 星魂试炼
		eCount,
		eTanSuoYaoQing,
		eKuaFuBoss,
	};
	/// <summary>
	/// Indexed by (int)MenuType for slots 0 to 9; the value at a slot is the id passed to OpenLimit
	/// and to OnClickListItem for that entry.
	/// </summary>
	int[]	m_nIds = new int[10]{8,10,14,16,20,21,71,56,55,57};

	internal UIPanel m_uiPanelTop = null;
	private UIList m_scrollTips= null;//滚动条
	internal Hashtable m_EnergyCompleteData = new Hashtable();// 能源合成信息。键是能源ID<uint>,值是能源ID对应的材料id集合<List<uint>>
	/// <summary>
	/// Keyed by compose target; each value is a list of RoleItem.CommodityItem, one per material,
	/// whose m_uCount is summed from the inventory. judgeCanCompose reads only this table.
	/// </summary>
	private Hashtable m_myselfEnergy = new Hashtable();// 表当前状态下的能源，合成界面放
	// 星球轨道的椭圆半轴
	private float a = 450;
	/// <summary>
	/// Both semi-axes are used in checkStarRect around the point (640, 450) before the vertical
	/// flip.
	/// </summary>
	private float b = 250;
	private UIList m_ScrollStar = null;
	private List<MenuInfo> m_MenuInfo = new List<MenuInfo>();
	/// <summary>
	/// One step of the ring: 300 slider units rotate every item by PI/3, and the same value is the
	/// list's split size and the snap unit in checkListActive.
	/// </summary>
	private float m_moveOneDir = 300;
	private bool m_need_move = false;
	/// <summary>
	/// AddStars loops from 0 to this value inclusive, so eight slots are built, and showTypeBtn
	/// ignores types above it.
	/// </summary>
	private int m_showCount = 7 ;
	/// <summary>
	/// AddStars hides any slot whose index is at or above this value; its loop stops at
	/// m_showCount.
	/// </summary>
	private int m_hideShow = 8;//小界面不显示星魂试炼
	/// <summary>
	/// Slider value recorded when a press hits an icon; 0 means no press has been recorded, and it
	/// is reset to 0 on every release frame.
	/// </summary>
	private float m_touchDir = 0;
	internal MenuType m_touchType = MenuType.eNomal;
	/// <summary>
	/// Set while the input reports a press and cleared on release, so a release is only acted on
	/// after a press.
	/// </summary>
	private bool m_touchTrue = false;
	/// <summary>
	/// The item whose icon the click animation resizes; set in checkTouckBtn when a tap is
	/// accepted.
	/// </summary>
	private MenuInfo m_menuInfo = null;

	/// <summary>
	/// Countdown in seconds for the grow phase, started at 0.1 by a tap; while above zero, new taps
	/// are ignored.
	/// </summary>
	private float m_touckScale = 0 ;
	/// <summary>
	/// Countdown in seconds for the shrink phase, started at 0.1 when the grow phase ends.
	/// </summary>
	private float m_touckRevoert = 0 ;
	/// <summary>
	/// 显示系统的红点
	/// </summary>
	internal static int m_ReddotShowFlag = 0;
	/// <summary>
	/// Sets or clears bit (int)type, so eKaicai (4) toggles 0x10. The bottom bar is refreshed when
	/// Instance(false) returns one; an open star menu reads these bits only in AddStars, so its
	/// icons change on the next build.
	/// </summary>
	internal static void ShowRedDot(MenuType type,bool bShow)
	{
		if (bShow) {
			m_ReddotShowFlag |= 1<<(int)type; 
		}
		else{
			m_ReddotShowFlag &= ~(1<<(int)type); 
		}
		if (IGameUI<MainBottom>.Instance(false)!=null) {
			IGameUI<MainBottom>.Instance(false).OnRefreshState();
		}
	}
	/// <summary>
	/// 攻略按钮显示红点
	/// </summary>
	internal static int m_ButStardotShowFlag = 0;
	/// <summary>
	/// Same bit layout as m_ReddotShowFlag, but read only by showStarButton.
	/// </summary>
	internal static int m_ButdotShowFlag = 0;
	/// <summary>
	/// Only updates the flag; nothing is refreshed here, so the effect shows the next time
	/// showStarButton runs.
	/// </summary>
	internal static void ShowButDot(MenuType type, bool bShow) {
		if (bShow) {
			m_ButdotShowFlag |= (1<<((int)type)); 
		}else {
			m_ButdotShowFlag &= (~(1<<((int)type))); 
		}
	}

	/// <summary>
	/// Same as ShowButDot but on m_ButStardotShowFlag, which gates the second eKaicai tip row.
	/// </summary>
	internal static void ShowButStarDot(MenuType type, bool bShow) {
		if (bShow) {
			m_ButStardotShowFlag |= (1<<((int)type)); 
		}else {
			m_ButStardotShowFlag &= (~(1<<((int)type))); 
		}
	}
	
	/// <summary>
	/// Tests the single bit for the type; for eTanSuoYaoQing (11) that is 0x800.
	/// </summary>
	public static bool isRedDotShow(MenuType type)
	{
		return (m_ReddotShowFlag & (1<<(int)type)) > 0;
	}
	
	private static bool isButDotShow(MenuType type) {
		return (m_ButdotShowFlag & (1<<(int)type)) > 0;
	}

	private static bool isButStarDotShow(MenuType type) {
		return (m_ButStardotShowFlag & (1<<(int)type)) > 0;
	}

	//菜单数据
	internal class  MenuInfo
	{
		internal UIIcon m_icon = null;//图片
		internal UIRect m_iconRect = null ;
		internal float m_iconRectWidth = 0;
		internal float m_iconRectHight = 0 ;

		internal UIImage m_tipsBag = null;//图片
		internal UIRect m_tipsBagRect = null ;
		internal float m_tipsBagRectWidth = 0;
		internal float m_tipsBagRectHight = 0 ;
		internal float m_tipsBagXiangDuiHight = 0 ;

		internal UIText m_tips = null;//文本
		internal UIRect m_tipsRect = null ;
		internal float m_tipsRectWidth = 0;
		internal float m_tipsRectHight = 0 ;
		internal float m_tipsRectXiangDuiHight = 0 ;

		internal UIIcon m_title = null;//文本
		internal UIRect m_titleRect = null ;
		internal float m_titleRectWidth = 0;
		internal float m_titleRectHight = 0 ;
		internal float m_titleRectXiangDuiHight = 0 ;

		internal UIImage m_red = null;//小红点
		internal UIRect m_redRect = null ;
		internal float m_redRectWidth = 0;
		internal float m_redRectHight = 0 ;
		/// <summary>
		/// Remembered so checkStarRect shows the red dot again only for items that had one when the
		/// ring was built.
		/// </summary>
		internal bool m_redShow = false;
		internal float m_redRectXiangDuiHight = 0 ;

		internal UIText m_openLevel = null;//开放等级文本
		internal UIRect m_openLevelRect = null ;
		internal float m_openLevelRectWidth = 0;
		internal float m_openLevelRectHight = 0 ;
		/// <summary>
		/// Set for locked items so checkStarRect re-shows the level text and lock image only for
		/// them.
		/// </summary>
		internal bool m_openLevelShow = false;
		internal float m_openLevelRectXiangDuiHight = 0 ;

		internal UIImage m_suo = null;//锁
		internal UIRect m_suoRect = null ;
		internal float m_suoRectWidth = 0;
		internal float m_suoRectHight = 0 ;
		internal bool m_suoShow = false;
		internal float m_suoRectXiangDuiHight = 0 ;

		/// <summary>
		/// Base angle in radians before the scroll offset; the first visible slot gets -PI/2 and
		/// each later one PI/3 more.
		/// </summary>
		internal double m_dir = 0 ;

		internal MenuType m_type = MenuType.eNomal;//显示菜单的类型    
	};
	/// <summary>
	/// Order matters: getMySpDataFormSever reads m_EnergyCompleteData, showStarButton reads
	/// m_myselfEnergy through judgeCanCompose, and the guide callbacks call showTypeBtn, which
	/// needs m_ScrollStar and m_MenuInfo filled by AddStars.
	/// </summary>
	protected override void OnCreate ()
	{
		m_uiPanelTop = UIManager.CreatePanel("ui/uistarmenu.xml");
		m_uiPanelTop.m_bEventInRect = false ;
		
		UIButton button = m_uiPanelTop.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if(button != null)
		{
			button.m_pCallBack = OnButtonClose;
		}

		// m_scrollTips holds the tip rows built by showStarButton; m_ScrollStar provides only the
		// slider that drives the ring.
		this.m_scrollTips = (UIList)m_uiPanelTop.GetObject("starTipslist", UIObject.UIObjectType.List);
		//滚动条
		this.m_ScrollStar = (UIList)m_uiPanelTop.GetObject("scrollStar", UIObject.UIObjectType.List);
		//获取能源配置
		getDataFormConfiguration();
		//获取自己的能源
		getMySpDataFormSever();
		//加载滚动条
		AddStars();
		//加载按钮
		showStarButton();

		// Paired with SceneManager.ResetMusic in OnButtonClose.
		AudioManager.SetMusic("audio/yinyue_xinzhanrukou.wav.audio");

		// The else-if chain installs at most one click callback, chosen by the first guide step
		// that is current.
		if ( GuideManager.IsCurrentGuide("rcfuben031") )
		{
			GuideManager.m_ClickCallBack = OnClickGuideCallBack;
		}
		else if ( GuideManager.IsCurrentGuide("xingqiukaicai03") )
		{
			GuideManager.m_ClickCallBack = OnClickGuideCallBack2;
		}
		else if (GuideManager.IsCurrentGuide("xjzb03"))
		{
			GuideManager.m_ClickCallBack = OnClickGuideCallBack3;
		}
		else if ( GuideManager.IsCurrentGuide("xingqiutansuo02") )
		{
			GuideManager.m_ClickCallBack = OnClickGuideCallBack4;
		}
	}
	/// <summary>
	/// Each guide callback turns the ring so the guided item faces front over 0.5 s, then starts
	/// the next guide step; eRiChang (3) moves the slider to 900.
	/// </summary>
	void OnClickGuideCallBack(GuideManager.GuideStepData guide)
	{
		showTypeBtn(MenuType.eRiChang,0.5f);
		GuideManager.StartGuide("rcfuben04");
	}
	void OnClickGuideCallBack2(GuideManager.GuideStepData guide)
	{
		showTypeBtn(MenuType.eKaicai,0.5f);
		GuideManager.StartGuide("xingqiukaicai04");
	}

	void OnClickGuideCallBack3(GuideManager.GuideStepData guide)
	{
		showTypeBtn(MenuType.eServiceWar,0.5f);
		GuideManager.StartGuide("xjzb04");
	}
	
	void OnClickGuideCallBack4(GuideManager.GuideStepData guide)
	{
		showTypeBtn(MenuType.eKaicai,0.5f);
		GuideManager.StartGuide("xingqiutansuo03");
	}

	/// <summary>
	/// 加载星星
	/// </summary>
	void AddStars ()
	{
		// Passed as the format argument of the localized name strings; the first is used for open
		// entries, the second for locked ones.
		string tipsColorName = "#ced7e12";
		string lockColorName = "#c979797";

		int index = 0 ;
		// Runs for slots 0 to 7. The panel must contain every widget with each suffix (icon0,
		// tipsbg0 and so on), since each lookup result is dereferenced right away.
		for ( int i = 0 ; i <= m_showCount ; i++ )
		{
			MenuInfo datas = new MenuInfo();
			datas.m_icon = (UIIcon)m_uiPanelTop.GetObject("icon" + i.ToString(), UIObject.UIObjectType.Icon);
			// A separate copy is kept because checkStarRect rewrites m_icon.m_Rect on every call;
			// the widths and heights here are the sizes used at full scale.
			datas.m_iconRect = new UIRect();
			datas.m_iconRect.m_fLeft = datas.m_icon.m_Rect.m_fLeft;
			datas.m_iconRect.m_fBottom = datas.m_icon.m_Rect.m_fBottom;
			datas.m_iconRect.m_fTop = datas.m_icon.m_Rect.m_fTop;
			datas.m_iconRect.m_fRight = datas.m_icon.m_Rect.m_fRight;
			datas.m_iconRectWidth = datas.m_iconRect.m_fRight - datas.m_iconRect.m_fLeft;
			datas.m_iconRectHight = datas.m_iconRect.m_fBottom - datas.m_iconRect.m_fTop;
			// Vertical center of the icon. With the icon from top 100 to bottom 200 (center 150)
			// and a background from 210 to 240 (center 225), the background offset stored below is
			// 75.
			float icenterHeight = (datas.m_iconRect.m_fBottom + datas.m_iconRect.m_fTop)/2f;

			datas.m_tipsBag = (UIImage)m_uiPanelTop.GetObject("tipsbg"+i.ToString(), UIObject.UIObjectType.Image);
			datas.m_tipsBagRect = new UIRect();
			datas.m_tipsBagRect.m_fLeft = datas.m_tipsBag.m_Rect.m_fLeft;
			datas.m_tipsBagRect.m_fBottom = datas.m_tipsBag.m_Rect.m_fBottom;
			datas.m_tipsBagRect.m_fTop = datas.m_tipsBag.m_Rect.m_fTop;
			datas.m_tipsBagRect.m_fRight = datas.m_tipsBag.m_Rect.m_fRight;
			datas.m_tipsBagRectWidth = datas.m_tipsBagRect.m_fRight - datas.m_tipsBagRect.m_fLeft;
			datas.m_tipsBagRectHight = datas.m_tipsBagRect.m_fBottom - datas.m_tipsBagRect.m_fTop;
			datas.m_tipsBagXiangDuiHight = (datas.m_tipsBagRect.m_fBottom + datas.m_tipsBagRect.m_fTop)/2f - icenterHeight;

			datas.m_tips = (UIText)m_uiPanelTop.GetObject("name"+i.ToString(), UIObject.UIObjectType.Text);
			datas.m_tipsRect = new UIRect();
			datas.m_tipsRect.m_fLeft = datas.m_tips.m_Rect.m_fLeft;
			datas.m_tipsRect.m_fBottom = datas.m_tips.m_Rect.m_fBottom;
			datas.m_tipsRect.m_fTop = datas.m_tips.m_Rect.m_fTop;
			datas.m_tipsRect.m_fRight = datas.m_tips.m_Rect.m_fRight;
			datas.m_tipsRectWidth = datas.m_tipsRect.m_fRight - datas.m_tipsRect.m_fLeft;
			datas.m_tipsRectHight = datas.m_tipsRect.m_fBottom - datas.m_tipsRect.m_fTop;
			datas.m_tipsRectXiangDuiHight = (datas.m_tipsRect.m_fBottom + datas.m_tipsRect.m_fTop)/2f - icenterHeight;

			datas.m_title = (UIIcon)m_uiPanelTop.GetObject("titleimage"+i.ToString(), UIObject.UIObjectType.Icon);
			datas.m_titleRect = new UIRect();
			datas.m_titleRect.m_fLeft = datas.m_title.m_Rect.m_fLeft;
			datas.m_titleRect.m_fBottom = datas.m_title.m_Rect.m_fBottom;
			datas.m_titleRect.m_fTop = datas.m_title.m_Rect.m_fTop;
			datas.m_titleRect.m_fRight = datas.m_title.m_Rect.m_fRight;
			datas.m_titleRectWidth = datas.m_titleRect.m_fRight - datas.m_titleRect.m_fLeft;
			datas.m_titleRectHight = datas.m_titleRect.m_fBottom - datas.m_titleRect.m_fTop;
			datas.m_titleRectXiangDuiHight = (datas.m_titleRect.m_fBottom + datas.m_titleRect.m_fTop)/2f - icenterHeight;

			datas.m_red = (UIImage)m_uiPanelTop.GetObject("reddot"+i.ToString(), UIObject.UIObjectType.Image);
			datas.m_redRect = new UIRect();
			datas.m_redRect.m_fLeft = datas.m_red.m_Rect.m_fLeft;
			datas.m_redRect.m_fBottom = datas.m_red.m_Rect.m_fBottom;
			datas.m_redRect.m_fTop = datas.m_red.m_Rect.m_fTop;
			datas.m_redRect.m_fRight = datas.m_red.m_Rect.m_fRight;
			datas.m_redRectWidth = datas.m_redRect.m_fRight - datas.m_redRect.m_fLeft;
			datas.m_redRectHight = datas.m_redRect.m_fBottom - datas.m_redRect.m_fTop;
			datas.m_redRectXiangDuiHight = (datas.m_redRect.m_fBottom + datas.m_redRect.m_fTop)/2f - icenterHeight;

			datas.m_openLevel = (UIText)m_uiPanelTop.GetObject("openleveltips"+i.ToString(), UIObject.UIObjectType.Text);
			datas.m_openLevelRect = new UIRect();
			datas.m_openLevelRect.m_fLeft = datas.m_openLevel.m_Rect.m_fLeft;
			datas.m_openLevelRect.m_fBottom = datas.m_openLevel.m_Rect.m_fBottom;
			datas.m_openLevelRect.m_fTop = datas.m_openLevel.m_Rect.m_fTop;
			datas.m_openLevelRect.m_fRight = datas.m_openLevel.m_Rect.m_fRight;
			datas.m_openLevelRectWidth = datas.m_openLevelRect.m_fRight - datas.m_openLevelRect.m_fLeft;
			datas.m_openLevelRectHight = datas.m_openLevelRect.m_fBottom - datas.m_openLevelRect.m_fTop;
			datas.m_openLevelRectXiangDuiHight = (datas.m_openLevelRect.m_fBottom + datas.m_openLevelRect.m_fTop)/2f - icenterHeight;
			
			
			datas.m_suo = (UIImage)m_uiPanelTop.GetObject("suo"+i.ToString(), UIObject.UIObjectType.Image);
			datas.m_suoRect = new UIRect();
			datas.m_suoRect.m_fLeft = datas.m_suo.m_Rect.m_fLeft;
			datas.m_suoRect.m_fBottom = datas.m_suo.m_Rect.m_fBottom;
			datas.m_suoRect.m_fTop = datas.m_suo.m_Rect.m_fTop;
			datas.m_suoRect.m_fRight = datas.m_suo.m_Rect.m_fRight;
			datas.m_suoRectWidth = datas.m_suoRect.m_fRight - datas.m_suoRect.m_fLeft;
			datas.m_suoRectHight = datas.m_suoRect.m_fBottom - datas.m_suoRect.m_fTop;
			datas.m_suoRectXiangDuiHight = (datas.m_suoRect.m_fBottom + datas.m_suoRect.m_fTop)/2f - icenterHeight;

			// A slot is hidden and left out of m_MenuInfo when its index reaches m_hideShow, when
			// it is slot 6 and the ZhenFa module is off, or when it is slot 7 and the KFJF module
			// is off. Hidden slots are never repositioned and do not advance index.
			if (i >= m_hideShow || (i == 6 && ModuleManager.GetModuleState(EModule.ZhenFa) == false) || (i == 7 && ModuleManager.GetModuleState(EModule.KFJF) == false))
			{
				datas.m_icon.SetVisible(false);
				datas.m_tipsBag.SetVisible(false);
				datas.m_tips.SetVisible(false);
				datas.m_title.SetVisible(false);
				datas.m_red.SetVisible(false);
				datas.m_openLevel.SetVisible(false);
				datas.m_suo.SetVisible(false);
			}
			else{

				datas.m_openLevel.SetVisible(false);
				OpenLimit.LimitItem item = OpenLimit.GetOpenLimit((uint)m_nIds[i]);
				// A per-iteration copy, since the delegates below would otherwise all capture the
				// single for-loop variable and see its final value.
				int kk = i;
				
				datas.m_redShow = isRedDotShow((MenuType)kk);
				// Slot 4 also shows its dot when the eTanSuoYaoQing bit is set, and slot 5 when
				// the eKuaFuBoss bit is set.
				if (datas.m_redShow == false && kk == 4) {
					datas.m_redShow = isRedDotShow(MenuType.eTanSuoYaoQing);
				} else if (datas.m_redShow == false && kk == 5) {
					datas.m_redShow = isRedDotShow(MenuType.eKuaFuBoss);
				}
				datas.m_red.m_bVisible = datas.m_redShow;
				// The type equals the slot index, so it is the key into m_nIds and the name passed
				// to OnClickListItem.
				datas.m_type = (MenuType)i;
				// The angle uses index, the count of slots kept so far, rather than i, so a hidden
				// slot leaves no gap in the ring. With nothing hidden, slot 0 is at -PI/2 (front)
				// and slot 3 at PI/2 (back).
				datas.m_dir = -(Math.PI/2) + index *Math.PI/3;
				index ++;
				// Locked and open items bind the same click handler; they differ only in text
				// color, enabled state, lock image and level text.
				if ( item.m_nOpenLevel > RoleInfo.m_uLevel  )
				{
					datas.m_openLevelShow = true;
					// The localized key is UISTARMENU_ followed by the slot index, formatted with
					// the locked color.
					string tips = string.Format(StringManager.GetString("UISTARMENU_" + i.ToString()),lockColorName);
					datas.m_tips.SetText(tips);
					datas.m_icon.SetEnable(false);
					datas.m_title.SetEnable(false);
					datas.m_suo.SetVisible(true);
					string levelTips = string.Format(StringManager.GetString("NOTOPEN"),item.m_nOpenLevel);
					if ( datas.m_openLevel != null)
					{
						datas.m_openLevel.SetText(levelTips);
					}
					datas.m_icon.m_pCallBack = delegate(){OnClickListItem(((MenuType)kk).ToString(),(uint)m_nIds[kk]);};
					datas.m_title.m_pCallBack = delegate(){OnClickListItem(((MenuType)kk).ToString(),(uint)m_nIds[kk]);};
				}
				else{
					string tips = string.Format(StringManager.GetString("UISTARMENU_" + i.ToString()),tipsColorName);
					datas.m_tips.SetText(tips);
					datas.m_openLevelShow = false;
					datas.m_suo.SetVisible(false);
					datas.m_title.SetEnable(true);
					datas.m_icon.SetEnable(true);
					datas.m_openLevel.SetText("");
					datas.m_icon.m_pCallBack = delegate(){OnClickListItem(((MenuType)kk).ToString(),(uint)m_nIds[kk]);};
					datas.m_title.m_pCallBack = delegate(){OnClickListItem(((MenuType)kk).ToString(),(uint)m_nIds[kk]);};
				}
				m_MenuInfo.Add(datas);
			}
		}
		// The single line's length sets the scroll range: with eight visible items it is (8 + 3) *
		// 300 = 3300.
		UIList.Element line = this.m_ScrollStar.AddLine (0, false, true, -1);
		line.m_fSize = (index + 3) * m_moveOneDir;
		
		this.m_ScrollStar.m_fSplitSize = m_moveOneDir;
		this.m_ScrollStar.AdjustSize();

		// Places every item once so the ring is correct before the first update.
		checkStarRect();
	}
	/// <summary>
	/// 显示动态增加
	/// </summary>
	void showStarButton ()
	{
		// Rebuilds the tip list from scratch. Each block adds a row only when its condition holds
		// and OpenLimit.GetOpen passes for that menu's id; rows appear in block order, and each
		// row's button, plus its tipsImage where loaded, calls OnClickListItem with the block's
		// name and id.
		m_scrollTips.Clear ();
		UIList.Element line = null;
		UIButton btn = null;
		UIImage img =null;
		UIObject3D obj3d =null;
		
		//资源夺取
		if (judgeCanCompose() && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eLueduo])) {
			string name = "eLueduo";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eLueduo];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_nengyuanhc", "sw_button_nengyuanhc", "sw_button_nengyuanhc");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_nengyuanhc", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//随乱编年
		OneComData mydata = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.slxy_reset);
		// The row needs the common-data record to exist and its dnumber to be above zero.
		if (mydata != null && mydata.dnumber > 0 && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eSuiluan])) {
			string name = "eSuiluan";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eSuiluan];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_suiluancz", "sw_button_suiluancz", "sw_button_suiluancz");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_suiluancz", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//日常
		if (DailyManage.GetBattleMark() && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eRiChang])) {
			string name = "eRiChang";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eRiChang];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_richangtz", "sw_button_richangtz", "sw_button_richangtz");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_richangtz", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//星际开采的可抽奖
		bool isKaicaiDOT = isButDotShow (MenuType.eKaicai);
		if (isKaicaiDOT && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eKaicai])) {
			string name = "eKaicai";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eKaicai];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_xingjikc", "sw_button_xingjikc", "sw_button_xingjikc");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_xingjikc", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//星际开采特殊好友抽奖
		bool isKaicaiStarDOT = isButStarDotShow (MenuType.eKaicai);
		if (isKaicaiStarDOT && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eKaicai])) {
			string name = "eKaicai";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eKaicai];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_kaicaicg", "sw_button_kaicaicg", "sw_button_kaicaicg");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_kaicaicg", false);
			}
			img = (UIImage)line.m_Collection.GetObject ("tipsImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_jianglits", false);
				img.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//猛兽来袭可抽奖
		bool isAnimalAward = animationIsAward();
		if (isAnimalAward && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eYushou])) {
			string name = "eYushou";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eYushou];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_yishoujl", "sw_button_yishoujl", "sw_button_yishoujl");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_yishoujl", false);
			}
			img = (UIImage)line.m_Collection.GetObject ("tipsImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_jianglits", false);
				img.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		
		//猛兽来袭可以征讨
		bool isAnimalFanBei = animationIsCommingFanBei();
		bool isAnimalJianBan = animationIsCommingJianBan();
		if ((isAnimalFanBei || isAnimalJianBan) && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eYushou])) {
			string name = "eYushou";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eYushou];
			line = m_scrollTips.AddLine (0, false, true, -1);

			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_zhengtaojb", "sw_button_zhengtaojb", "sw_button_zhengtaojb");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}

			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_zhengtaojb", false);
			}
			
			img = (UIImage)line.m_Collection.GetObject ("tipsImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_xianshits", false);
				img.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}

			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//乱战先锋
		if (LuanZhanXianFeng() && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eServiceWar])) {
			// Not a MenuType name; OnClickListItem has its own case for it, while the eServiceWar
			// id is used for the open check.
			string name = "eOther_LuanZhanXianFeng";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eServiceWar];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_luanzhanxianfeng", "sw_button_luanzhanxianfeng", "sw_button_luanzhanxianfeng");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_luanzhanxianfeng", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
		//王者荣耀
		if (WangZheRongYao() && OpenLimit.GetOpen((uint)m_nIds[(int)MenuType.eServiceWar])) {
			string name = "eOther_WangZheRongYao";
			UInt32 id = (UInt32)m_nIds[(int)MenuType.eServiceWar];
			line = m_scrollTips.AddLine (0, false, true, -1);
			//btn资源
			btn = (UIButton)line.m_Collection.GetObject ("btn", UIObject.UIObjectType.Button);
			if (btn != null) {
				btn.Load ("sw_button_wangzherongyao", "sw_button_wangzherongyao", "sw_button_wangzherongyao");
				btn.m_pCallBack = delegate(){OnClickListItem(name,id);};
			}
			//图片
			img = (UIImage)line.m_Collection.GetObject ("nameImage", UIObject.UIObjectType.Image);
			if (img != null) {
				img.Load ("sw_wz_wangzherongyao", false);
			}
			//obj
			obj3d = (UIObject3D)line.m_Collection.GetObject ("tips", UIObject.UIObjectType.Object3D);
			if (obj3d != null) {
				obj3d.LoadUIEffect(82,0f);
			}
		}
	}
	
	/// <summary>
	/// 关闭界面
	/// </summary>
	void OnButtonClose()
	{
		// Runs the skip-back step before closing this screen, then restores the scene music that
		// OnCreate replaced.
		GameUIManager.skipBackExcludeMain ();
		IGameUI<UIStarMenu>.Close();
		SceneManager.ResetMusic();
	}
	/// <summary>
	/// 点击方法
	/// </summary>
	/// <param name="name"></param>
	void OnClickListItem(string name , uint id)
	{
		AudioManager.Play("audio/anchu_anjian.wav.audio",false);
		if (OpenLimit.TipsLevelOrVipInsufficient(id))
		{
			// Runs the pending skip first when GameUIManager.m_kipUiData is not empty.
			if (GameUIManager.m_kipUiData.Count > 0) {
				GameUIManager.skipExcludeMain();
			}
			bool close = true;
			Debug.Log (name);
			switch (name)
			{
			case "eRiChang":
				{
					// Resets the stored index before BattleDaily opens, then posts the enter-daily
					// message.
					BattleDaily.FBIDX_BEFOREINBATTLE = 0 ;
					IGameUI<BattleDaily>.Instance();
					PostInfo.Post(PostInfo.EPostType.ENTER_DAILY_DUP);
					break;
				}
			case "eJingji":
				IGameUI<UIArena>.Instance();
				break;
			case "eLueduo":
				IGameUI<UIEnergy>.Instance();
				break;
			case "eSuiluan":
				close = false;
				SuiLuanManager.EnterSuiLuan();
				break;
			case "eKaicai":
				IGameUI<UIStar>.Instance();
				break;
			case "eYushou":
				IGameUI<UIAnimalsInComing>.Instance();
				break;
			case "eStarWars":
				// When no time is left, the result screen opens only if m_bEncTime is set; the
				// break still leaves the switch, so the menu closes either way.
				if (StarWarsManager.m_LeftTime == (0))
				{
					if(StarWarsManager.m_bEncTime)
						IGameUI<UIStarWarsOver>.Instance();
					break;
				}
				IGameUI<UIStarWars>.Instance();
				break;
			case "eServiceWar":
				IGameUI<UIServiceWarMain>.Instance();
				break;
			case "eAngelStar":
				
				IGameUI<UIAngelStar>.Instance();
				
				break;
			case "eQiMenDunJia":
				IGameUI<UIQimenmain>.Instance();
				break;
			case "eOther_LuanZhanXianFeng":
				// A camp above 0 opens the battle screen directly; otherwise the camp selection
				// screen and the main screen are opened in that order.
				if (ServiceWarManager.m_nCamp > 0)
				{
					IGameUI<UIServiceWar1>.Instance();
				}
				else
				{
					IGameUI<UIServiceWarSelCamp>.Instance();
					IGameUI<UIServiceWarMain>.Instance();
				}
				break;
			case "eOther_WangZheRongYao":
				IGameUI<UIServiceWar2>.Instance();
				break;
			default:
				return;
			}
			if (close)
			{
				IGameUI<UIStarMenu>.Close();
			}
		}
	}
	
	
	
	protected override void OnDestroy ()
	{
		m_uiPanelTop.Destroy();		
	}
	/// <summary>
	/// 获取能源数据
	/// </summary>
	void getDataFormConfiguration()
	{
		// Scans every commodity config and groups the IDs of those whose trimmed m_ComPos is
		// fabaosp by compose target: configs 501 and 502 with target 900 give {900: [501, 502]}.
		// The table is not cleared here; OnCreate calls this once per instance.
		int count = ItemCommodity.m_Commodity.Count;
		for (int i=0; i<count; i++) {
			ItemCommodity.Config tempData = ItemCommodity.GetCommodityByIndex((uint)i);
			if (tempData.m_ComPos.Trim() == "fabaosp") {
				uint id = tempData.m_uComposeTarget;
				bool exsit = m_EnergyCompleteData.ContainsKey(id);
				if (exsit == false) {
					// 创建list
					List<uint> iemConfig = new List<uint>();
					iemConfig.Add(tempData.m_uID);
					m_EnergyCompleteData.Add(id, iemConfig);
				} else {
					List<uint> iemConfig = (List<uint>)m_EnergyCompleteData[id];
					if (iemConfig != null) {
						iemConfig.Add(tempData.m_uID);
					}
				}
			}
		}
	}
	/// <summary>
	/// Clears the table, seeds the four fixed targets with zero-count entries, then adds the counts
	/// of every non-null inventory item through pushSelfSP. If one of the four targets has no
	/// material list, the method returns at once, keeping the targets already seeded and skipping
	/// the inventory pass, so every count stays 0.
	/// </summary>
	void getMySpDataFormSever ()
	{
		m_myselfEnergy.Clear ();
		uint[] keys = new uint[]{11005,11006,11007,11008};
		for (int i = 0 ; i < 4 ; i ++)
		{
			List<RoleItem.CommodityItem> itemConfig = new List<RoleItem.CommodityItem>();
			// The Hashtable indexer yields null for a missing key, which is what the check below
			// catches.
			List<uint> iemConfig = (List<uint>)m_EnergyCompleteData[keys[i]];
			if (iemConfig == null) { 
				return ; 
			}
			for (int j=0; j<iemConfig.Count; j++) {
				RoleItem.CommodityItem configTemp = new RoleItem.CommodityItem ();
				configTemp.m_uCount = 0;
				configTemp.m_uCretime = 0;
				configTemp.m_Config = ItemCommodity.GetCommodity (iemConfig [j]);
				itemConfig.Add (configTemp);
			}
			
			m_myselfEnergy.Add (keys [i], itemConfig);
		}
		
		List <RoleItem.CommodityItem> items = RoleItem.m_ListCommodityItem ;//我自己的身上东西
		for ( int i = 0 ; i < items.Count ; i++ )
		{
			RoleItem.CommodityItem item = items [ i ] ;//pak中的第i个物品
			if (item == null) { continue ;}//pak中第i个物品是空
			
			pushSelfSP(item);
		}
	}
	/// <summary>
	/// Seeds the item's compose target from config the first time it is seen; an item whose target
	/// has no material list is dropped. The count is then added to the entry with the same ID, so
	/// stacks of 3 and 2 of one material total 5; IDs not in the list are ignored.
	/// </summary>
	void pushSelfSP(RoleItem.CommodityItem data)
	{
		uint composeTarget = data.m_Config.m_uComposeTarget;
		bool exsit = m_myselfEnergy.ContainsKey(composeTarget);
		if (exsit == false) {
			List<RoleItem.CommodityItem> itemConfig = new List<RoleItem.CommodityItem>();
			List<uint> iemConfig = (List<uint>)m_EnergyCompleteData[composeTarget];
			if (iemConfig == null) { 
				return ; 
			}
			for (int j=0; j<iemConfig.Count; j++) {
				RoleItem.CommodityItem configTemp = new RoleItem.CommodityItem();
				configTemp.m_uCount = 0;
				configTemp.m_uCretime = 0;
				configTemp.m_Config = ItemCommodity.GetCommodity (iemConfig[j]);
				itemConfig.Add(configTemp);
			}
			m_myselfEnergy.Add(composeTarget, itemConfig);
		}
		
		List<RoleItem.CommodityItem> commodity = (List<RoleItem.CommodityItem>)m_myselfEnergy[composeTarget];
		if (commodity != null) {
			for (int j=0; j<commodity.Count; j++) {
				if (commodity[j].m_Config.m_uID == data.m_Config.m_uID) {
					commodity[j].m_uCount = data.m_uCount+commodity[j].m_uCount;
					break;
				}
			}
		}
	}
	/// <summary>
	/// True when some target has a non-empty list in which every material count is at least 1:
	/// counts [1, 1] pass, [2, 1, 0] do not. Keys are checked in descending order and the loop
	/// stops at the first success; empty lists never count.
	/// </summary>
	bool judgeCanCompose()
	{
		bool isCan = false;
		ArrayList keys = new ArrayList(m_myselfEnergy.Keys);
		keys.Sort();
		keys.Reverse();
		if (keys.Count > 0) {
			foreach (uint item in keys) {
				List<RoleItem.CommodityItem> array = (List<RoleItem.CommodityItem>)m_myselfEnergy[item];
				if (array.Count > 0) {
					bool b = true;
					for (int i=0;i<array.Count;i++) {
						if (array[i].m_uCount < 1) {
							b = false;
							break;
						}
					}
					if (b) {
						isCan = true;
						break;
					}
				}
			}
		}
		return isCan;
	}
	
	/// <summary>
	/// Returns the static flag from UIAnimalsBattleManager as it stands.
	/// </summary>
	bool animationIsAward() {
		bool isReceive = false;
		isReceive = UIAnimalsBattleManager.m_isCanGetGXAwards;
		return isReceive;
	}
	
	/// <summary>
	/// 判断是不是18点到22点之间
	/// </summary>
	/// <returns></returns>
	bool animationIsCommingFanBei()
	{
		bool isReceive = false;
		DateTime nextData = RoleInfo.getServerDateTimeNow();
		string itiem = nextData.ToString("H:m:s");
		
		string [] iTiemsDiscrabe = itiem.Split(':');
		int h = Convert.ToInt32(iTiemsDiscrabe[0]);
		
		// 18 through 21 qualify; 22:00 does not.
		if (18<=h && h < 22) {
			isReceive = true;
		}
		return isReceive;
	}
	/// <summary>
	/// 判断是不是12点，以及0点
	/// </summary>
	/// <returns></returns>
	bool animationIsCommingJianBan()
	{
		bool isReceive = false;
		DateTime nextData = RoleInfo.getServerDateTimeNow();
		string itiem = nextData.ToString("H:m:s");
		
		string [] iTiemsDiscrabe = itiem.Split(':');
		int h = Convert.ToInt32(iTiemsDiscrabe[0]);
		
		// 12 and 13 qualify, as do 0 and 1.
		if ((12<=h && h < 14) || (0<=h && h < 2)) {
			isReceive = true;
		}
		return isReceive;
	}
	
	/// <summary>
	/// The ring is repositioned from the current slider first, then the touch is read, then the
	/// click animation advances.
	/// </summary>
	internal override void OnUpdate ()
	{
		checkListActive();
		checkTouckBtn();
		checkTouckClick();
	}
	/// <summary>
	/// 点击 执行缩放 动画 
	/// </summary>
	void checkTouckClick ()
	{
		if ( m_touckScale > 0 && m_menuInfo != null ) {
			m_touckScale -= GameRoot.m_fTimeSinceLastFrame;
			if ( m_touckScale <= 0 ) {
				m_touckScale = 0;
				m_touckRevoert = 0.1f ;
			}
			UIRect icon = new UIRect();
			icon.m_fLeft = m_menuInfo.m_icon.m_Rect.m_fLeft - 5*((0.1f - m_touckScale)/0.1f);
			icon.m_fRight = m_menuInfo.m_icon.m_Rect.m_fRight + 5*((0.1f - m_touckScale)/0.1f);
			icon.m_fTop = m_menuInfo.m_icon.m_Rect.m_fTop - 5*((0.1f - m_touckScale)/0.1f);
			icon.m_fBottom = m_menuInfo.m_icon.m_Rect.m_fBottom + 5*((0.1f - m_touckScale)/0.1f);
			
			m_menuInfo.m_icon.m_Rect.SetRect(icon);
			UIMeshBuilder.AddBuildMesh(m_uiPanelTop);

			if ( m_touckScale <= 0 ) {
				OnClickListItem(m_touchType.ToString(), (uint)m_nIds[((int)m_touchType)]);
			}
		}
		
		// Shrink phase: the same formula with the sign reversed, applied to m_menuInfo, which the
		// grow phase has already set.
		if ( m_touckRevoert > 0 ) {
			m_touckRevoert -= GameRoot.m_fTimeSinceLastFrame;
			if ( m_touckRevoert <= 0 ) {
				m_touckRevoert = 0;
			}
			UIRect icon = new UIRect();
			icon.m_fLeft = m_menuInfo.m_icon.m_Rect.m_fLeft + 5*((0.1f - m_touckRevoert)/0.1f);
			icon.m_fRight = m_menuInfo.m_icon.m_Rect.m_fRight - 5*((0.1f - m_touckRevoert)/0.1f);
			icon.m_fTop = m_menuInfo.m_icon.m_Rect.m_fTop + 5*((0.1f - m_touckRevoert)/0.1f);
			icon.m_fBottom = m_menuInfo.m_icon.m_Rect.m_fBottom - 5*((0.1f - m_touckRevoert)/0.1f);
			
			m_menuInfo.m_icon.m_Rect.SetRect(icon);
			UIMeshBuilder.AddBuildMesh(m_uiPanelTop);
		}

	}
	/// <summary>
	/// Does nothing while the grow phase runs or while another panel is active. A press with no
	/// recorded slider value hit-tests the visible icons in panel-local coordinates and records the
	/// type and slider value; a press that records slider 0 leaves m_touchDir at 0, so the hit test
	/// repeats on later held frames.
	/// </summary>
	void checkTouckBtn ()
	{
		if ( m_touckScale > 0 && m_menuInfo != null ) {
			return;
		}

		if ( UIManager.m_ActivePanel != null && UIManager.m_ActivePanel != m_uiPanelTop)
		{
			return;
		}
		if (InputManager.m_InputState[0].m_bClicked) {
			m_touchTrue = true;
			if (m_touchDir == 0) {
				for (int i=0; i<m_MenuInfo.Count; i++)
				{
					MenuInfo datas = m_MenuInfo[i];
					if (datas != null)
					{
						float x = InputManager.m_InputState[0].m_fX - m_uiPanelTop.m_fX;
						float y = InputManager.m_InputState[0].m_fY - m_uiPanelTop.m_fY;
						if (datas.m_icon.PointInObject(x, y) && datas.m_icon.m_bVisible)
						{
							m_touchType = datas.m_type;
							m_touchDir = m_ScrollStar.m_Scroll.m_fSlider;
							break;
						}
					}
				}
			}
		}
		else 
		{	
			float nowTemp = m_ScrollStar.m_Scroll.m_fSlider;
			// A release counts as a tap only after a press, with the slider less than 10 units
			// from its value at the press, and with m_touchType not eNomal.
			if(m_touchTrue && Math.Abs(nowTemp - m_touchDir)<10 && m_touchType != MenuType.eNomal)
			{
				bool effecttrue = false;
				// Guide gating: for the listed guide list IDs only the matching item may start the
				// animation; any other nonzero ID allows it only when GuideManager.ExistGuide() is
				// false; ID 0 allows any item.
				if (GuideManager.GetGuideListID() == 21)
				{//竞技场
					if (m_touchType == MenuType.eJingji) {
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 27 || GuideManager.GetGuideListID() == 28)
				{//能量收割
					if (m_touchType == MenuType.eLueduo)
					{
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 30)
				{
					if (m_touchType == MenuType.eSuiluan)
					{
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 32)
				{
					if (m_touchType == MenuType.eRiChang)
					{
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 39 || GuideManager.GetGuideListID() == 85)
				{//星际开采
					if (m_touchType == MenuType.eKaicai) {					
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 49)
				{
					if (m_touchType == MenuType.eYushou)
					{
						effecttrue = true;
					}
				}
				else if (GuideManager.GetGuideListID() == 81) {
					if (m_touchType == MenuType.eServiceWar)
					{
						effecttrue = true;
					}
				}
				else if(GuideManager.GetGuideListID() != 0)
				{
					if (!GuideManager.ExistGuide())
					{
						effecttrue = true;
					}
				}
				else
				{
					effecttrue = true;
				}
				if (effecttrue) {
					// Items from hidden slots are not in m_MenuInfo, so a type without an entry
					// starts no animation.
					for (int i=0; i<m_MenuInfo.Count; i++)
					{
						if (m_touchType == m_MenuInfo[i].m_type) {
							m_menuInfo = m_MenuInfo[i];
							m_touckScale = 0.1f;
							break;
						}
					}
				}
			}
			// Cleared on every release frame, whether or not a tap was accepted.
			m_touchTrue = false ;
			m_touchDir = 0 ;
		}
	}
	/// <summary>
	/// 移动到指定点
	/// </summary>
	void checkListActive()
	{
		if (m_ScrollStar.m_Scroll.m_bRolling == false)
		{
			if (m_need_move)
			{
				m_need_move = false ;
				int xx = (int)m_ScrollStar.m_Scroll.m_fSlider ;
				if (xx % m_moveOneDir > 0) {
					int cc = xx % m_moveOneDir > m_moveOneDir/2 ? (int)(xx/m_moveOneDir) + 1 : (int)(xx / m_moveOneDir);
					float result = cc * m_moveOneDir ;
					m_ScrollStar.m_Scroll.SetSlider(result, 0.5f);
				}
				checkStarRect();
			}
		}
		else {
			m_need_move = true;
			checkStarRect();
		}
	}
	/// <summary>
	/// 循环显示
	/// </summary>
	void checkStarRect ()
	{
		double pianyi = m_ScrollStar.m_Scroll.m_fSlider;
		for (int i=0; i<m_MenuInfo.Count; i++) {
			MenuInfo datas= m_MenuInfo[i];
			if (datas != null) {
				double dir = datas.m_dir - (pianyi / m_moveOneDir) * Math.PI / 3  ;
				double alpha = 0;
				if (dir < ((Math.PI/2) - Math.PI/90) && dir > (-(Math.PI*1.5) + Math.PI/90)) {
					datas.m_icon.SetVisible(true);
					datas.m_tipsBag.SetVisible(true);
					datas.m_tips.SetVisible(true);
					datas.m_title.SetVisible(true);
					if (datas.m_redShow)
					{
						datas.m_red.SetVisible(true);
					}
					if (datas.m_openLevelShow)
					{
						datas.m_openLevel.SetVisible(true);
						datas.m_suo.SetVisible(true);
					}
					// Raw alpha falls linearly with angular distance from the front: -PI/2 gives
					// 1, 0 and -PI give 0.5, and PI/2 or -1.5PI give 0.
					if (dir <(Math.PI/2) && dir >= 0) {
						alpha = ((Math.PI/2) - dir)/Math.PI;
					}else if (dir < 0 && dir >= -(Math.PI/2)) {
						alpha = ((Math.PI/2) + Math.Abs (dir))/Math.PI;
					}else if (dir < -(Math.PI/2) && dir >= -Math.PI) {
						alpha = (Math.PI - Math.Abs (dir) + (Math.PI/2))/Math.PI;
					}else if (dir < -Math.PI && dir >= -(Math.PI*1.5)) {
						alpha = ((Math.PI*1.5) - Math.Abs (dir))/Math.PI;
					}
					
				} else {
					// Hidden items are still moved and scaled below, so their rectangles stay
					// current for when they return.
					datas.m_icon.SetVisible(false);
					datas.m_tipsBag.SetVisible(false);
					datas.m_tips.SetVisible(false);
					datas.m_title.SetVisible(false);
					datas.m_red.SetVisible(false);
					datas.m_openLevel.SetVisible(false);
					datas.m_suo.SetVisible(false);
					
				}
				
				
				////////判断百分比
				float imgWidth = 640f;
				float point = 450f;
				float x = imgWidth + (float)Math.Cos(dir)*a;
				float y = point + (float)Math.Sin(dir)*b; 
				y = 800f - y;
				// Maps the raw 0..1 to 0.4..1, so the back of the ring is drawn at 40% size and
				// opacity; the clamp keeps the result within 0..1.
				alpha = 0.4f + alpha *0.6f ;
				if (alpha > 1) {
					alpha = 1;
				} else if(alpha <0) {
					alpha = 0;
				}
				datas.m_icon.m_Rect.m_fLeft = x - datas.m_iconRectWidth*((float)alpha)/2;
				datas.m_icon.m_Rect.m_fRight = x + datas.m_iconRectWidth*((float)alpha)/2;
				datas.m_icon.m_Rect.m_fTop = y - datas.m_iconRectHight*((float)alpha)/2;
				datas.m_icon.m_Rect.m_fBottom = y + datas.m_iconRectHight*((float)alpha)/2;
				datas.m_icon.InitPosition();
				
				datas.m_tipsBag.m_Rect.m_fLeft = x - datas.m_tipsBagRectWidth*((float)alpha)/2;
				datas.m_tipsBag.m_Rect.m_fRight = x + datas.m_tipsBagRectWidth*((float)alpha)/2;
				datas.m_tipsBag.m_Rect.m_fTop = y + datas.m_tipsBagXiangDuiHight * ((float)alpha) - datas.m_tipsBagRectHight*((float)alpha)/2;
				datas.m_tipsBag.m_Rect.m_fBottom = y + datas.m_tipsBagXiangDuiHight * ((float)alpha) + datas.m_tipsBagRectHight*((float)alpha)/2;
				datas.m_tipsBag.InitPosition();
				
				
				// The name text keeps its full design width and a zero-height rectangle at its
				// offset; only the font scale follows alpha.
				datas.m_tips.SetFontScale ((float)alpha);
				datas.m_tips.m_Rect.m_fLeft = x - datas.m_tipsRectWidth;
				datas.m_tips.m_Rect.m_fRight = x + datas.m_tipsRectWidth;
				datas.m_tips.m_Rect.m_fTop = y + datas.m_tipsRectXiangDuiHight * ((float)alpha);
				datas.m_tips.m_Rect.m_fBottom = y + datas.m_tipsRectXiangDuiHight * ((float)alpha);
				datas.m_tips.InitPosition();
				
				datas.m_title.m_Rect.m_fLeft = x - datas.m_titleRectWidth*((float)alpha)/2;
				datas.m_title.m_Rect.m_fRight = x + datas.m_titleRectWidth*((float)alpha)/2;
				datas.m_title.m_Rect.m_fTop = y + datas.m_titleRectXiangDuiHight * ((float)alpha) - datas.m_titleRectHight*((float)alpha)/2;
				datas.m_title.m_Rect.m_fBottom = y + datas.m_titleRectXiangDuiHight * ((float)alpha) + datas.m_titleRectHight*((float)alpha)/2;
				datas.m_title.InitPosition();
				
				// The red dot is anchored to the top-right corner of the scaled background and
				// raised by 15, scaling only its width and height.
				datas.m_red.m_Rect.m_fLeft = datas.m_tipsBag.m_Rect.m_fRight - datas.m_redRectWidth*((float)alpha);
				datas.m_red.m_Rect.m_fRight = datas.m_tipsBag.m_Rect.m_fRight;
				datas.m_red.m_Rect.m_fTop = datas.m_tipsBag.m_Rect.m_fTop - 15 ;
				datas.m_red.m_Rect.m_fBottom = datas.m_tipsBag.m_Rect.m_fTop + datas.m_redRectHight*((float)alpha) - 15 ;
				datas.m_red.InitPosition();
				
				datas.m_openLevel.SetFontScale ((float)alpha);
				datas.m_openLevel.m_Rect.m_fLeft = x - datas.m_openLevelRectWidth*((float)alpha)/2;
				datas.m_openLevel.m_Rect.m_fRight = x + datas.m_openLevelRectWidth*((float)alpha)/2;
				datas.m_openLevel.m_Rect.m_fTop = y + datas.m_openLevelRectXiangDuiHight * ((float)alpha) - datas.m_openLevelRectHight*((float)alpha)/2;
				datas.m_openLevel.m_Rect.m_fBottom = y + datas.m_openLevelRectXiangDuiHight * ((float)alpha) + datas.m_openLevelRectHight*((float)alpha)/2;
				datas.m_openLevel.InitPosition();
				
				datas.m_suo.m_Rect.m_fLeft = x - datas.m_suoRectWidth*((float)alpha)/2;
				datas.m_suo.m_Rect.m_fRight = x + datas.m_suoRectWidth*((float)alpha)/2;
				datas.m_suo.m_Rect.m_fTop = y + datas.m_suoRectXiangDuiHight * ((float)alpha) - datas.m_suoRectHight*((float)alpha)/2;
				datas.m_suo.m_Rect.m_fBottom = y + datas.m_suoRectXiangDuiHight * ((float)alpha) + datas.m_suoRectHight*((float)alpha)/2;
				datas.m_suo.InitPosition();

				datas.m_icon.SetAlpha((float)alpha);
				datas.m_tipsBag.SetAlpha((float)alpha);
				datas.m_tips.SetAlpha((float)alpha);
				datas.m_title.SetAlpha((float)alpha);
				datas.m_red.SetAlpha((float)alpha);
				datas.m_openLevel.SetAlpha((float)alpha);
				datas.m_suo.SetAlpha((float)alpha);
				
			}
		}
		
		// One mesh rebuild per call, after all items are updated.
		UIMeshBuilder.AddBuildMesh(m_uiPanelTop);
		
	}
	/// <summary>
	/// Moves the slider to type * 300 over the given time; eKaicai (4) gives 1200, which brings
	/// slot 4 to -PI/2 when no lower slot is hidden. Types above m_showCount are ignored.
	/// </summary>
	internal void showTypeBtn (MenuType type, float time = 0)
	{
		if ((int)type > m_showCount){
			return ;
		}
		float result = (int)type * m_moveOneDir ;
		m_ScrollStar.m_Scroll.SetSlider(result, time);
		checkStarRect();
	}
		/// <summary>
	/// 获取乱战先锋活动是否开启
	/// </summary>
	/// <returns><c>true</c> if this instance is luan zhan xian feng; otherwise, <c>false</c>.</returns>
	bool LuanZhanXianFeng()
	{
		bool bRet = ServiceWarManager.CheckCanBattleWar(1); //乱战先锋开始活动 
		return bRet;

	}
	/// <summary>
	/// 获取王者荣耀活动是否开启
	/// </summary>
	/// <returns><c>true</c> if this instance is wang zhe rong yao; otherwise, <c>false</c>.</returns>
	bool WangZheRongYao()
	{
		bool bRet = ServiceWarManager.CheckCanBattleWar(2); //王者荣耀活动是否开启
		return bRet;
	}
}
