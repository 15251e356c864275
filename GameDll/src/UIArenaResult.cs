/*
 * Shows the arena rank-up result: the new rank, the places gained and the diamond reward. It
 * closes on a tap or after 3 s. Both paths run OnClickClose, which stores the current rank as the
 * old rank and, when ShowResult has supplied both players, opens UIArenaRankChange with them, so
 * the two screens play in sequence.
 */
using Protocol;
using System;
using UnityEngine;

class UIArenaResult :IGameUI<UIArenaResult>
{
    const float  m_fCloseTime = 3f;

    protected override void OnCreate()
    {
        // 创建UI
        m_uiPanel = UIManager.CreatePanel("ui/uiarenaresult.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        AudioManager.Play("audio/yinxiao_xinzhangjie.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        m_fTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_fTime > m_fCloseTime)
        {
            OnClickClose();
        }
    }
    
    private void OnClickClose()
    {
        ArenaManager.m_nOldRank = ArenaManager.m_nCurRank;
        if (m_SelfInfo != null && m_TargetInfo != null)
            IGameUI<UIArenaRankChange>.Instance().ShowResult(m_SelfInfo, m_TargetInfo);

        UIArenaResult.Close(false);
    }

    internal void ShowResult(ArenaPlayerInfo selfInfo, ArenaPlayerInfo targetInfo)
    {
        m_SelfInfo = selfInfo;
        m_TargetInfo = targetInfo;

        UIText txt_cur_rank = (UIText)m_uiPanel.GetObject("txt_cur_rank", UIObject.UIObjectType.Text);
        txt_cur_rank.SetText(string.Format(StringManager.GetString("ARENA_RANK_UP_TO"), selfInfo.Rank));

        txt_cur_rank = (UIText)m_uiPanel.GetObject("txt_add_rank", UIObject.UIObjectType.Text);
        // Places gained is the target's rank minus the player's own; with ranks 50 and 30 it shows
        // 20.
        txt_cur_rank.SetText(string.Format(StringManager.GetString("ARENA_RANK_UP_ADD"), targetInfo.Rank - selfInfo.Rank));

        txt_cur_rank = (UIText)m_uiPanel.GetObject("txt_reward_title", UIObject.UIObjectType.Text);
        txt_cur_rank.SetText(StringManager.GetString("ARENA_RANK_UP_REWARD"));

        // Adds up the counts of every diamond-type reward and ignores other types, so entries of
        // 50 and 20 give 70. A total of zero hides the reward title, the icon and the amount.
        UInt32 nDiamod = 0;

        for (int i = 0; i < ArenaManager.m_RankChangeReward.Count; ++i)
        {
            if (ArenaManager.m_RankChangeReward[i].RewardType == (uint)RewardType.REWARD_TYPE_DIAMOND)
            {
                nDiamod += ArenaManager.m_RankChangeReward[i].Count;
            }
        }

        if (nDiamod != 0)
        {
            txt_cur_rank = (UIText)m_uiPanel.GetObject("txt_get_reward", UIObject.UIObjectType.Text);
            txt_cur_rank.SetText(nDiamod.ToString());
        }
        else
        {
            m_uiPanel.SetObjectVisible("txt_reward_title", false);
            m_uiPanel.SetObjectVisible("image_diamond", false);
            m_uiPanel.SetObjectVisible("txt_get_reward", false);
        }
    }

    //UI 相关 begin
    private UIPanel m_uiPanel = null;

    private float m_fTime = 0;

    private ArenaPlayerInfo m_SelfInfo = null;

    private ArenaPlayerInfo m_TargetInfo = null;
    //UI 相关 end
}
