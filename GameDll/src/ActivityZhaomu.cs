/*
 * Shows a recruitment-style activity panel for the activity that ActivityButMain.m_Btn_ActivityId
 * names. It loads a title effect and fills the title image and description from the matching
 * config entry. It fills the end time from the matching activity data entry. Its Go button jumps
 * through Getway. It also has the same animation cycle as the other activity panels (OnUpdate and
 * OnClickShowGirl sharing m_fActionTime and m_bNextSpecial), which only runs once m_objShowGirl is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityZhaomu : IGameUI<ActivityZhaomu>
{
    //UI
    private UIPanel m_uiPanel = null;
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;

    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    private string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    private UIObject3D m_objShowGirl = null;

    /// <summary>
    /// //OnCreate
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityZhaomu.xml");

        UIObject3D title3d = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title3d.LoadUIEffect(71, 0);

        // Fills the panel as soon as it is created.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Repaints the panel; dealDataList looks entries up by ActivityButMain.m_Btn_ActivityId.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        //按钮 button_Go点击
        UIButton button_Go = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);
        // The button is wired before any data lookups, so it works even when no config entry
        // matches.
        button_Go.m_pCallBack = OnBtnZhaomuGo;

        //设置标题title
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        for (int a = 0; a < ActivityButMain.m_Activity_Config.Count; a++)
        {
            // No break, so with duplicate defineids the last matching entry decides the title
            // image and the description.
            if (ActivityButMain.m_Activity_Config[a].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[a].title, false);

                //设置标题下方文字
                UIText text_Top2 = (UIText)m_uiPanel.GetObject("text_Top2", UIObject.UIObjectType.Text);
                UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
                // string.Format with no arguments turns doubled braces into single ones; a
                // numbered placeholder in the localized text would throw FormatException.
                text_Top2.SetText(string.Format(StringManager.GetString(ActivityButMain.m_Activity_Config[a].descstrid.ToString())));
            }
        }

        //设置时间
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            // The time text is written only on a match; without one it keeps whatever the layout
            // held before.
            if (ActivityManage.m_ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                string time_str = "";
                TimeSpan _dataTimeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                DateTime _dataTime = new DateTime(_dataTimeSpan.Ticks);
                time_str = GameCommon.ChangeDateTimeToString(_dataTime);
                if (_dataTime.ToString("HH") == "00")
                {
                    _dataTimeSpan = _dataTimeSpan = RoleInfo.getServerTimeSpan(ActivityManage.m_ActivityDataList[i].endtime);
                    _dataTime = new DateTime(_dataTimeSpan.Ticks);
                    time_str = GameCommon.ChangeDateTimeToString(_dataTime);
                }
                string get_time = time_str.ToString();
                UIText text_Time = (UIText)m_uiPanel.GetObject("text_Time", UIObject.UIObjectType.Text);
                text_Time.SetText(get_time);
            }
        }
    }

    void OnBtnZhaomuGo()
    {
        for (int a = 0; a < ActivityButMain.m_Activity_Config.Count; a++)
        {
            // No return after a match, so every config entry with the matching defineid starts its
            // own GoTo.
            if (ActivityButMain.m_Activity_Config[a].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Getway.Config theway = Getway.GetWay(ActivityButMain.m_Activity_Config[a].jump);
                if (theway != null)
                {
                    Getway.GoTo(theway, null, true);
                }
            }
        }
    }

    internal override void OnUpdate()
    {
        // Does nothing while m_objShowGirl is null; otherwise it waits for the current animation
        // to complete before choosing the next one.
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float time = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (time > 0)
            {
                if (m_bNextSpecial)
                {
                    // Integer Random.Range excludes 5, giving one of the four special animations
                    // at indexes 1 to 4.
                    int index = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[index], 0.0f, 0.0f, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[index]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.0f, 0.0f, false);
                    // The idle animation lasts a random 4 to 6 seconds; then m_bNextSpecial asks
                    // for a special one.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                    m_bNextSpecial = true;
                }
            }
        }        
    }

    void OnClickShowGirl()
    {
        if (null == IGameUI<UITalkTips>.Instance(false))
        {
            // Wraps the tip number back to 1 after 3, so the keys cycle through TIPS1, TIPS2,
            // TIPS3.
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1u : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("LIPINMA_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            // Makes the next OnUpdate, once the current animation completes, start a special
            // animation straight away.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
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
