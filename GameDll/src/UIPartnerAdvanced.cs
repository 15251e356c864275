/*
 * Runs a panel for raising one partner's tp level. It shows current and next stats, the cost
 * items, the required level and the money, and it sends the advance request when the checks pass.
 * ShowPartner or ShowBaseInfo picks the partner and fills the panel, then ShowCost recomputes the
 * four condition flags that OnButtonAdvanced reads. The server reply raises the partner's tplevel
 * and sets m_bAdvance. OnUpdate then plays a two-second hide animation with clicks disabled, opens
 * the result panel and refreshes the view. Commodity and partner-change events re-run ShowCost so
 * costs and flags follow inventory.
 */
using UnityEngine;

class UIPartnerAdvanced : IGameUI<UIPartnerAdvanced>
{
    protected override void OnCreate()
    {
        // Replies to the advance request arrive here. The handler ignores a reply whose uuid
        // differs from the partner currently shown.
        Register(6167, OnMessageAdvancedResult);

        m_uiPanel = UIManager.CreatePanel("ui/uipartneradvanced.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btnOK", OnButtonAdvanced);
        m_uiPanel.SetCallBack("btn_tianfu", OnButtonTianFu);

        m_btnOK = (UIButton)m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button);
        m_txtOK = (UIText)m_uiPanel.GetObject("txtOK", UIObject.UIObjectType.Text);

