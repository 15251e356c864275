/*
 * Builds a help panel with a close button and a single list row. The row is filled from
 * AngelStarManage.m_AngelStarHelpInfo: entry i's title goes into the widget named title_i and its
 * content into content_i.
 */
using UnityEngine; 

class UIAngelStarHelp : IGameUI<UIAngelStarHelp>
{
	#region createUI
	
	private UIPanel m_uiPanel = null;		
	UIButton m_closeUi=null;
	UIText m_title_text=null;
	UIList m_helpList=null;
	
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiangelstarhelp.xml");
		// If the panel or any of the three widgets is missing, a message is logged and creation
		// stops, so the panel gets no callbacks and no content.
		if(m_uiPanel == null)
		{
			Debug.Log("ui/uiangelstarhelp.xml is error");
			return;
		}		
		m_closeUi=(UIButton)m_uiPanel.GetObject("btnclose",UIObject.UIObjectType.Button);
		m_title_text=(UIText)m_uiPanel.GetObject("title_text",UIObject.UIObjectType.Text);
		m_helpList=(UIList)m_uiPanel.GetObject("listHelp",UIObject.UIObjectType.List);
		
		if(m_closeUi==null || m_title_text==null || m_helpList==null)
		{
			Debug.Log("ui/uiangelstarhelp.xml is error");
			return;
		}
		
		m_closeUi.m_pCallBack=OnClickClose;
		m_title_text.SetText(StringManager.GetString("ANIMALSINCOMMING_0"));
		showHelpInfo();
	}
	#endregion
	#region ondestory
	protected override void OnDestroy()
	{
		 m_uiPanel.Destroy();
	}
	#endregion
	
	internal override void OnUpdate()
	{		
	}	
	
	void OnClickClose()
	{
		IGameUI<UIAngelStarHelp>.Close();
	}
	
	
	void showHelpInfo()
	{
		// Every entry goes into the same row, so the row layout needs a title and content widget
		// for each index. For example, three entries fill title_0 through title_2. Widgets that
		// are missing are skipped by the null checks below.
		UIList.Element infoElement=m_helpList.AddLine(0);
		
		if(infoElement!=null)
		{
			for(int i=0;i<AngelStarManage.m_AngelStarHelpInfo.Count;i++)
			{
				UIText title_text=infoElement.m_Collection.GetObject("title_"+i.ToString(), UIObject.UIObjectType.Text) as UIText;
				if(title_text!=null)
				{
					title_text.SetText(AngelStarManage.m_AngelStarHelpInfo[i].m_title);
				}
				
				UIText content_text=infoElement.m_Collection.GetObject("content_"+i.ToString(), UIObject.UIObjectType.Text) as UIText;
				if(content_text!=null)
				{
					content_text.SetText(AngelStarManage.m_AngelStarHelpInfo[i].m_content);
				}
			}
		}
		
		// Runs even when AddLine returned null, in which case the list stays empty.
		m_helpList.AdjustSize();
	}
}
