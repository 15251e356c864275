/*
 * Shows, for one formation position, the bonus tier that equipment or fabao have reached and what
 * the next tier needs, on four tab pages: equipment QH and JL, and fabao QH and JL. ShowInfo is
 * the entry point. It stores the position and page in m_curFormationPos and m_curSelType, then
 * rebuilds the list from GetCurGaiZhaoData, which takes the lowest item level in the relevant
 * slots and looks up a tier. Tab clicks reuse the stored position. Item clicks read the stored
 * page to choose which upgrade screen to open. OnCreate must run before ShowInfo, because ShowInfo
 * uses the buttons, texts and list that OnCreate fetches.
 */
using System;

internal class UIGaiZhaoDaShi : IGameUI<UIGaiZhaoDaShi>
{
    /// <summary>
    /// One button and one label per page tab. Tab index i stands for PageType value i + 1.
    /// </summary>
    private UIButton[] m_btnTypes = new UIButton[4];
    /// <summary>
    /// Position last shown by ShowInfo. OnClickType reuses it, and closing resets it to 0.
    /// </summary>
    internal int m_curFormationPos = 0;
    /// <summary>
    /// Page last shown. The item click handlers read it to decide between the QH and JL screens.
    /// </summary>
    internal PageType m_curSelType = PageType.E_NULL;
    private UIList m_listInfo = null;
    private UIPanel m_uiPanel = null;
    private UIText[] m_txtTypes = new UIText[4];

    /// <summary>
    /// Converts one '|'-separated attribute entry from a tier's m_strValue into display text.
    /// </summary>
    private string ChangeValue(string valueAttr)
    {
        return GameCommon.ChangeValue(valueAttr);
    }

    /// <summary>
    /// Derives a tier from the weakest item in the relevant slots. The minimum level starts at the
    /// weapon's level and is lowered by each filled slot with enum values 3 to 5. For example, a
    /// weapon at 12 and other slots at 10 and 15 give 10. Empty or unresolved slots are skipped, so
    /// they never lower the minimum. A missing weapon leaves the minimum at 0. The fabao pages need
    /// both the attack and defence fabao, and otherwise also use 0. QH pages compare m_uLevel and
    /// JL pages compare m_uJLlevel.
    /// </summary>
    private GaiZhao.GaiZhaoItem GetCurGaiZhaoData(FormationManager.PlayerFormationData posData, PageType type, bool bNext = false)
    {
        GaiZhao.GaiZhaoItem gaiZhaoItem = null;
        uint minItemLevel = 0;
        if ((type == PageType.equipQH) || (type == PageType.equipJL))
        {
            string uUID = posData.GetPosData(FormationManager.FormationPosType.weapon);
            if (uUID != "")
            {
                RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(uUID);
                if (playerEquip != null)
                {
                    minItemLevel = (type == PageType.equipQH) ? playerEquip.m_uLevel : playerEquip.m_uJLlevel;
                    for (int i = 0; i < 3; i++)
                    {
                        uUID = posData.GetPosData((FormationManager.FormationPosType) (i + 3));
                        if (uUID != "")
                        {
                            playerEquip = RoleItem.GetPlayerEquip(uUID);
                            if (playerEquip != null)
                            {
                                if (type == PageType.equipQH)
                                {
                                    minItemLevel = (minItemLevel < playerEquip.m_uLevel) ? minItemLevel : playerEquip.m_uLevel;
                                }
                                else if (type == PageType.equipJL)
                                {
                                    minItemLevel = (minItemLevel < playerEquip.m_uJLlevel) ? minItemLevel : playerEquip.m_uJLlevel;
                                }
                            }
                        }
                    }
                }
            }
        }
        else if ((type == PageType.fabaoQH) || (type == PageType.fabaoJL))
        {
            string atkFabaoUUID = posData.GetPosData(FormationManager.FormationPosType.atkfabao);
            string defFabaoUUID = posData.GetPosData(FormationManager.FormationPosType.deffabao);
            if ((atkFabaoUUID != "") && (defFabaoUUID != ""))
            {
                RoleItem.FabaoItem atkFabao = RoleItem.GetPlayerFaBao(atkFabaoUUID);
                RoleItem.FabaoItem defFabao = RoleItem.GetPlayerFaBao(defFabaoUUID);
                if ((atkFabao != null) && (defFabao != null))
                {
                    uint atkFabaoLevel = (type == PageType.fabaoQH) ? atkFabao.m_uLevel : atkFabao.m_uJLlevel;
                    uint defFabaoLevel = (type == PageType.fabaoQH) ? defFabao.m_uLevel : defFabao.m_uJLlevel;
                    minItemLevel = (defFabaoLevel < atkFabaoLevel) ? defFabaoLevel : atkFabaoLevel;
                }
            }
        }
        // bNext asks for the tier above the current minimum. Otherwise the tier already reached is
        // returned, and that can be null when none has been reached.
        if (bNext)
        {
            // The QH cap is twice LevelExp.m_nMaxLevel, clipped to the length of the QH money
            // table. For example, a max level of 60 and a table of 100 entries give 100.
            uint equipQHCap = ((LevelExp.m_nMaxLevel * 2) > ItemEquipQHMoney.m_Config.Length) ? ((uint) ItemEquipQHMoney.m_Config.Length) : (LevelExp.m_nMaxLevel * 2);
            // Returns null for the next tier once the minimum reaches the cap for the selected
            // type: equipQHCap for equipQH, or the fixed 50, 80 and 20 for the others. Callers treat
            // null as meaning there is no next tier.
            if (!(((type != PageType.equipQH) || (minItemLevel < equipQHCap)) && (((type != PageType.equipJL) || (minItemLevel < 50)) && (((type != PageType.fabaoQH) || (minItemLevel < 80)) && ((type != PageType.fabaoJL) || (minItemLevel < 20))))))
            {
                return null;
            }
            // The enum name, such as "equipQH", is the lookup key, so renaming a PageType member
            // changes which tier data is found.
            gaiZhaoItem = GaiZhao.GetNextGaiZhaoByItemLevel(type.ToString(), minItemLevel);
        }
        else
        {
            gaiZhaoItem = GaiZhao.GetGaiZhaoByItemLevel(type.ToString(), minItemLevel);
        }
        return gaiZhaoItem;
    }

