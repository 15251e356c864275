/*
 * Two guild panels work together here. GuildZhanBuTai lets the player pick one of three tiers,
 * send a CS_FactionStartPray request, and watch a rotating log of members' entries, while four
 * reward boxes unlock as the shared prayvalue rises. ShowAllZhanBu fills it from an
 * SC_FactionGetPrayBaseInfoRet and stores that message in m_msg, its log in m_prayloglist and its
 * level row in m_guildBaseData; the box handlers, tier texts and AddFakeInfo all read that shared
 * state, so ShowAllZhanBu has to run first. OnUpdate steps through the log on two timers. Clicking
 * a box opens GuildZhanBuBox with that box's dash-separated reward string, and the box panel sends
 * CS_FactionOpenPrayBox and later shows the reward from the same string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tier index 0..2 is used throughout to index m_guildZhanBuConfig and the three-element widget
/// arrays. On the wire and in log entries the tier is sent as index + 1, so praytype runs 1..3.
/// </summary>
class GuildZhanBuTai : IGameUI<GuildZhanBuTai>
{
	override protected void OnCreate()
	{
        // Replaces the empty list from the field initializer with the list held by GuildConfig, so
        // every later tier lookup reads the configured entries.
        m_guildZhanBuConfig = GuildConfig.m_guildZhanBuConfig;

        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_zhanbu.xml");

		m_chujiBtn 		= (UIButton)m_uiPanel.GetObject("jt_chuji", UIObject.UIObjectType.Button);
        m_zhongjiBtn    = (UIButton)m_uiPanel.GetObject("jt_zhongji", UIObject.UIObjectType.Button);
        m_gaojiBtn      = (UIButton)m_uiPanel.GetObject("jt_gaoji", UIObject.UIObjectType.Button);

        m_zhabuDesc = (UIText)m_uiPanel.GetObject("jt_miaoshu", UIObject.UIObjectType.Text);
        m_zanbushiName = (UIText)m_uiPanel.GetObject("txt_zhanbushiname", UIObject.UIObjectType.Text);

        m_curPeopleNum = (UIText)m_uiPanel.GetObject("txt_curnum", UIObject.UIObjectType.Text);
        m_curJindu = (UIText)m_uiPanel.GetObject("txt_curjindu", UIObject.UIObjectType.Text);

        m_jinduBar = (UIProgress)m_uiPanel.GetObject("progress_score", UIObject.UIObjectType.Progress);
        m_zhanbuBtn = (UIButton)m_uiPanel.GetObject("btn_zhanbu", UIObject.UIObjectType.Button);
        m_zhanbuBtnTxt = (UIText)m_uiPanel.GetObject("txt_zhanbu", UIObject.UIObjectType.Text);

        m_zhanbushi    = (UIObject3D)m_uiPanel.GetObject("zhanbushi_model", UIObject.UIObjectType.Object3D);
        m_expProgress = (UIProgress)m_uiPanel.GetObject("progressexp", UIObject.UIObjectType.Progress);
        m_zhanbushi.Load(22001, false, 0);

        m_vip2open = (UIImage)m_uiPanel.GetObject("vip2kaiqi", UIObject.UIObjectType.Image);

        // Widgets for the three tiers use the suffixes 0..2. The "already done" text and image
        // start hidden until ShowAllZhanBu or AddFakeInfo finds the player's own entry.
        for (int i = 0; i < 3; ++i )
        {
            m_addjindu[i] = (UIText)m_uiPanel.GetObject("txt_zhanbujindu" + i, UIObject.UIObjectType.Text);
            m_addexp[i] = (UIText)m_uiPanel.GetObject("txt_juntuanjingyan" + i, UIObject.UIObjectType.Text);
            m_addgongxian[i] = (UIText)m_uiPanel.GetObject("txt_juntuangongxian" + i, UIObject.UIObjectType.Text);

            m_yizhanbu[i] = (UIText)m_uiPanel.GetObject("text_yizhanbu" + i, UIObject.UIObjectType.Text);
            m_yizhanbuImg[i] = (UIImage)m_uiPanel.GetObject("yizhanbu" + i, UIObject.UIObjectType.Image);
            m_itemNum[i] = (UIText)m_uiPanel.GetObject("text_itemnum" + i, UIObject.UIObjectType.Text);
            m_openCon[i] = (UIText)m_uiPanel.GetObject("text_opentxt" + i, UIObject.UIObjectType.Text);
            m_itemImg[i] = (UIImage)m_uiPanel.GetObject("common_item" + i, UIObject.UIObjectType.Image);
            m_msgBox[i] = (UIImage)m_uiPanel.GetObject("jt_message_kuang" + i, UIObject.UIObjectType.Image);

            m_xuanzhongEfc[i] = (UIObject3D)m_uiPanel.GetObject("kc_weixuanzhong_" + i, UIObject.UIObjectType.Object3D);

            m_yizhanbu[i].SetVisible(false);
            m_yizhanbuImg[i].SetVisible(false);
        }

        for (int i = 0; i < 4; ++i)
        {
            m_baoxiangBox[i] = (UIButton)m_uiPanel.GetObject("button_reward" + i, UIObject.UIObjectType.Button);
            m_jinduMark[i]   = (UIText)m_uiPanel.GetObject("txt_jindu" + i, UIObject.UIObjectType.Text);
            // The for-loop variable is a single variable shared by every iteration, so a closure
            // over i would see 4 for every box once the loop ends. Copying it gives each callback
            // its own 0..3.
            int idx = i;
            m_baoxiangBox[i].m_pCallBack = delegate()
            {
                OnClickBaoXiang(idx);
            };
            m_effectCanGet[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i,UIObject.UIObjectType.Object3D);
        }

		m_chujiBtn.m_pCallBack = delegate () 
		{
            OnClickChoseLevel(0);
		};

        m_zhongjiBtn.m_pCallBack = delegate()
        {
            OnClickChoseLevel(1);
        };

        m_gaojiBtn.m_pCallBack = delegate()
        {
            OnClickChoseLevel(2);
        };

        m_uiPanel.SetCallBack("btnclose",OnClickClose);
        m_uiPanel.SetCallBack("ui_help", OnClickHelp);
        m_zhanbuBtn.m_pCallBack = delegate() 
        {
            OnClickZhanBu();
        };
        // Clicking the model ends the current log entry's hold time early, so the next OnUpdate
        // moves on to the next entry.
        m_zhanbushi.m_pCallBack = delegate()
        {
            ShowNextTip();
        };
        // Also called every frame from OnUpdate, because it does nothing until the background
        // render object exists.
        UpdateBackScene();

        List<UIMoneyInfoList.MoneyType> moneyInfoList = new List<UIMoneyInfoList.MoneyType>();
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyInfoList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // The money bar shows the four currencies listed above and is attached to this panel as
        // its parent.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyInfoList, 320, 0);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        UIImage juntuanLevelBg = (UIImage)m_uiPanel.GetObject("jt_biaozhi", UIObject.UIObjectType.Image);
        UIImage juntuanLevelKuang = (UIImage)m_uiPanel.GetObject("jt_kuang", UIObject.UIObjectType.Image);
        // GuildManager.m_uIcon packs two values. The remainder mod 100 picks frame 1..3 and the
        // quotient by 100 picks emblem 1..5. For example, 203 loads frame zjt_juntuandj3 and
        // emblem zjt_biaozhi1, and values outside these cases leave the image unchanged.
        switch (GuildManager.m_uIcon % 100)
        {
            case 1:
                juntuanLevelKuang.Load("zjt_juntuandj1");
                break;
            case 2:
                juntuanLevelKuang.Load("zjt_juntuandj2");
               break;
            case 3:
                juntuanLevelKuang.Load("zjt_juntuandj3");
               break;
        }

        switch (GuildManager.m_uIcon / 100)
        {
            case 1:
                juntuanLevelBg.Load("zjt_biaozhi0");
                break;
            case 2:
                juntuanLevelBg.Load("zjt_biaozhi1");
                break;
            case 3:
                juntuanLevelBg.Load("zjt_biaozhi2");
                break;
            case 4:
                juntuanLevelBg.Load("zjt_biaozhi3");
                break;
            case 5:
                juntuanLevelBg.Load("zjt_biaozhi4");
                break;
        }
    }

    /// <summary>
    /// Maps box index 0..3 to the effect id that marks a box as claimable. Any other index gives
    /// -1, which setJinduNumAndBoxState treats as "load no effect".
    /// </summary>
    private int GetBoxGetEffect(int nIdnex)
    {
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
    /// <summary>
    /// Runs a small cycle over two timers. m_msgShowTime is how long the current log entry stays
    /// shown. Then comes a 0.2 s gap, counted by m_msgDisTime, with the message boxes and text
    /// hidden. After the gap the next entry is shown and both timers are reset.
    /// </summary>
    internal override void OnUpdate()
    {
        UpdateBackScene();

        // With no log entries nothing rotates, and the description keeps the text that
        // ShowAllZhanBu set.
        if (m_prayloglist == null || m_prayloglist.Count==0)
        {
            return;
        }

        if (m_msgShowTime > 0)
        {
            m_msgShowTime -= Time.deltaTime;
            return;
        }

        // The exact float comparison works because m_msgDisTime is only ever assigned the literal
        // 0.2f and is compared before the first subtraction. So the hide step runs once, on the
        // first frame of each gap.
        if (m_msgDisTime == 0.2f)
        {
            for (int i = 0; i < m_msgBox.Length; ++i )
            {
                m_msgBox[i].SetVisible(false);
            }
            m_zhabuDesc.SetVisible(false);
        }
        
        // Example at 60 fps: after the hold ends, about twelve frames of 0.0167 s take 0.2 below
        // zero. Then the next entry appears and holds for 3 s.
        m_msgDisTime -= Time.deltaTime;
        if (m_msgDisTime < 0)
        {
            for (int i = 0; i < m_msgBox.Length; ++i)
            {
                m_msgBox[i].SetVisible(true);
            }
            m_zhabuDesc.SetVisible(true);
            // UpdatePrayInfo moves the index back by one after each display. Entries therefore
            // play newest to oldest and wrap to the newest again.
            UpdatePrayInfo();
            m_msgDisTime = 0.2f;
            m_msgShowTime = 3.0f;
        }
    }

    override protected void OnDestroy()
    {
		m_uiPanel.Destroy();
	}

    /// <summary>
    /// Passing null refreshes the panel from the message stored by an earlier call, so the first
    /// call needs a real message.
    /// </summary>
    internal void ShowAllZhanBu(SC_FactionGetPrayBaseInfoRet msg)
    {
        if (msg != null)
        {
            m_msg = msg;
        }
        // faclevel is 1-based, so level 1 reads element 0 of m_guildBaseConfig. This row supplies
        // the box strings and m_maxJindu.
        m_guildBaseData = GuildConfig.m_guildBaseConfig[(int)m_msg.faclevel - 1];
        m_uiPanel.SetText("txtarmyvalue", RoleInfo.m_uJuntuan.ToString());
        m_uiPanel.SetText("txtdreammoney", GameCommon.changeWan(RoleInfo.m_uMoney));
        m_uiPanel.SetText("txtzuanshivalue", GameCommon.changeWan(RoleInfo.m_uDiamond));
        m_uiPanel.SetText("txt_biaoti", GuildManager.m_strName);
        m_uiPanel.SetText("jt_level", GuildManager.m_uLevel.ToString());
        // The experience bar uses a separate lookup keyed by GuildManager.m_uLevel rather than the
        // message's faclevel.
        GuildConfig.GuildBaseData guildBaseData = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        // The float cast forces a fractional ratio, so an experience of 450 out of 1000 gives
        // 0.45.
        float barValue = (float)GuildManager.m_uExp / guildBaseData.m_maxExp;
        m_uiPanel.SetText("jt_jindu", GuildManager.m_uExp + "/" + guildBaseData.m_maxExp);
        m_expProgress.SetValue(barValue);

        // The pray button stays hidden until OnClickChoseLevel selects a tier.
        m_zhanbuBtn.SetVisible(false);
        m_zhanbuBtnTxt.SetVisible(false);

        m_prayloglist = m_msg.prayloglist;
        // Starts the rotation at the newest entry. UpdatePrayInfo shows it and moves the index
        // back one.
        m_curPrayLogIdx = m_prayloglist.Count -1;
        UpdatePrayInfo();

        if (m_prayloglist.Count == 0)
        {
            m_zhabuDesc.SetText(StringManager.GetString("PRAY_NOBODYPARY"));
        }
        else
        {
            // Looks for the player's own name in the log. praytype 1..3 maps to tier 0..2, and
            // that tier is marked done. Setting m_isAlreadyPray then blocks any further tier
            // selection. Only the first match is used.
            for (int i = 0; i < m_prayloglist.Count; ++i )
            {
                if (m_prayloglist[i].prayname == RoleInfo.m_strName)
                {
                    int idx = (int)m_prayloglist[i].praytype - 1;
                    m_yizhanbu[idx].SetVisible(true);
                    m_itemNum[idx].SetVisible(false);
                    m_openCon[idx].SetVisible(false);
                    if (idx == 2)
                    {
                        m_vip2open.SetVisible(false);
                    }
                     m_itemImg[idx].SetVisible(false);
                     m_yizhanbuImg[idx].SetVisible(true);
                    m_isAlreadyPray = true;
                    break;
                }
            }
        }

        ShowZhanbuTab();
        ShowJinduBar();

    }
    
    /// <summary>
    /// Two counters are shown here. The first is log entries over the guild's member cap. The
    /// second is prayvalue over the level's m_maxJindu, so 120 of 400 sets the bar to 0.3.
    /// </summary>
    void ShowJinduBar()
    {
        SetAllBoxState();
        m_curPeopleNum.SetText(m_msg.prayloglist.Count + "/" + GuildManager.m_uMaxMemberCount);
        m_curJindu.SetText(m_msg.prayvalue + "/" + m_guildBaseData.m_maxJindu);

        m_jinduBar.SetValue((float)m_msg.prayvalue / m_guildBaseData.m_maxJindu);
    }


    /// <summary>
    /// Besides the four boxes, this refreshes the currency and experience texts. That lets
    /// AddFakeInfo show balances after a tier's cost is spent.
    /// </summary>
    internal void SetAllBoxState()
    {
        setJinduNumAndBoxState(m_guildBaseData.m_box0, 0);
        setJinduNumAndBoxState(m_guildBaseData.m_box1, 1);
        setJinduNumAndBoxState(m_guildBaseData.m_box2, 2);
        setJinduNumAndBoxState(m_guildBaseData.m_box3, 3);

        m_uiPanel.SetText("txtarmyvalue", RoleInfo.m_uJuntuan.ToString());
        m_uiPanel.SetText("txtdreammoney", GameCommon.changeWan(RoleInfo.m_uMoney));
        m_uiPanel.SetText("txtzuanshivalue", GameCommon.changeWan(RoleInfo.m_uDiamond));

        GuildConfig.GuildBaseData guildBaseData = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        float barValue = (float)GuildManager.m_uExp / guildBaseData.m_maxExp;
        m_uiPanel.SetText("jt_jindu", GuildManager.m_uExp + "/" + guildBaseData.m_maxExp);
        m_expProgress.SetValue(barValue);
    }

    /// <summary>
    /// Writes the reward texts for each config entry into the widget slot with the same index.
    /// </summary>
    void ShowZhanbuTab()
    {
        for (int i = 0; i < m_guildZhanBuConfig.Count; ++i)
        {
            m_addjindu[i].SetText(StringManager.GetString("PRAY_ZBJDJ") + m_guildZhanBuConfig[i].m_paryAdd);
            m_addexp[i].SetText(StringManager.GetString("PRAY_JTJYJ") + m_guildZhanBuConfig[i].m_getExp);
            m_addgongxian[i].SetText(StringManager.GetString("PRAY_JTGXJ") + m_guildZhanBuConfig[i].m_getGx);

            // Below the tier's VIP requirement, the cost is hidden and the unlock condition is
            // shown instead. Tier index 2 also has its own extra image.
            if (RoleInfo.m_uVipLevel < m_guildZhanBuConfig[i].m_needVip)
            {
                m_itemNum[i].SetVisible(false);
                m_itemImg[i].SetVisible(false);
                m_openCon[i].SetVisible(true);
                m_openCon[i].SetText("(vip" + m_guildZhanBuConfig[i].m_needVip + StringManager.GetString("PRAY_KAIQI"));
                if (i == 2)
                {
                    m_vip2open.SetVisible(true);
                }
            }
            else
            {
                if (i == 2)
                {
                    m_vip2open.SetVisible(false);
                }
                m_openCon[i].SetVisible(false);
                // The bound cost takes precedence over the unbound cost. If both are zero, the
                // count text keeps whatever it had before.
                if (m_guildZhanBuConfig[i].m_needBind != 0)
                {
                    m_itemNum[i].SetText(m_guildZhanBuConfig[i].m_needBind.ToString());
                }
                else if (m_guildZhanBuConfig[i].m_needUnbind != 0)
                {
                    m_itemNum[i].SetText(m_guildZhanBuConfig[i].m_needUnbind.ToString());
                }
            }
        }
    }

    void OnClickClose()
    {
        IGameUI<GuildZhanBuTai>.Close();
    }

    /// <summary>
    /// Checks run in a fixed order: already done, then VIP too low, then the same tier clicked
    /// again (ignored). Only after all three pass does the selection change.
    /// </summary>
    void OnClickChoseLevel(int idx)
    {
        if (m_isAlreadyPray)
        {
            TipsManage.ShowTips(StringManager.GetString("PRAY_ALREADYPRAY"));
            return;
        }
        if (RoleInfo.m_uVipLevel < m_guildZhanBuConfig[idx].m_needVip)
        {
            TipsManage.ShowTips("(vip" + m_guildZhanBuConfig[idx].m_needVip + StringManager.GetString("PRAY_KAIQI"));
            return;

        }
        if (m_curPrayIdx == idx)
        {
            return;
        }
        m_curPrayIdx = idx;
        // The chosen slot is fetched from the panel again, because a slot that was deselected
        // earlier was destroyed and set to null. All other slots lose their selection effect.
        for (int i = 0; i < 3; ++i)
        {
            if (m_curPrayIdx == i)
            {
                m_xuanzhongEfc[i] = (UIObject3D)m_uiPanel.GetObject("kc_weixuanzhong_" + i, UIObject.UIObjectType.Object3D);
                m_xuanzhongEfc[i].LoadUIEffect(93);
            }
            else
            {
                if (m_xuanzhongEfc[i] != null)
                {
                    m_xuanzhongEfc[i].Destroy();
                    m_xuanzhongEfc[i] = null;
                }
            }
        }

        switch (m_curPrayIdx)
        {
            case 0:
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHICHU"));
                break;
            case 1:
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHIZH"));
                break;
            case 2:
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHIGAO"));
                break;
        }

        // The pray button appears only here, so OnClickZhanBu always runs with m_curPrayIdx in
        // 0..2.
        m_zhanbuBtn.SetVisible(true);
        m_zhanbuBtnTxt.SetVisible(true);
    }

    /// <summary>
    /// Each box string is split on '-'. Field 3 is the prayvalue threshold. The box is claimable
    /// when the threshold is reached and its 1-based number is not in RoleInfo.m_pray_boxget.
    /// </summary>
    void OnClickBaoXiang(int idx)
    {
        string boxAwards = "";
        switch (idx)
        {
            case 0:
                boxAwards = m_guildBaseData.m_box0;
                break;
            case 1:
                boxAwards = m_guildBaseData.m_box1;
                break;
            case 2:
                boxAwards = m_guildBaseData.m_box2;
                break;
            case 3:
                boxAwards = m_guildBaseData.m_box3;
                break;
        }
        string[] awardsIdInfo = boxAwards.Split('-');

        uint needPoint = System.Convert.ToUInt32(awardsIdInfo[3]);

        bool canLingqu = false;
        if (m_msg.prayvalue >= needPoint)
        {
            canLingqu = true;
        }

        // Example: with "1-2001-5-300" and a prayvalue of 250, both flags stay false and
        // ShowReward puts its button into state 2. Once box 1 is in m_pray_boxget, yiLingqu forces
        // canLingqu to false even past the threshold.
        bool yiLingqu = false;
        for(int i=0;i<RoleInfo.m_pray_boxget.Count;++i)
        {
            if (RoleInfo.m_pray_boxget[i] == idx + 1)
            {
                yiLingqu = true;
                break;
            }
        }
        if (yiLingqu)
        {
            canLingqu = false;
        }

        IGameUI<GuildZhanBuBox>.Instance().ShowReward(boxAwards, canLingqu,yiLingqu, idx+1);
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.GUILD_HELP_ZHANBU);
    }

    /// <summary>
    /// Bound cost is checked against RoleInfo.m_uMoney and unbound cost against
    /// RoleInfo.m_uDiamond. If the player is short, a source for more is offered and nothing is
    /// sent.
    /// </summary>
    void OnClickZhanBu()
    {
        if (m_guildZhanBuConfig[m_curPrayIdx].m_needBind != 0)
        {
            if (m_guildZhanBuConfig[m_curPrayIdx].m_needBind > RoleInfo.m_uMoney)
            {
                ItemCommodity.Config cfg = ItemCommodity.GetCommodity(50001);
                IGameUI<ItemGetWay>.Instance().ShowGetway(cfg);
                return;
            }
        }else if (m_guildZhanBuConfig[m_curPrayIdx].m_needUnbind != 0)
        {
            if (m_guildZhanBuConfig[m_curPrayIdx].m_needUnbind > RoleInfo.m_uDiamond)
            {
                PayManager.ShowChargeBox();
                return;
            }
        }

        // No local state changes here. The log entry and markers are added by AddFakeInfo when the
        // reply arrives.
        CS_FactionStartPray msg = new CS_FactionStartPray();
        msg.praytype = (uint)(m_curPrayIdx + 1);
        Network.Send(msg);
    }

    /// <summary>
    /// Writes the box's threshold label from field 3 of its string. When prayvalue has reached the
    /// threshold, the box is shown either as opened or as claimable. Below the threshold the button
    /// is left as it is.
    /// </summary>
    void setJinduNumAndBoxState(string awards ,int idx)
    {
        string[] awardsIdInfo = awards.Split('-');

        uint jinduNum = System.Convert.ToUInt32(awardsIdInfo[3]);

        m_jinduMark[idx].SetText(jinduNum.ToString());
        if (m_msg.prayvalue >= jinduNum)
        {
            bool isYiLingqu = false;
            for(int i=0;i<RoleInfo.m_pray_boxget.Count;++i)
            {
                // A claimed box shows its opened image for box number idx + 1, and its claimable
                // effect is removed.
                if (RoleInfo.m_pray_boxget[i] == idx + 1)
                {
                    m_baoxiangBox[idx].SetVisible(true);
                    string imgName = "juntuan_bxopen" + (idx + 1);
                    m_baoxiangBox[idx].Load(imgName, imgName,imgName);
                    isYiLingqu = true;

                    if (m_effectCanGet[idx] != null)
                    {
                        m_effectCanGet[idx].Destroy();
                    }

                    break;
                }
            }
            // A reached but unclaimed box hides its button and shows an effect instead. That
            // effect carries the click callback to OnClickBaoXiang.
            if (!isYiLingqu)
            {
                m_baoxiangBox[idx].SetVisible(false);

                int effectLoadID = GetBoxGetEffect(idx);
                if (effectLoadID != -1)
                {
                    // The render id check keeps repeated calls, such as the one from AddFakeInfo,
                    // from restarting an effect that is already loaded.
                    if (m_effectCanGet[idx].m_uRenderID != (uint)effectLoadID)
                    {
                        m_effectCanGet[idx].LoadUIEffect((uint)effectLoadID);
                        m_effectCanGet[idx].m_pCallBack = delegate()
                        {
                            OnClickBaoXiang(idx);
                        };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the entry at m_curPrayLogIdx and then steps the index back one. An index below zero
    /// wraps to the newest entry, so 0 → shown → -1 → next call shows Count - 1.
    /// </summary>
    private void UpdatePrayInfo()
    {
        if (m_prayloglist.Count == 0)
        {
            return;
        }

        if (m_curPrayLogIdx < 0)
        {
            m_curPrayLogIdx = m_prayloglist.Count - 1 ;
        }

        // The member's name is coloured by their quality, and the numbers are wrapped in the
        // colour markup that the text widgets use.
        string qualityColor = GameCommon.GetQualityColor(m_prayloglist[m_curPrayLogIdx].playercolor);

        string prayStr="";
        // Switching tiers also updates the name text, so it matches the entry being shown.
        switch ((int)m_prayloglist[m_curPrayLogIdx].praytype)
        {
            case 1:
                prayStr = StringManager.GetString("PRAY_CHUPRAY");
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHICHU"));
                break;
            case 2:
                prayStr = StringManager.GetString("PRAY_ZHPRAY");
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHIZH"));
                break;
            case 3:
                prayStr = StringManager.GetString("PRAY_GAOPRAY");
                m_zanbushiName.SetText(StringManager.GetString("PRAY_ZHANBUSHIGAO"));
                break;
        }

        string juntuanjindu = StringManager.GetString("PRAY_ZENGJIA") + "#c00ff00" + m_guildZhanBuConfig[(int)m_prayloglist[m_curPrayLogIdx].praytype - 1].m_paryAdd + "#C" + StringManager.GetString("PRAY_DZBJD");

        string juntuanAdd = "";
        // A doubled entry shows 1.5 times the tier's experience, so a base of 20 displays as 30.
        if (m_prayloglist[m_curPrayLogIdx].isdouble == 1)
        {
            juntuanAdd = StringManager.GetString("PRAY_WJTZJ") + "#c00ff00" + (m_guildZhanBuConfig[(int)m_prayloglist[m_curPrayLogIdx].praytype - 1].m_getExp * 1.5) + "#C" + StringManager.GetString("PRAY_DJYZ");
        }
        else
        {
            juntuanAdd = StringManager.GetString("PRAY_WJTZJ") + "#c00ff00" + m_guildZhanBuConfig[(int)m_prayloglist[m_curPrayLogIdx].praytype - 1].m_getExp + "#C" + StringManager.GetString("PRAY_DJYZ");
        }

        string prayInfo = StringManager.GetString("PRAY_CYUAN") + qualityColor + m_prayloglist[m_curPrayLogIdx].prayname + "#C" + prayStr + "," + juntuanjindu + juntuanAdd;
        
        m_zhabuDesc.SetText(prayInfo);

        m_curPrayLogIdx--;
    }

    /// <summary>
    /// Called with the server's reply to this player's own pray request. It builds the log entry
    /// locally from that reply and RoleInfo, then updates the markers as ShowAllZhanBu would.
    /// </summary>
    internal void AddFakeInfo(SC_FactionStartPrayRet msg)
    {
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");
        OnePrayLog prayLog = new OnePrayLog();
        if (msg.isdouble == 1)
        {
            // A doubled result also posts a message to the on-screen message list.
            IGameUI<UIMessageList>.Instance().ShowList("#pgaizao_baoji#P");
        }
        prayLog.isdouble = msg.isdouble;
        prayLog.prayname = RoleInfo.m_strName;
        prayLog.praytype = msg.praytype;
        prayLog.playercolor = (byte)RoleInfo.m_uQuality;

        
        // m_prayloglist refers to the same list object as m_msg.prayloglist, so the member count
        // on the next line already includes this entry.
        m_prayloglist.Add(prayLog);

        m_curPeopleNum.SetText(m_msg.prayloglist.Count + "/" + GuildManager.m_uMaxMemberCount);
        m_curJindu.SetText(m_msg.prayvalue + "/" + m_guildBaseData.m_maxJindu);

        m_jinduBar.SetValue((float)m_msg.prayvalue / m_guildBaseData.m_maxJindu);

        // The tier's selection effect is removed now that the choice is used up.
        if (m_xuanzhongEfc[prayLog.praytype - 1] != null)
        {
            m_xuanzhongEfc[prayLog.praytype - 1].Destroy();
            m_xuanzhongEfc[prayLog.praytype - 1] = null;
        }
        m_yizhanbuImg[prayLog.praytype - 1].SetVisible(true);
        m_yizhanbu[prayLog.praytype - 1].SetVisible(true);
        m_itemNum[prayLog.praytype - 1].SetVisible(false);
        m_openCon[prayLog.praytype - 1].SetVisible(false);
        if (prayLog.praytype - 1 == 2)
        {
            m_vip2open.SetVisible(false);
        }
        m_itemImg[prayLog.praytype - 1].SetVisible(false);
        // From here on OnClickChoseLevel only shows the "already done" tip.
        m_isAlreadyPray = true;
        m_zhanbuBtn.SetVisible(false);
        m_zhanbuBtnTxt.SetVisible(false);

        SetAllBoxState();
        
        // Jumps the rotation to the new entry and holds it for 5 s instead of the usual 3 s.
        m_curPrayLogIdx = m_prayloglist.Count - 1;
        UpdatePrayInfo();
        m_msgShowTime = 5.0f;
    }

    /// <summary>
    /// Zeroing the hold makes the next OnUpdate start the 0.2 s gap at once, since m_msgDisTime
    /// equals 0.2f exactly. The next entry then appears when the gap ends.
    /// </summary>
    private void ShowNextTip()
    {
        m_msgDisTime = 0.2f;
        m_msgShowTime = 0.0f;
    }

    /// <summary>
    /// Under the first background object, looks up the children with suffixes 1 to 3. Children 1
    /// and 3 are turned off and child 2 is left as it is.
    /// </summary>
    private void UpdateBackScene()
    {
        if (m_uiPanel.m_ListBGObject != null && m_uiPanel.m_ListBGObject[0].GetRenderObject() != null)
        {
            IRenderInstance ri = m_uiPanel.m_ListBGObject[0];
            for (int j = 1; j < 4; j++)
            {
                GameObject guiScene = ri.GetRenderObject().transform.FindChild("ui_xinchoukatai_00" + j).gameObject;
                if (guiScene != null)
                {
                    if (1 == j || 3 == j)
                    {
                        guiScene.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Index of the next log entry to display. Any value below zero wraps to the newest entry.
    /// </summary>
    int m_curPrayLogIdx = -1;
    /// <summary>
    /// Set once the player's own entry is known, either from the loaded log or from AddFakeInfo.
    /// </summary>
    bool m_isAlreadyPray = false;

    /// <summary>
    /// The gap timer is compared against exactly 0.2f in OnUpdate, so it must only ever be assigned
    /// that literal.
    /// </summary>
    float m_msgDisTime = 0.2f;
    float m_msgShowTime = 3.0f;

    /// <summary>
    /// Selected tier 0..2, or -1 while none is chosen.
    /// </summary>
    int m_curPrayIdx = -1;

	UIPanel m_uiPanel				= null;
	UIButton m_chujiBtn				= null;
    UIButton m_zhongjiBtn           = null;
    UIButton m_gaojiBtn             = null;

    UIText[] m_addjindu             = new UIText[3];
    UIText[] m_addexp               = new UIText[3];
    UIText[] m_addgongxian          = new UIText[3];

    UIText[] m_yizhanbu             = new UIText[3];
    UIImage[] m_yizhanbuImg         = new UIImage[3];
    UIText[] m_itemNum              = new UIText[3];
    UIText[] m_openCon              = new UIText[3];
    UIImage[] m_itemImg             = new UIImage[3];


    UIImage[] m_msgBox              = new UIImage[3];

    UIObject3D[] m_xuanzhongEfc     = new UIObject3D[3];

    UIText m_zhabuDesc              = null;
    UIText m_zanbushiName           = null;
    UIImage m_vip2open              = null;

    UIObject3D m_zhanbushi          = null;

    UIText m_curPeopleNum           = null;
    UIText m_curJindu               = null;

    UIProgress m_jinduBar           = null;
    UIButton[] m_baoxiangBox        = new UIButton[4];
    UIText[] m_jinduMark            = new UIText[4];

    UIButton m_zhanbuBtn            = null;
    UIText m_zhanbuBtnTxt           = null;

    /// <summary>
    /// The last base info message. ShowAllZhanBu(null) redraws the panel from it.
    /// </summary>
    internal SC_FactionGetPrayBaseInfoRet m_msg = null;

    List<OnePrayLog> m_prayloglist  = null;

    UIProgress m_expProgress        = null;

    List<GuildConfig.GuildZhanBuData> m_guildZhanBuConfig = new List<GuildConfig.GuildZhanBuData>();

    /// <summary>
    /// Row for the message's faclevel. It supplies the four box strings and the progress cap.
    /// </summary>
    GuildConfig.GuildBaseData m_guildBaseData = null;

    /// <summary>
    /// Claimable effects, one per box, keyed by box index 0..3.
    /// </summary>
    UIObject3D[] m_effectCanGet = new UIObject3D[4];
}


/// <summary>
/// A popup for one reward box. ShowReward fills it from the box string and stores the parsed
/// fields, which OnGetRewardRet later reads to show the received reward.
/// </summary>
class GuildZhanBuBox : IGameUI<GuildZhanBuBox>
{
	override protected void OnCreate ()
	{
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_zhanbubox.xml");
        m_title = (UIText)m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text);
        m_tips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_lingqu = (UIButton)m_uiPanel.GetObject("btn_lingqu", UIObject.UIObjectType.Button);
        m_lingquTxt = (UIText)m_uiPanel.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
        m_yiLingqu = (UIText)m_uiPanel.GetObject("txt_yilingqu", UIObject.UIObjectType.Text);

        // Only slot 0 is filled by ShowReward, so slots 1 and 2 are hidden.
        for (int i = 0; i < 3; ++i)
        {
            m_itemIcon[i] = (UIIcon)m_uiPanel.GetObject("icon_item" + i, UIObject.UIObjectType.Icon);
            m_itemName[i] = (UIText)m_uiPanel.GetObject("text_item" + i, UIObject.UIObjectType.Text);
            m_itemNum[i] = (UIText)m_uiPanel.GetObject("text_num" + i, UIObject.UIObjectType.Text);

            if (i != 0)
            {
                m_itemIcon[i].SetVisible(false);
                m_itemName[i].SetVisible(false);
                m_itemNum[i].SetVisible(false);
            }
        }

        m_uiPanel.SetCallBack("btnclose", OnClickClose);
    }

    /// <summary>
    /// The string splits into four fields: reward type, id, count and threshold. For example,
    /// "1-2001-5-300" shows five of item 2001 and a threshold of 300.
    /// </summary>
    internal void ShowReward(string rewardInfo,bool canLinqu,bool yiLingqu, int boxIdx)
    {
        Item.Config cfg = null;
        string[] awardsIdInfo = rewardInfo.Split('-');

        uint disType = System.Convert.ToUInt32(awardsIdInfo[0]);
        uint id = System.Convert.ToUInt32(awardsIdInfo[1]);
        uint num = System.Convert.ToUInt32(awardsIdInfo[2]);
        uint pray = System.Convert.ToUInt32(awardsIdInfo[3]);
        cfg = RewardManager.GetRewardItem((RewardManager.ERewardType)disType, id);
        m_itemIcon[0].LoadItem(cfg);
        m_itemName[0].SetText(cfg.m_strName);
        m_itemNum[0].SetText("x" + num);

        m_tips.SetText(StringManager.GetString("PRAY_DADAO") + pray + StringManager.GetString("PRAY_DZBJDXX"));
        m_title.SetText(StringManager.GetString("PRAY_ZBBX"));
        m_yiLingqu.SetVisible(false);
        // A claimed box replaces its button with the claimed label. An unclaimable box keeps the
        // button but sets it to state 2.
        if (yiLingqu)
        {
            m_lingqu.SetVisible(false);
            m_lingquTxt.SetVisible(false);
            m_yiLingqu.SetVisible(true);
        }
        else if (!canLinqu)
        {
            m_lingqu.SetState(2);
        }
        // boxIdx is the 1-based box number that OnClickLingqu sends.
        m_boxIdx = boxIdx;
        m_lingqu.m_pCallBack = delegate()
        {
            OnClickLingqu();
        }; 
        m_awardsIdInfo = awardsIdInfo;
    }

    /// <summary>
    /// Builds a one-item reward list from the first three fields stored by ShowReward, so
    /// ShowReward must have run on this instance first.
    /// </summary>
    internal void OnGetRewardRet()
    {
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo ri = new UIGetRewards.RewardInfo();
        ri.itemtype = (byte)System.Convert.ToUInt32(m_awardsIdInfo[0]);
        ri.id = System.Convert.ToUInt32(m_awardsIdInfo[1]);
        ri.num = System.Convert.ToUInt32(m_awardsIdInfo[2]);
        rewards.Add(ri);
        UIGetRewards.ShowResult(rewards);
    }

	override protected void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    void OnClickClose()
    {
        IGameUI<GuildZhanBuBox>.Close();
    }

    /// <summary>
    /// Sends the 1-based box number recorded by ShowReward.
    /// </summary>
    void OnClickLingqu()
    {
        CS_FactionOpenPrayBox msg = new CS_FactionOpenPrayBox();
        msg.boxid = (uint)m_boxIdx;
        Network.Send(msg);
    }

	UIPanel m_uiPanel				= null;
    UIText m_title                  = null;
    UIText m_tips                   = null;
    int m_boxIdx                    = -1;
    UIButton m_lingqu               = null;
    UIText m_lingquTxt              = null;
    UIText m_yiLingqu               = null;

    UIIcon[] m_itemIcon             = new UIIcon[3];
    UIText[] m_itemName             = new UIText[3];
    UIText[] m_itemNum              = new UIText[3];

    string[] m_awardsIdInfo         = null;
}
