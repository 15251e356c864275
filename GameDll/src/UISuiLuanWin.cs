/*
 * Plays the victory screen after a SuiLuan battle in two timed phases driven by OnUpdate. OnCreate
 * records the layout position of the win effect and the offsets of the two pass images from it,
 * then moves that group to screen centre at scale 1.5 and hides most other objects.
 * ShowSuiLuanResult works out base and bonus gold and silver from the cleared monster's rewards
 * and the fight results, then sets m_bStartShow. Phase one zooms the group back to its layout and
 * reveals the panel and role model. Phase two counts the bonus money up over 1.5 s and may stamp
 * the pass image; only after that does a click stop the battle and close the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class UISuiLuanWin : IGameUI<UISuiLuanWin>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_win.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        m_txtDesc = (UIText)m_uiPanel.GetObject("txt_pingjia", UIObject.UIObjectType.Text);
        m_txtMoney1 = (UIText)m_uiPanel.GetObject("txt_huobi1", UIObject.UIObjectType.Text);
        m_txtMoney2 = (UIText)m_uiPanel.GetObject("txt_huobi2", UIObject.UIObjectType.Text);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);

        // m_vWinInitPos is the effect's layout position, and the later animation moves between the
        // screen centre and this point.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // Each image keeps its layout offset from the effect, so placing it at centre plus offset
        // makes it move with the effect.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        m_imagePass = (UIImage)m_uiPanel.GetObject("image_pass", UIObject.UIObjectType.Image);
        m_imagePass.SetVisible(false);

        // Everything except the win effect and the pass background starts hidden; tongguan is
        // shown again when its zoom begins.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg")
            {
                obj.SetVisible(false);
            }
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartShow)
        {
            // Phase one runs while m_fShowWinTime, starting at 1.2, counts down by Time.deltaTime.
            // The test comes before the decrement, so the below-zero branch runs on the frame the
            // countdown crosses zero, and phase two starts on the next frame.
            if (m_fShowWinTime > 0)//展示胜利界面
            {
                m_fShowWinTime = m_fShowWinTime - Time.deltaTime;

                float fScale = 0;
                // Between 1.0 and 0.8 the pass image shrinks in, from 5 * 0.5 + 1.5 = 4.0 at 1.0
                // down to 1.5 at 0.8. Between 0.8 and 0.1 nothing changes.
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    fScale = 5f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // With a 0.2 s ramp applied to the last 0.1 s, the blend factor 1 - t / 0.2
                    // runs from 0.5 to 1, so the group jumps halfway toward its layout and then
                    // slides the rest. At t = 0.05 the factor is 0.75, and the scale lerps from
                    // 1.5 toward 1 to give 1.125.
                    float fChangeTime = 0.2f;
                    Vector2 vCurPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - m_fShowWinTime / fChangeTime);
                    fScale = Mathf.Lerp(m_fWinInitScale, 1, 1 - m_fShowWinTime / fChangeTime);
                    m_effectWin.SetWorldPosition(vCurPos.x, vCurPos.y);
                    m_effectWin.SetScale(fScale);

                    m_ImageTongguan.SetWorldPosition(vCurPos.x + m_vWinOffSet1.x, vCurPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);

                    m_ImageTongguanBG.SetWorldPosition(vCurPos.x + m_vWinOffSet2.x, vCurPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);

                    // The mask alpha is 0.8 times the scale, so it is 1.0 at t = 0.1 and
                    // approaches 0.8 as the slide ends.
                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0f)
                {
                    // The reveal shows every object except image_pass, which is kept for the
                    // phase-two stamp. The double-reward tips stay visible only while the activity
                    // flag is set.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (obj != null && obj.m_strName != "image_pass")
                            obj.SetVisible(true);
                    }

                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", ActivityManage.m_SJZDFanBei);
                    m_uiPanel.SetObjectVisible("new_end_shuangbei", ActivityManage.m_SJZDFanBei);

                    // The group is set exactly to its layout position at scale 1, snapping any
                    // unfinished part of the slide to its end.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1);

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // The player's model is loaded with its title effect level, and the initial
                    // animation is set to win only when a render instance exists.
                    m_objRole.Load(RoleInfo.m_uRenderID, true);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));

                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }
                }
            }
            else
            {
                // Phase two counts m_fShowTime down from 1.5 using GameRoot's frame time. On the
                // frame it goes below zero, the final amounts are written with any crit label, and
                // m_bStartShow is cleared so OnUpdate does nothing further.
                m_fShowTime -= GameRoot.m_fTimeSinceLastFrame;
                if (m_fShowTime < 0)
                {
                    if (m_uAddMoney1 != 0)
                        m_txtMoney1.SetText(m_uBaseMoney1 + "+" + m_uAddMoney1 + m_strBaoJi1);
                    else
                        m_txtMoney1.SetText(m_uBaseMoney1.ToString());
                    if (m_uAddMoney2 != 0)
                        m_txtMoney2.SetText(m_uBaseMoney2 + "+" + m_uAddMoney2 + m_strBaoJi2);
                    else
                        m_txtMoney2.SetText(m_uBaseMoney2.ToString());
                    m_bStartShow = false;
                }
                else
                {
                    if (m_uAddMoney1 != 0)
                    {
                        // The shown bonus grows linearly with elapsed time. With a bonus of 200
                        // and 0.75 s left, (1 - 0.75 / 1.5) * 200 = 100 is shown as base+100.
                        uint uShowMoney = (uint)((1f - m_fShowTime / 1.5f) * m_uAddMoney1);
                        m_txtMoney1.SetText(m_uBaseMoney1 + "+" + uShowMoney);
                    }
                    else
                    {
                        m_txtMoney1.SetText(m_uBaseMoney1.ToString());
                    }

                    if (m_uAddMoney2 != 0)
                    {
                        uint uShowMoney = (uint)((1f - m_fShowTime / 1.5f) * m_uAddMoney2);
                        m_txtMoney2.SetText(m_uBaseMoney2 + "+" + uShowMoney);
                    }
                    else
                    {
                        m_txtMoney2.SetText(m_uBaseMoney2.ToString());
                    }

                    // When the next pass is on a new map, the pass stamp plays during the first
                    // 0.5 s of phase two. Its scale drops from 6 at 1.5 to 1 at 1.3, dips to 0.9
                    // by 1.2, returns to 1.0 by 1.1 and then holds at 1.
                    if (m_bShowPass && m_fShowTime> 1f)
                    {
                        if (m_fShowTime > 1.3f)
                            m_fScale = 1 + 5 * (m_fShowTime - 1.3f) / 0.2f;
                        else if (m_fShowTime > 1.2f)
                            m_fScale = 1 - (1.3f - m_fShowTime);
                        else if (m_fShowTime > 1.1f)
                            m_fScale = 0.9f + (1.2f - m_fShowTime);
                        else
                            m_fScale = 1;

                        m_imagePass.m_bVisible = true;
                        m_imagePass.SetScale(m_fScale);
                    }

                }
            }
        }
    }

    private void OnClickExit()
    {
        // Clicks do nothing until the money count has finished, since m_fShowTime only goes below
        // zero at the end of phase two.
        if (m_fShowTime < 0)
        {
            BattleManager.Stop();
            Close(false);
        }
    }

    private void OnClickItemIcon()
    {
        // The clicked widget's user data must hold an Item.Config.
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
        UIItemInfo.Instance().showItemInfoLayer(item, 1, 0);
    }

    /// <summary>
    /// Crit types 2, 3 and 4 each get their own coloured label; any other type gives an empty
    /// string, so nothing is appended.
    /// </summary>
    string GetBaoJiStr(int type)
    {
        string str = "";
        if (type == 2)
            str = "#c0081ff(" + StringManager.GetString("SUILUAN_ENC_BAOJI2") + ")#C";
        else if (type == 3)
            str = "#cff00fa(" + StringManager.GetString("SUILUAN_ENC_BAOJI3") + ")#C";
        else if (type == 4)
            str = "#cff0000(" + StringManager.GetString("SUILUAN_ENC_BAOJI4") + ")#C";
        return str;
    }

    internal void ShowSuiLuanResult(List<FightEndEnc> enclist)
    {
        // Rewards are read from the monster at m_nCurPass - 1. When that monster is missing, no
        // amounts are set, but the animation still starts.
        SuiLuan.SuiLuanMonster monster = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass - 1);
        if (monster != null)
        {
            m_txtDesc.SetText(string.Format(StringManager.GetString("SUILUAN_CONDITION" + monster.m_nConditionType), monster.m_nConditionParam));
            uint uBase1 = 0, uBase2=0;
            for (int i = 0; i < monster.m_Rewards.Length; ++i)
            {
                // Each reward is type-id-count, and only gold and silver entries are kept as base
                // amounts. A later entry of the same type replaces an earlier one.
                string[] rewards = monster.m_Rewards[i].Split('-');
                uint uType = Convert.ToUInt32(rewards[0]);
                uint uCount = Convert.ToUInt32(rewards[2]);
                if (uType == (uint)RewardManager.ERewardType.EnC_Gold)
                    uBase1 = uCount;
                else if (uType == (uint)RewardManager.ERewardType.EnC_SilverCoin)
                    uBase2 = uCount;
            }

            foreach (FightEndEnc enc in enclist)
            {
                if (enc.enctype == (uint)RewardManager.ERewardType.EnC_Gold)
                {
                    m_strBaoJi1 = GetBaoJiStr(enc.baoji);
                    // The base is doubled while the activity double flag is set, and the bonus is
                    // whatever the fight paid beyond that. For example, a base of 100 doubles to
                    // 200, and with enc.num 350 the bonus is 150, shown as 200+150.
                    int nFanBei = ActivityManage.m_SJZDFanBei ? 2 : 1;
                    m_uBaseMoney1 = uBase1 * (uint)nFanBei;
                    m_uAddMoney1 = enc.num - m_uBaseMoney1;
                }
                else if (enc.enctype == (uint)RewardManager.ERewardType.EnC_SilverCoin)
                {
                    m_strBaoJi2 = GetBaoJiStr(enc.baoji);
                    int nFanBei = ActivityManage.m_SJZDFanBei ? 2 : 1;
                    m_uBaseMoney2 = uBase2 * (uint)nFanBei;
                    m_uAddMoney2 = enc.num - m_uBaseMoney2;
                }
            }

            // The pass stamp is enabled only when the monster at m_nCurPass is on a different map
            // from the one just read.
            SuiLuan.SuiLuanMonster monster2 = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass);
            if (monster2 != null)
            {
                if (monster2.m_nMapID != monster.m_nMapID)
                {
                    m_bShowPass = true;
                }
            }
        }
        m_bStartShow = true;
    }

    private UIPanel m_uiPanel = null;
    private UIText m_txtMoney1 = null;
    private UIText m_txtMoney2 = null;
    private UIText m_txtDesc = null;

    uint m_uBaseMoney1 = 0;
    uint m_uBaseMoney2 = 0;
    uint m_uAddMoney1 = 0;
    uint m_uAddMoney2 = 0;
    /// <summary>
    /// Phase-two countdown in seconds; the money count and the stamp timings are written against
    /// this 1.5 s span.
    /// </summary>
    float m_fShowTime = 1.5f;

    float m_fScale = 0;
    bool m_bStartShow = false;
    bool m_bShowPass = false;
    UIObject3D m_objRole = null;

    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;
    UIImage m_imagePass = null;

    /// <summary>
    /// Phase-one countdown in seconds; the zoom and slide windows are measured against this value.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    /// <summary>
    /// Scale of the win group while it sits at the centre; it shrinks to 1 during the slide.
    /// </summary>
    float m_fWinInitScale = 1.5f;
    Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Screen centre, taken from UIManager's screen size when the instance is created.
    /// </summary>
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;
    string m_strBaoJi1 = "";
    string m_strBaoJi2 = "";
}
