/*
 * Shows one title in a popup: its icon, description, active duration and property text, with an
 * action button whose label and behaviour depend on a state code. showTitle stores the title and
 * state and fills the widgets, and the button's click handler, active, later reads the stored
 * values to choose what to do. Codes 1 and 2 send unuse and use requests to TitleManager, code 3
 * swaps this window for the title-activation window, and code 4 opens the item get-way window only
 * while the server time is inside the title's limit window. Codes 0, 5 and 6 do nothing on click.
 */
using UnityEngine;
using System;

class UITitleGetWay :  IGameUI<UITitleGetWay>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title_text = null;
    private TitleInfo m_titleInfo = null;
    /// <summary>
    /// Meaning follows the cases in showTitle and active: codes 1 and 2 hide the active-time text,
    /// and code 6 hides the action button.
    /// </summary>
    private int m_state = 0;
    private UIIcon m_title = null;
    private UIText m_des = null;
    private UIText m_activeTime = null;
    private UIText m_shuxingTips = null;
    private UIText m_shuxingdes = null;
    private UIButton m_active = null;
    private UIText m_activeText = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uititlegetway.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uititlegetway.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title_text = (UIText)m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text);
        m_title = (UIIcon)m_uiPanel.GetObject("titleIcon", UIObject.UIObjectType.Icon);
        m_des = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);
        m_activeTime = (UIText)m_uiPanel.GetObject("activeTime", UIObject.UIObjectType.Text);
        m_shuxingTips = (UIText)m_uiPanel.GetObject("shuxingTips", UIObject.UIObjectType.Text);
        m_shuxingdes = (UIText)m_uiPanel.GetObject("shuxingdes", UIObject.UIObjectType.Text);
        m_active = (UIButton)m_uiPanel.GetObject("btnuse", UIObject.UIObjectType.Button);
        m_activeText = (UIText)m_uiPanel.GetObject("txtusename", UIObject.UIObjectType.Text);
        // Only the close button and title text are checked, and every other widget is used without
        // a null test.
        if (m_closeUi == null || m_title_text == null)
        {
            Debug.Log("ui/uititlegetway.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_title_text.SetText(StringManager.GetString("TITLECHENGHAO_8")); 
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
        IGameUI<UITitleGetWay>.Close(false);
    }

    /// <summary>
    /// A null title is ignored and leaves the previous title and state in place.
    /// </summary>
    internal void showTitle(TitleInfo titleInfo,int state)
    {
        if(titleInfo == null)
            return;
        m_titleInfo = titleInfo;
        m_state = state;
        m_title.Load(titleInfo.m_Icon);
        m_des.SetText(GameCommon.GetQualityColor(titleInfo.m_color)+titleInfo.m_describe);
        string activetime = "";
        // A positive effective time is formatted into the TITLECHENGHAO_9 string, and zero or less
        // falls back to the TITLECHENGHAO_10 string.
        if(titleInfo.m_effectiveTime >0)
        {
            activetime = string.Format(StringManager.GetString("TITLECHENGHAO_9"),titleInfo.m_effectiveTime);
        }else
        {
            activetime = StringManager.GetString("TITLECHENGHAO_10");
        }
        m_activeTime.SetText(activetime);
        m_shuxingdes.SetText(titleInfo.m_propertyTitle);
        // The button always calls active, which branches on the m_state stored above rather than
        // on the button label.
        m_active.m_pCallBack = active;
        switch (state)
        {
            case 0:
                break;
            case 1:
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_11"));
                m_activeTime.SetVisible(false);
                break;
            case 2:
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_1"));
                m_activeTime.SetVisible(false);
                break;
            case 3:
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_2"));
                break;
            case 4:
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_3"));
                break;
            case 5:
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_15"));
                break;
            case 6:
                m_active.SetVisible(false);
                m_activeText.SetText(StringManager.GetString("TITLECHENGHAO_13"));
                break;
        }
    }

    void active()
    {
        switch (m_state)
        {
            case 0:
                break;
            case 1:
                TitleManager.getTitleOperate(TITLEOPERATETYPE.UNUSE,m_titleInfo.m_defiendId);
                break;
            case 2:
                TitleManager.getTitleOperate(TITLEOPERATETYPE.USE, m_titleInfo.m_defiendId);
                break;
            case 3:
                IGameUI<UITitleActive>.Instance(true).showTitle(m_titleInfo);
                // The activation window is opened before this one closes, and it receives the same
                // title.
                IGameUI<UITitleGetWay>.Close(false);
                break;
            case 4:
                {
                    // m_limitTime holds the start and end separated by ';', and any parts after
                    // the second are ignored.
                    string[] times = m_titleInfo.m_limitTime.Split(';');
                    if (times.Length < 2 )
                    {
                        return;
                    }
                    DateTime start = DateTime.Parse(times[0]);
                    DateTime end = DateTime.Parse(times[1]);
                    DateTime now = RoleInfo.getServerDateTimeNow();
                    int rt = DateTime.Compare(start, now);
                    int rt1 = DateTime.Compare(now, end);
                    // Both comparisons are strict, so a server time equal to the start or the end
                    // counts as outside the window and shows the TITLECHENGHAO_12 tip.
                    if (rt < 0 && rt1< 0)
                    {
                        Item.Config dbc = ItemCommodity.GetCommodity(m_titleInfo.m_commodityID);
                        // A commodity ID with no matching item shows nothing and gives no tip.
                        if (dbc != null)
                        {
                            IGameUI<ItemGetWay>.Instance(true).ShowGetway(dbc);
                        }  
                    }else
                    {
                        TipsManage.ShowTips(StringManager.GetString("TITLECHENGHAO_12"), 2f,false);
                    }
                }
                break;
            case 5:
                break;
            case 6:
                break;
        }
    }

}
