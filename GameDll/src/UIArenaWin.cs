/*
 * Drives the arena victory panel. OnCreate records the layout position of the "cbeffect" win
 * effect, moves it and the two "tongguan" images to screen centre at scale 1.5 while keeping their
 * relative offsets, and hides everything else. ShowBattleResult supplies the rewards and starts
 * the show. OnUpdate then counts m_fShowWinTime down through the win animation, reveals the panel,
 * and counts the rewards up over NUM_ANIM_TIME while the exp bar refills. The space callback only
 * exits after that count, and OnDestroy clears ArenaManager.m_RankChangeReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class UIArenaWin : IGameUI<UIArenaWin>
{
    private UIPanel m_uiPanel = null;
    private UIText[] m_txtRewards = new UIText[3];
    private UIProgress m_proExp = null;
    private UIText m_txtLevel = null;
    private UIText m_txtTarget = null;
    private UIText m_txtCurRank = null;
    private UIText m_txtOldRank = null;
    private UIText m_jtAddText = null;
    private UIText m_txtDiamond = null;
    private UIText m_txtOtherReward = null;
    List<Arena_CardReward> m_cardreward = new List<Arena_CardReward>();//卡牌奖励

    /// <summary>
    /// Final values of the three reward counters, matched by index to m_txtRewards: item 50001 goes
    /// to slot 0, item 50006 to slot 1, and item 50008 to slot 2.
    /// </summary>
    private uint[] m_uTargetNum = new uint[3];
    /// <summary>
    /// Amount of the 50008 reward; UpdateProgressExp rewinds the bar by this amount and replays the
    /// gain.
    /// </summary>
    private uint m_uProgressExp = 0;
    private uint m_uDiamond = 0;

    private float m_fTime = 0;
    /// <summary>
    /// Set only by ShowBattleResult; cleared once the number count-up passes NUM_ANIM_TIME, which
    /// stops all OnUpdate work.
    /// </summary>
    private bool m_bStartShow = false;

    internal const float NUM_ANIM_TIME = 1.5f; //数字动画时间
    private UIImage m_mingcits = null;

    private UIObject3D m_objRole = null;
    private UIObject3D m_effectWin = null;
    private UIImage m_ImageTongguan = null;
    private UIImage m_ImageTongguanBG = null;

    private bool m_bStartAnim = false;

    /// <summary>
    /// Counts down each frame and ends up negative; SetArenaDiamond uses "&lt; 0" to know that the
    /// panel has been revealed.
    /// </summary>
    private float m_fShowWinTime = 1.2f;                 //“胜利”动画时间
    /// <summary>
    /// Zero means unset; ShowBattleResult sets it, and OnClickExit refuses to close until
    /// NUM_ANIM_TIME has passed since it.
    /// </summary>
    private float m_fStartTime = 0;                      //数字动画开始时间
    private float m_fWinInitScale = 1.5f;                //“胜利”初始缩放倍数
    private Vector2 m_vWinInitPos = Vector2.zero;        //“胜利”初始位置
    /// <summary>
    /// Screen centre, computed when the field is initialised from UIManager's screen size.
    /// </summary>
    private Vector2 m_vWinCenterPos = new Vector2( UIManager.m_fScreenWidth*0.5f, UIManager.m_fScreenHeight*0.5f );
    /// <summary>
    /// Offsets of "tongguan" and "tongguan_bg" from cbeffect, so all three can be moved as one
    /// group by moving a single point.
    /// </summary>
    private Vector2 m_vWinOffSet1 = Vector2.zero;
    private Vector2 m_vWinOffSet2 = Vector2.zero;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiarenawin.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        m_proExp = (UIProgress)(m_uiPanel.GetObject("progress_exp", UIObject.UIObjectType.Progress));
        // Fills the bar with the current exp fraction of the next level's requirement; when that
        // requirement is 0 or already reached, the bar is full, which also avoids dividing by
        // zero.
        int nextExp = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
        if (RoleInfo.m_uExp < nextExp && nextExp > 0)
            m_proExp.SetValue((float)RoleInfo.m_uExp / nextExp);
        else
            m_proExp.SetValue(1);

        m_mingcits = (UIImage)(m_uiPanel.GetObject("mingcits", UIObject.UIObjectType.Image));
        m_jtAddText = (UIText)(m_uiPanel.GetObject("txt_jtadd", UIObject.UIObjectType.Text));
        m_txtLevel = (UIText)(m_uiPanel.GetObject("txt_level", UIObject.UIObjectType.Text));
        m_txtLevel.SetText(RoleInfo.m_uLevel.ToString());
        m_txtTarget = (UIText)(m_uiPanel.GetObject("txt_battle_target", UIObject.UIObjectType.Text));
        m_txtTarget.SetText(GameCommon.GetQualityColor(ArenaManager.m_CurTarget.Name, ArenaManager.m_CurTarget.Color));
        m_txtCurRank = (UIText)(m_uiPanel.GetObject("txt_rank_cur", UIObject.UIObjectType.Text));
        m_txtOldRank = (UIText)(m_uiPanel.GetObject("txt_rank_old", UIObject.UIObjectType.Text));
        m_txtDiamond = (UIText)(m_uiPanel.GetObject("txt_diamond", UIObject.UIObjectType.Text));
        m_txtOtherReward = (UIText)(m_uiPanel.GetObject("txt_other_reward",UIObject.UIObjectType.Text));
        for (int i = 0; i < 3; ++i)
        {
            m_txtRewards[i] = (UIText)(m_uiPanel.GetObject("txt_reward" + (i + 1), UIObject.UIObjectType.Text));
        }

        m_objRole = (UIObject3D)(m_uiPanel.GetObject("obj3d_role", UIObject.UIObjectType.Object3D));
        m_effectWin = (UIObject3D)(m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D));
        // The layout position must be read before the effect is moved to the centre, since it is
        // the target of the later slide back.
        m_effectWin.GetWorldPosition( out m_vWinInitPos.x, out m_vWinInitPos.y );
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)(m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image));
        m_ImageTongguan.GetWorldPosition( out m_vWinOffSet1.x, out m_vWinOffSet1.y );
        // The offset is the image's layout position minus cbeffect's layout position, e.g. image
        // (120,80) and effect (100,100) give (20,-20).
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)(m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image));
        m_ImageTongguanBG.GetWorldPosition( out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        // Only the win effect and its background stay visible; "tongguan" is shown during the
        // scale-in, and the rest is shown when the countdown ends.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if( obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg" )
            {
                obj.SetVisible(false);
            }
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }
    protected override void OnDestroy()
    {
        ArenaManager.m_RankChangeReward.Clear();
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate() 
    {
        if (m_bStartShow)
        {
            // Of the 1.2 s countdown, the first 0.2 s change nothing. Between 1.0 and 0.8 the
            // title scales in, between 0.1 and 0 the group slides home, and the frame where the
            // countdown drops below zero reveals the panel.
            if (m_fShowWinTime > 0)
            {
                m_fShowWinTime -= Time.deltaTime;
                if (m_fShowWinTime < 1 && m_fShowWinTime > 0.8f)
                {
                    // At t=1.0 the scale is 5*0.5+1.5=4.0, and at t=0.8 it is 1.5, so the title
                    // shrinks from 4.0 to its starting scale.
                    float scale = 5.0f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(scale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // The factor 1 - t/0.2 runs from 0.5 at t=0.1 to 1 at t=0, so the group jumps
                    // halfway and then slides to its layout spot; the scale goes from 1.25 to 1.0,
                    // and the mask alpha from 1.0 to 0.8.
                    Vector2 pos = Vector2.Lerp( m_vWinCenterPos, m_vWinInitPos, (1 - m_fShowWinTime / 0.2f) );
                    float scale = Mathf.Lerp( m_fWinInitScale, 1.0f, (1 - m_fShowWinTime / 0.2f) );

                    m_effectWin.SetWorldPosition(pos.x, pos.y);
                    m_effectWin.SetScale(scale);
                    
                    m_ImageTongguan.SetWorldPosition(pos.x + m_vWinOffSet1.x, pos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(scale);

                    m_ImageTongguanBG.SetWorldPosition(pos.x + m_vWinOffSet2.x, pos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(scale);
                   
                    m_uiPanel.m_MaskColor.a = scale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0) 
                {
                    // Everything becomes visible except m_jtAddText, whose visibility
                    // ShowBattleResult has already decided; the lines below then hide the parts
                    // that do not apply.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (obj != null && obj != m_jtAddText)
                        {
                            obj.SetVisible(true);
                        }
                    }

                    // Rank texts and the arrow are shown only when m_nCurRank is smaller than
                    // m_nOldRank.
                    if (ArenaManager.m_nCurRank < ArenaManager.m_nOldRank)
                    {
                        m_txtCurRank.SetText(ArenaManager.m_nCurRank.ToString());
                        m_txtOldRank.SetText(ArenaManager.m_nOldRank.ToString());
                        m_mingcits.SetVisible(true);
                    }
                    else
                    {
                        m_uiPanel.SetObjectVisible("txt_rank_old", false);
                        m_uiPanel.SetObjectVisible("txt_rank_cur", false);
                        m_uiPanel.SetObjectVisible("image_jiantou", false);
                        m_mingcits.SetVisible(false);
                    }

                    // Same visibility rule as in SetArenaDiamond, applied here because
                    // SetArenaDiamond skips visibility before the reveal.
                    if (m_uDiamond != 0)
                    {
                        m_uiPanel.SetObjectVisible("image_diamond_title", true);
                        m_uiPanel.SetObjectVisible("image_diamond", true);
                        m_uiPanel.SetObjectVisible("txt_diamond", true);
                        m_txtDiamond.SetText(m_uDiamond.ToString());
                    }
                    else
                    {
                        m_uiPanel.SetObjectVisible("image_diamond_title", false);
                        m_uiPanel.SetObjectVisible("image_diamond", false);
                        m_uiPanel.SetObjectVisible("txt_diamond", false);
                    }

                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", ActivityManage.m_ArenaFanBei);
                    // Snaps the group to its exact layout placement, because the last lerp frame
                    // seldom lands exactly on factor 1.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1.0f);

                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1.0f);

                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1.0f);

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    // The win animation name is set only if the role model's render instance
                    // exists after Load.
                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }
                }
            }
            else
            {
                // m_fStartTime is normally set by ShowBattleResult, so m_fTime already includes
                // the win animation. About 1.2 of the 1.5 s have passed when counting starts, and
                // the numbers appear near 80% of their targets.
                if (m_fStartTime == 0)
                {
                    m_fStartTime = GameRoot.m_fTimeSinceGameStart;
                }
                m_fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
                if (m_fTime > NUM_ANIM_TIME)
                {
                    m_bStartShow = false;
                }
                for (int i = 0; i < 3; ++i)
                {
                    if (m_bStartShow)
                    {
                        // Linear count-up, e.g. target 1000 at m_fTime 1.35 shows 900.
                        uint num = (uint)(m_fTime / NUM_ANIM_TIME * m_uTargetNum[i]);
                        m_txtRewards[i].SetText(GameCommon.changeWan(num, 100));
                    }
                    else
                    {
                        m_txtRewards[i].SetText(GameCommon.changeWan(m_uTargetNum[i], 100));
                        // With doubling active, slot 1 shows the halved value plus the same value
                        // again with the activity label, so the total shown equals the original
                        // count.
                        if (1 == i && ActivityManage.m_ArenaFanBei)
                            m_txtRewards[i].SetText(GameCommon.changeWan(m_uTargetNum[i], 100) + "#c43d251 +" + (GameCommon.changeWan(m_uTargetNum[i], 100)).ToString()+"("+StringManager.GetString("ACTIVITY_REWARD")+")");
                        else
                            m_txtRewards[i].SetText(GameCommon.changeWan(m_uTargetNum[i], 100));
                    }
                }
                // The exp bar waits 0.5 s after m_fStartTime, then replays the gain over 1 s
                // (UpdateProgressExp clamps to 1).
                UpdateProgressExp(m_fTime - 0.5f);
            }
        }
    }

    void UpdateProgressExp(float fTime)
    {
        // Clamps the progress to 0..1; below 0 the bar is left untouched.
        if (fTime < 0)
            return;
        if (fTime > 1)
        {
            fTime = 1;
        }

        uint uCurentExp = (uint) ( m_uProgressExp * fTime );
        m_proExp.SetVisible(true);
        m_txtLevel.SetVisible(true);
        uint level = RoleInfo.m_uLevel;
        // Rewinds current exp by the part of the gain not yet replayed; a negative result means
        // the replay is before a level-up that the gain caused.
        int nRealExp = (int)(RoleInfo.m_uExp - m_uProgressExp + uCurentExp);
        // Undoes level-ups, e.g. level 5, exp 100, gain 300, fTime 0 gives -200; if GetLevelExp(5)
        // is 500, the bar shows level 4 at 300/GetLevelExp(5). The loop never goes below level 1.
        while (nRealExp < 0 && level > 1)
        {
            int nLevelExp = LevelExp.GetLevelExp((int)level, 0);
            --level;
            nRealExp += nLevelExp;
        }
        m_txtLevel.SetText(level.ToString());
        int nextExp = LevelExp.GetLevelExp((int)(level + 1), 0);
        if (nRealExp < nextExp)
        {
            m_proExp.SetValue((float)nRealExp / nextExp);
        }
        else
        {
            m_proExp.SetValue(1);
        }
    }

    private void OnClickExit()
    {
        // Clicks are ignored until the count-up is done. With no card rewards the battle stops;
        // otherwise only the first card reward is handed to the card-flip panel.
        if (m_fStartTime > 0 && GameRoot.m_fTimeSinceGameStart - m_fStartTime > NUM_ANIM_TIME)
        {
            if (m_cardreward.Count == 0)
                BattleManager.Stop();
            else
            {
                tCardReward acardreward = new tCardReward();
                acardreward.defineid = m_cardreward[0].defineid;
                acardreward.count = m_cardreward[0].count;
                acardreward.random = m_cardreward[0].random;
                IGameUI<UIBattleAllFanPai>.Instance(true).settCardReward(acardreward, UIBATTLE_TYPE.UIBATTLE_TYPE_2);
            }
            Close();
        }
    }

    /// <summary>
    /// Sorts each reward by its item config id into the three animated counters; any other item is
    /// appended as coloured "name x count" text. It then starts both timers and shows the bonus tip
    /// only when jtAdd is non-zero.
    /// </summary>
    internal void ShowBattleResult(List<ArenaRewardItem> listItem,List<Arena_CardReward> Cardreward, uint jtAdd=0)
    {
        m_cardreward = Cardreward;
        if (listItem != null)
        {
            string rewardName = "";
            for (int i = 0; i < listItem.Count; ++i)
            {
                Item.Config itemconfig = RewardManager.GetRewardItem((RewardManager.ERewardType)listItem[i].RewardType, listItem[i].DefineID);
                if (itemconfig != null)
                {
                    if (itemconfig.m_uID == 50001)
                        m_uTargetNum[0] = listItem[i].Count;
                    else if (itemconfig.m_uID == 50006)
                        m_uTargetNum[1] = ActivityManage.m_ArenaFanBei ? listItem[i].Count/2:listItem[i].Count;
                    else if (itemconfig.m_uID == 50008)
                    {
                        m_uTargetNum[2] = listItem[i].Count;
                        m_uProgressExp = listItem[i].Count;
                    }
                    else
                    {
                        rewardName += GameCommon.GetQualityColor(itemconfig.m_strName, itemconfig.m_uQuality) + "x" + GameCommon.changeWan(listItem[i].Count, 100) + " ";
                    }
                }
            }
            // The "GET_REWARD" label is prefixed only when at least one other item was listed.
            if(rewardName != "")
                rewardName = StringManager.GetString("GET_REWARD") + ":" + rewardName;
            m_txtOtherReward.SetText(rewardName);
        }

        // Setting the start time here makes the number phase's clock include the win animation, as
        // noted in OnUpdate.
        m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        m_bStartShow = true;
        if (jtAdd == 0)
        {
            m_jtAddText.SetVisible(false);
        }
        else
        {
            m_jtAddText.SetVisible(true);
            m_jtAddText.SetText(StringManager.GetString("JTJNADDTIP") + jtAdd.ToString() + ")");
        }
        SetArenaDiamond();
    }
    internal void SetArenaDiamond()
    {
        m_uDiamond = 0;
        if (ArenaManager.m_RankChangeReward.Count > 0)
        {
            for (int i = 0; i < ArenaManager.m_RankChangeReward.Count; ++i)
            {
                if (ArenaManager.m_RankChangeReward[i].RewardType == (uint)RewardManager.ERewardType.RewardType_Diamond)
                {
                    m_uDiamond += ArenaManager.m_RankChangeReward[i].Count;
                }
            }
        }
        if (m_fShowWinTime < 0)
        {
            if (m_uDiamond != 0)
            {
                m_uiPanel.SetObjectVisible("image_diamond_title", true);
                m_uiPanel.SetObjectVisible("image_diamond", true);
                m_uiPanel.SetObjectVisible("txt_diamond", true);
                m_txtDiamond.SetText(m_uDiamond.ToString());
            }
            else
            {
                m_uiPanel.SetObjectVisible("image_diamond_title", false);
                m_uiPanel.SetObjectVisible("image_diamond", false);
                m_uiPanel.SetObjectVisible("txt_diamond", false);
            }
        }
    }
}
