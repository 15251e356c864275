/*
 * Shows the rewards of one lucky chest and lets the player claim it. OnCreate loads the panel and
 * hides the three item slots. ShowReward fills one slot per reward entry, sets the claim button
 * state, and stores the box index and the parsed entries. A click on the claim button sends the
 * box index to the server. OnGetRewardRet marks the box as claimed, shows the gained items and
 * refreshes two other panels if they are open. ShowReward must run before either of these, since
 * both read the state it stores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ExtraRewardBox 类
/// </summary>
class ExtraRewardBox : IGameUI<ExtraRewardBox>
{
    private int m_boxIdx = -1;
    //页面
    private UIPanel m_uiPanel = null;
    private UIText m_title = null;
    private UIText m_tips = null;
    private UIButton m_lingqu = null;
    private UIText m_lingquTxt = null;
    private UIText m_yiLingqu = null;

    /// <summary>
    /// There is one slot per reward, and the panel holds three, so the reward string may list at
    /// most three entries.
    /// </summary>
    private UIIcon[] m_itemIcon = new UIIcon[3];
    private UIText[] m_itemName = new UIText[3];
    private UIText[] m_itemNum = new UIText[3];
    private string[] m_awardsIdInfo = null;
    //创建UI
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqmdjrewardbox.xml");
        m_title = (UIText)m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text);
        m_tips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_lingqu = (UIButton)m_uiPanel.GetObject("btn_lingqu", UIObject.UIObjectType.Button);
        m_lingquTxt = (UIText)m_uiPanel.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
        m_yiLingqu = (UIText)m_uiPanel.GetObject("txt_yilingqu", UIObject.UIObjectType.Text);

        for(int i=0; i<3; ++i)
        {

            m_itemIcon[i] = (UIIcon)m_uiPanel.GetObject("icon_item"+i, UIObject.UIObjectType.Icon);
            m_itemName[i] = (UIText)m_uiPanel.GetObject("text_item" + i, UIObject.UIObjectType.Text);
            m_itemNum[i] = (UIText)m_uiPanel.GetObject("text_num"+i, UIObject.UIObjectType.Text);
            m_itemIcon[i].SetVisible(false);
            m_itemName[i].SetVisible(false);
            m_itemNum[i].SetVisible(false);
        }

        m_uiPanel.SetCallBack("btnclose", OnClickClose);


    }

    internal void ShowReward(FormationActConfig.LuckyChestData rewardData, bool canLinqu, bool yiLingqu, int boxIdx)
    {
        //显示物品
        string awardIds = rewardData.m_reward;
        Item.Config rewardItem = null;

        // Entries are split on ';' and each one reads 'type-id-count'. For "1-1001-5;2-30-1", slot
        // 0 shows the item of type 1 and id 1001 with "x5", slot 1 shows type 2 and id 30 with
        // "x1", and slot 2 stays hidden.
        string[] awardIdInfo = awardIds.Split(';');
        for (int i = 0; i < awardIdInfo.Length; ++i)
        {
            string[] info = awardIdInfo[i].Split('-');
            uint rewardType = System.Convert.ToUInt32(info[0]);
            uint rewardId = System.Convert.ToUInt32(info[1]);
            uint rewardNum = System.Convert.ToUInt32(info[2]);

            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
            m_itemIcon[i].LoadItem(rewardItem);
            m_itemName[i].SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));
            m_itemNum[i].SetText("x" + rewardNum.ToString());

            Item.Config trewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
            // Each loop pass has its own trewardItem, so every icon's click handler opens the info
            // for its own item, not the last one.
            int nIndex = i;
            m_itemIcon[nIndex].m_pCallBack = ()=>
            {
                ShowItemInfo(trewardItem);
            };
            m_itemIcon[i].SetVisible(true);
            m_itemName[i].SetVisible(true);
            m_itemNum[i].SetVisible(true);
        }

        m_tips.SetText(StringManager.GetString("LOTTERYTIMES_TO") + rewardData.m_nTimes.ToString() + StringManager.GetString("PRAY_DZBJDXX"));
        m_title.SetText(StringManager.GetString("PRAY_ZBBX"));

        // A claimed box wins over availability: it hides the button and its text and shows the
        // claimed label. Otherwise an unclaimable box only puts the button in state 2.
        m_yiLingqu.SetVisible(false);
        if(yiLingqu)
        {
            m_lingqu.SetVisible(false);
            m_lingquTxt.SetVisible(false);
            m_yiLingqu.SetVisible(true);
        }
        else if(canLinqu == false)
        {
            m_lingqu.SetState(2);
        }


        //领取事件
        m_boxIdx = boxIdx;
        // The box index and the parsed entries are kept for OnClickLingqu and OnGetRewardRet. The
        // index is 1-based, since OnGetRewardRet subtracts one before indexing the status array.
        m_lingqu.m_pCallBack = OnClickLingqu;
        m_awardsIdInfo = awardIdInfo;
    }

    /// <summary>
    /// 显示物品信息
    /// </summary>
    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem); 
    }

    //获取奖励回调
    internal void OnGetRewardRet()
    {
        //刷新数据
        QmdjManager.m_luckyChestStatus[m_boxIdx - 1] = 2; //已领取

        //显示物品
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        // Rebuilds the gained list from the entries saved by ShowReward, using the same
        // type-id-count layout, with the type narrowed to a byte.
        for (int i = 0; i < m_awardsIdInfo.Length; ++i)
        {
            string[] info = m_awardsIdInfo[i].Split('-');
            var reward = new UIGetRewards.RewardInfo();
            reward.itemtype = (byte)System.Convert.ToUInt32(info[0]);
            reward.id = System.Convert.ToUInt32(info[1]);
            reward.num = System.Convert.ToUInt32(info[2]);

            rewards.Add(reward);
        }
        UIGetRewards.ShowResult(rewards);
        // Each dependent panel is refreshed only when Instance(false) returns one.
        if (IGameUI<UIQimenmain>.Instance(false) != null)
        {
            IGameUI<UIQimenmain>.Instance(false).UpdateProBox();
        }
        if (IGameUI<UILottery>.Instance(false) != null)
        {
            IGameUI<UILottery>.Instance(false).UpdateProBox();
        }
    }


    //销毁UI
    protected override void OnDestroy()
    {
        //销毁面板
        m_uiPanel.Destroy();


    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    void OnClickClose()
    {
        Close(true);
    }

    /// <summary>
    /// 领取
    /// </summary>
    void OnClickLingqu()
    {
        CS_FormationActLuckyChest send = new CS_FormationActLuckyChest();
        // Sends the 1-based box index stored by ShowReward, narrowed to a byte.
        send.index = (byte)m_boxIdx;
        Network.Send(send);
    }

}
