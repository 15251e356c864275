/*
 * Panel for a guild event that has not started or is already over, with ShowUI choosing the mode.
 * In mode 0, OnUpdate redraws a countdown to GuildManager.m_wwStartTime every frame. Once that
 * time passes and m_wwType is 1, it opens GuildDatiMain and closes itself. In mode 1 the text is
 * set once to the finished message, and OnUpdate does nothing.
 */
using System.Collections.Generic;
using System.Text;

class GuildDatiUnOpen : IGameUI<GuildDatiUnOpen>
{
    /// <summary>
    /// UI面板
    /// </summary>
    UIPanel m_uiPanel = null;

    UIText m_timeText;

    /// <summary>
    /// 0 means countdown and 1 means finished; it stays 0 until ShowUI is called.
    /// </summary>
    uint m_type;
    /// <summary>
    /// UI创建
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_wtunopen.xml");
        m_timeText = (UIText)m_uiPanel.GetObject("time_text");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("openbutton", OnClickOpenBtn);
        m_uiPanel.SetCallBack("helpbtn", OnClickHelp);
        m_uiPanel.SetCallBack("rankbtn", OnClickRank);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain);

        List<UIMoneyInfoList.MoneyType> listTypes = new List<UIMoneyInfoList.MoneyType>();
        listTypes.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        listTypes.Add(UIMoneyInfoList.MoneyType.E_WENWUPAI);
        listTypes.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        listTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listTypes, 320f, 0, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    void OnButtonBackMain()
    {
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }
    /// <summary>
    /// UI销毁 释放资源
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// UI更新
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_type == 0)
        {
            double time = RoleInfo.getServerTimeNow();
            // Seconds left, truncated to int; a start of 1000 and a current time of 940.6 give
            // 1000 - 940 = 60.
            int lefttime = (int)GuildManager.m_wwStartTime - (int)time;
            if (lefttime < 0)
            {
                // After the start time the panel keeps its last countdown text until m_wwType
                // becomes 1, then swaps panels.
                if (GuildManager.m_wwType == 1)
                {
                    IGameUI<GuildDatiMain>.Instance(true, GuildHappyMain.OnCloseOther);
                    IGameUI<GuildDatiUnOpen>.Close(false);
                }
            }
            else
            {
                m_timeText.SetText(StringManager.GetString("GUILD_JULIOPEN") + "#C#c00ff00" + GameCommon.GetTimeStringByNum(lefttime));
            }
        }
    }

    internal void ShowUI(uint type)
    {
        m_type = type;
        if (m_type == 0)
        {
        }
        else if(m_type == 1)
        {
            m_timeText.SetText("#C#c00ff00" + StringManager.GetString("GUILD_DATIOVER"));
        }
    }

    void OnClickOpenBtn()
    {
        // In either mode the open button only shows a tip explaining why entry is unavailable.
        if(m_type == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_DATIUNOPEN"), 2f, false);
        }
        else if (m_type == 1)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_ALREADYPAST"), 2f, false);
        }
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.WENTAOWULUE);
    }

    void OnClickRank()
    {
        GuildManager.OpenRankUI();
    }

    void OnClickClose()
    {
        IGameUI<GuildDatiUnOpen>.Close(true);
    }
}
