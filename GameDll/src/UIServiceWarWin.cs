/*
 * Plays a victory screen: OnCreate builds the panel, hides almost everything and places the win
 * effect and its two title images, scaled up, at screen centre. A later call to ShowBattleResult
 * or ShowWin fills the texts, picks which objects stay hidden and starts the clock. OnUpdate then
 * runs a 1.2 second countdown that shrinks the title, slides the group back to its layout place
 * and reveals the rest with the player's role model. OnClickExit (the space callback) stops the
 * battle and closes the window, but only once NUM_ANIM_TIME seconds have passed since the Show
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



internal class UIServiceWarWin : IGameUI<UIServiceWarWin>
{
    /// <summary>
    /// Seconds from the ShowBattleResult or ShowWin call before OnUpdate stops and OnClickExit
    /// accepts a press; it is longer than the 1.2 second intro held in m_fShowWinTime.
    /// </summary>
    internal const float NUM_ANIM_TIME = 1.5f;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_win.xml");

        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        m_txtWinTimes = (UIText)m_uiPanel.GetObject("txt_win_times", UIObject.UIObjectType.Text);
        m_txtZhanPai = (UIText)m_uiPanel.GetObject("txt_zhanpai_num", UIObject.UIObjectType.Text);
        m_txtZhanGong = (UIText)m_uiPanel.GetObject("txt_zhangong_num", UIObject.UIObjectType.Text);
        m_txtRankPre = (UIText)m_uiPanel.GetObject("txt_rank_pre", UIObject.UIObjectType.Text);
        m_txtRankCur = (UIText)m_uiPanel.GetObject("txt_rank_cur", UIObject.UIObjectType.Text);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("obj3d_role", UIObject.UIObjectType.Object3D);

        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // The effect's layout position is saved as the place the intro ends, then the effect is
        // moved to screen centre at scale 1.5 for the intro's start.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // Each title image keeps its layout offset from the effect, so the three objects move as
        // one group by adding the offset to a single anchor point, here at the centre and later
        // during the slide.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x -= m_vWinInitPos.x;
        m_vWinOffSet1.y -= m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x -= m_vWinInitPos.x;
        m_vWinOffSet2.y -= m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        // Only the effect and the title background stay visible; the title image appears in
        // OnUpdate and the rest only on the final reveal frame.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg")
            {
                obj.SetVisible(false);
            }
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }
    protected override void OnDestroy()
    {
        // The rank change reward list is cleared whenever this window is destroyed.
        ArenaManager.m_RankChangeReward.Clear();
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Nothing runs until ShowBattleResult or ShowWin sets m_bStartShow.
        if (m_bStartShow)
        {
            if (m_fShowWinTime > 0)
            {
                m_fShowWinTime -= Time.deltaTime;
                float scale = 0;

                // From 1.2 to 1.0 seconds left nothing changes; from 1.0 to 0.8 the title image is
                // shown and shrinks, e.g. at 1.0 the scale is 5 * (0.2 / 0.4) + 1.5 = 4.0 and at
                // 0.8 it is 1.5.
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    scale = 5f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(scale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0)
                {
                    // The lerp factor 1 - t / 0.2 only runs from 0.5 to 1 in this 0.1 second
                    // window, so the group starts halfway to its layout place, scale goes from
                    // 1.25 to 1 and the mask alpha from 1.0 to 0.8.
                    Vector2 pos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - (m_fShowWinTime / 0.2f));
                    scale = Mathf.Lerp(m_fWinInitScale, 1, 1 - (m_fShowWinTime / 0.2f));
                    m_effectWin.SetWorldPosition(pos.x, pos.y);
                    m_effectWin.SetScale(scale);

                    m_ImageTongguan.SetWorldPosition(pos.x + m_vWinOffSet1.x, pos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(scale);
                    m_ImageTongguanBG.SetWorldPosition(pos.x + m_vWinOffSet2.x, pos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(scale);

                    m_uiPanel.m_MaskColor.a =scale*0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0)
                {
                    // Runs only on the frame whose decrement takes the timer below zero; later
                    // frames fail the outer test and go to the else branch. Every object not named
                    // in m_listHide is shown.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (obj != null && !m_listHide.Contains(obj.m_strName))
                        {
                            obj.SetVisible(true);
                        }
                    }

                    // Puts the group at its exact layout place and scale 1, since the slide frames
                    // stop short of factor 1.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1);
                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // Loads the model from the player's own renderer; the "win" start animation is
                    // set only if a render instance was created.
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    if (m_objRole.m_RenderInstance != null)
                        m_objRole.m_strInitAnimName = "win";
                }
            }
            else
            {
                if (m_fStartTime == 0)
                {
                    m_fStartTime = GameRoot.m_fTimeSinceGameStart;
                }
                // m_fTime is seconds since the Show call; once it passes NUM_ANIM_TIME, updates
                // stop.
                m_fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;

                if (m_fTime > NUM_ANIM_TIME)
                {
                    m_bStartShow = false;
                }
            }
        }
    }

    private void OnClickExit()
    {
        // A press before any Show call (start time 0) or within NUM_ANIM_TIME seconds of it is
        // ignored.
        if (m_fStartTime > 0 && (GameRoot.m_fTimeSinceGameStart - m_fStartTime) > NUM_ANIM_TIME)
        {
            BattleManager.Stop();
            Close();
        }
    }

    /// <summary>
    /// Shows battle counts and hides the rank rows; names are added to m_listHide without clearing
    /// it, so they stay hidden at the reveal.
    /// </summary>
    internal void ShowBattleResult(uint nWinTimes, uint nZhanPai, uint nZhanGong)
    {
        m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        m_bStartShow = true;
        m_listHide.Add("img_rank_title");
        m_listHide.Add("txt_rank_pre");
        m_listHide.Add("img_rank_jiantou");
        m_listHide.Add("txt_rank_cur");
        m_uiPanel.SetObjectVisible("img_rank_title", false);
        m_uiPanel.SetObjectVisible("txt_rank_pre", false);
        m_uiPanel.SetObjectVisible("img_rank_jiantou", false);
        m_uiPanel.SetObjectVisible("txt_rank_cur", false);

        m_txtWinTimes.SetText(nWinTimes.ToString());
        m_txtZhanPai.SetText(GameCommon.changeWan(nZhanPai));
        m_txtZhanGong.SetText(GameCommon.changeWan(nZhanGong));
    }

    /// <summary>
    /// Clears m_listHide first, so at the reveal only the battle-stat objects stay hidden and the
    /// rank rows appear.
    /// </summary>
    internal void ShowWin(uint nRankPre, uint nRankCur)
    {
        m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        m_bStartShow = true;
        m_listHide.Clear();
        m_listHide.Add("img_zhanpai_title");
        m_listHide.Add("img_zhanpai");
        m_listHide.Add("txt_zhanpai_num");
        m_listHide.Add("img_zhangong");
        m_listHide.Add("txt_zhangong_num");
        m_listHide.Add("img_win_times_title");
        m_listHide.Add("txt_win_times");
        m_uiPanel.SetObjectVisible("img_win_times_title", false);
        m_uiPanel.SetObjectVisible("txt_win_times", false);
        m_uiPanel.SetObjectVisible("img_zhanpai_title", false);
        m_uiPanel.SetObjectVisible("img_zhanpai", false);
        m_uiPanel.SetObjectVisible("txt_zhanpai_num", false);
        m_uiPanel.SetObjectVisible("img_zhangong", false);
        m_uiPanel.SetObjectVisible("txt_zhangong_num", false);
        m_uiPanel.SetObjectVisible("img_win_times_title", false);
        m_uiPanel.SetObjectVisible("txt_win_times", false);

        m_txtRankPre.SetText(nRankPre.ToString());
        m_txtRankCur.SetText(nRankCur.ToString());
    }

    UIPanel m_uiPanel = null;
    UIObject3D m_objRole = null;

    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;

    UIText m_txtWinTimes = null;
    UIText m_txtZhanPai = null;
    UIText m_txtZhanGong = null;
    UIText m_txtRankPre = null;
    UIText m_txtRankCur = null;

    bool m_bStartShow = false;
    float m_fTime = 0;
    /// <summary>
    /// Countdown in seconds driving the intro phases in OnUpdate.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    float m_fStartTime = 0;

    float m_fWinInitScale = 1.5f;
    Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Computed once from the UIManager screen size when the instance is built.
    /// </summary>
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;

    /// <summary>
    /// Object names the final reveal in OnUpdate leaves hidden.
    /// </summary>
    List<string> m_listHide = new List<string>();
}