    protected override void OnCreate()
    {
        // Fetches the close button, the four tabs and the list once from the panel layout. Later
        // code uses these fields without null checks.
        this.m_uiPanel = UIManager.CreatePanel("ui/uigaizhaodashi.xml");
        UIButton button = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (button != null)
        {
            button.m_pCallBack = new UIManager.UICallBackDelegate(this.OnButtonClose);
        }
        for (int i = 0; i < 4; i++)
        {
            // Copies the loop variable so each tab's closure keeps its own index. The closures
            // would otherwise share i, which is 4 after the loop.
            int index = i;
            this.m_btnTypes[i] = (UIButton) this.m_uiPanel.GetObject("btn_type" + i, UIObject.UIObjectType.Button);
            this.m_btnTypes[i].m_pCallBack = delegate {
                this.OnClickType(index);
            };
            this.m_txtTypes[i] = (UIText) this.m_uiPanel.GetObject("txt_type" + i, UIObject.UIObjectType.Text);
        }
        this.m_listInfo = (UIList) this.m_uiPanel.GetObject("list_info", UIObject.UIObjectType.List);
        // Scrolling is turned off. The list holds a single line that ShowInfo rebuilds.
        this.m_listInfo.m_bRollEnable = false;
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnButtonClose()
    {
        // Clears the remembered position and page before closing, so stale state is not carried
        // into the next opening.
        this.m_curSelType = PageType.E_NULL;
        this.m_curFormationPos = 0;
        IGameUI<UIGaiZhaoDaShi>.Close(false);
    }

    private void OnClickType(int index)
    {
        // Tab index 0 to 3 becomes PageType 1 to 4, equipQH through fabaoJL.
        this.ShowInfo(this.m_curFormationPos, (PageType) (index + 1));
    }

    /// <summary>
    /// Handles a click on a slot. When the id does not resolve to an equipment item, the fabao
    /// handler is tried instead. The fabao slots in ShowInfo also route through here.
    /// </summary>
    private void OpenEquipInfo(string nDefineID)
    {
        RoleItem.EquipItem playerEquip = RoleItem.GetPlayerEquip(nDefineID);
        if (playerEquip == null)
        {
            this.OpenFaobaoInfo(nDefineID);
        }
        else
        {
            if (this.m_curSelType == PageType.equipQH)
            {
                // At or above the max level, a tip is shown and the panel stays open.
                uint qHMaxLevel = ItemFabaoQHExp.GetQHMaxLevel();
                if (playerEquip.m_uLevel >= qHMaxLevel)
                {
                    TipsManage.ShowTips(StringManager.GetString("GAIZAO_UPROLELEVEL"), 2f, false);
                    return;
                }
                // Order matters: the skip call runs, this panel closes, and then the target screen
                // opens with the clicked item.
                GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
                IGameUI<UIGaiZhaoDaShi>.Close(false);
                IGameUI<ItemEquiQianghua>.Instance(true).SetEquip(playerEquip);
            }
            if (this.m_curSelType == PageType.equipJL)
            {
                // Stops when the open-limit check returns false.
                if (!OpenLimit.TipsLevelOrVipInsufficient(0x12))
                {
                    return;
                }
                // At the JL max level only a tip is shown. Otherwise the JL screen opens the same
                // way as the QH path.
                if (playerEquip.m_uJLlevel >= ItemEquipJLExp.GetJLMaxLevel())
                {
                    TipsManage.ShowTips(StringManager.GetString("JINGLIANLEVEL") + StringManager.GetString("NOMORETHAN") + ItemEquipJLExp.GetJLMaxLevel() + StringManager.GetString("JINGLIANJIE"), 2f, false);
                }
                else
                {
                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
                    IGameUI<UIGaiZhaoDaShi>.Close(false);
                    IGameUI<ItemEquipJinglian>.Instance(true).SetEquip(playerEquip);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the equipment handler for fabao items. Nothing happens when the id does not resolve
    /// to a fabao.
    /// </summary>
    private void OpenFaobaoInfo(string nDefineID)
    {
        RoleItem.FabaoItem playerFaBao = RoleItem.GetPlayerFaBao(nDefineID);
        if (playerFaBao != null)
        {
            if (this.m_curSelType == PageType.fabaoQH)
            {
                uint qHMaxLevel = ItemFabaoQHExp.GetQHMaxLevel();
                if (playerFaBao.m_uLevel >= qHMaxLevel)
                {
                    TipsManage.ShowTips(StringManager.GetString("GAIZAO_UPROLELEVEL"), 2f, false);
                    return;
                }
                GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
                IGameUI<UIGaiZhaoDaShi>.Close(false);
                IGameUI<ItemFabaoQianghua>.Instance(true).SetFabao(playerFaBao);
            }
            if (this.m_curSelType == PageType.fabaoJL)
            {
                // Same open-limit check as the equipment JL path, but with a different id.
                if (!OpenLimit.TipsLevelOrVipInsufficient(0x21))
                {
                    return;
                }
                if (playerFaBao.m_uJLlevel >= ItemFabaoJLExp.GetJLMaxLevel())
                {
                    // Unlike the equipment message, this tip does not append the JINGLIAN_JIE
                    // suffix.
                    TipsManage.ShowTips(StringManager.GetString("JINGLIANLEVEL") + StringManager.GetString("NOMORETHAN") + ItemFabaoJLExp.GetJLMaxLevel(), 2f, false);
                }
                else
                {
                    GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
                    IGameUI<UIGaiZhaoDaShi>.Close(false);
                    IGameUI<ItemFabaoJinglian>.Instance(true).SetFabao(playerFaBao);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole panel for a position and page. When the position has no formation data,
    /// nothing changes, including the stored state.
    /// </summary>
    internal void ShowInfo(int nFormationPos, PageType type)
    {
        FormationManager.PlayerFormationData posData = FormationManager.GetFormationPosData(nFormationPos);
        if (posData != null)
        {
            this.m_curFormationPos = nFormationPos;
            this.m_curSelType = type;
            this.m_listInfo.Clear();
            // The panel content is one list line, and every widget below is looked up by name
            // inside it.
            UIList.Element ele = this.m_listInfo.AddLine(0, true, true, -1);
            int i = 0;
            for (; i < 4; i++)
            {
                // The tab matching the current page gets state 1, its own color and a larger font.
                // The other tabs get the defaults.
                this.m_btnTypes[i].SetState((((int) this.m_curSelType) - 1) == i ? 1 : 0);
                this.m_txtTypes[i].SetDefaultColor((uint) ((((int) this.m_curSelType) - 1) == i ? -2597 : -2698805));
                this.m_txtTypes[i].SetFontSize((uint) ((((int) this.m_curSelType) - 1) == i ? 0x20 : 0x1c));
                // Tabs 2 and 3 are the fabao pages. They are shown only when both fabao slots are
                // filled, which matches the condition GetCurGaiZhaoData needs to find a fabao
                // tier.
                if (i > 1)
                {
                    if ((posData.GetPosData(FormationManager.FormationPosType.atkfabao) == "") || (posData.GetPosData(FormationManager.FormationPosType.deffabao) == ""))
                    {
                        this.m_btnTypes[i].SetVisible(false);
                        this.m_txtTypes[i].SetVisible(false);
                    }
                    else
                    {
                        this.m_btnTypes[i].SetVisible(true);
                        this.m_txtTypes[i].SetVisible(true);
                    }
                }
            }
            // The current tier drives the left column. The next tier drives both the progress bars
            // and the right column.
            GaiZhao.GaiZhaoItem curGaiZhaoData = this.GetCurGaiZhaoData(posData, this.m_curSelType, false);
            GaiZhao.GaiZhaoItem nextGaiZhaoData = this.GetCurGaiZhaoData(posData, this.m_curSelType, true);
            for (i = 0; i < 4; i++)
            {
                UIManager.UICallBackDelegate delegate2 = null;
                UIManager.UICallBackDelegate delegate3 = null;
                UIText nameText = (UIText)ele.m_Collection.GetObject("txt_name" + i, UIObject.UIObjectType.Text);
                UIText levelText = (UIText)ele.m_Collection.GetObject("txt_level" + i, UIObject.UIObjectType.Text);
                UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon_item" + i, UIObject.UIObjectType.Icon);
                UIImage image = (UIImage)ele.m_Collection.GetObject("image_bg0" + i, UIObject.UIObjectType.Image);
                UIImage image3 = (UIImage)ele.m_Collection.GetObject("image_bg1" + i, UIObject.UIObjectType.Image);
                UIImage image2 = (UIImage)ele.m_Collection.GetObject("image_bg2" + i, UIObject.UIObjectType.Image);
                UIProgress progress = (UIProgress)ele.m_Collection.GetObject("progress_exp" + i, UIObject.UIObjectType.Progress);
                // Each slot starts fully visible, and the branches below hide or blank it as
                // needed.
                icon.SetVisible(true);
                progress.SetVisible(true);
                image.SetVisible(true);
                image3.SetVisible(true);
                image2.SetVisible(true);
                ele.m_Collection.SetObjectVisible("txt_jindu" + i, true);
                ele.m_Collection.SetObjectVisible("progressexpbg" + i, true);
                bool hasItem = false;
                string strUUID = "";
                FormationManager.FormationPosType weapon = FormationManager.FormationPosType.NULL;
                // Equipment pages show slot values 2 to 5. Fabao pages show slots 6 and 7 in
                // columns 0 and 1 and leave columns 2 and 3 at NULL, so those columns are hidden.
                if ((this.m_curSelType == PageType.equipJL) || (this.m_curSelType == PageType.equipQH))
                {
                    weapon = (FormationManager.FormationPosType) (i + 2);
                }
                else if (i < 2)
                {
                    weapon = (FormationManager.FormationPosType) (i + 6);
                }
                strUUID = posData.GetPosData(weapon);
                if (strUUID != "")
                {
                    if ((this.m_curSelType == PageType.equipJL) || (this.m_curSelType == PageType.equipQH))
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(strUUID);
                        if (equip != null)
                        {
                            hasItem = true;
                            icon.LoadItem(equip.m_Config, true);
                            // delegate2 is declared inside the loop, so it is always null here and
                            // a new handler is made per slot. Each handler captures that
                            // iteration's strUUID.
                            icon.m_pCallBack = delegate2 ?? (delegate2 = delegate {
                                this.OpenEquipInfo(strUUID);
                            });
                            // The three background images share the icon's handler, so clicking
                            // anywhere on the slot opens the item.
                            image.m_pCallBack = icon.m_pCallBack;
                            image3.m_pCallBack = icon.m_pCallBack;
                            image2.m_pCallBack = icon.m_pCallBack;
                            nameText.SetText(GameCommon.GetQualityColor(equip.m_Config.m_strName, equip.m_Config.m_uQuality));
                            uint equipLevel = (this.m_curSelType == PageType.equipJL) ? equip.m_uJLlevel : equip.m_uLevel;
                            if (nextGaiZhaoData != null)
                            {
                                // Progress is measured toward the level the next tier needs. For
                                // example, level 7 against a next tier needing 10 gives 0.7 and
                                // "7/10". With no next tier, the bar is full and shows the plain
                                // level.
                                progress.SetValue((float) equipLevel / nextGaiZhaoData.m_uItemLevel);
                                levelText.SetText(equipLevel + "/" + nextGaiZhaoData.m_uItemLevel);
                            }
                            else
                            {
                                progress.SetValue(1f);
                                levelText.SetText(equipLevel.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Fabao slots get the same treatment as equipment, with JL or QH level
                        // chosen by the page.
                        RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(strUUID);
                        if (fabao != null)
                        {
                            hasItem = true;
                            icon.LoadItem(fabao.m_Config, true);
                            icon.m_pCallBack = delegate3 ?? (delegate3 = delegate {
                                this.OpenEquipInfo(strUUID);
                            });
                            image.m_pCallBack = icon.m_pCallBack;
                            image3.m_pCallBack = icon.m_pCallBack;
                            image2.m_pCallBack = icon.m_pCallBack;
                            nameText.SetText(GameCommon.GetQualityColor(fabao.m_Config.m_strName, fabao.m_Config.m_uQuality));
                            uint fabaoLevel = (this.m_curSelType == PageType.fabaoJL) ? fabao.m_uJLlevel : fabao.m_uLevel;
                            if (nextGaiZhaoData != null)
                            {
                                progress.SetValue((float) fabaoLevel / nextGaiZhaoData.m_uItemLevel);
                                levelText.SetText(fabaoLevel + "/" + nextGaiZhaoData.m_uItemLevel);
                            }
                            else
                            {
                                progress.SetValue(1f);
                                levelText.SetText(fabaoLevel.ToString());
                            }
                        }
                    }
                }
                // A slot that resolves to no item loses its name, level and click handler.
                if (!hasItem)
                {
                    nameText.SetText("");
                    levelText.SetText("");
                    icon.m_pCallBack = null;
                    // A real but empty slot keeps a placeholder background icon and an empty bar.
                    // A NULL column, such as columns 2 and 3 on fabao pages, is hidden entirely.
                    if (weapon != FormationManager.FormationPosType.NULL)
                    {
                        icon.SetVisible(true);
                        icon.Load(RoleItem.GetEquipBgName(weapon));
                        progress.SetVisible(true);
                        progress.SetValue(0f);
                    }
                    else
                    {
                        icon.SetVisible(false);
                        progress.SetVisible(false);
                        image.SetVisible(false);
                        image3.SetVisible(false);
                        image2.SetVisible(false);
                        ele.m_Collection.SetObjectVisible("txt_jindu" + i, false);
                        ele.m_Collection.SetObjectVisible("progressexpbg" + i, false);
                    }
                }
            }
            UIText progressTitle = (UIText) ele.m_Collection.GetObject("txt_progress", UIObject.UIObjectType.Text);
            UIText levelTitle = (UIText) ele.m_Collection.GetObject("txt_gaizhao_level", UIObject.UIObjectType.Text);
            // JL pages and QH pages use different headings for the progress and level titles.
            if ((this.m_curSelType == PageType.equipJL) || (this.m_curSelType == PageType.fabaoJL))
            {
                progressTitle.SetText(StringManager.GetString("JINGLIAN_PROGRESS"));
                levelTitle.SetText(StringManager.GetString("JINGLIAN_LEVEL"));
            }
            else
            {
                progressTitle.SetText(StringManager.GetString("GAIZHAO_PROGRESS"));
                levelTitle.SetText(StringManager.GetString("GAIZHAO_LEVEL"));
            }
            UIText text5 = null;
            if (curGaiZhaoData != null)
            {
                text5 = (UIText) ele.m_Collection.GetObject("txt_zero_tips", UIObject.UIObjectType.Text);
                text5.SetText("");
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
                text5.SetText(string.Format(StringManager.GetString("LEVEL_JI"), curGaiZhaoData.m_uGaiZhaoLevel));
                // Joins the converted attribute entries with newlines and then drops the last one.
                // Split always returns at least one element, so the string is never empty and the
                // Remove call stays in range. For example, "a|b" yields two lines.
                string[] strArray = curGaiZhaoData.m_strValue.Split(new char[] { '|' });
                string curAttrText = "";
                for (i = 0; i < strArray.Length; i++)
                {
                    curAttrText = curAttrText + this.ChangeValue(strArray[i]) + "\n";
                }
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_attr", UIObject.UIObjectType.Text);
                text5.SetText(curAttrText.Remove(curAttrText.Length - 1));
            }
            else
            {
                // No tier has been reached yet, so the left column shows level 0 with no
                // attributes. The tip states what the next tier needs.
                UIText zeroTipsText = (UIText) ele.m_Collection.GetObject("txt_zero_tips", UIObject.UIObjectType.Text);
                // This branch assumes nextGaiZhaoData is non-null whenever no tier has been reached. The
                // message key is chosen by the numeric page type, 1 to 4.
                zeroTipsText.SetText(string.Format(StringManager.GetString("GAIZHAO_NEED_CONDITION" + ((int) this.m_curSelType)), nextGaiZhaoData.m_uItemLevel, nextGaiZhaoData.m_uGaiZhaoLevel));
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
                text5.SetText(string.Format(StringManager.GetString("LEVEL_JI"), 0));
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_attr", UIObject.UIObjectType.Text);
                text5.SetText("");
            }
            if (nextGaiZhaoData != null)
            {
                UIText nextTipsText = (UIText) ele.m_Collection.GetObject("txt_next_tips", UIObject.UIObjectType.Text);
                // The next-tier requirement uses a message key suffixed with the page number and
                // is shown in brackets.
                nextTipsText.SetText("[" + string.Format(StringManager.GetString("GAIZHAO_NEXT_CONDITION" + ((int) this.m_curSelType)), nextGaiZhaoData.m_uItemLevel, nextGaiZhaoData.m_uGaiZhaoLevel) + "]");
                text5 = (UIText) ele.m_Collection.GetObject("txt_next_level", UIObject.UIObjectType.Text);
                text5.SetText(string.Format(StringManager.GetString("LEVEL_JI"), nextGaiZhaoData.m_uGaiZhaoLevel));
                string[] strArray2 = nextGaiZhaoData.m_strValue.Split(new char[] { '|' });
                string nextAttrText = "";
                for (i = 0; i < strArray2.Length; i++)
                {
                    nextAttrText = nextAttrText + this.ChangeValue(strArray2[i]) + "\n";
                }
                text5 = (UIText) ele.m_Collection.GetObject("txt_next_attr", UIObject.UIObjectType.Text);
                text5.SetText(nextAttrText.Remove(nextAttrText.Length - 1));
            }
            else
            {
                // At the top tier, the current level and attributes move 180 to the right. The
                // next-tier texts are blanked, and the zf_lv_bg0 and zf_jiantou0 objects are
                // hidden.
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
                text5.m_fInitX += 180f;
                text5 = (UIText) ele.m_Collection.GetObject("txt_cur_attr", UIObject.UIObjectType.Text);
                text5.m_fInitX += 180f;
                text5 = (UIText) ele.m_Collection.GetObject("txt_next_tips", UIObject.UIObjectType.Text);
                text5.SetText("");
                text5 = (UIText) ele.m_Collection.GetObject("txt_next_level", UIObject.UIObjectType.Text);
                text5.SetText("");
                text5 = (UIText) ele.m_Collection.GetObject("txt_next_attr", UIObject.UIObjectType.Text);
                text5.SetText("");
                ele.m_Collection.SetObjectVisible("zf_lv_bg0", false);
                ele.m_Collection.SetObjectVisible("zf_jiantou0", false);
            }
            // Sizes the list to the content set above, so it must run last.
            this.m_listInfo.AdjustSize();
        }
    }

    /// <summary>
    /// The numeric values matter. Values 1 to 4 match tab indices 0 to 3 and the suffixes of the
    /// condition string keys. E_NULL is 0, so no tab is selected.
    /// </summary>
    internal enum PageType
    {
        E_NULL,
        equipQH,
        equipJL,
        fabaoQH,
        fabaoJL
    }
}
