/*
 * Creates its panel when built and offers the same entry points as the other activity pages.
 * dealDataList and setRedImg leave the panel unchanged, so the page shows the layout loaded from
 * its panel file.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityJBCH : IGameUI<ActivityJBCH>
{
    private UIPanel m_uiPanel = null;
    private uint m_Record_ActivityId = 0;

    internal uint m_Activity_Type = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityjuebanchenghao.xml");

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
    }

    internal override void OnUpdate()
    {

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
