/*
 * Shows an upgrade screen with eight icons on an ellipse, the four stat totals, and the next
 * upgrade's cost and reward. OnXiShouClick checks the two cost items and sends
 * CS_ForamtionUpSGZPacket with the current level. The reply, handled by OnUpdateXiShou, stores the
 * new level and starts a chain of per-frame timers that OnUpdate advances: m_playEffect wobbles
 * icon 3 for 0.7 s, then m_leftTime turns the ring by one slot over 0.5 s. When the turn ends,
 * ShowIconDir shows the awards, starts m_scaleText's count-up on the raised stat, reloads the data
 * and rebuilds the panel. m_showXiuLianConfig is read by all of these and is replaced only in
 * UpdateData.
 */
using System;
using System.Collections.Generic;

class UIJewelryXiuLian :IGameUI< UIJewelryXiuLian >
{
    /// <summary>
    /// State of the one running stat count-up: the text being animated, its remaining time, and the
    /// totals before and after the level-up. ScaleShuXing consumes it and sets m_scaleText back to
    /// null when the time reaches 0.
    /// </summary>
    private class ScaleText
    {
        public UIText m_text = null;
        public float m_leftTime = 0.0f;
        public uint m_oldCount = 0;
        public uint m_newCount = 0;
    }
     protected override void  OnCreate()
	{
        // Messages with id 1798 are parsed by OnUpdateXiShou as SC_PlayerFormationSgzLevel; that
        // handler is what starts the level-up animation chain.
        Network.Register(1798, OnUpdateXiShou);
        RegEvent(EventManager.EventType.RefreshCommodity, OnRefreshCommodityState);

        // Every widget lookup below uses element names from this layout, so renaming an element
        // there means changing the matching string here.
        m_uiPanel = UIManager.CreatePanel("ui/uijewelryxiulian.xml");

		m_close = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);
        m_partner3d = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_pingTai = (UIObject3D)m_uiPanel.GetObject("effect_pingtai", UIObject.UIObjectType.Object3D);

        m_xiShou = (UIButton)m_uiPanel.SetCallBack("xishou", new UIManager.UICallBackDelegate(OnXiShouClick), UIObject.UIObjectType.Button);

        m_awardShuXing = (UIText)m_uiPanel.GetObject("txt_awardshuxing", UIObject.UIObjectType.Text);
        m_awardItem = (UIIcon)m_uiPanel.SetCallBack("txt_awarditemImage", OnAwardItemClick, UIObject.UIObjectType.Icon);
        m_awardItemName = (UIText)m_uiPanel.GetObject("txt_awarditemname", UIObject.UIObjectType.Text);
        m_awardNum = (UIText)m_uiPanel.GetObject("txt_awarditemnum", UIObject.UIObjectType.Text);

        m_xiShouTextBtn = (UIText)m_uiPanel.GetObject("txt_xishou", UIObject.UIObjectType.Text);

        m_xiShouEffect = (UIObject3D)m_uiPanel.GetObject("effect", UIObject.UIObjectType.Object3D);

        // Background 0 frames an item reward and background 1 a stat-bonus reward;
        // ShowCurrXiuLianInfo turns on one of them.
        m_backImageShuXing[0] = (UIImage)m_uiPanel.GetObject("jiuba_xiulianxxbg0", UIObject.UIObjectType.Image);
        m_backImageShuXing[1] = (UIImage)m_uiPanel.GetObject("jiuba_xiulianxxbg1", UIObject.UIObjectType.Image);

        m_itemBackImage = (UIImage)m_uiPanel.GetObject("common_kuang", UIObject.UIObjectType.Image);

