/*
 * Builds and refreshes the panel for one boss activity. OnCreate loads the layout, wires button
 * callbacks by widget name, caches widget references and hides the reward slots, then calls
 * ShowUI. ShowUI reads shared static state from QmdjManager and the boss record from
 * FormationActConfig. It fills in the name, descriptions, recommended power, reward icons, the
 * boss model and its alive or dead look, then calls UpdateProBox for the three progress chests.
 * Most clicks open other panels through IGameUI<T>.Instance(), while the challenge button sends a
 * network request and records which monster was fought.
 */
using System;
using System.Collections.Generic;

class UIQimenmain : IGameUI<UIQimenmain>
    {
        /// <summary>
        /// Every other widget field is looked up from this panel in OnCreate, so those fields stay
        /// null until OnCreate runs, and OnDestroy releases the whole panel.
        /// </summary>
        internal UIPanel m_uiPanel = null;
        UIText m_bossName = null;
        UIObject3D m_bossModel = null;
        UIImage m_deadFlag = null;
        UIButton m_shopBtn = null;
        UIImage m_choujiangRed = null;
        UIProgress m_timesPro = null;
        /// <summary>
        /// The three chest arrays run parallel by index: slot i pairs button boxi, count text numi,
        /// effect effect_can_geti and FormationActConfig.m_LuckyChestList[i].
        /// </summary>
        UIButton[] m_extraRewards = new UIButton[3];
        UIText[] m_extraRewardNum = new UIText[3];
        UIObject3D[] m_canGetEfcs = new UIObject3D[3];
        /// <summary>
        /// These are four reward slots, parallel by index; ShowUI fills one slot for each entry in
        /// the boss reward string and hides the rest.
        /// </summary>
        UIImage[] m_jlBgImgs = new UIImage[4];
        UIIcon[] m_jlIcons = new UIIcon[4];
        UIText[] m_jlCountTxts = new UIText[4];
        UIButton m_challengeBtn = null;
        UIText m_tuijianPower = null;
        UIText m_desc = null;
        UIText m_desc2 = null;
        protected override void OnCreate()
        {
            m_uiPanel = UIManager.CreatePanel("ui/uiqimendunjia.xml");
            m_uiPanel.SetCallBack("btnclose", OnClickClose);
            m_uiPanel.SetCallBack("helpbtn", OnClickHelp);
            m_uiPanel.SetCallBack("btn_shop", OnClickShop);
            m_uiPanel.SetCallBack("btn_baozang", OnClickChoujiang);
            m_uiPanel.SetCallBack("tiaozhan", OnButtonTiaoZhan);

            m_uiPanel.SetCallBack("btn_home", OnButtonBackMain);

            // Widget names passed to GetObject have to match names in the layout file loaded
            // above.
            m_challengeBtn = (UIButton)m_uiPanel.GetObject("tiaozhan", UIObject.UIObjectType.Button);
            m_choujiangRed = (UIImage)m_uiPanel.GetObject("baozang_red", UIObject.UIObjectType.Image);
            m_shopBtn = (UIButton)m_uiPanel.GetObject("btn_shop", UIObject.UIObjectType.Button);
            m_bossName = (UIText)m_uiPanel.GetObject("boss_name", UIObject.UIObjectType.Text);
            m_bossModel = (UIObject3D)m_uiPanel.GetObject("boss_model", UIObject.UIObjectType.Object3D);
            m_deadFlag = (UIImage)m_uiPanel.GetObject("dead_flag", UIObject.UIObjectType.Image);
            m_tuijianPower = (UIText)m_uiPanel.GetObject("zhandouli", UIObject.UIObjectType.Text);
            m_desc = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);
            m_desc2 = (UIText)m_uiPanel.GetObject("tips1", UIObject.UIObjectType.Text);
           
            m_timesPro = (UIProgress)m_uiPanel.GetObject("cj_pro", UIObject.UIObjectType.Progress);
            for (int i = 0; i < m_extraRewards.Length; ++i)
            {
                // Names are built from the loop index, so chest 0 binds box0, num0 and
                // effect_can_get0.
                m_extraRewards[i] = (UIButton)m_uiPanel.GetObject("box" + i, UIObject.UIObjectType.Button);
                m_extraRewardNum[i] = (UIText)m_uiPanel.GetObject("num" + i, UIObject.UIObjectType.Text);
                m_canGetEfcs[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i, UIObject.UIObjectType.Object3D);
            }

            for (int i = 0; i < 4; i++)
            {
                m_jlBgImgs[i] = (UIImage)m_uiPanel.GetObject("common_kuang" + i, UIObject.UIObjectType.Image);
                m_jlIcons[i] = (UIIcon)m_uiPanel.GetObject("jiangli" + i, UIObject.UIObjectType.Icon);
                m_jlCountTxts[i] = (UIText)m_uiPanel.GetObject("jl_num" + i, UIObject.UIObjectType.Text);
                // Slots start hidden, so only the ones ShowUI fills become visible.
                m_jlBgImgs[i].SetVisible(false);
                m_jlIcons[i].SetVisible(false);
                m_jlCountTxts[i].SetVisible(false);
            }
            
            // ShowUI runs only after every widget field is cached, because it writes to all of
            // them.
            ShowUI();

            // ShowUI ends with the same currency bar setup, so the bar is shown again and
            // reattached to this panel on every refresh.
            List<UIMoneyInfoList.MoneyType> moneyType = new List<UIMoneyInfoList.MoneyType>();
            moneyType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyType, 200, 0, true);
            IGameUI<UIMoneyInfoList>.Instance().SetParentPanel(m_uiPanel);
        }

        protected override void OnDestroy()
        {
            m_uiPanel.Destroy();
        }

        internal override void OnUpdate()
        {
        }

        internal void ShowUI()
        {
            m_tuijianPower.SetText(GameCommon.changeWan(QmdjManager.m_tuijianPower));

            /* 红点信息 */
            m_choujiangRed.SetVisible(QmdjManager.IsShowRed());
            m_shopBtn.SetVisible(QmdjManager.m_shopOpen);

            /* boss信息 */
            uint act_id = QmdjManager.m_monsterId;
            // The boss name, both descriptions, the reward string and the model id all come from
            // this single record, looked up by QmdjManager.m_monsterId.
            FormationActConfig.FormationActData data = FormationActConfig.GetData(act_id);
            m_bossName.SetText(data.m_name);
            m_desc.SetText(data.m_desc1);
            m_desc2.SetText(data.m_desc2);
            
            /* boss 奖励 */
            {
                // Rewards are separated by ';' and each one reads type-itemId-count. For example,
                // 1-1001-5 shows the item for type 1 and id 1001 with the text x5. Entry i fills
                // slot i, and there are four slots.
                string[] exps = data.m_reward.Split(';');
                for (int i = 0; i < exps.Length; i++)
                {
                    m_jlBgImgs[i].SetVisible(true);
                    m_jlCountTxts[i].SetVisible(true);
                    m_jlIcons[i].SetVisible(true);
                    // rewardItem is declared inside the loop, so each icon's click closure
                    // captures its own item and not the last one.
                    Item.Config rewardItem = null;
                    string[] exp = exps[i].Split('-');
                    uint rewardType = Convert.ToUInt32(exp[0]);
                    uint itemId = Convert.ToUInt32(exp[1]);
                    // The count part is shown exactly as written, without being parsed.
                    m_jlCountTxts[i].SetText("x" + exp[2]);
                    rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemId);
                    m_jlIcons[i].LoadItem(rewardItem);
                    m_jlIcons[i].m_pCallBack = delegate()
                    {
                        ShowItemInfo(rewardItem);
                    };
                }
                // Slots past the number of entries are hidden, which clears icons left over from
                // an earlier boss that had more rewards.
                for (int i = exps.Length; i < m_jlBgImgs.Length; i++)
                {
                    m_jlBgImgs[i].SetVisible(false);
                    m_jlCountTxts[i].SetVisible(false);
                    m_jlIcons[i].SetVisible(false);
                }
            }

            /* model info*/
            Partner.Config cfgPartner = Partner.GetPartnerItem(data.m_bossModelId);
            // If no partner config matches the boss model id, the model widget keeps whatever it
            // showed before.
            if (cfgPartner != null)
            {
                m_bossModel.Load(cfgPartner.m_uModelID, false, 0);
            }
            
            /* boss消灭 */
            if (QmdjManager.m_monsterStatus == 0) //boss存活
            {
                // Status 0 draws the boss at full colour with no dead flag and an enabled
                // challenge button. Any other status sets the colour percent to zero, shows the
                // flag and greys the button.
                m_bossModel.SetColorPercent(1.0f);
                m_deadFlag.SetVisible(false);
                m_challengeBtn.SetState(UIButton.BtnState.BTN_NORMAL);
            }               
            else
            {
                m_bossModel.SetColorPercent(0);
                m_deadFlag.SetVisible(true);
                // Clearing the model callback removes any tap handler from the boss model while it
                // is dead.
                m_bossModel.m_pCallBack = null;
                m_challengeBtn.SetState(UIButton.BtnState.BTN_GREY);
            }
             

            // The chests are redrawn on every ShowUI, so they follow the latest m_luckyTimes and
            // chest statuses.
            UpdateProBox();
            List<UIMoneyInfoList.MoneyType> moneyType = new List<UIMoneyInfoList.MoneyType>();
            moneyType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            moneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyType, 200, 0, true);
            IGameUI<UIMoneyInfoList>.Instance().SetParentPanel(m_uiPanel);
        }

        void ShowItemInfo(Item.Config rewardItem)
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
        }

        //战斗点击
        void OnButtonTiaoZhan()
        {
            CS_FormationActAtk rev = new CS_FormationActAtk();
            Network.Send(rev);
            // The current monster id is copied right after the request is sent, which keeps the id
            // of the boss this challenge targeted.
            QmdjManager.m_monsterIdBeforeFight = QmdjManager.m_monsterId;
            GameUIManager.ClearAllSkipData();
        }

        internal void UpdateProBox()
        {
            // The third chest's threshold is the bar's maximum, and the division is done in float.
            // For example, with a threshold of 30 and m_luckyTimes of 15, the bar shows 15/30 =
            // 0.5.
            uint nMaxTime = FormationActConfig.m_LuckyChestList[2].m_nTimes;
            m_timesPro.SetValue((float)QmdjManager.m_luckyTimes / (nMaxTime));
            for (int i = 0; i < 3; i++)
            {
                // idx copies i because a C# for loop variable is shared across iterations;
                // capturing i directly would give every callback the final value 3.
                var idx = i;
                m_extraRewardNum[i].SetText(FormationActConfig.m_LuckyChestList[i].m_nTimes.ToString());
                // Below the threshold a closed chest is shown. Once the threshold is reached,
                // status 1 hides the button and shows the claimable effect, and status 2 shows an
                // open chest. Any other status changes nothing, so the widgets keep what the
                // previous call set.
                if (QmdjManager.m_luckyTimes >= FormationActConfig.m_LuckyChestList[i].m_nTimes)
                {
                    if (QmdjManager.m_luckyChestStatus[i] == 2)
                    {//已抽取
                        string btnName = "juntuan_bxopen" + (i + 1);
                        m_extraRewards[i].Load(btnName, btnName, btnName);
                        m_extraRewards[i].SetVisible(true);
                        // Destroy only releases the effect instance, which also stops its taps.
                        // A later claimable state loads it again with LoadUIEffect.
                        if (m_canGetEfcs[i] != null)
                        {
                            m_canGetEfcs[i].Destroy();
                        }
                        // Tapping a claimed chest opens the reward view with the already-claimed
                        // flag set.
                        m_extraRewards[i].m_pCallBack = delegate()
                        {
                            OnClickBaoXiang(idx, false, true);
                        };
                    }
                    else if (QmdjManager.m_luckyChestStatus[i] == 1)
                    {//可抽取
                        m_extraRewards[i].SetVisible(false);
                        int nEfcID = GetBoxGetEffect(i);
                        // The effect id comes from GetBoxGetEffect for this chest index. Taps land
                        // on the effect, not on the hidden button, and open the reward view as
                        // claimable.
                        m_canGetEfcs[i].LoadUIEffect((uint)nEfcID, 0.0f);
                        m_canGetEfcs[i].m_pCallBack = delegate()
                        {
                            OnClickBaoXiang(idx, true, false);
                        };
                    }
                }
                else
                {//未达成
                    // Sprite names use a 1-based suffix, so chest 0 loads juntuan_bxclose1.
                    string btnName = "juntuan_bxclose" + (i + 1);
                    m_extraRewards[i].Load(btnName, btnName, btnName);
                    m_extraRewards[i].SetVisible(true);
                    if (m_canGetEfcs[i] != null)
                    {
                        m_canGetEfcs[i].Destroy();
                    }
                    // A chest that hasn't been reached opens the reward view with neither the
                    // claimable nor the claimed flag set.
                    m_extraRewards[i].m_pCallBack = delegate()
                    {
                        OnClickBaoXiang(idx, false, false);
                    };
                }
            }
        }

        void OnClickBaoXiang(int idx, bool canLingqu, bool yiLinqu)
        {
            // Chest data is keyed from 1, so slot idx 0 asks for chest 1, and ExtraRewardBox
            // receives that same 1-based number.
            var data = FormationActConfig.GetLucyChestData((uint)(idx + 1));
            IGameUI<ExtraRewardBox>.Instance().ShowReward(data, canLingqu, yiLinqu, idx + 1);
        }

        void OnClickBoss()
        {
            IGameUI<ZhenFaFight>.Instance();
        }

        //帮助
        void OnClickHelp()
        {
            IGameUI<UIHelp>.Instance().showType(HELP_TYPE.QMDJ_1);
        }

        //商店
        void OnClickShop()
        {
            // skipExcludeMain is called before Clear(null), and the mystery shop opens only after
            // both calls.
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            GameUIManager.Clear(null);
            IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_MYSTERY);
        }

        void OnCloseOther()
        {
            IGameUI<UIQimenmain>.Instance();
        }

        //抽奖
        void OnClickChoujiang()
        {
            IGameUI<UILottery>.Instance();
            GameUIManager.ClearAllSkipData();
        }

        //关闭
        void OnClickClose()
        {
            QmdjManager.IsShowRed();
            // If skip data is recorded, closing goes back along that chain. Otherwise it opens the
            // star menu with the eQiMenDunJia type. In both cases this panel is closed last.
            if (GameUIManager.m_kipUiData.Count > 0)
            {
                GameUIManager.skipBackExcludeMain();
            }
            else
            {
                IGameUI<UIStarMenu>.Instance().showTypeBtn(UIStarMenu.MenuType.eQiMenDunJia);
            }
            IGameUI<UIQimenmain>.Close();
        }

        void OnButtonBackMain()
        {
            // Unlike OnClickClose, this path ignores skip data and doesn't call Close; it runs
            // Clear(null) and then shows the main UI.
            GameUIManager.Clear(null);
            GameUIManager.ShowMainUI();
        }

        int GetBoxGetEffect(int nIdnex)
        {
            // Each chest index maps to a fixed effect id. UpdateProBox passes only indexes 0 to 2,
            // and any index outside 0 to 3 returns -1.
            switch (nIdnex)
            {
                case 0:
                    return 78;
                case 1:
                    return 79;
                case 2:
                    return 80;
                case 3:
                    return 90;
                default:
                    return -1;
            }
        }
    }
