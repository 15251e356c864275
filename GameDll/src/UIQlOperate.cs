/*
 * Rebuilds the owned-weapon list, tracks one chosen weapon and one page, and draws that page from
 * config rows keyed by weapon id and level. Request buttons check item costs locally before
 * sending. QlManager's reply triggers OnSeverBack, which redraws both the list and the page with
 * the same weapon and page. Gem icons hand off to the inlay and remove screens, and the one-key
 * inlay stores its move data on UIQiLingXiangQianBaoAnimation. That animation is initialised with
 * the panel and destroyed with it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Spirit weapon (器灵) operation screen: the owned weapons on the left, and for the chosen one a
/// page for its attributes and gems (SHUIXNG), strengthening (QIANGHUA, QL_CS_QiangHua) or
/// tempering (CUILIAN, QL_CS_CuiLian). QlManager calls OnSeverBack after each reply.
/// </summary>
class UIQlOperate : IGameUI<UIQlOperate>
{
    internal enum OperateType
    {
        NULL = 0,
        SHUIXNG = 1,
        QIANGHUA = 2,
        CUILIAN = 3,
    }

    /// <summary>
    /// Weapons whose strengthen (temper) page was opened; QlRedManage shows no red dot for them.
    /// </summary>
    internal static List<uint> m_ClickedQhId = new List<uint>();
    /// <summary>
    /// This is the temper counterpart, filled in ShowUI. Both lists are static, so they persist
    /// after the screen closes.
    /// </summary>
    internal static List<uint> m_ClickedClId = new List<uint>();

    /// <summary>
    /// This stays NULL until the first ShowUI. ShowAppointItem then falls back to the attribute
    /// page.
    /// </summary>
    internal OperateType m_operateType = OperateType.NULL;
    internal uint m_curQlId = 0;

    /// <summary>
    /// The chosen weapon's gem slots (one line, icons icon_0...) and the gems in the bag (lines of
    /// four, icons baoshiicon0..3, each icon's m_UserData its RoleItem.CommodityItem).
    /// </summary>
    internal UIList m_qiLingBaoShiList = null;
    internal UIList m_baoShiItemList = null;

    // 强化、淬炼消耗的道具
    const uint QIANGHUA_ITEM_ID = 40310;
    /// <summary>
    /// The counts on hand are compared with the config's m_count (strengthen) or m_countss
    /// (temper).
    /// </summary>
    const uint CUILIAN_ITEM_ID = 40311;

    /// <summary>
    /// ShowUI toggles these name lists per page. A widget added to a page must be named here, or it
    /// stays visible on every page.
    /// </summary>
    static readonly string[] m_strShuXingObjects = { "qilingbaoshilist", "baoshiitemlist", "txt_attr", "txt_skill", "btn_onekey" };
    static readonly string[] m_strQiangHuaObjects = { "txt_qh_level", "txt_qh_attr", "txt_qh_nextattr", "txt_qh_cost", "txt_qh_money", "btn_qh" };
    static readonly string[] m_strCuiLianObjects = { "txt_cl_level", "txt_cl_desc", "txt_cl_nextdesc", "txt_cl_cost", "txt_cl_money", "btn_cl" };

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqloperate.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        // The tab buttons reuse m_curQlId, so switching pages keeps the chosen weapon.
        m_uiPanel.SetCallBack("btn_shuxing", () => { ShowUI(OperateType.SHUIXNG, m_curQlId); });
        m_uiPanel.SetCallBack("btn_qianghua", () => { ShowUI(OperateType.QIANGHUA, m_curQlId); });
        m_uiPanel.SetCallBack("btn_cuilian", () => { ShowUI(OperateType.CUILIAN, m_curQlId); });
        m_uiPanel.SetCallBack("btn_qh", OnClickQiangHua);
        m_uiPanel.SetCallBack("btn_cl", OnClickCuiLian);
        m_uiPanel.SetCallBack("btn_onekey", OnClickOneKeyXiangQian);

        m_qlList = m_uiPanel.GetObject("qllist", UIObject.UIObjectType.List) as UIList;
        m_qiLingBaoShiList = m_uiPanel.GetObject("qilingbaoshilist", UIObject.UIObjectType.List) as UIList;
        m_baoShiItemList = m_uiPanel.GetObject("baoshiitemlist", UIObject.UIObjectType.List) as UIList;

        m_btnShuXing = m_uiPanel.GetObject("btn_shuxing", UIObject.UIObjectType.Button) as UIButton;
        m_btnQiangHua = m_uiPanel.GetObject("btn_qianghua", UIObject.UIObjectType.Button) as UIButton;
        m_btnCuiLian = m_uiPanel.GetObject("btn_cuilian", UIObject.UIObjectType.Button) as UIButton;
        m_qhRed = m_uiPanel.GetObject("red_qianghua", UIObject.UIObjectType.Image) as UIImage;
        m_clRed = m_uiPanel.GetObject("red_cuilian", UIObject.UIObjectType.Image) as UIImage;

        m_name = m_uiPanel.GetObject("qiling_name", UIObject.UIObjectType.Text) as UIText;
        m_model = m_uiPanel.GetObject("qilingmoxing", UIObject.UIObjectType.Object3D) as UIObject3D;

        m_txtAttr = m_uiPanel.GetObject("txt_attr", UIObject.UIObjectType.Text) as UIText;
        m_txtSkill = m_uiPanel.GetObject("txt_skill", UIObject.UIObjectType.Text) as UIText;

        m_txtQhLevel = m_uiPanel.GetObject("txt_qh_level", UIObject.UIObjectType.Text) as UIText;
        m_txtQhAttr = m_uiPanel.GetObject("txt_qh_attr", UIObject.UIObjectType.Text) as UIText;
        m_txtQhNextAttr = m_uiPanel.GetObject("txt_qh_nextattr", UIObject.UIObjectType.Text) as UIText;
        m_txtQhCost = m_uiPanel.GetObject("txt_qh_cost", UIObject.UIObjectType.Text) as UIText;
        m_txtQhMoney = m_uiPanel.GetObject("txt_qh_money", UIObject.UIObjectType.Text) as UIText;

        m_txtClLevel = m_uiPanel.GetObject("txt_cl_level", UIObject.UIObjectType.Text) as UIText;
        m_txtClDesc = m_uiPanel.GetObject("txt_cl_desc", UIObject.UIObjectType.Text) as UIText;
        m_txtClNextDesc = m_uiPanel.GetObject("txt_cl_nextdesc", UIObject.UIObjectType.Text) as UIText;
        m_txtClCost = m_uiPanel.GetObject("txt_cl_cost", UIObject.UIObjectType.Text) as UIText;
        m_txtClMoney = m_uiPanel.GetObject("txt_cl_money", UIObject.UIObjectType.Text) as UIText;

        SortListAndShowItem();
        UIQiLingXiangQianBaoAnimation.Init();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        UIQiLingXiangQianBaoAnimation.OnDestroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        IGameUI<UIQlOperate>.Close();
        // Closing goes back to UIQiLingMain, which Instance(true) creates if needed.
        IGameUI<UIQiLingMain>.Instance(true);
    }

    /// <summary>
    /// Rebuilds the list of owned weapons: those in a slot first, then by colour (best first) and
    /// id.
    /// </summary>
    internal void SortListAndShowItem()
    {
        // The list is copied so sorting does not reorder QlManager.m_qllist.
        List<QiLingInfo> list = new List<QiLingInfo>(QlManager.m_qllist);
        list.Sort((a, b) =>
        {
            bool upA = QlManager.CheckIsUp(a.qlid);
            bool upB = QlManager.CheckIsUp(b.qlid);
            if (upA != upB)
            {
                return upA ? -1 : 1;
            }
            QiLingSystemConfig.QlBase baseA = QiLingSystemConfig.GetQlBase(a.qlid);
            QiLingSystemConfig.QlBase baseB = QiLingSystemConfig.GetQlBase(b.qlid);
            // A weapon without config gets colour 0 and sorts after the others in its group; the
            // loop below then skips it.
            uint colorA = baseA != null ? baseA.m_color : 0;
            uint colorB = baseB != null ? baseB.m_color : 0;
            if (colorA != colorB)
            {
                return colorB.CompareTo(colorA);
            }
            return a.qlid.CompareTo(b.qlid);
        });

        m_qlList.Clear();
        // This list is rebuilt with the lines; ShowAppointItem walks it to move the highlight.
        m_listChoseImg.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(list[i].qlid);
            if (baseData == null)
            {
                continue;
            }
            // This is a local copy so each icon's callback captures its own id.
            uint qlId = list[i].qlid;
            UIList.Element element = m_qlList.AddLine(0);
            UIIcon icon = element.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon) as UIIcon;
            UIText name = element.m_Collection.GetObject("name", UIObject.UIObjectType.Text) as UIText;
            UIText level = element.m_Collection.GetObject("level", UIObject.UIObjectType.Text) as UIText;
            UIImage choseImg = element.m_Collection.GetObject("xuanzhong", UIObject.UIObjectType.Image) as UIImage;
            UIImage redImg = element.m_Collection.GetObject("item_red", UIObject.UIObjectType.Image) as UIImage;

            icon.Load("icon_" + baseData.m_icon);
            icon.m_pCallBack = delegate() { ShowAppointItem(qlId); };
            name.SetText(GameCommon.GetQualityColor(baseData.m_name, baseData.m_color));
            level.SetText("lv." + list[i].level);
            // The id is boxed as a uint. The (uint) unbox in ShowAppointItem needs exactly that
            // type, or it throws InvalidCastException.
            choseImg.m_UserData = qlId;
            choseImg.SetVisible(qlId == m_curQlId);
            // The line's red dot shows if either strengthening or tempering is possible.
            redImg.SetVisible(QlRedManage.CheckIsCanQianghuaById(qlId) || QlRedManage.CheckIsCanCuilianById(qlId));
            m_listChoseImg.Add(choseImg);
        }
        m_qlList.AdjustSize();
    }

    /// <summary>
    /// Makes qlId the chosen weapon; with no page shown yet, the attribute page opens.
    /// </summary>
    internal void ShowAppointItem(uint qlId)
    {
        for (int i = 0; i < m_listChoseImg.Count; ++i)
        {
            m_listChoseImg[i].SetVisible((uint)m_listChoseImg[i].m_UserData == qlId);
        }
        ShowUI(m_operateType == OperateType.NULL ? OperateType.SHUIXNG : m_operateType, qlId);
    }

    /// <summary>
    /// Opens the first weapon in a slot (else the first owned one) on the given page.
    /// </summary>
    internal void GotoQiLingUI(OperateType type)
    {
        uint qlId = 0;
        // The loop stops at the first slot id that QlManager still knows.
        for (int i = 0; i < QlManager.m_usedqlid.Count && qlId == 0; ++i)
        {
            if (QlManager.GetQiLingInfo(QlManager.m_usedqlid[i]) != null)
            {
                qlId = QlManager.m_usedqlid[i];
            }
        }
        // With no weapons at all, qlId stays 0, and ShowUI only clears the name.
        if (qlId == 0 && QlManager.m_qllist.Count > 0)
        {
            qlId = QlManager.m_qllist[0].qlid;
        }
        // The page is set first so ShowAppointItem keeps it instead of falling back to the
        // attribute page.
        m_operateType = type;
        ShowAppointItem(qlId);
    }

    internal void ShowUI(OperateType type, uint qlId)
    {
        m_operateType = type;
        m_curQlId = qlId;

        // The id is recorded as soon as the page opens, even if the weapon is not found below.
        if (type == OperateType.QIANGHUA && !m_ClickedQhId.Contains(qlId))
        {
            m_ClickedQhId.Add(qlId);
        }
        else if (type == OperateType.CUILIAN && !m_ClickedClId.Contains(qlId))
        {
            m_ClickedClId.Add(qlId);
        }

        // The current tab gets state 2 and the other two get state 0.
        m_btnShuXing.SetState(type == OperateType.SHUIXNG ? 2 : 0);
        m_btnQiangHua.SetState(type == OperateType.QIANGHUA ? 2 : 0);
        m_btnCuiLian.SetState(type == OperateType.CUILIAN ? 2 : 0);
        SetObjectsVisible(m_strShuXingObjects, type == OperateType.SHUIXNG);
        SetObjectsVisible(m_strQiangHuaObjects, type == OperateType.QIANGHUA);
        SetObjectsVisible(m_strCuiLianObjects, type == OperateType.CUILIAN);

        QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(qlId);
        QiLingInfo info = QlManager.GetQiLingInfo(qlId);
        // Page visibility is already switched at this point. Only the name is cleared, and nothing
        // else is drawn.
        if (baseData == null || info == null)
        {
            m_name.SetText("");
            return;
        }
        m_name.SetText(GameCommon.GetQualityColor(baseData.m_name, baseData.m_color));
        m_model.Load(baseData.m_modelId, false);
        m_qhRed.SetVisible(QlRedManage.CheckIsCanQianghuaById(qlId));
        m_clRed.SetVisible(QlRedManage.CheckIsCanCuilianById(qlId));

        switch (type)
        {
            case OperateType.SHUIXNG:
                ShowShuXing(baseData, info);
                break;
            case OperateType.QIANGHUA:
                ShowQiangHua(baseData, info);
                break;
            case OperateType.CUILIAN:
                ShowCuiLian(baseData, info);
                break;
        }
    }

    /// <summary>
    /// A strengthen, temper or gem reply arrived: redraw the list and the current page.
    /// </summary>
    internal void OnSeverBack()
    {
        SortListAndShowItem();
        ShowUI(m_operateType, m_curQlId);
    }

    internal void ShowAttrChange(uint newHP, uint newATK, uint newDef, uint newMDef, uint oldHP, uint oldATK, uint oldDef, uint oldMDef, int nCount)
    {
        if (nCount <= 0)
        {
            return;
        }
        List<string> list = new List<string>();
        AddAttrChange(list, "MAXHP", newHP, oldHP);
        AddAttrChange(list, "ATK", newATK, oldATK);
        AddAttrChange(list, "DEF", newDef, oldDef);
        AddAttrChange(list, "MDEF", newMDef, oldMDef);
        IGameUI<UIMessageList>.Instance(true).ShowList(list, null, null);
    }

    static void AddAttrChange(List<string> list, string strName, uint newValue, uint oldValue)
    {
        int num = (int)(newValue - oldValue);
        if (num != 0)
        {
            list.Add((num > 0 ? "#c66cd00+" : "#cff0000") + StringManager.GetString(strName) + num);
        }
    }

    void ShowShuXing(QiLingSystemConfig.QlBase baseData, QiLingInfo info)
    {
        // Config keys are weapon id × 1000 + level. For example, weapon 12 at level 5 looks up
        // 12005.
        QiLingSystemConfig.QlBaseSj sjData = QiLingSystemConfig.GetSjBase(info.qlid * 1000 + info.level);
        QiLingSystemConfig.QlBaseCl clData = QiLingSystemConfig.GetClBase(info.qlid * 1000 + info.cllevel);
        m_txtAttr.SetText(sjData != null ? GetAttrText(sjData.m_attr) : "");
        m_txtSkill.SetText(clData != null ? clData.m_skilldesc : "");

        // 宝石孔: slot j opens at temper level m_levelKong[j]; xqlist indexes are 1-based.
        m_qiLingBaoShiList.Clear();
        UIList.Element slotLine = m_qiLingBaoShiList.AddLine(0);
        // The slots follow the config's m_levelKong. A slot with no icon_j in the layout is
        // skipped.
        for (int j = 0; j < baseData.m_levelKong.Count; ++j)
        {
            UIIcon slot = slotLine.m_Collection.GetObject("icon_" + j, UIObject.UIObjectType.Icon) as UIIcon;
            if (slot == null)
            {
                continue;
            }
            // The callback is cleared first so a reused icon does not keep a handler from an
            // earlier draw.
            slot.m_pCallBack = null;
            // A slot is locked while the temper level is below its requirement. With m_levelKong
            // {0, 3, 6} and temper level 4, slots 0 and 1 are open and slot 2 is locked.
            if (baseData.m_levelKong[j] > info.cllevel)
            {
                slot.Load("ui_ql_shangzhangkuang2");
                continue;
            }
            slot.Load("");
            for (int k = 0; k < info.xqlist.Count; ++k)
            {
                if (info.xqlist[k].index == j + 1)
                {
                    Item.Config config = ItemCommodity.GetCommodity(info.xqlist[k].defineid);
                    if (config != null)
                    {
                        // These are local copies for the remove callback, so each slot keeps its
                        // own index and icon.
                        int idx = j;
                        UIIcon slotIcon = slot;
                        slot.LoadItem(config);
                        slot.m_pCallBack = delegate()
                        {
                            IGameUI<UIQiLingXiangQianXieXia>.Instance(true).ShowIconPanel(slotIcon, baseData, idx, config);
                        };
                    }
                    // The search stops at the first gem on this slot, even if its item config is
                    // missing.
                    break;
                }
            }
        }
        m_qiLingBaoShiList.AdjustSize();

        // 背包里的宝石, four a line.
        List<RoleItem.CommodityItem> gems = new List<RoleItem.CommodityItem>();
        for (int i = 0; i < RoleItem.m_ListCommodityItem.Count; ++i)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            // Only gem items with a positive count are listed.
            if (item.m_Config.m_Type == Item.ItemType.QiLingBaoShi && item.m_uCount > 0)
            {
                gems.Add(item);
            }
        }
        gems.Sort(QlManager.SortFunction);
        m_baoShiItemList.Clear();
        UIList.Element gemLine = null;
        for (int i = 0; i < gems.Count; ++i)
        {
            // Every fourth gem starts a new line, and that line's four icons are shown or hidden
            // up front. With 6 gems, the first line shows all four and the second shows icons 0
            // and 1 only.
            if (i % 4 == 0)
            {
                gemLine = m_baoShiItemList.AddLine(0);
                for (int j = 0; j < 4; ++j)
                {
                    gemLine.m_Collection.SetObjectVisible("baoshiicon" + j, i + j < gems.Count);
                }
            }
            // i % 4 picks the gem's icon within the current line.
            UIIcon gemIcon = gemLine.m_Collection.GetObject("baoshiicon" + (i % 4), UIObject.UIObjectType.Icon) as UIIcon;
            RoleItem.CommodityItem gem = gems[i];
            gemIcon.LoadItem(gem.m_Config);
            gemIcon.m_UserData = gem;
            gemIcon.m_pCallBack = delegate()
            {
                IGameUI<UIQiLingXiangQian>.Instance(true).ShowIconPanel(gemIcon, gem, baseData);
            };
        }
        m_baoShiItemList.AdjustSize();
    }

    void ShowQiangHua(QiLingSystemConfig.QlBase baseData, QiLingInfo info)
    {
        QiLingSystemConfig.QlBaseSj cur = QiLingSystemConfig.GetSjBase(info.qlid * 1000 + info.level);
        // The next level's row is missing at the top level, so the next-attribute text is blank.
        QiLingSystemConfig.QlBaseSj next = QiLingSystemConfig.GetSjBase(info.qlid * 1000 + info.level + 1);
        // The level shows as current / max, e.g. "lv.5/30".
        m_txtQhLevel.SetText("lv." + info.level + "/" + QiLingSystemConfig.GetMaxLv(info.qlid));
        m_txtQhAttr.SetText(cur != null ? GetAttrText(cur.m_attr) : "");
        m_txtQhNextAttr.SetText(next != null ? GetAttrText(next.m_attr) : "");
        uint haveCount = RoleItem.GetPlayerCommodityCount(QIANGHUA_ITEM_ID);
        // If the level has no config row, the need is 0 and the count shows in the "enough"
        // colour.
        uint needCount = cur != null ? cur.m_count : 0;
        m_txtQhCost.SetText((haveCount >= needCount ? "#c00f02a" : "#cff0000") + haveCount + "/" + needCount);
        m_txtQhMoney.SetText(cur != null ? cur.m_bind.ToString() : "");
    }

    void ShowCuiLian(QiLingSystemConfig.QlBase baseData, QiLingInfo info)
    {
        QiLingSystemConfig.QlBaseCl cur = QiLingSystemConfig.GetClBase(info.qlid * 1000 + info.cllevel);
        QiLingSystemConfig.QlBaseCl next = QiLingSystemConfig.GetClBase(info.qlid * 1000 + info.cllevel + 1);
        m_txtClLevel.SetText(info.cllevel.ToString());
        m_txtClDesc.SetText(cur != null ? cur.m_desc : "");
        m_txtClNextDesc.SetText(next != null ? next.m_desc : "");
        uint haveStone = RoleItem.GetPlayerCommodityCount(CUILIAN_ITEM_ID);
        // The fragment item id comes from the weapon's own config, not from a shared constant.
        uint haveSp = RoleItem.GetPlayerCommodityCount(baseData.m_qlspId);
        uint needStone = cur != null ? cur.m_countss : 0;
        uint needSp = cur != null ? cur.m_countsp : 0;
        // The stone and fragment counts share one text, each coloured by whether the player has
        // enough.
        m_txtClCost.SetText((haveStone >= needStone ? "#c00f02a" : "#cff0000") + haveStone + "/" + needStone
            + " " + (haveSp >= needSp ? "#c00f02a" : "#cff0000") + haveSp + "/" + needSp);
        m_txtClMoney.SetText(cur != null ? cur.m_bind.ToString() : "");
    }

    void OnClickQiangHua()
    {
        QiLingInfo info = QlManager.GetQiLingInfo(m_curQlId);
        if (info == null)
        {
            return;
        }
        QiLingSystemConfig.QlBaseSj cur = QiLingSystemConfig.GetSjBase(info.qlid * 1000 + info.level);
        // Only a known cost is checked. A shortfall opens the item's get-way screen instead of
        // sending a request.
        if (cur != null && RoleItem.GetPlayerCommodityCount(QIANGHUA_ITEM_ID) < cur.m_count)
        {
            ShowItemGetway(QIANGHUA_ITEM_ID);
            return;
        }
        QL_CS_QiangHua cs = new QL_CS_QiangHua();
        cs.qlid = m_curQlId;
        cs.qhtype = 1;
        Network.Send(cs);
    }

    void OnClickCuiLian()
    {
        QiLingInfo info = QlManager.GetQiLingInfo(m_curQlId);
        QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(m_curQlId);
        if (info == null || baseData == null)
        {
            return;
        }
        QiLingSystemConfig.QlBaseCl cur = QiLingSystemConfig.GetClBase(info.qlid * 1000 + info.cllevel);
        // Stones are checked before fragments. Missing stones open the get-way screen, while
        // missing fragments only show a tip.
        if (cur != null && RoleItem.GetPlayerCommodityCount(CUILIAN_ITEM_ID) < cur.m_countss)
        {
            ShowItemGetway(CUILIAN_ITEM_ID);
            return;
        }
        if (cur != null && RoleItem.GetPlayerCommodityCount(baseData.m_qlspId) < cur.m_countsp)
        {
            TipsManage.ShowTips(StringManager.GetString("QLSP_NOTENOUGH"));
            return;
        }
        QL_CS_CuiLian cs = new QL_CS_CuiLian();
        cs.qlid = m_curQlId;
        Network.Send(cs);
    }

    void OnClickOneKeyXiangQian()
    {
        List<QiLingxianqian> list = QlManager.JudgeXiangQianBaoShi(m_curQlId);
        // A null result means there is nothing to inlay, so no move data is stored.
        if (list != null)
            UIQiLingXiangQianBaoAnimation.m_moveData = new QiLingxianqianMoveData { m_qiLingId = m_curQlId, m_xiangQianId = list };
    }

    static void ShowItemGetway(uint uItemID)
    {
        // An item id without config opens nothing.
        Item.Config config = ItemCommodity.GetCommodity(uItemID);
        if (config != null)
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);
        }
    }

    /// <summary>
    /// "name+value;name+value" → one line per attribute, e.g. "atk+120" gives the ATK name and +120.
    /// </summary>
    static string GetAttrText(string strAttr)
    {
        // Entries without exactly one '+' are skipped, and an empty string gives "". For example,
        // "hp+50;def+30" gives two lines, and "hp+50;x" gives one.
        string text = "";
        string[] attrs = strAttr.Split(';');
        for (int i = 0; i < attrs.Length; ++i)
        {
            string[] kv = attrs[i].Split('+');
            if (kv.Length == 2)
            {
                // The attribute name is upper-cased before the string lookup, so "def" looks up
                // "DEF".
                text += StringManager.GetString(kv[0].ToUpper()) + " +" + kv[1] + "\n";
            }
        }
        // The trailing newline is dropped so the text ends on its last attribute.
        return text.TrimEnd('\n');
    }

    void SetObjectsVisible(string[] names, bool bVisible)
    {
        for (int i = 0; i < names.Length; ++i)
        {
            m_uiPanel.SetObjectVisible(names[i], bVisible);
        }
    }

    UIPanel m_uiPanel = null;
    UIList m_qlList = null;
    /// <summary>
    /// These are the highlight images of the current list lines, each one's m_UserData holding its
    /// weapon id.
    /// </summary>
    List<UIImage> m_listChoseImg = new List<UIImage>();
    UIButton m_btnShuXing = null;
    UIButton m_btnQiangHua = null;
    UIButton m_btnCuiLian = null;
    UIImage m_qhRed = null;
    UIImage m_clRed = null;
    UIText m_name = null;
    UIObject3D m_model = null;
    UIText m_txtAttr = null;
    UIText m_txtSkill = null;
    UIText m_txtQhLevel = null;
    UIText m_txtQhAttr = null;
    UIText m_txtQhNextAttr = null;
    UIText m_txtQhCost = null;
    UIText m_txtQhMoney = null;
    UIText m_txtClLevel = null;
    UIText m_txtClDesc = null;
    UIText m_txtClNextDesc = null;
    UIText m_txtClCost = null;
    UIText m_txtClMoney = null;
}
