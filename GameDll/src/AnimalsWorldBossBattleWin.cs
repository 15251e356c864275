/*
 * Shows the world-boss victory screen: the player's 3D model with its title effect and a win
 * animation, three reward labels and a victory sound. ShowAnimalsWorldBossResult stores the result
 * and starts a one-second timer. OnUpdate then counts the three reward numbers up from zero to
 * their full values. OnUpdate also starts a clock on its second call and reveals the continue hint
 * after 1.5 seconds. The same 1.5-second gate decides whether the panel's space callback stops the
 * battle and closes the window.
 */
using UnityEngine;

class AnimalsWorldBossBattleWin : IGameUI<AnimalsWorldBossBattleWin>
{
    private UIPanel m_uiPanel = null;

    private UIText m_zuanShi = null;
    private UIText m_rongYu = null;
    private UIText m_junGong = null;
    private UIText m_zuanShi_tips = null;
    private UIText m_rongYu_tips = null;
    private UIText m_junGong_tips = null;
    private UIText m_jixu = null;

    /// <summary>
    /// Three states: -1 before the first update, 0 for one update, then the game time at which the
    /// 1.5-second delay starts.
    /// </summary>
    private float m_fStartTime = -1f;//开始时间
    SC_MBossQuestPkRet m_resultData = null;//世界boss战斗结果信息
    /// <summary>
    /// Seconds left in the reward count-up; 0 means idle.
    /// </summary>
    private float m_leftTime = 0f;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/worldbossbattleAnimalswin.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        UIObject3D obj3d = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        obj3d.m_bChangeAnim = false;
        obj3d.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true);
        obj3d.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
        if(obj3d.m_RenderInstance != null)
          obj3d.m_strInitAnimName = "win";

        m_zuanShi = (UIText)m_uiPanel.GetObject("zanshi_num", UIObject.UIObjectType.Text);
        m_rongYu = (UIText)m_uiPanel.GetObject("rongyu_num", UIObject.UIObjectType.Text);
        m_junGong = (UIText)m_uiPanel.GetObject("jungong_num", UIObject.UIObjectType.Text);
        m_zuanShi_tips = (UIText)m_uiPanel.GetObject("zanshi", UIObject.UIObjectType.Text);
        m_rongYu_tips = (UIText)m_uiPanel.GetObject("rongyu", UIObject.UIObjectType.Text);
        m_junGong_tips = (UIText)m_uiPanel.GetObject("jungong", UIObject.UIObjectType.Text);
        m_jixu = (UIText)m_uiPanel.GetObject("dianjiejixu", UIObject.UIObjectType.Text);
        if (m_zuanShi == null && m_rongYu == null && m_junGong == null && m_zuanShi_tips == null && m_rongYu_tips == null && m_junGong_tips ==null && m_jixu ==null)
        {
            Debug.Log("ui/battleAnimalswin.xml is error");
            return;
        }
        m_junGong_tips.SetText(StringManager.GetString("WORLDBOSS_27"));
        m_rongYu_tips.SetText(StringManager.GetString("WORLDBOSS_28"));
        m_zuanShi_tips.SetText(StringManager.GetString("WORLDBOSS_26"));
        m_jixu.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));
        m_jixu.SetVisible(false);

        //播放 胜利音效
        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        // The first update only moves the sentinel from -1 to 0, so the clock is taken on the
        // second update.
        if (m_fStartTime < 0f)
        {
            m_fStartTime = 0f;
            return;
        }
        if (m_fStartTime == 0)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }
        if (m_fStartTime > 0f && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
        {
            m_jixu.SetVisible(true);
        }
        // The countdown runs only after ShowAnimalsWorldBossResult; clamping to 0 makes the last
        // SetValueByTime call show the full values and stops further updates.
        if (m_leftTime > 0f)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTime <= 0f)
            {
                m_leftTime = 0f; 
            }
            SetValueByTime(m_leftTime);
        }
    }
    void OnClickExit()
    {
        // Exit is ignored until the continue hint has appeared, using the same 1.5-second test as
        // OnUpdate.
        if (m_fStartTime > 0f && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
        {
            BattleManager.Stop();
            IGameUI<AnimalsWorldBossBattleWin>.Close();
        }
    }


    internal void ShowAnimalsWorldBossResult(SC_MBossQuestPkRet resultData)
    {
        m_resultData = resultData;
        // One second of count-up; OnUpdate reads m_resultData from this call on.
        m_leftTime = 1.0f;
    }
    void SetValueByTime(float time)
    {
        // The ratio runs from 0 to 1 as time falls from 1 to 0. For example, time 0.25 gives 0.75,
        // so giveunbind 200 shows 150, truncated by the uint cast.
        float timeBi = (1f - time) / 1f;
        uint zhuangshiValue = (uint)(m_resultData.giveunbind * timeBi);
        uint rongyuValue = (uint)(m_resultData.giverongyu * timeBi);
        uint junGongValue = (uint)(m_resultData.givezg * timeBi);
        m_zuanShi.SetText(GameCommon.changeWan(zhuangshiValue,100));
        m_rongYu.SetText(GameCommon.changeWan(rongyuValue,100));
        m_junGong.SetText(GameCommon.changeWan(junGongValue,100));
    }
}
