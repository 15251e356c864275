/*
 * Opens a panel from ui/uiGetXuanShangFail.xml that closes both from its close button and from the
 * panel's space callback.
 */
using UnityEngine;

/// <summary>
/// 领取悬赏任务奖励之后的界面
/// </summary>
class uiXuanShangRWFail : IGameUI<uiXuanShangRWFail>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiGetXuanShangFail.xml");
        {
            // The close button is bound by name, with TypeMax as the object type.
            m_uiPanel.SetCallBack("button_Close", onClickClose, UIObject.UIObjectType.TypeMax);
        }

        m_uiPanel.m_SpaceCallBack = onClickClose;
    }

    /// <summary>
    /// Shows the given reward item in the item info layer.
    /// </summary>
    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }

    internal void onClickClose()
    {
        IGameUI<uiXuanShangRWFail>.Close();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    UIPanel m_uiPanel = null;
};