        m_txtName = (UIText)m_uiPanel.GetObject("txtname", UIObject.UIObjectType.Text);
        m_txtNextName = (UIText)m_uiPanel.GetObject("txtname_next", UIObject.UIObjectType.Text);
        m_txtAtk = (UIText)m_uiPanel.GetObject("txtattc", UIObject.UIObjectType.Text);
        m_txtHP = (UIText)m_uiPanel.GetObject("txthp", UIObject.UIObjectType.Text);
        m_txtPDef = (UIText)m_uiPanel.GetObject("txtphysdef", UIObject.UIObjectType.Text);
        m_txtMDef = (UIText)m_uiPanel.GetObject("txtmgicdef", UIObject.UIObjectType.Text);
        m_txtAtkNext = (UIText)m_uiPanel.GetObject("txtattcnext", UIObject.UIObjectType.Text);
        m_txtHPNext = (UIText)m_uiPanel.GetObject("txthpnext", UIObject.UIObjectType.Text);
        m_txtPDefNext = (UIText)m_uiPanel.GetObject("txtphysdefnext", UIObject.UIObjectType.Text);
        m_txtMDefNext = (UIText)m_uiPanel.GetObject("txtmgicdefnext", UIObject.UIObjectType.Text);
        m_txtNeedMoney = (UIText)m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text);
        m_txtCurAdvanced = (UIText)m_uiPanel.GetObject("txtcuradvanced", UIObject.UIObjectType.Text);
        m_txtNextAdvanced = (UIText)m_uiPanel.GetObject("txtnextadvanced", UIObject.UIObjectType.Text);
        m_txtTianFuNext = (UIText)m_uiPanel.GetObject("txt_next_tianfu", UIObject.UIObjectType.Text);
        m_txtTianFuNextDesc = (UIText)m_uiPanel.GetObject("txt_next_tianfu_desc", UIObject.UIObjectType.Text);
        m_txtNeedLevel = (UIText)m_uiPanel.GetObject("txtneedlevel", UIObject.UIObjectType.Text);
        m_txtLevelTop = (UIText)m_uiPanel.GetObject("txt_level_top", UIObject.UIObjectType.Text);

        // Names star0 to star5 fill the six-slot m_imageStars array; ShowStars walks the same six
        // slots.
        for (int i = 0; i < 6; i++)
        {
            m_imageStars[i] = (UIImage)m_uiPanel.GetObject("star" + i, UIObject.UIObjectType.Image);
        }

        // Slot 0 shows the commodity 40005 cost and slot 1 shows the other-partner cost. ShowCost
        // and OnButtonAdvanced depend on this index assignment.
        for (int i = 0; i < 2; i++)
        {
            m_iconItems[i] = (UIIcon)m_uiPanel.GetObject("item" + i, UIObject.UIObjectType.Icon);
            m_txtItemNums[i] = (UIText)m_uiPanel.GetObject("txtitemnum" + i, UIObject.UIObjectType.Text);
            m_txtItemNames[i] = (UIText)m_uiPanel.GetObject("itemname" + i, UIObject.UIObjectType.Text);
        }

        m_partner3DNext = (UIObject3D)m_uiPanel.GetObject("partner3d_next", UIObject.UIObjectType.Object3D);
        m_objPartner = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        // Both models share one move callback, so dragging either of them steps through the
        // partner list in UIPartnerMain.
        m_partner3DNext.m_pMoveCallBack = (this.OnTurnParter);
        m_objPartner.m_pMoveCallBack = (this.OnTurnParter);

        m_effectAdvance = (UIObject3D)m_uiPanel.GetObject("effect_advance", UIObject.UIObjectType.Object3D);

        // Both events only refresh costs and condition flags through OnItemChange; stats and names
        // are not redrawn.
        RegEvent(EventManager.EventType.RefreshCommodity, OnItemChange);
        RegEvent(EventManager.EventType.PartnerChange, OnItemChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// While m_bAdvance is set, m_fDelayTime accumulates frame time. The current model shrinks and
    /// sinks for 0.5 s, stays hidden until 2.0 s, and is then restored while the result panel
    /// opens.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_bAdvance)
        {
            // This is re-applied every frame of the animation, so clicks stay disabled until the
            // restore step re-enables them after 2 s.
            UIManager.m_bUIClickEnable = false;
            m_fDelayTime += GameRoot.m_fTimeSinceLastFrame;

            if (m_fDelayTime < 0.5f)
            {
                // The model moves down by m_fInitHeight per second and its scale falls linearly to
                // zero at 0.5 s. For example, at 0.25 s the Y is m_fInitY minus a quarter of
                // m_fInitHeight and the scale is 0.5.
                float fPosY = m_objPartner.m_fInitY - m_objPartner.m_fInitHeight * m_fDelayTime;
                m_objPartner.SetPosition(m_objPartner.m_Rect.m_fLeft, fPosY);
                m_objPartner.SetScale(1.0f - m_fDelayTime / 0.5f);
            }
            else
            {
                m_objPartner.m_bVisible = false;
            }

            if (m_fDelayTime > 2.0f)
            {
                UIManager.m_bUIClickEnable = true;
                // m_nOldTpLevel was captured by OnMessageAdvancedResult before the partner's level
                // was overwritten, so the result panel receives the pre-advance level.
                IGameUI<UIPartnerLevelUpResult>.Instance().ShowAdvanceResult(m_strCurPartnerUUID, m_nOldTpLevel);
                m_objPartner.m_bVisible = true;
                m_objPartner.SetPosition(m_objPartner.m_fInitX, m_objPartner.m_fInitY);
                m_objPartner.SetScale(1.0f);
                // The partner's tplevel was already raised by the reply handler, so this redraw
                // shows the new level. Clearing the flag and timer afterward lets the next reply
                // start a fresh animation.
                ShowBaseInfo(m_strCurPartnerUUID);
                m_bAdvance = false;
                m_fDelayTime = 0;

                // The red point is refreshed only when Instance(false) returns a panel.
                if (IGameUI<UIPartnerMain>.Instance(false) != null)
                {
                    IGameUI<UIPartnerMain>.Instance(false).UpdateRedPoint();
                }
            }
        }
    }

    /// <summary>
    /// This uses the max flag cached by the last ShowBaseInfo, so the maximum-level state is not
    /// recomputed here.
    /// </summary>
    void OnItemChange()
    {
        ShowCost(m_bMaxAdvance);
    }

    /// <summary>
    /// A drag reported as right (bRight true) calls TurnLeft, and the other direction calls
    /// TurnRight.
    /// </summary>
    void OnTurnParter(bool bRight)
    {
        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            if (bRight)IGameUI<UIPartnerMain>.Instance(false).TurnLeft();
            else IGameUI<UIPartnerMain>.Instance(false).TurnRight();
        }
    }

    /// <summary>
    /// The main panel switches to its info page first. SetTianFuSlider is called only if the
    /// information panel instance then exists.
    /// </summary>
    void OnButtonTianFu()
    {
        IGameUI<UIPartnerMain>.Instance().UpdatePage(UIPartnerMain.PageType.E_INFO);
        if (IGameUI<UIPartnerInformation>.Instance(false) != null)IGameUI<UIPartnerInformation>.Instance(false).SetTianFuSlider();
    }

    /// <summary>
    /// The checks run in a fixed order, and only the first failing one shows its tip and returns.
    /// The cost, level and money flags come from ShowCost. m_bConditionLevel starts false, so
    /// before any ShowCost the press reports the level limit.
    /// </summary>
    void OnButtonAdvanced()
    {
        // When guide list 13 is active, StartGuideList(0, false) runs on every press, even a press
        // that is later rejected.
        if (GuideManager.GetGuideListID() == 13u)
        {
            GuideManager.StartGuideList(0, false);
        }

        // An empty UUID means no partner has been shown yet, so there is nothing to advance.
        if (m_strCurPartnerUUID == "")
        {
            return;
        }

        // A tp level of 10 or more is refused. m_nTpLevel is the value cached by the last
        // ShowBaseInfo.
        if (!(m_nTpLevel < 10u))
        {
            TipsManage.ShowTips(StringManager.GetString("JINJIE_LEVEL_TOP_TIPS"), 2f, false);
            return;
        }

        if (!m_bConditionLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("JINJIE_LEVEL_LIMIT"), 2f, false);
            return;
        }

        // The other-partner cost is short. The chip info opens for the commodity that targets this
        // partner's config ID; if the partner or that commodity is not found, only the tip
        // appears.
        if (!m_bConditionCost1)
        {
            TipsManage.ShowTips(StringManager.GetString("JINJIE_COST_LIMIT1"), 2f, false);
            RolePartner.PartnerItem node = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
            if (node != null)
            {
                ItemCommodity.Config cdata = ItemCommodity.GetCommoditySpByTarget(node.m_Config.m_uID);

                if (cdata != null)
                {
                    IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(cdata.m_uID);
                }
            }
            return;
        }

        // The commodity ID here matches the one ShowCost counts for slot 0, so the get-way panel
        // points at the same item.
        if (!m_bConditionCost0)
        {
            TipsManage.ShowTips(StringManager.GetString("JINJIE_COST_LIMIT0"), 2f, false);
            ItemCommodity.Config cdata = ItemCommodity.GetCommodity(40005u);
            IGameUI<ItemGetWay>.Instance().ShowGetway(cdata);
            return;
        }

        if (!m_bConditionMoney)
        {
            TipsManage.ShowTips(StringManager.GetString("JINJIE_COST_LIMIT2"), 2f, false);
            Item.Config cdata = Item.GetItem(50001u);
            IGameUI<ItemGetWay>.Instance().ShowGetway(cdata);
            return;
        }

        // The button goes to state 2 after sending. ShowBaseInfo sets the state again when the
        // reply triggers a redraw.
        Network.Send(new CS_PartnerTupo() { uuid = m_strCurPartnerUUID });
        m_btnOK.SetState(2);
    }

    /// <summary>
    /// A worked case: when a reply carries level 4 for a partner at 3, m_nOldTpLevel becomes 3 and
    /// tplevel becomes 4. A "first"-position partner also updates the role's tp level and render
    /// effect. The animation is then started.
    /// </summary>
    void OnMessageAdvancedResult(GaldevioPacket p)
    {
        SC_PartnerTupo packet = new SC_PartnerTupo(p);
        if (packet.uuid == m_strCurPartnerUUID)
        {
            RolePartner.PartnerItem cdata = RolePartner.GetPlayerPartner(packet.uuid);

            m_nOldTpLevel = cdata.tplevel;
            cdata.tplevel = (byte)packet.level;

            // The strict comparison means a reply that does not raise the level leaves the role's
            // tp level and effect untouched.
            if ((cdata.m_Config.m_strPos == "first") && (m_nOldTpLevel < cdata.tplevel))
            {
                RoleInfo.m_uTPLevel = cdata.tplevel;
                if (ObjectManager.m_RoleObject != null && ObjectManager.m_RoleObject.m_ObjectRender != null)
                {
                    // The effect level is derived from the new tp level and RoleInfo.m_uDefindID.
                    // UpdateRenderInstance applies it to the role's render object.
                    ObjectManager.m_RoleObject.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID);
                    ObjectManager.m_RoleObject.m_ObjectRender.UpdateRenderInstance();
                }
            }

            AudioManager.Play("audio/yinxiao_uitexiao2.wav.audio");
            // Setting m_bAdvance hands control to OnUpdate. Resetting m_fDelayTime starts its
            // timeline at zero.
            m_bAdvance = true;
            m_fDelayTime = 0;
            m_effectAdvance.LoadUIEffect(142, 0);
        }
    }

    /// <summary>
    /// The first starlevel images are shown and the rest hidden. For example, 4 shows star0 to
    /// star3 and hides star4 and star5; 0 or less hides all and 6 or more shows all. Null slots are
    /// skipped.
    /// </summary>
    void ShowStars(int starlevel)
    {
        for (int i = 0; i < 6; i++)
        {
            if (m_imageStars[i] != null)
            {
                if (i < starlevel)
                {
                    m_imageStars[i].SetVisible(true);
                }
                else
                {
                    m_imageStars[i].SetVisible(false);
                }
            }
        }
    }

    internal void ShowPartner(string uuid)
    {
        ShowBaseInfo(uuid);
    }

    /// <summary>
    /// This is the main refresh path. An empty or unknown UUID returns early and keeps the previous
    /// partner. Otherwise it records the UUID and sets the button state from the config. It then
    /// draws both models, the names and the stats, decides m_bMaxAdvance from the tianfu list, and
    /// finishes with ShowMaxLevel, ShowStars and ShowCost.
    /// </summary>
    internal void ShowBaseInfo(string uuid)
    {
        if (uuid == "")
        {
            return;
        }

        RolePartner.PartnerItem cdata = RolePartner.GetPlayerPartner(uuid);
        if (cdata == null)
        {
            return;
        }

        m_strCurPartnerUUID = uuid;

        // The UUID is added to FormationManager.m_InitRedAdvance whenever CheckCanAdvance reports
        // it can advance.
        if (FormationManager.CheckCanAdvance(m_strCurPartnerUUID))
        {
            FormationManager.m_InitRedAdvance.Add(m_strCurPartnerUUID);
        }

        //加载左边部分
        if (cdata.m_Config.m_bExpType || cdata.m_Config.m_nOpenUse[2] == 0)
            m_btnOK.SetState(2);
        else
            m_btnOK.SetState(0);

        // This cached value feeds the tp level cap check in OnButtonAdvanced.
        m_nTpLevel = cdata.tplevel;

        // Both previews load the same model; they differ only in the effect level, derived from
        // tplevel and from tplevel + 1.
        ShowModel(m_objPartner, cdata.m_Config.m_uID, cdata.m_Config.m_uModelID);
        m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(cdata.tplevel, cdata.m_Config.m_uID));

        ShowModel(m_partner3DNext, cdata.m_Config.m_uID, cdata.m_Config.m_uModelID);
        m_partner3DNext.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(cdata.tplevel + 1, cdata.m_Config.m_uID));

        m_txtName.SetText(GameCommon.GetQualityColor(cdata.GetName(), cdata.m_Config.m_uQuality));

        string nextname = "";
        // "first"-position partners use the role's name. For example, at tplevel 2 the next name
        // is GetPartnerChengHao(3), then the name, then "+3".
        if (cdata.m_Config.m_strPos == "first")
        {
            nextname = Partner.GetPartnerChengHao(cdata.tplevel + 1u) + RoleInfo.m_strName;
        }
        else
        {
            nextname = Partner.GetPartnerChengHao(cdata.tplevel + 1u) + cdata.m_Config.m_strName;
        }
        string extrastr = "+" + (cdata.tplevel + 1);
        nextname += extrastr;
        m_txtNextName.SetText(GameCommon.GetQualityColor(nextname, cdata.m_Config.m_uQuality));

        // The growth config ID is the growth type times ten, plus one, plus tplevel. For example,
        // type 3 at tp level 2 gives 30 + 1 + 2 = 33, and the next-level config is 34.
        int iGrowthCfgID = (int)(cdata.m_Config.m_uGrowthType * 10) + 1 + cdata.tplevel;
        PartnerGrowth.GrowthParameter growthcfg = PartnerGrowth.GetPartnerGrowth(iGrowthCfgID);
        int value;
        if (growthcfg != null)
        {
            // Each stat is its per-level growth times (level - 1) plus its base. For example, 20
            // per level at level 5 with base 100 gives 20 × 4 + 100 = 180. Without a config, these
            // four texts keep their previous values.
            value = (int)(growthcfg.m_nHpLevel * (cdata.m_nLevel - 1) + growthcfg.m_nHpBase);
            m_txtHP.SetText(value.ToString());
            value = (int)(growthcfg.m_nAtkLevel * (cdata.m_nLevel - 1) + growthcfg.m_nAtkBase);
            m_txtAtk.SetText(value.ToString());
            value = (int)(growthcfg.m_nDefLevel * (cdata.m_nLevel - 1) + growthcfg.m_nDefBase);
            m_txtPDef.SetText(value.ToString());
            value = (int)(growthcfg.m_nMDefLevel * (cdata.m_nLevel - 1) + growthcfg.m_nMDefBase);
            m_txtMDef.SetText(value.ToString());
        }

        // The flag becomes true when the tianfu string is "none" or has no entry at the current
        // tplevel.
        m_bMaxAdvance = false;

        // The tianfu string is a '-'-separated list with one entry per tp level. For example,
        // "101-102-103" at tplevel 1 shows entry "102" as the next one. At tplevel 3 the length is
        // not greater than 3, so the partner counts as maxed.
        if (cdata.m_Config.m_strTianFu != "none")
        {
            string[] tianfu = cdata.m_Config.m_strTianFu.Split('-');
            if (tianfu.Length > cdata.tplevel)
            {
                for (int i = 0; i < 6; i++)
                {
                    m_uiPanel.SetObjectVisible("effect_jiantou_" + i, true);
                }

                m_uiPanel.SetObjectVisible("txt_cost_title", true);
                m_txtLevelTop.SetText("");
                m_txtOK.SetText(StringManager.GetString("JINJIE"));
                m_txtNextAdvanced.SetText((cdata.tplevel + 1) + StringManager.GetString("JINGLIANJIE"));

                PartnerGrowth.GrowthParameter curcfg = PartnerGrowth.GetPartnerGrowth(iGrowthCfgID);
                PartnerGrowth.GrowthParameter nextcfg = PartnerGrowth.GetPartnerGrowth(iGrowthCfgID + 1);

                if (curcfg != null && nextcfg != null)
                {
                    // Each next-level gain is (next base - current base) + (next per-level -
                    // current per-level) × (level - 1). For example, bases 100 to 130 and
                    // per-level 20 to 25 at level 5 give 30 + 5 × 4 = 50, shown as "+50" after the
                    // markup prefix.
                    value = (int)(nextcfg.m_nHpBase - curcfg.m_nHpBase + (nextcfg.m_nHpLevel - curcfg.m_nHpLevel) * (cdata.m_nLevel - 1));
                    m_txtHPNext.SetText("#c66cd00+" + value);
                    value = (int)(nextcfg.m_nAtkBase - curcfg.m_nAtkBase + (nextcfg.m_nAtkLevel - curcfg.m_nAtkLevel) * (cdata.m_nLevel - 1));
                    m_txtAtkNext.SetText("#c66cd00+" + value);
                    value = (int)(nextcfg.m_nDefBase - curcfg.m_nDefBase + (nextcfg.m_nDefLevel - curcfg.m_nDefLevel) * (cdata.m_nLevel - 1));
                    m_txtPDefNext.SetText("#c66cd00+" + value);
                    value = (int)(nextcfg.m_nMDefBase - curcfg.m_nMDefBase + (nextcfg.m_nMDefLevel - curcfg.m_nMDefLevel) * (cdata.m_nLevel - 1));
                    m_txtMDefNext.SetText("#c66cd00+" + value);

                    // These are cleared first, so a failed tianfu lookup leaves them blank instead
                    // of showing another partner's entry.
                    m_txtTianFuNext.SetText("");
                    m_txtTianFuNextDesc.SetText("");

                    // Convert.ToInt32 throws a FormatException if the list entry is not numeric.
                    int tfID = System.Convert.ToInt32(tianfu[cdata.tplevel]);

                    TianFu.TianFuItem titem = TianFu.GetPartnerTianFu(tfID);
                    if (titem != null)
                    {
                        m_txtTianFuNext.SetText(titem.m_name);
                        m_txtTianFuNext.SetDefaultColor(4293452988u);

                        // The description is cut at its first "(". For example, "Heal (10s)"
                        // becomes "Heal "; text without "(" is shown whole.
                        int extra1 = titem.m_desc.IndexOf("(");
                        string extra2 = extra1 >= 0 ? titem.m_desc.Substring(0, extra1) : titem.m_desc;

                        m_txtTianFuNextDesc.SetText(extra2);
                    }
                }
            }
            else m_bMaxAdvance = true;
        }
        else m_bMaxAdvance = true;

        // The current-level text is the tp level followed by the JINGLIANJIE string. When maxed,
        // the ADVANCE_MAX string in parentheses is appended.
        string maxadvance = m_bMaxAdvance ? "(" + StringManager.GetString("ADVANCE_MAX") + ")" : "";
        m_txtCurAdvanced.SetText(cdata.tplevel + StringManager.GetString("JINGLIANJIE") + maxadvance);

        // ShowCost must run after m_bMaxAdvance is settled, because it hides all costs when that
        // flag is true.
        ShowMaxLevel(m_bMaxAdvance);
        ShowStars((int)(cdata.m_Config.m_uQuality));
        ShowCost(m_bMaxAdvance);
    }

    /// <summary>
    /// When bMax is true, the next-level texts are cleared and every next-level and cost widget is
    /// hidden. The current-side widgets are then shifted right by 300 to fill the space. When bMax
    /// is false, the offset of 0 puts them back at their initial positions.
    /// </summary>
    void ShowMaxLevel(bool bMax)
    {
        if (bMax)
        {
            m_txtOK.SetText(StringManager.GetString("STARMANJI"));
            m_txtNextAdvanced.SetText("");
            m_txtLevelTop.SetText(StringManager.GetString("ADVANCE_LEVEL_TOP"));
            m_txtHPNext.SetText("");
            m_txtAtkNext.SetText("");
            m_txtPDefNext.SetText("");
            m_txtMDefNext.SetText("");
            m_txtTianFuNext.SetText("");
            m_txtTianFuNextDesc.SetText("");
        }

        m_uiPanel.SetObjectVisible("txt_cost_title", !bMax);
        for (int i = 0; i < 6; i++)
        {
            m_uiPanel.SetObjectVisible("effect_jiantou_" + i, !bMax);
        }

        m_uiPanel.SetObjectVisible("lvup_guangquan1", !bMax);
        m_uiPanel.SetObjectVisible("partner3d_next", !bMax);
        m_uiPanel.SetObjectVisible("txtname_next", !bMax);
        m_uiPanel.SetObjectVisible("jinjie_xinxibg1", !bMax);
        m_uiPanel.SetObjectVisible("jinjie_xiaoguangquan", !bMax);
        m_uiPanel.SetObjectVisible("txtnextadvanced", !bMax);
        m_uiPanel.SetObjectVisible("hp1", !bMax);
        m_uiPanel.SetObjectVisible("attc1", !bMax);
        m_uiPanel.SetObjectVisible("physdef1", !bMax);
        m_uiPanel.SetObjectVisible("mgicdef1", !bMax);
        m_uiPanel.SetObjectVisible("txt_jiesuotf", !bMax);
        m_uiPanel.SetObjectVisible("btn_tianfu", !bMax);

        m_uiPanel.SetObjectVisible("jinjie_cailiaobg", !bMax);
        m_uiPanel.SetObjectVisible("txt_cost_title", !bMax);
        m_uiPanel.SetObjectVisible("item0", !bMax);
        m_uiPanel.SetObjectVisible("item1", !bMax);
        m_uiPanel.SetObjectVisible("itemname0", !bMax);
        m_uiPanel.SetObjectVisible("txtitemnum0", !bMax);
        m_uiPanel.SetObjectVisible("itemname1", !bMax);
        m_uiPanel.SetObjectVisible("txtitemnum1", !bMax);
        m_uiPanel.SetObjectVisible("txtneedlevel", !bMax);
        m_uiPanel.SetObjectVisible("icon_cost_money", !bMax);
        m_uiPanel.SetObjectVisible("txt_cost_money", !bMax);

        m_uiPanel.SetObjectVisible("txt_level_top", !bMax);
        m_uiPanel.SetObjectVisible("btnOK", !bMax);
        m_uiPanel.SetObjectVisible("txtOK", !bMax);
        m_uiPanel.SetObjectVisible("jinjie_jiantou", !bMax);

        float fOffset = bMax ? 300f : 0;
        OffSetObj("lvup_guangquan0", fOffset);
        OffSetObj("partner3d", fOffset);
        OffSetObj("txtname", fOffset);
        OffSetObj("jinjie_xinxibg0", fOffset);
        OffSetObj("txtcuradvanced", fOffset);
        OffSetObj("hp0", fOffset);
        OffSetObj("txthp", fOffset);
        OffSetObj("attc0", fOffset);
        OffSetObj("txtattc", fOffset);
        OffSetObj("physdef0", fOffset);
        OffSetObj("txtphysdef", fOffset);
        OffSetObj("mgicdef0", fOffset);
        OffSetObj("txtmgicdef", fOffset);
    }

    /// <summary>
    /// The position is rebuilt from the initial X and width, so repeated calls never accumulate.
    /// For example, with InitX 100, width 80 and offset 300, left becomes 400 and right becomes
    /// 480. A missing object is ignored.
    /// </summary>
    void OffSetObj(string strObjName, float fOffSet)
    {
        UIObject obj = m_uiPanel.m_ObjectCollection.GetObject(strObjName);
        if (obj != null)
        {
            obj.m_Rect.m_fLeft = obj.m_fInitX + fOffSet;
            obj.m_Rect.m_fRight = obj.m_Rect.m_fLeft + obj.m_fInitWidth;
        }
    }

    /// <summary>
    /// Three specific define IDs load a UI effect and use Y alignment 1. Every other ID loads the
    /// given model and uses alignment 2.
    /// </summary>
    void ShowModel(UIObject3D objModel, uint uDefineID, uint uModel)
    {
        if (uDefineID == 24511)
        {
            objModel.LoadUIEffect(85, 0);
            objModel.m_nAlignY = 1;
        }
        else if (uDefineID == 24521)
        {
            objModel.LoadUIEffect(86, 0);
            objModel.m_nAlignY = 1;
        }
        else if (uDefineID == 24531)
        {
            objModel.LoadUIEffect(87, 0);
            objModel.m_nAlignY = 1;
        }
        else
        {
            objModel.Load(uModel, false);
            objModel.m_nAlignY = 2;
        }
    }

    /// <summary>
    /// This reads the advance condition for tplevel + 1. The partner cost string or the role cost
    /// string is split on '|'. Index 0 is the commodity 40005 count and index 1 is the
    /// other-partner count. Each count is compared with what the player owns to set its flag and
    /// color. When there is no condition or bMax is true, the slots are hidden and the four flags
    /// keep their previous values.
    /// </summary>
    internal void ShowCost(bool bMax)
    {
        if (m_strCurPartnerUUID == "")
            return;

        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        Advanced.AdvancedCondition node = Advanced.GetPartnerAdvanced(item.tplevel + 1);

        if (node != null && !bMax)
        {
            string[] cost;
            if (!FormationManager.IfRole(m_strCurPartnerUUID))
                cost = node.m_PartnerCost.Split('|');
            else
                cost = node.m_RoleCost.Split('|');

            //自定义进阶石
            int itemCount = System.Convert.ToInt32(cost[0]);
            int sselfcount = (int)RoleItem.GetPlayerCommodityCount(40005u);
            // Every row uses the same two color values: the first when the requirement is met, the
            // second otherwise.
            uint selfcolor = (sselfcount >= itemCount) ? 4284927232u : 4292624962u;
            // The flag defaults to true, so a count of 0 imposes nothing. For example, cost "0|2"
            // hides slot 0 and leaves its flag true.
            m_bConditionCost0 = true;

            if (itemCount > 0)
            {
                ItemCommodity.Config cdata = ItemCommodity.GetCommodity(40005u);
                m_bConditionCost0 = (sselfcount >= itemCount);
                m_iconItems[0].Load(cdata.m_strIcon, cdata.m_uQuality, cdata.m_Type, 0);
                m_txtItemNums[0].SetText(sselfcount + "/" + itemCount);
                m_txtItemNums[0].SetDefaultColor(selfcolor);
                m_txtItemNames[0].SetText(GameCommon.GetQualityColor(cdata.m_strName, cdata.m_uQuality));
                // When enough is owned, clicking the icon shows item info. Otherwise it opens the
                // get-way panel and sets that panel's close callback to CloseCallBack.
                if (selfcolor == 4284927232u)
                    m_iconItems[0].m_pCallBack = (() => { IGameUI<UIItemInfo>.Instance().showItemInfoLayer(cdata, 0, 0); });
                else
                    m_iconItems[0].m_pCallBack = (() =>
                    {
                        IGameUI<ItemGetWay>.Instance().ShowGetway(cdata);
                        IGameUI<ItemGetWay>.Instance(false).m_CloseCallBack = CloseCallBack;
                    });
            }
            
            m_iconItems[0].SetVisible(itemCount > 0);
            m_txtItemNums[0].SetVisible(itemCount > 0);
            m_txtItemNames[0].SetVisible(itemCount > 0);

            //other partner count
            uint uBasePartnerID = Partner.GetBasePartnerID(item.m_Config.m_uID);

            // Current UUID is passed along with the base partner ID to count the other partners
            // held.
            sselfcount = (int)FormationManager.GetOtherPartnerCount(uBasePartnerID, m_strCurPartnerUUID);
            itemCount = System.Convert.ToInt32(cost[1]);
            selfcolor = (sselfcount >= itemCount) ? 4284927232u : 4292624962u;
            m_bConditionCost1 = true;

            if (itemCount > 0)
            {
                m_bConditionCost1 = (sselfcount >= itemCount);
                Partner.Config pdata = Partner.GetPartnerItem(uBasePartnerID);

                // The flag is set from the counts even when the base partner's config is missing;
                // only the slot's contents depend on pdata.
                if (pdata != null)
                {
                    m_iconItems[1].Load(pdata.m_strIcon, pdata.m_uQuality, Item.ItemType.Partner, 0);
                    m_txtItemNums[1].SetText(sselfcount + "/" + itemCount);
                    m_txtItemNums[1].SetDefaultColor(selfcolor);
                    m_txtItemNames[1].SetText(GameCommon.GetQualityColor(pdata.m_strName, pdata.m_uQuality));
                    m_iconItems[1].m_pCallBack = (() => { IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(uBasePartnerID); });
                }
            }

            m_iconItems[1].SetVisible(itemCount > 0);
            m_txtItemNums[1].SetVisible(itemCount > 0);
            m_txtItemNames[1].SetVisible(itemCount > 0);

            //level
            m_bConditionLevel = (item.m_nLevel >= node.m_nMinLevel);
            // For example, at level 12 with a minimum of 20, the flag is false and the text shows
            // "12/20" in the unmet color.
            if (item.m_nLevel >= node.m_nMinLevel)
                selfcolor = 4284927232u;
            else
                selfcolor = 4292624962u;
            m_txtNeedLevel.SetText(string.Format(StringManager.GetString("NEED_LEVEL"), item.m_nLevel + "/" + node.m_nMinLevel));
            m_txtNeedLevel.SetDefaultColor(selfcolor);

            //money
            m_bConditionMoney = (RoleInfo.m_uMoney >= node.m_nNeedMoney);
            // Money uses the same comparison and color scheme as the level row. The required
            // amount is shown without the owned amount.
            if (RoleInfo.m_uMoney >= node.m_nNeedMoney)
                selfcolor = 4284927232u;
            else
                selfcolor = 4292624962u;

            m_txtNeedMoney.SetText(node.m_nNeedMoney + "");
            m_txtNeedMoney.SetDefaultColor(selfcolor);
        }
        else
        {
            // This maxed-or-no-condition branch hides both cost slots and resets the money text.
            m_iconItems[0].SetVisible(false);
            m_txtItemNums[0].SetVisible(false);
            m_txtItemNames[0].SetVisible(false);
            m_iconItems[1].SetVisible(false);
            m_txtItemNums[1].SetVisible(false);
            m_txtItemNames[1].SetVisible(false);

            m_txtNeedMoney.SetText("0");
            m_txtNeedMoney.SetDefaultColor(uint.MaxValue);
            m_txtNeedLevel.SetText("");
        }
    }

    /// <summary>
    /// When the get-way panel is closed through this callback, the whole partner main panel closes
    /// too.
    /// </summary>
    void CloseCallBack()
    {
        IGameUI<UIPartnerMain>.Close(false);
    }

    /// <summary>
    /// Scans every formation's partner slot and shows the partner with the lowest tp level, then
    /// starts guide list 61. If no slot resolves to a partner, nothing happens.
    /// </summary>
    internal void ShowTaskPartner()
    {
        string uuid = "";
        uint uLevel = uint.MaxValue;
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
        {
            string uuidtemp = FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner);
            RolePartner.PartnerItem rtp = RolePartner.GetPlayerPartner(uuidtemp);
            // The strict comparison keeps the first of equal levels. For example, levels 3, 1, 1
            // select the second entry.
            if (rtp != null && uLevel > rtp.tplevel)
            {
                uLevel = rtp.tplevel;
                uuid = uuidtemp;
            }
        }

        if (uuid != "" && uLevel != uint.MaxValue)
        {
            ShowBaseInfo(uuid);
            GuideManager.StartGuideList(61u, false);
        }
    }

    UIPanel m_uiPanel = null;

    UIText m_txtName = null;
    UIText m_txtNextName = null;
    UIText m_txtAtk = null;
    UIText m_txtHP = null;
    UIText m_txtPDef = null;
    UIText m_txtMDef = null;
    UIText m_txtAtkNext = null;
    UIText m_txtHPNext = null;
    UIText m_txtPDefNext = null;
    UIText m_txtMDefNext = null;
    UIText m_txtTianFuNext = null;
    UIText m_txtTianFuNextDesc = null;
    UIText m_txtNeedLevel = null;
    UIText m_txtNeedMoney = null;
    UIText m_txtCurAdvanced = null;
    UIText m_txtNextAdvanced = null;
    UIText m_txtLevelTop = null;

    /// <summary>
    /// The six slots match the fixed loops in OnCreate and ShowStars.
    /// </summary>
    UIImage[] m_imageStars = new UIImage[6];

    UIIcon[] m_iconItems = new UIIcon[2];
    UIText[] m_txtItemNums = new UIText[2];
    UIText[] m_txtItemNames = new UIText[2];

    UIButton m_btnOK = null;
    UIText m_txtOK = null;

    UIObject3D m_objPartner = null;
    UIObject3D m_partner3DNext = null;

    UIObject3D m_effectAdvance = null;

    /// <summary>
    /// These flags are written by ShowCost and read by OnButtonAdvanced. The level flag starts
    /// false and the cost and money flags start true.
    /// </summary>
    bool m_bConditionLevel = false;
    bool m_bConditionCost0 = true;
    bool m_bConditionCost1 = true;
    bool m_bConditionMoney = true;
    
    /// <summary>
    /// This value is cached so OnItemChange can call ShowCost without recomputing it.
    /// </summary>
    bool m_bMaxAdvance = false;
    /// <summary>
    /// m_bAdvance and m_fDelayTime drive the animation in OnUpdate, which clears both when it
    /// finishes.
    /// </summary>
    bool m_bAdvance = false;
    float m_fDelayTime = 0;
    uint m_nTpLevel = 0;

    /// <summary>
    /// Set by the reply handler before the level is overwritten, and read by OnUpdate for the
    /// result panel.
    /// </summary>
    int m_nOldTpLevel = 0;
    /// <summary>
    /// An empty value means no partner is shown; OnButtonAdvanced, ShowBaseInfo and ShowCost return
    /// early on it.
    /// </summary>
    string m_strCurPartnerUUID = "";
}
