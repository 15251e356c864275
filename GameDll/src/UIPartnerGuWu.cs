/*
 * Drives a partner upgrade screen: it builds a panel, shows the selected partner's model, stage,
 * stats, upgrade costs and four item slots, and sends upgrade and slot-fill requests over Network.
 * ShowPartner and the commodity and partner-change events all go through ShowBaseInfo, which
 * rebuilds the widgets from RolePartner data and the growth config and records which slots can be
 * filled now. Slot clicks open a secondary panel through OnOpenEquipUI, whose OK action depends on
 * the stored EquipPanelType. Outside callers report results through OnAddItemSuccesed,
 * OnGuWuLevelUP and ComposeSuccesed. OnUpdate then plays the timed slot effects, the delayed
 * level-up result and the stat-count animation those calls start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through IGameUI&lt;UIPartnerGuWu&gt;, as CallBack shows. Most state is per selected
/// partner and is keyed by m_strCurPartnerUUID, which stays empty until ShowBaseInfo finds a
/// partner.
/// </summary>
internal class UIPartnerGuWu : IGameUI<UIPartnerGuWu> {
    /// <summary>
    /// Deadline on the GameRoot.m_fTimeSinceGameStart clock after which OnUpdate destroys the slot
    /// effects; OnAddItemSuccesed sets it.
    /// </summary>
    private float m_fEffectStartTime;
    /// <summary>
    /// Looks up every widget by its layout name once, so the other methods can use the cached
    /// fields without further lookups.
    /// </summary>
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerguwu.xml");
        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btnOK",new UIManager.UICallBackDelegate(OnClickOK),UIObject.UIObjectType.TypeMax,null);
        m_uiPanel.SetCallBack("btnview",new UIManager.UICallBackDelegate(OnClickView),UIObject.UIObjectType.TypeMax,null);
        m_uiPanel.SetCallBack("btnshop",new UIManager.UICallBackDelegate(OnClickShop),UIObject.UIObjectType.TypeMax,null);
        m_uiPanel.SetCallBack("btnAutoAdd",new UIManager.UICallBackDelegate(OnButtonAutoAdd),UIObject.UIObjectType.TypeMax,null);
        m_uiPanel.SetCallBack("btn_tianfu",new UIManager.UICallBackDelegate(OnButtonTianFu),UIObject.UIObjectType.TypeMax,null);
        // The left arrow passes true and the right arrow passes false. OnTurnParter maps true to
        // TurnLeft on UIPartnerMain.
        m_uiPanel.SetCallBack("arrow_left",new UIManager.UICallBackDelegate(delegate() {
            OnTurnParter(true);
        }),UIObject.UIObjectType.TypeMax,null);
        m_uiPanel.SetCallBack("arrow_right",new UIManager.UICallBackDelegate(delegate() {
            OnTurnParter(false);
        }),UIObject.UIObjectType.TypeMax,null);
        m_btnGuWu = (UIButton)m_uiPanel.GetObject("btnOK",UIObject.UIObjectType.Button);
        m_txtGuWu = (UIText)m_uiPanel.GetObject("txtOK",UIObject.UIObjectType.Text);
        m_txtName = (UIText)m_uiPanel.GetObject("txtname",UIObject.UIObjectType.Text);
        m_txtAttrAdd = (UIText)m_uiPanel.GetObject("txt_next_shuxing",UIObject.UIObjectType.Text);
        m_txtCurGuWuLevel = (UIText)m_uiPanel.GetObject("txt_cur_levle",UIObject.UIObjectType.Text);
        m_txtCostMoney = (UIText)m_uiPanel.GetObject("txt_cost_money",UIObject.UIObjectType.Text);
        m_txtCostGoods0 = (UIText)m_uiPanel.GetObject("txt_cost_num0",UIObject.UIObjectType.Text);
        m_txtCostGoods1 = (UIText)m_uiPanel.GetObject("txt_cost_num1",UIObject.UIObjectType.Text);
        m_txtCostName0 = (UIText)m_uiPanel.GetObject("txt_cost_name0",UIObject.UIObjectType.Text);
        m_txtCostName1 = (UIText)m_uiPanel.GetObject("txt_cost_name1",UIObject.UIObjectType.Text);
        m_txtNextNeedLevel = (UIText)m_uiPanel.GetObject("txt_next_need_level",UIObject.UIObjectType.Text);
        m_txtNextGuWuLevel = (UIText)m_uiPanel.GetObject("txt_nextinfo",UIObject.UIObjectType.Text);
        // One loop fills three differently sized arrays: stars 0..5, upgrade stars 0..4 (hidden
        // until ShowGuWuStars runs) and item slots 0..3. The bounds must match the array sizes
        // declared in the fields.
        for (int i = 0; i < 6; i++) {
            m_imageStars[i] = (UIImage)m_uiPanel.GetObject("star" + i,UIObject.UIObjectType.Image);
            if (i < 5) {
                m_imageGuWuStars[i] = (UIImage)m_uiPanel.GetObject("guwu_star" + i,UIObject.UIObjectType.Image);
                m_imageGuWuStars[i].SetVisible(false);
            }
            if (i < 4) {
                m_Items[i] = (UIIcon)m_uiPanel.GetObject("item" + i,UIObject.UIObjectType.Icon);
                m_ItemsBg[i] = (UIImage)m_uiPanel.GetObject("item_bg" + i,UIObject.UIObjectType.Image);
                m_txtItemInfos[i] = (UIText)m_uiPanel.GetObject("iteminfo" + i,UIObject.UIObjectType.Text);
                m_txtAttr[i] = (UIText)m_uiPanel.GetObject("txt_attr" + i,UIObject.UIObjectType.Text);
            }
        }
        m_iconGoods0 = (UIIcon)m_uiPanel.GetObject("goods0",UIObject.UIObjectType.Icon);
        m_iconGoods1 = (UIIcon)m_uiPanel.GetObject("goods1",UIObject.UIObjectType.Icon);
        m_partner3D = (UIObject3D)m_uiPanel.GetObject("partner3d",UIObject.UIObjectType.Object3D);
        // Dragging the 3D model turns to another partner in the same way as the arrow buttons.
        m_partner3D.m_pMoveCallBack = new UIObject3D.UICallBackDelegate(OnTurnParter);
        m_effectLevelUp = (UIObject3D)m_uiPanel.GetObject("effect_level_up",UIObject.UIObjectType.Object3D);
        // Both events re-run ShowBaseInfo for the current partner, so owned counts, costs and slot
        // states stay current.
        RegEvent(EventManager.EventType.RefreshCommodity,new EventManager.EventCallBackDelegate(OnItemChange));
        RegEvent(EventManager.EventType.PartnerChange,new EventManager.EventCallBackDelegate(OnItemChange));
    }
    /// <summary>
    /// The secondary equip panel is destroyed and nulled before the main panel, because it is a
    /// separate panel that exists only while a slot dialog is open.
    /// </summary>
    protected override void OnDestroy() {
        if (m_uiEquipPanel != null) {
            m_uiEquipPanel.Destroy();
            m_uiEquipPanel = null;
        }
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Runs three independent timers each frame: removal of the slot effects, the delayed level-up
    /// result, and the countdown of the stat-change animations.
    /// </summary>
    internal override void OnUpdate() {
        int i;
        if (m_bEffectWear) {
            // Nothing happens until the deadline passes. All slot effects are then destroyed
            // together and the list is emptied, so effects from several slots share one deadline.
            if (m_effectList.Count > 0 && GameRoot.m_fTimeSinceGameStart > m_fEffectStartTime) {
                for (i = 0; i < m_effectList.Count; i++) {
                    if (m_effectList[i] != null) {
                        m_effectList[i].Destroy();
                    }
                }
                m_effectList.Clear();
                m_bEffectWear = false;
            }
        }
        if (m_bLevelUp) {
            m_fDelayTime += GameRoot.m_fTimeSinceLastFrame;
            // The level-up effect gets 1.4 s of accumulated frame time before the result window
            // opens. This is the same interval as the click throttle in OnClickOK and
            // OnButtonAutoAdd.
            if (m_fDelayTime > 1.4f) {
                GuWu.AttrItem attribute = new GuWu.AttrItem();
                GuWu.GetGuWuAddAttr(m_strCurPartnerUUID,ref attribute);
                // Compares the attributes after the upgrade with m_OldAttrItem, which OnClickOK
                // captured just before it sent the request.
                IGameUI<UIPartnerLevelUpResult>.Instance(true).ShowGuWuResult(m_strCurPartnerUUID,attribute,m_OldAttrItem);
                ShowBaseInfo(m_strCurPartnerUUID);
                // Turns global UI clicks back on. OnGuWuLevelUP turned them off for the length of
                // the effect.
                UIManager.m_bUIClickEnable = true;
                m_bLevelUp = false;
                m_fDelayTime = 0f;
                if (m_effectLevelUp != null) {
                    m_effectLevelUp.Destroy();
                }
            }
        }
        if (m_bOnAttrChange && m_listAttrChange.Count > 0) {
            // Walks backwards so that RemoveAt(i) does not skip the next entry. Every entry loses
            // this frame's delta and redraws its stat before an expired entry is dropped.
            for (i = m_listAttrChange.Count - 1; i >= 0; i--) {
                ChangeTips changeTips = m_listAttrChange[i];
                changeTips.m_fTime = changeTips.m_fTime - GameRoot.m_fTimeSinceLastFrame;
                ScaleAttrTips(changeTips.m_fTime,changeTips.m_nIndex);
                if (changeTips.m_fTime < 0f) {
                    m_listAttrChange.RemoveAt(i);
                }
            }
            // The flag stays true until every animation has ended. While it is true, ShowBaseInfo
            // leaves the stat texts alone.
            m_bOnAttrChange = (m_listAttrChange.Count > 0);
        }
    }
    /// <summary>
    /// Animates one stat text over a 0.3 s countdown. From 0.3 to 0.15 s the font grows to 1.5x,
    /// from 0.15 to 0 s it shrinks back, and the number counts from the old value to the new one.
    /// Example: old 100, new 160, fTime 0.2 gives scale 1+(0.1/0.15)*0.5≈1.33 and shows
    /// 100+(1-0.2/0.3)*60=120. At fTime 0.05 it gives scale ≈1.17 and shows 150.
    /// </summary>
    private void ScaleAttrTips(float fTime,int nIndex) {
        float scale = 1f;
        if (fTime < 0.3f && fTime > 0.15f) {
            scale = 1f + (0.3f - fTime) / 0.15f * 0.5f;
        }
        else if (fTime < 0.15f && fTime > 0f) {
            scale = 1f + fTime / 0.15f * 0.5f;
        }
        else if (fTime < 0f) {
            m_nPreAttr[nIndex] = m_nCurAttr[nIndex];
            m_txtAttr[nIndex].SetFontScale(scale);
            m_txtAttr[nIndex].SetText(GameCommon.changeWan(m_nCurAttr[nIndex]));
        }
        if (scale > 1f) {
            // The uint difference is cast to int, so a drop in the stat (such as 160 to 100)
            // counts down as a negative difference rather than wrapping to a huge number.
            uint shownValue = (uint)(m_nPreAttr[nIndex] + (1f - fTime / 0.3f) * (int)(m_nCurAttr[nIndex] - m_nPreAttr[nIndex]));
            m_txtAttr[nIndex].SetFontScale(scale);
            m_txtAttr[nIndex].SetText(GameCommon.changeWan(shownValue));
        }
    }
    private void OnItemChange() {
        ShowBaseInfo(m_strCurPartnerUUID);
    }
    /// <summary>
    /// Asks the server to fill every fillable slot at once (jxitem 0), within the same 1.4 s
    /// throttle window as OnClickOK. It reads the throttle timestamp but does not reset it.
    /// </summary>
    private void OnButtonAutoAdd() {
        float fCurTimeStamp = GameRoot.m_fTimeSinceGameStart - m_fClickComposeTime;
        if (fCurTimeStamp < 1.4f) {
            return;
        }
        m_CurAddIndex.Clear();
        // Copies the slots ShowBaseInfo found fillable, so OnAddItemSuccesed knows which slot
        // effects to play when the reply comes.
        m_CurAddIndex.AddRange(m_CanAddIndex);
        CS_PartnerAddJXItem cs_PartnerAddJXItem = new CS_PartnerAddJXItem();
        cs_PartnerAddJXItem.uuid = m_strCurPartnerUUID;
        cs_PartnerAddJXItem.jxitem = 0u;
        Network.Send(cs_PartnerAddJXItem);
    }
    /// <summary>
    /// Only acts when the partner main screen exists, because that screen owns the partner list and
    /// the turning.
    /// </summary>
    private void OnTurnParter(bool bRight) {
        if (IGameUI<UIPartnerMain>.Instance(false) != null) {
            // Clears animations and zeroes the previous stats. With m_nPreAttr at 0, the next
            // ShowBaseInfo shows the new partner's stats directly instead of animating from the
            // last partner's values.
            m_bOnAttrChange = false;
            m_listAttrChange.Clear();
            for (int i = 0; i < 4; i++) {
                m_nPreAttr[i] = 0u;
            }
            if (bRight) {
                IGameUI<UIPartnerMain>.Instance(false).TurnLeft();
            }
            else {
                IGameUI<UIPartnerMain>.Instance(false).TurnRight();
            }
        }
    }
    /// <summary>
    /// OK button of the secondary slot panel. Its action follows m_eEquipType as OnOpenEquipUI
    /// stored it, and the panel is destroyed afterwards in every case. For E_EQUIP_INFO only the
    /// close happens.
    /// </summary>
    private void OnClickEquipOK() {
        if (m_eEquipType == EquipPanelType.E_EQUIP_GET) {
            OnClickToGet(m_uEquipID);
        }
        else if (m_eEquipType == EquipPanelType.E_EQUIP_WAER) {
            m_CurAddIndex.Clear();
            m_CurAddIndex.Add(m_uEquipIndex);
            CS_PartnerAddJXItem cs_PartnerAddJXItem = new CS_PartnerAddJXItem();
            cs_PartnerAddJXItem.uuid = m_strCurPartnerUUID;
            cs_PartnerAddJXItem.jxitem = m_uEquipIndex;
            Network.Send(cs_PartnerAddJXItem);
            AudioManager.Play("audio/yinxiao_zhuangbei.wav.audio");
        }
        else if (m_eEquipType == EquipPanelType.E_EQUIP_COMPOSE) {
            IGameUI<UIPartnerGuWuCompose>.Instance(true).ShowCompose(m_uEquipID);
        }
        m_uiEquipPanel.Destroy();
    }
    /// <summary>
    /// Opens the dialog for one slot. uEquipIndex is the 1-based slot number and uDefinID the
    /// item's definition ID. Nothing opens unless ShowBaseInfo found the partner eligible.
    /// </summary>
    private void OnOpenEquipUI(uint uEquipIndex,uint uDefinID,EquipPanelType ePanelType) {
        if (!m_bCanGuWu) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"));
        }
        else {
            // These values stay stored so that OnClickEquipOK and ComposeSuccesed can act on the
            // same slot after the dialog closes.
            m_uEquipIndex = uEquipIndex;
            m_uEquipID = uDefinID;
            m_eEquipType = ePanelType;
            // Compose skips the secondary panel and goes straight to the compose screen.
            if (ePanelType == EquipPanelType.E_EQUIP_COMPOSE) {
                IGameUI<UIPartnerGuWuCompose>.Instance(true).ShowCompose(m_uEquipID);
            }
            else {
                m_uiEquipPanel = UIManager.CreatePanel("ui/uipartnerguwuequip.xml");
                m_uiEquipPanel.SetCallBack("btn_ok",new UIManager.UICallBackDelegate(OnClickEquipOK),UIObject.UIObjectType.TypeMax,null);
                m_uiEquipPanel.SetCallBack("btnclose",new UIManager.UICallBackDelegate(OnCloseGuWuEquip),UIObject.UIObjectType.TypeMax,null);
                m_uiEquipPanel.m_bProcessEvent = true;
                ItemCommodity.Config commodity = ItemCommodity.GetCommodity(uDefinID);
                if (commodity != null) {
                    UIIcon uIIcon = (UIIcon)m_uiEquipPanel.GetObject("icon_item",UIObject.UIObjectType.Icon);
                    uIIcon.Load(commodity.m_strIcon,commodity.m_uQuality,commodity.m_Type);
                    UIText itemText = (UIText)m_uiEquipPanel.GetObject("txt_item_name",UIObject.UIObjectType.Text);
                    itemText.SetText(GameCommon.GetQualityColor(commodity.m_strName,commodity.m_uQuality));
                    itemText = (UIText)m_uiEquipPanel.GetObject("txt_item_info",UIObject.UIObjectType.Text);
                    itemText.SetText(commodity.m_strDesc);
                    itemText = (UIText)m_uiEquipPanel.GetObject("txt_item_num",UIObject.UIObjectType.Text);
                    itemText.SetText(StringManager.GetString("HAS_WORD") + ":" + GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(commodity.m_uID)));
                    UIText hpText = (UIText)m_uiEquipPanel.GetObject("txt_item_hp",UIObject.UIObjectType.Text);
                    UIText atkText = (UIText)m_uiEquipPanel.GetObject("txt_item_atk",UIObject.UIObjectType.Text);
                    UIText defText = (UIText)m_uiEquipPanel.GetObject("txt_item_def",UIObject.UIObjectType.Text);
                    UIText mdefText = (UIText)m_uiEquipPanel.GetObject("txt_item_mdef",UIObject.UIObjectType.Text);
                    // The item's attribute string must be "none" or exactly four '-'-separated
                    // numbers in the order HP, attack, physical defence and magic defence. Any
                    // other part count leaves the four texts as the layout has them.
                    if (commodity.m_strAttr != "none") {
                        string[] attrs = commodity.m_strAttr.Split('-');
                        if (attrs.Length == 4) {
                            uint attrValue = Convert.ToUInt32(attrs[0]);
                            hpText.SetText("#ce9e6bb" + StringManager.GetString("CUR_HP") + ": #c00f02a+" + attrValue);
                            attrValue = Convert.ToUInt32(attrs[1]);
                            atkText.SetText("#ce9e6bb" + StringManager.GetString("CUR_ATTC") + ": #c00f02a+" + attrValue);
                            attrValue = Convert.ToUInt32(attrs[2]);
                            defText.SetText("#ce9e6bb" + StringManager.GetString("CUR_PDEF") + ": #c00f02a+" + attrValue);
                            attrValue = Convert.ToUInt32(attrs[3]);
                            mdefText.SetText("#ce9e6bb" + StringManager.GetString("CUR_MDEF") + ": #c00f02a+" + attrValue);
                        }
                    }
                }
                UIText okText = (UIText)m_uiEquipPanel.GetObject("txt_ok",UIObject.UIObjectType.Text);
                // The OK label names the action OnClickEquipOK will take for this type.
                if (m_eEquipType == EquipPanelType.E_EQUIP_INFO) {
                    okText.SetText(StringManager.GetString("OK"));
                }
                else if (m_eEquipType == EquipPanelType.E_EQUIP_GET) {
                    okText.SetText(StringManager.GetString("ITEMUSETYPE3"));
                }
                else if (m_eEquipType == EquipPanelType.E_EQUIP_WAER) {
                    okText.SetText(StringManager.GetString("ITEMUSETYPE4"));
                }
                else if (m_eEquipType == EquipPanelType.E_EQUIP_COMPOSE) {
                    okText.SetText(StringManager.GetString("ITEMUSETYPE2"));
                }
            }
        }
    }
    /// <summary>
    /// Close button of the secondary panel. It destroys the panel without acting on the slot.
    /// </summary>
    private void OnCloseGuWuEquip() {
        m_uiEquipPanel.Destroy();
    }
    /// <summary>
    /// Switches the partner main screen to its info page. If the information UI exists, it moves
    /// that UI's slider to the upgrade section.
    /// </summary>
    private void OnButtonTianFu() {
        IGameUI<UIPartnerMain>.Instance(true).UpdatePage(UIPartnerMain.PageType.E_INFO);
        if (IGameUI<UIPartnerInformation>.Instance(false) != null) {
            IGameUI<UIPartnerInformation>.Instance(false).SetGuWuSlider();
        }
    }
    /// <summary>
    /// Upgrade button. It advances the tutorial step first, then throttles clicks and asks for the
    /// upgrade only when CheckContition passes.
    /// </summary>
    private void OnClickOK() {
        if (GuideManager.IsCurrentGuide("guwu04")) {
            GuideManager.CompleteGuide(38u);
            GuideManager.StartGuideList(0u);
            GuideManager.StartGuideList(47u);
        }
        // Nothing is sent before a partner has been shown, because the UUID starts empty.
        if (!(m_strCurPartnerUUID == "")) {
            float fCurTimeStamp = GameRoot.m_fTimeSinceGameStart - m_fClickComposeTime;
            if (fCurTimeStamp >= 1.4f) {
                // The timestamp is reset before the checks run. A failed attempt therefore also
                // blocks both buttons for 1.4 s.
                m_fClickComposeTime = GameRoot.m_fTimeSinceGameStart;
                // Saves the attributes before the upgrade so that OnUpdate can show the difference
                // once OnGuWuLevelUP is called.
                GuWu.GetGuWuAddAttr(m_strCurPartnerUUID,ref m_OldAttrItem);
                if (CheckContition()) {
                    CS_PartnerJuexing cS_PartnerJuexing = new CS_PartnerJuexing();
                    cS_PartnerJuexing.uuid = m_strCurPartnerUUID;
                    Network.Send(cS_PartnerJuexing);
                    AudioManager.Play("audio/yinxiao_guwujinjie.wav.audio");
                }
                else {
                    AudioManager.Play("audio/anchu_anjian.wav.audio");
                }
            }
        }
    }
    private void OnClickView() {
        IGameUI<UIPartnerGuWuView>.Instance(true).ShowGuWuView(m_strCurPartnerUUID);
    }
    private void OnCliclGuWuItem(uint nDefineID) {
        IGameUI<ItemGuWuDetail>.Instance(true).ShowGuWu(nDefineID);
    }
    /// <summary>
    /// Called after a compose finishes. If the composed item is the one last opened for a slot, the
    /// dialog reopens as a wear dialog for that same slot.
    /// </summary>
    internal void ComposeSuccesed(uint uDefineID) {
        if (uDefineID == m_uEquipID) {
            OnOpenEquipUI(m_uEquipIndex,m_uEquipID,EquipPanelType.E_EQUIP_WAER);
        }
    }
    /// <summary>
    /// Opens the shop on its upgrade tab and closes the partner main screen.
    /// </summary>
    private void OnClickShop() {
        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_GUWU);
        IGameUI<UIPartnerMain>.Close(false);
    }
    /// <summary>
    /// Shows as many stars as the given count, up to six. Missing images are skipped.
    /// </summary>
    private void ShowStars(int starlevel) {
        for (int i = 0; i < 6; i++) {
            if (m_imageStars[i] != null) {
                if (i < starlevel) {
                    m_imageStars[i].SetVisible(true);
                }
                else {
                    m_imageStars[i].SetVisible(false);
                }
            }
        }
    }
    /// <summary>
    /// Same as ShowStars, but for the five upgrade-tier stars.
    /// </summary>
    private void ShowGuWuStars(int starlevel) {
        for (int i = 0; i < 5; i++) {
            if (m_imageGuWuStars[i] != null) {
                if (i < starlevel) {
                    m_imageGuWuStars[i].SetVisible(true);
                }
                else {
                    m_imageGuWuStars[i].SetVisible(false);
                }
            }
        }
    }
    /// <summary>
    /// Entry point from the partner main screen. The caller decides whether each turn arrow
    /// appears, and then the screen is rebuilt for the given partner.
    /// </summary>
    internal void ShowPartner(string uuid,bool bTutnLeft,bool bTutnRight) {
        m_uiPanel.SetObjectVisible("arrow_left",bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right",bTutnRight);
        ShowBaseInfo(uuid);
    }
    /// <summary>
    /// Reloads the 3D view only when the partner changes. This works only because ShowBaseInfo
    /// calls it before it updates m_strCurPartnerUUID.
    /// </summary>
    private void ShowPartnerModel(RolePartner.PartnerItem pData) {
        if (pData.uuid == m_strCurPartnerUUID) {
            return;
        }
        // Three specific config IDs show a UI effect with vertical alignment 1 instead of a model.
        // All other partners load their model with alignment 2.
        if (pData.m_Config.m_uID == 24511) {
            m_partner3D.LoadUIEffect(85u,0.0f);
            m_partner3D.m_nAlignY = 1;
        }
        else if (pData.m_Config.m_uID == 24521) {
            m_partner3D.LoadUIEffect(86u,0.0f);
            m_partner3D.m_nAlignY = 1;
        }
        else if (pData.m_Config.m_uID == 24531) {
            m_partner3D.LoadUIEffect(87u,0.0f);
            m_partner3D.m_nAlignY = 1;
        }
        else {
            m_partner3D.Load(pData.m_Config.m_uModelID,false);
            m_partner3D.m_nAlignY = 2;
        }
        // The equipment effect level is worked out from the partner's tplevel and config ID. This
        // runs for both the effect and the model cases.
        m_partner3D.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pData.tplevel,pData.m_Config.m_uID));
    }
    /// <summary>
    /// Rebuilds the whole screen for one partner. An empty UUID or an unknown partner leaves the
    /// screen unchanged, apart from the fillable list and the need-level text when the partner is
    /// not found.
    /// </summary>
    private void ShowBaseInfo(string uuid) {
        if (!(uuid == "")) {
            // The fillable-slot list is rebuilt from scratch below. A maxed or unconfigured
            // partner therefore ends up with an empty list.
            m_CanAddIndex.Clear();
            m_txtNextNeedLevel.SetText("");
            RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(uuid);
            if (playerPartner != null) {
                ShowPartnerModel(playerPartner);
                m_strCurPartnerUUID = uuid;
                if (FormationManager.CheckCanGuWu(m_strCurPartnerUUID)) {
                    // Records this partner in FormationManager.m_InitRedGuWu whenever
                    // FormationManager.CheckCanGuWu returns true for it.
                    FormationManager.m_InitRedGuWu.Add(m_strCurPartnerUUID);
                }
                m_txtName.SetText(GameCommon.GetQualityColor(playerPartner.GetName(),playerPartner.m_Config.m_uQuality));
                // jxlevel holds the tier in its tens digit and the sub-level in its units digit.
                // For example, 23 shows tier 2, sub-level 3, with two upgrade stars.
                int tier = playerPartner.jxlevel / 10;
                int subLevel = playerPartner.jxlevel % 10;
                ShowGuWuStars(tier);
                m_txtCurGuWuLevel.SetText(string.Format(StringManager.GetString("GUWU_LEVEL"),tier,subLevel));
                // The required character level rises by 10 per tier. For example, with an open
                // level of 30 and jxlevel 23, it is 30+20=50, and the text shows only when the
                // partner is below that level.
                uint needLevel = OpenLimit.GetOpenLimit(26u).m_nOpenLevel + (uint)(playerPartner.jxlevel / 10 * 10);
                if (needLevel > playerPartner.m_nLevel) {
                    m_txtNextNeedLevel.SetText(string.Format(StringManager.GetString("GUWU_NEXT_NEED_LEVEL"),needLevel));
                }
                GuWu.AttrItem attribute = new GuWu.AttrItem();
                GuWu.GetGuWuAddAttr(m_strCurPartnerUUID,ref attribute);
                // Each shown stat is the upgrade bonus plus the partner's own upgrade stat, in the
                // order 0 HP, 1 attack, 2 defence, 3 magic defence.
                m_nCurAttr[0] = attribute.m_unHp + playerPartner.maxhpjx;
                m_nCurAttr[1] = attribute.m_unAtk + playerPartner.atkjx;
                m_nCurAttr[2] = attribute.m_unDef + playerPartner.defjx;
                m_nCurAttr[3] = attribute.m_unMDef + playerPartner.mdefjx;
                // Skipped while an animation runs, so that a refresh does not overwrite numbers
                // being counted. m_nPreAttr of 0 means the screen has no earlier value to animate
                // from.
                if (!m_bOnAttrChange) {
                    for (int i = 0; i < 4; i++) {
                        // A change in a known value leaves the old number on screen and queues a
                        // floating tip. The count animation only starts once that tip calls back,
                        // through AddChangeTips.
                        if (m_nPreAttr[i] > 0 && m_nCurAttr[i] != m_nPreAttr[i]) {
                            ShowAttrChangeTips(m_nCurAttr[i],m_nPreAttr[i],i);
                            m_txtAttr[i].SetText(GameCommon.changeWan(m_nPreAttr[i]));
                            m_bOnAttrChange = true;
                        }
                        else {
                            m_nPreAttr[i] = m_nCurAttr[i];
                            m_txtAttr[i].SetText(GameCommon.changeWan(m_nCurAttr[i]));
                        }
                    }
                }
                ShowStars((int)playerPartner.m_Config.m_uQuality);
                m_txtNextGuWuLevel.SetText("");
                m_txtAttrAdd.SetText("");
                // jxlevel 50 or more is the top level. Below it, the cost widgets and slots are
                // shown and filled from the growth config for jxlevel+1.
                if (playerPartner.jxlevel < 50) {
                    m_uiPanel.SetObjectVisible("txt_cost_money",true);
                    m_uiPanel.SetObjectVisible("icon_cost_money",true);
                    m_uiPanel.SetObjectVisible("goods1",true);
                    m_uiPanel.SetObjectVisible("txt_cost_name1",true);
                    m_uiPanel.SetObjectVisible("txt_cost_num1",true);
                    m_uiPanel.SetObjectVisible("goods0",true);
                    m_uiPanel.SetObjectVisible("txt_cost_name0",true);
                    m_uiPanel.SetObjectVisible("txt_cost_num0",true);
                    m_uiPanel.SetObjectVisible("guwucailiao2",true);
                    for (int j = 0; j < 4; j++) {
                        m_uiPanel.SetObjectVisible("item" + j,true);
                        m_uiPanel.SetObjectVisible("iteminfo" + j,true);
                        m_uiPanel.SetObjectVisible("effect" + j,true);
                    }
                    OpenLimit.LimitItem openLimit = OpenLimit.GetOpenLimit(26u);
                    // Eligibility needs the partner config's m_nOpenUse[5] flag and, when the open
                    // limit exists, the partner at or above its open level. This flag also gates
                    // OnOpenEquipUI and the auto-add button.
                    m_bCanGuWu = (playerPartner.m_Config.m_nOpenUse[5] == 1);
                    if (openLimit != null) {
                        m_bCanGuWu = (m_bCanGuWu && playerPartner.m_nLevel >= openLimit.m_nOpenLevel);
                    }
                    m_txtGuWu.SetText(StringManager.GetString("STARSTUDY"));
                    if (m_bCanGuWu) {
                        m_btnGuWu.SetState(0);
                        m_txtGuWu.SetDefaultColor(uint.MaxValue);
                    }
                    else {
                        m_btnGuWu.SetState(2);
                        m_txtGuWu.SetDefaultColor(4286611584u);
                    }
                    // This is the tier reached by the next upgrade. It is only labelled up to tier
                    // 5, and m_AddPercent is read at tier - 1, so indices 0..4.
                    tier = playerPartner.jxlevel / 10 + 1;
                    if (tier <= 5) {
                        m_txtNextGuWuLevel.SetText(StringManager.GetString("GUWU_LEVEL_UP_TO") + string.Format(StringManager.GetString("GUWU_LEVEL"),tier,0));
                        m_txtAttrAdd.SetText("#c66cd00(" + StringManager.GetString("GUWU_ADD_ATRR") + GuWu.m_AddPercent[tier - 1] * 100f + "%)");
                    }
                    // Costs come from the growth row for the next level. If the row is missing or
                    // has fewer than seven parts, the cost texts and slots keep whatever they
                    // showed before.
                    GuWu.GuWuGrowthParameter guWuGrowth = GuWu.GetGuWuGrowth((int)playerPartner.m_Config.m_nGuWuID,(playerPartner.jxlevel + 1));
                    if (guWuGrowth != null) {
                        // Cost layout, '-'-separated: [0] money, [1] material count, [2] copies of
                        // the same base partner, [3..6] the item IDs for slots 1 to 4.
                        string[] costParts = guWuGrowth.m_strCostItems.Split('-');
                        if (costParts.Length >= 7) {
                            uint costMoney = uint.Parse(costParts[0]);
                            string color = (RoleInfo.m_uMoney < costMoney) ? "#cdc4242" : "#c3cea1a";
                            m_txtCostMoney.SetText(color + GameCommon.changeWan(costMoney));
                            int needItemCount = Convert.ToInt32(costParts[1]);
                            // The material item is always m_nGuWuItemID. Clicking its icon opens
                            // the get-way screen for it.
                            ItemCommodity.Config costItem = ItemCommodity.GetCommodity(m_nGuWuItemID);
                            m_iconGoods0.Load(costItem.m_strIcon,costItem.m_uQuality,costItem.m_Type);
                            m_iconGoods0.m_pCallBack = delegate {
                                OnClickItem(costItem);
                            };
                            m_txtCostName0.SetText(GameCommon.GetQualityColor(costItem.m_strName,costItem.m_uQuality));
                            RoleItem.CommodityItem playerCommodity = RoleItem.GetPlayerCommodity(m_nGuWuItemID);
                            // A player without the material has no commodity entry, so the text
                            // shows the shortage color prefix followed by 0/need.
                            if (playerCommodity == null) {
                                m_txtCostGoods0.SetText("#cdc42420/" + needItemCount);
                            }
                            else {
                                int needCount = Convert.ToInt32(costParts[1]);
                                color = (playerCommodity.m_uCount < (ulong)((long)needCount)) ? "#cdc4242" : "#c3cea1a";
                                m_txtCostGoods0.SetText(color + playerCommodity.m_uCount + "/" + needItemCount);
                            }
                            // A count of 0 hides the partner-copy cost. Otherwise it shows the
                            // base partner's icon and counts the player's other copies, leaving
                            // out this partner's own UUID.
                            int needPartnerCount = Convert.ToInt32(costParts[2]);
                            if (needPartnerCount == 0) {
                                m_iconGoods1.SetVisible(false);
                                m_txtCostName1.SetText("");
                                m_txtCostGoods1.SetText("");
                            }
                            else {
                                uint basePartnerID = Partner.GetBasePartnerID(playerPartner.m_Config.m_uID);
                                Partner.Config partnerItem = Partner.GetPartnerItem(basePartnerID);
                                // Falls back to this partner's own config when the base partner ID
                                // has no entry.
                                if (partnerItem == null) {
                                    partnerItem = playerPartner.m_Config;
                                }
                                m_iconGoods1.SetVisible(true);
                                m_iconGoods1.Load(partnerItem.m_strIcon,partnerItem.m_uQuality,Item.ItemType.Partner);
                                m_txtCostName1.SetText(GameCommon.GetQualityColor(partnerItem.m_strName,partnerItem.m_uQuality));
                                uint otherPartnerCount = FormationManager.GetOtherPartnerCount(basePartnerID,playerPartner.uuid);
                                color = (otherPartnerCount < (ulong)((long)needPartnerCount)) ? "#cdc4242" : "#c3cea1a";
                                m_txtCostGoods1.SetText(color + otherPartnerCount + "/" + needPartnerCount);
                            }
                            // The callback locals and index/equipID are declared inside the loop
                            // body, so each delegate captures its own slot values rather than
                            // those of the last iteration.
                            for (int k = 0; k < 4; k++) {
                                UIManager.UICallBackDelegate pCallBack = null;
                                UIManager.UICallBackDelegate pCallBack2 = null;
                                UIManager.UICallBackDelegate pCallBack3 = null;
                                UIManager.UICallBackDelegate pCallBack4 = null;
                                UIManager.UICallBackDelegate pCallBack5 = null;
                                // Slots are 1-based for the server and for m_CanAddIndex, while k
                                // is 0-based. OnAddItemSuccesed maps them back with index-1.
                                uint index = (uint)(k + 1);
                                uint equipID = Convert.ToUInt32(costParts[k + 3]);
                                ItemCommodity.Config commodity = ItemCommodity.GetCommodity(equipID);
                                if (commodity != null) {
                                    m_Items[k].Load(commodity.m_strIcon);
                                    m_Items[k].SetEnable(false);
                                    m_ItemsBg[k].m_bVisible = true;
                                    // The background image name comes from the item quality minus
                                    // one.
                                    m_ItemsBg[k].Load("guwu_pinzhi" + (commodity.m_uQuality - 1),false);
                                    // A jxitems value of 0 marks an empty slot. An empty slot
                                    // becomes wearable if the player owns the item, and otherwise
                                    // opens the compose path. The hint text depends on whether the
                                    // item has no recipe, has its ingredients available, or lacks
                                    // them.
                                    if (playerPartner.jxitems[k] == 0) {
                                        RoleItem.CommodityItem playerCommodity2 = RoleItem.GetPlayerCommodity(equipID);
                                        if (playerCommodity2 != null) {
                                            m_txtItemInfos[k].SetText("#c2ae626" + StringManager.GetString("EQUIP_CAN"));
                                            UIIcon wearIcon = m_Items[k];
                                            if (pCallBack == null) {
                                                pCallBack = delegate {
                                                    OnOpenEquipUI(index,equipID,EquipPanelType.E_EQUIP_WAER);
                                                };
                                            }
                                            wearIcon.m_pCallBack = pCallBack;
                                            // Only owned items in empty slots count as fillable.
                                            // This list decides whether the auto-add button
                                            // replaces the upgrade button.
                                            m_CanAddIndex.Add(index);
                                        }
                                        else if (commodity.m_strMakeID == "none") {
                                            m_txtItemInfos[k].SetText(StringManager.GetString("DRESSUI_HUOQU"));
                                            UIIcon getIcon = m_Items[k];
                                            if (pCallBack2 == null) {
                                                pCallBack2 = delegate {
                                                    OnOpenEquipUI(index,equipID,EquipPanelType.E_EQUIP_COMPOSE);
                                                };
                                            }
                                            getIcon.m_pCallBack = pCallBack2;
                                        }
                                        else if (CheckComposeItem(commodity.m_strMakeID)) {
                                            m_txtItemInfos[k].SetText("#c2ae626" + StringManager.GetString("COMPOSE_CAN"));
                                            UIIcon composeIcon = m_Items[k];
                                            if (pCallBack3 == null) {
                                                pCallBack3 = delegate {
                                                    OnOpenEquipUI(index,equipID,EquipPanelType.E_EQUIP_COMPOSE);
                                                };
                                            }
                                            composeIcon.m_pCallBack = pCallBack3;
                                        }
                                        else {
                                            m_txtItemInfos[k].SetText(StringManager.GetString("DRESSUI_HUOQU"));
                                            UIIcon getIcon2 = m_Items[k];
                                            if (pCallBack4 == null) {
                                                pCallBack4 = delegate {
                                                    OnOpenEquipUI(index,equipID,EquipPanelType.E_EQUIP_COMPOSE);
                                                };
                                            }
                                            getIcon2.m_pCallBack = pCallBack4;
                                        }
                                    }
                                    else {
                                        m_txtItemInfos[k].SetText("");
                                        UIIcon infoIcon = m_Items[k];
                                        if (pCallBack5 == null) {
                                            pCallBack5 = delegate {
                                                OnOpenEquipUI(index,equipID,EquipPanelType.E_EQUIP_INFO);
                                            };
                                        }
                                        infoIcon.m_pCallBack = pCallBack5;
                                        m_Items[k].SetEnable(true);
                                    }
                                }
                                else {
                                    m_txtItemInfos[k].SetText("#c808080" + StringManager.GetString("EQUIP_NOT"));
                                    m_Items[k].m_pCallBack = null;
                                }
                            }
                            // When at least one slot can be filled and the partner is eligible,
                            // the auto-add button takes the place of the upgrade button. The two
                            // never show together.
                            bool canAutoAdd = m_CanAddIndex.Count > 0 && m_bCanGuWu;
                            m_uiPanel.SetObjectVisible("btnOK",!canAutoAdd);
                            m_uiPanel.SetObjectVisible("txtOK",!canAutoAdd);
                            m_uiPanel.SetObjectVisible("btnAutoAdd",canAutoAdd);
                            m_uiPanel.SetObjectVisible("txtAutoAdd",canAutoAdd);
                        }
                    }
                }
                else {
                    m_uiPanel.SetObjectVisible("txt_cost_money",false);
                    m_uiPanel.SetObjectVisible("icon_cost_money",false);
                    m_uiPanel.SetObjectVisible("goods1",false);
                    m_uiPanel.SetObjectVisible("txt_cost_name1",false);
                    m_uiPanel.SetObjectVisible("txt_cost_num1",false);
                    m_uiPanel.SetObjectVisible("goods0",false);
                    m_uiPanel.SetObjectVisible("txt_cost_name0",false);
                    m_uiPanel.SetObjectVisible("txt_cost_num0",false);
                    m_uiPanel.SetObjectVisible("btnOK",true);
                    m_uiPanel.SetObjectVisible("txtOK",true);
                    m_uiPanel.SetObjectVisible("btnAutoAdd",false);
                    m_uiPanel.SetObjectVisible("txtAutoAdd",false);
                    m_uiPanel.SetObjectVisible("guwucailiao2",false);
                    for (int l = 0; l < 4; l++) {
                        m_uiPanel.SetObjectVisible("item" + l,false);
                        m_uiPanel.SetObjectVisible("item_bg" + l,false);
                        m_uiPanel.SetObjectVisible("iteminfo" + l,false);
                        m_uiPanel.SetObjectVisible("effect" + l,false);
                    }
                    m_btnGuWu.SetState(2);
                    m_txtGuWu.SetText(StringManager.GetString("STARMANJI"));
                    m_txtGuWu.SetDefaultColor(4290139392u);
                }
            }
        }
    }
    /// <summary>
    /// Checks a make-ID string. Part 0 is skipped and each later '-'-separated part is
    /// "definitionID|count". For example, "x-1001|2-1002|5" needs at least 2 of item 1001 and 5 of
    /// item 1002.
    /// </summary>
    private bool CheckComposeItem(string strMakeID) {
        bool hasEnough = true;
        string makeId = strMakeID;
        char[] separator = new char[1] {
            '-'
        };
        string[] parts = makeId.Split(separator);
        bool result;
        // A string without ingredient parts counts as not composable.
        if (parts.Length < 2) {
            result = false;
        }
        else {
            for (int i = 1; i < parts.Length; i++) {
                string part = parts[i];
                char[] separator2 = new char[1] {
                    '|'
                };
                string[] pair = part.Split(separator2);
                uint uDefinID = Convert.ToUInt32(pair[0]);
                uint needCount = Convert.ToUInt32(pair[1]);
                // Every ingredient is still parsed after one fails, but the result can only stay
                // false from then on.
                hasEnough = (hasEnough && Item.GetItemCount(uDefinID) >= needCount);
            }
            result = hasEnough;
        }
        return result;
    }
    /// <summary>
    /// Opens the get-way screen for the clicked cost item.
    /// </summary>
    private void OnClickItem(Item.Config itemInfo) {
        IGameUI<ItemGetWay>.Instance(true).ShowGetway(itemInfo);
    }
    /// <summary>
    /// Opens the get-way screen for an item. Closing that screen then closes this upgrade screen
    /// through CallBack.
    /// </summary>
    private void OnClickToGet(uint nDefinID) {
        ItemCommodity.Config commodity = ItemCommodity.GetCommodity(nDefinID);
        IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
        IGameUI<ItemGetWay>.Instance(true).m_CloseCallBack = CallBack;
    }
    private void CallBack() {
        IGameUI<UIPartnerGuWu>.Close(false);
    }
    /// <summary>
    /// Refreshes the screen first, so the newly filled slots show as filled, and then plays an
    /// effect on each slot from the last request.
    /// </summary>
    internal void OnAddItemSuccesed() {
        ShowBaseInfo(m_strCurPartnerUUID);
        TipsManage.ShowTips(StringManager.GetString("GUWU_ADD_EQUIP"),0.3f);
        for (int i = 0; i < m_CurAddIndex.Count; i++) {
            // m_CurAddIndex holds 1-based slots, so slot 1 maps to the object named "effect0".
            UIObject3D uIObject3D = (UIObject3D)m_uiPanel.GetObject("effect" + (m_CurAddIndex[i] - 1),UIObject.UIObjectType.Object3D);
            if (uIObject3D != null) {
                uIObject3D.LoadUIEffect(17u,0.0f);
                m_effectList.Add(uIObject3D);
                m_bEffectWear = true;
                // The deadline is set at about 200 frames at the current frame length. For
                // example, a 1/30 s frame gives roughly 6.7 s. Each slot in the loop resets it.
                m_fEffectStartTime = GameRoot.m_fTimeSinceGameStart + GameRoot.m_fTimeSinceLastFrame * 200f;
            }
        }
    }
    /// <summary>
    /// Starts the level-up effect and blocks all UI clicks. OnUpdate opens the result window and
    /// unblocks clicks 1.4 s later.
    /// </summary>
    internal void OnGuWuLevelUP() {
        m_effectLevelUp.LoadUIEffect(143u,0f);
        m_bLevelUp = true;
        m_fDelayTime = 0f;
        UIManager.m_bUIClickEnable = false;
    }
    /// <summary>
    /// Checks every upgrade requirement for the current partner and returns true only when all six
    /// hold. It shows tips and helper screens for failures, so it is not a silent query.
    /// </summary>
    private bool CheckContition() {
        bool canUse = false;
        bool levelOk = false;
        bool slotsFilled = false;
        bool hasItems = false;
        bool hasPartners = false;
        bool hasMoney = false;
        // If the partner is missing, every flag stays false and the call returns false.
        RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (playerPartner != null) {
            canUse = (playerPartner.m_Config.m_nOpenUse[5] == 1);
            // Uses the same level rule as ShowBaseInfo's need-level text: the open level plus 10
            // per tier, compared with the partner's level.
            if (OpenLimit.GetOpenLimit(26u).m_nOpenLevel + playerPartner.jxlevel / 10 * 10 <= playerPartner.m_nLevel) {
                levelOk = true;
            }
            GuWu.GuWuGrowthParameter guWuGrowth = GuWu.GetGuWuGrowth((int)playerPartner.m_Config.m_nGuWuID,(playerPartner.jxlevel + 1));
            if (guWuGrowth != null) {
                string[] costParts = guWuGrowth.m_strCostItems.Split('-');
                if (costParts.Length >= 7) {
                    uint costMoney = Convert.ToUInt32(costParts[0]);
                    if (costMoney <= RoleInfo.m_uMoney) {
                        hasMoney = true;
                    }
                    uint needItemCount = Convert.ToUInt32(costParts[1]);
                    uint needPartnerCount = Convert.ToUInt32(costParts[2]);
                    RoleItem.CommodityItem playerCommodity = RoleItem.GetPlayerCommodity(m_nGuWuItemID);
                    // If the player has none of the material, hasItems stays false.
                    if (playerCommodity != null) {
                        hasItems = (playerCommodity.m_uCount >= needItemCount);
                    }
                    uint basePartnerID = Partner.GetBasePartnerID(playerPartner.m_Config.m_uID);
                    uint otherPartnerCount = FormationManager.GetOtherPartnerCount(basePartnerID,m_strCurPartnerUUID);
                    hasPartners = (otherPartnerCount >= needPartnerCount);
                    // The Count check comes first, and && short-circuits in the loop. A list
                    // shorter than four is therefore never indexed past its end, and all four
                    // slots must be non-zero.
                    slotsFilled = (playerPartner.jxitems.Count >= 4);
                    for (int i = 0; i < 4; i++) {
                        slotsFilled = (slotsFilled && playerPartner.jxitems[i] != 0);
                    }
                }
            }
        }
        // The config-flag tip is shown on its own. Of the remaining failures, only the first in
        // the order level, slots, partners, items, money gets a tip.
        if (!canUse) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_NO_FUN"));
        }
        if (!levelOk) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"));
        }
        else if (!slotsFilled) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_ITEM_LIMIT"));
        }
        else if (!hasPartners) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_PARTNER"));
            if (playerPartner != null) {
                // When partner copies are short, the info screen for the item whose target is this
                // partner opens, if such an item exists.
                ItemCommodity.Config commoditySpByTarget = ItemCommodity.GetCommoditySpByTarget(playerPartner.m_Config.m_uID);
                if (commoditySpByTarget != null) {
                    IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(commoditySpByTarget.m_uID);
                }
            }
        }
        else if (!hasItems) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_GOODS"));
            OnClickToGet(m_nGuWuItemID);
        }
        else if (!hasMoney) {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_MONEY_LIMIT"));
            // The get-way screen for item 50001 opens only when no tutorial guide exists.
            if (!GuideManager.ExistGuide()) {
                OnClickToGet(50001u);
            }
        }
        return canUse && levelOk && slotsFilled && hasMoney && hasItems && hasPartners;
    }
    /// <summary>
    /// Returns the first partner in RolePartner.m_ListPartners with the given config ID whose
    /// formation position is 0, or null if there is none.
    /// </summary>
    internal RolePartner.PartnerItem GetPartnerNotOnFormation(uint uID) {
        foreach (RolePartner.PartnerItem current in RolePartner.m_ListPartners) {
            if (current.m_Config.m_uID == uID && FormationManager.GetPartnerPos(current.uuid) == 0) {
                return current;
            }
        }
        return null;
    }
    /// <summary>
    /// Formats an attribute string like OnOpenEquipUI does, but without color codes and with one
    /// line per stat. It returns an empty string for "none" or any part count other than four.
    /// </summary>
    private string GetItemAttr(string attr) {
        string attrText = "";
        if (attr != "none") {
            string[] attrs = attr.Split('-');
            if (attrs.Length == 4) {
                uint attrValue = Convert.ToUInt32(attrs[0]);
                attrText = attrText + StringManager.GetString("CUR_HP") + " +" + attrValue;
                attrValue = Convert.ToUInt32(attrs[1]);
                attrText = attrText + "\n" + StringManager.GetString("CUR_ATTC") + " +" + attrValue;
                attrValue = Convert.ToUInt32(attrs[2]);
                attrText = attrText + "\n" + StringManager.GetString("CUR_PDEF") + " +" + attrValue;
                attrValue = Convert.ToUInt32(attrs[3]);
                attrText = attrText + "\n" + StringManager.GetString("CUR_MDEF") + " +" + attrValue;
            }
        }
        return attrText;
    }
    /// <summary>
    /// Shows a floating tip for one stat change, placed at that stat's text. Its callback queues
    /// the count animation for the same stat.
    /// </summary>
    private void ShowAttrChangeTips(uint uCurValue,uint uPreVAlue,int nType) {
        string empty = string.Empty;
        string empty2 = string.Empty;
        string empty3 = string.Empty;
        List<string> tipTexts = new List<string>();
        List<Vector2> tipPositions = new List<Vector2>();
        List<UIManager.UICallBackDelegate> tipCallbacks = new List<UIManager.UICallBackDelegate>();
        // A copy is made for the lambda below, so the closure keeps this stat's index.
        int nIndex = nType;
        tipPositions.Add(GameCommon.GetTextPos(m_txtAttr[nIndex]));
        tipCallbacks.Add(delegate {
            AddChangeTips(nIndex);
        });
        switch (nIndex) {
            case 0:
                empty3 = StringManager.GetString("MAXHP");
                break;
            case 1:
                empty3 = StringManager.GetString("ATK");
                break;
            case 2:
                empty3 = StringManager.GetString("DEF");
                break;
            case 3:
                empty3 = StringManager.GetString("MDEF");
                break;
        }
        // The uint subtraction is cast to int to get a signed change. For example, 90-100 gives
        // -10, which is shown with no '+' because the number carries its own minus sign.
        int diff = (int)(uCurValue - uPreVAlue);
        if (diff != 0) {
            // A difference of zero adds no text, but the position and callback are still passed to
            // ShowList.
            empty = ((diff <= 0) ? "#cff0000" : "#c66cd00");
            empty2 = ((diff <= 0) ? "" : "+");
            tipTexts.Add(string.Format("{0}" + empty3 + "{1}" + diff,empty,empty2));
        }
        IGameUI<UIMessageList>.Instance(true).ShowList(tipTexts,tipPositions,tipCallbacks);
    }
    /// <summary>
    /// Starts a 0.3 s count animation for one stat, which OnUpdate and ScaleAttrTips then run.
    /// </summary>
    private void AddChangeTips(int nIndex) {
        ChangeTips changeTips = new ChangeTips();
        changeTips.m_nIndex = nIndex;
        changeTips.m_fTime = 0.3f;
        m_listAttrChange.Add(changeTips);
    }
    private UIPanel m_uiPanel = null;
    private UIText m_txtName = null;
    private UIText m_txtNextGuWuLevel = null;
    private UIText m_txtAttrAdd = null;
    private UIText m_txtNextNeedLevel = null;
    private UIText m_txtCurGuWuLevel = null;
    private UIText m_txtCostMoney = null;
    private UIText m_txtCostGoods0 = null;
    private UIText m_txtCostGoods1 = null;
    private UIText m_txtCostName0 = null;
    private UIText m_txtCostName1 = null;
    /// <summary>
    /// The four stat texts, indexed 0 HP, 1 attack, 2 defence, 3 magic defence, the same as
    /// m_nCurAttr and m_nPreAttr.
    /// </summary>
    private UIText[] m_txtAttr = new UIText[4];
    private UIText[] m_txtItemInfos = new UIText[4];
    private UIButton m_btnGuWu = null;
    private UIText m_txtGuWu = null;
    private UIIcon m_iconGoods0 = null;
    private UIIcon m_iconGoods1 = null;
    private UIIcon[] m_Items = new UIIcon[4];
    private UIImage[] m_ItemsBg = new UIImage[4];
    private UIImage[] m_imageStars = new UIImage[6];
    private UIImage[] m_imageGuWuStars = new UIImage[5];
    private UIObject3D m_partner3D = null;
    private UIObject3D m_effectLevelUp = null;
    private List<UIObject3D> m_effectList = new List<UIObject3D>();
    private bool m_bEffectWear = false;
    private bool m_bLevelUp = false;
    private bool m_bCanGuWu = false;
    private bool m_bOnAttrChange = false;
    /// <summary>
    /// Definition ID of the upgrade material that is charged as cost [1] and looked up in the
    /// player's commodities.
    /// </summary>
    private uint m_nGuWuItemID = 40043u;
    /// <summary>
    /// The stats last computed by ShowBaseInfo, which the animation counts towards.
    /// </summary>
    private uint[] m_nCurAttr = new uint[4];
    /// <summary>
    /// The stats currently on screen. 0 means none recorded yet, so the next refresh shows values
    /// without animation.
    /// </summary>
    private uint[] m_nPreAttr = new uint[4];
    private float m_fDelayTime = 0f;
    private float m_fClickComposeTime = 0f;
    /// <summary>
    /// The attributes before the last upgrade request, which the level-up result window compares
    /// against.
    /// </summary>
    private GuWu.AttrItem m_OldAttrItem = new GuWu.AttrItem();
    private OpenLimit.LimitItem m_OpenLimit = OpenLimit.GetOpenLimit(26u);
    private List<ChangeTips> m_listAttrChange = new List<ChangeTips>();
    /// <summary>
    /// UUID of the partner on screen. It is empty until ShowBaseInfo succeeds, and OnClickOK checks
    /// for that.
    /// </summary>
    private string m_strCurPartnerUUID = "";
    private UIPanel m_uiEquipPanel = null;
    private uint m_uEquipIndex = 0u;
    private uint m_uEquipID = 0u;
    /// <summary>
    /// 1-based slots that hold no item and whose item the player owns, rebuilt by each
    /// ShowBaseInfo.
    /// </summary>
    private List<uint> m_CanAddIndex = new List<uint>();
    /// <summary>
    /// 1-based slots sent in the last fill request, used to place the success effects.
    /// </summary>
    private List<uint> m_CurAddIndex = new List<uint>();
    private EquipPanelType m_eEquipType = EquipPanelType.E_EQUIP_INFO;
    /// <summary>
    /// One running stat animation: the remaining seconds, counting down from 0.3, and the stat
    /// index 0..3.
    /// </summary>
    private class ChangeTips {
        internal float m_fTime;
        internal int m_nIndex;
    }
    /// <summary>
    /// Selects the secondary panel's OK label and the action OnClickEquipOK takes. E_EQUIP_COMPOSE
    /// never builds that panel in OnOpenEquipUI.
    /// </summary>
    private enum EquipPanelType {
        E_EQUIP_INFO = 0,
        E_EQUIP_GET = 1,
        E_EQUIP_WAER = 2,
        E_EQUIP_COMPOSE = 3,
    }
}
