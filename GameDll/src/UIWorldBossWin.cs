/*
 * Plays the world boss victory screen, then offers exit or another fight. OnCreate saves the
 * default position of the cbeffect effect and stores the two tongguan images as offsets from it.
 * It then moves all three to screen center at scale 1.5 and hides the other objects. ShowResult
 * fills the damage text and reward rows and starts a timed animation in OnUpdate. The animation
 * shrinks tongguan, slides the group back to its saved layout and reveals the rest of the panel.
 * Exit taps are ignored until 1.5 seconds after OnUpdate first runs with no animation in progress.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////////////////////////
class UIWorldBossWin : IGameUI<UIWorldBossWin>
{
    UIPanel m_uiPanel = null;
    UIText m_txtHurt = null;
    UIText m_txtDiamond = null;
    UIList m_listReward = null;
    UIObject3D m_objRole = null;
    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;
    bool m_bStartAnim = false;
    /// <summary>
    /// Countdown in seconds for the animation. It is only ever decremented, so the animation plays
    /// once per window.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    /// <summary>
    /// Zero means not yet recorded, and OnClickExit refuses to close while it is zero.
    /// </summary>
    float m_fStartTime = 0.0f;
    float m_fWinInitScale = 1.5f;
    Vector2 m_vWinInitPos = Vector2.zero;
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;

    //--------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiworld_boss_win.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        m_uiPanel.SetCallBack("fightagain", OnClickFight);

        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing");
        m_txtDiamond = (UIText)m_uiPanel.GetObject("txt_diamond");
        m_txtHurt = (UIText)m_uiPanel.GetObject("txt_hurt");
        m_listReward = (UIList)m_uiPanel.GetObject("list_reward");
        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect");

        // The effect's default position is read before it is moved to center, because the end of
        // the animation restores it.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y); //获取UI默认位置
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan");
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y); //获取UI默认位置
        // Offsets keep each image in place relative to the effect. With the effect at (400,300)
        // and tongguan at (420,260), the offset is (20,-40), so at a center of (640,360) tongguan
        // is placed at (660,320).
        m_vWinOffSet1.x -= m_vWinInitPos.x;
        m_vWinOffSet1.y -= m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg");
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y); //获取UI默认位置
        m_vWinOffSet2.x -= m_vWinInitPos.x;
        m_vWinOffSet2.y -= m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);


        //先把UI都隐藏掉
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++ )
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg")
            {
                obj.SetVisible(false);
            }
            
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
    }

    //-------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //-------------------------------------------------------
    internal override void OnUpdate()
    {
        // Before ShowResult and after the countdown ends, control falls through to record
        // m_fStartTime. While the countdown runs, the return below keeps it unrecorded.
        if(m_bStartAnim)
        {
            if(m_fShowWinTime > 0.0f)
            {
                m_fShowWinTime -= Time.deltaTime;
                float fScale;
                // With the 1.2 second countdown, nothing moves during the first 0.2 seconds. While
                // the remaining time t is between 1.0 and 0.8, tongguan appears and its scale is
                // 5*((t-0.8)/0.4)+1.5, shrinking from 4.0 to 1.5. Between 0.8 and 0.1, nothing
                // changes.
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    fScale = (5.0f * ((m_fShowWinTime - 0.8f) / 0.4f)) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // While t is between 0.1 and 0, the lerp factor 1 - t/0.2 runs from 0.5 to 1.
                    // The group therefore starts halfway between center and default, and the scale
                    // goes from 1.25 to 1.0. The mask alpha is that scale times 0.8, going from
                    // 1.0 to 0.8.
                    Vector2 vPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - m_fShowWinTime / 0.2f);
                    fScale = Mathf.Lerp(m_fWinInitScale, 1.0f, 1 - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(vPos.x, vPos.y);
                    m_effectWin.SetScale(fScale);
                    m_ImageTongguan.SetWorldPosition(vPos.x + m_vWinOffSet1.x, vPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);
                    m_ImageTongguanBG.SetWorldPosition(vPos.x + m_vWinOffSet2.x, vPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);

                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo",true);         
                }
                else if (m_fShowWinTime < 0.0f)
                {
                    //把UI都显示出来
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
                    {
                        // This branch runs on the frame the countdown drops below zero. Diamond
                        // objects are skipped here so they appear only in the paid case below.
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if(obj.m_strName.Contains("img_diamond") || obj.m_strName.Contains("txt_diamond"))
                        {
                            continue;
                        }
                        obj.SetVisible(true);
                    }

                    // The group returns to the saved default layout at scale 1.0, whatever the
                    // last animated frame set.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1.0f);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1.0f);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1.0f);
                    

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // The role model loads m_uForceRenderer of the player's role object and the
                    // effect level from Partner.GetChengHaoEffectLevel. The win animation name is
                    // set only when a render instance exists.
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));

                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }

                    // Once used fights reach the free count, the next fight costs m_bCostDiamond.
                    // Its text takes the first color code when the cost exceeds the player's
                    // diamonds, and the second otherwise.
                    if (AnimalsKuaFuBossManage.m_nHasFightTimes >= AnimalsKuaFuBossManage.m_nFreeFightTimes)
                    {
                        m_uiPanel.SetObjectVisible("img_diamond", true);
                        m_uiPanel.SetObjectVisible("txt_diamond", true);
                        string strDiamondColor = AnimalsKuaFuBossManage.m_bCostDiamond > RoleInfo.m_uDiamond ? "#cdc4242" : "#c66cd00";
                        m_txtDiamond.SetText(strDiamondColor + GameCommon.changeWan(AnimalsKuaFuBossManage.m_bCostDiamond));
                    }
                }
                return;
            }
        }

        if (m_fStartTime == 0.0f)
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
    }

    void OnClickExit()
    {
        // Taps count only after the start time is set and more than 1.5 seconds have passed. The
        // battle is stopped before the window closes.
        if (m_fStartTime > 0.0f && (GameRoot.m_fTimeSinceGameStart - m_fStartTime) > 1.5f)
        {
            BattleManager.Stop();
            IGameUI<UIWorldBossWin>.Close();
        }
    }

    void OnClickFight()
    {
        double dServerDate = RoleInfo.getServerTimeNow();
        // The fight is refused when the boss has no HP, no boss is set, or server time lies
        // outside its open and end times. The null check comes first, so short-circuiting keeps a
        // null m_CurBoss from being read.
        if (AnimalsKuaFuBossManage.m_nBossHp == 0 || AnimalsKuaFuBossManage.m_CurBoss == null ||
            dServerDate < AnimalsKuaFuBossManage.m_CurBoss.opentime || dServerDate > AnimalsKuaFuBossManage.m_CurBoss.endtime)
        {
            TipsManage.ShowTips(StringManager.GetString("WORLD_BOSS_END"));
            return;
        }

        // A paid fight the player cannot afford opens a two-button box instead of sending the
        // request.
        if (AnimalsKuaFuBossManage.m_nHasFightTimes >= AnimalsKuaFuBossManage.m_nFreeFightTimes &&
            AnimalsKuaFuBossManage.m_bCostDiamond > RoleInfo.m_uDiamond)
        {
            string[] strBtn = new string[2];
            strBtn[0] = StringManager.GetString("OK");
            strBtn[1] = StringManager.GetString("CANCEL");
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), strBtn, PayCallBack);
            return;
        }
        AnimalsKuaFuBossManage.SendFightMsg();
    }
    void PayCallBack(int btnIdnex)
    {
        // Index 0 is the first button, OK. Any other choice does nothing.
        if (btnIdnex == 0)
        {
            PayManager.RequestItemList();
        }
    }

    internal void ShowResult(ulong nHurt, List<OneReward> listFirst, List<OneReward> listFight, List<OneReward> listKill)
    {
        m_txtHurt.SetText(GameCommon.changeWan(nHurt));
        // Rows are added in the order fight, first, kill, and a null or empty list adds no row.
        // m_bStartAnim is set last, so the animation starts only after the list is filled and
        // sized.
        ShowReward(listFight, "new_end_tiaozhanjiangli");
        ShowReward(listFirst, "new_end_shoucijiangli");
        ShowReward(listKill, "new_end_jishajiangli");
        m_listReward.AdjustSize();
        m_bStartAnim = true;
    }
    void ShowReward(List<OneReward> listReward, string strTitle)
    {
        if (listReward != null && listReward.Count > 0)
        {
            UIList.Element li = m_listReward.AddLine(0);
            UIImage img = (UIImage)li.m_Collection.GetObject("img_title");
            img.Load(strTitle);
            // Each row shows at most three rewards, so further entries in the list are not shown.
            // A slot with no entry or no known item is hidden.
            for (int i = 0; i < 3; ++i)
            {
                UIIcon icon = (UIIcon)li.m_Collection.GetObject("icon_reward_" + i);
                UIText txt = (UIText)li.m_Collection.GetObject("txt_count_" + i);
                if (i < listReward.Count)
                {
                    OneReward reward = listReward[i];
                    Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)reward.RewardType, reward.defineid);
                    if (rewardItem != null)
                    {
                        icon.Load(Item.GetMoneyIcon(rewardItem));
                        txt.SetText(GameCommon.changeWan(reward.count));
                        continue;
                    }
                }
                icon.SetVisible(false);
                txt.SetVisible(false);
            }
        }
    }
}
