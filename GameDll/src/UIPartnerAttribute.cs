/*
 * Shows one partner's attribute sheet at a time from a list handed in by ShowAttribute; the left
 * and right buttons step through that list, and UpdateAttribute redraws the 3D model, name, level,
 * camp, job, stat texts and camp rows. Combat power is drawn as a row of digit images. ShowZDL
 * decides whether the current slot has a value in BeStrongManager.m_zdllist, ShowFightImage turns
 * that value into a short string with 'w' and 'y' units, and AddNum lays out each glyph to the
 * right of the one before it. OnCreate takes the first digit image as the layout template and
 * requests the power list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal class UIPartnerAttribute : IGameUI<UIPartnerAttribute>
{
    private UIPanel m_uiPanel = null;
    //  攻击、生命、战力、防御的具体数据
    private UIText m_txtMaxHp = null;
    private UIText m_txtAtk = null;
    private UIText m_txtDamAdd = null;
    private UIText m_txtDef = null;
    private UIText m_txtMDef = null;
    private UIText m_txtHurtSub = null;
    private UIText m_txtCrichance = null;
    private UIText m_txtHit = null;
    private UIText m_txtPvPAdd = null;
    private UIText m_txtAnticrichance = null;
    private UIText m_txtDodge = null;
    private UIText m_txtPvPSub = null;
    // 阵营加成
    private UIText m_txtCampAdd1 = null;
    private UIText m_txtCampAdd2 = null;
    private UIText m_txtCampAdd3 = null;
    private UIText m_txtCampAdd4 = null;
    private UIText m_txtCampSub1 = null;
    private UIText m_txtCampSub2 = null;
    private UIText m_txtCampSub3 = null;
    private UIText m_txtCampSub4 = null;

    private UIObject3D m_objPartner = null;
    private UIText m_txtLevel = null;   // 等级
    private UIText m_txtName = null;    // 名字
    private UIText m_txtRoleType = null;    // 职业类型
    private UIImage m_imageCampType = null; // 阵营类型
    private UIImage m_imageJobTypeBG = null;    // 职业类型背景

    /// <summary>
    /// Digit images for the power row. Element 0 comes from the panel and is the template that
    /// ShowFightImage clones when a value needs more glyphs than exist.
    /// </summary>
    private List<UIImage> m_listImageNum = new List<UIImage>();
    private string m_strWan = "zj_vip_wan", m_strYi = "zj_vip_yi", m_strNum = "zj_vip_num";
    /// <summary>
    /// Left edge and bottom edge where the first glyph is placed. They stay float.MinValue if the
    /// template image is not found in OnCreate.
    /// </summary>
    private float m_fZDLInitPosX = float.MinValue;
    private float m_fZDLInitPosY = float.MinValue;
    /// <summary>
    /// Total width of the visible glyphs, computed once on the first ShowFightImage call while it
    /// still holds float.MinValue.
    /// </summary>
    private float m_fZDLInitWidth = float.MinValue;

    /// <summary>
    /// Position in m_listPartnerInfo of the partner on screen. The same position is used to look up
    /// the power value in BeStrongManager.m_zdllist.
    /// </summary>
    private int m_nIndex = 0;   // 当前的索引
    private string m_strCurUUID = "";   // 当前角色的UUID
    private List<RolePartner.PartnerItem> m_listPartnerInfo = new List<RolePartner.PartnerItem>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirole_attribute.xml");
        m_uiPanel.SetCallBack("btn_close", OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_left", OnButtonLeft, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_right", OnButtonRight, UIObject.UIObjectType.TypeMax, null);
        m_txtMaxHp = (UIText)m_uiPanel.GetObject("maxhp_des", UIObject.UIObjectType.Text);
        m_txtAtk = (UIText)m_uiPanel.GetObject("atk_des", UIObject.UIObjectType.Text);
        m_txtDamAdd = (UIText)m_uiPanel.GetObject("damadd_des", UIObject.UIObjectType.Text);
        m_txtDef = (UIText)m_uiPanel.GetObject("def_des", UIObject.UIObjectType.Text);
        m_txtMDef = (UIText)m_uiPanel.GetObject("mdef_des", UIObject.UIObjectType.Text);
        m_txtHurtSub = (UIText)m_uiPanel.GetObject("hurtsub_des", UIObject.UIObjectType.Text);
        m_txtCrichance = (UIText)m_uiPanel.GetObject("crichance_des", UIObject.UIObjectType.Text);
        m_txtHit = (UIText)m_uiPanel.GetObject("hit_des", UIObject.UIObjectType.Text);
        m_txtPvPAdd = (UIText)m_uiPanel.GetObject("pvpadd_des", UIObject.UIObjectType.Text);
        m_txtAnticrichance = (UIText)m_uiPanel.GetObject("anticrichance_des", UIObject.UIObjectType.Text);
        m_txtDodge = (UIText)m_uiPanel.GetObject("dodge_des", UIObject.UIObjectType.Text);
        m_txtPvPSub = (UIText)m_uiPanel.GetObject("pvpsub_des", UIObject.UIObjectType.Text);

        m_txtCampAdd1 = (UIText)m_uiPanel.GetObject("campadd_des1", UIObject.UIObjectType.Text);
        m_txtCampAdd2 = (UIText)m_uiPanel.GetObject("campadd_des2", UIObject.UIObjectType.Text);
        m_txtCampAdd3 = (UIText)m_uiPanel.GetObject("campadd_des3", UIObject.UIObjectType.Text);
        m_txtCampAdd4 = (UIText)m_uiPanel.GetObject("campadd_des4", UIObject.UIObjectType.Text);
        m_txtCampSub1 = (UIText)m_uiPanel.GetObject("campsub_des1", UIObject.UIObjectType.Text);
        m_txtCampSub2 = (UIText)m_uiPanel.GetObject("campsub_des2", UIObject.UIObjectType.Text);
        m_txtCampSub3 = (UIText)m_uiPanel.GetObject("campsub_des3", UIObject.UIObjectType.Text);
        m_txtCampSub4 = (UIText)m_uiPanel.GetObject("campsub_des4", UIObject.UIObjectType.Text);

        m_objPartner = (UIObject3D)m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D);
        m_txtLevel = (UIText)m_uiPanel.GetObject("role_level", UIObject.UIObjectType.Text);
        m_txtName = (UIText)m_uiPanel.GetObject("role_name", UIObject.UIObjectType.Text);
        m_txtRoleType = (UIText)m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text);
        m_imageCampType = (UIImage)m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image);
        m_imageJobTypeBG = (UIImage)m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image);

        m_listImageNum.Add((UIImage)m_uiPanel.GetObject("zhanli_num0", UIObject.UIObjectType.Image));
        // The bottom edge is the template's initial Y plus its height. This matches AddNum, which
        // puts each glyph's top at the bottom minus its height.
        if (m_listImageNum.Count > 0 && m_listImageNum[0] != null)
        {
            m_fZDLInitPosX = m_listImageNum[0].m_fInitX;
            m_fZDLInitPosY = m_listImageNum[0].m_fInitY + m_listImageNum[0].m_fHeight;
        }
        // Requests the power list that ShowZDL reads. ShowZDL only shows a value for slots below
        // that list's count.
        BeStrongManager.SendApplyZDLList();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }

    private void OnButtonClose()
    {
        IGameUI<UIPartnerAttribute>.Close(false);
    }
    private void OnButtonLeft()
    {
        // Steps back only while not at the first entry. The upper check keeps a stale index from
        // reading past a shorter list.
        if (m_nIndex > 0 && m_nIndex < m_listPartnerInfo.Count)
        {
            m_nIndex--;
            UpdateAttribute(m_listPartnerInfo[m_nIndex]);
        }
    }
    private void OnButtonRight()
    {
        // Steps forward only while a next entry exists. On an empty list Count - 1 is -1, so
        // nothing happens.
        if (m_nIndex >= 0 && m_nIndex < m_listPartnerInfo.Count - 1)
        {
            m_nIndex++;
            UpdateAttribute(m_listPartnerInfo[m_nIndex]);
        }
    }
    /// <summary>
    /// Hides the left arrow at the first entry and the right arrow at the last; with one partner
    /// both are hidden.
    /// </summary>
    private void UpdateBtnState()
    {
        m_uiPanel.SetObjectVisible("btn_left", m_nIndex > 0);
        m_uiPanel.SetObjectVisible("btn_right", m_nIndex < m_listPartnerInfo.Count - 1);
    }

    internal void ShowAttribute(List<RolePartner.PartnerItem> listPartner, string strUUID)
    {
        m_listPartnerInfo = listPartner;
        m_strCurUUID = strUUID;
        // If the UUID is not in the list, the index falls back to 0, so the first partner is
        // shown.
        m_nIndex = GetIndex(strUUID);
        // On an empty list the index is 0 and this check fails, so the previous display is left as
        // it was.
        if (m_nIndex < m_listPartnerInfo.Count)
            UpdateAttribute(m_listPartnerInfo[m_nIndex]);
    }
    private void UpdateAttribute(RolePartner.PartnerItem pInfo)
    {
        if (pInfo != null)
        {
            // The entry whose config position is "first" is treated as the player's own character.
            // It uses the player's render model and gets no camp bonus rows.
            bool b_zhuJue = pInfo.m_Config.m_strPos == "first";

            if (b_zhuJue)
            {
                m_objPartner.Load(RoleInfo.m_uRenderID);
            }
            else
            {
                m_uiPanel.SetObjectVisible("camptips", false);
                m_objPartner.Load(pInfo.m_Config.m_uModelID);
            }

            m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pInfo.tplevel, pInfo.m_Config.m_uID));
            m_txtName.SetText(GameCommon.GetQualityColor(pInfo.GetName(), pInfo.m_Config.m_uQuality));
            m_txtLevel.SetText(pInfo.m_nLevel.ToString());
            GameCommon.SetCampType(m_imageCampType, pInfo.m_Config.m_uCampType);
            GameCommon.SetRoleType(m_imageJobTypeBG, m_txtRoleType, pInfo.m_Config.m_uJobType);

            // The power row is drawn from m_nIndex, not from pInfo, so callers must set the index
            // before calling UpdateAttribute.
            ShowZDL();

            // HP, attack and both defenses go through GameCommon.changeWan; the other stats are
            // shown raw with a percent sign appended.
            m_txtMaxHp.SetText(GameCommon.changeWan(pInfo.maxhp));
            m_txtAtk.SetText(GameCommon.changeWan(pInfo.atk));
            m_txtDamAdd.SetText(pInfo.hurtadd.ToString() + "%");    // 伤害
            m_txtDef.SetText(GameCommon.changeWan(pInfo.def));
            m_txtMDef.SetText(GameCommon.changeWan(pInfo.mdef));
            m_txtHurtSub.SetText(pInfo.hurtsub.ToString() + "%");
            m_txtCrichance.SetText(pInfo.crichance.ToString() + "%");
            m_txtHit.SetText(pInfo.hit.ToString() + "%");
            m_txtPvPAdd.SetText(pInfo.pvpdamadd.ToString() + "%");
            m_txtAnticrichance.SetText(pInfo.anticrichance.ToString() + "%");
            m_txtDodge.SetText(pInfo.dodge.ToString() + "%");
            m_txtPvPSub.SetText(pInfo.pvpdamsub.ToString() + "%");

            if (b_zhuJue)
            {
                m_txtCampAdd1.SetText("");
                m_txtCampAdd2.SetText("");
                m_txtCampAdd3.SetText("");
                m_txtCampAdd4.SetText("");
                m_txtCampSub1.SetText("");
                m_txtCampSub2.SetText("");
                m_txtCampSub3.SetText("");
                m_txtCampSub4.SetText("");
            }
            else
            {
                // For partners, the four damage-bonus rows show per-camp values as percentages,
                // while all four reduction rows show the same localized string.
                m_txtCampAdd1.SetText(pInfo.damaddshan + "%");
                m_txtCampAdd2.SetText(pInfo.damadde + "%");
                m_txtCampAdd3.SetText(pInfo.damaddzhongli + "%");
                m_txtCampAdd4.SetText(pInfo.damaddshou + "%");

                m_txtCampSub1.SetText(StringManager.GetString("PINGZHI_1"));
                m_txtCampSub2.SetText(StringManager.GetString("PINGZHI_1"));
                m_txtCampSub3.SetText(StringManager.GetString("PINGZHI_1"));
                m_txtCampSub4.SetText(StringManager.GetString("PINGZHI_1"));
            }

            // This runs after the partner branch has hidden the tips, so in the end the tips show
            // only for the player's own character.
            m_uiPanel.SetObjectVisible("camptips", b_zhuJue);

            // Rows campadd1..campadd4 and campsub1..campsub4 are shown or hidden together with the
            // texts set above.
            for (int i = 1; i < 5; i++)
            {
                m_uiPanel.SetObjectVisible("campadd" + i, !b_zhuJue);
                m_uiPanel.SetObjectVisible("campsub" + i, !b_zhuJue);
            }

            // Arrow visibility is refreshed last so it matches the index just drawn.
            UpdateBtnState();
        }
    }
    private int GetIndex(string strUUID)
    {
        for (int i = 0; i < m_listPartnerInfo.Count; i++)
        {
            if (m_listPartnerInfo[i].uuid == strUUID)
            {
                return i;
            }
        }
        return 0;
    }

    internal void ShowZDL()
    {
        // A value is shown only for the first six slots, only if the partner is on the formation,
        // and only if the power list has an entry at this index. The bounds on the index are
        // checked before the partner list is read.
        if (m_nIndex >= 0 && m_nIndex < 6
           && FormationManager.IfPartnerOnFormation(m_listPartnerInfo[m_nIndex].uuid)
           && m_nIndex < BeStrongManager.m_zdllist.Count)
        {
            m_uiPanel.SetObjectVisible("image_zdl_bg", true);
            ShowFightImage(BeStrongManager.m_zdllist[m_nIndex]);
        }
        else
        {
            // Otherwise every digit image and the background are hidden.
            for (int i = 0; i < m_listImageNum.Count; i++)
            {
                m_listImageNum[i].SetVisible(false);
            }
            m_uiPanel.SetObjectVisible("image_zdl_bg", false);
        }
    }
    private void ShowFightImage(UInt32 uPower)
    {
        UInt32 uW = uPower;
        string strText = uPower.ToString();
        // Values below 1,000,000 show all their digits. From 1,000,000 to 99,999,999 the value is
        // cut to whole ten-thousands, so 12,345,678 gives "1234w".
        if (uPower >= 1000000 && uPower < 100000000)
        {
            uW = uPower / 10000;
            strText = uW.ToString() + "w";
        }
        else if (uPower >= 100000000)
        {
            // From 100,000,000 up, the string shows hundred-millions followed by the remaining
            // ten-thousands. For example, 123,456,789 gives "1y", then 23,456,789 / 10000 = 2345,
            // so the result is "1y2345w"; exactly 100,000,000 gives "1y0w".
            uW = uPower / 100000000;
            strText = uW.ToString() + "y";
            uW = (uPower % 100000000) / 10000;
            strText += uW.ToString() + "w";
        }

        int i = 0;
        for (; i < strText.Length; ++i)
        {
            UIImage imageNum;
            // When the string is longer than the existing glyphs, a new image is cloned from the
            // template's type, owner, depth and rectangle, so the list only grows.
            if (i >= m_listImageNum.Count)
            {
                imageNum = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "zj_vip_num" + i, m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth);
                imageNum.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(imageNum);
            }

            // Each glyph after the first is placed relative to the one before it.
            UIImage lastImageNum = (i > 0) ? m_listImageNum[i - 1] : null;

            string strResName = "";
            // 'w' and 'y' map to their unit images, and digits map to the numbered resource, so
            // '7' becomes "zj_vip_num7".
            if (strText[i] == 'w')
                strResName = m_strWan;
            else if (strText[i] == 'y')
                strResName = m_strYi;
            else
                strResName = m_strNum + strText[i];

            AddNum(m_listImageNum[i], lastImageNum, strResName);
        }
        // Surplus glyphs left over from a longer earlier value are hidden. The scan runs back from
        // the end and stops at the last glyph in use.
        if (m_listImageNum.Count > strText.Length)
        {
            for (i = m_listImageNum.Count - 1; i >= 0; --i)
            {
                if (i >= strText.Length)
                    m_listImageNum[i].SetVisible(false);
                else
                    break;
            }
        }
        // Only the first call measures this width; later values never update it.
        if (m_fZDLInitWidth == float.MinValue)
        {
            m_fZDLInitWidth = 0;
            for (i = 0; i < m_listImageNum.Count; ++i)
            {
                if (m_listImageNum[i].m_bVisible)
                {
                    m_fZDLInitWidth += m_listImageNum[i].m_fWidth;
                }
            }
        }
    }

    private void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        // The glyph starts at the previous glyph's right edge, or at the template's left edge for
        // the first glyph. All glyphs share one bottom edge.
        float fPosX = imageLastNum != null ? imageLastNum.m_Rect.m_fRight : m_fZDLInitPosX;
        float fPosY = m_fZDLInitPosY;

        UIRender render = UIManager.GetRenderConfig(strResName);

        // The rectangle is recomputed only when the resource has a render config that differs from
        // the one already on this image; otherwise the current rectangle stays. Width and height
        // are the UV extent times the owner's pixel width and height, and the top sits that height
        // above the bottom.
        if (render != null && imageCurNum.m_Render != render)
        {
            imageCurNum.m_Rect.m_fLeft = fPosX;
            imageCurNum.m_Rect.m_fBottom = fPosY;
            imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + render.m_rcUV.GetWidth() * render.m_pOwner.m_nWidth;
            imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - render.m_rcUV.GetHeight() * render.m_pOwner.m_nHeight;
            imageCurNum.InitPosition();
        }

        // Visibility and the resource are set in every case, so a glyph hidden earlier by ShowZDL
        // or the trailing loop shows again when it is reused.
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName);
    }
}
