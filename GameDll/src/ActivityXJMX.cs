/*
 * Shows one activity's panel: OnCreate builds it from an XML layout and wires the close, Tanbao
 * and Xunhang buttons. setActivityId then fills in the title, texts, end time and Go button
 * through dealDataList. The content comes from the static ActivityButMain.m_Activity_Config and
 * ActivityManage.m_ActivityDataList. Entries are matched on ActivityButMain.m_Btn_ActivityId, not
 * on the id passed in. Every later method reads m_uiPanel, so OnCreate must run before
 * setActivityId. The Go button looks up its jump target only when it is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityXJMX : IGameUI<ActivityXJMX>
{
    private UIPanel m_uiPanel = null;
    private UInt32 m_Record_ActivityId = 0;
    UInt32 m_nShowWordIndex = 1;
    float m_fActionTime = 0.0f;
    bool m_bNextSpecial = false;

    /// <summary>
    /// Taken from the activitytype of the config entry whose defineid matches m_Btn_ActivityId; it
    /// stays 0 when no entry matches.
    /// </summary>
    internal uint m_Activity_Type = 0;

    UIButton m_button_Tanbao = null;
    UIButton m_button_Xunhang = null;

    protected override void OnCreate()
    {
        // The panel must exist before any GetObject call, here and in refreshPage and
        // dealDataList.
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityXJMX.xml");
        UIButton button_Close = (UIButton)m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
        button_Close.m_pCallBack = OnClickClose;
        refreshPage();
    }

    void refreshPage()
    {
        m_button_Tanbao = (UIButton)m_uiPanel.GetObject("button_Tanbao", UIObject.UIObjectType.Button);
        m_button_Tanbao.m_pCallBack = OnClickTanbao;

        m_button_Xunhang = (UIButton)m_uiPanel.GetObject("button_Xunhang", UIObject.UIObjectType.Button);
        m_button_Xunhang.m_pCallBack = OnClickXunhang;
    }

    void OnClickTanbao()
    {
        IGameUI<ActivityXJtanbao>.Instance();
    }

    void OnClickXunhang()
    {
        IGameUI<ActivityXJxunhang>.Instance();
    }

    /// <summary>
    /// Stores the id, then refills the whole panel; what is shown is chosen by
    /// ActivityButMain.m_Btn_ActivityId, not by this argument.
    /// </summary>
    internal void setActivityId(UInt32 activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

  
    internal void setRedImg(UIImage red_Img)
    {

    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);

        // This loop does not break, so if several config entries share the defineid, the last one
        // sets the title and the type.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title, false);
                m_Activity_Type = ActivityButMain.m_Activity_Config[i].activitytype;
            }
        }

        UIButton button_Go = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIText text_Top1 = (UIText)m_uiPanel.GetObject("text_Top1", UIObject.UIObjectType.Text);
        UIText text_Info = (UIText)m_uiPanel.GetObject("text_Info", UIObject.UIObjectType.Text);
        // This loop breaks on the first match, so with duplicate defineids the texts can come from
        // a different entry than the title.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Top1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid.ToString()));
                text_Info.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }

        string mRingStr = "";

        // The matching entry's endtime goes through RoleInfo.getServerTimeSpan, becomes a DateTime
        // built from its ticks, and is formatted by GameCommon.ChangeDateTimeToString; with no
        // match, mRingStr stays empty and text_Time is cleared.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                TimeSpan ts = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                DateTime time = new DateTime(ts.Ticks);
                mRingStr = GameCommon.ChangeDateTimeToString(time);
                if (time.ToString("HH") == "00")
                {
                    ts = ts = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                    time = new DateTime(ts.Ticks);
                    mRingStr = GameCommon.ChangeDateTimeToString(time);
                }
            }
        }

        String ttttstr = mRingStr.ToString();

        UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
        text_Time.SetText(ttttstr);

        // The callback is reassigned on every refresh, replacing the previous one rather than
        // adding to it.
        button_Go.m_pCallBack = () => OnBtnSLXYGo();
    }

    /// <summary>
    /// Runs at click time, so it uses whatever m_Btn_ActivityId holds then; each matching entry
    /// whose jump resolves to a non-null Getway config triggers a GoTo.
    /// </summary>
    void OnBtnSLXYGo()
    {
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Getway.Config get = Getway.GetWay(ActivityButMain.m_Activity_Config[i].jump);
                if (get != null)
                {
                    Getway.GoTo(get, null, true);
                }
            }
        }
    }

    void OnClickClose()
    {
        IGameUI<ActivityXJMX>.Close();
    }

    internal override void OnUpdate()
    {
    
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
