/*
 * Builds a full-screen activity panel from ui/uiActivityXJtanbao.xml and wires its close, tanbao
 * and award buttons. setActivityId stores an id, then fills the title, texts, end time and go
 * button from the shared activity tables. Every lookup matches against
 * ActivityButMain.m_Btn_ActivityId, so that static must be set before the panel is filled. The
 * tanbao button only raises a flag, and OnUpdate then runs a short zoom of the background image,
 * one step per update.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//暑假寻宝活动
class ActivityXJtanbao : IGameUI<ActivityXJtanbao>
{
    UIPanel m_uiPanel = null;
    uint m_Record_ActivityId = 0; //记录活动的ID
    uint m_nShowWordIndex = 1;  //当前显示的文字
    float m_fActionTime = 0.0f;
    bool m_bNextSpecial = false;
    internal uint m_Activity_Type = 0;  //活动类型

    UIButton m_button_Tanbao = null;
    UIButton m_button_Award = null;
    UIImage m_image_Bg = null;
    /// <summary>
    /// Counts zoom steps while m_scaleChangeBool is set, and goes back to 0 when the zoom ends.
    /// </summary>
    float m_add_time = 0;
    bool m_scaleChangeBool = false;


    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityXJtanbao.xml");
        UIButton close_button = (UIButton)m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
        close_button.m_pCallBack = OnClickClose;

        m_image_Bg = (UIImage)m_uiPanel.GetObject("image_Bg", UIObject.UIObjectType.Image);

        refreshPage();
    }

    void refreshPage()
    {
        m_button_Tanbao = (UIButton)m_uiPanel.GetObject("button_Tanbao", UIObject.UIObjectType.Button);
        m_button_Tanbao.m_pCallBack = OnClickTanbao;

        m_button_Award = (UIButton)m_uiPanel.GetObject("button_Award", UIObject.UIObjectType.Button);
        m_button_Award.m_pCallBack = OnClickAwardShow;
    }

    void OnClickTanbao()
    {
        // A press during a running zoom changes nothing, because the counter keeps counting from
        // where it is.
        m_scaleChangeBool = true;

    }

    void OnClickAwardShow()
    {
        IGameUI<ActivityXJTBshowAward>.Instance(true);
        
    }

    // ---------- 外部调用接口 ----------
    //本界面所处的活动的ID
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Refills the page each time an id is set.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {

    }
    /***********数据处理部分***************/
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        //标题
        UIImage title_image = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // This loop has no break, so if several config entries share the id, the last one sets the
        // title image and m_Activity_Type. The text loop below stops at the first match.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title_image.Load(ActivityButMain.m_Activity_Config[i].title, false);
                m_Activity_Type = ActivityButMain.m_Activity_Config[i].activitytype;
            }
        }

        //跑步传送门的处理
        UIButton btn_XYGo = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIText text_Top1 = (UIText)m_uiPanel.GetObject("text_Top1", UIObject.UIObjectType.Text);
        UIText text_Info = (UIText)m_uiPanel.GetObject("text_Info", UIObject.UIObjectType.Text);

        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                //活动标题
                text_Top1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid + ""));
                //活动描述
                text_Info.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid + ""));
                break;
            }
        }

        //改bug需求，添加出活动持续时间
        string timee = "";
        // The last entry with a matching id sets the time text. With no match, the text stays
        // empty.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                // The entry's endtime goes through RoleInfo.getServerTimeSpan, and its ticks
                // become a DateTime that GameCommon formats for display.
                TimeSpan beginTime_ts = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);//结束时间
                DateTime dt_begin = new DateTime(beginTime_ts.Ticks);

                timee = GameCommon.ChangeDateTimeToString(dt_begin);
            }
            else
            {
                continue;
            }
        }

        string activityTime = "" + timee;

        UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
        text_Time.SetText(activityTime);

        // Assigning with = replaces any earlier callback, so repeated fills do not stack handlers.
        btn_XYGo.m_pCallBack = delegate()
        {
            OnBtnSLXYGo();
        };

    }

    void OnBtnSLXYGo()
    {
        // Every matching config entry whose jump resolves to a Getway config triggers a GoTo.
        // Entries that resolve to null are skipped.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                //寻路索引ID
                Getway.Config _Config = Getway.GetWay(ActivityButMain.m_Activity_Config[i].jump);
                if (_Config != null)
                {
                    Getway.GoTo(_Config, null, true);
                }
            }
        }
    }

    void OnClickClose()
    {
        IGameUI<ActivityXJtanbao>.Close(false);
    }

    internal override void OnUpdate()
    {
        dealTime();
    }

    void dealTime()
    {
        // Trace: each update adds 1 and sets the scale to 1 + n/10 (float division), giving 1.1,
        // 1.2 … up to 3.0 at n = 20. At n = 21 the scale 3.1 is set, then at once replaced by 1,
        // and the counter and flag clear.
        if (m_scaleChangeBool)
        {
            m_add_time++;
            m_image_Bg.SetScale(1 + m_add_time/10);
            if (m_add_time > 20)
            {
                m_image_Bg.SetScale(1);
                m_add_time = 0;
                m_scaleChangeBool = false;
            }

        }
    }

    protected override void OnDestroy()
    {

        m_uiPanel.Destroy();
    }

}
