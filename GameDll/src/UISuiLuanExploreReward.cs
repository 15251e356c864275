/*
 * Shows the rewards of one exploration event and sends a claim for them. ShowReward stores the
 * event ID and fills the list with one icon and count per reward. The get button sends that stored
 * ID through SuiLuanManager, and the close button closes the screen.
 */
using UnityEngine;

/// <summary>
/// 事件授奖奖励界面
/// </summary>
internal class UISuiLuanExploreReward : IGameUI<UISuiLuanExploreReward>
{
    private UIPanel m_uiPanel = null; //資源面板
    private UIList m_listReward = null; //事件奖品列表
    private uint m_nEventID = 0; //当前事件的ID
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_explore_reward.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_get", OnClickGet);
        m_listReward = (UIList)m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {

    }
    private void OnClickClose()
    {
        Close(false);
    }
    /// <summary>
    /// 点击领取按钮
    /// </summary>
    private void OnClickGet()
    {
        // Sends the ID from the last ShowReward call, or 0 if none has been made yet.
        SuiLuanManager.SendTSXYGetEncMsg(m_nEventID);
    }
    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="nID">事件ID</param>
    internal void ShowReward(uint nID)
    {
        // The ID is stored even when the event is not found, in which case the list keeps its
        // earlier lines. Rewards whose item lookup returns null get no line.
        m_nEventID = nID;
        TSXYEncEvent pEvent = SuiLuanManager.GetTSXYEncEvent(nID);
        if (pEvent != null)
        {
            m_listReward.Clear();
            for (int i = 0; i < pEvent.reward.Count; ++i)
            {
                Item.Config pData = RewardManager.GetRewardItem((RewardManager.ERewardType)pEvent.reward[i].RewardType, pEvent.reward[i].defineid);
                if (pData != null)
                {
                    UIList.Element pElement = m_listReward.AddLine(0);
                    UIIcon pIcon = (UIIcon)pElement.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIText pText = (UIText)pElement.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);
                    pIcon.LoadItem(pData);
                    pText.SetText("x" + GameCommon.changeWan(pEvent.reward[i].count, 100));
                }
            }
            m_listReward.AdjustSize();
        }
    }
}
