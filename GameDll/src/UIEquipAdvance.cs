/*
 * Shows one equipment item's m_uRedlv progress: its current and next stage attributes, the five
 * point entries of its current block, the cost items and success rate. It sends the
 * CS_EquipOrFaBaoShengHong request and animates the server's answer. ShowEquip is the central
 * refresh; it stores m_Item and then runs ShowStage, ShowPointAttribute, ShowCost and
 * ShowFormation in that order, because ShowEquip updates MAX_LEVEL first and the others read it.
 * ShowFormation recomputes the shared m_nIndex and m_EquipPosType, which the left/right arrows,
 * the add icon and the selection marks depend on. OnUpdate runs every frame: it bobs the big icon
 * and drives the success effect, which ends by re-reading the item and calling ShowEquip again.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIEquipAdvance : IGameUI<UIEquipAdvance> {
    /// <summary>
    /// Length of the fly animation, used to turn the remaining time into a 1-to-0 ratio.
    /// OnMessageAdvancedResult starts the timer with a literal 0.5f, so the ratio starts at exactly
    /// 1 only while the two values are equal.
    /// </summary>
    private const float SUCCESS_ANIM_TIME = 0.5f;

    /// <summary>
    /// Runs once when the screen is built. It hooks the server reply, creates the panel, wires the
    /// buttons, caches the widgets and records the baselines that the animations work from. It then
    /// shows the money bar and subscribes to the refresh events.
    /// </summary>
    protected override void OnCreate() {
        GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2, true);
        // Handler for message 6198, which carries the result of the request that OnClickUse sends.
        Register(6198, OnMessageAdvancedResult);
        m_uiPanel = UIManager.CreatePanel("ui/uiequip_advance.xml");
        m_uiPanel.SetCallBack("btn_attr", OnClickAttr);
        m_uiPanel.SetCallBack("btn_qianghua", OnClickQiangHua);
        m_uiPanel.SetCallBack("btn_jinglian", OnClickJingLian);
        m_uiPanel.SetCallBack("icon_additem", OnClickAdd);
        // The empty placeholder and the filled big icon both start the add flow in OnClickAdd.
        m_uiPanel.SetCallBack("icon_item", OnClickAdd);
        m_uiPanel.SetCallBack("btn_use", OnClickUse);
        m_uiPanel.SetCallBack("btn_view", OnClickView);
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_left", OnClickLeft);
        m_uiPanel.SetCallBack("btn_right", OnClickRight);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);

        m_iconEquip = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtZiZhi = (UIText)m_uiPanel.GetObject("txt_zizhi", UIObject.UIObjectType.Text);
        m_txtCurLevel = (UIText)m_uiPanel.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
        m_txtCurAttr0 = (UIText)m_uiPanel.GetObject("txt_cur_attr0", UIObject.UIObjectType.Text);
        m_txtCurAttr1 = (UIText)m_uiPanel.GetObject("txt_cur_attr1", UIObject.UIObjectType.Text);
        m_txtNextLevel = (UIText)m_uiPanel.GetObject("txt_next_level", UIObject.UIObjectType.Text);
        m_txtNextAttr0 = (UIText)m_uiPanel.GetObject("txt_next_attr0", UIObject.UIObjectType.Text);
        m_txtNextAttr1 = (UIText)m_uiPanel.GetObject("txt_next_attr1", UIObject.UIObjectType.Text);
        m_txtCostItem0 = (UIText)m_uiPanel.GetObject("txt_cost_item0", UIObject.UIObjectType.Text);
        m_txtCostItem1 = (UIText)m_uiPanel.GetObject("txt_cost_item1", UIObject.UIObjectType.Text);
        m_txtRate = (UIText)m_uiPanel.GetObject("text_chenggonglv", UIObject.UIObjectType.Text);
        m_imgCostItem0 = (UIImage)m_uiPanel.GetObject("img_cost_item0", UIObject.UIObjectType.Image);
        m_imgCostItem1 = (UIImage)m_uiPanel.GetObject("img_cost_item1", UIObject.UIObjectType.Image);
        m_listFormation = (UIList)m_uiPanel.GetObject("list_formation", UIObject.UIObjectType.List);
        m_listFormation.m_bRollEnable = false;
        m_listPoints = (UIList)m_uiPanel.GetObject("list_points", UIObject.UIObjectType.List);
        m_listPoints.m_bRollEnable = false;
        m_btnAttr = (UIButton)m_uiPanel.GetObject("btn_attr", UIObject.UIObjectType.Button);
        m_effectYinDao0 = (UIObject3D)m_uiPanel.GetObject("effect_yindao0", UIObject.UIObjectType.Object3D);
        m_effectYinDao1 = (UIObject3D)m_uiPanel.GetObject("effect_yindao1", UIObject.UIObjectType.Object3D);
        m_effectSuccess = (UIObject3D)m_uiPanel.GetObject("effect_success", UIObject.UIObjectType.Object3D);
        m_effectFailed = (UIObject3D)m_uiPanel.GetObject("effect_failed", UIObject.UIObjectType.Object3D);
        // Start point of the success fly effect. OnUpdate also moves the effect back to its
        // initial coordinates once the flight ends.
        m_vStartPos = new Vector2(m_effectSuccess.m_fInitX, m_effectSuccess.m_fInitY);
        // Fixed copy of the icon rect. iconMoveScale offsets from this copy each frame instead of
        // from the live rect, so the bob never drifts.
        m_rectIcon = new UIRect();
        m_rectIcon.SetRect(m_iconEquip.m_Rect);
        List<UIMoneyInfoList.MoneyType> mTypeList = new List<UIMoneyInfoList.MoneyType>();
        mTypeList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        mTypeList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        mTypeList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        mTypeList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Money bar with four entries, placed by the given offsets and then parented to this panel
        // on the next line.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(mTypeList, 250.0f, -5.0f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        // PartnerChange follows the UIChangeEquip flow, cost and money changes redraw only the
        // cost area, and equip changes rebuild only the formation list.
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
        RegEvent(EventManager.EventType.RefreshCommodity, OnCostChange);
        RegEvent(EventManager.EventType.MoneyChange, OnCostChange);
        RegEvent(EventManager.EventType.RefreshEquip, OnEquipChange);
    }

    protected override void OnDestroy() {
        // Destroys the panel; the event and message registrations made in OnCreate are not touched
        // here.
        m_uiPanel.Destroy();
    }

    //关闭界面处理
    private void OnClickClose() {
        // Restores the skip state set in OnCreate before the screen closes.
        GameUIManager.skipBackExcludeMain();
        Close();
    }

    // 属性按钮处理
    private void OnClickAttr() {
        // Does nothing while no item is shown; otherwise it hands the item to the detail screen
        // and closes this one.
        if (m_Item != null) {
            IGameUI<ItemEquipDetail>.Instance().SetEquip(m_Item);
            Close();
        }
    }

    // 锻造按钮处理
    private void OnClickQiangHua() {
        // The other screen gets the item together with the current bob timer and direction, or an
        // empty view when there is no item; this screen closes either way.
        if (m_Item != null)
            IGameUI<ItemEquiQianghua>.Instance().setData(m_Item, m_addTime, m_isUp, true);
        else
            IGameUI<ItemEquiQianghua>.Instance().showEmptyItemInfo(true);
        Close();
    }

    //精炼按钮处理
    private void OnClickJingLian() {
        // The screen stays open when the check for 18 returns false; it switches only when it
        // returns true.
        bool unlock = OpenLimit.TipsLevelOrVipInsufficient(18);
        if (unlock) {
            if (m_Item != null)
                IGameUI<ItemEquipJinglian>.Instance().setData(m_Item, m_addTime, m_isUp, true);
            else
                IGameUI<ItemEquipJinglian>.Instance().showEmptyItemInfo(true);
            Close();
        }
    }



    //返回主页按钮
    private void OnButtonMain() {
        // Skip data is cleared before Close and the remaining screens after it.
        GameUIManager.ClearAllSkipData();
        Close();
        GameUIManager.ClearExcludeMain();
    }

    // 点击添加按钮处理
    private void OnClickAdd() {
        // Looks up the formation at m_nIndex and finds its slot of type m_EquipPosType. An empty
        // slot goes to ListOnIconEmptyClick, a filled one opens the equipment list. With no
        // formation data, the equipment list opens directly. If no slot matches, nothing happens.
        var formationManagerData = FormationManager.GetFormationPosData(this.m_nIndex);
        if(formationManagerData != null) {
            if (formationManagerData != null) {
                for (int i = 0; i < formationManagerData.m_PosDataList.Count; i++) {
                    if (formationManagerData.m_PosDataList[i].m_type == this.m_EquipPosType) {
                        // An empty uuid string marks a slot with nothing equipped.
                        if (formationManagerData.m_PosDataList[i].m_uuid.Length < 1) {
                            ListOnIconEmptyClick(formationManagerData.m_PosDataList[i], formationManagerData.m_nIndex);
                        }
                        else {
                            IGameUI<uiGaizaoQiangHuaCheck>.Instance().ShowEquipList();
                        }
                        break;
                    }
                }
            }
        } else {
            IGameUI<uiGaizaoQiangHuaCheck>.Instance().ShowEquipList();
        }
    }

    // 装备item处理
    private void ListOnIconClick() {
        // Reads the user data that ShowFormation attached to a filled slot icon. Clicking the item
        // already on show returns early, so the screen is not rebuilt for nothing.
        RoleItem.EquipItem item = (RoleItem.EquipItem)UIManager.m_pSender.m_UserData;
        if (item != null) {
            if (m_Item != null && item.m_uuid == m_Item.m_uuid)
                return;
            ShowEquip(item);
        }
    }

    // 装备占位处理
    private void ListOnIconEmptyClick(FormationManager.FormationPosData posdata, uint index) {
        // Slot types 2 to 5 are gated by open limit 49 and types 6 to 7 by 50; a closed limit
        // shows its open level and description. Past the gates, a slot without a high-quality
        // candidate leads to a get-way item, and otherwise UIChangeEquip opens for that slot.
        if ((int)posdata.m_type >= 2 && (int)posdata.m_type <= 5 && !OpenLimit.GetOpen(49)) {
            OpenLimit.LimitItem openItem = OpenLimit.GetOpenLimit(49);
            TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), openItem.m_nOpenLevel, openItem.m_strDesc), 2f);
        } else if ((int)posdata.m_type >= 6 && (int)posdata.m_type <= 7 && !OpenLimit.GetOpen(50)) {
            OpenLimit.LimitItem openItem = OpenLimit.GetOpenLimit(50);
            TipsManage.ShowTips(string.Format(StringManager.GetString("OPEN_FUN_LEVEL"), openItem.m_nOpenLevel, openItem.m_strDesc), 2f);
        } else if (!RoleItem.HasHighQuality(posdata.m_type)) {                   //如果没有高品质装备 
            // Types outside the switch keep 0 and still go to Item.GetItem. When the lookup gives
            // null, the tip is picked by the enum's name.
            uint nItemID = 0;
            switch (posdata.m_type) {                                           //获取道具ID
                case FormationManager.FormationPosType.weapon:
                    nItemID = 10001;
                    break;
                case FormationManager.FormationPosType.body:
                    nItemID = 10002;
                    break;
                case FormationManager.FormationPosType.head:
                    nItemID = 10003;
                    break;
                case FormationManager.FormationPosType.gridle:
                    nItemID = 10004;
                    break;
                case FormationManager.FormationPosType.atkfabao:
                    nItemID = 11005;
                    break;
                case FormationManager.FormationPosType.deffabao:
                    nItemID = 11006;
                    break;
                default:
                    break;
            }
            Item.Config item = Item.GetItem(nItemID);
            if (item != null) {
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            } else {
                if (posdata.m_type.ToString() == "atkfabao"|| posdata.m_type.ToString() == "deffabao") {
                    TipsManage.ShowTips(StringManager.GetString("NoHaveEnergy"), 2f);
                } else {
                    TipsManage.ShowTips(StringManager.GetString("NoHaveEquip"), 2f);
                }
            }
        } else {
            // Obtains the change screen, then calls it again with false for ShowEquipList, as the
            // money bar does in OnCreate.
            IGameUI<UIChangeEquip>.Instance();
            IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(posdata, index, "up", 2);
            // Remembered so OnPartnerChange can show whatever lands in this slot type once the
            // change event arrives.
            m_DestPosType = posdata.m_type;
        }
    }

    // 使用按钮处理
    private void OnClickUse() {
        // ShowCost sets m_nNeedItemID to the last cost item the player is short of. While it is
        // nonzero the button never sends a request: item 50002 opens the charge box, any other
        // item opens its get-way screen. At zero the request goes out with the shown uuid, and the
        // reply comes back through OnMessageAdvancedResult.
        if (m_nNeedItemID != 0) {
            Item.Config item = Item.GetItem(m_nNeedItemID);
            if (item != null) {
                if (item.m_uID == 50002)
                    PayManager.ShowChargeBox();
                else
                    IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            }
        } else {
            if (m_Item == null)
                return;
            Network.Send(new CS_EquipOrFaBaoShengHong() { itype = "equip", uuid = m_Item.m_uuid });
            AudioManager.Play("audio/yinxiao_zhuangbeijinglian.wav.audio");
        }
    }

    // 查看属性按钮处理
    private void OnClickView() {
        // Reads m_Item without a check; SwitchInfoOrEmpty(false) hides btn_view whenever no item
        // is shown.
        IGameUI<UIEquipAdvanceAttr>.Instance().ShowAttr(m_Item.m_Config.m_uID, m_Item.m_uRedlv, MAX_LEVEL);
    }

    // 向左按钮处理
    private void OnClickLeft() {
        // Allowed only for m_nIndex 1 to 5, the same range that ShowFormation uses to show
        // btn_left. The index drops only once the neighbour has a slot of the same type. The equip
        // found there may be null, and ShowEquip then shows the empty view. ShowEquip's
        // ShowFormation later resets m_nIndex from the formation data.
        if (m_nIndex > 0 && m_nIndex< 6) {
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex - 1);
            if (data != null) {
                for (int i = 0; i < data.m_PosDataList.Count; i++) {
                    if (data.m_PosDataList[i].m_type == m_EquipPosType) {
                        m_nIndex--;
                        RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        ShowEquip(item);
                        break;
                    }
                }
            }
        }
    }

    // 向右按钮处理
    private void OnClickRight() {
        // Mirror of OnClickLeft for m_nIndex 0 to 4, matching when btn_right is shown.
        if (m_nIndex >= 0 && m_nIndex < 5) {
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex + 1);
            if (data != null) {
                for (int i = 0; i < data.m_PosDataList.Count; i++) {
                    if (data.m_PosDataList[i].m_type == m_EquipPosType) {
                        m_nIndex++;
                        RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        ShowEquip(item);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each frame the icon bobs. While the success timer runs, the ratio m_fSuccessTime / 0.5 falls
    /// from 1 to 0 and the effect moves from start to target. On the frame the timer reaches zero
    /// or below, the ratio may dip slightly negative. The effect is reset in that same frame, so
    /// the overshoot never stays on screen. At that point the item is fetched again by uuid and the
    /// whole view is redrawn with its new level.
    /// </summary>
    internal override void OnUpdate() {
        iconMoveScale();
        if (m_fSuccessTime > 0.0f) {
            m_fSuccessTime -= GameRoot.m_fTimeSinceLastFrame;
            Vector2 p = GetFlyAnim(m_vStartPos, m_vTargetPos, m_fSuccessTime / SUCCESS_ANIM_TIME);
            m_effectSuccess.SetPosition(p.x, p.y);
            if (m_fSuccessTime <= 0.0f) {
                RoleItem.EquipItem item = RoleItem.GetPlayerEquip(m_Item.m_uuid);
                ShowEquip(item);
                m_effectSuccess.Destroy();
                m_effectSuccess.SetPosition(m_effectSuccess.m_fInitX, m_effectSuccess.m_fInitY);
            }
        }
    }

    /// <summary>
    /// Eased interpolation with f = (1 - cos(pi * fScale)) / 2. At fScale 1 the result is vStart,
    /// at 0 it is vEnd. Both branches of each axis reduce to vEnd + (vStart - vEnd) * f. Example: x
    /// from 0 to 100 at fScale 0.5 gives f 0.5 and x 50; at 0.25, f is about 0.146 and x about
    /// 85.4.
    /// </summary>
    private Vector2 GetFlyAnim(Vector2 vStart, Vector2 vEnd, float fScale) {
        float fAddScale = (float)(-0.5f * (System.Math.Cos(System.Math.PI * fScale) - 1.0));
        Vector2 v = new Vector2();
        if (vEnd.x >= vStart.x)
            v.x = vEnd.x - (vEnd.x - vStart.x) * fAddScale;
        else
            v.x = vEnd.x + (vStart.x - vEnd.x) * fAddScale;
        if (vEnd.y >= vStart.y)
            v.y = vEnd.y - (vEnd.y - vStart.y) * fAddScale;
        else
            v.y = vEnd.y + (vStart.y - vEnd.y) * fAddScale;
        return v;
    }

    //icon上下移动效果
    private void iconMoveScale() {
        // Bob cycle: m_addTime runs up to m_TotalTime (2.5 s). The eased offset goes from 0 to
        // m_moveDIr (15) as 15 * (1 - cos(pi * t / T)) / 2, giving 7.5 at half time.
        if (m_iconEquip == null)
            return;

        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        // Clamped so the ratio never passes 1 and each half-cycle ends exactly at the full offset.
        if (m_addTime >= m_TotalTime)
            m_addTime = m_TotalTime;
        float fAddScale = (float)(m_moveDIr * (-0.5f * (System.Math.Cos(System.Math.PI * m_addTime / m_TotalTime) - 1.0)));
        UIRect rect = new UIRect();
        // The up phase subtracts the offset from the base rect, moving from base to base - 15. The
        // other phase adds offset - 15, moving from base - 15 back to base, so the two phases join
        // without a jump.
        if (m_isUp) {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop - fAddScale;
            rect.m_fBottom = m_rectIcon.m_fBottom - fAddScale;
        } else {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop + fAddScale - m_moveDIr;
            rect.m_fBottom = m_rectIcon.m_fBottom + fAddScale - m_moveDIr;
        }

        // At the end of a half-cycle the direction flips and the timer restarts, giving an endless
        // back-and-forth.
        if (m_addTime >= m_TotalTime) {
            if (m_isUp)
                m_isUp = false;
            else
                m_isUp = true;
            m_addTime = 0;
        }
        m_iconEquip.m_Rect.SetRect(rect);
        // Queues a panel mesh rebuild every frame so the moved rect shows.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    // 设置装备
    internal void setData(RoleItem.EquipItem item, float addTime, bool isUp) {
        // Restores a bob phase handed over from another screen before showing the item, so the
        // icon continues where it was.
        m_addTime = addTime;
        m_isUp = isUp;
        ShowEquip(item);
    }

    // 显示装备
    internal void ShowEquip(RoleItem.EquipItem item) {
        // MAX_LEVEL is refreshed from the ShenZhu entry for the current m_uRedlv, and the previous
        // value stays when there is no entry. This runs before ShowStage and ShowCost because both
        // compare against it. The ZiZhi text indexes Item.m_nZiZhi by quality - 1. ShowFormation
        // runs even with a null item, so the formation list still shows for m_nIndex.
        m_Item = item;
        if (item != null) {
            SwitchInfoOrEmpty(true);
            ShenZhu.ShenZhuItem sitem = ShenZhu.GetShenZhu(item.m_Config.m_uID, item.m_uRedlv);
            if (sitem != null) {
                MAX_LEVEL = sitem.m_nMaxLevel;
            }
            m_iconEquip.Load(item.m_Config.m_strIcon + "_Big");
            m_txtName.SetText(GameCommon.GetQualityColor(item.m_Config.m_strName, item.m_Config.m_uQuality));
            m_txtZiZhi.SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + StringManager.GetString("ZIZHI") + ":" + Item.m_nZiZhi[item.m_Config.m_uQuality - 1]);
            ShowStage(item);
            ShowPointAttribute(item);
            ShowCost(item);
        } else {
            SwitchInfoOrEmpty(false);
        }
        ShowFormation();
    }

    //改造、强化页面层阶显示
    private void ShowStage(RoleItem.EquipItem item) {
        // At MAX_LEVEL, one level less is used, so the display stays on the last block instead of
        // going past the end. A stage spans 25 levels in five sub-levels of 5. Example: m_uRedlv
        // 37 gives stage 1, sub-level (37 % 25) / 5 = 2, and next 1-3. At 24 the sub-level is 4,
        // so next rolls over to stage 1, sub-level 0.
        uint iLevel = (item.m_uRedlv == MAX_LEVEL ? item.m_uRedlv - 1 : item.m_uRedlv);
        uint iCurStage = iLevel / 25;
        uint iCurLevel = (iLevel % 25) / 5;
        uint iNextStage = iCurStage;
        uint iNextLevel = iCurLevel + 1;
        if (iNextLevel >= 5) {
            iNextStage += 1;
            iNextLevel = 0;
        }
        m_txtCurLevel.SetText(string.Format(StringManager.GetString("STAGE_AND_LEVEL"), iCurStage, iCurLevel));
        m_txtNextLevel.SetText(string.Format(StringManager.GetString("STAGE_AND_LEVEL"), iNextStage, iNextLevel));
        // Each block's first level is turned back into an absolute level, and the ShenZhu entry
        // one below it is read, with 0 staying 0. For 37 that means levels 35 and 40, read as
        // entries 34 and 39. At MAX_LEVEL 125, iLevel 124 gives next 5-0, so iNext is 125 and
        // entry 124 is read.
        uint iCurrent = iCurStage * 25 + iCurLevel * 5;
        uint iNext = iNextStage * 25 + iNextLevel * 5;
        ShenZhu.ShenZhuItem current = ShenZhu.GetShenZhu(item.m_Config.m_uID, (iCurrent == 0 ? 0 : iCurrent - 1));
        ShenZhu.ShenZhuItem next = ShenZhu.GetShenZhu(item.m_Config.m_uID, (iNext == 0 ? 0 : iNext - 1));
        string strText0, strText1;
        strText0 = strText1 = "";
        string strText2, strText3, strAdd0, strAdd1;
        strText2 = strText3 = strAdd0 = strAdd1 = "";
        if (current != null) {
            // Only the first two ';' parts of an attribute string are shown; missing parts leave
            // empty text.
            string[] strs = current.m_strAttr.Split(';');
            if (strs.Length > 0)
                strText0 = GameCommon.ChangeValue(strs[0]);
            if (strs.Length > 1)
                strText1 = GameCommon.ChangeValue(strs[1]);
        }
        if (next != null) {
            string[] strs = next.m_strAttr.Split(';');
            if (strs.Length > 0)
                strText2 = GameCommon.ChangeValue(strs[0]);
            if (strs.Length > 1)
                strText3 = GameCommon.ChangeValue(strs[1]);
        }

        string strAdd2 = "";
        int iIndex = 0;
        // The next value is split at its first '+'. The part before it is kept as the attribute
        // name, and the next widget shows only what follows. A '+' at index 0 or no '+' leaves the
        // text whole.
        if (strText2 != "") {
            iIndex = strText2.IndexOf('+');
            if (iIndex > 0) {
                strAdd2 = strText2.Substring(0, iIndex);
                strText2 = strText2.Substring(iIndex + 1, strText2.Length - iIndex - 1);
            }
        }

        string strAdd3 = "";
        if (strText3 != "") {
            iIndex = strText3.IndexOf('+');
            if (iIndex > 0) {
                strAdd3 = strText3.Substring(0, iIndex);
                strText3 = strText3.Substring(iIndex + 1, strText3.Length - iIndex - 1);
            }
        }

        // When the current entry lacks an attribute that the next one has, the current side shows
        // that name with ":0". Otherwise its '+' becomes ':'.
        if (strText0 == "" && strAdd2 != "")
            strText0 = strAdd2 + ":0";
        else
            strText0 = strText0.Replace('+', ':');

        if (strText1 == "" && strAdd3 != "")
            strText1 = strAdd3 + ":0";
        else
            strText1 = strText1.Replace('+', ':');

        m_txtCurAttr0.SetText(strText0);
        m_txtCurAttr1.SetText(strText1);
        m_txtNextAttr0.SetText(strText2);
        m_txtNextAttr1.SetText(strText3);

        // Arrows are shown only beside current attributes that have text.
        m_uiPanel.SetObjectVisible("img_jiantou1", strText0 != "");
        m_uiPanel.SetObjectVisible("img_jiantou2", strText1 != "");
    }

    //改造、强化页面Cost消耗显示
    private void ShowCost(RoleItem.EquipItem item) {
        // Resets to the plain cost layout and clears m_nNeedItemID before reading the ShenZhu
        // entry for the current m_uRedlv. If that entry's level equals MAX_LEVEL, the max marker
        // replaces the use button and rate. With no entry at all, the button and rate are hidden
        // and the cost slots stay hidden.
        m_uiPanel.SetObjectVisible("img_cost_item0", false);
        m_uiPanel.SetObjectVisible("txt_cost_item0", false);
        m_uiPanel.SetObjectVisible("img_cost_item1", false);
        m_uiPanel.SetObjectVisible("txt_cost_item1", false);
        m_uiPanel.SetObjectVisible("max_level", false);
        m_uiPanel.SetObjectVisible("btn_use", true);
        m_uiPanel.SetObjectVisible("text_use", true);
        m_uiPanel.SetObjectVisible("text_chenggonglv", true);

        m_nNeedItemID = 0;
        ShenZhu.ShenZhuItem sitem = ShenZhu.GetShenZhu(item.m_Config.m_uID, item.m_uRedlv);
        if (sitem != null) {
            if (sitem.m_nLevel == MAX_LEVEL) {
                m_uiPanel.SetObjectVisible("max_level", true);
                m_uiPanel.SetObjectVisible("btn_use", false);
                m_uiPanel.SetObjectVisible("text_use", false);
                m_uiPanel.SetObjectVisible("text_chenggonglv", false);
            } else {
                // m_strCost is a ';' list of "T-V-C" triples: reward type, value and needed count.
                // Parts with fewer than three '-' fields are skipped, and uint.Parse throws on any
                // non-numeric field.
                string[] costs = sitem.m_strCost.Split(';');
                for (int i = 0; i < costs.Length; i++) {
                    string[] cost = costs[i].Split('-');
                    if (cost.Length < 3)
                        continue;
                    uint T = uint.Parse(cost[0]);
                    uint V = uint.Parse(cost[1]);
                    uint C = uint.Parse(cost[2]);
                    Item.Config pItemCfg = RewardManager.GetRewardItem((RewardManager.ERewardType)T, V);
                    if (pItemCfg != null) {
                        uint uHave = Item.GetItemCount(pItemCfg);
                        // One colour prefix marks an owned amount that meets the need and another
                        // marks a shortfall. AutoUse items show only the needed count; others show
                        // owned/needed, both through changeWan.
                        bool enough = uHave >= C;
                        string numColor = enough ? "#c66cd00" : "#cdc4242";
                        string strText = pItemCfg.m_Type == Item.ItemType.AutoUse ? GameCommon.changeWan(C, 1) : (GameCommon.changeWan(uHave, 1) + "/" + GameCommon.changeWan(C, 1));
                        strText = numColor + strText;
                        string str = Item.GetMoneyIcon(pItemCfg);
                        // The opening lines hide both slots, so the first resolvable cost fills
                        // slot 0 and the second fills slot 1. Any later cost is not displayed but
                        // still counts toward m_nNeedItemID.
                        if (!m_imgCostItem0.m_bVisible) {
                            m_uiPanel.SetObjectVisible("img_cost_item0", true);
                            m_uiPanel.SetObjectVisible("txt_cost_item0", true);
                            m_imgCostItem0.Load(str);
                            m_txtCostItem0.SetText(strText);
                        } else if (!m_imgCostItem1.m_bVisible) {
                            m_uiPanel.SetObjectVisible("img_cost_item1", true);
                            m_uiPanel.SetObjectVisible("txt_cost_item1", true);
                            m_imgCostItem1.Load(str);
                            m_txtCostItem1.SetText(strText);
                        }
                        // Overwritten by each short cost in list order, so the last shortfall
                        // decides what OnClickUse offers.
                        if (!enough)
                            m_nNeedItemID = pItemCfg.m_uID;
                    }
                }
                m_txtRate.SetText(string.Format(StringManager.GetString("SHENZHU_RATE"), sitem.m_nRate));
            }
        } else {
            m_uiPanel.SetObjectVisible("btn_use", false);
            m_uiPanel.SetObjectVisible("text_use", false);
            m_uiPanel.SetObjectVisible("text_chenggonglv", false);
        }
    }

    // 显示节点属性
    private void ShowPointAttribute(RoleItem.EquipItem item, bool bShowPre = false) {
        // The point list line type comes from the equip position name. Names other than the four
        // listed keep type 0.
        int iListType = 0;
        if ("weapon" == item.m_Config.m_strEquipPos) iListType = 0;
        else if ("body" == item.m_Config.m_strEquipPos) iListType = 1;
        else if ("head" == item.m_Config.m_strEquipPos) iListType = 2;
        else if ("gridle" == item.m_Config.m_strEquipPos) iListType = 3;

        m_listPoints.Clear();
        UIList.Element line = m_listPoints.AddLine(iListType, true, true);
        UIText titleText = (UIText)line.m_Collection.GetObject("txt_open_skill", UIObject.UIObjectType.Text);
        titleText.SetText("");
        uint iLevel = item.m_uRedlv;
        // Rounds m_uRedlv down to its block of five. For 37 the loop reads entries 35 to 39, one
        // per point.
        uint iStage = (iLevel / 5) * 5;
        for (int i = 0; i < 5; i++) {
            UIImage img = (UIImage)line.m_Collection.GetObject("img_point" + i, UIObject.UIObjectType.Image);
            UIText text = (UIText)line.m_Collection.GetObject("txt_attr" + i, UIObject.UIObjectType.Text);
            string imgstr = "shenzhu_jihuo0";
            string strText = "";
            ShenZhu.ShenZhuItem sitem = ShenZhu.GetShenZhu(item.m_Config.m_uID, iStage + (uint)i);
            if (sitem != null) {
                // Entries below the current level get the activated image. Otherwise a titled
                // entry writes the shared title text and moves it 30 left and 40 above that point,
                // so when several are titled the last one in the loop is what remains.
                if ((!bShowPre && sitem.m_nLevel < item.m_uRedlv) || (bShowPre && sitem.m_nLevel < item.m_uRedlv-1)) {
                    imgstr = "shenzhu_jihuo1";
                } else if (sitem.m_strTitle != "") {
                    string title = "";
                        // m_nState values 1, 2 and 3 each add their own first line; other values
                        // add none.
                        if (sitem.m_nState == 1)
                            title = StringManager.GetString("SHENZHU_LEVEL_UP") + "\n";
                        else if (sitem.m_nState == 2)
                            title = StringManager.GetString("SHENZHU_ADVANCE") + "\n";
                        else if (sitem.m_nState == 3)
                            title = StringManager.GetString("SHENZHU_UP_RED") + "\n";
                    title += string.Format(StringManager.GetString("SHENZHU_OPEN_SKILL"), sitem.m_strTitle);
                    titleText.m_Rect.m_fLeft = img.m_Rect.m_fLeft - 30f;
                    titleText.m_Rect.m_fTop = img.m_Rect.m_fTop - 40f;
                    titleText.m_Rect.m_fRight = titleText.m_Rect.m_fLeft + titleText.m_fInitWidth;
                    titleText.m_Rect.m_fBottom = titleText.m_Rect.m_fTop + titleText.m_fInitHeight;
                    titleText.SetText(title);
                }

                string[] strs = sitem.m_strAttr.Split(';');
                for (int j = 0; j < strs.Length; j++) {
                    strText += GameCommon.ChangeValue(strs[j]) + "\n";
                }
                text.SetText(strText.TrimEnd('\n'));
            }
            img.Load(imgstr);
            text.SetText(strText);
        }
        // Target positions are read after AdjustSize, so they use the sized layout.
        m_listPoints.AdjustSize();
        for (int i = 0; i < 5; i++) {
            UIImage img = (UIImage)line.m_Collection.GetObject("img_point" + i, UIObject.UIObjectType.Image);
            // Centre of each point image minus half the effect's size, so the success effect ends
            // centred on that point. OnMessageAdvancedResult picks one of these five by row.
            m_vListTargetPos[i] = new Vector2(img.m_Rect.m_fLeft + img.m_Rect.GetWidth() * 0.5f - m_effectSuccess.m_fInitWidth * 0.5f,
                img.m_Rect.m_fTop + img.m_Rect.GetHeight() * 0.5f - m_effectSuccess.m_fInitHeight * 0.5f);
        }
    }

    //显示装备详细属性或者空信息提示
    private void SwitchInfoOrEmpty(bool bVisible) {
        // Background pieces 0 to 3 and arrows 0 to 2 follow bVisible, and the add placeholder
        // takes the opposite state. ShowEquip calls ShowCost after this, which corrects the
        // max-level and cost visibility that this method sets on for a shown item.
        for (int i = 0; i < 4; i++) {
            m_uiPanel.SetObjectVisible("new_hs_xinxibg" + i, bVisible);
            if (i < 3)
                m_uiPanel.SetObjectVisible("img_jiantou" + i, bVisible);
        }
        m_uiPanel.SetObjectVisible("txt_cur_level", bVisible);
        m_uiPanel.SetObjectVisible("txt_next_level", bVisible);
        m_uiPanel.SetObjectVisible("txt_cur_attr0", bVisible);
        m_uiPanel.SetObjectVisible("txt_cur_attr1", bVisible);
        m_uiPanel.SetObjectVisible("txt_next_attr0", bVisible);
        m_uiPanel.SetObjectVisible("txt_next_attr1", bVisible);
        m_uiPanel.SetObjectVisible("icon_item", bVisible);
        m_uiPanel.SetObjectVisible("txt_name", bVisible);
        m_uiPanel.SetObjectVisible("txt_zizhi", bVisible);
        m_uiPanel.SetObjectVisible("btn_view", bVisible);
        m_uiPanel.SetObjectVisible("btn_use", bVisible);
        m_uiPanel.SetObjectVisible("text_use", bVisible);
        m_uiPanel.SetObjectVisible("img_cost_item0", bVisible);
        m_uiPanel.SetObjectVisible("txt_cost_item0", bVisible);
        m_uiPanel.SetObjectVisible("img_cost_item1", bVisible);
        m_uiPanel.SetObjectVisible("txt_cost_item1", bVisible);
        m_uiPanel.SetObjectVisible("list_points", bVisible);
        m_uiPanel.SetObjectVisible("max_level", bVisible);
        m_uiPanel.SetObjectVisible("text_chenggonglv", bVisible);
        m_uiPanel.SetObjectVisible("icon_additem", !bVisible);
        // With an item, the hint effects are destroyed and the attribute button gets its normal
        // images. Without one, hint effects 36 and 37 are loaded and the button shows a single
        // image in state 2.
        if (bVisible) {
            m_effectYinDao0.Destroy();
            m_effectYinDao1.Destroy();
            m_btnAttr.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
            m_btnAttr.SetState(0);
        } else {
            m_effectYinDao0.LoadUIEffect(36, 0);
            m_effectYinDao1.LoadUIEffect(37, 0);
            m_btnAttr.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_btnAttr.SetState(2);
        }
    }

    //显示阵法位置
    private void ShowFormation() {
        // Rebuilds the list from scratch. The formation comes from the shown item's uuid, or from
        // m_nIndex (0 to 5) when no item is shown. When a formation is found, m_nIndex is reset to
        // data.m_nIndex - 1.
        m_listFormation.Clear();
        FormationManager.PlayerFormationData data = null;
        if (m_Item != null)
            data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
        else {
            if (m_nIndex >= 0 && m_nIndex < 6)
                data = FormationManager.GetFormationPosData(m_nIndex);
        }
        if (data != null) {
            m_nIndex = (int)data.m_nIndex - 1;
            UIList.Element line = m_listFormation.AddLine(0, false, true);
            UIImage roleImg = (UIImage)line.m_Collection.GetObject("img_role", UIObject.UIObjectType.Image);
            UIImage qualityImg = (UIImage)line.m_Collection.GetObject("img_quality", UIObject.UIObjectType.Image);
            RolePartner.PartnerItem ritem = RolePartner.GetPlayerPartner(data.GetPosData(FormationManager.FormationPosType.partner));
            if (ritem != null) {
                roleImg.Load(ritem.m_Config.m_strIcon);
                qualityImg.Load("zhenrong_headkuang" + ritem.m_Config.m_uQuality);
            }
            // One line per slot type 2 to 5, with the type stored as user data for UpdateSelect.
            // Filled slots call ListOnIconClick with their equip. Empty slots show a red mark when
            // HasHighQuality holds, load m_strPosImg[i - 2], and take their slot data from
            // m_PosDataList[i - 1].
            for (var i = 2; i < 6; i++) {
                UIList.Element element = m_listFormation.AddLine(1, false, true);
                element.m_UserData = i;
                element.m_Collection.SetObjectVisible("img_select", false);
                FormationManager.FormationPosType posType = (FormationManager.FormationPosType)i;
                RoleItem.EquipItem citem = RoleItem.GetPlayerEquip(data.GetPosData(posType));
                if (citem != null) {
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIText nameText = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                    UIText levelText = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
                    element.m_Collection.SetObjectVisible("img_itemtype", false);
                    element.m_Collection.SetObjectVisible("img_red", false);
                    icon.LoadItem(citem.m_Config, true);
                    icon.m_pCallBack = ListOnIconClick;
                    icon.m_UserData = citem;
                    nameText.SetText(GameCommon.GetQualityColor(citem.m_Config.m_strName, citem.m_Config.m_uQuality));
                    levelText.SetText(citem.m_uLevel.ToString());
                } else {
                    element.m_Collection.SetObjectVisible("icon_item", false);
                    element.m_Collection.SetObjectVisible("txt_name", false);
                    element.m_Collection.SetObjectVisible("txt_level", false);
                    element.m_Collection.SetObjectVisible("img_select", false);
                    element.m_Collection.SetObjectVisible("img_red", RoleItem.HasHighQuality(posType));
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIImage img = (UIImage)element.m_Collection.GetObject("img_itemtype", UIObject.UIObjectType.Image);
                    img.Load(m_strPosImg[i - 2]);
                    uint index = data.m_nIndex;
                    FormationManager.FormationPosData posdata = data.m_PosDataList[i - 1];
                    // posdata and index are declared inside the loop body, so each delegate
                    // captures its own slot instead of the last one.
                    icon.m_pCallBack = delegate () { ListOnIconEmptyClick(posdata, index); };
                }
                // m_EquipPosType changes only when a slot holds the shown item; otherwise it keeps
                // its earlier value.
                if (citem != null && m_Item != null && citem.m_uuid == m_Item.m_uuid) {
                    m_EquipPosType = posType;
                }
            }
        }
        m_listFormation.AdjustSize();
        UpdateSelect();
        bool bVisible = !(null == data);
        // The arrow ranges match OnClickLeft (1 to 5) and OnClickRight (0 to 4). Both arrows and
        // the list hide when no formation was found.
        m_uiPanel.SetObjectVisible("btn_left", bVisible && m_nIndex > 0 && !(m_nIndex > 5));
        m_uiPanel.SetObjectVisible("btn_right", bVisible && m_nIndex >= 0 && m_nIndex < 5);
        m_uiPanel.SetObjectVisible("img_formation_bg", bVisible);
        m_uiPanel.SetObjectVisible("list_formation", bVisible);
    }

    //刷新选中状态
    private void UpdateSelect() {
        // Elements with null user data are skipped. Slot lines, typed 2 to 5, show the select mark
        // only for m_EquipPosType.
        for (int i = 0; i < m_listFormation.m_ListElement.Count; i++) {
            UIList.Element element = m_listFormation.m_ListElement[i];
            if (element.m_UserData != null) {
                int type = (int)element.m_UserData;
                if (type >= 2 && type <= 5) {
                    FormationManager.FormationPosType posType = (FormationManager.FormationPosType)type;
                    element.m_Collection.SetObjectVisible("img_select", m_EquipPosType == posType);
                }
            }
        }
    }

    private void OnPartnerChange() {
        // Acts only after ListOnIconEmptyClick has set m_DestPosType. It finds that slot in the
        // formation at m_nIndex and shows its equip once one is there.
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_nIndex);
        if (data != null) {
            for (int i = 0; i < data.m_PosDataList.Count; i++) {
                if (m_DestPosType != FormationManager.FormationPosType.NULL) {
                    if (data.m_PosDataList[i].m_type == m_DestPosType) {
                        RoleItem.EquipItem item = RoleItem.GetPlayerEquip(data.m_PosDataList[i].m_uuid);
                        if (item != null) {
                            ShowEquip(item);
                            break;
                        }
                    }
                }
            }
        }
    }

    //消耗的货币发生改变
    private void OnCostChange() {
        // Redraws only the cost area, which also recomputes m_nNeedItemID for OnClickUse.
        if (m_Item != null) {
            ShowCost(m_Item);
        }
    }

    //装备发生改变（切换装备）
    private void OnEquipChange() {
        // Rebuilds only the formation list and selection, leaving the shown item's details as they
        // are.
        ShowFormation();
    }

    // 锻造返回
    private void OnMessageAdvancedResult(GaldevioPacket p) {
        // Error code 0 is success. The point row comes from (m_uRedlv - 1) % 5, with 0 kept as 0;
        // for example 37 gives index 36 and row 1. The effect is sent toward that point, and
        // setting m_fSuccessTime starts the flight in OnUpdate. Code 4 plays the failed effect.
        // Codes 1, 2, 3 and 5 only show a tip, and any other code does nothing.
        SC_EquipOrFaBaoShengHongRet msg = new SC_EquipOrFaBaoShengHongRet(p);
        if (msg.errorcode == 0) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_SUCCESS"), 2f);
            uint uIndex = m_Item.m_uRedlv == 0 ? 0 : m_Item.m_uRedlv - 1;
            uint uRow = uIndex % 5;
            m_vTargetPos = m_vListTargetPos[uRow];
            m_effectSuccess.LoadUIEffect(278, 0);
            m_fSuccessTime = 0.5f;
            AudioManager.Play("audio/yinxiao_xuli_dian.wav.audio");
        } else if (msg.errorcode == 1) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_MAX_LEVEL_TIPS"), 2f);
        } else if (msg.errorcode == 2) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_NEED_ITEM"), 2f);
        } else if (msg.errorcode == 3) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_CONFIG_ERRO"), 2f);
        } else if (msg.errorcode == 4) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_FAILED"), 2f);
            m_effectFailed.LoadUIEffect(279, 0);
        } else if (msg.errorcode == 5) {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_COST_ITEM_ERRO"), 2f);
        }
    }

    private UIPanel m_uiPanel = null;

    //icon,武器名字
    private UIIcon m_iconEquip = null;

    private UIText m_txtName = null;

    private UIText m_txtZiZhi = null;

    //几层几阶现在的属性和变更之后的属性
    private UIText m_txtCurLevel = null;

    private UIText m_txtCurAttr0 = null;

    private UIText m_txtCurAttr1 = null;

    private UIText m_txtNextLevel = null;

    private UIText m_txtNextAttr0 = null;

    private UIText m_txtNextAttr1 = null;

    //消耗道具数量，成功率
    private UIText m_txtCostItem0 = null;

    private UIText m_txtCostItem1 = null;

    private UIImage m_imgCostItem0 = null;

    private UIImage m_imgCostItem1 = null;

    private UIText m_txtRate = null;

    //阵容列表（伙伴和四种类型的装备)
    private UIList m_listFormation = null;

    //节点属性
    private UIList m_listPoints = null;

    private UIButton m_btnAttr = null;

    //占位提示
    private UIObject3D m_effectYinDao0 = null;

    private UIObject3D m_effectYinDao1 = null;

    //改造/强化成功特效
    private UIObject3D m_effectSuccess = null;

    private UIObject3D m_effectFailed = null;

    //当前装备
    internal RoleItem.EquipItem m_Item = null;

    //位置
    public int m_nIndex = -1;

    //当前装备类型
    private FormationManager.FormationPosType m_EquipPosType = FormationManager.FormationPosType.NULL;
    /// <summary>
    /// Slot type chosen in ListOnIconEmptyClick and read by OnPartnerChange; NULL means no change
    /// is pending.
    /// </summary>
    private FormationManager.FormationPosType m_DestPosType = FormationManager.FormationPosType.NULL;

    //装备icon坐标信息
    private UIRect m_rectIcon = null;

    /// <summary>
    /// Bob amplitude: the icon travels 15 units each half-cycle.
    /// </summary>
    private float m_moveDIr = 15;

    //上下移动循环计时器
    private float m_addTime = 0;

    /// <summary>
    /// Duration of one half-cycle of the bob in seconds.
    /// </summary>
    private float m_TotalTime = 2.5f;

    /// <summary>
    /// Direction of the current half-cycle; it flips each time m_addTime reaches m_TotalTime.
    /// </summary>
    private bool m_isUp = true;

    //成功升级节点飞行特效
    private Vector2[] m_vListTargetPos = new Vector2[5];

    /// <summary>
    /// Taken from the success effect's initial coordinates in OnCreate.
    /// </summary>
    private Vector2 m_vStartPos = Vector2.zero;

    /// <summary>
    /// Chosen from m_vListTargetPos when a success reply arrives.
    /// </summary>
    private Vector2 m_vTargetPos = Vector2.zero;

    /// <summary>
    /// Positive only while the flight runs; OnUpdate counts it down by the frame time.
    /// </summary>
    private float m_fSuccessTime = 0.0f;                                        //飞行特效时间

    /// <summary>
    /// Slot images for empty positions, indexed by slot type minus 2 for types 2 to 5.
    /// </summary>
    private string[] m_strPosImg = new string[] {
            "zhenrong_wz_wuqi", "zhenrong_wz_jishen", "zhenrong_wz_toukui", "zhenrong_wz_jianjia"
    };

    /// <summary>
    /// Zero when every cost is met; otherwise the item OnClickUse offers in place of sending a
    /// request.
    /// </summary>
    private uint m_nNeedItemID = 0;

    /// <summary>
    /// Starts at 125 and is replaced by the ShenZhu entry's m_nMaxLevel each time ShowEquip finds
    /// one.
    /// </summary>
    private uint MAX_LEVEL = 125;
}
