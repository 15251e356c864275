/*
 * Shows a short stage-pass overlay: on creation it hides the pass image, records the start time
 * and plays a sound effect, and OnUpdate drives a timed scale animation from that time. The image
 * appears after one second, and the panel closes itself after three seconds or through the space
 * callback.
 */
using UnityEngine;

internal class  BattlePass : IGameUI<BattlePass>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_pass.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
        m_effectLifeStone = (UIObject3D)m_uiPanel.GetObject("effect_life_stone", UIObject.UIObjectType.Object3D);
        m_imagePass = (UIImage)m_uiPanel.GetObject("image_pass", UIObject.UIObjectType.Image);

        m_imagePass.SetVisible(false);

        m_fTime = GameRoot.m_fTimeSinceGameStart;
        AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {
        // Scale curve by elapsed seconds: from 6 down to 1 between 1.0 and 1.2 (1.1 gives 1 + 5 *
        // 0.1 / 0.2 = 3.5), then a dip to 0.9 at 1.3, back to 1 at 1.4, and 1 from then on.
        float curTime = GameRoot.m_fTimeSinceGameStart - m_fTime;
        if (curTime > 3)
        {
            IGameUI<BattlePass>.Close(true);
        }

        if (curTime > 1)
        {
            if (curTime < 1.2f)
                m_fScale = 1 + 5 * (1.2f - curTime) / 0.2f;
            else if (curTime < 1.3f)
                m_fScale = 1 - (curTime - 1.2f);
            else if (curTime < 1.4f)
                m_fScale = 0.9f + (curTime - 1.3f);
            else
                m_fScale = 1;
            m_imagePass.m_bVisible = true;
            m_imagePass.SetScale(m_fScale);
        }
    }

    private void OnClickClose()
    {
        IGameUI<BattlePass>.Close(true);
    }

    private UIPanel m_uiPanel = null;
    private UIObject3D m_effectLifeStone = null;
    private UIImage m_imagePass = null;
    private float m_fScale = 0;
    private float m_fTime = 0;
}
