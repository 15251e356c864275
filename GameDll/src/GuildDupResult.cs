/*
 * Result screen after an attack on the guild dungeon. OnCreate builds the panel, loads the
 * player's model with the win animation and plays the victory sound. ShowBattleResult fills damage
 * and contribution from the server reply, and forwards the damage to BattleTop if it is open.
 * Tapping calls OnClickExit, which stops the battle and closes the screen once the time stamp set
 * by OnUpdate is more than two seconds old.
 */
using System;
using UnityEngine;

/// <summary>
/// 军团副本射击结果界面
/// </summary>
class GuildDupResult : IGameUI<GuildDupResult>
{
    private UIPanel m_uiPanel = null;
    private UIProgress m_uiProgress = null;
    private UIText m_TextLevel = null;
    private UIText m_damageNum = null;
    private UIText m_gongxunNum = null;

    private UIText m_lastAtk = null;
    private UIText m_killer = null;

    /// <summary>
    /// Starts at -1; OnUpdate moves it to 0 on the first frame and to the game time on the second,
    /// and OnClickExit measures from it.
    /// </summary>
    float m_fStartTime = -1.0f;

    // ------------------------------------------------------------------------------
    protected override void OnCreate()
    {
        // 创建UI
        m_uiPanel = UIManager.CreatePanel("ui/guild_result.xml");

        // 获取控件
        m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao");
        m_damageNum = (UIText)m_uiPanel.GetObject("damage_num");
        m_gongxunNum = (UIText)m_uiPanel.GetObject("gonxian_num");

        m_lastAtk = (UIText)m_uiPanel.GetObject("lastatk");
        m_killer = (UIText)m_uiPanel.GetObject("killername");

        // 创建角色模型
        UIObject3D ObjectRole3D = (UIObject3D)m_uiPanel.GetObject("juesemoxing");
        ObjectRole3D.m_bChangeAnim = false;
        ObjectRole3D.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true, 0);
        // The init animation is only set when the model's render instance was created.
        if (ObjectRole3D.m_RenderInstance != null)
        {
             ObjectRole3D.m_strInitAnimName = "win";
        }

        // 点击退出
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
    }

    // ------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    // ------------------------------------------------------------------------------
    internal override void OnUpdate()
    {
        if (m_fStartTime < 0.0f)
        {
            m_fStartTime = 0.0f;
        }
        else if (m_fStartTime == 0.0f)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }
    }

    internal void ShowBattleResult(SC_FactionDupStartAtkRet msg)
    {
        m_damageNum.SetText(GameCommon.changeWan(msg.thehurt, 100));

        //传战斗造成的伤害给战斗上方界面
        if (IGameUI<BattleTop>.Instance(false) != null)
        {
            IGameUI<BattleTop>.Instance(false).SetGuildHurtInfo(msg.thehurt, true, msg.getjtgx);
        }

        // On the last hit the contribution text adds a bonus figure: the third '-'-separated field
        // of the current dungeon's m_atkgetgx, followed by ')'.
        if (msg.islastatk == 1)
        {
            GuildConfig.GuildDupData data = GuildConfig.GetDupData(GuildManager.m_stageDetail.dupid);
            var args = data.m_atkgetgx.Split('-');

            m_lastAtk.SetVisible(true);
            m_killer.SetText(RoleInfo.m_strName);                    
            m_gongxunNum.SetText(msg.getjtgx.ToString() + StringManager.GetString("GUILD_RESULT_TIP")
                                   + args[2] + ")");
        }
        else
        {
            // Otherwise both last-attack labels are hidden and only the contribution number is
            // shown.
            m_gongxunNum.SetText(msg.getjtgx.ToString());
            m_lastAtk.SetVisible(false);
            m_killer.SetVisible(false);
        }
    }

    // ------------------------------------------------------------------------------
    void OnClickExit()
    {
        // Taps within two seconds of the recorded time are ignored.
        if(GameRoot.m_fTimeSinceGameStart - m_fStartTime > 2.0f)
        {
            BattleManager.Stop();
            IGameUI<GuildDupResult>.Close(false);
        }
    }
}
