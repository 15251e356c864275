/*
 * Runs the fabao refining screen. OnCreate builds the panel, wires the button and icon callbacks,
 * and subscribes to the fabao-refresh and money-change events. SetFabao and setData select an item
 * and go through OnButtonJingLianUi into showFabaoInfo, which reads the cost table, sets the
 * affordability flags and fills in the attribute preview. OnClickJL checks those flags and sends
 * the refine request. The refresh event then reaches OnRefreshFaBao, which lists the gains in a
 * message list and defers the attribute numbers to a font-pulse animation. OnUpdate drives that
 * pulse and the bobbing big icon every frame, and the arrow buttons step through the list
 * SortFabao builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ItemFabaoJinglian : IGameUI<ItemFabaoJinglian>
{
	/// <summary>
	/// Panel created in OnCreate and destroyed in OnDestroy. Every widget lookup in this class goes
	/// through it, so nothing here may run before OnCreate.
	/// </summary>
	internal UIPanel m_uiPanel = null;
	/// <summary>
	/// Fabao being shown; null means the empty-slot view. showFabaoInfo, the arrow handlers and
	/// ShuXingScale read its members, so they rely on it being set first.
	/// </summary>
	internal RoleItem.FabaoItem m_Item;
	/// <summary>
	/// Slot for the fabao consumed as refining material. showFabaoInfo loads it with either the
	/// item's own config or, for quality 6 and up, a related config.
	/// </summary>
	private UIIcon m_IconFabao_1 = null;
	private UIImage m_diBan_1 = null;
	/// <summary>
	/// Two stone slots, both loaded with commodity 40017 in OnCreate. showFabaoInfo shows one or
	/// the other, depending on whether the current level needs a fabao as material.
	/// </summary>
	private UIIcon m_IconFabao_2 = null;
	private UIImage m_diBan_2 = null;
	private UIIcon m_IconFabao_3 = null;
	private UIImage m_diBan_3 = null;
	private UIButton m_qianHua = null;
	private UIButton m_jiangLian = null;
	private UIButton m_jingHua = null;
	private UIButton m_shuXing = null;
	private UIButton m_daiDing = null;
	private UIText m_qianHuaText = null;
	private UIText m_jiangLianText = null;
	private UIText m_jingHuaText = null;
	private UIText m_shuXingText = null;
	private UIText m_daiDingText = null;
	private UIText m_name_2 = null;
	private UIText m_name_3 = null;
	/// <summary>
	/// Set by showFabaoInfo and read by OnClickJL and the slot click handlers. They describe the
	/// item as of the last redraw and are not recomputed when clicked.
	/// </summary>
	private bool m_bStoneOK = false;
	private bool m_bFabaoOK = false;
	private bool m_bMoneyOK = false;
	/// <summary>
	/// True once the item's refine level reaches ItemFabaoJLExp.GetJLMaxLevel(). It blocks the
	/// refine request and switches the preview to the max-level text.
	/// </summary>
	private bool m_bMaxLevel = false;
	/// <summary>
	/// Refine level saved in OnClickJL just before the request is sent. OnRefreshFaBao compares the
	/// refreshed level with it to find out whether, and by how much, the level rose.
	/// </summary>
	private uint m_JingLianLevel = 0u;
	/// <summary>
	/// Big icon moved by iconMoveScale. It stays null until showFabaoInfo assigns it, and that is
	/// what keeps the bob idle in the empty view.
	/// </summary>
	private UIIcon m_moveIcon = null;
	/// <summary>
	/// Resting rect copied from iconitem0 at creation. Every bob offset is applied to this saved
	/// base rather than to the icon's current rect, so position errors never build up from frame to
	/// frame.
	/// </summary>
	private UIRect m_rectIcon = null;
	/// <summary>
	/// Bob amplitude in panel units; m_TotalTime is the length of one half-cycle (up or down) in
	/// seconds.
	/// </summary>
	private float m_moveDIr = 15f;
	/// <summary>
	/// Elapsed time within the current half-cycle. It is passed to other screens together with
	/// m_isUp, and setData accepts both back, so the icon keeps its phase when tabs switch.
	/// </summary>
	private float m_addTime = 0f;
	private float m_TotalTime = 2.5f;
	private bool m_isUp = true;
	private UIIcon m_addIcon = null;
	private UIObject3D m_yinDao_1 = null;
	private UIObject3D m_yinDao_2 = null;
	/// <summary>
	/// Background images iconitembg1 to iconitembg3, filled at indices 0 to 2 in OnCreate.
	/// </summary>
	private UIImage[] m_item_backImage = new UIImage[3];
	private UIObject3D m_success = null;
	private UIButton m_zouQie = null;
	private UIButton m_youQie = null;
	private UIText m_FaBaoShuXing = null;
	private UIObject3D m_item_back_Obj = null;
	/// <summary>
	/// Navigation order for the left and right arrows, rebuilt by SortFabao.
	/// </summary>
	private List<RoleItem.FabaoItem> m_fabaolist = new List<RoleItem.FabaoItem>();
	private UIButton m_jlSkill = null;
	private UIImage m_jingLianRed = null;
	/// <summary>
	/// Starts true and is only ever assigned false, in judgeShowBtn, once an expfabao item has been
	/// shown.
	/// </summary>
	private bool m_can_showQHJL = true;
	/// <summary>
	/// Positions for the message-list lines of the first attribute (xPos, yPos) and the second
	/// (xPos1, yPos1). They stay 0 until a two-attribute next-level preview has been drawn.
	/// </summary>
	private float xPos = 0f;
	private float yPos = 0f;
	private float xPos1 = 0f;
	private float yPos1 = 0f;
	/// <summary>
	/// Set by OnRefreshFaBao after a level-up and cleared by the next showFabaoInfo. While it is
	/// set, showFabaoInfo leaves the attribute value texts and arrows untouched so they can be
	/// animated afterwards.
	/// </summary>
	private bool m_chargeItemShuXing = false;
	/// <summary>
	/// Countdown in seconds for the attribute font pulse. ShuXingMoveOver sets it to 0.5,
	/// showFabaoInfo resets it to 0, and ShuXingScale runs down to 0 and then hands over to
	/// showItemShuXing.
	/// </summary>
	private float m_SuoFangTime = 0f;
	/// <summary>
	/// Uuid the running pulse belongs to; ShuXingScale stops advancing if the shown item no longer
	/// matches.
	/// </summary>
	private string m_uuidSuoFan = "";
	/// <summary>
	/// Besides its label text, m_name0.m_UserData carries the refine level whose values are waiting
	/// to be animated; 0 means nothing is pending.
	/// </summary>
	private UIText m_name0 = null;
	private UIText m_name1 = null;
	protected override void OnCreate()
	{
		// Runs before the panel exists; the skip call receives ESkipType_2 and true.
		GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2, true);
		this.m_uiPanel = UIManager.CreatePanel("ui/uifabaojinglian.xml");
		UIButton closeButton = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (closeButton != null)
		{
			closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		}
		this.m_uiPanel.SetCallBack("btnjl", new UIManager.UICallBackDelegate(this.OnClickJL), UIObject.UIObjectType.TypeMax, null);
		this.m_IconFabao_1 = (UIIcon)this.m_uiPanel.GetObject("iconitem1", UIObject.UIObjectType.Icon);
		this.m_IconFabao_1.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickIconFabao);
		this.m_IconFabao_1.SetVisible(false);
		this.m_diBan_1 = (UIImage)this.m_uiPanel.GetObject("intensify_diban1", UIObject.UIObjectType.Image);
		this.m_diBan_1.SetVisible(false);
		this.m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonMain), UIObject.UIObjectType.TypeMax, null);
		this.m_qianHua = (UIButton)this.m_uiPanel.SetCallBack("btnpartnerlist", new UIManager.UICallBackDelegate(this.OnButtonQianghuaUi), UIObject.UIObjectType.Button, null);
		this.m_jiangLian = (UIButton)this.m_uiPanel.SetCallBack("btnpartnerchips", new UIManager.UICallBackDelegate(this.OnButtonJingLianUi), UIObject.UIObjectType.Button, null);
		this.m_jingHua = (UIButton)this.m_uiPanel.SetCallBack("btnpartnerjinghua", new UIManager.UICallBackDelegate(this.OnButtonAdvance), UIObject.UIObjectType.Button, null);
		this.m_shuXing = (UIButton)this.m_uiPanel.SetCallBack("btn_shuxing", new UIManager.UICallBackDelegate(this.OnButtonShuXing), UIObject.UIObjectType.Button, null);
		this.m_daiDing = (UIButton)this.m_uiPanel.SetCallBack("btn_daiding0", new UIManager.UICallBackDelegate(this.OnButtonDaiDing), UIObject.UIObjectType.Button, null);
		this.m_qianHuaText = (UIText)this.m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text);
		this.m_jiangLianText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text);
		this.m_jingHuaText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbjh", UIObject.UIObjectType.Text);
		this.m_shuXingText = (UIText)this.m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text);
		this.m_daiDingText = (UIText)this.m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text);
		this.m_name0 = (UIText)this.m_uiPanel.GetObject("txtattrname0", UIObject.UIObjectType.Text);
		this.m_name1 = (UIText)this.m_uiPanel.GetObject("txtattrname1", UIObject.UIObjectType.Text);
		// Starts with no pending attribute animation, so showItemShuXing and ShuXingScale return
		// early until showFabaoInfo stores a level.
		this.m_name0.m_UserData = 0u;
		// Commodity 40017 is the one counted as the stone cost in showFabaoInfo. If its config is
		// missing, the stone slots, their grounds and their name texts stay null.
		ItemCommodity.Config commodity = ItemCommodity.GetCommodity(40017u);
		if (commodity != null)
		{
			this.m_IconFabao_2 = (UIIcon)this.m_uiPanel.GetObject("iconitem2", UIObject.UIObjectType.Icon);
			if (this.m_IconFabao_2 != null)
			{
				this.m_IconFabao_2.LoadItem(commodity, true);
				this.m_IconFabao_2.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickIconStone);
				this.m_IconFabao_2.SetVisible(false);
			}
			this.m_diBan_2 = (UIImage)this.m_uiPanel.GetObject("intensify_diban2", UIObject.UIObjectType.Image);
			this.m_diBan_2.SetVisible(false);
			this.m_IconFabao_3 = (UIIcon)this.m_uiPanel.GetObject("iconitem3", UIObject.UIObjectType.Icon);
			if (this.m_IconFabao_3 != null)
			{
				this.m_IconFabao_3.LoadItem(commodity, true);
				this.m_IconFabao_3.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickIconStone);
				this.m_IconFabao_3.SetVisible(false);
			}
			this.m_diBan_3 = (UIImage)this.m_uiPanel.GetObject("intensify_diban3", UIObject.UIObjectType.Image);
			this.m_diBan_3.SetVisible(false);
			this.m_name_2 = (UIText)this.m_uiPanel.GetObject("icon_name1", UIObject.UIObjectType.Text);
			if (this.m_name_2 != null)
			{
				this.m_name_2.SetVisible(false);
				this.m_name_2.SetText(GameCommon.GetQualityColor(commodity.m_uQuality) + commodity.m_strName);
			}
			this.m_name_3 = (UIText)this.m_uiPanel.GetObject("icon_name3", UIObject.UIObjectType.Text);
			if (this.m_name_3 != null)
			{
				this.m_name_3.SetVisible(false);
				this.m_name_3.SetText(GameCommon.GetQualityColor(commodity.m_uQuality) + commodity.m_strName);
			}
		}
		base.RegEvent(EventManager.EventType.RefreshFabao, new EventManager.EventCallBackDelegate(this.OnRefreshFaBao));
		base.RegEvent(EventManager.EventType.MoneyChange, new EventManager.EventCallBackDelegate(this.OnRefreshMoney));
		this.m_jingLianRed = (UIImage)this.m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image);
		this.m_jingLianRed.SetVisible(false);
		// iconitem0 stays hidden until an item is shown. Its rect is copied field by field into a
		// fresh UIRect, so the later SetRect calls on the icon do not change the saved base.
		UIIcon uIIcon = (UIIcon)this.m_uiPanel.GetObject("iconitem0", UIObject.UIObjectType.Icon);
		if (uIIcon != null)
		{
			uIIcon.SetVisible(false);
			this.m_rectIcon = new UIRect();
			this.m_rectIcon.m_fLeft = uIIcon.m_Rect.m_fLeft;
			this.m_rectIcon.m_fRight = uIIcon.m_Rect.m_fRight;
			this.m_rectIcon.m_fTop = uIIcon.m_Rect.m_fTop;
			this.m_rectIcon.m_fBottom = uIIcon.m_Rect.m_fBottom;
		}
		this.m_addIcon = (UIIcon)this.m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon);
		this.m_addIcon.SetVisible(false);
		string bgName = "";
		// i runs 1 to 3 so that the widget names match the layout, while the array index is i - 1.
		for (int i = 1; i < 4; i++)
		{
			bgName = "iconitembg" + i;
			this.m_item_backImage[i - 1] = (UIImage)this.m_uiPanel.GetObject(bgName, UIObject.UIObjectType.Image);
			this.m_item_backImage[i - 1].SetVisible(false);
		}
		this.m_zouQie = (UIButton)this.m_uiPanel.GetObject("btn_zuojiantou", UIObject.UIObjectType.Button);
		this.m_youQie = (UIButton)this.m_uiPanel.GetObject("btn_youjiantou", UIObject.UIObjectType.Button);
		this.m_FaBaoShuXing = (UIText)this.m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Text);
		this.m_zouQie.m_pCallBack = new UIManager.UICallBackDelegate(this.zouButtonOnclick);
		this.m_youQie.m_pCallBack = new UIManager.UICallBackDelegate(this.youButtonOnclick);
		this.m_item_back_Obj = (UIObject3D)this.m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D);
		this.m_item_back_Obj.LoadUIEffect(95u, 0f);
		// Built here so the arrow buttons have a list before any item is chosen; iconOnClick
		// rebuilds it before the selection list opens.
		this.SortFabao();
		this.m_jlSkill = (UIButton)this.m_uiPanel.GetObject("btn_jlskill", UIObject.UIObjectType.Button);
		this.m_jlSkill.m_pCallBack = new UIManager.UICallBackDelegate(this.JlSkillOnClick);
		this.m_jlSkill.SetVisible(false);
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
		list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// Instance(true) creates or fetches the money bar and shows level, ZDL, money and diamond.
		// The following Instance(false) call only fetches the existing instance to attach it to
		// this panel.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(list, 250f, -5f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(this.m_uiPanel);
		// The same sprite is loaded for all three states and state 2 is set, so this button always
		// shows one fixed look, with its label hidden.
		this.m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
		this.m_daiDing.SetState(2);
		this.m_daiDingText.SetVisible(false);
	}
	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}
	/// <summary>
	/// Both per-frame steps return at once when idle: the bob when m_moveIcon is null, and the
	/// pulse when m_SuoFangTime is 0.
	/// </summary>
	internal override void OnUpdate()
	{
		this.iconMoveScale();
		this.ShuXingScale();
	}
	/// <summary>
	/// Eased up-and-down motion of the big icon: offset = amplitude × (1 − cos(π·t/T)) / 2, rising
	/// from 0 to the full amplitude over one half-cycle. Example with amplitude 15 and T 2.5: at t
	/// = 1.25, cos(π/2) = 0, so offset = 7.5. Going up, top = base − 7.5; going down, top = base +
	/// 7.5 − 15. Both halves meet at base − 15 and at base, so the motion is continuous.
	/// </summary>
	private void iconMoveScale()
	{
		if (this.m_moveIcon == null)
		{
			return;
		}
		this.m_addTime += GameRoot.m_fTimeSinceLastFrame;
		// Clamped so the last frame of a half-cycle lands exactly on the endpoint instead of
		// overshooting.
		if (this.m_addTime >= this.m_TotalTime)
		{
			this.m_addTime = this.m_TotalTime;
		}
		float offset = this.m_moveDIr * (-0.5f * (Mathf.Cos(3.14159274f * this.m_addTime / this.m_TotalTime) - 1f));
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
		// The direction flips only after the endpoint rect is computed, so that frame is still
		// drawn at full offset. The next frame starts the opposite half from t = 0.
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
	/// Hands the item and the current bob phase to the strengthen screen so its icon carries on the
	/// motion, or shows that screen's empty view when no item is set, and then closes this screen.
	/// </summary>
	private void OnButtonQianghuaUi()
	{
		this.m_qianHua.SetState(2);
		this.m_jiangLian.SetState(0);
		this.m_jingHua.SetState(0);
		if (this.m_Item != null)
		{
			IGameUI<ItemFabaoQianghua>.Instance(true).setData(this.m_Item, this.m_addTime, this.m_isUp);
		}
		else
		{
			IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
		}
		IGameUI<ItemFabaoJinglian>.Close(false);
	}
	/// <summary>
	/// Re-renders this screen for the current item; with no item it does nothing, not even update
	/// the tab states.
	/// </summary>
	private void OnButtonJingLianUi()
	{
		if (this.m_Item != null)
		{
			this.m_qianHua.SetState(0);
			this.m_jiangLian.SetState(2);
			this.m_jingHua.SetState(0);
			this.m_shuXing.SetState(0);
			this.showFabaoInfo();
		}
	}
	/// <summary>
	/// Opens the detail screen for the item and closes this one; with no item the click is ignored.
	/// </summary>
	private void OnButtonShuXing()
	{
		if (this.m_Item != null)
		{
			IGameUI<ItemFabaoDetail>.Instance(true).SetFabao(this.m_Item);
			IGameUI<ItemFabaoJinglian>.Close(false);
		}
	}
	private void OnButtonDaiDing()
	{
	}
	/// <summary>
	/// Unlike the other tab handlers, this one passes m_Item on even when it is null.
	/// </summary>
	private void OnButtonAdvance()
	{
		IGameUI<UIFaBaoAdvance>.Instance(true).setData(this.m_Item, this.m_addTime, this.m_isUp);
		IGameUI<ItemFabaoJinglian>.Close(false);
	}
	/// <summary>
	/// The open-limit check runs first, then the quality check. A null item skips the quality check
	/// and leads to the target screen's empty view.
	/// </summary>
	private void OnButtonJingHua()
	{
		if (!OpenLimit.TipsLevelOrVipInsufficient(53u))
		{
			return;
		}
		// Only quality 5 items pass; any other quality shows a tip and leaves the screen as it is.
		if (this.m_Item != null && this.m_Item.m_Config.m_uQuality != 5u)
		{
			TipsManage.ShowTips(StringManager.GetString("UIENERGYGAIZAO_NOTJINHUA"), 2f, false);
			return;
		}
		this.m_shuXing.SetState(0);
		this.m_qianHua.SetState(0);
		this.m_jiangLian.SetState(0);
		this.m_jingHua.SetState(2);
		if (this.m_Item != null)
		{
			IGameUI<ItemFaoBaoJingHua>.Instance(true).setData(this.m_Item);
		}
		else
		{
			IGameUI<ItemFaoBaoJingHua>.Instance(true).showEmptyItemInfo();
		}
		IGameUI<ItemFabaoJinglian>.Close(false);
	}
	internal void OnRefreshMoney()
	{
	}
	/// <summary>
	/// Handles the server's refresh after a refine. It replays the success effect and sound, lists
	/// what the level-up changed if the level rose, and always ends with a full redraw. It reads
	/// m_Item without a null check.
	/// </summary>
	private void OnRefreshFaBao()
	{
		// The previous success effect is destroyed first, so repeated refreshes do not stack
		// effects.
		if (this.m_success != null)
		{
			this.m_success.Destroy();
			this.m_success = null;
		}
		AudioManager.Play("audio/yinxiao_wupinshengji.wav.audio", false);
		this.m_success = (UIObject3D)this.m_uiPanel.GetObject("success", UIObject.UIObjectType.Object3D);
		this.m_success.LoadUIEffect(75u, 0f);
		// Compared with the level saved in OnClickJL; a refresh with no rise only replays the
		// effect and redraws.
		if (this.m_Item.m_uJLlevel > this.m_JingLianLevel)
		{
			List<string> lines = new List<string>();
			List<Vector2> positions = new List<Vector2>();
			// The index of the entry in m_jingLianLevel1 that equals the new level selects the
			// skill in m_jlskills. If that index lies past the end of the skill list, no skill
			// lines are added. Only the first match counts.
			for (int i = 0; i < ItemAllUpManage.m_jingLianLevel1.Length; i++)
			{
				if (ItemAllUpManage.m_jingLianLevel1[i] == (long)((ulong)this.m_Item.m_uJLlevel))
				{
					if (i < this.m_Item.m_Config.m_jlskills.Count)
					{
						ItemEquipJingLianSkillInfo dataFormConfig = ItemAllUpManage.getDataFormConfig(this.m_Item.m_Config.m_jlskills[i]);
						if (dataFormConfig != null)
						{
							lines.Add(GameCommon.GetQualityColor(5u) + dataFormConfig.m_JingLianSkillInfoName);
							positions.Add(Vector2.zero);
							lines.Add(GameCommon.GetQualityColor(1u) + dataFormConfig.m_JingLianSkillInfoDes);
							positions.Add(Vector2.zero);
						}
					}
					break;
				}
			}
			// Example: a rise from level 4 to level 5 appends the three joined strings followed by
			// "1".
			lines.Add(StringManager.GetString("JINGLIAN") + StringManager.GetString("LEVEL") + StringManager.GetString("UPGRADE") + (this.m_Item.m_uJLlevel - this.m_JingLianLevel));
			positions.Add(Vector2.zero);
			// The old and new attribute lists are matched by name. A matched attribute shows the
			// difference. An attribute missing at the old level shows its full new value, at the
			// first-attribute position whatever its index.
			List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, this.m_Item.m_uJLlevel, null, 0u);
			List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, this.m_JingLianLevel, null, 0u);
			int j;
			for (j = 0; j < attributeListDesc.Count; j++)
			{
				bool found = false;
				for (int k = 0; k < attributeListDesc2.Count; k++)
				{
					if (attributeListDesc2[k].m_strAttrName == attributeListDesc[j].m_strAttrName)
					{
						lines.Add(GameCommon.GetQualityColor(2u) + StringManager.GetString(attributeListDesc[j].m_strAttrName.ToUpper()) + GameCommon.changeShuXin(attributeListDesc[j].m_fValue - attributeListDesc2[k].m_fValue));
						found = true;
						// The first matched attribute is placed at (xPos, yPos) and any later one
						// at (xPos1, yPos1). The skill and level lines use Vector2.zero.
						if (j < 1)
						{
							Vector2 item = new Vector2(this.xPos, this.yPos);
							positions.Add(item);
						}
						else
						{
							Vector2 item = new Vector2(this.xPos1, this.yPos1);
							positions.Add(item);
						}
						break;
					}
				}
				if (!found)
				{
					lines.Add(GameCommon.GetQualityColor(2u) + StringManager.GetString(attributeListDesc[j].m_strAttrName.ToUpper()) + GameCommon.changeShuXin(attributeListDesc[j].m_fValue));
					Vector2 item = new Vector2(this.xPos, this.yPos);
					positions.Add(item);
				}
			}
			List<UIManager.UICallBackDelegate> callbacks = new List<UIManager.UICallBackDelegate>();
			// Only the last line gets a callback. It captures the uuid now, so ShuXingMoveOver can
			// ignore the callback if the player switched items before the list finished.
			for (j = 0; j < lines.Count; j++)
			{
				if (j == lines.Count - 1)
				{
					string uuid = this.m_Item.m_uuid;
					callbacks.Add(delegate
					{
						this.ShuXingMoveOver(uuid);
					});
				}
				else
				{
					callbacks.Add(null);
				}
			}
			IGameUI<UIMessageList>.Instance(true).ShowList(lines, positions, callbacks);
			// Set after the list is started and before the redraw below, so showFabaoInfo holds
			// back the new attribute values for the pulse animation.
			this.m_chargeItemShuXing = true;
		}
		this.showFabaoInfo();
	}
	private void OnClickClose()
	{
		GameUIManager.skipBackExcludeMain();
		IGameUI<ItemFabaoJinglian>.Close(false);
	}
	/// <summary>
	/// Checks run in a fixed order: no item, max level, money, stones, fabao material. The first
	/// failure shows a tip or a get-way screen and stops. The flags come from the last
	/// showFabaoInfo call.
	/// </summary>
	private void OnClickJL()
	{
		if (this.m_Item == null)
		{
			TipsManage.ShowTips(StringManager.GetString("JINGLIAN_EMPTY_TIPS_2"), 2f, false);
			return;
		}
		if (this.m_bMaxLevel)
		{
			TipsManage.ShowTips(StringManager.GetString("JINGLIANLEVEL") + StringManager.GetString("NOMORETHAN") + ItemFabaoJLExp.GetJLMaxLevel(), 2f, false);
			return;
		}
		if (!this.m_bMoneyOK)
		{
			// When money is short, the get-way screen is opened for commodity config 50001, and
			// only if that config exists.
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(50001u);
			if (commodity != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			}
			return;
		}
		if (!this.m_bStoneOK)
		{
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(40017u);
			if (commodity != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			}
			return;
		}
		if (!this.m_bFabaoOK)
		{
			if (this.m_Item != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(this.m_Item);
			}
			return;
		}
		// Saved before sending so OnRefreshFaBao can measure the rise once the server answers.
		this.m_JingLianLevel = this.m_Item.m_uJLlevel;
		Network.Send(new CS_FabaoJinglian
		{
			uuid = this.m_Item.m_uuid
		});
		AudioManager.Play("audio/yinxiao_uitexiao5.wav.audio", false);
	}
	/// <summary>
	/// Clicking a stone slot only acts when stones are short, by opening the get-way screen for
	/// commodity 40017.
	/// </summary>
	private void OnClickIconStone()
	{
		if (!this.m_bStoneOK)
		{
			ItemCommodity.Config commodity = ItemCommodity.GetCommodity(40017u);
			if (commodity != null)
			{
				IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			}
		}
	}
	/// <summary>
	/// Opens the get-way screen for the current item when the fabao material is short.
	/// </summary>
	private void OnClickIconFabao()
	{
		if (!this.m_bFabaoOK)
		{
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(this.m_Item);
		}
	}
	/// <summary>
	/// Full redraw for m_Item, which must be non-null. It recomputes the three affordability flags
	/// and the cost texts, the title, the aptitude and the attribute preview, chooses between the
	/// one-slot and two-slot material layout, and consumes m_chargeItemShuXing.
	/// </summary>
	private void showFabaoInfo()
	{
		// Removes the guide effects that showEmptyItemInfo loads.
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
		this.m_addIcon.SetVisible(false);
		this.m_zouQie.SetVisible(true);
		this.m_youQie.SetVisible(true);
		for (int i = 0; i < 3; i++)
		{
			this.m_item_backImage[i].SetVisible(false);
		}
		this.m_IconFabao_1.SetVisible(true);
		this.m_diBan_1.SetVisible(true);
		this.m_IconFabao_2.SetVisible(true);
		this.m_diBan_2.SetVisible(true);
		this.m_IconFabao_3.SetVisible(true);
		this.m_diBan_3.SetVisible(true);
		this.m_name_2.SetVisible(true);
		this.m_name_3.SetVisible(true);
		UIImage infoBgImage0 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
		infoBgImage0.SetVisible(true);
		UIImage infoBgImage1 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
		infoBgImage1.SetVisible(true);
		UIImage infoBgImage2 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
		infoBgImage2.SetVisible(true);
		UIImage infoBgZsImage = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
		infoBgZsImage.SetVisible(true);
		UIObject3D uIObject3D = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D2 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D3 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
		uIObject3D.SetVisible(false);
		uIObject3D2.SetVisible(false);
		uIObject3D3.SetVisible(false);
		UIImage arrowImage0 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
		UIImage arrowImage1 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
		UIImage arrowImage2 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);
		arrowImage0.SetVisible(false);
		arrowImage1.SetVisible(false);
		arrowImage2.SetVisible(false);
		// All flags are reset to true and cleared below by each shortage found. If no cost row
		// exists for the level, all costs stay 0 and every check passes.
		this.m_bStoneOK = true;
		this.m_bFabaoOK = true;
		this.m_bMoneyOK = true;
		uint stoneCost = 0u;
		uint fabaoCost = 0u;
		uint moneyCost = 0u;
		ItemFabaoJLExp.Config exp = ItemFabaoJLExp.GetExp(this.m_Item.m_uJLlevel);
		if (exp != null)
		{
			// The cost arrays are indexed by quality minus 2, so quality 2 reads index 0 and
			// quality 4 reads index 2; the tables start at quality 2.
			stoneCost = exp.m_Stone[(int)(this.m_Item.m_Config.m_uQuality - 2u)];
			fabaoCost = exp.m_Fabao[(int)(this.m_Item.m_Config.m_uQuality - 2u)];
			moneyCost = exp.m_Money[(int)(this.m_Item.m_Config.m_uQuality - 2u)];
		}
		// Example: with 8 stones owned and a cost of 10, m_bStoneOK becomes false and both slots
		// show the red colour code followed by "8/10".
		string colorCode = "#" + Item.GetColor(Item.ColorType.Green);
		uint stoneCount = RoleItem.GetPlayerCommodityCount(40017u);
		if (stoneCount < stoneCost)
		{
			this.m_bStoneOK = false;
			colorCode = "#" + Item.GetColor(Item.ColorType.Red);
		}
		// Both stone texts get the same value, because only one of the two stone slots is visible
		// at a time.
		UIText stoneNumText2 = this.m_uiPanel.SetText("num2", colorCode + stoneCount + "/" + stoneCost);
		UIText stoneNumText3 = this.m_uiPanel.SetText("num3", colorCode + stoneCount + "/" + stoneCost);
		// The colour is reset to green so that a stone shortage does not also colour the fabao
		// count.
		colorCode = "#" + Item.GetColor(Item.ColorType.Green);
		UIText fabaoNameText = (UIText)this.m_uiPanel.GetObject("icon_name0", UIObject.UIObjectType.Text);
		uint fabaoCount = 0u;
		// For quality 6 and up, the material is the config whose id is 1000 lower, counted by that
		// id; for example, id 21005 needs copies of 20005. Lower qualities count by the item's
		// uuid and show the item itself.
		if (this.m_Item.m_Config.m_uQuality >= 6u)
		{
			ItemFabao.Config fabao = ItemFabao.GetFabao(this.m_Item.m_Config.m_uID - 1000u);
			if (fabao != null)
			{
				this.m_IconFabao_1.LoadItem(fabao, true);
				if (fabaoNameText != null)
				{
					fabaoNameText.SetText(GameCommon.GetQualityColor(fabao.m_uQuality) + fabao.m_strName);
				}
			}
			fabaoCount = RoleItem.GetPlayerFabaoCount(this.m_Item.m_Config.m_uID - 1000u);
		}
		else
		{
			fabaoCount = RoleItem.GetPlayerFabaoCount(this.m_Item.m_uuid);
			this.m_IconFabao_1.LoadItem(this.m_Item.m_Config, true);
			if (fabaoNameText != null)
			{
				fabaoNameText.SetText(GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality) + this.m_Item.m_Config.m_strName);
			}
		}
		if (fabaoCount < fabaoCost)
		{
			this.m_bFabaoOK = false;
			colorCode = "#" + Item.GetColor(Item.ColorType.Red);
		}
		UIText fabaoNumText = this.m_uiPanel.SetText("num1", colorCode + fabaoCount + "/" + fabaoCost);
		// The money colour is set in both branches, so it never carries over from the fabao count.
		if (RoleInfo.m_uMoney < moneyCost)
		{
			this.m_bMoneyOK = false;
			colorCode = "#" + Item.GetColor(Item.ColorType.Red);
		}
		else
		{
			colorCode = "#" + Item.GetColor(Item.ColorType.Green);
		}
		this.m_uiPanel.SetText("txtusemoney", colorCode + moneyCost);
		this.m_bMaxLevel = (this.m_Item.m_uJLlevel >= ItemFabaoJLExp.GetJLMaxLevel());
		// Loads the "_Big" variant of the item's icon and makes it m_moveIcon, which starts the
		// bob in OnUpdate. Clicking it rebuilds the sort order and opens the fabao selection list.
		UIIcon uIIcon = (UIIcon)this.m_uiPanel.GetObject("iconitem0", UIObject.UIObjectType.Icon);
		if (uIIcon != null)
		{
			string strIconIDName = this.m_Item.m_Config.m_strIcon + "_Big";
			uIIcon.Load(strIconIDName);
			this.m_moveIcon = uIIcon;
			uIIcon.m_pCallBack = new UIManager.UICallBackDelegate(this.iconOnClick);
			uIIcon.SetVisible(true);
		}
		// Aptitude comes from Item.m_nZiZhi indexed by quality minus 1, so quality 1 reads index
		// 0.
		string ziZhiText = string.Concat(new object[]
		{
			GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality),
			StringManager.GetString("ZIZHI"),
			":",
			Item.m_nZiZhi[(int)(this.m_Item.m_Config.m_uQuality - 1u)]
		});
		this.m_FaBaoShuXing.SetText(ziZhiText);
		this.m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality) + this.m_Item.m_Config.m_strName + "(" + GameCommon.GetQualityColor(this.m_Item.m_Config.m_uQuality) + StringManager.GetString("PINGZHI_" + this.m_Item.m_Config.m_uQuality) + ")");
		UIText refineLevelText = (UIText)this.m_uiPanel.GetObject("txtgaizao_jie", UIObject.UIObjectType.Text);
		if (refineLevelText != null)
		{
			refineLevelText.SetText("#cffd700" + this.m_Item.m_uJLlevel + StringManager.GetString("JINGLIANJIE"));
		}
		// Cleared first and filled again below only at max level.
		this.m_uiPanel.SetText("attrlvTips2MAX", "");
		int shownAttrCount = 0;
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, this.m_Item.m_uJLlevel, null, 0u);
		// The attribute panel has room for at most two attributes. shownAttrCount records how many current
		// values were written, so the next-level preview fills in only the missing slots with
		// zero.
		if (attributeListDesc.Count >= 2)
		{
			this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()) + ":");
			this.m_name1.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[1].m_strAttrName.ToUpper()) + ":");
			shownAttrCount = 2;
			if (!this.m_chargeItemShuXing)
			{
				UIText attrText0 = this.m_uiPanel.SetText("txtattr0", GameCommon.changeShuXin(attributeListDesc[0].m_fValue));
				UIText attrText1 = this.m_uiPanel.SetText("txtattr1", GameCommon.changeShuXin(attributeListDesc[1].m_fValue));
				this.m_name0.m_UserData = 0u;
				attrText0.SetFontScale(1f);
				attrText1.SetFontScale(1f);
			}
		}
		else if (attributeListDesc.Count >= 1)
		{
			this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()) + ":");
			shownAttrCount = 1;
			if (!this.m_chargeItemShuXing)
			{
				UIText attrText0 = this.m_uiPanel.SetText("txtattr0", GameCommon.changeShuXin(attributeListDesc[0].m_fValue));
				this.m_name0.m_UserData = 0u;
				attrText0.SetFontScale(1f);
			}
		}
		// At max level, the next-level label and both add texts are emptied and the arrows stay
		// hidden.
		if (this.m_bMaxLevel)
		{
			this.m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("JINGLIAN_MAX"));
			this.m_uiPanel.SetText("attrlvTips2", "");
			this.m_uiPanel.SetText("txtattradd0", "");
			this.m_uiPanel.SetText("txtattradd1", "");
		}
		else
		{
			UIText nextLevelText = this.m_uiPanel.SetText("attrlvTips2", "#cffd700" + (this.m_Item.m_uJLlevel + 1u) + StringManager.GetString("JINGLIANJIE"));
			// While a level-up animation is pending, the arrows and the preview values are left
			// alone; showItemShuXing fills them in once the pulse ends.
			if (!this.m_chargeItemShuXing)
			{
				uIObject3D.SetVisible(true);
				uIObject3D2.SetVisible(true);
				uIObject3D3.SetVisible(true);
				arrowImage0.SetVisible(true);
				arrowImage1.SetVisible(true);
				arrowImage2.SetVisible(true);
				List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, this.m_Item.m_uJLlevel + 1u, null, 0u);
				if (attributeListDesc2.Count >= 2)
				{
					this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc2[0].m_strAttrName.ToUpper()) + ":");
					this.m_name1.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc2[1].m_strAttrName.ToUpper()) + ":");
					// No current attribute was written, so "0" or "0%" is shown in the next
					// level's format, chosen by whether its formatted value contains "%".
					if (shownAttrCount == 0)
					{
						string valueText = GameCommon.changeShuXin(attributeListDesc2[0].m_fValue);
						if (valueText.Contains("%"))
						{
							valueText = "0%";
						}
						else
						{
							valueText = "0";
						}
						this.m_uiPanel.SetText("txtattr0", valueText);
						valueText = GameCommon.changeShuXin(attributeListDesc2[1].m_fValue);
						if (valueText.Contains("%"))
						{
							valueText = "0%";
						}
						else
						{
							valueText = "0";
						}
						this.m_uiPanel.SetText("txtattr1", valueText);
					}
					else if (shownAttrCount == 1)
					{
						string valueText = GameCommon.changeShuXin(attributeListDesc2[1].m_fValue);
						if (valueText.Contains("%"))
						{
							valueText = "0%";
						}
						else
						{
							valueText = "0";
						}
						this.m_uiPanel.SetText("txtattr1", valueText);
					}
					// The add texts show the next level's full value prefixed with "+". The
					// message-list positions are taken from their initial positions offset by
					// (+20, −27); text at (300, 100) gives (320, 73).
					UIText addText0 = this.m_uiPanel.SetText("txtattradd0", "+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue));
					this.xPos = addText0.m_fInitX + 20f;
					this.yPos = addText0.m_fInitY - 27f;
					UIText addText1 = this.m_uiPanel.SetText("txtattradd1", "+" + GameCommon.changeShuXin(attributeListDesc2[1].m_fValue));
					this.xPos1 = addText1.m_fInitX + 20f;
					this.yPos1 = addText1.m_fInitY - 27f;
				}
				else if (attributeListDesc2.Count >= 1)
				{
					this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc2[0].m_strAttrName.ToUpper()) + ":");
					if (shownAttrCount == 0)
					{
						string valueText = GameCommon.changeShuXin(attributeListDesc2[0].m_fValue);
						if (valueText.Contains("%"))
						{
							valueText = "0%";
						}
						else
						{
							valueText = "0";
						}
						this.m_uiPanel.SetText("txtattr0", valueText);
					}
					this.m_uiPanel.SetText("txtattradd0", "+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue));
				}
			}
			else
			{
				this.m_uiPanel.SetText("txtattradd0", "");
				this.m_uiPanel.SetText("txtattradd1", "");
			}
		}
		// Any redraw cancels a pulse in progress, including one for a different item.
		this.m_SuoFangTime = 0f;
		if (this.m_chargeItemShuXing)
		{
			// showItemShuXing is called before the new level is stored in m_UserData below, so it
			// works from the value left there earlier.
			if (IGameUI<UIMessageList>.Instance(false) != null)
			{
				this.showItemShuXing();
			}
			uIObject3D.SetVisible(false);
			uIObject3D2.SetVisible(false);
			uIObject3D3.SetVisible(false);
			arrowImage0.SetVisible(false);
			arrowImage1.SetVisible(false);
			arrowImage2.SetVisible(false);
			// Stores the new level for the coming pulse. ShuXingScale reads it to interpolate, and
			// showItemShuXing reads it for the final values.
			this.m_name0.m_UserData = this.m_Item.m_uJLlevel;
		}
		// Consumed here, so only the redraw that directly follows a level-up holds back the
		// values.
		this.m_chargeItemShuXing = false;
		// When no fabao material is required, the fabao slot and the first stone slot are hidden
		// and the third slot shows the stone cost alone. Otherwise the fabao and stone pair is
		// shown and the single slot is hidden.
		if (fabaoCost < 1u)
		{
			this.m_IconFabao_1.SetVisible(false);
			this.m_diBan_1.SetVisible(false);
			this.m_IconFabao_2.SetVisible(false);
			this.m_diBan_2.SetVisible(false);
			this.m_name_2.SetVisible(false);
			fabaoNameText.SetVisible(false);
			fabaoNumText.SetVisible(false);
			stoneNumText2.SetVisible(false);
			UIImage bgImage1 = (UIImage)this.m_uiPanel.GetObject("iconitembg1", UIObject.UIObjectType.Image);
			if (bgImage1 != null)
			{
				bgImage1.SetVisible(false);
			}
			UIImage bgImage2 = (UIImage)this.m_uiPanel.GetObject("iconitembg2", UIObject.UIObjectType.Image);
			if (bgImage2 != null)
			{
				bgImage2.SetVisible(false);
			}
			this.m_IconFabao_3.SetVisible(true);
			this.m_diBan_3.SetVisible(true);
			this.m_name_3.SetVisible(true);
			stoneNumText3.SetVisible(true);
			UIImage bgImage3 = (UIImage)this.m_uiPanel.GetObject("iconitembg3", UIObject.UIObjectType.Image);
			if (bgImage3 != null)
			{
				bgImage3.SetVisible(true);
			}
		}
		else
		{
			this.m_IconFabao_3.SetVisible(false);
			this.m_diBan_3.SetVisible(false);
			this.m_name_3.SetVisible(false);
			stoneNumText3.SetVisible(false);
			UIImage bgImage3 = (UIImage)this.m_uiPanel.GetObject("iconitembg3", UIObject.UIObjectType.Image);
			if (bgImage3 != null)
			{
				bgImage3.SetVisible(false);
			}
			this.m_IconFabao_1.SetVisible(true);
			this.m_diBan_1.SetVisible(true);
			this.m_IconFabao_2.SetVisible(true);
			this.m_diBan_2.SetVisible(true);
			this.m_name_2.SetVisible(true);
			fabaoNameText.SetVisible(true);
			fabaoNumText.SetVisible(true);
			stoneNumText2.SetVisible(true);
			UIImage bgImage1 = (UIImage)this.m_uiPanel.GetObject("iconitembg1", UIObject.UIObjectType.Image);
			if (bgImage1 != null)
			{
				bgImage1.SetVisible(true);
			}
			UIImage bgImage2 = (UIImage)this.m_uiPanel.GetObject("iconitembg2", UIObject.UIObjectType.Image);
			if (bgImage2 != null)
			{
				bgImage2.SetVisible(true);
			}
		}
		if (this.m_Item.m_Config.m_uQuality >= 6u)
		{
			this.m_jlSkill.SetVisible(true);
		}
		else
		{
			this.m_jlSkill.SetVisible(false);
		}
		this.m_jlSkill.SetVisible(false);
		// The refine red dot follows RoleItem.CheckEnergyJingLian for this item; judgeShowBtn may
		// also turn it on.
		if (RoleItem.CheckEnergyJingLian(this.m_Item.m_uuid))
		{
			this.m_jingLianRed.SetVisible(true);
		}
		else
		{
			this.m_jingLianRed.SetVisible(false);
		}
		this.judgeShowBtn();
	}
	/// <summary>
	/// A null item returns without redrawing and leaves the previous display on screen while m_Item
	/// is null.
	/// </summary>
	internal void SetFabao(RoleItem.FabaoItem item)
	{
		this.m_Item = item;
		if (this.m_Item == null)
		{
			return;
		}
		this.OnButtonJingLianUi();
	}
	/// <summary>
	/// Like SetFabao, but also restores the bob phase from the calling screen and applies one frame
	/// of iconMoveScale's math at once, so the icon starts where it was left. It needs m_moveIcon,
	/// which the redraw sets when iconitem0 exists.
	/// </summary>
	internal void setData(RoleItem.FabaoItem item, float addTime = 0f, bool isUp = true)
	{
		this.m_Item = item;
		if (this.m_Item == null)
		{
			return;
		}
		this.OnButtonJingLianUi();
		this.m_addTime = addTime;
		this.m_isUp = isUp;
		// Example: an incoming addTime of 3.0 is clamped to 2.5, giving the full offset of 15; the
		// direction then flips and the time resets to 0.
		if (this.m_addTime >= this.m_TotalTime)
		{
			this.m_addTime = this.m_TotalTime;
		}
		float offset = this.m_moveDIr * (-0.5f * (Mathf.Cos(3.14159274f * this.m_addTime / this.m_TotalTime) - 1f));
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
	/// The list is re-sorted first so that the arrows match the current inventory and formation
	/// state.
	/// </summary>
	private void iconOnClick()
	{
		this.SortFabao();
		IGameUI<uiGaizaoQiangHuaCheck>.Instance(true).ShowFaBaoList();
	}
	/// <summary>
	/// Empty view: the add icon and guide effects appear, and the add icon opens the selection
	/// list. The flags and m_moveIcon are left as they were.
	/// </summary>
	internal void showEmptyItemInfo()
	{
		this.m_addIcon.SetVisible(true);
		this.m_yinDao_1 = (UIObject3D)this.m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D);
		this.m_yinDao_2 = (UIObject3D)this.m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D);
		this.m_yinDao_2.LoadUIEffect(37u, 0f);
		this.m_yinDao_1.LoadUIEffect(36u, 0f);
		this.m_addIcon.m_pCallBack = new UIManager.UICallBackDelegate(this.iconOnClick);
		this.m_qianHua.SetState(0);
		this.m_jiangLian.SetState(2);
		this.m_jingHua.SetState(0);
		this.m_zouQie.SetVisible(false);
		this.m_youQie.SetVisible(false);
		this.m_FaBaoShuXing.SetText("");
		UIObject3D uIObject3D = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D2 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
		UIObject3D uIObject3D3 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
		uIObject3D.SetVisible(false);
		uIObject3D2.SetVisible(false);
		uIObject3D3.SetVisible(false);
		UIImage arrowImage0 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
		UIImage arrowImage1 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
		UIImage arrowImage2 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);
		arrowImage0.SetVisible(false);
		arrowImage1.SetVisible(false);
		arrowImage2.SetVisible(false);
		this.m_uiPanel.SetText("txtusemoney", "#" + Item.GetColor(Item.ColorType.Green) + 0);
		UIImage infoBgImage0 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
		infoBgImage0.SetVisible(false);
		UIImage infoBgImage1 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
		infoBgImage1.SetVisible(false);
		UIImage infoBgImage2 = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
		infoBgImage2.SetVisible(false);
		UIImage infoBgZsImage = (UIImage)this.m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
		infoBgZsImage.SetVisible(false);
		this.judgeShowBtn();
	}
	private void OnButtonMain()
	{
		GameUIManager.ClearAllSkipData();
		IGameUI<ItemFabaoJinglian>.Close(false);
		GameUIManager.ClearExcludeMain();
	}
	/// <summary>
	/// expfabao items are excluded. Items placed in a formation come first, then the free ones, and
	/// each group is sorted with GameCommon.SortFunction.
	/// </summary>
	private void SortFabao()
	{
		this.m_fabaolist.Clear();
		List<RoleItem.FabaoItem> freeList = new List<RoleItem.FabaoItem>();
		List<RoleItem.FabaoItem> formationList = new List<RoleItem.FabaoItem>();
		foreach (RoleItem.FabaoItem fabao in RoleItem.m_ListFabaoItem)
		{
			if (!(fabao.m_Config.m_strEquipPos == "expfabao"))
			{
				if (!FormationManager.IfFaBaoOnFormation(fabao.m_uuid))
				{
					freeList.Add(fabao);
				}
				else
				{
					formationList.Add(fabao);
				}
			}
		}
		freeList.Sort(new Comparison<RoleItem.FabaoItem>(GameCommon.SortFunction));
		formationList.Sort(new Comparison<RoleItem.FabaoItem>(GameCommon.SortFunction));
		this.m_fabaolist.AddRange(formationList);
		this.m_fabaolist.AddRange(freeList);
	}
	/// <summary>
	/// Moves to the previous entry and wraps around to the last entry that is not the current item.
	/// Example: with [A, B, C] and A shown, C is chosen. If the current item is not in the list,
	/// nothing happens.
	/// </summary>
	private void zouButtonOnclick()
	{
		for (int i = 0; i < this.m_fabaolist.Count; i++)
		{
			if (this.m_fabaolist[i].m_uuid == this.m_Item.m_uuid)
			{
				if (i - 1 >= 0)
				{
					this.SetFabao(this.m_fabaolist[i - 1]);
				}
				else
				{
					for (int j = this.m_fabaolist.Count - 1; j >= 0; j--)
					{
						if (this.m_fabaolist[j].m_uuid != this.m_Item.m_uuid)
						{
							this.SetFabao(this.m_fabaolist[j]);
							break;
						}
					}
				}
				return;
			}
		}
	}
	/// <summary>
	/// Moves to the next entry and wraps around to the first entry that is not the current item. In
	/// a one-item list the wrap finds nothing and the view stays.
	/// </summary>
	private void youButtonOnclick()
	{
		for (int i = 0; i < this.m_fabaolist.Count; i++)
		{
			if (this.m_fabaolist[i].m_uuid == this.m_Item.m_uuid)
			{
				if (i + 1 < this.m_fabaolist.Count)
				{
					this.SetFabao(this.m_fabaolist[i + 1]);
				}
				else
				{
					for (int j = 0; j < this.m_fabaolist.Count; j++)
					{
						if (this.m_fabaolist[j].m_uuid != this.m_Item.m_uuid)
						{
							this.SetFabao(this.m_fabaolist[j]);
							break;
						}
					}
				}
				return;
			}
		}
	}
	private void JlSkillOnClick()
	{
		IGameUI<ItemEquipJingLianSkill>.Instance(true).showItemInfo(this.m_Item);
	}
	/// <summary>
	/// Sets the tab buttons for the current state and, when the item sits in a formation, tells an
	/// open partner config screen to select that formation.
	/// </summary>
	internal void judgeShowBtn()
	{
		// Once an expfabao has been shown, the strengthen and refine tabs stay disabled for the
		// rest of this instance.
		if (this.m_Item != null && this.m_Item.m_Config.m_strEquipPos == "expfabao")
		{
			this.m_can_showQHJL = false;
		}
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
		if (this.m_can_showQHJL)
		{
			this.m_qianHua.SetVisible(true);
			this.m_qianHuaText.SetVisible(true);
		}
		else
		{
			this.m_qianHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
			this.m_qianHua.SetState(2);
			this.m_qianHuaText.SetVisible(false);
		}
		this.m_jiangLianText.SetVisible(true);
		// When enabled, the refine tab's look depends on open limit 33, and the red dot can only
		// be turned on here, never off.
		if (this.m_can_showQHJL)
		{
			if (OpenLimit.GetOpen(33u))
			{
				this.m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
				this.m_jiangLianText.SetDefaultColor(4294967295u);
				if (this.m_Item != null && RoleItem.CheckEnergyJingLian(this.m_Item.m_uuid))
				{
					this.m_jingLianRed.SetVisible(true);
				}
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
		// The advance tab text is shown only when open limit 96 is met and the fabaored module is
		// on.
		if (OpenLimit.GetOpen(96u) && ModuleManager.GetModuleState(EModule.fabaored))
		{
			this.m_jingHuaText.SetVisible(true);
			this.m_jingHua.SetState(0);
		}
		else
		{
			this.m_jingHuaText.SetVisible(false);
			this.m_jingHua.SetState(2);
		}
		if (this.m_Item != null)
		{
			// Finds the formation slot holding this item and passes the formation's index minus 1
			// to the partner config screen, if that screen exists.
			FormationManager.PlayerFormationData equipPlayerFormationData = FormationManager.GetEquipPlayerFormationData(this.m_Item.m_uuid);
			if (equipPlayerFormationData != null)
			{
				for (int i = 0; i < equipPlayerFormationData.m_PosDataList.Count; i++)
				{
					if (equipPlayerFormationData.m_PosDataList[i].m_uuid == this.m_Item.m_uuid)
					{
						if (IGameUI<UIPartnerConfig>.Instance(false) != null)
						{
							IGameUI<UIPartnerConfig>.Instance(false).OnSelectPartner((int)(equipPlayerFormationData.m_nIndex - 1));
						}
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Callback for the last message-list line. It starts a 0.5 s pulse only if the item that was
	/// refined is still the one shown.
	/// </summary>
	private void ShuXingMoveOver(string uuid)
	{
		if (this.m_Item != null && uuid == this.m_Item.m_uuid)
		{
			this.m_uuidSuoFan = uuid;
			this.m_SuoFangTime = 0.5f;
		}
	}
	/// <summary>
	/// Writes the final attribute values for the level stored in m_name0.m_UserData and clears that
	/// value at the end. At max level it writes the stored level's values when the level is
	/// non-zero. Otherwise it returns early on 0, and if a level is stored it redraws the current
	/// values, the arrows and the level + 1 preview.
	/// </summary>
	private void showItemShuXing()
	{
		string name = "";
		UIObject3D arrow0 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D);
		UIObject3D arrow1 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D);
		UIObject3D arrow2 = (UIObject3D)this.m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D);
		UIImage arrowImage0 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage0", UIObject.UIObjectType.Image);
		UIImage arrowImage1 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage1", UIObject.UIObjectType.Image);
		UIImage arrowImage2 = (UIImage)this.m_uiPanel.GetObject("intensify_shengjijiantouimage2", UIObject.UIObjectType.Image);
		if (this.m_bMaxLevel)
		{
			this.m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("JINGLIAN_MAX"));
			this.m_uiPanel.SetText("attrlvTips2", "");
			name = "txtattradd0";
			this.m_uiPanel.SetText(name, "");
			name = "txtattradd1";
			this.m_uiPanel.SetText(name, "");
			arrow0.SetVisible(false);
			arrow1.SetVisible(false);
			arrow2.SetVisible(false);
			arrowImage0.SetVisible(false);
			arrowImage1.SetVisible(false);
			arrowImage2.SetVisible(false);
			// The max-level path still shows the values for the stored level, so the last refine's
			// gain appears even though no preview follows.
			uint maxLevel = (uint)this.m_name0.m_UserData;
			if (maxLevel != 0u)
			{
				List<Item.AttrTemp> maxAttrs = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, maxLevel, null, 0u);
				if (maxAttrs.Count >= 1)
				{
					UIText maxText0 = this.m_uiPanel.SetText("txtattr0", GameCommon.changeShuXin(maxAttrs[0].m_fValue));
					maxText0.SetFontScale(1f);
				}
				if (maxAttrs.Count >= 2)
				{
					UIText maxText1 = this.m_uiPanel.SetText("txtattr1", GameCommon.changeShuXin(maxAttrs[1].m_fValue));
					maxText1.SetFontScale(1f);
				}
			}
		}
		else
		{
			int shownAttrCount = 0;
			uint newLevel = (uint)this.m_name0.m_UserData;
			if (newLevel == 0u)
			{
				return;
			}
			List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, newLevel, null, 0u);
			if (attributeListDesc.Count >= 2)
			{
				this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()) + ":");
				this.m_name1.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[1].m_strAttrName.ToUpper()) + ":");
				shownAttrCount = 2;
				UIText attrText0 = this.m_uiPanel.SetText("txtattr0", GameCommon.changeShuXin(attributeListDesc[0].m_fValue));
				UIText attrText1 = this.m_uiPanel.SetText("txtattr1", GameCommon.changeShuXin(attributeListDesc[1].m_fValue));
				this.m_name0.m_UserData = 0u;
				attrText0.SetFontScale(1f);
				attrText1.SetFontScale(1f);
			}
			else if (attributeListDesc.Count >= 1)
			{
				this.m_name0.SetText("#ce9e6bb" + StringManager.GetString(attributeListDesc[0].m_strAttrName.ToUpper()) + ":");
				shownAttrCount = 1;
				UIText attrText0 = this.m_uiPanel.SetText("txtattr0", GameCommon.changeShuXin(attributeListDesc[0].m_fValue));
				this.m_name0.m_UserData = 0u;
				attrText0.SetFontScale(1f);
			}
			arrow0.SetVisible(true);
			arrow1.SetVisible(true);
			arrow2.SetVisible(true);
			arrowImage0.SetVisible(true);
			arrowImage1.SetVisible(true);
			arrowImage2.SetVisible(true);
			List<Item.AttrTemp> attributeListDesc2 = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, newLevel + 1u, null, 0u);
			if (attributeListDesc2.Count >= 2)
			{
				if (shownAttrCount == 0)
				{
					string valueText = GameCommon.changeShuXin(attributeListDesc2[0].m_fValue);
					if (valueText.Contains("%"))
					{
						valueText = "0%";
					}
					else
					{
						valueText = "0";
					}
					this.m_uiPanel.SetText("txtattr0", valueText);
					valueText = GameCommon.changeShuXin(attributeListDesc2[1].m_fValue);
					if (valueText.Contains("%"))
					{
						valueText = "0%";
					}
					else
					{
						valueText = "0";
					}
					this.m_uiPanel.SetText("txtattr1", valueText);
				}
				else if (shownAttrCount == 1)
				{
					string valueText = GameCommon.changeShuXin(attributeListDesc2[1].m_fValue);
					if (valueText.Contains("%"))
					{
						valueText = "0%";
					}
					else
					{
						valueText = "0";
					}
					this.m_uiPanel.SetText("txtattr1", valueText);
				}
				UIText addText0 = this.m_uiPanel.SetText("txtattradd0", "+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue));
				this.xPos = addText0.m_fInitX + 20f;
				this.yPos = addText0.m_fInitY - 27f;
				UIText addText1 = this.m_uiPanel.SetText("txtattradd1", "+" + GameCommon.changeShuXin(attributeListDesc2[1].m_fValue));
				this.xPos1 = addText1.m_fInitX + 20f;
				this.yPos1 = addText1.m_fInitY - 27f;
			}
			else if (attributeListDesc2.Count >= 1)
			{
				if (shownAttrCount == 0)
				{
					string valueText = GameCommon.changeShuXin(attributeListDesc2[0].m_fValue);
					if (valueText.Contains("%"))
					{
						valueText = "0%";
					}
					else
					{
						valueText = "0";
					}
					this.m_uiPanel.SetText("txtattr0", valueText);
				}
				UIText uIText = this.m_uiPanel.SetText("txtattradd0", "+" + GameCommon.changeShuXin(attributeListDesc2[0].m_fValue));
			}
		}
		this.m_name0.m_UserData = 0u;
	}
	/// <summary>
	/// Pulse timeline after ShuXingMoveOver sets 0.5: from 0.5 to 0.3 the scale is 1 and the method
	/// returns early. From 0.3 to 0.15 it grows from 1 to 1.5, and from 0.15 to 0 it shrinks back.
	/// At 0 showItemShuXing writes the final values. Example: at 0.2 s, 1 + 0.1/0.15 × 0.5 ≈ 1.33.
	/// </summary>
	private void ShuXingScale()
	{
		if (this.m_SuoFangTime <= 0f)
		{
			return;
		}
		if (this.m_Item == null)
		{
			return;
		}
		if (this.m_Item.m_uuid != this.m_uuidSuoFan)
		{
			return;
		}
		// Uses Time.deltaTime, whereas the bob uses GameRoot.m_fTimeSinceLastFrame.
		this.m_SuoFangTime -= Time.deltaTime;
		if (this.m_SuoFangTime < 0f)
		{
			this.m_SuoFangTime = 0f;
		}
		float fontScale = 1f;
		if (this.m_SuoFangTime < 0.3f && this.m_SuoFangTime > 0.15f)
		{
			fontScale = 1f + (0.3f - this.m_SuoFangTime) / 0.15f * 0.5f;
		}
		else if (this.m_SuoFangTime < 0.15f && this.m_SuoFangTime > 0f)
		{
			fontScale = 1f + this.m_SuoFangTime / 0.15f * 0.5f;
		}
		else if (this.m_SuoFangTime <= 0f)
		{
			this.m_uuidSuoFan = "";
			this.showItemShuXing();
		}
		// Exactly 0.3 or 0.15 also gives scale 1, so that frame is skipped.
		if ((double)fontScale <= 1.0)
		{
			return;
		}
		float num2 = 0f;
		int oldAttrCount = 0;
		uint newLevel = (uint)this.m_name0.m_UserData;
		if (newLevel == 0u)
		{
			return;
		}
		float oldValue0 = 0f;
		float newValue0 = 0f;
		UIText attrText0 = null;
		float oldValue1 = 0f;
		float newValue1 = 0f;
		UIText attrText1 = null;
		attrText0 = (UIText)this.m_uiPanel.GetObject("txtattr0", UIObject.UIObjectType.Text);
		attrText1 = (UIText)this.m_uiPanel.GetObject("txtattr1", UIObject.UIObjectType.Text);
		// Values at level − 1 and at the stored level are interpolated as old + (1 − t/0.3) ×
		// gain. Example: old 100, new 130 and t = 0.15 give 100 + 0.5 × 30 = 115, rising toward
		// 130 as t nears 0. Percent values show the new value directly, and plain values are
		// truncated to uint.
		List<Item.AttrTemp> attributeListDesc = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, newLevel - 1u, null, 0u);
		if (attributeListDesc.Count >= 2)
		{
			oldAttrCount = 2;
			oldValue0 = attributeListDesc[0].m_fValue;
			oldValue1 = attributeListDesc[1].m_fValue;
		}
		else if (attributeListDesc.Count >= 1)
		{
			oldAttrCount = 1;
			oldValue0 = attributeListDesc[0].m_fValue;
		}
		attributeListDesc = Item.GetAttributeListDesc(null, this.m_Item.m_Config.m_AttrJL, newLevel, null, 0u);
		if (attributeListDesc.Count >= 2)
		{
			newValue0 = attributeListDesc[0].m_fValue;
			newValue1 = attributeListDesc[1].m_fValue;
		}
		else if (attributeListDesc.Count >= 1)
		{
			newValue0 = attributeListDesc[0].m_fValue;
		}
		float gain0 = newValue0 - oldValue0;
		float shownValue;
		if (gain0 > 0f)
		{
			shownValue = oldValue0 + (1f - this.m_SuoFangTime / 0.3f) * gain0;
			attrText0.SetFontScale(fontScale);
			string strText = GameCommon.changeShuXin(newValue0);
			if (strText.Contains("%"))
			{
				attrText0.SetText(GameCommon.changeShuXin(newValue0));
			}
			else
			{
				attrText0.SetText(GameCommon.changeShuXin((uint)shownValue));
			}
		}
		float gain1 = newValue1 - oldValue1;
		if (gain1 > 0f)
		{
			shownValue = oldValue1 + (1f - this.m_SuoFangTime / 0.3f) * gain1;
			attrText1.SetFontScale(fontScale);
			string strText2 = GameCommon.changeShuXin(newValue1);
			if (strText2.Contains("%"))
			{
				attrText1.SetText(GameCommon.changeShuXin(newValue1));
			}
			else
			{
				attrText1.SetText(GameCommon.changeShuXin((uint)shownValue));
			}
		}
	}
}
