/// <summary>
/// Decides what follows a main-city tip check: for TYPE1 and TYPE2, when login-show data exists and
/// this is the first load, the matching callback is handed to the ActivityLoginShow panel,
/// otherwise it runs at once; TYPE0 does nothing. Both callbacks refresh the guide list, and the
/// TYPE1 one also asks MainTop to show its outline or guide.
/// </summary>
enum MAINCITYMANAGE
{
    MAINCITYMANAGE_TYPE0 = 0,
    MAINCITYMANAGE_TYPE1 = 1,
    MAINCITYMANAGE_TYPE2 = 2
}

internal static class MainCityManage
{

    /**
     * 功能 查询剧情提示
     * @param type=1   查询剧情是否触发结束，然后显示相关按钮
     */
    internal static void JudgeMainCityTips(MAINCITYMANAGE type)
    {
        switch (type)
        {
            case MAINCITYMANAGE.MAINCITYMANAGE_TYPE0:
                {
                 }
                break;
            case MAINCITYMANAGE.MAINCITYMANAGE_TYPE1:
                {
                        // m_bFirstLoad limits the panel to the first load; later calls refresh the
                        // guide list directly.
                        if (ActivityManage.m_LoginShowData != null && UILoading.m_bFirstLoad)
                        {
                            IGameUI<ActivityLoginShow>.Instance(true).SetPanelData(ActivityLoginShowCallBack);
                        }
                        else { 
                            ActivityLoginShowCallBack();
                        }
                }
                break;
            case MAINCITYMANAGE.MAINCITYMANAGE_TYPE2:
                {
                    if (ActivityManage.m_LoginShowData != null && UILoading.m_bFirstLoad)
                        {
                        IGameUI<ActivityLoginShow>.Instance(true).SetPanelData(ActivityLoginShowCallBack1);
                    }
                    else{ 
                        ActivityLoginShowCallBack1();
                    }
                 }
                break;
        }
    }

    internal static void Init()
    {
    }

    /// <summary>
    /// True under the same condition that routes TYPE1 and TYPE2 through the ActivityLoginShow
    /// panel.
    /// </summary>
    internal static bool JudgeMainCityTIpsHideGuide()
    {
        bool returnBool = false;
        if (ActivityManage.m_LoginShowData != null && UILoading.m_bFirstLoad)
        {
            returnBool = true;
        }
        return returnBool;
    }
    internal static void ActivityLoginShowCallBack()
    {
        RoleDuplicate.UpdateGuideList();
        // Skipped when Instance(false) returns no MainTop.
        if (IGameUI<MainTop>.Instance(false) != null)
            IGameUI<MainTop>.Instance(false).ShowOutLineOrGuid();
    }
    internal static void ActivityLoginShowCallBack1()
    {
        RoleDuplicate.UpdateGuideList();
    }
}
