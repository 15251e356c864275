/*
 * Shows the monthly fund activity window. On creation it either hands off to the fund award window
 * or builds its own panel with a title effect. dealDataList binds the two buttons and reloads the
 * title image, and setActivityId stores an id before calling it again. Closing this window also
 * closes an open award window.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 月基金活动界面
/// </summary>
class ActivityYuejijin : IGameUI<ActivityYuejijin>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Static, so the image stored by setRedImg is shared by every instance of this window.
    /// </summary>
    internal static UIImage m_red_Img = null;
    bool m_red_bool = false;
    uint m_Record_ActivityId = 0;
    uint m_nShowWordIndex = 1;
    float m_fActionTime = 0f;
    bool m_bNextSpecial = false;
    string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };


    protected override void OnCreate()
    {
        // When the fund is already open (isOpen1 == 1), the award window opens instead and no
        // panel is built, which leaves m_uiPanel null.
        if (ActivityManage.m_MonthFundData != null && ActivityManage.m_MonthFundData.isOpen1 == 1)
        {
           IGameUI<ActivityYuejijinAward>.Instance(true);
           return;
        }
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityYuejijinMain.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect");
        title_Effect.LoadUIEffect(71, 0.0f);
        dealDataList(ActivityManage.m_ActivityDataList);
    }
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {

        //去充值按钮响应函数
        UIButton button_Go = (UIButton)m_uiPanel.GetObject("button_Go");
        button_Go.m_pCallBack = delegate { OnBtnChongzhiGo(); };
        //查看领取按钮响应函数
        UIButton button_ShowAward = (UIButton)m_uiPanel.GetObject("button_ShowAward");
        button_ShowAward.m_pCallBack = delegate { OnBtnShowAward(); };
        UIImage title = (UIImage)m_uiPanel.GetObject("title");
        // Loads the title of each config entry whose defineid matches the selected activity
        // button; if several entries match, the last one wins.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title, false);
            }
        }
    }
    private void OnBtnChongzhiGo()
    {
        PayManager.RequestItemList();
    }
    private void OnBtnShowAward()
    {
        IGameUI<ActivityYuejijinAward>.Instance(true);
    }
    internal override void OnUpdate()
    {
    }


    protected override void OnDestroy()
    {
        // Null when OnCreate took the award-window branch.
        if (m_uiPanel != null)
        {
            m_uiPanel.Destroy();
        }

        if (IGameUI<ActivityYuejijinAward>.Instance(false) != null)
        {
            IGameUI<ActivityYuejijinAward>.Instance(false).OnClickClose();
        }
    }
}
