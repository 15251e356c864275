/*
 * Runs the equipment upgrade screen: it shows one equipment item's level, first attribute,
 * next-level gain and cost, sends CS_EquipQianghua requests, and animates the replies that arrive
 * as message 6158. OnUpdate ticks several independent countdowns each frame: a camera and backdrop
 * intro, an idle bob of the big item icon, a one-frame delay before the result popup, and a
 * count-up of the attribute number. A reply flows through OnGaizaoResult into the pending list,
 * showEquipShuXing merges it into m_strAttr and listPos, playAnimationLeftTime shows the popup,
 * and the popup's end callback starts ShuXingScale, which finishes in showItemShuXing. A lower row
 * shows the four equipment slots of the formation entry wearing the item, and m_nIndex,
 * m_item_posType and m_posdata carry which entry and slot are in view between clicks. The other
 * tabs hand the item and the bob timing to sibling screens and close this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ItemEquiQianghua : IGameUI<ItemEquiQianghua>
{
	/// <summary>
	/// Camera position the intro slide is measured from. setData and showEmptyItemInfo store it
	/// already pushed forward by m_moveDir, so subtracting the full m_moveDir at the end of the
	/// slide lands on the position the camera had before.
	/// </summary>
	private Vector3 m_vec;

	/// <summary>
	/// Backdrop position the slide offsets from. Each camera intro lowers its y by m_objMove and
	/// keeps it lowered, and StartMoveCameraTime adds from 0 up to m_objMove on top of it.
	/// </summary>
	private Vector2 m_objVec;

	internal UIPanel m_uiPanel = null;

	/// <summary>
	/// Equipment item the screen shows, where null selects the empty-slot view. showEuipInfo and
	/// the left and right arrow handlers read it without a null check, and the empty view hides
	/// those arrows.
	/// </summary>
	internal RoleItem.EquipItem m_Item = null;

	/// <summary>
	/// Tab buttons and their labels. Throughout the class SetState(2) marks both the tab currently
	/// open and a button that cannot be used, and SetState(0) restores the normal look.
	/// </summary>
	private UIButton m_qianHua = null;

	private UIButton m_jiangLian = null;

	private UIButton m_shengXing = null;

	private UIButton m_shuXing = null;

	private UIButton m_daiDing = null;

	private UIText m_qianHuaText = null;

	private UIText m_jiangLianText = null;

	private UIText m_shengXingText = null;

	private UIText m_shuXingText = null;

	private UIText m_daiDingText = null;

	/// <summary>
	/// Both upgrade buttons call OnButtonQianghua and differ only in the user data stored on them.
	/// setBtnState switches them together.
	/// </summary>
	private UIButton m_gaiZao = null;

	private UIButton m_gaiZao5 = null;

	private UIObject3D m_taiZi = null;

	private bool m_bTableSound = false;

	/// <summary>
	/// Icon the idle bob moves. It stays null until showEuipInfo assigns the big item icon, and
	/// iconMoveScale returns early while it is null. setData relies on the draw it triggers having
	/// set it.
	/// </summary>
	private UIIcon m_moveIcon = null;

	/// <summary>
	/// Rest rectangle of the big icon. Every bob frame builds a new rectangle from it, so offsets
	/// never accumulate across frames.
	/// </summary>
	private UIRect m_rectIcon = null;

	/// <summary>
	/// Bob amplitude in UI units. The icon travels this far over one half cycle.
	/// </summary>
	private float m_moveDIr = 15f;

	/// <summary>
	/// Time spent in the current half cycle, kept between 0 and m_TotalTime. It and m_isUp are
	/// passed to and received from the sibling screens, so the bob continues across screen changes.
	/// </summary>
	private float m_addTime = 0f;

	/// <summary>
	/// Length of one half cycle of the bob, in seconds.
	/// </summary>
	private float m_TotalTime = 2.5f;

	/// <summary>
	/// Direction of the current half cycle. True moves the icon up from rest, and false brings it
	/// back down.
	/// </summary>
	private bool m_isUp = true;

	private bool m_isAddTrue = false;

	/// <summary>
	/// Countdown before the result popup opens. playAnimationLeftTime acts once, on the frame it
	/// reaches zero.
	/// </summary>
	private float m_leftPlayTime = 0f;

	private float m_leftTipsTime = 0f;

	/// <summary>
	/// Popup lines and their positions, kept as parallel lists. Every line added to m_strAttr gets
	/// one entry in listPos at the same index, and both are cleared together.
	/// </summary>
	private List<string> m_strAttr = new List<string>();

	private List<Vector2> listPos = new List<Vector2>();

	/// <summary>
	/// Plus icon shown only in the empty view. Tapping it runs iconOnClick.
	/// </summary>
	private UIIcon m_addIcon = null;

	/// <summary>
	/// Guide effects loaded by showEmptyItemInfo and destroyed by showEuipInfo when an item is
	/// drawn.
	/// </summary>
	private UIObject3D m_yinDao_1 = null;

	private UIObject3D m_yinDao_2 = null;

	/// <summary>
	/// Left and right arrows that step through m_equiplist. They are hidden in the empty view.
	/// </summary>
	private UIButton m_zouQie = null;

	private UIButton m_youQie = null;

	/// <summary>
	/// Text line showing the item's quality value, built in showEuipInfo.
	/// </summary>
	private UIText m_equipShuXing = null;

	private UIObject3D m_item_back_Obj = null;

	/// <summary>
	/// Distance along the camera's z axis that the intro pushes the camera forward and then slides
	/// it back.
	/// </summary>
	private float m_moveDir = 0.8f;

	/// <summary>
	/// Short hold, counted down by MoveCameraTime, during which the camera stays pushed forward. It
	/// is set from m_moveTotalCamera_time, which is 0.01 s.
	/// </summary>
	private float m_moveCamera_time = 0f;

	private float m_moveTotalCamera_time = 0.01f;

	/// <summary>
	/// Remaining time of the slide back. m_startMoveTotalCameraTime gives its full length of 0.4 s.
	/// </summary>
	private float m_startMoveCameraTime = 0f;

	private float m_startMoveTotalCameraTime = 0.4f;

	/// <summary>
	/// Distance the backdrop is lowered at the start of the intro and raised back during the slide.
	/// </summary>
	private float m_objMove = 15f;

	private UIIcon m_equipIcon = null;

	/// <summary>
	/// Whether the big icon may take taps. showEuipInfo rebinds the icon tap only while this is
	/// true.
	/// </summary>
	private bool m_canTouch = true;

	/// <summary>
	/// Equipment in the order the left and right arrows step through, rebuilt by SortEquip.
	/// </summary>
	private List<RoleItem.EquipItem> m_equiplist = new List<RoleItem.EquipItem>();

	/// <summary>
	/// List holding a single row with the partner portrait and the four equipment columns of one
	/// formation entry.
	/// </summary>
	private UIList m_chuanDaiList = null;

	/// <summary>
	/// Zero-based index of the formation entry shown in the row, or -1 when no entry is shown.
	/// ShowPartnerEquip sets it, and the up and down arrows move it.
	/// </summary>
	public int m_nIndex = -1;

	/// <summary>
	/// Slot type of the shown item within the row. Only ShowPartnerEquip assigns it, when a column
	/// holds m_Item, and nothing resets it to NULL afterward. This is why the up and down arrows
	/// and OnPartnerChange keep looking up the same slot type across entries.
	/// </summary>
	private FormationManager.FormationPosType m_item_posType = FormationManager.FormationPosType.NULL;

	/// <summary>
	/// Slot chosen for filling from this screen, where a NULL type means none. ShowPartnerEquip
	/// clears it and ListOnIconEmptyClick sets it.
	/// </summary>
	private FormationManager.FormationPosData m_posdata = new FormationManager.FormationPosData();

	private UIImage m_GaiZaoRed = null;

	/// <summary>
	/// Star images for each equipment column. Row i holds five images for the five-star layout, and
	/// only indices 0 to 2 of the three-star array are ever filled.
	/// </summary>
	private UIImage[][] m_starWuImage = new UIImage[4][];

	private UIImage[][] m_starSanImage = new UIImage[4][];

	/// <summary>
	/// The "up" effect object, present only while another level can be reached. Each redraw
	/// destroys it first.
	/// </summary>
	private UIObject3D m_obj = null;

	private bool m_can_showQHJL = true;

	/// <summary>
	/// Popup position for attribute lines, 135 to the right of and 20 below the stat title's
	/// initial position. It is set in showEuipInfo.
	/// </summary>
	private float xPos = 0f;

	private float yPos = 0f;

	/// <summary>
	/// Success effect, loaded again on each upgrade reply.
	/// </summary>
	private UIObject3D m_success = null;

	/// <summary>
	/// Upgrade results that have been received but not yet merged. showEquipShuXing empties it.
	/// </summary>
	private List<ItemEquiQianghuaShuXing> m_ItemEquiQianghuaShuXing = new List<ItemEquiQianghuaShuXing>();

	internal float m_StartTime = 0f;

	/// <summary>
	/// Stat number text. Its m_UserData carries the level still waiting for the count-up, and its
	/// text may hold a coloured '+delta' after a '#'.
	/// </summary>
	private UIText m_txtattrTitle = null;

	private UIText m_txtAttrName = null;

	private bool m_chargeItemShuXing = false;

	/// <summary>
	/// Remaining time of the 0.5 s pop and count-up of the stat number. ShuXingScale counts it
	/// down.
	/// </summary>
	private float m_SuoFangTime = 0f;

	/// <summary>
	/// Uuid of the item the running pop belongs to. It is emptied when the pop ends.
	/// </summary>
	private string m_uuidSuoFan = "";

	/// <summary>
	/// Builds the panel, caches its widgets, binds callbacks, subscribes to partner, equipment and
	/// money events and to reply 6158, sorts the equipment list and attaches the shared money bar.
	/// No item is drawn here, since setData, SetEquip, ShowTaskEquip or showEmptyItemInfo fill the
	/// view.
	/// </summary>
	protected override void OnCreate()
	{
		// Records this screen in the skip history. OnClickClose goes back through
		// skipBackExcludeMain.
		GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2, true);
		// Four equipment columns with five star images each. The three-star row uses only the
		// first three slots of its arrays.
		for (int i = 0; i < 4; i++)
		{
			this.m_starWuImage[i] = new UIImage[5];
			this.m_starSanImage[i] = new UIImage[5];
		}
		this.m_uiPanel = UIManager.CreatePanel("ui/uiequipgaizao.xml");
		UIButton closeButton = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (closeButton != null)
		{
			closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		}
		this.m_gaiZao = (UIButton)this.m_uiPanel.SetCallBack("btngaizao", new UIManager.UICallBackDelegate(this.OnButtonQianghua), UIObject.UIObjectType.Button, 1u);
		this.m_gaiZao5 = (UIButton)this.m_uiPanel.SetCallBack("btngaizao5", new UIManager.UICallBackDelegate(this.OnButtonQianghua), UIObject.UIObjectType.Button, 5u);
		this.m_qianHua = (UIButton)this.m_uiPanel.SetCallBack("btnpartnerlist", new UIManager.UICallBackDelegate(this.OnButtonQianghuaUi), UIObject.UIObjectType.Button, null);
		this.m_jiangLian = (UIButton)this.m_uiPanel.SetCallBack("btnpartnerchips", new UIManager.UICallBackDelegate(this.OnButtonJingLianUi), UIObject.UIObjectType.Button, null);
		this.m_shengXing = (UIButton)this.m_uiPanel.SetCallBack("btnpartnershengxing", new UIManager.UICallBackDelegate(this.OnButtonAdvance), UIObject.UIObjectType.Button, null);
		this.m_shuXing = (UIButton)this.m_uiPanel.SetCallBack("btn_shuxing", new UIManager.UICallBackDelegate(this.OnButtonShuXing), UIObject.UIObjectType.Button, null);
		this.m_daiDing = (UIButton)this.m_uiPanel.SetCallBack("btn_daiding0", new UIManager.UICallBackDelegate(this.OnButtonDaiDing), UIObject.UIObjectType.Button, null);
		this.m_qianHuaText = (UIText)this.m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text);
		this.m_jiangLianText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text);
		this.m_shengXingText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbsx", UIObject.UIObjectType.Text);
		this.m_shuXingText = (UIText)this.m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text);
		this.m_daiDingText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text);
		this.m_txtattrTitle = (UIText)this.m_uiPanel.GetObject("txtattr", UIObject.UIObjectType.Text);
		// 0 in m_UserData means there is no level waiting to be animated. After a refresh it holds
		// the new level, which showItemShuXing and ShuXingScale read back.
		this.m_txtattrTitle.m_UserData = 0u;
		this.m_txtAttrName = (UIText)this.m_uiPanel.GetObject("txtattrshuxing", UIObject.UIObjectType.Text);
		// The daiding tab gets the grey skin and state 2, and its label is hidden.
		this.m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
		this.m_daiDing.SetState(2);
		this.m_daiDingText.SetVisible(false);
		this.m_chuanDaiList = (UIList)this.m_uiPanel.GetObject("chuanDai", UIObject.UIObjectType.List);
		// The list only ever holds one row, so scrolling is switched off.
		this.m_chuanDaiList.m_bRollEnable = false;
		this.m_taiZi = (UIObject3D)this.m_uiPanel.GetObject("commonbgbg", UIObject.UIObjectType.Object3D);
		if (this.m_taiZi != null)
		{
			this.m_taiZi.LoadUIEffect(20u, 0f);
		}
		// An equipment refresh redraws the item with the count-up, and a partner change reads the
		// shown formation slot again.
		base.RegEvent(EventManager.EventType.PartnerChange, new EventManager.EventCallBackDelegate(this.OnPartnerChange));
		base.RegEvent(EventManager.EventType.RefreshEquip, new EventManager.EventCallBackDelegate(this.OnRefreshEquip));
		base.Register(6158, new Network.NetworkMessageCallBack(this.OnGaizaoResult));
		base.RegEvent(EventManager.EventType.MoneyChange, new EventManager.EventCallBackDelegate(this.OnRefreshMoney));
		this.m_GaiZaoRed = (UIImage)this.m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image);
		this.m_GaiZaoRed.SetVisible(false);
		this.m_item_back_Obj = (UIObject3D)this.m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D);
		this.m_item_back_Obj.LoadUIEffect(94u, 0f);
		// Stores the backdrop's rest position. The camera intro offsets and restores it relative
		// to this value.
		this.m_item_back_Obj.GetWorldPosition(out this.m_objVec.x, out this.m_objVec.y);
		// Hidden until showEmptyItemInfo shows the plus icon for an empty slot.
		this.m_addIcon = (UIIcon)this.m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon);
		this.m_addIcon.SetVisible(false);
		UIIcon uIIcon = (UIIcon)this.m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
		if (uIIcon != null)
		{
			uIIcon.SetVisible(false);
			this.m_equipIcon = uIIcon;
			// Copied field by field into a new UIRect, so later SetRect calls on the icon's own
			// rectangle during the bob leave this rest rectangle as it was.
			this.m_rectIcon = new UIRect();
			this.m_rectIcon.m_fLeft = uIIcon.m_Rect.m_fLeft;
			this.m_rectIcon.m_fRight = uIIcon.m_Rect.m_fRight;
			this.m_rectIcon.m_fTop = uIIcon.m_Rect.m_fTop;
			this.m_rectIcon.m_fBottom = uIIcon.m_Rect.m_fBottom;
		}
		this.m_zouQie = (UIButton)this.m_uiPanel.GetObject("btn_zuojiantou", UIObject.UIObjectType.Button);
		this.m_youQie = (UIButton)this.m_uiPanel.GetObject("btn_youjiantou", UIObject.UIObjectType.Button);
		this.m_equipShuXing = (UIText)this.m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Text);
		this.m_zouQie.m_pCallBack = new UIManager.UICallBackDelegate(this.zouButtonOnclick);
		this.m_youQie.m_pCallBack = new UIManager.UICallBackDelegate(this.youButtonOnclick);
		this.m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonMain), UIObject.UIObjectType.TypeMax, null);
		// Sorted now so the left and right arrows have an order before the first item is drawn.
		this.SortEquip();
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
		list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// Sets up the shared money bar with level, power, money and diamonds, and attaches it to
		// this panel.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(list, 250f, -5f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(this.m_uiPanel);
	}

	internal void moveOver()
	{
		Debug.Log("zhe qiangHuang ui move over exp");
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	/// <summary>
	/// The countdown helpers do nothing while their own timer is zero. iconMoveScale runs every
	/// frame once m_moveIcon is set.
	/// </summary>
	internal override void OnUpdate()
	{
		this.MoveCameraTime();
		this.StartMoveCameraTime();
		this.animationStop();
		this.iconMoveScale();
		this.playAnimationLeftTime();
		this.leftTipsTime();
		this.jiSuanShowShuXing();
		this.ShuXingScale();
	}

	private void jiSuanShowShuXing()
	{
		if (GameRoot.m_fTimeSinceGameStart - this.m_StartTime > 1f)
		{
		}
	}

	/// <summary>
	/// Counts down the hold. Because StartMoveCameraTime runs right after this in OnUpdate, the
	/// frame that ends the hold already moves the camera back by that frame's share of the slide.
	/// </summary>
	private void MoveCameraTime()
	{
		if (this.m_moveCamera_time > 0f)
		{
			this.m_moveCamera_time -= GameRoot.m_fTimeSinceLastFrame;
			if (this.m_moveCamera_time <= 0f)
			{
				this.m_moveCamera_time = 0f;
				// When the short hold ends, this hands over to the 0.4 s slide handled in
				// StartMoveCameraTime.
				this.m_startMoveCameraTime = this.m_startMoveTotalCameraTime;
			}
		}
	}

	private void StartMoveCameraTime()
	{
		if (this.m_startMoveCameraTime > 0f)
		{
			this.m_startMoveCameraTime -= GameRoot.m_fTimeSinceLastFrame;
			// Clamping to zero still lets the code below run this frame with progress 1, which
			// puts camera and backdrop exactly at the end. Later frames skip the block.
			if (this.m_startMoveCameraTime <= 0f)
			{
				this.m_startMoveCameraTime = 0f;
			}
			// Linear progress from 0 to 1 over m_startMoveTotalCameraTime. Halfway through (0.2 s
			// of 0.4 s) the camera is 0.4 back from m_vec, and it ends exactly at the position it
			// had before setData.
			float cameraOffset = (this.m_startMoveTotalCameraTime - this.m_startMoveCameraTime) / this.m_startMoveTotalCameraTime * this.m_moveDir;
			Vector3 position = new Vector3(this.m_vec.x, this.m_vec.y, this.m_vec.z - cameraOffset);
			Camera.mainCamera.transform.position = position;
			float objOffset = (this.m_startMoveTotalCameraTime - this.m_startMoveCameraTime) / this.m_startMoveTotalCameraTime * this.m_objMove;
			// The backdrop rises with the same progress. At 0.2 s into the slide it sits 7.5 above
			// its lowered position.
			this.m_item_back_Obj.SetPosition(this.m_objVec.x, this.m_objVec.y + objOffset);
		}
	}

	private void leftTipsTime()
	{
		if (this.m_leftTipsTime > 0f)
		{
			this.m_leftTipsTime -= GameRoot.m_fTimeSinceLastFrame;
			if (this.m_leftTipsTime <= 0f)
			{
				this.m_leftTipsTime = 0f;
			}
		}
	}

	/// <summary>
	/// Fires once when m_leftPlayTime crosses zero. Any popup still open is destroyed first, so the
	/// new popup replaces it.
	/// </summary>
	private void playAnimationLeftTime()
	{
		if (this.m_leftPlayTime > 0f)
		{
			this.m_leftPlayTime -= GameRoot.m_fTimeSinceLastFrame;
			if (this.m_leftPlayTime <= 0f)
			{
				this.m_leftPlayTime = 0f;
				if (IGameUI<UIMessageListQiangHua>.Instance(false) != null)
				{
					IGameUI<UIMessageListQiangHua>.Instance(false).DestroyController();
				}
				// Captures the uuid now, so the end-of-popup callback can tell whether the player
				// has switched items since then.
				string uuid = this.m_Item.m_uuid;
				List<UIManager.UICallBackDelegate> list = new List<UIManager.UICallBackDelegate>();
				list.Add(delegate
				{
					this.ShuXingMoveOver(uuid);
				});
				IGameUI<UIMessageListQiangHua>.Instance(true).ShowList(this.m_strAttr, this.listPos, list);
				// Both lists are emptied after being handed to the popup, so the next reply starts
				// a fresh set of lines.
				this.m_strAttr.Clear();
				this.listPos.Clear();
				this.m_leftTipsTime = 1.5f + this.m_strAttr.Count * 0.2f;
			}
		}
	}

	private void animationStop()
	{
		if (!this.m_isAddTrue)
		{
			this.m_isAddTrue = true;
		}
	}

	private void iconMoveScale()
	{
		if (this.m_moveIcon == null)
		{
			return;
		}
		// Clamped so the last frame of a half cycle lands exactly on offset m_moveDIr before the
		// direction flips.
		this.m_addTime += GameRoot.m_fTimeSinceLastFrame;
		if (this.m_addTime >= this.m_TotalTime)
		{
			this.m_addTime = this.m_TotalTime;
		}
		// Cosine ease from 0 to m_moveDIr over m_TotalTime. At 1.25 s of 2.5 s the offset is 15 *
		// 0.5 = 7.5. Going up it subtracts the offset from the rest position. Going down it starts
		// 15 above and returns to rest, so the icon bobs without a jump.
		float offset = this.m_moveDIr * (-0.5f * ((float)Math.Cos((double)(3.14159274f * this.m_addTime / this.m_TotalTime)) - 1f));
		UIRect uIRect = new UIRect();
		if (this.m_isUp)
		{
			uIRect.m_fLeft = this.m_rectIcon.m_fLeft;
			uIRect.m_fRight = this.m_rectIcon.m_fRight;
			uIRect.m_fTop = this.m_rectIcon.m_fTop - offset;
			uIRect.m_fBottom = this.m_rectIcon.m_fBottom - offset;
		}
		else
		{
			uIRect.m_fLeft = this.m_rectIcon.m_fLeft;
			uIRect.m_fRight = this.m_rectIcon.m_fRight;
			uIRect.m_fTop = this.m_rectIcon.m_fTop + offset - this.m_moveDIr;
			uIRect.m_fBottom = this.m_rectIcon.m_fBottom + offset - this.m_moveDIr;
		}
		// At the end of each half cycle the direction flips and the timer restarts, so the bob
		// loops for as long as m_moveIcon is set.
		if (this.m_addTime >= this.m_TotalTime)
		{
			if (this.m_isUp)
			{
				this.m_isUp = false;
			}
			else
			{
				this.m_isUp = true;
			}
			this.m_addTime = 0f;
		}
		this.m_moveIcon.m_Rect.SetRect(uIRect);
		UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
	}

	private void OnClickClose()
	{
		// Closing while guide list 73 is running completes it and starts guide list 0.
		if (GuideManager.GetGuideListID() == 73u)
		{
			GuideManager.CompleteGuide(73u);
			GuideManager.StartGuideList(0u, false);
		}
		GameUIManager.skipBackExcludeMain();
		IGameUI<ItemEquiQianghua>.Close(false);
	}

	private void OnButtonQianghuaUi()
	{
		if (this.m_bTableSound)
		{
		}
		// With no item nothing happens, so tab states stay as they were. SetEquip and setData also
		// call this to draw the chosen item.
		if (this.m_Item != null)
		{
			this.m_qianHua.SetState(2);
			this.m_jiangLian.SetState(0);
			this.m_shengXing.SetState(0);
			this.m_shuXing.SetState(0);
			this.showEuipInfo();
		}
	}

	private void OnButtonJingLianUi()
	{
		if (this.m_bTableSound)
		{
		}
		// If open limit 18 is not reached, the level or VIP tip shows and the tab states are left
		// untouched.
		if (!OpenLimit.TipsLevelOrVipInsufficient(18u))
		{
			return;
		}
		this.m_qianHua.SetState(0);
		this.m_jiangLian.SetState(2);
		this.m_shengXing.SetState(0);
		this.m_shuXing.SetState(0);
		if (this.m_Item != null)
		{
			// The refine screen gets the item, the current bob time and direction, and true to run
			// its camera intro. With no item it opens on its own empty view. This screen then
			// closes.
			IGameUI<ItemEquipJinglian>.Instance(true).setData(this.m_Item, this.m_addTime, this.m_isUp, true);
		}
		else
		{
			IGameUI<ItemEquipJinglian>.Instance(true).showEmptyItemInfo(true);
		}
		IGameUI<ItemEquiQianghua>.Close(false);
	}

	private void OnButtonShengXingUi()
	{
		if (this.m_bTableSound)
		{
		}
		// Same hand-off as the refine tab, but gated by open limit 54 and passing false, so the
		// star screen runs no camera intro.
		if (!OpenLimit.TipsLevelOrVipInsufficient(54u))
		{
			return;
		}
		this.m_qianHua.SetState(0);
		this.m_jiangLian.SetState(0);
		this.m_shengXing.SetState(2);
		if (this.m_Item != null)
		{
			IGameUI<ItemEquipShengXing>.Instance(true).setData(this.m_Item, this.m_addTime, this.m_isUp, false);
		}
		else
		{
			IGameUI<ItemEquipShengXing>.Instance(true).showEmptyItemInfo(true);
		}
		IGameUI<ItemEquiQianghua>.Close(false);
	}

	private void OnButtonQianghua()
	{
		// The guide step completes on every press while 'renwugaizao' is the current guide. This
		// happens before the item and money checks, so it completes even when no request is sent.
		if (GuideManager.IsCurrentGuide("renwugaizao"))
		{
			GuideManager.CompleteGuide(64u);
			GuideManager.StartGuideList(0u, false);
		}
		if (this.m_Item == null)
		{
			TipsManage.ShowTips(StringManager.GetString("QIANGHUA_EMPTY_TIPS_1"), 2f, false);
			return;
		}
		uint qHMaxLevel = ItemEquipQHMoney.GetQHMaxLevel();
		// The request is not sent at or above the upgrade level cap.
		if (this.m_Item.m_uLevel >= qHMaxLevel)
		{
			TipsManage.ShowTips(StringManager.GetString("GAIZAO_UPROLELEVEL"), 2f, false);
			return;
		}
		// Checks the cost of the next level against current money. If money is short, the request
		// is not sent and the get-way screen for commodity 50001 opens instead.
		if (ItemEquipQHMoney.GetMoney(this.m_Item.m_uLevel + 1u, this.m_Item.m_Config.m_uQuality) > RoleInfo.m_uMoney)
		{
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(50001u);
			if (commodity != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			}
			return;
		}
		// times comes from the pressed button's user data: 1 for btngaizao and 5 for btngaizao5,
		// as set in OnCreate.
		Network.Send(new CS_EquipQianghua
		{
			uuid = this.m_Item.m_uuid,
			times = (uint)UIManager.m_pSender.m_UserData
		});
	}

	internal void OnRefreshMoney()
	{
	}

	/// <summary>
	/// Handles an upgrade reply. It loads the success effect again, plays the sound, works out the
	/// first-attribute gain from the item's level table, queues it and merges the queue into popup
	/// lines. m_Item's level is read as already raised by this reply.
	/// </summary>
	private void OnGaizaoResult(GaldevioPacket pak)
	{
		if (this.m_success != null)
		{
			this.m_success.Destroy();
			this.m_success = null;
		}
		this.m_success = (UIObject3D)this.m_uiPanel.GetObject("success", UIObject.UIObjectType.Object3D);
		this.m_success.LoadUIEffect(75u, 0f);
		SC_EquipQianghuaRet sC_EquipQianghuaRet = new SC_EquipQianghuaRet(pak);
		if (sC_EquipQianghuaRet != null && this.m_Item.m_uuid == sC_EquipQianghuaRet.uuid)
		{
		}
		AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio", false);
		ItemEquiQianghuaShuXing itemEquiQianghuaShuXing = new ItemEquiQianghuaShuXing();
		itemEquiQianghuaShuXing.m_bjtimes = sC_EquipQianghuaRet.bjtimes;
		itemEquiQianghuaShuXing.m_uplevel = sC_EquipQianghuaRet.uplevel;
		itemEquiQianghuaShuXing.m_AttrTemp = new List<AttrShuXing>();
		// Attribute tables are indexed by level minus one. Subtracting uplevel gives the stat as
		// it was before this result, so the difference below is the gain from this one request.
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, this.m_Item.m_uLevel - sC_EquipQianghuaRet.uplevel - 1u, null, 0u);
		// For example, an item now at level 7 after uplevel 2 is read at table indices 4 and 6,
		// which are the stats of levels 5 and 7, so the recorded gain covers both levels.
		List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, this.m_Item.m_uLevel - 1u, null, 0u);
		// Only the first attribute is compared, and only a positive change with the same attribute
		// name is recorded.
		if (attributeListDesc.Count > 0 && attributeListDesc2.Count > 0 && attributeListDesc[0].m_strAttrName == attributeListDesc2[0].m_strAttrName && (double)(attributeListDesc2[0].m_fValue - attributeListDesc[0].m_fValue) > 0.0)
		{
			itemEquiQianghuaShuXing.m_AttrTemp.Add(new AttrShuXing
			{
				m_strAttrName = attributeListDesc2[0].m_strAttrName,
				m_fValue = attributeListDesc2[0].m_fValue - attributeListDesc[0].m_fValue
			});
		}
		// Results pile up here until showEquipShuXing merges them into one popup.
		this.m_ItemEquiQianghuaShuXing.Add(itemEquiQianghuaShuXing);
		this.m_StartTime = GameRoot.m_fTimeSinceGameStart;
		this.showEquipShuXing();
	}

	/// <summary>
	/// Replaces any queued popup lines with the given tips, each placed at Vector2.zero. If one of
	/// them contains the GAIZHAO_EQUIP_TIPS1 text, showEquipShuXing later skips its own success,
	/// level and crit lines.
	/// </summary>
	internal void gaiZaoDaShi(List<string> strTips)
	{
		this.listPos.Clear();
		this.m_strAttr.Clear();
		for (int i = 0; i < strTips.Count; i++)
		{
			this.m_strAttr.Add(strTips[i]);
			Vector2 item = Vector2.zero;
			this.listPos.Add(item);
		}
	}

	/// <summary>
	/// Appends to m_strAttr and listPos instead of clearing them, so lines placed by gaiZaoDaShi
	/// stay first. The order is crit marker, success line, crit count, then one line per merged
	/// attribute.
	/// </summary>
	private void showEquipShuXing()
	{
		if (this.m_ItemEquiQianghuaShuXing.Count < 1)
		{
			return;
		}
		// A value just above zero makes playAnimationLeftTime show the popup on the next frame.
		this.m_leftPlayTime = 0.001f;
		ItemEquiQianghuaShuXing itemEquiQianghuaShuXing = new ItemEquiQianghuaShuXing();
		itemEquiQianghuaShuXing.m_bjtimes = 0;
		itemEquiQianghuaShuXing.m_uplevel = 0;
		itemEquiQianghuaShuXing.m_AttrTemp = new List<AttrShuXing>();
		// Sums crit counts and level gains over all pending results, and merges attribute gains
		// that share a name. For example, +10 ATK and +12 ATK become one +22 ATK line.
		for (int i = 0; i < this.m_ItemEquiQianghuaShuXing.Count; i++)
		{
			itemEquiQianghuaShuXing.m_bjtimes += this.m_ItemEquiQianghuaShuXing[i].m_bjtimes;
			itemEquiQianghuaShuXing.m_uplevel += this.m_ItemEquiQianghuaShuXing[i].m_uplevel;
			for (int j = 0; j < this.m_ItemEquiQianghuaShuXing[i].m_AttrTemp.Count; j++)
			{
				bool found = false;
				for (int attrIndex = 0; attrIndex < itemEquiQianghuaShuXing.m_AttrTemp.Count; attrIndex++)
				{
					if (this.m_ItemEquiQianghuaShuXing[i].m_AttrTemp[j].m_strAttrName == itemEquiQianghuaShuXing.m_AttrTemp[attrIndex].m_strAttrName)
					{
						found = true;
						itemEquiQianghuaShuXing.m_AttrTemp[attrIndex].m_fValue += this.m_ItemEquiQianghuaShuXing[i].m_AttrTemp[j].m_fValue;
						break;
					}
				}
				if (!found)
				{
					AttrShuXing mergedAttr = new AttrShuXing
					{
						m_strAttrName = this.m_ItemEquiQianghuaShuXing[i].m_AttrTemp[j].m_strAttrName,
						m_fValue = this.m_ItemEquiQianghuaShuXing[i].m_AttrTemp[j].m_fValue
					};
					itemEquiQianghuaShuXing.m_AttrTemp.Add(mergedAttr);
				}
			}
		}
		bool hasGaizaoTips = false;
		// If gaiZaoDaShi already queued a line containing GAIZHAO_EQUIP_TIPS1, the success, level
		// and crit lines are left out and only the attribute lines are added.
		for (int k = 0; k < this.m_strAttr.Count; k++)
		{
			if (this.m_strAttr[k].Contains(StringManager.GetString("GAIZHAO_EQUIP_TIPS1")))
			{
				hasGaizaoTips = true;
				break;
			}
		}
		if (!hasGaizaoTips)
		{
			if (itemEquiQianghuaShuXing.m_bjtimes > 0)
			{
				this.m_strAttr.Add("#pgaizao_baoji#P");
				Vector2 linePos = Vector2.zero;
				this.listPos.Add(linePos);
			}
			// For example, two queued replies with uplevel 1 and 2 and crit counts 1 and 0 give
			// the crit marker, a success line ending in 3, and a crit line ending in x1. With
			// uplevel 0 only the plain success line is added.
			if (itemEquiQianghuaShuXing.m_uplevel > 0)
			{
				this.m_strAttr.Add(StringManager.GetString("GAIZAOSUCCESS") + " " + StringManager.GetString("DAZAOLEVEL") + StringManager.GetString("UPGRADE") + itemEquiQianghuaShuXing.m_uplevel);
				Vector2 linePos = Vector2.zero;
				this.listPos.Add(linePos);
			}
			else
			{
				this.m_strAttr.Add(StringManager.GetString("GAIZAOSUCCESS"));
				Vector2 linePos = Vector2.zero;
				this.listPos.Add(linePos);
			}
			if (itemEquiQianghuaShuXing.m_bjtimes > 0)
			{
				this.m_strAttr.Add(string.Concat(new object[]
				{
					"#cff9600",
					StringManager.GetString("BAOJI"),
					"x",
					itemEquiQianghuaShuXing.m_bjtimes
				}));
				Vector2 linePos = Vector2.zero;
				this.listPos.Add(linePos);
			}
		}
		// Each attribute line uses quality colour 2, the localised text of the upper-cased
		// attribute key, a '+', and the gain formatted by GameCommon.changeShuXin.
		for (int l = 0; l < itemEquiQianghuaShuXing.m_AttrTemp.Count; l++)
		{
			this.m_strAttr.Add(GameCommon.GetQualityColor(2u) + StringManager.GetString(itemEquiQianghuaShuXing.m_AttrTemp[l].m_strAttrName.ToUpper()) + "+" + GameCommon.changeShuXin(itemEquiQianghuaShuXing.m_AttrTemp[l].m_fValue));
			// Attribute lines get a position next to the stat title (set in showEuipInfo). Every
			// other line uses Vector2.zero.
			Vector2 linePos = new Vector2(this.xPos, this.yPos);
			this.listPos.Add(linePos);
		}
		// Emptied so the same results are not shown again by the next reply.
		this.m_ItemEquiQianghuaShuXing.Clear();
	}

	private void setBtnState(bool enable)
	{
		// Switches the two upgrade buttons and the icon tap together, so the equipment cannot be
		// changed while upgrades are blocked.
		if (enable)
		{
			this.m_gaiZao.SetState(0);
			this.m_gaiZao5.SetState(0);
			this.m_equipIcon.m_pCallBack = new UIManager.UICallBackDelegate(this.iconOnClick);
			// m_canTouch records the choice, so a later showEuipInfo does not rebind the icon tap
			// while upgrades are blocked.
			this.m_canTouch = true;
		}
		else
		{
			this.m_gaiZao5.SetState(2);
			this.m_gaiZao.SetState(2);
			this.m_equipIcon.m_pCallBack = null;
			this.m_canTouch = false;
		}
	}

	private void OnRefreshEquip()
	{
		// Guide step 19 completes on this refresh. Guide list 73, which OnClickClose completes,
		// then starts if it exists.
		if (GuideManager.IsCurrentGuide("zhuangbeiqianghua03"))
		{
			GuideManager.CompleteGuide(19u);
			if (GuideManager.GuideExist(73u))
			{
				GuideManager.StartGuideList(73u, false);
			}
		}
		// Marks that this refresh follows an upgrade, so showEuipInfo keeps the old number for the
		// count-up instead of writing the new stat straight away.
		this.m_chargeItemShuXing = true;
		this.showEuipInfo();
	}

	/// <summary>
	/// Redraws the whole view from m_Item, which must not be null. Guide effects are removed,
	/// arrows and info backgrounds show, then the title, level, quality line, big icon, first
	/// attribute with next-level gain, cost, red dot, formation row and tab skins are set.
	/// m_chargeItemShuXing decides whether the stat number is written now or left for the count-up,
	/// and it is reset at the end.
	/// </summary>
	private void showEuipInfo()
	{
		if (this.m_yinDao_1 != null)
		{
			this.m_yinDao_1.Destroy();
			this.m_yinDao_1 = null;
		}
		if (this.m_yinDao_2 != null)
		{
			this.m_yinDao_2.Destroy();
			this.m_yinDao_2 = null;
		}
		this.m_zouQie.SetVisible(true);
		this.m_youQie.SetVisible(true);
		this.m_addIcon.SetVisible(false);
		UIObject3D uIObject3D = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D2 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
		uIObject3D.SetVisible(true);
		uIObject3D2.SetVisible(true);
		UIImage infoBgImage0 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
		infoBgImage0.SetVisible(true);
		UIImage infoBgImage1 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
		infoBgImage1.SetVisible(true);
		UIImage infoBgImage2 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
		infoBgImage2.SetVisible(true);
		UIImage infoBgImageZs = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
		infoBgImageZs.SetVisible(true);
		// The up effect is destroyed here and created again further down only when the next level
		// is still within the cap.
		if (this.m_obj != null)
		{
			this.m_obj.Destroy();
			this.m_obj = null;
		}
		string shuXingText = "";
		string equipPos = this.m_Item.m_Config.m_strEquipPos;
		if (equipPos != null)
		{
			if (!(equipPos == "weapon"))
			{
				if (!(equipPos == "body"))
				{
					if (!(equipPos == "head"))
					{
						if (equipPos == "gridle")
						{
							shuXingText = StringManager.GetString("BAG_SHUXING4");
						}
					}
					else
					{
						shuXingText = StringManager.GetString("BAG_SHUXING3");
					}
				}
				else
				{
					shuXingText = StringManager.GetString("BAG_SHUXING2");
				}
			}
			else
			{
				shuXingText = StringManager.GetString("BAG_SHUXING1");
			}
		}
		// The quality line reads Item.m_nZiZhi at quality minus one, so quality 1 uses entry 0.
		shuXingText = string.Concat(new object[]
		{
			GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality),
			StringManager.GetString("ZIZHI"),
			":",
			Item.m_nZiZhi[(int)(this.m_Item.m_Config.m_uQuality - 1u)]
		});
		this.m_equipShuXing.SetText(shuXingText);
		this.m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality) + this.m_Item.m_Config.m_strName);
		// Shows the level against the cap, so level 7 appears as '7/' followed by
		// ItemEquipQHMoney.GetQHMaxLevel().
		this.m_uiPanel.SetText("attrlv1", string.Concat(new object[]
		{
			StringManager.GetString("LEVEL"),
			":#cffd700",
			this.m_Item.m_uLevel.ToString(),
			"/",
			ItemEquipQHMoney.GetQHMaxLevel()
		}));
		if (this.m_equipIcon != null)
		{
			this.m_equipIcon.SetVisible(true);
			string name = this.m_Item.m_Config.m_strIcon + "_Big";
			this.m_equipIcon.Load(name);
			// The big icon becomes the object the idle bob moves.
			this.m_moveIcon = this.m_equipIcon;
			if (this.m_canTouch)
			{
				this.m_equipIcon.m_pCallBack = new UIManager.UICallBackDelegate(this.iconOnClick);
			}
		}
		string attrText = "";
		// The stat at the current level comes from index level minus one, and the next level's
		// stat from index level. With 100 now and 112 next, attrText becomes '100#c66cd00+12'. At
		// full upgrade only '100' remains.
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, this.m_Item.m_uLevel - 1u, null, 0u);
		if (attributeListDesc.Count > 0)
		{
			attrText = GameCommon.changeShuXin(attributeListDesc[0].m_fValue);
			this.m_txtAttrName.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()));
		}
		this.m_uiPanel.SetText("attrlvTips2MAX", "");
		uint money = ItemEquipQHMoney.GetMoney(this.m_Item.m_uLevel + 1u, this.m_Item.m_Config.m_uQuality);
		// A cost of 0 for the next level is treated as fully upgraded. The cost shows 0 and the
		// max label appears.
		if (money == 0u)
		{
			this.m_uiPanel.SetText("txtusemoney", "0");
			this.m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("QIANGHUA_MAX"));
			this.m_uiPanel.SetText("attrlv2", "");
		}
		else
		{
			// Even with a nonzero cost, the '+1' marker and the up effect stay off once the next
			// level would pass the cap.
			if (this.m_Item.m_uLevel + 1u > ItemEquipQHMoney.GetQHMaxLevel())
			{
				this.m_uiPanel.SetText("attrlv2", "");
			}
			else
			{
				this.m_uiPanel.SetText("attrlv2", "#c66cd00（+1）");
				if (this.m_obj == null)
				{
					this.m_obj = (UIObject3D)this.m_uiPanel.GetObject("up", UIObject.UIObjectType.Object3D);
					this.m_obj.LoadUIEffect(120u, 0f);
				}
			}
			List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, this.m_Item.m_uLevel, null, 0u);
			if (attributeListDesc2.Count > 0)
			{
				attrText = attrText + "#c66cd00+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue - attributeListDesc[0].m_fValue);
			}
			// The cost is green when affordable and red when it exceeds the current money.
			string moneyColor = (money <= RoleInfo.m_uMoney) ? Item.GetColor(Item.ColorType.Green) : Item.GetColor(Item.ColorType.Red);
			this.m_uiPanel.SetText("txtusemoney", "#" + moneyColor + money);
		}
		this.m_SuoFangTime = 0f;
		// Redraws that do not follow an upgrade, such as a tab press, an arrow or an item switch,
		// show the final number at once and leave no level pending.
		if (!this.m_chargeItemShuXing)
		{
			this.m_txtattrTitle.SetText(attrText);
			this.m_txtattrTitle.m_UserData = 0u;
			this.m_txtattrTitle.SetFontScale(1f);
		}
		else
		{
			// When a popup instance exists, showItemShuXing first writes any level still pending
			// in m_UserData, so the number kept below is that level's stat.
			if (IGameUI<UIMessageListQiangHua>.Instance(false) != null)
			{
				this.showItemShuXing();
			}
			// Keeps only the plain number before the first '#', dropping the coloured "+delta".
			// The new level goes into m_UserData so the count-up can animate toward it.
			string[] parts = this.m_txtattrTitle.m_strText.Split(new char[]
			{
				'#'
			});
			if (parts.Length > 0)
			{
				this.m_txtattrTitle.SetText(parts[0]);
			}
			this.m_txtattrTitle.m_UserData = this.m_Item.m_uLevel;
		}
		this.m_chargeItemShuXing = false;
		// Attribute popup lines are placed from these values, so the gain appears near the stat
		// number.
		this.xPos = this.m_txtattrTitle.m_fInitX + 135f;
		this.yPos = this.m_txtattrTitle.m_fInitY - 20f;
		if (RoleItem.CheckEquipQiangHua(this.m_Item.m_uuid))
		{
			this.m_GaiZaoRed.SetVisible(true);
		}
		else
		{
			this.m_GaiZaoRed.SetVisible(false);
		}
		// The formation row and tab skins are refreshed after the item texts. ShowPartnerEquip
		// sets m_item_posType and m_nIndex from the current item.
		this.ShowPartnerEquip();
		this.judgeShowBtn();
	}

	/// <summary>
	/// Shows or hides the row background and the up and down arrows together. Callbacks are bound
	/// only when showing, and checkLastOrFirst may hide an arrow again afterward.
	/// </summary>
	internal void ShowOrHideList(bool visible)
	{
		UIImage listBgImage = (UIImage)this.m_uiPanel.GetObject("youcelist_bg", UIObject.UIObjectType.Image);
		UIButton upButton = (UIButton)this.m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
		UIButton downButton = (UIButton)this.m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
		listBgImage.SetVisible(visible);
		upButton.SetVisible(visible);
		downButton.SetVisible(visible);
		if (visible)
		{
			upButton.m_pCallBack = delegate
			{
				this.UpOnclick();
			};
			downButton.m_pCallBack = delegate
			{
				this.DownOnclick();
			};
		}
	}

	internal void SetEquip(RoleItem.EquipItem item)
	{
		// Choosing the item already shown returns early, so nothing is redrawn and the tab states
		// stay as they are. A null item clears m_Item without drawing.
		if (this.m_Item != null && item.m_uuid == this.m_Item.m_uuid)
		{
			return;
		}
		this.m_Item = item;
		if (this.m_Item == null)
		{
			return;
		}
		// The flag is false while the view is changed from code and is set back to true afterward.
		this.m_bTableSound = false;
		this.OnButtonQianghuaUi();
		this.m_bTableSound = true;
	}

	/// <summary>
	/// Entry point used when another screen hands over an item. It stores the item, optionally
	/// starts the camera intro, draws the item through OnButtonQianghuaUi, then resumes the icon
	/// bob from the given time and direction. A null item returns before any drawing.
	/// </summary>
	internal void setData(RoleItem.EquipItem item, float addTime, bool isUp, bool isMoveCamera = false)
	{
		this.m_Item = item;
		if (this.m_Item == null)
		{
			return;
		}
		if (isMoveCamera)
		{
			// Pushes the camera forward by m_moveDir and the backdrop down by m_objMove right
			// away. After 0.01 s MoveCameraTime starts a 0.4 s slide back, and StartMoveCameraTime
			// measures that slide from the shifted m_vec and m_objVec stored here.
			this.m_moveCamera_time = this.m_moveTotalCamera_time;
			this.m_vec = Camera.mainCamera.transform.position;
			Vector3 position = new Vector3(this.m_vec.x, this.m_vec.y, this.m_vec.z + this.m_moveDir);
			Camera.mainCamera.transform.position = position;
			this.m_vec = new Vector3(this.m_vec.x, this.m_vec.y, this.m_vec.z + this.m_moveDir);
			this.m_item_back_Obj.SetPosition(this.m_objVec.x, this.m_objVec.y - this.m_objMove);
			this.m_objVec.y = this.m_objVec.y - this.m_objMove;
		}
		this.m_bTableSound = false;
		this.OnButtonQianghuaUi();
		this.m_bTableSound = true;
		this.m_addTime = addTime;
		this.m_isUp = isUp;
		// An addTime past the half cycle is clamped, so 3.0 becomes 2.5. The direction then flips
		// and the time restarts at 0, as in iconMoveScale.
		if (this.m_addTime >= this.m_TotalTime)
		{
			this.m_addTime = this.m_TotalTime;
		}
		// Same easing as iconMoveScale. It resumes the bob at the time and direction handed over
		// by the screen that was open before, so the icon does not jump when screens change.
		float offset = this.m_moveDIr * (-0.5f * ((float)Math.Cos((double)(3.14159274f * this.m_addTime / this.m_TotalTime)) - 1f));
		UIRect uIRect = new UIRect();
		if (this.m_isUp)
		{
			uIRect.m_fLeft = this.m_rectIcon.m_fLeft;
			uIRect.m_fRight = this.m_rectIcon.m_fRight;
			uIRect.m_fTop = this.m_rectIcon.m_fTop - offset;
			uIRect.m_fBottom = this.m_rectIcon.m_fBottom - offset;
		}
		else
		{
			uIRect.m_fLeft = this.m_rectIcon.m_fLeft;
			uIRect.m_fRight = this.m_rectIcon.m_fRight;
			uIRect.m_fTop = this.m_rectIcon.m_fTop + offset - this.m_moveDIr;
			uIRect.m_fBottom = this.m_rectIcon.m_fBottom + offset - this.m_moveDIr;
		}
		if (this.m_addTime >= this.m_TotalTime)
		{
			if (this.m_isUp)
			{
				this.m_isUp = false;
			}
			else
			{
				this.m_isUp = true;
			}
			this.m_addTime = 0f;
		}
		this.m_moveIcon.m_Rect.SetRect(uIRect);
		UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
	}

	/// <summary>
	/// m_equiplist is sorted again on each tap, so the left and right order reflects any formation
	/// change made from here.
	/// </summary>
	private void iconOnClick()
	{
		this.SortEquip();
		// With a formation row shown, tapping the icon fills the matching slot if it is empty. If
		// the slot is filled, or no row is shown, the full equipment list opens.
		if (this.m_chuanDaiList.m_ListElement.Count > 0)
		{
			FormationManager.PlayerFormationData formationPosData = FormationManager.GetFormationPosData(this.m_nIndex);
			if (formationPosData != null)
			{
				for (int i = 0; i < formationPosData.m_PosDataList.Count; i++)
				{
					if (formationPosData.m_PosDataList[i].m_type == this.m_item_posType)
					{
						// An empty uuid marks an empty slot.
						if (formationPosData.m_PosDataList[i].m_uuid.Length < 1)
						{
							this.ListOnIconEmptyClick(formationPosData.m_PosDataList[i], formationPosData.m_nIndex);
						}
						else
						{
							IGameUI<uiGaizaoQiangHuaCheck>.Instance(true).ShowEquipList();
						}
						break;
					}
				}
			}
		}
		else
		{
			IGameUI<uiGaizaoQiangHuaCheck>.Instance(true).ShowEquipList();
		}
	}

	/// <summary>
	/// Shows the empty-slot view. It clears m_Item and every item text, hides the info backgrounds,
	/// the up effect, the arrows and the level arrows, and shows the plus icon with the guide
	/// effects. It still rebuilds the formation row from m_nIndex, so the other slots stay visible.
	/// </summary>
	internal void showEmptyItemInfo(bool isMoveCamera = false)
	{
		this.m_Item = null;
		UIIcon uIIcon = (UIIcon)this.m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
		if (uIIcon != null)
		{
			uIIcon.UnLoad();
		}
		this.m_uiPanel.SetText("txttitle", "");
		this.m_uiPanel.SetText("attrlv1", "");
		this.m_uiPanel.SetText("txtattrshuxing", "");
		this.m_uiPanel.SetText("txtattr", "");
		this.m_uiPanel.SetText("attrlvTips2MAX", "");
		this.m_uiPanel.SetText("txtusemoney", "0");
		this.m_uiPanel.SetText("attrlv2", "");
		this.m_equipShuXing.SetText("");
		UIImage infoBgImage0 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
		infoBgImage0.SetVisible(false);
		UIImage infoBgImage1 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
		infoBgImage1.SetVisible(false);
		UIImage infoBgImage2 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
		infoBgImage2.SetVisible(false);
		UIImage infoBgImageZs = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
		infoBgImageZs.SetVisible(false);
		if (this.m_obj != null)
		{
			this.m_obj.Destroy();
			this.m_obj = null;
		}
		// Same intro as in setData: the camera is pushed forward and the backdrop lowered now, and
		// the slide back starts after the hold.
		if (isMoveCamera)
		{
			this.m_moveCamera_time = this.m_moveTotalCamera_time;
			this.m_vec = Camera.mainCamera.transform.position;
			Vector3 position = new Vector3(this.m_vec.x, this.m_vec.y, this.m_vec.z + this.m_moveDir);
			Camera.mainCamera.transform.position = position;
			this.m_vec = new Vector3(this.m_vec.x, this.m_vec.y, this.m_vec.z + this.m_moveDir);
			this.m_item_back_Obj.SetPosition(this.m_objVec.x, this.m_objVec.y - this.m_objMove);
			this.m_objVec.y = this.m_objVec.y - this.m_objMove;
		}
		this.m_addIcon.SetVisible(true);
		this.m_yinDao_1 = (UIObject3D)this.m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D);
		this.m_yinDao_2 = (UIObject3D)this.m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D);
		this.m_yinDao_2.LoadUIEffect(37u, 0f);
		this.m_yinDao_1.LoadUIEffect(36u, 0f);
		this.m_addIcon.m_pCallBack = new UIManager.UICallBackDelegate(this.iconOnClick);
		this.m_qianHua.SetState(2);
		this.m_jiangLian.SetState(0);
		this.m_shengXing.SetState(0);
		this.m_shuXing.SetState(0);
		this.m_zouQie.SetVisible(false);
		this.m_youQie.SetVisible(false);
		UIObject3D uIObject3D = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D2 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
		uIObject3D.SetVisible(false);
		uIObject3D2.SetVisible(false);
		this.ShowPartnerEquip();
		this.judgeShowBtn();
	}

	/// <summary>
	/// Leaves for the main screen. Unlike OnClickClose, it clears all skip history instead of
	/// stepping back, switches the music, closes this screen and then closes the other screens
	/// except the main one.
	/// </summary>
	private void OnButtonMain()
	{
		AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
		GameUIManager.ClearAllSkipData();
		IGameUI<ItemEquiQianghua>.Close(false);
		GameUIManager.ClearExcludeMain();
	}

	private void SortEquip()
	{
		this.m_equiplist.Clear();
		List<RoleItem.EquipItem> unwornEquips = new List<RoleItem.EquipItem>();
		List<RoleItem.EquipItem> wornEquips = new List<RoleItem.EquipItem>();
		// Each item goes to exactly one group, so the combined list holds every equipment item
		// once.
		foreach (RoleItem.EquipItem equip in RoleItem.m_ListEquipItem)
		{
			if (!FormationManager.IfEquipOnFormation(equip.m_uuid))
			{
				unwornEquips.Add(equip);
			}
			else
			{
				wornEquips.Add(equip);
			}
		}
		unwornEquips.Sort(new Comparison<RoleItem.EquipItem>(GameCommon.SortFunction));
		wornEquips.Sort(new Comparison<RoleItem.EquipItem>(GameCommon.SortFunction));
		// Equipment worn in the formation comes first, then unworn items, each group in
		// GameCommon.SortFunction order. The left and right arrows step through this order.
		this.m_equiplist.AddRange(wornEquips);
		this.m_equiplist.AddRange(unwornEquips);
	}

	private void zouButtonOnclick()
	{
		// If m_Item is not in the list, nothing happens. With [A, B, C] and A shown, left selects
		// C. With only A in the list, the wrap finds no other item and nothing changes.
		for (int i = 0; i < this.m_equiplist.Count; i++)
		{
			if (this.m_equiplist[i].m_uuid == this.m_Item.m_uuid)
			{
				// At the start of the list, stepping left wraps to the last item that differs from
				// the current one. youButtonOnclick wraps the same way at the end.
				if (i - 1 >= 0)
				{
					this.SetEquip(this.m_equiplist[i - 1]);
				}
				else
				{
					for (int j = this.m_equiplist.Count - 1; j >= 0; j--)
					{
						if (this.m_equiplist[j].m_uuid != this.m_Item.m_uuid)
						{
							this.SetEquip(this.m_equiplist[j]);
							break;
						}
					}
				}
				break;
			}
		}
	}

	private void youButtonOnclick()
	{
		// With [A, B, C] and C shown, right wraps to A.
		for (int i = 0; i < this.m_equiplist.Count; i++)
		{
			if (this.m_equiplist[i].m_uuid == this.m_Item.m_uuid)
			{
				if (i + 1 < this.m_equiplist.Count)
				{
					this.SetEquip(this.m_equiplist[i + 1]);
				}
				else
				{
					for (int j = 0; j < this.m_equiplist.Count; j++)
					{
						if (this.m_equiplist[j].m_uuid != this.m_Item.m_uuid)
						{
							this.SetEquip(this.m_equiplist[j]);
							break;
						}
					}
				}
				break;
			}
		}
	}

	private void UpOnclick()
	{
		if (this.m_nIndex < 0)
		{
			return;
		}
		// The index moves only within 0 to 5, and only if the neighbouring formation entry exists.
		// If that slot is empty, the empty-item view is shown.
		if (this.m_nIndex >= 5)
		{
			return;
		}
		FormationManager.PlayerFormationData formationPosData = FormationManager.GetFormationPosData(this.m_nIndex + 1);
		if (formationPosData != null)
		{
			bool hasEquip = false;
			// The index moves before the slot search, so it advances even when the new entry has
			// no item in slot type m_item_posType. In that case the empty view shows for that
			// entry.
			this.m_nIndex++;
			for (int i = 0; i < formationPosData.m_PosDataList.Count; i++)
			{
				if (formationPosData.m_PosDataList[i].m_type == this.m_item_posType)
				{
					RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(formationPosData.m_PosDataList[i].m_uuid);
					if (playerEquip != null)
					{
						this.SetEquip(playerEquip);
						hasEquip = true;
					}
					break;
				}
			}
			if (!hasEquip)
			{
				this.showEmptyItemInfo(false);
			}
		}
	}

	private void DownOnclick()
	{
		if (this.m_nIndex < 0)
		{
			return;
		}
		// The index cannot go below 0.
		if (this.m_nIndex <= 0)
		{
			return;
		}
		FormationManager.PlayerFormationData formationPosData = FormationManager.GetFormationPosData(this.m_nIndex - 1);
		if (formationPosData != null)
		{
			bool hasEquip = false;
			// Mirrors UpOnclick toward the lower index and looks up the same slot type.
			this.m_nIndex--;
			for (int i = 0; i < formationPosData.m_PosDataList.Count; i++)
			{
				if (formationPosData.m_PosDataList[i].m_type == this.m_item_posType)
				{
					RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(formationPosData.m_PosDataList[i].m_uuid);
					if (playerEquip != null)
					{
						this.SetEquip(playerEquip);
						hasEquip = true;
					}
					break;
				}
			}
			if (!hasEquip)
			{
				this.showEmptyItemInfo(false);
			}
		}
	}

	private void ListOnIconClick()
	{
		// The item comes from the column icon's user data, set when ShowPartnerEquip filled that
		// column.
		RoleItem.EquipItem equipItem = (RoleItem.EquipItem)UIManager.m_pSender.m_UserData;
		if (equipItem != null)
		{
			if (this.m_Item != null && equipItem.m_uuid == this.m_Item.m_uuid)
			{
				return;
			}
			this.SetEquip(equipItem);
		}
	}

	private void ListOnIconEmptyClick(FormationManager.FormationPosData posdata, uint index)
	{
		// Slot types 2 to 5 need open limit 49 and types 6 to 7 need open limit 50. Otherwise the
		// unlock-level tip is shown.
		if ((int)posdata.m_type >= 2 && (int)posdata.m_type <= 5 && !OpenLimit.GetOpen(49u))
		{
			OpenLimit.LimitItem openLimit = OpenLimit.GetOpenLimit(49u);
			TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), openLimit.m_nOpenLevel, openLimit.m_strDesc), 2f, false);
			return;
		}
		if ((int)posdata.m_type >= 6 && (int)posdata.m_type <= 7 && !OpenLimit.GetOpen(50u))
		{
			OpenLimit.LimitItem openLimit = OpenLimit.GetOpenLimit(50u);
			TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), openLimit.m_nOpenLevel, openLimit.m_strDesc), 2f, false);
			return;
		}
		// When RoleItem.HasHighQuality reports nothing for the slot type, the get-way screen opens
		// for a fixed item id per slot type, or a tip shows if that item has no config. Otherwise
		// the equipment change list opens.
		if (!RoleItem.HasHighQuality(posdata.m_type, 0u, ""))
		{
			uint iD = 0u;
			// Slot types not listed keep id 0, so which tip is shown depends on Item.GetItem(0)
			// and on the slot name.
			switch (posdata.m_type)
			{
			case FormationManager.FormationPosType.weapon:
				iD = 10001u;
				break;
			case FormationManager.FormationPosType.body:
				iD = 10002u;
				break;
			case FormationManager.FormationPosType.head:
				iD = 10003u;
				break;
			case FormationManager.FormationPosType.gridle:
				iD = 10004u;
				break;
			case FormationManager.FormationPosType.atkfabao:
				iD = 11005u;
				break;
			case FormationManager.FormationPosType.deffabao:
				iD = 11006u;
				break;
			}
			Item.Config item = Item.GetItem(iD);
			if (item != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(item);
			}
			else if (posdata.m_type.ToString() == "atkfabao" || posdata.m_type.ToString() == "deffabao")
			{
				TipsManage.ShowTips(StringManager.GetString("NoHaveEnergy"), 2f, false);
			}
			else
			{
				TipsManage.ShowTips(StringManager.GetString("NoHaveEquip"), 2f, false);
			}
		}
		else
		{
			// Remembers the slot being filled, so OnPartnerChange can select the item that gets
			// equipped there.
			IGameUI<UIChangeEquip>.Instance(true);
			// The list opens for this slot and formation index.
			IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(posdata, index, "up", 2);
			this.m_posdata.m_type = posdata.m_type;
			this.m_posdata.m_uuid = posdata.m_uuid;
		}
	}

	/// <summary>
	/// Reads the formation entry at m_nIndex again after a partner or equipment change and selects
	/// the item now in the relevant slot. With no entry at m_nIndex nothing changes, and if the
	/// slot holds no item the empty view is shown.
	/// </summary>
	private void OnPartnerChange()
	{
		FormationManager.PlayerFormationData formationPosData = FormationManager.GetFormationPosData(this.m_nIndex);
		if (formationPosData != null)
		{
			bool hasEquip = false;
			for (int i = 0; i < formationPosData.m_PosDataList.Count; i++)
			{
				// After a slot has been filled from this screen, the slot picked then takes
				// priority over the one the current item was shown in.
				if (this.m_posdata.m_type != FormationManager.FormationPosType.NULL)
				{
					if (formationPosData.m_PosDataList[i].m_type == this.m_posdata.m_type)
					{
						RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(formationPosData.m_PosDataList[i].m_uuid);
						if (playerEquip != null)
						{
							playerEquip = RoleItem.GetPlayerEquip(formationPosData.m_PosDataList[i].m_uuid);
							if (playerEquip != null)
							{
								this.SetEquip(playerEquip);
								hasEquip = true;
							}
							break;
						}
					}
				}
				else
				{
					if (formationPosData.m_PosDataList[i].m_type == this.m_item_posType)
					{
						RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(formationPosData.m_PosDataList[i].m_uuid);
						if (playerEquip != null)
						{
							this.SetEquip(playerEquip);
							hasEquip = true;
						}
						break;
					}
				}
			}
			if (!hasEquip)
			{
				this.showEmptyItemInfo(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the single formation row from the entry wearing m_Item, or from entry m_nIndex when
	/// no item is shown. All four columns are reset, then the partner portrait and the weapon,
	/// body, head and gridle columns 0 to 3 are filled. It sets m_item_posType when a column holds
	/// m_Item and sets m_nIndex from the entry, or hides the row and sets -1 when there is no
	/// entry.
	/// </summary>
	private void ShowPartnerEquip()
	{
		string objName = "";
		this.m_chuanDaiList.Clear();
		// Cleared on every refresh, so only a slot picked after this point affects
		// OnPartnerChange.
		this.m_posdata.m_type = FormationManager.FormationPosType.NULL;
		this.m_posdata.m_uuid = "";
		FormationManager.PlayerFormationData playerFormationData = null;
		if (this.m_Item != null)
		{
			playerFormationData = FormationManager.GetEquipPlayerFormationData(this.m_Item.m_uuid);
		}
		else if (this.m_nIndex != -1)
		{
			playerFormationData = FormationManager.GetFormationPosData(this.m_nIndex);
		}
		if (playerFormationData != null)
		{
			// Formation indices start at 1, while m_nIndex and the partner index here start at 0.
			UIPartnerConfig.m_uCurSelPartnerIndex = (int)(playerFormationData.m_nIndex - 1u);
			this.ShowOrHideList(true);
			UIList.Element element = null;
			if (this.m_chuanDaiList.m_ListElement.Count < 1)
			{
				element = this.m_chuanDaiList.AddLine(0, false, true, -1);
			}
			else
			{
				element = this.m_chuanDaiList.m_ListElement[0];
			}
			UIIcon[] icons = new UIIcon[4];
			UIImage[] selectImages = new UIImage[4];
			UIObject3D[] stateEffects = new UIObject3D[4];
			UIText[] levelTexts = new UIText[4];
			UIText[] nameTexts = new UIText[4];
			UIImage[] redDots = new UIImage[4];
			for (int i = 0; i < 4; i++)
			{
				objName = "sp_" + i;
				icons[i] = (UIIcon)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Icon);
				objName = "select_sp_" + i;
				selectImages[i] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
				objName = "state_effect" + i;
				stateEffects[i] = (UIObject3D)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Object3D);
				objName = "itemlevel" + i;
				levelTexts[i] = (UIText)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Text);
				objName = "item_name_" + i;
				nameTexts[i] = (UIText)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Text);
				objName = "reddot_" + i;
				redDots[i] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
				// All star images are hidden on every refresh before being turned back on, so
				// stars from an item shown earlier never carry over.
				for (int j = 0; j < 5; j++)
				{
					objName = "starbgwu" + i + j;
					this.m_starWuImage[i][j] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
					this.m_starWuImage[i][j].SetVisible(false);
					if (j < 3)
					{
						objName = "starbgsan" + i + j;
						this.m_starSanImage[i][j] = (UIImage)element.m_Collection.GetObject(objName, UIObject.UIObjectType.Image);
						this.m_starSanImage[i][j].SetVisible(false);
					}
				}
				stateEffects[i].Destroy();
				selectImages[i].SetVisible(false);
				icons[i].UnLoad();
				levelTexts[i].SetText("");
				redDots[i].SetVisible(false);
			}
			UIImage roleImage = (UIImage)element.m_Collection.GetObject("role_0", UIObject.UIObjectType.Image);
			UIImage roleFrameImage = (UIImage)element.m_Collection.GetObject("select_role_0", UIObject.UIObjectType.Image);
			for (int k = 0; k < playerFormationData.m_PosDataList.Count; k++)
			{
				// posData and nIndex are declared inside the loop, so each empty-slot callback
				// keeps its own slot rather than the last one visited.
				FormationManager.FormationPosData posData = playerFormationData.m_PosDataList[k];
				uint nIndex = playerFormationData.m_nIndex;
				switch (posData.m_type)
				{
				case FormationManager.FormationPosType.partner:
				{
					RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(posData.m_uuid);
					if (playerPartner != null)
					{
						roleImage.Load(playerPartner.m_Config.m_strIcon, false);
						roleFrameImage.Load("zhenrong_headkuang" + playerPartner.m_Config.m_uQuality, false);
					}
					break;
				}
				case FormationManager.FormationPosType.weapon:
				{
					RoleItem.EquipItem playerEquip2 = RoleItem.GetPlayerEquip(posData.m_uuid);
					if (playerEquip2 != null)
					{
						icons[0].LoadItem(playerEquip2.m_Config, true);
						icons[0].m_UserData = playerEquip2;
						icons[0].m_pCallBack = delegate
						{
							this.ListOnIconClick();
						};
						nameTexts[0].SetText(GameCommon.GetQualityColor(playerEquip2.m_Config.m_uQuality) + playerEquip2.m_Config.m_strName);
						// The upgrade star level is read from the first extra-data entry. Without
						// one it counts as 0.
						uint upStarLevel = 0u;
						if (playerEquip2.m_exdata.Count > 0)
						{
							upStarLevel = playerEquip2.m_exdata[0].upstarlevel;
						}
						uint eeuipMaxShengXingLevel = ItemAllUpManage.getEeuipMaxShengXingLevel(playerEquip2.m_Config.m_uID);
						levelTexts[0].SetText(playerEquip2.m_uLevel.ToString());
						// Only the column holding the shown item gets the selection frame and
						// records its slot type.
						if (this.m_Item != null && playerEquip2.m_uuid == this.m_Item.m_uuid)
						{
							selectImages[0].SetVisible(true);
							this.m_item_posType = FormationManager.FormationPosType.weapon;
						}
						// A maximum of 5 or more uses the five-star row and a maximum of 3 or 4
						// uses the three-star row. Below 3 no stars are shown. The number lit is
						// the upgrade star level capped at the row size.
						if (eeuipMaxShengXingLevel >= 5u)
						{
							// For example, a maximum of 5 with star level 3 lights five-star
							// images 0 to 2. A maximum of 4 with star level 4 lights all three
							// three-star images.
							for (int l = 0; l < (int)eeuipMaxShengXingLevel; l++)
							{
								if (l < 5)
								{
									if (l < (int)upStarLevel)
									{
										this.m_starWuImage[0][l].SetVisible(true);
										this.m_starWuImage[0][l].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
						else if (eeuipMaxShengXingLevel >= 3u)
						{
							for (int l = 0; l < (int)eeuipMaxShengXingLevel; l++)
							{
								if (l < 3)
								{
									if (l < (int)upStarLevel)
									{
										this.m_starSanImage[0][l].SetVisible(true);
										this.m_starSanImage[0][l].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
					}
					else
					{
						nameTexts[0].SetText("");
						icons[0].m_pCallBack = delegate
						{
							this.ListOnIconEmptyClick(posData, nIndex);
						};
						// An empty column shows its red dot when RoleItem.HasHighQuality returns
						// true for weapons. Tapping the column runs ListOnIconEmptyClick for this
						// slot.
						redDots[0].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.weapon, 0u, ""));
					}
					break;
				}
				// The body, head and gridle cases repeat the weapon logic for columns 1, 2 and 3.
				case FormationManager.FormationPosType.body:
				{
					RoleItem.EquipItem playerEquip2 = RoleItem.GetPlayerEquip(posData.m_uuid);
					if (playerEquip2 != null)
					{
						icons[1].LoadItem(playerEquip2.m_Config, true);
						icons[1].m_UserData = playerEquip2;
						icons[1].m_pCallBack = delegate
						{
							this.ListOnIconClick();
						};
						nameTexts[1].SetText(GameCommon.GetQualityColor(playerEquip2.m_Config.m_uQuality) + playerEquip2.m_Config.m_strName);
						uint upStarLevel = 0u;
						if (playerEquip2.m_exdata.Count > 0)
						{
							upStarLevel = playerEquip2.m_exdata[0].upstarlevel;
						}
						uint eeuipMaxShengXingLevel2 = ItemAllUpManage.getEeuipMaxShengXingLevel(playerEquip2.m_Config.m_uID);
						levelTexts[1].SetText(playerEquip2.m_uLevel.ToString());
						if (this.m_Item != null && playerEquip2.m_uuid == this.m_Item.m_uuid)
						{
							selectImages[1].SetVisible(true);
							this.m_item_posType = FormationManager.FormationPosType.body;
						}
						if (eeuipMaxShengXingLevel2 >= 5u)
						{
							for (int m = 0; m < (int)eeuipMaxShengXingLevel2; m++)
							{
								if (m < 5)
								{
									if (m < (int)upStarLevel)
									{
										this.m_starWuImage[1][m].SetVisible(true);
										this.m_starWuImage[1][m].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
						else if (eeuipMaxShengXingLevel2 >= 3u)
						{
							for (int m = 0; m < (int)eeuipMaxShengXingLevel2; m++)
							{
								if (m < 3)
								{
									if (m < (int)upStarLevel)
									{
										this.m_starSanImage[1][m].SetVisible(true);
										this.m_starSanImage[1][m].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
					}
					else
					{
						nameTexts[1].SetText("");
						icons[1].m_pCallBack = delegate
						{
							this.ListOnIconEmptyClick(posData, nIndex);
						};
						redDots[1].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.body, 0u, ""));
					}
					break;
				}
				case FormationManager.FormationPosType.head:
				{
					RoleItem.EquipItem playerEquip2 = RoleItem.GetPlayerEquip(posData.m_uuid);
					if (playerEquip2 != null)
					{
						icons[2].LoadItem(playerEquip2.m_Config, true);
						icons[2].m_UserData = playerEquip2;
						icons[2].m_pCallBack = delegate
						{
							this.ListOnIconClick();
						};
						nameTexts[2].SetText(GameCommon.GetQualityColor(playerEquip2.m_Config.m_uQuality) + playerEquip2.m_Config.m_strName);
						uint upStarLevel = 0u;
						if (playerEquip2.m_exdata.Count > 0)
						{
							upStarLevel = playerEquip2.m_exdata[0].upstarlevel;
						}
						uint eeuipMaxShengXingLevel3 = ItemAllUpManage.getEeuipMaxShengXingLevel(playerEquip2.m_Config.m_uID);
						levelTexts[2].SetText(playerEquip2.m_uLevel.ToString());
						if (this.m_Item != null && playerEquip2.m_uuid == this.m_Item.m_uuid)
						{
							selectImages[2].SetVisible(true);
							this.m_item_posType = FormationManager.FormationPosType.head;
						}
						if (eeuipMaxShengXingLevel3 >= 5u)
						{
							for (int n = 0; n < (int)eeuipMaxShengXingLevel3; n++)
							{
								if (n < 5)
								{
									if (n < (int)upStarLevel)
									{
										this.m_starWuImage[2][n].SetVisible(true);
										this.m_starWuImage[2][n].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
						else if (eeuipMaxShengXingLevel3 >= 3u)
						{
							for (int n = 0; n < (int)eeuipMaxShengXingLevel3; n++)
							{
								if (n < 3)
								{
									if (n < (int)upStarLevel)
									{
										this.m_starSanImage[2][n].SetVisible(true);
										this.m_starSanImage[2][n].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
					}
					else
					{
						nameTexts[2].SetText("");
						icons[2].m_pCallBack = delegate
						{
							this.ListOnIconEmptyClick(posData, nIndex);
						};
						redDots[2].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.head, 0u, ""));
					}
					break;
				}
				case FormationManager.FormationPosType.gridle:
				{
					RoleItem.EquipItem playerEquip2 = RoleItem.GetPlayerEquip(posData.m_uuid);
					if (playerEquip2 != null)
					{
						icons[3].LoadItem(playerEquip2.m_Config, true);
						icons[3].m_UserData = playerEquip2;
						icons[3].m_pCallBack = delegate
						{
							this.ListOnIconClick();
						};
						nameTexts[3].SetText(GameCommon.GetQualityColor(playerEquip2.m_Config.m_uQuality) + playerEquip2.m_Config.m_strName);
						uint upStarLevel = 0u;
						if (playerEquip2.m_exdata.Count > 0)
						{
							upStarLevel = playerEquip2.m_exdata[0].upstarlevel;
						}
						uint eeuipMaxShengXingLevel4 = ItemAllUpManage.getEeuipMaxShengXingLevel(playerEquip2.m_Config.m_uID);
						levelTexts[3].SetText(playerEquip2.m_uLevel.ToString());
						if (this.m_Item != null && playerEquip2.m_uuid == this.m_Item.m_uuid)
						{
							selectImages[3].SetVisible(true);
							this.m_item_posType = FormationManager.FormationPosType.gridle;
						}
						if (eeuipMaxShengXingLevel4 >= 5u)
						{
							for (int k2 = 0; k2 < (int)eeuipMaxShengXingLevel4; k2++)
							{
								if (k2 < 5)
								{
									if (k2 < (int)upStarLevel)
									{
										this.m_starWuImage[3][k2].SetVisible(true);
										this.m_starWuImage[3][k2].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
						else if (eeuipMaxShengXingLevel4 >= 3u)
						{
							for (int k2 = 0; k2 < (int)eeuipMaxShengXingLevel4; k2++)
							{
								if (k2 < 3)
								{
									if (k2 < (int)upStarLevel)
									{
										this.m_starSanImage[3][k2].SetVisible(true);
										this.m_starSanImage[3][k2].Load("uibattlearray_guwustar0", false);
									}
								}
							}
						}
					}
					else
					{
						nameTexts[3].SetText("");
						icons[3].m_pCallBack = delegate
						{
							this.ListOnIconEmptyClick(posData, nIndex);
						};
						redDots[3].SetVisible(RoleItem.HasHighQuality(FormationManager.FormationPosType.gridle, 0u, ""));
					}
					break;
				}
				}
			}
			// Slot type values 2 to 5 map to icon columns 0 to 3, and the selection frame is drawn
			// there.
			if ((int)this.m_item_posType < 6 && (int)this.m_item_posType > 1)
			{
				selectImages[(int)this.m_item_posType - 2].SetVisible(true);
			}
			this.m_nIndex = (int)(playerFormationData.m_nIndex - 1u);
		}
		else
		{
			this.ShowOrHideList(false);
			this.m_nIndex = -1;
		}
		// Resizes the list after the row is rebuilt or cleared, then updates which arrows are
		// shown.
		this.m_chuanDaiList.AdjustSize();
		this.checkLastOrFirst();
	}

	private void checkLastOrFirst()
	{
		// Never shows an arrow. ShowOrHideList(true) shows both first in ShowPartnerEquip, so
		// afterward each arrow stays visible only when a formation entry exists on its side.
		UIButton upButton = (UIButton)this.m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
		UIButton downButton = (UIButton)this.m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
		// Hides the up and down arrows when there is no formation entry next to the current index.
		FormationManager.PlayerFormationData formationPosData = FormationManager.GetFormationPosData(this.m_nIndex + 1);
		if (formationPosData == null)
		{
			upButton.SetVisible(false);
		}
		formationPosData = FormationManager.GetFormationPosData(this.m_nIndex - 1);
		if (formationPosData == null)
		{
			downButton.SetVisible(false);
		}
	}

	/// <summary>
	/// The star-up tab hands the item and the bob state to UIEquipAdvance and closes this screen.
	/// </summary>
	private void OnButtonAdvance()
	{
		IGameUI<UIEquipAdvance>.Instance(true).setData(this.m_Item, this.m_addTime, this.m_isUp);
		IGameUI<ItemEquiQianghua>.Close(false);
	}

	/// <summary>
	/// With no item the tap does nothing and this screen stays open.
	/// </summary>
	private void OnButtonShuXing()
	{
		if (this.m_Item != null)
		{
			IGameUI<ItemEquipDetail>.Instance(true).SetEquip(this.m_Item);
			IGameUI<ItemEquiQianghua>.Close(false);
		}
	}

	private void OnButtonDaiDing()
	{
	}

	/// <summary>
	/// Sets the tab skins for the current state. The details tab is grey and disabled without an
	/// item, and the refine tab's skin and label colour follow open limit 18.
	/// </summary>
	internal void judgeShowBtn()
	{
		if (this.m_Item == null)
		{
			this.m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
			this.m_shuXing.SetState(2);
		}
		else
		{
			this.m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
			this.m_shuXing.SetState(0);
		}
		this.m_jiangLianText.SetVisible(true);
		if (this.m_can_showQHJL)
		{
			if (OpenLimit.GetOpen(18u))
			{
				this.m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
				this.m_jiangLianText.SetDefaultColor(4294967295u);
			}
			else
			{
				this.m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
				this.m_jiangLianText.SetDefaultColor(4288124823u);
			}
		}
		else
		{
			this.m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
			this.m_jiangLian.SetState(2);
			this.m_jiangLianText.SetVisible(false);
		}
		// Needs both open limit 95 and the equipred module to be enabled.
		if (OpenLimit.GetOpen(95u) && ModuleManager.GetModuleState(EModule.equipred))
		{
			this.m_shengXingText.SetVisible(true);
			this.m_shengXing.SetState(0);
		}
		else
		{
			this.m_shengXingText.SetVisible(false);
			this.m_shengXing.SetState(2);
		}
	}

	private void ShuXingMoveOver(string uuid)
	{
		// The count-up animation starts only if the item the popup belonged to is still selected.
		if (this.m_Item != null && uuid == this.m_Item.m_uuid)
		{
			this.m_uuidSuoFan = uuid;
			// 0.5 s is the full length of the pop that ShuXingScale plays.
			this.m_SuoFangTime = 0.5f;
		}
	}

	/// <summary>
	/// Writes the title number, max label, '+1' marker, up effect and cost for the level held in
	/// m_UserData rather than for m_Item.m_uLevel. It then resets the font scale and sets the
	/// pending level back to 0. The count-up finishes here, and showEuipInfo also uses it to flush
	/// an earlier pending level.
	/// </summary>
	private void showItemShuXing()
	{
		if (this.m_obj != null)
		{
			this.m_obj.Destroy();
			this.m_obj = null;
		}
		// Level 0 is the marker for "nothing pending". In that case the existing attrText is left as
		// it is.
		uint level = (uint)this.m_txtattrTitle.m_UserData;
		if (level == 0u)
		{
			return;
		}
		string attrText = "";
		// With a pending level of 5, the number is the stat at index 4, and the green gain is the
		// stat at index 5 minus that number.
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, level - 1u, null, 0u);
		if (attributeListDesc.Count > 0)
		{
			attrText = GameCommon.changeShuXin(attributeListDesc[0].m_fValue);
		}
		this.m_uiPanel.SetText("attrlvTips2MAX", "");
		uint money = ItemEquipQHMoney.GetMoney(level + 1u, this.m_Item.m_Config.m_uQuality);
		if (money == 0u)
		{
			this.m_uiPanel.SetText("txtusemoney", "0");
			this.m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("QIANGHUA_MAX"));
			this.m_uiPanel.SetText("attrlv2", "");
		}
		else
		{
			if (this.m_Item.m_uLevel + 1u > ItemEquipQHMoney.GetQHMaxLevel())
			{
				this.m_uiPanel.SetText("attrlv2", "");
			}
			else
			{
				this.m_uiPanel.SetText("attrlv2", "#c66cd00（+1）");
				if (this.m_obj == null)
				{
					this.m_obj = (UIObject3D)this.m_uiPanel.GetObject("up", UIObject.UIObjectType.Object3D);
					this.m_obj.LoadUIEffect(120u, 0f);
				}
			}
			List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, level, null, 0u);
			if (attributeListDesc2.Count > 0)
			{
				attrText = attrText + "#c66cd00+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue - attributeListDesc[0].m_fValue);
			}
			string moneyColor = (money <= RoleInfo.m_uMoney) ? Item.GetColor(Item.ColorType.Green) : Item.GetColor(Item.ColorType.Red);
			this.m_uiPanel.SetText("txtusemoney", "#" + moneyColor + money);
		}
		this.m_txtattrTitle.SetText(attrText);
		this.m_txtattrTitle.SetFontScale(1f);
		this.m_txtattrTitle.m_UserData = 0u;
	}

	private void ShuXingScale()
	{
		// Only runs while the item whose popup finished is still the one selected, so switching
		// items mid-pop stops the count-up.
		if (this.m_SuoFangTime > 0f && this.m_Item != null && this.m_Item.m_uuid == this.m_uuidSuoFan)
		{
			// This timer runs on Time.deltaTime, while the other timers here use
			// GameRoot.m_fTimeSinceLastFrame.
			this.m_SuoFangTime -= Time.deltaTime;
			if (this.m_SuoFangTime < 0f)
			{
				this.m_SuoFangTime = 0f;
			}
			float scale = 1f;
			if (this.m_SuoFangTime < 0.3f && this.m_SuoFangTime > 0.15f)
			{
				// The pop lasts 0.5 s. The scale stays at 1 until 0.3 s are left, grows to 1.5 at
				// 0.15 s, then shrinks back to 1. At 0.225 s left the scale is 1 + 0.075/0.15 *
				// 0.5 = 1.25.
				scale = 1f + (0.3f - this.m_SuoFangTime) / 0.15f * 0.5f;
			}
			else if (this.m_SuoFangTime < 0.15f && this.m_SuoFangTime > 0f)
			{
				// Second half of the pop: at 0.075 s left the scale is 1 + 0.075/0.15 * 0.5 =
				// 1.25, and it reaches 1 at zero.
				scale = 1f + this.m_SuoFangTime / 0.15f * 0.5f;
			}
			else if (this.m_SuoFangTime <= 0f)
			{
				// At zero the scale goes back to 1 and the panel is redrawn from the level held in
				// m_UserData, which showItemShuXing then resets to 0.
				this.m_txtattrTitle.SetFontScale(scale);
				this.m_uuidSuoFan = "";
				this.showItemShuXing();
			}
			// The count-up only writes while the text is enlarged, between 0.3 s and 0 s left.
			// From 0.5 s to 0.3 s the number stays as showEuipInfo left it.
			if (scale > 1f)
			{
				float targetValue = 0f;
				// The target is the stat at the pending level stored in m_UserData, read at index
				// level minus one.
				uint level = (uint)this.m_txtattrTitle.m_UserData;
				List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(this.m_Item.m_Config.m_AttrBase, this.m_Item.m_Config.m_AttrQH, level - 1u, null, 0u);
				if (attributeListDesc.Count > 0)
				{
					targetValue = attributeListDesc[0].m_fValue;
				}
				string[] parts = this.m_txtattrTitle.m_strText.Split(new char[]
				{
					'#'
				});
				// The title text before the first '#' has to be a plain integer, because
				// showEuipInfo strips the coloured "+delta" part before this runs.
				float startValue = Convert.ToInt32(parts[0]);
				// Counts the shown number up from the value parsed out of the title toward the
				// stat at the stored level over the last 0.3 s. For example, 100 going to 140
				// shows 120 at 0.15 s left, since (1 - 0.15/0.3) * 40 = 20.
				uint shownValue = (uint)(startValue + (1f - this.m_SuoFangTime / 0.3f) * ((int)(targetValue - startValue)));
				this.m_txtattrTitle.SetFontScale(scale);
				this.m_txtattrTitle.SetText(shownValue.ToString());
			}
		}
	}

	/// <summary>
	/// Entry point with a target item. It selects the item and starts guide list 64, the id
	/// OnButtonQianghua completes. With null it shows the empty view.
	/// </summary>
	internal void ShowTaskEquip(RoleItem.EquipItem equipTarget)
	{
		if (equipTarget != null)
		{
			this.SetEquip(equipTarget);
			GuideManager.StartGuideList(64u, false);
		}
		else
		{
			this.showEmptyItemInfo(false);
		}
	}
}
