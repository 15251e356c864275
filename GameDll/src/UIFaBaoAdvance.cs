/*
 * Drives the panel where the player spends items to raise a FaBao item's red level (m_uRedlv),
 * shown as stages, levels and five points. ShowFaBao is the central redraw: it sets the shared
 * current item, refreshes MAX_LEVEL from config, and then fills the stage preview, the point row
 * and the cost slots. ShowCost records any item the player lacks in m_nNeedItemID. OnClickUse
 * reads that field and either opens an acquisition path or sends the upgrade request. The server
 * reply arrives in OnMessageAdvancedResult, which reads the target positions that
 * ShowPointAttribute computed and starts a success-effect flight. OnUpdate advances that flight
 * each frame, redraws when it ends, and also keeps the item icon bobbing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIFaBaoAdvance : IGameUI<UIFaBaoAdvance>
{
    /// <summary>
    /// Starts at 75 and is replaced in ShowFaBao by the configured maximum for the current item;
    /// ShowStage, ShowCost and OnClickView compare against or pass on whatever value it holds last.
    /// </summary>
    uint MAX_LEVEL = 75;

    /// <summary>
    /// Seconds the success effect takes to fly; m_fSuccessTime counts down from it, and their ratio
    /// is the animation progress from 1 to 0.
    /// </summary>
    private const float SUCCESS_ANIM_TIME = 0.5f;

    private UIPanel m_uiPanel = null;

    private UIIcon m_iconEquip = null;

    private UIText m_txtName = null;
    private UIText m_txtZiZhi = null;

    private UIText m_txtCurLevel = null;
    private UIText m_txtCurAttr0 = null;
    private UIText m_txtCurAttr1 = null;

    private UIText m_txtNextLevel = null;
    private UIText m_txtNextAttr0 = null;
    private UIText m_txtNextAttr1 = null;

    private UIText m_txtCostMoney = null;
    private UIText m_txtCostItem0 = null;
    private UIText m_txtCostItem1 = null;

    private UIImage m_imgCostItem0 = null;
    private UIImage m_imgCostItem1 = null;

    private UIText m_txtRate = null;

    private UIObject3D m_effectSuccess = null;
    private UIObject3D m_effectFailed = null;

    private UIList m_listPoints = null;

    /// <summary>
    /// Item currently shown; null means the empty state, in which the info widgets are hidden and
    /// the add icon is shown.
    /// </summary>
    internal RoleItem.FabaoItem m_Item = null;

    /// <summary>
    /// Base rectangle for the bob animation; iconMoveScale offsets from this saved rectangle each
    /// frame rather than from the icon's live rect, which it overwrites.
    /// </summary>
    private UIRect m_rectIcon = null;
    /// <summary>
    /// Bob amplitude in UI units: the icon moves 15 units away from its base and back.
    /// </summary>
    private float m_moveDIr = 15.0f;

    /// <summary>
    /// Time elapsed within the current half-cycle of the bob; each half lasts m_TotalTime (2.5 s).
    /// </summary>
    private float m_addTime = 0f;
    private float m_TotalTime = 2.5f;

    /// <summary>
    /// Direction of the current bob half-cycle. This flag and m_addTime are handed to sibling
    /// panels so the icon keeps moving in phase when switching.
    /// </summary>
    private bool m_isUp = true;

    /// <summary>
    /// One success-effect destination per point in the row (five), filled by ShowPointAttribute and
    /// indexed in OnMessageAdvancedResult.
    /// </summary>
    private Vector2[] m_vListTargetPos = new Vector2[5];
    private Vector2 m_vStartPos = Vector2.zero;
    private Vector2 m_vTargetPos = Vector2.zero;

    /// <summary>
    /// Greater than zero only while the success flight is running.
    /// </summary>
    private float m_fSuccessTime = 0.0f;

    /// <summary>
    /// Id of a cost item the player does not have enough of, or 0 when every listed cost is met; a
    /// nonzero value turns the use button into an acquisition shortcut.
    /// </summary>
    private uint m_nNeedItemID = 0;

    protected override void OnCreate()
    {
        GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2);
        // Message 6198 is parsed as the upgrade result; see OnMessageAdvancedResult.
        Register(6198, OnMessageAdvancedResult);

        m_uiPanel = UIManager.CreatePanel("ui/uifabao_advance.xml");
        m_uiPanel.SetCallBack("btn_attr", OnClickAttr);
        m_uiPanel.SetCallBack("btn_qianghua", OnClickQiangHua);
        m_uiPanel.SetCallBack("btn_jinglian", OnClickJingLian);
        // Both the empty add icon and the filled item icon open the same item selection list.
        m_uiPanel.SetCallBack("icon_additem", OnClickAdd);
        m_uiPanel.SetCallBack("icon_item", OnClickAdd);
        m_uiPanel.SetCallBack("btn_use", OnClickUse);
        m_uiPanel.SetCallBack("btn_view", OnClickView);
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);

        m_iconEquip = m_uiPanel.GetObject("icon_item") as UIIcon;
        m_txtName = m_uiPanel.GetObject("txt_name") as UIText;
        m_txtZiZhi = m_uiPanel.GetObject("txt_zizhi") as UIText;

        m_txtCurLevel = m_uiPanel.GetObject("txt_cur_level") as UIText;
        m_txtCurAttr0 = m_uiPanel.GetObject("txt_cur_attr0") as UIText;
        m_txtCurAttr1 = m_uiPanel.GetObject("txt_cur_attr1") as UIText;

        m_txtNextLevel = m_uiPanel.GetObject("txt_next_level") as UIText;
        m_txtNextAttr0 = m_uiPanel.GetObject("txt_next_attr0") as UIText;
        m_txtNextAttr1 = m_uiPanel.GetObject("txt_next_attr1") as UIText;

        m_txtCostMoney = m_uiPanel.GetObject("txt_cost_money") as UIText;
        m_txtCostItem0 = m_uiPanel.GetObject("txt_cost_item0") as UIText;
        m_txtCostItem1 = m_uiPanel.GetObject("txt_cost_item1") as UIText;

        m_txtRate = m_uiPanel.GetObject("text_chenggonglv") as UIText;

        m_imgCostItem0 = m_uiPanel.GetObject("img_cost_item0") as UIImage;
        m_imgCostItem1 = m_uiPanel.GetObject("img_cost_item1") as UIImage;

        m_effectSuccess = m_uiPanel.GetObject("effect_success") as UIObject3D;
        m_effectFailed = m_uiPanel.GetObject("effect_failed") as UIObject3D;
        // The flight starts from the success effect's initial position, which is also where the
        // effect is put back after each flight.
        m_vStartPos = new Vector2(m_effectSuccess.m_fInitX, m_effectSuccess.m_fInitY);

        m_listPoints = m_uiPanel.GetObject("list_points") as UIList;
        m_listPoints.m_bRollEnable = false;

        m_rectIcon = new UIRect();
        m_rectIcon.SetRect(m_iconEquip.m_Rect);


        List<UIMoneyInfoList.MoneyType> moneyList = new List<UIMoneyInfoList.MoneyType>();
        moneyList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Shows the level, combat-power, money and diamond bar and attaches it to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyList, 250, -5, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        // Money or commodity changes only refresh the cost slots, while an equip change redraws
        // the whole item.
        RegEvent(EventManager.EventType.RefreshCommodity, OnCostChange);
        RegEvent(EventManager.EventType.MoneyChange, OnCostChange);
        RegEvent(EventManager.EventType.RefreshEquip, OnEquipChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        // Steps back through the skip history before closing this panel.
        GameUIManager.skipBackExcludeMain();
        IGameUI<UIFaBaoAdvance>.Close();
    }

    /// <summary>
    /// Switches to the detail view of the current item; does nothing in the empty state.
    /// </summary>
    private void OnClickAttr()
    {
        if (m_Item != null)
        {
            IGameUI<ItemFabaoDetail>.Instance().SetFabao(m_Item);
            IGameUI<UIFaBaoAdvance>.Close();
        }
    }

    /// <summary>
    /// Switches to the strengthen panel, passing the bob phase so the icon motion continues there;
    /// with no item that panel opens in its own empty state.
    /// </summary>
    private void OnClickQiangHua()
    {
        if (m_Item != null)
            IGameUI<ItemFabaoQianghua>.Instance().setData(m_Item, m_addTime, m_isUp);
        else
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();

        IGameUI<UIFaBaoAdvance>.Close();
    }

    private void OnClickJingLian()
    {
        // The refine panel opens only when this level or VIP check passes; otherwise this panel
        // stays open.
        if (OpenLimit.TipsLevelOrVipInsufficient(18))
        {
            if (m_Item != null)
                IGameUI<ItemFabaoJinglian>.Instance().setData(m_Item, m_addTime, m_isUp);
            else
                IGameUI<ItemFabaoJinglian>.Instance().showEmptyItemInfo();

            IGameUI<UIFaBaoAdvance>.Close();
        }
    }

    private void OnButtonMain()
    {
        // Clears the skip history first so closing returns straight to the main view instead of
        // stepping back.
        GameUIManager.ClearAllSkipData();
        IGameUI<UIFaBaoAdvance>.Close();
        GameUIManager.ClearExcludeMain();
    }

    private void OnClickAdd()
    {
        IGameUI<uiGaizaoQiangHuaCheck>.Instance().ShowFaBaoList();
    }

    /// <summary>
    /// The use button has two roles: when ShowCost has found a shortage, it opens a way to get the
    /// missing item; otherwise it sends the upgrade request.
    /// </summary>
    private void OnClickUse()
    {
        // 消耗不足，打开获取途径
        if (m_nNeedItemID > 0)
        {
            Item.Config config = Item.GetItem(m_nNeedItemID);
            if (config != null)
            {
                // Item id 50002 opens the charge box instead of the acquisition list.
                if (config.m_uID == 50002)
                {
                    PayManager.ShowChargeBox();
                }
                else
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(config);
                }
            }

            // No request is sent while any listed cost is short.
            return;
        }

        if (m_Item == null)
            return;

        // The request names the kind "fabao" and the item's uuid; its reply is handled by
        // OnMessageAdvancedResult.
        CS_EquipOrFaBaoShengHong cs = new CS_EquipOrFaBaoShengHong();
        cs.itype = "fabao";
        cs.uuid = m_Item.m_uuid;
        Network.Send(cs);
        AudioManager.Play("audio/yinxiao_zhuangbeijinglian.wav.audio");
    }

    private void OnClickView()
    {
        // Passes the current red level and the maximum, so the attribute panel can show the steps
        // up to the cap.
        IGameUI<UIEquipAdvanceAttr>.Instance().ShowAttr(m_Item.m_Config.m_uID, m_Item.m_uRedlv, MAX_LEVEL);
    }

    private void OnCostChange()
    {
        if (m_Item != null)
        {
            ShowCost(m_Item);
        }
    }

    private void OnEquipChange()
    {
        if (m_Item != null)
        {
            ShowFaBao(m_Item);
        }
    }

    /// <summary>
    /// Runs every frame: the icon bob always, and the success flight only while its timer is
    /// positive.
    /// </summary>
    internal override void OnUpdate()
    {
        iconMoveScale();

        if (m_fSuccessTime > 0.0f)
        {
            m_fSuccessTime -= GameRoot.m_fTimeSinceLastFrame;
            // The progress ratio falls from 1 to 0, which GetFlyAnim maps from the start position
            // to the target.
            Vector2 flyPos = GetFlyAnim(m_vStartPos, m_vTargetPos, m_fSuccessTime / SUCCESS_ANIM_TIME);
            m_effectSuccess.SetPosition(flyPos.x, flyPos.y);

            if (m_fSuccessTime <= 0f)
            {
                // Once the flight ends, the item is fetched again by uuid from the player's data,
                // so the redraw shows its new level and lights the newly reached point.
                RoleItem.FabaoItem item = RoleItem.GetPlayerFaBao(m_Item.m_uuid);
                ShowFaBao(item);
                m_effectSuccess.Destroy();
                m_effectSuccess.SetPosition(m_effectSuccess.m_fInitX, m_effectSuccess.m_fInitY);
            }
        }
    }

    /// <summary>
    /// Eases between two points with a cosine curve: fLerp = (1 - cos(pi * fScale)) / 2, which is 1
    /// at fScale 1 (giving vStart) and 0 at fScale 0 (giving vEnd). With start x 0 and end x 100,
    /// fScale 0.75 gives fLerp about 0.854 and x about 14.6, and fScale 0.5 gives x 50. Motion is
    /// slow at both ends and fastest in the middle.
    /// </summary>
    private Vector2 GetFlyAnim(Vector2 vStart, Vector2 vEnd, float fScale)
    {
        float fLerp = -0.5f * ((float)Math.Cos(Mathf.PI * fScale) - 1);

        Vector2 flyPos = new Vector2();

        // x
        if (vEnd.x >= vStart.x)
        {
            flyPos.x = vEnd.x - (vEnd.x - vStart.x) * fLerp;
        }
        else
        {
            flyPos.x = vEnd.x + (vStart.x - vEnd.x) * fLerp;
        }

        // y
        if (vEnd.y >= vStart.y)
        {
            flyPos.y = vEnd.y - (vEnd.y - vStart.y) * fLerp;
        }
        else
        {
            flyPos.y = vEnd.y + (vStart.y - vEnd.y) * fLerp;
        }

        return flyPos;
    }




    /// <summary>
    /// Moves the item icon back and forth with an eased offset. moveSc rises from 0 to m_moveDIr
    /// over each 2.5 s half-cycle.
    /// </summary>
    private void iconMoveScale()
    {
        if (m_iconEquip == null)
            return;

        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime >= m_TotalTime)
        {
            m_addTime = m_TotalTime;
        }

        // At 1.25 s, the cosine term gives 0.5, so moveSc is 7.5.
        float moveSc = m_moveDIr * (-0.5f * (float)(Math.Cos(Mathf.PI * m_addTime / m_TotalTime) - 1));

        UIRect r = new UIRect();
        // The first half shifts the base rect by -moveSc (0 to -15). The second half shifts it by
        // moveSc - 15 (-15 to 0), so the two halves meet without a jump.
        if (m_isUp)
        {
            r.m_fLeft = m_rectIcon.m_fLeft;
            r.m_fRight = m_rectIcon.m_fRight;
            r.m_fTop = m_rectIcon.m_fTop - moveSc;
            r.m_fBottom = m_rectIcon.m_fBottom - moveSc;
        }
        else
        {
            r.m_fLeft = m_rectIcon.m_fLeft;
            r.m_fRight = m_rectIcon.m_fRight;
            r.m_fTop = m_rectIcon.m_fTop + moveSc - m_moveDIr;
            r.m_fBottom = m_rectIcon.m_fBottom + moveSc - m_moveDIr;
        }

        // At the end of a half-cycle the direction flips and the timer restarts. Because m_addTime
        // was clamped first, that frame draws the exact end offset.
        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp == true)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0f;
        }

        m_iconEquip.m_Rect.SetRect(r);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Entry point for sibling panels: takes over their bob phase before showing the item.
    /// </summary>
    internal void setData(RoleItem.FabaoItem item, float addTime, bool isUp)
    {
        m_addTime = addTime;
        m_isUp = isUp;
        ShowFaBao(item);
    }

    internal void ShowFaBao(RoleItem.FabaoItem item)
    {
        m_Item = item;

        if (item != null)
        {
            SwitchInfoOrEmpty(true);

            // MAX_LEVEL is updated only when a config entry exists for the current red level;
            // otherwise the previous value stays.
            ShenZhu.ShenZhuItem smg = ShenZhu.GetShenZhu(item.m_Config.m_uID, item.m_uRedlv);
            if (smg != null)
            {
                MAX_LEVEL = smg.m_nMaxLevel;
            }

            m_iconEquip.Load(item.m_Config.m_strIcon + "_Big");
            m_txtName.SetText(GameCommon.GetQualityColor(item.m_Config.m_strName, item.m_Config.m_uQuality));
            // The aptitude table is indexed from quality 1, so quality 1 reads entry 0.
            m_txtZiZhi.SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + StringManager.GetString("ZIZHI") + ":" + Item.m_nZiZhi[item.m_Config.m_uQuality - 1]);

            ShowStage(item);

            ShowPointAttribute(item);

            ShowCost(item);
        }
        else
        {
            SwitchInfoOrEmpty(false);
        }
    }

    /// <summary>
    /// Splits the red level into a stage of 25 points and a level of 5 points. For example, red
    /// level 37 gives stage 1 and level 2, and the preview shows stage 1, level 3. Red level 24
    /// gives stage 0, level 4, and the preview rolls over to stage 1, level 0.
    /// </summary>
    private void ShowStage(RoleItem.FabaoItem item)
    {
        uint nLevel = item.m_uRedlv;
        // At the cap the level is moved back by one, so with a cap of 75 the display shows stage
        // 2, level 4 and its final step instead of a step past the cap.
        if (nLevel == MAX_LEVEL)
        {
            nLevel -= 1;
        }

        uint nStarCount = 5;
        uint nCurStage = nLevel / (nStarCount * nStarCount);
        uint nCurLevel = nLevel % (nStarCount * nStarCount) / nStarCount;

        uint nNextStage = nCurStage;
        uint nNextLevel = nCurLevel + 1;
        if (nNextLevel >= nStarCount)
        {
            nNextStage = nCurStage + 1;
            nNextLevel = 0;
        }

        m_txtCurLevel.SetText(string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nCurStage, nCurLevel));
        m_txtNextLevel.SetText(string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nNextStage, nNextLevel));

        // Returns to point boundaries: stage 1, level 2 gives 35, and the next step gives 40. The
        // config entries read are one point below those (34 and 39); 0 stays 0.
        uint nCurRedLv = nCurStage * nStarCount * nStarCount + nCurLevel * nStarCount;
        uint nNextRedLv = nNextStage * nStarCount * nStarCount + nNextLevel * nStarCount;

        ShenZhu.ShenZhuItem smgCur = ShenZhu.GetShenZhu(item.m_Config.m_uID, nCurRedLv == 0 ? 0 : nCurRedLv - 1);
        ShenZhu.ShenZhuItem smgNext = ShenZhu.GetShenZhu(item.m_Config.m_uID, nNextRedLv == 0 ? 0 : nNextRedLv - 1);

        string strCurAttr0 = "";
        string strCurAttr1 = "";
        string strNextAttr0 = "";
        string strNextAttr1 = "";
        if (smgCur != null)
        {
            // Only the first two attributes in the semicolon-separated list are shown.
            string[] attrList = smgCur.m_strAttr.Split(';');
            if (attrList.Length > 0)
                strCurAttr0 = GameCommon.ChangeValue(attrList[0]);
            if (attrList.Length > 1)
                strCurAttr1 = GameCommon.ChangeValue(attrList[1]);
        }

        if (smgNext != null)
        {
            string[] attrList = smgNext.m_strAttr.Split(';');
            if (attrList.Length > 0)
                strNextAttr0 = GameCommon.ChangeValue(attrList[0]);
            if (attrList.Length > 1)
                strNextAttr1 = GameCommon.ChangeValue(attrList[1]);
        }

        // Each next-step attribute is split at its first '+' into a title and a value, so a text
        // like "A+120" shows "120" and keeps "A" as the title. With no '+', or a '+' in first
        // position, the text is kept whole and the title stays empty.
        string title0 = "";
        if (strNextAttr0 != "")
        {
            int index0 = strNextAttr0.IndexOf('+');
            if (index0 > 0)
            {
                title0 = strNextAttr0.Substring(0, index0);
                strNextAttr0 = strNextAttr0.Substring(index0 + 1, strNextAttr0.Length - index0 - 1);
            }
        }

        string title1 = "";
        if (strNextAttr1 != "")
        {
            int index1 = strNextAttr1.IndexOf('+');
            if (index1 > 0)
            {
                title1 = strNextAttr1.Substring(0, index1);
                strNextAttr1 = strNextAttr1.Substring(index1 + 1, strNextAttr1.Length - index1 - 1);
            }
        }

        // When the current step has no such attribute but the next one does, the current value is
        // shown as the title with 0; otherwise '+' becomes ':'.
        if (strCurAttr0 == "" && title0 != "")
            strCurAttr0 = title0 + ":0";
        else
            strCurAttr0 = strCurAttr0.Replace('+', ':');

        if (strCurAttr1 == "" && title1 != "")
            strCurAttr1 = title1 + ":0";
        else
            strCurAttr1 = strCurAttr1.Replace('+', ':');

        m_txtCurAttr0.SetText(strCurAttr0);
        m_txtCurAttr1.SetText(strCurAttr1);
        m_txtNextAttr0.SetText(strNextAttr0);
        m_txtNextAttr1.SetText(strNextAttr1);

        // An arrow shows only beside a non-empty current attribute.
        m_uiPanel.SetObjectVisible("img_jiantou1", strCurAttr0 != "");
        m_uiPanel.SetObjectVisible("img_jiantou2", strCurAttr1 != "");
    }

    /// <summary>
    /// Hides both cost slots and clears the shortage id before filling, so each call starts from
    /// free slots and a fresh shortage check.
    /// </summary>
    private void ShowCost(RoleItem.FabaoItem item)
    {
        m_uiPanel.SetObjectVisible("img_cost_item0", false);
        m_uiPanel.SetObjectVisible("txt_cost_item0", false);
        m_uiPanel.SetObjectVisible("img_cost_item1", false);
        m_uiPanel.SetObjectVisible("txt_cost_item1", false);
        m_uiPanel.SetObjectVisible("max_level", false);
        m_uiPanel.SetObjectVisible("btn_use", true);
        m_uiPanel.SetObjectVisible("text_use", true);
        m_uiPanel.SetObjectVisible("text_chenggonglv", true);

        m_nNeedItemID = 0;

        ShenZhu.ShenZhuItem smg = ShenZhu.GetShenZhu(item.m_Config.m_uID, item.m_uRedlv);
        if (smg != null)
        {
            // At the cap, the max-level mark replaces the use button, its label and the success
            // rate.
            if (smg.m_nLevel == MAX_LEVEL)
            {
                m_uiPanel.SetObjectVisible("max_level", true);
                m_uiPanel.SetObjectVisible("btn_use", false);
                m_uiPanel.SetObjectVisible("text_use", false);
                m_uiPanel.SetObjectVisible("text_chenggonglv", false);
            }
            else
            {
                // The cost text is a semicolon list of type-id-count triples; entries with fewer
                // than three parts are skipped, and a non-numeric part makes uint.Parse throw.
                string[] costList = smg.m_strCost.Split(';');
                for (int i = 0; i < costList.Length; i++)
                {
                    string cur = costList[i];
                    string[] info = cur.Split('-');
                    if (info.Length < 3)
                        continue;

                    uint itemType = uint.Parse(info[0]);
                    uint itemID = uint.Parse(info[1]);
                    uint itemCnt = uint.Parse(info[2]);

                    Item.Config ic = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, itemID);
                    if (ic != null)
                    {
                        uint nCnt = Item.GetItemCount(ic);
                        bool bEnough = (nCnt >= itemCnt);
                        string color = bEnough ? "#c66cd00" : "#cdc4242";
                        // Auto-use items show only the required amount; other items show owned
                        // over required. The colour prefix marks whether the amount is enough.
                        string itemCntText = ic.m_Type == Item.ItemType.AutoUse ? GameCommon.changeWan(itemCnt, 1) : GameCommon.changeWan(nCnt, 1) + "/" + GameCommon.changeWan(itemCnt, 1);
                        itemCntText = color + itemCntText;
                        string icon = Item.GetMoneyIcon(ic);

                        // Costs fill the first slot and then the second, judged by the images'
                        // visibility, so at most two are displayed. A third cost can still set
                        // m_nNeedItemID.
                        if (!m_imgCostItem0.m_bVisible)
                        {
                            m_uiPanel.SetObjectVisible("img_cost_item0", true);
                            m_uiPanel.SetObjectVisible("txt_cost_item0", true);
                            m_imgCostItem0.Load(icon);
                            m_txtCostItem0.SetText(itemCntText);
                        }
                        else if (!m_imgCostItem1.m_bVisible)
                        {
                            m_uiPanel.SetObjectVisible("img_cost_item1", true);
                            m_uiPanel.SetObjectVisible("txt_cost_item1", true);
                            m_imgCostItem1.Load(icon);
                            m_txtCostItem1.SetText(itemCntText);
                        }

                        // If several costs are short, the last one in the list becomes the
                        // acquisition target.
                        if (!bEnough)
                            m_nNeedItemID = ic.m_uID;
                    }
                }
                m_txtRate.SetText(string.Format(StringManager.GetString("SHENZHU_RATE"), smg.m_nRate));
            }
        }
        else
        {
            // With no config entry for the current red level, nothing can be spent, so the use
            // controls are hidden.
            m_uiPanel.SetObjectVisible("btn_use", false);
            m_uiPanel.SetObjectVisible("text_use", false);
            m_uiPanel.SetObjectVisible("text_chenggonglv", false);
        }
    }

    /// <summary>
    /// Chooses the row template from the equip position ("deffabao" uses template 1; anything else
    /// uses 0). It then shows the five points of the current five-point group, lighting each point
    /// already passed.
    /// </summary>
    private void ShowPointAttribute(RoleItem.FabaoItem item, bool bShowPre = false)
    {
        int listEle = 0;
        if ("atkfabao" == item.m_Config.m_strEquipPos)
            listEle = 0;
        else if ("deffabao" == item.m_Config.m_strEquipPos)
            listEle = 1;

        m_listPoints.Clear();
        UIList.Element ele = m_listPoints.AddLine(listEle);

        UIText skillObj = ele.m_Collection.GetObject("txt_open_skill") as UIText;
        skillObj.SetText("");

        uint nRedLv = item.m_uRedlv;
        // Rounds down to the group start: red level 37 shows config entries 35 through 39.
        uint nCurStage = (nRedLv / 5) * 5;

        for (int i = 0; i < 5; i++)
        {
            UIImage imgPoint = ele.m_Collection.GetObject("img_point" + i) as UIImage;
            UIText txtPoint = ele.m_Collection.GetObject("txt_attr" + i) as UIText;

            string img = "shenzhu_jihuo0";
            string txt = "";

            ShenZhu.ShenZhuItem smg = ShenZhu.GetShenZhu(item.m_Config.m_uID, nCurStage + (uint)i);
            if (smg != null)
            {
                // A point is lit when its level is below the red level. With bShowPre the
                // threshold is one lower, so the point just reached stays unlit until the redraw
                // at the end of the success flight.
                if ((!bShowPre && smg.m_nLevel < item.m_uRedlv) || (bShowPre && smg.m_nLevel < item.m_uRedlv - 1))
                {
                    img = "shenzhu_jihuo1";
                }
                else if (smg.m_strTitle != "")
                {
                    string strOpenSkill = "";
                    if (smg.m_nState == 1)
                        strOpenSkill = StringManager.GetString("SHENZHU_LEVEL_UP") + "\n";
                    else if (smg.m_nState == 2)
                        strOpenSkill = StringManager.GetString("SHENZHU_ADVANCE") + "\n";
                    else if (smg.m_nState == 3)
                    {
                        strOpenSkill = StringManager.GetString("SHENZHU_UP_RED") + "\n";
                    }
                    strOpenSkill += string.Format(StringManager.GetString("SHENZHU_OPEN_SKILL"), smg.m_strTitle);
                    skillObj.m_Rect.m_fLeft = imgPoint.m_Rect.m_fLeft - 30;
                    skillObj.m_Rect.m_fTop = imgPoint.m_Rect.m_fTop - 40;
                    skillObj.m_Rect.m_fRight = skillObj.m_Rect.m_fLeft + skillObj.m_fInitWidth;
                    skillObj.m_Rect.m_fBottom = skillObj.m_Rect.m_fTop + skillObj.m_fInitHeight;
                    skillObj.SetText(strOpenSkill);
                }

                string[] attrList = smg.m_strAttr.Split(';');
                for (int j = 0; j < attrList.Length; j++)
                {
                    txt += GameCommon.ChangeValue(attrList[j]) + "\n";
                }
                txtPoint.SetText(txt.TrimEnd('\n'));
            }

            imgPoint.Load(img);
            txtPoint.SetText(txt);
        }

        m_listPoints.AdjustSize();

        // Each target is the top-left corner that centres the success effect on a point. A point
        // at left 100 and width 40 with an effect width of 60 gives x = 100 + 20 - 30 = 90.
        for (int i = 0; i < 5; ++i)
        {
            UIImage imgPoint = ele.m_Collection.GetObject("img_point" + i) as UIImage;
            m_vListTargetPos[i] = new Vector2(
                imgPoint.m_Rect.m_fLeft + imgPoint.m_Rect.GetWidth() * 0.5f - m_effectSuccess.m_fInitWidth * 0.5f,
                imgPoint.m_Rect.m_fTop + imgPoint.m_Rect.GetHeight() * 0.5f - m_effectSuccess.m_fInitHeight * 0.5f);
        }
    }

    /// <summary>
    /// Shows or hides the whole info area at once, with the add icon always in the opposite state:
    /// four backgrounds, three arrows, five points and their texts, plus the level, attribute, cost
    /// and button widgets.
    /// </summary>
    private void SwitchInfoOrEmpty(bool bVisible)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < 4)
                m_uiPanel.SetObjectVisible("new_hs_xinxibg" + i, bVisible);
            if (i < 3)
                m_uiPanel.SetObjectVisible("img_jiantou" + i, bVisible);
            m_uiPanel.SetObjectVisible("img_point" + i, bVisible);
            m_uiPanel.SetObjectVisible("txt_attr" + i, bVisible);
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
        m_uiPanel.SetObjectVisible("max_level", bVisible);
        m_uiPanel.SetObjectVisible("icon_additem", !bVisible);
    }

    /// <summary>
    /// A result of 0 means success. Any other code shows the matching tip; code 4 also plays the
    /// failure effect, and every non-zero code plays the same sound.
    /// </summary>
    private void OnMessageAdvancedResult(GaldevioPacket p)
    {
        SC_EquipOrFaBaoShengHongRet ret = new SC_EquipOrFaBaoShengHongRet(p);
        if (ret.errorcode == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("SHENZHU_SUCCESS"), 2.0f);

            // Redraws the points with the point just reached still unlit; it lights up when the
            // flight ends and OnUpdate redraws the item.
            ShowPointAttribute(m_Item, true);

            // Picks the point just reached within its group: red level 38 gives 37 % 5 = 2, the
            // third point.
            uint nRedlv = m_Item.m_uRedlv == 0 ? 0 : m_Item.m_uRedlv - 1;
            uint nLevel = nRedlv % 5;
            m_vTargetPos = m_vListTargetPos[nLevel];
            m_effectSuccess.LoadUIEffect(278, 0.0f);
            // Setting the timer starts the flight in OnUpdate from m_vStartPos to the chosen
            // point.
            m_fSuccessTime = SUCCESS_ANIM_TIME;
            AudioManager.Play("audio/yinxiao_xuli_dian.wav.audio");
        }
        else
        {
            if (ret.errorcode == 1)
            {
                TipsManage.ShowTips(StringManager.GetString("SHENZHU_MAX_LEVEL_TIPS"), 2.0f);
            }
            else if (ret.errorcode == 2)
            {
                TipsManage.ShowTips(StringManager.GetString("SHENZHU_NEED_ITEM"), 2.0f);
            }
            else if (ret.errorcode == 3)
            {
                TipsManage.ShowTips(StringManager.GetString("SHENZHU_CONFIG_ERRO"), 2.0f);
            }
            else if (ret.errorcode == 4)
            {
                TipsManage.ShowTips(StringManager.GetString("SHENZHU_FAILED"), 2.0f);
                m_effectFailed.LoadUIEffect(279, 0.0f);
            }
            else if (ret.errorcode == 5)
            {
                TipsManage.ShowTips(StringManager.GetString("SHENZHU_COST_ITEM_ERRO"), 2.0f);
            }

            AudioManager.Play("audio/yinxiao_xuli_guang.wav.audio");
        }
    }
}
