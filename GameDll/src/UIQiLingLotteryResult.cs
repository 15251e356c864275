/*
 * Reveals lottery rewards one at a time. ShowResult queues them, and OnUpdate shows the next one
 * every 0.4 seconds in the next of twelve icon slots, with UI clicks disabled until the queue
 * empties. Items above quality 4 get a second effect one interval later, tracked per slot in
 * m_fEffectDelayTimes. Closing through the panel's space callback also refreshes the role
 * duplicate guide list when guide 72 exists.
 */
using System.Collections.Generic;

internal class UIQiLingLotteryResult : IGameUI<UIQiLingLotteryResult>
{
    private const float INTERVAL_TIME = 0.4f;
    private const int MAX_ITEM_NUM = 12;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqiling_lottery_result.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        // All twelve slots start hidden, and ShowOneReward reveals them in order.
        for (int i = 0; i < MAX_ITEM_NUM; ++i)
        {
            m_iconItem[i] = m_uiPanel.GetObject("icon_item" + i, UIObject.UIObjectType.Icon) as UIIcon;
            m_txtName[i] = m_uiPanel.GetObject("txt_name" + i, UIObject.UIObjectType.Text) as UIText;
            m_txtNum[i] = m_uiPanel.GetObject("txt_num" + i, UIObject.UIObjectType.Text) as UIText;
            m_effect[i] = m_uiPanel.GetObject("effect_item" + i, UIObject.UIObjectType.Object3D) as UIObject3D;
            m_iconItem[i].SetVisible(false);
            m_txtName[i].SetVisible(false);
            m_txtNum[i].SetVisible(false);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartShow)
        {
            float passTime = GameRoot.m_fTimeSinceGameStart - m_fTime;
            // Once the interval passes, one queued reward is shown and the timer restarts. The
            // showing flag drops when the queue empties, which re-enables UI clicks below.
            if (passTime > INTERVAL_TIME)
            {
                if (m_AllEncList.Count > 0)
                {
                    ShowOneReward(m_AllEncList[0]);
                    m_AllEncList.RemoveAt(0);
                }

                m_fTime = GameRoot.m_fTimeSinceGameStart;
                m_bStartShow = m_AllEncList.Count > 0;
            }
        }

        for (int i = 0; i < m_fEffectDelayTimes.Length; ++i)
        {
            // A zero entry means no effect is pending for that slot; a set time fires once and is
            // then cleared.
            if(m_fEffectDelayTimes[i] > 0 && GameRoot.m_fTimeSinceGameStart > m_fEffectDelayTimes[i])
            {
                m_effect[i].LoadUIEffect(98, 0);
                m_fEffectDelayTimes[i] = 0;
            }
        }

        UIManager.m_bUIClickEnable = !m_bStartShow;
    }

    private void OnClickClose()
    {
        Close();
        if (GuideManager.GuideExist(72))
        {
            RoleDuplicate.UpdateGuideList();
        }
    }

    /// <summary>
    /// Every reward of type 73 is removed from enclist, which is the caller's own list. They are
    /// merged into one entry that sums their counts and keeps the other fields of the last such
    /// entry. That entry goes at the end, so counts 2 and 3 end the queue with one entry of 5.
    /// Rewards join whatever is still queued, while the slot index restarts at 0.
    /// </summary>
    internal void ShowResult(List<OneReward> enclist)
    {
        OneReward qiling = null;
        for (int i = enclist.Count - 1; i >= 0; --i)
        {
            if (enclist[i].RewardType == 73)//玩法专用的qiling消耗显示，与item重复
            {
                OneReward reward = enclist[i];
                if (qiling == null)
                {
                    qiling = new OneReward();
                    qiling.RewardType = reward.RewardType;
                    qiling.extinfo = reward.extinfo;
                    qiling.defineid = reward.defineid;
                    qiling.count = reward.count;
                }
                else
                {
                    qiling.count += reward.count;
                }

                enclist.RemoveAt(i);
            }
        }

        if(qiling != null)
            enclist.Add(qiling);
        m_AllEncList.AddRange(enclist);
        m_bStartShow = true;
        m_fTime = GameRoot.m_fTimeSinceGameStart;
        m_nIndex = 0;
    }

    void ShowOneReward(OneReward reward)
    {
        // Past twelve slots, or when the reward has no item config, the reward is consumed without
        // being shown. Only a shown reward advances m_nIndex.
        if (m_nIndex < MAX_ITEM_NUM)
        {
            Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)(int)reward.RewardType, reward.defineid);
            if (pItem != null)
            {
                m_iconItem[m_nIndex].SetVisible(true);
                m_txtNum[m_nIndex].SetVisible(true);
                m_txtName[m_nIndex].SetVisible(true);
                m_iconItem[m_nIndex].LoadItem(pItem, true);
                m_txtNum[m_nIndex].SetText("x" + GameCommon.changeWan(reward.count, 100));
                m_txtName[m_nIndex].SetText(GameCommon.GetQualityColor(pItem.m_strName, pItem.m_uQuality));
                m_effect[m_nIndex].LoadUIEffect(100, 0);
                if(pItem.m_uQuality > 4)
                {
                    m_fEffectDelayTimes[m_nIndex] = GameRoot.m_fTimeSinceGameStart + INTERVAL_TIME;
                }
                AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
                m_nIndex++;
            }
        }
    }

    private UIPanel m_uiPanel = null;
    private UIIcon[] m_iconItem = new UIIcon[MAX_ITEM_NUM];
    private UIText[] m_txtName = new UIText[MAX_ITEM_NUM];
    private UIText[] m_txtNum = new UIText[MAX_ITEM_NUM];
    private UIObject3D[] m_effect = new UIObject3D[MAX_ITEM_NUM];
    private List<OneReward> m_AllEncList = new List<OneReward>();
    private int m_nIndex = 0;
    private bool m_bStartShow = false;
    private float m_fTime = 0f;
    private float[] m_fEffectDelayTimes = new float[MAX_ITEM_NUM];
}
