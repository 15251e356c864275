/*
 * Shows one activity's panel, filled from the entry in ActivityButMain.m_Activity_Config and
 * ActivityManage.m_ActivityDataList whose id equals ActivityButMain.m_Btn_ActivityId, with a Go
 * button that jumps to the place named by the config's jump field. A 3D figure on the panel reacts
 * to clicks with a rotating talk tip. OnClickShowGirl and OnUpdate share m_fActionTime and
 * m_bNextSpecial: a click sets them so that OnUpdate plays a special animation next. After that,
 * OnUpdate keeps alternating between the idle animation and random special ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivitySLXY : IGameUI<ActivitySLXY>
{
    //UI
    private UIPanel m_uiPanel = null;
    private uint m_Record_ActivityId = 0;

    /// <summary>
    /// Tip number from 1 to 3, added to the end of the localized tip key; OnClickShowGirl wraps it
    /// back to 1 after 3.
    /// </summary>
    private uint m_nShowWordIndex = 1;
    /// <summary>
    /// Game time after which OnUpdate may start the next animation, provided the current one has
    /// completed.
    /// </summary>
    private float m_fActionTime = 0;
    /// <summary>
    /// True when the next animation OnUpdate starts should be a random special one (indexes 1 to 4)
    /// rather than the idle at index 0.
    /// </summary>
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is the idle animation played between specials; indexes 1 to 4 are the pool that
    /// OnUpdate picks from at random.
    /// </summary>
    private string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    private UIObject3D m_objShowGirl = null;
    /// <summary>
    /// Filled from the matching config's activitytype in dealDataList and added into the tip key,
    /// so each activity type can have its own tip strings.
    /// </summary>
    internal uint m_Activity_Type = 0;

    /// <summary>
    /// //OnCreate
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiSLXYActivity.xml");

        UIObject3D title3d = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title3d.LoadUIEffect(71, 0);
        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D);
        m_objShowGirl.Load(22161, false, 0);
        m_objShowGirl.m_pCallBack = OnClickShowGirl;
        m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.3f, 0, false);
        m_objShowGirl.m_bChangeAnim = false;
        m_objShowGirl.m_initRotation = Quaternion.Euler(new Vector3(0, 170, 0));

        // Fills the panel right away from the current activity data.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Repaints the whole panel; every lookup inside dealDataList is keyed on
        // ActivityButMain.m_Btn_ActivityId.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        //设置标题title
        for (int a = 0; a < ActivityButMain.m_Activity_Config.Count; a++)
        {
            // No break here, so if several config entries share the defineid, the last one sets
            // the title image and m_Activity_Type.
            if (ActivityButMain.m_Activity_Config[a].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[a].title, false);
                m_Activity_Type = ActivityButMain.m_Activity_Config[a].activitytype;
            }
        }

        //设置领取按钮
        UIButton button_Go = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);

        UIText text_Top1 = (UIText)m_uiPanel.GetObject("text_Top1", UIObject.UIObjectType.Text);
        UIText text_Info = (UIText)m_uiPanel.GetObject("text_Info", UIObject.UIObjectType.Text);


        //设置标题title
        for (int a = 0; a < ActivityButMain.m_Activity_Config.Count; a++)
        {
            // Breaks at the first match, so the header and description texts come from the first
            // matching entry, which can differ from the title loop above when defineids repeat.
            if (ActivityButMain.m_Activity_Config[a].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Top1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[a].titlestrid.ToString()));
                text_Info.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[a].descstrid.ToString()));
                //设置活动描述文字     
                break;
            }
        }

        //设置时间
        string time_str = "";
        // When no data entry matches, time_str stays empty and the time text is cleared; when
        // several match, the last one wins.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                TimeSpan _dataTimeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                // new DateTime(ticks) counts the span's ticks from DateTime's zero point, so the
                // server span is read as an absolute point in time.
                DateTime _dataTime = new DateTime(_dataTimeSpan.Ticks);
                time_str = GameCommon.ChangeDateTimeToString(_dataTime);

                if (_dataTime.ToString("HH") == "00")
                {
                    _dataTimeSpan = _dataTimeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                    _dataTime = new DateTime(_dataTimeSpan.Ticks);
                    time_str = GameCommon.ChangeDateTimeToString(_dataTime);
                }
            }
        }

        string get_time = time_str.ToString();
        UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
        text_Time.SetText(get_time);
        // Assigning the callback replaces any earlier one, so repeated refreshes do not stack
        // handlers.
        button_Go.m_pCallBack = OnBtnSLXYGo;
    }

    
    void OnBtnSLXYGo()
    {
        // Uses the first config entry whose defineid matches, then returns whether or not a way
        // was found; a null way from GetWay means nothing happens.
        for (int a = 0; a < ActivityButMain.m_Activity_Config.Count; a++)
        {
            if (ActivityButMain.m_Activity_Config[a].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Getway.Config theway = Getway.GetWay(ActivityButMain.m_Activity_Config[a].jump);
                if (theway != null)
                {
                    Getway.GoTo(theway, null, true);
                }
                return;
            }
        }
    }

    void OnClickShowGirl()
    {
        // A new tip opens only while Instance(false) returns null, so clicks made while a tip is
        // showing are ignored.
        if (null == IGameUI<UITalkTips>.Instance(false))
        {
            // After the third tip the index is 4 and resets to 1. With m_Activity_Type 2 the keys
            // run ...TIPS21, ...TIPS22, ...TIPS23, then ...TIPS21 again.
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1u : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("SHUANGBEI_SHOW_GRIL_TIPS" + m_Activity_Type + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            // Sets the action time to now and asks for a special animation, so on a later frame,
            // once the current animation completes, OnUpdate starts a special one at once.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    internal override void OnUpdate()
    {
        // Waits until the render instance reports that the current animation is complete, so a
        // running animation is never cut off.
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float time = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (time > 0)
            {
                if (m_bNextSpecial)
                {
                    // The integer Random.Range excludes its upper bound, so index is 1 to 4 and
                    // never the idle at 0.
                    int index = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[index], 0.0f, 0.0f, false);
                    // The next switch is due once the special animation's full length has passed.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[index]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.0f, 0.0f, false);
                    // Idles for a random 4 to 6 seconds before asking for another special.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                    m_bNextSpecial = true;
                }
            }
        }       
    } 

    /// <summary>
    /// OnDestroy
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

}
