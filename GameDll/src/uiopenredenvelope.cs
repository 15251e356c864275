/*
 * Pops up a red envelope panel that grows from nothing to full size and opacity over m_totalTime
 * seconds. Once it is fully grown, the player can open it to show the rewards given through
 * ShowReward in the reward results panel.
 */
using System.Collections.Generic;
using UnityEngine;

class UIOpenRedEnvelope : IGameUI<UIOpenRedEnvelope>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiopenredenvelope.xml");

        m_uiPanel.m_bExcluive = true;

        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiopenredenvelope.xml is error");
            return;
        }

        m_open = (UIButton)m_uiPanel.GetObject("open", UIObject.UIObjectType.Button);

        m_effect = (UIObject3D)m_uiPanel.GetObject("effect", UIObject.UIObjectType.Object3D);

        m_open.m_pCallBack = OnOpenClick;

        // Restarts the grow-in each time the panel is created.
        m_leftTime = m_totalTime;

        AudioManager.Play("audio/yinxiao_tishi1.wav.audio",false);

        m_uiPanel.m_vScale = new Vector3(0, 0, 0);
        m_uiPanel.AdjustForRotationCenter();
        m_effect.SetVisible(false);
    }
    
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    
    internal override void OnUpdate()
    {
        if (m_leftTime > 0)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if(m_leftTime <= 0)
            {
                m_leftTime = 0;
                m_effect.SetVisible(true);
            }

            // Fraction of the animation done, from 0 to 1; e.g. 0.15 s left of 0.3 gives 0.5.
            float fScale = (m_totalTime - m_leftTime) / m_totalTime;

            m_uiPanel.m_vScale = new Vector3(fScale, fScale, fScale);

            m_open.SetAlpha(fScale);

            // Queues the panel for a mesh rebuild on each frame of the animation.
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
    }


    internal void ShowReward(List<OneReward> reward)
    {
        m_reward = reward;
    }

    void OnOpenClick()
    {
        // Clicks are ignored until the grow-in has finished.
        if(m_leftTime > 0)
        {
            return;
        }

        Close();

        // Each OneReward is copied into a RewardInfo with its id, its type as a byte and its
        // count.
        List<UIGetRewards.RewardInfo> r = new List<UIGetRewards.RewardInfo>();
        for(int i = 0 ; i < m_reward.Count ;i++)
        {
            UIGetRewards.RewardInfo rr = new UIGetRewards.RewardInfo();
            rr.id = m_reward[i].defineid;
            rr.itemtype = (byte)m_reward[i].RewardType;
            rr.num = m_reward[i].count;
            r.Add(rr);
        }

        UIGetRewards.ShowResult(r); 
    }

    internal UIPanel m_uiPanel = null;

    UIButton m_open = null;

    List<OneReward> m_reward = new List<OneReward>();

    float m_totalTime = 0.3f;
    float m_leftTime = 0.0f;
    UIObject3D m_effect = null;
}
