/*
 * Level-up popup comparing a partner's skills at the previous and the current level. OnCreate
 * loads the panel and caches the two level labels plus three pairs of attribute texts and three
 * effects. ShowSkill then fills them from the partner's '-' separated skill ids. Tapping space
 * closes the popup.
 */
using System;
using System.Text;

//技能时光升级
class UISkillLevelUp : IGameUI<UISkillLevelUp>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiskill_level_up.xml");
        // The space callback closes the popup through the static Close.
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_txtSkillLevelPre = (UIText)m_uiPanel.GetObject("txt_skill_level_pre");
        m_txtSkillLevel = (UIText)m_uiPanel.GetObject("txt_skill_level");
        // The panel must define objects suffixed 0 to 2, matching the three-element arrays below.
        for(int i = 0; i < 3; ++i)
        {
            m_txtAttrPre[i] = (UIText)m_uiPanel.GetObject("txt_attr_pre_" + i);
            m_txtAttr[i] = (UIText)m_uiPanel.GetObject("txt_attr_" + i);
            m_effecrUp[i] = (UIObject3D)m_uiPanel.GetObject("effect_up" + i);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        IGameUI<UISkillLevelUp>.Close();
    }

    UIPanel m_uiPanel = null;
    UIText m_txtSkillLevelPre = null;
    UIText m_txtSkillLevel = null;
    UIText[] m_txtAttrPre = new UIText[3];
    UIText[] m_txtAttr = new UIText[3];
    UIObject3D[] m_effecrUp = new UIObject3D[3];

    internal void ShowSkill(RolePartner.PartnerItem pData)
    {
        // Needs a level above 1 so the previous level is at least 1. Otherwise the texts keep
        // their old values, but the sound still plays.
        if(pData != null && pData.tmskilllevel > 1)
        {
            string[] temp = pData.m_Config.m_strSkillIDs.Split('-');
            if(temp.Length > 0)
            {
                m_txtSkillLevelPre.SetText(StringManager.GetString("SKILL_WORD") + "Lv." + (pData.tmskilllevel - 1));
                m_txtSkillLevel.SetText(StringManager.GetString("SKILL_WORD") + "Lv." + pData.tmskilllevel);

                // At most three skills are shown. Missing ids, or levels with no SkillDesc, leave
                // that slot empty. int.Parse throws on non-numeric ids.
                for (int i = 0; i < 3; ++i)
                {
                    if(i < temp.Length)
                    {
                        int skillid = int.Parse(temp[i]);
                        SkillConfig.SkillDesc skilldesc = SkillConfig.GetSkillDesc(skillid, (int)pData.tmskilllevel - 1);
                        if (skilldesc != null)
                        {
                            m_txtAttrPre[i].SetText(skilldesc.m_strName + StringManager.GetString("GUILD_DUPTIP0") + skilldesc.m_fAtkPara + "%");
                        }
                        else
                            m_txtAttrPre[i].SetText("");
                        SkillConfig.SkillDesc skilldescnext = SkillConfig.GetSkillDesc(skillid, (int)pData.tmskilllevel);
                        if (skilldescnext != null)
                            m_txtAttr[i].SetText(skilldescnext.m_strName + StringManager.GetString("GUILD_DUPTIP0") + skilldescnext.m_fAtkPara + "%");
                        else
                            m_txtAttr[i].SetText("");

                    }
                    else
                    {
                        m_txtAttrPre[i].SetText("");
                        m_txtAttr[i].SetText("");
                    }
                    // A slot with no new-level text has its upgrade effect destroyed.
                    if(m_txtAttr[i].m_strText == "" || m_txtAttr[i].m_strText == null)
                        m_effecrUp[i].Destroy();
                }

            }
        }

        // The sound plays on every call, even when the data check above fails.
        AudioManager.Play("audio/yinxiao_ui_2.wav.audio");
    }
}
