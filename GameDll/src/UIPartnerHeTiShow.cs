/*
 * Shows a skill's icon, level-1 name and description, plus the two partners of the first
 * on-formation team that includes the given partner. ShowHeTi fills the fields that OnCreate
 * caches. Closing through the space callback refreshes the guide list when the role is at level 3.
 * While the panel is open at role level 3, OnUpdate starts guide list 0 on every frame in which
 * GuideManager.ExistGuide reports a guide.
 */
using System;
using UnityEngine;

#region UIPartnerHeTiShow
internal class UIPartnerHeTiShow : IGameUI<UIPartnerHeTiShow>{

    private UIPanel m_uiPanel = null;
    private UIText m_txtName = null;
    private UIText m_txtDesc = null;
    private UIImage m_imgSkill = null;
    private UIIcon m_iconHead1 = null;
    private UIIcon m_iconHead2 = null;
    private UIText m_txtName1 = null;
    private UIText m_txtName2 = null;

    #region IGameUI
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_heti_show.xml");
        m_uiPanel.m_SpaceCallBack = OnButtonClose;

        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtDesc = m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;
        m_imgSkill = m_uiPanel.GetObject("img_heti", UIObject.UIObjectType.Image) as UIImage;
        m_iconHead1 = m_uiPanel.GetObject("icon_head_1", UIObject.UIObjectType.Icon) as UIIcon; 
        m_iconHead2 = m_uiPanel.GetObject("icon_head_2", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtName1 = m_uiPanel.GetObject("txt_name_1", UIObject.UIObjectType.Text) as UIText;
        m_txtName2 = m_uiPanel.GetObject("txt_name_2", UIObject.UIObjectType.Text) as UIText;
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        //指导检测
        if (GuideManager.ExistGuide() && RoleInfo.m_uLevel == 3)
        {
            GuideManager.StartGuideList(0);
        }
    }
    #endregion
    private void OnButtonClose()
    {
        Close();
        if (RoleInfo.m_uLevel == 3)
        {
            RoleDuplicate.UpdateGuideList();
        }
    }

    /// <summary>
    /// 显示技能
    /// </summary>
    /// <param name="nSkillID">技能ID</param>
    /// <param name="nPartnerID">仙人ID</param>
    internal void ShowHeTi(int nSkillID,uint nPartnerID)
    {
        // Level 1 is always requested, so the shown Lv. is the m_nSkillLevel of that level-1
        // entry.
        SkillConfig.SkillDesc skillDesc = SkillConfig.GetSkillDesc(nSkillID, 1);
        if (skillDesc != null)
        {
            m_txtName.SetText(skillDesc.m_strName + " Lv." + skillDesc.m_nSkillLevel);

            string desc = skillDesc.m_strDesc;
            // The description is cut after the first literal backslash-n pair, so "A\nB" written
            // with a backslash and an n shows as B. A pair at index 0 is not cut, and text without
            // a pair is shown whole.
            int index = desc.IndexOf("\\n");
            if (index > 0)
            {
                desc = desc.Substring(index + 2);
            }
            m_txtDesc.SetText(desc);
        }
        //检索整组技能
        SkillConfig.Skill skill = SkillConfig.GetSkill((uint)nSkillID);
        if (skill != null)
        {
            m_imgSkill.Load(skill.m_strIcon);
           
            // A team matches only if it lists nPartnerID and every one of its members is on the
            // formation. An empty team never matches because bHave starts false for it.
            for (int i = 0; i < skill.m_ListTeamID.Count; i++)
            {
                uint[] teams = skill.m_ListTeamID[i];
                bool bContian = false;
                bool bHave = teams.Length > 0 ? true : false;
                for (int j = 0; j < teams.Length; ++j )
                {
                    if (teams[j] == nPartnerID)
                    {
                        bContian = true;
                    }

                    if (!FormationManager.IfPartnerOnFormationByID(teams[j]))
                    {
                        bHave = false;
                    }
                }
                if (bContian && bHave)
                {
                    //显示两个伙伴
                    if (teams.Length >= 2)
                    {
                      
                        Partner.Config p0 = Partner.GetPartnerItem(teams[0]);
                        Partner.Config p1 = Partner.GetPartnerItem(teams[1]);
                        // The partner whose '-'-separated skill ids include this skill goes in
                        // slot 1; id 12 does not match "123".
                        if (Array.IndexOf(p0.m_strSkillIDs.Split('-'), nSkillID.ToString()) >= 0)
                        {
                            m_iconHead1.LoadItem(p0);
                            m_iconHead2.LoadItem(p1);
                            m_txtName1.SetText(GameCommon.GetQualityColor(p0.m_strName,p0.m_uQuality));
                            m_txtName2.SetText(GameCommon.GetQualityColor(p1.m_strName,p1.m_uQuality));
                        }
                        else
                        {
                            m_iconHead1.LoadItem(p1);
                            m_iconHead2.LoadItem(p0);
                            m_txtName1.SetText(GameCommon.GetQualityColor(p1.m_strName,p1.m_uQuality));
                            m_txtName2.SetText(GameCommon.GetQualityColor(p0.m_strName, p0.m_uQuality));
                        }
                    }
                    // The loop stops at the first matching team, so any later team containing the
                    // same partner is ignored.
                    break;
                }
            }
        }
        // The sound plays even when neither skill lookup finds an entry.
        AudioManager.Play("audio/yinxiao_ui_2.wav.audio", false);
    }
}
#endregion
