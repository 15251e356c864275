/*
 * Shows one equipment item's star-raising (upgrade) screen and sends the raise-star request for
 * it. OnCreate builds the panel, binds its buttons and registers the event and packet handlers.
 * showEuipInfo rebuilds the detail list from the item's first exdata entry and the next level's
 * star config, with ShowCastInfo marking the chosen cost type. OnClickShengXing checks the
 * player's funds for that cost and sends CS_EquipUpStar. OnShengXingEquipUpStarResult then queues
 * result lines, which the per-frame timers in OnUpdate display before re-enabling the buttons and
 * refreshing. m_Item, m_castType, m_nIndex and m_item_posType are shared by the sorted-list
 * arrows, the formation row and the upgrade view.
 */
using System.Collections.Generic;
using System;

class ItemEquipShengXing : IGameUI<ItemEquipShengXing>
{
	internal UIPanel m_uiPanel = null;
	/// <summary>
	/// Item currently shown; null while the empty "add item" state from showEmptyItemInfo is
	/// active. The left/right arrows that read it without a check are hidden in that state.
	/// </summary>
	internal RoleItem.EquipItem m_Item = null;
	UIButton m_qianHua = null;
	UIButton m_jiangLian = null;
	UIButton m_shengXing = null;
	UIObject3D m_taiZi = null;
	bool m_bTableSound = false;
	/// <summary>
	/// Set by showEuipInfo, so the icon bobbing in iconMoveScale only starts once an item has been
	/// shown.
	/// </summary>
	UIIcon m_moveIcon = null; //需要操作的图片
	/// <summary>
	/// Rest rectangle of the item icon, copied in OnCreate; every bob offset is applied to this
	/// copy rather than to the moving rect itself.
	/// </summary>
	UIRect m_rectIcon = null;
	/// <summary>
	/// Bob amplitude in UI units: the icon travels this far during each half cycle.
	/// </summary>
	float m_moveDIr = 15f;//向上偏移量
	/// <summary>
	/// Time elapsed in the current half cycle, from 0 to m_TotalTime.
	/// </summary>
	float m_addTime = 0.0f; //每帧运行时间//一帧运行时间
	/// <summary>
	/// Duration of one half cycle (up or down); a full up-and-down cycle takes twice this, 5
	/// seconds.
	/// </summary>
	float m_TotalTime = 2.5f;//每次总的移动时间
	bool m_isUp = true;//图标是不是上移
	UIIcon m_addIcon = null;
	UIObject3D m_yinDao_1 = null;
	UIObject3D m_yinDao_2 = null;
	UIButton m_zouQie = null;
	UIButton m_youQie = null;
	UIImage m_nameBackImage1 = null;
	UIImage m_nameBackImage2 = null;
	UIText m_equipShuXing = null;
	UIImage m_shuXingBackImage = null;
	UIObject3D m_item_back_Obj = null;
	/// <summary>
	/// Camera z offset applied when the panel opens with the camera move and then eased back.
	/// </summary>
	float m_moveDir = 0.8f;
	/// <summary>
	/// Short delay before the pull-back animation starts; MoveCameraTime counts it down.
	/// </summary>
	float m_moveCamera_time = 0.0f;
	float m_moveTotalCamera_time = 0.01f;
	/// <summary>
	/// Remaining time of the 0.4-second pull-back; StartMoveCameraTime eases the camera and
	/// background while it is positive.
	/// </summary>
	float m_startMoveCameraTime = 0.0f;
	float m_startMoveTotalCameraTime = 0.4f;
	/// <summary>
	/// Vertical offset of the background effect, lowered on open and eased back up with the camera.
	/// </summary>
	float m_objMove = 15f;
	/// <summary>
	/// Camera base position for the pull-back. setData and showEmptyItemInfo store the
	/// pushed-forward position here.
	/// </summary>
	UnityEngine.Vector3 m_vec;
	/// <summary>
	/// Background effect's stored world position; the open animation offsets from it.
	/// </summary>
	UnityEngine.Vector2 m_objVec;
	
	UIIcon m_equipIcon = null;
	/// <summary>
	/// False while an upgrade result is playing. It stops showEuipInfo from re-binding the icon
	/// click before setBtnState(true).
	/// </summary>
	bool m_canTouch = true;
	/// <summary>
	/// All owned equipment, items in a formation first, rebuilt by SortEquip; the left/right arrows
	/// step through it.
	/// </summary>
	List<RoleItem.EquipItem> m_equiplist = new List<RoleItem.EquipItem>();
	UIList m_chuanDaiList = null;
	/// <summary>
	/// Zero-based formation index shown in the formation row (data.m_nIndex - 1), or -1 when the
	/// item is in no formation.
	/// </summary>
	public int m_nIndex = -1;
	/// <summary>
	/// Slot type of the current item in its formation, set by ShowPartnerEquip when it finds the
	/// item. The up/down, icon-click and partner-change handlers use it to pick the same slot.
	/// </summary>
	FormationManager.FormationPosType m_item_posType = FormationManager.FormationPosType.NULL;
	/// <summary>
	/// Slot chosen through ListOnIconEmptyClick, so OnPartnerChange can show whatever gets equipped
	/// there; ShowPartnerEquip resets it to NULL.
	/// </summary>
	FormationManager.FormationPosData m_posdata = new FormationManager.FormationPosData();
	UIList m_shuXingList = null;
	
	/// <summary>
	/// The widgets from here to m_allShuXin are looked up from the upgrade list line in
	/// showEuipInfo. They are only valid after that branch has run for an item of quality 5 or
	/// more.
	/// </summary>
	UIButton m_btnshengXing = null;
	UIProgress m_prgshengXing = null;
	UIText m_txtshengXingPre = null;
	
	UIText m_success_tips = null;
	UIText m_xingyunzhi = null;
	/// <summary>
	/// Arrays of three are indexed by cost type: 0 uses money, 1 uses diamonds, 2 uses the item's
	/// matching commodity (see showEuipInfo).
	/// </summary>
	UIText[] m_shuxing_tips = new UIText[3];
	UIImage[] m_shuxingimage1 = new UIImage[3];
	UIText[] m_xingyunzhitext1 = new UIText[3];
	UIImage[] m_shuxingimage2 = new UIImage[3];
	UIText[] m_xingyunzhitext2 = new UIText[3];
	UIButton[] m_btnselect = new UIButton[3];
	UIImage[] m_btnselect_image = new UIImage[3];
	UIIcon[] m_cast_icon = new UIIcon[3];
	UIText[] shengxingtypetips = new UIText[3];
	UIImage m_yuSheImage = null;
	UIText m_yuSheText = null;
	UIText m_allShuXin = null;
	
	/// <summary>
	/// Selected cost type. Max means none chosen yet; SetEquip and showEmptyItemInfo reset it to
	/// Max, and ShowCastInfo sets All at max level.
	/// </summary>
	ITEMEQUIPSHENGXING_TYPE m_castType = ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max;
	
	/// <summary>
	/// Short delay after a result packet before its message lines are shown.
	/// </summary>
	float m_leftPlayTime = 0.0f;
	/// <summary>
	/// How long the buttons stay disabled while the result messages are on screen.
	/// </summary>
	float m_leftTipsTime = 0.0f;
	/// <summary>
	/// Result lines built by OnShengXingEquipUpStarResult and consumed by playAnimationLeftTime.
	/// </summary>
	List<string> m_strAttr = new List<string>();
	
	/// <summary>
	/// Star level recorded just before a request is sent; the result handler compares against it to
	/// tell a level-up from an experience gain.
	/// </summary>
	uint m_item_shengXingLevel = 0;
	
	/// <summary>
	/// Per-slot star images for the four equipment slots in the formation row, in a five-star and a
	/// three-star layout.
	/// </summary>
	UIImage[][] m_starWuImage = new UIImage[4][];
	UIImage[][] m_starSanImage = new UIImage[4][];
	
	/// <summary>
	/// Star images for the current item; the three-star array has five entries but only the first
	/// three are filled.
	/// </summary>
	UIImage[] m_starWuImage1 = new UIImage[5];
	UIImage[] m_starSanImage1 = new UIImage[5];
	
	UIImage m_GaiZaoRed = null;
	
	/// <summary>
	/// Builds the panel once and wires its buttons, lists, effects, event handlers and the money
	/// bar.
	/// </summary>
	protected override void OnCreate()
    {
		GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2);
		
		// The inner star arrays must exist before ShowPartnerEquip fills them per slot.
		for (int i = 0; i < 4; i++)
		{
			m_starWuImage[i] = new UIImage[5];
			m_starSanImage[i] = new UIImage[5];
		}
		
