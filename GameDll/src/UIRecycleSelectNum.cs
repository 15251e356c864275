/*
 * Holds three pieces of game UI that share only the panel, icon and item helpers. The first is a
 * count picker for recycling an item: ShowItem caches the item and how many are held, the buttons
 * keep the count between 1 and that amount, and OK passes it to UIRecycleZhenFa. The second is a
 * static animation helper: Init builds a pool of ten icons, ShowMove launches one flight from a
 * start icon to an end icon, and OnUpdate moves each active flight through a grow phase and then a
 * travel phase. The third works out how many partner levels the held stones can pay for and sends
 * the stone cost on OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


internal class UIRecycleSelectNum : IGameUI<UIRecycleSelectNum>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirecycle_select_num.xml");
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);
        // Each step button passes a signed step to OnClickNum, which does the clamping.
        m_uiPanel.SetCallBack("btn_cut_ten", () => { OnClickNum(-10); });
        m_uiPanel.SetCallBack("btn_add_ten", () => { OnClickNum(10); });
        m_uiPanel.SetCallBack("btn_cut_one", () => { OnClickNum(-1); });
        m_uiPanel.SetCallBack("btn_add_one", () => { OnClickNum(1); });

        m_iconItem = m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtDesc = m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;
        m_txtHasNum = m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text) as UIText;
        m_txtSelectNum = m_uiPanel.GetObject("txt_select_num", UIObject.UIObjectType.Text) as UIText;

        // Shows the starting value 1 before ShowItem has supplied an item.
        m_txtSelectNum.SetText(m_nSelectNum.ToString());
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }
    void OnClickClose()
    {
        Close();
    }
    void OnClickOK()
    {
        // The count is passed on only if Instance(false) returns a UIRecycleZhenFa. Without one
        // the choice is dropped, but the dialog still closes.
        if (UIRecycleZhenFa.Instance(false) != null)
        {
            UIRecycleZhenFa.Instance().UpdateRecycleZhenFa(m_nItemID, (uint)m_nSelectNum);
        }
        if (UIItemSelect.Instance(false) != null)
        {
            UIItemSelect.Close();
        }
        Close();
    }
    void OnClickNum(int nNum)
    {
        // The lower bound is applied before the upper one, so the upper one wins. Example with 25
        // held: 20 + 10 = 30 is clamped to 25. With 0 held, the count goes to 1 and then to 0, and
        // 0 is shown.
        m_nSelectNum += nNum;
        if (m_nSelectNum < 1) m_nSelectNum = 1;
        if (m_nSelectNum > m_nHasNum) m_nSelectNum = (int)m_nHasNum;
        m_txtSelectNum.SetText(m_nSelectNum.ToString());
    }
    /// <summary>
    /// Caches the ID and held count that OnClickOK and the clamp in OnClickNum rely on. It does not
    /// reset m_nSelectNum, so a count left over from an earlier item stays until the next button
    /// press clamps it.
    /// </summary>
    internal void ShowItem(uint nID)
    {
        m_nItemID = nID;
        m_nHasNum = Item.GetItemCount(nID);

        Item.Config pConfig = Item.GetItem(nID);
        m_iconItem.LoadItem(pConfig, true);
        m_txtName.SetText(GameCommon.GetQualityColor(pConfig.m_strName, pConfig.m_uQuality));
        m_txtDesc.SetText(pConfig.m_strDesc);
        // The held count is formatted by GameCommon.changeWan and appended to the localized label.
        m_txtHasNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + GameCommon.changeWan(m_nHasNum, 100u));
    }
    UIPanel m_uiPanel = null;
    UIIcon m_iconItem = null;
    UIText m_txtName = null;
    UIText m_txtDesc = null;
    UIText m_txtHasNum = null;
    UIText m_txtSelectNum = null;
    /// <summary>
    /// Until ShowItem runs, m_nHasNum stays 1, so every button press keeps the count at 1.
    /// </summary>
    int m_nSelectNum = 1;
    uint m_nHasNum = 1;
    uint m_nItemID = 0;
}


/// <summary>
/// Per-flight state for UIQiLingXiangQianBaoAnimation. m_jieDuan is 0 during the grow phase and 1
/// during the travel phase. m_jiDuanYiTime and m_jiDuanErTime hold the time left in those phases.
/// m_rect is a snapshot of the icon's rect at the start of the current phase, and m_width and
/// m_hight are measured from it.
/// </summary>
class ShowBaoShiIconMoveData
{
    internal float m_jiDuanErTime;
    internal float m_jiDuanYiTime;
    internal UIIcon m_moveIcon;
    internal UIIcon m_startIcon;
    internal UIIcon m_endIcon;
    internal Vector2 m_start;
    internal Vector2 m_end;
    internal UIRect m_rect;
    internal float m_width;
    internal float m_hight;
    internal int m_jieDuan;
}

class QiLingxianqianMoveData
{
    internal uint m_qiLingId;
    internal List<QiLingxianqian> m_xiangQianId;
}

class UIQiLingXiangQianBaoAnimation
{
    /// <summary>
    /// Invoked once, when the last active flight finishes.
    /// </summary>
    internal delegate void BAOSHIMOVEOVER();
    /// <summary>
    /// Active flights. checkState walks this list backwards so that RemoveAt does not skip entries.
    /// </summary>
    static internal List<ShowBaoShiIconMoveData> m_showPanelList = new List<ShowBaoShiIconMoveData>();
    /// <summary>
    /// Full phase lengths, counted down with GameRoot.m_fTimeSinceLastFrame. Each flight copies
    /// them, while Scale and move still divide by these static totals.
    /// </summary>
    static internal float m_jiDuanYiTime = 0.35f;
    static internal float m_jiDuanErTime = 0.27f;
    static internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Maps the keys 0 to 9 to the pooled icons built by Init.
    /// </summary>
    static internal Hashtable m_uiItemIcon = new Hashtable();
    static internal uint m_countIcon = 0;
    /// <summary>
    /// Target size ratio shared by every flight. The latest ShowMove, or the latest end of a grow
    /// phase, overwrites it for all of them.
    /// </summary>
    static internal float m_scale = 0;
    /// <summary>
    /// How far the icon is lifted, in rect units, over the grow phase.
    /// </summary>
    static internal float m_moveDir = 50f;
    static internal QiLingxianqianMoveData m_moveData = null;
    /// <summary>
    /// Only one callback is stored; each ShowMove replaces it.
    /// </summary>
    static internal BAOSHIMOVEOVER m_moveOver = null;
    static internal void Init()
    {
        // Tears down any earlier panel and pool first. Otherwise Hashtable.Add would throw on the
        // repeated keys 0 to 9.
        OnDestroy();
        m_uiPanel = UIManager.CreatePanel("ui/uiqilingxiangqianbaoanimation.xml");
        m_uiPanel.m_bProcessEvent = false;
        for (int i = 0; i < 10; ++i)
        {
            UIIcon icon = m_uiPanel.GetObject("baoshiicon" + i, UIObject.UIObjectType.Icon) as UIIcon;
            icon.SetVisible(false);
            m_uiItemIcon.Add(i, icon);
        }
    }
    static internal void OnDestroy()
    {
        if (m_uiPanel != null)
        { 
            m_uiPanel.Destroy();
        }
        m_uiPanel = null;
        m_uiItemIcon.Clear();
        m_showPanelList.Clear();
        m_countIcon = 0;
        m_moveData = null;
    }

    //动画展示
    static internal void ShowMove(string iconRec, UIIcon iconStart, UIIcon iconEnd, BAOSHIMOVEOVER moveOver)
    {
        // Does nothing unless Init has built the pool.
        if (m_uiPanel == null || m_uiItemIcon.Count < 1)
        {
            return;
        }

        // Uses the first hidden icon. If all ten are visible, the call does nothing and its
        // callback is not stored.
        for (int i = 0; i < 10; ++i)
        {
            UIIcon icon = m_uiItemIcon[i] as UIIcon;
            if (icon == null)
                continue;
            if (!icon.m_bVisible)
            {
                icon.SetVisible(true);
                icon.Load(iconRec);
                // The flying icon starts as an exact copy of the start icon in size, rect and
                // world position.
                icon.m_fWidth = iconStart.m_fWidth;
                icon.m_fHeight = iconStart.m_fHeight;
                icon.m_Rect.SetRect(iconStart.m_Rect);
                ShowBaoShiIconMoveData data = new ShowBaoShiIconMoveData();
                data.m_start = iconStart.GetWorldPosition();
                data.m_end = iconEnd.GetWorldPosition();
                icon.SetWorldPosition(data.m_start.x, data.m_start.y);
                data.m_moveIcon = icon;
                m_countIcon++;
                icon.Initialize();
                data.m_jiDuanErTime = m_jiDuanErTime;
                data.m_jiDuanYiTime = m_jiDuanYiTime;
                data.m_jieDuan = 0;
                data.m_startIcon = iconStart;
                data.m_endIcon= iconEnd;
                // Example: start 80 wide and end 40 wide gives 0.5. Scale recomputes this when the
                // grow phase ends.
                m_scale = iconEnd.m_fWidth / (iconStart.m_fWidth * 1f);
                // A new UIRect is filled field by field, so later SetRect calls on the icon leave
                // this baseline unchanged.
                data.m_rect = new UIRect ();
                data.m_rect.m_fLeft = data.m_moveIcon.m_Rect.m_fLeft;
                data.m_rect.m_fBottom = data.m_moveIcon.m_Rect.m_fBottom;
                data.m_rect.m_fTop = data.m_moveIcon.m_Rect.m_fTop;
                data.m_rect.m_fRight = data.m_moveIcon.m_Rect.m_fRight;
                data.m_width = data.m_rect.m_fRight - data.m_rect.m_fLeft;
                data.m_hight = data.m_rect.m_fBottom - data.m_rect.m_fTop;

                m_showPanelList.Add(data);
                m_moveOver = moveOver;
                break;

            }
        }
    }

    static internal void OnUpdate()
    {
        checkState();
    }

    static internal void checkState()
    {
        if (m_uiPanel == null || m_uiItemIcon.Count < 1)
        {
            return;
        }

        // A flight counts as finished only once its travel time has reached 0. Scale never changes
        // that value, so a flight cannot end during the grow phase.
        for (int i = m_showPanelList.Count - 1; i >= 0; --i)
        {
            if (m_showPanelList[i].m_jiDuanErTime <= 0)
            {
                m_showPanelList[i].m_moveIcon.SetVisible(false);
                m_showPanelList.RemoveAt(i);

                // The callback fires, and is cleared, only when the list empties. Overlapping
                // flights therefore produce one notification.
                if (m_showPanelList.Count < 1 && m_moveOver != null)
                {
                    m_moveOver();
                    m_moveOver = null;
                    m_moveData = null;
                }

                continue;
            }
            switch (m_showPanelList[i].m_jieDuan)
            {
                case 0:
                    Scale(m_showPanelList[i]);
                    break;
                case 1:
                    move(m_showPanelList[i]);
                    break;
            }

        }
    }

    static internal void move(ShowBaoShiIconMoveData data)
    {

        data.m_jiDuanErTime -= GameRoot.m_fTimeSinceLastFrame;
        if (data.m_jiDuanErTime <= 0)
        {
            data.m_jiDuanErTime = 0;
        }
        // The remaining time r gives value = 0.5·(1 − cos(π·r/T)), an eased curve that runs from 1
        // at the start to 0 at the end. Both position branches equal end + (start − end)·value, so
        // the icon moves from m_start to m_end.
        float value = -0.5f * ((float)Math.Cos(Math.PI * data.m_jiDuanErTime / m_jiDuanErTime)- 1);

        // At value 0 the width becomes m_scale·m_width. Example: 120 wide with m_scale 1/3 ends at
        // 40, the end icon's width.
        data.m_moveIcon.m_fWidth = data.m_width - (1 - value) * (1 - m_scale) * data.m_width;
        data.m_moveIcon.m_fHeight = data.m_hight - (1 - value) * (1 - m_scale) * data.m_hight;
        Vector2 v2 = new Vector2();

        if (data.m_end.x >= data.m_start.x)
        {
            v2.x = data.m_end.x - (data.m_end.x - data.m_start.x) * value;
        }
        else
        {
            v2.x = data.m_end.x  + (data.m_start.x - data.m_end.x) * value;
        }
        if (data.m_end.y >= data.m_start.y)
        {
            v2.y = data.m_end.y - (data.m_end.y - data.m_start.y) * value;
        }
        else
        {
            v2.y = data.m_end.y + (data.m_start.y - data.m_end.y) * value;
        }
        data.m_moveIcon.SetWorldPosition(v2.x,v2.y);
    }
    /// <summary>
    /// Grow phase. a is the elapsed fraction, from 0 to 1, and it is eased into value. The rect is
    /// scaled about its centre by 1 + 0.5·value, up to 1.5 times, and shifted by up to m_moveDir.
    /// Example: an 80-wide rect ends 120 wide and lifted 50. The alpha follows a, so the icon fades
    /// in.
    /// </summary>
    static internal void Scale(ShowBaoShiIconMoveData data)
    {
        data.m_jiDuanYiTime -= GameRoot.m_fTimeSinceLastFrame;
        if (data.m_jiDuanYiTime <= 0)
        {
            data.m_jiDuanYiTime = 0;
            // The switch to travel happens in the same call that reaches 0, so this frame still
            // draws the full-grown rect.
            data.m_jieDuan = 1;
        }
        float a = (m_jiDuanYiTime - data.m_jiDuanYiTime) / m_jiDuanYiTime;
        float value = -0.5f * ((float)Math.Cos(Math.PI * a) - 1);

        float movevalue = value * m_moveDir;
        value = 1 + value * 0.5f;
        UIRect rect = new UIRect();
        float t = data.m_rect.m_fTop + (data.m_rect.m_fBottom - data.m_rect.m_fTop) / 2;
        float l = data.m_rect.m_fLeft + (data.m_rect.m_fRight - data.m_rect.m_fLeft) / 2; 
        rect.m_fLeft = l - value * (data.m_rect.m_fRight - data.m_rect.m_fLeft) / 2;
        rect.m_fRight = l + value * (data.m_rect.m_fRight - data.m_rect.m_fLeft) / 2;
        rect.m_fTop = t - value * (data.m_rect.m_fBottom - data.m_rect.m_fTop) / 2 - movevalue;
        rect.m_fBottom = t + value * (data.m_rect.m_fBottom - data.m_rect.m_fTop) / 2 - movevalue;
        data.m_moveIcon.m_Rect.SetRect(rect);

        data.m_moveIcon.SetAlpha(a);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // Rebases the travel phase on the grown icon: the new start position, the new snapshot
        // rect, and an m_scale that shrinks it to the end icon's width. Example: 40 / 120.
        if (data.m_jiDuanYiTime <= 0)
        {
            data.m_start = data.m_moveIcon.GetWorldPosition();
            m_scale = data.m_endIcon.m_fWidth / (data.m_moveIcon.m_Rect.m_fRight - data.m_moveIcon.m_Rect.m_fLeft);
            data.m_rect = new UIRect();
            data.m_rect.m_fLeft = data.m_moveIcon.m_Rect.m_fLeft;
            data.m_rect.m_fBottom = data.m_moveIcon.m_Rect.m_fBottom;
            data.m_rect.m_fTop = data.m_moveIcon.m_Rect.m_fTop;
            data.m_rect.m_fRight = data.m_moveIcon.m_Rect.m_fRight;
            data.m_width = data.m_rect.m_fRight - data.m_rect.m_fLeft;
            data.m_hight = data.m_rect.m_fBottom - data.m_rect.m_fTop;
        }
    }
}


internal class UIPartnerAutoLevelUp : IGameUI<UIPartnerAutoLevelUp>
{
    /// <summary>
    /// STONE_TO_EXP is the experience each stone gives. It is also passed as the second argument to
    /// every changeWan call in this class.
    /// </summary>
    const uint STONE_ID = 40067;
    const uint STONE_TO_EXP = 100;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_auto_levelup.xml");
        m_uiPanel.SetCallBack("btnclose", OnButtonClose);
        m_uiPanel.SetCallBack("btn_cut_ten", () => { OnClickChange(-10); });
        m_uiPanel.SetCallBack("btn_add_ten", () => { OnClickChange(10); });
        m_uiPanel.SetCallBack("btn_cut_one", () => { OnClickChange(-1); });
        m_uiPanel.SetCallBack("btn_add_one", () => { OnClickChange(1); });
        m_uiPanel.SetCallBack("btn_cancel", OnButtonClose);
        m_uiPanel.SetCallBack("btn_ok", OnButtonOk);

        m_txtCurLevel = m_uiPanel.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
        m_txtNextLevel = m_uiPanel.GetObject("txt_level_next", UIObject.UIObjectType.Text) as UIText;
        m_txtAddLevel = m_uiPanel.GetObject("txt_add_level", UIObject.UIObjectType.Text) as UIText;
        m_txtCostMoney = m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text) as UIText;
        m_txtCostStone = m_uiPanel.GetObject("txt_cost_stone", UIObject.UIObjectType.Text) as UIText;
        m_txtHasCount = m_uiPanel.GetObject("txt_has_count", UIObject.UIObjectType.Text) as UIText;
        m_txtHasCount.SetText(GameCommon.changeWan(Item.GetItemCount(STONE_ID), STONE_TO_EXP));

        m_iconStone = m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtStoneName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtStoneDesc = m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;

        Item.Config pConfig = Item.GetItem(STONE_ID);
        if (pConfig != null)
        {
            m_iconStone.LoadItem(pConfig, true);
            m_txtStoneName.SetText(GameCommon.GetQualityColor(pConfig.m_strName, pConfig.m_uQuality));
            m_txtStoneDesc.SetText(pConfig.m_strDesc);
        }

        // On RefreshCommodity only the held-stone text is refreshed. The enough flags keep their
        // last values until UpdateInfo runs.
        RegEvent(EventManager.EventType.RefreshCommodity, OnStoneChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnStoneChange()
    {
        m_txtHasCount.SetText(GameCommon.changeWan(Item.GetItemCount(STONE_ID), STONE_TO_EXP));
    }

    void OnButtonClose()
    {
        Close();
    }

    /// <summary>
    /// Stone shortage is checked before money. Either shortage shows the get-way for the relevant
    /// item, shows a tip and closes. A request is sent only if UIPartnerLevelUp is open and the
    /// cost is non-zero; otherwise nothing happens and the dialog stays open.
    /// </summary>
    void OnButtonOk()
    {
        if (!m_bStoneEnough)
        {
            Item.Config pConfig1 = Item.GetItem(STONE_ID);
            if (pConfig1 != null)
                ItemGetWay.Instance(true).ShowGetway(pConfig1);
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT_STONE"), 2f);
            Close();
        }
        else if (!m_bMoneyEnough)
        {
            Item.Config pConfig2 = Item.GetItem(50001);
            if (pConfig2 != null)
                ItemGetWay.Instance(true).ShowGetway(pConfig2);
            TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_LIMIT_MONEY"), 2f);
            Close();
        }
        else if (UIPartnerLevelUp.Instance(false) != null && m_nCostStone != 0u)
        {
            UIPartnerLevelUp.Instance().SendLevelUpMsg(m_nCostStone);
            Close();
        }
    }

    /// <summary>
    /// The step is floored at 1, capped so the partner does not pass the role's level, then cut to
    /// what the stones can pay for. Example: partner at 30, role at 35, current step 3: adding 10
    /// gives 13, which is capped to 5 and then passed to GetCanLevel.
    /// </summary>
    void OnClickChange(int num)
    {
        int addLevel = m_nAddLevel + num;
        addLevel = addLevel <= 0 ? 1 : addLevel;

        if (m_PartnerItem != null && addLevel + m_PartnerItem.m_nLevel > RoleInfo.m_uLevel)
        {
            addLevel = (int)(RoleInfo.m_uLevel - m_PartnerItem.m_nLevel);
        }

        m_nAddLevel = (int)GetCanLevel((uint)addLevel);
        UpdateInfo();
    }

    /// <summary>
    /// If the partner is not found, nothing is updated. m_nAddLevel carries over from the last use,
    /// starting at 1.
    /// </summary>
    internal void ShowAutoLevelUp(string strUUID)
    {
        m_strUUID = strUUID;
        m_PartnerItem = RolePartner.GetPlayerPartner(strUUID);
        if (m_PartnerItem != null)
        {
            m_nAddLevel = (int)GetCanLevel((uint)m_nAddLevel);
            UpdateInfo();
        }
    }

    /// <summary>
    /// The money needed equals the experience needed. m_nCostStone comes from the latest
    /// GetCanLevel, so this must run after it. The two flags set here decide the branch taken in
    /// OnButtonOk. Each cost text gets one of two colour prefixes depending on its flag.
    /// </summary>
    void UpdateInfo()
    {
        uint uNeedExp = GetNeedExp((uint)m_nAddLevel);
        uint uNeedMoney = uNeedExp;

        m_bMoneyEnough = RoleInfo.m_uMoney >= uNeedMoney;
        m_bStoneEnough = Item.GetItemCount(STONE_ID) >= m_nCostStone;

        m_txtCurLevel.SetText(m_PartnerItem.m_nLevel.ToString());
        m_txtNextLevel.SetText((m_PartnerItem.m_nLevel + m_nAddLevel).ToString());
        m_txtAddLevel.SetText(m_nAddLevel.ToString());
        m_txtCostMoney.SetText(m_bMoneyEnough ? "#c00f02a" + GameCommon.changeWan(uNeedMoney, STONE_TO_EXP) : "#cff0000" + GameCommon.changeWan(uNeedMoney, STONE_TO_EXP));
        m_txtCostStone.SetText(m_bStoneEnough ? "#c00f02a" + GameCommon.changeWan(m_nCostStone, STONE_TO_EXP) : "#cff0000" + GameCommon.changeWan(m_nCostStone, STONE_TO_EXP));

    }


    /// <summary>
    /// Sums GetLevelExp(level + 1, quality) for each level to be gained, taking the partner's
    /// curexp off the first one. Example: level 10, adding 2, curexp 30, with costs 100 and 150
    /// gives 70 + 150 = 220. Adding 0 gives 0.
    /// </summary>
    uint GetNeedExp(uint uAddLevel)
    {
        uint uExp = 0;
        uint uLevel = 0;
        if (m_PartnerItem != null)
        {
            uLevel = m_PartnerItem.m_nLevel + uAddLevel;
            for (int i = (int)m_PartnerItem.m_nLevel; i < uLevel; ++i)
            {
                uint levelExp = (uint)LevelExp.GetLevelExp(i + 1, (int)m_PartnerItem.m_Config.m_uQuality);
                if (i == m_PartnerItem.m_nLevel)
                    uExp += levelExp - m_PartnerItem.curexp;
                else
                    uExp += levelExp;
            }
        }

        return uExp;
    }

    /// <summary>
    /// The pool is stones × STONE_TO_EXP + curexp. Full level costs are added up, and the level
    /// rises only while the pool is strictly greater than the total. Example: 2 stones plus 30
    /// gives 230, which beats 100 (level 11) but not 250, so the result is 11. LevelExp.m_nMaxLevel
    /// caps the result.
    /// </summary>
    uint GetCanMaxLevel(RolePartner.PartnerItem pData)
    {
        uint uNeedExp = 0;
        uint uStoneExp = Item.GetItemCount(STONE_ID) * STONE_TO_EXP + pData.curexp;
        uint uLevel = pData.m_nLevel;
        for (int i = (int)pData.m_nLevel; i < LevelExp.m_nMaxLevel; ++i)
        {
            uNeedExp += (uint)LevelExp.GetLevelExp(i + 1, (int)pData.m_Config.m_uQuality);
            if (uStoneExp > uNeedExp)
            {
                uLevel = (uint)i + 1;
            }
            else
                break;
        }

        return uLevel;
    }


    /// <summary>
    /// Keeps the requested step if the held stones cover it; otherwise falls back to the highest
    /// affordable level. As a side effect it sets m_nCostStone to the needed experience divided by
    /// STONE_TO_EXP, rounded up. Example: 220 gives 3.
    /// </summary>
    uint GetCanLevel(uint uAddLevel)
    {
        uint uNeedExp = GetNeedExp(uAddLevel);
        uint uHasStone = Item.GetItemCount(STONE_ID);
        uint uCurLevel = 0;
        if (uHasStone * STONE_TO_EXP >= uNeedExp)
        {
            uCurLevel = uAddLevel;
            m_nCostStone = uNeedExp % STONE_TO_EXP == 0 ? uNeedExp / STONE_TO_EXP : uNeedExp / STONE_TO_EXP + 1;
        }
        else
        {
            uCurLevel = GetCanMaxLevel(m_PartnerItem) - m_PartnerItem.m_nLevel;
            uNeedExp = GetNeedExp(uCurLevel);
            m_nCostStone = uNeedExp % STONE_TO_EXP == 0 ? uNeedExp / STONE_TO_EXP : uNeedExp / STONE_TO_EXP + 1;
        }

        return uCurLevel;
    }

    UIPanel m_uiPanel = null;
    UIText m_txtCurLevel = null;
    UIText m_txtNextLevel = null;
    UIText m_txtAddLevel = null;
    UIText m_txtCostMoney = null;
    UIText m_txtCostStone = null;
    UIText m_txtHasCount = null;

    UIIcon m_iconStone = null;
    UIText m_txtStoneName = null;
    UIText m_txtStoneDesc = null;

    string m_strUUID = "";
    /// <summary>
    /// Starts at 1 and persists between uses of the dialog.
    /// </summary>
    int m_nAddLevel = 1;
    uint m_nCostStone = 0;
    /// <summary>
    /// Both flags stay false until UpdateInfo runs, so pressing OK before ShowAutoLevelUp takes the
    /// stone-shortage branch.
    /// </summary>
    bool m_bMoneyEnough = false;
    bool m_bStoneEnough = false;
    RolePartner.PartnerItem m_PartnerItem = null;
}
