/// <summary>
/// Drives the cross-server war panel. OnCreate loads the layout, binds buttons, caches widgets and
/// asks ServiceWarManager and BeStrongManager for fresh data before the first ShowInfo, and
/// OnUpdate then runs every frame against server time. UpdateTime turns the 10:00–22:00 daily
/// window into server timestamps in m_fTimeDayBegin and m_fTimeDayEnd. Those fields, with
/// m_fTimeNow, decide in ShowInfo, OnUpdate and OnButtonTarget whether the battle layout or the
/// notice layout applies. ShowInfo fills the player's side and the first target's side, and
/// ShowFightImage with AddNum draws numbers as rows of glyph images that grow on demand.
/// </summary>
internal class UIServiceWar1 : IGameUI<UIServiceWar1>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war1.xml");

        // Each button name must exist in the layout file, because the panel routes its click to
        // the handler bound here.
        m_uiPanel.SetCallBack("btn_close", new UIManager.UICallBackDelegate(OnButtonClose));
        m_uiPanel.SetCallBack("btn_rule", new UIManager.UICallBackDelegate(OnButtonRule));
        m_uiPanel.SetCallBack("btn_rank", new UIManager.UICallBackDelegate(OnButtonRank));
        m_uiPanel.SetCallBack("btn_shop", new UIManager.UICallBackDelegate(OnButtonShop));
        m_uiPanel.SetCallBack("btn_reward", new UIManager.UICallBackDelegate(OnButtonReward));
        m_uiPanel.SetCallBack("btn_stage", new UIManager.UICallBackDelegate(OnButtonStage));

        m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(OnButtonBackMain));
        m_uiPanel.SetCallBack("btn_add_times", new UIManager.UICallBackDelegate(OnButtonAddTimes));
        m_uiPanel.SetCallBack("btn_refresh", new UIManager.UICallBackDelegate(OnButtonRefresh));

        // Widgets are looked up once and cast with as. Each name must exist in the layout with the
        // matching type, since as yields null otherwise and the fields are used later without
        // checks.
        m_txtScore = m_uiPanel.GetObject("txt_score") as UIText;
        m_txtRank = m_uiPanel.GetObject("txt_rank") as UIText;
        m_txtZhanPai = m_uiPanel.GetObject("txt_zhanpai_num") as UIText;
        m_txtBattleTimes = m_uiPanel.GetObject("txt_fight_times") as UIText;
        m_txtOverTimes = m_uiPanel.GetObject("txt_over_time") as UIText;
        // Starts blank. OnUpdate fills it each frame and hides image_over_time while it stays
        // empty.
        m_txtOverTimes.SetText("");
        m_txtStage = m_uiPanel.GetObject("txt_notice_stage") as UIText;

        m_txtRefreshCost = m_uiPanel.GetObject("txt_refresh_cost") as UIText;
        m_txtDiamond = m_uiPanel.GetObject("txt_diamond") as UIText;

        m_txtSelfStage = m_uiPanel.GetObject("txt_self_stage") as UIText;
        m_txtTargetStage = m_uiPanel.GetObject("txt_target_stage") as UIText;

        m_objSelf = m_uiPanel.GetObject("obj_self") as UIObject3D;
        m_txtNameSelf = m_uiPanel.GetObject("txt_name_self") as UIText;

        m_objTarget = m_uiPanel.GetObject("obj_target") as UIObject3D;
        m_txtServerNameTarget = m_uiPanel.GetObject("txt_service_name_target") as UIText;
        m_txtNameTarget = m_uiPanel.GetObject("txt_name_target") as UIText;

        m_imgGetReward = m_uiPanel.GetObject("img_get_reward") as UIImage;
        m_txtGetReward = m_uiPanel.GetObject("txt_get_reward") as UIText;

        m_imgWinTimesRed = m_uiPanel.GetObject("image_reward_red") as UIImage;
        // The red marker follows CheckWinTimesReward when the panel is created.
        // UpdateWinTimesRewardRed re-runs the same check later.
        m_imgWinTimesRed.SetVisible(ServiceWarManager.CheckWinTimesReward());

        // Each of these lists starts with one layout image that serves as both template and first
        // glyph. ShowFightImage clones it for longer numbers and builds the clone names from its
        // name.
        m_listSelfZDL.Add(m_uiPanel.GetObject("img_self_zdl_role_0") as UIImage);
        m_listTargteZDL.Add(m_uiPanel.GetObject("img_target_zdl_role_0") as UIImage);

        // There are five partner slots per side, with name suffixes 0 to 4. Each slot gets its own
        // icon and its own one-image glyph list.
        for (int i = 0; i < 5; ++i)
        {
            m_iconPartnerSelf[i] = m_uiPanel.GetObject("icon_head_self_" + i) as UIIcon;
            m_iconPartnerTarget[i] = m_uiPanel.GetObject("icon_head_target_" + i) as UIIcon;

            m_listSelfPartnerZDL[i] = new System.Collections.Generic.List<UIImage>();
            m_listSelfPartnerZDL[i].Add(m_uiPanel.GetObject("img_self_zdl_" + i) as UIImage);

            m_listTargetPartnerZDL[i] = new System.Collections.Generic.List<UIImage>();
            m_listTargetPartnerZDL[i].Add(m_uiPanel.GetObject("img_target_zdl_" + i) as UIImage);
        }

        // BeginVSAnimation(false) first snaps animated widgets to rest. UpdateTime must run before
        // ShowInfo, because ShowInfo reads m_fTimeNow and the day window to pick the layout.
        ServiceWarManager.SendOpenMsg();
        BeginVSAnimation(false);
        UpdateTime();

        // The request goes out before ShowInfo, which shows a partner's value only when
        // BeStrongManager.m_zdllist already has an entry for that formation position.
        BeStrongManager.SendApplyZDLList();
        ShowInfo();

        // After creation, ShowMoney keeps the two currency texts current on every MoneyChange
        // event.
        RegEvent(EventManager.EventType.MoneyChange, ShowMoney);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Keeping both the previous and the current server time lets the checks below detect a
        // boundary crossed between two frames, however long the frame was.
        m_fTimeBefore = m_fTimeNow;
        m_fTimeNow = RoleInfo.getServerTimeNow();

        // The countdown shows only while the war runs: before the daily window it counts to
        // m_fTimeDayBegin, inside it counts to m_fTimeDayEnd. Example: at 09:30 the delta is 1800
        // seconds, which is passed to ChangeTime.
        if (m_fTimeNow > ServiceWarManager.m_nBeginTime && m_fTimeNow < ServiceWarManager.m_nEndTime)
        {
            if (m_fTimeNow < m_fTimeDayBegin)
            {
                double delta = m_fTimeDayBegin - m_fTimeNow;
                m_txtOverTimes.SetText(StringManager.GetString("SERVICE_WAR_BEGIN_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)delta));
            }
            else if (m_fTimeNow < m_fTimeDayEnd)
            {
                double delta = m_fTimeDayEnd - m_fTimeNow;
                m_txtOverTimes.SetText(StringManager.GetString("SERVICE_WAR_END_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)delta));
            }
            else
            {
                m_txtOverTimes.SetText("");
            }
        }
        else
        {
            m_txtOverTimes.SetText("");
        }

        // The background image follows the text, so it disappears whenever no countdown applies.
        m_uiPanel.SetObjectVisible("image_over_time", m_txtOverTimes.m_strText != "" && m_txtOverTimes.m_strText != null);

        // This fires on the frame where time passes m_nEndTime, for example before = end − 0.4 and
        // now = end + 0.2, and it swaps this panel for UIServiceWarOver1.
        if (m_fTimeBefore <= ServiceWarManager.m_nEndTime && m_fTimeNow > ServiceWarManager.m_nEndTime)
        {
            IGameUI<UIServiceWar1>.Close();
            IGameUI<UIServiceWarOver1>.Instance();
        }

        // When both war times are zero, the panel sends the player back to the main UI.
        if (ServiceWarManager.m_nBeginTime == 0 && ServiceWarManager.m_nEndTime == 0)
        {
            OnButtonBackMain();
        }

        // Crossing the daily opening or closing moment rebuilds the view so ShowInfo switches
        // layouts. A player whose m_nCamp is not above zero is sent instead to the main war panel
        // with camp selection opened on top.
        if ((m_fTimeBefore < m_fTimeDayBegin && m_fTimeNow >= m_fTimeDayBegin) ||
            (m_fTimeBefore <= m_fTimeDayEnd && m_fTimeNow > m_fTimeDayEnd))
        {
            if (ServiceWarManager.m_nCamp > 0)
            {
                ShowInfo();
            }
            else
            {
                IGameUI<UIServiceWar1>.Close();
                IGameUI<UIServiceWarMain>.Instance();
                IGameUI<UIServiceWarSelCamp>.Instance();
            }
        }
        
        // The window is recomputed every frame, so after 22:00 it rolls to the next day and the
        // comparisons above get fresh bounds on the next frame.
        UpdateTime();
    }

    private void OnButtonClose()
    {
        IGameUI<UIServiceWar1>.Close();
        IGameUI<UIServiceWarMain>.Instance();
    }

    private void OnButtonRule()
    {
        UIHelp help = IGameUI<UIHelp>.Instance();
        help.showType(HELP_TYPE.SERVICE_WAR1);
    }

    private void OnButtonRank()
    {
        IGameUI<UIServiceWarRank1>.Instance();
    }

    private void OnButtonShop()
    {
        // Skip type 1 is recorded before Clear empties the open panels, and then the shop opens
        // with E_SERVICE_WAR.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        GameUIManager.Clear();
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_SERVICE_WAR);
    }

    private void ShopCallBack()
    {
        IGameUI<UIServiceWar1>.Instance();
    }

    private void OnButtonReward()
    {
        IGameUI<UIServiceWarEnc1>.Instance();
    }

    private void OnButtonBackMain()
    {
        // Unlike OnButtonShop, which records skip data, this clears both the recorded skip data
        // and the open panels before the main UI is shown.
        GameUIManager.ClearAllSkipData();

        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }

    private void OnButtonAddTimes()
    {
        // The purchase limit is the smaller of the price-list length and the VIP allowance, and
        // the remaining count is that limit minus purchases already made. Example: 5 prices, VIP
        // allowance 3 and 3 bought give 0, so the charge box opens instead of the purchase dialog.
        uint uMaxBuyTimes = System.Math.Min((uint)ServiceWarConfig.m_ListBuyPrice.Count, RoleInfo.m_Vip.m_uKFTimesBuy);
        uint uCanBuyTimes = uMaxBuyTimes - ServiceWarManager.m_uBuyTimes;
        if (uCanBuyTimes == 0)
            PayManager.ShowChargeBox(StringManager.GetString("BUY_LIMIT_TIPS"));
        else
            IGameUI<UIServiceWarAddTimes>.Instance().ShowAddTims(1, BuyTimesCallBack);
    }

    /// <summary>
    /// Receives the count chosen in the purchase dialog and forwards it to ServiceWarManager.
    /// </summary>
    private void BuyTimesCallBack(uint uBuyTimes)
    {
        ServiceWarManager.BuyBattleTims(uBuyTimes);
    }


    private void OnButtonRefresh()
    {
        // A refresh costs m_nRefreshCost diamonds. When the player has fewer, a two-button box
        // opens and PayCallBack receives the index of the pressed button.
        if (RoleInfo.m_uDiamond < ServiceWarConfig.m_nRefreshCost)
        {
            string[] strButtons = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), strButtons, PayCallBack);
        }
        else
        {
            ServiceWarManager.RefreshTargetPlayer();
        }
    }

    private void PayCallBack(int btnIdnex)
    {
        // Index 0 is the first entry of strButtons, the OK button. CANCEL does nothing.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }

    private void OnButtonStage()
    {
        IGameUI<UIServiceWarStage>.Instance();
    }

    /// <summary>
    /// This field is static, so it outlives the panel: reopening with the same first target does
    /// not replay the VS animation.
    /// </summary>
    private static string m_strPreTargetID = "";

    /// <summary>
    /// Called from the target model's click callback, which ShowInfo sets.
    /// </summary>
    private void OnButtonTarget(string strTargetID)
    {
        // The guide step is completed before the empty-ID check, so a click advances guide 86 even
        // when there is no target.
        if (GuideManager.GetGuideListID() == 86)
        {
            GuideManager.CompleteGuide(86);
            GuideManager.StartGuideList(0);
        }
        if (strTargetID == "")
        {
            return;
        }
        // The checks run in this order and only the first failing reason is shown: camp, daily
        // window, level 60, remaining battles (offering a purchase while VIP purchases remain),
        // and then the battle request.
        if (ServiceWarManager.m_nCamp <= 0)
        {
            IGameUI<UIServiceWarSelCamp>.Instance();
        }
        else if (m_fTimeNow < m_fTimeDayBegin || m_fTimeNow > m_fTimeDayEnd)
        {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_OVER1"), 2.0f);
        }
        else if (RoleInfo.m_uLevel < 60)
        {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_LEVEL_LIMIT"), 2.0f);
        }
        else if (ServiceWarManager.m_uBattleTimes == 0)
        {
            if (ServiceWarManager.m_uBuyTimes < RoleInfo.m_Vip.m_uKFTimesBuy)
            {
                IGameUI<UIServiceWarAddTimes>.Instance().ShowAddTims(1, BuyTimesCallBack);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_TIMES_OVER"), 2.0f);
            }
        }
        else
        {
            ServiceWarManager.BeginBattleTarget(strTargetID, 1);
        }
    }

    /// <summary>
    /// Handles MoneyChange and writes the same two texts as the end of ShowInfo.
    /// </summary>
    private void ShowMoney()
    {
        m_txtZhanPai.SetText(GameCommon.changeWan(RoleInfo.m_uZhanPai));
        m_txtDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
    }

    internal void ShowFightTimes()
    {
        m_txtBattleTimes.SetText(StringManager.GetString("SERVICE_WAR_BATTLE_TIMES") + ":" + ServiceWarManager.m_uBattleTimes);
    }


    /// <summary>
    /// Outside the daily window only the stage notice is filled. Inside it, the method fills both
    /// sides, the battle count, the refresh cost and the per-battle reward. Score, rank and
    /// currencies are refreshed in both cases.
    /// </summary>
    internal void ShowInfo()
    {
        uint stage;

        if (m_fTimeNow < m_fTimeDayBegin || m_fTimeNow > m_fTimeDayEnd)
        {
            SwitchShow(false);

            // The stage comes from the player's score through ServiceWarConfig.GetStage. Its text
            // is a NUMBER_ string followed by the stage suffix.
            stage = ServiceWarConfig.GetStage(ServiceWarManager.m_uScore);
            m_txtStage.SetText(StringManager.GetString("NUMBER_" + stage) + StringManager.GetString("SERVICE_WAR_STAGE"));
        }
        else
        {
            SwitchShow(true);

            m_txtBattleTimes.SetText(StringManager.GetString("SERVICE_WAR_BATTLE_TIMES") + ":" + ServiceWarManager.m_uBattleTimes);
            // The colour prefix depends on whether the diamonds cover m_nRefreshCost, which is the
            // same test OnButtonRefresh uses.
            string strCostColor = RoleInfo.m_uDiamond >= ServiceWarConfig.m_nRefreshCost ? "#c00f02a" : "#cff0000";
            m_txtRefreshCost.SetText(strCostColor + ServiceWarConfig.m_nRefreshCost);

            RolePartner.PartnerItem bestPartner = RolePartner.GetRolePartner();

            if (bestPartner != null)
            {
                m_objSelf.Load(bestPartner.m_Config.m_uModelID);
                m_txtNameSelf.SetText(GameCommon.GetQualityColor(bestPartner.GetNameWithoutCH(), bestPartner.m_Config.m_uQuality));

                stage = ServiceWarConfig.GetStage(ServiceWarManager.m_uScore);
                m_txtSelfStage.SetText(StringManager.GetString("NUMBER_" + stage) + StringManager.GetString("SERVICE_WAR_STAGE"));

                ShowFightImage(m_listSelfZDL, RoleInfo.m_uFight, false);
                // Slot i shows formation position i + 1 and takes its value from m_zdllist[i + 1].
                // For example, with a 3-entry list only slots 0 and 1 can show partners, and the
                // rest are unloaded even if occupied.
                for (int i = 0; i < 5; ++i)
                {
                    int posIndex = i + 1;
                    FormationManager.PlayerFormationData formationData = FormationManager.GetFormationPosData(posIndex);

                    if (formationData != null)
                    {
                        RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(formationData.GetPosData(FormationManager.FormationPosType.partner));
                        // continue skips the clearing steps below. Those steps run for an empty
                        // position, a missing partner or a list too short for the position.
                        if (partner != null && posIndex < BeStrongManager.m_zdllist.Count)
                        {
                            m_iconPartnerSelf[i].LoadItem(partner.m_Config);

                            ShowFightImage(m_listSelfPartnerZDL[i], BeStrongManager.m_zdllist[posIndex], true);
                            m_uiPanel.SetObjectVisible("img_self_zdl_bg_" + i, true);
                            continue;
                        }
                    }

                    m_iconPartnerSelf[i].UnLoad();
                    SetZDLVisible(m_listSelfPartnerZDL[i], false);
                    m_uiPanel.SetObjectVisible("img_self_zdl_bg_" + i, false);
                }
            }
            else
            {
                // Without a partner the whole player side is cleared, including its glyphs and all
                // five slots.
                m_objSelf.Destroy();
                m_txtNameSelf.SetText("");
                SetZDLVisible(m_listSelfZDL, false);

                for (int i = 0; i < 5; ++i)
                {
                    m_iconPartnerSelf[i].UnLoad();
                    SetZDLVisible(m_listSelfPartnerZDL[i], false);
                    m_uiPanel.SetObjectVisible("img_self_zdl_bg_" + i, false);
                }
            }

            // Only the first entry of the target list is displayed.
            if (ServiceWarManager.m_TargetPlayerList.Count > 0)
            {
                m_uiPanel.SetObjectVisible("img_zdl_target", true);
                m_uiPanel.SetObjectVisible("txt_get_title", true);
                m_uiPanel.SetObjectVisible("img_get_reward", true);
                m_uiPanel.SetObjectVisible("txt_get_reward", true);
                stKFTargetItem target = ServiceWarManager.m_TargetPlayerList[0];

                if (target != null)
                {
                    string strTargetID = target.playerId;

                    m_objTarget.Load(target.model);
                    // The delegate captures this call's strTargetID, so a click uses the ID from
                    // the ShowInfo call that set it. Each call replaces the callback.
                    m_objTarget.m_pCallBack = delegate()
                    {
                        OnButtonTarget(strTargetID);
                    };

                    m_txtServerNameTarget.SetText(ServiceWarManager.GetServerName(target.gsid, target.servername));
                    m_txtNameTarget.SetText(GameCommon.GetQualityColor(target.name, target.color));

                    stage = ServiceWarConfig.GetStage(target.jifen);
                    m_txtTargetStage.SetText(StringManager.GetString("NUMBER_" + stage) + StringManager.GetString("SERVICE_WAR_STAGE"));

                    if (GuideManager.GuideExist(86))
                    {
                        GuideManager.StartGuideList(86);
                    }

                    ShowFightImage(m_listTargteZDL, target.zdl, false);
                    // formationshow is a ';'-separated list of partnerID-value pairs in slot
                    // order. For example, "1001-5000;1002-4200" fills slots 0 and 1 and unloads
                    // slots 2 to 4. A part without exactly two '-' pieces, or with an unknown
                    // partner, also clears its slot, and both numbers must parse as uint.
                    string[] strFormationItem = target.formationshow.Split(';');
                    for (int i = 0; i < 5; ++i)
                    {

                        if (i < strFormationItem.Length)
                        {
                            string[] strDetail = strFormationItem[i].Split('-');
                            if (strDetail.Length == 2)
                            {
                                uint uPartnerBaseID = uint.Parse(strDetail[0]);
                                uint uZDL = uint.Parse(strDetail[1]);
                                Partner.Config config = Partner.GetPartnerItem(uPartnerBaseID);
                                if (config != null)
                                {
                                    m_iconPartnerTarget[i].LoadItem(config);
                                    ShowFightImage(m_listTargetPartnerZDL[i], uZDL, true);
                                    m_uiPanel.SetObjectVisible("img_target_zdl_bg_" + i, true);
                                    continue;
                                }
                            }
                        }

                        m_iconPartnerTarget[i].UnLoad();
                        SetZDLVisible(m_listTargetPartnerZDL[i], false);
                        m_uiPanel.SetObjectVisible("img_target_zdl_bg_" + i, false);
                    }

                    // The VS intro replays only when no panel animation is running and the first
                    // target differs from the previous one. Otherwise the widgets stay where they
                    // are.
                    if (!m_uiPanel.m_bAnimEnable)
                    {
                        BeginVSAnimation(strTargetID != m_strPreTargetID);
                    }

                    m_strPreTargetID = strTargetID;
                }
            }
            else
            {
                // With no targets, the target side is cleared and the reward hint is hidden,
                // overriding what SwitchShow(true) just made visible.
                m_objTarget.Destroy();
                m_txtServerNameTarget.SetText("");
                m_txtNameTarget.SetText("");
                SetZDLVisible(m_listTargteZDL, false);

                for (int i = 0; i < 5; ++i)
                {
                    m_iconPartnerTarget[i].UnLoad();
                    SetZDLVisible(m_listTargetPartnerZDL[i], false);
                    m_uiPanel.SetObjectVisible("img_target_zdl_bg_" + i, false);
                }
                m_uiPanel.SetObjectVisible("img_zdl_target", false);
                m_uiPanel.SetObjectVisible("txt_get_title", false);
                m_uiPanel.SetObjectVisible("img_get_reward", false);
                m_uiPanel.SetObjectVisible("txt_get_reward", false);
            }

            // m_strFightReward has the form type-id-amount. For example, "2-5-100" looks up reward
            // type 2, id 5 and shows 100. Fewer than three parts, or an unknown item, leaves the
            // previous icon and text in place.
            string[] strReward = ServiceWarConfig.m_strFightReward.Split('-');

            if (strReward.Length >= 3)
            {
                uint uRewardType = uint.Parse(strReward[0]);
                uint uRewardID = uint.Parse(strReward[1]);
                uint uReward = uint.Parse(strReward[2]);

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uRewardID);

                if (rewardItem != null)
                {
                    m_imgGetReward.Load(Item.GetMoneyIcon(rewardItem));

                    m_txtGetReward.SetText(ServiceWarManager.ChangeNumberToString(uReward));
                }

            }
        }

        m_txtScore.SetText(StringManager.GetString("SERVICE_WAR_CUR_SCORE") + ":" + ServiceWarManager.m_uScore);

        // A rank of 0 shows the DUP_RANK_NOMINE string instead of a number.
        if (ServiceWarManager.m_uRank != 0)
            m_txtRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + ServiceWarManager.m_uRank);
        else
            m_txtRank.SetText(StringManager.GetString("SERVICE_WAR_CUR_RANK") + ":" + StringManager.GetString("DUP_RANK_NOMINE"));

        m_txtZhanPai.SetText(GameCommon.changeWan(RoleInfo.m_uZhanPai));
        m_txtDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
    }

    /// <summary>
    /// Widgets of the battle layout follow bOpen and the notice widgets follow !bOpen, so the two
    /// layouts never show at once. All glyph clones are made visible here too, and ShowFightImage
    /// then hides those beyond each number's length.
    /// </summary>
    private void SwitchShow(bool bOpen)
    {
        m_uiPanel.SetObjectVisible("image_capacity_bg0", bOpen);
        m_uiPanel.SetObjectVisible("image_capacity_bg1", bOpen);
        m_uiPanel.SetObjectVisible("image_capacity_bg2", bOpen);

        m_uiPanel.SetObjectVisible("txt_fight_times", bOpen);
        m_uiPanel.SetObjectVisible("btn_add_times", bOpen);
        m_uiPanel.SetObjectVisible("image_diamond", bOpen);
        m_uiPanel.SetObjectVisible("txt_refresh_cost", bOpen);
        m_uiPanel.SetObjectVisible("btn_refresh", bOpen);
        m_uiPanel.SetObjectVisible("txt_refresh", bOpen);

        m_uiPanel.SetObjectVisible("zb_guangquan0", bOpen);
        m_uiPanel.SetObjectVisible("obj_self", bOpen);
        m_uiPanel.SetObjectVisible("txt_name_self", bOpen);
        m_uiPanel.SetObjectVisible("img_self_zdl_role_bg", bOpen);
        m_uiPanel.SetObjectVisible("img_self_zdl_role_0", bOpen);
        m_uiPanel.SetObjectVisible("img_self_stage_bg", bOpen);
        m_uiPanel.SetObjectVisible("img_self_stage_title", bOpen);
        m_uiPanel.SetObjectVisible("txt_self_stage", bOpen);

        m_uiPanel.SetObjectVisible("zb_guangquan1", bOpen);
        m_uiPanel.SetObjectVisible("obj_target", bOpen);
        m_uiPanel.SetObjectVisible("txt_name_target", bOpen);
        m_uiPanel.SetObjectVisible("txt_service_name_target", bOpen);
        m_uiPanel.SetObjectVisible("img_target_zdl_role_bg", bOpen);
        m_uiPanel.SetObjectVisible("img_target_zdl_role_0", bOpen);
        m_uiPanel.SetObjectVisible("img_target_staget_bg", bOpen);
        m_uiPanel.SetObjectVisible("img_target_staget_title", bOpen);
        m_uiPanel.SetObjectVisible("txt_target_stage", bOpen);
        m_uiPanel.SetObjectVisible("txt_get_title", bOpen);
        m_uiPanel.SetObjectVisible("img_get_reward", bOpen);
        m_uiPanel.SetObjectVisible("txt_get_reward", bOpen);

        m_uiPanel.SetObjectVisible("img_bg0", bOpen);
        m_uiPanel.SetObjectVisible("img_bg1", bOpen);
        m_uiPanel.SetObjectVisible("img_bg2", bOpen);
        m_uiPanel.SetObjectVisible("img_bg3", bOpen);
        m_uiPanel.SetObjectVisible("img_bg4", bOpen);
        m_uiPanel.SetObjectVisible("img_bg5", bOpen);
        m_uiPanel.SetObjectVisible("img_bg6", bOpen);

        SetZDLVisible(m_listSelfZDL, bOpen);
        SetZDLVisible(m_listTargteZDL, bOpen);

        for (int i = 0; i < 5; ++i)
        {
            m_uiPanel.SetObjectVisible("img_self_partner_bg_" + i, bOpen);
            m_uiPanel.SetObjectVisible("icon_head_self_" + i, bOpen);
            m_uiPanel.SetObjectVisible("img_self_zdl_bg_" + i, bOpen);
            m_uiPanel.SetObjectVisible("img_self_zdl_" + i, bOpen);

            m_uiPanel.SetObjectVisible("img_target_partner_bg_" + i, bOpen);
            m_uiPanel.SetObjectVisible("icon_head_target_" + i, bOpen);
            m_uiPanel.SetObjectVisible("img_target_zdl_bg_" + i, bOpen);
            m_uiPanel.SetObjectVisible("img_target_zdl_" + i, bOpen);

            SetZDLVisible(m_listSelfPartnerZDL[i], bOpen);
            SetZDLVisible(m_listTargetPartnerZDL[i], bOpen);
        }

        m_uiPanel.SetObjectVisible("img_notice_girl", !bOpen);
        m_uiPanel.SetObjectVisible("img_notice_bg", !bOpen);
        m_uiPanel.SetObjectVisible("txt_notice_open_time0", !bOpen);
        m_uiPanel.SetObjectVisible("txt_notice_open_time1", !bOpen);
        m_uiPanel.SetObjectVisible("txt_notice_stage_title", !bOpen);
        m_uiPanel.SetObjectVisible("txt_notice_stage", !bOpen);
    }

    /// <summary>
    /// Re-runs the check OnCreate used for the red marker, so other code can refresh it.
    /// </summary>
    internal void UpdateWinTimesRewardRed()
    {
        m_imgWinTimesRed.SetVisible(ServiceWarManager.CheckWinTimesReward());
    }

    /// <summary>
    /// Draws uPower as one image per character of ToZDLString. Digits map to the prefix plus the
    /// digit, and the letters w, y, b, m and k each map to their own image. bSmall picks the set:
    /// the digit 7 becomes zb_wz_7 when small or zb_wz_da7 when large. listImageNum must hold its
    /// template image at index 0.
    /// </summary>
    private void ShowFightImage(System.Collections.Generic.List<UIImage> listImageNum, uint uPower, bool bSmall)
    {
        string strFight = GameCommon.ToZDLString(uPower);
        string strResPrefix = bSmall ? "zb_wz_" : "zb_wz_da";
        string strResWan = bSmall ? "zb_wz_wan" : "zb_wz_dawan";
        string strResYi = bSmall ? "zb_wz_yi" : "zb_wz_dayi";
        string strResBillion = bSmall ? "zb_wz_b" : "zb_wz_dab";
        string strResMillion = bSmall ? "zb_wz_m" : "zb_wz_dam";
        string strResThousand = bSmall ? "zb_wz_k" : "zb_wz_dak";

        // Clone names drop the template's last character and append the index. For example,
        // img_self_zdl_role_0 gives img_self_zdl_role_, and the clones become img_self_zdl_role_1,
        // img_self_zdl_role_2 and so on.
        string strName = listImageNum[0].m_strName.Substring(0, listImageNum[0].m_strName.Length - 1);

        for (int i = 0; i < strFight.Length; ++i)
        {
            UIImage curImage = null;
            // The list grows by exactly one image per new character, because i reaches Count at
            // that point. Each clone copies the template's rect, owner, depth, animation and alpha
            // settings, so it animates along with the template.
            if (i >= listImageNum.Count)
            {
                curImage = m_uiPanel.m_ObjectCollection.AddObject(listImageNum[0].m_eType, strName + i, listImageNum[0].m_pOwner, listImageNum[0].m_fDepth) as UIImage;
                curImage.m_Rect.SetRect(listImageNum[0].m_Rect);
                curImage.m_fAnimLength = listImageNum[0].m_fAnimLength;
                curImage.m_fAnimAccel = listImageNum[0].m_fAnimAccel;
                curImage.m_fAnimX = listImageNum[0].m_fAnimX;
                curImage.m_fAnimY = listImageNum[0].m_fAnimY;
                curImage.m_fAnimBackTime = listImageNum[0].m_fAnimBackTime;
                curImage.m_fAnimBackLength = listImageNum[0].m_fAnimBackLength;
                curImage.m_fAlphaStart = listImageNum[0].m_fAlphaStart;
                curImage.m_fAlphaEnd = listImageNum[0].m_fAlphaEnd;
                curImage.m_fAlphaTime = listImageNum[0].m_fAlphaTime;
                listImageNum.Add(curImage);
            }

            UIImage lastImage = i > 0 ? listImageNum[i - 1] : null;

            string strRes = "";
            if (strFight[i] == 'w')
                strRes = strResWan;
            else if (strFight[i] == 'y')
                strRes = strResYi;
            else if (strFight[i] == 'b')
                strRes = strResBillion;
            else if (strFight[i] == 'm')
                strRes = strResMillion;
            else if (strFight[i] == 'k')
                strRes = strResThousand;
            else
                strRes = strResPrefix + strFight[i];

            AddNum(listImageNum, listImageNum[i], lastImage, strRes);
        }

        // Images beyond the string's length are hidden, walking back from the end. For example, 6
        // images for 4 characters hides indexes 5 and 4. The clones are kept for reuse.
        if (listImageNum.Count > strFight.Length)
        {
            for (int i = listImageNum.Count - 1; i >= 0; --i)
            {
                if (i < strFight.Length)
                {
                    break;
                }
                listImageNum[i].SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Lays the glyphs out left to right. Each glyph starts at the previous glyph's right edge, or
    /// at the template's initial X for the first, and all share the template's bottom edge.
    /// </summary>
    private void AddNum(System.Collections.Generic.List<UIImage> listImageNum, UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        float left = (imageLastNum != null ? imageLastNum.m_Rect.m_fRight : listImageNum[0].m_fInitX);
        float bottom = listImageNum[0].m_fInitY + listImageNum[0].m_fInitHeight;

        float width = listImageNum[0].m_fInitWidth;
        float height = listImageNum[0].m_fInitHeight;

        // The size is the render config's UV rect times its texture size; for example, a UV width
        // of 0.05 on a 512-pixel texture gives 25.6. Without a config, the template's initial size
        // is used.
        UIRender pConfig = UIManager.GetRenderConfig(strResName);
        if (pConfig != null)
        {
            width = pConfig.m_rcUV.GetWidth() * pConfig.m_pOwner.m_nWidth;
            height = pConfig.m_rcUV.GetHeight() * pConfig.m_pOwner.m_nHeight;
        }

        imageCurNum.m_Rect.m_fLeft = left;
        imageCurNum.m_Rect.m_fBottom = bottom;
        imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + width;
        // Top is bottom minus height, so glyphs of different heights line up on a common baseline.
        imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - height;
        imageCurNum.InitPosition();

        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName);
    }

    private void SetZDLVisible(System.Collections.Generic.List<UIImage> listImageNum, bool bVisible)
    {
        for (int i = 0; i < listImageNum.Count; ++i)
        {
            listImageNum[i].SetVisible(bVisible);
        }
    }

    /// <summary>
    /// Builds 10:00 and 22:00 on the server's current date and converts each to the timestamp scale
    /// by offsetting from now: stamp = now + (target − dtNow) in seconds. Example: at 23:00 the end
    /// stamp is now − 3600, which has already passed.
    /// </summary>
    private void UpdateTime()
    {
        System.DateTime dtNow = RoleInfo.getServerDateTimeNow();

        System.DateTime dtDayBeginTime = new System.DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 10, 0, 0);
        System.DateTime dtDayEndTime = new System.DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 22, 0, 0);

        m_fTimeNow = RoleInfo.getServerTimeNow();
        m_fTimeDayBegin = m_fTimeNow + (dtDayBeginTime - dtNow).TotalSeconds;
        m_fTimeDayEnd = m_fTimeNow + (dtDayEndTime - dtNow).TotalSeconds;

        // If today's window is over and the war has not ended, both bounds move to tomorrow. For
        // example, at 23:00 the next begin stamp is now + 39600.
        if (m_fTimeNow > m_fTimeDayEnd && m_fTimeNow < ServiceWarManager.m_nEndTime)
        {
            System.DateTime dtTomorrow = dtNow.AddDays(1);
            dtDayBeginTime = new System.DateTime(dtTomorrow.Year, dtTomorrow.Month, dtTomorrow.Day, 10, 0, 0);
            dtDayEndTime = new System.DateTime(dtTomorrow.Year, dtTomorrow.Month, dtTomorrow.Day, 22, 0, 0);

            m_fTimeDayBegin = m_fTimeNow + (dtDayBeginTime - dtNow).TotalSeconds;
            m_fTimeDayEnd = m_fTimeNow + (dtDayEndTime - dtNow).TotalSeconds;
        }

        if (m_fTimeDayBegin > ServiceWarManager.m_nEndTime)
        {
            m_fTimeDayBegin = m_fTimeNow + (dtDayBeginTime - dtNow).TotalSeconds;
            m_fTimeDayEnd = m_fTimeNow + (dtDayEndTime - dtNow).TotalSeconds;
        }
    }

    /// <summary>
    /// true replays the intro: each widget with an animation length moves to its initial position
    /// plus its animation offset and is marked incomplete, and the panel animation restarts from
    /// time 0 on the next frame. false snaps those widgets to their initial positions, marks them
    /// complete and disables the panel animation.
    /// </summary>
    private void BeginVSAnimation(bool bBeginAnim)
    {
        if (bBeginAnim)
        {
            for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (obj.m_fAnimLength > 0)
                {
                    obj.SetPosition(obj.m_fInitX + obj.m_fAnimX, obj.m_fInitY + obj.m_fAnimY);
                    obj.m_bAnimComplete = false;
                }
            }

            m_uiPanel.m_fAnimStartTime = 0f;
            m_uiPanel.m_bAnimEnable = true;
            m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
        }
        else
        {
            for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];

                if (obj.m_fAnimLength > 0)
                {
                    obj.SetPosition(obj.m_fInitX, obj.m_fInitY);
                    obj.m_bAnimComplete = true;
                }
            }
            m_uiPanel.m_bAnimEnable = false;
        }
    }

    private UIPanel m_uiPanel = null;

    private UIText m_txtScore = null;
    private UIText m_txtRank = null;
    private UIText m_txtZhanPai = null;

    private UIText m_txtBattleTimes = null;     //挑战次数
    private UIText m_txtOverTimes = null;

    private UIText m_txtStage = null;

    private UIText m_txtRefreshCost = null;
    private UIText m_txtDiamond = null;

    private UIText m_txtSelfStage = null;
    private UIText m_txtTargetStage = null;

    private UIObject3D m_objSelf = null;
    private UIText m_txtNameSelf = null;

    private UIObject3D m_objTarget = null;
    private UIText m_txtServerNameTarget = null;
    private UIText m_txtNameTarget = null;

    private UIImage m_imgGetReward = null;
    private UIText m_txtGetReward = null;

    private UIImage m_imgWinTimesRed = null;

    /// <summary>
    /// These glyph lists hold the two main values. Index 0 is the layout template, and later
    /// entries are clones added by ShowFightImage.
    /// </summary>
    private System.Collections.Generic.List<UIImage> m_listSelfZDL = new System.Collections.Generic.List<UIImage>();
    private System.Collections.Generic.List<UIImage> m_listTargteZDL = new System.Collections.Generic.List<UIImage>();

    /// <summary>
    /// There is one glyph list per partner slot, each created in OnCreate.
    /// </summary>
    private System.Collections.Generic.List<UIImage>[] m_listSelfPartnerZDL = new System.Collections.Generic.List<UIImage>[5];
    private System.Collections.Generic.List<UIImage>[] m_listTargetPartnerZDL = new System.Collections.Generic.List<UIImage>[5];

    private UIIcon[] m_iconPartnerSelf = new UIIcon[5];
    private UIIcon[] m_iconPartnerTarget = new UIIcon[5];

    /// <summary>
    /// These hold the server time of the current and the previous frame, on the same seconds scale
    /// that UpdateTime adds TotalSeconds to.
    /// </summary>
    private double m_fTimeNow = 0;
    private double m_fTimeBefore = 0;

    /// <summary>
    /// These hold the server timestamps of today's or tomorrow's daily window, as set by
    /// UpdateTime.
    /// </summary>
    private double m_fTimeDayBegin = 0;
    private double m_fTimeDayEnd = 0;
}
