/*
 * Shows help text as a scrolling list, one row per non-empty ';'-separated piece of a description,
 * found by HELP_TYPE id or passed in directly. Each row's text has a parse callback that sets the
 * row height from the rendered text height and re-lays out the list, so rows fit text of any
 * length.
 */
using UnityEngine;

class UIHelp : IGameUI <UIHelp>
{
    private UIPanel         m_uiPanel = null;

    private UIButton        m_closeUi = null;
    private UIList          m_help_des= null;
    
    protected override void	OnCreate()
	{
		// create the ui panel
        m_uiPanel = UIManager.CreatePanel("ui/uihelp.xml");
		
		if(m_uiPanel == null)
		{
			Debug.Log("ui/uihelp.xml is error");
			return;
		}

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_help_des = (UIList)m_uiPanel.GetObject("helpList", UIObject.UIObjectType.List);
        if (m_closeUi == null || m_help_des == null)
        {
            Debug.Log("ui/uihelp.xml is error");
            return;
        }
        
        m_closeUi.m_pCallBack = OnClickClose;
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
    //显示帮助信息
    internal void showType(HELP_TYPE type)
    {
        HelpInfo helpInfo = HelpManage.getHelpInfoByID((uint)type);
        if(helpInfo != null)
        {
            showString(helpInfo.m_desc);
        }
    }
    //显示帮助信息
    internal void showString(string helpInfo)
    {
        // An empty string adds no rows; empty pieces such as the ones around ";;" are skipped too.
        if (helpInfo.Length < 1)
            return;

        string[] t = helpInfo.Split(';');
        for (uint i = 0; i < t.Length; ++i)
        {
            string strItem = t[i];
            if (strItem.Length < 1)
                continue;

            UIList.Element ll = m_help_des.AddLine(0, false, true, -1);
            if (ll != null)
            {
                UIText helpDes = (UIText)(ll.m_Collection.GetObject("helpDes", UIObject.UIObjectType.Text));
                if (helpDes != null)
                {
                    // The row is stored on the text so the parse callback can find which row to
                    // resize.
                    helpDes.m_UserData = ll;
                    helpDes.m_pParseCallBack = calculateCharAreaContentHight;
                    helpDes.SetText(strItem);
                }
            }
        }
        // Lays out with the rows' initial sizes; each parse callback calls AdjustSize again once
        // its real height is known.
        m_help_des.AdjustSize();
    }
    //计算帮助内容的实际框大小
    void calculateCharAreaContentHight(UIText pSender)
    {
        UIList.Element pLL = (UIList.Element)pSender.m_UserData;
        if (pLL == null)
            return;

        // Row height is the rendered text height plus 20 padding, e.g. 60 becomes 80.
        pLL.m_fSize= pSender.m_fRenderHeight+20;

        m_help_des.AdjustSize();
    }
}
