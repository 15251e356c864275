/*
 * Drives a partner panel where the player spends item USE_ITEM_ID to add experience to one of four
 * attribute tracks of the current partner, activates a partner skill and browses master levels.
 * ShowPartner and ShowBaseInfo load the partner's data and fill every row. They then call
 * OnSelectType, which refreshes the selected track's rate tip and per-use cost, and ShowCost
 * caches that track's next-level parameter in m_xPara. OnButtonUse sends CS_PartnerTianming, and
 * OnMessageAdvancedResult compares the reply with the cached partner data before overwriting it,
 * so it can animate gained experience, announce a level-up and, in auto mode, arm m_fDelayTime so
 * that OnUpdate sends the next request. Skill activation follows the same request and reply
 * pattern through OnButtonActive and OnGetActiveResult, using the cost that ShowSkill caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIPartnerXueMai : IGameUI<UIPartnerXueMai>
{
    /// <summary>
    /// Seconds between a non-level-up server reply and the next automatic use request while auto
    /// mode is on.
    /// </summary>
    const float USE_INTERVAL_TIME = 0.1f;
    /// <summary>
    /// Commodity consumed by each use request; its held count is shown and checked against the
    /// per-type cost.
    /// </summary>
    const uint USE_ITEM_ID = 40012;
    const uint ACTIVE_ITEM_ID = 40351;

    protected override void OnCreate()
    {
        // Replies to use requests and skill activation requests arrive through these two handlers,
        // which update the cached partner data and redraw.
        Register((int)MSG.MSG_PARTNER_TIANMING_RESULT, OnMessageAdvancedResult);
        Register((int)MSG.MSG_PARTNER_TIANMING_SKILL_RESULT, OnGetActiveResult);

        m_uiPanel = UIManager.CreatePanel("ui/uipartnerxuemai.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btn_help", OnButtonHelp);
        m_uiPanel.SetCallBack("btn_use", OnButtonUse);
        m_uiPanel.SetCallBack("btn_auto_use", OnButtonAutoUse);
        m_uiPanel.SetCallBack("btn_active", OnButtonActive);
        m_uiPanel.SetCallBack("img_xuemai_master", OnButtonMaster);

        m_uiPanel.SetCallBack("btn_master_open", delegate()
        {
            ShowMasterInfo(true);
        });

        m_uiPanel.SetCallBack("btn_master_close", delegate()
        {
            ShowMasterInfo(false);
        });

        m_uiPanel.SetCallBack("arrow_left", delegate()
        {
            OnTurnParter(true);
        });

        m_uiPanel.SetCallBack("arrow_right", delegate()
        {
            OnTurnParter(false);
        });

        m_btnUse = m_uiPanel.GetObject("btn_use", UIObject.UIObjectType.Button) as UIButton;
        m_btnAutoUse = m_uiPanel.GetObject("btn_auto_use", UIObject.UIObjectType.Button) as UIButton;
        // The auto-use button and its label are only shown when the XUEMAI_TIANMING open limit is
        // reached.
        m_btnAutoUse.SetVisible(OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.XUEMAI_TIANMING));
        m_txtAutoUse = m_uiPanel.GetObject("txt_auto_use", UIObject.UIObjectType.Text) as UIText;
        m_txtAutoUse.SetVisible(OpenLimit.GetOpen((uint)OpenLimit.OPEN_TYPE.XUEMAI_TIANMING));

        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtHasNum = m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text) as UIText;
        m_txtPerCost = m_uiPanel.GetObject("txt_cost_num", UIObject.UIObjectType.Text) as UIText;
        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtMasterLevel = m_uiPanel.GetObject("txt_xuemai_master", UIObject.UIObjectType.Text) as UIText;
        m_txtMasterAttr = m_uiPanel.GetObject("txt_xuemai_master_attr", UIObject.UIObjectType.Text) as UIText;
        m_txtSkillCondition = m_uiPanel.GetObject("txt_skill_condition", UIObject.UIObjectType.Text) as UIText;
        m_txtSkillCost = m_uiPanel.GetObject("txt_skill_cost", UIObject.UIObjectType.Text) as UIText;

        // Builds the four attribute rows; rows 0..3 match selection types 1..4.
        for (int i = 0; i < 4; i++)
        {
            // Copied into a per-iteration local so each row's click closure selects its own type
            // rather than the final value of i.
            uint nType = (uint)(i + 1);
            m_proAttrExp[i] = m_uiPanel.GetObject("pro_exp_" + i, UIObject.UIObjectType.Progress) as UIProgress;
            m_txtAttrName[i] = m_uiPanel.GetObject("txt_attr_name_" + i, UIObject.UIObjectType.Text) as UIText;
            m_txtAttr[i] = m_uiPanel.GetObject("txt_attr_" + i, UIObject.UIObjectType.Text) as UIText;
            m_txtExp[i] = m_uiPanel.GetObject("txt_pro_exp_" + i, UIObject.UIObjectType.Text) as UIText;
            m_txtAddValue[i] = m_uiPanel.GetObject("txt_add_attr_value_" + i, UIObject.UIObjectType.Text) as UIText;
            m_imgAttrExpBg[i] = m_uiPanel.GetObject("image_bg" + i, UIObject.UIObjectType.Image) as UIImage;
            m_imgAttrExpBg[i].m_pCallBack = delegate ()
            {
                OnSelectType(nType);
            };

            // Only three skill description texts exist, so they are fetched for the first three
            // rows only.
            if(i < 3)
            {
                m_txtSkillDesc[i] = m_uiPanel.GetObject("txt_skill_" + i, UIObject.UIObjectType.Text) as UIText;
            }
        }

        m_objPartner = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        // Dragging the 3D partner model turns partners the same way as the arrow buttons do.
        m_objPartner.m_pMoveCallBack = OnTurnParter;
        m_effectAddValue = m_uiPanel.GetObject("effect_add_value", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_effectLevelUp = m_uiPanel.GetObject("effect_level_up", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_effectSelect = m_uiPanel.GetObject("effect_select", UIObject.UIObjectType.Object3D) as UIObject3D;

        m_listMasterInfo = m_uiPanel.GetObject("list_master_info", UIObject.UIObjectType.List) as UIList;
        m_listMasterInfo.m_bRollEnable = false;
        // The master list starts hidden and is only filled when ShowMasterInfo(true) runs.
        m_listMasterInfo.SetVisible(false);

        m_imgActiveCost = m_uiPanel.GetObject("img_skill_cost", UIObject.UIObjectType.Image) as UIImage;

        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
        RegEvent(EventManager.EventType.RefreshCommodity, OnCommodityChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Runs each frame and drives two timers: the auto-use delay armed by OnMessageAdvancedResult,
    /// and the lifetime of the experience-gain effect.
    /// </summary>
    internal override void OnUpdate()
    {
        // The delay only counts while it is positive; once it drops below zero it fires one
        // OnButtonUse and then stays negative, so only the next server reply can arm it again.
        // With a 0.1 delay at 0.03 s per frame, the request goes out on the fourth frame.
        if (m_bAutoUse && m_fDelayTime > 0.0f)
        {
            m_fDelayTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fDelayTime < 0.0f)
            {
                OnButtonUse();
            }
        }

        // Removes the experience-gain effect one second after its last trigger; a new gain before
        // then restarts the timer rather than loading a second effect.
        if (m_effectAddValue.m_RenderInstance != null && m_fEffectTime > 0.0f)
        {
            m_fEffectTime -= Time.deltaTime;
            if (m_fEffectTime < 0.0f)
            {
                m_fEffectTime = 0.0f;
                m_effectAddValue.Destroy();
            }
        }
    }

    /// <summary>
    /// Redraws the current partner when partner data changes elsewhere.
    /// </summary>
    void OnPartnerChange()
    {
        ShowBaseInfo(m_strCurPartnerUUID);
    }

    /// <summary>
    /// Keeps the held-count label current when commodities change; a missing commodity entry shows
    /// x0.
    /// </summary>
    void OnCommodityChange()
    {
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(USE_ITEM_ID);
        if (item != null)
            m_txtHasNum.SetText("x" + item.m_uCount);
        else
            m_txtHasNum.SetText("x0");
    }

    /// <summary>
    /// Selects attribute type nType (1..4) or clears the selection when given 0. It always stops
    /// auto-use, so switching tracks cannot keep spending on the old one. It then refreshes the
    /// rate tip and cost and, through ShowCost, m_xPara.
    /// </summary>
    void OnSelectType(uint nType)
    {
        // Guide step: picking type 2 while guide xuemai05 is current advances the guide to
        // xuemai06.
        if (GuideManager.IsCurrentGuide("xuemai05") && nType == 2)
        {
            GuideManager.StartGuide("xuemai06");
        }

        SetAutoState(false);
        m_nCurSelAttrType = nType;
        int nIndex = (int)nType - 1;
        for (int i = 0; i < 4; i++)
        {
            m_imgAttrExpBg[i].Load(i == nIndex ? "plp_xinxikuang1" : "plp_xinxikuang0", false);
        }

        // With type 0, nIndex is -1, so every frame gets the unselected image and the selection
        // effect is removed.
        if(nIndex >= 0 && nIndex < 4)
        {
            m_effectSelect.m_Rect.SetRect(m_imgAttrExpBg[nIndex].m_Rect);
            m_effectSelect.LoadUIEffect(204);
        }
        else
        {
            m_effectSelect.Destroy();
        }

        ShowRate();
        ShowCost();
    }

    /// <summary>
    /// Collects the partners of UIPartnerMain's current list whose config enables the XUEMAI use
    /// type and opens the partner chooser on the XUEMAI page. Nothing happens if UIPartnerMain has
    /// no instance.
    /// </summary>
    void OnButtonAdd()
    {
        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            List<RolePartner.PartnerItem> selectList = new List<RolePartner.PartnerItem>();
            List<RolePartner.PartnerItem> partnerList = IGameUI<UIPartnerMain>.Instance(false).GetCurPartnerList();

            for (int i = 0; i < partnerList.Count; i ++)
            {
                if (partnerList[i].m_Config.m_nOpenUse[(int)Partner.UseType.XUEMAI] == 1)
                {
                    selectList.Add(partnerList[i]);
                }
            }

            IGameUI<UIChangePartner>.Instance(true).OpenUI((int)UIChangePartner.PartnerPageType.Partner_XUEMAI, "UIPartnerXueMai", selectList);
        }
    }

    /// <summary>
    /// Toggles auto mode with the same preconditions as OnButtonUse. Turning auto on sends the
    /// first request at once, and each later one comes from the reply and OnUpdate. No partner or
    /// max level (m_xPara null) forces auto off, while a missing type only shows a tip.
    /// </summary>
    void OnButtonAutoUse()
    {
        if (m_strCurPartnerUUID == "")
        {
            SetAutoState(false);
        }
        else if(m_nCurSelAttrType == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("XUEMAI_NOT_SEL_TYPE"), 2.0f);
        }
        else if(m_xPara == null)
        {
            TipsManage.ShowTips(StringManager.GetString("XUEMAI_MAX_LEVEL_TIPS"), 2.0f);
            SetAutoState(false);
        }
        else
        {
            SetAutoState(!m_bAutoUse);

            if (m_bAutoUse)
            {
                OnButtonUse();
            }
        }
    }

    /// <summary>
    /// Activates the partner skill using the item ID, count and level limit that ShowSkill cached.
    /// With too few items it opens the get-way window instead. The request is only sent when the
    /// partner's tmlevel has reached the cached limit.
    /// </summary>
    void OnButtonActive()
    {
        if(Item.GetItemCount(m_nActiveUseID) < m_nActiveUseNum)
        {
            ItemCommodity.Config config = ItemCommodity.GetCommodity(m_nActiveUseID);
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);

            return;
        }

        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if(pData != null && pData.tmlevel >= m_nActiveLimit)
        {
            CS_PartnerTmskill data = new CS_PartnerTmskill();
            data.uuid = m_strCurPartnerUUID;
            Network.Send(data);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("XUEMAI_ACTIVE_FAILED"), 2.0f);
        }
    }

    void OnButtonMaster()
    {
        IGameUI<UIXueMaiMaster>.Instance(true).ShowMaster(m_strCurPartnerUUID);
    }

    /// <summary>
    /// Switches the auto label between AUTO_STOP and AUTO_USE. While auto runs it removes the
    /// manual use button's callback, so manual clicks cannot send extra requests on top of the
    /// timed ones. Turning auto off restores the callback.
    /// </summary>
    void SetAutoState(bool bAuto)
    {
        if (bAuto)
        {
            m_txtAutoUse.SetText(StringManager.GetString("AUTO_STOP"));
            m_btnUse.m_pCallBack = null;
        }
        else
        {
            m_txtAutoUse.SetText(StringManager.GetString("AUTO_USE"));
            m_btnUse.m_pCallBack = OnButtonUse;
        }

        m_bAutoUse = bAuto;
    }

    void OnButtonHelp()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.XUEMAI);
    }


    /// <summary>
    /// Sends one experience request for the selected type, or explains why it cannot. It serves
    /// both manual clicks and the auto loop, so every failure path that ends a loop turns auto off.
    /// </summary>
    void OnButtonUse()
    {
        // Reaching this step finishes guide xuemai06: guide 41 is completed and guide list 0 is
        // started.
        if (GuideManager.IsCurrentGuide("xuemai06"))
        {
            GuideManager.CompleteGuide(41);
            GuideManager.StartGuideList(0);
        }

        if (m_strCurPartnerUUID == "")
        {
            SetAutoState(false);
        }
        else if (m_nCurSelAttrType == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("XUEMAI_NOT_SEL_TYPE"), 2.0f);
        }
        else if (m_xPara == null)
        {
            TipsManage.ShowTips(StringManager.GetString("XUEMAI_MAX_LEVEL_TIPS"), 2.0f);
            SetAutoState(false);
        }
        else
        {
            uint uHasNum = 0;
            RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(USE_ITEM_ID);
            if (item != null) uHasNum = item.m_uCount;

            // m_PerUse holds four dash-separated costs, one per type; for example "5-5-10-10" with
            // type 3 gives a cost of 10. If the string does not split into exactly four parts, the
            // cost stays 0.
            string[] nArray = m_xPara.m_PerUse.Split('-');
            uint uCost = 0;
            if (nArray.Length == 4 && m_nCurSelAttrType != 0)
            {
                uCost = uint.Parse(nArray[m_nCurSelAttrType - 1]);
            }

            // The request needs a commodity entry even when the cost is 0. Without enough items,
            // auto stops and the get-way window for USE_ITEM_ID opens.
            if (item != null && uHasNum >= uCost)
            {
                CS_PartnerTianming data = new CS_PartnerTianming();
                data.uuid = m_strCurPartnerUUID;
                data.Type = m_nCurSelAttrType;
                Network.Send(data);
            }
            else
            {
                SetAutoState(false);
                ItemCommodity.Config config = ItemCommodity.GetCommodity(USE_ITEM_ID);
                IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);
            }
        }
    }

    /// <summary>
    /// Handles the server's reply to a use request. Replies for a partner other than the shown one
    /// are ignored. The old cached values in pData are compared with the reply before they are
    /// overwritten, so the steps must stay in this order.
    /// </summary>
    void OnMessageAdvancedResult(GaldevioPacket p)
    {
        SC_PartnerTianming data = new SC_PartnerTianming(p);

        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(data.uuid);

        if (data.uuid == m_strCurPartnerUUID && pData != null)
        {
            uint nMinRefresh = uint.MaxValue;
            uint nMinTarget = uint.MaxValue;

            for(int i = 0; i < 4; i ++)
            {
                // Only the selected type's row is redrawn here; the loop otherwise just gathers
                // minimums.
                if(i == m_nCurSelAttrType - 1)
                {
                    // Set from the pre-reply level here, then replaced with the next-level
                    // parameter by ShowCost at the end of this handler.
                    m_xPara = XueMai.GetPartnerXueMai((int)pData.tmlist[i]);
                    // Progress is measured against the maximum experience of the level after the
                    // new one. When no such level exists, the row shows the full-level text and a
                    // full bar.
                    XueMai.XueMaiParameter xNext = XueMai.GetPartnerXueMai((int)data.tmlist[i] + 1);

                    if (xNext != null)
                    {
                        m_txtExp[i].SetText(data.tmexplist[i] + "/" + xNext.m_nMaxExp);
                        m_proAttrExp[i].SetValue((float)data.tmexplist[i] / xNext.m_nMaxExp);
                    }
                    else
                    {
                        m_txtExp[i].SetText(StringManager.GetString("STARMANJI"));
                        m_proAttrExp[i].SetValue(1.0f);
                    }

                    // The gain effect and sound play only when experience changed without a level
                    // change; a level change is handled below with its own effect.
                    if (pData.tmlist[i] == data.tmlist[i])
                    {
                        if (pData.tmexplist[i] != data.tmexplist[i] && i == m_nCurSelAttrType - 1)
                        {
                            // Places the effect at the bar's filled fraction of its width and at
                            // half its initial height. For example, left 100, width 200 and value
                            // 0.25 give x = 150.
                            float fLeft = m_proAttrExp[i].m_Rect.m_fLeft + m_proAttrExp[i].m_Rect.GetWidth() * m_proAttrExp[i].m_fValue;
                            float fTop = m_proAttrExp[i].m_Rect.m_fTop + m_proAttrExp[i].m_fInitHeight * 0.5f;
                            m_effectAddValue.SetPosition(fLeft, fTop);
                            m_fEffectTime = 1.0f;
                            // An effect that is still alive is reused; only the timer is
                            // restarted.
                            if (m_effectAddValue.m_RenderInstance == null) m_effectAddValue.LoadUIEffect(26);
                            AudioManager.Play("audio/yinxiao_ui_3.wav.audio");
                        }
                    }
                }

                nMinRefresh = Math.Min(nMinRefresh, pData.tmlist[i]);
                nMinTarget = Math.Min(nMinTarget, data.tmlist[i]);
            }

            uint uOldLevel = pData.tmlevel;

            // Copies the reply into the cached partner so that later lookups through RolePartner
            // see the new state.
            pData.tmlevel = (byte)data.tmlevel;
            pData.tmday = data.tmday;
            pData.tmskilllevel = data.tmskilllevel;
            pData.tmlist = data.tmlist;
            pData.tmexplist = data.tmexplist;

            // A level-up (shengji == 1) redraws the whole panel, stops auto mode and shows a tip
            // built from the type name and the new level. Any other reply arms the auto delay,
            // which OnUpdate only acts on while auto is on.
            if (data.shengji == 1 && m_nCurSelAttrType != 0)
            {
                m_effectLevelUp.LoadUIEffect(68);

                ShowBaseInfo(m_strCurPartnerUUID);
                SetAutoState(false);
                int nAttrIndex = (int)m_nCurSelAttrType - 1;
                TipsManage.ShowTips(StringManager.GetString("XUEMAI_ATTR_TYPE" + nAttrIndex) + string.Format(StringManager.GetString("XUEMAI_LEVEL_UP"), data.tmlist[nAttrIndex]), 2.0f);
                AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio");
            }
            else
            {
                m_fDelayTime = USE_INTERVAL_TIME;
            }

            // A rise in the master level (tmlevel) opens the master tips window for the new level.
            if(uOldLevel < data.tmlevel)
            {
                IGameUI<UIGaiZhaoDaShiTips>.Instance(true).ShowMaster((uint)GaiZhaoDaShiOther.TIANMING_MASTER_OPEN, data.tmlevel);
            }

            ShowRate();
            ShowCost();
        }
    }

    /// <summary>
    /// Stores the new skill level from the server and redraws the skill section. The skill level-up
    /// window only opens for levels above 1, so the first activation does not show it.
    /// </summary>
    void OnGetActiveResult(GaldevioPacket p)
    {
        SC_PartnerTmskill data = new SC_PartnerTmskill(p);

        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(data.uuid);

        if (pData != null)
        {
            pData.tmskilllevel = data.tmskilllevel;
            ShowSkill(pData);
            if (pData.tmskilllevel > 1)
            {
                IGameUI<UISkillLevelUp>.Instance(true).ShowSkill(pData);
            }
        }
    }

    /// <summary>
    /// Asks UIPartnerMain to move to the neighbouring partner; a true argument maps to TurnLeft and
    /// false to TurnRight. If the current uuid differs after the call, auto-use is stopped so it
    /// does not continue on another partner.
    /// </summary>
    void OnTurnParter(bool bRight)
    {
        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            string uuid = m_strCurPartnerUUID;
            if (bRight) IGameUI<UIPartnerMain>.Instance(false).TurnLeft();
            else IGameUI<UIPartnerMain>.Instance(false).TurnRight();

            if(uuid != m_strCurPartnerUUID)
            {
                SetAutoState(false);
            }
        }
    }

    /// <summary>
    /// Entry point for showing a partner; the flags control whether each turn arrow is visible.
    /// </summary>
    internal void ShowPartner(string uuid, bool bTutnLeft, bool bTutnRight)
    {
        m_uiPanel.SetObjectVisible("arrow_left", bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right", bTutnRight);
        
        ShowBaseInfo(uuid);
    }

    /// <summary>
    /// Called before m_strCurPartnerUUID is updated, so the early return skips reloading when the
    /// partner has not changed.
    /// </summary>
    void ShowPartnerModel(RolePartner.PartnerItem pData)
    {
        if (pData.uuid == m_strCurPartnerUUID)
        {
            return;
        }
        else
        {
            // Three specific config IDs are shown through UI effects with vertical alignment 1,
            // while all others load their model ID with alignment 2.
            if (pData.m_Config.m_uID == 24511)
            {
                m_objPartner.LoadUIEffect(85);
                m_objPartner.m_nAlignY = 1;
            }
            else if (pData.m_Config.m_uID == 24521)
            {
                m_objPartner.LoadUIEffect(86);
                m_objPartner.m_nAlignY = 1;
            }
            else if (pData.m_Config.m_uID == 24531)
            {
                m_objPartner.LoadUIEffect(87);
                m_objPartner.m_nAlignY = 1;
            }
            else
            {
                m_objPartner.Load(pData.m_Config.m_uModelID);
                m_objPartner.m_nAlignY = 2;
            }

            m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pData.tplevel, pData.m_Config.m_uID));
        }
    }

    /// <summary>
    /// Redraws everything for the given partner and makes it current. An empty uuid or an unknown
    /// partner leaves the panel as it is, apart from closing the master info.
    /// </summary>
    internal void ShowBaseInfo(string uuid)
    {
        if(uuid != "")
        {
            RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
            if (pData != null)
            {
                // The gain effect belongs to the previous partner's bar, so it is removed when the
                // partner changes.
                if(uuid != m_strCurPartnerUUID)
                {
                    m_effectAddValue.Destroy();
                }

                ShowPartnerModel(pData);
                
                m_strCurPartnerUUID = uuid;
                m_txtName.SetText(GameCommon.GetQualityColor(pData.GetName(), pData.m_Config.m_uQuality));

                m_txtHasNum.SetText("x" + Item.GetItemCount(USE_ITEM_ID));

                for (int i = 0; i < 4; i ++)
                {
                    // A row whose current level has no config is left untouched. When a next level
                    // exists, the bonus is shown with the increase to the next level in green; for
                    // example, 10 at this level and 15 at the next shows "+10%(+5%)".
                    XueMai.XueMaiParameter xCfg = XueMai.GetPartnerXueMai((int)pData.tmlist[i]);
                    if(xCfg != null)
                    {
                        XueMai.XueMaiParameter xNext = XueMai.GetPartnerXueMai((int)pData.tmlist[i] + 1);
                        if(xNext != null)
                        {
                            m_proAttrExp[i].SetValue((float)pData.tmexplist[i] / xNext.m_nMaxExp);
                            m_txtExp[i].SetText(pData.tmexplist[i] + "/" + xNext.m_nMaxExp);
                            m_txtAttrName[i].SetText(StringManager.GetString("XUEMAI_ATTR_TYPE" + i) + "LV." + pData.tmlist[i] + ":");
                            m_txtAttr[i].SetText("+" + xCfg.m_nAttrAdd[i] + "%#c7ef44c(+" + (xNext.m_nAttrAdd[i] - xCfg.m_nAttrAdd[i]) + "%)#C");
                            m_txtAddValue[i].SetText(xCfg.m_nAttrAdd[i] + "%");
                            m_uiPanel.SetObjectVisible("effect_up" + i, true);
                        }
                        else
                        {
                            m_proAttrExp[i].SetValue(1.0f);
                            m_txtAttrName[i].SetText(StringManager.GetString("XUEMAI_ATTR_TYPE" + i) + "LV." + pData.tmlist[i] + ":");
                            m_txtAttr[i].SetText("+" + xCfg.m_nAttrAdd[i] + "%");
                            m_txtAddValue[i].SetText(xCfg.m_nAttrAdd[i] + "%");
                            m_txtExp[i].SetText(StringManager.GetString("STARMANJI"));
                            m_uiPanel.SetObjectVisible("effect_up" + i, false);
                        }
                    }
                }

                // Master level line, plus the four master bonuses taken in order from the
                // dash-separated m_MasterAttr of the config at tmlevel.
                m_txtMasterLevel.SetText(StringManager.GetString("XUEMAI_MASTER") + ":" + string.Format(StringManager.GetString("LEVEL_JI"), pData.tmlevel));

                XueMai.XueMaiParameter xMaster = XueMai.GetPartnerXueMai(pData.tmlevel);
                if(xMaster != null)
                {
                    string[] nAttrArray = xMaster.m_MasterAttr.Split('-');
                    string strTemp = StringManager.GetString("CUR_HP") + "+" + nAttrArray[0] + "% ";
                    strTemp = strTemp + StringManager.GetString("CUR_ATTC") + "+" + nAttrArray[1] + "% ";
                    strTemp = strTemp + StringManager.GetString("CUR_PDEF") + "+" + nAttrArray[2] + "% ";
                    strTemp = strTemp + StringManager.GetString("CUR_MDEF") + "+" + nAttrArray[3] + "%";

                    m_txtMasterAttr.SetText(strTemp);
                }
                else
                {
                    m_txtMasterAttr.SetText("");
                }

                // OnSelectType runs last because it reads the freshly set current uuid for the
                // rate and cost, and it also stops auto mode.
                ShowSkill(pData);

                OnSelectType(m_nCurSelAttrType);
            }
        }

        ShowMasterInfo(false);
    }

    /// <summary>
    /// Caches the selected type's next-level parameter in m_xPara and shows its cost, in red when
    /// it exceeds the held count. At max level m_xPara becomes null, which OnButtonUse and
    /// OnButtonAutoUse treat as the max-level case, and the cost text keeps its previous content.
    /// </summary>
    void ShowCost()
    {
        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (pData != null)
        {
            if (m_nCurSelAttrType != 0)
            {
                int nIndex = (int)m_nCurSelAttrType - 1;
                m_xPara = XueMai.GetPartnerXueMai((int)pData.tmlist[nIndex] + 1);

                if (m_xPara != null)
                {
                    string[] aCost = m_xPara.m_PerUse.Split('-');
                    uint uCost = uint.Parse(aCost[nIndex]);
                    string color = uCost > Item.GetItemCount(USE_ITEM_ID) ? "#cdc4242" : "#cffffff";
                    m_txtPerCost.SetText(color + "x" + aCost[nIndex]);
                }
            }
        }
    }

    /// <summary>
    /// The activation section uses the config at the current skill level. It is only shown when
    /// that config has a nonzero skill limit and m_SkillUse is not "0". Elements 1 and 2 of the
    /// dash-separated m_SkillUse become the item ID and count that OnButtonActive checks.
    /// </summary>
    void ShowSkill(RolePartner.PartnerItem pData)
    {
        XueMai.XueMaiParameter xCondition = XueMai.GetPartnerXueMai((int)pData.tmskilllevel);

        if(xCondition != null && xCondition.m_nSkillLimit != 0 && xCondition.m_SkillUse != "0")
        {
            string[] nUse = xCondition.m_SkillUse.Split('-');
            m_nActiveUseID = uint.Parse(nUse[1]);
            m_nActiveUseNum = uint.Parse(nUse[2]);
            m_nActiveLimit = (uint)xCondition.m_nSkillLimit;
            uint uCount = Item.GetItemCount(m_nActiveUseID);
            // Green when the condition is met and red otherwise, both for the item count and for
            // the tmlevel requirement.
            string colorCost = uCount >= m_nActiveUseNum ? "#c66cd00" : "#cdc4242";
            string color = pData.tmlevel >= m_nActiveLimit ? "#c66cd00" : "#cdc4242";
            m_txtSkillCondition.SetText(string.Format(color + StringManager.GetString("XUEMAI_SKILL_LIMIT"), m_nActiveLimit));
            m_txtSkillCost.SetText(colorCost + uCount + "/" + m_nActiveUseNum);
            m_uiPanel.SetObjectVisible("img_skill_cost", true);
            m_uiPanel.SetObjectVisible("btn_active", true);
            m_uiPanel.SetObjectVisible("txt_active", true);
        }
        else
        {
            m_txtSkillCondition.SetText("");
            m_txtSkillCost.SetText("");
            m_uiPanel.SetObjectVisible("img_skill_cost", false);
            m_uiPanel.SetObjectVisible("btn_active", false);
            m_uiPanel.SetObjectVisible("txt_active", false);
        }

        // Up to three dash-separated skill IDs from the partner config each fill one description.
        // Slots with no ID or no skill data are cleared.
        string[] nSkillArray = pData.m_Config.m_strSkillIDs.Split('-');

        for (int i = 0; i < 3; i++)
        {
            if(i < nSkillArray.Length)
            {
                int nSkillID = int.Parse(nSkillArray[i]);
                SkillConfig.SkillDesc skillCur = SkillConfig.GetSkillDesc(nSkillID, (int)pData.tmskilllevel);
                SkillConfig.SkillDesc skillMin = SkillConfig.GetSkillDesc(nSkillID, 1);
                if (skillCur != null && skillMin != null)
                {
                    // Shows the attack bonus gained over level 1. Below skill level 6, the
                    // increase the next level would add is appended with one decimal.
                    string strText = skillCur.m_strName + "Lv." + skillCur.m_nSkillLevel + "#C" + StringManager.GetString("XUEMAI_SKILL_DESC2") + (skillCur.m_fAtkPara - skillMin.m_fAtkPara) + "%";

                    if (pData.tmskilllevel < 6)
                    {
                        SkillConfig.SkillDesc skillNext = SkillConfig.GetSkillDesc(nSkillID, (int)pData.tmskilllevel + 1);
                        if(skillNext != null)
                        {
                            float fOff = skillNext.m_fAtkPara - skillCur.m_fAtkPara;

                            strText += "#c7ef44c+(" + fOff.ToString("f1") + "%)#C";
                        }
                    }

                    m_txtSkillDesc[i].SetText(strText);

                    continue;
                }
            }

            m_txtSkillDesc[i].SetText("");
        }
    }

    /// <summary>
    /// Shows the base tip and, when a type is selected and a next level exists, the success-rate
    /// wording for the current experience. At max level or with no selection, only the base tip is
    /// shown.
    /// </summary>
    void ShowRate()
    {
        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);

        if (pData != null && m_nCurSelAttrType != 0)
        {
            int nType = (int)m_nCurSelAttrType - 1;
            XueMai.XueMaiParameter xPara = XueMai.GetPartnerXueMai((int)pData.tmlist[nType] + 1);

            if (xPara != null)
            {
                m_txtTips.SetText(StringManager.GetString("XUEMAI_TIPS") + "," + string.Format(StringManager.GetString("XUEMAI_CUR_GAILV"), GetLevelUpGaiLv(xPara, pData.tmexplist[nType])));

                return;
            }
        }

        m_txtTips.SetText(StringManager.GetString("XUEMAI_TIPS"));
    }

    /// <summary>
    /// Turns experience into a rate label. Experience is taken as a percentage of the next level's
    /// max, and m_strGaiLv entries 3 down to 0 (each "threshold|value") are scanned for the first
    /// threshold that percentage strictly exceeds. For example, 60 of 200 is 30%; with thresholds
    /// 0, 25, 50, 75, entry 1 matches and XUEMAI_RATE1 is returned.
    /// </summary>
    string GetLevelUpGaiLv(XueMai.XueMaiParameter xPara, uint uCurExp)
    {
        if(xPara != null)
        {
            double dExp = (double)uCurExp / xPara.m_nMaxExp * 100;
            int nLen = xPara.m_strGaiLv.Length;

            if (nLen >= 4)
            {
                for (int i = 3; i >= 0; i--)
                {
                    string[] strOne = xPara.m_strGaiLv[i].Split('|');

                    if (strOne.Length == 2)
                    {
                        double dExpLimit = Convert.ToDouble(strOne[0]);

                        if (dExp > dExpLimit)
                        {
                            return StringManager.GetString("XUEMAI_RATE" + i);
                        }
                    }
                }
            }
        }

        // Fewer than four entries, no entry exceeded or a null parameter all fall back to
        // XUEMAI_RATE0; at zero experience a threshold of 0 is not exceeded either.
        return StringManager.GetString("XUEMAI_RATE0");
    }

    /// <summary>
    /// Opens or closes the master level list. Opening adds one line for each configured level from
    /// 1 to 10, in gold when reached by tmlevel and grey otherwise. Each line's text runs
    /// MasterTextRenderCallBack once it is rendered, which moves the surrounding frame. Closing
    /// puts the list and frame pieces back at their initial positions, so reopening starts from a
    /// clean layout.
    /// </summary>
    internal void ShowMasterInfo(bool bShow)
    {
        if (bShow)
        {
            m_listMasterInfo.SetVisible(true);
            m_listMasterInfo.Clear();

            RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
            if (pData != null)
            {
                for(int i = 1; i <= 10; i ++)
                {
                    XueMai.XueMaiParameter xMaster = XueMai.GetPartnerXueMai(i);
                    if (xMaster != null)
                    {
                        string[] nAttrArray = xMaster.m_MasterAttr.Split('-');
                        string strTemp = StringManager.GetString("XUEMAI_MASTER") + "lv." + i + ":";
                        strTemp = strTemp + StringManager.GetString("XUEMAI_ALL_ATTR") + "+" + nAttrArray[0] + "%";

                        UIList.Element line = m_listMasterInfo.AddLine();

                        UIText txt = line.m_Collection.GetObject("txt_master_info", UIObject.UIObjectType.Text) as UIText;
                        // The line is stored on the text so the render callback can grow that
                        // line's size.
                        txt.m_pParseCallBack = MasterTextRenderCallBack;
                        txt.m_UserData = line;

                        txt.SetText(strTemp);
                        txt.SetDefaultColor(i <= pData.tmlevel ? 0xffffe53a : 0x00b4b2b3);
                    }
                }
            }

            for (int i = 0; i < 9; i++)
            {
                m_uiPanel.SetObjectVisible("im_master_info" + i, true);
            }

            m_uiPanel.SetObjectVisible("btn_master_close", true);
            m_uiPanel.SetObjectVisible("image_master_close", true);
            m_uiPanel.SetObjectVisible("txt_master_close", true);

            m_uiPanel.SetObjectVisible("btn_master_open", false);
            m_uiPanel.SetObjectVisible("image_master_open", false);
            m_uiPanel.SetObjectVisible("txt_master_open", false);

        }
        else
        {
            m_listMasterInfo.SetVisible(false);
            m_listMasterInfo.Clear();
            // Undoes the upward shifts made by MasterTextRenderCallBack by restoring each piece's
            // initial top and recomputing its bottom from the initial height.
            m_listMasterInfo.m_Rect.m_fTop = m_listMasterInfo.m_fInitY;

            UIObject uiObject = null;

            for (int i = 0; i < 9; i++)
            {
                uiObject = m_uiPanel.GetObject("im_master_info" + i, UIObject.UIObjectType.Image);
                if (uiObject != null)
                {
                    uiObject.m_bVisible = false;
                    uiObject.m_Rect.m_fTop = uiObject.m_fInitY;
                    uiObject.m_Rect.m_fBottom = uiObject.m_Rect.m_fTop + uiObject.m_fInitHeight;
                }
            }

            uiObject = m_uiPanel.GetObject("btn_master_close", UIObject.UIObjectType.Button);
            if (uiObject != null)
            {
                uiObject.m_bVisible = false;
                uiObject.m_Rect.m_fTop = uiObject.m_fInitY;
                uiObject.m_Rect.m_fBottom = uiObject.m_Rect.m_fTop + uiObject.m_fInitHeight;
            }

            uiObject = m_uiPanel.GetObject("image_master_close", UIObject.UIObjectType.Image);
            if (uiObject != null)
            {
                uiObject.m_bVisible = false;
                uiObject.m_Rect.m_fTop = uiObject.m_fInitY;
                uiObject.m_Rect.m_fBottom = uiObject.m_Rect.m_fTop + uiObject.m_fInitHeight;
            }

            uiObject = m_uiPanel.GetObject("txt_master_close", UIObject.UIObjectType.Text);
            if (uiObject != null)
            {
                uiObject.m_bVisible = false;
                uiObject.m_Rect.m_fTop = uiObject.m_fInitY;
                uiObject.m_Rect.m_fBottom = uiObject.m_Rect.m_fTop + uiObject.m_fInitHeight;
            }

            m_uiPanel.SetObjectVisible("btn_master_open", true);
            m_uiPanel.SetObjectVisible("image_master_open", true);
            m_uiPanel.SetObjectVisible("txt_master_open", true);
        }
    }

    /// <summary>
    /// Runs once per master line after its text is measured, and clears itself so it cannot run
    /// again for that text. The line grows by the rendered height beyond one font row. Then the
    /// whole frame moves up by that line's full size, so after every line is rendered the frame has
    /// risen by the sum of all line heights.
    /// </summary>
    void MasterTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element line = (UIList.Element)txtInfo.m_UserData;

        txtInfo.m_pParseCallBack = null;
        float fOffset = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        line.m_fSize += fOffset;
        float fMoveOffset = line.m_fSize;

        for (int i = 0; i < 6; i++)
        {
            // Images 0-2 move up as a whole, while images 3-5 only raise their top and so stretch
            // to cover the longer list.
            UIImage infoImage = m_uiPanel.GetObject("im_master_info" + i, UIObject.UIObjectType.Image) as UIImage;
            infoImage.m_bVisible = true;
            infoImage.m_Rect.m_fTop -= fMoveOffset;

            if (i < 3)
            {
                infoImage.m_Rect.m_fBottom -= fMoveOffset;
            }
        }

        UIButton closeButton = m_uiPanel.GetObject("btn_master_close", UIObject.UIObjectType.Button) as UIButton;
        closeButton.m_Rect.m_fTop -= fMoveOffset;
        closeButton.m_Rect.m_fBottom -= fMoveOffset;

        UIImage closeImage = m_uiPanel.GetObject("image_master_close", UIObject.UIObjectType.Image) as UIImage;
        closeImage.m_Rect.m_fTop -= fMoveOffset;
        closeImage.m_Rect.m_fBottom -= fMoveOffset;

        UIText closeText = m_uiPanel.GetObject("txt_master_close", UIObject.UIObjectType.Text) as UIText;
        closeText.m_Rect.m_fTop -= fMoveOffset;
        closeText.m_Rect.m_fBottom -= fMoveOffset;

        // The panel mesh is rebuilt after the rectangles change, and then the list's size and
        // scroll range are recomputed from its new height.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        m_listMasterInfo.m_Rect.m_fTop -= fMoveOffset;
        m_listMasterInfo.m_fListSize = m_listMasterInfo.m_Rect.GetHeight();
        m_listMasterInfo.m_Scroll.m_fSliderRange = m_listMasterInfo.m_Rect.GetHeight();
        m_listMasterInfo.AdjustSize();
    }

    /// <summary>
    /// Opens the info window for an item config; unknown IDs do nothing.
    /// </summary>
    void OnClickItem(uint nID)
    {
        Item.Config itemCfg = Item.GetItem(nID);
        if (itemCfg != null)
            IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(itemCfg, 0, 0);
    }

    /// <summary>
    /// Returns false when any attribute below level 20 has experience above zero, and true
    /// otherwise, including when there is no current partner.
    /// </summary>
    internal bool CheckCanLevel()
    {
        RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (pData != null)
        {
            for (int i = 0; i < 4; i++)
            {
                if (pData.tmlist[i] < 20 && pData.tmexplist[i] != 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    UIPanel m_uiPanel = null;
    UIText m_txtName = null;
    UIText[] m_txtAttrName = new UIText[4];
    UIText[] m_txtAttr = new UIText[4];
    UIText[] m_txtExp = new UIText[4];
    UIText[] m_txtAddValue = new UIText[4];
    UIText m_txtMasterLevel = null;
    UIText m_txtMasterAttr = null;
    UIText m_txtSkillCondition = null;
    UIText m_txtSkillCost = null;
    UIText[] m_txtSkillDesc = new UIText[3];
    UIText m_txtHasNum = null;
    UIText m_txtPerCost = null;
    UIText m_txtTips = null;
    UIText m_txtAutoUse = null;
    UIProgress[] m_proAttrExp = new UIProgress[4];
    UIImage[] m_imgAttrExpBg = new UIImage[4];
    UIButton m_btnUse = null;

    UIButton m_btnAutoUse = null;
    UIObject3D m_objPartner = null;
    UIObject3D m_effectAddValue = null;
    UIObject3D m_effectLevelUp = null;
    UIObject3D m_effectSelect = null;
    UIList m_listMasterInfo = null;
    UIImage m_imgActiveCost = null;

    float m_fDelayTime = 0.0f;
    float m_fEffectTime = 0.0f;
    bool m_bAutoUse = false;

    /// <summary>
    /// Parameter of the next level for the selected type, set by ShowCost; null means that type is
    /// at max level or nothing was computed yet.
    /// </summary>
    XueMai.XueMaiParameter m_xPara = null;
    /// <summary>
    /// Empty means no partner is shown, and every action then does nothing or stops auto mode.
    /// </summary>
    string m_strCurPartnerUUID = "";
    /// <summary>
    /// Selected attribute type, 1..4, where 0 means none; it starts at 1, so the first partner
    /// shown has type 1 selected.
    /// </summary>
    uint m_nCurSelAttrType = 1;
    /// <summary>
    /// Activation item ID, count and required tmlevel, cached by ShowSkill for OnButtonActive.
    /// </summary>
    uint m_nActiveUseID = 0;
    uint m_nActiveUseNum = 0;
    uint m_nActiveLimit = 0;
}