		m_uiPanel = UIManager.CreatePanel("ui/uiequipshengxing.xml");
        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }
		
		//强化模块
        m_qianHua = (UIButton)m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi,
            UIObject.UIObjectType.Button);
		
		//突破模块
        m_jiangLian = (UIButton)m_uiPanel.SetCallBack("btnpartnerchips", OnButtonJingLianUi,
            UIObject.UIObjectType.Button);
		
		//升星
        m_shengXing = (UIButton)m_uiPanel.SetCallBack("btnpartnershengxing", OnButtonShengXingUi,
            UIObject.UIObjectType.Button);
		
		m_chuanDaiList = (UIList)m_uiPanel.GetObject("chuanDai", UIObject.UIObjectType.List);
		m_chuanDaiList.m_bRollEnable = false;
		
		m_shuXingList = (UIList)m_uiPanel.GetObject("equipShuXing", UIObject.UIObjectType.List);
		
		// When this feature is not open, the button gets the same texture for all three states.
		if (OpenLimit.GetOpen(18))
		{
			m_jiangLian.Load("intensify_youcebutton0", "intensify_youcebutton1", "nc_youcebutton2");
		}
		else
		{
			m_jiangLian.Load("nc_youcebutton2", "nc_youcebutton2", "nc_youcebutton2");
		}
		
		m_taiZi = (UIObject3D)m_uiPanel.GetObject("commonbgbg", UIObject.UIObjectType.Object3D);
		if (m_taiZi != null)
			m_taiZi.LoadUIEffect(20, 0.0f);
		
		
		// Party, equipment and money events, plus the handler for the upgrade result packet.
		RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
		RegEvent(EventManager.EventType.RefreshEquip, OnRefreshEquip);
		RegEvent(EventManager.EventType.MoneyChange, OnRefreshMoney);
		Register(6187, OnShengXingEquipUpStarResult);
		
		m_item_back_Obj = (UIObject3D)m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D);
		m_item_back_Obj.LoadUIEffect(94, 0.0f);
		
		// Records the background effect's starting position; the camera open animation offsets
		// from it.
		m_item_back_Obj.GetWorldPosition(out m_objVec.x, out m_objVec.y);
		
		m_addIcon = (UIIcon)m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon);
		m_addIcon.SetVisible(false);
		
		UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
		if (icon != null)
		{
			icon.SetVisible(false);
			m_equipIcon = icon;
			//给移动图标赋值
			m_rectIcon = new UIRect();
			m_rectIcon.m_fLeft = icon.m_Rect.m_fLeft;
			m_rectIcon.m_fRight = icon.m_Rect.m_fRight;
			m_rectIcon.m_fTop = icon.m_Rect.m_fTop;
			m_rectIcon.m_fBottom = icon.m_Rect.m_fBottom;
		}
		
		m_zouQie = (UIButton)m_uiPanel.GetObject("btn_zuojiantou", UIObject.UIObjectType.Button);
		m_youQie = (UIButton)m_uiPanel.GetObject("btn_youjiantou", UIObject.UIObjectType.Button);
		
		m_nameBackImage1 = (UIImage)m_uiPanel.GetObject("intensify_itemnamebg0", UIObject.UIObjectType.Image);
		m_nameBackImage2 = (UIImage)m_uiPanel.GetObject("intensify_itemnamebg1", UIObject.UIObjectType.Image);
		m_equipShuXing = (UIText)m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Text);
		m_shuXingBackImage = (UIImage)m_uiPanel.GetObject("intensify_typebg", UIObject.UIObjectType.Image);
		
		m_zouQie.m_pCallBack = zouButtonOnclick;
		m_youQie.m_pCallBack = youButtonOnclick;
		
		m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);
		
		// Fills m_equiplist up front so the arrows work before any item click re-sorts it.
		SortEquip();
		
		string objName = "";
		// Five five-star images and three three-star images for the detail view, named with a
		// trailing index.
		for(int i=0;i<5;++i)
		{
			objName = "starbgwu"+i;
			m_starWuImage1[i] = (UIImage)m_uiPanel.GetObject(objName, UIObject.UIObjectType.Image);
			
			if(i<3)
			{
				objName = "starbgsan"+i;
				m_starSanImage1[i] = (UIImage)m_uiPanel.GetObject(objName, UIObject.UIObjectType.Image);
			}
		}
		
		
		m_GaiZaoRed = (UIImage)m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image);
		m_GaiZaoRed.SetVisible(false);
		
		// Money bar with level, power, money and diamonds, attached to this panel.
		List<UIMoneyInfoList.MoneyType> Types = new List<UIMoneyInfoList.MoneyType>();
		Types.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
		Types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		Types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		Types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(Types, 250.0f, -5.0f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}
	
	internal void moveOver()
	{
		UnityEngine.Debug.Log("zhe qiangHuang ui move over exp");
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	/// <summary>
	/// Drives five timers each frame. MoveCameraTime can start the pull-back in the same frame
	/// StartMoveCameraTime first animates it. playAnimationLeftTime sets m_leftTipsTime after
	/// leftTipsTime has already run, so that countdown begins next frame.
	/// </summary>
	internal override void OnUpdate()
	{
		MoveCameraTime();
        StartMoveCameraTime();
		iconMoveScale();
		leftTipsTime();
		playAnimationLeftTime();
	}
	
	/// <summary>
	/// Counts down the short open delay; when it expires it starts the 0.4-second pull-back.
	/// </summary>
	void MoveCameraTime()
	{
		if(m_moveCamera_time > 0.0f)
		{
			m_moveCamera_time -= GameRoot.m_fTimeSinceLastFrame;
			
			if (m_moveCamera_time <= 0)
            {
                m_moveCamera_time = 0.0f;
				m_startMoveCameraTime = m_startMoveTotalCameraTime;
			}
		}
	}
	
	void StartMoveCameraTime()
	{
		if(m_startMoveCameraTime > 0.0f)
		{
			m_startMoveCameraTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_startMoveCameraTime <= 0)
            {
                m_startMoveCameraTime = 0.0f;
			}
			
			// Progress runs 0 to 1 and is scaled by the 0.8 offset. With 0.2 s left: (0.4-0.2)/0.4
			// = 0.5, so the camera sits 0.4 behind m_vec. At the end it is 0.8 back, which undoes
			// the push made on open.
			float camera_z = ((m_startMoveTotalCameraTime - m_startMoveCameraTime) / m_startMoveTotalCameraTime) * m_moveDir;
			
			UnityEngine.Vector3 temp = new UnityEngine.Vector3(m_vec.x, m_vec.y, m_vec.z - camera_z);
			UnityEngine.Camera.mainCamera.transform.position = temp;
			
			// The background rises by up to m_objMove (15) from its stored position, in step with
			// the camera.
			float obj_z = ((m_startMoveTotalCameraTime - m_startMoveCameraTime) / m_startMoveTotalCameraTime) * m_objMove;
			m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y + obj_z);
		}
	}
	
	/// <summary>
	/// When the result-message time runs out, re-enables the controls and rebuilds the view from
	/// the item's current data.
	/// </summary>
	void leftTipsTime()
	{
		if (m_leftTipsTime > 0.0f)
		{
			m_leftTipsTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_leftTipsTime <= 0)
            {
                m_leftTipsTime = 0.0f;
				
				setBtnState(true);
				
				OnRefreshEquip();
			}
		}
	}
	
	/// <summary>
	/// After the 0.1-second delay, shows the queued lines and keeps the controls locked for 1.5 s
	/// plus 0.2 s per line. For example, 4 lines give 2.3 s.
	/// </summary>
	void playAnimationLeftTime()
	{
		//播放左侧升星slider 动画
		if (m_leftPlayTime > 0.0f)
		{
			m_leftPlayTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_leftPlayTime <= 0)
            {
                m_leftPlayTime = 0.0f;
				IGameUI<UIMessageList>.Instance().ShowList(m_strAttr, null, null);
				m_leftTipsTime = 1.5f + m_strAttr.Count * 0.2f;
				m_strAttr.Clear();
			}
		}
	}
	
	/// <summary>
	/// Eases the icon up and down with a half cosine: height = 15*(1-cos(pi*t/2.5))/2. At t = 1.25
	/// this gives 7.5, and at t = 2.5 the full 15.
	/// </summary>
	void iconMoveScale()
	{
		if (m_moveIcon == null)
			return;
		m_addTime += GameRoot.m_fTimeSinceLastFrame;
		if (m_addTime >= m_TotalTime)
		{
			m_addTime = m_TotalTime;
		}
		
		float height = m_moveDIr * ((float)Math.Cos((Math.PI * m_addTime / m_TotalTime)) - 1.0f) * -0.5f;
		
		UIRect rect = new UIRect();
		// The up phase moves the offset from 0 to -15 and the down phase from -15 back to 0, so
		// the two halves join without a jump.
		if (m_isUp)
		{
			rect.m_fLeft = m_rectIcon.m_fLeft;
			rect.m_fRight = m_rectIcon.m_fRight;

			rect.m_fTop = m_rectIcon.m_fTop - height;
			rect.m_fBottom = m_rectIcon.m_fBottom - height;
		}
		else
		{
			rect.m_fLeft = m_rectIcon.m_fLeft;
			rect.m_fRight = m_rectIcon.m_fRight;

			rect.m_fTop = m_rectIcon.m_fTop + height - m_moveDIr;
			rect.m_fBottom = m_rectIcon.m_fBottom + height - m_moveDIr;
		}

		
		// At the end of a half cycle the direction flips and time restarts from zero.
		if (m_addTime >= m_TotalTime)
		{
			if (m_isUp == true)
			{	
				m_isUp = false;
			}
			else
			{
				m_isUp =true;
			}
			
			m_addTime = 0.0f;
		}
		
		m_moveIcon.m_Rect.SetRect(rect);
		// Rebuilds the panel mesh every frame so the new rect is drawn.
		UIMeshBuilder.AddBuildMesh(m_uiPanel);
	}
	
	//关闭界面
	void OnClickClose()
	{
		GameUIManager.skipBackExcludeMain();
		IGameUI<ItemEquipShengXing>.Close();
	}
