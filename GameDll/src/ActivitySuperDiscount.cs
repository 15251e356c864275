/*
 * Shows the super-discount activity panel. It finds the config entry whose defineid matches
 * ActivityButMain's selected button id, and fills the title image, heading and description from
 * it. It then finds the activity record with the same id and keeps it for the countdown, which
 * OnUpdate rewrites each frame from that record's end time against server time. OnCreate builds
 * the panel and caches the time text before filling it, and setActivityId repeats the fill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class ActivitySuperDiscount : IGameUI<ActivitySuperDiscount>
{
    /// <summary>
    /// Owns every widget looked up below; OnDestroy releases it.
    /// </summary>
    UIPanel m_uiPanel = null;
    uint m_Record_ActivityId = 0;
    uint m_nShowWordIndex = 1;
    float m_fActionTime = 0f;
    bool m_bNextSpecial = false;
    string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
   
    /// <summary>
    /// Copied from the matching config entry; if several entries share the selected id, the last
    /// wins because that loop does not break.
    /// </summary>
    internal uint m_Activity_Type = 0;
    UIText m_text_Time = null;
    /// <summary>
    /// Stays null until dealDataList finds a record whose id equals the selected button id.
    /// </summary>
    ActivityOneItem m_SuperDiscoutData = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiSuperDiscount.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        // The effect loads once when the panel is created.
        title_Effect.LoadUIEffect(71, 0);

        // Must be cached before dealDataList runs, because GetOnlineStringByNum, called from
        // there, writes into this text.
        m_text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);

        dealDataList(ActivityManage.m_ActivityDataList);
    }
    internal void setActivityId(uint activityId)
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
        // Uses ActivityButMain's selected button id, not the parameter or m_Record_ActivityId, to
        // pick title and type.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                 title.Load(ActivityButMain.m_Activity_Config[i].title, false);
                 m_Activity_Type = ActivityButMain.m_Activity_Config[i].activitytype;
            }
        }

        UIText text_Discount_1 = (UIText)m_uiPanel.GetObject("text_Discount_1", UIObject.UIObjectType.Text);
        UIText text_Discount_2 = (UIText)m_uiPanel.GetObject("text_Discount_2", UIObject.UIObjectType.Text);
        UIButton button_Go = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);

        UIText Top1 = (UIText)m_uiPanel.GetObject("text_Top1", UIObject.UIObjectType.Text);
        UIText Info = (UIText)m_uiPanel.GetObject("text_Info", UIObject.UIObjectType.Text);

        


        // A second pass over the same config stops at the first match; the numeric string ids are
        // turned into text keys for StringManager.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Top1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid.ToString()));
                Info.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }
        

        string s = "";
        // Also stores the matching activity, which GetOnlineStringByNum needs before the first
        // OnUpdate.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            // If no record matches, m_SuperDiscoutData keeps its earlier value, and s stays empty.
            if (ActivityManage.m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                this.m_SuperDiscoutData = ActivityManage.m_ActivityDataList[i];
                string leftTimeText = GetOnlineStringByNum();
                TimeSpan ts = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                DateTime dt = new DateTime(ts.Ticks);
                s = GameCommon.ChangeDateTimeToString(dt);

                if (dt.ToString("HH") == "00")
                {
                    ts = ts = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                    dt = new DateTime(ts.Ticks);
                    s = GameCommon.ChangeDateTimeToString(dt);
                }
            }
        }

        string endTimeText = s.ToString();


        // Plain assignment replaces any earlier handler, so repeated fills do not stack callbacks.
        button_Go.m_pCallBack = () => { OnBtnGuYongGo(); };

    }

    void OnBtnGuYongGo()
    {
        // Opens the partner shop view with argument 2, then closes the activity main window.
        IGameUI<UIShopPartnerGet1>.Instance().ShowInfo(2);
        IGameUI<ActivityButMain>.Instance(false).OnClickClose();
    }


    internal string GetOnlineStringByNum()
    {
        // A past end time is clamped to zero so the unsigned subtraction cannot wrap.
        uint _now = (uint)RoleInfo.getServerTimeNow();
        uint _end = this.m_SuperDiscoutData.endtime;
        int timeNum = 0;
        if (_now > _end)
        {
            timeNum = 0;
        }
        else
        {
            timeNum = (int)(_end - _now);
        }

        string resultStr = "";
        int month = timeNum / 2419200;
        int week = timeNum / 604800;
        int day = timeNum / 1 / 86400;
        // Hours wrap within a day and minutes within an hour, e.g. 90061 seconds gives hour 1 and
        // minute 1.
        int hour = (timeNum / 3600) % 24;
        int minute = (timeNum % 3600) / 60;
        int second = timeNum % 60;

        // Seconds are dropped; the string is hour, localized hour unit, minute, localized minute
        // unit.
        resultStr = hour.ToString() + StringManager.GetString("TIME_HOUR") + minute.ToString() + StringManager.GetString("TIME_MINUTE");

        // Over a day shows a day count rounded up, e.g. 90000 seconds shows 2; otherwise hours and
        // minutes.
        if (timeNum > 86400)
        {
            int m_day = timeNum / 86400 + 1;
            m_text_Time.SetText(string.Format(StringManager.GetString("SUPERDISCOUT_1"), m_day));
        }
        else
        {
            // Exactly 86400 seconds or less lands here, formatted with the hour-minute string.
            m_text_Time.SetText(string.Format(StringManager.GetString("SUPERDISCOUT_2"), resultStr));
        }

        // Returns the hour-minute string even when the day count was displayed instead.
        return resultStr;
    }
    /// <summary>
    /// Recomputes and rewrites the countdown text every frame; m_SuperDiscoutData must be set by
    /// then or this throws.
    /// </summary>
    internal override void OnUpdate()
    {
        GetOnlineStringByNum();
    }
    protected override void OnDestroy()
    {
        // Releases the panel created in OnCreate, together with the widgets cached from it.
        m_uiPanel.Destroy();
    }
}
