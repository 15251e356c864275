/*
 * Shows a timed battle prompt that the player answers by tapping a skill icon. OnCreate builds the
 * panel, wires the icon click and clears the static m_bUseQTE flag. Outside guide fights it also
 * starts guide "heti01" and hides every panel object whose name starts with "cgtalkbg". ShowSkill
 * loads the icon and effect and sets a 3-second deadline. A tap closes the prompt and sets
 * m_bUseQTE. Otherwise OnUpdate closes it and plays the failure effect once the deadline passes.
 */
using System;
using UnityEngine;

class BattleQTE : IGameUI<BattleQTE>
{
	// Effect
	internal const int EFFECT_QTE = 21;		// 成功
	internal const int EFFECT_QTE_FAILED = 22;	// 失败

	UIPanel				m_uiPanel = null;
	UIIcon				m_SkillIcon;
    UIObject3D			m_Effect;
	SkillConfig.Skill	m_Skill;

	float m_fStartTime;
	float m_fEndTime;
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/battle_qte.xml");
		m_uiPanel.m_bEventInRect = false;

		m_SkillIcon = (UIIcon)m_uiPanel.GetObject("skillicon", UIObject.UIObjectType.Icon);
		m_Effect = (UIObject3D)m_uiPanel.GetObject("iconeffect", UIObject.UIObjectType.Object3D);
		m_SkillIcon.m_pCallBack = OnClickSkillIcon;
		// Clearing the static flag on each creation keeps an earlier successful tap from counting
		// for this prompt.
		m_bUseQTE = false;

		// 非指引战斗, 开始指引
		if (BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight)
		{
			GuideManager.StartGuide("heti01");
            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
            {
                if (m_uiPanel.m_ObjectCollection.m_ListObject[i].m_strName.StartsWith("cgtalkbg"))
                {
                    m_uiPanel.m_ObjectCollection.m_ListObject[i].SetVisible(false);
                }

            }
		}


        m_uiPanel.SetObjectVisible("txt_jineng0", false);
        m_uiPanel.SetObjectVisible("txt_jineng1", false);


    }

	protected override void OnDestroy()
	{
		// 指引中, 则结束指引
		if (GuideManager.IsCurrentGuide("heti01"))
		{
			GuideManager.CloseGuide();
			GuideManager.CompleteGuide(34);
		}

		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
    {
        // 自动跳出
        if (m_fEndTime < GameRoot.m_fTimeSinceGameStart && !GuideManager.IsCurrentGuide("heti01") && BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight )
        {
            // While guide "heti01" is current or the battle is a guide fight, the prompt never
            // times out and waits for the tap. Until ShowSkill runs, m_fEndTime is still 0, so the
            // time test already passes.
            Close();
			// 显示QTE错误特效
			UIEffectManager.AddEffect(EFFECT_QTE_FAILED, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, 0, false, false, 1);
		}
	}

	internal void ShowSkill(SkillConfig.Skill skill)
    {
		m_fStartTime = GameRoot.m_fTimeSinceGameStart;
		// Example: shown at 12.0 seconds of game time, the prompt times out on the first update
		// after 15.0.
		m_fEndTime = m_fStartTime + 3f;

        m_Skill = skill;
		m_SkillIcon.Load(m_Skill.m_strIcon);
        m_Effect.LoadUIEffect(EFFECT_QTE);


        // 在指引中时, 根据技能显示
        if (BattleManager.m_BattleType == BattleManager.EBattleType.GuideFight)
        {
            // Only these two skill IDs reveal a hint text. Any other ID leaves both texts hidden,
            // as OnCreate left them.
            switch (skill.m_uConfigID)
            {
                case 300007:
                    m_uiPanel.SetObjectVisible("txt_jineng0", true);
                    break;
                case 3100004:
                    m_uiPanel.SetObjectVisible("txt_jineng1", true);
                    break;
            }
        }
	}

	void OnClickSkillIcon()
    {
		Close();
		// The flag is static, so its value can still be read after Close ends this prompt.
		m_bUseQTE = true;
	}

	internal static bool m_bUseQTE = false;
}
