/*
 * Displays a partner's combat attributes in a panel with two columns of four text fields. The
 * fields are cached once in OnCreate and filled by ShowPlayerAttr, and the panel's space callback
 * closes it.
 */
using UnityEngine;

class UIPlayerAttr : IGameUI<UIPlayerAttr>
{
    private UIPanel m_uiPanel = null;
	private UIText[] m_txtAttrs = new UIText[4];
	private UIText[] m_txtOtherAttrs = new UIText[4];
    
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiplayer_attr.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;
		for (int i = 0; i < 4; ++i)
		{
			m_txtAttrs[i] = (UIText)m_uiPanel.GetObject("txt_attr"+i, UIObject.UIObjectType.Text);
			m_txtOtherAttrs[i] = (UIText)m_uiPanel.GetObject("txt_other_attr"+i, UIObject.UIObjectType.Text);
		}
    }
    
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    
    internal override void OnUpdate()
    {
    }
    
    void OnClickClose()
    {
        Close();
    }
    
	internal void ShowPlayerAttr(OnePartner playerInfo)
	{
		if (playerInfo != null)
		{
			// The four main stats go through GameCommon.changeWan. A null playerInfo leaves all
			// fields unchanged.
			m_txtAttrs[0].SetText(GameCommon.changeWan(playerInfo.maxhp));
			m_txtAttrs[1].SetText(GameCommon.changeWan(playerInfo.atk));
			m_txtAttrs[2].SetText(GameCommon.changeWan(playerInfo.def));
			m_txtAttrs[3].SetText(GameCommon.changeWan(playerInfo.mdef));
			// The secondary stats are multiplied by 100 and given a percent sign, so 0.25 shows as
			// 25%.
			m_txtOtherAttrs[0].SetText(playerInfo.crichance*100+"%");
			m_txtOtherAttrs[1].SetText(playerInfo.anticrichance*100+"%");
			m_txtOtherAttrs[2].SetText(playerInfo.hit*100+"%");
			m_txtOtherAttrs[3].SetText(playerInfo.dodge*100+"%");
		}
	}
}
