/*
 * Shows the partners placed in the formation's helper slots and the bonus tier they unlock
 * together. ShowPartner looks up each helper UUID and takes the lowest level among the partners.
 * That level is zero if any slot is empty, and it picks the current tier and the tier after it.
 * ShowPartner then fills one list row per slot and calls ShowAttr, which writes both tiers' stats
 * into the single attribute row made in OnCreate. Clicking a partner, or an unlocked empty slot,
 * goes through OnButtonHelpsPos, which hands control to another window; OnUpdate and the arrow
 * callbacks only scroll the partner list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIPartnerYuanJun : IGameUI<UIPartnerYuanJun>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_yuanjun.xml");

        m_uiPanel.SetCallBack("arrow_left", this.OnClickLeft);
        m_uiPanel.SetCallBack("arrow_right", this.OnClickRight);

        UIButton pButton = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (pButton != null)
        {
            pButton.m_pCallBack = this.OnButtonClose;
        }

        m_listPartner = m_uiPanel.GetObject("list_partner", UIObject.UIObjectType.List) as UIList;
        m_listAttr = m_uiPanel.GetObject("list_attr", UIObject.UIObjectType.List) as UIList;
        // The attribute list holds exactly one line, made here once and rewritten by ShowAttr on
        // every refresh; ShowAttr does nothing while this is null.
        m_AttrElement = m_listAttr.AddLine(0);

        // Must run after both lists and m_AttrElement are assigned, because ShowPartner and
        // ShowAttr write into them.
        ShowPartner();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    override internal void OnUpdate()
    {
        // Each arrow hides at its end of the scroll range: left when the slider is exactly 0,
        // right when it exactly equals content size minus view size, e.g. 1400 - 840 = 560.
        m_uiPanel.SetObjectVisible("arrow_left", !(m_listPartner.m_fSliderValue == 0));
        m_uiPanel.SetObjectVisible("arrow_right", !(m_listPartner.m_fSliderValue == m_listPartner.m_fElementSize - m_listPartner.m_fListSize));
    }

    void OnButtonClose()
    {
        Close();
    }

    void ShowPartner()
    {
        // Starts at uint.MaxValue so that the first Math.Min takes the first partner's level.
        uint minLevel = uint.MaxValue;

        List<RolePartner.PartnerItem> partnerList = new List<RolePartner.PartnerItem>();

        for (int i = 0; i < FormationManager.m_PartnerHelperUUID.Count; ++i)
        {
            // Nulls are kept so that each list index stays aligned with its slot and with
            // m_uOpenLevel in the second loop.
            RolePartner.PartnerItem info = RolePartner.GetPlayerPartner(FormationManager.m_PartnerHelperUUID[i]);
            partnerList.Add(info);

            if (info != null)
            {
                minLevel = Math.Min(minLevel, info.m_nLevel);
            }
            else 
            {
                // An empty slot forces the tier level to 0, and later partners cannot raise it
                // back because Math.Min keeps the 0.
                minLevel = 0;
            }
        }

        // With no helper slots at all, minLevel is still MaxValue and becomes 0 here. Example:
        // levels 45, 30 and 52 give 30, while 45 plus one empty slot gives 0.
        minLevel = minLevel == uint.MaxValue ? 0 : minLevel;
        m_YuanJunAttr = YuanJun.GetYuanJunItemByLevel(minLevel);
        // The next tier is the id after the current tier's id, or id 1 when no tier matches the
        // level.
        uint nextLevel = m_YuanJunAttr != null ? m_YuanJunAttr.m_nDefineID + 1 : 1;
        m_NextYuanJunAttr = YuanJun.GetYuanJunItem(nextLevel);

        m_listPartner.Clear();

        for (int i = 0; i < partnerList.Count; ++i)
        {
            UIList.Element pElement;
            RolePartner.PartnerItem partner = partnerList[i];
			// Copied on each pass so that each delegate captures its own slot index; the for-loop
			// variable i is shared by all iterations.
			int nIndex = i;
            if (partner != null)
            {

                // Row template 0 is used for a filled slot and template 1 for an empty one.
                pElement = m_listPartner.AddLine(0, false);

                UIObject3D obj_partner = pElement.m_Collection.GetObject("obj_partner", UIObject.UIObjectType.Object3D) as UIObject3D;
                UIText txt_name = pElement.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
                UIText txt_level = pElement.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
                UIProgress progress_level = pElement.m_Collection.GetObject("progress_level", UIObject.UIObjectType.Progress) as UIProgress;



                obj_partner.Load(partner.m_Config.m_uModelID,
                        false, 0);
                obj_partner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
                obj_partner.m_pCallBack = delegate()
                {
                    // partner is declared inside the loop body, so each row's callback opens its
                    // own partner.
                    OnButtonHelpsPos(partner.uuid, nIndex);
                };
                txt_name.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));

                if (m_NextYuanJunAttr != null)
                {
                    // Shows current level over the next tier's required level, e.g. 30 of 40 reads
                    // "30/40" and fills the bar to 0.75; the float cast avoids integer division.
                    // Without a next tier, the bar is full and only the level is shown.
                    txt_level.SetText(partner.m_nLevel + "/" + m_NextYuanJunAttr.m_nNeedLevel);
                    progress_level.SetValue((float)partner.m_nLevel / m_NextYuanJunAttr.m_nNeedLevel);
                }
                else
                {
                    txt_level.SetText(partner.m_nLevel.ToString());
                    progress_level.SetValue(1);
                }


            }
            else
            {
                pElement = m_listPartner.AddLine(1, false);

                UIIcon icon_add = pElement.m_Collection.GetObject("icon_add", UIObject.UIObjectType.Icon) as UIIcon;
                UIText text_open_level = pElement.m_Collection.GetObject("txt_open_level", UIObject.UIObjectType.Text) as UIText;
                // An empty slot opens only when the role level is strictly above its threshold.
                // Index i picks the i-th entry of m_uOpenLevel, which has six entries.
                if (RoleInfo.m_uLevel > m_uOpenLevel[i])
                {
                    icon_add.Load("partner_help_add");
                    icon_add.m_pCallBack = delegate()
                    {
                        // The empty UUID makes OnButtonHelpsPos open the partner picker instead of
                        // the info page.
                        OnButtonHelpsPos("", nIndex);
                    };
                    text_open_level.SetText("");
                }
                else
                {
                    icon_add.Load("partner_help_lock");
                    icon_add.m_pCallBack = null;
                    text_open_level.SetText(m_uOpenLevel[i] + StringManager.GetString("OPEN_LEVEL"));
                }
            }
        }

        m_listPartner.AdjustSize();

        // Runs last because ShowAttr reads m_YuanJunAttr and m_NextYuanJunAttr, which are set
        // earlier in this method.
        ShowAttr();
    }

    void ShowAttr()
    {

        if (m_AttrElement != null)
        {
            UIText txt_cur_level = m_AttrElement.m_Collection.GetObject("txt_cur_level", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr0 = m_AttrElement.m_Collection.GetObject("txt_cur_attr0", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr1 = m_AttrElement.m_Collection.GetObject("txt_cur_attr1", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr2 = m_AttrElement.m_Collection.GetObject("txt_cur_attr2", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr3 = m_AttrElement.m_Collection.GetObject("txt_cur_attr3", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr4 = m_AttrElement.m_Collection.GetObject("txt_cur_attr4", UIObject.UIObjectType.Text) as UIText;
            UIText txt_cur_attr5 = m_AttrElement.m_Collection.GetObject("txt_cur_attr5", UIObject.UIObjectType.Text) as UIText;

            UIText txt_need_level = m_AttrElement.m_Collection.GetObject("txt_need_level", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_level = m_AttrElement.m_Collection.GetObject("txt_next_level", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr0 = m_AttrElement.m_Collection.GetObject("txt_next_attr0", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr1 = m_AttrElement.m_Collection.GetObject("txt_next_attr1", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr2 = m_AttrElement.m_Collection.GetObject("txt_next_attr2", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr3 = m_AttrElement.m_Collection.GetObject("txt_next_attr3", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr4 = m_AttrElement.m_Collection.GetObject("txt_next_attr4", UIObject.UIObjectType.Text) as UIText;
            UIText txt_next_attr5 = m_AttrElement.m_Collection.GetObject("txt_next_attr5", UIObject.UIObjectType.Text) as UIText;

            if (m_YuanJunAttr != null)
            {
                // m_strAddValue is split on '-' and must yield at least six parts: four flat
                // bonuses, then two fractions shown as percentages. For example, parts 0.05 and
                // 0.1 show DEF+5% and MDEF+10%.
                string[] attr = m_YuanJunAttr.m_strAddValue.Split(new char[] { '-' });

                txt_cur_level.SetText("LV." + m_YuanJunAttr.m_nDefineID);
                txt_cur_attr0.SetText(StringManager.GetString("ATK") + "+" + attr[0]);
                txt_cur_attr1.SetText(StringManager.GetString("MAXHP") + "+" + attr[1]);
                txt_cur_attr2.SetText(StringManager.GetString("DEF") + "+" + attr[2]);
                txt_cur_attr3.SetText(StringManager.GetString("MDEF") + "+" + attr[3]);

                float def_precent = float.Parse(attr[4]);
                float mdef_precent = float.Parse(attr[5]);

                txt_cur_attr4.SetText(StringManager.GetString("DEF") + "+" + def_precent * 100 + "%");
                txt_cur_attr5.SetText(StringManager.GetString("MDEF") + "+" + mdef_precent * 100 + "%");
            }
            else
            {
                // Blanks every current-tier field, so text from an earlier refresh does not remain
                // when no tier applies.
                txt_cur_level.SetText("");
                txt_cur_attr0.SetText("");
                txt_cur_attr1.SetText("");
                txt_cur_attr2.SetText("");
                txt_cur_attr3.SetText("");
                txt_cur_attr4.SetText("");
                txt_cur_attr5.SetText("");


            }

            if (m_NextYuanJunAttr != null)
            {
                string[] attr = m_NextYuanJunAttr.m_strAddValue.Split(new char[] { '-' });
                txt_next_level.SetText("#cffd700LV." + m_NextYuanJunAttr.m_nDefineID);
                txt_next_attr0.SetText("#c00f02a" + StringManager.GetString("ATK") + "+" + attr[0]);
                txt_next_attr1.SetText("#c00f02a" + StringManager.GetString("MAXHP") + "+" + attr[1]);
                txt_next_attr2.SetText("#c00f02a" + StringManager.GetString("DEF") + "+" + attr[2]);
                txt_next_attr3.SetText("#c00f02a" + StringManager.GetString("MDEF") + "+" + attr[3]);


                float def_precent = float.Parse(attr[4]);
                float mdef_precent = float.Parse(attr[5]);

                txt_next_attr4.SetText("#c00f02a" + StringManager.GetString("DEF") + "+" + def_precent * 100 + "%");
                txt_next_attr5.SetText("#c00f02a" + StringManager.GetString("MDEF") + "+" + mdef_precent * 100 + "%");

                // NEED_LEVEL is used as a format string, filled with the next tier's required
                // level.
                txt_need_level.SetText("#cff0000" + string.Format(StringManager.GetString("NEED_LEVEL"), m_NextYuanJunAttr.m_nNeedLevel));
            }
            else
            {
                txt_need_level.SetText("");
                txt_next_level.SetText("");
                txt_next_attr0.SetText("");
                txt_next_attr1.SetText("");
                txt_next_attr2.SetText("");
                txt_next_attr3.SetText("");
                txt_next_attr4.SetText("");
                txt_next_attr5.SetText("");
            }
        }
    }

    void OnButtonHelpsPos(string partnerUUID, int posIndex)
    {

        if (partnerUUID == "")
        {
            // The picker opens only if some owned partner is not already in use; otherwise a tip
            // is shown.
            if (IfHasOtherPartner())
            {
                IGameUI<UIChangePartner>.Instance(true);
                // The slot index is passed with an offset of 7, so slot 0 becomes position 7. Both
                // this field and m_strOperation are set before OpenUI runs.
                IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos = (uint)(posIndex+7);
                IGameUI<UIChangePartner>.Instance(false).m_strOperation = "up";
                IGameUI<UIChangePartner>.Instance(false).OpenUI(1, "");
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("HAVE_NO_PARTNER"), 2, false);
            }

        }
        else
        {

            // Passes only the filled helpers, together with the clicked UUID, to the partner info
            // page.
            List<RolePartner.PartnerItem> partnerList = new List<RolePartner.PartnerItem>();

            foreach (string info in FormationManager.m_PartnerHelperUUID)
            {
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(info);
                if (partner != null)
                {
                    partnerList.Add(partner);
                }
            }
            IGameUI<UIPartnerMain>.Instance(true).ShowPartner(partnerList, partnerUUID, UIPartnerMain.PageType.E_INFO);
            // This window and UIPartnerHelp are closed right below, and this callback reopens both
            // when the info window closes.
            IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () =>
            {
                IGameUI<UIPartnerHelp>.Instance(true);
                IGameUI<UIPartnerYuanJun>.Instance(true);
            };
            IGameUI<UIPartnerYuanJun>.Close(false);
            IGameUI<UIPartnerHelp>.Close(false);
        }
    }

    /// <summary>
    /// Returns true at the first owned partner whose config id is not in use in the formation, and
    /// false for an empty roster.
    /// </summary>
    bool IfHasOtherPartner()
    {
        foreach (RolePartner.PartnerItem partner in RolePartner.m_ListPartners)
        {
            if (!FormationManager.IfPartnerOnUse(partner.m_Config.m_uID))
                return true;
        }

        return false;
    }

    void OnClickLeft()
    {
        if (m_listPartner.m_fSliderValue > 0)
        {
            // Each click moves the slider by a fixed 280 units. The check looks only at the
            // current value, and this method does not clamp the new one.
            m_listPartner.m_Scroll.SetSlider(m_listPartner.m_fSliderValue - 280);
        }
    }

    void OnClickRight()
    {
        if (m_listPartner.m_fSliderValue < m_listPartner.m_fElementSize - m_listPartner.m_fListSize)
        {
            // Mirrors OnClickLeft: it steps 280 units forward while the slider is below content
            // size minus view size.
            m_listPartner.m_Scroll.SetSlider(m_listPartner.m_fSliderValue + 280);
        }
    }

    UIPanel m_uiPanel = null;
    UIList m_listPartner = null;
    UIList m_listAttr = null;
    UIList.Element m_AttrElement = null;
    YuanJun.YuanJunItem m_YuanJunAttr = null;
    YuanJun.YuanJunItem m_NextYuanJunAttr = null;

    /// <summary>
    /// Unlock level for each helper slot in slot order, read from OpenLimit once when the object is
    /// constructed and indexed by slot in ShowPartner.
    /// </summary>
    uint[] m_uOpenLevel = new uint[]{OpenLimit.GetOpenLimit(19).m_nOpenLevel,
                                    OpenLimit.GetOpenLimit(28).m_nOpenLevel, 
                                    OpenLimit.GetOpenLimit(29).m_nOpenLevel, 
                                    OpenLimit.GetOpenLimit(30).m_nOpenLevel, 
                                    OpenLimit.GetOpenLimit(31).m_nOpenLevel, 
                                    OpenLimit.GetOpenLimit(32).m_nOpenLevel};
}
