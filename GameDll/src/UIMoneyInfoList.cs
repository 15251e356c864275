/*
 * Builds one bar panel holding a list of rows, one per requested MoneyType, fills each row from
 * player data and refreshes rows when game events fire. OnCreate must run first: it loads the
 * panel, records the list's starting rect and registers six event handlers. ShowMoneyInfo rebuilds
 * the rows and tags each with its type. ShowTypeInfo writes a row's text, and the event handlers
 * reach it through UpdateTypeInfo, which finds rows by that tag. SetParentPanel ties the bar's
 * depth and lifetime to another panel, whose destroy hook closes the bar, and OnUpdate does no
 * per-frame work.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top bar that shows the chosen currencies and stats. Rows refresh on game events, and the bar can
/// close together with its parent panel.
/// </summary>
class UIMoneyInfoList : IGameUI<UIMoneyInfoList>
{
    /// <summary>
    /// Created in OnCreate. Every later method except SetDepth, HoldPanelMsg and SetParentPanel's
    /// parent check reads it without a null guard, so they must run after OnCreate.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIList m_listMoney = null;
    /// <summary>
    /// Copy of the list's rect as laid out by the panel file. ShowMoneyInfo measures every offset
    /// from this copy rather than from the live rect.
    /// </summary>
    private UIRect m_rectInit = new UIRect();
    /// <summary>
    /// The panel whose destruction closes this bar. It is null when no parent is set or after the
    /// parent has been destroyed.
    /// </summary>
    private UIPanel m_uiParent = null;
    /// <summary>
    /// Position the panel had right after creation. setInfoVisible does not restore it; showing the
    /// bar places it at (0, 0).
    /// </summary>
    internal Vector3 m_uiPanelPos = Vector3.zero;
    /// <summary>
    /// Configs are read once, when the object is built. They supply the max limits for the stamina
    /// and energy displays.
    /// </summary>
    private PartnerAutoInc.AutoIncConfig m_EnergyConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
    private PartnerAutoInc.AutoIncConfig m_StrengthConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eStrength);

    protected override void OnCreate() {
        // The list lookup, rect copy and event handlers below all depend on this panel, so it is
        // created before anything else.
        m_uiPanel = UIManager.CreatePanel("ui/uimoney_info_list.xml");
        m_uiPanel.m_bEventInRect = false;
        m_uiPanelPos = m_uiPanel.m_vPosition;
        m_listMoney = (UIList)m_uiPanel.GetObject("list_money", UIObject.UIObjectType.List);
        m_listMoney.m_bRollEnable = false;
        m_listMoney.m_bIgnoreNoEvent = true;
        // Taken before any rows are added, so it holds the empty list's rect that ShowMoneyInfo
        // offsets from.
        m_rectInit.SetRect(m_listMoney.m_Rect);
        // Each handler refreshes only the rows whose values its event can change, and every
        // MoneyType is covered by at least one handler.
        RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);
        RegEvent(EventManager.EventType.ZDLChange, OnZDLChange);
        RegEvent(EventManager.EventType.LevelUp, OnLevelChange);
        RegEvent(EventManager.EventType.EnergyChange, OnEnergyChange);
        RegEvent(EventManager.EventType.RefreshCommodity, OnCommodityChange);
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);
        // Runs after the panel and event handlers are set up.
        MainCityManage.JudgeMainCityTips(MAINCITYMANAGE.MAINCITYMANAGE_TYPE2);
    }

    protected override void OnDestroy() {
        // Only the panel is released here. The rows go with it.
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Left empty because all refreshing is event driven.
    /// </summary>
    internal override void OnUpdate() {
    }

    /// <summary>
    /// Pass null to detach. The old hook is then cleared, no new one is set, and the depth is left
    /// unchanged.
    /// </summary>
    internal void SetParentPanel(UIPanel parentPanel)
    {
        // The old parent's destroy hook is cleared first, so it can no longer close this bar.
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = null;
            m_uiParent = null;
        }
        // Example: a parent at depth 1000 puts the bar at 100. This goes straight to the panel, so
        // the 0 clamp in this class's SetDepth does not apply, and a parent below 900 gives a
        // negative depth.
        m_uiParent = parentPanel;
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = OnParentDestroy;
            // Placed 900 depth units from the parent.
            m_uiPanel.SetDepth(m_uiParent.m_fDepth - 900f);
        }
    }

    /// <summary>
    /// Sets the depth directly, apart from any parent, and is ignored before OnCreate has run.
    /// </summary>
    internal void SetDepth(float fDepth)
    {
        if (m_uiPanel != null)
        {
            // Negative depths are clamped to 0.
            if (fDepth < 0f)
            {
                fDepth = 0f;
            }
            m_uiPanel.SetDepth(fDepth);
        }
    }

    /// <summary>
    /// Repeats the hook and depth step of SetParentPanel for the current parent without changing
    /// which parent it is, and does nothing when no parent is set.
    /// </summary>
    internal void InitDepth()
    {
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = OnParentDestroy;
            m_uiPanel.SetDepth(m_uiParent.m_fDepth - 900f);
        }
    }

    /// <summary>
    /// Installed as the parent's destroy hook. The reference is dropped before closing, so nothing
    /// later reaches back into the destroyed parent.
    /// </summary>
    void OnParentDestroy()
    {
        m_uiParent = null;
        Close(false);
    }

    /// <summary>
    /// Rebuilds the rows in the order given by typeList. The offsets are measured from the list's
    /// original rect, so repeated calls do not add up. With isAnimation set, animated objects
    /// restart from their offset positions on the next frame. Otherwise they snap to their rest
    /// positions.
    /// </summary>
    internal void ShowMoneyInfo(List<MoneyType> typeList, float fXOffSet = 0f, float fYOffSet = 0f, bool isAnimation = true)
    {
        // Old rows are removed first, so a call always leaves exactly the rows of typeList, in its
        // order.
        m_listMoney.Clear();
        m_listMoney.m_Rect.m_fLeft = m_rectInit.m_fLeft + fXOffSet;
        m_listMoney.m_Rect.m_fTop = m_rectInit.m_fTop + fYOffSet;
        // Bottom is top plus the original height, so the list keeps its height when moved.
        // Example: original left 10, top 20, height 50 with offsets (5, -3) gives left 15, top 17,
        // bottom 67.
        m_listMoney.m_Rect.m_fBottom = m_listMoney.m_Rect.m_fTop + m_rectInit.GetHeight();
        m_listMoney.InitPosition();
        if (isAnimation)
        {
            // Walks every object on the panel, not just the list rows. Only objects with an
            // animation length are touched, and the panel's animation flags change only if at
            // least one such object exists.
            for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (obj.m_fAnimLength > 0f)
                {
                    obj.m_bAnimComplete = false;
                    // Moves the object to its start point (rest position plus anim offset). The
                    // panel animation, enabled from the next game frame, then carries it back to
                    // rest.
                    obj.SetPosition(obj.m_fInitX + obj.m_fAnimX, obj.m_fInitY + obj.m_fAnimY);
                    m_uiPanel.m_bAnimEnable = true;
                    m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
                }
            }
        }
        else
        {
            for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (obj.m_fAnimLength > 0f)
                {
                    obj.m_bAnimComplete = true;
                    // Snaps to the rest position and marks the animation done, so nothing moves.
                    obj.SetPosition(obj.m_fInitX, obj.m_fInitY);
                    m_uiPanel.m_bAnimEnable = false;
                    m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame;
                }
            }
        }
        // Reset for both branches, so the next animation times from zero.
        m_uiPanel.m_fAnimStartTime = 0f;
        for (int i = 0; i < typeList.Count; i++)
        {
            MoneyType type = typeList[i];
            // The row template is picked by the enum value. The type is stored on the row, so
            // UpdateTypeInfo can find the row later.
            UIList.Element e = m_listMoney.AddLine((int)type);
            e.m_UserData = type;
            ShowTypeInfo(e, type);
        }
        // Runs after all rows exist, so the size covers the whole list.
        m_listMoney.AdjustSize();
        // The width is set to one element size after AdjustSize.
        m_listMoney.m_Rect.m_fRight = m_listMoney.m_Rect.m_fLeft + m_listMoney.m_fElementSize;
    }

    /// <summary>
    /// Finds the row's named text object and writes the current value. A missing object is skipped
    /// through the null checks. Because refreshes come back here, the button callbacks for the
    /// E_DIAMOND and E_ZHENGTAOLING rows are set again on each refresh.
    /// </summary>
    void ShowTypeInfo(UIList.Element element, MoneyType type)
    {
        UIText txtInfo = null;
        switch (type)
        {
            case MoneyType.E_MONEY:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_jinbi", UIObject.UIObjectType.Text);
                // Most counts go through GameCommon.changeWan with 100. The level, VIP and
                // E_ZHENGTAOLING rows use plain ToString instead.
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uMoney, 100));
                break;
            case MoneyType.E_DIAMOND:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_zuanshi", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond, 100));
                element.m_Collection.SetCallBack("btn_add_zuanshi", OnClickPay);
                break;
            case MoneyType.E_ZDL:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_zhanli", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.ChangeZDL(RoleInfo.m_uFight));
                break;
            case MoneyType.E_LEVEL:
                {
                    txtInfo = (UIText)element.m_Collection.GetObject("txt_dengji", UIObject.UIObjectType.Text);
                    if (txtInfo != null) txtInfo.SetText(RoleInfo.m_uLevel.ToString());
                    UIProgress progress = (UIProgress)element.m_Collection.GetObject("nc_dengji_jindu", UIObject.UIObjectType.Progress);
                    if (progress != null)
                    {
                        // The exp needed for the level after the current one, read from the level
                        // table.
                        int nextExp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
                        // The bar shows exp / exp needed for the next level. It is full when exp
                        // reaches that amount or when no next level is defined. Example: 300 of
                        // 1200 shows 0.25.
                        if (RoleInfo.m_uExp < nextExp && nextExp > 0)
                            progress.SetValue((float)RoleInfo.m_uExp / nextExp);
                        else
                            progress.SetValue(1f);
                    }
                }
                break;
            case MoneyType.E_TILI:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_tili", UIObject.UIObjectType.Text);
                // Current value over the configured maximum. Example: 35 stamina with a limit of
                // 120 shows "35/120".
                if (txtInfo != null) txtInfo.SetText(RoleInfo.m_uStrength + "/" + m_StrengthConfig.m_uMaxLimit);
                break;
            case MoneyType.E_JINGLI:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_jingli", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(RoleInfo.m_uEnergy + "/" + m_EnergyConfig.m_uMaxLimit);
                break;
            case MoneyType.E_VIPNAME:
                {
                    txtInfo = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
                    if (txtInfo != null) txtInfo.SetText(RoleInfo.m_uVipLevel.ToString());
                    UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                    // The name text comes from GameCommon.GetQualityColor, given the role's
                    // quality.
                    if (txtName != null) txtName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality));
                }
                break;
            case MoneyType.E_YONGJIN:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_yongjin", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uYongMoney, 100));
                break;
            case MoneyType.E_CANJUAN:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_canjuan", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uCanjuan, 100));
                break;
            case MoneyType.E_MENGWANG:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_mengwang", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uDreamMoney, 100));
                break;
            case MoneyType.E_JINJIE:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_jinjie", UIObject.UIObjectType.Text);
                // Rows from here on mix three sources: RoleInfo fields, player commodity counts by
                // item id, and Item.GetItemCount by item id. The source decides which event
                // refreshes the row.
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40005), 100));
                break;
            case MoneyType.E_WEIMING:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_weiming", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uPrestige, 100));
                break;
            case MoneyType.E_JUNGONG:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_jungong", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uJunGong, 100));
                break;
            case MoneyType.E_JUNTUAN:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uJuntuan, 100));
                break;
            case MoneyType.E_JIJIA_JINGHUA:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_jijia_jinghua", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40048), 100));
                break;
            case MoneyType.E_HUOBAN_JINGHUA:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_huoban_jinghua", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40049), 100));
                break;
            case MoneyType.E_PUTONG_ZHAOMU:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_putong", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40006), 100));
                break;
            case MoneyType.E_SHENGJI_ZHAOMU:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_shengji", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40007), 100));
                break;
            case MoneyType.E_QILING_JINGHUA:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_qiling_jinghua", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uQLJH, 100));
                break;
            case MoneyType.E_ZHENGTAOLING:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_zhengtaoling", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(RoleInfo.m_uZTLing.ToString());
                // The add button opens the buy window through OnZhengTaoLing.
                element.m_Collection.SetCallBack("btn_add_zhengtaoling", OnZhengTaoLing);
                break;
            case MoneyType.E_ADD_EXP:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_add_exp", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40067), 100));
                break;
            case MoneyType.E_SHENSHI:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_stone", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40311), 100));
                break;
            case MoneyType.E_LINGSHI:
                // This row reuses the "txt_stone" name from E_SHENSHI. The row template, chosen by
                // type, decides which object is found.
                txtInfo = (UIText)element.m_Collection.GetObject("txt_stone", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(40310), 100));
                break;
            case MoneyType.E_QILING_MONEY:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_qiling_money", UIObject.UIObjectType.Text);
                // This count comes from Item.GetItemCount rather than the player commodity lookup
                // used by the rows above.
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(Item.GetItemCount(40160), 100));
                break;
            case MoneyType.E_XY_MONEY:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_xy_money", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uXYMoney, 100));
                break;
            case MoneyType.E_ZF_ZSL:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_zsl", UIObject.UIObjectType.Text);
                if (txtInfo != null)
                {
                    // Fetches the commodity record itself rather than a count, so a missing record
                    // is handled here.
                    RoleItem.CommodityItem commodity = RoleItem.GetPlayerCommodity(40066);
                    // An item the player has never owned shows "0".
                    if (commodity == null)
                        txtInfo.SetText("0");
                    else
                        txtInfo.SetText(GameCommon.changeWan(commodity.m_uCount, 100));
                }
                break;
            case MoneyType.E_FU_WEN:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_fuwen", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(Item.GetItemCount(49909), 100));
                break;
            case MoneyType.E_ZHAN_PAI:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_zhan_pai", UIObject.UIObjectType.Text);
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(RoleInfo.m_uZhanPai, 100));
                break;
            case MoneyType.E_WENWUPAI:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_wenwu_pai", UIObject.UIObjectType.Text);
                if (txtInfo != null)
                {
                    // Same null handling as E_ZF_ZSL: no record shows "0".
                    RoleItem.CommodityItem commodity = RoleItem.GetPlayerCommodity(40172);
                    if (commodity == null)
                        txtInfo.SetText("0");
                    else
                        txtInfo.SetText(GameCommon.changeWan(commodity.m_uCount, 100));
                }
                break;
            case MoneyType.E_GUILDSKILLDIAN:
                txtInfo = (UIText)element.m_Collection.GetObject("txt_guild_skilldian", UIObject.UIObjectType.Text);
                // Read from GuildManager, not RoleInfo. OnMoneyChange refreshes it.
                if (txtInfo != null) txtInfo.SetText(GameCommon.changeWan(GuildManager.m_currenergy, 100));
                break;
        }
    }

    /// <summary>
    /// Button callback of the E_ZHENGTAOLING row. It opens the buy window for that item type.
    /// </summary>
    void OnZhengTaoLing()
    {
        IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_AVOIDWAR_ZTL);
        // Refreshes the row after the buy window returns. The hook stays assigned until something
        // else replaces it.
        UIBuyItem.m_BackToLastUI = () =>
        {
            // Goes through UpdateTypeInfo, so it does nothing if the bar no longer shows an
            // E_ZHENGTAOLING row when the hook runs.
            Instance(false).UpdateTypeInfo(MoneyType.E_ZHENGTAOLING);
        };
    }

    /// <summary>
    /// Button callback of the E_DIAMOND row. It only requests the pay item list here.
    /// </summary>
    void OnClickPay()
    {
        PayManager.RequestItemList();
    }

    /// <summary>
    /// Refreshes only the first row of the given type. If that type is not shown, nothing happens.
    /// </summary>
    void UpdateTypeInfo(MoneyType typeUpdate)
    {
        for (int i = 0; i < m_listMoney.m_ListElement.Count; i++)
        {
            UIList.Element e = m_listMoney.m_ListElement[i];
            // Every row built by ShowMoneyInfo carries its MoneyType in m_UserData, so the cast
            // holds for those rows.
            MoneyType type = (MoneyType)e.m_UserData;
            if (type == typeUpdate)
            {
                ShowTypeInfo(e, type);
                return;
            }
        }
    }

    /// <summary>
    /// Refreshes the rows backed by RoleInfo currency fields and the guild value. Each call scans
    /// the whole list, so cost grows with rows times types.
    /// </summary>
    void OnMoneyChange()
    {
        UpdateTypeInfo(MoneyType.E_MONEY);
        UpdateTypeInfo(MoneyType.E_DIAMOND);
        UpdateTypeInfo(MoneyType.E_CANJUAN);
        UpdateTypeInfo(MoneyType.E_MENGWANG);
        UpdateTypeInfo(MoneyType.E_YONGJIN);
        UpdateTypeInfo(MoneyType.E_WEIMING);
        UpdateTypeInfo(MoneyType.E_JUNGONG);
        UpdateTypeInfo(MoneyType.E_JUNTUAN);
        UpdateTypeInfo(MoneyType.E_QILING_JINGHUA);
        UpdateTypeInfo(MoneyType.E_XY_MONEY);
        UpdateTypeInfo(MoneyType.E_ZHAN_PAI);
        UpdateTypeInfo(MoneyType.E_GUILDSKILLDIAN);
    }

    /// <summary>
    /// The ZDL row is read from RoleInfo.m_uFight.
    /// </summary>
    void OnZDLChange()
    {
        UpdateTypeInfo(MoneyType.E_ZDL);
    }

    /// <summary>
    /// Covers the level number and the exp bar, both of which depend on the level.
    /// </summary>
    void OnLevelChange()
    {
        UpdateTypeInfo(MoneyType.E_LEVEL);
    }

    void OnEnergyChange()
    {
        UpdateTypeInfo(MoneyType.E_TILI);
        UpdateTypeInfo(MoneyType.E_JINGLI);
        // The level row is refreshed here as well, so its exp bar stays current.
        UpdateTypeInfo(MoneyType.E_LEVEL);
    }

    /// <summary>
    /// Refreshes the rows whose counts come from commodities or items, plus E_ZHENGTAOLING. A new
    /// item-backed type needs an entry here as well as in ShowTypeInfo to stay current.
    /// </summary>
    void OnCommodityChange()
    {
        UpdateTypeInfo(MoneyType.E_JINJIE);
        UpdateTypeInfo(MoneyType.E_JIJIA_JINGHUA);
        UpdateTypeInfo(MoneyType.E_HUOBAN_JINGHUA);
        UpdateTypeInfo(MoneyType.E_PUTONG_ZHAOMU);
        UpdateTypeInfo(MoneyType.E_SHENGJI_ZHAOMU);
        UpdateTypeInfo(MoneyType.E_ZHENGTAOLING);
        UpdateTypeInfo(MoneyType.E_ADD_EXP);
        UpdateTypeInfo(MoneyType.E_SHENSHI);
        UpdateTypeInfo(MoneyType.E_LINGSHI);
        UpdateTypeInfo(MoneyType.E_QILING_MONEY);
        UpdateTypeInfo(MoneyType.E_ZF_ZSL);
        UpdateTypeInfo(MoneyType.E_FU_WEN);
        UpdateTypeInfo(MoneyType.E_WENWUPAI);
    }

    /// <summary>
    /// Refreshes the VIP level and quality-colored name row.
    /// </summary>
    void OnPartnerChange()
    {
        UpdateTypeInfo(MoneyType.E_VIPNAME);
    }

    /// <summary>
    /// Sets the panel's hold-message flag, and is ignored before OnCreate has run.
    /// </summary>
    internal void HoldPanelMsg(bool bHold)
    {
        if (m_uiPanel != null)
        {
            m_uiPanel.m_bHoldPanelMessage = bHold;
        }
    }

    internal void setInfoVisible(bool showBool = true)
    {
        if (showBool)
        {
            // Shown position is fixed at the origin, not m_uiPanelPos.
            m_uiPanel.SetPosition(0f, 0f);
        }
        else
        {
            // Hiding works by moving the panel far off-screen, not by closing it.
            m_uiPanel.SetPosition(100000f, 100000f);
        }
    }

    /// <summary>
    /// The enum values select row templates through AddLine, so reordering them changes which
    /// template each type uses.
    /// </summary>
    internal enum MoneyType
    {
        E_MONEY,
        E_DIAMOND,
        E_ZDL,
        E_LEVEL,
        E_TILI,
        E_JINGLI,
        E_VIPNAME,
        E_YONGJIN,
        E_CANJUAN,
        E_MENGWANG,
        E_JINJIE,
        E_WEIMING,
        E_JUNGONG,
        E_JUNTUAN,
        E_JIJIA_JINGHUA,
        E_HUOBAN_JINGHUA,
        E_PUTONG_ZHAOMU,
        E_SHENGJI_ZHAOMU,
        E_QILING_JINGHUA,
        E_ZHENGTAOLING,
        E_ADD_EXP,
        E_SHENSHI,
        E_LINGSHI,
        E_QILING_MONEY,
        E_XY_MONEY,
        E_ZF_ZSL,
        E_FU_WEN,
        E_ZHAN_PAI,
        E_WENWUPAI,
        E_GUILDSKILLDIAN,
        // Other names the screens use for the types above.
        E_SHENJI_ZHAOMU = E_SHENGJI_ZHAOMU,
        /// <summary>
        /// Two aliases here, plus E_SHENJI_ZHAOMU, resolve to E_SHENGJI_ZHAOMU, so passing any of
        /// them to ShowMoneyInfo builds that row.
        /// </summary>
        E_XIABI = E_SHENGJI_ZHAOMU,
        E_ZHAOCAIFU = E_PUTONG_ZHAOMU,
        E_YONGMONEY = E_YONGJIN,
    }
}
