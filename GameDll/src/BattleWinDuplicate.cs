/*
 * Shows the victory screen after a dungeon battle. OnCreate loads the panel, records where the win
 * effect and its two banner images sit in the layout, parks them enlarged at screen centre and
 * hides every other widget. ShowBattleResult then stores the stars, experience, coins and reward
 * list, fills one slot per reward and sets m_bStartAnim. That flag lets OnUpdate run the intro, in
 * which m_fShowWinTime counts down from 1.2 seconds while the group shrinks and glides back to its
 * layout spot, and then a clock taken from GameRoot.m_fTimeSinceGameStart drives the staggered
 * reveal helpers. OnUpdate also runs a countdown that, while m_guajiMark is set, calls GuajiFunc
 * once it reaches zero, and OnClickExit closes the screen only after the reveal has run long
 * enough.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// 战斗胜利副本
/// </summary>
class BattleWinDuplicate : IGameUI<BattleWinDuplicate>
{
    /// <summary>
    /// Length in seconds of the countdown that GuajiSwitch loads into m_countDownTime; OnUpdate
    /// shows it floored to whole seconds, so 4 already shows as 3 after the first frame.
    /// </summary>
    private const float m_fTime = 4f;

    /// <summary>
    /// Bundles the widgets of one reward slot so UpdateAnimIcon can slide them together; the two
    /// marker images are moved with the slot whether or not they are visible.
    /// </summary>
    class ItemIcon
    {
        /// <summary>
        /// Reward config shown in this slot; ShowBattleResult has written the battle's count into
        /// its m_uCount.
        /// </summary>
        internal Item.Config m_Item;

        internal UIImage m_BG = null;
        internal UIIcon m_Icon = null;
        internal UIText m_Count = null;
        internal UIImage m_instance_shuangbei = null;
        internal UIImage m_instance_xiuliandan = null;
    }

    internal class CommoditysConfig
    {
        internal uint m_defineid;
        internal string m_name;
        internal string m_typeid;
        internal string m_pos;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_win_duplicate.xml");
        m_uiPanel.m_bEventInRect = true;

        // m_SpaceCallBack is routed to OnClickExit, so it is held back by the same guards as a
        // click.
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        // All six per-slot exp markers start hidden; UpdateAnimIcon turns on at most one of them
        // per pass of its scan.
        m_uiPanel.SetObjectVisible("instance_exp1", false);
        m_uiPanel.SetObjectVisible("instance_exp2", false);
        m_uiPanel.SetObjectVisible("instance_exp3", false);
        m_uiPanel.SetObjectVisible("instance_exp4", false);
        m_uiPanel.SetObjectVisible("instance_exp5", false);
        m_uiPanel.SetObjectVisible("instance_exp6", false);
        m_guajiBtn = (UIButton)m_uiPanel.GetObject("guajibtn", UIObject.UIObjectType.Button);
        m_guajiBtnText = (UIText)m_uiPanel.GetObject("txt_guajibtn", UIObject.UIObjectType.Text);
        m_gjCountDown = (UIText)m_uiPanel.GetObject("txt_countdown", UIObject.UIObjectType.Text);
        // These three are set to the open flag here, but the loop further down hides every object
        // except the win group, so they only appear again when OnUpdate finishes the intro.
        m_uiPanel.SetObjectVisible("guajibtn", OpenLimit.GetOpen((uint)OpenLimit.EnterType.AUTO_DUPLICATE));
        m_uiPanel.SetObjectVisible("txt_guajibtn", OpenLimit.GetOpen((uint)OpenLimit.EnterType.AUTO_DUPLICATE));
        m_uiPanel.SetObjectVisible("txt_countdown", OpenLimit.GetOpen((uint)OpenLimit.EnterType.AUTO_DUPLICATE));
        // Only normal dungeons with AUTO_COMPLETE open get the button wired to GuajiSwitch; if
        // GuajiManager is already running, m_guajiMark set here makes the OnUpdate countdown tick
        // from the first frame, during the intro too.
        if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal)
        {
            if (OpenLimit.GetOpen((uint)OpenLimit.EnterType.AUTO_COMPLETE))
            {
                if (GuajiManager.m_isGuajiIng)
                {
                    m_guajiBtn.Load("new_end_jiesuguaji", "new_end_jiesuguaji", "new_end_jiesuguaji");
                    m_guajiMark = true;
                }
                else
                {
                    m_guajiMark = false;
                    m_guajiBtn.Load("new_end_kaishiguaji", "new_end_kaishiguaji", "new_end_kaishiguaji");
                    m_gjCountDown.SetVisible(false);
                }
                m_guajiBtn.m_pCallBack = GuajiSwitch;
            }
        }
        else
        {
            // Other battle types never show the button, its label or the countdown.
            m_guajiBtn.SetVisible(false);
            m_guajiBtnText.SetVisible(false);
            m_gjCountDown.SetVisible(false);
        }

        m_ImageGetExpIcon = (UIImage)m_uiPanel.GetObject("image_huobi1", UIObject.UIObjectType.Image);
        m_TextGetExp = (UIText)m_uiPanel.GetObject("txt_huobi1", UIObject.UIObjectType.Text);
        m_ImageGetMoneyIcon = (UIImage)m_uiPanel.GetObject("image_huobi2", UIObject.UIObjectType.Image);
        m_TextGetMoney = (UIText)m_uiPanel.GetObject("txt_huobi2", UIObject.UIObjectType.Text);
        m_jtAddText = (UIText)m_uiPanel.GetObject("txt_jtadd", UIObject.UIObjectType.Text);
        m_txt_win_Info = (UIText)m_uiPanel.GetObject("txt_win_Info", UIObject.UIObjectType.Text);

        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);

        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // The effect's layout position becomes m_vWinInitPos, the spot it returns to when the
        // intro ends; it then starts centred at m_fWinInitScale (1.5).
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_TextPingjia = (UIText)m_uiPanel.GetObject("txt_pingjia", UIObject.UIObjectType.Text);
        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // Each image keeps its offset from the effect, so the effect's position plus the offset
        // moves all three as one group; an image 40 units above the effect stays 40 units above it
        // at the centre.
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

        m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);
        m_TextProgressLevel = (UIText)m_uiPanel.GetObject("rolelevel", UIObject.UIObjectType.Text);

        // Everything but the win group is hidden; each later phase turns its own widgets on.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];

            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan" && obj.m_strName != "tongguan_bg")
            {
                obj.SetVisible(false);
            }
        }

        //播放胜利音效
        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Reveals one star effect every half second of fTime, up to m_uStar: iMaxStar is floor(fTime /
    /// 0.5) + 1, so fTime 0.7 gives two stars. An effect is loaded, and the sound played, only
    /// while its render instance is still null, so each star loads once. Negative fTime means the
    /// phase has not started.
    /// </summary>
    void UpdateStarEffect(float fTime)
    {
        if (fTime < 0)
        {
            return;
        }

        int iMaxStar = (int)(fTime / 0.5f) + 1;

        for (int i = 0; i < iMaxStar && i < m_uStar; ++i)
        {
            UIObject3D effect = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
            effect.SetVisible(true);
            if (effect.m_RenderInstance == null)
            {
                effect.LoadUIEffect((uint)(57 + i), 0);
                AudioManager.Play("audio/yinxiao_ui_1.wav.audio", false);
            }
        }
    }

    /// <summary>
    /// Once its local time passes 0.5 s (1.0 s on the OnUpdate clock) this runs every frame,
    /// setting the rating text's visibility and string; the later check overrides the earlier one,
    /// so the text is hidden for Waidiruqin, ChapterTiaozhan and ChapterZhuanji.
    /// </summary>
    void UpdateShowTongguan(float fTime)
    {
        if (fTime < 0)
        {
            return;
        }

        if (fTime > 0.5f)
        {
            if (m_Type == Duplicate.NodeType.Waidiruqin)
            {
                m_TextPingjia.SetVisible(false);
            }
            else
            {
                m_TextPingjia.SetVisible(true);
            }

            if (m_Type == Duplicate.NodeType.ChapterTiaozhan || m_Type == Duplicate.NodeType.ChapterZhuanji)
            {
                m_TextPingjia.SetVisible(false);
            }

            // The string key is the prefix plus the star count, e.g. DUP_WIN_STAR3 for three stars
            // in a non-elite battle.
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupElite)
                m_TextPingjia.SetText(StringManager.GetString("DUP_HARD_WIN_STAR" + m_uStar));
            else
                m_TextPingjia.SetText(StringManager.GetString("DUP_WIN_STAR" + m_uStar));

            // The panel is passed to UIMeshBuilder.AddBuildMesh after the text change, on each
            // frame this branch runs.
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            // Daily dungeons hide the rating and reward rows right after they are set up.
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupDaily)
            {
                DailyResultHide();
            }
        }
    }

    /// <summary>
    /// Maps 1, 2 and 3 stars to their banner images; any other count, including 0, falls back to
    /// the two-star image.
    /// </summary>
    string GetTongGuan(uint uStar)
    {
        if (uStar == 1)
            return "battle_xiansheng";
        if (uStar == 2)
            return "battle_shengli";
        if (uStar == 3)
            return "battle_wansheng";
        return "battle_shengli";
    }

    /// <summary>
    /// Offsets the object along X by half the screen width times t, keeping its layout Y: t = 1
    /// puts it half a screen from its place, t = 0 puts it back at m_fInitX.
    /// </summary>
    void SetObjectPos(UIObject obj, float t)
    {
        obj.SetPosition(obj.m_fInitX + UIManager.m_fScreenWidth / 2 * t, obj.m_fInitY);
    }

    /// <summary>
    /// Slides the experience and coin rows in over 0.2 s of local time: t = fTime / 0.2, clamped to
    /// 1 and then inverted, so at 0.1 s each row sits a quarter screen width from its place, and
    /// from 0.2 s on it stays home. Runs every frame once started.
    /// </summary>
    void UpdateMoveImage(float fTime)
    {
        if (fTime < 0)
        {
            return;
        }

        m_ImageGetExpIcon.SetVisible(true);
        m_TextGetExp.SetVisible(true);
        m_ImageGetMoneyIcon.SetVisible(true);
        m_TextGetMoney.SetVisible(true);

        float t = fTime / 0.2f;

        if (t > 1)
        {
            t = 1;
        }

        t = 1 - t;

        SetObjectPos(m_ImageGetExpIcon, t);
        SetObjectPos(m_TextGetExp, t);
        SetObjectPos(m_ImageGetMoneyIcon, t);
        SetObjectPos(m_TextGetMoney, t);
        if (BattleManager.m_BattleType == BattleManager.EBattleType.DupDaily)
        {
            DailyResultHide();
        }
    }

    /// <summary>
    /// Counts the experience and coin texts up from zero. Dividing by 0.5 makes the ratio reach 1
    /// at 0.5 s, and the clamp holds the full value until the 0.7 s cut-off, after which the text
    /// is left as it was. With m_uExp 200, local time 0.25 gives 100. A zero amount keeps whatever
    /// text the layout had.
    /// </summary>
    void UpdateAnimText(float fTime)
    {
        if (fTime < 0 || fTime > 0.7f)
        {
            return;
        }

        fTime /= 0.5f;

        if (m_uExp != 0)
        {
            uint exp = (uint)(m_uExp * fTime);

            if (exp >= m_uExp)
            {
                exp = m_uExp;
            }

            m_TextGetExp.SetText(exp.ToString());
        }

        if (m_uCoin != 0)
        {
            uint coin = (uint)(m_uCoin * fTime);

            if (coin >= m_uCoin)
            {
                coin = m_uCoin;
            }

            m_TextGetMoney.SetText(coin.ToString());
        }
    }

    /// <summary>
    /// Before its start (negative time) it only sets the double-reward tip and win-info visibility
    /// for four node types. From 0 to 2 s it slides reward slot i in over 0.1 s, starting 0.1 * i
    /// later, so the slot at index 2 moves between 0.2 and 0.3 s, and refreshes the marker images.
    /// </summary>
    void UpdateAnimIcon(float fTime)
    {
        if (fTime < 0)
        {
            if (m_Type == Duplicate.NodeType.ChapterNormal)
            {
                if (ActivityManage.m_DupFanBei)
                {
                    UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips",true) ;
                }
                else
                {
                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                }
            }
            else if (m_Type == Duplicate.NodeType.StageNormal)
            {
                if (ActivityManage.m_DupFanBei)
                {
                    UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", true);
                }
                else
                {
                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                }
            }
            else if (m_Type == Duplicate.NodeType.ChapterHard)
            {
                if (ActivityManage.m_DupFanBei)
                {
                    UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", true);
                }
                else
                {
                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                }
            }
            else if (m_Type == Duplicate.NodeType.Waidiruqin)
            {
                if (ActivityManage.m_DupFanBei)
                {
                    UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", true);
                    m_txt_win_Info.SetVisible(true);

                }
                else
                {
                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                }
                m_TextPingjia.SetVisible(false);
            }
        }
        else
        {
            if (fTime > 2.0f)
            {
                return;
            }

            int iCount = m_ListItemIcon.Count;

            for (int i = 0; i < iCount; ++i)
            {
                ItemIcon item = m_ListItemIcon[i];

                // Local progress for this slot, clamped to 0..1 and then inverted so SetObjectPos
                // moves it from half a screen away (t = 1) to home (t = 0).
                float t = (fTime - 0.1f * i) / 0.1f;

                if (t < 0)
                {
                    t = 0;
                }

                if (t > 1)
                {
                    t = 1;
                }

                t = 1 - t;

                item.m_BG.SetVisible(true);
                item.m_Count.SetVisible(true);
                item.m_Icon.SetVisible(true);



                // Walks the raw reward list again for every slot, in the order ShowBattleResult
                // used, so index j lines up with the marker objects numbered j + 1.
                if (m_fight_listItem != null)
                {
                    for (int j = 0; j < m_fight_listItem.Count; j++)
                    {
                        Item.Config configgif = RewardManager.GetRewardItem((RewardManager.ERewardType)m_fight_listItem[j].RewardType, m_fight_listItem[j].DefineID);
                        if (configgif == null)
                        {
                            // Stops at the first reward with no config, the same point where
                            // ShowBattleResult stopped building slots.
                            break;
                        }

                        // Only rewards 0 to 5 get markers, matching instance_exp1 to
                        // instance_exp6.
                        if (j > 5)
                        {
                            continue;
                        }

                        UIImage xiuliandan = (UIImage)m_uiPanel.GetObject("instance_xiuliandan" + (j + 1).ToString(), UIObject.UIObjectType.Image);
                        // When m_OldStarCount is 0, any reward whose id and type both match an
                        // entry of m_uFirstItem gets its instance_xiuliandan marker.
                        if (RoleDuplicate.m_OldStarCount == 0 && m_stage != null && m_stage.m_uFirstItem != null && m_stage.m_uFirstItem.Length > 0)
                        {
                            for (int k = 0; k < m_stage.m_uFirstItem.Length; k++)
                            {
                                if (m_fight_listItem[j].DefineID == m_stage.m_uFirstItem[k].m_uID && m_fight_listItem[j].RewardType == m_stage.m_uFirstItem[k].m_uType)
                                {
                                    xiuliandan.SetVisible(true);
                                }
                            }
                        }

                        UIImage exp = (UIImage)m_uiPanel.GetObject("instance_exp" + (j + 1).ToString(), UIObject.UIObjectType.Image);
                        if (exp == null)
                        {
                            break;
                        }

                        // Without the double-reward flag the exp marker is hidden; with it, a
                        // marker is shown only for the first reward that meets the battle type's
                        // rule, and the break then ends the scan for this slot.
                        if (ActivityManage.m_DupFanBei == false)
                        {
                            exp.SetVisible(false);
                        }
                        else
                        {
                            // The commodity table is looked up by the reward's define id; a null
                            // result leaves the marker as it was.
                            ItemCommodity.Config combase = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_fight_listItem[j].DefineID];
                            if (combase != null)
                            {
                                // Normal dungeons match commodities positioned as partnersp or
                                // equipmentsp; elite dungeons match define id 40043 or position
                                // jxcom.
                                if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal)
                                {
                                    if (combase.m_ComPos == "partnersp" || combase.m_ComPos == "equipmentsp")
                                    {
                                        if (ActivityManage.m_DupFanBei == false)
                                        {
                                            exp.SetVisible(false);
                                        }
                                        else
                                        {
                                            exp.SetVisible(true);
                                        }
                                        break;
                                    }
                                }
                                else if (BattleManager.m_BattleType == BattleManager.EBattleType.DupElite)
                                {
                                    if (m_fight_listItem[j].DefineID == 40043 || combase.m_ComPos == "jxcom")
                                    {
                                        if (ActivityManage.m_DupFanBei == false)
                                        {
                                            exp.SetVisible(false);
                                        }
                                        else
                                        {
                                            exp.SetVisible(true);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                SetObjectPos(item.m_BG, t);
                SetObjectPos(item.m_Count, t);
                SetObjectPos(item.m_Icon, t);
                SetObjectPos(item.m_instance_shuangbei, t);
                SetObjectPos(item.m_instance_xiuliandan, t);
            }
        }
    }

    /// <summary>
    /// Fills the level bar over 1 s of local time, showing experience as it was before the battle
    /// plus the part gained so far. iExp is the current experience minus the gain not yet shown,
    /// and while it is negative the loop steps back a level, adding that level's requirement. E.g.
    /// level 10 with 50 exp and a 200 gain at time 0 gives -150, so one step adds GetLevelExp(10)
    /// and shows level 9.
    /// </summary>
    void UpdateProgressExp(float fTime)
    {
        if (fTime < 0)
        {
            return;
        }

        if (fTime > 1)
        {
            fTime = 1;
        }

        uint uExp = (uint)(m_uProgressExp * fTime);

        m_uiProgress.SetVisible(true);
        m_TextProgressLevel.SetVisible(true);
        m_uiPanel.SetObjectVisible("image_level", true);

        uint level = RoleInfo.m_uLevel;

        int iExp = (int)(RoleInfo.m_uExp - m_uProgressExp + uExp);

        // The loop never steps below level 1.
        while (iExp < 0 && level > 1)
        {
            int iLevelExp = LevelExp.GetLevelExp((int)level, (int)LevelExp.ERaceType.Null);

            --level;

            iExp += iLevelExp;
        }

        m_TextProgressLevel.SetText(level.ToString());

        int iMaxExp = LevelExp.GetLevelExp((int)level + 1, (int)LevelExp.ERaceType.Null);

        // The bar is iExp over the next level's requirement; reaching or passing it shows a full
        // bar rather than moving on to the next level.
        if (iExp < iMaxExp)
        {
            m_uiProgress.SetValue((float)iExp / iMaxExp);
        }
        else
        {
            m_uiProgress.SetValue(1);
        }
    }

    /// <summary>
    /// Runs when the countdown ends, normal dungeons only. If the role has gained a level since
    /// m_uOldLevel was recorded (and that value is not -1), it stops GuajiManager and leaves;
    /// otherwise it calls GuajiManager.GotoStage.
    /// </summary>
    void GuajiFunc()
    {
        if (BattleManager.m_BattleType != BattleManager.EBattleType.DupNormal)
        {
            return;
        }
        if (RoleInfo.m_uOldLevel != -1 && RoleInfo.m_uLevel > RoleInfo.m_uOldLevel)
        {
            GuajiManager.StopGuaji();
            // The mark must be cleared first, because OnClickExit returns early in normal dungeons
            // while m_guajiMark is set.
            m_guajiMark = false;
            OnClickExit();
        }
        else
        {
            GuajiManager.GotoStage();
        }
    }

    /// <summary>
    /// Each frame runs two independent parts: the countdown while m_guajiMark is set, and, once
    /// ShowBattleResult has set m_bStartAnim, the intro followed by the timed reveal.
    /// </summary>
    internal override void OnUpdate()
    {
        //计时
        if(m_guajiMark)
        {
            // When the countdown drops below zero it is pinned at 0, and m_funcMark lets GuajiFunc
            // fire only once; GuajiSwitch or the end of the intro re-arms it.
            m_countDownTime -=Time.deltaTime;
            if(m_countDownTime<0)
            {
                m_countDownTime=0;
                if(m_funcMark)
                {
                    m_funcMark=false;
                    GuajiFunc();
                }
            }
             
            // Shown as whole seconds followed by the AUTOGUAJI_TIP string, e.g. 2.7 remaining
            // shows 2.
            m_gjCountDown.SetText(Mathf.Floor(m_countDownTime).ToString()+StringManager.GetString("AUTOGUAJI_TIP"));
        }

        if (m_bStartAnim)
        {
            // Intro phase: m_fShowWinTime counts down from 1.2 s. Between 1.2 and 1.0 nothing
            // changes, and between 0.8 and 0.1 the group holds still.
            if (m_fShowWinTime > 0)
            {
                m_fShowWinTime -= Time.deltaTime;

                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    // Between 1.0 and 0.8 the banner is loaded for the star count and shrinks
                    // linearly: at 1.0 the scale is 5 * 0.5 + 1.5 = 4.0, and at 0.8 it reaches
                    // m_fWinInitScale, 1.5.
                    float fScale = 5 * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.Load(GetTongGuan(m_uStar), false);
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // Between 0.1 and 0 the blend factor 1 - time / 0.2 runs from 0.5 to 1, so the
                    // group jumps halfway from centre to its layout spot and then slides the rest.
                    // Over the same span the scale goes from 1.25 to 1 and the mask alpha (scale *
                    // 0.8) from 1.0 to 0.8.
                    Vector2 vPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - m_fShowWinTime / 0.2f);

                    float fScale = Mathf.Lerp(m_fWinInitScale, 1, 1 - m_fShowWinTime / 0.2f);

                    m_effectWin.SetWorldPosition(vPos.x, vPos.y);
                    m_effectWin.SetScale(fScale);
                    m_ImageTongguan.SetWorldPosition(vPos.x + m_vWinOffSet1.x, vPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);
                    m_ImageTongguanBG.SetWorldPosition(vPos.x + m_vWinOffSet2.x, vPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);

                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;

                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0)
                {
                    m_uiPanel.SetObjectVisible("end_bg0", true);
                    m_uiPanel.SetObjectVisible("end_bg1", true);
                    m_uiPanel.SetObjectVisible("end_expbg0", true);
                    m_uiPanel.SetObjectVisible("end_expbg1", true);
                    m_uiPanel.SetObjectVisible("end_expbg2", true);
                    m_uiPanel.SetObjectVisible("end_fengexian0", true);
                    m_uiPanel.SetObjectVisible("end_fengexian1", true);
                    //显示自动挂机按钮
                    if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal)
                    {
                        if (OpenLimit.GetOpen((uint)OpenLimit.EnterType.AUTO_COMPLETE))
                        {
                            m_guajiBtn.SetVisible(true);
                            m_guajiBtnText.SetVisible(true);
                            if (GuajiManager.m_isGuajiIng)
                            {
                                m_guajiBtn.Load("new_end_jiesuguaji", "new_end_jiesuguaji", "new_end_jiesuguaji");
                                m_guajiMark = true;
                                m_gjCountDown.SetVisible(true);
                                m_funcMark=true;
                            }
                            else
                            {
                                m_guajiMark = false;
                                m_guajiBtn.Load("new_end_kaishiguaji", "new_end_kaishiguaji", "new_end_kaishiguaji");
                                m_gjCountDown.SetVisible(false);
                            }
                        }

                    }
                    else
                    {
                        m_guajiBtn.SetVisible(false);
                        m_guajiBtnText.SetVisible(false);
                        m_gjCountDown.SetVisible(false);
                    }

                    // Snaps the group exactly to its layout spot at scale 1, since the last lerp
                    // frame can stop short of it.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1);

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // The role model loads with its render id and the effect for its TP level; the
                    // win animation name is set only when a render instance exists.
                    m_objRole.Load(RoleInfo.m_uRenderID, true, 0);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));

                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }

                    // Shows up to three star effects and loads each once; their sounds are played
                    // separately by the m_fDelayTime check below.
                    for (int i = 0; i < 3 && i < m_uStar; ++i)
                    {
                        UIObject3D effect = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
                        effect.SetVisible(true);
                        if (effect.m_RenderInstance == null)
                        {
                            effect.LoadUIEffect((uint)(57 + i), 0);
                        }
                    }
                }
            }
            else
            {
                // Reveal phase: an m_fStartTime of 0 means not yet started, so the first frame
                // records the game clock and fTime counts from there.
                if (m_fStartTime == 0)
                {
                    m_fStartTime = GameRoot.m_fTimeSinceGameStart;
                }

                float fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;

                // Each star up to m_uStar plays its sound once, when fTime reaches its delay
                // (0.15, 0.8 or 0.45 s); zeroing the entry stops repeats.
                for (int i = 0; i < 3 && i < m_uStar; ++i)
                {
                    if (m_fDelayTime[i] > 0 && fTime >= m_fDelayTime[i])
                    {
                        m_fDelayTime[i] = 0;
                        AudioManager.Play("audio/yinxiao_ui_1.wav.audio", false);
                    }
                }

                // Phase offsets: the rating, the currency rows and the level bar start at 0.5 s,
                // the counting text at 0.7 s and the reward slots at 0.9 s. Each helper ignores
                // negative time except UpdateAnimIcon, which uses it to set the tip texts.
                UpdateShowTongguan(fTime - 0.5f);
                UpdateMoveImage(fTime - 0.5f);
                UpdateAnimText(fTime - 0.7f);
                UpdateAnimIcon(fTime - 0.9f);
                UpdateProgressExp(fTime - 0.5f);
            }
        }
    }


    /// <summary>
    /// Exit handler for the panel. It does nothing in a normal dungeon while the countdown mode is
    /// on, and it closes only after the reveal clock has run 1.5 s, or 2.0 s when reward slots
    /// exist, so earlier presses are ignored. Closing calls BattleManager.Stop first.
    /// </summary>
    internal void OnClickExit()
    {
        ///若自动游戏是从副本界面打开的则不消失这个界面
        if (BattleManager.m_BattleType==BattleManager.EBattleType.DupNormal&&m_guajiMark)
        {
            return;
        }
        // Cleared on every call that passes the first check, even when the time gate below keeps
        // the screen open.
        GuajiManager.m_isFromGuaJiUI = false;
        if (m_ListItemIcon.Count < 1)
        {
            if (m_fStartTime > 0 && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
            {
                BattleManager.Stop();
                Close();
            }
        }
        else
        {
            if (m_fStartTime > 0 && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 2.0f)
            {
                BattleManager.Stop();
                Close();
            }
        }
    }

    /// <summary>
    /// Reads the reward config that ShowBattleResult stored in the icon's m_UserData and opens the
    /// item info layer with the battle count written into it.
    /// </summary>
    void OnClickItemIcon()
    {
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, (int)item.m_uCount, 0);
    }

    /// <summary>
    /// Must run after OnCreate. It stores the inputs for the update helpers, prepares the tip texts
    /// hidden so UpdateAnimIcon can show them, builds one ItemIcon per reward in list order and
    /// finally sets m_bStartAnim, which starts the intro in OnUpdate.
    /// </summary>
    internal void ShowBattleResult(Duplicate.Stage stage, uint uStar, uint uExp, uint uCoin, List<DupResultItems> listItem, Duplicate.NodeType type = Duplicate.NodeType.NodeNone, uint jtAdd = 0, string bossName = null)
    {
        m_stage = stage;
        m_fight_listItem = listItem;
        m_Type = type;

        // For the four node types with a double-reward tip, the text is filled while the tip stays
        // hidden; UpdateAnimIcon makes it visible before the slots animate in.
        if (type == Duplicate.NodeType.ChapterNormal)
        {
            if (ActivityManage.m_DupFanBei)
            {
                UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                txt.SetText(string.Format(StringManager.GetString("JUQINGFUBENSHUANGBEI")));
            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
            }
        }
        else if (type == Duplicate.NodeType.StageNormal)
        {
            if (ActivityManage.m_DupFanBei)
            {
                UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                txt.SetText(string.Format(StringManager.GetString("JUQINGFUBENSHUANGBEI")));
            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
            }
        }
        else if (type == Duplicate.NodeType.ChapterHard)
        {
            if (ActivityManage.m_DupFanBei)
            {
                UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                txt.SetText(string.Format(StringManager.GetString("HARDFUBENSHUANGBEI")));
            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
            }
        }
        else if (type == Duplicate.NodeType.Waidiruqin)
        {
            m_txt_win_Info.SetVisible(true);
            m_txt_win_Info.SetText(string.Format(StringManager.GetString("WAIDIRUQIN_1"), bossName));
            if (ActivityManage.m_DupFanBei)
            {
                UIText txt = (UIText)m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
                txt.SetText(string.Format(StringManager.GetString("HARDFUBENSHUANGBEI")));
                m_txt_win_Info.SetVisible(true);

            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_shuangbeitips", false);
            }
            m_TextPingjia.SetVisible(false);
        }

        // A jtAdd of 0 hides the bonus line; otherwise the line shows the JTJNADDTIP string, the
        // number and a closing parenthesis, so 15 gives the tip text followed by 15).
        if (jtAdd == 0)
        {
            m_jtAddText.SetVisible(false);
        }
        else
        {
            m_jtAddText.SetVisible(true);
            m_jtAddText.SetText(StringManager.GetString("JTJNADDTIP") + jtAdd.ToString() + ")");
        }

        m_uStar = uStar;
        m_uExp = uExp;
        m_uCoin = uCoin;
        // m_uProgressExp holds the gain that UpdateProgressExp subtracts from the role's current
        // experience to rebuild the bar's starting point.
        m_uProgressExp = uExp;

        if (listItem != null)
        {
            for (int i = 0; i < listItem.Count; ++i)
            {
                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)listItem[i].RewardType, listItem[i].DefineID);

                // The first reward without a config ends the loop, and later rewards get no slot.
                if (item == null)
                {
                    break;
                }

                UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1), UIObject.UIObjectType.Icon);
                UIText txt = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1), UIObject.UIObjectType.Text);
                UIImage bg = (UIImage)m_uiPanel.GetObject("wupin" + (i + 1), UIObject.UIObjectType.Image);
                UIImage exp = (UIImage)m_uiPanel.GetObject("instance_exp" + (i + 1), UIObject.UIObjectType.Image);
                UIImage xiuliandan = (UIImage)m_uiPanel.GetObject("instance_xiuliandan" + (i + 1), UIObject.UIObjectType.Image);

                // A reward whose slot objects are missing is skipped, so slot numbers follow the
                // reward index, not the count of slots built.
                if (icon != null && txt != null && bg != null)
                {
                    // Writes the battle count into the config so the icon and the item info dialog
                    // both show it.
                    item.m_uCount = listItem[i].Count;

                    icon.LoadItem(item);
                    icon.m_pCallBack = OnClickItemIcon;
                    icon.m_UserData = item;

                    txt.SetText("x" + listItem[i].Count);
                    // The slot starts hidden; UpdateAnimIcon shows it and slides it in.
                    bg.SetVisible(false);
                    icon.SetVisible(false);
                    txt.SetVisible(false);
                    exp.SetVisible(false);
                    xiuliandan.SetVisible(false);
                    ItemIcon it = new ItemIcon();
                    it.m_BG = bg;
                    it.m_Icon = icon;
                    it.m_Count = txt;
                    it.m_Item = item;
                    it.m_instance_shuangbei = exp;
                    it.m_instance_xiuliandan = xiuliandan;

                    m_ListItemIcon.Add(it);
                }
            }

            // Hides every slot from the first unused index onward until the layout has no further
            // iconwupin object; with two rewards, slots 3, 4 and on are hidden.
            int called = m_ListItemIcon.Count;

            // 补全替换掉的奖励
            for (; ; ++called)
            {
                UIIcon icon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (called + 1), UIObject.UIObjectType.Icon);

                if (icon == null)
                {
                    break;
                }

                icon.SetVisible(false);
                m_uiPanel.SetObjectVisible("wupin" + (called + 1), false);
                m_uiPanel.SetObjectVisible("numwupin" + (called + 1), false);
            }
        }

        // Set last, so OnUpdate starts only once all the fields above are in place.
        m_bStartAnim = true;
    }

    /// <summary>
    /// Hides the rating, the currency rows and the level bar, the widgets a daily dungeon result
    /// does not show.
    /// </summary>
    void DailyResultHide()
    {
        m_TextPingjia.SetVisible(false);
        m_ImageGetExpIcon.SetVisible(false);
        m_TextGetExp.SetVisible(false);
        m_ImageGetMoneyIcon.SetVisible(false);
        m_TextGetMoney.SetVisible(false);
        m_uiProgress.SetVisible(false);
        m_TextProgressLevel.SetVisible(false);
    }

    /// <summary>
    /// Button handler that flips GuajiManager.m_isGuajiIng. Turning it on restarts the countdown at
    /// m_fTime, clears the already-fought ids and arms m_funcMark; turning it off hides the
    /// countdown, clears m_guajiMark and stops GuajiManager.
    /// </summary>
    void GuajiSwitch()
    {
        GuajiManager.m_isGuajiIng = !GuajiManager.m_isGuajiIng;
        if (GuajiManager.m_isGuajiIng)
        {
            m_guajiBtn.Load("new_end_jiesuguaji", "new_end_jiesuguaji", "new_end_jiesuguaji");
            m_gjCountDown.SetVisible(true);
            m_guajiMark = true;
            m_countDownTime = m_fTime;
            GuajiManager.ClearAlreadyFightIds();
            m_funcMark = true;
            //从非挂机界面进行挂机时 表示这里参与挂机的是体力
            if(!GuajiManager.m_isFromGuaJiUI)
            {
                GuajiManager.m_isAutoUseTili=true;
            }
        }    
        else
        {
            m_guajiBtn.Load("new_end_kaishiguaji", "new_end_kaishiguaji", "new_end_kaishiguaji");
            m_gjCountDown.SetVisible(false);
            m_guajiMark = false;
            GuajiManager.StopGuaji();
        }

    }

    UIPanel m_uiPanel = null;
    UIProgress m_uiProgress = null;
    UIText m_TextProgressLevel = null;
    UIObject3D m_objRole = null;

    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;
    UIText m_TextPingjia = null;

    UIImage m_ImageGetExpIcon = null;
    UIText m_TextGetExp = null;

    UIImage m_ImageGetMoneyIcon = null;
    UIText m_TextGetMoney = null;
    UIText m_jtAddText = null;

    /// <summary>
    /// Filled by ShowBattleResult; its count decides which time gate OnClickExit uses.
    /// </summary>
    List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();

    /// <summary>
    /// Set by ShowBattleResult; OnUpdate animates nothing until then.
    /// </summary>
    bool m_bStartAnim = false;

    uint m_uStar = 0;
    uint m_uExp = 0;
    uint m_uCoin = 0;
    uint m_uProgressExp = 0;

    /// <summary>
    /// Intro timer that OnUpdate counts down; once it is at or below zero, the reveal phase takes
    /// over.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    /// <summary>
    /// Game-clock time when the reveal began; 0 means not yet begun, which also keeps OnClickExit
    /// from closing.
    /// </summary>
    float m_fStartTime = 0;

    /// <summary>
    /// Scale of the win group while it is centred; the intro brings it back to 1.
    /// </summary>
    float m_fWinInitScale = 1.5f;
    /// <summary>
    /// Per-star sound delay in reveal seconds, indexed by star; each entry is zeroed once played.
    /// </summary>
    float[] m_fDelayTime = { 0.15f, 0.8f, 0.45f };

    /// <summary>
    /// Layout position of the win effect, read in OnCreate.
    /// </summary>
    Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Screen centre, computed from UIManager's screen size when the instance is built.
    /// </summary>
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    /// <summary>
    /// Offsets of the banner image and its background from the win effect, taken in OnCreate.
    /// </summary>
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;

    Duplicate.NodeType m_Type = Duplicate.NodeType.NodeNone;
    UIText m_txt_win_Info = null;
    private List<DupResultItems> m_fight_listItem = null;
    private Duplicate.Stage m_stage=null;
    //自动游戏按钮
    private UIButton m_guajiBtn=null;
    private UIText m_guajiBtnText = null;
    private UIText m_gjCountDown=null;
    /// <summary>
    /// Set while the countdown mode is on; OnClickExit reads it to keep the screen open.
    /// </summary>
    internal bool m_guajiMark=false;
    /// <summary>
    /// Seconds left before GuajiFunc runs; it starts at m_fTime and GuajiSwitch resets it to that
    /// value.
    /// </summary>
    private float m_countDownTime=m_fTime;
    /// <summary>
    /// True while GuajiFunc may still fire for the current countdown.
    /// </summary>
    private bool m_funcMark = true;
}