//强化界面
	void OnButtonQianghuaUi()
    {
		m_qianHua.SetState(2);
		m_jiangLian.SetState(0);
		m_shengXing.SetState(0);
		
		if (m_Item != null)
		{
			IGameUI<ItemEquiQianghua>.Instance().setData(m_Item, m_addTime, m_isUp);
		}else
		{
			IGameUI<ItemEquiQianghua>.Instance().showEmptyItemInfo(true);
		}
		
		IGameUI<ItemEquipShengXing>.Close();
    }
	
	//进入界面
    void OnButtonJingLianUi()
    {
		if(OpenLimit.TipsLevelOrVipInsufficient(18))
		{
			m_qianHua.SetState(0);
			m_jiangLian.SetState(2);
			m_shengXing.SetState(0);
			
			if (m_Item != null)
			{
				IGameUI<ItemEquipJinglian>.Instance().setData(m_Item, m_addTime, m_isUp, true);
			}else
			{
				IGameUI<ItemEquipJinglian>.Instance().showEmptyItemInfo(true);
			}
			
			IGameUI<ItemEquipShengXing>.Close();
		}
    }

	//升星界面
    void OnButtonShengXingUi()
    {
		if (m_Item != null)
		{
			m_qianHua.SetState(0);
			m_jiangLian.SetState(0);
			m_shengXing.SetState(2);
			showEuipInfo();
		}
    }
	
	void OnButtonShengXingClick()
	{
		if (m_Item == null)
		{
			TipsManage.ShowTips(StringManager.GetString("QIANGHUA_EMPTY_TIPS_1"), 2.0f, false);
		}
	}
	
    internal void OnRefreshMoney()
    {
        
    }
	
	/// <summary>
	/// Locks or unlocks the icon click and the upgrade button around a result animation.
	/// m_btnshengXing must already have been fetched by showEuipInfo.
	/// </summary>
	void setBtnState(bool enable)
	{
		if (enable)
		{
			m_equipIcon.m_pCallBack = iconOnClick;
			m_canTouch = true;
			m_btnshengXing.SetState(0);
		}else
		{
			m_equipIcon.m_pCallBack = null;
			m_canTouch = false;
			m_btnshengXing.SetState(2);
		}
	}
	//刷新装备信息
	void OnRefreshEquip()
	{
		if (m_Item == null)
			return;
		showEuipInfo();
	}
	
	//显示装备信息
	void showEuipInfo()
	{
		// Removes the guide effects that the empty state created.
		if (m_yinDao_1 != null)
		{
			m_yinDao_1.Destroy();
			m_yinDao_1 = null;
		}

		if (m_yinDao_2 != null)
		{
			m_yinDao_2.Destroy();
			m_yinDao_2 = null;
		}

		m_zouQie.SetVisible(true);
		m_nameBackImage1.SetVisible(true);
		m_nameBackImage2.SetVisible(true);
		
		m_youQie.SetVisible(true);
		m_shuXingBackImage.SetVisible(true);
		m_addIcon.SetVisible(false);

		string equipShuXing = "";

		// Positions outside the four listed leave the label empty.
		switch (m_Item.m_Config.m_strEquipPos)
		{
		case "weapon":
			equipShuXing = StringManager.GetString("BAG_SHUXING1");
			break;
		case "body":
			equipShuXing = StringManager.GetString("BAG_SHUXING2");
			break;
		case "head":
			equipShuXing = StringManager.GetString("BAG_SHUXING3");
			break;
		case "gridle":
			equipShuXing = StringManager.GetString("BAG_SHUXING4");
			break;
		}

		m_equipShuXing.SetText(equipShuXing);
		if (m_equipIcon != null)
		{
			m_equipIcon.SetVisible(true);
			string iconFileString = m_Item.m_Config.m_strIcon + "_Big";
			m_equipIcon.Load(iconFileString);
			
			m_moveIcon = m_equipIcon;
			
			// While a result is pending the click stays unbound; setBtnState(true) restores it.
			if(m_canTouch)
				m_equipIcon.m_pCallBack = iconOnClick;
		}
		
		m_shuXingList.Clear();
		
		// Resets every star to the unlit image and hides it; the branches below reveal and light
		// the ones that apply.
		for(int i=0;i<5;++i)
		{
			m_starWuImage1[i].Load("uibattlearray_guwustar1", false);
			m_starWuImage1[i].SetVisible(false);
			if(i<3)
			{
				m_starSanImage1[i].Load("uibattlearray_guwustar1", false);
				m_starSanImage1[i].SetVisible(false);	
			}
		}
		
		// Items below quality 5 get list template 1, which has no upgrade controls.
		if (m_Item.m_Config.m_uQuality < 5)
		{
			UIList.Element element0 = m_shuXingList.AddLine(1, false, true);
			
			m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName);
		}else
		{
			EquipShengXingInfo equipShengXingInfo = null;
			UIList.Element element0 = m_shuXingList.AddLine(0, false, true);
			
			// Defaults for an item with no exdata: level 0, no experience, no luck, and a raw
			// success value of 100.
			uint upstarlevel = 0;
			uint item_uupstarexp = 0;
			uint upstarlucky = 0;
			uint upstarsuc = 100;
			if (m_Item.m_exdata.Count > 0)
			{
				upstarlevel = m_Item.m_exdata[0].upstarlevel;
				item_uupstarexp = m_Item.m_exdata[0].upstarexp;
				upstarlucky = m_Item.m_exdata[0].upstarlucky;
				upstarsuc = m_Item.m_exdata[0].upstarsuc;
			}
			
			// Looks up the config for the next level. A null result means there is no next level,
			// and the view falls back to template 1.
			equipShengXingInfo = ItemAllUpManage.getEquipShengXingInfo(m_Item, upstarlevel + 1);
			
			if (equipShengXingInfo == null)
			{
				m_shuXingList.Clear();
				UIList.Element element2 = m_shuXingList.AddLine(1, false, true);
				m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName);
			}else
			{
				m_btnshengXing = (UIButton)element0.m_Collection.GetObject("btnshengXing", UIObject.UIObjectType.Button);
				m_prgshengXing = (UIProgress)element0.m_Collection.GetObject("prgjinglian", UIObject.UIObjectType.Progress);
				m_txtshengXingPre = (UIText)element0.m_Collection.GetObject("txtjinglian", UIObject.UIObjectType.Text);
				m_success_tips = (UIText)element0.m_Collection.GetObject("success_tips", UIObject.UIObjectType.Text);
				m_xingyunzhi = (UIText)element0.m_Collection.GetObject("xingyunzhi", UIObject.UIObjectType.Text);
				m_yuSheImage = (UIImage)element0.m_Collection.GetObject("yusheshuxingImage", UIObject.UIObjectType.Image);
				m_yuSheText = (UIText)element0.m_Collection.GetObject("yusheshuxingtext", UIObject.UIObjectType.Text);
				m_allShuXin = (UIText)element0.m_Collection.GetObject("txtshengXing", UIObject.UIObjectType.Text);
				
				for(int i=0;i<3;++i)
				{
					equipShuXing = "shuxing_tips" + i;
					m_shuxing_tips[i] = (UIText)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Text);
					equipShuXing = "shuxingimage1" + i;
					m_shuxingimage1[i] = (UIImage)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Image);
					equipShuXing = "xingyunzhitext1" + i;
					m_xingyunzhitext1[i] = (UIText)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Text);
					equipShuXing = "shuxingimage2" + i;
					m_shuxingimage2[i] = (UIImage)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Image);
					equipShuXing = "xingyunzhitext2" + i;
					m_xingyunzhitext2[i] = (UIText)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Text);
					equipShuXing = "btnselect_" + i;
					m_btnselect[i] = (UIButton)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Button);
					equipShuXing = "btnselect_image" + i;
					m_btnselect_image[i] = (UIImage)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Image);
					equipShuXing = "jinbi" + i;
					m_cast_icon[i] = (UIIcon)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Icon);
					equipShuXing = "shengxingtypetips"+ i;
					shengxingtypetips[i] = (UIText)element0.m_Collection.GetObject(equipShuXing, UIObject.UIObjectType.Text);
				}
				
				// Progress is exp / maxexp, capped at 1. For example, 30 exp of 120 gives 0.25
				// with the text "30/120". At max level the bar is full and the text reads
				// maxexp/maxexp.
				uint maxLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(m_Item.m_Config.m_uID);
				
				float pre = equipShengXingInfo.m_equip_maxexp;
				
				float showExp = item_uupstarexp / pre;
				
				if (showExp > 1.0f)
				{
					showExp = 1.0f;
				}
				
				if (upstarlevel == maxLevel)
				{
					showExp = 1.0f;
					m_txtshengXingPre.SetText(equipShengXingInfo.m_equip_maxexp + "/" + equipShengXingInfo.m_equip_maxexp);
				}else
				{
					m_txtshengXingPre.SetText(item_uupstarexp + "/" + equipShengXingInfo.m_equip_maxexp);
				}

				m_prgshengXing.SetValue(showExp);

				string[] maxShuXing = equipShengXingInfo.m_equip_maxatk.Split('+');
				
				// The stored success value is integer-divided by 100, then the config's first
				// ratio is added. For example, 250 gives 2, plus 40 gives 42, which is below 50
				// and selects tier string 3. Below 75 selects tier 2, otherwise tier 1.
				upstarsuc = upstarsuc / 100 + equipShengXingInfo.m_success_ratio[0];
				if (upstarsuc < 50)
				{
					equipShuXing = StringManager.GetString("EQUIP_SHENGXING_3");
				}else if (upstarsuc < 75)
				{
					equipShuXing = StringManager.GetString("EQUIP_SHENGXING_2");
				}else
				{
					equipShuXing = StringManager.GetString("EQUIP_SHENGXING_1");
				}

				m_success_tips.SetText(equipShuXing);
				
				equipShuXing = string.Format(StringManager.GetString("EQUIP_SHENGXING_4"), upstarlucky);
				
				m_xingyunzhi.SetText(equipShuXing);

				// The luck line is hidden until the item has at least one star.
				if (upstarlevel < 1)
				{
					m_xingyunzhi.SetVisible(false);
				}else
				{
					m_xingyunzhi.SetVisible(true);
				}
				
				uint preUpStarLevel = 0;
				
				if (m_Item.m_exdata.Count > 0)
				{
					preUpStarLevel = m_Item.m_exdata[0].upstarlevel;
				}
				
				// The title appends "(current/max)" star level after the quality-coloured name.
				m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName + 
				                                      "#c84ff29(" + preUpStarLevel + "/" + maxLevel + ")");
				// Stat strings have the form "NAME+value": after the split, [0] is the attribute
				// key and [1] its amount.
				string[] allShuxing = equipShengXingInfo.m_equip_maxatk.Split('+');
				string[] extrShuxing = equipShengXingInfo.m_equip_extatk.Split('+');
				
				// At max level, row 2 shows the totals from getAllShuXing and the button is
				// greyed. The cleared UserData makes OnClickShengXing skip its fund checks.
				if (maxLevel <= upstarlevel)//显示满级信息
				{
					uint maxShuxin = 0;
					uint maxExtrShuxin = 0;
					
					ItemAllUpManage.getAllShuXing(m_Item, out maxShuxin, out maxExtrShuxin);
					
					m_allShuXin.SetText(StringManager.GetString("REDENVELOPE_8"));
					m_shuxing_tips[2].SetText(StringManager.GetString("EQUIP_SHENGXING_7"));
					m_shuxingimage1[2].Load(GameCommon.getShuXingImageName(allShuxing[0].ToUpper()), false);
					m_xingyunzhitext1[2].SetText("+" + maxShuxin);
					
					m_shuxingimage2[2].Load(GameCommon.getShuXingImageName(extrShuxing[0].ToUpper()), false);
					m_xingyunzhitext2[2].SetText("+" + maxExtrShuxin);
					
					m_btnshengXing.SetState(2);
					m_btnshengXing.m_UserData = null;
				}else
				{
					m_yuSheImage.Load(GameCommon.getShuXingImageName(allShuxing[0].ToUpper()), false);
					m_shuxing_tips[0].SetText(StringManager.GetString("EQUIP_SHENGXING_5"));
					equipShuXing = string.Format(StringManager.GetString("EQUIP_SHENGXING_6"), upstarlevel + 1);
					m_shuxing_tips[1].SetText(equipShuXing);
				
					m_shuxingimage1[0].Load(GameCommon.getShuXingImageName(allShuxing[0].ToUpper()), false);
					// With no stars yet the current bonus is +0 and the success tier is hidden.
					// Otherwise it is the previous level's main plus extra amounts.
					if (upstarlevel == 0)
					{
						m_xingyunzhitext1[0].SetText("+0");
						m_success_tips.SetVisible(false);
					}else
					{
						EquipShengXingInfo preEquipShengXingInfo = ItemAllUpManage.getEquipShengXingInfo(m_Item, upstarlevel);
						if (preEquipShengXingInfo != null)
						{
							string[] tempShuxing = preEquipShengXingInfo.m_equip_maxatk.Split('+');
							string[] tempExtrShuxing = preEquipShengXingInfo.m_equip_extatk.Split('+');
							int allshuxingAdd  = Convert.ToInt32(tempShuxing[1]) + Convert.ToInt32(tempExtrShuxing[1]);
							m_xingyunzhitext1[0].SetText("+" + allshuxingAdd);
						}
					}

					m_shuxingimage1[1].Load(GameCommon.getShuXingImageName(allShuxing[0].ToUpper()), false);
					m_xingyunzhitext1[1].SetText("+" + allShuxing[1]);

					m_xingyunzhitext2[1].SetText("+" + extrShuxing[1]);
					m_shuxingimage2[1].Load(GameCommon.getShuXingImageName(extrShuxing[0].ToUpper()), false);
					// The button carries this level's config in UserData; OnClickShengXing reads
					// it back through UIManager.m_pSender.
					m_btnshengXing.m_pCallBack = OnClickShengXing;
					m_btnshengXing.m_UserData = equipShengXingInfo;
				}
				
				// m_use holds one amount per cost type, separated by ';'. With fewer than three
				// entries the loop is skipped and the buttons keep their earlier visibility.
				string[] use = equipShengXingInfo.m_use.Split(';');
				
				ITEMEQUIPSHENGXING_TYPE castInfoType = ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max;
				if (use.Length >= 3)
				{
					for(int i=0;i<use.Length;++i)
					{
						// A positive amount means this cost type is offered; the first one offered
						// becomes the default selection.
						if (Convert.ToInt32(use[i]) > 0)
						{
							// Copies i so each click closure gets its own index; a for-loop
							// variable is shared by all closures and would read as use.Length.
							int idx = i;
							
							m_btnselect[i].SetVisible(true);
							m_btnselect_image[i].SetVisible(true);
							m_cast_icon[i].SetVisible(true);
							shengxingtypetips[i].SetVisible(true);
							
							m_btnselect[i].m_pCallBack = delegate()
							{
								ShowCastInfo(upstarlevel, maxLevel, idx, equipShengXingInfo);
							};
							
							if(i == 0)
							{
                                // Amounts are coloured with quality colour 2 when the player can
                                // afford them and colour 6 when not.
                                string temp = RoleInfo.m_uMoney >= Convert.ToUInt32(use[i]) ? GameCommon.GetQualityColor(2) : GameCommon.GetQualityColor(6);
                                shengxingtypetips[i].SetText(temp + use[i]);
							}else if (i == 1)
							{
                                string temp = RoleInfo.m_uDiamond >= Convert.ToUInt32(use[i]) ? GameCommon.GetQualityColor(2) : GameCommon.GetQualityColor(6);
                                shengxingtypetips[i].SetText(temp + use[i]);
							}else
							{
								uint comdCount = 0;
								// The commodity linked to this item's id; the count stays 0 when
								// there is none. The text shows "need/have".
								ItemCommodity.Config commodityConfig = ItemCommodity.GetCommoditySpByTarget(m_Item.m_Config.m_uID);
								if (commodityConfig != null)
								{
									comdCount = RoleItem.GetPlayerCommodityCount(commodityConfig.m_uID);
								}
								
								equipShuXing = comdCount >=  Convert.ToUInt32(use[i]) ? GameCommon.GetQualityColor(2) : GameCommon.GetQualityColor(6);
								string temp = equipShuXing + use[i] + "/" + comdCount;
								equipShuXing = "";
								// The material name is left empty when the lookup above returned null.
								equipShuXing = string.Format(StringManager.GetString("EQUIP_SHENGXING_8"), temp, commodityConfig != null ? GameCommon.GetQualityColor(commodityConfig.m_uQuality) + commodityConfig.m_strName : "");
								shengxingtypetips[i].SetText(equipShuXing);
							}
						
							if (castInfoType == ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max)
							{
								castInfoType = (ITEMEQUIPSHENGXING_TYPE)i;
							}
						}else
						{
							m_btnselect[i].SetVisible(false);
							m_btnselect_image[i].SetVisible(false);
							m_cast_icon[i].SetVisible(false);
							shengxingtypetips[i].SetVisible(false);
						}
					}
				}
				
				// Keeps the player's earlier cost choice while the same item stays selected;
				// otherwise it selects the first offered type.
				if(m_castType == ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max)
				{
					ShowCastInfo(upstarlevel, maxLevel, (int)castInfoType, equipShengXingInfo);
				}else
				{
					ShowCastInfo(upstarlevel, maxLevel, (int)m_castType, equipShengXingInfo);
				}
				
				//these is star
				
				if (maxLevel >= 5)
				{
					for(int i=0;i<maxLevel;i++)
					{
						if(i < 5)
						{
							m_starWuImage1[i].SetVisible(true);
							
							if(i < upstarlevel)
							{
								m_starWuImage1[i].Load("uibattlearray_guwustar0", false);
							}
						}
					}
				}else if(maxLevel >= 3)
				{
					for(int i=0;i<maxLevel;i++)
					{
						if(i < 3)
						{
							m_starSanImage1[i].SetVisible(true);
							
							if(i < upstarlevel)
							{
								m_starSanImage1[i].Load("uibattlearray_guwustar0", false);
							}
						}
					}
				}
			}
		}
		
		m_shuXingList.m_bRollEnable = false;
		m_shuXingList.AdjustSize();
		
		// Red dot driven by RoleItem.CheckEquipQiangHua for this item.
		if (RoleItem.CheckEquipQiangHua(m_Item.m_uuid))
		{
			m_GaiZaoRed.SetVisible(true);
		}else
		{
			m_GaiZaoRed.SetVisible(false);
		}
		
		ShowPartnerEquip();
	}
	
	/// <summary>
	/// Highlights the chosen cost type and previews the main stat that one upgrade with it would
	/// add. At max level it switches to the All type and clears the preview.
	/// </summary>
	internal void ShowCastInfo(uint upstarlevel, uint maxLevel, int castType, EquipShengXingInfo equipShengXingInfo)
	{
		string[] maxShuxing = equipShengXingInfo.m_equip_maxatk.Split('+');
		string[] maxExtrShuxing = equipShengXingInfo.m_equip_extatk.Split('+');
		
		for(int i=0;i<3;i++)
		{
			m_btnselect_image[i].SetVisible(false);
		}
		
		if (upstarlevel == maxLevel)
		{
			m_castType = ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_All;
			m_allShuXin.SetText(StringManager.GetString("REDENVELOPE_8"));
			m_yuSheText.SetText("");
		}else
		{
			uint pre = equipShengXingInfo.m_equip_maxexp;
			int shuXingAdd = Convert.ToInt32(maxShuxing[1]) / (int)pre;
			
			string[] add = equipShengXingInfo.m_addexp.Split(';');
			// Preview = addexp[type] * stat / maxexp, in integer arithmetic. For example, 20 * 600
			// / 120 gives "+100".
			int nowShueXing = Convert.ToInt32(add[castType]) * Convert.ToInt32(maxShuxing[1]) / (int)pre;
			
			m_yuSheText.SetText("+" + nowShueXing);
			m_castType = (ITEMEQUIPSHENGXING_TYPE)castType;
			m_btnselect_image[castType].SetVisible(true);
		}
	}
	
	/// <summary>
	/// Checks that the player can pay the selected cost. On a shortage it opens the get-way panel
	/// (money or material) or the charge box and returns; otherwise it sends the request.
	/// </summary>
	void OnClickShengXing()
	{
		EquipShengXingInfo equipShengXingInfo = (EquipShengXingInfo)UIManager.m_pSender.m_UserData;
		// When UserData is null, as at max level, the fund checks are skipped.
		if (equipShengXingInfo != null)
		{
			//is has enough
			string[] use = equipShengXingInfo.m_use.Split(';');
			
			if (use.Length >= 3)
			{
				if (Convert.ToInt32(use[(int)m_castType]) > 0)
				{
					if (m_castType == ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_0)
					{
						if (Convert.ToInt32(use[(int)m_castType]) > RoleInfo.m_uMoney)
						{
							Item.Config ic = Item.GetItem(50001);
							if (ic != null)
							{
								IGameUI<ItemGetWay>.Instance().ShowGetway(ic);
							}
							return;
						}
					}else if (m_castType == ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_1)
					{
						if (Convert.ToInt32(use[(int)m_castType]) > RoleInfo.m_uDiamond)
						{
							PayManager.ShowChargeBox();
							return;
						}
					}else
					{
						uint comdCount = 0;
						ItemCommodity.Config commodityConfig = ItemCommodity.GetCommoditySpByTarget(m_Item.m_Config.m_uID);
						if (commodityConfig != null)
						{
							comdCount = RoleItem.GetPlayerCommodityCount(commodityConfig.m_uID);
							if (comdCount < Convert.ToInt32(use[(int)m_castType]))
							{
								Item.Config ic = Item.GetItem(commodityConfig.m_uID);
								if (ic != null)
								{
									IGameUI<ItemGetWay>.Instance().ShowGetway(ic);
								}
								return;
							}
						}
					}
				}
			}
		}
		
		// Records the level before sending, so the result handler can detect a level-up.
		if (m_Item.m_exdata.Count > 0)
		{
			m_item_shengXingLevel = m_Item.m_exdata[0].upstarlevel;
		}
		
		CS_EquipUpStar up = new CS_EquipUpStar();
		up.uuid = m_Item.m_uuid;
		// The wire value is the cost type plus one; for example, diamonds (type 1) are sent as 2.
		up.usetype = (byte)(m_castType + 1);
		Network.Send(up);
	}
	
	/// <summary>
	/// Shows or hides the formation row's frame and up/down arrows, rebinding the arrow clicks
	/// whenever it is shown.
	/// </summary>
	internal void ShowOrHideList(bool visible)
	{
		UIImage view_kuang = (UIImage)m_uiPanel.GetObject("youcelist_bg", UIObject.UIObjectType.Image);
		UIImage view_kuang1 = (UIImage)m_uiPanel.GetObject("youcelist_bg1", UIObject.UIObjectType.Image);
		
		UIButton btnUp = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
		UIButton btnDown = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
		
		view_kuang.SetVisible(visible);
		view_kuang1.SetVisible(visible);
		btnUp.SetVisible(visible);
		btnDown.SetVisible(visible);

		if (visible)
		{
			btnUp.m_pCallBack = delegate()
			{
				UpOnclick();
			};
			
			btnDown.m_pCallBack = delegate()
			{
				DownOnclick();
			};
		}
	}
	
	/// <summary>
	/// Switches to another item. The cost choice is reset only when moving from one item to a
	/// different one. A null item is stored and nothing is redrawn.
	/// </summary>
	internal void SetEquip(RoleItem.EquipItem item)
	{
		if (m_Item != null && m_Item.m_uuid != item.m_uuid)
		{
			m_castType = ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max;
		}

		m_Item = item;
		
		if (m_Item == null)
		{
			return;
		}

		m_bTableSound = false;
		OnButtonShengXingUi();
		m_bTableSound = true;
	}

	/// <summary>
	/// Entry point used by sibling panels. It optionally runs the camera open move, shows the item,
	/// then applies the inherited bob phase once so the icon keeps its position across panels.
	/// </summary>
	internal void setData(RoleItem.EquipItem item, float addTime, bool isUp, bool isMoveCamera = false)
	{
		m_Item = item;
		if (m_Item == null)
		{
			return;
		}

		if (isMoveCamera)
		{
			// Pushes the camera 0.8 forward and stores the pushed position. It also lowers the
			// background by 15; after the short delay StartMoveCameraTime eases both back.
			m_moveCamera_time = m_moveTotalCamera_time;
			//放大图片的时候有放大的动作
			m_vec = UnityEngine.Camera.mainCamera.transform.position;
			UnityEngine.Vector3 temp = new UnityEngine.Vector3(m_vec.x, m_vec.y, m_vec.z + m_moveDir);
			UnityEngine.Camera.mainCamera.transform.position = temp;
			
			m_vec = new UnityEngine.Vector3(m_vec.x, m_vec.y, m_vec.z + m_moveDir);
			m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y - m_objMove);
			
			m_objVec.y = m_objVec.y - m_objMove;			
		}

		m_bTableSound = false;
		OnButtonShengXingUi();
		m_bTableSound = true;
		
		m_addTime = addTime;
		m_isUp = isUp;
		
		if (m_addTime >= m_TotalTime)
		{
			m_addTime = m_TotalTime;
		}
		
		// Same easing as iconMoveScale, applied once with the caller's time and direction;
		// m_moveIcon was set by showEuipInfo just above.
		float height = m_moveDIr * ((float)Math.Cos((Math.PI * m_addTime / m_TotalTime)) - 1.0f) * -0.5f;

		UIRect rect = new UIRect();
		if (m_isUp)
		{
			rect.m_fLeft = m_rectIcon.m_fLeft;
			rect.m_fRight = m_rectIcon.m_fRight;

			rect.m_fTop = m_rectIcon.m_fTop - height;
			rect.m_fBottom = m_rectIcon.m_fBottom - height;
		}
		else
		{
			rect.m_fLeft = m_rectIcon.m_fLeft;
			rect.m_fRight = m_rectIcon.m_fRight;

			rect.m_fTop = m_rectIcon.m_fTop + height - m_moveDIr;
			rect.m_fBottom = m_rectIcon.m_fBottom + height - m_moveDIr;
		}
		
		if (m_addTime >= m_TotalTime)
		{
			if (m_isUp == true)
			{	
				m_isUp = false;
			}
			else
			{
				m_isUp =true;
			}
			
			m_addTime = 0.0f;
		}
		
		m_moveIcon.m_Rect.SetRect(rect);
		UIMeshBuilder.AddBuildMesh(m_uiPanel);
	}
	
	//选择指定元素
	void iconOnClick()
	{
		SortEquip();
		if (m_chuanDaiList.m_ListElement.Count > 0)
		{
			FormationManager.PlayerFormationData formationData = FormationManager.GetFormationPosData(m_nIndex);
			if (formationData != null)
			{
				for(int i=0;i<formationData.m_PosDataList.Count;i++)
				{
					if (formationData.m_PosDataList[i].m_type == m_item_posType)
					{
						if (formationData.m_PosDataList[i].m_uuid.Length < 1)
						{
							ListOnIconEmptyClick(formationData.m_PosDataList[i], formationData.m_nIndex);
						}else
						{
							IGameUI <uiGaizaoQiangHuaCheck>.Instance().ShowEquipList();
						}
						
						break;
					}
				}
			}
		}else
		{
			IGameUI <uiGaizaoQiangHuaCheck>.Instance().ShowEquipList();
		}
	}
	
	//素材信息为空
	internal void showEmptyItemInfo(bool isMoveCamera = false)
	{
		m_Item = null;
		m_castType = ITEMEQUIPSHENGXING_TYPE.ITEMEQUIPSHENGXING_TYPE_Max;
		
		
		UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
		if (icon != null)
		{
			icon.UnLoad();
		}

		m_uiPanel.SetText("txttitle", "");
		m_equipShuXing.SetText("");
		
		UIImage shuXingImage = (UIImage)m_uiPanel.GetObject("intensify_shuxing", UIObject.UIObjectType.Image);
		shuXingImage.Load("", false);
		
		if (isMoveCamera)
		{
			m_moveCamera_time = m_moveTotalCamera_time;
			//放大图片的时候有放大的动作
			m_vec = UnityEngine.Camera.mainCamera.transform.position;
			UnityEngine.Vector3 temp = new UnityEngine.Vector3(m_vec.x, m_vec.y, m_vec.z + m_moveDir);
			UnityEngine.Camera.mainCamera.transform.position = temp;
			
			m_vec = new UnityEngine.Vector3(m_vec.x, m_vec.y, m_vec.z + m_moveDir);
			m_item_back_Obj.SetPosition(m_objVec.x, m_objVec.y - m_objMove);
			
			m_objVec.y = m_objVec.y - m_objMove;
		}
		
		m_addIcon.SetVisible(true);
		m_yinDao_1 = (UIObject3D)m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D);
		m_yinDao_2 = (UIObject3D)m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D);
		
		m_yinDao_2.LoadUIEffect(37, 0.0f);
		m_yinDao_1.LoadUIEffect(36, 0.0f);
		// The add icon reuses iconOnClick, so choosing an item works through the formation slot or
		// the equipment list.
		m_addIcon.m_pCallBack = iconOnClick;
		
		m_qianHua.SetState(0);
		m_jiangLian.SetState(0);
		m_shengXing.SetState(2);
		
		m_zouQie.SetVisible(false);
		m_nameBackImage1.SetVisible(false);
		m_nameBackImage2.SetVisible(false);
		
		m_youQie.SetVisible(false);
		m_shuXingBackImage.SetVisible(false);
		
		m_shuXingList.Clear();
		
		for(int i=0;i<5;++i)
		{
			m_starWuImage1[i].Load("uibattlearray_guwustar1", false);
			m_starWuImage1[i].SetVisible(false);
			
			if(i<3)
			{
				m_starSanImage1[i].Load("uibattlearray_guwustar1", false);
				m_starSanImage1[i].SetVisible(false);	
			}
		}
		
		ShowPartnerEquip();
	}
	
	void OnButtonMain()
	{
		GameUIManager.ClearAllSkipData();
		IGameUI<ItemEquipShengXing>.Close();
		GameUIManager.ClearExcludeMain();
	}

	//当前界面排序用的

	void SortEquip()
	{
		m_equiplist.Clear();
		List<RoleItem.EquipItem> results = new List<RoleItem.EquipItem>();
		List<RoleItem.EquipItem> resultsAddD = new List<RoleItem.EquipItem>();
		foreach (RoleItem.EquipItem item in RoleItem.m_ListEquipItem)
		{
			if (!FormationManager.IfEquipOnFormation(item.m_uuid))
			{
				results.Add(item);
			}
			else { resultsAddD.Add(item); }
		}
		results.Sort(GameCommon.SortFunction);
		resultsAddD.Sort(GameCommon.SortFunction);
		m_equiplist.AddRange(resultsAddD);
		m_equiplist.AddRange(results);
	}
	
	//左侧面板按钮按下
	void zouButtonOnclick()
	{
		for (int i = 0; i < m_equiplist.Count; ++i)
		{
			if (m_equiplist[i].m_uuid == m_Item.m_uuid)
			{
				if (i - 1 >= 0)
				{
					SetEquip(m_equiplist[i - 1]);
				}
				else
				{
					for (int k = m_equiplist.Count - 1; k >= 0; k--)
					{
						if (m_equiplist[k].m_uuid != m_Item.m_uuid)
						{
							SetEquip(m_equiplist[k]);
							break;
						}
					}
				}

				return;
			}
		}
	}

	//右侧面板按钮按下
	void youButtonOnclick()
	{
		for (int i = 0; i < m_equiplist.Count; ++i)
		{
			if (m_equiplist[i].m_uuid == m_Item.m_uuid)
			{
				if (i + 1 < m_equiplist.Count)
				{
					SetEquip(m_equiplist[i + 1]);
				}
				else
				{
					for (int k = 0; k < m_equiplist.Count; k++)
					{
						if (m_equiplist[k].m_uuid != m_Item.m_uuid)
						{
							SetEquip(m_equiplist[k]);
							break;
						}
					}
				}

				return;
			}
		}
	}
	/// <summary>
	/// Moves to the next formation and shows the equipment in the same slot type there, or the
	/// empty state when that slot is empty or absent. Index 5 and above is the upper stop.
	/// </summary>
	void UpOnclick()
	{
		if (m_nIndex < 0)
			return;
        if (m_nIndex >= 5)
            return;
		
		
		FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex + 1);
        if (data != null)
        {
            bool setSucess = false;
            m_nIndex += 1;
        	
            for (int i = 0; i < data.m_PosDataList.Count; i++)
            {
                if (data.m_PosDataList[i].m_type == m_item_posType)
                {
                    RoleItem.EquipItem partner = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                    if (partner != null)
                    {
                        SetEquip(partner);
                        setSucess = true;
                    }
                    break;
                }
            }
			if (!setSucess)
			{
				showEmptyItemInfo();
			}
        }
    }
        /// <summary>
        /// Moves to the previous formation in the same way as UpOnclick; index 0 is the lower stop.
        /// </summary>
        void DownOnclick()
        {
            if (m_nIndex < 0)
                return;
            if (m_nIndex <= 0)
                return;
        	
			
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex - 1);
            if (data != null)
            {
            	bool setSucess = false;
                m_nIndex -= 1;
                
				
                for (int i = 0; i < data.m_PosDataList.Count; i++)
                {
                    if (data.m_PosDataList[i].m_type == m_item_posType)
                    {
                        RoleItem.EquipItem partner = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (partner != null)
                        {
							SetEquip(partner);
							setSucess = true;
                        }
                        break;
                    }
                }
				if (!setSucess)
				{
					showEmptyItemInfo();
				}
            }
        }

        /// <summary>
        /// Formation-row icon click; the icon's UserData holds its item, and clicking the item
        /// already shown does nothing.
        /// </summary>
        void ListOnIconClick()
        {
            RoleItem.EquipItem equipItem = (RoleItem.EquipItem)UIManager.m_pSender.m_UserData;
            if (equipItem != null)
            {
                if (m_Item != null && equipItem.m_uuid == m_Item.m_uuid)
                    return;
                SetEquip(equipItem);
            }
        }
		
		/// <summary>
		/// Empty-slot click. It first checks the open limits for the equipment range and the
		/// treasure range. When no candidate item exists it shows a get-way panel or a tip.
		/// Otherwise it opens the change-equipment list and remembers the slot in m_posdata.
		/// </summary>
		void ListOnIconEmptyClick(FormationManager.FormationPosData posdata, uint index)
		{
			if (posdata.m_type >= FormationManager.FormationPosType.weapon && 
		    	posdata.m_type <= FormationManager.FormationPosType.gridle && !OpenLimit.GetOpen(49))
			{
				OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(49);
				TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), limitItem.m_nOpenLevel, limitItem.m_strDesc), 2.0f, false);
			}
			else if (posdata.m_type >= FormationManager.FormationPosType.atkfabao && 
		    	posdata.m_type <= FormationManager.FormationPosType.deffabao && !OpenLimit.GetOpen(50))
			{
				OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(50);
				TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), limitItem.m_nOpenLevel, limitItem.m_strDesc), 2.0f, false);
			}
			else if (RoleItem.HasHighQuality(posdata.m_type,0,"") == false)
			{
				uint itemID = 0;
				//装备
				switch(posdata.m_type)
				{
				case FormationManager.FormationPosType.weapon:
				    itemID = 10001;
					break;
				case FormationManager.FormationPosType.body:
					itemID = 10002;
					break;
				case FormationManager.FormationPosType.head:
					itemID = 10003;
					break;
				case FormationManager.FormationPosType.gridle:
					itemID = 10004;
					break;
				case FormationManager.FormationPosType.atkfabao:
					itemID = 11005;
					break;
				case FormationManager.FormationPosType.deffabao:
					itemID = 11006;
					break;
				}
				Item.Config ic = Item.GetItem(itemID);
                if (ic != null)
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(ic);
                }
				else
				 {
                    // The tip is chosen by the enum name, because no get-way item was found for
                    // the slot.
                    if (posdata.m_type.ToString() == "atkfabao" || posdata.m_type.ToString() == "deffabao")
					 {
                        TipsManage.ShowTips(StringManager.GetString("NoHaveEnergy"),
                                        2.0f);
					 }else
					 {
                         TipsManage.ShowTips(StringManager.GetString("NoHaveEquip"),
                                        2.0f);
					 }
				 }
			}else
			{
				//装备
				IGameUI<UIChangeEquip>.Instance();
				IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(posdata, index, "up", 2);
				
				m_posdata.m_type = posdata.m_type;
				m_posdata.m_uuid = posdata.m_uuid;
			}
		}

    /// <summary>
    /// After a formation change, re-picks the item from the current formation. It uses the slot
    /// remembered from an equip action when set, else the current item's slot, and falls back to
    /// the empty state.
    /// </summary>
    void OnPartnerChange()
    {
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex);
        if (data != null)
        {
			bool setSucess = false;
            for (int i = 0; i < data.m_PosDataList.Count; i++)
            {
				if (m_posdata.m_type != FormationManager.FormationPosType.NULL)
				{
	                if (data.m_PosDataList[i].m_type == m_posdata.m_type)
	                {
	                    RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
	                    if (item != null)
	                    {
	                        item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
	                        if (item != null)
	                        {
	                            SetEquip(item);
								setSucess = true;
	                        }
	                        break;
	                    }
	                }
				}else
				{
	                if (data.m_PosDataList[i].m_type == m_item_posType)
	                {
	                    RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
	                    if (item != null)
	                    {
							SetEquip(item);
							setSucess = true;
	                    }
	                    break;
	                }
				}
            }
			if (!setSucess)
			{
				showEmptyItemInfo();
			}
        }
    }

    /// <summary>
    /// Redraws the formation row for the formation holding m_Item, or for m_nIndex when there is no
    /// item. Four equipment slots are indexed weapon 0, body 1, head 2 and gridle 3, next to the
    /// partner portrait. It also updates m_nIndex and the arrow visibility.
    /// </summary>
    void ShowPartnerEquip()
    {
        string objName = "";
        m_chuanDaiList.Clear();
        m_posdata.m_type = FormationManager.FormationPosType.NULL;
        m_posdata.m_uuid = "";
		
		FormationManager.PlayerFormationData data = null;
		
		if (m_Item != null)
		{
			data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
		}else
		{
			if (m_nIndex != -1)
				data = FormationManager.GetFormationPosData(m_nIndex);
		}


        if (data != null)//有这个阵型
        {
			// Partner config and m_nIndex both hold the formation index zero-based.
			UIPartnerConfig.m_uCurSelPartnerIndex = (int)data.m_nIndex - 1;
			ShowOrHideList(true);
            UIList.Element element = null;
            if (m_chuanDaiList.m_ListElement.Count < 1)
            {
                element = m_chuanDaiList.AddLine(0);
            }
            else
            {
                element = m_chuanDaiList.m_ListElement[0];
            }
			
			UIIcon[] temp = new UIIcon[4];
			UIImage[] heightTemp = new UIImage[4];
			UIObject3D[] objTemp = new UIObject3D[4];
			UIText[] levelTemp = new UIText[4];
			UIText[] nameTemp = new UIText[4];
			UIImage[] redDot = new UIImage[4];
            // Clears every slot first: effects destroyed, highlight hidden, icon unloaded, level
            // and red dot cleared, all stars hidden.
            for (int i = 0; i < 4; i++)
            {
                objName = "sp_" + i;
                temp[i] = (UIIcon)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Icon);
				
				objName = "select_sp_" + i;
				heightTemp[i] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
				
				objName = "state_effect" + i;
				objTemp[i] = (UIObject3D)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Object3D);

				objName = "itemlevel" + i;
				levelTemp[i] = (UIText)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Text);
				objName = "item_name_" + i;
				nameTemp[i] = (UIText)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Text);
				objName = "reddot_" + i;
				redDot[i] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
				
				for(int j=0;j<5;++j)
				{
					objName = "starbgwu"+i+j;
					m_starWuImage[i][j] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
					m_starWuImage[i][j].SetVisible(false);
					if(j<3)
					{
						objName = "starbgsan"+i+j;
						m_starSanImage[i][j] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
						m_starSanImage[i][j].SetVisible(false);	
					}
				}
				
				objTemp[i].Destroy();
				heightTemp[i].SetVisible(false);
				temp[i].UnLoad();
				levelTemp[i].SetText("");
				redDot[i].SetVisible(false);
            }
			
			UIImage temp1 = (UIImage)element.m_Collection.GetObject("role_0", UIObject.UIObjectType.Image);
			UIImage heightTemp1 = (UIImage)element.m_Collection.GetObject("select_role_0", UIObject.UIObjectType.Image);
			
            for (int i = 0; i < data.m_PosDataList.Count; i++)
            {
				// posData is declared inside the loop, so each empty-slot closure keeps its own
				// slot.
				FormationManager.FormationPosData posData = data.m_PosDataList[i];
				
				switch (data.m_PosDataList[i].m_type)
				{
				case FormationManager.FormationPosType.partner://-----------------
				    RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(data.m_PosDataList[i].m_uuid);
				    if (partner != null)
				    {
				        temp1.Load(partner.m_Config.m_strIcon, false);
				        heightTemp1.Load("zhenrong_headkuang" + partner.m_Config.m_uQuality, false);
				    }
						break;
						
					case FormationManager.FormationPosType.weapon://--------------
						{
							 //装备
							RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
							if (item != null)
							{
								temp[0].LoadItem(item.m_Config, true);
								temp[0].m_UserData = item;
								temp[0].m_pCallBack = delegate()
								{
									ListOnIconClick();
								};
								
								nameTemp[0].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
							    uint item_upstarlevel = 0;
								if (item.m_exdata.Count > 0)
								{
									item_upstarlevel = item.m_exdata[0].upstarlevel;
								}
								uint itme_maxlevel = ItemAllUpManage.getEeuipMaxShengXingLevel(item.m_Config.m_uID);
								levelTemp[0].SetText(item.m_uLevel.ToString());
								
								if (m_Item != null && item.m_uuid == m_Item.m_uuid)
								{
									heightTemp[0].SetVisible(true);
									m_item_posType = FormationManager.FormationPosType.weapon;
								}
								
								// In the formation row only the lit stars are made visible, unlike
								// the detail view, which also shows the unlit ones.
								if(itme_maxlevel >= 5)
								{
									for(int j=0;j<itme_maxlevel;j++)
									{
										if(j < 5)
										{
											if(j < item_upstarlevel)
											{
												m_starWuImage[0][j].SetVisible(true);
												m_starWuImage[0][j].Load("uibattlearray_guwustar0", false);
											}
										}
									}
								}else if(itme_maxlevel >= 3)
								{
									for(int j=0;j<itme_maxlevel;j++)
									{
										if(j < 3)
										{
											if(j < item_upstarlevel)
											{
												m_starSanImage[0][j].SetVisible(true);
												m_starSanImage[0][j].Load("uibattlearray_guwustar0", false);
											}
										}
									}
								}
								
							}else
							{
								nameTemp[0].SetText("");
								temp[0].m_pCallBack = delegate()
								{
									ListOnIconEmptyClick(posData,data.m_nIndex);
								};
								
								// The red dot on an empty slot shows when RoleItem.HasHighQuality
								// reports a candidate for that slot.
								redDot[0].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.weapon,0,""));
							}
						}
						break;
						
					case FormationManager.FormationPosType.body://--------------
					{
						 //装备
						RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
						if (item != null)
						{
							temp[1].LoadItem(item.m_Config, true);
							temp[1].m_UserData = item;
							temp[1].m_pCallBack = delegate()
							{
								ListOnIconClick();
							};
							
							nameTemp[1].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
							
							uint item_upstarlevel = 0;
							if (item.m_exdata.Count > 0)
							{
								item_upstarlevel = item.m_exdata[0].upstarlevel;
							}
							uint itme_maxlevel = ItemAllUpManage.getEeuipMaxShengXingLevel(item.m_Config.m_uID);
							levelTemp[1].SetText(item.m_uLevel.ToString());
						
							if (m_Item != null && item.m_uuid == m_Item.m_uuid)
							{
								heightTemp[1].SetVisible(true);
								m_item_posType = FormationManager.FormationPosType.body;
							}
							
							if(itme_maxlevel >= 5)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 5)
									{
										if(j < item_upstarlevel)
										{
											m_starWuImage[1][j].SetVisible(true);
											m_starWuImage[1][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}else if(itme_maxlevel >= 3)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 3)
									{
										if(j < item_upstarlevel)
										{
											m_starSanImage[1][j].SetVisible(true);
											m_starSanImage[1][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}
							
						}else
						{
							nameTemp[1].SetText("");
							temp[1].m_pCallBack = delegate()
							{
								ListOnIconEmptyClick(posData,data.m_nIndex);
							};
							
							redDot[1].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.body,0,""));
						}
					}
					break;
					
					case FormationManager.FormationPosType.head://--------------
					{
						 //装备
						RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
						if (item != null)
						{
							temp[2].LoadItem(item.m_Config, true);
							temp[2].m_UserData = item;
							temp[2].m_pCallBack = delegate()
							{
								ListOnIconClick();
							};
							
							nameTemp[2].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
							uint item_upstarlevel = 0;
								if (item.m_exdata.Count > 0)
								{
									item_upstarlevel = item.m_exdata[0].upstarlevel;
								}
								uint itme_maxlevel = ItemAllUpManage.getEeuipMaxShengXingLevel(item.m_Config.m_uID);
								
								
							levelTemp[2].SetText(item.m_uLevel.ToString());
						
							if (m_Item != null && item.m_uuid == m_Item.m_uuid)
							{
								heightTemp[2].SetVisible(true);
								m_item_posType = FormationManager.FormationPosType.head;
							}
							
							if(itme_maxlevel >= 5)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 5)
									{
										if(j < item_upstarlevel)
										{
											m_starWuImage[2][j].SetVisible(true);
											m_starWuImage[2][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}else if(itme_maxlevel >= 3)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 3)
									{
										if(j < item_upstarlevel)
										{
											m_starSanImage[2][j].SetVisible(true);
											m_starSanImage[2][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}
							
						}else
						{
							nameTemp[2].SetText("");
							temp[2].m_pCallBack = delegate()
							{
								ListOnIconEmptyClick(posData,data.m_nIndex);
							};
							
							redDot[2].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.head,0,""));
						}
					}
					break;
					
					case FormationManager.FormationPosType.gridle://--------------
					{
						 //装备
						RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
						if (item != null)
						{
							temp[3].LoadItem(item.m_Config, true);
							temp[3].m_UserData = item;
							temp[3].m_pCallBack = delegate()
							{
								ListOnIconClick();
							};
							
							nameTemp[3].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
							uint item_upstarlevel = 0;
								if (item.m_exdata.Count > 0)
								{
									item_upstarlevel = item.m_exdata[0].upstarlevel;
								}
								uint itme_maxlevel = ItemAllUpManage.getEeuipMaxShengXingLevel(item.m_Config.m_uID);
								
							levelTemp[3].SetText(item.m_uLevel.ToString());
							
							if (m_Item != null && item.m_uuid == m_Item.m_uuid)
							{
								heightTemp[3].SetVisible(true);
								m_item_posType = FormationManager.FormationPosType.gridle;
							}
							
							if(itme_maxlevel >= 5)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 5)
									{
										if(j < item_upstarlevel)
										{
											m_starWuImage[3][j].SetVisible(true);
											m_starWuImage[3][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}else if(itme_maxlevel >= 3)
							{
								for(int j=0;j<itme_maxlevel;j++)
								{
									if(j < 3)
									{
										if(j < item_upstarlevel)
										{
											m_starSanImage[3][j].SetVisible(true);
											m_starSanImage[3][j].Load("uibattlearray_guwustar0", false);
										}
									}
								}
							}
							
						}else
						{
							nameTemp[3].SetText("");
							temp[3].m_pCallBack = delegate()
							{
								ListOnIconEmptyClick(posData,data.m_nIndex);
							};
							
							redDot[3].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.gridle,0,""));
						}
					}
					break;
				}
            }
			
			if (m_item_posType >= FormationManager.FormationPosType.weapon &&
				m_item_posType <= FormationManager.FormationPosType.gridle)
			{
				// Subtracting 2 maps the slot type to the same 0–3 index the switch uses, which
				// holds while weapon through gridle are consecutive enum values starting at 2.
				heightTemp[(int)m_item_posType - 2].SetVisible(true);
			}

            m_nIndex = (int)data.m_nIndex - 1;
        }
        else//没有这个阵型
        {
			ShowOrHideList(false);
            m_nIndex = -1;
        }

        m_chuanDaiList.AdjustSize();
		checkLastOrFirst();
    }
	
	/// <summary>
	/// Hides the up or down arrow when no formation exists on that side of m_nIndex.
	/// </summary>
	void checkLastOrFirst()
	{
		UIButton btnUp = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
		UIButton btnDown = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
		
		FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex + 1);
		if (data == null)
		{
			btnUp.SetVisible(false);
		}
		
		data = FormationManager.GetFormationPosData(m_nIndex - 1);
		if (data == null)
		{
			btnDown.SetVisible(false);
		}
	}
	
	/// <summary>
	/// Upgrade result for the shown item. It queues crit, level-up, experience or failure lines,
	/// plays the sound and locks the controls; the OnUpdate timers then show the lines and unlock.
	/// </summary>
	void OnShengXingEquipUpStarResult(GaldevioPacket pak)
	{
		SC_EquipUpStarRet tempReceived = new SC_EquipUpStarRet(pak);
		if (tempReceived != null)
		{
			if (tempReceived.err == 0)
			{
				if (m_Item.m_uuid == tempReceived.uuid)
				{
					m_strAttr.Clear();
					
					m_leftPlayTime = 0.1f;
					AudioManager.Play("audio/yinxiao_wupinshengji.wav.audio", false);
					
					// A multiplier above 1 adds a crit banner and the multiplier value.
					if (tempReceived.isdou > 1)
					{
						m_strAttr.Add("#pgaizao_baoji#P");
						m_strAttr.Add("#cff9600" + StringManager.GetString("EQUIP_SHENGXING_9") + tempReceived.isdou);
					}
					
					string temp = "";
					
					if (tempReceived.issuc > 0)
					{
						temp = "";
						if (m_Item.m_exdata.Count > 0)
						{
							// A higher current level than the one recorded at send time counts as
							// a level-up, and the lines show the new level's main and extra
							// amounts.
							if (m_item_shengXingLevel < m_Item.m_exdata[0].upstarlevel)//升星添加信息
							{
								m_strAttr.Add(StringManager.GetString("EQUIP_SHENGXING_13"));
								EquipShengXingInfo equipShengXingInfo = ItemAllUpManage.getEquipShengXingInfo(m_Item, m_Item.m_exdata[0].upstarlevel);
								
								if (equipShengXingInfo != null)
								{
									string[] maxShuxing = equipShengXingInfo.m_equip_maxatk.Split('+');
									string[] maxExtrShuxing = equipShengXingInfo.m_equip_extatk.Split('+');
									
									temp = StringManager.GetString(maxShuxing[0].ToUpper()) + "+" + maxShuxing[1];
									m_strAttr.Add(GameCommon.GetQualityColor(2) + temp);
									
									temp = StringManager.GetString("EQUIP_SHENGXING_14") + "+" + maxExtrShuxing[1];
									m_strAttr.Add(GameCommon.GetQualityColor(2)  + temp);
								}
							}else//相加信息
							{
								EquipShengXingInfo equipShengXingInfo = ItemAllUpManage.getEquipShengXingInfo(m_Item, m_Item.m_exdata[0].upstarlevel + 1);
								
								if (equipShengXingInfo != null)
								{
									string[] maxShuxing = equipShengXingInfo.m_equip_maxatk.Split('+');
									
									
									
									uint pre = equipShengXingInfo.m_equip_maxexp;
								
									// Experience-only result, using the same formula as
									// ShowCastInfo: for example, 30 * 600 / 120 gives +150 to the
									// main stat.
									int shuXingAdd = (int)tempReceived.addexp * Convert.ToInt32(maxShuxing[1]) / (int)pre;
									
									temp = StringManager.GetString(maxShuxing[0].ToUpper()) + "+" + shuXingAdd;
									m_strAttr.Add(GameCommon.GetQualityColor(2)  + temp);
								}
								
								temp = string.Format(StringManager.GetString("EQUIP_SHENGXING_12"),tempReceived.addexp);
								m_strAttr.Add(temp);
							}
						}
					}else//失败
					{
						m_strAttr.Add(StringManager.GetString("EQUIP_SHENGXING_10"));
						temp = string.Format(StringManager.GetString("EQUIP_SHENGXING_15"), tempReceived.addlucky);
						m_strAttr.Add(temp);
					}
					
					setBtnState(false);
				}
			}
		}
	}
}
