/*
 * Shows the result panel after a fashion purchase. OnCreate loads the layout, caches its text and
 * icon objects and plays a sound. ShowUI then fills them from the fashion base and advancement
 * configs for the given id, and the close button ends the window through Close(true).
 */
using System.Text;
using UnityEngine;

class UIFashionBuySuc : IGameUI<UIFashionBuySuc>
{
	private UIList m_list;
	private UIText m_name;

	private UIText m_desc;
	private UIText m_skillName;
	private UIIcon m_skillIcon;
	private UIText m_newSkillTip;

	private UIPanel m_uiPanel = null;
	
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/ui_fashionbuysuc.xml");
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);

		m_name = (UIText)m_uiPanel.GetObject("dressname", UIObject.UIObjectType.Text);
		
		m_desc = (UIText)m_uiPanel.GetObject("addskilldesc", UIObject.UIObjectType.Text);
		m_skillIcon = (UIIcon)m_uiPanel.GetObject("skillicon", UIObject.UIObjectType.Icon);
		m_skillName = (UIText)m_uiPanel.GetObject("skilname", UIObject.UIObjectType.Text);
		m_newSkillTip = (UIText)m_uiPanel.GetObject("newskilltip", UIObject.UIObjectType.Text);
		AudioManager.Play("audio/yinxiao_ui_2.wav.audio");
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();

	}
	
	internal override void OnUpdate()
	{
	}

	internal void ShowUI(uint uid)
	{
		DressData data = FashionManager.GetDressData(uid);
		NewFashionConfig.FashionBase cf = NewFashionConfig.GetBaseData(uid);

		// The uid must have both a base and an advancement config entry, since both are
		// dereferenced directly.
		m_name.SetText(cf.m_nameStr);
		m_desc.SetText(cf.m_yulanStr);

		NewFashionConfig.FashionJinJie jj = NewFashionConfig.GetJJData(cf.m_jsId);
		m_skillName.SetText(jj.m_nameStr);
		m_skillIcon.Load(jj.m_icon);

		// The last two decimal digits of the definition id become the level in the tip, so 10203
		// gives 3.
		uint levelId = jj.m_nDefinID %100;
        
		m_newSkillTip.SetText(string.Format(StringManager.GetString("DRESS_NEWSKILLTIP"), levelId));
	}

	void OnClickClose()
	{
		Close(true);
	}
}
