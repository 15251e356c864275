/*
 * Builds an activity window: creates its panel from a layout file, docks the shared money bar
 * showing three money types onto that panel, and refreshes the ActivityXianshiDaoju page.
 */
using System.Collections.Generic;
using UnityEngine;

class ActivityXianshiMain : IGameUI<ActivityXianshiMain>
{
    internal static int m_xianshiType = 0;
    UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiXianshiMain.xml");

        List<UIMoneyInfoList.MoneyType> moneyList = new List<UIMoneyInfoList.MoneyType>();
        moneyList.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        moneyList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(moneyList, 450);

        // The bar is re-parented only after ShowMoneyInfo has set it up above.
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        IGameUI<ActivityXianshiDaoju>.Instance(true).refreshPage();
    }

   // 关闭按钮回调
    internal void OnClickClose()
    {
        Close(false);
    }

    internal override void OnUpdate()
    {
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
