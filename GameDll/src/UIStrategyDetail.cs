/*
 * Lists strategy entries, each with an icon, a title, a description and a button that jumps to
 * that entry's goto target. ShowInfo keeps the list in m_mlist so OnToJump can pass it on to
 * UITuiJian.
 */
using System.Collections.Generic;

class UIStrategyDetail : IGameUI<UIStrategyDetail>
{
	private UIPanel m_uiPanel = null;
	private UIText m_title = null;
	private UIList m_list = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistrategydetail.xml");
		m_title	= m_uiPanel.GetObject("title_txt", UIObject.UIObjectType.Text) as UIText;
		m_list = m_uiPanel.GetObject("elist", UIObject.UIObjectType.List) as UIList;
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
	}
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	internal List<StrategyConfig.StrategyType> m_mlist = new List<StrategyConfig.StrategyType>();

	internal void ShowInfo(List<StrategyConfig.StrategyType> mlist)
	{
		m_mlist = mlist;
		for(int i = 0; i < mlist.Count; ++i)
		{
			// idx copies i because the for variable is shared by all iterations. Without the copy,
			// every delegate would read mlist at its final count, past the end.
			int idx = i;
			UIList.Element e = m_list.AddLine(0, false, true, -1);
			UIButton btn             = e.m_Collection.GetObject("ebutton", UIObject.UIObjectType.Button) as UIButton;
			UIIcon icon              = e.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon) as UIIcon;
			UIText small_title	     = e.m_Collection.GetObject("small_title", UIObject.UIObjectType.Text) as UIText;
			UIText desc	     	     = e.m_Collection.GetObject("desc", UIObject.UIObjectType.Text) as UIText;

			icon.Load(mlist[idx].m_sIconRes);
			small_title.SetText(mlist[idx].m_sSmallTitle);
			desc.SetText(mlist[idx].m_sDesc);
			btn.m_pCallBack = delegate() { OnToJump(mlist[idx].m_nGotoType); };
		}
		m_list.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
		m_list.AdjustSize();
	}

	void OnToJump(uint type)
	{
		// One reserved goto type opens UITuiJian with the stored list and closes this panel; every
		// other type goes through Getway.
		if(type == 99999901u)
		{
            IGameUI<UITuiJian>.Instance().SetData(m_mlist);
            IGameUI<UIStrategyDetail>.Close();
			return;
		}
		Getway.Config cfg = Getway.GetWay(type);
		Getway.GoTo(cfg);
	}
	
	void OnClickClose()
	{
		// Brings up UIStrategyMain through its Instance before closing this detail panel.
		IGameUI<UIStrategyMain>.Instance();
		IGameUI<UIStrategyDetail>.Close();
	}
}
