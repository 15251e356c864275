/*
 * Shows a popup with a skill description and a type badge, built from ui/skillInfo.xml in OnCreate
 * and filled by callers through ShowSkillInfo. The panel's space callback closes it, and OnDestroy
 * releases the panel.
 */
using UnityEngine;

class UISkillInfo : IGameUI<UISkillInfo>
{
    private UIPanel m_uiPanel = null;
    private UIText m_skillDesc = null;
    private UIImage m_skillType = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/skillInfo.xml");
		
		if (null == m_uiPanel) 
		{
			Debug.Log("ui/skillInfo.xml is error");
			return;
		}
		
        
        m_skillType = (UIImage)m_uiPanel.GetObject("imageskill0", UIObject.UIObjectType.Image);
        m_skillDesc = (UIText)m_uiPanel.GetObject("txtskill0", UIObject.UIObjectType.Text);
        
        m_uiPanel.m_SpaceCallBack = OnClickClose;
	}

    /// <summary>
    /// 0:探查 1:技能 2:合计
    /// </summary>
    internal void ShowSkillInfo(SkillConfig.SkillDesc skillDesc, int type)
    {
        // Any type other than 0, 1 or 2 leaves the badge showing whatever image it last had, while
        // the description text is still set.
        switch (type)
        {
            case 0:
                m_skillType.Load("image_pu", false);
                break;
            case 1:
                m_skillType.Load("image_ji", false);
                break;
            case 2:
                m_skillType.Load("image_he", false);
                break;
        }

        m_skillDesc.SetText(skillDesc.m_strDesc);
    }


	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
	}

	private void OnClickClose()
	{
        Close();
	}
}