        System.String strName = "";
        // Four stat rows and four tip texts; ShowCurrXiuLianInfo labels row 0 ALL_MAXHP, 1
        // ALL_WUFANG, 2 ALL_MOFANG and 3 ALL_ATK. Only the first two indices get cost-item
        // widgets, which is why the cost arrays have length 2.
        for (int i = 0; i < 4; ++i)
        {
            strName = "text_shuxing" + i;
            m_shuXingText[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);
            // m_UserData holds the last total written for the row; ShowIconDir casts it to uint as
            // the starting value of a count-up, so it has to be a number before the first
            // level-up.
            m_shuXingText[i].m_UserData = 0;

            strName = "text_shuxingname" + i;
            m_shuXingNameText[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);

            strName = "text_xishoutips" + i;
            m_xiShouText[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);


            if (i < 2)
            {
                strName = "text_needitemnum" + i;
                m_castItemNum[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);

                strName = "needitemimage" + i;
                m_castItemImage[i] = (UIIcon)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Icon);

                strName = "text_needitemname" + i;
                m_castItemName[i] = (UIText)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Text);
            }
        }

        for (int i = 0; i < m_xiuLianIcon.Length; ++i)
        {
            strName = "icon_" + i;
            m_xiuLianIcon[i] = (UIIcon)m_uiPanel.GetObject(strName, UIObject.UIObjectType.Icon);
            // Icon 0's layout rect supplies the size every icon is drawn at and the centre of the
            // ellipse; ShowIconDir overwrites all other icon positions.
            if (i == 0)
            {
                m_iconRectWidth = m_xiuLianIcon[i].m_fWidth;
                m_iconRectHight = m_xiuLianIcon[i].m_fHeight;

                m_x = m_xiuLianIcon[i].m_fInitX;
                m_y = m_xiuLianIcon[i].m_fInitY;
            }

            // Base angles step by π/4 from -π: icon 0 at -π, icon 3 at -π/4, icon 7 at 3π/4.
            // ShowIconDir subtracts up to another π/4 from these.
            m_xiuLianIconData[i] = -System.Math.PI + i * (System.Math.PI) / 4;
        }

        // Angle -π/2 on the ellipse: cos gives 0, so x = m_x, and y = m_y - 180 before the flip
        // below. Icon 3 settles at this same angle, so the effect sits on top of it.
        float x = m_x + (float)System.Math.Cos(-(System.Math.PI / 2)) * m_radiusX; 
        float y = m_y + (float)System.Math.Sin(-(System.Math.PI / 2)) * m_radiusY;

        // Mirrors y against 800; ShowIconDir and WaittingRefreshPanel apply the same flip, so
        // icons and effect share one coordinate space.
        y = 800.0f - y;

        // Sized at full icon size, the same as an icon at scale 1.
        m_xiShouEffect.m_Rect.m_fLeft = x - m_iconRectWidth * 1.0f / 2.0f;
        m_xiShouEffect.m_Rect.m_fRight = x + m_iconRectWidth * 1.0f / 2.0f;
        m_xiShouEffect.m_Rect.m_fTop = y - m_iconRectHight * 1.0f / 2.0f;
        m_xiShouEffect.m_Rect.m_fBottom = y + m_iconRectHight * 1.0f / 2.0f;

        m_xiShouEffect.InitPosition();

        if (JewelryStoreManage.OnJudgeXiuLianRed())
        {
        }

        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        // Shows four money-bar entries and parents the bar to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 250, -5, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // Runs only after all widgets are bound, because ShowPanel positions the icons and fills
        // every text.
        ShowPanel();

        m_backMain = (UIButton)m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);

        // Effect 156 is added here and removed in OnDestroy; keep the two calls paired.
        UIEffectManager.AddEffect(156, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, true, false, 1.0f);
	}
    protected override void OnDestroy()
    {
        UIEffectManager.RemoveEffect(156);
        m_uiPanel.Destroy();
    }
    private void OnClickClose()
    {
        // With a pending skip chain, goes back along it; otherwise opens UIJewelryStore. This
        // panel closes in both cases.
        if (GameUIManager.m_kipUiData.Count > 0)
        {

            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIJewelryStore>.Instance(); 
        }

        IGameUI<UIJewelryXiuLian>.Close(false);
    }

    /// <summary>
    /// Three timers, each helper running only while its timer is positive. After a level-up they
    /// run in turn: m_playEffect, then m_leftTime (set when m_playEffect ends), then m_scaleText
    /// (created when m_leftTime ends). ShowIconDir is tested before WaittingRefreshPanel, so the
    /// turn starts on the frame after the wobble ends.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_leftTime > 0.0f)
        {
            ShowIconDir();
        }

        if (m_playEffect > 0.0f)
        {
            WaittingRefreshPanel();
        }

        if (m_scaleText != null && m_scaleText.m_leftTime > 0.0f)
        {
            ScaleShuXing();
        }
    }

    /// <summary>
    /// Recomputes the stat totals and fetches the config keyed by RoleInfo.m_sgz; whenever m_sgz
    /// changes, this must run before m_showXiuLianConfig is read again.
    /// </summary>
    internal void UpdateData()
    {
        JewelryStoreManage.CalculateXiuLianShuXing();
        m_showXiuLianConfig = JewelryStoreManage.GetNextCrystalDataById(RoleInfo.m_sgz);

    }

    internal void ShowPanel()
    {
        UpdateData();

        if (m_partner3d != null)
        {
            m_partner3d.Load(RoleInfo.m_uRenderID);
        }

        if (m_pingTai != null)
        {
            // The platform effect id is 166 plus the role's quality; for example, quality 3 loads
            // effect 169.
            m_pingTai.LoadUIEffect((uint)(166 + (int)RoleInfo.m_uQuality));
        }

        // With init true, the award and refresh branch is skipped. m_leftTime is still 0 on
        // creation, so the icons are drawn at their settled positions (offset 1).
        ShowIconDir(true);

        ShowCurrXiuLianInfo();
    }

    /// <summary>
    /// Places the eight icons for the current point of the turn. On the frame the turn ends (unless
    /// init), it also shows the awards, sets up the count-up and refreshes the panel. It counts
    /// m_leftTime down itself, so each call advances time by one frame.
    /// </summary>
    internal void ShowIconDir(bool init = false)
    {
        m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_leftTime <= 0.0f)
        {
            m_leftTime = 0.0f;
        }

        // Cosine ease as m_leftTime drains: (1 - cos(π·t/T))/2 is 1 at t = T and 0 at t = 0, and
        // the next line inverts it, so offset runs from 0 to 1. With T = 0.5 and t = 0.25, offset
        // is 0.5.
        float offset = -0.5f * ((float)(System.Math.Cos(((float)System.Math.PI * m_leftTime) / m_leftTotalTime) - 1));
        offset =  1 - offset;

        for (int i = 0; i < m_xiuLianIconData.Length; ++i)
        {
            // Each icon moves back by offset·π/4, one slot over a full turn; icon 3 goes from -π/4
            // to -π/2.
            double data = m_xiuLianIconData[i] - offset * (System.Math.PI) / 4;
            double scale = 0;
            // Angles above π/2 skip this block and keep scale 0, as icon 7 does for most of the
            // turn. The lowest angle reached is -5π/4, so the lower bound is never hit.
            if (data > (-System.Math.PI / 2) * 3 && data <= (System.Math.PI / 2) )
            {
                // An icon whose angle equals -5π/4, icon 0's settled angle, is hidden; in-range
                // icons at other angles are shown.
                if (data == -(System.Math.PI / 4) * 5)
                {
                    m_xiuLianIcon[i].SetVisible(false);
                }else
                {
                    m_xiuLianIcon[i].SetVisible(true);
                }

                // Piecewise linear size from the angle: 1 at -π/2, 0.5 at 0 and at -π, 0 at π/2
                // and -3π/2. For example, data = -π/4 gives (π/2 + π/4)/π = 0.75. data = π/2
                // exactly matches no branch and stays 0.
                if (data < (System.Math.PI / 2) && data >= 0)
                {
                    scale = ((System.Math.PI / 2) - data) / System.Math.PI;
                }else if (data < 0 && data >= -(System.Math.PI / 2))
                {
                    scale = ((System.Math.PI / 2) + Math.Abs(data)) / System.Math.PI;
                }
                else if (data < -(System.Math.PI / 2) && data >= -(System.Math.PI))
                {
                    scale = (System.Math.PI - Math.Abs(data) + (System.Math.PI / 2)) / System.Math.PI;
                }else if (data < -(System.Math.PI) && data >= -(System.Math.PI / 2) * 3)
                {
                    scale = ((System.Math.PI / 2) * 3 - Math.Abs(data)) / System.Math.PI;
                }
            }
            else
            {
                m_xiuLianIcon[i].SetVisible(true);
            }

            

            // Ellipse with radii 250 and 180 around icon 0's position; data = 0 puts an icon 250
            // to the right of the centre at the centre's height.
            float x = m_x + (float)System.Math.Cos(data) * m_radiusX;
            float y = m_y + (float)System.Math.Sin(data) * m_radiusY;

            y = 800.0f - y;

            // Clamps so the rect never exceeds full size and alpha stays within 0 to 1.
            if (scale > 1)
                scale = 1;
            else if (scale < 0)
                scale = 0;

            // The rect is centred on (x, y) and scaled from the base icon size; scale 0.5 gives
            // half width and half height.
            m_xiuLianIcon[i].m_Rect.m_fLeft = x - m_iconRectWidth * (float)scale / 2.0f;
            m_xiuLianIcon[i].m_Rect.m_fRight = x + m_iconRectWidth * (float)scale / 2.0f;
            m_xiuLianIcon[i].m_Rect.m_fTop = y - m_iconRectHight * (float)scale / 2.0f;
            m_xiuLianIcon[i].m_Rect.m_fBottom = y + m_iconRectHight * (float)scale / 2.0f;

            m_xiuLianIcon[i].InitPosition();

            // Alpha equals scale, so icons shrink and fade together as they move away from -π/2.
            m_xiuLianIcon[i].SetAlpha((float)scale);
        }

        // Runs once per level-up, on the frame the turn reaches 0. m_leftTime is clamped to
        // exactly 0 above, which keeps this equality reliable, and OnUpdate stops calling this
        // method afterwards.
        if (m_leftTime == 0.0f && (!init))
        {
            // ShowAward still sees the config for the level just completed, because UpdateData
            // runs only further down.
            ShowAward();
            if (m_showXiuLianConfig != null)
            {
                string szShuXing = "";
                uint uItemCount = 0;
                // mdef is tested before def because "mdef" contains "def"; reordering would send
                // magic defence to row 1. The text after the prefix must parse as a number or
                // Convert.ToUInt32 throws. Example: "mdef+30" with m_faFang at 100 counts row 2 up
                // from its last shown total to 130.
                if (m_showXiuLianConfig.m_shuxing.Contains("mdef"))
                {
                    szShuXing = m_showXiuLianConfig.m_shuxing.Replace("mdef+", "");
                    uItemCount = System.Convert.ToUInt32(szShuXing);

                    m_scaleText = new ScaleText();
                    m_scaleText.m_leftTime = m_scaleTotalTime;
                    m_scaleText.m_text = m_shuXingText[2];
                    m_scaleText.m_oldCount = (uint)m_shuXingText[2].m_UserData;
                    // This panel recalculates the totals only in UpdateData, which runs after this
                    // block, so the bonus is added to the pre-upgrade total to get the target.
                    m_scaleText.m_newCount = uItemCount + JewelryStoreManage.m_faFang;

                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("def"))
                {
                    szShuXing = m_showXiuLianConfig.m_shuxing.Replace("def+", "");
                    uItemCount = System.Convert.ToUInt32(szShuXing);

                    m_scaleText = new ScaleText();
                    m_scaleText.m_leftTime = m_scaleTotalTime;
                    m_scaleText.m_text = m_shuXingText[1];
                    m_scaleText.m_oldCount = (uint)m_shuXingText[1].m_UserData;
                    m_scaleText.m_newCount = uItemCount + JewelryStoreManage.m_wuFang;
                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("maxhp"))
                {
                    szShuXing = m_showXiuLianConfig.m_shuxing.Replace("maxhp+", "");
                    uItemCount = System.Convert.ToUInt32(szShuXing);
                    m_scaleText = new ScaleText();
                    m_scaleText.m_leftTime = m_scaleTotalTime;
                    m_scaleText.m_text = m_shuXingText[0];
                    m_scaleText.m_oldCount = (uint)m_shuXingText[0].m_UserData;
                    m_scaleText.m_newCount = uItemCount + JewelryStoreManage.m_shengMing;
                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("atk"))
                {
                    szShuXing = m_showXiuLianConfig.m_shuxing.Replace("atk+", "");
                    uItemCount = System.Convert.ToUInt32(szShuXing);

                    m_scaleText = new ScaleText();
                    m_scaleText.m_leftTime = m_scaleTotalTime;
                    m_scaleText.m_text = m_shuXingText[3];
                    m_scaleText.m_oldCount = (uint)m_shuXingText[3].m_UserData;
                    m_scaleText.m_newCount = uItemCount + JewelryStoreManage.m_gongJie;
                }else
                {
                    // No recognised stat means no count-up, and ShowCurrXiuLianInfo writes all
                    // four rows directly.
                    m_scaleText = null;
                }
            }

            // Order matters here. The new config must be loaded before ShowCurrXiuLianInfo, and
            // m_scaleText must already exist so that method skips writing the animated row.
            UpdateData();

            ShowCurrXiuLianInfo();
        }

        // Runs on every frame of the turn as well, after the rects have moved.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    internal void ResetIconPosition()
    {
    }

    /// <summary>
    /// Checks both cost items against the current config, presses the button and sends the upgrade
    /// request with RoleInfo.m_sgz and select position 0. ShowCurrXiuLianInfo sets the button back
    /// to Enable.
    /// </summary>
    internal void OnXiShouClick()
    {
        if (m_showXiuLianConfig != null)
        {
            uint uItemCount0 = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast0);

            uint uItemCount1 = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast1);

            // Item 0 is checked first, so when both items are short, only item 0's get-way screen
            // opens.
            if (uItemCount0 < m_showXiuLianConfig.m_need0)
            {
                Item.Config item = Item.GetItem(JewelryStoreManage.m_xiuLianCast0);
                if (item != null)
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(item);

                    return;
                }
            }

            if (uItemCount1 < m_showXiuLianConfig.m_need1)
            {
                Item.Config item = Item.GetItem(JewelryStoreManage.m_xiuLianCast1);
                if (item != null)
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(item);

                    return;
                }
            }

            // Configs with m_fire ask for confirmation first and show a recommended fight power.
            if (m_showXiuLianConfig != null && m_showXiuLianConfig.m_fire)
            {

                string szData =  StringManager.GetString("XIULIANTUIJIANZHANDOULI");
                
                // The recommendations are a '-' separated string indexed by m_sgzColor; for
                // example, "1000-2000-3000" with m_sgzColor 1 picks 2000. An out-of-range index
                // leaves the uncoloured "0".
                string[] levels = szData.Split('-');
                string szFightPower = "0";
                if (m_showXiuLianConfig.m_sgzColor >= 0 && m_showXiuLianConfig.m_sgzColor < levels.Length)
                {
                    szFightPower = levels[m_showXiuLianConfig.m_sgzColor];
                    // Colour 6 is used when the player's fight power is below the recommendation,
                    // colour 2 otherwise; the number goes through changeShiWan for display.
                    if (System.Convert.ToUInt32(szFightPower) > RoleInfo.m_uFight)
                    {
                        szFightPower = GameCommon.GetQualityColor(6) + GameCommon.changeShiWan(System.Convert.ToUInt32(szFightPower)) + "#C";
                    }
                    else
                    {
                        szFightPower = GameCommon.GetQualityColor(2) + GameCommon.changeShiWan(System.Convert.ToUInt32(szFightPower)) + "#C";
                    }
                }
                
                

                String szMessage = String.Format(StringManager.GetString("JEWELRY_XIULIAN7"), szFightPower);

                String[] buttons = new String[] { StringManager.GetString("JEWELRY_XIULIAN4"), StringManager.GetString("CANCEL") };

                IGameUI<UIMessageBox>.Instance().ShowMessageBox(szMessage, buttons, index =>
                {
                    // Only the first button (JEWELRY_XIULIAN4) sends the request; Cancel does
                    // nothing.
                    if (index == 0)
                    {
                        m_xiShou.SetState(UIButton.ButtonStatus.Press);
                        CS_ForamtionUpSGZPacket cs = new CS_ForamtionUpSGZPacket();
                        cs.sgzlevel = RoleInfo.m_sgz;
                        cs.selectpos = 0;
                        Network.Send(cs);
                    }
                });
            }else
            {
                m_xiShou.SetState(UIButton.ButtonStatus.Press);

                CS_ForamtionUpSGZPacket cs = new CS_ForamtionUpSGZPacket();
                cs.sgzlevel = RoleInfo.m_sgz;
                cs.selectpos = 0;
                Network.Send(cs);
            }
            
        }
    }

    internal void OnAwardItemClick()
    {
        // The award icon's m_UserData is the Item.Config set in ShowCurrXiuLianInfo, with m_uCount
        // overwritten by the award amount, so the info layer shows that amount.
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;

        if (item != null)
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, (int)item.m_uCount);
        }
    }

    /// <summary>
    /// Bound to the cost icons. zuGou is true when the player holds enough of the item, which opens
    /// the item info; false when short, which opens the get-way screen.
    /// </summary>
    internal void OnUseItemClick(bool zuGou = true)
    {
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;

        if (item != null)
        {
            if (zuGou)
            {
                IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, (int)item.m_uCount);
            }
            else
            {
                IGameUI<ItemGetWay>.Instance().ShowGetway(item);
            }
            
        }
    }

    /// <summary>
    /// Rebuilds the panel from m_showXiuLianConfig and the JewelryStoreManage totals. It clears
    /// every text and hides the optional widgets, then fills them for either the no-upgrade state
    /// or the next upgrade. With no config it returns early and leaves the previous content.
    /// </summary>
    internal void ShowCurrXiuLianInfo()
    {
        if (m_showXiuLianConfig == null)
        {
            return;
        }

        string szDes = "";

        // Award entries are ';' separated, each 'type-id-count'. Only the first is shown here;
        // ShowAward uses all of them. String.Split always returns at least one element, so the
        // Length check below always passes.
        string[] awardList = m_showXiuLianConfig.m_awardItem.Split(';');

        m_backImageShuXing[0].SetVisible(false);

        m_backImageShuXing[1].SetVisible(false);

        m_awardNum.SetText("");

        m_awardItemName.SetText("");

        m_awardItem.SetVisible(false);

        m_awardShuXing.SetText("");

        if (awardList.Length > 0)
        {
            string[] item = awardList[0].Split('-');
            // When the first entry has fewer than three '-' parts, the stat bonus from m_shuxing
            // is shown with background 1 instead of an item.
            if (item.Length >= 3)
            {
                uint itemIndex = System.Convert.ToUInt32(item[1]);
                uint uItemCount = System.Convert.ToUInt32(item[2]);

                uint itemType = System.Convert.ToUInt32(item[0]);

                Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, itemIndex);

                if (itemConfig != null)
                {
                    m_awardNum.SetText("x" + GameCommon.changeSmallWan(uItemCount));

                    m_awardItemName.SetText(GameCommon.GetQualityColor(itemConfig.m_uQuality) + itemConfig.m_strName);

                    m_awardItem.LoadItem(itemConfig);

                    m_awardItem.SetVisible(true);

                    itemConfig.m_uCount = uItemCount;

                    m_awardItem.m_UserData = itemConfig;
                }

                m_backImageShuXing[0].SetVisible(true);

                m_awardItem.SetVisible(true);
            }
            else
            {
                m_backImageShuXing[1].SetVisible(true);

                string szShuXing = "";

                // Same prefix order as in ShowIconDir; an unrecognised stat falls back to
                // m_tipsDes as the text.
                if (m_showXiuLianConfig.m_shuxing.Contains("mdef"))
                {
                    szShuXing = StringManager.GetString("ALL_MOFANG") + "+" + m_showXiuLianConfig.m_shuxing.Replace("mdef+", "");
                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("def"))
                {
                    szShuXing = StringManager.GetString("ALL_WUFANG") + "+" + m_showXiuLianConfig.m_shuxing.Replace("def+", "");
                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("maxhp"))
                {
                    szShuXing = StringManager.GetString("ALL_MAXHP") + "+" + m_showXiuLianConfig.m_shuxing.Replace("maxhp+", "");
                }
                else if (m_showXiuLianConfig.m_shuxing.Contains("atk"))
                {
                    szShuXing = StringManager.GetString("ALL_ATK") + "+" + m_showXiuLianConfig.m_shuxing.Replace("atk+", "");
                }else
                {
                    szShuXing = m_showXiuLianConfig.m_tipsDes;
                }

                m_awardShuXing.SetText(szShuXing);

            }
        }

        // Skips writing the row m_scaleText is animating, so its old number stays until
        // ScaleShuXing swaps in the new one. m_UserData is still set to the new total, which is
        // where the next count-up starts.
        if (m_scaleText == null || (m_scaleText != null && m_scaleText.m_text != m_shuXingText[0]))
        {
            m_shuXingText[0].SetText(JewelryStoreManage.m_shengMing.ToString());
        }
        
        m_shuXingText[0].m_UserData = JewelryStoreManage.m_shengMing;

        if (m_scaleText == null || (m_scaleText != null && m_scaleText.m_text != m_shuXingText[1]))
        {
            m_shuXingText[1].SetText(JewelryStoreManage.m_wuFang.ToString());
        }
        
        m_shuXingText[1].m_UserData = JewelryStoreManage.m_wuFang;

        if (m_scaleText == null || (m_scaleText != null && m_scaleText.m_text != m_shuXingText[2]))
        {
            m_shuXingText[2].SetText(JewelryStoreManage.m_faFang.ToString());
        }
        
        m_shuXingText[2].m_UserData = JewelryStoreManage.m_faFang;

        if (m_scaleText == null || (m_scaleText != null && m_scaleText.m_text != m_shuXingText[3]))
        {
            m_shuXingText[3].SetText(JewelryStoreManage.m_gongJie.ToString());
        }
        
        m_shuXingText[3].m_UserData = JewelryStoreManage.m_gongJie;

        m_shuXingNameText[0].SetText(StringManager.GetString("ALL_MAXHP") + ":");

        m_shuXingNameText[1].SetText(StringManager.GetString("ALL_WUFANG") + ":");

        m_shuXingNameText[2].SetText(StringManager.GetString("ALL_MOFANG") + ":");

        m_shuXingNameText[3].SetText(StringManager.GetString("ALL_ATK") + ":") ;

        // Tip 0 formats the current level into JEWELRY_XIULIAN0.
        szDes = String.Format(StringManager.GetString("JEWELRY_XIULIAN0"), RoleInfo.m_sgz);

        m_xiShouText[0].SetText(szDes);

        m_xiShouText[3].SetText("");

        m_xiShouText[1].SetText("");

        m_xiShouText[2].SetText("");

        m_castItemImage[0].SetVisible(false);

        m_castItemImage[1].SetVisible(false);

        m_castItemNum[0].SetText("");

        m_castItemNum[1].SetText("");

        m_castItemName[0].SetText("");

        m_castItemName[1].SetText("");

        m_xiShou.SetVisible(false);

        m_xiShouTextBtn.SetText("");

        m_itemBackImage.SetVisible(true);
        // When the fetched config's level equals the current level, the panel shows
        // JEWELRY_XIULIAN2 and hides the award, cost and button widgets instead of offering an
        // upgrade.
        if (m_showXiuLianConfig.m_level == RoleInfo.m_sgz)
        {
            m_xiShouText[3].SetText(StringManager.GetString("JEWELRY_XIULIAN2"));
            m_itemBackImage.SetVisible(false);

            m_backImageShuXing[0].SetVisible(false);
            m_backImageShuXing[1].SetVisible(false);

            m_awardShuXing.SetVisible(false);
            m_awardItem.SetVisible(false);
            m_awardNum.SetVisible(false);
            m_awardItemName.SetVisible(false);
        }else
        {

            List<string> keyStepTips = JewelryStoreManage.GetXiuLianKeyStep(RoleInfo.m_sgz);

            // At most two key-step tips are shown, in tip texts 1 and 2; the break after i = 1
            // keeps i + 1 inside the four-element array.
            for (int i = 0; i < keyStepTips.Count; ++i)
            {
                m_xiShouText[i + 1].SetText(keyStepTips[i]);

                if (i >= 1)
                    break;
            }

            uint uItemCount0 = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast0);

            uint uItemCount1 = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast1);

            // A zero requirement leaves this cost row hidden. Counts use colour 2 when enough is
            // held and colour 6 when short; for example, 3 held of 5 needed shows colour 6 plus
            // "3/5", and clicking opens the get-way screen.
            if (m_showXiuLianConfig.m_need0 != 0)
            {
                Item.Config item = Item.GetItem(JewelryStoreManage.m_xiuLianCast0);

                if (item != null)
                {
                    m_castItemImage[0].LoadItem(item);

                    m_castItemImage[0].SetVisible(true);

                    m_castItemImage[0].m_UserData = item;

                    if (uItemCount0 >= m_showXiuLianConfig.m_need0)
                    {
                        szDes = GameCommon.GetQualityColor(2) + uItemCount0 + "/" + m_showXiuLianConfig.m_need0;

                        m_castItemImage[0].m_pCallBack = new UIManager.UICallBackDelegate(() => { OnUseItemClick(true); });
                    }else
                    {
                        szDes = GameCommon.GetQualityColor(6) + uItemCount0 + "/" + m_showXiuLianConfig.m_need0;

                        m_castItemImage[0].m_pCallBack = new UIManager.UICallBackDelegate(() => { OnUseItemClick(false); });
                    }

                    m_castItemNum[0].SetText(szDes);

                    m_castItemName[0].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                }
            }

            if (m_showXiuLianConfig.m_need1 != 0)
            {
                Item.Config item = Item.GetItem(JewelryStoreManage.m_xiuLianCast1);

                if (item != null)
                {
                    m_castItemImage[1].LoadItem(item);

                    m_castItemImage[1].SetVisible(true);

                    m_castItemImage[1].m_UserData = item;

                    if (uItemCount1 >= m_showXiuLianConfig.m_need1)
                    {
                        szDes = GameCommon.GetQualityColor(2) + uItemCount1 + "/" + m_showXiuLianConfig.m_need1;

                        m_castItemImage[1].m_pCallBack = new UIManager.UICallBackDelegate(() => { OnUseItemClick(true); });
                    }
                    else
                    {
                        szDes = GameCommon.GetQualityColor(6) + uItemCount1 + "/" + +m_showXiuLianConfig.m_need1;

                        m_castItemImage[1].m_pCallBack = new UIManager.UICallBackDelegate(() => { OnUseItemClick(false); });
                    }

                    m_castItemNum[1].SetText(szDes);

                    m_castItemName[1].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                }
            }

            // Re-enables the button that OnXiShouClick left pressed.
            m_xiShou.SetVisible(true);

            m_xiShou.SetState(UIButton.ButtonStatus.Enable);

            m_xiShouTextBtn.SetText(StringManager.GetString("JEWELRY_XIULIAN4"));
        }

        // Effect 139 replaces what was loaded on m_xiShouEffect, including effect 156 from
        // OnUpdateXiShou.
        m_xiShouEffect.LoadUIEffect(139);
    }

    /// <summary>
    /// Handles the upgrade reply by storing the new level in RoleInfo.m_sgz and starting the 0.7 s
    /// effect timer. The panel refreshes only after the wobble and the turn, when ShowIconDir calls
    /// UpdateData with this level.
    /// </summary>
    void OnUpdateXiShou(GaldevioPacket p)
    {
        SC_PlayerFormationSgzLevel recPcaket = new SC_PlayerFormationSgzLevel(p);
        if (recPcaket != null)
        {
            AudioManager.Play("audio/yinxiao_wupinhecheng.wav.audio");

            RoleInfo.m_sgz = recPcaket.sgzlevel;

            m_xiShouEffect.LoadUIEffect(156);

            m_playEffect = m_playTotalEffect;

            // When the jiuba04 guide is active, completes guide 69 and moves the guide list on.
            if (GuideManager.IsCurrentGuide("jiuba04"))
            {
                GuideManager.CompleteGuide(69);
                GuideManager.StartGuideList();
                RoleDuplicate.UpdateGuideList();
            }
        }
    }

    /// <summary>
    /// Counts the effect timer down and wobbles icon 3 around -π/2. When the timer hits 0, it
    /// starts the ring turn by setting m_leftTime and sets the partner's initial animation name if
    /// a model is loaded.
    /// </summary>
    void WaittingRefreshPanel()
    {
        m_playEffect -= GameRoot.m_fTimeSinceLastFrame;
        if (m_playEffect <= 0.0f)
        {
            m_playEffect = 0.0f;

            m_leftTime = m_leftTotalTime;

            if (m_partner3d.m_RenderInstance != null)
            {
                m_partner3d.m_strInitAnimName = "daiji_zhanli_teshu";
            }
        }

        // Ten full sine cycles over 0.7 s, with the angle off by at most π/200 (about 0.9°). Scale
        // then works out to 1 - |p|/200, between 0.995 and 1. On the last frame m_playEffect is 0,
        // so p is 0 and the icon ends exactly at -π/2.
        float p = (float)System.Math.Sin((m_playEffect / m_playTotalEffect) * System.Math.PI * 20);

        double data = -System.Math.PI / 2 + p * (System.Math.PI) / 200;
        double scale = 0;
        if (data >= -(System.Math.PI / 2) * 3 && data <= (System.Math.PI / 2))
        {
            if (data < (System.Math.PI / 2) && data >= 0)
            {
                scale = ((System.Math.PI / 2) - data) / System.Math.PI;
            }
            else if (data < 0 && data >= -(System.Math.PI / 2))
            {
                scale = ((System.Math.PI / 2) + Math.Abs(data)) / System.Math.PI;
            }
            else if (data < -(System.Math.PI / 2) && data >= -(System.Math.PI))
            {
                scale = (System.Math.PI - Math.Abs(data) + (System.Math.PI / 2)) / System.Math.PI;
            }
            else if (data < -(System.Math.PI) && data >= -(System.Math.PI / 2) * 3)
            {
                scale = ((System.Math.PI / 2) * 3 - Math.Abs(data)) / System.Math.PI;
            }
        }

        float x = m_x + (float)System.Math.Cos(data) * m_radiusX;
        float y = m_y + (float)System.Math.Sin(data) * m_radiusY;

        y = 800.0f - y;

        if (scale > 1)
            scale = 1;
        else if (scale < 0)
            scale = 0;

        // Only icon 3 moves, because it is the icon settled at -π/2 under the effect.
        m_xiuLianIcon[3].m_Rect.m_fLeft = x - m_iconRectWidth * (float)scale / 2.0f;
        m_xiuLianIcon[3].m_Rect.m_fRight = x + m_iconRectWidth * (float)scale / 2.0f;
        m_xiuLianIcon[3].m_Rect.m_fTop = y - m_iconRectHight * (float)scale / 2.0f;
        m_xiuLianIcon[3].m_Rect.m_fBottom = y + m_iconRectHight * (float)scale / 2.0f;

        m_xiuLianIcon[3].InitPosition();

        m_xiuLianIcon[3].SetAlpha((float)scale);
    }

    /// <summary>
    /// Shows the rewards of the level just reached: every award entry with at least three parts
    /// goes to UIGetRewards, followed by optional tips and a partner awake result. ShowIconDir
    /// calls this before UpdateData replaces the config.
    /// </summary>
    void ShowAward()
    {
        if (m_showXiuLianConfig == null)
        {
            return;
        }

        string[] awardList = m_showXiuLianConfig.m_awardItem.Split(';');

        System.Collections.Generic.List<UIGetRewards.RewardInfo> items = new System.Collections.Generic.List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < awardList.Length; ++i)
        {
            string[] item = awardList[i].Split('-');
            if (item.Length >= 3)
            {
                uint itemIndex = System.Convert.ToUInt32(item[1]);
                uint uItemCount = System.Convert.ToUInt32(item[2]);

                uint itemType = System.Convert.ToUInt32(item[0]);

                UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                info.id = itemIndex;
                // Convert.ToByte throws OverflowException for a type above 255.
                info.itemtype = System.Convert.ToByte(itemType);
                info.num = uItemCount;

                items.Add(info);
            }
        }

        UIGetRewards.ShowResult(items);

        // Shown only when m_awardAddTimes is non-zero; m_tipsDes is used as a StringManager key
        // here.
        if (m_showXiuLianConfig.m_awardAddTimes != 0)
        {
            TipsManage.ShowTips(StringManager.GetString(m_showXiuLianConfig.m_tipsDes));
        }

        string szShuXing = "";

        if (m_showXiuLianConfig.m_shuxing.Contains("mdef"))
        {
            szShuXing = StringManager.GetString("ALL_MOFANG") + "+" + m_showXiuLianConfig.m_shuxing.Replace("mdef+", "");

        }
        else if (m_showXiuLianConfig.m_shuxing.Contains("def"))
        {
            szShuXing = StringManager.GetString("ALL_WUFANG") + "+" + m_showXiuLianConfig.m_shuxing.Replace("def+", "");
        }
        else if (m_showXiuLianConfig.m_shuxing.Contains("maxhp"))
        {
            szShuXing = StringManager.GetString("ALL_MAXHP") + "+" + m_showXiuLianConfig.m_shuxing.Replace("maxhp+", "");
        }
        else if (m_showXiuLianConfig.m_shuxing.Contains("atk"))
        {
            szShuXing = StringManager.GetString("ALL_ATK") + "+" + m_showXiuLianConfig.m_shuxing.Replace("atk+", "");
        }

        // An unrecognised stat leaves szShuXing empty, so no stat tip is shown.
        if (szShuXing.Length > 0)
        {
            TipsManage.ShowTips(szShuXing);
        }

        // m_sgzColorJie takes priority over m_sgzColor. Both open the awake result for the role's
        // partner, the first passing false as the second argument.
        if (m_showXiuLianConfig.m_sgzColorJie != 0)
        {
            RolePartner.PartnerItem partner = RolePartner.GetRolePartner();
            if (partner != null)
            {
                IGameUI<UIPartnerAwakeResult>.Instance().ShowResult(partner.uuid, false);
            }
        }else if (m_showXiuLianConfig.m_sgzColor != 0)
        {
            RolePartner.PartnerItem partner = RolePartner.GetRolePartner();
            if (partner != null)
            {
                IGameUI<UIPartnerAwakeResult>.Instance().ShowResult(partner.uuid);
            }

        }

    }

    /// <summary>
    /// Runs the count-up over m_scaleTotalTime (1 s), switching when half of m_playTotalEffect
    /// (0.35 s) remains. Before the switch the font grows by (0.7 - left)/0.7, reaching 1.5 at the
    /// switch. After it the text shows m_newCount and the font shrinks from 1.5 to 1; for example,
    /// 0.175 s left gives 1 + 0.175/0.7 = 1.25.
    /// </summary>
    void ScaleShuXing()
    {
        m_scaleText.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;

        if (m_scaleText.m_leftTime <= 0.0f)
        {
            m_scaleText.m_leftTime = 0.0f;
        }

        

        if (m_scaleText.m_leftTime > (m_playTotalEffect / 2))
        {
            m_scaleText.m_text.SetFontScale(1.0f + (m_playTotalEffect - m_scaleText.m_leftTime) / m_playTotalEffect);
        }else
        {
            m_scaleText.m_text.SetText(m_scaleText.m_newCount.ToString());

            m_scaleText.m_text.SetFontScale(1.0f + (m_scaleText.m_leftTime) / m_playTotalEffect);
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // Clearing m_scaleText stops OnUpdate calling this method and lets ShowCurrXiuLianInfo
        // write all four rows again.
        if (m_scaleText.m_leftTime == 0.0f)
        {
            m_scaleText = null;
        }
    }

    internal void OnRefreshCommodityState()
    {
    }

    private void OnButtonMain()
    {
        // Clears the skip chain and all open UIs before showing the main UI.
        GameUIManager.ClearAllSkipData();

        GameUIManager.Clear();

        GameUIManager.ShowMainUI();
    }

    private UIPanel m_uiPanel = null;
	private UIButton m_close = null;

    private UIObject3D m_partner3d= null;
    private UIObject3D m_pingTai = null;

    private UIText m_awardShuXing = null;
    private UIIcon m_awardItem = null;
    private UIText m_awardNum = null;
    private UIText m_awardItemName = null;

    private UIImage[] m_backImageShuXing = new UIImage[2];
    private UIText[] m_shuXingText = new UIText[4];

    private UIText[] m_shuXingNameText = new UIText[4] ;
    private UIText[] m_xiShouText = new UIText[4];
    private UIText[] m_castItemNum = new UIText[2] ;
    private UIIcon[] m_castItemImage = new UIIcon[2] ;

    private UIButton m_xiShou = null;
    private UIText m_xiShouTextBtn = null;
    private UIObject3D m_xiShouEffect = null;

    private UIText[] m_castItemName = new UIText[2];

    /// <summary>
    /// Remaining and total time of the ring turn; ShowIconDir counts m_leftTime down to exactly 0.
    /// </summary>
    private float m_leftTime = 0.0f;
    private float m_leftTotalTime = 0.5f;
    /// <summary>
    /// Remaining and total time of the post-reply wobble; m_playTotalEffect is also the time base
    /// of ScaleShuXing.
    /// </summary>
    float m_playEffect = 0f;
    float m_playTotalEffect = 0.7f;

    /// <summary>
    /// Eight icons and their base angles, π/4 apart starting at -π; each is drawn at its base angle
    /// minus up to π/4.
    /// </summary>
    private UIIcon[] m_xiuLianIcon = new UIIcon[8];
    private double[] m_xiuLianIconData = new double[8];

    /// <summary>
    /// Ellipse centre, taken from icon 0's initial position in OnCreate.
    /// </summary>
    private float m_x = 0;
    private float m_y = 0;

    /// <summary>
    /// Ellipse radii, in the same units as the icon rects.
    /// </summary>
    private float m_radiusX = 250;
    private float m_radiusY = 180;

    /// <summary>
    /// Full-size icon dimensions from icon 0; scale multiplies them.
    /// </summary>
    internal float m_iconRectWidth;
    internal float m_iconRectHight;

    /// <summary>
    /// Config last fetched by UpdateData for RoleInfo.m_sgz. When it is null, OnXiShouClick,
    /// ShowAward and ShowCurrXiuLianInfo do nothing.
    /// </summary>
    JewelryXiuLianConfig m_showXiuLianConfig = null;

    /// <summary>
    /// The active count-up, or null when none is running.
    /// </summary>
    private ScaleText m_scaleText = null;

    /// <summary>
    /// Length of a count-up, in seconds.
    /// </summary>
    private float m_scaleTotalTime = 1;

    private UIButton m_backMain = null;
    private UIImage m_itemBackImage = null;
}
