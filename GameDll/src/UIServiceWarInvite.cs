/*
 * Shows the arena invite popup with the player's own 3D model and name, the inviting server and
 * rank, and a countdown first to the arena start and then to its end.
 * ServiceWarManager.OnGetInvite opens it and then calls ShowInvite. The countdown offsets are
 * taken from the manager's arena times when the window is created, and OnUpdate counts them down
 * each frame.
 */
using System;
using System.Text;
using UnityEngine;

class UIServiceWarInvite : IGameUI<UIServiceWarInvite>
{
    UIPanel m_uiPanel = null;
    UIObject3D m_objPlayer = null;
    UIText m_txtInvite = null;
    UIText m_txtName = null;
    UIText m_txtService = null;
    UIText m_txtRank = null;
    UIText m_txtTime = null;
    UIText m_txtTips = null;
    /// <summary>
    /// Seconds left until the arena starts and ends, measured once in OnCreate and then reduced by
    /// frame time. Each is negative if that moment had already passed.
    /// </summary>
    double m_fBeginfTime = 0;
    double m_fOverTime = 0;

    /// <summary>
    /// 创建开始
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_invite.xml");
        m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(OnButtonClose);

        m_objPlayer = (UIObject3D)m_uiPanel.GetObject("3d_player", UIObject.UIObjectType.Object3D);
        m_objPlayer.Load(RoleInfo.m_uRenderID, true, 0);
        m_objPlayer.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));

        m_txtInvite = (UIText)m_uiPanel.GetObject("txt_invite", UIObject.UIObjectType.Text);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtService = (UIText)m_uiPanel.GetObject("txt_service", UIObject.UIObjectType.Text);
        m_txtRank = (UIText)m_uiPanel.GetObject("txt_rank", UIObject.UIObjectType.Text);
        m_txtTime = (UIText)m_uiPanel.GetObject("txt_time", UIObject.UIObjectType.Text);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_txtTime.SetText("");

        double nowTime = RoleInfo.getServerTimeNow();
        m_fOverTime = ServiceWarManager.m_nArenaEndTime - nowTime;
        m_fBeginfTime = ServiceWarManager.m_nArenaBeginTime - nowTime;

        // Requests the win-streak reward record; the reply is handled by
        // ServiceWarManager.OnGetWinEncRecord, not by this window.
        ServiceWarManager.GetWinEncRecord();
    }

    /// <summary>
    /// 关闭回调
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    internal override void OnUpdate()
    {
        if ( m_txtTips != null )
        {
            // PingPong over Time.time fades the tips text between fully clear and fully opaque,
            // taking one second in each direction.
            m_txtTips.SetFontAlpha( Mathf.PingPong( Time.time , 1f ) );
        }

        // The start countdown runs first; once it reaches zero or below, the end countdown takes
        // over, and when both are spent the text keeps its last value. The uint cast drops
        // fractions, so 59.7 seconds shows as 59.
        if (m_fBeginfTime > 0)
        {
            m_txtTime.SetText(StringManager.GetString("SERVICE_WAR_BEGIN_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)m_fBeginfTime));
            m_fBeginfTime -= Time.deltaTime;
        }
        else if (m_fOverTime > 0)
        {
            m_txtTime.SetText(StringManager.GetString("SERVICE_WAR_END_TIME") + ":#c22f400" + GameCommon.ChangeTime((uint)m_fOverTime));
            m_fOverTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 按下确定按钮
    /// </summary>
    void OnButtonClose()
    {
        Close(false);
    }

    /// <summary>
    /// 显示邀请
    /// </summary>
    internal void ShowInvite(uint uType, uint uRank, string strService)
    {
        // Types 1 and 2 match the two branches in OnGetInvite. Any other type leaves the invite
        // and rank text unchanged, while the name and server are still set.
        if (uType == 1)
        {
            m_txtInvite.SetText(String.Format(StringManager.GetString("SERVICE_WAR_INVITE1"), strService, uRank));
            m_txtRank.SetText(StringManager.GetString("ARENA") + String.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), uRank));
        }
        else if (uType == 2)
        {
            m_txtInvite.SetText(String.Format(StringManager.GetString("SERVICE_WAR_INVITE2"), uRank));
            m_txtRank.SetText(StringManager.GetString("SERVICE_WAR_WAR1") + String.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), uRank));
        }

        m_txtName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality));
        m_txtService.SetText(strService);
    }
}
