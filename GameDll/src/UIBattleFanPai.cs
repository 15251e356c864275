/*
 * Runs the post-battle card-flip reward screen as a chain of timed stages, driven from OnUpdate by
 * flags and countdown fields. OnCreate builds the panel and starts the opening slides. When each
 * stage ends it arms the next: decorations slide in, the centre card scales in with a bounce while
 * the panel shakes and the title drops, the side cards shuffle into the centre and are dealt back
 * out, and then each card in turn lifts while the player waits. A click flips the chosen card to
 * show the reward given through settCardReward, and the other two then flip with random entries
 * from the CardReward config. Only after that reveal does a click or the space callback stop the
 * battle and close the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIBattleFanPai : IGameUI<UIBattleFanPai>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibattlefanpai.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uibattlefanpai.xml is error");
            return;
        }
        // The space callback goes to OnClickClose, which does nothing until showCardInfo1 has set
        // m_over.
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        string szName = "";

        // Reward slots 0..2 use the same indices as m_card_icon. They start hidden; showCardInfo
        // shows the chosen slot and showCardInfo1 shows the other two.
        for (int i = 0; i < 3; ++i)
        {
            /// 加载道具
            szName = "rewards"+i.ToString();
            m_reward_icon[i] = (UIIcon)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Icon);
            m_reward_icon[i].SetVisible(false);

            szName = "txttitle" + i.ToString();
            m_reward_title[i] = (UIText)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Text);
            m_reward_title[i].SetVisible(false);

            szName = "num" + i.ToString();
            m_reward_num[i] = (UIText)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Text);
            m_reward_num[i].SetVisible(false);
        }

        // 翻牌
        for (int i = 0; i < 1; ++i)
        {
            szName = "card_left_" + i.ToString();
            m_fanCardLeft[i] = (UIIcon)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Icon);

            szName = "card_right_" + i.ToString();
            m_fanCardRight[i] = (UIIcon)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Icon);
        }

        // 翻牌2
        m_card_icon[0] = m_fanCardLeft[0];
        // Cards are indexed 0 = left, 1 = centre, 2 = right throughout. Entries 0 and 2 are the
        // same objects as m_fanCardLeft[0] and m_fanCardRight[0], so the shuffle and deal code
        // moves these clickable cards.
        m_card_icon[2] = m_fanCardRight[0];
        m_card_icon[1] = (UIIcon)m_uiPanel.GetObject("cardcenter", UIObject.UIObjectType.Icon);
        for (int i = 0; i < 3; ++i)
        {
            // The copy gives each delegate its own index. A C# for loop shares one variable across
            // iterations, so capturing i directly would leave all three callbacks seeing its final
            // value 3.
            int idx = i;
            m_card_icon[i].m_pCallBack = delegate() { OnCardClick(idx); };
            // pos0 is the card's rest position and pos1 is 12 units smaller in y. Since y grows
            // downward here (rect bottom is greater than top), pos1 is the raised spot of the lift
            // in updateMoveRecard.
            m_reward_icon_pos0[i].Set(m_card_icon[i].m_fInitX, m_card_icon[i].m_fInitY);
            m_reward_icon_pos1[i].Set(m_card_icon[i].m_fInitX, m_card_icon[i].m_fInitY - 12f);
        }

        szName = "tips1";
        m_tips1 = (UIText)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Text);
        // The continue tip stays hidden until showCardInfo1 finishes the reveal.
        m_tips1.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));
        m_tips1.SetVisible(false);

        UIObjectWaver.addWaverObject(m_uiPanel, m_tips1);

        // This pool supplies the rewards shown on the two unchosen cards. showCardInfo1 reads
        // entries 0 and 1, which is why showCardInfo stops when there are fewer than two.
        m_random_cardReward = CardReward.getRandConfigTwo();

        // The unscaled size is kept here so updateIconScale can derive each frame's rect from it,
        // not from the already-scaled rect.
        m_width = m_card_icon[1].m_fWidth;
        m_hight = m_card_icon[1].m_fHeight;
        // The centre card stays hidden until moveBackImageOver starts its scale-in.
        m_card_icon[1].SetVisible(false);
        // Base y for the shake offsets in updateIconScale.
        m_panel_y = m_uiPanel.m_fY;

        for (int i = 0; i < 1; ++i)
        {
            // Start and end points for the shuffle (move) and the deal (FaPai): each side card
            // travels between its own initial spot and m_centenr.
            m_vctLeft[i] = new Vector2(m_fanCardLeft[i].m_fInitX, m_fanCardLeft[i].m_fInitY);
            m_vctRigth[i] = new Vector2(m_fanCardRight[i].m_fInitX, m_fanCardRight[i].m_fInitY);
        }
        m_centenr = new Vector2(m_card_icon[1].m_fInitX, m_card_icon[1].m_fInitY);

        // 翻牌特效
        for (int i = 0; i < 3; ++i)
        {
            szName = "cardcenter_object0_" + i.ToString();
            m_object_fanPai0[i] = (UIObject3D)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Object3D);
            // The effect objects get their own rest and raised positions, mirroring pos0/pos1, so
            // they follow the card during the lift.
            m_reward_icon_animPos0[i].Set(m_object_fanPai0[i].m_fInitX, m_object_fanPai0[i].m_fInitY);
            m_reward_icon_animPos1[i].Set(m_object_fanPai0[i].m_fInitX, m_object_fanPai0[i].m_fInitY - 12f);

            szName = "cardcenter_object1_" + i.ToString();
            m_object_fanPai1[i] = (UIObject3D)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Object3D);

            szName = "cardcenter_object2_" + i.ToString();
            m_object_fanPai2[i] = (UIObject3D)m_uiPanel.GetObject(szName, UIObject.UIObjectType.Object3D);
        }

        // This must run before the opening slides. It hides the decorations and records the
        // title's parked rect, which PlayTitleAnimation later animates from.
        StopBackImageAnimation();

        // 播放动画
        playScaleAnimation();
        // playMoveAnimation starts the callback chain; m_moveTotalTime begins at its field value
        // 0.5 for the later scale stage.
        playMoveAnimation();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_canScale)
        {
            // Time accumulates before updateIconScale reads it. Starting from 0.5, the bounce
            // curve is entered halfway through.
            m_moveTotalTime += GameRoot.m_fTimeSinceLastFrame;
            updateIconScale();
        }
        if (m_xiPai)
        {
            playXiPaiAnimation();
        }
        if (m_canPlayTitleAnimation)
        {
            PlayTitleAnimation();
        }
        if (m_faPai)
        {
            PlayFaPai();
        }

        // playXiPaiAnimation sets this 0.2 s gap between shuffle and deal. Because the m_faPai
        // check sits above, dealing starts on the frame after it expires.
        if (waitingFaPai > 0f)
        {
            waitingFaPai -= GameRoot.m_fTimeSinceLastFrame;
            if (waitingFaPai <= 0f)
            {
                m_faPai = true;
            }
        }

        // This countdown is set to 0.3 by OnCardClick. When it expires, the first flip effect on
        // the chosen slot is replaced by the second, and m_fanPaiTime then gives that second
        // effect 0.2 s before showCardInfo reveals the reward.
        if (m_waittingFanPai > 0f)
        {
            m_waittingFanPai -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingFanPai <= 0f)
            {
                m_waittingFanPai = 0f;
                // The card stays hidden while the second effect plays; showCardInfo makes it
                // visible again.
                m_card_icon[m_idx_select].SetVisible(false);
                m_obj_fanPai.Destroy();
                m_obj_fanPai1.LoadUIEffect(64, 0);
                m_fanPaiTime = 0.2f;
            }
        }

        // This block sits after the one that sets it, so the same frame already subtracts its
        // frame time.
        if (m_fanPaiTime > 0f)
        {
            m_fanPaiTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fanPaiTime <= 0f)
            {
                m_fanPaiTime = 0f;
                m_obj_fanPai1.Destroy();
                showCardInfo();
            }
        }

        // 翻完后滚动卡牌
        if (m_canFanPai && (!m_stopMoveIcon))
        {
            updateMoveRecard();
        }

        // showCardInfo sets this to 1. When it expires, the two unchosen cards are hidden under
        // their own flip effects.
        if (m_left_double_time > 0f)
        {
            m_left_double_time -= GameRoot.m_fTimeSinceLastFrame;
            if (m_left_double_time <= 0f)
            {
                m_left_double_time = 0f;
                for (int i = 0; i < 3; ++i)
                {
                    if (i == m_idx_select)
                    {
                        continue;
                    }
                    // 圆圈特效
                    m_object_fanPai1[i].LoadUIEffect(64, 0);
                    m_card_icon[i].SetVisible(false);
                }
                // 翻牌特效消失后，显示卡牌内容
                m_double_leftFanPaiTime = 0.2f;
            }
        }
        // After a further 0.2 s the unchosen cards reappear, their flip effects end and
        // showCardInfo1 fills in their rewards.
        if (m_double_leftFanPaiTime > 0f)
        {
            m_double_leftFanPaiTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_double_leftFanPaiTime <= 0f)
            {
                m_double_leftFanPaiTime = 0f;
                for (int i = 0; i < 3; ++i)
                {
                    if (i == m_idx_select)
                    {
                        continue;
                    }
                    m_card_icon[i].SetVisible(true);
                    // 翻牌过程特效停止
                    m_object_fanPai1[i].Destroy();
                }

                showCardInfo1();
            }
        }
    }

    void dobultLeftFanPai()
    {
    }

    /// <summary>
    /// m_move_icon_time counts down from 3.5 for the card at m_move_icon_idx. Above 1.5 it waits,
    /// loading the highlight effect once after it drops below 2. From 1.5 to 1 the card and its
    /// effect ease up; from 1 to 0.5 the card holds; from 0.5 to 0 both ease back. At 0 or below
    /// everything resets and the next card starts.
    /// </summary>
    void updateMoveRecard()
    {
        m_move_icon_time -= GameRoot.m_fTimeSinceLastFrame;
        if (m_move_icon_time > 1.5)
        {
            // m_show_icon_anim keeps the effect from being loaded again on every frame of the 2 to
            // 1.5 window.
            if (m_move_icon_time < 2f && (!m_show_icon_anim))
            {
                m_show_icon_anim = true;
                m_object_fanPai0[m_move_icon_idx].LoadUIEffect(62, 0);
            }
            return;
        }
        if (m_move_icon_time <= 1.5f && m_move_icon_time >= 1f)
        {
            Vector2 start = m_reward_icon_pos0[m_move_icon_idx];
            Vector2 end = m_reward_icon_pos1[m_move_icon_idx];
            // x = 0.5 - (t - 1) runs 0..0.5 as t goes 1.5..1, so the cosine argument (PI * x /
            // 0.5) runs 0..PI and pertime = (1 - cos) / 2 eases from 0 to 1. At t = 1.25, pertime
            // is 0.5.
            float pertime = -0.5f * ((float)Math.Cos(Mathf.PI * (0.5 - (m_move_icon_time - 1f)) / 0.5) - 1);
            Vector2 tmppos = new Vector2();
            // Both branches compute start + (end - start) * pertime; the split only keeps each
            // bracketed difference non-negative.
            if (start.x >= end.x)
            {
                tmppos.x = start.x - (start.x - end.x) * pertime;
            }
            else
            {
                tmppos.x = start.x +  (end.x - start.x) * pertime;
            }
            if (start.y >= end.y)
            {
                tmppos.y = start.y - (start.y - end.y) * pertime;
            }
            else
            {
                tmppos.y = start.y + (end.y - start.y) * pertime;
            }
            m_card_icon[m_move_icon_idx].SetPosition(tmppos.x, tmppos.y);

            // The same easing moves the effect object between its own rest and raised points, so
            // it stays with the card.
            start = m_reward_icon_animPos0[m_move_icon_idx];
            end = m_reward_icon_animPos1[m_move_icon_idx];
            pertime = -0.5f * ((float)Math.Cos(Mathf.PI * (0.5 - (m_move_icon_time - 1f)) / 0.5) - 1);
            tmppos = new Vector2();
            if (start.x >= end.x)
            {
                tmppos.x = start.x - (start.x - end.x) * pertime;
            }
            else
            {
                tmppos.x = start.x + (end.x - start.x) * pertime;
            }
            if (start.y >= end.y)
            {
                tmppos.y = start.y - (start.y - end.y) * pertime;
            }
            else
            {
                tmppos.y = start.y + (end.y - start.y) * pertime;
            }
            m_object_fanPai0[m_move_icon_idx].SetPosition(tmppos.x, tmppos.y);
        }
        else if (m_move_icon_time < 1f && m_move_icon_time >= 0.5)
        {
            // Only the card is pinned during the hold; the effect object keeps its last position
            // from the rising phase.
            m_card_icon[m_move_icon_idx].SetPosition(m_reward_icon_pos1[m_move_icon_idx].x, m_reward_icon_pos1[m_move_icon_idx].y);
        }
        else if (m_move_icon_time < 0.5 && m_move_icon_time > 0f)
        {
            Vector2 start = m_reward_icon_pos1[m_move_icon_idx];
            Vector2 end = m_reward_icon_pos0[m_move_icon_idx];
            // Here x = 0.5 - t runs 0..0.5 as t goes 0.5..0, so the card eases from the raised
            // point back to rest.
            float pertime = -0.5f * ((float)Math.Cos(Mathf.PI * (0.5 - m_move_icon_time) / 0.5) - 1);
            Vector2 tmppos = new Vector2();
            if (start.x >= end.x)
            {
                tmppos.x = start.x - (start.x - end.x) * pertime;
            }
            else
            {
                tmppos.x = start.x + (end.x - start.x) * pertime;
            }
            if (start.y >= end.y)
            {
                tmppos.y = start.y - (start.y - end.y) * pertime;
            }
            else
            {
                tmppos.y = start.y + (end.y - start.y) * pertime;
            }
            m_card_icon[m_move_icon_idx].SetPosition(tmppos.x, tmppos.y);

            start = m_reward_icon_animPos1[m_move_icon_idx];
            end = m_reward_icon_animPos0[m_move_icon_idx];
            pertime = -0.5f * ((float)Math.Cos(Mathf.PI * (0.5 - m_move_icon_time) / 0.5) - 1);
            tmppos = new Vector2();
            if (start.x >= end.x)
            {
                tmppos.x = start.x - (start.x - end.x) * pertime;
            }
            else
            {
                tmppos.x = start.x + (end.x - start.x) * pertime;
            }
            if (start.y >= end.y)
            {
                tmppos.y = start.y - (start.y - end.y) * pertime;
            }
            else
            {
                tmppos.y = start.y + (end.y - start.y) * pertime;
            }
            m_object_fanPai0[m_move_icon_idx].SetPosition(tmppos.x, tmppos.y);
        }
        else
        {
            // 完成一次移动
            m_card_icon[m_move_icon_idx].SetPosition(m_reward_icon_pos0[m_move_icon_idx].x, m_reward_icon_pos0[m_move_icon_idx].y);
            // The effect is loaded onto this same object again in the next cycle once the
            // countdown falls below 2.
            m_object_fanPai0[m_move_icon_idx].Destroy();
            m_show_icon_anim = false;

            // The highlighted card cycles 0, 1, 2, 0, and so on, each cycle lasting 3.5.
            ++m_move_icon_idx;
            if (m_move_icon_idx >= 3)
            {
                m_move_icon_idx = 0;
            }
            m_move_icon_time = 3.5f;
        }
        // The panel is handed to UIMeshBuilder after the positions change, as the other
        // position-changing methods here also do.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// The scale is 9 - 8 * bounceTime(t). At the starting t = 0.5, bounceTime gives 0.765625, so
    /// the card starts at 2.875 times its size. At t = 1 bounceTime is 1 and the scale settles at
    /// exactly 1.
    /// </summary>
    void updateIconScale()
    {
        float tmpscale = 0f;
        // Past 1 the time is clamped, scaling ends and the shuffle begins on the next update.
        if (m_moveTotalTime > 1f)
        {
            m_moveTotalTime = 1f;
            m_canScale = false;
            m_xiPai = true;
            tmpscale = 1f;
        }
        else
        {
            tmpscale = 8 - 8 * bounceTime(m_moveTotalTime) + 1;
        }

        // The rect is rebuilt around its current centre each frame so the card grows and shrinks
        // in place.
        float cx = (m_card_icon[1].m_Rect.m_fRight + m_card_icon[1].m_Rect.m_fLeft) / 2.0f;
        float cy = (m_card_icon[1].m_Rect.m_fBottom + m_card_icon[1].m_Rect.m_fTop) / 2.0f;
        UIRect rect = new UIRect();
        rect.m_fLeft = cx - tmpscale * m_width / 2.0f;
        rect.m_fBottom = cy + tmpscale * m_hight / 2.0f;
        rect.m_fTop = cy - tmpscale * m_hight / 2.0f;
        rect.m_fRight = cx + tmpscale * m_width / 2.0f;

        m_card_icon[1].m_Rect.SetRect(rect);
        if (m_moveTotalTime >= 0.8f)
        {
            // Shake offsets come from m_panelMove in 0.02 steps. For example, t = 0.85 gives index
            // 2 and a -15 offset. Clamping t to 1 keeps the index at most 10, the last of its 11
            // entries.
            int movecount = (int)((m_moveTotalTime - 0.8f) / 0.02f);
            m_uiPanel.SetPosition(m_uiPanel.m_fX, m_panel_y + m_panelMove[movecount]);
        }

        // From t = 0.7 the title becomes visible and its drop in PlayTitleAnimation is enabled.
        if (m_moveTotalTime >= 0.7)
        {
            if (!m_canBackImageMove)
            {
                m_canPlayTitleAnimation = true;
                UIImage image = (UIImage)m_uiPanel.GetObject("common_biaotou0", UIObject.UIObjectType.Image);
                image.SetVisible(true);
            }
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void OnClickClose()
    {
        // Ignored until showCardInfo1 sets m_over, so neither space nor a click can close the
        // panel mid-animation.
        if (!m_over)
        {
            return;
        }
        BattleManager.Stop();
        IGameUI<UIBattleFanPai>.Close(false);
    }

    /// <summary>
    /// Shows all three cards once this has been called three times; the counter is never reset.
    /// </summary>
    internal void moveEndSet()
    {
        m_moveOverCount++;
        if (m_moveOverCount >= 3)
        {
            for (int i = 0; i < 3; ++i)
            {
                m_card_icon[i].SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Reveals the two unchosen cards. It loads the final effect on the centre slot, sets m_over,
    /// switches every card to the battle_fanpai1 image, and fills the other slots from
    /// m_random_cardReward[0] and [1].
    /// </summary>
    void showCardInfo1()
    {

        // 展示卡牌特效
        m_obj_fanPai2.LoadUIEffect(63, 0);

        // From here on OnCardClick and OnClickClose close the screen instead of flipping.
        m_over = true;
        // 设置图标
        int k = 0;
        for (int j = 0; j < m_card_icon.Length; ++j)
        {
            m_card_icon[j].Load("battle_fanpai1");
        }

        for (int i = 0; i < 3; ++i)
        {
            if (i == m_idx_select)
            {
                continue;
            }
            string reward = "";
            if (i == m_idx_select)
            {
                reward = CardReward.GetCardRewardItemInfo(m_tcardReward.defineid, m_tcardReward.random);
            }
            else
            {
                // Loops until a non-empty entry is drawn, so a config whose items are all empty
                // strings would never finish.
                while (reward.Length < 1)
                {
                    int idx = UnityEngine.Random.Range(0, m_random_cardReward[k].m_item.Length);
                    if (idx < m_random_cardReward[k].m_item.Length)
                    {
                        reward = m_random_cardReward[k].m_item[idx];
                    }
                }
                k++;
            }
            if (reward.Length > 0)
            {
                // Each entry has the form rewardType-targetType-count. With fewer than three parts
                // the slot is still shown with its icon and texts unset; a non-numeric part makes
                // Convert.ToUInt32 throw.
                string[] strSplit = reward.Split(new char[] { '-' });
                if (strSplit.Length >= 3)
                {
                    UInt32 targetType = Convert.ToUInt32(strSplit[1]);
                    UInt32 count = Convert.ToUInt32(strSplit[2]);
                    UInt32 rewardType = Convert.ToUInt32(strSplit[0]);

                    if (i == m_idx_select)
                    {
                        count = m_tcardReward.count;                
                    }
                    // A count of 0 means the amount scales with the role's level, rounded down to
                    // a multiple of 10.
                    if (count == 0)
                    {
                        UInt32 tmplevel = 0;
                        // Battle type 1 uses the rounded level directly; any other type adds
                        // 100000 first, so level 37 gives 100030.
                        if (m_battle_type == UIBATTLE_TYPE.UIBATTLE_TYPE_1)
                        {
                            tmplevel = RoleInfo.m_uLevel - (RoleInfo.m_uLevel % 10);
                        }
                        else
                        {
                            tmplevel = RoleInfo.m_uLevel - (RoleInfo.m_uLevel % 10) + 100000u;
                        }
                        // rand lies between 0.8 and 1.4999, since integer Random.Range excludes
                        // its upper bound of 15000.
                        float rand = (UnityEngine.Random.Range(8000, 15000)) / 10000f;
                        // Worked example: level 37 rounds to 30, and 30^0.95 is about 25.3. With
                        // rand 1.0 that gives 25.3 * 28 = 708.7, plus 30 * 5 = 150, so 858.7,
                        // truncated to 858.
                        count = (UInt32)((Math.Pow(tmplevel, 0.95) * 28 * rand + tmplevel * 5));
                    }
                    // If no item config is found, the slot is still shown but its icon and texts
                    // stay unset.
                    Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, targetType);
                    if (item != null)
                    {
                        m_reward_icon[i].LoadItem(item);
                        m_reward_title[i].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                        m_reward_num[i].SetText("X" + count);
                    }
                }
            }
            m_reward_icon[i].SetVisible(true);
            m_reward_title[i].SetVisible(true);
            m_reward_num[i].SetVisible(true);
        }
        m_tips1.SetVisible(true);
    }

    /// <summary>
    /// Reveals only the chosen card. Its reward string comes from the m_tcardReward given to
    /// settCardReward, and its count is replaced by m_tcardReward.count. It then arms
    /// m_left_double_time so the other two flip one second later.
    /// </summary>
    void showCardInfo()
    {
        m_card_icon[m_idx_select].SetVisible(true);
        // 错误判断
        if (m_random_cardReward.Count < 2)
        {
            TipsManage.ShowTips("rewards is error", 2);
            return;
        }

        // 展示卡牌特效
        m_obj_fanPai.LoadUIEffect(62, 0);

        int k = 0;
        for (int j = 0; j < m_card_icon.Length; ++j)
        {
            if (m_idx_select == j)
            {
                m_card_icon[j].Load("battle_fanpai1");
            }
        }
        for (int i = 0; i < 3; ++i)
        {
            if (m_idx_select != i)
            {
                continue;
            }

            string reward = "";
            if (i == m_idx_select)
            {
                reward = CardReward.GetCardRewardItemInfo(m_tcardReward.defineid, m_tcardReward.random);
            }
            else
            {
                while (reward.Length < 1)
                {
                    int idx = UnityEngine.Random.Range(0, m_random_cardReward[k].m_item.Length);
                    if (idx < m_random_cardReward[k].m_item.Length)
                    {
                        reward = m_random_cardReward[k].m_item[idx];
                    }
                }
                k++;
            }
            if (reward.Length > 0)
            {
                string[] strSplit = reward.Split(new char[]{'-'});
                if(strSplit.Length >= 3)
                {
                    UInt32 targetType = Convert.ToUInt32(strSplit[1]);
                    UInt32 count = Convert.ToUInt32(strSplit[2]);
                    UInt32 rewardType = Convert.ToUInt32(strSplit[0]);

                    if(i == m_idx_select)
                    {
                        count = m_tcardReward.count;
                    }
                    if(count == 0)
                    {
                        // This tmplevel has no battle-type offset, unlike the one in
                        // showCardInfo1.
                        UInt32 tmplevel = RoleInfo.m_uLevel - (RoleInfo.m_uLevel % 10);
                        float rand = (UnityEngine.Random.Range(8000, 15000)) / 10000f;
                        count = (UInt32)((Math.Pow(tmplevel, 0.95) * 28 * rand + tmplevel * 5));
                    }
                    Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, targetType);
                    if (item != null)
                    {
                        m_reward_icon[i].LoadItem(item);
                        m_reward_title[i].SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
                        m_reward_num[i].SetText("X" + count);
                    }
                }
            }
            m_reward_icon[i].SetVisible(true);
            m_reward_title[i].SetVisible(true);
            m_reward_num[i].SetVisible(true);
        }
        m_left_double_time = 1f;
    }

    /// <summary>
    /// The checks run in a set order: after the reveal a click closes; during a flip (m_isFanPai)
    /// or before the deal has finished (m_canFanPai) clicks are ignored.
    /// </summary>
    void OnCardClick(int idx)
    {
        if (m_over)
        {
            OnClickClose();
            return;
        }
        if(m_isFanPai)
        {
            return;
        }
        if(!m_canFanPai)
        {
            return;
        }
        // m_isFanPai is never cleared, so only one card can be flipped per screen.
        m_isFanPai = true;

        // Every card and effect object is snapped to its rest point, even one caught mid-lift, and
        // its lift effect is ended.
        for (int i = 0; i < 3; ++i)
        {
            Vector2 pos2 = m_reward_icon_pos0[i];
            m_card_icon[i].SetPosition(pos2.x, pos2.y);
            pos2 = m_reward_icon_animPos0[i];
            m_object_fanPai0[i].SetPosition(pos2.x, pos2.y);
            m_object_fanPai0[i].Destroy();
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        // This stops updateMoveRecard so the lift cannot move cards during the flip.
        m_stopMoveIcon = true;

        m_idx_select = idx;

        m_obj_fanPai = m_object_fanPai0[m_idx_select];
        m_obj_fanPai1 = m_object_fanPai1[m_idx_select];
        // The final reveal effect always uses the centre slot's object, whichever card was chosen.
        m_obj_fanPai2 = m_object_fanPai2[1];
        // 播放翻牌动画
         m_obj_fanPai.LoadUIEffect(62, 0);
         // OnUpdate picks up from here once this countdown expires.
         m_waittingFanPai = 0.3f;
    }

    /// <summary>
    /// showCardInfo reads m_tcardReward when the chosen card is revealed, so this must be called
    /// before a card is clicked. battle_type selects the level offset in showCardInfo1.
    /// </summary>
    internal void settCardReward(tCardReward tcardReward, UIBATTLE_TYPE battle_type = UIBATTLE_TYPE.UIBATTLE_TYPE_1)
    {
        m_battle_type = battle_type;
        m_tcardReward = tcardReward;
    }

    void playMoveAnimation()
    {
        // Only the left card's move carries a callback (moveOver), which starts the next stage;
        // the right card's move gates nothing.
        UIObjectMove.addMoveObject(m_uiPanel, m_card_icon[0], MoveObjectType.MoveObjectType_right, 0.3f, true, new UIManager.UICallBackDelegate(moveOver));
        UIObjectMove.addMoveObject(m_uiPanel, m_card_icon[2], MoveObjectType.MoveObjectType_left, 0.9f, true, null);
    }

    void playScaleAnimation()
    {

    }

    internal void moveOver()
    {
        moveBackImage();
    }

    /// <summary>
    /// Piecewise quadratic bounce curve for time in 0..1, made of four parabolas with coefficient
    /// 121/16 = 7.5625. Each reaches 1 at its segment ends and dips to 0.75, 0.9375 and 0.984375 at
    /// the centres of segments two to four. bounceTime(0) is 0 and bounceTime(1) is 1, which the
    /// scale and title animations rely on to end exactly in place.
    /// </summary>
    private float bounceTime(float time)
    {
        if (time < 4f / 11.0)
        {
            return (121f / 16.0f) * time * time;
        }
        else if (time < 8.0f / 11.0)
        {
            time -= (6.0f / 11.0f);
            return (121.0f / 16.0f) * time * time + 0.75f;
        }
        else if (time < 10.0f / 11.0)
        {
            time -= (9.0f / 11.0f);
            return (121.0f / 16.0f) * time * time + 0.9375f;
        }
        else
        {
            time -= (21.0f / 22.0f);
            return (121.0f / 16.0f) * time * time + 0.984375f;
        }
    }

    /// <summary>
    /// The shuffle steps m_idx down from 2. Each step slides one side card into the centre over
    /// m_xiPaiAllTime (0.1): first the left card (m_idx 2), then the right (m_idx 1). At 0 the
    /// shuffle stops and waitingFaPai is set to 0.2.
    /// </summary>
    private void playXiPaiAnimation()
    {
        if (m_leftXiPaiTime < m_xiPaiAllTime)
        {
            m_leftXiPaiTime += GameRoot.m_fTimeSinceLastFrame;
            // Clamping makes the last frame of each step call move() with pertime exactly 1, so
            // the card lands on m_centenr.
            if (m_leftXiPaiTime > m_xiPaiAllTime)
            {
                m_leftXiPaiTime = m_xiPaiAllTime;
            }
            move();
            if (m_leftXiPaiTime >= m_xiPaiAllTime)
            {
                m_leftXiPaiTime = 0f;
                --m_idx;
                if (m_idx <= 0)
                {
                    m_xiPai = false;
                    waitingFaPai = 0.2f;
                }
            }
        }
    }

    private void move()
    {
        Vector2 start;
        Vector2 end;
        UIIcon icon = null;
        // An even m_idx maps to m_fanCardLeft[m_idx / 2 - 1] and an odd one to
        // m_fanCardRight[m_idx / 2]. With one-element arrays, only the values 2 and 1 give valid
        // indices.
        if (m_idx % 2 == 0)
        {
            icon = m_fanCardLeft[m_idx / 2 - 1];
            start = m_vctLeft[m_idx / 2 - 1];
            end = m_centenr;
        }
        else
        {
            icon = m_fanCardRight[m_idx / 2];
            start = m_vctRigth[m_idx / 2];
            end = m_centenr;
        }
        // Sine ease-in-out: pertime = (1 - cos(PI * p)) / 2 for progress p from 0 to 1; p = 0.5
        // gives 0.5.
        float pertime = -0.5f * ((float)Math.Cos(Mathf.PI * m_leftXiPaiTime / m_xiPaiAllTime) - 1);
        Vector2 tmppos = new Vector2();
        if (start.x >= end.x)
        {
            tmppos.x = start.x - (start.x - end.x) * pertime;
        }
        else
        {
            tmppos.x = start.x + (end.x - start.x) * pertime;
        }
        if (start.y >= end.y)
        {
            tmppos.y = start.y - (start.y - end.y) * pertime;
        }
        else
        {
            tmppos.y = start.y + (end.y - start.y) * pertime;
        }
        icon.SetPosition(tmppos.x, tmppos.y);
    }

    /// <summary>
    /// Shows the six side decorations hidden by StopBackImageAnimation and slides them in. Only the
    /// first carries moveBackImageOver, which starts the centre card's scale-in.
    /// </summary>
    void moveBackImage()
    {
        UIObjectMove.reMoveObject(m_uiPanel);
        UIImage[] uII = new UIImage[6];
        uII[0] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs0", UIObject.UIObjectType.Image);
        uII[1] = (UIImage)m_uiPanel.GetObject("battle_fanpaizsline0", UIObject.UIObjectType.Image);

        uII[2] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs1", UIObject.UIObjectType.Image);
        uII[3] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs2", UIObject.UIObjectType.Image);
        uII[4] = (UIImage)m_uiPanel.GetObject("battle_fanpaizsline1", UIObject.UIObjectType.Image);
        uII[5] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs3", UIObject.UIObjectType.Image);

        for (int i = 0; i < 6; ++i)
        {
            uII[i].SetVisible(true);
        }
        UIObjectMove.addMoveObject(m_uiPanel, uII[0], MoveObjectType.MoveObjectType_right, 0.2f, true, new UIManager.UICallBackDelegate(moveBackImageOver));

        UIObjectMove.addMoveObject(m_uiPanel, uII[1], MoveObjectType.MoveObjectType_right, 0.9f, true, null);

        UIObjectMove.addMoveObject(m_uiPanel, uII[2], MoveObjectType.MoveObjectType_right, 0.9f, true, null);

        UIObjectMove.addMoveObject(m_uiPanel, uII[3], MoveObjectType.MoveObjectType_left, 0.9f, true, null);
        UIObjectMove.addMoveObject(m_uiPanel, uII[4], MoveObjectType.MoveObjectType_left, 0.9f, true, null);
        UIObjectMove.addMoveObject(m_uiPanel, uII[5], MoveObjectType.MoveObjectType_left, 0.9f, true, null);
    }

    void moveBackImageOver()
    {
        m_canScale = true;
        m_card_icon[1].SetVisible(true);
        // The direct call gives the centre card its scaled rect on the same frame it becomes
        // visible, before OnUpdate takes over.
        updateIconScale();
    }

    /// <summary>
    /// Hides the title and the six decorations, and parks the title m_titleMoveDir = screen height
    /// - title bottom higher. For example, a screen height of 720 and a bottom of 200 shift it up
    /// by 520. PlayTitleAnimation later adds back m_titleMoveDir * bounceTime(p).
    /// </summary>
    void StopBackImageAnimation()
    {
        UIImage[] uII = new UIImage[7];
        uII[0] = (UIImage)m_uiPanel.GetObject("common_biaotou0", UIObject.UIObjectType.Image);
        uII[1] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs0", UIObject.UIObjectType.Image);
        uII[2] = (UIImage)m_uiPanel.GetObject("battle_fanpaizsline0", UIObject.UIObjectType.Image);

        uII[3] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs1", UIObject.UIObjectType.Image);
        uII[4] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs2", UIObject.UIObjectType.Image);
        uII[5] = (UIImage)m_uiPanel.GetObject("battle_fanpaizsline1", UIObject.UIObjectType.Image);
        uII[6] = (UIImage)m_uiPanel.GetObject("battle_fanpaizs3", UIObject.UIObjectType.Image);

        for (int i = 0; i < 7; ++i)
        {
            uII[i].SetVisible(false);
        }

        float hight = UIManager.m_fScreenHeight;
        m_titleMoveDir = hight - uII[0].m_Rect.m_fBottom;
        m_titleRect = new UIRect();
        m_titleRect.m_fLeft = uII[0].m_Rect.m_fLeft; 
        m_titleRect.m_fRight = uII[0].m_Rect.m_fRight; 
        m_titleRect.m_fTop = uII[0].m_Rect.m_fTop - m_titleMoveDir; 
        m_titleRect.m_fBottom = uII[0].m_Rect.m_fBottom - m_titleMoveDir;
        uII[0].m_Rect.SetRect(m_titleRect);
        m_titleImage = uII[0];
    }

    void PlayTitleAnimation()
    {
        if (m_moveAddTime > m_moveTitleTotalTime)
        {
            m_canPlayTitleAnimation = false;
            return;
        }
        else
        {
            m_moveAddTime += GameRoot.m_fTimeSinceLastFrame;
            // Clamping makes the last progress exactly 1, where bounceTime is 1 and the title sits
            // back on its original rect.
            if (m_moveAddTime > m_moveTitleTotalTime)
            {
                m_moveAddTime = m_moveTitleTotalTime;
            }
            
            float pertime = m_moveAddTime / m_moveTitleTotalTime;
            float addmove = m_titleMoveDir * bounceTime(pertime);
            UIRect tmprect = new UIRect();
            tmprect.m_fLeft = m_titleRect.m_fLeft;
            tmprect.m_fRight = m_titleRect.m_fRight;
            tmprect.m_fTop = m_titleRect.m_fTop + addmove;
            tmprect.m_fBottom = m_titleRect.m_fBottom + addmove;
            m_titleImage.m_Rect.SetRect(tmprect);
        }
    }

    /// <summary>
    /// Deals over m_faPaiAllTime (0.2), moving both side cards from the centre back to their
    /// starting spots. On the last frame the time is clamped so positions reach the ends exactly.
    /// Clicks are then enabled and the lift cycle starts at 3.5.
    /// </summary>
    void PlayFaPai()
    {
        m_faPaiTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_faPaiTime > m_faPaiAllTime)
        {
            m_faPaiTime = m_faPaiAllTime;
            m_faPai = false;
            m_canFanPai = true;
            m_move_icon_time = 3.5f;
        }
        FaPai(0);
        FaPai(2);
    }

    /// <summary>
    /// Only indices 0 and 2 move; the centre card stays put, and any other index returns without
    /// moving anything.
    /// </summary>
    void FaPai(int idx)
    {
        Vector2 start;
        Vector2 end;
        UIIcon icon = null;
        if (idx == 0)
        {
            icon = m_fanCardLeft[0];
            start = m_centenr;
            end = m_vctLeft[0];
        }
        else if (idx == 2)
        {
            icon = m_fanCardRight[0];
            start = m_centenr;
            end = m_vctRigth[0];
        }
        else
        {
            return;
        }
        float pertime = -0.5f * ((float)Math.Cos(Mathf.PI * m_faPaiTime / m_faPaiAllTime) - 1);
        Vector2 tmppos = new Vector2();
        if (start.x >= end.x)
        {
            tmppos.x = start.x - (start.x - end.x) * pertime;
        }
        else
        {
            tmppos.x = start.x + (end.x - start.x) * pertime;
        }
        if (start.y >= end.y)
        {
            tmppos.y = start.y - (start.y - end.y) * pertime;
        }
        else
        {
            tmppos.y = start.y + (end.y - start.y) * pertime;
        }
        icon.SetPosition(tmppos.x, tmppos.y);
    }

    private UIPanel m_uiPanel                       = null;
    /// <summary>
    /// Counts moveEndSet calls; all cards are shown at 3.
    /// </summary>
    private uint    m_moveOverCount                 = 0;

    /// <summary>
    /// Indexed 0 = left, 1 = centre, 2 = right; these are the clickable cards.
    /// </summary>
    private UIIcon[] m_card_icon                    = new UIIcon[3];
    private UIIcon[] m_fanCardLeft                  = new UIIcon[1];
    private UIIcon[] m_fanCardRight                 = new UIIcon[1];

    /// <summary>
    /// The chosen card's reward, set through settCardReward and read by showCardInfo.
    /// </summary>
    tCardReward     m_tcardReward                   =  null;
    UIIcon[]        m_reward_icon                   = new UIIcon[3];    // 道具
    Vector2[]       m_reward_icon_pos0              = new Vector2[3];
    Vector2[]       m_reward_icon_pos1              = new Vector2[3];
    Vector2[]       m_reward_icon_animPos0          = new Vector2[3];
    Vector2[]       m_reward_icon_animPos1          = new Vector2[3];
    /// <summary>
    /// Index of the card currently lifting and its countdown in updateMoveRecard, restarted at 3.5
    /// each cycle.
    /// </summary>
    int             m_move_icon_idx                 = 0;
    float           m_move_icon_time                = 0;
    bool            m_show_icon_anim                = false;
    bool            m_stopMoveIcon                  = false;
    UIText[]        m_reward_title                  = new UIText[3];

    UIText[]        m_reward_num                    = new UIText[3];
    UIText          m_tips1                         = null;
    /// <summary>
    /// The random reward pool for the unchosen cards, filled in OnCreate.
    /// </summary>
    List<CardReward.Config>  m_random_cardReward    = new List<CardReward.Config>();
    bool            m_isFanPai                      = false;
    bool            m_over                          = false;                // 是否正常完成

    UIBATTLE_TYPE   m_battle_type                   = UIBATTLE_TYPE.UIBATTLE_TYPE_1;
    private bool    m_canScale = false;
    /// <summary>
    /// Starts at 0.5 so the scale-in begins halfway along the bounce curve.
    /// </summary>
    private float m_moveTotalTime = 0.5f;
    private float m_width = 0f;
    private float m_hight = 0f;
    /// <summary>
    /// The panel's original y; shake offsets are added to it.
    /// </summary>
    private float m_panel_y = 0f;
    /// <summary>
    /// 用于震动动画
    /// </summary>
    internal int[] m_panelMove = { -19, 17, -15, 13, -11, 9, -7, 5, -3, 1, 0 };
    private bool m_xiPai = false;
    private float m_leftXiPaiTime = 0f;

    private bool m_faPai = false;
    private float m_faPaiTime = 0f;
    private float m_faPaiAllTime = 0.2f;
    private float waitingFaPai = 0;
    /// <summary>
    /// Shuffle step counter, counting down from 2; see move for how it picks a card.
    /// </summary>
    private int m_idx = 2;
    /// <summary>
    /// Duration of each shuffle step.
    /// </summary>
    private float m_xiPaiAllTime = 0.1f;
    private Vector2[] m_vctLeft = new Vector2[1];
    private Vector2[] m_vctRigth = new Vector2[1];
    private Vector2 m_centenr = new Vector2();
    /// <summary>
    /// Set when the deal finishes; until then card clicks are ignored.
    /// </summary>
    private bool m_canFanPai = false;
    private bool m_canBackImageMove = false;
    private bool m_canPlayTitleAnimation = false;
    /// <summary>
    /// Duration of the title drop.
    /// </summary>
    private float m_moveTitleTotalTime = 0.5f;
    private float m_moveAddTime = 0f;
    private float m_titleMoveDir = 0f;
    private UIImage m_titleImage = null;
    /// <summary>
    /// The title rect after it is parked above its place; each animation frame offsets this rect.
    /// </summary>
    private UIRect m_titleRect = null;

    /// <summary>
    /// Each slot has three effect objects: row 0 for the lift highlight and first flip effect, row
    /// 1 for the second flip effect, and row 2 for the final reveal, where only entry 1 is used.
    /// </summary>
    private UIObject3D[] m_object_fanPai0 = new UIObject3D[3];
    private UIObject3D[] m_object_fanPai1 = new UIObject3D[3];
    private UIObject3D[] m_object_fanPai2 = new UIObject3D[3];

    /// <summary>
    /// Effect objects picked for the chosen slot in OnCardClick.
    /// </summary>
    private UIObject3D m_obj_fanPai = null;
    private UIObject3D m_obj_fanPai1 = null;
    private UIObject3D m_obj_fanPai2 = null;
    /// <summary>
    /// Countdowns for the flip and reveal stages in OnUpdate; each stage runs while its value is
    /// positive.
    /// </summary>
    private float m_waittingFanPai = 0;
    private float m_fanPaiTime = 0;
    private int m_idx_select = 0;
    private float m_left_double_time = 0;   
    private float m_double_leftFanPaiTime = 0;
}
